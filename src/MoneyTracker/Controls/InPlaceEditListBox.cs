namespace MoneyTracker.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// ListBox whose item containers are <see cref="InPlaceEditListBoxItem"/>, so a double click on
    /// a selected item puts it in edit mode.
    /// </summary>
    public class InPlaceEditListBox : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new InPlaceEditListBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is InPlaceEditListBoxItem;
        }
    }
}
