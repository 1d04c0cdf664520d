// Stand-in for the VistaDB provider: the engine's [database schema] system table, shown as a view
// over SQLite's own catalog (typeid 1 is a table, 2 an index, 3 a view, 4 a trigger).

using System.Data.SQLite;

namespace VistaDB.Engine
{
    /// <summary>
    /// The [database schema] view of a connection.
    /// </summary>
    internal static class SchemaView
    {
        /// <summary>The name the engine's SQL uses for it.</summary>
        public const string Name = "database schema";

        /// <summary>
        /// Creates the view for this connection unless it has it already.
        /// </summary>
        public static void Ensure(SQLiteConnection connection)
        {
            const string sql = "CREATE TEMP VIEW IF NOT EXISTS [database schema] AS SELECT name AS name, "
                + "CASE type WHEN 'table' THEN 1 WHEN 'index' THEN 2 WHEN 'view' THEN 3 WHEN 'trigger' THEN 4 ELSE 0 END AS typeid, "
                + "sql AS definition FROM main.sqlite_master;";
            using (var command = new SQLiteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
