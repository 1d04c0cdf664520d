// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>An argument a summary function takes.</summary>
    public class SummaryFunctionArgumentDescription
    {
        /// <summary>Describes an argument.</summary>
        public SummaryFunctionArgumentDescription(string name, ScaleType scaleType)
        {
            Name = name;
            ScaleType = scaleType;
        }

        /// <summary>The name.</summary>
        internal string Name { get; private set; }

        /// <summary>The kind of values.</summary>
        internal ScaleType ScaleType { get; private set; }
    }
}
