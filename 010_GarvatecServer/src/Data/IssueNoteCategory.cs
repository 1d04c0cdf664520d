using System;

namespace Garvatec.Server.Data
{
  /// <summary>
  /// Identifies the type of note on an issue
  /// </summary>
  public enum IssueNoteCategory
  {
    /// <summary>
    /// Note for unknown or unspecified purpose
    /// </summary>
    None = 0,
    
    /// <summary>
    /// Note created by the system
    /// </summary>
    System = 1,

    /// <summary>
    /// Note created by an actual user
    /// </summary>
    User = 2
  } //End Enum
} //End Namespace
