/*
 * Edits one RGB color and, after a short delay, applies it through FeatureSetting.RGBLuminous. The
 * color lives in ColorR, ColorG and ColorB. The hue ring, the three RGB boxes and the saturation
 * and lightness sliders each write these fields and then refresh the other views. RGB2HSL turns
 * RGB into ColorH, ColorS and ColorL, and UpdateHSLColor turns them back. The change paths,
 * including the brightness and period sliders, call applytimer.Start, and its tick applies the
 * setting. The constructor loads the stored color, Page_Loaded draws the ring and attaches the HSL
 * and slider handlers, and Refresh resyncs every view after the fields are set from outside, as
 * after loading a file.
 */
namespace VellaTia
{
    using Microsoft.Win32;
    using VellaTia.HardwareFeatures;
    using static VellaTia.HardwareFeatures.Features;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using System.Windows.Threading;

    public partial class LuminousPage : Page, MyPage, IComponentConnector
    {
        /// <summary>
        /// The most recently constructed page. The constructor sets it before anything else, so it
        /// already points at this instance while InitializeComponent and FeatureSetting.LoadRGB
        /// run.
        /// </summary>
        public static LuminousPage luminouspage;
        public bool Running = false;
        /// <summary>
        /// Position of the ring arrow in degrees, derived from the channels by RefreshAngle or from
        /// a click on the ring.
        /// </summary>
        private double angle;
        private const int bigRect = 80;
        private const int smallRect = 55;

        /// <summary>
        /// gfx and bmp are the GDI+ surface the ring is painted on in Page_Loaded before it becomes
        /// a WPF image.
        /// </summary>
        private Graphics gfx;
        private Bitmap bmp;
        internal TextBlock[] EffectStr;
        /// <summary>
        /// The color being edited, each channel 0 to 255. The defaults give red (255,0,0) until
        /// FeatureSetting.LoadRGB or a later edit changes them.
        /// </summary>
        public int ColorR = 255;
        /// <summary>
        /// ColorH holds hue in degrees, in [0,360) as RGB2HSL sets it. ColorL and ColorS hold
        /// lightness and saturation as fractions from 0 to 1.
        /// </summary>
        private ClassDouble ColorH = new ClassDouble();
        private ClassDouble ColorL = new ClassDouble();
        public int ColorG;
        public int ColorB;
        private ClassDouble ColorS = new ClassDouble();
        /// <summary>
        /// Text a box had when it gained focus, or after its last accepted Return. Escape and a
        /// rejected Return put it back.
        /// </summary>
        private string tempstr;
        /// <summary>
        /// Delays the apply through FeatureSetting.RGBLuminous: the change paths start this timer
        /// instead of applying directly.
        /// </summary>
        private DispatcherTimer applytimer;

        public LuminousPage()
        {
            luminouspage = this;
            this.InitializeComponent();
            FeatureSetting.LoadRGB();
            // RefreshAngle uses Arrow and ArrowAngle, which exist only once InitializeComponent
            // has run, and it reads the channels LoadRGB may have set.
            this.RefreshAngle();
            applytimer = new DispatcherTimer();
            applytimer.Interval = new TimeSpan(0, 0, 0, 0, 888);
            applytimer.Tick += new EventHandler(applytimer_Tick);
        }

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Returns the static instance, the most recently constructed page, which need not be this
        /// one.
        /// </summary>
        public MyPage page()
        {
            return luminouspage;
        }

        /// <summary>
        /// Sets the main window's help text size by language: 12 for ja-JP, 16 for ko-KR, 13
        /// otherwise. It then clears the help viewer's content before
        /// FeatureSetting.MultiLanguageLuminousSetting runs.
        /// </summary>
        public void Reload_MultiLanguage()
        {
            if (MainWindow.currentLanguage == "ja-JP")
            {
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 12;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 12;
            }
            else if (MainWindow.currentLanguage == "ko-KR")
            {
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 16;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 16;
            }
            else
            {
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 13;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 13;
            }
            MainWindow.MainWin.HelpScrollViewer.Content = null;
            FeatureSetting.MultiLanguageLuminousSetting();
        }

        /// <summary>
        /// Stopping before applying makes the timer one-shot: each Start produces a single apply,
        /// not one every 888 ms.
        /// </summary>
        private void applytimer_Tick(object sender, EventArgs e)
        {
            applytimer.Stop();
            FeatureSetting.RGBLuminous.Apply();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Reload_MultiLanguage();

            // The ring image is 160 by 160 pixels, centred at (80,80). The click handler on the
            // ring relies on that centre and on the inner radius drawn below.
            this.colorringcanvas.Width = 160;
            this.colorringcanvas.Height = 160;

            bmp = new Bitmap(160, 160, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            gfx = Graphics.FromImage(bmp);
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, 160, 160);
            // Shrinking by 3 on every side gives a 154-pixel square at (3,3), leaving a small
            // margin at the outer edge.
            rect.Inflate(-3, -3);
            SolidBrush fillBrush;
            // One 1-degree pie slice per degree. GDI+ angles run clockwise from 3 o'clock, so
            // slice i = 270 sits at 12 o'clock and gets pickColor((270+90)%360) = pickColor(0),
            // red. Slice 0, at 3 o'clock, gets pickColor(90).
            for (int i = 0; i < 360; ++i)
            {
                fillBrush = new SolidBrush(pickColor((int)Math.Round((double)((i + 90) % 360), MidpointRounding.AwayFromZero)));
                gfx.FillPie(fillBrush, rect, i, 1.0f);
            }
            fillBrush = new SolidBrush(System.Drawing.Color.FromArgb(51, 51, 53));
            // A further 25 on each side leaves a 104-pixel disc at (28,28), radius 52, painted in
            // the background gray. What stays visible is a ring 25 pixels wide.
            rect.Inflate(-25, -25);
            gfx.FillEllipse(fillBrush, rect);
            fillBrush.Dispose();
            // GetHbitmap creates a GDI bitmap that the caller owns. It is released with
            // DeleteObject once CreateBitmapSourceFromHBitmap has produced the WPF source.
            IntPtr hbitmap = bmp.GetHbitmap();
            BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hbitmap);
            this.colorring.Source = source;


            this.RBox.Text = string.Format("{0}", ColorR);
            this.GBox.Text = string.Format("{0}", ColorG);
            this.BBox.Text = string.Format("{0}", ColorB);
            this.SatBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.LuminBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.SelectedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)ColorR, (byte)ColorG, (byte)ColorB));
            this.RGB2HSL();
            // These are attached last, so nothing done while loading starts the apply timer
            // through the brightness or period slider.
            this.BrightnessSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_ValueChanged);
            this.PeriodSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_ValueChanged);

            // add focus cursor
            LuminousGrid.Focus();
        }

        /// <summary>
        /// Resyncs the boxes, swatch, sliders and arrow from ColorR, ColorG and ColorB after they
        /// were set from outside, as LuminousLoadButton_Click does. The HSL box and slider handlers
        /// are detached for the duration. This keeps the resync from calling UpdateHSLColor, which
        /// would rebuild RGB from rounded percentages, and from starting the apply timer through
        /// these sliders.
        /// </summary>
        public void Refresh()
        {
            this.SatBox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.LuminBox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.BrightnessSlider.ValueChanged -= new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_ValueChanged);
            this.PeriodSlider.ValueChanged -= new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_ValueChanged);
            this.RBox.Text = string.Format("{0}", ColorR);
            this.GBox.Text = string.Format("{0}", ColorG);
            this.BBox.Text = string.Format("{0}", ColorB);
            this.SelectedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)ColorR, (byte)ColorG, (byte)ColorB));
            this.RGB2HSL();
            this.RefreshAngle();
            this.SatBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.LuminBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.BrightnessSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_ValueChanged);
            this.PeriodSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_ValueChanged);
        }

        /// <summary>
        /// Maps a ring position in degrees to a color by linear steps over twelve 30-degree
        /// segments. The path runs red, (255,128,0), yellow, (128,255,0), green, (0,255,128), cyan,
        /// (0,128,255), blue, (128,0,255), magenta, (255,0,128) and back to red. Each branch
        /// subtracts its segment start. Positions of 330 and above fall into the last branch, so
        /// 360 gives idx 30 and (255,0,0), the same as 0.
        /// </summary>
        private System.Drawing.Color pickColor(int idx)
        {
            int fromR, toR, fromG, toG, fromB, toB;
            decimal outR, outG, outB;
            if (idx < 30)
            {
                fromR = 255;
                toR = 255;
                fromG = 0;
                toG = 128;
                fromB = 0;
                toB = 0;
            }
            else if (idx < 60)
            {
                idx = idx - 30;
                fromR = 255;
                toR = 255;
                fromG = 128;
                toG = 255;
                fromB = 0;
                toB = 0;
            }
            else if (idx < 90)
            {
                idx = idx - 60;
                fromR = 255;
                toR = 128;
                fromG = 255;
                toG = 255;
                fromB = 0;
                toB = 0;
            }
            else if (idx < 120)
            {
                idx = idx - 90;
                fromR = 128;
                toR = 0;
                fromG = 255;
                toG = 255;
                fromB = 0;
                toB = 0;
            }
            else if (idx < 150)
            {
                idx = idx - 120;
                fromR = 0;
                toR = 0;
                fromG = 255;
                toG = 255;
                fromB = 0;
                toB = 128;
            }
            else if (idx < 180)
            {
                idx = idx - 150;
                fromR = 0;
                toR = 0;
                fromG = 255;
                toG = 255;
                fromB = 128;
                toB = 255;
            }
            else if (idx < 210)
            {
                idx = idx - 180;
                fromR = 0;
                toR = 0;
                fromG = 255;
                toG = 128;
                fromB = 255;
                toB = 255;
            }
            else if (idx < 240)
            {
                idx = idx - 210;
                fromR = 0;
                toR = 0;
                fromG = 128;
                toG = 0;
                fromB = 255;
                toB = 255;
            }
            else if (idx < 270)
            {
                idx = idx - 240;
                fromR = 0;
                toR = 128;
                fromG = 0;
                toG = 0;
                fromB = 255;
                toB = 255;
            }
            else if (idx < 300)
            {
                idx = idx - 270;
                fromR = 128;
                toR = 255;
                fromG = 0;
                toG = 0;
                fromB = 255;
                toB = 255;
            }
            else if (idx < 330)
            {
                idx = idx - 300;
                fromR = 255;
                toR = 255;
                fromG = 0;
                toG = 0;
                fromB = 255;
                toB = 128;
            }
            else
            {
                idx = idx - 330;
                fromR = 255;
                toR = 255;
                fromG = 0;
                toG = 0;
                fromB = 128;
                toB = 0;
            }

            // The product and the division by 30 are int arithmetic done before the decimal
            // addition, so each step is truncated toward zero. Example: idx 45 leaves idx 15 in
            // the second segment, and G = 128 + 15*127/30 = 128 + 63 = 191, giving (255,191,0).
            // Likewise idx 75 gives R = 255 + 15*(-127)/30 = 255 - 63 = 192.
            outR = Math.Round(((decimal)fromR + idx * (toR - fromR) / 30), 0);
            outG = Math.Round(((decimal)fromG + idx * (toG - fromG) / 30), 0);
            outB = Math.Round(((decimal)fromB + idx * (toB - fromB) / 30), 0);

            return System.Drawing.Color.FromArgb((int)outR, (int)outG, (int)outB);
        }

        /// <summary>
        /// Converts the three channel fields into ColorH, ColorL and ColorS with the usual
        /// RGB-to-HSL formulas, then shows S and L on SatSlider and LuminSlider as whole
        /// percentages. Ties for the largest channel resolve in the order red, green, blue.
        /// Example: (255,128,0) has MAX 255 and MIN 0, so H = 60*128/255 ≈ 30.1, L = 0.5 and S = 1,
        /// and the sliders get 100 and 50.
        /// </summary>
        private void RGB2HSL()
        {
            int MAX = ColorR >= ColorG ? ColorR : ColorG;

            if (ColorB > MAX)
            {
                MAX = ColorB;
            }

            int MIN = ColorR <= ColorG ? ColorR : ColorG;

            if (ColorB < MIN)
            {
                MIN = ColorB;
            }

            if (MAX == MIN)
            {
                this.ColorH.Val = 0;
            }
            else if (MAX == this.ColorR)
            {
                if (this.ColorG >= this.ColorB)
                {
                    this.ColorH.Val = (double)(60.0 * (this.ColorG - this.ColorB) / (MAX - MIN));
                }
                else
                {
                    // When blue exceeds green, the red-sector term lies between -60 and 0, and
                    // adding 360 keeps the hue in [300,360).
                    this.ColorH.Val = (double)(60.0 * (this.ColorG - this.ColorB) / (MAX - MIN) + 360);
                }
            }
            else if (MAX == this.ColorG)
            {
                this.ColorH.Val = (double)(60.0 * (this.ColorB - this.ColorR) / (MAX - MIN) + 120);
            }
            else if (MAX == this.ColorB)
            {
                this.ColorH.Val = (double)(60.0 * (this.ColorR - this.ColorG) / (MAX - MIN) + 240);
            }
            // Lightness is the midpoint of MAX and MIN as a fraction of 255: 0 for black, 1 for
            // white.
            this.ColorL.Val = ((double)MAX + (double)MIN) / 2f / 255.0f; //change to Luminance

            // The gray check also avoids 0/0 below: for black MAX + MIN is 0, and for white 510 -
            // (MAX + MIN) is 0.
            if (this.ColorL.Val == 0 || MAX == MIN)
            {
                this.ColorS.Val = 0;
            }
            else if (this.ColorL.Val <= 0.5)
            {
                this.ColorS.Val = ((double)MAX - (double)MIN) / ((double)MAX + (double)MIN);
            }
            else
            {
                // Above half lightness the spread is measured against the distance from white; 510
                // is twice the channel maximum.
                this.ColorS.Val = ((double)MAX - (double)MIN) / (510 - ((double)MAX + (double)MIN));
            }

            // The HSL box handlers are detached while the sliders move, so any box change that
            // follows from these writes does not run UpdateHSLColor and rebuild RGB from the
            // rounded percentages. Only S and L are shown; ColorH is kept for UpdateHSLColor.
            this.SatBox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.LuminBox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.SatSlider.Value = (int)Math.Round(((double)(ColorS.Val * 100)), 0, MidpointRounding.AwayFromZero);
            this.LuminSlider.Value = (int)Math.Round(((double)(ColorL.Val * 100)), 0, MidpointRounding.AwayFromZero);
            this.SatBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
            this.LuminBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.HSLBox_TextChanged);
        }

        /// <summary>
        /// Computes the arrow's hue angle in degrees straight from the channels. Each of the six
        /// branches is one 60-degree sector chosen by the ordering of R, G and B. The offset from a
        /// sector edge is (middle - smallest)/(largest - smallest) of 60 degrees. Example:
        /// (255,128,0) takes the first branch, 60*128/255 ≈ 30.1. Inputs matching no branch, equal
        /// channels among them, set the angle to 0 and hide the arrow.
        /// </summary>
        private void RefreshAngle()
        {
            this.Arrow.Visibility = Visibility.Visible;
            if (this.ColorR >= this.ColorG && this.ColorG > this.ColorB)
            {
                this.angle = 60 * ((double)this.ColorG - (double)this.ColorB) / ((double)this.ColorR - (double)this.ColorB);
            }
            else if (this.ColorG > this.ColorR && this.ColorR >= this.ColorB)
            {
                this.angle = 60 * (2 - ((double)(this.ColorR - this.ColorB) / (ColorG - ColorB)));
            }
            else if (this.ColorG >= this.ColorB && this.ColorB > this.ColorR)
            {
                this.angle = 60 * (2 + ((double)(this.ColorB - this.ColorR) / (ColorG - ColorR)));
            }
            else if (this.ColorB > this.ColorG && this.ColorG >= this.ColorR)
            {
                this.angle = 60 * (4 - ((double)(this.ColorG - this.ColorR) / (ColorB - ColorR)));
            }
            else if (this.ColorB > this.ColorR && this.ColorR >= this.ColorG)
            {
                this.angle = 60 * (4 + ((double)(this.ColorR - this.ColorG) / (ColorB - ColorG)));
            }
            else if (this.ColorR >= this.ColorB && this.ColorB > this.ColorG)
            {
                this.angle = 60 * (6 - ((double)(this.ColorB - this.ColorG) / (ColorR - ColorG)));
            }
            else
            {
                this.angle = 0;
                this.Arrow.Visibility = Visibility.Hidden;
            }
            // The rotation takes the angle even when the arrow is hidden.
            this.ArrowAngle.Angle = this.angle;
        }

        /// <summary>
        /// RGB entry path: box text to fields, then the arrow, the swatch and HSL. A box that does
        /// not hold an integer keeps its current channel value.
        /// </summary>
        private void RefreshRGB()
        {
            this.ColorR = ParseChannel(this.RBox, this.ColorR);
            this.ColorG = ParseChannel(this.GBox, this.ColorG);
            this.ColorB = ParseChannel(this.BBox, this.ColorB);
            this.RefreshAngle();
            this.SelectedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)ColorR, (byte)ColorG, (byte)ColorB));
            this.RGB2HSL();
        }

        /// <summary>
        /// Returns the box's integer value. When the text is not an integer, such as an empty box,
        /// it writes the current value back into the box and returns that unchanged. No range is
        /// checked here.
        /// </summary>
        private int ParseChannel(TextBox box, int current)
        {
            int val;
            if (!int.TryParse(box.Text, out val))
            {
                box.Text = string.Format("{0}", current);
                return current;
            }
            return val;
        }

        /// <summary>
        /// Key filter for an HSL box. Top-row digits, editing keys and Tab pass through, and so do
        /// Return and Escape, which act below. Every other key is marked handled so it never
        /// reaches the box.
        /// </summary>
        private void HSLBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {

            }
            else if (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End)
            {

            }
            else if (e.Key == Key.Return)
            {
                double tempval;
                // Return commits only text that parses as a number; otherwise the box goes back to
                // tempstr.
                if (!double.TryParse(box.Text, out tempval))
                {
                    box.Text = tempstr;
                    return;
                }
                // UpdateHSLColor reads SatSlider and LuminSlider, not the box text, so the binding
                // is pushed to its source first. The accepted text then becomes the new restore
                // point.
                box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                tempstr = box.Text;
                this.UpdateHSLColor();
            }
            else if (e.Key == Key.Escape)
            {
                // Escape only restores the text and recomputes nothing.
                box.Text = tempstr;
            }
            else if (e.Key == Key.Tab)
            {

            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The same key filter for the red, green and blue boxes. Return hands the box to
        /// RGBBox_TextChanged, which does the integer parse and the 255 clamp; its event arguments
        /// are unused, hence null.
        /// </summary>
        private void RGBBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {

            }
            else if (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End)
            {

            }
            else if (e.Key == Key.Return)
            {
                double tempval;
                if (!double.TryParse(box.Text, out tempval))
                {
                    box.Text = tempstr;
                    return;
                }
                this.RGBBox_TextChanged(sender, null);
            }
            else if (e.Key == Key.Escape)
            {
                box.Text = tempstr;
            }
            else if (e.Key == Key.Tab)
            {

            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Records the text a box had on entry, which Escape and a rejected Return put back. One
        /// field serves every box, since only one box has keyboard focus at a time.
        /// </summary>
        private void Box_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            tempstr = box.Text;
        }

        private void RefreshColorRing()
        {
            // Every pickColor result has one channel at 255 and one at 0, which is S 1 and L 0.5.
            // The arrow therefore stays visible only when the sliders read 100 and 50, which
            // divide to exactly 1 and 0.5; other values hide it.
            if (this.ColorS.Val == 1 && this.ColorL.Val == 0.5)
            {
                this.angle = this.ColorH.Val;
                this.Arrow.Visibility = Visibility.Visible;
                return;
            }
            this.Arrow.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Rebuilds RGB from the slider percentages and the stored hue with the HSL formula, then
        /// rewrites only the RGB boxes whose text differs. The hue comes from no control here; it
        /// is whatever RGB2HSL last derived, so saturation and lightness edits keep the current
        /// hue.
        /// </summary>
        private void UpdateHSLColor()
        {
            // HSL's q and p: the top and bottom of the channel range.
            double upper;
            double lower;
            // The hue in degrees (this.ColorH) scaled to 0..1.
            double hue;

            // Set when any box text is rewritten. Only then are the swatch and the apply timer
            // touched, so an edit that lands on the same RGB does neither.
            bool changed = false;
            double[] channelHue = new double[3];
            double[] channel = new double[3];

            this.ColorS.Val = this.SatSlider.Value / 100;
            this.ColorL.Val = this.LuminSlider.Value / 100;
            this.RefreshColorRing();

            // Zero saturation is gray: every channel is lightness times 255, truncated, so L 0.5
            // gives 127.
            if (this.ColorS.Val == 0)
            {
                this.ColorR = this.ColorG = this.ColorB = (int)(this.ColorL.Val * 255.0f);
            }
            else
            {
                // Example: S 0.5 and L 0.25 give upper = 0.25 * 1.5 = 0.375 and lower = 0.5 -
                // 0.375 = 0.125.
                if (this.ColorL.Val < 0.5)
                {
                    upper = this.ColorL.Val * (1 + this.ColorS.Val);
                }
                else
                {
                    upper = this.ColorL.Val + this.ColorS.Val - this.ColorL.Val * this.ColorS.Val;
                }
                lower = 2 * this.ColorL.Val - upper;
                hue = this.ColorH.Val / 360;
                // Red, green and blue sample the hue at +1/3, 0 and -1/3 of a turn. Example: H 0,
                // S 1, L 0.5 gives upper = 1 and lower = 0, so R samples 1/3 → 1, G samples 0
                // → 0, and B samples -1/3, wrapped to 2/3 → 0, which yields (255,0,0).
                channelHue[0] = hue + 0.3333333333333333;
                channelHue[1] = hue;
                channelHue[2] = hue - 0.3333333333333333;

                // ColorH stays in [0,360) as RGB2HSL sets it, so hue is under 1 and a single wrap
                // brings each sample into 0..1.
                for (int i = 0; i < 3; i++)
                {
                    if (channelHue[i] < 0)
                    {
                        channelHue[i]++;
                    }
                    else if (channelHue[i] > 1)
                    {
                        channelHue[i]--;
                    }

                    // The channel rises from lower to upper over the first sixth, stays at upper
                    // until one half, falls back to lower by two thirds, and stays at lower after
                    // that.
                    if (channelHue[i] < 0.16666666666666666)
                    {
                        channel[i] = lower + (upper - lower) * 6 * channelHue[i];
                    }
                    else if (channelHue[i] < 0.5)
                    {
                        channel[i] = upper;
                    }
                    else if (channelHue[i] < 0.6666666666666666)
                    {
                        channel[i] = lower + (upper - lower) * 6 * (0.6666666666666666 - channelHue[i]);
                    }
                    else
                    {
                        channel[i] = lower;
                    }
                }
                // The casts truncate, so 0.5 * 255 = 127.5 becomes 127.
                this.ColorR = (int)(channel[0] * 255.0);
                this.ColorG = (int)(channel[1] * 255.0);
                this.ColorB = (int)(channel[2] * 255.0);
            }
            if (this.RBox.Text != string.Format("{0}", ColorR))
            {
                this.RBox.Text = string.Format("{0}", ColorR);
                changed = true;
            }
            if (this.GBox.Text != string.Format("{0}", ColorG))
            {
                this.GBox.Text = string.Format("{0}", ColorG);
                changed = true;
            }
            if (this.BBox.Text != string.Format("{0}", ColorB))
            {
                this.BBox.Text = string.Format("{0}", ColorB);
                changed = true;
            }
            if (changed)
            {
                this.SelectedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)ColorR, (byte)ColorG, (byte)ColorB));
                applytimer.Start();
            }
        }

        /// <summary>
        /// Non-integer text, such as an empty box mid-edit, is ignored and the fields keep their
        /// values. A value over 255 is rewritten to "255" before RefreshRGB reads the boxes, so
        /// this path passes no channel above 255 to the fields. The accepted text becomes the
        /// restore point.
        /// </summary>
        private void RGBBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            int tempval = 0;
            TextBox Box = sender as TextBox;
            if (int.TryParse(Box.Text, out tempval) == false)
            {
                return;
            }
            if (tempval > 255)
            {
                Box.Text = "255";
            }
            tempstr = Box.Text;
            this.RefreshRGB();
            applytimer.Start();
        }

        /// <summary>
        /// Leaving an RGB box runs the same check and refresh as a text change.
        /// </summary>
        private void RGBBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            this.RGBBox_TextChanged(sender, null);
        }

        private void HSLBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // The box text itself is not read here; UpdateHSLColor takes the slider values.
            this.UpdateHSLColor();
        }

        private void HSLBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The binding is pushed before recomputing, as Return does, so the recompute sees the
            // edited value.
            TextBox box = sender as TextBox;
            box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.UpdateHSLColor();
        }

        private void BrightnessBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Brightness is not part of the RGB or HSL values, so only the binding is pushed and
            // nothing is recomputed.
            TextBox box = sender as TextBox;
            box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// The same key filter as the HSL boxes. Return pushes the binding and sets the restore
        /// point but recomputes no color.
        /// </summary>
        private void BrightnessBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {

            }
            else if (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End)
            {

            }
            else if (e.Key == Key.Return)
            {
                double tempval;
                if (!double.TryParse(box.Text, out tempval))
                {
                    box.Text = tempstr;
                    return;
                }
                box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                tempstr = box.Text;
            }
            else if (e.Key == Key.Escape)
            {
                box.Text = tempstr;
            }
            else if (e.Key == Key.Tab)
            {

            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Picks a color from a click on the ring. The point is taken relative to the 160-pixel
        /// image, so (80,80) is the centre. Clicks within 50 pixels of it, on the inner disc, are
        /// ignored.
        /// </summary>
        private void colorring_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point p = e.GetPosition(this.colorring);
                double offsetx = p.X - 80;
                double offsety = p.Y - 80;
                if (Math.Sqrt(offsetx * offsetx + offsety * offsety) < 50)
                {
                    return;
                }

                this.Arrow.Visibility = Visibility.Hidden;
                // With y pointing down, Atan2 gives degrees clockwise from 3 o'clock, the same
                // direction FillPie used. A click straight above or below the centre is set
                // directly.
                if (offsetx != 0)
                {
                    angle = Math.Atan2(offsety, offsetx) * 180 / Math.PI;
                    if (angle < 0)
                    {
                        angle += 360;
                    }
                }
                else if (offsety < 0)
                {
                    angle = 270;
                }
                else
                {
                    angle = 90;
                }
                // Adding 90 applies the same offset the ring was drawn with. Example: a click
                // straight above the centre gives 270, then 360, wrapped to 0, and pickColor(0) is
                // red, the color drawn there.
                angle += 90;

                if (angle >= 360)
                {
                    angle -= 360;
                }
                // Rounding can give 360, which pickColor treats like 0.
                System.Drawing.Color c = pickColor((int)Math.Round(angle, MidpointRounding.AwayFromZero));
                this.ColorR = c.R;
                this.ColorG = c.G;
                this.ColorB = c.B;
                this.SelectedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)ColorR, (byte)ColorG, (byte)ColorB));
                this.RBox.Text = string.Format("{0}", ColorR);
                this.GBox.Text = string.Format("{0}", ColorG);
                this.BBox.Text = string.Format("{0}", ColorB);
                // RefreshAngle may hide the arrow through its last branch, so visibility is set
                // again after it for every ring pick.
                this.RefreshAngle();
                this.Arrow.Visibility = Visibility.Visible;
                this.RGB2HSL();
                applytimer.Start();
            }
        }

        private void Slider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // Brightness and period take no color math here; a change only schedules an apply.
            applytimer.Start();
        }

        private void ButtonHelpTag_MouseEnter(object sender, MouseEventArgs e)
        {
            Button tempButton = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(tempButton, Visibility.Visible);
        }

        private void ButtonHelpTag_MouseLeave(object sender, MouseEventArgs e)
        {
            Button tempButton = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(tempButton, Visibility.Hidden);
        }

        /// <summary>
        /// A file is loaded only when its Luminous section has a Note value equal to "Don't
        /// modify"; any other file is dropped without a message. Refresh then resyncs the views
        /// from ColorR, ColorG and ColorB without running UpdateHSLColor. Focus returns to
        /// LuminousGrid on every exit.
        /// </summary>
        private void LuminousLoadButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dialog.RestoreDirectory = true;
            bool? result = dialog.ShowDialog();
            // The clicked button's help tag is hidden once the dialog has closed.
            ButtonHelpTag_MouseLeave(sender, null);
            if (result == true)
            {
                if ((string)INIFile.ReadValue("Luminous", "Note", dialog.FileName) != "Don't modify")
                {
                    LuminousGrid.Focus();
                    return;
                }
                FeatureSetting.LuminousLoadButton(dialog);
                this.Refresh();
            }
            LuminousGrid.Focus();
        }

        private void LuminousSaveButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dialog.RestoreDirectory = true;
            bool? result = dialog.ShowDialog();
            ButtonHelpTag_MouseLeave(sender, null);
            if (result == true)
            {
                // An existing file at the chosen path is deleted before FeatureSetting writes. A
                // failure to delete is swallowed, and the save still goes ahead.
                if (File.Exists(dialog.FileName))
                {
                    try
                    {
                        File.Delete(dialog.FileName);
                    }
                    catch { }
                }
                FeatureSetting.LuminousSaveButton(dialog);
            }
            LuminousGrid.Focus();
        }

        /// <summary>
        /// A mutable holder for one double. Each HSL field has its own instance, and Val reads and
        /// writes the stored value.
        /// </summary>
        private class ClassDouble
        {
            private double _val;

            public ClassDouble()
            {
            }

            public double Val
            {
                get
                {
                    return this._val;
                }
                set
                {
                    this._val = value;
                }
            }
        }
    }
}
