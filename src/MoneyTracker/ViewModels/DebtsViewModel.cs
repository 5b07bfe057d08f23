/*
 * Backs the debts screen. It loads one filtered, newest-first page of debts from the database and
 * exposes filter, paging and column-width properties for binding. It also runs add, edit and
 * delete through a shared edit panel. Filter setters hand a refresh to _filterRetatedAction, while
 * the paging commands move _page and then run RefreshCommand. Every reload is DoRefresh filling
 * backing fields followed by DoPostRefresh announcing them, reached through OnRefresh or, after a
 * save, DoSyncRefresh. _current_crud, set by the add, edit or delete handler, tells OnEditSave
 * which branch to run. Column widths are read from settings in the constructor and written back
 * when a MainWindowClosing message arrives.
 */
namespace MoneyTracker.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;

    using MoneyTracker.Messages;
    using MoneyTracker.Cache;
    using MoneyTracker.Data;
    using MoneyTracker.Helpers;
    using MoneyTracker.Infrastructure;
    using MoneyTracker.Models;
    using MoneyTracker.Settings;
    using MoneyTracker.View;

    public class DebtsViewModel : MoneyTracker.Infrastructure.ViewModelBase
    {
        /// <summary>
        /// _page is 1-based. After each count, DoRefresh keeps it between 1 and _pageCount, and the
        /// paging commands' enabled checks compare it against both.
        /// </summary>
        private int _page = 1;
        private int _pageCount = 1;
        /// <summary>
        /// Rows per page. DoRefresh divides the filtered count by it and rounds up: 250 debts give
        /// 250 / 100 = 2 with 50 left over, so 3 pages.
        /// </summary>
        private int _pageSize = 100;

        #region ListViewColumn with default values
        /// <summary>
        /// These defaults stay in force for any width that LoadListViewColumnWidth fails to read
        /// from settings.
        /// </summary>
        private double _ListViewColumnDateWidth = 100;
        private double _ListViewColumnDescriptionWidth = 180;
        private double _ListViewColumnAmountWidth = 100;
        private double _ListViewColumnContactWidth = 200;
        private double _ListViewColumnToPayBeforeWidth = 120;
        private double _ListViewColumnStatusWidth = 130;
        private double _ListViewColumnCategoryWidth = 120;
        #endregion

        #region ListViewPaymentColumn with default values
        /// <summary>
        /// The payment grid's widths follow the same rule, and SaveListViewColumnWidth stores them
        /// under keys equal to their property names.
        /// </summary>
        private double _DebtsPaymentsColumnDateWidth = 100;
        private double _DebtsPaymentsColumnDescriptionWidth = 200;
        private double _DebtsPaymentsColumnAmountWidth = 100;
        private double _DebtsPaymentsColumnExpiryDateWidth = 100;
        private double _DebtsPaymentsColumnPaymentMethodWidth = 120;

        /// <summary>
        /// Each width property raises a change notification under its own name, so values set by
        /// LoadListViewColumnWidth reach anything bound to them.
        /// </summary>
        public double DebtsPaymentsColumnDateWidth
        {
            get { return _DebtsPaymentsColumnDateWidth; }
            set { 
                _DebtsPaymentsColumnDateWidth = value; 
                OnPropertyChanged("DebtsPaymentsColumnDateWidth");
            }
        }
        public double DebtsPaymentsColumnDescriptionWidth
        {
            get { return _DebtsPaymentsColumnDescriptionWidth; }
            set { 
                _DebtsPaymentsColumnDescriptionWidth = value; 
                OnPropertyChanged("DebtsPaymentsColumnDescriptionWidth");
            }
        }
        public double DebtsPaymentsColumnAmountWidth
        {
            get { return _DebtsPaymentsColumnAmountWidth; }
            set { 
                _DebtsPaymentsColumnAmountWidth = value; 
                OnPropertyChanged("DebtsPaymentsColumnAmountWidth");
            }
        }
        public double DebtsPaymentsColumnExpiryDateWidth
        {
            get { return _DebtsPaymentsColumnExpiryDateWidth; }
            set { 
                _DebtsPaymentsColumnExpiryDateWidth = value; 
                OnPropertyChanged("DebtsPaymentsColumnExpiryDateWidth");
            }
        }

        public double DebtsPaymentsColumnPaymentMethodWidth
        {
            get { return _DebtsPaymentsColumnPaymentMethodWidth; }
            set { 
                _DebtsPaymentsColumnPaymentMethodWidth = value; 
                OnPropertyChanged("DebtsPaymentsColumnPaymentMethodWidth");
            }
        }
        #endregion

        //Collections
        private IEnumerable<PaymentMethod> _PaymentMethods;
        private IEnumerable<ContactShortDto> _contacts;
        private IEnumerable<DebtCategory> _debtCategories;
        /// <summary>
        /// Filled by OnDeleteDebt from the view's selection. When _current_crud is Delete,
        /// OnEditSave removes each of these debts.
        /// </summary>
        private IEnumerable<Debt> _debtsToDelete;
        /// <summary>
        /// Gives OnDeleteDebt the selected rows and is passed to each DebtEditViewModel this class
        /// creates.
        /// </summary>
        private DebtsView _view;

        public IEnumerable<PaymentMethod> PaymentMethods
        {
            get { return _PaymentMethods; }
            set
            {
                _PaymentMethods = value;
                OnPropertyChanged("PaymentMethods");
            }
        }

        public IEnumerable<ContactShortDto> Contacts
        {
            get { return _contacts; }
            set
            {
                _contacts = value;
                OnPropertyChanged("Contacts");
            }
        }

        public IEnumerable<DebtCategory> DebtCategories
        {
            get
            {
                return _debtCategories;
            }
            set
            {
                _debtCategories = value;
                OnPropertyChanged("DebtCategories");
            }
        }

        public IEnumerable<Debt> DebtsToDelete
        {
            get
            {
                return _debtsToDelete;
            }
            set
            {
                _debtsToDelete = value;
                OnPropertyChanged("DebtsToDelete");
            }
        }

        /// <summary>
        /// True only while the panel is confirming a delete. Every handler that opens or closes the
        /// panel sets it explicitly.
        /// </summary>
        private bool _ShowDeleteList = false;
        public bool ShowDeleteList
        {
            get { return _ShowDeleteList; }

            set
            {
                _ShowDeleteList = value;
                OnPropertyChanged("ShowDeleteList");
            }
        }

        /// <summary>
        /// The paging handlers write _page rather than this property, so the change is announced by
        /// DoPostRefresh once the reload has clamped the value.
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
        /// Status choices as nullable booleans matching Debt.Closed, with Closed as true and Active
        /// as false. The filtering code in this class reads DebtStatus, not this list.
        /// </summary>
        private IEnumerable<KeyValuePair<string, bool?>> _debtsStatus2;

        public IEnumerable<KeyValuePair<string, bool?>> DebtsStatus2
        {
            get { return _debtsStatus2; }
            set
            {
                _debtsStatus2 = value;
                OnPropertyChanged("DebtsStatus2");
            }
        }

        #region Filter
        private DateTime? _filterFrom;
        private DateTime? _filterTo;
        private DateTime? _filterPayBefore;
        private string _searchString;
        private DebtStatus? _debtStatus;
        private IEnumerable<KeyValuePair<string, DebtStatus?>> _debtsStatus;
        private DebtCategory _filterCategory;
        /// <summary>
        /// Every filter setter calls Run on this instead of RefreshCommand. It is null until the
        /// constructor creates it, so no filter property may be set before that point.
        /// </summary>
        private RetartedAction _filterRetatedAction;
        private readonly object _refreshLock = new object();


        /// <summary>
        /// GetDateFilter compares debt dates against this value including its time of day, while
        /// FilterTo is widened to the end of its day.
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
        /// Treated as a whole day: GetPayBeforeFilter keeps debts due before the midnight that
        /// follows it.
        /// </summary>
        public DateTime? FilterPayBefore
        {
            get { return _filterPayBefore; }
            set
            {
                _filterPayBefore = value;
                OnPropertyChanged("FilterPayBefore");
                _filterRetatedAction.Run();
            }
        }

        /// <summary>
        /// GetSearchFilter trims this text. Null, empty or all-space text turns the search off.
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

        /// <summary>
        /// The choices the DebtStatus filter is picked from. The constructor fills the field
        /// directly, before any binding exists.
        /// </summary>
        public IEnumerable<KeyValuePair<string, DebtStatus?>> DebtsStatus
        {
            get { return _debtsStatus; }
            set
            {
                _debtsStatus = value;
                OnPropertyChanged("DebtsStatus");
            }
        }

        public DebtStatus? DebtStatus
        {
            get { return _debtStatus; }
            set
            {
                _debtStatus = value;
                OnPropertyChanged("DebtStatus");
                _filterRetatedAction.Run();
            }
        }

        /// <summary>
        /// Null means any category; otherwise GetCategoryFilter matches each debt's CategoryId to
        /// this category's Id.
        /// </summary>
        public DebtCategory FilterCategory
        {
            get { return _filterCategory; }
            set
            {
                _filterCategory = value;
                OnPropertyChanged("FilterCategory");
                _filterRetatedAction.Run();
            }
        }
        #endregion

        /// <summary>
        /// Set true at the start of the work delegate in OnRefresh and OnEditSave, and false in
        /// their second delegate.
        /// </summary>
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// DoRefresh writes this field directly and leaves the change notification to
        /// DoPostRefresh.
        /// </summary>
        private IEnumerable<Debt> _debts;
        private Debt _selectedDebt;

        public IEnumerable<Debt> Debts
        {
            get { return _debts; }
            set
            {
                _debts = value;
                OnPropertyChanged("Debts");
            }
        }

        /// <summary>
        /// DoPostRefresh clears this after every reload, which disables Edit and Delete until the
        /// user picks a row again.
        /// </summary>
        public Debt SelectedDebt
        {
            get { return _selectedDebt; }
            set
            {
                _selectedDebt = value;
                OnPropertyChanged("SelectedDebt");
            }
        }

        #region Edit

        /// <summary>
        /// Set by OnAddDebt, OnEditDebt or OnDeleteDebt and read by OnEditSave to pick one branch.
        /// OnEditCancel does not reset it.
        /// </summary>
        private CRUD _current_crud;
        private string _editTitle;
        /// <summary>
        /// Null after a cancel and never set by OnDeleteDebt. The Delete branch of OnEditSave works
        /// from DebtsToDelete and does not read it.
        /// </summary>
        private DebtEditViewModel _editViewModel;
        private bool _showEdit;

        public string EditTitle
        {
            get { return _editTitle; }
            set
            {
                _editTitle = value;
                OnPropertyChanged("EditTitle");
            }
        }

        public DebtEditViewModel EditViewModel
        {
            get { return _editViewModel; }
            set
            {
                _editViewModel = value;
                OnPropertyChanged("EditViewModel");
            }
        }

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
        /// <summary>
        /// All commands are created by InitializeCommands in the constructor and are null before
        /// that call.
        /// </summary>
        public RelayCommand AddDebtCommand { get; set; }
        public RelayCommand DeleteDebtCommand { get; set; }
        public RelayCommand EditDebtCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }


        /// <summary>
        /// These four only move _page and ask for a refresh. Their enabled state comes from the
        /// predicates in InitializeCommands.
        /// </summary>
        public RelayCommand FirstPageCommand { get; set; }
        public RelayCommand PreviousPageCommand { get; set; }
        public RelayCommand NextPageCommand { get; set; }
        public RelayCommand LastPageCommand { get; set; }

        public RelayCommand EditSaveCommand { get; set; }
        public RelayCommand EditCancelCommand { get; set; }

        /// <summary>
        /// Widths of the main debt list columns, loaded in the constructor and saved on
        /// MainWindowClosing.
        /// </summary>
        public double DebtsListViewColumnDateWidth
        {
            get { return _ListViewColumnDateWidth; }
            set { 
                _ListViewColumnDateWidth = value; 
                OnPropertyChanged("DebtsListViewColumnDateWidth");
            }
        }
        public double DebtsListViewColumnDescriptionWidth
        {
            get { return _ListViewColumnDescriptionWidth; }
            set { 
                _ListViewColumnDescriptionWidth = value; 
                OnPropertyChanged("DebtsListViewColumnDescriptionWidth");
            }
        }
        public double DebtsListViewColumnAmountWidth
        {
            get { return _ListViewColumnAmountWidth; }
            set { 
                _ListViewColumnAmountWidth = value; 
                OnPropertyChanged("DebtsListViewColumnAmountWidth");
            }
        }
        public double DebtsListViewColumnContactWidth
        {
            get { return _ListViewColumnContactWidth; }
            set { 
                _ListViewColumnContactWidth = value; 
                OnPropertyChanged("DebtsListViewColumnContactWidth");
            }
        }

        public double DebtsListViewColumnToPayBeforeWidth
        {
            get { return _ListViewColumnToPayBeforeWidth; }
            set { 
                _ListViewColumnToPayBeforeWidth = value; 
                OnPropertyChanged("DebtsListViewColumnToPayBeforeWidth");
            }
        }

        public double DebtsListViewColumnStatusWidth
        {
            get { return _ListViewColumnStatusWidth; }
            set { 
                _ListViewColumnStatusWidth = value; 
                OnPropertyChanged("DebtsListViewColumnStatusWidth");
            }
        }

        public double DebtsListViewColumnCategoryWidth
        {
            get { return _ListViewColumnCategoryWidth; }
            set { 
                _ListViewColumnCategoryWidth = value; 
                OnPropertyChanged("DebtsListViewColumnCategoryWidth");
            }
        }

        /// <summary>
        /// Order matters here. Widths are loaded first, the status lists and _filterRetatedAction
        /// are built next, and InitializeCommands must run before the final RefreshCommand call,
        /// which does the first load.
        /// </summary>
        public DebtsViewModel(DebtsView view)
        {
            LoadListViewColumnWidth();
            // Column widths are saved only when the main window reports it is closing; nothing
            // else in this class calls SaveListViewColumnWidth.
            Messenger.Default.Register<MainWindowClosing>(this, m =>
            {
                SaveListViewColumnWidth();
            });

            // A change to the category cache triggers a full reload. DoRefresh re-reads
            // DebtCategories from the cache, which updates the toolbar filter list.
            Messenger.Default.Register<UpdateCacheMessage>(this, m =>
            {
                // refresh the debt category filter in toolbar
                if (m.CacheName == "DebtCategoryList")
                {
                    this.RefreshCommand.Execute(null);
                }
            });

            // Both status lists use the same display strings for Closed and Active; only
            // DebtsStatus adds Expired.
            DebtsStatus2 = new List<KeyValuePair<string, bool?>>()
            {
                new KeyValuePair<string, bool?>(StringTable.Closed, true),
                new KeyValuePair<string, bool?>(StringTable.Active, false)
            };
            _debtsStatus = new List<KeyValuePair<string, DebtStatus?>>()
            {
                { new KeyValuePair<string, DebtStatus?>(StringTable.Closed, MoneyTracker.Data.DebtStatus.Closed) },
                { new KeyValuePair<string, DebtStatus?>(StringTable.Active, MoneyTracker.Data.DebtStatus.Active) },
                { new KeyValuePair<string, DebtStatus?>(StringTable.Expired, MoneyTracker.Data.DebtStatus.Expired) }
            };
            _view = view;
            // Wraps a refresh that first checks CanExecute. The lambda reads RefreshCommand only
            // when it runs, so it can be built before InitializeCommands.
            _filterRetatedAction = new RetartedAction(() =>
            {
                if (this.RefreshCommand.CanExecute(null))
                {
                    this.RefreshCommand.Execute(null);
                }
            }, 800);

            InitializeCommands();

            // Initial load of the first page, using the empty filters and page 1.
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        private void InitializeCommands()
        {
            AddDebtCommand = new RelayCommand(() => this.OnAddDebt());
            // Delete acts on the whole view selection, but its enabled state depends only on
            // SelectedDebt being non-null.
            DeleteDebtCommand = new RelayCommand(() => this.OnDeleteDebt(), () => SelectedDebt != null);
            EditDebtCommand = new RelayCommand(() => this.OnEditDebt(), () => SelectedDebt != null);
            RefreshCommand = new RelayCommand(() => this.OnRefresh());

            // With _page at 1, First and Previous are disabled; with _page equal to _pageCount,
            // Next and Last are. DoPostRefresh calls InvalidateCommands after each reload, when
            // both numbers may have changed.
            FirstPageCommand = new RelayCommand(() => this.OnFirstPage(), () => _page > 1);
            PreviousPageCommand = new RelayCommand(() => this.OnPreviousPage(), () => _page > 1);
            NextPageCommand = new RelayCommand(() => this.OnNextPage(), () => _page < _pageCount);
            LastPageCommand = new RelayCommand(() => this.OnLastPage(), () => _page < _pageCount);
            EditSaveCommand = new RelayCommand(() => { this.OnEditSave(); });
            EditCancelCommand = new RelayCommand(() => { this.OnEditCancel(); });
        }

        /// <summary>
        /// Closes the panel without opening a database context or saving anything.
        /// </summary>
        private void OnEditCancel()
        {
            EditViewModel = null;
            ShowEdit = false;
            ShowDeleteList = false;
        }

        /// <summary>
        /// Applies the pending add, edit or delete in one context, then reloads the list inside the
        /// same work delegate. The second delegate only closes the panel and clears IsBusy.
        /// </summary>
        private void OnEditSave()
        {
            AsynchronousOperation.Run(delegate
            {
                IsBusy = true;
                using (var ctx = MoneyTrackerModelContainer.New())
                {
                    #region Delete
                    if (_current_crud == CRUD.Delete)
                    {
                        // Each debt is looked up again by Id in this new context, because the Debt
                        // objects in DebtsToDelete were read through the context of an earlier
                        // DoRefresh.
                        foreach (var item in DebtsToDelete)
                        {
                            var entity = ctx.Debts.SingleOrDefault(e => e.Id == item.Id);
                            ctx.Debts.DeleteObject(entity);                            
                        }
                    }
                    #endregion

                    #region Add
                    if (_current_crud == CRUD.Add)
                    {
                        // A new entity is built field by field from EditViewModel.Model instead of
                        // adding the model object itself to the context.
                        var e = new Debt();
                        e.Date = EditViewModel.Model.Date;
                        e.Description = EditViewModel.Model.Description;
                        e.Amount = EditViewModel.Model.Amount;
                        e.CategoryId = EditViewModel.Model.CategoryId;
                        e.PayBefore = EditViewModel.Model.PayBefore;
                        e.Id = EditViewModel.Model.Id;
                        e.Closed = EditViewModel.Model.Closed;
                        e.ContactId = EditViewModel.Model.ContactId;
                        ctx.Debts.AddObject(e);
                        // The debt is saved here, before its payments are added, so that each
                        // payment is given e.Id as its DebtId once the debt row is stored.
                        ctx.SaveChanges();
                        foreach (var item in EditViewModel.Model.DebtPayments)
                        {
                            ctx.Payments.AddObject(new DebtPayment
                            {
                                Date = item.Date,
                                Amount = item.Amount,
                                Description = item.Description,
                                ExpiryDate = item.ExpiryDate,
                                PaymentMethodId = item.PaymentMethodId,
                                DebtId = e.Id
                            });
                        }
                    }
                    #endregion

                    #region Edit
                    if (_current_crud == CRUD.Edit)
                    {
                        var entity = ctx.Debts.SingleOrDefault(e => e.Id == EditViewModel.Model.Id);
                        entity.Date = EditViewModel.Model.Date;
                        entity.Description = EditViewModel.Model.Description;
                        entity.Amount = EditViewModel.Model.Amount;
                        entity.CategoryId = EditViewModel.Model.CategoryId;
                        entity.PayBefore = EditViewModel.Model.PayBefore;
                        entity.Closed = EditViewModel.Model.Closed;
                        entity.ContactId = EditViewModel.Model.ContactId;
                        // DebtPayments reports its changes in three groups. Deleted and updated
                        // payments are found again by payment Id, and inserted ones are attached
                        // to the edited debt's Id.
                        var deleted = EditViewModel.Model.DebtPayments.GetDeleted();
                        var updated = EditViewModel.Model.DebtPayments.GetUpdated();
                        var inserted = EditViewModel.Model.DebtPayments.GetInserted();
                        foreach (var item in deleted)
                        {
                            ctx.Payments.DeleteObject(ctx.Payments.SingleOrDefault(p => p.Id == item.Id));
                        }
                        foreach (var item in updated)
                        {
                            var up = ctx.Payments.SingleOrDefault(p => p.Id == item.Id);
                            up.PaymentMethodId = item.PaymentMethodId;
                            up.Amount = item.Amount;
                            up.Date = item.Date;
                            up.Description = item.Description;
                            up.ExpiryDate = item.ExpiryDate;
                        }
                        foreach (var item in inserted)
                        {
                            var ip = new DebtPayment();
                            ip.PaymentMethodId = item.PaymentMethodId;
                            ip.Amount = item.Amount;
                            ip.Date = item.Date;
                            ip.Description = item.Description;
                            ip.ExpiryDate = item.ExpiryDate;
                            ip.DebtId = entity.Id;
                            ctx.Payments.AddObject(ip);
                        }
                    }
                    #endregion

                    // Commits the Delete or Edit changes, or the payments of the Add branch. The
                    // list is then reloaded while still inside the work delegate, so fresh rows
                    // are in place when the panel closes.
                    ctx.SaveChanges();
                    this.FakeWait();
                    this.DoSyncRefresh();
                }
            },
            delegate
            {
                // Every branch ends here, so the panel is closed and the delete list hidden
                // whatever operation was saved.
                ShowEdit = false;
                IsBusy = false;
                ShowDeleteList = false;
            });
        }

        /// <summary>
        /// Runs both halves of a reload in one call. OnEditSave uses it because its own second
        /// delegate does not call DoPostRefresh.
        /// </summary>
        private void DoSyncRefresh()
        {
            this.DoRefresh();
            this.DoPostRefresh();
        }

        /// <summary>
        /// Starts from a blank, open debt dated now and due one month later. Its Id is left at the
        /// default and copied as is by the Add branch of OnEditSave.
        /// </summary>
        private void OnAddDebt()
        {
            _current_crud = CRUD.Add;
            EditTitle = StringTable.AddDebt;
            var model = new Debt()
            {
                Amount = 0.0M,
                Closed = false,
                Date = DateTime.Now,
                CategoryId = null,
                Description = string.Empty,
                PayBefore = DateTime.Now.AddMonths(1)
            };
            EditViewModel = new DebtEditViewModel(model, this._view);
            ShowDeleteList = false;
            ShowEdit = true;
        }

        /// <summary>
        /// Takes every selected row in the view, not just SelectedDebt, so several debts can be
        /// deleted at once. Each item is cast to Debt.
        /// </summary>
        private void OnDeleteDebt()
        {
            _current_crud = CRUD.Delete;
            EditTitle = StringTable.DeleteDebt;
            var items = new List<Debt>();
            foreach (var item in this._view.SelectedItems)
            {
                items.Add((Debt)item);
            }
            DebtsToDelete = items;
            ShowDeleteList = true;
            ShowEdit = true;
        }

        /// <summary>
        /// Hands the selected Debt object from the current page to the edit model. OnEditSave later
        /// reads EditViewModel.Model and writes its values onto the row loaded again by Id.
        /// </summary>
        private void OnEditDebt()
        {
            _current_crud = CRUD.Edit;
            EditTitle = StringTable.EditDebt;
            var model = SelectedDebt;
            EditViewModel = new DebtEditViewModel(model, this._view);
            ShowDeleteList = false;
            ShowEdit = true;
        }

        /// <summary>
        /// The first delegate loads the data into the backing fields; the second announces them
        /// through DoPostRefresh and clears IsBusy.
        /// </summary>
        private void OnRefresh()
        {
            AsynchronousOperation.Run(delegate
            {
                IsBusy = true;
                this.DoRefresh();
            }, delegate
            {
                this.DoPostRefresh();
                IsBusy = false;
            });
        }

        /// <summary>
        /// Announces the fields DoRefresh wrote without notification, clears the selection and
        /// rechecks command states. Without it, the list and page numbers on screen would not
        /// change.
        /// </summary>
        private void DoPostRefresh()
        {
            OnPropertyChanged("Debts");
            OnPropertyChanged("Page");
            OnPropertyChanged("PageCount");

            SelectedDebt = null;

            InvalidateCommands();
        }

        /// <summary>
        /// Reads the category and payment-method lists from the cache, all contacts from the
        /// database, and one page of debts. _page is clamped to the page range counted from the
        /// same filtered query.
        /// </summary>
        private void DoRefresh()
        {
            // This writes the backing fields (_pageCount, _page, _debts) without raising change
            // notifications. DoPostRefresh raises them afterwards, so both must run as a pair.
            // One refresh at a time, so a quick second page click or the search timer cannot mix
            // its page and rows with a refresh still running.
            lock (_refreshLock)
            using (var ctx = MoneyTrackerModelContainer.New())
            {
                // The cache lists are taken again on every reload; this is how an
                // UpdateCacheMessage for the category list reaches the toolbar filter.
                this.DebtCategories = MoneyTracker.Cache.Cache.GetDebtCategoryListCache();
                this.PaymentMethods = MoneyTracker.Cache.Cache.GetPaymentMethodListCache();
                // The contacts are read into this context, so each debt fetched below also gets its
                // Contact for the list's Contact column.
                this.Contacts = ctx.Contacts.ToList().Select(c => new ContactShortDto { Id = c.Id, Name = (c.FirstName + " " + c.LastName).Trim() }).ToList();
                this.FakeWait();
                var fetch_query = GetFetchQuery(ctx);

                // The count and the page fetch are two separate queries over the same filters.
                var count = fetch_query.Count();
                _pageCount = count / _pageSize;
                if (count % _pageSize > 0)
                    _pageCount++;

                //Check whether the page index value is within the range.
                if (_page > _pageCount)
                {
                    // If the filters shrink the result while on page 5 to 150 rows, _pageCount is
                    // 2 and _page becomes 2. With 0 rows both values are 0 here, and the next two
                    // checks lift them to 1.
                    _page = _pageCount;
                }
                //Check whether the page index value is correct.
                if (_page == 0)
                {
                    // This check runs after the clamp, so an empty result, which sets _page to 0,
                    // ends on page 1.
                    _page = 1;
                }
                //Ensure the page count is always requal to 1 or more.
                if (_pageCount == 0)
                {
                    _pageCount = 1;
                }
                // Sorting comes before Skip because LINQ to Entities supports Skip only on ordered
                // input; the newest debts show first. Page reads _page, so page 2 skips 100 rows
                // and takes the next 100.
                _debts = fetch_query.OrderByDescending(debt => debt.Date).Skip((this.Page - 1) * _pageSize).Take(_pageSize).ToList();
            }
        }

        /// <summary>
        /// Payments, their payment methods and the category are loaded with the debts, because the
        /// context is disposed when DoRefresh returns. Each filter method returns an always-true
        /// predicate when it is inactive, so all five Where calls stay in the chain.
        /// </summary>
        private IQueryable<Debt> GetFetchQuery(MoneyTrackerModelContainer ctx)
        {
            var fetch_query = ctx.Debts.Include("DebtPayments").Include("DebtCategory").Include("DebtPayments.PaymentMethod")
                .Where(GetDateFilter())
                .Where(GetSearchFilter())
                .Where(GetPayBeforeFilter())
                .Where(GetCategoryFilter())
                .Where(GetStatusFilter());
            return fetch_query;
        }

        /// <summary>
        /// Active covers every open debt, overdue ones included. Expired narrows that to open debts
        /// whose PayBefore is today or earlier. Null, or any other value, matches every debt.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<Debt, bool>> GetStatusFilter()
        {
            if (_debtStatus == MoneyTracker.Data.DebtStatus.Closed)
            {
                return debt => debt.Closed;
            }
            else if (_debtStatus == MoneyTracker.Data.DebtStatus.Active)
            {
                return debt => debt.Closed == false;
            }
            else if (_debtStatus == MoneyTracker.Data.DebtStatus.Expired)
            {
                return debt => debt.Closed == false && debt.PayBefore <= DateTime.Today;
            }
            return debt => true;
        }

        /// <summary>
        /// Makes the pay-before date inclusive of its whole day: a filter of day D at 15:30 becomes
        /// midnight starting D+1, so a debt due any time on D passes.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<Debt, bool>> GetPayBeforeFilter()
        {
            if (!_filterPayBefore.HasValue)
            {
                return d => true;
            }
            var dayAfter = _filterPayBefore.Value.Date.AddDays(1);
            return d => d.PayBefore < dayAfter;
        }

        /// <summary>
        /// Matches debts whose description contains the trimmed text. Searching for "  rent "
        /// behaves the same as searching for "rent".
        /// </summary>
        private System.Linq.Expressions.Expression<Func<Debt, bool>> GetSearchFilter()
        {
            var search = string.Empty;

            if (this.SearchString != null)
            {
                search = this.SearchString.Trim();
            }

            if (string.IsNullOrEmpty(search))
            {
                return (debt) => true;
            }

            return (debt) => debt.Description.Contains(search);
        }

        /// <summary>
        /// FilterTo is turned into the start of the following day and compared with less-than, so a
        /// To value of day D at 14:00 still keeps debts from late on D. When FilterTo is null,
        /// dayAfterTo is built from DateTime.MinValue but no returned predicate uses it.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<Debt, bool>> GetDateFilter()
        {
            var dayAfterTo = _filterTo.GetValueOrDefault().Date.AddDays(1);
            if (!_filterFrom.HasValue && !_filterTo.HasValue)
            {
                return ex => true;
            }

            if (!_filterFrom.HasValue && _filterTo.HasValue)
            {
                return ex => ex.Date < dayAfterTo;
            }

            if (_filterFrom.HasValue && !_filterTo.HasValue)
            {
                return ex => ex.Date >= FilterFrom;
            }

            if (_filterFrom.HasValue && _filterTo.HasValue)
            {
                return ex => ex.Date >= FilterFrom && ex.Date < dayAfterTo;
            }

            return ex => true;
        }

        /// <summary>
        /// With a category chosen, only debts in that category pass, so debts with a null
        /// CategoryId are excluded.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<Debt, bool>> GetCategoryFilter()
        {
            if (this.FilterCategory == null)
            {
                return ex => true;
            }

            return ex => ex.CategoryId == this.FilterCategory.Id;
        }

        /// <summary>
        /// Each paging handler only moves _page and refreshes. DoRefresh then clamps the value, so
        /// a stale _pageCount cannot leave the page out of range.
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
            _page--;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        private void OnNextPage()
        {
            _page++;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        /// <summary>
        /// Jumps to the last page as counted by the latest reload. If the row count has changed
        /// since then, DoRefresh corrects _page.
        /// </summary>
        private void OnLastPage()
        {
            _page = _pageCount;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        /// <summary>
        /// Writes every width under its property name. Any exception stops the saves after the
        /// failing key and is then ignored.
        /// </summary>
        private void SaveListViewColumnWidth()
        {
            try
            {
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsListViewColumnAmountWidth", this.DebtsListViewColumnAmountWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsListViewColumnCategoryWidth", this.DebtsListViewColumnCategoryWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsListViewColumnContactWidth", this.DebtsListViewColumnContactWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsListViewColumnDateWidth", this.DebtsListViewColumnDateWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsListViewColumnDescriptionWidth", this.DebtsListViewColumnDescriptionWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsListViewColumnStatusWidth", this.DebtsListViewColumnStatusWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsListViewColumnToPayBeforeWidth", this.DebtsListViewColumnToPayBeforeWidth, false);

                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsPaymentsColumnAmountWidth", this.DebtsPaymentsColumnAmountWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsPaymentsColumnDateWidth", this.DebtsPaymentsColumnDateWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsPaymentsColumnDescriptionWidth", this.DebtsPaymentsColumnDescriptionWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsPaymentsColumnExpiryDateWidth", this.DebtsPaymentsColumnExpiryDateWidth, false);
                MoneyTracker.Settings.Settings._Default.SaveValue("DebtsPaymentsColumnPaymentMethodWidth", this.DebtsPaymentsColumnPaymentMethodWidth, false);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each value is unboxed with a (double) cast, so a null or non-double setting throws. The
        /// catch then keeps the widths already read and leaves the rest at their field defaults.
        /// </summary>
        private void LoadListViewColumnWidth()
        {
            try
            {
                this.DebtsListViewColumnAmountWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsListViewColumnAmountWidth");
                this.DebtsListViewColumnCategoryWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsListViewColumnCategoryWidth");
                this.DebtsListViewColumnContactWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsListViewColumnContactWidth");
                this.DebtsListViewColumnDateWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsListViewColumnDateWidth");
                this.DebtsListViewColumnDescriptionWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsListViewColumnDescriptionWidth");
                this.DebtsListViewColumnStatusWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsListViewColumnStatusWidth");
                this.DebtsListViewColumnToPayBeforeWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsListViewColumnToPayBeforeWidth");

                this.DebtsPaymentsColumnAmountWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsPaymentsColumnAmountWidth");
                this.DebtsPaymentsColumnDateWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsPaymentsColumnDateWidth");
                this.DebtsPaymentsColumnDescriptionWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsPaymentsColumnDescriptionWidth");
                this.DebtsPaymentsColumnExpiryDateWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsPaymentsColumnExpiryDateWidth");
                this.DebtsPaymentsColumnPaymentMethodWidth = (double)MoneyTracker.Settings.Settings._Default.GetValue("DebtsPaymentsColumnPaymentMethodWidth");
            }
            catch (Exception)
            {

            }
        }
    }
}
