using System.Windows;
using System.Windows.Controls;

namespace DayView
{
    /// <summary>
    /// The container of one appointment in a DayView. The appointment is its content and is shown
    /// through the DayView's ItemTemplate; its default style is in Themes/Generic.xaml.
    /// </summary>
    public class DayViewItem : ContentControl
    {
        static DayViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DayViewItem), new FrameworkPropertyMetadata(typeof(DayViewItem)));
        }

        #region private fields
        /// <summary>
        /// Set by DayViewPanel on each measure: the column among overlapping appointments, how
        /// many columns they share, and the place among the visible items when realized.
        /// </summary>
        internal int _groupIndex;
        internal int _groupCount;
        internal int _generatorIndex;
        #endregion
    }
}
