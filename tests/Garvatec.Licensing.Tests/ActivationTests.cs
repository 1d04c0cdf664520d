using System;
using Garvatec.Licensing.Internal;
using LicensingServer;
using Xunit;

namespace Garvatec.Licensing.Tests
{
    /// <summary>
    /// The license service client, pointed by the test configuration (App.config) at the stand-in
    /// service, which refuses every request.
    /// </summary>
    public class ActivationTests : IDisposable
    {
        private readonly LicensingHttpServer m_Server;

        public ActivationTests()
        {
            // The stand-in listens on the port of the address the test configuration gives the client.
            Uri serviceUrl = new Uri(LicensingSoap.GetServiceUrl(true));
            m_Server = new LicensingHttpServer(serviceUrl.Port);
            m_Server.Start();
        }

        public void Dispose()
        {
            m_Server.Dispose();
        }

        [Fact]
        public void ActivateReachesTheServiceAndIsRefused()
        {
            string operation = null;
            m_Server.RequestAnswered += (sender, e) => operation = e.Operation;

            string comment;
            string activationKey;
            ActivationResult result;
            using (LicensingSoap client = new LicensingSoap(true))
            {
                result = client.Activate(new ApplicationInfo { ProductName = "Garvatec", ApplicationName = "Tests", Version = "1.0" },
                                         new ComputerInfo { HostName = "test-host", Key = "machine" },
                                         "AAAAAAAAAAAAAAAAAAAAAAAAA", out comment, out activationKey);
            }

            Assert.Equal("Activate", operation);
            Assert.Equal(ActivationResult.InvalidSerial, result);
            Assert.Null(activationKey);
            Assert.False(string.IsNullOrEmpty(comment));
        }

        [Fact]
        public void RequestTrialReachesTheServiceAndGetsNoKey()
        {
            string comment;
            string trialKey;
            using (LicensingSoap client = new LicensingSoap(false))
            {
                trialKey = client.RequestTrial(new ApplicationInfo { ProductName = "Garvatec" }, new ComputerInfo { HostName = "test-host" }, out comment);
            }

            Assert.Null(trialKey);
            Assert.False(string.IsNullOrEmpty(comment));
        }
    }
}
