using MoneyTracker.Infrastructure;
using MoneyTracker.Helpers;
using System.Data.SqlClient;

namespace MoneyTracker.Models
{
    /// <summary>
    /// 支出类别
    /// </summary>
    public class ExpenseCategoryModel:CategoryModelBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public ExpenseCategoryModel()
        {
        }
    }
}
