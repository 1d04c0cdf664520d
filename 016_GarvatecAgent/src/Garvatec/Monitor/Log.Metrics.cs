using System.Threading;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The program's metrics: definitions registered and metrics added here go into the program's
    /// session file as they come, and so does each sample written.
    /// </summary>
    public static partial class Log
    {
        private static readonly MetricDefinitionCollection s_Metrics = new MetricDefinitionCollection(true);
        private static long s_LastMetricSampleSequence;

        /// <summary>
        /// The metric definitions the program has registered.
        /// </summary>
        public static MetricDefinitionCollection Metrics
        {
            get { return s_Metrics; }
        }

        /// <summary>
        /// Writes a sample of an event metric into the program's session.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The sample is null.</exception>
        /// <exception cref="System.InvalidOperationException">The sample's metric is not one of the program's (e.g. of a session read back).</exception>
        public static void Write(EventMetricSample sample)
        {
            if (sample == null)
            {
                throw new System.ArgumentNullException("sample");
            }

            lock (s_Metrics.Lock)
            {
                CheckRegistered(sample.Metric);
                if (PublishMetric(sample.Metric))
                {
                    sample.Sequence = Interlocked.Increment(ref s_LastMetricSampleSequence);
                    PublishPacket((byte)MetricPacketType.MetricSample, Session.Serialize(writer => MetricPackets.WriteSample(writer, sample)), false, LogWriteMode.Queued);
                }
            }
        }

        /// <summary>
        /// Writes a reading of a sampled metric into the program's session.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The sample is null.</exception>
        /// <exception cref="System.InvalidOperationException">The sample's metric is not one of the program's (e.g. of a session read back).</exception>
        public static void Write(SampledMetricSample sample)
        {
            if (sample == null)
            {
                throw new System.ArgumentNullException("sample");
            }

            lock (s_Metrics.Lock)
            {
                CheckRegistered(sample.Metric);
                if (PublishMetric(sample.Metric))
                {
                    sample.Sequence = Interlocked.Increment(ref s_LastMetricSampleSequence);
                    PublishPacket((byte)MetricPacketType.MetricSample, Session.Serialize(writer => MetricPackets.WriteSample(writer, sample)), false, LogWriteMode.Queued);
                }
            }
        }

        private static void CheckRegistered(Metric metric)
        {
            if (metric.Definition.Owner != s_Metrics)
            {
                throw new System.InvalidOperationException("Only samples of the program's own metrics (see Log.Metrics) can be written.");
            }
        }

        /// <summary>
        /// Puts a registered definition into the program's session unless it is there already.
        /// </summary>
        /// <returns>True when the definition is in the session.</returns>
        internal static bool PublishDefinition(MetricDefinition definition)
        {
            lock (s_Metrics.Lock)
            {
                if (definition.IsPublished == false)
                {
                    // Every file of the session repeats the definition, so that each file can be read alone.
                    definition.IsPublished = PublishPacket((byte)MetricPacketType.MetricDefinition,
                        Session.Serialize(writer => MetricPackets.WriteDefinition(writer, definition)), true, LogWriteMode.Queued);
                }

                return definition.IsPublished;
            }
        }

        /// <summary>
        /// Puts a metric, after its definition, into the program's session unless it is there already.
        /// </summary>
        /// <returns>True when the metric is in the session.</returns>
        internal static bool PublishMetric(Metric metric)
        {
            lock (s_Metrics.Lock)
            {
                if (metric.IsPublished == false && PublishDefinition(metric.Definition))
                {
                    metric.IsPublished = PublishPacket((byte)MetricPacketType.Metric,
                        Session.Serialize(writer => MetricPackets.WriteMetric(writer, metric)), true, LogWriteMode.Queued);
                }

                return metric.IsPublished;
            }
        }
    }
}
