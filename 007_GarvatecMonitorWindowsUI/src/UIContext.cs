using System;
using Garvatec.Monitor.AddIn;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Provides user interface context for the monitoring application
    /// </summary>
    public static class UIContext
    {
        #region Private Fields

        /// <summary>
        /// Declared but never taken by any method shown, so SetAddInManager does not serialize
        /// competing callers.
        /// </summary>
        private static readonly Object g_Lock = new Object();

        private static AddInManager g_AddInManager;

        #endregion

        #region Public Events

        /// <summary>
        /// Fired when a UI control is requesting that some other control (outside of the control's bounds) display a session.
        /// Typically this is requested when a user double clicks on a session file name.
        /// </summary>
        public static event DisplaySessionEventHandler DisplaySession;

        /// <summary>
        /// Fired when a UI control is requesting that the main user interface change the core configuration (such as data source
        /// or module).
        /// </summary>
        public static event EditConfigurationEventHandler EditConfiguration;

        #endregion
        #region Public Methods

        /// <summary>
        /// Sets the add-in manager to be used for the UI.  This is usually required to be called before initializing the UI.
        /// </summary>
        /// <param name="manager"></param>
        public static void SetAddInManager(AddInManager manager)
        {
            // Only one add-in manager is allowed for each process. A second call throws instead of
            // replacing the first, so its events are never hooked twice. Passing null gets past
            // this check but fails when the events are hooked.
            if (g_AddInManager != null)
            {
                throw new InvalidOperationException("There is already an addin manager set for this process");
            }

            g_AddInManager = manager;
            // These handlers are never removed, so the manager keeps relaying to the static events
            // for the life of the process.
            g_AddInManager.DisplaySession += AddInManager_DisplaySession;
            g_AddInManager.EditConfiguration += AddInManager_EditConfiguration;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The current add-in manager in use on the system
        /// </summary>
        public static AddInManager AddInManager
        {
            get { return g_AddInManager; }
        }

        #endregion

        #region Private Methods

        private static void AddInManager_DisplaySession(object sender, DisplaySessionEventArgs e)
        {
            // Copying the delegate before the null check avoids a race if the last subscriber is
            // removed between the check and the call.
            DisplaySessionEventHandler handler = DisplaySession;

            if (handler != null)
                handler(sender, e);
        }

        private static void AddInManager_EditConfiguration(object sender, EditConfigurationEventArgs e)
        {
            EditConfigurationEventHandler handler = EditConfiguration;

            if (handler != null)
                handler(sender, e);
        }

        #endregion
    }
}
