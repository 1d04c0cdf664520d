// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System;

namespace DevExpress.XtraCharts
{
    /// <summary>A point of a diagram in axis units.</summary>
    public class DiagramCoordinates
    {
        /// <summary>Creates coordinates; a null argument means the point lies outside the diagram.</summary>
        internal DiagramCoordinates(object argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        /// <summary>Whether the point lies outside the diagram.</summary>
        public bool IsEmpty { get { return Argument == null; } }

        /// <summary>The argument.</summary>
        public object Argument { get; private set; }

        /// <summary>The argument as a date and time.</summary>
        public DateTime DateTimeArgument { get { return (Argument is DateTime) ? (DateTime)Argument : DateTime.MinValue; } }

        /// <summary>The value.</summary>
        public double Value { get; private set; }
    }
}
