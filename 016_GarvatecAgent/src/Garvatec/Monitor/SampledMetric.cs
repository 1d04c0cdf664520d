using System;
using System.Collections.Generic;
using Garvatec.Analyst.Data;
using Garvatec.Analyst.Metrics;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One instance of a sampled metric definition: a series of readings of a number.
    /// </summary>
    public abstract class SampledMetric : Metric
    {
        internal SampledMetric(SampledMetricDefinition definition, string instanceName)
            : base(definition, instanceName)
        {
        }

        /// <summary>The definition the metric is an instance of.</summary>
        public new SampledMetricDefinition Definition
        {
            get { return (SampledMetricDefinition)base.Definition; }
        }

        /// <summary>
        /// Calculates the average reading over intervals of the width given within the range given.
        /// </summary>
        public override IMetricValueCollection CalculateValues(MetricSampleInterval interval, int intervals, DateTimeOffset? startDateTime, DateTimeOffset? endDateTime)
        {
            List<IMetricValue> values = MetricValueCalculator.Calculate(GetSamples(), sample => ((SampledMetricSample)sample).Value, EventMetricValueTrend.Average,
                interval, intervals, startDateTime, endDateTime);
            return new MetricValueCollection(values, Caption, Description, Definition.UnitCaption);
        }
    }
}
