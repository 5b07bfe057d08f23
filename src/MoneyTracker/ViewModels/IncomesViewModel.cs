/*
 * Backs the incomes list screen: it pages, filters and edits Income rows through the database
 * context and shows one shared editor for add, edit and delete. The filter setters call Run on
 * _filterRetatedAction, whose callback runs RefreshCommand, and the paging commands change _page
 * and refresh. DoRefresh counts the filtered rows, clamps the page and loads one page, then
 * DoPostRefresh raises change events and re-queries every command. The add, edit and delete
 * commands set _current_crud and open the editor, and EditSaveCommand runs InternalSave, which
 * writes by that mode and then refreshes.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using MoneyTracker.Cache;
using MoneyTracker.Data;
using MoneyTracker.Helpers;
using MoneyTracker.Infrastructure;
using MoneyTracker.Messages;
using MoneyTracker.Models;
using MoneyTracker.Settings;
using MoneyTracker.View;

#endregion

namespace MoneyTracker.ViewModels
{
  public class IncomesViewModel : ViewModelBase
  {
    private readonly IncomesView _view;
    private int _page = 1;
    private int _pageCount = 1;
    private int _pageSize = 100;
    private DateTime? _filterFrom;
    private DateTime? _filterTo;
    private string _searchString;
    private string _searchFilter;
    private IEnumerable<Income> _incomes;
    private bool _isBusy;
    private bool _showEdit;
    private IncomeModel _editModel;
    private string _EditTitle = "Add new Income";
    private IEnumerable<IncomeCategory> _incomeCategories;
    private Income _selectedIncome;
    /// <summary>
    /// Set by OnAddIncome, OnEditIncome or OnDeleteIncome and read by InternalSave to choose
    /// insert, update or delete; it starts as Add.
    /// </summary>
    private CRUD _current_crud = CRUD.Add;
    private bool _ShowDeleteList;
    private IEnumerable<Income> _incomesToDelete;
    private double _listViewColumnDateWidth = 100;
    private double _listViewColumnDescriptionWidth = 350;
    private double _listViewColumnAmountWidth = 100;
    private double _listViewColumnCategoryWidth = 200;
    private IncomeCategory _filterCategory = null;
    /// <summary>
    /// The FilterFrom, FilterTo, SearchString and FilterCategory setters call Run on it, so it must
    /// be built before any of them is set.
    /// </summary>
    private RetartedAction _filterRetatedAction;
    private readonly object _refreshLock = new object();

    /// <summary>
    /// Commands are created before _filterRetatedAction and the first refresh, because both call
    /// RefreshCommand.
    /// </summary>
    public IncomesViewModel(IncomesView view)
    {
      LoadListViewColumnWidth();

      Messenger.Default.Register<MainWindowClosing>(this, m => { SaveListViewColumnWidth(); });

      Messenger.Default.Register<UpdateCacheMessage>(this, m =>
      {
        // A changed income category cache triggers a full refresh, which reloads IncomeCategories
        // and re-reads the current page.
        if (m.CacheName == "IncomeCategoryList")
        {
          RefreshCommand.Execute(null);
        }
      });

      _view = view;
      InitializeCommands();
      _filterRetatedAction = new RetartedAction(() =>
      {
        if (RefreshCommand.CanExecute(null)) RefreshCommand.Execute(null);
      }, 800);
      if (RefreshCommand.CanExecute(null)) RefreshCommand.Execute(null);
    }

    public double ListViewColumnCategoryWidth
    {
      get { return _listViewColumnCategoryWidth; }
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
      get { return _listViewColumnDescriptionWidth; }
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

    public Income SelectedIncome
    {
      get { return _selectedIncome; }
      set
      {
        _selectedIncome = value;
        OnPropertyChanged("SelectedIncome");
      }
    }

    public IEnumerable<IncomeCategory> IncomeCategories
    {
      get { return _incomeCategories; }
      set
      {
        _incomeCategories = value;
        OnPropertyChanged("IncomeCategories");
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

    public IncomeModel EditModel
    {
      get { return _editModel; }
      set
      {
        _editModel = value;
        OnPropertyChanged("EditModel");
      }
    }

    public IEnumerable<Income> IncomesToDelete
    {
      get { return _incomesToDelete; }
      set
      {
        _incomesToDelete = value;
        OnPropertyChanged("IncomesToDelete");
      }
    }

    public IncomeCategory FilterCategory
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

    public IEnumerable<Income> Incomes
    {
      get { return _incomes; }
      set
      {
        _incomes = value;
        OnPropertyChanged("Incomes");
      }
    }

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
    /// DoRefresh and the paging handlers write _page directly, and DoPostRefresh raises the change
    /// event afterwards.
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

    public bool ShowEdit
    {
      get { return _showEdit; }
      set
      {
        _showEdit = value;
        OnPropertyChanged("ShowEdit");
      }
    }

    public RelayCommand AddIncomeCommand { get; set; }
    public RelayCommand DeleteIncomeCommand { get; set; }
    public RelayCommand EditIncomeCommand { get; set; }
    public RelayCommand RefreshCommand { get; set; }
    public RelayCommand FirstPageCommand { get; set; }
    public RelayCommand PreviousPageCommand { get; set; }
    public RelayCommand NextPageCommand { get; set; }
    public RelayCommand LastPageCommand { get; set; }
    public RelayCommand EditSaveCommand { get; set; }
    public RelayCommand EditCancelCommand { get; set; }

    private void InitializeCommands()
    {
      AddIncomeCommand = new RelayCommand(() => OnAddIncome());
      // Delete and edit need a selected row; like the paging commands, their enabled state is
      // re-queried by InvalidateCommands after each refresh.
      DeleteIncomeCommand = new RelayCommand(() => OnDeleteIncome(), () => SelectedIncome != null);
      EditIncomeCommand = new RelayCommand(() => OnEditIncome(), () => SelectedIncome != null);
      RefreshCommand = new RelayCommand(() => OnRefresh());
      // First and previous need _page above 1, next and last need _page below _pageCount; on page
      // 3 of 3 only first and previous are enabled.
      FirstPageCommand = new RelayCommand(() => OnFirstPage(), () => _page > 1);
      PreviousPageCommand = new RelayCommand(() => OnPreviousPage(), () => _page > 1);
      NextPageCommand = new RelayCommand(() => OnNextPage(), () => _page < _pageCount);
      LastPageCommand = new RelayCommand(() => OnLastPage(), () => _page < _pageCount);
      EditSaveCommand = new RelayCommand(() => OnEditSave());
      EditCancelCommand = new RelayCommand(() => OnEditCancel());
    }

    private void OnAddIncome()
    {
      _current_crud = CRUD.Add;
      EditTitle = StringTable.AddIncome;
      // Id -1 marks a new entry. The add path in InternalSave never reads Id.
      EditModel = new IncomeModel
      {
        Date = DateTime.Now,
        Amount = 0.0m,
        CategoryId = null,
        Id = -1,
        Description = String.Empty
      };
      ShowDeleteList = false;
      ShowEdit = true;
    }

    /// <summary>
    /// Copies the selected row into a separate IncomeModel, so edits touch no listed Income;
    /// InternalSave later loads the row by Id and copies the values back.
    /// </summary>
    private void OnEditIncome()
    {
      _current_crud = CRUD.Edit;
      EditTitle = StringTable.EditIncome;
      EditModel = new IncomeModel
      {
        Date = SelectedIncome.Date,
        Amount = SelectedIncome.Amount,
        CategoryId = SelectedIncome.CategoryId,
        Id = SelectedIncome.Id,
        Description = SelectedIncome.Description
      };
      ShowDeleteList = false;
      ShowEdit = true;
    }

    /// <summary>
    /// Takes every row the view reports as selected, not only SelectedIncome; the list is shown in
    /// the same editor and nothing is removed until EditSaveCommand runs InternalSave.
    /// </summary>
    private void OnDeleteIncome()
    {
      _current_crud = CRUD.Delete;

      var list = new List<Income>();
      foreach (var item in _view.GetSelectedItems())
        list.Add((Income) item);
      IncomesToDelete = list;
      ShowDeleteList = true;

      EditTitle = StringTable.DeleteIncome;
      ShowEdit = true;
    }

    /// <summary>
    /// Each paging handler sets _page without its setter and refreshes; DoRefresh then clamps the
    /// value to the page range it recomputes.
    /// </summary>
    private void OnFirstPage()
    {
      _page = 1;
      if (RefreshCommand.CanExecute(null)) RefreshCommand.Execute(null);
    }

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

    private void OnEditSave()
    {
      // Only adds are limited when RegistrationHelper.IsRegistred is false, and the count covers
      // all incomes, not the filtered ones: with 200 already stored the error shows, the method
      // returns and the editor stays open.
      if (!RegistrationHelper.IsRegistred() && _current_crud == CRUD.Add)
        using (var db = MoneyTrackerModelContainer.New())
        {
          var itemCount = db.Incomes.Count();
          if (itemCount >= 200)
          {
            MessageBox.Show(string.Format(StringTable.TrialError, 200, StringTable.Incomes),
              StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
          }
        }

      // InternalSave saves the change and refreshes synchronously. The editor closes and the busy
      // flag clears only once that has finished.
      AsynchronousOperation.Run(InternalSave,
        () =>
        {
          ShowEdit = false;
          IsBusy = false;
          ShowDeleteList = false;
        });
    }

    /// <summary>
    /// IsBusy is set inside the operation and cleared in the completion, after DoPostRefresh has
    /// published the new page.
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
        }
        );
    }

    private void DoSyncRefresh()
    {
      DoRefresh();
      DoPostRefresh();
    }

    /// <summary>
    /// DoRefresh assigns _incomes, _page and _pageCount without their setters, so no change events
    /// fire until these calls; InvalidateCommands then updates the paging and selection commands.
    /// </summary>
    private void DoPostRefresh()
    {
      OnPropertyChanged("Incomes");
      OnPropertyChanged("Page");
      OnPropertyChanged("PageCount");
      InvalidateCommands();
    }

    /// <summary>
    /// Page count is a ceiling division: 250 matching rows at 100 per page give 2 plus 1 for the
    /// remainder, so 3 pages. For 0 rows the clamp order matters: _pageCount is 0, _page drops to
    /// 0, then both become 1, so Skip gets 0.
    /// </summary>
    private void DoRefresh()
    {
      // One refresh at a time, so a quick second page click or the search timer cannot mix
      // its page and rows with a refresh still running.
      lock (_refreshLock)
      using (var db = MoneyTrackerModelContainer.New())
      {
        IncomeCategories = Cache.Cache.GetIncomeCategoryListCache();

        FakeWait();

        // The count uses the same three filters as the row query, so the page range matches the
        // rows that are paged.
        int totalCount = db.Incomes
          .Where(GetDateFilter()).Where(GetSearchFilter()).Where(GetCategoryFilter())
          .Count();
        _pageCount = totalCount/_pageSize;
        if (totalCount%_pageSize > 0)
          _pageCount++;

        // On page 5, a narrower search leaving 150 rows gives 2 pages, so _page becomes 2 and the
        // query skips 100 rows.
        if (_page > _pageCount)
          _page = _pageCount;

        if (_page == 0)
          _page = 1;

        if (_pageCount == 0)
          _pageCount = 1;

        // The category is included so it loads with each row before the context is disposed;
        // ordering by date, newest first, gives Skip the sorted input LINQ to Entities needs.
        _incomes = db.Incomes
          .Include("IncomeCategory")
          .Where(GetDateFilter())
          .Where(GetSearchFilter())
          .Where(GetCategoryFilter())
          .OrderByDescending(ex => ex.Date)
          .Skip((Page - 1)*_pageSize).Take(_pageSize)
          .ToList();
      }
    }

    /// <summary>
    /// Null or whitespace-only search text yields a match-all filter; otherwise the trimmed text is
    /// captured in a local, so the query uses the value read now.
    /// </summary>
    private System.Linq.Expressions.Expression<System.Func<Income, bool>> GetSearchFilter()
    {
      string search = String.Empty;
      if (SearchString != null) search = SearchString.Trim();
      if (String.IsNullOrEmpty(search))
      {
        return inc => true;
      }
      else
      {
        return inc => inc.Description.Contains(search);
      }
    }

    /// <summary>
    /// A null FilterCategory matches every row, including rows with no CategoryId.
    /// </summary>
    private System.Linq.Expressions.Expression<System.Func<Income, bool>> GetCategoryFilter()
    {
      if (_filterCategory == null) return inc => true;

      return inc => inc.CategoryId == _filterCategory.Id;
    }

    /// <summary>
    /// FilterTo covers its whole day: its date plus one day gives the next midnight and rows must
    /// be earlier, so a row late on the To day still matches. FilterFrom is compared with its full
    /// value, time included. Either bound may be missing.
    /// </summary>
    private System.Linq.Expressions.Expression<System.Func<Income, bool>> GetDateFilter()
    {
      var dayAfterTo = _filterTo.GetValueOrDefault().Date.AddDays(1);
      if (!_filterFrom.HasValue && !_filterTo.HasValue) return inc => true;
      if (!_filterFrom.HasValue && _filterTo.HasValue)
        return inc => inc.Date < dayAfterTo;
      if (_filterFrom.HasValue && !_filterTo.HasValue)
        return inc => inc.Date >= _filterFrom;
      if (_filterFrom.HasValue && _filterTo.HasValue)
        return inc => inc.Date >= _filterFrom && inc.Date < dayAfterTo;

      return inc => true;
    }

    /// <summary>
    /// Exceptions from the settings store are caught and ignored, so a failed save does not escape
    /// the MainWindowClosing handler.
    /// </summary>
    private void SaveListViewColumnWidth()
    {
      try
      {
        Settings.Settings._Default.SaveValue("IncomesListViewColumnAmountWidth", ListViewColumnAmountWidth, false);
        Settings.Settings._Default.SaveValue("IncomesListViewColumnDescriptionWidth", ListViewColumnDescriptionWidth, false);
        Settings.Settings._Default.SaveValue("IncomesListViewColumnDateWidth", ListViewColumnDateWidth, false);
        Settings.Settings._Default.SaveValue("IncomesListViewColumnCategoryWidth", ListViewColumnCategoryWidth, false);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Each value is cast to double; a failed read or cast stops the loading, so widths set before
    /// it keep their loaded values and later ones keep field defaults, such as 200 for category.
    /// </summary>
    private void LoadListViewColumnWidth()
    {
      try
      {
        ListViewColumnAmountWidth = (double) Settings.Settings._Default.GetValue("IncomesListViewColumnAmountWidth");
        ListViewColumnDescriptionWidth = (double) Settings.Settings._Default.GetValue("IncomesListViewColumnDescriptionWidth");
        ListViewColumnDateWidth = (double) Settings.Settings._Default.GetValue("IncomesListViewColumnDateWidth");
        ListViewColumnCategoryWidth = (double) Settings.Settings._Default.GetValue("IncomesListViewColumnCategoryWidth");
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Only the branch matching _current_crud runs, and all its changes go out in one SaveChanges;
    /// OnEditSave's completion clears IsBusy after this returns.
    /// </summary>
    private void InternalSave()
    {
      IsBusy = true;
      using (var db = MoneyTrackerModelContainer.New())
      {
        if (_current_crud == CRUD.Delete)
        {
          foreach (var item in IncomesToDelete)
          {
            // Rows in IncomesToDelete came from a context DoRefresh already disposed, so each is
            // looked up again by Id in this context before deletion.
            var obj = db.Incomes.SingleOrDefault(e => e.Id == item.Id);
            db.Incomes.DeleteObject(obj);
          }
        }
        if (_current_crud == CRUD.Add)
        {
          var obj = new Income();
          obj.Date = EditModel.Date;
          obj.Description = EditModel.Description;
          obj.Amount = EditModel.Amount;
          obj.CategoryId = EditModel.CategoryId;
          db.Incomes.AddObject(obj);
        }
        if (_current_crud == CRUD.Edit)
        {
          // The reloaded row is tracked by this context, so overwriting its four fields makes
          // SaveChanges write an update.
          var obj = db.Incomes.SingleOrDefault(e => e.Id == EditModel.Id);
          obj.Date = EditModel.Date;
          obj.Description = EditModel.Description;
          obj.Amount = EditModel.Amount;
          obj.CategoryId = EditModel.CategoryId;
        }
        db.SaveChanges();

        FakeWait();

        // Refreshing after SaveChanges shows the added, changed or removed rows and re-clamps the
        // page, such as after deleting the only row on the last page.
        DoSyncRefresh();
      }
    }
  }
}
