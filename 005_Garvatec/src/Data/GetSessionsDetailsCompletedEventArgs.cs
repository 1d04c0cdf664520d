/*
 * Wraps a DataSet of session details as event data; only this assembly can construct it.
 */
using System;
using System.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Session Details Query
    /// </summary>
    public class GetSessionsDetailsCompletedEventArgs : EventArgs
    {
        internal GetSessionsDetailsCompletedEventArgs(DataSet sessions)
        {
            // Stored as given, without a null check.
            SessionsDetails = sessions;
        }

        /// <summary />
        public DataSet SessionsDetails {get;set;}
    }
}
