using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Security;
using CommonServiceLocator;

// ReSharper disable once CheckNamespace
namespace Garvatec.Server.Profiles
{
    /// <summary>
    /// A profile provider implementation to provide Garvatec-specific extended profile information and allow easy querying of user profiles.  
    /// </summary>
    public class GarvatecProfileProvider : IGarvatecProfileProvider
    {
        private readonly IDbContextFactory _contextFactory;
        private readonly Data.IServerContext _serverContext;

        /// <summary>
        /// Resolves both dependencies through ServiceLocator.Current, so a locator provider must
        /// already be set and able to supply both types when this constructor runs.
        /// </summary>
        public GarvatecProfileProvider()
            : this(CreateContextFactory(), CreateServerContext())
        { }

        public GarvatecProfileProvider(IDbContextFactory contextFactory, Data.IServerContext serverContext)
        {
            if (contextFactory == null)
                throw new ArgumentNullException("contextFactory");

            if (serverContext == null)
                throw new ArgumentNullException("serverContext");

            _contextFactory = contextFactory;
            _serverContext = serverContext;
        }

        /// <summary>
        /// Gets a Garvatec user profile by ID
        /// </summary>
        /// <param name="id">The identifier of the profile to retrieve.</param>
        /// <returns></returns>
        public ProfileDetails GetProfile(Guid id)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().Include(user => user.Type).FirstOrDefault(p => p.Id == id);

                return UserProfileToProfileDetails(profile);
            }
        }

        /// <summary>
        /// Gets a Garvatec user profile by looking up the username (email).
        /// </summary>
        /// <param name="email">Email address of the user profile to retrieve.</param>
        /// <returns></returns>
        public ProfileDetails GetProfile(string email)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().Include(user => user.Type).FirstOrDefault(p => p.EmailAddress == email);

                ProfileDetails profileDetails = UserProfileToProfileDetails(profile);
                return profileDetails;
            }
        }

        /// <summary>
        /// Gets all user profiles that aren't marked as deleted.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ProfileDetails> GetActiveProfiles()
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                // ToList runs the query while the context is still open. The Select mapping runs
                // later, when the caller enumerates, and reads only data already loaded.
                // Include(Type) is required because the mapping reads Type.Name. Profiles whose
                // type is named "system" are never listed.
                IEnumerable<ProfileDetails> activeProfiles = context.Set<UserProfile>().Include(user => user.Type).Where(u => u.Type.Name != "system" && !u.Deleted).OrderBy(p=>p.UserCaption).ToList().Select(UserProfileToProfileDetails);
    
                return activeProfiles;
            }
        }

        /// <summary>
        /// Gets all user profiles that are marked as deleted, but have not been cleaned off the system.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ProfileDetails> GetDeletedProfiles()
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                // Same shape as GetActiveProfiles: the query runs before the context is disposed,
                // "system" profiles are left out, and only rows with Deleted set are returned.
                IEnumerable<ProfileDetails> activeProfiles = context.Set<UserProfile>().Include(user => user.Type).Where(u => u.Type.Name != "system" && u.Deleted).OrderBy(p=>p.UserCaption).ToList().Select(UserProfileToProfileDetails);

                return activeProfiles;
            }
        }

        /// <summary>
        /// Returns a number of active users that can log into the system with 'Full' or 'Administrator' roles
        /// </summary>
        /// <returns></returns>
        public int GetNumberofActiveUsers()
        {
            List<string> roles = new List<string> { "administrator", "full" };
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                // Only profiles whose type name is exactly "administrator" or "full" and that are
                // not deleted are counted. The list of names is sent to the database as part of
                // the query.
                int users = context.Set<UserProfile>().Include(user => user.Type).Count(u => roles.Contains(u.Type.Name) && !u.Deleted);
                return users;
            }
        }

        /// <summary>
        /// Add a profile to the system during registration
        /// </summary>
        /// <remarks>Ensure OLD registrations remove deleted accounts</remarks>
        public RegistrationStatus AddProfile(ProfileDetails profile)
        {
            // A single-tenant server only fills in the profile row matched by Id. A multi-tenant
            // server may create a new row or revive a deleted one.
            if (_serverContext.Multitenant == false)
            {
                return AddProfileSingle(profile);
            }

            return AddProfileMulti(profile);
        }

        private RegistrationStatus AddProfileSingle(ProfileDetails profile)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                // No row is created here, so registration returns Failed when no profile with this
                // Id exists yet.
                UserProfile userProfile = context.Set<UserProfile>().FirstOrDefault(p => p.Id == profile.Id);
                if (userProfile == null)
                {
                    return RegistrationStatus.Failed;
                }

                userProfile.UserCaption = profile.UserCaption;
                userProfile.TimeZoneCode = profile.TimeZoneCode;
                userProfile.UseHtmlEmail = profile.UseHtmlEmail;
                context.SaveChanges();

                return RegistrationStatus.Success;
            }
        }

        private RegistrationStatus AddProfileMulti(ProfileDetails profile)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                // The match is on UserName, not Id. A returning user whose profile was
                // soft-deleted gets the same row back, with its original Id and CreatedOn kept.
                UserProfile userProfile = context.Set<UserProfile>().FirstOrDefault(p => p.UserName == profile.UserName);
                if (userProfile == null)
                {
                    var newProfile = new UserProfile
                    {
                        CreatedOn = new DateOffset(),
                        Id = profile.Id,
                        TypeId = GetUserTypeId(context, profile),
                        IsApproved = true,
                        IsLockedOut = false,
                        LastAccessed = new DateOffset(),
                        TimeZoneCode = profile.TimeZoneCode,
                        UseHtmlEmail = profile.UseHtmlEmail,
                        UserCaption = profile.UserCaption,
                        UserName = profile.UserName,
                        EmailAddress = profile.EmailAddress,
                        Deleted = profile.Deleted
                    };

                    context.Set<UserProfile>().Add(newProfile);
                    context.SaveChanges();

                    return RegistrationStatus.Success;
                }

                // A deleted row is revived and its type is recomputed. Email address, approval and
                // lockout state keep their stored values.
                if (userProfile.Deleted)
                {
                    //-- Update deleted account
                    userProfile.Deleted = false;
                    userProfile.TypeId = GetUserTypeId(context, profile);
                    
                    userProfile.UserCaption = profile.UserCaption;
                    userProfile.TimeZoneCode = profile.TimeZoneCode;
                    userProfile.UseHtmlEmail = profile.UseHtmlEmail;
                    context.SaveChanges();

                    return RegistrationStatus.Success;
                }

                // An active profile with this user name already exists, so a second registration
                // under the same name is refused.
                return RegistrationStatus.Failed;
            }
        }

        /// <summary>
        /// Update a user profile
        /// </summary>
        public ProfileDetails UpdateProfile(ProfileDetails profile)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                UserProfile existingProfile = context.Set<UserProfile>().FirstOrDefault(p => p.Id == profile.Id);
                if (existingProfile != null)
                {
                    existingProfile.UserCaption = profile.UserCaption;
                    existingProfile.UseHtmlEmail = profile.UseHtmlEmail;
                    existingProfile.IsLockedOut = profile.IsLockedOut;
                    existingProfile.TimeZoneCode = profile.TimeZoneCode;
                    // The type is rechecked on every update. If profile.TypeId is empty, unknown
                    // or does not match TypeName, the Id is looked up again from TypeName.
                    existingProfile.TypeId = GetUserTypeId(context, profile);

                    context.SaveChanges();
                    return UserProfileToProfileDetails(existingProfile);
                }
            }
            // Returns null when no profile has this Id, and nothing is saved in that case.
            return null;
        }

        /// <summary>
        /// Mark a profile as deleted
        /// </summary>
        /// <param name="email">Email address of the profile to mark as deleted</param>
        public void DeleteProfile(string email)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().FirstOrDefault(u => u.EmailAddress == email);
                if (profile != null)
                {
                    profile.Deleted = true;
                    // Setting the state to Modified marks the whole entity as changed, so every
                    // mapped column is written, not only Deleted.
                    context.Entry(profile).State = EntityState.Modified;
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Reinstate a deleted profile
        /// </summary>
        /// <param name="email">Email address of the deleted profile to undelete</param>
        public void ReinstateProfile(string email)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().FirstOrDefault(u => u.EmailAddress == email);
                if (profile != null)
                {
                    profile.Deleted = false;
                    // Reinstating an active profile, or an email address that matches nothing,
                    // changes no data.
                    context.Entry(profile).State = EntityState.Modified;
                    context.SaveChanges();
                }
            }
        }

        public void UpdateAccessedTime(Guid id)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                UserProfile profile = context.Set<UserProfile>().FirstOrDefault(p => p.Id == id);
                if (profile != null)
                {
                    profile.LastAccessed = new DateOffset();
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Gets all registered user types.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<UserMemberType> GetUserTypes()
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                // ToList runs the projection before the context is disposed. The "system" type is
                // never offered, and the order follows Sequence.
                return context.Set<UserType>().Where(t=>t.Name != "system").OrderBy(t => t.Sequence).Select(t => new UserMemberType
                {
                    Id = t.Id,
                    Name = t.Name,
                    Caption = t.Caption,
                    Description = t.Description
                }).ToList();
            }
        }

        public string GetUserTypeName(Guid id)
        {
            using (Data.Entity.IDbContext context = _contextFactory.GetCurrent())
            {
                // First throws InvalidOperationException when no type has this Id. Callers get an
                // exception rather than null.
                UserType type = context.Set<UserType>().First(t => t.Id == id);
                return type.Name;
            }
        }

        /// <summary>
        /// Convert Garvatec Profile Entity class to a user friendly Profile Details structure.
        /// </summary>
        private static ProfileDetails UserProfileToProfileDetails(UserProfile profile)
        {
            // A missing profile passes through as null, so the lookup methods return null for
            // unknown ids or emails.
            if (profile == null)
            {
                return null;
            }

            // profile.Type must be loaded, through Include or tracking, before this runs.
            // Otherwise Type.Name is read from a null or unloaded reference.
            var profileDetails = new ProfileDetails
            {
                Id = profile.Id,
                TypeId = profile.TypeId,
                TypeName = profile.Type.Name,
                UserName = profile.EmailAddress,
                UserCaption = profile.UserCaption,
                EmailAddress = profile.EmailAddress,
                UseHtmlEmail = profile.UseHtmlEmail,
                Version = profile.Version,
                Deleted = profile.Deleted,
                Password = profile.Password,
                PasswordFailures = profile.PasswordFailures,
                IsLockedOut = profile.IsLockedOut,
                IsApproved = profile.IsApproved,
                TimeZoneCode = profile.TimeZoneCode,
                LastAccessed = profile.LastAccessed
            };

            return profileDetails;
        }

        /// <summary>
        /// Returns profile.TypeId only when it is non-empty, exists in the database, and its Name
        /// matches profile.TypeName ignoring case. In every other case the type is found by
        /// TypeName. For example, an empty TypeId with TypeName "full" returns the Id of the type
        /// named "full".
        /// </summary>
        private Guid GetUserTypeId(Data.Entity.IDbContext context, ProfileDetails profile)
        {
            //-- If the user isn't already assigned a known type then find the type and save it
            bool needsSet = (profile.TypeId == Guid.Empty);

            if (needsSet == false)
            {
                UserType existingType = context.Set<UserType>().FirstOrDefault(t => t.Id == profile.TypeId);

                //-- If the ID doesn't exist then we have an invalid type.
                if (existingType == null)
                {
                    needsSet = true;
                }
                else
                {
                    //-- If the existing type of this user doesn't match the type being set to, we'll reset to the expected type.
                    if(existingType.Name.Equals(profile.TypeName, StringComparison.OrdinalIgnoreCase) == false)
                    {
                        needsSet = true;
                    }
                }
            }

            if (needsSet)
            {
                // First throws InvalidOperationException when no type has this name. This includes
                // a null or empty TypeName paired with an empty or invalid TypeId.
                UserType type = context.Set<UserType>().First(t => t.Name == profile.TypeName);
                return type.Id;
            }

            //-- The profile has a valid user type and we're done.
            return profile.TypeId;
        }

        //-- Initilization Methods

        private static Data.Entity.IDbContextFactory CreateContextFactory()
        {
            //-- Get our context factory from the service locator.
            var locator = ServiceLocator.Current;

            var result = locator.GetInstance<Data.Entity.IDbContextFactory>();
            return result;
        }

        private static Data.IServerContext CreateServerContext()
        {
            //-- Get our server context from the service locator.
            var locator = ServiceLocator.Current;

            var result = locator.GetInstance<Data.IServerContext>();
            return result;
        }
    }//Class
}
