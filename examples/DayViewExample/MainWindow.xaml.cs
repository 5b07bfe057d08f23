using System;
using System.Collections.Generic;
using System.Windows;
using DayView;

namespace DayViewExample
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            DateTime today = DateTime.Today;
            dayView.FirstDay = today;
            // The first two overlap, so they share the first day's column side by side.
            dayView.ItemsSource = new List<Appointment>
            {
                new Appointment { StartTime = today.AddHours(9), Duration = 60 },
                new Appointment { StartTime = today.AddHours(9.5), Duration = 90 },
                new Appointment { StartTime = today.AddDays(1).AddHours(12), Duration = 45 },
                new Appointment { StartTime = today.AddDays(2).AddHours(15), Duration = 120 },
            };
        }
    }

    /// <summary>
    /// Duration is in minutes, as DayView lays it out.
    /// </summary>
    public class Appointment : IAppointment
    {
        public DateTime StartTime { get; set; }
        public int Duration { get; set; }
    }
}
