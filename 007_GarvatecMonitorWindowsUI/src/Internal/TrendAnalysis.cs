using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Garvatec.Monitor.Windows.UI.Properties;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// A representation of a trend analysis.
    /// </summary>
    class TrendAnalysis : INotifyPropertyChanged, ISupportInitialize
    {
        internal const string LogCategory = "Garvatec.Session Viewer.Trend Analysis";

        /// <summary>
        /// Guards m_BatchInitialization so that the check and the set happen together across
        /// threads.
        /// </summary>
        private readonly object m_Lock = new object();

        private readonly BindingList<MetricAnalysisDetail> m_Details = new BindingList<MetricAnalysisDetail>();
        private readonly BindingList<MetricAnalysisGroup> m_Groups = new BindingList<MetricAnalysisGroup>();
        private readonly List<Monitor.EventMetric> m_Metrics = new List<Monitor.EventMetric>();
        private readonly TrendAnalysisDefinition m_Definition;

        private bool m_BatchInitialization;

        /// <remarks>
        /// Raised with the name of the property that changed. <br />
        /// Required by INotifyPropertyChanged.
        /// </remarks>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <remarks>An event that clients can use to be notified when BeginInit is called. <br /></remarks>
        public event EventHandler InitBegin;

        /// <remarks>An event that clients can use to be notified when EndInit is called. <br /></remarks>
        public event EventHandler InitEnd;

        /// <remarks>
        /// Sets the property that indicates that an initialization process has begun. <br />
        /// Called anywhere before the set of initialized analysis metrics is known.
        /// </remarks>
        public void BeginInit()
        {
            lock (m_Lock)
            {
                // Calls do not nest. A second BeginInit raises nothing, and the first EndInit ends
                // the batch.
                if (m_BatchInitialization == false)
                {
                    m_BatchInitialization = true;

                    // Handlers run on the calling thread while m_Lock is held. The lock is
                    // re-entrant, so a handler may call BeginInit or EndInit itself. Calls from
                    // other threads wait until the handlers return.
                    OnInitBegin();
                }
            }
        }

        /// <remarks>
        /// Resets the property indicating that an initialization is in effect. <br />
        /// Called anywhere after the last item to be initialized.
        /// </remarks>
        public void EndInit()
        {
            lock (m_Lock)
            {
                // EndInit without a matching BeginInit does nothing and raises no event.
                if (m_BatchInitialization)
                {
                    m_BatchInitialization = false;

                    OnInitEnd();
                }
            }
        }

        /// <summary>
        /// Raw data for the client analysis controls
        /// </summary>
        public BindingList<MetricAnalysisDetail> Details
        {
            // Returns the live list, so clients bound to it see later changes.
            get { return m_Details; }
        }

        /// <summary>
        /// A reference to the trend analysis definition for this analysis.
        /// </summary>
        public TrendAnalysisDefinition Definition
        {
            get { return m_Definition; }
        } 
        
        /// <summary>
        /// Default constructor. Creates a new trend analysis.
        /// </summary>
        public TrendAnalysis()
        {
            m_Definition = new TrendAnalysisDefinition();
        }

        /// <summary>
        /// Initializes a new instance by copying the definition from the specified source.
        /// </summary>
        /// <param name="sourceDefinition">The definition to copy.</param>
        public TrendAnalysis(TrendAnalysisDefinition sourceDefinition)
        {
            // The analysis holds its own definition built from the source rather than a shared
            // reference.
            m_Definition = new TrendAnalysisDefinition(sourceDefinition);
        }

        /// <summary>
        /// Base event pass through to support INotifyPropertyChanged
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means an unsubscribe between the null check and
            // the call cannot make it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Base event pass through to support ISupportInitialize (implementation of BeginInit())
        /// </summary>
        protected virtual void OnInitBegin()
        {
            // Copied to a local for the same reason as in OnPropertyChanged.
            EventHandler handler = InitBegin;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Base event pass through to support ISupportInitialize (implementation of EndInit())
        /// </summary>
        protected virtual void OnInitEnd()
        {
            EventHandler handler = InitEnd;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
    }
}
