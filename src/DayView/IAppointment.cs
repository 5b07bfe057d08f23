/*
 * An appointment's start time and duration, both settable.
 */
namespace DayView {
    using System;

    public interface IAppointment {
        DateTime StartTime { get; set; }
        int Duration { get; set; }
    }
}
