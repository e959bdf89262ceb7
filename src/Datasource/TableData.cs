using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace BelneLia.Pims.Reporting.CaseComparison.Datasource
{
    public class TableData : DataSourceBase
    {
        #region Constructors
        public TableData()
        {
        }
        #endregion

        /// <summary>
        /// Reads the solution, model type id and model type text of the model in the given folder.
        /// Of several runs the one with the newest DateTime wins. Returns null when the database
        /// holds no run of the model.
        /// </summary>
        public Tuple<int, int, string> GetSolutionIdModelTypeId(string ConnectionString, string ModelDirectory, string ModelName)
        {
            var _serverOrPath = "";
            var _database = "";
            var lCorrectedConnsStr = VerifyAndProcessConnectionString(ConnectionString, ref _serverOrPath, ref _database);
            var lQuery = string.Format(SqlHelper.QrySolutionIdModelTypeId, ModelName, ModelDirectory);
            DataTable lTable = new DataTable();
            Fill(lCorrectedConnsStr, lQuery, lTable);

            DataRow lNewest = lTable.Select("", "DateTime DESC").FirstOrDefault();
            if (lNewest == null)
            {
                return null;
            }
            return new Tuple<int, int, string>(Convert.ToInt32(lNewest["SolutionId"]), Convert.ToInt32(lNewest["ModelTypeId"]), lNewest["Description"].ToString());
        }

        /// <summary>
        /// Reads the case rows of every model of the given type, in the "Cases" table layout with
        /// the Selected and Visible columns. Each row carries the database's ServerOrPath and
        /// DataSource and the given connection string.
        /// </summary>
        public DataTable ModelsOfSameType(string ConnectionString, int ModelTypeId)
        {
            var _serverOrPath = "";
            var _database = "";
            var lCorrectedConnsStr = VerifyAndProcessConnectionString(ConnectionString, ref _serverOrPath, ref _database);
            var lQuery = string.Format(SqlHelper.QryModelsOfSameModelType, _serverOrPath, _database, ModelTypeId, ConnectionString);
            DataTable lTable = SqlHelper.GetStubbedOutDataTable("Cases");
            Fill(lCorrectedConnsStr, lQuery, lTable);
            return lTable;
        }

        private void Fill(string ConnectionString, string Query, DataTable Table)
        {
            using (var lConn = new OleDbConnection(ConnectionString))
            {
                using (var lAdapter = new OleDbDataAdapter(Query, lConn))
                {
                    // Fill opens and closes the connection itself.
                    lAdapter.Fill(Table);
                }
            }
        }
    }
}
