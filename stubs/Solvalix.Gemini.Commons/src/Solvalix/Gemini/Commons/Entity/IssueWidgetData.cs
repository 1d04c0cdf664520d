// Stand-in for the Gemini per-issue widget data entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// Data a Gemini app control keeps for one issue.
    /// </summary>
    public class IssueWidgetData
    {
        /// <summary>The app the data belongs to.</summary>
        public string AppId { get; set; }

        /// <summary>The app control the data belongs to.</summary>
        public string ControlId { get; set; }

        /// <summary>The issue the data belongs to.</summary>
        public int IssueId { get; set; }
    }
}
