using System.Collections.Generic;

namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// The columns of one grid, in the grid's order.
    /// </summary>
    public class ColumnListManager : List<ColumnManager>
    {
    }
}
