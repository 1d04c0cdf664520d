using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Represents an application value in the sessions used in the indexed data for this repository.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name} Product: {Product.Name}")]
    public class RepositoryApplication : IRepositoryApplication
    {
        private readonly object m_Lock = new object();
        private readonly BindingList<IRepositoryApplicationVersion> m_VersionList = new BindingList<IRepositoryApplicationVersion>();       

        /// <summary>
        /// Product is stored as given with no null check, so a null product surfaces later through
        /// Product or the debugger display.
        /// </summary>
        internal RepositoryApplication(RepositoryProduct product, string name)
        {
            Product = product;
            Name = name;
        }

        /// <summary>
        /// The product name of this item
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Accessor returns the parent product object for this application
        /// </summary>
        public IRepositoryProduct Product { get; private set; }

        /// <summary>
        /// Accessor returns a list of all unique version values associated with sessions in this repository for this application
        /// </summary>
        public IList<IRepositoryApplicationVersion> Versions
        {
            get { return m_VersionList; }
        }

        /// <summary>
        /// Reconciles the version list against the index rows: existing version objects are kept by
        /// reference, new names are added and vanished names are removed, so bindings to surviving
        /// items stay intact.
        /// </summary>
        internal void RefreshData(List<DataRow> applicationRows)
        {
            //isolate the changes so we don't have to try to take the lock for each and every change that gets made.
            lock (m_Lock)
            {
                Dictionary<string, RepositoryApplicationVersion> siblingDictionary = new Dictionary<string, RepositoryApplicationVersion>(m_VersionList.Count, StringComparer.OrdinalIgnoreCase);
                foreach (RepositoryApplicationVersion siblingApplication in m_VersionList)
                {
                    siblingDictionary.Add(siblingApplication.Name, siblingApplication);
                }


                //now go through the new rows, keep what's still there, and add the ones that are new.
                foreach (DataRow siblingRow in applicationRows)
                {
                    string applicationVersionName = (string)siblingRow["Application_Version"]; //ueses the calculated name, not the real name, because that's what the binding uses to find the value.
                
                    RepositoryApplicationVersion application;

                    // A row seen for the first time becomes a new version; a row that matches is
                    // dropped from the dictionary so it is not treated as removed below.
                    if (siblingDictionary.TryGetValue(applicationVersionName, out application) == false)
                    {
                        application = new RepositoryApplicationVersion(this, applicationVersionName);
                        m_VersionList.Add(application);
                    }
                    else
                    {
                        siblingDictionary.Remove(applicationVersionName);
                    }
                }

                //whatever's left is no longer in the index and needs to be removed
                foreach (RepositoryApplicationVersion siblingResult in siblingDictionary.Values)
                {
                    // Only entries never matched by any row remain here, so removal happens after
                    // all rows are read.
                    m_VersionList.Remove(siblingResult);
                }
            }
        }
    }
}
