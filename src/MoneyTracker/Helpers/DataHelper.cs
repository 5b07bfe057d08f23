using System.Data.SQLite;
using System.IO;
using MoneyTracker.Data;

namespace MoneyTracker.Helpers
{
    /// <summary>
    /// Backup and restore of the database file.
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// Copies the database file to fileName, replacing a file already there.
        /// </summary>
        public static void Backup(string fileName)
        {
            File.Copy(MoneyTrackerModelContainer.GetDatabaseFile(), fileName, true);
        }

        /// <summary>
        /// Puts fileName in the database file's place. Pooled connections are closed first, so
        /// none of them holds the file.
        /// </summary>
        public static void Restore(string fileName)
        {
            SQLiteConnection.ClearAllPools();
            File.Copy(fileName, MoneyTrackerModelContainer.GetDatabaseFile(), true);
        }
    }
}
