using System;
using System.Collections.Generic;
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
            m_FingerprintId = m_Manager.CustomFields.Create(new CustomField { Name = "Fingerprint", Type = "R", TemplateId = 1 }).Entity.Id;
            m_CountId = m_Manager.CustomFields.Create(new CustomField { Name = "Error Count", Type = "T", TemplateId = 1 }).Entity.Id;
        }

        [Fact]
        public void ACreatedItemKeepsItsCustomFieldData()
        {
            var created = CreateIssue("Null reference in Core", "abc", statusId: 1, resolutionId: 1);

            var read = m_Manager.Item.Get(created.Id);

            Assert.Equal("APP-" + created.Id, read.IssueKey);
            Assert.Equal("High", read.Priority);
            Assert.Equal("Core", read.Components);
            Assert.Equal(new List<int> { 2 }, read.Entity.GetAffectedVersions());
            Assert.Equal("abc", read.CustomFields["fingerprint"].Entity.Data);
            Assert.Equal("1", read.CustomFields["Error Count"].Entity.Data);
            Assert.Null(read.CustomFields["Session Ids"]);
        }

        [Fact]
        public void UpdatesChangeTheWholeItemOrOneCustomFieldValue()
        {
            var issue = CreateIssue("Crash", "abc", statusId: 1, resolutionId: 1);
            issue.Entity.Title = "Crash on start";
            issue.Entity.ResolutionId = 2;
            m_Manager.Item.Update(issue.Entity);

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
            var wanted = CreateIssue("One", "abc", statusId: 1, resolutionId: 1);
            CreateIssue("Other fingerprint", "xyz", statusId: 1, resolutionId: 1);

            var filter = IssuesFilter.CreateProjectFilter(1, 1);
            filter.CustomFields.Add(new Pair<int, string>(m_FingerprintId, "abc"));

            Assert.Equal(new[] { wanted.Id }, m_Manager.Item.GetFilteredItems(filter).Select(i => i.Id));
            Assert.Empty(m_Manager.Item.GetFilteredItems(IssuesFilter.CreateProjectFilter(1, 3)));
        }

        [Fact]
        public void FilteredItemsHonourClosedStatusResolutionAndRevisedCriteria()
        {
            var open = CreateIssue("Open", "a", statusId: 1, resolutionId: 1);
            var closed = CreateIssue("Closed", "b", statusId: 3, resolutionId: 2);

            var active = new IssuesFilter { IncludeClosed = false };
            var byStatus = new IssuesFilter { Statuses = "3|" };
            var byResolution = new IssuesFilter { Resolutions = "1|2|" };
            var recent = new IssuesFilter { RevisedAfter = DateTimeOffset.Now.AddMinutes(-5).ToString("s") };
            var future = new IssuesFilter { RevisedAfter = DateTimeOffset.Now.AddMinutes(5).ToString("s") };

            Assert.Equal(new[] { open.Id }, Ids(active));
            Assert.Equal(new[] { closed.Id }, Ids(byStatus));
            Assert.Equal(new[] { closed.Id, open.Id }, Ids(byResolution));
            Assert.Equal(new[] { closed.Id, open.Id }, Ids(recent));
            Assert.Empty(Ids(future));
        }

        [Fact]
        public void AnUnknownItemGivesRestExceptionWithNotFound()
        {
            var error = Assert.Throws<RestException>(() => m_Manager.Item.Get(404));

            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
            Assert.Contains("No item with id 404", error.Message);
        }

        private IEnumerable<int> Ids(IssuesFilter filter)
        {
            return m_Manager.Item.GetFilteredItems(filter).Select(i => i.Id);
        }

        /// <summary>
        /// Builds an issue in project APP, component Core, version 2.0 with a fingerprint and an
        /// error count of 1, the way the add-in builds one.
        /// </summary>
        private IssueDto CreateIssue(string title, string fingerprint, int statusId, int resolutionId)
        {
            var dto = new IssueDto();
            dto.Entity.Title = title;
            dto.Entity.ProjectId = 1;
            dto.Entity.AddComponent(1);
            dto.Entity.AddAffectedVersion(2);
            dto.Entity.TypeId = 1;
            dto.Entity.PriorityId = 3;
            dto.Entity.SeverityId = 1;
            dto.Entity.StatusId = statusId;
            dto.Entity.ResolutionId = resolutionId;
            dto.CustomFields.Add(new CustomFieldDataDto { Entity = new CustomFieldData { Id = m_FingerprintId, Data = fingerprint } });
            dto.CustomFields.Add(new CustomFieldDataDto { Entity = new CustomFieldData { Id = m_CountId, Data = "1" } });
            return m_Manager.Item.Create(dto.Entity);
        }
    }
}
