using System;
using System.Collections.Generic;

namespace Garvatec.Monitor
{
    /// <summary>
    /// What users add to a log message while they review it: markers and comments.
    /// </summary>
    public class LogMessageExtension
    {
        private readonly Dictionary<Guid, DataMarker> m_Markers = new Dictionary<Guid, DataMarker>();
        private readonly CommentCollection m_Comments = new CommentCollection();

        /// <summary>The markers placed on the message, by the id of their marker, so each marker is placed once.</summary>
        public Dictionary<Guid, DataMarker> Markers
        {
            get { return m_Markers; }
        }

        /// <summary>The comments added to the message.</summary>
        public CommentCollection Comments
        {
            get { return m_Comments; }
        }
    }
}
