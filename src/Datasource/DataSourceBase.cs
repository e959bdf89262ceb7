/*
 * Normalizes an OLE DB connection string and splits it into a server-or-folder part and a database
 * name, which are returned through the ref parameters, for both catalog-based and single-file
 * sources.
 */
using System.IO;
using System.Data.OleDb;
using Belnelia.SupplyChain.DotNet.Util;

namespace BelneLia.Pims.Reporting.CaseComparison.Datasource
{
    public class DataSourceBase
    {
        public string VerifyAndProcessConnectionString(string ConnectionString, ref string _serverOrPath, ref string _database)
        {
            _database = null;
            string lDB = null;
            OleDbConnectionStringBuilder csb = new OleDbConnectionStringBuilder(ConnectionString);

            _serverOrPath = csb.DataSource;  //could be server\instance or path + filename

            try
            {
                // Throws when the string has no Initial Catalog; the empty catch then leaves
                // _database null.
                lDB = csb["Initial Catalog"].ToString();
                _database = lDB;
                if (Utilities.IsMsOleDbSqlInstalled())
                {
                    csb.Provider = "MSOLEDBSQL.1";
                }
            }
            catch
            {
            }

            // Example: Data Source C:\models\plan.mdb with no Initial Catalog gives _database
            // plan.mdb and _serverOrPath C:\models.
            if (_database == null) //there was no Initial Catalog
            {
                _database = Path.GetFileName(_serverOrPath); //supporting only one mdb
                _serverOrPath = Path.GetDirectoryName(_serverOrPath);
            }
            var correctedConnectionStr=csb.ConnectionString;
            return correctedConnectionStr;
        }
    }
}
