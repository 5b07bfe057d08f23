namespace MoneyTracker.Helpers
{
    using System.Windows.Threading;

    /// <summary>
    /// Contains helper methods that help running code asynchronously and avoid blocking the UI thread
    /// </summary>
    public class AsynchronousOperation
    {
        #region Fields;

        private System.Action CallBack;
        private System.Action Operation;
        private Dispatcher _callBackDispatcher;

        #endregion

        #region Constructors

        /// <summary>
        /// CallBack may be null; then the operation runs with nothing invoked afterwards.
        /// </summary>
        public AsynchronousOperation(Dispatcher callBackDispatcher, System.Action Operation, System.Action CallBack)
        {
            _callBackDispatcher = callBackDispatcher;
            this.Operation = Operation;
            this.CallBack = CallBack;
        }

        public AsynchronousOperation(System.Action Operation)
        {
            // The dispatcher of the constructing thread receives the callback, so these
            // constructors belong on the UI thread.
            _callBackDispatcher = Dispatcher.CurrentDispatcher;
            this.Operation = Operation;
        }

        public AsynchronousOperation(System.Action Operation, System.Action CallBack)
        {
            _callBackDispatcher = Dispatcher.CurrentDispatcher;
            this.Operation = Operation;
            this.CallBack = CallBack;
        }

        #endregion

        #region Methods

        public void Run(System.Action CallBack)
        {
            this.CallBack = CallBack;
            // Delegate BeginInvoke runs Operation on a thread-pool thread and calls EndOp there
            // when it finishes.
            this.Operation.BeginInvoke(this.EndOp, null);
        }

        public void Run()
        {
            this.Operation.BeginInvoke(this.EndOp, null);
        }

        private void EndOp(System.IAsyncResult r)
        {
            // EndInvoke rethrows any exception from Operation; a failed operation skips the
            // callback, which is called only when the operation completed successfully.
            try
            {
                this.Operation.EndInvoke(r);
            }
            catch (System.Exception)
            {
                return;
            }

            if (this.CallBack != null)
            {
                // Invoke blocks the pool thread until the callback has finished on the dispatcher
                // thread.
                this._callBackDispatcher.Invoke(this.CallBack);
            }
        }
        #endregion

        /// <summary>
        /// Runs a method asynchronously and call callBack in dispatcher thread
        /// </summary>
        /// <param name="operation">Method to run</param>
        /// <param name="callBack">Method to call in UI thread if operation completed successfully</param>
        public static void Run(System.Action operation, System.Action callBack)
        {
            AsynchronousOperation op = new AsynchronousOperation(operation, callBack);
            op.Run();
        }

        /// <summary>
        /// Runs a method asynchronously and call callBack in dispatcher thread
        /// </summary>
        /// <typeparam name="T">Type of result the <paramref name="operation"/> returns</typeparam>
        /// <param name="operation">Method to run which returns a value</param>
        /// <param name="callBack">Method to call in UI thread if operation completed successfully</param>
        public static void Run<T>(System.Func<T> operation, System.Action<T> callBack)
        {
            // result is captured by both lambdas; the callback reads it only after the operation
            // has assigned it, since EndOp runs after completion.
            T result = default(T);

            AsynchronousOperation op;
            op = new AsynchronousOperation(() => { result = operation(); }, () => { callBack(result); });
            op.Run();
        }
    }
}
