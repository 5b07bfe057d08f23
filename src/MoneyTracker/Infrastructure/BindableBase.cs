using System.ComponentModel;

namespace MoneyTracker.Infrastructure
{
    /// <summary>
    /// Base of every model and view model: raises PropertyChanged for the named property.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
