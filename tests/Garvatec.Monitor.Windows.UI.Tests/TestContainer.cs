using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// Stands for the main window the views report to: it runs calls on the test's thread, creates the views
    /// it is given and keeps the last status shown. It is a control, as the nodes take the main window for one.
    /// </summary>
    internal sealed class TestContainer : Control, IRepositoryContainer
    {

        public string LastStatus { get; private set; }

        public IUIView LastView { get; private set; }

        public RepositoryUiCommands AvailableCommands { get; set; }

        public object UserPreferenceManager
        {
            get { return null; }
        }

        public new bool InvokeRequired
        {
            get { return false; }
        }

        public void ActivateView(IUIView view)
        {
        }

        public void DisplayView(IUIView view)
        {
            // As the main window does, the view is created, which loads it.
            LastView = view;
            Control control = view as Control;
            if (control != null)
            {
                control.CreateControl();
                Application.DoEvents();
            }
        }

        public void CloseView(IUIView view)
        {
            // As the main window does, a closed view is disposed.
            Control control = view as Control;
            if (control != null)
            {
                control.Dispose();
            }
        }

        public void QueueFinalization()
        {
        }

        public void DisplayStatus(TraceEventType severity, string message, bool useProgress = false, int progressValue = 0, int progressMaxValue = 0)
        {
            LastStatus = message;
        }

        public new IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // Queued to the test's own loop, as the main window queues a call made on its thread.
            if (!IsHandleCreated)
            {
                CreateHandle();
            }
            return base.BeginInvoke(method, args);
        }

        public new object EndInvoke(IAsyncResult result)
        {
            return base.EndInvoke(result);
        }

        public new object Invoke(Delegate method, object[] args)
        {
            return method.DynamicInvoke(args);
        }
    }
}
