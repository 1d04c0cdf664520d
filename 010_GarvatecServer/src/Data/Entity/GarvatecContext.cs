/*
 * Entity Framework context over the server's database, built from conceptual, storage and mapping
 * metadata embedded in the assembly instead of code-first conventions. The connection constructor
 * turns a GarvatecConnection into an ObjectContext through GetObjectContext. That method parses
 * the metadata once per connection string and caches the workspace in a static dictionary shared
 * by all instances. The same constructor hooks SavingChanges, so each save first fills empty Guid
 * keys on added entities and recomputes captions of added or modified session filters. Stored
 * procedures are reached through function imports, and the IDbContext members pass straight to
 * DbContext.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Objects;
using System.Xml.Linq;

namespace Garvatec.Server.Data.Entity
{
    internal class GarvatecContext : DbContext, IDbContext
    {
        /// <summary>
        /// Shared by every context instance and keyed by the full connection string, so the
        /// metadata documents are parsed once for each distinct string in the process. A
        /// ConcurrentDictionary lets contexts be created on several threads at once.
        /// </summary>
        private static readonly ConcurrentDictionary<string, MetadataWorkspace> cachedWorkspaces = new ConcurrentDictionary<string, MetadataWorkspace>();

        /// <summary>
        /// Resolves a connection string named GarvatecContext from the application configuration.
        /// Unlike the GarvatecConnection constructor, it attaches no handlers, so saves through
        /// such an instance get no Guid key filling and no caption recalculation.
        /// </summary>
        public GarvatecContext()
            :
            base("name=GarvatecContext")
        {
        }

        /// <summary>
        /// Throwing here stops the context from building its model by code-first conventions; the
        /// model has to come from the embedded metadata.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        /// <summary>
        /// DbContext assigns each of these settable set properties when the context is created;
        /// each set queries and tracks one entity type of the metadata model.
        /// </summary>
        public DbSet<Application> Applications { get; set; }
        public DbSet<ApplicationType> ApplicationTypes { get; set; }
        public DbSet<ApplicationVersion> ApplicationVersions { get; set; }
        public DbSet<Garvatec.Server.Data.Entity.Environment> Environments { get; set; }
        public DbSet<ProcessorArchitecture> ProcessorArchitectures { get; set; }
        public DbSet<PromotionLevel> PromotionLevels { get; set; }
        public DbSet<ReleaseType> ReleaseTypes { get; set; }
        public DbSet<UserProfile> UserProfiles { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<MetricDefinition> MetricDefinitions { get; set; }
        public DbSet<MetricInstance> MetricInstances { get; set; }
        public DbSet<Session> Sessions { get; set; }
        public DbSet<SessionCategorization> SessionCategorizations { get; set; }
        public DbSet<SessionDetail> SessionDetails { get; set; }
        public DbSet<Issue> Issues { get; set; }
        public DbSet<SessionEvent> SessionEvents { get; set; }
        public DbSet<IssueStatus> IssueStatus { get; set; }
        public DbSet<SessionEventReview> SessionEventReviews { get; set; }
        public DbSet<SessionEventAction> SessionEventActions { get; set; }
        public DbSet<SessionFilter> SessionFilters { get; set; }
        public DbSet<FilterOperator> FilterOperators { get; set; }
        public DbSet<LogEvent> LogEvents { get; set; }
        public DbSet<MethodSourceInfo> MethodSourceInfoes { get; set; }
        public DbSet<FavoriteApplication> FavoriteApplications { get; set; }
        public DbSet<FavoriteFolder> FavoriteFolders { get; set; }
        public DbSet<FavoriteIssue> FavoriteIssues { get; set; }
        public DbSet<FavoriteSession> FavoriteSessions { get; set; }
        public DbSet<RecentIssue> RecentIssues { get; set; }
        public DbSet<RecentSession> RecentSessions { get; set; }
        public DbSet<IssueLink> IssueLinks { get; set; }
        public DbSet<IssueLinkType> IssueLinkTypes { get; set; }
        public DbSet<LogMessageSeverity> LogMessageSeverities { get; set; }
        public DbSet<IssueNote> IssueNotes { get; set; }
        public DbSet<IssueNoteCategory> IssueNoteCategories { get; set; }
        public DbSet<ExceptionInfo> ExceptionInfoes { get; set; }
        public DbSet<UserType> UserTypes { get; set; }
        public DbSet<ClientHost> ClientHosts { get; set; }
        public DbSet<ClientHostSession> ClientHostSessions { get; set; }
        public DbSet<ApplicationMetric> ApplicationMetric { get; set; }
        public DbSet<ApplicationMetricInterval> ApplicationMetricInterval { get; set; }
        public DbSet<SessionAnalysis> SessionAnalysis { get; set; }
        public DbSet<SessionFull> SessionFulls { get; set; }
        public DbSet<ProductApplicationMappingRule> ProductApplicationMappingRules { get; set; }
        public DbSet<NotificationEvent> NotificationEvents { get; set; }
        public DbSet<NotificationSource> NotificationSources { get; set; }
        public DbSet<NotificationSuppressionRule> NotificationSuppressionRules { get; set; }
        public DbSet<NotificationType> NotificationTypes { get; set; }
        public DbSet<RulesVersion> RulesVersion { get; set; }
        public DbSet<SessionCollectionAction> SessionCollectionActions { get; set; }
        public DbSet<SessionProperty> SessionProperties { get; set; }
        public DbSet<ClientRepository> Client_Repository { get; set; }
        public DbSet<ClientRepositoryStatus> Client_Repository_Status { get; set; }
        public DbSet<Repository> Repositories { get; set; }

        /// <summary>
        /// Calls the AssignIssueName function import with no parameters. The name is qualified by
        /// the entity container, GarvatecContext, and must match an import declared in the
        /// conceptual metadata. The returned ObjectResult can be enumerated only once.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> AssignIssueName()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("GarvatecContext.AssignIssueName");
        }
    
        /// <summary>
        /// Runs the ProductApplicationMappingPreview function import with source and target
        /// product, application and version names plus an optional existing rule ID. The assembly
        /// of the result type is loaded into the workspace first, so rows can be materialized as
        /// ProductApplicationMappingPreview objects.
        /// </summary>
        public virtual ObjectResult<ProductApplicationMappingPreview> ProductApplicationMappingPreview(string i_strProductName, string i_strApplicationName, string i_strApplicationVersion, string i_strTargetProductName, string i_strTargetApplicationName, string i_strTargetApplicationVersion, Nullable<System.Guid> i_uidExistingRuleId)
        {
            ((IObjectContextAdapter)this).ObjectContext.MetadataWorkspace.LoadFromAssembly(typeof(ProductApplicationMappingPreview).Assembly);
    
            // Each argument becomes a named ObjectParameter. A null value instead gets a parameter
            // that carries only its CLR type, so the parameter's type is still known when the call
            // goes out without a value. For example, a null i_strApplicationVersion yields a
            // string-typed parameter with no value.
            var i_strProductNameParameter = i_strProductName != null ?
                new ObjectParameter("i_strProductName", i_strProductName) :
                new ObjectParameter("i_strProductName", typeof(string));
    
            var i_strApplicationNameParameter = i_strApplicationName != null ?
                new ObjectParameter("i_strApplicationName", i_strApplicationName) :
                new ObjectParameter("i_strApplicationName", typeof(string));
    
            var i_strApplicationVersionParameter = i_strApplicationVersion != null ?
                new ObjectParameter("i_strApplicationVersion", i_strApplicationVersion) :
                new ObjectParameter("i_strApplicationVersion", typeof(string));
    
            var i_strTargetProductNameParameter = i_strTargetProductName != null ?
                new ObjectParameter("i_strTargetProductName", i_strTargetProductName) :
                new ObjectParameter("i_strTargetProductName", typeof(string));
    
            var i_strTargetApplicationNameParameter = i_strTargetApplicationName != null ?
                new ObjectParameter("i_strTargetApplicationName", i_strTargetApplicationName) :
                new ObjectParameter("i_strTargetApplicationName", typeof(string));
    
            var i_strTargetApplicationVersionParameter = i_strTargetApplicationVersion != null ?
                new ObjectParameter("i_strTargetApplicationVersion", i_strTargetApplicationVersion) :
                new ObjectParameter("i_strTargetApplicationVersion", typeof(string));
    
            // The nullable Guid follows the same rule, tested with HasValue: a missing rule ID
            // becomes a Guid-typed parameter with no value.
            var i_uidExistingRuleIdParameter = i_uidExistingRuleId.HasValue ?
                new ObjectParameter("i_uidExistingRuleId", i_uidExistingRuleId) :
                new ObjectParameter("i_uidExistingRuleId", typeof(System.Guid));
    
            // The parameter names built above must equal the names the import declares.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ProductApplicationMappingPreview>("GarvatecContext.ProductApplicationMappingPreview", i_strProductNameParameter, i_strApplicationNameParameter, i_strApplicationVersionParameter, i_strTargetProductNameParameter, i_strTargetApplicationNameParameter, i_strTargetApplicationVersionParameter, i_uidExistingRuleIdParameter);
        }
    
        /// <summary>
        /// The non-generic ExecuteFunction returns the number of rows affected, not a result set.
        /// </summary>
        public virtual int ProductApplicationMappingRecalculate()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("GarvatecContext.ProductApplicationMappingRecalculate");
        }
    
        /// <summary>
        /// Returns the pending session event rule requests as SessionEventRulePendingRequest
        /// objects; loading that type's assembly first makes the result type known to the
        /// workspace.
        /// </summary>
        public virtual ObjectResult<SessionEventRulePendingRequest> SessionEventRulePendingRequests()
        {
            ((IObjectContextAdapter)this).ObjectContext.MetadataWorkspace.LoadFromAssembly(typeof(SessionEventRulePendingRequest).Assembly);
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SessionEventRulePendingRequest>("GarvatecContext.SessionEventRulePendingRequests");
        }
    
        /// <summary>
        /// Builds the context on an ObjectContext made from the given connection. Passing true
        /// makes this DbContext own that ObjectContext, so disposing the context also disposes it.
        /// The handlers attached below make every SaveChanges through this instance run
        /// OnSavingChanges first.
        /// </summary>
        public GarvatecContext(Internal.GarvatecConnection connection)
            : base(GetObjectContext(connection), true)
        {
            var adapter = (IObjectContextAdapter) this;
            adapter.ObjectContext.ObjectMaterialized += OnObjectMaterialized;
            adapter.ObjectContext.SavingChanges += OnSavingChanges;
        }

        /// <summary>
        /// Provide a type specific interface to the notification rule subset of session filter rows.
        /// </summary>
        public IQueryable<NotificationRule> NotificationRules
        {
            // A new query is composed on each access and runs only when enumerated. It yields
            // session filter rows whose entity type is NotificationRule or a subtype of it.
            get { return SessionFilters.OfType<NotificationRule>(); }
        }

        /// <summary>
        /// Provide a type specific interface to the session event rule subset of session filter rows.
        /// </summary>
        public IQueryable<SessionEventRule> SessionEventRules
        {
            // Same pattern as NotificationRules, narrowed to SessionEventRule.
            get { return SessionFilters.OfType<SessionEventRule>(); }
        }

        private void OnObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
        }

        private void OnSavingChanges(object sender, EventArgs args)
        {
            // Each added entry is mapped to its ObjectStateEntry to reach the EntitySet metadata
            // that lists the key members.
            ObjectStateManager objectStates = ((IObjectContextAdapter) this).ObjectContext.ObjectStateManager;

            // Both queries are deferred and run only when the foreach below enumerates them.
            var newEntities = from e in ChangeTracker.Entries()
                              where e.State == EntityState.Added
                              select objectStates.GetObjectStateEntry(e.Entity);

            // Only the first key member is used, found by reflection as a property of the same
            // name; entity types with no key members are skipped. For a composite key, only its
            // first part can be filled.
            var objectsWithIdentityColumns = from e in newEntities
                                             where e.EntitySet.ElementType.KeyMembers.Count > 0
                                             select new { e.Entity, PropertyInfo = e.Entity.GetType().GetProperty(e.EntitySet.ElementType.KeyMembers[0].Name) };

            foreach (var item in objectsWithIdentityColumns)
            {
                if (!item.PropertyInfo.CanWrite || !item.PropertyInfo.CanRead)
                {
                    // Can't do anything if we can't read the ID
                    return;
                }

                // A Guid key still at Guid.Empty gets a fresh Guid, and a key the caller already
                // set is kept. Keys of other types never equal Guid.Empty and stay as they are; an
                // int key of 0, for example, stays 0.
                object currentPropertyValue = item.PropertyInfo.GetValue(item.Entity, null);
                if (Guid.Empty.Equals(currentPropertyValue))
                {
                    // Generate a new ID
                    item.PropertyInfo.SetValue(item.Entity, Guid.NewGuid(), null);
                }
            }

            //Trigger SessionFilter.CalculateCaption() on any SessionFilter added or modified to produce a correct caption
            SessionFilter filter;
            // This pass runs after the key pass, so newly added filters already carry any key
            // generated above when CalculateCaption runs.
            var modifiedSessionFilters = from e in ChangeTracker.Entries()
                where (e.State == EntityState.Added || e.State == EntityState.Modified)
                      && e.Entity is SessionFilter
                select e;
            foreach (var item in modifiedSessionFilters)
            {
                filter = item.Entity as SessionFilter;
                if (filter != null)
                {
                    filter.CalculateCaption();
                }
            }
        }

        /// <summary>
        /// Builds an ObjectContext for the connection by combining the conceptual (csdl), storage
        /// (ssdl) and mapping (msl) documents into a MetadataWorkspace. On a cache hit, parsing is
        /// skipped and only a new EntityConnection and ObjectContext are created.
        /// </summary>
        private static ObjectContext GetObjectContext(Internal.GarvatecConnection connection)
        {
            MetadataWorkspace workspace;
            if (!cachedWorkspaces.TryGetValue(connection.ConnectionString, out workspace))
            {
                // On each cache miss the documents are read fresh from embedded resources, so the
                // attribute edits below change only this copy.
                var csdl = LoadMetadata("Data.Entity.Garvatec.csdl");
                var ssdl = LoadMetadata("Data.Entity.Garvatec.ssdl");
                var msl = LoadMetadata("Data.Entity.Garvatec.msl");

                // Binds the storage model to the connection: ProviderManifestToken takes
                // connection.ProviderName, and Provider is set to Garvatec.Data.
                ssdl.Attribute("ProviderManifestToken").Value = connection.ProviderName;
                ssdl.Attribute("Provider").Value = "Garvatec.Data";

                // The storage and mapping collections build on the model collection, so they are
                // created in the order conceptual, storage, mapping. All three are registered
                // before the workspace is used.
                var modelCollection = new EdmItemCollection(new[] { csdl.CreateReader() });
                var storeCollection = new StoreItemCollection(new[] { ssdl.CreateReader() });
                var mappingCollection = new StorageMappingItemCollection(
                    modelCollection, storeCollection, new[] { msl.CreateReader() });

                var metadata = new MetadataWorkspace();
                metadata.RegisterItemCollection(modelCollection);
                metadata.RegisterItemCollection(storeCollection);
                metadata.RegisterItemCollection(mappingCollection);

                workspace = metadata;
                // Two threads that miss the cache at the same time each build a workspace.
                // AddOrUpdate keeps whichever is written last, and each caller uses the workspace
                // it built itself.
                cachedWorkspaces.AddOrUpdate(connection.ConnectionString, metadata, (key, existing) => metadata);
            }

            // Each context gets a new EntityConnection around the caller's connection, while the
            // workspace may be shared with other contexts.
            EntityConnection entityConn = new EntityConnection(workspace, connection);
            
            // Lazy loading and proxy creation are switched on; together they let the virtual
            // navigation properties on the entity classes load on first access.
            return new ObjectContext(entityConn)
            {
                ContextOptions =
            {
                LazyLoadingEnabled = true,
                ProxyCreationEnabled = true
            }
            };
        }

        /// <summary>
        /// Reads an embedded manifest resource into an XElement. The name must match the resource
        /// name exactly, and the stream is disposed as soon as the XML is parsed.
        /// </summary>
        private static XElement LoadMetadata(string resource)
        {
            using (var reader = typeof(GarvatecContext).Assembly.GetManifestResourceStream(resource))
            {
                return XElement.Load(reader);
            }
        }

        /// <summary>
        /// The explicit IDbContext members forward to the DbContext base. Code typed against the
        /// interface therefore sees the same database, change tracker, configuration, sets and
        /// validation as the context itself.
        /// </summary>
        Database IDbContext.Database
        {
            get { return base.Database; }
        }

        DbChangeTracker IDbContext.ChangeTracker
        {
            get { return base.ChangeTracker; }
        }

        DbContextConfiguration IDbContext.Configuration
        {
            get { return base.Configuration; }
        }

        DbSet IDbContext.Set(Type entityType)
        {
            return base.Set(entityType);
        }

        DbSet<T> IDbContext.Set<T>()
        {
            return base.Set<T>();
        }

        DbEntityEntry IDbContext.Entry(Object entity)
        {
            return base.Entry(entity);
        }

        DbEntityEntry<T> IDbContext.Entry<T>(T entity)
        {
            return base.Entry<T>(entity);
        }

        System.Collections.Generic.IEnumerable<System.Data.Entity.Validation.DbEntityValidationResult> IDbContext.
            GetValidationErrors()
        {
            return base.GetValidationErrors();
        }

    }
}
