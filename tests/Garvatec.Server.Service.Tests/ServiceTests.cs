using Xunit;

namespace Garvatec.Server.Service.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Starts the service as the service host does; the hub's status is read through the licence check, which
        /// refuses a build not signed with the vendor's key, so the engine is never started.
        /// </summary>
        [Fact]
        public void ServiceStartEndsInTheLicenceRefusal()
        {
            using (StartableService service = new StartableService())
            {
                Assert.Throws<GarvatecServerException>(() => service.Start());
            }
        }

        private sealed class StartableService : CoreService
        {
            public void Start()
            {
                OnStart(new string[0]);
            }
        }
    }
}
