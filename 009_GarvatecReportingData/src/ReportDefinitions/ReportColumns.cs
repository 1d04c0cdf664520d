using System;
using System.Data;

namespace Garvatec.Reporting.Data.ReportDefinitions
{
    /// <summary>
    /// The column sets the report data sets share.
    /// </summary>
    internal static class ReportColumns
    {
        /// <summary>
        /// Adds the measures of how a product's application (or one version of it) was used, in
        /// the names and types the index queries return them.
        /// </summary>
        public static void AddUsageMetrics(DataTable table)
        {
            table.Columns.Add("Sessions", typeof(int));
            table.Columns.Add("ProblemSessions", typeof(int));
            table.Columns.Add("Users", typeof(int));
            table.Columns.Add("Computers", typeof(int));
            table.Columns.Add("TotalDurationSec", typeof(int));
            table.Columns.Add("FirstUsed", typeof(DateTime));
            table.Columns.Add("LastUsed", typeof(DateTime));
            table.Columns.Add("MessageCount", typeof(int));
            table.Columns.Add("CriticalCount", typeof(int));
            table.Columns.Add("ErrorCount", typeof(int));
            table.Columns.Add("WarningCount", typeof(int));
        }
    }
}
