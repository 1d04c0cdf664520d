/*
 * Wraps the server's admin endpoints. Each method builds a request through the shared gateway and
 * attaches a body for PUT calls. It then hands the request to the inherited GetResponse, which
 * sends it, throws on an error status and deserializes the reply in the gateway's accept format.
 * The methods keep no state of their own, so they can be called in any order.
 */
using System.Collections.Generic;
using Solvalix.Gemini.Commons;
using RestSharp;
using Solvalix.Gemini.Commons.Entity;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.System;

namespace Solvalix.Gemini.Api
{
    public class AdminService : BaseService
    {
        public AdminService(RestGateway gateway) : base(gateway) { }

        public GeminiConfiguration GetConfiguration()
        {
            var request = RestGateway.GetRequest("admin/configuration", Method.GET);
            return GetResponse<GeminiConfiguration>(request);
        }

        public string GeminiUrl
        {
            get
            {                
                return RestGateway.Client.BaseUrl.ToString().Replace("/api","");
            }
        }

        public List<SchedulerProcess> GetSchedulerProcesses()
        {
            var request = RestGateway.GetRequest("admin/scheduler", Method.GET);
            return GetResponse<List<SchedulerProcess>>(request);
        }

        public SchedulerSettings UpdateSchedulerSettings(SchedulerSettings settings) {
            var request = RestGateway.GetRequest("admin/scheduler/settings", Method.PUT);
            request.AddBody(settings);
            return GetResponse<SchedulerSettings>(request);
        }

        public List<NavigationCard> GetPendingCardAlerts()
        {
            var request = RestGateway.GetRequest("admin/alerts/pending", Method.GET);
            return GetResponse<List<NavigationCard>>(request);
        }

        public NavigationCard UpdateAppNavCard(NavigationCard card) {
            // As with the scheduler settings call, the caller gets the card as deserialized from
            // the server's reply, not the object passed in.
            var request = RestGateway.GetRequest("admin/appnav/update", Method.PUT);
            request.AddBody(card);
            return GetResponse<NavigationCard>(request);
        }

        public List<PermissionSetDto> GetPermissionSets()
        {
            var request = RestGateway.GetRequest("admin/permissionsets", Method.GET);
            return GetResponse<List<PermissionSetDto>>(request);
        }

        public List<AlertTemplate> GetAlertTemplates()
        {
            var request = RestGateway.GetRequest("admin/alerts/templates", Method.GET);
            return GetResponse<List<AlertTemplate>>(request);
        }
    }
}
