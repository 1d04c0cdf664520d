/*
 * Takes the first listed project and reads it, its components and its versions by id.
 * Distinct().Single() requires each list to be non-empty and to belong wholly to that project.
 */
using System.Linq;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    public class ProjectTests : GeminiServerTestBase
    {
        [Fact]
        public void AListedProjectAndItsComponentsAndVersionsAreReadByItsId()
        {
            var projects = ConnectAsAdmin().Projects;

            var listed = projects.GetProjects().First().Entity;

            Assert.Equal(listed.Code, projects.GetProject(listed.Id).Entity.Code);
            Assert.Equal(listed.Id, projects.GetComponents(listed.Id).Select(c => c.Entity.ProjectId).Distinct().Single());
            Assert.Equal(listed.Id, projects.GetVersions(listed.Id).Select(v => v.Entity.ProjectId).Distinct().Single());
        }
    }
}
