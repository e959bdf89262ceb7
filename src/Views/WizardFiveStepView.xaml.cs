using System.Windows;
using BelneLia.Pims.Reporting.CaseComparison.Properties;

namespace BelneLia.Pims.Reporting.CaseComparison.Views
{
    /// <summary>
    /// Interaction logic for WizardFiveStepView.xaml
    /// </summary>
    public partial class WizardFiveStepView : Window
    {
        public WizardFiveStepView(string Title, string ModelDir, string ModelName, string ConnectionString)
        {
            InitializeComponent();
            // The five step titles are passed to WizardViewModel in the same order as the tabs,
            // Tab1 through Tab5.
            var workflowStepNames = new string[5] { Properties.Resources.AddDataSources, Properties.Resources.SelectModels, Properties.Resources.SelectCases, Properties.Resources.DefineReportCriteria, Properties.Resources.ReviewSummary };
            DataContext = new WizardViewModel(Title, ModelDir, ModelName, ConnectionString, workflowStepNames);
            //Close this window when requested by the Implement view model
            ((WizardViewModel)DataContext).ClosingRequest += (sender, e) => Close();
            // Selections are saved for the next start however the window is closed.
            Closed += (sender, e) => ((WizardViewModel)DataContext).SaveSelections();
        }
    }
}
