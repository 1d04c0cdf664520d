using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data.Entity;
using System.Linq;
using System.Web.Security;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data.Entity;
using LogMessageSeverity = Garvatec.Analyst.Data.LogMessageSeverity;
using CommonServiceLocator;

namespace Garvatec.Server.Security
{
    /// <summary>
    /// Our own membership provider that supports multiple accounts
    /// </summary>
    public class GarvatecMembershipProvider : MembershipProvider, IGarvatecMembershipProvider
    {
        private IDbContextFactory _contextFactory; //default to the static context factory

        /// <summary>
        /// The context factory creator we should use. Defaults to the one provided by service location.
        /// </summary>
        private IDbContextFactory ContextFactory
        {
            get
            {
                // The factory is resolved on first use, not in the constructor. This lets the
                // parameterless constructor run before service location is set up. Once resolved,
                // the factory is cached for the life of this provider instance.
                return (_contextFactory ?? (_contextFactory = ServiceLocator.Current.GetInstance<IDbContextFactory>()));
            }
        }

        /// <summary>
        /// Constructs a new GarvatecMembershipProvider without a specific context factory. Requires service location to be working.
        /// </summary>
        public GarvatecMembershipProvider() 
        {
        }

        /// <summary>
        /// Constructs a new GarvatecMembershipProvider with the specified context factory. Called when using service location rather than inversion of control since the types need not be specified in advance.
        /// </summary>
        /// <param name="contextFactory">The context factory to use.</param>
        public GarvatecMembershipProvider(IDbContextFactory contextFactory)
        {
            if (contextFactory == null)
            {
                throw new ArgumentNullException("contextFactory");
            }

            _contextFactory = contextFactory;
        }

        #region Properties 

        /// <summary>
        /// The name of the application using the custom membership provider. We may not be the only app using this DB, so mark it.
        /// </summary>
        /// <returns>The name of the application using the custom membership provider.</returns>
        public override string ApplicationName { get; set; }

        /// <summary>
        /// Specifies the maximum number of invalid password attempts permitted before the membership user is locked out.
        /// </summary>
        /// <returns> The number of invalid password or password-answer attempts permitted before the membership user is locked out.</returns>
        /// <remarks>5 attempts is industry practice, hardcode it.</remarks>
        public override int MaxInvalidPasswordAttempts
        {
            // This value drives the lockout in ValidateUser and ChangePassword. Changing it moves
            // the lock to the attempt after the new number of failures.
            get { return 5; }
        }

        /// <summary>
        /// Specifies the minimum number of non alpha numeric characters required in a password.
        /// </summary>
        /// <returns> The minimum number of non alpha numeric characters required in a password.</returns>
        /// <remarks>Hardcoded at zero.</remarks>
        public override int MinRequiredNonAlphanumericCharacters
        {
            get { return 0; }
        }

        /// <summary>
        /// Specifies the minimum length required for a password.
        /// </summary>
        /// <returns>The minimum length required for a password. </returns>
        /// <remarks>Hardcoded at six characters.</remarks>
        public override int MinRequiredPasswordLength
        {
            get { return 6; }
        }

        /// <summary>
        /// Specifies the number of minutes the membership user is locked out of the membership system.
        /// </summary>
        /// <returns>The number of minutes the membership user is locked out of the membership system. If the membership user remains   locked out after the specified number of minutes passes, that user is automatically unlocked and the value of the Boolean   value mark returned by the <see cref="P:System.Web.Security.MembershipUser.IsLockedOut"/> property is set to false.</returns>
        /// <remarks>Hardcoded at zero. Can't be unlocked automatically.</remarks>
        public override int PasswordAttemptWindow
        {
            // A window of zero means a lock never expires on its own. Only UnlockUser or
            // ResetPassword with clearLockout lifts it.
            get { return 0; }
        }

        /// <summary>
        /// Gets a value indicating the format for storing passwords in the membership data store.
        /// </summary>
        /// <returns>One of the <see cref="T:System.Web.Security.MembershipPasswordFormat"></see> values indicating the format for storing passwords in the membership data store.</returns>
        /// <remarks>Should always be hashed for our purposes.</remarks>
        public override MembershipPasswordFormat PasswordFormat
        {
            get { return MembershipPasswordFormat.Hashed; }
        }

        /// <summary>
        /// Gets a value indicating the regular expression used to evaluate a password.
        /// </summary>
        /// <returns>A regular expression used to evaluate a password.</returns>
        /// <remarks>No password strength checks.</remarks>
        public override string PasswordStrengthRegularExpression
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether the membership provider is configured to require a unique e-mail address for each user name.
        /// </summary>
        /// <returns>True if the membership provider requires a unique e-mail address. false if the membership provider does not require a unique e-mail address. The default is true.</returns>
        /// <remarks>We require unique e-mail addresses, it's how we identify users.</remarks>
        public override bool RequiresUniqueEmail
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the membership provider is configured to allow users to retrieve their passwords.
        /// </summary>
        /// <returns>True if the membership provider is configured to support password retrieval; otherwise, false. The default is false.</returns>
        /// <remarks>We don't let users retrieve their passwords.</remarks>
        public override bool EnablePasswordRetrieval
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the membership provider is configured to allow users to reset their passwords.
        /// </summary>
        /// <returns>True.</returns>
        /// <remarks>We always let users reset their passwords.</remarks>
        public override bool EnablePasswordReset
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the membership provider is configured to require the user to answer a password question for password reset and retrieval.
        /// </summary>
        /// <returns>False.</returns>
        /// <remarks>We do not require the user to answer a password question for password reset.</remarks>
        public override bool RequiresQuestionAndAnswer
        {
            get { return false; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Performs first time initialization by reading values from the configuration identified by name.
        /// </summary>
        /// <param name="name">A non-empty <see cref="T:System.String"></see> containing the name of the current instance of <see cref="T:System.Configuration.Provider.ProviderBase"></see>.</param>
        /// <param name="config">A name/value collection containing the provider configuration settings.</param>
        public override void Initialize(string name, NameValueCollection config)
        {
            // The base call takes the provider name and description from config, so it must run
            // before the entries are read and removed here.
            base.Initialize(name, config);

            // applicationName is removed from config after it is read. A blank or missing value
            // falls back to "/".
            ApplicationName = config["applicationName"];
            if (string.IsNullOrWhiteSpace(ApplicationName))
            {
                ApplicationName = "/";
            }
            config.Remove("applicationName");
        }

        /// <summary>
        /// Creates a new user profile and user.
        /// </summary>
        /// <param name="username">The username of the user to create.</param>
        /// <param name="password">The password will be hashed.</param>
        /// <param name="email">The email address of the user to be created.</param>
        /// <param name="passwordQuestion">For interface compatibility only, not supported.</param>
        /// <param name="passwordAnswer">For interface compatibility only, not supported.</param>
        /// <param name="isApproved">If true, immediately set as approved, otherwise needs to be approved.</param>
        /// <param name="providerUserKey">Unused.</param>
        /// <param name="isDeleted">If true, the user is created marked as deleted.</param>
        /// <param name="status">The status of the create command, such as success or failure.</param>
        private MembershipUser CreateUserProfile(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, bool isDeleted, out MembershipCreateStatus status)
        {
            Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "Creating new user due to request to membership provider", "User Name: {0}\r\nEmail: {1}\r\nIsApproved: {2}", username, email, isApproved);

            //make sure we got a username, password, and an email address
            if (string.IsNullOrEmpty(username))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because no username was provided", string.Empty);
                status = MembershipCreateStatus.InvalidUserName;
                return null;
            }

            // The length is checked on the plain-text password, before hashing. Six characters is
            // the minimum.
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

            //generate a guid
            Guid id = Guid.NewGuid();

            //hash the password
            int hashType;
            byte[] salt;
            string passwordHash;
            PasswordEncoder.HashPassword(id, password, out hashType, out salt, out passwordHash);

            // The hash column holds at most 128 characters. A longer hash is refused here instead
            // of failing when SaveChanges runs.
            if (passwordHash.Length > 128)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because the hashed password exceeded our storage length", string.Empty);
                status = MembershipCreateStatus.InvalidPassword;
                return null;
            }

            //get (or create) the user's profile
            using (IDbContext context = ContextFactory.GetCurrent())
            {
                //check unique username
                if (context.Set<UserProfile>().Any(u => u.UserName == username))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because the the provided username is already in use", "User Name: {0}", username);
                    status = MembershipCreateStatus.DuplicateUserName;
                    return null;
                }

                //check unique e-mail
                if (context.Set<UserProfile>().Any(u => u.EmailAddress == email))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to create new user because the the provided email address is already in use", "User Name: {0}\r\nEmail Address: {1}", username, email);
                    status = MembershipCreateStatus.DuplicateEmail;
                    return null;
                }

                //create the object
                UserProfile newUser = new UserProfile();
                // The same Guid that is passed to HashPassword becomes the key, so the stored hash
                // is tied to this Id. Every later verify or rehash must pass profile.Id.
                newUser.Id = id;
                newUser.UserName = username;
                newUser.UserCaption = username; //initial caption is the user name
                newUser.Password = passwordHash;
                newUser.PasswordAlgorithm = hashType;
                newUser.PasswordSalt = salt;
                newUser.IsApproved = isApproved;
                newUser.EmailAddress = email;
                newUser.CreatedOn = DateTime.UtcNow;
                newUser.LastPasswordChange = DateTime.UtcNow;
                newUser.LastAccessed = DateTime.UtcNow;
                newUser.Deleted = isDeleted;

                //every user starts as a "full" user.
                newUser.Type = context.Set<UserType>().First(t => t.Name == "full");

                //store the results to our database
                context.Set<UserProfile>().Add(newUser);
                context.SaveChanges();

                //log what we did
                Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "New user created successfully", "User Name: {0}\r\nEmail: {1}\r\nIsApproved: {2}", username, email, isApproved);

                //report success
                status = MembershipCreateStatus.Success;
                // This builds the MembershipUser from the entity in memory, after it has been
                // saved.
                return CreateMembershipUser(newUser);
            }
        }

        /// <summary>
        /// Creates a new user profile and user.
        /// </summary>
        /// <param name="username">The username of the user to create.</param>
        /// <param name="password">The password will be hashed.</param>
        /// <param name="email">The email address of the user to be created.</param>
        /// <param name="passwordQuestion">For interface compatibility only, not supported.</param>
        /// <param name="passwordAnswer">For interface compatibility only, not supported.</param>
        /// <param name="isApproved">If true, immediately set as approved, otherwise needs to be approved.</param>
        /// <param name="providerUserKey">Unused.</param>
        /// <param name="status">The status of the create command, such as success or failure.</param>
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            return CreateUserProfile(username, password, email, passwordQuestion, passwordAnswer, isApproved, providerUserKey, false, out status);
        }

        /// <summary>
        /// Creates a new user profile that begins life inactive (deleted)
        /// </summary>
        /// <param name="username">The username of the user to create.</param>
        /// <param name="password">The password will be hashed.</param>
        /// <param name="email">The email address of the user to be created.</param>
        /// <param name="passwordQuestion">For interface compatibility only, not supported.</param>
        /// <param name="passwordAnswer">For interface compatibility only, not supported.</param>
        /// <param name="isApproved">If true, immediately set as approved, otherwise needs to be approved.</param>
        /// <param name="providerUserKey">Unused.</param>
        /// <param name="status">The status of the create command, such as success or failure.</param>
        public MembershipUser CreateInactiveUser(string username, string password, string email, string passwordQuestion,string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            return CreateUserProfile(username, password, email, passwordQuestion, passwordAnswer, isApproved, providerUserKey, true, out status);
        }

        /// <summary>
        /// Attempts to validate the password of the given user. Also tracks invalid attempts, lockouts, and hash update.
        /// </summary>
        /// <param name="username">Name of the user to validate.</param>
        /// <param name="password">Password to use for validation.</param>
        /// <returns>True if and only if the user and password was valid.</returns>
        public override bool ValidateUser(string username, string password)
        {
            //guard conditions
            if (string.IsNullOrEmpty(username)) { return false; }
            if (string.IsNullOrEmpty(password)) { return false; }

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                UserProfile user = context.Set<UserProfile>().Include(u => u.Type).FirstOrDefault(u => u.UserName == username);

                //check to see if the user even exists or not
                if (user == null)
                {
                    //no suitable username found
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because no user could be found with the provided name", "User Name: {0}", username);
                    return false; //no user found with that username, fail
                }

                //check to see if the user is approved and active or not
                if (user.IsApproved == false || user.Deleted)
                {
                    //user isn't allowed to log in
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because the user was not approved or is deleted", "User Name: {0}", username);
                    return false;
                }

                //see if the user is already locked out
                if (user.IsLockedOut)
                {
                    //user is already locked out, can't do anything
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because the user is locked out", "User Name: {0}\r\nLast locked out: {1:g}\r\nLast Password Failure: {2:g}\r\nPassword Failures: {3}", username, user.LastLockedOut, user.LastPasswordFailure, user.PasswordFailures);
                    return false;
                }

                // These type names are matched as literal strings against the UserType rows.
                // Renaming a type in the database would let it through this check.
                if (user.Type.Name == "system" || user.Type.Name == "virtual")
                {
                    //system and virtual users cannot log in or authenticate as a user in a web context.
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because they are a system or virtual user", "User Name: {0}", username);
                    return false;
                }

                //is the password valid?
                string userPassword = user.Password;
                // A null stored hash counts as a wrong password without calling the verifier.
                // Falling into the failure branch below then skips the failure count, because a
                // blank hash is treated as "no password on file".
                bool isValidPassword = ((userPassword != null) && PasswordEncoder.VerifyPassword(user.PasswordAlgorithm, user.PasswordSalt, user.Id, userPassword, password));

                //update the user's profile accordingly - we always update LastAccessed and Failures
                if (isValidPassword)
                {
                    //valid password
                    user.PasswordFailures = 0;
                    user.LastAccessed = DateTime.UtcNow;

                    //see if the user's password was hashed with an outdated algorithm and then replace it
                    if (user.PasswordAlgorithm < 1)
                    {
                        //need to upgrade the password's hash version. Best we can do is update what we have on file.
                        // A change in hashing algorithm would mean a change in the expected salt value.
                        int newHashAlgorithm;
                        byte[] newSalt;
                        // This reuses userPassword as the out target, so after this call it holds
                        // the new hash, not the old one.
                        PasswordEncoder.HashPassword(user.Id, password, out newHashAlgorithm, out newSalt, out userPassword);
                        
                        // Update the password fields in the user account.  
                        user.Password = userPassword;
                        user.PasswordAlgorithm = newHashAlgorithm;
                        user.PasswordSalt = newSalt;
                    }
                }
                else
                {
                    //invalid password, add to the record of what we did
                    if (string.IsNullOrWhiteSpace(userPassword))
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because no password is on file for them", "User Name: {0}", username);
                    }
                    else
                    {
                        int failures = user.PasswordFailures;
                        user.PasswordFailures++;
                        user.LastPasswordFailure = DateTime.UtcNow;
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User failed validation because the password is invalid", "User Name: {0}\r\nLast locked out: {1:g}\r\nLast Password Failure: {2:g}\r\nPassword Failures: {3}", username, user.LastLockedOut, user.LastPasswordFailure, user.PasswordFailures);

                        // failures holds the count from before this attempt, so the lock only
                        // trips once five failures are already on record. With
                        // MaxInvalidPasswordAttempts at 5, attempts one to five are only counted,
                        // and the sixth consecutive wrong password locks the account. A successful
                        // login resets the count to zero.
                        if (failures >= MaxInvalidPasswordAttempts)
                        {
                            //lock the user out!
                            user.LastPasswordFailure = DateTime.UtcNow;
                            user.LastLockedOut = DateTime.UtcNow;
                            user.IsLockedOut = true;

                            Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "User is now locked out because they exceeded the maximum number of attempts", "User Name: {0}\r\nLast locked out: {1:g}\r\nLast Password Failure: {2:g}\r\nPassword Failures: {3}\r\nMaximum Invalid Attempts: {4}", username, user.LastLockedOut, user.LastPasswordFailure, user.PasswordFailures, MaxInvalidPasswordAttempts);
                        }
                    }
                }

                //upsave, eh?
                context.SaveChanges();

                // The changes are saved on both the success and failure paths, so LastAccessed,
                // failure counts, lockout fields and any hash upgrade are all persisted before the
                // result is returned.
                return isValidPassword;
            }
        }

        /// <summary>
        /// Gets information from the data source for a user. Also updates the last-activity date/time stamp for the user.
        /// </summary>
        /// <param name="username">The name of the user to retrieve information for.</param>
        /// <param name="userIsOnline">True to update the database with the user's last LastAccessed/Online timestamp.</param>
        /// <returns>A <see cref="T:System.Web.Security.MembershipUser"></see> object populated with the specified user's information from the data source.</returns>
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            if (string.IsNullOrEmpty(username)) { return null; }

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                //get the user from the database
                //doesn't filter administrative users, so that admin panel works
                UserProfile userProfile = (from u in context.Set<UserProfile>() where u.UserName == username select u).FirstOrDefault();

                // Soft-deleted and unapproved users are still returned by this lookup. Only
                // GetValidUser filters them out.
                if (userProfile != null)
                {
                    if (userIsOnline)
                    {
                        //update their last online field in the database and save it
                        userProfile.LastAccessed = DateTime.UtcNow;
                        context.SaveChanges();
                    }

                    //populate the membership user record we're going to return and return it
                    return CreateMembershipUser(userProfile);
                }

                return null; //didn't find the user
            }
        }

        /// <summary>
        /// Gets information from the data source for a user based on the unique identifier for the membership user. Also updates the last-activity date/time stamp for the user.
        /// </summary>
        /// <param name="providerUserKey">The unique identifier for the membership user to get information for.</param>
        /// <param name="userIsOnline">True to update the database with the user's last LastAccessed/Online timestamp.</param>
        /// <returns>A <see cref="T:System.Web.Security.MembershipUser"></see> object populated with the specified user's information from the data source.</returns>
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            // The as operator yields null for a null key or one that is not a Guid, so those
            // return null without touching the database.
            Guid? userId = providerUserKey as Guid?;

            if (userId == null)
            {
                return null;
            }

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                //get's the user from the database
                UserProfile userProfile = context.Set<UserProfile>().Find(providerUserKey);

                if (userProfile != null)
                {
                    if (userIsOnline)
                    {
                        //update their last online field in the database and save it
                        userProfile.LastAccessed = DateTime.UtcNow;
                        context.SaveChanges();
                    }

                    //populate the membership user record we're going to return and return it
                    return CreateMembershipUser(userProfile);
                }
                else
                {
                    return null; //didn't find the user
                }
            }
        }

        /// <summary>
        /// Similar to GetUser except it will only find an enabled user (approved and not deleted), or null. Also updates the last-activity date/time stamp for the user.
        /// </summary>
        /// <param name="providerUserKey">The unique identifier for the membership user to get information for.</param>
        /// <param name="userIsOnline">True to update the database with the user's last LastAccessed/Online timestamp.</param>
        /// <returns>A <see cref="T:System.Web.Security.MembershipUser"></see> object populated with the specified user's information from the data source.</returns>
        public MembershipUser GetValidUser(object providerUserKey, bool userIsOnline)
        {
            Guid? userId = providerUserKey as Guid?;

            if (userId == null)
            {
                return null;
            }

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                // The Guid cast cannot fail here, because a non-Guid key has already returned null
                // above.
                UserProfile user = context.Set<UserProfile>()
                    .FirstOrDefault(p => p.Id == (Guid)providerUserKey && p.IsApproved && !p.Deleted);
                if (user != null)
                {
                    if (userIsOnline)
                    {
                        //update their last online field in the database and save it
                        user.LastAccessed = DateTime.UtcNow;
                        context.SaveChanges();
                    }

                    //populate the membership user record we're going to return and return it
                    return CreateMembershipUser(user);
                }
                else
                {
                    return null; //didn't find the user
                }
            }
        }

        /// <summary>
        /// Resets a user's password to the specified password.
        /// </summary>
        /// <param name="username">The user to reset the password for.</param>
        /// <param name="newPassword">The new password to use.</param>
        /// <param name="clearLockout">True to clear the lockout associated with the account, otherwise false.</param>
        /// <returns>True if the password was successfully reset, otherwise false.</returns>
        public bool ResetPassword(string username, string newPassword, bool clearLockout)
        {
            //guard conditions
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

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().FirstOrDefault(u => u.UserName == username);
                if (profile == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because the specified user could not be found", "User Name: {0}", username);
                    return false;
                }

                //generate a new password hash and salt.
                int hashType;
                byte[] salt;
                string passwordHash;
                PasswordEncoder.HashPassword(profile.Id, newPassword, out hashType, out salt, out passwordHash);

                if (passwordHash.Length > 128)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because the hashed password exceeded our storage length", string.Empty);
                    return false;
                }

                profile.Password = passwordHash;
                profile.PasswordAlgorithm = hashType;
                profile.PasswordSalt = salt;
                profile.LastPasswordChange = DateTime.UtcNow;

                // Without clearLockout, a locked user keeps the lock and the failure count even
                // with the new password in place.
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
        /// <param name="oldPassword">This user's current password.</param>
        /// <param name="newPassword">The new password for the specified user.</param>
        /// <returns>True if the password was updated successfully, otherwise false.</returns>
        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            //guard conditions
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

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().FirstOrDefault(u => u.UserName == username);
                if (profile == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to change password for user because the specified user could not be found", "User Name: {0}", username);
                    return false;
                }

                //is it the correct old password?
                string userPassword = profile.Password;
                bool isValidPassword = ((userPassword != null) && PasswordEncoder.VerifyPassword(profile.PasswordAlgorithm, profile.PasswordSalt, profile.Id, userPassword, oldPassword));
                if (isValidPassword)
                {
                    //must be valid, clear any failures
                    profile.PasswordFailures = 0;
                }
                else
                {
                    //nope, not the same - increment the failures
                    int failures = profile.PasswordFailures;
                    // The counter stops rising at MaxInvalidPasswordAttempts. Once it sits at 5,
                    // the next wrong old password locks the account instead, which matches the
                    // sixth-failure lockout in ValidateUser.
                    if (failures < MaxInvalidPasswordAttempts)
                    {
                        profile.PasswordFailures++;
                        profile.LastPasswordFailure = DateTime.UtcNow;
                    }
                    else if (failures >= MaxInvalidPasswordAttempts)
                    {
                        //lock the user out!
                        profile.LastPasswordFailure = DateTime.UtcNow;
                        profile.LastLockedOut = DateTime.UtcNow;
                        profile.IsLockedOut = true;
                    }

                    //store the results
                    context.SaveChanges();

                    //tell the caller they failed
                    return false;
                }

                //generate a new password hash and salt.
                int hashType;
                byte[] salt;
                string passwordHash;
                PasswordEncoder.HashPassword(profile.Id, newPassword, out hashType, out salt, out passwordHash);

                if (passwordHash.Length > 128)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to change password for user because the hashed password exceeded our storage length", string.Empty);
                    return false;
                }

                profile.Password = passwordHash;
                profile.PasswordAlgorithm = hashType;
                profile.PasswordSalt = salt;
                profile.LastPasswordChange = DateTime.UtcNow;

                context.SaveChanges();

                Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "Password successfully changed for user", "User Name: {0}", username);

                return true;
            }
        }

        /// <summary>
        /// Clears any lockout status so the user can log in.
        /// </summary>
        /// <param name="userName">The user to free from lockout status.</param>
        /// <returns>True if the user was unlocked, otherwise false.</returns>
        public override bool UnlockUser(string userName)
        {
            using (IDbContext context = ContextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().FirstOrDefault(u => u.UserName == userName);
                if (profile != null)
                {
                    // The failure count is cleared along with the lock. Without that, the next
                    // wrong password would lock the account again at once, because the count would
                    // still be at the limit.
                    profile.IsLockedOut = false;
                    profile.PasswordFailures = 0;

                    //store the results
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
        /// <returns>The number of users currently accessing the application.</returns>
        /// <remarks>Not currently implemented.</remarks>
        public override int GetNumberOfUsersOnline()
        {
            return 0;
        }

        /// <summary>
        /// Deletes a user from the Loupe database.
        /// </summary>
        /// <param name="username">The name for the user to delete.</param>
        /// <param name="deleteAllRelatedData">True to delete data related to the user from the database; false to leave data related to the user in the database.</param>
        /// <returns>True if the user was deleted successfully, otherwise false.</returns>
        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            //guard conditions
            if (string.IsNullOrWhiteSpace(username))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to delete user because no user was specified", "User Name: {0}", username);
                return false;
            }

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().FirstOrDefault(u => u.UserName == username);
                if (profile != null)
                {
                    // This only sets the Deleted flag. The row keeps its username and e-mail, so
                    // both stay taken for the uniqueness checks in CreateUserProfile.
                    // deleteAllRelatedData has no effect.
                    profile.Deleted = true; //flag deleted, we don't actually delete anything because we rarely want this
                    context.SaveChanges();

                    Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "User successfully deleted", "User Name: {0}", username);

                    return true;
                }

                return false;
            }
        }
        
        #endregion

        #region unsupported public methods

        /// <summary>
        /// Gets the user name associated with the specified e-mail address.
        /// </summary>
        /// <param name="email">The e-mail address to search for.</param>
        /// <returns>The user name associated with the specified e-mail address. If no match is found, return an empty string.</returns>
        public override string GetUserNameByEmail(string email)
        {
            using (IDbContext context = ContextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().FirstOrDefault(u => u.EmailAddress == email);
                if (profile != null)
                {
                    return profile.UserName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a collection of membership users where the e-mail address matches the specified e-mail address.
        /// </summary>
        /// <param name="emailToMatch">The e-mail address to search for.</param>
        /// <param name="pageIndex">The index of the page of results to return. PageIndex is zero-based.</param>
        /// <param name="pageSize">The size of the page of results to return.</param>
        /// <param name="totalRecords">When this method returns, contains the total number of matching users. This parameter is passed uninitialized.</param>
        /// <returns>A MembershipUserCollection collection that contains a page of pageSize<see cref="T:System.Web.Security.MembershipUser"></see> objects beginning at the page specified by pageIndex.</returns>
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            MembershipUserCollection users = new MembershipUserCollection();

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                //find the users that match
                IQueryable<UserProfile> matches = (from u in context.Set<UserProfile>() where u.EmailAddress == emailToMatch select u);
                // The count is taken before paging, so totalRecords is the full number of matches,
                // not the size of this page.
                totalRecords = matches.Count(); //just get the count of matching records

                //add the matching users to the collection
                foreach (UserProfile user in matches.OrderBy(u => u.UserName).Skip(pageIndex * pageSize).Take(pageSize))
                {
                    users.Add(CreateMembershipUser(user));
                }
            }

            return users;
        }

        /// <summary>
        /// Gets a collection of membership users where the user name matches the specified user name.
        /// </summary>
        /// <param name="usernameToMatch">The user name to search for.</param>
        /// <param name="pageIndex">The index of the page of results to return. PageIndex is zero-based.</param>
        /// <param name="pageSize">The size of the page of results to return.</param>
        /// <param name="totalRecords">When this method returns, contains the total number of matching users. This parameter is passed uninitialized.</param>
        /// <returns>A MembershipUserCollection collection that contains a page of pageSize<see cref="T:System.Web.Security.MembershipUser"></see> objects beginning at the page specified by pageIndex.</returns>
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            MembershipUserCollection users = new MembershipUserCollection();

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                //find the users that match
                IQueryable<UserProfile> matches = (from u in context.Set<UserProfile>() where u.UserName == usernameToMatch select u);
                totalRecords = matches.Count(); //just get the count of matching records

                //add the matching users to the collection
                foreach (UserProfile user in matches.OrderBy(u => u.UserName).Skip(pageIndex * pageSize).Take(pageSize))
                {
                    users.Add(CreateMembershipUser(user));
                }
            }

            return users;
        }

        /// <summary>
        /// Gets a collection of all the users in the database.
        /// </summary>
        /// <param name="pageIndex">The index of the page of results to return. PageIndex is zero-based.</param>
        /// <param name="pageSize">The size of the page of results to return.</param>
        /// <param name="totalRecords">When this method returns, contains the total number of matching users. This parameter is passed uninitialized.</param>
        /// <returns>A MembershipUserCollection collection that contains a page of pageSize<see cref="T:System.Web.Security.MembershipUser"></see> objects beginning at the page specified by pageIndex.</returns>
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            MembershipUserCollection users = new MembershipUserCollection();

            using (IDbContext context = ContextFactory.GetCurrent())
            {
                //find the users that match
                IQueryable<UserProfile> matches = context.Set<UserProfile>();
                totalRecords = matches.Count(); //just get the count of matching records

                //add the matching users to the collection
                foreach (UserProfile user in matches.OrderBy(u => u.UserName).Skip(pageIndex * pageSize).Take(pageSize))
                {
                    users.Add(CreateMembershipUser(user));
                }
            }

            return users;
        }

        /// <summary>
        /// Resets a user's password to a new, automatically generated password.
        /// </summary>
        /// <param name="username">The user to reset the password for.</param>
        /// <param name="answer">Answer to the user's password question.</param>
        /// <returns>The new password for the specified user.</returns>
        public override string ResetPassword(string username, string answer)
        {
            //guard conditions
            if (string.IsNullOrWhiteSpace(username))
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because no user was specified", "User Name: {0}", username);
                throw new ArgumentNullException("username");
            }

            //generate a new random password
            string newPassword = PasswordEncoder.GenerateRandomAlphanumeric(Math.Max(14, MinRequiredPasswordLength));
            
            using (IDbContext context = ContextFactory.GetCurrent())
            {
                // The answer is not checked, which is consistent with RequiresQuestionAndAnswer
                // returning false.
                UserProfile profile = (from u in context.Set<UserProfile>() where u.UserName == username select u).FirstOrDefault();

                if (profile == null)
                {
                    throw new ProviderException("Invalid username specified.");
                }

                //generate a new password hash and salt.
                int hashType;
                byte[] salt;
                string passwordHash;
                PasswordEncoder.HashPassword(profile.Id, newPassword, out hashType, out salt, out passwordHash);

                if (passwordHash.Length > 128)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Security.Membership", "Unable to reset password for user because the hashed password exceeded our storage length", string.Empty);
                }

                profile.Password = passwordHash;
                profile.PasswordAlgorithm = hashType;
                profile.PasswordSalt = salt;
                profile.LastPasswordChange = DateTime.UtcNow;

                context.SaveChanges();

                Log.Write(LogMessageSeverity.Information, "Loupe.Security.Membership", "Password successfully reset for user", "User Name: {0}", username);

                //return the new password to the caller
                return newPassword;
            }
        }

        /// <summary>
        /// Processes a request to update the password question and answer for a membership user.
        /// </summary>
        /// <param name="username">The user to change the password question and answer for.</param>
        /// <param name="password">The password for the specified user.</param>
        /// <param name="newPasswordQuestion">The new password question for the specified user.</param>
        /// <param name="newPasswordAnswer">The new password answer for the specified user.</param>
        /// <returns>True if the password question and answer are updated successfully; otherwise, false.</returns>
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer)
        {
            throw new NotSupportedException(); //always results in failure for our purposes
        }

        /// <summary>
        /// Gets the password for the specified user name from the data source.
        /// </summary>
        /// <param name="username">The user to retrieve the password for.</param>
        /// <param name="answer">The password answer for the specified user.</param>
        /// <returns>The password for the specified user name.</returns>
        public override string GetPassword(string username, string answer)
        {
            throw new NotSupportedException(); //always fails
        }

        /// <summary>
        /// Updates information about a user in the data source.
        /// </summary>
        /// <param name="user">A <see cref="T:System.Web.Security.MembershipUser"></see> object that represents the user to update and the updated information for the user.</param>
        public override void UpdateUser(MembershipUser user)
        {
            //we don't actually update anything about users in our database, this can't do anything
            throw new NotSupportedException();
        }
        #endregion

        #region Garvatec Membership APIs

        /// <summary>
        /// Gets the list of all the user types defined in the database. Does not include the system user type.
        /// </summary>
        /// <returns>A list of all the defined user types, excluding the system type</returns>
        public IEnumerable<UserMemberType> GetUserTypes()
        {
            List<UserMemberType> types;
            using (IDbContext context = ContextFactory.GetCurrent())
            {
                // ToList runs the query inside the using block, before the context is disposed.
                types = context.Set<UserType>()
                    .Where(t => t.Name != "system")
                    .OrderBy(t => t.Sequence)
                    .Select(t => new UserMemberType()
                    { 
                        Id = t.Id, 
                        Name = t.Name, 
                        Caption = t.Caption, 
                        Description = t.Description
                    }).ToList();
            }

            return types;
        }

        /// <summary>
        /// Adds the specified user account to the specified tenant (database)
        /// </summary>
        /// <param name="email">The email address of the account to add to the tenant</param>
        /// <param name="tenantName">The name of the tenant that will be given access to this account</param>
        public void AddAccountToTenant(string email, string tenantName)
        {
            throw new NotSupportedException("This feature is not supported in single-tenant mode");
        }

        /// <summary>
        /// Removes the specified user account from the specified tenant (database)
        /// </summary>
        /// <param name="email">The email address of the account to remove from the tenant</param>
        /// <param name="tenantName">The name of the tenant to remove access to this account for</param>
        public void RemoveAccountFromTenant(string email, string tenantName)
        {
            throw new NotSupportedException("This feature is not supported in single-tenant mode");
        }

        /// <summary>
        /// Gets a list of the names of the repositories a specified user has access to based on their e-mail.
        /// </summary>
        /// <param name="email">The email address to search for valid repositories.</param>
        /// <returns>The list of tenant repository names the specified user can access, or an empty list if no matching repositories were found.</returns>
        public IEnumerable<string> GetUserRepositories(string email)
        {
            throw new NotSupportedException("This feature is not supported in single-tenant mode");
        }

        #endregion
        /// <summary>
        /// Creates a new IDbContextFactory to implement a new context for the calling thread.
        /// </summary>
        /// <returns>The new context factory.</returns>
        private static IDbContextFactory CreateContextFactory()
        {
            return ServiceLocator.Current.GetInstance<IDbContextFactory>();
        }

        /// <summary>
        /// For modular implementation, converts a user profile to a membership user. A lot of user-available information isn't in the custom membership provider API.
        /// </summary>
        /// <param name="user">The user to represent</param>
        /// <returns>A membership user object based on the provided user profile</returns>
        private static MembershipUser CreateMembershipUser(UserProfile user)
        {
            //dates that have not been set yet are reported as the minimum date value
            DateTime lastAccessed = (user.LastAccessed == null) ? DateTime.MinValue : (DateTime)user.LastAccessed;
            // Values that were never set become DateTime.MinValue. The MembershipUser constructor
            // takes non-nullable dates.
            DateTime lastPasswordChange = user.LastPasswordChange.Date.HasValue ? user.LastPasswordChange.Date.Value : DateTime.MinValue;
            DateTime lastLockedOut = user.LastLockedOut.Date.HasValue ? user.LastLockedOut.Date.Value : DateTime.MinValue;

            // The provider name comes from the configured default provider, not from this
            // instance. lastAccessed is passed as both the last-login and the last-activity date.
            return new MembershipUser(Membership.Provider.Name, user.UserName, user.Id, user.EmailAddress, null, null, user.IsApproved, user.IsLockedOut, (DateTime)user.CreatedOn, lastAccessed,
                lastAccessed, lastPasswordChange, lastLockedOut);
        }

        /// <summary>
        /// Called when the provider wants to validate or invalidate the password for the current instance.
        /// </summary>
        event MembershipValidatePasswordEventHandler IGarvatecMembershipProvider.ValidatingPassword
        {
            add
            {
                // The explicit interface event forwards to the base MembershipProvider event, so
                // handlers added through either one see the same invocations.
                ValidatingPassword += value;
            }

            remove
            {
                ValidatingPassword -= value;
            }
        }
    }
}
