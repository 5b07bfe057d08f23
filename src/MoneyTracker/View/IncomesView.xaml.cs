namespace MoneyTracker.View
{
    using System.Collections;
    using System.ComponentModel;
    using System.Windows;

    using MoneyTracker.Global;
    using MoneyTracker.ViewModels;

    public partial class IncomesView
    {
        bool _firstLoaded = false;
        IncomesViewModel _vm;
        public IncomesView()
        {
            this.InitializeComponent();
            // The view model is built only on the first selection of the "tbIncomes" tab and
            // never in the designer. Later selections reuse it.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<TabSelectedEvent>(this, (m) =>
            {
                if (!_firstLoaded && m.Name == "tbIncomes" && !DesignerProperties.GetIsInDesignMode(this))
                {
                    _firstLoaded = true;
                    _vm = new IncomesViewModel(this);
                    this.DataContext = _vm;
                }
            });
        }

        public IEnumerable GetSelectedItems()
        {
            return lst.SelectedItems;
        }

        private void btnClearFilterCategory_Click(object sender, RoutedEventArgs e)
        {
            cbFilterCategory.SelectedItem = null;
        }
    }
}
