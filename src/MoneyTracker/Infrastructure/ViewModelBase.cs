/*
 * Gives view models a fixed 800 ms pause that blocks the calling thread, and a reflection pass
 * that makes every public RelayCommand property re-query CanExecute.
 */
#region

using System.Reflection;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

#endregion

namespace MoneyTracker.Infrastructure
{
  public abstract class ViewModelBase : BindableBase
  {
    protected void FakeWait()
    {
      Thread.Sleep(800);
    }

    protected void InvalidateCommands()
    {
      var myType = GetType();
      var rc = typeof (RelayCommand);
      var properties = myType.GetProperties();
      foreach (var pi in properties)
      {
        // IsAssignableFrom also matches properties typed as subclasses of RelayCommand.
        if (rc.IsAssignableFrom(pi.PropertyType))
        {
          var command = (RelayCommand) pi.GetValue(this, null);
          command.RaiseCanExecuteChanged();
        }
      }
    }
  }
}
