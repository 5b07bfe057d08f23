/*
 * Represents a due amount in the MoneyTracker entity model, with its own date and pay-before date,
 * a closed flag, an optional description and optional category and contact ids. Each scalar setter
 * brackets its field write between ReportPropertyChanging and ReportPropertyChanged, so an Entity
 * Framework context tracking the object sees the edit. The links to a DueCategory, a Contact and a
 * collection of DuePayments live in the entity's RelationshipManager, looked up by association
 * name and role on each access. CategoryId and ContactId are stored apart from those navigation
 * properties; nothing in this class copies a related entity's key into them or the reverse.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="Due")]
    [global::System.Serializable()]
    public partial class Due : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Due object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="date">Initial value of the Date property.</param>
        /// <param name="amount">Initial value of the Amount property.</param>
        /// <param name="payBefore">Initial value of the PayBefore property.</param>
        /// <param name="closed">Initial value of the Closed property.</param>
        public static Due CreateDue(long id, global::System.DateTime date, decimal amount, global::System.DateTime payBefore, global::System.Boolean closed)
        {
            // Only the non-nullable values are set here, through the setters so notifications
            // fire; Description, CategoryId, ContactId and every relationship stay null until
            // assigned later.
            Due due = new Due();
            // For id 0 the Id setter sees the field already holds 0 and returns without notifying.
            due.Id = id;
            // Date and PayBefore are set independently; no order between them is checked, so a
            // PayBefore earlier than Date is accepted.
            due.Date = date;
            due.Amount = amount;
            due.PayBefore = payBefore;
            due.Closed = closed;
            return due;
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
                // Skipping an equal value keeps a same-key assignment from reaching
                // ReportPropertyChanging, where the library rejects key changes on a tracked
                // entity.
                if (_Id != value)
                {
                    // The Changing call has to come before the write and the Changed call after,
                    // so the tracker reads the old value before it is replaced.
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
        public global::System.DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                this.ReportPropertyChanging("Date");
                // Unlike Id, this setter has no equality check, so assigning the same date still
                // raises both notifications; the same holds for every other non-key setter here.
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
                // The true argument allows null, so a description can be cleared by assigning null
                // without an exception.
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
                // No sign or range check is applied in this class; an amount of -25.50 is stored
                // as given.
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
                // Setting this to null clears only the id; the DueCategory navigation property is
                // not touched by this setter.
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
                // PayBefore is required in the model, so it is a plain DateTime with no null
                // state; its default is DateTime.MinValue until set.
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
                // Closed is a plain flag; setting it does not alter Amount, PayBefore or the
                // DuePayments collection.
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
                // Like CategoryId, this id is independent of the Contact navigation property and
                // may hold a value while Contact is null.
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
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "DueCategoryDue", "DueCategory")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public DueCategory DueCategory
        {
            get
            {
                // Value gives null when no DueCategory is linked to this Due in the context.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DueCategory>("MoneyTrackerModel.DueCategoryDue", "DueCategory").Value;
            }
            // Assigning Value relinks this Due to another category through the DueCategoryDue
            // association; assigning null removes the link.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DueCategory>("MoneyTrackerModel.DueCategoryDue", "DueCategory").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<DueCategory> DueCategoryReference
        {
            get
            {
                // Exposes the EntityReference itself so callers can load the related category
                // explicitly or read its EntityKey without the category object.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DueCategory>("MoneyTrackerModel.DueCategoryDue", "DueCategory");
            }
            set
            {
                // Null is ignored; a non-null reference object is handed to
                // InitializeRelatedReference to serve as this Due's end of the association.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DueCategory>("MoneyTrackerModel.DueCategoryDue", "DueCategory", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "ContactDue", "Contact")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public Contact Contact
        {
            get
            {
                // Same pattern as DueCategory but over the ContactDue association; Value is null
                // when no Contact is linked.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Contact>("MoneyTrackerModel.ContactDue", "Contact").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Contact>("MoneyTrackerModel.ContactDue", "Contact").Value = value;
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
                // Returns the reference object for the ContactDue association, letting callers
                // load the contact or read its key.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Contact>("MoneyTrackerModel.ContactDue", "Contact");
            }
            set
            {
                // A null assignment is dropped rather than clearing the relationship.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Contact>("MoneyTrackerModel.ContactDue", "Contact", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "DueDuePayment", "DuePayment")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public global::System.Data.Objects.DataClasses.EntityCollection<DuePayment> DuePayments
        {
            get
            {
                // A Due can hold several DuePayment entities through DueDuePayment; the collection
                // object comes from the RelationshipManager and is not cached in a field.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<DuePayment>("MoneyTrackerModel.DueDuePayment", "DuePayment");
            }
            set
            {
                // Null is ignored, so the collection cannot be removed by assignment, only
                // replaced with a non-null one.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<DuePayment>("MoneyTrackerModel.DueDuePayment", "DuePayment", value);
                }
            }
        }

        #endregion
    }
}
