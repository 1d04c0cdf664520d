using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Data.Entity.Internal;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// The EntityFramework data context for Garvatec records contained in the Core database
    /// </summary>
    internal class CoreContext : DbContext, IDbContext
    {
        /// <summary>
        /// Workspaces are cached per connection string and shared across threads. Building one
        /// requires parsing three metadata documents, so each connection string pays that cost only
        /// once.
        /// </summary>
        private static readonly ConcurrentDictionary<string, MetadataWorkspace> cachedWorkspaces = new ConcurrentDictionary<string, MetadataWorkspace>();


        /// <summary>
        /// Create (Cluster) context instance using real SQL server database connection
        /// </summary>
        public CoreContext(GarvatecConnection connection) : base(GetObjectContext(connection), true)
        {
            // The handlers are attached only in the connection constructor. Contexts made with the
            // design constructor get no key generation or caption calculation on save.
            IObjectContextAdapter adapter = this;

            adapter.ObjectContext.ObjectMaterialized += OnObjectMaterialized;
            adapter.ObjectContext.SavingChanges += OnSavingChanges;
        }


        /// <summary>
        /// Create instance of the garvatec server entity context, generic constructor for design only (do not use outside of the .Design namespace)
        /// </summary>
        public CoreContext() : base("name=CoreContext")
        {
        }

        private void OnObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
        }

        /// <summary>
        /// This runs before every SaveChanges. It fills in missing Guid keys and recalculates
        /// SessionFilter captions before they are written.
        /// </summary>
        private void OnSavingChanges(object sender, EventArgs args)
        {
            ObjectStateManager stateManager = ((IObjectContextAdapter)this).ObjectContext.ObjectStateManager;

            // Setup the new keys for entities being adding
            var identityEntities = ChangeTracker.Entries()
                .Where(e => e.State == EntityState.Added)
                .Select(e => stateManager.GetObjectStateEntry(e.Entity))
                .Where(e => e.EntitySet.ElementType.KeyMembers.Count > 0)
                .Select(e => new
                {
                    Entity = e.Entity,
                    Property = e.Entity.GetType().GetProperty(e.EntitySet.ElementType.KeyMembers[0].Name)
                });

            foreach (var identityEntity in identityEntities)
            {
                // This returns rather than continues. One added entity with a read-only or
                // write-only key stops key assignment for all the entities after it, and also
                // skips the SessionFilter step.
                if (!identityEntity.Property.CanWrite || !identityEntity.Property.CanRead)
                    return; // Nothing we can do here!

                var keyValue = identityEntity.Property.GetValue(identityEntity.Entity, new object[0]);
                // Only a key equal to Guid.Empty is replaced. Keys that are already set, and keys
                // that are not Guid, are left alone. Only the first key member is considered.
                if (object.Equals(keyValue, Guid.Empty))
                {
                    identityEntity.Property.SetValue(identityEntity.Entity, Guid.NewGuid(), new object[0]);
                }
            }

            // Constrain the edits by setting a filter query in those types that support it
            var sessionFilters = ChangeTracker.Entries()
                .Where(e => (e.State == EntityState.Added || e.State == EntityState.Modified) && e.Entity is SessionFilter);

            // The query is re-evaluated after key assignment, so added and modified SessionFilter
            // entities get CalculateCaption before the save.
            foreach (var sessionEntity in sessionFilters)
            {
                SessionFilter entity = sessionEntity.Entity as SessionFilter;

                if (entity != null)
                {
                    entity.CalculateCaption();
                }
            }
        }

        /// <summary>
        /// Two threads may both miss the cache and build a workspace. AddOrUpdate keeps the last
        /// one built, and both are equivalent, so the race is harmless apart from the wasted work.
        /// </summary>
        private static ObjectContext GetObjectContext(GarvatecConnection connection)
        {
            MetadataWorkspace workspace;

            // Retrieve from cache for the connection string or creates and new one.
            if (!cachedWorkspaces.TryGetValue(connection.ConnectionString, out workspace))
            {

                // Retrieve the metadata from embedded resources
                var c = LoadMetadata("Management.Entity.Core.csdl");
                // The SSDL is patched before the StoreItemCollection is built from it. Patching
                // afterwards would have no effect on the loaded store model.
                var s = LoadMetadata("Management.Entity.Core.ssdl");
                var m = LoadMetadata("Management.Entity.Core.msl");

                // Update the metadata with the right manifest token and provider name before it's used
                s.Attribute("ProviderManifestToken").Value = connection.ProviderName;
                // The provider attribute is fixed at "Garvatec.Data", and the manifest token is
                // taken from connection.ProviderName.
                s.Attribute("Provider").Value = "Garvatec.Data";

                // Create EdmItemCollection
                var edmCollection = new EdmItemCollection(new[] { c.CreateReader() });

                // Create StoreItemCollection
                var storeCollection = new StoreItemCollection(new[] { s.CreateReader() });

                // Create StorageMappingItemCollection (CES use this for some providers)
                var mappingCollection = new StorageMappingItemCollection(
                    edmCollection,
                    storeCollection,
                    new[] { m.CreateReader() });

                // Initialize workspace
                workspace = new MetadataWorkspace();
                // The EDM and store collections must be registered before the mapping collection,
                // because the mapping collection was built from both of them.
                workspace.RegisterItemCollection(edmCollection);
                workspace.RegisterItemCollection(storeCollection);
                workspace.RegisterItemCollection(mappingCollection);

                // Cache value for next time
                cachedWorkspaces.AddOrUpdate(connection.ConnectionString, workspace, (key, existing) => workspace);
            }

            // Initialize the EntityConnection
            var entityConnection = new EntityConnection(workspace, connection);

            // Lazy loading and proxy creation are both needed for the virtual navigation
            // properties on the entities to load on access.
            return new ObjectContext(entityConnection) { ContextOptions = { LazyLoadingEnabled = true, ProxyCreationEnabled = true } };
        }

        private static XElement LoadMetadata(string resource)
        {

            // The resource names are resolved against the assembly that contains GarvatecContext.
            // An unknown name gives a null stream, and XElement.Load then throws.
            using (Stream stream = typeof(GarvatecContext).Assembly.GetManifestResourceStream(resource))
                return XElement.Load(stream);
        }

        #region IDbContext Implementation

        /// <summary>
        /// Not supported by this context.
        /// </summary>
        /// <returns></returns>
        public ObjectResult<SessionEventRulePendingRequest> SessionEventRulePendingRequests()
        {
            throw new NotImplementedException("We really should refactor this off the IDbContext interface");
        }

        #endregion IDbContext Implementation

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // This context must only use the model from the embedded metadata. Building the model
            // code-first is deliberately refused.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Cluster> Clusters { get; set; }
        public DbSet<DatabaseServer> DatabaseServers { get; set; }
        public DbSet<TenantRepository> TenantRepositories { get; set; }
        public DbSet<RepositoryRedirect> RepositoryRedirects { get; set; }
        public DbSet<ApplicationServer> ApplicationServers { get; set; }
        public DbSet<ServerStatus> ServerStatus { get; set; }
        public DbSet<StorageServer> StorageServers { get; set; }
        public DbSet<CommonUserProfile> CommonUserProfiles { get; set; }
        public DbSet<UserRepository> UserRepositories { get; set; }
        public DbSet<CommonUserType> CommonUserTypes { get; set; }

        Database IDbContext.Database
        {
            get { return Database; }
        }

        DbChangeTracker IDbContext.ChangeTracker
        {
            get { return ChangeTracker; }
        }

        DbContextConfiguration IDbContext.Configuration
        {
            get { return Configuration; }
        }

        DbSet IDbContext.Set(Type entityType)
        {
            return Set(entityType);
        }

        DbSet<T> IDbContext.Set<T>()
        {
            return Set<T>();
        }

        DbEntityEntry IDbContext.Entry(object entity)
        {
            return Entry(entity);
        }

        DbEntityEntry<T> IDbContext.Entry<T>(T entity)
        {
            return Entry(entity);
        }

        IEnumerable<DbEntityValidationResult> IDbContext.GetValidationErrors()
        {
            return GetValidationErrors();
        }
    }
}
