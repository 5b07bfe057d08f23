/*
 * Turns a cell of a day grid into a selection with a start time and a length in minutes: the
 * column is a day offset from the view's first day, and the row is a quarter-hour slot counted
 * from the view's starting hour.
 */
namespace DayView
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class AppointmentSelection : DependencyObject, IAppointment
    {
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(int), typeof(AppointmentSelection), new UIPropertyMetadata(0));

        public int Duration
        {
            get { return (int)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// The default DateTime.Now is evaluated once, when the property is registered, not each
        /// time an instance is created.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register("StartTime", typeof(DateTime), typeof(AppointmentSelection), new UIPropertyMetadata(DateTime.Now));

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        internal static AppointmentSelection GetFromIndexes(int columnIndex, int rowIndex, DayView dayView)
        {
            return GetFromIndexes(columnIndex, rowIndex, 1, dayView);
        }

        internal static AppointmentSelection GetFromIndexes(int columnIndex, int rowIndex, int nbrows, DayView dayView)
        {
            AppointmentSelection apt = new AppointmentSelection();
            // Each row is a quarter hour, so three rows give 45 minutes.
            apt.Duration = nbrows * 15;

            DateTime day = dayView.FirstDay.AddDays(columnIndex);
            // There are four rows per hour, so with HourBegin 8, row 5 gives hour 9 and minute 15;
            // an hour past 23 makes the DateTime constructor throw.
            int hour = dayView.HourBegin + rowIndex / 4;
            int minute = (rowIndex % 4) * 15;
            apt.StartTime = new DateTime(day.Year, day.Month, day.Day, hour, minute, 0);

            return apt;
        }
    }
}
