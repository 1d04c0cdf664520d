using System.Linq;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    public class MetaTests : GeminiServerTestBase
    {
        [Fact]
        public void PrioritiesAndSeveritiesComeFromTheTemplateAsked()
        {
            var meta = ConnectAsAdmin().Meta;

            Assert.Equal(new[] { "Normal", "Urgent" }, meta.GetPrioritiesForTemplate(2).Select(p => p.Entity.Label));
            Assert.Equal(new[] { "Trivial", "Minor", "Major" }, meta.GetSeveritiesForTemplate(1).Select(s => s.Entity.Label));
        }

        [Fact]
        public void StatusesAndResolutionsTellClosedAndResolved()
        {
            var meta = ConnectAsAdmin().Meta;

            var finalStatuses = meta.GetIssuesStatuses().Where(s => s.Entity.IsFinal).Select(s => s.Entity.Label);
            var resolved = meta.GetIssueResolutions().Where(r => r.Entity.IsResolved).Select(r => r.Label);

            Assert.Equal(new[] { "Closed", "Done" }, finalStatuses);
            Assert.Equal(new[] { "Fixed", "Won't Fix", "Answered" }, resolved);
        }
    }
}
