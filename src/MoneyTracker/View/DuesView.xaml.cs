namespace MoneyTracker.View
{
    using System.Collections;
    using System.ComponentModel;
    using System.Windows;

    using MoneyTracker.Global;
    using MoneyTracker.ViewModels;

    public partial class DuesView
    {
        bool _firstLoaded = false;
        DuesViewModel _vm;
        public DuesView()
        {
            this.InitializeComponent();
            // The view model is built only on the first selection of the "tbDues" tab and
            // never in the designer. Later selections reuse it.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<TabSelectedEvent>(this, (m) =>
            {
                if (!_firstLoaded && m.Name == "tbDues" && !DesignerProperties.GetIsInDesignMode(this))
                {
                    _firstLoaded = true;
                    _vm = new DuesViewModel(this);
                    this.DataContext = _vm;
                }
            });
        }

        /// <summary>
        /// The dues selected in the list; delete takes them all.
        /// </summary>
        public IEnumerable SelectedItems
        {
            get { return lst.SelectedItems; }
        }

        /// <summary>
        /// The payments selected in the edit panel's payment list.
        /// </summary>
        public IEnumerable SelectedPayments
        {
            get { return lstPayments.SelectedItems; }
        }

        private void btnClearFilterStatus_Click(object sender, RoutedEventArgs e)
        {
            cbFilterStatus.SelectedItem = null;
        }

        private void btnClearFilterCategory_Click(object sender, RoutedEventArgs e)
        {
            cbFilterCategory.SelectedItem = null;
        }
    }
}
