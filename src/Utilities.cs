namespace BelneLia.Pims.Reporting.CaseComparison
{
    using System;
    using System.Diagnostics;
    using System.Security.Principal;
    using System.Windows;
    using Belnelia.SupplyChain.DotNet.Util;
    using BelneLia.Pims.Reporting.CaseComparison.Datasource;
    using BelneLia.Pims.Reporting.CaseComparison.DataModel;
    using static BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant;
    using Microsoft.Win32;

    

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
            ScalarData scalarData = new ScalarData();
            type = scalarData.GetModelType(ConnectionString,SolutionId);
            // The model type text stored for the solution is mapped onto a ModelType value, so
            // stored texts and the enumeration have to stay in step.
            return Belnelia.SupplyChain.DotNet.Util.Utilities.StringToEnum<ModelType>(type);
        }       

        /// <summary>
        /// Parses the text of an enumeration value through the library.
        /// </summary>
        public static T StringToEnum<T>(string Value)
        {
            return Belnelia.SupplyChain.DotNet.Util.Utilities.StringToEnum<T>(Value);
        }

        /// <summary>
        /// True when the MSOLEDBSQL OLE DB provider is registered on this computer.
        /// </summary>
        public static bool IsMsOleDbSqlInstalled()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("MSOLEDBSQL"))
            {
                return key != null;
            }
        }

        /// <summary>
        /// The 32-bit Program Files folder.
        /// </summary>
        public static string AspenX86InstallRoot()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
        }

        /// <summary>
        /// Opens the folder in the shell.
        /// </summary>
        public static void OpenFolder(string Folder)
        {
            Process.Start(Folder);
        }

        
    }
}
