/*
 * Entity Framework entity for a payment against a debt. It derives from Payment, which supplies
 * Id, Date, Amount and the other shared columns, and adds DebtId plus a navigation to its Debt.
 * The Debt property and DebtReference both go through the same RelationshipManager reference for
 * the DebtdebtPayment association, so setting either one affects what the other returns.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="DebtPayment")]
    [global::System.Serializable()]
    public partial class DebtPayment : Payment
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new DebtPayment object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="date">Initial value of the Date property.</param>
        /// <param name="amount">Initial value of the Amount property.</param>
        /// <param name="debtId">Initial value of the DebtId property.</param>
        public static DebtPayment CreateDebtPayment(long id, global::System.DateTime date, decimal amount, long debtId)
        {
            // Id, Date and Amount are set through the inherited Payment setters, and DebtId is the
            // only column this subclass adds. Nothing here checks that debtId names an existing
            // debt.
            DebtPayment debtPayment = new DebtPayment();
            debtPayment.Id = id;
            debtPayment.Date = date;
            debtPayment.Amount = amount;
            debtPayment.DebtId = debtId;
            return debtPayment;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long DebtId
        {
            get
            {
                return _DebtId;
            }
            set
            {
                // There is no equality check, so every assignment, even of the same id, raises
                // both change notifications.
                this.ReportPropertyChanging("DebtId");
                // DebtId is stored on its own, and this setter does not itself change the Debt
                // reference, so the scalar and the navigation can differ until both are set.
                this._DebtId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DebtId");
            }
        }
        private long _DebtId;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "DebtdebtPayment", "Debt")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public Debt Debt
        {
            get
            {
                // Value is the related Debt currently held by the reference, or null when none is
                // loaded or attached.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Debt>("MoneyTrackerModel.DebtdebtPayment", "Debt").Value;
            }
            // Assigning Value on the reference links this payment to the given Debt, or removes
            // the link when the value is null.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Debt>("MoneyTrackerModel.DebtdebtPayment", "Debt").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<Debt> DebtReference
        {
            get
            {
                // Returns the reference object itself, which callers can use to load the debt or
                // read its key without going through Value.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Debt>("MoneyTrackerModel.DebtdebtPayment", "Debt");
            }
            set
            {
                // A null assignment is ignored, and only a non-null reference is passed to
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Debt>("MoneyTrackerModel.DebtdebtPayment", "Debt", value);
                }
            }
        }

        #endregion
    }
}
