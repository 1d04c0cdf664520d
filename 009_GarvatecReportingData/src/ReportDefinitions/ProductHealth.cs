using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Garvatec.Reporting.Data.ReportDefinitions
{
    /// <summary>
    /// The data of the Product Health report: how each version of a product's applications was
    /// used, where, by whom and on which operating systems, and its most frequent errors.
    /// </summary>
    public class ProductHealth : DataSet
    {
        private const string VersionKey = "ApplicationVersionKey";

        private readonly DataTable m_Application;
        private readonly ApplicationVersionDataTable m_ApplicationVersion;
        private readonly ApplicationOSUsageDataTable m_ApplicationOSUsage;
        private readonly DataTable m_ApplicationDomains;
        private readonly DataTable m_ApplicationUsers;
        private readonly DataTable m_ApplicationCategoryErrors;
        private readonly DataTable m_ApplicationClassErrors;

        /// <summary>
        /// Creates the empty data set with all its tables and the links of the per-version tables
        /// to their version.
        /// </summary>
        public ProductHealth()
        {
            DataSetName = "ProductHealth";

            m_Application = Tables.Add("Application");
            DataColumn applicationKey = m_Application.Columns.Add("ApplicationKey", typeof(int));
            m_Application.Columns.Add("ProductName", typeof(string));
            m_Application.Columns.Add("ApplicationName", typeof(string));
            m_Application.PrimaryKey = new[] { applicationKey };

            m_ApplicationVersion = new ApplicationVersionDataTable();
            Tables.Add(m_ApplicationVersion);

            m_ApplicationOSUsage = new ApplicationOSUsageDataTable();
            Tables.Add(m_ApplicationOSUsage);

            m_ApplicationDomains = AddVersionTable("ApplicationDomains", "DomainName");
            m_ApplicationDomains.Columns.Add("Sessions", typeof(int));
            m_ApplicationDomains.Columns.Add("ProblemSessions", typeof(int));
            m_ApplicationDomains.Columns.Add("Users", typeof(int));
            m_ApplicationDomains.Columns.Add("Computers", typeof(int));
            m_ApplicationDomains.Columns.Add("LastUsed", typeof(DateTime));

            m_ApplicationUsers = AddVersionTable("ApplicationUsers", "UserName");
            m_ApplicationUsers.Columns.Add("Sessions", typeof(int));
            m_ApplicationUsers.Columns.Add("ProblemSessions", typeof(int));
            m_ApplicationUsers.Columns.Add("TotalDurationSec", typeof(int));
            m_ApplicationUsers.Columns.Add("LastUsed", typeof(DateTime));

            m_ApplicationCategoryErrors = AddVersionTable("ApplicationCategoryErrors", "CategoryName");
            m_ApplicationCategoryErrors.Columns.Add("Sessions", typeof(int));
            m_ApplicationCategoryErrors.Columns.Add("Occurrences", typeof(int));

            m_ApplicationClassErrors = AddVersionTable("ApplicationClassErrors", "ClassName");
            m_ApplicationClassErrors.Columns.Add("Sessions", typeof(int));
            m_ApplicationClassErrors.Columns.Add("Occurrences", typeof(int));

            foreach (DataTable child in new[] { m_ApplicationOSUsage, m_ApplicationDomains, m_ApplicationUsers, m_ApplicationCategoryErrors, m_ApplicationClassErrors })
            {
                Relations.Add("ApplicationVersion_" + child.TableName, m_ApplicationVersion.ApplicationVersionKeyColumn, child.Columns[VersionKey]);
            }
        }

        /// <summary>
        /// The applications of the product the report covers.
        /// </summary>
        public DataTable Application { get { return m_Application; } }

        /// <summary>
        /// The usage of each version of the applications.
        /// </summary>
        public ApplicationVersionDataTable ApplicationVersion { get { return m_ApplicationVersion; } }

        /// <summary>
        /// The usage of each version by operating system family, edition and service pack.
        /// </summary>
        public ApplicationOSUsageDataTable ApplicationOSUsage { get { return m_ApplicationOSUsage; } }

        /// <summary>
        /// The usage of each version by user domain, most sessions first.
        /// </summary>
        public DataTable ApplicationDomains { get { return m_ApplicationDomains; } }

        /// <summary>
        /// The usage of each version by user, most sessions first.
        /// </summary>
        public DataTable ApplicationUsers { get { return m_ApplicationUsers; } }

        /// <summary>
        /// The errors of each version by category, most occurrences first.
        /// </summary>
        public DataTable ApplicationCategoryErrors { get { return m_ApplicationCategoryErrors; } }

        /// <summary>
        /// The errors of each version by class, most occurrences first.
        /// </summary>
        public DataTable ApplicationClassErrors { get { return m_ApplicationClassErrors; } }

        /// <summary>
        /// Adds a table of rows that each belong to one application version, keyed by the column given.
        /// </summary>
        private DataTable AddVersionTable(string name, string itemColumn)
        {
            DataTable table = Tables.Add(name);
            table.Columns.Add(VersionKey, typeof(int));
            table.Columns.Add("ProductName", typeof(string));
            table.Columns.Add("ApplicationName", typeof(string));
            table.Columns.Add("ApplicationVersion", typeof(string));
            table.Columns.Add(itemColumn, typeof(string));
            return table;
        }

        /// <summary>
        /// The usage of each version of the applications of the product.
        /// </summary>
        public class ApplicationVersionDataTable : DataTable, IEnumerable<ApplicationVersionRow>
        {
            private readonly DataColumn m_ApplicationVersionKey;
            private readonly DataColumn m_ProductName;
            private readonly DataColumn m_ApplicationName;
            private readonly DataColumn m_ApplicationVersion;

            /// <summary>
            /// Creates the empty table with its columns.
            /// </summary>
            public ApplicationVersionDataTable()
                : base("ApplicationVersion")
            {
                m_ApplicationVersionKey = Columns.Add(VersionKey, typeof(int));
                Columns.Add("ApplicationKey", typeof(int));
                m_ProductName = Columns.Add("ProductName", typeof(string));
                m_ApplicationName = Columns.Add("ApplicationName", typeof(string));
                m_ApplicationVersion = Columns.Add("ApplicationVersion", typeof(string));
                ReportColumns.AddUsageMetrics(this);
                PrimaryKey = new[] { m_ApplicationVersionKey };
            }

            /// <summary>The key of the application version, unique in the index.</summary>
            public DataColumn ApplicationVersionKeyColumn { get { return m_ApplicationVersionKey; } }

            /// <summary>The product name.</summary>
            public DataColumn ProductNameColumn { get { return m_ProductName; } }

            /// <summary>The application name.</summary>
            public DataColumn ApplicationNameColumn { get { return m_ApplicationName; } }

            /// <summary>The application version.</summary>
            public DataColumn ApplicationVersionColumn { get { return m_ApplicationVersion; } }

            /// <summary>
            /// The rows of the table, typed.
            /// </summary>
            public IEnumerator<ApplicationVersionRow> GetEnumerator()
            {
                foreach (ApplicationVersionRow row in Rows)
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
                return new ApplicationVersionRow(builder);
            }

            /// <inheritdoc />
            protected override Type GetRowType()
            {
                return typeof(ApplicationVersionRow);
            }
        }

        /// <summary>
        /// The usage of one version of an application.
        /// </summary>
        public class ApplicationVersionRow : DataRow
        {
            private readonly ApplicationVersionDataTable m_Table;

            internal ApplicationVersionRow(DataRowBuilder builder)
                : base(builder)
            {
                m_Table = (ApplicationVersionDataTable)Table;
            }

            /// <summary>The key of the application version, unique in the index.</summary>
            public int ApplicationVersionKey { get { return (int)this[m_Table.ApplicationVersionKeyColumn]; } }

            /// <summary>The product name.</summary>
            public string ProductName { get { return (string)this[m_Table.ProductNameColumn]; } }

            /// <summary>The application name.</summary>
            public string ApplicationName { get { return (string)this[m_Table.ApplicationNameColumn]; } }

            /// <summary>The application version.</summary>
            public string ApplicationVersion { get { return (string)this[m_Table.ApplicationVersionColumn]; } }
        }

        /// <summary>
        /// The usage of each application version by operating system, rolled up by the report.
        /// </summary>
        public class ApplicationOSUsageDataTable : DataTable
        {
            /// <summary>
            /// Creates the empty table with its columns.
            /// </summary>
            public ApplicationOSUsageDataTable()
                : base("ApplicationOSUsage")
            {
                Columns.Add(VersionKey, typeof(int));
                Columns.Add("OSFamilyName", typeof(string));
                Columns.Add("OSEditionName", typeof(string));
                Columns.Add("OSServicePack", typeof(string));
                Columns.Add("TotalDurationSec", typeof(int));
                Columns.Add("Sessions", typeof(int));
                Columns.Add("ProblemSessions", typeof(int));
                Columns.Add("LastUsed", typeof(DateTime));
            }

            /// <summary>
            /// Adds the usage of an application version on one operating system family, edition
            /// and service pack.
            /// </summary>
            public DataRow AddApplicationOSUsageRow(ApplicationVersionRow parentApplicationVersionRow, string osFamilyName, string osEditionName, string osServicePack,
                                                    int totalDurationSec, int sessions, int problemSessions, DateTime lastUsed)
            {
                return Rows.Add(parentApplicationVersionRow.ApplicationVersionKey, osFamilyName, osEditionName, osServicePack, totalDurationSec, sessions, problemSessions, lastUsed);
            }
        }
    }
}
