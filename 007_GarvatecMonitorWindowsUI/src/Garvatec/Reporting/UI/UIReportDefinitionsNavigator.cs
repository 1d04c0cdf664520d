using System;
using System.Data;
using System.Windows.Forms;
using Garvatec.Data;
using Garvatec.Reporting.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Reporting.UI
{
    /// <summary>
    /// The Reporting page of the main window's navigation pane: lists the report definitions and shows the one
    /// chosen for a product, application and version of the user repository.
    /// </summary>
    public class UIReportDefinitionsNavigator : UserControl
    {
        private const string ProductHealthCaption = "Product Health";
        private const string ProductErrorsCaption = "Product Errors";
        private const string AllVersionsCaption = "(All versions)";

        private readonly IUIContainer m_Container;
        private readonly ListBox m_Reports;
        private readonly ComboBox m_Product;
        private readonly ComboBox m_Application;
        private readonly ComboBox m_Version;
        private readonly Button m_Show;
        private readonly Label m_Status;
        private readonly TabControl m_Tables;

        /// <summary>
        /// Creates the navigator for a window and lists the report definitions.
        /// </summary>
        /// <param name="container">The window whose navigation pane holds the navigator.</param>
        public UIReportDefinitionsNavigator(IUIContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            m_Container = container;

            m_Reports = new ListBox { Name = "reportsList", Dock = DockStyle.Fill, IntegralHeight = false };
            m_Reports.Items.AddRange(new object[] { ProductHealthCaption, ProductErrorsCaption });
            m_Reports.SelectedIndex = 0;
            m_Product = CreateChoice("productCombo");
            m_Application = CreateChoice("applicationCombo");
            m_Version = CreateChoice("versionCombo");
            m_Show = new Button { Name = "showButton", Text = "Show Report", Dock = DockStyle.Fill, AutoSize = true };
            m_Status = new Label { Name = "statusLabel", Dock = DockStyle.Fill, AutoSize = true };
            m_Tables = new TabControl { Name = "reportTables", Dock = DockStyle.Fill };

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1 };
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 48));
            AddRow(layout, m_Reports);
            AddRow(layout, new Label { Text = "Product", AutoSize = true });
            AddRow(layout, m_Product);
            AddRow(layout, new Label { Text = "Application", AutoSize = true });
            AddRow(layout, m_Application);
            AddRow(layout, new Label { Text = "Version", AutoSize = true });
            AddRow(layout, m_Version);
            AddRow(layout, m_Show);
            AddRow(layout, m_Status);
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            AddRow(layout, m_Tables);
            Controls.Add(layout);

            // Each choice narrows the next: a product's applications, an application's versions.
            m_Product.SelectedIndexChanged += (sender, e) => FillApplications();
            m_Application.SelectedIndexChanged += (sender, e) => FillVersions();
            // The pane is built once, so each list is read again as it opens, offering what was merged since.
            m_Product.DropDown += (sender, e) => RefreshData();
            m_Application.DropDown += (sender, e) => FillApplications();
            m_Version.DropDown += (sender, e) => FillVersions();
            m_Show.Click += (sender, e) => ShowReport();

            RefreshData();
        }

        /// <summary>
        /// Reads the products of the user repository again, keeping the choices that still exist.
        /// </summary>
        public void RefreshData()
        {
            FillChoice(m_Product, new ReportParameter("productName", "ProductName"), new ReportRequest(), null);
            FillApplications();
        }

        private static ComboBox CreateChoice(string name)
        {
            return new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        }

        private static void AddRow(TableLayoutPanel layout, Control control)
        {
            if (layout.RowStyles.Count <= layout.RowCount)
            {
                layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            layout.Controls.Add(control, 0, layout.RowCount);
            layout.RowCount++;
        }

        private void FillApplications()
        {
            FillChoice(m_Application, new ReportParameter("applicationName", "ApplicationName"), CreateRequest(false, false), null);
            FillVersions();
        }

        private void FillVersions()
        {
            FillChoice(m_Version, new ReportParameter("applicationVersion", "ApplicationVersion"), CreateRequest(true, false), AllVersionsCaption);
        }

        /// <summary>
        /// Lists the values the repository holds for a parameter, given the choices made before it.
        /// </summary>
        private void FillChoice(ComboBox choice, ReportParameter parameter, ReportRequest request, string allCaption)
        {
            object previous = choice.SelectedItem;
            choice.BeginUpdate();
            try
            {
                choice.Items.Clear();
                if (allCaption != null)
                {
                    choice.Items.Add(allCaption);
                }
                DataTable values = Run(CreateProvider(request), provider => provider.BoundParameterFill(parameter));
                if (values != null)
                {
                    foreach (DataRow row in values.Rows)
                    {
                        if (!row.IsNull(0))
                        {
                            choice.Items.Add(Convert.ToString(row[0]));
                        }
                    }
                }
                int index = (previous == null) ? -1 : choice.Items.IndexOf(previous);
                choice.SelectedIndex = (index >= 0) ? index : ((choice.Items.Count > 0) ? 0 : -1);
            }
            finally
            {
                choice.EndUpdate();
            }
        }

        /// <summary>
        /// Fills the chosen report and shows each table of its data set on a tab of its own.
        /// </summary>
        private void ShowReport()
        {
            m_Tables.TabPages.Clear();
            DataSet report;
            try
            {
                report = Run(CreateProvider(CreateRequest(true, true)), provider => provider.Fill());
            }
            catch (InvalidOperationException ex)
            {
                // A report missing a required choice says which.
                m_Status.Text = ex.Message;
                return;
            }

            m_Status.Text = string.Format("{0} for {1}", m_Reports.SelectedItem, m_Product.SelectedItem);
            foreach (DataTable table in report.Tables)
            {
                var page = new TabPage(table.TableName) { Name = table.TableName };
                page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = table });
                m_Tables.TabPages.Add(page);
            }
            m_Container.DisplayStatus(System.Diagnostics.TraceEventType.Information, m_Status.Text);
        }

        private ReportRequest CreateRequest(bool withApplication, bool withVersion)
        {
            var request = new ReportRequest();
            request.SetParameterValue("productName", m_Product.SelectedItem);
            if (withApplication)
            {
                request.SetParameterValue("applicationName", m_Application.SelectedItem);
            }
            if (withVersion && !Equals(m_Version.SelectedItem, AllVersionsCaption))
            {
                request.SetParameterValue("applicationVersion", m_Version.SelectedItem);
            }
            return request;
        }

        private ReportDataProviderBase CreateProvider(ReportRequest request)
        {
            if (Equals(m_Reports.SelectedItem, ProductErrorsCaption))
            {
                return new ProductErrorsDataProvider(request);
            }
            return new ProductHealthDataProvider(request);
        }

        /// <summary>
        /// Joins a provider to the user repository for one call and lets it go afterwards.
        /// </summary>
        private static T Run<T>(ReportDataProviderBase provider, Func<ReportDataProviderBase, T> call)
        {
            RepositoryManager.User.InitializeDataProvider(provider);
            try
            {
                return call(provider);
            }
            finally
            {
                provider.Close();
            }
        }
    }
}
