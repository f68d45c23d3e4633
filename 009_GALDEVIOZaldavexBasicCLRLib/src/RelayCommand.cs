/*
 * Implements ICommand by delegating Execute and CanExecute to supplied delegates, in a generic
 * form that casts the command parameter to T and a parameterless form that ignores it. Both forms
 * catch any exception from the delegates or casts and show an error dialog instead of propagating
 * it; CanExecute then reports false. CanExecuteChanged subscribes to
 * CommandManager.RequerySuggested only when a predicate exists, because without one CanExecute is
 * constantly true.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public class RelayCommand<T> : ICommand
    {
        #region Fields

        readonly Action<T> _execute;
        readonly Predicate<T> _canExecute;

        #endregion

        #region Constructors

        public RelayCommand(Action<T> execute) : this(execute, null)
        { }

        /// <summary>
        /// Only execute is required; a null canExecute makes the command always enabled.
        /// </summary>
        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion

        #region ICommand Members

        [DebuggerStepThrough]
        public bool CanExecute(Object parameter)
        {
            // Let's be catious and not crash
            try
            {
                // This check applies only when a predicate exists: a non-null parameter that is
                // not a T raises a bad-parameter error, which the catch below turns into a dialog
                // and false. A null parameter passes through to the cast.
                if (_canExecute != null && parameter != null && !(parameter is T))
                    throw ZaldavexExceptions.CreateException((int)Errors.ERR_BAD_PARAMETER, 0, 1);

                return _canExecute == null ? true : _canExecute((T)parameter);
            }
            catch (Exception _Exception)
            {
                // A failure disables the command rather than letting the exception escape into the
                // caller.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(_Exception));
                return false;
            }
        }

        /// <summary>
        /// Add and remove test the same readonly field, so every handler that was attached can also
        /// be detached.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_canExecute != null)
                    CommandManager.RequerySuggested += value;
            }
            remove
            {
                if (_canExecute != null)
                    CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// A parameter that cannot be cast to T fails here and is reported like any failure of the
        /// action; the caller gets no signal.
        /// </summary>
        public void Execute(Object parameter)
        {
            // Let's be catious and not crash
            try { _execute((T)parameter); }
            catch (Exception _Exception)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(_Exception));
            }
        }
        #endregion
    }
    /// <summary>
    /// Parameterless variant; the command parameter is ignored in both CanExecute and Execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        readonly Action _execute;
        readonly Func<bool> _canExecute;

        #endregion

        #region Constructors

        public RelayCommand(Action execute) : this(execute, null)
        { }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion
        #region ICommand Members

        [DebuggerStepThrough]
        public bool CanExecute(Object parameter)
        {
            // Let's be catious and not crash
            try
            {
                // A throwing predicate is reported and treated as not executable.
                return _canExecute == null ? true : _canExecute();
            }
            catch (Exception _Exception)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(_Exception));
                return false;
            }
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_canExecute != null)
                    CommandManager.RequerySuggested += value;
            }
            remove
            {
                if (_canExecute != null)
                    CommandManager.RequerySuggested -= value;
            }
        }

        public void Execute(Object parameter)
        {
            // Let's be catious and not crash
            try
            { _execute(); }
            catch (Exception _Exception)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(_Exception));
            }
        }
        #endregion
    }

}
