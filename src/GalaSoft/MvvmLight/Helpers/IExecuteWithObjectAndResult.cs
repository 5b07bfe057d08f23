/*
 * Runs with an object argument and returns an object result.
 */
namespace GalaSoft.MvvmLight.Helpers
{
    public interface IExecuteWithObjectAndResult
    {
        object ExecuteWithObject(object parameter);
    }
}
