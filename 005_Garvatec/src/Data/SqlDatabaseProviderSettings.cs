using System;
using System.Data.SqlClient;
using System.Linq;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// Settings about a SQL database, extended with SQL specific information
    /// </summary>
    public class SqlDatabaseProviderSettings : DatabaseProviderSettingsBase
    {
        #region Construction and destruction

        /// <summary>
        /// Construct a settings object for a Microsoft SQL Server based repository
        /// </summary>
        public SqlDatabaseProviderSettings()
        {
            //Until someone has the need, changing these is not exposed outside this class
            LockTimeout = 60;
            // Both lock timeouts are fixed at 60 here, and this class offers no other way to
            // change them.
            MaintenanceLockTimeout = 60;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Create a provider instance for this collection of settings
        /// </summary>
        /// <param name="loggingEnabled">Whether monitor logging is currently enabled or not</param>
        /// <returns></returns>
        public override DatabaseProviderBase CreateProvider(bool loggingEnabled)
        {
            return new SqlDatabaseProvider(this, loggingEnabled);
        }

        #endregion

        #region Public properties
        
        /// <summary>
        /// A technical description of the settings that are managed by this class
        /// </summary>
        public override string TechnicalDescription
        {
            get 
            {
                // The invariant culture keeps this text the same on every machine, whatever the
                // user's locale.
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Server: {0} Database: {1}", Server, Database);
            }
        }

        /// <summary>
        /// A description suitable for presenting in the user interface
        /// </summary>
        public override string Description
        {
            // The placeholders are numbered out of order: {0} is the server and {1} is the
            // database, so the database name appears first in the text.
            get { return string.Format("Sql Server Database '{1}' on server '{0}'", Server, Database); }
        }
        
        /// <summary>
        /// The name of the configured database server
        /// </summary>
        /// <remarks>This value is derived from the connection string</remarks>
        public string Server { get; private set; }

        /// <summary>
        /// The name of the configured database catalog (the specific database to use)
        /// </summary>
        /// <remarks>This value is derived from the connection string</remarks>
        public string Database { get; private set; }

        /// <summary>
        /// The full ADO connection string including the server and database.
        /// </summary>
        /// <remarks>When updated, the individual Server and Database values may be changed to reflect the new connection string</remarks>
        public string ConnectionString
        {
            get { return m_ConnectionString; }
            
            set
            {
                // Assigning the same value again is a no-op, so the cached Server and Database are
                // not cleared and the string is not parsed again.
                if (m_ConnectionString != value)
                {
                    m_ConnectionString = value;

                    //clear any cached values
                    Server = null;
                    // These are cleared before parsing so an empty or unparsable string leaves
                    // both null instead of keeping values from the previous connection string.
                    Database = null;

                    //now try to parse the string to get a server and database
                    if (string.IsNullOrEmpty(m_ConnectionString) == false)
                    {
                        // A parse failure is logged and swallowed, so the setter never throws. The
                        // new string is still stored, but Server and Database stay null.
                        try
                        {
                            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(value);
                            Server = builder.DataSource;
                            Database = builder.InitialCatalog;
                        }
                        catch (Exception ex)
                        {
                            // In silent mode the failure is dropped without any log entry.
                            if (!Log.SilentMode)
                            {
                                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Database", "Unable to parse updated connections string",
                                          "While setting the connection string an exception was thrown.  We'll keep this value, but it probably won't work to connect with.\r\nException: {0}",
                                          ex.Message);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The query execution timeout, in seconds.  If zero, will be the default provider value.
        /// </summary>
        public int QueryTimeout
        {
            get
            {
                // Zero or any negative value falls back to 30 seconds, so this getter never
                // returns less than 1. For example, setting -5 or 0 reads back as 30.
                if (m_QueryTimeout > 0)
                    return m_QueryTimeout;
                
                return 30; 
            }

            // The raw value is stored unchanged, so the fallback is applied only when the value is
            // read.
            set { m_QueryTimeout = value; }
        }

        
        /// <summary>
        /// Turns on Read Committed Snapshot Isolation (RCSI). 
        /// </summary>
        public Boolean EnableReadCommittedSnapshot { get; set; }
        
        /// <summary>
        /// Specify that we want asynchronous dependency notifications for this connection.
        /// </summary>
        public Boolean EnableDependency { get; set; }
        #endregion
        
        #region Private fields and properties

        private string m_ConnectionString;
        private int m_QueryTimeout;

        #endregion
    }
}
