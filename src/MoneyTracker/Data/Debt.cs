/*
 * Maps one Debt entity of the MoneyTrackerModel model to an Entity Framework object that an object
 * context can track. Each scalar property keeps its value in a private field and wraps every write
 * in ReportPropertyChanging and ReportPropertyChanged, which let the context record the change and
 * raise the property change events. Navigation properties keep no fields. They ask the entity's
 * RelationshipManager for the reference or collection named by relationship and role, so the
 * related category, contact and payments live in the context's relationship data. The other Debt
 * part filters on Date and reads Closed and PayBefore to work out the status.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="Debt")]
    [global::System.Serializable()]
    public partial class Debt : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Debt object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="date">Initial value of the Date property.</param>
        /// <param name="amount">Initial value of the Amount property.</param>
        /// <param name="payBefore">Initial value of the PayBefore property.</param>
        /// <param name="closed">Initial value of the Closed property.</param>
        public static Debt CreateDebt(long id, global::System.DateTime date, decimal amount, global::System.DateTime payBefore, global::System.Boolean closed)
        {
            // Only the non-nullable scalars are set; Description, CategoryId and ContactId stay
            // null. For example, CreateDebt(0, DateTime.Today, 100m, DateTime.Today, false) gives
            // an open debt whose GetStatus is Expired, since PayBefore is not after today.
            Debt debt = new Debt();
            // Each assignment goes through the property setter, so it reports its change like any
            // other write.
            debt.Id = id;
            debt.Date = date;
            debt.Amount = amount;
            debt.PayBefore = payBefore;
            debt.Closed = closed;
            return debt;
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
                // Only Id compares before reporting, so assigning the key it already holds raises
                // no change; every other setter reports even when the value is the same.
                if (_Id != value)
                {
                    // Changing is reported before the field is written and Changed after it, so
                    // listeners can read the old value first and the new one last.
                    this.ReportPropertyChanging("Id");
                    // For a value type such as long, SetValidValue hands the value back as given;
                    // the same call recurs in each scalar setter.
                    this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        /// <summary>
        /// Key field; EntityKeyProperty marks Id as the identity the context uses for this entity.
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
                // Date is what the from and to filters in the other Debt part compare against.
                this._Date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Date");
            }
        }
        private global::System.DateTime _Date;
    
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
                // The true argument tells SetValidValue that null is allowed, matching
                // IsNullable=true; with false, a null string would throw instead.
                this._Description = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Description");
            }
        }
        private global::System.String _Description;
    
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
                this.ReportPropertyChanging("Amount");
                // SetValidValue does no range check on a decimal, so any amount, negative
                // included, is stored as given.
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
        public global::System.Nullable<long> CategoryId
        {
            get
            {
                return _CategoryId;
            }
            set
            {
                this.ReportPropertyChanging("CategoryId");
                // The Nullable<long> overload accepts null, so clearing CategoryId passes straight
                // through.
                this._CategoryId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CategoryId");
            }
        }
        private global::System.Nullable<long> _CategoryId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime PayBefore
        {
            get
            {
                return _PayBefore;
            }
            set
            {
                this.ReportPropertyChanging("PayBefore");
                // GetStatus compares PayBefore with DateTime.Today, which is midnight. A PayBefore
                // of today at 09:00 is later than that, so the debt is still Active today and
                // turns Expired only the next day. A PayBefore of today at 00:00 is Expired at
                // once.
                this._PayBefore = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PayBefore");
            }
        }
        private global::System.DateTime _PayBefore;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Boolean Closed
        {
            get
            {
                return _Closed;
            }
            set
            {
                this.ReportPropertyChanging("Closed");
                // GetStatus checks Closed first, so a closed debt reports Closed whatever
                // PayBefore holds.
                this._Closed = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Closed");
            }
        }
        private global::System.Boolean _Closed;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<long> ContactId
        {
            get
            {
                return _ContactId;
            }
            set
            {
                this.ReportPropertyChanging("ContactId");
                this._ContactId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ContactId");
            }
        }
        private global::System.Nullable<long> _ContactId;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "DebtCategoryDebt", "DebtCategory")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public DebtCategory DebtCategory
        {
            get
            {
                // Value is the entity at the other end of DebtCategoryDebt as the
                // RelationshipManager currently holds it, and may be null.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DebtCategory>("MoneyTrackerModel.DebtCategoryDebt", "DebtCategory").Value;
            }
            // Assigning Value links the debt to another category in the context; assigning null
            // removes the link.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DebtCategory>("MoneyTrackerModel.DebtCategoryDebt", "DebtCategory").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<DebtCategory> DebtCategoryReference
        {
            get
            {
                // Returns the EntityReference itself, for calls such as Load or checks of
                // IsLoaded, rather than the related category.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DebtCategory>("MoneyTrackerModel.DebtCategoryDebt", "DebtCategory");
            }
            set
            {
                // A null assignment is ignored and leaves the current reference in place;
                // otherwise InitializeRelatedReference installs the given reference object.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DebtCategory>("MoneyTrackerModel.DebtCategoryDebt", "DebtCategory", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "ContactDebt", "Contact")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public Contact Contact
        {
            get
            {
                // Same pattern as DebtCategory, over the ContactDebt relationship and its Contact
                // role; getter and setter must name the same relationship and role strings.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Contact>("MoneyTrackerModel.ContactDebt", "Contact").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Contact>("MoneyTrackerModel.ContactDebt", "Contact").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<Contact> ContactReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Contact>("MoneyTrackerModel.ContactDebt", "Contact");
            }
            set
            {
                // As with DebtCategoryReference, a null assignment is ignored.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Contact>("MoneyTrackerModel.ContactDebt", "Contact", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "DebtdebtPayment", "DebtPayment")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public global::System.Data.Objects.DataClasses.EntityCollection<DebtPayment> DebtPayments
        {
            get
            {
                // The getter hands back the live EntityCollection, so adding or removing payments
                // through it changes this debt's relationships in the context.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<DebtPayment>("MoneyTrackerModel.DebtdebtPayment", "DebtPayment");
            }
            set
            {
                // Null leaves the current collection in place; a non-null one is installed through
                // InitializeRelatedCollection.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<DebtPayment>("MoneyTrackerModel.DebtdebtPayment", "DebtPayment", value);
                }
            }
        }

        #endregion
    }
}
