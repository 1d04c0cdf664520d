// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>How text that does not fit is cut.</summary>
    public enum Trimming
    {
        /// <summary>The owner's default.</summary>
        Default,
        /// <summary>Not cut.</summary>
        None,
        /// <summary>At a character.</summary>
        Character,
        /// <summary>At a word.</summary>
        Word,
        /// <summary>At a character, with an ellipsis.</summary>
        EllipsisCharacter,
        /// <summary>At a word, with an ellipsis.</summary>
        EllipsisWord,
        /// <summary>In the middle of a path, with an ellipsis.</summary>
        EllipsisPath
    }
}
