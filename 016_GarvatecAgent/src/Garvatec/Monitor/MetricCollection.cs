using System;
using System.Collections;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The metrics of one definition, in the order they were added, found by id or by instance name.
    /// </summary>
    public class MetricCollection : IEnumerable<Metric>
    {
        private readonly object m_Lock = new object();
        private readonly MetricDefinition m_Definition;
        private readonly List<Metric> m_List = new List<Metric>();
        private readonly Dictionary<Guid, Metric> m_ById = new Dictionary<Guid, Metric>();
        private readonly Dictionary<string, Metric> m_ByInstance = new Dictionary<string, Metric>(StringComparer.Ordinal);

        internal MetricCollection(MetricDefinition definition)
        {
            m_Definition = definition;
        }

        /// <summary>The definition the metrics belong to.</summary>
        internal MetricDefinition Definition
        {
            get { return m_Definition; }
        }

        /// <summary>The number of metrics.</summary>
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

        /// <summary>The metric at the position given.</summary>
        public Metric this[int index]
        {
            get
            {
                lock (m_Lock)
                {
                    return m_List[index];
                }
            }
        }

        /// <summary>True when a metric has the id given.</summary>
        public bool ContainsKey(Guid id)
        {
            lock (m_Lock)
            {
                return m_ById.ContainsKey(id);
            }
        }

        /// <summary>
        /// Finds the metric with the instance name given; null and empty both name the default instance.
        /// </summary>
        public bool TryGetValue(string instanceName, out IMetric metric)
        {
            Metric found;
            bool result = TryGetMetric(instanceName, out found);
            metric = found;
            return result;
        }

        /// <summary>Enumerates the metrics in the order they were added.</summary>
        public IEnumerator<Metric> GetEnumerator()
        {
            lock (m_Lock)
            {
                return new List<Metric>(m_List).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Finds the metric with the instance name given.
        /// </summary>
        internal bool TryGetMetric(string instanceName, out Metric metric)
        {
            lock (m_Lock)
            {
                return m_ByInstance.TryGetValue(instanceName ?? string.Empty, out metric);
            }
        }

        /// <summary>
        /// Adds a metric of this collection's definition.
        /// </summary>
        /// <exception cref="ArgumentException">A metric with the same id or instance name is in the collection.</exception>
        internal void Add(Metric metric)
        {
            lock (m_Lock)
            {
                string instanceKey = metric.InstanceName ?? string.Empty;
                if (m_ById.ContainsKey(metric.Id) || m_ByInstance.ContainsKey(instanceKey))
                {
                    throw new ArgumentException("The definition already has a metric for instance '" + instanceKey + "'.", "metric");
                }

                m_List.Add(metric);
                m_ById.Add(metric.Id, metric);
                m_ByInstance.Add(instanceKey, metric);
            }
        }
    }
}
