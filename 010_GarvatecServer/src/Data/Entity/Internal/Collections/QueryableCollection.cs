using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;

namespace Garvatec.Server.Data.Entity.Internal.Collections
{
    /// <summary>
    /// Represents a collection that combines both a query (as in IQueryable) and an in-memory collection of objects (as in ICollection).
    /// This should only be used when this combination is actually required - typically that it must delegate to the underlying query (IQueryable)
    /// when querying but that the collection (ICollection) is actually loaded and thus has up-to-date items or needs items added to it.
    /// </summary>
    /// <typeparam name="T">The type of object behind the collection.</typeparam>
    /// <remarks>Copied from Entity Framework for VistaDB - the Internal.Collections namespace was excluded thus it needed to
    /// be defined here vs. just not reinventing the implementation.</remarks>
    public class QueryableCollection<T> : ICollection<T>, IQueryable<T>
    {
        /// <summary>
        /// Holds loaded items and items added locally. The query is the source for anything not yet
        /// loaded.
        /// </summary>
        private readonly ICollection<T> wrappedCollection;
        private readonly IQueryable<T> wrappedQuery;
        public QueryableCollection(ICollection<T> collection, IQueryable<T> query)
        {
            // A null collection becomes an empty HashSet, so items are then de-duplicated by
            // Equals and kept in no particular order.
            wrappedCollection = collection ?? new HashSet<T>();
            wrappedQuery = query;
        }

        /// <summary>
        /// The "as" cast yields null instead of throwing when the query is some other IQueryable.
        /// </summary>
        public static explicit operator DbQuery<T>(QueryableCollection<T> collection)
        {
            return collection.Query as DbQuery<T>;
        }

        public static explicit operator ObjectQuery<T>(QueryableCollection<T> collection)
        {
            return collection.Query as ObjectQuery<T>;
        }

        public IQueryable<T> Query
        {
            get { return wrappedQuery; }
        }

        public bool IsLoaded { get; set; }

        public void Add(T item)
        {
            // Adding does not query the database or set IsLoaded.
            wrappedCollection.Add(item);
        }

        public void Clear()
        {
            // Load before clearing. Otherwise IsLoaded stays false, and the next read would run
            // the query after the clear.
            LazyLoad();
            wrappedCollection.Clear();
        }

        public bool Contains(T item)
        {
            LazyLoad();
            return wrappedCollection.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            LazyLoad();
            wrappedCollection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// While not loaded, this is a database COUNT, so items added through Add but not yet saved
        /// are not included.
        /// </summary>
        public int Count
        {
            get
            {
                // An optimization for count that avoids loading the entire collection and then obtaining the count
                return IsLoaded ? wrappedCollection.Count : wrappedQuery.Count();
            }
        }

        public bool IsReadOnly
        {
            get { return wrappedCollection.IsReadOnly; }
        }

        public bool Remove(T item)
        {
            LazyLoad();
            return wrappedCollection.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            LazyLoad();
            return wrappedCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            LazyLoad();
            return ((IEnumerable) wrappedCollection).GetEnumerator();
        }

        private void LazyLoad()
        {
            // The flag is set before the query runs, so if Load throws, it is not attempted again
            // by later calls.
            if (!IsLoaded)
            {
                IsLoaded = true;
                wrappedQuery.Load();
            }
        }

        /// <summary>
        /// The IQueryable members forward to the query, so LINQ operators over this collection run
        /// against the database rather than the in-memory items.
        /// </summary>
        Expression IQueryable.Expression
        {
            get { return wrappedQuery.Expression; }
        }

        Type IQueryable.ElementType
        {
            get { return wrappedQuery.ElementType; }
        }

        IQueryProvider IQueryable.Provider
        {
            get { return wrappedQuery.Provider; }
        }
    }
}
