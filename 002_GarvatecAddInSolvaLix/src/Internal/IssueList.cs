using System.Collections.Generic;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Entity;

namespace Garvatec.AddIn.SolvaLix.Internal
{
    /// <summary>
    /// Provides a list of Issues that can be filtered down on matching criteria.
    /// </summary>
    internal class IssueList
    {
        #region Construction and Initialization

        /// <summary>
        /// Create an Issue collection filtered by the specified criteria.
        /// </summary>
        public IssueList(AddInController controller, IssuesFilter filter)
        {
            // The controller must be set before Load runs, because Load reaches the item service
            // through it.
            m_Controller = controller;
            Load(filter);
        }

        /// <summary>
        /// Loads using the specified filter
        /// </summary>
        /// <param name="filter"></param>
        private void Load(IssuesFilter filter)
        {
            // Every DTO the filter returns is wrapped. An empty result leaves Issues as an empty
            // list, never null.
            List<IssueDto> issues = m_Controller.ServiceManager.Item.GetFilteredItems(filter);
            var issueControllers = new List<IssueController>();

            if (issues.Count > 0)
            {
                foreach (IssueDto issue in issues)
                {
                    issueControllers.Add(new IssueController(m_Controller, issue));
                }
            }

            //sort the objects into our original order
            issueControllers.Sort(
                delegate(IssueController c1, IssueController c2)
                    {
                        // Orders by descending Id, so Issues[0] holds the highest Id among the
                        // matches. For example, Ids 3, 9, 5 become 9, 5, 3.
                        return (c2.Issue.Id - c1.Issue.Id);
                    });

            Issues = issueControllers;
        }

        #endregion

        #region Private fields

        private readonly AddInController m_Controller;

        #endregion

        #region Public Properties

        /// <summary>
        /// The list of Issues that match the filter used to create this object.
        /// </summary>
        public List<IssueController> Issues { get; private set; }

        #endregion
    }
}
