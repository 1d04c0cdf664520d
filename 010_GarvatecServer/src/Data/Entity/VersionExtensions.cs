using System;
using System.Data.Entity.Core.Objects.DataClasses;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Extension methods for comparing versions.
    /// </summary>
    public static class VersionExtensions
    {
        /// <summary>
        /// This method can only be called inside of a Linq query (such as the "Where" method) and
        /// will be turned into a SQL call using udf_CompareVersion.
        /// </summary>
        [EdmFunction("Garvatec.Server.Data.Entity.Store", "udf_CompareVersion")]
        public static int CompareVersion(int intLeftMajor, int intLeftMinor, int intLeftBuild, int intLeftRevision,
                                        int intRightMajor, int intRightMinor, int intRightBuild, int intRightRevision)
        {
            // Entity Framework translates calls into udf_CompareVersion, passing the arguments in
            // this order. The body runs only when called outside a query, for example after
            // AsEnumerable, and then always throws.
            throw new NotSupportedException("This method cannot be called directly");
        }
    }
}
