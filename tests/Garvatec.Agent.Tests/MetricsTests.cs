/*
 * Checks that metrics recorded by a program in an application domain of its own come back from its
 * session files with their definitions, instances, samples, value types and summaries, across
 * several files and after the session is written out whole. Each recorded test hands a recording
 * to RecordAndReadBack, which starts the program's session, runs the recording in that domain,
 * unloads the domain so the session ends, then reads every log file whose header carries the
 * session's id into one session and deletes those files. The test of summaries per interval builds
 * its metric in memory and needs no program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Xunit;

// Programs run in domains of their own start the windowing toolkit once per domain; two domains
// starting it at the same time bring the test process down, so the tests of this assembly run one
// after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garvatec.Agent.Tests
{
    public class MetricsTests
    {
        [Fact]
        public void RecordedMetricsReadBackWithTheirDefinitionsInstancesAndSamples()
        {
            Session session = RecordAndReadBack(runner => runner.RecordOperationsAndEnd());

            IMetricDefinition found;
            // A definition is found by the three parts of its key; the queue length below is found
            // instead by the single key that MetricDefinition.GetKey builds from the same parts.
            Assert.True(session.MetricDefinitions.TryGetValue("Tests", "Tests.Storage", "Operation", out found));
            EventMetricDefinition operations = (EventMetricDefinition)found;
            Assert.Equal("Each storage operation", operations.Description);
            // Values come back in the order they were defined, and the default value is one of
            // them rather than an extra entry.
            Assert.Equal(new[] { "name", "duration" }, operations.Values.Select(value => value.Name));
            Assert.Equal("duration", operations.DefaultValue.Name);
            Assert.Equal("Milliseconds", operations.Values["duration"].UnitCaption);
            // Two instances are expected, the one without an instance name first; the order
            // matters because Metrics[0] and Metrics[1] are read below.
            Assert.Equal(new[] { null, "Disk C" }, operations.Metrics.Select(metric => metric.InstanceName));

            EventMetric operation = (EventMetric)operations.Metrics[0];
            // Sample values are indexed by their place in the definition, so index 0 is name and
            // index 1 is duration.
            Assert.Equal(new object[] { "Open", "Close" }, operation.Samples.Select(sample => sample.Values[0]));
            // The duration reads back as a TimeSpan of 5 ms, not as a bare number.
            Assert.Equal(TimeSpan.FromMilliseconds(5), operation.Samples[1].Values[1]);
            Assert.True(operation.Samples[0].Sequence < operation.Samples[1].Sequence);
            // The Session interval with one interval collapses the whole recording into a single
            // value of the default value, duration, expected to be 10.0.
            Assert.Equal(10.0, operation.CalculateValues(MetricSampleInterval.Session, 1, null, null).Single().Value);
            Assert.Equal("Copy", ((EventMetric)operations.Metrics[1]).Samples.Single().Values[0]);

            Assert.True(session.MetricDefinitions.TryGetValue(MetricDefinition.GetKey("Tests", "Tests.Queue", "Length"), out found));
            CustomSampledMetric queueLength = (CustomSampledMetric)found.Metrics.Single();
            Assert.Equal(MetricSampleType.TotalCount, ((CustomSampledMetricDefinition)found).MetricSampleType);
            // At the shortest interval the two recorded lengths come back as recorded, 3 then 5.
            Assert.Equal(new[] { 3.0, 5.0 }, queueLength.CalculateValues(MetricSampleInterval.Shortest, 1).Select(value => value.Value));
            Assert.Equal("Items", queueLength.CalculateValues(MetricSampleInterval.Shortest, 1).UnitCaption);
            Assert.Equal(0, session.PacketsLostCount);
        }

        [Fact]
        public void MetricsOfASessionInSeveralFilesAreReadOnce()
        {
            // Every file repeats the definitions and metrics so that it can be read alone.
            Session session = RecordAndReadBack(runner => runner.RecordReadingsAndEnd(500));

            // More than one fragment shows the 500 readings crossed a file boundary, so joining
            // files is really exercised.
            Assert.True(session.FileStorageSummary.FragmentList.Count > 1);
            // Single on both the definitions and the metrics shows that definitions repeated in
            // each file merge into one definition with one metric.
            CustomSampledMetric metric = (CustomSampledMetric)session.MetricDefinitions.Single().Metrics.Single();
            // Readings 1 to 500 each appear once and in order, so nothing is dropped or read twice
            // where one file ends and the next begins.
            Assert.Equal(Enumerable.Range(1, 500).Select(reading => (double)reading), metric.CalculateValues(MetricSampleInterval.Shortest, 1).Select(value => value.Value));
        }

        [Fact]
        public void SessionWrittenWholeKeepsItsMetrics()
        {
            Session session = RecordAndReadBack(runner => runner.RecordOperationsAndEnd());
            using (MemoryStream stream = new MemoryStream())
            {
                // The loaded session is written to memory and the position reset so that reading
                // starts where the written data starts.
                session.Write(stream);
                stream.Position = 0;
                Session copy = new SessionCollection().Add(stream, false);

                // Ids are compared in order, so both the set of definitions and their order must
                // survive the copy.
                Assert.Equal(session.MetricDefinitions.Cast<MetricDefinition>().Select(definition => definition.Id), copy.MetricDefinitions.Cast<MetricDefinition>().Select(definition => definition.Id));
                // Each metric becomes its id joined to its session-wide value, so the copy must
                // keep both which metrics exist and what they hold.
                Assert.Equal(
                    session.MetricDefinitions.SelectMany(definition => definition.Metrics).Select(metric => metric.Id + "/" + metric.CalculateValues(MetricSampleInterval.Session, 1).Single().Value),
                    copy.MetricDefinitions.SelectMany(definition => definition.Metrics).Select(metric => metric.Id + "/" + metric.CalculateValues(MetricSampleInterval.Session, 1).Single().Value));
                Assert.Equal(0, copy.PacketsLostCount);
            }
        }

        [Fact]
        public void EventMetricValuesKeepTheirTypes()
        {
            Session session = RecordAndReadBack(runner => runner.RecordTypedValuesAndEnd());

            IMetricDefinition found;
            Assert.True(session.MetricDefinitions.TryGetValue("Tests", "Tests.Types", "Typed", out found));
            EventMetricDefinition definition = (EventMetricDefinition)found;
            object[] values = ((EventMetric)definition.Metrics.Single()).Samples.Single().Values;
            Assert.Equal(new object[]
            {
                "abc", true, 42, 0.25, TimeSpan.FromMilliseconds(1500), new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.FromHours(2)),
                new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), "Friday", null
            }, values);
            // Equality of DateTimeOffset compares only the instant, so the offset is checked on
            // its own.
            Assert.Equal(TimeSpan.FromHours(2), ((DateTimeOffset)values[5]).Offset);

            // A value of a type the file does not store keeps its defined type but is held as text.
            Assert.Equal(typeof(DayOfWeek), definition.Values["day"].Type);
            // The day value is stored as text, which is why it reads back as the string Friday
            // rather than a DayOfWeek.
            Assert.Equal(typeof(string), definition.Values["day"].SerializedType);
            // The value named elapsed can be trended and the one named when cannot.
            Assert.Equal(new[] { true, false }, new[] { definition.Values["elapsed"].IsTrendable, definition.Values["when"].IsTrendable });
        }

        /// <summary>
        /// Values 1 to 4 fall into minutes as {1, 2}, {3}, {4}: Sum gives 3, 3, 4; Average 1.5, 3,
        /// 4; Count 2, 1, 1; RunningSum adds the minutes so far, 3, 6, 10; RunningAverage divides
        /// that by the samples so far, 3/2, 6/3, 10/4; Rate divides each sum by 60 seconds, even
        /// for the last minute cut at 150 seconds. Sixty one-second intervals make one minute; the
        /// Session rate spreads 10 over 150 seconds; Shortest gives one running sum per sample.
        /// </summary>
        [Theory]
        [InlineData(EventMetricValueTrend.Sum, MetricSampleInterval.Minute, new[] { 3.0, 3.0, 4.0 })]
        [InlineData(EventMetricValueTrend.Average, MetricSampleInterval.Minute, new[] { 1.5, 3.0, 4.0 })]
        [InlineData(EventMetricValueTrend.Count, MetricSampleInterval.Minute, new[] { 2.0, 1.0, 1.0 })]
        [InlineData(EventMetricValueTrend.RunningSum, MetricSampleInterval.Minute, new[] { 3.0, 6.0, 10.0 })]
        [InlineData(EventMetricValueTrend.RunningAverage, MetricSampleInterval.Minute, new[] { 1.5, 2.0, 2.5 })]
        [InlineData(EventMetricValueTrend.Rate, MetricSampleInterval.Minute, new[] { 0.05, 0.05, 4.0 / 60 })]
        [InlineData(EventMetricValueTrend.Average, MetricSampleInterval.Second, new[] { 1.5, 3.0, 4.0 }, 60)]
        [InlineData(EventMetricValueTrend.Sum, MetricSampleInterval.Session, new[] { 10.0 })]
        [InlineData(EventMetricValueTrend.Rate, MetricSampleInterval.Session, new[] { 10.0 / 150 })]
        [InlineData(EventMetricValueTrend.RunningSum, MetricSampleInterval.Shortest, new[] { 1.0, 3.0, 6.0, 10.0 })]
        public void ValuesAreSummarisedPerInterval(EventMetricValueTrend trend, MetricSampleInterval interval, double[] expected, int intervals = 1)
        {
            // Samples 1 and 2 in the first minute, 3 in the second, 4 in the third of a range of 150 seconds.
            DateTimeOffset start = new DateTimeOffset(2024, 1, 1, 12, 0, 0, TimeSpan.Zero);
            EventMetricDefinition definition = new EventMetricDefinition("Tests", "Tests.Series", "Known");
            EventMetricValueDefinition items = definition.Values.Add("items", typeof(double), "Items", null);
            // The trend under test is set as the value's default trend rather than passed to
            // CalculateValues.
            items.DefaultTrend = trend;
            EventMetric metric = new EventMetric(definition, null, Guid.NewGuid());
            definition.Metrics.Add(metric);
            int[] seconds = { 0, 20, 70, 130 };
            for (int index = 0; index < seconds.Length; index++)
            {
                EventMetricSample sample = new EventMetricSample(metric, Guid.NewGuid(), start.AddSeconds(seconds[index]));
                // Samples get the values 1 to 4 in time order; an int is given for the double
                // value.
                sample.SetValue("items", index + 1);
                metric.AddSample(sample);
            }

            // The range is given explicitly, from start to 150 seconds later, and that length is
            // what the Session rate divides by.
            IMetricValueCollection values = metric.CalculateValues(interval, intervals, start, start.AddSeconds(150), items);

            // Rounding to six places lets results such as 4/60 compare equal despite
            // floating-point error.
            Assert.Equal(expected.Select(value => Math.Round(value, 6)), values.Select(value => Math.Round(value.Value, 6)));
            if (interval == MetricSampleInterval.Minute)
            {
                // Each minute's value is stamped with the start of its minute.
                Assert.Equal(new[] { start, start.AddMinutes(1), start.AddMinutes(2) }, values.Select(value => value.Timestamp));
            }
        }

        [Fact]
        public void DefinitionsRefuseChangesTheirSamplesCannotHold()
        {
            // Both calls run while the program's domain is still loaded, so the exceptions are
            // raised there and reach the test across the domain boundary.
            RecordAndReadBack(runner =>
            {
                Assert.Throws<InvalidOperationException>(() => runner.AddValueAfterRegistering());
                Assert.Throws<ArgumentException>(() => runner.SetValueOfWrongType());
            });
        }

        /// <summary>
        /// Runs the recording given in a program of its own, then reads its session back and removes its files.
        /// </summary>
        private static Session RecordAndReadBack(Action<MetricsProgramRunner> record)
        {
            // The agent names the product after the domain's name, so the files go into the tests' log folder.
            AppDomain domain = AppDomain.CreateDomain(ProgramDomain.Product + ".Metrics" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            // The list is declared outside the try so the finally block deletes whichever files
            // were found, even if reading fails.
            List<string> files = new List<string>();
            try
            {
                MetricsProgramRunner runner = (MetricsProgramRunner)domain.CreateInstanceAndUnwrap(typeof(MetricsProgramRunner).Assembly.FullName, typeof(MetricsProgramRunner).FullName);
                // The returned session id is what picks this program's files out of the shared log
                // folder.
                Guid sessionId = runner.Start();
                record(runner);
                // Unloading ends the session as process exit would and must come before reading so
                // the files are complete; clearing domain stops the finally block from unloading
                // it twice.
                AppDomain.Unload(domain);
                domain = null;

                Session session = null;
                SessionCollection sessions = new SessionCollection();
                // The folder can hold files of other sessions, so each file's header id is
                // compared.
                foreach (string path in Directory.GetFiles(HostInfo.GetLogFolder(ProgramDomain.Product), "*.glf"))
                {
                    using (FileStream stream = ProgramDomain.OpenRead(path))
                    {
                        if (new GLFReader(stream).SessionHeader.Id == sessionId)
                        {
                            files.Add(path);
                            // The reader has consumed the header, so the stream is rewound before
                            // the whole file is added.
                            stream.Position = 0;
                            // Every matching file goes into the same collection, which joins them
                            // into one session; the last Add returns that session.
                            session = sessions.Add(stream, false);
                            session.Load();
                        }
                    }
                }

                return session;
            }
            finally
            {
                // The domain is still set only when something failed before it was unloaded.
                if (domain != null)
                {
                    AppDomain.Unload(domain);
                }

                files.ForEach(File.Delete);
            }
        }
    }
}
