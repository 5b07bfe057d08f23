/*
 * Keeps the user's date format and currency symbol in the application settings, with a static
 * cache for each. Only the first read, or a read while the cache is empty, goes to the settings.
 * When a value is missing, a default is saved and then read back through the cache.
 */
using System.Data.SqlClient;
using System.Threading;
using System.Globalization;
using MoneyTracker.Settings;

namespace MoneyTracker.Helpers
{
    /// <summary>
    /// 字符串操作工具集合
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// 根据指定的长度获取截断长度后的字符串
        /// </summary>
        /// <param name="original">字符串</param>
        /// <param name="length">长度</param>
        /// <returns>适合的字符串</returns>
        public static string AdaptLength(string original, int length)
        {
            // Longer text is cut to length characters: "abcdef" with length 4 gives "abcd".
            if (original != null && original.Length > length)
                return original.Substring(0, length);
            // Null, and strings within the limit, come back unchanged.
            return original;
        }

        private static string _cacheDateFormat = null;

        /// <summary>
        /// 从设置中获取日期格式的字符串
        /// </summary>
        public static string GetDateFormat()
        {
            if (string.IsNullOrEmpty(_cacheDateFormat)) 
                _cacheDateFormat = Settings.Settings._Default.GetValue("DateFormat") as string;

            // A missing setting stores MM/dd/yyyy; the second call then finds it in the cache and
            // returns it.
            if (string.IsNullOrEmpty(_cacheDateFormat))
            {
                SetDateFormat("MM/dd/yyyy");
                return GetDateFormat();
            }
            else
                return _cacheDateFormat;
        }

        /// <summary>
        /// 从设置中保存日期格式的字符串
        /// </summary>
        public static void SetDateFormat(string df)
        {
            Settings.Settings._Default.SaveValue("DateFormat", df, false);
            _cacheDateFormat = df;
            // Copies the current culture with the new short date pattern and installs it only on
            // the calling thread, so other threads keep their own format.
            var culture = CultureInfo.CreateSpecificCulture(CultureInfo.CurrentCulture.Name);
            culture.DateTimeFormat.ShortDatePattern = df;
            Thread.CurrentThread.CurrentCulture = culture;
        }

        private static string _cacheCurrency = null;

        /// <summary>
        /// 从设置中获取货币的字符串
        /// </summary>
        public static string GetCurrency()
        {
            if (string.IsNullOrEmpty(_cacheCurrency))
                _cacheCurrency = Settings.Settings._Default.GetValue("Money") as string;
            if (string.IsNullOrEmpty(_cacheCurrency))
            {
                // As with the date format, a missing symbol is saved as $ and returned through the
                // cache.
                SetCurrency("$");
                return GetCurrency();
            }
            return _cacheCurrency;
        }

        /// <summary>
        /// 从设置中保存货币的字符串
        /// </summary>
        public static void SetCurrency(string curr)
        {
            _cacheCurrency = curr;
            Settings.Settings._Default.SaveValue("Money", curr, false);
        }

    }
}
