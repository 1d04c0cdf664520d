using RestSharp;
using RestSharp.Authenticators;

namespace Solvalix.Gemini.Api
{
    /// <summary>
    /// One connection to a Gemini server: the services share one gateway, so a switch to method
    /// override made by one of them holds for all.
    /// </summary>
    public class ServiceManager
    {
        private readonly RestGateway m_Gateway;

        /// <summary>
        /// Connects lazily: no request is made until a service is called. The url is the site's
        /// address; the API lives under its "api" path. An API key, when given, takes the
        /// password's place in basic authentication; Windows authentication sends the current
        /// account's credentials instead.
        /// </summary>
        public ServiceManager(string url, string userName, string password, string apiKey, bool windowsAuthentication)
        {
            RestClient client = new RestClient(url.TrimEnd('/') + "/api/");

            if (windowsAuthentication)
            {
                client.Authenticator = new NtlmAuthenticator();
            }
            else
            {
                client.Authenticator = new HttpBasicAuthenticator(userName, string.IsNullOrEmpty(apiKey) ? password : apiKey);
            }

            m_Gateway = new RestGateway();
            m_Gateway.Client = client;

            Item = new ItemService(m_Gateway);
            Projects = new ProjectService(m_Gateway);
            User = new UserService(m_Gateway);
            Meta = new MetaService(m_Gateway);
            CustomFields = new CustomFieldService(m_Gateway);

            // WhoAmI looks the account up by name, so every service is told whose it is.
            Item.UserName = userName;
            Projects.UserName = userName;
            User.UserName = userName;
            Meta.UserName = userName;
            CustomFields.UserName = userName;
        }

        /// <summary>Issues.</summary>
        public ItemService Item { get; private set; }

        /// <summary>Projects, components and versions.</summary>
        public ProjectService Projects { get; private set; }

        /// <summary>User accounts.</summary>
        public UserService User { get; private set; }

        /// <summary>Types, priorities, severities, statuses and resolutions.</summary>
        public MetaService Meta { get; private set; }

        /// <summary>Custom field definitions.</summary>
        public CustomFieldService CustomFields { get; private set; }
    }
}
