/*
 * Picks the DayView items that fall inside the shown days and hours and gives each one a
 * horizontal slot among the appointments it overlaps. Load filters the items with IsVisible and
 * feeds each remaining appointment to AppointmentsGroups to build overlap groups.
 * GenerateVisibleItems then walks the appointments in Items order, recording each one's item
 * index, the largest count among its groups, and a slot index drawn from that group. Each chosen
 * slot is recorded in every group of that appointment so later appointments avoid it. The list is
 * cleared and rebuilt on every Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DayView
{
    internal class VisibleItemCollection : List<VisibleItem>
    {
        public void Load(DayView dayView)
        {
            Clear();
            List<IAppointment> appointments = dayView.Items.Cast<IAppointment>().Where(itm => IsVisible(itm, dayView)).ToList();
            AppointmentsGroups groups = new AppointmentsGroups();
            foreach (IAppointment ap in appointments)
            {
                groups.PlaceAppointment(ap);
            }

            List<VisibleItem> visible_items = GenerateVisibleItems(appointments, groups, dayView);
            foreach (VisibleItem item in visible_items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Appointments are handled in list order, so earlier ones claim their slot first.
        /// </summary>
        private List<VisibleItem> GenerateVisibleItems(List<IAppointment> lstAppointments, AppointmentsGroups appointments_groups, DayView dayView)
        {
            List<VisibleItem> visible_items = new List<VisibleItem>();
            
            foreach (IAppointment ap in lstAppointments)
            {
                VisibleItem item = new VisibleItem();
                List<AppointmentsGroup> groups = appointments_groups.GetGroupsForAppointment(ap);
                item.ItemIndex = dayView.Items.IndexOf(ap);
                // get group with maximum group count
                AppointmentsGroup group = groups[0];
                int count = group.Count;

                foreach (AppointmentsGroup grp in groups)
                {
                    if (grp.Count > count)
                    {
                        count = grp.Count;
                        group = grp;
                    }
                }
                // With groups of 2 and 3, the count is 3, so slot widths fit the most crowded
                // overlap.
                item.GroupCount = count;
                item.GroupIndex = group.GetNextIndex();
                // add new index to index avoid list
                foreach (AppointmentsGroup grp in groups)
                {
                    grp.IndexesAvoidList.Add(item.GroupIndex);
                }
                visible_items.Add(item);
            }

            return visible_items;
        }

        /// <summary>
        /// An appointment is visible when its start date lies from FirstDay through FirstDay +
        /// NBDays - 1, it starts at or after HourBegin, and it ends on the same date no later than
        /// HourEnd:00.
        /// </summary>
        private static bool IsVisible(IAppointment ap, DayView dayView)
        {
            if (ap.StartTime.Date < dayView.FirstDay.Date)
            {
                return false;
            }

            if (ap.StartTime.Date > dayView.FirstDay.Date.AddDays(dayView.NBDays - 1))
            {
                return false;
            }

            if (ap.StartTime.Hour < dayView.HourBegin)
            {
                return false;
            }

            // An end past midnight is on a later date, where its small hour must not pass.
            if (ap.StartTime.AddMinutes(ap.Duration).Date > ap.StartTime.Date || ap.StartTime.AddMinutes(ap.Duration).Hour > dayView.HourEnd)
            {
                return false;
            }

            // With HourEnd 18, an end at 18:00 is kept and an end at 18:15 is rejected.
            if( ap.StartTime.AddMinutes(ap.Duration).Hour == dayView.HourEnd)
            {
                if (ap.StartTime.AddMinutes(ap.Duration).Minute > 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
