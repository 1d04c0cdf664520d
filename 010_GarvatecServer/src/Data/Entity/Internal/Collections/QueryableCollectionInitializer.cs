using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace Garvatec.Server.Data.Entity.Internal.Collections
{
    /// <summary>
    /// Initialize a queryable collection.
    /// </summary>
    /// <remarks>Copied from Entity Framework for VistaDB - the Internal.Collections namespace was excluded thus it needed to
    /// be defined here vs. just not reinventing the implementation.</remarks>
    internal class QueryableCollectionInitializer : CachingCollectionInitializer
    {
        public override object CreateCollection<TElement>(DbCollectionEntry collectionEntry)
        {
            // A null CurrentValue falls back to an empty HashSet in the constructor. A non-null
            // value that is not an ICollection<TElement> makes this cast throw. The Cast keeps the
            // query on the server side.
            return new QueryableCollection<TElement>((ICollection<TElement>)collectionEntry.CurrentValue, collectionEntry.Query().Cast<TElement>());
        }
    }
}
