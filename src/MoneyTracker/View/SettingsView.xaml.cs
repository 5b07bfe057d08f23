/*
 * Code-behind for the settings view. The view model is created only once, the first time a
 * TabSelectedEvent names "tbSettings" outside design mode, and it then becomes the data context.
 * The view also runs the change-password dialog and exposes the list's selected items to callers.
 */
namespace MoneyTracker.View
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;

    using MoneyTracker.Controls;
    using MoneyTracker.Global;
    using MoneyTracker.Messages;
    using MoneyTracker.ViewModels;

    using GalaSoft.MvvmLight.Ioc;

    using System.Collections;
using MoneyTracker.Settings;

    public partial class SettingsView 
    {
        bool _firstLoaded = false;
        SettingsViewModel _vm;
        public SettingsView()
        {
            this.InitializeComponent();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<TabSelectedEvent>(this, (m) =>
            {
                // The _firstLoaded flag stops later selections of the tab from building a second
                // view model.
                if (!_firstLoaded && m.Name == "tbSettings" && !DesignerProperties.GetIsInDesignMode(this))
                {
                    _firstLoaded = true;
                    _vm = new SettingsViewModel(this);
                    this.DataContext = _vm;
                }
            });
        }

        public string _newpwd;

        private void btnChangePassword_Click(object sender, RoutedEventArgs e)
        {
            ChangePasswordWindow cw = new ChangePasswordWindow();
            cw.ShowDialog();
            // A null Result leaves _newpwd as it was. Only true stores the new password, and false
            // clears it.
            if (cw.Result == true)
            {
                _newpwd = cw.GetNewPassword();
            }
            else if (cw.Result==false)
            {
                _newpwd = null;
            }
        }

        public IEnumerable GetSelectedItems()
        {
            return lst.SelectedItems;
        }

   
     
    }
}
