using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BelneLia.Pims.Reporting.CaseComparison.DataModel;

namespace BelneLia.Pims.Reporting.CaseComparison.Controls
{
    /// <summary>
    /// A Tree View for selecting Items.
    /// The ReportSectionList property must be set.
    /// </summary>
    public partial class ReportSectionTreeView : UserControl
    {

        /// <summary>
        /// Registered with no default value, so the collection is null until a caller sets it, and
        /// the tree then shows no sections. No change callback is registered, so replacing the
        /// collection relies only on the ItemsSource binding in the XAML.
        /// </summary>
        public static readonly DependencyProperty ReportSectionListProperty = DependencyProperty.Register(
            "ReportSectionList", typeof(ObservableCollection<ISelectableItem>), typeof(ReportSectionTreeView));

        public ObservableCollection<ISelectableItem> ReportSectionList
        {
            // The cast matches the registered property type, so a value of any other type cannot
            // be stored here.
            get => (ObservableCollection<ISelectableItem>)GetValue(ReportSectionListProperty);
            set => SetValue(ReportSectionListProperty, value);
        }

        public ReportSectionTreeView()
        {
            InitializeComponent();
        }
    }
}
