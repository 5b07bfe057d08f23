/*
 * Lays out appointment containers on a grid of day columns and quarter-hour rows belonging to the
 * owning DayView. Measuring asks VisibleItemCollection which appointments are visible and which
 * side-by-side slot each takes. It then realizes a DayViewItem per visible appointment through the
 * item container generator and stores the slot index and count on it. Arranging turns each
 * container's appointment date, start time, duration and slot into a rectangle. The GetCell
 * helpers map horizontal positions back to a day column index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace DayView
{
    public class DayViewPanel : VirtualizingPanel
    {
        #region private fields
        /// <summary>
        /// Owning DayView, looked up once by GetDayView and reused afterwards.
        /// </summary>
        private DayView _dayview = null;
        #endregion

        protected override void OnRender( DrawingContext dc )
        {
            base.OnRender( dc );
	    }

        /// <summary>
        /// A null lookup result is not cached, so a later call tries the lookup again.
        /// </summary>
        public DayView GetDayView()
        {
	        if ( _dayview == null)
	        {
		        _dayview = System.Windows.Controls.ItemsControl.GetItemsOwner( this) as DayView;
	        }
	        return _dayview;
        }
        
        /// <summary>
        /// Containers are realized here rather than in ArrangeOverride, so they exist and carry
        /// their slot data before arranging starts.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            var dayview = GetDayView();
            if ( dayview == null )
            {
                return base.MeasureOverride( constraint );
            }

            var children = this.InternalChildren;
            GenerateChilds( dayview );
            
            double height = 0;
            if ( dayview != null )
            {
                // One cell per quarter hour: HourBegin 8, HourEnd 18 and CellHeight 20 give 10 * 4
                // * 20 = 800 pixels of height.
                height = ( dayview.HourEnd - dayview.HourBegin ) * dayview.CellHeight * 4;
            }

            return new Size( constraint.Width, height );
        }
                
        protected override Size ArrangeOverride(Size finalSize)
        {
            var dayview = System.Windows.Controls.ItemsControl.GetItemsOwner( this ) as DayView;
            if ( dayview == null )
            {
                return base.ArrangeOverride(finalSize);
            }

            for (int i = 0; i < this.Children.Count; i++)
            {
                DayViewItem child = (DayViewItem)this.Children[i];
                // Containers with no data item are left out of this arrange pass.
                if( child.DataContext != null )
                {
                    ArrangeChild( child, finalSize );
                }
            }

            return finalSize;
        }

        private void ArrangeChild( DayViewItem child, Size finalSize )
        {
            var dayview = GetDayView();

            // Every day column gets an equal share of the final width.
            var width = finalSize.Width / dayview.NBDays;
            if (width < 0)
            {
                width = 0;
            }

            var appointment = child.DataContext as IAppointment; 
            if( appointment == null )
                return;

            Rect rc = new Rect();
            // Column offset is the number of days after FirstDay: a column width of 100 and a
            // start two days after FirstDay give X = 200.
            rc.X = width * ( appointment.StartTime.Date - dayview.FirstDay.Date ).Days;
            // Duration is in minutes, one cell per 15: CellHeight 20 and 45 minutes give a height
            // of 60.
            rc.Height = dayview.CellHeight * appointment.Duration / 15;

            // Wide columns keep a 10-pixel strip free on the right, and the rest is split among
            // the overlapping appointments: width 100 with 3 in the group gives 30 each.
            if (width > 10)
            {
                rc.Width = (width - 10) / child._groupCount;
            }
            else
            {
                rc.Width = width / child._groupCount;
            }

            // Slot 2 of that group moves right by 2 * 30 = 60.
            rc.X += rc.Width * child._groupIndex;

            // Minute / 15 rounds down to the quarter start: a start at 9:40 with HourBegin 8 and
            // CellHeight 20 gives (1 * 4 + 2) * 20 = 120.
            rc.Y = dayview.CellHeight * ( ( appointment.StartTime.Hour - dayview.HourBegin) * 4 + appointment.StartTime.Minute / 15 );

            child.Arrange( rc );
        }

        /// <summary>
        /// Reused across passes and refilled by each GenerateChilds call.
        /// </summary>
        VisibleItemCollection _visibleItems = new VisibleItemCollection();
        private void GenerateChilds( DayView dayview )
        {
            _visibleItems.Load( dayview );
            
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            for (int i = 0; i < _visibleItems.Count; i++)
            {
                VisibleItem item_struct = _visibleItems[i];
         
                // StartAt with allowStartAtRealizedItem set to true lets GenerateNext hand back a
                // container that is already realized, with newlyRealized false.
                GeneratorPosition childGeneratorPos = generator.GeneratorPositionFromIndex( item_struct.ItemIndex );
                using (generator.StartAt( childGeneratorPos, GeneratorDirection.Forward, true ))
                {
                    bool newlyRealized;
                    DayViewItem child = ( DayViewItem )generator.GenerateNext( out newlyRealized );

                    // Only new containers are added to the children and prepared, so a reused
                    // container is not added twice.
                    if ( newlyRealized )
                    {
                        this.AddInternalChild(child);
                        generator.PrepareItemContainer( child );

                        child._generatorIndex = i;
                        item_struct.ChildIndex = this.InternalChildren.IndexOf( child );
                    }

                    // Slot data is rewritten on every pass because the overlaps change when
                    // appointments change.
                    child._groupIndex = item_struct.GroupIndex;
                    child._groupCount = item_struct.GroupCount;
                    
                    child.Measure(new Size());
                }
            }
        }
        
 
        /// <summary>
        /// A line is drawn at every quarter hour: each fourth one, on the hour, uses LinesBrush at
        /// full weight and the rest are 0.2-thick light lines. The nbDays + 1 vertical lines
        /// include both outer edges.
        /// </summary>
        private void DrawGrid(DrawingContext dc)
        {
            var dayview = System.Windows.Controls.ItemsControl.GetItemsOwner(this) as DayView;
            if (dayview == null)
            {
                return;
            }

            var CellHeight = dayview.CellHeight;
            var hourBegin = dayview.HourBegin;
            var hourEnd = dayview.HourEnd;
            var nbDays = dayview.NBDays;
            var LightLinesBrush = dayview.LightLinesBrush;

            int hours = hourEnd - hourBegin;
            for (int i = 0; i < hours * 4; i++)
            {
                if ((i % 4) == 0)
                {
                    dc.DrawLine(new Pen(dayview.LinesBrush, 1), new Point(0, i * CellHeight), new Point(this.ActualWidth, i * CellHeight));
                }
                else
                {
                    dc.DrawLine(new Pen(dayview.LightLinesBrush, 0.2), new Point(0, i * CellHeight), new Point(this.ActualWidth, i * CellHeight));
                }
            }

            if (nbDays > 0)
            {
                var daywidth = this.ActualWidth / nbDays;

                for (int i = 0; i < nbDays + 1; i++)
                {
                    dc.DrawLine(new Pen(LightLinesBrush, 1), new Point(i * daywidth, 0), new Point(i * daywidth, this.ActualHeight));
                }
            }
        }

        internal Point GetDayViewItemPosition( DayViewItem child )
        {
            // Offset of the container relative to this panel, as set by the last arrange.
            var visual_off = VisualTreeHelper.GetOffset(child);
            return new Point(visual_off.X, visual_off.Y);
        }

        internal double GetCellHeight()
        {
            var dayview = GetDayView();
            return dayview.CellHeight;
        }

        /// <summary>
        /// Gives the day column of the child's left edge, or -1 when that edge lies left of the
        /// panel. The loop keeps the last match, so with columns 100 wide an X of exactly 100 gives
        /// column 1.
        /// </summary>
        internal int GetCell( DayViewItem child )
        {
            var dayview = GetDayView();
            int offset = 0;

            var visual_off = VisualTreeHelper.GetOffset(child);
            if ( visual_off.X < 0 )
            {
                return -1;
            }

            double width = this.ActualWidth / dayview.NBDays;
            for (int i = 0; i < dayview.NBDays; i++)
            {
                if (visual_off.X >= i * width && visual_off.X <= ( i + 1 ) * width )
                {
                    offset = i;
                }
            }

            return offset;
        }

        internal int GetCell( double x )
        {
            var dayview = GetDayView();
            int offset = 0;

            // Positions outside 0 to ActualWidth give -1, and x equal to ActualWidth falls in the
            // last column.
            if (x < 0 || x > this.ActualWidth )
            {
                return -1;
            }

            double width = this.ActualWidth / dayview.NBDays;
            for (int i = 0; i < dayview.NBDays; i++)
            {
                if (x >= i * width && x <= ( i + 1 ) * width)
                {
                    offset = i;
                }
            }

            return offset;
        }
    }

}
