/*
 * Edits the search add-in's settings in a modal dialog with two tabs. The database tab holds the
 * server, the database and the local user's credentials, plus a hub account group when a server is
 * configured. The indexing tab chooses between indexing all sessions and a grid of index rules.
 * EditConfiguration keeps the context and the working configuration sections in fields, shows the
 * form, writes the sections back only on OK, and then clears the fields. OnLoad binds the
 * authentication choices, and OnShown fills the controls while m_Loading is set so the change
 * handlers ignore that filling. After loading, each handler pushes its value into the working
 * objects and revalidates, and OK stays enabled only while both the server check and the hub check
 * pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Tab;
using Garvatec.Analyst.AddIn;
using Garvatec.Windows.UI;

using Janus.Windows.GridEX.EditControls;
using FrameStyle = Janus.Windows.EditControls.FrameStyle;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// All per-edit state lives in the m_ fields. EditConfiguration sets them before ShowDialog and
    /// nulls them afterwards, so the event handlers only act while the dialog is shown from that
    /// method.
    /// </summary>
    public class ConfigurationDialog : Form, IConfigurationEditor
    {
        #region  Constructor

        public ConfigurationDialog()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);
            // Both password boxes mask what is typed with a bullet character, for local and hub
            // credentials alike.
            txtLocalPassword.PasswordChar = '●';
            txtHubPassword.PasswordChar = '●';
        }

        #endregion

        #region  Private methods

        /// <summary>
        /// Opens the rule editor for a new rule over the context's product list, and only an OK
        /// result adds the rule. The rule list is the grid's DataSource, so the new row appears
        /// without a manual refresh.
        /// </summary>
        private void ActionAddRule()
        {
            using (var dialog = new Internal.EditRuleDialog())
            {
                IndexRule newRule;
                DialogResult result = dialog.AddMapping(m_Context.CommonRepository.Products, out newRule);

                if (result == DialogResult.OK)
                {
                    m_WorkingCommonConfig.IndexRules.Add(newRule);
                }
            }
        }

        /// <summary>
        /// Edits only the first record row found in the selection and skips non-record rows. If no
        /// record row is selected, no editor opens.
        /// </summary>
        private void ActionEditRule()
        {
            IndexRule rule = null;

            //we take the first one that we come across...
            foreach (GridEXSelectedItem item in indexRulesGrid.SelectedItems)
            {
                if (item.RowType == RowType.Record)
                {
                    rule = (IndexRule)item.GetRow().DataRow;
                    break;
                }
            }

            if (rule != null)
            {
                ActionEditRule(rule);
            }
        }

        /// <summary>
        /// The rule object itself is passed to EditMapping and nothing is returned, so on OK the
        /// grid only needs a Refresh to redraw its values. On Cancel the grid is left untouched.
        /// </summary>
        private void ActionEditRule(IndexRule rule)
        {
            using (WaitCursorManager waitManager = new WaitCursorManager(this))
            {
                using (var dialog = new Internal.EditRuleDialog())
                {
                    DialogResult result = dialog.EditMapping(m_Context.CommonRepository.Products, rule);
                    if (result == DialogResult.OK)
                    {
                        //just refresh the UI...
                        indexRulesGrid.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Removal runs in two passes: the selected record rows are copied to a list first, and
        /// then each one is removed from the bound rule list. With nothing selected, nothing is
        /// removed.
        /// </summary>
        private void ActionRemoveRule()
        {
            using (WaitCursorManager waitManager = new WaitCursorManager(this))
            {
                var removerules = new List<IndexRule>();

                //collect an actionable list of items - we cannot act directly on the GridEXSelectedItem collection
                foreach (GridEXSelectedItem item in indexRulesGrid.SelectedItems)
                {
                    if (item.RowType == RowType.Record)
                    {
                        var rule = (IndexRule)item.GetRow().DataRow;
                        removerules.Add(rule);
                    }
                }

                //and now actually remove them.
                foreach (var rule in removerules)
                {
                    m_WorkingCommonConfig.IndexRules.Remove(rule);
                }
            }
        }

        /// <summary>
        /// Tests the local connection against the server and database from the common settings. The
        /// Test button stays disabled and the wait cursor shown while the test runs, and the
        /// finally block restores both even if the test throws.
        /// </summary>
        private void ActionTestServer()
        {
            btnLocalTest.Enabled = false;
            try
            {
                UseWaitCursor = true;

                string userName = null;
                string password = null;

                //if we're not using Integrated Authentication then we have to pass the credentials explicitly, otherwise
                //the user name and password will remain null - indicating that we should use the current process's windows
                //credentials.
                if (m_WorkingUserConfig.UseIntegratedAuthentication == false)
                {
                    // Credentials are read under the SearchRepository key, the same key the
                    // text-change handlers write to.
                    m_WorkingConfiguration.GetUserCredentials("SearchRepository", out userName, out password);
                }

                TestServerConnection(m_WorkingCommonConfig.SqlServer,
                                     m_WorkingCommonConfig.Database,
                                     m_WorkingUserConfig.UseIntegratedAuthentication,
                                     userName,
                                     password);
            }
            finally
            {
                btnLocalTest.Enabled = true;
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Follows the same sequence as ActionTestServer, but uses the hub account's authentication
        /// choice and hub credentials against the same common server and database.
        /// </summary>
        private void ActionTestHubServer()
        {
            btnHubTest.Enabled = false;
            try
            {
                UseWaitCursor = true;

                string userName = null;
                string password = null;

                //if we're not using Integrated Authentication then we have to pass the credentials explicitly, otherwise
                //the user name and password will remain null - indicating that we should use the current process's windows
                //credentials.
                if (m_WorkingHubConfig.UseIntegratedAuthentication == false)
                {
                    m_WorkingConfiguration.GetHubCredentials("SearchRepository", out userName, out password);
                }

                TestServerConnection(m_WorkingCommonConfig.SqlServer,
                                     m_WorkingCommonConfig.Database,
                                     m_WorkingHubConfig.UseIntegratedAuthentication,
                                     userName,
                                     password);
            }
            finally
            {
                btnHubTest.Enabled = true;
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Called from OnShown while m_Loading is set, so checking a radio button here does not
        /// write IndexAllSessions back through the CheckedChanged handlers.
        /// </summary>
        private void DisplayAutoIndexOption()
        {
            //based on the working index mode we select the appropriate option.
            if (m_WorkingCommonConfig.IndexAllSessions == true)
            {
                optAllAutoIndexing.Checked = true;
            }
            else
            {
                optRuleAutoIndexing.Checked = true;
            }

            //Load the index rules into the grid - this works because IndexRulesList is an IBindingList.
            indexRulesGrid.DataSource = m_WorkingCommonConfig.IndexRules;

            //the grid gets its own binding context
            indexRulesGrid.BindingContext = new BindingContext();
        }

        /// <summary>
        /// Enables or disables the user name box, the password box and their labels together. Under
        /// Windows authentication the stored text stays in the boxes but cannot be edited.
        /// </summary>
        private void DisplayLocalCredentials()
        {
            //if set to integrated authentication then we don't let them edit
            if (m_WorkingUserConfig.UseIntegratedAuthentication == true)
            {
                txtLocalPassword.Enabled = false;
                txtLocalUserName.Enabled = false;
                lblLocalPassword.Enabled = false;
                lblLocalUserName.Enabled = false;
            }
            else
            {
                txtLocalPassword.Enabled = true;
                txtLocalUserName.Enabled = true;
                lblLocalPassword.Enabled = true;
                lblLocalUserName.Enabled = true;
            }
        }

        private void DisplayHubCredentials()
        {
            //if set to integrated authentication then we don't let them edit
            if (m_WorkingHubConfig.UseIntegratedAuthentication == true)
            {
                txtHubPassword.Enabled = false;
                txtHubUserName.Enabled = false;
                lblHubPassword.Enabled = false;
                lblHubUserName.Enabled = false;
            }
            else
            {
                txtHubPassword.Enabled = true;
                txtHubUserName.Enabled = true;
                lblHubPassword.Enabled = true;
                lblHubUserName.Enabled = true;
            }
        }

        /// <summary>
        /// Add is always enabled. Edit and Remove follow whether the grid has any selected item at
        /// all, non-record rows included; ActionEditRule and ActionRemoveRule later skip those
        /// rows.
        /// </summary>
        private void EnableRuleButtons()
        {
            btnAddRule.Enabled = true;

            //if we have some selected items, then enable the ones that operate on a selection, otherwise
            //disable them.
            if (indexRulesGrid.SelectedItems.Count == 0)
            {
                btnEditRule.Enabled = false;
                btnRemoveRule.Enabled = false;
            }
            else
            {
                btnEditRule.Enabled = true;
                btnRemoveRule.Enabled = true;
            }
        }

        /// <summary>
        /// Test the database connection described.
        /// </summary>
        private void TestServerConnection(string sqlServer, string database, bool useIntegratedAuthentication,
                                          string userName, string password)
        {
            try
            {
                // The log entry records the server, the database and the authentication flag, but
                // not the user name or password.
                Log.Information("Log Message Search.Configuration Dialog", "Testing connection to SQL Server", "Server: {0}\r\nDatabase: {1}\r\nUseIntegratedAuth = {2}",
                                sqlServer,
                                database,
                                useIntegratedAuthentication);

                bool connectionSucceeded = Internal.SearchRepository.TestConnection(sqlServer,
                                                                                    database,
                                                                                    useIntegratedAuthentication,
                                                                                    userName,
                                                                                    password);

                if (connectionSucceeded)
                {
                    MessageBox.Show("The database connection information appears valid.", "Server Connection Test",
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                Log.ReportException(ex, "Log Message Search.Configuration Dialog", true, false);
            }
        }

        /// <summary>
        /// Recomputes local validity from scratch. Server and database are always required. User
        /// name and password are required only when Windows authentication is off; when it is on,
        /// their pink highlight is cleared instead. Example: server "db1", an empty database, and
        /// SQL authentication with both credentials filled gives serverIsValid false. The database
        /// box turns pink, Test is disabled, and UpdateValidState then disables OK.
        /// </summary>
        private void ValidateServer()
        {
            bool serverIsValid = true;

            //mandatory fields.
            ValidateRequiredField(txtServer, ref serverIsValid);
            ValidateRequiredField(txtDatabase, ref serverIsValid);
            
            //The test can't work without the User and password data filled out if the
            //machine running the addin is not a regular domain user.
            if (m_WorkingUserConfig.UseIntegratedAuthentication == true)
            {
                txtLocalUserName.BackColor = SystemColors.Window;
                txtLocalPassword.BackColor = SystemColors.Window;
            }
            else
            {
                ValidateRequiredField(txtLocalUserName, ref serverIsValid);
                ValidateRequiredField(txtLocalPassword, ref serverIsValid);
            }

            btnLocalTest.Enabled = serverIsValid;

            m_ServerIsValid = serverIsValid;
            UpdateValidState();
        }

        /// <summary>
        /// When the configuration reports no hub credentials, nothing is checked and the hub counts
        /// as valid. Otherwise the hub user name and password follow the same required-field rule
        /// as in ValidateServer.
        /// </summary>
        private void ValidateHubServer()
        {
            bool serverIsValid = true;

            //We validate that the credentials are specified if we need an IndexerUser (ie, for the Hub)
            if (m_WorkingConfiguration.HubCredentialsAvailable == true)
            {
                //The test can't work without the User and password data filled out if the
                //machine running the addin is not a regular domain user.
                if (m_WorkingHubConfig.UseIntegratedAuthentication == true)
                {
                    txtHubUserName.BackColor = SystemColors.Window;
                    txtHubPassword.BackColor = SystemColors.Window;
                }
                else
                {
                    ValidateRequiredField(txtHubUserName, ref serverIsValid);
                    ValidateRequiredField(txtHubPassword, ref serverIsValid);
                }
            }

            btnHubTest.Enabled = serverIsValid;

            m_HubIsValid = serverIsValid;
            UpdateValidState();
        }

        /// <summary>
        /// OK needs both flags. Each validator updates only its own flag and then calls this
        /// method, so the other side's last result carries over.
        /// </summary>
        private void UpdateValidState()
        {
            btnOK.Enabled = (m_ServerIsValid == true && m_HubIsValid == true);
        }

        /// <summary>
        /// The ref flag is only ever cleared and never set back to true, so a chain of calls leaves
        /// it false if any field was empty. Null or empty text paints the box pink; any other text
        /// resets the background.
        /// </summary>
        private void ValidateRequiredField(EditBox field, ref bool isValid)
        {
            if (string.IsNullOrEmpty(field.Text))
            {
                field.BackColor = ErrorFieldColor;
                isValid = false;
            }
            else
            {
                field.BackColor = SystemColors.Window;
            }
        }

        #endregion

        #region  Private properties

        /// <summary>
        /// Usable only while m_Context is set, which is from the start to the end of
        /// EditConfiguration.
        /// </summary>
        private Analyst.AddIn.ILog Log
        {
            get { return m_Context.Log; }
        }

        #endregion

        #region  Private Properties

        /// <summary>
        /// Background for required boxes left empty, applied by ValidateRequiredField.
        /// </summary>
        private readonly Color ErrorFieldColor = Color.LightPink;
        /// <summary>
        /// These five references are set at the start of EditConfiguration and nulled at its end.
        /// </summary>
        private IAddInContext m_Context;
        private IAddInConfiguration m_WorkingConfiguration;
        private CommonConfig m_WorkingCommonConfig;
        /// <summary>
        /// Stays null when the context has no server configured; the hub handlers check for that
        /// before writing.
        /// </summary>
        private HubConfig m_WorkingHubConfig;
        private UserConfig m_WorkingUserConfig;
        /// <summary>
        /// True only while OnShown fills the controls. Every change handler tests it and does
        /// nothing while it is set.
        /// </summary>
        private bool m_Loading = false;
        /// <summary>
        /// Both flags start false and are combined by UpdateValidState. OnShown forces m_HubIsValid
        /// to true when no server is configured.
        /// </summary>
        private bool m_ServerIsValid;
        private bool m_HubIsValid;
        
        #endregion

        #region IConfigurationEditor Members

        /// <summary>
        /// Utility method to display the editor based on an existing configuration, initialled (if null) with default values
        /// based on the current environment.
        /// </summary>
        /// <param name="initialConfiguration">If true, this is the initial configuration for this add-in and should prompt for the most critical data as a result.</param>
        public DialogResult EditConfiguration(IAddInContext context, IAddInConfiguration configuration, bool initialConfiguration)
        {
            m_Context = context;
            m_WorkingConfiguration = configuration;
            // Missing common and user sections are replaced with new defaults so the controls
            // always have objects to read. The hub section is handled separately below.
            m_WorkingCommonConfig = (CommonConfig)configuration.Common;
            if (m_WorkingCommonConfig == null)
            {
                m_WorkingCommonConfig = new CommonConfig();
            }

            //If we didn't have any index rules create an empty list - no rules means we index ALL sessions.
            if (m_WorkingCommonConfig.IndexRules == null)
            {
                m_WorkingCommonConfig.IndexRules = new IndexRulesList();
            }

            m_WorkingHubConfig = (HubConfig)configuration.Hub;

            //if the Hub is not configured in our environment, then we don't keep any configuration for it
            if (m_WorkingHubConfig == null && context.IsServerConfigured == true)
            {
                m_WorkingHubConfig = new HubConfig();
            }

            m_WorkingUserConfig = (UserConfig)configuration.User;
            if (m_WorkingUserConfig == null)
            {
                m_WorkingUserConfig = new UserConfig();
            }

            var controller = (LogMessageSearchController) context.Controller;

            //this is how we tell the user that we're going to need basic server info from them at first install.
            mainTabSheet.SelectedTab = initialConfiguration ? databaseConnectionTab : indexingOptionsTab;

            //now run the dialog, if we're successful we commit the changes
            DialogResult result = ShowDialog();

            if (result == DialogResult.OK)
            {
                // The working sections are assigned back only on OK, and the hub section only when
                // a server is configured, so a null hub config is never written. Credentials
                // differ: the text-change handlers pass them to the configuration object as the
                // user types, whatever the dialog result.
                configuration.Common = m_WorkingCommonConfig;
                configuration.User = m_WorkingUserConfig;

                if (context.IsServerConfigured == true)
                {
                    configuration.Hub = m_WorkingHubConfig;
                }
            }

            //and clean up
            m_Context = null;
            // The working references are dropped once the dialog has closed. The change handlers'
            // null checks then skip any event raised outside an edit.
            m_WorkingConfiguration = null;
            m_WorkingCommonConfig = null;
            m_WorkingHubConfig = null;
            m_WorkingUserConfig = null;

            return result;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Runs inside ShowDialog before OnShown, so both combo boxes already hold their true/false
        /// choices when OnShown sets SelectedValue.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Each combo box is bound to its own copy of one list of choices with DataSource, and the
            // true/false values are cast back to bool in the SelectedValueChanged handlers.
            var authenticationTypeChoices = new List<NameValuePair<bool>>(2);
            authenticationTypeChoices.Add(new NameValuePair<bool>("Windows Authentication", true));
            authenticationTypeChoices.Add(new NameValuePair<bool>("SQL User & Password", false));

            cboLocalAuthenticationType.DisplayMember = "Name";
            cboLocalAuthenticationType.ValueMember = "Value";
            cboLocalAuthenticationType.DataSource = authenticationTypeChoices;

            cboHubAuthenticationType.DisplayMember = "Name";
            cboHubAuthenticationType.ValueMember = "Value";
            cboHubAuthenticationType.DataSource = new List<NameValuePair<bool>>(authenticationTypeChoices);

            base.OnLoad(e);
        }

        /// <summary>
        /// Fills every control from the working objects. It then validates explicitly, because the
        /// suppressed handlers did not.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            //we set this so we can temporarily disable validation...
            m_Loading = true;

            try
            {  
                txtServer.Text = m_WorkingCommonConfig.SqlServer;
                txtDatabase.Text = m_WorkingCommonConfig.Database;

                string userName = null;
                string password = null;
                // The stored local credentials go into the boxes whichever authentication mode is
                // selected.
                m_WorkingConfiguration.GetUserCredentials("SearchRepository", out userName, out password);

                //This option isn't grayed out for the hub - it isn't used for saving in the DB in the hub - and we might need to test the connection to the DB with this info
                cboLocalAuthenticationType.SelectedValue = m_WorkingUserConfig.UseIntegratedAuthentication;
                txtLocalUserName.Text = userName;
                txtLocalPassword.Text = password;

            
                DisplayAutoIndexOption();
                // ValidateServer runs before the hub branch, so m_ServerIsValid is final when the
                // tab choice below reads it.
                ValidateServer();

            
                //fill out the Hub's credentials if necessary...
                if (m_Context.IsServerConfigured == true)
                {
                    // Without hub credentials the hub group is shown but disabled, and
                    // ValidateHubServer then treats the hub as valid.
                    if (m_WorkingConfiguration.HubCredentialsAvailable == true)
                    {
                        cboHubAuthenticationType.SelectedValue = m_WorkingHubConfig.UseIntegratedAuthentication;

                        // The two variables still hold the local user's credentials read above,
                        // so the hub values go into the same two variables before they reach the
                        // boxes.
                        m_WorkingConfiguration.GetHubCredentials("SearchRepository", out userName, out password);
                        txtHubUserName.Text = userName;
                        txtHubPassword.Text = password;

                        hubAccountInformation.Enabled = true;
                    }
                    else
                    {
                        hubAccountInformation.Enabled = false;
                    }

                    ValidateHubServer();

                    //Controls that should only be visible when the Hub Server is configured
                    hubAccountInformation.Visible = true;
                
                }
                else
                {
                    //Server not configured - don't NEED hub credentials...
                    m_HubIsValid = true;
                    hubAccountInformation.Visible = false;
                }

                //Yes, this double validation is correct - things were kinda cross-linked so things get woefully out of sync when validating them separately.
                UpdateValidState();

                //now check for the case where we should focus on the server configuration first - because otherwise we dump
                //the user out at a database I/O and they didn't get to enter the right target server.
                if (m_ServerIsValid == false)
                {
                    mainTabSheet.SelectedTab = databaseConnectionTab;
                }

                // Sets the rule buttons from the grid's selection once the rules are bound. The
                // finally block that follows clears m_Loading even if filling throws, so later
                // edits are not ignored.
                EnableRuleButtons();
            }
            finally
            {
                //and we're back
                m_Loading = false;
            }

            // The base call, which raises the Shown event, comes only after the controls are
            // filled and validated.
            base.OnShown(e);
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The click handlers only forward to the Action methods, which hold the logic.
        /// </summary>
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
            ActionAddRule();
        }

        private void btnEditRule_Click(object sender, EventArgs e)
        {
            ActionEditRule();
        }

        private void btnRemoveRule_Click(object sender, EventArgs e)
        {
            ActionRemoveRule();
        }

        /// <summary>
        /// Writes the user name together with the current password text under the SearchRepository
        /// key, then revalidates so the pink highlight and the OK button follow the new text.
        /// </summary>
        private void txtLocalUserName_TextChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingUserConfig != null && m_Loading == false)
            {
                m_WorkingConfiguration.SetUserCredentials("SearchRepository", txtLocalUserName.Text, txtLocalPassword.Text);

                //the ui control needs to be manually invalidated because the data has changed
                ValidateServer();
            }
        }

        /// <summary>
        /// An emptied password box still revalidates, which turns it pink and disables OK. The
        /// password passed earlier is not overwritten by this handler.
        /// </summary>
        private void txtLocalPassword_TextChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingUserConfig != null && m_Loading == false)
            {
                if (string.IsNullOrEmpty(txtLocalPassword.Text) == false) //note that we don't set "" as the password - because it really isn't valid at all.
                {
                    m_WorkingConfiguration.SetUserCredentials("SearchRepository", txtLocalUserName.Text, txtLocalPassword.Text);
                }

                //the ui control needs to be manually invalidated because the data has changed
                ValidateServer();
            }
        }
        
        /// <summary>
        /// Mirrors the local user name handler for the hub account, guarded by the hub section
        /// existing.
        /// </summary>
        private void txtHubUserName_TextChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingHubConfig != null && m_Loading == false)
            {
                m_WorkingConfiguration.SetHubCredentials("SearchRepository", txtHubUserName.Text, txtHubPassword.Text);

                //the ui control needs to be manually invalidated because the data has changed
                ValidateHubServer();
            }
        }

        /// <summary>
        /// Mirrors the local password handler for the hub account.
        /// </summary>
        private void txtHubPassword_TextChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingHubConfig != null && m_Loading == false)
            {
                if (string.IsNullOrEmpty(txtHubPassword.Text) == false) //note that we don't set "" as the password - because it really isn't valid at all.
                { 
                    m_WorkingConfiguration.SetHubCredentials("SearchRepository", txtHubUserName.Text, txtHubPassword.Text);
                }

                //the ui control needs to be manually invalidated because the data has changed
                ValidateHubServer();
            }
        }
        
        /// <summary>
        /// Double-clicking a record row edits that rule directly, without going through the
        /// selection.
        /// </summary>
        private void indexRulesGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                var rule = (IndexRule)e.Row.DataRow;
                ActionEditRule(rule);
            }
        }

        private void indexRulesGrid_SelectionChanged(object sender, EventArgs e)
        {
            EnableRuleButtons();
        }

        /// <summary>
        /// The cell keys Product, Application and Versions must match column keys in the designer
        /// layout. Example: a rule with blank Product and Versions shows "(Any)" in those two cells
        /// while Application keeps its text.
        /// </summary>
        private void indexRulesGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            //we're using designer setup to declare the columns, but dynamically talk to their
            //styles to add the masks and such that are unique to what we're displaying.
            if (e.Row.RowType != RowType.Record)
            {
                return;
            }

            GridEXCell cellProduct = e.Row.Cells["Product"];
            if (string.IsNullOrEmpty(cellProduct.Text))
            {
                cellProduct.Text = "(Any)";
            }

            GridEXCell cellApplication = e.Row.Cells["Application"];
            if (string.IsNullOrEmpty(cellApplication.Text))
            {
                cellApplication.Text = "(Any)";
            }

            GridEXCell cellVersion = e.Row.Cells["Versions"];
            if (string.IsNullOrEmpty(cellVersion.Text))
            {
                cellVersion.Text = "(Any)";
            }
        }

        /// <summary>
        /// The selected value is the bool from the bound NameValuePair, true for Windows
        /// Authentication. Validation runs before the credential boxes are enabled or disabled.
        /// </summary>
        private void cboLocalAuthenticationType_SelectedValueChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingUserConfig != null && m_Loading == false)
            {
                m_WorkingUserConfig.UseIntegratedAuthentication = (bool)cboLocalAuthenticationType.SelectedValue;
                ValidateServer();
                DisplayLocalCredentials();
            }
        }

        private void cboHubAuthenticationType_SelectedValueChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingHubConfig != null && m_Loading == false)
            {
                m_WorkingHubConfig.UseIntegratedAuthentication = (bool)cboHubAuthenticationType.SelectedValue;
                ValidateHubServer();
                DisplayHubCredentials();
            }
        }
   
        /// <summary>
        /// Both radio handlers store optAllAutoIndexing.Checked. Whichever button raises the event,
        /// IndexAllSessions is true exactly when "Index all sessions" is checked.
        /// </summary>
        private void optAllAutoIndexing_CheckedChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingCommonConfig != null && m_Loading == false)
            {
                m_WorkingCommonConfig.IndexAllSessions = optAllAutoIndexing.Checked;
            }
        }

        private void optRuleAutoIndexing_CheckedChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingCommonConfig != null && m_Loading == false)
            {
                m_WorkingCommonConfig.IndexAllSessions = optAllAutoIndexing.Checked;
            }
        }
        
        /// <summary>
        /// Empty text is stored as null, and any other text is stored trimmed: " db1 " becomes
        /// "db1" in the config while the box keeps the spaces.
        /// </summary>
        private void txtServer_TextChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingCommonConfig != null && m_Loading == false)
            {
                m_WorkingCommonConfig.SqlServer = string.IsNullOrEmpty(txtServer.Text) ? null : txtServer.Text.Trim();
                ValidateServer();
            }
        }

        /// <summary>
        /// Follows the same null-or-trimmed rule as the server box.
        /// </summary>
        private void txtDatabase_TextChanged(object sender, EventArgs e)
        {
            //if we aren't loading then transfer the values to the config object (and validate)
            if (m_WorkingCommonConfig != null && m_Loading == false)
            {
                m_WorkingCommonConfig.Database = string.IsNullOrEmpty(txtDatabase.Text) ? null : txtDatabase.Text.Trim();
                ValidateServer();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components = null;
        private TableLayoutPanel commandPanel;
        private Button btnCancel;
        private Button btnOK;
        private Label label3;
        private Label label4;
        private UIGroupBox dialogBackgroundPanel;
        private UITab mainTabSheet;
        private UITabPage indexingOptionsTab;
        private Panel indexingOptionsPanel;
        private UITabPage databaseConnectionTab;
        private Panel databaseConnectionPanel;
        private EditBox txtDatabase;
        private EditBox txtServer;
        private UIRadioButton optRuleAutoIndexing;
        private UIRadioButton optAllAutoIndexing;
        private UIGridEX indexRulesGrid;
        private Button btnAddRule;
        private Button btnRemoveRule;
        private Button btnEditRule;
        private GroupBox localAccountInformation;
        private UIComboBox cboLocalAuthenticationType;
        private Label label8;
        private Button btnLocalTest;
        private EditBox txtLocalPassword;
        private EditBox txtLocalUserName;
        private Label lblLocalPassword;
        private Label lblLocalUserName;
        private GroupBox hubAccountInformation;
        private UIComboBox cboHubAuthenticationType;
        private Label label9;
        private Button btnHubTest;
        private EditBox txtHubPassword;
        private EditBox txtHubUserName;
        private Label lblHubPassword;
        private Label lblHubUserName;
        private Label label1;

        /// <summary>
        /// Builds the control tree with layout suspended and hooks up every event handler used
        /// above. The grid's columns come from a layout string in the form's resources, not from
        /// code. The four-column command panel centres its two 80-pixel button columns between two
        /// 50% columns. btnOK and btnCancel carry the DialogResult values that end ShowDialog, and
        /// they are also the form's Accept and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            GridEXLayout indexRulesGrid_DesignTimeLayout = new GridEXLayout();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationDialog));
            this.commandPanel = new TableLayoutPanel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.label3 = new Label();
            this.label4 = new Label();
            this.dialogBackgroundPanel = new UIGroupBox();
            this.mainTabSheet = new UITab();
            this.indexingOptionsTab = new UITabPage();
            this.indexingOptionsPanel = new Panel();
            this.label1 = new Label();
            this.btnAddRule = new Button();
            this.btnRemoveRule = new Button();
            this.btnEditRule = new Button();
            this.indexRulesGrid = new UIGridEX();
            this.optRuleAutoIndexing = new UIRadioButton();
            this.optAllAutoIndexing = new UIRadioButton();
            this.databaseConnectionTab = new UITabPage();
            this.databaseConnectionPanel = new Panel();
            this.hubAccountInformation = new GroupBox();
            this.cboHubAuthenticationType = new UIComboBox();
            this.label9 = new Label();
            this.btnHubTest = new Button();
            this.txtHubPassword = new EditBox();
            this.txtHubUserName = new EditBox();
            this.lblHubPassword = new Label();
            this.lblHubUserName = new Label();
            this.localAccountInformation = new GroupBox();
            this.cboLocalAuthenticationType = new UIComboBox();
            this.label8 = new Label();
            this.btnLocalTest = new Button();
            this.txtLocalPassword = new EditBox();
            this.txtLocalUserName = new EditBox();
            this.lblLocalPassword = new Label();
            this.lblLocalUserName = new Label();
            this.txtDatabase = new EditBox();
            this.txtServer = new EditBox();
            this.commandPanel.SuspendLayout();
            ((ISupportInitialize)(this.dialogBackgroundPanel)).BeginInit();
            this.dialogBackgroundPanel.SuspendLayout();
            ((ISupportInitialize)(this.mainTabSheet)).BeginInit();
            this.mainTabSheet.SuspendLayout();
            this.indexingOptionsTab.SuspendLayout();
            this.indexingOptionsPanel.SuspendLayout();
            ((ISupportInitialize)(this.indexRulesGrid)).BeginInit();
            this.databaseConnectionTab.SuspendLayout();
            this.databaseConnectionPanel.SuspendLayout();
            this.hubAccountInformation.SuspendLayout();
            this.localAccountInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // commandPanel
            // 
            this.commandPanel.BackColor = Color.Transparent;
            this.commandPanel.ColumnCount = 4;
            this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.commandPanel.Controls.Add(this.btnCancel, 2, 0);
            this.commandPanel.Controls.Add(this.btnOK, 1, 0);
            this.commandPanel.Dock = DockStyle.Bottom;
            this.commandPanel.Location = new Point(0, 432);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.RowCount = 1;
            this.commandPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.commandPanel.Size = new Size(494, 40);
            this.commandPanel.TabIndex = 7;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(250, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(74, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(170, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(74, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0, 4);
            this.label3.Margin = new Padding(12, 0, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "SQL Server:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0, 33);
            this.label4.Margin = new Padding(12, 0, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(56, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Database:";
            // 
            // dialogBackgroundPanel
            // 
            this.dialogBackgroundPanel.Controls.Add(this.commandPanel);
            this.dialogBackgroundPanel.Controls.Add(this.mainTabSheet);
            this.dialogBackgroundPanel.Dock = DockStyle.Fill;
            this.dialogBackgroundPanel.FormatStyle.BackColor = Color.White;
            this.dialogBackgroundPanel.FormatStyle.BackColorGradient = Color.LightSteelBlue;
            this.dialogBackgroundPanel.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            this.dialogBackgroundPanel.FrameStyle = FrameStyle.None;
            this.dialogBackgroundPanel.Location = new Point(0, 0);
            this.dialogBackgroundPanel.Name = "dialogBackgroundPanel";
            this.dialogBackgroundPanel.Size = new Size(494, 472);
            this.dialogBackgroundPanel.TabIndex = 9;
            this.dialogBackgroundPanel.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            // 
            // mainTabSheet
            // 
            this.mainTabSheet.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mainTabSheet.BackColor = Color.Transparent;
            this.mainTabSheet.Location = new Point(12, 12);
            this.mainTabSheet.Margin = new Padding(12);
            this.mainTabSheet.Name = "mainTabSheet";
            this.mainTabSheet.Size = new Size(470, 402);
            this.mainTabSheet.TabIndex = 0;
            this.mainTabSheet.TabPages.AddRange(new UITabPage[] {
            this.indexingOptionsTab,
            this.databaseConnectionTab});
            // 
            // indexingOptionsTab
            // 
            this.indexingOptionsTab.Controls.Add(this.indexingOptionsPanel);
            this.indexingOptionsTab.Key = "indexingOptions";
            this.indexingOptionsTab.Location = new Point(1, 21);
            this.indexingOptionsTab.Name = "indexingOptionsTab";
            this.indexingOptionsTab.Size = new Size(466, 378);
            this.indexingOptionsTab.TabStop = true;
            this.indexingOptionsTab.Text = "Indexing Options";
            // 
            // indexingOptionsPanel
            // 
            this.indexingOptionsPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.indexingOptionsPanel.BackColor = Color.Transparent;
            this.indexingOptionsPanel.Controls.Add(this.label1);
            this.indexingOptionsPanel.Controls.Add(this.btnAddRule);
            this.indexingOptionsPanel.Controls.Add(this.btnRemoveRule);
            this.indexingOptionsPanel.Controls.Add(this.btnEditRule);
            this.indexingOptionsPanel.Controls.Add(this.indexRulesGrid);
            this.indexingOptionsPanel.Controls.Add(this.optRuleAutoIndexing);
            this.indexingOptionsPanel.Controls.Add(this.optAllAutoIndexing);
            this.indexingOptionsPanel.Location = new Point(12, 12);
            this.indexingOptionsPanel.Margin = new Padding(12);
            this.indexingOptionsPanel.Name = "indexingOptionsPanel";
            this.indexingOptionsPanel.Size = new Size(442, 354);
            this.indexingOptionsPanel.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0, 4);
            this.label1.Name = "label1";
            this.label1.Size = new Size(328, 13);
            this.label1.TabIndex = 26;
            this.label1.Text = "Automatic indexing of log messages is performed on the Hub Server.";
            // 
            // btnAddRule
            // 
            this.btnAddRule.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnAddRule.FlatStyle = FlatStyle.System;
            this.btnAddRule.Location = new Point(194, 48);
            this.btnAddRule.Name = "btnAddRule";
            this.btnAddRule.Size = new Size(74, 25);
            this.btnAddRule.TabIndex = 24;
            this.btnAddRule.Text = "New";
            this.btnAddRule.Click += new EventHandler(this.btnAddRule_Click);
            // 
            // btnRemoveRule
            // 
            this.btnRemoveRule.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnRemoveRule.FlatStyle = FlatStyle.System;
            this.btnRemoveRule.Location = new Point(368, 48);
            this.btnRemoveRule.Name = "btnRemoveRule";
            this.btnRemoveRule.Size = new Size(74, 25);
            this.btnRemoveRule.TabIndex = 23;
            this.btnRemoveRule.Text = "Remove";
            this.btnRemoveRule.Click += new EventHandler(this.btnRemoveRule_Click);
            // 
            // btnEditRule
            // 
            this.btnEditRule.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnEditRule.FlatStyle = FlatStyle.System;
            this.btnEditRule.Location = new Point(274, 48);
            this.btnEditRule.Name = "btnEditRule";
            this.btnEditRule.Size = new Size(74, 25);
            this.btnEditRule.TabIndex = 25;
            this.btnEditRule.Text = "Edit";
            this.btnEditRule.Click += new EventHandler(this.btnEditRule_Click);
            // 
            // indexRulesGrid
            // 
            this.indexRulesGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.indexRulesGrid.BackgroundColorFiltered = Color.Cornsilk;
            this.indexRulesGrid.BackgroundColorUnfiltered = SystemColors.Window;
            this.indexRulesGrid.CellToolTip = CellToolTip.TruncatedText;
            this.indexRulesGrid.ColumnAutoResize = true;
            this.indexRulesGrid.ColumnAutoResizeMinWidth = 350;
            indexRulesGrid_DesignTimeLayout.LayoutString = resources.GetString("indexRulesGrid_DesignTimeLayout.LayoutString");
            this.indexRulesGrid.DesignTimeLayout = indexRulesGrid_DesignTimeLayout;
            this.indexRulesGrid.GridLines = GridLines.None;
            this.indexRulesGrid.GroupByBoxVisible = false;
            this.indexRulesGrid.Location = new Point(20, 75);
            this.indexRulesGrid.Name = "indexRulesGrid";
            this.indexRulesGrid.Size = new Size(422, 279);
            this.indexRulesGrid.TabIndex = 15;
            this.indexRulesGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.indexRulesGrid.RowDoubleClick += new RowActionEventHandler(this.indexRulesGrid_RowDoubleClick);
            this.indexRulesGrid.FormattingRow += new RowLoadEventHandler(this.indexRulesGrid_FormattingRow);
            this.indexRulesGrid.SelectionChanged += new EventHandler(this.indexRulesGrid_SelectionChanged);
            // 
            // optRuleAutoIndexing
            // 
            this.optRuleAutoIndexing.Location = new Point(3, 51);
            this.optRuleAutoIndexing.Name = "optRuleAutoIndexing";
            this.optRuleAutoIndexing.Size = new Size(185, 18);
            this.optRuleAutoIndexing.TabIndex = 14;
            this.optRuleAutoIndexing.Text = "Index only sessions matching:";
            this.optRuleAutoIndexing.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.optRuleAutoIndexing.CheckedChanged += new EventHandler(this.optRuleAutoIndexing_CheckedChanged);
            // 
            // optAllAutoIndexing
            // 
            this.optAllAutoIndexing.Location = new Point(3, 23);
            this.optAllAutoIndexing.Name = "optAllAutoIndexing";
            this.optAllAutoIndexing.Size = new Size(166, 18);
            this.optAllAutoIndexing.TabIndex = 13;
            this.optAllAutoIndexing.Text = "Index all sessions";
            this.optAllAutoIndexing.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.optAllAutoIndexing.CheckedChanged += new EventHandler(this.optAllAutoIndexing_CheckedChanged);
            // 
            // databaseConnectionTab
            // 
            this.databaseConnectionTab.Controls.Add(this.databaseConnectionPanel);
            this.databaseConnectionTab.Key = "databaseConnection";
            this.databaseConnectionTab.Location = new Point(1, 21);
            this.databaseConnectionTab.Name = "databaseConnectionTab";
            this.databaseConnectionTab.Size = new Size(466, 378);
            this.databaseConnectionTab.TabStop = true;
            this.databaseConnectionTab.Text = "Database Connection";
            // 
            // databaseConnectionPanel
            // 
            this.databaseConnectionPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.databaseConnectionPanel.BackColor = Color.Transparent;
            this.databaseConnectionPanel.Controls.Add(this.hubAccountInformation);
            this.databaseConnectionPanel.Controls.Add(this.localAccountInformation);
            this.databaseConnectionPanel.Controls.Add(this.txtDatabase);
            this.databaseConnectionPanel.Controls.Add(this.txtServer);
            this.databaseConnectionPanel.Controls.Add(this.label4);
            this.databaseConnectionPanel.Controls.Add(this.label3);
            this.databaseConnectionPanel.Location = new Point(12, 12);
            this.databaseConnectionPanel.Margin = new Padding(12);
            this.databaseConnectionPanel.Name = "databaseConnectionPanel";
            this.databaseConnectionPanel.Size = new Size(442, 354);
            this.databaseConnectionPanel.TabIndex = 0;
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
            this.hubAccountInformation.Location = new Point(73, 213);
            this.hubAccountInformation.Name = "hubAccountInformation";
            this.hubAccountInformation.Size = new Size(332, 141);
            this.hubAccountInformation.TabIndex = 15;
            this.hubAccountInformation.TabStop = false;
            this.hubAccountInformation.Text = "Account to use on the Hub";
            // 
            // cboHubAuthenticationType
            // 
            this.cboHubAuthenticationType.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.cboHubAuthenticationType.ComboStyle = ComboStyle.DropDownList;
            this.cboHubAuthenticationType.Location = new Point(100, 27);
            this.cboHubAuthenticationType.Name = "cboHubAuthenticationType";
            this.cboHubAuthenticationType.Size = new Size(215, 20);
            this.cboHubAuthenticationType.TabIndex = 8;
            this.cboHubAuthenticationType.Text = "uiComboBox1";
            this.cboHubAuthenticationType.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.cboHubAuthenticationType.SelectedValueChanged += new EventHandler(this.cboHubAuthenticationType_SelectedValueChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(7, 31);
            this.label9.Name = "label9";
            this.label9.Size = new Size(78, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "Authentication:";
            // 
            // btnHubTest
            // 
            this.btnHubTest.Location = new Point(100, 105);
            this.btnHubTest.Name = "btnHubTest";
            this.btnHubTest.Size = new Size(74, 25);
            this.btnHubTest.TabIndex = 4;
            this.btnHubTest.Text = "Test";
            this.btnHubTest.UseVisualStyleBackColor = true;
            this.btnHubTest.Click += new EventHandler(this.btnHubTest_Click);
            // 
            // txtHubPassword
            // 
            this.txtHubPassword.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.txtHubPassword.Location = new Point(100, 79);
            this.txtHubPassword.Name = "txtHubPassword";
            this.txtHubPassword.Size = new Size(215, 20);
            this.txtHubPassword.TabIndex = 3;
            this.txtHubPassword.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.txtHubPassword.TextChanged += new EventHandler(this.txtHubPassword_TextChanged);
            // 
            // txtHubUserName
            // 
            this.txtHubUserName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.txtHubUserName.Location = new Point(100, 53);
            this.txtHubUserName.Name = "txtHubUserName";
            this.txtHubUserName.Size = new Size(215, 20);
            this.txtHubUserName.TabIndex = 2;
            this.txtHubUserName.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.txtHubUserName.TextChanged += new EventHandler(this.txtHubUserName_TextChanged);
            // 
            // lblHubPassword
            // 
            this.lblHubPassword.AutoSize = true;
            this.lblHubPassword.Location = new Point(7, 83);
            this.lblHubPassword.Name = "lblHubPassword";
            this.lblHubPassword.Size = new Size(56, 13);
            this.lblHubPassword.TabIndex = 1;
            this.lblHubPassword.Text = "Password:";
            // 
            // lblHubUserName
            // 
            this.lblHubUserName.AutoSize = true;
            this.lblHubUserName.Location = new Point(7, 57);
            this.lblHubUserName.Name = "lblHubUserName";
            this.lblHubUserName.Size = new Size(63, 13);
            this.lblHubUserName.TabIndex = 0;
            this.lblHubUserName.Text = "User Name:";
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
            this.localAccountInformation.Location = new Point(73, 64);
            this.localAccountInformation.Name = "localAccountInformation";
            this.localAccountInformation.Size = new Size(332, 143);
            this.localAccountInformation.TabIndex = 14;
            this.localAccountInformation.TabStop = false;
            this.localAccountInformation.Text = "Your Account";
            // 
            // cboLocalAuthenticationType
            // 
            this.cboLocalAuthenticationType.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.cboLocalAuthenticationType.ComboStyle = ComboStyle.DropDownList;
            this.cboLocalAuthenticationType.Location = new Point(100, 27);
            this.cboLocalAuthenticationType.Name = "cboLocalAuthenticationType";
            this.cboLocalAuthenticationType.Size = new Size(215, 20);
            this.cboLocalAuthenticationType.TabIndex = 6;
            this.cboLocalAuthenticationType.Text = "uiComboBox1";
            this.cboLocalAuthenticationType.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.cboLocalAuthenticationType.SelectedValueChanged += new EventHandler(this.cboLocalAuthenticationType_SelectedValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(7, 31);
            this.label8.Name = "label8";
            this.label8.Size = new Size(78, 13);
            this.label8.TabIndex = 5;
            this.label8.Text = "Authentication:";
            // 
            // btnLocalTest
            // 
            this.btnLocalTest.FlatStyle = FlatStyle.System;
            this.btnLocalTest.Location = new Point(100, 105);
            this.btnLocalTest.Name = "btnLocalTest";
            this.btnLocalTest.Size = new Size(74, 25);
            this.btnLocalTest.TabIndex = 4;
            this.btnLocalTest.Text = "Test";
            this.btnLocalTest.Click += new EventHandler(this.btnLocalTest_Click);
            // 
            // txtLocalPassword
            // 
            this.txtLocalPassword.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.txtLocalPassword.Location = new Point(100, 79);
            this.txtLocalPassword.Name = "txtLocalPassword";
            this.txtLocalPassword.Size = new Size(215, 20);
            this.txtLocalPassword.TabIndex = 3;
            this.txtLocalPassword.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.txtLocalPassword.TextChanged += new EventHandler(this.txtLocalPassword_TextChanged);
            // 
            // txtLocalUserName
            // 
            this.txtLocalUserName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.txtLocalUserName.Location = new Point(100, 53);
            this.txtLocalUserName.Name = "txtLocalUserName";
            this.txtLocalUserName.Size = new Size(215, 20);
            this.txtLocalUserName.TabIndex = 2;
            this.txtLocalUserName.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.txtLocalUserName.TextChanged += new EventHandler(this.txtLocalUserName_TextChanged);
            // 
            // lblLocalPassword
            // 
            this.lblLocalPassword.AutoSize = true;
            this.lblLocalPassword.Location = new Point(7, 83);
            this.lblLocalPassword.Name = "lblLocalPassword";
            this.lblLocalPassword.Size = new Size(56, 13);
            this.lblLocalPassword.TabIndex = 1;
            this.lblLocalPassword.Text = "Password:";
            // 
            // lblLocalUserName
            // 
            this.lblLocalUserName.AutoSize = true;
            this.lblLocalUserName.Location = new Point(7, 57);
            this.lblLocalUserName.Name = "lblLocalUserName";
            this.lblLocalUserName.Size = new Size(63, 13);
            this.lblLocalUserName.TabIndex = 0;
            this.lblLocalUserName.Text = "User Name:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.txtDatabase.Location = new Point(73, 29);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new Size(369, 20);
            this.txtDatabase.TabIndex = 10;
            this.txtDatabase.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.txtDatabase.TextChanged += new EventHandler(this.txtDatabase_TextChanged);
            // 
            // txtServer
            // 
            this.txtServer.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.txtServer.Location = new Point(73, 0);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(369, 20);
            this.txtServer.TabIndex = 9;
            this.txtServer.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.txtServer.TextChanged += new EventHandler(this.txtServer_TextChanged);
            // 
            // ConfigurationDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(494, 472);
            this.Controls.Add(this.dialogBackgroundPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimumSize = new Size(500, 500);
            this.Name = "ConfigurationDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Log Message Search Add-In Configuration";
            this.commandPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.dialogBackgroundPanel)).EndInit();
            this.dialogBackgroundPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.mainTabSheet)).EndInit();
            this.mainTabSheet.ResumeLayout(false);
            this.indexingOptionsTab.ResumeLayout(false);
            this.indexingOptionsPanel.ResumeLayout(false);
            this.indexingOptionsPanel.PerformLayout();
            ((ISupportInitialize)(this.indexRulesGrid)).EndInit();
            this.databaseConnectionTab.ResumeLayout(false);
            this.databaseConnectionPanel.ResumeLayout(false);
            this.databaseConnectionPanel.PerformLayout();
            this.hubAccountInformation.ResumeLayout(false);
            this.hubAccountInformation.PerformLayout();
            this.localAccountInformation.ResumeLayout(false);
            this.localAccountInformation.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
