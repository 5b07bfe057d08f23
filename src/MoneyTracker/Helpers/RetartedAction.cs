namespace MoneyTracker.Helpers
{
    using System;
    using System.Windows.Threading;

    /// <summary>
    /// Runs an action once, on the dispatcher of the creating thread, when the wait passes with no
    /// further Run; each Run starts the wait again.
    /// </summary>
    public class RetartedAction
    {
        #region Fields

        private readonly Action _action;
        private readonly DispatcherTimer _timer;

        #endregion

        #region Constructors

        public RetartedAction(Action action, int milliseconds)
        {
            _action = action;
            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            _timer.Tick += (s, e) =>
            {
                _timer.Stop();
                _action();
            };
        }

        #endregion

        #region Methods

        public void Run()
        {
            _timer.Stop();
            _timer.Start();
        }

        #endregion
    }
}
