/*
 * Declares binding options: a Lifetime of singleton, transient or per thread, and a Multiplicity
 * of single, multiple or default.
 */
using System;
using Ninject;
using Ninject.Activation;
using Ninject.Extensions.Conventions;

namespace daltaTo.Common.InversionOfControl
{
    public enum Lifetime
    {
        Singleton,
        Transient,
        Thread
    }

    public enum Multiplicity
    {
        Single,
        Multiple,
        Default
    }
}
