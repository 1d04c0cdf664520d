using System;

namespace Garvatec.Server.Data
{
  /// <summary>
  /// Describes the source of a notification
  /// </summary>
  public enum NotificationSource
  {
    /// <summary>
    /// No source specified.
    /// </summary>
    None = 0,

    /// <summary>
    /// New log events.
    /// </summary>
    LogEvent = 1,

    /// <summary>
    /// New or updated session events (including additional log events within them)
    /// </summary>
    SessionEvent = 2,

    /// <summary>
    /// New and updated issues.
    /// </summary>
    Issues = 3
  } //End Enum
}
