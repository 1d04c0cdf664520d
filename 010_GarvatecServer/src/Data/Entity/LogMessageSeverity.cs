using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents the different severities that a Loupe message may have.
    /// </summary>
    public class LogMessageSeverity
    {
        private Analyst.Data.LogMessageSeverity m_Value;

        #region Computed Properties
        /// <summary>
        /// Provides a strongly-typed version of the name, as an enumeration
        /// </summary>
        public Analyst.Data.LogMessageSeverity Value
        {
            get
            {
                lock (this)
                {
                    // Zero means "not parsed yet". If the severity enum has a 0 member, it is
                    // parsed again on every read instead of being cached.
                    if (m_Value == 0)
                    {
                        // Name must match an enum member name, ignoring case, or Enum.Parse
                        // throws. This is one reason Name must not change after deployment.
                        m_Value = (Analyst.Data.LogMessageSeverity)Enum.Parse(typeof(Analyst.Data.LogMessageSeverity), Name, true);
                    }
                }

                return m_Value;
            }
        }
        #endregion

        #region Persisted Properties
        /// <summary>
        /// The unique identifier for this Loupe message severity
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The name of this severity, this is used when querying this severity from the underlying
        /// storage mechanism so it should not be changed once Loupe has been deployed
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The sequence in which this application severity should be displayed (least to most)
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// A descriptive caption for this severity
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// A description of this severity
        /// </summary>
        public string Description { get; set; }
        #endregion
    }
}
