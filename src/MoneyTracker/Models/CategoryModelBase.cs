/*
 * Category model whose Id and Name setters each raise a change notification, with validation
 * through the ModelBase indexer. Name fails with a localized message when it is null or empty,
 * every other property passes, and the object-level Error is always null.
 */
using MoneyTracker.Infrastructure;

namespace MoneyTracker.Models
{
	public class CategoryModelBase : ModelBase
	{
		#region Fields

			private long _id;
			string _name;

		#endregion

		#region Properties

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

			public string Name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
        public override string Error 
        { 
            get 
            {
                return null;
            }
        }
        protected override string ValidateProperty(string propertyName)
        {
            switch (propertyName)
            {
                case "Name":
                    // Null and empty both fail, but a name made only of spaces passes.
                    return Name == null || string.IsNullOrEmpty(Name) ? StringTable.CategoryNameMustBeNonEmpty : null;
            }
            return null;
        }
        #endregion
    }
}
