// Stand-in for the Ninject dependency-injection container: the fluent configuration of one binding.

using System;
using System.Threading;
using Ninject.Activation;
using Ninject.Planning.Bindings;

namespace Ninject.Syntax
{
    /// <summary>Configures one binding through the fluent syntax.</summary>
    internal class BindingBuilder<T> : IBindingToSyntax<T>, IBindingWhenInNamedWithOrOnSyntax<T>
    {
        private readonly Binding m_Binding;

        public BindingBuilder(Binding binding)
        {
            m_Binding = binding;
        }

        public IBindingConfiguration BindingConfiguration
        {
            get { return m_Binding; }
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> To<TImplementation>() where TImplementation : T
        {
            m_Binding.Target = BindingTarget.Type;
            m_Binding.Implementation = typeof(TImplementation);
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> ToSelf()
        {
            m_Binding.Target = BindingTarget.Self;
            m_Binding.Implementation = m_Binding.Service;
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> ToConstant(T value)
        {
            m_Binding.Target = BindingTarget.Constant;
            m_Binding.Constant = value;
            // A constant is one instance by nature, so it lives as long as the kernel.
            m_Binding.Scope = c => c.Kernel;
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<IContext, T> method)
        {
            m_Binding.Target = BindingTarget.Method;
            m_Binding.Method = c => method(c);
            return this;
        }

        public IBindingNamedWithOrOnSyntax<T> InSingletonScope()
        {
            m_Binding.Scope = c => c.Kernel;
            return this;
        }

        public IBindingNamedWithOrOnSyntax<T> InTransientScope()
        {
            m_Binding.Scope = null;
            return this;
        }

        public IBindingNamedWithOrOnSyntax<T> InThreadScope()
        {
            m_Binding.Scope = c => Thread.CurrentThread;
            return this;
        }

        public IBindingWithOrOnSyntax<T> Named(string name)
        {
            m_Binding.Metadata.Name = name;
            return this;
        }

        public IBindingWithOrOnSyntax<T> WithMetadata(string key, object value)
        {
            m_Binding.Metadata.Set(key, value);
            return this;
        }
    }
}
