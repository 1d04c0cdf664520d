using System;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Serialization
{
    /// <summary>
    /// Writes and reads the payloads of the metric packets of a session file. A definition packet
    /// comes before the packets of its metrics, and a metric packet before its samples'.
    /// </summary>
    internal static class MetricPackets
    {
        private const byte EventDefinitionKind = 1;
        private const byte CustomSampledDefinitionKind = 2;
        private const byte PerfCounterDefinitionKind = 3;

        /// <summary>
        /// Writes a definition: its kind, id, names and texts, then what its kind adds.
        /// </summary>
        public static void WriteDefinition(BinaryWriter writer, MetricDefinition definition)
        {
            EventMetricDefinition eventDefinition = definition as EventMetricDefinition;
            CustomSampledMetricDefinition customDefinition = definition as CustomSampledMetricDefinition;
            PerfCounterMetricDefinition perfDefinition = definition as PerfCounterMetricDefinition;
            writer.Write(eventDefinition != null ? EventDefinitionKind : customDefinition != null ? CustomSampledDefinitionKind : PerfCounterDefinitionKind);
            BinaryFormat.WriteGuid(writer, definition.Id);
            BinaryFormat.WriteString(writer, definition.MetricsSystem);
            BinaryFormat.WriteString(writer, definition.CategoryName);
            BinaryFormat.WriteString(writer, definition.CounterName);
            BinaryFormat.WriteString(writer, definition.Caption);
            BinaryFormat.WriteString(writer, definition.Description);
            if (eventDefinition != null)
            {
                writer.Write(eventDefinition.Values.Count);
                for (int index = 0; index < eventDefinition.Values.Count; index++)
                {
                    EventMetricValueDefinition value = eventDefinition.Values[index];
                    BinaryFormat.WriteString(writer, value.Name);
                    BinaryFormat.WriteString(writer, value.Type.AssemblyQualifiedName);
                    MetricValueFormat.WriteType(writer, value.SerializedType);
                    BinaryFormat.WriteString(writer, value.Caption);
                    BinaryFormat.WriteString(writer, value.Description);
                    BinaryFormat.WriteString(writer, value.UnitCaption);
                    writer.Write((byte)value.DefaultTrend);
                }

                BinaryFormat.WriteString(writer, eventDefinition.DefaultValue == null ? null : eventDefinition.DefaultValue.Name);
            }
            else if (customDefinition != null)
            {
                writer.Write((byte)customDefinition.MetricSampleType);
                BinaryFormat.WriteString(writer, customDefinition.UnitCaption);
            }
            else
            {
                writer.Write(perfDefinition.IsPercentage);
                BinaryFormat.WriteString(writer, perfDefinition.UnitCaption);
            }
        }

        /// <summary>
        /// Reads a definition written by <see cref="WriteDefinition"/>.
        /// </summary>
        /// <exception cref="InvalidDataException">The packet holds a kind of definition this version does not know.</exception>
        public static MetricDefinition ReadDefinition(BinaryReader reader)
        {
            byte kind = reader.ReadByte();
            Guid id = BinaryFormat.ReadGuid(reader);
            string metricsSystem = BinaryFormat.ReadString(reader);
            string categoryName = BinaryFormat.ReadString(reader);
            string counterName = BinaryFormat.ReadString(reader);
            string caption = BinaryFormat.ReadString(reader);
            string description = BinaryFormat.ReadString(reader);
            MetricDefinition definition;
            switch (kind)
            {
                case EventDefinitionKind:
                    EventMetricDefinition eventDefinition = new EventMetricDefinition(metricsSystem, categoryName, counterName);
                    int count = reader.ReadInt32();
                    for (int index = 0; index < count; index++)
                    {
                        string name = BinaryFormat.ReadString(reader);
                        string typeName = BinaryFormat.ReadString(reader);
                        Type serializedType = MetricValueFormat.ReadType(reader);

                        // A type of the recording program that is not loaded here is known by the type it is stored as.
                        Type type = Type.GetType(typeName, false) ?? serializedType;
                        EventMetricValueDefinition value = new EventMetricValueDefinition(name, type, serializedType, BinaryFormat.ReadString(reader), BinaryFormat.ReadString(reader));
                        value.UnitCaption = BinaryFormat.ReadString(reader);
                        value.DefaultTrend = (EventMetricValueTrend)reader.ReadByte();
                        eventDefinition.Values.Add(value);
                    }

                    string defaultValueName = BinaryFormat.ReadString(reader);
                    if (defaultValueName != null)
                    {
                        eventDefinition.DefaultValue = eventDefinition.Values[defaultValueName];
                    }

                    eventDefinition.IsReadOnly = true;
                    definition = eventDefinition;
                    break;
                case CustomSampledDefinitionKind:
                    MetricSampleType sampleType = (MetricSampleType)reader.ReadByte();
                    definition = new CustomSampledMetricDefinition(metricsSystem, categoryName, counterName, sampleType, BinaryFormat.ReadString(reader), description);
                    break;
                case PerfCounterDefinitionKind:
                    bool isPercentage = reader.ReadBoolean();
                    definition = new PerfCounterMetricDefinition(categoryName, counterName, isPercentage, BinaryFormat.ReadString(reader));
                    break;
                default:
                    throw new InvalidDataException("Unknown kind of metric definition " + kind + ".");
            }

            definition.Id = id;
            definition.Caption = caption;
            definition.Description = description;
            return definition;
        }

        /// <summary>
        /// Writes a metric: its id, its definition's id and its instance name.
        /// </summary>
        public static void WriteMetric(BinaryWriter writer, Metric metric)
        {
            BinaryFormat.WriteGuid(writer, metric.Id);
            BinaryFormat.WriteGuid(writer, metric.Definition.Id);
            BinaryFormat.WriteString(writer, metric.InstanceName);
        }

        /// <summary>
        /// Reads a metric written by <see cref="WriteMetric"/>, of a definition found by the function given.
        /// </summary>
        /// <returns>The metric, not yet added to its definition, or null when its definition is unknown.</returns>
        public static Metric ReadMetric(BinaryReader reader, Func<Guid, MetricDefinition> findDefinition)
        {
            Guid id = BinaryFormat.ReadGuid(reader);
            MetricDefinition definition = findDefinition(BinaryFormat.ReadGuid(reader));
            string instanceName = BinaryFormat.ReadString(reader);
            if (definition is EventMetricDefinition)
            {
                return new EventMetric((EventMetricDefinition)definition, instanceName, id);
            }

            if (definition is CustomSampledMetricDefinition)
            {
                return new CustomSampledMetric((CustomSampledMetricDefinition)definition, instanceName, id);
            }

            if (definition is PerfCounterMetricDefinition)
            {
                return new PerfCounterMetric((PerfCounterMetricDefinition)definition, instanceName, id);
            }

            return null;
        }

        /// <summary>
        /// Writes an event metric's sample: its metric's id, its own id, sequence and time, and its values.
        /// </summary>
        public static void WriteSample(BinaryWriter writer, EventMetricSample sample)
        {
            WriteSampleStart(writer, sample.Metric, sample);
            writer.Write(sample.Values.Length);
            foreach (object value in sample.Values)
            {
                MetricValueFormat.WriteValue(writer, value);
            }
        }

        /// <summary>
        /// Writes a sampled metric's reading: its metric's id, its own id, sequence and time, and the reading.
        /// </summary>
        public static void WriteSample(BinaryWriter writer, SampledMetricSample sample)
        {
            WriteSampleStart(writer, sample.Metric, sample);
            writer.Write(sample.Value);
        }

        /// <summary>
        /// Reads a sample written by one of the <c>WriteSample</c> methods, of a metric found by the function given.
        /// </summary>
        /// <returns>The sample, or null when its metric is unknown.</returns>
        public static IMetricSample ReadSample(BinaryReader reader, Func<Guid, Metric> findMetric)
        {
            Metric metric = findMetric(BinaryFormat.ReadGuid(reader));
            Guid id = BinaryFormat.ReadGuid(reader);
            long sequence = reader.ReadInt64();
            DateTimeOffset timestamp = BinaryFormat.ReadDateTimeOffset(reader);
            EventMetric eventMetric = metric as EventMetric;
            if (eventMetric != null)
            {
                EventMetricSample sample = new EventMetricSample(eventMetric, id, timestamp);
                sample.Sequence = sequence;
                int count = reader.ReadInt32();
                for (int index = 0; index < count; index++)
                {
                    object value = MetricValueFormat.ReadValue(reader);
                    if (index < sample.Values.Length)
                    {
                        sample.Values[index] = value;
                    }
                }

                return sample;
            }

            SampledMetric sampledMetric = metric as SampledMetric;
            if (sampledMetric != null)
            {
                SampledMetricSample sample = new SampledMetricSample(sampledMetric, id, timestamp, reader.ReadDouble());
                sample.Sequence = sequence;
                return sample;
            }

            return null;
        }

        private static void WriteSampleStart(BinaryWriter writer, Metric metric, IMetricSample sample)
        {
            BinaryFormat.WriteGuid(writer, metric.Id);
            BinaryFormat.WriteGuid(writer, sample.Id);
            writer.Write(sample.Sequence);
            BinaryFormat.WriteDateTimeOffset(writer, sample.Timestamp);
        }
    }
}
