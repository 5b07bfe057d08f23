using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DayView;
using Xunit;

namespace MoneyTracker.Tests
{
    /// <summary>
    /// The grouping of overlapping appointments that DayViewPanel's columns are laid out from.
    /// AppointmentsGroups and AppointmentsGroup are internal and reached through reflection: Mono
    /// cannot grant the test assembly friend access, since that reads DayView's ThemeInfo
    /// attribute, a WPF type it does not have.
    /// </summary>
    public class AppointmentsGroupsTests
    {
        class Appointment : IAppointment
        {
            public DateTime StartTime { get; set; }
            public int Duration { get; set; }
        }

        static Appointment At(int hour, int minute, int duration)
        {
            return new Appointment { StartTime = new DateTime(2024, 3, 4, hour, minute, 0), Duration = duration };
        }

        static object New(string typeName)
        {
            return Activator.CreateInstance(typeof(IAppointment).Assembly.GetType("DayView." + typeName), true);
        }

        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method).Invoke(target, args);
        }

        /// <summary>
        /// Places the appointments in order and gives back each group's appointments.
        /// </summary>
        static List<IEnumerable<IAppointment>> Place(params IAppointment[] appointments)
        {
            object groups = New("AppointmentsGroups");
            foreach (IAppointment ap in appointments)
                Call(groups, "PlaceAppointment", ap);
            return ((IEnumerable)groups).Cast<IEnumerable<IAppointment>>().ToList();
        }

        [Fact]
        public void OverlappingAppointmentsShareAGroupAndSeparateOnesDoNot()
        {
            Appointment a = At(9, 0, 60), b = At(9, 30, 60), c = At(14, 0, 30);

            var groups = Place(a, b, c);

            Assert.Equal(2, groups.Count);
            Assert.Equal(new IAppointment[] { a, b }, groups[0]);
            Assert.Equal(new IAppointment[] { c }, groups[1]);
        }

        [Fact]
        public void AnAppointmentEndingWhenAnotherStartsDoesNotOverlapIt()
        {
            Appointment a = At(9, 0, 60), b = At(10, 0, 60);

            var groups = Place(a, b);

            Assert.Equal(2, groups.Count);
            Assert.False((bool)Call(groups[0], "CanGetInGroup", b));
            Assert.False((bool)Call(groups[1], "CanGetInGroup", a));
        }

        [Fact]
        public void AnAppointmentOverlappingTwoGroupsJoinsBoth()
        {
            Appointment a = At(9, 0, 60), b = At(10, 0, 60), c = At(9, 30, 60);

            var groups = Place(a, b, c);

            Assert.Equal(new IAppointment[] { a, c }, groups[0]);
            Assert.Equal(new IAppointment[] { b, c }, groups[1]);
        }

        [Fact]
        public void ANewGroupTakesAnAppointmentOfSeveralGroupsOnce()
        {
            // a is in the groups of b and c; d overlaps a alone, so its new group is d and a.
            Appointment a = At(9, 0, 180), b = At(9, 0, 60), c = At(11, 0, 60), d = At(10, 0, 60);

            var groups = Place(a, b, c, d);

            Assert.Equal(new IAppointment[] { d, a }, groups.Single(g => g.Contains(d)));
        }

        [Fact]
        public void GetNextIndexSkipsAnAvoidedIndex()
        {
            object group = New("AppointmentsGroup");
            for (int i = 0; i < 3; i++)
                ((IList<IAppointment>)group).Add(At(9, 0, 60));
            ((List<int>)group.GetType().GetField("IndexesAvoidList").GetValue(group)).Add(0);

            Assert.Equal(1, Call(group, "GetNextIndex"));
            Assert.Equal(2, Call(group, "GetNextIndex"));
        }
    }
}
