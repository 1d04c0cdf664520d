// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.Data.Filtering
{
    /// <summary>A condition on the rows of a list.</summary>
    public abstract class CriteriaOperator
    {
        /// <summary>Whether a row meets the condition, reading its fields through a getter.</summary>
        internal abstract bool Fit(Func<string, object> getValue);
    }
}
