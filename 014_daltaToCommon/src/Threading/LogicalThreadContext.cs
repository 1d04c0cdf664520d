/*
 * Static facade over one shared IThreadStorage, which is CallContextStorage by default. SetStorage
 * swaps it for every later caller.
 */
using System;

namespace daltaTo.Common.Threading
{
    public static class LogicalThreadContext
    {
        private static IThreadStorage threadStorage = new CallContextStorage();

        public static void SetStorage(IThreadStorage newThreadStorage)
        {
            if (newThreadStorage == null)
            {
                throw new ArgumentNullException("newThreadStorage");
            }
            threadStorage = newThreadStorage;
        }

        public static T GetData<T>(string name)
        {
            // A null from storage stays null when T is a reference type but throws
            // NullReferenceException when T is a non-nullable value type. A stored value of
            // another type throws InvalidCastException.
            return (T)threadStorage.GetData(name);
        }

        public static void SetData<T>(string name, T value)
        {
            threadStorage.SetData(name, value);
        }

        public static void FreeNamedDataSlot(string name)
        {
            threadStorage.FreeNamedDataSlot(name);
        }
    }
}
