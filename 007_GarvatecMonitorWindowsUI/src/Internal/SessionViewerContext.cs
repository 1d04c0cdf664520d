using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using Janus.Windows.UI.CommandBars;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  /// <summary>
  /// A special context for viewing a specific session as its own document-level view
  /// </summary>
  internal class SessionViewerContext : IUIView
  {
    private const string LogCategory = "Garvatec.User Interface.Session Viewer";

    //based on constructor options
    private readonly object m_Lock = new object();
    private readonly IUIContainer m_Container;
    private Thread m_UIThread;
    private Form m_SessionViewer;
    private Session m_Session; //filled in when we load
    private IAnalystRepository m_Repository;
    private readonly RepositoryAddInManager m_AddInManager;
    private readonly Guid m_SessionId;
    private readonly bool m_FullScreen;
    private SessionAddInManager m_SessionAddInManager;
    private object m_State;

    /// <summary>
    /// Raised when the view has closed
    /// </summary>
    public event EventHandler ViewClosed;

    /// <summary>
    /// Raised when the view is closing
    /// </summary>
    public event FormClosingEventHandler ViewClosing;

    /// <summary>
    /// Initializes a new instance of the SessionViewerContext class
    /// </summary>
    public SessionViewerContext(IUIContainer container, IAnalystRepository repository, RepositoryAddInManager addInManager, Guid sessionId, bool fullScreen, object state)
    {
      m_Container = container;
      m_Repository = repository; //we don't wrap it here because it can be null and we wouldn't know it.
      m_AddInManager = addInManager;
      m_SessionId = sessionId;
      m_FullScreen = fullScreen;
      m_State = state;

      //Show the user we're busy
      m_Container.DisplayStatus(TraceEventType.Verbose, "Displaying Session...", true, 0, 1);
      StartUIThread();
    }

    /// <summary>
    /// The text string description of the current state of this data view or null 
    /// if it doesn't support a caption.
    /// </summary>
    public string Text
    {
      get
      {
        if (m_SessionViewer != null)
        {
          return m_SessionViewer.Text;
        }

        // This placeholder is shown until the UI thread has created the window.
        return "Session"; //show something it hasn't spawned yet
      }
    }

    /// <summary>
    /// Reloads from the IAnalystRepository the most current data and refreshes the view with the latest data.
    /// </summary>
    public void RefreshData()
    {
    }

    /// <summary>
    /// Closes this view and notifies the owning container of the same
    /// </summary>
    /// <param name="closeReason">The reason the form should close (matches the .NET argument)</param>
    /// <returns>False if the form, (or other WinForm component) vetoed the Close.</returns>
    public bool Close(CloseReason closeReason)
    {
      if (m_SessionViewer != null)
      {
        // Close may be called from another thread, so it is marshalled onto the viewer's own UI
        // thread.
        if (m_SessionViewer.InvokeRequired)
        {
          m_SessionViewer.Invoke((MethodInvoker)delegate { m_SessionViewer.Close(); });
        }
        else
        {
          m_SessionViewer.Close();
        }
      }

      // The return value does not reflect whether the form actually closed. Closing is reported
      // through the ViewClosing and ViewClosed events.
      return true; //always allow it to close
    }

    /// <summary>
    /// Get the command manage for this viewer if any.
    /// </summary>
    public UICommandManager CommandManager
    {
      get { return null; }
    }

    #region Event Handlers

    /// <summary>
    /// Raises the ViewClosed event
    /// </summary>
    /// <param name="e"></param>
    protected void OnViewClosed(EventArgs e)
    {
      if (ViewClosed != null)
      {
        ViewClosed(this, e);
      }
    }

    /// <summary>
    /// Raises the ViewClosing event
    /// </summary>
    /// <param name="e"></param>
    protected void OnViewClosing(FormClosingEventArgs e)
    {
      if (ViewClosing != null)
      {
        ViewClosing(this, e);
      }
    }

    #endregion

    #region UI Thread Methods and Properties

    /// <summary>
    /// Spawns off the UI thread and sets it into motion
    /// </summary>
    private void StartUIThread()
    {
      // Mono's X11 forms share one display connection among the threads' message loops, so there the
      // window is shown by the main window's loop once the node has attached to this view's events.
      if (Type.GetType("Mono.Runtime") != null)
      {
        m_Container.BeginInvoke(new Action<object>(UIThreadMain), new object[] { null });
        return;
      }

      //start this in a background thread since we don't want to hang the view we're conceptually launching it from
      m_UIThread = new Thread(UIThreadMain);
      // WinForms controls, including the COM-based ones, need a single-threaded apartment, so this
      // has to be set before Start.
      m_UIThread.SetApartmentState(ApartmentState.STA); //Must be STA to display well in WinForms (otherwise looks totally $!#$#'d up)
      m_UIThread.Name = "User Interface Session"; //just so it has a good identity for the debugger
      // A foreground thread keeps the process alive until the session window closes and this
      // method returns, so the container's cleanup runs before shutdown.
      m_UIThread.IsBackground = false; //We want this explicitly in the foreground, otherwise our threading rules in the UI container cause Enumerator problems if the process terminates quickly.

      m_UIThread.Start();
    }

    /// <summary>
    /// The main method for the UI thread that is displaying quickview information.
    /// Run only on the UI thread.
    /// </summary>
    /// <param name="state">The path to the session the user requested us to load.</param>
    private void UIThreadMain(object state)
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      Monitor.Log.RegisterUIThread();

      //Hold the repository open just as long as we're viewing this session
      BatchOperation repositoryBatch = m_Repository.BatchStart();

      // The order of this array is a contract: AsyncSessionLoad reads it back by index as
      // repository, add-in manager, session id, state. Change both together.
      AsyncTaskArguments arguments = new AsyncTaskArguments("Load Session", new[] { m_Repository, m_AddInManager, m_SessionId, m_State });

      //first we have to load everything so we can build the node tree, which requires
      //that the document that will be displayed is completely ready to go.
      //Not on the server, Is internal, Can't be run in blocking mode (the mode we require so we don't crash when closing the app)
      if (m_Container == null) //neither constructor impacts our ability to use this, but the async task mechanism needs it.
      {
        // This runs the load through a modal progress dialog on this thread, since there is no
        // container to report progress to.
        using (UIProgressDialog progressDialog = new UIProgressDialog())
        {
          progressDialog.Execute(AsyncSessionLoad, arguments, true);
        }
      }
      else
      {
        // With a container, the load runs synchronously on this UI thread and its progress is
        // forwarded to the host's status display instead of a dialog.
        arguments.ProgressMonitors.Updated += ProgressMonitors_Updated;
        arguments.ProgressMonitors.Completed += ProgressMonitors_Completed;
        AsyncSessionLoad(arguments);
      }

      //By taking a direct dependency on the AsyncTaskArguments we disassociate this file from
      //the UI implementation. By using it, it saves us from writing our own thread pool that
      //we'd have to share across all the views. 
      if (m_Session == null)
      {
        // Unsubscribe before the final status is shown so no late progress event overwrites it.
        arguments.ProgressMonitors.Updated -= ProgressMonitors_Updated;
        arguments.ProgressMonitors.Completed -= ProgressMonitors_Completed;

        if (repositoryBatch != null)
        {
          repositoryBatch.Dispose();
        }

        AsyncTaskResultEventArgs result = arguments.TaskResult;
        // No result means the load stopped without recording an outcome, such as on cancel or
        // abort, so the busy indicator is just cleared.
        if (result == null)
        {
          m_Container.DisplayStatus(TraceEventType.Verbose, null); //stop showing this user it's busy
        }
        else
        {
          TraceEventType eventType;
          // Anything other than Failed or Warning is shown as Verbose.
          switch (result.Result)
          {
            case AsyncTaskResult.Failed:
              eventType = TraceEventType.Error;
              break;
            case AsyncTaskResult.Succeeded:
              eventType = TraceEventType.Verbose;
              break;
            case AsyncTaskResult.Warning:
              eventType = TraceEventType.Warning;
              break;
            default:
              eventType = TraceEventType.Verbose;
              break;
          }
          m_Container.DisplayStatus(eventType, result.Message);
        }

        // Closing and closed are still raised even though no window was created, so the container
        // can release this view the same way as after a normal close.
        OnViewClosing(new FormClosingEventArgs(CloseReason.FormOwnerClosing, false));
        OnViewClosed(EventArgs.Empty);
        return; //no quickview to display
      }

      //but the important internal pieces of the quickview itself are all lazy initialized so we can
      //get it rendered in the UI quickly and it just fills in the bits it needs as it goes.
      if (!m_FullScreen)
      {
        // The windowed view gets the repository, add-in manager and state. The full-screen view
        // only needs the session.
        m_SessionViewer = new UISessionView(m_Repository, m_Session, m_SessionAddInManager, m_State);
      }
      else
      {
        m_SessionViewer = new UISessionFullScreenView(m_Session);
      }

      // The batch opened at the top of this method stays open until the window is first shown.
      // Progress forwarding stops at the same point.
      m_SessionViewer.Shown += delegate
      {
        arguments.ProgressMonitors.Updated -= ProgressMonitors_Updated;
        arguments.ProgressMonitors.Completed -= ProgressMonitors_Completed;

        m_Container.DisplayStatus(TraceEventType.Verbose, null); //stop showing this user it's busy

        if (repositoryBatch != null)
        {
          repositoryBatch.Dispose();
        }
      };
      // Form events are relayed as view events, so they are raised on this UI thread, not the
      // thread that created the context.
      m_SessionViewer.FormClosing += delegate(object sender, FormClosingEventArgs args)
      {
        OnViewClosing(args);
      };
      m_SessionViewer.FormClosed += delegate
      {
        OnViewClosed(EventArgs.Empty);
      };

      //now that we're all setup, start the actual UI
      if (m_UIThread == null)
      {
        // Shown in the main window's loop: the clean-up below runs when the window has closed.
        m_SessionViewer.FormClosed += delegate
        {
          m_SessionViewer = null;
          m_Container.QueueFinalization();
        };
        m_SessionViewer.Show();
        return;
      }

      Application.Run(m_SessionViewer);

      //remove the window we're holding since it no longer exists
      m_SessionViewer = null;

      // This runs only after the message loop has ended, so the container finalizes the view after
      // it is gone.
      m_Container.QueueFinalization();
    }

    private void ProgressMonitors_Completed(object sender, ProgressMonitorStackEventArgs e)
    {
      // Completion reports maximum over maximum so the progress bar reads full.
      m_Container.DisplayStatus(TraceEventType.Verbose, e.StatusMessage, true, e.MaximumSteps, e.MaximumSteps);
    }

    private void ProgressMonitors_Updated(object sender, ProgressMonitorStackEventArgs e)
    {
      m_Container.DisplayStatus(TraceEventType.Verbose, e.StatusMessage, true, e.CompletedSteps, e.MaximumSteps);
    }

    /// <summary>
    /// Worker method for loading a session off the UI thread
    /// </summary>
    /// <param name="state">The argument state</param>
    private void AsyncSessionLoad(object state)
    {
      // The state comes from the array built in UIThreadMain, read back in the same index order.
      AsyncTaskArguments asyncArguments = (AsyncTaskArguments)state;

      try
      {
        object[] stateArray = (object[]) asyncArguments.State;
        IAnalystRepository repository = (IAnalystRepository) stateArray[0];
        RepositoryAddInManager addInManager = (RepositoryAddInManager) stateArray[1];
        Guid sessionId = (Guid) stateArray[2];
        object callerState = stateArray[3];

        using (CommandMetric metric = new CommandMetric("LoadSession"))
        {
          //make a status update on our progress as we look for and load the requested session
          using (ProgressMonitor progress = asyncArguments.ProgressMonitors.NewMonitor(this, "Loading session",
                                                                                       6))
          {
            //Hold the repository open just as long as we're viewing this session
            BatchOperation repositoryBatch = repository.BatchStart();

            // The inner batch is disposed in the finally whether the load succeeds, returns early
            // on cancel, or throws.
            try
            {
              progress.Update("Loading session", 1);

              //make any last minute adjustments before we try to load this session
              Repository localRepository = repository as Repository;
              // Only a Repository-backed store can pull a session from the server, set its status
              // or keep a recent list. Other stores skip those steps.
              if (localRepository != null)
              {
                progress.Update("Checking server for session...");
                Guid[] ignore;
                localRepository.EnsureSessionsDownloaded(asyncArguments.ProgressMonitors, new[] {sessionId}, out ignore);
              }

              // A cancel returns without setting TaskResult, so the caller treats it as no result.
              if (asyncArguments.ProgressMonitors.IsCanceled)
                return;

              progress.Update("Finding Session Files...", 2);

              Session session = null;
              try
              {
                session = repository.GetSession(sessionId);
              }
              catch (System.IO.FileNotFoundException exception)
              {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, exception, LogCategory,
                          "Unable to display session because it couldn't be found",
                          "The user will be informed that the data is not available.\r\nException: {0}",
                          exception.Message);
              }

              if (session == null)
              {
                //show him an error, this session is either missing or corrupted
                if (asyncArguments.ProgressMonitors.IsCanceled)
                  return;

                if (localRepository != null)
                {
                  progress.Update("Updating Session Status...", 4);

                  //if it exists on the server, so we'll try to handle this gracefully by marking this session as "new" (so the system
                  //reloads it as a new session if requested later) and returning.
                  localRepository.SetSessionsNew(new[] {sessionId}, false);
                }

                asyncArguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Failed,
                                                                         "No data files are available for the specified session.");
                // Cancelling the monitors after setting the Failed result stops other listeners.
                // The result itself is kept.
                asyncArguments.ProgressMonitors.Cancel();
                return;
              }

              if (asyncArguments.ProgressMonitors.IsCanceled)
                return;

              //find embedded session viewers
              progress.Update("Loading session data...", 3);
              // The session add-in manager is created from the wrapped session before Load is
              // called.
              SessionAddInManager sessionAddInManager = addInManager.GetSessionManager(AddInManager.WrapSession(session),
                                                                                       callerState);

              session.Load();

              if (asyncArguments.ProgressMonitors.IsCanceled)
                return;

              if (localRepository != null)
              {
                progress.Update("Updating Session Status...", 4);

                //successfully loading it, remember it for quick loads in the future
                localRepository.AddRecentSession(sessionId);
              }

              progress.Update("Displaying session...", 5);
              asyncArguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Succeeded, null);

              // These fields are assigned last and together, after every step has succeeded.
              // UIThreadMain uses a null m_Session to mean the load failed.
              m_Repository = repository;
              m_Session = session;
              m_SessionAddInManager = sessionAddInManager;
              m_State = callerState;
            }
            finally
            {
              if (repositoryBatch != null)
              {
                repositoryBatch.Dispose();
              }
            }
          }
        }
      }
      catch (ThreadAbortException exception)
      {
        //totally expected and we really don't need to log a bunch of scary nasty exceptions. Just catch it and move on.
        //out of courtesy we'll log a message that we did so people would know
        Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, exception, LogCategory,
                  "Aborting session load",
                  "We caught a thread abort exception and stopped trying to load the session.");
      }
      catch (Exception exception)
      {
        //show him an error, we don't know what went wrong...
        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, exception, LogCategory,
                  "Unable to display session due to exception",
                  "The user will be informed that the data is not available.\r\nException: {0}",
                  exception.Message);

        // The exception travels with the Failed result, while the message shown to the user stays
        // generic.
        asyncArguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Failed,
                                                                 "There is a problem with the session data and it can't be displayed.\r\n"+
                                                     "This generally indicates either a corrupted data file or a problem with Analyst.", exception);
      }
    }

    #endregion
  }
}
