// Stand-in for the VistaDB provider: runs a batch or a procedure body statement by statement on
// SQLite. @variables are bound as SQLite parameters; DECLARE, SET, SELECT @v = ..., IF ... BEGIN
// ... END [ELSE ...] and RETURN are carried out here; every other statement goes to SQLite as it
// stands, and each one that yields columns becomes a result set.

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;
using VistaDB.Diagnostic;

namespace VistaDB.Engine
{
    /// <summary>
    /// Runs statements with variables on a SQLite connection and collects their result sets.
    /// </summary>
    internal sealed class StatementRunner
    {
        private readonly SQLiteConnection m_Connection;
        private readonly Dictionary<string, object> m_Variables;
        private readonly List<DataTable> m_Results = new List<DataTable>();
        private int m_RowsAffected;
        private bool m_Returned;

        /// <summary>
        /// Creates a runner over a connection, with the variables the statements may use.
        /// </summary>
        public StatementRunner(SQLiteConnection connection, Dictionary<string, object> variables)
        {
            m_Connection = connection;
            m_Variables = variables;
        }

        /// <summary>The result sets, in the order the statements produced them.</summary>
        public List<DataTable> Results
        {
            get { return m_Results; }
        }

        /// <summary>The rows changed by the statements that change rows.</summary>
        public int RowsAffected
        {
            get { return m_RowsAffected; }
        }

        /// <summary>
        /// Runs each statement of the block in turn, until the end or a RETURN.
        /// </summary>
        public void Run(string block)
        {
            foreach (string statement in SqlScanner.SplitStatements(block))
            {
                if (m_Returned)
                {
                    return;
                }

                RunStatement(statement);
            }
        }

        /// <summary>
        /// The value of a SQL expression, with the current variables.
        /// </summary>
        public object Evaluate(string expression)
        {
            using (SQLiteCommand command = Prepare("SELECT " + expression))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    return reader.Read() ? reader.GetValue(0) : DBNull.Value;
                }
            }
        }

        private void RunStatement(string statement)
        {
            List<SqlToken> tokens = SqlScanner.Tokenize(statement);
            SqlToken first = tokens[0];

            if (first.Is("DECLARE"))
            {
                Declare(statement, tokens);
            }
            else if (first.Is("SET") && tokens.Count > 2 && tokens[1].Kind == SqlTokenKind.Variable && tokens[2].IsSymbol('='))
            {
                Assign(tokens[1].VariableName, Evaluate(SqlScanner.Span(statement, tokens, 3, tokens.Count - 1)));
            }
            else if (first.Is("IF"))
            {
                RunIf(statement, tokens);
            }
            else if (first.Is("RETURN"))
            {
                m_Returned = true;
            }
            else if (first.Is("SELECT") && tokens.Count > 2 && tokens[1].Kind == SqlTokenKind.Variable && tokens[2].IsSymbol('='))
            {
                AssignFromSelect(statement, tokens);
            }
            else if (first.Is("DROP") && tokens.Count > 2 && (tokens[1].Is("PROCEDURE") || tokens[1].Is("PROC")))
            {
                bool ifExists = tokens.Count > 4 && tokens[2].Is("IF") && tokens[3].Is("EXISTS");
                ProcedureCatalog.Drop(m_Connection, SqlScanner.Unquote(tokens[ifExists ? 4 : 2].Text), ifExists);
            }
            else
            {
                RunSql(statement);
            }
        }

        private void Declare(string statement, List<SqlToken> tokens)
        {
            if (tokens.Count < 3 || tokens[1].Kind != SqlTokenKind.Variable)
            {
                throw new VistaDBSQLException(EngineErrors.Syntax, "DECLARE needs a variable and its type: " + statement, null);
            }

            int equals = SqlScanner.FindTopLevel(tokens, 2, t => t.IsSymbol('='));
            object value = (equals < 0) ? DBNull.Value : Evaluate(SqlScanner.Span(statement, tokens, equals + 1, tokens.Count - 1));
            m_Variables[tokens[1].VariableName] = value;
        }

        private void Assign(string name, object value)
        {
            if (m_Variables.ContainsKey(name) == false)
            {
                throw new VistaDBSQLException(EngineErrors.UndeclaredVariable, "Must declare the variable '@" + name + "'.", null);
            }

            m_Variables[name] = value;
        }

        private void RunIf(string statement, List<SqlToken> tokens)
        {
            int begin = SqlScanner.FindTopLevel(tokens, 1, t => t.Is("BEGIN"));
            if (begin < 2)
            {
                throw new VistaDBSQLException(EngineErrors.Syntax, "IF needs a condition and a BEGIN ... END block: " + statement, null);
            }

            int end = SqlScanner.MatchingEnd(tokens, begin);
            string condition = SqlScanner.Span(statement, tokens, 1, begin - 1);
            bool holds = Convert.ToInt64(Evaluate("CASE WHEN (" + condition + ") THEN 1 ELSE 0 END")) == 1;

            if (holds)
            {
                Run(SqlScanner.Span(statement, tokens, begin + 1, end - 1));
            }
            else if (end + 1 < tokens.Count && tokens[end + 1].Is("ELSE"))
            {
                int elseFirst = end + 2;
                if (elseFirst < tokens.Count && tokens[elseFirst].Is("BEGIN") && SqlScanner.MatchingEnd(tokens, elseFirst) == tokens.Count - 1)
                {
                    Run(SqlScanner.Span(statement, tokens, elseFirst + 1, tokens.Count - 2));
                }
                else
                {
                    // ELSE IF ...: the rest is one more statement.
                    RunStatement(SqlScanner.Span(statement, tokens, elseFirst, tokens.Count - 1));
                }
            }
        }

        private void AssignFromSelect(string statement, List<SqlToken> tokens)
        {
            int from = SqlScanner.FindTopLevel(tokens, 1, t => t.Is("FROM"));
            int listLast = (from < 0) ? tokens.Count - 1 : from - 1;

            var names = new List<string>();
            var sql = new StringBuilder("SELECT ");
            int itemStart = 1;
            while (itemStart <= listLast)
            {
                int comma = SqlScanner.FindTopLevel(tokens, itemStart, t => t.IsSymbol(','));
                int itemEnd = (comma < 0 || comma > listLast) ? listLast : comma - 1;
                if (tokens[itemStart].Kind != SqlTokenKind.Variable || itemStart + 2 > itemEnd || tokens[itemStart + 1].IsSymbol('=') == false)
                {
                    throw new VistaDBSQLException(EngineErrors.Syntax, "A SELECT that sets variables must set one in every column: " + statement, null);
                }

                names.Add(tokens[itemStart].VariableName);
                if (names.Count > 1)
                {
                    sql.Append(", ");
                }

                sql.Append(SqlScanner.Span(statement, tokens, itemStart + 2, itemEnd));
                itemStart = itemEnd + 2;
            }

            if (from >= 0)
            {
                sql.Append(' ').Append(statement.Substring(tokens[from].Start));
            }

            using (SQLiteCommand command = Prepare(sql.ToString()))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    // With no row the variables keep their values; with several, the first row counts.
                    if (reader.Read())
                    {
                        for (int i = 0; i < names.Count; i++)
                        {
                            Assign(names[i], reader.GetValue(i));
                        }
                    }
                }
            }
        }

        private void RunSql(string statement)
        {
            using (SQLiteCommand command = Prepare(statement))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        m_Results.Add(ReadTable(reader));
                    }
                    else if (reader.RecordsAffected > 0)
                    {
                        m_RowsAffected += reader.RecordsAffected;
                    }
                }
            }
        }

        private SQLiteCommand Prepare(string sql)
        {
            List<SqlToken> tokens = SqlScanner.Tokenize(sql);
            var text = new StringBuilder(sql.Length);
            var command = new SQLiteCommand(m_Connection);
            var bound = new HashSet<string>(StringComparer.Ordinal);
            int copied = 0;

            foreach (SqlToken token in tokens)
            {
                if (token.Kind == SqlTokenKind.Variable && token.Text.StartsWith("@@", StringComparison.Ordinal))
                {
                    // The only system value the engine answers is its version.
                    if (string.Equals(token.Text, "@@VERSION", StringComparison.OrdinalIgnoreCase) == false)
                    {
                        throw new VistaDBSQLException(EngineErrors.Syntax, "Unknown system value " + token.Text, null);
                    }

                    // In this stub @@VERSION gives the SQLite library's version, unlike VistaDB,
                    // which reports the version of its own engine.
                    text.Append(sql, copied, token.Start - copied).Append("('SQLite ' || sqlite_version())");
                    copied = token.End;
                }
                else if (token.Kind == SqlTokenKind.Variable && bound.Add(token.Text))
                {
                    object value;
                    if (m_Variables.TryGetValue(token.VariableName, out value) == false)
                    {
                        throw new VistaDBSQLException(EngineErrors.UndeclaredVariable, "Must declare the variable '" + token.Text + "'.", null);
                    }

                    command.Parameters.Add(new SQLiteParameter(token.Text, ValueConverter.ToEngine(value, DbType.Object)));
                }
                else if (token.Kind == SqlTokenKind.QuotedName && string.Equals(SqlScanner.Unquote(token.Text), SchemaView.Name, StringComparison.OrdinalIgnoreCase))
                {
                    SchemaView.Ensure(m_Connection);
                }
            }

            text.Append(sql, copied, sql.Length - copied);
            command.CommandText = text.ToString();
            return command;
        }

        private static DataTable ReadTable(SQLiteDataReader reader)
        {
            int count = reader.FieldCount;
            var declared = new Type[count];
            for (int i = 0; i < count; i++)
            {
                // Columns taken straight from a table keep the table's declared type; others take
                // the type of their values.
                declared[i] = string.IsNullOrEmpty(reader.GetDataTypeName(i)) ? null : reader.GetFieldType(i);
            }

            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[count];
                for (int i = 0; i < count; i++)
                {
                    object value = reader.IsDBNull(i) ? DBNull.Value : reader.GetValue(i);
                    values[i] = (declared[i] == null) ? ValueConverter.FromUntypedColumn(value) : value;
                }

                rows.Add(values);
            }

            var table = new DataTable();
            table.Locale = System.Globalization.CultureInfo.InvariantCulture;
            for (int i = 0; i < count; i++)
            {
                Type type = declared[i] ?? ValueType(rows, i);
                string name = reader.GetName(i);
                if (string.IsNullOrEmpty(name) || table.Columns.Contains(name))
                {
                    name = "Column" + (i + 1);
                }

                table.Columns.Add(name, type);
            }

            foreach (object[] values in rows)
            {
                table.Rows.Add(values);
            }

            table.AcceptChanges();
            return table;
        }

        private static Type ValueType(List<object[]> rows, int column)
        {
            Type found = null;
            foreach (object[] values in rows)
            {
                object value = values[column];
                if (value == DBNull.Value)
                {
                    continue;
                }

                if (found == null)
                {
                    found = value.GetType();
                }
                else if (found != value.GetType())
                {
                    return typeof(object);
                }
            }

            return found ?? typeof(object);
        }
    }
}
