/*
 * An Entity Framework ObjectContext over the MoneyTrackerModel. The assembly attributes declare
 * how the entities relate: most links are optional on the parent side, while each DebtPayment
 * needs a Debt and each DuePayment needs a Due. One ObjectSet per entity type is created on first
 * access and then cached for the life of the context. New() is the entry point that makes sure the
 * SQLite file exists before a context opens it. It finds the file through GetDatabaseFile, and if
 * the file is missing it builds it from an embedded SQL script and seeds the payment methods.
 * DataHelper's backup and restore use the same GetDatabaseFile, so they act on the same file.
 */
using System;
using System.Configuration;
using System.Data.EntityClient;
using System.Data.SQLite;
using System.IO;

#region EDM Relationship Metadata

[assembly: global::System.Data.Objects.DataClasses.EdmSchemaAttribute()]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "PaymentMethodPayment", "PaymentMethod", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(MoneyTracker.Data.PaymentMethod), "Payment", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.Payment), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "DebtdebtPayment", "Debt", global::System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(MoneyTracker.Data.Debt), "DebtPayment", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.DebtPayment), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "DueDuePayment", "Due", global::System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(MoneyTracker.Data.Due), "DuePayment", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.DuePayment), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "ExpenseCategoryExpense", "ExpenseCategory", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(MoneyTracker.Data.ExpenseCategory), "Expense", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.Expense), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "IncomeCategoryIncome", "IncomeCategory", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(MoneyTracker.Data.IncomeCategory), "Income", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.Income), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "DebtCategoryDebt", "DebtCategory", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(MoneyTracker.Data.DebtCategory), "Debt", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.Debt), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "DueCategoryDue", "DueCategory", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(MoneyTracker.Data.DueCategory), "Due", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.Due), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "ContactDebt", "Contact", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(MoneyTracker.Data.Contact), "Debt", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.Debt), true)]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MoneyTrackerModel", "ContactDue", "Contact", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(MoneyTracker.Data.Contact), "Due", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MoneyTracker.Data.Due), true)]

#endregion

namespace MoneyTracker.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class MoneyTrackerModelContainer : global::System.Data.Objects.ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new MoneyTrackerModelContainer object using the connection string found in the 'MoneyTrackerModelContainer' section of the application configuration file.
        /// </summary>
        public MoneyTrackerModelContainer() : base("name=MoneyTrackerModelContainer", "MoneyTrackerModelContainer")
        {
            // With lazy loading, navigation properties such as IncomeCategory.Incomes load their
            // rows on first access instead of coming back empty.
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        #endregion

        #region ObjectSet Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Contact> Contacts
        {
            get
            {
                // The set is built on first use and kept, so every later read on this context
                // returns the same instance.
                if ((_Contacts == null))
                {
                    // The string must name an entity set in the model. The other ObjectSet getters
                    // below follow the same create-once pattern, each with its own set name.
                    _Contacts = base.CreateObjectSet<Contact>("Contacts");
                }
                return _Contacts;
            }
        }
        /// <summary>
        /// Stays null until Contacts is first read. It belongs to this context instance only.
        /// </summary>
        private global::System.Data.Objects.ObjectSet<Contact> _Contacts;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Debt> Debts
        {
            get
            {
                if ((_Debts == null))
                {
                    _Debts = base.CreateObjectSet<Debt>("Debts");
                }
                return _Debts;
            }
        }
        private global::System.Data.Objects.ObjectSet<Debt> _Debts;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<DebtCategory> DebtCategories
        {
            get
            {
                if ((_DebtCategories == null))
                {
                    _DebtCategories = base.CreateObjectSet<DebtCategory>("DebtCategories");
                }
                return _DebtCategories;
            }
        }
        private global::System.Data.Objects.ObjectSet<DebtCategory> _DebtCategories;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Due> Dues
        {
            get
            {
                if ((_Dues == null))
                {
                    // Dues and DueCategories are separate sets, even though DueCategoryDue links
                    // them in the relationship metadata.
                    _Dues = base.CreateObjectSet<Due>("Dues");
                }
                return _Dues;
            }
        }
        private global::System.Data.Objects.ObjectSet<Due> _Dues;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<DueCategory> DueCategories
        {
            get
            {
                if ((_DueCategories == null))
                {
                    _DueCategories = base.CreateObjectSet<DueCategory>("DueCategories");
                }
                return _DueCategories;
            }
        }
        private global::System.Data.Objects.ObjectSet<DueCategory> _DueCategories;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Expense> Expenses
        {
            get
            {
                if ((_Expenses == null))
                {
                    _Expenses = base.CreateObjectSet<Expense>("Expenses");
                }
                return _Expenses;
            }
        }
        private global::System.Data.Objects.ObjectSet<Expense> _Expenses;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<ExpenseCategory> ExpenseCategories
        {
            get
            {
                if ((_ExpenseCategories == null))
                {
                    _ExpenseCategories = base.CreateObjectSet<ExpenseCategory>("ExpenseCategories");
                }
                return _ExpenseCategories;
            }
        }
        private global::System.Data.Objects.ObjectSet<ExpenseCategory> _ExpenseCategories;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Income> Incomes
        {
            get
            {
                if ((_Incomes == null))
                {
                    _Incomes = base.CreateObjectSet<Income>("Incomes");
                }
                return _Incomes;
            }
        }
        private global::System.Data.Objects.ObjectSet<Income> _Incomes;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<IncomeCategory> IncomeCategories
        {
            get
            {
                if ((_IncomeCategories == null))
                {
                    _IncomeCategories = base.CreateObjectSet<IncomeCategory>("IncomeCategories");
                }
                return _IncomeCategories;
            }
        }
        private global::System.Data.Objects.ObjectSet<IncomeCategory> _IncomeCategories;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Payment> Payments
        {
            get
            {
                if ((_Payments == null))
                {
                    // Rows in this set may leave PaymentMethod empty, because PaymentMethodPayment
                    // is ZeroOrOne on the method side.
                    _Payments = base.CreateObjectSet<Payment>("Payments");
                }
                return _Payments;
            }
        }
        private global::System.Data.Objects.ObjectSet<Payment> _Payments;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<PaymentMethod> PaymentMethods
        {
            get
            {
                if ((_PaymentMethods == null))
                {
                    // The sets of methods read here are the rows that CreateDatabase seeds when it
                    // creates the file.
                    _PaymentMethods = base.CreateObjectSet<PaymentMethod>("PaymentMethods");
                }
                return _PaymentMethods;
            }
        }
        private global::System.Data.Objects.ObjectSet<PaymentMethod> _PaymentMethods;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Setting> Settings
        {
            get
            {
                if ((_Settings == null))
                {
                    // Settings has no relationship attribute above, so it stands alone in the
                    // model.
                    _Settings = base.CreateObjectSet<Setting>("Settings");
                }
                return _Settings;
            }
        }
        private global::System.Data.Objects.ObjectSet<Setting> _Settings;

        #endregion

        #region New

        /// <summary>
        /// Opens a context on the database file, creating the file from the embedded schema when it
        /// does not exist yet.
        /// </summary>
        public static MoneyTrackerModelContainer New()
        {
            // The path is resolved the same way Backup and Restore resolve it, so all three act on
            // one file.
            string file = GetDatabaseFile();
            // Only the file's existence is checked. A file that is already present is opened as it
            // is, and its schema is not compared with the script.
            if (!File.Exists(file))
            {
                CreateDatabase(file);
            }
            // The parameterless constructor reads the same named connection string, so it opens
            // the file checked above.
            return new MoneyTrackerModelContainer();
        }

        /// <summary>
        /// The file named by the connection string's data source, with |DataDirectory| expanded.
        /// </summary>
        internal static string GetDatabaseFile()
        {
            // Data sources that begin with this token are resolved against the application's data
            // folder.
            const string dataDirectory = "|DataDirectory|";
            // The configured string is an entity connection string. The SQLite part sits inside it
            // as the provider connection string, so the MoneyTrackerModelContainer entry must
            // exist in the configuration file.
            var entity = new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings["MoneyTrackerModelContainer"].ConnectionString);
            // The provider string is parsed a second time to take out just its Data Source value.
            string file = new SQLiteConnectionStringBuilder(entity.ProviderConnectionString).DataSource;
            // The match ignores case, so a lower-case token is resolved the same way.
            if (file.StartsWith(dataDirectory, StringComparison.OrdinalIgnoreCase))
            {
                // A DataDirectory value set on the AppDomain wins. Otherwise the application's
                // base folder is used.
                string folder = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
                // Example: with a data source of "|DataDirectory|\money.db" and a folder of
                // "D:\App", removing the token leaves "\money.db" and trimming leaves "money.db",
                // giving "D:\App\money.db". The trim matters because Path.Combine would otherwise
                // treat the leading slash as a rooted path and drop the folder.
                file = Path.Combine(folder, file.Substring(dataDirectory.Length).TrimStart('\\', '/'));
            }
            // A data source without the token comes back unchanged. A relative one then depends on
            // the process's current directory.
            return file;
        }

        private static void CreateDatabase(string file)
        {
            // This creates the folder and any missing parents, and does nothing if they already
            // exist.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string script;
            // The resource name must match the embedded script's manifest name exactly. The whole
            // script is read into memory before the connection opens.
            using (var reader = new StreamReader(typeof(MoneyTrackerModelContainer).Assembly.GetManifestResourceStream("MoneyTrackerModel.sql")))
            {
                script = reader.ReadToEnd();
            }
            // A plain SQLite connection string is used here, without the entity wrapper, because
            // the script runs directly against the provider. Opening it creates the empty file.
            using (var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file }.ConnectionString))
            {
                connection.Open();
                // The schema and the seed rows run in one transaction, so either all of them are
                // committed or none is. The file itself already exists after Open, though, so a
                // failure here still leaves it in place for the next New().
                using (var transaction = connection.BeginTransaction())
                {
                    // The script runs as a single command; SQLite runs each statement in the
                    // command text in turn.
                    using (var command = new SQLiteCommand(script, connection, transaction))
                    {
                        command.ExecuteNonQuery();
                    }
                    // The payment editors choose from these; nothing else adds payment methods.
                    foreach (var name in new[] { "Cash", "Check", "Credit card", "Bank transfer" })
                    {
                        // Each name is inserted as a parameter rather than pasted into the SQL.
                        // Only Name is given; the other columns are left to the table's
                        // definition.
                        using (var command = new SQLiteCommand("INSERT INTO PaymentMethods (Name) VALUES (@name)", connection, transaction))
                        {
                            command.Parameters.AddWithValue("@name", name);
                            command.ExecuteNonQuery();
                        }
                    }
                    // Nothing is kept until this commit. If an exception is thrown earlier,
                    // disposing the transaction discards the schema and rows.
                    transaction.Commit();
                }
            }
        }

        #endregion
    }
}
