using System;
using Garvatec.Licensing.Windows;
using Xunit;

namespace Garvatec.Licensing.Tests
{
    /// <summary>
    /// Validation and the licensing dialog for this build, which is not signed with the vendor's key:
    /// the call-stack check refuses them before any license, file or window is used.
    /// </summary>
    public class LicensingContextTests
    {
        private const string RefusedMessage = "Invalid call stack: Public key not recognized.";

        [Fact]
        public void ValidateIsRefusedByTheCallStackCheck()
        {
            LicensingContext.GetProductApplicationCodes += SupplyCodes;
            try
            {
                GarvatecLicenseException silent = Assert.Throws<GarvatecLicenseException>(() => LicensingContext.Validate(1));
                GarvatecLicenseException withDialog = Assert.Throws<GarvatecLicenseException>(() => LicensingContext.Validate(1, true));

                Assert.Equal(RefusedMessage, silent.Message);
                Assert.Equal(RefusedMessage, withDialog.Message);
                // The refusal comes before the context counts as initialized, so nothing was loaded.
                Assert.False(LicensingContext.IsInitialized);
            }
            finally
            {
                LicensingContext.GetProductApplicationCodes -= SupplyCodes;
            }
        }

        [Fact]
        public void ValidateWithoutAHostForTheCodesFails()
        {
            Assert.Throws<InvalidOperationException>(() => LicensingContext.Validate(1));
        }

        [Fact]
        public void TheLicensingDialogIsRefusedBeforeItShows()
        {
            using (LicensingDialog dialog = new LicensingDialog())
            {
                Assert.Throws<GarvatecLicenseException>(() => dialog.UpdateLicense(1, null, LicensingDialogAction.AutoSelect));

                Assert.False(dialog.Visible);
                Assert.Equal(0, dialog.FeatureCode);
            }

            // Asking for the key entry page goes through the same check.
            Assert.Throws<GarvatecLicenseException>(() => LicensingContext.EnterKey(1));
        }

        private static void SupplyCodes(object sender, ProductApplicationCodesEventArgs e)
        {
            e.ProductCode = 1;
            e.ApplicationCode = 1;
        }
    }
}
