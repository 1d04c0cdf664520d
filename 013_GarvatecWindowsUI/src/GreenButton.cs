using System.Drawing;
using System.Windows.Forms;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// A flat green button with white text, for the one action a page invites (such as buying).
    /// </summary>
    public class GreenButton : Button
    {
        private static readonly Color Green = Color.FromArgb(76, 153, 0);
        private static readonly Color DarkGreen = Color.FromArgb(56, 118, 0);

        /// <summary>
        /// Creates a green button.
        /// </summary>
        public GreenButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.MouseOverBackColor = DarkGreen;
            BackColor = Green;
            ForeColor = Color.White;
            Cursor = Cursors.Hand;
        }
    }
}
