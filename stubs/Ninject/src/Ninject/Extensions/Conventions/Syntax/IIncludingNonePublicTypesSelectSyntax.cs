// Stand-in for the Ninject conventions extension: widening a scan to non-public types.

namespace Ninject.Extensions.Conventions.Syntax
{
    /// <summary>A scan of public types that can be widened to every type.</summary>
    public interface IIncludingNonePublicTypesSelectSyntax : ISelectSyntax
    {
        /// <summary>Takes non-public types into the scan as well.</summary>
        ISelectSyntax IncludingNonePublicTypes();
    }
}
