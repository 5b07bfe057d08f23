namespace MoneyTracker.View
{
    using System.Windows;

    using MoneyTracker.Helpers;

    /// <summary>
    /// Asks for a serial number. Result is true only when OK was pressed with a number that
    /// RegistrationHelper.ValidateSN accepts, false on Cancel, null when the window was closed.
    /// </summary>
    public partial class RegisterDialog
    {
        public RegisterDialog()
        {
            this.InitializeComponent();
        }

        public bool? Result { get; set; }

        public string GetSN()
        {
            return txtSN.Text;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // An invalid number keeps the dialog open so the user can correct it.
            if (!RegistrationHelper.ValidateSN(GetSN()))
            {
                MessageBox.Show(StringTable.InvalidSerialNumberError, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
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
