namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// Data source wether it is dps or local file.
    /// </summary>
    public interface IDataSource
    {
        /// <summary>
        /// Display name of the source, kept apart from the address it is read from.
        /// </summary>
        string DataSourceName { get; set; }

        /// <summary>
        /// Holds either a server name or a file path, depending on the kind of source.
        /// </summary>
        string ServerOrPath { get; set; }
    }
}
