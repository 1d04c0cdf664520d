using System;
using System.Linq;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A nullable version of the CoreDateOffset class.
    /// </summary>
    public class CoreNullableDateOffset
    {
        /// <summary>
        /// The date, if specified
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// The offset, if specified
        /// </summary>
        public int? Offset { get; set; }

       
        #region Casts

        /// <summary>
        /// Implicit cast our custom date value to an actual DateTimeOffset, using the offset and local time
        /// </summary>
        public static implicit operator DateTimeOffset?(CoreNullableDateOffset dateOffset)
        {
            // A set Date with a null Offset throws InvalidOperationException on Offset.Value. Both
            // values must be set together.
            if (dateOffset.Date == null)
                return null;

            var unlocalizedDateTime = DateTime.SpecifyKind(dateOffset.Date.Value.AddMinutes(dateOffset.Offset.Value), DateTimeKind.Unspecified); 

            return new DateTimeOffset(unlocalizedDateTime, new TimeSpan(0,dateOffset.Offset.Value,0));
        }

                /// <summary>
        /// Implicit cast our custom date value to an actual DateTime, using UTC 
        /// </summary>
        public static implicit operator DateTime?(CoreNullableDateOffset dateOffset)
        {
            // A null dateOffset reference throws. Only a null Date gives a null result.
            if (dateOffset.Date == null)
                return null;

            return DateTime.SpecifyKind(dateOffset.Date.Value, DateTimeKind.Utc);
        }


        /// <summary>
        /// Implicit cast from a DateTimeOffset value to a CoreNullableDateTime 
        /// </summary>
        public static implicit operator CoreNullableDateOffset(DateTimeOffset? dateTime)
        {
            // A null input gives an instance with Date and Offset both null, never a null
            // reference.
            if (dateTime == null)
                return new CoreNullableDateOffset();
                
            return new CoreNullableDateOffset {Date = dateTime.Value.UtcDateTime, Offset = Convert.ToInt32(dateTime.Value.Offset.TotalMinutes)};
        }

        /// <summary>
        /// Implicit cast from a DateTime value to a CoreNullableDateTime 
        /// </summary>
        public static implicit operator CoreNullableDateOffset(DateTime? dateTime)
        {
            if (dateTime == null)
                return new CoreNullableDateOffset();

            // The offset is the machine's current local offset, not one taken from dateTime. An
            // Unspecified kind is treated as local by ToUniversalTime.
            return new CoreNullableDateOffset {Date = dateTime.Value.ToUniversalTime(), Offset = (int)Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes) };
        }
        #endregion

    }
}
