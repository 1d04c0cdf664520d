/*
 * Declares attributes that describe how a class or interface is registered with an
 * inversion-of-control container: its multiplicity, the contract types it is registered under, and
 * its lifetime.
 */
using System;

namespace daltaTo.Common.InversionOfControl
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public class MultiplicityAttribute : Attribute
    {
        public MultiplicityAttribute(Multiplicity multiplicity)
        {
            Multiplicity = multiplicity;
        }

        public Multiplicity Multiplicity { get; private set; }
    }

    /// <summary>
    /// AllowMultiple lets one class be registered under several contracts, with one attribute per
    /// contract type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute()
        {
            ContractType = null;
        }

        /// <summary>
        /// An explicit contract type must not be null. Only the parameterless constructor leaves
        /// ContractType null.
        /// </summary>
        public RegisterAttribute(Type contractType)
        {
            if (contractType == null)
                throw new ArgumentNullException("contractType");

            ContractType = contractType;
        }

        public Type ContractType { get; private set; }
    }

    /// <summary>
    /// Lifetime applies to classes only, while Multiplicity and Register may also be put on
    /// interfaces. All three attributes are inherited by derived types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class LifetimeAttribute : Attribute
    {
        public LifetimeAttribute(Lifetime lifetime)
        {
            Lifetime = lifetime;
        }

        public Lifetime Lifetime { get; private set; }
    }
}
