// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid
{
    /// <summary>The format conditions of a view.</summary>
    public class StyleFormatConditionCollection : Collection<StyleFormatCondition>
    {
        /// <summary>Gets the first condition whose tag equals the one given, or null.</summary>
        public StyleFormatCondition this[object tag]
        {
            get
            {
                foreach (var condition in this)
                {
                    if (Equals(condition.Tag, tag))
                    {
                        return condition;
                    }
                }
                return null;
            }
        }

        /// <summary>Adds several conditions.</summary>
        public void AddRange(StyleFormatCondition[] conditions)
        {
            foreach (var condition in conditions)
            {
                Add(condition);
            }
        }
    }
}
