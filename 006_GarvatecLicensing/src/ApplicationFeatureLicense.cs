using System;
using System.Net;
using System.Text;
using System.Web.Services.Protocols;
using Garvatec.Licensing.Internal;

namespace Garvatec.Licensing
{
    /// <summary>
    /// The license of one feature of an application: an entered key that still needs activation, an
    /// activated key, an OEM activation or an anonymous (keyless) trial.
    /// </summary>
    public class ApplicationFeatureLicense
    {
        private readonly bool m_IsKeyless;
        private string m_Key;
        private int m_ProductCode;
        private int m_ApplicationCode;
        private int m_FeatureCode;
        private bool m_IsTrial;
        private bool m_IsExpiring;
        private bool m_IsProduction;
        private bool m_IsOemLicense;
        private bool m_IsActivated;
        private string m_OwnerCaption;
        private int m_LicensedInstances;
        private DateTimeOffset m_GeneratedDt = DateTimeOffset.MinValue;
        private DateTimeOffset m_RefreshDt = DateTimeOffset.MinValue;
        private DateTimeOffset? m_ExpirationDt;
        private DateTimeOffset m_MaintenanceExpirationDt = DateTimeOffset.MinValue;
        private DateTimeOffset? m_ActivationGraceDt;
        private Version m_ActivatedVersion;
        private Version m_LatestVersion;

        /// <summary>
        /// A license for a key that has been entered but not (yet) activated on this computer.
        /// </summary>
        public ApplicationFeatureLicense(ApplicationFeatureKey key)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            SetKey(key);
            // Only a full, non-expiring key may run before activation, for the activation grace
            // period; the context previews that period without starting it.
            m_ActivationGraceDt = LicensingContext.GetActivationGraceExpiration(m_FeatureCode, m_IsTrial, m_IsExpiring, false);
        }

        /// <summary>
        /// The anonymous trial of the feature a license definition describes. Creating it starts the
        /// trial period on this computer if it has not started yet.
        /// </summary>
        public ApplicationFeatureLicense(LicenseDefinition definition)
        {
            if (definition == null)
                throw new ArgumentNullException("definition");

            m_IsKeyless = true;
            m_IsTrial = true;
            m_Key = string.Empty;
            m_ProductCode = definition.ProductCode;
            m_ApplicationCode = definition.ApplicationCode;
            m_FeatureCode = definition.FeatureCode;

            DateTimeOffset trialStart = LicensingContext.GetKeylessTrialStartDate(m_ProductCode, m_ApplicationCode);
            // An unreadable or tampered date store gives no usable start, and the trial is over.
            m_ExpirationDt = (trialStart == DateTimeOffset.MinValue) ? DateTimeOffset.Now : trialStart.AddDays(definition.KeylessGraceDays);
        }

        /// <summary>
        /// A license read from an activation the license service issued for this computer.
        /// </summary>
        /// <exception cref="GarvatecLicenseException">The data is not a license activation.</exception>
        public ApplicationFeatureLicense(byte[] activation)
            : this(activation, false)
        {
        }

        /// <summary>
        /// A license read from an activation, either one issued for this computer or, with
        /// isOemLicense, one a distributor ships with its product.
        /// </summary>
        /// <exception cref="GarvatecLicenseException">The data is not a license activation.</exception>
        public ApplicationFeatureLicense(byte[] activation, bool isOemLicense)
        {
            if (activation == null)
                throw new ArgumentNullException("activation");

            ActivationKey activationKey = new ActivationKey(activation);
            if (activationKey.IsValid == false || ApplicationFeatureKey.IsValidKey(activationKey.LicenseKey) == false)
                throw new GarvatecLicenseException("The data is not a license activation.");

            ApplicationFeatureKey key = new ApplicationFeatureKey(activationKey.LicenseKey);
            SetKey(key);
            SetActivationTerms(activationKey, isOemLicense);

            m_IsActivated = IsActivationValid(key, activationKey, isOemLicense);
            if (m_IsActivated == false)
            {
                // An activation that does not hold here (another computer, version or a forged
                // signature) leaves just the key, which then needs activating like any entered key.
                m_ActivationGraceDt = LicensingContext.GetActivationGraceExpiration(m_FeatureCode, m_IsTrial, m_IsExpiring, false);
            }
        }

        /// <summary>
        /// The license key without separators; empty for an anonymous trial.
        /// </summary>
        public string Key { get { return m_Key; } }

        /// <summary>
        /// The license key in five dash-separated groups; empty for an anonymous trial.
        /// </summary>
        public string FormattedKey { get { return ApplicationFeatureKey.FormatKey(m_Key); } }

        /// <summary>
        /// The key with all but its first group hidden, for logs.
        /// </summary>
        public string SafeDisplayKey { get { return ApplicationFeatureKey.MakeSafeDisplayKey(m_Key); } }

        /// <summary>
        /// The product code the license is for.
        /// </summary>
        public int ProductCode { get { return m_ProductCode; } }

        /// <summary>
        /// The application code the license is for.
        /// </summary>
        public int ApplicationCode { get { return m_ApplicationCode; } }

        /// <summary>
        /// The feature code the license unlocks.
        /// </summary>
        public int FeatureCode { get { return m_FeatureCode; } }

        /// <summary>
        /// True for an evaluation key or an anonymous trial.
        /// </summary>
        public bool IsTrial { get { return m_IsTrial; } }

        /// <summary>
        /// True for a time-limited license.
        /// </summary>
        public bool IsExpiring { get { return m_IsExpiring; } }

        /// <summary>
        /// True when the production license service is responsible for the key (else the test service).
        /// </summary>
        public bool IsProduction { get { return m_IsProduction; } }

        /// <summary>
        /// True for an activation a distributor ships with its product.
        /// </summary>
        public bool IsOemLicense { get { return m_IsOemLicense; } }

        /// <summary>
        /// True when a genuine activation for this computer and version is held.
        /// </summary>
        public bool IsActivated { get { return m_IsActivated; } }

        /// <summary>
        /// True when the license ends at some date.
        /// </summary>
        public bool IsExpired
        {
            get { return m_ExpirationDt.HasValue && m_ExpirationDt.Value <= DateTimeOffset.Now; }
        }

        /// <summary>
        /// True when the license cannot be used any longer without activation: any key that is not
        /// activated, except a full key still within its activation grace period.
        /// </summary>
        public bool ActivationRequired
        {
            get
            {
                if (m_IsActivated || m_IsKeyless)
                    return false;

                if (m_IsTrial || m_IsExpiring)
                    return true;

                return (m_ActivationGraceDt.HasValue == false) || (m_ActivationGraceDt.Value <= DateTimeOffset.Now);
            }
        }

        /// <summary>
        /// True when the license lets the feature run now.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (IsExpired)
                    return false;

                if (m_IsActivated || m_IsKeyless)
                    return true;

                return ActivationRequired == false;
            }
        }

        /// <summary>
        /// When the license ends, or null when it does not (or is not yet known).
        /// </summary>
        public DateTimeOffset? ExpirationDt { get { return m_ExpirationDt; } }

        /// <summary>
        /// When the activation grace period of a key that is not activated ends, or null.
        /// </summary>
        public DateTimeOffset? ActivationGraceDt { get { return m_ActivationGraceDt; } }

        /// <summary>
        /// When upgrades and support under the license end (<see cref="DateTimeOffset.MinValue"/>
        /// until activated).
        /// </summary>
        public DateTimeOffset MaintenanceExpirationDt { get { return m_MaintenanceExpirationDt; } }

        /// <summary>
        /// When the license service issued the activation.
        /// </summary>
        public DateTimeOffset GeneratedDt { get { return m_GeneratedDt; } }

        /// <summary>
        /// When the activation should next be refreshed with the license service.
        /// </summary>
        public DateTimeOffset RefreshDt { get { return m_RefreshDt; } }

        /// <summary>
        /// The application version the license was activated for, or null.
        /// </summary>
        public Version ActivatedVersion { get { return m_ActivatedVersion; } }

        /// <summary>
        /// The newest released version the license service knew of at activation, or null.
        /// </summary>
        public Version LatestVersion { get { return m_LatestVersion; } }

        /// <summary>
        /// True when a newer version than the running one has been released.
        /// </summary>
        public bool NewerVersionReleased
        {
            get
            {
                Version runningVersion = LicensingContext.ApplicationVersion;
                return m_LatestVersion != null && runningVersion != null && m_LatestVersion > runningVersion;
            }
        }

        /// <summary>
        /// Who the license was issued to, or null.
        /// </summary>
        public string OwnerCaption { get { return m_OwnerCaption; } }

        /// <summary>
        /// How many instances (or users) the license covers.
        /// </summary>
        public int LicensedInstances { get { return m_LicensedInstances; } }

        /// <summary>
        /// Activates the key with the license service. On success this license becomes the
        /// activated one and the activation is stored for the feature.
        /// </summary>
        /// <param name="message">What the service (or the attempt) said.</param>
        /// <returns>The service's result, or <see cref="ActivationResult.Unreachable"/> when it could not be reached.</returns>
        public ActivationResult Activate(out string message)
        {
            if (m_IsKeyless)
            {
                message = "An anonymous trial has no license key to activate.";
                return ActivationResult.InvalidSerial;
            }

            ApplicationInfo application = LicensingContext.GetApplicationInfo();
            ComputerInfo computer = LicensingContext.GetComputerInfo();

            ActivationResult result;
            string activationText;
            try
            {
                using (LicensingSoap client = new LicensingSoap(m_IsProduction))
                {
                    result = client.Activate(application, computer, m_Key, out message, out activationText);
                }
            }
            catch (WebException ex)
            {
                message = "The license service could not be reached: " + ex.Message;
                return ActivationResult.Unreachable;
            }
            catch (SoapException ex)
            {
                message = "The license service reported an error: " + ex.Message;
                return ActivationResult.GeneralFailure;
            }
            catch (InvalidOperationException ex)
            {
                // The client raises this when the answer is not the service's message.
                message = "The license service gave an answer that could not be read: " + ex.Message;
                return ActivationResult.GeneralFailure;
            }

            if (result != ActivationResult.Success)
                return result;

            ApplicationFeatureLicense activatedLicense = null;
            if (string.IsNullOrEmpty(activationText) == false)
            {
                try
                {
                    activatedLicense = new ApplicationFeatureLicense(Convert.FromBase64String(activationText));
                }
                catch (FormatException)
                {
                    activatedLicense = null;
                }
                catch (GarvatecLicenseException)
                {
                    activatedLicense = null;
                }
            }

            // Only an activation that holds on this computer for this very key counts; the
            // service's word alone does not.
            if (activatedLicense == null || activatedLicense.IsActivated == false
                || activatedLicense.Key != m_Key || activatedLicense.FeatureCode != m_FeatureCode)
            {
                message = "The license service's activation could not be verified for this computer.";
                return ActivationResult.GeneralFailure;
            }

            CopyActivation(activatedLicense);
            LicensingContext.StoreActivationKey(m_FeatureCode, activationText);
            LicensingContext.StoreLicense(m_FeatureCode, this);
            LicensingContext.ResetActivationGrace(this);
            return ActivationResult.Success;
        }

        /// <summary>
        /// Lets a full key run before it is activated: starts its activation grace period (if it
        /// has not started) and takes the period's end from the secure date store.
        /// </summary>
        public void ActivateLater()
        {
            if (m_IsActivated || m_IsKeyless || m_IsTrial || m_IsExpiring)
                return;

            m_ActivationGraceDt = LicensingContext.GetActivationGraceExpiration(m_FeatureCode, m_IsTrial, m_IsExpiring, true);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            if (m_IsKeyless)
                text.Append("Anonymous trial");
            else
                text.AppendFormat("{0} key {1}", m_IsTrial ? "Evaluation" : (m_IsExpiring ? "Time limited" : "Full"), SafeDisplayKey);

            text.AppendFormat(" for product {0}, application {1}, feature {2}", m_ProductCode, m_ApplicationCode, m_FeatureCode);
            text.Append(m_IsActivated ? ", activated" : ", not activated");
            if (m_IsOemLicense)
                text.Append(" (OEM)");
            if (string.IsNullOrEmpty(m_OwnerCaption) == false)
                text.AppendFormat(", issued to {0}", m_OwnerCaption);
            if (m_ExpirationDt.HasValue)
                text.AppendFormat(", {0} {1:d}", IsExpired ? "expired" : "expires", m_ExpirationDt.Value);
            if (m_IsActivated == false && m_ActivationGraceDt.HasValue && ActivationRequired == false)
                text.AppendFormat(", activation due by {0:d}", m_ActivationGraceDt.Value);

            return text.ToString();
        }

        private void SetKey(ApplicationFeatureKey key)
        {
            m_Key = key.Key;
            m_ProductCode = key.ProductCode;
            m_ApplicationCode = key.ApplicationCode;
            m_FeatureCode = key.FeatureCode;
            m_IsTrial = key.IsTrial;
            m_IsExpiring = key.IsExpiring;
            m_IsProduction = key.IsProduction;
        }

        private void SetActivationTerms(ActivationKey activationKey, bool isOemLicense)
        {
            m_IsOemLicense = isOemLicense;
            m_OwnerCaption = activationKey.OwnerCaption;
            m_LicensedInstances = activationKey.LicensedInstances;
            m_GeneratedDt = activationKey.GeneratedDt;
            m_RefreshDt = activationKey.RefreshDt;
            m_ExpirationDt = activationKey.ExpirationDt;
            m_MaintenanceExpirationDt = activationKey.MaintenanceExpirationDt;
            m_ActivatedVersion = activationKey.ActivatedVersion;
            m_LatestVersion = activationKey.LatestVersion;
        }

        private void CopyActivation(ApplicationFeatureLicense activatedLicense)
        {
            m_IsActivated = true;
            m_IsOemLicense = activatedLicense.m_IsOemLicense;
            m_OwnerCaption = activatedLicense.m_OwnerCaption;
            m_LicensedInstances = activatedLicense.m_LicensedInstances;
            m_GeneratedDt = activatedLicense.m_GeneratedDt;
            m_RefreshDt = activatedLicense.m_RefreshDt;
            m_ExpirationDt = activatedLicense.m_ExpirationDt;
            m_MaintenanceExpirationDt = activatedLicense.m_MaintenanceExpirationDt;
            m_ActivatedVersion = activatedLicense.m_ActivatedVersion;
            m_LatestVersion = activatedLicense.m_LatestVersion;
            m_ActivationGraceDt = null;
        }

        /// <summary>
        /// An activation holds when its key is well typed, the feature's license definition's public
        /// key verifies its signature, it was issued for this computer (an OEM activation for none),
        /// and it covers the running version: maintenance beyond the definition's reference date,
        /// or, without one, activation for this major and minor version.
        /// </summary>
        private static bool IsActivationValid(ApplicationFeatureKey key, ActivationKey activationKey, bool isOemLicense)
        {
            if (key.HasValidChecksum == false)
                return false;

            LicenseDefinition definition = LicensingContext.CurrentLicenseDefinition(key.FeatureCode);
            if (definition == null || activationKey.IsSignedBy(definition.PublicKey) == false)
                return false;

            if (isOemLicense)
            {
                if (activationKey.IsOem == false)
                    return false;
            }
            else
            {
                ComputerInfo computer = LicensingContext.GetComputerInfo();
                if (activationKey.IsOem || activationKey.MachineKey != computer.Key)
                    return false;
            }

            if (definition.ReferenceDate.HasValue)
                return activationKey.MaintenanceExpirationDt > definition.ReferenceDate.Value;

            Version runningVersion = LicensingContext.ApplicationVersion;
            return runningVersion != null && activationKey.ActivatedVersion != null
                   && activationKey.ActivatedVersion.Major == runningVersion.Major
                   && activationKey.ActivatedVersion.Minor == runningVersion.Minor;
        }
    }
}
