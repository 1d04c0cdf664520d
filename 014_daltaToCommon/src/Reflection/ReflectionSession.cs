using System;
using daltaTo.Common.Data;

namespace daltaTo.Common.Reflection
{
    /// <summary>
    /// Holds the object a reflection session reads.
    /// </summary>
    public class ReflectionSession<TReflect> : FluentInput<TReflect>, IReflectionSession<TReflect>
    {
        /// <summary>
        /// Initialises the session from the function that supplies the object.
        /// </summary>
        public ReflectionSession(Func<TReflect> getInput)
            : base(getInput)
        {
        }
    }
}
