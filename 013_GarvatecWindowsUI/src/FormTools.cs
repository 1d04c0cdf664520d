using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Helpers that make forms look native: the operating system's UI font, icons at the size asked, and help files
    /// found beside the program.
    /// </summary>
    public static class FormTools
    {
        private static Font s_OSFont;
        private static Font s_FixedWidthFont;

        /// <summary>
        /// The font the operating system uses for dialogs.
        /// </summary>
        public static Font OSFont
        {
            get { return s_OSFont ?? (s_OSFont = SystemFonts.MessageBoxFont ?? SystemFonts.DefaultFont); }
        }

        /// <summary>
        /// A fixed-width font of the size of <see cref="OSFont"/>.
        /// </summary>
        public static Font FixedWidthFont
        {
            get { return s_FixedWidthFont ?? (s_FixedWidthFont = new Font(FontFamily.GenericMonospace, OSFont.Size)); }
        }

        /// <summary>
        /// Gives a control the operating system's font family, keeping its size and style; child controls that
        /// inherit their font follow.
        /// </summary>
        public static void ApplyOSFont(this Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            Font merged = MergeFont(control.Font);
            if (!Equals(merged, control.Font))
            {
                control.Font = merged;
            }
        }

        /// <summary>
        /// Makes a font of the operating system's family with the size and style of the font given.
        /// </summary>
        public static Font MergeFont(Font font)
        {
            if (font == null)
            {
                return OSFont;
            }
            if (font.FontFamily.Name == OSFont.FontFamily.Name)
            {
                return font;
            }
            return new Font(OSFont.FontFamily, font.Size, font.Style, font.Unit);
        }

        /// <summary>
        /// Draws an icon at a size, picking the icon's image closest to it.
        /// </summary>
        public static Image ScaleIcon(Icon icon, Size size)
        {
            if (icon == null)
            {
                throw new ArgumentNullException("icon");
            }
            using (var sized = new Icon(icon, size))
            {
                var image = new Bitmap(size.Width, size.Height);
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.DrawIcon(sized, new Rectangle(Point.Empty, size));
                }
                return image;
            }
        }

        /// <summary>
        /// Points a help provider's relative help file at the program's folder, so help opens whatever the
        /// current directory is.
        /// </summary>
        public static void FixHelpProviderPath(HelpProvider helpProvider)
        {
            if ((helpProvider == null) || string.IsNullOrEmpty(helpProvider.HelpNamespace) || Path.IsPathRooted(helpProvider.HelpNamespace))
            {
                return;
            }
            helpProvider.HelpNamespace = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, helpProvider.HelpNamespace);
        }
    }
}
