// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Drawing;
using DevExpress.XtraBars;

namespace DevExpress.XtraEditors
{
    /// <summary>A button that shows a popup menu when clicked.</summary>
    public class DropDownButton : SimpleButton
    {
        /// <summary>The menu shown.</summary>
        public PopupMenu DropDownControl { get; set; }

        /// <summary>Shows the menu below the button, then reports the click.</summary>
        protected override void OnClick(EventArgs e)
        {
            if (DropDownControl != null)
            {
                DropDownControl.ShowPopup(PointToScreen(new Point(0, Height)));
            }

            base.OnClick(e);
        }
    }
}
