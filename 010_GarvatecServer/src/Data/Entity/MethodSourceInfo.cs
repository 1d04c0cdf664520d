using System.Collections.Generic;
using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents a the source method and file that triggers a log event.
    /// </summary>
    public class MethodSourceInfo
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public MethodSourceInfo()
        {
            // Starts empty so that events can be linked before this source record is saved.
            LogEvent = new HashSet<LogEvent>();
        }

        /// <summary>
        /// Loupe-assigned unique identifier for this source information collection
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The fully-qualified name of the class in which an event was generated
        /// </summary>
        public string Class { get; set; }
        /// <summary>
        /// The method (or property) in which an event was generated.
        /// </summary>
        public string Method { get; set; }
        /// <summary>
        /// The code file that contained the method that generated an event
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// The specific line number in a code file at which an event was generated.
        /// </summary>
        public int? LineNumber { get; set; }

        #region Relationships
        /// <summary>
        /// Associated log messages 
        /// </summary>
        public virtual ICollection<LogEvent> LogEvent { get; set; }
        #endregion
    }
}
