// Stand-in for the VistaDB provider: fills tables from a command's result sets.

using System.Data.Common;

namespace VistaDB.Provider
{
    /// <summary>
    /// Fills a DataSet or DataTable from a <see cref="VistaDBCommand"/>.
    /// </summary>
    public class VistaDBDataAdapter : DbDataAdapter
    {
        /// <summary>
        /// Creates an adapter with no select command.
        /// </summary>
        public VistaDBDataAdapter()
        {
        }

        /// <summary>
        /// Creates an adapter that fills from the given command.
        /// </summary>
        public VistaDBDataAdapter(VistaDBCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        /// <summary>
        /// Creates an adapter for a query; with no connection string, the caller gives the select
        /// command its connection before filling.
        /// </summary>
        public VistaDBDataAdapter(string selectCommandText, string connectionString)
        {
            VistaDBConnection connection = string.IsNullOrEmpty(connectionString) ? null : new VistaDBConnection(connectionString);
            SelectCommand = new VistaDBCommand(selectCommandText, connection);
        }

        /// <summary>The command whose result sets fill the tables.</summary>
        public new VistaDBCommand SelectCommand
        {
            get { return (VistaDBCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }
}
