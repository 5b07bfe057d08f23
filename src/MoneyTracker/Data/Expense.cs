/*
 * Represents one expense in the MoneyTracker entity model: a date, an amount, an optional
 * description and an optional category id, plus an ExpenseCategory link. Each scalar setter
 * reports the change before and after writing its field, so an Entity Framework context tracking
 * the expense can record the original and new values. The ExpenseCategory link is read and written
 * through the entity's RelationshipManager on the ExpenseCategoryExpense association, the same
 * association that ExpenseCategory.Expenses uses from the category side. CategoryId is a separate
 * scalar and is not set from the navigation property by this class.
 */
namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MoneyTrackerModel", Name="Expense")]
    [global::System.Serializable()]
    public partial class Expense : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Expense object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="date">Initial value of the Date property.</param>
        /// <param name="amount">Initial value of the Amount property.</param>
        public static Expense CreateExpense(long id, global::System.DateTime date, decimal amount)
        {
            // Date and Amount are required in the model, so the factory takes them; Description,
            // CategoryId and ExpenseCategory start null.
            Expense expense = new Expense();
            // Through the setter, an id of 0 matches the default field value and triggers no
            // notification.
            expense.Id = id;
            expense.Date = date;
            expense.Amount = amount;
            return expense;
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
                // Equal values are skipped so reassigning an unchanged key never reaches the
                // library's rejection of key edits on tracked entities.
                if (_Id != value)
                {
                    // Changing must be reported before the write so the tracker can still read the
                    // old key.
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
                // No equality check here: assigning the same date again still raises both
                // notifications.
                this.ReportPropertyChanging("Date");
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
                // true lets Description be null, so clearing it is allowed.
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
                // The amount is stored as given; this class applies no sign or range rule, so 0
                // and negative values pass.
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
                // A null CategoryId is valid; setting or clearing it does not change
                // ExpenseCategory.
                this._CategoryId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CategoryId");
            }
        }
        private global::System.Nullable<long> _CategoryId;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MoneyTrackerModel", "ExpenseCategoryExpense", "ExpenseCategory")]
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        public ExpenseCategory ExpenseCategory
        {
            get
            {
                // Returns the category linked through ExpenseCategoryExpense, or null when none is
                // linked in the context.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExpenseCategory>("MoneyTrackerModel.ExpenseCategoryExpense", "ExpenseCategory").Value;
            }
            // Setting a category links this expense to it in the association, and setting null
            // unlinks it.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExpenseCategory>("MoneyTrackerModel.ExpenseCategoryExpense", "ExpenseCategory").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<ExpenseCategory> ExpenseCategoryReference
        {
            get
            {
                // Gives callers the reference object itself, useful for loading the category on
                // demand or reading its key.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ExpenseCategory>("MoneyTrackerModel.ExpenseCategoryExpense", "ExpenseCategory");
            }
            set
            {
                // Only a non-null reference is passed on to InitializeRelatedReference; null is
                // ignored.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ExpenseCategory>("MoneyTrackerModel.ExpenseCategoryExpense", "ExpenseCategory", value);
                }
            }
        }

        #endregion
    }
}
