using System.Collections.Generic;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A product whose sessions a repository holds.
    /// </summary>
    public interface IRepositoryProduct
    {
        /// <summary>The product's name.</summary>
        string Name { get; }

        /// <summary>The product's applications with sessions in the repository.</summary>
        IList<IRepositoryApplication> Applications { get; }
    }
}
