/*
 * Adds a ClosingRequest event to property notification, which derived view models raise through
 * OnClosingRequest to ask their view to close.
 */
using System;

namespace BelneLia.Pims.Reporting.CaseComparison
{
    public class ViewModelBase : NotifyPropertyChanged
    {
        public event EventHandler ClosingRequest;

        protected virtual void OnClosingRequest()
        {
            if (ClosingRequest != null)
            {
                ClosingRequest(this, EventArgs.Empty);
            }
        }
    }
}
