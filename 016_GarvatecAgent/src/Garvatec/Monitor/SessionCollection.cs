using System;
using System.Collections.Generic;
using System.IO;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Sessions read from streams: the files of one session added here join into one <see cref="Session"/>.
    /// </summary>
    public class SessionCollection
    {
        private readonly Dictionary<Guid, Session> m_Sessions = new Dictionary<Guid, Session>();

        /// <summary>
        /// Adds a session file and returns the session it belongs to, with the file added to any
        /// files of that session added before.
        /// </summary>
        /// <param name="stream">The stream holding the session file, from its position.</param>
        /// <param name="ownsStream">True to let the session close the stream once it has read it.</param>
        /// <exception cref="InvalidDataException">The stream holds no session file.</exception>
        public Session Add(Stream stream, bool ownsStream)
        {
            GLFReader reader = new GLFReader(stream);
            if (reader.IsSessionStream == false)
            {
                if (ownsStream)
                {
                    stream.Dispose();
                }

                throw new InvalidDataException("The stream does not hold a session file.");
            }

            Session session;
            if (m_Sessions.TryGetValue(reader.SessionHeader.Id, out session) == false)
            {
                session = new Session(reader.SessionHeader);
                m_Sessions.Add(session.Id, session);
            }

            session.AddStream(reader, ownsStream);
            return session;
        }
    }
}
