/*
 * Runs a single-value model type query for a solution against an OLE DB source. The connection
 * string first goes through the base class normalization, and each query opens its own short-lived
 * connection.
 */
using System.Data.OleDb;
using System.Data;
using Belnelia.SupplyChain.DotNet.Util;

namespace BelneLia.Pims.Reporting.CaseComparison.Datasource
{
    public class ScalarData : DataSourceBase
    {
        #region Constructors
        public ScalarData()
        {
        }
        #endregion

        public string GetModelType(string ConnectionString, int SolutionId)
        {
            var _serverOrPath = "";
            var _database = "";
            var lModelType = "";

            // A null or empty connection string skips the query and returns an empty string.
            if (!string.IsNullOrEmpty(ConnectionString))
            {
                var lCorrectedConnsStr = VerifyAndProcessConnectionString(ConnectionString, ref _serverOrPath, ref _database);
                var lQuery = SqlHelper.QryModelType;
                // SolutionId fills the query template's format placeholder.
                lQuery = string.Format(lQuery, SolutionId);
                lModelType = (string)Execute(lCorrectedConnsStr, lQuery);
            }
            return lModelType;
        }

        private object Execute(string ConnectionString, string Query)
        {
            object lRtnValue = null;
            using (var lConn = new OleDbConnection(ConnectionString))
            {
                using (OleDbCommand lCmd = lConn.CreateCommand())
                {
                    lCmd.CommandText = Query;
                    lCmd.CommandType = CommandType.Text;

                    lConn.Open();
                    // Returns the first column of the first row, or null when no rows come back;
                    // the using blocks dispose the connection even if this throws.
                    lRtnValue = lCmd.ExecuteScalar();
                    lConn.Close();
                }
            }
            return lRtnValue;

        }
    }
}
