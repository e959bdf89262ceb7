/*
 * Drives ShowHideColumnsViewModel over the case view's column list. Setting AllRowsSelected sets
 * every column, and RowCheckedCommand recomputes the header from the rows.
 */
using System.Linq;
using BelneLia.Pims.Reporting.CaseComparison.DataModel;
using BelneLia.Pims.Reporting.CaseComparison.ViewModels;
using Xunit;
using static BelneLia.Pims.Reporting.CaseComparison.DataModel.Constant;

namespace BelneLia.Pims.Reporting.CaseComparison.Tests
{
    public class ShowHideColumnsViewModelTests
    {
        [Fact]
        public void HeaderShowsOrHidesEveryColumnAndFollowsTheRows()
        {
            ColumnListManager columns = ColumnListManagerFactory.Create(ViewType.CaseView);
            var viewModel = new ShowHideColumnsViewModel { ColumnList = columns };
            // The case view's SqlHelper table yields eleven entries, one ColumnManager each.
            Assert.Equal(11, columns.Count);
            Assert.False(viewModel.AllRowsSelected);

            int solutionIdChanges = 0;
            // This counts the IsVisible notifications on the first column, to show that the header
            // sets each column exactly once.
            columns[0].PropertyChanged += (sender, e) => solutionIdChanges += e.PropertyName == "IsVisible" ? 1 : 0;
            viewModel.AllRowsSelected = true;
            Assert.All(columns, x => Assert.True(x.IsVisible));
            Assert.Equal(1, solutionIdChanges);

            columns.First(x => x.Name == "Case Name").IsVisible = false;
            // Changing one row does not update the header by itself here, so the test runs
            // RowCheckedCommand to recompute it from the rows.
            viewModel.RowCheckedCommand.Execute(null);
            Assert.False(viewModel.AllRowsSelected);
            Assert.Equal(10, columns.Count(x => x.IsVisible));

            columns.First(x => x.Name == "Case Name").IsVisible = true;
            viewModel.RowCheckedCommand.Execute(null);
            Assert.True(viewModel.AllRowsSelected);

            viewModel.AllRowsSelected = false;
            Assert.All(columns, x => Assert.False(x.IsVisible));
        }
    }
}
