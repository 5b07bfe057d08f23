namespace MoneyTracker.ViewModels
{
    using System;
    using System.Linq;
    using GalaSoft.MvvmLight.CommandWpf;

    using MoneyTracker.Data;
    using MoneyTracker.Infrastructure;
    using MoneyTracker.Models;
    using MoneyTracker.View;

    /// <summary>
    /// The debts edit panel: a copy of one debt and of its payments, so Cancel leaves the listed
    /// debt as it was, with commands to add a payment and to remove the selected ones.
    /// </summary>
    public class DebtEditViewModel : MoneyTracker.Infrastructure.ViewModelBase
    {
        private DebtModel _model;
        private DebtsView _view;

        public DebtModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        public RelayCommand AddPaymentCommand { get; set; }
        public RelayCommand RemovePaymentsCommand { get; set; }

        public DebtEditViewModel(Debt debt, DebtsView view)
        {
            _view = view;
            // The payments are copied with their Id, so the save finds the stored rows of the
            // changed and removed ones.
            Model = new DebtModel()
            {
                Id = debt.Id,
                Date = debt.Date,
                Description = debt.Description,
                Amount = debt.Amount,
                CategoryId = debt.CategoryId,
                PayBefore = debt.PayBefore,
                Closed = debt.Closed,
                ContactId = debt.ContactId,
                DebtPayments = new ChangeSet<DebtPayment>(debt.DebtPayments.Select(p => new DebtPayment()
                {
                    Id = p.Id,
                    Date = p.Date,
                    Amount = p.Amount,
                    Description = p.Description,
                    ExpiryDate = p.ExpiryDate,
                    PaymentMethodId = p.PaymentMethodId,
                    DebtId = p.DebtId
                }).ToList())
            };
            AddPaymentCommand = new RelayCommand(() => this.OnAddPayment());
            RemovePaymentsCommand = new RelayCommand(() => this.OnRemovePayments());
        }

        private void OnAddPayment()
        {
            Model.DebtPayments.Add(new DebtPayment()
            {
                Date = DateTime.Now,
                Amount = 0.0M,
                Description = string.Empty,
                DebtId = Model.Id
            });
        }

        private void OnRemovePayments()
        {
            // The selection is copied first: each removal resets the list and its selection.
            foreach (var item in _view.SelectedPayments.Cast<DebtPayment>().ToList())
            {
                Model.DebtPayments.Remove(item);
            }
        }
    }
}
