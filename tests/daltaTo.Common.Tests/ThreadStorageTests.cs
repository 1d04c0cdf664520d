/*
 * Checks the thread storages. A value set on one thread is absent on a long-running task's thread.
 * A hybrid storage falls through to its first usable inner storage. Nested log contexts form a
 * chain seen only on their own logical thread.
 */
using System;
using System.Threading.Tasks;
using daltaTo.Common.Logging;
using daltaTo.Common.Threading;
using daltaTo.Common.Web.Threading;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class ThreadStorageTests
    {
        [Fact]
        public void StoragesKeepValuesPerThreadOrPerCallContext()
        {
            foreach (var storage in new IThreadStorage[] { new ThreadStaticStorage(), new CallContextStorage() })
            {
                storage.SetData("key", "here");

                Assert.Equal("here", storage.GetData("key"));
                // LongRunning gives the task its own thread rather than running it inline here, so
                // it must see no value.
                Assert.Null(Task.Factory.StartNew(() => storage.GetData("key"), TaskCreationOptions.LongRunning).Result);
                storage.FreeNamedDataSlot("key");
                Assert.Null(storage.GetData("key"));
            }
        }

        [Fact]
        public void HybridStorageUsesTheFirstAvailableOne()
        {
            // Outside a request the HTTP storage is unavailable, so the call context serves.
            var hybrid = new HybridContextStorage(new HttpContextStorage(), new CallContextStorage());
            hybrid.SetData("key", 7);

            Assert.Equal(7, new CallContextStorage().GetData("key"));
            // With no usable storage at all, the hybrid throws.
            Assert.Throws<InvalidOperationException>(() => new HybridContextStorage(new HttpContextStorage()).GetData("key"));
            hybrid.FreeNamedDataSlot("key");
        }

        [Fact]
        public void LogContextsNestPerLogicalThread()
        {
            LogicalThreadContext.SetStorage(new CallContextStorage());
            using (var outer = new LogContext("outer"))
            {
                using (new LogContext("inner"))
                {
                    // Nesting shows as "outer -> inner", and disposing the inner context makes
                    // outer current again.
                    Assert.Equal("outer -> inner", LogContext.Current.ToString());
                    Assert.Null(Task.Factory.StartNew(() => LogContext.Current, TaskCreationOptions.LongRunning).Result);
                }

                Assert.Same(outer, LogContext.Current);
            }

            Assert.Null(LogContext.Current);
        }
    }
}
