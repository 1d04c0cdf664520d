using System;
using System.Linq;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// An implementation of IDbContextFactory that invokes the injected lambda when requested.
    /// </summary>
    public class ProviderDbContextFactory : IDbContextFactory
    {
        /// <summary>
        /// Create a new factory from the specified context provider
        /// </summary>
        /// <param name="contextProvider">A lambda or other delegate that returns the desired context on each invocation. Cannot be null</param>
        public ProviderDbContextFactory(Func<IDbContext> contextProvider)
        {
            // Checked here so that a missing delegate fails at construction rather than at the
            // first GetCurrent.
            if (contextProvider == null)
                throw new ArgumentNullException("contextProvider");

            _contextProvider = contextProvider;
        }

        private readonly Func<IDbContext> _contextProvider;

        public IDbContext GetCurrent()
        {
            // The delegate runs on every call. Whether it returns a new or shared context is up to
            // the delegate, and this factory neither caches nor disposes the result.
            return _contextProvider.Invoke();
        }
    }

}
