namespace MoneyTracker.ViewModels
{
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using global::MoneyTracker.Helpers;
    using global::MoneyTracker.Infrastructure;
    using global::MoneyTracker.Messages;
    using global::MoneyTracker.View;
    using System.Windows;

    /// <summary>
    /// Describe a view model for <see cref="AboutView"/>
    /// </summary>
    public class AboutViewModel : ViewModelBase
    {
        #region Fields

        private AboutView _view;
        private bool _isRegistred;

        #endregion

        #region Commands

        /// <summary>
        /// Gets or sets a command that allows registering the program
        /// </summary>
        public RelayCommand RegisterCommand { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutViewModel"/> class.
        /// </summary>
        /// <param name="view">The view that this instance created for</param>
        public AboutViewModel(AboutView view)
        {
            _view = view;

            this.InitializeCommands();

            // Registration state is read once here; later registrations reach this instance only
            // through the command's own update of IsRegistred.
            if (RegistrationHelper.IsRegistred())
            {
                IsRegistred = true;
            }
            else
            {
                IsRegistred = false;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether program registered or not
        /// </summary>
        public bool IsRegistred
        {
            get
            {
                return _isRegistred;
            }

            set
            {
                _isRegistred = value;
                // Raising PropertyChanged lets bindings on this view model, such as visibility of
                // the register button, follow the new state.
                this.OnPropertyChanged("IsRegistred");
            }
        }

        #endregion

        #region Methods

        private void InitializeCommands()
        {
            this.RegisterCommand = new RelayCommand(
              () =>
                {
                    // Ask for Serial number
                    RegisterDialog dialog = new RegisterDialog();
                    dialog.ShowDialog();
                    // Result is a nullable bool, so only an explicit true counts; closing the
                    // dialog leaves the registration unchanged.
                    if (dialog.Result == true)
                    {
                        // If SN is correct, registered
                        RegistrationHelper.SetRegistrationKey(dialog.GetSN());

                        // Send a message to main window to bring register button to collapsed mode
                        Messenger.Default.Send(new ProductRegistrationChangedMessage());

                        // Send a message to user
                        MessageBox.Show(StringTable.CopyRegistred, StringTable.Register, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        // Set last, after the message box closes, so the view updates only once
                        // the user has acknowledged the registration.
                        this.IsRegistred = true;
                    }
                },
              () => true);
        }

        #endregion
    }
}
