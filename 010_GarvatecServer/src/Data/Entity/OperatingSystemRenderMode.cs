using System;

namespace Garvatec.Server.Data.Entity
{
  /// <summary>
  /// The kinds of rendering of operating system represetantion
  /// </summary>
  public enum OperatingSystemRenderMode
  {
    /// <summary>
    /// Render the operating system family
    /// </summary>
    Family,

    /// <summary>
    /// Render the operating system edition
    /// </summary>
    Edition,

    /// <summary>
    /// Render the version of the operating system
    /// </summary>
    Version,

    /// <summary>
    /// Render the friendly full name of the operating system
    /// </summary>
    FullName,

    /// <summary>
    /// Render the friendly full name of the operating system with service pack.
    /// </summary>
    FullNameWithServicePack
  }
}
