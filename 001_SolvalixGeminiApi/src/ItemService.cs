using System.Collections.Generic;
using RestSharp;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Api
{
    /// <summary>
    /// Client for issues ("items"): create, update, read one, search, and write one custom field
    /// value.
    /// </summary>
    public class ItemService : BaseService
    {
        /// <summary>
        /// Sends every request through the shared gateway.
        /// </summary>
        public ItemService(RestGateway gateway) : base(gateway) { }

        /// <summary>
        /// Reads one issue; an unknown id comes back as a RestException.
        /// </summary>
        public IssueDto Get(int id)
        {
            var request = RestGateway.GetRequest("items/{id}", Method.GET);
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<IssueDto>(request);
        }

        /// <summary>
        /// Creates the issue with the custom field values it carries; the reply holds the
        /// server-assigned id.
        /// </summary>
        public IssueDto Create(Issue issue)
        {
            var request = RestGateway.GetRequest("items", Method.POST);
            request.AddBody(issue);
            return GetResponse<IssueDto>(request);
        }

        /// <summary>
        /// Sends the whole issue; the server finds it by the id in the body.
        /// </summary>
        public IssueDto Update(Issue issue)
        {
            var request = RestGateway.GetRequest("items", Method.PUT);
            request.AddBody(issue);
            return GetResponse<IssueDto>(request);
        }

        /// <summary>
        /// The issues matching the filter. The filter goes in a POST body because its custom field
        /// criteria do not fit in a query string.
        /// </summary>
        public List<IssueDto> GetFilteredItems(IssuesFilter filter)
        {
            var request = RestGateway.GetRequest("items/filtered", Method.POST);
            request.AddBody(filter);
            return GetResponse<List<IssueDto>>(request);
        }

        /// <summary>
        /// Writes one custom field value of an existing issue, which the value's IssueId names,
        /// without sending the rest of the issue.
        /// </summary>
        public CustomFieldDataDto CustomFieldDataUpdate(CustomFieldData data)
        {
            var request = RestGateway.GetRequest("items/{id}/customfield/data", Method.PUT);
            request.AddUrlSegment("id", data.IssueId.ToString());
            request.AddBody(data);
            return GetResponse<CustomFieldDataDto>(request);
        }
    }
}
