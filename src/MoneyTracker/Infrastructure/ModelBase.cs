/*
 * Base for validated models: the IDataErrorInfo indexer passes each property name to the
 * subclass's ValidateProperty.
 */
using System.ComponentModel;

namespace MoneyTracker.Infrastructure
{
	public abstract class ModelBase : BindableBase, IDataErrorInfo
	{
		public abstract string Error { get; }

		public string this[string columnName]
		{
			get
			{
				return this.ValidateProperty(columnName);
			}
		}
		protected abstract string ValidateProperty(string propertyName);
	}
}
