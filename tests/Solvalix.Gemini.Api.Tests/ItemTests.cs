/*
 * Exercises issue items through an admin connection whose constructor first creates two custom
 * fields, a fingerprint and an error count, on template 1. Each test builds issues with
 * CreateIssue, which sets both values, then updates, filters or reads them. A fresh server per
 * test keeps issues and field ids apart.
 */
using System.Linq;
using System.Net;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Entity;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    public class ItemTests : GeminiServerTestBase
    {
        private readonly ServiceManager m_Manager;
        private readonly int m_FingerprintId;
        private readonly int m_CountId;

        public ItemTests()
        {
            m_Manager = ConnectAsAdmin();
            // The ids are kept because CreateIssue and the filter address custom field values by
            // field id, not by name.
            m_FingerprintId = m_Manager.CustomFields.Create(new CustomField { Name = "Fingerprint", Type = "R", TemplateId = 1 }).Entity.Id;
            m_CountId = m_Manager.CustomFields.Create(new CustomField { Name = "Error Count", Type = "T", TemplateId = 1 }).Entity.Id;
        }

        [Fact]
        public void UpdatesChangeTheWholeItemOrOneCustomFieldValue()
        {
            var issue = CreateIssue("Crash", "abc");
            issue.Entity.Title = "Crash on start";
            issue.Entity.ResolutionId = 2;
            m_Manager.Item.Update(issue.Entity);

            // The value is found by field name on the returned item, and only this one value is
            // sent. The read below checks that the fingerprint is still "abc", so the single-value
            // update leaves other values alone.
            var count = issue.CustomFields["Error Count"].Entity;
            count.Data = "5";
            m_Manager.Item.CustomFieldDataUpdate(new CustomFieldData(count));

            var read = m_Manager.Item.Get(issue.Id);
            Assert.Equal("Crash on start", read.Entity.Title);
            Assert.Equal(2, read.Entity.ResolutionId);
            Assert.Equal("5", read.CustomFields["Error Count"].Entity.Data);
            Assert.Equal("abc", read.CustomFields["Fingerprint"].Entity.Data);
        }

        [Fact]
        public void FilteredItemsMatchProjectAndCustomFieldValue()
        {
            var wanted = CreateIssue("One", "abc");
            CreateIssue("Other fingerprint", "xyz");

            var filter = IssuesFilter.CreateProjectFilter(1, 1);
            // Both issues are in project 1, so only the fingerprint pair tells them apart and only
            // the "abc" issue may come back.
            filter.CustomFields.Add(new Pair<int, string>(m_FingerprintId, "abc"));

            Assert.Equal(new[] { wanted.Id }, m_Manager.Item.GetFilteredItems(filter).Select(i => i.Id));
        }

        [Fact]
        public void AnUnknownItemGivesRestExceptionWithNotFound()
        {
            // The test expects no item with id 404, and the failure to surface as RestException
            // carrying the HTTP status and the server's message.
            var error = Assert.Throws<RestException>(() => m_Manager.Item.Get(404));

            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
            Assert.Contains("No item with id 404", error.Message);
        }

        /// <summary>
        /// Creates an issue in project APP with a fingerprint and an error count of 1.
        /// </summary>
        private IssueDto CreateIssue(string title, string fingerprint)
        {
            var dto = new IssueDto();
            dto.Entity.Title = title;
            dto.Entity.ProjectId = 1;
            dto.CustomFields.Add(new CustomFieldDataDto { Entity = new CustomFieldData { Id = m_FingerprintId, Data = fingerprint } });
            dto.CustomFields.Add(new CustomFieldDataDto { Entity = new CustomFieldData { Id = m_CountId, Data = "1" } });
            return m_Manager.Item.Create(dto.Entity);
        }
    }
}
