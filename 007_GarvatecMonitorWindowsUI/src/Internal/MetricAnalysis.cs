/*
 * Groups the samples of a set of event metrics into buckets according to a
 * MetricAnalysisDefinition, and keeps those buckets current as the definition changes. Each sample
 * of each registered metric becomes one MetricAnalysisDetail. Details are assigned to groups in
 * one of two ways: by the distinct, sanitized value of the group argument, or by numeric ranges
 * that run from zero (or from the minimum, if it is negative) up to the argument maximum or a
 * limit. Property and value-list handlers only set dirty flags, so groups are rebuilt lazily the
 * next time Groups or an argument range getter is read; metric-list changes register or unregister
 * metrics and rebuild at once. After each rebuild, optional top-N or threshold rules fold the
 * lesser groups into a single 'Other' group, using the nested sorter for the count rule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DevExpress.XtraCharts;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Contains the logic to perform an analysis on top of a metric. 
    /// </summary>
    internal class MetricAnalysis : INotifyPropertyChanged
    {
        internal const string LogCategory = "Garvatec.Session Viewer.Metric Analysis";

        /// <summary>
        /// The definition supplies the metrics, the grouping argument and mode, the interval
        /// settings and the top-N rules, and its change events drive every recalculation here.
        /// </summary>
        private readonly MetricAnalysisDefinition m_Definition;
        /// <summary>
        /// Holds one detail per sample of every registered metric. Details are added in
        /// RegisterMetric and removed in UnregisterMetric, and each detail points to at most one
        /// group.
        /// </summary>
        private readonly BindingList<MetricAnalysisDetail> m_Details = new BindingList<MetricAnalysisDetail>();
        /// <summary>
        /// Rebuilt from scratch by RecalculateGroupsByValue or RecalculateGroupsByRange. In range
        /// mode the 'Other' group is appended last, and topping may remove entries or append the
        /// 'Other' group in value mode.
        /// </summary>
        private readonly BindingList<MetricAnalysisGroup> m_Groups = new BindingList<MetricAnalysisGroup>();
        /// <summary>
        /// Metrics whose samples are currently in m_Details, kept free of duplicates by
        /// RegisterMetric. The ItemDeleted handler indexes it by the definition list's position, so
        /// its order is expected to match m_Definition.Metrics.
        /// </summary>
        private readonly List<EventMetric> m_Metrics = new List<EventMetric>();

        /// <summary>
        /// Set when the metric set or the group argument changes, and cleared only by
        /// RecalculateArgumentRange, so the min/max scan over all metrics runs only when its inputs
        /// may differ.
        /// </summary>
        private bool m_RecalculateArgumentRange;
        /// <summary>
        /// Dirty flag checked by Groups and by every argument-range getter. Any change that can
        /// move details between groups sets it, and RecalculateArgumentGroups clears it first.
        /// </summary>
        private bool m_RecalculateArgumentGroups;

        /// <summary>
        /// Smallest and largest group-argument values across all metrics, cached by
        /// RecalculateArgumentRange.
        /// </summary>
        private double m_ArgumentMinValue;
        private double m_ArgumentMaxValue;

        /// <summary>
        /// Results of the last range rebuild: the number of range groups, the width of each, and
        /// the span they cover. RecalculateArgumentGroups zeroes all four, so in distinct-value
        /// mode they read as zero.
        /// </summary>
        private int m_ArgumentGroupIntervals;
        private double m_ArgumentGroupInterval;
        private double m_ArgumentGroupRangeStart;
        private double m_ArgumentGroupRangeEnd;

        /// <summary>
        /// Catch-all group for details outside the range span and for groups folded by topping. It
        /// is created with a null value and IsOther true, and reset to null at the start of each
        /// rebuild.
        /// </summary>
        private MetricAnalysisGroup m_OtherGroup;

        /// <summary>
        /// Create a new, standalone, metric analysis.
        /// </summary>
        public MetricAnalysis(MetricAnalysisDefinition definition)
        {
            // Metrics already on the definition are registered before subscribing, so their
            // samples become details without triggering the list handlers. Both flags are then
            // set, even when the definition has no metrics, so the first read builds the range and
            // the groups.
            m_Definition = definition;

            foreach (EventMetric metric in m_Definition.Metrics)
            {
                RegisterMetric(metric);
            }

            m_RecalculateArgumentRange = true;
            m_RecalculateArgumentGroups = true;

            // These subscriptions tie this instance to the definition: property changes set dirty
            // flags, value-list changes mark group values for recalculation, and metric-list
            // changes register or unregister metrics.
            m_Definition.PropertyChanged += DefinitionPropertyChanged;
            m_Definition.Values.ListChanged += ValuesListChanged;
            m_Definition.Metrics.ListChanged += MetricsListChanged;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// A collection of all event metric instances we are currently analyzing.
        /// </summary>
        public BindingList<MetricAnalysisDetail> Details { get { return m_Details; } }

        /// <summary>
        /// A collection of all the currently defined groups for the metric.
        /// </summary>
        public BindingList<MetricAnalysisGroup> Groups
        {
            // Reading the groups runs any pending rebuild first, so callers see groups built from
            // the current definition and metric set.
            get
            {
                if (m_RecalculateArgumentGroups)
                {
                    RecalculateArgumentGroups();
                }

                return m_Groups;
            }
        }

        /// <summary>
        /// Our defining object that determines what set of metric instances we are analyzing.
        /// </summary>
        public MetricAnalysisDefinition Definition { get { return m_Definition; } }

        /// <summary>
        /// Returns the range-grouping parameters after any pending rebuild. For example, data from
        /// 5 to 80 split into four fixed-count groups gives intervals 4, interval 20, start 0 and
        /// end 80. In distinct-value mode all four come back as zero.
        /// </summary>
        public void GetArgumentRange(out int intervals, out double interval, out double rangeStart, out double rangeEnd)
        {
            if (m_RecalculateArgumentGroups)
            {
                RecalculateArgumentGroups();
            }

            intervals = m_ArgumentGroupIntervals;
            interval = m_ArgumentGroupInterval;
            rangeStart = m_ArgumentGroupRangeStart;
            rangeEnd = m_ArgumentGroupRangeEnd;
        }

        /// <summary>
        /// Runs the same lazy rebuild as Groups, then returns the width of one range group. After a
        /// range rebuild this is never zero, since a zero width is replaced by 0.1.
        /// </summary>
        public double ArgumentGroupInverval
        {
            get
            {
                if (m_RecalculateArgumentGroups)
                {
                    RecalculateArgumentGroups();
                }

                return m_ArgumentGroupInterval;
            }
        }

        /// <summary>
        /// Returns the integer count of range groups, widened to double.
        /// </summary>
        public double ArgumentGroupInvervals
        {
            get
            {
                if (m_RecalculateArgumentGroups)
                {
                    RecalculateArgumentGroups();
                }

                return m_ArgumentGroupIntervals;
            }
        }

        /// <summary>
        /// Lower bound of the range span: zero, or the argument minimum when that is negative.
        /// </summary>
        public double ArgumentGroupRangeStart
        {
            get
            {
                if (m_RecalculateArgumentGroups)
                {
                    RecalculateArgumentGroups();
                }

                return m_ArgumentGroupRangeStart;
            }
        }

        /// <summary>
        /// Upper bound of the range span: the argument maximum, capped by GroupThresholdValue when
        /// GroupLimiting is on, and never below zero.
        /// </summary>
        public double ArgumentGroupRangeEnd
        {
            get
            {
                if (m_RecalculateArgumentGroups)
                {
                    RecalculateArgumentGroups();
                }

                return m_ArgumentGroupRangeEnd;
            }
        }

        /// <summary>
        /// Raises the change event and notifies all current subscribers.
        /// </summary>
        /// <param name="propertyName">The name of the property that was changed</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber that unsubscribes between
            // the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Clears and recalculates the argument groups collection
        /// </summary>
        private void RecalculateArgumentGroups()
        {
            // The flag is cleared before rebuilding, so a getter read re-entrantly from a
            // ResetBindings handler during the rebuild returns the list instead of starting a
            // nested rebuild. Range results and the 'Other' group are reset so values from a
            // previous mode do not carry over.
            m_RecalculateArgumentGroups = false;
            m_ArgumentGroupIntervals = 0;
            m_ArgumentGroupInterval = 0;
            m_ArgumentGroupRangeStart = 0;
            m_ArgumentGroupRangeEnd = 0;
            m_OtherGroup = null;

            // With no metrics or no group argument there is nothing to group, so the list is
            // emptied and the range results stay at zero.
            if (m_Metrics.Count == 0 || m_Definition.GroupArgument == null)
            {
                m_Groups.Clear();
                return;
            }

            // Distinct mode groups by value only for non-trendable arguments, while the range
            // modes need a trendable argument. Any other combination runs neither rebuild and
            // leaves m_Groups as it was.
            if (m_Definition.GroupMode == ArgumentGroupMode.Distinct)
            {
                if (!m_Definition.GroupArgument.IsTrendable)
                {
                    RecalculateGroupsByValue();
                }
            }
            else if (m_Definition.GroupArgument.IsTrendable)
            {
                RecalculateGroupsByRange();
            }
        }

        /// <summary>
        /// Gets the appropriate group for a given analysis detail, recalculating groups as necessary.
        /// </summary>
        private MetricAnalysisGroup RecalculateArgumentGroup(MetricAnalysisDetail detail)
        {
            // Mirrors the mode selection of RecalculateArgumentGroups for a single detail. When no
            // group matches it falls back to m_OtherGroup, which is null until
            // EnsureOtherGroupExists has run, so such a detail stays ungrouped.
            if (m_Metrics.Count == 0 || m_Definition.GroupArgument == null)
            {
                return null;
            }

            MetricAnalysisGroup group = null;

            if (m_Definition.GroupMode == ArgumentGroupMode.Distinct)
            {
                if (!m_Definition.GroupArgument.IsTrendable)
                {
                    group = CalculateGroupByValue(detail);
                }
            }
            else if (m_Definition.GroupArgument.IsTrendable)
            {
                group = CalculateGroupByRange(detail);
            }

            if (group == null)
            {
                group = m_OtherGroup;
            }

            return group;
        }

        /// <summary>
        /// Determines the appropriate argument group for a given analysis detail
        /// </summary>
        private MetricAnalysisGroup CalculateGroupByValue(MetricAnalysisDetail analysisDetail)
        {
            // Matches the sanitized argument value against existing group values with a
            // case-insensitive ordinal compare, and creates and appends a new group when none
            // matches, so it never returns null. The cast needs every group's Value to be a
            // string, which holds while only value groups are in the list.
            MetricAnalysisGroup group = null;

            String value = MetricAnalysisGroup.SanitizeValue(analysisDetail.GetSampleValue(m_Definition.GroupArgument));

            foreach (MetricAnalysisGroup analysisGroup in m_Groups)
            {
                if (((string)analysisGroup.Value).Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    group = analysisGroup;
                    break;
                }
            }

            if (group == null)
            {
                group = new MetricAnalysisGroup(this, value, false);
                m_Groups.Add(group);
            }

            return group;
        }

        /// <summary>
        /// Determines the appropriate argument group for a given analysis detail
        /// </summary>
        private MetricAnalysisGroup CalculateGroupByRange(MetricAnalysisDetail analysisDetail)
        {
            // Finds the range group with the greatest lower bound not above the sample's value.
            // Values outside the span return null, so the caller uses the 'Other' group.
            MetricAnalysisGroup group = null;

            bool isTimeSpan = (m_Definition.GroupArgument != null &&
                               m_Definition.GroupArgument.Type == typeof (TimeSpan));
            // A null sample counts as 0, which always lies inside the span because the span
            // includes zero.
            object sampleValue = analysisDetail.GetSampleValue(m_Definition.GroupArgument);
            double value = 0;

            if (sampleValue != null)
            {
                // TimeSpan arguments are measured in milliseconds, so interval and threshold
                // settings for them are in milliseconds too. Any other sample is converted to
                // double.
                value = isTimeSpan ? ((TimeSpan)sampleValue).TotalMilliseconds : Convert.ToDouble(sampleValue);
            }

            // Example with groups 0, 10, 20, 30, 40 and end 50: for 25, the groups 0, 10 and 20
            // become candidates, then 30 is greater, so the group at index 2 (20) is taken. For
            // 47, no bound is greater, so it falls back to the last candidate, 40. 55 fails this
            // check and returns null.
            if (value >= m_ArgumentGroupRangeStart && value <= m_ArgumentGroupRangeEnd)
            {
                MetricAnalysisGroup lower = null;

                for (int index = 0; index < m_Groups.Count; index++)
                {
                    MetricAnalysisGroup analysisGroup = m_Groups[index];

                    // The 'Other' group is skipped, so it is never returned as a range match or
                    // kept as a candidate.
                    if (analysisGroup.IsOther == false)
                    {
                        if ((double)analysisGroup.Value > value)
                        {
                            if (index > 0)
                            {
                                group = m_Groups[(index - 1)];
                                break;
                            }
                        }
                        else if ((double)analysisGroup.Value == value)
                        {
                            group = analysisGroup;
                            break;
                        }

                        //otherwise still track as a possible
                        lower = analysisGroup;
                    }
                }

                if (group == null)
                {
                    // When no bound exceeds the value, the last non-Other group checked is used,
                    // so values above the top bound up to the span end land in the highest group.
                    group = lower;
                }
            }

            return group;
        }

        /// <summary>
        /// Generates all the group information from the current analysis state
        /// </summary>
        /// <remarks>Groups by one or more separate values where the value is generally not range-based.</remarks>
        private void RecalculateGroupsByValue()
        {
            // Keys compare case-insensitively, the same rule CalculateGroupByValue uses, so values
            // that differ only in case share one group.
            Dictionary<string, MetricAnalysisGroup> value2New = new Dictionary<string, MetricAnalysisGroup>(StringComparer.OrdinalIgnoreCase);
            
            //Scan to find all the unique values
            foreach (MetricAnalysisDetail analysisDetail in Details)
            {
                object rawValue = analysisDetail.GetSampleValue(m_Definition.GroupArgument);
                // The raw value is passed directly here, as in CalculateGroupByValue. Both go
                // through SanitizeValue before they are used as keys.
                string value = MetricAnalysisGroup.SanitizeValue(rawValue);

                if (value2New.ContainsKey(value) == false)
                {
                    value2New.Add(value, new MetricAnalysisGroup(this, value, false));
                }
            }

            // Events on the group list and on each new group are switched off while the groups are
            // filled, so listeners are not notified once per detail. ResetBindings afterwards
            // sends a single refresh.
            m_Groups.RaiseListChangedEvents = false;
            m_Groups.Clear();
            foreach (MetricAnalysisGroup group in value2New.Values)
            {
                group.RaiseChangedEvents = false;
                group.Details.RaiseListChangedEvents = false;
                group.Details.Clear();
                m_Groups.Add(group);
            }

            using (new ChangeEventManager<MetricAnalysisDetail>(m_Details, true))
            {
                //Link up all the analysis details to the appropriate groups (Not based on ranges)
                foreach (MetricAnalysisDetail analysisDetail in m_Details)
                {
                    // Every group already exists at this point, so this lookup only finds a match
                    // and adds no group. The detail is linked silently, and the group's Details
                    // list receives it with its events still off.
                    MetricAnalysisGroup group = RecalculateArgumentGroup(analysisDetail);

                    analysisDetail.SetGroupWithoutNotification(group);

                    if (group != null)
                    {
                        group.Details.Add(analysisDetail);
                    }
                }
            }

            //Now update all the control properties
            foreach (MetricAnalysisGroup group in value2New.Values)
            {
                // Events are re-enabled group by group, and ResetBindings announces each group's
                // full detail list once.
                group.RaiseChangedEvents = true;
                group.Details.RaiseListChangedEvents = true;
                group.Details.ResetBindings();
            }

            //And finally perform topping, if necessary
            PerformGroupTopping();

            // List events stay off through topping, so removing folded groups raises nothing until
            // this single reset.
            m_Groups.RaiseListChangedEvents = true;
            m_Groups.ResetBindings();
        }

        private void RecalculateArgumentRange()
        {
            // Starting from the extremes lets the first metric's values replace them. With no
            // metrics they would stay there, but RecalculateGroupsByRange only runs when at least
            // one metric is registered.
            m_ArgumentMinValue = double.MaxValue;
            m_ArgumentMaxValue = double.MinValue;

            foreach (EventMetric eventMetric in m_Metrics)
            {
                // Each metric computes its values of the group argument over the session interval,
                // and only their minimum and maximum are kept.
                IMetricValueCollection values =
                    eventMetric.CalculateValues(MetricSampleInterval.Session, 0, null, null,
                                                m_Definition.GroupArgument.ValueDefinition(eventMetric));

                m_ArgumentMinValue = Math.Min(values.MinValue, m_ArgumentMinValue);
                m_ArgumentMaxValue = Math.Max(values.MaxValue, m_ArgumentMaxValue);
            }

            m_RecalculateArgumentRange = false;
        }

        private void RecalculateGroupsByRange()
        {
            // The cached min and max are reused unless the metric set or the argument changed.
            if (m_RecalculateArgumentRange)
            {
                RecalculateArgumentRange();
            }

            //Now perform our adjustments to our parameters
            m_ArgumentGroupRangeEnd = m_Definition.GroupLimiting
                                          ? Math.Min(m_Definition.GroupThresholdValue, m_ArgumentMaxValue)
                                          : m_ArgumentMaxValue;
            // Example: with GroupLimiting on, a threshold of 50 and a maximum of 80, the end is
            // 50. With a maximum of -20 the end becomes 0, so the span always reaches zero.
            m_ArgumentGroupRangeEnd = Math.Max(m_ArgumentGroupRangeEnd, 0); //don't allow the end to go below 0.

            m_ArgumentGroupRangeStart = Math.Min(m_ArgumentMinValue, 0); //range always starts at zero or lower (if negative)

            //Calculate interval and range        
            if (m_Definition.GroupMode == ArgumentGroupMode.FixedCount)
            {
                // FixedCount example: 4 intervals over start 0 and end 80 give a width of 20 and
                // lower bounds 0, 20, 40 and 60. With a zero range or a zero count the width stays
                // 0 here.
                m_ArgumentGroupIntervals = m_Definition.GroupIntervals;
                double range = m_ArgumentGroupRangeEnd - m_ArgumentGroupRangeStart;
                if (range > 0 && m_Definition.GroupIntervals > 0)
                {
                    m_ArgumentGroupInterval = (range / m_ArgumentGroupIntervals);
                }
            }
            else
            {
                // Fixed-width example: a width of 15 over a range of 80 gives 5.33, rounded to 5
                // groups, while a range of 82.5 gives 5.5, rounded away from zero to 6. With a
                // zero range or width the count stays 0, leaving only the 'Other' group.
                m_ArgumentGroupInterval = m_Definition.GroupInterval;
                double range = m_ArgumentGroupRangeEnd - m_ArgumentGroupRangeStart;
                if (range > 0 && m_Definition.GroupInterval > 0)
                {
                    m_ArgumentGroupIntervals = (int)Math.Round((range / m_ArgumentGroupInterval), 0, MidpointRounding.AwayFromZero);
                }
            }

            //Don't allow a zero interval
            m_ArgumentGroupInterval = m_ArgumentGroupInterval == 0 ? 0.1 : m_ArgumentGroupInterval;

            //Populate our list of Argument Group Ranges
            double[] argumentsGroupRanges = new double[m_ArgumentGroupIntervals];
            // Each group is keyed by its lower bound, start + width × i. When rounding leaves part
            // of the span above the last bound, those values still fall into the highest group
            // through the fallback in CalculateGroupByRange.
            for (int i = 0; i < m_ArgumentGroupIntervals; i++)
            {
                argumentsGroupRanges[i] = m_ArgumentGroupRangeStart + m_ArgumentGroupInterval * i;
            }

            m_Groups.RaiseListChangedEvents = false;
            m_Groups.Clear(); //We need to start from scratch, so clear the groups list

            foreach (double arg in argumentsGroupRanges)
            {
                double value = arg;
                // Groups are created with notifications off and stay silent until every detail is
                // placed.
                MetricAnalysisGroup group = new MetricAnalysisGroup(this, value, false);

                group.RaiseChangedEvents = false;
                group.Details.RaiseListChangedEvents = false;

                m_Groups.Add(group);
            }

            //Make sure our 'Other' group exists
            EnsureOtherGroupExists();

            // Every detail is placed here; a detail outside the span, or in a span with no range
            // groups, goes to the 'Other' group created just above, so in range mode no detail is
            // left without a group.
            using (new ChangeEventManager<MetricAnalysisDetail>(m_Details, true))
            {
                //And now lay our analysis details into the applicable groups based on the ranges, and clear all our other results.
                foreach (MetricAnalysisDetail analysisDetail in m_Details)
                {
                    MetricAnalysisGroup group = RecalculateArgumentGroup(analysisDetail);

                    analysisDetail.SetGroupWithoutNotification(group);

                    if (group != null)
                    {
                        group.Details.Add(analysisDetail);
                    }
                }
            }

            //Now update all the control properties
            foreach (MetricAnalysisGroup group in m_Groups)
            {
                // The loop includes the 'Other' group, re-enabling and refreshing it like the
                // range groups.
                group.RaiseChangedEvents = true;
                group.Details.RaiseListChangedEvents = true;
                group.Details.ResetBindings();
            }

            //And finally perform topping, if necessary
            PerformGroupTopping();

            m_Groups.RaiseListChangedEvents = true;
            m_Groups.ResetBindings();
        }

        /// <summary>
        /// Ensures that the 'Other' group exists in the group results
        /// </summary>
        /// <remarks>This may not actually add any details to it - often empty - but is always available for topping</remarks>
        private void EnsureOtherGroupExists()
        {
            // Creates the group at most once per rebuild and appends it after any groups already
            // in the list. RecalculateArgumentGroups resets the field, so each rebuild gets a
            // fresh one.
            if (m_OtherGroup == null)
            {
                //make one
                m_OtherGroup = new MetricAnalysisGroup(this, null, true);
                m_Groups.Add(m_OtherGroup);
            }
        }

        private void PerformGroupTopping()
        {
            // Topping runs only when TopNValues is set. Every group collected in topPoints is
            // folded into the 'Other' group below.
            if (m_Definition.TopNValues)
            {
                //We perform Top N Values
                List<MetricAnalysisGroup> topPoints = new List<MetricAnalysisGroup>();
                switch (m_Definition.TopNMode)
                {
                    case TopNMode.Count: //the top n value after sorting the values in descending order.
                        // Sorting a copy keeps m_Groups in the order it was built. The sorter
                        // throws InvalidOperationException when PointSorting is None.
                        List<MetricAnalysisGroup> sortedGroups = new List<MetricAnalysisGroup>(m_Groups);

                        sortedGroups.Sort(new MetricAnalysisGroupSorter(m_Definition.PointSorting, m_Definition.PointSortingKey));

                        // Groups ranked after position TopNCount are collected. For example, 7
                        // groups with a count of 5 fold the last 2 in sort order, and a count of 0
                        // folds them all.
                        int index = 0;
                        foreach (MetricAnalysisGroup group in sortedGroups)
                        {
                            index++;
                            if (index > m_Definition.TopNCount)
                            {
                                topPoints.Add(group);
                            }
                        }
                        break;

                    case TopNMode.ThresholdValue: //collect together all values that are less than or equal to a fixed Threshold Value
                    case TopNMode.ThresholdPercent: //collect together all values whose percentage out of the points total is less than or equal to a specified percentage

                        double threshold;

                        // Threshold percent example: key values 50, 30, 15 and 5 total 100, and a
                        // ThresholdPercent of 0.1 gives a threshold of 10, so only the group at 5
                        // is folded.
                        if (m_Definition.TopNMode == TopNMode.ThresholdValue)
                        {
                            threshold = m_Definition.ThresholdValue;
                        }
                        else
                        {
                            //Need to figure out the total first
                            double total = 0;

                            foreach (MetricAnalysisGroup group in m_Groups)
                            {
                                object rawValue = group.KeyValue(m_Definition.PointSortingKey);
                                // A string key value cannot be summed or compared to a number, so
                                // it raises InvalidOperationException rather than failing inside
                                // Convert.
                                if (rawValue is string)
                                {
                                    throw new InvalidOperationException(
                                        "The specified data value is a string but is being used as a threshold");
                                }

                                total += Convert.ToDouble(rawValue);
                            }

                            threshold = total * m_Definition.ThresholdPercent;
                        }

                        foreach (MetricAnalysisGroup group in m_Groups)
                        {
                            object rawValue = group.KeyValue(m_Definition.PointSortingKey);
                            // A group whose key value is strictly below the threshold is folded,
                            // while a group exactly at the threshold is kept.
                            if (rawValue is string)
                            {
                                throw new InvalidOperationException(
                                    "The specified data value is a string but is being used as a threshold");
                            }

                            double typedValue = Convert.ToDouble(rawValue);
                            if (typedValue < threshold)
                            {
                                topPoints.Add(group);
                            }
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (topPoints.Count > 0)
                {
                    // Ensures the fold target exists; in distinct-value mode it is created here
                    // and appended to m_Groups.
                    EnsureOtherGroupExists();

                    using (new ChangeEventManager<MetricAnalysisDetail>(m_Details, true))
                    using (new ChangeEventManager<MetricAnalysisDetail>(m_OtherGroup.Details, true))
                    {
                        //There were points that exceeded Top N, we have to do stuff!
                        foreach (MetricAnalysisGroup group in topPoints)
                        {
                            // In range mode the 'Other' group can itself be selected, but it is
                            // the destination, so it is never removed.
                            if (group == m_OtherGroup)
                            {
                                continue;
                            }

                            using (new ChangeEventManager<MetricAnalysisDetail>(group.Details, true))
                            {
                                //Assign the details to the overflow group
                                foreach (MetricAnalysisDetail analysisDetail in group.Details)
                                {
                                    // Each detail joins the 'Other' group before its own group is
                                    // emptied and dropped from the list.
                                    m_OtherGroup.Details.Add(analysisDetail);
                                    analysisDetail.SetGroupWithoutNotification(m_OtherGroup);
                                }

                                //remove the whole group
                                group.Details.Clear();
                            }

                            m_Groups.Remove(group); //remove the group itself from the list
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flags every current group to recompute all its values; called when the value list or the
        /// analyzed metric changes.
        /// </summary>
        private void SetRecalculateAllGroupValues()
        {
            using (new ChangeEventManager<MetricAnalysisGroup>(m_Groups, true))
            {
                foreach (MetricAnalysisGroup group in m_Groups)
                {
                    group.RecalculateAllValues = true;
                }
            }
        }

        /// <summary>
        /// Adds the value definition to each group's pending list at most once, so repeated calls
        /// do not queue duplicates.
        /// </summary>
        private void SetRecalculateGroupValue(MetricAnalysisValueDefinition valueDefinition)
        {
            using (new ChangeEventManager<MetricAnalysisGroup>(m_Groups, true))
            {
                foreach (MetricAnalysisGroup group in m_Groups)
                {
                    BindingList<MetricAnalysisValueDefinition> recalculateValues = group.RecalculateValues;

                    if (recalculateValues.Contains(valueDefinition) == false)
                    {
                        recalculateValues.Add(valueDefinition);
                    }
                }
            }
        }

        /// <summary>
        /// Handles turning the specified collection of event metrics into a full recalculation
        /// </summary>
        private void RecalculateMetrics(IEnumerable<EventMetric> metrics)
        {
            // Starts by marking every registered metric for removal, then clears that mark for
            // each one still present. For example, registered {A, B} and incoming {B, C} leave A
            // to remove and C to add.
            List<EventMetric> removeMetrics = new List<EventMetric>(m_Metrics);

            List<EventMetric> addMetrics = new List<EventMetric>();

            foreach (EventMetric metric in metrics)
            {
                // If the incoming list holds the same new metric twice, it is queued twice for
                // adding, but RegisterMetric ignores the second call.
                if (m_Metrics.Contains(metric))
                {
                    //already had it, unmark for removal
                    removeMetrics.Remove(metric);
                }
                else
                {
                    //need to add this one
                    addMetrics.Add(metric);
                }
            }

            {
                // Groups are rebuilt at the end only if something was added or removed, so an
                // unchanged list does no work here.
                bool recalculate = false;
                foreach (EventMetric metric in addMetrics)
                {
                    RegisterMetric(metric);
                    recalculate = true;
                }

                foreach (EventMetric metric in removeMetrics)
                {
                    UnregisterMetric(metric);
                    recalculate = true;
                }

                if (recalculate)
                {
                    RecalculateArgumentGroups();
                }
            }
        }

        private void RegisterMetric(EventMetric metric)
        {
            // Registering the same metric twice is a no-op, so its samples never appear twice in
            // m_Details.
            if (m_Metrics.Contains(metric))
                return;

            m_Metrics.Add(metric);

            foreach (IMetricSample sample in metric.Samples)
            {
                // Every sample is cast to EventMetricSample, so a metric with samples of any other
                // type throws InvalidCastException here.
                EventMetricSample eventSample = (EventMetricSample)sample;

                MetricAnalysisDetail detail = new MetricAnalysisDetail(eventSample);
                m_Details.Add(detail);
            }

            // Groups are not rebuilt here; the flags make the next read do it, so the constructor
            // can register many metrics before a single rebuild.
            m_RecalculateArgumentGroups = true;
            m_RecalculateArgumentRange = true;
        }

        private void UnregisterMetric(EventMetric metric)
        {
            // Unregistering a metric that is not registered does nothing and triggers no rebuild.
            if (m_Metrics.Contains(metric) == false)
                return;

            List<MetricAnalysisGroup> suspendedGroups = new List<MetricAnalysisGroup>();
            try
            {
                //Find all matching details, disconnect them and unregister them.
                using (new ChangeEventManager<MetricAnalysisDetail>(m_Details, true))
                {
                    // Walking backwards keeps RemoveAt from shifting details that have not been
                    // visited yet.
                    for (int index = m_Details.Count - 1; index >= 0; index--)
                    {
                        MetricAnalysisDetail detail = m_Details[index];
                        if (detail.IsFromMetric(metric))
                        {
                            if (detail.Group != null)
                            {
                                // A group's detail-list events are switched off only when they
                                // were on, and each such group is recorded once. The finally block
                                // then re-enables exactly the groups silenced here and leaves
                                // groups that were already silent alone.
                                if (detail.Group.Details.RaiseListChangedEvents)
                                {
                                    suspendedGroups.Add(detail.Group);
                                    detail.Group.Details.RaiseListChangedEvents = false;
                                }

                                detail.Group = null;
                            }

                            m_Details.RemoveAt(index);
                        }
                    }

                    m_Metrics.Remove(metric);

                    m_RecalculateArgumentGroups = true;
                    m_RecalculateArgumentRange = true;
                }
            }
            finally
            {
                // Re-enabling runs even if the removal throws, and an exception from one group is
                // swallowed so the remaining groups are still restored.
                foreach (MetricAnalysisGroup group in suspendedGroups)
                {
                    try
                    {
                        group.Details.RaiseListChangedEvents = true;
                    }
                    catch
                    {
                        //disposed? doesn't matter just eat the exception
                    }
                }
            }

            // Rebuilds at once rather than waiting for a read, so the groups are regenerated
            // without the removed details.
            RecalculateArgumentGroups();
        }

        /// <summary>
        /// Handles recalculating the internal data when the event metrics assigned to us are added or removed.
        /// </summary>
        private void MetricsListChanged(object sender, ListChangedEventArgs e)
        {
            // The sender is expected to be the definition's metric list; any other sender type
            // throws InvalidCastException.
            BindingList<EventMetric> list = (BindingList<EventMetric>)sender;

            switch (e.ListChangedType)
            {
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorChanged:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.ItemChanged:
                case ListChangedType.ItemMoved:
                    return; //no validation or refresh needed.

                // A reset carries no index, so the whole list is compared against the registered
                // metrics.
                case ListChangedType.Reset:
                    RecalculateMetrics(list);
                    break;

                case ListChangedType.ItemAdded:
                    // RegisterMetric only marks the groups dirty, so the rebuild is forced here.
                    RegisterMetric(list[e.NewIndex]);
                    RecalculateArgumentGroups();
                    break;

                case ListChangedType.ItemDeleted:
                    // BindingList raises ItemDeleted after the item is gone, so the removed metric
                    // is looked up at the same index in m_Metrics. This relies on both lists
                    // sharing the same order.
                    UnregisterMetric(m_Metrics[e.NewIndex]);
                    RecalculateArgumentGroups();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Handles changes to the group argument and group mode properties.
        /// </summary>
        private void DefinitionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Changing the argument or the mode can change both the value span and the kind of
                // grouping, so both caches are dropped.
                case "GroupArgument":
                case "GroupMode":
                    m_RecalculateArgumentGroups = true;
                    m_RecalculateArgumentRange = true;
                    break;

                case "GroupIntervals":
                case "GroupInterval":
                case "GroupLimiting":
                case "GroupThresholdValue":
                    // Interval and limit settings only shape range groups, so they are ignored in
                    // distinct mode.
                    if (m_Definition.GroupMode != ArgumentGroupMode.Distinct)
                    {
                        m_RecalculateArgumentGroups = true;
                    }

                    break;

                case "PointSorting":
                case "PointSortingKey":
                case "ThresholdPercent":
                case "ThresholdValue":
                case "TopNValues":
                case "TopNMode":
                case "TopNCount":
                    // Sorting and topping settings change which groups get folded but not the
                    // argument span, so only the groups are rebuilt.
                    m_RecalculateArgumentGroups = true;
                    break;

                case "Metric":
                    // A new metric changes the data itself, so besides dropping both caches, every
                    // group is told to recompute all its values.
                    m_RecalculateArgumentGroups = true;
                    m_RecalculateArgumentRange = true;
                    SetRecalculateAllGroupValues();
                    break;
            }
        }

        /// <summary>
        /// Handles recalculating all values when our set of value definitions to calculate for is changed.
        /// </summary>
        private void ValuesListChanged(object sender, ListChangedEventArgs e)
        {
            // Structural changes to the value list mark every group for full recalculation;
            // property-descriptor notifications match no case and are ignored.
            switch (e.ListChangedType)
            {
                case ListChangedType.Reset:
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemChanged: //happens when we add a new value
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemMoved:
                    //Something was added or removed: need to recalculate those values in our details..
                    SetRecalculateAllGroupValues();
                    break;
            }
        }

        /// <summary>
        /// Orders groups by one key value for the top-N count rule. Descending order compares y
        /// with x instead of x with y.
        /// </summary>
        private class MetricAnalysisGroupSorter : IComparer<MetricAnalysisGroup>
        {
            private readonly SortingMode m_SortingMode;
            private readonly SeriesPointKey m_SortingKey;

            /// <summary>
            /// Create an instance of the sorter
            /// </summary>
            public MetricAnalysisGroupSorter(SortingMode sorting, SeriesPointKey key)
            {
                // A sorter with no direction cannot rank groups, so it refuses to be created.
                if (sorting == SortingMode.None)
                {
                    throw new InvalidOperationException("Unable to sort groups because sorting mode of none was specified");
                }

                m_SortingMode = sorting;
                m_SortingKey = key;
            }

            public SortingMode Mode { get { return m_SortingMode; } }

            public SeriesPointKey Key { get { return m_SortingKey; } }

            #region IComparer<MetricAnalysisGroup> Members

            public int Compare(MetricAnalysisGroup x, MetricAnalysisGroup y)
            {
                object xValue = x.KeyValue(m_SortingKey);
                object yValue = y.KeyValue(m_SortingKey);

                int returnCode = 0;

                switch (m_SortingMode)
                {
                    case SortingMode.Ascending:
                        // String keys are compared with string.CompareTo(object), so the other key
                        // must also be a string or null. Non-string keys are unboxed as double, so
                        // any other boxed numeric type throws InvalidCastException.
                        if (xValue is string)
                        {
                            returnCode = ((string) xValue).CompareTo(yValue);
                        }
                        else
                        {
                            double typedValue = (double) xValue;
                            returnCode = typedValue.CompareTo(yValue);
                        }
                        break;

                    case SortingMode.Descending:
                        if (xValue is string)
                        {
                            returnCode = ((string) yValue).CompareTo(xValue);
                        }
                        else
                        {
                            returnCode = ((double) yValue).CompareTo(xValue);
                        }
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return returnCode;
            }

            #endregion
        }
    }
}
