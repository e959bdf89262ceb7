using System.Windows;
using BelneLia.Pims.Reporting.CaseComparison.Properties;

namespace BelneLia.Pims.Reporting.CaseComparison.Views
{
    /// <summary>
    /// Interaction logic for WizardView.xaml
    /// </summary>
    public partial class WizardView : Window
    {
        public WizardView(string Title, string ModelDir, string ModelName, string ConnectionString)
        {
            InitializeComponent();
            // The two step titles follow the tab order: Select Cases, then Define Report Criteria.
            var workflowStepNames = new string[2] { Properties.Resources.SelectCases, Properties.Resources.DefineReportCriteria };
            DataContext = new WizardViewModel(Title, ModelDir, ModelName, ConnectionString, workflowStepNames);
            //Close this window when requested by the Implement view model
            ((WizardViewModel)DataContext).ClosingRequest += (sender, e) => Close();
            // Selections are saved for the next start however the window is closed.
            Closed += (sender, e) => ((WizardViewModel)DataContext).SaveSelections();
        }

        ~WizardView()
        {
        }
    }
}
