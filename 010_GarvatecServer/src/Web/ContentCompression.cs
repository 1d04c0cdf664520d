namespace Garvatec.Server.Web
{
  /// <summary>
  /// The supported types of content compression
  /// </summary>
  public enum ContentCompression
  {
    /// <summary>
    /// No compression
    /// </summary>
    None,

    /// <summary>
    /// Gzip-based compression
    /// </summary>
    GZip,

    /// <summary>
    /// Zip file-based compression
    /// </summary>
    ZipFile
  } //End Enum
}
