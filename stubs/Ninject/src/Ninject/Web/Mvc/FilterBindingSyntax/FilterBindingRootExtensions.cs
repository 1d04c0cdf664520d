// Stand-in for the Ninject MVC extension: binding MVC filters.

using System.Web.Mvc;
using Ninject.Syntax;

namespace Ninject.Web.Mvc.FilterBindingSyntax
{
    /// <summary>Binds MVC filters in a kernel.</summary>
    public static class FilterBindingRootExtensions
    {
        /// <summary>
        /// Binds the filter <typeparamref name="T"/> so that MVC applies it in the given scope and
        /// order; the returned binding chooses how long its instance lives.
        /// </summary>
        public static IBindingWhenInNamedWithOrOnSyntax<T> BindFilter<T>(this IBindingRoot kernel, FilterScope scope, int? order)
        {
            kernel.Bind<FilterBinding>().ToConstant(new FilterBinding(typeof(T), scope, order));
            return kernel.Bind<T>().ToSelf();
        }
    }
}
