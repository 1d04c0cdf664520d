using System;
using System.Collections.Generic;
using Garvatec.Analyst.Data;
using Garvatec.Analyst.Metrics;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One instance of an event metric definition. A program creates samples of it with
    /// <see cref="CreateSample"/> and writes them into its session; a session read back holds the
    /// samples in <see cref="Samples"/>.
    /// </summary>
    public class EventMetric : Metric
    {
        /// <summary>
        /// Creates the default metric (no instance name) of a definition, registering the definition if need be.
        /// </summary>
        /// <exception cref="ArgumentException">The definition has a default metric already, or another definition is registered under its key.</exception>
        public EventMetric(EventMetricDefinition definition)
            : this(definition, null)
        {
        }

        /// <summary>
        /// Creates a metric of a definition for the instance given, registering the definition if need be.
        /// </summary>
        /// <exception cref="ArgumentException">The definition has a metric for the instance already, or another definition is registered under its key.</exception>
        public EventMetric(EventMetricDefinition definition, string instanceName)
            : base(definition, instanceName)
        {
            Log.Metrics.AddMetric(this);
        }

        /// <summary>
        /// Creates a metric read from a session file; the caller adds it to its definition.
        /// </summary>
        internal EventMetric(EventMetricDefinition definition, string instanceName, Guid id)
            : base(definition, instanceName)
        {
            Id = id;
        }

        /// <summary>The definition the metric is an instance of.</summary>
        public new EventMetricDefinition Definition
        {
            get { return (EventMetricDefinition)base.Definition; }
        }

        /// <summary>The samples a session read back recorded, in time order.</summary>
        public IList<EventMetricSample> Samples
        {
            get { return GetSamples().ConvertAll(sample => (EventMetricSample)sample); }
        }

        /// <summary>
        /// Finds the metric for the instance given of the registered event metric definition with
        /// the names given, creating it if need be.
        /// </summary>
        /// <exception cref="ArgumentException">No event metric definition is registered with those names.</exception>
        public static EventMetric AddOrGet(string metricsSystem, string categoryName, string counterName, string instanceName)
        {
            IMetricDefinition definition;
            if (Log.Metrics.TryGetValue(metricsSystem, categoryName, counterName, out definition) == false || (definition is EventMetricDefinition) == false)
            {
                throw new ArgumentException("No event metric definition is registered as " + MetricDefinition.GetKey(metricsSystem, categoryName, counterName) + ".");
            }

            return AddOrGet((EventMetricDefinition)definition, instanceName);
        }

        /// <summary>
        /// Finds the metric for the instance given of a definition, creating it if need be.
        /// </summary>
        public static EventMetric AddOrGet(EventMetricDefinition definition, string instanceName)
        {
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            lock (Log.Metrics.Lock)
            {
                Metric existing;
                if (definition.Metrics.TryGetMetric(instanceName, out existing))
                {
                    return (EventMetric)existing;
                }

                return new EventMetric(definition, instanceName);
            }
        }

        /// <summary>
        /// Starts a sample of this metric, taken now; set its values, then write it.
        /// </summary>
        public EventMetricSample CreateSample()
        {
            return new EventMetricSample(this, Guid.NewGuid(), DateTimeOffset.Now);
        }

        /// <summary>
        /// Calculates the definition's default value (or, without one, the number of events) over
        /// intervals of the width given within the range given.
        /// </summary>
        public override IMetricValueCollection CalculateValues(MetricSampleInterval interval, int intervals, DateTimeOffset? startDateTime, DateTimeOffset? endDateTime)
        {
            return CalculateValues(interval, intervals, startDateTime, endDateTime, Definition.DefaultValue);
        }

        /// <summary>
        /// Calculates one of the metric's values over intervals of the width given within the range
        /// given, summarised as the value's default trend says; a value that is not a number is counted.
        /// </summary>
        /// <param name="interval">The unit of the intervals.</param>
        /// <param name="intervals">How many units one interval spans.</param>
        /// <param name="startDateTime">The start of the range, or null for the first sample.</param>
        /// <param name="endDateTime">The end of the range, or null for the last sample.</param>
        /// <param name="valueDefinition">The value to calculate, or null to count the events.</param>
        /// <exception cref="ArgumentException">The value is not one of this metric's.</exception>
        public IMetricValueCollection CalculateValues(MetricSampleInterval interval, int intervals, DateTimeOffset? startDateTime, DateTimeOffset? endDateTime,
            IEventMetricValueDefinition valueDefinition)
        {
            EventMetricValueTrend trend = EventMetricValueTrend.Count;
            string caption = Caption;
            string unitCaption = null;
            Func<IMetricSample, double?> valueOf = sample => 1;
            if (valueDefinition != null)
            {
                int index = Definition.Values.IndexOf(valueDefinition);
                if (index < 0)
                {
                    throw new ArgumentException("The value is not one of this metric's.", "valueDefinition");
                }

                EventMetricValueDefinition value = Definition.Values[index];
                caption = Caption + " " + value.Caption;
                if (value.IsTrendable)
                {
                    trend = value.DefaultTrend;
                    unitCaption = value.UnitCaption;
                    valueOf = sample => MetricValueFormat.ToDouble(((EventMetricSample)sample).Values[index]);
                }
                else
                {
                    valueOf = sample => ((EventMetricSample)sample).Values[index] == null ? (double?)null : 1;
                }
            }

            List<IMetricValue> values = MetricValueCalculator.Calculate(GetSamples(), valueOf, trend, interval, intervals, startDateTime, endDateTime);
            return new MetricValueCollection(values, caption, Description, unitCaption);
        }
    }
}
