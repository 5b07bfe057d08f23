/*
 * Draws the quarter-hour grid of a multi-day schedule and lets the user pick a time range on it
 * with the left mouse button, then stretch it. Its geometry comes from the owning DayView in
 * _parent: NBDays splits the width into equal day columns, and HourBegin, HourEnd and CellHeight
 * split the height into quarter-hour rows. A press turns the point into a new Selection on the
 * parent. While the button stays down, mouse moves grow that selection, and the release ends the
 * drag. UpdateSelection maps the parent's Selection back to pixels and places the one rectangle
 * child.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Data;
using System.Windows.Media;

namespace DayView
{
    /// <summary>
    /// A special canvas used in the DayView collection to be able to select a range of hours aka Appointment and enable you to change its startime or the duration
    /// </summary>
    public class DayViewSelectionCanvas : Canvas
    {
        internal DayView _parent;
        private Rectangle _selectionRectangle;

       public  DayViewSelectionCanvas()
        {
            _selectionRectangle = new Rectangle();
            _selectionRectangle.Fill = Brushes.BlueViolet;
            // The fill comes from the SelectionBrush of the nearest DayView ancestor, so the
            // colour follows that control.
            _selectionRectangle.SetBinding(Rectangle.FillProperty, new Binding("SelectionBrush") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DayView), 1) });
            // A transparent rather than null background makes empty areas hit-testable, so mouse
            // events arrive anywhere on the canvas.
            this.Background = Brushes.Transparent;
            this.Children.Add(_selectionRectangle);
            // Rectangle positions are computed from ActualWidth, so a resize must place it again;
            // nothing happens until _parent has been set.
            this.SizeChanged+=(s,e)=>
                {
                    if (_parent != null)
                        UpdateSelection(_parent.Selection);
                };
        }

        /// <summary>
        /// Set from a left press until the left release; OnMouseMove only stretches the selection
        /// while it is set.
        /// </summary>
        bool _inSelectionMode = false;

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                _inSelectionMode = true;
                Point p = e.GetPosition(this);
                _parent.Selection = null;
                _parent.Selection = GetSelectionFromPoint(p);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if(_parent != null && _inSelectionMode && e.LeftButton == MouseButtonState.Pressed && _parent.Selection != null)
            {
                Point p=e.GetPosition(this);
                Rect rect = this.SelectionToRect();
                // Above the rectangle's top but still inside the canvas, the start moves 15
                // minutes earlier and the duration grows by 15, so the end stays put. Each
                // mouse-move event adds only one quarter hour, however far the pointer jumped.
                if(p.Y<rect.Y && p.Y>0)
                {
                    _parent.Selection.StartTime = _parent.Selection.StartTime.AddMinutes(-15);
                    _parent.Selection.Duration += 15;
                    this.UpdateSelection(_parent.Selection);
                }
                else if (p.Y > rect.Y + rect.Height && p.Y < this.ActualHeight)
                {
                    _parent.Selection.Duration += 15;
                    this.UpdateSelection(_parent.Selection);
                }
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (_inSelectionMode && e.ChangedButton == MouseButton.Left)
            {
                _inSelectionMode = false;
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Creates a selection from a point in a canvas
        /// </summary>
        AppointmentSelection GetSelectionFromPoint(Point p)
        {
            // Example: a width of 700 and 7 days give 100-pixel columns, so X = 250 falls in
            // column 2.
            double day = this.ActualWidth / _parent.NBDays;
            if (p.X < 0 || p.X > this.ActualWidth)
                return null;
            if (p.Y < 0 || p.Y > this.ActualHeight)
                return null;
            var selection = new AppointmentSelection();
            int iDay = 0;
            int iHour = 0;
            for (int i = 0; i < _parent.NBDays; i++)
            {
                if (p.X >= i * day && p.X <= (i + 1) * day)
                {
                    iDay = i;
                    break;
                }
            }
            // There is one row per quarter hour; with CellHeight 20, Y = 130 lies in row 6, which
            // is 90 minutes after HourBegin. A point exactly on a boundary matches the lower index
            // first.
            for (int i = 0; i < (_parent.HourEnd - _parent.HourBegin) * 4; i++)
            {
                if (p.Y >= i * _parent.CellHeight && p.Y <= (i + 1) * _parent.CellHeight)
                {
                    iHour = i;
                    break;
                }
            }
            
            // The column and row indexes, not the pixel point, are what
            // AppointmentSelection.GetFromIndexes builds the selection from.
            return AppointmentSelection.GetFromIndexes(iDay, iHour, _parent);
        }

        internal void UpdateSelection(AppointmentSelection selection)
        {
            if (selection == null)
            {
                SetRectanglePostion(new Rect());
                return;
            }
            // SelectionToRect reads _parent.Selection, so the argument only decides between hiding
            // and showing the rectangle.
            SetRectanglePostion(SelectionToRect());
        }

        void  SetRectanglePostion(Rect rect)
        {
            _selectionRectangle.SetValue(Canvas.LeftProperty, rect.X);
            _selectionRectangle.SetValue(Canvas.TopProperty, rect.Y);
            _selectionRectangle.SetValue(Rectangle.WidthProperty, rect.Width);
            _selectionRectangle.SetValue(Rectangle.HeightProperty, rect.Height);
            return;
         }

        Rect SelectionToRect()
        {
            Rect rect = new Rect();
            if (_parent != null)
            {
                double day = this.ActualWidth / _parent.NBDays;
                if (day <0)
                    day = 0;
                int iDay = 0;
                // The column is the offset of the selection's start date from FirstDay; a date
                // outside the shown days leaves column 0.
                for (int i = 0; i < _parent.NBDays; i++)
                {
                    DateTime startTime=_parent.Selection.StartTime;
                    if (startTime.Date == _parent.FirstDay.AddDays(i).Date)
                    {
                        iDay = i;
                        break;
                    }
                }
                rect.X = iDay * day;
                rect.Width = day;
                rect.Height = _parent.Selection.Duration / 15 * _parent.CellHeight;
                // Example: a start of 9:40 with HourBegin 8 gives 4 + 40/15 = 6 by integer
                // division, so Y = 120 with CellHeight 20. Minutes are floored to the quarter
                // hour.
                int iHour = (_parent.Selection.StartTime.Hour - _parent.HourBegin) * 4 + _parent.Selection.StartTime.Minute / 15;
                rect.Y = iHour * _parent.CellHeight;
            }
            return rect;

        }

        protected override void OnRender(System.Windows.Media.DrawingContext dc)
        {
            base.OnRender(dc);
            DrawGrid(dc);
        }

        void DrawGrid(DrawingContext dc)
        {
            var parent = _parent;
            if (parent == null) return;
            double cellHeight = parent.CellHeight;
            int hourStart = parent.HourBegin;
            int hourEnd = parent.HourEnd;
            int days = parent.NBDays;
            Brush lightLinesBrush = parent.LightLinesBrush;
            // There is one line per quarter-hour boundary, including the bottom edge, so hours 8
            // to 18 give 41 lines. Every fourth line is an hour line drawn with LinesBrush at 1
            // pixel; the rest use LightLinesBrush at half a pixel.
            for (int i = 0; i < ((hourEnd - hourStart) * 4) + 1; i++)
            {
                if (i % 4 == 0)
                    dc.DrawLine(new Pen(parent.LinesBrush, 1), new Point(0, i * cellHeight), new Point(this.ActualWidth, i * cellHeight));
                else
                    dc.DrawLine(new Pen(parent.LightLinesBrush, .5), new Point(0, i * cellHeight), new Point(this.ActualWidth, i * cellHeight));
            }

            if (days > 0)
            {
                double dayWidth = this.ActualWidth / days;
                // Drawing days + 1 lines marks both outer edges as well as each column boundary.
                for (int i = 0; i < days + 1; i++)
                {
                    dc.DrawLine(new Pen(lightLinesBrush, 1), new Point(i * dayWidth, 0), new Point(i * dayWidth, this.ActualHeight));
                }
            }
        }
}
}
