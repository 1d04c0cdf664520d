// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    /// <summary>An appearance applied to the cells or rows that meet a condition.</summary>
    public class StyleFormatCondition
    {
        private readonly AppearanceObject m_Appearance = new AppearanceObject();

        /// <summary>The appearance applied.</summary>
        public AppearanceObject Appearance { get { return m_Appearance; } }

        /// <summary>Whether the whole row takes the appearance.</summary>
        public bool ApplyToRow { get; set; }

        /// <summary>The column tested.</summary>
        public GridColumn Column { get; set; }

        /// <summary>The test.</summary>
        public FormatConditionEnum Condition { get; set; }

        /// <summary>The expression of an Expression test.</summary>
        public string Expression { get; set; }

        /// <summary>Any object the caller attaches.</summary>
        public object Tag { get; set; }

        /// <summary>The value compared with.</summary>
        public object Value1 { get; set; }

        /// <summary>Whether a cell value meets the test; expressions are not evaluated by this stand-in.</summary>
        internal bool Fits(object value)
        {
            var comparable = value as System.IComparable;
            switch (Condition)
            {
                case FormatConditionEnum.Equal:
                    return Equals(value, Value1);
                case FormatConditionEnum.NotEqual:
                    return !Equals(value, Value1);
                case FormatConditionEnum.Greater:
                    return (comparable != null) && (Value1 != null) && (comparable.CompareTo(Value1) > 0);
                case FormatConditionEnum.Less:
                    return (comparable != null) && (Value1 != null) && (comparable.CompareTo(Value1) < 0);
                default:
                    return false;
            }
        }
    }
}
