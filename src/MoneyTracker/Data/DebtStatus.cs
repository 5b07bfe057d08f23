/*
 * Three debt states, with explicit numeric values 0 to 2.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// 债务状态
    /// </summary>
    public enum DebtStatus
    {
        Closed=0,
        Active = 1,
        Expired = 2
    }
}
