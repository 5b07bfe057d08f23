namespace MoneyTracker.View
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Threading;

    using MoneyTracker.Global;
    using MoneyTracker.ViewModels;

    public partial class ExpensesView
    {
        bool _firstLoaded = false;
        ExpensesViewModel _vm;
        public ExpensesView()
        {
            this.InitializeComponent();
            // The view model is built only on the first selection of the "tbExpenses" tab and
            // never in the designer. Later selections reuse it.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<TabSelectedEvent>(this, (m) =>
            {
                if (!_firstLoaded && m.Name == "tbExpenses" && !DesignerProperties.GetIsInDesignMode(this))
                {
                    _firstLoaded = true;
                    _vm = new ExpensesViewModel(this);
                    this.DataContext = _vm;
                }
            });
        }

        public IEnumerable GetSelectedItems()
        {
            return lst.SelectedItems;
        }

        /// <summary>
        /// Called once ShowEdit is set; the panel is laid out before the focus moves into it.
        /// </summary>
        public void OnSwithToEdit()
        {
            Dispatcher.BeginInvoke(new Action(() => txtDescription.Focus()), DispatcherPriority.Input);
        }

        private void btnClearFilterCategory_Click(object sender, RoutedEventArgs e)
        {
            cbFilterCategory.SelectedItem = null;
        }
    }
}
