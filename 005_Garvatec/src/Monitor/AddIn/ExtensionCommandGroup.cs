using System;
using System.Collections.Generic;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A named group of commands for use in composite user interface elements.
    /// </summary>
    public class ExtensionCommandGroup<T>
        where T : ExtensionCommand
    {
        /// <summary>
        /// Fully qualified group name; the manager keys its group table by this value, with "" for
        /// ungrouped commands.
        /// </summary>
        readonly string m_Name;

        readonly object m_Lock = new object();

        /// <summary>
        /// Keyed by command full name, case-insensitively, so two names differing only in case
        /// collide and the second Add throws.
        /// </summary>
        readonly Dictionary<string, T> m_Commands = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Creates a new instance of the ExtensionCommandGroup class.
        /// </summary>
        /// <param name="name">The fully qualified name of the command group.</param>
        public ExtensionCommandGroup(string name)
        {
            m_Name = name;
        }

        /// <summary>
        /// All the commands for this group, by their fully qualified name.
        /// </summary>
        public Dictionary<string, T> Commands
        {
            // The dictionary itself is handed out, not a copy, and callers that read or add
            // through it do so outside m_Lock.
            get { return m_Commands; }
        }

        /// <summary>
        /// True if this command group has any commands registered with it, whether or not they are enabled.
        /// </summary>
        public bool HaveCommands
        {
            get
            {
                lock (m_Lock)
                {
                    return (m_Commands.Count > 0);
                }
            }
        }

        /// <summary>
        /// True if this command group has any registered and enabled commands.
        /// </summary>
        public bool HaveEnabledCommands
        {
            get
            {
                lock (m_Lock)
                {
                    // Stops at the first enabled command, so an empty group and a group with only
                    // disabled commands both give false.
                    foreach (T command in m_Commands.Values)
                    {
                        if (command.Enabled)
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// The fully qualified name of this command grouping.
        /// </summary>
        public string GroupFullName
        {
            get { return m_Name; }
        }
    }
}
