/*
 * Gives any value a reflection session and reads from it. Reflection captures the item in a
 * closure handed to the session, and the other extensions get it back with GetInput to read a
 * property by name, list component-model property descriptors, or turn a property selector into a
 * string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Reflection
{
    public static class ReflectionSessionExtensions
    {
        public static IReflectionSession<TReflect> Reflection<TReflect>(this TReflect item)
        {
            return new ReflectionSession<TReflect>(() => { return item; });
        }

        /// <summary>
        /// Binding is public instance GetProperty with no IgnoreCase flag, so the name must match
        /// exactly. Any exception, such as a missing property, a null input or a throwing getter,
        /// yields false with a null value.
        /// </summary>
        public static bool TryLateBoundPropertyGet<TReflect>(this IReflectionSession<TReflect> reflectionSession, string propertyName, out object propertyValue)
        {
            try
            {
                var item = reflectionSession.GetInput();

                propertyValue = item.GetType().InvokeMember(propertyName, BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.Instance, null, item, null, System.Globalization.CultureInfo.CurrentCulture);

                return true;
            }
            catch
            {
                propertyValue = null;
                return false;
            }
        }

        public static IEnumerable<PropertyDescriptor> GetPropertyDescriptors<TReflect>(this IReflectionSession<TReflect> reflectionSession)
        {
            return TypeDescriptor.GetProperties(reflectionSession.GetInput()).OfType<PropertyDescriptor>();
        }

        /// <summary>
        /// For a session over a Type, overload resolution picks this overload, so the descriptors
        /// describe that type rather than System.Type itself.
        /// </summary>
        public static IEnumerable<PropertyDescriptor> GetPropertyDescriptors(this IReflectionSession<Type> reflectionSession)
        {
            return TypeDescriptor.GetProperties(reflectionSession.GetInput()).OfType<PropertyDescriptor>();
        }

        public static string GetPropertyName<TReflect>(this IReflectionSession<TReflect> source, Expression<Func<TReflect, object>> propertySelector)
        {
            return propertySelector.BuildExpressionString();
        }
    }
}
