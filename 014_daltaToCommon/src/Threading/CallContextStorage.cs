/*
 * Stores named values through the remoting CallContext. IsAvailable is unconditionally true, so
 * when placed first in a HybridContextStorage it takes every request and later providers are never
 * reached.
 */
using System.Runtime.Remoting.Messaging;

namespace daltaTo.Common.Threading
{
    public class CallContextStorage : IThreadStorage
    {
        public bool IsAvailable()
        {
            return true;
        }

        public object GetData(string name)
        {
            return CallContext.GetData(name);
        }

        public void SetData(string name, object value)
        {
            CallContext.SetData(name, value);
        }

        public void FreeNamedDataSlot(string name)
        {
            CallContext.FreeNamedDataSlot(name);
        }
    }
}
