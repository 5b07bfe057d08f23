/*
 * Holds a named expense category, with a long key, a required name and an Expenses collection that
 * forms the one side of the ExpenseCategoryExpense association. Expense.ExpenseCategory reads the
 * same association from the expense side, so both ends describe one link. Scalar edits are
 * reported to a tracking Entity Framework context through the Changing and Changed calls wrapped
 * around each field write.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="ExpenseCategory")]
    [global::System.Serializable()]
    public partial class ExpenseCategory : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new ExpenseCategory object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static ExpenseCategory CreateExpenseCategory(long id, global::System.String name)
        {
            // Setters, not fields, receive the values, so a null name fails here and the change
            // notifications fire.
            ExpenseCategory expenseCategory = new ExpenseCategory();
            // With id 0, the Id setter finds the default 0 already stored and does nothing.
            expenseCategory.Id = id;
            expenseCategory.Name = name;
            return expenseCategory;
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
                // Skipping equal values keeps a same-key assignment away from the library's
                // refusal to change keys on a tracked entity.
                if (_Id != value)
                {
                    // The Changing call must precede the write so the old key is still readable by
                    // the tracker.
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
                // false makes Name required, so null throws from SetValidValue and the previous
                // name is kept.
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
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "ExpenseCategoryExpense", "Expense")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Expense> Expenses
        {
            get
            {
                // Shares the association name with Expense.ExpenseCategory, using the Expense
                // role, so this collection holds the expenses pointing to this category.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Expense>("MoneyTrackerModel.ExpenseCategoryExpense", "Expense");
            }
            set
            {
                // A null assignment is ignored rather than clearing the collection.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Expense>("MoneyTrackerModel.ExpenseCategoryExpense", "Expense", value);
                }
            }
        }

        #endregion
    }
}
