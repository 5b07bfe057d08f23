/*
 * Holds one reminder as an IAppointment for the day view: start time, description, id and
 * duration. Each setter raises a property change on every assignment. Validation is switched off,
 * because Error and ValidateProperty both return null.
 */
using System;
using MoneyTracker.Infrastructure;
using GalaSoft.MvvmLight.Threading;
using MoneyTracker.Data;
using DayView;

namespace MoneyTracker.Models
{
    public class ReminderModel : ModelBase, IAppointment
    {
        DateTime _startTime;
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        long _id;
        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public override string Error
        {
            // Returning null here reports the whole object as free of errors.
            get { return null; }
        }

        protected override string ValidateProperty(string propertyName)
        {
            // Returning null for every property means no field is ever flagged, whatever its
            // value.
            return null;
        }


        private int _duration;

        public int Duration
        {
            get { return _duration; }
            set
            {
                // Any int is accepted, including zero and negative values, and nothing here fixes
                // its unit.
                _duration = value;
                OnPropertyChanged("Duration");
            }
        }
    }
}
