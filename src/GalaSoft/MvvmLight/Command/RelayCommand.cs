using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using GalaSoft.MvvmLight.Helpers;

namespace GalaSoft.MvvmLight.Command
{
    /// <summary>
    /// A command with a single typed input parameter.
    /// </summary>
    /// <typeparam name="T">The type of parameter passed in
    /// to the Execute and CanExecute method.</typeparam>
    public class RelayCommand<T> : ICommand
    {
        private readonly WeakAction<T> _execute;

        private readonly WeakFunc<T, bool> _canExecute;

        /// <summary>
        /// Initializes a new instance of the RelayCommand class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RelayCommand class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = new WeakAction<T>(execute);

            if (canExecute != null)
            {
                _canExecute = new WeakFunc<T, bool>(canExecute);
            }
        }

        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Without a predicate CanExecute is always true, so handlers are not hooked to
                // RequerySuggested.
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }

            remove
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="CanExecuteChanged" /> event.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // This invalidates every command listening to CommandManager, not only this one.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.
        /// If the command does not require data to be passed, this object can be set to null.
        /// </param>
        /// <returns>true if this command can be executed; otherwise, false.</returns>
        public bool CanExecute(object parameter)
        {
            if (_canExecute == null)
            {
                return true;
            }

            // If the predicate's target is neither static nor alive, the command reports false
            // rather than failing.
            if (_canExecute.IsStatic || _canExecute.IsAlive)
            {
                // Casting null to a value type would throw, so default(T) is passed instead, such
                // as 0 for int.
                if (parameter == null && typeof(T).IsValueType)
                {
                    return _canExecute.Execute(default(T));
                }

                // A non-null parameter of an incompatible type throws InvalidCastException here.
                return _canExecute.Execute((T)parameter);
            }

            return false;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed,
        /// this object can be set to null.</param>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1062:Validate arguments of public methods", 
            Justification = "The clean way is to cast it and fail if it's not typed properly.")]
        public virtual void Execute(object parameter)
        {
            object toset = parameter;
            // Only an IConvertible value of another type is converted to T, so a string "5"
            // becomes 5 when T is int. An unparsable string makes Convert.ChangeType throw before
            // CanExecute runs.
            if (parameter != null && parameter.GetType() != typeof(T) && parameter is IConvertible)
            {
                toset = Convert.ChangeType(parameter, typeof(T), null);
            }

            // The converted value is checked again, and a false result skips execution without any
            // error.
            if (CanExecute(toset) && _execute != null)
            {
                if (_execute.IsStatic || _execute.IsAlive)
                {
                    if (toset == null)
                    {
                        if (typeof(T).IsValueType)
                        {
                            _execute.Execute(default(T));
                        }
                        else
                        {
                            // Null casts to a reference type T without error, so the action
                            // receives null.
                            _execute.Execute((T)toset);
                        }
                    }
                    else
                    {
                        _execute.Execute((T)toset);
                    }
                }
            }
        }
    }
}
