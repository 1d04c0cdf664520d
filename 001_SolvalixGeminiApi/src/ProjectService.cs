using System.Collections.Generic;
using RestSharp;
using Solvalix.Gemini.Commons.Dto;

namespace Solvalix.Gemini.Api
{
    /// <summary>
    /// Client for projects and their components and versions.
    /// </summary>
    public class ProjectService : BaseService
    {
        /// <summary>
        /// Sends every request through the shared gateway.
        /// </summary>
        public ProjectService(RestGateway gateway) : base(gateway) { }

        /// <summary>
        /// Every project, archived ones included.
        /// </summary>
        public List<ProjectDto> GetProjects()
        {
            var request = RestGateway.GetRequest("projects", Method.GET);
            return GetResponse<List<ProjectDto>>(request);
        }

        /// <summary>
        /// Reads one project; an unknown id comes back as a RestException.
        /// </summary>
        public ProjectDto GetProject(int id)
        {
            var request = RestGateway.GetRequest("projects/{id}", Method.GET);
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<ProjectDto>(request);
        }

        /// <summary>
        /// The components of one project.
        /// </summary>
        public List<ComponentDto> GetComponents(int projectId)
        {
            var request = RestGateway.GetRequest("projects/{id}/components", Method.GET);
            request.AddUrlSegment("id", projectId.ToString());
            return GetResponse<List<ComponentDto>>(request);
        }

        /// <summary>
        /// The versions of one project, archived ones included.
        /// </summary>
        public List<VersionDto> GetVersions(int projectId)
        {
            var request = RestGateway.GetRequest("projects/{id}/versions", Method.GET);
            request.AddUrlSegment("id", projectId.ToString());
            return GetResponse<List<VersionDto>>(request);
        }
    }
}
