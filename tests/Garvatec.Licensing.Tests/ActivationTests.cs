using System;
using Garvatec.Licensing.Internal;
using LicensingServer;
using Xunit;

namespace Garvatec.Licensing.Tests
{
    /// <summary>
    /// The license service client, pointed by the test configuration (App.config) at the stand-in
    /// service. The activation that uses it starts behind the call-stack check, so only the
    /// client's exchange is tested.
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
        public void ActivateAndRequestTrialReachTheConfiguredServiceAndReadItsAnswer()
        {
            string activateComment;
            string activationKey;
            string trialComment;
            using (LicensingSoap client = new LicensingSoap(true))
            {
                client.Activate(new ApplicationInfo(), new ComputerInfo(), "AAAAAAAAAAAAAAAAAAAAAAAAA", out activateComment, out activationKey);
                client.RequestTrial(new ApplicationInfo(), new ComputerInfo(), out trialComment);
            }

            Assert.False(string.IsNullOrEmpty(activateComment));
            Assert.False(string.IsNullOrEmpty(trialComment));
        }
    }
}
