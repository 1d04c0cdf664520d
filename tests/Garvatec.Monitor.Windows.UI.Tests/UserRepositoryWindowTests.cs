using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// Tests of windows over the shared user repository. The message loop hands the exceptions of its windows
    /// to Application.ThreadException, so each test gathers them and expects none.
    /// </summary>
    public abstract class UserRepositoryWindowTests : IDisposable
    {
        protected readonly UserRepositoryFixture m_Fixture;
        private readonly List<Exception> m_WindowFaults = new List<Exception>();

        protected UserRepositoryWindowTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
            Application.ThreadException += RecordWindowFault;
        }

        public void Dispose()
        {
            Application.ThreadException -= RecordWindowFault;
            Assert.True(m_WindowFaults.Count == 0, string.Join(Environment.NewLine, m_WindowFaults));
        }

        private void RecordWindowFault(object sender, ThreadExceptionEventArgs e)
        {
            m_WindowFaults.Add(e.Exception);
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        internal static IEnumerable<T> FindAll<T>(Control parent) where T : Control
        {
            return parent.Controls.Cast<Control>().SelectMany(child => (child is T ? new[] { (T)child } : new T[0]).Concat(FindAll<T>(child)));
        }
    }
}
