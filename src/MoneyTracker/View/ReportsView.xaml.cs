/*
 * Renders the Reports tab's report as a FlowDocument in the viewer. It builds the document from
 * the rows of a ReportDataSet and from the title, period and currency in ReportParameters. The
 * view model is created on the first selection of the tab, and ShowReport reads its selected
 * report type, so ShowReport can run only after that selection. Detail types list every row in
 * four columns, the other types show one summed line per category, and both layouts end with a
 * bold total row. AddRow builds each table row and Money formats each amount.
 */
namespace MoneyTracker.View
{
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;

    using MoneyTracker.Global;
    using MoneyTracker.Helpers;
    using MoneyTracker.Reporting;
    using MoneyTracker.ViewModels;

    public partial class ReportsView
    {
        bool _firstLoaded = false;
        ReportsViewModel _vm;

        public ReportsView()
        {
            this.InitializeComponent();
            // The view model is built only on the first selection of the "tbReports" tab, as in
            // SettingsView.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<TabSelectedEvent>(this, (m) =>
            {
                if (!_firstLoaded && m.Name == "tbReports" && !DesignerProperties.GetIsInDesignMode(this))
                {
                    _firstLoaded = true;
                    _vm = new ReportsViewModel(this);
                    this.DataContext = _vm;
                }
            });
        }

        /// <summary>
        /// Shows the rows of the data set: every row for the detail report types, one line per
        /// category with the sum of its rows for the others, and the total under them.
        /// </summary>
        public void ShowReport(ReportDataSet ds, ReportParameters parameters)
        {
            // _vm is null until the tab has been selected once, so a call before then throws.
            var type = _vm.SelectedReportType;
            bool details = type == ReportType.ExpensesDetails || type == ReportType.IncomesDetails
                || type == ReportType.DebtsDetails || type == ReportType.DuesDetails;
            // The rows are copied to a list because they are walked twice: once for the lines and
            // once for the total.
            var rows = ds.Table.Rows.Cast<DataRow>().ToList();

            var doc = new FlowDocument { FontFamily = this.FontFamily, FontSize = 12 };
            doc.Blocks.Add(new Paragraph(new Run(StringTable.Report + ": " + parameters.Title)) { FontSize = 18, FontWeight = FontWeights.Bold });
            doc.Blocks.Add(new Paragraph(new Run(StringTable.From + " " + parameters.From + "  " + StringTable.To + " " + parameters.To)));

            var group = new TableRowGroup();
            if (details)
            {
                AddRow(group, true, StringTable.Date, StringTable.Description, StringTable.Category, StringTable.Amount);
                foreach (var row in rows)
                {
                    // Cells follow the header order, and the amount goes last so that AddRow
                    // aligns it right.
                    AddRow(group, false, ((System.DateTime)row["Date"]).ToString(StringHelper.GetDateFormat()),
                        row["Description"].ToString(), row["Category"].ToString(), Money((decimal)row["Amount"], parameters));
                }
            }
            else
            {
                AddRow(group, true, StringTable.Category, StringTable.Amount);
                // Rows are grouped by their category text, in order of first appearance, and a
                // DBNull category becomes an empty key. For example, rows A 10, B 5 and A 2.5 give
                // the lines A 12.50 and B 5.00.
                foreach (var category in rows.GroupBy(r => r["Category"].ToString()))
                {
                    AddRow(group, false, category.Key, Money(category.Sum(r => (decimal)r["Amount"]), parameters));
                }
            }

            // The total covers every row in both layouts, and an empty table gives 0.00.
            var total = Money(rows.Sum(r => (decimal)r["Amount"]), parameters);
            if (details)
            {
                // Two empty cells keep the total under the Amount column of the four-column
                // header.
                AddRow(group, true, StringTable.Total, string.Empty, string.Empty, total);
            }
            else
            {
                AddRow(group, true, StringTable.Total, total);
            }

            var table = new Table { CellSpacing = 0 };
            table.RowGroups.Add(group);
            doc.Blocks.Add(table);
            viewer.Document = doc;
        }

        static string Money(decimal amount, ReportParameters parameters)
        {
            // N2 formats with two decimals in the current culture, so 1234.5 becomes 1,234.50
            // under en-US, followed by a space and the symbol.
            return amount.ToString("N2") + " " + parameters.Money;
        }

        /// <summary>
        /// Adds a row of cells; the last cell, the amount, is aligned to the right.
        /// </summary>
        static void AddRow(TableRowGroup group, bool bold, params string[] cells)
        {
            var row = new TableRow();
            for (int i = 0; i < cells.Length; i++)
            {
                var paragraph = new Paragraph(new Run(cells[i]));
                if (i == cells.Length - 1)
                {
                    paragraph.TextAlignment = TextAlignment.Right;
                }

                row.Cells.Add(new TableCell(paragraph) { FontWeight = bold ? FontWeights.Bold : FontWeights.Normal });
            }

            group.Rows.Add(row);
        }
    }
}
