using System;
using System.Collections.Generic;
using System.Diagnostics;

using Garvatec.Analyst.AddIn;
using Garvatec.AddIn.SolvaLix.Internal;
using Garvatec.AddIn.SolvaLix.Properties;
using Garvatec.Analyst.Data;
using Solvalix.Gemini.Api;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Entity;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Gemini-specific implementation of IAddInController
    /// </summary>
    [GarvatecAddIn("Gemini 5", Description = "Integrates Garvatec with the SolvaLix Gemini Defect Tracking & Project Managment System (www.SolvaLix.com) providing automatic exception management and integrated issue management. Supports Gemini 5 and later.", 
        ConfigurationEditor = typeof(ConfigurationEditor), 
        CommonConfiguration = typeof(CommonConfig), 
        UserConfiguration = typeof(UserConfig),
        HubConfiguration = typeof(HubConfig))]
    public class AddInController : IAddInController
    {
        /// <summary>Category for our log messages.</summary>
        public const string LogCategory = "AddIn.SolvaLix";
        /// <summary>The credentials key to store the server credentials under (only matters once we do user/server credentials).</summary>
        public const string ServerCredentialsKey = "Gemini";
        /// <summary>First mapping-related field.</summary>
        public const string SessionIdsField = "Garvatec Session Ids";
        /// <summary>Third mapping-related field.</summary>
        public const string FingerprintField = "Garvatec Fingerprint";
        /// <summary>Fourth mapping-related field.</summary>
        public const string TopVersionField = "Garvatec Top Version";
        /// <summary>Fifth mapping-related field.</summary>
        public const string ErrorCountField = "Garvatec Error Count";
        /// <summary>Sixth mapping-related field.</summary>
        public const string SessionCountField = "Garvatec Session Count";
        /// <summary>Tag for the issue indicating it should display in the issue tracker.</summary>
        public const string GarvatecTagField = "Garvatec Tag";

        /// <summary>URL to let users register for a Gemini account.</summary>
        private const string GetGeminiUrl = "http://www.geminiplatform.com/free-trial?partner=garvatec";

        /// <summary>
        /// ServiceManager, User, GeminiConfigCache, IssueList, m_FieldList and the schema flag are
        /// all read and created under this one lock. The lock is reentrant on the same thread, so
        /// the nested property calls below do not deadlock.
        /// </summary>
        private readonly object m_ServerLock = new object(); //used to synchronize all the components related to the server connection

        private IAddInContext m_Context;
        private CommonConfig m_CommonConfig;
        private UserConfig m_UserConfig;
        private HubConfig m_HubConfig;
        private ServiceManager m_ServiceManager;
        private UserDto m_User;   //cache of server user information
        private GeminiConfigCache m_GeminiCache;
        private bool m_ServerSchemaValid;
        /// <summary>
        /// Keys are matched case-insensitively, the same way EnsureFieldExists matches names on the
        /// server. The whole map is replaced, not merged, each time the schema is refreshed.
        /// </summary>
        private Dictionary<string, CustomFieldDto> m_FieldList = new Dictionary<string, CustomFieldDto>(StringComparer.OrdinalIgnoreCase); //the list of fields we're using (including the default ones not configured explicitly)

        private IssueList m_IssueList;

        /// <summary>
        /// Fires when we have fetched a new object list and reset our issue list object.
        /// </summary>
        public event EventHandler IssueListChanged;

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>Initializes the controller and registers our commands and views.</summary>
        /// <param name="context">Instance of the AddIn attribute.</param>
        /// <param name="controllerContext">The context to register the AddIn infrastructure against.</param>
        public void Initialize(IAddInContext context, IAddInControllerContext controllerContext)
        {
            this.m_Context = context;

            controllerContext.RegisterCommand(typeof(AddInCommand));
            controllerContext.RegisterSessionCommand(typeof(SessionAnalysisAddIn));
            controllerContext.RegisterSessionAnalyzer(typeof(SessionAnalysisAddIn));
            controllerContext.RegisterLogMessageCommand(typeof(AddDefectCommand));

            controllerContext.RegisterRepositorySummaryView(typeof(RepositoryView), ServerCredentialsKey, "Your Gemini Project Management System", null, Resources.favicon);
            controllerContext.RegisterSessionSummaryView(typeof(SummaryView), "Gemini Issue List", "Display issues related to Garvatec Sessions with the ability to drill into the individual sessions for each issue", "Find sessions associated with Gemini issues", Resources.favicon);
            controllerContext.RegisterSessionSummaryView(typeof(LookupView), "Gemini Lookup", "Search for issues by Issue Id and then display sessions related to an issue (if any)", "Find sessions associated with a Gemini Issue Id", Resources.favicon);

            // Loads configuration right away so later calls can rely on the config fields once
            // Initialize has returned.
            ConfigurationChanged();
        }

        /// <summary>
        /// Called when configuration may have been changed.  Reloads the configuration and resets our issue list.
        /// </summary>
        public void ConfigurationChanged()
        {
            lock (m_ServerLock)
            {
                m_CommonConfig = (CommonConfig)m_Context.Configuration.Common;
                m_UserConfig = (UserConfig)m_Context.Configuration.User;
                m_HubConfig = (HubConfig)m_Context.Configuration.Hub;

                // The connection, its user and the server lists belong to the old url and account,
                // so the next use connects again with the new settings.
                m_ServiceManager = null;
                m_User = null;
                m_GeminiCache = null;
            }

            // Dropping the cached list makes the next IssueList read rebuild it with a Filter
            // built from the new settings.
            ResetIssueList();
        }

        /// <summary>
        /// Find the target to match a session.
        /// </summary>
        public Mapping FindTarget(ISession session)
        {
            if (m_CommonConfig == null)
                throw new ApplicationException("Could not find or parse configuration");

            // Mappings are matched against the session summary; what happens when nothing matches
            // is up to Mappings.FindMatch.
            return m_CommonConfig.Mappings.FindMatch(session.Summary);
        }

        /// <summary>
        /// The context object that was given to us when we initialized.
        /// </summary>
        public IAddInContext Context
        {
            get
            {
                return m_Context;
            }
        }

        /// <summary>
        /// Returns the currently-loaded common (shared) configuration information, or null if none is available.
        /// </summary>
        public CommonConfig CommonConfiguration
        {
            get { return m_CommonConfig; }
        }

        /// <summary>
        /// Returns the currently-loaded hub (shared) configuration information, or null if none is available.
        /// </summary>
        public HubConfig HubConfiguration
        {
            get { return m_HubConfig; }
        }

        /// <summary>
        /// Returns the currently-loaded user configuration information, or null if none is available.
        /// </summary>
        public UserConfig UserConfiguration
        {
            get { return m_UserConfig; }
        }

        /// <summary>
        /// A helper routine to pop a URL to open a Gemini issue in the default web browser.
        /// </summary>
        public void WebSiteOpenIssue(int issueNumber, string projectCode, int projectNumber)
        {
            // Zero and negative numbers never open a browser.
            if (issueNumber <= 0)
            {
                return;
            }

            // The arguments do not appear in the order they are numbered in the URL. For example,
            // issue 42 in project "ABC" number 7 gives "<Url>/project/ABC/7/item/42".
            var url = String.Format("{0}/project/{2}/{3}/item/{1}", m_CommonConfig.Url, issueNumber, projectCode, projectNumber);
            m_Context.Log.Verbose(LogCategory, "Opening Gemini issue in web browser", "Url: {0}", url);
            Process.Start(url);
        }

        /// <summary>
        /// A helper routine to pop a URL to open Gemini in the default web browser.
        /// </summary>
        public void WebSiteOpen(string pathAndArgs)
        {
            // A null or empty pathAndArgs leaves a trailing slash on the base url.
            var url = String.Format("{0}/{1}", m_CommonConfig.Url, pathAndArgs);
            m_Context.Log.Verbose(LogCategory, "Opening Gemini in web browser", "Url: {0}", url);
            Process.Start(url);
        }

        /// <summary>
        /// The issue type id to request when opening new issues.
        /// </summary>
        public int DefaultIssueType
        {
            get { return 1; }
        }

        /// <summary>
        /// The resolution id to request when attempting to close an issue in the resolved state
        /// </summary>
        public int DefaultIssueResolution
        {
            get { return 1; }
        }

        /// <summary>
        /// The status id to request when attempting to close an issue in the resolved state
        /// </summary>
        public int DefaultIssueStatus
        {
            get { return 1; }
        }

        /// <summary>
        /// The risk level to request when opening new issues.
        /// </summary>
        public int DefaultRiskLevel
        {
            get { return 1; }
        }

        /// <summary>
        /// Returns an issue filter that retrieves issues as configured (same criteria as the calling IssueList is using)
        /// </summary>
        public IssuesFilter Filter
        {
            get
            {
                // Builds a new filter on every read, so relative dates are worked out from the
                // current time of each call.
                var filter = new IssuesFilter();
                filter.Projects = GeminiConfigCache.ProjectFilter;

                // Active excludes closed issues. Resolved and Closed include closed issues but
                // narrow them by resolution or by status. All sets neither limit.
                switch (m_UserConfig.IssueStatusFilter)
                {
                    case IssueStatus.Active:
                        filter.IncludeClosed = false;
                        break;
                    case IssueStatus.Resolved:
                        filter.IncludeClosed = true;
                        filter.Resolutions = GeminiConfigCache.ResolvedFilter;
                        break;
                    case IssueStatus.Closed:
                        filter.IncludeClosed = true;
                        filter.Statuses = GeminiConfigCache.ClosedFilter;
                        break;
                    case IssueStatus.All:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                switch (m_UserConfig.LastUpdatedFilter)
                {
                    case LastUpdatedFilter.OneYear:
                        // The format "s" gives a sortable local timestamp with no offset, for
                        // example 2024-03-05T14:30:00. One year back from 2024-03-05 gives
                        // 2023-03-05.
                        filter.RevisedAfter = DateTimeOffset.Now.AddYears(-1).ToString("s");
                        break;
                    case LastUpdatedFilter.ThreeMonths:
                        filter.RevisedAfter = DateTimeOffset.Now.AddMonths(-3).ToString("s");
                        break;
                    case LastUpdatedFilter.OneMonth:
                        filter.RevisedAfter = DateTimeOffset.Now.AddMonths(-1).ToString("s");
                        break;
                    case LastUpdatedFilter.OneWeek:
                        filter.RevisedAfter = DateTimeOffset.Now.AddDays(-7).ToString("s");
                        break;
                    case LastUpdatedFilter.OneDay:
                        filter.RevisedAfter = DateTimeOffset.Now.AddDays(-1).ToString("s");
                        break;
                    case LastUpdatedFilter.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Starts with an empty list so callers such as FindIssuesByFingerprint-style code
                // can add custom-field criteria without a null check.
                filter.CustomFields = new List<Pair<int, string>>();
                // Reading User can connect to the server, so building a filter may throw when the
                // server is unreachable.
                filter.UserId = User.Entity.Id;
                return filter;
            }
        }

        /// <summary>
        /// Gets a string, suitable for labeling a control, that represents the filter that has been set.
        /// </summary>
        public string FilterCaption
        {
            get
            {
                // The enum name is used as text, so renaming an IssueStatus member changes the
                // caption. For example, Active with OneWeek gives "Active cases updated within one
                // week".
                string caption = String.Format("{0} cases", m_UserConfig.IssueStatusFilter);

                if (m_UserConfig.LastUpdatedFilter != LastUpdatedFilter.None)
                {
                    //going to need more verbage...
                    caption += " updated within";
                    switch (m_UserConfig.LastUpdatedFilter)
                    {
                        case LastUpdatedFilter.OneYear:
                            caption += " one year";
                            break;
                        case LastUpdatedFilter.ThreeMonths:
                            caption += " three months";
                            break;
                        case LastUpdatedFilter.OneMonth:
                            caption += " one month";
                            break;
                        case LastUpdatedFilter.OneWeek:
                            caption += " one week";
                            break;
                        case LastUpdatedFilter.OneDay:
                            caption += " one day";
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                return caption;
            }
        }

        /// <summary>
        /// Our manager object for connecting to Gemini.  Connects to Gemini on demand.
        /// </summary>
        public ServiceManager ServiceManager
        {
            get
            {
                lock (m_ServerLock)
                {
                    // The connection is created lazily and only once. If it fails, nothing is
                    // cached, so the next access tries again.
                    if (m_ServiceManager == null)
                    {
                        string url = m_CommonConfig.Url;
                        string userName = string.Empty;
                        string password = string.Empty;
                        CredentialsType credentialsType;
                        // A development hub uses the hub credentials; every other environment uses
                        // the per-user credentials. Windows authentication skips the stored
                        // credentials and leaves both blank.
                        if (m_Context.Environment == GarvatecEnvironment.DevelopmentHub)
                        {
                            credentialsType = m_HubConfig.CredentialsType;
                            if (credentialsType != CredentialsType.WindowsAuthentication)
                            {
                                m_Context.Configuration.GetHubCredentials(ServerCredentialsKey, out userName, out password);
                            }
                        }
                        else
                        {
                            credentialsType = m_UserConfig.CredentialsType;
                            if (credentialsType != CredentialsType.WindowsAuthentication)
                            {
                                m_Context.Configuration.GetUserCredentials(ServerCredentialsKey, out userName, out password);
                            }
                        }

                        ServiceManager manager;
                        UserDto user;
                        try
                        {
                            m_Context.Log.Verbose(LogCategory, "Connecting to Gemini Server", "Server Url: {0}\r\nUser Name: {1}\r\nCredentials Type: {2}", url, userName, credentialsType);
                            manager = GetServiceManager(url, credentialsType, userName, password);
                            // GetServiceManager already calls WhoAmI; this second call keeps the
                            // user it returns for the User cache.
                            user = manager.User.WhoAmI();
                        }
                        catch (Exception ex)
                        {
                            m_Context.Log.Error(ex, LogCategory, "Failed to connect to Gemini Server", "Server Url: {0}\r\nUser Name: {1}\r\nCredentials Type: {2}\r\nException: {3}", url, userName, credentialsType, ex.Message);
                            throw new ApplicationException("Could not contact Gemini Server", ex);
                        }
                        // Both are assigned only after a successful connect, so a failure never
                        // leaves a half-built connection in place.
                        m_ServiceManager = manager;
                        m_User = user;

                        // Every new connection forces the schema to be checked again.
                        // EnsureServerSchemaUpToDate calls back into this property, which is
                        // allowed because the same thread holds the lock and m_ServiceManager is
                        // already set.
                        m_ServerSchemaValid = false;
                        this.EnsureServerSchemaUpToDate();
                    }

                    // Returned under the lock, as a configuration change may drop the connection.
                    return m_ServiceManager;
                }
            }
        }

        /// <summary>
        /// The current user on the server connection.  Connects to Gemini on demand.
        /// </summary>
        public UserDto User
        {
            get
            {
                lock (m_ServerLock)
                {
                    // The connect step usually fills this value already, so this branch mostly
                    // serves to connect on first use.
                    if (m_User == null)
                    {
                        m_User = ServiceManager.User.WhoAmI();
                    }

                    return m_User;
                }
            }
        }

        /// <summary>
        /// Returns the specified custom field information.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public CustomFieldDto GetCustomField(string name)
        {
            CustomFieldDto customField;
            lock (m_ServerLock)
            {
                // Throws KeyNotFoundException for a name that is not in the map, including before
                // the schema has been loaded.
                customField = m_FieldList[name];
            }

            return customField;
        }

        /// <summary>
        /// Returns a list of issues having the specified Fingerprint associated with them, in the specified project.
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="fingerprint"></param>
        /// <returns></returns>
        public IList<IssueDto> FindIssuesByFingerprint(int projectId, string fingerprint)
        {
            var manager = ServiceManager;

            // Creating the manager first makes sure the schema check has filled m_FieldList before
            // the fingerprint field is looked up.
            var filter = IssuesFilter.CreateProjectFilter(User.Entity.Id, projectId);
            filter.CustomFields.Add(new Pair<int, string>(GetCustomField(FingerprintField).Entity.Id, fingerprint));
            var listFingerprint = manager.Item.GetFilteredItems(filter);
            return listFingerprint;
        }

        /// <summary>
        /// Searches Gemini for an issue with the specified Id.
        /// </summary>
        /// <param name="issueId"></param>
        /// <returns></returns>
        public IssueDto FindIssueById(int issueId)
        {
            IssueDto issue = null;

            try
            {
                issue = ServiceManager.Item.Get(issueId);
            }
            catch (System.Net.WebException wex)
            {
                // A WebException is treated as "not found" and gives null; any other exception
                // still reaches the caller.
                m_Context.Log.Information(wex, AddInController.LogCategory, "Unable to find issue by Id in Gemini (probably does not exist)", "Issue Id: {0}\r\nResponse: {1}", issueId, wex.Message);
            }

            return issue;
        }

        /// <summary>
        /// Indicates if the current user can modify the specified issue.
        /// </summary>
        /// <param name="issue"></param>
        /// <returns></returns>
        public bool IssueUpdatable(IssueDto issue)
        {
            bool result = User.Entity.IsValidForEdit();

            if (result)
            {
                // The resolution lookup only happens when the user may edit, so the cache load
                // and dictionary lookup are skipped for those who may not.
                var resolution = GeminiConfigCache.Resolutions[issue.Entity.ResolutionId];
                if (resolution.Id == m_CommonConfig.LockedResolutionId)
                {
                    result = false;
                }
            }

            return result;
        }

        public bool IssueIsResoved(IssueDto issue)
        {
            var resolution = GeminiConfigCache.Resolutions[issue.Entity.ResolutionId];
            return resolution.Entity.IsResolved;
        }

        /// <summary>
        /// Opens the page to register for a Gemini account in the default web browser.
        /// </summary>
        public static void WebGetGemini()
        {
            try
            {
                Process.Start(GetGeminiUrl);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A shared routine to get a Service Manager object to connect with, given the specified url and credentials
        /// </summary>
        public static ServiceManager GetServiceManager(string url, CredentialsType credentialsType, string userName, string password)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new InvalidOperationException("No Gemini server url has been configured to connect to.");
            }

            // Every mode except Windows authentication needs a user name. The password is not
            // checked here.
            if ((credentialsType != CredentialsType.WindowsAuthentication) && string.IsNullOrEmpty(userName))
            {
                throw new InvalidOperationException("No account has been provided to connect to Gemini with.  Please configure an account.");
            }

            ServiceManager manager;
            try
            {
                // The password goes to the basic-auth slot or to the API-key slot depending on
                // credentialsType, and the other slot stays empty. Windows authentication sends no
                // user name and passes true for integrated auth.
                manager = new ServiceManager(url
                    , credentialsType == CredentialsType.WindowsAuthentication ? string.Empty : userName
                    , credentialsType == CredentialsType.Password ? password : string.Empty
                    , credentialsType == CredentialsType.ApiKey ? password : string.Empty
                    , credentialsType == CredentialsType.WindowsAuthentication);
                // Makes a test call so bad credentials or a bad url fail here and are wrapped as
                // ApplicationException.
                manager.User.WhoAmI();
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Could not contact Gemini Server", ex);
            }
            return manager;
        }

        /// <summary>
        /// A shared routine for dealing with the schema on the server - ensures the necessary fields are defined.
        /// </summary>
        public static Dictionary<string, CustomFieldDto> UpdateServerSchema(ServiceManager manager)
        {
            // The server field list is read once. Fields created during this call are not added to
            // it, so the six names must stay distinct; otherwise a field could be created twice
            // and Add would throw on a duplicate key.
            var mapFields = new Dictionary<string, CustomFieldDto>(StringComparer.OrdinalIgnoreCase);
            var fields = manager.CustomFields.Get();

            CustomFieldDto field = EnsureFieldExists(manager, fields, GarvatecTagField);
            // The key is the server's field name. Because lookups ignore case, GetCustomField
            // still finds it when the server's casing differs.
            mapFields.Add(field.Entity.Name, field);

            field = EnsureFieldExists(manager, fields, AddInController.SessionIdsField);
            mapFields.Add(field.Entity.Name, field);

            field = EnsureFieldExists(manager, fields, AddInController.FingerprintField);
            mapFields.Add(field.Entity.Name, field);

            field = EnsureFieldExists(manager, fields, AddInController.TopVersionField);
            mapFields.Add(field.Entity.Name, field);

            field = EnsureFieldExists(manager, fields, AddInController.ErrorCountField);
            mapFields.Add(field.Entity.Name, field);

            field = EnsureFieldExists(manager, fields, AddInController.SessionCountField);
            mapFields.Add(field.Entity.Name, field);

            return mapFields;
        }

        /// <summary>
        /// Ensures the current project has the necessary custom fields defined, by examining project ids, as well as the general server schema for the project's configuration id
        /// </summary>
        public void UpdateProjectSchema(int projectId)
        {
            //ensure server schema is up to date..
            EnsureServerSchemaUpToDate();

            //now, let's see whether this project needs updating.
            ProjectDto project = ServiceManager.Projects.GetProject(projectId);

            // The cached field objects are shared, so they are changed under m_ServerLock, and only
            // once the server has created the clone: then m_FieldList holds the clone (its new Id
            // and the project's TemplateId); a field whose clone failed keeps its Id and template.
            lock (m_ServerLock)
            {
                foreach (var field in m_FieldList.Values)
                {
                    if (field.Entity.TemplateId != project.Entity.TemplateId)
                    {
                        //need to clone this field and assign it to our new template id
                        var clone = new CustomField(field.Entity);
                        clone.Id = 0;
                        clone.TemplateId = project.Entity.TemplateId;

                        // A failure to create a field is logged as a warning and the loop goes on, so
                        // one bad field does not stop the rest.
                        try
                        {
                            field.Entity = ServiceManager.CustomFields.Create(clone).Entity;
                        }
                        catch (Exception ex)
                        {
                            m_Context.Log.Warning(ex, AddInController.LogCategory, "Unable to assign custom field to project", "We needed to add the custom field {0} to project with id {1} and couldn't due to an exception.  This will need to be manually associated within Gemini.\r\nException: {2}", field.Entity.Name, projectId, ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the object set list to get a fresh list from the server.  Automatically triggers appropriate events are executed.
        /// </summary>
        internal void ResetIssueList()
        {
            bool fireIssueListChanged = false;
            lock (m_ServerLock)
            {
                // The event fires only when a list was actually dropped, so resetting twice raises
                // it only once.
                if (m_IssueList != null)
                {
                    m_IssueList = null;
                    fireIssueListChanged = true;
                }               
            }

            // The event is raised outside the lock so handlers can read IssueList without running
            // into held-lock ordering problems.
            if (fireIssueListChanged)
            {
                OnIssueListChanged();
            }
        }

        /// <summary>
        /// Our IssueList object for managing our cached list of session gemini items that have mappings defined
        /// </summary>
        internal IssueList IssueList
        {
            get
            {
                lock (m_ServerLock)
                {
                    if (m_IssueList == null)
                        m_IssueList = new IssueList(this, this.Filter);
                }

                return m_IssueList;
            }
        }

        /// <summary>
        /// Our cache of Gemini Server configuration, including projects, priorities, status, templates, etc.
        /// </summary>
        internal GeminiConfigCache GeminiConfigCache
        {
            get
            {
                lock (m_ServerLock)
                {
                    if (m_GeminiCache == null)
                    {
                        GeminiConfigCache cache = new GeminiConfigCache(this.ServiceManager);
                        cache.Load();

                        m_GeminiCache = cache;  //don't populate the class property until we've successfully load the cache and can populate all these - otherwise a reentrant call could see a partially-loaded (and likely empty) data cache.
                    }

                    return m_GeminiCache;
                }
            }
        }

        /// <summary>
        /// Fires our IssueListChanged event for any activities that care about our issues list changing.
        /// </summary>
        private void OnIssueListChanged()
        {
            // Copies the handler to a local so an unsubscribe between the check and the call
            // cannot cause a null call.
            var handler = IssueListChanged;
            if (handler != null)
            {
                try
                {
                    handler(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    // Handler exceptions are logged and not passed back to the caller, so one bad
                    // subscriber cannot break a reset.
                    m_Context.Log.RecordException(ex, AddInController.LogCategory, true);
                }
            }
        }

        /// <summary>
        /// A work function for ensuring the Server has the necessary schema
        /// </summary>
        private void EnsureServerSchemaUpToDate()
        {
            lock (m_ServerLock)
            {
                // Once the flag is true, later calls skip the server round-trip until a new
                // connection clears it. If the update throws, the flag stays false and the next
                // call retries.
                if (m_ServerSchemaValid == false)
                {
                    var manager = ServiceManager;

                    m_FieldList = UpdateServerSchema(manager);

                    m_ServerSchemaValid = true;   //we didn't get an exception, so we're good.
                }
            }
        }

        /// <summary>
        /// Creates the specified field if it doesn't already exist.
        /// </summary>
        /// <param name="manager">An instance of the Api Service Manager</param>
        /// <param name="existingFields">A List of Dtos representing the currently defined Custom Fields</param>
        /// <param name="name">Name of the Custom Field to ensure exists</param>
        /// <returns>A Dto representing the specified Custom Field</returns>
        /// <exception cref="System.Net.WebException">Thrown if a networking error occurs or the server returns an erroress</exception>
        private static CustomFieldDto EnsureFieldExists(ServiceManager manager, IList<CustomFieldDto> existingFields, string name)
        {
            CustomFieldDto field = null;

            foreach (var existing in existingFields)
            {
                // Matching ignores case, so a server field named "garvatec fingerprint" counts as
                // the Fingerprint field and no duplicate is created.
                if (existing.Entity.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    field = existing;
                    break;
                }
            }

            if (field == null)
            {
                field = new CustomFieldDto();
                field.Entity.Active = true;
                field.Entity.Name = name;

                // The case labels are compared with the exact casing of the constants. A name that
                // only matches when case is ignored falls through with no type or label set.
                switch (name)
                {
                    case SessionIdsField:
                        field.Entity.Type = "R"; //rich text
                        field.Entity.ScreenLabel = SessionIdsField;
                        field.Entity.ScreenTooltip = "Ids of Garvatec sessions with this issue";
                        break;
                    case FingerprintField:
                        field.Entity.Type = "R"; //rich text
                        field.Entity.ScreenLabel = "Garvatec Issue Fingerprint";
                        field.Entity.ScreenTooltip = "A unique fingerprint for this issue";
                        break;
                    case TopVersionField:
                        field.Entity.Type = "T"; //text
                        field.Entity.ScreenLabel = "Latest Version";
                        field.Entity.ScreenTooltip = "The highest version detected with this issue";
                        break;
                    case ErrorCountField:
                        field.Entity.Type = "T"; //text
                        field.Entity.ScreenLabel = "Occurrences";
                        field.Entity.ScreenTooltip = "The number of times this event has occurred";
                        break;
                    case SessionCountField:
                        field.Entity.Type = "T"; //text
                        field.Entity.ScreenLabel = "Sessions";
                        field.Entity.ScreenTooltip = "The number of sessions that include this error";
                        break;
                    case GarvatecTagField:
                        field.Entity.Type = "Y"; //Boolean
                        field.Entity.ScreenLabel = "Linked to Garvatec";
                        field.Entity.ScreenTooltip = "Indicates if the issue came from Garvatec";
                        break;
                }

                // The created field returned by the server replaces the local one, so the caller
                // gets the server-assigned Id.
                field = manager.CustomFields.Create(new CustomField(field.Entity));
            }
            return field;
        }
    }
}
