// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Mouse data that a handler can mark handled.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        /// <summary>Copies mouse data.</summary>
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta)
            : base(buttons, clicks, x, y, delta)
        {
        }

        /// <summary>Whether the control should skip its own handling.</summary>
        public bool Handled { get; set; }

        /// <summary>Gives the DX form of mouse data: the same object when it is one already.</summary>
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
        {
            var args = e as DXMouseEventArgs;
            return args ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
        }
    }
}
