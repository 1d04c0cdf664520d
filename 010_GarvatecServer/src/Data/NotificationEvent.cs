using System;

namespace Garvatec.Server.Data
{
  /// <summary>
  /// Describes what type of event occurred
  /// </summary>
  public enum NotificationEvent
  {
    /// <summary>
    /// No specific event type offered.
    /// </summary>
    None = 0,

    /// <summary>
    /// New session data has been received.
    /// </summary>
    SessionData = 1,

    /// <summary>
    /// New session event that has not been reviewed has been started.
    /// </summary>
    SessionEventNew = 2,

    /// <summary>
    /// New session event that has (now) been reviewed has been started.
    /// </summary>
    SessionEventReview = 3,

    /// <summary>
    /// New issue is created/queued.
    /// </summary>
    IssueOpen = 4,

    /// <summary>
    /// An issue has been updated.
    /// </summary>
    IssueUpdate = 5,

    /// <summary>
    /// An issue has been closed.
    /// </summary>
    IssueClose = 6
  } //End Enum
}
