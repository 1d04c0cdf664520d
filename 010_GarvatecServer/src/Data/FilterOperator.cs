namespace Garvatec.Server.Data
{
  /// <summary>
  /// Describes the filter comparison to be used on a session event filter
  /// </summary>
  public enum FilterOperator
  {
    /// <summary>
    /// An unknown or invalid filter operator
    /// </summary>
    Unknown = 0,
    
    /// <summary>
    /// Filtering for the exact value
    /// </summary>
    Equal = 1,

    /// <summary>
    /// Filtering for values lower than the specified value
    /// </summary>
    LessThan = 2,

    /// <summary>
    /// Filtering for values greater than the specified value
    /// </summary>
    GreaterThan = 3
  } //End Enum
}
