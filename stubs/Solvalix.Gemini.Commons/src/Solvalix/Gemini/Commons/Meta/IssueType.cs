// Stand-in for a Gemini meta data entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Meta
{
    /// <summary>
    /// An issue type of a project template.
    /// </summary>
    public class IssueType
    {
        /// <summary>Server-assigned id.</summary>
        public int Id { get; set; }

        /// <summary>Text shown for the value.</summary>
        public string Label { get; set; }

        /// <summary>The project template the value belongs to.</summary>
        public int TemplateId { get; set; }
    }
}
