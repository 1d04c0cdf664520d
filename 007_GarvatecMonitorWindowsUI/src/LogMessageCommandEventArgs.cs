using System;

using Garvatec.Monitor.AddIn;

namespace Garvatec.Monitor.Windows.UI
{
    #region LogMessageCommandEventArgs

    /// <summary>
    /// Event Arguments for LogMessageCommand events
    /// </summary>
    public class LogMessageCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Only code in this assembly can create these arguments; subscribers receive them and
        /// cannot build their own.
        /// </summary>
        internal LogMessageCommandEventArgs(LogMessageCommand command)
        {
            Command = command;
        }

        /// <summary>
        /// The log message command we're referring to
        /// </summary>
        public LogMessageCommand Command { get; private set; }
    }

    #endregion
}
