using System;
using System.Drawing;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// This control is used to allow the entry of a License Key
    /// </summary>
    internal partial class EnterKeyView : UserControl
    {
        /// <summary>
        /// Status texts for an unactivated key. SetDisplayLicense picks one by trial, expiring and
        /// refresh state.
        /// </summary>
        private const string TrialKeyActivationRequiredMessage = "This is an evaluation key that must be activated to be valid.";
        private const string ExpiringKeyActivationRequiredMessage = "This is a time limited key that must be activated to be valid.";
        private const string ActivationRequiredMessage = "This key needs to be activated to be valid.";
        private const string RefreshTrialActivationMessage = "Would you like to update activation of your trial key?";
        private const string RefreshLicenseActivationMessage = "Would you like to update activation of your license key?";
        /// <summary>
        /// {0} is the whole number of days left and {1} is the plural suffix. For example, 3 days
        /// gives "(within 3 days)" and 1 day gives "(within 1 day)".
        /// </summary>
        internal const string ActivateLaterCaption = "Launch Now and Activate Later (within {0:N0} day{1})";
        private const string ExtendYourTrialText = "Extend your Trial - Online at Garvatec Software";
        private const string ExtendYourKeyText = "Extend your License - Online at\r\nGarvatec Software";

        /// <summary>
        /// The license shown now. SetDisplayLicense compares by reference, so passing the same
        /// instance again does nothing.
        /// </summary>
        private ApplicationFeatureLicense m_CurrentLicense;
        /// <summary>
        /// Re-entrancy guard. Setting txtFeatureKey.Text inside the TextChanged handler raises
        /// TextChanged again, and this flag makes that nested call return at once.
        /// </summary>
        private bool m_InKeyChange;
        /// <summary>
        /// The formatted text from the last edit. It is compared with the new text to tell a real
        /// insert or delete from a change that only moved the cursor.
        /// </summary>
        private string m_PreviousKey;
        /// <summary>
        /// The earlier key to restore after the user returns from the extension page. It is set
        /// only when the typed key is refused because an earlier key exists.
        /// </summary>
        private string m_AllowedTrialKey;

        /// <summary>
        /// Fires when they wish to activate the license now
        /// </summary>
        public event EventHandler ActivateNow;

        /// <summary>
        /// This is a typically cancel event fired when the user wishes to proceed without activating.
        /// </summary>
        public event EventHandler ActivateLater;

        /// <summary>
        /// Fires when the license key changes in the user interface
        /// </summary>
        public event LicenseEventHandler LicenseChange;

        /// <summary>
        /// Create a new instance of this View easily.
        /// </summary>
        public EnterKeyView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);

            cmdLinkActivateLater.Visible = false;
            cmdLinkActivateNow.Visible = false;
            txtFeatureKey.Text = String.Empty;
            lblStatusMessage.Text = string.Empty;
        }

        /// <summary>
        /// Clears the box and shows the given license, which may be null. If currentLicense is the
        /// instance already shown, the box stays empty because SetDisplayLicense returns early.
        /// </summary>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            txtFeatureKey.Text = String.Empty;
            m_PreviousKey = String.Empty;
            SetDisplayLicense(currentLicense);

            // Puts the caret at the end of the displayed text so the user can continue typing.
            txtFeatureKey.Select(txtFeatureKey.Text.Length, 0);
            txtFeatureKey.Focus();
        }

        /// <summary>
        /// Raises ActivateLater, doing nothing when there are no subscribers.
        /// </summary>
        private void ActionActivateLater()
        {
            if (ActivateLater != null)
            {
                ActivateLater(this, new EventArgs());
            }
        }

        private void ActionActivateNow()
        {
            if (ActivateNow != null)
            {
                ActivateNow(this, new EventArgs());
            }
        }

        /// <summary>
        /// Shows the extension page. When it returns, the box is refilled with the earlier key,
        /// which runs TextChanged and validates that key again.
        /// </summary>
        private void ActionExtendTrial()
        {
            LicensingContext.DisplayExtendTrial();

            //when we come back we should default back to the previous allowed key
            //NOTE: this really assumes we have a trial key, but we already prevent us from displaying the extension button if we don't have one.
            if (string.IsNullOrEmpty(m_AllowedTrialKey))
                return;

            txtFeatureKey.Text = m_AllowedTrialKey;
            txtFeatureKey.SelectionStart = txtFeatureKey.TextLength;
        }

        /// <summary>
        /// Set the display of the user control to the provided license.
        /// </summary>
        /// <param name="newLicense">The license to display as entered and how</param>
        private void SetDisplayLicense(ApplicationFeatureLicense newLicense)
        {
            //if the license provided is the license exactly as it is now, there's nothing to change.
            if (ReferenceEquals(m_CurrentLicense, newLicense))
                return;

            //cleanup state that we recalculate everytime we change licenses
            m_CurrentLicense = newLicense;
            // The extension link is recalculated by each validation, so it is hidden whenever the
            // license changes.
            cmdLinkExtendTrial.Visible = false;

            if (m_CurrentLicense == null)
            {
                cmdLinkActivateLater.Visible = false;
                cmdLinkActivateNow.Visible = false;
            }
            else
            {
                // Setting Text raises TextChanged, which returns at once while m_InKeyChange is
                // set. When reached from Initialize, it runs full validation of the formatted key.
                txtFeatureKey.Text = m_CurrentLicense.FormattedKey;
                txtFeatureKey.SelectionStart = txtFeatureKey.TextLength;

                bool isRefreshingActivation = false;

                ApplicationFeatureLicense activatedLicense;
                // A stored license for the same feature with the same key that is already
                // activated means the user is refreshing that activation, not activating for the
                // first time.
                if (LicensingContext.TryGetValue(m_CurrentLicense.FeatureCode, out activatedLicense))
                {
                    if ((activatedLicense.Key == m_CurrentLicense.Key) && activatedLicense.IsActivated)
                    {
                        //they already have this key activated
                        isRefreshingActivation = true;
                    }
                }

                //its trivial to update the display if we're activated
                if (m_CurrentLicense.IsActivated)
                {
                    cmdLinkActivateLater.Visible = false;
                    cmdLinkActivateNow.Visible = false;
                }
                else
                {
                    if (m_CurrentLicense.IsTrial)
                    {
                        cmdLinkActivateNow.Visible = true;
                        cmdLinkActivateLater.Visible = false;
                        if (isRefreshingActivation)
                        {
                            lblStatusMessage.Text = RefreshTrialActivationMessage;
                        }
                        else
                        {
                            lblStatusMessage.Text = TrialKeyActivationRequiredMessage;
                        }
                    }
                    else
                    {
                        // Keys that do not require activation may be postponed until
                        // ActivationGraceDt, so only they get the Activate Later link. This branch
                        // reads ActivationGraceDt.Value, so it assumes a value is present.
                        if (m_CurrentLicense.ActivationRequired)
                        {
                            cmdLinkActivateNow.Visible = true;
                            cmdLinkActivateLater.Visible = false;
                            if (isRefreshingActivation)
                            {
                                lblStatusMessage.Text = RefreshLicenseActivationMessage;
                            }
                            else
                            {
                                lblStatusMessage.Text = m_CurrentLicense.IsExpiring ? ExpiringKeyActivationRequiredMessage : ActivationRequiredMessage;
                            }
                        }
                        else
                        {
                            //this type of license key we allow them to postpone activation for up to 3 days allowing them to keep testing
                            //in 3 days since we're using it they are activated
                            //Bug 14149: Insure we don't think they're still 7 days away because it's taken a second to tell us that.
                            double totalDays = (m_CurrentLicense.ActivationGraceDt.Value - DateTimeOffset.Now.AddSeconds(1)).TotalDays;
                            // Partial days are truncated and then one is added. For example, 2.4
                            // days left gives 3, and 0.5 days gives 1, shown as "1 day".
                            int days = ((int)totalDays) + 1;
                            cmdLinkActivateNow.Visible = true;
                            cmdLinkActivateLater.Label = String.Format(ActivateLaterCaption, days, (days == 1 ? String.Empty : "s"));
                            cmdLinkActivateLater.Visible = true;
                            if (isRefreshingActivation)
                            {
                                lblStatusMessage.Text = RefreshLicenseActivationMessage;
                            }
                        }
                    }
                }
            }

            // Always raised, including when the license becomes null, so listeners can track the
            // current key.
            OnLicenseChange();
        }

        private void OnLicenseChange()
        {
            if (LicenseChange != null)
            {
                // FeatureCode -1 stands for "no license".
                var args = new LicensingEventArgs(m_CurrentLicense == null ? -1 : m_CurrentLicense.FeatureCode, m_CurrentLicense);
                LicenseChange(this, args);
            }
        }

        /// <summary>
        /// Reformats the key as the user types and keeps the selection where it belongs. It then
        /// checks length, checksum, product, application and trial reuse, updates the icon and
        /// message, and switches the displayed license.
        /// </summary>
        private void txtFeatureKey_TextChanged(object sender, EventArgs e)
        {
            if (m_InKeyChange)
                return;

            bool validationSuccessful = false;
            m_InKeyChange = true;
            try
            {
                //this is the text of the ultra-trim key.
                string trimmedKey;

                //these are display information variables
                Image matchingImage = null;
                String cueText = null;
                ApplicationFeatureKey matchingApplicationKey = null;
                bool cueIsError = false;

                //always clear any existing warning to allow links.
                cmdLinkExtendTrial.Visible = false;
                // Reset on every edit, so the extension link and the key it restores apply only to
                // the current refusal.
                m_AllowedTrialKey = null;

                if (string.IsNullOrEmpty(txtFeatureKey.Text))
                {
                    trimmedKey = String.Empty;
                }
                else
                {
                    //this is a pretty loose key validation - we're only checking for length, not valid characters or such
                    //this wormed its way in here as a fix to bug 7235 where our key validator can blow up if it doesn't see
                    //a perfectly valid key.  This prevents that, at least on key lengths.  But we need the looseness so
                    //that people can enter a key of the wrong case and still have us accept it as valid.  That means
                    //maybe we shouldn't be pickier on the characters following the dashes, but that's another bug.  :)

                    string formattedKey = txtFeatureKey.Text;
                    // The selection covers the text that was just changed. The text before and
                    // after it is compared with m_PreviousKey below.
                    int formatedstart = txtFeatureKey.SelectionStart;
                    int selectionLength = txtFeatureKey.SelectionLength;
                    int postprefixstart = formatedstart + selectionLength;

                    //the cursor is before the first character that was selected
                    int cursorKeyStart = formatedstart;

                    string formatedPrefix = formattedKey.Substring(0, formatedstart);
                    string formattedPostfix = formattedKey.Substring(postprefixstart);

                    // TrimKey takes out the dashes and maps both positions, by ref, from formatted
                    // to trimmed positions.
                    trimmedKey = ApplicationFeatureKey.TrimKey(formattedKey, ref formatedstart, ref postprefixstart);

                    //ok, here's our challenge right now.  Trim key is our measure of how many characters they've actually entered, and it reflects what the user gets if they copy the key.
                    //however the formatted key is the what we're trying to display to represent the entered key augmented with dashes.
                    //our cursor positions are always based on the formatted key, because adding and removing potential dashes in the trim key takes us in and out of sync.
                    //as a result there is an odd-ball bug we have to overcome this is painful to explain on an unrelated screen, but it if it didn't work it'd be really obvious.

                    //if the user has changed the length of the key (which means the text of the key changed) we need to insure it was actually them,
                    //not just a cursor event that caused the key to get short.  But if they didn't change the content of the key we shouldn't reformat it.
                    if ((formatedstart != postprefixstart) || 
                        //we want to know they're at the start of the line for the very edge case of shifting the start just as they delete the character so the shift isn't noticed normally.
                        ((formatedstart % 5) != 0) ||
                        //if they're at the start of a group, we don't want to change anything because they may be trying to delete.  Insertion can
                        //never happen at the start of a group
                        ((cursorKeyStart % 6) == 0) ||
                        ((m_PreviousKey == null) || (m_PreviousKey.Length < formattedKey.Length) || (!m_PreviousKey.StartsWith(formatedPrefix)) || (!m_PreviousKey.EndsWith(formattedPostfix))))
                    {
                        //we don't want to change the key because they either added or deleted a character - but also not in both places - we shouldn't mess with the key at all.
                        int keylength = trimmedKey.Length;
                        // Maps the trimmed positions back into the dashed layout of the newly
                        // formatted key so the caret and selection stay on the same characters.
                        formatedstart = ApplicationFeatureKey.CalculateFormattedPosition(formatedstart, keylength);
                        postprefixstart = ApplicationFeatureKey.CalculateFormattedPosition(postprefixstart, keylength);
                        selectionLength = postprefixstart - formatedstart;
                        formattedKey = ApplicationFeatureKey.FormatKey(trimmedKey);

                        txtFeatureKey.Text = formattedKey;
                        txtFeatureKey.SelectionStart = formatedstart;
                        txtFeatureKey.SelectionLength = selectionLength;
                    }

                    // Stored whether or not the text was reformatted, so the next edit is compared
                    // with what is now shown.
                    m_PreviousKey = formattedKey;
                    // A key is 25 characters, five groups of five, so shorter input is treated as
                    // still being typed and gets no icon or message.
                    if (trimmedKey.Length >= 25)
                    {
                        if (trimmedKey.Length > 25)
                        {
                            matchingImage = keyValidationImageList.Images["error"];
                            cueText = "Too long. A valid key has five groups of five characters.";
                            cueIsError = true;
                        }
                        else
                        {
                            // IsValidKey is checked before the key is constructed, so input the
                            // constructor cannot handle never reaches it.
                            if (ApplicationFeatureKey.IsValidKey(trimmedKey))
                            {
                                matchingApplicationKey = new ApplicationFeatureKey(trimmedKey);
                                if (matchingApplicationKey.HasValidChecksum)
                                {
                                    // A key with a valid checksum is still refused unless both its
                                    // product code and its application code match this context.
                                    if (matchingApplicationKey.ProductCode != LicensingContext.ProductCode)
                                    {
                                        //This is not a key for our product - *sigh*
                                        matchingApplicationKey = null;
                                        matchingImage = keyValidationImageList.Images["error"];
                                        cueText = "That key is not for this product. Please go to www.licensevendor.example to check your key.";
                                        cueIsError = true;
                                    }
                                    else
                                    {
                                        if (matchingApplicationKey.ApplicationCode != LicensingContext.ApplicationCode)
                                        {
                                            //This is not a key for our application.
                                            matchingApplicationKey = null;
                                            matchingImage = keyValidationImageList.Images["error"];
                                            cueText = "That key is not for this application. Please go to www.licensevendor.example to check your key.";
                                            cueIsError = true;
                                        }
                                        else
                                        {
                                            //it's a good key, but we still need to insure that this a key they can allow as a trial update so they don't just keep
                                            //reactivating the same trial over and over
                                            string trialGuardKey = null;
                                            string fullLicenseKey = null;
                                            bool isTrialAllowed = true;

                                            // Only trial keys are checked for reuse. A full key
                                            // leaves both guard keys null and passes straight
                                            // through.
                                            if (matchingApplicationKey.IsTrial)
                                            {
                                                //our first participant in this decision is the most recent trial key used for this product period.
                                                trialGuardKey = LicensingContext.TrialKeyLockedIn;

                                                //if this license is damaged at all it below the minimum key length (which is currently 100% duplicated by key length)
                                                //then we have to ignore it - it's compromised.
                                                if (!string.IsNullOrEmpty(trialGuardKey) && (trialGuardKey.Length >= 25) && (ApplicationFeatureKey.IsValidKey(trialGuardKey)))
                                                {
                                                    //its roughly valid (meaning we didn't get an unknown exception on it) so see if its valid and for this feature
                                                    ApplicationFeatureKey trialKey = new ApplicationFeatureKey(trialGuardKey);
                                                    if (!trialKey.HasValidChecksum ||
                                                        (trialKey.FeatureCode != matchingApplicationKey.FeatureCode))
                                                    {
                                                        trialGuardKey = null;
                                                    }
                                                }

                                                //see if which features the user has already activated before
                                                ApplicationFeatureLicense previousFeatureLicense;
                                                if (LicensingContext.TryGetValue(matchingApplicationKey.FeatureCode, out previousFeatureLicense) && (!string.IsNullOrEmpty(previousFeatureLicense.FormattedKey)))
                                                {
                                                    //we found a key they've activated before - now, if it was more than a minor version back then we'll allow them to use it (if its a full key).
                                                    if ((previousFeatureLicense.ActivatedVersion == null) || (LicensingContext.ApplicationVersion.Major <= previousFeatureLicense.ActivatedVersion.Major))
                                                    {
                                                        fullLicenseKey = previousFeatureLicense.FormattedKey;
                                                        isTrialAllowed = previousFeatureLicense.IsTrial;
                                                    }
                                                }
                                            }

                                            // Accepted when nothing earlier is on record, or when
                                            // the typed key is that earlier key itself. The trial
                                            // guard is compared in both trimmed and formatted form
                                            // because its stored format is not fixed.
                                            if ((string.IsNullOrEmpty(trialGuardKey) && string.IsNullOrEmpty(fullLicenseKey)) ||
                                                //if they are the same as the trial key locked in, then its ok
                                                (trialGuardKey == trimmedKey) ||
                                                (trialGuardKey == formattedKey) || (fullLicenseKey == formattedKey))
                                            {
                                                //there is no key or its the same, good to go.
                                                validationSuccessful = true;
                                                matchingImage = keyValidationImageList.Images["ok"];
                                            }
                                            else
                                            {
                                                matchingImage = keyValidationImageList.Images["error"];
                                                // A full key was already used for this feature, so a
                                                // new evaluation key is refused. The link offers to
                                                // extend that full key instead.
                                                if (!string.IsNullOrEmpty(fullLicenseKey) && (!isTrialAllowed))
                                                {
                                                    cueText = "A full license key was entered for that feature.  Contact support@licensevendor.example for any problems.";
                                                    m_AllowedTrialKey = fullLicenseKey;
                                                    cmdLinkExtendTrial.Label = ExtendYourKeyText;
                                                    cmdLinkExtendTrial.Visible = true;
                                                }
                                                else if (!string.IsNullOrEmpty(trialGuardKey) && (trialGuardKey.Length < 25) && string.IsNullOrEmpty(fullLicenseKey))
                                                {
                                                    cueText = "Unable to validate evaluation keys on this machine due to possible tampering. Please enter a full license key.";
                                                }
                                                else
                                                {
                                                    // A stored trial key of full length is preferred
                                                    // over the earlier license key as the key to restore
                                                    // and name in the message.
                                                    if (!string.IsNullOrEmpty(trialGuardKey) && trialGuardKey.Length >= 25)
                                                    {
                                                        m_AllowedTrialKey = trialGuardKey;
                                                    }
                                                    else
                                                    {
                                                        m_AllowedTrialKey = fullLicenseKey;
                                                    }

                                                    cueText = String.Format("Evaluation key {0} was used previously. Contact us for an extension.", m_AllowedTrialKey);
                                                    cmdLinkExtendTrial.Label = ExtendYourTrialText;
                                                    cmdLinkExtendTrial.Visible = true;
                                                }

                                                // Cleared so that a refused key never becomes the
                                                // displayed license.
                                                matchingApplicationKey = null;
                                                cueIsError = true;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    matchingApplicationKey = null;
                                    matchingImage = keyValidationImageList.Images["error"];
                                    cueText = "That key does not fit this product. Please go to www.licensevendor.example to check your key.";
                                    cueIsError = true;
                                }
                            }
                            else
                            {
                                matchingImage = keyValidationImageList.Images["error"];
                                cueText = "Please check that the key was entered correctly.";
                                cueIsError = true;
                            }
                        }
                    }
                }

                pictKeyValidation.Image = matchingImage;
                toolTipGenerator.SetToolTip(txtFeatureKey, cueText);
                lblStatusMessage.Text = cueText;
                // The message is red for an error and green otherwise.
                lblStatusMessage.ForeColor = cueIsError ? System.Drawing.Color.Firebrick : System.Drawing.Color.FromArgb(0x00, 0x67, 0x12);

                if (validationSuccessful)
                {
                    //we have a - we need to model it up as an application feature license and track it as entered by the user
                    ApplicationFeatureLicense entryLicense = new ApplicationFeatureLicense(matchingApplicationKey);
                    // A new license object is built on every valid edit. Comparing keys stops an
                    // unchanged key from resetting the display and raising LicenseChange again.
                    if ((m_CurrentLicense == null) || (entryLicense.Key != m_CurrentLicense.Key))
                    {
                        SetDisplayLicense(entryLicense);
                    }
                }
                else
                {
                    // An invalid or incomplete key clears the shown license, but only once, so
                    // LicenseChange is not raised on every keystroke.
                    if (m_CurrentLicense != null)
                    {
                        SetDisplayLicense(null);
                    }
                }
            }
            finally 
            { 
                // Reset in finally so an exception during validation cannot leave the box
                // permanently ignoring edits.
                m_InKeyChange = false;
            }
        }

        private void cmdLinkActivateLater_Click(object sender, EventArgs e)
        {
            //depending on if its an activation requiring license we may need to act wanting to do this now
            if ((m_CurrentLicense != null) && (m_CurrentLicense.ActivationRequired))
            {
                ActionActivateNow();
            }
            else
            {
                ActionActivateLater();
            }
        }

        private void cmdLinkActivateNow_Click(object sender, EventArgs e)
        {
            ActionActivateNow();
        }

        private void cmdLinkExtendTrial_Click(object sender, EventArgs e)
        {
            ActionExtendTrial();
        }
    }
}
