using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// An application of a product, as the repository learns it from the sessions it receives.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// Creates an application with empty collections.
        /// </summary>
        public Application()
        {
            Versions = new HashSet<ApplicationVersion>();
        }

        /// <summary>The key of the application.</summary>
        public Guid Id { get; set; }

        /// <summary>The key of the product the application belongs to.</summary>
        public Guid ProductId { get; set; }

        /// <summary>The name the agent reports for the application.</summary>
        public string Name { get; set; }

        /// <summary>The display caption of the application.</summary>
        public string Caption { get; set; }

        /// <summary>The product and application names together, for display.</summary>
        public string ProductApplicationCaption { get; set; }

        /// <summary>The product the application belongs to.</summary>
        public virtual Product Product { get; set; }

        /// <summary>The versions of the application seen so far.</summary>
        public virtual ICollection<ApplicationVersion> Versions { get; set; }
    }
}
