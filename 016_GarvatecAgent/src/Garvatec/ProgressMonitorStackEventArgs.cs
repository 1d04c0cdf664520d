using System;

namespace Garvatec
{
    /// <summary>
    /// The progress a monitor stack reports: the status and how many of how many steps are done.
    /// </summary>
    public class ProgressMonitorStackEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the report.
        /// </summary>
        public ProgressMonitorStackEventArgs(string statusMessage, int completedSteps, int maximumSteps)
        {
            StatusMessage = statusMessage;
            CompletedSteps = completedSteps;
            MaximumSteps = maximumSteps;
        }

        /// <summary>
        /// The status shown to the user.
        /// </summary>
        public string StatusMessage { get; private set; }

        /// <summary>
        /// The number of steps done.
        /// </summary>
        public int CompletedSteps { get; private set; }

        /// <summary>
        /// The number of steps in all; 0 when unknown.
        /// </summary>
        public int MaximumSteps { get; private set; }
    }
}
