namespace BelneLia.Pims.Reporting.CaseComparison
{
    using System;
    using System.Security.Principal;
    using System.Windows;
    using Belnelia.SupplyChain.DotNet.Util;
    using BelneLia.Pims.Reporting.CaseComparison.Constants;
    using BelneLia.Pims.Reporting.CaseComparison.Datasource;
    using BelneLia.Pims.Reporting.CaseComparison.DataModel;
    using BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant;
    using CaseComparison.supportClass;

    

    public class Utilities
    {
        /// <summary>
        /// Private so that the class is only used through its static members.
        /// </summary>
        private Utilities()
        {
        }

        /// <summary>
        /// Convert ID to ModelType
        /// </summary>
        /// <param name="ConnectionString">Connection string of the database</param>
        /// <param name="SolutionId">Id of the solution whose model type is read</param>
        /// <returns>The model type of the solution</returns>
        public static ModelType ConvertIdToModelType(string ConnectionString, int SolutionId)
        {
            string type;
            ScalarData scalarSpStandards = new ScalarData();
            type = scalarSpStandards.GetModelType(ConnectionString,SolutionId);
            // The model type text stored for the solution is mapped onto a ModelType value, so
            // stored texts and the enumeration have to stay in step.
            return Belnelia.SupplyChain.DotNet.Util.Utilities.StringToEnum<ModelType>(type);
        }       

        
    }
}
