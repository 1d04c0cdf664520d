using Ninject;

namespace daltaTo.Common.InversionOfControl
{
    /// <summary>
    /// The kernel the bootstrapper creates. Steps and registrations take their dependencies
    /// through non-public properties marked [Inject], so those are injected too.
    /// </summary>
    public class DefaultKernel : StandardKernel
    {
        /// <summary>
        /// Initialises a kernel that injects non-public properties.
        /// </summary>
        public DefaultKernel()
            : base(new NinjectSettings { InjectNonPublic = true })
        {
        }
    }
}
