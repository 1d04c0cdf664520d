/*
 * Runs license activation on a thread-pool thread and then shows the options that fit the result.
 * Initialize stores the license and calls ActionActivateNow, which queues AsyncActivation; that
 * calls Activate and passes the outcome to ReportResult, which moves to the UI thread with
 * BeginInvoke, sets the status text and shows or hides the command links. Link clicks raise
 * EnterKey, ActivateManually or ActivateLater for the host, or start activation again, and a
 * Success result raises Finished. m_FailedFirstTime carries over between attempts and picks the
 * caption of the activate link.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using Garvatec.Licensing.Internal;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// UI for activating a license
    /// </summary>
    internal partial class ActivationView : UserControl
    {
        private const string ActivateFirstTimeCaption = "Activate Now (with an Internet connection)";
        private const string ActivateRetryCaption = "Try Activating Again (over Internet connection)";
        /// <summary>
        /// Set by ReportResult on failures that offer a retry and cleared only by Initialize, so
        /// later attempts in the same view keep the retry caption.
        /// </summary>
        private bool m_FailedFirstTime;
        /// <summary>
        /// Stored by Initialize and read on the worker thread by AsyncActivation; when null,
        /// ActionActivateNow does nothing.
        /// </summary>
        private ApplicationFeatureLicense m_CurrentLicense;

        /// <summary>
        /// Create a new instance of the control
        /// </summary>
        public ActivationView()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);

            // All four links stay hidden until ReportResult decides which ones the result calls
            // for.
            cmdLinkActivateNow.Visible = false;
            cmdLinkActivateManually.Visible = false;
            cmdLinkActivateLater.Visible = false;
            cmdLinkEnterKey.Visible = false;

            lblStatusMessage.Text = string.Empty;
        }

        /// <summary>
        /// Occurs when the user selects to enter a new key
        /// </summary>
        public event EventHandler EnterKey;

        /// <summary>
        /// Occurs when the user selects to manually activation with the activation service
        /// </summary>
        public event EventHandler ActivateManually;

        /// <summary>
        /// Occurs when the user selects to activate later
        /// </summary>
        public event EventHandler ActivateLater;

        /// <summary>
        /// Occurs when the user completes all actions on the screen (successfully)
        /// </summary>
        public event EventHandler Finished;

        /// <summary>
        /// Initialize the control for display
        /// </summary>
        /// <param name="currentLicense"></param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            m_CurrentLicense = currentLicense;

            m_FailedFirstTime = false;
            // Activation starts as soon as the view is initialized, without a user click.
            ActionActivateNow();
        }

        private void ActionActivateNow()
        {
            // With a null license the marquee and status text are left unchanged and no work is
            // queued.
            if (m_CurrentLicense != null)
            {
                activationProgressBar.Style = ProgressBarStyle.Marquee;
                lblStatusMessage.Text = "Attempting License Activation...";

                // Activate runs off the UI thread so the marquee keeps animating; its outcome
                // comes back through ReportResult.
                ThreadPool.QueueUserWorkItem(AsyncActivation);
            }
            //it's possible for the currentlicense to be null if we told the user to come back here and we don't know for sure
            //they've got a license to activate.
        }

        private void ActionActivateManually()
        {
            EventHandler localHandler = ActivateManually;
            if (localHandler != null)
                localHandler(this, new EventArgs());
        }

        private void ActionActivateLater()
        {
            EventHandler localHandler = ActivateLater;
            if (localHandler != null)
                localHandler(this, new EventArgs());
        }

        private void ActionEnterKey()
        {
            EventHandler localHandler = EnterKey;
            if (localHandler != null)
                localHandler(this, new EventArgs());
        }

        private void ActionFinish()
        {
            EventHandler localHandler = Finished;
            if (localHandler != null)
                localHandler(this, new EventArgs());
        }

        private void AsyncActivation(object state)
        {
            // These defaults are reported if Activate throws, which maps to the retry and manual
            // options.
            string message = "Failed to activate license.";
            ActivationResult result = ActivationResult.GeneralFailure;
            try
            {
                result = m_CurrentLicense.Activate(out message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("{0}\r\nError in Licensing", ex.Message, ex);
            }
            finally
            {
                // Exceptions from reporting are swallowed so none escapes on the thread-pool
                // thread, where an unhandled exception would end the process.
                try
                {
                    ReportResult(result, message);
                }
                catch
                {
                    //who knows what happened?!?
                }
            }
        }

        private delegate void ReportResultInvoker(ActivationResult result, string message);

        private void ReportResult(ActivationResult result, string message)
        {
            // When called from the worker thread, queues the same call onto the UI thread and
            // returns; the queued call then runs the rest.
            if (InvokeRequired) //thunk to the right thread if we aren't already
            {
                ReportResultInvoker method = ReportResult;
                BeginInvoke(method, result, message);
                return;
            }
            
            // Replaces the marquee with a full bar, Value 1 of Maximum 1, to show the attempt is
            // over.
            activationProgressBar.Style = ProgressBarStyle.Continuous;
            activationProgressBar.Maximum = 1;
            activationProgressBar.Value = 1;

            lblStatusMessage.Text = message;

            bool showActivationRetry = false;
            bool showActivationManual = false;
            bool showEnterKey = false;
            bool showFinish = false;
            // For example, Unreachable shows retry and manual, InvalidSerial shows only enter-key,
            // and ExpiredSerial shows enter-key and retry; any other value throws
            // ArgumentOutOfRangeException.
            switch (result)
            {
                case ActivationResult.Success:
                    showFinish = true;                 
                    break;
                case ActivationResult.GeneralFailure:
                case ActivationResult.Unreachable:
                    showActivationRetry = true;
                    showActivationManual = true;
                    m_FailedFirstTime = true;
                    break;
                case ActivationResult.InvalidSerial:
                case ActivationResult.RevokedSerial:
                case ActivationResult.RevokedComputer:
                    showEnterKey = true;
                    break;
                case ActivationResult.ExpiredSerial:
                case ActivationResult.ExpiredForVersion:
                case ActivationResult.ExceededActivationLimit:
                    showEnterKey = true;
                    showActivationRetry = true;
                    m_FailedFirstTime = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("result");                    
            }

            cmdLinkActivateNow.Visible = showActivationRetry;
            cmdLinkActivateManually.Visible = showActivationManual;
            cmdLinkActivateNow.Label = m_FailedFirstTime ? ActivateRetryCaption : ActivateFirstTimeCaption;
            // Activate-later is offered only on the manual path, for a license that is not yet
            // activated and whose activation is not yet required; this branch also forces the
            // activate link visible.
            if ((showActivationManual) && (m_CurrentLicense != null) && (m_CurrentLicense.IsActivated == false) && (m_CurrentLicense.ActivationRequired == false))
            {
                //manual and grace and we weren't already past the grace period...
                double daysRemaining = (m_CurrentLicense.ActivationGraceDt.Value - DateTimeOffset.Now.AddSeconds(1)).TotalDays;
                // Truncating and adding one rounds part days up: 2.5 days left gives 3 ("within 3
                // days"), 0.3 gives 1 ("within 1 day").
                int displayDays = (int)daysRemaining + 1;

                cmdLinkActivateNow.Visible = true;
                cmdLinkActivateLater.Label = string.Format("Launch Now and Activate Later (within {0:N0} day{1})", displayDays, displayDays == 1 ? string.Empty : "s");
                // Hidden once the grace date has passed, even though the label was just set.
                cmdLinkActivateLater.Visible = daysRemaining > 0;
            }
            else
            {
                cmdLinkActivateLater.Visible = false;
            }

            cmdLinkEnterKey.Visible = showEnterKey;

            // Fallback text for when Activate returned an empty message and a retry or enter-key
            // link is showing.
            if (String.IsNullOrEmpty(lblStatusMessage.Text))
            {
                if (cmdLinkActivateNow.Visible || cmdLinkEnterKey.Visible)
                {
                    lblStatusMessage.Text = "Unable to activate the provided license key.";
                }
            }

            // Finished is raised last, after the view is updated, and only on Success.
            if (showFinish)
                ActionFinish();
        }

        private void cmdLinkEnterKey_Click(object sender, EventArgs e)
        {
            ActionEnterKey();
        }

        private void cmdLinkActivateNow_Click(object sender, EventArgs e)
        {
            // Runs activation again with the stored license, restarting the marquee and status
            // text.
            ActionActivateNow();
        }

        private void cmdLinkActivateManually_Click(object sender, EventArgs e)
        {
            ActionActivateManually();
        }

        private void cmdLinkActivateLater_Click(object sender, EventArgs e)
        {
            ActionActivateLater();
        }
    }
}
