namespace MoneyTracker
{
    using System;
    using System.IO;
    using System.Windows;
    using GalaSoft.MvvmLight.Messaging;
    using MoneyTracker.Helpers;
    using MoneyTracker.Messages;
    using MoneyTracker.View;

    /// <summary>
    /// The start: settings read from the database, registration and date format applied, the
    /// saved password asked for, then the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The database lies in MoneyTracker under the user's application-data folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MoneyTracker"));

            Settings.Settings._Default.Initialize();
            Messenger.Default.Send(new ApplicationStartMessage());
            RegistrationHelper.Refresh();
            StringHelper.SetDateFormat(StringHelper.GetDateFormat());

            var password = Settings.Settings._Default.GetValue("Password") as string;
            if (!string.IsNullOrEmpty(password) && new PasswordWindow(password).ShowDialog() != true)
            {
                Shutdown();
                return;
            }

            MainWindow = new MainWindow();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Messenger.Default.Send(new ApplicationExitMessage());
            base.OnExit(e);
        }
    }
}
