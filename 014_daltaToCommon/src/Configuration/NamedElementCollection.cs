/*
 * Holds configuration elements of type T keyed by their Name. It offers typed get, add, remove and
 * lookup methods over the base collection's members, and a typed enumerator built with
 * GenericEnumeratorWrapper.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace daltaTo.Common.Configuration
{
    public class NamedElementCollection<T> : ConfigurationElementCollection, IEnumerable<T>
        where T : NamedConfigurationElement, new()
    {
        public void ForEach(Action<T> action)
        {
            for (var x = 0; x < Count; x++)
            {
                // Count is read again on each pass, so an action that adds or removes elements
                // changes how many are visited.
                action.Invoke(Get(x));
            }
        }

        public T Get(int index)
        {
            return (T)BaseGet(index);
        }

        public void Add(T element)
        {
            // The true argument makes the base collection throw when an element with the same key
            // is already present.
            BaseAdd(element, true);
        }

        public T Get(string name)
        {
            // The as cast returns null both for a missing name and for an element of another type.
            return BaseGet(name) as T;
        }

        public bool Contains(string name)
        {
            return BaseGet(name) != null;
        }

        public void Remove(string name)
        {
            BaseRemove(name);
        }

        public void Clear()
        {
            BaseClear();
        }

        public new IEnumerator<T> GetEnumerator()
        {
            return new GenericEnumeratorWrapper<T>(base.GetEnumerator());
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new T();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            var item = (T)element;
            // Name is the key, which is why Get(string), Contains and Remove all match on it.
            return item.Name;
        }
    }
}
