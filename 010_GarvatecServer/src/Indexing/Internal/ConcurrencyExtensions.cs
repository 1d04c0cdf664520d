using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Garvatec.Server.Indexing.Internal
{
    /// <summary>
    /// Waiting helpers for the index writer's background loop.
    /// </summary>
    internal static class ConcurrencyExtensions
    {
        /// <summary>
        /// Waits the given number of seconds, returning early when the source is cancelled.
        /// </summary>
        public static void SleepUnlessCanceled(this CancellationTokenSource source, int seconds)
        {
            source.Token.WaitHandle.WaitOne(TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Cancels the source once the timeout has passed; disposing the result disposes the source.
        /// </summary>
        public static IDisposable WithTimeout(this CancellationTokenSource source, TimeSpan timeout)
        {
            source.CancelAfter(timeout);
            return source;
        }

        /// <summary>
        /// Takes up to <paramref name="maxItems"/> items: waits for the first until the token is
        /// cancelled, then adds those already waiting. The result is empty when nothing arrived in time.
        /// </summary>
        public static List<T> Take<T>(this BlockingCollection<T> collection, CancellationToken cancellationToken, int maxItems)
        {
            List<T> items = new List<T>();

            try
            {
                T first;
                if (!collection.TryTake(out first, Timeout.Infinite, cancellationToken))
                    return items;

                items.Add(first);
            }
            catch (OperationCanceledException)
            {
                return items;
            }

            T next;
            while ((items.Count < maxItems) && collection.TryTake(out next))
                items.Add(next);

            return items;
        }
    }
}
