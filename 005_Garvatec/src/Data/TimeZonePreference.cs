namespace Garvatec.Data
{
    /// <summary>
    /// The time zone in which session times are shown to the user.
    /// </summary>
    public enum TimeZonePreference
    {
        /// <summary>
        /// Times are shown in the time zone of the computer showing them.
        /// </summary>
        DisplayClientTimeZone = 0,

        /// <summary>
        /// Times are shown in the time zone of the computer that recorded them.
        /// </summary>
        DisplaySourceTimeZone = 1,

        /// <summary>
        /// Times are shown in a time zone the user picked.
        /// </summary>
        ExplicitTimeZone = 2
    }
}
