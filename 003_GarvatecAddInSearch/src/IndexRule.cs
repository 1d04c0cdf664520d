using System;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// Defines the indexing rule for a particular combination of product, application, and version.
    /// </summary>
    [Serializable]
    [XmlRoot("indexRule")]
    public class IndexRule
    {
        /// <summary>
        /// Always ignore the case of string comparisons. Not sure why anybody would ever want case sensitivity by default here.
        /// </summary>
        private const bool IgnoreCase = true;

        /// <summary>
        /// Create a new indexing rule
        /// </summary>
        public IndexRule()
        {
        }

        /// <summary>
        /// Create a new indexing rule
        /// </summary>
        /// <param name="product"></param>
        /// <param name="application"></param>
        /// <param name="versions"></param>
        /// <param name="minSeverity"></param>
        public IndexRule(string product, string application, string versions, LogMessageSeverity minSeverity)
        {
            // Empty or null product, application or versions make the rule apply to any value of
            // that field.
            Product = product;
            Application = application;
            Versions = versions;
            MinSeverity = minSeverity;
        }


        /// <summary>
        /// The product to which these indexing rules apply. An empty or null value indicates applicability to all products.
        /// </summary>
        [XmlAttribute("product")]
        public string Product { get; set; }

        /// <summary>
        /// The application to which these indexing rules apply. An empty or null value indicates applicability to all applications.
        /// </summary>
        [XmlAttribute("application")]
        public string Application { get; set; }

        /// <summary>
        /// The version to which these indexing rules apply. An empty or null value indicates applicability to all releases.
        /// </summary>
        [XmlAttribute("versions")]
        public string Versions { get; set; }

        /// <summary>
        /// The lowest message severity to index.
        /// </summary>
        [XmlAttribute("minSeverity")]
        public LogMessageSeverity MinSeverity { get; set; }

        /// <summary>
        /// Returns true if the specified product, application and versions meet the conditions of this rule.
        /// </summary>
        /// <param name="product"> </param>
        /// <param name="application"> </param>
        /// <param name="versions"> </param>
        /// <returns></returns>
        public bool IsMatch(string product, string application, string versions)
        {
            // A field is only compared when both the rule and the target specify it; if either
            // side is null or empty the field does not exclude the rule.
            if (!string.IsNullOrEmpty(Product) && !string.IsNullOrEmpty(product))
            {
                //both the rule and target are specifying product, so the rule has to match on product to be considered a match
                if (string.Compare(Product, product, IgnoreCase) != 0)
                    return false;                
            }

            if (!string.IsNullOrEmpty(Application) && !string.IsNullOrEmpty(application))
            {
                //both the rule and target are specifying application, so the rule has to match on application to be considered a match
                if (string.Compare(Application, application, IgnoreCase) != 0)
                    return false;
            }

            // Versions always get the final decision, and the comparison is delegated to
            // VersionHelper.Equivalent.
            return Internal.VersionHelper.Equivalent(Versions, versions);
        }
    }
}
