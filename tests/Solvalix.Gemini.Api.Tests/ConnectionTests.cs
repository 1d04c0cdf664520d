/*
 * Checks login identity against the sample server each test starts. WhoAmI on a password
 * connection must name the admin and appear in the user list. An API key with an empty password
 * must log in as the same admin.
 */
using System.Linq;
using GeminiServer;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    public class ConnectionTests : GeminiServerTestBase
    {
        [Fact]
        public void WhoAmIFindsTheLoggedInUserAmongTheUsers()
        {
            var users = ConnectAsAdmin().User;

            var user = users.WhoAmI();

            Assert.Equal(SampleData.AdminUser, user.Entity.Username);
            Assert.Contains(user.Entity.Id, users.GetUsers().Select(u => u.Entity.Id));
        }

        [Fact]
        public void AnApiKeyTakesThePasswordsPlace()
        {
            var manager = new ServiceManager(Url, SampleData.AdminUser, string.Empty, SampleData.AdminApiKey, false);

            Assert.Equal(SampleData.AdminUser, manager.User.WhoAmI().Entity.Username);
        }
    }
}
