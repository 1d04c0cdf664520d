// Stand-in for the VistaDB provider: a command. Text runs as a batch of statements with the
// command's parameters as @variables; a batch that is one CREATE PROCEDURE stores the procedure in
// the database; a stored procedure call binds the parameters to the procedure's declared ones,
// runs its body in one transaction and hands back its OUTPUT values and result sets.

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Text.RegularExpressions;
using VistaDB.Diagnostic;
using VistaDB.Engine;

namespace VistaDB.Provider
{
    /// <summary>
    /// A SQL statement, batch or stored procedure call on a <see cref="VistaDBConnection"/>.
    /// </summary>
    public class VistaDBCommand : DbCommand
    {
        private static readonly Regex s_ProcedureName = new Regex(@"^\s*(\[[^\]]+\]|[A-Za-z_][A-Za-z0-9_$]*)\s*;?\s*$");

        private readonly VistaDBParameterCollection m_Parameters = new VistaDBParameterCollection();
        private VistaDBConnection m_Connection;
        private VistaDBTransaction m_Transaction;
        private CommandType m_CommandType = CommandType.Text;

        /// <summary>
        /// Creates a command with no text and no connection.
        /// </summary>
        public VistaDBCommand()
        {
        }

        /// <summary>
        /// Creates a command with its text, on a connection.
        /// </summary>
        public VistaDBCommand(string commandText, VistaDBConnection connection)
        {
            CommandText = commandText;
            m_Connection = connection;
        }

        /// <inheritdoc />
        public override string CommandText { get; set; }

        /// <summary>Accepted for compatibility; statements run until they finish.</summary>
        public override int CommandTimeout { get; set; }

        /// <inheritdoc />
        public override CommandType CommandType
        {
            get { return m_CommandType; }
            set { m_CommandType = value; }
        }

        /// <inheritdoc />
        public override bool DesignTimeVisible { get; set; }

        /// <inheritdoc />
        public override UpdateRowSource UpdatedRowSource { get; set; }

        /// <summary>The connection the command runs on.</summary>
        public new VistaDBConnection Connection
        {
            get { return m_Connection; }
            set { m_Connection = value; }
        }

        /// <summary>The command's parameters.</summary>
        public new VistaDBParameterCollection Parameters
        {
            get { return m_Parameters; }
        }

        /// <inheritdoc />
        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set { m_Connection = (VistaDBConnection)value; }
        }

        /// <inheritdoc />
        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_Parameters; }
        }

        /// <inheritdoc />
        protected override DbTransaction DbTransaction
        {
            get { return m_Transaction; }
            set { m_Transaction = (VistaDBTransaction)value; }
        }

        /// <inheritdoc />
        public override void Cancel()
        {
            // Statements run to completion; there is nothing to cancel.
        }

        /// <inheritdoc />
        public override void Prepare()
        {
            // Statements are prepared as they run.
        }

        /// <inheritdoc />
        public override int ExecuteNonQuery()
        {
            return Execute().RowsAffected;
        }

        /// <inheritdoc />
        public override object ExecuteScalar()
        {
            List<DataTable> results = Execute().Results;
            if (results.Count == 0 || results[0].Rows.Count == 0 || results[0].Columns.Count == 0)
            {
                return null;
            }

            return results[0].Rows[0][0];
        }

        /// <inheritdoc />
        protected override DbParameter CreateDbParameter()
        {
            return new VistaDBParameter();
        }

        /// <inheritdoc />
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            StatementRunner run = Execute();

            // A reader needs at least one table; a run without result sets gives one with no columns.
            DataTable[] tables = (run.Results.Count == 0) ? new[] { new DataTable() } : run.Results.ToArray();
            return new VistaDBDataReader(tables, run.RowsAffected);
        }

        private StatementRunner Execute()
        {
            if (m_Connection == null)
            {
                throw new InvalidOperationException("The command has no connection.");
            }

            // Like the engine it stands in for, a command opens its connection when it is closed.
            if (m_Connection.State != ConnectionState.Open)
            {
                m_Connection.Open();
            }

            SQLiteConnection engine = m_Connection.Engine;
            string text = CommandText ?? string.Empty;

            try
            {
                Match name = s_ProcedureName.Match(text);
                if (m_CommandType == CommandType.StoredProcedure && name.Success)
                {
                    return RunProcedure(engine, SqlScanner.Unquote(name.Groups[1].Value));
                }

                return RunBatch(engine, text);
            }
            catch (SQLiteException ex)
            {
                throw new VistaDBSQLException((int)ex.ResultCode, ex.Message, ex);
            }
            catch (FormatException ex)
            {
                throw new VistaDBSQLException(EngineErrors.Syntax, ex.Message, ex);
            }
        }

        private StatementRunner RunBatch(SQLiteConnection engine, string text)
        {
            List<SqlToken> tokens = SqlScanner.Tokenize(text);
            if (StoredProcedure.IsDefinition(tokens))
            {
                // Like CREATE PROCEDURE elsewhere, the definition is the whole batch.
                ProcedureCatalog.Store(engine, StoredProcedure.Parse(text), text);
                return new StatementRunner(engine, new Dictionary<string, object>());
            }

            var variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (VistaDBParameter parameter in m_Parameters)
            {
                variables[parameter.BareName] = ValueConverter.ToEngine(parameter.Value, parameter.DbType);
            }

            var runner = new StatementRunner(engine, variables);
            runner.Run(text);
            CopyOutputs(variables);
            return runner;
        }

        private StatementRunner RunProcedure(SQLiteConnection engine, string procedureName)
        {
            string definition = ProcedureCatalog.Find(engine, procedureName);
            if (definition == null)
            {
                throw new VistaDBSQLException(EngineErrors.ProcedureNotFound, "Could not find stored procedure '" + procedureName + "'.", null);
            }

            StoredProcedure procedure = StoredProcedure.Parse(definition);
            foreach (VistaDBParameter parameter in m_Parameters)
            {
                if (parameter.Direction != ParameterDirection.ReturnValue && procedure.Parameters.Exists(p => string.Equals(p.Name, parameter.BareName, StringComparison.OrdinalIgnoreCase)) == false)
                {
                    throw new VistaDBSQLException(EngineErrors.ParameterMismatch, "Procedure '" + procedure.Name + "' has no parameter named '@" + parameter.BareName + "'.", null);
                }
            }

            bool ownTransaction = engine.AutoCommit;
            SQLiteTransaction transaction = ownTransaction ? engine.BeginTransaction() : null;
            try
            {
                var variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                var runner = new StatementRunner(engine, variables);
                foreach (ProcedureParameter declared in procedure.Parameters)
                {
                    VistaDBParameter given = m_Parameters.Find(declared.Name);
                    if (given != null)
                    {
                        // An OUTPUT parameter starts out with the value the caller put in it.
                        variables[declared.Name] = ValueConverter.ToEngine(given.Value, given.DbType);
                    }
                    else if (declared.DefaultExpression != null)
                    {
                        variables[declared.Name] = runner.Evaluate(declared.DefaultExpression);
                    }
                    else if (declared.IsOutput)
                    {
                        variables[declared.Name] = DBNull.Value;
                    }
                    else
                    {
                        throw new VistaDBSQLException(EngineErrors.ParameterMismatch, "Procedure '" + procedure.Name + "' expects parameter '@" + declared.Name + "', which was not supplied.", null);
                    }
                }

                runner.Run(procedure.Body);
                if (transaction != null)
                {
                    transaction.Commit();
                }

                CopyOutputs(variables);
                return runner;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }

        private void CopyOutputs(Dictionary<string, object> variables)
        {
            foreach (VistaDBParameter parameter in m_Parameters)
            {
                object value;
                if ((parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.InputOutput)
                    && variables.TryGetValue(parameter.BareName, out value))
                {
                    parameter.Value = ValueConverter.FromEngine(value, parameter.DbType);
                }
            }
        }
    }
}
