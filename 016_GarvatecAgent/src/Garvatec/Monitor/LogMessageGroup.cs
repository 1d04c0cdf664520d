using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One level of a <see cref="LogMessageTree"/>: the messages whose dotted name starts with this group's full name.
    /// </summary>
    public class LogMessageGroup
    {
        private readonly List<LogMessageGroup> m_Groups = new List<LogMessageGroup>();
        private readonly Dictionary<string, LogMessageGroup> m_GroupsByName = new Dictionary<string, LogMessageGroup>();
        private LogMessageSeverity m_MaxSeverity = LogMessageSeverity.Verbose;
        private LogMessageSeverity m_MaxSeverityWithChildren = LogMessageSeverity.Verbose;

        /// <summary>
        /// Creates a group for one part of a dotted name.
        /// </summary>
        internal LogMessageGroup(string name, string fullName)
        {
            Name = name;
            FullName = fullName;
        }

        /// <summary>This group's part of the dotted name.</summary>
        public string Name { get; private set; }

        /// <summary>The dotted name up to and including this group.</summary>
        public string FullName { get; private set; }

        /// <summary>The groups one level below this one.</summary>
        public IList<LogMessageGroup> Groups
        {
            get { return m_Groups; }
        }

        /// <summary>True when no group lies below this one.</summary>
        public bool IsLeaf
        {
            get { return m_Groups.Count == 0; }
        }

        /// <summary>The severity of the most severe message named exactly by this group (Verbose when none).</summary>
        public LogMessageSeverity MaxSeverity
        {
            get { return m_MaxSeverity; }
        }

        /// <summary>The severity of the most severe message in this group or any group below it.</summary>
        public LogMessageSeverity MaxSeverityWithChildren
        {
            get { return m_MaxSeverityWithChildren; }
        }

        /// <summary>
        /// Finds or adds the group one level below with the name given.
        /// </summary>
        internal LogMessageGroup GetOrAddChild(string name)
        {
            LogMessageGroup child;
            if (m_GroupsByName.TryGetValue(name, out child) == false)
            {
                child = new LogMessageGroup(name, string.IsNullOrEmpty(FullName) ? name : FullName + "." + name);
                m_GroupsByName.Add(name, child);
                m_Groups.Add(child);
            }

            return child;
        }

        /// <summary>
        /// Notes a message named by this group (own) or by a group below it.
        /// </summary>
        internal void Include(LogMessageSeverity severity, bool own)
        {
            // A smaller value is more severe.
            if (own && severity < m_MaxSeverity)
            {
                m_MaxSeverity = severity;
            }

            if (severity < m_MaxSeverityWithChildren)
            {
                m_MaxSeverityWithChildren = severity;
            }
        }
    }
}
