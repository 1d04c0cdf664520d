using System;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Agent.Tests
{
    /// <summary>
    /// The code of a program that records metrics, run in a domain of its own by <see cref="MetricsTests"/>.
    /// </summary>
    public sealed class MetricsProgramRunner : MarshalByRefObject
    {
        /// <summary>
        /// Starts the program's session and returns its id.
        /// </summary>
        public Guid Start()
        {
            return Log.SessionSummary.Id;
        }

        /// <summary>
        /// Records the number of readings given of one sampled metric, the second half after a message as
        /// large as a whole session file so that they go into the session's next file, and ends the session.
        /// </summary>
        public void RecordReadingsAndEnd(int count)
        {
            CustomSampledMetric metric = new CustomSampledMetricDefinition("Tests", "Tests.Queue", "Length", MetricSampleType.TotalCount, null, null).Metrics.Add(null);
            for (int reading = 1; reading <= count; reading++)
            {
                if (reading == count / 2 + 1)
                {
                    Log.Write(LogMessageSeverity.Information, "Tests", "Full", new string('x', 20 * 1024 * 1024));
                }

                Log.Write(metric.CreateSample(reading));
            }

            Log.EndSession(SessionStatus.Normal, 0, "Metrics recorded");
        }

        /// <summary>
        /// Records an event metric with two instances and a custom sampled metric, as the product's
        /// programs do, and ends the session.
        /// </summary>
        public void RecordOperationsAndEnd()
        {
            EventMetricDefinition definition = new EventMetricDefinition("Tests", "Tests.Storage", "Operation");
            definition.Description = "Each storage operation";
            definition.Values.Add("name", typeof(string), "Operation Name", null);
            definition.DefaultValue = definition.Values.Add("duration", typeof(TimeSpan), "Duration", "How long it took");
            definition.Values["duration"].UnitCaption = "Milliseconds";
            definition = definition.Register();

            RecordOperation(EventMetric.AddOrGet(definition, null), "Open", 15);
            RecordOperation(EventMetric.AddOrGet(definition, null), "Close", 5);
            RecordOperation(EventMetric.AddOrGet("Tests", "Tests.Storage", "Operation", "Disk C"), "Copy", 40);

            CustomSampledMetricDefinition queue = new CustomSampledMetricDefinition("Tests", "Tests.Queue", "Length", MetricSampleType.TotalCount, "Items", "Items waiting");
            CustomSampledMetric queueLength = queue.Metrics.Add(null);
            Log.Write(queueLength.CreateSample(3));
            Log.Write(queueLength.CreateSample(5));

            Log.EndSession(SessionStatus.Normal, 0, "Metrics recorded");
        }

        /// <summary>
        /// Records one sample with a value of each kind a session file stores, and ends the session.
        /// </summary>
        public void RecordTypedValuesAndEnd()
        {
            EventMetricDefinition definition = new EventMetricDefinition("Tests", "Tests.Types", "Typed");
            definition.Values.Add("text", typeof(string), null, null);
            definition.Values.Add("flag", typeof(bool), null, null);
            definition.Values.Add("count", typeof(int), null, null);
            definition.Values.Add("ratio", typeof(double), null, null);
            definition.Values.Add("elapsed", typeof(TimeSpan), null, null);
            definition.Values.Add("when", typeof(DateTimeOffset), null, null);
            definition.Values.Add("id", typeof(Guid), null, null);
            definition.Values.Add("day", typeof(DayOfWeek), null, null);
            definition.Values.Add("missing", typeof(long), null, null);

            EventMetricSample sample = new EventMetric(definition.Register()).CreateSample();
            sample.SetValue("text", "abc");
            sample.SetValue("flag", true);
            sample.SetValue("count", (short)42);
            sample.SetValue("ratio", 0.25);
            sample.SetValue("elapsed", TimeSpan.FromMilliseconds(1500));
            sample.SetValue("when", new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.FromHours(2)));
            sample.SetValue("id", new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"));
            sample.SetValue("day", DayOfWeek.Friday);
            sample.Write();

            Log.EndSession(SessionStatus.Normal, 0, "Metrics recorded");
        }

        /// <summary>
        /// Adds a value to a definition that is registered already.
        /// </summary>
        public void AddValueAfterRegistering()
        {
            EventMetricDefinition definition = new EventMetricDefinition("Tests", "Tests.Errors", "Late").Register();
            definition.Values.Add("late", typeof(int), null, null);
        }

        /// <summary>
        /// Sets a number value to text that is no number.
        /// </summary>
        public void SetValueOfWrongType()
        {
            EventMetricDefinition definition = new EventMetricDefinition("Tests", "Tests.Errors", "Typed");
            definition.Values.Add("count", typeof(int), null, null);
            new EventMetric(definition.Register()).CreateSample().SetValue("count", "many");
        }

        private static void RecordOperation(EventMetric metric, string name, int milliseconds)
        {
            EventMetricSample sample = metric.CreateSample();
            sample.SetValue("name", name);
            sample.SetValue("duration", TimeSpan.FromMilliseconds(milliseconds));
            sample.Write();
        }
    }
}
