/*
 * Adds or edits a repository user in two stores: the membership provider holds the account and
 * password, and the repository's UserProfile entity holds the caption, address and type.
 * Initialize must run first because it binds the user type list that SelectUserType reads. AddUser
 * and EditUser set the mode and fields, and UpdateValid keeps OK enabled only while the entries
 * agree. btnOK_Click runs ActionSave and closes the dialog only when it succeeds; a new user's
 * stored profile comes back through AddUser's out parameter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.Security;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Security;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Controls
{
    /// <summary>
    /// Adds a repository user or edits one: name, caption, e-mail address, user type and password.
    /// </summary>
    public class UserProfileEditorDialog : XtraForm
    {
        private CentralRepository m_Repository;
        private GarvatecMembershipProvider m_Provider;
        private UserProfile m_Profile;
        /// <summary>
        /// Chooses between creating and updating in ActionSave, and decides in UpdateValid whether
        /// a password is required.
        /// </summary>
        private bool m_IsNew;

        private TextBox txtUserName;
        private TextBox txtCaption;
        private TextBox txtEmailAddress;
        private ComboBox cboUserType;
        private TextBox txtPassword;
        private TextBox txtConfirmPassword;
        private Label lblPasswordNote;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Creates the dialog; Initialize gives it the repository, then AddUser or EditUser shows
        /// it.
        /// </summary>
        public UserProfileEditorDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Sets the repository the users are kept in and the membership provider that creates them
        /// and sets their passwords.
        /// </summary>
        public void Initialize(CentralRepository repository, GarvatecMembershipProvider provider)
        {
            m_Repository = repository;
            m_Provider = provider;

            cboUserType.DisplayMember = "Caption";
            // Materialized into a List because SelectUserType casts DataSource back to that type.
            cboUserType.DataSource = m_Provider.GetUserTypes().ToList();
        }

        /// <summary>
        /// Asks for a new user and creates it; on OK the profile holds the user as stored.
        /// </summary>
        public DialogResult AddUser(out UserProfile profile)
        {
            m_IsNew = true;
            m_Profile = null;
            Text = "Add User";
            txtUserName.ReadOnly = false;
            lblPasswordNote.Text = "A password of at least six characters is required.";
            SelectUserType("full");
            UpdateValid();

            DialogResult result = ShowDialog();
            // m_Profile is set only by a successful ActionSave and was cleared above, so a
            // cancelled dialog returns null.
            profile = (result == DialogResult.OK) ? m_Profile : null;
            return result;
        }

        /// <summary>
        /// Shows the user given for editing and stores the changes on OK.
        /// </summary>
        public DialogResult EditUser(UserProfile profile)
        {
            m_IsNew = false;
            m_Profile = profile;
            Text = "Edit User";
            txtUserName.Text = profile.UserName;
            // The name is the key ActionSave uses to find the stored profile, so it can't be
            // changed here.
            txtUserName.ReadOnly = true;
            txtCaption.Text = profile.UserCaption;
            txtEmailAddress.Text = profile.EmailAddress;
            lblPasswordNote.Text = "Leave the password empty to keep the current one.";
            SelectUserType(profile.Type == null ? null : profile.Type.Name);
            UpdateValid();

            return ShowDialog();
        }

        private void SelectUserType(string name)
        {
            List<UserMemberType> types = (List<UserMemberType>)cboUserType.DataSource;
            // The match ignores case, so Full finds a type named full. With no match the first
            // type is chosen, and an empty list leaves nothing selected, which keeps OK disabled.
            UserMemberType selected = types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
            cboUserType.SelectedItem = selected ?? types.FirstOrDefault();
        }

        private void UpdateValid()
        {
            bool passwordEntered = txtPassword.Text.Length > 0;
            // The caption is optional and password length isn't checked here; the provider judges
            // length on save. The two passwords must match even when both are empty, and only a
            // new user must enter one.
            bool valid = (txtUserName.Text.Trim().Length > 0)
                && (txtEmailAddress.Text.Trim().Length > 0)
                && (cboUserType.SelectedItem != null)
                && (txtPassword.Text == txtConfirmPassword.Text)
                && (passwordEntered || (m_IsNew == false));

            // The confirm box is colored as soon as the two passwords differ, for example abc
            // against ab while the second one is still being typed.
            txtConfirmPassword.BackColor = (txtPassword.Text == txtConfirmPassword.Text) ? SystemColors.Window : MainWindow.InvalidDataColor;
            btnOK.Enabled = valid;
        }

        /// <summary>
        /// Stores the dialog's values; false, with the reason shown, when the provider refused them.
        /// </summary>
        private bool ActionSave()
        {
            string userName = txtUserName.Text.Trim();
            string emailAddress = txtEmailAddress.Text.Trim();

            if (m_IsNew)
            {
                MembershipCreateStatus status;
                // Passes no password question or answer and no provider key, and creates the user
                // as approved.
                m_Provider.CreateUser(userName, txtPassword.Text, emailAddress, null, null, true, null, out status);
                if (status != MembershipCreateStatus.Success)
                {
                    XtraMessageBox.Show(CreateStatusMessage(status), "Unable to Add User", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else if (txtPassword.Text.Length > 0)
            {
                if (m_Provider.ResetPassword(userName, txtPassword.Text, true) == false)
                {
                    XtraMessageBox.Show("The password couldn't be changed; it must be at least six characters long.", "Unable to Change Password", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            // The provider creates every user as a full user under its own name, so the caption,
            // address and type chosen here are stored afterward.
            UserMemberType userType = (UserMemberType)cboUserType.SelectedItem;
            using (IDbContext context = m_Repository.GetContext())
            {
                // First throws when no profile has this name; for a new user, the row comes from
                // the CreateUser call above.
                UserProfile stored = context.Set<UserProfile>().Include("Type").First(u => u.UserName == userName);
                // An empty caption falls back to the user name, so a blank caption for operator
                // stores operator.
                stored.UserCaption = string.IsNullOrEmpty(txtCaption.Text.Trim()) ? userName : txtCaption.Text.Trim();
                stored.EmailAddress = emailAddress;
                // The combo box holds UserMemberType objects, so the matching UserType entity is
                // loaded by Id within this context before it is assigned.
                stored.Type = context.Set<Data.Entity.UserType>().First(t => t.Id == userType.Id);
                context.SaveChanges();
                m_Profile = stored;
            }

            return true;
        }

        private static string CreateStatusMessage(MembershipCreateStatus status)
        {
            switch (status)
            {
                case MembershipCreateStatus.InvalidUserName:
                    return "Enter a user name.";
                case MembershipCreateStatus.InvalidPassword:
                    return "The password must be at least six characters long.";
                case MembershipCreateStatus.InvalidEmail:
                    return "Enter an e-mail address.";
                case MembershipCreateStatus.DuplicateUserName:
                    return "There is already a user with that name.";
                case MembershipCreateStatus.DuplicateEmail:
                    return "There is already a user with that e-mail address.";
                default:
                    // Other statuses show the enum's name, so ProviderError gives "The user
                    // couldn't be created (ProviderError)."
                    return string.Format("The user couldn't be created ({0}).", status);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            using (new WaitCursorManager(this))
            {
                // A refused save leaves DialogResult unset, so the dialog stays open for
                // correction.
                if (ActionSave() == false)
                {
                    return;
                }
            }

            DialogResult = DialogResult.OK;
        }

        private void Field_Changed(object sender, EventArgs e)
        {
            UpdateValid();
        }

        /// <summary>
        /// Builds the six label and field rows in one loop, 28 pixels apart, with each label 4
        /// pixels below its field. Row 2, for example, puts the label at y 72 and the field at y
        /// 68.
        /// </summary>
        private void InitializeComponent()
        {
            Label lblUserName = new Label();
            Label lblCaption = new Label();
            Label lblEmailAddress = new Label();
            Label lblUserType = new Label();
            Label lblPassword = new Label();
            Label lblConfirmPassword = new Label();
            txtUserName = new TextBox();
            txtCaption = new TextBox();
            txtEmailAddress = new TextBox();
            cboUserType = new ComboBox();
            txtPassword = new TextBox();
            txtConfirmPassword = new TextBox();
            lblPasswordNote = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            Label[] labels = { lblUserName, lblCaption, lblEmailAddress, lblUserType, lblPassword, lblConfirmPassword };
            string[] captions = { "User Name:", "Display Name:", "E-mail Address:", "User Type:", "Password:", "Confirm Password:" };
            Control[] fields = { txtUserName, txtCaption, txtEmailAddress, cboUserType, txtPassword, txtConfirmPassword };
            string[] names = { "txtUserName", "txtCaption", "txtEmailAddress", "cboUserType", "txtPassword", "txtConfirmPassword" };
            for (int index = 0; index < fields.Length; index++)
            {
                labels[index].Text = captions[index];
                labels[index].Location = new Point(12, 16 + (index * 28));
                labels[index].Size = new Size(110, 20);
                fields[index].Name = names[index];
                fields[index].Location = new Point(126, 12 + (index * 28));
                fields[index].Size = new Size(240, 20);
                fields[index].TextChanged += Field_Changed;
                Controls.Add(labels[index]);
                Controls.Add(fields[index]);
            }

            cboUserType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboUserType.SelectedIndexChanged += Field_Changed;
            txtPassword.UseSystemPasswordChar = true;
            txtConfirmPassword.UseSystemPasswordChar = true;

            lblPasswordNote.Name = "lblPasswordNote";
            lblPasswordNote.Location = new Point(126, 182);
            lblPasswordNote.Size = new Size(240, 32);

            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Location = new Point(196, 222);
            btnOK.Size = new Size(80, 24);
            btnOK.Click += btnOK_Click;

            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(286, 222);
            btnCancel.Size = new Size(80, 24);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(380, 258);
            Controls.Add(lblPasswordNote);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UserProfileEditorDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "User";
            ResumeLayout(false);
        }
    }
}
