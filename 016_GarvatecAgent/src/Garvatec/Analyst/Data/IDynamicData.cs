namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// An item of a list kept up to date by a <see cref="BindingListController{TList, TItem}"/> whose content can
    /// change without the list changing; a data source names such items so the controller shows them again.
    /// </summary>
    public interface IDynamicData
    {
    }
}
