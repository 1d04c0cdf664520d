using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Lookup row whose Name matches a member of the <see cref="Garvatec.Server.Data.ApplicationMetricInterval"/> enum.
    /// </summary>
    public class ApplicationMetricInterval
    {
        /// <summary>The key of the interval.</summary>
        public Guid Id { get; set; }

        /// <summary>The name, matching an enum member.</summary>
        public string Name { get; set; }

        /// <summary>The position in lists.</summary>
        public int Sequence { get; set; }

        /// <summary>The display caption.</summary>
        public string Caption { get; set; }

        /// <summary>A longer description.</summary>
        public string Description { get; set; }
    }
}
