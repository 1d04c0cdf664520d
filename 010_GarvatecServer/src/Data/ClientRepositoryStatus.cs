using System;

namespace Garvatec.Server.Data
{
  /// <summary>
  /// The possible states of a client repository.
  /// </summary>
  public enum ClientRepositoryStatus
  {
    /// <summary>
    /// No status provided, this repository is pending approval for publishing.
    /// </summary>
    Pending = 0,

    /// <summary>
    /// Approved for publishing.
    /// </summary>
    Active,

    /// <summary>
    /// Publishing for this repository is suspended.
    /// </summary>
    Suspended
  } //End Enum
}
