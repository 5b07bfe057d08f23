/*
 * Binding converter that shows a Debt's status by calling its GetStatus method; any value that is
 * not a Debt, including null, converts to null, and converting back throws.
 */
namespace MoneyTracker.Converters
{
    using global::MoneyTracker.Data;
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class DebtToStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Debt debt = value as Debt;
            if (debt == null)
            {
                return null;
            }

            return debt.GetStatus();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
