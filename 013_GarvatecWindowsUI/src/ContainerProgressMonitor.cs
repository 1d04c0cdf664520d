/*
 * Runs a WaitCallback on the thread pool and relays its progress to an IUIContainer's status
 * display. Execute subscribes to the argument's ProgressMonitorStack events, shows the stack's
 * title and queues AsyncTaskExec. On the pool thread, AsyncTaskExec runs the callback, maps the
 * outcome to a TraceEventType severity for a final status, raises TaskComplete, then disposes the
 * instance. Disposing unhooks the monitor events and releases the container, after which
 * UpdateProgress ignores further calls.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Garvatec;
using Trace = System.Diagnostics.Trace;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Used to monitor and report progress from asynchronous tasks
    /// </summary>
    public class ContainerProgressMonitor : IDisposable
    {
        private IUIContainer m_Container;
        /// <summary>
        /// Kept so Dispose can unsubscribe from the same stack instance that Execute subscribed to.
        /// </summary>
        private ProgressMonitorStack m_ProgressMonitors;
        private bool m_Disposed;

        /// <summary>
        /// Indicates that an asynchronous task has been completed.
        /// </summary>
        public event AsyncTaskResultEventHandler TaskComplete;

        /// <summary/>
        public ContainerProgressMonitor(IUIContainer container)
        {
            m_Container = container;
        }

        /// <summary>
        /// Execute a WaitCallback callback asynchronously
        /// </summary>
        public bool Execute(WaitCallback callBack, AsyncTaskArguments arguments)
        {
            // Handlers are attached before the work item is queued, so progress the callback
            // reports from its first step reaches the container.
            m_ProgressMonitors = arguments.ProgressMonitors;
            m_ProgressMonitors.Completed += Monitors_Completed;
            m_ProgressMonitors.Updated += Monitors_Updated;
            // With maximumSteps 0 the container is told not to show a step count, so only the
            // title appears.
            UpdateProgress(TraceEventType.Verbose, m_ProgressMonitors.Title, 0, 0);

            // AsyncTaskExec unpacks this array by position: index 0 as the callback, index 1 as
            // the arguments.
            object[] executionData = new object[] {callBack, arguments};
            ThreadPool.QueueUserWorkItem(AsyncTaskExec, executionData);

            return false; //don't cancel this job yet
        }

        /// <summary>
        /// Perform cleanup actions when finished running
        /// </summary>
        /// <remarks>
        /// Implemented as Disposable because the task runs async and will likely still end
        /// after we've finished this execution.
        /// </remarks>
        public void Dispose()
        {
            // AsyncTaskExec calls Dispose from its finally block, so a second call must return
            // without touching the cleared state.
            if (m_Disposed)
                return;
            
            m_Disposed = true;
            m_ProgressMonitors.Completed -= Monitors_Completed;
            m_ProgressMonitors.Updated -= Monitors_Updated;
            m_Container = null;
        }

        /// <summary>
        /// invokes the TaskComplete event
        /// </summary>
        protected virtual void OnTaskComplete(AsyncTaskResultEventArgs args)
        {
            // Copying to a local keeps the null check and the invocation on the same delegate,
            // even if a handler is removed in between.
            AsyncTaskResultEventHandler handler = TaskComplete;
            if (handler != null)
                handler(this, args);
        }

        private void AsyncTaskExec(object stateInfo)
        {
            AsyncTaskResultEventArgs resultArgs = null;

            try
            {
                // A failed cast here skips the inner catch and lands in the outer catch, which
                // reports "Background task failed".
                object[] executionData = (object[]) stateInfo;
                WaitCallback callBack = (WaitCallback) executionData[0];
                AsyncTaskArguments arguments = (AsyncTaskArguments) executionData[1];

                // Returning here still runs the finally block, which raises TaskComplete with an
                // Error result because resultArgs is still null.
                if ((callBack == null) || (arguments == null))
                {
                    Trace.TraceError("Unable to execute progress dialog task because one of the arguments is null");
                    return;
                }

                try
                {
                    //Run the task
                    callBack(arguments);
                    // With no TaskResult the status is cleared with no bar. resultArgs stays null,
                    // so the finally block reports Error.
                    if (arguments.TaskResult == null)
                    {
                        UpdateProgress(TraceEventType.Verbose, null, 0, 0);
                    }
                    else
                    {
                        //we can enable ProgressDialog.Task to set a resultArgs.
                        resultArgs = arguments.TaskResult;
                        TraceEventType severity;
                        // Severity depends only on the result kind. For example, Retry gives
                        // Information and the status shows 1 of 1 steps with the result's message.
                        switch (resultArgs.Result)
                        {
                            case AsyncTaskResult.Error:
                                severity = TraceEventType.Error;
                                break;
                            case AsyncTaskResult.NoOperation:
                            case AsyncTaskResult.Cancelled:
                            case AsyncTaskResult.Failure:
                                severity = TraceEventType.Warning;
                                break;
                            case AsyncTaskResult.Retry:
                                severity = TraceEventType.Information;
                                break;
                            case AsyncTaskResult.Success:
                                severity = TraceEventType.Verbose;
                                break;
                            default:
                                // This exception is caught by the inner catch below and becomes an
                                // Error result like any task exception.
                                throw new ArgumentOutOfRangeException();
                        }
                        UpdateProgress(severity, resultArgs.Message, 1, 1);
                    }
                }
                catch (Exception taskException)
                {
                    // The exception is kept on the result args so TaskComplete handlers can
                    // inspect it, not just the formatted message.
                    resultArgs = new AsyncTaskResultEventArgs(AsyncTaskResult.Error,
                                                              String.Format("User task '{0}' threw exception {1}",
                                                                            arguments.Title, taskException),
                                                              taskException);
                    Trace.TraceError("User task '{0}' threw exception {1}", arguments.Title, taskException);
                    //In progress frame, show error image
                    UpdateProgress(TraceEventType.Error, "Failed to " + arguments.Title, 0, 0);
                }
            }
            catch (Exception taskThreadException)
            {
                //Don't display a message, just trace it out, since this handler is basically a last-ditch
                //effort to keep the process going without crashing the whole dialog.
                resultArgs = new AsyncTaskResultEventArgs(AsyncTaskResult.Error,
                                                          String.Format("User task threw exception {0}",
                                                                        taskThreadException), taskThreadException);
                Trace.TraceError("User task threw exception {0}", taskThreadException);
                UpdateProgress(TraceEventType.Error, "Background task failed", 0, 0);
            }
            finally
            {
                // Every path, including early return and both catches, raises TaskComplete exactly
                // once and then disposes.
                if (resultArgs == null)
                {
                    resultArgs = new AsyncTaskResultEventArgs(AsyncTaskResult.Error, null);
                }
                OnTaskComplete(resultArgs);

                // Disposal follows the event, so monitor updates arriving afterwards no longer
                // reach the container.
                Dispose();
            }
        }

        private void UpdateProgress(TraceEventType severity, string message, int completedSteps, int maximumSteps)
        {
            // Dispose sets m_Container to null, so this check must come before the container is
            // used.
            if(m_Disposed)
                return;
            // The third argument is true only when maximumSteps is positive; 0/0 hides the step
            // count.
            m_Container.DisplayStatus(severity, message, maximumSteps > 0, completedSteps, maximumSteps);
        }

        /// <summary>
        /// Completed and Updated both forward the monitor stack's message and step counts at
        /// Verbose severity.
        /// </summary>
        private void Monitors_Completed(object sender, ProgressMonitorStackEventArgs e)
        {
            UpdateProgress(TraceEventType.Verbose, e.StatusMessage, e.CompletedSteps, e.MaximumSteps);
        }

        private void Monitors_Updated(object sender, ProgressMonitorStackEventArgs e)
        {
            UpdateProgress(TraceEventType.Verbose, e.StatusMessage, e.CompletedSteps, e.MaximumSteps);
        }

    }
}
