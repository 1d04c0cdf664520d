// Stand-in for the Ninject dependency-injection container: the Get, TryGet and GetAll forms.

using System;
using System.Collections.Generic;
using System.Linq;
using Ninject.Planning.Bindings;
using Ninject.Syntax;

namespace Ninject
{
    /// <summary>The usual ways of asking a resolution root for services.</summary>
    public static class ResolutionExtensions
    {
        /// <summary>Gets the one instance of the service; throws when none or several bindings match.</summary>
        public static object Get(this IResolutionRoot root, Type service)
        {
            return Get(root, service, null);
        }

        /// <summary>Gets the one instance of the service bound under the name; a null name matches any binding.</summary>
        public static object Get(this IResolutionRoot root, Type service, string name)
        {
            return root.Resolve(root.CreateRequest(service, ByName(name), null, false, true)).First();
        }

        /// <summary>Gets the instance of <typeparamref name="T"/>, or its default when nothing resolves it.</summary>
        public static T TryGet<T>(this IResolutionRoot root)
        {
            return (T)(TryGet(root, typeof(T)) ?? default(T));
        }

        /// <summary>Gets the instance of <typeparamref name="T"/> bound under the name, or its default when none is.</summary>
        public static T TryGet<T>(this IResolutionRoot root, string name)
        {
            return (T)(TryGet(root, typeof(T), name) ?? default(T));
        }

        /// <summary>Gets the instance of the service, or null when nothing resolves it.</summary>
        public static object TryGet(this IResolutionRoot root, Type service)
        {
            return TryGet(root, service, null);
        }

        /// <summary>Gets the instance of the service bound under the name, or null when none is.</summary>
        public static object TryGet(this IResolutionRoot root, Type service, string name)
        {
            return root.Resolve(root.CreateRequest(service, ByName(name), null, true, true)).FirstOrDefault();
        }

        /// <summary>Gets an instance from every binding of the service.</summary>
        public static IEnumerable<object> GetAll(this IResolutionRoot root, Type service)
        {
            return root.Resolve(root.CreateRequest(service, null, null, true, false));
        }

        private static Func<IBindingMetadata, bool> ByName(string name)
        {
            if (name == null)
            {
                return null;
            }

            return m => m.Name == name;
        }
    }
}
