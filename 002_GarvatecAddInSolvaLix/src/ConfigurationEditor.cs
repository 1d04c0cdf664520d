/*
 * Lets the user edit the add-in's Gemini settings in one modal form: the server URL, their own and
 * the hub credentials, the mapping rules, default case filters, a resolution to ignore, and
 * automatic analysis. EditConfiguration prepares the working config objects, binds three lookups
 * to them and shows the form; OnLoad fills the lookup lists, and OnShown copies stored values into
 * the controls while m_Loading is set, validates them, then tries a connection that loads
 * m_GeminiCache and enables the mapping and analysis tabs. Edit handlers write changes back and
 * re-run validation, which sets m_ServerIsValid and m_HubIsValid; UpdateValidState enables OK only
 * when both are true. Adding or editing a mapping without a cache fetches Gemini data on a pool
 * thread, then marshals back to the UI thread to open the mapping dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using Garvatec.Analyst.AddIn;
using Garvatec.AddIn.SolvaLix.Internal;
using Solvalix.Gemini.Api;
using Solvalix.Gemini.Commons.Entity;
using Solvalix.Gemini.Commons.Meta;
using Garvatec.Windows.UI;
using Solvalix.Gemini.Commons.Dto;
using Janus.Windows.GridEX;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using Garvatec.AddIn.SolvaLix.Properties;
using Project = Solvalix.Gemini.Commons.Entity.Project;
using Version = Solvalix.Gemini.Commons.Entity.Version;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// A form for editing the Gemini add-in configuration
    /// </summary>
    public class ConfigurationEditor : XtraForm, IConfigurationEditor
    {
        // Constants
        internal const string LogCategory = "AddIn.SolvaLix.Configuration Editor";

        // Cached references
        private IAddInContext m_Context;

        // Operational Data
        private CommonConfig m_WorkingCommonConfig;
        /// <summary>
        /// Per-user settings: credentials type, the two case filters and the user's own automatic
        /// analysis flag. EditConfiguration guarantees it is non-null before the form is shown.
        /// </summary>
        private UserConfig m_WorkingUserConfig;
        /// <summary>
        /// Stays null when the context reports no server configured, so every handler that touches
        /// it either checks for null or runs only inside an IsServerConfigured branch.
        /// </summary>
        private HubConfig m_WorkingHubConfig;
        /// <summary>
        /// Result of the last ValidateServer run. It feeds the OK button and also decides whether
        /// SafeConnectToServer tries to connect at all.
        /// </summary>
        private bool m_ServerIsValid;
        /// <summary>
        /// Result of the last ValidateHubServer run, or forced true in OnShown when no hub server
        /// is configured, so that the hub never blocks OK in that case.
        /// </summary>
        private bool m_HubIsValid;
        /// <summary>
        /// Background given to any required box that is empty; SystemColors.Window restores it once
        /// the box has a value.
        /// </summary>
        private readonly Color m_InvalidEntryColor = Color.LightPink;
        /// <summary>
        /// True only while OnShown copies stored values into the controls. The text handlers and
        /// UpdateAutomaticAnalysis return early while it is set, so filling the form does not write
        /// the same values straight back.
        /// </summary>
        private bool m_Loading;
        /// <summary>
        /// Null until a connection has loaded Gemini data. It is assigned on worker threads in
        /// AsyncConnectToServer and AsyncRetrieveOptions and read on the UI thread. A later failed
        /// connection does not reset it, so any earlier cache stays in place.
        /// </summary>
        private GeminiConfigCache m_GeminiCache;
        /// <summary>
        /// The configuration passed to EditConfiguration. Credentials are read from it and written
        /// to it directly as the user types, so credential edits reach it whether the dialog ends
        /// with OK or Cancel.
        /// </summary>
        private IAddInConfiguration m_WorkingConfiguration;

        #region Thread Safe Delegates

        /// <summary>
        /// Signature Control.Invoke needs to call ThreadSafeAddMapping back on the UI thread with
        /// its single argument.
        /// </summary>
        private delegate void ThreadSafeAddMappingHandler(GeminiConfigCache dataCache);
        /// <summary>
        /// Same as above for ThreadSafeEditMapping, which needs both the cache and the mapping
        /// being edited.
        /// </summary>
        private delegate void ThreadSafeEditMappingHandler(GeminiConfigCache dataCache, Mapping mapping);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationEditor"/> class.
        /// </summary>
        public ConfigurationEditor()
        {
            InitializeComponent();

            // The grid needs a BarManager. It is taken from the designer's ribbon control, which
            // is never made visible. The cast throws InvalidCastException if that manager is of
            // another type.
            mappingsGrid.BarManager = (BarManager)ribbonControl.Manager;

            Icon = Resources.favicon;

            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Collect a user credentials configuration from the user
        /// </summary>
        /// <param name="context">The context of the add-in being configured</param>
        /// <param name="configuration">The working configuration to by edited</param>
        /// <param name="initialConfiguration">True if this is the first time the plugin has been configured</param>
        /// <returns>True if the user clicked Ok and the configuration was updated</returns>
        public DialogResult EditConfiguration(IAddInContext context, IAddInConfiguration configuration,
                                              bool initialConfiguration)
        {
            m_Context = context;
            m_WorkingConfiguration = configuration;
            // The as-casts yield null when the stored object is missing or of another type. The
            // checks below then replace it with a new empty object. When the cast succeeds it
            // keeps the same reference, so bound edits change the passed object itself.
            m_WorkingCommonConfig = configuration.Common as CommonConfig;
            // The hub config is ignored entirely when no hub server is configured, which keeps
            // m_WorkingHubConfig null for the rest of the dialog.
            m_WorkingHubConfig = m_Context.IsServerConfigured ? configuration.Hub as HubConfig : null;
            m_WorkingUserConfig = configuration.User as UserConfig;

            //and recover from any errors in the working copy
            if (m_WorkingCommonConfig == null)
            {
                m_WorkingCommonConfig = new CommonConfig();
            }
            if (m_WorkingCommonConfig.Mappings == null)
            {
                // The grid binds to this list in ThreadSafeUpdateGeminiData, and the add and
                // remove actions change it, so it must exist before the form is shown.
                m_WorkingCommonConfig.Mappings = new MappingList();
            }
            if (m_WorkingHubConfig == null && m_Context.IsServerConfigured)
            {
                m_WorkingHubConfig = new HubConfig();
            }
            if (m_WorkingUserConfig == null)
            {
                m_WorkingUserConfig = new UserConfig();
            }

            // Two-way bindings between each lookup's EditValue and a config property. The values
            // are the enum members placed in the lookup lists by OnLoad, or the resolution Id for
            // the last binding.
            cboIssueStatus.DataBindings.Add("EditValue", m_WorkingUserConfig,
                                             "IssueStatusFilter");
            cboLastUpdated.DataBindings.Add("EditValue", m_WorkingUserConfig, "LastUpdatedFilter");
            cboLockedResolution.DataBindings.Add("EditValue", m_WorkingCommonConfig, "LockedResolutionId");

            // On a first configuration the user starts on the connection tab, otherwise on the
            // mappings. OnShown may still switch to the server tab if connecting fails.
            mainTabSheet.SelectedTabPage = initialConfiguration ? serverTab : mappingTab;

            // Blocks until the form closes; OnLoad and OnShown, and with them the first connection
            // attempt, run inside this call.
            DialogResult result = ShowDialog();

            if (result == DialogResult.OK)
            {
                // The working objects are put back on OK only. This matters when they were freshly
                // created above, because the passed configuration does not yet refer to them.
                configuration.Common = m_WorkingCommonConfig;
                configuration.User = m_WorkingUserConfig;
                if (m_Context.IsServerConfigured)
                {
                    // The hub config is written back only when a hub server exists, which mirrors
                    // how it was obtained.
                    configuration.Hub = m_WorkingHubConfig;
                }
            }

            //clean up our bindings
            cboIssueStatus.DataBindings.Clear();
            // Bindings are removed so the next EditConfiguration call can bind EditValue again;
            // WinForms rejects a second binding to the same property of one control.
            cboLastUpdated.DataBindings.Clear();
            cboLockedResolution.DataBindings.Clear();

            // The caller decides what to persist; Cancel leaves the configuration properties as
            // they were, apart from the credentials already written.
            return result;
        }

        #region Form Event Handlers

        /// <summary>
        /// Things to do when the form is loaded
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // The four lookups are put in update mode so that setting DisplayMember, ValueMember
            // and DataSource repaints each of them only once, at EndUpdate.
            cboLocalAuthenticationType.Properties.BeginUpdate();
            cboHubAuthenticationType.Properties.BeginUpdate();
            cboIssueStatus.Properties.BeginUpdate();
            cboLastUpdated.Properties.BeginUpdate();
            try
            {
                // One list serves both the local and hub lookups. Each entry pairs a display Name
                // with the CredentialsType Value that becomes EditValue.
                List<NameValuePair<CredentialsType>> authenticationTypes = new List<NameValuePair<CredentialsType>>(3);
                authenticationTypes.Add(new NameValuePair<CredentialsType>("User & Password", CredentialsType.Password));
                authenticationTypes.Add(new NameValuePair<CredentialsType>("User & API Key", CredentialsType.ApiKey));
                authenticationTypes.Add(new NameValuePair<CredentialsType>("Windows Authentication",
                                                                           CredentialsType.WindowsAuthentication));

                // Name is shown and Value is stored, so EditValue holds the enum itself. The
                // authentication handlers cast EditValue straight to CredentialsType on that
                // basis.
                cboLocalAuthenticationType.Properties.DisplayMember = "Name";
                cboLocalAuthenticationType.Properties.ValueMember = "Value";
                cboLocalAuthenticationType.Properties.DataSource = authenticationTypes;

                cboHubAuthenticationType.Properties.DisplayMember = "Name";
                cboHubAuthenticationType.Properties.ValueMember = "Value";
                cboHubAuthenticationType.Properties.DataSource = authenticationTypes;

                // IssueStatus choices for the bound IssueStatusFilter; IssueStatus.All is labelled
                // "Any / All".
                NameValuePair<IssueStatus>[] issueStates = new[]
                                                {
                                                    new NameValuePair<IssueStatus>("Any / All", IssueStatus.All),
                                                    new NameValuePair<IssueStatus>("Active", IssueStatus.Active),
                                                    new NameValuePair<IssueStatus>("Resolved", IssueStatus.Resolved),
                                                    new NameValuePair<IssueStatus>("Closed", IssueStatus.Closed)
                                                };
                cboIssueStatus.Properties.DisplayMember = "Name";
                cboIssueStatus.Properties.ValueMember = "Value";
                cboIssueStatus.Properties.DataSource = issueStates;

                // Choices for LastUpdatedFilter, ordered from no limit to the shortest window;
                // None is labelled "Any Time".
                var lastUpdatedStates = new[]
                                       {
                                           new NameValuePair<LastUpdatedFilter>("Any Time", LastUpdatedFilter.None),
                                           new NameValuePair<LastUpdatedFilter>("1 Year", LastUpdatedFilter.OneYear),
                                           new NameValuePair<LastUpdatedFilter>("3 Months", LastUpdatedFilter.ThreeMonths),
                                           new NameValuePair<LastUpdatedFilter>("1 Month", LastUpdatedFilter.OneMonth),
                                           new NameValuePair<LastUpdatedFilter>("1 Week", LastUpdatedFilter.OneWeek),
                                           new NameValuePair<LastUpdatedFilter>("1 Day", LastUpdatedFilter.OneDay)
                                       };
                cboLastUpdated.Properties.DisplayMember = "Name";
                cboLastUpdated.Properties.ValueMember = "Value";
                cboLastUpdated.Properties.DataSource = lastUpdatedStates;
            }
            finally
            {
                // Runs in finally so an exception while building the lists still ends update mode
                // on every lookup.
                cboLocalAuthenticationType.Properties.EndUpdate();
                cboHubAuthenticationType.Properties.EndUpdate();
                cboIssueStatus.Properties.EndUpdate();
                cboLastUpdated.Properties.EndUpdate();
            }

            // Called after the data sources are set, so the Load event raised by the base class
            // sees the lists already filled.
            base.OnLoad(e);
        }

        /// <summary>
        /// Things to do when the form is initially shown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            // While this is true, the assignments below do not echo back into the working
            // configuration, and UpdateAutomaticAnalysis does nothing.
            m_Loading = true;

            try
            {
                // Setting Text raises TextChanged, but the m_Loading check in
                // txtServerUrl_TextChanged stops it from writing the URL back or validating early.
                txtServerUrl.Text = m_WorkingCommonConfig.Url;
                // Raises EditValueChanged, whose handler does not check m_Loading. It stores the
                // same type again, validates, and sets which credential boxes are enabled for that
                // type.
                cboLocalAuthenticationType.EditValue = m_WorkingUserConfig.CredentialsType;

                string userName;
                string password;
                // Credentials live in the configuration under the "Gemini" key rather than in the
                // user config. Password and user boxes are filled while m_Loading blocks their
                // write-back.
                m_WorkingConfiguration.GetUserCredentials("Gemini", out userName, out password);
                txtLocalUserName.Text = userName;
                txtLocalPassword.Text = password;

                // Run again now that the user name and password boxes are filled. The validation
                // triggered by the lookup above ran before they were, and may have marked them
                // empty.
                ValidateServer();

                if (m_Context.IsServerConfigured)
                {
                    //We have a hub configured, so configure the hub credentials.
                    if (m_WorkingConfiguration.HubCredentialsAvailable)
                    {
                        // Triggers cboHubAuthenticationType_SelectedValueChanged, which stores the
                        // type, validates the hub and enables the matching hub boxes.
                        cboHubAuthenticationType.EditValue = m_WorkingHubConfig.CredentialsType;
                        m_WorkingConfiguration.GetHubCredentials("Gemini", out userName, out password);
                        txtHubUserName.Text = userName;
                        txtHubPassword.Text = password;

                        // The hub account group is editable only when the configuration can supply
                        // hub credentials; otherwise it is shown but disabled.
                        hubAccountInformation.Enabled = true;
                    }
                    else
                    {
                        hubAccountInformation.Enabled = false;
                    }

                    // Validates the hub after its boxes are filled, for the same reason as the
                    // ValidateServer call above.
                    ValidateHubServer();

                    // The master box is on if either side has analysis enabled. For example, user
                    // false and hub true gives master checked and "analyze on hub" checked; user
                    // true and hub false gives master checked and "analyze on hub" cleared.
                    chkEnableAutomaticAnalysis.Checked = m_WorkingUserConfig.EnableAutomaticAnalysis ||
                                                          m_WorkingHubConfig.EnableAutomaticAnalysis;
                    chkAnalyzeOnHub.Checked = m_WorkingHubConfig.EnableAutomaticAnalysis;
                    hubAccountInformation.Visible = true;
                    chkAnalyzeOnHub.Visible = true;
                }
                else
                {
                    // Without a hub server there is nothing to validate for it, so OK depends only
                    // on the local server fields.
                    m_HubIsValid = true;
                    hubAccountInformation.Visible = false;
                    chkAnalyzeOnHub.Visible = false;
                    chkEnableAutomaticAnalysis.Checked = m_WorkingUserConfig.EnableAutomaticAnalysis;
                }

                // Recomputes OK from both flags, covering the branch above, which sets
                // m_HubIsValid without calling a validator.
                UpdateValidState();

                // Both stay disabled until ThreadSafeUpdateGeminiData runs after a connection
                // attempt with a valid server. They stay disabled if no attempt is made.
                mappingsGrid.Enabled = false;
                cboLockedResolution.Enabled = false;

                // Returns false without trying when the server fields are invalid, or when the
                // attempt fails; either way the user is sent to the connection tab.
                bool connected = SafeConnectToServer();
                if (! connected)
                {
                    //failed to connect, go to that tab
                    mainTabSheet.SelectedTabPage = serverTab;
                }
            }
            finally
            {
                // Reset in finally so the edit handlers work again even if loading threw.
                m_Loading = false;
            }

            // Raises the Shown event only after the connection attempt has finished.
            base.OnShown(e);
        }

        #endregion

        #region Variable Edit Links

        private void txtServerUrl_TextChanged(object sender, EventArgs e)
        {
            // The null check covers TextChanged raised before EditConfiguration has set the
            // working objects. Each keystroke stores the URL and re-validates.
            if (m_WorkingCommonConfig != null && ! m_Loading)
            {
                m_WorkingCommonConfig.Url = txtServerUrl.Text;

                ValidateServer();
            }
        }

        private void txtServerUrl_Leave(object sender, EventArgs e)
        {
            string text = txtServerUrl.Text;
            if (! string.IsNullOrEmpty(text))
            {
                text = text.Trim();
                if (! text.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                    ! text.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    // Setting Text raises TextChanged, which stores the prefixed URL in the common
                    // config and re-validates.
                    txtServerUrl.Text = "http://" + text;
                }
            }
        }

        private void txtLocalUserName_TextChanged(object sender, EventArgs e)
        {
            if (m_WorkingUserConfig != null && ! m_Loading)
            {
                // Stores both boxes on every user name change, so the pair in the configuration
                // always reflects what is shown, including an empty password.
                m_WorkingConfiguration.SetUserCredentials("Gemini", txtLocalUserName.Text,
                                                          txtLocalPassword.Text);

                ValidateServer();
            }
        }

        private void txtLocalPassword_TextChanged(object sender, EventArgs e)
        {
            if (m_WorkingUserConfig != null && ! m_Loading)
            {
                // An empty password box does not overwrite the stored credential, but validation
                // still runs below and marks the box as missing.
                if (! string.IsNullOrEmpty(txtLocalPassword.Text))
                {
                    //don't overwrite with a blank password - as it may just be entered from a data store.
                    m_WorkingConfiguration.SetUserCredentials("Gemini", txtLocalUserName.Text,
                                                              txtLocalPassword.Text);
                }

                ValidateServer();
            }
        }

        private void txtHubUserName_TextChanged(object sender, EventArgs e)
        {
            if (m_WorkingHubConfig != null && ! m_Loading)
            {
                // Same pattern as the local user name, writing to the hub credentials store. It
                // runs only when a hub config exists.
                m_WorkingConfiguration.SetHubCredentials("Gemini", txtHubUserName.Text,
                                                         txtHubPassword.Text);

                ValidateHubServer();
            }
        }

        private void txtHubPassword_TextChanged(object sender, EventArgs e)
        {
            if (m_WorkingHubConfig != null && ! m_Loading)
            {
                // As for the local password, a blank hub password leaves the stored one untouched.
                if (! string.IsNullOrEmpty(txtHubPassword.Text))
                {
                    //don't overwrite with a blank password - as it may just be entered from a data store.
                    m_WorkingConfiguration.SetHubCredentials("Gemini", txtHubUserName.Text,
                                                             txtHubPassword.Text);
                }

                ValidateHubServer();
            }
        }

        /// <summary>
        /// Both checkboxes feed one routine because the hub and user flags are derived from the
        /// pair together.
        /// </summary>
        private void chkEnableAutomaticAnalysis_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAutomaticAnalysis();
        }

        private void chkAnalyzeOnHub_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAutomaticAnalysis();
        }

        #endregion

        #region Button Action Handlers

        private void btnHubTest_Click(object sender, EventArgs e)
        {
            ActionTestHubServer();
        }

        private void btnLocalTest_Click(object sender, EventArgs e)
        {
            ActionTestServer();
        }

        private void btnAddRule_Click(object sender, EventArgs e)
        {
            ActionAddMapping();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            ActionEditMapping();
        }

        private void btnRemoveRule_Click(object sender, EventArgs e)
        {
            ActionRemoveMapping();
        }

        #endregion

        /// <summary>
        /// Edit and Remove follow whether anything is selected.
        /// </summary>
        private void mappingsGrid_SelectionChanged(object sender, EventArgs e)
        {
            ValidateMappings();
        }

        private void mappingsGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            // Group or other non-record rows carry no Mapping, so a double click on them is
            // ignored.
            if (e.Row.RowType != RowType.Record)
                return;

            var mapping = (Mapping)e.Row.DataRow;
            ActionEditMapping(mapping);
        }

        /// <summary>
        /// Replaces raw values in a record row with readable text: empty filter cells show "(Any)",
        /// and project, version and component ids are shown as names from the Gemini cache when one
        /// is loaded.
        /// </summary>
        private void mappingsGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType != RowType.Record)
                return;

            var productCell = e.Row.Cells["Product"];
            // An empty Product, Application or Versions cell means the rule matches any value,
            // which the "(Any)" text states.
            if(string.IsNullOrEmpty(productCell.Text))
            {
                productCell.Text = "(Any)";
            }

            var applicationCell = e.Row.Cells["Application"];
            if (string.IsNullOrEmpty(applicationCell.Text))
            {
                applicationCell.Text = "(Any)";
            }

            var versionCell = e.Row.Cells["Versions"];
            if (string.IsNullOrEmpty(versionCell.Text))
            {
                versionCell.Text = "(Any)";
            }

            // Without a cache the id columns keep their raw values.
            if (m_GeminiCache != null)
            {
                try
                {
                    var mapping = (Mapping)e.Row.DataRow;

                    // A project missing from the cache triggers one Refresh before the lookup, so
                    // projects created since the cache was loaded can still be named.
                    if (!m_GeminiCache.Projects.ContainsKey(mapping.ProjectId))
                    {
                        m_GeminiCache.Refresh();
                    }

                    Project project;
                    // A project still unknown after the refresh leaves the row with raw ids; no
                    // error is logged for it.
                    if (!m_GeminiCache.Projects.TryGetValue(mapping.ProjectId, out project))
                    {
                        //does the project not exist anymore?  Ignore
                        return;
                    }
                    e.Row.Cells["ProjectId"].Text = project.Name;

                    var versions = m_GeminiCache.GetVersions(project.Id);
                    // A project with no versions and a mapping VersionId of 0 shows "(N/A)". Any
                    // other case looks the version up by id, for example VersionId 5 shows the
                    // name of version 5.
                    if(versions.Count == 0 && mapping.VersionId == 0)
                    {
                        e.Row.Cells["VersionId"].Text = "(N/A)";
                    }
                    else
                    {
                        e.Row.Cells["VersionId"].Text = m_GeminiCache.GetVersions(project.Id)[mapping.VersionId].Name;
                    }

                    // Component ids are looked up without a fallback. A failing lookup here or
                    // above goes to the catch, and the row keeps whatever text was set before the
                    // failure.
                    e.Row.Cells["ComponentId"].Text = m_GeminiCache.GetComponents(project.Id)[mapping.ComponentId].Name;
                }
                catch (Exception ex)
                {
                    // Errors are only logged, so one bad mapping does not stop the grid from
                    // drawing other rows.
                    Log.Error(ex, LogCategory, "Unable to display Gemini mapping information due to exception",
                              ex.Message);
                }
            }
        }

        /// <summary>
        /// Wired to EditValueChanged, so it also runs when OnShown sets the value. It stores the
        /// chosen type, then re-validates and updates which credential boxes are enabled.
        /// </summary>
        private void cboLocalAuthenticationType_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_WorkingUserConfig != null)
            {
                m_WorkingUserConfig.CredentialsType = (CredentialsType) cboLocalAuthenticationType.EditValue;

                ValidateServer();
                DisplayLocalCredentials();
            }
        }

        /// <summary>
        /// Hub counterpart of the handler above; it does nothing when no hub config exists.
        /// </summary>
        private void cboHubAuthenticationType_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_WorkingHubConfig != null)
            {
                m_WorkingHubConfig.CredentialsType = (CredentialsType)cboHubAuthenticationType.EditValue;

                ValidateHubServer();
                DisplayHubCredentials();
            }
        }

        private void getGeminiLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ActionGetGemini();
        }

        #region Grid Button Handlers

        /// <summary>
        /// Opens the add dialog, loading Gemini data first when none is cached. Buttons and wait
        /// cursor are switched here and restored by ThreadSafeAddMapping, by the error path of
        /// AsyncRetrieveOptions, or by the early return below.
        /// </summary>
        private void ActionAddMapping()
        {
            // Disabled first so a second click cannot queue another fetch while one is running.
            DisableRuleButtons();

            UseWaitCursor = true;
            if (m_GeminiCache == null)
            {
                //ugh, server not connected!
                string userName;
                string password;
                m_WorkingConfiguration.GetUserCredentials("Gemini", out userName, out password);

                // Without a URL, or without a user name for a non-Windows login, there is nothing
                // to log in with. For example, Password type with an empty user name is refused;
                // Windows authentication with an empty user name is allowed.
                if (string.IsNullOrEmpty(m_WorkingCommonConfig.Url) || (m_WorkingUserConfig.CredentialsType != CredentialsType.WindowsAuthentication && string.IsNullOrEmpty(userName)))
                {
                    XtraMessageBox.Show("Please configure an account to log into Gemini with before configuring mappings.",
                                    "Gemini Account Required", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    //Can't log into Gemini!  Go to server tab.
                    this.mainTabSheet.SelectedTabPage = this.serverTab;

                    // Sends the user to the user name box on the connection tab, then undoes the
                    // cursor and button changes because no background work was started.
                    this.txtLocalUserName.Focus();
                    UseWaitCursor = false;
                    EnableRuleButtons();
                    return;
                }

                // Argument layout read by AsyncRetrieveOptions: URL, credentials type, user name,
                // password, mapping. A null fifth entry means "add".
                object[] fetchParameters = new object[]
                                               {
                                                   m_WorkingCommonConfig.Url,
                                                   m_WorkingUserConfig.CredentialsType,
                                                   userName,
                                                   password,
                                                   null
                                               };
                // The fetch runs on a pool thread so the form stays responsive while Gemini data
                // loads.
                ThreadPool.QueueUserWorkItem(AsyncRetrieveOptions, fetchParameters);
            }
            else
            {
                // With a cache the dialog opens directly, on the UI thread, since this call
                // already runs there.
                ThreadSafeAddMapping(m_GeminiCache);
            }
        }

        /// <summary>
        /// Edits the first record among the selected rows; selected non-record rows are skipped.
        /// Nothing happens when no record is selected.
        /// </summary>
        private void ActionEditMapping()
        {
            Mapping editMapping = null;
            foreach (GridEXSelectedItem item in mappingsGrid.SelectedItems)
            {
                if (item.RowType == RowType.Record)
                {
                    editMapping = (Mapping) item.GetRow().DataRow;
                    break;
                }
            }
            if (editMapping != null)
            {
                ActionEditMapping(editMapping);
            }
        }

        /// <summary>
        /// Same flow as ActionAddMapping, but the mapping to edit is carried through to the dialog.
        /// </summary>
        private void ActionEditMapping(Mapping mapping)
        {
            DisableRuleButtons();

            UseWaitCursor = true;
            if (m_GeminiCache == null)
            {
                //ugh, server not connected!
                string userName;
                string password;
                m_WorkingConfiguration.GetUserCredentials("Gemini", out userName, out password);

                if (string.IsNullOrEmpty(m_WorkingCommonConfig.Url) || (m_WorkingUserConfig.CredentialsType != CredentialsType.WindowsAuthentication && string.IsNullOrEmpty(userName)))
                {
                    XtraMessageBox.Show("Please configure an account to log into Gemini with before configuring mappings.",
                                    "Gemini Account Required", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    //Can't log into Gemini!  Go to server tab.
                    this.mainTabSheet.SelectedTabPage = this.serverTab;

                    this.txtLocalUserName.Focus();
                    UseWaitCursor = false;
                    EnableRuleButtons();
                    return;
                }

                // The fifth entry is the mapping itself, which tells AsyncRetrieveOptions to open
                // the edit dialog rather than the add dialog.
                object[] fetchParameters = new object[]
                                               {
                                                   m_WorkingCommonConfig.Url,
                                                   m_WorkingUserConfig.CredentialsType,
                                                   userName,
                                                   password,
                                                   mapping
                                               };
                ThreadPool.QueueUserWorkItem(AsyncRetrieveOptions, fetchParameters);
            }
            else
            {
                // A cache already exists, so the edit dialog opens at once on the UI thread.
                ThreadSafeEditMapping(m_GeminiCache, mapping);
            }
        }

        /// <summary>
        /// Removes every selected record row from the working mapping list; non-record rows are
        /// ignored.
        /// </summary>
        private void ActionRemoveMapping()
        {
            using (var cursor = new WaitCursorManager(this))
            {
                // Selected mappings are copied first so the removals below cannot change the
                // selection collection while it is being enumerated.
                var removeMappings = new List<Mapping>();

                foreach (GridEXSelectedItem item in mappingsGrid.SelectedItems)
                {
                    if (item.RowType == RowType.Record)
                    {
                        var removeMapping = (Mapping)item.GetRow().DataRow;
                        removeMappings.Add(removeMapping);
                    }
                }

                //Remove all of the removeMappings from the list of mappings
                foreach (var mapping in removeMappings)
                {
                    // Mappings are removed from the list the grid is bound to.
                    m_WorkingCommonConfig.Mappings.Remove(mapping);
                }
            }
        }

        /// <summary>
        /// Paired with EnableRuleButtons; every path through the add and edit actions must reach it
        /// again.
        /// </summary>
        private void DisableRuleButtons()
        {
            btnAddRule.Enabled = false;
            btnEdit.Enabled = false;
            btnRemoveRule.Enabled = false;
        }

        /// <summary>
        /// Add is always re-enabled; Edit and Remove follow the current selection through
        /// ValidateMappings.
        /// </summary>
        private void EnableRuleButtons()
        {
            btnAddRule.Enabled = true;
            ValidateMappings();
        }

        #endregion

        /// <summary>
        /// Offer the user a complementary Gemini license
        /// </summary>
        private void ActionGetGemini()
        {
            // Only logs whether the license dialog was accepted; the dialog itself is disposed by
            // the using block.
            Log.Information(LogCategory, "User displaying Gemini Complementary License Dialog", "They may or may not submit it");

            using (var dialog = new GeminiLicenseDialog())
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Log.Information(LogCategory, "User requested Gemini Complementary License", null);
                }
                else
                {
                    Log.Information(LogCategory, "User decided against a Gemini Complementary License", null);
                }
            }
        }

        #region Gemini Asynchronous Service Handling

        /// <summary>
        /// Try to connect and get Gemini data without getting confused by asynchronous calls
        /// </summary>
        private bool SafeConnectToServer()
        {
            // Stays false when the server fields are invalid, when no task result comes back, or
            // when the result is Failed.
            bool result = false;

            //Only try to test the connection if the URL is valid...
            if(m_ServerIsValid)
            {
                // Use a prettier dialog to execute
                using (var dialog = new UIProgressDialog())
                {
                    //it is valid, go try to connect!
                    string userName = null;
                    string password = null;

                    // Windows authentication leaves user name and password null, so no stored
                    // credentials are sent with it.
                    if (m_WorkingUserConfig.CredentialsType != CredentialsType.WindowsAuthentication)
                    {
                        m_WorkingConfiguration.GetUserCredentials("Gemini", out userName, out password);
                    }

                    // Argument layout read by AsyncConnectToServer: URL, credentials type, user
                    // name, password.
                    object state = new object[]
                                       {
                                           m_WorkingCommonConfig.Url,
                                           m_WorkingUserConfig.CredentialsType,
                                           userName,
                                           password
                                       };

                    var arguments = new AsyncTaskArguments("Connecting to Gemini Server", state);

                    try
                    {
                        // The connect routine is handed to the progress dialog, and TaskResult is
                        // read only after Execute returns.
                        dialog.Execute(AsyncConnectToServer, arguments, false);

                        if (arguments.TaskResult != null)
                        {
                            // Anything but Failed counts as connected. For example, Warning
                            // returns true but still shows a warning box titled "Connected to
                            // Gemini Server".
                            if (arguments.TaskResult.Result != AsyncTaskResult.Failed)
                            {
                                result = true; //Successful connection, continue even if things aren't all honky dory.
                            }

                            // Plain success shows no message at load; only Info, Warning and
                            // Failed reach the user.
                            if (arguments.TaskResult.Result != AsyncTaskResult.Successful)
                            {
                                var icon = MessageBoxIcon.None;
                                string title = "Connected to Gemini Server";

                                switch (arguments.TaskResult.Result)
                                {
                                    case AsyncTaskResult.Info:
                                        icon = MessageBoxIcon.Information;
                                        break;
                                    case AsyncTaskResult.Warning:
                                        icon = MessageBoxIcon.Warning;
                                        break;
                                    case AsyncTaskResult.Failed:
                                        icon = MessageBoxIcon.Error;
                                        title = "Unable to connect to Gemini Server";
                                        break;
                                }

                                // Failed uses the error icon and its own title, so the user sees
                                // why they were moved to the connection tab.
                                XtraMessageBox.Show(arguments.TaskResult.Message, title,
                                                MessageBoxButtons.OK, icon);
                            }
                        }
                    }
                    finally
                    {
                        // Disposed in finally so the task arguments are released even if the
                        // message box throws.
                        arguments.Dispose();
                    }
                }

                // Should have a valid cache, now go update the user interface with thread safety.
                ThreadSafeUpdateGeminiData();
            }

            return result;
        }
        /// <summary>
        /// Test the URL once within the "Test..." button to ensure that the server is right.
        /// </summary>
        private void TestServerConnection(string url, CredentialsType credentialsType, string userName, string password)
        {
            // Use a prettier dialog to execute

            using (var dialog = new UIProgressDialog())
            {
                // Same argument layout as in SafeConnectToServer; the caller chooses which URL and
                // credentials to test.
                object state = new object[]
                                   {
                                       url,
                                       credentialsType,
                                       userName,
                                       password
                                   };

                var arguments = new AsyncTaskArguments("Connecting to Gemini Server", state);

                try
                {
                    // Runs the same connect routine, so a successful test also replaces
                    // m_GeminiCache.
                    dialog.Execute(AsyncConnectToServer, arguments, false);
                    // Should have a valid cache, now go update the user interface with thread safety.
                    if (arguments.TaskResult != null)
                    {
                        MessageBoxIcon icon = MessageBoxIcon.None;
                        string title = "Connected to Gemini Server";

                        // Unlike the load-time connect, a successful test also shows its message,
                        // with the information icon.
                        switch (arguments.TaskResult.Result)
                        {
                            case AsyncTaskResult.Info:
                            case AsyncTaskResult.Successful:
                                icon = MessageBoxIcon.Information;
                                break;
                            case AsyncTaskResult.Warning:
                                icon = MessageBoxIcon.Warning;
                                break;
                            case AsyncTaskResult.Failed:
                                icon = MessageBoxIcon.Error;
                                title = "Unable to connect to Gemini Server";
                                break;
                        }

                        XtraMessageBox.Show(arguments.TaskResult.Message, title,
                                        MessageBoxButtons.OK, icon);
                    }
                }
                finally
                {
                    arguments.Dispose();
                }
            }

            // Runs whatever the result, so a test that loaded a cache enables the mapping and
            // analysis tabs, and one that left no cache keeps them disabled.
            ThreadSafeUpdateGeminiData();
        }

        /// <summary>
        /// Update the user interface with any updated Gemini data in a thread-safe fashion.
        /// </summary>
        private void ThreadSafeUpdateGeminiData()
        {
            // Called from UI code, but it may be reached from another thread; Invoke runs it on
            // the UI thread and waits for it to finish.
            if (InvokeRequired)
            {
                MethodInvoker updateDelegate = ThreadSafeUpdateGeminiData;

                Invoke(updateDelegate);
            }
            else
            {
                using (var cursor = new WaitCursorManager(this))
                {
                    // Rebinds the grid to the working mapping list each time, so mappings added or
                    // removed since the last bind are shown.
                    mappingsGrid.SetDataBinding(m_WorkingCommonConfig.Mappings, string.Empty);
                    // A fresh BindingContext gives the grid its own currency manager for the list
                    // instead of sharing the form's.
                    mappingsGrid.BindingContext = new BindingContext();
                    mappingsGrid.Enabled = true;

                    cboLockedResolution.Properties.BeginUpdate();

                    cboLockedResolution.Properties.DisplayMember = "Label";
                    cboLockedResolution.Properties.ValueMember = "Id";
                    // No cache means no Gemini data to choose from, so mapping and analysis
                    // editing are blocked and the link to get Gemini is shown instead.
                    if (m_GeminiCache == null)
                    {
                        mappingTab.Enabled = false;
                        analysisTab.Enabled = false;

                        cboLockedResolution.Properties.DataSource = null;
                        cboLockedResolution.Enabled = false;
                        getGeminiLabel.Visible = true;
                    }
                    else
                    {
                        mappingTab.Enabled = true;
                        analysisTab.Enabled = true;

                        // The resolution list is copied from the cache values; Id is bound to
                        // LockedResolutionId and Label is displayed.
                        cboLockedResolution.Properties.DataSource = new List<IssueResolution>(m_GeminiCache.Resolutions.Values);
                        cboLockedResolution.Enabled = true;
                        getGeminiLabel.Visible = false;
                    }

                    // Ends the update begun above on both branches.
                    cboLockedResolution.Properties.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Tests the local account with the stored credentials and re-enables the button in
        /// finally, whatever the outcome.
        /// </summary>
        private void ActionTestServer()
        {
            btnLocalTest.Enabled = false;
            try
            {
                UseWaitCursor = true;

                //Perform the validation test asynchronously
                string userName = null;
                string password = null;
                // Windows authentication passes null credentials, matching SafeConnectToServer.
                if (m_WorkingUserConfig.CredentialsType != CredentialsType.WindowsAuthentication)
                {
                    m_WorkingConfiguration.GetUserCredentials("Gemini", out userName, out password);
                }

                TestServerConnection(m_WorkingCommonConfig.Url, m_WorkingUserConfig.CredentialsType, userName, password);
            }
            finally
            {
                btnLocalTest.Enabled = true;
                UseWaitCursor = false;
            }
        }
        /// <summary>
        /// Tests the hub account: the hub credentials type and hub credentials, sent to the common
        /// server URL.
        /// </summary>
        private void ActionTestHubServer()
        {
            btnHubTest.Enabled = false;
            try
            {
                UseWaitCursor = true;

                //Perform the validation test asynchronously
                string userName = null;
                string password = null;
                if (m_WorkingHubConfig.CredentialsType != CredentialsType.WindowsAuthentication)
                {
                    m_WorkingConfiguration.GetHubCredentials("Gemini", out userName, out password);
                }

                // The same URL as the local test; only the credentials differ.
                TestServerConnection(m_WorkingCommonConfig.Url, m_WorkingHubConfig.CredentialsType, userName, password);
            }
            finally
            {
                btnHubTest.Enabled = true;
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Continue connecting to the server in an asynchronous fashion to preserver user interface responsiveness.
        /// </summary>
        /// <param name="state">The task arguments holding the URL, credentials type, user name and password.</param>
        private void AsyncConnectToServer(object state)
        {
            // The outer try catches anything thrown while unpacking the arguments or outside the
            // inner handlers, so the worker thread does not end with an unhandled exception.
            try
            {
                AsyncTaskArguments arguments = (AsyncTaskArguments)state;

                // Index order must match the arrays built by SafeConnectToServer and
                // TestServerConnection: [0] URL, [1] credentials type, [2] user name, [3]
                // password.
                object[] connectParams = (object[])arguments.State;
                string url = (string)connectParams[0];
                var credentialsType = (CredentialsType)connectParams[1];
                string userName = (string)connectParams[2];
                string password = (string)connectParams[3];

                bool serviceManagerCreated = false;
                ServiceManager service = null;
                try //and make a validated client out of it, to verify the connection which is lazy in the Gemini .net SDK
                {
                    //Create a service manager from the credentials and prepare to revert to it if our additional operations fail
                    service = AddInController.GetServiceManager(url, credentialsType, userName, password);

                    // Forces a real request; getting the service manager alone does not prove that
                    // the server and credentials work.
                    UserDto userSummary = service.User.WhoAmI();

                    var cache = new GeminiConfigCache(service);
                    // The cache is loaded before the outcome is judged, so any failure to read
                    // Gemini data counts as a failed connection.
                    cache.Load();

                    // The account must be able to create issues and be active for a plain success;
                    // anything else produces a Warning that still keeps the cache.
                    bool userCanCreateIssues = userSummary.Entity.IsValidForCreate();
                    bool userIsActive = userSummary.Entity.Active;
                    bool apiIsAuthorized = true;

                    if (userSummary.Entity.IsValidForCreate() && userSummary.Entity.Active && apiIsAuthorized != false)
                    {
                        string message =
                            string.Format("Successfully authenticated to the server at {0}.\r\nUser Name: {1}", url,
                                          userSummary.Fullname);
                        arguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Successful, message);
                    }
                    else
                    {
                        //If we don't have a valid account, it all gets really speshial.

                        var messageStart = string.Empty;
                        // For example, an active user who cannot create issues gets the header
                        // line, one bullet "This user can't create new issues", and the closing
                        // advice line.
                        if (!userCanCreateIssues || !userIsActive)
                        {
                            messageStart += string.Format(
                                "While you have successfully authenticated to the server, there is a limitation with the account for {0}:\r\n\r\n",
                                userSummary.Fullname);

                            if (! userCanCreateIssues)
                            {
                                messageStart += "  * This user can't create new issues\r\n";
                            }
                            if (! userIsActive)
                            {
                                messageStart += "  * This user is inactive\r\n";
                            }
                            messageStart +=
                                "\r\nConsider using a different user or contact your Gemini administrator.\r\n";
                        }
                        if (! apiIsAuthorized)
                        {
                            messageStart +=
                                "There are some issues accessing your web server that will prevent some API functions from working:\r\n";
                            messageStart +=
                                "\r\nConsult the Gemini documentation for how to adjust the configuration of your web server.\r\n";
                        }

                        // A Warning still counts as connected in SafeConnectToServer, so the cache
                        // below is kept and mapping editing is allowed.
                        arguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Warning, messageStart);
                    }

                    // Set only after authentication and cache loading succeed; both catches below
                    // leave any earlier cache unchanged.
                    m_GeminiCache = cache;
                    // Marks that the schema step below may use the service.
                    serviceManagerCreated = true;
                }
                catch (WebException ex)
                {
                    // Builds a Failed result. A protocol error with HTTP 403 reports bad
                    // credentials; another HTTP status reports the server's status description;
                    // other WebException statuses report the exception message.
                    string errorText = "Unable to log into the server at " + url + ":\r\n\r\n";
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        // With ProtocolError the exception carries the HTTP response, which holds
                        // the status code and description.
                        var httpResponse = (HttpWebResponse) ex.Response;
                        if (httpResponse.StatusCode == HttpStatusCode.Forbidden)
                        {
                            errorText += "The credentials were not valid, please verify them";
                        }
                        else
                        {
                            errorText += "The server reported: " + httpResponse.StatusDescription;
                        }
                    }
                    else
                    {
                        errorText += ex.Message;
                    }
                    arguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Failed, errorText, ex);
                }
                catch (Exception ex)
                {
                    // Any other failure, for example from WhoAmI or cache loading, is reported
                    // with its message as Failed.
                    string errorText = "Unable to log into the server at " + url + ":\r\n\r\n" + ex.Message;
                    arguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Failed, errorText, ex);
                }

                //OK, do we have a service? If so, we should make sure the server is properly configured to support the SGA features.
                if (serviceManagerCreated)
                {
                    // Runs only after a successful login, because it needs the service created
                    // above.
                    try
                    {
                        // Checks or updates the server-side setup the add-in relies on; a failure
                        // here does not undo the connection.
                        AddInController.UpdateServerSchema(service);
                    }
                    catch (Exception ex)
                    {
                        Log.Warning(ex, LogCategory,
                                    "Unable to verify the custom field configuration on the server", "Url: {0}\r\nException: {1}",
                                    url, ex.Message);

                        //We read the whole service, system log and all - so if it fails for another reason, it won't report on it - but we'll be logging that.
                        //But we should let the user know in this case that they can't count on the system log.

                        string errorText = string.Format("Unable to validate the configuration of the server:\r\n\r\n{0}\r\n\r\nReview the System Log in Gemini for more information.", ex.Message);
                        // Replaces the earlier result, even a Successful one, with a Warning, so
                        // the user is told while the connection still counts.
                        arguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Warning, errorText, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // We did not successfully execute at all, it is likely we have crashed the thread.
                m_Context.Log.ReportException(ex, "AddIn.SolvaLix", true);
            }
        }

        /// <summary>
        /// Retrieve Gemini options from the service in a thread-safe fashion, so as not to hang the entire user interface
        /// </summary>
        private void AsyncRetrieveOptions(object state)
        {
            // Runs on a pool thread from the add or edit actions. It loads the cache, then hands
            // over to the UI thread to open the mapping dialog.
            try
            {
                // Index order must match ActionAddMapping and ActionEditMapping: [0] URL, [1]
                // credentials type, [2] user name, [3] password, [4] mapping or null.
                object[] connectParams = (object[]) state;
                string url = (string)connectParams[0];
                var credentialsType = (CredentialsType) connectParams[1];
                string userName = (string)connectParams[2];
                string password = (string)connectParams[3];
                var mapping = (Mapping) connectParams[4];

                var service = AddInController.GetServiceManager(url, credentialsType, userName, password);
                var cache = new GeminiConfigCache(service);
                cache.Load();

                // Stored so later add or edit clicks open the dialog directly, without fetching
                // again.
                m_GeminiCache = cache;

                // A null mapping means the request came from ActionAddMapping.
                if (mapping == null)
                {
                    ThreadSafeAddMapping(cache);
                }
                else
                {
                    ThreadSafeEditMapping(cache, mapping);
                }
                
            }
            catch (Exception ex)
            {
                // We did not successfully execute at all, it is likely we have crashed the thread.
                m_Context.Log.ReportException(ex, "AddIn.SolvaLix", true);

                // The dialog may have been closed meanwhile; then there is nothing to re-enable.
                if (IsHandleCreated)
                {
                    // BeginInvoke queues the restore on the UI thread without waiting. The
                    // IsHandleCreated check avoids posting to a form whose window no longer
                    // exists.
                    BeginInvoke((MethodInvoker)delegate
                                                   {
                                                       UseWaitCursor = false;
                                                       EnableRuleButtons();
                                                   });
                }
            }
        }

        /// <summary>
        /// Add a mapping in a least risk thread-safe fashion
        /// </summary>
        /// <param name="dataCache"></param>
        private void ThreadSafeAddMapping(GeminiConfigCache dataCache)
        {
            // Reached from a pool thread, or directly from the UI thread when the cache already
            // exists; Invoke re-enters this method on the UI thread and blocks the worker until
            // the dialog closes.
            if (InvokeRequired)
            {
                var safeAddMapping = new ThreadSafeAddMappingHandler(ThreadSafeAddMapping);

                Invoke(safeAddMapping, dataCache);
            }
            else
            {
                try
                {
                    using (var dialog = new MappingEditorDialog())
                    {
                        Mapping newMapping;
                        // The dialog returns the new mapping through the out parameter; it is
                        // added to the working list only on OK.
                        DialogResult result = dialog.AddMapping(m_Context, dataCache, out newMapping); //The New Mapping Dialog.
                        if (result == DialogResult.OK)
                        {
                            // Adds to the list the grid is bound to.
                            m_WorkingCommonConfig.Mappings.Add(newMapping);
                        }
                    }
                }
                finally
                {
                    // Restores the cursor and buttons that the add action changed, whether the
                    // dialog succeeded, was cancelled or threw.
                    UseWaitCursor = false;
                    EnableRuleButtons();
                }
            }
        }

        /// <summary>
        /// Same thread handling as ThreadSafeAddMapping, for editing an existing mapping.
        /// </summary>
        private void ThreadSafeEditMapping(GeminiConfigCache dataCache, Mapping mapping)
        {
            if (InvokeRequired)
            {
                var safeEditMapping = new ThreadSafeEditMappingHandler(ThreadSafeEditMapping);

                Invoke(safeEditMapping, dataCache, mapping);
            }
            else
            {
                try
                {
                    using (var dialog = new MappingEditorDialog())
                    {
                        // The dialog gets the same Mapping instance that the grid row shows.
                        DialogResult result = dialog.EditMapping(m_Context, dataCache, mapping); //The New Mapping Dialog.
                        if(result == DialogResult.OK)
                        {
                            // Redraws the grid so any change the dialog made to the instance
                            // appears, names included via mappingsGrid_FormattingRow.
                            mappingsGrid.Refresh();
                        }
                    }
                }
                finally
                {
                    // Undoes the cursor and button changes made by ActionEditMapping on every exit
                    // path.
                    UseWaitCursor = false;
                    EnableRuleButtons();
                }
            }
        }

        #endregion

        #region Complex UI Updaters

        /// <summary>
        /// Enables the hub user and secret boxes for Password and ApiKey, relabelling the secret
        /// box "API Key" for ApiKey; Windows authentication disables both.
        /// </summary>
        private void DisplayHubCredentials()
        {
            switch (m_WorkingHubConfig.CredentialsType)
            {
                case CredentialsType.Password:
                    txtHubPassword.Enabled = true;
                    txtHubUserName.Enabled = true;
                    lblHubPassword.Enabled = true;
                    lblHubUserName.Enabled = true;
                    lblHubPassword.Text = "Password";
                    break;
                case CredentialsType.ApiKey:
                    txtHubPassword.Enabled = true;
                    txtHubUserName.Enabled = true;
                    lblHubPassword.Enabled = true;
                    lblHubUserName.Enabled = true;
                    lblHubPassword.Text = "API Key";
                    break;
                case CredentialsType.WindowsAuthentication:
                    txtHubPassword.Enabled = false;
                    txtHubUserName.Enabled = false;
                    lblHubPassword.Enabled = false;
                    lblHubUserName.Enabled = false;
                    lblHubPassword.Text = "Password";
                    break;
                default:
                    // Any CredentialsType value not handled above throws here.
                    throw new ArgumentOutOfRangeException();
            }

        }
        /// <summary>
        /// Local counterpart of DisplayHubCredentials with the same rules per credentials type.
        /// </summary>
        private void DisplayLocalCredentials()
        {
            switch (m_WorkingUserConfig.CredentialsType)
            {
                case CredentialsType.Password:
                    txtLocalPassword.Enabled = true;
                    txtLocalUserName.Enabled = true;
                    lblLocalPassword.Enabled = true;
                    lblLocalUserName.Enabled = true;
                    lblLocalPassword.Text = "Password";
                    break;
                case CredentialsType.ApiKey:
                    txtLocalPassword.Enabled = true;
                    txtLocalUserName.Enabled = true;
                    lblLocalPassword.Enabled = true;
                    lblLocalUserName.Enabled = true;
                    lblLocalPassword.Text = "API Key";
                    break;
                case CredentialsType.WindowsAuthentication:
                    txtLocalPassword.Enabled = false;
                    txtLocalUserName.Enabled = false;
                    lblLocalPassword.Enabled = false;
                    lblLocalUserName.Enabled = false;
                    lblLocalPassword.Text = "Password";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Validation Methods

        /// <summary>
        /// Update all UI elements that have to do with server validity.
        /// </summary>
        private void ValidateServer()
        {
            // Starts valid and turns false on any missing required value, colouring each field it
            // checks.
            bool valid = true;

            // Only emptiness is checked here; the URL's format is left to the connection attempt.
            if(string.IsNullOrEmpty(txtServerUrl.Text))
            {
                valid = false;
                txtServerUrl.BackColor = m_InvalidEntryColor;
            }
            else
            {
                txtServerUrl.BackColor = SystemColors.Window;
            }

            // With Windows authentication the user name and password are not required, so their
            // boxes are cleared of the invalid colour.
            if(m_WorkingUserConfig.CredentialsType == CredentialsType.WindowsAuthentication)
            {
                txtLocalUserName.BackColor = SystemColors.Window;
                txtLocalPassword.BackColor = SystemColors.Window;
            }
            else
            {
                // For Password or ApiKey both boxes must be filled. For example, user name filled
                // and password empty makes the state invalid and colours only the password box.
                if (string.IsNullOrEmpty(txtLocalUserName.Text))
                {
                    valid = false;
                    txtLocalUserName.BackColor = m_InvalidEntryColor;
                }
                else
                {
                    txtLocalUserName.BackColor = SystemColors.Window;
                }

                if (string.IsNullOrEmpty(txtLocalPassword.Text))
                {
                    valid = false;
                    txtLocalPassword.BackColor = m_InvalidEntryColor;
                }
                else
                {
                    txtLocalPassword.BackColor = SystemColors.Window;
                }
            }

            // The Test button is usable only when a test could actually log in.
            btnLocalTest.Enabled = valid;

            m_ServerIsValid = valid;

            // OK follows the new server flag together with the current hub flag.
            UpdateValidState();
        }


        /// <summary>
        /// Update all UI elements that have to do with server validity.
        /// </summary>
        private void ValidateHubServer()
        {
            // Hub rules are looser: with analysis on the hub turned off, nothing here can make the
            // state invalid.
            bool valid = true;

            //validate the url only when analysis on the hub is on
            if(chkAnalyzeOnHub.Checked && string.IsNullOrEmpty(txtServerUrl.Text))
            {
                valid = false;
                txtServerUrl.BackColor = m_InvalidEntryColor;
            }
            else
            {
                txtServerUrl.BackColor = SystemColors.Window;
            }

            // Without hub credentials available, only the URL rule applies and the hub Test button
            // is left as it is.
            if (m_WorkingConfiguration.HubCredentialsAvailable)
            {
                // Hub credentials are required only when analysis runs on the hub and does not use
                // Windows authentication. For example, ApiKey with "analyze on hub" checked and an
                // empty API key box is invalid.
                if (!chkAnalyzeOnHub.Checked || m_WorkingHubConfig.CredentialsType == CredentialsType.WindowsAuthentication)
                {
                    txtHubUserName.BackColor = SystemColors.Window;
                    txtHubPassword.BackColor = SystemColors.Window;
                }
                else
                {
                    if (string.IsNullOrEmpty(txtHubUserName.Text))
                    {
                        valid = false;
                        txtHubUserName.BackColor = m_InvalidEntryColor;
                    }
                    else
                    {
                        txtHubUserName.BackColor = SystemColors.Window;
                    }

                    if (string.IsNullOrEmpty(txtHubPassword.Text))
                    {
                        valid = false;
                        txtHubPassword.BackColor = m_InvalidEntryColor;
                    }
                    else
                    {
                        txtHubPassword.BackColor = SystemColors.Window;
                    }
                }

                // The hub Test button follows the hub validity only when hub credentials can be
                // used.
                btnHubTest.Enabled = valid;
            }

            m_HubIsValid = valid;

            UpdateValidState();
        }

        /// <summary>
        /// Any selection, even of non-record rows, enables Edit and Remove; the actions skip
        /// non-record rows themselves.
        /// </summary>
        private void ValidateMappings()
        {
            if (mappingsGrid.SelectedItems.Count == 0)
            {
                btnEdit.Enabled = false;
                btnRemoveRule.Enabled = false;
            }
            else
            {
                btnEdit.Enabled = true;
                btnRemoveRule.Enabled = true;
            }
        }

        /// <summary>
        /// OK is the only way to save, so it requires both the local server and the hub state to be
        /// valid.
        /// </summary>
        private void UpdateValidState()
        {
            btnOK.Enabled = m_ServerIsValid && m_HubIsValid;
        }

        /// <summary>
        /// Derives the hub and user flags from the two checkboxes so at most one place does
        /// automatic analysis.
        /// </summary>
        private void UpdateAutomaticAnalysis()
        {
            // Returns early during OnShown so setting the checkboxes does not rewrite the loaded
            // flags.
            if (m_Loading)
                return;

            // The hub analyses only if both boxes are checked.
            if (m_WorkingHubConfig != null)
            {
                m_WorkingHubConfig.EnableAutomaticAnalysis = chkAnalyzeOnHub.Checked
                    && chkEnableAutomaticAnalysis.Checked;
            }

            if (m_WorkingUserConfig != null)
            {
                if (m_Context.IsServerConfigured)
                {
                    // With a hub server, the user analyses locally only when analysis is on but
                    // not on the hub. For example, master checked with "analyze on hub" cleared
                    // gives user true and hub false; with both checked it gives user false and hub
                    // true.
                    m_WorkingUserConfig.EnableAutomaticAnalysis = (!chkAnalyzeOnHub.Checked)
                                                                  && chkEnableAutomaticAnalysis.Checked;
                }
                else
                {
                    // Without a hub server the master box alone decides.
                    m_WorkingUserConfig.EnableAutomaticAnalysis = chkEnableAutomaticAnalysis.Checked;
                }
            }

            // "Analyze on hub" only matters while automatic analysis is on, so it is disabled
            // otherwise.
            chkAnalyzeOnHub.Enabled = chkEnableAutomaticAnalysis.Checked;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The Garvatec logger reference.  Shortcut for m_Context.Log
        /// </summary>
        private ILog Log
        {
            // Dereferences m_Context, so it only works after EditConfiguration has set it.
            get { return m_Context.Log; }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel commandPanel;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        /// <summary>
        /// Its designer DialogResult of OK closes the form; UpdateValidState enables it only when
        /// both validity flags are true.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.TextEdit txtServerUrl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox localAccountInformation;
        private DevExpress.XtraEditors.SimpleButton btnLocalTest;
        private DevExpress.XtraEditors.TextEdit txtLocalPassword;
        private DevExpress.XtraEditors.TextEdit txtLocalUserName;
        private System.Windows.Forms.Label lblLocalPassword;
        private System.Windows.Forms.Label lblLocalUserName;
        private System.Windows.Forms.ToolTip toolTipGenerator;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox hubAccountInformation;
        private DevExpress.XtraEditors.SimpleButton btnHubTest;
        private DevExpress.XtraEditors.TextEdit txtHubPassword;
        private DevExpress.XtraEditors.TextEdit txtHubUserName;
        private System.Windows.Forms.Label lblHubPassword;
        private System.Windows.Forms.Label lblHubUserName;
        private DevExpress.XtraEditors.SimpleButton btnAddRule;
        private DevExpress.XtraEditors.SimpleButton btnEdit;
        private System.Windows.Forms.Label lblInstruction;
        private DevExpress.XtraEditors.SimpleButton btnRemoveRule;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Chooses whether automatic analysis runs on the hub; it is hidden when no hub server is
        /// configured.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit chkAnalyzeOnHub;
        private DevExpress.XtraEditors.CheckEdit chkEnableAutomaticAnalysis;
        /// <summary>
        /// Bound to the working mapping list in ThreadSafeUpdateGeminiData and redrawn row by row
        /// through mappingsGrid_FormattingRow.
        /// </summary>
        private Garvatec.Windows.UI.UIGridEX mappingsGrid;
        private DevExpress.XtraEditors.LookUpEdit cboLocalAuthenticationType;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraEditors.LookUpEdit cboHubAuthenticationType;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox caseSelectionFilter;
        private DevExpress.XtraEditors.LookUpEdit cboLastUpdated;
        private DevExpress.XtraEditors.LookUpEdit cboIssueStatus;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its EditValue is bound to LockedResolutionId, and its list is filled from the cached
        /// resolutions only after a connection.
        /// </summary>
        private DevExpress.XtraEditors.LookUpEdit cboLockedResolution;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Holds the mapping, connection and analysis tabs; EditConfiguration and OnShown choose
        /// which one opens first.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl mainTabSheet;
        private DevExpress.XtraTab.XtraTabPage mappingTab;
        private System.Windows.Forms.Panel mappingsPanel;
        private DevExpress.XtraTab.XtraTabPage serverTab;
        private System.Windows.Forms.Panel connectionPanel;
        private DevExpress.XtraTab.XtraTabPage analysisTab;
        private System.Windows.Forms.Panel issueManagementPanel;
        /// <summary>
        /// Shown only while no Gemini cache is loaded; clicking it opens the license dialog.
        /// </summary>
        private System.Windows.Forms.LinkLabel getGeminiLabel;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        /// <summary>
        /// Never made visible; it exists to supply the BarManager the constructor hands to the
        /// mappings grid.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // With disposing true, the designer's component container is released when it exists;
            // base.Dispose then releases the form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout mappingsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationEditor));
            this.commandPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.mappingsGrid = new Garvatec.Windows.UI.UIGridEX();
            this.btnAddRule = new DevExpress.XtraEditors.SimpleButton();
            this.btnEdit = new DevExpress.XtraEditors.SimpleButton();
            this.lblInstruction = new System.Windows.Forms.Label();
            this.btnRemoveRule = new DevExpress.XtraEditors.SimpleButton();
            this.localAccountInformation = new System.Windows.Forms.GroupBox();
            this.cboLocalAuthenticationType = new DevExpress.XtraEditors.LookUpEdit();
            this.label8 = new System.Windows.Forms.Label();
            this.btnLocalTest = new DevExpress.XtraEditors.SimpleButton();
            this.txtLocalPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtLocalUserName = new DevExpress.XtraEditors.TextEdit();
            this.lblLocalPassword = new System.Windows.Forms.Label();
            this.lblLocalUserName = new System.Windows.Forms.Label();
            this.caseSelectionFilter = new System.Windows.Forms.GroupBox();
            this.cboLastUpdated = new DevExpress.XtraEditors.LookUpEdit();
            this.cboIssueStatus = new DevExpress.XtraEditors.LookUpEdit();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtServerUrl = new DevExpress.XtraEditors.TextEdit();
            this.cboLockedResolution = new DevExpress.XtraEditors.LookUpEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.chkEnableAutomaticAnalysis = new DevExpress.XtraEditors.CheckEdit();
            this.chkAnalyzeOnHub = new DevExpress.XtraEditors.CheckEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.hubAccountInformation = new System.Windows.Forms.GroupBox();
            this.cboHubAuthenticationType = new DevExpress.XtraEditors.LookUpEdit();
            this.label9 = new System.Windows.Forms.Label();
            this.btnHubTest = new DevExpress.XtraEditors.SimpleButton();
            this.txtHubPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtHubUserName = new DevExpress.XtraEditors.TextEdit();
            this.lblHubPassword = new System.Windows.Forms.Label();
            this.lblHubUserName = new System.Windows.Forms.Label();
            this.toolTipGenerator = new System.Windows.Forms.ToolTip();
            this.mainTabSheet = new DevExpress.XtraTab.XtraTabControl();
            this.mappingTab = new DevExpress.XtraTab.XtraTabPage();
            this.mappingsPanel = new System.Windows.Forms.Panel();
            this.serverTab = new DevExpress.XtraTab.XtraTabPage();
            this.connectionPanel = new System.Windows.Forms.Panel();
            this.getGeminiLabel = new System.Windows.Forms.LinkLabel();
            this.analysisTab = new DevExpress.XtraTab.XtraTabPage();
            this.issueManagementPanel = new System.Windows.Forms.Panel();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.commandPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mappingsGrid)).BeginInit();
            this.localAccountInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboLocalAuthenticationType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalUserName.Properties)).BeginInit();
            this.caseSelectionFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboLastUpdated.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboIssueStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboLockedResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableAutomaticAnalysis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAnalyzeOnHub.Properties)).BeginInit();
            this.hubAccountInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboHubAuthenticationType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHubPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHubUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainTabSheet)).BeginInit();
            this.mainTabSheet.SuspendLayout();
            this.mappingTab.SuspendLayout();
            this.mappingsPanel.SuspendLayout();
            this.serverTab.SuspendLayout();
            this.connectionPanel.SuspendLayout();
            this.analysisTab.SuspendLayout();
            this.issueManagementPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.SuspendLayout();
            // 
            // commandPanel
            // 
            this.commandPanel.BackColor = System.Drawing.Color.Transparent;
            this.commandPanel.ColumnCount = 4;
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.commandPanel.Controls.Add(this.btnCancel, 2, 0);
            this.commandPanel.Controls.Add(this.btnOK, 1, 0);
            this.commandPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.commandPanel.Location = new System.Drawing.Point(0, 416);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.RowCount = 1;
            this.commandPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.commandPanel.Size = new System.Drawing.Size(843, 40);
            this.commandPanel.TabIndex = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(424, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(344, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(74, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            // 
            // mappingsGrid
            // 
            this.mappingsGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.mappingsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mappingsGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.mappingsGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.mappingsGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
            this.mappingsGrid.ColumnAutoResizeMinWidth = 500;
            mappingsGrid_DesignTimeLayout.LayoutString = resources.GetString("mappingsGrid_DesignTimeLayout.LayoutString");
            this.mappingsGrid.DesignTimeLayout = mappingsGrid_DesignTimeLayout;
            this.mappingsGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.mappingsGrid.GridLines = Janus.Windows.GridEX.GridLines.None;
            this.mappingsGrid.GroupByBoxVisible = false;
            this.mappingsGrid.Location = new System.Drawing.Point(0, 37);
            this.mappingsGrid.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
            this.mappingsGrid.Name = "mappingsGrid";
            this.mappingsGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Silver;
            this.mappingsGrid.Size = new System.Drawing.Size(791, 313);
            this.mappingsGrid.TabIndex = 23;
            this.mappingsGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.mappingsGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.mappingsGrid_RowDoubleClick);
            this.mappingsGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.mappingsGrid_FormattingRow);
            this.mappingsGrid.SelectionChanged += new System.EventHandler(this.mappingsGrid_SelectionChanged);
            // 
            // btnAddRule
            // 
            this.btnAddRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddRule.Location = new System.Drawing.Point(543, 3);
            this.btnAddRule.Name = "btnAddRule";
            this.btnAddRule.Size = new System.Drawing.Size(74, 25);
            this.btnAddRule.TabIndex = 21;
            this.btnAddRule.Text = "New";
            this.toolTipGenerator.SetToolTip(this.btnAddRule, "Create a new rule");
            this.btnAddRule.Click += new System.EventHandler(this.btnAddRule_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.Location = new System.Drawing.Point(623, 3);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(74, 25);
            this.btnEdit.TabIndex = 22;
            this.btnEdit.Text = "Edit";
            this.toolTipGenerator.SetToolTip(this.btnEdit, "Edit the selected rule");
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // lblInstruction
            // 
            this.lblInstruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInstruction.BackColor = System.Drawing.Color.Transparent;
            this.lblInstruction.Location = new System.Drawing.Point(0, 3);
            this.lblInstruction.Name = "lblInstruction";
            this.lblInstruction.Size = new System.Drawing.Size(539, 28);
            this.lblInstruction.TabIndex = 19;
            this.lblInstruction.Text = "These settings map Garvatec Sessions to Gemini areas.\r\nThe rules below apply to all users of your Hub.";
            // 
            // btnRemoveRule
            // 
            this.btnRemoveRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveRule.Location = new System.Drawing.Point(717, 3);
            this.btnRemoveRule.Name = "btnRemoveRule";
            this.btnRemoveRule.Size = new System.Drawing.Size(74, 25);
            this.btnRemoveRule.TabIndex = 20;
            this.btnRemoveRule.Text = "Remove";
            this.toolTipGenerator.SetToolTip(this.btnRemoveRule, "Remove the selected rule");
            this.btnRemoveRule.Click += new System.EventHandler(this.btnRemoveRule_Click);
            // 
            // localAccountInformation
            // 
            this.localAccountInformation.Controls.Add(this.cboLocalAuthenticationType);
            this.localAccountInformation.Controls.Add(this.label8);
            this.localAccountInformation.Controls.Add(this.btnLocalTest);
            this.localAccountInformation.Controls.Add(this.txtLocalPassword);
            this.localAccountInformation.Controls.Add(this.txtLocalUserName);
            this.localAccountInformation.Controls.Add(this.lblLocalPassword);
            this.localAccountInformation.Controls.Add(this.lblLocalUserName);
            this.localAccountInformation.Location = new System.Drawing.Point(0, 76);
            this.localAccountInformation.Name = "localAccountInformation";
            this.localAccountInformation.Size = new System.Drawing.Size(341, 143);
            this.localAccountInformation.TabIndex = 0;
            this.localAccountInformation.TabStop = false;
            this.localAccountInformation.Text = "Your Account";
            // 
            // cboLocalAuthenticationType
            // 
            this.cboLocalAuthenticationType.Location = new System.Drawing.Point(100, 27);
            this.cboLocalAuthenticationType.Name = "cboLocalAuthenticationType";
            this.cboLocalAuthenticationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboLocalAuthenticationType.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
            this.cboLocalAuthenticationType.Properties.ShowFooter = false;
            this.cboLocalAuthenticationType.Properties.ShowHeader = false;
            this.cboLocalAuthenticationType.Properties.ShowLines = false;
            this.cboLocalAuthenticationType.Size = new System.Drawing.Size(224, 20);
            this.cboLocalAuthenticationType.TabIndex = 6;
            this.cboLocalAuthenticationType.EditValueChanged += new System.EventHandler(this.cboLocalAuthenticationType_SelectedValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 31);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(81, 13);
            this.label8.TabIndex = 5;
            this.label8.Text = "Authentication:";
            // 
            // btnLocalTest
            // 
            this.btnLocalTest.Location = new System.Drawing.Point(100, 105);
            this.btnLocalTest.Name = "btnLocalTest";
            this.btnLocalTest.Size = new System.Drawing.Size(74, 25);
            this.btnLocalTest.TabIndex = 4;
            this.btnLocalTest.Text = "Test";
            this.btnLocalTest.Click += new System.EventHandler(this.btnLocalTest_Click);
            // 
            // txtLocalPassword
            // 
            this.txtLocalPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocalPassword.Location = new System.Drawing.Point(100, 79);
            this.txtLocalPassword.Name = "txtLocalPassword";
            this.txtLocalPassword.Properties.UseSystemPasswordChar = true;
            this.txtLocalPassword.Size = new System.Drawing.Size(224, 20);
            this.txtLocalPassword.TabIndex = 3;
            this.txtLocalPassword.TextChanged += new System.EventHandler(this.txtLocalPassword_TextChanged);
            // 
            // txtLocalUserName
            // 
            this.txtLocalUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocalUserName.Location = new System.Drawing.Point(100, 53);
            this.txtLocalUserName.Name = "txtLocalUserName";
            this.txtLocalUserName.Size = new System.Drawing.Size(224, 20);
            this.txtLocalUserName.TabIndex = 2;
            this.txtLocalUserName.TextChanged += new System.EventHandler(this.txtLocalUserName_TextChanged);
            // 
            // lblLocalPassword
            // 
            this.lblLocalPassword.AutoSize = true;
            this.lblLocalPassword.Location = new System.Drawing.Point(7, 83);
            this.lblLocalPassword.Name = "lblLocalPassword";
            this.lblLocalPassword.Size = new System.Drawing.Size(57, 13);
            this.lblLocalPassword.TabIndex = 1;
            this.lblLocalPassword.Text = "Password:";
            // 
            // lblLocalUserName
            // 
            this.lblLocalUserName.AutoSize = true;
            this.lblLocalUserName.Location = new System.Drawing.Point(7, 57);
            this.lblLocalUserName.Name = "lblLocalUserName";
            this.lblLocalUserName.Size = new System.Drawing.Size(63, 13);
            this.lblLocalUserName.TabIndex = 0;
            this.lblLocalUserName.Text = "User Name:";
            // 
            // caseSelectionFilter
            // 
            this.caseSelectionFilter.Controls.Add(this.cboLastUpdated);
            this.caseSelectionFilter.Controls.Add(this.cboIssueStatus);
            this.caseSelectionFilter.Controls.Add(this.label10);
            this.caseSelectionFilter.Controls.Add(this.label1);
            this.caseSelectionFilter.Controls.Add(this.label2);
            this.caseSelectionFilter.Location = new System.Drawing.Point(0, 226);
            this.caseSelectionFilter.Name = "caseSelectionFilter";
            this.caseSelectionFilter.Size = new System.Drawing.Size(340, 122);
            this.caseSelectionFilter.TabIndex = 7;
            this.caseSelectionFilter.TabStop = false;
            this.caseSelectionFilter.Text = "Default Case Selection Criteria";
            // 
            // cboLastUpdated
            // 
            this.cboLastUpdated.Location = new System.Drawing.Point(131, 86);
            this.cboLastUpdated.Name = "cboLastUpdated";
            this.cboLastUpdated.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboLastUpdated.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
            this.cboLastUpdated.Properties.ShowFooter = false;
            this.cboLastUpdated.Properties.ShowHeader = false;
            this.cboLastUpdated.Properties.ShowLines = false;
            this.cboLastUpdated.Size = new System.Drawing.Size(195, 20);
            this.cboLastUpdated.TabIndex = 7;
            // 
            // cboIssueStatus
            // 
            this.cboIssueStatus.Location = new System.Drawing.Point(63, 50);
            this.cboIssueStatus.Name = "cboIssueStatus";
            this.cboIssueStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboIssueStatus.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
            this.cboIssueStatus.Properties.ShowFooter = false;
            this.cboIssueStatus.Properties.ShowHeader = false;
            this.cboIssueStatus.Properties.ShowLines = false;
            this.cboIssueStatus.Size = new System.Drawing.Size(147, 20);
            this.cboIssueStatus.TabIndex = 7;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(6, 16);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(325, 32);
            this.label10.TabIndex = 3;
            this.label10.Text = "To maximize performance, you can restrict the range of cases that are checked for Garvatec sessions";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 90);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Last Updated Within:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Status:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Enabled = false;
            this.label6.Location = new System.Drawing.Point(60, 24);
            this.label6.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(223, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Example:  http://yourcompany.ongemini.com";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 4);
            this.label3.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Server Url:";
            // 
            // txtServerUrl
            // 
            this.txtServerUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServerUrl.Location = new System.Drawing.Point(63, 1);
            this.txtServerUrl.Name = "txtServerUrl";
            this.txtServerUrl.Size = new System.Drawing.Size(728, 20);
            this.txtServerUrl.TabIndex = 3;
            this.toolTipGenerator.SetToolTip(this.txtServerUrl, "The url to the Gemini server's api, including protocol");
            this.txtServerUrl.TextChanged += new System.EventHandler(this.txtServerUrl_TextChanged);
            this.txtServerUrl.Leave += new System.EventHandler(this.txtServerUrl_Leave);
            // 
            // cboLockedResolution
            // 
            this.cboLockedResolution.Location = new System.Drawing.Point(171, 144);
            this.cboLockedResolution.Name = "cboLockedResolution";
            this.cboLockedResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboLockedResolution.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
            this.cboLockedResolution.Properties.ShowFooter = false;
            this.cboLockedResolution.Properties.ShowHeader = false;
            this.cboLockedResolution.Properties.ShowLines = false;
            this.cboLockedResolution.Size = new System.Drawing.Size(170, 20);
            this.cboLockedResolution.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 148);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(133, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Ignore issues resolved as:";
            // 
            // chkEnableAutomaticAnalysis
            // 
            this.chkEnableAutomaticAnalysis.Location = new System.Drawing.Point(0, 0);
            this.chkEnableAutomaticAnalysis.Name = "chkEnableAutomaticAnalysis";
            this.chkEnableAutomaticAnalysis.Properties.Caption = "Automatically Analyze Sessions";
            this.chkEnableAutomaticAnalysis.Size = new System.Drawing.Size(340, 19);
            this.chkEnableAutomaticAnalysis.TabIndex = 8;
            this.chkEnableAutomaticAnalysis.CheckedChanged += new System.EventHandler(this.chkEnableAutomaticAnalysis_CheckedChanged);
            // 
            // chkAnalyzeOnHub
            // 
            this.chkAnalyzeOnHub.Location = new System.Drawing.Point(0, 185);
            this.chkAnalyzeOnHub.Name = "chkAnalyzeOnHub";
            this.chkAnalyzeOnHub.Properties.Caption = "Perform automatic analysis on the Hub (Recommended)";
            this.chkAnalyzeOnHub.Size = new System.Drawing.Size(340, 19);
            this.chkAnalyzeOnHub.TabIndex = 7;
            this.chkAnalyzeOnHub.CheckedChanged += new System.EventHandler(this.chkAnalyzeOnHub_CheckedChanged);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Location = new System.Drawing.Point(21, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(618, 109);
            this.label7.TabIndex = 6;
            this.label7.Text = resources.GetString("label7.Text");
            // 
            // hubAccountInformation
            // 
            this.hubAccountInformation.Controls.Add(this.cboHubAuthenticationType);
            this.hubAccountInformation.Controls.Add(this.label9);
            this.hubAccountInformation.Controls.Add(this.btnHubTest);
            this.hubAccountInformation.Controls.Add(this.txtHubPassword);
            this.hubAccountInformation.Controls.Add(this.txtHubUserName);
            this.hubAccountInformation.Controls.Add(this.lblHubPassword);
            this.hubAccountInformation.Controls.Add(this.lblHubUserName);
            this.hubAccountInformation.Location = new System.Drawing.Point(0, 207);
            this.hubAccountInformation.Name = "hubAccountInformation";
            this.hubAccountInformation.Size = new System.Drawing.Size(341, 141);
            this.hubAccountInformation.TabIndex = 5;
            this.hubAccountInformation.TabStop = false;
            this.hubAccountInformation.Text = "Account to use on the Hub";
            // 
            // cboHubAuthenticationType
            // 
            this.cboHubAuthenticationType.Location = new System.Drawing.Point(100, 27);
            this.cboHubAuthenticationType.Name = "cboHubAuthenticationType";
            this.cboHubAuthenticationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboHubAuthenticationType.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
            this.cboHubAuthenticationType.Properties.ShowFooter = false;
            this.cboHubAuthenticationType.Properties.ShowHeader = false;
            this.cboHubAuthenticationType.Properties.ShowLines = false;
            this.cboHubAuthenticationType.Size = new System.Drawing.Size(224, 20);
            this.cboHubAuthenticationType.TabIndex = 8;
            this.cboHubAuthenticationType.EditValueChanged += new System.EventHandler(this.cboHubAuthenticationType_SelectedValueChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 31);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(81, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "Authentication:";
            // 
            // btnHubTest
            // 
            this.btnHubTest.Location = new System.Drawing.Point(100, 106);
            this.btnHubTest.Name = "btnHubTest";
            this.btnHubTest.Size = new System.Drawing.Size(74, 25);
            this.btnHubTest.TabIndex = 4;
            this.btnHubTest.Text = "Test";
            this.btnHubTest.Click += new System.EventHandler(this.btnHubTest_Click);
            // 
            // txtHubPassword
            // 
            this.txtHubPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHubPassword.Location = new System.Drawing.Point(100, 80);
            this.txtHubPassword.Name = "txtHubPassword";
            this.txtHubPassword.Size = new System.Drawing.Size(224, 20);
            this.txtHubPassword.TabIndex = 3;
            this.txtHubPassword.TextChanged += new System.EventHandler(this.txtHubPassword_TextChanged);
            // 
            // txtHubUserName
            // 
            this.txtHubUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHubUserName.Location = new System.Drawing.Point(100, 53);
            this.txtHubUserName.Name = "txtHubUserName";
            this.txtHubUserName.Size = new System.Drawing.Size(224, 20);
            this.txtHubUserName.TabIndex = 2;
            this.txtHubUserName.TextChanged += new System.EventHandler(this.txtHubUserName_TextChanged);
            // 
            // lblHubPassword
            // 
            this.lblHubPassword.AutoSize = true;
            this.lblHubPassword.Location = new System.Drawing.Point(7, 83);
            this.lblHubPassword.Name = "lblHubPassword";
            this.lblHubPassword.Size = new System.Drawing.Size(57, 13);
            this.lblHubPassword.TabIndex = 1;
            this.lblHubPassword.Text = "Password:";
            // 
            // lblHubUserName
            // 
            this.lblHubUserName.AutoSize = true;
            this.lblHubUserName.Location = new System.Drawing.Point(7, 56);
            this.lblHubUserName.Name = "lblHubUserName";
            this.lblHubUserName.Size = new System.Drawing.Size(63, 13);
            this.lblHubUserName.TabIndex = 0;
            this.lblHubUserName.Text = "User Name:";
            // 
            // mainTabSheet
            // 
            this.mainTabSheet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabSheet.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.mainTabSheet.Appearance.Options.UseBackColor = true;
            this.mainTabSheet.Location = new System.Drawing.Point(12, 12);
            this.mainTabSheet.Name = "mainTabSheet";
            this.mainTabSheet.SelectedTabPage = this.mappingTab;
            this.mainTabSheet.Size = new System.Drawing.Size(819, 398);
            this.mainTabSheet.TabIndex = 1;
            this.mainTabSheet.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.mappingTab,
            this.serverTab,
            this.analysisTab});
            // 
            // mappingTab
            // 
            this.mappingTab.Controls.Add(this.mappingsPanel);
            this.garvatecHelpProvider.SetHelpKeyword(this.mappingTab, "ThirdParty_FogBugz_Configuration.html");
            this.garvatecHelpProvider.SetHelpNavigator(this.mappingTab, System.Windows.Forms.HelpNavigator.Topic);
            this.mappingTab.Name = "mappingTab";
            this.garvatecHelpProvider.SetShowHelp(this.mappingTab, true);
            this.mappingTab.Size = new System.Drawing.Size(813, 370);
            this.mappingTab.TabStop = true;
            this.mappingTab.Text = "Relationships";
            // 
            // mappingsPanel
            // 
            this.mappingsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mappingsPanel.BackColor = System.Drawing.Color.Transparent;
            this.mappingsPanel.Controls.Add(this.mappingsGrid);
            this.mappingsPanel.Controls.Add(this.btnAddRule);
            this.mappingsPanel.Controls.Add(this.btnRemoveRule);
            this.mappingsPanel.Controls.Add(this.btnEdit);
            this.mappingsPanel.Controls.Add(this.lblInstruction);
            this.mappingsPanel.Location = new System.Drawing.Point(12, 12);
            this.mappingsPanel.Margin = new System.Windows.Forms.Padding(12);
            this.mappingsPanel.Name = "mappingsPanel";
            this.mappingsPanel.Size = new System.Drawing.Size(791, 350);
            this.mappingsPanel.TabIndex = 0;
            // 
            // serverTab
            // 
            this.serverTab.Controls.Add(this.connectionPanel);
            this.garvatecHelpProvider.SetHelpKeyword(this.serverTab, "ThirdParty_Gemini_Configuration.html");
            this.garvatecHelpProvider.SetHelpNavigator(this.serverTab, System.Windows.Forms.HelpNavigator.Topic);
            this.serverTab.Name = "serverTab";
            this.garvatecHelpProvider.SetShowHelp(this.serverTab, true);
            this.serverTab.Size = new System.Drawing.Size(813, 370);
            this.serverTab.TabStop = true;
            this.serverTab.Text = "Gemini Connection";
            // 
            // connectionPanel
            // 
            this.connectionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.connectionPanel.BackColor = System.Drawing.Color.Transparent;
            this.connectionPanel.Controls.Add(this.getGeminiLabel);
            this.connectionPanel.Controls.Add(this.caseSelectionFilter);
            this.connectionPanel.Controls.Add(this.localAccountInformation);
            this.connectionPanel.Controls.Add(this.txtServerUrl);
            this.connectionPanel.Controls.Add(this.label6);
            this.connectionPanel.Controls.Add(this.label3);
            this.connectionPanel.Location = new System.Drawing.Point(12, 12);
            this.connectionPanel.Margin = new System.Windows.Forms.Padding(12);
            this.connectionPanel.Name = "connectionPanel";
            this.connectionPanel.Size = new System.Drawing.Size(791, 350);
            this.connectionPanel.TabIndex = 0;
            // 
            // getGeminiLabel
            // 
            this.getGeminiLabel.AutoSize = true;
            this.getGeminiLabel.Location = new System.Drawing.Point(60, 47);
            this.getGeminiLabel.Name = "getGeminiLabel";
            this.getGeminiLabel.Size = new System.Drawing.Size(289, 13);
            this.getGeminiLabel.TabIndex = 8;
            this.getGeminiLabel.TabStop = true;
            this.getGeminiLabel.Text = "Don't have a Gemini account?  Get one for free in seconds!";
            this.getGeminiLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.getGeminiLabel_LinkClicked);
            // 
            // analysisTab
            // 
            this.analysisTab.Controls.Add(this.issueManagementPanel);
            this.garvatecHelpProvider.SetHelpKeyword(this.analysisTab, "ThirdParty_Gemini_Configuration.html");
            this.garvatecHelpProvider.SetHelpNavigator(this.analysisTab, System.Windows.Forms.HelpNavigator.Topic);
            this.analysisTab.Name = "analysisTab";
            this.garvatecHelpProvider.SetShowHelp(this.analysisTab, true);
            this.analysisTab.Size = new System.Drawing.Size(813, 370);
            this.analysisTab.TabStop = true;
            this.analysisTab.Text = "Automatic Issue Management";
            // 
            // issueManagementPanel
            // 
            this.issueManagementPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.issueManagementPanel.BackColor = System.Drawing.Color.Transparent;
            this.issueManagementPanel.Controls.Add(this.chkAnalyzeOnHub);
            this.issueManagementPanel.Controls.Add(this.cboLockedResolution);
            this.issueManagementPanel.Controls.Add(this.hubAccountInformation);
            this.issueManagementPanel.Controls.Add(this.chkEnableAutomaticAnalysis);
            this.issueManagementPanel.Controls.Add(this.label4);
            this.issueManagementPanel.Controls.Add(this.label7);
            this.issueManagementPanel.Location = new System.Drawing.Point(12, 12);
            this.issueManagementPanel.Margin = new System.Windows.Forms.Padding(12);
            this.issueManagementPanel.Name = "issueManagementPanel";
            this.issueManagementPanel.Size = new System.Drawing.Size(642, 350);
            this.issueManagementPanel.TabIndex = 8;
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.MaxItemId = 1;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Size = new System.Drawing.Size(843, 47);
            this.ribbonControl.Visible = false;
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // ConfigurationEditor
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(843, 456);
            this.Controls.Add(this.ribbonControl);
            this.Controls.Add(this.mainTabSheet);
            this.Controls.Add(this.commandPanel);
            this.garvatecHelpProvider.SetHelpKeyword(this, "ThirdParty_FogBugz_Configuration.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MinimumSize = new System.Drawing.Size(416, 494);
            this.Name = "ConfigurationEditor";
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gemini Integration Configuration";
            this.commandPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mappingsGrid)).EndInit();
            this.localAccountInformation.ResumeLayout(false);
            this.localAccountInformation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboLocalAuthenticationType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalUserName.Properties)).EndInit();
            this.caseSelectionFilter.ResumeLayout(false);
            this.caseSelectionFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboLastUpdated.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboIssueStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboLockedResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableAutomaticAnalysis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAnalyzeOnHub.Properties)).EndInit();
            this.hubAccountInformation.ResumeLayout(false);
            this.hubAccountInformation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboHubAuthenticationType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHubPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHubUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainTabSheet)).EndInit();
            this.mainTabSheet.ResumeLayout(false);
            this.mappingTab.ResumeLayout(false);
            this.mappingsPanel.ResumeLayout(false);
            this.serverTab.ResumeLayout(false);
            this.connectionPanel.ResumeLayout(false);
            this.connectionPanel.PerformLayout();
            this.analysisTab.ResumeLayout(false);
            this.issueManagementPanel.ResumeLayout(false);
            this.issueManagementPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
