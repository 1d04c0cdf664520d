using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

using Garvatec.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// An object representing the sample in a metric analysis.  Used for filtering and grouping and summarizing.
    /// This is a detail from the sample, augmented with group and include information.
    /// This object is thread safe.
    /// </summary>
    internal class MetricAnalysisDetail : INotifyPropertyChanged, IEquatable<MetricAnalysisDetail>
    {
        public MetricAnalysisDetail(EventMetricSample sample)
        {
            m_Sample = sample;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// The include flag is true if the filter marks it for include or if the user marks this detail for inclusion.
        /// </summary>
        public bool Include
        {
            get
            {
                // Suppression by the user and filtering are separate flags; a sample is included
                // only when both are false.
                return (false == m_Suppress) && (false == m_Filtered);
            }
        }

        /// <summary>
        /// Returns true if this item is suppressed by user interface action.
        /// </summary>
        public bool Suppress
        {
            get { return m_Suppress; }
            set
            {
                if (Field<bool>.SetValue(ref m_Suppress, value))
                {
                    OnPropertyChanged("Suppress");
                    // Include is derived from Suppress, so its listeners are notified together
                    // with it.
                    OnPropertyChanged("Include");
                }
            }
        }

        /// <summary>
        /// Returns true if this item is suppressed by filtering.
        /// </summary>
        public bool Filtered
        {
            get { return m_Filtered; }
            set
            {
                if (Field<bool>.SetValue(ref m_Filtered, value))
                {
                    OnPropertyChanged("Filtered");
                    // Include is derived from Filtered, so its listeners are notified together
                    // with it.
                    OnPropertyChanged("Include");
                }
            }
        }

        /// <summary>
        /// The arguments available for filtering - the definitions of which can be gotten from the analysis object.
        /// </summary>
        public IList<MetricAnalysisArgumentDefinition> Arguments
        {
            get
            {
                if (m_ArgumentDefinitions == null)
                    m_ArgumentDefinitions = m_Group.Analysis.Definition.Arguments;

                return m_ArgumentDefinitions;
            }
        }

        public object GetSampleValue(MetricAnalysisArgumentDefinition argumentDefinition)
        {
            object argumentValue;

            //deal with fixed argument sources first - they're faster and we simply have to use the right member of the sample
            if (argumentDefinition.Fixed)
            {
                switch (argumentDefinition.Name)
                {
                    // These names must match the names given to the fixed definitions. Any other
                    // fixed name throws ArgumentOutOfRangeException.
                    case "~~Fixed~Metric.Caption":
                        argumentValue = m_Sample.Metric.Caption;
                        break;
                    case "~~Fixed~Metric.Category":
                        argumentValue = m_Sample.Metric.CategoryName;
                        break;
                    case "~~Fixed~Metric.CounterName":
                        argumentValue = m_Sample.Metric.CounterName;
                        break;
                    case "~~Fixed~Metric.InstanceName":
                        argumentValue = m_Sample.Metric.InstanceName;
                        break;
                    case "~~Fixed~Metric.Name":
                        argumentValue = m_Sample.Metric.Name;
                        break;
                    case "~~Fixed~Metric.Timestamp":
                        argumentValue = m_Sample.Timestamp;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("There is no fixed argument definition named " + argumentDefinition.Name);
                }
            }
            else
            {
                // A non-fixed argument is read positionally, so the offset has to come from this
                // sample's own metric.
                int offset = argumentDefinition.ValueOffset(m_Sample.Metric);
                argumentValue = m_Sample.Values[offset];
            }

            return argumentValue;
        }

        public MetricAnalysisGroup Group
        {
            get { return m_Group; }
            set
            {
                //only do this within a lock because we have to notify the group and both it and this object's state must be set atomically.
                //note - we notify the group of our group assignment even if it's being set to null
                bool changed;

                MetricAnalysisGroup oldGroup;

                // The old group and the new group's Details are updated under the same lock as the
                // field, so a detail is never in two groups' lists.
                lock (this)
                {
                    oldGroup = m_Group;
                    // Setting the same group again changes nothing, which avoids removing the
                    // detail and adding it back.
                    changed = Field<MetricAnalysisGroup>.SetValue(ref m_Group, value);

                    if (changed)
                    {
                        if (oldGroup != null)
                            oldGroup.Details.Remove(this);

                        // Adding to or removing from a group's Details raises ListChanged there,
                        // which flags that group to recalculate all its values.
                        if (m_Group != null)
                            m_Group.Details.Add(this);
                    }
                }

                // The notification is raised outside the lock, so handlers do not run while the
                // lock is held.
                if (changed)
                    OnPropertyChanged("Group");
            }
        }

        #region IEquatable<MetricAnalysisDetail> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(MetricAnalysisDetail other)
        {
            if (ReferenceEquals(this, other))
                return true;

            if (ReferenceEquals(other, null))
                return false;

            // Two details are equal when their samples have the same Id, even if they are
            // different objects.
            return m_Sample.Id.Equals(other.m_Sample.Id);
        }

        #endregion

        /// <summary>
        /// Checks if the detail is from a given metric.
        /// </summary>
        /// <param name="metric">The metric to check.</param>
        /// <returns>True if the sample came from the specified metric.</returns>
        internal bool IsFromMetric(EventMetric metric)
        {
            // Compares the metric by reference, so an equal but distinct metric object does not
            // match.
            return ReferenceEquals(m_Sample.Metric, metric);
        }

        /// <summary>
        /// Sets the suppress flag through a private method.  Required because the only public way to set this flag triggers events.
        /// </summary>
        internal void SetSuppressWithoutNotification(bool suppress)
        {
            // Raises neither Suppress nor Include; the caller must trigger a refresh itself, as
            // SetDetailSuppression does through its ChangeEventManager.
            m_Suppress = suppress;
        }

        internal void SetGroupWithoutNotification(MetricAnalysisGroup newGroup)
        {
            // Only the field is set; neither group's Details list is updated, so the caller must
            // keep group membership consistent.
            m_Group = newGroup;
        }

        /// <summary>
        /// The sample details.
        /// </summary>
        private readonly EventMetricSample m_Sample;
        private bool m_Filtered;
        private bool m_Suppress;
        private MetricAnalysisGroup m_Group;
        private IList<MetricAnalysisArgumentDefinition> m_ArgumentDefinitions;

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler localHandler = PropertyChanged;

            if (localHandler != null)
            {
                localHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
