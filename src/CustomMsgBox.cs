/*
 * Shows a modal prompt with up to two buttons. The constructor builds the view model, binds it as
 * the data context and closes the window when the view model raises its closing request.
 * ShowCustom then copies the chosen button number into SelectedResult.
 */
using System.Windows;
using System.Windows.Input;

namespace BelneLia.Pims.Reporting.CaseComparison
{
    /// <summary>
    /// Interaction logic for CustomMsgBox.xaml
    /// </summary>
    public partial class CustomMsgBox : Window
    {
        public int SelectedResult = 0;
        CustomMsgBoxViewModel _vm;

        public CustomMsgBox()
        {
            InitializeComponent();
        }

        public CustomMsgBox(string prompt, string Button1Text, string Button2Text)
        {
            InitializeComponent();

            this._vm = new CustomMsgBoxViewModel(prompt, Button1Text, Button2Text);
            this.DataContext = this._vm;
            this._vm.ClosingRequest += (sender, e) => this.Close();            
        }

        public bool? ShowCustom()
        {
            bool? result = this.ShowDialog();
            // This is read only after ShowDialog returns, so SelectedResult stays 0 if the window
            // was closed without pressing a button.
            this.SelectedResult = this._vm.SelectedResult;
            return result;
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

    }
}
