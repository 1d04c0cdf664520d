/*
 * Reads and writes a session's metric packets: definitions, the metrics under them, and their
 * samples. The session's packet reader passes each packet of a kind it does not handle to
 * OnReadPacket. Metrics are resolved against definitions, and samples against metrics, through two
 * id maps filled as packets arrive, so each lookup finds only what earlier packets added. Repeats
 * across files merge into the objects stored first. When the session is written whole,
 * OnWritePackets emits each definition followed by its metrics, then every sample in sequence
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The metrics of a session: definitions, metrics and samples read from the metric packets of its files.
    /// </summary>
    public partial class Session
    {
        /// <summary>
        /// Holds each definition once; the id maps below point into it and its metrics, so packets
        /// from every file land in the same objects.
        /// </summary>
        private readonly MetricDefinitionCollection m_MetricDefinitions = new MetricDefinitionCollection(false);
        private readonly Dictionary<Guid, MetricDefinition> m_MetricDefinitionsById = new Dictionary<Guid, MetricDefinition>();
        /// <summary>
        /// Maps every metric id seen in any file to the metric kept for it, which may have been
        /// read earlier under another id.
        /// </summary>
        private readonly Dictionary<Guid, Metric> m_MetricsById = new Dictionary<Guid, Metric>();

        /// <summary>The metric definitions the session recorded, with their metrics and samples.</summary>
        public MetricDefinitionCollection MetricDefinitions
        {
            get
            {
                // Pending files are read first, so the collection returned reflects every file
                // added so far.
                Load();
                return m_MetricDefinitions;
            }
        }

        /// <summary>
        /// Leaving handled false makes the caller count the packet as lost.
        /// </summary>
        partial void OnReadPacket(byte packetType, byte[] payload, ref bool handled)
        {
            try
            {
                handled = ReadMetricPacket(packetType, payload);
            }
            catch (InvalidDataException)
            {
                // A damaged or unknown metric packet counts as lost, like any packet that cannot be read.
                handled = false;
            }
            catch (KeyNotFoundException)
            {
                handled = false;
            }
            catch (ArgumentException)
            {
                handled = false;
            }
        }

        private bool ReadMetricPacket(byte packetType, byte[] payload)
        {
            bool handled = false;
            using (BinaryReader reader = new BinaryReader(new MemoryStream(payload)))
            {
                // A type byte matching none of the cases leaves handled false.
                switch ((MetricPacketType)packetType)
                {
                    case MetricPacketType.MetricDefinition:
                        ReadMetricDefinition(reader);
                        handled = true;
                        break;
                    case MetricPacketType.Metric:
                        handled = ReadMetric(reader);
                        break;
                    case MetricPacketType.MetricSample:
                        // FindMetric knows only metrics whose packets were read before this one; a
                        // null sample counts as lost.
                        IMetricSample sample = MetricPackets.ReadSample(reader, FindMetric);
                        if (sample != null)
                        {
                            EventMetricSample eventSample = sample as EventMetricSample;
                            Metric metric = eventSample != null ? (Metric)eventSample.Metric : ((SampledMetricSample)sample).Metric;
                            metric.AddSample(sample);
                            handled = true;
                        }

                        break;
                }
            }

            return handled;
        }

        partial void OnWritePackets(Stream stream)
        {
            List<IMetricSample> samples = new List<IMetricSample>();
            // Each definition is written before its metrics, and all of them before any sample,
            // the order the read side's lookups need.
            foreach (IMetricDefinition item in m_MetricDefinitions)
            {
                MetricDefinition definition = (MetricDefinition)item;
                WritePacket(stream, MetricPacketType.MetricDefinition, writer => MetricPackets.WriteDefinition(writer, definition));
                foreach (Metric metric in definition.Metrics)
                {
                    WritePacket(stream, MetricPacketType.Metric, writer => MetricPackets.WriteMetric(writer, metric));
                    samples.AddRange(metric.GetSamples());
                }
            }

            // Samples of all metrics are merged by sequence; e.g. sequence 7 on one metric and 3
            // on another are written 3, then 7.
            samples.Sort((first, second) => first.Sequence.CompareTo(second.Sequence));
            foreach (IMetricSample sample in samples)
            {
                EventMetricSample eventSample = sample as EventMetricSample;
                if (eventSample != null)
                {
                    WritePacket(stream, MetricPacketType.MetricSample, writer => MetricPackets.WriteSample(writer, eventSample));
                }
                else
                {
                    WritePacket(stream, MetricPacketType.MetricSample, writer => MetricPackets.WriteSample(writer, (SampledMetricSample)sample));
                }
            }
        }

        private static void WritePacket(Stream stream, MetricPacketType packetType, Action<BinaryWriter> writePayload)
        {
            SessionFileFormat.WritePacket(stream, (byte)packetType, Serialize(writePayload));
        }

        private void ReadMetricDefinition(BinaryReader reader)
        {
            MetricDefinition definition = MetricPackets.ReadDefinition(reader);

            // Every file of a session repeats its definitions, so a definition may come again.
            if (m_MetricDefinitionsById.ContainsKey(definition.Id) == false)
            {
                // The result of AddOrGet is stored, so the id maps to the definition the
                // collection actually keeps.
                m_MetricDefinitionsById.Add(definition.Id, m_MetricDefinitions.AddOrGet(definition));
            }
        }

        private bool ReadMetric(BinaryReader reader)
        {
            Metric metric = MetricPackets.ReadMetric(reader, FindMetricDefinition);
            if (metric == null)
            {
                return false;
            }

            // A metric repeated by a later file is already mapped and changes nothing.
            if (m_MetricsById.ContainsKey(metric.Id))
            {
                return true;
            }

            Metric existing;
            // A metric of the same definition and instance name read earlier under a different id
            // is reused, so samples under both ids go to one metric.
            if (metric.Definition.Metrics.TryGetMetric(metric.InstanceName, out existing) == false)
            {
                metric.Definition.Metrics.Add(metric);
                existing = metric;
            }

            m_MetricsById.Add(metric.Id, existing);
            return true;
        }

        private MetricDefinition FindMetricDefinition(Guid id)
        {
            MetricDefinition definition;
            // An unknown id gives null rather than throwing.
            return m_MetricDefinitionsById.TryGetValue(id, out definition) ? definition : null;
        }

        private Metric FindMetric(Guid id)
        {
            Metric metric;
            return m_MetricsById.TryGetValue(id, out metric) ? metric : null;
        }
    }
}
