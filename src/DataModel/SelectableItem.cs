using System;
using System.Collections.ObjectModel;

namespace BelneLia.Pims.Reporting.CaseComparison.DataModel
{
    /// <summary>
    /// A node of the report sections tree. The wizard hooks the static delegates, so a change of
    /// IsSelected reaches the children, the parent and the Finish state.
    /// </summary>
    public class SelectableItem : NotifyPropertyChanged, ISelectableItem
    {
        private bool _isSelected;

        /// <summary>
        /// Called after every change of IsSelected.
        /// </summary>
        public static Action Update;

        /// <summary>
        /// Pushes a node's state down to its children.
        /// </summary>
        public static Action<ISelectableItem> CheckMyChildren;

        /// <summary>
        /// Recomputes a node's parent from its children.
        /// </summary>
        public static Action<SelectableItem> UpdateParent;

        /// <summary>
        /// Raised while a parent pushes its state down; the children then leave their parent alone.
        /// </summary>
        public static int UpdatingChild;

        /// <summary>
        /// Raised while a parent is recomputed; it then leaves its children alone.
        /// </summary>
        public static int UpdatingParent;

        public ObservableCollection<ISelectableItem> Children { get; set; }

        public string NodeName { get; set; }

        public ISelectableItem Parent { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                if (UpdatingParent == 0)
                {
                    CheckMyChildren?.Invoke(this);
                }
                if (UpdatingChild == 0)
                {
                    UpdateParent?.Invoke(this);
                }
                Update?.Invoke();
            }
        }
    }
}
