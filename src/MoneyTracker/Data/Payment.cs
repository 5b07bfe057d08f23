/*
 * Entity Framework base entity for a payment, with key Id, a required Date and Amount, an optional
 * ExpiryDate and Description, and an optional PaymentMethodId with a matching PaymentMethod
 * navigation. DebtPayment and DuePayment derive from it. The two KnownType attributes let the data
 * contract serializer accept either subtype where a Payment is declared. Scalar setters bracket
 * each store with ReportPropertyChanging and ReportPropertyChanged. The navigation is read through
 * the RelationshipManager rather than held in a field.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="Payment")]
    [global::System.Serializable()]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(DebtPayment))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(DuePayment))]
    public partial class Payment : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Payment object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="date">Initial value of the Date property.</param>
        /// <param name="amount">Initial value of the Amount property.</param>
        public static Payment CreatePayment(long id, global::System.DateTime date, decimal amount)
        {
            // Builds a plain Payment, not a DebtPayment or DuePayment, and those come from the
            // subclass factories. Only the non-nullable values are set, so ExpiryDate, Description
            // and PaymentMethodId stay null.
            Payment payment = new Payment();
            payment.Id = id;
            payment.Date = date;
            payment.Amount = amount;
            return payment;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // This is the only setter that skips an unchanged value, so assigning the same Id
                // raises no notifications.
                if (_Id != value)
                {
                    this.ReportPropertyChanging("Id");
                    this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        /// <summary>
        /// Zero until assigned. The subclasses use this same key property rather than declaring
        /// their own.
        /// </summary>
        private long _Id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                this.ReportPropertyChanging("Date");
                // Date is a non-nullable DateTime, so a Payment built with new rather than the
                // factory holds DateTime.MinValue here until it is set.
                this._Date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Date");
            }
        }
        private global::System.DateTime _Date;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public decimal Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                // Amount is a decimal with no range check here, so zero and negative amounts are
                // stored as given.
                this.ReportPropertyChanging("Amount");
                this._Amount = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Amount");
            }
        }
        private decimal _Amount;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> ExpiryDate
        {
            get
            {
                return _ExpiryDate;
            }
            set
            {
                this.ReportPropertyChanging("ExpiryDate");
                // ExpiryDate is nullable, and null means no expiry date is set. Any DateTime is
                // accepted, including one earlier than Date.
                this._ExpiryDate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExpiryDate");
            }
        }
        private global::System.Nullable<global::System.DateTime> _ExpiryDate;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Description
        {
            get
            {
                return _Description;
            }
            set
            {
                this.ReportPropertyChanging("Description");
                // True lets Description be null, and this setter applies no length limit.
                this._Description = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Description");
            }
        }
        private global::System.String _Description;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<long> PaymentMethodId
        {
            get
            {
                return _PaymentMethodId;
            }
            set
            {
                this.ReportPropertyChanging("PaymentMethodId");
                // PaymentMethodId is the nullable scalar key column. Setting it does not itself
                // update the PaymentMethod navigation below.
                this._PaymentMethodId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PaymentMethodId");
            }
        }
        /// <summary>
        /// Null when the payment has no method id, as for a payment made through the factory.
        /// </summary>
        private global::System.Nullable<long> _PaymentMethodId;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "PaymentMethodPayment", "PaymentMethod")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public PaymentMethod PaymentMethod
        {
            get
            {
                // Value of the PaymentMethodPayment reference: the linked PaymentMethod, or null
                // when no method is linked or it has not been loaded.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PaymentMethod>("MoneyTrackerModel.PaymentMethodPayment", "PaymentMethod").Value;
            }
            // Setting the method, or null, goes through the same reference's Value, which adds or
            // removes the link to the PaymentMethod.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PaymentMethod>("MoneyTrackerModel.PaymentMethodPayment", "PaymentMethod").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<PaymentMethod> PaymentMethodReference
        {
            get
            {
                // Exposes the reference for loading the method or reading its key.
                // Browsable(false) keeps it out of property grids.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PaymentMethod>("MoneyTrackerModel.PaymentMethodPayment", "PaymentMethod");
            }
            set
            {
                // A null reference is ignored, and a non-null one is passed to
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<PaymentMethod>("MoneyTrackerModel.PaymentMethodPayment", "PaymentMethod", value);
                }
            }
        }

        #endregion
    }
}
