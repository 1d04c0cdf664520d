using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Lookup row whose Name must match a member of the Server.Data.SessionEventAction enum,
    /// ignoring case.
    /// </summary>
    public class SessionEventAction
    {
        private Server.Data.SessionEventAction m_Value;

        public Server.Data.SessionEventAction Value
        {
            get
            {
                // The value is parsed once and cached. The zero value (None) marks "not parsed yet".
                // Enum.Parse throws if Name matches no member.
                lock (this)
                {
                    if (m_Value == Server.Data.SessionEventAction.None)
                        m_Value = (Server.Data.SessionEventAction)Enum.Parse(typeof(Server.Data.SessionEventAction), this.Name, true);
                }

                return m_Value;
            }
        }

        public System.Guid Id { get; set; }
        public string Name { get; set; }
        public int Sequence { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
    }
}
