/*
 * Watches a SQL Server query for data changes using SqlDependency and raises DataChanged when a
 * notification arrives. The constructor starts the notification listener for the connection
 * string, and Dispose stops it. No notice is received until MonitorForChanges registers a
 * dependency. Each dependency fires once and is then dropped, so MonitorForChanges must be called
 * again to keep watching.
 */
using System;
using System.Data.SqlClient;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    public class DatabaseChangeMonitor : IDisposable
    {
        private readonly string m_LogCategory;
        private readonly string m_ConnectionString;
        private readonly string m_ReferenceQuery;
        /// <summary>
        /// The current subscription. It is null before the first registration and again after it
        /// fires.
        /// </summary>
        private SqlDependency m_Dependency;

        public event EventHandler DataChanged;

        public DatabaseChangeMonitor(string logCategory, string connectionString, string referenceQuery)
        {
            m_LogCategory = logCategory;
            m_ConnectionString = connectionString;
            m_ReferenceQuery = referenceQuery;

            SqlDependency.Start(m_ConnectionString);
        }

        public void MonitorForChanges()
        {
            //if we already had a dependency, we need to dispose of it.
            if (m_Dependency != null)
            {
                // Detaching the handler keeps a replaced dependency from calling back into this
                // monitor later.
                m_Dependency.OnChange -= OnDependencyChange;
                m_Dependency = null;
            }

            using (var connection = new SqlConnection(m_ConnectionString))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = m_ReferenceQuery;
                // The dependency must be attached before the command runs, because executing the
                // query is what registers the subscription with the server.
                m_Dependency = new SqlDependency(command);
                m_Dependency.OnChange += OnDependencyChange;

                if (connection.State == System.Data.ConnectionState.Closed)
                {
                    connection.Open();
                }

                // Only the execution matters here; the scalar result is discarded.
                command.ExecuteScalar();
            }
        }

        protected void OnDependencyChange(object sender, SqlNotificationEventArgs e)
        {
            //if we had a dependency, unregister from it first...
            if (m_Dependency != null)
            {
                m_Dependency.OnChange -= OnDependencyChange;
                m_Dependency = null;
            }

            // Subscribe means the server refused the registration, so no real change notice will
            // follow.
            if (e.Type == SqlNotificationType.Subscribe)
            {
                //the notification is invalid (not sure how else to explain this bad news)
                Log.Write(LogMessageSeverity.Warning, m_LogCategory,
                          "Event queue SQL dependency notification was invalid",
                          "Wew are going to fall back to time-based polling.\r\nSqlNotificationInfo: {0}\r\nSource: {1}",
                          e.Info, e.Source);
            }

            //if we had someone registered for our events, raise the event now
            var eventHandler = DataChanged;

            // The event is raised even after a refused subscription, so handlers are also told
            // when monitoring has failed.
            if (eventHandler != null)
                eventHandler(this, new EventArgs());
        }

        public void Dispose()
        {
            // Pairs with the SqlDependency.Start call in the constructor for the same connection
            // string.
            SqlDependency.Stop(m_ConnectionString);
            GC.SuppressFinalize(this);
        }
    }
}
