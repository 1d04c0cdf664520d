/*
 * The control shows active user profiles from the central repository in a read-only grid, leaving
 * out deleted ones and those whose type is named System. Add and edit both open a profile editor
 * dialog, and the grid reloads only when that dialog returns OK. Initialize must run first because
 * it stores the repository and builds the membership provider that the refresh and the dialogs
 * rely on. Each refresh replaces the grid's data source and then rebuilds the license panels and
 * the status line from that list, so the grid's data source is the state that both steps share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using Garvatec.Licensing;
using Garvatec.Server.Admin.Properties;
using Garvatec.Server.Security;
using Garvatec.Windows.UI;
using Garvatec.Server.Data;


namespace Garvatec.Server.Admin.Controls
{
    /// <summary>
    /// A management screen for users
    /// </summary>
    public partial class UserManager : UserControl
    {
        /// <summary>
        /// User type bits that count against the user license
        /// </summary>
        private const int LicensedUserTypeMask = 24;

        /// <summary>
        /// User type bits that need a password to log in
        /// </summary>
        private const int LoginUserTypeMask = 28;

        /// <summary>
        /// Set by Initialize; until then any refresh, add or edit dereferences null.
        /// </summary>
        private Data.CentralRepository m_Repository;
        /// <summary>
        /// Built from the repository's context factory and handed to every editor dialog this
        /// control opens.
        /// </summary>
        private GarvatecMembershipProvider m_Provider;

        /// <summary>
        /// Create a new user manager.
        /// </summary>
        public UserManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the grid at once, so the license and status panels also reflect the repository as
        /// soon as this returns.
        /// </summary>
        public void Initialize(Data.CentralRepository repository)
        {
            m_Repository = repository;
            m_Provider = new GarvatecMembershipProvider(m_Repository.GetContextFactory());

            //initial grid load
            ActionRefresh();
        }

        public void AddUser()
        {
            ActionAddUser();
        }

        /// <summary>
        /// Works on the first selected profile only; with no selection it returns without opening a
        /// dialog.
        /// </summary>
        public void EditUser()
        {
            var selectedProfile = usersGridView.SelectedItems<Data.Entity.UserProfile>().FirstOrDefault();

            if (selectedProfile == null)
                return;

            ActionEditUser(selectedProfile);
        }

        public void RefreshUsers()
        {
            ActionRefresh();
        }

        /// <summary>
        /// Recomputes the panels from the list already in the grid without querying again, so a
        /// changed license shows without a reload.
        /// </summary>
        public void RefreshLicense()
        {
            DisplayStatusMessage();
        }

        #region Event Handlers

        private void btnClientRepositoriesRefresh_Click(object sender, EventArgs e)
        {
            ActionRefresh();
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            ActionAddUser();
        }

        /// <summary>
        /// The screen mouse position is converted to grid coordinates for the hit test; clicks on
        /// headers or empty space match neither flag and are ignored.
        /// </summary>
        private void usersGrid_DoubleClick(object sender, EventArgs e)
        {
            Point pt = usersGrid.PointToClient(MousePosition);

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = usersGridView.CalcHitInfo(pt);

            if (hitInfo.InRow || hitInfo.InRowCell)
            {
                Data.Entity.UserProfile profile = (Data.Entity.UserProfile)usersGridView.GetRow(hitInfo.RowHandle);

                ActionEditUser(profile);
            }
        }

        /// <summary>
        /// Negative row handles are not data rows, so they are skipped. A profile whose type shares
        /// a bit with 28, such as type 8 (8 &amp; 28 = 8), and whose password is blank turns dark
        /// red.
        /// </summary>
        private void usersGridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            if (e.RowHandle >= 0)
            {
                Data.Entity.UserProfile profile = usersGridView.GetRow(e.RowHandle) as Data.Entity.UserProfile;

                //show missing passwords in red
                if ((((int)profile.Type.Value & LoginUserTypeMask) > 0) && 
                    String.IsNullOrWhiteSpace(profile.Password))
                {
                    e.Appearance.ForeColor = Color.DarkRed;
                    // Returning here keeps the Reset below from undoing the red colour.
                    return;
                }

                //all else, default color
                e.Appearance.Reset();
            }
        }

        #endregion

        #region Supporting Methods

        /// <summary>
        /// The dialog is disposed when the block ends, whatever it returns; a cancelled dialog
        /// leaves the grid as it was.
        /// </summary>
        private void ActionAddUser()
        {
            using (UserProfileEditorDialog dialog = new UserProfileEditorDialog())
            {
                dialog.Initialize(m_Repository, m_Provider);

                Data.Entity.UserProfile result;
                DialogResult dialogResult = dialog.AddUser(out result);
                if (dialogResult == DialogResult.OK)
                {
                    //refresh the grid list
                    ActionRefresh();
                }
            }
        }

        private void ActionEditUser(Data.Entity.UserProfile profile)
        {
            using (UserProfileEditorDialog dialog = new UserProfileEditorDialog())
            {
                dialog.Initialize(m_Repository, m_Provider);

                DialogResult dialogResult = dialog.EditUser(profile);
                if (dialogResult == DialogResult.OK)
                {
                    //refresh the grid list
                    ActionRefresh();
                }
            }
        }

        /// <summary>
        /// The context is disposed once the list is built, so Include loads each profile's Type
        /// with the query; both the Type.Caption column and the type masks read it later.
        /// </summary>
        private void ActionRefresh()
        {
            using (Data.Entity.IDbContext context = m_Repository.GetContext())
            {
                //just show active users
                List<Data.Entity.UserProfile> list = context.Set<Data.Entity.UserProfile>()
                    .Include("Type")
                    .Where(u => !u.Deleted)
                    .Where(u => u.Type.Name != "System") //exclude the system users
                    .ToList();

                // DisplayStatusMessage casts this back to List<UserProfile>, so the data source
                // must stay that type.
                usersGrid.DataSource = list;

                //Now that we're actually up to date and have the list...
                DisplayStatusMessage();
            }
        }

        /// <summary>
        /// Display our status message on the top bar
        /// </summary>
        private void DisplayStatusMessage()
        {
            var message = (string) null;

            // Null before the first refresh, which gives a count of zero and skips the password
            // check.
            List<Data.Entity.UserProfile> users = (List<Data.Entity.UserProfile>) usersGrid.DataSource;

            // Counts users whose type has bit 8 or 16; for types 8, 16 and 4 that is 2, since 4 &
            // 24 = 0.
            int totalCount = users == null ? 0 : users.Where(u => ((int)u.Type.Value & LicensedUserTypeMask) > 0).Count();
            int licensedCount = 1;

            //min users = 1
            userStatusPanelControlItem.Visibility = totalCount == 0 ? LayoutVisibility.Always : LayoutVisibility.Never;

            ApplicationFeatureLicense loginLicense;
            LicensingContext.TryGetValue(AppFeature.WebSite, out loginLicense);  //no license means we can't log into the web interface

            ApplicationFeatureLicense userLicense;
            LicensingContext.TryGetValue(AppFeature.WebUser, out userLicense);

            if ((userLicense == null) || userLicense.IsTrial)
            {
                userLicenseWarningControlItem.Visibility = LayoutVisibility.Never;
                userLicensesExceededControlItem.Visibility = LayoutVisibility.Never;

                // With no web-user license, or only a trial, there is no limit, and the maximum
                // value suppresses the count message at the end.
                licensedCount = Int32.MaxValue;
            }
            else if ((loginLicense == null) || (loginLicense.LicensedInstances < 1))
            {
                // A missing website license, or one with fewer than one instance, shows the no-key
                // warning and leaves the limit at 1.
                userLicenseWarningControlItem.Visibility = LayoutVisibility.Always;
                userLicensesExceededControlItem.Visibility = LayoutVisibility.Never;
            }
            else
            {
                userLicenseWarningControlItem.Visibility = LayoutVisibility.Never;
                licensedCount = loginLicense.LicensedInstances;

                if (totalCount > licensedCount)
                {
                    // For example, 5 licensed instances and 7 counted users show this panel with
                    // those two numbers.
                    lblUserLicensesExceededMessage.Text = String.Format("There are {0:N0} user licenses available and {1:N0} users enabled.  Please add more users to your license or deactivate users.", licensedCount, totalCount);
                    userLicensesExceededControlItem.Visibility = LayoutVisibility.Always;
                }
                else
                {
                    userLicensesExceededControlItem.Visibility = LayoutVisibility.Never;
                }
            }

            // The message is always still empty here, so a missing password takes priority over
            // the license count line.
            if (String.IsNullOrEmpty(message) && (users != null)) //don't show this if user data isn't loaded
            {
                bool missingPassword = false;
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (var user in users)
                {
                    if ((((int)user.Type.Value & LoginUserTypeMask) > 0)
                        && String.IsNullOrWhiteSpace(user.Password))
                    {
                        missingPassword = true;
                        break;
                    }
                }

                if (missingPassword)
                {
                    message = "One or more users doesn't have a password set and won't be able to log into the web portal.";
                }
            }

            // In the no-key branch this reads, for example, 1 license available and 3 in use.
            if (String.IsNullOrEmpty(message) && (licensedCount < Int32.MaxValue))
            {
                message = String.Format("There are {0:N0} user licenses available and {1:N0} licenses in use.", licensedCount, totalCount);
            }

            lblUserStatusMessage.Text = message;
        }

        #endregion

    }
}
