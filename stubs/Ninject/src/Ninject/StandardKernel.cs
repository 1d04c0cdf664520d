// Stand-in for the Ninject dependency-injection container: the kernel that holds bindings and activates instances.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Ninject.Activation;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Planning.Targets;
using Ninject.Syntax;

namespace Ninject
{
    /// <summary>
    /// A kernel with explicit bindings and implicit self bindings of concrete classes, constructor
    /// and property injection (sequences of a service take every binding of it), and singleton,
    /// transient and thread scopes.
    /// </summary>
    public class StandardKernel : IKernel
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // One lock guards bindings, kept instances and activation; it is re-entrant, so bindings'
        // methods may resolve from the kernel again.
        private readonly object m_Lock = new object();
        private readonly List<Binding> m_Bindings = new List<Binding>();
        private readonly Dictionary<object, Dictionary<Binding, object>> m_Kept = new Dictionary<object, Dictionary<Binding, object>>();
        private readonly HashSet<Binding> m_Activating = new HashSet<Binding>();
        private readonly NinjectSettings m_Settings;
        private bool m_Disposed;

        /// <summary>Creates a kernel with the given settings; it binds <see cref="IKernel"/> to itself.</summary>
        public StandardKernel(NinjectSettings settings)
        {
            m_Settings = settings ?? new NinjectSettings();
            Bind<IKernel>().ToConstant(this);
        }

        /// <summary>Starts a binding of the service <typeparamref name="T"/>.</summary>
        public IBindingToSyntax<T> Bind<T>()
        {
            return new BindingBuilder<T>(AddBinding(typeof(T)));
        }

        /// <summary>Starts a binding of the given service type.</summary>
        public IBindingToSyntax<object> Bind(Type service)
        {
            return new BindingBuilder<object>(AddBinding(service));
        }

        /// <summary>Creates a request for a service.</summary>
        public IRequest CreateRequest(Type service, Func<IBindingMetadata, bool> constraint, IEnumerable<IParameter> parameters, bool isOptional, bool isUnique)
        {
            return new Request(service, constraint, parameters, isOptional, isUnique, null);
        }

        /// <summary>Tells whether an explicit binding matches the request.</summary>
        public bool CanResolve(IRequest request)
        {
            lock (m_Lock)
            {
                return Matching(request).Any();
            }
        }

        /// <summary>
        /// Resolves the instances of every binding that matches the request. An unbound concrete
        /// class asked for without a constraint is bound to itself on first use.
        /// </summary>
        public IEnumerable<object> Resolve(IRequest request)
        {
            lock (m_Lock)
            {
                var bindings = Matching(request);
                if (bindings.Count == 0 && request.Constraint == null && IsSelfBindable(request.Service))
                {
                    bindings.Add(AddBinding(request.Service));
                }

                if (bindings.Count == 0)
                {
                    if (request.IsOptional)
                    {
                        return new object[0];
                    }

                    throw new ActivationException(string.Format("No binding of {0} matches the request{1}.", request.Service, Describe(request.Target)));
                }

                if (request.IsUnique && bindings.Count > 1)
                {
                    throw new ActivationException(string.Format("{0} bindings of {1} match the request{2}, where one was expected.", bindings.Count, request.Service, Describe(request.Target)));
                }

                return bindings.Select(b => Activate(b, request)).ToList();
            }
        }

        /// <summary>Injects the properties of an existing object and initialises it.</summary>
        public void Inject(object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            lock (m_Lock)
            {
                InjectProperties(instance);
            }
        }

        /// <summary>Disposes the disposable instances the kernel built and kept, and drops every binding.</summary>
        public void Dispose()
        {
            List<IDisposable> built;
            lock (m_Lock)
            {
                if (m_Disposed)
                {
                    return;
                }

                m_Disposed = true;
                built = Built(m_Kept.Values);
                m_Kept.Clear();
                m_Bindings.Clear();
            }

            built.ForEach(d => d.Dispose());
        }

        /// <summary>
        /// Drops the instances kept for a scope object (a request that ends) and disposes those the
        /// kernel built.
        /// </summary>
        internal void Release(object scope)
        {
            List<IDisposable> built;
            lock (m_Lock)
            {
                Dictionary<Binding, object> kept;
                if (!m_Kept.TryGetValue(scope, out kept))
                {
                    return;
                }

                m_Kept.Remove(scope);
                built = Built(new[] { kept });
            }

            built.ForEach(d => d.Dispose());
        }

        private static List<IDisposable> Built(IEnumerable<Dictionary<Binding, object>> kept)
        {
            // Constants and method results belong to whoever made them; only what the kernel
            // constructed is its to dispose.
            return kept.SelectMany(k => k)
                .Where(e => e.Key.Target == BindingTarget.Self || e.Key.Target == BindingTarget.Type)
                .Select(e => e.Value)
                .OfType<IDisposable>()
                .Distinct()
                .ToList();
        }

        private Binding AddBinding(Type service)
        {
            var binding = new Binding(service);
            lock (m_Lock)
            {
                m_Bindings.Add(binding);
            }

            return binding;
        }

        private List<Binding> Matching(IRequest request)
        {
            return m_Bindings
                .Where(b => b.Service == request.Service && (request.Constraint == null || request.Constraint(b.Metadata)))
                .ToList();
        }

        private object Activate(Binding binding, IRequest request)
        {
            var context = new Context(this, request);
            var scope = binding.Scope == null ? null : binding.Scope(context);
            Dictionary<Binding, object> kept = null;
            object instance;

            if (scope != null)
            {
                if (!m_Kept.TryGetValue(scope, out kept))
                {
                    m_Kept[scope] = kept = new Dictionary<Binding, object>();
                }

                if (kept.TryGetValue(binding, out instance))
                {
                    return instance;
                }
            }

            if (!m_Activating.Add(binding))
            {
                throw new ActivationException(string.Format("{0} depends on itself{1}.", binding.Service, Describe(request.Target)));
            }

            try
            {
                switch (binding.Target)
                {
                    case BindingTarget.Constant:
                        instance = binding.Constant;
                        break;
                    case BindingTarget.Method:
                        instance = binding.Method(context);
                        break;
                    default:
                        instance = Construct(binding.Implementation);
                        InjectProperties(instance);
                        break;
                }
            }
            finally
            {
                m_Activating.Remove(binding);
            }

            if (kept != null)
            {
                kept[binding] = instance;
            }

            return instance;
        }

        private object Construct(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ActivationException(string.Format("{0} cannot be built: it is abstract.", type));
            }

            var constructors = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).ToList();
            // A constructor marked [Inject] wins; otherwise the longest whose parameters can all be met.
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true))
                              ?? constructors.FirstOrDefault(c => c.GetParameters().All(CanMeet))
                              ?? constructors.FirstOrDefault();
            if (constructor == null)
            {
                throw new ActivationException(string.Format("{0} cannot be built: it has no public constructor.", type));
            }

            var arguments = constructor.GetParameters().Select(p => ResolveParameter(constructor, p)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private bool CanMeet(ParameterInfo parameter)
        {
            var type = parameter.ParameterType;
            return parameter.HasDefaultValue || ElementOf(type) != null || IsSelfBindable(type)
                   || m_Bindings.Any(b => b.Service == type);
        }

        private object ResolveParameter(ConstructorInfo constructor, ParameterInfo parameter)
        {
            var optional = parameter.HasDefaultValue || parameter.IsDefined(typeof(OptionalAttribute), true);
            var value = ResolveTarget(new Target(constructor, parameter.ParameterType, optional));
            return value == null && parameter.HasDefaultValue ? parameter.DefaultValue : value;
        }

        private void InjectProperties(object instance)
        {
            var type = instance.GetType();
            // Private properties of base classes are not seen through the derived type, so each
            // base is read for its own.
            var properties = type.GetProperties(InstanceMembers).ToList();
            for (var level = type.BaseType; level != null; level = level.BaseType)
            {
                properties.AddRange(level.GetProperties(InstanceMembers | BindingFlags.DeclaredOnly)
                    .Where(p => p.GetAccessors(true).All(a => a.IsPrivate)));
            }

            foreach (var property in properties.Where(p => p.IsDefined(typeof(InjectAttribute), true) && p.GetIndexParameters().Length == 0))
            {
                // A private setter of a base class is reachable only through its declaring type.
                var setter = property.DeclaringType.GetProperty(property.Name, InstanceMembers | BindingFlags.DeclaredOnly).GetSetMethod(true);
                if (setter == null || (!setter.IsPublic && !m_Settings.InjectNonPublic))
                {
                    continue;
                }

                var target = new Target(property, property.PropertyType, property.IsDefined(typeof(OptionalAttribute), true));
                var value = ResolveTarget(target);
                if (value != null || !target.IsOptional)
                {
                    setter.Invoke(instance, new[] { value });
                }
            }

            var initializable = instance as IInitializable;
            if (initializable != null)
            {
                initializable.Initialize();
            }
        }

        private object ResolveTarget(Target target)
        {
            var element = ElementOf(target.Type);
            if (element == null)
            {
                return Resolve(new Request(target.Type, null, null, target.IsOptional, true, target)).FirstOrDefault();
            }

            var all = Resolve(new Request(element, null, null, true, false, target)).ToList();
            var array = Array.CreateInstance(element, all.Count);
            for (var i = 0; i < all.Count; i++)
            {
                array.SetValue(all[i], i);
            }

            return array;
        }

        private static Type ElementOf(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }

            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? type.GetGenericArguments()[0] : null;
        }

        private static bool IsSelfBindable(Type type)
        {
            return !type.IsInterface && !type.IsAbstract && !type.IsValueType && !type.IsArray && type != typeof(string) && !type.ContainsGenericParameters;
        }

        private static string Describe(ITarget target)
        {
            return target == null ? string.Empty : string.Format(" for {0}.{1}", target.Member.DeclaringType, target.Member.Name);
        }
    }
}
