using System.Linq;
using System.Net;
using GeminiServer;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    public class ConnectionTests : GeminiServerTestBase
    {
        [Fact]
        public void WhoAmIReturnsTheLoggedInUser()
        {
            var user = ConnectAsAdmin().User.WhoAmI();

            Assert.Equal(SampleData.AdminUser, user.Entity.Username);
            Assert.Equal("Gemini Administrator", user.Fullname);
        }

        [Fact]
        public void AnApiKeyTakesThePasswordsPlace()
        {
            var manager = new ServiceManager(Url, SampleData.AdminUser, string.Empty, SampleData.AdminApiKey, false);

            Assert.Equal(SampleData.AdminUser, manager.User.WhoAmI().Entity.Username);
        }

        [Fact]
        public void BadCredentialsGiveRestExceptionWithUnauthorized()
        {
            var manager = new ServiceManager(Url, SampleData.AdminUser, "wrong", string.Empty, false);

            var error = Assert.Throws<RestException>(() => manager.User.WhoAmI());

            Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
            Assert.Contains("Invalid user name or password", error.Message);
        }

        [Fact]
        public void GetUsersListsEveryAccount()
        {
            var users = ConnectAsAdmin().User.GetUsers();

            Assert.Equal(new[] { SampleData.AdminUser, SampleData.ReaderUser }, users.Select(u => u.Entity.Username));
        }
    }
}
