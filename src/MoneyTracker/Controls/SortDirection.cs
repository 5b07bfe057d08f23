namespace MoneyTracker.Controls
{
    /// <summary>
    /// Sort direction of a column.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// None means the column is not sorted.
        /// </summary>
        None,
        Ascending,
        Descending
    }
}
