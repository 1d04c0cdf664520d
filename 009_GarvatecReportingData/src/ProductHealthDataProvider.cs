using System;
using System.Data;
using System.Data.Common;

using Garvatec.Reporting.Data.ReportDefinitions;

namespace Garvatec.Reporting.Data
{
    /// <summary>
    /// Provides report data for the Product Health report
    /// </summary>
    public class ProductHealthDataProvider : ReportDataProviderBase
    {
        #region Constructors

        /// <summary>
        /// Constructs a matching report data provider based on the requested report and parameters.
        /// </summary>
        /// <param name="request">The details of the requested report</param>
        /// <remarks>This is the standard constructor and should be used by data provides.</remarks>
        public ProductHealthDataProvider(ReportRequest request)
            : base(request)
        {
        }

        #endregion

        /// <summary>
        /// Called before fill to provide a dataset appropriate for the named <paramref name="parameter"/>
        /// </summary>
        /// <param name="parameter">The <see cref="ReportParameter">parameter</see> to retrieve a list object for</param>
        /// <returns>The dataset to bind to the parameter</returns>
        protected override DataSet OnBoundParameterFill(ReportParameter parameter)
        {
            DataSet parameterSource = null;

            // A ValueMember not matched here leaves the result null, so that parameter gets no
            // bound list.
            switch (parameter.ValueMember)
            {
                case "ProductName":
                    parameterSource = GetProducts();
                    break;

                case "ApplicationName":
                    // The cast yields null when the product parameter is unset, and that null is
                    // passed straight to GetApplications.
                    string productName = (string)Request.GetParameterValue("productName");

                    parameterSource = GetApplications(productName);

                    break;

                case "ApplicationVersion":
                    // Applications list their versions under both the product and the application,
                    // so both earlier parameter values must already be chosen.
                    productName = (string)Request.GetParameterValue("productName");
                    string applicationName = (string)Request.GetParameterValue("applicationName");

                    parameterSource = GetApplicationVersions(productName, applicationName);

                    break;
            }

            return parameterSource;
        }

        /// <summary>
        /// Returns the list of sessions required to generate a report.
        /// </summary>
        /// <returns>Null, since we don't need specific sessions for this report (just indexed data).</returns>
        protected override Guid[] OnGetRequiredSessions()
        {
            // Null means the report needs no specific sessions and reads only indexed data.
            return null;
        }

        /// <summary>
        /// Fill the product health report with data We already know the request is valid at this point, so we can just go and fetch stuff.  
        /// </summary>
        protected override DataSet OnFill()
        {
            ProductHealth healthReport = new ProductHealth();
            // Constraints stay off while the tables fill, so child rows can be loaded in any order
            // without the dataset rejecting rows whose parent or key checks are not yet satisfied.
            healthReport.EnforceConstraints = false;

            string productName = (string)Request.GetParameterValue("productName");
            string applicationName = (string)Request.GetParameterValue("applicationName");
            string applicationVersion = (string)Request.GetParameterValue("applicationVersion");

            if (string.IsNullOrEmpty(productName))
            {
                // Without a product none of the queries can be scoped, so the report fails rather
                // than returning an empty or product-wide result.
                throw new InvalidOperationException("There is no product specified for the report");
            }

            using (DataAdapter appsAdapter = GetDataAdapter(IndexDatabaseSQL.SelectDistinctProductApplicationNames))
            {
                // Application name may be null or empty here, and the SQL is expected to treat
                // that as meaning all applications of the product.
                CreateParameter(appsAdapter, "strProductName", DbType.String, ParameterDirection.Input, 120, productName);
                CreateParameter(appsAdapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, applicationName);

                FillDataTable(appsAdapter, healthReport.Application);
            }

            // The application name decides scope first. With no application name the version is
            // ignored and every version of the product is returned, even if a version was
            // supplied.
            string metricScript = string.IsNullOrEmpty(applicationName)
                                      ? IndexDatabaseSQL.SelectApplicationVersionMetrics
                                      : (string.IsNullOrEmpty(applicationVersion) ?
                                          IndexDatabaseSQL.SelectApplicationVersionMetricsByApplication
                                          : IndexDatabaseSQL.SelectApplicationVersionMetricsByApplicationVersion);

            using (DataAdapter versionMetricsAdapter = GetDataAdapter(metricScript))
            {
                CreateParameter(versionMetricsAdapter, "strProductName", DbType.String, ParameterDirection.Input, 120, productName);
                CreateParameter(versionMetricsAdapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, applicationName);
                // The version parameter is 50 characters wide, while product and application names
                // are 120.
                CreateParameter(versionMetricsAdapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, applicationVersion);

                FillDataTable(versionMetricsAdapter, healthReport.ApplicationVersion);
            }

            //Now just fill those version data tables.
            foreach (ProductHealth.ApplicationVersionRow application in healthReport.ApplicationVersion)
            {
                //top domains - get all of them for each version
                using (DataAdapter instancesAdapter = GetDataAdapter(IndexDatabaseSQL.SelectApplicationVersionTopDomains))
                {
                    // Each version's query appends to the same shared table, so after the loop
                    // ApplicationDomains holds rows for every version, told apart by their version
                    // key and names.
                    CreateParameter(instancesAdapter, "intVersionKey", DbType.Int32, ParameterDirection.Input, null, application.ApplicationVersionKey);
                    CreateParameter(instancesAdapter, "strProductName", DbType.String, ParameterDirection.Input, 120, application.ProductName);
                    CreateParameter(instancesAdapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, application.ApplicationName);
                    CreateParameter(instancesAdapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, application.ApplicationVersion);

                    FillDataTable(instancesAdapter, healthReport.ApplicationDomains);
                }

                //top users - get all of them for each version
                using (DataAdapter usersAdapter = GetDataAdapter(IndexDatabaseSQL.SelectApplicationVersionTopUsers))
                {
                    // As with domains, users for all versions build up in one table.
                    CreateParameter(usersAdapter, "intVersionKey", DbType.Int32, ParameterDirection.Input, null, application.ApplicationVersionKey);
                    CreateParameter(usersAdapter, "strProductName", DbType.String, ParameterDirection.Input, 120, application.ProductName);
                    CreateParameter(usersAdapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, application.ApplicationName);
                    CreateParameter(usersAdapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, application.ApplicationVersion);

                    FillDataTable(usersAdapter, healthReport.ApplicationUsers);
                }

                //OS Usage - we need to roll-up the information by OS family.  We can't do this with SQL because the logic to evaluate family is very complicated and we don't have a SQL
                // function for that logic nor do we want to build one.
                using (DataAdapter osAdapter = GetDataAdapter(IndexDatabaseSQL.SelectApplicationVersionOSRaw))
                {
                    CreateParameter(osAdapter, "intVersionKey", DbType.Int32, ParameterDirection.Input, null, application.ApplicationVersionKey);
                    CreateParameter(osAdapter, "strProductName", DbType.String, ParameterDirection.Input, 120, application.ProductName);
                    CreateParameter(osAdapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, application.ApplicationName);
                    CreateParameter(osAdapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, application.ApplicationVersion);

                    // The raw OS rows go into a scratch table rather than a report table, because
                    // only the rolled-up rows are kept in the report.
                    DataTable rawOsUsage = new DataTable();

                    FillDataTable(osAdapter, rawOsUsage);

                    //if we got rows back, roll-up the information to families.
                    if (rawOsUsage.Rows.Count > 0)
                    {
                        //Add our new columns to the raw results.
                        rawOsUsage.Columns.Add("OSFamilyName", typeof(String));
                        // The service pack is recomputed from OSVersionInfo into a new column next
                        // to the raw OsServicePack column. The roll-up groups on this recomputed
                        // value.
                        rawOsUsage.Columns.Add("OSEditionName", typeof(String));
                        rawOsUsage.Columns.Add("OSServicePack", typeof(String));

                        //fill out the columns
                        foreach (DataRow rawRow in rawOsUsage.Rows)
                        {
                            // Each cast throws if the column holds DBNull or another type, and the
                            // Version constructor throws on a malformed string, so one bad raw row
                            // stops the whole report.
                            OSVersionInfo rowInfo = new OSVersionInfo((Int32)rawRow["OsPlatformCode"], //platform code
                                                                      new Version((string)rawRow["OSVersion"]), //version 
                                                                      (string)rawRow["OsServicePack"], //service pack
                                                                      (int)rawRow["OsSuiteMask"], //suite mask
                                                                      (int)rawRow["OsProductType"]); //product type
                            rawRow["OSFamilyName"] = rowInfo.FamilyName;
                            // Null edition and service pack become empty strings so the string
                            // casts and case-insensitive Equals calls in the roll-up never meet
                            // DBNull or null.
                            rawRow["OSEditionName"] = rowInfo.EditionName ?? String.Empty;
                            rawRow["OSServicePack"] = rowInfo.ServicePack ?? String.Empty;
                        }

                        //now sort by family (in theory, edition if we really gave them detail like family 1, family 1 (Premium)...)
                        DataView rawView = new DataView(rawOsUsage, null, "[OSFamilyName] asc, [OSServicePack] asc, [OSEditionName] asc", DataViewRowState.CurrentRows);

                        //and finally, roll it up.
                        string currentFamily = null;
                        // These values hold only the group currently being totalled, and each
                        // finished group is written to ApplicationOSUsage once.
                        string currentEdition = null;
                        string currentServicePack = null;
                        int totalInstances = 0;
                        int totalProblemSessions = 0;
                        int totalDuration = 0;
                        // DateTime.MinValue is only a placeholder, because the first row always
                        // overwrites it through forceSave.
                        DateTime lastUsed = DateTime.MinValue;

                        foreach (DataRowView row in rawView)
                        {
                            // Rows are compared against the current group by family, edition and
                            // service pack, ignoring case. The roll-up only works if equal keys
                            // arrive next to each other, which the view's sort is relied on to
                            // provide.
                            string rowFamily = (string)row["OSFamilyName"];
                            string rowEdition = (string)row["OSEditionName"];
                            string rowServicePack = (string)row["OSServicePack"];

                            bool problemSession = (bool)row["ProblemSession"];
                            int sessionDuration = (int)row["DurationSec"];
                            DateTime rowLastUsed = (DateTime)row["LastUsed"];

                            // This is set when the current row must start a new group, either
                            // because it is the first row or because the previous group has just
                            // been written out.
                            bool forceSave = false;

                            //if this is a new family and service, force the store of the previous values.
                            if (currentFamily == null)
                            {
                                //first row, just initialize the cache
                                forceSave = true;
                            }
                            else if (currentFamily.Equals(rowFamily, StringComparison.InvariantCultureIgnoreCase)
                                && currentEdition.Equals(rowEdition, StringComparison.InvariantCultureIgnoreCase)
                                && currentServicePack.Equals(rowServicePack, StringComparison.InvariantCultureIgnoreCase))
                            {
                                //add this in to the total we're collecting
                                ++totalInstances;
                                if (problemSession)
                                    ++totalProblemSessions;

                                // Duration is summed in an int, and lastUsed keeps the latest
                                // LastUsed seen in the group.
                                totalDuration += sessionDuration;
                                // Rows in a group may come in any LastUsed order, so the latest
                                // value is kept rather than the last one read.
                                lastUsed = ((rowLastUsed > lastUsed) ? rowLastUsed : lastUsed);
                            }
                            else
                            {
                                //we've moving on to the next OS Family so we need to record this.
                                healthReport.ApplicationOSUsage.AddApplicationOSUsageRow(application, //parent row
                                                                                         currentFamily,
                                                                                         currentEdition,
                                                                                         currentServicePack,
                                                                                         totalDuration,
                                                                                         totalInstances,
                                                                                         totalProblemSessions,
                                                                                         lastUsed);

                                // The previous group is written before its totals are overwritten.
                                // The current row is not added to it and instead starts the next
                                // group below.
                                forceSave = true;
                            }

                            if (forceSave)
                            {
                                currentFamily = rowFamily;
                                currentEdition = rowEdition;
                                currentServicePack = rowServicePack;
                                // The count starts at 1 because the row that opens a group is its
                                // first member. For example, sorted rows A, A, B give A a count of
                                // 2, written when B arrives, and B a count of 1, written after the
                                // loop.
                                totalInstances = 1;
                                totalProblemSessions = (problemSession) ? 1 : 0;
                                totalDuration = sessionDuration;
                                lastUsed = rowLastUsed;
                            }
                        }

                        //and record the last family
                        healthReport.ApplicationOSUsage.AddApplicationOSUsageRow(application, //parent row
                                                                                 currentFamily,
                                                                                 currentEdition,
                                                                                 currentServicePack,
                                                                                 totalDuration,
                                                                                 totalInstances,
                                                                                 totalProblemSessions,
                                                                                 lastUsed);
                    }
                }

                //top category/class errors - get all of them for each version
                using (DataAdapter catsAdapter = GetDataAdapter(IndexDatabaseSQL.SelectApplicationVersionTopCategoryErrors))
                {
                    // Category and class errors also build up across versions in shared tables.
                    CreateParameter(catsAdapter, "intVersionKey", DbType.Int32, ParameterDirection.Input, null, application.ApplicationVersionKey);
                    CreateParameter(catsAdapter, "strProductName", DbType.String, ParameterDirection.Input, 120, application.ProductName);
                    CreateParameter(catsAdapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, application.ApplicationName);
                    CreateParameter(catsAdapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, application.ApplicationVersion);

                    FillDataTable(catsAdapter, healthReport.ApplicationCategoryErrors);
                }

                using (DataAdapter classesAdapter = GetDataAdapter(IndexDatabaseSQL.SelectApplicationVersionTopClassErrors))
                {
                    CreateParameter(classesAdapter, "intVersionKey", DbType.Int32, ParameterDirection.Input, null, application.ApplicationVersionKey);
                    CreateParameter(classesAdapter, "strProductName", DbType.String, ParameterDirection.Input, 120, application.ProductName);
                    CreateParameter(classesAdapter, "strApplicationName", DbType.String, ParameterDirection.Input, 120, application.ApplicationName);
                    CreateParameter(classesAdapter, "strApplicationVersion", DbType.String, ParameterDirection.Input, 50, application.ApplicationVersion);

                    FillDataTable(classesAdapter, healthReport.ApplicationClassErrors);
                }
            }

            // Turning constraints back on checks every loaded row at once, so any broken key or
            // parent link in the filled tables throws here rather than during a fill.
            healthReport.EnforceConstraints = true;

            return healthReport;
        }
    }
}
