using System;
using Garvatec.Analyst.AddIn;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// Registers the log message search add-in's analyzers, commands and views and manages its database credentials.
    /// </summary>
    [GarvatecAddIn("Search", Description = "Indexes log messages so they can be free text searched.  Requires SQL Server 2008 Standard or higher with the Full Text Search Engine.",
                    CommonConfiguration = typeof(CommonConfig), UserConfiguration = typeof(UserConfig), HubConfiguration = typeof(HubConfig), ConfigurationEditor = typeof(ConfigurationDialog))]
    public class LogMessageSearchController : IAddInController
    {
        /// <summary>
        /// The three credential fields are only read or written while holding this lock.
        /// </summary>
        private readonly Object m_Lock = new Object();  //used to synchronize access to the context - particularly the user name/password caching.

        private string m_ServerUserName;
        private string m_ServerPassword;
        private bool m_UseIntegratedAuthentication;

        /// <summary>
        /// Captured in Initialize; GetDatabaseCredentials and SetServerCredentials fail with a null
        /// reference if called first.
        /// </summary>
        private IAddInContext m_Context;
        private IAddInControllerContext m_ControllerContext;

        #region IDisposable Members

        /// <summary>
        /// Performs standard dispose pattern operations.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region IAddInController Members

        /// <summary>
        /// Must be called after the add-in is created to initialize the context.
        /// </summary>
        /// <param name="context">The context for subsequent connections with the host</param>
        /// <param name="controllerContext">The controller context for the extension elements in this assembly</param>
        public void Initialize(IAddInContext context, IAddInControllerContext controllerContext)
        {
            m_Context = context;
            m_ControllerContext = controllerContext;

            //register various extension flavors based on our environment.
            if (context.Environment == GarvatecEnvironment.Hub)
            {
                //only register the analyzer to process sessions in the hub
                controllerContext.RegisterSessionAnalyzer(typeof(LogMessageAnalyzer));
            }
            else if (context.Environment == GarvatecEnvironment.Analyst)
            {
                //for analyst, also register the ability to add sessions to the index via a command
                controllerContext.RegisterSessionCommand(typeof(LogMessageAnalyzer));
            }

            // AddInCommand, the repository view and the session views are registered in every
            // environment, unlike the analyzer and session command above.
            controllerContext.RegisterCommand(typeof(AddInCommand));

            //register the views we present on repository, session, or message search!
            controllerContext.RegisterRepositorySummaryView(typeof(RepositoryView), "Search", "Log message content searching", "Search the contents of log messages",
                                                     Properties.Resources.search);

            //Now for individual sessions (such as in Analyst)
            controllerContext.RegisterSessionController(typeof(SessionController));
            controllerContext.RegisterSessionView(typeof(SessionView), "Log Message Search", 
                                                  "Full text searching of log messages", null, 
                                                  Properties.Resources.search);
        }

        /// <summary>
        /// Notification that our context has updated and we need to clear our credentials in case they've changed.
        /// </summary>
        public void ConfigurationChanged()
        {
            // Only the user name and password are cleared; the integrated-authentication flag
            // stays as it was until the next GetDatabaseCredentials call.
            lock (m_Lock)
            {
                //the only thing we currently cache is our credentials
                m_ServerUserName = null;
                m_ServerPassword = null;
            }
        }

        /// <summary>
        /// Looks up our user name and password for the SQL database from the configuration.
        /// </summary>
        /// <param name="useIntegratedAuthentication">Whether the connection should use Windows Integrated Authentication or not.</param>
        /// <param name="userName">Returns the user name for the SearchRepository</param>
        /// <param name="password">Returns the password (in plain text) for the SearchRepository</param>
        public void GetDatabaseCredentials(out bool useIntegratedAuthentication, out string userName, out string password)
        {
            // The credentials are cleared and reloaded from configuration on every call, so the
            // cached fields never serve a later request without being refreshed.
            lock (m_Lock)
            {
                //clear anything cached
                m_ServerUserName = null;
                m_ServerPassword = null;

                //figure out where we lookup and cache our credentials
                if (m_Context.Environment == GarvatecEnvironment.Hub)
                {
                    //cached on the hub
                    m_UseIntegratedAuthentication = ((HubConfig)m_Context.Configuration.Hub).UseIntegratedAuthentication;
                    // With integrated authentication, no credentials are looked up, so userName
                    // and password come back null.
                    if (m_UseIntegratedAuthentication == false)
                    {
                        m_Context.Configuration.GetHubCredentials("SearchRepository", out m_ServerUserName, out m_ServerPassword);
                    }
                }
                else
                {
                    //cached on the client
                    m_UseIntegratedAuthentication = ((UserConfig)m_Context.Configuration.User).UseIntegratedAuthentication;
                    // Configuration.User is cast directly and must be a UserConfig outside the
                    // hub.
                    if (m_UseIntegratedAuthentication == false)
                    {
                        m_Context.Configuration.GetUserCredentials("SearchRepository", out m_ServerUserName, out m_ServerPassword);
                    }
                }

                // The outputs are copied while the lock is still held, so a concurrent
                // ConfigurationChanged cannot leave a user name paired with a cleared password.
                useIntegratedAuthentication = m_UseIntegratedAuthentication;
                userName = m_ServerUserName;
                password = m_ServerPassword;
            }
        }

        /// <summary>
        /// Called to update the Server credentials for use in the connection string to the Search Repository
        /// </summary>
        /// <param name="userName">The User name to store.</param>
        /// <param name="password">The password to store.</param>
        public void SetServerCredentials(string userName, string password)
        {
            lock (m_Lock)
            {
                m_ServerUserName = null;
                m_ServerPassword = null;
                
                // The storage location here depends on IsServerConfigured, while
                // GetDatabaseCredentials picks its location by Environment, so the two can read
                // and write different places.
                if(m_Context.IsServerConfigured)
                {
                    m_Context.Configuration.SetHubCredentials("SearchRepository", userName, password);
                }
                else
                {
                    m_Context.Configuration.SetUserCredentials("SearchRepository", userName, password);
                }
            }
        }

        #endregion
    }
}
