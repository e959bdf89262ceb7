namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// A selected case as saved in the settings: its model, and the case within one solution.
    /// </summary>
    public class CaseData : ModelData
    {
        public int CaseId { get; set; }

        public int SolutionId { get; set; }
    }
}
