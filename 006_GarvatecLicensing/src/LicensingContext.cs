using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Licensing.Internal;
using Garvatec.Licensing.Windows;
using Microsoft.Win32;

namespace Garvatec.Licensing
{
    using Monitor = System.Threading.Monitor;

    /// <summary>
    /// An object used to encapsulate the current data configuration.
    /// </summary>
    [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
    public static class LicensingContext
    {
        internal const string TestLicenseServerUrl = "https://test.vendor-licensing.example/External/Services/Licensing.asmx";
        internal const string ProdLicenseServerUrl = "https://www.vendor-licensing.example/External/Services/Licensing.asmx";

        internal const string MachineKeyContainerName = "Garvatec_Activation_Enc_Key";

        /// <summary>
        /// The trial key value returned when the saved secure date store is found to be invalid.
        /// </summary>
        /// <remarks>
        /// May not store this value via SequreDateStore.Store as it is not a valid trial key value.
        /// </remarks>
        internal const string BadTrialKey = "BAD";

        private const string SecureDateStoreOldName = "Dates.gls";
        private const string SecureDateStoreOldLockName = "Dates";
        private const string SecureDateStoreFormat = "Dates_{0}.gls";
        private const string SecureDateStoreLockNameFormat = "Dates_{0}";

        /// <summary>
        /// Used to match files by product and application when performing searches for all activated activation key files.
        /// </summary>
        /// <remarks>
        /// First argument is the 4 digit product code.
        /// Second argument is the 3 digit application code.
        /// </remarks>
        private const string FeatureKeyFilesMatchFormat = "Feature_{0}_{1}_???.glk";
        /// <summary>
        /// Used when writing an activation key file to disk to ensure it is unique by product, application, and feature.
        /// </summary>
        /// <remarks>
        /// First argument is the 4 digit product code.
        /// Second argument is the 3 digit application code.
        /// Third argument is the 3 digit feature code.
        /// </remarks>
        private const string FeatureKeyFileNameFormat = "Feature_{0}_{1}_{2:000}.glk";
        /// <summary>
        /// The file name format used before product and application codes were part of the feature key file name.
        /// Only product code 1, application code 1 keys were ever stored in this format, so when loading that
        /// combination we first check and migrate a file in the previous name scheme as well.
        /// </summary>
        /// <remarks>
        /// Single argument is the 3 digit feature code.  
        /// Only applies for product code 1, and application code 1.
        /// </remarks>
        private const string FeatureKeyOldNameFormat = "Feature_{0:000}.glk";

        /// <summary>
        /// Used to match files by product and application when performing searches for all activated OEM license files.
        /// </summary>
        /// <remarks>
        /// First argument is the 4 digit product code.
        /// Second argument is the 3 digit application code.
        /// </remarks>
        private const string OemFeatureKeyFilesMatchFormat = "OEM_{0}_{1}_???_*.glo";

        private const string ActivationRequestExtension = "glr";
        internal const string ActivationKeyExtension = "gla";
        internal const string TempFileExtension = ".new";

        private const string FileFilterActivationRequest = "Activation Request (*.glr)|*.glr|All Files (*.*)|*.*";
        internal const string FileFilterActivationKey = "License Activation (*.gla)|*.gla|All Files (*.*)|*.*";

        internal const int MinProductCode = 1;
        internal const int MaxProductCode = 2;
        internal const int MinApplicationCode = 1;
        internal const int MaxApplicationCode = 255;
        internal const int MinFeatureCode = 1;
        internal const int MaxFeatureCode = 255;

        private const FileAttributes StoreAttrMask = FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Directory;
        private const FileAttributes StoreAttrSet = FileAttributes.Hidden;
        private const FileAttributes StoreAttrClear = ~(FileAttributes.ReadOnly | FileAttributes.Directory);

        private const int PROV_RSA_FULL = 1;
        private const int PROV_DSS_DH = 13;

        private const CryptoKeyRights KeyUserRights = CryptoKeyRights.ReadData | CryptoKeyRights.WriteData |
                                                      CryptoKeyRights.ReadExtendedAttributes | CryptoKeyRights.ReadAttributes |
                                                      CryptoKeyRights.Delete | CryptoKeyRights.ReadPermissions | CryptoKeyRights.Synchronize;

        internal const string GarvatecLibraryPublicKey = "00240000048000009400000006020000002400005253413100040000010001000fb2ab13e9db180c89e558e0ac32d517f34ddd626fa40293275378577e4a202d2c8095b2327eaac86dc884333d41b1763cfaad61c7bc7e9e959739f08854d71024feff627e8ef86945f430062c4d959bc50da3d27198db758498f406899ab06f1e32fcb6b213525d751e97ec0aa06776bfd21cc9992775a627c317e231d6adc7";
        internal const string GarvatecLibraryPublicKeyToken = "ykKh7o0uQtM=";

        internal const string VistaDBAppPublicKey = "002400000480000094000000060200000024000052534131000400000100010073b2b97f8a94c718451126e16c29aadffe0160294bf04f8d3e56d60199ef1dda4745875477460154df43c5779e10686fb13943d122033e27cdeef10f74e27771ab38cfbfefca79485eec8a713a7a0def5f320f2d96cc8916e9eb92e1a98f5dda93a6d062e42fd6b0de465e69a7cee288eb66691ea0b903e0eb8ce3821976cbac";
        internal const string VistaDBAppPublicKeyToken = "13oNs9IegSg=";
        internal const string VistaDBEnginePublicKey = "0024000004800000940000000602000000240000525341310004000001000100252242ea001093a5f468db7756d556ace963806e5564832f9346305d47a4dd81a896a485617cf8006e37e4a25048df0bdcac004cf5f339e22aa77aa243a0f67f41732f85ef47d151768807623973f2980a0f91ea8926c80bbc1d5fa662ad795ee6b62293c503fef640eee09b1c13bc0d7068d03904e69b86f5f653a8fa1fe2b1";
        internal const string VistaDBEnginePublicKeyToken = "38k1r+ISVGE=";

        private static readonly object g_UserInterfaceThreadLock = new object();
        private static readonly object g_LicensesLock = new object();

        private static readonly ContextSummary g_ContextSummary;

        private static readonly string g_MachineKey;

        private static readonly string g_KeyRepositoryPath;

        private static readonly string g_LicensingBasePath;
        public static string LogCategory = "Garvatec.Licensing";

        private static readonly Dictionary<int, LicenseDefinition> g_LicenseDefinitions = new Dictionary<int, LicenseDefinition>();
        private static readonly Dictionary<int, ApplicationFeatureLicense> g_Licenses = new Dictionary<int, ApplicationFeatureLicense>();
        private static readonly Dictionary<int, string> g_TrialKeysUsed = new Dictionary<int, string>();
        private static readonly Dictionary<int, string[]> g_MarketingMessagesMap = new Dictionary<int, string[]>();

        private static bool g_Initialized;
        private static int g_ProductCode;
        private static int g_ApplicationCode;
        
        private static bool g_UserInterfaceThreadActive;
        private static Thread g_UserInterfaceThread;
        private static string g_ProductName;
        private static string g_ApplicationName;
        private static string g_LicensedProductName;
        private static string g_LicensedApplicationName;
        private static Version g_ApplicationVersion;

        private static bool g_SetApplicationNameUnlocked;

        private static DateTimeOffset? g_BaselineDt;

        private static DateTimeOffset? g_ActivationDt;
        private static DateTimeOffset g_ActivationRefreshNextCheck;
        private static DateTimeOffset g_ActivationRefreshLastCompleted;
        private static volatile bool g_TriedFixActivationKey;
        private static volatile bool g_TriedFixEvaluationKey;

        [ThreadStatic]
        private static SecureLogger t_SecureLogger;

        public static event ProductApplicationCodesEventHandler GetProductApplicationCodes;
        public static event LicenseDefinitionEventHandler GetLicenseDefinition;
        public static event ApplicationFeatureKeyEventHandler GetDefaultFeatureKey;
        public static event EventHandler GetApplicationName;

        public static event MarketingMessagesEventHandler GetMarketingMessages;

        static LicensingContext()
        {
            g_ContextSummary = new ContextSummary();
            // The machine key is the OS version plus "~" plus the lower-cased host name. Host name
            // case therefore does not change it, but an OS version change does.
            g_MachineKey = g_ContextSummary.OSVersion + "~" + g_ContextSummary.HostName.ToLowerInvariant();

            //Make sure the path to the activation files exist.
            g_LicensingBasePath = Garvatec.Data.PathManager.FindBestPath(Data.PathType.CommonApplicationData);
            // An empty result means PathManager found no usable folder. The fallback path is still
            // used so activations can be registered for this session, even if the folder cannot be
            // written.
            if (String.IsNullOrEmpty(g_LicensingBasePath))
            {
                //first make sure the main path exists,
                g_LicensingBasePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                g_LicensingBasePath = Path.Combine(g_LicensingBasePath, "Garvatec");

                Trace.TraceError("Licensing directory error\r\n" +
                                 "Unable to create and/or write to the Licensing directory under: '{0}'\r\n" +
                                 "Without proper access to the Licensing directory it will not be possible to save " +
                                 "license activations nor to start an unlicensed grace period.  " +
                                 "Have your system administrator ensure that the Garvatec directory above " +
                                 "exists and grants read and write (Modify) access to all users.\r\n",
                                 g_LicensingBasePath);

                //and then add on our path.  Even if the directory creation fails, we want to be
                //able to "register" our activations if possible
                g_LicensingBasePath = Path.Combine(g_LicensingBasePath, "Licensing");
            }

            // The key repository and the licensing base are the same folder.
            g_KeyRepositoryPath = g_LicensingBasePath;

            //and we don't start anything really up from the static constructor.
        }

        #region Public Properties and Methods

        public static void Initialize()
        {
            // Initialize takes g_LicensesLock even when called from Validate, which already holds
            // it. Monitor locks are re-entrant on the same thread, so this does not deadlock.
            lock (g_LicensesLock)
            {
                // A second call always throws. Validate checks g_Initialized under the same lock,
                // so it never triggers this.
                if (g_Initialized)
                    throw new InvalidOperationException("Licensing context must not be initialized more than once.");

                if (GetProductApplicationCodes == null)
                    throw new InvalidOperationException("Unable to initialize licensing context without a subscriber to provide product and application codes.");

                int productCode;
                int applicationCode;
                string licensedProductName;
                string licensedApplicationName;
                // Both codes must be non-zero, or initialization fails before any state is kept.
                if (OnGetProductApplicationCodes(out productCode, out applicationCode, out licensedProductName, out licensedApplicationName) == false)
                    throw new InvalidOperationException("Unable to initialize licensing context without valid product and application codes.");
                g_ProductCode = productCode;
                g_ApplicationCode = applicationCode;
                g_LicensedProductName = licensedProductName;
                g_LicensedApplicationName = licensedApplicationName;

                if (OnGetApplicationName() == false)
                {
                    throw new InvalidOperationException("Unable to initialize licensing context without valid application name and version.");
                }

                // The flag is set before files are loaded. A failure while loading licenses below
                // leaves the context initialized, and Initialize cannot be re-run.
                g_Initialized = true;
            }

            //If it turned out to be product 1 / application 1, see if we don't already have stored an "old"
            //product format activation.
            if (g_ProductCode == 1 && g_ApplicationCode == 1)
            {
                // Only product 1 / application 1 ever used the old file names, so only that pair
                // is migrated, and only for feature 1.
                FixOldFeatureKeyFile(1);
            }

            //Load all of our stored licenses.
            List<ApplicationFeatureLicense> activatedLicenses = ReadActivationFiles(true);
            foreach (ApplicationFeatureLicense activatedLicense in activatedLicenses)
            {
                // Each file's license replaces any earlier entry with the same feature code. When
                // an OEM file and an activation file share a code, the activation file, read
                // later, wins.
                StoreLicense(activatedLicense.FeatureCode, activatedLicense);
            }

            //start asynchronously refreshing our licensing for this application/version 
            //against the activation server.  The async refresh will take care of not
            //refreshing it if there's a recent refresh already available.
            //In some hosted environments querying the network state fails,
            //so if we have the problem we don't start the refresh at all.
            try
            {
                // This call only probes whether network queries work here. Its result is not used.
                NetworkInterface.GetIsNetworkAvailable();
            }
            catch (Exception ex)
            {
                // MaxValue makes any waiting refresh loop sleep forever. Here it also returns
                // before the refresh thread is started.
                g_ActivationRefreshNextCheck = DateTimeOffset.MaxValue;
                Trace.TraceInformation("Cancelling activation refresh\r\n" +
                                       "License activation refresh for {0} will not be" +
                                       "attempted because querying the network state produced an error.  " +
                                       "The network can not be accessed within some environments " +
                                       "such as Visual Studio add-ins.  " +
                                       "Further checks will not be made until licensing is reloaded." + 
                                       "\r\nException ({1}): {2}", g_ProductName, ex.GetType().FullName, ex.Message, ex.StackTrace, ex);
                return;
            }

            {
                Thread refreshThread = new Thread(AsyncRefreshActivation);
                // A background thread does not keep the process alive on exit.
                refreshThread.IsBackground = true;
                refreshThread.Name = "Activation Refresh";
                refreshThread.TrySetApartmentState(ApartmentState.MTA);
                refreshThread.Start();
            }
        }

        /// <summary>
        /// The name of the product as the Licensing system knows it.
        /// Usually this value is acquired from the GetApplicationName event as specified by the host
        /// for LicensingContext.  You may set this information at any time using the
        /// LicensingContext.SetApplicationName() method or by the GetApplicationName event provided
        /// that licensing has not yet been finalized.
        /// </summary>
        /// <value>
        /// If the initial context values haven't been supplied, it inherits the
        /// name from the Common logic context.
        /// </value>
        public static string ProductName
        {
            get
            {
                return g_ProductName;
            }
        }

        /// <summary>
        /// The name of the host application as the Licensing system knows it.
        /// Usually this value is acquired from the GetApplicationName event as specified by the host
        /// for LicensingContext.  You may set this information at any time using the
        /// LicensingContext.SetApplicationName() method or by the GetApplicationName event provided
        /// that licensing has not yet been finalized.
        /// </summary>
        /// <value>
        /// If the initial context values haven't been supplied, it inherits the
        /// name from the Common logic context.
        /// </value>
        public static string ApplicationName
        {
            get
            {
                return g_ApplicationName;
            }
        }

        /// <summary>
        /// The currently licensed product name
        /// </summary>
        public static string LicensedProductName
        {
            get
            {
                // An empty licensed name falls back to the display product name, so a license can
                // be sold under a different name from the one shown.
                if (String.IsNullOrEmpty(g_LicensedProductName))
                    return g_ProductName;

                return g_LicensedProductName;
            }
        }

        /// <summary>
        /// The currently licensed application name
        /// </summary>
        public static string LicensedApplicationName
        {
            get
            {
                // Same fallback for the application name.
                if (String.IsNullOrEmpty(g_LicensedApplicationName))
                    return g_ApplicationName;

                return g_LicensedApplicationName;
            }
        }

        /// <summary>
        /// The caption to use for the part of a Licensing user interface that will show 
        /// the client's application name.
        /// </summary>
        public static string ApplicationCaption
        {
            get
            {
                return g_ProductName + " " + g_ApplicationName;
            }
        }

        /// <summary>
        /// The version of the product comprising this application
        /// </summary>
        public static Version ApplicationVersion
        {
            get
            {
                // The explicitly set version is preferred. Otherwise the context summary's version
                // is used, and a copy is returned so callers cannot change the stored one.
                Version version = g_ApplicationVersion;
                if (version == null)
                {
                    version = g_ContextSummary.ApplicationVersion;
                }

                if (version != null)
                    return (Version)version.Clone();

                return null;
            }
        }

        public static bool IsInitialized
        {
            get
            {
                return g_Initialized;
            }
        }

        /// <summary>
        /// This method is only called from the ApplicationState class.
        /// </summary>
        public static bool TryGetValue(int featureCode, out ApplicationFeatureLicense license)
        {
            bool foundLicense;
            lock (g_LicensesLock)
            {
                foundLicense = g_Licenses.TryGetValue(featureCode, out license);
                //We need to notify in here in case we were waiting because we were 
                //displaying the license dialog.
                Monitor.PulseAll(g_LicensesLock);
            }

            return foundLicense;
        }

        /// <summary>
        /// This is the command method for validating a license state.
        /// </summary>
        public static ApplicationFeatureLicense Validate(int featureCode)
        {
            return Validate(featureCode, false);
        }

        /// <summary>
        /// This is a command method for checking the current license state and performing any required actions.
        /// </summary>
        ///<remarks>
        /// <para>If user interface is allowed and no valid, activated, non-trial license is currently available
        /// displays the licensing user interface.</para>
        /// <para>Validation is performed on a per-feature-code basis.  If you have multiple features being tracked (such as Professional vs.
        /// Standard mode) you should validate each feature you want to check.</para>
        /// </remarks>
        public static ApplicationFeatureLicense Validate(int featureCode, bool allowUserInterface)
        {
            ApplicationFeatureLicense result;

            // Initialization is checked under the lock, so two threads validating at once cannot
            // both run Initialize.
            lock (g_LicensesLock)
                if (g_Initialized == false)
                    Initialize();

            if (TryGetValue(featureCode, out result) == false)
            {
                //no license exists for the requested feature
                Trace.WriteLine(String.Format("No existing license found\r\nNo existing license found for feature code {0}.\r\nGenerating a default license.", featureCode));
                result = GenerateDefaultLicense(featureCode);
                // A null result is stored too. A later TryGetValue then finds the key and does not
                // build a default again, until StoreLicense replaces it.
                StoreLicense(featureCode, result);
            }
            else
            {
                Trace.WriteLine(String.Format("Found existing license\r\nLookup found a license for feature code {0}.\r\n{1}", featureCode, (result == null) ? "But it was null." : "And it is not null."));
            }

            if (allowUserInterface)
            {
                // The dialog is shown for any missing, invalid, unactivated or trial license, so a
                // running trial still prompts the user when UI is allowed.
                if (result == null || !result.IsValid || !result.IsActivated || result.IsTrial)
                {
                    if (result == null)
                    {
                        Trace.WriteLine("Best starting license\r\nThe best starting license is:  null.");
                    }
                    else
                    {
                        Trace.WriteLine(String.Format("Best starting license\r\nThe best starting license is:  {0}", result.ToString()));
                    }
                    // The dialog's outcome is read back from g_Licenses, so result may be null
                    // even if a license was passed in.
                    result = DisplayLicensingDialog(featureCode, result, LicensingDialogAction.AutoSelect);
                }
            } 

            Trace.WriteLine(String.Format("Licensing Validation Completed\r\nThe final result of validating the license for feature {0} is:\r\n{1}", featureCode, (result == null) ? "(No license could be determined)" : result.ToString()));
            
            return result;
        }

        /// <summary>
        /// Displays the licensing user interface to enter a key for the specified feature.
        /// </summary>
        public static ApplicationFeatureLicense EnterKey(int featureCode)
        {
            ApplicationFeatureLicense app;
            TryGetValue(featureCode, out app);
            // The current license may be null, and the dialog then starts with nothing to show.
            return DisplayLicensingDialog(featureCode, app, LicensingDialogAction.EnterKey);
        }

        /// <summary>
        /// Displays the licensing user interface to activate the key for the specified feature.
        /// </summary>
        public static ApplicationFeatureLicense ActivateKey(int featureCode)
        {
            ApplicationFeatureLicense app;
            TryGetValue(featureCode, out app);
            return DisplayLicensingDialog(featureCode, app, LicensingDialogAction.ActivateKey);
        }
        #endregion

        #region Action Methods

        /// <summary>
        /// Writes out a user defined activation request file to a location of the user's choosing if they click OK.
        /// </summary>
        /// <remarks>Only called from the LicensingDialog.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SaveManualActivationRequest(ApplicationFeatureKey featureKey)
        {
            ApplicationInfo appInfo = GetApplicationInfo();
            ComputerInfo computerInfo = GetComputerInfo();

            string request = ActivationKey.GenerateManualActivationRequest(appInfo, featureKey.Key, computerInfo);
            
            SaveFileDialog requestFileDialog = new SaveFileDialog();
            requestFileDialog.Filter = LicensingContext.FileFilterActivationRequest;
            requestFileDialog.DefaultExt = LicensingContext.ActivationRequestExtension;
            requestFileDialog.FileName = "Activation request";

            DialogResult dialogResult = requestFileDialog.ShowDialog();
            // Only OK counts. Any other dialog result writes nothing and returns false.
            bool keepGoing = (dialogResult == DialogResult.OK);

            if (keepGoing)
            {
                try
                {
                    File.WriteAllText(requestFileDialog.FileName, request, new UTF8Encoding());
                    Trace.TraceInformation("Manual activation request written\r\n" +
                                           "Manual activation request saved to file: \"{0}\"\r\n",
                                           requestFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    // A write failure is reported to the caller as false, the same as a cancel.
                    keepGoing = false;
                    Trace.TraceWarning("Manual activation request file error\r\n" +
                                       "An error occurred while trying to save a manual activation request " +
                                       "file to: \"{0}\"\r\n" +
                                       "{1}: {2}\r\n",
                                       requestFileDialog.FileName, ex.GetType().Name, ex.Message, ex);
                }
            }
            else
            {
                Trace.TraceInformation("Manual activation request aborted\r\nCancelled because user clicked {0}", dialogResult.ToString());
            }

            return keepGoing;
        }

        public static void DisplayBuyNow()
        {
            DisplayWebPage("Buy-Now.aspx");
        }

        public static void DisplayExtendTrial()
        {
            DisplayWebPage("Extend-Trial.aspx");
        }

        public static void DisplayRegisterNow()
        {
            DisplayWebPage("Register-Now.aspx");
        }

        public static void DisplaySupportPage()
        {
            DisplayWebPage("Support.aspx");
        }

        public static void DisplayManualActivation()
        {
            DisplayWebPage("Manual-Activation.aspx");
        }

        public static string CalculateWebUrl(string pageFileName)
        {
            string url = CommonCentralLogic.CalculateWebUrl(pageFileName, LicensedProductName, LicensedApplicationName, ApplicationVersion);

            return url;
        }

        public static void DisplayWebPage(string pageFileName)
        {
            CommonCentralLogic.DisplayWebPage(pageFileName, LicensedProductName, LicensedApplicationName, ApplicationVersion);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// An internal method to expose the internally calculated licensing folder information.
        /// </summary>
        internal static string LicensingBasePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            get
            {
                ValidateCallStack(1);
                return g_LicensingBasePath;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static LicenseDefinition CurrentLicenseDefinition(int featureCode)
        {
            ValidateCallStack(2);
            return EnsureLicenseDefinitionLoaded(featureCode);
        }

        /// <summary>
        /// This routine is a sensitive piece of our security.  
        /// It returns the local machine key provider that very specific callers can encrypt or 
        /// decrypt values with, creating a new non-exportable key if the existing one is missing or unsuitable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static RSACryptoServiceProvider GetLocalKey()
        {
            ValidateCallStack(2);

            RSACryptoServiceProvider provider = null;
            CspKeyContainerInfo containerInfo = null;

            CspParameters cspParameters = new CspParameters();
            cspParameters.KeyContainerName = MachineKeyContainerName;
            //  We need this because we'll be running under iisexpress (or maybe IIS) and not as a normal host process.
            //  There may be a pmore sensitive way to do this, but this allows us to do the minimum necessary:  to write to
            //  the all users portion of the registry to update this key on a machine where it doesn't already exist, 
            //  or where it currently exists and is somehow unusable (overwrite with a good key).
            cspParameters.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey;

            try
            {
                provider = new RSACryptoServiceProvider(cspParameters);
                containerInfo = provider.CspKeyContainerInfo;
                int keySize = provider.KeySize;
                bool publicOnly = provider.PublicOnly;

                bool drop = false;
                if (containerInfo.Accessible)
                {
                    bool exportable = containerInfo.Exportable;
                    bool hardwareDevice = containerInfo.HardwareDevice;
                    bool protect = containerInfo.Protected;
                    // The key is kept only if it is a private, software, non-exportable,
                    // unprotected key. Any other kind is discarded and regenerated under the same
                    // container name.
                    if (publicOnly || exportable || protect || hardwareDevice)
                    {
                        drop = true;
                    }

                    // Only 1024, 1536 and 2048 bit keys are kept. Any other size also triggers
                    // regeneration.
                    switch (keySize)
                    {
                        case 1024:
                            break;
                        case 2048:
                            break;
                        default:
                            if (keySize != 1536)
                                drop = true;
                            break;
                    }
                }
                else
                {
                    drop = true;
                }

                if (drop)
                {
                    Trace.WriteLine("Improper activation key, generating new one");
                    // Turning persistence off before Dispose removes the container from the store.
                    // Without this, creating the new key below would reopen the old one.
                    provider.PersistKeyInCsp = false;
                    // Close the key before generating a new one
                    provider.Dispose();
                    provider = null;
                    containerInfo = null;
                }
            }
            catch (Exception ex)
            {
                if (provider == null)
                {
                    // provider is still null here only when the constructor itself failed, which
                    // usually means the container is missing.
                    Trace.TraceInformation("Activation key not found, generating one", ex);
                }
                else
                {
                    Trace.TraceInformation("Error examining activation key, generating new one", ex);
                    provider.PersistKeyInCsp = false;
                    // Close the key before generating a new one
                    provider.Dispose();
                    provider = null;
                    containerInfo = null;
                }
            }

            if (provider == null)
            {
                // Flags are replaced, not combined, so UseExistingKey is dropped and the
                // constructor may create the container.
                cspParameters.CryptoKeySecurity = GetNewKeySecurity(true);
                //make sure to use the NO App versions since this is a local key.
                cspParameters.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseNonExportableKey;
                // A new key is always 1024 bits and non-exportable. That matches what the checks
                // above accept, so the next call keeps it.
                provider = new RSACryptoServiceProvider(1024, cspParameters);
                containerInfo = provider.CspKeyContainerInfo;

                //only fix it immediately if we're creating the key and as such we're an admin.
                g_TriedFixActivationKey = true;
                // The flag is set before fixing permissions, so a failure in FixKeyPermissions is
                // not retried on every call.
                FixKeyPermissions(containerInfo.UniqueKeyContainerName, false, "activation", true);
            }
            //else if we never tried to fix the permissions and we ran okay this time, do the fix even
            else if (g_TriedFixActivationKey == false)
            {
                g_TriedFixActivationKey = true;
                FixKeyPermissions(containerInfo.UniqueKeyContainerName, false, "activation", true);
            }

            return provider;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static ApplicationInfo GetApplicationInfo()
        {
            ValidateCallStack(1);

            ApplicationInfo info = new ApplicationInfo();
            info.ProductName = LicensedProductName;
            info.ApplicationName = LicensedApplicationName;
            info.Version = ApplicationVersion.ToString();

            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                //we didn't get an entry assembly...can we find one a bit back in the stack?
                StackTrace trace = new StackTrace();
                StackFrame[] frames = trace.GetFrames();
                if (frames != null && frames.Length > 0)
                {
                    // Frames are scanned from the outermost toward this method, so the first
                    // non-framework assembly found is the one closest to the thread's entry point.
                    // Frame 0 is never examined.
                    for (int index = frames.Length - 1; index > 0; index--)
                    {
                        StackFrame frame = frames[index];
                        assembly = frame.GetMethod().ReflectedType.Assembly;
                        if (assembly != null)
                        {
                            //let's make sure it is not a framework assembly...
                            byte[] key = assembly.GetName().GetPublicKeyToken();
                            string keyBase16 = ToBase16Transform(key);
                            // Assemblies signed with either of these two tokens are skipped, so a
                            // framework host is not reported as the application.
                            switch (keyBase16)
                            {
                                case "b77a5c561934e089":
                                    //we're a .NET framework assembly, so ignore this one.
                                    assembly = null;
                                    break;
                                case "b03f5f7f11d50a3a":
                                    //we're a .NET assembly, so ignore it.
                                    assembly = null;
                                    break;
                            }
                        }

                        if (assembly != null)
                        {
                            //we found one, so use it
                            break;
                        }
                    }
                }
            }

            info.PublicKeyToken = assembly.GetName().GetPublicKeyToken();

            return info;
        }

        private static string ToBase16Transform(byte[] value)
        {
            // For example, bytes 0x0A 0xFF become "0aff". Lower case without separators is needed
            // to match the case labels above.
            return BitConverter.ToString(value).Replace("-", string.Empty).ToLowerInvariant();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        public static ComputerInfo GetComputerInfo()
        {
            ValidateCallStack(1);

            ComputerInfo results = new ComputerInfo();

            results.HostName = g_ContextSummary.HostName;
            results.DnsDomainName = g_ContextSummary.DnsDomainName;
            results.LocalUser = g_ContextSummary.FullyQualifiedUserName;
            results.Key = g_MachineKey;

            // GetLocalKey may create and permission a key as a side effect, so even a read of
            // computer info can write to the machine key store.
            using (RSACryptoServiceProvider rsa = GetLocalKey())
            {
                // Only the public part is exported. The private key is non-exportable and stays in
                // the machine store.
                byte[] key = rsa.ExportCspBlob(false);
                string keyText = Convert.ToBase64String(key);

                results.PublicKey = keyText;
            }

            return results;
        }

        /// <summary>
        /// Used to override the default application name retrieved from the entry assembly
        /// </summary>
        /// <remarks>May only be called during the GetApplicationName event.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        public static void SetApplicationName(string productName, string applicationName, Version applicationVersion)
        {
            ValidateCallStack(1);

            //now, if we're not unlocked this is accidental and we dont want to let them do that!
            if (g_SetApplicationNameUnlocked == false)
                throw new InvalidOperationException("SetApplicationName may only be called during the GetApplicationName event.");

            //don't bother doing anything if we already have a name...we ignore their input.
            if (!string.IsNullOrEmpty(g_ProductName)
                && !string.IsNullOrEmpty(g_ApplicationName)
                && g_ApplicationVersion != null)
            {
                return;
            }

            // Empty or null arguments leave existing values untouched, so a caller can set just
            // one of the three.
            if (!string.IsNullOrEmpty(productName))
                g_ProductName = productName;

            if (!string.IsNullOrEmpty(applicationName))
                g_ApplicationName = applicationName;

            if (applicationVersion != null)
                g_ApplicationVersion = applicationVersion;
        }

        /// <summary>
        /// Clears any stored activation for the specified feature code
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static void ClearActivationKey(int featureCode)
        {
            ValidateCallStack(1);

            Trace.TraceInformation("Clearing Activation Key\r\nClearing the activation key for feature {0}", featureCode);

            try
            {
                string keyFilename = ActivationKeyFileNamePath(g_ProductCode, g_ApplicationCode, featureCode);
                if (!String.IsNullOrEmpty(keyFilename))
                {
                    string newKeyFilename = keyFilename + TempFileExtension;

                    // Both the real file and any interrupted-save copy are removed, so a stale
                    // .new file cannot bring the key back on the next load.
                    File.Delete(keyFilename);
                    File.Delete(newKeyFilename);
                }

                //Product 1, application 1 also has a file in the old name format.
                if (g_ProductCode == 1 && g_ApplicationCode == 1 && featureCode == 1)
                {
                    keyFilename = ActivationKeyFileNamePath(featureCode);
                    if (!String.IsNullOrEmpty(keyFilename))
                    {
                        File.Delete(keyFilename);
                    }
                }
            }
            catch (ThreadAbortException)  // DON'T CATCH THIS!!!!
            {
                //after trace we want to stop execution...
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}\r\nError in Licensing Activation.", ex.Message, ex);
            }
        }

        /// <summary>
        /// Sets the previously stored activation key to the specified value.
        /// Used for assigning a new activated key without activating an already stored feature key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static void StoreActivationKey(int featureCode, string newActivationKey)
        {
            ValidateCallStack(1);

            Trace.TraceInformation("Storing Activation Key\r\nStoring a new activation key for feature {0}", featureCode);
            try
            {
                string keyFilename = ActivationKeyFileNamePath(g_ProductCode, g_ApplicationCode, featureCode);
                if (!String.IsNullOrEmpty(keyFilename))
                {
                    string newKeyFilename = keyFilename + TempFileExtension;

                    // Write order matters. The temp file is written first, then the real file,
                    // then the temp file is deleted. If the process stops between steps, the
                    // leftover .new file is the newer copy, and ReadActivationFile or
                    // GenerateDefaultLicense restore it on the next load.
                    File.WriteAllText(newKeyFilename, newActivationKey, new UTF8Encoding());
                    File.WriteAllText(keyFilename, newActivationKey, new UTF8Encoding());
                    File.Delete(newKeyFilename);
                }
            }
            catch (ThreadAbortException) // DON'T CATCH THIS!!!!
            {
                //after trace we want to stop execution...
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}\r\nError in Licensing Activation.", ex.Message, ex);
            }
        }

        /// <summary>
        /// Stores a feature key serial number that hasn't yet been activated.
        /// </summary>
        /// <remarks>
        /// WARNING:  This will overwrite an existing activation <b>without asking</b>.
        /// </remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static void StoreFeatureKey(int featureCode, string featureKey)
        {
            ValidateCallStack(1);

            Trace.TraceInformation("Storing Feature Key\r\nStoring a feature key serial number for feature {0} that has not yet been activated.", featureCode);
            
            try
            {
                string keyFilename = ActivationKeyFileNamePath(g_ProductCode, g_ApplicationCode, featureCode);
                if (!String.IsNullOrEmpty(keyFilename))
                {
                    string newKeyFilename = keyFilename + TempFileExtension;

                    // Same three-step write as StoreActivationKey, so an interrupted save can be
                    // recovered from the .new file.
                    File.WriteAllText(newKeyFilename, featureKey, new UTF8Encoding());
                    File.WriteAllText(keyFilename, featureKey, new UTF8Encoding());
                    File.Delete(newKeyFilename);
                }
            }
            catch (ThreadAbortException) // DON'T CATCH THIS!!!!
            {
                //after trace we want to stop execution...
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}\r\nError in Feature Key.", ex.Message, ex);
            }
        }

        /// <summary>
        /// Stores or updates a license for a given feature.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static void StoreLicense(int featureCode, ApplicationFeatureLicense license)
        {
            ValidateCallStack(1);

            lock (g_LicensesLock)
            {
                //remove the existing one
                g_Licenses.Remove(featureCode);

                if (license != null)
                {
                    //and, if they supplied a new one, store it
                    g_Licenses.Add(featureCode, license);
                }

                //We need to notify in here in case we were waiting because we were 
                //displaying the license dialog.
                Monitor.PulseAll(g_LicensesLock);
            }
        }

        /// <summary>
        /// Quick check, do we have any grace days left for this?
        /// </summary>
        /// <param name="featureCode"></param>
        /// <returns>0 if not enabled for this product feature (no days available), a negative number of days if the trial has started or int.MinValue (saved data unavailable), or an int giving the number of days available.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static int QueryKeylessGraceDaysAvailable(int featureCode)
        {
            ValidateCallStack(1);

            LicenseDefinition definition = EnsureLicenseDefinitionLoaded(featureCode);
            if (definition == null)
                return 0;

            int maxDays = definition.KeylessGraceDays;
            if (maxDays <= 0)
                return 0;

            //Pull our start date of the keyless trial, if it's not started, give the count
            DateTimeOffset keylessTrialStartDate = KeylessTrialStartDate;
            // MinValue from KeylessTrialStartDate means the secure store could not be read. It is
            // reported as Int32.MinValue so callers can tell it apart from "started".
            if (keylessTrialStartDate == DateTimeOffset.MinValue)
            {
                //we can't access our saved data
                return Int32.MinValue;
            }

            // MaxValue means not started, so the full day count is still available.
            if (keylessTrialStartDate == DateTimeOffset.MaxValue)
            {
                return maxDays;
            }

            //the trial has already started, so return the negative of the grace days
            return -maxDays;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static ApplicationFeatureLicense StartKeylessTrial(int featureCode)
        {
            ValidateCallStack(1);

            LicenseDefinition definition = EnsureLicenseDefinitionLoaded(featureCode);
            if (definition == null)
                return null;

            int maxDays = definition.KeylessGraceDays;
            if (maxDays <= 0)
                return null;

            // The trial license is only created and cached in memory here. Any recording of the
            // start date happens inside ApplicationFeatureLicense or SecureDateStore.
            ApplicationFeatureLicense result = new ApplicationFeatureLicense(definition);

            //Now, store it.
            StoreLicense(featureCode, result);

            return result;
        }

        internal static DateTimeOffset KeylessTrialStartDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            get
            {
                ValidateCallStack(1);

                DateTimeOffset result;
                try
                {
                    SecureDateStore dateStore = SecureDateStore.CheckDateStoreValues(ProductCode, ApplicationCode);
                    result = dateStore.KeylessStart;
                    // A start recorded by an older major version is reported as MaxValue ("not
                    // started"), so each new major version may start the trial again.
                    if (dateStore.KeylessMajorVersion < SecureDateStore.MajorVersionRunning)
                    {
                        //set it to MaxValue to allow someone to "start it" again.
                        result = DateTimeOffset.MaxValue;
                    }
                }
                catch
                {
                    // Any store failure becomes MinValue, which callers treat as "saved data
                    // unavailable".
                    result = DateTimeOffset.MinValue;
                }

                return result;
            }
        }

        internal static DateTimeOffset ActivationGraceStartDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            get
            {
                ValidateCallStack(1);

                DateTimeOffset result;
                try
                {
                    SecureDateStore dateStore = SecureDateStore.CheckDateStoreValues(ProductCode, ApplicationCode);
                    result = dateStore.ActivationGraceStart;
                    if (dateStore.ActivationGraceMajorVersion < SecureDateStore.MajorVersionRunning)
                    {
                        //set it to MaxValue to allow someone to "start it" again.
                        result = DateTimeOffset.MaxValue;
                    }
                }
                catch
                {
                    result = DateTimeOffset.MinValue;
                }

                return result;
            }
        }

        /// <summary>
        /// A quick check to see what the currently locked in trial key is (if any)
        /// </summary>
        /// <value>BadTrialKey (corrupt data) or an empty string if a trial key can still be reset.</value>
        internal static string TrialKeyLockedIn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
            get
            {
                ValidateCallStack(1);

                string result;

                try
                {
                    SecureDateStore dateStore = SecureDateStore.CheckDateStoreValues(ProductCode, ApplicationCode);
                    result = dateStore.TrialKeyUsed;
                    // A trial key locked in by an older major version is cleared, so a new one can
                    // be locked in.
                    if (dateStore.TrialKeyMajorVersion < SecureDateStore.MajorVersionRunning)
                    {
                        //clear it to allow someone to lock one in again.
                        result = String.Empty;
                    }
                }
                catch
                {
                    // BadTrialKey is only returned here and must never be written back through the
                    // date store.
                    result = BadTrialKey;
                }

                return result;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static DateTimeOffset GetKeylessTrialStartDate(int productCode, int applicationCode)
        {
            SecureDateStore dateStore;
            return GetKeylessTrialStartDate(productCode, applicationCode, out dateStore);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static DateTimeOffset GetKeylessTrialStartDate(int productCode, int applicationCode, out SecureDateStore secureDateStore)
        {
            ValidateCallStack(1);

            DateTimeOffset result;

            try
            {
                secureDateStore = SecureDateStore.ValidateKeylessTrial(productCode, applicationCode);

                result = secureDateStore.KeylessStart;
                // MaxValue from the store means not started. It is mapped to MinValue so callers
                // see a single "no usable start" value.
                if (result == DateTimeOffset.MaxValue)
                    result = DateTimeOffset.MinValue;
            }
            catch
            {
                result = DateTimeOffset.MinValue;
                secureDateStore = null;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static DateTimeOffset GetActivationGraceStartDate()
        {
            SecureDateStore dateStore;
            return GetActivationGraceStartDate(out dateStore);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static DateTimeOffset GetActivationGraceStartDate(out SecureDateStore secureDateStore)
        {
            ValidateCallStack(1);

            DateTimeOffset result;

            try
            {
                secureDateStore = SecureDateStore.ValidateActivationGracePeriod(ProductCode, ApplicationCode);
                result = secureDateStore.ActivationGraceStart;
                // Same mapping as for the keyless start: MaxValue, meaning not started, becomes
                // MinValue.
                if (result == DateTimeOffset.MaxValue)
                    result = DateTimeOffset.MinValue;
            }
            catch
            {
                result = DateTimeOffset.MinValue;
                secureDateStore = null;
            }

            return result;
        }

        /// <summary>
        /// This method attempts to store a trial key and perform a lock in.
        /// </summary>
        /// <param name="trialKeyEntered"></param>
        /// <param name="trialKeyLocked">Returns the trial key locked in, if successful</param>
        /// <returns>True of the lock in is valid.  False if the lock in failed</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static bool TryLockInTrialKey(string trialKeyEntered, out string trialKeyLocked)
        {
            ValidateCallStack(1);

            // A null or empty entry means "clear", which always succeeds with a null locked key.
            if (string.IsNullOrEmpty(trialKeyEntered))
            {
                //we're clearing it!
                trialKeyLocked = null;
                return true;
            }

            //ok, we want to store this as our trial key
            try
            {
                //validate the key
                SecureDateStore result = SecureDateStore.ValidateTrialKey(ProductCode, ApplicationCode, trialKeyEntered);

                trialKeyLocked = result.TrialKeyUsed;
            }
            catch
            {
                trialKeyLocked = String.Empty;
                return false;
            }

            // An empty locked key is treated as success, the same as a matching key. Only a
            // different non-empty key or a failure returns false.
            if (string.IsNullOrEmpty(trialKeyLocked))
            {
                return true;
            }

            if (trialKeyEntered == trialKeyLocked)
            {
                //it was valid, we're testing it
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static bool TryLockInTrialKey(string trialKeyEntered)
        {
            string trialKeyLocked;
            return TryLockInTrialKey(trialKeyEntered, out trialKeyLocked);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static bool ResetActivationGrace(ApplicationFeatureLicense activatedLicense)
        {
            ValidateCallStack(2);

            //First, validate the license we were given to make sure it is suitable for this function
            if (activatedLicense == null || activatedLicense.IsValid == false) return false;
            if (activatedLicense.IsActivated == false) return false;
            if (activatedLicense.IsTrial || activatedLicense.IsExpiring || activatedLicense.IsExpired) return false;

            if (activatedLicense.ProductCode != ProductCode) return false;
            if (activatedLicense.ApplicationCode != ApplicationCode) return false;

            //OK, it's still valid...so lets get our definition
            LicenseDefinition definition = EnsureLicenseDefinitionLoaded(activatedLicense.FeatureCode);
            // A feature without an activation grace period cannot have one reset.
            if (definition == null || definition.ActivationGraceDays <= 0) return false;

            try
            {
                //ok, we're good to put in our trusted date, validate it
                SecureDateStore result = SecureDateStore.ResetActivationGrace(ProductCode, ApplicationCode, activatedLicense);

                // Success requires that the store reports the grace start as MaxValue, which means
                // "not started". Any other value means the reset did not take effect.
                if (result == null || result.ActivationGraceStart != DateTimeOffset.MaxValue) return false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static DateTimeOffset GetActivationGraceExpiration(int featureCode, bool isTrial, bool isExpiring, bool doStart)
        {
            //first, is this a license that supports a grace period?
            DateTimeOffset result = DateTimeOffset.Now.AddDays(-1);
            if (isTrial == false && isExpiring == false)
            {
                LicenseDefinition licenseDefinition = EnsureLicenseDefinitionLoaded(featureCode);
                if (licenseDefinition != null && licenseDefinition.ActivationGraceDays > 0)
                {
                    DateTimeOffset graceStart;
                    if (doStart)
                    {
                        graceStart = GetActivationGraceStartDate();
                    }
                    else
                    {
                        // With doStart false, a grace period that has not started is previewed as
                        // if it started now, without recording anything.
                        graceStart = ActivationGraceStartDate;
                        if (graceStart == DateTimeOffset.MaxValue)
                            graceStart = DateTimeOffset.Now;
                    }
                    //OK, we should be able to give them a grace period...
                    if (graceStart != DateTimeOffset.MinValue)
                    {
                        // For example, a grace start of 1 March with ActivationGraceDays 14 gives
                        // an expiration of 15 March at the same time of day.
                        result = graceStart.AddDays(licenseDefinition.ActivationGraceDays);
                    }
                }
                else
                {
                    Trace.WriteLine(String.Format("No activation grace available\r\nLicense definition for feature code {0} specifies: {1}", featureCode, (licenseDefinition == null) ? "null definition" : (licenseDefinition.ActivationGraceDays + " days")));
                }
            }

            return result;
        }

        /// <summary>
        /// Assures the call is from Garvatec.Licensing.dll and raises an exception if it isn't.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Requiring a signed build of Garvatec.Licensing.dll is not sufficient as there are several
        /// ways to sign a managed assembly.  We attempt to validate the call stack instead:
        /// we look for callers with our known public key token in the call stack and deny if we don't
        /// find $frameCount callers with our public key token on the stack.
        /// </para>
        /// <para>
        /// If the last required caller is itself flagged with a LinkDemand for our public key, 
        /// the check extends one more frame up the stack.
        /// </para>
        /// </remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ValidateCallStack(int frameCount)
        {
            //we're going to use an explicit stack trace frame here because it we can't trust
            //the runtime that it accurately tells the difference between an extra callstack frame
            //that is inlined or one that was never there.  IMHO it assumes that if you didn't pass
            //false as the 2nd parameter you expect it to always be there, when instead it will only
            //be there if it wasn't inlined - which from a security standpoint was compromisable if
            //we didn't verify it and use inlining prevention.

            //turn 0 into 1 because we always call from at least ourselves with our public key.
            if (frameCount < 0)
                frameCount = 0;

            //and because we're calling from within a method.
            frameCount++;

            // Frame 0 is this method, so the walk starts at index 1, and the increment above makes
            // frameCount include the direct caller. For example, ValidateCallStack(1) from
            // GetApplicationInfo checks frame 1 (GetApplicationInfo) and frame 2 (whoever called
            // it). Both must carry an accepted public key token.
            try
            {
                //first, first check our public key directly because if we don't have the public key 
                //for our library then we're way off course.
                string keyText = Convert.ToBase64String(Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken());
                // The executing assembly's own token is checked first. If it does not match, no
                // caller frame can be trusted either.
                if (keyText != GarvatecLibraryPublicKeyToken)
                    throw new GarvatecLicenseException("Invalid call stack: Public key not recognized.");

                MethodBase method = null;
                // frameCount can grow inside this loop, so the bound is re-read on every pass. A
                // chain of LinkDemand-flagged methods is followed outward until a frame without
                // such a flag ends the walk.
                for (int frameIndex = 1; frameIndex <= frameCount; frameIndex++)
                {
                    // The frames only stay meaningful because every guarded method is marked
                    // NoInlining. If any of them were inlined, its frame would vanish and a
                    // different method would sit at this index.
                    StackFrame frame = new StackFrame(frameIndex, false);
                    method = frame.GetMethod();
                    // A null method means the stack has fewer frames than the check demands. That
                    // counts as a failure, not a pass.
                    if (method == null)
                        throw new GarvatecLicenseException("Invalid call stack: Stack was shorter than requested validation.");

                    AssemblyName callerName = method.Module.Assembly.GetName();
                    string callerKeyText = Convert.ToBase64String(callerName.GetPublicKeyToken());
                    // Either of the two library tokens is accepted for any required frame. A frame
                    // from any other assembly fails the whole check, even if later frames would
                    // match.
                    if (callerKeyText != GarvatecLibraryPublicKeyToken && callerKeyText != VistaDBAppPublicKeyToken)
                    {
                        throw new GarvatecLicenseException(String.Format("Invalid call stack: Public key did not match: ({0})\r\n{1}", 
                            callerKeyText, ToBase16Transform(callerName.GetPublicKey())));
                    }

                    // Only the last required frame is examined for a LinkDemand. Earlier frames
                    // just need a matching token.
                    if (frameIndex >= frameCount)
                    {
                        //if this is our last required caller, let's see if it even matters.  For this to qualify, it must explicitly 
                        //be flagged with a LinkDemand for our public key.
                        Attribute[] attributes = Attribute.GetCustomAttributes(method, typeof(StrongNameIdentityPermissionAttribute));
                        if (attributes != null)
                        {
                            foreach (Attribute customAttribute in attributes)
                            {
                                StrongNameIdentityPermissionAttribute attribute = customAttribute as StrongNameIdentityPermissionAttribute;
                                if (attribute != null && attribute.Action == SecurityAction.LinkDemand)
                                {
                                    if (attribute.PublicKey == GarvatecLibraryPublicKey || attribute.PublicKey == VistaDBAppPublicKey)
                                    {
                                        //since there was a LinkDemand for this public key, this call stack location isn't verified, and thus
                                        //isn't included in the callstack.
                                        frameCount = frameIndex + 1;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (GarvatecLicenseException ex)
            {
                // Library exceptions are rethrown unchanged so their message survives. Anything
                // else is wrapped below, so callers only ever see GarvatecLicenseException from
                // this method.
                GC.KeepAlive(ex);
                throw;
            }
            catch (Exception ex)
            {
                throw new GarvatecLicenseException("Unexpected error validating call stack.", ex);
            }
        }

        internal static CryptoKeySecurity GetNewKeySecurity(bool persisting)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static void FixOwnerPermissions(CspKeyContainerInfo containerInfo, bool poison, bool persisting)
        {
            string uniqueName = containerInfo.UniqueKeyContainerName;

            FixKeyPermissions(uniqueName, poison, null, persisting);
        }
        #endregion

        #region Private Properties and Methods

        internal static int ProductCode
        {
            get
            {
                // An out-of-range product code throws on every read, so code paths that depend on
                // it fail before touching the date store.
                if (g_ProductCode < MinProductCode || g_ProductCode > MaxProductCode)
                    throw new GarvatecLicenseException("Invalid or unrecognized product code.");                
                return g_ProductCode;
            }
        }

        internal static int ApplicationCode
        {
            get
            {
                // Application codes must be within 1 to 255.
                if (g_ApplicationCode < MinApplicationCode || g_ApplicationCode > MaxApplicationCode)
                    throw new GarvatecLicenseException("Invalid application code.");
                return g_ApplicationCode;
            }
        }

        /// <summary>
        /// Look for a feature key in our old name file format, and migrate it to our new format.
        /// </summary>
        /// <returns>True if we found a key file to migrate, or the 1,1,featureCode key was already there.</returns>
        private static bool FixOldFeatureKeyFile(int featureCode)
        {
            // The old name carries only the feature code, for example "Feature_007.glk" for
            // feature 7. The new name also carries product and application, for example
            // "Feature_1_1_007.glk".
            string fileFullPath = ActivationKeyFileNamePath(featureCode);
            string newFullPath = ActivationKeyFileNamePath(1, 1, featureCode);

            //If there's already a key file in the new format, we're done.
            if (File.Exists(newFullPath))
                return true;

            //if the old file isn't here, we didn't migrate anything.
            if (File.Exists(fileFullPath) == false)
                return false;

            bool result;
            try
            {
                //make a copy in the new format
                File.Copy(fileFullPath, newFullPath);
                Trace.TraceInformation("Feature key copied from old file name format to new format\r\nActivation key file for feature code {0} was copied from old name format to new format.\r\n", featureCode);
                result = true;
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Unexpected failure copying old feature key to new name" +
                                   "\r\nActivation key file for feature code {0} could not be copied from old " +
                                   "name format to new format due to an exception: {1}\r\n", featureCode, ex.GetType().Name, ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Loads all of the activation files and optionally all of the OEM license files from disk.
        /// </summary>
        private static List<ApplicationFeatureLicense> ReadActivationFiles(bool includeOem)
        {
            List<ApplicationFeatureLicense> results = new List<ApplicationFeatureLicense>();

            string[] files;
            string[] oemFiles;

            try
            {
                string oemFileMask = string.Format(OemFeatureKeyFilesMatchFormat, g_ProductCode, g_ApplicationCode);
                string activationFileMask = string.Format(FeatureKeyFilesMatchFormat, g_ProductCode, g_ApplicationCode);

                // Only files for this product and application match the masks. The ??? in the
                // pattern stands for the three-digit feature code.
                oemFiles = Directory.GetFiles(g_KeyRepositoryPath, oemFileMask);
                files = Directory.GetFiles(g_KeyRepositoryPath, activationFileMask);
            }
            catch (Exception ex)
            {
                //no files...?
                files = null;
                oemFiles = null;
                //we don't think this happens, but maybe on networks with weird permissioning.
                Trace.TraceError("License directory failure\r\nUnable to read the Licensing directory.  " +
                                 "Without any access to this directory no activated licenses can be " +
                                 "found nor will it be possible to validate an unlicensed grace period." +
                                 "It may be possible to activate a license key for just this session, but it will not " +
                                 "be possible to save the key or the activation, so the key will have to be reentered " +
                                 "and reactivated each time until this access is resolved and the activation can be saved.\r\n", ex);
            }

            // OEM licenses are added before activation files, so an activation file for the same
            // feature replaces them when Initialize stores the list.
            if (includeOem && oemFiles != null)
            {
                foreach (string fileName in oemFiles)
                {
                    ApplicationFeatureLicense oemLicense = ReadOemLicense(fileName); 
                    if (oemLicense != null)
                        results.Add(oemLicense);
                }
            }

            if (files != null)
            {
                foreach (string fileName in files)
                {
                    ApplicationFeatureLicense activationLicense = ReadActivationFile(fileName);
                    if (activationLicense != null)
                        results.Add(activationLicense);
                }
            }

            return results;
        }

        /// <summary>
        /// Loads an OEM license file, if it can be found, is well formed, and valid.
        /// </summary>
        private static ApplicationFeatureLicense ReadOemLicense(string fileName)
        {
            ApplicationFeatureLicense results = null;
            if (File.Exists(fileName))
            {
                try
                {
                    string keyText = File.ReadAllText(fileName, new UTF8Encoding());
                    // As with activation files, OEM text must exceed 256 characters to be decoded.
                    if (keyText.Length > 256)
                    {
                        results = new ApplicationFeatureLicense(Convert.FromBase64String(keyText), true);
                        if (results.ProductCode != g_ProductCode || results.ApplicationCode != g_ApplicationCode)
                        {
                            Trace.TraceWarning("Mismatched license codes in expected license file" +
                                               "\r\nWhile reading license file {0} the product and application codes did not " +
                                               "match the expected values for {1} {2}.  The license file will be ignored." +
                                               "\r\nProductCode: {3} (expected {4})\r\nApplicationCode: {5} (expected {6})" +
                                               "\r\nFeatureCode: {7}\r\nFeature Key: {8}\r\n",
                                               Path.GetFileName(fileName), g_ProductName, g_ApplicationName, 
                                               results.ProductCode, g_ProductCode, 
                                               results.ApplicationCode, g_ApplicationCode, results.FeatureCode, results.SafeDisplayKey);
                            results = null;
                        }
                        else if (!results.IsActivated)
                        {
                            //ok, the file could be loaded but it still wasn't valid.  Let the user know
                            LicenseDefinition info = CurrentLicenseDefinition(results.FeatureCode);
                            ApplicationInfo appinfo = GetApplicationInfo();

                            Trace.TraceWarning("OEM License was not accepted\r\nWhile reading license file {0} " +
                                               "the encoded license was not validly activated for this application version of " +
                                               "{1} {2}.  The license file will be ignored.  The OEM distributor will need to obtain " +
                                               "and provide an updated license file.\r\nOEM Distributor: {3}\r\nMaintenance Date: " +
                                               "{4} (needs {5})\r\nActivated Version: {6} (running version {7})\r\nProductCode: {8}" + 
                                               "\r\nApplicationCode: {9}\r\nFeatureCode: {10}\r\nFeature Key: {11}\r\n",
                                               Path.GetFileName(fileName), g_ProductName, g_ApplicationName, results.OwnerCaption, 
                                               results.MaintenanceExpirationDt, info.ReferenceDate.HasValue 
                                                    ? "later than " + info.ReferenceDate.Value 
                                                    : "version-specific activation", results.ActivatedVersion, appinfo.Version ?? "unknown",
                                               results.ProductCode, results.ApplicationCode, results.FeatureCode, results.SafeDisplayKey);

                            results = null;
                        }
                    }
                }
                catch (ThreadAbortException) // DON'T CATCH THIS!!!!
                {
                    //after trace we want to stop execution...
                    throw;
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning("Unable to Load License\r\nWhile attempting to load the license file {0} " +
                                       "from disk an exception was thrown:\r\n{1}", Path.GetFileName(fileName), 
                                                                                    ex.Message, ex);
                    results = null;
                }

                if (results != null)
                {
                    try
                    {
                        Trace.TraceInformation("Valid OEM License Found\r\nValid OEM license found in file {0}." +
                                               "\r\nOEM Distributor: {1}\r\nFeature Code: {2}\r\nFeature Key: {3}\r\n",
                                               Path.GetFileName(fileName), 
                                               results.OwnerCaption, results.FeatureCode, results.SafeDisplayKey);
                    }
                    catch (ThreadAbortException) // DON'T CATCH THIS!!!!
                    {
                        //after trace we want to stop execution...
                        throw;
                    }
                    catch //diagnostic info only, we can just do the bare minimum
                    {   }
                }
            }
            
            return results;
        }

        /// <summary>
        /// Loads an application feature license file, if it can be found, is well formed, and valid.
        /// </summary>
        private static ApplicationFeatureLicense ReadActivationFile(string fileName)
        {
            ApplicationFeatureLicense results = null;

            string tempActivationKeyFileName = fileName + TempFileExtension;
            if (File.Exists(tempActivationKeyFileName))
            {
                try
                {
                    //we have an interrupted save let's see if we can find a
                    string keyText = File.ReadAllText(tempActivationKeyFileName, new UTF8Encoding());
                    // More than 256 characters is taken as a base64-encoded activation. Shorter
                    // text cannot be one, and only a long text is decoded.
                    if (keyText.Length > 256)
                    {
                        results = new ApplicationFeatureLicense(Convert.FromBase64String(keyText));
                        // The temp file is promoted to the real file only when it belongs to this
                        // product and application. A mismatched temp file is logged and the real
                        // file is read instead.
                        if (results.ProductCode == g_ProductCode && results.ApplicationCode == g_ApplicationCode)
                        {
                            //okay, let's overwrite this normal activation file to recover from our interrupted save.
                            //we want to recover to avoid invalid files if the user closes the app without trying to free it up.
                            try
                            {
                                // Overwriting the real file before deleting the temp file keeps at
                                // least one full copy on disk at every moment.
                                File.WriteAllText(fileName, keyText, new UTF8Encoding());
                                File.Delete(tempActivationKeyFileName);

                            }
                            catch (ThreadAbortException) // DON'T CATCH THIS!!!!
                            {
                                //after trace we want to stop execution...
                                throw;
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceWarning("Could not complete interrupted save\r\n" +
                                                   "A valid temp file of a feature key was found at \"{0}\", but " + 
                                                   "an error occurred while trying to complete the save to the normal " +
                                                   "location \"{1}\" or delete the temp file:\r\n{2}",
                                                   Path.GetFileName(tempActivationKeyFileName),
                                                   Path.GetFileName(fileName),
                                                   ex.Message, ex);
                            }
                        }
                        else
                        {
                            Trace.TraceWarning("Mismatched license codes in expected license file" +
                                               "\r\nWhile reading license file {0} the product and application codes did not " +
                                               "match the expected values for {1} {2}.  The license file will be ignored." +
                                               "\r\nProductCode: {3} (expected {4})\r\nApplicationCode: {5} (expected {6})" +
                                               "\r\nFeatureCode: {7}\r\nFeature Key: {8}\r\n",
                                               Path.GetFileName(tempActivationKeyFileName), g_ProductName, g_ApplicationName,
                                               results.ProductCode, g_ProductCode,
                                               results.ApplicationCode, g_ApplicationCode, 
                                               results.FeatureCode, results.SafeDisplayKey);
                            results = null;
                        }
                    }
                    else
                    {
                        // Temp text of 50 to 256 characters is neither an activation nor a plain
                        // feature key, so it is deleted. Text under 50 characters is left alone,
                        // because GenerateDefaultLicense may recover it as a feature key.
                        if (keyText.Length >= 50)
                        {
                            //go ahead and delete the file...we got nothing out of it.
                            try
                            {
                                File.Delete(tempActivationKeyFileName);
                            }
                            catch (ThreadAbortException) // DON'T CATCH THIS!!!!
                            {
                                //after trace we want to stop execution...
                                throw;
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceWarning("Error deleting partial update\r\nWhile attempting to delete the license file {0} " +
                                       "an exception was thrown:\r\n{1}", Path.GetFileName(tempActivationKeyFileName), ex.Message, ex);
                            }
                        }
                    }
                }
                catch (ThreadAbortException) // DON'T CATCH THIS!!!!
                {
                    //after trace we want to stop execution...
                    throw;
                }
                catch (Exception ex)
                {
                    //We don't know what status it is, deleting our temp key file is the 
                    //only thing we can think of that will not cause us problems.
                    Trace.TraceWarning("Unable to Load License\r\nWhile attempting to load the license file {0} " +
                                       "from disk an exception was thrown (temp file will be deleted):\r\n{1}",
                                       Path.GetFileName(tempActivationKeyFileName), ex.Message, ex);
                    //attempt to delete it silently
                    try
                    {
                        // A temp file that cannot be parsed is deleted. Its state is unknown, and
                        // keeping it would make every load fail the same way.
                        File.Delete(tempActivationKeyFileName);
                    }
                    catch (ThreadAbortException) // DON'T CATCH THIS!!!!
                    {
                        //after trace we want to stop execution...
                        throw;
                    }
                    catch (Exception innerEx)
                    {
                        Trace.TraceWarning("Error deleting partial update\r\nWhile attempting to delete the license file {0} " +
                                           "an exception was thrown:\r\n{1}",
                            Path.GetFileName(tempActivationKeyFileName), innerEx.Message, innerEx);
                    }
                }
            }
            
            //if we didn't successfully read a proper temp file even though one existed, read the normal file...
            if (results == null)
            {
                if (File.Exists(fileName))
                {
                    //OK, there's a file, let's see if it is viable or if it has been tampered with.
                    try
                    {
                        string keyText = File.ReadAllText(fileName, new UTF8Encoding());
                        // A short real file is skipped without an error. It may hold an
                        // unactivated feature key, which GenerateDefaultLicense reads separately.
                        if (keyText.Length > 256)
                        {
                            results = new ApplicationFeatureLicense(Convert.FromBase64String(keyText));
                            if (results.ProductCode != g_ProductCode || results.ApplicationCode != g_ApplicationCode)
                            {
                                Trace.TraceWarning("Mismatched license codes in expected license file" +
                                                   "\r\nWhile reading license file {0} the product and application codes did not " +
                                                   "match the expected values for {1} {2}.  The license file will be ignored." +
                                                   "\r\nProductCode: {3} (expected {4})\r\nApplicationCode: {5} (expected {6})" +
                                                   "\r\nFeatureCode: {7}\r\nFeature Key: {8}\r\n",
                                                   Path.GetFileName(fileName), g_ProductName, g_ApplicationName,
                                                   results.ProductCode, g_ProductCode,
                                                   results.ApplicationCode, g_ApplicationCode, 
                                                   results.FeatureCode, results.SafeDisplayKey);
                                results = null;
                            }
                        }
                    }
                    catch (ThreadAbortException) // DON'T CATCH THIS!!!!
                    {
                        //after trace we want to stop execution...
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceWarning("Unable to Load License\r\nWhile attempting to load the license file {0} " +
                                           "from disk an exception was thrown:\r\n{1}",
                            Path.GetFileName(fileName), ex.Message, ex);
                    }

                }
            }

            return results;
        }

        private static List<ApplicationFeatureLicense> ActivationRefreshNeeded(List<ApplicationFeatureLicense> licenses)
        {
            //this routine is the final judgment on whether we want to refresh the activation, it returns
            //the list of license objects that should be refreshed from the server.

            if (licenses == null)
                return null;

            List<ApplicationFeatureLicense> results = new List<ApplicationFeatureLicense>();

            // With now = 12:00 UTC, a license qualifies when it was refreshed before 13:00 and
            // generated before 11:00. The list is only returned if at least one license was
            // refreshed before 12:00. Otherwise it is cleared.
            DateTimeOffset threshhold = DateTimeOffset.UtcNow;
            DateTimeOffset tooYoung = threshhold.AddHours(1.0);
            DateTimeOffset tooOld = threshhold.AddHours(-1.0);
            bool needCurrent = false;
            foreach (ApplicationFeatureLicense license in licenses)
            {
                
                DateTimeOffset generated = license.GeneratedDt;
                DateTimeOffset refreshed = license.RefreshDt;
                // The one-hour margin on generation skips licenses created within the last hour.
                if (refreshed < tooYoung && generated < tooOld)
                {
                    results.Add(license);
                }

                if (refreshed < threshhold)
                    needCurrent = true;
            }

            if (needCurrent == false)
            {
                //none needed, no point in returning them even though we had some that could have been updated
                results.Clear();
            }

            return results;
        }

        /// <summary>
        /// First routine called to validate the activation key and set the activation key if needed
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void TryFixActivationKey()
        {
            RSACryptoServiceProvider rsaProvider = GetLocalKey();

            if (rsaProvider != null && g_TriedFixActivationKey == false)
            {
                CspKeyContainerInfo containerInfo = rsaProvider.CspKeyContainerInfo;
                g_TriedFixActivationKey = true;
                FixKeyPermissions(containerInfo.UniqueKeyContainerName, false, "activation", true);
            }
        }

        private static void AsyncRefreshActivation()
        {
            try
            {
                //wait a while to get started - we don't want to mix into the startup path of the program
                Random random = new Random();
                // The delay is 60 to 179 seconds, since Next excludes its upper bound. This keeps
                // the first refresh off the host's startup path.
                int delay = random.Next(60, 180);
                Thread.Sleep(delay * 1000);

                if (t_SecureLogger == null)
                    t_SecureLogger = new SecureLogger("Activation refresh");

                //don't get prematurely clever here - we don't know exactly how or when the LicensingContext
                //finally gets called.  Historically it was just what the application did, so it would be done
                //as a console app and we started up really early.  As library code, it may not get a shot
                //until several seconds into the set-up process, depending on when the app called it.
                try
                {
                    // The permission fix is tried once here as well, in case no GetLocalKey call
                    // has run by now.
                    if (g_TriedFixActivationKey == false)
                    {
                        TryFixActivationKey();
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("{0}\r\nError in Licensing {1}", ex.Message, g_ProductName, ex);
                }

                //and continue to run until the session is ending.
                while (CommonCentralLogic.IsSessionEnding == false)
                {
                    bool networkAvailable;
                    try
                    {
                        networkAvailable = NetworkInterface.GetIsNetworkAvailable();
                        if (networkAvailable == false)
                        {
                            //if there is no network, reset our refresh to check in an hour.
                            g_ActivationRefreshNextCheck = DateTimeOffset.Now.AddHours(1);
                            Trace.TraceInformation("Skipping activation refresh\r\nLicense activation refresh was skipped because there is currently no network connection.\r\n");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing network query ends the thread for good. Only a new Initialize
                        // would start another refresh thread.
                        g_ActivationRefreshNextCheck = DateTimeOffset.MaxValue;
                        Trace.TraceInformation("Cancelling activation refresh\r\n" +
                                               "License activation refresh for {0} has been cancelled " +
                                               "because querying the network state produced an error.  " +
                                               "The network can not be accessed within some environments " +
                                               "such as Visual Studio add-ins.  " +
                                               "Further checks will not be made until licensing is reloaded." +
                                               "\r\nException ({1}): {2}", g_ProductName, ex.GetType().FullName, ex.Message, ex.StackTrace, ex);
                        return;
                    }

                    if (networkAvailable)
                    {
                        try
                        {
                            // OEM files are not loaded here, and any OEM license that does appear
                            // is skipped below, because they cannot be refreshed this way.
                            List<ApplicationFeatureLicense> licenses = ReadActivationFiles(false) ?? new List<ApplicationFeatureLicense>(0);

                            //just in case the answer is all of them...
                            licenses = ActivationRefreshNeeded(licenses) ?? new List<ApplicationFeatureLicense>(0);

                            int licenseCount = licenses.Count;
                            bool refreshActive = false;
                            bool refreshTest = false;
                            if (licenseCount > 0)
                            {
                                Trace.TraceInformation("Attempting activation refresh\r\nAn activation refresh has " +
                                                       "been scheduled for {0} license{1}.\r\n", licenseCount, 
                                                       (licenseCount == 1) ? string.Empty : "s");

                                foreach (ApplicationFeatureLicense license in licenses)
                                {
                                    //we can't refresh OEM licenses this way
                                    if (license.IsOemLicense)
                                        continue;

                                    bool isProduction = license.IsProduction;

                                    //if we already know that server can't be reached there's no point in trying it again.
                                    if (isProduction ? refreshActive : refreshTest)
                                        continue;

                                    string message;
                                    ActivationResult activationState = license.Activate(out message);
                                    if (activationState == ActivationResult.Unreachable)
                                    {
                                        //record that we learned the server state thoroughly
                                        if (isProduction)
                                        {
                                            refreshActive = true;
                                        }
                                        else
                                        {
                                            refreshTest = true;
                                        }
                                        Trace.TraceInformation("Activation refresh problem\r\nActivation refresh of a {0}license " +
                                                               "failed to contact the license server.\r\n",
                                                               isProduction ? string.Empty : "test ");
                                    }
                                }

                                // This is recorded even when one server was unreachable, so it
                                // marks a finished pass, not a successful one.
                                g_ActivationRefreshLastCompleted = DateTimeOffset.Now;

                                if (refreshActive == false && refreshTest == false)
                                {
                                    Trace.TraceInformation("Activation refresh completed\r\n" +
                                                           "License activation refresh has been completed.  " +
                                                           "All licenses are sufficiently current.\r\n");
                                }
                            }
                            else
                            {
                                Trace.TraceInformation("Activation refresh unnecessary\r\nLicense activation refresh is unnecessary " +
                                                       "because all licenses are sufficiently current.\r\n");
                            }

                            //record our refresh as having taken place so we don't check for one for a while...
                            g_ActivationRefreshNextCheck = DateTimeOffset.Now.AddHours(1);
                        }
                        catch (ThreadAbortException) // DON'T CATCH THIS!!!!
                        {
                            //after trace we want to stop execution...
                            Trace.TraceWarning("Activation Refresh thread aborted\r\n" +
                                "The background Activation Refresh thread was aborted while a refresh may have been " +
                                "in progress.  This, hopefully, will have no ill effects.");
                            throw;
                        }
                        catch (Exception ex)
                        {
                            //this exception frequency needs to be taken down if there's a problem.
                            DateTimeOffset now = DateTimeOffset.Now;
                            // After an error the next check waits four hours, which limits
                            // repeated failures to six per day.
                            g_ActivationRefreshNextCheck = now.AddHours(4);
                            Trace.TraceError("{0}\r\nError in Licensing Activation.", ex.Message, ex);
                        }
                    }

                    //wait until our next scheduled check
                    while (DateTimeOffset.Now < g_ActivationRefreshNextCheck)
                    {
                        Thread.Sleep(60000);
                    }
                }
            }
            catch (ThreadAbortException) // DON'T CATCH THIS!!!!
            {
                //after trace we want to stop execution...
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Unexpected error in {0} licensing" +
                    "\r\nAn exception occurred in AsyncRefreshActivation" +
                    "\r\nException ({1}): {2}\r\n----- Stack Trace:" +
                    "\r\n{3}", g_ProductName, ex.GetType().FullName, ex.Message, ex.StackTrace, ex);
            }
        }

        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static string ActivationKeyFileNamePath(int featureCode)
        {
            // A null repository path yields a null file name, and the Store and Clear methods then
            // skip all file work.
            if (g_KeyRepositoryPath == null)
                return null;

            return Path.Combine(g_KeyRepositoryPath, String.Format(FeatureKeyOldNameFormat, featureCode));
        }

        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static string ActivationKeyFileNamePath(int productCode, int applicationCode, int featureCode)
        {
            if (g_KeyRepositoryPath == null)
                return null;

            return Path.Combine(g_KeyRepositoryPath, String.Format(FeatureKeyFileNameFormat, productCode, applicationCode, featureCode));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static LicenseDefinition EnsureLicenseDefinitionLoaded(int featureCode)
        {
            LicenseDefinition result;

            lock (g_LicensesLock)
            {
                g_LicenseDefinitions.TryGetValue(featureCode, out result);
                //We need to notify in here in case we were waiting because we were 
                //displaying the license dialog.
                Monitor.PulseAll(g_LicensesLock);
            }

            if (result == null)
            {
                // The handler runs outside the lock, so a slow handler does not block other
                // licensing calls.
                result = OnGetLicenseDefinition(featureCode);

                //ok, we got a definition...let's validate it
                if (result != null)
                {
                    // A definition for another product or application is rejected and not cached,
                    // so the handler will be asked again on the next call.
                    if (result.ProductCode != g_ProductCode)
                    {
                        Trace.TraceError("License definition has mismatched ProductCode" +
                                "\r\nThe license definition provided for {0} {1} has ProductCode={2} " +
                                "instead of the expected {3}.  The license definition shall be ignored.\r\n",
                                                 g_ProductName, g_ApplicationName, result.ProductCode, g_ProductCode);
                        result = null;
                    }
                    else if (result.ApplicationCode != g_ApplicationCode)
                    {
                        Trace.TraceError("License definition has mismatched ApplicationCode" +
                                "\r\nThe license definition provided for {0} {1} has ApplicationCode={2} " +
                                "instead of the expected {3}.  The license definition shall be ignored.\r\n",
                                                 g_ProductName, g_ApplicationName, result.ApplicationCode, g_ApplicationCode);
                        result = null;
                    }
                }

                if (result != null)
                {
                    lock (g_LicensesLock)
                    {
                        g_LicenseDefinitions.Add(featureCode, result);
                        //We need to notify in here in case we were waiting because we were 
                        //displaying the license dialog.
                        Monitor.PulseAll(g_LicensesLock);
                    }
                }
                else
                {
                    Trace.WriteLine(String.Format("Could not load license definition\r\nEnsureLicenseDefinitionLoaded() was unable to find a license definition for feature code {0}.\r\n", featureCode));
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static ApplicationFeatureLicense GenerateDefaultLicense(int featureCode)
        {
            // The order is: recover an interrupted save, then read the stored key, then ask the
            // host for a default key, then fall back to a keyless trial.
            ApplicationFeatureLicense result = null;
            string featureKey = null;
            string keyFilename = ActivationKeyFileNamePath(ProductCode, ApplicationCode, featureCode);
            string newKeyFilename = keyFilename + TempFileExtension;

            if (File.Exists(newKeyFilename))
            {
                try
                {
                    //we have an interrupted save let's see if we can find a
                    string keyText = File.ReadAllText(newKeyFilename, new UTF8Encoding());
                    int keyStart = 0;
                    int keyLength = keyText.Length;

                    //we know properly formatted keys shouldn't be more than 50 characters ever (they shouldn't be more than 130 after being quoted)
                    if (keyLength < 50)
                    {
                        featureKey = ApplicationFeatureKey.TrimKey(keyText, ref keyStart, ref keyLength);
                        // A usable key is exactly 25 characters after trimming and must pass
                        // IsValidKey. Only then is the temp file promoted to the real file name.
                        if (keyLength == 25 && ApplicationFeatureKey.IsValidKey(featureKey))
                        {
                            //don't bother trying to validate it,, this is our temp key so we'll either keep it or lose it
                            //depending on if we overwrite the original key file with it or not.
                            try
                            {
                                File.WriteAllText(keyFilename, keyText, new UTF8Encoding());
                                File.Delete(newKeyFilename);
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceWarning("Could not complete interrupted save" + 
                                    "\r\nA valid temp file of a feature key was found at \"{0}\", but " + 
                                    "an error occurred while trying to complete the save to the normal " + 
                                    "location \"{1}\" or delete the temp file:\r\n{2}",
                                    Path.GetFileName(newKeyFilename),
                                    Path.GetFileName(keyFilename),
                                    ex.Message, ex);
                            }
                        }
                        else
                        {
                            featureKey = null;
                            //go ahead and delete the file...we got nothing out of it.
                            File.Delete(newKeyFilename);
                        }
                    }
                }
                catch
                {
                    featureKey = null;
                }
            }

            //if we didn't successfully read a proper temp file even though one existed, read the normal file...
            if (featureKey == null && File.Exists(keyFilename))
            {
                //OK, there's a file, let's see if it is viable or if it has been tampered with.
                try
                {
                    string keyText = File.ReadAllText(keyFilename, new UTF8Encoding());
                    int keyStart = 0;
                    int keyLength = keyText.Length;

                    //we know properly formatted keys shouldn't be more than 50 characters ever (they shouldn't be more than 130 after being quoted)
                    if (keyLength < 50)
                    {
                        featureKey = ApplicationFeatureKey.TrimKey(keyText, ref keyStart, ref keyLength);
                        // The stored file must meet the same 25-character and IsValidKey rule as
                        // the temp copy.
                        if (keyLength != 25 || ApplicationFeatureKey.IsValidKey(featureKey) == false)
                        {
                            featureKey = null;
                        }
                    }
                    //at this point the key is null or we've retrieved a valid key
                }
                catch
                {
                    featureKey = null;
                }
            }

            //we may not have had a installation-stored key, so let's see if we can find a vendor-supplied key.
            if (featureKey == null)
            {
                // The host's default key is asked for only when no stored key was found. A stored
                // key always takes precedence.
                featureKey = OnGetDefaultFeatureKey(featureCode);
            }
            
            ApplicationFeatureKey fkey = (ApplicationFeatureKey.IsValidKey(featureKey) == true) ? new ApplicationFeatureKey(featureKey) : null;
            // A key must pass both the format check and the checksum to be used. Otherwise the
            // keyless trial path below is tried.
            if (fkey != null && fkey.HasValidChecksum)
            {
                result = new ApplicationFeatureLicense(fkey);
                Trace.TraceInformation("Using Stored Feature Key" +
                    "\r\nThere is no stored, activated license that applies to feature {0} but " +
                    "a default feature key was available.  If the key isn't good, the user will " +
                    "get prompted for a new one.\r\nStored Feature Key: {1}", featureCode, result.SafeDisplayKey);
            }
            else
            {
                // This returns null when no trial is configured or the trial has not started yet.
                // Validate then stores null for the feature.
                result = GenerateCurrentKeylessTrialLicense(featureCode);
                if (result != null)
                {
                    Trace.TraceInformation("Using Default License" +
                        "\r\nThere is no stored, activated license or default feature key that " +
                        "applies to feature {0} so the default license was generated.  If that license " +
                        "is no longer valid, the user will get prompted to enter a new key or run in expired mode.",
                        featureCode);
                }
                else
                {
                    Trace.TraceInformation("No Current License" +
                        "\r\nThere is no stored, activated license or default feature key that " +
                        "applies to feature {0} and no keyless trial has started.  The user will " +
                        "get prompted to enter a key or start a keyless trial if available.",
                        featureCode);
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        // make sure we're always jitted, never inlined
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static ApplicationFeatureLicense GenerateCurrentKeylessTrialLicense(int featureCode)
        {
            ValidateCallStack(1);

            // 0 means no keyless trial is configured. Positive means the trial is available but
            // not started. Negative or Int32.MinValue means it has started or the store could not
            // be read; both fall through to build a trial license.
            int keylessDays = QueryKeylessGraceDaysAvailable(featureCode);
            if (keylessDays == 0)
                return null;

            //if we have a keyless grace period that hasn't started...
            if (keylessDays > 0)
                return null;

            LicenseDefinition definition = EnsureLicenseDefinitionLoaded(featureCode);

            ApplicationFeatureLicense license = new ApplicationFeatureLicense(definition);
            return license;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static bool OnGetApplicationName()
        {
            ValidateCallStack(1);

            //don't bother doing anything if we already have a name...we don't accept others.
            if (!string.IsNullOrEmpty(g_ProductName)
                && !string.IsNullOrEmpty(g_ApplicationName)
                && g_ApplicationVersion != null)
            {
                return true;
            }

            EventHandler requestEventHandler = GetApplicationName;
            if (requestEventHandler != null)
            {
                try
                {
                    EventArgs requestArgs = new EventArgs();
                    //unlock the ability to set the name for the duration of the event.
                    g_SetApplicationNameUnlocked = true;
                    requestEventHandler(null, requestArgs);
                }
                catch
                { }
                finally
                {
                    g_SetApplicationNameUnlocked = false;
                }
            }

            //However it got there fill with our defaults for everything we don't have.
            if (g_ContextSummary != null)
            {
                if (string.IsNullOrEmpty(g_ProductName))
                    g_ProductName = g_ContextSummary.Product;

                if (string.IsNullOrEmpty(g_ApplicationName))
                    g_ApplicationName = g_ContextSummary.Application;

                if (g_ApplicationVersion == null)
                    g_ApplicationVersion = g_ContextSummary.ApplicationVersion;
            }

            if (!string.IsNullOrEmpty(g_ProductName)
                && !string.IsNullOrEmpty(g_ApplicationName)
                && g_ApplicationVersion != null)
            {
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static string OnGetDefaultFeatureKey(int featureCode)
        {
            string result = null;

            ApplicationFeatureKeyEventHandler requestEventHandler = GetDefaultFeatureKey;
            if (requestEventHandler != null)
            {
                ApplicationFeatureKeyEventArgs requestArgs = new ApplicationFeatureKeyEventArgs(featureCode);

                requestEventHandler(null, requestArgs);

                if (!string.IsNullOrEmpty(requestArgs.FeatureKey))
                {
                    result = requestArgs.FeatureKey;
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static bool OnGetProductApplicationCodes(out int productCode, out int applicationCode, out string licensedProductName, out string licensedApplicationName)
        {
            productCode = 0;
            applicationCode = 0;
            licensedProductName = null;
            licensedApplicationName = null;

            ProductApplicationCodesEventHandler requestEventHandler = GetProductApplicationCodes;
            if (requestEventHandler != null)
            {
                ProductApplicationCodesEventArgs requestArgs = new ProductApplicationCodesEventArgs();
                requestEventHandler(null, requestArgs);
                // A zero product or application code from the handler counts as "not provided",
                // and Initialize fails.
                if (requestArgs.ProductCode != 0 && requestArgs.ApplicationCode != 0)
                {
                    productCode = requestArgs.ProductCode;
                    applicationCode = requestArgs.ApplicationCode;
                    licensedProductName = requestArgs.LicensedProductName;
                    licensedApplicationName = requestArgs.LicensedApplicationName;
                    return true;
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static LicenseDefinition OnGetLicenseDefinition(int featureCode)
        {
            LicenseDefinition result = null;

            LicenseDefinitionEventHandler requestEventHandler = GetLicenseDefinition;
            if (requestEventHandler != null)
            {
                LicenseDefinitionEventArgs requestArgs = new LicenseDefinitionEventArgs(featureCode);
                requestEventHandler(null, requestArgs);
                if (string.IsNullOrEmpty(requestArgs.LicenseDefinition) == false)
                {
                    // A definition that parses but is not valid is discarded and reported as null.
                    result = new LicenseDefinition(requestArgs.LicenseDefinition, requestArgs.LicenseReference);
                    if (result.IsValid == false)
                        result = null;

                    Trace.WriteLine(String.Format("License definition supplied\r\nA license definition was supplied for feature code {0} which is: {1}", featureCode, (result == null) ? "null" : "valid"));
                }
                else
                {
                    Trace.WriteLine(String.Format("License definition not supplied\r\nThe handler of GetLicenseDefinition did not supply a license definition for feature code {0}.", featureCode));
                }
            }
            else
            {
                Trace.WriteLine("No handler registered for GetLicenseDefinition\r\nNo license definition can be provided.");
            }

            return result;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static ApplicationFeatureLicense DisplayLicensingDialog(int featureCode, ApplicationFeatureLicense bestLicense, LicensingDialogAction requestedAction)
        {
            ValidateCallStack(1);

            ApplicationFeatureLicense result;
            // If this thread already runs a message loop, the dialog is shown on it directly.
            // Otherwise a separate STA thread is started and this thread blocks until it ends.
            if (Application.MessageLoop)
            {
                object[] parameter = new object[]  {
                                                       featureCode,
                                                       bestLicense,
                                                       requestedAction
                                                   };
                UserInterfaceMain(parameter);
            }
            else
            {
                CreateUserInterfaceThread(featureCode, bestLicense, requestedAction);
                lock (g_UserInterfaceThreadLock)
                {
                    // The wait loop re-checks the flag after every pulse, so a pulse that is not
                    // meant for this waiter does not end the wait early.
                    while (g_UserInterfaceThreadActive)
                    {
                        //we need to wait for the thread to finish...
                        Monitor.Wait(g_UserInterfaceThreadLock);
                    }
                }
            }

            // The result is read from the shared table, not returned by the dialog.
            // UserInterfaceMain stores the new license there before it clears the active flag.
            lock (g_LicensesLock)
            {
                g_Licenses.TryGetValue(featureCode, out result);
                //We need to notify in here in case we were waiting because we were 
                //displaying the license dialog.
                Monitor.PulseAll(g_LicensesLock);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        private static void CreateUserInterfaceThread(int featureCode, ApplicationFeatureLicense bestLicense, LicensingDialogAction requestedAction)
        {
            ValidateCallStack(2);

            lock (g_UserInterfaceThreadLock)
            {
                // The flag is set before Start, under the same lock the caller waits on. The
                // waiter therefore cannot see it false before the UI thread has run.
                g_UserInterfaceThreadActive = true;
                g_UserInterfaceThread = new Thread(UserInterfaceMain);
                g_UserInterfaceThread.Name = "Garvatec Licensing";
                g_UserInterfaceThread.TrySetApartmentState(ApartmentState.STA);
                // A foreground thread keeps the process alive while the dialog is open.
                g_UserInterfaceThread.IsBackground = false;
                object[] parameter = new object[]
                                     {
                                         featureCode,
                                         bestLicense,
                                         requestedAction
                                     };
                g_UserInterfaceThread.Start(parameter);
                Monitor.PulseAll(g_UserInterfaceThreadLock);
            }
        }

        /// <summary>
        /// Where the interface thread runs
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UserInterfaceMain(object parameter)
        {
            try
            {
                object[] parameters = (object[])parameter;
                int featureCode = (int)parameters[0];
                ApplicationFeatureLicense bestLicense = (ApplicationFeatureLicense)parameters[1];
                LicensingDialogAction action = (LicensingDialogAction)parameters[2];

                const int maxFeatureCode = 255;
                const int minFeatureCode = 1;

                // Only feature codes 1 to 255 are accepted, the same range as MinFeatureCode and
                // MaxFeatureCode.
                if (featureCode < minFeatureCode || featureCode > maxFeatureCode)
                    throw new GarvatecLicenseException("Invalid feature code.");

                if (bestLicense != null && bestLicense.FeatureCode != featureCode)
                    throw new GarvatecLicenseException("Specified license did not match specified featureCode.");

                string[] marketList = GetFeatureMarketingMessages(featureCode);

                using (LicensingDialog dialog = new LicensingDialog())
                {
                    dialog.SetMarketingMessages(marketList);
                    ApplicationFeatureLicense license = dialog.UpdateLicense(featureCode, bestLicense, action);
                    // Nothing is stored when the dialog is cancelled, returns null, or returns the
                    // same instance it was given.
                    if (dialog.DialogResult != DialogResult.Cancel && !ReferenceEquals(license, bestLicense) && license != null)
                    {
                        StoreLicense(license.FeatureCode, license);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}\r\nError in Licensing.", ex.Message, ex);
            }

            // This runs after the catch, so the waiting thread is released even when the dialog
            // throws.
            lock (g_UserInterfaceThreadLock)
            {
                g_UserInterfaceThreadActive = false;
                Monitor.PulseAll(g_UserInterfaceThreadLock);
            }
        }

        private static string[] GetFeatureMarketingMessages(int featureCode)
        {
            string[] results;
            lock (g_LicensesLock)
            {
                // A cached null is returned like any other entry, so a host that gives no messages
                // is asked only once per feature.
                if (g_MarketingMessagesMap.TryGetValue(featureCode, out results))
                    return results;
            }

            MarketingMessagesEventHandler requestEventHandler = GetMarketingMessages;
            if (requestEventHandler == null)
                return null;

            MarketingMessagesEventArgs requestEventArgs = new MarketingMessagesEventArgs(featureCode);
            requestEventHandler(null, requestEventArgs);
            // The list is copied to an array, so later changes to the handler's list do not affect
            // the cached messages.
            if (requestEventArgs.MarketingMessageList == null)
            {
                results = null;
            }
            else
            {
                results = requestEventArgs.MarketingMessageList.ToArray();
            }

            //cache the results so we don't get them again.
            lock (g_LicensesLock)
            {
                g_MarketingMessagesMap[featureCode] = results;
            }

            return results;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = GarvatecLibraryPublicKey)]
        internal static void FixKeyPermissions(string uniqueKeyName, bool poison, string label, bool persisting)
        {
            ValidateCallStack(2);

            if(String.IsNullOrEmpty(uniqueKeyName))
                return;

            string l;
            if (string.IsNullOrEmpty(label))
            {
                l = string.Empty;
            }
            else
            {
                l = string.Format(" for {0} key", label);
            }

            try
            {
                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                appDataPath = Path.Combine(appDataPath, "Microsoft");
                if (Directory.Exists(appDataPath) == false) // Shouldn't ever happen
                    return;
                appDataPath = Path.Combine(appDataPath, "Crypto");
                if (Directory.Exists(appDataPath) == false) // shouldn't ever happen
                    return;
                // poison selects the DSS machine key folder instead of the RSA one.
                appDataPath = Path.Combine(appDataPath, poison ? "DSS" : "RSA");
                if (Directory.Exists(appDataPath) == false)
                    return;
                appDataPath = Path.Combine(appDataPath, "MachineKeys");
                if (Directory.Exists(appDataPath) == false)
                    return;

                // The unique container name is used as the search pattern, and the rules are only
                // changed when exactly one file matches.
                string[] files = Directory.GetFiles(appDataPath, uniqueKeyName);

                if (files.Length != 1) //we really should only find one!
                    return;

                if (persisting)
                {
                    Internal.SecureLogger.LogBlankVerbose("Checking key permissions{0}", l);
                }

                SecurityIdentifier usersSid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                SecurityIdentifier adminSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                SecurityIdentifier creatorSid = new SecurityIdentifier(WellKnownSidType.CreatorOwnerSid, null);

                FileSystemAccessRule usersRule = new FileSystemAccessRule(usersSid, FileSystemRights.Modify, AccessControlType.Allow);
                FileSystemAccessRule adminRule = new FileSystemAccessRule(adminSid, FileSystemRights.Modify , AccessControlType.Allow);
                FileSystemAccessRule creatorRule = new FileSystemAccessRule(creatorSid, FileSystemRights.FullControl, AccessControlType.Allow);

                foreach (string name in files)
                {
                    try
                    {
                        // Without persisting, only the creator-owner rule is added, and no
                        // existing rules are inspected.
                        if (persisting == false)
                        {
                            FileSecurity accessControl = File.GetAccessControl(name);
                            AuthorizationRuleCollection fsAccessControls = accessControl.GetAccessRules(true, false, typeof (SecurityIdentifier));
                            accessControl.AddAccessRule(creatorRule);
                            File.SetAccessControl(name, accessControl);
                        }
                        else if (File.Exists(name))
                        {
                            bool addUserRule = true;
                            bool addAdminRule = true;

                            FileSecurity accessControl = File.GetAccessControl(name);
                            AuthorizationRuleCollection fsAccessControls = accessControl.GetAccessRules(true, false, typeof (SecurityIdentifier));
                            foreach (AuthorizationRule fsAccessControl in fsAccessControls)
                            {
                                FileSystemAccessRule fsRule = fsAccessControl as FileSystemAccessRule;
                                if (fsRule != null && fsRule.AccessControlType == AccessControlType.Allow)
                                {
                                    // A rule counts only if it allows at least Modify. A narrower
                                    // allow rule for Users or Administrators does not stop the
                                    // rules being added.
                                    if ((fsRule.FileSystemRights & FileSystemRights.Modify) == FileSystemRights.Modify)
                                    {
                                        if (fsRule.IdentityReference == usersSid)
                                            addUserRule = false;
                                        else if (fsRule.IdentityReference == adminSid)
                                            addAdminRule = false;

                                    }
                                }
                            }
                            // All three rules are added when either group lacks Modify, so a file
                            // that already has both is left unchanged.
                            if (addUserRule || addAdminRule)
                            {
                                accessControl.AddAccessRule(creatorRule);
                                accessControl.AddAccessRule(usersRule);
                                accessControl.AddAccessRule(adminRule);

                                File.SetAccessControl(name, accessControl);
                                Internal.SecureLogger.LogBlankVerbose("Key permissions successfully set{0}", l);
                            }
                            else
                            {
                                Internal.SecureLogger.LogBlankVerbose("Key permissions already set{0}", l);
                            }
                        }
                        else
                        {
                            Internal.SecureLogger.LogBlankVerbose("Key permissions could not be checked{0}", l);
                        }
                    }
                    catch
                    {
                        if (persisting)
                        {
                            Internal.SecureLogger.LogBlankVerbose("Key permissions could not be set{0}", l);
                        }
                    }
                }
            }
            catch
            {
                Internal.SecureLogger.LogBlankVerbose("Key permissions could not be found{0}", l);
            }
        }

        internal static byte[] ComputeSha1Hash(byte[] buffer)
        {
            return ComputeSha1Hash(buffer, 0, -1);
        }

        internal static byte[] ComputeSha1Hash(byte[] buffer, int startIndex)
        {
            return ComputeSha1Hash(buffer, startIndex, -1);
        }

        internal static byte[] ComputeSha1Hash(byte[] buffer, int startIndex, int length)
        {
            // A negative start index is treated as 0.
            if (startIndex < 0)
                startIndex = 0;

            // A negative length means "to the end of the buffer". For example, a 20-byte buffer
            // with startIndex 4 hashes 16 bytes.
            if (length < 0)
                length = buffer.Length - startIndex;

            byte[] hashBytes;
            using (SHA1CryptoServiceProvider sha1Provider = new SHA1CryptoServiceProvider())
            {
                hashBytes = sha1Provider.ComputeHash(buffer, startIndex, length);
            }

            return hashBytes;
        }

        #endregion
    } // LicensingContext
} // Garvatec.Licensing
