using System;
using System.ComponentModel;
using Garvatec.Monitor;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// A session that is streaming to the Hub right now, as a live sessions client sees it.
    /// </summary>
    public class LiveSession : INotifyPropertyChanged
    {
        private SessionHeader m_SessionHeader;

        /// <summary>
        /// Raised when the Hub reports a newer header for the session.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Create a live session from the header the Hub reported.
        /// </summary>
        internal LiveSession(SessionHeader sessionHeader)
        {
            if (sessionHeader == null)
            {
                throw new ArgumentNullException("sessionHeader");
            }

            m_SessionHeader = sessionHeader;
        }

        /// <summary>
        /// The session id.
        /// </summary>
        public Guid Id
        {
            get { return m_SessionHeader.Id; }
        }

        /// <summary>
        /// The latest header the Hub reported for the session.
        /// </summary>
        public SessionHeader SessionHeader
        {
            get { return m_SessionHeader; }
        }

        /// <summary>
        /// Take a newer header for the session.
        /// </summary>
        internal void Update(SessionHeader sessionHeader)
        {
            m_SessionHeader = sessionHeader;

            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("SessionHeader"));
            }
        }
    }
}
