using System;
using System.Collections.Generic;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Analyst.Metrics
{
    /// <summary>
    /// Summarises a metric's samples over intervals of time.
    /// </summary>
    internal static class MetricValueCalculator
    {
        /// <summary>
        /// Calculates one value per interval (or per sample, or one for the whole range) from the
        /// samples given, which must be in time order.
        /// </summary>
        /// <param name="samples">The metric's samples in time order.</param>
        /// <param name="valueOf">The number a sample contributes, or null when it has none.</param>
        /// <param name="trend">How the numbers within an interval are summarised.</param>
        /// <param name="interval">The unit of the intervals.</param>
        /// <param name="intervals">How many units one interval spans (less than 1 counts as 1).</param>
        /// <param name="startDateTime">The start of the range, or null for the first sample.</param>
        /// <param name="endDateTime">The end of the range, or null for the last sample.</param>
        public static List<IMetricValue> Calculate(IList<IMetricSample> samples, Func<IMetricSample, double?> valueOf, EventMetricValueTrend trend,
            MetricSampleInterval interval, int intervals, DateTimeOffset? startDateTime, DateTimeOffset? endDateTime)
        {
            List<IMetricValue> result = new List<IMetricValue>();
            if (samples.Count == 0 && (startDateTime.HasValue == false || endDateTime.HasValue == false))
            {
                return result;
            }

            DateTimeOffset start = startDateTime ?? samples[0].Timestamp;
            DateTimeOffset end = endDateTime ?? samples[samples.Count - 1].Timestamp;
            List<KeyValuePair<DateTimeOffset, double?>> points = new List<KeyValuePair<DateTimeOffset, double?>>();
            foreach (IMetricSample sample in samples)
            {
                if (sample.Timestamp >= start && sample.Timestamp <= end)
                {
                    points.Add(new KeyValuePair<DateTimeOffset, double?>(sample.Timestamp, valueOf(sample)));
                }
            }

            switch (interval)
            {
                case MetricSampleInterval.Default:
                case MetricSampleInterval.Shortest:
                    CalculatePerSample(points, trend, result);
                    break;
                case MetricSampleInterval.Session:
                    Summary whole = new Summary();
                    foreach (KeyValuePair<DateTimeOffset, double?> point in points)
                    {
                        whole.Add(point.Value);
                    }

                    AddSummary(result, start, end, whole, whole, trend);
                    break;
                default:
                    CalculatePerInterval(points, trend, interval, Math.Max(1, intervals), start, end, result);
                    break;
            }

            return result;
        }

        /// <summary>
        /// The start of the interval after the one that starts at the time given.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The interval is not a unit of time.</exception>
        public static DateTimeOffset Advance(DateTimeOffset start, MetricSampleInterval interval, int intervals)
        {
            switch (interval)
            {
                case MetricSampleInterval.Millisecond:
                    return start.AddMilliseconds(intervals);
                case MetricSampleInterval.TenthSecond:
                    return start.AddMilliseconds(100.0 * intervals);
                case MetricSampleInterval.HalfSecond:
                    return start.AddMilliseconds(500.0 * intervals);
                case MetricSampleInterval.Second:
                    return start.AddSeconds(intervals);
                case MetricSampleInterval.TenSecond:
                    return start.AddSeconds(10.0 * intervals);
                case MetricSampleInterval.TwentySecond:
                    return start.AddSeconds(20.0 * intervals);
                case MetricSampleInterval.ThirtySecond:
                    return start.AddSeconds(30.0 * intervals);
                case MetricSampleInterval.Minute:
                    return start.AddMinutes(intervals);
                case MetricSampleInterval.Hour:
                    return start.AddHours(intervals);
                case MetricSampleInterval.Day:
                    return start.AddDays(intervals);
                case MetricSampleInterval.Week:
                    return start.AddDays(7.0 * intervals);
                case MetricSampleInterval.Month:
                    return start.AddMonths(intervals);
                case MetricSampleInterval.Year:
                    return start.AddYears(intervals);
                default:
                    throw new ArgumentOutOfRangeException("interval", interval, "The interval is not a unit of time.");
            }
        }

        private static void CalculatePerSample(List<KeyValuePair<DateTimeOffset, double?>> points, EventMetricValueTrend trend, List<IMetricValue> result)
        {
            Summary running = new Summary();
            DateTimeOffset? previous = null;
            foreach (KeyValuePair<DateTimeOffset, double?> point in points)
            {
                if (point.Value.HasValue == false)
                {
                    continue;
                }

                Summary single = new Summary();
                single.Add(point.Value);
                running.Add(point.Value);

                // A rate needs the time since the sample before, so the first sample gives none.
                DateTimeOffset from = previous ?? point.Key;
                previous = point.Key;
                if (trend == EventMetricValueTrend.Rate && from == point.Key)
                {
                    continue;
                }

                AddSummary(result, from, point.Key, single, running, trend, point.Key);
            }
        }

        private static void CalculatePerInterval(List<KeyValuePair<DateTimeOffset, double?>> points, EventMetricValueTrend trend,
            MetricSampleInterval interval, int intervals, DateTimeOffset start, DateTimeOffset end, List<IMetricValue> result)
        {
            Summary running = new Summary();
            int pointIndex = 0;
            DateTimeOffset intervalStart = start;
            while (intervalStart <= end)
            {
                DateTimeOffset intervalEnd = Advance(intervalStart, interval, intervals);
                Summary current = new Summary();

                // The last interval takes the samples at the very end of the range too.
                while (pointIndex < points.Count && (points[pointIndex].Key < intervalEnd || intervalEnd > end))
                {
                    current.Add(points[pointIndex].Value);
                    running.Add(points[pointIndex].Value);
                    pointIndex++;
                }

                AddSummary(result, intervalStart, intervalEnd, current, running, trend);
                intervalStart = intervalEnd;
            }
        }

        private static void AddSummary(List<IMetricValue> result, DateTimeOffset from, DateTimeOffset to, Summary current, Summary running, EventMetricValueTrend trend)
        {
            AddSummary(result, from, to, current, running, trend, from);
        }

        private static void AddSummary(List<IMetricValue> result, DateTimeOffset from, DateTimeOffset to, Summary current, Summary running,
            EventMetricValueTrend trend, DateTimeOffset timestamp)
        {
            switch (trend)
            {
                case EventMetricValueTrend.Count:
                    result.Add(new MetricValue(timestamp, current.Count));
                    break;
                case EventMetricValueTrend.Sum:
                    result.Add(new MetricValue(timestamp, current.Sum));
                    break;
                case EventMetricValueTrend.RunningSum:
                    result.Add(new MetricValue(timestamp, running.Sum));
                    break;
                case EventMetricValueTrend.RunningAverage:
                    // Before the first value there is nothing to average.
                    if (running.Count > 0)
                    {
                        result.Add(new MetricValue(timestamp, running.Sum / running.Count));
                    }

                    break;
                case EventMetricValueTrend.Rate:
                    double seconds = (to - from).TotalSeconds;
                    if (seconds > 0)
                    {
                        result.Add(new MetricValue(timestamp, current.Sum / seconds));
                    }

                    break;
                default:
                    // An interval without values has no average, so it gets no point.
                    if (current.Count > 0)
                    {
                        result.Add(new MetricValue(timestamp, current.Sum / current.Count));
                    }

                    break;
            }
        }

        /// <summary>
        /// The count and sum of the values seen.
        /// </summary>
        private sealed class Summary
        {
            public int Count { get; private set; }

            public double Sum { get; private set; }

            public void Add(double? value)
            {
                if (value.HasValue)
                {
                    Count++;
                    Sum += value.Value;
                }
            }
        }
    }
}
