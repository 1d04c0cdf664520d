using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Renames the product, application and version reported by instrumented applications to target
    /// values. A blank current version applies to all versions, and one ending in * applies to a
    /// range.
    /// </summary>
    public class ProductApplicationMappingRule
    {
        /// <summary>
        /// UpdatedOn starts as an empty DateOffset, so it is never null on a new rule.
        /// </summary>
        public ProductApplicationMappingRule()
        {
            //EF Templates need a default constructor
            UpdatedOn = new DateOffset();
        }

        /// <summary>
        /// The unique ID for this entity
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The product name currently send by instrumented applications
        /// </summary>
        public String CurrentProductName { get; set; }

        /// <summary>
        /// The application name currently send by instrumented applications
        /// </summary>
        public String CurrentApplicationName { get; set; }

        /// <summary>
        /// The version number or range that identifies application versions to rename (if left blank, applies to all instrumented applications, if ends with * (such as 1.*) then applies to a range of versions beginning with 1. regardless of whether there are build or revision numerals)
        /// </summary>
        public String CurrentApplicationVersion { get; set; }

        /// <summary>
        /// The product name that should be associated with the application
        /// </summary>
        public String TargetProductName { get; set; }

        /// <summary>
        /// The application name that should be associated with the matching version
        /// </summary>
        public String TargetApplicationName { get; set; }

        /// <summary>
        /// The version number or range that the target application will get associated with
        /// </summary>
        public String TargetApplicationVersion { get; set; }

        /// <summary>
        /// The unique string that identifies the user who last updated this mapping
        /// </summary>
        public Guid UpdatedUserId { get; set; }

        /// <summary>
        /// The time that this product/application mapping was last updated on
        /// </summary>
        public DateOffset UpdatedOn { get; set; }

        /// <summary>
        /// The (navigable) UserProfile that updated on this product/application mapping
        /// </summary>
        public virtual UserProfile UpdatedBy { get; set; }
    }
}
