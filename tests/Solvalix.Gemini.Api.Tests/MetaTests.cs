/*
 * Reads the priority, severity, status and resolution lists. Each template-scoped list must be
 * non-empty and hold only template 2 entries. The status and resolution lists must each include a
 * final or a resolved entry.
 */
using System.Linq;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    public class MetaTests : GeminiServerTestBase
    {
        [Fact]
        public void MetadataListsAreReadForTheTemplateAskedWithTheirFlags()
        {
            var meta = ConnectAsAdmin().Meta;

            Assert.Equal(2, meta.GetPrioritiesForTemplate(2).Select(p => p.Entity.TemplateId).Distinct().Single());
            Assert.Equal(2, meta.GetSeveritiesForTemplate(2).Select(s => s.Entity.TemplateId).Distinct().Single());
            Assert.Contains(meta.GetIssuesStatuses(), s => s.Entity.IsFinal);
            Assert.Contains(meta.GetIssueResolutions(), r => r.IsResolved);
        }
    }
}
