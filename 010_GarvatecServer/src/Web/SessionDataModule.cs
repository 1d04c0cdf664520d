using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Web;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Management;

namespace Garvatec.Server.Web
{
    /// <summary>
    /// Primary module for our Session HTTP API
    /// </summary>
    [AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.High)]
    public class SessionDataModule : IHttpModule
    {
        private static readonly object s_Lock = new object();
        private static readonly string[] s_PathDelimiters = new[] { "/", @"\" };

        #region Fields

        private static volatile bool s_Initialized;
        private static ServerContext s_ServerManager;
        private static FileCache s_FileCache;
        private static FileCache s_GZippedFiles;
        private static FileCache s_ZippedFiles;

        // Our ref to last request status exists to be tolerant of the rare occurances where a thread is unable to grab the lock on s_ServerManager.Status 
        // but is unable to provide a request time back up the ladder to the client.
        private static volatile HubStatusXml s_LastRequestStatus;

        #endregion

        #region Constants

        /// <summary>
        /// The number of seconds to allow content to remain in the public cache before requiring re-validation (or possible re-fetch)
        /// </summary>
        public const int DefaultTTL = 3600; //seconds to cache content (browsers may honor this but we won't really)

        /// <summary>
        /// Number of seconds to allow the script to process before timing out.
        /// </summary>
        /// <remarks>At 100MB sessions, we've seen database update times in excess of 90 seconds.</remarks>
        public const int LongRequestTimeOut = 10 * 60; //seconds to allow the script to process before timing out

        #endregion

        /// <summary>
        /// The default max file cache size; the absolute largest the cache can ever grow (before pruning).
        /// </summary>
        public const int DefaultMaxCacheSize = 512; //MB max cache size
        private const int DefaultMinAgeSeconds = 15 * 60; //seconds (15 minutes) - don't trash things in the cache later than this time period
        private const int DefaultMaxAgeSeconds = 8 * 60 * 60; //seconds (8 hours) - always trash things older than this time period from the cache AS SOON AS POSSIBLE, delete at will in the interim time period.
        private const int CachePruneInterval = 60 * 2; //seconds (2 minutes)

        #region IHttpModule Members

        public void Dispose()
        { }

        /// <summary>
        /// BeginRequest is attached on every Init because ASP.NET makes one module instance for
        /// each HttpApplication it pools; the shared server state is built only once, under s_Lock.
        /// </summary>
        public void Init(HttpApplication context)
        {
            context.BeginRequest += OnBeginRequest;

            //only initialize on the first init request to this object
            lock (s_Lock)
            {
                // s_Initialized is set only once the repository has opened, so a failed start is
                // tried again on the next Init. In that case a new ServerContext is built, and the
                // file caches created the first time are kept.
                if (s_Initialized == false)
                {
                    OnInitialize(context);
                }
            }
        }

        #endregion

        /// <summary>
        /// The current hub context
        /// </summary>
        public static ServerContext Context
        {
            get
            {
                if (s_ServerManager == null)
                {
                    throw new InvalidOperationException("The customer manager isn't available, indicating the session data module has not been initialized.");
                }
                return s_ServerManager;
            }
        }

        /// <summary>
        /// The customers we are managing locally
        /// </summary>
        public static TenantCollection Customers
        {
            get
            {
                if (s_ServerManager == null)
                {
                    throw new InvalidOperationException("The customer manager isn't available, indicating the session data module has not been initialized.");
                }
                return s_ServerManager.LocalTenants;
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether or not the hub supports more than one customer
        /// </summary>
        public static bool MultiTennant
        {
            get
            {
                if (s_ServerManager == null)
                {
                    throw new InvalidOperationException("The customer manager isn't available, indicating the session data module has not been initialized.");
                }
                return s_ServerManager.Multitenant;
            }
        }

        /// <summary>
        /// The primary file cache used on this hub
        /// </summary>
        public static FileCache FileCache
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_FileCache == null)
                    {
                        // Built lazily under s_Lock so concurrent first callers share a single
                        // instance. Context throws if the server manager doesn't exist yet, so
                        // this property can't be read before OnInitialize has made it.
                        s_FileCache = new FileCache(Path.Combine(Context.Configuration.ServerStorage.DataPath, "Cache\\Files"), ContentCompression.None,
                                                    DefaultMaxCacheSize, DefaultMinAgeSeconds, DefaultMaxAgeSeconds);
                    }

                    return s_FileCache;
                }
            }
        }

        /// <summary>
        /// A file cache containing GZip compressed files
        /// </summary>
        public static FileCache GZipFileCache
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_GZippedFiles == null)
                    {
                        s_GZippedFiles = new FileCache(Path.Combine(Context.Configuration.ServerStorage.DataPath, "Cache\\GZip Files"), ContentCompression.GZip,
                                                       DefaultMaxCacheSize, DefaultMinAgeSeconds, DefaultMaxAgeSeconds);
                    }

                    return s_GZippedFiles;
                }
            }
        }

        /// <summary>
        /// A file cache containing ZIP compressed files
        /// </summary>
        public static FileCache ZippedFileCache
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_ZippedFiles == null)
                    {
                        s_ZippedFiles = new FileCache(Path.Combine(Context.Configuration.ServerStorage.DataPath, "Cache\\Zip Files"), ContentCompression.ZipFile,
                                                      DefaultMaxCacheSize, DefaultMinAgeSeconds, DefaultMaxAgeSeconds);
                    }

                    return s_ZippedFiles;
                }
            }
        }

        /// <summary>
        /// Our background timer to manage background data maintenance
        /// </summary>
        /// <remarks>We used to use a windows Timer however a number of reports concerning
        /// exceptions were telling us that we had a reentrancy problem.  Timers run callbacks
        /// from internal thread pool and responding multiple times was a real possibility</remarks>
        private void AsyncCacheMaintenaceMain()
        {
            // Loops forever with a fixed sleep. Exceptions from one cache's prune are caught in
            // SafePruneCache, so the other two caches are still pruned in the same pass.
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Starting File Cache Maintenance thread", null);

            try
            {
                while (true)
                {
                    //the background maintenance should sleep for the first while or a server failure just causes its immediate reattempt and we get stuck in maintenance.
                    Thread.Sleep(CachePruneInterval * 1000);

                    SafePruneCache(FileCache, "File Cache");
                    SafePruneCache(GZipFileCache, "GZipped File Cache");
                    SafePruneCache(ZippedFileCache, "Zipped File Cache");
                }
            }
            catch (ThreadAbortException ex)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server.Session", "File Cache Maintenance thread exiting due to thread abort",
                    "No new thread will be started; we're assuming the process is exiting.");
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "File Cache Maintenance thread failed",
                            "A new thread will be created in a moment to resume maintenance.\r\nException: {0}", ex.Message);

                //If we fail at the top level, start over.  We should never fail at the top level due to exceptions we're handling internally.
                StartFileCacheManager();
            }
        }

        /// <summary>
        /// Call prune, handle and report any exceptions
        /// </summary>
        /// <param name="cache"></param>
        /// <param name="name"></param>
        private static void SafePruneCache(FileCache cache, string name)
        {
            try
            {
                cache.Prune();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.File Cache", "Failed to prune file cache due to exception",
                    "We will continue to attempt it later.\r\nCache: {0}\r\nException: {1}", name, ex.Message);
            }
        }

        /// <summary>
        /// Called by ASP.NET to initialize our HTTP module
        /// </summary>
        /// <param name="context"></param>
        /// <remarks>
        /// We can't currently take the hub online here due to a .NET framework bug:
        /// https://connect.microsoft.com/VisualStudio/feedback/details/434263/system-web-stacktrace-not-written-to-disk-before-application-pool-recycle
        /// (see http://forums.asp.net/p/1483215/3814274.aspx#3814274 for more context)
        /// </remarks>
        private void OnInitialize(HttpApplication context)
        {
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Starting hub activation", "We will bring all of the hub capabilities online.");

            // get our context and then update the configuration and fix any hiccups
            ServerConfiguration config = ServerConfiguration.CurrentConfiguration();
            config.Sanitize();
            // Made before the repository opens so that Context, Customers and the cache properties
            // work even when the open fails and the hub stays in maintenance.
            s_ServerManager = new ServerContext(false, config);

            bool repositoryOpened = false;

            //open our repository
            try
            {
                s_ServerManager.OpenRepository();
                repositoryOpened = true;
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Failed to open repository, hub can't come online",
                                 "While attempting to open the repository an exception was thrown.  We will stay in maintenance.\r\nException: {0}", ex.Message);
            }

            //nothing should be sending files yet... maybe the one handler-only things should be the only thing coming online at this point...
            FileCache fileCache = FileCache;
            FileCache gzipCache = GZipFileCache;
            FileCache zipCache = ZippedFileCache;

            if (repositoryOpened)
            {
                // we can start our timer maintenance here as its low priority and respond gracefully to a session manager reported availability flag
                StartFileCacheManager();           

                //we're online, now we can tell the world.
                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Completed hub activation", "All hub capabilities started.");
                s_Initialized = true;
            }
        }

        /// <summary>
        /// Starts our async cache maintenance operation
        /// </summary>
        private void StartFileCacheManager()
        {
            // This runs on a dedicated background thread rather than a timer, so there is never
            // more than one prune pass at a time, and IsBackground lets the process exit without
            // waiting on the endless loop.
            var fileMaintenanceTask = new Thread(AsyncCacheMaintenaceMain);
            fileMaintenanceTask.Name = "Garvatec File Cache Manager";
            fileMaintenanceTask.TrySetApartmentState(ApartmentState.MTA);
            fileMaintenanceTask.IsBackground = true;
            fileMaintenanceTask.Start();
        }

        /// <summary>
        /// Handle a Customers type command.  For all remaining parsing, remove the context to the customer tokens are the new context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseCustomerCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;
            string customerUrl = (currentToken == null) ? null : currentToken.Value;
            Tenant customer = null;
            if (s_ServerManager != null)
            {
                if (!string.IsNullOrEmpty(customerUrl))
                {
                    // On a miss the tenant list is refreshed once and looked up again, so a newly
                    // added customer is found without a restart; a second miss leads to a 404.
                    if (s_ServerManager.LocalTenants.TryGetValue(customerUrl, out customer) == false)
                    {
                        //customer might be new, refresh
                        s_ServerManager.LocalTenants.Refresh();
                        s_ServerManager.LocalTenants.TryGetValue(customerUrl, out customer);
                    }
                }
            }

            if (customer == null)
            {
                GenerateFileNotFound(context, "No customer exists with the name " + (customerUrl ?? string.Empty));
                success = false;
            }
            else
            {
                currentRequest.CustomerId = customer.Id;

                //remove this context
                if ((currentToken.Next == null) || (currentToken.Next.Value == "IMAGES") || (currentToken.Next.Value == "DOWNLOADS") || (currentToken.Next.Value == "SITE") || (currentToken.Next.Value == "TEMPLATES"))
                {
                    if (currentToken.Next != null)
                    {
                        //the server has provided us additional path values we should treat it like a default page handler.
                        string serverHitPath = string.Empty;
                        var currenToken = currentToken.List.First;
                        while (currenToken != null)
                        {
                            serverHitPath = serverHitPath + "/" + currenToken.Value;
                            if (ReferenceEquals(currenToken, currentToken))
                            {
                                serverHitPath = serverHitPath + "/" + currenToken.Next.Value;
                                break;
                            }
                            currenToken = currenToken.Next;
                        }
                        string fullPath = VirtualPathUtility.ToAppRelative(context.Request.Url.AbsolutePath);
                        if (fullPath.StartsWith("~/"))
                        {
                            fullPath = fullPath.Substring(2);
                        }
                        string[] pathParts = fullPath.Split(s_PathDelimiters, StringSplitOptions.RemoveEmptyEntries);
                        int prefixCount = serverHitPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Length;
                        string requestedFile = (prefixCount < pathParts.Length) ? string.Join("/", pathParts, prefixCount, pathParts.Length - prefixCount) : string.Empty;
                        if ((requestedFile.Length > 0) && (fullPath.EndsWith("/") || fullPath.EndsWith(@"\")))
                        {
                            requestedFile = requestedFile + "/";
                        }
                        switch (currentToken.Next.Value)
                        {
                            case "SITE":
                                TransferToSitePage(context, requestedFile);
                                break;
                            case "TEMPLATES":
                                TransferToTemplates(context, requestedFile);
                                break;
                            case "IMAGES":
                                TransferToImages(context, requestedFile);
                                break;
                            case "DOWNLOADS":
                                TransferToDownloads(context, requestedFile);
                                break;
                        }
                    }
                    currentRequest.Command = SessionDataHandlerCommand.None;
                }
                else
                {
                    //hubs are the only thing currently managed
                    switch (currentToken.Next.Value)
                    {
                        case "HUB":
                            success = ParseHubCommand(context, currentRequest, currentToken.Next.Next);
                            break;
                        default:
                            currentRequest.Command = SessionDataHandlerCommand.None;
                            break;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Handle a Host type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseHostCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;
            string hostId = currentToken.Value;
            Guid clientHostId = Guid.Empty;
            // Only the 36-character form with dashes is tried; any other length, or a parse
            // failure, leaves Guid.Empty and is treated as not found. The same check in the other
            // parsers also means a literal all-zero id is refused.
            if (hostId.Length == 36)
            {
                try
                {
                    clientHostId = new Guid(hostId);
                }
                catch
                { }
            }
            if (clientHostId == Guid.Empty)
            {
                GenerateFileNotFound(context, "No host found with id " + hostId);
                success = false;
            }
            else
            {
                currentRequest.ClientHostId = clientHostId;

                if (currentToken.Next == null)
                {
                    GenerateBadRequest(context, "No command received");
                    success = false;
                }
                else if (currentToken.Next.Next == null)
                {
                    switch (currentToken.Next.Value)
                    {
                        case "REQUESTEDSESSIONS.XML":
                            currentRequest.Command = SessionDataHandlerCommand.RequestedSessionsList;
                            break;
                        default:
                            GenerateBadRequest(context, "No command received");
                            success = false;
                            break;
                    }
                }
                else
                {
                    switch (currentToken.Next.Value)
                    {
                        case "SESSIONS":
                            success = ParseSessionCommand(context, currentRequest, currentToken.Next.Next);
                            break;
                        default:
                            GenerateBadRequest(context, "No command received");
                            success = false;
                            break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Handle a hub type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseHubCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;

            if (currentToken == null)
            {
                GenerateBadRequest(context, "No command received for hub");
                success = false;
            }
            else if (currentToken.Next == null)
            {
                switch (currentToken.Value)
                {
                    case "CONFIGURATION.XML":
                        currentRequest.Command = SessionDataHandlerCommand.HubConfiguration;
                        break;
                    case "SESSIONSVERSION.XML":
                        currentRequest.Command = SessionDataHandlerCommand.SessionsVersion;
                        break;
                    case "SESSIONHEADERS.XML":
                        currentRequest.Command = SessionDataHandlerCommand.SessionsSummariesList;
                        break;
                    case "REPOSITORYSUBMISSIONMETRICS.XML":
                        currentRequest.Command = SessionDataHandlerCommand.SubmissionMetrics;
                        break;
                    default:
                        GenerateBadRequest(context, "No command received for hub");
                        success = false;
                        break;
                }
            }
            else
            {
                switch (currentToken.Value)
                {
                    case "HOSTS":
                        success = ParseHostCommand(context, currentRequest, currentToken.Next);
                        break;
                    case "REPOSITORIES":
                        success = ParseRepositoryCommand(context, currentRequest, currentToken.Next);
                        break;
                    case "SESSIONS":
                        success = ParseSessionCommand(context, currentRequest, currentToken.Next);
                        break;
                    case "NOTIFICATIONS":
                        success = ParseNotificationCommand(context, currentRequest, currentToken.Next);
                        break;
                    case "ADDINS":
                        success = ParseAddInCommand(context, currentRequest, currentToken.Next);
                        break;
                    default:
                        // The message quotes the next token, not the one that didn't match.
                        GenerateBadRequest(context, "Unexpected command received for hub: " + currentToken.Next.Value);
                        success = false;
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Handle a addin type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseAddInCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;
            if (currentToken.Next == null)
            {
                GenerateBadRequest(context, "No command received for add in");
                success = false;
            }
            else
            {
                string installedName = currentToken.Value;
                switch (currentToken.Next.Value)
                {
                    case "COMMON.XML":
                        currentRequest.AddInName = installedName;
                        currentRequest.Command = SessionDataHandlerCommand.AddInCommonConfiguration;
                        break;
                    case "HUB.XML":
                        currentRequest.AddInName = installedName;
                        currentRequest.Command = SessionDataHandlerCommand.AddInHubConfiguration;
                        break;
                    case "CREDENTIALS.BIN":
                        currentRequest.AddInName = installedName;
                        currentRequest.Command = SessionDataHandlerCommand.AddInHubCredentials;
                        break;
                    default:
                        GenerateBadRequest(context, "Unexpected command received for addin: " + currentToken.Next.Value);
                        success = false;
                        break;
                }
            }            

            return success;
        }

        /// <summary>
        /// Handle a notification (hub level) type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseNotificationCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;

            if (currentToken.Next == null)
            {
                GenerateBadRequest(context, "No command received for notification");
                success = false;
            }
            else
            {
                switch (currentToken.Value)
                {
                    case "TARGETS":
                        success = ParseNotificationTargetCommand(context, currentRequest, currentToken.Next);
                        break;
                    case "RULES":
                        success = ParseNotificationRuleCommand(context, currentRequest, currentToken.Next);
                        break;
                    case "SUPPRESSIONRULES":
                        success = ParseNotificationSuppressionRuleCommand(context, currentRequest, currentToken.Next);
                        break;
                    default:
                        GenerateBadRequest(context, "Unexpected command received for notification: " + currentToken.Next.Value);
                        success = false;
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Handle a notification target type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseNotificationTargetCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;

            if (currentToken.Next == null)
            {
                switch (currentToken.Value)
                {
                    case "TARGETS.XML":
                        currentRequest.Command = SessionDataHandlerCommand.NotificationTargetsList;
                        break;
                    default:
                        GenerateBadRequest(context, "No command received for notification target");
                        success = false;
                        break;
                }
            }
            else
            {
                //the target id and a target command
                string targetId = currentToken.Value;
                Guid notificationTargetId = Guid.Empty;
                if (targetId.Length == 36)
                {
                    try
                    {
                        notificationTargetId = new Guid(targetId);
                    }
                    catch
                    {
                    }
                }
                if (notificationTargetId == Guid.Empty)
                {
                    GenerateBadRequest(context, "Unexpected command received for notification target: " + currentToken.Value);
                    success = false;
                }
                else
                {
                    currentRequest.NotificationTargetId = notificationTargetId;

                    //What action do we want to perform?
                    if (currentToken.Next == null)
                    {
                        GenerateBadRequest(context, "No notification target command received");
                        success = false;
                    }
                    else if (currentToken.Next.Next == null)
                    {
                        //We better have one
                        switch (currentToken.Next.Value)
                        {
                            case "TARGET.XML":
                                currentRequest.Command = SessionDataHandlerCommand.NotificationTarget;
                                break;
                            default:
                                GenerateBadRequest(context, "Unexpected command received for notification target: " + currentToken.Value);
                                success = false;
                                break;
                        }
                    }
                    else
                    {
                        GenerateBadRequest(context, "Extra data received");
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Handle a notification rule type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseNotificationRuleCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;

            if (currentToken.Next == null)
            {
                switch (currentToken.Value)
                {
                    case "RULES.XML":
                        currentRequest.Command = SessionDataHandlerCommand.NotificationRulesList;
                        break;
                    default:
                        GenerateBadRequest(context, "No command received for notification rule");
                        success = false;
                        break;
                }
            }
            else
            {
                //the token id and a token command
                string ruleId = currentToken.Value;
                Guid notificationRuleId = Guid.Empty;
                if (ruleId.Length == 36)
                {
                    try
                    {
                        notificationRuleId = new Guid(ruleId);
                    }
                    catch
                    {
                    }
                }
                if (notificationRuleId == Guid.Empty)
                {
                    GenerateBadRequest(context, "Unexpected command received for notification rule: " + currentToken.Value);
                    success = false;
                }
                else
                {
                    currentRequest.NotificationRuleId = notificationRuleId;

                    //What action do we want to perform?
                    if (currentToken.Next == null)
                    {
                        GenerateBadRequest(context, "No notification rule command received");
                        success = false;
                    }
                    else if (currentToken.Next.Next == null)
                    {
                        //We better have one
                        switch (currentToken.Next.Value)
                        {
                            case "RULE.XML":
                                currentRequest.Command = SessionDataHandlerCommand.NotificationRule;
                                break;
                            default:
                                GenerateBadRequest(context, "Unexpected command received for notification rule: " + currentToken.Value);
                                success = false;
                                break;
                        }
                    }
                    else
                    {
                        GenerateBadRequest(context, "Extra data received");
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Handle a notification suppression type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseNotificationSuppressionRuleCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;

            if (currentToken.Next == null)
            {
                switch (currentToken.Value)
                {
                    case "RULES.XML":
                        currentRequest.Command = SessionDataHandlerCommand.NotificationSuppressionRulesList;
                        break;
                    default:
                        GenerateBadRequest(context, "No command received for notification suppression rule");
                        success = false;
                        break;
                }
            }
            else
            {
                //the target id and a target command
                string ruleId = currentToken.Value;
                Guid notificationRuleId = Guid.Empty;
                if (ruleId.Length == 36)
                {
                    try
                    {
                        notificationRuleId = new Guid(ruleId);
                    }
                    catch
                    {
                    }
                }
                if (notificationRuleId == Guid.Empty)
                {
                    GenerateBadRequest(context, "Unexpected command received for notification suppression rule: " + currentToken.Value);
                    success = false;
                }
                else
                {
                    currentRequest.NotificationSuppressionRuleId = notificationRuleId;
                    //What action do we want to perform?
                    if (currentToken.Next == null)
                    {
                        GenerateBadRequest(context, "No notification suppression rule command received");
                        success = false;
                    }
                    else if (currentToken.Next.Next == null)
                    {
                        //We better have one
                        switch (currentToken.Next.Value)
                        {
                            case "RULE.XML":
                                currentRequest.Command = SessionDataHandlerCommand.NotificationSuppressionRule;
                                break;
                            default:
                                GenerateBadRequest(context, "Unexpected command received for notification suppression rule: " + currentToken.Value);
                                success = false;
                                break;
                        }
                    }
                    else
                    {
                        GenerateBadRequest(context, "Extra data received");
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Handle a repository type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseRepositoryCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;
            string repositoryId = currentToken.Value;
            Guid repositoryGuid = Guid.Empty;
            if (repositoryId.Length == 36)
            {
                try
                {
                    repositoryGuid = new Guid(repositoryId);
                }
                catch
                {
                }
            }
            if (repositoryGuid == Guid.Empty)
            {
                GenerateFileNotFound(context, "No repository found with id " + repositoryId);
                success = false;
            }
            else
            {
                currentRequest.RepositoryId = repositoryGuid;
                if (currentToken.Next == null)
                {
                    GenerateBadRequest(context, "No command received for repository");
                    success = false;
                }
                else if (currentToken.Next.Next == null)
                {
                    switch (currentToken.Next.Value)
                    {
                        case "SESSIONSVERSION.XML":
                            currentRequest.Command = SessionDataHandlerCommand.SessionsVersion;
                            break;
                        case "ACCESSTOKEN.BIN":
                            currentRequest.Command = SessionDataHandlerCommand.AccessToken;
                            break;
                        case "REPOSITORY.XML":
                            currentRequest.Command = SessionDataHandlerCommand.ClientRepository;
                            break;                           
                        default:
                            GenerateBadRequest(context, "No command received repository");
                            success = false;
                            break;
                    }
                }
                else
                {
                    GenerateBadRequest(context, "Extra data received");
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Handle a session type command.  
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseSessionCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;
            string sessionId = currentToken.Value;
            Guid sessionGuid = Guid.Empty;
            if (sessionId.Length == 36)
            {
                try
                {
                    sessionGuid = new Guid(sessionId);
                }
                catch
                {
                }
            }
            if (sessionGuid == Guid.Empty)
            {
                GenerateFileNotFound(context, "No session found with id " + sessionId);
                success = false;
            }
            else
            {
                currentRequest.SessionId = sessionGuid;
                if (currentToken.Next == null)
                {
                    GenerateBadRequest(context, "No command received");
                    success = false;
                }
                else if (currentToken.Next.Next == null)
                {
                    switch (currentToken.Next.Value)
                    {
                        case "SESSION.GLF":
                            currentRequest.Command = SessionDataHandlerCommand.SessionData;
                            currentRequest.Compression = ContentCompression.None;
                            break;
                        case "SESSION.GZ":
                            currentRequest.Command = SessionDataHandlerCommand.SessionData;
                            currentRequest.Compression = ContentCompression.GZip;
                            break;
                        case "SESSION.ZIP":
                            currentRequest.Command = SessionDataHandlerCommand.SessionData;
                            currentRequest.Compression = ContentCompression.ZipFile;
                            break;
                        case "SESSION.HDR":
                        case "SESSION.XML":
                            currentRequest.Command = SessionDataHandlerCommand.SessionSummary;
                            break;
                        case "FILES.XML":
                            currentRequest.Command = SessionDataHandlerCommand.SessionFilesList;
                            break;
                        default:
                            GenerateBadRequest(context, "No command received");
                            success = false;
                            break;
                    }
                }
                else
                {
                    switch (currentToken.Next.Value)
                    {
                        case "FILES":
                            success = ParseSessionFragmentCommand(context, currentRequest, currentToken.Next.Next);
                            break;
                        default:
                            GenerateBadRequest(context, "Invalid command received");
                            success = false;
                            break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Handle a session fragment type command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="currentRequest"></param>
        /// <param name="currentToken"></param>
        /// <returns></returns>
        private static bool ParseSessionFragmentCommand(HttpContext context, SessionDataRequest currentRequest, LinkedListNode<string> currentToken)
        {
            bool success = true;

            // The file token must be the last one in the path.
            if (currentToken.Next != null)
            {
                //only two valid outcomes
                GenerateBadRequest(context, "Extra data received");
                return false;
            }

            // The first dot must come right after a 36-character id, e.g. "<36-char id>.GZ"; an id
            // with dots of its own, or with no extension, is not accepted.
            int separatorPosition = currentToken.Value.IndexOf(".");
            Guid fileId = Guid.Empty;
            if (separatorPosition == 36)
            {
                //parse it
                string text = currentToken.Value.Substring(0, separatorPosition);
                try
                {
                    fileId = new Guid(text);
                }
                catch { }
            }

            if (fileId == Guid.Empty)
            {
                GenerateFileNotFound(context, "No session file found with id " + currentToken.Value);
                success = false;
            }
            else
            {
                currentRequest.FileId = fileId;
                // Always true, because the check above has already returned when there was a
                // following token.
                if (currentToken.Next == null)
                {
                    //the rest of it is the file extension
                    string extension = null;
                    if ((separatorPosition + 1) < currentToken.Value.Length)
                    {
                        extension = currentToken.Value.Substring(separatorPosition + 1);
                    }

                    switch (extension)
                    {
                        case "GLF":
                            currentRequest.Command = SessionDataHandlerCommand.SessionData;
                            currentRequest.Compression = ContentCompression.None;
                            break;
                        case "GZ":
                            currentRequest.Command = SessionDataHandlerCommand.SessionData;
                            currentRequest.Compression = ContentCompression.GZip;
                            break;
                        case "ZIP":
                            currentRequest.Command = SessionDataHandlerCommand.SessionData;
                            currentRequest.Compression = ContentCompression.ZipFile;
                            break;
                        default:
                            GenerateBadRequest(context, "No command received");
                            success = false;
                            break;
                    }
                }
                else
                {
                    GenerateBadRequest(context, "Extra data received");
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Transfers a request to the site routines
        /// </summary>
        /// <param name="context"></param>
        /// <param name="path"></param>
        private static void TransferToDownloads(HttpContext context, string path)
        {
            //attempt ot parse out any extension from the path
            string downloadPath = "~/DOWNLOADS" + (((string.IsNullOrEmpty(path) == false) && (path[0] == '/')) ? path : "/" + (string.IsNullOrEmpty(path) ? string.Empty : path));

            context.RewritePath(downloadPath, true);
        }

        /// <summary>
        /// Transfers a request to the image handler
        /// </summary>
        /// <param name="context"></param>
        /// <param name="path"></param>
        private static void TransferToImages(HttpContext context, string path)
        {
            //attempt ot parse out any extension from the path
            string imagePath = "~/IMAGES" + (((string.IsNullOrEmpty(path) == false) && (path[0] == '/')) ? path : "/" + (string.IsNullOrEmpty(path) ? string.Empty : path));

            context.RewritePath(imagePath, true);
        }

        /// <summary>
        /// Transfers a request to the site routines
        /// </summary>
        /// <param name="context"></param>
        /// <param name="path"></param>
        private static void TransferToSitePage(HttpContext context, string path)
        {
            //attempt ot parse out any extension from the path
            string sitePath = "~/SITE" + (((string.IsNullOrEmpty(path) == false) && (path[0] == '/')) ? path : "/" + (string.IsNullOrEmpty(path) ? string.Empty : path));

            context.RewritePath(sitePath, true);
        }

        /// <summary>
        /// Transfers a request to the ajax template handler
        /// </summary>
        /// <param name="context"></param>
        /// <param name="path"></param>
        private static void TransferToTemplates(HttpContext context, string path)
        {
            //attempt ot parse out any extension from the path
            string templatePath = "~/TEMPLATES" + (((string.IsNullOrEmpty(path) == false) && (path[0] == '/')) ? path : "/" + (string.IsNullOrEmpty(path) ? string.Empty : path));

            context.RewritePath(templatePath, true);
        }

        #region Event Handlers

        /// <summary>
        /// Called at the start of every request.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private static void OnBeginRequest(object source, EventArgs e)
        {
            var application = (HttpApplication)source;
            var context = application.Context;
            // Set on every request, not only on the ones this module routes, because the timeout
            // has to be in place before the handler that runs the request is chosen.
            context.Server.ScriptTimeout = LongRequestTimeOut;

            //Note: The providers already influence output caching, so we aren't going to organize it much here - all the
            //handlers can sort the initial validation out themselves.

            //Before we consider caching, validate our request against the hub status (some authorized access must be available even with invalid hubs)            
            Uri requestUrl = context.Request.Url;
            string absolutePath = requestUrl.AbsolutePath;
            // With an empty path there is nothing to route, so the request is left for the rest of
            // the pipeline to handle.
            if (string.IsNullOrEmpty(absolutePath))
            {
                //there are many cases where I've seen this string get nothing -- most notably with output caching enabled.
                return;
            }
            string relativePath = VirtualPathUtility.ToAppRelative(absolutePath);
            if (relativePath.StartsWith("~/"))
            {
                relativePath = relativePath.Substring(2);
            }
            relativePath = relativePath.ToUpperInvariant();
            // Path matching is case-insensitive only because the whole relative path is
            // upper-cased here; every token compared below (CUSTOMERS, HUB, SESSION.GLF and so on)
            // must therefore be written in upper case. Splitting on both slash styles with
            // RemoveEmptyEntries means "HUB//SESSIONS" and "HUB\SESSIONS" give the same tokens as
            // "HUB/SESSIONS".
            string[] requestedPath = relativePath.Split(s_PathDelimiters, StringSplitOptions.RemoveEmptyEntries);

            if (requestedPath.Length == 0)
            {
                //we're really not interested in this request
                return;
            }

            if ((string.Equals(requestedPath[0], "CUSTOMERS") == false) && (string.Equals(requestedPath[0], "HUB") == false))
            {
                //we're really not interested in this request
                return;
            }

            //ok, we assume this is for us at this point

            var currentRequest = new SessionDataRequest();
            // Status is read once, outside the lock, so the logging decision and the maintenance
            // check below both use the same value even if the hub status changes mid-request.
            HubStatusXml status = Context.Status;

            //We use an explicit lock here to make sure the rest of our statements are not executed while another thread is doing the same thing (wasted effort)
            // (which is likely to happen if we pause the hub sync service while users are attempting to download sessions).
            //
            // We only go into the lock if we feel fairly confident there's a status change we need to deal with.  This avoids excessive locking and still gets the job done rapidly
            // since we should see a status change on all threads pretty much immediately on our next data request.
            //
            // We keep a copy of the current status in s_LastRequestStatus to act as a backup response generator when SessionDataManager.Status is locked.  
            // There's now a chance of odd behavior if we do a lock and fail to make it all the way through here where we update s_LastRequestStatus, I think, but I think it
            // should be as rare as the "ignored request logging" and I don't want to combine the two.
            lock (s_Lock)
            {
                // Only a status change enters the logging switch, so each transition is logged
                // once across all threads rather than once per request; s_LastRequestStatus is
                // updated inside the same lock so two threads seeing the same change don't both
                // log it.
                if (status != s_LastRequestStatus)
                {
                    //These change rarely enough that we will probably want to log them at Notice severity once we make operations-focused logging a feature
                    switch (status)
                    {
                        case HubStatusXml.Available:
                            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Session", "Hub now available - Requests will be processed", 
                                "We are transitioning to {0} from {1}.", status, s_LastRequestStatus);
                            break;
                        case HubStatusXml.Maintenance:
                            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Hub in Maintenance - Requests will be ignored",
                                "The caller will be informed that the server is unavailable.  We won't log about further maintenance requests.\r\nRequested Path: {0}\r\nUser Host Address: {1}",
                                requestUrl.AbsolutePath, context.Request.UserHostAddress);
                            //definitely not very interesting at the moment
                            break;
                        case HubStatusXml.Expired:
                            Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Hub is Expired - Data can't be exchanged",
                                "The caller will be informed that the server is unavailable.  We won't log about further expired requests.\r\nRequested Path: {0}\r\nUser Host Address: {1}",
                                requestUrl.AbsolutePath, context.Request.UserHostAddress);
                            break;
                    }
                    s_LastRequestStatus = status;
                }
            }

            //validate the current operational status of the server
            if (status == HubStatusXml.Maintenance)
            {
                // Maintenance is checked before any path parsing, so during maintenance every
                // CUSTOMERS or HUB request gets a 503 whatever its shape. Expired is logged above
                // but not refused here, so those requests continue into routing.
                GenerateServiceUnavailable(context, "The hub server is currently in maintenance");
                return;
            }

            currentRequest.HttpMethod = GetEffectiveMethod(context.Request);

            //Our "router" approach here is to strip off each section of the path and handle the sections in turn.

            var tokens = new LinkedList<string>(requestedPath);
            bool success = false;

            string firstToken = tokens.First.Value;
            switch (firstToken)
            {
                case "CUSTOMERS":
                    // When the hub is not multitenant, success stays false, so any CUSTOMERS path
                    // falls into the invalid-request logging below.
                    if (MultiTennant)
                    {
                        success = ParseCustomerCommand(context, currentRequest, tokens.First.Next);
                    }
                    break;
                case "HUB":
                    success = ParseHubCommand(context, currentRequest, tokens.First.Next);
                    break;
            }

            // The Parse methods have already written the error response (400 or 404) before
            // returning false; this block only logs, reusing the status code and description they
            // set. The one exception is a CUSTOMERS path on a single-tenant hub, which reaches
            // here with no response written.
            if (success == false)
            {
                //at this point the request was for the right hub, but the request wasn't of a form we were prepared for
                var stringBuilder = new StringBuilder(1024);
                foreach (var token in requestedPath)
                {
                    stringBuilder.AppendFormat("\"{0}\"\r\n", token);
                }

                HttpResponse response = context.Response;
                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", response.StatusDescription ?? "Invalid request received",
                            "Unable to process a request provided by a client.  The client will get an Http {0} response.\r\nOriginal URL:{1}\r\nAbsolute Path:{2}\r\nParsed Tokens:\r\n{3}",
                            response.StatusCode, requestUrl.PathAndQuery, relativePath, stringBuilder.ToString());
                return;
            }

            //Deal with any anonymous commands 
            switch (currentRequest.Command)
            {
                // Command None comes from the customer routes that were either rewritten to a
                // static area (SITE, IMAGES and so on) or had nothing after them; the request is
                // stored for later handlers but not rewritten to the session handler.
                case SessionDataHandlerCommand.None:
                    //we don't have anything more to do here - so short circuit to avoid the extra 30ms or so we'd spend continuing, 
                    //  performing an unnecessary rewrite, and starting a new thread later merely to handle this request.
                    context.Items[SessionDataHandler.RequestContextKey] = currentRequest;
                    return;
            }

            //Collect any extra authentication headers
            string authenticationHeader = context.Request.Headers["Authorization"];
            if (string.IsNullOrEmpty(authenticationHeader) == false)
            {
                var type = SessionDataRequestAuthType.None;
                // The header is split on spaces and read as "scheme: value" pairs, e.g.
                // "Garvatec-Shared: abc123" sets type SharedSecret and hash "abc123". If more than
                // one value follows a scheme, each overwrites the last, so the final token wins.
                string[] authParts = authenticationHeader.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                bool expectAuthValue = false;
                for (int index = 0; index < authParts.Length; index++)
                {
                    var part = authParts[index].Trim();
                    if (part.Equals("Garvatec-Repository:", StringComparison.OrdinalIgnoreCase))
                    {
                        type = SessionDataRequestAuthType.ClientRepository;
                        expectAuthValue = true;
                        continue;                        
                    }
                    if (part.Equals("Garvatec-Shared:", StringComparison.OrdinalIgnoreCase))
                    {
                        type = SessionDataRequestAuthType.SharedSecret;
                        expectAuthValue = true;
                        continue;
                    }
                    if (string.IsNullOrEmpty(part))
                    {
                        expectAuthValue = false;
                        continue;
                    }
                    if (expectAuthValue)
                    {
                        currentRequest.AuthenticationHash = part;
                        currentRequest.AuthenticationType = type;
                        continue;
                    }
                }
            }

            //If no client repository was specified in the route, see if one exists as part of the header.
            string repositoryHeader = context.Request.Headers["X-Garvatec-Repository"];
            // A repository id from the route (set by ParseRepositoryCommand) takes precedence; the
            // header is only used when the route carried none.
            if ((string.IsNullOrEmpty(repositoryHeader) == false) && (currentRequest.RepositoryId == Guid.Empty))
            {
                try
                {
                    // Unlike the route parsers, this accepts any format the Guid constructor takes
                    // (with or without dashes or braces), and a parse failure stops the request
                    // with a 400 instead of falling through.
                    currentRequest.RepositoryId = new Guid(repositoryHeader.Trim());
                }
                catch(Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Session", "Invalid Command Received",
                        "A repository Id header was provided but couldn't be parsed.  The client will get an Http 400 response.\r\nOriginal URL:{0}\r\nAbsolute Path:{1}\r\nRepository Header:{2}\r\n",
                        requestUrl.PathAndQuery, relativePath, repositoryHeader);
                    ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest, "Bad Request: Unable to parse repository id.");
                    return;
                }
            }

            //Collect the timestamps
            string timestampHeader = context.Request.Headers["X-Request-Timestamp"];
            if (string.IsNullOrEmpty(timestampHeader) == false)
            {
                DateTimeOffset clientTimestamp;
                // TryParse uses the server's current culture and, for a value with no offset,
                // assumes the local offset, so the same header text can give different instants on
                // differently configured servers.
                if (DateTimeOffset.TryParse(timestampHeader, out clientTimestamp))
                {
                    currentRequest.ClientTimestamp = clientTimestamp;
                }
                else
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Invalid Command Received",
                        "A request timestamp header was provided but couldn't be parsed.  The client will get an Http 400 response.\r\nOriginal URL:{0}\r\nAbsolute Path:{1}\r\nTimestamp Header:{2}\r\n",
                        requestUrl.PathAndQuery, relativePath, timestampHeader);
                    ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest, "Bad Request: Unable to parse client timestamp.");
                    return;
                }
            }

            //Parse the extra hashing headers
            string hashHeader = context.Request.Headers["X-Garvatec-Hash"];
            if (string.IsNullOrEmpty(hashHeader) == false)
            {
                currentRequest.SHA1Hash = hashHeader.Trim();
            }
            //Parse the public key header
            currentRequest.PublicKey = context.Request.Headers["Garvatec-Client-Public-Key"];

            //Stick the request in the HTTP context where it can be fetched if needed.
            context.Items[SessionDataHandler.RequestContextKey] = currentRequest;

            //now rewrite the path to our handler            
            context.RewritePath(SessionDataHandler.HandlerEntryUrl, false);
        }

        #endregion

        #region Error Handling

        /// <summary>
        /// Post a standard HTTP Bad Request response.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="extendedMessage"></param>
        private static void GenerateBadRequest(HttpContext context, string extendedMessage)
        {
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.BadRequest, "BAD REQUEST: " + (extendedMessage ?? string.Empty));
        }

        /// <summary>
        /// Post a standard HTTP Service Unavailable response.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="extendedMessage"></param>
        private static void GenerateServiceUnavailable(HttpContext context, string extendedMessage)
        {
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.ServiceUnavailable, "SERVICE UNAVAILALBE: " + (extendedMessage ?? string.Empty));
        }

        /// <summary>
        /// Post a standard HTTP Not Found response.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="extendedMessage"></param>
        private static void GenerateFileNotFound(HttpContext context, string extendedMessage)
        {
            ServerTools.SendResponse(context, System.Net.HttpStatusCode.NotFound, "NOT FOUND: " + (extendedMessage ?? string.Empty));
        }

        #endregion

        /// <summary>
        /// Uses X-Request-Method to determine the HTTP Method if one is provided, otherwise just returns the current HTTP Method for the HttpRequest
        /// </summary>
        /// <param name="request">The http reqest to evaluate </param>
        /// <returns>The HTTP method selected.</returns>
        private static string GetEffectiveMethod(HttpRequest request)
        {
            string result = request.Headers["X-Request-Method"];
            if (string.IsNullOrEmpty(result) == false)
            {
                // The override is upper-cased and trimmed before matching, so " put" counts as
                // PUT; anything else is logged and ignored, and the real method is used.
                result = result.ToUpperInvariant().Trim();

                switch (result)
                {
                    case "PUT":
                        return result;
                    case "POST":
                        return result;
                    case "DELETE":
                        return result;
                    case "GET":
                        return result;
                }

                Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Session", "Invalid Command Received", 
                    "A method override header was specified but wasn't a valid HTTP Method.  Processing will continue under the actual HTTP method.\r\nMethod Header:{0}\r\n", 
                    result);
                result = request.HttpMethod;
            }
            else
            {
                result = request.HttpMethod;
            }
            return result;
        }
    }
}
