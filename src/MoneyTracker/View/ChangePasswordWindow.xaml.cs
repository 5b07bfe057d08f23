namespace MoneyTracker.View
{
    using System.Windows;

    /// <summary>
    /// Asks for the current password, when one is saved, and for the new one twice. Result is
    /// true on a valid OK, false on Cancel, null when the window was closed.
    /// </summary>
    public partial class ChangePasswordWindow
    {
        private string _savedPassword;

        public ChangePasswordWindow()
        {
            this.InitializeComponent();

            _savedPassword = Settings.Settings._Default.GetValue("Password") as string;
            if (string.IsNullOrEmpty(_savedPassword))
            {
                pnlCurrent.Visibility = Visibility.Collapsed;
            }
        }

        public bool? Result { get; set; }

        public string GetNewPassword()
        {
            return txtNew.Password;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string error = null;
            if (!string.IsNullOrEmpty(_savedPassword) && txtCurrent.Password != _savedPassword)
            {
                error = StringTable.Loginpasswordisincorrect;
            }
            else if (string.IsNullOrEmpty(txtNew.Password))
            {
                error = StringTable.Newpasswordisempty;
            }
            else if (txtNew.Password != txtRepeat.Password)
            {
                error = StringTable.Confirmpasswordmismatch;
            }

            // The window stays open on an error so the user can correct the input.
            if (error != null)
            {
                MessageBox.Show(error, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            Result = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = false;
            Close();
        }
    }
}
