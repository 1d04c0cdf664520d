/*
 * Decides which Gemini target ids apply to a session. Each Mapping is an XML-serialized rule that
 * holds match criteria (product, application, versions, promotion level, environment) and the ids
 * to use (project, component, priority, issue type, severity, version). MappingList.FindMatch
 * reads the session summary's fields and asks each Mapping's IsMatch in list order. It returns the
 * first entry that accepts them, or null, so the order of entries decides which rule wins when
 * several fit.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Maps Garvatec data to Gemini Project/Component values.
    /// </summary>
    [Serializable]
    [XmlRoot("mapping")]
    public class Mapping
    {
        /// <summary>
        /// Passed as the ignoreCase argument of string.Compare, so text criteria match regardless
        /// of letter case.
        /// </summary>
        private const bool IgnoreCase = true;

        [System.Xml.Serialization.XmlAttribute("product")]
        public string Product { get; set; }

        [System.Xml.Serialization.XmlAttribute("application")]
        public string Application { get; set; }

        [System.Xml.Serialization.XmlAttribute("versions")]
        public string Versions { get; set; }

        [System.Xml.Serialization.XmlAttribute("promotionLevel")]
        public string PromotionLevel { get; set; }

        [System.Xml.Serialization.XmlAttribute("environment")]
        public string Environment { get; set; }

        [System.Xml.Serialization.XmlAttribute("projectId")]
        public int ProjectId { get; set; }

        [System.Xml.Serialization.XmlAttribute("componentId")]
        public int ComponentId { get; set; }

        [System.Xml.Serialization.XmlAttribute("priorityId")]
        public int PriorityId { get; set; }

        [System.Xml.Serialization.XmlAttribute("typeId")]
        public int IssueTypeId { get; set; }

        [System.Xml.Serialization.XmlAttribute("severityId")]
        public int SeverityId { get; set; }

        [System.Xml.Serialization.XmlAttribute("versionId")]
        public int VersionId { get; set; }

        /// <summary>
        /// Each text criterion rejects only when both the stored value and the argument are
        /// non-empty and differ; an empty side acts as a wildcard, so Environment "Production"
        /// against "" passes but against "test" fails.
        /// </summary>
        public bool IsMatch(string product, string application, string versions, string environment, string promotionLevel)
        {
            if (!string.IsNullOrEmpty(Environment) && !string.IsNullOrEmpty(environment) &&
                string.Compare(Environment, environment, IgnoreCase) != 0)
                return false;

            if (!string.IsNullOrEmpty(PromotionLevel) && !string.IsNullOrEmpty(promotionLevel) &&
                string.Compare(PromotionLevel, promotionLevel, IgnoreCase) != 0)
                return false;

            if (!string.IsNullOrEmpty(Product) && !string.IsNullOrEmpty(product) &&
                string.Compare(Product, product, IgnoreCase) != 0)
                return false;

            if (!string.IsNullOrEmpty(Application) && !string.IsNullOrEmpty(application) &&
                string.Compare(Application, application, IgnoreCase) != 0)
                return false;

            // Versions are compared part by part, skipping parts that are missing or "*" on either
            // side: "2.1" matches "2.1.5" but not "2.2"; a malformed string throws
            // ArgumentException.
            if (!VersionHelper.Equivalent(Versions, versions))
                return false;

            return true;
        }
    }

    /// <summary>
    /// A read-write list of Mapping entries.
    /// </summary>
    [Serializable]
    public class MappingList : BindingList<Mapping>
    {
        /// <summary>
        /// Finds the first match in the mapping list for the specified session summary, otherwise returns null.
        /// </summary>
        public Mapping FindMatch(ISessionSummary sessionSummary)
        {
            // Converted once before the loop so every entry is tested against the same string.
            string versions = sessionSummary.ApplicationVersion.ToString();
            foreach (Mapping mapping in this)
            {
                if (mapping.IsMatch(sessionSummary.Product, sessionSummary.Application, versions, sessionSummary.Environment, sessionSummary.PromotionLevel))
                    return mapping;
            }
            return null;
        }
    }
}
