/*
 * Builds RestSharp requests with the headers and body format the client is set up for, and can
 * tunnel PUT and DELETE through POST. Callers set the public properties first, then call
 * GetRequest once per call. Every setting is read when a request is built, so a change affects
 * only requests built after it.
 */
using System;
using Solvalix.Gemini.Api;
using Solvalix.Gemini.Commons;
using RestSharp;
using RestSharp.Serializers;

namespace Solvalix.Gemini.Api
{
    public class RestGateway
    {
        public RestClient Client { get; set; }
        public Solvalix.Gemini.Api.Format AcceptType { get; set; }
        public Solvalix.Gemini.Api.Format ContentType { get; set; }
        public bool HttpMethodOverride { get; set; }

        /// <summary>
        /// Both formats default to JSON; HttpMethodOverride stays false and Client stays null until
        /// they are set.
        /// </summary>
        public RestGateway()
        {
            AcceptType = Solvalix.Gemini.Api.Format.Json;
            ContentType = Solvalix.Gemini.Api.Format.Json;
        }

        public RestRequest GetRequest(string endpoint, Method method)
        {
            RestRequest request = new RestRequest(endpoint, method);

            // Under JSON the JsonDotNetSerializer is also assigned; a Format value that matches
            // neither case adds no Accept header.
            switch (AcceptType)
            {
                case Solvalix.Gemini.Api.Format.Xml:
                    request.AddHeader("Accept", "application/xml");
                    break;
                case Solvalix.Gemini.Api.Format.Json:
                    request.AddHeader("Accept", "application/json");
                    request.JsonSerializer = new JsonDotNetSerializer();
                    break;
            }

            switch (ContentType)
            {
                case Solvalix.Gemini.Api.Format.Xml:
                    request.RequestFormat = DataFormat.Xml;
                    request.AddHeader("Content-Type", "application/xml; charset=utf-8");
                    break;
                case Solvalix.Gemini.Api.Format.Json:
                    request.RequestFormat = DataFormat.Json;
                    request.AddHeader("Content-Type", "application/json; charset=utf-8");
                    break;
            }
            // Only PUT and DELETE are rewritten: the verb becomes POST and the header carries the
            // original name, for example "PUT". GET and POST pass through unchanged.
            if (HttpMethodOverride)
            {
                switch (method)
                {
                    case Method.PUT:
                        request.Method = Method.POST;
                        request.AddHeader("X-HTTP-Method-Override", Method.PUT.ToString());
                        break;
                    case Method.DELETE:
                        request.Method = Method.POST;
                        request.AddHeader("X-HTTP-Method-Override", Method.DELETE.ToString());
                        break;

                }
            }
            return request;
        }
    }
}
