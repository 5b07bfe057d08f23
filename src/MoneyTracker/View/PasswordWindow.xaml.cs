namespace MoneyTracker.View
{
    using System.Windows;

    /// <summary>
    /// Asks for the saved password at start. OK closes with true only when it matches; Cancel
    /// closes with false.
    /// </summary>
    public partial class PasswordWindow : Window
    {
        private readonly string _password;

        public PasswordWindow(string password)
        {
            _password = password;
            InitializeComponent();
            Loaded += (s, e) => txtPassword.Focus();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (txtPassword.Password == _password)
            {
                DialogResult = true;
                return;
            }
            MessageBox.Show(StringTable.Loginpasswordisincorrect, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            txtPassword.Clear();
        }
    }
}
