/*
 * Draws a ring segment as a WPF shape whose center and radius are both derived from Size. Every
 * property is a dependency property marked AffectsRender, and DefiningGeometry builds a new
 * PathGeometry from their current values each time it is read. With MarkUnit off, the geometry is
 * a filled band between two concentric arcs. The band sweeps clockwise from StartAngle over the
 * share of the angle span set by Value over MaxValue. With MarkUnit on, it is nine radial tick
 * lines spread evenly across the same span, and Value is ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

// Arc overrides DefaultStyleKey; its default style is in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace VellaTia.MiscLIB
{
    public sealed class Arc : Shape
    {
        /// <summary>
        /// Center of the ring in the shape's own coordinates; DefiningGeometry reassigns it to
        /// (Size/2, Size/2) on every read, so a value set from outside does not last past the next
        /// geometry build.
        /// </summary>
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
            "Center",
            typeof(Point),
            typeof(Arc),
            new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.AffectsRender)
        );
        /// <summary>
        /// Angles are in degrees with screen y pointing down, so 0 is right of center, 90 is below,
        /// and growing angles turn clockwise. The default 150 to 390 runs from lower left, over the
        /// top, to lower right: a 240 degree span.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register(
            "StartAngle",
            typeof(double),
            typeof(Arc),
            new FrameworkPropertyMetadata((double)150, FrameworkPropertyMetadataOptions.AffectsRender)
        );
        /// <summary>
        /// Only the absolute difference to StartAngle is used, so an EndAngle below StartAngle
        /// still gives a clockwise sweep of that size starting at StartAngle.
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register(
            "EndAngle",
            typeof(double),
            typeof(Arc),
            new FrameworkPropertyMetadata((double)390, FrameworkPropertyMetadataOptions.AffectsRender)
        );
        /// <summary>
        /// Value over MaxValue sets the drawn fraction of the span; any Value at or above MaxValue
        /// draws the whole span, as the equal defaults of 240 do.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(Arc),
            new FrameworkPropertyMetadata((double)240, FrameworkPropertyMetadataOptions.AffectsRender)
        );
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
            "MaxValue",
            typeof(double),
            typeof(Arc),
            new FrameworkPropertyMetadata((double)240, FrameworkPropertyMetadataOptions.AffectsRender)
        );
        /// <summary>
        /// Half the band thickness: the outer edge lies at Radius + RingWidth and the inner at
        /// Radius - RingWidth, so at the default 0 both edges coincide and the band has no area.
        /// </summary>
        public static readonly DependencyProperty RingWidthProperty = DependencyProperty.Register(
            "RingWidth",
            typeof(double),
            typeof(Arc),
            new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender)
        );
        public static readonly DependencyProperty MarkUnitProperty = DependencyProperty.Register(
        "MarkUnit",
        typeof(bool),
        typeof(Arc),
        new FrameworkPropertyMetadata((bool)false, FrameworkPropertyMetadataOptions.AffectsRender)
        );
        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(
          "Radius",
          typeof(double),
          typeof(Arc),
          new FrameworkPropertyMetadata((double)10, FrameworkPropertyMetadataOptions.AffectsRender)
        );
        public static readonly DependencyProperty SmallAngleProperty = DependencyProperty.Register(
          "SmallAngle",
          typeof(bool),
          typeof(Arc),
          new FrameworkPropertyMetadata((bool)false, FrameworkPropertyMetadataOptions.AffectsRender)
        );

        /// <summary>
        /// The only size input; DefiningGeometry reassigns Radius to Size/2 on every read, just as
        /// it does Center.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
          "Size",
          typeof(double),
          typeof(Arc),
          new FrameworkPropertyMetadata((double)100, FrameworkPropertyMetadataOptions.AffectsRender)
        );

        public Point Center
        {
            get
            {
                return (Point)this.GetValue(CenterProperty);
            }
            set
            {
                this.SetValue(CenterProperty, value);
            }
        }
        public double StartAngle
        {
            get
            {
                return (double)this.GetValue(StartAngleProperty);
            }
            set
            {
                this.SetValue(StartAngleProperty, value);
            }
        }
        public double EndAngle
        {
            get
            {
                return (double)this.GetValue(EndAngleProperty);
            }
            set
            {
                this.SetValue(EndAngleProperty, value);
            }
        }
        public double Value
        {
            get
            {
                return (double)this.GetValue(ValueProperty);
            }
            set
            {
                this.SetValue(ValueProperty, value);
            }
        }
        public double MaxValue
        {
            get
            {
                return (double)this.GetValue(MaxValueProperty);
            }
            set
            {
                this.SetValue(MaxValueProperty, value);
            }
        }
        public double RingWidth
        {
            get
            {
                return (double)this.GetValue(RingWidthProperty);
            }
            set
            {
                this.SetValue(RingWidthProperty, value);
            }
        }

        public bool MarkUnit
        {
            get
            {
                return (bool)this.GetValue(MarkUnitProperty);
            }
            set
            {
                this.SetValue(MarkUnitProperty, value);
            }
        }

        public double Radius
        {
            get
            {
                return (double)this.GetValue(RadiusProperty);
            }
            set
            {
                this.SetValue(RadiusProperty, value);
            }
        }

        public bool SmallAngle
        {
            get
            {
                return (bool)this.GetValue(SmallAngleProperty);
            }
            set
            {
                this.SetValue(SmallAngleProperty, value);
            }
        }

        public double Size
        {
            get
            {
                return (double)this.GetValue(SizeProperty);
            }
            set
            {
                this.SetValue(SizeProperty, value);
            }
        }

        static Arc()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Arc), new FrameworkPropertyMetadata(typeof(Arc)));
        }

        /// <summary>
        /// Besides returning the outline, each read writes this instance's Center, Radius and
        /// StrokeThickness, so StrokeThickness is always 1 whatever is set elsewhere.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                // Example: Size 100 gives Center (50, 50) and Radius 50; with RingWidth 5 the
                // outer edge is at 55 and the inner at 45, so the band reaches past the 100-unit
                // square.
                this.Center = new Point(this.Size / 2, this.Size / 2);
                this.Radius = this.Size / 2;
                List<PathFigure> tempPath = new List<PathFigure>();
                double radius = this.Radius + this.RingWidth;
                double radius2 = this.Radius - this.RingWidth;
                this.StrokeThickness = 1;

                if (this.MarkUnit == false)
                {
                    double[] RadiusRads = new double[2];
                    Point[] point1 = new Point[2];
                    Point[] point2 = new Point[2];

                    double temp;
                    // Sweep in degrees. With StartAngle 150, EndAngle 390 and MaxValue 240, Value
                    // 120 gives 120 * 240 / 240 = 120, ending at 270, straight up; Value 300 is
                    // not below MaxValue, so the full 240 is used.
                    if (this.Value < this.MaxValue)
                        temp = this.Value * Math.Abs(this.EndAngle - this.StartAngle) / this.MaxValue;
                    else
                        temp = Math.Abs(this.EndAngle - this.StartAngle);
                        // Index 0 is the start edge and index 1 the end edge; point1 holds the
                        // outer-edge points and point2 the inner-edge points at those two angles.
                        RadiusRads[0] = this.StartAngle * Math.PI / 180;
                        RadiusRads[1] = (this.StartAngle + temp) * Math.PI / 180;
                        point1[0] = this.Center + new Vector(Math.Cos(RadiusRads[0]), Math.Sin(RadiusRads[0])) * radius;
                        point1[1] = this.Center + new Vector(Math.Cos(RadiusRads[1]), Math.Sin(RadiusRads[1])) * radius;
                        point2[0] = this.Center + new Vector(Math.Cos(RadiusRads[0]), Math.Sin(RadiusRads[0])) * radius2;
                        point2[1] = this.Center + new Vector(Math.Cos(RadiusRads[1]), Math.Sin(RadiusRads[1])) * radius2;

                        bool boolx = false;
                        // ArcSegment needs the large-arc flag once the sweep passes 180 degrees,
                        // or WPF would draw the shorter arc between the same two points.
                        if (temp > 180)
                        {
                            boolx = true;
                        }
                        // Outline order: clockwise along the outer edge, in to the inner edge,
                        // counterclockwise back along it, then out to the first outer point, which
                        // closes the band even though IsClosed is false.
                        List<PathSegment> segments = new List<PathSegment>
                        {
                            new ArcSegment(point1[1], new Size(radius, radius), 0, boolx, SweepDirection.Clockwise, true),
                            new LineSegment(point2[1], true),
                            new ArcSegment(point2[0], new Size(radius2, radius2), 0, boolx, SweepDirection.Counterclockwise, true),
                            new LineSegment(point1[0], true)
                        };
                        tempPath = new List<PathFigure>
                        {
                            new PathFigure(point1[0], segments, true) { IsClosed = false }
                        };
                }
                else
                {
                    // Slot 0 is only the starting pen position and slots 1 to 9 become ticks, so
                    // no tick is drawn at StartAngle or EndAngle.
                    double[] RadiusRads = new double[10];
                    Point[] point1 = new Point[10];
                    Point[] point2 = new Point[10];
                    RadiusRads[0] = this.StartAngle * Math.PI / 180;
                    point1[0] = this.Center + new Vector(Math.Cos(RadiusRads[0]), Math.Sin(RadiusRads[0])) * radius;
                    point2[0] = this.Center + new Vector(Math.Cos(RadiusRads[0]), Math.Sin(RadiusRads[0])) * radius2;

                    List<PathSegment> segments = new List<PathSegment>();
                    for (int i = 1; i < 10; i++)
                    {
                        // Tick i sits at StartAngle + span / 10 * i; for the default 240 degree
                        // span that is every 24 degrees, from 174 to 366.
                        RadiusRads[i] = (this.StartAngle + Math.Abs(this.EndAngle - this.StartAngle) / 10 * i) * Math.PI / 180;
                        point1[i] = this.Center + new Vector(Math.Cos(RadiusRads[i]), Math.Sin(RadiusRads[i])) * radius;
                        point2[i] = this.Center + new Vector(Math.Cos(RadiusRads[i]), Math.Sin(RadiusRads[i])) * radius2;
                        segments.Add(new LineSegment(point1[i], false));
                        segments.Add(new LineSegment(point2[i], true));
                    }
                    tempPath = new List<PathFigure>
                    {
                        new PathFigure(point1[0], segments, true) { IsClosed = false }
                    };
                }
                return new PathGeometry(tempPath, FillRule.EvenOdd, null);
            }
        }
    }
}
