namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// One grid column and whether it is shown. Raises PropertyChanged for IsVisible, so a header
    /// click in the column dialog reaches every row's check box and the grid itself.
    /// </summary>
    public class ColumnManager : NotifyPropertyChanged, IColumnManager
    {
        private bool _isVisible;

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public string Name { get; set; }
    }
}
