using System;
using MoneyTracker.Data;
using MoneyTracker.Infrastructure;

namespace MoneyTracker.Models
{
    /// <summary>
    /// Copy of a Debt edited in the debts edit panel, with copies of its payments; the view model
    /// copies it back on save.
    /// </summary>
    public class DebtModel : ModelBase
    {
        #region Fields

        private long _id;
        private DateTime _date;
        private string _description;
        private decimal _amount;
        private long? _categoryId;
        private DateTime _payBefore;
        private bool _closed;
        private long? _contactId;
        private ChangeSet<DebtPayment> _debtPayments;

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
        /// Null when the debt has no category.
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

        public DateTime PayBefore
        {
            get { return _payBefore; }
            set
            {
                _payBefore = value;
                OnPropertyChanged("PayBefore");
            }
        }

        public bool Closed
        {
            get { return _closed; }
            set
            {
                _closed = value;
                OnPropertyChanged("Closed");
            }
        }

        /// <summary>
        /// Null when the debt is owed to no contact.
        /// </summary>
        public long? ContactId
        {
            get { return _contactId; }
            set
            {
                _contactId = value;
                OnPropertyChanged("ContactId");
            }
        }

        /// <summary>
        /// Copies of the debt's payments; the save reads the removed, changed and added ones from it.
        /// </summary>
        public ChangeSet<DebtPayment> DebtPayments
        {
            get { return _debtPayments; }
            set
            {
                _debtPayments = value;
                OnPropertyChanged("DebtPayments");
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
