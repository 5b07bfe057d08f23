using System.Windows;

namespace MoneyTracker.ViewModels
{
    /// <summary>
    /// 类别分类名录
    /// </summary>
    public enum CategoriesEnum
    {
        /// <summary>
        /// 支出
        /// </summary>
        Expenses,
        /// <summary>
        /// 收入
        /// </summary>
        Incomes,
        /// <summary>
        /// 债务
        /// </summary>
        Debts,
        /// <summary>
        /// 账单
        /// </summary>
        Dues
    }
}
