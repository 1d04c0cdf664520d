using System;
using System.ComponentModel;

using Garvatec.Server.Data;
using Garvatec.Server.Management.Entity;

namespace Garvatec.Server.Management
{
  /// <summary>
  /// Represents a single tenant for the current installation
  /// </summary>
  public interface ITenant
  {
    /// <summary>
    /// Occurs when a property value of the tenant changes.
    /// </summary>
    event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The unique identifier for this tenant.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// The user limit for this tenant.
    /// </summary>
    int FullUserLimit { get; }

    /// <summary>
    /// True if the service for this tenant is expired.
    /// </summary>
    bool IsExpired { get; }

    /// <summary>
    /// True if the tenant is available, which means it is neither expired or redirected.
    /// </summary>
    bool IsAvailable { get; }

    /// <summary>
    /// True if this tenant has been redirected to another server.
    /// </summary>
    bool IsRedirected { get; }

    /// <summary>
    /// The unique tenant identifier.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The redirect for this tenant, if any.
    /// </summary>
    RepositoryRedirect Redirect { get; }

    /// <summary>
    /// The path to the repository.
    /// </summary>
    string RepositoryPath { get; }

    /// <summary>
    /// True if the service for this tenant is a trial.
    /// </summary>
    bool IsTrial { get; }

    /// <summary>
    /// Defines when the service for this tenant will expire
    /// </summary>
    DateTimeOffset? ServiceExpirationDt { get; }

    /// <summary>
    /// The repository.
    /// </summary>
    CentralRepository Repository { get; }

    /// <summary>
    /// Determines whether the specified object is equal to this tenant.
    /// </summary>
    bool Equals(object obj);

    /// <summary>
    /// Determines whether the specified tenant is equal to this tenant.
    /// </summary>
    bool Equals(Tenant other);

    /// <summary>
    /// Returns a hash code for this tenant.
    /// </summary>
    int GetHashCode();

    /// <summary>
    /// Releases the resources held by this tenant.
    /// </summary>
    void Dispose();

    /// <summary>
    /// Compares this tenant with another tenant.
    /// </summary>
    int CompareTo(Tenant other);

    /// <summary>
    /// Compares this tenant with another object.
    /// </summary>
    int CompareTo(object obj);
  } //End interface
} //End namespace
