// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars
{
    /// <summary>How a static bar item is sized.</summary>
    public enum BarStaticItemSize
    {
        /// <summary>Sized by its content.</summary>
        Content,
        /// <summary>Fixed width.</summary>
        None,
        /// <summary>Takes the free space.</summary>
        Spring
    }
}
