// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraCharts
{
    /// <summary>A point of a diagram in axis units.</summary>
    public class DiagramCoordinates
    {
        /// <summary>Creates coordinates; a null argument means the point lies outside the diagram.</summary>
        internal DiagramCoordinates(object argument)
        {
            Argument = argument;
        }

        /// <summary>Whether the point lies outside the diagram.</summary>
        public bool IsEmpty { get { return Argument == null; } }

        /// <summary>The argument.</summary>
        internal object Argument { get; private set; }

        /// <summary>The argument as a date and time.</summary>
        public DateTime DateTimeArgument { get { return (Argument is DateTime) ? (DateTime)Argument : DateTime.MinValue; } }
    }
}
