/*
 * Common base for the API service classes. It holds the gateway that the services share and sends
 * every request through GetResponse, which turns non-success statuses into exceptions. Successful
 * bodies are deserialized as JSON or XML, depending on the gateway's accept format. It also caches
 * the calling user, looked up by UserName, which must be set before WhoAmI is first called because
 * the lookup encodes it into the request path.
 */
using System;
using System.Xml.Serialization;
using Solvalix.Foundation.Commons.Extensions;
using RestSharp;
using System.Web;
using Solvalix.Gemini.Commons.Dto;
using System.IO;
using System.Net;

namespace Solvalix.Gemini.Api
{
    public abstract class BaseService
    {
        /// <summary>
        /// Flags set on this gateway by one service, such as the method override flag, are seen by
        /// every service holding the same gateway object.
        /// </summary>
        protected RestGateway RestGateway;
        /// <summary>
        /// Filled by the first WhoAmI call and never cleared, so changing UserName afterwards does
        /// not change what WhoAmI returns.
        /// </summary>
        UserDto currentUser;
        public string UserName { get; set; }

        protected BaseService(RestGateway restGateway)
        {
            RestGateway = restGateway;
        }

        private BaseService()
        {
        }

        /// <summary>
        /// Returns default(T) for a null or empty string, and also when XmlSerializer rejects the
        /// text with InvalidOperationException, so a malformed XML body reaches the caller as null
        /// or zero instead of an error.
        /// </summary>
        protected T ConvertXMLToObject<T>(string xml)
        {
            T result = default(T);

            if (!string.IsNullOrEmpty(xml))
            {
                using (TextReader reader = new StringReader(xml))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));

                    try
                    {
                        result = (T)serializer.Deserialize(reader);
                        return result;
                    }
                    catch (InvalidOperationException)
                    {
                        return result;
                    }
                }
            }
            return result;
        }

        public T GetResponse<T>(IRestRequest request)
        {
            var response = RestGateway.Client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.NoContent)
            {
                // A 405 on DELETE or PUT turns on method override once on the shared gateway and
                // retries the request tunnelled through POST. The flag check stops the retry from
                // recursing again, and the flag stays set for later calls from every service on this gateway.
                if (request.Method == Method.DELETE || request.Method == Method.PUT)
                    if (response.StatusCode == HttpStatusCode.MethodNotAllowed && !RestGateway.HttpMethodOverride)
                    {
                        RestGateway.HttpMethodOverride = true;
                        request.AddHeader("X-HTTP-Method-Override", request.Method.ToString());
                        request.Method = Method.POST;
                        return GetResponse<T>(request);
                    }

                // With a body, a 500 is read as a JSON-serialized Exception and any other status
                // wraps the raw body text; with no body, a plain Exception naming the status is
                // thrown.
                if (response.Content.HasValue())
                {
                    if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        throw new RestException(response.Content.FromJson<Exception>(), response.StatusCode);
                    }
                    else
                    {
                        throw new RestException(new Exception(response.Content), response.StatusCode);
                    }
                }
                throw new Exception("Unknown error, status code: " + response.StatusCode);
            }

            // DELETE responses are never parsed, so callers of a delete get default(T) whatever
            // the server sent.
            if (request.Method == Method.DELETE)
                return default(T);

            switch (RestGateway.AcceptType)
            {
                case Gemini.Api.Format.Json:
                    return response.Content.FromJson<T>();
                case Gemini.Api.Format.Xml:
                    return ConvertXMLToObject<T>(response.Content);
                default:
                    throw new ArgumentException("Unsupported content type");
            }
        }

        /// <summary>
        /// Returns the current user for this API exchange
        /// </summary>
        public UserDto WhoAmI()
        {
            if (currentUser == null)
            {
                var request = RestGateway.GetRequest("users/username/{username}", Method.GET);
                request.AddUrlSegment("username", EncodeString(this.UserName));

                currentUser = GetResponse<UserDto>(request);
                return currentUser;
            }
            else
                return currentUser;
        }

        protected string EncodeString(string s)
        {
            // Backslashes become "!" before URL path encoding, so "a\b c" is sent as "a!b%20c"; a
            // null string throws when Replace is called.
            return HttpUtility.UrlPathEncode(s.Replace("\\", "!"));
        }
    }
}
