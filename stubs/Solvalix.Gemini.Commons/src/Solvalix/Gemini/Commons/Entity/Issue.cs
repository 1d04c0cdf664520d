// Stand-in for the Gemini issue entity (the Gemini data library is not served).
using System;
using System.Collections.Generic;
using Solvalix.Gemini.Commons.Dto;

namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// An issue (item) as the client sends it to the server and the server stores it. The custom
    /// field values travel with the issue, so an issue created with values keeps them.
    /// </summary>
    public class Issue
    {
        /// <summary>
        /// Starts with empty component, version and custom field lists.
        /// </summary>
        public Issue()
        {
            Components = new List<int>();
            AffectedVersions = new List<int>();
            CustomFields = new CustomFieldDataDto.CustomFieldDataList();
        }

        /// <summary>Server-assigned id; 0 until the issue is created.</summary>
        public int Id { get; set; }

        /// <summary>The project the issue belongs to.</summary>
        public int ProjectId { get; set; }

        /// <summary>Short title.</summary>
        public string Title { get; set; }

        /// <summary>Description text.</summary>
        public string Description { get; set; }

        /// <summary>Issue type id from the project's template.</summary>
        public int TypeId { get; set; }

        /// <summary>Priority id from the project's template.</summary>
        public int PriorityId { get; set; }

        /// <summary>Severity id from the project's template.</summary>
        public int SeverityId { get; set; }

        /// <summary>Resolution id from the project's template.</summary>
        public int ResolutionId { get; set; }

        /// <summary>Status id from the project's template.</summary>
        public int StatusId { get; set; }

        /// <summary>Id of the user who reported the issue.</summary>
        public int ReportedBy { get; set; }

        /// <summary>When the server last changed the issue.</summary>
        public DateTime Revised { get; set; }

        /// <summary>Ids of the project components the issue is filed under.</summary>
        public List<int> Components { get; set; }

        /// <summary>Ids of the project versions the issue affects.</summary>
        public List<int> AffectedVersions { get; set; }

        /// <summary>Custom field values of the issue.</summary>
        public CustomFieldDataDto.CustomFieldDataList CustomFields { get; set; }

        /// <summary>
        /// Files the issue under a component; a component already there is not added twice.
        /// </summary>
        public void AddComponent(int componentId)
        {
            if (!Components.Contains(componentId))
            {
                Components.Add(componentId);
            }
        }

        /// <summary>
        /// The component ids, in the order they were added.
        /// </summary>
        public List<int> GetComponents()
        {
            return Components;
        }

        /// <summary>
        /// Marks a version as affected; a version already there is not added twice.
        /// </summary>
        public void AddAffectedVersion(int versionId)
        {
            if (!AffectedVersions.Contains(versionId))
            {
                AffectedVersions.Add(versionId);
            }
        }

        /// <summary>
        /// The affected version ids, in the order they were added.
        /// </summary>
        public List<int> GetAffectedVersions()
        {
            return AffectedVersions;
        }
    }
}
