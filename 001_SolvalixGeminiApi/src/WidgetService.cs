namespace Solvalix.Gemini.Api
{
    using System.Globalization;

    using RestSharp;

    using Solvalix.Gemini.Commons.Entity;

    /// <summary>
    /// Service for access to the widgets API
    /// </summary>
    public class WidgetService : BaseService
    {
        /// <summary>
        /// All requests are built and sent through the shared gateway held by the base service.
        /// </summary>
        public WidgetService(RestGateway gateway) : base(gateway) {}

        #region Global Configurations

        /// <summary>
        /// Gets a global config item
        /// </summary>
        public GlobalConfigurationWidgetData GetGlobalConfiguration(string appId)
        {
            var request = RestGateway.GetRequest("widgets/globalsettings/{appId}", Method.GET);
            request.AddUrlSegment("appId", appId);
            return GetResponse<GlobalConfigurationWidgetData>(request);
        }

        /// <summary>
        /// Gets a global config item with the applicable type
        /// </summary>
        public GlobalConfigurationWidgetData<T> GetGlobalConfiguration<T>(string appId)
        {
            var request = RestGateway.GetRequest("widgets/globalsettings/{appId}", Method.GET);
            request.AddUrlSegment("appId", appId);
            // The typed wrapper is built from the untyped response, so the server is always
            // queried for the plain form and the conversion to T happens client side.
            return new GlobalConfigurationWidgetData<T>(GetResponse<GlobalConfigurationWidgetData>(request));
        }

        /// <summary>
        /// Saves an existing data object as a global config entry
        /// </summary>
        public GlobalConfigurationWidgetData SaveGlobalConfiguration(GlobalConfigurationWidgetData data)
        {
            var request = RestGateway.GetRequest("widgets/globalsettings/{appId}", Method.PUT);
            // The URL segment comes from the data object itself, so AppId must be set before
            // saving or the request path will not name an app.
            request.AddUrlSegment("appId", data.AppId);
            request.AddBody(data);
            return GetResponse<GlobalConfigurationWidgetData>(request);
        }

        #endregion

        #region Item Configurations

        /// <summary>
        /// Gets an issue config item
        /// </summary>
        public IssueWidgetData GetItemWidgetData(string appId, string controlId, int itemId)
        {
            var request = RestGateway.GetRequest("widgets/widgetdata/{appId}/{controlId}/{itemId}", Method.GET);
            request.AddUrlSegment("appId", appId);
            request.AddUrlSegment("controlId", controlId);
            // Invariant culture keeps the id as plain digits in the path regardless of the current
            // thread culture.
            request.AddUrlSegment("itemId", itemId.ToString(CultureInfo.InvariantCulture));
            return GetResponse<IssueWidgetData>(request);
        }

        /// <summary>
        /// Gets an issue config item with the applicable type
        /// </summary>
        public IssueWidgetData<T> GetItemWidgetData<T>(string appId, string controlId, int itemId)
        {
            var request = RestGateway.GetRequest("widgets/widgetdata/{appId}/{controlId}/{itemId}", Method.GET);
            request.AddUrlSegment("appId", appId);
            request.AddUrlSegment("controlId", controlId);
            request.AddUrlSegment("itemId", itemId.ToString(CultureInfo.InvariantCulture));
            return new IssueWidgetData<T>(GetResponse<IssueWidgetData>(request));
        }

        /// <summary>
        /// Saves an existing data object as a issue config entry
        /// </summary>
        public IssueWidgetData SaveItemWidgetData(IssueWidgetData data)
        {
            // The route and body both describe the same entry; appId, controlId and IssueId on the
            // object decide which entry the save targets.
            var request = RestGateway.GetRequest("widgets/widgetdata/{appId}/{controlId}/{itemId}", Method.PUT);
            request.AddUrlSegment("appId", data.AppId);
            request.AddUrlSegment("controlId", data.ControlId);
            // IssueId fills the itemId segment, so the same number used to read the entry must be
            // set here to save back to it.
            request.AddUrlSegment("itemId", data.IssueId.ToString(CultureInfo.InvariantCulture));
            request.AddBody(data);
            return GetResponse<IssueWidgetData>(request);
        }

        #endregion
    }
}
