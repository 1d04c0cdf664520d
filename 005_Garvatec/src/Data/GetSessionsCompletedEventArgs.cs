/*
 * Wraps a DataSet of sessions as event data; only code in this assembly can construct it.
 */
using System;
using System.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Session Log Query
    /// </summary>
    public class GetSessionsCompletedEventArgs : EventArgs
    {
        internal GetSessionsCompletedEventArgs(DataSet sessions)
        {
            Sessions = sessions;
        }

        /// <summary />
        public DataSet Sessions { get; set; }
    }
}
