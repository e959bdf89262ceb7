/*
 * A plain settable holder of a model's connection, folder, solution, model type, unit texts, query
 * timeout and report section names. ModelFactory fills the connection, identity and section
 * properties, and leaves IsVolBasis, SelectStmtTimeout and the unit texts at their defaults.
 */
using System.Collections.Generic;

namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// The model the wizard was started with.
    /// </summary>
    public class Model : IModel
    {
        public string ConnectionString { get; set; }

        public string ModelDir { get; set; }

        public string Name { get; set; }

        public bool IsVolBasis { get; set; }

        public int SelectStmtTimeout { get; set; }

        public int SolutionId { get; set; }

        public string UomText { get; set; }

        public string UomTextGas { get; set; }

        public Constant.ModelType ModelType { get; set; }

        public int ModelTypeId { get; set; }

        public List<string> ReportSections { get; set; }

        public List<string> ReportSectionsCostAndPrices { get; set; }
    }
}
