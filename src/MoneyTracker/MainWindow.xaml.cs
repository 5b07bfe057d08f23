namespace MoneyTracker
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using GalaSoft.MvvmLight.Messaging;
    using MoneyTracker.Global;
    using MoneyTracker.Helpers;
    using MoneyTracker.Messages;

    /// <summary>
    /// One tab per screen. Each selection of a tab is announced with TabSelectedEvent, so its view
    /// builds its view model on first use.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            UpdateRegisterButton();
            Messenger.Default.Register<ProductRegistrationChangedMessage>(this, m => UpdateRegisterButton());
        }

        private void UpdateRegisterButton()
        {
            btnRegister.Visibility = RegistrationHelper.IsRegistred() ? Visibility.Collapsed : Visibility.Visible;
        }

        private void tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Lists inside the tabs raise the same routed event: only the tab control's own counts.
            var tab = tabs.SelectedItem as TabItem;
            if (e.OriginalSource == tabs && tab != null)
            {
                Messenger.Default.Send(new TabSelectedEvent { Name = tab.Name });
            }
        }

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            tabs.SelectedItem = tbAbout;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Messenger.Default.Send(new MainWindowClosing());
        }
    }
}
