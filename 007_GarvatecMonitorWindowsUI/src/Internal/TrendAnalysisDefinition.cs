using System;
using System.ComponentModel;
using System.Globalization;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Editable model for one trend analysis. It owns its metric, trend and group lists, each built
    /// with a back-reference to this instance, and its graph settings, and raises PropertyChanged
    /// for data binding.
    /// </summary>
    internal class TrendAnalysisDefinition : INotifyPropertyChanged
    {
        /// <summary>
        /// Create a new empty analysis
        /// </summary>
        public TrendAnalysisDefinition()           
        {
            // The default name carries the creation date in the current culture's short date
            // format, so two new analyses made on the same day get the same name.
            m_Name = string.Format(CultureInfo.CurrentCulture, "New Analysis {0:d}", DateTime.Now);
            m_Metrics = new TrendAnalysisMetricsList(this);
            m_Trends = new TrendAnalysisTrendDefinitionBindingList(this);
            m_TrendGroups = new TrendGroupDefinitionBindingList(this);
            m_TrendGraph = new TrendAnalysisGraph();
        }

        /// <summary>
        /// Create a clone of an existing analysis
        /// </summary>
        /// <param name="definition"></param>
        public TrendAnalysisDefinition(TrendAnalysisDefinition definition)
        {
            m_Name = definition.m_Name;
            m_Caption = definition.m_Caption;
            m_Description = definition.m_Description;
            // The lists are rebuilt with this instance as owner, so changes to the clone's lists
            // reach the clone and not the source. The metrics and trends themselves are added by
            // reference.
            m_Metrics = new TrendAnalysisMetricsList(this, definition.Metrics);
            // Groups are copied before trends, so the group list already exists when the trend
            // list is built from the source.
            m_TrendGroups = new TrendGroupDefinitionBindingList(this, definition.Groups);
            m_Trends = new TrendAnalysisTrendDefinitionBindingList(this, definition.Trends);
            m_TrendGraph = new TrendAnalysisGraph(definition.Graph);
        }

        /// <summary>
        /// Describes the definition
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                if (Field<string>.SetValue(m_Lock, ref m_Name, value))
                {
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Caption for the analysis, may be null
        /// </summary>
        public string Caption
        {
            get
            {
                // An explicit caption wins. Otherwise the caption is derived from the trends on
                // every read and never stored, so it follows trend edits with no change
                // notification.
                if (!string.IsNullOrEmpty(m_Caption))
                {
                    return m_Caption;
                }

                string title = string.Empty;
                
                // With a single trend its caption is used as is, so a one-trend analysis shows no
                // separators.
                if (m_Trends.Count == 1)
                {
                    //special case, if it's just one trend we just use that trends caption instead
                    title = m_Trends[0].Caption;
                }
                else
                {
                    //constructs a comma-seperated caption from the captions of each trend
                    foreach (var trend in m_Trends)
                    {
                        // While the title is still empty, trends with no caption add nothing.
                        // After that each one adds ", " even when its caption is empty, so
                        // captions "", "A", "", "B" give "A, , B".
                        if (title.Length > 0)
                        {
                            if (string.IsNullOrEmpty(trend.Caption))
                            {
                                title = title + ", " + string.Empty;
                            }
                            else
                            {
                                title = title + ", " + trend.Caption;
                            }
                        }
                        else
                        {
                            title = string.IsNullOrEmpty(trend.Caption) ? string.Empty : trend.Caption;
                        }
                    }
                }
                // With no trends this returns an empty string, never null.
                return title;
            }
            set
            {
                // Setting null or empty brings back the derived caption on the next read.
                if (Field<string>.SetValue(m_Lock, ref m_Caption, value))
                {
                    OnPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// Description for this Analysis definition, may be null.
        /// </summary>
        public string Description
        {
            get  { return m_Description; }
            set
            {
                if (Field<string>.SetValue(m_Lock, ref m_Description, value))
                {
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// The metrics included in this analysis definition
        /// </summary>
        public TrendAnalysisMetricsList Metrics
        {
            get { return m_Metrics; }
        }

        /// <summary>
        /// The Trends included in this analysis definition
        /// </summary>
        public TrendAnalysisTrendDefinitionBindingList Trends
        {
            get { return m_Trends; }
        }

        /// <summary>
        /// The Groups defined for this analysis
        /// </summary>
        public TrendGroupDefinitionBindingList Groups
        {
            get { return m_TrendGroups; }
        }

        /// <summary>
        /// The graph configuration used for this analysis
        /// </summary>
        public TrendAnalysisGraph Graph
        {
            get { return m_TrendGraph; }
        }

        /// <summary>
        /// Clears this analysis to the initial state
        /// </summary>
        public void Clear()
        {
            // Groups and trends are cleared before metrics. The graph settings are left untouched.
            m_TrendGroups.Clear();
            m_Trends.Clear();
            m_Metrics.Clear();
            // The setters are used rather than the fields, so bound views get a PropertyChanged
            // for each of the three properties that actually changed.
            Name = null;
            Caption = null;
            Description = null;
        }

        /// <summary>
        /// Notification that the metrics list has changed
        /// </summary>
        /// <param name="e"></param>
        internal void MetricsListChanged(ListChangedEventArgs e)
        {
            // Called from the metrics list's OnListChanged. Every branch is currently a no-op, and
            // any exception is logged rather than thrown so a list edit is never aborted.
            try
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.Reset:
                    {
                        break;
                    }
                    case ListChangedType.ItemAdded:
                    {
                        break;
                    }
                    case ListChangedType.ItemDeleted:
                    {
                        break;
                    }
                    case ListChangedType.ItemMoved:
                    {
                        break;
                    }
                    case ListChangedType.ItemChanged:
                    {
                        break;
                    }
                }
            }
            catch (Exception unhandledException)
            {
                Log.RecordException(0, unhandledException, null, "Garvatec.Session Viewer.Metric Analysis", true);
            }
        }

        /// <summary>
        /// Event, raised by properties when they change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event, if appropriate
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is read twice here, so a handler removed on another thread between the
            // check and the call could leave it null.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Passed to Field&lt;T&gt;.SetValue so that property writes on this instance share one
        /// lock.
        /// </summary>
        private readonly object m_Lock = new object();

        private string m_Name;
        private string m_Caption;
        private string m_Description;
        private readonly TrendAnalysisMetricsList m_Metrics;
        private readonly TrendAnalysisTrendDefinitionBindingList m_Trends;
        private readonly TrendGroupDefinitionBindingList m_TrendGroups;
        private readonly TrendAnalysisGraph m_TrendGraph;

    }
}
