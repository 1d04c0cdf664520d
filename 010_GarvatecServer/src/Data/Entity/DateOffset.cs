using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// A moment stored as its UTC date together with the offset, in minutes, of the place it was
    /// recorded, so the model can keep local time as well as UTC.
    /// </summary>
    public class DateOffset : IComparable
    {
        /// <summary>
        /// Creates a value for the current moment, with the local time zone's current offset.
        /// </summary>
        public DateOffset()
        {
            Date = DateTime.UtcNow;
            Offset = (int)Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes);
        }

        /// <summary>
        /// The moment in UTC.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// The offset from UTC, in minutes, of the time the moment was recorded in.
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Returns the moment as seen in the given time zone.
        /// </summary>
        public DateTimeOffset ToDateTimeOffset(TimeZoneInfo timeZone)
        {
            return TimeZoneInfo.ConvertTime(ToDateTimeOffset(), timeZone);
        }

        /// <summary>
        /// Returns the moment with the offset it was recorded in.
        /// </summary>
        public DateTimeOffset ToDateTimeOffset()
        {
            // Date is UTC: adding the offset gives the wall-clock time of the recording place.
            DateTime local = DateTime.SpecifyKind(Date.AddMinutes(Offset), DateTimeKind.Unspecified);
            return new DateTimeOffset(local, TimeSpan.FromMinutes(Offset));
        }

        /// <summary>
        /// Converts to a DateTimeOffset with the recorded offset.
        /// </summary>
        public static implicit operator DateTimeOffset(DateOffset dateOffset)
        {
            return dateOffset.ToDateTimeOffset();
        }

        /// <summary>
        /// Converts to the UTC DateTime.
        /// </summary>
        public static implicit operator DateTime(DateOffset dateOffset)
        {
            return DateTime.SpecifyKind(dateOffset.Date, DateTimeKind.Utc);
        }

        /// <summary>
        /// Converts a DateTimeOffset, keeping its offset.
        /// </summary>
        public static implicit operator DateOffset(DateTimeOffset dateTime)
        {
            return new DateOffset { Date = dateTime.UtcDateTime, Offset = (int)dateTime.Offset.TotalMinutes };
        }

        /// <summary>
        /// Converts a DateTime (UTC or local by its Kind); the offset is the local zone's.
        /// </summary>
        public static implicit operator DateOffset(DateTime dateTime)
        {
            return new DateOffset { Date = (dateTime.Kind == DateTimeKind.Utc) ? dateTime : dateTime.ToUniversalTime() };
        }

        /// <summary>
        /// Compares the UTC moments; the offsets play no part.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            if (obj is DateTime)
                return DateTime.Compare(Date, (DateTime)obj);

            DateOffset other = obj as DateOffset;
            if (other != null)
                return DateTime.Compare(Date, other.Date);

            throw new ArgumentException("Object is not a DateOffset");
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return ToDateTimeOffset().ToString();
        }
    }
}
