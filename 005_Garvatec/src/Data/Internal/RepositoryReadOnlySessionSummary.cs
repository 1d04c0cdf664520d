using System;
using System.Collections.Generic;
using System.Data;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Data;

namespace Garvatec.Data.Internal
{
        /// <summary>
        /// Uses a specified repository to access a session's properties.
        /// </summary>
        internal class RepositoryReadOnlySessionSummary : ReadOnlySessionSummary
        {
            // Private fields.
            private readonly IPersistentRepository m_Repository;  // Used to access a session's properties.
            
            /// <summary>
            /// Initializes a new instance of the <see cref="RepositoryReadOnlySessionSummary"/> class.
            /// </summary>
            /// <param name="repository">A <see cref="IPersistentRepository"/>.</param>
            /// <param name="dataPreferences">The <see cref="UserDataPreferences"/> to use when parsing this session.</param>
            /// <param name="sessionDataRow">A <see cref="DataRow"/> containing session summary data.</param>
            /// <param name="sessionDetailsRow"> A <see cref="DataRow"/> containing session details data.</param> 
            internal RepositoryReadOnlySessionSummary(IPersistentRepository repository, UserDataPreferences dataPreferences, DataRow sessionDataRow, DataRow sessionDetailsRow)
                    : base(sessionDataRow, sessionDetailsRow, dataPreferences)
            {
                m_Repository = repository;
            }

            /// <summary>
            /// Loads the session's properties from the repository.
            /// </summary>
            /// <param name="properties">A <see cref="IDictionary{TKey,TValue}"/> mapping <see cref="string"/>
            /// property names to <see cref="string"/> values.</param>
            protected override void OnPropertiesLoad(IDictionary<string, string> properties)
            {
                // The base implementation runs first; the repository rows are then added to the
                // same dictionary.
                base.OnPropertiesLoad(properties);

                try
                {
                    // Properties are fetched only when first needed, not when the summary is
                    // built.
                    DataSet properties_table = m_Repository.GetSessionProperties(Id);

                    DataRowCollection rows = properties_table.Tables[0].Rows;

                    if (rows.Count > 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            // Add throws on a duplicate name, and a null Name or Value fails the
                            // cast. Either way the catch below handles it, leaving the properties
                            // collection partly filled.
                            properties.Add(StringReference.GetReference((string)row["Name"]), StringReference.GetReference((string)row["Value"]));
                        }
                        
                    }
                }
                catch (Exception ex)
                {
                    // The failure is only logged and not rethrown, so callers see an empty or
                    // partial collection with no error.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to load properties for session", "An exception was thrown that prevented the properties from being delay loaded.  The user will get an empty properties collection and no error.\r\nSession Id: {0}\r\nException: {1}", Id, ex.Message);
                }
            }

            /// <summary>
            /// Loads a session's packets and log messages based on its unique id.
            /// </summary>
            /// <param name="id">A <see cref="Guid"/> representing a session's id according to an associated <see cref="SessionSummary"/>.</param>
            /// <returns>A <see cref="ISession"/> that represents a session whose id corresponds to param<paramref name="id"/></returns> 
            /// <remarks>The returned <see cref="ISession"/> may not return results that match
            /// the properties specified in an associated <see cref="SessionSummary"/>.</remarks>
            protected override ISession OnSessionLoad(Guid id)
            {
                // The session comes straight from the repository, so it may not match the summary
                // data this object was built from.
                return m_Repository.LoadSession(id);
            }
        }
}
