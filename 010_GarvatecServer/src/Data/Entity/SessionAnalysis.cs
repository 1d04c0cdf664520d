using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// The analysis of a session (sometimes just referred to as "the analysis" even though the instance is holding all analysis).
    /// </summary>
    public class SessionAnalysis
    {
        /// <summary>
        /// LogEvents starts as an empty set, so events can be added to a new analysis without a
        /// null check.
        /// </summary>
        public SessionAnalysis()
        {
            LogEvents = new HashSet<LogEvent>();
        }

        /// <summary>
        /// The unique ID for this session analysis entity
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Represents the highest version of the Garvatec Analysis Library that has analyzed this session.  This can be used to increase analysis functionality without requiring re-analysis from raw data.
        /// </summary>
        public String AnalysisVersion { get; set; }   
        
        #region Location

        /// <summary>
        /// True if Country, State, City, or Postal_Code are non-empty, false otherwise.  Used to optimize queries and grouping by location.
        /// </summary>
        public bool HasLocation { get; set; }

        /// <summary>
        /// The Country where the client computer was located when the session was recorded.  Derived from the IP address or Timezone, potentially fairly inaccurate
        /// </summary>
        public String Country { get; set; }

        /// <summary>
        /// The State where the client computer was located when the session was recorded.  Derived from the IP address or Timezone, potentially fairly inaccurate.  Only populated for some countries.
        /// The Garvatec Client interface does not use this value if it is the same as City.
        /// </summary>
        public String State { get; set; }

        /// <summary>
        /// The City where the client computer was located when the session was recorded.  Derived from the IP address or Timezone, potentially fairly inaccurate.  Only populated for some countries.
        /// </summary>
        public String City { get; set; }

        /// <summary>
        /// The Postal_Code where the client computer was located when the session was recorded.  Derived from the IP address or Timezone, potentially fairly inaccurate.  Only populated for some countries.
        /// </summary>
        public String Postal_Code { get; set; }

        /// <summary>
        /// The time zone offset of the client when the session was recorded, used to optimize offset calculations for the session.
        /// </summary>
        public Nullable<int> TimeZoneOffset { get; set; }

        #endregion

        /// <summary>
        /// The log events of this session that were analyzed by the high-performance method (and thus moved to Analysis).  Only complete record (NOT the similarity analysis record).
        /// </summary>
        public virtual ICollection<LogEvent> LogEvents { get; set; }

        /// <summary>
        /// The session detail that this analysis belongs to.
        /// </summary>
        public virtual SessionDetail SessionDetail { get; set; }

        #region Operating System

        /// <summary>
        /// The operating system family that this session ran under.  Will not have a value for sessions prior to version 2 (because we didn't track OS family) that haven't been re-analyzed.
        /// </summary>
        public String OsFamilyName { get; set; }

        /// <summary>
        /// The operating system edition that this session ran under.  Will not have a value for sessions prior to version 2 (because we didn't track OS family) that haven't been re-analyzed.
        /// </summary>
        public String OsEditionName { get; set; }

        /// <summary>
        /// The operating system service pack that this session ran under.  Will not have a value for sessions prior to version 2 (because we didn't track OS family) that haven't been re-analyzed.
        /// </summary>
        public String OsServicePack { get; set; }

        #endregion

        #region Client Repository Fragment Tracking

        /// <summary>
        /// The version number of the data backing for this session instance.  This is a simple auto-increment per data backing.
        /// </summary>
        public long LastFragmentVersion { get; set; }

        #endregion
    }
}
