using System;
using Xunit;

namespace Garvatec.Licensing.Tests
{
    /// <summary>
    /// Validation before its call-stack check: the host program must supply its codes.
    /// </summary>
    public class LicensingContextTests
    {
        [Fact]
        public void ValidateWithoutAHostForTheCodesFails()
        {
            Assert.Throws<InvalidOperationException>(() => LicensingContext.Validate(1));
        }
    }
}
