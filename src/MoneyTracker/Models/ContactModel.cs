/*
 * An editable contact that the contacts panel binds to. Each property setter stores the value and
 * then raises a change notification through OnPropertyChanged with the property's name. Both
 * validation members return null, so any value is accepted.
 */
using System;
using MoneyTracker.Infrastructure;

namespace MoneyTracker.Models
{
    /// <summary>
    /// Copy of a Contact edited in the contacts edit panel; the view model copies it back on save.
    /// </summary>
    public class ContactModel : ModelBase
    {
        #region Fields

        /// <summary>
        /// Id holds the key of the contact this copy was made from, so the save can find the row to
        /// update.
        /// </summary>
        private long _id;
        private string _firstName;
        private string _lastName;
        private string _phoneNumber;
        private string _address;
        private string _email;
        private string _city;
        private string _country;
        private string _zip;
        /// <summary>
        /// Until Date is assigned, this holds DateTime's default value.
        /// </summary>
        private DateTime _date;

        #endregion

        #region Properties

        public long Id
        {
            get { return _id; }
            set
            {
                // There is no equality check, so assigning the same value still raises a
                // notification. The other setters behave the same way.
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                _phoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }

        public string Country
        {
            get { return _country; }
            set
            {
                _country = value;
                OnPropertyChanged("Country");
            }
        }

        public string Zip
        {
            get { return _zip; }
            set
            {
                _zip = value;
                OnPropertyChanged("Zip");
            }
        }

        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// Always null: no rule is checked.
        /// </summary>
        public override string Error
        {
            // Returning null reports no object-level error, whatever the fields hold.
            get { return null; }
        }

        protected override string ValidateProperty(string propertyName)
        {
            // Every property name, including unknown ones, gets null, so no field is ever flagged.
            return null;
        }

        #endregion
    }
}
