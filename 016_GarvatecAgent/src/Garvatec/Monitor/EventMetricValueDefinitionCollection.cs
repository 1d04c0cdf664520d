using System;
using System.Collections;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The values each sample of an event metric carries, in the order the samples hold them.
    /// Values can only be added until the definition is registered.
    /// </summary>
    public class EventMetricValueDefinitionCollection : IEnumerable<IEventMetricValueDefinition>
    {
        private readonly EventMetricDefinition m_Definition;
        private readonly List<EventMetricValueDefinition> m_List = new List<EventMetricValueDefinition>();
        private readonly Dictionary<string, EventMetricValueDefinition> m_ByName = new Dictionary<string, EventMetricValueDefinition>(StringComparer.OrdinalIgnoreCase);

        internal EventMetricValueDefinitionCollection(EventMetricDefinition definition)
        {
            m_Definition = definition;
        }

        /// <summary>The number of values.</summary>
        public int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>The value at the position given.</summary>
        public EventMetricValueDefinition this[int index]
        {
            get { return m_List[index]; }
        }

        /// <summary>The value with the name given.</summary>
        /// <exception cref="KeyNotFoundException">No value has the name.</exception>
        public EventMetricValueDefinition this[string name]
        {
            get
            {
                EventMetricValueDefinition value;
                if (m_ByName.TryGetValue(name, out value) == false)
                {
                    throw new KeyNotFoundException("The metric has no value named '" + name + "'.");
                }

                return value;
            }
        }

        /// <summary>
        /// Adds a value to the definition.
        /// </summary>
        /// <param name="name">The value's name, unique within the definition.</param>
        /// <param name="type">The type of the value.</param>
        /// <param name="caption">A caption, or null for the name.</param>
        /// <param name="description">A description, or null.</param>
        /// <returns>The value added.</returns>
        /// <exception cref="ArgumentNullException">The name or type is null.</exception>
        /// <exception cref="ArgumentException">The definition has a value of that name already.</exception>
        /// <exception cref="InvalidOperationException">The definition is registered, so its values are fixed.</exception>
        public EventMetricValueDefinition Add(string name, Type type, string caption, string description)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (m_Definition.IsReadOnly)
            {
                throw new InvalidOperationException("The values of a registered metric definition cannot change.");
            }

            return Add(new EventMetricValueDefinition(name, type, caption, description));
        }

        /// <summary>True when a value has the name given.</summary>
        public bool ContainsKey(string name)
        {
            return name != null && m_ByName.ContainsKey(name);
        }

        /// <summary>Finds the value with the name given.</summary>
        public bool TryGetValue(string name, out IEventMetricValueDefinition value)
        {
            EventMetricValueDefinition found = null;
            bool result = name != null && m_ByName.TryGetValue(name, out found);
            value = found;
            return result;
        }

        /// <summary>The position of the value given, or -1 when it is not in this collection.</summary>
        public int IndexOf(IEventMetricValueDefinition value)
        {
            return m_List.IndexOf(value as EventMetricValueDefinition);
        }

        /// <summary>Enumerates the values in the order the samples hold them.</summary>
        public IEnumerator<IEventMetricValueDefinition> GetEnumerator()
        {
            foreach (EventMetricValueDefinition value in m_List)
            {
                yield return value;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds a value built elsewhere (e.g. read from a session file).
        /// </summary>
        internal EventMetricValueDefinition Add(EventMetricValueDefinition value)
        {
            if (m_ByName.ContainsKey(value.Name))
            {
                throw new ArgumentException("The metric definition already has a value named '" + value.Name + "'.", "value");
            }

            m_List.Add(value);
            m_ByName.Add(value.Name, value);
            return value;
        }
    }
}
