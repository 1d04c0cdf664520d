// Stand-in for a Gemini meta data entity (the Gemini data library is not served).
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Solvalix.Gemini.Commons.Meta
{
    /// <summary>
    /// An issue resolution of a project template. Unlike the other meta values it is exchanged without a Dto wrapper.
    /// </summary>
    public class IssueResolution
    {
        /// <summary>Server-assigned id.</summary>
        public int Id { get; set; }

        /// <summary>Text shown for the value.</summary>
        public string Label { get; set; }

        /// <summary>The project template the value belongs to.</summary>
        public int TemplateId { get; set; }

        /// <summary>Whether the resolution counts as resolved.</summary>
        public bool IsResolved { get; set; }

        /// <summary>
        /// The resolution itself, so code written against the Dto form (x.Entity.IsResolved) reads
        /// the same values. Not serialized, since it refers back to this object.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public IssueResolution Entity
        {
            get { return this; }
        }
    }
}
