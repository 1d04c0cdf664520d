using System;

namespace Garvatec.Server.Data.Entity
{
  /// <summary>
  /// Describes supported api categories
  /// </summary>
  public interface ICategory
  {
    /// <summary>
    /// The category ID
    /// </summary>
    Guid Id { get; set; }

    /// <summary>
    /// The category name
    /// </summary>
    string Name { get; set; }
    
    /// <summary>
    /// The sequence for category display
    /// </summary>
    int Sequence { get; set; }

    /// <summary>
    /// The category caption
    /// </summary>
    string Caption { get; set; }

    /// <summary>
    /// The category description
    /// </summary>
    string Description { get; set; }
  } //End interface
} //End namespace
