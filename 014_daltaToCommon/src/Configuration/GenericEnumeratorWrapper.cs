/*
 * Adapts a non-generic IEnumerator to IEnumerator<T>. It forwards MoveNext, Reset and Current to
 * the wrapped enumerator and casts each current item to T.
 */
using System.Collections;
using System.Collections.Generic;

namespace daltaTo.Common.Configuration
{
    internal class GenericEnumeratorWrapper<T> : IEnumerator<T>
    {
        private IEnumerator wrappedEnumerator;

        internal GenericEnumeratorWrapper(IEnumerator wrappedEnumerator)
        {
            this.wrappedEnumerator = wrappedEnumerator;
        }

        T IEnumerator<T>.Current
        {
            // An item that is not a T throws InvalidCastException here.
            get { return (T)wrappedEnumerator.Current; }
        }

        void System.IDisposable.Dispose()
        {
            // Disposing only drops the reference, so any later member call on the wrapper throws
            // NullReferenceException.
            wrappedEnumerator = null;
        }

        object IEnumerator.Current
        {
            get { return wrappedEnumerator.Current; }
        }

        bool IEnumerator.MoveNext()
        {
            return wrappedEnumerator.MoveNext();
        }

        void IEnumerator.Reset()
        {
            wrappedEnumerator.Reset();
        }
    }
}
