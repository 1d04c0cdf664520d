// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>The views of a grid control; adding a view ties it to the grid.</summary>
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        private readonly GridControl m_Owner;

        /// <summary>Wraps the view list of a grid.</summary>
        internal ViewRepositoryCollection(GridControl owner, IList<BaseView> views)
            : base(views)
        {
            m_Owner = owner;
        }

        /// <summary>Adds several views.</summary>
        public void AddRange(BaseView[] views)
        {
            foreach (var view in views)
            {
                Add(view);
            }
        }

        /// <summary>Ties the added view to the grid.</summary>
        protected override void InsertItem(int index, BaseView item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
                item.GridControl = m_Owner;
            }
        }
    }
}
