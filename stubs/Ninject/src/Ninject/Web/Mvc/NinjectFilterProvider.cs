// Stand-in for the Ninject MVC extension: hands MVC the filters bound in a kernel.

using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Ninject.Web.Mvc
{
    /// <summary>Gives MVC an instance of every filter bound with BindFilter, resolved from the kernel.</summary>
    internal class NinjectFilterProvider : IFilterProvider
    {
        private readonly IKernel m_Kernel;

        public NinjectFilterProvider(IKernel kernel)
        {
            m_Kernel = kernel;
        }

        public IEnumerable<Filter> GetFilters(ControllerContext controllerContext, ActionDescriptor actionDescriptor)
        {
            return m_Kernel.GetAll(typeof(FilterBinding))
                .Cast<FilterBinding>()
                .Select(b => new Filter(m_Kernel.Get(b.FilterType), b.Scope, b.Order))
                .ToList();
        }
    }
}
