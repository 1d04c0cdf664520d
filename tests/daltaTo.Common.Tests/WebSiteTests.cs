/*
 * Tests that an ASP.NET site built on the fly picks up behaviour from the assemblies in its bin
 * folder, and that a redirect helper builds an absolute URL from a remote request. The site test
 * writes a web.config and copies the DLLs from the test run into a temporary folder. It then hosts
 * that folder in a separate application domain through SiteHost. Each request is driven by a
 * worker request that records the status, cookie and body, and signals when the request ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using daltaTo.Common.ExceptionHandling;
using daltaTo.Common.Logging;
using daltaTo.Common.Web.Boot;
using daltaTo.Common.Web.Mvc.Filters;
using Ninject;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class WebSiteTests
    {
        /// <summary>
        /// Maps two paths to the nested handler types, where the '+' is the CLR notation for a
        /// nested class; customErrors is off so errors reach the response as plain statuses.
        /// </summary>
        private const string WebConfig = @"<?xml version=""1.0""?>
<configuration>
  <system.web>
    <customErrors mode=""Off"" />
    <httpHandlers>
      <add verb=""*"" path=""context.axd"" type=""daltaTo.Common.Tests.WebSiteTests+ContextPage, daltaTo.Common.Tests"" />
      <add verb=""*"" path=""fail.axd"" type=""daltaTo.Common.Tests.WebSiteTests+FailingPage, daltaTo.Common.Tests"" />
    </httpHandlers>
  </system.web>
</configuration>";

        [Fact]
        public void TheLibraryJoinsItsModulesToASiteThatHasItInItsBinFolder()
        {
            // A dashless GUID gives every run its own folder.
            var site = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            File.WriteAllText(Path.Combine(site, "web.config"), WebConfig);
            // The hosted domain loads types from bin, so the test assembly and its dependencies
            // must be copied there for the handlers and SiteBootstrapper to resolve.
            foreach (var assembly in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                File.Copy(assembly, Path.Combine(site, "bin", Path.GetFileName(assembly)));
            }

            try
            {
                // Starts an application domain rooted at "/" over the folder and returns a proxy
                // to a SiteHost living inside it.
                var host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", site);

                // The log context module gives the request a context and hands it back in a cookie.
                var context = host.Get("context.axd", "");
                Assert.Equal(200, context.Status);
                // The cookie must begin with Context= followed by exactly the ID the handler wrote
                // and a semicolon, tying the cookie to LogContext.Current.
                Assert.StartsWith("Context=" + context.Body + ";", context.Cookie);

                // The error module applies the site's policies: an ignored exception is cleared.
                Assert.Equal(200, host.Get("fail.axd", "ignored").Status);
                // An empty query makes FailingPage throw InvalidOperationException, which the site
                // answers with 500.
                Assert.Equal(500, host.Get("fail.axd", "").Status);
            }
            finally
            {
                // Runs in finally so the copied site is removed even when an assertion fails.
                Directory.Delete(site, true);
            }
        }

        [Fact]
        public void ARemoteRequestWithoutAHostHeaderIsRedirectedOnItsOwnHost()
        {
            // IsLocal is false and Headers is empty, so there is no Host header; the expected URL
            // keeps hub.example from the request URL.
            var request = new RemoteRequest(new Uri("http://hub.example/Account"));

            var result = (RedirectResult)RedirectHelper.RedirectToUrl(request, "Account/LogOn?ReturnUrl=home", "https");

            Assert.Equal("https://hub.example/Account/LogOn?ReturnUrl=home", result.Url);
        }

        /// <summary>
        /// Overrides only IsLocal, Headers and Url; every other member keeps HttpRequestBase's
        /// behaviour.
        /// </summary>
        private class RemoteRequest : HttpRequestBase
        {
            private readonly Uri m_Url;
            private readonly NameValueCollection m_Headers = new NameValueCollection();

            public RemoteRequest(Uri url)
            {
                m_Url = url;
            }

            public override bool IsLocal
            {
                get { return false; }
            }

            public override NameValueCollection Headers
            {
                get { return m_Headers; }
            }

            public override Uri Url
            {
                get { return m_Url; }
            }
        }

        /// <summary>The site's bootstrapper, which the bootstrapper module finds in the bin folder.</summary>
        public class SiteBootstrapper : WebBootstrapper
        {
            /// <summary>
            /// Registers a NotSupportedException policy ahead of the base policies; the test
            /// expects this exception, thrown for the query "ignored", to end in a 200.
            /// </summary>
            protected override void RegisterExceptionPolicies(IKernel kernel)
            {
                kernel.Bind<ExceptionHandlerPolicy>().ToConstant(new ExceptionHandlerPolicy(typeof(NotSupportedException), true));
                base.RegisterExceptionPolicies(kernel);
            }
        }

        public class ContextPage : IHttpHandler
        {
            public bool IsReusable
            {
                get { return false; }
            }

            public void ProcessRequest(HttpContext context)
            {
                // The ID is the whole body, so the test can compare it with the cookie.
                context.Response.Write(LogContext.Current.Id);
            }
        }

        public class FailingPage : IHttpHandler
        {
            public bool IsReusable
            {
                get { return false; }
            }

            public void ProcessRequest(HttpContext context)
            {
                // Only the exact query "ignored" takes this branch; any other query throws
                // InvalidOperationException.
                if (context.Request.QueryString.ToString() == "ignored")
                {
                    throw new NotSupportedException();
                }

                throw new InvalidOperationException();
            }
        }

        /// <summary>Runs requests inside the site's application domain.</summary>
        public class SiteHost : MarshalByRefObject
        {
            public Response Get(string page, string query)
            {
                var request = new Request(page, query);
                // Get waits on Done, which EndOfRequest sets, for at most 30 seconds; on timeout
                // it returns Response as it stands, and Status may still be 0.
                HttpRuntime.ProcessRequest(request);
                request.Done.WaitOne(TimeSpan.FromSeconds(30));
                return request.Response;
            }

            /// <summary>
            /// Null gives the remoting proxy an unlimited lease, so the host stays reachable across
            /// the test's calls.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                return null;
            }
        }

        /// <summary>
        /// Serializable so it is copied back across the domain boundary by value.
        /// </summary>
        [Serializable]
        public class Response
        {
            public int Status;
            public string Cookie;
            public string Body;
        }

        private class Request : SimpleWorkerRequest
        {
            private readonly StringWriter m_Body;

            public Request(string page, string query)
                : this(page, query, new StringWriter())
            {
            }

            /// <summary>
            /// The same StringWriter goes to the base as output and into m_Body, so the body
            /// written by a handler can be read back.
            /// </summary>
            private Request(string page, string query, StringWriter body)
                : base(page, query, body)
            {
                m_Body = body;
                Response = new Response();
                Done = new ManualResetEvent(false);
            }

            public Response Response { get; private set; }

            public ManualResetEvent Done { get; private set; }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                Response.Status = statusCode;
            }

            /// <summary>
            /// Set-Cookie may come by name here or by index below, so both paths record it; a later
            /// cookie replaces an earlier one.
            /// </summary>
            public override void SendUnknownResponseHeader(string name, string value)
            {
                if (name == "Set-Cookie")
                {
                    Response.Cookie = value;
                }
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                if (index == HeaderSetCookie)
                {
                    Response.Cookie = value;
                }
            }

            public override void EndOfRequest()
            {
                Response.Body = m_Body.ToString();
                // Set after Body is stored, so Get never returns a response without its body.
                Done.Set();
            }
        }
    }
}
