namespace MoneyTracker.Reporting
{
    using System;
    using System.Data;

    /// <summary>
    /// Data set of the Reports screen: one table whose rows are Date, Description, Amount and
    /// Category, in that order.
    /// </summary>
    public class ReportDataSet : DataSet
    {
        public ReportDataSet()
        {
            this.DataSetName = "ReportDataSet";
            this.Table = new TableDataTable();
            this.Tables.Add(this.Table);
        }

        /// <summary>
        /// Gets the table of report rows.
        /// </summary>
        public TableDataTable Table { get; private set; }

        /// <summary>
        /// The report rows, one per expense, income, debt or due.
        /// </summary>
        public class TableDataTable : DataTable
        {
            public TableDataTable()
                : base("Table")
            {
                this.Columns.Add("Date", typeof(DateTime));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Amount", typeof(decimal));
                this.Columns.Add("Category", typeof(string));
            }

            public DataRow AddTableRow(DateTime Date, string Description, decimal Amount, string Category)
            {
                return this.Rows.Add(Date, Description, Amount, Category);
            }
        }
    }
}
