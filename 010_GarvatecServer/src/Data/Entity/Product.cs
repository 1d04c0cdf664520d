using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// A product is an entity that can have multiple applications from multiple product version's.  Any application that identifies as being a product is grouped together
    /// under that product's category.  The product itself is basically untracked - there is no table of product names, only a list of applications that make up the product.
    /// </summary>
    public class Product 
    {
        /// <summary>
        /// Applications starts as an empty set, so a new product can have applications added
        /// without a null check.
        /// </summary>
        public Product()
        {
            Applications = new HashSet<Application>();
        }

        /// <summary>
        /// The unique ID for this entity
        /// </summary>
        public Guid Id { get; set;  }

        /// <summary>
        /// A unique name for the product
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// The caption to be used in user interfaces to label this product.  Generally the same as the Name but may include spaces or other characters for cosmetic reasons.
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// The applications that are members of this product.
        /// </summary>
        public virtual ICollection<Application> Applications { get; set; }
    }
}
