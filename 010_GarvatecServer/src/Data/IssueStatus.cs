using System;

namespace Garvatec.Server.Data
{
 /// <summary>
 /// Describes the state of an issue.
 /// </summary>
 [Flags]
 public enum IssueStatus
 {
   /// <summary>
   /// Empty flags - this is never a valid value for an issue
   /// </summary>
   None = 0,

   /// <summary>
   /// Issue is active.
   /// </summary>
   Active = 1,

   /// <summary>
   /// Issue has not yet been acknowledged by a user.
   /// </summary>
   New = 2,

   /// <summary>
   /// Issue has been resolved.
   /// </summary>
   Resolved = 4,
   
   /// <summary>
   /// Issue is suppressed via explicit suppression rule.
   /// </summary>
   Suppressed = 8,

   /// <summary>
   /// Issue is considered Open - some form of active or new
   /// </summary>
   Open = New | Active,

   /// <summary>
   /// Issue is closed - completely inactive
   /// </summary>
   Closed = Resolved | Suppressed
 } //End Enum
} //End Namespace
