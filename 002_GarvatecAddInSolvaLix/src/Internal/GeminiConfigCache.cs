/*
 * Caches configuration read from the Gemini service manager: projects, statuses, users,
 * resolutions, and per-project components, versions, priorities and severities. Each collection is
 * fetched from the server the first time it is asked for and then served from memory, with one
 * lock guarding every lazy load. The Ensure helpers fill the global maps, and the Get methods fill
 * per-project maps keyed by project id. Priority and severity lookups read the project's
 * TemplateId from the project map. Filter strings are id lists with a pipe after each id, built
 * alongside the maps.
 */
using System.Collections.Generic;
using System.Text;
using Solvalix.Gemini.Api;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Meta;
using Solvalix.Gemini.Commons.Entity;
using Version = Solvalix.Gemini.Commons.Entity.Version;

namespace Garvatec.AddIn.SolvaLix.Internal
{
    internal class GeminiConfigCache
    {
        /// <summary>
        /// Every server call goes through this manager; the cache never creates or disposes it.
        /// </summary>
        private readonly ServiceManager m_Manager;
        /// <summary>
        /// Single lock for all lazy loads. C# locks are reentrant for the owning thread, so
        /// Refresh, GetPriorities and GetSeverities can call EnsureProjectsLoaded while already
        /// holding it.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// Non-archived projects by id, null until the first load. GetPriorities and GetSeverities
        /// may add archived projects to it on demand.
        /// </summary>
        private Dictionary<int, Project> m_Projects;
        private Dictionary<int, IssueStatusDto> m_Statuses;
        private Dictionary<int, UserDto> m_Users;
        private Dictionary<int, IssueResolution> m_Resolutions;
        /// <summary>
        /// Built on the first read of ProjectFilter from the full server project list, without the
        /// archived check that EnsureProjectsLoaded applies.
        /// </summary>
        private string m_ProjectsFilter;
        /// <summary>
        /// Ids of resolutions with IsResolved set, built in the same pass as m_Resolutions.
        /// </summary>
        private string m_ResolvedFilter;
        /// <summary>
        /// Ids of statuses with IsFinal set, built in the same pass as m_Statuses.
        /// </summary>
        private string m_ClosedFilter;

        /// <summary>
        /// Per-project caches keyed by project id. Each inner map is keyed by the item's own id and
        /// stays in place until Refresh clears it.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, Component>> m_Components = new Dictionary<int, Dictionary<int, Component>>();
        private readonly Dictionary<int, Dictionary<int, Version>> m_Versions = new Dictionary<int, Dictionary<int, Version>>();
        private readonly Dictionary<int, Dictionary<int, IssuePriorityDto>> m_Priorities = new Dictionary<int, Dictionary<int, IssuePriorityDto>>();
        private readonly Dictionary<int, Dictionary<int, IssueSeverityDto>> m_Severities = new Dictionary<int, Dictionary<int, IssueSeverityDto>>();

        public GeminiConfigCache(ServiceManager manager)
        {
            m_Manager = manager;
        }

        public void Load()
        {
            EnsureProjectsLoaded();
        }

        /// <summary>
        /// Drops the project map and the four per-project maps, then reloads projects at once.
        /// Statuses, users, resolutions and the filter strings keep their loaded values.
        /// </summary>
        public void Refresh()
        {
            lock (m_Lock)
            {
                m_Projects = null;
                m_Components.Clear();
                m_Versions.Clear();
                m_Priorities.Clear();
                m_Severities.Clear();
                Load();
            }
        }

        /// <summary>
        /// Returns the cached dictionary itself, not a copy, after the lock has been released.
        /// </summary>
        public Dictionary<int, Project> Projects
        {
            get
            {
                EnsureProjectsLoaded();
                return m_Projects;
            }
        }

        public string ProjectFilter
        {
            get
            {
                EnsureProjectsLoaded();

                lock (m_Lock)
                {
                    // The check uses IsNullOrEmpty, so if the server returns no projects the
                    // string stays empty and the list is fetched again on every read.
                    if (string.IsNullOrEmpty(m_ProjectsFilter))
                    {
                        StringBuilder builder = new StringBuilder();
                        
                        // This calls the server again rather than reading m_Projects, so projects
                        // skipped as archived in m_Projects still get an entry here.
                        foreach (ProjectDto dto in m_Manager.Projects.GetProjects())
                        {
                            builder.Append(dto.Entity.Id);
                            builder.Append('|');
                        }

                        m_ProjectsFilter = builder.ToString();
                    }
                }

                return m_ProjectsFilter;
            }
        }

        public Dictionary<int, IssueResolution> Resolutions
        {
            get
            {
                EnsureResolutionsLoaded();
                return m_Resolutions;
            }
        }

        /// <summary>
        /// Filter of resolved resolution ids, such as "2|5|". It is empty when no resolution has
        /// IsResolved set.
        /// </summary>
        public string ResolvedFilter
        {
            get
            {
                EnsureResolutionsLoaded();

                return m_ResolvedFilter;
            }
        }

        public Dictionary<int, IssueStatusDto> Statuses
        {
            get 
            { 
                EnsureStatusesLoaded();
                return m_Statuses;
            }
        }

        public Dictionary<int, UserDto> Users
        {
            get
            {
                EnsureUsersLoaded();
                return m_Users;
            }
        }

        /// <summary>
        /// Filter of final status ids in the same pipe format, built by EnsureStatusesLoaded.
        /// </summary>
        public string ClosedFilter
        {
            get 
            {
                EnsureStatusesLoaded();
                return m_ClosedFilter;
            }
        }

        /// <summary>
        /// Components are cached per project without any archived check, unlike versions.
        /// </summary>
        public Dictionary<int, Component> GetComponents(int projectId)
        {
            IEnumerable<ComponentDto> serverComponents;
            Dictionary<int, Component> components;

            lock (m_Lock)
            {
                // The lookup, the server call and the insert all happen under the lock, so two
                // threads asking for the same project cause only one fetch.
                if (!m_Components.TryGetValue(projectId, out components))
                {
                    serverComponents = m_Manager.Projects.GetComponents(projectId);

                    components = new Dictionary<int, Component>();
                    //Iterate on it and maintain active components
                    foreach (ComponentDto dto in serverComponents)
                    {
                        // Dictionary.Add throws ArgumentException if the server returns two
                        // components with the same id, and then nothing is cached for the project.
                        components.Add(dto.Entity.Id, dto.Entity);
                    }

                    // An empty result is cached too, so a project with no components is not
                    // fetched again.
                    m_Components.Add(projectId, components);
                }
            }

            return components;
        }

        public Dictionary<int, Version> GetVersions(int projectId)
        {
            Dictionary<int, Version> versions;
            List<VersionDto> serverVersions;

            lock (m_Lock)
            {
                if (!m_Versions.TryGetValue(projectId, out versions))
                {
                    serverVersions = m_Manager.Projects.GetVersions(projectId);

                    versions = new Dictionary<int, Version>();
                    //Iterate on it and maintain active versions
                    foreach (VersionDto dto in serverVersions)
                    {
                        // Archived versions are left out, so callers only find active versions in
                        // the returned map.
                        if (dto.Entity.Archived)
                            continue;

                        versions.Add(dto.Entity.Id, dto.Entity);
                    }

                    m_Versions.Add(projectId, versions);
                }
            }

            return versions;
        }

        /// <summary>
        /// Priorities come from the project's template but are cached per project. For example,
        /// projects 3 and 8 sharing template 2 each cause their own fetch of template 2's list.
        /// </summary>
        public Dictionary<int, IssuePriorityDto> GetPriorities(int projectId)
        {
            Dictionary<int, IssuePriorityDto> priorities;
            int templateId;
            List<IssuePriorityDto> serverPriorities;

            lock (m_Lock)
            {
                if (!m_Priorities.TryGetValue(projectId, out priorities))
                {
                    // Projects missing from the cache, such as archived ones that
                    // EnsureProjectsLoaded skipped, are fetched on their own and added so their
                    // TemplateId can be read. m_Projects is loaded first if it is still null.
                    EnsureProjectsLoaded();
                    if (!m_Projects.ContainsKey(projectId))
                    {
                        m_Projects.Add(projectId, m_Manager.Projects.GetProject(projectId).Entity);
                    }

                    // The key is present here because the branch above adds any project that was
                    // missing.
                    templateId = m_Projects[projectId].TemplateId;
                    serverPriorities = m_Manager.Meta.GetPrioritiesForTemplate(templateId);

                    priorities = new Dictionary<int, IssuePriorityDto>();
                    //Iterate on it and maintain active priorities
                    foreach (IssuePriorityDto dto in serverPriorities)
                    {
                        // Stores the whole DTO rather than its Entity, unlike components and
                        // versions.
                        priorities.Add(dto.Entity.Id, dto);
                    }

                    m_Priorities.Add(projectId, priorities);
                }
            }

            return priorities;
        }

        /// <summary>
        /// Uses the same template-based lookup and per-project caching as GetPriorities, but for
        /// severities.
        /// </summary>
        public Dictionary<int, IssueSeverityDto> GetSeverities(int projectId)
        {
            Dictionary<int, IssueSeverityDto> severities;
            int templateId;
            List<IssueSeverityDto> serverSeverities;

            lock (m_Lock)
            {
                if (!m_Severities.TryGetValue(projectId, out severities))
                {
                    // Same lazy project fetch as in GetPriorities, with m_Projects loaded first.
                    EnsureProjectsLoaded();
                    if (!m_Projects.ContainsKey(projectId))
                    {
                        m_Projects.Add(projectId, m_Manager.Projects.GetProject(projectId).Entity);
                    }

                    templateId = m_Projects[projectId].TemplateId;
                    serverSeverities = m_Manager.Meta.GetSeveritiesForTemplate(templateId);

                    severities = new Dictionary<int, IssueSeverityDto>();
                    //Iterate on it and maintain active severities
                    foreach (IssueSeverityDto dto in serverSeverities)
                    {
                        severities.Add(dto.Entity.Id, dto);
                    }

                    m_Severities.Add(projectId, severities);
                }
            }

            return severities;
        }

        /// <summary>
        /// Builds m_Projects only once. Later calls return at once until Refresh sets it back to
        /// null.
        /// </summary>
        private void EnsureProjectsLoaded()
        {
            ProjectService service;
            List<ProjectDto> projects;

            lock (m_Lock)
            {
                if (m_Projects == null)
                {
                    service = m_Manager.Projects;
                    projects = service.GetProjects();

                    // The capacity is the server count, which includes the archived projects that
                    // are skipped below.
                    m_Projects = new Dictionary<int, Project>(projects.Count);
                    foreach (ProjectDto projectDto in projects)
                    {
                        if (projectDto.Entity.Archived)
                            continue;

                        m_Projects.Add(projectDto.Entity.Id, projectDto.Entity);
                    }
                }
            }
        }

        /// <summary>
        /// Loads every resolution once and builds m_ResolvedFilter from the same list, so the map
        /// and the filter come from one server call.
        /// </summary>
        private void EnsureResolutionsLoaded()
        {
            List<IssueResolution> resolutions;
            List<int> resolvedIds;
            StringBuilder resolvedFilter;

            lock (m_Lock)
            {
                if (m_Resolutions == null)
                {
                    resolutions = m_Manager.Meta.GetIssueResolutions();

                    resolvedIds = new List<int>();
                    m_Resolutions = new Dictionary<int, IssueResolution>(resolutions.ToString().Length);
                    foreach (IssueResolution resolution in resolutions)
                    {
                        m_Resolutions.Add(resolution.Id, resolution);

                        if (resolution.IsResolved)
                            resolvedIds.Add(resolution.Id);
                    }

                    // Each id is followed by a pipe, trailing one included. For example, resolved
                    // ids 2 and 5 give "2|5|", and no resolved ids give an empty string.
                    resolvedFilter = new StringBuilder();
                    foreach (int statusId in resolvedIds)
                    {
                        resolvedFilter.Append(statusId);
                        resolvedFilter.Append('|');
                    }
                    m_ResolvedFilter = resolvedFilter.ToString();
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as EnsureResolutionsLoaded, but for statuses: they are keyed by
        /// Entity.Id, and final ones are collected into m_ClosedFilter.
        /// </summary>
        private void EnsureStatusesLoaded()
        {
            List<IssueStatusDto> statuses;
            List<int> closedIds;
            StringBuilder closedFilter;
           
            lock (m_Lock)
            {
                if (m_Statuses == null)
                {
                    statuses = m_Manager.Meta.GetIssuesStatuses();

                    closedIds = new List<int>();
                    m_Statuses = new Dictionary<int, IssueStatusDto>(statuses.Count);
                    foreach (IssueStatusDto status in statuses)
                    {
                        m_Statuses.Add(status.Entity.Id, status);

                        // For example, statuses 1, 4 and 6 with only 4 and 6 final yield "4|6|".
                        if (status.Entity.IsFinal)
                            closedIds.Add(status.Entity.Id);
                    }

                    closedFilter = new StringBuilder();
                    foreach (int statusId in closedIds)
                    {
                        closedFilter.Append(statusId);
                        closedFilter.Append('|');
                    }
                    m_ClosedFilter = closedFilter.ToString();
                }
            }
        }

        /// <summary>
        /// Loads all users once with no filtering. Refresh does not reset this map.
        /// </summary>
        private void EnsureUsersLoaded()
        {
            List<UserDto> users;

            lock (m_Lock)
            {
                if (m_Users == null)
                {
                    users = m_Manager.User.GetUsers();

                    m_Users = new Dictionary<int, UserDto>(users.Count);
                    foreach (UserDto user in users)
                    {
                        // Keyed by the user's entity id; the whole DTO is stored.
                        m_Users.Add(user.Entity.Id, user);
                    }
                }
            }
        }
    }
}
