/*
 * Exercises the hub's membership and role providers directly against a disposable test repository.
 * Each test builds fresh providers through the two helpers and creates a user with the membership
 * provider. It then checks what that provider or the role provider reports about the user. No
 * setting other than the application name is given, and the lockout test reads its threshold back
 * from MaxInvalidPasswordAttempts instead of assuming a number.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Web.Security;
using Garvatec.Server.Security;
using Xunit;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// The hub's membership and role providers over a test repository. In the site they take the repository of the
    /// request from the session data module, whose context the licence check refuses, so here they are given the
    /// repository's own context factory and set up as web.config sets them up.
    /// </summary>
    public class HubUserProviderTests
    {
        /// <summary>
        /// Each call makes a new provider. Providers made for one test share its repository, so a
        /// user created through one is seen by another, as UserTypeIsTheUsersOnlyRole relies on.
        /// </summary>
        private static GarvatecMembershipProvider Membership(TestRepository test)
        {
            GarvatecMembershipProvider provider = new GarvatecMembershipProvider(test.Repository.GetContextFactory());
            provider.Initialize("GarvatecMembershipProvider", new NameValueCollection { { "applicationName", "/" } });
            return provider;
        }

        /// <summary>
        /// Like Membership, this uses the same context factory, so the role provider sees users
        /// that a membership provider created.
        /// </summary>
        private static GarvatecRoleProvider Roles(TestRepository test)
        {
            GarvatecRoleProvider provider = new GarvatecRoleProvider(test.Repository.GetContextFactory());
            provider.Initialize("GarvatecRoleProvider", new NameValueCollection { { "applicationName", "/" } });
            return provider;
        }

        [Fact]
        public void NewUserIsCreatedOnceAndListedBesideTheRepositorysOwnUser()
        {
            using (TestRepository test = new TestRepository())
            {
                GarvatecMembershipProvider membership = Membership(test);
                MembershipCreateStatus status;
                MembershipUser user = membership.CreateUser("ann", "secret1", "ann@example.com", null, null, true, null, out status);
                Assert.Equal(MembershipCreateStatus.Success, status);
                Assert.Equal("ann", user.UserName);
                int total;
                // A fresh repository already holds a user named LocalSystem, so after one creation
                // the first page, of size 10, lists two users, with "ann" expected first.
                Assert.Equal(new[] { "ann", "LocalSystem" }, membership.GetAllUsers(0, 10, out total).Cast<MembershipUser>().Select(listed => listed.UserName));

                // Each refused creation returns null and gives its reason through status. A
                // duplicate name is caught even with a new email, and a duplicate email even with
                // a new name.
                Assert.Null(membership.CreateUser("ann", "secret1", "other@example.com", null, null, true, null, out status));
                Assert.Equal(MembershipCreateStatus.DuplicateUserName, status);
                Assert.Null(membership.CreateUser("bob", "secret1", "ann@example.com", null, null, true, null, out status));
                Assert.Equal(MembershipCreateStatus.DuplicateEmail, status);
                // Name and email are new here, so only the password decides: five characters are
                // refused, where the seven-character passwords above were accepted.
                Assert.Null(membership.CreateUser("bob", "short", "bob@example.com", null, null, true, null, out status));
                Assert.Equal(MembershipCreateStatus.InvalidPassword, status);
            }
        }

        [Fact]
        public void UserTypeIsTheUsersOnlyRole()
        {
            using (TestRepository test = new TestRepository())
            {
                MembershipCreateStatus status;
                Membership(test).CreateUser("ann", "secret1", "ann@example.com", null, null, true, null, out status);
                GarvatecRoleProvider roles = Roles(test);

                // The user's type is expected to be the user's single role. That role must answer
                // consistently from both sides, user to roles and role to users, and it must
                // appear among all roles.
                string role = Assert.Single(roles.GetRolesForUser("ann"));
                Assert.True(roles.RoleExists(role));
                Assert.True(roles.IsUserInRole("ann", role));
                Assert.Contains("ann", roles.GetUsersInRole(role));
                Assert.Contains(role, roles.GetAllRoles());
            }
        }

        [Fact]
        public void UnknownRoleAndUnknownUserHaveNoMembers()
        {
            using (TestRepository test = new TestRepository())
            {
                GarvatecRoleProvider roles = Roles(test);
                Assert.False(roles.RoleExists("Nobody"));
                Assert.Empty(roles.GetUsersInRole("Nobody"));
                Assert.Empty(roles.GetRolesForUser("nobody"));
                // Roles are not assigned through the provider: adding a user to a role throws,
                // here for an unknown user and role.
                Assert.Throws<System.NotSupportedException>(() => roles.AddUsersToRoles(new[] { "ann" }, new[] { "Nobody" }));
            }
        }

        [Fact]
        public void PasswordIsValidatedChangedAndReset()
        {
            using (TestRepository test = new TestRepository())
            {
                GarvatecMembershipProvider membership = Membership(test);
                MembershipCreateStatus status;
                membership.CreateUser("ann", "secret1", "ann@example.com", null, null, true, null, out status);

                Assert.True(membership.ValidateUser("ann", "secret1"));
                Assert.False(membership.ValidateUser("ann", "wrong12"));
                // After a successful change the old password no longer works, so a second change
                // that gives it fails.
                Assert.True(membership.ChangePassword("ann", "secret1", "secret2"));
                Assert.False(membership.ChangePassword("ann", "secret1", "secret3"));
                // The reset sets the password to the value given, which is then accepted.
                Assert.True(membership.ResetPassword("ann", "secret4", false));
                Assert.True(membership.ValidateUser("ann", "secret4"));
            }
        }

        [Fact]
        public void DeletedUserIsNotValidated()
        {
            using (TestRepository test = new TestRepository())
            {
                GarvatecMembershipProvider membership = Membership(test);
                MembershipCreateStatus status;
                membership.CreateUser("ann", "secret1", "ann@example.com", null, null, true, null, out status);

                // Once DeleteUser reports success, the password that worked before no longer
                // validates.
                Assert.True(membership.DeleteUser("ann", false));
                Assert.False(membership.ValidateUser("ann", "secret1"));
            }
        }

        [Fact]
        public void UserIsLockedOutAfterTheAllowedFailures()
        {
            using (TestRepository test = new TestRepository())
            {
                GarvatecMembershipProvider membership = Membership(test);
                MembershipCreateStatus status;
                membership.CreateUser("ann", "secret1", "ann@example.com", null, null, true, null, out status);

                // The allowed failures are only counted; the one after them locks the user out.
                for (int attempt = 0; attempt < membership.MaxInvalidPasswordAttempts; attempt++)
                {
                    membership.ValidateUser("ann", "wrong12");
                }
                Assert.False(membership.GetUser("ann", false).IsLockedOut);
                membership.ValidateUser("ann", "wrong12");

                // Once the user is locked out, even the right password is refused until UnlockUser
                // clears the lock. For example, with a limit of 5, five wrong tries leave the user
                // unlocked and the sixth locks.
                Assert.False(membership.ValidateUser("ann", "secret1"));
                Assert.True(membership.GetUser("ann", false).IsLockedOut);
                Assert.True(membership.UnlockUser("ann"));
                Assert.True(membership.ValidateUser("ann", "secret1"));
            }
        }
    }
}
