// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Data of a move of the focused column.</summary>
    public class FocusedColumnChangedEventArgs : EventArgs
    {
    }
}
