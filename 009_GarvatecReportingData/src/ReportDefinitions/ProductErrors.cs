using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Garvatec.Reporting.Data.ReportDefinitions
{
    /// <summary>
    /// The data of the Product Errors report: how an application of a product was used, version by
    /// version, and the errors it logged by category and by class.
    /// </summary>
    public class ProductErrors : DataSet
    {
        private const string ApplicationKey = "ApplicationKey";

        private readonly ApplicationDataTable m_Application;
        private readonly DataTable m_Versions;
        private readonly DataTable m_ApplicationCategoryErrors;
        private readonly DataTable m_ApplicationClassErrors;

        /// <summary>
        /// Creates the empty data set with all its tables and the links of the per-application
        /// tables to their application.
        /// </summary>
        public ProductErrors()
        {
            DataSetName = "ProductErrors";

            m_Application = new ApplicationDataTable();
            Tables.Add(m_Application);

            m_Versions = AddApplicationTable("Versions");
            m_Versions.Columns.Add("ApplicationVersionKey", typeof(int));
            m_Versions.Columns.Add("ApplicationVersion", typeof(string));
            ReportColumns.AddUsageMetrics(m_Versions);

            m_ApplicationCategoryErrors = AddApplicationTable("ApplicationCategoryErrors");
            m_ApplicationCategoryErrors.Columns.Add("CategoryName", typeof(string));
            m_ApplicationCategoryErrors.Columns.Add("Sessions", typeof(int));
            m_ApplicationCategoryErrors.Columns.Add("Occurrences", typeof(int));

            m_ApplicationClassErrors = AddApplicationTable("ApplicationClassErrors");
            m_ApplicationClassErrors.Columns.Add("ClassName", typeof(string));
            m_ApplicationClassErrors.Columns.Add("Sessions", typeof(int));
            m_ApplicationClassErrors.Columns.Add("Occurrences", typeof(int));

            foreach (DataTable child in new[] { m_Versions, m_ApplicationCategoryErrors, m_ApplicationClassErrors })
            {
                Relations.Add("Application_" + child.TableName, m_Application.ApplicationKeyColumn, child.Columns[ApplicationKey]);
            }
        }

        /// <summary>
        /// The usage of the application (of the one version asked for, if one was).
        /// </summary>
        public ApplicationDataTable Application { get { return m_Application; } }

        /// <summary>
        /// The usage of each version of the application.
        /// </summary>
        public DataTable Versions { get { return m_Versions; } }

        /// <summary>
        /// The errors of the application by category, most occurrences first.
        /// </summary>
        public DataTable ApplicationCategoryErrors { get { return m_ApplicationCategoryErrors; } }

        /// <summary>
        /// The errors of the application by class, most occurrences first.
        /// </summary>
        public DataTable ApplicationClassErrors { get { return m_ApplicationClassErrors; } }

        /// <summary>
        /// Adds a table of rows that each belong to one application.
        /// </summary>
        private DataTable AddApplicationTable(string name)
        {
            DataTable table = Tables.Add(name);
            table.Columns.Add(ApplicationKey, typeof(int));
            table.Columns.Add("ProductName", typeof(string));
            table.Columns.Add("ApplicationName", typeof(string));
            return table;
        }

        /// <summary>
        /// The usage of the applications the report covers.
        /// </summary>
        public class ApplicationDataTable : DataTable, IEnumerable<ApplicationRow>
        {
            private readonly DataColumn m_ApplicationKey;
            private readonly DataColumn m_ProductName;
            private readonly DataColumn m_ApplicationName;

            /// <summary>
            /// Creates the empty table with its columns.
            /// </summary>
            public ApplicationDataTable()
                : base("Application")
            {
                m_ApplicationKey = Columns.Add(ApplicationKey, typeof(int));
                m_ProductName = Columns.Add("ProductName", typeof(string));
                m_ApplicationName = Columns.Add("ApplicationName", typeof(string));
                ReportColumns.AddUsageMetrics(this);
                PrimaryKey = new[] { m_ApplicationKey };
            }

            /// <summary>The key of the application, unique in the index.</summary>
            public DataColumn ApplicationKeyColumn { get { return m_ApplicationKey; } }

            /// <summary>The product name.</summary>
            public DataColumn ProductNameColumn { get { return m_ProductName; } }

            /// <summary>The application name.</summary>
            public DataColumn ApplicationNameColumn { get { return m_ApplicationName; } }

            /// <summary>
            /// The rows of the table, typed.
            /// </summary>
            public IEnumerator<ApplicationRow> GetEnumerator()
            {
                foreach (ApplicationRow row in Rows)
                {
                    yield return row;
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <inheritdoc />
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ApplicationRow(builder);
            }

            /// <inheritdoc />
            protected override Type GetRowType()
            {
                return typeof(ApplicationRow);
            }
        }

        /// <summary>
        /// The usage of one application.
        /// </summary>
        public class ApplicationRow : DataRow
        {
            private readonly ApplicationDataTable m_Table;

            internal ApplicationRow(DataRowBuilder builder)
                : base(builder)
            {
                m_Table = (ApplicationDataTable)Table;
            }

            /// <summary>The key of the application, unique in the index.</summary>
            public int ApplicationKey { get { return (int)this[m_Table.ApplicationKeyColumn]; } }

            /// <summary>The product name.</summary>
            public string ProductName { get { return (string)this[m_Table.ProductNameColumn]; } }

            /// <summary>The application name.</summary>
            public string ApplicationName { get { return (string)this[m_Table.ApplicationNameColumn]; } }
        }
    }
}
