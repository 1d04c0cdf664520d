using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// A relational data store that understands how to manage instances of Management databases.
    /// </summary>
    /// <remarks>Initializes an unconfigured manager</remarks>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    internal class ManagementRelationalStore : RelationalStoreBase, IDatabaseFactory
    {
        /// <summary>
        /// Creates an unconfigured instance
        /// </summary>
        /// <param name="providerSettings"></param>
        public ManagementRelationalStore(DatabaseProviderSettingsBase providerSettings)
            : base(providerSettings, true)
        {
        }

        /// <summary>
        /// Create a brand new database at the current <see cref="RelationalStoreBase.ProviderSettings"/>
        /// connection.
        /// </summary>
        /// <remarks>This is called by the <see cref="RelationalStoreBase.DatabaseFactory"/> to perform the actual creation</remarks>
        /// <param name="provider"></param>
        /// <param name="providerSettings"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"),
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Meh")]
        void IDatabaseFactory.Create(DatabaseProviderBase provider, DatabaseProviderSettingsBase providerSettings)
        {
            // Only SQL Server settings are supported here; any other settings type falls through
            // to the NotSupportedException below.
            SqlDatabaseProviderSettings sqlProviderSettings = providerSettings as SqlDatabaseProviderSettings;
            if (sqlProviderSettings != null)
            {
                // Return straight after creation so the throw at the end is reached only for
                // unsupported settings types.
                CreateDatabase(provider, sqlProviderSettings);
                return;
            }

            // A null providerSettings fails the "as" cast and then throws NullReferenceException
            // here on GetType(), not NotSupportedException.
            throw new NotSupportedException("It isn't possible to create a database of type " + providerSettings.GetType().Name + " for this relational store.");
        }

        /// <summary>
        /// Return the relevant <see cref="DatabaseUpgradeManagerBase"/> to upgrade the database given by <paramref name="providerSettings"/>.
        /// </summary>
        /// <remarks>Called by the <see cref="RelationalStoreBase.DatabaseFactory"/> to get an upgrade manager.</remarks>
        /// <param name="providerSettings"></param>
        /// <param name="database"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1"),
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Meh")]
        DatabaseUpgradeManagerBase IDatabaseFactory.UpgradeManager(DatabaseProviderSettingsBase providerSettings,
                                                                   DatabaseBase database)
        {
            // Only database.Provider is used; providerSettings is ignored, and a null database
            // throws here.
            return new ManagementDatabaseUpgradeManager(database.Provider);
        }

        /// <summary>
        /// Adds an event to the CloudLogEvent repository event queue.
        /// </summary>
        /// <param name="repositoryId">The repository that will process this event</param>
        /// <param name="sourceName">The <see cref="DataRetrievalSource" /> name containing the <paramref name="eventName" />,
        /// or <see langword="null" /> if no specific source is associated.</param>
        /// <param name="eventName">The name of the event</param>
        /// <param name="sourceItemId">The <see cref="IManagementItemBase.ItemId" /> of the item associated with this event source.</param>
        /// <param name="sourceUserId">The <see cref="CloudUser.CentralUserId" /> of the item that triggered the event, or <see langword="null" /> if not applicable.</param>
        /// <param name="allowDuplicateEvent"><see langword="true" /> to allow duplicate events to be queued, or <see langword="false" /> to only queue unique events.</param>
        /// <returns>
        /// The <see cref="EventQueue.EventIdent" /> of the queued event.
        /// </returns>
        public long AddQueuedEvent(Guid repositoryId,
                                   string sourceName,
                                   string eventName,
                                   Guid? sourceItemId,
                                   Guid? sourceUserId,
                                   bool allowDuplicateEvent)
        {
            // Left null by EventQueueAdd when nothing is queued, for example when
            // allowDuplicateEvent is false and a matching event is already queued.
            long? eventIdent;

            Database.EventQueueAdd(repositoryId, sourceName, eventName, sourceItemId, sourceUserId, allowDuplicateEvent, out eventIdent);

            // A missing ident is reported as 0, so callers cannot tell "not queued" apart from a
            // real ident of 0; they must treat 0 as "nothing added".
            if (eventIdent.HasValue == false)
                return 0;

            return eventIdent.Value;
        }

        /// <summary>
        /// Dequeues a processable event if there is one, otherwise it returns a null event ident.
        /// </summary>
        /// <param name="processingHost">The name of the host that is dequeueing the event</param>
        /// <param name="processingPid">The process ID that is dequeueing the event</param>
        /// <param name="eventIdent">Receives the <see cref="EventQueue.EventIdent" /> identifier of the queued event.</param>
        /// <param name="repositoryId">Receives the <see cref="EventQueue.RepositoryId" /> of the queued event.</param>
        /// <param name="sourceName">Receives the <see cref="EventQueue.SourceName" /> of the queued event.</param>
        /// <param name="eventName">Receives the <see cref="EventQueue.EventName" /> of the queued event.</param>
        /// <param name="sourceItemId">Receives the <see cref="EventQueue.SourceItemId" /> of the queued event.</param>
        /// <param name="sourceUserId">Receives the <see cref="EventQueue.SourceUserId" /> of the queued event.</param>
        /// <param name="queueEntryDt">Receives the <see cref="EventQueue.QueueEntryDt" /> of the queued event.</param>
        public void DequeueEvent(string processingHost,
                                 int processingPid,
                                 out long? eventIdent,
                                 out Guid? repositoryId,
                                 out string sourceName,
                                 out string eventName,
                                 out Guid? sourceItemId,
                                 out Guid? sourceUserId,
                                 out DateTime? queueEntryDt)
        {
            // When nothing is processable the outputs come back null, so callers test
            // eventIdent.HasValue before using the other values. The host and pid are passed so
            // the event can later be requeued by RequeueEvents(host, pid).
            Database.EventQueueDequeue(processingHost, processingPid, out eventIdent, out repositoryId, out sourceName, out eventName, out sourceItemId,
                                       out sourceUserId, out queueEntryDt);
        }

        /// <summary>
        /// Pends the queued CloudLogEvent so that it may be retried later.
        /// </summary>
        /// <param name="eventIdent">The <see cref="EventQueue.EventIdent" /> identifier of the
        /// queued event to be pended.</param>
        public void PendEvent(long eventIdent)
        {
            // Used instead of RemoveQueuedEvent when processing failed and the event should be
            // retried later.
            Database.EventQueuePend(eventIdent);
        }

        /// <summary>
        /// Removes the specified event from the queue
        /// </summary>
        /// <param name="eventIdent">The <see cref="EventQueue.EventIdent" /> identifier of the queued event to be removed.</param>
        /// <remarks>This is typically done when the event was successfully processed.</remarks>
        public void RemoveQueuedEvent(long eventIdent)
        {
            Database.EventQueueRemove(eventIdent);
        }

        /// <summary>
        /// Requeues all events held by the specified processing host.
        /// </summary>
        /// <param name="repositoryId">The repository to requeue</param>
        /// <remarks>This is useful for shutting down remote hosts.</remarks>
        public void RequeueEvents(Guid repositoryId)
        {
            // This overload works by repository, not by host; all events held for repositoryId are
            // put back in the queue.
            Database.EventQueueRepositoryRequeue(repositoryId);
        }

        /// <summary>
        /// Requeues all events held by the specified processing host and process ID.
        /// </summary>
        /// <param name="processingHost">The hostname the events are held by</param>
        /// <param name="processingPid">The process ID the events are held by</param>
        /// <remarks>This is useful for shutting down remote hosts.</remarks>
        public void RequeueEvents(string processingHost, int processingPid)
        {
            // Pairs with the host and pid given to DequeueEvent; only events taken under that
            // exact pair are requeued.
            Database.EventQueueRequeue(processingHost, processingPid);
        }

        /// <summary>
        /// A convenience internal class to get to the strongly typed object
        /// </summary>
        protected internal new ManagementDatabase Database
        {
            // The cast holds because OnOpenDatabase always builds a ManagementDatabase; changing
            // that factory breaks this property with InvalidCastException.
            get { return (ManagementDatabase)base.Database; }
        }

        /// <summary>
        /// Called to create database instances based on this relational store.
        /// </summary>
        /// <returns>
        /// An IDatabaseFactory implementation appropriate to this relational store.
        /// </returns>
        protected override IDatabaseFactory DatabaseFactory
        {
            // The store is its own factory, so the explicit IDatabaseFactory.Create and
            // UpgradeManager members above are the ones the base class calls.
            get { return this; }
        }

        /// <summary>
        /// Creates a new <see cref="DatabaseBase"/> based on this relational store.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected override DatabaseBase OnOpenDatabase(DatabaseProviderBase openProvider)
        {
            return new ManagementDatabase(openProvider);
        }

        /// <summary>
        /// Create and initialize a new management central repository at the intialized location.
        /// </summary>
        /// <param name="provider">The provider to use for the database creation.</param>
        /// <param name="providerSettings">The provider settings to use for the database creation.</param>
        private void CreateDatabase(DatabaseProviderBase provider, SqlDatabaseProviderSettings providerSettings)
        {
            // The resource names below are tied to this assembly's embedded resources; renaming
            // either file or its namespace makes GetManifestResourceStream return null.
            Assembly assembly = Assembly.GetExecutingAssembly();

            BinaryReader sqlData =
                new BinaryReader(assembly.GetManifestResourceStream("Garvatec.Server.Resources.Garvatec_Core_Ref.sql.gz"));
            // The schema script must run before the reference data script because the data needs
            // the tables it creates. The true flag marks the stream as gzip-compressed, matching
            // the .sql.gz names.
            ExecuteScriptFromStream(provider, sqlData.BaseStream, true);

            // The reader is reassigned without disposing the first one, so the first resource
            // stream is left for the garbage collector to release.
            sqlData =
                new BinaryReader(assembly.GetManifestResourceStream("Garvatec.Server.Resources.Garvatec_Core_Ref_Data.sql.gz"));
            ExecuteScriptFromStream(provider, sqlData.BaseStream, true);
        }
    }
}
