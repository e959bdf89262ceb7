namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// A selected data source as saved in the settings; both values are stored encrypted.
    /// </summary>
    public class DatasourceData : IDataSource
    {
        public string DataSourceName { get; set; }

        public string ServerOrPath { get; set; }
    }
}
