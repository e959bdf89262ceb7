/*
 * Builds SQL text and table or grid defaults for comparing solution cases held in OLE DB data
 * sources. The query properties return composite-format templates whose {0}..{3} slots must be
 * filled with string.Format before the text is valid SQL. Every property builds a new string or
 * dictionary on each read, so a caller can change what it gets without touching later reads. No
 * member keeps state, and the private constructor means everything is used through the type name.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Text;

namespace BelneLia.Pims.Reporting.CaseComparison.Datasource
{
    public class SqlHelper
    {
        /// <summary>
        /// The only constructor is private, so no instance can be created.
        /// </summary>
        private SqlHelper() { }


        /// <summary>
        /// Parses the string with OleDbConnectionStringBuilder and returns just its Provider
        /// keyword; for example "Provider=P;Data Source=x" yields "P". A string the builder cannot
        /// parse makes it throw before anything is returned.
        /// </summary>
        public static string ConnectionType(string ConnectionString)
        {
            OleDbConnectionStringBuilder Cn = new OleDbConnectionStringBuilder(ConnectionString);
            return Cn.Provider;
        }

        /// <summary>
        /// Template for the model type of one solution: description, SolutionID and ModelTypeID.
        /// The inner m1 query keeps the highest modelId per solution and joins back to prModel for
        /// that row's modelTypeID, so a solution with several model rows still gives one type.
        /// </summary>
        public static string QryModelType
        {
            get
            {
                StringBuilder Qry = new StringBuilder(
                    "SELECT mt.description, m.SolutionID, m.ModelTypeID \n");
                Qry.Append(
                    "FROM \n");
                Qry.Append(
                    "(SELECT modelTypeID, m2.solutionID \n");
                Qry.Append(
                    "FROM (SELECT SolutionID, max(modelId) as [ModelId] \n");
                Qry.Append(
                    "     FROM prModel \n");
                Qry.Append(
                    "     GROUP BY solutionId) m1 \n");
                Qry.Append(
                    "INNER JOIN PrModel m2 ON m1.SolutionID = m2.SolutionID AND m1.ModelId = m2.ModelID \n");
                Qry.Append(
                    ") m INNER JOIN PrModelType mt ON mt.ModelTypeID = m.ModelTypeID \n");
                // {0} is placed without quotes, so the value must be a number such as 42.
                Qry.Append(
                    "WHERE solutionid = {0}");
                return Qry.ToString();
            }
        }

        /// <summary>
        /// Template listing cases of every solution whose model is named {2}. {0}, {1} and {3} are
        /// echoed back as constant columns (server or path, data source, connection string) so each
        /// row carries where it came from. SolutionId is aggregated with max while the other fields
        /// are grouped, so rows that differ only in solution id merge into the one with the largest
        /// id.
        /// </summary>
        public static string QryMaxSolnCaseId
        {
            get
            {
                StringBuilder Qry = new StringBuilder(
                    "Select '{0}' as [ServerOrPath], '{1}' as [DataSource], s.DateTime, max(c.solutionId) as [SolutionId], \n");
                Qry.Append(
                    "c.CaseID, c.Description, ObjectiveFunction, t.Description as SolutionStatus, \n");
                // The C# escape '\\' emits one backslash, so HomeDirectory "C:\Models" and
                // ModelName "A" give ModelDirectory "C:\Models\A".
                Qry.Append(
                    "HomeDirectory + '\\'+ ModelName as [ModelDirectory], ModelName, s.UserName, s.MachineName,  '{3}' as [ConnectionString]\n");
                Qry.Append(
                    "from(((prCase c \n");
                Qry.Append(
                    "inner join prModel m    on c.SolutionID = m.SolutionID) \n");
                Qry.Append(
                    "inner join Prsolution s on s.solutionId = c.solutionID) \n");
                Qry.Append(
                    "inner join PrSolutionStatus t on t.StatusID = c.SolutionStatus) \n");
                Qry.Append(
                    "where modelName = '{2}' \n");
                Qry.Append(
                    "group by s.DateTime,caseid, c.description, ObjectiveFunction,  t.Description,  \n");
                Qry.Append(
                    "HomeDirectory + '\\'+ ModelName, ModelName, s.UserName, s.MachineName \n");
                return Qry.ToString();
            }
        }

        /// <summary>
        /// Template listing cases whose solution's latest model has ModelTypeId {2}, inserted
        /// unquoted as a number. It returns the same columns as QryMaxSolnCaseId, with {0}, {1} and
        /// {3} again echoed as constants.
        /// </summary>
        public static string QryModelsOfSameModelType
        {
            get
            {
                StringBuilder Qry = new StringBuilder(
                    "Select '{0}' as [ServerOrPath], '{1}' as [DataSource], s.DateTime, max(c.solutionId) as [SolutionId], \n");
                Qry.Append(
                    "c.CaseID, c.Description, ObjectiveFunction, t.Description as SolutionStatus, \n");
                Qry.Append(
                    "HomeDirectory + '\\'+ ModelName as [ModelDirectory], ModelName, s.UserName, s.MachineName,  '{3}' as [ConnectionString]\n");
                Qry.Append(
                    "from (((prcase as c inner join prsolution as s on s.SolutionID = c.SolutionID) \n");
                // Subquery m keeps only the highest modelId for each solution, so a solution is
                // judged by its most recent model row.
                Qry.Append(
                    "inner join (select max(modelId) as [PrModelModelId], solutionId from prModel group by solutionId) as m on s.SolutionID = m.SolutionID) \n");
                Qry.Append(
                    "inner join PrSolutionStatus t on t.StatusID = c.SolutionStatus) \n");
                Qry.Append(
                    "left outer join prModel as prM on m.SolutionID = prM.SolutionID and m.PrModelModelId = prM.ModelID \n");
                // Because this filter reads a column of prM, rows where the outer join found no
                // model are dropped, leaving only matched models.
                Qry.Append(
                    "where prm.ModelTypeId = {2} \n");
                Qry.Append(
                    "group by s.DateTime, c.CaseID, c.Description, ObjectiveFunction, t.Description, HomeDirectory, HomeDirectory + '' + ModelName, ModelName, s.UserName, s.MachineName \n");
                // Sorts by model directory, then newest solution date first within each directory.
                Qry.Append(
                    "order by  HomeDirectory + '\\'+ ModelName , [datetime] desc \n");
                return Qry.ToString();
            }
        }

        /// <summary>
        /// Template returning date, latest solution id and model type for the model named {0} whose
        /// HomeDirectory plus a backslash plus {0} equals the full path {1}. {0} is used twice, so
        /// both the name and the path test must agree; for {0}="A" and {1}="C:\Models\A" a home
        /// directory of "C:\Models" matches.
        /// </summary>
        public static string QrySolutionIdModelTypeId
        {
            get
            {
                StringBuilder Qry = new StringBuilder();
                Qry.Append("Select \n");
                Qry.Append("  s.DateTime \n");
                Qry.Append(", max(s.solutionId) as [SolutionId] \n");
                Qry.Append(", m.modelTypeId \n");
                Qry.Append(", mt.Description \n");
                Qry.Append("from(prModel m \n");
                Qry.Append("inner join Prsolution s on s.solutionId = m.solutionID) \n");
                Qry.Append("inner join PrModelType mt on mt.ModelTypeID=m.ModelTypeID \n");
                Qry.Append("where modelName = '{0}'\n");
                Qry.Append("and HomeDirectory+'\\'+'{0}'='{1}' \n");
                Qry.Append("group by s.DateTime, m.modelTypeId, mt.Description\n");
                return Qry.ToString();
            }
        }


        /// <summary>
        /// Returns an empty table named Tablename with two flag columns, so new rows start
        /// unselected (Selected false) and shown (Visible true).
        /// </summary>
        public static DataTable GetStubbedOutDataTable(string Tablename)
        {
            DataTable dt = new DataTable(Tablename);
            dt.Columns.Add("Selected", typeof(bool)).DefaultValue = false;
            dt.Columns.Add("Visible", typeof(bool)).DefaultValue = true;
            return dt;
        }

        /// <summary>
        /// Maps case-grid column captions to their default visibility, where true means shown.
        /// Solution ID, Obj Func, Status and Machine start hidden.
        /// </summary>
        public static IDictionary<string, bool> ColumnListCaseView
        {
            get
            {
                return new Dictionary<string, bool>() {
                                                                                {"Solution ID", false},
                                                                                {"Case ID", true},
                                                                                {"Case Name", true},
                                                                                {"Model Name", true},
                                                                                {"Data Source", true},
                                                                                {"Date", true},
                                                                                {"Obj Func", false},
                                                                                {"Status", false},
                                                                                {"Model Directory", true},
                                                                                {"User Name", true},
                                                                                {"Machine", false},
                                                                            };
            }
        }

        /// <summary>
        /// Default visibility for the data source grid: the name is shown and the server or path is
        /// hidden.
        /// </summary>
        public static IDictionary<string, bool> ColumnListDatasourceView
        {
            get
            {
                return new Dictionary<string, bool>() {
                                                                                {"Data Source", true},
                                                                                {"Server Or Path", false},
                                                                            };
                
            }
        }

        /// <summary>
        /// Default visibility for the model grid; only Machine starts hidden.
        /// </summary>
        public static IDictionary<string, bool> ColumnListModelView
        {
            get
            {
                return new Dictionary<string, bool>() {
                                                                                {"Model Name", true},
                                                                                {"Data Source", true},
                                                                                {"Model Directory", true},
                                                                                {"User Name", true},
                                                                                {"Machine", false},
                                                                            };
                
            }
        }

    }
}
