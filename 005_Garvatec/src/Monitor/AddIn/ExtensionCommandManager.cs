using System;
using System.Collections.Generic;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A base class for all command management classes.
    /// </summary>
    public abstract class ExtensionCommandManager<T>
        where T : ExtensionCommand
    {
        /// <summary>
        /// Held for derived classes only; nothing in this base class calls into it.
        /// </summary>
        readonly AddInManager m_AddInManager;

        /// <summary>
        /// Set before OnInitialize runs, so initialization happens at most once even if
        /// OnInitialize throws.
        /// </summary>
        bool m_Initialized;
        /// <summary>
        /// Only true while OnInitialize is running; RegisterCommand rejects any call made while it
        /// is false.
        /// </summary>
        bool m_Initializing;

        /// <summary>
        /// Invoked when the command collection is first used by the client, meaning it can be populated.
        /// </summary>
        protected abstract void OnInitialize();

        readonly object m_Lock = new object();

        /// <summary>
        /// Every command by full name, case-insensitive; the same instance is also stored in
        /// exactly one group.
        /// </summary>
        readonly Dictionary<string, T> m_Commands = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Groups by full name, case-insensitive, so "Tools" and "tools" share one group.
        /// </summary>
        readonly Dictionary<string, ExtensionCommandGroup<T>> m_GroupedCommands = new Dictionary<string, ExtensionCommandGroup<T>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="addInManager"></param>
        protected ExtensionCommandManager(AddInManager addInManager)
        {
            // The "" group is added here before any command, so it is always present, even when no
            // command is ungrouped.
            m_AddInManager = addInManager;

            //always include a place for the ungrouped commands
            m_GroupedCommands.Add("", new ExtensionCommandGroup<T>(""));
        }

        /// <summary>
        /// All command groupings by name.  If there are ungrouped commands, they are first in the collection with name "".
        /// </summary>
        public Dictionary<string, ExtensionCommandGroup<T>> CommandGroups
        {
            get
            {
                // Reading this property runs OnInitialize on first use, which is how commands get
                // populated.
                EnsureInitialized();
                return m_GroupedCommands;
            }
        }

        /// <summary>
        /// All the commands registered by add-in controllers.
        /// </summary>
        /// <value>
        /// A collection of command instances that are bound to the add-in that registered them.
        /// </value>
        public Dictionary<string, T> Commands
        {
            get
            {
                EnsureInitialized();
                return m_Commands;
            }
        }

        /// <summary>
        /// True if any commands are registered.
        /// </summary>
        public bool HaveCommands
        {
            get
            {
                EnsureInitialized();
                return (m_Commands.Count > 0);
            }
        }

        /// <summary>
        /// The object used by this command manager for synchronization.
        /// </summary>
        protected object Lock
        {
            get { return m_Lock; }
        }


        /// <summary>
        /// The add-in manager associated with this command manager.
        /// </summary>
        protected AddInManager AddInManager
        {
            get { return m_AddInManager; }
        }

        /// <summary>
        /// Ensures that commands are only initialized on first use.
        /// </summary>
        protected void EnsureInitialized()
        {
            // The lock is held across OnInitialize; RegisterCommand takes the same lock again on
            // this thread, which works only because C# locks are reentrant.
            lock (m_Lock)
            {
                if (m_Initialized == false)
                {
                    // Flagged before the call, so an exception from OnInitialize leaves the
                    // manager initialized with whatever commands were registered so far, and it is
                    // not retried.
                    m_Initialized = true;

                    try
                    {
                        //track that we're initializing so that register commands is allowed to do its thing.
                        m_Initializing = true;
                        OnInitialize();
                    }
                    finally
                    {
                        m_Initializing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Registers a command, making it available for processing.
        /// </summary>
        /// <param name="newCommand">The wrapper class that hosts this command in the framework</param>
        protected void RegisterCommand(T newCommand)
        {
            // Called only from within OnInitialize on the initializing thread; a call from
            // elsewhere throws InvalidOperationException.
            if (newCommand == null)
                throw new ArgumentNullException("newCommand");

            ExtensionCommandGroup<T> group;

            lock (Lock)
            {
                if (m_Initializing == false)
                    throw new InvalidOperationException("No new commands can be registered because the controller has completed initialization.  All commands should be registered during RegisterCommands.");

                // The duplicate check uses FullName, while the message reports the short Name.
                if (m_Commands.ContainsKey(newCommand.FullName))
                    throw new InvalidOperationException("There is already a command registered with the name " + newCommand.Name);

                //add to our global collection
                m_Commands.Add(newCommand.FullName, newCommand);

                //and now to the appropriate command group.
                if (m_GroupedCommands.TryGetValue(newCommand.GroupFullName, out group) == false)
                {
                    // A group is created lazily on the first command naming it, so groups never
                    // exist empty except the "" group.
                    group = new ExtensionCommandGroup<T>(newCommand.GroupFullName);
                    m_GroupedCommands.Add(group.GroupFullName, group);
                }

                group.Commands.Add(newCommand.FullName, newCommand);
            }
        }
    }
}
