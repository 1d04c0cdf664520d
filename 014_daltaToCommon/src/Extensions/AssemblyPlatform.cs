/*
 * Enumerates assembly target platforms, with Unknown as the zero value.
 */
namespace daltaTo.Common.Extensions
{
    public enum AssemblyPlatform
    {
        Unknown,
        Any,
        x86,
        x64
    }
}
