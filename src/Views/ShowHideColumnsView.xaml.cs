using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneLia.Pims.Reporting.CaseComparison.DataModel;
using BelneLia.Pims.Reporting.CaseComparison.ViewModels;

namespace BelneLia.Pims.Reporting.CaseComparison.Views
{
    /// <summary>
    /// Interaction logic for ShowHideColumnsView.xaml
    /// </summary>
    public partial class ShowHideColumnsView : Window
    {

        #region Constructors
        public ShowHideColumnsView()
        {
            InitializeComponent();
        }
        public ShowHideColumnsView(ColumnListManager ColumnStatusList)
        {
            InitializeComponent();
            var lViewModel = new ShowHideColumnsViewModel();
            // Setting ColumnList runs SelectAllRows, so the header checkbox matches the rows
            // before anything binds.
            lViewModel.ColumnList = ColumnStatusList;

            //ViewModel bound to the XAMl View - see xaml file
            DataContext = lViewModel;

            //Close this view when requested by the ViewModel
            lViewModel.ClosingRequest += (sender, e) => Close();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Click on window (but not on the checkbox), to all window  Drag Move
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // WindowStyle None leaves no title bar, so dragging is done here. Only the left button
            // may start it, because DragMove throws when that button is not down.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
        #endregion
    }
}
