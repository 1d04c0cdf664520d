/*
 * Carries product, application and version names in original and target form, as string properties
 * with no logic of their own.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    public class ProductApplicationMappingPreview
    {
        public String OriginalProductName { get; set; }

        public String OriginalApplicationName { get; set; }

        public String OriginalApplicationVersion { get; set; }

        public String TargetProductName { get; set; }

        public String TargetApplicationName { get; set; }

        public String TargetApplicationVersion { get; set; }
    }
}
