/*
 * Edits one mapping in a modal form: text boxes hold the session match criteria, and drop-down
 * lists hold Gemini ids read from a GeminiConfigCache. AddMapping and EditMapping both go through
 * Edit, which fills the form, shows it, and copies the values back into the mapping only when OK
 * is returned. The component, version, priority and severity lists depend on the chosen project,
 * so a project change reloads them through LoadProjectLists. Each list entry pairs an id with a
 * label, and the optional lists begin with a (default) entry of id 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Garvatec.AddIn.SolvaLix.Internal;
using Garvatec.AddIn.SolvaLix.Properties;
using Garvatec.Analyst.AddIn;
using Garvatec.Windows.UI;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Edits one mapping: which sessions it matches and the Gemini project, component, version, priority and severity
    /// their issues are filed with.
    /// </summary>
    internal class MappingEditorDialog : Form
    {
        /// <summary>The list entry standing for "not set" (id 0) in the optional lists.</summary>
        private const string NoneLabel = "(default)";

        private IAddInContext m_Context;
        private GeminiConfigCache m_Cache;
        /// <summary>
        /// True while Edit fills the form, so that selecting the project does not reload the
        /// dependent lists and lose the mapping's saved ids.
        /// </summary>
        private bool m_Loading;

        private TextBox txtProduct;
        private TextBox txtApplication;
        private TextBox txtVersions;
        private TextBox txtEnvironment;
        private TextBox txtPromotionLevel;
        private ComboBox cboProject;
        private ComboBox cboComponent;
        private ComboBox cboVersion;
        private ComboBox cboPriority;
        private ComboBox cboSeverity;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public MappingEditorDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Lets the user define a new mapping.
        /// </summary>
        /// <param name="context">The add-in's context.</param>
        /// <param name="cache">The Gemini server's projects and lists.</param>
        /// <param name="mapping">The new mapping when OK is returned, otherwise null.</param>
        public DialogResult AddMapping(IAddInContext context, GeminiConfigCache cache, out Mapping mapping)
        {
            Text = "Add Mapping";
            // A fresh mapping is edited so that the caller gets one back only when OK is returned.
            Mapping newMapping = new Mapping();
            DialogResult result = Edit(context, cache, newMapping);
            mapping = (result == DialogResult.OK) ? newMapping : null;
            return result;
        }

        /// <summary>
        /// Lets the user change an existing mapping; the mapping is changed only when OK is returned.
        /// </summary>
        /// <param name="context">The add-in's context.</param>
        /// <param name="cache">The Gemini server's projects and lists.</param>
        /// <param name="mapping">The mapping to change.</param>
        public DialogResult EditMapping(IAddInContext context, GeminiConfigCache cache, Mapping mapping)
        {
            Text = "Edit Mapping";
            return Edit(context, cache, mapping);
        }

        private DialogResult Edit(IAddInContext context, GeminiConfigCache cache, Mapping mapping)
        {
            m_Context = context;
            m_Cache = cache;

            // Set before binding, because Bind on cboProject raises SelectedIndexChanged, and that
            // handler would reload the lists with a null selection.
            m_Loading = true;
            try
            {
                txtProduct.Text = mapping.Product;
                txtApplication.Text = mapping.Application;
                txtVersions.Text = mapping.Versions;
                txtEnvironment.Text = mapping.Environment;
                txtPromotionLevel.Text = mapping.PromotionLevel;

                List<KeyValuePair<int, string>> projects = new List<KeyValuePair<int, string>>();
                foreach (var project in cache.Projects.Values)
                {
                    projects.Add(new KeyValuePair<int, string>(project.Id, string.Format("{0} ({1})", project.Name, project.Code)));
                }

                // If the mapping's project is not in the cache, as with ProjectId 0 on a new
                // mapping, nothing is selected and the dependent lists hold only (default).
                Bind(cboProject, projects, mapping.ProjectId);
                LoadProjectLists(mapping);
            }
            finally
            {
                // Cleared even when filling throws, so the flag never stays set on this dialog.
                m_Loading = false;
            }

            // A mapping without a project opens with OK disabled.
            UpdateValidState();
            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                // Only the values of an accepted dialog reach the mapping; Cancel leaves it
                // exactly as it was.
                mapping.Product = EmptyAsNull(txtProduct.Text);
                mapping.Application = EmptyAsNull(txtApplication.Text);
                mapping.Versions = EmptyAsNull(txtVersions.Text);
                mapping.Environment = EmptyAsNull(txtEnvironment.Text);
                mapping.PromotionLevel = EmptyAsNull(txtPromotionLevel.Text);
                // An unselected list or its (default) entry is stored as 0.
                mapping.ProjectId = SelectedId(cboProject);
                mapping.ComponentId = SelectedId(cboComponent);
                mapping.VersionId = SelectedId(cboVersion);
                mapping.PriorityId = SelectedId(cboPriority);
                mapping.SeverityId = SelectedId(cboSeverity);
            }

            return result;
        }

        /// <summary>
        /// Fills the lists that depend on the project (they come from the project and its template).
        /// </summary>
        private void LoadProjectLists(Mapping selection)
        {
            // The project is read from the combo box, not the mapping, so the same method serves
            // the first load and a later change of project.
            int projectId = SelectedId(cboProject);
            List<KeyValuePair<int, string>> components = NoneList();
            List<KeyValuePair<int, string>> versions = NoneList();
            List<KeyValuePair<int, string>> priorities = NoneList();
            List<KeyValuePair<int, string>> severities = NoneList();

            // With no project, each of the four lists holds only its (default) entry.
            if (projectId != 0)
            {
                try
                {
                    foreach (var component in m_Cache.GetComponents(projectId).Values)
                    {
                        components.Add(new KeyValuePair<int, string>(component.Id, component.Name));
                    }

                    foreach (var version in m_Cache.GetVersions(projectId).Values)
                    {
                        versions.Add(new KeyValuePair<int, string>(version.Id, version.Name));
                    }

                    foreach (var priority in m_Cache.GetPriorities(projectId).Values)
                    {
                        priorities.Add(new KeyValuePair<int, string>(priority.Entity.Id, priority.Entity.Label));
                    }

                    foreach (var severity in m_Cache.GetSeverities(projectId).Values)
                    {
                        severities.Add(new KeyValuePair<int, string>(severity.Entity.Id, severity.Entity.Label));
                    }
                }
                catch (Exception ex)
                {
                    // The lists stay at their defaults; the mapping can still be saved with the project alone.
                    m_Context.Log.Warning(ex, AddInController.LogCategory, "Unable to read the project's lists from Gemini", "Project Id: {0}\r\nException: {1}", projectId, ex.Message);
                }
            }

            // A null selection selects (default) in every list; an id the lists do not contain
            // leaves that list with no selection, which is saved as 0.
            Bind(cboComponent, components, (selection == null) ? 0 : selection.ComponentId);
            Bind(cboVersion, versions, (selection == null) ? 0 : selection.VersionId);
            Bind(cboPriority, priorities, (selection == null) ? 0 : selection.PriorityId);
            Bind(cboSeverity, severities, (selection == null) ? 0 : selection.SeverityId);
        }

        private void UpdateValidState()
        {
            // Issues need a project; everything else may stay at the server's defaults.
            btnOK.Enabled = SelectedId(cboProject) != 0;
        }

        private void cboProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_Loading)
            {
                return;
            }

            // Passing null resets the dependent lists to (default) instead of keeping ids chosen
            // under the previous project.
            LoadProjectLists(null);
            UpdateValidState();
        }

        private static List<KeyValuePair<int, string>> NoneList()
        {
            return new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(0, NoneLabel) };
        }

        /// <summary>
        /// Shows each pair's Value and selects the pair whose Key equals selectedId; with
        /// selectedId 7 and a list holding only (default), FindIndex gives -1 and the box is left
        /// empty.
        /// </summary>
        private static void Bind(ComboBox comboBox, List<KeyValuePair<int, string>> items, int selectedId)
        {
            comboBox.DisplayMember = "Value";
            comboBox.ValueMember = "Key";
            comboBox.DataSource = items;
            int index = items.FindIndex(item => item.Key == selectedId);
            comboBox.SelectedIndex = (index < 0) ? -1 : index;
        }

        private static int SelectedId(ComboBox comboBox)
        {
            // Reads the Key of the selected pair, or 0 when nothing is selected.
            return (comboBox.SelectedItem is KeyValuePair<int, string>) ? ((KeyValuePair<int, string>)comboBox.SelectedItem).Key : 0;
        }

        /// <summary>
        /// Null and empty text become null, and other text is trimmed: "  Web " becomes "Web",
        /// while spaces alone become an empty string, not null.
        /// </summary>
        private static string EmptyAsNull(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value.Trim();
        }

        private void InitializeComponent()
        {
            txtProduct = new TextBox();
            txtApplication = new TextBox();
            txtVersions = new TextBox();
            txtEnvironment = new TextBox();
            txtPromotionLevel = new TextBox();
            cboProject = new ComboBox();
            cboComponent = new ComboBox();
            cboVersion = new ComboBox();
            cboPriority = new ComboBox();
            cboSeverity = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();

            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(layout, "Product:", txtProduct);
            AddRow(layout, "Application:", txtApplication);
            AddRow(layout, "Versions:", txtVersions);
            AddRow(layout, "Environment:", txtEnvironment);
            AddRow(layout, "Promotion level:", txtPromotionLevel);
            AddRow(layout, "Project:", cboProject);
            AddRow(layout, "Component:", cboComponent);
            AddRow(layout, "Version:", cboVersion);
            AddRow(layout, "Priority:", cboPriority);
            AddRow(layout, "Severity:", cboSeverity);

            foreach (ComboBox comboBox in new[] { cboProject, cboComponent, cboVersion, cboPriority, cboSeverity })
            {
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }

            cboProject.SelectedIndexChanged += cboProject_SelectedIndexChanged;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel commandPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
            commandPanel.Controls.Add(btnCancel);
            commandPanel.Controls.Add(btnOK);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(420, 340);
            Controls.Add(layout);
            Controls.Add(commandPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Icon = Resources.favicon;
        }

        /// <summary>
        /// The panel has two columns and places controls in the order they are added, so the label
        /// goes in the first column and the editor beside it.
        /// </summary>
        private static void AddRow(TableLayoutPanel layout, string label, Control editor)
        {
            editor.Dock = DockStyle.Fill;
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(editor);
        }
    }
}
