namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// Describes one column and whether it is shown, keyed by the name of a generated view or
    /// table.
    /// </summary>
    public interface IColumnManager
    {
        /// <summary>
        /// Visiblity of column
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Name of python(dynamic) generated view/table
        /// </summary>
        string Name { get; set; }
    }
}
