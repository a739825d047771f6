/*
 * Keeps the three named children from its XAML, BackgroundARC, Speed and MarkUnitARC, in step with
 * its own five dependency properties. A change reaches the children through both the CLR setters
 * and OnArcPropertyChanged, which copy the new value onto the matching child property. The angles,
 * Size and RingWidth go to all three children, while Value goes only to Speed and MarkUnitARC.
 */
using System.Windows;
using System.Windows.Controls;

namespace VellaTia.MiscLIB
{
    /// <summary>
    /// CircleSlideControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CircleSlideControl : UserControl
    {
        /// <summary>
        /// InitializeComponent creates the named children; until it has run they are null, and the
        /// change callback forwards nothing.
        /// </summary>
        public CircleSlideControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Defaults registered here are not sent to the children, because a property-changed
        /// callback only runs when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("StartAngle", typeof(double), typeof(CircleSlideControl), new FrameworkPropertyMetadata((double)150, FrameworkPropertyMetadataOptions.AffectsRender, OnArcPropertyChanged));
        public double StartAngle
        {
            get
            {
                return (double)this.GetValue(StartAngleProperty);
            }
            // This CLR setter and the property-changed callback push the angle to the three arcs,
            // so bindings, styles and XAML attributes that call SetValue directly also reach them.
            set
            {
                this.SetValue(StartAngleProperty, value);
                this.BackgroundARC.StartAngle = this.Speed.StartAngle = this.MarkUnitARC.StartAngle = value;
            }
        }
        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register("EndAngle", typeof(double), typeof(CircleSlideControl), new FrameworkPropertyMetadata((double)390, FrameworkPropertyMetadataOptions.AffectsRender, OnArcPropertyChanged));
        public double EndAngle
        {
            get
            {
                return (double)this.GetValue(EndAngleProperty);
            }
            set
            {
                this.SetValue(EndAngleProperty, value);
                this.BackgroundARC.EndAngle = this.Speed.EndAngle = this.MarkUnitARC.EndAngle = value;
            }
        }
        /// <summary>
        /// BackgroundARC is not given this value; only Speed and MarkUnitARC follow it.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(CircleSlideControl), new FrameworkPropertyMetadata((double)180, FrameworkPropertyMetadataOptions.AffectsRender, OnArcPropertyChanged));
        public double Value
        {
            get
            {
                return (double)this.GetValue(ValueProperty);
            }
            set
            {
                this.SetValue(ValueProperty, value);
                this.Speed.Value = this.MarkUnitARC.Value = value;
            }
        }
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(double), typeof(CircleSlideControl), new FrameworkPropertyMetadata((double)100, FrameworkPropertyMetadataOptions.AffectsRender, OnArcPropertyChanged));
        public double Size
        {
            get
            {
                return (double)this.GetValue(SizeProperty);
            }
            set
            {
                this.SetValue(SizeProperty, value);
                this.BackgroundARC.Size = this.Speed.Size = this.MarkUnitARC.Size = value;
            }
        }
        public static readonly DependencyProperty RingWidthProperty = DependencyProperty.Register("RingWidth", typeof(double), typeof(CircleSlideControl), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender, OnArcPropertyChanged));
        public double RingWidth
        {
            get
            {
                return (double)this.GetValue(RingWidthProperty);
            }
            set
            {
                this.SetValue(RingWidthProperty, value);
                this.BackgroundARC.RingWidth = this.Speed.RingWidth = this.MarkUnitARC.RingWidth = value;
            }
        }

        /// <summary>
        /// Chooses the target child properties by e.Property. A value set through a CLR setter is
        /// assigned twice, once here and once in the setter, with the same result.
        /// </summary>
        private static void OnArcPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (CircleSlideControl)d;
            // Covers changes that arrive before InitializeComponent has connected the children;
            // such a change is not forwarded.
            if (control.BackgroundARC == null || control.Speed == null || control.MarkUnitARC == null)
                return;
            // All five properties are registered as double, so this unboxing holds for each of
            // them.
            double v = (double)e.NewValue;
            if (e.Property == StartAngleProperty)
                control.BackgroundARC.StartAngle = control.Speed.StartAngle = control.MarkUnitARC.StartAngle = v;
            else if (e.Property == EndAngleProperty)
                control.BackgroundARC.EndAngle = control.Speed.EndAngle = control.MarkUnitARC.EndAngle = v;
            else if (e.Property == ValueProperty)
                control.Speed.Value = control.MarkUnitARC.Value = v;
            else if (e.Property == SizeProperty)
                control.BackgroundARC.Size = control.Speed.Size = control.MarkUnitARC.Size = v;
            else if (e.Property == RingWidthProperty)
                control.BackgroundARC.RingWidth = control.Speed.RingWidth = control.MarkUnitARC.RingWidth = v;
        }
    }
}
