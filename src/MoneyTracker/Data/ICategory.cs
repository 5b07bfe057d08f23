/*
 * A category with a read-only Id and a settable Name.
 */
using MoneyTracker.Infrastructure;

namespace MoneyTracker.Data
{
    /// <summary>
    /// 类别
    /// </summary>
    public interface ICategory
    {
        long Id { get; }
        string Name { get; set; }
    }
}
