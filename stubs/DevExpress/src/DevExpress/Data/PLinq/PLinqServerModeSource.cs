// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections;
using System.ComponentModel;

namespace DevExpress.Data.PLinq
{
    /// <summary>
    /// A data source that serves the rows of an enumerable to a grid; Reload reads the enumerable again and tells
    /// the grid.
    /// </summary>
    public class PLinqServerModeSource : Component, IListSource
    {
        private readonly BindingList<object> m_Rows = new BindingList<object>();
        private IEnumerable m_Source;

        /// <summary>The rows served.</summary>
        public IEnumerable Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                Reload();
            }
        }

        /// <summary>Whether the list holds lists.</summary>
        bool IListSource.ContainsListCollection { get { return false; } }

        /// <summary>The rows as a list that reports its changes.</summary>
        IList IListSource.GetList()
        {
            return m_Rows;
        }

        /// <summary>Reads the source again.</summary>
        public void Reload()
        {
            m_Rows.RaiseListChangedEvents = false;
            m_Rows.Clear();
            if (m_Source != null)
            {
                foreach (var row in m_Source)
                {
                    m_Rows.Add(row);
                }
            }

            m_Rows.RaiseListChangedEvents = true;
            m_Rows.ResetBindings();
        }
    }
}
