/*
 * Typed base for configuration element collections. The untyped ConfigurationElementCollection
 * does the storage, and this class adds ICollection<T> members over it. New elements come from T's
 * parameterless constructor. Each element is keyed by the function given to the constructor, and
 * Remove finds elements by that key.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace daltaTo.Common.Configuration
{
	public abstract class ConfigurationElementCollectionBase<T> : ConfigurationElementCollection, ICollection<T>
		where T : ConfigurationElement, new()
	{
		private readonly Func<T, object> keyFunc;

		protected ConfigurationElementCollectionBase(Func<T, object> keyFunc)
		{
			if (keyFunc == null)
				throw new ArgumentNullException("keyFunc");

			this.keyFunc = keyFunc;
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new T();
		}
		protected override object GetElementKey(ConfigurationElement element)
		{
			var item = (T)element;
			// The key function decides which elements are the same entry. For example, e => e.Name
			// makes two elements with equal names share one key.
			return keyFunc(item);
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			// Wraps the non-generic enumerator so the collection can be enumerated as T.
			return new GenericEnumeratorWrapper<T>(this.GetEnumerator());
		}

		public void Add(T item)
		{
			BaseAdd(item);
		}
		public void Clear()
		{
			BaseClear();
		}
		public bool Contains(T item)
		{
			return BaseIndexOf(item) >= 0;
		}
		public void CopyTo(T[] array, int arrayIndex)
		{
			// The buffer is sized to the target array, and only the copied slots are cast back
			// to T. Other slots of the target array are left as they were.
			var collection = new ConfigurationElement[array.Length];
			this.CopyTo(collection, arrayIndex);

			for (int i = arrayIndex; i < arrayIndex + this.Count; i++)
				array[i] = (T)collection[i];
		}
		public bool Remove(T item)
		{
			if (item != null)
				this.BaseRemove(this.GetElementKey(item));
			return true;
		}
		bool ICollection<T>.IsReadOnly
		{
			get { return false; }
		}

		public void RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}
	}
}
