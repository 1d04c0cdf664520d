namespace Garvatec.Server.Web
{
  /// <summary>
  /// The supported authentication types for session data requests
  /// </summary>
  public enum SessionDataRequestAuthType
  {
    /// <summary>
    /// No authentication specified
    /// </summary>
    None,

    /// <summary>
    /// Use a sha1 hash based on a shared secret for authentication
    /// </summary>
    SharedSecret,

    /// <summary>
    /// Use the client repository for verification
    /// </summary>
    ClientRepository
  } //End Enum
}
