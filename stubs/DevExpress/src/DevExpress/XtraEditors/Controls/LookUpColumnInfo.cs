// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A column of a lookup editor's popup.</summary>
    public class LookUpColumnInfo
    {
        /// <summary>Creates a column for a field.</summary>
        public LookUpColumnInfo(string fieldName)
            : this(fieldName, fieldName)
        {
        }

        /// <summary>Creates a column for a field with a caption.</summary>
        public LookUpColumnInfo(string fieldName, string caption)
            : this(fieldName, caption, 20, FormatType.None, string.Empty, true, HorzAlignment.Default)
        {
        }

        /// <summary>Creates a fully described column.</summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            FormatType = formatType;
            FormatString = formatString;
            Visible = visible;
            Alignment = alignment;
        }

        /// <summary>The field shown.</summary>
        public string FieldName { get; set; }

        /// <summary>The header text.</summary>
        public string Caption { get; set; }

        /// <summary>The width.</summary>
        public int Width { get; set; }

        /// <summary>How values are formatted.</summary>
        public FormatType FormatType { get; set; }

        /// <summary>The format string.</summary>
        public string FormatString { get; set; }

        /// <summary>Whether the column is shown.</summary>
        public bool Visible { get; set; }

        /// <summary>The text alignment.</summary>
        public HorzAlignment Alignment { get; set; }
    }
}
