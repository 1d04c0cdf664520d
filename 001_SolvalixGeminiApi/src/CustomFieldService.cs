/*
 * Wraps the custom field endpoints: reads return CustomFieldDto, while create and update send a
 * CustomField entity and get a CustomFieldDto back, all through the inherited GetResponse.
 */
using System.Collections.Generic;
using Solvalix.Gemini.Commons;
using RestSharp;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Api
{
    public class CustomFieldService : BaseService
    {
        public CustomFieldService(RestGateway gateway) : base(gateway) { }

        public List<CustomFieldDto> Get()
        {
            var request = RestGateway.GetRequest("customfields", Method.GET);
            return GetResponse<List<CustomFieldDto>>(request);
        }

        public CustomFieldDto Get(int id)
        {
            var request = RestGateway.GetRequest("customfields/{id}", Method.GET);
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<CustomFieldDto>(request);
        }

        public CustomFieldDto Create(CustomField CustomField)
        {
            // Create and update post to "customfields/" with the field in the body; only get-by-id
            // and delete put the id in the path, e.g. customfields/12.
            var request = RestGateway.GetRequest("customfields/", Method.POST);
            request.AddBody(CustomField);
            return GetResponse<CustomFieldDto>(request);
        }

        public CustomFieldDto Update(CustomField CustomField)
        {
            var request = RestGateway.GetRequest("customfields/", Method.PUT);
            request.AddBody(CustomField);
            return GetResponse<CustomFieldDto>(request);
        }

        public void Delete(int id)
        {
            var request = RestGateway.GetRequest("customfields/{id}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            // The DTO type argument matters only if the call fails, since GetResponse returns
            // default for DELETE without reading the body.
            GetResponse<CustomFieldDto>(request);
        }
    }
}
