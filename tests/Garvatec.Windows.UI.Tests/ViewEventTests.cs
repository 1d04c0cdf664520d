/*
 * Checks two helpers. UIDragDropManager turns dropped files into a call on a form that implements
 * IUIDropFileTarget and rejects any other parent. SyncViewManager forwards a time or time-range
 * selection from one attached view to the other attached ones. The drag events are raised directly
 * through the form's protected handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace Garvatec.Windows.UI.Tests
{
    public class ViewEventTests
    {
        [Fact]
        public void DragDropManagerHandsDroppedFilesToTheForm()
        {
            using (var form = new DropForm())
            using (var manager = new UIDragDropManager())
            {
                form.Show();
                // Attaching the manager is expected to set AllowDrop and hook the form's drag
                // events.
                manager.Parent = form;

                var files = new[] { "/tmp/a.glf", "/tmp/b.glf" };
                var data = new DataObject(DataFormats.FileDrop, files);
                // The enter event starts with Effect None; the manager is expected to change it to
                // Copy for a file drop.
                var enter = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                form.RaiseDragEnter(enter);
                form.RaiseDragDrop(new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy));

                Assert.True(form.AllowDrop);
                Assert.Equal(DragDropEffects.Copy, enter.Effect);
                Assert.Equal(files, form.Opened);
            }
        }

        [Fact]
        public void DragDropManagerRefusesAFormThatCannotOpenFiles()
        {
            using (var form = new Form())
            using (var manager = new UIDragDropManager())
            {
                // A plain Form does not implement IUIDropFileTarget, so assigning it as parent
                // throws GarvatecException.
                Assert.Throws<GarvatecException>(() => manager.Parent = form);
            }
        }

        [Fact]
        public void SyncViewManagerHandsTimesToTheOtherViewsOnly()
        {
            var manager = new SyncViewManager();
            var chart = new TimeView("chart");
            var messages = new TimeView("messages");
            var detached = new TimeView("detached");
            manager.AttachView(chart);
            manager.AttachView(messages);
            manager.AttachView(detached);
            // A detached view should receive neither of the selections that follow.
            manager.DetachView(detached);
            var time = new DateTimeOffset(2026, 12, 13, 10, 0, 0, TimeSpan.Zero);

            // The chart's selection reaches messages but not the chart itself.
            manager.TimeSelected(chart, time);
            // The range from messages goes back to the chart and not to its sender.
            manager.TimeRangeSelected(messages, time, time.AddMinutes(5));

            Assert.Equal(new[] { "time " + time }, messages.Received);
            Assert.Equal(new[] { "range " + time + " " + time.AddMinutes(5) }, chart.Received);
            Assert.Empty(detached.Received);
        }

        [Fact]
        public void SyncViewManagerIgnoresSelectionsMadeWhileHandingOn()
        {
            var manager = new SyncViewManager();
            var chart = new TimeView("chart");
            // Echo re-selects whatever it receives through the manager, as a following chart
            // would.
            var echo = new TimeView("echo") { Manager = manager };
            manager.AttachView(chart);
            manager.AttachView(echo);
            var time = new DateTimeOffset(2026, 12, 13, 10, 0, 0, TimeSpan.Zero);

            // The manager must ignore echo's re-entrant selection; otherwise chart would receive
            // it and the two views could bounce it back and forth.
            manager.TimeSelected(chart, time);

            Assert.Equal(new[] { "time " + time }, echo.Received);
            Assert.Empty(chart.Received);
        }

        private class DropForm : Form, IUIDropFileTarget
        {
            public string[] Opened { get; private set; }

            public void OpenFiles(string[] fileNames)
            {
                Opened = fileNames;
            }

            public void RaiseDragEnter(DragEventArgs e)
            {
                // Calls the protected handler directly, so the drag enter is simulated without an
                // operating-system drag loop.
                OnDragEnter(e);
            }

            public void RaiseDragDrop(DragEventArgs e)
            {
                OnDragDrop(e);
            }
        }

        /// <summary>A view that records what it is handed; with a manager it selects the time back, as a chart following the selection would.</summary>
        private class TimeView : ISyncView
        {
            /// <summary>
            /// Entries use DateTimeOffset's default string form, the same form the assertions build
            /// their expected strings with.
            /// </summary>
            public readonly List<string> Received = new List<string>();

            public TimeView(string name)
            {
                Name = name;
            }

            public SyncViewManager Manager { get; set; }

            public string Name { get; private set; }

            public void TimeSelected(DateTimeOffset selectedTime)
            {
                Received.Add("time " + selectedTime);
                if (Manager != null)
                {
                    // Calls back into the manager while it is still handing the selection on.
                    Manager.TimeSelected(this, selectedTime);
                }
            }

            public void TimeRangeSelected(DateTimeOffset selectedStartTime, DateTimeOffset selectedEndTime)
            {
                Received.Add("range " + selectedStartTime + " " + selectedEndTime);
            }
        }
    }
}
