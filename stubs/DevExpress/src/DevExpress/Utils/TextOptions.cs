// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>How text is laid out.</summary>
    public class TextOptions
    {
        /// <summary>Horizontal alignment.</summary>
        public HorzAlignment HAlignment { get; set; }

        /// <summary>How text that does not fit is cut.</summary>
        public Trimming Trimming { get; set; }

        /// <summary>Whether text wraps.</summary>
        public WordWrap WordWrap { get; set; }
    }
}
