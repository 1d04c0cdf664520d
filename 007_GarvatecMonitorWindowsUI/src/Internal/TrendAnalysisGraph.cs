using System;
using System.ComponentModel;
using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Describes the configuration of a line graph used for a trend analysis.
    /// </summary>
    internal class TrendAnalysisGraph:INotifyPropertyChanged
    {
        /// <summary>
        /// Create a new trend graph with the default settings
        /// </summary>
        public TrendAnalysisGraph()
        {
        }

        /// <summary>
        /// Create a clone of an existing trend graph configuration
        /// </summary>
        /// <param name="source"></param>
        public TrendAnalysisGraph(TrendAnalysisGraph source)
        {
            // The fields are copied directly, so cloning raises no PropertyChanged events.
            Clone(source);
        }

        /// <summary>
        /// Copies the configuration of another graph into this instance
        /// </summary>
        /// <param name="source">The graph definition to clone.</param>
        public void Clone(TrendAnalysisGraph source)
        {
            // Every settings field is copied here. A new setting has to be added both here and as
            // a field, or clones will quietly keep the default value.
            m_AutoScaleThroughZero = source.m_AutoScaleThroughZero;
            m_UseIndependentTimeframes = source.m_UseIndependentTimeframes;
            m_MultiGraphStyle = source.m_MultiGraphStyle;
            m_ShowHorizontalGridLines = source.m_ShowHorizontalGridLines;
            m_ShowVerticalGridLines = source.m_ShowVerticalGridLines;
            m_ShowAxis = source.m_ShowAxis;
            m_ShowAxisTitle = source.m_ShowAxisTitle;
            m_ShowTitle = source.m_ShowTitle;
            m_ShowLegend = source.m_ShowLegend;
            m_DefaultTrendLineWidth = source.m_DefaultTrendLineWidth;
            m_ShowCrosshairs = source.m_ShowCrosshairs;
        }

        /// <summary>
        /// Determines if the graph will always auto-scale to include the 0 point on the Y axis (from negative to positive), as opposed to just
        /// using the range of values plotted by the metrics on the graph
        /// </summary>
        public bool AutoScaleThroughZero
        {
            get { return m_AutoScaleThroughZero; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_AutoScaleThroughZero, value))
                {
                    OnPropertyChanged("AutoScaleThroughZero");
                }
            }
        }

        /// <summary>
        /// The style used to display multiple metrics on the graph
        /// </summary>
        public MultiGraphStyle MultiGraphStyle
        {
            get { return m_MultiGraphStyle; }
            set
            {
                if (Field<MultiGraphStyle>.SetValue(m_Lock, ref m_MultiGraphStyle, value))
                {
                    OnPropertyChanged("MultiGraphStyle");
                }
            }
        }

        /// <summary>
        /// Determines if the graph will display axis lines.
        /// </summary>
        public bool ShowAxis
        {
            get { return m_ShowAxis; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_ShowAxis, value))
                {
                    OnPropertyChanged("ShowAxis");
                }
            }
        }

        /// <summary>
        /// Determines if the graph will display axis titles.
        /// </summary>
        public bool ShowAxisTitle
        {
            get { return m_ShowAxisTitle; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_ShowAxisTitle, value))
                {
                    OnPropertyChanged("ShowAxisTitle");
                }
            }
        }

        /// <summary>
        /// Determines if the graph will display horizontal gridlines.
        /// </summary>
        public bool ShowHorizontalGridLines
        {
            get { return m_ShowHorizontalGridLines; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_ShowHorizontalGridLines, value))
                {
                    OnPropertyChanged("ShowHorizontalGridLines");
                }
            }
        }

        /// <summary>
        /// Determines if the graph will display vertical gridlines.
        /// </summary>
        public bool ShowVerticalGridLines
        {
            get { return m_ShowVerticalGridLines; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_ShowVerticalGridLines, value))
                {
                    OnPropertyChanged("ShowVerticalGridLines");
                }
            }
        }


        /// <summary>
        /// Determines if the graph will display a title.
        /// </summary>
        public bool ShowTitle
        {
            get { return m_ShowTitle; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_ShowTitle, value))
                {
                    OnPropertyChanged("ShowTitle");
                }
            }
        }

        /// <summary>
        /// Determines if the graph will dispay crosshairs while charts are rendered.
        /// </summary>
        public bool ShowCrosshairs
        {
            get { return m_ShowCrosshairs; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_ShowCrosshairs, value))
                {
                    OnPropertyChanged("ShowCrosshairs");
                }
            }
        }

        /// <summary>
        /// Determines if the graph will display a legend for the metrics rendered on the graph.
        /// </summary>
        public bool ShowLegend
        {
            get { return m_ShowLegend; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_ShowLegend, value))
                {
                    OnPropertyChanged("ShowLegend");
                }
            }
        }

        /// <summary>
        /// Determines if the graph uses independent time frames, that is each metric can use a different range of time.
        /// </summary>
        public bool UseIndependentTimeframes
        {
            get { return m_UseIndependentTimeframes; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_UseIndependentTimeframes, value))
                {
                    OnPropertyChanged("UseIndependentTimeframes");
                }
            }
        }

        /// <summary>
        /// Determines the default line width used to display new trend lines.
        /// </summary>
        public int DefaultTrendLineWidth
        {
            get { return m_DefaultTrendLineWidth; }
            set
            {
                // Values below 1 are rejected before any change, so the width stays at 1 or more
                // and new trends always start with a valid width.
                if (value < 1) { throw new ArgumentOutOfRangeException();}

                // PropertyChanged is raised only when SetValue reports an actual change, so
                // assigning the current value is silent.
                if (Field<int>.SetValue(m_Lock, ref m_DefaultTrendLineWidth, value))
                {
                    OnPropertyChanged("DefaultTrendLineWidth");
                }
            }
        }
        
        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// Event, raised by properties when they change.
        /// </summary>
        /// <remarks>This is the only event defined by the INotifyPropertyChanged interfaces.</remarks>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event, if appropriate
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        /// <summary>
        /// Shared by all setters so that concurrent writes to one graph are serialized through
        /// Field&lt;T&gt;.SetValue.
        /// </summary>
        private readonly object m_Lock = new object();

        private bool m_AutoScaleThroughZero;
        private bool m_UseIndependentTimeframes;
        private MultiGraphStyle m_MultiGraphStyle;
        /// <summary>
        /// Every display element is shown by default. AutoScaleThroughZero and
        /// UseIndependentTimeframes default to false, and MultiGraphStyle to the enum's zero value.
        /// </summary>
        private bool m_ShowHorizontalGridLines = true;
        private bool m_ShowVerticalGridLines = true;
        private bool m_ShowAxis = true;
        private bool m_ShowAxisTitle = true;
        private bool m_ShowTitle = true;
        private bool m_ShowLegend = true;
        private int m_DefaultTrendLineWidth = 1;
        private bool m_ShowCrosshairs = true;
    }
}
