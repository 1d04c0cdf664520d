using System;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The messages of a session grouped by a dotted name (their category or their class), one
    /// level per part of the name.
    /// </summary>
    public class LogMessageTree
    {
        private readonly LogMessageGroup m_Root;

        /// <summary>
        /// Builds the tree of the messages given, named by the selector.
        /// </summary>
        internal LogMessageTree(string caption, IEnumerable<LogMessage> messages, Func<LogMessage, string> nameSelector)
        {
            Caption = caption;
            m_Root = new LogMessageGroup(caption, string.Empty);
            foreach (LogMessage message in messages)
            {
                string name = nameSelector(message);
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                LogMessageGroup group = m_Root;
                string[] parts = name.Split('.');
                for (int index = 0; index < parts.Length; index++)
                {
                    group.Include(message.Severity, false);
                    group = group.GetOrAddChild(parts[index]);
                }

                group.Include(message.Severity, true);
            }
        }

        /// <summary>The name of the tree (what it groups by).</summary>
        public string Name
        {
            get { return m_Root.Name; }
        }

        /// <summary>A caption for the tree.</summary>
        public string Caption { get; private set; }

        /// <summary>The groups at the top level.</summary>
        public IList<LogMessageGroup> Groups
        {
            get { return m_Root.Groups; }
        }

        /// <summary>The severity of the most severe message in the tree (Verbose when none).</summary>
        public LogMessageSeverity MaxSeverity
        {
            get { return m_Root.MaxSeverityWithChildren; }
        }
    }
}
