namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// A selected model as saved in the settings. ModelName and ModelDirectory are stored in clear
    /// text, the other values encrypted.
    /// </summary>
    public class ModelData : DatasourceData
    {
        public string ModelName { get; set; }

        public string ModelDirectory { get; set; }

        public string Username { get; set; }

        public string Machinename { get; set; }
    }
}
