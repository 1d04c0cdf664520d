/*
 * Routes each storage call to the first provider, in constructor order, whose IsAvailable returns
 * true. Availability is checked again on every call, so a value set through one provider can be
 * read from another if availability changes in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace daltaTo.Common.Threading
{
    public class HybridContextStorage : IThreadStorage
    {
        private readonly IEnumerable<IThreadStorage> storageProviders;

        public HybridContextStorage(params IThreadStorage[] storageProviders)
        {
            if (storageProviders == null)
            {
                throw new ArgumentNullException("storageProviders");
            }

            this.storageProviders = storageProviders;
        }

        /// <summary>
        /// An empty provider array makes this false and makes every other call throw
        /// InvalidOperationException.
        /// </summary>
        public bool IsAvailable()
        {
            return storageProviders.Any(p => p.IsAvailable());
        }

        public object GetData(string name)
        {
            return InvokeStorage(s => s.GetData(name));
        }

        public void SetData(string name, object value)
        {
            InvokeStorage(s => s.SetData(name, value));
        }

        public void FreeNamedDataSlot(string name)
        {
            InvokeStorage(s => s.FreeNamedDataSlot(name));
        }

        /// <summary>
        /// Wraps the action as a function returning null, so reads and writes share one
        /// provider-selection path.
        /// </summary>
        private void InvokeStorage(Action<IThreadStorage> action)
        {
            InvokeStorage(s =>
                              {
                                  action(s);
                                  return null;
                              });
        }

        private object InvokeStorage(Func<IThreadStorage, object> func)
        {
            IThreadStorage availableContext = storageProviders.FirstOrDefault(p => p.IsAvailable());

            if (availableContext == null)
            {
                throw new InvalidOperationException("No IThreadStorage implementation could be found to service the request.");
            }

            return func(availableContext);
        }
    }
}
