/*
 * Backs a paged, searchable contact list and an add/edit/delete panel. A refresh queries the
 * database container for contacts whose first or last name contains the trimmed search text,
 * newest Date first, in pages of _pageSize rows, and a shared lock allows one refresh at a time.
 * The add, edit and delete handlers only fill EditModel, record the pending operation in
 * _current_crud and open the panel. EditSaveCommand then runs Save, which applies that one
 * operation, commits and refreshes inline. Column widths are read from settings at construction
 * and written back when a MainWindowClosing message arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GalaSoft.MvvmLight.CommandWpf;
using MoneyTracker.Infrastructure;
using MoneyTracker.Data;
using MoneyTracker.Helpers;
using MoneyTracker.Models;
using MoneyTracker.View;
using MoneyTracker.Messages;
using GalaSoft.MvvmLight.Messaging;
using MoneyTracker.Settings;

namespace MoneyTracker.ViewModels
{
    public class ContactsViewModel : ViewModelBase
    {
        #region Fields
        private ContactsView _view;
        private string _searchString;
        private IEnumerable<Contact> _contacts;
        /// <summary>
        /// One-based current page. The paging handlers write this field directly, and DoRefresh
        /// clamps it into the range 1 to _pageCount.
        /// </summary>
        private int _page = 1;
        private int _pageCount = 1;
        /// <summary>
        /// Rows per page. It is used both to derive _pageCount and as the Skip/Take window in
        /// DoRefresh.
        /// </summary>
        private int _pageSize = 100;
        private bool _isBusy;
        private bool _showEdit;
        private ContactModel _editModel;
        private string _EditTitle = "Add new Contact";
        private Contact _selectedContact;
        /// <summary>
        /// Set by the add, edit or delete handler and read by Save to choose which of its three
        /// branches runs.
        /// </summary>
        private CRUD _current_crud;
        private bool _ShowDeleteList = false;
        private IEnumerable<Contact> _contactsToDelete;
        /// <summary>
        /// Run on every SearchString change. When it fires, it refreshes through RefreshCommand.
        /// </summary>
        private RetartedAction _filterRetatedAction;
        private readonly object _refreshLock = new object();

        /// <summary>
        /// These defaults stay in effect for any width that LoadListViewColumnWidth fails to read.
        /// </summary>
        private double _listViewColumnFirstNameWidth = 150;
        private double _listViewColumnLastNameWidth = 150;
        private double _listViewColumnPhoneNumberWidth = 100;
        private double _listViewColumnEmailWidth = 200;
        #endregion

        #region constructor
        public ContactsViewModel(ContactsView view)
        {
            // Runs before the view and commands exist. It only assigns the width properties, which
            // raise change notifications.
            LoadListViewColumnWidth();
            Messenger.Default.Register<MainWindowClosing>
                (this, m => 
                {
                    SaveListViewColumnWidth(); 
                });

            _view = view;
            InitializeCommands();
            // Must be created before anything sets SearchString, because that setter calls Run on
            // this object. InitializeCommands must run before the first Execute below.
            _filterRetatedAction = new RetartedAction(() =>
            {
                if (RefreshCommand.CanExecute(null))
                {
                    RefreshCommand.Execute(null);
                }
            }, 800);
            // Initial load, so the list is filled as soon as the view model is built.
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }
        #endregion

        #region properties
        public double ListViewColumnFirstNameWidth
        {
            get { return _listViewColumnFirstNameWidth; }
            set
            {
                _listViewColumnFirstNameWidth = value;
                OnPropertyChanged("ListViewColumnFirstNameWidth");
            }
        }

        public double ListViewColumnLastNameWidth
        {
            get { return _listViewColumnLastNameWidth; }
            set
            {
                _listViewColumnLastNameWidth = value;
                OnPropertyChanged("ListViewColumnLastNameWidth");
            }
        }

        public double ListViewColumnPhoneNumberWidth
        {
            get { return _listViewColumnPhoneNumberWidth; }
            set
            {
                _listViewColumnPhoneNumberWidth = value;
                OnPropertyChanged("ListViewColumnPhoneNumberWidth");
            }
        }

        public double ListViewColumnEmailWidth
        {
            get { return _listViewColumnEmailWidth; }
            set
            {
                _listViewColumnEmailWidth = value;
                OnPropertyChanged("ListViewColumnEmailWidth");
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
        public Contact SelectedContact
        {
            get { return _selectedContact; }
            set
            {
                _selectedContact = value;
                OnPropertyChanged("SelectedContact");
            }
        }
        public string EditTitle
        {
            get { return _EditTitle; }
            set
            {
                _EditTitle = value;
                OnPropertyChanged("EditTitle");
            }
        }
        public ContactModel EditModel
        {
            get { return _editModel; }
            set
            {
                _editModel = value;
                OnPropertyChanged("EditModel");
            }
        }
        public IEnumerable<Contact> ContactsToDelete
        {
            get { return _contactsToDelete; }
            set
            {
                _contactsToDelete = value;
                OnPropertyChanged("ContactsToDelete");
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
        public IEnumerable<Contact> Contacts
        {
            get { return _contacts; }
            set
            {
                _contacts = value;
                OnPropertyChanged("Contacts");
            }
        }

        public string SearchString
        {
            get { return _searchString; }
            set
            {
                _searchString = value;
                OnPropertyChanged("SearchString");
                // Page is not reset here. If the new filter yields fewer pages, DoRefresh pulls
                // _page back down.
                _filterRetatedAction.Run();
            }
        }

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

        #region commands
        public RelayCommand AddContactCommand
        {
            get;
            set;
        }

        public RelayCommand DeleteContactCommand
        {
            get;
            set;
        }

        public RelayCommand EditContactCommand
        {
            get;
            set;
        }

        public RelayCommand RefreshCommand
        {
            get;
            set;
        }

        public RelayCommand FirstPageCommand
        {
            get;
            set;
        }

        public RelayCommand PreviousPageCommand
        {
            get;
            set;
        }

        public RelayCommand NextPageCommand
        {
            get;
            set;
        }

        public RelayCommand LastPageCommand
        {
            get;
            set;
        }

        public RelayCommand EditSaveCommand
        {
            get;
            set;
        }

        public RelayCommand EditCancelCommand
        {
            get;
            set;
        }
        #endregion

        #region methods
        void InitializeCommands()
        {
            AddContactCommand = new RelayCommand(() => OnAddContact());
            // Both handlers copy from SelectedContact, so these commands are enabled only while a
            // row is selected.
            DeleteContactCommand = new RelayCommand(() => OnDeleteContact(), () => SelectedContact != null);
            EditContactCommand = new RelayCommand(() => OnEditContact(), () => SelectedContact != null);
            RefreshCommand = new RelayCommand(() => OnRefresh());
            // These predicates read the fields, so they see the values DoRefresh has clamped. For
            // example, with _pageCount 3 and _page 3, Next and Last are disabled.
            FirstPageCommand = new RelayCommand(() => OnFirstPage(), () => _page > 1);
            PreviousPageCommand = new RelayCommand(() => OnPreviousPage(), () => _page > 1);
            NextPageCommand = new RelayCommand(() => OnNextPage(), () => _page < _pageCount);
            LastPageCommand = new RelayCommand(() => OnLastPage(), () => _page < _pageCount);
            EditSaveCommand = new RelayCommand(() => OnEditSave());
            EditCancelCommand = new RelayCommand(() => OnEditCancel());
        }

        void OnAddContact()
        {
            _current_crud = CRUD.Add;
            EditTitle = StringTable.AddContact;
            // Empty strings and the current time are the starting values for a new contact. Id is
            // left unset, and Save's add branch never copies it.
            EditModel = new ContactModel
            {
                FirstName = string.Empty,
                LastName = string.Empty,
                PhoneNumber = string.Empty,
                Address = string.Empty,
                Email = string.Empty,
                Date = DateTime.Now,
            };
            ShowDeleteList = false;
            ShowEdit = true;

        }

        void OnEditContact()
        {
            _current_crud = CRUD.Edit;
            EditTitle = StringTable.EditContact;

            // The panel edits this copy, not the Contact in the list, so cancelling discards
            // changes without touching the loaded row.
            EditModel = new ContactModel
            {
                FirstName = SelectedContact.FirstName,
                LastName = SelectedContact.LastName,
                Address = SelectedContact.Address,
                City = SelectedContact.City,
                Date = SelectedContact.Date,
                Country = SelectedContact.Country,
                Email = SelectedContact.Email,
                PhoneNumber = SelectedContact.PhoneNumber,
                Id = SelectedContact.Id,
                Zip = SelectedContact.Zip,
            };
            ShowDeleteList = false;
            ShowEdit = true;
        }

        void OnDeleteContact()
        {
            _current_crud = CRUD.Delete;
            List<Contact> selected = new List<Contact>();
            // Every row selected in the view is collected, so one save can delete several
            // contacts.
            foreach (var item in _view.GetSelectedItems())
            {
                selected.Add((Contact)item);
            }
            ContactsToDelete = selected;
            ShowDeleteList = true;

            EditTitle = StringTable.DeleteContact;

            // Only the focused SelectedContact is shown in the panel, while ContactsToDelete holds
            // the full list Save will remove.
            EditModel = new ContactModel
            {
                FirstName = SelectedContact.FirstName,
                LastName = SelectedContact.LastName,
                Address = SelectedContact.Address,
                City = SelectedContact.City,
                Date = SelectedContact.Date,
                Country = SelectedContact.Country,
                Email = SelectedContact.Email,
                PhoneNumber = SelectedContact.PhoneNumber,
                Id = SelectedContact.Id,
                Zip = SelectedContact.Zip,
            };
            ShowEdit = true;
        }

        void OnFirstPage()
        {
            // The field is written, not the Page property, so the page notification is raised
            // later by DoPostRefresh.
            _page = 1;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        void OnPreviousPage()
        {
            // There is no lower bound here. PreviousPageCommand runs only while _page > 1, and
            // DoRefresh resets a zero page to 1.
            _page--;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        void OnNextPage()
        {
            _page++;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        void OnLastPage()
        {
            // Jumping to _pageCount uses the count from the last refresh. DoRefresh recomputes it
            // and clamps if rows were removed since.
            _page = _pageCount;
            if (RefreshCommand.CanExecute(null))
            {
                RefreshCommand.Execute(null);
            }
        }

        void OnEditCancel()
        {
            // Dropping EditModel leaves _current_crud as it was. The next add, edit or delete
            // handler overwrites it before Save can run again.
            EditModel = null;
            this.ShowEdit = false;
            ShowDeleteList = false;
        }

        void OnEditSave()
        {
            // Save sets IsBusy itself and refreshes inline. The second delegate then closes the
            // panel and clears the busy and delete-list flags.
            AsynchronousOperation.Run(() => Save(), delegate
            {
                this.ShowEdit = false;
                IsBusy = false;
                ShowDeleteList = false;

            });
        }

        void OnRefresh()
        {
            AsynchronousOperation.Run(delegate
            {
                // DoRefresh writes only fields, so the list does not update until the second
                // delegate runs DoPostRefresh.
                IsBusy = true; DoRefresh();
            }, delegate
            {
                DoPostRefresh();
                IsBusy = false;
            });
        }

        /// <summary>
        /// Runs the refresh and its notifications in sequence on the caller. Save uses it after
        /// committing.
        /// </summary>
        void DoSyncRefresh()
        {
            DoRefresh();
            DoPostRefresh();
        }

        void DoPostRefresh()
        {
            // DoRefresh assigned _contacts, _page and _pageCount without notifications, so they
            // are raised here together. InvalidateCommands then follows, since the paging
            // predicates depend on those fields.
            OnPropertyChanged("Contacts");
            OnPropertyChanged("Page");
            OnPropertyChanged("PageCount");
            InvalidateCommands();
        }
        void DoRefresh()
        {
            // One refresh at a time, so a quick second page click or the search timer cannot mix
            // its page and rows with a refresh still running.
            lock (_refreshLock)
            using (MoneyTrackerModelContainer container = MoneyTrackerModelContainer.New())
            {
                FakeWait();
                // Counting with the same filter gives the page total. With 250 rows and page size
                // 100, 250 / 100 = 2 and the remainder 50 adds one page, so _pageCount is 3.
                int rows = container.Contacts.Where(GetSearchFilter()).Count();
                _pageCount = rows / _pageSize;
                if (rows % _pageSize > 0)
                    _pageCount++;
                // With no matches, rows is 0, so _pageCount is 0. _page is clamped to 0 here, then
                // raised to 1 below, and _pageCount is set to 1 so the view always shows page 1 of
                // 1.
                if (_page > _pageCount)
                    _page = _pageCount;
                if (_page == 0)
                    _page = 1;
                if (_pageCount == 0)
                    _pageCount = 1;
                // Ordering by Date descending before Skip keeps pages stable. Page 3 skips (3 - 1)
                // * 100 = 200 rows and takes up to 100.
                _contacts = container.Contacts.Where(GetSearchFilter()).OrderByDescending(ex => ex.Date).Skip((Page - 1) * _pageSize).Take(_pageSize).ToList();
            }
        }

        Expression<Func<Contact, bool>> GetSearchFilter()
        {
            string search = string.Empty;
            if (SearchString != null)
            {
                search = SearchString.Trim();
            }

            if (string.IsNullOrEmpty(search))
            {
                // A null, empty or whitespace-only search matches every contact.
                return con => true;
            }

            // The captured search text is used inside the expression sent to the query. A search
            // of " Ann " becomes "Ann" and matches either name containing it.
            return con
                       =>
                       con.FirstName.Contains(search) ||
                       con.LastName.Contains(search);
        }

        void SaveListViewColumnWidth()
        {
            try
            {
                // Any exception during saving is swallowed, so a settings failure cannot interrupt
                // window closing.
                Settings.Settings._Default.SaveValue("ContactsListViewColumnFirstNameWidth", ListViewColumnFirstNameWidth);
                Settings.Settings._Default.SaveValue("ContactsListViewColumnLastNameWidth", ListViewColumnLastNameWidth);
                Settings.Settings._Default.SaveValue("ContactsListViewColumnPhoneNumberWidth", ListViewColumnPhoneNumberWidth);
                Settings.Settings._Default.SaveValue("ContactsListViewColumnEmailWidth", ListViewColumnEmailWidth);
            }
            catch (Exception)
            {
            }
        }

        void LoadListViewColumnWidth()
        {
            try
            {
                // The first width that fails to read or cast ends the try block. That width and
                // every later one keep their current values.
                ListViewColumnFirstNameWidth = (double)Settings.Settings._Default.GetValue("ContactsListViewColumnFirstNameWidth");
                ListViewColumnLastNameWidth = (double)Settings.Settings._Default.GetValue("ContactsListViewColumnLastNameWidth");
                ListViewColumnPhoneNumberWidth = (double)Settings.Settings._Default.GetValue("ContactsListViewColumnPhoneNumberWidth");
                ListViewColumnEmailWidth = (double)Settings.Settings._Default.GetValue("ContactsListViewColumnEmailWidth");
            }
            catch (Exception)
            {
            }
        }


        void Save()
        {
            // Set here because Save runs as the work delegate of OnEditSave. The completion
            // delegate there clears the flag.
            IsBusy = true;
            using (MoneyTrackerModelContainer container = MoneyTrackerModelContainer.New())
            {
                if (_current_crud == CRUD.Delete)
                {
                    foreach (var item in ContactsToDelete)
                    {
                        // The contact is loaded with its Dues and Debts so they are tracked by
                        // this context when DeleteObject runs. Each item is looked up by Id,
                        // because the list's objects come from a different, already disposed
                        // container.
                        Contact contact = container.Contacts.Include("Dues").Include("Debts").SingleOrDefault(e => e.Id == item.Id);
                        container.Contacts.DeleteObject(contact);
                    }
                }
                if (_current_crud == CRUD.Add)
                {
                    // Id is not copied, so the new contact's Id is left to the store on
                    // SaveChanges.
                    var contact = new Contact
                                      {
                                          FirstName = EditModel.FirstName,
                                          LastName = EditModel.LastName,
                                          Address = EditModel.Address,
                                          City = EditModel.City,
                                          Date = EditModel.Date,
                                          Country = EditModel.Country,
                                          Email = EditModel.Email,
                                          PhoneNumber = EditModel.PhoneNumber,
                                          Zip = EditModel.Zip,
                                      };
                    container.Contacts.AddObject(contact);
                }
                if (_current_crud == CRUD.Edit)
                {

                    // The stored row is found by the Id copied into EditModel. Date is not copied
                    // back, so an edit keeps the stored date.
                    var contact = container.Contacts.SingleOrDefault(e => e.Id == EditModel.Id);
                    contact.FirstName = EditModel.FirstName;
                    contact.LastName = EditModel.LastName;
                    contact.Address = EditModel.Address;
                    contact.City = EditModel.City;
                    contact.Country = EditModel.Country;
                    contact.Email = EditModel.Email;
                    contact.PhoneNumber = EditModel.PhoneNumber;
                    contact.Zip = EditModel.Zip;
                }
                // All deletes, the add or the edit are committed in this one SaveChanges call.
                container.SaveChanges();
                FakeWait();
                // The refresh runs while this container is still open. DoSyncRefresh opens its own
                // container under the refresh lock and reloads the current page.
                DoSyncRefresh();
            }
        }
        #endregion
    }
}
