namespace MoneyTracker.View
{
    /// <summary>
    /// What <see cref="ReportsView"/> shows around the rows of a report: its title, its period and
    /// the currency symbol of the amounts.
    /// </summary>
    public class ReportParameters
    {
        public string From { get; set; }

        public string To { get; set; }

        public string Title { get; set; }

        public string Money { get; set; }
    }
}
