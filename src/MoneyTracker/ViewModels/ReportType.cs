/*
 * Eight report kinds: expenses, debts, dues and incomes each have a summary and a Details form.
 */
using System.Windows;

namespace MoneyTracker.ViewModels
{
    /// <summary>
    /// 类别报告枚举
    /// </summary>
    public enum ReportType
    {
        Expenses,
        ExpensesDetails,
        Debts,
        DebtsDetails,
        Dues,
        DuesDetails,
        Incomes,
        IncomesDetails
    }
}
