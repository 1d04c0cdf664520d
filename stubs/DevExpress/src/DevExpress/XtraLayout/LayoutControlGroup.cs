// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    /// <summary>A group of layout items.</summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        private readonly LayoutGroupItemCollection m_Items;
        private readonly AppearanceObject m_AppearanceGroup = new AppearanceObject();

        /// <summary>Creates an empty group.</summary>
        public LayoutControlGroup()
        {
            m_Items = new LayoutGroupItemCollection(this);
        }

        /// <summary>The items.</summary>
        public LayoutGroupItemCollection Items { get { return m_Items; } }

        /// <summary>How the group looks.</summary>
        public AppearanceObject AppearanceGroup { get { return m_AppearanceGroup; } }

        /// <summary>Whether items keep their indents when no border is drawn.</summary>
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }

        /// <summary>Whether the group's border is drawn.</summary>
        public bool GroupBordersVisible { get; set; } = true;
    }
}
