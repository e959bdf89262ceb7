/*
 * Turns one of three SqlHelper column tables into a fresh ColumnListManager for a grid, with one
 * ColumnManager per table entry that holds the column's name and starting visibility.
 */
using System.Collections.Generic;
using BelneLia.Pims.Reporting.CaseComparison.Datasource;
using static BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant;

namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    public static class ColumnListManagerFactory
    {
        /// <summary>
        /// Builds the column list of a grid from its SqlHelper list of column names and whether
        /// each is shown at first.
        /// </summary>
        public static ColumnListManager Create(ViewType View)
        {
            IDictionary<string, bool> columns;
            // CaseView and any ViewType value outside the two named cases both go to the default
            // branch, so they share the case view's column table.
            switch (View)
            {
                case ViewType.DatasourceView:
                    columns = SqlHelper.ColumnListDatasourceView;
                    break;
                case ViewType.ModelView:
                    columns = SqlHelper.ColumnListModelView;
                    break;
                default:
                    columns = SqlHelper.ColumnListCaseView;
                    break;
            }

            ColumnListManager list = new ColumnListManager();
            // Each call builds new ColumnManager objects and copies the bools, so a visibility
            // change on one list touches neither another list nor the SqlHelper table.
            foreach (KeyValuePair<string, bool> column in columns)
            {
                list.Add(new ColumnManager { Name = column.Key, IsVisible = column.Value });
            }
            return list;
        }
    }
}
