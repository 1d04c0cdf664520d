using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// A product in the repository
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name}")]
    public class RepositoryProduct : IRepositoryProduct
    {
        private readonly object m_Lock = new object();
        private readonly BindingList<IRepositoryApplication> m_ApplicationList = new BindingList<IRepositoryApplication>();

        internal RepositoryProduct(string name)
        {
            // The name is fixed. The manager matches products to rows by name ignoring case.
            this.Name = name;
        }

        /// <summary>
        /// The name of this Product
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// All the applications for this Product for sessions in the repository.
        /// </summary>
        public IList<IRepositoryApplication> Applications
        {
            get
            {
                return m_ApplicationList;
            }
        }

        /// <summary>
        /// Update the values of this object to reflect new values (or changed values) in a repository call
        /// </summary>
        internal void RefreshData(List<DataRow> productSessions)
        {
            lock (m_Lock)
            {
                //get the current applications
                Dictionary<string, RepositoryApplication> victimApplications = new Dictionary<string, RepositoryApplication>(m_ApplicationList.Count, StringComparer.OrdinalIgnoreCase);
                foreach (RepositoryApplication application in m_ApplicationList)
                {
                    victimApplications.Add(application.Name, application);
                }

                //First accumulate the execution times for this application - all the sessions we already sorted this for us.
                string previousApplication = null;
                List<DataRow> applicationRows = null;
                // The rows must already be grouped by application name, ignoring case. If a name
                // appears in two separate runs, RefreshApplication runs twice for it and the
                // second run sees it as new.
                foreach (DataRow applicationSession in productSessions)
                {
                    string applicationName = (string)applicationSession["Application_Name"];

                    //if we are on the first one..
                    if (String.IsNullOrEmpty(previousApplication))
                    {
                        previousApplication = applicationName;
                        applicationRows = new List<DataRow>();
                    }

                    //or if this is a new application...
                    if (!applicationName.Equals(previousApplication, StringComparison.OrdinalIgnoreCase))
                    {
                        RefreshApplication(victimApplications, previousApplication, applicationRows);

                        //Now start the new application tracking
                        previousApplication = applicationName;
                        applicationRows = new List<DataRow>();
                    }

                    //accumulate the execution time and host count.
                    applicationRows.Add(applicationSession);
                }

                //Handle any lingering ones
                if ((applicationRows != null) && (applicationRows.Count > 0))
                {
                    RefreshApplication(victimApplications, previousApplication, applicationRows);
                }

                //Finally, prune any victim applications.
                foreach (RepositoryApplication victimApplication in victimApplications.Values)
                {
                    m_ApplicationList.Remove(victimApplication);
                }
            }
        }

        #region Private Methods

        private void RefreshApplication(Dictionary<string, RepositoryApplication> victimApplications, string currentApplicationName, List<DataRow> applicationRows)
        {
            RepositoryApplication currentApplication;

            //Is this application new?
            if (victimApplications.TryGetValue(currentApplicationName, out currentApplication))
            {
                //no, remove it from the remaining victims.
                victimApplications.Remove(currentApplicationName);
            }
            else
            {
                //yes - create a new entry
                currentApplication = new RepositoryApplication(this, currentApplicationName);
                // Added to the BindingList, which raises ListChanged for any bound view.
                m_ApplicationList.Add(currentApplication);
            }

            currentApplication.RefreshData(applicationRows);
        }

        #endregion
    }
}
