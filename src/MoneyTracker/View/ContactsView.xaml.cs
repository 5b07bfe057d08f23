namespace MoneyTracker.View
{
    using System.Collections;
    using System.ComponentModel;

    using MoneyTracker.Global;
    using MoneyTracker.ViewModels;

    public partial class ContactsView
    {
        bool _firstLoaded = false;
        ContactsViewModel _vm;
        public ContactsView()
        {
            this.InitializeComponent();
            // The view model is built only on the first selection of the "tbContacts" tab and
            // never in the designer. Later selections reuse it.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<TabSelectedEvent>(this, (m) =>
            {
                if (!_firstLoaded && m.Name == "tbContacts" && !DesignerProperties.GetIsInDesignMode(this))
                {
                    _firstLoaded = true;
                    _vm = new ContactsViewModel(this);
                    this.DataContext = _vm;
                }
            });
        }

        public IEnumerable GetSelectedItems()
        {
            return lst.SelectedItems;
        }
    }
}
