using System;
using System.Collections.Generic;

using Garvatec.Server.Security;

namespace Garvatec.Server.Profiles
{
  /// <summary>
  /// Describes the required behaviors for providing external profile information for Garvatec
  /// </summary>
  public interface IGarvatecProfileProvider
  {
    /// <summary>
    /// Returns a single profile identified by the Key
    /// </summary>
    ProfileDetails GetProfile(Guid id);

    /// <summary>
    /// Returns a single profile identified by the email
    /// </summary>
    ProfileDetails GetProfile(string email);

    /// <summary>
    /// Returns all profiles with a false deleted status
    /// </summary>
    IEnumerable<ProfileDetails> GetActiveProfiles();

    /// <summary>
    /// Returns all profiles with a true deleted status
    /// </summary>
    IEnumerable<ProfileDetails> GetDeletedProfiles();

    /// <summary>
    /// Returns the total number of profiles in the profile store that have not been deleted
    /// </summary>
    /// <returns></returns>
    int GetNumberofActiveUsers();

    /// <summary>
    /// Adds a new user profile record
    /// </summary>
    RegistrationStatus AddProfile(ProfileDetails profile);

    /// <summary>
    /// Updates an existing user profile record
    /// </summary>
    ProfileDetails UpdateProfile(ProfileDetails profile);

    /// <summary>
    /// Updates the user profile to deleted status
    /// </summary>
    void DeleteProfile(string email);

    /// <summary>
    /// Updates a user profile record to no longer deleted
    /// </summary>
    void ReinstateProfile(string email);

    /// <summary>
    /// Updates the user profile accessed and last activity times
    /// </summary>
    void UpdateAccessedTime(Guid id);

    /// <summary>
    /// Gets all valid profile user types
    /// </summary>
    /// <returns></returns>
    IEnumerable<UserMemberType> GetUserTypes();

    /// <summary>
    /// Gets a user type for the user id
    /// </summary>
    /// <returns></returns>
    string GetUserTypeName(Guid id);
  }
}
