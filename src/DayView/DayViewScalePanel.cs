/*
 * Rebuilds the parent day view's hour scale: one grid row per hour, each holding a new copy of the
 * scale item template bound to that hour.
 */
using System.Windows.Controls;

namespace DayView
{
    public class DayViewScalePanel: Grid
	{
		internal DayView _parent;
		public void UpdateScale()
		{
            if (_parent == null || _parent.ScaleItemTemplate == null)
                return;

            this.Children.Clear();
            Grid grid = new Grid();

            // HourBegin 8 and HourEnd 18 give ten rows bound to hours 8 through 17; HourEnd itself
            // gets no row.
            for (int i = 0; i < (_parent.HourEnd - _parent.HourBegin); i++)
            {
                grid.RowDefinitions.Add(new RowDefinition());

                System.Windows.UIElement item = _parent.ScaleItemTemplate.LoadContent() as System.Windows.UIElement;
                if (item != null)
                {
                    item.SetValue(Grid.RowProperty, i);
                    item.SetValue(Grid.DataContextProperty, i + _parent.HourBegin);
                }
                grid.Children.Add(item);
            }
            this.Children.Add(grid);
		}
	}
}
