using System;
using System.Windows.Forms;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Shows the wait cursor over a control from its creation until it is disposed, then puts the previous cursor
    /// back; meant for a <c>using</c> block around slow work on the UI thread.
    /// </summary>
    public class WaitCursorManager : IDisposable
    {
        private readonly Control m_Control;
        private readonly Cursor m_PreviousCursor;
        private readonly Cursor m_PreviousCurrent;
        private bool m_Disposed;

        /// <summary>
        /// Shows the wait cursor over a control (or only as the current cursor when the control is null).
        /// </summary>
        public WaitCursorManager(Control control)
        {
            m_Control = control;
            m_PreviousCurrent = Cursor.Current;
            if ((m_Control != null) && !m_Control.IsDisposed)
            {
                m_PreviousCursor = m_Control.Cursor;
                m_Control.Cursor = Cursors.WaitCursor;
            }
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Puts the previous cursor back.
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            if ((m_Control != null) && !m_Control.IsDisposed)
            {
                m_Control.Cursor = m_PreviousCursor;
            }
            Cursor.Current = m_PreviousCurrent;
        }
    }
}
