using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Web;
using Xunit;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// The live log viewer in a page of a web application whose session the agent records.
    /// </summary>
    public class LiveLogViewerTests
    {
        private static void InLoggingWebApplication(Action<LiveLogPage> test)
        {
            // The domain is set up as an ASP.NET host sets up an application's domain, so pages can run in it.
            AppDomain domain = AppDomain.CreateDomain(AgentProgram.Product + ".LiveLog" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            string root = AppDomain.CurrentDomain.BaseDirectory;
            domain.SetData(".appDomain", "*");
            domain.SetData(".appPath", root.EndsWith("/") ? root : root + "/");
            domain.SetData(".appVPath", "/");
            domain.SetData(".hostingVirtualPath", "/");
            domain.SetData(".hostingInstallDir", Path.GetDirectoryName(typeof(object).Assembly.Location));
            try
            {
                LiveLogPage page = (LiveLogPage)domain.CreateInstanceAndUnwrap(typeof(LiveLogPage).Assembly.FullName, typeof(LiveLogPage).FullName);
                page.Log();
                test(page);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void PageShowsTheSessionsNewestMessagesAtTheChosenSeverityFirst()
        {
            InLoggingWebApplication(page =>
            {
                string html = page.Render(LogMessageSeverity.Warning, 20);

                Assert.True(html.IndexOf("Upload failed<br />Attempt 3") < html.IndexOf("Disk nearly full"));
                Assert.DoesNotContain("Upload started", html);
                Assert.DoesNotContain("Checking disk", html);
                Assert.DoesNotContain("No Log Messages", html);

                // The page links the viewer's stylesheet, which the application serves from the viewer's assembly.
                Match link = Regex.Match(html, "<link href=\"(WebResource.axd[^\"]+)\" rel=\"stylesheet\"");
                Assert.Equal("200 text/css", page.Get(HttpUtility.HtmlDecode(link.Groups[1].Value)));
            });
        }

        [Fact]
        public void FilterKeepsOnlyTheNewestMatchesAndSaysWhenNoneMatch()
        {
            InLoggingWebApplication(page =>
            {
                // With a filter only the newest matches are kept, so the grid needs no pages.
                string html = page.Render(LogMessageSeverity.Warning, 1);
                Assert.Contains("Upload failed", html);
                Assert.DoesNotContain("Disk nearly full", html);
                Assert.DoesNotContain("Page$", html);

                html = page.Render(LogMessageSeverity.Critical, 20);
                Assert.Contains("No Log Messages", html);
                Assert.DoesNotContain("Upload failed", html);

                // Verbose keeps every message and the grid pages through them, newest first.
                html = page.Render(LogMessageSeverity.Verbose, 1);
                Assert.Contains("Upload failed", html);
                Assert.Contains("Page$Last", html);
            });
        }
    }

    /// <summary>
    /// A web application's program that logs through the agent and shows its live log in a page.
    /// </summary>
    public sealed class LiveLogPage : MarshalByRefObject
    {
        /// <summary>
        /// Logs a message at each severity from verbose to error, in that order.
        /// </summary>
        public void Log()
        {
            Monitor.Log.Write(LogMessageSeverity.Verbose, "Hub Tests", "Checking disk");
            Monitor.Log.Write(LogMessageSeverity.Information, "Hub Tests", "Upload started");
            Monitor.Log.Write(LogMessageSeverity.Warning, "Hub Tests", "Disk nearly full");
            Monitor.Log.Write(LogMessageSeverity.Error, "Hub Tests", "Upload failed", "Attempt {0}", 3);
        }

        /// <summary>
        /// Runs a request for a page holding a viewer set as given, and returns the page's HTML.
        /// </summary>
        public string Render(LogMessageSeverity minSeverity, int maxMessages)
        {
            Page page = new Page();
            HtmlForm form = new HtmlForm();
            page.Controls.Add(new HtmlHead());
            page.Controls.Add(form);
            form.Controls.Add(new LiveLogViewer { MinSeverity = minSeverity, MaxMessagesDisplayed = maxMessages });

            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("Live.aspx", "http://localhost/Live.aspx", string.Empty), new HttpResponse(output));
            HttpContext.Current = context;
            try
            {
                page.ProcessRequest(context);
            }
            catch (HttpException exception)
            {
                // The page's exception cannot cross to the test's domain, so its text is carried instead.
                throw new InvalidOperationException(exception.ToString());
            }
            finally
            {
                HttpContext.Current = null;
            }

            return output.ToString();
        }

        /// <summary>
        /// Runs a request for a web resource of the application and returns the status and content type of the answer.
        /// </summary>
        public string Get(string url)
        {
            StringWriter output = new StringWriter();
            int query = url.IndexOf('?');
            HttpContext context = new HttpContext(new HttpRequest(url.Substring(0, query), "http://localhost/" + url, url.Substring(query + 1)), new HttpResponse(output));
            ((IHttpHandler)new System.Web.Handlers.AssemblyResourceLoader()).ProcessRequest(context);
            return context.Response.StatusCode + " " + context.Response.ContentType;
        }
    }
}
