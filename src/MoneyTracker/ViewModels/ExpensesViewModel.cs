/*
 * View model for the expenses screen: it loads a filtered, paged list of expenses and drives a
 * panel for adding, editing and deleting them. The date, search and category setters call Run on
 * _filterRetatedAction, whose callback executes RefreshCommand. OnRefresh hands DoRefresh to
 * AsynchronousOperation.Run as its first delegate and DoPostRefresh as its second. DoRefresh
 * counts the matching rows, clamps the page and loads one page of up to 100 rows, newest first,
 * and DoPostRefresh then raises notifications and re-evaluates the commands. Save runs
 * InternalSave, which writes the add, edit or delete chosen by _current_crud and then refreshes
 * synchronously. Column widths are read from settings at construction and written back when a
 * MainWindowClosing message arrives.
 */
using System;
using System.Data.Objects.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using MoneyTracker.Cache;
using MoneyTracker.Data;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using MoneyTracker.Helpers;
using MoneyTracker.Infrastructure;
using MoneyTracker.Messages;
using MoneyTracker.Models;
using MoneyTracker.Settings;
using MoneyTracker.View;
using System.Windows;
using System.Collections.Generic;


namespace MoneyTracker.ViewModels
{
    public class ExpensesViewModel : ViewModelBase
    {


        #region Fields

        /// <summary>
        /// Set once in the constructor; used to read the multi-row selection for delete and to
        /// switch the view into edit mode.
        /// </summary>
        private ExpensesView _view;
        /// <summary>
        /// Optional lower date bound, compared by GetDateFilter against the full stored value, time
        /// included.
        /// </summary>
        private DateTime? _filterFrom;
        /// <summary>
        /// Optional upper date bound; GetDateFilter includes the whole of its day.
        /// </summary>
        private DateTime? _filterTo;
        /// <summary>
        /// Raw search text; GetSearchFilter trims it, and text that is null, empty or only
        /// whitespace applies no search.
        /// </summary>
        private string _searchString;
        private string _searchFilter;
        private bool _isBusy;
        /// <summary>
        /// Current page of rows. DoRefresh writes this field directly, so no notification is raised
        /// until DoPostRefresh.
        /// </summary>
        private IEnumerable<Expense> _expenses;
        private bool _showEdit;
        private ExpenseModel _editModel;
        private IEnumerable<ExpenseCategory> _expenseCategories;
        private Expense _selectedExpense;
        /// <summary>
        /// The operation the open panel belongs to. The Add, Edit and Delete handlers set it, and
        /// OnEditSave and InternalSave read it.
        /// </summary>
        private CRUD _current_crud;
        private bool _ShowDeleteList = false;

        /// <summary>
        /// Page number, counting from 1. After each DoRefresh it is at least 1 and at most
        /// _pageCount.
        /// </summary>
        private int _page = 1;
        /// <summary>
        /// Never below 1 after a DoRefresh, even when no rows match.
        /// </summary>
        private int _pageCount = 1;
        /// <summary>
        /// Rows per page, used both to derive the page count and to size the Skip/Take window.
        /// </summary>
        private int _pageSize = 100;
        private string _EditTitle = "Add new Expense";

        /// <summary>
        /// Defaults that stay in place until LoadListViewColumnWidth replaces them; a read failure
        /// partway through leaves the remaining widths at these values.
        /// </summary>
        private double _listViewColumnDateWidth = 100;
        private double _listViewColumnDescriptionWidth = 350;
        private double _listViewColumnAmountWidth = 100;
        private double _listViewColumnCategoryWidth = 200;

        /// <summary>
        /// Rows taken from the view's selection when a delete starts; InternalSave deletes each of
        /// them.
        /// </summary>
        private IEnumerable<Expense> _expensesToDelete;
        /// <summary>
        /// Null means all categories. When a category is set, only rows with exactly its Id match.
        /// </summary>
        private ExpenseCategory _filterCategory;

        /// <summary>
        /// Shared by every filter setter; its callback checks RefreshCommand.CanExecute before
        /// executing the command.
        /// </summary>
        private RetartedAction _filterRetatedAction;
        private readonly object _refreshLock = new object();
        
        #endregion

        /// <summary>
        /// Commands are created before _filterRetatedAction and before the first refresh, because
        /// both use RefreshCommand. No filter property may be set before _filterRetatedAction
        /// exists, since every filter setter calls Run on it.
        /// </summary>
        public ExpensesViewModel(ExpensesView view)
        {
            LoadListViewColumnWidth();

			_view = view;
            // This handler is the only caller of SaveListViewColumnWidth, so widths are stored
            // only when this message is received.
            Messenger.Default.Register<MainWindowClosing>
                (
                    this, (m) =>
                    {
                        SaveListViewColumnWidth();
                    }
                );

            // A change to the cached expense category list reloads the current page, and DoRefresh
            // re-reads ExpenseCategories from the cache as it does so.
            Messenger.Default.Register<UpdateCacheMessage>
               (
                   this, (m) =>
                   {
                       if (m.CacheName == "ExpenseCategoryList")
                       {
                           RefreshCommand.Execute(null);
                       }
                   }
               );
			InitializeCommands();

            _filterRetatedAction = new RetartedAction(() =>
            {
                if (RefreshCommand.CanExecute(null))
                {
                    RefreshCommand.Execute(null);
                }
            },800);

			// Initial load. RefreshCommand has no predicate, so CanExecute returns true here.
			if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        #region Properties

        public double ListViewColumnCategoryWidth
        {
            get
            {
                return _listViewColumnCategoryWidth;
            }
            set
            {
                _listViewColumnCategoryWidth = value;
                OnPropertyChanged("ListViewColumnCategoryWidth");
            }
        }

        public double ListViewColumnAmountWidth
        {
            get { return _listViewColumnAmountWidth; }
            set
            {
                _listViewColumnAmountWidth = value;
                OnPropertyChanged("ListViewColumnAmountWidth");
            }
        }

        public double ListViewColumnDescriptionWidth
        {
            get
            {
                return _listViewColumnDescriptionWidth;
            }
            set
            {
                _listViewColumnDescriptionWidth = value;
                OnPropertyChanged("ListViewColumnDescriptionWidth");
            }
        }

        public double ListViewColumnDateWidth
        {
            get { return _listViewColumnDateWidth; }
            set
            {
                _listViewColumnDateWidth = value;
                OnPropertyChanged("ListViewColumnDateWidth");
            }
        }

        public bool ShowDeleteList
        {
            get { return _ShowDeleteList; }
            set
            {
                _ShowDeleteList = value;
                OnPropertyChanged("ShowDeleteList");
            }
        }

        public Expense SelectedExpense
        {
            get { return _selectedExpense; }
            set
            {
                _selectedExpense = value;
                OnPropertyChanged("SelectedExpense");
            }
        }

        public IEnumerable<ExpenseCategory> ExpenseCategories
        {
            get { return _expenseCategories; }
            set
            {
                _expenseCategories = value;
                OnPropertyChanged("ExpenseCategories");
            }
        }

        public String EditTitle
        {
            get
            {
                return _EditTitle;
            }
            set
            {
                _EditTitle = value;
                OnPropertyChanged("EditTitle");
            }
        }

        public ExpenseModel EditModel
        {
            get { return _editModel; }
            set
            {
                _editModel = value;
                OnPropertyChanged("EditModel");
            }
        }

        public IEnumerable<Expense> ExpensesToDelete
        {
            get { return _expensesToDelete; }
            set
            {
                _expensesToDelete = value;
                OnPropertyChanged("ExpensesToDelete");
            }
        }

        /// <summary>
        /// Like the other filter setters, this does not reset the page. DoRefresh clamps it
        /// instead: page 5 of 8, after a filter that leaves 250 rows (3 pages), becomes page 3.
        /// </summary>
        public ExpenseCategory FilterCategory
        {
            get { return _filterCategory; }
            set
            {
                _filterCategory = value;
                OnPropertyChanged("FilterCategory");
                _filterRetatedAction.Run();
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }
        public IEnumerable<Expense> Expenses
        {
            get { return _expenses; }
            set
            {
                _expenses = value;
                OnPropertyChanged("Expenses");
            }
        }
        /// <summary>
        /// Setting this triggers a refresh through _filterRetatedAction. GetDateFilter compares
        /// this value with its time of day included.
        /// </summary>
        public DateTime? FilterFrom
        {
            get { return _filterFrom; }
            set
            {
                _filterFrom = value;
                OnPropertyChanged("FilterFrom");
                _filterRetatedAction.Run();
            }
        }

        /// <summary>
        /// Setting this triggers a refresh through _filterRetatedAction. GetDateFilter turns it
        /// into midnight of the next day, so the whole of this day is included.
        /// </summary>
        public DateTime? FilterTo
        {
            get { return _filterTo; }
            set
            {
                _filterTo = value;
                OnPropertyChanged("FilterTo");
                _filterRetatedAction.Run();
            }
        }
        /// <summary>
        /// Each change calls Run on _filterRetatedAction; the text is trimmed only when the filter
        /// is built.
        /// </summary>
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                _searchString = value;
                OnPropertyChanged("SearchString");
                _filterRetatedAction.Run();
            }
        }
        public string SearchFilter
        {
            get { return _searchFilter; }
            set
            {
                _searchFilter = value;
                OnPropertyChanged("SearchFilter");
            }
        }
        /// <summary>
        /// The setter only raises a notification and does not refresh. The paging handlers change
        /// _page directly, then execute RefreshCommand.
        /// </summary>
        public int Page
        {
            get { return _page; }
            set
            {
                _page = value;
                OnPropertyChanged("Page");
            }
        }
        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                _pageCount = value;
                OnPropertyChanged("PageCount");
            }
        }

        /// <summary>
        /// True while an add, edit or delete is pending. OnEditCancel and the completion delegate
        /// of OnEditSave set it back to false.
        /// </summary>
        public bool ShowEdit
        {
            get { return _showEdit; }
            set
            {
                _showEdit = value;
                OnPropertyChanged("ShowEdit");
            }
        }
        #endregion
 
        #region Commands
        public RelayCommand AddExpenseCommand { get; set; }
        public RelayCommand DeleteExpenseCommand { get; set; }
        public RelayCommand EditExpenseCommand { get; set; }
	    public RelayCommand RefreshCommand { get; set; }
	    public RelayCommand FirstPageCommand { get; set; }
	    public RelayCommand PreviousPageCommand { get; set; }
	    public RelayCommand NextPageCommand { get; set; }
	    public RelayCommand LastPageCommand { get; set; }
        public RelayCommand EditSaveCommand { get; set; }
        public RelayCommand EditCancelCommand { get; set; }

        #endregion

        #region CommandsImplementation
        /// <summary>
        /// Delete and Edit require a selected row. First and Previous require a page above 1, while
        /// Next and Last require a page below _pageCount. These predicates read the fields that
        /// DoRefresh updates, and DoPostRefresh calls InvalidateCommands after each refresh so they
        /// are checked again.
        /// </summary>
        private void InitializeCommands()
        {
            AddExpenseCommand = new RelayCommand
            (
                () => OnAddExpense()
            );
            DeleteExpenseCommand = new RelayCommand
            ( 
                () => OnDeleteExpense(), 
                () => (SelectedExpense != null)
            );
            EditExpenseCommand = new RelayCommand
            (
                () => OnEditExpense(), 
                () => (SelectedExpense != null)
            );
            // Built without a predicate, so CanExecute is always true. Every caller that checks it
            // first therefore always executes the command.
            RefreshCommand = new RelayCommand
            ( 
                OnRefresh
            );
            FirstPageCommand = new RelayCommand
            ( 
                OnFirstPage, 
                () => (_page > 1)
            );
            PreviousPageCommand = new RelayCommand
            ( 
                OnPreviousPage, 
                () => (_page > 1)
            );
            NextPageCommand = new RelayCommand
            ( 
                OnNextPage, 
                () => (_page < _pageCount)
            );
            LastPageCommand = new RelayCommand
            (
                OnLastPage, 
                () => (_page < _pageCount)
            );
            EditSaveCommand = new RelayCommand
            (
                () => OnEditSave()
            );
            EditCancelCommand = new RelayCommand(
                () => OnEditCancel()
            );
        }
        /// <summary>
        /// Starts an add with a draft dated now, a zero amount, no category and Id -1. InternalSave
        /// does not copy the Id when adding. Unlike an edit, this does not call the view's edit
        /// switch.
        /// </summary>
        private void OnAddExpense()
        {
            _current_crud = CRUD.Add;
            EditTitle = StringTable.AddExpense;
			
            EditModel = new ExpenseModel()
                            {
                                Date = DateTime.Now,
                                Amount = 0.0M,
                                CategoryId = null,
								Id = -1,
								Description = string.Empty
                            };
            ShowDeleteList = false;
            ShowEdit = true;
        }

        /// <summary>
        /// Copies the selected row into a separate ExpenseModel, so Cancel leaves the loaded row
        /// untouched and Save writes the copy back by its Id.
        /// </summary>
        private void OnEditExpense()
        {
            _current_crud = CRUD.Edit;
            EditTitle = StringTable.EditExpense;

            EditModel = new ExpenseModel()
                            {
                                Date = SelectedExpense.Date,
                                Amount = SelectedExpense.Amount,
                                CategoryId = SelectedExpense.CategoryId,
                                Id = SelectedExpense.Id,
                                Description = SelectedExpense.Description
                            };
            ShowDeleteList = false;
            ShowEdit = true;
			_view.OnSwithToEdit();
        }
        /// <summary>
        /// The delete covers every row selected in the view, not only SelectedExpense; EditModel is
        /// filled from SelectedExpense alone.
        /// </summary>
        private void OnDeleteExpense()
        {
            _current_crud = CRUD.Delete;
            List<Expense> tmp = new List<Expense>();
            // Each selected item must be an Expense, or the cast throws.
            foreach(var item in _view.GetSelectedItems())
            {
                // The rows are copied into a new list, so later changes to the view's selection do
                // not alter what gets deleted.
                tmp.Add((Expense)item);
            }
            ExpensesToDelete = tmp;

            ShowDeleteList = true;
            EditTitle = StringTable.DeleteExpense;
            EditModel = new ExpenseModel()
                            {
                                Date = SelectedExpense.Date,
                                Amount = SelectedExpense.Amount,
                                CategoryId = SelectedExpense.CategoryId,
                                Id = SelectedExpense.Id,
                                Description = SelectedExpense.Description
                            };
            ShowEdit = true;

        }
        private void OnFirstPage()
        {
            _page = 1;
            if (RefreshCommand.CanExecute(null)) RefreshCommand.Execute(null);
        }
        /// <summary>
        /// There is no lower bound here, because the command allows this only when _page is above
        /// 1. DoRefresh would still lift a page of 0 to 1.
        /// </summary>
        private void OnPreviousPage()
        {
            _page--;
            if (RefreshCommand.CanExecute(null)) RefreshCommand.Execute(null);
        }
        private void OnNextPage()
        {
            _page++;
            if (RefreshCommand.CanExecute(null)) RefreshCommand.Execute(null);
        }
        /// <summary>
        /// Uses the count from the last refresh. DoRefresh recounts and clamps if the number of
        /// rows has changed since then.
        /// </summary>
        private void OnLastPage()
        {
            _page = _pageCount;
            if (RefreshCommand.CanExecute(null)) RefreshCommand.Execute(null);
        }

        private void OnEditCancel()
        {
            EditModel = null;
            ShowEdit = false;
            ShowDeleteList = false;
        }
        /// <summary>
        /// For an unregistered product, an add is refused once the table holds 200 or more
        /// expenses, counted without any filter; edits and deletes are not limited. With 199 stored
        /// rows one more add goes through; at 200 the error box is shown and nothing is saved.
        /// </summary>
        private void OnEditSave()
        {
            if (!RegistrationHelper.IsRegistred())
            {
                if (_current_crud == CRUD.Add)
                {
                    using (var db = MoneyTrackerModelContainer.New())
                    {
						if (db.Expenses.Count() >= 200)
						{
							MessageBox.Show(string.Format(StringTable.TrialError, 200, StringTable.Expenses),
								StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							return;
						}
                    }
                }
            }
            // IsBusy is set to true inside InternalSave, not here. The completion delegate hides
            // the panel and clears IsBusy.
            AsynchronousOperation.Run(
				() => InternalSave(),
				() =>
				{
                    ShowEdit = false;
                    IsBusy = false;
                    ShowDeleteList = false;
				}
			);		
		}
        /// <summary>
        /// IsBusy is set inside the first delegate. DoPostRefresh runs in the second delegate,
        /// before IsBusy is cleared.
        /// </summary>
        private void OnRefresh()
        {
            AsynchronousOperation.Run(
                () =>
                {
                    IsBusy = true;
                    DoRefresh();
                },
                () =>
                {
                    DoPostRefresh();
                    IsBusy = false;
                }
            );
        }
        /// <summary>
        /// Runs the same refresh steps without AsynchronousOperation. InternalSave calls it after
        /// SaveChanges, inside the save's own work delegate.
        /// </summary>
        void DoSyncRefresh()
        {
            DoRefresh();
            DoPostRefresh();
        }
        /// <summary>
        /// Needed because DoRefresh writes _expenses, _page and _pageCount directly, which skips
        /// the property setters and their notifications.
        /// </summary>
        void DoPostRefresh()
        {
            OnPropertyChanged("Expenses");
            OnPropertyChanged("Page");
            OnPropertyChanged("PageCount");
            InvalidateCommands();
        }
        private void DoRefresh()
        {
            // One refresh at a time, so a quick second page click or the search timer cannot mix
            // its page and rows with a refresh still running.
            lock (_refreshLock)
            using (var db = MoneyTrackerModelContainer.New())
            {
                // Categories come from the cache rather than from db. They are set through the
                // property, so they notify at once.
                ExpenseCategories = Cache.Cache.GetExpenseCategoryListCache();
                FakeWait();

                // Uses the same three filters as the page query below, so the page count matches
                // the rows being paged. Each filter is rebuilt from the current field values.
                var rows = db.Expenses
                                .Where(GetDateFilter())
                                .Where(GetSearchFilter())
                                .Where(GetCategoryFilter())
                                .Count();
                // Rounds up: 250 rows at 100 per page gives 2, and the remainder of 50 adds a
                // third page. With 0 rows the count is 0 at this point.
                _pageCount = rows / _pageSize;
                if (rows % _pageSize > 0)
                    _pageCount++;

                // An out-of-range page drops to the last page. With 0 rows that makes it 0, the
                // next line lifts it to 1, and the count is then raised to 1, giving page 1 of 1.
                if (_page > _pageCount) _page = _pageCount;
                if (_page == 0) _page = 1;
                if (_pageCount == 0) _pageCount = 1;

                // Include loads each row's category along with the row. The order by Date, newest
                // first, is needed before Skip. Page 3 skips 200 rows and takes the next 100, and
                // ToList runs the query while db is still open.
                _expenses = db.Expenses
                                .Include("ExpenseCategory")
                                .Where(GetDateFilter())
                                .Where(GetSearchFilter())
                                .Where(GetCategoryFilter())
                                .OrderByDescending(ex => ex.Date)
                                .Skip((Page - 1) * _pageSize)
                                .Take(_pageSize).ToList();
            }
        }

        /// <summary>
        /// Returns a match-all predicate when the trimmed text is empty; otherwise it keeps rows
        /// whose Description contains the trimmed text. The local search holds the trimmed value
        /// that the expression uses.
        /// </summary>
        Expression<Func<Expense, bool>> GetSearchFilter()
        {
            string search = string.Empty;
            if (SearchString != null)
            {
                search = SearchString.Trim();
            }
            if (string.IsNullOrEmpty(search))
            {
                return ex => true;
            }
            return ex => ex.Description.Contains(search);
        }

        /// <summary>
        /// Rows with no category have a null CategoryId, so they never match once a category is
        /// chosen.
        /// </summary>
        Expression<Func<Expense, bool>> GetCategoryFilter()
        {
            if (_filterCategory == null)
            {
                return ex => true;
            }
            return ex => ex.CategoryId == _filterCategory.Id;
        }

        /// <summary>
        /// The lower bound keeps the stored time, so a From of 14:30 excludes earlier rows on that
        /// day. The upper bound is moved to midnight after the To day and compared with &lt;, so
        /// any To time on a given day includes that whole day.
        /// </summary>
        Expression<Func<Expense, bool>> GetDateFilter()
        {
            // Computed before the branches. When _filterTo is null this is the day after
            // DateTime.MinValue, and no branch that runs uses it.
            var dayAfterTo = _filterTo.GetValueOrDefault().Date.AddDays(1);
            if ((!_filterFrom.HasValue) && (!_filterTo.HasValue))
            {
                return ex => true;
            }
            else if ((!_filterFrom.HasValue) && (_filterTo.HasValue))
            {
                return ex => ex.Date < dayAfterTo;
            }
            else if ((_filterFrom.HasValue) && (!_filterTo.HasValue))
            {
                return ex => ex.Date >= _filterFrom;
            }
            else if ((_filterFrom.HasValue) && (_filterTo.HasValue))
            {
                return ex => ex.Date >= _filterFrom && ex.Date < dayAfterTo;
            }
            return ex => true;
            
        }
        #endregion
    
        #region ListView
        /// <summary>
        /// Each width goes under its own key. Any exception is swallowed, so a failure leaves that
        /// key and every later key unsaved, with no notice.
        /// </summary>
        private void SaveListViewColumnWidth()
        {
            try
            {
                Settings.Settings._Default.SaveValue("ExpensesListViewColumnAmountWidth", ListViewColumnAmountWidth, false);
                Settings.Settings._Default.SaveValue("ExpensesListViewColumnDescriptionWidth", ListViewColumnDescriptionWidth, false);
                Settings.Settings._Default.SaveValue("ExpensesListViewColumnDateWidth", ListViewColumnDateWidth, false);
                Settings.Settings._Default.SaveValue("ExpensesListViewColumnCategoryWidth", ListViewColumnCategoryWidth, false);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each value is unboxed to double; a null or a value of another type makes the cast throw.
        /// The exception is swallowed, and that width and all later ones keep their current values.
        /// </summary>
        private void LoadListViewColumnWidth()
        {
            try
            {
                ListViewColumnAmountWidth = (double)Settings.Settings._Default.GetValue("ExpensesListViewColumnAmountWidth");
                ListViewColumnDescriptionWidth = (double)Settings.Settings._Default.GetValue("ExpensesListViewColumnDescriptionWidth");
                ListViewColumnDateWidth = (double)Settings.Settings._Default.GetValue("ExpensesListViewColumnDateWidth");
                ListViewColumnCategoryWidth = (double)Settings.Settings._Default.GetValue("ExpensesListViewColumnCategoryWidth");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Applies the single operation chosen by _current_crud inside one context, and a single
        /// SaveChanges call commits it, so every row of a multi-row delete is written in that one
        /// call.
        /// </summary>
        private void InternalSave()
        {
			IsBusy = true;
			using (var db = MoneyTrackerModelContainer.New())
			{
                if (_current_crud == CRUD.Delete)
                {
                    foreach (var item in ExpensesToDelete)
                    {
                        // Each row is fetched again by Id in this context, because the rows in
                        // ExpensesToDelete were loaded by the context of an earlier refresh.
                        var db_item = db.Expenses.SingleOrDefault(e => e.Id == item.Id);
                        db.Expenses.DeleteObject(db_item);
                    }
                }
				if (_current_crud == CRUD.Add)
				{
					var expense = new Expense();
					expense.Date = EditModel.Date;
					expense.Description = EditModel.Description;
					expense.Amount = EditModel.Amount;
					expense.CategoryId = EditModel.CategoryId;
                    
					db.Expenses.AddObject(expense);
				}
				if (_current_crud == CRUD.Edit)
				{
					// The stored row is loaded by EditModel.Id and its four fields are
					// overwritten; SaveChanges writes the tracked changes.
					var expense = db.Expenses.SingleOrDefault(e => e.Id == EditModel.Id);
					expense.Date = EditModel.Date;
					expense.Description = EditModel.Description;
					expense.Amount = EditModel.Amount;
					expense.CategoryId = EditModel.CategoryId;
				}
				db.SaveChanges();
				FakeWait();
                // Reloads the list while db is still open; DoRefresh takes _refreshLock and opens
                // its own context.
                DoSyncRefresh();
			}
        }
        #endregion
    }
}
