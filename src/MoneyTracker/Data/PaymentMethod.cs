/*
 * Entity Framework entity for a payment method, keyed by Id and carrying a required Name. Payments
 * reads the many side of the PaymentMethodPayment association from the RelationshipManager.
 * Payment.PaymentMethod navigates the other end of that same association, so a link made from
 * either side shows in both.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="PaymentMethod")]
    [global::System.Serializable()]
    public partial class PaymentMethod : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PaymentMethod object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static PaymentMethod CreatePaymentMethod(long id, global::System.String name)
        {
            // Sets the two required values. A null name makes the Name setter throw.
            PaymentMethod paymentMethod = new PaymentMethod();
            paymentMethod.Id = id;
            paymentMethod.Name = name;
            return paymentMethod;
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
                // Id reports a change only when the new value differs, and equal values are
                // dropped without events.
                if (_Id != value)
                {
                    this.ReportPropertyChanging("Id");
                    this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private long _Id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // False marks Name as non-nullable, so null throws, while an empty string or a
                // duplicate name is stored. This class does not check names for uniqueness.
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Null for an instance created with new until a name is assigned.
        /// </summary>
        private global::System.String _Name;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "PaymentMethodPayment", "Payment")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Payment> Payments
        {
            get
            {
                // Read each time from the RelationshipManager by association and the Payment end.
                // It holds whatever payments the manager has attached or loaded, which can be
                // fewer than exist in the store.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Payment>("MoneyTrackerModel.PaymentMethodPayment", "Payment");
            }
            set
            {
                // A null collection is ignored, which leaves the current collection in place. Only
                // a non-null one goes to InitializeRelatedCollection.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Payment>("MoneyTrackerModel.PaymentMethodPayment", "Payment", value);
                }
            }
        }

        #endregion
    }
}
