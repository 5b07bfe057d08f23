namespace MoneyTracker.Helpers
{
    using System;
    using System.Threading;
    using System.Windows.Threading;

    /// <summary>
    /// Runs an action once, on the dispatcher of the creating thread, when the wait passes with no
    /// further Run; each Run starts the wait again.
    /// </summary>
    public class RetartedAction
    {
        #region Fields

        private readonly Action _action;
        private readonly int _milliseconds;
        private readonly Dispatcher _dispatcher;
        private readonly Timer _timer;

        #endregion

        #region Constructors

        public RetartedAction(Action action, int milliseconds)
        {
            _action = action;
            _milliseconds = milliseconds;
            _dispatcher = Dispatcher.CurrentDispatcher;
            _timer = new Timer(state => _dispatcher.BeginInvoke(DispatcherPriority.Normal, _action));
        }

        #endregion

        #region Methods

        public void Run()
        {
            _timer.Change(_milliseconds, Timeout.Infinite);
        }

        #endregion
    }
}
