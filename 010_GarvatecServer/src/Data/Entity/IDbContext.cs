using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.Entity.Core.Objects;

namespace Garvatec.Server.Data.Entity
{
  /// <summary>
  /// Database context containing access to all entities, including SessionEvent
  /// </summary>
  public interface IDbContext : IDisposable
  {
    /// <summary>
    /// Provides information and operations for this specified database.
    /// This information and these operations refer to the underlying tables
    /// of information. For methods related to operations against the object
    /// model, use the <see cref="ObjectContext"/>.
    /// </summary>
    Database Database { get; }

    /// <summary>
    /// Provides gets to the entry class that provides access to change tracking
    /// and validation information about an entity tracked by the context.
    /// </summary>
    DbChangeTracker ChangeTracker { get; }

    /// <summary>
    /// Provides access to configuration options for the context.
    /// </summary>
    DbContextConfiguration Configuration { get; }

    /// <summary>
    /// Returns a non-generic <see cref="DbSet"/> instance for access to entities of the given type
    /// in the context and the underlying store.
    /// </summary>
    /// <param name="entityType">The type of entity for which a set should be returned.</param>
    /// <returns>A non-generic set for the given entity type.</returns>
    DbSet Set(Type entityType);

    /// <summary>
    /// Returns a <see cref="DbSet"/> instance for access to entities of the given type
    /// in the context and the underlying store.
    /// </summary>
    /// <typeparam name="TEntity">The type entity for which a set should be returned.</typeparam>
    /// <returns>A set for the given entity type.</returns>
    DbSet<TEntity> Set<TEntity>() where TEntity : class;

    /// <summary>
    /// Returns an object that exposes information about and operations on a given entity
    /// that is being tracked by the context. A <see cref="DbEntityEntry"/> will be
    /// returned even if the entity is in the <see cref="System.Data.Entity.EntityState.Detached" />
    /// state, although all operations on the <see cref="DbEntityEntry"/> will throw.
    /// </summary>
    /// <param name="entity">The entity to get the information and operations for.</param>
    /// <returns>An object exposing information and operations for the entity.</returns>
    DbEntityEntry Entry(object entity);

    /// <summary>
    /// Returns an object that exposes information about and operations on a given entity
    /// that is being tracked by the context. A <see cref="DbEntityEntry{TEntity}"/> will be
    /// returned even if the entity is in the <see cref="System.Data.Entity.EntityState.Detached" />
    /// state, although all operations on the <see cref="DbEntityEntry"/> will throw.
    /// </summary>
    /// <typeparam name="TEntity">The type entity for which a set should be returned.</typeparam>
    /// <param name="entity">The entity to get the information and operations for.</param>
    /// <returns>An object exposing information and operations for the entity.</returns>
    DbEntityEntry<TEntity> Entry<TEntity>(TEntity entity) where TEntity : class;

    /// <summary>
    /// Returns a <see cref="DbEntityValidationResult" /> for each <see cref="DbEntityEntry"/> that is
    /// invalid as determined by <see cref="O:DbContext.Entry{TEntity}" />. 
    /// In addition to, if <see cref="DbContextConfiguration.ValidateOnSaveEnabled" /> is true, calling
    /// <see cref="DbEntityEntry.GetValidationResult" /> on every <see cref="DbEntityEntry"/> that
    /// is in a state where values could be saved. For example, added or modified entities.
    /// </summary>
    /// <returns>The validation results.</returns>
    IEnumerable<DbEntityValidationResult> GetValidationErrors();

    /// <summary>
    /// Saves all changes made in this context to the underlying database.
    /// </summary>
    /// <returns>The number of objects written to the underlying database.</returns>
    int SaveChanges();

    /// <summary>
    /// Calls Entity Framework to generate results from the SessionEventRulePendingRequests stored procedure
    /// </summary>
    /// <returns>An IEnumerable list of SessionEventRulePendingRequests</returns>
    ObjectResult<SessionEventRulePendingRequest> SessionEventRulePendingRequests();
  } //End IDbContext
} //End namespace
