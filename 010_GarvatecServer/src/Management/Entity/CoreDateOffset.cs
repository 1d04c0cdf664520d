using System;
using System.Linq;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A combination of UTC date/time and an offset to permit storage of local time as well as UTC
    /// </summary>
    /// <remarks>Essentially we duplicate the DateTimeOffset class so we can use it in EntityDataModel</remarks>
    public class CoreDateOffset : IComparable
    {
        /// <summary>
        /// Gets or sets the date in UTC
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the offset in minutes from UTC
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Constructor initializes date to the current date/time in UTC and offset to the offset of the local time zone
        /// </summary>
        public CoreDateOffset()
        {
            // Offset is the local machine's current UTC offset in whole minutes. For example,
            // UTC+5:30 gives 330.
            Date = DateTime.UtcNow;
            Offset = (int)Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes);
        }

        /// <summary>
        /// Returns the DateTimeOffset in the timezone described by the timezone code
        /// </summary>
        public DateTimeOffset ToDateTimeOffset(TimeZoneInfo timeZone)
        {
            DateTimeOffset self = this;
            return TimeZoneInfo.ConvertTime(self, timeZone);
        }

        #region Casts

        /// <summary>
        /// Implicit cast our custom date value to an actual DateTimeOffset, using the offset and local time
        /// </summary>
        public static implicit operator DateTimeOffset(CoreDateOffset dateOffset)
        {
            // Date is stored in UTC. Adding Offset gives the wall-clock time, which is then tagged
            // with that offset. For example, 10:00 UTC with Offset 120 gives 12:00+02:00.
            var unlocalizedDateTime = DateTime.SpecifyKind(dateOffset.Date.AddMinutes(dateOffset.Offset), DateTimeKind.Unspecified); //adjust to local time...
            return new DateTimeOffset(unlocalizedDateTime, new TimeSpan(0, dateOffset.Offset, 0));
        }

        /// <summary>
        /// Implicit cast to a UTC DateTime
        /// </summary>
        /// <param name="dateOffset"></param>
        /// <returns></returns>
        public static implicit operator DateTime(CoreDateOffset dateOffset)
        {
            return DateTime.SpecifyKind(dateOffset.Date, DateTimeKind.Utc);
        }

        /// <summary>
        /// Implicit cast from a datetime to a corelattedatetime using UTC normalization - assumes Kind is set correctly
        /// </summary>
        public static implicit operator CoreDateOffset(DateTime dateTime)
        {
            // Assigning Date alone keeps Offset at the constructor's local-machine value, not an
            // offset taken from dateTime. A DateTime of Unspecified kind is treated as local by
            // ToUniversalTime.
            if (dateTime.Kind == DateTimeKind.Utc)
                return new CoreDateOffset { Date = dateTime };

            return new CoreDateOffset { Date = dateTime.ToUniversalTime() };
        }

        /// <summary>
        /// Implicit cast from a DateTimeOffset value to a local date time
        /// </summary>
        public static implicit operator CoreDateOffset(DateTimeOffset dateTime)
        {
            // Offset.TotalMinutes is always whole minutes for a DateTimeOffset, so the conversion
            // loses nothing.
            return new CoreDateOffset { Date = dateTime.UtcDateTime, Offset = Convert.ToInt32(dateTime.Offset.TotalMinutes) };
        }
        #endregion

        #region IComparable members

        /// <summary>
        /// Compares our date value to UTC (ignores any local date)
        /// </summary>
        public int CompareTo(object obj)
        {
            // Only Date is compared. Offset is ignored, so two offsets for the same instant
            // compare equal.
            if (obj == null)
                return 1; //we're greater!

            if (obj is DateTime)
            {
                var value = (DateTime)obj;
                return DateTime.Compare(Date, value);
            }

            var otherDate = obj as CoreDateOffset;
            if (otherDate != null)
                return CompareTo(otherDate.Date);

            throw new ArgumentException("Object is not a CoreDateOffset");
        }
        #endregion
    }
}
