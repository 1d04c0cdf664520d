using System;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// DbContext extensions for data access
    /// </summary>
    public static class DbContextExtensions
    {
        /// <summary>
        /// Gets the underlying Object Context
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static ObjectContext GetObjectContext(this IDbContext ctx)
        {
            // The cast throws InvalidCastException if the context does not also implement
            // IObjectContextAdapter.
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)ctx).ObjectContext;
        }

        /// <summary>
        /// Gets the metadata for the data model
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static MetadataWorkspace GetMetadataWorkspace(this IDbContext ctx)
        {
            // Goes through the same adapter cast as GetObjectContext, so the same precondition on
            // the context applies.
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)ctx).ObjectContext.MetadataWorkspace;
        }
    }
}
