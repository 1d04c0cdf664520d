namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The definition of one named value that each sample of an event metric carries.
    /// </summary>
    public interface IEventMetricValueDefinition
    {
        /// <summary>The value's name, unique within its metric definition.</summary>
        string Name { get; }

        /// <summary>A caption for the value.</summary>
        string Caption { get; }

        /// <summary>A description of the value.</summary>
        string Description { get; }
    }
}
