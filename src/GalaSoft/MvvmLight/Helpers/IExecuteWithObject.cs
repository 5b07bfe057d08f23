namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>
    /// A delegate helper that calls a method, using a parameterless 
    /// or a parametered delegate.
    /// </summary>
    public interface IExecuteWithObject
    {
        /// <summary>
        /// Gets the Target property.
        /// </summary>
        object Target { get;}

        /// <summary>
        /// Execute the delegate, using the given object as parameter.
        /// </summary>
        /// <param name="parameter">The parameter passed to the delegate.</param>
        void ExecuteWithObject(object parameter);

        /// <summary>
        /// Mark this helper for deletion. The helper will subsequently be removed
        /// during the next DelegateHelper operation.
        /// </summary>
        void MarkForDeletion();
    }
}
