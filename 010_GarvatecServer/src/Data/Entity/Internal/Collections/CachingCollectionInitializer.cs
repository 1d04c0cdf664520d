using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Reflection;

namespace Garvatec.Server.Data.Entity.Internal.Collections
{
    /// <summary>
    /// Replaces the collection navigation properties of entities the context loads with the collection
    /// a subclass builds for each, remembering per entity type which properties are collections.
    /// </summary>
    internal abstract class CachingCollectionInitializer
    {
        private static readonly MethodInfo s_CreateCollectionMethod = typeof(CachingCollectionInitializer).GetMethod("CreateCollection");

        private readonly ConcurrentDictionary<Type, KeyValuePair<string, MethodInfo>[]> m_CollectionProperties =
            new ConcurrentDictionary<Type, KeyValuePair<string, MethodInfo>[]>();

        /// <summary>
        /// Builds the collection to place in the navigation property behind the entry.
        /// </summary>
        public abstract object CreateCollection<TElement>(DbCollectionEntry collectionEntry);

        /// <summary>
        /// Sets every collection navigation property of the entity to the collection
        /// <see cref="CreateCollection{TElement}"/> builds for it.
        /// </summary>
        public void InitializeCollections(DbContext context, object entity)
        {
            if (entity == null)
                return;

            DbEntityEntry entry = context.Entry(entity);
            foreach (KeyValuePair<string, MethodInfo> property in GetCollectionProperties(entity.GetType()))
            {
                DbCollectionEntry collectionEntry = entry.Collection(property.Key);
                collectionEntry.CurrentValue = property.Value.Invoke(this, new object[] { collectionEntry });
            }
        }

        private KeyValuePair<string, MethodInfo>[] GetCollectionProperties(Type entityType)
        {
            // Reflection is done once per type; later loads of the same type reuse the list.
            return m_CollectionProperties.GetOrAdd(entityType, type =>
                type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanWrite && p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(ICollection<>))
                    .Select(p => new KeyValuePair<string, MethodInfo>(p.Name, s_CreateCollectionMethod.MakeGenericMethod(p.PropertyType.GetGenericArguments()[0])))
                    .ToArray());
        }
    }
}
