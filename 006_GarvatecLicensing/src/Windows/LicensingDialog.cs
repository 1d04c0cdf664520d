/*
 * Runs the licensing wizard as one modal form: UpdateLicense picks a starting step from the
 * requested action or the state of the license, and each Action method then rebuilds the screen
 * for one step by setting the title, replacing the info and content views, wiring the new content
 * view's events back to handlers here, and setting the buttons. The handlers call further Action
 * methods, so control moves step to step through view events rather than through the OK button.
 * All steps read and update the shared m_CurrentLicense, which may be replaced by key entry, a
 * keyless trial or an imported activation, and UpdateLicense returns its final value once the
 * modal loop ends. On close, a license still not activated is told to activate later.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Garvatec.Licensing.Windows.Internal;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows
{
    /// <summary>
    /// A Licensing Dialog, gives a common dialog UI for managing the licensing status for a product.
    /// </summary>
    internal class LicensingDialog : Form
    {
        /// <summary>
        /// Title templates. Each has a single {0} placeholder that FormatTitle fills with
        /// LicensingContext.ApplicationCaption, so a new template with a higher placeholder index
        /// would make String.Format throw.
        /// </summary>
        private const string EnterKeyTitle = "Enter a License Key - {0}";
        private const string NoLicenseTitle = "No License Found - {0}";
        private const string ExpiredKeyTitle = "Current License Key is Expired - {0}";
        private const string ActivateKeyTitle = "License Key Activation is Required - {0}";
        private const string ActivateManuallyTitle = "Manual License Key Activation - {0}";
        private const string ImportActivationTitle = "Import License Key Activation - {0}";
        private const string LicensingCompletedTitle = "License Activation Complete - {0}";
        private const string TrialKeyTitle = "Evaluating {0}";
        private const string ImportActivationDialogTitle = "Open License Key Activation File - {0}";

        /// <summary>
        /// Default messages that ActionTrialKey hands to the trial view. SetMarketingMessages can
        /// swap in a whole new array, and the MarketingMessages property returns this same array
        /// reference.
        /// </summary>
        private string[] m_MarketingMessages = new string[] {
            "Loupe is like free insurance.  You can freely deploy the Loupe Agent even if you never buy a Loupe Server!  So go ahead and deploy the Agent.  Sleep easy that you’ll have great logs available, if you need them.",
            "Loupe is great for tracking feature usage.  Create a custom metric to track which features are and aren’t being used and refocus your priorities accordingly.",
            "Loupe automatically tracks error frequency across multiple logs so you can focus first on the bugs causing the most pain for your customers.",
            "A full year of upgrades and priority support is included with your Loupe license purchase.",
            "Loupe is compatible with any log framework and works with Trace, Debug, Console as well as log4net, out of the box.",
            "Loupe custom metrics can help you find and fix performance bottlenecks in your code.",
        };

        /// <summary>
        /// Assigned only by UpdateLicense, so it stays 0 until the first update; ActionExpiredKey
        /// passes it on to the expired view.
        /// </summary>
        private int m_FeatureCode;
        /// <summary>
        /// State shared by every step: set by UpdateLicense, replaced by LicenseChange events, a
        /// keyless trial start and a successful import, and read by each Action method to
        /// initialize its views. Its value when the modal loop ends is what UpdateLicense returns.
        /// </summary>
        private ApplicationFeatureLicense m_CurrentLicense;

        private IContainer components;
        private Panel buttonPanel;
        private Panel infoPanel;
        private Panel contentPanel;
        private Button btnCancel;
        private Button btnOK;
        private Button btnBuyNow;
        private Label lblButtonDivider;
        private Button btnHelp;
        private HelpProvider garvatecHelpProvider;
        private Label lblDisplayDivider;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public LicensingDialog()
        {
            // Designer setup has to run first so the help provider exists before its path is
            // adjusted.
            InitializeComponent();

            //help
            FormTools.FixHelpProviderPath(garvatecHelpProvider);
        }

        /// <summary>
        /// The feature code this dialog was last updated for.
        /// </summary>
        public int FeatureCode
        {
            // Reads 0 until UpdateLicense has run once.
            get { return m_FeatureCode; }
        }

        /// <summary>
        /// Update the license and display the dialog.
        /// </summary>
        /// <param name="featureCode">The code for the major feature we want to determine licensing for</param>
        /// <param name="currentLicense">The feature license for the current product.  May be null if running for the first time ever.</param>
        /// <param name="requestedAction">The specific action the user has requested.  Specify Undefined to let the environment automatically determine the dialog to show.</param>
        /// <returns>The updated license after processing the dialog.  May be null if no license exists.</returns>
        public ApplicationFeatureLicense UpdateLicense(int featureCode, ApplicationFeatureLicense currentLicense, LicensingDialogAction requestedAction)
        {
            // The call-stack check comes before any field is assigned or any UI is built.
            LicensingContext.ValidateCallStack(1);

            // Both fields are stored before the switch because the Action methods read them while
            // building their views.
            m_FeatureCode = featureCode;
            m_CurrentLicense = currentLicense;

            // Cleared only when AutoSelect finds nothing pending or the action is not one handled
            // below.
            bool showDialog = true;

            switch (requestedAction)
            {
                // The checks run in a fixed order and the first match wins: no license, expired,
                // activation required, trial, not activated. For example, an expired trial license
                // gets the expired view and not the trial view, because IsExpired is tested before
                // IsTrial.
                case LicensingDialogAction.AutoSelect:
                    //Figure out which action is most appropriate for the current situation, check the state of the license
                    if (m_CurrentLicense == null)
                    {
                        System.Diagnostics.Trace.WriteLine("Displaying License Dialog - No Currrent License");
                        // A missing license shares the expired path; ActionExpiredKey itself tells
                        // the two apart to choose the title and info view.
                        ActionExpiredKey();
                    }
                    else if (m_CurrentLicense.IsExpired)
                    {
                        System.Diagnostics.Trace.WriteLine("Displaying License Dialog - License is Expired");
                        ActionExpiredKey();
                    }
                    else if (m_CurrentLicense.ActivationRequired)
                    {
                        System.Diagnostics.Trace.WriteLine("Displaying License Dialog - Activation is Required");
                        ActionActivateLicense();
                    }
                    else if (m_CurrentLicense.IsTrial)
                    {
                        System.Diagnostics.Trace.WriteLine("Displaying License Dialog - Trial Notification");
                        ActionTrialKey();
                    }
                    else if (m_CurrentLicense.IsActivated == false)
                    {
                        System.Diagnostics.Trace.WriteLine("Displaying License Dialog - Not yet activated");
                        ActionEnterKey();
                    }
                    else
                    {
                        //Why are we here?!? Nothing pending.
                        showDialog = false;
                    }
                    break;
                case LicensingDialogAction.EnterKey:
                    System.Diagnostics.Trace.WriteLine("Displaying License Dialog - Enter Key");
                    ActionEnterKey();
                    break;
                case LicensingDialogAction.ActivateKey:
                    System.Diagnostics.Trace.WriteLine("Displaying License Dialog - Activate Key");
                    ActionActivateLicense();
                    break;
                // Any other action value lands here, so the dialog is not shown and the license
                // passed in comes back unchanged.
                default:
                    showDialog = false;
                    break;
            }

            // The modal call blocks until the form is dismissed; meanwhile the view events may
            // replace m_CurrentLicense, so the returned value can differ from the argument.
            if (showDialog)
                ShowDialog();
            else
                System.Diagnostics.Trace.WriteLine("Not Displaying License Dialog\r\nAlthough a request was made to display the license dialog, no action could be determined to perform so the dialog will not be displayed.");

            //If we're not asking for any feedback from the user then we don't really need a copy of the license back...
            return m_CurrentLicense;
        }

        /// <summary>
        /// Select a file from disk containing an activation key.
        /// </summary>
        /// <returns>True if the user selected a valid activation key</returns>
        public bool ImportManualActivationKey()
        {
            // Imports an activation file chosen by the user. The file is read as base64 and
            // validated through ActivationKey and ApplicationFeatureKey, then its codes are
            // compared with the current license. Product or application mismatches stop with an
            // error, while feature or key mismatches ask the user. On acceptance the key is
            // stored, and only a full code match with a valid license replaces m_CurrentLicense
            // and returns true. The method also moves the dialog to another step on several paths:
            // back to manual activation on cancel or exception, or to key entry on a declined or
            // mismatched feature.
            OpenFileDialog newDialog = new System.Windows.Forms.OpenFileDialog();
            newDialog.Filter = "License Activation (*.gla)|*.gla|All Files (*.*)|*.*";
            newDialog.DefaultExt = "gla";
            newDialog.Multiselect = false;
            newDialog.Title = FormatTitle(ImportActivationDialogTitle);

            // With no current license these stay 0 and null, so a file whose product code is not 0
            // fails the first check below.
            int expectedProductCode = 0;
            int expectedApplicationCode = 0;
            int expectedFeatureCode = 0;
            string expectedLicenseKey = null;

            if (m_CurrentLicense != null)
            {
                expectedProductCode = m_CurrentLicense.ProductCode;
                expectedApplicationCode = m_CurrentLicense.ApplicationCode;
                expectedFeatureCode = m_CurrentLicense.FeatureCode;
                expectedLicenseKey = m_CurrentLicense.Key;
            }

            DialogResult dialogResult = newDialog.ShowDialog();
            // Reused as the return value; reset to false once a file is chosen so that only the
            // successful import branch can make it true.
            bool licenseAdded = (dialogResult == DialogResult.OK);
            if (licenseAdded)
            {
                licenseAdded = false; //we'll change to true when we know we've successfully processed a license.

                //Load the selected file
                string selectedFileName = newDialog.FileName;

                // Any exception from reading, base64 decoding or parsing ends in the catch below,
                // which returns false and goes back to the manual activation step.
                try
                {
                    //First check file size to make sure it's possibly a valid file
                    System.IO.FileInfo selectedFileInfo = new System.IO.FileInfo(selectedFileName);

                    // Size guard before reading: the file must exist and be strictly longer than
                    // 256 and shorter than 5000 bytes, so a file of exactly 256 or exactly 5000
                    // bytes is rejected.
                    if (selectedFileInfo.Exists && selectedFileInfo.Length > 256 && selectedFileInfo.Length < 5000)
                    {
                        //Now read in the file as base 64 string
                        string base64String = System.IO.File.ReadAllText(selectedFileName, new UTF8Encoding());
                        //convert that to an ActivationKey
                        byte[] activationKeyBytes = Convert.FromBase64String(base64String);
                        // Convert.FromBase64String above throws a FormatException on text that is
                        // not valid base64, so only well-formed base64 reaches this parse.
                        ActivationKey activationKey = new ActivationKey(activationKeyBytes);

                        //Validate that it is a supported license for this product
                        if (activationKey.IsValid && ApplicationFeatureKey.IsValidKey(activationKey.LicenseKey))
                        {
                            ApplicationFeatureKey license = new ApplicationFeatureKey(activationKey.LicenseKey);
                            // A key that passes the format check can still fail its checksum; that
                            // case gets the "not for this product" error further down.
                            if (license.HasValidChecksum)
                            {
                                int fileProductCode = license.ProductCode;
                                int fileApplicationCode = license.ApplicationCode;
                                int fileFeatureCode = license.FeatureCode;

                                // Starts at OK so that a file matching every expectation imports
                                // without a prompt. Hard mismatches set Abort, and the OKCancel
                                // prompts can return Cancel.
                                DialogResult messageBoxResult = DialogResult.OK;

                                // Only the first mismatch found is reported. For example, a file
                                // that differs in both application and feature shows only the
                                // application error and is never offered for import.
                                if (fileProductCode != expectedProductCode)
                                {
                                    Trace.TraceWarning("Import of manual activation not performed\r\nAborted because the activation file is not for this product group.  Product code was {0} instead of the expected {1}",
                                                       fileProductCode,
                                                       expectedProductCode);

                                    MessageBox.Show("Selected activation file is for a different product group and can not be imported",
                                                    "Error: Application Mismatch",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);

                                    // Abort matches neither branch below, so nothing is stored and
                                    // the user stays on the current step after the error box.
                                    messageBoxResult = DialogResult.Abort;
                                }
                                else if (fileApplicationCode != expectedApplicationCode)
                                {
                                    Trace.TraceWarning("Import of manual activation not performed\r\nAborted because the activation file is not for this application.  Application code was {0} instead of the expected {1}",
                                                       fileApplicationCode,
                                                       expectedApplicationCode);

                                    MessageBox.Show("Selected activation file is for a different application and can not be imported",
                                                    "Error: Application Mismatch",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);

                                    messageBoxResult = DialogResult.Abort;
                                }
                                else if (fileFeatureCode != expectedFeatureCode)
                                {
                                    //We'll ask the user if this is really what they want to do
                                    messageBoxResult = MessageBox.Show("Selected activation file is for a different feature than the License Key entered.  Are you sure you want to import it?",
                                                                 "Warning: Feature Mismatch",
                                                                 MessageBoxButtons.OKCancel,
                                                                 MessageBoxIcon.Warning);
                                }
                                else if (license.Key != expectedLicenseKey)
                                {
                                    //We'll ask the user if this is really what they want to do
                                    messageBoxResult = MessageBox.Show("Selected activation file is for a different License Key than the one entered.  Are you sure you want to import it?",
                                                                 "Warning: License Key does not match",
                                                                 MessageBoxButtons.OKCancel,
                                                                 MessageBoxIcon.Warning);
                                }


                                // Reached with no mismatch, or after the user accepted a feature
                                // or key mismatch.
                                if (messageBoxResult == DialogResult.OK)
                                {
                                    // The key is stored under the file's own feature code,
                                    // re-encoded from the decoded bytes, so it is kept even when
                                    // the user accepted a feature that differs from the expected
                                    // one.
                                    Trace.TraceInformation("Importing a manual license activation\r\nImporting a license activation for feature code {0}.\r\n",
                                                           fileFeatureCode);
                                    //We are not adding this directly to the license because LicenseContext doesn't know anything about
                                    //requests so the semantics of adding it get messed up.  Really, to do it more proper would probably
                                    //make it so we'd add a null licesnse and the activation to the LicensingContext, and then the next
                                    //time it goes to validate that license it'd find the activation, match it up, and that would be handled
                                    //correctly.
                                    LicensingContext.StoreFeatureKey(fileFeatureCode,
                                                                     Convert.ToBase64String(activationKeyBytes));

                                    //And, if the key was for the correct feature code, try loading it as the license.
                                    if (fileProductCode == expectedProductCode && fileApplicationCode == expectedApplicationCode && fileFeatureCode == expectedFeatureCode)
                                    {
                                        // Only the three codes are compared to get here, so a key
                                        // mismatch the user accepted still leads to this license
                                        // being loaded.
                                        ApplicationFeatureLicense importedLicense = new ApplicationFeatureLicense(activationKeyBytes);

                                        // If the loaded license is not valid, m_CurrentLicense is
                                        // left unchanged and false is returned, although the key
                                        // was already stored above.
                                        if (importedLicense.IsValid)
                                        {
                                            m_CurrentLicense = importedLicense;

                                            // True only along this path; every other outcome
                                            // leaves licenseAdded false.
                                            licenseAdded = true; //the only time we'd flag it is if we successfully imported a license
                                        }
                                    }
                                    else
                                    {
                                        //If it wasn't the correct feature key, back up and let the user enter a Key instead.
                                        ActionEnterKey();
                                    }
                                }
                                else if (messageBoxResult == DialogResult.Cancel)
                                {
                                    // Cancel can only come from one of the two OKCancel prompts,
                                    // and after it the user is sent back to key entry.
                                    Trace.TraceInformation("Import of manual activation not performed\r\nCancelled because user chose to cancel the import of an activation with a mismatched feature code.\r\nSelected file had feature code {0} but {1} was expected.\r\n",
                                                           fileFeatureCode,
                                                           expectedFeatureCode);
                                    ActionEnterKey();
                                }
                                //else messageBoxResult could have been "Abort" but in those cases we have already
                                //triggered the appropriate next action and informed the user of what happened.
                            }
                            else
                            {
                                //not a license for this product!
                                Trace.TraceWarning("Import of manual activation not performed\r\nAborted because the activation file is not for this product.\r\n");
                                // The user stays on the current step after this error, as with the
                                // invalid-file error below.
                                MessageBox.Show("Selected activation file is not for this product",
                                                "Error: Unrecognized Activation",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            //Not a file we can use
                            Trace.TraceInformation("Import of manual activation not performed\r\nAborted because the file selected is not a valid license activation.\r\nFile: \"{0}\"",
                                                   selectedFileName);
                            //Not a file we can use - nothing more to do but inform and then put back the original dialog
                            MessageBox.Show("Selected file is not a valid license activation",
                                            "Error: Unrecognized File",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // When the file cannot be found, the log records that instead of a length.
                        Trace.TraceWarning("Import of manual activation not performed\r\nAborted because the selected file does not have a valid length for a license activation.\r\nFile length: {0}.\r\n",
                                           selectedFileInfo.Exists ? selectedFileInfo.Length + "bytes" : "Could not access file");
                        System.Windows.Forms.MessageBox.Show("Selected file could not be accessed as a license activation.", "Error in File Selection", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    // Reset here because the exception may follow an earlier assignment in the try
                    // block.
                    licenseAdded = false;

                    Trace.TraceWarning("Unable to Import manual activation\r\nWhile attempting to import a license file ({0}) from disk an exception was thrown:\r\n{1}", selectedFileName, ex.Message, ex);
                    // After the error box the dialog drops back to the manual activation step
                    // below.
                    System.Windows.Forms.MessageBox.Show("Selected file could not be processed as an activation for this machine.  Make sure you perform web activation for a request generated on this machine.", "Error accessing selected file", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    //Back up one panel
                    ActionActivateManually();
                }
            }
            else
            {
                // The picker returned something other than OK, and the log records which result.
                Trace.TraceInformation("Import of manual activation not performed\r\nCancelled because user clicked {0}",
                                       dialogResult.ToString());
                //User cancelled - back up one panel
                ActionActivateManually();
            }

            // True only when a valid license from a fully matching file has replaced
            // m_CurrentLicense.
            return licenseAdded;
        }

        /// <summary>
        /// The current help topic to show when help on this form is requested.  If null the default topic will be shown.
        /// </summary>
        public string CurrentHelpTopic { get; set; }

        /// <summary>
        /// The current collection of marketing messages we display to evaluators
        /// </summary>
        public string[] MarketingMessages
        {
            // Returns the stored array itself, so changes the caller makes to it affect what later
            // trial views show.
            get { return m_MarketingMessages; }
        }

        /// <summary>
        /// Set the messages to display to customers when showing trial information.
        /// </summary>
        /// <param name="messages"></param>
        /// <remarks>Specifying null or empty results in no marketing content being shown to trial customers.</remarks>
        internal void SetMarketingMessages(string[] messages)
        {
            // A null argument keeps the current messages, while an empty array replaces them; the
            // array is kept by reference, not copied.
            if (messages != null)
                m_MarketingMessages = messages;
        }

        #region User Actions

        /// <summary>
        /// Replaces the current license with whatever the context returns, which may be null. A
        /// valid result moves to the trial step; anything else goes to the expired step, which
        /// shows the no-license title when the result is null.
        /// </summary>
        private void ActionStartKeylessTrial()
        {
            m_CurrentLicense = LicensingContext.StartKeylessTrial(1);

            if (m_CurrentLicense != null && m_CurrentLicense.IsValid)
            {
                ActionTrialKey();
            }
            else
            {
                ActionExpiredKey();
            }
        }

        /// <summary>
        /// Saving the key first keeps the entered key stored even if the user leaves partway
        /// through activation. OK stays disabled; the view's own events move on to key entry, later
        /// activation, manual activation or the finish step.
        /// </summary>
        private void ActionActivateLicense()
        {
            //First we save the feature key in case the user gets interrupted.
            ActionSaveFeatureKey();

            Text = FormatTitle(ActivateKeyTitle);

            //Set the Info Panel
            ActivationInfoView newInfoView = new ActivationInfoView();
            newInfoView.Initialize(m_CurrentLicense);
            SetCurrentInfoControl(newInfoView);

            //Set the Content Panel
            ActivationView newContentView = new ActivationView();
            // The license is given to the view before its events are wired, so no handler here
            // runs during Initialize.
            newContentView.Initialize(m_CurrentLicense);
            newContentView.EnterKey += UserEvent_EnterKey;
            newContentView.ActivateLater += UserEvent_ActivateLater;
            newContentView.ActivateManually += UserEvent_ActivateManually;
            newContentView.Finished += UserEvent_Finished;

            //Update buttons as appropriate
            btnOK.Enabled = false;
            btnBuyNow.Visible = false;

            // Only this step sets a specific help topic; every other step resets it to null so
            // that ActionHelp falls back to the default topic.
            CurrentHelpTopic = "Viewer_Licensing_Activation.html";
            SetCurrentContentControl(newContentView);
        }

        /// <summary>
        /// Generate the activation request for manual activation
        /// </summary>
        private void ActionGenerateRequest()
        {
            // All three checks must pass, and saving the request must return true, before the
            // screen advances; otherwise nothing changes and the user stays on the manual
            // activation step.
            if (m_CurrentLicense != null && m_CurrentLicense.IsActivated == false)
            {
                string featureKey = m_CurrentLicense.FormattedKey;

                if (ApplicationFeatureKey.IsValidKey(featureKey))
                {
                    //First we save the feature key
                    ApplicationFeatureKey key = new ApplicationFeatureKey(featureKey);

                    if (key.HasValidChecksum)
                    {
                        //Save the feature key as entered as a manual request for activation
                        if (LicensingContext.SaveManualActivationRequest(key))
                        {
                            ActionManualRequestGenerated();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the import returns false it has already shown an error or moved to another step. On
        /// true, a valid license leads to the finish step and any other result goes back to key
        /// entry.
        /// </summary>
        private void ActionImportActivation()
        {
            if (ImportManualActivationKey())
            {
                if (m_CurrentLicense != null && m_CurrentLicense.IsValid)
                {
                    ActionFinish();
                }
                else
                {
                    ActionEnterKey();
                }
            }
        }

        /// <summary>
        /// Save the current key as the feature key for this product to the license file.
        /// </summary>
        private void ActionSaveFeatureKey()
        {
            // Skipped for a missing or already activated license; the key is stored under that
            // license's own feature code.
            if (m_CurrentLicense != null && m_CurrentLicense.IsActivated == false)
            {
                string featureKey = m_CurrentLicense.FormattedKey;

                if (ApplicationFeatureKey.IsValidKey(featureKey))
                {
                    //This saves it into the license location - but it hasn't been fully validated or checked against whatever
                    //licenses we have on record, so we don't want to pull it back out of that location.
                    LicensingContext.StoreFeatureKey(m_CurrentLicense.FeatureCode, featureKey);
                }
            }
        }

        /// <summary>
        /// These three only call into the context; the dialog stays on its current step.
        /// </summary>
        private void ActionBuyNow()
        {
            LicensingContext.DisplayBuyNow();
        }

        private void ActionExtendTrial()
        {
            LicensingContext.DisplayExtendTrial();
        }

        private void ActionManualActivationPage()
        {
            LicensingContext.DisplayManualActivation();
        }

        /// <summary>
        /// Also the step that failed or cancelled imports fall back to. Unlike key entry, it hides
        /// Buy Now.
        /// </summary>
        private void ActionActivateManually()
        {
            Text = FormatTitle(ActivateManuallyTitle);

            //Set the Info Panel
            ManualActivationInfoView newInfoView = new ManualActivationInfoView();
            newInfoView.Initialize(m_CurrentLicense);
            SetCurrentInfoControl(newInfoView);

            //Set the Content Panel
            ManualActivationView newContentView = new ManualActivationView();
            newContentView.Initialize(m_CurrentLicense);
            newContentView.RequestManualActivation += UserEvent_RequestManualActivation;
            newContentView.ImportActivation += UserEvent_ImportActivation;

            //Update buttons as appropriate
            btnOK.Enabled = false;
            btnCancel.Enabled = true;
            btnBuyNow.Visible = false;

            CurrentHelpTopic = null;
            SetCurrentContentControl(newContentView);
        }

        /// <summary>
        /// Shown after a manual request is saved; it reuses the manual activation info view but
        /// offers the import view, which has its own link to the manual activation page.
        /// </summary>
        private void ActionManualRequestGenerated()
        {
            Text = FormatTitle(ImportActivationTitle);

            //Set the Info Panel
            ManualActivationInfoView newInfoView = new ManualActivationInfoView();
            newInfoView.Initialize(m_CurrentLicense);
            SetCurrentInfoControl(newInfoView);

            //Set the Content Panel
            ManualImportView newContentView = new ManualImportView();
            newContentView.Initialize(m_CurrentLicense);
            newContentView.ManualActivationPage += UserEvent_ManualActivationPage;
            newContentView.ImportActivation += UserEvent_ImportActivation;

            //Update buttons as appropriate
            btnOK.Enabled = false;
            btnCancel.Enabled = true;
            btnBuyNow.Visible = false;

            CurrentHelpTopic = null;
            SetCurrentContentControl(newContentView);
        }

        /// <summary>
        /// The content view reports edits through LicenseChange, which replaces m_CurrentLicense,
        /// so the later activation steps act on the key as entered. OK stays disabled, and the user
        /// moves on through the view's activate events or leaves with Cancel.
        /// </summary>
        private void ActionEnterKey()
        {
            Text = FormatTitle(EnterKeyTitle);

            //Set the Info Panel
            EnterKeyInfoView newInfoView = new EnterKeyInfoView();
            newInfoView.Initialize(m_CurrentLicense);
            SetCurrentInfoControl(newInfoView);

            //Set the Controls
            EnterKeyView newContentView = new EnterKeyView();
            newContentView.Initialize(m_CurrentLicense);
            newContentView.ActivateLater += UserEvent_ActivateLater;
            newContentView.ActivateNow += UserEvent_Activate;
            newContentView.LicenseChange += UserEvent_LicenseChange;

            btnOK.Enabled = false;
            btnCancel.Enabled = true;
            btnBuyNow.Visible = true;

            CurrentHelpTopic = null;
            SetCurrentContentControl(newContentView);
        }

        /// <summary>
        /// Serves both the no-license and the expired cases: only the title and the info view
        /// differ, and both share the same content view with buy, enter-key, extend-trial and
        /// keyless-trial choices.
        /// </summary>
        private void ActionExpiredKey()
        {
            if (m_CurrentLicense == null)
            {
                Text = FormatTitle(NoLicenseTitle);
                TrialInfoView newInfoView = new TrialInfoView();
                newInfoView.Initialize(m_CurrentLicense);
                SetCurrentInfoControl(newInfoView);
            }
            else
            {
                Text = FormatTitle(ExpiredKeyTitle);

                //Set the Info Panel
                ExpiredInfoView newInfoView = new ExpiredInfoView();
                newInfoView.Initialize(m_CurrentLicense);
                SetCurrentInfoControl(newInfoView);
            }

            //Set the Controls
            ExpiredKeyView newContentView = new ExpiredKeyView();
            // The only view here that is given the dialog's feature code in addition to the
            // license.
            newContentView.FeatureCode = FeatureCode;
            newContentView.Initialize(m_CurrentLicense);
            newContentView.BuyNow += UserEvent_BuyNow;
            newContentView.EnterKey += UserEvent_EnterKey;
            newContentView.ExtendTrial += UserEvent_ExtendTrial;
            newContentView.StartKeylessTrial += UserEvent_StartKeylessTrial;

            btnOK.Enabled = false;
            btnCancel.Enabled = true;
            btnBuyNow.Visible = true;

            CurrentHelpTopic = null;
            SetCurrentContentControl(newContentView);
        }

        /// <summary>
        /// Reads m_CurrentLicense.IsTrial, so it expects a license to be present; it is reached
        /// from the activation view's Finished event and from an import that produced a valid
        /// license.
        /// </summary>
        private void ActionFinish()
        {
            Text = FormatTitle(LicensingCompletedTitle);

            // Unlike the other steps, this info view is not initialized with the license.
            LicensingCompleteInfoView newInfoView = new LicensingCompleteInfoView();
            SetCurrentInfoControl(newInfoView);

            //Set the Controls
            LicensingCompleteView newContentView = new LicensingCompleteView();
            newContentView.Initialize(m_CurrentLicense);

            // Cancel is disabled here, so the user leaves the dialog with OK.
            btnOK.Enabled = true;
            btnCancel.Enabled = false;
            btnBuyNow.Visible = m_CurrentLicense.IsTrial; //we only want to show available actions

            CurrentHelpTopic = null;
            SetCurrentContentControl(newContentView);
        }

        /// <summary>
        /// The trial step lets the user leave with OK; Buy Now and the view's enter-key event offer
        /// a way to move to a full license.
        /// </summary>
        private void ActionTrialKey()
        {
            Text = FormatTitle(TrialKeyTitle);

            //Set the Info Panel
            TrialInfoView newInfoView = new TrialInfoView();
            newInfoView.Initialize(m_CurrentLicense);
            SetCurrentInfoControl(newInfoView);

            //Set the Controls
            TrialKeyView newContentView = new TrialKeyView();
            // The marketing messages are handed over before Initialize, so the view has them when
            // it sets itself up from the license.
            newContentView.SetMarketingMessages(m_MarketingMessages);
            newContentView.Initialize(m_CurrentLicense);
            newContentView.BuyNow += UserEvent_BuyNow;
            newContentView.EnterKey += UserEvent_EnterKey;

            btnOK.Enabled = true;
            btnCancel.Enabled = false;
            btnBuyNow.Visible = true;

            CurrentHelpTopic = null;
            SetCurrentContentControl(newContentView);
        }

        private void ActionClose()
        {
            // Setting DialogResult on a form shown with ShowDialog ends the modal loop; Hide then
            // makes sure the form is no longer visible.
            DialogResult = DialogResult.OK;
            ActionHide();
        }

        private void ActionHide()
        {
            // Used by Cancel and by ActionClose; the designer also gives btnCancel a DialogResult
            // of Cancel.
            Hide();
        }

        private void ActionHelp()
        {
            // A null topic falls back to the general licensing page.
            string helpTopic = CurrentHelpTopic ?? "Viewer_Licensing.html";
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, helpTopic);
        }
        #endregion

        /// <summary>
        /// Swaps the content view. Every previous control is removed and disposed before the new
        /// one is added, so a view must not be reused once replaced. Layout is suspended so the
        /// swap lays out once, and the finally resumes it even if Dispose or Add throws.
        /// </summary>
        private void SetCurrentContentControl(UserControl newContent)
        {
            try
            {
                contentPanel.SuspendLayout();

                //Clear the panel
                while (contentPanel.Controls.Count > 0)
                {
                    Control oldControl = contentPanel.Controls[0];
                    // Each control is removed from the panel before it is disposed; the loop runs
                    // until Count reaches zero.
                    contentPanel.Controls.RemoveAt(0);
                    oldControl.Dispose();
                }

                contentPanel.Controls.Add(newContent);

                newContent.Dock = DockStyle.Fill;
                // Focus goes to the new content view so the keyboard lands on the current step.
                newContent.Focus();
            }
            finally
            {
                contentPanel.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Same swap as for the content panel, but without setting focus, so keyboard focus stays
        /// with the content view.
        /// </summary>
        private void SetCurrentInfoControl(UserControl newContent)
        {
            try
            {
                infoPanel.SuspendLayout();

                //Clear the panel
                while (infoPanel.Controls.Count > 0)
                {
                    Control oldControl = infoPanel.Controls[0];
                    infoPanel.Controls.RemoveAt(0);
                    oldControl.Dispose();
                }

                infoPanel.Controls.Add(newContent);

                newContent.Dock = DockStyle.Fill;
            }
            finally
            {
                infoPanel.ResumeLayout(true);
            }
        }

        #region Events

        private void UserEvent_Activate(object sender, EventArgs e)
        {
            ActionActivateLicense();
        }

        private void UserEvent_BuyNow(object sender, EventArgs e)
        {
            ActionBuyNow();
        }

        /// <summary>
        /// Later activation saves the key first and then closes with OK, so the entered key is kept
        /// on disk.
        /// </summary>
        private void UserEvent_ActivateLater(object sender, EventArgs e)
        {
            ActionSaveFeatureKey();
            ActionClose();
        }

        private void UserEvent_ActivateManually(object sender, EventArgs e)
        {
            ActionActivateManually();
        }

        private void UserEvent_RequestManualActivation(object sender, EventArgs e)
        {
            ActionGenerateRequest();
        }

        private void UserEvent_StartKeylessTrial(object sender, EventArgs e)
        {
            ActionStartKeylessTrial();
        }

        private void UserEvent_ExtendTrial(object sender, EventArgs e)
        {
            ActionExtendTrial();
        }

        private void UserEvent_EnterKey(object sender, EventArgs e)
        {
            ActionEnterKey();
        }

        private void UserEvent_Finished(object sender, EventArgs e)
        {
            ActionFinish();
        }

        private void UserEvent_LicenseChange(object sender, LicensingEventArgs e)
        {
            // Replaces the shared license with the one carried in the event, which later steps and
            // the return value of UpdateLicense then use.
            m_CurrentLicense = e.License;
        }

        private void UserEvent_ManualActivationPage(object sender, EventArgs e)
        {
            ActionManualActivationPage();
        }

        private void UserEvent_ImportActivation(object sender, EventArgs e)
        {
            ActionImportActivation();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel only hides the form; m_CurrentLicense keeps whatever the steps have set.
            ActionHide();
        }

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            ActionBuyNow();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ActionClose();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ActionHelp();
        }

        private string FormatTitle(string rawTitle)
        {
            // Every title goes through here, filling the single placeholder with the application
            // caption from the context.
            return String.Format(rawTitle, LicensingContext.ApplicationCaption);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            //Soft fail by default if the license dialog is closed without entering a key
            if (m_CurrentLicense != null && m_CurrentLicense.IsActivated == false)
                m_CurrentLicense.ActivateLater();

            base.OnFormClosed(e);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, never from a
            // finalizer, and the base class always runs afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout: buttons docked at the bottom, a 250-pixel info panel on the left, a
        /// 2-pixel divider, and the content panel filling the rest. The order of the Controls.Add
        /// calls matters, because docking is applied from the last-added control back, so the
        /// bottom and left panels take their space before contentPanel fills what remains.
        /// AcceptButton and CancelButton make Enter and Esc act as OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LicensingDialog));
            this.buttonPanel = new Panel();
            this.btnHelp = new Button();
            this.lblButtonDivider = new Label();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.btnBuyNow = new Button();
            this.infoPanel = new Panel();
            this.contentPanel = new Panel();
            this.lblDisplayDivider = new Label();
            this.garvatecHelpProvider = new HelpProvider();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.btnHelp);
            this.buttonPanel.Controls.Add(this.lblButtonDivider);
            this.buttonPanel.Controls.Add(this.btnCancel);
            this.buttonPanel.Controls.Add(this.btnOK);
            this.buttonPanel.Controls.Add(this.btnBuyNow);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Location = new Point(0, 300);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(600, 43);
            this.buttonPanel.TabIndex = 0;
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnHelp.Location = new Point(12, 9);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new Size(70, 23);
            this.btnHelp.TabIndex = 9;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // lblButtonDivider
            // 
            this.lblButtonDivider.BorderStyle = BorderStyle.Fixed3D;
            this.lblButtonDivider.FlatStyle = FlatStyle.Flat;
            this.lblButtonDivider.Location = new Point(1, 0);
            this.lblButtonDivider.Name = "lblButtonDivider";
            this.lblButtonDivider.Size = new Size(598, 2);
            this.lblButtonDivider.TabIndex = 8;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(518, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(70, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(432, 9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(70, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnBuyNow
            // 
            this.btnBuyNow.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnBuyNow.Location = new Point(356, 9);
            this.btnBuyNow.Name = "btnBuyNow";
            this.btnBuyNow.Size = new Size(70, 23);
            this.btnBuyNow.TabIndex = 5;
            this.btnBuyNow.Text = "Buy Now";
            this.btnBuyNow.UseVisualStyleBackColor = true;
            this.btnBuyNow.Click += new EventHandler(this.btnBuyNow_Click);
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = Color.White;
            this.infoPanel.Dock = DockStyle.Left;
            this.infoPanel.Location = new Point(0, 0);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new Size(250, 300);
            this.infoPanel.TabIndex = 1;
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = Color.White;
            this.contentPanel.Dock = DockStyle.Fill;
            this.contentPanel.Location = new Point(252, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Padding = new Padding(10);
            this.contentPanel.Size = new Size(348, 300);
            this.contentPanel.TabIndex = 2;
            // 
            // lblDisplayDivider
            // 
            this.lblDisplayDivider.BorderStyle = BorderStyle.Fixed3D;
            this.lblDisplayDivider.Dock = DockStyle.Left;
            this.lblDisplayDivider.FlatStyle = FlatStyle.Flat;
            this.lblDisplayDivider.Location = new Point(250, 0);
            this.lblDisplayDivider.Name = "lblDisplayDivider";
            this.lblDisplayDivider.Size = new Size(2, 300);
            this.lblDisplayDivider.TabIndex = 10;
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // LicensingDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(600, 343);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.lblDisplayDivider);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicensingDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "LicensingDialog";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
