using System;
using System.Diagnostics;
using System.Globalization;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Times an operation from its creation to its disposal: writes a start and an end message in
    /// the category given and records the operation's duration as a sample of the category's
    /// "Operations" event metric.
    /// </summary>
    public class OperationMetric : IDisposable
    {
        /// <summary>The metrics system of the operation metrics.</summary>
        private const string MetricsSystem = "Garvatec";

        /// <summary>The counter name of the operation metric of each category.</summary>
        private const string CounterName = "Operations";

        private readonly Stopwatch m_Timer;
        private readonly string m_Category;
        private readonly string m_OperationName;
        private readonly string m_EndMessage;
        private readonly object[] m_Args;
        private bool m_Disposed;

        /// <summary>
        /// Starts timing an operation, with default start and end messages.
        /// </summary>
        /// <param name="category">The category of the messages and of the metric.</param>
        /// <param name="operationName">The name of the operation.</param>
        public OperationMetric(string category, string operationName)
            : this(category, operationName, null, null)
        {
        }

        /// <summary>
        /// Starts timing an operation and writes its start message.
        /// </summary>
        /// <param name="category">The category of the messages and of the metric.</param>
        /// <param name="operationName">The name of the operation.</param>
        /// <param name="startMessage">The start message (caption, then after a line break the description), a format
        /// string for the arguments; null for a default one.</param>
        /// <param name="endMessage">The end message, like the start message.</param>
        /// <param name="args">The arguments of both messages.</param>
        public OperationMetric(string category, string operationName, string startMessage, string endMessage, params object[] args)
        {
            m_Category = category;
            m_OperationName = operationName;
            m_Args = args;
            m_EndMessage = string.IsNullOrEmpty(endMessage) ? operationName + " completed" : endMessage;
            WriteMessage(string.IsNullOrEmpty(startMessage) ? operationName + " started" : startMessage);
            m_Timer = Stopwatch.StartNew();
        }

        /// <summary>The time from the operation's start to its end, or to now while it runs.</summary>
        public TimeSpan Duration
        {
            get { return m_Timer.Elapsed; }
        }

        /// <summary>
        /// Ends the operation: records its duration and writes its end message, once.
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
            m_Timer.Stop();
            EventMetricSample sample = GetMetric().CreateSample();
            sample.SetValue("operationname", m_OperationName);
            sample.SetValue("duration", m_Timer.Elapsed);
            sample.Write();
            WriteMessage(m_EndMessage);
        }

        private EventMetric GetMetric()
        {
            lock (Log.Metrics.Lock)
            {
                IMetricDefinition found;
                EventMetricDefinition definition;
                if (Log.Metrics.TryGetValue(MetricsSystem, m_Category, CounterName, out found))
                {
                    definition = (EventMetricDefinition)found;
                }
                else
                {
                    definition = new EventMetricDefinition(MetricsSystem, m_Category, CounterName);
                    definition.Description = "The operations performed and how long each took.";
                    definition.Values.Add("operationname", typeof(string), "Operation", "The operation performed.");
                    EventMetricValueDefinition duration = definition.Values.Add("duration", typeof(TimeSpan), "Duration", "How long the operation took.");
                    duration.UnitCaption = "Milliseconds";
                    definition.DefaultValue = duration;
                    definition = definition.Register();
                }

                return EventMetric.AddOrGet(definition, null);
            }
        }

        private void WriteMessage(string message)
        {
            if (m_Args != null && m_Args.Length > 0)
            {
                try
                {
                    message = string.Format(CultureInfo.CurrentCulture, message, m_Args);
                }
                catch (FormatException)
                {
                    // A message that does not match its arguments is written as given.
                }
            }

            // The first line is the caption, the rest the description.
            int lineBreak = message.IndexOf("\r\n", StringComparison.Ordinal);
            string caption = lineBreak < 0 ? message : message.Substring(0, lineBreak);
            string description = lineBreak < 0 ? null : message.Substring(lineBreak + 2);
            Log.Write(LogMessageSeverity.Verbose, m_Category, caption, description);
        }
    }
}
