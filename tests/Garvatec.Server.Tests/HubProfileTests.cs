using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Security;
using Garvatec.Server.Profiles;
using Garvatec.Server.Security;
using Xunit;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// User profiles of a single-tenant hub, through the account that joins the membership and profile providers
    /// over the hub's repository. The site's configuration registers no ASP.NET profile provider (the profile provider
    /// is the hub's own), so the account is driven directly, behind the licence check.
    /// </summary>
    public class HubProfileTests
    {
        private static Guid CreateUser(TestRepository test, string email)
        {
            GarvatecMembershipProvider membership = new GarvatecMembershipProvider(test.Repository.GetContextFactory());
            membership.Initialize("GarvatecMembershipProvider", new NameValueCollection { { "applicationName", "/" } });
            MembershipCreateStatus status;
            MembershipUser user = membership.CreateUser(email, "secret1", email, null, null, true, null, out status);
            return (Guid)user.ProviderUserKey;
        }

        [Fact]
        public void ProfileOfANewUserIsStoredAndReadBack()
        {
            using (TestRepository test = new TestRepository())
            {
                Guid id = CreateUser(test, "ann@example.com");
                Account account = new Account(test.Repository, test.Context);

                ProfileDetails profile = account.GetProfile("ann@example.com");
                Assert.Equal(id, profile.Id);
                Assert.False(profile.Deleted);

                // Registration fills in the row the membership provider made; a profile nobody registered is refused.
                profile.UserCaption = "Ann Example";
                Assert.Equal(RegistrationStatus.Success, account.CreateProfile(profile));
                Assert.Equal(RegistrationStatus.Failed, account.CreateProfile(new ProfileDetails { Id = Guid.NewGuid() }));

                // A new user's type (Full) has a caption other than its name; read back, the profile saves unchanged.
                Assert.Equal(profile.TypeId, account.UpdateProfile(account.GetProfile("ann@example.com"), null).TypeId);

                // A type given by name replaces the one the profile had.
                profile.TypeName = "Administrator";
                Assert.Equal("Administrator", account.UpdateProfile(profile, null).TypeName);
                Assert.Null(account.UpdateProfile(new ProfileDetails { Id = Guid.NewGuid() }, null));

                ProfileDetails stored = account.GetProfile("ann@example.com");
                Assert.Equal("Ann Example", stored.UserCaption);
                Assert.NotEqual(profile.TypeId, stored.TypeId);

                // A profile read back saves unchanged under its own type.
                Assert.Equal(stored.TypeId, account.UpdateProfile(stored, null).TypeId);

                profile.TypeName = "Nobody";
                Assert.Throws<InvalidOperationException>(() => account.UpdateProfile(profile, null));
            }
        }

        [Fact]
        public void DeletedProfileIsListedApartAndNotCountedUntilReinstated()
        {
            using (TestRepository test = new TestRepository())
            {
                CreateUser(test, "ann@example.com");
                CreateUser(test, "bob@example.com");
                Account account = new Account(test.Repository, test.Context);
                LicenseContextFacade licensing = new LicenseContextFacade(test.Repository, test.Context);
                Assert.Equal(2, licensing.NumberOfActiveUsers());

                account.DeleteProfile("bob@example.com");
                Assert.Equal(new[] { "ann@example.com" }, account.GetActiveProfiles().Select(p => p.EmailAddress).ToArray());
                Assert.Equal("bob@example.com", Assert.Single(account.GetDeletedProfiles()).EmailAddress);
                Assert.Equal(1, licensing.NumberOfActiveUsers());

                account.ReinstateProfile("bob@example.com");
                Assert.Empty(account.GetDeletedProfiles());
                Assert.Equal(2, licensing.NumberOfActiveUsers());
            }
        }
    }
}
