/*
 * Keeps each category list and the payment method list in a static field, filled on the first get
 * and then handed out to every caller. Each getter opens a short-lived model container, copies the
 * whole table into a list with ToList before the container is disposed, and keeps that list. The
 * Invalidate methods only set their field back to null, so the next get reads the table again.
 */
using System.Collections.Generic;
using System.Linq;
using MoneyTracker.Data;

namespace MoneyTracker.Cache
{
    /// <summary>
    /// The category and payment method lists, read from the database once and kept until their
    /// Invalidate call drops them.
    /// </summary>
    public static class Cache
    {
        /// <summary>
        /// Every caller receives this same list instance, so a change one caller makes to it is
        /// seen by all until it is invalidated.
        /// </summary>
        private static List<ExpenseCategory> _expenseCategoryList;

        public static List<ExpenseCategory> GetExpenseCategoryListCache()
        {
            // An empty table yields an empty list, which is not null, so it is cached and not
            // reread.
            if (_expenseCategoryList == null)
            {
                using (var ctx = MoneyTrackerModelContainer.New())
                {
                    // ToList runs the query while the container is still open; the list keeps the
                    // loaded entities after disposal.
                    _expenseCategoryList = ctx.ExpenseCategories.ToList();
                }
            }
            return _expenseCategoryList;
        }

        /// <summary>
        /// Call after expense categories change in the database; lists already handed out keep
        /// their old contents.
        /// </summary>
        public static void InvalidateEpenseCategoryListCache()
        {
            _expenseCategoryList = null;
        }

        private static List<IncomeCategory> _incomeCategoryList;

        public static List<IncomeCategory> GetIncomeCategoryListCache()
        {
            if (_incomeCategoryList == null)
            {
                using (var ctx = MoneyTrackerModelContainer.New())
                {
                    _incomeCategoryList = ctx.IncomeCategories.ToList();
                }
            }
            return _incomeCategoryList;
        }

        public static void InvalidateIncomeCategoryListCache()
        {
            _incomeCategoryList = null;
        }

        private static List<DebtCategory> _debtCategoryList;

        public static List<DebtCategory> GetDebtCategoryListCache()
        {
            if (_debtCategoryList == null)
            {
                using (var ctx = MoneyTrackerModelContainer.New())
                {
                    _debtCategoryList = ctx.DebtCategories.ToList();
                }
            }
            return _debtCategoryList;
        }

        public static void InvalidateDebtCategoryListCache()
        {
            _debtCategoryList = null;
        }

        private static List<DueCategory> _dueCategoryList;

        public static List<DueCategory> GetDueCategoryListCache()
        {
            if (_dueCategoryList == null)
            {
                using (var ctx = MoneyTrackerModelContainer.New())
                {
                    _dueCategoryList = ctx.DueCategories.ToList();
                }
            }
            return _dueCategoryList;
        }

        public static void InvalidateDueCategoryListCache()
        {
            _dueCategoryList = null;
        }

        private static List<PaymentMethod> _paymentMethodList;

        public static List<PaymentMethod> GetPaymentMethodListCache()
        {
            if (_paymentMethodList == null)
            {
                using (var ctx = MoneyTrackerModelContainer.New())
                {
                    _paymentMethodList = ctx.PaymentMethods.ToList();
                }
            }
            return _paymentMethodList;
        }
    }
}
