namespace Garvatec.Server.Data
{
  /// <summary>
  /// The date range for application metrics
  /// </summary>
  public enum ApplicationMetricInterval
  {
    /// <summary>
    /// No specific range requested, other parameters determine the range
    /// </summary>
    None,

    /// <summary>
    /// The trailing 7 days from the present
    /// </summary>
    CurrentSevenDay,

    /// <summary>
    /// The 7 trailing days from the time CurrentSevenDay was requested (i.e. 6-13 from present)
    /// </summary>
    PreviousSevenDay,

    /// <summary>
    /// The trailing 30 days from the present
    /// </summary>
    CurrentThirtyDay,

    /// <summary>
    /// The 30 trailing days from the time CurrentThirtyDay was requested (i.e. 29-59 from present)
    /// </summary>
    PreviousThirtyDay,

    /// <summary>
    /// The trailing 90 days from the present
    /// </summary>
    CurrentNinetyDay,

    /// <summary>
    /// The 90 trailing days from the time CurrentNinetyDay was requested (i.e. 89-179 from present)
    /// </summary>
    PreviousNinetyDay
  } //End Enum

} //End namespace
