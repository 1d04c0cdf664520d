using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Licensing;
using Garvatec.Monitor;
using Garvatec.Server.Data;

namespace Garvatec.Server.Admin
{
    /// <summary>
    /// Starts the Server Administrator: the Hub's licensing is set up as the server sets it up, the
    /// Hub licence is checked, and only then is the main window run.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The licence feature the administrator runs under; the main window reads and renews the
        /// same feature.
        /// </summary>
        public const int FeatureName = ProductFeatureType.Standard;

        private const string LogCategory = "Garvatec.Server Admin";

        /// <summary>
        /// The entry point of the administrator.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (ValidateLicense() == false)
            {
                return;
            }

            Application.Run(new MainWindow());
        }

        /// <summary>
        /// Sets up the server's licensing and validates the feature, letting the licensing dialog
        /// offer its choices; false when no valid licence came out of it.
        /// </summary>
        private static bool ValidateLicense()
        {
            ApplicationFeatureLicense license;
            try
            {
                // The product and application codes, licence definition and name come from the
                // server's handlers, so the administrator is licensed exactly as the Hub is.
                ServerContext.InitializeLicensing();
                license = LicensingContext.Validate(FeatureName, true);
            }
            catch (GarvatecLicenseException ex)
            {
                Log.RecordException(0, ex, null, LogCategory, false);
                XtraMessageBox.Show(string.Format("The license for the server couldn't be checked, so the Server Administrator will exit.\r\n\r\nDetails: {0}", ex.Message),
                    "Licensing Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The main window can't run without a licence for its feature; an expired or
            // unactivated licence is refused here as the licensing dialog left it.
            if ((license == null) || (license.IsValid == false))
            {
                Log.Write(LogMessageSeverity.Error, LogCategory, "No valid license available",
                    "The license for feature {0} is {1}, so the Server Administrator will exit.", FeatureName, (license == null) ? "missing" : "not valid");
                XtraMessageBox.Show("There is no valid license for the server, so the Server Administrator will exit.",
                    "Licensing Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }
    }
}
