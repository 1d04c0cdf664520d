// Stand-in for a Gemini meta data entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Meta
{
    /// <summary>
    /// A kind of link between two issues.
    /// </summary>
    public class IssueLinkType
    {
        /// <summary>Server-assigned id.</summary>
        public int Id { get; set; }

        /// <summary>Text shown for the value.</summary>
        public string Label { get; set; }
    }
}
