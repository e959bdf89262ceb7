/*
 * Builds the Model for the wizard from values its caller has already read, and pairs them with
 * fixed lists of report section names.
 */
using System.Collections.Generic;
using static BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant;

namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    public static class ModelFactory
    {
        /// <summary>
        /// Creates the model with the report sections that the wizard offers. Only COSTS &amp;
        /// PRICES has sub sections.
        /// </summary>
        public static IModel Create(string ModelDirectory, string ModelName, string ConnectionString, ModelType Type, int ModelTypeId, int SolutionId)
        {
            // IsVolBasis, SelectStmtTimeout, UomText and UomTextGas are not set here, so they
            // start as false, 0, null and null until a caller assigns them. Each call makes new
            // section lists, so editing one model's list leaves other models alone.
            return new Model
            {
                ModelDir = ModelDirectory,
                Name = ModelName,
                ConnectionString = ConnectionString,
                ModelType = Type,
                ModelTypeId = ModelTypeId,
                SolutionId = SolutionId,
                ReportSections = new List<string> { "PRODUCT SALES", "RAW MATERIAL PURCHASES", "UNIT CAPACITIES", "BLEND PROPERTIES", "COSTS & PRICES" },
                ReportSectionsCostAndPrices = new List<string> { "PRODUCT SALES", "RAW MATERIAL PURCHASES", "UTILITIES" }
            };
        }
    }
}
