using System.Windows.Controls;

namespace BelneLia.Pims.Reporting.CaseComparison.Controls
{
    /// <summary>
    /// Interaction logic for CaseView.xaml
    /// </summary>
    public partial class CaseView : UserControl
    {
        public CaseView()
        {
            InitializeComponent();
        }
    }
}
