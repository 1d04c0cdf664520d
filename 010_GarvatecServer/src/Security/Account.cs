using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.Security;

using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using UserType = Garvatec.Server.Data.UserType;
using Garvatec.Server.Management.Entity;

using Garvatec.Server.Profiles;

namespace Garvatec.Server.Security
{
  /// <summary>
  /// Provides mananagement of accounts, including membership and profile data about an account
  /// </summary>
  /// <remarks>
  /// This class provides all account management necessary for the Loupe Server product
  /// </remarks>
  public class Account
  {
    /// <summary>
    /// This is a multitenant or a single-database provider depending on the server context, chosen
    /// once in the constructor.
    /// </summary>
    private readonly IGarvatecMembershipProvider _membershipProvider;
    private readonly IGarvatecProfileProvider _profileProvider;
    private readonly IServerContext _serverContext; //this is our server context, NOT the context for our membership or profile manager.  Scary, no?
    private readonly CentralRepository _centralRepository;

    /// <summary>
    /// Creates a new account instance
    /// </summary>
    /// <param name="centralRepository">The repository for this account</param>
    /// <param name="serverContext">The server context</param>
    public Account(CentralRepository centralRepository, IServerContext serverContext)
    {
      //even though we have a repository standardized for this provider's use, we still need a server context in case it is multi-tenant and we have to create a new repository
      if (serverContext.Multitenant)
      {
        //multitenant, which means we're using the management central repositories - note this is completely different than our user context, or our profile context (thus, the use of serverContext).
        _membershipProvider = new GarvatecMultitenantMembershipProvider(serverContext.ManagementRepository);
      }
      else
      {
        //we aren't multi-tenant, use the already set up database	
        _membershipProvider = new GarvatecMembershipProvider(centralRepository.GetContextFactory());
      }

      _serverContext = serverContext;
      _centralRepository = centralRepository;
      // The profile provider always uses this repository's database, even in multitenant mode.
      _profileProvider = new GarvatecProfileProvider(centralRepository.GetContextFactory(), serverContext);
    }

    /// <summary>
    /// Creates a new user through the membership provider.
    /// </summary>
    public MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
    {
      // The status from the provider is returned through the out parameter, and the user is
      // returned as the provider gives it.
      return _membershipProvider.CreateUser(username, password, email, passwordQuestion, passwordAnswer, isApproved, providerUserKey, out status);
    }

    /// <summary>
    /// Delete a user and all of its mapped repositories, and its profiles - note this isn't an error checked method
    /// </summary>
    public bool DeleteUser(string username)
    {
      // The false argument asks the provider to leave related data in place. Profiles are handled
      // by the queued events instead.
      var deleted = _membershipProvider.DeleteUser(username, false);

      // In single-tenant mode there are no other repositories to notify, so only the membership
      // record is removed.
      if (_serverContext.Multitenant)
      {
        // Profiles are cascaded only when the provider reports that something was deleted.
        if (deleted) //only do this if we actually deleted something
        {
          //need to also cascade the user deletion to everyone else
          var user = _membershipProvider.GetUser(username, false);
          // The user's key is passed as the source, so the queued events are attributed to the
          // deleted user.
          DeleteProfiles(username, Guid.Parse(user.ProviderUserKey.ToString()));
        }
      }

      return deleted;
    }

    /// <summary>
    /// Gets a user by their username or email address
    /// </summary>
    public MembershipUser GetUser(string email)
    {
      return _membershipProvider.GetUser(email, false);
    }

    /// <summary>
    /// Changes the password for the specified user. This function does not consider repository state - it does the changing for them and for all other profiles the user has attached to other repositories.
    /// </summary>
    public bool ChangePassword(string username, string oldPassword, string newPassword)
    {
      return _membershipProvider.ChangePassword(username, oldPassword, newPassword);
    }

    /// <summary>
    /// Resets the password for the specified user on this server and all others the user has profiles for. This function does not consider repository state - it does the changing for them and for all other profiles the user has attached to other repositories.
    /// </summary>
    public bool ResetPassword(string username, string newPassword, bool clearLockout)
    {
      return _membershipProvider.ResetPassword(username, newPassword, clearLockout);
    }

    /// <summary>
    /// Used to create a local profile on the server
    /// </summary>
    public RegistrationStatus CreateProfile(ProfileDetails profile)
    {
      return _profileProvider.AddProfile(profile);
    }

    /// <summary>
    /// Used to create a profile and membership for a user. Applicable only in Multitenant
    /// </summary>
    /// <param name="userName">The new username</param>
    /// <param name="password">The new password</param>
    /// <param name="userType">The type of user</param>    
    public void CreateAccountAndProfile(string userName, string password, UserType userType)
    {
      // Type names are compared case-insensitively against stored names, so these depend on the
      // enum member names.
      var adminTypeName = UserType.Administrator.ToString();
      var fullTypeName = UserType.Full.ToString();
      var virtualTypeName = UserType.Virtual.ToString();

      string tenantName;
      Guid userId;

      using (var context = _serverContext.ManagementRepository.GetContext())
      {
        //need a vairable for tenant the user is being created in so we can check the management database
        tenantName = context.Set<TenantRepository>().FirstOrDefault(t => t.Id == _centralRepository.Id).Name;

        //first the membership - create it if it doesn't exist
        var membership = GetUser(userName);

        if (membership == null)
        {
          Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, "Loupe.Security.Membership", "Adding new user for Loupe Service (Account doesn't exist)", "Tenant: {0}\r\nName: {1}\r\nType: {2}", tenantName, userName, userType);
          //hasn't been created yet, we'll need to create it
          MembershipCreateStatus status;

          // The username doubles as the email address, and the question and answer are left empty.
          // The account is approved immediately, so the user can sign in without a separate
          // approval step.
          membership = CreateUser(userName, password, userName, String.Empty, String.Empty, true, null, out status);

          if (status != MembershipCreateStatus.Success || membership == null)
          {
            throw new MembershipCreateUserException(status);
          }
        }
        else
        {
          //flip a virtual user back into a normal one
          var userProfile = context.Set<CommonUserProfile>().First(u => u.UserName == userName);

          // Only virtual users are converted here. An existing full or administrator account keeps
          // its current type and password.
          if (userProfile.Type.Name.Equals(virtualTypeName, StringComparison.OrdinalIgnoreCase))
          {
            Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, "Loupe.Security.Membership", "Updating existing central user account from virtual user to normal user", "Tenant: {0}\r\nName: {1}", tenantName, userName);
            // Virtual users become Full, whatever userType was requested. Any promotion to
            // administrator happens later, through the profile branch below.
            userProfile.TypeId = context.Set<CommonUserType>().First(t => t.Name == fullTypeName).Id; //flip the type

            // The type change is saved before the password reset, so the account is already a
            // normal user when its password is set.
            context.SaveChanges();

            // The lockout is cleared along with the reset, so the converted account can sign in
            // right away with the supplied password.
            ResetPassword(userName, password, true);
          }
        }

        // The provider key is read through its string form, so it must print as a Guid. This id
        // ties the membership, the repository map and the profile together.
        userId = Guid.Parse(membership.ProviderUserKey.ToString());

        //now ensure the central mapping is done
        var ur = context.Set<UserRepository>().FirstOrDefault(r => r.RepositoryId == _centralRepository.Id && r.UserId == userId);

        if (ur == null)
        {
          //need to create the map
          Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, "Loupe.Security.Membership", "Create account", "Mapping the user to the repository", "Tenant: {0}\r\nName: {1}", tenantName, userName);
          ur = new UserRepository {RepositoryId = _centralRepository.Id, UserId = userId};
          
          context.Set<UserRepository>().Add(ur);
          context.SaveChanges();
        }
      }

      //and now, take care of the profile
      var profile = GetProfile(userName);

      if (profile == null)
      {
        //oh noes, we need to create it. 
        Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, "Loupe.Security.Membership", "Adding existing user for Loupe Service to the requested tenant", "Tenant: {0}\r\nName: {1}", tenantName, userName);

        // The profile's Id is the membership key, and the username is also used as the email and
        // caption. The new profile takes the requested type directly, so it needs no promotion
        // step afterwards.
        var profileDetails = new ProfileDetails
                               {
                                 Id = userId,
                                 Deleted = false,
                                 EmailAddress = userName,
                                 IsApproved = true,
                                 IsLockedOut = false,
                                 LastAccessed = new DateOffset(),
                                 PasswordFailures = 0,
                                 TimeZoneCode = null,
                                 TypeName = userType.ToString(),
                                 UseHtmlEmail = true,
                                 UserCaption = userName,
                                 UserName = userName,
                                 Version = 0
                               };

        CreateProfile(profileDetails);

        return; //all set
      }

      //We already have a profile - ensure admin is promoted - note we don't have to check for demote, because we can't get here for an admin and the authorization logic would stop this attempt in its tracks (they aren't logged in).  There is a special override API for this that ignores that for LoupeService.exe's use
      if (userType == UserType.Administrator)
      {
        Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, "Loupe.Security.Membership", "Verifying existing user for Loupe Service is an administrator", "Tenant: {0}\r\nName: {1}\r\nWe will promote this user to being active and an administrator if necessary", tenantName, userName);

        //if it isn't deleted, promote, otherwise undelete it
        if (!profile.TypeName.Equals(adminTypeName, StringComparison.OrdinalIgnoreCase))
        {
          Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, "Loupe.Security.Membership", "Updating existing user for Loupe Service to be an administrator", "Tenant: {0}\r\nName: {1}\r\nCurrent Role: {2}", tenantName, userName, profile.TypeName);
          profile.TypeName = adminTypeName;
          // Promotion also reinstates a deleted profile, so an administrator is always left
          // active.
          profile.Deleted = false;
          // No propagation argument is passed, so the default DoNotPropogate applies and only this
          // repository is changed.
          UpdateProfile(profile, null);
          _profileProvider.ReinstateProfile(userName);

          //fixing the password if we needed to, since if it was missing we may not have known it.
          if (string.IsNullOrWhiteSpace(profile.Password))
          {
            // The password is reset only when the profile has no stored password, so a known
            // existing password is left untouched.
            ResetPassword(userName, password, true);
          }
        }
        else if (profile.Deleted)
        {
          Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, "Loupe.Security.Membership", "Undeleting the user profile", "Tenant: {0}\r\nName: {1}", tenantName, userName);
          _profileProvider.ReinstateProfile(userName);
        }
      }
      else if (profile.Deleted) //just flip the deleted flag for that one repository
      {
        Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, "Loupe.Security.Membership", "Undeleting the user profile", "Tenant: {0}\r\nName: {1}", tenantName, userName);
        _profileProvider.ReinstateProfile(userName);
      }
    }

    /// <summary>
    /// Enqueues a profile creation event into the management service to notify other loupe repositories that this user exists as well.
    /// </summary>
    public void CreateProfile(Guid profileId, string tenantName, Guid? sourceUserId)
    {
      //A single profile can never create a profile for the current repository - that should have been handled in the main CreateProfile code

      var repository = GetUserRepositories(profileId).FirstOrDefault(r => r.Name == tenantName);

      // If the user is not mapped to a repository with exactly this tenant name, nothing is
      // queued.
      if (repository != null)
      {
        _serverContext.EventQueue.AddQueuedEvent(repository.Id, "user", "userCreated", profileId, sourceUserId);
      }
    }

    /// <summary>
    /// Enqueues profile creation events into the management service to notify other loupe repositories that this user exists as well.
    /// </summary>
    public void CreateProfiles(Guid profileId, IEnumerable<string> tenants, Guid? sourceUserId)
    {
      // Outside multitenant mode there are no other repositories, so this does nothing.
      if (_serverContext.Multitenant)
      {
        foreach (var tenant in tenants)
        {
          // Each tenant is matched separately, so names the user isn't mapped to are ignored one
          // by one.
          CreateProfile(profileId, tenant, sourceUserId);
        }
      }
    }

    /// <summary>
    /// Update the given profile
    /// </summary>
    public ProfileDetails UpdateProfile(ProfileDetails profile, Guid? sourceUserId, PropogateChanges propogate = PropogateChanges.DoNotPropogate)
    {
      var details = _profileProvider.UpdateProfile(profile);

      // Other repositories are notified only when multitenant and the caller asks for it
      // explicitly. The default does not propagate, so handlers for queued events can call this
      // without queuing further events.
      if (_serverContext.Multitenant && propogate == PropogateChanges.Propogate)
      {
        //we need to update other repositories this account participates in, assuming it wasn't called from a queued management event (in which case we won't propogate outward)
        UpdateUserProfiles(profile, sourceUserId);
      }
      return details;
    }

    /// <summary>
    /// Deletes the profile in its entirety
    /// </summary>
    public void DeleteProfile(string username)
    {
      _profileProvider.DeleteProfile(username);

      if (_serverContext.Multitenant)
      {
        //need to also cascade the user deletion to other tenants - note we don't cascade the source because that username isn't resolvable by the user that was deleted.
        _membershipProvider.RemoveAccountFromTenant(username, _serverContext.GetCustomerForRequest().Name);
      }
    }

    /// <summary>
    /// Reinstate the deleted profile
    /// </summary>
    public void ReinstateProfile(string username)
    {
      _profileProvider.ReinstateProfile(username);

      if (_serverContext.Multitenant)
      {
        // ensure the account is mapped to the tenant
        _membershipProvider.AddAccountToTenant(username, _serverContext.GetCustomerForRequest().Name);
      }
    }

    /// <summary>
    /// Retrieves the profile specifically for editing.  
    /// </summary>
    public ProfileDetails GetProfile(string username)
    {
      return _profileProvider.GetProfile(username);
    }

    /// <summary>
    /// Returns a list of all profiles that have not been delete-flagged or mapped
    /// </summary>
    public IEnumerable<ProfileDetails> GetActiveProfiles()
    {
      return _profileProvider.GetActiveProfiles();
    }

    /// <summary>
    /// Returns a list of all profiles that have been flagged for deletion as well as those that are mapped to active logins
    /// </summary>
    public IEnumerable<ProfileDetails> GetDeletedProfiles()
    {
      return _profileProvider.GetDeletedProfiles();
    }

    /// <summary>
    /// Used to finish the cascading delete initiated by the GarvatecProfileProvider - ensures the entirety of that account and its profiles are removed.
    /// </summary>
    public void DeleteProfiles(string username, Guid? sourceUserId)
    {
      var user = _membershipProvider.GetUser(username, false);
      // This overload resolves the key from the username. The Guid overload below looks up the
      // username instead, and both then queue the same events.
      DeleteProfilesInternal(Guid.Parse(user.ProviderUserKey.ToString()), user.UserName, sourceUserId);
    }

    /// <summary>
    /// Used to finish the cascading delete initiated by the GarvatecProfileProvider - ensures the entirety of that account and its profiles are removed.
    /// </summary>
    public void DeleteProfiles(Guid userId, Guid? sourceUserId)
    {
      var user = _membershipProvider.GetUser(userId, false);
      // The id passed in is used as given, and the membership lookup supplies only the username
      // used to find repositories.
      DeleteProfilesInternal(userId, user.UserName, sourceUserId);
    }

    #region Private Support Methods

    private void UpdateUserProfiles(ProfileDetails profile, Guid? sourceUserId)
    {
      // The repository for the current request identifies which mapped repository must not receive
      // an event.
      var currentRepository = _serverContext.GetRepositoryForRequest();

      //for each repository we have to update we'll add an event to the queue
      var repositories = GetUserRepositories(profile.UserName);

      // The current repository is skipped because it was just updated through the profile provider
      // above.
      foreach (var repository in repositories.Where(repository => repository.Id != currentRepository.CurrentSettings.Id))
      {
        _serverContext.EventQueue.AddQueuedEvent(repository.Id, "user", "userChanged", profile.Id, sourceUserId);
      }
    }

    private void DeleteProfilesInternal(Guid userId, string username, Guid? sourceUserId)
    {
      var repositories = GetUserRepositories(username);

      foreach (var repository in repositories)
      {
        // Every mapped repository gets a deletion event, including the current one, because this
        // finishes a cascade rather than applying a local change.
        _serverContext.EventQueue.AddQueuedEvent(repository.Id, "user", "userDeleted", userId, sourceUserId);
      }
    }

    /// <summary>
    /// this gets by username only, because we aren't dealing with membership
    /// </summary>
    private IEnumerable<TenantRepository> GetUserRepositories(string userName)
    {
      using (var context = _serverContext.ManagementRepository.GetContext())
      {
        // ToList runs the query before the context is disposed. A deferred query returned from
        // here could not be enumerated once the using block ends.
        return context.Set<UserRepository>()
            .Include(u => u.UserProfile)
            .Include(u => u.Repository)
            .Where(u => u.UserProfile.UserName == userName)
            .Select(r => r.Repository)
            .ToList();
      }
    }

    private IEnumerable<TenantRepository> GetUserRepositories(Guid userId)
    {
      using (var context = _serverContext.ManagementRepository.GetContext())
      {
        return context.Set<UserRepository>()
          .Include(u => u.UserProfile)
          .Include(u => u.Repository)
          .Where(u => u.UserProfile.Id == userId)
          .Select(r => r.Repository)
          .ToList();
      }
    }
    #endregion

    /// <summary>
    /// Whether user changes are propogated to other repositories
    /// </summary>
    public enum PropogateChanges
    {
      /// <summary>
      /// Propogate user changes to other repositories
      /// </summary>
      Propogate = 0,
      /// <summary>
      /// Don't propogate user changes to other repositories
      /// </summary>
      DoNotPropogate
    }

  }
}
