using System.Collections.ObjectModel;

namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// Tree View Item Object used in the ReportSectionTreeView control.
    /// </summary>
    public interface ISelectableItem
    {
        /// <summary>
        /// Collection of ISelectableItem's that are children of this object.
        /// </summary>
        ObservableCollection<ISelectableItem> Children { get; set; }

        /// <summary>
        /// Flag that indicates this item has been selected.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Name of Item.
        /// </summary>
        string NodeName { get; set; }

        /// <summary>
        /// Reference to Parent ISelectableItem.
        /// </summary>
        ISelectableItem Parent { get; set; }
    }
}
