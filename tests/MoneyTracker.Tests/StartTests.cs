/*
 * Covers settings and string helpers, registration key checks, ChangeSet change tracking, a
 * category's validation message, and RetartedAction's delayed run. The ChangeSet tests build a set
 * from original models, then add, edit and remove items and check which come back as inserted,
 * updated or deleted. The RetartedAction test keeps the current thread's dispatcher running for
 * about 600 ms, so that work the action schedules can happen before the count is checked.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Threading;
using MoneyTracker.Helpers;
using MoneyTracker.Infrastructure;
using MoneyTracker.Models;
using Xunit;

namespace MoneyTracker.Tests
{
    /// <summary>
    /// Settings, StringHelper and RegistrationHelper share Settings._Default and static caches,
    /// so they run in one class, one after another.
    /// </summary>
    public class SettingsAndHelpersTests
    {
        [Fact]
        public void DateFormatDefaultsToMonthFirstAndSetsTheCulture()
        {
            // en-GB's own short date is day-first, so the month-first default does not come from
            // the thread's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            Assert.Equal("MM/dd/yyyy", StringHelper.GetDateFormat());
            // Reading the format also leaves the default stored in the settings.
            Assert.Equal("MM/dd/yyyy", Settings.Settings._Default.GetValue("DateFormat"));

            // Setting a format updates the stored value and the current culture's
            // ShortDatePattern.
            StringHelper.SetDateFormat("dd/MM/yyyy");

            Assert.Equal("dd/MM/yyyy", StringHelper.GetDateFormat());
            Assert.Equal("dd/MM/yyyy", Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }

        [Fact]
        public void CurrencyDefaultsToDollarAndSettingsKeepTheSavedOne()
        {
            Assert.Equal("$", StringHelper.GetCurrency());
            Assert.Equal("$", Settings.Settings._Default.GetValue("Money"));

            StringHelper.SetCurrency("EUR");

            Assert.Equal("EUR", Settings.Settings._Default.GetValue("Money"));
            Assert.Equal("EUR", StringHelper.GetCurrency());
            // An unknown key gives null rather than throwing.
            Assert.Null(Settings.Settings._Default.GetValue("NoSuchKey"));
        }

        [Fact]
        public void AdaptLengthCutsLongTextOnly()
        {
            // Text longer than the limit is cut to it, shorter text comes back unchanged, and null
            // passes through as null.
            Assert.Equal("abcd", StringHelper.AdaptLength("abcdef", 4));
            Assert.Equal("abc", StringHelper.AdaptLength("abc", 4));
            Assert.Null(StringHelper.AdaptLength(null, 4));
        }

        [Theory]
        [InlineData("1234")]
        [InlineData("abcd12341234")]
        [InlineData("123412341234")]
        public void RegistrationRefusesMalformedOrWrongSerialNumbers(string sn)
        {
            // The inputs are too short, twelve characters with letters, and twelve digits that are
            // not a valid key. Every one must be refused.
            Assert.False(RegistrationHelper.SetRegistrationKey(sn));
            // Refresh re-reads the registration state, so IsRegistred answers after the refused
            // attempt.
            RegistrationHelper.Refresh();
            Assert.False(RegistrationHelper.IsRegistred());
        }
    }

    public class ChangeSetTests
    {
        [Fact]
        public void EditedOriginalBecomesUpdatedAndEditedInsertStaysInserted()
        {
            // The originals carry ids and form the set's starting, unchanged contents.
            var food = new ExpenseCategoryModel { Id = 1, Name = "Food" };
            var rent = new ExpenseCategoryModel { Id = 2, Name = "Rent" };
            var set = new ChangeSet<ExpenseCategoryModel>(new[] { food, rent });
            var added = new ExpenseCategoryModel { Name = "New" };

            // Editing an original after the set was built makes it updated. Editing an added item
            // keeps it only under inserted. Count 3 is two originals plus one insert.
            food.Name = "Groceries";
            set.Add(added);
            added.Name = "Travel";

            Assert.Equal(new[] { food }, set.GetUpdated());
            Assert.Equal(new[] { added }, set.GetInserted());
            Assert.Empty(set.GetDeleted());
            Assert.Equal(3, set.Count);
            Assert.True(set.IsDirty);
        }

        [Fact]
        public void RemoveDropsAnInsertAndMarksAnOriginalDeleted()
        {
            var food = new DebtCategoryModel { Id = 1, Name = "Food" };
            var set = new ChangeSet<DebtCategoryModel>(new[] { food });
            var added = new DebtCategoryModel { Name = "New" };
            set.Add(added);

            // Removing an insert drops it without a trace, while removing an original records it
            // as deleted.
            Assert.True(set.Remove(added));
            Assert.True(set.Remove(food));
            // An edit after removal must not list the item as updated.
            food.Name = "Changed after removal";

            Assert.Equal(new[] { food }, set.GetDeleted());
            Assert.Empty(set.GetInserted());
            Assert.Empty(set.GetUpdated());
            Assert.Empty(set);
            // Remove gives false for an item the set never held, and for an original already
            // removed.
            Assert.False(set.Remove(new DebtCategoryModel()));
            Assert.False(set.Contains(food));
            Assert.False(set.Remove(food));
        }

        [Fact]
        public void ClearMarksOriginalsDeletedAndDropsInserts()
        {
            var food = new ExpenseCategoryModel { Id = 1, Name = "Food" };
            var set = new ChangeSet<ExpenseCategoryModel>(new[] { food });
            var added = new ExpenseCategoryModel { Name = "New" };
            set.Add(added);

            // Clear treats every original like a Remove and discards every insert.
            set.Clear();

            Assert.Empty(set);
            Assert.Equal(new[] { food }, set.GetDeleted());
            Assert.Empty(set.GetInserted());
        }

        [Fact]
        public void CategoryNameMustNotBeEmpty()
        {
            var category = new ExpenseCategoryModel();

            // Indexing by property name gives the validation message, or null once the name is
            // filled in.
            Assert.Equal("Category name must not be empty", category["Name"]);
            category.Name = "Food";
            Assert.Null(category["Name"]);
        }
    }

    public class RetartedActionTests
    {
        [Fact]
        public void SeveralRunsInsideTheWaitRunTheActionOnce()
        {
            var count = 0;
            // Three Runs follow each other well inside the 100 wait, and the test expects a single
            // run of the action.
            var action = new RetartedAction(() => count++, 100);

            action.Run();
            action.Run();
            action.Run();
            // The timer fires on a thread-pool thread, so it ends the frame through the dispatcher
            // captured here. Dispatcher.CurrentDispatcher on that thread would be a different one.
            var frame = new DispatcherFrame();
            var dispatcher = Dispatcher.CurrentDispatcher;
            using (new Timer(state => dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => frame.Continue = false)), null, 600, Timeout.Infinite))
            {
                // PushFrame blocks and processes this thread's dispatcher queue until the timer
                // sets Continue to false.
                Dispatcher.PushFrame(frame);
            }

            Assert.Equal(1, count);
        }
    }
}
