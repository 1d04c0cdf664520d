// Stand-in for the Ninject conventions extension: where a scan takes its types from.

namespace Ninject.Extensions.Conventions.Syntax
{
    /// <summary>Chooses the assemblies a convention scan reads.</summary>
    public interface IFromSyntax
    {
        /// <summary>Reads every assembly (.dll or .exe) in the folder; files that are no assemblies are passed over.</summary>
        IIncludingNonePublicTypesSelectSyntax FromAssembliesInPath(string path);
    }
}
