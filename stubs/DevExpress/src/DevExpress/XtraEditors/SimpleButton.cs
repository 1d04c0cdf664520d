// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A push button.</summary>
    public class SimpleButton : Button
    {
        private readonly ToolTip m_ToolTip = new ToolTip();
        private ImageLocation m_ImageLocation;
        private string m_ToolTipText;

        /// <summary>Where the image sits.</summary>
        public ImageLocation ImageLocation
        {
            get { return m_ImageLocation; }
            set
            {
                m_ImageLocation = value;
                switch (value)
                {
                    case ImageLocation.MiddleLeft:
                        ImageAlign = ContentAlignment.MiddleLeft;
                        TextImageRelation = TextImageRelation.ImageBeforeText;
                        break;
                    case ImageLocation.MiddleRight:
                        ImageAlign = ContentAlignment.MiddleRight;
                        TextImageRelation = TextImageRelation.TextBeforeImage;
                        break;
                    case ImageLocation.TopCenter:
                        ImageAlign = ContentAlignment.TopCenter;
                        TextImageRelation = TextImageRelation.ImageAboveText;
                        break;
                    case ImageLocation.BottomCenter:
                        ImageAlign = ContentAlignment.BottomCenter;
                        TextImageRelation = TextImageRelation.TextAboveImage;
                        break;
                    default:
                        ImageAlign = ContentAlignment.MiddleCenter;
                        TextImageRelation = TextImageRelation.Overlay;
                        break;
                }
            }
        }

        /// <summary>The tooltip text.</summary>
        public string ToolTip
        {
            get { return m_ToolTipText; }
            set
            {
                m_ToolTipText = value;
                // The text goes to a WinForms ToolTip owned by this button, whereas the DevExpress
                // SimpleButton shows its tooltip through a ToolTipController.
                m_ToolTip.SetToolTip(this, value);
            }
        }

        /// <summary>Releases the tooltip.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_ToolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
