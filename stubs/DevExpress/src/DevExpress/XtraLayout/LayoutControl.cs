// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// Places the controls of its items at the items' positions, stretched with the control's size.
    /// </summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        private readonly OptionsCustomizationForm m_OptionsCustomizationForm = new OptionsCustomizationForm();
        private LayoutControlGroup m_Root;
        private int m_InitCount;

        /// <summary>Settings of the customization form.</summary>
        public OptionsCustomizationForm OptionsCustomizationForm { get { return m_OptionsCustomizationForm; } }

        /// <summary>The top group.</summary>
        public LayoutControlGroup Root
        {
            get { return m_Root; }
            set
            {
                m_Root = value;
                PerformLayout();
            }
        }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
            m_InitCount++;
        }

        /// <summary>Ends initialization by the designer and places the controls.</summary>
        public void EndInit()
        {
            if ((m_InitCount > 0) && (--m_InitCount == 0))
            {
                PerformLayout();
            }
        }

        /// <summary>Places each item's control in its rectangle, scaled from the root's designed size.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if ((m_Root == null) || (m_InitCount > 0) || (m_Root.Size.Width <= 0) || (m_Root.Size.Height <= 0))
            {
                return;
            }

            var scaleX = (double)ClientSize.Width / m_Root.Size.Width;
            var scaleY = (double)ClientSize.Height / m_Root.Size.Height;
            Place(m_Root, scaleX, scaleY);
        }

        private static void Place(LayoutControlGroup group, double scaleX, double scaleY)
        {
            foreach (var item in group.Items)
            {
                var subGroup = item as LayoutControlGroup;
                if (subGroup != null)
                {
                    Place(subGroup, scaleX, scaleY);
                    continue;
                }

                var controlItem = item as LayoutControlItem;
                if ((controlItem == null) || (controlItem.Control == null) || !controlItem.IsShown)
                {
                    continue;
                }

                var bounds = new Rectangle(
                    (int)(item.Location.X * scaleX),
                    (int)(item.Location.Y * scaleY),
                    (int)(item.Size.Width * scaleX),
                    (int)(item.Size.Height * scaleY));
                if (item.TextVisible && (item.TextSize.Width > 0) && (item.TextLocation != DevExpress.Utils.Locations.Top))
                {
                    var indent = item.TextSize.Width + item.TextToControlDistance;
                    bounds = new Rectangle(bounds.X + indent, bounds.Y, System.Math.Max(0, bounds.Width - indent), bounds.Height);
                }

                controlItem.Control.Bounds = bounds;
            }
        }
    }
}
