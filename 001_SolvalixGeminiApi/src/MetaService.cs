/*
 * Wraps the remote service's metadata routes: issue types, priorities, severities, statuses,
 * resolutions, link types, project templates and licensing. Every method follows the same path. It
 * builds a request through the gateway's GetRequest, which fixes the Accept and Content-Type
 * headers, the body format and any method override. It then fills a URL segment or a body and
 * passes the request to the inherited GetResponse, typed with the expected result. The class
 * declares no fields of its own beyond what it hands to the base constructor, so its methods keep
 * no state between calls and may be called in any order.
 */
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Entity;
using Solvalix.Gemini.Commons.Meta;
using Solvalix.Gemini.Commons.System;
using RestSharp;

namespace Solvalix.Gemini.Api
{
    /// <summary>
    /// Each of type, priority, severity, status and resolution gets the same set: list all, list
    /// for a template, get by id, create, update and delete. Link types, templates and licensing
    /// are read-only here.
    /// </summary>
    public class MetaService : BaseService
    {
        /// <summary>
        /// The gateway's settings (formats, method override) shape every request built below; it
        /// goes straight to BaseService.
        /// </summary>
        public MetaService(RestGateway gateway)
            : base(gateway)
        {
        }

        /// <summary>
        /// A GET on the bare collection route "type" with no parameters; the result is typed as a
        /// list of IssueTypeDto.
        /// </summary>
        public System.Collections.Generic.List<IssueTypeDto> GetIssueTypes()
        {
            RestRequest request = RestGateway.GetRequest("type", Method.GET);
            return GetResponse<System.Collections.Generic.List<IssueTypeDto>>(request);
        }

        public System.Collections.Generic.List<IssueTypeDto> GetIssueTypesForTemplate(int templateId)
        {
            RestRequest request = RestGateway.GetRequest("type/template/{templateid}", Method.GET);
            // AddUrlSegment replaces the {templateid} token, so the name must match the token in
            // the route exactly; templateId 7 gives "type/template/7".
            request.AddUrlSegment("templateid", templateId.ToString());
            return GetResponse<System.Collections.Generic.List<IssueTypeDto>>(request);
        }

        public IssueTypeDto GetIssueType(int id)
        {
            RestRequest request = RestGateway.GetRequest("type/{id}", Method.GET);
            // The {id} token is replaced by the number, so id 42 gives "type/42".
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<IssueTypeDto>(request);
        }

        public IssueTypeDto CreateIssueType(IssueType type)
        {
            RestRequest request = RestGateway.GetRequest("type", Method.POST);
            // AddBody serializes the entity using the RequestFormat that GetRequest has already
            // set, so the gateway's ContentType decides whether it goes out as JSON or XML. The
            // input is the entity type while the result is read back as IssueTypeDto.
            request.AddBody(type);
            return GetResponse<IssueTypeDto>(request);
        }

        public IssueTypeDto UpdateIssueType(IssueType type)
        {
            // PUT goes to the collection route with no id segment, so the item to update is named
            // only by what the serialized body carries. With HttpMethodOverride set on the
            // gateway, this is sent as POST with an X-HTTP-Method-Override header of PUT.
            RestRequest request = RestGateway.GetRequest("type", Method.PUT);
            request.AddBody(type);
            return GetResponse<IssueTypeDto>(request);
        }

        public void DeleteIssueType(int id)
        {
            // With HttpMethodOverride set, this DELETE is sent as POST with the override header
            // carrying DELETE.
            RestRequest request = RestGateway.GetRequest("type/{id}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            // The type argument only lets GetResponse be called; the returned value is discarded.
            GetResponse<IssueTypeDto>(request);
        }

        /// <summary>
        /// The priority methods mirror the issue-type set route for route, with "priority" in place
        /// of "type" and IssuePriorityDto as the result.
        /// </summary>
        public System.Collections.Generic.List<IssuePriorityDto> GetIssuePriorities()
        {
            RestRequest request = RestGateway.GetRequest("priority", Method.GET);
            return GetResponse<System.Collections.Generic.List<IssuePriorityDto>>(request);
        }

        public System.Collections.Generic.List<IssuePriorityDto> GetPrioritiesForTemplate(int templateId)
        {
            RestRequest request = RestGateway.GetRequest("priority/template/{templateid}", Method.GET);
            // templateId 7 gives "priority/template/7".
            request.AddUrlSegment("templateid", templateId.ToString());
            return GetResponse<System.Collections.Generic.List<IssuePriorityDto>>(request);
        }

        public IssuePriorityDto GetIssuePriority(int id)
        {
            RestRequest request = RestGateway.GetRequest("priority/{id}", Method.GET);
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<IssuePriorityDto>(request);
        }

        public IssuePriorityDto CreateIssuePriority(IssuePriority priority)
        {
            RestRequest request = RestGateway.GetRequest("priority", Method.POST);
            request.AddBody(priority);
            return GetResponse<IssuePriorityDto>(request);
        }

        public IssuePriorityDto UpdateIssuePriority(IssuePriority priority)
        {
            RestRequest request = RestGateway.GetRequest("priority", Method.PUT);
            // As with types, there is no id in the route; the body alone identifies the priority.
            request.AddBody(priority);
            return GetResponse<IssuePriorityDto>(request);
        }

        public void DeleteIssuePriority(int id)
        {
            RestRequest request = RestGateway.GetRequest("priority/{id}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            // The IssuePriorityDto result is discarded.
            GetResponse<IssuePriorityDto>(request);
        }

        /// <summary>
        /// The severity methods repeat the same pattern on "severity", returning IssueSeverityDto.
        /// </summary>
        public System.Collections.Generic.List<IssueSeverityDto> GetIssueSeverities()
        {
            RestRequest request = RestGateway.GetRequest("severity", Method.GET);
            return GetResponse<System.Collections.Generic.List<IssueSeverityDto>>(request);
        }

        public System.Collections.Generic.List<IssueSeverityDto> GetSeveritiesForTemplate(int templateId)
        {
            RestRequest request = RestGateway.GetRequest("severity/template/{templateid}", Method.GET);
            request.AddUrlSegment("templateid", templateId.ToString());
            return GetResponse<System.Collections.Generic.List<IssueSeverityDto>>(request);
        }

        public IssueSeverityDto GetIssueSeverity(int id)
        {
            RestRequest request = RestGateway.GetRequest("severity/{id}", Method.GET);
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<IssueSeverityDto>(request);
        }

        public IssueSeverityDto CreateIssueSeverity(IssueSeverity severity)
        {
            RestRequest request = RestGateway.GetRequest("severity", Method.POST);
            request.AddBody(severity);
            return GetResponse<IssueSeverityDto>(request);
        }

        public IssueSeverityDto UpdateIssueSeverity(IssueSeverity severity)
        {
            RestRequest request = RestGateway.GetRequest("severity", Method.PUT);
            // Again no id segment is added; the severity's identity travels in the body.
            request.AddBody(severity);
            return GetResponse<IssueSeverityDto>(request);
        }

        public void DeleteIssueSeverity(int id)
        {
            RestRequest request = RestGateway.GetRequest("severity/{id}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            // The result is discarded; only the call is needed.
            GetResponse<IssueSeverityDto>(request);
        }

        /// <summary>
        /// The status methods repeat the pattern on "status", returning IssueStatusDto.
        /// </summary>
        public System.Collections.Generic.List<IssueStatusDto> GetIssuesStatuses()
        {
            RestRequest request = RestGateway.GetRequest("status", Method.GET);
            return GetResponse<System.Collections.Generic.List<IssueStatusDto>>(request);
        }

        public System.Collections.Generic.List<IssueStatusDto> GetStatusesForTemplate(int templateId)
        {
            RestRequest request = RestGateway.GetRequest("status/template/{templateid}", Method.GET);
            request.AddUrlSegment("templateid", templateId.ToString());
            return GetResponse<System.Collections.Generic.List<IssueStatusDto>>(request);
        }

        public IssueStatusDto GetIssueStatus(int id)
        {
            RestRequest request = RestGateway.GetRequest("status/{id}", Method.GET);
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<IssueStatusDto>(request);
        }

        public IssueStatusDto CreateIssueStatus(IssueStatus status)
        {
            RestRequest request = RestGateway.GetRequest("status", Method.POST);
            request.AddBody(status);
            return GetResponse<IssueStatusDto>(request);
        }

        public IssueStatusDto UpdateIssueStatus(IssueStatus status)
        {
            RestRequest request = RestGateway.GetRequest("status", Method.PUT);
            // As with the other updates, the target status is identified only through the
            // serialized body.
            request.AddBody(status);
            return GetResponse<IssueStatusDto>(request);
        }

        public void DeleteIssueStatus(int id)
        {
            RestRequest request = RestGateway.GetRequest("status/{id}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            // The result is discarded.
            GetResponse<IssueStatusDto>(request);
        }


        /// <summary>
        /// Resolutions use the IssueResolution entity as both request body and result, unlike the
        /// Dto-returning resources above.
        /// </summary>
        public System.Collections.Generic.List<IssueResolution> GetIssueResolutions()
        {
            RestRequest request = RestGateway.GetRequest("resolution", Method.GET);
            return GetResponse<System.Collections.Generic.List<IssueResolution>>(request);
        }

        /// <summary>
        /// Despite the different name, this follows the same template route shape: templateId 5
        /// gives "resolution/template/5".
        /// </summary>
        public System.Collections.Generic.List<IssueResolution> GetByTemplateResolution(int templateId)
        {
            RestRequest request = RestGateway.GetRequest("resolution/template/{templateid}", Method.GET);
            request.AddUrlSegment("templateid", templateId.ToString());
            return GetResponse<System.Collections.Generic.List<IssueResolution>>(request);
        }

        public IssueResolution GetIssueResolution(int id)
        {
            RestRequest request = RestGateway.GetRequest("resolution/{id}", Method.GET);
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<IssueResolution>(request);
        }

        public IssueResolution CreateIssueResolution(IssueResolution resolution)
        {
            RestRequest request = RestGateway.GetRequest("resolution", Method.POST);
            // The same IssueResolution type is sent and read back.
            request.AddBody(resolution);
            return GetResponse<IssueResolution>(request);
        }

        public IssueResolution UpdateIssueResolution(IssueResolution resolution)
        {
            RestRequest request = RestGateway.GetRequest("resolution", Method.PUT);
            request.AddBody(resolution);
            return GetResponse<IssueResolution>(request);
        }

        public void DeleteIssueResolution(int id)
        {
            RestRequest request = RestGateway.GetRequest("resolution/{id}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            // The result is discarded.
            GetResponse<IssueResolution>(request);
        }

        /// <summary>
        /// Link types are read-only here; this overload reads the whole collection.
        /// </summary>
        public System.Collections.Generic.List<IssueLinkType> GetIssueLinkTypes()
        {
            RestRequest request = RestGateway.GetRequest("linktype", Method.GET);
            return GetResponse<System.Collections.Generic.List<IssueLinkType>>(request);
        }

        /// <summary>
        /// This overload differs only by taking a template id: templateId 3 gives
        /// "linktype/template/3".
        /// </summary>
        public System.Collections.Generic.List<IssueLinkType> GetIssueLinkTypes(int templateId)
        {
            RestRequest request = RestGateway.GetRequest("linktype/template/{templateid}", Method.GET);
            request.AddUrlSegment("templateid", templateId.ToString());
            return GetResponse<System.Collections.Generic.List<IssueLinkType>>(request);
        }

        public System.Collections.Generic.List<InstalledProjectTemplate> GetTemplates()
        {
            // Templates come back as InstalledProjectTemplate items from the "template" route.
            RestRequest request = RestGateway.GetRequest("template", Method.GET);
            return GetResponse<System.Collections.Generic.List<InstalledProjectTemplate>>(request);
        }

        public InstalledProjectTemplate GetTemplate(int id)
        {
            RestRequest request = RestGateway.GetRequest("template/{id}", Method.GET);
            // id 9 gives "template/9".
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<InstalledProjectTemplate>(request);
        }

        /// <summary>
        /// A single parameterless GET on "licensing"; the reply is read as one LicenseSummary
        /// object rather than a list.
        /// </summary>
        public LicenseSummary GetLicenses()
        {
            RestRequest request = RestGateway.GetRequest("licensing", Method.GET);
            return GetResponse<LicenseSummary>(request);
        }
    }
}
