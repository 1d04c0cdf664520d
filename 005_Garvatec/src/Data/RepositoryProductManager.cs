using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// A class to manage the collection of products in a repository
    /// </summary>
    public class RepositoryProductManager
    {
        private readonly RepositoryGetSessionProducts m_Repository;
        private readonly object m_Lock = new object();
        private readonly BindingList<IRepositoryProduct> m_ProductList = new BindingList<IRepositoryProduct>();
        /// <summary>
        /// Volatile so a thread that checks without the lock sees the flag another thread set after
        /// loading.
        /// </summary>
        private volatile bool m_Loaded;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public RepositoryProductManager(RepositoryGetSessionProducts repository)
        {
            m_Repository = repository;
        }

        /// <summary>
        /// All the products in this repository for that session.  If the session is null it will be all sessions in the entire repository.
        /// </summary>
        public BindingList<IRepositoryProduct> Products
        {
            get
            {
                EnsureLoaded();
                return m_ProductList;
            }
        }
        #region Private Methods

        private void EnsureLoaded()
        {
            //First try for the cheap get
            if (!m_Loaded)
            {
                // There is no second check inside the lock. Two threads that both see false will
                // each run RefreshData one after the other, and the second pass only reconciles
                // the same rows again.
                lock (m_Lock)
                {
                    RefreshData();
                    // Set only after RefreshData returns. A failed load is tried again on the next
                    // access.
                    m_Loaded = true;
                }
            }
        }

        /// <summary>
        /// Reload the products from the repository
        /// </summary>
        private void RefreshData()
        {
            // The lock is re-entrant, so it also holds when the call comes from EnsureLoaded.
            lock (m_Lock)
            {
                //Get the repository data - if this is a complete session list we need to accumulate totals.
                using (DataSet products = m_Repository.Invoke())
                {
                    //get the current products
                    Dictionary<string, RepositoryProduct> victimProducts = new Dictionary<string, RepositoryProduct>(m_ProductList.Count, StringComparer.OrdinalIgnoreCase);
                    foreach (RepositoryProduct product in m_ProductList)
                    {
                        victimProducts.Add(product.Name, product);
                    }

                    //First accumulate the execution times for this application - all the sessions we already sorted this for us.
                    string previousProduct = null;
                    List<DataRow> productRows = null;
                    // Rows must be grouped by product name, ignoring case. Each run of rows
                    // becomes one RepositoryProduct and is passed down whole to its RefreshData.
                    foreach (DataRow productSession in products.Tables[0].Rows)
                    {
                        string productName = (string)productSession["Product_Name"];

                        //if we are on the first one..
                        if (String.IsNullOrEmpty(previousProduct))
                        {
                            previousProduct = productName;
                            productRows = new List<DataRow>();
                        }

                        //or if this is a new product...
                        if (!productName.Equals(previousProduct, StringComparison.OrdinalIgnoreCase))
                        {
                            RefreshProduct(victimProducts, previousProduct, productRows);

                            //Now start the new product tracking
                            previousProduct = productName;
                            productRows = new List<DataRow>();
                        }

                        //accumulate the execution time and host count.
                        productRows.Add(productSession);
                    }

                    //Handle any lingering ones
                    if ((productRows != null) && (productRows.Count > 0))
                    {
                        RefreshProduct(victimProducts, previousProduct, productRows);
                    }

                    //Finally, prune any victim products.
                    foreach (RepositoryProduct victimProduct in victimProducts.Values)
                    {
                        // Products no longer present in any session are removed from the bound
                        // list.
                        m_ProductList.Remove(victimProduct);
                    }
                }
            }
        }

        private void RefreshProduct(Dictionary<string, RepositoryProduct> victimProducts, string currentProductName, List<DataRow> productRows)
        {
            RepositoryProduct currentProduct;

            //Is this product new?
            if (victimProducts.TryGetValue(currentProductName, out currentProduct))
            {
                //no, remove it from the remaining victims.
                victimProducts.Remove(currentProductName);
            }
            else
            {
                //yes - create a new entry
                currentProduct = new RepositoryProduct(currentProductName);
                // A new product gets its applications filled by RefreshData right after this.
                m_ProductList.Add(currentProduct);
            }

            currentProduct.RefreshData(productRows);
        }

        #endregion
    }
}
