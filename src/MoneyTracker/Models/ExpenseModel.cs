using System;
using MoneyTracker.Infrastructure;

namespace MoneyTracker.Models
{
    /// <summary>
    /// Copy of an Expense edited in the expenses edit panel; the view model copies it back on save.
    /// </summary>
    public class ExpenseModel : ModelBase
    {
        #region Fields

        private long _id;
        private DateTime _date;
        private string _description;
        private decimal _amount;
        private long? _categoryId;

        #endregion

        #region Properties

        public long Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public decimal Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// Null when the entry has no category.
        /// </summary>
        public long? CategoryId
        {
            get { return _categoryId; }
            set
            {
                _categoryId = value;
                OnPropertyChanged("CategoryId");
            }
        }

        /// <summary>
        /// Always null: no rule is checked.
        /// </summary>
        public override string Error
        {
            get { return null; }
        }

        protected override string ValidateProperty(string propertyName)
        {
            return null;
        }

        #endregion
    }
}
