using System;

namespace Garvatec.Server.Data
{
 /// <summary>
 /// The possible actions to take for a session event rule
 /// </summary>
 public enum SessionEventAction
 {
   /// <summary>
   /// No specific session event action requested
   /// </summary>
   None = 0,
   
   /// <summary>
   /// Indicate a session event that should be ignored completely.  I.e. it shouldn't be listed or shown at all.
   /// </summary>
   Ignore = 1,

   /// <summary>
   /// Note a session event that should be reported for another level of review before taking any other action.
   /// </summary>
   ManualReview = 2,

   /// <summary>
   /// Note a session event that should cause an issue to be created if it doesn't actually make it to the UI.
   /// </summary>
   CreateIssue = 4,

   /// <summary>
   /// Note a session event that should be suppressed.
   /// </summary>
   Suppress = 8
 } //End Enum
}
