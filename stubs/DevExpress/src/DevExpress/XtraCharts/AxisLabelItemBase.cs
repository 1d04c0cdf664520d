// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>One label of an axis.</summary>
    public class AxisLabelItemBase
    {
        /// <summary>Creates a label of an axis value.</summary>
        public AxisLabelItemBase(Axis axis, object axisValue, string text)
        {
            Axis = axis;
            AxisValue = axisValue;
            Text = text;
        }

        /// <summary>The axis.</summary>
        public Axis Axis { get; private set; }

        /// <summary>The axis value labelled.</summary>
        public object AxisValue { get; private set; }

        /// <summary>The text; a handler may change it.</summary>
        public string Text { get; set; }
    }
}
