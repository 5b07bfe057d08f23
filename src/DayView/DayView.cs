/*
 * Hosts appointment items in a templated ItemsControl and keeps three template parts in step with
 * its dependency properties. OnApplyTemplate finds the scale panel, the selection canvas and the
 * items presenter, hands the first two this control as their owner, and brings them up to date.
 * After that, property change callbacks route each change. Day, hour and cell-height changes
 * remeasure the items panel and redraw the selection canvas. Hour and scale-template changes also
 * rebuild the scale, and Selection changes go straight to the canvas. Every route first checks for
 * a missing part, so changes made before the template is applied are only picked up by
 * OnApplyTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DayView
{
    /// <summary>
    /// Shows its IAppointment items over NBDays days from FirstDay, between HourBegin and HourEnd,
    /// beside an hour scale, with a quarter-hour selection drawn under the items.
    /// </summary>
    public class DayView : ItemsControl
    {
        #region private fields
        /// <summary>
        /// Template parts found by OnApplyTemplate; each stays null while no template is applied,
        /// or when the template lacks that part or holds it under another type.
        /// </summary>
        private DayViewScalePanel _scalePanel;
        private DayViewSelectionCanvas _selectionCanvas;
        private ItemsPresenter _itemsPresenter;
        #endregion

        static DayView()
        {
            // The default style and template come from Themes/Generic.xaml.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DayView), new FrameworkPropertyMetadata(typeof(DayView)));
        }

        /// <summary>
        /// The DateTime.Today default is read once, when the property is registered, so a control
        /// left at its default keeps the day the type was first used even after midnight.
        /// </summary>
        public static readonly DependencyProperty FirstDayProperty = DependencyProperty.Register("FirstDay", typeof(DateTime), typeof(DayView), new UIPropertyMetadata(DateTime.Today, OnLayoutChanged));

        public DateTime FirstDay
        {
            get { return (DateTime)GetValue(FirstDayProperty); }
            set { SetValue(FirstDayProperty, value); }
        }

        /// <summary>
        /// NBDays, FirstDay and CellHeight go through OnLayoutChanged, which remeasures the items
        /// panel and redraws the selection canvas but leaves the hour scale alone.
        /// </summary>
        public static readonly DependencyProperty NBDaysProperty = DependencyProperty.Register("NBDays", typeof(int), typeof(DayView), new UIPropertyMetadata(7, OnLayoutChanged));

        public int NBDays
        {
            get { return (int)GetValue(NBDaysProperty); }
            set { SetValue(NBDaysProperty, value); }
        }

        /// <summary>
        /// HourBegin and HourEnd use OnHoursChanged instead, which also rebuilds the scale, since
        /// the scale holds one templated entry per hour.
        /// </summary>
        public static readonly DependencyProperty HourBeginProperty = DependencyProperty.Register("HourBegin", typeof(int), typeof(DayView), new UIPropertyMetadata(8, OnHoursChanged));

        public int HourBegin
        {
            get { return (int)GetValue(HourBeginProperty); }
            set { SetValue(HourBeginProperty, value); }
        }

        public static readonly DependencyProperty HourEndProperty = DependencyProperty.Register("HourEnd", typeof(int), typeof(DayView), new UIPropertyMetadata(18, OnHoursChanged));

        public int HourEnd
        {
            get { return (int)GetValue(HourEndProperty); }
            set { SetValue(HourEndProperty, value); }
        }

        /// <summary>
        /// Height of one quarter-hour cell.
        /// </summary>
        public static readonly DependencyProperty CellHeightProperty = DependencyProperty.Register("CellHeight", typeof(double), typeof(DayView), new UIPropertyMetadata(20.0, OnLayoutChanged));

        public double CellHeight
        {
            get { return (double)GetValue(CellHeightProperty); }
            set { SetValue(CellHeightProperty, value); }
        }

        /// <summary>
        /// ScaleWidth and the three brushes below have no change callback, so setting them triggers
        /// no update from this class.
        /// </summary>
        public static readonly DependencyProperty ScaleWidthProperty = DependencyProperty.Register("ScaleWidth", typeof(double), typeof(DayView), new UIPropertyMetadata(50.0));

        public double ScaleWidth
        {
            get { return (double)GetValue(ScaleWidthProperty); }
            set { SetValue(ScaleWidthProperty, value); }
        }

        public static readonly DependencyProperty LinesBrushProperty = DependencyProperty.Register("LinesBrush", typeof(Brush), typeof(DayView), new UIPropertyMetadata(Brushes.Gray));

        public Brush LinesBrush
        {
            get { return (Brush)GetValue(LinesBrushProperty); }
            set { SetValue(LinesBrushProperty, value); }
        }

        public static readonly DependencyProperty LightLinesBrushProperty = DependencyProperty.Register("LightLinesBrush", typeof(Brush), typeof(DayView), new UIPropertyMetadata(Brushes.LightGray));

        public Brush LightLinesBrush
        {
            get { return (Brush)GetValue(LightLinesBrushProperty); }
            set { SetValue(LightLinesBrushProperty, value); }
        }

        public static readonly DependencyProperty SelectionBrushProperty = DependencyProperty.Register("SelectionBrush", typeof(Brush), typeof(DayView), new UIPropertyMetadata(Brushes.LightBlue));

        public Brush SelectionBrush
        {
            get { return (Brush)GetValue(SelectionBrushProperty); }
            set { SetValue(SelectionBrushProperty, value); }
        }

        /// <summary>
        /// Template of one hour of the scale; its DataContext is the hour.
        /// </summary>
        public static readonly DependencyProperty ScaleItemTemplateProperty = DependencyProperty.Register("ScaleItemTemplate", typeof(DataTemplate), typeof(DayView), new UIPropertyMetadata(null, OnScaleItemTemplateChanged));

        public DataTemplate ScaleItemTemplate
        {
            get { return (DataTemplate)GetValue(ScaleItemTemplateProperty); }
            set { SetValue(ScaleItemTemplateProperty, value); }
        }

        /// <summary>
        /// Selection defaults to null, and OnSelectionChanged passes null on to the canvas like any
        /// other value.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register("Selection", typeof(AppointmentSelection), typeof(DayView), new UIPropertyMetadata(null, OnSelectionChanged));

        public AppointmentSelection Selection
        {
            get { return (AppointmentSelection)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as casts yield null for a missing part, or for one of another type, instead of
            // throwing; every later use checks for that null.
            _scalePanel = GetTemplateChild("PART_ScalePanel") as DayViewScalePanel;
            _selectionCanvas = GetTemplateChild("PART_SelectionCanvas") as DayViewSelectionCanvas;
            _itemsPresenter = GetTemplateChild("PART_ItemsPresenter") as ItemsPresenter;

            if (_scalePanel != null)
            {
                // The owner is handed to the panel before its first update. UpdateScale runs here
                // because hour changes made before the template existed found no panel to update.
                _scalePanel._parent = this;
                _scalePanel.UpdateScale();
            }
            if (_selectionCanvas != null)
            {
                _selectionCanvas._parent = this;
                // Selection is pushed now for the same reason: OnSelectionChanged skips the canvas
                // while it is null.
                _selectionCanvas.UpdateSelection(Selection);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every generated container is a DayViewItem, the type whose group fields DayViewPanel
            // fills on measure.
            return new DayViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // An item that already is a DayViewItem serves as its own container and is not
            // wrapped.
            return item is DayViewItem;
        }

        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DayView)d).InvalidateItemsPanel();
        }

        private static void OnHoursChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DayView dayView = (DayView)d;
            dayView.UpdateScale();
            // The scale is rebuilt before the items panel is remeasured; both are needed, since
            // the hour range sets the scale entries and the item layout alike.
            dayView.InvalidateItemsPanel();
        }

        private static void OnScaleItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DayView)d).UpdateScale();
        }

        private static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DayView dayView = (DayView)d;
            if (dayView._selectionCanvas != null)
                dayView._selectionCanvas.UpdateSelection((AppointmentSelection)e.NewValue);
        }

        private void UpdateScale()
        {
            if (_scalePanel != null)
                _scalePanel.UpdateScale();
        }

        /// <summary>
        /// The items panel lays out from the days, hours and cell height, and the selection canvas
        /// draws its grid from them, so both are redone when one of them changes.
        /// </summary>
        private void InvalidateItemsPanel()
        {
            // The panel is the presenter's first visual child, which exists only once the
            // presenter has built it; before that the child count is zero and no measure is
            // requested.
            if (_itemsPresenter != null && VisualTreeHelper.GetChildrenCount(_itemsPresenter) > 0)
            {
                UIElement panel = VisualTreeHelper.GetChild(_itemsPresenter, 0) as UIElement;
                if (panel != null)
                    panel.InvalidateMeasure();
            }
            if (_selectionCanvas != null)
            {
                _selectionCanvas.InvalidateVisual();
                // InvalidateVisual redraws the grid, and UpdateSelection is called again with the
                // unchanged Selection so it is placed against the new days, hours or cell height.
                _selectionCanvas.UpdateSelection(Selection);
            }
        }
    }
}
