/*
 * Turns a mouse double-click on a list view item into ListViewItemDoubleClick, a routed event that
 * bubbles up from the item, so one handler on an ancestor can react to double-clicks on any item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MoneyTracker.Controls
{
    public class ExListViewItem : ListViewItem
    {
        public static RoutedEvent ListViewItemDoubleClickEvent = EventManager.RegisterRoutedEvent(
            "ListViewItemDoubleClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ExListViewItem));

        public event RoutedEventHandler ListViewItemDoubleClick
        {
            add { AddHandler(ListViewItemDoubleClickEvent, value); }
            remove { RemoveHandler(ListViewItemDoubleClickEvent, value); }
        }

        public ExListViewItem()
        {
            MouseDoubleClick += new MouseButtonEventHandler((s, e) =>
            {
                RaiseEvent(new RoutedEventArgs(ListViewItemDoubleClickEvent));
                // The routed event is raised first, so its handlers run, and only then is the
                // mouse double-click marked handled.
                e.Handled = true;
            });
        }

        public override void OnApplyTemplate()
        {
			base.OnApplyTemplate();
        }
    }
}
