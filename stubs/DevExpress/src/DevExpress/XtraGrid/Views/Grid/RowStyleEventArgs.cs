// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Data of styling a row.</summary>
    public class RowStyleEventArgs : EventArgs
    {
        /// <summary>Creates the data for a row.</summary>
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Appearance = appearance;
        }

        /// <summary>The row handle.</summary>
        public int RowHandle { get; private set; }

        /// <summary>The row's appearance; a handler may change it.</summary>
        public AppearanceObject Appearance { get; private set; }
    }
}
