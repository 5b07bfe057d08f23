/*
 * Backs the dues screen: it loads one filtered page of dues, newest first, along with categories,
 * payment methods and contacts, and drives add, edit and delete through a shared edit panel. Each
 * filter setter calls Run on _filterRetatedAction, which wraps a guarded RefreshCommand, and the
 * paging commands change _page and then refresh the same way. A refresh runs DoRefresh, which
 * builds the query from five filter expressions, recalculates paging and fills _dues under
 * _refreshLock, then DoPostRefresh, which raises the notices for the fields DoRefresh set
 * directly. OnAddDue, OnEditDue and OnDeleteDue record the operation in _current_crud and open the
 * panel, and OnEditSave writes that operation through a new context and refreshes. Column widths
 * are read from settings at construction and written back when a MainWindowClosing message
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoneyTracker.Infrastructure;
using MoneyTracker.Messages;
using GalaSoft.MvvmLight.CommandWpf;
using MoneyTracker.Data;
using System.Linq.Expressions;
using MoneyTracker.Helpers;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using MoneyTracker.Models;
using MoneyTracker.Settings;

namespace MoneyTracker.ViewModels
{
    public class DuesViewModel : ViewModelBase
    {
        /// <summary>
        /// Set at the start of each save or refresh work delegate and cleared in its second
        /// delegate.
        /// </summary>
        private bool _isBusy;
        private DateTime? _filterFrom;
        public DateTime? FilterFrom
        {
            get { return _filterFrom; }
            // Every filter setter below follows the same order: store, notify, then hand off to
            // _filterRetatedAction, which ends in RefreshCommand, so the query reads the new
            // value.
            set { _filterFrom = value; OnPropertyChanged("FilterFrom"); _filterRetatedAction.Run(); }
        }
        private DateTime? _filterTo;
        public DateTime? FilterTo
        {
            get { return _filterTo; }
            set { _filterTo = value; OnPropertyChanged("FilterTo"); _filterRetatedAction.Run(); }
        }
        private DateTime? _filterPayBefore;
        public DateTime? FilterPayBefore
        {
            get { return _filterPayBefore; }
            set { _filterPayBefore = value; OnPropertyChanged("FilterPayBefore"); _filterRetatedAction.Run(); }
        }
        private string _searchString;
        public string SearchString
        {
            get { return _searchString; }
            set { _searchString = value; OnPropertyChanged("SearchString"); _filterRetatedAction.Run(); }
        }
        /// <summary>
        /// Read only by GetStatusFilter; null means no status filter, because no branch there
        /// matches it.
        /// </summary>
        private DebtStatus? _dueStatus;

        /// <summary>
        /// Label and value pairs for the status picker. The constructor fills the field directly,
        /// so no change notice is raised for it.
        /// </summary>
        private IEnumerable<KeyValuePair<string, DebtStatus?>> _duesStatus;
        public IEnumerable<KeyValuePair<string, DebtStatus?>> DuesStatus
        {
            get { return _duesStatus; }
            set { _duesStatus = value; OnPropertyChanged("DuesStatus"); }
        }
        /// <summary>
        /// A second label set that maps Closed to true and Active to false, with no Expired entry.
        /// </summary>
        private IEnumerable<KeyValuePair<string, bool?>> _duesStatus2;
        public IEnumerable<KeyValuePair<string, bool?>> DuesStatus2
        {
            get { return _duesStatus2; }
            set { _duesStatus2 = value; OnPropertyChanged("DuesStatus2"); }
        }
        public DebtStatus? DueStatus
        {
            get { return _dueStatus; }
            set { _dueStatus = value; OnPropertyChanged("DueStatus"); _filterRetatedAction.Run(); }
        }
        /// <summary>
        /// Starting widths that stay in force when LoadListViewColumnWidth fails before reaching a
        /// given column.
        /// </summary>
        private double _DuesListViewColumnDateWidth = 100d;
        private double _DuesListViewColumnDescriptionWidth = 200d;
        private double _DuesListViewColumnAmountWidth = 100d;
        private double _DuesListViewColumnToPayBeforeWidth = 120d;
        private double _DuesListViewColumnStatusWidth = 100d;
        private double _DuesListViewColumnCategoryWidth = 100d;
        private double _DuesPaymentsColumnDateWidth = 100d;
        private double _DuesPaymentsColumnDescriptionWidth = 200d;
        private double _DuesPaymentsColumnAmountWidth = 100d;
        private double _DuesPaymentsColumnExpiryDateWidth = 100d;
        private double _DuesPaymentsColumnPaymentMethodWidth = 100d;
        public double DuesListViewColumnDateWidth { get { return _DuesListViewColumnDateWidth; } set { _DuesListViewColumnDateWidth = value; OnPropertyChanged("DuesListViewColumnDateWidth"); } }
        public double DuesListViewColumnDescriptionWidth { get { return _DuesListViewColumnDescriptionWidth; } set { _DuesListViewColumnDescriptionWidth = value; OnPropertyChanged("DuesListViewColumnDescriptionWidth"); } }
        public double DuesListViewColumnAmountWidth { get { return _DuesListViewColumnAmountWidth; } set { _DuesListViewColumnAmountWidth = value; OnPropertyChanged("DuesListViewColumnAmountWidth"); } }
        public double DuesListViewColumnToPayBeforeWidth { get { return _DuesListViewColumnToPayBeforeWidth; } set { _DuesListViewColumnToPayBeforeWidth = value; OnPropertyChanged("DuesListViewColumnToPayBeforeWidth"); } }
        public double DuesListViewColumnStatusWidth { get { return _DuesListViewColumnStatusWidth; } set { _DuesListViewColumnStatusWidth = value; OnPropertyChanged("DuesListViewColumnStatusWidth"); } }
        public double DuesListViewColumnCategoryWidth { get { return _DuesListViewColumnCategoryWidth; } set { _DuesListViewColumnCategoryWidth = value; OnPropertyChanged("DuesListViewColumnCategoryWidth"); } }
        public double DuesPaymentsColumnDateWidth { get { return _DuesPaymentsColumnDateWidth; } set { _DuesPaymentsColumnDateWidth = value; OnPropertyChanged("DuesPaymentsColumnDateWidth"); } }
        public double DuesPaymentsColumnDescriptionWidth { get { return _DuesPaymentsColumnDescriptionWidth; } set { _DuesPaymentsColumnDescriptionWidth = value; OnPropertyChanged("DuesPaymentsColumnDescriptionWidth"); } }
        public double DuesPaymentsColumnAmountWidth { get { return _DuesPaymentsColumnAmountWidth; } set { _DuesPaymentsColumnAmountWidth = value; OnPropertyChanged("DuesPaymentsColumnAmountWidth"); } }
        public double DuesPaymentsColumnExpiryDateWidth { get { return _DuesPaymentsColumnExpiryDateWidth; } set { _DuesPaymentsColumnExpiryDateWidth = value; OnPropertyChanged("DuesPaymentsColumnExpiryDateWidth"); } }
        public double DuesPaymentsColumnPaymentMethodWidth { get { return _DuesPaymentsColumnPaymentMethodWidth; } set { _DuesPaymentsColumnPaymentMethodWidth = value; OnPropertyChanged("DuesPaymentsColumnPaymentMethodWidth"); } }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged("IsBusy"); }
        }

        /// <summary>
        /// Paging state, one-based. With _pageSize 100, page 3 shows rows 201 to 300. DoRefresh
        /// writes these fields directly and DoPostRefresh raises the notices.
        /// </summary>
        private int _page = 1;
        private int _pageCount = 1;
        private int _pageSize = 100;
        private IEnumerable<DueCategory> _dueCategories;
        public IEnumerable<DueCategory> DuesCategories
        {
            get { return _dueCategories; }
            set { _dueCategories = value; OnPropertyChanged("DuesCategories"); }
        }

        private bool _ShowDeleteList;
        public bool ShowDeleteList { get { return _ShowDeleteList; } set { _ShowDeleteList = value; OnPropertyChanged("ShowDeleteList"); } }
        /// <summary>
        /// The property and _page hold the same value. DoRefresh reads Page for the Skip count
        /// after it has clamped _page.
        /// </summary>
        public int Page
        {
            get { return _page; }
            set { _page = value; OnPropertyChanged("Page"); }
        }
        public int PageCount
        {
            get { return _pageCount; }
            set { _pageCount = value; OnPropertyChanged("PageCount"); }
        }
        private IEnumerable<Due> _dues;
        public IEnumerable<Due> Dues
        {
            get { return _dues; }
            set { _dues = value; OnPropertyChanged("Dues"); }
        }
        private Due _selectedDue;
        public Due SelectedDue
        {
            get { return _selectedDue; }
            set { _selectedDue = value; OnPropertyChanged("SelectedDue"); }
        }
        /// <summary>
        /// Set by OnAddDue, OnEditDue or OnDeleteDue and read by OnEditSave to pick which write to
        /// perform.
        /// </summary>
        private CRUD _current_crud;
        private string _editTitle;
        public string EditTitle
        {
            get { return _editTitle; }
            set { _editTitle = value; OnPropertyChanged("EditTitle"); }
        }
        private DueEditViewModel _editViewModel;
        public DueEditViewModel EditViewModel
        {
            get { return _editViewModel; }
            set { _editViewModel = value; OnPropertyChanged("EditViewModel"); }
        }

        private bool _showEdit;
        public bool ShowEdit
        {
            get { return _showEdit; }
            set { _showEdit = value; OnPropertyChanged("ShowEdit"); }
        }
        private IEnumerable<Due> _duesToDelete;
        public IEnumerable<Due> DuesToDelete
        {
            get { return _duesToDelete; }
            set { _duesToDelete = value; OnPropertyChanged("DuesToDelete"); }
        }
        public RelayCommand AddDueCommand { get; set; }
        public RelayCommand DeleteDueCommand { get; set; }
        public RelayCommand EditDueCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand FirstPageCommand { get; set; }
        public RelayCommand PreviousPageCommand { get; set; }
        public RelayCommand NextPageCommand { get; set; }
        public RelayCommand LastPageCommand { get; set; }
        public RelayCommand EditSaveCommand { get; set; }
        public RelayCommand EditCancelCommand { get; set; }
        private DueCategory _filterCategory;
        public DueCategory FilterCategory
        {
            get { return _filterCategory; }
            set { _filterCategory = value; OnPropertyChanged("FilterCategory"); _filterRetatedAction.Run(); }
        }
        /// <summary>
        /// Built in the constructor with the guarded refresh; every filter setter calls Run on it.
        /// </summary>
        private RetartedAction _filterRetatedAction;
        /// <summary>
        /// Held for the whole of DoRefresh, so two refreshes never interleave their paging and row
        /// updates.
        /// </summary>
        private readonly object _refreshLock = new object();
        private IEnumerable<ContactShortDto> _contacts;
        public IEnumerable<ContactShortDto> Contacts
        {
            get { return _contacts; }
            set { _contacts = value; OnPropertyChanged("Contacts"); }
        }
        private IEnumerable<PaymentMethod> _PaymentMethods;
        public IEnumerable<PaymentMethod> PaymentMethods
        {
            get { return _PaymentMethods; }
            set { _PaymentMethods = value; OnPropertyChanged("PaymentMethods"); }
        }
        /// <summary>
        /// Supplies the multi-selection used for deletes and is passed to each DueEditViewModel.
        /// </summary>
        private MoneyTracker.View.DuesView _view;

        public DuesViewModel(MoneyTracker.View.DuesView view)
        {
            // Widths are loaded first, so the view binds to the stored values rather than the
            // field defaults.
            LoadListViewColumnWidth();
            Messenger.Default.Register<MainWindowClosing>(this, (m) =>
            {
                SaveListViewColumnWidth();
            });
            // A change to the due category cache triggers a refresh, which reloads DuesCategories
            // from that cache. RefreshCommand is read when the message arrives, by which point
            // InitializeCommands has run.
            Messenger.Default.Register<UpdateCacheMessage>(this, (m) =>
            {
                if (m.CacheName == "DueCategoryList")
                {
                    RefreshCommand.Execute(null);
                }
            });

            DuesStatus2 = new List<KeyValuePair<string, bool?>> {  new KeyValuePair<string, bool?>(StringTable.Closed, true),
                                                                   new KeyValuePair<string, bool?>(StringTable.Active, false)
            };
            _duesStatus = new List<KeyValuePair<string, DebtStatus?>> {  new KeyValuePair<string, DebtStatus?>(StringTable.Closed, DebtStatus.Closed),
                                                                             new KeyValuePair<string, DebtStatus?>(StringTable.Active, DebtStatus.Active),
                                                                             new KeyValuePair<string, DebtStatus?>(StringTable.Expired, DebtStatus.Expired)};
            _view = view;
            // Wraps the same CanExecute-guarded refresh used elsewhere. The 800 is passed through
            // to RetartedAction unchanged.
            _filterRetatedAction = new RetartedAction(() =>
            {
                if (RefreshCommand.CanExecute(null))
                {
                    RefreshCommand.Execute(null);
                }
            }, 800);

            // The commands must exist before the initial refresh below and before any message
            // handler calls RefreshCommand.
            InitializeCommands();
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }
        /// <summary>
        /// Reads all widths in a fixed order inside one try. If a key is missing or its value is
        /// not a boxed double, the cast throws and the remaining columns keep their defaults. The
        /// exception is discarded.
        /// </summary>
        private void LoadListViewColumnWidth()
        {
            try
            {
                DuesListViewColumnDateWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesListViewColumnDateWidth");
                DuesListViewColumnAmountWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesListViewColumnAmountWidth");
                DuesListViewColumnCategoryWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesListViewColumnCategoryWidth");
                DuesListViewColumnDescriptionWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesListViewColumnDescriptionWidth");
                DuesListViewColumnStatusWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesListViewColumnStatusWidth");
                DuesListViewColumnToPayBeforeWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesListViewColumnToPayBeforeWidth");

                DuesPaymentsColumnAmountWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesPaymentsColumnAmountWidth");
                DuesPaymentsColumnDateWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesPaymentsColumnDateWidth");
                DuesPaymentsColumnExpiryDateWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesPaymentsColumnExpiryDateWidth");
                DuesPaymentsColumnDescriptionWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesPaymentsColumnDescriptionWidth");
                DuesPaymentsColumnPaymentMethodWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DuesPaymentsColumnPaymentMethodWidth");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs when a MainWindowClosing message arrives. A failing SaveValue stops the remaining
        /// saves, and the error is discarded.
        /// </summary>
        private void SaveListViewColumnWidth()
        {
            try
            {
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesListViewColumnDateWidth", DuesListViewColumnDateWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesListViewColumnAmountWidth", DuesListViewColumnAmountWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesListViewColumnCategoryWidth", DuesListViewColumnCategoryWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesListViewColumnDescriptionWidth", DuesListViewColumnDescriptionWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesListViewColumnStatusWidth", DuesListViewColumnStatusWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesListViewColumnToPayBeforeWidth", DuesListViewColumnToPayBeforeWidth, false);

                MoneyTracker.Settings.Settings._Default.SaveValue("DuesPaymentsColumnAmountWidth", DuesPaymentsColumnAmountWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesPaymentsColumnDateWidth", DuesPaymentsColumnDateWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesPaymentsColumnExpiryDateWidth", DuesPaymentsColumnExpiryDateWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesPaymentsColumnDescriptionWidth", DuesPaymentsColumnDescriptionWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DuesPaymentsColumnPaymentMethodWidth", DuesPaymentsColumnPaymentMethodWidth, false);

            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// Delete and Edit are enabled only while SelectedDue is set. The paging commands allow
        /// First and Previous only above page 1, and Next and Last only below _pageCount, so the
        /// handlers never step outside 1.._pageCount.
        /// </summary>
        private void InitializeCommands()
        {
            AddDueCommand = new RelayCommand(() => OnAddDue());
            DeleteDueCommand = new RelayCommand(() => OnDeleteDue(), () => SelectedDue != null);
            EditDueCommand = new RelayCommand(() => OnEditDue(), () => SelectedDue != null);
            RefreshCommand = new RelayCommand(() => OnRefresh());
            FirstPageCommand = new RelayCommand(() => OnFirstPage(), () => _page > 1);
            PreviousPageCommand = new RelayCommand(() => OnPreviousPage(), () => _page > 1);
            NextPageCommand = new RelayCommand(() => OnNextPage(), () => _page < _pageCount);
            LastPageCommand = new RelayCommand(() => OnLastPage(), () => _page < _pageCount);
            EditSaveCommand = new RelayCommand(() => OnEditSave());
            EditCancelCommand = new RelayCommand(() => OnEditCancel());
        }

        /// <summary>
        /// Drops the edit model and hides the panel without touching the database. _current_crud
        /// keeps its last value until the next Add, Edit or Delete sets it.
        /// </summary>
        private void OnEditCancel()
        {
            EditViewModel = null;
            ShowEdit = false;
            ShowDeleteList = false;
        }

        /// <summary>
        /// Applies the pending operation through one new context, then refreshes synchronously
        /// inside the same work delegate, so the list is reloaded before the panel-closing second
        /// delegate is reached.
        /// </summary>
        private void OnEditSave()
        {
            AsynchronousOperation.Run(() =>
            {
                IsBusy = true;
                using (MoneyTrackerModelContainer ctx = MoneyTrackerModelContainer.New())
                {
                    // Each selected due is looked up again by Id in this context so the delete is
                    // tracked here. The deletes are committed by the SaveChanges after the
                    // branches.
                    if (_current_crud == CRUD.Delete)
                    {
                        foreach (var item in DuesToDelete)
                        {
                            var e = ctx.Dues.SingleOrDefault(x => x.Id == item.Id);
                            ctx.Dues.DeleteObject(e);
                        }
                    }
                    else if (_current_crud == CRUD.Add)
                    {                        
                        // Builds a fresh entity from the edit model's values so that only this
                        // context tracks it.
                        Due d = new Due();
                        d.Date = EditViewModel.Model.Date;                        
                        d.Description = EditViewModel.Model.Description;
                        d.Amount = EditViewModel.Model.Amount;
                        d.CategoryId = EditViewModel.Model.CategoryId;
                        d.PayBefore = EditViewModel.Model.PayBefore;
                        d.Id = EditViewModel.Model.Id;
                        d.Closed = EditViewModel.Model.Closed;
                        d.ContactId = EditViewModel.Model.ContactId;
                        
                        ctx.Dues.AddObject(d);
                        // SaveChanges runs before the payments are added, so d.Id holds its saved
                        // value when it is copied into each payment's DueId.
                        ctx.SaveChanges();
                        foreach (var p in EditViewModel.Model.DuePayments)
                        {

                            ctx.Payments.AddObject(new DuePayment() { Date = p.Date, Amount = p.Amount, Description = p.Description, ExpiryDate = p.ExpiryDate, PaymentMethodId = p.PaymentMethodId, DueId = d.Id });
                        }
                    }
                    else if (_current_crud == CRUD.Edit)
                    {
                        // The due is reloaded by Id and its scalar fields are overwritten from the
                        // edit model. The payments are then synced from the three change lists
                        // kept by DuePayments.
                        var d = ctx.Dues.SingleOrDefault(e => e.Id == EditViewModel.Model.Id);
                        d.Date = EditViewModel.Model.Date;                        
                        d.Description = EditViewModel.Model.Description;
                        d.Amount = EditViewModel.Model.Amount;
                        d.CategoryId = EditViewModel.Model.CategoryId;
                        d.Closed = EditViewModel.Model.Closed;
                        d.PayBefore = EditViewModel.Model.PayBefore;
                        d.ContactId = EditViewModel.Model.ContactId;
                        // All three lists are taken before any change is applied. Deleted and
                        // updated payments are matched to stored rows by Id, and inserted payments
                        // become new rows tied to d.Id.
                        var deletedPayments = EditViewModel.Model.DuePayments.GetDeleted();
                        var updatedPayments = EditViewModel.Model.DuePayments.GetUpdated();
                        var insertedPayments = EditViewModel.Model.DuePayments.GetInserted();

                        foreach (var item in deletedPayments)
                        {
                            var p = ctx.Payments.SingleOrDefault(e => e.Id == item.Id);
                            ctx.Payments.DeleteObject(p);
                        }
                        foreach (var item in updatedPayments)
                        {
                            var p = ctx.Payments.SingleOrDefault(e => e.Id == item.Id);
                            p.PaymentMethodId = item.PaymentMethodId;
                            p.Amount = item.Amount;
                            p.Date = item.Date;
                            p.Description = item.Description;
                            p.ExpiryDate = item.ExpiryDate;
                        }

                        foreach (var item in insertedPayments)
                        {
                            var p = new DuePayment();
                            p.PaymentMethodId = item.PaymentMethodId;
                            p.Amount = item.Amount;
                            p.Date = item.Date;
                            p.Description = item.Description;
                            p.ExpiryDate = item.ExpiryDate;
                            p.DueId = d.Id;

                            ctx.Payments.AddObject(p);
                        }


                    }
                    // A single commit covers the Delete and Edit branches, plus the payments added
                    // in the Add branch.
                    ctx.SaveChanges();
                    FakeWait();
                    DoSyncRefresh();
                }
            },
                         () =>
                         {
                             ShowEdit = false;
                             IsBusy = false;
                             ShowDeleteList = false;
                         });
        }
        /// <summary>
        /// Runs both refresh halves on the calling thread, for use inside an existing work delegate
        /// such as OnEditSave's.
        /// </summary>
        private void DoSyncRefresh()
        {
            DoRefresh();
            DoPostRefresh();
        }
        /// <summary>
        /// Opens the panel with a new, unsaved Due: the amount is 0.1, it is open and has no
        /// category, it is dated now, and it is due one month from now. Nothing is stored until
        /// OnEditSave runs the Add branch.
        /// </summary>
        private void OnAddDue()
        {
            _current_crud = CRUD.Add;
            EditTitle = StringTable.AddDue;

            var e = new Due
            {
                Amount = 0.1m,                
                Closed = false,
                Date = DateTime.Now,                
                CategoryId = null,
                Description = string.Empty,
                PayBefore = DateTime.Now.AddMonths(1)                
            };
            EditViewModel = new DueEditViewModel(e, _view);
            ShowDeleteList = false;
            ShowEdit = true;

        }
        /// <summary>
        /// Takes every row selected in the view, not just SelectedDue, and copies them into a new
        /// list, so later selection changes do not alter what OnEditSave deletes. The panel opens
        /// in list mode for confirmation.
        /// </summary>
        private void OnDeleteDue()
        {
            _current_crud = CRUD.Delete;
            EditTitle = StringTable.DeleteDue;
            List<Due> dues = new List<Due>();
            foreach (Due item in _view.SelectedItems)
            {
                dues.Add(item);
            }
            DuesToDelete = dues;
            ShowDeleteList = true;
            ShowEdit = true;
            

        }
        /// <summary>
        /// Hands the currently selected Due to the edit model. OnEditSave later matches it back to
        /// the stored row by Model.Id.
        /// </summary>
        private void OnEditDue()
        {
            _current_crud = CRUD.Edit;
            EditTitle = StringTable.EditDue;
            var e = SelectedDue;
            EditViewModel = new DueEditViewModel(e, _view);
            ShowDeleteList = false;
            ShowEdit = true;

        }

        /// <summary>
        /// Sets IsBusy and loads the data in the first delegate. The second delegate raises the
        /// notices and clears IsBusy.
        /// </summary>
        private void OnRefresh()
        {
            AsynchronousOperation.Run(() =>
                          {
                              IsBusy = true;
                              DoRefresh();
                          },
                          () =>
                          {
                              DoPostRefresh();
                              IsBusy = false;
                          });
        }


        /// <summary>
        /// DoRefresh assigns _dues, _page and _pageCount without notification, so the notices are
        /// raised here. SelectedDue is cleared because the old row is no longer in the new list.
        /// InvalidateCommands comes last, since the commands' CanExecute reads these values.
        /// </summary>
        private void DoPostRefresh()
        {

            OnPropertyChanged("Dues");
            OnPropertyChanged("Page");
            OnPropertyChanged("PageCount");
            SelectedDue = null;
            InvalidateCommands();
        }

        private void DoRefresh()
        {
            // One refresh at a time, so a quick second page click or the search timer cannot mix
            // its page and rows with a refresh still running.
            lock (_refreshLock)
            using (var ctx = MoneyTrackerModelContainer.New())
            {
                // The categories and payment methods come from the cache. Their setters notify
                // right away, unlike the paging fields.
                DuesCategories = Cache.Cache.GetDueCategoryListCache(); 
                PaymentMethods = Cache.Cache.GetPaymentMethodListCache(); 
                // Contacts are fully loaded first and the full names are then built in memory.
                // Trim removes the space left when one name part is empty or null.
                Contacts = ctx.Contacts.ToList().Select(c => new ContactShortDto { Id = c.Id, Name = (c.FirstName + " " + c.LastName).Trim() }).ToList();
                FakeWait();
                // The count and the page fetch below both run against the same filtered query, so
                // the page count matches the rows that can be shown.
                var dueQry = GetFetchQuery(ctx);
                int qryCount = dueQry.Count();
                // Ceiling division, then clamping. For 250 rows: 250/100 = 2, remainder 50, so 3
                // pages, and a _page of 5 becomes 3. For 0 rows: _pageCount is 0, so _page is
                // clamped to 0, then raised to 1, and _pageCount is set to 1. The page fix must
                // precede the pageCount fix for that case to end at page 1.
                _pageCount = qryCount / _pageSize;
                if (qryCount % _pageSize > 0)
                {
                    _pageCount++;
                }
                if (_page > _pageCount)
                {
                    _page = _pageCount;
                }
                if (_page == 0)
                {
                    _page = 1;
                }
                if (_pageCount == 0)
                {
                    _pageCount = 1;
                }
                // Ordering by Date descending comes before Skip and Take, so the pages are stable.
                // For page 3, Skip is (3-1)*100 = 200 and Take is 100.
                _dues = dueQry.OrderByDescending(due => due.Date).Skip((Page - 1) * _pageSize).Take(_pageSize).ToList();
            }
        }

        /// <summary>
        /// Eager-loads each due's payments, category and payment methods, so they are already
        /// present when the list is used after DoRefresh disposes the context. The chained Where
        /// calls combine all five filters with AND.
        /// </summary>
        private IQueryable<Due> GetFetchQuery(MoneyTrackerModelContainer ctx)
        {
            var dueQry = ctx.Dues.Include("DuePayments").Include("DueCategory").Include("DuePayments.PaymentMethod")            

                .Where(GetDateFilter())
                .Where(GetSearchFilter())
                .Where(GetPayBeforeFilter())                
                .Where(GetCategoryFilter())
                .Where(GetStatusFilter());
            return dueQry;
        }
        /// <summary>
        /// Closed keeps closed dues and Active keeps open ones. Expired keeps open dues whose
        /// PayBefore is at or before today's midnight, so a due whose PayBefore falls later today
        /// is not counted as expired yet.
        /// </summary>
        private Expression<Func<Due, bool>> GetStatusFilter()
        {
            if (_dueStatus == DebtStatus.Closed)
                return due => due.Closed;
            else if (_dueStatus == DebtStatus.Active)
                return due => !due.Closed;
            else if (_dueStatus == DebtStatus.Expired)
                return due => !due.Closed && due.PayBefore <= DateTime.Today;
            else
                return due => (true);

        }
        /// <summary>
        /// Makes the chosen day inclusive by comparing against the next midnight: a PayBefore at
        /// 18:00 on that day is below the following 00:00 and is kept. dayAfter is computed even
        /// when no date is set, from the default value, but it is used only when one is.
        /// </summary>
        private Expression<Func<Due, bool>> GetPayBeforeFilter()
        {
            var dayAfter = _filterPayBefore.GetValueOrDefault().Date.AddDays(1);
            if (_filterPayBefore.HasValue)
                return d => d.PayBefore < dayAfter;
            else
                return d => (true);
        }

        /// <summary>
        /// Null, empty or whitespace-only input applies no filter. Otherwise the trimmed text must
        /// occur within Description.
        /// </summary>
        private Expression<Func<Due, bool>> GetSearchFilter()
        {
            string search = string.Empty;
            if (SearchString != null)
                search = SearchString.Trim();
            if (string.IsNullOrEmpty(search))
                return due => (true);
            else
                return due => due.Description.Contains(search);

        }
        /// <summary>
        /// Both bounds are inclusive; the upper one takes in the whole of its day. A missing bound
        /// leaves that side open.
        /// </summary>
        private Expression<Func<Due, bool>> GetDateFilter()
        {
            // As in GetPayBeforeFilter, the upper bound is the next midnight after FilterTo, so a
            // due at any time on the FilterTo day passes. The lower bound compares Date directly
            // with _filterFrom, including its time part.
            var dayAfterTo = _filterTo.GetValueOrDefault().Date.AddDays(1);
            if (!_filterFrom.HasValue && !_filterTo.HasValue)
                return ex => (true);
            else if (!_filterFrom.HasValue && _filterTo.HasValue)
                return ex => ex.Date < dayAfterTo;
            else if (_filterFrom.HasValue && !_filterTo.HasValue)
                return ex => ex.Date >= _filterFrom;
            else if (_filterFrom.HasValue && _filterTo.HasValue)
                return ex => ex.Date >= _filterFrom && ex.Date < dayAfterTo;
            else
                return ex => (true);

        }
        /// <summary>
        /// With a category chosen, only dues whose CategoryId equals its Id pass, so dues with no
        /// category are left out.
        /// </summary>
        private Expression<Func<Due, bool>> GetCategoryFilter()
        {
            if (_filterCategory == null)
                return ex => (true);
            else
                return ex => ex.CategoryId == _filterCategory.Id;

        }
        /// <summary>
        /// Each paging handler only moves _page. The refresh it starts then clamps _page against
        /// the recalculated page count and reloads the rows.
        /// </summary>
        private void OnFirstPage()
        {
            _page = 1;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }
        private void OnPreviousPage()
        {
            // PreviousPageCommand is enabled only while _page > 1, so this never goes below 1.
            _page--;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }

        }

        private void OnNextPage()
        {
            // NextPageCommand is enabled only while _page < _pageCount, so this stays within the
            // last computed page count.
            _page++;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }

        }
        private void OnLastPage()
        {
            _page = _pageCount;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }

        }

    }
}
