// Stand-in for the Ninject dependency-injection container: the kernel's settings.

namespace Ninject
{
    /// <summary>Settings of a kernel.</summary>
    public class NinjectSettings
    {
        /// <summary>Gets or sets whether properties without a public setter are injected too.</summary>
        public bool InjectNonPublic { get; set; }
    }
}
