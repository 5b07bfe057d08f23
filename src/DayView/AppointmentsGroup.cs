using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace DayView
{
    /// <summary>
    /// A group of appointment whose times intersects 
    /// </summary>
    class AppointmentsGroup:Collection<IAppointment>
    {
        /// <summary>
        /// This index is never reset, so successive calls keep counting upward across the group's
        /// lifetime.
        /// </summary>
        int generateindex = -1;
        /// <summary>
        /// List of indice that should be avoided if posssible
        /// </summary>
        public List<int> IndexesAvoidList = new List<int>();

        /// <summary>
        /// This is the intersection of all members' intervals and narrows with each insert, so
        /// every member shares at least this common time.
        /// </summary>
        DateTime keyRangeFrom, keyRangeTo;
        /// <summary>
        /// Override the InsertItem method to upgrade the key range in the group whenever a new element is inserted
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
       protected override void InsertItem(int index, IAppointment item)
        {
            // An item that does not overlap is dropped without an error, so Add can leave Count
            // unchanged.
            if (Count > 0 && !CanGetInGroup(item))
                return;
            if (Count == 0)
            {
                keyRangeFrom = item.StartTime;
                keyRangeTo = item.StartTime.AddMinutes(item.Duration);

            }
            if (item.StartTime > keyRangeFrom)
                keyRangeFrom = item.StartTime;
            if (item.StartTime.AddMinutes(item.Duration) < keyRangeTo)
                keyRangeTo = item.StartTime.AddMinutes(item.Duration);
           base.InsertItem(index, item);

            
        }

        /// <summary>
        /// Test if an Appoinmnet intersects this range
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public bool CanGetInGroup(IAppointment app)
        {
            // Intervals are half-open: with a range of 9:00–10:00, an appointment starting at
            // 10:00 does not overlap.
            if (app.StartTime >= keyRangeTo)
                return false;
            if (app.StartTime.AddMinutes(app.Duration) <= keyRangeFrom)
                return false;
            return true;
        }

        /// <summary>
        /// Generate the next indice and test if it is on the avoid list
        /// </summary>
        /// <returns></returns>
        public int GetNextIndex()
        {
            generateindex++;
            // Avoided indexes are skipped only below Count - 1, so the last index can be returned
            // even if it is on the avoid list.
            if (IndexesAvoidList.Contains(generateindex) && generateindex < this.Count - 1)
                return GetNextIndex();
            return generateindex;
        }

    }
}
