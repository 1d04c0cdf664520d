// Stand-in for the typed Gemini global widget settings (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// Global widget settings read for a given settings type.
    /// </summary>
    public class GlobalConfigurationWidgetData<T> : GlobalConfigurationWidgetData
    {
        /// <summary>
        /// Takes over the untyped settings the server returned.
        /// </summary>
        public GlobalConfigurationWidgetData(GlobalConfigurationWidgetData data)
        {
            AppId = data.AppId;
        }
    }
}
