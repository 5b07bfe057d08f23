namespace MoneyTracker.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Represents Item, that allows edit on double click
    /// </summary>
    public class InPlaceEditListBoxItem : ListBoxItem
    {
        /// <summary>
        /// Identifies the <see cref="InEditMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InEditModeProperty =
            DependencyProperty.Register("InEditMode", typeof(bool), typeof(InPlaceEditListBoxItem), new UIPropertyMetadata(false));

        /// <summary>
        /// Initializes a new instance of the <see cref="InPlaceEditListBoxItem"/> class.
        /// </summary>
        public InPlaceEditListBoxItem()
        {
            // Losing selection always clears edit mode, however the item was deselected, so an
            // item never keeps editing after it is unselected.
            Unselected += (s, e) => this.InEditMode = false;

            MouseDoubleClick += (s, e) =>
            {
                // Edit mode starts only on a selected item, so the Unselected handler is always
                // able to end it later; a double click while already editing changes nothing.
                if (!this.InEditMode && this.IsSelected)
                {
                    this.InEditMode = true;
                }
            };
        }

        /// <summary>
        /// Called when the effective value of any dependency property on this element changes.
        /// </summary>
        /// <param name="e">Information about the change event.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a value indicating whether in edit mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if in edit mode; otherwise, <c>false</c>.
        /// </value>
        public bool InEditMode
        {
            // The cast holds because the property is registered as a bool with a default of false;
            // being a dependency property lets styles, triggers and bindings follow the edit
            // state.
            get { return (bool)GetValue(InEditModeProperty); }
            set { SetValue(InEditModeProperty, value); }
        }

        /// <summary>
        /// Handles the Unselected event of the listbox item control.
        /// </summary>
        /// <param name="s">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ListBoxItem_Unselected(object s, RoutedEventArgs e)
        {
            this.InEditMode = false;
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the listbox item control.
        /// </summary>
        /// <param name="s">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void ListBoxItem_MouseDoubleClick(object s, MouseButtonEventArgs e)
        {
            if (!this.InEditMode && this.IsSelected)
            {
                this.InEditMode = true;
            }
        }
    }
}
