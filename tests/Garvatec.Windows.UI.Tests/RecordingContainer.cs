/*
 * Stands in for the view host in tree-view tests. It keeps lists of the views it was asked to
 * display or activate and of the statuses it was given, so assertions can read them afterwards.
 * Invoke runs delegates in place, and the asynchronous invoke pair throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Garvatec.Windows.UI.Tests
{
    /// <summary>A view container that records the views it is asked to show and the statuses it is given.</summary>
    internal class RecordingContainer : IUIContainer
    {
        /// <summary>
        /// Views are appended in call order, so assertions can check both which views were shown
        /// and in what sequence.
        /// </summary>
        public readonly List<IUIView> Displayed = new List<IUIView>();
        public readonly List<IUIView> Activated = new List<IUIView>();
        /// <summary>
        /// Each entry holds severity, message, progress value and progress maximum; the useProgress
        /// flag is not kept.
        /// </summary>
        public readonly List<Tuple<TraceEventType, string, int, int>> Statuses = new List<Tuple<TraceEventType, string, int, int>>();

        /// <summary>
        /// Reporting false tells callers they may act directly on the current thread instead of
        /// marshalling through Invoke.
        /// </summary>
        public bool InvokeRequired
        {
            get { return false; }
        }

        public object UserPreferenceManager
        {
            get { return null; }
        }

        public void ActivateView(IUIView view)
        {
            Activated.Add(view);
        }

        public void DisplayView(IUIView view)
        {
            Displayed.Add(view);
        }

        public void CloseView(IUIView view)
        {
        }

        public void QueueFinalization()
        {
        }

        public void DisplayStatus(TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue)
        {
            // The lock serializes concurrent Add calls on the list.
            lock (Statuses)
            {
                Statuses.Add(Tuple.Create(severity, message, progressValue, progressMaxValue));
            }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // Any attempt to marshal asynchronously throws here, so such a call surfaces as an
            // exception.
            throw new NotSupportedException();
        }

        public object EndInvoke(IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        public object Invoke(Delegate method, object[] args)
        {
            // Runs the delegate synchronously on the caller's thread, matching InvokeRequired
            // being false.
            return method.DynamicInvoke(args);
        }
    }
}
