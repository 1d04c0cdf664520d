#define TRACE
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Diagnostics;
using System.Threading;

using Garvatec.Data;

namespace Garvatec.Licensing.Internal
{
    /// <summary>
    /// A repository for licensing dates used to validate that a trial or activation grace period hasn't been tampered with
    /// </summary>
    /// <remarks>
    /// <para>Client developers should never directly reference this class.  It is for internal Garvatec use.</para>
    /// </remarks>
    [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
    internal class SecureDateStore
    {
        [ThreadStatic]
        private static SecureLogger t_SecureLogger;

        // NOTE: This category should ONLY be used for messages that will be directed to SecureLogger

        /// <summary>
        /// The category all of this class's messages are written to
        /// </summary>
        /// <remarks>All of the messages written to this category should be in the SecureLogger, so it should never
        /// be used with the regular logger.</remarks>
        public const string LogCategory = @"Loupe.Licensing";

        /// <summary>
        /// Encoded trial keys never equal this marker, so it can stand for a poisoned record
        /// without colliding with a real key.
        /// </summary>
        internal const string BadTrialKey = "BAD"; // Since the trial key is compressed and encoded - we know nothing will normally come into it like this.

        private const string SecureDateStoreOldName = @"Dates.gls";

        private const string SecureDateStoreOldLockName = @"Dates";
        private const string SecureDateStoreFormat = @"Dates_{0}_{1}.gls";
        private const string SecureDateStoreLockNameFormat = @"Dates_{0}_{1}";

        private const int MinProductCode = 1;
        private const int MaxProductCode = 2;

        private const int MinApplicationCode = 1;
        private const int MaxApplicationCode = 255;

        private const FileAttributes StoreAttrMask = FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Directory;
        private const FileAttributes StoreAttrSet = FileAttributes.Hidden;
        private const FileAttributes StoreAttrClear = ~(FileAttributes.ReadOnly | FileAttributes.Directory);

        private const int PROV_RSA_FULL = 1;
        private const int PROV_DSS_DH = 13;
        
        private const CryptoKeyRights KeyUserRights = CryptoKeyRights.ReadData | CryptoKeyRights.WriteData 
            | CryptoKeyRights.ReadExtendedAttributes | CryptoKeyRights.ReadAttributes
            | CryptoKeyRights.Delete | CryptoKeyRights.ReadPermissions | CryptoKeyRights.Synchronize;

        // ReSharper disable InconsistentNaming
        private const string GarvatecLibraryPublicKey = "00240000048000009400000006020000002400005253413100040000"
                                                       + "010001000fb2ab13e9db180c89e558e0ac32d517f34ddd626fa4029"
                                                       + "3275378577e4a202d2c8095b2327eaac86dc884333d41b1763cfaa"
                                                       + "d61c7bc7e9e959739f08854d71024feff627e8ef86945f430062c4"
                                                       + "d959bc50da3d27198db758498f406899ab06f1e32fcb6b213525d7"
                                                       + "51e97ec0aa06776bfd21cc9992775a627c317e231d6adc7";

        private const string GarvatecLibraryPublicKeyToken = "ykKh7o0uQtM=";
        // ReSharper restore InconsistentNaming

        private readonly int m_ProductCode;
        private readonly int m_ApplicationCode;

        private readonly string m_TrialKeyUsed;
        private readonly int m_KeylessMajorVersion;
        /// <summary>
        /// MaxValue means "not started". It is replaced during construction.
        /// </summary>
        private readonly DateTimeOffset m_KeylessStart = DateTimeOffset.MaxValue;
        private readonly int m_ActivationGraceMajorVersion;
        private readonly DateTimeOffset m_ActivationGraceStart = DateTimeOffset.MaxValue;
        private readonly int m_TrialKeyMajorVersion;

        private volatile bool m_TriedFixEvaluationKey;

        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SecureDateStore(int productCode, int applicationCode, SecureDateStoreMode mode, string trialKey)
        {
            //first verify our calling structure
            LicensingContext.ValidateCallStack(3);

            m_ProductCode = productCode;
            m_ApplicationCode = applicationCode;

            // Codes are range-checked before any name is built from them. Product codes 1 to 2 and
            // application codes 1 to 255 keep the derived store and container names in a known
            // set.
            if (m_ProductCode < MinProductCode || m_ProductCode > MaxProductCode)
                throw new GarvatecLicenseException("Invalid or unrecognized product code.");

            if (m_ApplicationCode < MinApplicationCode || m_ApplicationCode > MaxApplicationCode)
                throw new GarvatecLicenseException("Invalid application code.");

            int keylessMajorVersion;
            DateTimeOffset keylessStart;
            int activationGraceMajorVersion;
            DateTimeOffset activationGraceStart;
            int trialKeyMajorVersion;
            string trialKeyUsed;

            //get our date store if there is one, and do our initial operation with it
            if (GetSecureDates(mode, trialKey, out keylessMajorVersion, out keylessStart, out activationGraceMajorVersion, out activationGraceStart, out trialKeyMajorVersion, out trialKeyUsed) == false)
                throw new GarvatecLicenseException("Invalid or tampered secure date store.");

            m_KeylessMajorVersion = keylessMajorVersion;
            m_KeylessStart = keylessStart;
            m_ActivationGraceMajorVersion = activationGraceMajorVersion;
            m_ActivationGraceStart = activationGraceStart;
            m_TrialKeyMajorVersion = trialKeyMajorVersion;
            m_TrialKeyUsed = trialKeyUsed;
        }

        #region Public Instance Properties

        /// <summary>
        /// Retrieve the secure date store for the specified application
        /// </summary>
        /// <param name="productCode">The product code to use</param>
        /// <param name="applicationCode">The application code to use</param>
        /// <returns>An instance of the SecureDateStore class</returns>
        /// <exception cref="GarvatecLicenseException">An exception thrown when the date store is invalid, or tampered with</exception>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SecureDateStore CheckDateStoreValues(int productCode, int applicationCode)
        {
            return new SecureDateStore(productCode, applicationCode, SecureDateStoreMode.Load, null);
        }

        /// <summary>
        /// Validate that the security of the keyless trial hasn't been compromised and return its SecureDateStore
        /// </summary>
        /// <param name="productCode">The product code to use</param>
        /// <param name="applicationCode">The application code to use</param>
        /// <returns>A SecureDateStore if the keyless trial is valid</returns>
        /// <exception cref="GarvatecLicenseException">Thrown if the keyless trial has been found or strongly suspected of being invalid</exception>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SecureDateStore ValidateKeylessTrial(int productCode, int applicationCode)
        {
            return new SecureDateStore(productCode, applicationCode, SecureDateStoreMode.KeylessTrial, null);
        }

        /// <summary>
        /// Validate that the security of the activation grace hasn't been compromised and return its SecureDateStore
        /// </summary>
        /// <param name="productCode">The product code to use</param>
        /// <param name="applicationCode">The application code to use</param>
        /// <returns>A SecureDateStore if the activation grace is valid</returns>
        /// <exception cref="GarvatecLicenseException">Thrown if the activation grace has been found or strongly suspected of being invalid</exception>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SecureDateStore ValidateActivationGracePeriod(int productCode, int applicationCode)
        {
            return new SecureDateStore(productCode, applicationCode, SecureDateStoreMode.ActivationGrace, null);
        }

        /// <summary>
        /// Validate that the security of the specific trial key hasn't been compromised and return its SecureDateStore
        /// </summary>
        /// <param name="productCode">The product code to use</param>
        /// <param name="applicationCode">The application code to use</param>
        /// <param name="trialKey">The non-zero length trial key we're checking</param>
        /// <returns>A SecureDateStore if the trial key is valid</returns>
        /// <exception cref="GarvatecLicenseException">Thrown if the trial key has been found or strongly suspected of being invalid</exception>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SecureDateStore ValidateTrialKey(int productCode, int applicationCode, string trialKey)
        {
            return new SecureDateStore(productCode, applicationCode, SecureDateStoreMode.TrialKey, trialKey);
        }

        /// <summary>
        /// Resets any activation grace period for the specified product/application and returns its SecureDateStore
        /// </summary>
        /// <param name="productCode">The product code to use</param>
        /// <param name="applicationCode">The application code to use</param>
        /// <param name="activatedLicense"></param>
        /// <returns>A SecureDateStore</returns>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SecureDateStore ResetActivationGrace(int productCode, int applicationCode, ApplicationFeatureLicense activatedLicense)
        {
            // The grace period is only reset for a valid, activated, non-trial, non-expiring
            // license that belongs to this exact product and application. Otherwise null is
            // returned and the store is left untouched.
            if (activatedLicense == null
                || activatedLicense.IsValid == false
                || activatedLicense.IsActivated == false
                || activatedLicense.IsTrial
                || activatedLicense.IsExpiring
                || activatedLicense.IsExpired
                || activatedLicense.ProductCode != productCode
                || activatedLicense.ApplicationCode != applicationCode)
                return null;

            return new SecureDateStore(productCode, applicationCode, SecureDateStoreMode.SuccessfulActivation, null);
        }

        /// <summary>
        /// The major version of the application we're running under
        /// </summary>
        internal static int MajorVersionRunning
        {
            get
            {
                //get the version of the executing assembly
                var productVersion = LicensingContext.ApplicationVersion;

                return productVersion.Major;
            }
        }

        /// <summary>
        /// The Product Code of the product for this date store
        /// </summary>
        internal int ProductCode
        {
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //first verify our calling structure
                LicensingContext.ValidateCallStack(1);

                if (m_ProductCode < MinProductCode || m_ProductCode > MaxProductCode)
                    throw new GarvatecLicenseException("Invalid or unrecognized product code.");

                return m_ProductCode;
            }
        }

        /// <summary>
        /// The application code of the application for this date store
        /// </summary>
        internal int ApplicationCode
        {
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //first verify our calling structure
                LicensingContext.ValidateCallStack(1);

                //check application code
                if (m_ApplicationCode < MinApplicationCode || m_ApplicationCode > MaxApplicationCode)
                    throw new GarvatecLicenseException("Invalid application code.");

                return m_ApplicationCode;
            }
        }

        /// <summary>
        /// Returns the major version when the keyless trial was started
        /// </summary>
        internal int KeylessMajorVersion
        {
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //first verify our calling structure
                LicensingContext.ValidateCallStack(1);

                return m_KeylessMajorVersion;
            }
        }

        /// <summary>
        /// Retrieve the date when the keyless trial was started
        /// </summary>
        internal DateTimeOffset KeylessStart
        {
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //first verify our calling structure
                LicensingContext.ValidateCallStack(1);

                return m_KeylessStart;
            }
        }

        /// <summary>
        /// Returns the major version when the activation grace period was used
        /// </summary>
        internal int ActivationGraceMajorVersion
        {
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //first verify our calling structure
                LicensingContext.ValidateCallStack(1);

                return m_ActivationGraceMajorVersion;
            }
        }

        /// <summary>
        /// Retrieve the date when the activation grace period was started
        /// </summary>
        internal DateTimeOffset ActivationGraceStart
        {
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //first verify our calling structure
                LicensingContext.ValidateCallStack(1);

                return m_ActivationGraceStart;
            }
        }

        /// <summary>
        /// Returns the major version when the trial key was used
        /// </summary>
        internal int TrialKeyMajorVersion
        {
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //first verify our calling structure
                LicensingContext.ValidateCallStack(1);

                return m_TrialKeyMajorVersion;
            }
        }

        /// <summary>
        /// Retrieve the specific trial key used.
        /// </summary>
        internal string TrialKeyUsed
        {
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                //first verify our calling structure
                LicensingContext.ValidateCallStack(1);

                return m_TrialKeyUsed;
            }
        }
        #endregion

        #region Private Instance Methods

        /// <summary>
        /// Gets the key security to apply to a newly created key container.
        /// </summary>
        /// <param name="persisting">False if we are just using the security descriptor temporarily.</param>
        /// <returns>Always null, so the default key security is used.</returns>
        internal static CryptoKeySecurity GetNewKeySecurity(bool persisting)
        {
            // When CryptoKeySecurity is null, the provider applies its default access rules to the
            // new container.
            return null;
        }

        /// <summary>
        /// Enumerates the secure date stores and validates tampering
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetSecureDates(SecureDateStoreMode mode, string trialKey, out int keylessMajorVersion, out DateTimeOffset keylessStart, out int activationGraceMajorVersion, out DateTimeOffset activationGraceStart, out int trialKeyMajorVersion, out string trialKeyUsed)
        {
            //first verify our calling structure
            LicensingContext.ValidateCallStack(1);

            bool returnValue;
            try
            {
                string initialName = string.Format(SecureDateStoreLockNameFormat, ProductCode, ApplicationCode);

                //we actually do our locking on the file system - so it gets cleaned up automatically with the dates
                using (InterprocessLock interprocessLock = InterprocessLockManager.Lock(this, LicensingContext.LicensingBasePath, initialName, 10))
                {
                    // A null lock means the wait timed out. The call fails with poison sentinels,
                    // but nothing is marked as poisoned, so a later run can succeed.
                    if (interprocessLock != null)
                    {
                        returnValue = CheckSecureDateStore(mode, trialKey, out keylessMajorVersion, out keylessStart, out activationGraceMajorVersion, out activationGraceStart, out trialKeyMajorVersion, out trialKeyUsed);
                        if (returnValue == false)
                            Trace.TraceWarning("Invalid or tampered secure date store\r\nThe secure date store was detected as invalid or possibly tampered, so no grace period can be granted.\r\n");
                    }
                    else
                    {
                        returnValue = false;
                        keylessMajorVersion = -1;
                        keylessStart = DateTimeOffset.MinValue;
                        activationGraceMajorVersion = -1;
                        activationGraceStart = DateTimeOffset.MinValue;
                        trialKeyMajorVersion = -1;
                        trialKeyUsed = BadTrialKey;

                        Trace.TraceWarning("Unable to secure multi-process lock on secure date store\r\nThe attempt to get the lock for access to the secure date store timed out, so the grace periods can not be granted at this time.  This should go away next time you run the application.  If this persists, please report this issue to: support@vendor.example\r\n");

                    }
                }
            }
            catch
            {
                Trace.TraceError("Error validating grace period\r\nAn unexpected error occurred while validating the grace period, so no grace period can be granted.\r\n");

                returnValue = false;
                keylessMajorVersion = -1;
                keylessStart = DateTimeOffset.MinValue;
                activationGraceMajorVersion = -1;
                activationGraceStart = DateTimeOffset.MinValue;
                trialKeyMajorVersion = -1;
                trialKeyUsed = BadTrialKey;
            }

            return returnValue;
        }

        /// <summary>
        /// Validates an existing, but possibly poisoned secure date store without treating it as an error - it's up to the caller to do something about it being poisoned or not
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] ValidateSecureDateStore()
        {
            LicensingContext.ValidateCallStack(2);

            string secureDateStoreName = string.Format(SecureDateStoreFormat, ProductCode, ApplicationCode);
            string secureDateStore = Path.Combine(LicensingContext.LicensingBasePath, secureDateStoreName);

            string initialName = GetInitialName();

            bool poison = false;

            // The logger is per thread (ThreadStatic). A pooled thread may still hold an earlier
            // instance, so that instance is re-initialised rather than reused as is.
            if (t_SecureLogger == null)
            {
                t_SecureLogger = new SecureLogger("License security");
            }
            else
            {
                // If we're on the thread pool, reset first!
                t_SecureLogger.Initialize();
            }

            t_SecureLogger.Information("Secure date store loading for product code", m_ProductCode);
            t_SecureLogger.Information("Secure date store loading for application code", m_ApplicationCode);

            //Check for existance of the file - if it doesn't exist then it was never created, and thus it can't 
            //be validated.  The only reason it would ever be removed is if it were poised and removed by the library.
            bool datesFileExists;
            string[] storedDates;

            try
            {
                // The lookup matches the exact store name. An empty result means the store was
                // never written, or was removed after poisoning, and is handled below.
                storedDates = Directory.GetFiles(LicensingContext.LicensingBasePath, secureDateStoreName) ?? new string[0];

                if (storedDates.Length > 0)
                {
                    //our one findable store - test it!
                    FileAttributes attributes = File.GetAttributes(secureDateStore);
                    datesFileExists = true;

                    t_SecureLogger.Information("Secure date store attributes", (int)attributes);

                    //If it has been flagged readonly or is a directory then we declare it poisoned
                    poison = PoisonKey(initialName, ((((int)attributes) | ((int)FileAttributes.Hidden)) & ((int)(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Directory))) != ((int)FileAttributes.Hidden));
                }
                else
                {
                    datesFileExists = false;
                    t_SecureLogger.Information("Secure date store file does not yet exist", storedDates.Length);
                }
            }
            catch (FileNotFoundException)
            {
                datesFileExists = false;
                t_SecureLogger.Information(@"Secure date store file does not yet exist", @"FileNotFoundException");
            }

            byte[] validDatePayload = null;

            //if it doesn't exist, then we need to grant it or ungrant it
            if (datesFileExists == false)
            {
                //The date store has vanished.  It may or may not be poisoned.  It certainly won't be valid.
                //If it hasn't been poisoned, we need to check now to see if it is poisoned.
                t_SecureLogger.Checkpoint("Checking for key and poison");

                // With no file present, an existing key container means a store once existed and
                // is now gone. PoisonKey is then called with true, so the store is treated as
                // tampered.
                CspKeyContainerInfo initialContainerInfo = GetKeyContainerInfo(initialName);

                //and set it as needed to mark it poisoned if we didn't find the key.
                poison = PoisonKey(initialName, initialContainerInfo != null);

                //if we're not poisoned, then we didn't find a key, and thus this is a failed date store - an empty one.
                if (poison == false)
                {
                    // A zero-length array is the signal for a fresh store. Null is reserved for
                    // poison, so the two must never be swapped.
                    validDatePayload = new byte[0];
                }

                // Permissions are adjusted at most once per instance. The flag is also set on the
                // write and read paths, so later steps skip this call.
                if (initialContainerInfo != null && !m_TriedFixEvaluationKey)
                {
                    //we don't do this as part of LicensingContext.PoisonKey because in theory, until the app
                    //          in question goes into production, it's possible a change might let them get it to work,
                    //          while the production app probably won't ever get a chance to fix it.  No particular reason
                    //          for that, but it still makes sense.
                    m_TriedFixEvaluationKey = true;
                    LicensingContext.FixKeyPermissions(initialContainerInfo.UniqueKeyContainerName, false,
                        "evaluation", true);
                }
            }
            // file it exists, but it's poisoned, nothing we can do to validate it.
            else if (poison == false)
            {
                //Ok, the date file exists un poisoned - let's verify the data contained within it and collect it for our
                //inspectors.

                t_SecureLogger.Checkpoint("Trying to read secure date store");
                validDatePayload = ValidateSecureDateStorePayload(initialName, secureDateStore);

                if (validDatePayload == null)
                    poison = true;

            }

            // Having investigated the date store and determined if it's poisoned - we now communicate the news to our caller            
            if (poison)
            {
                t_SecureLogger.Error("Poison at Point A");
                return null;
            }

            return validDatePayload;
        }

        /// <summary>
        /// Checks the secure date store and updates it if needed.
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckSecureDateStore(SecureDateStoreMode mode, string trialKey, out int keylessMajorVersion, out DateTimeOffset keylessStart, out int activationGraceMajorVersion, out DateTimeOffset activationGraceStart, out int trialKeyMajorVersion, out string trialKeyUsed)
        {
            LicensingContext.ValidateCallStack(2);
            
            // Null means poisoned. An empty array means no store exists yet, and all dates then
            // start unset (MaxValue).
            byte[] validDatePayload = ValidateSecureDateStore();
            
            if (validDatePayload == null)
            {
                keylessMajorVersion = -1;
                keylessStart = DateTimeOffset.MinValue;
                activationGraceMajorVersion = -1;
                activationGraceStart = DateTimeOffset.MinValue;
                trialKeyMajorVersion = -1;
                trialKeyUsed = BadTrialKey;
                return false;
            }

            //We refetch a few things here because ValidateSecureDateStore might do MID-STREAM changes
            string secureDateStoreName = string.Format(SecureDateStoreFormat, ProductCode, ApplicationCode);
            string secureDateStore = Path.Combine(LicensingContext.LicensingBasePath, secureDateStoreName);

            string initialName = GetInitialName();

            bool poison = false;

            bool updateStore = false;

            // When the store is empty there is no old key to delete, and the new file needs its
            // attributes set after the first write.
            bool isEmptyDates = (validDatePayload.Length == 0);
            byte[] extraPayload = null;

            if (isEmptyDates == false)
            {
                // ParseSecureDateStore returns true for poison, the inverse of most bool results
                // in this class.
                poison = ParseSecureDateStore(validDatePayload, out keylessMajorVersion, out keylessStart,
                    out activationGraceMajorVersion, out activationGraceStart, out trialKeyMajorVersion,
                    out trialKeyUsed, out extraPayload);

                t_SecureLogger.Information("Keyless major version", keylessMajorVersion);
                t_SecureLogger.Information("Activation grace major version", activationGraceMajorVersion);
                t_SecureLogger.Information("Trial major version", trialKeyMajorVersion);
                t_SecureLogger.Information("Trial key used", trialKeyUsed);
            }
            else
            {
                // MaxValue marks a period that has not started, while MinValue together with -1
                // marks a poisoned record. The mode logic below depends on keeping these two
                // sentinels apart.
                keylessMajorVersion = 0;
                keylessStart = DateTimeOffset.MaxValue;
                activationGraceMajorVersion = 0;
                activationGraceStart = DateTimeOffset.MaxValue;
                trialKeyMajorVersion = 0;
                trialKeyUsed = null;
            }

            // Having investigated the date store and determined the client dates and if it's poisoned - we now communicate the news to our caller and make any updates we might need while in this locked spot

            if (poison)
            {
                t_SecureLogger.Error("Poison at Point B");

                keylessMajorVersion = -1;
                keylessStart = DateTimeOffset.MinValue;
                activationGraceMajorVersion = -1;
                activationGraceStart = DateTimeOffset.MinValue;
                trialKeyMajorVersion = -1;
                trialKeyUsed = BadTrialKey;

                return false;
            }

            t_SecureLogger.Information("Secure Date Store Mode", (int) mode);

            //---We haven't done any writing yet - and have found the key non-poisoned and unmodified. Our purpose for being here is to determine if a modification is required - haven't gotten there yet - so what do we need to do?
            //----First set EFFECTIVE NOW for unset grace periods, as needed
            DateTimeOffset now = DateTimeOffset.Now;

            switch (mode)
            {
                case SecureDateStoreMode.Load:
                    //The caller merely wants to read in the grace periods that were gathered above
                    return true;

                case SecureDateStoreMode.KeylessTrial:
                    //If we've got a keyless start date, and our major version isn't the current major version for the keyless trial - we remove the keyless start date to allow a keyless trial to start again.
                    if (keylessStart != DateTimeOffset.MinValue && keylessMajorVersion >= 0 && (MajorVersionRunning > keylessMajorVersion))
                        keylessStart = DateTimeOffset.MaxValue;

                    //If we've still got no keyless start date at this point (whether because the start date was erased, no start date existed or NO file existed, set it to this machine's now
                    if (keylessStart == DateTimeOffset.MaxValue)
                    {
                        keylessStart = now;
                        keylessMajorVersion = MajorVersionRunning;
                        updateStore = true;
                    }

                    //Note: If a keyless trial has been activated with the CURRENT major version, then an attempt to activate again (keyless again with the same major version is invalid, and we just ignore it here, but don't change the values.  The license manager knows to refuse the keyless trial, but allow the license to run.
                    break;

                case SecureDateStoreMode.ActivationGrace:
                    //If we've got an activation grace start date, and our major version isn't less than the grace major version for the activation grace - we remove the activation grace start date to allow an activation grace again.
                    if (activationGraceStart != DateTimeOffset.MinValue && activationGraceMajorVersion >= 0 && (MajorVersionRunning > activationGraceMajorVersion))
                        activationGraceStart = DateTimeOffset.MaxValue;

                    //If we've still got no activation grace start date at this point (whether because the start date was erased, no start date existed or NO file existed, and we're a major version after this treatment was given or the same, set it to this machine's now
                    if (activationGraceStart == DateTimeOffset.MaxValue && (MajorVersionRunning >= activationGraceMajorVersion))
                    {
                        activationGraceStart = now;
                        activationGraceMajorVersion = MajorVersionRunning;
                        updateStore = true;
                    }

                    //Note: If an activation grace has been found for a future version, we don't change it.  We let it lapse, but we don't erase any future information or change anything for it.
                    break;

                case SecureDateStoreMode.TrialKey:
                    //if there is a trial key used, it's not the bad key marker, it has been created under a major product version less than this one, and a new not empty trial key has been specified, remove it
                    if (string.IsNullOrEmpty(trialKeyUsed) == false && trialKeyUsed != BadTrialKey
                        && trialKeyMajorVersion >= 0 && (MajorVersionRunning > trialKeyMajorVersion) && string.IsNullOrEmpty(trialKey) == false)
                        trialKeyUsed = null;

                    //--Then if there is no trial key used, and a trial key has been passed to us, set it with our current major version
                    if (string.IsNullOrEmpty(trialKeyUsed) && string.IsNullOrEmpty(trialKey) == false)
                    {
                        trialKeyUsed = trialKey;
                        trialKeyMajorVersion = MajorVersionRunning;
                        updateStore = true;
                    }
                    //--Then if there is already a trial key used, and a trial key has been passed to us - validation done, we may NOT OVER WRITE IT due to current major version - it's a real double dip at that point. End of story!
                    //If neither of these happens, there's nothing to do for the trial key either, which is normal.
                    break;

                case SecureDateStoreMode.SuccessfulActivation:
                    //If there is an activation grace start date without issue - erase it completely.
                    if (activationGraceStart != DateTimeOffset.MinValue && activationGraceStart != DateTimeOffset.MaxValue && activationGraceMajorVersion >= 0)
                    {
                        //erase both the major version number AND the date's version, no residue!
                        activationGraceMajorVersion = 0;
                        activationGraceStart = DateTimeOffset.MaxValue;
                        updateStore = true;
                    }
                    //If we've never had an activation grace, or the stream was broken or a newer version left these items ALSO, we do nothing
                    //Note: If an activation grace has EXPIRED, we STILL erase it at this point!
                    break;
                    
                default:
                    // there should be nothing else possible at this point!
                    break;
            }

            //---Now we know if we're updating the store or not
            //---Do we need to update?
            if (updateStore)
            {
                //-------Rewrite file, then RSA encrypt and sign it and write it to the file
                //Build our payload from the input, with updates as needed
                byte[] datePayload = CreateSecureDateStorePayload(keylessMajorVersion, keylessStart, 
                    activationGraceMajorVersion, activationGraceStart, trialKeyMajorVersion, trialKeyUsed, extraPayload);

                
                //signify the start of our one bad step.
                try
                {
                    // If this isn't the first time we're running - we know there's an old key and we need to kill it off, because we can't read the contents
                    // On the other hand, if it's the first time, we know the old key CANNOT be read because the files aren't there and don't type check or are out of sync
                    if (isEmptyDates == false)
                    {
                        t_SecureLogger.Signal("Entering phase 0");

                        CspParameters cspDelete = new CspParameters();
                        cspDelete.KeyContainerName = initialName;
                        cspDelete.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.NoPrompt;

                        using (RSACryptoServiceProvider rsaDelete = new RSACryptoServiceProvider(cspDelete))
                        {
                            // With PersistKeyInCsp set to false, Clear deletes the container
                            // itself rather than just releasing the handle.
                            rsaDelete.PersistKeyInCsp = false;
                            rsaDelete.Clear();
                        }

                        t_SecureLogger.Checkpoint("Phase 0 complete");
                    }

                    // The key size follows the payload length, so a longer trial key or extra
                    // payload can raise it, up to the 4096-bit limit.
                    int keySize = PickRsaKeySize(datePayload.Length);

                    CspParameters cspCreate = new CspParameters();

                    cspCreate.KeyContainerName = initialName;

                    //We MUST have "UseNonExportableKey" so the instance alone is the only way to keep using the key pair
                    // We also do not want to use a UI for prompting users, especially on a server
                    cspCreate.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseNonExportableKey 
                                      | CspProviderFlags.NoPrompt;
                    cspCreate.CryptoKeySecurity = GetNewKeySecurity(true);

                    
                    t_SecureLogger.Checkpoint("Entering phase 1");

                    using (RSACryptoServiceProvider rsaAsymmetric = new RSACryptoServiceProvider(keySize, cspCreate))
                    {
                        t_SecureLogger.Checkpoint("Checking phase 1");
                        
                        //Validate the integrity of the new key - otherwise we'll never get it type checked and validated.
                        CspKeyContainerInfo containerInfo = rsaAsymmetric.CspKeyContainerInfo;

                        //if we're making a new key, the permissions are wrong, but the caller already had the rights
                        //          to create the key - which would not happen without the app being broken
                        m_TriedFixEvaluationKey = true;
                        LicensingContext.FixKeyPermissions(containerInfo.UniqueKeyContainerName, false, "evaluation", true);
                        
                        //These shouldn't ever happen - if it does we have an important problem in this algorithm
                        if (rsaAsymmetric.KeySize != keySize || rsaAsymmetric.PublicOnly || containerInfo.Accessible == false
                            || containerInfo.Exportable || containerInfo.HardwareDevice)
                        {
                            t_SecureLogger.Error("Invalid in phase 1");
                            throw new ArgumentException("Error creating valid key for date validation.");
                        }
                        
                        //Step one - encrypt the payload
                        t_SecureLogger.Checkpoint("Entering phase 2");

                        // PKCS#1 v1.5 padding (fOAEP false) is used here. That padding limits the
                        // payload to the key size in bytes minus 11, which PickRsaKeySize relies
                        // on.
                        byte[] encryptedPayload = rsaAsymmetric.Encrypt(datePayload, false);

                        t_SecureLogger.Checkpoint("Completed phase 2");

                        //Step two - sign the encrypted payload and prepend the signature
                        byte[] encryptedPayloadSignature = SignPayload(rsaAsymmetric, encryptedPayload, @"SHA1");

                        //Now we validate the the encrypted payload has exactly the expected length
                        //This is probably superfluous, but I don't trust the CAPI here.  
                        t_SecureLogger.Checkpoint("Checking phase 3");

                        int signatureLength = encryptedPayloadSignature.Length;
                        // The reader splits the file in half, so the ciphertext and the signature
                        // must be the same length, or the store could never be read back.
                        if (encryptedPayload.Length != signatureLength)
                        {
                            t_SecureLogger.Error("Mismach in phase 3");
                            throw new ArgumentException("Buffer length mismatch.");
                        }

                        t_SecureLogger.Checkpoint("Completed phase 3");
                        
                        //Step four - send the quite reasonably valid signed payload to the file and finish it up.
                        using (FileStream datesFile = File.Open(secureDateStore, FileMode.OpenOrCreate, FileAccess.Write))
                        {
                            //Step four is meant to start us out already OpenOrCreate, so let's see if we're coherent.
                            t_SecureLogger.Checkpoint("Entering phase 4");

                            // The signature is written first, then the ciphertext.
                            // ValidateSecureDateStorePayload reads them back in this order.
                            datesFile.Write(encryptedPayloadSignature, 0, signatureLength);
                            datesFile.Write(encryptedPayload, 0, signatureLength);
                            datesFile.Flush();

                            t_SecureLogger.Checkpoint("Finishing phase 4");

                            // OpenOrCreate does not truncate, so trailing bytes from a longer
                            // previous file are cut off here. Otherwise the length checks on the
                            // next read would fail.
                            datesFile.SetLength(datesFile.Position);
                        }

                        t_SecureLogger.Checkpoint("Completed phase 4");

                        //Now we adjust the file's attributes - to hide it and normal style
                        if (isEmptyDates)
                        {
                            //preserve all those OS file attributes that implemented for us
                            t_SecureLogger.Checkpoint("Entering phase 5");

                            FileAttributes attrFile = File.GetAttributes(secureDateStore);

                            t_SecureLogger.Checkpoint("Attempting phase 5");
                            // ReadOnly and Directory are cleared and Hidden is set. This is
                            // exactly the state that ValidateSecureDateStore accepts as
                            // unpoisoned.
                            attrFile &= StoreAttrClear;
                            attrFile |= StoreAttrSet;

                            File.SetAttributes(secureDateStore, attrFile);
                            t_SecureLogger.Checkpoint("Completed phase 5");
                        }

                    }
                }
                catch (Exception e)
                {
                    t_SecureLogger.Error("Exception updating secure date store");
                    if ((e is ArgumentException) || (e is GarvatecLicenseException))
                    {
                        t_SecureLogger.Signal(e.Message);
                    }
                    else
                    {
                        // For security reasons, we don't want to disclose too much about how this name ocurred.
                        t_SecureLogger.Information(@"Unexpected exception", e.GetType().Name);
                    }
                    
                    //Poison the file key
                    //---This only happens in very per-cultural situations, where the C# thing just blows chunks itself 
                    //But we're unsure if the key pair is usable - so we need to go back and finalize the poison

                    poison = PoisonKey(initialName, isEmptyDates == false);

                    //----Return false everywhere, and null arrays to single out whomever is checking
                    keylessMajorVersion = -1;
                    keylessStart = DateTimeOffset.MinValue;
                    activationGraceMajorVersion = -1;
                    activationGraceStart = DateTimeOffset.MinValue;
                    trialKeyMajorVersion = -1;
                    trialKeyUsed = BadTrialKey;
                    
                    t_SecureLogger.Signal("Poison at Point C");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Select an appropriate RSA key size for the specified the payload length
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int PickRsaKeySize(int payloadLength)
        {
            //first verify our calling structure
            LicensingContext.ValidateCallStack(1);
            
            //Select the smallest key size whose PKCS#1 v1.5 encryption block (key bytes less 11) holds the payload.

            if (payloadLength <= 181) //181 byte payload
                return 1536; //1536 bits == 192 bytes               
            if (payloadLength <= 245) //245 byte payload
                return 2048; //2048 bits == 256 bytes
            if (payloadLength <= 373) //373 byte payload
                return 3072; //3072 bits == 384 bytes
            if (payloadLength <= 501) //501 byte payload
                return 4096; //4096 bits == 512 bytes <- current maximum RSA key size - maximum payload 501 bytes
            
            t_SecureLogger.Error("Payload too large for encryption");
            t_SecureLogger.Information(@"Payload length", payloadLength);

            // A payload over 501 bytes cannot be stored. The throw reaches the update handler,
            // which poisons the key.
            throw new GarvatecLicenseException("Payload too large for encryption");
        }

        /// <summary>
        /// Creates a securely storable byte array containing the latest values of the dates store
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] CreateSecureDateStorePayload(int keylessMajorVersion, DateTimeOffset keylessStart, int activationGraceMajorVersion, DateTimeOffset activationGraceStart,
            int trialKeyMajorVersion, string trialKeyUsed, byte[] extraPayload)
        {
            //first verify our calling structure
            LicensingContext.ValidateCallStack(3);

            //This is just the inner structure, so we can read the inner structure back and
            //ensure we've got no parsing issues.
            using (MemoryStream payloadStream = new MemoryStream())
            {
                try
                {
                    //write the values out.
                    BinarySerializer.SerializeValue(payloadStream, (short) keylessMajorVersion);
                    BinarySerializer.SerializeValue(payloadStream, keylessStart);
                    BinarySerializer.SerializeValue(payloadStream, (short) activationGraceMajorVersion);
                    BinarySerializer.SerializeValue(payloadStream, activationGraceStart);
                    BinarySerializer.SerializeValue(payloadStream, (short) trialKeyMajorVersion);
                    BinarySerializer.SerializeValue(payloadStream, trialKeyUsed);

                    // Unrecognised trailing bytes read from an existing store are written back
                    // unchanged, so data after the known fields survives a rewrite.
                    if (extraPayload != null && extraPayload.Length > 0)
                    {
                        payloadStream.Write(extraPayload, 0, extraPayload.Length);
                    }
                }
                catch
                {
                    // A null result here would make PickRsaKeySize throw on the null array's
                    // length, which sends the update into the poison path.
                    return null;
                }

                return payloadStream.ToArray();
            }
        }

        /// <summary>
        /// Parse the dates from a secure data store payload.
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ParseSecureDateStore(byte[] validDatePayload, out int keylessMajorVersion, out DateTimeOffset keylessStart, 
                    out int activationGraceMajorVersion, out DateTimeOffset activationGraceStart, 
                    out int trialKeyMajorVersion, out string trialKeyUsed, out byte[] extraPayload)
        {
            //first verify our calling structure
            LicensingContext.ValidateCallStack(3);

            bool poison = false;

            if (validDatePayload == null)
            {
                // If there was an input problem, set up so we always fail-safe

                keylessMajorVersion = -1;
                keylessStart = DateTimeOffset.MinValue;
                activationGraceMajorVersion = -1;
                activationGraceStart = DateTimeOffset.MinValue;
                trialKeyMajorVersion = -1;
                trialKeyUsed = BadTrialKey;
                extraPayload = null;

                // True means poisoned. A null payload is therefore treated as tampering, not as an
                // empty store.
                return true;
            } 
                
            //Now we're in a strange place - we have a readable SIGNED structure on disk now - to make further sense of it
            
            //Take the decrypted structure and put it in a memory stream

            using (MemoryStream validDatesStream = new MemoryStream(validDatePayload))
            {
                try
                {
                    // Set up our defaults if we fail to read it
                    short shortVersion;
                    BinarySerializer.DeserializeValue(validDatesStream, out shortVersion);
                    keylessMajorVersion = shortVersion;
                    keylessStart = DateTimeOffset.MinValue;
                    BinarySerializer.DeserializeValue(validDatesStream, ref keylessStart);
                    BinarySerializer.DeserializeValue(validDatesStream, out shortVersion);
                    activationGraceMajorVersion = shortVersion;
                    activationGraceStart = DateTimeOffset.MinValue;
                    BinarySerializer.DeserializeValue(validDatesStream, ref activationGraceStart);
                    BinarySerializer.DeserializeValue(validDatesStream, out shortVersion);
                    trialKeyMajorVersion = shortVersion;
                    BinarySerializer.DeserializeValue(validDatesStream, out trialKeyUsed);

                    // Any bytes after the known fields are kept as the extra payload, so that
                    // CreateSecureDateStorePayload can write them back unchanged.
                    if (validDatesStream.Length > validDatesStream.Position)
                    {
                        int extraLength = (int)(validDatesStream.Length - validDatesStream.Position);
                        extraPayload = new byte[extraLength];
                        validDatesStream.Read(extraPayload, 0, extraLength);
                    }
                    else
                    {
                        extraPayload = null;
                    }
                }
                catch
                { //If this rather remarkable thing happens - we're just in flagrant violation of known code assumptions.  The gig is up - poison the key.
                    string initialName = GetInitialName();

                    poison = PoisonKey(initialName, true);

                    //And just as above, we return false as failure, and die with invalid results otherwise
                    keylessMajorVersion = -1;
                    keylessStart = DateTimeOffset.MinValue;
                    activationGraceMajorVersion = -1;
                    activationGraceStart = DateTimeOffset.MinValue;
                    trialKeyMajorVersion = -1;
                    trialKeyUsed = BadTrialKey;
                    extraPayload = null;
                }
            }

            return poison;
        }

        /// <summary>
        /// Validates an existing, but possibly poisoned secure date store without treating it as an error - it's up to the caller to do something about it being poisoned or not
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] ValidateSecureDateStorePayload(string initialName, string secureDateStore)
        {
            LicensingContext.ValidateCallStack(2);

            byte[] validatedPayload;

            try
            {
                //Do the file load and decrypt or assume the whole thing is poised - we see real stuff or somewhere, wherever it is, we're wrong
                t_SecureLogger.Checkpoint("Reading all bytes");

                byte[] encryptedDatePayload = File.ReadAllBytes(secureDateStore);
                
                t_SecureLogger.Checkpoint("All bytes read");

                // This caps the read at 10000 bytes, well above the 1024 bytes a 4096-bit store
                // needs, and rejects oversized files before they are parsed.
                if (encryptedDatePayload.LongLength > 10000)
                {
                    throw new ArgumentException("Excessive date store size.");
                }
                
                t_SecureLogger.Checkpoint("Getting memory stream");

                int signatureLength;

                byte[] signature;
                byte[] encryptedPayload;

                //now peel out the signature first - it's chopped in size by the nature of the blob, but we re-cut the blob to be half its total size, because it NECESSARILY has to be a size of 1536, 20248, 3072, or 4096, exactly 8 times the signature length.
                using (MemoryStream encryptedDatesStream = new MemoryStream(encryptedDatePayload))
                {
                    t_SecureLogger.Checkpoint("Checking signature length");

                    // The file is the signature followed by the ciphertext, and both are exactly
                    // one RSA modulus long, so half the file length gives the signature length.
                    // For example, a 2048-bit key gives 256 + 256 = 512 bytes, so the signature
                    // length is 256.
                    signatureLength = (encryptedDatePayload.Length / 2);
                    // 512 bytes is one 4096-bit modulus, the largest key size PickRsaKeySize ever
                    // returns. Anything longer cannot have been written by this class.
                    if (signatureLength > (4096 / 8)) // 4096 bits maximum size for an RSA encryption key
                    {
                        throw new ArgumentException("Excessive length field for RSA signature.");
                    }

                    t_SecureLogger.Checkpoint("Reading signature");

                    signature = new byte[signatureLength];
                    
                    encryptedDatesStream.Read(signature, 0, signatureLength);

                    t_SecureLogger.Checkpoint("Checking data length");

                    long remainingLength = encryptedDatePayload.LongLength - encryptedDatesStream.Position;

                    // An odd or mismatched length leaves a remainder that is not one signature
                    // long. This rejects truncated or padded files before any key is opened.
                    if (remainingLength != signatureLength)
                    {
                        throw new ArgumentException("Invalid length for RSA decryption.");
                    }

                    t_SecureLogger.Checkpoint("Reading data");

                    encryptedPayload = new byte[remainingLength];

                    encryptedDatesStream.Read(encryptedPayload, 0, (int)remainingLength);

                    t_SecureLogger.Checkpoint("Comparing file size");

                    // This mismatch is only logged. The two length checks above already guarantee
                    // the whole buffer was consumed.
                    if (encryptedDatesStream.Position != encryptedDatePayload.Length)
                    {
                        t_SecureLogger.Error("Stream position mismatch");
                        t_SecureLogger.Information(@"Stream position", (int) encryptedDatesStream.Position);
                        t_SecureLogger.Information(@"File length", encryptedDatePayload.Length);
                    }
                }

                //next we want to verify the signature is useful - we use that for poisoning - make sure it's a good one!
                CspParameters csp = new CspParameters();

                //Now our legit key comes into play
                csp.KeyContainerName = initialName;
                // UseExistingKey makes opening fail when the container is missing instead of
                // silently creating a fresh key, which could never verify the stored signature.
                csp.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey
                           | CspProviderFlags.NoPrompt;

                t_SecureLogger.Checkpoint("Getting RSA key");

                using (RSACryptoServiceProvider rsaAsymmetric = new RSACryptoServiceProvider(csp))
                {
                    t_SecureLogger.Checkpoint("Checking key container info");

                    // Verify container info

                    CspKeyContainerInfo containerInfo = rsaAsymmetric.CspKeyContainerInfo;

                    //It could change colors in the middle of this, so we don't react on the bad side
                    if (m_TriedFixEvaluationKey == false)
                    {
                        //if we're getting the date store, then let's try to fix the permissions in case 
                        //          there are security issues with
                        //          the user who hit this point before
                        m_TriedFixEvaluationKey = true;

                        LicensingContext.FixKeyPermissions(containerInfo.UniqueKeyContainerName, false,
                            "evaluation", true);
                    }

                    if (rsaAsymmetric.PublicOnly || containerInfo.Accessible == false || containerInfo.Exportable
                        || containerInfo.HardwareDevice)
                        throw new ArgumentException("Invalid key for date validation.");

                    t_SecureLogger.Checkpoint("Checking key size");

                    // The key in the container must be exactly the size that produced this file.
                    // For example, a 256-byte signature requires a 2048-bit key, so a file paired
                    // with a replaced key fails here.
                    if (rsaAsymmetric.KeySize != (signatureLength * 8))
                    {
                        //The key size needs to be 8 times the length of the signature in the file.
                        throw new ArgumentException("Mismatched key size for RSA signature.");
                    }

                    t_SecureLogger.Checkpoint("Verifying signature");

                    bool validSignature;

                    try
                    {
                        // The signature covers the ciphertext, not the plaintext, so tampering is
                        // caught before the decrypt step runs.
                        validSignature = VerifySignature(rsaAsymmetric, encryptedPayload, @"SHA1", signature);
                        t_SecureLogger.Checkpoint("Path SHA1");
                    }
                    catch
                    {
                        t_SecureLogger.Signal("Exception from SHA1");
                        //if the SHA1 verification fails outright, we treat the signature as invalid
                        validSignature = false;
                    }

                    // A verify call that throws is treated the same as a mismatched signature, so
                    // every failure path ends in a null payload and a poisoned key.
                    if (validSignature == false)
                    {
                        throw new ArgumentException("Invalid date store signature.");
                    }

                    t_SecureLogger.Checkpoint("Decrypting date store");

                    //Then decrypt the encrypted data so we can read it all, or error out if something went wrong.
                    validatedPayload = rsaAsymmetric.Decrypt(encryptedPayload, false);

                    t_SecureLogger.Checkpoint("Completed decryption of date store");
                }
            }
            catch (Exception e)
            {
                t_SecureLogger.Error("Exception recovering secure date store");
                if (e is ArgumentException)
                {
                    t_SecureLogger.Signal(e.Message);
                }
                else
                {
                    // For security reasons, we don't want to disclose too much about how this name ocurred.
                    t_SecureLogger.Information(@"Unexpected exception", e.GetType().Name);
                }

                validatedPayload = null;
            }

            // Any failure to load, verify or decrypt poisons the container, so a store that fails
            // once keeps failing on every later run.
            if (validatedPayload == null)
                PoisonKey(initialName, true);

            return validatedPayload;
        }

        private byte[] SignPayload(RSACryptoServiceProvider rsaSign, byte[] payload, string hashAlgorithm)
        {
            byte[] hash = LicensingContext.ComputeSha1Hash(payload);
            byte[] signLoad = rsaSign.SignHash(hash, hashAlgorithm);

            return signLoad;
        }

        private bool VerifySignature(RSACryptoServiceProvider rsaVerify, byte[] payload, string hashAlgorithm, byte[] signature)
        {
            byte[] hash = LicensingContext.ComputeSha1Hash(payload);
            bool valid = rsaVerify.VerifyHash(hash, hashAlgorithm, signature);

            return valid;
        }

        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetInitialName()
        {
            //first verify our calling structure
            LicensingContext.ValidateCallStack(2);

            // The container name depends on this assembly's public key hash plus the product and
            // application codes. Each product and application pair therefore gets its own stable
            // key container.
            byte[] publicKey = Assembly.GetExecutingAssembly().GetName().GetPublicKey();
            byte[] hash = LicensingContext.ComputeSha1Hash(publicKey);

            //get as much of the hash as we want
            int pkhashlength = hash.Length;
            // SHA-1 produces 20 bytes, so this cap matches the 20 scramble bytes. If the hash were
            // shorter, the remaining bytes would use zero.
            if (pkhashlength > 20)
                pkhashlength = 20;

            //Prework on the scrambling in/out operations
            int contextCode = ProductCode;
            int moduleCode = ApplicationCode;

            //Switch the top and bottom nibble of the context code context code is always going 
            //          to be a 1 or 2 so it should never matter after we do this operation
            contextCode = (((contextCode & 0xf) << 4) | ((contextCode & 0xf0) >> 4));
            
            byte[] scrambles = new byte[20];
            int j;
            for (j = 0; j < scrambles.Length; j++)
            {
                //use a fixed guaranteed random 20 bytes
                int randomValue = "opangajdogjkabngajka"[j];

                //Xor the bits and clamp to the internal range, then Xor it with our file key
                //so it employs the old trick of being unrecognizable without the hash, and then
                // scrambles the output
                randomValue = ((randomValue ^ (randomValue >> 8) ^ moduleCode) 
                               ^ ((j % 2) == 0 ? contextCode : 0)) & 0xFF;
                scrambles[j] = (byte)((j < pkhashlength ? hash[j] : 0) ^ randomValue);
            } //and we've got a completely reproducible GUID depending upon our leaked key

            // Twenty bytes encode as 28 Base64 characters with one '=' of padding, which is
            // removed. '/' is replaced because the name is used as a key container name.
            string identity = Convert.ToBase64String(scrambles);
            //clean up the padding and odd characters to finish the job
            identity = identity.Replace(@"=", string.Empty);
            identity = identity.Replace(@"/", @"-");
            // Upper-casing can map two different encodings to the same name, but the name is
            // always derived the same way for a given product and application.
            identity = identity.ToUpperInvariant();

            return identity;
        }

        /// <summary>
        /// Gets the key container info for the specified container, or no if not found
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CspKeyContainerInfo GetKeyContainerInfo(string containerName)
        {
            LicensingContext.ValidateCallStack(2);

            //Note - this method should ONLY be used to determine if a container is VALID to disposition.

            CspKeyContainerInfo keyContainerInfo;
            CspParameters csp = new CspParameters();

            csp.KeyContainerName = containerName;

            // UseExistingKey means these probes never create a container, so checking for a key
            // leaves no trace.
            CspProviderFlags flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey;

            //first try with NoPrompt
            csp.Flags = flags | CspProviderFlags.NoPrompt;

            try
            {
                t_SecureLogger.Checkpoint("Checking key container info with NoPrompt");

                using (RSACryptoServiceProvider rsaAsymmetric = new RSACryptoServiceProvider(csp))
                {
                    t_SecureLogger.Signal("Found an existing key in first check");
                    keyContainerInfo = rsaAsymmetric.CspKeyContainerInfo;

                    t_SecureLogger.Information(@"Key container info", string.Format("{0} {1}", keyContainerInfo.Exportable, keyContainerInfo.RandomlyGenerated));
                }
            }
            catch
            {
                //We don't REALLY expect an error here.
                t_SecureLogger.MarkCheckpoint();

                keyContainerInfo = null;
                
            }

            //and if not try without NoPrompt if we haven't got it yet - it doesn't work well for us
            if (keyContainerInfo == null)
            {
                //try again without noprompt this time.
                csp.Flags = flags & ~CspProviderFlags.NoPrompt;

                try
                {
                    t_SecureLogger.Checkpoint("Checking key container info without NoPrompt");

                    using (RSACryptoServiceProvider rsaAsymmetric = new RSACryptoServiceProvider(csp))
                    {
                        t_SecureLogger.Signal("Found an existing key in second check");
                        keyContainerInfo = rsaAsymmetric.CspKeyContainerInfo;

                        t_SecureLogger.Information(@"Key container info", string.Format("{0} {1}", keyContainerInfo.Exportable, keyContainerInfo.RandomlyGenerated));
                    }
                }
                catch
                {
                    //We don't REALLY expect an error here.
                    t_SecureLogger.MarkCheckpoint();

                    keyContainerInfo = null;
                    t_SecureLogger.Signal("No existing key found in second check");
                }
            }

            //note that get only returns the VISIBLE key, even if 2 containers are present - because RSA installs that way.
            return keyContainerInfo;
        }

        /// <summary>
        /// Destroys the key, optionally doing forensics before making the destruction
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool PoisonKey(string containerName, bool doPoison)
        {
            LicensingContext.ValidateCallStack(2);

            bool poison;
            CspParameters csp = new CspParameters();

            csp.KeyContainerName = containerName;

            //DSS doesn't type validate well with RSA because RSA didn't agree to the latest signature standard, so 
            // there's no way to really put a real RSA key in a DSS container.                    
            CspProviderFlags flags = CspProviderFlags.UseMachineKeyStore | (doPoison ? CspProviderFlags.NoFlags : CspProviderFlags.UseExistingKey);
            
            //first try with NoPrompt for non-GUI usage
            csp.Flags = flags | CspProviderFlags.NoPrompt;
            //but daggone it, C# asserts poorly typed keys are in place, so we're using DSS with RSA key pairs, because it's ok that way - DSS_DH should NEVER be used, but who 
            //says we can't murder the key for our own convenience with it?!
            csp.ProviderType = PROV_DSS_DH;

            CspKeyContainerInfo containerInfo = null;

            try
            {
                t_SecureLogger.Checkpoint(doPoison ? "Setting poison with NoPrompt" : "Checking poison with NoPrompt");

                using (DSACryptoServiceProvider dssMurderFile = new DSACryptoServiceProvider(csp))
                {
                    poison = true; //if we got that far, success!
                    t_SecureLogger.Signal(doPoison ? "Poison set in first attempt" : "Poison found in first check");

                    containerInfo = dssMurderFile.CspKeyContainerInfo;
                }

            }
            catch
            {
                //This is NOT a totally unreasonable case, since creating the key set can cause exceptions to be thrown, and the UseMachine key store thingie
                //expects to be able to prompt the user for vital permissions - not good in a server app.  Sometimes.

                t_SecureLogger.MarkCheckpoint();

                //do nothing, poison could be either way now.
                poison = false;
            }

            //and if not try without NoPrompt if we haven't got it yet - it doesn't kill a hung up service application so well.
            if (poison == false)
            {
                //try again without noprompt this time
                csp.Flags = flags & ~(CspProviderFlags.NoPrompt);

                try
                {
                    t_SecureLogger.Checkpoint(doPoison ? "Setting poison without NoPrompt" : "Checking poison without NoPrompt");

                    using (DSACryptoServiceProvider dssMurderFile = new DSACryptoServiceProvider(csp))
                    {
                        poison = true;
                        t_SecureLogger.Signal(doPoison ? "Poison set in second attempt" : "Poison found in second check");

                        containerInfo = dssMurderFile.CspKeyContainerInfo;

                        //We can expect failure here if we're checking, not killing it off
                    }
                }
                catch
                {
                    //Next we get this exception when the DSS provider refuses to work on an RSA key - i.e. because of current .NET implementation issues, 
                    //even though this is allowed by the current specification and ONLY ONLY ONLY happens when the file is really not likely to work, but this seems to be the .NET design.
                    t_SecureLogger.MarkCheckpoint();
                    
                    //if we were setting poison we still treat it as poisoned; if we were only checking, none was found
                    poison = doPoison;
                }
            }

            // Permissions are fixed on the marker container whenever one was opened, whether it
            // was created here or already existed.
            if (containerInfo != null)
            {
                //Any actual rights to destroy the key is better than nothing - nothing comes from failing to do this, except no forensics, which just make 
                //          sense somehow, except that the SLOW service doesn't need to do that.
                LicensingContext.FixKeyPermissions(containerInfo.UniqueKeyContainerName, true, null, true);
            }

            return poison;
        }
        #endregion
    }
}
