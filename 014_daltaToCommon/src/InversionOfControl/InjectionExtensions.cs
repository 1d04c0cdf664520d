/*
 * Adds Ninject kernel helpers for a common service locator, safe resolution checks,
 * default-binding metadata and attribute-driven auto-registration. InitialiseLocator wraps the
 * kernel in a NinjectServiceLocator and publishes it globally; the TryGetInstance, GetKernel and
 * Inject helpers then reach back to that kernel by casting the locator. WhereRequiresRegistration
 * feeds concrete types carrying RegisterAttribute to RegisterBindingGenerator, which binds each
 * declared contract and applies the scope taken from LifetimeAttribute and the default marking
 * taken from MultiplicityAttribute.
 */
namespace daltaTo.Common.InversionOfControl {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using daltaTo.Common.Extensions;

    using CommonServiceLocator;

    using Ninject;
    using Ninject.Activation;
    using Ninject.Extensions.Conventions.BindingGenerators;
    using Ninject.Extensions.Conventions.Syntax;
    using Ninject.Modules;
    using Ninject.Parameters;
    using Ninject.Planning.Bindings;
    using Ninject.Syntax;

    public static class InjectionExtensions {
        /// <summary>
        /// Metadata key set to true by AsDefault, so consumers can filter bindings by it.
        /// </summary>
        public const string DefaultKey = "Default";

        public static IKernel InitialiseLocator(this IKernel kernel) {
            var serviceLocator = new NinjectServiceLocator(kernel);
            // Binding the locator as a constant lets it be injected; the static provider below
            // returns the same instance.
            kernel.Bind<IServiceLocator>().ToConstant(serviceLocator);
            ServiceLocator.SetLocatorProvider(() => serviceLocator);
            return kernel;
        }

        public static void WhereRequiresRegistration(this ISelectSyntax binding) {
            binding
                .Select(RequiresAutoRegistration)
                .BindWith(new RegisterBindingGenerator());
        }

        public static bool CanGet<T>(this IKernel kernel) {
            return kernel.CanGetInternal(typeof(T));
        }

        public static bool CanGet<T>(this IKernel kernel, string name) {
            return kernel.CanGetInternal(typeof(T), m => m.Name == name);
        }

        public static bool CanGet(this IKernel kernel, Type type) {
            return kernel.CanGetInternal(type);
        }

        public static bool CanGet(this IKernel kernel, Type type, string name) {
            return kernel.CanGetInternal(type, m => m.Name == name);
        }

        public static bool TryGetInstance<T>(this IServiceLocator serviceLocator, out T obj) where T : class {
            obj = serviceLocator.GetKernel().TryGet<T>();
            // Success means a non-null result; TryGet yields null instead of throwing when nothing
            // resolves.
            return !object.Equals(obj, null);
        }

        public static bool TryGetInstance<T>(this IServiceLocator serviceLocator, string name, out T obj) where T : class {
            obj = serviceLocator.GetKernel().TryGet<T>(name);
            return !object.Equals(obj, null);
        }

        public static bool TryGetInstance(this IServiceLocator serviceLocator, Type type, out object obj) {
            obj = serviceLocator.GetKernel().TryGet(type);
            return !object.Equals(obj, null);
        }

        public static bool TryGetInstance(this IServiceLocator serviceLocator, string name, Type type, out object obj) {
            obj = serviceLocator.GetKernel().TryGet(type, name);
            return !object.Equals(obj, null);
        }

        public static IKernel GetKernel(this IServiceLocator serviceLocator) {
            // Only works for locators created as NinjectServiceLocator, such as the one from
            // InitialiseLocator; any other implementation makes this cast throw
            // InvalidCastException.
            return ((NinjectServiceLocator)serviceLocator).Kernel;
        }

        public static void Inject(this IServiceLocator serviceLocator, object obj) {
            serviceLocator.GetKernel().Inject(obj);
        }

        public static IBindingWithOrOnSyntax<T> AsDefault<T>(this IBindingNamedWithOrOnSyntax<T> binding) {
            return binding.WithMetadata(DefaultKey, true);
        }
        public static IBindingWithOrOnSyntax<T> AsDefault<T>(this IBindingWhenInNamedWithOrOnSyntax<T> binding) {
            return binding.WithMetadata(DefaultKey, true);
        }

        internal static bool HasNinjectModules(this Assembly assembly) {
            return assembly.GetTypes().Any(IsLoadableModule);
        }
        internal static IEnumerable<INinjectModule> GetNinjectModules(this Assembly assembly) {
            // The query is deferred, so each enumeration creates fresh module instances through
            // the parameterless constructor.
            return assembly.GetTypes().Where(IsLoadableModule).Select(type => Activator.CreateInstance(type) as INinjectModule);
        }

        private static bool RequiresAutoRegistration(this Type type) {
            if (type.IsAbstract || type.IsInterface) {
                return false;
            }

            return type.FindAttribute<RegisterAttribute>(true) != null;
        }
        private static bool IsLoadableModule(this Type type) {
            return typeof(INinjectModule).IsAssignableFrom(type) &&
                   !type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null;
        }

        private static IBindingNamedWithOrOnSyntax<object> BuildLifetime(this Lifetime lifetime, IBindingWhenInNamedWithOrOnSyntax<object> binding) {
            switch (lifetime) {
                case Lifetime.Singleton: return binding.InSingletonScope();
                case Lifetime.Transient: return binding.InTransientScope();
                case Lifetime.Thread: return binding.InThreadScope();
                // Any unlisted Lifetime value falls back to singleton scope, the same as when no
                // LifetimeAttribute is present.
                default: return binding.InSingletonScope();
            }
        }

        private static bool CanGetInternal(this IKernel kernel, Type type, Func<IBindingMetadata, bool> condition = null) {
            // The request is marked optional and unique; the condition, when given, filters
            // bindings by their metadata, for example by name.
            var request = kernel.CreateRequest(type, condition, new IParameter[0], true, true);
            if (kernel.CanResolve(request)) {
                return true;
            }

            // With no matching binding, still reports true for closed concrete reference types
            // other than string, which Ninject can self-bind implicitly; the name condition is not
            // applied in this fallback.
            return !type.IsInterface && !type.IsAbstract && !type.IsValueType && type != typeof(string) && !type.ContainsGenericParameters;
        }

        class RegisterBindingGenerator : IBindingGenerator {
            public IEnumerable<IBindingWhenInNamedWithOrOnSyntax<object>> CreateBindings(Type type, IBindingRoot bindingRoot) {
                var lifetimeAttribute = type.GetTopMostAttribute<LifetimeAttribute>();
                // With no LifetimeAttribute, bindings default to singleton scope.
                var lifetime = lifetimeAttribute == null ? Lifetime.Singleton : lifetimeAttribute.Lifetime;

                var multiplicityAttribute = type.GetTopMostAttribute<MultiplicityAttribute>();
                var multiplicity = multiplicityAttribute != null ? multiplicityAttribute.Multiplicity : (Multiplicity?)null;

                var registrations = type
                    .IterateTypeHierarchy(BuildRegisterAttributes)
                    .Select(r =>
                            r != type
                                ? bindingRoot.Bind(r).ToMethod(c => c.Kernel.Get(type))
                                : bindingRoot.Bind(r).ToSelf())
                    .ToArray();

                for (var i = 0; i < registrations.Length; i++) {
                    var binding = lifetime.BuildLifetime(registrations[i]);
                    if (multiplicity == Multiplicity.Default) {
                        // Only an explicit Multiplicity.Default marks the bindings; a null or
                        // other multiplicity leaves them unmarked.
                        binding.AsDefault();
                    }
                }

                if (!registrations.Any(b => b.BindingConfiguration.Target == BindingTarget.Self)) {
                    // If no attribute named the concrete type itself, a self binding with the same
                    // lifetime is added so that the contract ToMethod calls can resolve it; this
                    // extra binding is not included in the returned array.
                    lifetime.BuildLifetime(bindingRoot.Bind(type).ToSelf());
                }

                return registrations;
            }

            private static IEnumerable<Type> BuildRegisterAttributes(Type type) {
                // An attribute without a ContractType registers the type that carries it; for
                // example [Register] on class A yields A itself.
                return type.GetCustomAttributes<RegisterAttribute>(false).Select(r => r.ContractType ?? type);
            }
        }
    }
}
