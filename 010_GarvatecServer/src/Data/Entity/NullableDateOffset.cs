using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Stores an optional moment as a UTC Date together with the original offset in minutes. Both
    /// values are null when there is no date.
    /// </summary>
    public class NullableDateOffset
    {
        /// <summary>
        /// The offset, in minutes, that is the actual date/time relative to UTC (which is used for the actual date).
        /// </summary>
        public int? Offset { get; set; }

        /// <summary>
        /// As the database is being migrated to E/R we will be separating the Date and Offset columns into their own complex type.
        /// For now it also serves as a way to migrate the date code without changing every reference to NullableDateOffset in WCF schema code.
        /// </summary>
        public Nullable<DateTime> Date { get; set; }

        /// <summary>
        /// The converted value is marked as UTC, so Date must already hold UTC. A null dateOffset
        /// argument throws here rather than converting to null.
        /// </summary>
        public static implicit operator Nullable<DateTime>(NullableDateOffset dateOffset)
        {
            if (dateOffset.Date == null)
            {
                return null;
            }

            return DateTime.SpecifyKind(dateOffset.Date.Value, DateTimeKind.Utc);
        }

        /// <summary>
        /// A null input becomes an instance whose Date and Offset are null, never a null reference.
        /// The offset is kept in whole minutes: +05:30 is stored as 330.
        /// </summary>
        public static implicit operator NullableDateOffset(Nullable<DateTimeOffset> dateTime)
        {
            if (dateTime == null)
            {
                return new NullableDateOffset();
            }

            return new NullableDateOffset { Date = dateTime.Value.UtcDateTime, Offset = Convert.ToInt32(dateTime.Value.Offset.TotalMinutes) };
        }

        public static implicit operator NullableDateOffset(Nullable<DateTime> dateTime)
        {
            if (dateTime == null)
            {
                return new NullableDateOffset();
            }

            // A local value converts to UTC, and the offset recorded is the server zone's
            // offset at that date. On a server at UTC+2 that gives +120 minutes, as the
            // DateTimeOffset overload records for the same zone.
            return new NullableDateOffset { Date = dateTime.Value.ToUniversalTime(), Offset = Convert.ToInt32(TimeZoneInfo.Local.GetUtcOffset(dateTime.Value).TotalMinutes) };
        }
    }
}
