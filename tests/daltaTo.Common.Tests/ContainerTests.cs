/*
 * Runs the real Bootstrapper and checks what its container resolves through the global service
 * locator. That includes the bootstrapper itself, types carrying Register attributes, a binding
 * added by a KernelRegistration subclass, and failure for an unbound contract. Greeter needs the
 * IGreeting that GreetingRegistration binds and every IPlugin, so resolving it shows that the type
 * discovery and the registration both ran.
 */
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using daltaTo.Common.Boot;
using daltaTo.Common.InversionOfControl;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class ContainerTests
    {
        [Fact]
        public void ResolvesBindingsAndRegisteredTypesFoundInTheBinFolder()
        {
            var bootstrapper = new Bootstrapper();
            Assert.True(bootstrapper.Run());
            var locator = ServiceLocator.Current;

            // The locator is read only after Run, and the bootstrapper is expected to be bound as
            // itself.
            Assert.Same(bootstrapper, locator.GetInstance<Bootstrapper>());
            var greeter = locator.GetInstance<IGreeter>();
            // A type registered under a contract is one instance under both.
            Assert.Same(greeter, locator.GetInstance<Greeter>());
            // This text proves GreetingRegistration ran with a log injected; without a log it
            // binds the other text.
            Assert.Equal("Hello from the registration", greeter.Greet());
            // Both plugins were registered under their contract and injected as one sequence.
            Assert.Equal(new[] { "a", "b" }, greeter.PluginNames.OrderBy(n => n));
            Assert.True(locator.GetKernel().CanGet<IGreeter>());

            IUnbound unbound;
            // IUnbound has no binding, so TryGetInstance reports false while GetInstance throws
            // ActivationException.
            Assert.False(locator.TryGetInstance(out unbound));
            Assert.Throws<ActivationException>(() => locator.GetInstance<IUnbound>());
            bootstrapper.Shutdown();
        }

        public interface IGreeter
        {
            string Greet();

            IEnumerable<string> PluginNames { get; }
        }

        public interface IPlugin
        {
            string Name { get; }
        }

        public interface IUnbound
        {
        }

        public interface IGreeting
        {
            string Text { get; }
        }

        /// <summary>
        /// Registered under IGreeter, yet the test expects the same instance when Greeter itself is
        /// resolved.
        /// </summary>
        [Register(typeof(IGreeter))]
        public class Greeter : IGreeter
        {
            private readonly IGreeting m_Greeting;
            private readonly IEnumerable<IPlugin> m_Plugins;

            public Greeter(IGreeting greeting, IEnumerable<IPlugin> plugins)
            {
                m_Greeting = greeting;
                m_Plugins = plugins;
            }

            public IEnumerable<string> PluginNames
            {
                get { return m_Plugins.Select(p => p.Name); }
            }

            public string Greet()
            {
                return m_Greeting.Text;
            }
        }

        /// <summary>
        /// PluginA and PluginB are private, and the test still expects both to be registered and
        /// injected.
        /// </summary>
        [Register(typeof(IPlugin))]
        private class PluginA : IPlugin
        {
            public string Name
            {
                get { return "a"; }
            }
        }

        [Register(typeof(IPlugin))]
        private class PluginB : IPlugin
        {
            public string Name
            {
                get { return "b"; }
            }
        }

        /// <summary>Found by the scan; binds what only a registration can: a constant built from its kernel's log.</summary>
        private class GreetingRegistration : KernelRegistration
        {
            protected override void RegisterCore()
            {
                // Log is checked so that the bound text shows whether the kernel's log reached the
                // registration.
                var text = Log != null ? "Hello from the registration" : "no log was injected";
                // A constant binding, so every resolution of IGreeting returns this one Greeting.
                Kernel.Bind<IGreeting>().ToConstant(new Greeting(text));
            }
        }

        private class Greeting : IGreeting
        {
            public Greeting(string text)
            {
                Text = text;
            }

            public string Text { get; private set; }
        }
    }
}
