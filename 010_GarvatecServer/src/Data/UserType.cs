using System;

namespace Garvatec.Server.Data
{
 /// <summary>
 /// The possible types of users
 /// </summary>
 [Flags]
 public enum UserType
 {
   /// <summary>
   /// Unknown or unspecified user type.
   /// </summary>
   Unknown = 0,

   /// <summary>
   /// User is a system user - not actually a real user at all.
   /// </summary>
   System = 1,

   /// <summary>
   /// User needs access to all reports but can't login.
   /// </summary>
   Virtual = 2,

   /// <summary>
   /// User has the role of Reviewer who can only access a single config.  User can login.
   /// </summary>
   Reviewer = 4,

   /// <summary>
   /// User has a full set of rights.
   /// </summary>
   Full = 8,

   /// <summary>
   /// User is an actual local account administrator.
   /// </summary>
   Administrator = 16,

   /// <summary>
   /// User is a type that can log into the system.
   /// </summary>
   CanLogIn = Reviewer | Full | Administrator,

   /// <summary>
   /// User is a full or administrator type that allows general application access. These are users that can log in, but could
   /// log into any configuration they choose.
   /// </summary>
   FullApplicationAccess = Full | Administrator
 } //End Enum
}
