/*
 * Keeps a system tray icon, its context menu and a pop-up alert control for the viewer. It turns
 * repository subscription events into tray tooltip text and new-session desktop alerts, and raises
 * events so the host can open forms, exit or react to changed preferences. Subscription and
 * session-switch callbacks may arrive on other threads, so each is posted to the synchronization
 * context captured at construction, and all shared counters and captions are guarded by one lock.
 * Call Initialize after construction to hook the subscription engine and attach the context menu.
 * While the Windows session is locked or disconnected, new-session alerts are added to queued
 * totals and shown together once it becomes visible again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Garvatec;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Data;
using Garvatec.Server.Client;

using Microsoft.Win32;

using DevExpress.LookAndFeel;
using DevExpress.XtraBars.Alerter;

using Garvatec.Monitor.Windows.UI.Properties;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.Viewer
{
    /// <summary>
    /// Handles the interactive environment for the system tray icon
    /// </summary>
    public class AnalystTrayManager : IDisposable
    {
        /// <summary>
        /// Called when the AboutForm should be displayed
        /// </summary>
        public event EventHandler DisplayAboutForm;

        /// <summary>
        /// Called when the MainForm should be displayed
        /// </summary>
        public event EventHandler DisplayMainForm;

        /// <summary>
        /// Called when the user has requested to exit the application
        /// </summary>
        public event EventHandler ExitApplication;

        /// <summary>
        /// Called when the user has modified any of their preferences
        /// </summary>
        public event EventHandler PreferencesChanged;

        /// <summary>
        /// Context captured at construction; every subscription and session-switch callback posts
        /// its real work here so alert and tray updates run where the object was built.
        /// </summary>
        private readonly SynchronizationContext m_Context;
        private readonly IContainer m_Components;

        private readonly NotifyIcon m_NotifyIcon;
        private readonly ContextMenuStrip m_ContextMenu;
        private readonly ToolStripMenuItem m_ShowDesktopAlerts;
        private readonly ToolStripMenuItem m_DisplayForm;
        private readonly ToolStripMenuItem m_ExitApplication;
        private readonly ToolStripMenuItem m_AboutForm;

        private readonly AlertControl m_NewSessionsAlert;

        private readonly AnalystSettings m_UserPreferences;

        /// <summary>
        /// Only changed through SetDisplayNotifications, which logs each change; when false,
        /// retrieved-session alerts are dropped and tray counts are not updated.
        /// </summary>
        private bool m_DisplayNotifications;

        /// <summary>
        /// True while handlers are attached to the subscription engine; DisplaySystemTrayText shows
        /// the plain title unless this is set.
        /// </summary>
        private bool m_NotificationEventsRegistered;

        /// <summary>
        /// Tracks whether a user can see the desktop; it is changed only by session-switch events
        /// and decides whether new-session alerts are shown or queued.
        /// </summary>
        private bool m_IsVisible;

        /// <summary>
        /// Tray tooltip parts: connection state and running new-session summary, combined by
        /// DisplaySystemTrayText.
        /// </summary>
        private string m_ConnectionStateCaption;
        private string m_NewSessionDetailsCaption;

        /// <summary>
        /// Running totals shown in the tray tooltip since the main form was last displayed; error
        /// count includes critical sessions.
        /// </summary>
        private int m_NewSessionCount;
        private int m_ErrorSessionCount;

        /// <summary>
        /// The number of sessions that arrived since we last displayed a new session message and haven't displayed it yet.
        /// </summary>
        private int m_QueuedNewSessions;
        /// <summary>
        /// Queued per-severity totals, accumulated while the session is not visible and cleared
        /// after they are shown or when the main form is displayed.
        /// </summary>
        private int m_QueuedWarningSessions;
        private int m_QueuedErrorSessions;
        private int m_QueuedCriticalSessions;
        /// <summary>
        /// Starts at Information and is folded with each queued batch through Math.Min, so it only
        /// moves toward more severe values until reset.
        /// </summary>
        private LogMessageSeverity m_QueuedMaxSeverity = LogMessageSeverity.Information;

        /// <summary>
        /// Set once under the lock so repeated Initialize calls do nothing.
        /// </summary>
        private bool m_Initialized;

        /// <summary>
        /// Handler for the most recent balloon tip; each DisplayNotification call replaces it.
        /// </summary>
        private EventHandler m_CurrentBallonDelegate;

        /// <summary>
        /// Single lock for all mutable state; Monitor locks are re-entrant, so methods that already
        /// hold it can call others that take it again.
        /// </summary>
        private readonly object m_Lock = new object();

        public AnalystTrayManager()
            : base()
        {
            // With no current context, the default SynchronizationContext is used, whose Post
            // queues work to the thread pool instead of a UI thread.
            m_Context = SynchronizationContext.Current;
            if (m_Context == null)
                m_Context = new SynchronizationContext();

            m_Components = new Container();

            m_NotifyIcon = new NotifyIcon(m_Components);
            // Mono's constructor leaves the icon out of the container, which then would not dispose it; where the
            // constructor added it, adding it again does nothing.
            m_Components.Add(m_NotifyIcon);
            m_NotifyIcon.Icon = icons.Loupe;
            m_NotifyIcon.Text = @"Loupe Desktop";
            m_NotifyIcon.Visible = true;
            m_NotifyIcon.BalloonTipClicked += NotifyIcon_BallonTipClicked;
            m_NotifyIcon.DoubleClick += NotifyIcon_DoubleClick;

            m_ContextMenu = new ContextMenuStrip();
            m_ShowDesktopAlerts = new ToolStripMenuItem();
            m_DisplayForm = new ToolStripMenuItem();
            m_AboutForm = new ToolStripMenuItem();
            m_ExitApplication = new ToolStripMenuItem();
            m_UserPreferences = new AnalystSettings();

            // The check state is refreshed from saved preferences each time the menu opens, so it
            // always matches the stored value.
            m_ContextMenu.Opening += ContextMenu_Opening;
            m_ShowDesktopAlerts.Text = @"Show New Session Desktop Alerts";
            // CheckOnClick flips Checked before Click is raised, which ShowDesktopAlerts_Click
            // relies on to read the new value.
            m_ShowDesktopAlerts.CheckOnClick = true;
            m_ShowDesktopAlerts.Click += ShowDesktopAlerts_Click;
            m_ContextMenu.Items.Add(m_ShowDesktopAlerts);
            m_ContextMenu.Items.Add(new ToolStripSeparator());
            m_DisplayForm.Text = @"Open...";
            // Bold marks the default action, which double-clicking the icon also performs.
            m_DisplayForm.Font = new Font(m_DisplayForm.Font, FontStyle.Bold);
            m_DisplayForm.Click += DisplayForm_Click;
            m_ContextMenu.Items.Add(m_DisplayForm);
            m_AboutForm.Text = @"About Loupe Desktop";
            m_AboutForm.Click += AboutForm_Click;
            m_ContextMenu.Items.Add(m_AboutForm);
            m_ContextMenu.Items.Add(new ToolStripSeparator());
            m_ExitApplication.Text = @"Exit";
            m_ExitApplication.Click += ExitApplication_Click;
            m_ContextMenu.Items.Add(m_ExitApplication);

            // Created inside the component container so Dispose releases it with the tray icon;
            // each alert stays up for 5000 milliseconds.
            m_NewSessionsAlert = new AlertControl(m_Components);
            m_NewSessionsAlert.AutoFormDelay = 5000;
            m_NewSessionsAlert.FormDisplaySpeed = AlertFormDisplaySpeed.Fast;
            m_NewSessionsAlert.LookAndFeel.UseDefaultLookAndFeel = true;
            m_NewSessionsAlert.LookAndFeel.UseWindowsXPTheme = false;
            m_NewSessionsAlert.LookAndFeel.Style = LookAndFeelStyle.Skin;
            m_NewSessionsAlert.LookAndFeel.SkinName = "Office 2010 Silver";
            // Required because the alert details built later contain bold tags.
            m_NewSessionsAlert.AllowHtmlText = true;
            m_NewSessionsAlert.AlertClick += NewSessionsAlert_AlertClick;
            m_NewSessionsAlert.BeforeFormShow += NewSessionsAlert_BeforeFormShow;

            FormTools.ApplyOSFont(m_ContextMenu);

            m_IsVisible = true; //we just were constructed, it's certain that the user can see this, if the app is running at all.

            // Static system event; it drives m_IsVisible and so whether alerts are shown or
            // queued.
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
        }

        /// <summary>
        /// Exposes the captured context so internal callers can post work to the same place this
        /// object does.
        /// </summary>
        internal SynchronizationContext SynchronizationContext
        {
            get { return m_Context; }
        }

        /// <summary>
        /// Raises the specified desktop notification.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="clickHandler"></param>
        public void DisplayNotification(string title, string message, EventHandler clickHandler)
        {
            // Messages of 64 characters or more are cut to their first 63; for example a
            // 70-character message shows 63, while one of exactly 63 is unchanged. message must
            // not be null, since Length is read first.
            var tipMessage = (message.Length >= 64) ? message.Substring(0, 63) : message;
            m_NotifyIcon.ShowBalloonTip(5, title, tipMessage, ToolTipIcon.None);
            // Stored after the tip is raised; a click calls whichever handler was passed by the
            // latest call.
            m_CurrentBallonDelegate = clickHandler;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user wants notifications sent this session or not
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [display notifications]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayNotifications
        {
            get { return m_DisplayNotifications; }

            set
            {
                // The comparison is made under the lock so two concurrent sets of the same value
                // log only one change.
                lock (m_Lock)
                {
                    if (value != m_DisplayNotifications)
                        SetDisplayNotifications(value);
                }
            }
        }

        public void Dispose()
        {
            // Disposes the container, which holds the tray icon and the alert control.
            m_Components.Dispose();
        }

        public void Initialize()
        {
            lock (m_Lock)
            {
                // Guards against repeated calls; the flag is set before any work so a second
                // caller sees it at once.
                if (m_Initialized == false)
                {
                    m_Initialized = true;

                    // With no subscription engine, no subscription events are hooked, but the
                    // context menu is still attached below.
                    RepositorySubscriptionEngine subscriptionEngine = RepositoryManager.User.SubscriptionEngine;
                    if (subscriptionEngine != null)
                    {
                        InitializeSubscription();

                        subscriptionEngine.SubscriptionChanged += UserRepository_SubscriptionChanged;
                    }

                    // The menu is attached only here, so right-clicking the icon shows nothing
                    // until Initialize has run.
                    m_NotifyIcon.ContextMenuStrip = m_ContextMenu;
                } // if
            } // lock
        } // method

        /// <summary>
        /// Called when the MainForm has been displayed.
        /// </summary>
        public void MainFormDisplayed()
        {
            // Opening the main form clears both the tray running totals and any queued alert
            // totals, so they start again from zero.
            ResetNewSessionsAlertData();
            ResetQueuedSessionsAlertData();
        }

        /// <summary>
        /// Each On* method raises its event with empty arguments and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void OnDisplayAboutForm()
        {
            if (DisplayAboutForm != null)
                DisplayAboutForm(this, new EventArgs());
        }

        protected void OnDisplayMainForm()
        {
            if (DisplayMainForm != null)
                DisplayMainForm(this, new EventArgs());
        }

        protected void OnExitApplication()
        {
            if (ExitApplication != null)
                ExitApplication(this, new EventArgs());
        }

        protected void OnPreferencesChanged()
        {
            if (PreferencesChanged != null)
                PreferencesChanged(this, new EventArgs());
        }

        private void AsyncDisplayConnectionStateChanged(object state)
        {
            // Posted state that is not subscription state arguments is ignored.
            var eventArgs = state as RepositorySubscriptionStateChangedEventArgs;
            if (eventArgs == null) return;

            // A state outside these four cases leaves the previous caption in place.
            switch (eventArgs.ConnectionState)
            {
                case ChannelConnectionState.Disconnected:
                    m_ConnectionStateCaption = "Disconnected";
                    break;
                case ChannelConnectionState.Connecting:
                    m_ConnectionStateCaption = "Connecting";
                    break;
                case ChannelConnectionState.Connected:
                    m_ConnectionStateCaption = "Connected";
                    break;
                case ChannelConnectionState.Transferring:
                    m_ConnectionStateCaption = "Transfering";
                    break;
            }

            DisplaySystemTrayText();
        } // method

        private void AsyncDisplayNewSessionsAvailableAlert(object state)
        {
            // Returns early when notifications are off; otherwise it currently has nothing to do.
            if (m_DisplayNotifications == false)
                return;

            //we don't do anything any more with the alert that there are *new* sessions available that we may or may not retrieve
        } // method

        private void AsyncDisplayQueuedNewSessionsAlert(object state)
        {
            lock (m_Lock)
            {
                // Reuses the retrieved-alert path with the accumulated totals, so they appear as
                // one combined alert; for example two queued batches of 2 and 3 sessions become
                // one alert for 5.
                if (m_QueuedNewSessions > 0)
                    AsyncDisplayNewSessionsRetrievedAlert(new NewSessionsEventArgs(m_QueuedNewSessions, m_QueuedWarningSessions, m_QueuedErrorSessions, m_QueuedCriticalSessions, m_QueuedMaxSeverity));

                // Queue is zeroed whether or not anything was shown.
                ResetQueuedSessionsAlertData();
            }
        }

        private void AsyncDisplayNewSessionsRetrievedAlert(object state)
        {
            // Direct cast, so state must be NewSessionsEventArgs; any other type throws
            // InvalidCastException.
            var eventArgs = (NewSessionsEventArgs)state;

            lock(m_Lock)
            {
                // Hidden session: the batch is only added to the queued totals, and neither the
                // pop-up nor the tray counts change until AsyncDisplayQueuedNewSessionsAlert runs.
                if (m_IsVisible == false)
                {
                    //if this isn't visible then we don't display a popup now, we just queue it for later.  We store it for when the session returns instead.
                    m_QueuedNewSessions += eventArgs.NewSessions;
                    m_QueuedWarningSessions += eventArgs.WarningSessions;
                    m_QueuedErrorSessions += eventArgs.ErrorSessions;
                    m_QueuedCriticalSessions += eventArgs.CriticalSessions;
                    // For example, queued Warning followed by an Error batch keeps whichever of
                    // the two has the smaller enumeration value.
                    m_QueuedMaxSeverity = (LogMessageSeverity)Math.Min((int)m_QueuedMaxSeverity, (int)eventArgs.MaxSeverity);   //biggest severity, which is the smallest number.
                }
                else
                {
                    // Returning here also skips the tray count update further down, so disabled
                    // notifications leave the tooltip totals untouched.
                    if (m_DisplayNotifications == false)
                    {
                        Log.Write(LogMessageSeverity.Information, @"Loupe.User Interface.Tray Manager", @"Suppressing new session desktop alert because main form is active");
                        return;
                    }

                    Image displayImage = null;
                    string activityText = null;
                    int activityCount = 0;

                    // Any severity not listed leaves activityText null and the image unset, which
                    // selects the plain wording and the application icon below.
                    switch (eventArgs.MaxSeverity)
                    {
                        case LogMessageSeverity.Critical:
                            activityText = "critical errors";
                            activityCount = eventArgs.CriticalSessions;
                            displayImage = Resources.error;
                            break;
                        case LogMessageSeverity.Error:
                            activityText = "errors";
                            activityCount = eventArgs.ErrorSessions;
                            displayImage = Resources.error;
                            break;
                        case LogMessageSeverity.Warning:
                            activityText = "warnings";
                            activityCount = eventArgs.WarningSessions;
                            displayImage = Resources.Warning;
                            break;
                    } // switch

                    // Falls back to the application icon at 48 by 48 pixels, converted to a bitmap
                    // for the alert.
                    if (displayImage == null)
                    {
                        var displayIcon = new Icon(icons.Loupe, 48, 48);
                        displayImage = displayIcon.ToBitmap();
                    } // if

                    // Singular and plural wording depend only on the total new sessions, not on
                    // how many have the reported severity.
                    var singular = (eventArgs.NewSessions == 1);
                    string caption;
                    string details;

                    if (string.IsNullOrEmpty(activityText))
                    {
                        caption = singular ? "New Session Available" : "New Sessions Available";
                        details = string.Format(
                                singular ? "<b>One</b> new session with no warnings or errors." : "<b>{0}</b> new sessions, none with any warnings or errors.",
                                eventArgs.NewSessions);

                    } 
                    else
                    {
                        // The severity's enum name is placed in the caption; for example 3
                        // sessions with MaxSeverity Error and one error session give "New Error
                        // Sessions Available" and "<b>3</b> new sessions, <b>one</b> with errors".
                        caption = string.Format("New {0} Session{1} Available", eventArgs.MaxSeverity, singular ? "" : "s");
                        details = singular
                                      ? string.Format("<b>One</b> new session with {0}", activityText)
                                      : string.Format("<b>{0}</b> new sessions, <b>{1}</b> with {2}",
                                                      eventArgs.NewSessions, (activityCount == 1) ? "one" : activityCount.ToString(), activityText);                
                    } // if/else

                    // The saved preference only controls the pop-up; tray totals below are updated
                    // either way.
                    if (m_UserPreferences.ShowNewSessionDesktopAlert)
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.User Interface.Tray Manager", "Displaying new session desktop alert", "Caption: {0}\r\nDetails:{1}", caption, details);
                        m_NewSessionsAlert.Show(null, caption, details, displayImage);
                    }
                    else
                        Log.Write(LogMessageSeverity.Information, "Loupe.User Interface.Tray Manager", "Suppressing new session desktop alert due to user preference", "Caption: {0}\r\nDetails:{1}", caption, details);


                    //now update the system tray too
                    lock (m_Lock) //do the whole operation atomically - it makes reasoning about it a lot easier.
                    {
                        // Errors and critical sessions are both counted as errors; for example
                        // batches of 2 new with 1 error, then 1 new with 1 critical, give "3 new
                        // sessions, 2 with errors".
                        m_NewSessionCount += eventArgs.NewSessions;
                        m_ErrorSessionCount += eventArgs.ErrorSessions;
                        m_ErrorSessionCount += eventArgs.CriticalSessions;

                        // Recomputed from the running total, so the tray wording can be plural
                        // even when this batch held a single session.
                        singular = (m_NewSessionCount == 1);

                        if (singular)
                            m_NewSessionDetailsCaption = (m_ErrorSessionCount > 0) ? "One new session with errors" : "One new session";
                        else
                        {
                            m_NewSessionDetailsCaption = (m_ErrorSessionCount > 0)
                                                             ? string.Format("{0} new sessions, {1} with errors",
                                                                             m_NewSessionCount, m_ErrorSessionCount)
                                                             : string.Format("{0} new sessions",
                                                                             m_NewSessionCount);
                        }

                        DisplaySystemTrayText();
                    } // lock(m_Lock
                }
            }
        }

        /// <summary>
        /// Clearing the details caption and refreshing leaves only the title and connection state
        /// in the tooltip.
        /// </summary>
        private void ResetNewSessionsAlertData()
        {
            lock (m_Lock)
            {
                m_NewSessionCount = 0;
                m_ErrorSessionCount = 0;
                m_NewSessionDetailsCaption = null;

                DisplaySystemTrayText();
            }
        } // method

        /// <summary>
        /// Puts the queue back to its starting values, including the Information severity that the
        /// Math.Min fold begins from.
        /// </summary>
        private void ResetQueuedSessionsAlertData()
        {
            lock (m_Lock)
            {
                m_QueuedNewSessions = 0;
                m_QueuedWarningSessions = 0;
                m_QueuedErrorSessions = 0;
                m_QueuedCriticalSessions = 0;
                m_QueuedMaxSeverity = LogMessageSeverity.Information;
            }
        } // method

        /// <summary>
        /// Called from the property setter only after it sees a change, so each toggle writes one
        /// log entry.
        /// </summary>
        private void SetDisplayNotifications(bool value)
        {
            lock (m_Lock)
            {
                m_DisplayNotifications = value;

                if (m_DisplayNotifications == false)
                {
                    Log.Write(LogMessageSeverity.Information, @"Loupe.User Interface.Tray Manager",
                              @"Disabling system tray event notifications");
                } // if
                else
                {
                    Log.Write(LogMessageSeverity.Information, @"Loupe.User Interface.Tray Manager",
                              @"Enabling system tray event notifications");
                } // else
            } // lock
        } // method

        private void DisplaySystemTrayText()
        {
            lock (m_Lock)
            {
                // Without registered subscription handlers the tooltip is always just the title,
                // whatever captions are stored.
                if (m_NotificationEventsRegistered)
                {
                    string caption = null;

                    // Four cases by which captions are present; for example a connection caption
                    // of Connected with no session details gives the title, a space, then
                    // Connected, while session details always go on a second line.
                    if (String.IsNullOrEmpty(m_ConnectionStateCaption) && String.IsNullOrEmpty(m_NewSessionDetailsCaption))
                        caption = "Loupe Desktop";
                    else if (String.IsNullOrEmpty(m_ConnectionStateCaption))
                        caption = "Loupe Desktop" + "\r\n" + m_NewSessionDetailsCaption;
                    else if (String.IsNullOrEmpty(m_NewSessionDetailsCaption))
                        caption = "Loupe Desktop " + m_ConnectionStateCaption;
                    else
                        caption = "Loupe Desktop " + m_ConnectionStateCaption + "\r\n" + m_NewSessionDetailsCaption;

                    //we're constrained to a text length of 63 plus a trailing null, so we can't put too much in.
                    m_NotifyIcon.Text = string.IsNullOrEmpty(caption) ? null : (caption.Length > 63) ? caption.Substring(0, 63) : caption;
                }
                else
                    m_NotifyIcon.Text = "Loupe Desktop";
            } // lock
        } // method

        /// <summary>
        /// Keeps handler registration in step with whether the engine currently has a subscription;
        /// it runs from Initialize and again whenever the subscription changes.
        /// </summary>
        private void InitializeSubscription()
        {
            RepositorySubscriptionEngine subscriptionEngine = RepositoryManager.User.SubscriptionEngine;

            if (subscriptionEngine != null)
            {
                lock (m_Lock)
                {
                    // Read under the lock so the registration flag and the attached handlers
                    // change together.
                    RepositorySubscription subscription = subscriptionEngine.GetSubscription();
                    if (subscription == null)
                    {
                        // Handlers are only removed if they were added, and the flag is cleared
                        // afterwards so a later subscription adds them again.
                        if (m_NotificationEventsRegistered)
                        {
                            subscriptionEngine.StateChanged -= UserRepository_SubscriptionStateChanged;
                            subscriptionEngine.NewSessionsAvailable -= UserRepository_NewSessionsAvailable;
                            subscriptionEngine.NewSessionsRetrieved -= UserRepository_NewSessionsRetrieved;
                        } // if

                        m_NotificationEventsRegistered = false;
                        m_ConnectionStateCaption = null;
                    }
                    else if (m_NotificationEventsRegistered == false)
                    {
                        // The flag makes this branch run once per registration, so repeated
                        // subscription changes never attach the same handlers twice.
                        m_NotificationEventsRegistered = true;
                        subscriptionEngine.StateChanged += UserRepository_SubscriptionStateChanged;
                        subscriptionEngine.NewSessionsAvailable += UserRepository_NewSessionsAvailable;
                        subscriptionEngine.NewSessionsRetrieved += UserRepository_NewSessionsRetrieved;
                    } // if/else
                }//lock
            } // if
        } // method

        private void AboutForm_Click(object sender, EventArgs e1)
        {
            OnDisplayAboutForm();
        }

        /// <summary>
        /// Reads the saved preference so the check mark matches it even after another part of the
        /// program has changed it.
        /// </summary>
        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_UserPreferences != null)
                m_ShowDesktopAlerts.Checked = m_UserPreferences.ShowNewSessionDesktopAlert;
        } // method

        private void DisplayForm_Click(object sender, EventArgs e)
        {
            OnDisplayMainForm();
        }

        private void ExitApplication_Click(object sender, EventArgs e)
        {
            OnExitApplication();
        }

        /// <summary>
        /// Event handler for the new sessions alert's BeforeFormShow event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewSessionsAlert_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            // Each alert form is made slightly transparent and given the same OS font as the
            // context menu before it appears.
            e.AlertForm.OpacityLevel = 0.90;
            FormTools.ApplyOSFont(e.AlertForm);
        } // method

        /// <summary>
        /// Event handler for when the new-sessions-alert is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewSessionsAlert_AlertClick(object sender, AlertClickEventArgs e)
        {
            try
            {
                // Any failure opening the main form or closing the alert is recorded to the log
                // instead of being thrown out of the click handler.
                e.AlertForm.UseWaitCursor = true;
                OnDisplayMainForm();
                e.AlertForm.Close();
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, @"Loupe.User Interface", true);
            }
        }

        private void NotifyIcon_BallonTipClicked(object sender, EventArgs e)
        {
            // Copied to a local first so a concurrent DisplayNotification cannot swap the handler
            // between the null check and the call.
            var clickDelegate = m_CurrentBallonDelegate;
            if (clickDelegate != null) clickDelegate(sender, e);
        }

        private void NotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            OnDisplayMainForm();
        }

        /// <summary>
        /// Saves and raises PreferencesChanged only when the new check state differs from the
        /// stored value; m_ShowDesktopAlerts.Checked already holds the toggled value here.
        /// </summary>
        private void ShowDesktopAlerts_Click(object sender, EventArgs e)
        {
            if (m_UserPreferences != null)
            {
                bool initialValue = m_UserPreferences.ShowNewSessionDesktopAlert;
                if (initialValue != m_ShowDesktopAlerts.Checked)
                {
                    m_UserPreferences.ShowNewSessionDesktopAlert = m_ShowDesktopAlerts.Checked;
                    m_UserPreferences.Save();
                    OnPreferencesChanged();
                } // if
            } // if
        } // method

        /// <summary>
        /// This and the other repository handlers only post to the captured context, so no alert or
        /// tray update runs on the caller's thread.
        /// </summary>
        private void UserRepository_NewSessionsAvailable(object sender, EventArgs e)
        {
            try
            {
                m_Context.Post(AsyncDisplayNewSessionsAvailableAlert, e);
            }
            catch
            {
                // ignored. exceptions can happen if the user is exiting the application and we are disposing the context.
            }
        }

        private void UserRepository_NewSessionsRetrieved(object sender, NewSessionsEventArgs e)
        {
            try
            {
                m_Context.Post(AsyncDisplayNewSessionsRetrievedAlert, e);
            }
            catch
            {
                // ignored. exceptions can happen if the user is exiting the application and we are disposing the context.
            }
        }

        /// <summary>
        /// Re-initializes our subscription set after the subscription has been unset then set again.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserRepository_SubscriptionChanged(object sender, EventArgs e)
        {
            // A changed subscription can mean one was removed or added, so registration is
            // recomputed rather than assumed.
            InitializeSubscription();
        }

        private void UserRepository_SubscriptionStateChanged(object sender, RepositorySubscriptionStateChangedEventArgs e)
        {
            try
            {
                m_Context.Post(AsyncDisplayConnectionStateChanged, e);
            }
            catch
            {
                // ignored. exceptions can happen if the user is exiting the application and we are disposing the context.
            }
        }

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            try
            {
                // Stays null only for reasons the switch does not recognise, and those return
                // before any state changes.
                bool? isVisible = null;

                // Lock, logoff and either kind of disconnect hide the desktop; the matching
                // connect, unlock and logon reasons show it again.
                switch (e.Reason)
                {
                    case SessionSwitchReason.SessionLock:
                    case SessionSwitchReason.RemoteDisconnect:
                    case SessionSwitchReason.SessionLogoff:
                    case SessionSwitchReason.ConsoleDisconnect:
                        isVisible = false;
                        break;
                    case SessionSwitchReason.ConsoleConnect:
                    case SessionSwitchReason.RemoteConnect:
                    case SessionSwitchReason.SessionUnlock:
                    case SessionSwitchReason.SessionLogon:
                        isVisible = true;
                        break;
                    default:
                        //bail. Anything else is an odd value and we can't reason about it usefully, apparently.
                        return;
                }

                lock (m_Lock)
                {
                    // Lifted comparison of bool and bool?, so repeated events with the same
                    // visibility do nothing and no duplicate queue flush is posted.
                    if (m_IsVisible != isVisible)
                    {
                        m_IsVisible = isVisible.Value;

                        if (m_IsVisible)
                        {
                            Log.Write(LogMessageSeverity.Information, @"Loupe.User Interface", @"User session is now visible", @"We will raise any queued notifications because a user has reconnected to the session.");

                            try
                            {
                                // The flush is posted rather than run here, so it happens on the
                                // captured context after this handler returns.
                                m_Context.Post(AsyncDisplayQueuedNewSessionsAlert, null);
                            }
                            catch { } //ignored
                        }
                        else
                            Log.Write(LogMessageSeverity.Information, @"Loupe.User Interface", @"User session is no longer visible", @"We will queue notifications because no one can see them.");
                    }//if
                }//lock
            }
            catch (Exception exception)
            {
                // Any failure in this handler is passed to the error notifier instead of
                // propagating back into the system event.
                ErrorNotifier.Notify(null, exception);
            }
        }//method
    }
}
