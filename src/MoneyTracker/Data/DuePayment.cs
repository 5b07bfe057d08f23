/*
 * Entity Framework entity for a payment toward a due. It inherits the shared payment columns from
 * Payment and adds DueId and a navigation to its Due. Due and DueReference read the same
 * RelationshipManager reference for the DueDuePayment association, so a change made through one
 * shows in the other.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="DuePayment")]
    [global::System.Serializable()]
    public partial class DuePayment : Payment
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new DuePayment object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="date">Initial value of the Date property.</param>
        /// <param name="amount">Initial value of the Amount property.</param>
        /// <param name="dueId">Initial value of the DueId property.</param>
        public static DuePayment CreateDuePayment(long id, global::System.DateTime date, decimal amount, long dueId)
        {
            // The inherited setters store Id, Date and Amount, and DueId is the subclass's own
            // column. The factory does not look up or attach the Due itself.
            DuePayment duePayment = new DuePayment();
            duePayment.Id = id;
            duePayment.Date = date;
            duePayment.Amount = amount;
            duePayment.DueId = dueId;
            return duePayment;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long DueId
        {
            get
            {
                return _DueId;
            }
            set
            {
                // Every assignment reports a change, including one that repeats the current id.
                this.ReportPropertyChanging("DueId");
                // Writing DueId leaves the Due navigation as it is, because the scalar and the
                // reference are separate values here.
                this._DueId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DueId");
            }
        }
        private long _DueId;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "DueDuePayment", "Due")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public Due Due
        {
            get
            {
                // Reads Value from the related reference, which is the attached Due, or null if
                // none is loaded or linked.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Due>("MoneyTrackerModel.DueDuePayment", "Due").Value;
            }
            // Setting a Due, or null, goes through the same reference's Value, which creates or
            // removes the link.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Due>("MoneyTrackerModel.DueDuePayment", "Due").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<Due> DueReference
        {
            get
            {
                // Gives callers the EntityReference itself, for loading the Due or inspecting the
                // link.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Due>("MoneyTrackerModel.DueDuePayment", "Due");
            }
            set
            {
                // Null is ignored, and only a real reference is handed to
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Due>("MoneyTrackerModel.DueDuePayment", "Due", value);
                }
            }
        }

        #endregion
    }
}
