/*
 * Sorts appointments into groups, where one appointment may belong to several groups at once; each
 * group decides membership through its CanGetInGroup.
 */
namespace DayView {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class AppointmentsGroups : List<AppointmentsGroup> {
        public void PlaceAppointment(IAppointment app) {
            bool isPlaced=false;
            foreach (AppointmentsGroup group in this) {
                if (group.CanGetInGroup(app)) {
                    group.Add(app);
                    isPlaced=true;
                }
            }

            // When no group accepts it, the new group is seeded with this appointment and then
            // pulls in every appointment already grouped that it accepts, skipping ones already
            // added.
            if (!isPlaced) {
                AppointmentsGroup newGroup=new AppointmentsGroup();
                newGroup.Add(app);

                foreach (AppointmentsGroup group in this)
                    foreach (IAppointment ap in group)
                        if (newGroup.CanGetInGroup(ap) && !newGroup.Contains(ap))
                            newGroup.Add(ap);

                this.Add(newGroup);
            }
        }

        public List<AppointmentsGroup> GetGroupsForAppointment(IAppointment app) {
            return this.Where(gr => gr.Contains(app)).ToList();
        }
    }
}
