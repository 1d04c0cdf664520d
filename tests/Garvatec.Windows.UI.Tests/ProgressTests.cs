/*
 * Drives UIProgressDialog and ContainerProgressMonitor with jobs passed as delegates that take an
 * AsyncTaskArguments state. The tests cover a normal run, a job that cancels itself, a user
 * cancel, a thrown exception and a failed result. The dialog's Execute blocks until the job ends
 * and returns whether it was canceled, so its assertions follow the call directly. The container
 * monitor returns at once and reports through TaskComplete, so those tests wait on an event before
 * asserting. RecordingContainer keeps each status as a tuple of severity, text, value and maximum.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace Garvatec.Windows.UI.Tests
{
    public class ProgressTests
    {
        [Fact]
        public void ProgressDialogRunsTheJobAndLeavesItsResult()
        {
            // The title is used as the dialog's text, and State (3) is both the monitor's maximum
            // and the loop bound.
            var arguments = new AsyncTaskArguments("Counting", 3);
            var seen = new List<int>();
            using (var dialog = new UIProgressDialog())
            {
                bool canceled = dialog.Execute(state =>
                {
                    var args = (AsyncTaskArguments)state;
                    using (ProgressMonitor monitor = args.ProgressMonitors.NewMonitor(this, "Counting", (int)args.State))
                    {
                        for (int step = 1; step <= (int)args.State; step++)
                        {
                            seen.Add(step);
                            // Each step reports its own number, so progress goes 1, 2, 3 out of 3.
                            monitor.Update("Step " + step, step);
                        }
                    }
                    args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Successful, "Counted");
                }, arguments);

                Assert.False(canceled);
                Assert.Equal("Counting", dialog.Text);
            }

            // The job's list and result are read after the dialog is disposed, which shows they
            // outlive it.
            Assert.Equal(new[] { 1, 2, 3 }, seen);
            Assert.Equal(AsyncTaskResult.Success, arguments.TaskResult.Result);
            Assert.Equal("Counted", arguments.TaskResult.Message);
        }

        [Fact]
        public void ProgressDialogReportsACanceledJob()
        {
            var arguments = new AsyncTaskArguments("Stopping", null);
            using (var dialog = new UIProgressDialog())
            {
                // The job cancels through its own monitors, with no user action, and Execute still
                // reports the cancel.
                bool canceled = dialog.Execute(state => ((AsyncTaskArguments)state).ProgressMonitors.Cancel(), arguments);

                Assert.True(canceled);
                Assert.True(arguments.ProgressMonitors.IsCanceled);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ProgressDialogCanceledByTheUserStopsTheJobAndReportsTheCancel(bool cancelButton)
        {
            var arguments = new AsyncTaskArguments("Waiting", null);
            bool jobEnded = false;
            using (var dialog = new UIProgressDialog())
            {
                // The Cancel button (which Escape presses) or the close box, once the dialog shows.
                dialog.Shown += (sender, e) =>
                {
                    if (cancelButton)
                    {
                        dialog.CancelButton.PerformClick();
                    }
                    else
                    {
                        dialog.Close();
                    }
                };
                bool canceled = dialog.Execute(state =>
                {
                    var args = (AsyncTaskArguments)state;
                    // The job waits for the cancel, with a 10-second cap so the test cannot hang;
                    // the IsCanceled check separates a real cancel from the timeout.
                    DateTime giveUp = DateTime.UtcNow.AddSeconds(10);
                    while (!args.ProgressMonitors.IsCanceled && (DateTime.UtcNow < giveUp))
                    {
                        Thread.Sleep(20);
                    }
                    jobEnded = true;
                }, arguments);

                Assert.True(arguments.ProgressMonitors.IsCanceled);
                // jobEnded shows that Execute returned only after the job's loop had finished.
                Assert.True(jobEnded);
                Assert.True(canceled);
            }
        }

        [Fact]
        public void ContainerMonitorShowsProgressAndReportsAFailedJobAsAnError()
        {
            var container = new RecordingContainer();
            // Execute does not block, so the test waits on this event, which the TaskComplete
            // handler sets.
            var done = new ManualResetEvent(false);
            AsyncTaskResultEventArgs result = null;
            var monitor = new ContainerProgressMonitor(container);
            monitor.TaskComplete += (sender, e) =>
            {
                result = e;
                done.Set();
            };

            monitor.Execute(state =>
            {
                var args = (AsyncTaskArguments)state;
                args.ProgressMonitors.NewMonitor(this, "Halfway", 4).Update("Halfway", 2);
                throw new InvalidOperationException("broken");
            }, new AsyncTaskArguments("Breaking", null));

            // The 20-second limit fails the test instead of hanging it if TaskComplete never
            // fires.
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)));
            Assert.Equal(AsyncTaskResult.Error, result.Result);
            Assert.IsType<InvalidOperationException>(result.Exception);
            // Progress reported before the throw is still recorded: "Halfway" at 2 out of 4.
            Assert.Contains(container.Statuses, status => (status.Item2 == "Halfway") && (status.Item3 == 2) && (status.Item4 == 4));
            // An exception ends with an Error status built from the task title: "Breaking" becomes
            // "Failed to Breaking", with value and maximum both 0.
            Assert.Equal(Tuple.Create(TraceEventType.Error, "Failed to Breaking", 0, 0), container.Statuses[container.Statuses.Count - 1]);
        }

        [Fact]
        public void ContainerMonitorMapsTheJobsResultToTheStatusSeverity()
        {
            var container = new RecordingContainer();
            var done = new ManualResetEvent(false);
            var monitor = new ContainerProgressMonitor(container);
            monitor.TaskComplete += (sender, e) => done.Set();

            monitor.Execute(state => ((AsyncTaskArguments)state).TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Failed, "Nothing to merge"),
                            new AsyncTaskArguments("Merging", null));

            Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)));
            // A Failed result is shown as a Warning carrying the job's own message, with value and
            // maximum both 1.
            Assert.Equal(Tuple.Create(TraceEventType.Warning, "Nothing to merge", 1, 1), container.Statuses[container.Statuses.Count - 1]);
        }
    }
}
