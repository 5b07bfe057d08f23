using System;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using MoneyTracker.Data;
using MoneyTracker.Infrastructure;
using MoneyTracker.Models;
using MoneyTracker.View;

namespace MoneyTracker.ViewModels
{
    /// <summary>
    /// The dues edit panel: a copy of one due and of its payments, so Cancel leaves the listed
    /// due as it was, with commands to add a payment and to remove the selected ones.
    /// </summary>
    public class DueEditViewModel : ViewModelBase
    {
        private DueModel _model;
        private DuesView _view;

        public DueModel Model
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

        public DueEditViewModel(Due due, DuesView view)
        {
            _view = view;
            // The payments are copied with their Id, so the save finds the stored rows of the
            // changed and removed ones.
            Model = new DueModel()
            {
                Id = due.Id,
                Date = due.Date,
                Description = due.Description,
                Amount = due.Amount,
                CategoryId = due.CategoryId,
                PayBefore = due.PayBefore,
                Closed = due.Closed,
                ContactId = due.ContactId,
                DuePayments = new ChangeSet<DuePayment>(due.DuePayments.Select(p => new DuePayment()
                {
                    Id = p.Id,
                    Date = p.Date,
                    Amount = p.Amount,
                    Description = p.Description,
                    ExpiryDate = p.ExpiryDate,
                    PaymentMethodId = p.PaymentMethodId,
                    DueId = p.DueId
                }).ToList())
            };
            AddPaymentCommand = new RelayCommand(() => this.OnAddPayment());
            RemovePaymentsCommand = new RelayCommand(() => this.OnRemovePayments());
        }

        private void OnAddPayment()
        {
            Model.DuePayments.Add(new DuePayment()
            {
                Date = DateTime.Now,
                Amount = 0.0M,
                Description = string.Empty,
                DueId = Model.Id
            });
        }

        private void OnRemovePayments()
        {
            // The selection is copied first: each removal resets the list and its selection.
            foreach (var item in _view.SelectedPayments.Cast<DuePayment>().ToList())
            {
                Model.DuePayments.Remove(item);
            }
        }
    }
}
