/*
 * Holds a named category for dues, with a long key, a required name and a Dues collection forming
 * the one side of the DueCategoryDue association. Due.DueCategory reads the same association from
 * the other end, so linking either side links both within a tracking context. Scalar edits are
 * reported to the context through the change-notification calls around each field write.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="DueCategory")]
    [global::System.Serializable()]
    public partial class DueCategory : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new DueCategory object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static DueCategory CreateDueCategory(long id, global::System.String name)
        {
            // Id and Name are assigned through their setters, so a null name throws at creation
            // and the change notifications run.
            DueCategory dueCategory = new DueCategory();
            dueCategory.Id = id;
            dueCategory.Name = name;
            return dueCategory;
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
                // The equality check means a new category created with id 0 leaves the Id setter
                // silent, and a tracked category can be given its own key again without the
                // library's key-change rejection.
                if (_Id != value)
                {
                    // The old value must be reported before the write, which is why the Changing
                    // call comes first.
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
                // false makes Name required: a null value throws from SetValidValue and the stored
                // name is left unchanged.
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "DueCategoryDue", "Due")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Due> Dues
        {
            get
            {
                // Uses the same association name as Due.DueCategory with the Due role, so this
                // returns the dues whose DueCategory end points at this category.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Due>("MoneyTrackerModel.DueCategoryDue", "Due");
            }
            set
            {
                // A null assignment is silently skipped.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Due>("MoneyTrackerModel.DueCategoryDue", "Due", value);
                }
            }
        }

        #endregion
    }
}
