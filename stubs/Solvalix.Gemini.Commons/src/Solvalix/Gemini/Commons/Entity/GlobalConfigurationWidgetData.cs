// Stand-in for the Gemini global widget settings entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// Settings a Gemini app keeps for the whole server.
    /// </summary>
    public class GlobalConfigurationWidgetData
    {
        /// <summary>The app the settings belong to.</summary>
        public string AppId { get; set; }
    }
}
