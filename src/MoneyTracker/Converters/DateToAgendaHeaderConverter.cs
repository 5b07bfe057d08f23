/*
 * Formats a date as a column header whose detail grows with the available width, from the day
 * number alone up to weekday, day, month name and year. It works as a single-value converter with
 * the width as its parameter. It also works as a multi-value converter whose second value supplies
 * the width, so a bound header re-formats as the column resizes. Both ConvertBack methods throw,
 * so bindings must be one-way.
 */
using System;
using System.Windows.Data;
using MoneyTracker.Helpers;

namespace MoneyTracker.Converters
{
    public class DateToAgendaHeaderConverter : IMultiValueConverter, IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The value must be a boxed DateTime, and the parameter, when present, a boxed double,
        /// because both are unboxed by direct casts. A null parameter falls back to 200, which
        /// selects the long form.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime date = (DateTime)value;
            string dateFormat = StringHelper.GetDateFormat();
            double width = 200;
            if (parameter != null)
                width = (double)parameter;
            // The thresholds run in order: under 60 gives the two-digit day, under 81 the app's
            // date format without its year, under 170 the full date format, and anything wider the
            // spelled-out form.
            if (width < 60)
                return date.ToString("dd");
            else if (width < 81)
            {
                // Example: if GetDateFormat returned dd/MM/yyyy, this yields dd/MM; a format with
                // no /yyyy segment is used unchanged.
                string defaultdateformat = dateFormat.Replace("/yyyy", string.Empty);
                return date.ToString(defaultdateformat);
            }
            else if (width < 170)
                return date.ToString(dateFormat);

            // Weekday and month names come from StringTable rather than from the culture argument,
            // so they follow the app's own strings.
            string weekday = StringTable.Sunday;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Friday:
                    weekday = StringTable.Friday;
                    break;
                case DayOfWeek.Monday:
                    weekday = StringTable.Monday;
                    break;
                case DayOfWeek.Saturday:
                    weekday = StringTable.Saturday;
                    break;
                case DayOfWeek.Sunday:
                    weekday = StringTable.Sunday;
                    break;
                case DayOfWeek.Thursday:
                    weekday = StringTable.Thursday;
                    break;
                case DayOfWeek.Tuesday:
                    weekday = StringTable.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    weekday = StringTable.Wednesday;
                    break;
                default:
                    weekday = StringTable.Sunday;
                    break;
            }

            string month = StringTable.January;
            switch(date.Month)
            {
                case 1:
                    month = StringTable.January;
                    break;
                case 2:
                    month = StringTable.February;
                    break;
                case 3:
                    month = StringTable.March;
                    break;
                case 4:
                    month = StringTable.April;
                    break;
                case 5:
                    month = StringTable.May;
                    break;
                case 6:
                    month = StringTable.June;
                    break;
                case 7:
                    month = StringTable.July;
                    break;
                case 8:
                    month = StringTable.August;
                    break;
                case 9:
                    month = StringTable.September;
                    break;
                case 10:
                    month = StringTable.October;
                    break;
                case 11:
                    month = StringTable.November;
                    break;
                case 12:
                    month = StringTable.December;
                    break;
                default:
                    month = StringTable.January;
                    break;
            }

            // Produces the weekday, the unpadded day number, the month name and the year,
            // separated by single spaces.
            return string.Format("{0} {1} {2} {3}", weekday, date.Day, month, date.Year);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] is the date and values[1] the width, so at least two values are required.
            return Convert(values[0], targetType, values[1], culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
