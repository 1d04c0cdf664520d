/*
 * Checks the full name with service pack that OSVersionInfo builds from a platform code, version,
 * service pack text, suite mask and product type, including a non-Windows platform named Unix.
 */
using System;
using Xunit;

namespace Garvatec.Agent.Tests
{
    public class OSVersionInfoTests
    {
        [Theory]
        [InlineData(2, "10.0.19045", null, 0x0100, 1, "Windows 10 Professional")]
        [InlineData(2, "10.0.22631", null, 0x0200, 1, "Windows 11 Home")]
        [InlineData(2, "10.0.17763", null, 0x0080, 3, "Windows Server 2019 Datacenter")]
        [InlineData(2, "6.1.7601", "Service Pack 1", 0x0002, 1, "Windows 7 Enterprise Service Pack 1")]
        [InlineData(4, "5.15.0", null, 0, 0, "Unix")]
        public void NamesTheOperatingSystemFromItsCodes(int platformCode, string version, string servicePack, int suiteMask, int productType, string expected)
        {
            Assert.Equal(expected, new OSVersionInfo(platformCode, new Version(version), servicePack, suiteMask, productType).FullNameWithServicePack);
        }
    }
}
