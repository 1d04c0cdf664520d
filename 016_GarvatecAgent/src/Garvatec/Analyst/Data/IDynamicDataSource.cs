using System.Collections.Generic;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The source of the items of a list that a <see cref="BindingListController{TList, TItem}"/> keeps up to date.
    /// </summary>
    /// <typeparam name="TList">The type of the list.</typeparam>
    public interface IDynamicDataSource<TList>
    {
        /// <summary>
        /// Brings the list in line with the source: adds, removes and replaces its items.
        /// </summary>
        /// <param name="list">The list to update.</param>
        /// <param name="deferredUpdates">The items whose content changed without the list changing, which must be
        /// shown again (may be null).</param>
        void Synchronize(TList list, out IList<IDynamicData> deferredUpdates);

        /// <summary>
        /// The log category the controller writes about this source under.
        /// </summary>
        string LogCategory { get; }
    }
}
