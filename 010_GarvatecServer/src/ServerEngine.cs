using System;
using System.Threading;
using System.Threading.Tasks;
using Garvatec.Analyst.Data;
using Garvatec.Messaging;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Mail;
using Garvatec.Server.Messaging;
using Garvatec.Server.Messaging.Net;
using Garvatec.Server.Notifications;

namespace Garvatec.Server
{
	using Monitor = System.Threading.Monitor;

	/// <summary>
	/// The ServerEngine is the primary engine in the Loupe Server service. 
	/// </summary>
	public class ServerEngine
	{
		/// <summary>
		/// The engine's state is static and shared by every ServerEngine instance, so all of them
		/// start and stop the same set of services.
		/// </summary>
		private static readonly object s_Lock = new Object();

		/// <summary>
		/// Quick and efficient locking of access to the server context relevant resources
		/// </summary>
		/// <remarks>Our ServerContext is relatively static and key to memory-map efficiency and hence performance we remember it locally at this level</remarks>
		private static ServerContext s_ServerContext;
		private static RepositoryMailEngine s_MailEngine;
		private static RepositoryMaintenanceEngine s_MaintenanceEngine;
		private static SessionAnalysisEngine s_AnalysisEngine;
		private static LiveMonitorServer s_LiveMonitorServer;
		private static EventQueueDispatcher s_EventQueueDispatcher;
		private static volatile bool s_StopRequested;
		private static volatile bool s_MonitorRegistered;
		private static volatile bool s_PerformingShutdown;

		/// <summary>
		/// Creates a ServerEngine that will use the specified context for anything it does..
		/// </summary>
		/// <param name="context"></param>
		public ServerEngine(ServerContext context)
		{
			lock (s_Lock)
			{
				// Only the first context ever passed is kept; later instances reuse it and ignore
				// their own argument.
				if (s_ServerContext == null)
					s_ServerContext = context;
			}
		}

		/// <summary>
		/// Begin processing.  Starts all the managed processing engines.
		/// </summary>
		public void Start()
		{
			s_StopRequested = false;
			// Startup runs on a pool thread so Start returns at once; it retries until it succeeds
			// or a stop is requested.
			ThreadPool.QueueUserWorkItem(AsyncStart);
		}

		/// <summary>
		/// If we're running, will end processing.  Stops all the managed processing engines.  
		/// </summary>
		/// <remarks>
		/// <para>Note that requests that require a lot of processing will remain in our to-do queues and pick up where they left off as soon as 
		/// we are re-awakened (if we are re-awakened).</para>
		/// 
		/// <para>Other, much smaller requests, are done in real time and so will have already been completed before we stop.</para>
		/// </remarks>
		public void Stop()
		{
			bool performStop = false;
			lock (s_Lock)
			{
				// Only the first caller performs the shutdown, and s_StopRequested stays true
				// afterwards until Start clears it. A second Stop made after the first has
				// finished returns without doing anything.
				if (s_StopRequested == false)
				{
					performStop = true;
					s_StopRequested = true; //by setting this before we queue the AsyncStart it won't actually run if it hasn't yet.
					s_PerformingShutdown = true;
				}
				Monitor.PulseAll(s_Lock); //wake up anyone waiting to know that we're down.
			}

			if (!performStop)
			{
				//STOP was already called, but we must block until that is complete
				lock (s_Lock)
				{
					// The timed wait re-checks the flag every second even if a pulse is missed.
					while (s_PerformingShutdown)
						Monitor.Wait(s_Lock, 1000);
					Monitor.PulseAll(s_Lock); //wake up anyone waiting to know that we're down.
				}
				return;
			}

			try
			{
				//get blocking of active engines so we can stop them.
				RepositoryMailEngine mailEngine;
				RepositoryMaintenanceEngine maintenanceEngine;
				LiveMonitorServer liveMonitorServer;
				EventQueueDispatcher eventQueueDispatcher;
				// Fields are detached under the lock so a concurrent AsyncStart cannot hand out an
				// engine while it is being stopped; the engines are then stopped outside the lock.
				lock (s_Lock)
				{
					mailEngine = s_MailEngine;
					s_MailEngine = null;

					maintenanceEngine = s_MaintenanceEngine;
					s_MaintenanceEngine = null;

					s_AnalysisEngine = null;

					liveMonitorServer = s_LiveMonitorServer;
					s_LiveMonitorServer = null;

					eventQueueDispatcher = s_EventQueueDispatcher;
					s_EventQueueDispatcher = null;

					// Unsubscribing is paired with the s_MonitorRegistered flag, so a restart adds
					// the handler again exactly once.
					Log.MessageAlertNotifier.NotificationEvent -= Log_MessageAlert; //watch message alerts to apply rate limits
					s_MonitorRegistered = false;
					Monitor.PulseAll(s_Lock); //wake up anyone waiting to know that we're down.
				}

				//Now we don't want to stop on the first failure because we want to ensure graceful shutdown of everything we can manage so we loop around all these.
				Parallel.Invoke(() => {
									// Parallel.Invoke runs every action even if one throws and
									// gathers all failures into a single AggregateException, so
									// one failing service does not stop the others from shutting
									// down.
									s_ServerContext.IndexWriter.Stop();
								},
				                (() => {
				                	if(eventQueueDispatcher != null)
				                	{
				                		eventQueueDispatcher.Stop();
				                		eventQueueDispatcher.Dispose();
				                		eventQueueDispatcher = null;
				                	}
				                }),				                
				                (() => {
				                	if(mailEngine != null)
				                	{
				                		mailEngine.Stop();
				                		mailEngine.Dispose();
				                		mailEngine = null;
				                	}
				                }),
								(() => {
				                	if(maintenanceEngine != null)
				                	{
				                		maintenanceEngine.Stop();
				                		maintenanceEngine = null;
				                	}
				                }),
								(() => {
				                	if(liveMonitorServer != null)
				                	{
				                		liveMonitorServer.Stop();
				                		liveMonitorServer.Dispose();
				                		liveMonitorServer = null;
				                	}
				                }));
			}
			catch (AggregateException ex)
			{
				//Warn of any exceptions
				ex.Handle(exception =>
				          	{
								Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, exception, "Loupe.Server.Engine", "Failed to completely shutdown server engine", "While stopping the server engine an exception was thrown.  One or more services may not have been cleanly shutdown.\r\n{0} Exception:\r\n{1}", exception.GetType(), exception.Message);
				          		// Returning true marks each failure as handled, so Stop never
				          		// rethrows them.
				          		return true;
				          	});
			}
			finally
			{
				lock (s_Lock)
				{
					// This runs even after failures, releasing any Stop callers blocked on
					// s_PerformingShutdown.
					s_PerformingShutdown = false;
					Monitor.PulseAll(s_Lock); //wake up anyone waiting to know that we're down.
				}
			}
		}

		/// <summary>
		/// The current execution state of the server
		/// </summary>
		public static bool StopRequested
		{
			get
			{
				return s_StopRequested;
			}
		}

		/// <summary>
		/// Refreshes the underlying Server configuration from persisted state.
		/// </summary>
		public void Refresh()
		{
			s_ServerContext.LocalTenants.Refresh();
		}

		/// <summary>
		/// Enqueue an e-mail to be sent by the server
		/// </summary>
		/// <param name="toAddress">the destination e-mail address</param>
		/// <param name="fromAddress">the source e-mail address</param>
		/// <param name="subject">the subject line</param>
		/// <param name="plainTextBody">the message body</param>
		/// <param name="isBodyHtml">indicates if the message body payload is HTML.</param>
		public void QueueMailMessage(string toAddress, string fromAddress, string subject, string plainTextBody, bool isBodyHtml)
		{
			s_ServerContext.MailMessageQueue.EnqueueMessage(toAddress, fromAddress, subject, plainTextBody, isBodyHtml);
		}
		
		/// <summary>
		/// Runs Loupe Server in a ThreadPool thread (this method should be called in its own thread).
		/// </summary>
		private static void AsyncStart(object state)
		{
			bool servicesStarted = false;
			Exception lastException = null;

			// The retry loop exits only after a full start or on a stop request.
			while (!servicesStarted && !s_StopRequested)
			{
				Exception occurredException = null;
				try
				{
					Log.Write(LogMessageSeverity.Information, "Loupe.Server.Engine", "Starting service activation", "We will bring all of the service capabilities online.");

					lock (s_Lock)
					{
						if (s_MonitorRegistered == false)
						{
							s_MonitorRegistered = true;
							Log.MessageAlertNotifier.NotificationEvent += Log_MessageAlert; //watch message alerts to apply rate limits
						}
						Monitor.PulseAll(s_Lock); //wake up anyone waiting to know that we're down.
					}

					if(s_StopRequested == false)
						//the next step can take minutes and I'd like to be able to cut it short if we're asked to shutdown...
						s_ServerContext.OpenRepository();

					bool canStart = true;
					// In multitenant mode this server runs background services only when it has a
					// cluster and is allowed to run background tasks; otherwise canStart is false
					// and no services start, so the loop waits five minutes and checks again.
					if (!s_StopRequested && s_ServerContext.Multitenant)
					{
						s_ServerContext.ManagementRepository.RefreshStatus();

						if (s_ServerContext.ManagementRepository.ClusterId == Guid.Empty)
						{
							canStart = false;
							Log.Write(LogMessageSeverity.Information, "Loupe.Server.Engine", "The current server does not have a cluser assigned so the background services will not be started.", null);
						}
						else if (s_ServerContext.ManagementRepository.SupportBackgroundTasks == false)
						{
							canStart = false;
							Log.Write(LogMessageSeverity.Information, "Loupe.Server.Engine", "The current server is configured to not run background tasks so the background services will not be started.", null);
						}
					}

					if (canStart)
					{
						//start the LiveMonitorServer (if configured)
						if (!s_StopRequested)
						{
							LiveStreamConfiguration liveConfig = null;

							//Load our live configuration, if it fails we just ignore the LiveMonitor
							try
							{
								liveConfig = s_ServerContext.Configuration.LiveStream;
							}
							catch (Exception ex)
							{
								Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Engine", "Unable to load live stream configuration, it will be ignored", null);
							}

							if (liveConfig != null && liveConfig.Enabled)
							{
								lock (s_Lock)
								{
									// Instances are reused across retries, so an engine created in
									// a failed pass is started again rather than duplicated.
									if (s_LiveMonitorServer == null)
										s_LiveMonitorServer = new LiveMonitorServer(liveConfig);
									Monitor.PulseAll(s_Lock); //wake up anyone waiting to know that we're down.
								}

								s_LiveMonitorServer.Start();
							}
						}

						//start the maintenance thread.
						if (!s_StopRequested)
						{
							RepositoryMaintenanceEngine maintenanceEngine;
							lock (s_Lock)
							{
								if (s_MaintenanceEngine == null)
									s_MaintenanceEngine = new RepositoryMaintenanceEngine(s_ServerContext);
								maintenanceEngine = s_MaintenanceEngine;
								Monitor.PulseAll(s_Lock); //wake up anyone waiting to know that we're down.
							}

							maintenanceEngine.Start();
						}

						//start the index writer thread
						if (!s_StopRequested)
						{
							s_ServerContext.IndexWriter.Start();
						}

						//start the EventQueueDispatcher
						if (!s_StopRequested)
						{
							EventQueueDispatcher dispatcher;
							lock (s_Lock)
							{
								if (s_EventQueueDispatcher == null)
									s_EventQueueDispatcher = new EventQueueDispatcher(s_ServerContext);
								dispatcher = s_EventQueueDispatcher;
								Monitor.PulseAll(s_Lock); //wake up anyone waiting to know that we're down.
							}

							dispatcher.Start();
						}

						//start mail engine thread.
						if (!s_StopRequested)
						{
							RepositoryMailEngine mailEngine;
							lock (s_Lock)
							{
								// Like the other engines, the mail engine is reused across
								// retries, so an engine left from an earlier failed attempt is
								// started again rather than duplicated.
								if (s_MailEngine == null)
									s_MailEngine = new RepositoryMailEngine(s_ServerContext);
								mailEngine = s_MailEngine;
								Monitor.PulseAll(s_Lock);
								    //wake up anyone waiting to know that we're down.
							}

							mailEngine.Start();
						}

						//start incoming message engine thread.
						if (!s_StopRequested)
						{
							s_ServerContext.StartSubscription();
						}

						Log.Write(LogMessageSeverity.Information, "Loupe.Server.Engine", "Completed service activation", "All service capabilities started.", new object[0]);
						servicesStarted = true;
					}
				}
				catch (Exception ex)
				{
					occurredException = ex;
				}

				//prepare for another loop
				if (!servicesStarted)
				{
					// Retries are five minutes apart; a stop request is noticed within about five
					// seconds while waiting.
					DateTimeOffset sleepUntilTime = DateTimeOffset.Now.AddMinutes(5);

					if (occurredException != null)
					{
						// A failure is logged only when its message differs from the last one, so
						// the same error repeating every five minutes is logged once.
						if (lastException == null || !lastException.Message.Equals(occurredException.Message, StringComparison.OrdinalIgnoreCase))
						{
							Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, occurredException, "Loupe.Server.Engine", "Failed to activate service", "While bringing the service capabilities online an exception was thrown.  We will sleep until {0} and try again.\r\nException: {1}", sleepUntilTime, occurredException.Message);
						}
					}

					//remember what happened so we can test later if we need to report it again - basically only report it again if the problem changes
					lastException = occurredException;

					//sleep until we need to try again.
					while (!s_StopRequested && DateTimeOffset.Now < sleepUntilTime)
					{
						//sleep 5 seconds and try again, our goal is to be responsive to the user requesting we shutdown, which we do by exiting the loop.
						Thread.Sleep(5000);
					}
				}
			}
		}

		private static void Log_MessageAlert(object sender, NotificationEventArgs e)
		{
			ServerNotificationConfiguration notification = s_ServerContext.Configuration.ServerNotification;
			// Lower severity values are more severe, so this covers errors and worse. A delay of
			// zero or less leaves the notifier's own delay in place.
			if(e.TopSeverity <= LogMessageSeverity.Error && notification.Enabled && string.IsNullOrEmpty(notification.DestinationEmail) == false && notification.MinimumDelay > 0)
				e.MinimumNotificationDelay = new TimeSpan(0, notification.MinimumDelay, 0); //apply the configured minimum delay between notifications
		}
	}
}
