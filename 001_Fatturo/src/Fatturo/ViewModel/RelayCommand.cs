using System;
using System.Diagnostics;
using System.Windows.Input;
namespace Fatturo.ViewModel
{
    /// <summary>
    /// A command (that can be bound to a button in WPF) whose Execute and Enabled
    /// methods forwards to _execute and _canExecute delegates.
    /// </summary>
    /// <typeparam name="T">Parameter's type</typeparam>
    public class RelayCommand<T> : ICommand
    {
        #region Fields

        private readonly Action<T> _execute = null;
        private readonly Predicate<T> _canExecute = null;

        #endregion // Fields

        #region Constructors

        /// <summary>
        ///  Constructor.
        /// </summary>
        /// <param name="execute">The delegate to execute when CanExecute is called and returns true</param>
        public RelayCommand(Action<T> execute) : this(execute, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="execute">The delegate to execute when CanExecute is called and returns true</param>
        /// <param name="canExecute">The delegate to execute when CanExecute is called.</param>
        /// <exception cref="ArgumentNullException">If the specified execute argument is null</exception>
        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            // A null execute delegate is rejected at construction rather than failing later on the
            // first Execute call.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        /// <summary>
        /// Determines if the command can be executed with the specified parameter.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>true if this command can be executed; false otherwise.</returns>
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled. The cast throws
            // InvalidCastException if the bound parameter is neither null nor a T, so
            // CommandParameter must match T.
            return _canExecute == null ? true : _canExecute((T)parameter);
        }
        /// <summary>
        /// Event handler to requery commands.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Subscribers are hooked to CommandManager.RequerySuggested, so WPF re-evaluates
            // CanExecute on its own after input and focus changes, and no manual raise method is
            // needed.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Executes the command with the specified parameter.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // Runs without checking CanExecute. Callers outside WPF binding must check it
            // themselves.
            _execute((T)parameter);
        }
        #endregion // ICommand Members
    }
}
