using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Lookup row naming a kind of application (console, Windows, service, web ...).
    /// </summary>
    public class ApplicationType
    {
        /// <summary>The key of the application type.</summary>
        public Guid Id { get; set; }

        /// <summary>The name, matching the agent's application type names.</summary>
        public string Name { get; set; }

        /// <summary>The position in lists.</summary>
        public int Sequence { get; set; }

        /// <summary>The display caption.</summary>
        public string Caption { get; set; }

        /// <summary>A longer description.</summary>
        public string Description { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return Name;
        }
    }
}
