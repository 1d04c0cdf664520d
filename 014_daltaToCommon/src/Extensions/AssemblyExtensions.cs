using System.Collections.Generic;

namespace daltaTo.Common.Extensions
{
    /// <summary>
    /// Facts about assembly files.
    /// </summary>
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The file extensions, without the dot, an assembly is stored under: a library first, then
        /// a program.
        /// </summary>
        public static readonly IEnumerable<string> AssemblyFileExtensions = new[] { "dll", "exe" };
    }
}
