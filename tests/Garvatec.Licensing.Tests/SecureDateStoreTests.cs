using Garvatec.Licensing.Internal;
using Xunit;

namespace Garvatec.Licensing.Tests
{
    /// <summary>
    /// The secure date store (the trial and activation grace clocks) for this build.
    /// </summary>
    public class SecureDateStoreTests
    {
        [Fact]
        public void TheStoreIsRefusedByTheCallStackCheck()
        {
            Assert.Throws<GarvatecLicenseException>(() => SecureDateStore.CheckDateStoreValues(1, 1));
        }

        [Fact]
        public void TheGraceIsNotResetWithoutAnActivatedLicense()
        {
            Assert.Null(SecureDateStore.ResetActivationGrace(1, 1, null));
        }
    }
}
