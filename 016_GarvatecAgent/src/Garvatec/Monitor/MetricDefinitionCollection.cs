using System;
using System.Collections;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Metric definitions found by key or id, in the order they were added: the program's own
    /// (<see cref="Log.Metrics"/>), whose definitions and metrics go into its session file as they
    /// are registered, or those of a session read back (<see cref="Session.MetricDefinitions"/>).
    /// </summary>
    public class MetricDefinitionCollection : IEnumerable<IMetricDefinition>
    {
        private readonly object m_Lock = new object();
        private readonly bool m_IsRecording;
        private readonly List<MetricDefinition> m_List = new List<MetricDefinition>();
        private readonly Dictionary<string, MetricDefinition> m_ByKey = new Dictionary<string, MetricDefinition>(StringComparer.Ordinal);

        /// <summary>
        /// Creates an empty collection.
        /// </summary>
        /// <param name="isRecording">True for the program's own metrics, which are written into its session.</param>
        internal MetricDefinitionCollection(bool isRecording)
        {
            m_IsRecording = isRecording;
        }

        /// <summary>
        /// The object to lock while looking up and then adding definitions or metrics, so that
        /// two threads cannot both add the same one.
        /// </summary>
        public object Lock
        {
            get { return m_Lock; }
        }

        /// <summary>The number of definitions.</summary>
        public int Count
        {
            get
            {
                lock (m_Lock)
                {
                    return m_List.Count;
                }
            }
        }

        /// <summary>Finds the definition with the key given (see <see cref="MetricDefinition.GetKey"/>).</summary>
        public bool TryGetValue(string key, out IMetricDefinition definition)
        {
            lock (m_Lock)
            {
                MetricDefinition found = null;
                bool result = key != null && m_ByKey.TryGetValue(key, out found);
                definition = found;
                return result;
            }
        }

        /// <summary>Finds the definition with the metrics system, category and counter name given.</summary>
        public bool TryGetValue(string metricsSystem, string categoryName, string counterName, out IMetricDefinition definition)
        {
            return TryGetValue(MetricDefinition.GetKey(metricsSystem, categoryName, counterName), out definition);
        }

        /// <summary>Enumerates the definitions in the order they were added.</summary>
        public IEnumerator<IMetricDefinition> GetEnumerator()
        {
            lock (m_Lock)
            {
                return new List<IMetricDefinition>(m_List).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds the definition given unless one with its key is here already.
        /// </summary>
        /// <returns>The definition held under the key.</returns>
        /// <exception cref="ArgumentException">The definition belongs to another collection.</exception>
        internal MetricDefinition AddOrGet(MetricDefinition definition)
        {
            lock (m_Lock)
            {
                MetricDefinition existing;
                if (m_ByKey.TryGetValue(definition.Name, out existing))
                {
                    return existing;
                }

                if (definition.Owner != null)
                {
                    throw new ArgumentException("The metric definition belongs to another collection.", "definition");
                }

                definition.Owner = this;
                m_List.Add(definition);
                m_ByKey.Add(definition.Name, definition);
                if (m_IsRecording)
                {
                    Log.PublishDefinition(definition);
                }

                return definition;
            }
        }

        /// <summary>
        /// Adds a new metric to its definition, first adding the definition if it is in no collection yet.
        /// </summary>
        /// <exception cref="ArgumentException">Another definition is held under the key of the metric's
        /// definition, or the definition has a metric for the instance already.</exception>
        internal void AddMetric(Metric metric)
        {
            lock (m_Lock)
            {
                MetricDefinition definition = metric.Definition;
                if (definition.Owner != this && AddOrGet(definition) != definition)
                {
                    throw new ArgumentException("Another metric definition is registered as " + definition.Name + ".", "metric");
                }

                definition.Metrics.Add(metric);
                if (m_IsRecording)
                {
                    Log.PublishMetric(metric);
                }
            }
        }
    }
}
