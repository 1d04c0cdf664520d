using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// An error as a kind: the messages of a session that are the same error as a given message,
    /// and a fingerprint that names that error the same way in every session.
    /// </summary>
    public class ErrorInfo
    {
        private readonly List<ILogMessage> m_Messages = new List<ILogMessage>();

        /// <summary>
        /// Gathers the messages of the message's session that are the same error, the message itself first.
        /// </summary>
        public ErrorInfo(ILogMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            Fingerprint = GetFingerprint(message);
            m_Messages.Add(message);
            if (message.Session == null)
            {
                return;
            }

            foreach (ILogMessage other in message.Session.Messages)
            {
                if (other.Id != message.Id && GetFingerprint(other) == Fingerprint)
                {
                    m_Messages.Add(other);
                }
            }
        }

        /// <summary>The occurrences of the error in the session, the given message first.</summary>
        public IList<ILogMessage> Messages
        {
            get { return m_Messages; }
        }

        /// <summary>
        /// A text that is the same for the same error in any session: a hash of the message's severity,
        /// category, origin, caption and exception type, none of which change between occurrences.
        /// </summary>
        public string Fingerprint { get; private set; }

        private static string GetFingerprint(ILogMessage message)
        {
            string exceptionType = message.Exception == null ? string.Empty : message.Exception.TypeName;
            string key = string.Join("|", message.Severity.ToString(), message.CategoryName, message.ClassName, message.MethodName, message.Caption, exceptionType);
            using (SHA1 hash = SHA1.Create())
            {
                byte[] digest = hash.ComputeHash(Encoding.UTF8.GetBytes(key));
                StringBuilder text = new StringBuilder(digest.Length * 2);
                foreach (byte value in digest)
                {
                    text.Append(value.ToString("x2"));
                }

                return text.ToString();
            }
        }
    }
}
