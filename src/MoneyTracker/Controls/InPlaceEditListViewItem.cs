/*
 * A double-click list item with an InEditMode flag held in a dependency property that defaults to
 * false, so bindings and triggers can use it. The constructor's Unselected handler clears the
 * flag, so an item leaves edit mode whenever it loses selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace MoneyTracker.Controls
{
    public class InPlaceEditListViewItem : ExListViewItem
    {
        public InPlaceEditListViewItem()
            : base()
        {
            Unselected += new RoutedEventHandler((s, e) =>
            {
                InEditMode = false;
            });
        }
        public bool InEditMode
        {
            get
            {
                return (bool) GetValue(InEditModeProperty);
            }
            set
            {
                SetValue(InEditModeProperty, value);
            }
        }
        public static readonly DependencyProperty InEditModeProperty =
            DependencyProperty.Register("InEditMode", typeof(bool), typeof(InPlaceEditListViewItem), new UIPropertyMetadata(false));

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }
    }
}
