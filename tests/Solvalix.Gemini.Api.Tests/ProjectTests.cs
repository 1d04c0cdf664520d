using System.Linq;
using System.Net;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    public class ProjectTests : GeminiServerTestBase
    {
        [Fact]
        public void ProjectsComeWithTheirComponentsAndVersions()
        {
            var projects = ConnectAsAdmin().Projects;

            var all = projects.GetProjects();
            var desk = projects.GetProject(3);
            var versions = projects.GetVersions(1);

            Assert.Equal(new[] { "APP", "OLD", "DESK" }, all.Select(p => p.Entity.Code));
            Assert.True(all[1].Entity.Archived);
            Assert.Equal(2, desk.Entity.TemplateId);
            Assert.Equal(new[] { "Core", "User Interface" }, projects.GetComponents(1).Select(c => c.Entity.Name));
            Assert.Equal(new[] { "1.0", "2.0" }, versions.Select(v => v.Entity.Name));
            Assert.True(versions[0].Entity.Archived);
        }

        [Fact]
        public void AnUnknownProjectGivesRestExceptionWithNotFound()
        {
            var error = Assert.Throws<RestException>(() => ConnectAsAdmin().Projects.GetProject(99));

            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
        }
    }
}
