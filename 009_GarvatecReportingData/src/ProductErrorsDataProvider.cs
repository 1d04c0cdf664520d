using System;
using System.Data;

using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;

namespace Garvatec.Reporting.Data
{
    /// <summary>
    /// Defines a provider that can supply structured data to any report that requests a product errors details
    /// </summary>
    public class ProductErrorsDataProvider : ReportDataProviderBase
    {
        #region Construction and Destruction

        /// <summary>
        /// Create a new instance of the provider for the given request
        /// </summary>
        /// <param name="request"></param>
        public ProductErrorsDataProvider(ReportRequest request)
            : base(request)
        {
        }

        #endregion

        #region Public Properties and Methods

        #region Overrides of ReportDataProviderBase

        /// <summary>
        /// Compute the list of valid values for a bound parameter.
        /// </summary>
        /// <param name="parameter">The bound parameter requiring the list of values</param>
        /// <returns>A data set with the table and columns in it for the valid values</returns>
        /// <remarks>You only have to return a dataset, the base class will take care of providing the columns specified</remarks>
        protected override DataSet OnBoundParameterFill(ReportParameter parameter)
        {
            // Stays null when the parameter's value member is none of the three handled below, so
            // such parameters receive no list of values.
            DataSet products = null;

            switch (parameter.ValueMember)
            {
                case "ProductName":
                    products = GetProducts();
                    break;
                case "ApplicationName":
                    // Applications are listed only for the product already chosen in the request,
                    // so the product parameter must be resolved before this one.
                    string productName = (string)Request.GetParameterValue("productName");
                    products = GetApplications(productName);
                    break;
                case "ApplicationVersion":
                    // Versions depend on both the chosen product and the chosen application.
                    string product = (string)Request.GetParameterValue("productName");
                    string application = (string)Request.GetParameterValue("applicationName");
                    products = GetApplicationVersions(product, application);
                    break;
            }

            return products;
        }

        /// <summary>
        /// Provide the list of session identifiers that are found in the file
        /// </summary>
        /// <returns>An array of session identifiers</returns>
        protected override Guid[] OnGetRequiredSessions()
        {
            // This provider reads from the index database rather than from sessions, so it returns
            // null instead of a list of session identifiers.
            return null;
        }

        /// <summary>
        /// Build the data set needed for the structured DataSource we provide to the report
        /// </summary>
        /// <returns>An initialized DataSet with no schema but all the live data</returns>
        /// <remarks>
        /// <para>The DataSet does not need to have any schema in it as we will use the structure of this object
        /// in the binding configuration provided by the IReportDataProvider.  However, when we try to initialize
        /// the application to load a structured report we also try to load it's object model.  By providing the
        /// data model (even though it has no data in it) we can allow the program to reference the elements
        /// we will return in the report.</para>
        /// </remarks>
        protected override DataSet OnFill()
        {
            ReportDefinitions.ProductErrors result = new ReportDefinitions.ProductErrors();

            //pull the product, application and optional version to report on
            string productName = (string)Request.GetParameterValue("productName");
            // Product and application are required; version is only checked for emptiness when the
            // queries are chosen.
            string applicationName = (string)Request.GetParameterValue("applicationName");
            string applicationVersion = (string)Request.GetParameterValue("applicationVersion");

            //make sure we got the parameters
            if (String.IsNullOrEmpty(productName))
                throw new InvalidOperationException("There is no product specified for the report");
            // Both checks run before any database access, so a missing product or application
            // fails without opening a query.
            if (String.IsNullOrEmpty(applicationName))
                throw new InvalidOperationException("There is no application specified for the report");
            
            //load the Application/Version Data
            string sql = (String.IsNullOrEmpty(applicationVersion) ? IndexDatabaseSQL.SelectApplicationMetrics : IndexDatabaseSQL.SelectApplicationVersionMetricsByApplicationVersion);
            // The version parameter is optional, so a null or empty value switches every query in
            // this method to its all-versions form; the non-empty value switches them to the
            // per-version form.
            using (var cmdApplication = GetDataAdapter(sql))
            {
                //add our parameters needed to get the data
                CreateParameter(cmdApplication, "strProductName", DbType.String, ParameterDirection.Input, 120, productName);
                CreateParameter(cmdApplication, "strApplicationName", DbType.String, ParameterDirection.Input, 120, applicationName);
                // The version parameter is added even when it is empty, so both statement variants
                // receive the same parameter set.
                CreateParameter(cmdApplication, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, applicationVersion);

                //fill the application table in the data
                FillDataTable(cmdApplication, result.Application);
            }

            //Iterate the application(s)
            foreach (var application in result.Application)
            {
                //select application versions
                sql = String.IsNullOrEmpty(applicationVersion) ? IndexDatabaseSQL.SelectApplicationVersions : IndexDatabaseSQL.SelectApplicationVersionsByVersion;
                // The loop runs once per row filled into the Application table above, so that
                // table must be filled before this point. With no matching application, the
                // versions, category and class tables are left as they were.
                using (var adapter = GetDataAdapter(sql))
                {
                    // The application key comes from the filled row rather than from the report
                    // parameters, so these queries only see applications that the first query
                    // returned.
                    CreateParameter(adapter, "intApplicationKey", DbType.Int32, ParameterDirection.Input, null, application.ApplicationKey);
                    // Product and application names are taken from the row, not from the request,
                    // so they match what the database returned for this key.
                    CreateParameter(adapter, "strProductName", DbType.String, ParameterDirection.Input, 120, application.ProductName);
                    CreateParameter(adapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, application.ApplicationName);
                    // The same optional version filter applies to every per-application query, so
                    // versions, category errors and class errors all cover the same version scope
                    // as the application metrics.
                    CreateParameter(adapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, applicationVersion);

                    //fill the versions table in the data
                    FillDataTable(adapter, result.Versions);
                }

                //select application category errors
                sql = String.IsNullOrEmpty(applicationVersion) ? IndexDatabaseSQL.SelectApplicationCategoryErrors : IndexDatabaseSQL.SelectApplicationCategoryErrorsByVersion;
                // Every application shares the Versions, ApplicationCategoryErrors and
                // ApplicationClassErrors tables, so rows for each application are written into one
                // table per kind.
                using (var adapter = GetDataAdapter(sql))
                {
                    CreateParameter(adapter, "intApplicationKey", DbType.Int32, ParameterDirection.Input, null, application.ApplicationKey);
                    CreateParameter(adapter, "strProductName", DbType.String, ParameterDirection.Input, 120, application.ProductName);
                    CreateParameter(adapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, application.ApplicationName);
                    CreateParameter(adapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, applicationVersion);

                    //fill the category errors table in the data
                    FillDataTable(adapter, result.ApplicationCategoryErrors);
                }

                //select application class errors
                sql = String.IsNullOrEmpty(applicationVersion) ? IndexDatabaseSQL.SelectApplicationClassErrors : IndexDatabaseSQL.SelectApplicationClassErrorsByVersion;
                using (var adapter = GetDataAdapter(sql))
                {
                    CreateParameter(adapter, "intApplicationKey", DbType.Int32, ParameterDirection.Input, null, application.ApplicationKey);
                    CreateParameter(adapter, "strProductName", DbType.String, ParameterDirection.Input, 120, application.ProductName);
                    CreateParameter(adapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, application.ApplicationName);
                    CreateParameter(adapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, applicationVersion);

                    //fill the class errors table in the data
                    FillDataTable(adapter, result.ApplicationClassErrors);
                }
            }

            return result;
        }

        #endregion

        #endregion
    }
}
