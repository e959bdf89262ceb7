/*
 * Code-behind of a WPF user control; its constructor only loads the control's XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace BelneLia.Pims.Reporting.CaseComparison.Controls
{
    /// <summary>
    /// Interaction logic for CaseGridControl.xaml
    /// </summary>
    public partial class CaseGridControl : UserControl
    {
        public CaseGridControl()
        {
            InitializeComponent();
        }
    }
}
