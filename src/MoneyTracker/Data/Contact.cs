/*
 * Entity Framework entity for a contact, keyed by Id, with a required FirstName and Date and
 * optional text fields for last name, phone, address and location. Each scalar setter wraps the
 * store between ReportPropertyChanging and ReportPropertyChanged, so the object context's change
 * tracker and property-changed listeners both see the edit. Debts and Dues are not held in fields.
 * They are read through the entity's RelationshipManager by association name, so they reflect
 * whatever that manager has attached or loaded.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="Contact")]
    [global::System.Serializable()]
    public partial class Contact : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Contact object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="firstName">Initial value of the FirstName property.</param>
        /// <param name="date">Initial value of the Date property.</param>
        public static Contact CreateContact(long id, global::System.String firstName, global::System.DateTime date)
        {
            // Sets only the properties marked non-nullable, and the optional strings stay null
            // until assigned. A null firstName fails in the FirstName setter, because that string
            // is declared non-nullable.
            Contact contact = new Contact();
            contact.Id = id;
            contact.FirstName = firstName;
            contact.Date = date;
            return contact;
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
                // Only Id skips notification when the value is unchanged, so reassigning the same
                // key raises no change events. The other setters report every assignment, even of
                // an equal value.
                if (_Id != value)
                {
                    this.ReportPropertyChanging("Id");
                    this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    // Raised after the store, so listeners that read Id in response see the new
                    // value.
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        /// <summary>
        /// Zero until set, which is the key a Contact built with new rather than the factory
        /// carries.
        /// </summary>
        private long _Id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String FirstName
        {
            get
            {
                return _FirstName;
            }
            set
            {
                this.ReportPropertyChanging("FirstName");
                // Passing false marks the string as non-nullable, so assigning null throws instead
                // of storing it. An empty string is still accepted.
                this._FirstName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FirstName");
            }
        }
        /// <summary>
        /// Null for a Contact created with new that has never been given a first name, even though
        /// the property is declared non-nullable.
        /// </summary>
        private global::System.String _FirstName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String LastName
        {
            get
            {
                return _LastName;
            }
            set
            {
                this.ReportPropertyChanging("LastName");
                // True allows null, matching IsNullable=true in the attribute above, so clearing a
                // last name stores null.
                this._LastName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LastName");
            }
        }
        private global::System.String _LastName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String PhoneNumber
        {
            get
            {
                return _PhoneNumber;
            }
            set
            {
                this.ReportPropertyChanging("PhoneNumber");
                // Null is allowed, as for the other optional strings, and no format check is made
                // on the phone number, so any text is stored.
                this._PhoneNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("PhoneNumber");
            }
        }
        private global::System.String _PhoneNumber;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Address
        {
            get
            {
                return _Address;
            }
            set
            {
                this.ReportPropertyChanging("Address");
                // Address accepts null and any text. City, Country and Zip are separate properties
                // and are not derived from it.
                this._Address = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Address");
            }
        }
        private global::System.String _Address;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Email
        {
            get
            {
                return _Email;
            }
            set
            {
                this.ReportPropertyChanging("Email");
                // No format check is made here, so any string, including null or an empty one, is
                // stored as the email.
                this._Email = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Email");
            }
        }
        private global::System.String _Email;
    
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
                // Date is a non-nullable DateTime and can't be cleared. A Contact never given a
                // date holds DateTime.MinValue.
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
        public global::System.String City
        {
            get
            {
                return _City;
            }
            set
            {
                this.ReportPropertyChanging("City");
                this._City = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("City");
            }
        }
        private global::System.String _City;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Country
        {
            get
            {
                return _Country;
            }
            set
            {
                this.ReportPropertyChanging("Country");
                this._Country = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Country");
            }
        }
        private global::System.String _Country;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String Zip
        {
            get
            {
                return _Zip;
            }
            set
            {
                this.ReportPropertyChanging("Zip");
                // Zip follows the same nullable pattern as City and Country. It is text, so
                // leading zeros and letters are kept as entered.
                this._Zip = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Zip");
            }
        }
        private global::System.String _Zip;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "ContactDebt", "Debt")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Debt> Debts
        {
            get
            {
                // The collection comes from the RelationshipManager on each read, keyed by the
                // ContactDebt association and its Debt end. Adding a Debt to it links that debt to
                // this contact through the association.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Debt>("MoneyTrackerModel.ContactDebt", "Debt");
            }
            set
            {
                // A null assignment is silently ignored and leaves the current collection in
                // place. Only a non-null collection is passed to InitializeRelatedCollection.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Debt>("MoneyTrackerModel.ContactDebt", "Debt", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "ContactDue", "Due")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Due> Dues
        {
            get
            {
                // Same pattern as Debts, over the ContactDue association and its Due end.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Due>("MoneyTrackerModel.ContactDue", "Due");
            }
            set
            {
                // As with Debts, null is ignored here and the existing collection stays.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Due>("MoneyTrackerModel.ContactDue", "Due", value);
                }
            }
        }

        #endregion
    }
}
