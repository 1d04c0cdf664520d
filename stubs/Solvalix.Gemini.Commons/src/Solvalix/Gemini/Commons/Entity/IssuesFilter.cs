// Stand-in for the Gemini issue search filter (the Gemini data library is not served).
using System.Collections.Generic;

namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// Criteria for an issue search. Id lists are texts of ids each followed by '|' (e.g. "3|7|");
    /// an empty or null criterion does not narrow the search.
    /// </summary>
    public class IssuesFilter
    {
        /// <summary>
        /// A filter that narrows nothing: closed issues are included.
        /// </summary>
        public IssuesFilter()
        {
            IncludeClosed = true;
        }

        /// <summary>The user the search is made for.</summary>
        public int UserId { get; set; }

        /// <summary>Project ids, "id|id|".</summary>
        public string Projects { get; set; }

        /// <summary>Whether issues in a final status are included.</summary>
        public bool IncludeClosed { get; set; }

        /// <summary>Status ids, "id|id|".</summary>
        public string Statuses { get; set; }

        /// <summary>Resolution ids, "id|id|".</summary>
        public string Resolutions { get; set; }

        /// <summary>Only issues changed after this time (sortable "s" format) match.</summary>
        public string RevisedAfter { get; set; }

        /// <summary>Custom field id and the value the issue must hold in it.</summary>
        public List<Pair<int, string>> CustomFields { get; set; }

        /// <summary>
        /// A filter for all issues of one project, with an empty custom field list to add
        /// criteria to.
        /// </summary>
        public static IssuesFilter CreateProjectFilter(int userId, int projectId)
        {
            IssuesFilter filter = new IssuesFilter();
            filter.UserId = userId;
            filter.Projects = projectId + "|";
            filter.CustomFields = new List<Pair<int, string>>();
            return filter;
        }
    }
}
