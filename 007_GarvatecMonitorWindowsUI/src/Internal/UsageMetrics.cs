using System;
using System.Diagnostics;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// The public constructors for Monitor Usage metrics
    /// </summary>
    internal static class UsageMetrics
    {
        /// <summary>
        /// Creates and writes a new obreVia.Monitor.SessionView.ViewUsage metric
        /// for the current user session.
        /// </summary>
        /// <param name="duration">How long the view was open</param>
        /// <param name="showDetails">Whether or not to display the details panel</param>
        /// <param name="showFilterEditor">Whether or not to display the filter editor panel</param>
        /// <param name="showGroupByBox">Whether or not to display the group by box</param>
        /// <param name="showMetricsSummary">Whether or not to display the metric summary graph</param>
        public static void RecordSessionViewUsageMetric(TimeSpan duration, Boolean showDetails, Boolean showFilterEditor, Boolean showGroupByBox, Boolean showMetricsSummary)
        {
            // The definition is looked up, or registered on first use, each time a sample is
            // recorded. Value names used in SetValue must match the names registered in
            // GetSessionViewUsageMetric.
            EventMetricSample sample = GetSessionViewUsageMetric().CreateSample();
            sample.SetValue("duration", duration);
            sample.SetValue("showDetails", showDetails);
            sample.SetValue("showFilterEditor", showFilterEditor);
            sample.SetValue("showGroupByBox", showGroupByBox);
            sample.SetValue("showMetricsSummary", showMetricsSummary);
            sample.Write();
        }

        /// <summary>
        /// Creates and writes a new obreVia Metric Display for the specified display type
        /// </summary>
        /// <param name="displayType">The display type</param>
        /// <param name="displayedMetric">The metric definition being displayed</param>
        public static void RecordMetricDisplay(string displayType, Metric displayedMetric)
        {
            // A null metric is reported in debug builds and otherwise dropped without error,
            // because the sample needs its name and instance.
            if (displayedMetric == null)
            {
                Debug.Assert(false, "UsageMetrics.RecordMetricDisplay was passed a null metric to display");
                return;
            }

            EventMetricSample sample = GetMetricDisplayMetric().CreateSample();
            sample.SetValue("name", displayedMetric.Name);
            sample.SetValue("instance", displayedMetric.InstanceName);
            // Records the runtime class name of the metric, not its definition name, so that
            // subclasses can be told apart.
            sample.SetValue("type", displayedMetric.GetType().Name);
            sample.SetValue("displayType", displayType);
            sample.Write();
        }

        /// <summary>
        /// Creates and writes a new obreVia.Monitor.SessionView.ContentViewUsage metric
        /// for the current user session.
        /// </summary>
        /// <param name="duration">How long the view was open</param>
        /// <param name="viewName">Which view is in focus</param>
        public static void RecordSessionContentViewUsageMetric(TimeSpan duration, string viewName)
        {
            // The "duration" and "viewName" keys must match the value definitions registered for
            // Content View Usage.
            EventMetricSample sample = GetSessionContentViewUsageMetric().CreateSample();
            sample.SetValue("duration", duration);
            sample.SetValue("viewName", viewName);
            sample.Write();
        }

        /// <summary>
        /// Creates and writes a new obreVia.Monitor.SessionView.LogMessageView Usage metric
        /// for the current user session.
        /// </summary>
        /// <param name="duration">How long the log message view was open</param>
        public static void RecordLogMessageViewUsageMetric(TimeSpan duration)
        {
            EventMetricSample sample = GetLogMessageViewUsageMetric().CreateSample();
            sample.SetValue("duration", duration);
            sample.Write();
        }

        /// <summary>
        /// Creates and writes a new obreVia.Monitor.SessionView.MetricAnalysisGroupView Usage metric
        /// for the current user session.
        /// </summary>
        /// <param name="duration">How long the metric analysis group view was open</param>
        public static void RecordMetricAnalysisGroupViewUsageMetric(TimeSpan duration)
        {
            EventMetricSample sample = GetMetricAnalysisGroupViewUsageMetric().CreateSample();
            sample.SetValue("duration", duration);
            sample.Write();
        }

        /// <summary>
        /// Gets the event metric obreVia.Monitor.Session.Metric Display
        /// </summary>
        private static EventMetric GetMetricDisplayMetric()
        {
            IMetricDefinition definition;
            // A definition is registered only when none exists under this provider, category and
            // counter name. If one was already registered elsewhere with different value names, it
            // is kept, and SetValue calls in this class must match it.
            if (Log.Metrics.TryGetValue("obreVia", "Garvatec.Monitor.Session", "Metric Display", out definition) == false)
            {
                EventMetricDefinition newDefinition = new EventMetricDefinition("obreVia", "Garvatec.Monitor.Session", "Metric Display");
                // The cast assumes that Values on a new event metric definition is an
                // EventMetricValueDefinitionCollection, because the values are added through that
                // concrete type.
                EventMetricValueDefinitionCollection values = (EventMetricValueDefinitionCollection)newDefinition.Values;

                values.Add("name", typeof(string), "Metric Name", "The name of the metric definition displayed");
                values.Add("instance", typeof(string), "Instance", "The instance name of the metric displayed");
                values.Add("type", typeof(string), "Metric Type", "The type of metric displayed");
                values.Add("displayType", typeof(string), "Display Type", "The type of metric display employed (grid or chart, etc.)");

                // Value definitions have to be added before Register. The registered definition is
                // the one AddOrGet below resolves to.
                newDefinition.Register();
            }

            // The three name strings must stay identical to those used in the lookup and the
            // registration above, or the sample goes to a different metric. The null argument sets
            // no instance name, so all samples share one instance.
            return EventMetric.AddOrGet("obreVia", "Garvatec.Monitor.Session", "Metric Display", null);
        }

        /// <summary>
        /// Gets the event metric obreVia.Monitor.Session.ViewUsage
        /// </summary>
        private static EventMetric GetSessionViewUsageMetric()
        {
            IMetricDefinition definition;
            // Same lazy-registration pattern as the Metric Display metric. The five value names
            // here are the keys RecordSessionViewUsageMetric sets.
            if (Log.Metrics.TryGetValue("obreVia", "Garvatec.Monitor.Session", "View Usage", out definition) == false)
            {
                EventMetricDefinition newDefinition = new EventMetricDefinition("obreVia", "Garvatec.Monitor.Session", "View Usage");
                EventMetricValueDefinitionCollection values = (EventMetricValueDefinitionCollection)newDefinition.Values;

                // Duration is stored as a TimeSpan value, so callers pass elapsed time directly
                // rather than a count of seconds.
                values.Add("duration", typeof(TimeSpan), "Duration", "How long the view was open");
                values.Add("showDetails", typeof(bool), "Show Details", "Indicates if details were shown when the form closed");
                values.Add("showFilterEditor", typeof(bool), "Show Filter Editor", "Indicates if the filter editor was shown when the form closed");
                values.Add("showGroupByBox", typeof(bool), "Show Group By Box", "Indicates if the group by box was shown when the form closed");
                values.Add("showMetricsSummary", typeof(bool), "Show Metrics Summary", "Indicates if the metrics summary graph was shown when the form closed");

                newDefinition.Register();
            }

            return EventMetric.AddOrGet("obreVia", "Garvatec.Monitor.Session", "View Usage", null);
        }

        /// <summary>
        /// Gets the event metric obreVia.Monitor.Session.Content View Usage
        /// </summary>
        private static EventMetric GetSessionContentViewUsageMetric()
        {
            IMetricDefinition definition;
            // Registered on first use, in the same way as the other metrics in this class.
            if (Log.Metrics.TryGetValue("obreVia", "Garvatec.Monitor.Session", "Content View Usage", out definition) == false)
            {
                EventMetricDefinition newDefinition = new EventMetricDefinition("obreVia", "Garvatec.Monitor.Session", "Content View Usage");
                EventMetricValueDefinitionCollection values = (EventMetricValueDefinitionCollection)newDefinition.Values;

                values.Add("duration", typeof(TimeSpan), "Duration", "How long the content view was in use");
                values.Add("viewName", typeof(string), "View", "The specific view that was being used");

                newDefinition.Register();
            }

            return EventMetric.AddOrGet("obreVia", "Garvatec.Monitor.Session", "Content View Usage", null);
        }

        /// <summary>
        /// Gets the event metric obreVia.Monitor.Session.Log Message View Usage
        /// </summary>
        private static EventMetric GetLogMessageViewUsageMetric()
        {
            IMetricDefinition definition;
            // Registered on first use. Its only value is duration, which is the only value
            // RecordLogMessageViewUsageMetric sets.
            if (Log.Metrics.TryGetValue("obreVia", "Garvatec.Monitor.Session", "Log Message View Usage", out definition) == false)
            {
                EventMetricDefinition newDefinition = new EventMetricDefinition("obreVia", "Garvatec.Monitor.Session", "Log Message View Usage");
                EventMetricValueDefinitionCollection values = (EventMetricValueDefinitionCollection)newDefinition.Values;

                values.Add("duration", typeof(TimeSpan), "Duration", "How long the log message view was in use");

                newDefinition.Register();
            }

            return EventMetric.AddOrGet("obreVia", "Garvatec.Monitor.Session", "Log Message View Usage", null);
        }
        
        /// <summary>
        /// Gets the event metric obreVia.Monitor.Session.Metric Analysis Group View Usage
        /// </summary>
        private static EventMetric GetMetricAnalysisGroupViewUsageMetric()
        {
            IMetricDefinition definition;
            // Registered on first use. Its only value is duration, which matches
            // RecordMetricAnalysisGroupViewUsageMetric.
            if (Log.Metrics.TryGetValue("obreVia", "Garvatec.Monitor.Session", "Metric Analysis Group View Usage", out definition) == false)
            {
                EventMetricDefinition newDefinition = new EventMetricDefinition("obreVia", "Garvatec.Monitor.Session", "Metric Analysis Group View Usage");
                EventMetricValueDefinitionCollection values = (EventMetricValueDefinitionCollection)newDefinition.Values;

                values.Add("duration", typeof(TimeSpan), "Duration", "How long the metric analysis group view was in use");

                newDefinition.Register();
            }

            return EventMetric.AddOrGet("obreVia", "Garvatec.Monitor.Session", "Metric Analysis Group View Usage", null);
        }
    }
}
