/*
 * Runs against a server started with PUT and DELETE refused. An item update lands only if the
 * client retries the refused PUT some other way. The title read back proves the change arrived.
 */
using Solvalix.Gemini.Commons.Dto;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    /// <summary>
    /// Against a server that refuses the PUT and DELETE verbs.
    /// </summary>
    public class MethodOverrideTests : GeminiServerTestBase
    {
        public MethodOverrideTests()
            : base(true)
        {
        }

        [Fact]
        public void ARefusedPutIsRetriedThroughMethodOverride()
        {
            var manager = ConnectAsAdmin();
            var issue = new IssueDto();
            issue.Entity.ProjectId = 1;
            issue = manager.Item.Create(issue.Entity);
            issue.Entity.Title = "Tunnelled";

            manager.Item.Update(issue.Entity);

            Assert.Equal("Tunnelled", manager.Item.Get(issue.Id).Entity.Title);
        }
    }
}
