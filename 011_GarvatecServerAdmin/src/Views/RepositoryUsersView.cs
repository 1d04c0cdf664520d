using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Garvatec.Data;
using Garvatec.Licensing;
using Garvatec.Monitor;
using Garvatec.Server.Admin.Properties;
using Garvatec.Server.Data;
using Garvatec.Windows;
using Garvatec.Windows.UI;
using DevExpress.XtraBars.Ribbon;

namespace Garvatec.Server.Admin.Views
{
    /// <summary>
    /// A view for managing the users in the repository
    /// </summary>
    public partial class RepositoryUsersView : XtraUserControl, IUIRibbonView
    {
        /// <summary>
        /// Null until Initialize is called, and it may stay null if Initialize is given null.
        /// </summary>
        private CentralRepository m_Repository;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Garvatec.Server.Admin.Views.RepositoryUsersView"/> class.
        /// </summary>
        public RepositoryUsersView()
        {
            InitializeComponent();

            // This runs after InitializeComponent, so the font is applied to controls that already
            // exist.
            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
        } //constructor

        #region Implementation of IUIView

        /// <summary>
        /// Refresh the data for this view
        /// </summary>
        public void RefreshData()
        {
            //NOP - Here to support the interface
        } //RefreshData

        /// <summary>
        /// Allows the view to reject closing, especially helful when the view might have unsaved edits.
        /// </summary>
        /// <param name="closeReason">The reason for the view being told to close</param>
        /// <returns>true iff the view accepts being closed at this time</returns>
        public bool Close(CloseReason closeReason)
        {
            //default to always saying yes...
            return true;
        } //Close

        /// <summary>
        /// Raised when the view is closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Called when the view is closed via the CloseView method of the UIViewContainer
        /// </summary>
        protected virtual void OnViewClosed()
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            EventHandler tempEvent = ViewClosed;

            if (tempEvent != null)
            {
                tempEvent(this, EventArgs.Empty);
            }
        } //OnViewClosed

        /// <summary>
        /// Raised when the view is told to close
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Called when the view is called to close
        /// </summary>
        protected virtual void OnViewClosing(FormClosingEventArgs e)
        {
            // Same local copy as in OnViewClosed, so the null check and the call see the same
            // delegate.
            FormClosingEventHandler tempEvent = ViewClosing;

            if (tempEvent != null)
            {
                tempEvent(this, e);
            }
        } //OnViewClosing
        #endregion

        #region IUIRibbonView Members

        /// <summary>
        /// The command manager this view operates in.
        /// </summary>
        public Janus.Windows.UI.CommandBars.UICommandManager CommandManager { get; private set; }

        /// <summary>
        /// The current ribbon for this view
        /// </summary>
        public RibbonControl CurrentRibbon { get { return ribbonControl; } }
        #endregion

        /// <summary>
        /// Initialize with the repository
        /// </summary>
        /// <param name="repository"></param>
        public void Initialize(CentralRepository repository)
        {
            // The field must be set before DisplayRepository runs, because that method reads it
            // rather than taking a parameter.
            m_Repository = repository;
            // Calling Initialize again re-initializes userManager with the new repository.
            DisplayRepository();
        }

        private void DisplayRepository()
        {
            // A null repository leaves userManager uninitialized. The ribbon actions still forward
            // to userManager, so its behaviour then depends on its own handling of the
            // uninitialized state.
            if (m_Repository != null)
            {
                userManager.Initialize(m_Repository);
            }
        } //DisplayRepository

        /// <summary>
        /// Lets the user add a user key
        /// </summary>
        private void ActionAddUserKey()
        {
            // EnterKey can hand back null or a license that is not valid. The restart notice is
            // shown only for a valid one, so the user is never told to restart for a key that was
            // not taken.
            ApplicationFeatureLicense license = LicensingContext.EnterKey(2);
            if ((license != null) && (license.IsValid))
            {
                //if we are successful and this is a web site, let them know they need to restart the site
                XtraMessageBox.Show(
                    "For your new license key to be updated immediately you will need to restart the web site.",
                    "Web Site Restart Required", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // The license display is refreshed whether or not a valid key was entered, so
            // cancelling or rejecting a key still leaves the shown license state current.
            userManager.RefreshLicense();
        } //ActionAddUserKey

        /// <summary>
        /// Lets the user update their existing user key from Loupe's records
        /// </summary>
        private void ActionUpdateUserKey()
        {
            LicensingContext.ActivateKey(2);
            // Activation may change the license state, so the display is refreshed afterwards.
            userManager.RefreshLicense();
        } //ActionUpdateUserKey

        /// <summary>
        /// Lets the user go to our website and buy more user licenses
        /// </summary>
        private void ActionBuyNow()
        {
            // The license display is not refreshed after this call. A purchase is reflected only
            // after a key is entered or reactivated.
            LicensingContext.DisplayBuyNow();
        } //ActionBuyNow

        /// <summary>
        /// Initiate adding a new user account
        /// </summary>
        private void ActionAddUser()
        {
            // All user list operations are handled by userManager. This view only routes ribbon
            // clicks to it.
            userManager.AddUser();
        } //ActionAddUser

        /// <summary>
        /// Lets the user edit the selected user account
        /// </summary>
        private void ActionEditUser()
        {
            userManager.EditUser();
        } //ActionEditUser

        /// <summary>
        /// Refreshes the list of users and any calculations based on it
        /// </summary>
        private void ActionRefresh()
        {
            // The license state is not refreshed here. Only the key actions call RefreshLicense.
            userManager.RefreshUsers();
        } //ActionRefresh

        /// <summary>
        /// Handles a request to remove the selected user; removal is not supported from this view.
        /// </summary>
        private void ActionRemoveUser()
        {
		}

        /// <summary>
        /// Called when the user clicks the Add ribbon item
        /// </summary>
        private void addUserButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionAddUser();
        } //addUserButton_ItemClick

        /// <summary>
        /// Called when the user clicks the Remove ribbon item
        /// </summary>
        private void removeUserButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionRemoveUser();
        } //removeUserButton_ItemClick

        /// <summary>
        /// Called when the user clicks the Edit ribbon item
        /// </summary>
        private void editUserButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionEditUser();
        } //editUserButton_ItemClick

        /// <summary>
        /// Called when the user clicks the Refresh ribbon item
        /// </summary>
        private void refreshButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionRefresh();
        } //refreshButton_ItemClick

        /// <summary>
        /// Called when the user clicks the Enter User Key ribbon item
        /// </summary>
        private void enterUserKeyButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionAddUserKey();
        } //enterUserKeyButton_ItemClick
        
        /// <summary>
        /// Called when the user clicks the Reactivate User Key ribbon item
        /// </summary>
        private void userKeyReactivateButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionUpdateUserKey();
        } //userKeyReactivateButton_ItemClick

        /// <summary>
        /// Called when the user clicks the Buy Now ribbon item
        /// </summary>
        private void buyUserKeyNowButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionBuyNow();
        } //buyUserKeyNowButton_ItemClick
    }
}
