/*
 * Wraps a parameterless Action as an ICommand that is always enabled and ignores the command
 * parameter.
 */
using System;
using System.Windows.Input;

namespace BelneLia.Pims.Reporting.CaseComparison.Commands
{
    internal class RelayCommand : ICommand
    {
        private Action _commandTask;

        public RelayCommand(Action workToDo)
        {
            _commandTask = workToDo;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            // Empty accessors discard subscribers, so bound controls are never told to re-query
            // CanExecute.
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            _commandTask();
        }
    }
}
