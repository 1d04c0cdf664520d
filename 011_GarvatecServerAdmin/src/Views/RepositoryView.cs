using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Garvatec.Server.Data;
using Garvatec.Monitor;
using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Server.Admin.Views
{
    /// <summary>
    /// Base view for managing and interacting with Loupe Server services
    /// </summary>
    public class RepositoryView : XtraUserControl, IUIView
    {
        private ServerContext m_Context;
        private CentralRepository m_Repository;

        private IContainer components;
        private Panel connectionPasswordPanel;
        private SimpleButton btnChangePassword;
        private TextEdit txtHubPasswordConfirm;
        private Label label8;
        private TextEdit txtHubPasswordNew;
        private Label label7;
        private Label label6;
        private Label label4;
        private Panel panel1;
        private Label label3;
        private Label label2;
        private Label label1;
        private LookUpEdit cboDefaultTimeZone;
        private SimpleButton btnTimeZoneSave;

        /// <summary>
        /// The standard top-level view class for Loupe Server
        /// </summary>
        public RepositoryView()
        {
            InitializeComponent();

            //proper UI fonts
            FormTools.ApplyOSFont(this);

            // Runs after InitializeComponent, so the combo and buttons exist. It leaves both
            // disabled until Initialize supplies a repository.
            InitializeViewTimeReferenceCombo();
        }

        #region Public events and properties

        /// <summary>
        /// Exposes the command manager of this form for use by any parent forms so they can build a shared UI.
        /// </summary>
        public UICommandManager CommandManager { get; private set; }

        /// <summary>
        /// Occurs when the view has been closed and should be removed from the UI.
        /// </summary>
        public event EventHandler ViewClosed;
        /// <summary>
        /// Occurs when the view is closing so that cancel actions can be acted upon.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;
        /// <summary>
        /// Refreshes the display, typically triggered by changing or clearing the active repository, but can be used
        /// to force a refresh at any other time as well.
        /// </summary>
        public void RefreshData()
        {
            //nothing to do.
        }

        /// <summary>
        /// Shuts down the view, allowing it to be closed cleanly.  Called before ViewClosed by the user, or externally.
        /// </summary>
        /// <param name="closeReason">The reason why this view is being closed.</param>
        /// <returns>True if the view can be closed.  Views can refuse to close if it is not possible right now, or the user does not want it to close (such as in response to a cancel confirmation.)</returns>
        public bool Close(CloseReason closeReason)
        {
            //nothing to do.  We're fine with closing.
            return true;
        }
        #endregion

        /// <summary>
        /// Initializes the view with the server context and the repository to display
        /// </summary>
        /// <param name="context"></param>
        /// <param name="repository"></param>
        public void Initialize(ServerContext context, CentralRepository repository)
        {
            // Replaces any earlier repository, then refreshes the fields. If the repository is
            // null, the controls keep whatever state they had before.
            m_Context = context;
            m_Repository = repository;

            DisplayRepository();
        }

        /// <summary>
        /// Raises the ViewClosed event
        /// </summary>
        protected virtual void OnViewClosed()
        {
            // Copies the handler to a local so that a subscriber removed between the null check
            // and the call cannot cause a null reference.
            EventHandler handler = ViewClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the ViewClosing event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnViewClosing(FormClosingEventArgs e)
        {
            FormClosingEventHandler handler = ViewClosing;
            if (handler != null)
            {
                handler(this, e);
            }
        }       

        #region Private methods

        /// <summary>
        /// Does nothing without a repository. It clears both boxes after the secret is set, which
        /// fires ValidateHubPassword through EditValueChanged and disables the Change button again.
        /// If SetSharedSecret throws, the boxes keep their text.
        /// </summary>
        private void ActionChangePassword()
        {
            if (null != m_Repository)
            {
                using (new WaitCursorManager(this)) //next is slow. Show spinning cursor.
                {
                    // The new box's text is sent as typed. The only checks are the ones in
                    // ValidateHubPassword, which require it to be non-empty and equal to the
                    // confirm box.
                    m_Repository.SetSharedSecret(txtHubPasswordNew.Text);
                    txtHubPasswordNew.Text = null;
                    txtHubPasswordConfirm.Text = null;
                }
            }
        }

        private void ActionChangeTimeZone()
        {
            if (null != m_Repository)
            {
                using(WaitCursorManager waitManager = new WaitCursorManager(this)) //next is slow. Show spinning cursor.
                {
                    CentralRepositorySettings repositorySettings = m_Repository.GetRepositorySettings();

                    // EditValue holds the selected zone's Id because ValueMember is "Id". It is
                    // null if nothing is selected, and the cast passes that null through.
                    repositorySettings.DefaultTimeZoneCode = (string)cboDefaultTimeZone.EditValue;

                    // Saves under the current session's user name. This reads the settings again
                    // and overwrites the time zone setting.
                    repositorySettings.Save(Log.SessionSummary.FullyQualifiedUserName);
                }
            }
        }


        /// <summary>
        /// Populate all of the fields from the active server
        /// </summary>
        private void DisplayRepository()
        {
            if (null != m_Repository)
            {
                //parameters

                txtHubPasswordNew.Text = string.Empty;
                txtHubPasswordConfirm.Text = string.Empty;
                // Clearing both boxes already fires the change handlers. Calling this again makes
                // the Change button disabled whatever the event order.
                ValidateHubPassword();

                // The stored code picks the matching entry among the system zones by Id. A code
                // that is not in the list shows no selection.
                cboDefaultTimeZone.EditValue = m_Repository.GetRepositorySettings().DefaultTimeZoneCode;
                cboDefaultTimeZone.Enabled = true;
                // Validation just turned this button off because both boxes are empty, so it
                // stays off until a matching password is typed.
                btnChangePassword.Enabled = false;
            }
        }
        
        /// <summary>
        /// Uses the full, unsorted system list so selection is by Id and does not depend on the
        /// list's order.
        /// </summary>
        private void InitializeViewTimeReferenceCombo()
        {
            //populate the time zone selector

            //we get all time zones, not a filtered/sorted list.  
            //This allows us to operate the same irrespective of the combobox sorting.
            System.Collections.ObjectModel.ReadOnlyCollection<TimeZoneInfo> timeZones = TimeZoneInfo.GetSystemTimeZones();

            cboDefaultTimeZone.Properties.DataSource = timeZones;
            
            cboDefaultTimeZone.Enabled = false;
            btnChangePassword.Enabled = false;
        }

        /// <summary>
        /// Enables Change only when both boxes are non-empty and equal by ordinal comparison. Only
        /// the confirm box is turned red, and only on a mismatch. Emptying the new box resets both
        /// colours. Emptying only the confirm box leaves its colour as it was.
        /// </summary>
        private void ValidateHubPassword()
        {
            bool isValid = true; //assume this is valid - prove that it isn't.

            // For example, "abc" and "abd" give red and a disabled button. "abc" and "abc" give
            // the normal colour and an enabled button.
            if (string.IsNullOrEmpty(txtHubPasswordNew.Text))
            {
                isValid = false;

                //also remove the background highlight in case that's no longer true - first character in the password disables it again
                txtHubPasswordNew.BackColor = System.Drawing.SystemColors.Window;
                txtHubPasswordConfirm.BackColor = System.Drawing.SystemColors.Window;
            }
            else if (string.IsNullOrEmpty(txtHubPasswordConfirm.Text))
            {
                isValid = false;
            }
            else if (txtHubPasswordNew.Text != txtHubPasswordConfirm.Text)
            {
                isValid = false;

                txtHubPasswordConfirm.BackColor = MainWindow.InvalidDataColor; //this turns it red. White/blue again happens when they become equal.
            }
            else
            {
                txtHubPasswordConfirm.BackColor = System.Drawing.SystemColors.Window;
            }

            //update the button to be disabled if the passwords aren't valid.
            btnChangePassword.Enabled = isValid;
        }
        #endregion

        #region Event handlers
        private void btnChangePassword_Click(object sender, EventArgs e)
        {
            ActionChangePassword();
        }

        private void btnTimeZoneSave_Click(object sender, EventArgs e)
        {
            ActionChangeTimeZone();
        }

        /// <summary>
        /// Changing the selection saves nothing; only the Save button writes the time zone.
        /// </summary>
        private void cboDefaultTimeZone_EditValueChanged(object sender, EventArgs e)
        {
        }

        private void txtHubPasswordNew_TextChanged(object sender, EventArgs e)
        {
            ValidateHubPassword();
        }

        private void txtHubPasswordConfirm_TextChanged(object sender, EventArgs e)
        {
            ValidateHubPassword();
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.connectionPasswordPanel = new Panel();
            this.btnChangePassword = new SimpleButton();
            this.txtHubPasswordConfirm = new TextEdit();
            this.label8 = new Label();
            this.txtHubPasswordNew = new TextEdit();
            this.label7 = new Label();
            this.label6 = new Label();
            this.label4 = new Label();
            this.panel1 = new Panel();
            this.btnTimeZoneSave = new SimpleButton();
            this.cboDefaultTimeZone = new LookUpEdit();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.connectionPasswordPanel.SuspendLayout();
            ((ISupportInitialize)(this.txtHubPasswordConfirm.Properties)).BeginInit();
            ((ISupportInitialize)(this.txtHubPasswordNew.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.cboDefaultTimeZone.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // connectionPasswordPanel
            // 
            this.connectionPasswordPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.connectionPasswordPanel.BackColor = Color.Transparent;
            this.connectionPasswordPanel.Controls.Add(this.btnChangePassword);
            this.connectionPasswordPanel.Controls.Add(this.txtHubPasswordConfirm);
            this.connectionPasswordPanel.Controls.Add(this.label8);
            this.connectionPasswordPanel.Controls.Add(this.txtHubPasswordNew);
            this.connectionPasswordPanel.Controls.Add(this.label7);
            this.connectionPasswordPanel.Controls.Add(this.label6);
            this.connectionPasswordPanel.Controls.Add(this.label4);
            this.connectionPasswordPanel.Location = new Point(3, 3);
            this.connectionPasswordPanel.Margin = new Padding(0, 0, 0, 3);
            this.connectionPasswordPanel.MinimumSize = new Size(300, 135);
            this.connectionPasswordPanel.Name = "connectionPasswordPanel";
            this.connectionPasswordPanel.Size = new Size(613, 135);
            this.connectionPasswordPanel.TabIndex = 0;
            // 
            // btnChangePassword
            // 
            this.btnChangePassword.Location = new Point(117, 109);
            this.btnChangePassword.Name = "btnChangePassword";
            this.btnChangePassword.Size = new Size(75, 23);
            this.btnChangePassword.TabIndex = 31;
            this.btnChangePassword.Text = "Change";
            this.btnChangePassword.Click += new EventHandler(this.btnChangePassword_Click);
            // 
            // txtHubPasswordConfirm
            // 
            this.txtHubPasswordConfirm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtHubPasswordConfirm.Location = new Point(117, 79);
            this.txtHubPasswordConfirm.Name = "txtHubPasswordConfirm";
            this.txtHubPasswordConfirm.Properties.UseSystemPasswordChar = true;
            this.txtHubPasswordConfirm.Size = new Size(490, 20);
            this.txtHubPasswordConfirm.TabIndex = 30;
            this.txtHubPasswordConfirm.EditValueChanged += new EventHandler(this.txtHubPasswordConfirm_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(15, 82);
            this.label8.Name = "label8";
            this.label8.Size = new Size(97, 13);
            this.label8.TabIndex = 29;
            this.label8.Text = "Confirm Password:";
            // 
            // txtHubPasswordNew
            // 
            this.txtHubPasswordNew.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtHubPasswordNew.Location = new Point(117, 53);
            this.txtHubPasswordNew.Name = "txtHubPasswordNew";
            this.txtHubPasswordNew.Properties.UseSystemPasswordChar = true;
            this.txtHubPasswordNew.Size = new Size(490, 20);
            this.txtHubPasswordNew.TabIndex = 28;
            this.txtHubPasswordNew.EditValueChanged += new EventHandler(this.txtHubPasswordNew_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(15, 56);
            this.label7.Name = "label7";
            this.label7.Size = new Size(81, 13);
            this.label7.TabIndex = 27;
            this.label7.Text = "New Password:";
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label6.Location = new Point(0, 23);
            this.label6.Name = "label6";
            this.label6.Size = new Size(607, 28);
            this.label6.TabIndex = 26;
            this.label6.Text = "This password is used to establish new relationships between Loupe Desktop and this server";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(0, 0);
            this.label4.Margin = new Padding(0, 15, 0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(143, 20);
            this.label4.TabIndex = 25;
            this.label4.Text = "Server Password";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnTimeZoneSave);
            this.panel1.Controls.Add(this.cboDefaultTimeZone);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new Point(3, 150);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(612, 107);
            this.panel1.TabIndex = 1;
            // 
            // btnTimeZoneSave
            // 
            this.btnTimeZoneSave.Location = new Point(114, 81);
            this.btnTimeZoneSave.Name = "btnTimeZoneSave";
            this.btnTimeZoneSave.Size = new Size(75, 23);
            this.btnTimeZoneSave.TabIndex = 44;
            this.btnTimeZoneSave.Text = "Save";
            this.btnTimeZoneSave.Click += new EventHandler(this.btnTimeZoneSave_Click);
            // 
            // cboDefaultTimeZone
            // 
            this.cboDefaultTimeZone.Location = new Point(114, 55);
            this.cboDefaultTimeZone.Name = "cboDefaultTimeZone";
            this.cboDefaultTimeZone.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.cboDefaultTimeZone.Properties.Columns.AddRange(new LookUpColumnInfo[] {
                new LookUpColumnInfo("Id", "Standard Name", 20, FormatType.None, "", false, HorzAlignment.Default),
                new LookUpColumnInfo("DisplayName", "Time Zone")});
            this.cboDefaultTimeZone.Properties.DisplayMember = "DisplayName";
            this.cboDefaultTimeZone.Properties.ShowFooter = false;
            this.cboDefaultTimeZone.Properties.ShowHeader = false;
            this.cboDefaultTimeZone.Properties.ShowLines = false;
            this.cboDefaultTimeZone.Properties.ValueMember = "Id";
            this.cboDefaultTimeZone.Size = new Size(311, 20);
            this.cboDefaultTimeZone.TabIndex = 34;
            this.cboDefaultTimeZone.EditValueChanged += new EventHandler(this.cboDefaultTimeZone_EditValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 58);
            this.label3.Name = "label3";
            this.label3.Size = new Size(60, 13);
            this.label3.TabIndex = 33;
            this.label3.Text = "Time Zone:";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.Location = new Point(1, 20);
            this.label2.Name = "label2";
            this.label2.Size = new Size(610, 28);
            this.label2.TabIndex = 32;
            this.label2.Text = "The server default time zone is used for calculating shared metrics and displaying all event dates.  Users can choose a different time zone to view event information.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(0, 0);
            this.label1.Margin = new Padding(0, 15, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(93, 20);
            this.label1.TabIndex = 26;
            this.label1.Text = "Time Zone";
            // 
            // RepositoryView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.connectionPasswordPanel);
            this.Name = "RepositoryView";
            this.Size = new Size(616, 721);
            this.connectionPasswordPanel.ResumeLayout(false);
            this.connectionPasswordPanel.PerformLayout();
            ((ISupportInitialize)(this.txtHubPasswordConfirm.Properties)).EndInit();
            ((ISupportInitialize)(this.txtHubPasswordNew.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.cboDefaultTimeZone.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
