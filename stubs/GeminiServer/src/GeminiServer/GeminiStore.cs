// Stand-in Gemini server: the in-memory data and the rules the server applies to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Entity;
using Solvalix.Gemini.Commons.Meta;

namespace GeminiServer
{
    /// <summary>
    /// Users, projects with components and versions, meta data per template, custom fields and
    /// issues, held in memory. Every call runs under one lock, so requests served at once see
    /// whole changes only.
    /// </summary>
    public class GeminiStore
    {
        private readonly object m_Lock = new object();
        private readonly List<UserAccount> m_Users = new List<UserAccount>();
        private readonly List<ProjectDto> m_Projects = new List<ProjectDto>();
        private readonly List<ComponentDto> m_Components = new List<ComponentDto>();
        private readonly List<VersionDto> m_Versions = new List<VersionDto>();
        private readonly List<IssueTypeDto> m_Types = new List<IssueTypeDto>();
        private readonly List<IssuePriorityDto> m_Priorities = new List<IssuePriorityDto>();
        private readonly List<IssueSeverityDto> m_Severities = new List<IssueSeverityDto>();
        private readonly List<IssueStatusDto> m_Statuses = new List<IssueStatusDto>();
        private readonly List<IssueResolution> m_Resolutions = new List<IssueResolution>();
        private readonly List<CustomFieldDto> m_CustomFields = new List<CustomFieldDto>();
        private readonly List<Issue> m_Issues = new List<Issue>();
        private int m_NextCustomFieldId = 1;
        private int m_NextIssueId = 1;

        #region Filling

        /// <summary>
        /// Adds a user account; ids are given in the order accounts are added.
        /// </summary>
        public UserDto AddUser(string username, string fullname, string password, string apiKey, bool active, bool canCreate, bool canEdit)
        {
            lock (m_Lock)
            {
                UserDto user = new UserDto();
                user.Entity.Id = m_Users.Count + 1;
                user.Entity.Username = username;
                user.Entity.Active = active;
                user.Entity.CanCreate = canCreate;
                user.Entity.CanEdit = canEdit;
                user.Fullname = fullname;
                m_Users.Add(new UserAccount { User = user, Password = password, ApiKey = apiKey });
                return user;
            }
        }

        /// <summary>
        /// Adds a project using the given template's meta data.
        /// </summary>
        public ProjectDto AddProject(string code, string name, int templateId, bool archived)
        {
            lock (m_Lock)
            {
                ProjectDto project = new ProjectDto();
                project.Entity.Id = m_Projects.Count + 1;
                project.Entity.Code = code;
                project.Entity.Name = name;
                project.Entity.TemplateId = templateId;
                project.Entity.Archived = archived;
                m_Projects.Add(project);
                return project;
            }
        }

        /// <summary>
        /// Adds a component to a project.
        /// </summary>
        public ComponentDto AddComponent(int projectId, string name)
        {
            lock (m_Lock)
            {
                ComponentDto component = new ComponentDto();
                component.Entity.Id = m_Components.Count + 1;
                component.Entity.ProjectId = projectId;
                component.Entity.Name = name;
                m_Components.Add(component);
                return component;
            }
        }

        /// <summary>
        /// Adds a version to a project.
        /// </summary>
        public VersionDto AddVersion(int projectId, string name, bool archived)
        {
            lock (m_Lock)
            {
                VersionDto version = new VersionDto();
                version.Entity.Id = m_Versions.Count + 1;
                version.Entity.ProjectId = projectId;
                version.Entity.Name = name;
                version.Entity.Archived = archived;
                m_Versions.Add(version);
                return version;
            }
        }

        /// <summary>
        /// Adds an issue type to a template.
        /// </summary>
        public void AddType(int templateId, string label)
        {
            lock (m_Lock)
            {
                IssueTypeDto type = new IssueTypeDto();
                type.Entity.Id = m_Types.Count + 1;
                type.Entity.TemplateId = templateId;
                type.Entity.Label = label;
                m_Types.Add(type);
            }
        }

        /// <summary>
        /// Adds a priority to a template.
        /// </summary>
        public void AddPriority(int templateId, string label)
        {
            lock (m_Lock)
            {
                IssuePriorityDto priority = new IssuePriorityDto();
                priority.Entity.Id = m_Priorities.Count + 1;
                priority.Entity.TemplateId = templateId;
                priority.Entity.Label = label;
                m_Priorities.Add(priority);
            }
        }

        /// <summary>
        /// Adds a severity to a template.
        /// </summary>
        public void AddSeverity(int templateId, string label)
        {
            lock (m_Lock)
            {
                IssueSeverityDto severity = new IssueSeverityDto();
                severity.Entity.Id = m_Severities.Count + 1;
                severity.Entity.TemplateId = templateId;
                severity.Entity.Label = label;
                m_Severities.Add(severity);
            }
        }

        /// <summary>
        /// Adds a status to a template; a final status closes the issues that have it.
        /// </summary>
        public void AddStatus(int templateId, string label, bool isFinal)
        {
            lock (m_Lock)
            {
                IssueStatusDto status = new IssueStatusDto();
                status.Entity.Id = m_Statuses.Count + 1;
                status.Entity.TemplateId = templateId;
                status.Entity.Label = label;
                status.Entity.IsFinal = isFinal;
                m_Statuses.Add(status);
            }
        }

        /// <summary>
        /// Adds a resolution to a template.
        /// </summary>
        public void AddResolution(int templateId, string label, bool isResolved)
        {
            lock (m_Lock)
            {
                IssueResolution resolution = new IssueResolution();
                resolution.Id = m_Resolutions.Count + 1;
                resolution.TemplateId = templateId;
                resolution.Label = label;
                resolution.IsResolved = isResolved;
                m_Resolutions.Add(resolution);
            }
        }

        #endregion

        #region Users

        /// <summary>
        /// The account with the user name (case ignored) that accepts the secret, or null.
        /// </summary>
        public UserAccount Authenticate(string username, string secret)
        {
            lock (m_Lock)
            {
                UserAccount account = m_Users.FirstOrDefault(a => string.Equals(a.User.Entity.Username, username, StringComparison.OrdinalIgnoreCase));
                return account != null && account.Accepts(secret) ? account : null;
            }
        }

        /// <summary>
        /// Every user.
        /// </summary>
        public List<UserDto> GetUsers()
        {
            lock (m_Lock)
            {
                return m_Users.Select(a => a.User).ToList();
            }
        }

        /// <summary>
        /// The user with the user name (case ignored).
        /// </summary>
        public UserDto GetUser(string username)
        {
            lock (m_Lock)
            {
                UserAccount account = m_Users.FirstOrDefault(a => string.Equals(a.User.Entity.Username, username, StringComparison.OrdinalIgnoreCase));
                if (account == null)
                {
                    throw new HttpError(HttpStatusCode.NotFound, "No user named " + username);
                }

                return account.User;
            }
        }

        #endregion

        #region Projects

        /// <summary>
        /// Every project, archived ones included.
        /// </summary>
        public List<ProjectDto> GetProjects()
        {
            lock (m_Lock)
            {
                return new List<ProjectDto>(m_Projects);
            }
        }

        /// <summary>
        /// One project.
        /// </summary>
        public ProjectDto GetProject(int id)
        {
            lock (m_Lock)
            {
                return FindProject(id);
            }
        }

        /// <summary>
        /// The components of one project.
        /// </summary>
        public List<ComponentDto> GetComponents(int projectId)
        {
            lock (m_Lock)
            {
                FindProject(projectId);
                return m_Components.Where(c => c.Entity.ProjectId == projectId).ToList();
            }
        }

        /// <summary>
        /// The versions of one project, archived ones included.
        /// </summary>
        public List<VersionDto> GetVersions(int projectId)
        {
            lock (m_Lock)
            {
                FindProject(projectId);
                return m_Versions.Where(v => v.Entity.ProjectId == projectId).ToList();
            }
        }

        #endregion

        #region Meta data

        /// <summary>
        /// Issue types: all of them, those of one template, or one by id, as the path asks.
        /// </summary>
        public object GetTypes(string[] path)
        {
            lock (m_Lock)
            {
                return SelectMeta(m_Types, t => t.Entity.Id, t => t.Entity.TemplateId, path, "type");
            }
        }

        /// <summary>
        /// Priorities, selected as for GetTypes.
        /// </summary>
        public object GetPriorities(string[] path)
        {
            lock (m_Lock)
            {
                return SelectMeta(m_Priorities, p => p.Entity.Id, p => p.Entity.TemplateId, path, "priority");
            }
        }

        /// <summary>
        /// Severities, selected as for GetTypes.
        /// </summary>
        public object GetSeverities(string[] path)
        {
            lock (m_Lock)
            {
                return SelectMeta(m_Severities, s => s.Entity.Id, s => s.Entity.TemplateId, path, "severity");
            }
        }

        /// <summary>
        /// Statuses, selected as for GetTypes.
        /// </summary>
        public object GetStatuses(string[] path)
        {
            lock (m_Lock)
            {
                return SelectMeta(m_Statuses, s => s.Entity.Id, s => s.Entity.TemplateId, path, "status");
            }
        }

        /// <summary>
        /// Resolutions, selected as for GetTypes.
        /// </summary>
        public object GetResolutions(string[] path)
        {
            lock (m_Lock)
            {
                return SelectMeta(m_Resolutions, r => r.Id, r => r.TemplateId, path, "resolution");
            }
        }

        #endregion

        #region Custom fields

        /// <summary>
        /// Every custom field definition.
        /// </summary>
        public List<CustomFieldDto> GetCustomFields()
        {
            lock (m_Lock)
            {
                return new List<CustomFieldDto>(m_CustomFields);
            }
        }

        /// <summary>
        /// One custom field definition.
        /// </summary>
        public CustomFieldDto GetCustomField(int id)
        {
            lock (m_Lock)
            {
                return FindCustomField(id);
            }
        }

        /// <summary>
        /// Adds a definition; it must have a name.
        /// </summary>
        public CustomFieldDto CreateCustomField(CustomField field)
        {
            lock (m_Lock)
            {
                CheckCustomFieldName(field);
                CustomFieldDto created = new CustomFieldDto();
                created.Entity = new CustomField(field);
                created.Entity.Id = m_NextCustomFieldId++;
                m_CustomFields.Add(created);
                return created;
            }
        }

        /// <summary>
        /// Replaces an existing definition, found by its id.
        /// </summary>
        public CustomFieldDto UpdateCustomField(CustomField field)
        {
            lock (m_Lock)
            {
                CustomFieldDto existing = FindCustomField(field.Id);
                CheckCustomFieldName(field);
                existing.Entity = new CustomField(field);
                return existing;
            }
        }

        /// <summary>
        /// Removes a definition.
        /// </summary>
        public void DeleteCustomField(int id)
        {
            lock (m_Lock)
            {
                m_CustomFields.Remove(FindCustomField(id));
            }
        }

        #endregion

        #region Issues

        /// <summary>
        /// One issue.
        /// </summary>
        public IssueDto GetIssue(int id)
        {
            lock (m_Lock)
            {
                return ToDto(FindIssue(id));
            }
        }

        /// <summary>
        /// Stores a new issue with its custom field values and gives it an id.
        /// </summary>
        public IssueDto CreateIssue(Issue issue, UserAccount caller)
        {
            lock (m_Lock)
            {
                if (!caller.User.Entity.IsValidForCreate())
                {
                    throw new HttpError(HttpStatusCode.Forbidden, "User " + caller.User.Entity.Username + " may not create issues");
                }

                FindProject(issue.ProjectId);
                issue.Id = m_NextIssueId++;
                CheckIssue(issue);
                issue.Revised = DateTime.Now;
                m_Issues.Add(issue);
                return ToDto(issue);
            }
        }

        /// <summary>
        /// Replaces a stored issue, found by the id in the body. An issue sent without a custom
        /// field list keeps its values.
        /// </summary>
        public IssueDto UpdateIssue(Issue issue, UserAccount caller)
        {
            lock (m_Lock)
            {
                if (!caller.User.Entity.IsValidForEdit())
                {
                    throw new HttpError(HttpStatusCode.Forbidden, "User " + caller.User.Entity.Username + " may not change issues");
                }

                Issue existing = FindIssue(issue.Id);
                FindProject(issue.ProjectId);
                if (issue.CustomFields == null)
                {
                    issue.CustomFields = existing.CustomFields;
                }

                CheckIssue(issue);
                issue.Revised = DateTime.Now;
                m_Issues[m_Issues.IndexOf(existing)] = issue;
                return ToDto(issue);
            }
        }

        /// <summary>
        /// Sets one custom field value of a stored issue, adding it when the issue has none.
        /// </summary>
        public CustomFieldDataDto UpdateCustomFieldData(int issueId, CustomFieldData data, UserAccount caller)
        {
            lock (m_Lock)
            {
                if (!caller.User.Entity.IsValidForEdit())
                {
                    throw new HttpError(HttpStatusCode.Forbidden, "User " + caller.User.Entity.Username + " may not change issues");
                }

                Issue issue = FindIssue(issueId);
                CustomFieldDto field = FindCustomField(data.Id);
                CustomFieldDataDto value = issue.CustomFields.FirstOrDefault(d => d.Entity.Id == data.Id);
                if (value == null)
                {
                    value = new CustomFieldDataDto();
                    issue.CustomFields.Add(value);
                }

                value.Entity = new CustomFieldData(data);
                value.Entity.IssueId = issue.Id;
                value.Entity.ProjectId = issue.ProjectId;
                value.Name = field.Entity.Name;
                issue.Revised = DateTime.Now;
                return value;
            }
        }

        /// <summary>
        /// The issues matching every criterion the filter sets, newest first.
        /// </summary>
        public List<IssueDto> GetFilteredIssues(IssuesFilter filter)
        {
            lock (m_Lock)
            {
                HashSet<int> projects = ParseIds(filter.Projects);
                HashSet<int> statuses = ParseIds(filter.Statuses);
                HashSet<int> resolutions = ParseIds(filter.Resolutions);
                DateTime revisedAfter = DateTime.MinValue;
                if (!string.IsNullOrEmpty(filter.RevisedAfter)
                    && !DateTime.TryParse(filter.RevisedAfter, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out revisedAfter))
                {
                    throw new HttpError(HttpStatusCode.BadRequest, "RevisedAfter is not a time: " + filter.RevisedAfter);
                }

                List<IssueDto> result = new List<IssueDto>();
                foreach (Issue issue in m_Issues)
                {
                    if ((projects != null && !projects.Contains(issue.ProjectId))
                        || (!filter.IncludeClosed && IsClosed(issue))
                        || (statuses != null && !statuses.Contains(issue.StatusId))
                        || (resolutions != null && !resolutions.Contains(issue.ResolutionId))
                        || issue.Revised <= revisedAfter
                        || !HasCustomFieldValues(issue, filter.CustomFields))
                    {
                        continue;
                    }

                    result.Add(ToDto(issue));
                }

                result.Reverse();
                return result;
            }
        }

        #endregion

        #region Helpers

        private ProjectDto FindProject(int id)
        {
            ProjectDto project = m_Projects.FirstOrDefault(p => p.Entity.Id == id);
            if (project == null)
            {
                throw new HttpError(HttpStatusCode.NotFound, "No project with id " + id);
            }

            return project;
        }

        private CustomFieldDto FindCustomField(int id)
        {
            CustomFieldDto field = m_CustomFields.FirstOrDefault(f => f.Entity.Id == id);
            if (field == null)
            {
                throw new HttpError(HttpStatusCode.NotFound, "No custom field with id " + id);
            }

            return field;
        }

        private Issue FindIssue(int id)
        {
            Issue issue = m_Issues.FirstOrDefault(i => i.Id == id);
            if (issue == null)
            {
                throw new HttpError(HttpStatusCode.NotFound, "No item with id " + id);
            }

            return issue;
        }

        private void CheckCustomFieldName(CustomField field)
        {
            if (string.IsNullOrEmpty(field.Name))
            {
                throw new HttpError(HttpStatusCode.BadRequest, "A custom field needs a name");
            }
        }

        /// <summary>
        /// Checks the issue's components, versions and custom fields against the stored data and
        /// ties its custom field values to it.
        /// </summary>
        private void CheckIssue(Issue issue)
        {
            foreach (int componentId in issue.Components)
            {
                if (!m_Components.Any(c => c.Entity.Id == componentId && c.Entity.ProjectId == issue.ProjectId))
                {
                    throw new HttpError(HttpStatusCode.BadRequest, "Project " + issue.ProjectId + " has no component " + componentId);
                }
            }

            foreach (int versionId in issue.AffectedVersions)
            {
                if (!m_Versions.Any(v => v.Entity.Id == versionId && v.Entity.ProjectId == issue.ProjectId))
                {
                    throw new HttpError(HttpStatusCode.BadRequest, "Project " + issue.ProjectId + " has no version " + versionId);
                }
            }

            foreach (CustomFieldDataDto value in issue.CustomFields)
            {
                if (!m_CustomFields.Any(f => f.Entity.Id == value.Entity.Id))
                {
                    throw new HttpError(HttpStatusCode.BadRequest, "No custom field with id " + value.Entity.Id);
                }

                value.Entity.IssueId = issue.Id;
                value.Entity.ProjectId = issue.ProjectId;
            }
        }

        private bool IsClosed(Issue issue)
        {
            return m_Statuses.Any(s => s.Entity.Id == issue.StatusId && s.Entity.IsFinal);
        }

        private static bool HasCustomFieldValues(Issue issue, List<Pair<int, string>> criteria)
        {
            if (criteria == null)
            {
                return true;
            }

            foreach (Pair<int, string> criterion in criteria)
            {
                CustomFieldDataDto value = issue.CustomFields.FirstOrDefault(d => d.Entity.Id == criterion.Key);
                if (value == null || value.Entity.Data != criterion.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads an "id|id|" list; null when the list is empty, meaning no limit.
        /// </summary>
        private static HashSet<int> ParseIds(string ids)
        {
            if (string.IsNullOrEmpty(ids))
            {
                return null;
            }

            HashSet<int> result = new HashSet<int>();
            foreach (string part in ids.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (!int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    throw new HttpError(HttpStatusCode.BadRequest, "Not an id list: " + ids);
                }

                result.Add(id);
            }

            return result;
        }

        /// <summary>
        /// Selects from one kind of meta data by the rest of the path: nothing for all,
        /// "template/{id}" for one template's, "{id}" for one value.
        /// </summary>
        private static object SelectMeta<T>(List<T> items, Func<T, int> id, Func<T, int> templateId, string[] path, string kind)
        {
            int number;
            if (path.Length == 0)
            {
                return new List<T>(items);
            }

            if (path.Length == 2 && path[0] == "template" && int.TryParse(path[1], out number))
            {
                return items.Where(i => templateId(i) == number).ToList();
            }

            if (path.Length == 1 && int.TryParse(path[0], out number))
            {
                T item = items.FirstOrDefault(i => id(i) == number);
                if (item == null)
                {
                    throw new HttpError(HttpStatusCode.NotFound, "No " + kind + " with id " + number);
                }

                return item;
            }

            throw new HttpError(HttpStatusCode.NotFound, "No such resource");
        }

        /// <summary>
        /// The issue with the texts the server works out for it: key, labels and component names.
        /// </summary>
        private IssueDto ToDto(Issue issue)
        {
            ProjectDto project = m_Projects.First(p => p.Entity.Id == issue.ProjectId);
            IssueDto dto = new IssueDto();
            dto.Entity = issue;
            dto.ProjectCode = project.Entity.Code;
            dto.IssueKey = project.Entity.Code + "-" + issue.Id;
            dto.Priority = m_Priorities.Where(p => p.Entity.Id == issue.PriorityId).Select(p => p.Entity.Label).FirstOrDefault();
            dto.Severity = m_Severities.Where(s => s.Entity.Id == issue.SeverityId).Select(s => s.Entity.Label).FirstOrDefault();
            dto.Status = m_Statuses.Where(s => s.Entity.Id == issue.StatusId).Select(s => s.Entity.Label).FirstOrDefault();
            dto.Components = string.Join(", ", m_Components.Where(c => issue.Components.Contains(c.Entity.Id)).Select(c => c.Entity.Name));
            foreach (CustomFieldDataDto value in issue.CustomFields)
            {
                value.Name = m_CustomFields.Where(f => f.Entity.Id == value.Entity.Id).Select(f => f.Entity.Name).FirstOrDefault();
            }

            return dto;
        }

        #endregion
    }
}
