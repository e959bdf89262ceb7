namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// Enumerations shared by the data model and the wizard.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Kind of model; the text stored for a model type in the database names one of these.
        /// </summary>
        public enum ModelType
        {
            Standard,
            MultiPeriod,
            MultiPlant,
            MultiPeriodPlant
        }

        /// <summary>
        /// The grids whose columns can be shown or hidden.
        /// </summary>
        public enum ViewType
        {
            CaseView,
            DatasourceView,
            ModelView
        }
    }
}
