/*
 * Formats a DateTime as a display string using the pattern from StringHelper.GetDateFormat, and
 * only works one way.
 */
using System;
using System.Windows.Data;
using MoneyTracker.Helpers;

namespace MoneyTracker.Converters
{
    public class DateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null passes through unchanged, and a value that is not a DateTime throws on the cast
            // below.
            if (value == null)
            {
                return value;
            }
            DateTime date = (DateTime)value;
            string stringFormatting = StringHelper.GetDateFormat();
            return date.ToString(stringFormatting);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
