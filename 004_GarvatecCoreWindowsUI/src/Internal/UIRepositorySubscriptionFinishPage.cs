using System;
using System.Threading;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Licensing;
using Garvatec.Licensing.Internal;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

using DevExpress.XtraEditors;

namespace Garvatec.Core.Windows.UI.Internal
{
    /// <summary>
    /// Page containing the finish message for the repository subscription wizard
    /// </summary>
    internal partial class UIRepositorySubscriptionFinishPage : UserControl, Garvatec.Windows.UI.IUIWizardFinishPage
    {
        public event EventHandler IsValidChanged;

        #region Delegates

        private delegate DialogResult RequestNewPasswordDelegate();
        private delegate void UpdateStatusDelegate(string message);

        #endregion

        #region Public methods and properties

        /// <summary>
        /// Create an archiving wizard finish page
        /// </summary>
        public UIRepositorySubscriptionFinishPage()
        {
            InitializeComponent();

            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
        }

        #endregion

        #region IUIWizardFinishPage implementation

        /// <summary>
        /// Set the data for the wizard page.  Expected to be an out-of-band data type specific
        /// to the type of wizard and context.  Data may be re-initialized anytime the user
        /// navigates away from the page and back.
        /// </summary>
        /// <param name="requestData"></param>
        public void Initialize(object requestData)
        {
            // A direct cast, so a request of the wrong type fails here instead of later with a
            // null reference.
            m_Request = (RepositorySubscriptionRequest)requestData;
        }

        /// <summary>
        /// Page title to display on this page.
        /// </summary>
        public string Title
        {
            get { return "Applying Changes"; }
        }

        /// <summary>
        /// Page instructions to display on this page
        /// </summary>
        public string Instructions
        {
            get
            {
                switch (m_Request.Operation)
                {
                    case RepositorySyncConnectionOperation.Change:
                        return "Configuring this computer to retrieve sessions from the server.";
                    case RepositorySyncConnectionOperation.Disconnect:
                        return "Removing the link between this computer and the server.";
                    case RepositorySyncConnectionOperation.None:
                        return "No changes have been made to your existing configuration.";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Called when this page is shown because the user navigated forward
        /// </summary>
        public void OnEnter()
        {
            lblStaticMessage.Text = null; //blank because we show progress, not a static message.
        }

        /// <summary>
        /// Is this page waiting for user input to be submitted before navigating to another page?
        /// </summary>
        /// <remarks>This is the page indicating it wants control.  If multiple pages indicate they want
        /// control that's fine, the user gets control until they're done with all of them.</remarks>
        public bool IsValid
        {
            // Always false, so the wizard never holds the user on this page.
            get { return false; } //since our input page always gets bypassed and we connect sequentially we don't need to ask for control.
        }

        /// <summary>
        /// Finish inputs from this page and package them as needed
        /// </summary>
        /// <remarks>Called when the user requests the next page.  The Store method
        /// is responsible for packaging anything that the caller needs from this page
        /// into the shared output type.  Upon return of Store that page will be destroyed
        /// and the next page will be created.  To avoid undo complexity data should not
        /// be stored to external systems until the wizard completes.  (Of course some
        /// wizard pages may connect to external systems to obtain data!)</remarks>
        /// <returns>The AsyncEventArgs that will be returned to the caller who invoked the wizard</returns>
        public AsyncTaskResultEventArgs Finish()
        {
            using (new WaitCursorManager(this))
            {
                //let's indicate to the user that we're processing...
                lblStatusMessage.Text = string.Empty;

                // The bar is fixed at 100 of 100 rather than tracking progress; steps are reported
                // through the status label only.
                subscriptionProgress.Properties.Minimum = 0;
                subscriptionProgress.Properties.Maximum = 100;
                subscriptionProgress.EditValue = 100;

                // The work runs on a pool thread while this UI thread pumps messages below, so the
                // status label and the password dialog can still be marshaled here and repainted.
                ThreadPool.QueueUserWorkItem(AsyncSubscriptionProcess);

                // Finish must not return until the worker has stored its result; m_Completed is
                // volatile so this loop sees the worker's write. Every path of
                // AsyncSubscriptionProcess ends in SetAsyncResult, so the loop always ends.
                while (!m_Completed)
                {
                    // DoEvents keeps the page responsive and lets the Invoke calls from the worker
                    // run; without it RequestNewPassword would deadlock waiting on this thread.
                    Application.DoEvents();
                    // 16 ms between passes gives roughly 60 passes per second without spinning the
                    // CPU.
                    Thread.Sleep(16); //sixty times a second
                }
            }

            return m_FinalResults;
        }

        /// <summary>
        /// Automatically close the wizard when finished successfully without user review?
        /// </summary>
        public bool AutoClose
        {
            // Only the no-change case closes on its own; a change or disconnect stays open so the
            // user can read the result message.
            get { return m_Request.Operation == RepositorySyncConnectionOperation.None; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Disconnects an existing connected subscription before switching servers. A failure is
        /// only logged, because the new connection is attempted regardless.
        /// </summary>
        private void ClearCurrentSubscription(RepositorySubscription subscription)
        {
            if (subscription.IsConnected)
            {
                try
                {
                    UpdateStatus("Disconnecting existing server...");
                    Log.Write(LogMessageSeverity.Information, LogSystem, "Removing existing repository sync subscription", "Because an existing subscription was detected and the user wants to change to a new server it will be removed.");

                    subscription.Disconnect();
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, LogSystem, "Unable to remove existing repository sync subscription", "While attempting to remove an existing sync subscription so we can switch to a new server an exception was thrown.  The new connection will be attempted anyway.\r\nException: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Update the status message thread safely
        /// </summary>
        /// <param name="message"></param>
        private void UpdateStatus(string message)
        {
            if (lblStatusMessage.InvokeRequired)
            {
                // BeginInvoke does not wait, so the worker never blocks on the UI thread just to
                // post a status line.
                lblStatusMessage.BeginInvoke(new UpdateStatusDelegate(UpdateStatus), new object[] { message });
            }
            else
            {
                lblStatusMessage.Text = message;
            }
        }

        /// <summary>
        /// Request a new password from the user.
        /// </summary>
        /// <remarks>This must be marshaled to be on the UI thread</remarks>
        /// <returns></returns>
        private DialogResult RequestNewPassword()
        {
            if (InvokeRequired)
            {
                // Invoke waits for the dialog's result, because the worker needs the answer before
                // retrying the connection.
                return (DialogResult)Invoke(new RequestNewPasswordDelegate(RequestNewPassword));
            }

            using (RepositoryPasswordDialog passwordDialog = new RepositoryPasswordDialog())
            {
                string password = m_Request.Password;
                DialogResult result = passwordDialog.RequestPassword(ref password);

                if (result == DialogResult.OK)
                {
                    // The entered password replaces the request's only on OK, so the next Connect
                    // attempt uses it.
                    m_Request.Password = password;
                }

                return result;
            }
        }

        #endregion

        #region Async processing method

        /// <summary>
        /// Runs on a thread-pool thread. Every exception is caught and turned into an Error result,
        /// because an escaping exception would end the process and leave Finish waiting.
        /// </summary>
        private void AsyncSubscriptionProcess(object state)
        {
            RepositorySubscriptionEngine engine;
            RepositorySubscription subscription;

            try
            {
                Log.Write(LogMessageSeverity.Verbose, LogSystem, "Executing repository sync configuration request", "Configuration request:\r\n", m_Request);

                engine = m_Request.SubscriptionEngine;

                //before we do anything, grab the subscription in the source location, which may be null or default if its not configured.
                subscription = null;
                if (engine.HasSubscription)
                {
                    UpdateStatus("Getting current Loupe Server subscription");
                    subscription = engine.GetSubscription();
                    Log.Write(LogMessageSeverity.Verbose, LogSystem, "Existing repository sync subscription found", "The current repository sync subscription:\r\n{0}", subscription);
                }

                //what they want depends on the situation.  If its already disconnected and they wanted to disconnect we just acknowledge it and do nothing and we're done
                if (m_Request.Operation == RepositorySyncConnectionOperation.Disconnect)
                {
                    // Asking to disconnect when nothing is connected is treated as success with no
                    // action.
                    if (subscription == null || (subscription.IsConnected == false))
                    {
                        UpdateStatus("Existing Loupe Server subscription removed.");
                        Log.Write(LogMessageSeverity.Verbose, LogSystem, "No action required to complete configuration request", "Repository sync configuration request was to remove subscription but none was found.");
                    }
                    else
                    {
                        UpdateStatus("Disconnecting existing Loupe Server subscription...");
                        Log.Write(LogMessageSeverity.Information, LogSystem, "Removing existing repository sync subscription", "Because an existing subscription was detected and the user wants to remove subscriptions it will be removed");

                        subscription.Disconnect();

                        UpdateStatus("Clearing stored Loupe Server subscription...");
                        engine.RefreshSubscription(); //so the remote systems detect that this engine isn't on the wire anymore.
                    }
                }
                else if (m_Request.Operation == RepositorySyncConnectionOperation.Change)
                {
                    //we're either creating new or updating an existing subscription.  If the existing subscription values don't match the values
                    //they want then we remove that subscription and create a completely new one.
                    if (m_Request.UseGarvatecSds)
                    {
                        if (subscription != null)
                        {
                            // A switch from a host to the hosted service, or a different customer
                            // name, means a new subscription; the customer name comparison ignores
                            // case.
                            if (!subscription.UseGarvatecSds || !m_Request.CustomerName.Equals(subscription.CustomerName, StringComparison.OrdinalIgnoreCase))
                            {
                                ClearCurrentSubscription(subscription);
                                // The host fields are cleared so values from the old server
                                // connection are not carried into the hosted-service one.
                                subscription.HostName = null;
                                subscription.Port = 0;
                                subscription.ApplicationBaseDirectory = null;
                            }
                            else
                            {
                                //it all matches what the user wants, no changes
                                subscription = engine.GetSubscription(); //safe to get even if closed
                            }
                        }
                        else
                        {
                            subscription = engine.GetSubscription();
                        }

                        subscription.UseGarvatecSds = true;
                        subscription.CustomerName = m_Request.CustomerName;
                    }
                    else
                    {
                        if (subscription != null)
                        {
                            // Any change of mode, host name or application base directory,
                            // compared without case, forces the old subscription to be dropped.
                            // The port and SSL setting do not force it; they are simply
                            // overwritten below.
                            if (subscription.UseGarvatecSds || !m_Request.HostName.Equals(subscription.HostName, StringComparison.OrdinalIgnoreCase) || !m_Request.ApplicationBaseDirectory.Equals(subscription.ApplicationBaseDirectory, StringComparison.OrdinalIgnoreCase))
                            {
                                ClearCurrentSubscription(subscription);
                                subscription.CustomerName = null;
                            }
                            else
                            {
                                //it all matches what the user wants, no changes
                                subscription = engine.GetSubscription(); //safe to get even if closed
                            }
                        }
                        else
                        {
                            subscription = engine.GetSubscription();
                        }

                        //either creating new or updating

                        subscription.UseGarvatecSds = false;
                        subscription.HostName = m_Request.HostName;
                        subscription.Port = m_Request.Port;
                        subscription.ApplicationBaseDirectory = m_Request.ApplicationBaseDirectory;
                        subscription.UseSsl = m_Request.UseSsl;
                    }

                    subscription.SyncMode = m_Request.SyncMode;

                    UpdateStatus("Creating new Loupe Server subscription...");
                    ComputerInfo computerInfo = LicensingContext.GetComputerInfo();

                    //it's possible for this to fail, we may need to prompt for a new password.
                    bool retry = true;
                    // Repeats until Connect succeeds. Only an authorization failure loops; any
                    // other exception goes to the outer catch.
                    while (retry)
                    {
                        try
                        {
                            Log.Write(LogMessageSeverity.Verbose, LogSystem, "Attempting to connect to remote server", null);
                            subscription.Connect(m_Request.Password, computerInfo.HostName, computerInfo.Key, computerInfo.PublicKey);
                            retry = false;
                        }
                        catch (Server.Client.WebChannelAuthorizationException ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, LogSystem, "Authentication error when trying to connect to new Loupe Server", "While attempting to connect the subscrption an authentication error was thrown. The user will be prompted for alternate credentials.:\r\n{0}", ex.Message);

                            // Cancel rethrows the authorization error, so the wizard reports it as
                            // an Error result.
                            if (RequestNewPassword() == DialogResult.Cancel)
                            {
                                //we're done
                                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, LogSystem, "User canceling repository subscription due to authorization problems", "The user has canceled the request when prompted to provide alternate credentials to the target repository.");
                                throw;
                            }
                        }
                    }

                    //at this point we succeed.  We need to refresh the subscription so the remote systems know the new subscription is here.
                    UpdateStatus("Activating new Loupe Server subscription...");
                    // Refreshing after a successful Connect lets the remote systems see the new
                    // subscription.
                    engine.RefreshSubscription();
                }

                string message;
                switch (m_Request.Operation)
                {
                    case RepositorySyncConnectionOperation.None:
                        message = "No changes were made to your existing configuration.";
                        break;
                    case RepositorySyncConnectionOperation.Change:
                        message = "Your user account on this computer has been configured to retrieve data from the server.  Loupe Desktop will automatically start retrieving information in the background and keep this computer current as long as it is running.\r\n\r\nThis configuration is specific to your user account on this computer; other users on this computer will not see this information.";
                        break;
                    case RepositorySyncConnectionOperation.Disconnect:
                        message = "Your user account on this computer has been permanently disconnected from the server.  Any data you have already retrieved will stay locally, and you can re-establish this connection in the future or connect with a different server if you wish.\r\n\r\nThis configuration is specific to your user account on this computer; other users on this computer are not affected by this change.";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                Log.Write(LogMessageSeverity.Verbose, LogSystem, "Succesfully completed repository sync configuration change wizard", "Wizard finished successfully, the following instructions are being returned to the user:\r\n{0}", message);
                SetAsyncResult(new AsyncTaskResultEventArgs(AsyncTaskResult.Completed, message));
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogSystem, "Unable to complete repository sync configuration change wizard", "An exception prevented the configuration wizard from changing so an error will be reported to the user.\r\nError: {0}", ex.Message);

                string message = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Unable to complete configuration changes\r\nError: {0}", ex.Message);
                SetAsyncResult(new AsyncTaskResultEventArgs(AsyncTaskResult.Error, message, ex));
            }
        }

        private void SetAsyncResult(AsyncTaskResultEventArgs result)
        {
            // The result is written before the flag, so once Finish sees m_Completed it reads the
            // finished result.
            m_FinalResults = result;
            m_Completed = true;
        }

        #endregion

        #region Private members

        private const string LogSystem = "Garvatec.Repository.Subscription";

        private RepositorySubscriptionRequest m_Request;

        private volatile bool m_Completed; //because we make the API to the lower levels synchronous it is possible for our stuff to complete before we finish processing the API and to just return it to the runtime.  We need to return our status to the user only when we're really done, so we wait for this flag to be set.
        private AsyncTaskResultEventArgs m_FinalResults; //we store our results here when they're final, we'll wait for all our results to be reported in before setting the m_Completed flag to tell the API to return them.

        #endregion
    }
}
