using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.AddIn.Search.Internal
{
    /// <summary>
    /// Edits one indexing rule: the product, application and versions it applies to and the least severe message it
    /// indexes. The product and application lists offer the names found in the repository; any other name may be typed.
    /// </summary>
    internal class EditRuleDialog : Form
    {
        private IList<IRepositoryProduct> m_Products;

        private ComboBox cboProduct;
        private ComboBox cboApplication;
        private TextBox txtVersions;
        private ComboBox cboMinSeverity;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public EditRuleDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Lets the user define a new rule.
        /// </summary>
        /// <param name="products">The products of the repository, offered as choices.</param>
        /// <param name="rule">The new rule when OK is returned, otherwise null.</param>
        public DialogResult AddMapping(IList<IRepositoryProduct> products, out IndexRule rule)
        {
            Text = "Add Indexing Rule";
            IndexRule newRule = new IndexRule(null, null, null, LogMessageSeverity.Warning);
            DialogResult result = Edit(products, newRule);
            rule = (result == DialogResult.OK) ? newRule : null;
            return result;
        }

        /// <summary>
        /// Lets the user change an existing rule; the rule is changed only when OK is returned.
        /// </summary>
        /// <param name="products">The products of the repository, offered as choices.</param>
        /// <param name="rule">The rule to change.</param>
        public DialogResult EditMapping(IList<IRepositoryProduct> products, IndexRule rule)
        {
            Text = "Edit Indexing Rule";
            return Edit(products, rule);
        }

        private DialogResult Edit(IList<IRepositoryProduct> products, IndexRule rule)
        {
            m_Products = products ?? new List<IRepositoryProduct>();

            cboProduct.Items.Clear();
            foreach (IRepositoryProduct product in m_Products)
            {
                cboProduct.Items.Add(product.Name);
            }

            cboProduct.Text = rule.Product ?? string.Empty;
            LoadApplications();
            cboApplication.Text = rule.Application ?? string.Empty;
            txtVersions.Text = rule.Versions ?? string.Empty;
            cboMinSeverity.SelectedItem = rule.MinSeverity;
            if (cboMinSeverity.SelectedIndex < 0)
            {
                cboMinSeverity.SelectedItem = LogMessageSeverity.Warning;
            }

            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                // Empty fields apply the rule to every value, which the rule expresses as null.
                rule.Product = EmptyAsNull(cboProduct.Text);
                rule.Application = EmptyAsNull(cboApplication.Text);
                rule.Versions = EmptyAsNull(txtVersions.Text);
                rule.MinSeverity = (LogMessageSeverity)cboMinSeverity.SelectedItem;
            }

            return result;
        }

        /// <summary>
        /// Offers the applications of the chosen product (of every product when none is chosen).
        /// </summary>
        private void LoadApplications()
        {
            string current = cboApplication.Text;
            cboApplication.Items.Clear();
            foreach (IRepositoryProduct product in m_Products)
            {
                if (string.IsNullOrEmpty(cboProduct.Text) || string.Equals(product.Name, cboProduct.Text, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (IRepositoryApplication application in product.Applications)
                    {
                        if (cboApplication.Items.Contains(application.Name) == false)
                        {
                            cboApplication.Items.Add(application.Name);
                        }
                    }
                }
            }

            cboApplication.Text = current;
        }

        private void txtVersions_TextChanged(object sender, EventArgs e)
        {
            // Empty versions match every version; anything else must be a version pattern the rule can compare.
            btnOK.Enabled = VersionHelper.IsValid(txtVersions.Text);
        }

        private static string EmptyAsNull(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value.Trim();
        }

        private void InitializeComponent()
        {
            cboProduct = new ComboBox();
            cboApplication = new ComboBox();
            txtVersions = new TextBox();
            cboMinSeverity = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();

            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(layout, "Product:", cboProduct);
            AddRow(layout, "Application:", cboApplication);
            AddRow(layout, "Versions:", txtVersions);
            AddRow(layout, "Index messages of at least:", cboMinSeverity);

            cboProduct.TextChanged += (sender, e) => LoadApplications();
            txtVersions.TextChanged += txtVersions_TextChanged;
            cboMinSeverity.DropDownStyle = ComboBoxStyle.DropDownList;
            cboMinSeverity.Items.AddRange(new object[] { LogMessageSeverity.Critical, LogMessageSeverity.Error, LogMessageSeverity.Warning, LogMessageSeverity.Information, LogMessageSeverity.Verbose });

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel commandPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
            commandPanel.Controls.Add(btnCancel);
            commandPanel.Controls.Add(btnOK);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(420, 200);
            Controls.Add(layout);
            Controls.Add(commandPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private static void AddRow(TableLayoutPanel layout, string label, Control editor)
        {
            editor.Dock = DockStyle.Fill;
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(editor);
        }
    }
}
