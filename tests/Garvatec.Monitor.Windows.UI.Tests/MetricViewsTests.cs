using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// The metric views of a session window over a session holding a known series of event and sampled
    /// metrics.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class MetricViewsTests : UserRepositoryWindowTests
    {
        private static byte[] s_SessionFile;

        public MetricViewsTests(UserRepositoryFixture fixture)
            : base(fixture)
        {
            if (s_SessionFile == null)
            {
                MetricsAgentProgram.Run();
                string productFolder = Path.Combine(PathManager.FindBestPath(PathType.Logs), MetricsAgentProgram.Product);
                s_SessionFile = File.ReadAllBytes(Directory.GetFiles(productFolder, "*.glf").Single());
            }
        }

        private static Session ReadSession()
        {
            return new SessionCollection().Add(new MemoryStream(s_SessionFile), false);
        }

        private static Metric FindMetric(Session session, string category, string counter)
        {
            IMetricDefinition definition;
            Assert.True(session.MetricDefinitions.TryGetValue("Tests", category, counter, out definition));
            return (Metric)definition.Metrics.Single();
        }

        /// <summary>
        /// Shows a view in a window of its own and hands it over.
        /// </summary>
        private static void Shown<T>(T view, Action<T> use) where T : Control
        {
            using (Form window = new Form())
            {
                view.Dock = DockStyle.Fill;
                window.Controls.Add(view);
                window.Show();
                Application.DoEvents();
                use(view);
            }
        }

        /// <summary>
        /// Runs an action that shows a dialog of the given kind and answers the dialog as the user would, from
        /// inside the dialog's own message loop once it is on screen.
        /// </summary>
        private static void Answering(string dialogType, Action<Form> answer, Action show)
        {
            EventHandler reply = null;
            reply = (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.GetType().Name == dialogType);
                if (dialog != null)
                {
                    Application.Idle -= reply;
                    answer(dialog);
                }
            };
            Application.Idle += reply;
            try
            {
                show();
            }
            finally
            {
                Application.Idle -= reply;
            }
        }

        /// <summary>
        /// Raises an event of a grid as the grid does when the user acts on it.
        /// </summary>
        private static void Raise(GridEX grid, string eventName, EventArgs args)
        {
            Delegate handlers = (Delegate)typeof(GridEX).GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
            handlers.DynamicInvoke(grid, args);
        }

        private static Series PlottedSeries(Control view)
        {
            return FindAll<ChartControl>(view).SelectMany(chart => chart.Series.Cast<Series>()).Single();
        }

        private static double[] PlottedValues(Control view)
        {
            return PlottedSeries(view).Points.Cast<SeriesPoint>().Select(point => point.Values[0]).ToArray();
        }

        private static double[] QueueLengths
        {
            get { return MetricsAgentProgram.QueueLengths.Select(length => (double)length).ToArray(); }
        }

        [Fact]
        public void TheMetricsTabListsTheSessionsMetrics()
        {
            Session session = ReadSession();
            using (UISessionView window = new UISessionView((IAnalystRepository)m_Fixture.Repository, session, m_Fixture.SessionAddIns(session), null))
            {
                // Picking the Metrics tab offers a new view beside it, which the user declines.
                OpenMetricsTab(window, dialog => dialog.Close());

                UIMetricsSelectionView metrics = FindAll<UIMetricsSelectionView>(window).Single();
                Assert.Same(session, metrics.Session);
                // The folders and metrics open themselves before they join their trees; each tree, by counter and by
                // instance, lists the metrics down to their instances with no click.
                foreach (TreeView tree in FindAll<TreeView>(metrics))
                {
                    string[] nodes = Descendants(tree.Nodes).Select(node => node.Text).ToArray();
                    Assert.Contains("Operation", nodes);
                    Assert.Contains("Disk C", nodes);
                    Assert.Contains("Length", nodes);
                }
            }
        }

        private static IEnumerable<TreeNode> Descendants(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Descendants(node.Nodes)));
        }

        /// <summary>
        /// Shows a session window and picks its Metrics tab, answering the New View dialog that the tab offers.
        /// </summary>
        private static void OpenMetricsTab(UISessionView window, Action<Form> answer)
        {
            window.Show();
            Application.DoEvents();
            UIPanel tab = FindAll<UIPanel>(window).Single(panel => panel.Name == "metricsPanel");
            Answering("NewSessionViewDialog", answer, () => tab.ParentGroup.SelectedPanel = tab);
            Application.DoEvents();
        }

        [Fact]
        public void AGraphChosenInTheNewViewDialogOpensInItsOwnTab()
        {
            Session session = ReadSession();
            using (UISessionView window = new UISessionView((IAnalystRepository)m_Fixture.Repository, session, m_Fixture.SessionAddIns(session), null))
            {
                OpenMetricsTab(window, dialog => Find<Button>(dialog, "btnGraph").PerformClick());

                // The placeholder tab becomes the graph's tab, and a new placeholder follows it.
                UIMetricsGraphView graph = FindAll<UIMetricsGraphView>(window).Single();
                UIPanel graphTab = (UIPanel)graph.Parent.Parent;
                UIPanelCollection tabs = graphTab.ParentGroup.Panels;
                Assert.Same(graphTab, graphTab.ParentGroup.SelectedPanel);
                Assert.Equal(graph.Title, graphTab.Text);
                Assert.Same(graphTab, tabs[tabs.Count - 2]);
                Assert.Equal("New View", tabs[tabs.Count - 1].Text);

                // The graph's tab lays out again when the user resizes the window.
                window.Size = new System.Drawing.Size(window.Width - 100, window.Height - 100);
                Application.DoEvents();
                Assert.Equal(graphTab.ClientSize, graphTab.InnerContainer.Size);
            }
        }

        [Fact]
        public void TheResourceGraphChartsTheTrendsOfTheSessionItShowsNow()
        {
            Session session = ReadSession();
            Shown(new UISessionSummaryGraph(), graph =>
            {
                // The log messages view hands the graph its session again each time the session refreshes.
                graph.Session = session;
                graph.Session = session;
                Application.DoEvents();
                Assert.Equal(new[] { "Processor Usage" }, FindAll<ChartControl>(graph).SelectMany(chart => chart.Series.Cast<Series>()).Select(series => series.LegendText));

                // With no session shown, no trend of the earlier one stays.
                graph.Session = null;
                Application.DoEvents();
                Assert.Empty(FindAll<ChartControl>(graph).SelectMany(chart => chart.Series.Cast<Series>()));
            });
        }

        [Fact]
        public void AGraphPlotsTheSampledSeriesInTheIntervalChosen()
        {
            Session session = ReadSession();
            Shown(new UIMetricsGraphView(), view =>
            {
                view.AddMetric(FindMetric(session, "Tests.Queue", "Length"));
                Application.DoEvents();
                // A session shorter than four hours is read in fifteen minute intervals: one, holding the mean.
                Assert.Equal(new[] { 6.0 }, PlottedValues(view));

                // The user changes the trend's interval to one value for each sample.
                GridEX trends = Find<GridEX>(view, "trendDefinitionGrid");
                trends.Row = 0;
                Answering("UIMetricSampleIntervalDialog", dialog =>
                {
                    Find<RadioButton>(dialog, "optShortest").Checked = true;
                    Find<Button>(dialog, "btnOK").PerformClick();
                }, () => Raise(trends, "ColumnButtonClick", new ColumnActionEventArgs(trends.RootTable.Columns["Interval"])));
                Application.DoEvents();
                Assert.Equal(QueueLengths, PlottedValues(view));
            });
        }

        [Fact]
        public void AGridListsEachMetricInAColumnOneRowForEachSample()
        {
            Session session = ReadSession();
            Shown(new UIMetricsGridView(), view =>
            {
                // The session window gives its views its bar manager for their context menus.
                view.BarManager = new DevExpress.XtraBars.BarManager();
                view.AddMetric(FindMetric(session, "Tests.Queue", "Length"));
                Application.DoEvents();
                Assert.Equal("Length", view.Title);
                GridEX rows = FindAll<GridEX>(view).Single(grid => grid.Name == "metricGrid");
                Assert.Equal(QueueLengths, rows.GetDataRows().Select(row => (double)row.Cells["Value_0"].Value));

                // A second metric gets a column beside the first, and the grid shows just the columns it lays out.
                view.AddMetric(FindMetric(session, "Tests.Storage", "Operation"));
                Application.DoEvents();
                Assert.Equal(new[] { "Time Stamp", "Length", "Operation" }, rows.RootTable.Columns.Cast<GridEXColumn>().Where(column => column.Visible).Select(column => column.Caption));
            });
        }

        [Fact]
        public void ADetailGridTurnsAwayASecondMetricDroppedOnIt()
        {
            Session session = ReadSession();
            Shown(new UIMetricGrid { Mode = MetricGridMode.Details, BarManager = new DevExpress.XtraBars.BarManager() }, view =>
            {
                Metric operations = FindMetric(session, "Tests.Storage", "Operation");
                view.AddMetric(operations);
                Application.DoEvents();
                GridEX rows = Find<GridEX>(view, "metricGrid");
                int shown = rows.RecordCount;

                // The grid shows one metric in detail, so a second dragged from the metrics tree is not taken.
                DragEventArgs drop = new DragEventArgs(new DataObject(new UIMetricTreeNode(new TestContainer(), operations, MetricNodeView.InstanceName)),
                    0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                typeof(Control).GetMethod("OnDragEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rows, new object[] { drop });
                Assert.Equal(DragDropEffects.None, drop.Effect);
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rows, new object[] { drop });
                Assert.Equal(shown, rows.RecordCount);
            });
        }

        [Fact]
        public void AnEventMetricIsGraphedByTheValueTheUserTicksInTheTrendDialog()
        {
            Session session = ReadSession();
            Shown(new UIMetricsGraphView(), view =>
            {
                Answering("NewMetricTrendDialog", dialog =>
                {
                    // The dialog offers one trend for each value of the metric and preselects the default one.
                    GridEX choices = Find<GridEX>(dialog, "metricsGrid");
                    choices.CurrentRow.Cells["Visible"].Value = true;
                    Raise(choices, "CellUpdated", new ColumnActionEventArgs(choices.RootTable.Columns["Visible"]));
                    Find<Button>(dialog, "btnOK").PerformClick();
                }, () => view.AddMetric(FindMetric(session, "Tests.Storage", "Operation")));
                Application.DoEvents();
                // A metric spanning less than three seconds is read in tenths of a second: one, holding the mean.
                Assert.Equal(new[] { MetricsAgentProgram.Durations.Average() }, PlottedValues(view));
            });
        }

        private static string[] PlottedPoints(Series series)
        {
            return series.Points.Cast<SeriesPoint>().Select(point => point.Argument + "=" + point.Values[0]).OrderBy(text => text, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void AChartOfAnEventMetricSummarisesItsValuesInEachSeries()
        {
            Session session = ReadSession();
            Shown(new UIMetricsChartView(), view =>
            {
                EventMetric operations = (EventMetric)FindMetric(session, "Tests.Storage", "Operation");
                // The metric has two numbers, so the user opens the new chart's series from its list and takes the
                // first number the series editor offers.
                Answering("NewMetricChartDialog", dialog =>
                {
                    GridEX series = Find<GridEX>(dialog, "seriesGrid");
                    Answering("NewMetricChartSeriesDialog", editor => Find<Button>(editor, "btnOK").PerformClick(),
                        () => Raise(series, "RowDoubleClick", new RowActionEventArgs(series.GetRow(0))));
                    Find<Button>(dialog, "btnOK").PerformClick();
                }, () => view.AddMetric(new[] { operations }));
                Application.DoEvents();
                // A new chart groups the events by their first value that is not a number, the operation's name,
                // and plots the value chosen, the duration, of each group.
                Assert.Equal(MetricsAgentProgram.Durations.Select(duration => "Op" + duration + "=" + duration).OrderBy(text => text, StringComparer.Ordinal),
                    PlottedPoints(PlottedSeries(view)));

                // The user adds a second series counting the events of each group; the choice reaches the series
                // when the focus leaves the list for the OK button.
                UICommand addSeries = (UICommand)typeof(UIMetricsChartView).GetField("cmdMetricAdd", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                Answering("NewMetricChartSeriesDialog", dialog =>
                {
                    UIComboBox summaries = Find<UIComboBox>(dialog, "cboSummarization");
                    summaries.Focus();
                    summaries.SelectedValue = ChartSummary.Count;
                    Button ok = Find<Button>(dialog, "btnOK");
                    ok.Focus();
                    ok.PerformClick();
                }, addSeries.PerformClick);
                Application.DoEvents();
                Series counts = FindAll<ChartControl>(view).SelectMany(chart => chart.Series.Cast<Series>()).Last();
                Assert.Equal(MetricsAgentProgram.Durations.Select(duration => "Op" + duration + "=1").OrderBy(text => text, StringComparer.Ordinal), PlottedPoints(counts));
            });
        }
    }
}
