/*
 * Wraps delegates as a WPF ICommand, so view models can expose actions that the UI binds to and
 * enables or disables.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace SelvoTo.ImagePrep.Gui
{
    public class RelayCommand : ICommand
    {
        readonly Action<object> _Execute;
        readonly Predicate<object> _CanExecute;

        public RelayCommand(Action<object> execute) : this(execute, null) { }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _Execute = execute;
            _CanExecute = canExecute;
        }
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // Without a predicate the command is always executable.
            return _CanExecute == null ? true : _CanExecute(parameter);
        }

        /// <summary>
        /// Handlers go to CommandManager.RequerySuggested, so WPF asks CanExecute again after its
        /// own input events rather than on a call from this class.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _Execute(parameter);
        }
    }
}
