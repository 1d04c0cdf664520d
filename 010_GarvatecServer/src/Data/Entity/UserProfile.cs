/*
 * Stored user account: identity, email preferences, password hash data, lockout state and
 * timestamps. The timestamps start as non-null DateOffset and NullableDateOffset instances.
 * TimeZoneOffset turns the stored time zone code into a UTC offset in minutes. It resolves the
 * code lazily through TimeZoneInfo, caches the result on the instance, and falls back to 0 (UTC)
 * when no zone can be found.
 */
using System;
using Garvatec.Monitor;

namespace Garvatec.Server.Data.Entity
{
    public class UserProfile
    {
        /// <summary>
        /// Caches the zone resolved from TimeZoneCode; stays null until a lookup succeeds.
        /// </summary>
        private TimeZoneInfo m_TimeZoneInfo;

        public UserProfile()
        {
            this.LastAccessed = new DateOffset();
            this.CreatedOn = new DateOffset();
            this.LastLockedOut = new NullableDateOffset();
            this.LastPasswordChange = new NullableDateOffset();
            this.LastPasswordFailure = new NullableDateOffset();
        }

        public System.Guid Id { get; set; }
        public System.Guid TypeId { get; set; }
        public string UserName { get; set; }
        public string UserCaption { get; set; }
        public string EmailAddress { get; set; }
        public bool UseHtmlEmail { get; set; }
        public long Version { get; set; }
        public bool Deleted { get; set; }
        public string Password { get; set; }
        public int PasswordFailures { get; set; }
        public bool IsLockedOut { get; set; }
        public bool IsApproved { get; set; }
        public string TimeZoneCode { get; set; }
        public byte[] PasswordSalt { get; set; }
        public int PasswordAlgorithm { get; set; }
    	public DateOffset LastAccessed { get; set; }
    	public DateOffset CreatedOn { get; set; }
    	public NullableDateOffset LastLockedOut { get; set; }
    	public NullableDateOffset LastPasswordChange { get; set; }
    	public NullableDateOffset LastPasswordFailure { get; set; }

        public virtual UserType Type { get; set; }

        /// <summary>
        /// Gives minutes east of UTC from the zone's base offset, which ignores daylight saving. A
        /// zone at -05:00 yields -300.
        /// </summary>
        public int TimeZoneOffset
        {
            get
            {
                // The lock makes the check-then-assign of the cached zone happen once per
                // instance, even when threads race.
                lock (this)
                {
                    // A failed lookup leaves the cache null, so each later read tries again and
                    // logs the error again.
                    if (m_TimeZoneInfo == null && !string.IsNullOrEmpty(TimeZoneCode))
                    {
                        try
                        {
                            m_TimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneCode);
                        } 
                        catch (TimeZoneNotFoundException ex)
                        {
                            Log.Write(Garvatec.Analyst.Data.LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Repository", "Unable to find configured time zone for user", "The user has a time zone specified as '{0}' but it could not be found on the computer.  The user will be in UTC time.", TimeZoneCode);
                        }
                    }

                    if (m_TimeZoneInfo == null)
                    {
                        // Reached when TimeZoneCode is null or empty, or when the lookup failed; 0
                        // means UTC.
                        return 0;
                    }
                }

                // Convert.ToInt32 rounds TotalMinutes to the nearest whole minute.
                return Convert.ToInt32(m_TimeZoneInfo.BaseUtcOffset.TotalMinutes);
            }
        }
    }
}
