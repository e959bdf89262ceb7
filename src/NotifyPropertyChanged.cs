/*
 * Serves as the base for bindable classes. OnPropertyChanged raises PropertyChanged with the given
 * name and does nothing while no handler is subscribed.
 */
namespace BelneLia.Pims.Reporting.CaseComparison
{
    using System.ComponentModel;

    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
