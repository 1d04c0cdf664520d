/*
 * Adapts a Ninject kernel to the CommonServiceLocator interface. ServiceLocatorImplBase routes its
 * public lookups to DoGetInstance and DoGetAllInstances, which pass the service type and optional
 * key on to the kernel.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Ninject;

namespace daltaTo.Common.InversionOfControl
{
    public class NinjectServiceLocator : ServiceLocatorImplBase
    {
        public NinjectServiceLocator(IKernel kernel)
        {
            Kernel = kernel;
        }

        public IKernel Kernel { get; private set; }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return Kernel.Get(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return Kernel.GetAll(serviceType);
        }
    }
}
