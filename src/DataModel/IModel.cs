using System.Collections.Generic;

namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// Model holds information about a user's database for one user.
    /// </summary>
    public interface IModel
    {

        /// <summary>
        /// Used to open the model's database, with SelectStmtTimeout applied to select statements.
        /// </summary>
        string ConnectionString { get; set; }
        /// <summary>
        ///Path to model
        /// </summary>
        string ModelDir { get; set; }

        /// <summary>
        /// Name of Model
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Indicated that this is a Volume Basis
        /// </summary>
        bool IsVolBasis { get; set; }

        /// <summary>
        /// Timeout variable for database connection.
        /// </summary>
        int SelectStmtTimeout { get; set; }

        /// <summary>
        /// Identifies which stored solution of the model is read.
        /// </summary>
        int SolutionId { get; set; }

        /// <summary>
        /// Unit of measure label shown for non-gas quantities, with UomTextGas used for gas.
        /// </summary>
        string UomText { get; set; }

        /// <summary>
        /// Kept separate from UomText because gas quantities use their own unit label.
        /// </summary>
        string UomTextGas { get; set; }

        /// <summary>
        /// Represents the Type of Model. Collection of report sections that the ModelType has access to.
        /// </summary>
        Constant.ModelType ModelType { get; set; }

        /// <summary>
        /// An int representation of the Model Type that is set from the view/table
        /// Will convert this number for storage and conversions
        /// </summary>
        int ModelTypeId { get; set; }

        /// <summary>
        /// Collection of visible report sections for all case comparison UserControls.
        /// </summary>
        List<string> ReportSections { get; set; }

        /// <summary>
        /// Collection of visible report sections for the CostsAndPrices UserControl
        /// </summary>
        List<string> ReportSectionsCostAndPrices { get; set; }
    }
}
