CREATE TABLE [Contacts] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [FirstName] nvarchar NOT NULL,
    [LastName] nvarchar,
    [PhoneNumber] nvarchar,
    [Address] nvarchar,
    [Email] nvarchar,
    [Date] datetime NOT NULL,
    [City] nvarchar,
    [Country] nvarchar,
    [Zip] nvarchar
);

CREATE TABLE [Payments] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Date] datetime NOT NULL,
    [Amount] decimal NOT NULL,
    [ExpiryDate] datetime,
    [Description] nvarchar,
    [PaymentMethodId] integer REFERENCES [PaymentMethods] ([Id]) ON DELETE SET NULL
);

CREATE TABLE [DebtPayments] (
    [Id] integer PRIMARY KEY NOT NULL,
    [DebtId] integer NOT NULL REFERENCES [Debts] ([Id]) ON DELETE CASCADE
);

CREATE TABLE [DuePayments] (
    [Id] integer PRIMARY KEY NOT NULL,
    [DueId] integer NOT NULL REFERENCES [Dues] ([Id]) ON DELETE CASCADE
);

CREATE TABLE [PaymentMethods] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name] nvarchar NOT NULL
);

CREATE TABLE [Settings] (
    [Key] nvarchar NOT NULL,
    [Value] blob,
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL
);

CREATE TABLE [Expenses] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Date] datetime NOT NULL,
    [Description] nvarchar,
    [Amount] decimal NOT NULL,
    [CategoryId] integer REFERENCES [ExpenseCategories] ([Id]) ON DELETE SET NULL
);

CREATE TABLE [Incomes] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Date] datetime NOT NULL,
    [Description] nvarchar,
    [Amount] decimal NOT NULL,
    [CategoryId] integer REFERENCES [IncomeCategories] ([Id]) ON DELETE SET NULL
);

CREATE TABLE [Debts] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Date] datetime NOT NULL,
    [Description] nvarchar,
    [Amount] decimal NOT NULL,
    [CategoryId] integer REFERENCES [DebtCategories] ([Id]) ON DELETE SET NULL,
    [PayBefore] datetime NOT NULL,
    [Closed] bit NOT NULL,
    [ContactId] integer REFERENCES [Contacts] ([Id]) ON DELETE SET NULL
);

CREATE TABLE [Dues] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Date] datetime NOT NULL,
    [Description] nvarchar,
    [Amount] decimal NOT NULL,
    [CategoryId] integer REFERENCES [DueCategories] ([Id]) ON DELETE SET NULL,
    [PayBefore] datetime NOT NULL,
    [Closed] bit NOT NULL,
    [ContactId] integer REFERENCES [Contacts] ([Id]) ON DELETE SET NULL
);

CREATE TABLE [ExpenseCategories] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name] nvarchar NOT NULL
);

CREATE TABLE [IncomeCategories] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name] nvarchar NOT NULL
);

CREATE TABLE [DebtCategories] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name] nvarchar NOT NULL
);

CREATE TABLE [DueCategories] (
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name] nvarchar NOT NULL
);
