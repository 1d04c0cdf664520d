using System.Collections.Generic;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The values of a metric calculated over a range of time, in time order.
    /// </summary>
    public interface IMetricValueCollection : IList<IMetricValue>
    {
        /// <summary>The smallest value, or 0 when there are none.</summary>
        double MinValue { get; }

        /// <summary>The largest value, or 0 when there are none.</summary>
        double MaxValue { get; }

        /// <summary>The unit the values are in, or null.</summary>
        string UnitCaption { get; }
    }
}
