// Stand-in for the VistaDB provider: the provider's manifest type, which callers name only to find
// and load the provider's assembly.

namespace VistaDB.Provider
{
    /// <summary>
    /// Describes the provider; its type stands for the provider's assembly.
    /// </summary>
    public sealed class VistaDBProviderManifest
    {
    }
}
