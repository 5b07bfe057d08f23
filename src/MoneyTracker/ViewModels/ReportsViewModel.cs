/*
 * Builds a report for the view: the user picks one of eight report types and optional from and to
 * dates, and Refresh queries the matching table on a background thread, flattens the rows into
 * ReportDto objects and fills a fresh ReportDataSet. A completion callback, run on the dispatcher
 * captured when Refresh starts, clears IsBusy, re-enables the refresh command and hands the data
 * set to the view with a title, date range and currency symbol. IsBusy gates RefreshCommand, so a
 * second refresh cannot start while one is running.
 */
namespace MoneyTracker.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.CommandWpf;
    using global::MoneyTracker.Messages;
    using global::MoneyTracker.Infrastructure;
    using global::MoneyTracker.View;
    using global::MoneyTracker.Data;
    using global::MoneyTracker.Helpers;
    using global::MoneyTracker.Reporting;

    /// <summary>
    /// Describes the behavior of a view model that works with <see cref="ReportsView"/>
    /// </summary>
    public class ReportsViewModel : ViewModelBase
    {
        /// <summary>
        /// Pairs of display label and report type offered to the user. Each summary type and its
        /// details type run the same query in Refresh, so both produce the same data set and
        /// parameters.
        /// </summary>
        private IEnumerable<KeyValuePair<string, ReportType>> _ReportTypes = new List<KeyValuePair<string, ReportType>>()
        {
            new KeyValuePair<string, ReportType>(StringTable.Expenses, ReportType.Expenses),
            new KeyValuePair<string, ReportType>(StringTable.ExpensesDetails, ReportType.ExpensesDetails),
            new KeyValuePair<string, ReportType>(StringTable.Incomes, ReportType.Incomes),
            new KeyValuePair<string, ReportType>(StringTable.IncomesDetails, ReportType.IncomesDetails),
            new KeyValuePair<string, ReportType>(StringTable.Debts, ReportType.Debts),
            new KeyValuePair<string, ReportType>(StringTable.DebtsDetails, ReportType.DebtsDetails),
            new KeyValuePair<string, ReportType>(StringTable.Dues, ReportType.Dues),
            new KeyValuePair<string, ReportType>(StringTable.DuesDetails, ReportType.DuesDetails),
        };

        /// <summary>
        /// Receives the finished report through ShowReport in the completion callback.
        /// </summary>
        private ReportsView reportsView;

        /// <summary>
        /// Gets or sets a command that allows refreshing graph data
        /// </summary>
        public RelayCommand RefreshCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there is an action in progress or not
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this._isBusy;
            }

            set
            {
                // Written from the background worker when a refresh starts and from the dispatcher
                // when it ends; RefreshCommand's CanExecute reads it.
                this._isBusy = value;
                this.OnPropertyChanged("IsBusy");
            }
        }

        private bool _isBusy;

        // Report data source
        private ReportDataSet _ds;

        /// <summary>
        /// Read by the background worker each time Refresh runs; changing it does not start a
        /// refresh by itself.
        /// </summary>
        public ReportType SelectedReportType
        {
            get
            {
                return this._selectedReportType;
            }

            set
            {
                this._selectedReportType = value;
                this.OnPropertyChanged("SelectedReportType");
            }
        }

        private ReportType _selectedReportType;

        public IEnumerable<KeyValuePair<string, ReportType>> ReportTypes
        {
            get
            {
                return this._ReportTypes;
            }

            set
            {
                this._ReportTypes = value;
                this.OnPropertyChanged("ReportTypes");
            }
        }

        /// <summary>
        /// Null means no lower bound, and the report's From text then falls back to the earliest
        /// date in the result.
        /// </summary>
        public DateTime? FilterFrom
        {
            get
            {
                return this._FilterFrom;
            }

            set
            {
                this._FilterFrom = value;
                this.OnPropertyChanged("FilterFrom");
            }
        }

        private DateTime? _FilterFrom;

        /// <summary>
        /// Null means no upper bound, and the To text is then taken from the latest date in the
        /// result.
        /// </summary>
        public DateTime? FilterTo
        {
            get
            {
                return this._FilterTo;
            }

            set
            {
                this._FilterTo = value;
                this.OnPropertyChanged("FilterTo");
            }
        }

        private DateTime? _FilterTo;

        public ReportsViewModel(ReportsView reportsView)
        {
            this.reportsView = reportsView;

            // CanExecute returns !IsBusy. IsBusy changes outside the command, so the completion
            // callback calls RaiseCanExecuteChanged to make bound buttons query it again.
            RefreshCommand = new RelayCommand(
                () =>
                {
                    // Refresh chart when user clicks refresh button
                    this.Refresh();
                },
                () =>
                {
                    // Allows the user to refresh graph only if not refreshing it currently
                    return !IsBusy;
                });

            // when control first loaded, refresh chart
            this.Refresh();
        }

        /// <summary>
        /// The first lambda runs on a thread-pool thread through delegate BeginInvoke. The second
        /// runs on the dispatcher that is current when Refresh is called, and only if the first
        /// returned without an exception, so a failing query leaves IsBusy true and the command
        /// disabled.
        /// </summary>
        private void Refresh()
        {
            // The worker writes these and the callback reads them, and the callback runs only
            // after the worker ends; they stay empty when no date or title applies.
            string _fromDate = string.Empty;
            string _toDate = string.Empty;
            string _title = string.Empty;

            AsynchronousOperation.Run(() =>
            {
                // Set IsBusy property to true, so user cannot refresh it again until finished
                this.IsBusy = true;

                this.FakeWait();

                // A new data set is created for each refresh, so rows from an earlier report never
                // carry over.
                _ds = new ReportDataSet();

                IEnumerable<ReportDto> data = null;

                // Create new location database connections
                using (MoneyTrackerModelContainer Model = MoneyTrackerModelContainer.New())
                {
                    // Each summary type and its details type share one case; only the source
                    // table, the category navigation and the title differ between cases.
                    switch (SelectedReportType)
                    {
                        case ReportType.Expenses:
                        case ReportType.ExpensesDetails:
                            _title = StringTable.Expenses;
                            var expenses = Model.Expenses
                                .Where(Expense.GetFromFilter(FilterFrom))
                                .Where(Expense.GetToFilter(FilterTo))
                                ;

                            // ToList runs the query while the context is still open, because the
                            // deferred query could not run after the using block disposes the
                            // context; the category name is read inside the projection for the
                            // same reason.
                            data = expenses.Select(d => new ReportDto()
                            {
                                Date = d.Date,
                                Description = d.Description,
                                Amount = d.Amount,
                                Category = d.ExpenseCategory.Name,
                            }).ToList();
                            break;
                        case ReportType.Debts:
                        case ReportType.DebtsDetails:
                            _title = StringTable.Debts;
                            // Same shape as the expense case, with DebtCategory giving the
                            // category name; the two date bounds are applied as chained Where
                            // clauses.
                            var debts = Model.Debts
                                .Where(Debt.GetFromFilter(FilterFrom))
                                .Where(Debt.GetToFilter(FilterTo))
                                ;
                            data = debts.Select(d => new ReportDto()
                            {
                                Date = d.Date,
                                Description = d.Description,
                                Amount = d.Amount,
                                Category = d.DebtCategory.Name,
                            }).ToList();
                            break;
                        case ReportType.Dues:
                        case ReportType.DuesDetails:
                            _title = StringTable.Dues;
                            var dues = Model.Dues
                                .Where(Due.GetFromFilter(FilterFrom))
                                .Where(Due.GetToFilter(FilterTo))
                                ;
                            data = dues.Select(d => new ReportDto()
                            {
                                Date = d.Date,
                                Description = d.Description,
                                Amount = d.Amount,
                                Category = d.DueCategory.Name,
                            }).ToList();
                            break;
                        case ReportType.Incomes:
                        case ReportType.IncomesDetails:
                            _title = StringTable.Incomes;
                            var incomes = Model.Incomes
                                .Where(Income.GetFromFilter(FilterFrom))
                                .Where(Income.GetToFilter(FilterTo))
                                ;
                            data = incomes.Select(d => new ReportDto()
                            {
                                Date = d.Date,
                                Description = d.Description,
                                Amount = d.Amount,
                                Category = d.IncomeCategory.Name,
                            }).ToList();
                            break;
                        default:
                            break;
                    }
                }

                // Without a user bound, the range shown comes from the data itself: rows dated the
                // 3rd and the 10th, with both filters null, give From the 3rd and To the 10th.
                if (FilterFrom == null)
                {
                    // Min and Max throw on an empty sequence, so with no rows the date text stays
                    // empty.
                    if (data.Count() > 0)
                    {
                        // Date is a non-nullable DateTime lifted to DateTime?, so Value is always
                        // present here.
                        DateTime? minDate = data.Min(d => d.Date);
                        _fromDate = minDate.Value.ToString(StringHelper.GetDateFormat());
                    }
                }
                else
                {
                    // User determined filter
                    _fromDate = FilterFrom.Value.ToString(StringHelper.GetDateFormat());
                }

                if (FilterTo == null)
                {
                    if (data.Count() > 0)
                    {
                        DateTime? maxDate = data.Max(d => d.Date);
                        _toDate = maxDate.Value.ToString(StringHelper.GetDateFormat());
                    }
                }
                else
                {
                    // User determined filter
                    _toDate = FilterTo.Value.ToString(StringHelper.GetDateFormat());
                }

                // Fill report with data
                foreach (var item in data)
                {
                    // Fill uncategorized categories
                    if (string.IsNullOrEmpty(item.Category))
                    {
                        // This changes only the materialized DTO, not the stored record.
                        item.Category = StringTable.Uncategorized;
                    }

                    // Add new row to data set
                    _ds.Table.AddTableRow(item.Date, item.Description, item.Amount, item.Category);
                }            
            }, () =>
            {
                // Set IsBusy property to false, when operation finished
                this.IsBusy = false;
                // Lets the refresh button enable again now that IsBusy is false.
                this.RefreshCommand.RaiseCanExecuteChanged();

                // Get currency sumbol

                Object moneyObj = Settings.Settings._Default.GetValue("Money");
                // When opened MoneyTracker for the first time, there is no money
                // So, use default ($)
                string moneyStr;
                if (moneyObj != null)
                {
                    // Whatever object is stored under Money is shown through its ToString.
                    moneyStr = moneyObj.ToString();
                }
                else
                {
                    moneyStr = "$";
                }

                // This runs on the dispatcher thread, so the view can touch its controls. It is
                // given the _ds that the worker filled, together with the title, the date text and
                // the currency symbol.
                reportsView.ShowReport(_ds, new View.ReportParameters()
                {
                    From = _fromDate,
                    To = _toDate,
                    Title = _title,
                    Money = moneyStr
                });
            });
        }
    }

    /// <summary>
    /// One flat row shape shared by all four queries; Refresh replaces a null or empty Category
    /// with the uncategorized label before adding the row.
    /// </summary>
    public class ReportDto
    {
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        public string Category { get; set; }
    }
}
