using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using BelneLia.Pims.Reporting.CaseComparison.Commands;
using BelneLia.Pims.Reporting.CaseComparison.DataModel;
using BelneLia.Pims.Reporting.CaseComparison.Properties;
using System.Data;
using System;


namespace BelneLia.Pims.Reporting.CaseComparison.ViewModels
{
    /// <summary>
    /// Dialog state for showing or hiding columns: one checkbox per column, plus a header checkbox
    /// that is checked only when every column is visible.
    /// </summary>
    class ShowHideColumnsViewModel : NotifyPropertyChanged
    {
        #region Private members variables
        ColumnListManager _columnList;
        bool _allRowsSelected;
        /// <summary>
        /// True only while a header click is pushing its value to every row, so per-row callbacks
        /// do not recompute the header partway through.
        /// </summary>
        private bool _allRowsSelectedActivated;
        /// <summary>
        /// While set, assigning AllRowsSelected updates only the header check mark and does not
        /// push the value back to the rows.
        /// </summary>
        private bool _setCheckMarkHeaderOnlyDontUpdate;

        #endregion

        #region Resource properties
        public string ColumnName
        {
            get { return Resources.ColumnName; }
        }

        #endregion

        #region public members
        public ColumnListManager ColumnList
        {
            get { return _columnList; }
            set
            {
                _columnList = value;
                // Brings the header checkbox in line with the new list; with a null list nothing
                // changes.
                SelectAllRows();
            }
        }

        public bool AllRowsSelected
        {
            get { return _allRowsSelected; }

            set
            {
                _allRowsSelected = value;

                //The flag setCheckMarkHeaderOnlyDontUpdate is used to avoid looping
                if (!_setCheckMarkHeaderOnlyDontUpdate)
                {
                    // The flag is raised around the bulk update so RowChecked, firing for each
                    // changed row, skips recalculating the header.
                    _allRowsSelectedActivated = true;
                    SelectAllRows();
                    _allRowsSelectedActivated = false;
                }
                // Raised on both paths so the header checkbox also shows values set from code.
                OnPropertyChanged("AllRowsSelected");
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// RelayCommand for OnOK  invoked by the OK Button
        /// Close the current window
        /// </summary>
        public ICommand OnOKCommand
        {
            get { return new RelayCommand(OnOK); }
        }

        /// <summary>
        ///  Command called when user Selects or CLears the row Checkbox
        /// </summary>
        /// <param name="row">A DataRowView containing data for the row</param>
        public ICommand RowCheckedCommand
        {
            get
            {
                return new RelayCommandWith((SelectedRow) => RowChecked(SelectedRow));
            }
        }

        /// <summary>
        /// Command called when user changes the Row Selection
        /// </summary>
        /// <param name="row">A IList containing the set of selected rows</param>
        public ICommand RowSelectionChangedCommand
        {
            get
            {
                return new RelayCommandWith((selectedItems) => RowSelectionChanged(selectedItems));
            }
        }
        #endregion

        #region Constructors
        public ShowHideColumnsViewModel()
        {
            _allRowsSelectedActivated = false;
        }
        #endregion

        #region Public Methods
        public void OnOK()
        {
            OnClosingRequest();
        }
        /// <summary>
        /// Call Back when user toggles checkbox on a specific row
        /// </summary>
        /// <param name="SelectedRow">A DataRowView holding the data for the row</param>
        public void RowChecked(object SelectedRow)
        {
            // SelectedRow must be a DataRowView, or this cast throws.
            DataRowView lSelectedRow = (DataRowView)SelectedRow;

            // A single row toggle re-derives the header state, unless the header is already
            // updating every row.
            if (!_allRowsSelectedActivated)
                SelectAllRows();
        }
        #endregion


        #region Private/Internal Methods

        /// <summary>
        /// Delegate called when Selection in the grid changes
        /// </summary>
        /// <param name="SelectedItems">IList of ColumnManager items that correspond to the currently Selected rows in the collection</param>
        public void RowSelectionChanged(object SelectedItems)
        {
            // SelectedItems must be an IList of ColumnManager items, or Cast throws on
            // enumeration.
            foreach (ColumnManager lColumn in ((System.Collections.IList)SelectedItems).Cast<ColumnManager>())
            {
                var lRecordIndex = lColumn.Name;
            }
        }

        /// <summary>
        /// Handle the Header Check box.  Header Checkbox simulates a 3 State.
        /// 
        /// This methods does 2 things:
        /// Implements the header Checkbox click - User checks or Clears the header checkbox
        /// Updates the Header Checkbox according to the state of the rows.
        /// The complication is that the method must know the source of the event,
        /// i.e., whether ot not the header checkbox was or was not selected.
        /// Another complication is avoid looping, when the occurs.
        /// The flags for these condition are 
        /// AllRowsSelected == true when user checks header checkbox
        /// 
        /// _allRowsSelectedActivated == true when user checks header checkbox
        /// and is used to avoid looping when one row is selected
        /// </summary>
        private void SelectAllRows()
        {
            if (_allRowsSelectedActivated)
            {
                // A header click copies its value to every column's IsVisible.
                foreach (IColumnManager lColumn in ColumnList)
                {
                    lColumn.IsVisible = _allRowsSelected;
                }
            }

            if (!_allRowsSelectedActivated)
            {
                // With 4 of 4 visible and the header clear, the header becomes checked. With 3 of
                // 4 visible and the header checked, it is cleared. The flag is set first so the
                // setter leaves the rows alone.
                if (ColumnList != null && SelectedCount(ColumnList) == ColumnList.Count && !AllRowsSelected)
                {
                    _setCheckMarkHeaderOnlyDontUpdate = true;
                    AllRowsSelected = true;
                }
                else if (ColumnList != null && SelectedCount(ColumnList) < ColumnList.Count && AllRowsSelected)
                {
                    _setCheckMarkHeaderOnlyDontUpdate = true;
                    AllRowsSelected = false;
                }
            }
            // Reset on every path so the next user click on the header reaches the rows again.
            _setCheckMarkHeaderOnlyDontUpdate = false;
        }

        /// <summary>
        /// An empty list gives 0, which equals Count, so the header then shows as checked.
        /// </summary>
        private int SelectedCount(ColumnListManager List)
        {
            int lVisibleCount = 0;
            foreach (var lColumn in List)
            {
                if (lColumn.IsVisible) lVisibleCount++;
            }
            return lVisibleCount;
        }

        #endregion

        #region Events
        public event EventHandler ClosingRequest;

        protected void OnClosingRequest()
        {
            // With no subscriber the request is ignored; both views subscribe with Close.
            if (ClosingRequest != null)
                ClosingRequest(this, System.EventArgs.Empty);
        }
        #endregion
    }
}
