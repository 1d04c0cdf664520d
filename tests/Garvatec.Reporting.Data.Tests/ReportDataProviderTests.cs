/*
 * Fills the product health and product errors report data sets from the fixture's repository and
 * checks their counts against the sessions the fixture's programs wrote. Each test builds a
 * request, and the fixture joins the provider to the repository, fills it and closes it. The test
 * then reads the typed tables, or their columns by name. Two tests check guards: a missing product
 * or application, and a provider never joined to a repository. The last test joins a provider
 * itself and fills only the lists a report offers for its parameters.
 */
using System;
using System.Data;
using System.Linq;
using Garvatec.Reporting.Data.ReportDefinitions;
using Xunit;

namespace Garvatec.Reporting.Data.Tests
{
    public class ReportDataProviderTests : IClassFixture<ReportRepositoryFixture>
    {
        private readonly ReportRepositoryFixture m_Fixture;

        public ReportDataProviderTests(ReportRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        /// <summary>
        /// All three parameters are set on every request, with null standing for any the test
        /// leaves out.
        /// </summary>
        private static ReportRequest Request(string productName, string applicationName = null, string applicationVersion = null)
        {
            ReportRequest request = new ReportRequest();
            request.SetParameterValue("productName", productName);
            request.SetParameterValue("applicationName", applicationName);
            request.SetParameterValue("applicationVersion", applicationVersion);
            return request;
        }

        [Fact]
        public void ProductHealthCountsTheProductsSessions()
        {
            ProductHealth health = m_Fixture.Fill<ProductHealth>(new ProductHealthDataProvider(Request(ReportRepositoryFixture.Alpha)));

            Assert.Equal(ReportRepositoryFixture.AlphaConsole, (string)health.Application.Rows.Cast<DataRow>().Single()["ApplicationName"]);
            ProductHealth.ApplicationVersionRow version = health.ApplicationVersion.Single();
            Assert.Equal(ReportRepositoryFixture.Alpha, version.ProductName);
            // Alpha's console ran twice, a normal run with two errors and a crashed run with one,
            // giving 2 sessions, 1 problem session and 2 + 1 = 3 errors.
            Assert.Equal(2, version["Sessions"]);
            Assert.Equal(1, version["ProblemSessions"]);
            Assert.Equal(3, version["ErrorCount"]);

            // Analysis grouped the three errors, all logged under one category, by category and by class.
            DataRow category = health.ApplicationCategoryErrors.Rows.Cast<DataRow>().Single();
            Assert.Equal("Report Tests", category["CategoryName"]);
            Assert.Equal(2, category["Sessions"]);
            Assert.Equal(3, category["Occurrences"]);
            Assert.Equal(typeof(ProductProgram).FullName, health.ApplicationClassErrors.Rows.Cast<DataRow>().Single()["ClassName"]);

            // Every session ran as the user running the tests, so a single user row holds both of
            // Alpha's sessions.
            DataRow user = health.ApplicationUsers.Rows.Cast<DataRow>().Single();
            Assert.Equal(Environment.UserName, user["UserName"]);
            Assert.Equal(2, user["Sessions"]);

            // Both sessions ran on this computer, so they roll up into one operating system row.
            DataRow os = health.ApplicationOSUsage.Rows.Cast<DataRow>().Single();
            Assert.Equal(version.ApplicationVersionKey, os["ApplicationVersionKey"]);
            Assert.Equal(2, os["Sessions"]);
            Assert.Equal(1, os["ProblemSessions"]);
        }

        [Fact]
        public void ProductErrorsCountsTheApplicationsSessions()
        {
            // The errors report is scoped to one application, here Beta's service, which ran once
            // and logged one error, so each count is 1.
            ProductErrors errors = m_Fixture.Fill<ProductErrors>(new ProductErrorsDataProvider(Request(ReportRepositoryFixture.Beta, ReportRepositoryFixture.BetaService)));

            ProductErrors.ApplicationRow application = errors.Application.Single();
            Assert.Equal(ReportRepositoryFixture.BetaService, application.ApplicationName);
            Assert.Equal(1, application["Sessions"]);
            Assert.Equal(1, application["ErrorCount"]);
            DataRow version = errors.Versions.Rows.Cast<DataRow>().Single();
            Assert.Equal(application.ApplicationKey, version["ApplicationKey"]);
            Assert.Equal(1, version["Sessions"]);
            Assert.Equal(1, errors.ApplicationCategoryErrors.Rows.Cast<DataRow>().Single()["Occurrences"]);
        }

        [Fact]
        public void AVersionThatWasNotRunLeavesTheReportEmpty()
        {
            // The fixture's programs never ran a version 9.9, so no application or version row
            // matches the request.
            ProductErrors errors = m_Fixture.Fill<ProductErrors>(new ProductErrorsDataProvider(Request(ReportRepositoryFixture.Alpha, ReportRepositoryFixture.AlphaConsole, "9.9")));

            Assert.Empty(errors.Application);
            Assert.Equal(0, errors.Versions.Rows.Count);
        }

        [Fact]
        public void AReportNeedsItsProductAndApplication()
        {
            // The health report is refused without a product, and the errors report is refused
            // with a product but no application.
            Assert.Throws<InvalidOperationException>(() => m_Fixture.Fill<ProductHealth>(new ProductHealthDataProvider(Request(null))));
            Assert.Throws<InvalidOperationException>(() => m_Fixture.Fill<ProductErrors>(new ProductErrorsDataProvider(Request(ReportRepositoryFixture.Beta))));
        }

        [Fact]
        public void AProviderReadsOnlyOnceJoinedToARepository()
        {
            // Fill is called without InitializeDataProvider, which the fixture's Fill otherwise
            // always calls first, so the provider has no repository to read.
            Assert.Throws<InvalidOperationException>(() => new ProductHealthDataProvider(Request(ReportRepositoryFixture.Alpha)).Fill());
        }

        [Fact]
        public void ParameterListsNameTheRepositorysProductsAndTheChosenProductsApplications()
        {
            ProductHealthDataProvider provider = new ProductHealthDataProvider(Request(ReportRepositoryFixture.Alpha));
            // The provider is joined here but never filled or closed, because only its parameter
            // lists are read.
            m_Fixture.Repository.InitializeDataProvider(provider);

            DataTable products = provider.BoundParameterFill(new ReportParameter("productName", "ProductName"));
            DataTable applications = provider.BoundParameterFill(new ReportParameter("applicationName", "ApplicationName"));

            // Products come from the whole repository, Alpha then Beta, while applications are
            // limited to the product the request names.
            Assert.Equal(new[] { ReportRepositoryFixture.Alpha, ReportRepositoryFixture.Beta }, products.Rows.Cast<DataRow>().Select(row => (string)row["ProductName"]));
            Assert.Equal(new[] { ReportRepositoryFixture.AlphaConsole }, applications.Rows.Cast<DataRow>().Select(row => (string)row["ApplicationName"]));
        }
    }
}
