using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Garvatec.Data;

namespace Garvatec.Reporting.Data
{
    /// <summary>
    /// The base of the providers that supply a report with its data from the index of a repository.
    /// </summary>
    /// <remarks>
    /// A provider is created for one request and joined to a repository through
    /// <see cref="IPersistentRepository.InitializeDataProvider"/>, which hands it the repository's index.
    /// </remarks>
    public abstract class ReportDataProviderBase : IRepositoryDataProvider
    {
        private readonly ReportRequest m_Request;
        private RepositoryIndex m_Index;

        /// <summary>
        /// Raised when the provider has been closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Creates a provider for the given request.
        /// </summary>
        /// <param name="request">The details of the requested report</param>
        protected ReportDataProviderBase(ReportRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            m_Request = request;
        }

        /// <summary>
        /// The details of the requested report.
        /// </summary>
        public ReportRequest Request { get { return m_Request; } }

        /// <summary>
        /// Joins the provider to the repository whose index it reads.
        /// </summary>
        /// <param name="repository">The repository using this provider.</param>
        /// <param name="index">Returns the index manager of the repository.</param>
        public void Initialize(IPersistentRepository repository, RepositoryIndex index)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");
            if (index == null)
                throw new ArgumentNullException("index");

            // Only the index is kept: the reports read nothing else of the repository.
            m_Index = index;
        }

        /// <summary>
        /// Lets go of the repository; the provider can be joined to one again afterwards.
        /// </summary>
        public void Close()
        {
            if (m_Index == null)
                return;

            m_Index = null;

            EventHandler handler = Closed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the data set of the report for the request.
        /// </summary>
        /// <returns>The report's data set, filled</returns>
        public DataSet Fill()
        {
            EnsureInitialized();
            return OnFill();
        }

        /// <summary>
        /// Computes the list of valid values for a bound parameter of the report.
        /// </summary>
        /// <param name="parameter">The bound parameter requiring the list of values</param>
        /// <returns>A table with one column, named after the parameter's value member, holding each
        /// valid value once; null if the provider has no list for the parameter</returns>
        public DataTable BoundParameterFill(ReportParameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");

            EnsureInitialized();
            using (DataSet source = OnBoundParameterFill(parameter))
            {
                if (source == null)
                    return null;

                // The providers may return more columns than the parameter needs, so only the
                // value member's column is handed on.
                foreach (DataTable table in source.Tables)
                {
                    if (table.Columns.Contains(parameter.ValueMember))
                    {
                        return new DataView(table).ToTable(table.TableName, true, parameter.ValueMember);
                    }
                }

                throw new InvalidOperationException(String.Format("The list of values for the parameter '{0}' has no column '{1}'.", parameter.Name, parameter.ValueMember));
            }
        }

        /// <summary>
        /// Lists the sessions the report needs loaded before it can be filled.
        /// </summary>
        /// <returns>The session identifiers, or null if the report reads only indexed data</returns>
        public Guid[] GetRequiredSessions()
        {
            return OnGetRequiredSessions();
        }

        /// <summary>
        /// Compute the list of valid values for a bound parameter.
        /// </summary>
        /// <param name="parameter">The bound parameter requiring the list of values</param>
        /// <returns>A data set with the table and columns in it for the valid values, or null</returns>
        protected abstract DataSet OnBoundParameterFill(ReportParameter parameter);

        /// <summary>
        /// Provide the list of sessions the report needs.
        /// </summary>
        protected abstract Guid[] OnGetRequiredSessions();

        /// <summary>
        /// Build the data set of the report.
        /// </summary>
        protected abstract DataSet OnFill();

        /// <summary>
        /// Gets a data adapter for a query on the repository's index.
        /// </summary>
        /// <param name="sql">The query, taking its values as parameters</param>
        protected DataAdapter GetDataAdapter(string sql)
        {
            return Index.GetDataAdapter(sql);
        }

        /// <summary>
        /// Adds a parameter to the query of a data adapter.
        /// </summary>
        protected DbParameter CreateParameter(DataAdapter adapter, string name, DbType dbType, ParameterDirection direction, int? size, object value)
        {
            return Index.CreateParameter(adapter, name, dbType, direction, size, value);
        }

        /// <summary>
        /// Fills a table with the rows the query of a data adapter returns.
        /// </summary>
        protected void FillDataTable(DataAdapter adapter, DataTable table)
        {
            Index.FillDataTable(adapter, table);
        }

        /// <summary>
        /// The products of the repository, in a table with the column ProductName.
        /// </summary>
        protected DataSet GetProducts()
        {
            return GetProductValues("ProductName", "Product_Name", null, null);
        }

        /// <summary>
        /// The applications of a product, in a table with the column ApplicationName.
        /// </summary>
        /// <param name="productName">The product; with none, no applications are listed</param>
        protected DataSet GetApplications(string productName)
        {
            return GetProductValues("ApplicationName", "Application_Name", productName ?? String.Empty, null);
        }

        /// <summary>
        /// The versions of an application of a product, in a table with the column ApplicationVersion.
        /// </summary>
        /// <param name="productName">The product; with none, no versions are listed</param>
        /// <param name="applicationName">The application; with none, no versions are listed</param>
        protected DataSet GetApplicationVersions(string productName, string applicationName)
        {
            return GetProductValues("ApplicationVersion", "Application_Version", productName ?? String.Empty, applicationName ?? String.Empty);
        }

        private IndexManager Index
        {
            get
            {
                EnsureInitialized();
                return m_Index();
            }
        }

        private void EnsureInitialized()
        {
            if (m_Index == null)
                throw new InvalidOperationException("The report data provider has not been joined to a repository.");
        }

        /// <summary>
        /// Lists one column of the repository's product, application and version rows, each value
        /// once, for the rows of the product and application given (null matches all).
        /// </summary>
        private DataSet GetProductValues(string column, string indexColumn, string productName, string applicationName)
        {
            DataSet result = new DataSet();
            DataTable values = result.Tables.Add(column);
            values.Columns.Add(column, typeof(string));

            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The index returns one row per product, application and version, sorted without
            // regard to case, so the values come out in order.
            using (DataSet products = Index.GetSessionProducts())
            {
                foreach (DataRow row in products.Tables[0].Rows)
                {
                    if (productName != null && !productName.Equals((string)row["Product_Name"], StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (applicationName != null && !applicationName.Equals((string)row["Application_Name"], StringComparison.OrdinalIgnoreCase))
                        continue;

                    string value = (string)row[indexColumn];
                    if (seen.Add(value))
                    {
                        values.Rows.Add(value);
                    }
                }
            }

            return result;
        }
    }
}
