namespace GalaSoft.MvvmLight.Threading
{
    using System;
    using System.Threading;
    using System.Windows.Threading;

    /// <summary>
    /// Provides support for Dispatcher
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Gets the dispatcher of the UI thread
        /// </summary>
        public static Dispatcher UIDispatcher { get; private set; }

        /// <summary>
        /// CheckBeginInvokeOnUI checks if we already have access to the UI thread. If so, the operation is executed synchronously. 
        /// If not, the UI thread's dispatcher is used to call the operation asynchronously on the UI thread.
        /// </summary>
        /// <param name="action">The action to execute on the UI thread</param>
        public static void CheckBeginInvokeOnUI(Action action)
        {
            // UIDispatcher is null until Initialize has run, so calling this earlier throws a
            // NullReferenceException.
            if (UIDispatcher.CheckAccess())
            {
                // Current thread is Dispatcher thread, so
                // call method synchronously
                action();
            }
            else
            {
                // Call method asynchronously by the dispatcher dispatcher thread
                UIDispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Executes the specified action asynchronously on the UI thread
        /// </summary>
        /// <param name="action">The action to execute on the UI Thread</param>
        /// <returns>A <see cref="DispatcherOperation"/> representing the <paramref name="action"/></returns>
        public static DispatcherOperation RunAsync(Action action)
        {
            // Always queues, even from the UI thread, so the action runs after the current call
            // returns rather than inline.
            return UIDispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Initializes static members of the DispatcherHelper class
        /// </summary>
        public static void Initialize()
        {
            // A dispatcher whose thread has ended can no longer run work, so it is replaced; a
            // live one is kept even when called from another thread.
            if (UIDispatcher != null && UIDispatcher.Thread.IsAlive)
            {
                // Everything is ok
                return;
            }

            // Captures the dispatcher of the calling thread, so this must be called from the UI
            // thread to make UIDispatcher mean the UI dispatcher.
            UIDispatcher = Dispatcher.CurrentDispatcher;
        }
    }
}
