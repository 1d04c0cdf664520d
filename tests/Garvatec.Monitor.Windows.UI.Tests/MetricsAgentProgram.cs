using System;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// A program run in an application domain of its own that records a known series of event and sampled
    /// metrics, so that its agent writes a session file of its own.
    /// </summary>
    public sealed class MetricsAgentProgram : MarshalByRefObject
    {
        public const string Product = "UIMetricsProgram";
        public const string Application = Product + ".Desktop";

        /// <summary>The queue lengths the program samples, in order.</summary>
        public static readonly int[] QueueLengths = { 3, 5, 10 };

        /// <summary>The durations, in milliseconds, of the operations the program records.</summary>
        public static readonly int[] Durations = { 15, 5, 40 };

        /// <summary>
        /// Runs the program once; it ends as a process exits when its domain is unloaded.
        /// </summary>
        public static void Run()
        {
            AgentProgram.RunInDomain<MetricsAgentProgram>(Application, program => program.RecordAndEnd());
        }

        /// <summary>
        /// Records an event metric of storage operations on a disk, a sampled queue length and processor time, then ends
        /// the session.
        /// </summary>
        public void RecordAndEnd()
        {
            EventMetricDefinition definition = new EventMetricDefinition("Tests", "Tests.Storage", "Operation");
            definition.Values.Add("name", typeof(string), "Operation Name", null);
            definition.DefaultValue = definition.Values.Add("duration", typeof(TimeSpan), "Duration", null);
            definition.Values.Add("bytes", typeof(long), "Bytes", null);
            EventMetric operations = EventMetric.AddOrGet(definition.Register(), "Disk C");
            foreach (int duration in Durations)
            {
                EventMetricSample sample = operations.CreateSample();
                sample.SetValue("name", "Op" + duration);
                sample.SetValue("duration", TimeSpan.FromMilliseconds(duration));
                sample.SetValue("bytes", duration * 1000L);
                sample.Write();
            }

            CustomSampledMetric queue = new CustomSampledMetricDefinition("Tests", "Tests.Queue", "Length", MetricSampleType.TotalCount, "Items", null).Metrics.Add(null);
            foreach (int length in QueueLengths)
            {
                Log.Write(queue.CreateSample(length));
            }

            // The processor time a session's resource graph charts.
            CustomSampledMetric processor = new CustomSampledMetricDefinition("Process", "Process.Processor", "Total Processor Time", MetricSampleType.TotalCount, "Percent", null).Metrics.Add(null);
            foreach (int length in QueueLengths)
            {
                Log.Write(processor.CreateSample(length));
            }

            Log.EndSession(SessionStatus.Normal, 0, "Metrics recorded");
        }
    }
}
