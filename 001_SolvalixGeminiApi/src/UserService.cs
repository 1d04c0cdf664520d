using System.Collections.Generic;
using RestSharp;
using Solvalix.Gemini.Commons.Dto;

namespace Solvalix.Gemini.Api
{
    /// <summary>
    /// Client for user accounts. WhoAmI comes from BaseService and needs UserName set.
    /// </summary>
    public class UserService : BaseService
    {
        /// <summary>
        /// Sends every request through the shared gateway.
        /// </summary>
        public UserService(RestGateway gateway) : base(gateway) { }

        /// <summary>
        /// Every user account on the server.
        /// </summary>
        public List<UserDto> GetUsers()
        {
            var request = RestGateway.GetRequest("users", Method.GET);
            return GetResponse<List<UserDto>>(request);
        }
    }
}
