using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using System.Web.Configuration;
using System.Configuration;
using System.Configuration.Provider;
using System.Data;
using System.Collections.Specialized;
using System.Data.Entity;

using CommonServiceLocator;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using LogMessageSeverity = Garvatec.Analyst.Data.LogMessageSeverity;
using Garvatec.Server.Management;
using Garvatec.Server.Management.Entity;

namespace Garvatec.Server.Security
{
    /// <summary>
    /// Implements a membership provider for a multi-tenant administrative database.
    /// </summary>
    public class GarvatecMultitenantMembershipProvider : MembershipProvider, IGarvatecMembershipProvider
    {
        /// <summary>
        /// This is the only state the provider keeps between calls. All user data is read from a
        /// new context on each call.
        /// </summary>
        private readonly ManagementRepository _repository;

        /// <summary>
        /// Initializes a new instance of the <see cref="GarvatecMultitenantMembershipProvider"/> class.
        /// </summary>
        public GarvatecMultitenantMembershipProvider()
            : this(CreateRepository())
        {
            //by default, when using the default constructor, we will want to create a repository. However,
            //we will want the primary constructor to be testable.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GarvatecMultitenantMembershipProvider"/> class.
        /// </summary>
        /// <param name="repository">The repository to use for management database interactions.</param>
        public GarvatecMultitenantMembershipProvider(ManagementRepository repository)
        {
            // The repository is required; every method opens its own context from it and disposes
            // that context before returning.
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            _repository = repository;
        }

        #region IGarvatecMembershipProvider Implementation

        /// <summary>
        /// The name of the application using the custom membership provider.
        /// </summary>
        public override string ApplicationName { get; set; }

        /// <summary>
        /// Gets the number of invalid password or password-answer attempts allowed before the membership user is locked out.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The number of invalid password or password-answer attempts allowed before the membership user is locked out.
        /// </returns>
        public override int MaxInvalidPasswordAttempts
        {
            //I'm afraid we're going to have to hard-code this. It isn't configurable, since there's only
            //one value, and the IGarvatecMembershipProvider doesn't offer a way to configure this.
            get { return 5; }
        }

        /// <summary>
        /// Gets the minimum number of special characters that must be present in a valid password.
        /// </summary>
        /// <value></value>
        /// <returns>The minimum number of special characters that must be present in a valid password.</returns>
        public override int MinRequiredNonAlphanumericCharacters
        {
            // Together with the empty regular expression below, this leaves password length as the
            // only strength rule that is checked.
            get { return 0; }
        }

        /// <summary>
        /// Gets the minimum length required for a password.
        /// </summary>
        /// <value></value>
        /// <returns>The minimum length required for a password. </returns>
        public override int MinRequiredPasswordLength
        {
            get { return 6; }
        }

        /// <summary>
        /// Gets the number of minutes in which a maximum number of invalid password or password-answer attempts are allowed before the membership user is locked out. 
        /// </summary>
        /// <value></value>
        /// <returns>The number of minutes in which a maximum number of invalid password or password-answer attempts are allowed before the membership user is locked out.</returns>
        public override int PasswordAttemptWindow
        {
            // The window is 0 because failures are never aged out. The failure count is reset only
            // by a successful password check, by UnlockUser, or by ResetPassword with clearLockout
            // set.
            get { return 0; }
        }

        /// <summary>
        /// Gets a value indicating the format for storing passwords in the membership data store.
        /// </summary>
        /// <value></value>
        /// <returns>One of the <see cref="T:System.Web.Security.MembershipPasswordFormat"></see> values indicating the format for storing passwords in the data store.</returns>
        public override MembershipPasswordFormat PasswordFormat
        {
            // Hashed storage is why EnablePasswordRetrieval is false and why GetPassword throws.
            get { return MembershipPasswordFormat.Hashed; }
        }

        /// <summary>
        /// Gets the regular expression used to evaluate a password.
        /// </summary>
        /// <value></value>
        /// <returns>A regular expression used to evaluate a password.</returns>
        public override string PasswordStrengthRegularExpression
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the membership provider is configured to require a unique e-mail address for each user name.
        /// </summary>
        /// <value></value>
        /// <returns>true if the membership provider requires a unique e-mail address; otherwise, false. The default is true.</returns>
        public override bool RequiresUniqueEmail
        {
            // Checked only in CreateUser; no other method here changes an email address.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the membership provider is configured to allow users to retrieve their passwords.
        /// </summary>
        /// <value></value>
        /// <returns>true if the membership provider is configured to support password retrieval; otherwise, false. The default is false.</returns>
        public override bool EnablePasswordRetrieval
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the membership provider is configured to allow users to reset their passwords.
        /// </summary>
        /// <value></value>
        /// <returns>true if the membership provider supports password reset; otherwise, false. The default is true.</returns>
        public override bool EnablePasswordReset
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the membership provider is configured to require the user to answer a password question for password reset and retrieval.
        /// </summary>
        /// <value></value>
        /// <returns>true if a password answer is required for password reset and retrieval; otherwise, false. The default is true.</returns>
        public override bool RequiresQuestionAndAnswer
        {
            // Password questions and answers are never stored, so both reset paths ignore any
            // answer given.
            get { return false; }
        }

        /// <summary>
        /// Called by the ASP.NET site infrastructure to initialize the provider with the property values specified in the ASP.NET site configuration file.
        /// </summary>
        /// <param name="name">The name of the provider to initialize.</param>
        /// <param name="config">A collection of the name/value pairs representing the provider-specific attributes specified in the configuration for this provider.</param>
        /// <exception cref="T:System.InvalidOperationException">An attempt is made to call "Initialize"</exception>
        public override void Initialize(string name, NameValueCollection config)
        {
            // base.Initialize is called first because it handles the name and description entries
            // before this method reads the remaining config values.
            base.Initialize(name, config);

            // A missing or blank applicationName falls back to "/".
            ApplicationName = config["applicationName"];
            if (string.IsNullOrWhiteSpace(ApplicationName))
            {
                ApplicationName = "/";
            }

            //we remove the applicationName because we pop up the error config.ThrowUnknownOptions, which "throws ProviderException if there remain unknown options after initializing a provider."
            config.Remove("applicationName");
        }

        /// <summary>
        /// Adds a new membership user to the data source.
        /// </summary>
        /// <param name="username">The user name for the new user.</param>
        /// <param name="password">The password for the new user.</param>
        /// <param name="email">The e-mail address for the new user.</param>
        /// <param name="passwordQuestion">The password question for the new user.</param>
        /// <param name="passwordAnswer">The password answer for the new user</param>
        /// <param name="isApproved">Whether or not the new user is approved to be validated.</param>
        /// <param name="providerUserKey">The unique identifier from the membership data source for the user.</param>
        /// <param name="status">A <see cref="T:System.Web.Security.MembershipCreateStatus"/> enumeration value indicating whether the user was created successfully.</param>
        /// <returns>
        /// A <see cref="T:System.Web.Security.MembershipUser"/> object populated with the information for the newly created user.
        /// </returns>
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            //the key is not supported because we've got all our own structure
            Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "Creating new user due to request to membership provider", "User Name: {0}\r\nEmail: {1}\r\nIsApproved: {2}", username, email, isApproved);

            // Each check returns null with a specific status instead of throwing, as the
            // MembershipProvider contract expects. Password question, answer and providerUserKey
            // are accepted but not used.
            if (string.IsNullOrEmpty(username))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because no username was provided", string.Empty);
                status = MembershipCreateStatus.InvalidUserName;
                return null;
            }

            // Length is the only password rule enforced; MinRequiredNonAlphanumericCharacters is 0
            // and PasswordStrengthRegularExpression is empty.
            if (string.IsNullOrEmpty(password) || password.Length < MinRequiredPasswordLength)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because no password was provided or the password was too short", string.Empty);
                status = MembershipCreateStatus.InvalidPassword;
                return null;
            }

            if (string.IsNullOrEmpty(email))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because no username was provided", string.Empty);
                status = MembershipCreateStatus.InvalidEmail;
                return null;
            }

            //create the user structure, hashing the password (don't need the validatingPasswordEventArgs since they include the plain text password
            var userId = Guid.NewGuid();
            int algorithm;
            byte[] salt;
            string hashedPassword;
            // The user id is generated before hashing because HashPassword takes it as an input.
            // The same id is stored as the profile key, which is why VerifyPassword is later given
            // profile.Id.
            PasswordEncoder.HashPassword(userId, password, out algorithm, out salt, out hashedPassword);

            //anything can be hashed in any size, so we'll never know if the configured length is too short. The next best thing is to log an
            //error so someone troubleshooting this issue will be able to know and, if necessary, can workaround (if they control the code).
            if (hashedPassword.Length > 128)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because the hashed password exceeded our storage length", string.Empty);
                status = MembershipCreateStatus.InvalidPassword;
                return null;
            }

            //now populate the EF object to store
            using (var context = _repository.GetContext())
            {
                var users = context.Set<CommonUserProfile>();

                // These duplicate checks and the insert below run as separate queries. Uniqueness
                // holds only as far as no other request inserts the same name or email in between,
                // unless the database also enforces it.
                if (users.Any(u => u.UserName == username))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because the the provided username is already in use", "User Name: {0}", username);
                    //Failed - Username Exists
                    status = MembershipCreateStatus.DuplicateUserName;
                    return null;
                }

                // Enforces RequiresUniqueEmail. Lookups by email elsewhere (GetUserNameByEmail,
                // AddAccountToTenant) take the first match and rely on this rule.
                if (users.Any(u => u.EmailAddress == email))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because the the provided email address is already in use", "User Name: {0}\r\nEmail Address: {1}", username, email);
                    //Failed - Email Address Exists
                    status = MembershipCreateStatus.DuplicateEmail;
                    return null;
                }

                //OK, create it now
                var profile = new CommonUserProfile
                                  {
                                      Id = userId, 
                                      UserName = username,
                                      UserCaption = username, 
                                      Password = hashedPassword, 
                                      PasswordAlgorithm = algorithm, 
                                      PasswordSalt = salt, 
                                      IsApproved = isApproved, 
                                      EmailAddress = email, 
                                      CreatedOn = DateTime.UtcNow, 
                                      LastPasswordChange = DateTime.UtcNow, 
                                      LastAccessed = DateTime.UtcNow,
                                      Type = context.Set<CommonUserType>().First(t => t.Name == "full")
                                  };

                //and save it
                users.Add(profile);
                context.SaveChanges();

                Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "New user created successfully", "User Name: {0}\r\nEmail: {1}\r\nIsApproved: {2}", username, email, isApproved);
                //Success
                status = MembershipCreateStatus.Success;

                // The user is returned only after SaveChanges succeeds, so the caller never
                // receives a user that was not stored.
                return CreateMembershipUser(profile);
            }
        }

        /// <summary>
        /// Creates an inactive user.
        /// </summary>
        /// <param name="username">The user name for the new user.</param>
        /// <param name="password">The password for the new user.</param>
        /// <param name="email">The e-mail address for the new user.</param>
        /// <param name="passwordQuestion">The password question for the new user.</param>
        /// <param name="passwordAnswer">The password answer for the new user</param>
        /// <param name="isApproved">Whether or not the new user is approved to be validated.</param>
        /// <param name="providerUserKey">The unique identifier from the membership data source for the user.</param>
        /// <param name="status">A <see cref="T:System.Web.Security.MembershipCreateStatus"/> enumeration value indicating whether the user was created successfully.</param>
        /// <returns>
        /// A <see cref="T:System.Web.Security.MembershipUser"/> object populated with the information for the newly created user.
        /// </returns>
        public MembershipUser CreateInactiveUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            //inactive users are not supported in multi-tenant mode.
            throw new NotSupportedException("This feature is not supported in multi-tenant mode");
        }

        /// <summary>
        /// Verifies that the specified user name and password exist in the data source.
        /// </summary>
        /// <param name="username">The name of the user to validate.</param>
        /// <param name="password">The password for the specified user.</param>
        /// <returns>
        /// true if the specified username and password are valid; otherwise, false.
        /// </returns>
        public override bool ValidateUser(string username, string password)
        {
            if (string.IsNullOrEmpty(username))
            {
                return false;
            }

            if (string.IsNullOrEmpty(password))
            {
                return false;
            }

            //now create the EF connection and verify it
            using (var context = _repository.GetContext())
            {
                // Type is loaded eagerly because the system and virtual check below reads
                // Type.Name after the query has run.
                var userQuery = context.Set<CommonUserProfile>().Include(u => u.Type).Where(u => u.UserName == username).FirstOrDefault();

                if (userQuery == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because no user could be found with the provided name", "User Name: {0}", username);
                    return false;
                }

                // The checks run in a fixed order (deleted, not approved, locked out, then user
                // type) and each returns before the password is checked. A rejected account
                // therefore never has its failure count changed, and the log records only the
                // first reason that applies.
                if (userQuery.Deleted)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because the user has been deleted", "User Name: {0}", username);
                    return false;
                }

                if (!userQuery.IsApproved) 
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because the user was not approved", "User Name: {0}", username);
                    return false;
                }

                if (userQuery.IsLockedOut)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because the user is locked out", "User Name: {0}\r\nLast locked out: {1:g}\r\nLast Password Failure: {2:g}\r\nPassword Failures: {3}", username, userQuery.LastLockedOut, userQuery.LastPasswordFailure, userQuery.PasswordFailures);
                    return false;
                }

                // System and virtual accounts can exist in the table but can never sign in through
                // this provider, even with a correct password.
                if ( (userQuery.Type.Name == "system") || (userQuery.Type.Name == "virtual") ) 
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because they are a system or virtual user", "User Name: {0}", username);
                    return false;
                }

                //OK, get the existing hashed password and verify it against the provided one
                var oldPasswordHash = userQuery.Password;
                // The null check comes first so VerifyPassword is never called for an account that
                // has no stored hash; such an account always fails validation.
                var valid = ((oldPasswordHash != null) && PasswordEncoder.VerifyPassword(userQuery.PasswordAlgorithm, userQuery.PasswordSalt, userQuery.Id, oldPasswordHash, password));
                if (valid)
                {
                    userQuery.PasswordFailures = 0;
                    userQuery.LastAccessed = DateTime.UtcNow;

                    //also validate the current algorithm is the one we most want. Good point to do this since we know they just passed verification and we know what to change it to.
                    if (1 > userQuery.PasswordAlgorithm)
                    {
                        int algorithm;
                        byte[] salt;
                        string hashedPassword;
                        PasswordEncoder.HashPassword(userQuery.Id, password, out algorithm, out salt, out hashedPassword);

                        userQuery.Password = hashedPassword;
                        userQuery.PasswordAlgorithm = algorithm;
                        userQuery.PasswordSalt = salt;
                    }
                }
                else
                {
                    // A missing or blank stored hash is logged separately and does not count as a
                    // failure, so an account with no password on file never moves toward lockout
                    // this way.
                    if (string.IsNullOrWhiteSpace(oldPasswordHash))
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because no password is on file for them", "User Name: {0}", username);
                    }
                    else
                    {
                        // Keep the count from before the increment; the lockout test below
                        // compares against this value, not the incremented one.
                        var failures = userQuery.PasswordFailures;
                        userQuery.PasswordFailures += 1;
                        userQuery.LastPasswordFailure = DateTime.UtcNow;

                        Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because the password is invalid", "User Name: {0}\r\nLast locked out: {1:g}\r\nLast Password Failure: {2:g}\r\nPassword Failures: {3}", username, userQuery.LastLockedOut, userQuery.LastPasswordFailure, userQuery.PasswordFailures);

                        // Lockout is decided on the count from before this attempt, so it only
                        // happens once the stored count had already reached
                        // MaxInvalidPasswordAttempts. With the limit of 5, the account locks on
                        // the attempt that raises the stored count from 5 to 6, which is the sixth
                        // failure in a row.
                        if (failures >= MaxInvalidPasswordAttempts)
                        {
                            //too many failures, regardless of what we've now recorded in PasswordFailures, this user is locked out.
                            userQuery.LastPasswordFailure = DateTime.UtcNow;
                            userQuery.LastLockedOut = DateTime.UtcNow;
                            userQuery.IsLockedOut = true;
                            Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User is now locked out because they exceeded the maximum number of attempts", "User Name: {0}\r\nLast locked out: {1:g}\r\nLast Password Failure: {2:g}\r\nPassword Failures: {3}\r\nMaximum Invalid Attempts: {4}", username, userQuery.LastLockedOut, userQuery.LastPasswordFailure, userQuery.PasswordFailures, MaxInvalidPasswordAttempts);
                        }
                    }
                }

                // Saves on both paths: on success it stores the cleared failure count, the access
                // time and any re-hash; on failure it stores the new count and any lockout.
                context.SaveChanges();
                return valid;
            }
        }

        /// <summary>
        /// Gets information from the data source for a user. Provides an option to update the last-activity date/time stamp for the user.
        /// </summary>
        /// <param name="username">The name of the user to get information for.</param>
        /// <param name="userIsOnline">true to update the last-activity date/time stamp for the user; false to return user information without updating the last-activity date/time stamp for the user.</param>
        /// <returns>
        /// A <see cref="T:System.Web.Security.MembershipUser"/> object populated with the specified user's information from the data source.
        /// </returns>
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            if (String.IsNullOrEmpty(username))
            {
                return null;
            }

            using (var context = _repository.GetContext())
            {
                // No filter on Deleted, IsApproved or lockout, so deleted and locked accounts are
                // still returned for administration.
                var userQuery = context.Set<CommonUserProfile>().Where(u => u.UserName == username).FirstOrDefault();
                if (userQuery != null)
                {
                    //update their access time if requested
                    if (userIsOnline)
                    {
                        // The access time is saved only when userIsOnline is true, so plain
                        // lookups never write to the database.
                        userQuery.LastAccessed = DateTime.UtcNow;
                        context.SaveChanges();
                    }

                    return CreateMembershipUser(userQuery);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets information from the data source for a user based on the unique identifier for the membership user. Provides an option to update the last-activity date/time stamp for the user.
        /// </summary>
        /// <param name="providerUserKey">The unique identifier for the membership user to get information for.</param>
        /// <param name="userIsOnline">true to update the last-activity date/time stamp for the user; false to return user information without updating the last-activity date/time stamp for the user.</param>
        /// <returns>
        /// A <see cref="T:System.Web.Security.MembershipUser"/> object populated with the specified user's information from the data source.
        /// </returns>
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            // Only Guid keys can match the profile primary key; any other key type, including
            // null, returns null.
            if (!(providerUserKey is Guid))
                return null;

            using (var context = _repository.GetContext())
            {
                var dbSet = context.Set<CommonUserProfile>();
                // Find checks entities already tracked by this context before querying, but a
                // fresh context tracks nothing, so this always goes to the database. Deleted and
                // unapproved users are still returned.
                var profile = dbSet.Find(providerUserKey);

                if (profile != null)
                {
                    //update their access time if requested
                    if (userIsOnline)
                    {
                        profile.LastAccessed = DateTime.UtcNow;
                        context.SaveChanges();
                    }

                    return CreateMembershipUser(profile);
                }
            }

            return null;
        }

        /// <summary>
        /// Resets a user's password to the specified new password.
        /// </summary>
        /// <param name="username">The user to reset the password for.</param>
        /// <param name="newPassword">The new password for the specified user.</param>
        /// <param name="clearLockout">Indicates whether or not the user lockout flag should be cleared.</param>
        /// <returns>
        ///   <c>true</c> if the password was updated successfully; otherwise, <c>false</c>.
        /// </returns>
        public bool ResetPassword(string username, string newPassword, bool clearLockout)
        {
            // Unlike CreateUser, these checks reject whitespace-only names and passwords, and they
            // report failure by returning false.
            if (string.IsNullOrWhiteSpace(username))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because no user was specified", "User Name: {0}", username);
                return false;
            }

            if (string.IsNullOrWhiteSpace(newPassword))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because no password was specified", "User Name: {0}", username);
                return false;
            }

            if (newPassword.Length < MinRequiredPasswordLength)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because the provided password was too short", "User Name: {0}", username);
                return false;
            }

            using (var context = _repository.GetContext())
            {
                var profile = context.Set<CommonUserProfile>().Where(u => u.UserName == username).FirstOrDefault();
                if (profile == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because the specified user could not be found", "User Name: {0}", username);
                    return false;
                }

                //encode the new password
                var userId = profile.Id;
                int algorithm;
                byte[] salt;
                string hashedPassword;
                PasswordEncoder.HashPassword(userId, newPassword, out algorithm, out salt, out hashedPassword);

                //First verify we got a password that doesn't exceed our storage length.
                if (hashedPassword.Length > 128)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because the hashed password exceeded our storage length", string.Empty);
                    return false;
                }

                profile.Password = hashedPassword;
                profile.PasswordAlgorithm = algorithm;
                profile.PasswordSalt = salt;
                profile.LastPasswordChange = DateTime.UtcNow;
                // When clearLockout is false, a locked account stays locked even with its new
                // password, because ValidateUser checks IsLockedOut before the password.
                if (clearLockout)
                {
                    profile.IsLockedOut = false;
                    profile.PasswordFailures = 0;
                }

                context.SaveChanges();
                Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "Password successfully reset for user", "User Name: {0}\r\nClear Lockout: {1}", username, clearLockout);
                return true;
            }
        }

        /// <summary>
        /// Processes a request to update the password for a membership user.
        /// </summary>
        /// <param name="username">The user to update the password for.</param>
        /// <param name="oldPassword">The current password for the specified user.</param>
        /// <param name="newPassword">The new password for the specified user.</param>
        /// <returns>
        /// true if the password was updated successfully; otherwise, false.
        /// </returns>
        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            if (string.IsNullOrWhiteSpace(username))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to change password for user because no user was specified", "User Name: {0}", username);
                return false;
            }

            if (string.IsNullOrWhiteSpace(oldPassword))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to change password for user because no original password was specified", "User Name: {0}", username);
                return false;
            }

            if (string.IsNullOrWhiteSpace(newPassword))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to change password for user because no new password was specified", "User Name: {0}", username);
                return false;
            }

            if (newPassword.Length < MinRequiredPasswordLength)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to change password for user because the provided password was too short", "User Name: {0}", username);
                return false;
            }

            using (var context = _repository.GetContext())
            {
                var profile = context.Set<CommonUserProfile>().FirstOrDefault(u => u.UserName == username);
                if (profile == null)
                {
                    //no matching account!
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to change password for user because the specified user could not be found", "User Name: {0}", username);
                    return false;
                }

                //verify everything
                var oldPasswordHash = profile.Password;
                // Unlike ValidateUser, this method never checks IsLockedOut, Deleted or IsApproved
                // before comparing the old password. A correct old password only resets the
                // failure count.
                var valid = ((oldPasswordHash != null) && PasswordEncoder.VerifyPassword(profile.PasswordAlgorithm, profile.PasswordSalt, profile.Id, oldPasswordHash, oldPassword));
                if (valid)
                {
                    // This reset is held only in the context. It is saved only by the final
                    // SaveChanges, so it is not stored if the method returns early below.
                    profile.PasswordFailures = 0;
                }
                else
                {
                    //didn't pass, who failed?
                    var failures = profile.PasswordFailures;
                    // Below the limit, a failure only increases the count; this method never sets
                    // a lockout until a failure arrives with the stored count already at
                    // MaxInvalidPasswordAttempts. With the limit of 5, the first five failures
                    // take the count from 0 to 5, and the sixth locks the account while the count
                    // stays at 5.
                    if (failures < MaxInvalidPasswordAttempts)
                    {
                        //haven't locked out this account yet
                        profile.PasswordFailures += 1;
                        profile.LastPasswordFailure = DateTime.UtcNow;
                    }
                    else if (failures >= MaxInvalidPasswordAttempts)
                    {
                        //too many failures, regardless of what we've now recorded in PasswordFailures, this user is locked out.
                        //we don't want to keep incrementing this unless its a real failure of the current password and not just a previous
                        //failure, since we may lockout this user for a while.
                        profile.LastPasswordFailure = DateTime.UtcNow;
                        profile.LastLockedOut = DateTime.UtcNow;
                        profile.IsLockedOut = true;
                    }

                    // The failure count and lockout fields are saved before returning false, so a
                    // failed attempt is still recorded.
                    context.SaveChanges();
                    return false;
                }

                //OK, hash the new password and save that while also updating the change date.
                var userId = profile.Id;
                int algorithm;
                byte[] salt;
                string hashedPassword;
                PasswordEncoder.HashPassword(userId, newPassword, out algorithm, out salt, out hashedPassword);

                //First verify we got a password that doesn't exceed our storage length.
                if (hashedPassword.Length > 128)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to change password for user because the hashed password exceeded our storage length", string.Empty);
                    return false;
                }

                profile.Password = hashedPassword;
                profile.PasswordAlgorithm = algorithm;
                profile.PasswordSalt = salt;
                profile.LastPasswordChange = DateTime.UtcNow;

                context.SaveChanges();
                Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "Password successfully changed for user", "User Name: {0}", username);
                return true;
            }
        }

        /// <summary>
        /// Unlocks the specified user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>
        ///   <c>true</c> if the user was unlocked; otherwise, <c>false</c>.
        /// </returns>
        public override bool UnlockUser(string userName)
        {
            using (var context = _repository.GetContext())
            {
                // A null or empty name simply finds no profile and returns false. Unlocking also
                // clears the failure count, so the user gets the full number of attempts again.
                // LastLockedOut is kept.
                var profile = context.Set<CommonUserProfile>().FirstOrDefault(u => u.UserName == userName);
                if (profile != null)
                {
                    profile.IsLockedOut = false;
                    profile.PasswordFailures = 0;
                    context.SaveChanges();
                    Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "User successfully unlocked", "User Name: {0}", userName);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the number of users currently accessing the application.
        /// </summary>
        /// <value></value>
        /// <returns>The number of users currently accessing the application.</returns>
        public override int GetNumberOfUsersOnline()
        {
            //since there's no secure session values, anything we do here wouldn't be secure,
            //which means it would be an easy way to DoS the server for actual users.
            return 0;
        }

        /// <summary>
        /// Removes the specified user from the membership data source.
        /// </summary>
        /// <param name="username">The name of the user to delete.</param>
        /// <param name="deleteAllRelatedData">Indicates if the membership data related to the user should be deleted.</param>
        /// <returns>
        /// true if the user was successfully deleted; otherwise, false.
        /// </returns>
        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            if (string.IsNullOrWhiteSpace(username))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to delete user because no user was specified", "User Name: {0}", username);
                return false;
            }

            using (var context = _repository.GetContext())
            {
                var dbSet = context.Set<CommonUserProfile>();
                // Deleting a user that is already marked deleted still returns true.
                var profile = dbSet.FirstOrDefault(u => u.UserName == username);
                if (profile != null)
                {
                    // This is a soft delete. The row and its tenant mappings stay, and
                    // ValidateUser rejects the account from then on. deleteAllRelatedData is
                    // ignored. The account's user name stays taken, because CreateUser checks
                    // names against all rows.
                    profile.Deleted = true;
                    context.SaveChanges();
                    Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "User successfully deleted", "User Name: {0}", username);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the username associated with the specified email address (e-mail addresses are effectively unique).
        /// </summary>
        /// <param name="email">The e-mail address to search for.</param>
        /// <returns>
        /// The user name associated with the specified e-mail address. If no match is found, an empty string.
        /// </returns>
        public override string GetUserNameByEmail(string email)
        {
            using (var context = _repository.GetContext())
            {
                // With RequiresUniqueEmail, at most one profile should match. If none matches, an
                // empty string is returned rather than null.
                var profile = context.Set<CommonUserProfile>().FirstOrDefault(u => u.EmailAddress == email);
                if (profile != null)
                {
                    return profile.UserName;
                }
            }

            //didn't find a match
            return string.Empty;
        }

        /// <summary>
        /// Gets a collection of membership users where the e-mail address contains the specified e-mail address to match.
        /// </summary>
        /// <param name="emailToMatch">The e-mail address to search for.</param>
        /// <param name="pageIndex">The index of the page of results to return. <paramref name="pageIndex"/> is zero-based.</param>
        /// <param name="pageSize">The size of the page of results to return.</param>
        /// <param name="totalRecords">The total number of matched users.</param>
        /// <returns>
        /// A <see cref="T:System.Web.Security.MembershipUserCollection"/> collection that contains a page of <paramref name="pageSize"/><see cref="T:System.Web.Security.MembershipUser"/> objects beginning at the page specified by <paramref name="pageIndex"/>.
        /// </returns>
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            //note: the input is case-insensitive since we use the db collation for comparisons
            var collection = new MembershipUserCollection();

            using (var context = _repository.GetContext())
            {
                // This is an equality test, not a substring match, so wildcard patterns that
                // callers may pass find nothing. Case sensitivity depends on the database
                // collation.
                var users = from u in context.Set<CommonUserProfile>() where u.EmailAddress == emailToMatch select u;
                // The total is counted before paging, so it reflects all matches, not just this
                // page.
                totalRecords = users.Count();

                // A stable order is required for Skip and Take to page consistently. pageIndex is
                // zero-based, so page 2 with a page size of 10 skips 20 rows.
                var paged = users.OrderBy(u => u.UserName).Skip(pageIndex * pageSize).Take(pageSize);
                foreach (var match in paged)
                {
                    collection.Add(CreateMembershipUser(match));
                }
            }

            return collection;
        }

        /// <summary>
        /// Gets a collection of membership users where the user name contains the specified user name to match.
        /// </summary>
        /// <param name="usernameToMatch">The user name to search for.</param>
        /// <param name="pageIndex">The index of the page of results to return. <paramref name="pageIndex"/> is zero-based.</param>
        /// <param name="pageSize">The size of the page of results to return.</param>
        /// <param name="totalRecords">The total number of matched users.</param>
        /// <returns>
        /// A <see cref="T:System.Web.Security.MembershipUserCollection"/> collection that contains a page of <paramref name="pageSize"/><see cref="T:System.Web.Security.MembershipUser"/> objects beginning at the page specified by <paramref name="pageIndex"/>.
        /// </returns>
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            //note: the input is case-insensitive since we use the db collation for comparisons
            var collection = new MembershipUserCollection();

            using (var context = _repository.GetContext())
            {
                // This is an equality test on the user name, so the result has at most one row per
                // matching name. Deleted users are included.
                var users = from u in context.Set<CommonUserProfile>() where u.UserName == usernameToMatch select u;
                totalRecords = users.Count();

                var paged = users.OrderBy(u => u.UserName).Skip(pageIndex * pageSize).Take(pageSize);
                foreach (var match in paged)
                {
                    collection.Add(CreateMembershipUser(match));
                }
            }

            return collection;
        }

        /// <summary>
        /// Gets a collection of all the users in the data source in pages of data.
        /// </summary>
        /// <param name="pageIndex">The index of the page of results to return. <paramref name="pageIndex"/> is zero-based.</param>
        /// <param name="pageSize">The size of the page of results to return.</param>
        /// <param name="totalRecords">The total number of matched users.</param>
        /// <returns>
        /// A <see cref="T:System.Web.Security.MembershipUserCollection"/> collection that contains a page of <paramref name="pageSize"/><see cref="T:System.Web.Security.MembershipUser"/> objects beginning at the page specified by <paramref name="pageIndex"/>.
        /// </returns>
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            var allUsers = new MembershipUserCollection();
            using (var context = _repository.GetContext())
            {
                // Deleted, unapproved and system users are all included. Type is loaded eagerly
                // but is not read when the MembershipUser is built.
                var users = context.Set<CommonUserProfile>().Include(u => u.Type); //no filtering
                totalRecords = users.Count();

                // Pages are ordered by user name. For example, pageIndex 0 with pageSize 25
                // returns the first 25 names.
                var paged = users.OrderBy(u => u.UserName).Skip(pageIndex * pageSize).Take(pageSize);
                foreach (var user in paged)
                {
                    allUsers.Add(CreateMembershipUser(user));
                }
            }

            return allUsers;
        }

        /// <summary>
        /// Resets a user's password to a new, automatically generated password.
        /// </summary>
        /// <param name="username">The user to reset the password for.</param>
        /// <param name="answer">Not used</param>
        /// <returns>
        /// The new password for the specified user.
        /// </returns>
        /// <exception cref="T:System.Configuration.Provider.ProviderException">The <paramref name="username"/> does not exist in the database.</exception>
        public override string ResetPassword(string username, string answer)
        {
            // This overload throws on bad input instead of returning false, as the
            // MembershipProvider contract expects; the answer argument is never read.
            if (string.IsNullOrWhiteSpace(username))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because no user was specified", "User Name: {0}", username);
                throw new ArgumentNullException("username");
            }

            //generate a new password we'll return and give them back and reset it.
            string newPassword = PasswordEncoder.GenerateRandomAlphanumeric(Math.Max(14, MinRequiredPasswordLength));

            using (var context = _repository.GetContext())
            {
                var profile = context.Set<CommonUserProfile>().Where(u => u.UserName == username).FirstOrDefault();
                if (profile == null)
                {
                    throw new ProviderException("Invalid username specified.");
                }

                //encode the new password
                var userId = profile.Id;
                int algorithm;
                byte[] salt;
                string hashedPassword;
                PasswordEncoder.HashPassword(userId, newPassword, out algorithm, out salt, out hashedPassword);

                //First verify we got a password that doesn't exceed our storage length.
                if (hashedPassword.Length > 128)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because the hashed password exceeded our storage length", string.Empty);
                }

                profile.Password = hashedPassword;
                profile.PasswordAlgorithm = algorithm;
                profile.PasswordSalt = salt;
                // Lockout state and the failure count are not changed here, so a locked user stays
                // locked after this reset.
                profile.LastPasswordChange = DateTime.UtcNow;
                context.SaveChanges();

                Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "Password successfully reset for user", "User Name: {0}", username);
                return newPassword;
            }
        }

        /// <summary>
        /// Processes a request to update the password question and answer for a membership user. NOT SUPPORTED.
        /// </summary>
        /// <param name="username">The user to change the password question and answer for.</param>
        /// <param name="password">The password for the specified user.</param>
        /// <param name="newPasswordQuestion">The new password question for the specified user.</param>
        /// <param name="newPasswordAnswer">The new password answer for the specified user.</param>
        /// <returns>
        /// true if the password question and answer are updated successfully; otherwise, false.
        /// </returns>
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer)
        {
            //change password questions/answers not supported - we don't require them. To support them we would need
            //to hash them like a password (since you can change them, we cannot base them on the username)
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the password for the specified user name from the data source. NOT SUPPORTED.
        /// </summary>
        /// <param name="username">The user to retrieve the password for.</param>
        /// <param name="answer">The password answer for the user.</param>
        /// <returns>
        /// The password for the specified user name.
        /// </returns>
        public override string GetPassword(string username, string answer)
        {
            //can't get the password because it is hashed.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Updates information about a user in the data source. NOT SUPPORTED.
        /// </summary>
        /// <param name="user">A <see cref="T:System.Web.Security.MembershipUser"/> object that represents the
        ///                 user to update and the updated information for the user.</param>
        public override void UpdateUser(MembershipUser user)
        {
            //ignored because we have no configurable options anyway. Any sort of profile info (like email, etc) must
            //go through SQL directly because we don't have a way for anybody to pass in the TenantID. And the things
            //we don't allow to be changed in the DB are easiest to not be changed :)
            throw new NotSupportedException();
        }        

        event MembershipValidatePasswordEventHandler IGarvatecMembershipProvider.ValidatingPassword
        {
            // The interface event is forwarded to the base class ValidatingPassword event, so
            // handlers added through either route are the same list. CreateUser never raises it.
            add { ValidatingPassword += value; }
            remove { ValidatingPassword -= value; }
        }

        #endregion

        #region Additional Interface Methods

        /// <summary>
        /// Gets a list of user types.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<UserMemberType> GetUserTypes()
        {
            using (var context = _repository.GetContext())
            {
                // System user types are hidden from this list, and the remaining types are
                // returned in their Sequence order.
                var types = from t in context.Set<CommonUserType>() where t.Name != "system" orderby t.Sequence select new UserMemberType()
                {
                    Id = t.Id,
                    Name = t.Name,
                    Caption = t.Caption,
                    Description = t.Description,
                };
                
                // The list is built before the context is disposed; a lazy query returned from
                // here would fail when it was enumerated after disposal.
                return types.ToList();
            }
        }

        /// <summary>
        /// Returns a MembershipUser object for the specified key if the user is approved and not deleted.
        /// </summary>
        /// <param name="providerUserKey"></param>
        /// <param name="userIsOnline"></param>
        /// <returns></returns>
        public MembershipUser GetValidUser(object providerUserKey, bool userIsOnline)
        {
            // Keys that are not a Guid, including null, return null instead of throwing.
            if (!(providerUserKey is Guid))
                return null;

            using (var context = _repository.GetContext())
            {
                // Unlike GetUser by key, this lookup also filters on IsApproved and not Deleted in
                // the query. It does not check lockout or user type, so a locked-out account is
                // still returned.
                var profile = context.Set<CommonUserProfile>().FirstOrDefault(p => p.Id == (Guid)providerUserKey && p.IsApproved && !p.Deleted);

                if (profile != null)
                {
                    //update their access time if requested
                    if (userIsOnline)
                    {
                        profile.LastAccessed = DateTime.UtcNow;
                        context.SaveChanges();
                    }

                    return CreateMembershipUser(profile);
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the account with the specified email address to the specified tenant.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="tenantName"></param>
        public void AddAccountToTenant(string email, string tenantName)
        {
            using (var context = _repository.GetContext())
            {
                // The tenant is looked up by repository name and the account by email address.
                // Either lookup failing is logged and ignored instead of throwing.
                var repository = context.Set<TenantRepository>().FirstOrDefault(r => r.Name == tenantName);
                if(repository == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Tenant not found", "Attempt to add account {0} to tenant '{1}', but tenant not found", email, tenantName);
                    return;
                }

                var user = context.Set<CommonUserProfile>().FirstOrDefault(u => u.EmailAddress == email);
                if (user == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Account not found", "Attempt to add account {0} to tenant '{1}', but account not found", email, tenantName);
                    return;
                }

                // Adding a user who already has access does nothing, so repeated calls create no
                // duplicate mapping rows.
                var userRepository = context.Set<UserRepository>().FirstOrDefault(m => m.UserId == user.Id && m.RepositoryId == repository.Id);
                if (userRepository == null)
                {
                    userRepository = new UserRepository()
                                         {
                                             Id = Guid.NewGuid(),
                                             UserId = user.Id,
                                             RepositoryId = repository.Id
                                         };

                    context.Set<UserRepository>().Add(userRepository);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Removes the specified account's access to the specified tenant.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="tenantName"></param>
        public void RemoveAccountFromTenant(string email, string tenantName)
        {
            using (var context = _repository.GetContext())
            {
                var repository = context.Set<TenantRepository>().FirstOrDefault(r => r.Name == tenantName);
                if(repository == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Tenant not found", "Attempt to remove account {0} from tenant '{1}', but tenant not found", email, tenantName);
                    return;
                }

                var user = context.Set<CommonUserProfile>().FirstOrDefault(u => u.EmailAddress == email);
                if (user == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Account not found", "Attempt to remove account {0} from tenant '{1}', but account not found", email, tenantName);
                    return;
                }

                // Removing access that does not exist does nothing. Only the mapping row is
                // deleted; the user and the repository remain.
                var userRepository = context.Set<UserRepository>().FirstOrDefault(m => m.UserId == user.Id && m.RepositoryId == repository.Id);
                if (userRepository != null)
                {
                    // The mapping is marked Deleted through the context entry instead of being
                    // removed from the set. In either case the row is deleted when SaveChanges
                    // runs.
                    context.Entry(userRepository).State = EntityState.Deleted;
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Gets a list of repositories for the specified user.
        /// </summary>
        /// <param name="email"></param>
        public IEnumerable<string> GetUserRepositories(string email)
        {
            IEnumerable<string> tenants;
            using (var context = _repository.GetContext())
            {
                var userRepo = context.Set<UserRepository>().Include(u => u.UserProfile).Include(u => u.Repository);
                // Deleted users still match here. ToList runs the query before the context is
                // disposed, so the returned names stay usable after this method returns.
                tenants = userRepo.Where(u => u.UserProfile.EmailAddress == email).Select(u=>u.Repository.Name).ToList();
            }

            return tenants;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Creates the management repository used for this provider.
        /// </summary>
        /// <returns></returns>
        private static ManagementRepository CreateRepository()
        {
            // Resolved through the service locator when the provider is created by the
            // parameterless constructor, so an IServerContext must already be registered before
            // ASP.NET creates the provider.
            var serverContext = ServiceLocator.Current.GetInstance<IServerContext>();
            return serverContext.ManagementRepository;
        }

        /// <summary>
        /// Creates a MembershipUser from the specified user.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private static MembershipUser CreateMembershipUser(CommonUserProfile user)
        {
            // The provider name comes from the static Membership.Provider and not from this
            // instance. Password question and comment are always null.
            return new MembershipUser(Membership.Provider.Name,
                                      user.UserName, 
                                      user.Id,
                                      user.EmailAddress, 
                                      null, 
                                      null,
                                      user.IsApproved, 
                                      user.IsLockedOut, 
                                      (DateTime)user.CreatedOn, 
                                      (DateTime)user.LastAccessed,
                                      (DateTime)user.LastAccessed,
                                      user.LastPasswordChange.Date.HasValue ? ((DateTime?)user.LastPasswordChange).Value : DateTime.MinValue, 
                                      user.LastLockedOut.Date.HasValue ? ((DateTime?)user.LastLockedOut).Value : DateTime.MinValue);
        }
        #endregion
    }
}
