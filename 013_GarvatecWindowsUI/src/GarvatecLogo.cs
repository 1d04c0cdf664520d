/*
 * Paints a fixed word as a bold logo in the operating system's dialog font family, sized from the
 * control's height and drawn left-aligned and vertically centred.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// The product's name drawn as a logo across the control.
    /// </summary>
    public class GarvatecLogo : Control
    {
        private const string LogoText = "Garvatec";

        /// <summary>
        /// Creates the logo.
        /// </summary>
        public GarvatecLogo()
        {
            // ResizeRedraw is needed because the text size follows Height, so every resize must
            // repaint.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            MinimumSize = new Size(120, 32);
        }

        /// <inheritdoc />
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The pixel size is 45% of the height, but never below 8, so Height 32 gives 14.4 and
            // Height 10 gives 8; the font is made and disposed on every paint.
            using (var font = new Font(FormTools.OSFont.FontFamily, System.Math.Max(8f, Height * 0.45f), FontStyle.Bold, GraphicsUnit.Pixel))
            {
                TextRenderer.DrawText(e.Graphics, LogoText, font, ClientRectangle, SystemColors.HotTrack,
                                      TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }
    }
}
