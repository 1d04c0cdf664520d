namespace Garvatec.Server.Data
{
 /// <summary>
 /// The types of notifications that can be ran
 /// </summary>
 public enum NotificationType
 {
   /// <summary>
   /// Blank or unspecified notification type - never valid for storage.
   /// </summary>
   Unknown = 0,
   
   /// <summary>
   /// Notify about sessions.
   /// </summary>
   Session = 1,

   /// <summary>
   /// Notify about events.
   /// </summary>
   Event = 2
 } //End Enum
} //End Namespace
