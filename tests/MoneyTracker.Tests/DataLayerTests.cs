/*
 * Checks three data-layer rules: the status a debt reports from its Closed flag and PayBefore
 * date, the date-range filters each entry type gives for reports, and backup and restore of the
 * database file. The filter test makes one entry a day, runs it through a type's from and to
 * expressions, and compares the dates that survive. The restore test points the DataDirectory
 * app-domain value at a temporary folder and puts the old value back afterwards, so DataHelper
 * works on a throwaway file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using MoneyTracker.Data;
using MoneyTracker.Helpers;
using Xunit;

namespace MoneyTracker.Tests
{
    public class DataLayerTests
    {
        [Fact]
        public void DebtStatusIsClosedThenExpiredFromItsPayBeforeDayThenActive()
        {
            // Closed wins even though PayBefore is already past.
            Assert.Equal(DebtStatus.Closed, new Debt { Closed = true, PayBefore = DateTime.Today.AddDays(-1) }.GetStatus());
            // A PayBefore of today already counts as expired, so only a later day leaves the debt
            // active.
            Assert.Equal(DebtStatus.Expired, new Debt { Closed = false, PayBefore = DateTime.Today }.GetStatus());
            Assert.Equal(DebtStatus.Active, new Debt { Closed = false, PayBefore = DateTime.Today.AddDays(1) }.GetStatus());
        }

        /// <summary>
        /// Each date is at 15:00. A to-bound of that day's midnight keeps the entry only if the
        /// filter covers the whole day.
        /// </summary>
        static readonly DateTime[] Dates = { new DateTime(2020, 1, 1, 15, 0, 0), new DateTime(2020, 1, 2, 15, 0, 0), new DateTime(2020, 1, 3, 15, 0, 0) };

        /// <summary>
        /// The dates of the entries, one a day, that the report's two filters keep.
        /// </summary>
        static DateTime[] Keep<T>(Func<DateTime, T> entry, Func<DateTime?, Expression<Func<T, bool>>> from,
            Func<DateTime?, Expression<Func<T, bool>>> to, DateTime? fromDate, DateTime? toDate) where T : IData
        {
            // AsQueryable runs the filter expression trees in memory through LINQ to Objects, so
            // no database is needed. The from filter is applied before the to filter.
            return Dates.Select(entry).AsQueryable().Where(from(fromDate)).Where(to(toDate)).Select(e => e.Date).ToArray();
        }

        [Fact]
        public void ReportDateFiltersIncludeTheWholeDaysOfTheirBoundsAndNullLeavesThatSideOpen()
        {
            // A date picker gives midnight; the entries were made later that day.
            DateTime day = Dates[1].Date;
            // With both bounds on the middle day, each of the four entry types keeps just the 2
            // January entry.
            DateTime[] onlyDay = { Dates[1] };
            Assert.Equal(onlyDay, Keep(d => new Expense { Date = d }, Expense.GetFromFilter, Expense.GetToFilter, day, day));
            Assert.Equal(onlyDay, Keep(d => new Income { Date = d }, Income.GetFromFilter, Income.GetToFilter, day, day));
            Assert.Equal(onlyDay, Keep(d => new Debt { Date = d }, Debt.GetFromFilter, Debt.GetToFilter, day, day));
            Assert.Equal(onlyDay, Keep(d => new Due { Date = d }, Due.GetFromFilter, Due.GetToFilter, day, day));

            // A null to-bound keeps 2 and 3 January. A null from-bound keeps 1 and 2 January. Both
            // null keep all three.
            Assert.Equal(Dates.Skip(1), Keep(d => new Expense { Date = d }, Expense.GetFromFilter, Expense.GetToFilter, day, null));
            Assert.Equal(Dates.Take(2), Keep(d => new Income { Date = d }, Income.GetFromFilter, Income.GetToFilter, null, day));
            Assert.Equal(Dates, Keep(d => new Debt { Date = d }, Debt.GetFromFilter, Debt.GetToFilter, null, null));
            Assert.Equal(Dates.Take(2), Keep(d => new Due { Date = d }, Due.GetFromFilter, Due.GetToFilter, null, day));
        }

        [Fact]
        public void RestoreBringsBackTheBackedUpDatabaseAndThrowsForAMissingFile()
        {
            // A random folder name keeps runs from sharing or clobbering each other's files.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // DataDirectory is process-wide state, so its earlier value is saved here and set back
            // in the finally block.
            object dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory");
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            try
            {
                // The database is plain text here, because the test only checks that its contents
                // are copied back.
                string database = Path.Combine(folder, "MoneyTracker.db");
                string backup = Path.Combine(folder, "backup.Back");
                File.WriteAllText(database, "earlier");

                // The backup is taken while the file reads "earlier". The later overwrite then
                // shows whether Restore really replaces it.
                DataHelper.Backup(backup);
                File.WriteAllText(database, "later");
                DataHelper.Restore(backup);

                Assert.Equal("earlier", File.ReadAllText(database));
                // ThrowsAny also accepts IOException subtypes, such as a file-not-found error. The
                // next assert shows that the failed restore leaves the database untouched.
                Assert.ThrowsAny<IOException>(() => DataHelper.Restore(Path.Combine(folder, "missing.Back")));
                Assert.Equal("earlier", File.ReadAllText(database));
            }
            finally
            {
                AppDomain.CurrentDomain.SetData("DataDirectory", dataDirectory);
                // The recursive delete removes the database and its backup together.
                Directory.Delete(folder, true);
            }
        }
    }
}
