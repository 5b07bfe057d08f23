/*
 * Backs the settings screen: it holds the currency, the date format and four editable category
 * lists (expenses, incomes, debts, dues), and runs save, backup and restore. Refresh reads the
 * currency and date format from StringHelper and loads the categories from the database into
 * ChangeSet collections. SelectedCategoriesEnum picks which of these the view's
 * SelectedCategoriesList shows. Adding and deleting change only the in-memory ChangeSets, and
 * nothing reaches the database until Save. Save writes the settings, applies every list's updates,
 * inserts and deletes in one SaveChanges, reloads the lists, then stores the password and
 * invalidates the shared category caches.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Win32;
using MoneyTracker.Data;
using MoneyTracker.Helpers;
using MoneyTracker.Infrastructure;
using MoneyTracker.Models;
using MoneyTracker.Settings;
using MoneyTracker.View;
using System.Linq;
using System.Windows;
using MoneyTracker.Cache;
using MoneyTracker.Messages;
using GalaSoft.MvvmLight.Messaging;

namespace MoneyTracker.ViewModels
{
    public class SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// The view supplies the multi-selection used by delete and the pending new password read
        /// by PostSave, so this view model depends on that view and can't be used without one.
        /// </summary>
        private SettingsView _view;

        /// <summary>
        /// Commands are created before Refresh so they exist when the view binds, and Refresh
        /// starts the first load of the settings and category lists.
        /// </summary>
        public SettingsViewModel(SettingsView view)
        {
            _view = view;
            InitializeCommands();
            Refresh();
        }

        /// <summary>
        /// Only the delete command's can-execute check reads this value; the items actually removed
        /// come from the view's selection.
        /// </summary>
        object _selectedCategory;
        public object SelectedCategory
        {
            get { return _selectedCategory; }
            set { _selectedCategory = value; OnPropertyChanged("SelectedCategory"); }
        }


        /// <summary>
        /// Pairs of display label and .NET date format string for the date-format picker; the
        /// second value of the chosen pair is what ends up in DateFormat.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> _dateFormats = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(StringTable.Day_Month_Year, "dd/MM/yyyy"),
                new KeyValuePair<string, string>(StringTable.Month_Day_Year, "MM/dd/yyyy")
            };


        /// <summary>
        /// Pairs of display label and category kind for the kind selector, one entry for each of
        /// the four ChangeSet lists below.
        /// </summary>
        private IEnumerable<KeyValuePair<string, CategoriesEnum>> _categoriesEnums = new List<KeyValuePair<string, CategoriesEnum>>
            {
                new KeyValuePair<string, CategoriesEnum>(StringTable.ExpensesCategories, CategoriesEnum.Expenses),
                new KeyValuePair<string, CategoriesEnum>(StringTable.IncomesCategories, CategoriesEnum.Incomes),
                new KeyValuePair<string, CategoriesEnum>(StringTable.DebtsCategories, CategoriesEnum.Debts),
                new KeyValuePair<string, CategoriesEnum>(StringTable.DuesCategories, CategoriesEnum.Dues),
            };

        #region Commands


        void InitializeCommands()
        {
            SaveCommand = new RelayCommand(() => OnSave());
            // Delete is only enabled while SelectedCategory is non-null, so an empty selection
            // can't run OnDeleteCategory.
            DeleteCategoryCommand = new RelayCommand(() => OnDeleteCategory(), () => { return SelectedCategory != null; });
            AddCategoryCommand = new RelayCommand(() => OnAddCategory());
            RestoreCommand = new RelayCommand(() => OnRestore());
            BackupCommand = new RelayCommand(() => OnBackup());
        }


        void OnBackup()
        {
            // Configure save file dialog box
            var dlg = new SaveFileDialog();
            dlg.RestoreDirectory = true;
            dlg.Title = "Backup File";
            var now = DateTime.Now;
            // Builds Backup-YYYY-MM-DD-HH-mm from the local time, padding month, day, hour and
            // minute to two digits, so a month of 3 becomes 03 and names sort in time order.
            dlg.FileName = "Backup-" + now.Year + "-" + now.Month.ToString("00") + "-" + now.Day.ToString("00") + "-" + now.Hour.ToString("00") + "-" + now.Minute.ToString("00"); // Default file name
            dlg.DefaultExt = ".Back"; // Default file extension
            dlg.Filter = "Backup File(*.Back)|*.Back"; // Filter files by extension
            // Show save file dialog box
            var result = dlg.ShowDialog();
            // Process save file dialog box results
            if (result == true)
            {
                // Shared by both delegates below: an empty string means the backup succeeded, and
                // any exception text makes the second delegate show an error instead of the
                // success message.
                var ErrorMessage = "";

                AsynchronousOperation.Run(
                () =>
                {
                    // IsBusy stays true until the second delegate clears it, on both the success
                    // and the error path.
                    IsBusy = true;
                    try
                    {
                        DataHelper.Backup(dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        ErrorMessage = ex.Message;
                    }
                },
                () =>
                {
                    IsBusy = false;
                    if (!string.IsNullOrEmpty(ErrorMessage))
                    {
                        MessageBox.Show(ErrorMessage, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    MessageBox.Show(StringTable.DataBackupComplete, StringTable.BackupData, MessageBoxButton.OK, MessageBoxImage.Information);
                });

            }

        }

        void OnRestore()
        {
            // Configure open file dialog box
            var dlg = new OpenFileDialog();
            dlg.RestoreDirectory = true;
            dlg.Title = "Backup File";
            dlg.DefaultExt = ".Back"; // Default file extension
            dlg.Filter = "Backup File(*.Back)|*.Back"; // Filter files by extension
            // Show open file dialog box
            var result = dlg.ShowDialog();
            // Process open file dialog box results
            if (result == true)
            {
                // As in OnBackup, an empty value means success; the error path returns before any
                // reload, so the lists on screen stay as they were.
                var ErrorMessage = "";

                AsynchronousOperation.Run(
                () =>
                {
                    IsBusy = true;
                    try
                    {
                        // Restore replaces the data file; the completion callback reloads the
                        // category lists and the shared caches.
                        DataHelper.Restore(dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        ErrorMessage = ex.Message;
                    }
                },
                () =>
                {
                    IsBusy = false;
                    if (!string.IsNullOrEmpty(ErrorMessage))
                    {
                        MessageBox.Show(ErrorMessage, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    // The restored data can hold different categories, so the lists are reloaded
                    // and other views are told their cached category lists are stale.
                    Refresh();
                    InvalidateCategoryCaches();
                    MessageBox.Show(StringTable.DataRestoreComplete, StringTable.RestoreData, MessageBoxButton.OK, MessageBoxImage.Information);
                });

            }
        }

        /// <summary>
        /// A new model gets only a placeholder name and no Id; SaveCategories later inserts it as a
        /// new row, and the database assigns its Id.
        /// </summary>
        void OnAddCategory()
        {
            // Adds to the list of the kind currently shown; because SelectedCategoriesList refers
            // to the same ChangeSet, the new item appears in the view.
            switch (SelectedCategoriesEnum)
            {
                case CategoriesEnum.Expenses:
                    ExpensesCategories.Add(new ExpenseCategoryModel { Name = StringTable.New });
                    break;

                case CategoriesEnum.Incomes:
                    IncomesCategories.Add(new IncomeCategoryModel { Name = StringTable.New });
                    break;

                case CategoriesEnum.Debts:
                    DebtsCategories.Add(new DebtCategoryModel { Name = StringTable.New });
                    break;

                case CategoriesEnum.Dues:
                    DuesCategories.Add(new DueCategoryModel { Name = StringTable.New });
                    break;
            }
        }

        void OnDeleteCategory()
        {
            // The selection is copied first so that removing items, which may change the view's
            // selection, can't disturb the enumeration.
            var items = new List<object>();
            foreach (var item in _view.GetSelectedItems())
            {
                items.Add(item);
            }
            // Every selected item must be of the current kind's model type, or the cast throws;
            // removals are only recorded in the ChangeSet until Save.
            switch (SelectedCategoriesEnum)
            {
                case CategoriesEnum.Expenses:
                    foreach (var item in items)
                    {
                        ExpensesCategories.Remove((ExpenseCategoryModel)item);
                    }
                    break;

                case CategoriesEnum.Incomes:
                    foreach (var item in items)
                    {
                        IncomesCategories.Remove((IncomeCategoryModel)item);
                    }
                    break;

                case CategoriesEnum.Debts:
                    foreach (var item in items)
                    {
                        DebtsCategories.Remove((DebtCategoryModel)item);
                    }
                    break;

                case CategoriesEnum.Dues:
                    foreach (var item in items)
                    {
                        DuesCategories.Remove((DueCategoryModel)item);
                    }
                    break;
            }
        }


        public RelayCommand DeleteCategoryCommand { get; set; }

        public RelayCommand AddCategoryCommand { get; set; }

        void OnSave()
        {
            // Nothing catches an exception here, so the settings are only stored if DoSave runs to
            // its end.
            AsynchronousOperation.Run(
            () =>
            {
                IsBusy = true;
                DoSave();
            },
            () =>
            {
                // PostSave runs after DoSave has written the database, so the caches are
                // invalidated only once the new categories are stored.
                PostSave();
                IsBusy = false;
            });
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged("IsBusy"); }
        }



        private string _currency;
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; OnPropertyChanged("Currency"); }
        }

        /// <summary>
        /// Starts on Expenses, matching the first entry of _categoriesEnums.
        /// </summary>
        private CategoriesEnum _selectedCategoriesEnum = CategoriesEnum.Expenses;
        public CategoriesEnum SelectedCategoriesEnum
        {
            get { return _selectedCategoriesEnum; }
            set
            {
                _selectedCategoriesEnum = value; OnPropertyChanged("SelectedCategoriesEnum");
                // Setting the kind rebinds SelectedCategoriesList at once, so the view switches
                // lists without a reload.
                OnSelectedCategoriesEnumChanged();
            }
        }

        /// <summary>
        /// Points SelectedCategoriesList at the ChangeSet of the current kind. Before the first
        /// refresh has filled the ChangeSets, this sets it to null. Refresh and DoSave call it
        /// again after replacing the ChangeSets, since the old reference would point to a discarded
        /// instance.
        /// </summary>
        void OnSelectedCategoriesEnumChanged()
        {
            switch (SelectedCategoriesEnum)
            {
                case CategoriesEnum.Expenses:
                    SelectedCategoriesList = ExpensesCategories;
                    break;

                case CategoriesEnum.Incomes:
                    SelectedCategoriesList = IncomesCategories;
                    break;

                case CategoriesEnum.Debts:
                    SelectedCategoriesList = DebtsCategories;
                    break;

                case CategoriesEnum.Dues:
                    SelectedCategoriesList = DuesCategories;
                    break;
            }
        }

        public IEnumerable<KeyValuePair<string, CategoriesEnum>> CategoriesEnums
        {
            get { return _categoriesEnums; }
            set { _categoriesEnums = value; OnPropertyChanged("CategoriesEnums"); }
        }

        
        public IEnumerable<KeyValuePair<string, string>> DateFormats
        {
            get { return _dateFormats; }
            set { _dateFormats = value; OnPropertyChanged("DateFormats"); }
        }
        private string _dateFormat;

        public string DateFormat
        {
            get { return _dateFormat; }
            set { _dateFormat = value; OnPropertyChanged("DateFormat"); }
        }

        private ChangeSet<ExpenseCategoryModel> _expensesCategories;

        public ChangeSet<ExpenseCategoryModel> ExpensesCategories
        {
            get { return _expensesCategories; }
            set { _expensesCategories = value; OnPropertyChanged("ExpensesCategories"); }
        }

        private ChangeSet<IncomeCategoryModel> _incomesCategories;

        public ChangeSet<IncomeCategoryModel> IncomesCategories
        {
            get { return _incomesCategories; }
            set { _incomesCategories = value; OnPropertyChanged("IncomesCategories"); }
        }

        private ChangeSet<DebtCategoryModel> _debtsCategories;

        public ChangeSet<DebtCategoryModel> DebtsCategories
        {
            get { return _debtsCategories; }
            set { _debtsCategories = value; OnPropertyChanged("DebtsCategories"); }
        }

        private ChangeSet<DueCategoryModel> _duesCategories;

        public ChangeSet<DueCategoryModel> DuesCategories
        {
            get { return _duesCategories; }
            set { _duesCategories = value; OnPropertyChanged("DuesCategories"); }
        }


        /// <summary>
        /// Typed as a non-generic IEnumerable so it can hold any of the four ChangeSet types.
        /// </summary>
        private System.Collections.IEnumerable _SelectedCategoriesList = null;

        public System.Collections.IEnumerable SelectedCategoriesList
        {
            get { return _SelectedCategoriesList; }
            set { _SelectedCategoriesList = value; OnPropertyChanged("SelectedCategoriesList"); }
        }

        private void Refresh()
        {
            // Currency and date format are read before the asynchronous load, so those fields are
            // filled even while the category lists are still loading.
            Currency = StringHelper.GetCurrency();
            DateFormat = StringHelper.GetDateFormat();

            AsynchronousOperation.Run(
            () =>
            {
                IsBusy = true;
                DoRefresh();
            },
            () =>
            {
                IsBusy = false;
                // DoRefresh has replaced all four ChangeSets, so the displayed list must be
                // pointed at the new instance of the current kind.
                OnSelectedCategoriesEnumChanged();
            }
            );
        }

        /// <summary>
        /// Loads all four category tables into plain models holding only Id and Name, inside one
        /// short-lived context. Each list becomes a new ChangeSet, which drops any unsaved adds,
        /// deletes or edits. An empty table gives an empty list.
        /// </summary>
        private void DoRefresh()
        {
            using (var ctx = MoneyTrackerModelContainer.New())
            {
                var expensesCategories = (from ec in ctx.ExpenseCategories
                                          select new ExpenseCategoryModel
                                          {
                                              Id = ec.Id,
                                              Name = ec.Name
                                          }).ToList();

                var incomesCategories = (from ec in ctx.IncomeCategories
                                         select new IncomeCategoryModel
                                         {
                                             Id = ec.Id,
                                             Name = ec.Name
                                         }).ToList();

                var debtsCategories = (from ec in ctx.DebtCategories
                                       select new DebtCategoryModel
                                       {
                                           Id = ec.Id,
                                           Name = ec.Name
                                       }).ToList();


                var duesCategories = (from ec in ctx.DueCategories
                                      select new DueCategoryModel
                                      {
                                          Id = ec.Id,
                                          Name = ec.Name
                                      }).ToList();
                // Each assignment raises PropertyChanged, so the view can rebind to the fresh
                // collections.
                ExpensesCategories = new ChangeSet<ExpenseCategoryModel>(expensesCategories);

                IncomesCategories = new ChangeSet<IncomeCategoryModel>(incomesCategories);

                DebtsCategories = new ChangeSet<DebtCategoryModel>(debtsCategories);

                DuesCategories = new ChangeSet<DueCategoryModel>(duesCategories);
            }
        }


        public RelayCommand RestoreCommand { get; set; }

        public RelayCommand BackupCommand { get; set; }


        public RelayCommand SaveCommand { get; set; }

        /// <summary>
        /// Settings are stored before the categories, so they are kept even if the database work
        /// below throws.
        /// </summary>
        void DoSave()
        {
            Settings.Settings._Default.SaveValue("DateFormat", DateFormat, true);
            Settings.Settings._Default.SaveValue("Money", Currency, true);
            using (var ctx = MoneyTrackerModelContainer.New())
            {
                // All four kinds share one context, and the single SaveChanges below writes every
                // insert, update and delete together.
                SaveCategories<ExpenseCategory, Expense, ExpenseCategoryModel>(ExpensesCategories, ctx);
                SaveCategories<IncomeCategory, Income, IncomeCategoryModel>(IncomesCategories, ctx);
                SaveCategories<DebtCategory, Debt, DebtCategoryModel>(DebtsCategories, ctx);
                SaveCategories<DueCategory, Due, DueCategoryModel>(DuesCategories, ctx);

                ctx.SaveChanges();
            }
            // Reloading gives the newly inserted categories their stored Ids and starts new
            // ChangeSets from the saved state.
            DoRefresh();
            OnSelectedCategoriesEnumChanged();
        }

        private void PostSave()
        {
            // An empty or null pending password leaves the stored one unchanged, and it is cleared
            // either way so the next save doesn't store it again.
            if (!string.IsNullOrEmpty(_view._newpwd))
            {
                Settings.Settings._Default.SaveValue("Password", _view._newpwd, true);
            }
            _view._newpwd = null;
            // Hands the saved values to StringHelper, so other code that reads them there sees the
            // new currency and date format.
            StringHelper.SetDateFormat(DateFormat);
            StringHelper.SetCurrency(Currency);
            InvalidateCategoryCaches();
        }

        /// <summary>
        /// Clears the four cached category lists, then sends one UpdateCacheMessage per list by
        /// name, so message subscribers can reload; both Save and Restore call this.
        /// </summary>
        private void InvalidateCategoryCaches()
        {
            Cache.Cache.InvalidateDebtCategoryListCache();
            Cache.Cache.InvalidateEpenseCategoryListCache();
            Cache.Cache.InvalidateIncomeCategoryListCache();
            Cache.Cache.InvalidateDueCategoryListCache();

            Messenger.Default.Send(new UpdateCacheMessage { CacheName = "DebtCategoryList" });
            Messenger.Default.Send(new UpdateCacheMessage { CacheName = "IncomeCategoryList" });
            Messenger.Default.Send(new UpdateCacheMessage { CacheName = "DueCategoryList" });
            Messenger.Default.Send(new UpdateCacheMessage { CacheName = "ExpenseCategoryList" });
        }

        /// <summary>
        /// Applies one ChangeSet to the store: T is the category entity, TO the data entity that
        /// refers to it through CategoryId, and TM the screen model. The changes only take effect
        /// when the caller calls SaveChanges.
        /// </summary>
        void SaveCategories<T, TO, TM>(ChangeSet<TM> cs, MoneyTrackerModelContainer ctx) where T : class, ICategory where TO : class, IData where TM : CategoryModelBase
        {
            var ctxCategory = ctx.CreateObjectSet<T>();
            var ctxData = ctx.CreateObjectSet<TO>();
            var updated = cs.GetUpdated();
            var deleted = cs.GetDeleted();
            var inserted = cs.GetInserted();
            foreach (var item in updated)
            {
                // An updated item whose Id is no longer in the store is skipped, and only Name is
                // copied.
                var category = ctxCategory.Where(c => c.Id == item.Id).FirstOrDefault();
                if (category != null)
                {
                    category.Name = item.Name;
                }
            }

            foreach (var item in inserted)
            {
                // Activator needs T to have a public parameterless constructor; the new row gets
                // only the Name, and its Id is left to the store.
                var category = (T)Activator.CreateInstance(typeof(T));
                category.Name = item.Name;
                ctxCategory.AddObject(category);
            }


            foreach (var item in deleted)
            {
                // A deleted item whose row is already gone is skipped without error.
                var category = ctxCategory.Where(c => c.Id == item.Id).FirstOrDefault();
                if (category != null)
                {
                    // Data rows that use this category keep existing with a null CategoryId, so
                    // the category can be deleted without removing any expenses, incomes, debts or
                    // dues.
                    var datas = ctxData.Where(o => o.CategoryId == item.Id);
                    foreach (var data in datas)
                    {
                        data.CategoryId = null;
                    }
                    ctxCategory.DeleteObject(category);
                }
            }
        }

        #endregion
    }
}
