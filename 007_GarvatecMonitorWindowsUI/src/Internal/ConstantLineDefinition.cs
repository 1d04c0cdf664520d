/*
 * Describes one constant line drawn against a trend: a caption, a mode and a numeric value, plus
 * the trend it belongs to. Each setter writes through m_Lock.SetValue and raises PropertyChanged
 * only when that call returns true, so bound UI hears about changes. Copies are made by building a
 * line against a target trend and then calling Clone, which copies caption, mode and value but
 * never the trend link.
 */
using System;
using System.ComponentModel;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    internal class ConstantLineDefinition : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by all four setters; every field write goes through SetValue on this one object.
        /// </summary>
        private readonly object m_Lock = new object();
        private ConstantLineMode m_Mode;
        private double m_Value;
        private string m_Caption;
        private TrendAnalysisTrendDefinition m_RelatedTrend;

        public ConstantLineDefinition(TrendAnalysisTrendDefinition trend)
        {
            m_RelatedTrend = trend;
        }

        /// <summary>
        /// The trend is set first and is never taken from sourceLine, so a line copied from another
        /// trend ends up bound to the trend passed here.
        /// </summary>
        internal ConstantLineDefinition(TrendAnalysisTrendDefinition trend, ConstantLineDefinition sourceLine)
        {
            m_RelatedTrend = trend;

            Clone(sourceLine);
        }

        #region Public Properties

        public TrendAnalysisTrendDefinition RelatedTrend
        {
            get { return m_RelatedTrend; }
            set
            {
                if (m_Lock.SetValue(ref m_RelatedTrend, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("RelatedTrend"));
            }
        }

        public string Caption
        {
            get { return m_Caption; }
            set
            {
                if (m_Lock.SetValue(ref m_Caption, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Caption"));
            }
        }

        public double Value
        {
            get { return m_Value; }
            set
            {
                if (m_Lock.SetValue(ref m_Value, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Value"));
            }
        }

        public ConstantLineMode Mode
        {
            get { return m_Mode; }
            set
            {
                if (m_Lock.SetValue(ref m_Mode, value))
                    OnPropertyChanged(new PropertyChangedEventArgs("Mode"));
            }
        }

        public double EffectiveValue
        {
            get
            {
                switch (m_Mode)
                {
                    // In ActualValue mode the stored Value is used directly as the line's
                    // position.
                    case ConstantLineMode.ActualValue:
                        return m_Value;
                    default:
                        IMetricValueCollection values = m_RelatedTrend.Values;
                        int cutoffIndex = (int)Math.Round(values.Count * this.m_Value, MidpointRounding.AwayFromZero);

                        throw new NotImplementedException("Percentile constant lines haven't been implemented yet");
                }
            }
        }

        #endregion


        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
                handler(this, e);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        internal void Clone(ConstantLineDefinition line)
        {
            // Copying through the properties, not the fields, lets each changed value raise its
            // own PropertyChanged.
            this.Caption = line.Caption;
            this.Mode = line.Mode;
            this.Value = line.Value;
        }
    }
}
