/*
 * Holds the prompt, the button captions and the button visibility for the message box, and turns a
 * button press into a result number. The first button sets 1 and the second sets 2, and then the
 * closing request is raised so that the window closes. Every public property setter raises a
 * change notification so that bound controls refresh.
 */
namespace BelneLia.Pims.Reporting.CaseComparison
{
    using System.Windows.Input;
    using BelneLia.Pims.Reporting.CaseComparison.Commands;

    internal class CustomMsgBoxViewModel : ViewModelBase
    {
        /// <summary>
        /// These are the backing stores for the public properties below. Only the public setters
        /// notify, so assign through them if the view should update.
        /// </summary>
        private string _prompt { get; set; }
        private string _button1Text { get; set; }
        private string _button2Text { get; set; }
        private string _button1Visibility { get; set; }
        private string _button2Visibility { get; set; }
        /// <summary>
        /// This becomes 1 or 2 once a button is pressed and stays 0 otherwise.
        /// </summary>
        private int _selectedOption { get; set; }

        public string AppName { get{ return Properties.Resources.Title; } }


        public CustomMsgBoxViewModel(string prompt, string button1, string button2)
        {
            this.Prompt = prompt;
            this.Button1Text = button1;
            this.Button2Text = button2;
            // A null caption hides its button. For example, passing null for button2 gives
            // Button2Visibility "Collapsed", so a single-button prompt needs no other change.
            this.Button1Visibility = button1 != null ? "Visible" : "Collapsed";
            this.Button2Visibility = button2 != null ? "Visible" : "Collapsed";
        }

        public string Prompt
        {
            get { return _prompt; }
            set
            {
                _prompt = value;
                this.OnPropertyChanged("Prompt");
            }
        }

        public string Button1Text
        {
            get { return _button1Text; }
            set
            {
                _button1Text = value;
                this.OnPropertyChanged("Button1Text");
            }
        }

        public string Button2Text
        {
            get { return _button2Text; }
            set
            {
                _button2Text = value;
                this.OnPropertyChanged("Button2Text");
            }
        }        

        public int SelectedResult
        {
            get { return _selectedOption; }
            set
            {
                _selectedOption = value;
                this.OnPropertyChanged("SelectedResult");
            }
        }   
     
        public string Button1Visibility
        {
            get { return _button1Visibility; }
            set
            {
                _button1Visibility = value;
                this.OnPropertyChanged("Button1Visibility");
            }
        }

        public string Button2Visibility
        {
            get { return _button2Visibility; }
            set
            {
                _button2Visibility = value;
                this.OnPropertyChanged("Button2Visibility");
            }
        }

        public ICommand OnButton1Command
        {
            get
            {
                // A new command is built on every read, and the command parameter p is ignored.
                return new RelayCommandWith(p => this.Button1Command());
            }
        }

        public ICommand OnButton2Command
        {
            get
            {
                return new RelayCommandWith(p => this.Button2Command());
            }
        }
               
        private void Button1Command()
        {
            // The result is set before the closing request so that CustomMsgBox.ShowCustom finds
            // it after the dialog returns.
            this.SelectedResult = 1;
            this.OnClosingRequest();
        }

        private void Button2Command()
        {            
            this.SelectedResult = 2;
            this.OnClosingRequest();
        }

        protected override void OnClosingRequest()
        {
            base.OnClosingRequest();
        }
    }
}
