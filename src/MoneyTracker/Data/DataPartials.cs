using System;
using System.Linq.Expressions;

namespace MoneyTracker.Data
{
    public partial class Expense : IData
    {
        /// <summary>
        /// Entries dated on or after from; every entry when from is null.
        /// </summary>
        public static Expression<Func<Expense, bool>> GetFromFilter(DateTime? from)
        {
            if (!from.HasValue)
            {
                return e => true;
            }
            var date = from.Value;
            return e => e.Date >= date;
        }

        /// <summary>
        /// Entries dated on or before the day of to; every entry when to is null.
        /// </summary>
        public static Expression<Func<Expense, bool>> GetToFilter(DateTime? to)
        {
            if (!to.HasValue)
            {
                return e => true;
            }
            var date = to.Value.Date.AddDays(1);
            return e => e.Date < date;
        }
    }

    public partial class Income : IData
    {
        /// <summary>
        /// Entries dated on or after from; every entry when from is null.
        /// </summary>
        public static Expression<Func<Income, bool>> GetFromFilter(DateTime? from)
        {
            if (!from.HasValue)
            {
                return e => true;
            }
            var date = from.Value;
            return e => e.Date >= date;
        }

        /// <summary>
        /// Entries dated on or before the day of to; every entry when to is null.
        /// </summary>
        public static Expression<Func<Income, bool>> GetToFilter(DateTime? to)
        {
            if (!to.HasValue)
            {
                return e => true;
            }
            var date = to.Value.Date.AddDays(1);
            return e => e.Date < date;
        }
    }

    public partial class Debt : IData
    {
        /// <summary>
        /// Entries dated on or after from; every entry when from is null.
        /// </summary>
        public static Expression<Func<Debt, bool>> GetFromFilter(DateTime? from)
        {
            if (!from.HasValue)
            {
                return e => true;
            }
            var date = from.Value;
            return e => e.Date >= date;
        }

        /// <summary>
        /// Entries dated on or before the day of to; every entry when to is null.
        /// </summary>
        public static Expression<Func<Debt, bool>> GetToFilter(DateTime? to)
        {
            if (!to.HasValue)
            {
                return e => true;
            }
            var date = to.Value.Date.AddDays(1);
            return e => e.Date < date;
        }

        /// <summary>
        /// Closed when closed; Expired when still open and PayBefore is today or earlier; else Active.
        /// </summary>
        public DebtStatus GetStatus()
        {
            if (Closed)
            {
                return DebtStatus.Closed;
            }
            return PayBefore <= DateTime.Today ? DebtStatus.Expired : DebtStatus.Active;
        }
    }

    public partial class Due : IData
    {
        /// <summary>
        /// Entries dated on or after from; every entry when from is null.
        /// </summary>
        public static Expression<Func<Due, bool>> GetFromFilter(DateTime? from)
        {
            if (!from.HasValue)
            {
                return e => true;
            }
            var date = from.Value;
            return e => e.Date >= date;
        }

        /// <summary>
        /// Entries dated on or before the day of to; every entry when to is null.
        /// </summary>
        public static Expression<Func<Due, bool>> GetToFilter(DateTime? to)
        {
            if (!to.HasValue)
            {
                return e => true;
            }
            var date = to.Value.Date.AddDays(1);
            return e => e.Date < date;
        }
    }

    public partial class ExpenseCategory : ICategory
    {
    }

    public partial class IncomeCategory : ICategory
    {
    }

    public partial class DebtCategory : ICategory
    {
    }

    public partial class DueCategory : ICategory
    {
    }
}
