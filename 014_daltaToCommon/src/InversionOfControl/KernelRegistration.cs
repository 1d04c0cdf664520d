namespace daltaTo.Common.InversionOfControl {
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using daltaTo.Common.Logging;

    using global::Ninject;

    /// <summary>
    ///   Provides the base implementation for Registration Kernels
    /// </summary>
    [Register]
    public abstract class KernelRegistration {
        /// <summary>
        /// Order constants are relative to one another so that infrastructure registrations sort
        /// well before application ones, e.g. Infrastructure.Services -20000, Application.Services
        /// -10000, Theming -9000, DataTemplates -8000.
        /// </summary>
        protected static class Ordering {
            public const int Default = 0;

            public static class Application {
                public const int Services = Infrastructure.Services + 10000;
                public const int Theming = Services + 1000;
                public const int DataTemplates = Theming + 1000;
            }

            public static class Infrastructure {
                public const int Services = -20000;
            }
        }

        /// <summary>
        /// Always 0 unless overridden; nothing in this class sorts by it, so callers must order
        /// registrations themselves.
        /// </summary>
        public virtual int Order {
            get { return 0; }
        }

        [Inject]
        protected IKernel Kernel {
            get; private set;
        }

        [Inject]
        protected ILog Log {
            get; private set;
        }

        /// <summary>
        ///   Registers the specified collection of <see cref="KernelRegistration" /> instances.
        /// </summary>
        /// <param name="registrations">
        ///   The collection of <see cref="KernelRegistration" /> instances to register.
        /// </param>
        /// <param name="degreeOfParallelisation">
        ///   The degree of parallelisation to be used while registering.  Defaults to 1.
        /// </param>
        public static void RegisterAll(IEnumerable<KernelRegistration> registrations, int degreeOfParallelisation = 1) {
            // With the default of 1 each phase runs sequentially; higher values let registrations
            // within a phase run concurrently and in no fixed order.
            var options = new ParallelOptions() { MaxDegreeOfParallelism = degreeOfParallelisation };
            // Each phase completes for every registration before the next phase starts, so
            // AfterRegistered can rely on all RegisterCore calls having finished.
            Parallel.ForEach(registrations, options, r => r.BeforeRegistered());
            Parallel.ForEach(registrations, options, r => r.Register());
            Parallel.ForEach(registrations, options, r => r.AfterRegistered());
        }

        /// <summary>
        ///   Registers all the services using the specified Kernel
        /// </summary>
        /// <remarks>
        ///   This method should only be called once per Service Locator
        /// </remarks>
        public virtual void Register() {
            // The timing scope is disposed even when RegisterCore throws, so failed registrations
            // are still timed.
            using (Log.DebugTiming("Registering services - {0}", GetType())) {
                try {
                    RegisterCore();
                }
                catch(Exception exception) {
                    Log.ErrorFormat("Unexpected error while registering services - {0}", exception, GetType());
                    // The exception is logged with the registration type and rethrown unchanged;
                    // Parallel.ForEach then surfaces it wrapped in an AggregateException.
                    throw;
                }
            }
        }

        protected virtual void BeforeRegistered() { }

        protected abstract void RegisterCore();

        protected virtual void AfterRegistered() { }
    }
}
