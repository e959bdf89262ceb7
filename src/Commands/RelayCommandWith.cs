using System;
using System.Windows.Input;

namespace BelneLia.Pims.Reporting.CaseComparison.Commands
{
    public class RelayCommandWith : ICommand
    {

        private readonly Action<object> _execute;

        private readonly Predicate<object> _canExecute;
        /// <summary>
        /// Creates a new command that can always execute. 
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public RelayCommandWith(Action<object> execute) : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommandWith(Action<object> execute, Predicate<object> canExecute)
        {
            // A null action is rejected here, so Execute never has to check for it.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // When no predicate is supplied, the command is always enabled.
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers go to CommandManager.RequerySuggested, so WPF re-evaluates CanExecute
            // itself after input and focus changes.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }

}
