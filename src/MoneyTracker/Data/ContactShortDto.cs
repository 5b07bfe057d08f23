namespace MoneyTracker.Data
{
    /// <summary>
    /// A contact as the debts' and dues' contact pickers show it.
    /// </summary>
    public class ContactShortDto
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
