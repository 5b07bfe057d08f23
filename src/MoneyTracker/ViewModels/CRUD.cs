using System.Windows;

namespace MoneyTracker.ViewModels
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum CRUD
    {
        /// <summary>
        /// 增
        /// </summary>
        Add=0,
        /// <summary>
        /// 改
        /// </summary>
        Edit=1,
        /// <summary>
        /// 删
        /// </summary>
        Delete=2
    }
}
