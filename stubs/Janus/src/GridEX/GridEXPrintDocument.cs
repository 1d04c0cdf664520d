// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX): prints a grid's records as plain text lines.

using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Janus.Windows.GridEX
{
    /// <summary>Prints the records of a grid, one line of tab-separated cell texts per record.</summary>
    public class GridEXPrintDocument : PrintDocument
    {
        private string[] m_Lines;
        private int m_NextLine;

        /// <summary>Gets or sets the grid printed.</summary>
        public GridEX GridEX { get; set; }

        /// <inheritdoc />
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            m_Lines = (GridEX == null) ? new string[0] : GridEX.GetClipString().Split('\n');
            m_NextLine = 0;
        }

        /// <inheritdoc />
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            using (var font = new Font(FontFamily.GenericSansSerif, 9))
            {
                float y = e.MarginBounds.Top;
                float lineHeight = font.GetHeight(e.Graphics);
                while ((m_NextLine < m_Lines.Length) && (y + lineHeight <= e.MarginBounds.Bottom))
                {
                    e.Graphics.DrawString(m_Lines[m_NextLine].TrimEnd('\r'), font, Brushes.Black, e.MarginBounds.Left, y);
                    y += lineHeight;
                    m_NextLine++;
                }
            }
            e.HasMorePages = m_NextLine < m_Lines.Length;
        }
    }
}
