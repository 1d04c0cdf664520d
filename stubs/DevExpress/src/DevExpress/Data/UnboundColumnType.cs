// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Data
{
    /// <summary>The value type of a column not bound to a data field.</summary>
    public enum UnboundColumnType
    {
        /// <summary>Bound to a data field.</summary>
        Bound,
        /// <summary>Whole numbers.</summary>
        Integer,
        /// <summary>Decimal numbers.</summary>
        Decimal,
        /// <summary>Dates and times.</summary>
        DateTime,
        /// <summary>Text.</summary>
        String,
        /// <summary>Booleans.</summary>
        Boolean,
        /// <summary>Any object.</summary>
        Object
    }
}
