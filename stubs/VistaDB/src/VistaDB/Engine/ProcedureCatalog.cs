// Stand-in for the VistaDB provider: keeps the text of each stored procedure in a table of the
// SQLite database itself, so the procedures travel with the database file.

using System.Data.SQLite;
using VistaDB.Diagnostic;

namespace VistaDB.Engine
{
    /// <summary>
    /// The stored procedures held in a database.
    /// </summary>
    internal static class ProcedureCatalog
    {
        /// <summary>The table that holds the procedures' text.</summary>
        public const string TableName = "[database procedures]";

        /// <summary>
        /// Stores a procedure. A plain CREATE fails when the name is taken; CREATE OR ALTER replaces.
        /// </summary>
        public static void Store(SQLiteConnection connection, StoredProcedure procedure, string definition)
        {
            Run(connection, "CREATE TABLE IF NOT EXISTS " + TableName + " (Name NVARCHAR(128) NOT NULL PRIMARY KEY COLLATE NOCASE, Definition NTEXT NOT NULL);", null, null);
            if (procedure.Replace == false && Find(connection, procedure.Name) != null)
            {
                throw new VistaDBSQLException(EngineErrors.ProcedureExists, "There is already a procedure named '" + procedure.Name + "' in the database.", null);
            }

            Run(connection, "INSERT OR REPLACE INTO " + TableName + " (Name, Definition) VALUES (@name, @definition);", procedure.Name, definition);
        }

        /// <summary>
        /// The text of the named procedure, or null when the database holds none by that name.
        /// </summary>
        public static string Find(SQLiteConnection connection, string name)
        {
            if (HasTable(connection) == false)
            {
                return null;
            }

            using (var command = new SQLiteCommand("SELECT Definition FROM " + TableName + " WHERE Name = @name;", connection))
            {
                command.Parameters.AddWithValue("@name", name);
                return command.ExecuteScalar() as string;
            }
        }

        /// <summary>
        /// Removes the named procedure; unless <paramref name="ifExists"/> is set, a missing one is an error.
        /// </summary>
        public static void Drop(SQLiteConnection connection, string name, bool ifExists)
        {
            if (Find(connection, name) == null)
            {
                if (ifExists)
                {
                    return;
                }

                throw new VistaDBSQLException(EngineErrors.ProcedureNotFound, "Cannot drop the procedure '" + name + "' because it does not exist.", null);
            }

            Run(connection, "DELETE FROM " + TableName + " WHERE Name = @name;", name, null);
        }

        private static bool HasTable(SQLiteConnection connection)
        {
            using (var command = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'database procedures';", connection))
            {
                return (long)command.ExecuteScalar() > 0;
            }
        }

        private static void Run(SQLiteConnection connection, string sql, string name, string definition)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                if (name != null)
                {
                    command.Parameters.AddWithValue("@name", name);
                }

                if (definition != null)
                {
                    command.Parameters.AddWithValue("@definition", definition);
                }

                command.ExecuteNonQuery();
            }
        }
    }
}
