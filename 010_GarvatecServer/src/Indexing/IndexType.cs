namespace Garvatec.Server.Indexing
{
  /// <summary>
  /// The kinds of search indexes
  /// </summary>
  public enum IndexType
  {
    /// <summary>
    /// Index of session events
    /// </summary>
    SessionEvent = 0,

    /// <summary>
    /// Index of log events
    /// </summary>
    LogEvent = 1,

    /// <summary>
    /// Index of issues
    /// </summary>
    Issue = 2
  } //End Enum
}
