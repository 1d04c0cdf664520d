using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Infrastructure;
using Garvatec.Server.Data.Entity;
using System.Data.Entity.Core.Objects;

using DbObjectContext = System.Data.Entity.Core.Objects.ObjectContext;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Available extensions for the Garvatec model, enabling access to any available internal stored procedures
    /// defined on the database.
    /// </summary>
    public static class GarvatecContextExtensions
    {
        /// <summary>
        /// Assign a new name to an issue, using a generator function on the database.  By centralizing this function
        /// in the database we could allow cloud databases to work more intelligently.
        /// </summary>
        /// <returns>The name for a new issue.</returns>
        public static string AssignIssueName(this IDbContext ctx)
        {
            // ExecuteFunction is only on ObjectContext, so the context must implement
            // IObjectContextAdapter or this cast throws InvalidCastException.
            DbObjectContext po = ((IObjectContextAdapter)ctx).ObjectContext;

            // The name must match the function import in the model's entity container, and the
            // function must return a set of integers.
            IEnumerable<int> value = po.ExecuteFunction<int>("GarvatecContext.AssignIssueName");

            // First throws InvalidOperationException if the function returns no rows, and any rows
            // after the first are ignored. The number uses current-culture formatting, so 42
            // becomes "42".
            return value.First().ToString();
        }

        /// <summary>
        /// Given a combination of parameters for a product, application, and new target, would this mapping create an infinite redirect?
        /// </summary>
        /// <param name="ctx">The context we're extending</param>
        /// <param name="productName">The product we're considering a mapping for</param>
        /// <param name="applicationName">The name of the application being mapped away</param>
        /// <param name="applicationVersion">The version of the application being mapped away</param>
        /// <param name="targetProductName">The new product the application should map to</param>
        /// <param name="targetApplicationName">The new name of the application (should be the same as applicationName in most cases)</param>
        /// <param name="targetApplicationVersion">The new version of the application (generally the same as at the source)</param>
        /// <param name="existingRuleId">An existing rule ID that we're ignoring because we'll be deleting it as we replace it with the new settings in a transaction.</param>
        /// <returns>Any redirect problems its defined above</returns>
        public static IEnumerable<ProductApplicationMappingPreview> ProductApplicationMappingPreview(this IDbContext ctx, string productName,
                string applicationName, string applicationVersion, string targetProductName, string targetApplicationName, string targetApplicationVersion, Guid? existingRuleId)
        {
            DbObjectContext po = ((IObjectContextAdapter)ctx).ObjectContext;

            // Parameter names must match the function import's parameters exactly. A null
            // existingRuleId or null string goes to the database as NULL.
            IEnumerable<ProductApplicationMappingPreview> value = po.ExecuteFunction<ProductApplicationMappingPreview>("GarvatecContext.ProductApplicationMappingPreview",
                    new ObjectParameter("i_strProductName", typeof(String)) { Value = (object)productName },
                    new ObjectParameter("i_strApplicationName", typeof(String)) { Value = (object)applicationName },
                    new ObjectParameter("i_strApplicationVersion", typeof(String)) { Value = (object)applicationVersion },
                    new ObjectParameter("i_strTargetProductName", typeof(String)) { Value = (object)targetProductName },
                    new ObjectParameter("i_strTargetApplicationName", typeof(String)) { Value = (object)targetApplicationName },
                    new ObjectParameter("i_strTargetApplicationVersion", typeof(String)) { Value = (object)targetApplicationVersion },
                    new ObjectParameter("i_uidExistingRuleId", typeof(Guid?)) { Value = (object)existingRuleId });

            // This is the ObjectResult from ExecuteFunction, which can be enumerated only once and
            // reads through this context. Callers should materialize it with ToList before
            // enumerating twice or disposing the context.
            return value;
        }

        /// <summary>
        /// Process the mass categorization changes for all sessions of an application that have a specific version ID (NULL means use all versions of the application).
        /// </summary>
        /// <param name="ctx">The database context</param>
        /// <param name="applicationVersionId">The specific version to be updated.</param>
        /// <param name="promotionLevelId">The new categorization (a promotion level, NULL for none).</param>
        public static void SessionCategorizationChangeByVersion(this IDbContext ctx, Guid applicationVersionId, Guid? promotionLevelId)
        {
            DbObjectContext po = ctx.GetObjectContext();

            // The non-generic ExecuteFunction returns the affected row count, which is discarded
            // here. A null promotionLevelId is sent as NULL.
            po.ExecuteFunction("GarvatecContext.SessionCategorizationChangeByVersion",
                new ObjectParameter("ApplicationVersionId", typeof(Guid)) { Value = (object)applicationVersionId },
                new ObjectParameter("PromotionLevelID", typeof(Guid?)) { Value = (object)promotionLevelId });
        }
    }
}
