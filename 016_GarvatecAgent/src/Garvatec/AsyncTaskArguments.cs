using System;

namespace Garvatec
{
    /// <summary>
    /// What an asynchronous task is given: its title, the state it works on, the progress monitors it reports to, and
    /// the place it leaves its result.
    /// </summary>
    public class AsyncTaskArguments : IDisposable
    {
        /// <summary>
        /// Creates the arguments of a task.
        /// </summary>
        /// <param name="title">The title shown while the task runs.</param>
        /// <param name="state">The object the task works on (may be null).</param>
        public AsyncTaskArguments(string title, object state)
        {
            Title = title;
            State = state;
            ProgressMonitors = new ProgressMonitorStack(title);
        }

        /// <summary>
        /// The title shown while the task runs.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// The object the task works on.
        /// </summary>
        public object State { get; private set; }

        /// <summary>
        /// The progress monitors the task reports to.
        /// </summary>
        public ProgressMonitorStack ProgressMonitors { get; private set; }

        /// <summary>
        /// The result the task leaves; null until it sets one.
        /// </summary>
        public AsyncTaskResultEventArgs TaskResult { get; set; }

        /// <summary>
        /// Releases the progress monitors.
        /// </summary>
        public void Dispose()
        {
            ProgressMonitors.Dispose();
        }
    }
}
