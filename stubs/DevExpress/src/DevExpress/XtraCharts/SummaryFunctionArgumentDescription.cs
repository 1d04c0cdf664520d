// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
        public string Name { get; private set; }

        /// <summary>The kind of values.</summary>
        public ScaleType ScaleType { get; private set; }
    }
}
