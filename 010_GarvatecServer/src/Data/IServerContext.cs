using System;

using Garvatec.Monitor.AddIn;
using Garvatec.Server.Management;
using Garvatec.Server.Web;

namespace Garvatec.Server.Data
{
  /// <summary>
  /// Describes the centralized server
  /// </summary>
  public interface IServerContext
  {
    /// <summary>
    /// Use to enumerate and work with the configured add-ins (consumers, providers and themes).
    /// </summary>
    AddInManager AddInManager { get; }

    /// <summary>
    /// The service-wide queue of events to be processed for external notifications (etc)
    /// </summary>
    IEventQueueStore EventQueue { get; }

    /// <summary>
    /// Provides access to the management repository, if any.
    /// </summary>
    ManagementRepository ManagementRepository { get; }

    /// <summary>
    /// Provides access to the tenant collection, which will be empty if multitenancy is not enabled.
    /// </summary>
    TenantCollection LocalTenants { get; }

    /// <summary>
    /// Status of this hub, exposed as its XML form.
    /// </summary>
    HubStatusXml Status { get; }

    /// <summary>
    /// Manages the queue of email messages to be delivered
    /// </summary>
    Mail.MailMessageQueue MailMessageQueue { get; }

    /// <summary>
    /// The public key for the tenant that accompanies an access token response
    /// </summary>
    string PublicKey { get; }

    /// <summary>
    /// True if multitenant mode is enabled.
    /// </summary>
    bool Multitenant { get; }

    /// <summary>
    /// Provides access to the local configuration
    /// </summary>
    ServerConfiguration Configuration { get; }

    /// <summary>
    /// Opens the repository connection.  Does not attempt to re-open a repository that is already open.
    /// </summary>
    void OpenRepository();

    /// <summary>
    /// Connect to the central event queue used to notify about new log events and sessions.
    /// </summary>
    void StartSubscription();

    /// <summary>
    /// Gets the repo that should be servicing the current request
    /// </summary>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException">Thrown when the repository that you are requesting is not a valid repository record on this server</exception>
    Management.ITenant GetCustomerForRequest();

    /// <summary>Instantiates and connects a new thread-safe instance of a repository.</summary>
    /// <remarks>
    /// Call the <see cref="O:Garvatec.Server.Data.CentralRepository.Dispose">Dispose</see> method to close the
    /// connection when finished. The connection is not pooled and is independent
    /// of other repository instances.
    /// </remarks>
    CentralRepository InitializeRepository(ProgressMonitorStack monitors);

    /// <summary>
    /// Gets the repo that should be servicing the current request
    /// </summary>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException">Thrown when the repository that you are requesting is not a valid repository record on this server</exception>
    CentralRepository GetRepositoryForRequest();

    /// <summary>
    /// Gets the current request in a thread-safe way.
    /// </summary>
    /// <returns></returns>
    SessionDataRequest GetCurrentRequest();

    /// <summary>
    /// Notify the service that add-in data for the given add-in has changed
    /// </summary>
    void NotifyServiceToReloadAddInConfiguration(string addInName);
  } //End Interface
}
