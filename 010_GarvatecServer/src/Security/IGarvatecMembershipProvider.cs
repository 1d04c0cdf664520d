using System;
using System.Web.Security;

namespace Garvatec.Server.Security
{
    /// <summary>
    /// The membership operations the hub's account logic uses, implemented by the single and the
    /// multitenant membership providers.
    /// </summary>
    public interface IGarvatecMembershipProvider
    {
        /// <summary>
        /// Raised when a password is about to be set, so it can be validated or refused.
        /// </summary>
        event MembershipValidatePasswordEventHandler ValidatingPassword;

        /// <summary>
        /// Adds a new user.
        /// </summary>
        MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer,
                                  bool isApproved, object providerUserKey, out MembershipCreateStatus status);

        /// <summary>
        /// Removes a user.
        /// </summary>
        bool DeleteUser(string username, bool deleteAllRelatedData);

        /// <summary>
        /// Gets a user by name; null when there is none.
        /// </summary>
        MembershipUser GetUser(string username, bool userIsOnline);

        /// <summary>
        /// Gets a user by key; null when there is none.
        /// </summary>
        MembershipUser GetUser(object providerUserKey, bool userIsOnline);

        /// <summary>
        /// Changes a user's password after checking the old one.
        /// </summary>
        bool ChangePassword(string username, string oldPassword, string newPassword);

        /// <summary>
        /// Sets a new password for a user without the old one.
        /// </summary>
        bool ResetPassword(string username, string newPassword, bool clearLockout);

        /// <summary>
        /// Gives an account access to a tenant.
        /// </summary>
        void AddAccountToTenant(string email, string tenantName);

        /// <summary>
        /// Takes a tenant's access away from an account.
        /// </summary>
        void RemoveAccountFromTenant(string email, string tenantName);
    }
}
