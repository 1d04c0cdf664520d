namespace Garvatec.Server.Management
{
  /// <summary>
  /// The possible server statii
  /// </summary>
  public enum ServerStatus
  {
    /// <summary>
    /// Server is in an unknown state.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Server is available for business.
    /// </summary>
    Available = 1,

    /// <summary>
    /// Server is a maintenance state and some but not all features are disabled.
    /// </summary>
    Maintenance = 2,
    
    /// <summary>
    /// Server is down for maintenance and all features are disabled.
    /// </summary>
    Down = 3
  } //End Enum
}
