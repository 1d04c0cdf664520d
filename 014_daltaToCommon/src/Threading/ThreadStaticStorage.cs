/*
 * Keeps named values in a dictionary private to each thread, so a value set on one thread is
 * invisible on any other.
 */
using System;
using System.Collections.Generic;

namespace daltaTo.Common.Threading
{
    public class ThreadStaticStorage : IThreadStorage
    {
        [ThreadStatic]
        static Dictionary<string, object> data;

        /// <summary>
        /// A [ThreadStatic] field initializer runs on one thread only, so the dictionary is created
        /// here on each thread's first access.
        /// </summary>
        static Dictionary<string, object> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, object>();
                }
                return data;
            }
        }

        public bool IsAvailable()
        {
            return true;
        }

        /// <summary>
        /// A name that was never set reads as null, just like a name stored with null.
        /// </summary>
        public object GetData(string name)
        {
            object value;

            if (!Data.TryGetValue(name, out value))
            {
                value = null;
            }

            return value;
        }

        public void SetData(string name, object value)
        {
            if (Data.ContainsKey(name))
            {
                Data[name] = value;
            }
            else
            {
                Data.Add(name, value);
            }
        }

        /// <summary>
        /// Freeing a name that was never set does nothing.
        /// </summary>
        public void FreeNamedDataSlot(string name)
        {
            if (Data.ContainsKey(name))
            {
                Data.Remove(name);
            }
        }
    }
}
