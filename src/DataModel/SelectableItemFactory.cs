namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    public static class SelectableItemFactory
    {
        /// <summary>
        /// Creates an unselected node with no children; Parent is null for a top-level node.
        /// </summary>
        public static ISelectableItem Create(string Name, ISelectableItem Parent)
        {
            return new SelectableItem { NodeName = Name, Parent = Parent };
        }
    }
}
