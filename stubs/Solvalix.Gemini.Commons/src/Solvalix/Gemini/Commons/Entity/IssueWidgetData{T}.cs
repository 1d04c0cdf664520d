// Stand-in for the typed Gemini per-issue widget data (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// Per-issue widget data read for a given data type.
    /// </summary>
    public class IssueWidgetData<T> : IssueWidgetData
    {
        /// <summary>
        /// Takes over the untyped data the server returned.
        /// </summary>
        public IssueWidgetData(IssueWidgetData data)
        {
            AppId = data.AppId;
            ControlId = data.ControlId;
            IssueId = data.IssueId;
        }
    }
}
