using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace daltaTo.Common.Extensions
{
    /// <summary>
    /// Reads attributes across a type's hierarchy.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Gets the first attribute of the given kind on the type, or null; with
        /// <paramref name="inherit"/> set, base classes are searched as well.
        /// </summary>
        public static TAttribute FindAttribute<TAttribute>(this Type type, bool inherit)
            where TAttribute : Attribute
        {
            return type.GetCustomAttributes(typeof(TAttribute), inherit).OfType<TAttribute>().FirstOrDefault();
        }

        /// <summary>
        /// Gets the attribute of the given kind declared nearest to the type: on the type itself,
        /// else on the closest base class, else on one of its interfaces; null when none has it.
        /// </summary>
        public static TAttribute GetTopMostAttribute<TAttribute>(this Type type)
            where TAttribute : Attribute
        {
            return type.IterateTypeHierarchy(t => t.GetCustomAttributes(typeof(TAttribute), false).OfType<TAttribute>()).FirstOrDefault();
        }

        /// <summary>
        /// Applies the selector to the type, then to each of its base classes from the nearest up,
        /// then to each of its interfaces, and joins the results in that order.
        /// </summary>
        public static IEnumerable<TResult> IterateTypeHierarchy<TResult>(this Type type, Func<Type, IEnumerable<TResult>> selector)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                foreach (var result in selector(current))
                {
                    yield return result;
                }
            }

            foreach (var contract in type.GetInterfaces())
            {
                foreach (var result in selector(contract))
                {
                    yield return result;
                }
            }
        }
    }
}
