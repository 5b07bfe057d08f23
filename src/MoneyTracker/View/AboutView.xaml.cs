namespace MoneyTracker.View
{
    using System.ComponentModel;

    using MoneyTracker.Global;
    using MoneyTracker.ViewModels;

    public partial class AboutView
    {
        bool _firstLoaded = false;
        AboutViewModel _vm;

        public AboutView()
        {
            this.InitializeComponent();
            // The view model is built only on the first selection of the "tbAbout" tab, as in
            // SettingsView.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<TabSelectedEvent>(this, (m) =>
            {
                if (!_firstLoaded && m.Name == "tbAbout" && !DesignerProperties.GetIsInDesignMode(this))
                {
                    _firstLoaded = true;
                    _vm = new AboutViewModel(this);
                    this.DataContext = _vm;
                }
            });
        }
    }
}
