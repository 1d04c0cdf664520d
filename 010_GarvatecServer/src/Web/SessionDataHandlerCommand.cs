namespace Garvatec.Server.Web
{
  /// <summary>
  /// Supported commands for the SessionDataHandler
  /// </summary>
  public enum SessionDataHandlerCommand
  {
    /// <summary>
    /// No command specified
    /// </summary>
    None,

    /// <summary>
    /// Test the sessions version
    /// </summary>
    SessionsVersion,
    
    /// <summary>
    /// Provide performance metrics for submissions
    /// </summary>
    SubmissionMetrics,
    
    /// <summary>
    /// Returns a list of sessions
    /// </summary>
    RequestedSessionsList,

    /// <summary>
    /// Returns a list of session summaries
    /// </summary>
    SessionsSummariesList,

    /// <summary>
    /// Returns an XML representation of the session header
    /// </summary>
    SessionSummary,

    /// <summary>
    /// Returns the complete session details
    /// </summary>
    SessionData,

    /// <summary>
    /// These members have no documentation and take implicit values after SessionData (6):
    /// AccessToken is 7, and so on through SessionFilesList at 19. Inserting or reordering members
    /// shifts every later value, so stored or transmitted numbers would then map to different
    /// commands.
    /// </summary>
    AccessToken,
    ClientRepository,
    HubConfiguration,
    NotificationRule,
    NotificationRulesList,
    NotificationTarget,
    NotificationTargetsList,
    NotificationSuppressionRule,
    NotificationSuppressionRulesList,
    AddInCommonConfiguration,
    AddInHubConfiguration,
    AddInHubCredentials,
    SessionFilesList
  } //End Enum
}
