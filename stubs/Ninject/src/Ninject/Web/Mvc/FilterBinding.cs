// Stand-in for the Ninject MVC extension: a filter bound in a kernel.

using System;
using System.Web.Mvc;

namespace Ninject.Web.Mvc
{
    /// <summary>Records a filter type bound with BindFilter, with the scope and order MVC applies it in.</summary>
    internal class FilterBinding
    {
        public FilterBinding(Type filterType, FilterScope scope, int? order)
        {
            FilterType = filterType;
            Scope = scope;
            Order = order;
        }

        public Type FilterType { get; private set; }

        public FilterScope Scope { get; private set; }

        public int? Order { get; private set; }
    }
}
