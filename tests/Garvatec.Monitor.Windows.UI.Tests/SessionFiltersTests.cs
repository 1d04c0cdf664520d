using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// The filter lists and session counts a repository's page shows above its sessions, as the sessions change.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class SessionFiltersTests : UserRepositoryWindowTests
    {
        public SessionFiltersTests(UserRepositoryFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void AFilterShowsOneValueAsALabelAndSeveralAsAList()
        {
            BindingList<NameValuePair<string>> products = new BindingList<NameValuePair<string>>
            {
                new NameValuePair<string>("(All)", null),
                new NameValuePair<string>("First", "First")
            };
            using (Form window = new Form())
            using (UIDBDropdownList filter = new UIDBDropdownList { ContainsSelectAll = true, DisplayMember = "Name" })
            {
                window.Controls.Add(filter);
                window.Show();
                filter.DataSource = products;
                Application.DoEvents();
                Assert.True(Find<Label>(filter, "lblSingleValue").Visible);

                // A session of a second product arrives: the user can now pick one of them.
                products.Add(new NameValuePair<string>("Second", "Second"));
                Assert.True(Find<Control>(filter, "cboDropList").Visible);
                Assert.False(Find<Label>(filter, "lblSingleValue").Visible);

                // Its sessions go again: one product is left, shown as the label.
                products.RemoveAt(2);
                Assert.True(Find<Label>(filter, "lblSingleValue").Visible);
                Assert.False(Find<Control>(filter, "cboDropList").Visible);
            }
        }

        [Fact]
        public void ASessionReadAgainIsStillCountedOnce()
        {
            ISessionSummary session = m_Fixture.Repository.Sessions.First();
            using (SessionSummaryCollection sessions = new SessionSummaryCollection())
            {
                sessions.Add(session);
                using (SessionsByTimeframeCollection timeframes = new SessionsByTimeframeCollection(sessions))
                {
                    // The refreshed summary of the same session takes the place of the one listed.
                    sessions.Add(session);
                    Assert.Equal(1, timeframes.Single(timeframe => timeframe.Label == "All").Sessions);
                }
            }
        }

        [Fact]
        public void ASummaryChartCountsTheSessionsItWasGivenLast()
        {
            using (SessionSummaryCollection first = new SessionSummaryCollection())
            using (SessionSummaryCollection second = new SessionSummaryCollection())
            using (Form window = new Form())
            using (UISessionsChart chart = new UISessionsChart { Mode = SummaryViewMode.SessionsByApplication })
            {
                first.Add(m_Fixture.Repository.Sessions.First());
                window.Controls.Add(chart);
                window.Show();
                chart.SessionSummaries = first;
                Application.DoEvents();
                Assert.Single(FindAll<ChartControl>(chart).Single().Series.Cast<Series>().Single().Points);

                // The page's sessions are replaced by a set with none: the chart counts no application.
                chart.SessionSummaries = second;
                Application.DoEvents();
                Assert.Empty(FindAll<ChartControl>(chart).Single().Series.Cast<Series>().Single().Points);
            }
        }
    }
}
