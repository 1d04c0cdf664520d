using System.Collections.Generic;
using System.Web;
using daltaTo.Common.Threading;

namespace daltaTo.Common.Web.Threading
{
    /// <summary>
    /// Represents logical thread storage that is based on <see cref="HttpContext"/>.
    /// </summary>
    public class HttpContextStorage : IThreadStorage
    {
        #region IThreadStorage

        /// <summary>
        /// Data can be set on this storage object.
        /// </summary>
        public bool IsAvailable()
        {
            // Callers must check this first, because the other members dereference
            // HttpContext.Current and throw outside a request.
            return HttpContext.Current != null;
        }

        /// <summary>
        /// Gets the thread data at the specified slot.
        /// </summary>
        public object GetData(string name)
        {
            // Items lives per request, so values do not carry over to the next request on a reused
            // thread. A missing name returns null.
            return HttpContext.Current.Items[name];
        }

        /// <summary>
        /// Sets the thread data at the specified slot.
        /// </summary>
        public void SetData(string name, object value)
        {
            HttpContext.Current.Items[name] = value;
        }

        /// <summary>
        /// Cleans the specifies thread data location.
        /// </summary>
        public void FreeNamedDataSlot(string name)
        {
            HttpContext.Current.Items.Remove(name);
        }

        #endregion
    }
}
