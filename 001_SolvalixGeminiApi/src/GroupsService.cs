/*
 * Manages security groups over the API in three sets: project groups with their memberships,
 * Active Directory groups, and AD group mappings. Each method builds a request through the shared
 * gateway and passes it to the inherited GetResponse. Create and update send the entity as the
 * body, while reads and deletes identify a record by an id path segment. Memberships change
 * through join and leave paths that carry the group and user ids, with an optional project id
 * segment.
 */
using System.Collections.Generic;
using Solvalix.Gemini.Commons;
using RestSharp;
using Solvalix.Gemini.Commons.Entity.Security;

namespace Solvalix.Gemini.Api
{
    public class GroupsService : BaseService
    {
        public GroupsService(RestGateway gateway) : base(gateway) { }

        // Project groups
        public List<ProjectGroup> GetProjectGroups()
        {
            var request = RestGateway.GetRequest("groups", Method.GET);
            return GetResponse<List<ProjectGroup>>(request);
        }

        public ProjectGroup GetProjectGroup(int id)
        {
            var request = RestGateway.GetRequest("groups/{id}", Method.GET);
            // The id fills the {id} segment, so id 5 requests groups/5; every by-id call in this
            // class uses the same substitution.
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<ProjectGroup>(request);
        }

        public ProjectGroup CreateProjectGroup(ProjectGroup entity)
        {
            var request = RestGateway.GetRequest("groups", Method.POST);
            request.AddBody(entity);
            return GetResponse<ProjectGroup>(request);
        }

        public ProjectGroup UpdateProjectGroup(ProjectGroup entity)
        {
            var request = RestGateway.GetRequest("groups", Method.PUT);
            request.AddBody(entity);
            return GetResponse<ProjectGroup>(request);
        }

        public void DeleteProjectGroup(int id)
        {
            var request = RestGateway.GetRequest("groups/{id}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            // ProjectGroup is passed only as a type argument: GetResponse returns default for
            // DELETE, so nothing is read from the reply.
            GetResponse<ProjectGroup>(request);
        }
        
        public void JoinProjectGroup(int id, int userId)
        {
            // Joining is a POST with no body: group 5 and user 9 give groups/5/join/9, and the
            // returned membership is discarded.
            var request = RestGateway.GetRequest("groups/{id}/join/{userId}", Method.POST);
            request.AddUrlSegment("id", id.ToString());
            request.AddUrlSegment("userId", userId.ToString());
            GetResponse<ProjectGroupMembership>(request);
        }

        public void LeaveProjectGroup(int id, int userId)
        {
            // Leaving mirrors joining on the leave path but uses DELETE, so nothing is parsed from
            // the reply.
            var request = RestGateway.GetRequest("groups/{id}/leave/{userId}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            request.AddUrlSegment("userId", userId.ToString());
            GetResponse<ProjectGroupMembership>(request);
        }

        public void JoinProjectGroup(int id, int userId, int projectId)
        {
            // This overload adds the project id as a fourth segment, e.g. groups/5/join/9/2; the
            // leave overload below does the same.
            var request = RestGateway.GetRequest("groups/{id}/join/{userId}/{projectId}", Method.POST);
            request.AddUrlSegment("id", id.ToString());
            request.AddUrlSegment("userId", userId.ToString());
            request.AddUrlSegment("projectId", projectId.ToString());
            GetResponse<ProjectGroupMembership>(request);
        }

        public void LeaveProjectGroup(int id, int userId, int projectId)
        {
            var request = RestGateway.GetRequest("groups/{id}/leave/{userId}/{projectId}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            request.AddUrlSegment("userId", userId.ToString());
            request.AddUrlSegment("projectId", projectId.ToString());
            GetResponse<ProjectGroupMembership>(request);
        }

        // AD
        public List<ActiveDirectoryGroup> GetActiveDirectoryGroups()
        {
            // The AD methods follow the project group pattern under groups/ad, so a by-id read of
            // 3 requests groups/ad/3.
            var request = RestGateway.GetRequest("groups/ad", Method.GET);
            return GetResponse<List<ActiveDirectoryGroup>>(request);
        }

        public ActiveDirectoryGroup GetActiveDirectoryGroup(int id)
        {
            var request = RestGateway.GetRequest("groups/ad/{id}", Method.GET);
            request.AddUrlSegment("id", id.ToString());
            return GetResponse<ActiveDirectoryGroup>(request);
        }

        public ActiveDirectoryGroup CreateActiveDirectoryGroup(ActiveDirectoryGroup entity)
        {
            var request = RestGateway.GetRequest("groups/ad", Method.POST);
            request.AddBody(entity);
            return GetResponse<ActiveDirectoryGroup>(request);
        }

        public ActiveDirectoryGroup UpdateActiveDirectoryGroup(ActiveDirectoryGroup entity)
        {
            var request = RestGateway.GetRequest("groups/ad", Method.PUT);
            request.AddBody(entity);
            return GetResponse<ActiveDirectoryGroup>(request);
        }

        public void DeleteActiveDirectoryGroup(int id)
        {
            var request = RestGateway.GetRequest("groups/ad/{id}", Method.DELETE);
            request.AddUrlSegment("id", id.ToString());
            GetResponse<ActiveDirectoryGroup>(request);
        }

        // Mapping

        public List<ActiveDirectoryGroupMapping> GetActiveDirectoryGroupMappings()
        {
            // Mappings are listed, created and updated under groups/ad/mapping; create and update
            // send the whole mapping as the body and return the server's version.
            var request = RestGateway.GetRequest("groups/ad/mapping", Method.GET);
            return GetResponse<List<ActiveDirectoryGroupMapping>>(request);
        }

        public ActiveDirectoryGroupMapping CreateActiveDirectoryGroupMapping(ActiveDirectoryGroupMapping entity)
        {
            var request = RestGateway.GetRequest("groups/ad/mapping", Method.POST);
            request.AddBody(entity);
            return GetResponse<ActiveDirectoryGroupMapping>(request);
        }

        public ActiveDirectoryGroupMapping UpdateActiveDirectoryGroupMapping(ActiveDirectoryGroupMapping entity)
        {
            var request = RestGateway.GetRequest("groups/ad/mapping", Method.PUT);
            request.AddBody(entity);
            return GetResponse<ActiveDirectoryGroupMapping>(request);
        }
    }
}
