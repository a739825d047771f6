using VellaTia.HardwareFeatures;
using VellaTia.MiscLIB;
using VellaTia.Sensor;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using static VellaTia.HardwareFeatures.Features;
using static VellaTia.Sensor.Sensor;

namespace VellaTia
{
    /// <summary>
    /// ThermalPage.xaml 的互動邏輯
    /// </summary>
    public partial class ThermalPage : Page, MyPage
    {
        /// <summary>
        /// ThermalPage實體
        /// </summary>
        public static ThermalPage thermalpage;
        /// <summary>
        /// The Sensor instance owned by the main window; every temperature, mode, source and curve
        /// table this page reads or edits lives on it, so changes made here are visible to every
        /// other user of that object.
        /// </summary>
        Sensor.Sensor sensor;
        /// <summary>
        /// 目前分頁
        /// </summary>
        internal int nowTabPageIndex;
        /// <summary>
        /// 目前風扇散熱政策
        /// </summary>
        Sensor.Sensor.FANMODE nowThermalPlan;
        /// <summary>
        /// Zero-based index (0 to 3) of the curve point being dragged or nudged;
        /// FANctrl_PreviewMouseLeftButtonUp uses it to pick the column of FAN_degree and
        /// FAN_percent to overwrite.
        /// </summary>
        int ctrlbtnIndex;
        /// <summary>
        /// 分頁索引
        /// </summary>
        internal FanControlButton[] TabCtrl;
        /// <summary>
        /// Maps a tab index to the row of FAN_degree, FAN_percent and FAN_criticalduty used in
        /// ECFanCustomize4p mode; it is not assigned in this class, and SetFANctrl stops before
        /// placing points while it is null.
        /// </summary>
        internal int[] ECTableControlMapping;
        /// <summary>
        /// 控制點
        /// </summary>
        internal Button[] ctrlbtn;
        /// <summary>
        /// 風扇溫度來源
        /// </summary>
        internal MyComboBox[] TsourceBox;
        /// <summary>
        /// A single context menu holding the Smart and Manual items; RefreshTabControl attaches
        /// this same instance to every tab in Customize mode, so its item order (Smart at 0, Manual
        /// at 1) must match FANMODEcustomize.
        /// </summary>
        ContextMenu FanCtrlContextMenu;
        /// <summary>
        /// Copies of the temperature labels' foreground colours, used to tint the live-temperature
        /// dot so it matches the label of the source it follows.
        /// </summary>
        SolidColorBrush CPUBrush, PCHBrush;
        SolidColorBrush SystemBrush, PeripheralBrush;
        TextBlock HelpNoteStr;
        /// <summary>
        /// Tab backgrounds: the selected tab gets ActiveColor, every other tab the semi-transparent
        /// NoActiveColor.
        /// </summary>
        Brush ActiveColor = new SolidColorBrush(Colors.Gray);
        Brush NoActiveColor = new SolidColorBrush(Color.FromArgb(88, 99, 99, 99));
        /// <summary>
        /// Graph origin and width in canvas pixels: x = orgX + temperature × LengthX / 100, so 0 °C
        /// is x 50, 100 °C is x 314, and 60 °C is 50 + 158.4 = 208.4.
        /// </summary>
        const double orgX = 50, LengthX = 264;
        /// <summary>
        /// Canvas y grows downward, so y = orgY − duty × LengthY / 100: 0 % is y 208, 100 % is y
        /// 13, and 50 % is 208 − 97.5 = 110.5.
        /// </summary>
        const double orgY = 208, LengthY = 195;
        /// <summary>
        /// radius is half a point button, so a button's centre is its Left/Top plus 10, and the
        /// "−10" in SetFANctrl turns a centre into a Left/Top. gapX is 13.2 px, which is 5 °C at
        /// 2.64 px per degree, the minimum horizontal gap kept between neighbouring points.
        /// </summary>
        const double radius = 10, gapX = 13.2;
        /// <summary>
        /// Limits for the first point's centre: x 102.8 is (102.8 − 50) / 2.64 = 20 °C and y 169 is
        /// (208 − 169) / 1.95 = 20 %, so point 1 cannot be dragged below 20 °C or below 20 % duty.
        /// </summary>
        double limitX = 102.8, limitY = 169;
        /// <summary>
        /// Fires every second to move the live-temperature dot.
        /// </summary>
        DispatcherTimer ShowThermalTimer;
        internal DispatcherTimer RefreshSmartInfoTimer;
        /// <summary>
        /// Half the width of the live-temperature dot, subtracted from its computed centre so the
        /// dot sits centred on the curve.
        /// </summary>
        double mmradius;
        /// <summary>
        /// 溫度來源
        /// </summary>
        public Canvas[] TSourceCanvas;
        /// <summary>
        /// Last Left and Top given to the live-temperature dot; being static, they are shared by
        /// every ThermalPage instance.
        /// </summary>
        static double currentFANbutton_oldLeft, currentFANbutton_oldTop;
        /// <summary>
        /// Drag flags: one for the fixed-duty rectangle and one for the curve points, set on
        /// button-down and cleared on button-up so that mouse-move handlers only act during a drag.
        /// </summary>
        private bool IsFixRPMMouseLeftButtonDown = false, IsFanctrlMouseLeftButtonDown = false;
        /// <summary>
        /// Current and button-down mouse positions, both relative to UICanvas.
        /// </summary>
        private Point mouseXY, mousedownXY;
        /// <summary>
        /// Offset from the mouse position to the dragged element's top-left corner at button-down;
        /// adding it to each new mouse position keeps the grab point under the cursor instead of
        /// snapping the corner to it.
        /// </summary>
        private Point deltaXY;
        /// <summary>
        /// Candidate Left/Top of the point being moved; passed by ref to FANctrl_Move, which clamps
        /// them in place, and then read by the FANctrlN_DrawLine methods, so the clamp must run
        /// before the draw.
        /// </summary>
        double newX, newY;
        /// <summary>
        /// Left and Top of the neighbouring point that bounds the current move.
        /// </summary>
        double leftX, topY;
        double FixRPMpictureBox_oldTop;
        /// <summary>
        /// Background thread that writes WMIXTUOC values after Apply; ThreadTimer_Tick watches it
        /// and clears the field when it finishes or times out.
        /// </summary>
        System.Threading.Thread FanControlThread;
        /// <summary>
        /// Polls FanControlThread every 500 ms; ThreadTimerCounter counts those ticks for the
        /// timeout.
        /// </summary>
        DispatcherTimer ThreadTimer;
        int ThreadTimerCounter;

        /// <summary>
        /// Constructor method
        /// </summary>
        public ThermalPage()
        {
            // Assigned before InitializeComponent because EndInit, which runs as part of XAML
            // loading, registers names through thermalpage.
            thermalpage = this;
            // Taken before InitializeComponent because EndInit reads sensor.FANZoneName and
            // sensor.FANName while building EC tabs.
            sensor = MainWindow.MainWin.sensor;
            InitializeComponent();
            // Needs the named controls created by InitializeComponent and the arrays filled by
            // EndInit, since it ends up calling RefreshTabControl.
            Page_Initial();
            FeatureSetting.LoadThermalPage();
        }

        /// <inheritdoc/>
        public override void EndInit()
        {
            // Lets the base finish initialisation before the XAML-declared controls are rearranged
            // below.
            base.EndInit();
            // EC models replace the five XAML tabs and source rows with Features.FanNum
            // runtime-built ones; other models keep the XAML set.
            if (Features.IsUseEC)
            {
                // Removes the five declared tab buttons so they cannot overlap the generated ones
                // at the same positions.
                ThermalPageLeftCanvas.Children.Remove(tabControl0);
                ThermalPageLeftCanvas.Children.Remove(tabControl1);
                ThermalPageLeftCanvas.Children.Remove(tabControl2);
                ThermalPageLeftCanvas.Children.Remove(tabControl3);
                ThermalPageLeftCanvas.Children.Remove(tabControl4);
                TemperatureSourceCanvas.Children.Remove(TSourceCanvas0);
                TemperatureSourceCanvas.Children.Remove(TSourceCanvas1);
                TemperatureSourceCanvas.Children.Remove(TSourceCanvas2);
                TemperatureSourceCanvas.Children.Remove(TSourceCanvas3);
                TemperatureSourceCanvas.Children.Remove(TSourceCanvas4);
                TemperatureSourceCanvas.Children.Remove(TsourceBox0);
                TemperatureSourceCanvas.Children.Remove(TsourceBox1);
                TemperatureSourceCanvas.Children.Remove(TsourceBox2);
                TemperatureSourceCanvas.Children.Remove(TsourceBox3);
                TemperatureSourceCanvas.Children.Remove(TsourceBox4);
                // Frees these names in the page's name scope so the generated canvases and combo
                // boxes can be registered under the same names below.
                UnregisterName("TSourceCanvas0");
                UnregisterName("TSourceCanvas1");
                UnregisterName("TSourceCanvas2");
                UnregisterName("TSourceCanvas3");
                UnregisterName("TSourceCanvas4");
                UnregisterName("TsourceBox0");
                UnregisterName("TsourceBox1");
                UnregisterName("TsourceBox2");
                UnregisterName("TsourceBox3");
                UnregisterName("TsourceBox4");
                Style fanControlButtonStyle = FindResource("FanControlButtonStyle") as Style;
                // Sized to FanNum; every later loop over TabCtrl or TsourceBox therefore covers
                // exactly the fans this model reports.
                TsourceBox = new MyComboBox[Features.FanNum];
                TabCtrl = new FanControlButton[Features.FanNum];
                TSourceCanvas = new Canvas[Features.FanNum];
                // Called after the arrays exist but before they are filled, and before ctrlbtn and
                // the brushes are set at the end of EndInit.
                FeatureSetting.InitThermalPageByModel();
                this.ReferenceSensorStr.FontSize = 12;
                // Builds one tab button, one source row canvas and one source combo box per fan.
                for (int c = 0; c < Features.FanNum; c++)
                {
                    TabCtrl[c] = new FanControlButton();
                    // The name ends with the fan index; tabControl_Click reads only the last
                    // character as the index, so this works for indexes 0 to 9.
                    TabCtrl[c].Name = "tabControl" + c;
                    TabCtrl[c].Content = sensor.FANZoneName[c];
                    // Tabs sit 78 px apart at y 296: 75 px of button plus a 3 px gap, so tab 0 is
                    // at x 0, tab 1 at x 78 and tab 2 at x 156.
                    TabCtrl[c].Margin = new Thickness(c * 78, 296, 0, 0);
                    TabCtrl[c].Width = 75;
                    TabCtrl[c].Height = 40;
                    TabCtrl[c].FontFamily = new FontFamily("Calibri");
                    TabCtrl[c].FontSize = 12;
                    TabCtrl[c].Style = fanControlButtonStyle;
                    // Shares the handler with the XAML tabs; it tells tabs apart by the trailing
                    // digit of Name.
                    TabCtrl[c].Click += new RoutedEventHandler(tabControl_Click);
                    ThermalPageLeftCanvas.Children.Add(TabCtrl[c]);//註冊事件，在SetFANctrl方法會需要用到
                    Canvas tsourceCanvas = new Canvas();
                    // Registered by name so FindName-style lookups elsewhere resolve the generated
                    // row as they would the XAML one.
                    tsourceCanvas.Name = "TSourceCanvas" + c;
                    tsourceCanvas.SnapsToDevicePixels = true;
                    tsourceCanvas.HorizontalAlignment = HorizontalAlignment.Left;
                    tsourceCanvas.VerticalAlignment = VerticalAlignment.Top;
                    tsourceCanvas.Width = 156;
                    tsourceCanvas.Height = 20;
                    // Rows stack 20 px apart from y 24: fan 0 at 24, fan 1 at 44, fan 2 at 64.
                    tsourceCanvas.Margin = new Thickness(0, 24 + (c * tsourceCanvas.Height), 0, 0);
                    thermalpage.RegisterName(tsourceCanvas.Name, tsourceCanvas);
                    TemperatureSourceCanvas.Children.Add(tsourceCanvas);
                    TSourceCanvas[c] = tsourceCanvas;
                    MyComboBox comboBox = new MyComboBox();
                    // TsourceBox_SelectionChanged reads the fan index from this name's last
                    // character.
                    comboBox.Name = "TsourceBox" + c;
                    comboBox.Background = new SolidColorBrush(Colors.Black);
                    comboBox.Foreground = new SolidColorBrush(Colors.White);
                    comboBox.HorizontalAlignment = HorizontalAlignment.Left;
                    comboBox.VerticalAlignment = VerticalAlignment.Top;
                    comboBox.Margin = new Thickness(72, 0, 0, 0);
                    comboBox.Width = 59;
                    comboBox.Height = 16;
                    comboBox.FontFamily = new FontFamily("Calibri");
                    comboBox.FontSize = 10;
                    comboBox.SelectionChanged += new SelectionChangedEventHandler(TsourceBox_SelectionChanged);
                    thermalpage.RegisterName(comboBox.Name, comboBox);
                    TSourceCanvas[c].Children.Add(comboBox);//註冊事件，在SetFANctrl方法會需要用到
                    TsourceBox[c] = comboBox;
                    // EC boxes offer only CPU and PCH, so a selected index casts directly to
                    // ECFANSOURCE.
                    TsourceBox[c].Items.Add("CPU");
                    TsourceBox[c].Items.Add("PCH");
                    // Label showing the fan's name at the left of its source row, to the left of
                    // the combo box placed at x 72.
                    var FanName = new TextBlock();
                    FanName.Text = sensor.FANName[c];
                    Canvas.SetLeft(FanName, 0);
                    FanName.HorizontalAlignment = HorizontalAlignment.Left;
                    FanName.VerticalAlignment = VerticalAlignment.Top;
                    FanName.Background = new SolidColorBrush(Colors.Transparent);
                    FanName.Foreground = new SolidColorBrush(Colors.White);
                    FanName.FontFamily = new FontFamily("Calibri");
                    FanName.FontSize = 12;
                    TSourceCanvas[c].Children.Add(FanName);
                }
            }
            else
            {
                // Non-EC models use the five declared tabs and boxes regardless of FanNum;
                // Page_Initial fills their items.
                TsourceBox = new MyComboBox[] { TsourceBox0, TsourceBox1, TsourceBox2, TsourceBox3, TsourceBox4 };
                TabCtrl = new FanControlButton[] { tabControl0, tabControl1, tabControl2, tabControl3, tabControl4 };
            }
            // The four curve points in left-to-right order; index i matches column i of FAN_degree
            // and FAN_percent.
            ctrlbtn = new Button[] { FANctrl1, FANctrl2, FANctrl3, FANctrl4 };
            // New brushes built from the label colours, so the EC branch of Page_Initial can later
            // grey out TempSystemStr and TempPeripheralStr without changing the dot colours
            // captured here.
            CPUBrush = new SolidColorBrush(((SolidColorBrush)TempCPUStr.Foreground).Color);
            PCHBrush = new SolidColorBrush(((SolidColorBrush)TempPCHStr.Foreground).Color);
            SystemBrush = new SolidColorBrush(((SolidColorBrush)TempSystemStr.Foreground).Color);
            PeripheralBrush = new SolidColorBrush(((SolidColorBrush)TempPeripheralStr.Foreground).Color);
            // Read here, after XAML loading, because the dot's Width is only known once the
            // control exists.
            mmradius = currentFANbutton.Width / 2;
            // Tab 0 starts highlighted, matching nowTabPageIndex, which starts at 0.
            tabControl0.Background = ActiveColor;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Handles Smart/Manual choices from the shared tab context menu.
            MenuItem menuItem = sender as MenuItem;
            // The submode is the item's position in its menu: Smart is 0 and Manual is 1, matching
            // the order built in FanCtrlContextMenuSetup.
            var customize_mode = (Sensor.Sensor.FANMODEcustomize)(menuItem.Parent as ContextMenu).Items.IndexOf(menuItem);
            // Picking the submode already in effect does nothing.
            if (customize_mode != sensor.FANcustomize_mode[nowTabPageIndex])
            {
                // Always applies to the tab at nowTabPageIndex. The label becomes the zone name
                // (EC) or fan name, a line break, then the chosen submode, for example "CPU
                // Fan\r\nManual".
                TabCtrl[nowTabPageIndex].Content = (Features.IsUseEC ? sensor.FANZoneName : sensor.FANName)[nowTabPageIndex] + "\r\n" + menuItem.Header.ToString();
                sensor.FANcustomize_mode[nowTabPageIndex] = customize_mode;
                // Redraws the graph: Manual shows the fixed-duty bar and Smart shows the curve
                // points.
                SetFANctrl();
            }
        }

        void Page_Initial()
        {
            // Binds the four temperature labels to the Sensor properties with a "°C" suffix, so 45
            // is shown as 45°C and updates whenever the sensor raises change notification.
            Binding tempcputext = new Binding()
            {
                Source = sensor,
                StringFormat = "{0}°C",
                Path = new PropertyPath(
                    "TEMPERATURE_CPU", new object[] { })
            };
            TempCPUStr.SetBinding(TextBlock.TextProperty, tempcputext);
            Binding temppchtext = new Binding()
            {
                Source = sensor,
                StringFormat = "{0}°C",
                Path = new PropertyPath(
                    "TEMPERATURE_PCH", new object[] { })
            };
            TempPCHStr.SetBinding(TextBlock.TextProperty, temppchtext);
            Binding tempsystemtext = new Binding()
            {
                Source = sensor,
                StringFormat = "{0}°C",
                Path = new PropertyPath(
                    "TEMPERATURE_SYSTEM", new object[] { })
            };
            TempSystemStr.SetBinding(TextBlock.TextProperty, tempsystemtext);
            Binding tempperipheraltext = new Binding()
            {
                Source = sensor,
                StringFormat = "{0}°C",
                Path = new PropertyPath(
                    "TEMPERATURE_PERIPHERAL", new object[] { })
            };
            TempPeripheralStr.SetBinding(TextBlock.TextProperty, tempperipheraltext);

            // The item order defines the FANMODE mapping used throughout: index 0 Quiet, 1 Stable,
            // 2 Full Speed, 3 Customize; handlers compare (int)FAN_mode <= 2 to mean "not
            // Customize".
            FanControlModeBox.Items.Add("Quiet");
            FanControlModeBox.Items.Add("Stable");
            FanControlModeBox.Items.Add("Full Speed");
            // When customisation is disabled the list has three items, so index 3 never exists and
            // Reload_MultiLanguage checks Count before localising it.
            if (!Features.NoUseFanCustomize) FanControlModeBox.Items.Add("Customize");
            if (Features.IsUseEC)
            {
                // EC models only offer CPU and PCH sources, so the system and peripheral readings
                // are dimmed.
                TempSystemStr.Foreground = TempPeripheralStr.Foreground = new SolidColorBrush(Colors.DimGray);
                // The current mode comes from the sensor, and its index selects the combo item.
                nowThermalPlan = sensor.GetCurrentFanMode();
                FanControlModeBox.SelectedIndex = (int)nowThermalPlan;
                // Records the current selection as the saved baseline of this MyComboBox.
                FanControlModeBox.SaveIndex();

            }
            else
            {
                // With OCSupport the mode is read back through WMIXTUOC id 0x20B0 and cast to
                // FANMODE; otherwise nowThermalPlan keeps its default value 0, Quiet.
                if (Features.OCSupport)
                    nowThermalPlan = (FANMODE)WMIXTUOC.GetXTU(0x20B0);
                FanControlModeBox.SelectedIndex = (int)nowThermalPlan;
                // Four sources in FANSOURCE order; RefreshTabControl and
                // TsourceBox_SelectionChanged shift indexes by one when the PCH entry is hidden.
                TsourceBox0.Items.Add("CPU"); TsourceBox0.Items.Add("PCH"); TsourceBox0.Items.Add("System"); TsourceBox0.Items.Add("Peripheral");
                TsourceBox0.SelectedIndex = 0;
                TsourceBox1.Items.Add("CPU"); TsourceBox1.Items.Add("PCH"); TsourceBox1.Items.Add("System"); TsourceBox1.Items.Add("Peripheral");
                TsourceBox1.SelectedIndex = 0;
                TsourceBox2.Items.Add("CPU"); TsourceBox2.Items.Add("PCH"); TsourceBox2.Items.Add("System"); TsourceBox2.Items.Add("Peripheral");
                TsourceBox2.SelectedIndex = 0;
                TsourceBox3.Items.Add("CPU"); TsourceBox3.Items.Add("PCH"); TsourceBox3.Items.Add("System"); TsourceBox3.Items.Add("Peripheral");
                TsourceBox3.SelectedIndex = 0;
                TsourceBox4.Items.Add("CPU"); TsourceBox4.Items.Add("PCH"); TsourceBox4.Items.Add("System"); TsourceBox4.Items.Add("Peripheral");
                TsourceBox4.SelectedIndex = 0;
                // X axis along y 208 from x 50 to 314, and Y axis along x 50 from y 208 up to 13,
                // matching orgX, orgY, LengthX and LengthY.
                Xaxis.X1 = orgX; Xaxis.Y1 = orgY; Xaxis.X2 = 314; Xaxis.Y2 = orgY;
                Yaxis.X1 = orgX; Yaxis.Y1 = orgY; Yaxis.X2 = orgX; Yaxis.Y2 = 13;
                // Draws ten tick marks on each axis; LengthX / radius is 26.4 px, so each tick is
                // 10 °C, and i × LengthY / radius steps 19.5 px, so each tick is 10 %.
                for (int i = 1; i <= 10; i++) //先畫水平線... 
                {
                    int j;
                    // Even ticks are 4 px long and odd ticks 2 px, so every 20 °C or 20 % gets a
                    // longer mark.
                    if (i % 2 == 0) j = 4; else j = 2;
                    // X-axis tick i at x = 50 + i × 26.4, hanging j pixels below the axis; the
                    // tick for i = 5 is at x 182, which is 50 °C.
                    Line line1 = new Line()
                    {
                        Stroke = Brushes.Gray,
                        StrokeThickness = 1,
                        X1 = orgX + i * (LengthX / radius),
                        Y1 = orgY + j,
                        X2 = orgX + i * (LengthX / radius),
                        Y2 = orgY
                    };
                    UICanvas.Children.Add(line1);
                    // Y-axis tick i at y = 208 − i × 19.5, reaching j pixels left of the axis; the
                    // tick for i = 10 is at y 13, which is 100 %.
                    line1 = new Line()
                    {
                        Stroke = Brushes.Gray,
                        StrokeThickness = 1,
                        X1 = orgX - j,
                        Y1 = (orgY) - (i * LengthY / radius),
                        X2 = orgX,
                        Y2 = (orgY) - (i * LengthY / radius)
                    };
                    UICanvas.Children.Add(line1);
                }
            }

            // The degree/percent tag only shows while a point is hovered, focused or dragged.
            TagStr.Visibility = TagLine1.Visibility = TagLine2.Visibility = Visibility.Hidden;
            // Also calls RefreshTabControl, which needs TabCtrl and TsourceBox from EndInit.
            FanCtrlContextMenuSetup();

            // Hands the current mode and this page to the sensor before the first redraw.
            sensor.ConfigSetting(nowThermalPlan, this);
            // ECFanCustomize4p models show the PWM source checkboxes, filled from the sensor's bit
            // masks.
            if (Features.ECFanCustomize4p)
            {
                PWMCanvas.IsEnabled = true;
                PWMCanvas.Visibility = Visibility.Visible;
                RefreshPWMCheckBox();
            }

            // Places the live dot once right away instead of waiting a full second for the first
            // tick.
            ShowThermalTimer_Tick(null, null);
            ShowThermalTimer = new DispatcherTimer();
            ShowThermalTimer.Interval = TimeSpan.FromMilliseconds(1000);
            ShowThermalTimer.Tick += ShowThermalTimer_Tick;
            ShowThermalTimer.Start();
        }
        #region Fan Control Picture
        /// <summary>
        /// Get current fanpicture position
        /// </summary>
        /// <param name="tmp"> temperature </param>
        double currentFANPos(double tmp)
        {
            // Returns a y for a given canvas x: default is the first point's centre y, used when x
            // is at or left of that point.
            double yPos = (double)ctrlbtn[0].GetValue(Canvas.TopProperty) + radius;

            // For x strictly right of point i and at or left of point i+1, the result is point
            // i+1's centre y, a step curve rather than an interpolation.
            if (tmp > ((double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius) && tmp <= ((double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius))
                yPos = (double)ctrlbtn[1].GetValue(Canvas.TopProperty) + radius;
            else if (tmp > ((double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius) && tmp <= ((double)ctrlbtn[2].GetValue(Canvas.LeftProperty) + radius))
                yPos = (double)ctrlbtn[2].GetValue(Canvas.TopProperty) + radius;
            else if (tmp > ((double)ctrlbtn[2].GetValue(Canvas.LeftProperty) + radius) && tmp <= ((double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius))
                yPos = (double)ctrlbtn[3].GetValue(Canvas.TopProperty) + radius;
            else if (tmp > ((double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius))
                yPos = 13;
            return yPos;
        }
        void SetCurrentCircleBrush(Color color)
        {
            // A radial brush filled with the given colour from the centre to half the radius, then
            // fading to semi-transparent white at the rim.
            RadialGradientBrush brush = new RadialGradientBrush();
            brush.GradientOrigin = new Point(0.5, 0.5);
            brush.Center = new Point(0.5, 0.5);
            brush.RadiusX = 0.5;
            brush.RadiusY = 0.5;
            brush.GradientStops.Add(new GradientStop(color, 0.0));
            brush.GradientStops.Add(new GradientStop(color, 0.5));
            brush.GradientStops.Add(new GradientStop(Color.FromArgb(0x8F, 255, 255, 255), 1.0));
            // Stored under the same resource key that ShowCurrentButton replaces with the plain
            // source brushes.
            this.Resources["CurrentCircleBrush"] = brush;
        }
        /// <summary>
        /// Show current fanpicture
        /// </summary>
        void ShowCurrentButton()
        {
            // Becomes the temperature, then is turned into a canvas x.
            double tmp = 0;
            Control targetCtrl = currentFANbutton;
            // (gx1, gy1) to (gx2, gy2) is the curve segment the dot lies on; the defaults span the
            // whole graph from the origin to the top-right corner.
            double gx1 = orgX, gy1 = orgY, gx2 = 314, gy2 = 13;

            // With the fixed-duty bar shown there is no curve to follow, so the dot is left where
            // it is.
            if (FixRPMRectangle.Visibility == Visibility.Visible) return;

            //算出溫度然後又溫度算出位置
            if (Features.IsUseEC)
            {
                // 4-point EC models do not move the dot.
                if (Features.ECFanCustomize4p) return;

                // EC sources are only CPU or PCH; any other value leaves tmp at 0 and the brush
                // unchanged, so the dot sits at x 50.
                if (sensor.EC_FAN_source[nowTabPageIndex] == Sensor.Sensor.ECFANSOURCE.CPU)
                {
                    tmp = sensor.TEMPERATURE_CPU;
                    Resources["CurrentCircleBrush"] = CPUBrush;
                }
                else if (sensor.EC_FAN_source[nowTabPageIndex] == Sensor.Sensor.ECFANSOURCE.PCH)
                {
                    tmp = sensor.TEMPERATURE_PCH;
                    Resources["CurrentCircleBrush"] = PCHBrush;
                }

                // Converts degrees to canvas x; 60 °C gives 50 + 60 × 264 / 100 = 208.4.
                tmp = orgX + (tmp * LengthX / 100);


                // Left of the first point the curve is flat at the first point's height, from the
                // y axis to that point.
                if (tmp <= ((double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius))
                {
                    gx1 = orgX;
                    gy1 = gy2 = (double)ctrlbtn[0].GetValue(Canvas.TopProperty) + radius;
                    gx2 = (double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius;
                }
                else if (tmp <= ((double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius))
                {
                    // EC curves use points 1, 2 and 4 (ctrlbtn 0, 1, 3); with point 2 hidden the
                    // segment runs straight from point 1 to point 4.
                    if (ctrlbtn[1].Visibility == Visibility.Visible)
                    {
                        gx1 = (double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius;
                        gy1 = (double)ctrlbtn[0].GetValue(Canvas.TopProperty) + radius;
                        gx2 = (double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius;
                        gy2 = (double)ctrlbtn[1].GetValue(Canvas.TopProperty) + radius;
                    }
                    else
                    {
                        gx1 = (double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius;
                        gy1 = (double)ctrlbtn[0].GetValue(Canvas.TopProperty) + radius;
                        gx2 = (double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius;
                        gy2 = (double)ctrlbtn[3].GetValue(Canvas.TopProperty) + radius;
                    }
                }
                else if (tmp <= ((double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius))
                {
                    if (ctrlbtn[1].Visibility == Visibility.Visible)
                    {
                        gx1 = (double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius;
                        gy1 = (double)ctrlbtn[1].GetValue(Canvas.TopProperty) + radius;
                        gx2 = (double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius;
                        gy2 = (double)ctrlbtn[3].GetValue(Canvas.TopProperty) + radius;
                    }
                    else
                    {
                        gx1 = (double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius;
                        gy1 = (double)ctrlbtn[0].GetValue(Canvas.TopProperty) + radius;
                        gx2 = (double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius;
                        gy2 = (double)ctrlbtn[3].GetValue(Canvas.TopProperty) + radius;
                    }
                }
                else
                {
                    // Right of the last point the line is flat at that point's height out to x
                    // 314.
                    gx1 = (double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius;
                    gy1 = (double)ctrlbtn[3].GetValue(Canvas.TopProperty) + radius;
                    gx2 = 314;
                    gy2 = gy1;
                }

                // Centres the dot on x by subtracting half its width.
                targetCtrl.SetValue(Canvas.LeftProperty, tmp - mmradius);
                // On a flat segment y is that segment's height; otherwise y is linearly
                // interpolated. Example: segment (150, 150) to (250, 100) and x 208.4 give 150 −
                // 50 × 58.4 / 100 = 120.8, then minus mmradius for the top edge.
                if (gy1 == gy2)
                    targetCtrl.SetValue(Canvas.TopProperty, gy2 - mmradius);
                else
                    targetCtrl.SetValue(Canvas.TopProperty, gy1 - ((gy1 - gy2) * (tmp - gx1) / (gx2 - gx1)) - mmradius);

                if (((double)targetCtrl.GetValue(Canvas.LeftProperty) != currentFANbutton_oldLeft) || ((double)targetCtrl.GetValue(Canvas.LeftProperty) != currentFANbutton_oldTop))
                {
                    // Keeps the last placed position in the static fields.
                    currentFANbutton_oldLeft = (double)targetCtrl.GetValue(Canvas.LeftProperty);
                    currentFANbutton_oldTop = (double)targetCtrl.GetValue(Canvas.TopProperty);
                }
            }
            else
            {
                // In Customize the dot follows the source chosen for this fan and takes that
                // source's colour.
                if (sensor.FAN_mode[nowTabPageIndex] == Sensor.Sensor.FANMODE.Customize)
                {
                    if (sensor.FAN_source[nowTabPageIndex] == Sensor.Sensor.FANSOURCE.CPU)
                    {
                        tmp = sensor.TEMPERATURE_CPU;
                        Resources["CurrentCircleBrush"] = CPUBrush;
                    }
                    else if (sensor.FAN_source[nowTabPageIndex] == Sensor.Sensor.FANSOURCE.PCH)
                    {
                        tmp = sensor.TEMPERATURE_PCH;
                        Resources["CurrentCircleBrush"] = PCHBrush;
                    }
                    else if (sensor.FAN_source[nowTabPageIndex] == Sensor.Sensor.FANSOURCE.System)
                    {
                        tmp = sensor.TEMPERATURE_SYSTEM;
                        Resources["CurrentCircleBrush"] = SystemBrush;
                    }
                    else if (sensor.FAN_source[nowTabPageIndex] == Sensor.Sensor.FANSOURCE.Peripheral)
                    {
                        tmp = sensor.TEMPERATURE_PERIPHERAL;
                        Resources["CurrentCircleBrush"] = PeripheralBrush;
                    }
                }
                else
                {
                    // Preset modes always follow the CPU temperature.
                    tmp = sensor.TEMPERATURE_CPU;
                    Resources["CurrentCircleBrush"] = CPUBrush;
                }

                // Same degree-to-x conversion as the EC branch: 0 °C gives 50 and 100 °C gives
                // 314.
                tmp = orgX + (tmp * LengthX / 100);

                // Left of point 1 the dot rides the horizontal line drawn by graphDrawLine at
                // point 1's height.
                if (tmp <= ((double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius))
                {
                    gx1 = orgX;
                    gy1 = gy2 = (double)ctrlbtn[0].GetValue(Canvas.TopProperty) + radius;
                    gx2 = (double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius;
                }
                else if (tmp > ((double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius) && tmp <= ((double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius))
                {
                    gx1 = (double)ctrlbtn[0].GetValue(Canvas.LeftProperty) + radius;
                    gy1 = (double)ctrlbtn[0].GetValue(Canvas.TopProperty) + radius;
                    gx2 = (double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius;
                    gy2 = (double)ctrlbtn[1].GetValue(Canvas.TopProperty) + radius;
                }
                else if (tmp > ((double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius) && tmp <= ((double)ctrlbtn[2].GetValue(Canvas.LeftProperty) + radius))
                {
                    gx1 = (double)ctrlbtn[1].GetValue(Canvas.LeftProperty) + radius;
                    gy1 = (double)ctrlbtn[1].GetValue(Canvas.TopProperty) + radius;
                    gx2 = (double)ctrlbtn[2].GetValue(Canvas.LeftProperty) + radius;
                    gy2 = (double)ctrlbtn[2].GetValue(Canvas.TopProperty) + radius;
                }
                else if (tmp > ((double)ctrlbtn[2].GetValue(Canvas.LeftProperty) + radius) && tmp <= ((double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius))
                {
                    gx1 = (double)ctrlbtn[2].GetValue(Canvas.LeftProperty) + radius;
                    gy1 = (double)ctrlbtn[2].GetValue(Canvas.TopProperty) + radius;
                    gx2 = (double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius;
                    gy2 = (double)ctrlbtn[3].GetValue(Canvas.TopProperty) + radius;
                }
                else if (tmp > ((double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius))
                {
                    // Past point 4 the target is (314, 13), the 100 °C / 100 % corner, so the dot
                    // climbs toward full duty.
                    gx1 = (double)ctrlbtn[3].GetValue(Canvas.LeftProperty) + radius;
                    gy1 = (double)ctrlbtn[3].GetValue(Canvas.TopProperty) + radius;
                    gx2 = 314;
                    gy2 = 13;
                }


                // Same centring as the EC branch.
                targetCtrl.SetValue(Canvas.LeftProperty, tmp - mmradius);

                // Flat only when both ends have equal y, for example left of point 1; otherwise
                // the same linear interpolation as above.
                if (gy1 == gy2)
                    targetCtrl.SetValue(Canvas.TopProperty, gy2 - mmradius);
                else
                    targetCtrl.SetValue(Canvas.TopProperty, gy1 - ((gy1 - gy2) * (tmp - gx1) / (gx2 - gx1)) - mmradius);

                if (((double)targetCtrl.GetValue(Canvas.LeftProperty) != currentFANbutton_oldLeft) || ((double)targetCtrl.GetValue(Canvas.LeftProperty) != currentFANbutton_oldTop))
                {
                    currentFANbutton_oldLeft = (double)targetCtrl.GetValue(Canvas.LeftProperty);
                    currentFANbutton_oldTop = (double)targetCtrl.GetValue(Canvas.TopProperty);
                }
            }
        }
        void ShowThermalTimer_Tick(object sender, EventArgs e)
        {
            // Does nothing unless MainMenu.Running[3] is set, so the dot is not recalculated while
            // that flag is off.
            if (!MainMenu.Running[3]) return;

            ShowCurrentButton();
        }
        internal void RefreshSmartInfoTimer_Tick(object sender, EventArgs e)
        {
            // Same MainMenu.Running[3] gate, then refreshes disk SMART information through
            // FeatureSetting.
            if (!MainMenu.Running[3]) return;

            FeatureSetting.RefreshDiskSmartInfo();
        }

        #endregion
        #region ButtonHelpTag
        /// <summary>
        /// 綁定按鈕滑鼠滑進滑出事件訂閱的方法,顯示/隱藏 按鈕說明的Tag
        /// </summary>
        void ButtonHelpTag_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            // The main window draws the help tag for the hovered button; leaving the button hides
            // it again.
            MainWindow.MainWin.ShowButtonHelpTag(btn, Visibility.Visible);
        }

        void ButtonHelpTag_MouseLeave(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(btn, Visibility.Hidden);
        }
        #endregion
        #region FanControl method
        void RefreshTabControl()
        {
            // Resets every used fan to the page-wide mode and refreshes its tab label, context
            // menu and source selection.
            for (int i = 0; i < TabCtrl.Length; i++)
            {
                // Fans marked NoUse keep their mode and labels untouched.
                if (sensor.FAN_mode[i] != Sensor.Sensor.FANMODE.NoUse)
                {
                    // Detached so that setting SelectedIndex below does not run
                    // TsourceBox_SelectionChanged, which would write the source back and redraw.
                    TsourceBox[i].SelectionChanged -= new SelectionChangedEventHandler(TsourceBox_SelectionChanged);
                    // A mode change applies to every used fan at once; there is no per-fan mode.
                    sensor.FAN_mode[i] = nowThermalPlan;
                    // EC tabs are labelled with zone names and others with fan names.
                    if (Features.IsUseEC)
                        TabCtrl[i].Content = sensor.FANZoneName[i];
                    else
                        TabCtrl[i].Content = sensor.FANName[i];
                    // Only Customize tabs get the Smart/Manual menu; IsDropDown and Refresh update
                    // how the FanControlButton draws.
                    if (sensor.FAN_mode[i] == FANMODE.Customize)
                    {
                        // The menu is null until FanCtrlContextMenuSetup has run, in which case
                        // the Customize extras are skipped.
                        if (FanCtrlContextMenu != null)
                        {
                            TabCtrl[i].ContextMenu = FanCtrlContextMenu;
                            TabCtrl[i].HorizontalContentAlignment = HorizontalAlignment.Center;
                            // Appends the current submode, for example "Fan1\r\nSmart", using the
                            // menu item at the FANcustomize_mode index.
                            TabCtrl[i].Content += "\r\n" + (TabCtrl[i].ContextMenu.Items[(int)sensor.FANcustomize_mode[i]] as MenuItem).Header.ToString();
                            TabCtrl[i].IsDropDown = true;
                            TabCtrl[i].Refresh();
                        }
                    }
                    else
                    {
                        // Preset modes drop the menu so right-clicking the tab offers nothing.
                        TabCtrl[i].ContextMenu = null;
                        TabCtrl[i].IsDropDown = false;
                        TabCtrl[i].Refresh();
                    }
                    try
                    {
                        // EC boxes show the fan's default EC source. On non-EC models with
                        // VPCH_Display off, the PCH item is missing, so sources after CPU shift
                        // down one: FAN_source 2 (System) selects index 1.
                        if (Features.IsUseEC)
                            TsourceBox[i].SelectedIndex = (int)sensor.default_EC_FAN_source[i];
                        else
                            if (!Features.VPCH_Display && (int)sensor.FAN_source[i] > 0)
                            TsourceBox[i].SelectedIndex = (int)sensor.FAN_source[i] - 1;
                        else
                            TsourceBox[i].SelectedIndex = (int)sensor.FAN_source[i];
                    }
                    catch
                    {
                        // Any exception while selecting falls back to the first item.
                        TsourceBox[i].SelectedIndex = 0;
                    }
                    // Reattached after the programmatic change so user choices are handled again.
                    TsourceBox[i].SelectionChanged += new SelectionChangedEventHandler(TsourceBox_SelectionChanged);
                }
            }
        }
        void FanControlModeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo index maps straight to FANMODE: 0 Quiet, 1 Stable, 2 FullSpeed, 3 Customize.
            nowThermalPlan = (Sensor.Sensor.FANMODE)FanControlModeBox.SelectedIndex;
            // The per-fan source panel is only meaningful for Customize on non-EC models.
            if (nowThermalPlan == Sensor.Sensor.FANMODE.Customize && !Features.IsUseEC)
                TemperatureSourceCanvas.Visibility = Visibility.Visible;
            else
                TemperatureSourceCanvas.Visibility = Visibility.Hidden;
            // Order matters: RefreshTabControl writes the new mode into FAN_mode, which SetFANctrl
            // and ShowCurrentButton then read.
            RefreshTabControl();
            SetFANctrl();//重畫線及方塊
            ShowCurrentButton();
        }
        void tabControl_Click(object sender, RoutedEventArgs e)
        {
            // Tab buttons are named with a trailing digit, for example tabControl2, giving index
            // 2.
            FanControlButton btn = sender as FanControlButton;
            int newtabindex = int.Parse(btn.Name.Substring(btn.Name.Length - 1, 1));
            // Non-EC models skip redrawing when the clicked tab is already current; EC models
            // always redraw, which TsourceBox_SelectionChanged relies on to show a new source.
            if (!Features.IsUseEC && newtabindex == nowTabPageIndex)
            {//SIO機種，如果當前頁面等於目標頁面就不用refresh
                return;
            }
            else
                nowTabPageIndex = newtabindex;

            // Exactly one tab, the current one, gets the active background.
            for (int i = 0; i < TabCtrl.Length; i++)
            {
                if (i == nowTabPageIndex)
                    TabCtrl[i].Background = ActiveColor;
                else
                    TabCtrl[i].Background = NoActiveColor;
            }
            // Shows the new tab's curve and moves the dot to its source temperature.
            SetFANctrl();//重畫線及方塊
            ShowCurrentButton();
            // Hides a tag left over from the previous tab.
            TagStr.Visibility = Visibility.Hidden;
        }

        internal void JoinTextBlock(TextBlock textblock1, TextBlock textblock2)
        {
            // Measure and Arrange force a layout pass so ActualWidth is valid even before the page
            // has been rendered.
            textblock1.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            textblock1.Arrange(new Rect(textblock1.DesiredSize));
            Thickness thickness = textblock2.Margin;
            // Places textblock2 12 px to the right of textblock1's end, so a localised label such
            // as "System:" never overlaps its value.
            thickness.Left = textblock1.Margin.Left + textblock1.ActualWidth + 12;
            textblock2.Margin = thickness;
        }

        public MyPage page()
        {
            // Always returns the static instance, not necessarily the object this is called on.
            return thermalpage;
        }

        void FanCtrlContextMenuSetup()
        {
            // Built once; Reload_MultiLanguage later relabels its items in place.
            FanCtrlContextMenu = new ContextMenu();
            FanCtrlContextMenu.FontFamily = new FontFamily("Calibri");
            FanCtrlContextMenu.FontSize = 13;
            // Items are added Smart first, then Manual; MenuItem_Click and RefreshTabControl index
            // the menu by FANMODEcustomize, so this order must match.
            MenuItem item = new MenuItem();
            item.Name = "Smart";
            item.Header = FindResource("Thermal_Smart");
            item.Click += new RoutedEventHandler(MenuItem_Click);
            FanCtrlContextMenu.Items.Add(item);
            item = new MenuItem();
            item.Name = "Manual";
            item.Header = FindResource("Thermal_Manual");
            item.Click += new RoutedEventHandler(MenuItem_Click);
            FanCtrlContextMenu.Items.Add(item);
            // Opens below the tab it is attached to.
            FanCtrlContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            FanCtrlContextMenu.IsOpen = false;

            // Now that the menu exists, tabs in Customize mode can receive it.
            RefreshTabControl();
        }

        /// <summary>
        /// Reload MultiLanguage
        /// </summary>
        public void Reload_MultiLanguage()
        {
            // Matches the menu width to a tab scaled by the window's layout scale.
            FanCtrlContextMenu.Width = tabControl0.Width * MainWindow.LayoutScale;
            for (int i = 0; i < FanCtrlContextMenu.Items.Count; i++)
            {
                MenuItem item = FanCtrlContextMenu.Items[i] as MenuItem;
                // Items are told apart by their Name, not position, when relabelling.
                if (item.Name == "Smart")
                    item.Header = FindResource("Thermal_Smart");
                else
                    item.Header = FindResource("Thermal_Manual");
            }
            // Japanese text uses a smaller font on the defaults button.
            if (MainWindow.currentLanguage == "ja-JP")
                ThermalDefaultButton.FontSize = 13;
            else
                ThermalDefaultButton.FontSize = 16;
            // The Tag strings are the help text shown by ButtonHelpTag_MouseEnter.
            ThermalLoadButton.Tag = FindResource("Common_LoadTag");
            ThermalSaveButton.Tag = FindResource("Common_SaveTag");
            ThermalDefaultButton.Tag = FindResource("Common_BIOSDefaultTag");
            ThermalApplyButton.Tag = FindResource("Common_ApplyTag");

            // Detached so that replacing the items below does not count as a user mode change and
            // trigger RefreshTabControl and a redraw.
            FanControlModeBox.SelectionChanged -= FanControlModeBox_SelectionChanged;
            // Replacing items can disturb the selection, so the index is saved and restored.
            int selectedIndex = FanControlModeBox.SelectedIndex;
            FanControlModeBox.Items[0] = FindResource("Thermal_Silent");
            FanControlModeBox.Items[1] = FindResource("Thermal_Performance");
            FanControlModeBox.Items[2] = FindResource("Thermal_FullSpeed");
            // The fourth item exists only when customisation is enabled.
            if (FanControlModeBox.Items.Count > 3) FanControlModeBox.Items[3] = FindResource("Thermal_Customize");
            FanControlModeBox.SelectedIndex = selectedIndex;
            FanControlModeBox.SelectionChanged += FanControlModeBox_SelectionChanged;
            // After relabelling, JoinTextBlock moves each temperature value to follow its new
            // label width.
            SystemStr.Text = FindResource("Thermal_System") + ":";
            JoinTextBlock(SystemStr, TempSystemStr);
            PeripheralStr.Text = FindResource("Thermal_Peripheral") + ":";
            JoinTextBlock(PeripheralStr, TempPeripheralStr);

            // Only non-EC boxes have the four-item list; EC boxes keep the untranslated CPU/PCH
            // pair.
            if (!Features.IsUseEC)
            {
                foreach (MyComboBox comboBox in TsourceBox)
                {
                    comboBox.SelectionChanged -= new SelectionChangedEventHandler(TsourceBox_SelectionChanged);
                    selectedIndex = comboBox.SelectedIndex;
                    // Items 2 and 3 are System and Peripheral; CPU and PCH stay untranslated.
                    if (comboBox.Items.Count == 4)
                    {
                        comboBox.Items[2] = FindResource("Thermal_System");
                        comboBox.Items[3] = FindResource("Thermal_Peripheral");
                    }
                    comboBox.SelectedIndex = selectedIndex;
                    comboBox.SelectionChanged += new SelectionChangedEventHandler(TsourceBox_SelectionChanged);
                }
            }

            // Relabels the Smart/Manual items of any tab that has the menu attached.
            foreach (FanControlButton btn in TabCtrl)
            {
                if (btn.ContextMenu != null)
                {
                    (btn.ContextMenu.Items[0] as MenuItem).Header = FindResource("Thermal_Smart");
                    (btn.ContextMenu.Items[1] as MenuItem).Header = FindResource("Thermal_Manual");
                }
            }

            for (int i = 0; i < TabCtrl.Length; i++)
            {
                // Rebuilds Customize tab labels with the translated submode; this reads the tab's
                // ContextMenu, which RefreshTabControl attaches in Customize mode.
                if (sensor.FAN_mode[i] == FANMODE.Customize)
                    TabCtrl[i].Content = (Features.IsUseEC ? sensor.FANZoneName : sensor.FANName)[i] + "\r\n" + (TabCtrl[i].ContextMenu.Items[(int)sensor.FANcustomize_mode[i]] as MenuItem).Header.ToString();
            }

            //風扇控制注意事項
            HelpNoteStr = new TextBlock();
            // A fresh help block is built on every reload and handed to the main window's help
            // viewer, replacing any previous one.
            HelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
            HelpNoteStr.TextWrapping = TextWrapping.Wrap;
            HelpNoteStr.FontSize = 13;
            HelpNoteStr.FontFamily = new FontFamily("Calibri");
            HelpNoteStr.HorizontalAlignment = HorizontalAlignment.Left;
            HelpNoteStr.VerticalAlignment = VerticalAlignment.Top;
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;

            // The EC version line appears only when the sensor reports a non-zero version.
            if (Features.IsUseEC && sensor.ECversion != 0)
            {
                HelpNoteStr.Inlines.Add(this.FindResource("Thermal_ECVersion").ToString() + ": " + sensor.ECversionStr);
                HelpNoteStr.Inlines.Add(new LineBreak());
                HelpNoteStr.Inlines.Add(new LineBreak());
            }
            // The general help note is shown only without OCSupport, and the keyboard instructions
            // only when the curve can be customised.
            if (!Features.OCSupport) AddHelpNote("Thermal_Help");
            if (!Features.NoUseFanCustomize)
            {
                AddHelpNote("Thermal_KeyInst");
                AddHelpNote("Thermal_CtrlUpDown");
                AddHelpNote("Thermal_CtrlLeftRight");
                AddHelpNote("Thermal_CtrlAltUpDown");
                AddHelpNote("Thermal_CtrlAltLeftRight");
            }
        }
        public void AddHelpNote(string key)
        {
            // Each note is indented by two spaces and followed by a blank line.
            HelpNoteStr.Inlines.Add("  " + this.FindResource(key).ToString());
            HelpNoteStr.Inlines.Add(new LineBreak());
            HelpNoteStr.Inlines.Add(new LineBreak());
        }
        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Loads localised strings first, so labels have their final text before widths are
            // used below.
            Reload_MultiLanguage();
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;
            // Places the mode combo 16 px after the end of its label.
            Thickness thickness = FanControlModeBox.Margin;
            thickness.Left = FanSpeedControlModeStr.Margin.Left + FanSpeedControlModeStr.ActualWidth + 16;
            FanControlModeBox.Margin = thickness;

            // Selects the first tab; on non-EC models this returns early when tab 0 is already
            // current, which is why SetFANctrl is also called directly next.
            tabControl_Click(tabControl0, null);
            // Ensures the curve is drawn on first load whatever tabControl_Click did.
            SetFANctrl();

            //把焦點放在這，可以偵測上下左右控制風扇控制圖
            ThermalGrid.Focus();
        }
        void graphDrawLine()
        {
            // Manual submode draws the fixed-duty bar instead of the curve segments.
            if (sensor.FAN_mode[nowTabPageIndex] == FANMODE.Customize && sensor.FANcustomize_mode[nowTabPageIndex] == FANMODEcustomize.Manual)
            {
                // The bar's Top is the duty line: 50 % gives a Top of about 110.
                double btnpos_Y = (double)FixRPMRectangle.GetValue(Canvas.TopProperty), fillpos_Y;

                // Shows the duty rounded half away from zero, so 49.5 becomes 50.
                PercentStr.Text = Math.Round((double)sensor.FAN_criticalduty[nowTabPageIndex], MidpointRounding.AwayFromZero).ToString();
                // The percentage text floats 18 px above the bar.
                PercentStr.SetValue(Canvas.TopProperty, btnpos_Y - 18);

                // The filled area starts at the bar's bottom edge and reaches down to the x axis,
                // so its height shrinks as the duty rises.
                btnpos_Y += FixRPMRectangle.Height;
                FillRPMRectangle.SetValue(Canvas.TopProperty, btnpos_Y);
                FillRPMRectangle.Height = orgY - btnpos_Y;
                return;
            }
            //第一條直線(目前由system溫度)
            //垂直線位置=按鈕1-圖1
            L0.X1 = orgX;
            // The first segment runs horizontally from the y axis to point 1, so temperatures
            // below point 1 keep point 1's duty.
            L0.Y1 = L0.Y2 = (double)FANctrl1.GetValue(Canvas.TopProperty) + radius;
            L0.X2 = (double)FANctrl1.GetValue(Canvas.LeftProperty) + radius;
            //接菱角上的線(按鈕3不存在)
            if (FANctrl3.Visibility == Visibility.Hidden)
            {
                // Point 3 hidden with point 2 visible gives a three-point curve 1–2–4, drawn with
                // L1 and L2.
                if (FANctrl2.Visibility == Visibility.Visible)
                {
                    //只有1.2兩點
                    //第二條線(往按鈕2的直線)，第三條線(往按鈕4的直線)
                    L1.X1 = (double)FANctrl1.GetValue(Canvas.LeftProperty) + radius;
                    L1.Y1 = (double)FANctrl1.GetValue(Canvas.TopProperty) + radius;
                    L1.X2 = (double)FANctrl2.GetValue(Canvas.LeftProperty) + radius;
                    L1.Y2 = (double)FANctrl2.GetValue(Canvas.TopProperty) + radius;
                    L2.X1 = (double)FANctrl2.GetValue(Canvas.LeftProperty) + radius;
                    L2.Y1 = (double)FANctrl2.GetValue(Canvas.TopProperty) + radius;
                    L2.X2 = (double)FANctrl4.GetValue(Canvas.LeftProperty) + radius;
                    L2.Y2 = (double)FANctrl4.GetValue(Canvas.TopProperty) + radius;
                }
                else
                {
                    //只有1.4兩點
                    //第二條線(往按鈕4的直線)
                    L1.X1 = (double)FANctrl1.GetValue(Canvas.LeftProperty) + radius;
                    // Only points 1 and 4 remain, joined by L1 alone.
                    L1.Y1 = (double)FANctrl1.GetValue(Canvas.TopProperty) + radius;
                    L1.X2 = (double)FANctrl4.GetValue(Canvas.LeftProperty) + radius;
                    L1.Y2 = (double)FANctrl4.GetValue(Canvas.TopProperty) + radius;
                }
            }
            else
            {
                //應該為1.2.3.4全連結
                //第二條線(往按鈕2的直線)，第三條線(往按鈕3的直線)，第四條線(往按鈕4的直線)
                L1.X1 = (double)FANctrl1.GetValue(Canvas.LeftProperty) + radius;
                // All four points are visible, joined in order by L1, L2 and L3.
                L1.Y1 = (double)FANctrl1.GetValue(Canvas.TopProperty) + radius;
                L1.X2 = (double)FANctrl2.GetValue(Canvas.LeftProperty) + radius;
                L1.Y2 = (double)FANctrl2.GetValue(Canvas.TopProperty) + radius;
                L2.X1 = (double)FANctrl2.GetValue(Canvas.LeftProperty) + radius;
                L2.Y1 = (double)FANctrl2.GetValue(Canvas.TopProperty) + radius;
                L2.X2 = (double)FANctrl3.GetValue(Canvas.LeftProperty) + radius;
                L2.Y2 = (double)FANctrl3.GetValue(Canvas.TopProperty) + radius;
                L3.X1 = (double)FANctrl3.GetValue(Canvas.LeftProperty) + radius;
                L3.Y1 = (double)FANctrl3.GetValue(Canvas.TopProperty) + radius;
                L3.X2 = (double)FANctrl4.GetValue(Canvas.LeftProperty) + radius;
                L3.Y2 = (double)FANctrl4.GetValue(Canvas.TopProperty) + radius;
            }
            //接至100橫線
            if ((double)FANctrl4.GetValue(Canvas.LeftProperty) + radius != 314)
            {
                // A flat tail from point 4 to x 314 (100 °C); hidden when point 4's centre is
                // already at x 314, where it would have zero length.
                L4.X1 = (double)FANctrl4.GetValue(Canvas.LeftProperty) + radius;
                L4.Y1 = (double)FANctrl4.GetValue(Canvas.TopProperty) + radius;
                L4.X2 = 314;
                L4.Y2 = L4.Y1;
                L4.Visibility = Visibility.Visible;
            }
            else
                L4.Visibility = Visibility.Hidden;
        }
        private void RefreshPWMCheckBox()
        {
            // Rows are the three PWM outputs and columns the seven checkboxes, which map to bits 0
            // to 6 of ECrefSource for that output.
            CheckBox[,] checkboxes = new[,] {
                    { PWM1checkBox0,PWM1checkBox1,PWM1checkBox2,PWM1checkBox3,PWM1checkBox4,PWM1checkBox5,PWM1checkBox6},
                    { PWM2checkBox0,PWM2checkBox1,PWM2checkBox2,PWM2checkBox3,PWM2checkBox4,PWM2checkBox5,PWM2checkBox6},
                    { PWM3checkBox0,PWM3checkBox1,PWM3checkBox2,PWM3checkBox3,PWM3checkBox4,PWM3checkBox5,PWM3checkBox6} };
            // Column j shows bit j, lowest bit first: ECrefSource 0b101 checks boxes 0 and 2 and
            // clears the rest.
            for (int i = 0; i < 3; i++)
            {
                var tmp = sensor.ECrefSource[i];
                for (int j = 0; j < checkboxes.GetLength(1); j++)
                {
                    if ((tmp & 0x1) != 0)
                        checkboxes[i, j].IsChecked = true;
                    else
                        checkboxes[i, j].IsChecked = false;
                    // Shifts the next bit into position 0 for the next checkbox.
                    tmp >>= 1;
                }
            }
        }
        /// <summary>
        /// 相較於TempSystemStr、TempPeripheralStr，就能比對出正確的vertical position
        /// </summary>
        void SetFANctrl()
        {
            // EC and non-EC models place points differently; both branches finish with
            // graphDrawLine.
            if (Features.IsUseEC)
            {
                // 4-point EC models read and write the table row chosen by ECTableControlMapping
                // rather than the tab index.
                if (Features.ECFanCustomize4p)
                {
                    // Lets the model-specific setup adjust visibility first, then hides any
                    // leftover tag.
                    FeatureSetting.ThermalPageByModel();
                    TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Hidden;
                    if (sensor.FAN_mode[nowTabPageIndex] == FANMODE.Customize)
                    {
                        if (sensor.FANcustomize_mode[nowTabPageIndex] == FANMODEcustomize.Manual)
                        {
                            // Converts the fixed duty to the bar's Top and truncates to whole
                            // pixels: 50 % gives 208 − 97.5 = 110.5, stored as 110.
                            FixRPMRectangle.SetValue(Canvas.TopProperty,
                                (double)(int)(orgY - (LengthY * sensor.FAN_criticalduty[ECTableControlMapping[nowTabPageIndex]] / 100)));
                        }
                        else
                        {
                            // Places each visible point from its degree and percent, turning the
                            // centre into a top-left corner with the −10.
                            for (int i = 0; i < 4; i++)//畫點
                            {
                                var ctrointerator = ctrlbtn[i];
                                if (ctrointerator.Visibility != Visibility.Hidden)
                                {
                                    // Without the mapping there is no table row, so the method
                                    // returns before placing points or drawing lines.
                                    if (ECTableControlMapping == null) return;
                                    // Left = 50 + 2.64 × degree − 10, so 60 °C gives 198.4.
                                    ctrointerator.SetValue(Canvas.LeftProperty,
                                    (double)(orgX + (LengthX * sensor.FAN_degree[ECTableControlMapping[nowTabPageIndex], i] / 100)-10));
                                    ctrointerator.SetValue(Canvas.TopProperty,
                                        (double)(orgY - (LengthY * sensor.FAN_percent[ECTableControlMapping[nowTabPageIndex], i] / 100)-10));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For EC type 1, the curve shape depends on the mode and source; graphDrawLine
                    // then connects whichever points are visible.
                    if (Features.WhoseEC == 1)
                    {
                        // Preset modes on a CPU or AOC source show three points (1, 2, 4); every
                        // other case shows two (1, 4).
                        if (nowThermalPlan != Sensor.Sensor.FANMODE.Customize
                            && (sensor.EC_FAN_source[nowTabPageIndex] == Sensor.Sensor.ECFANSOURCE.CPU || sensor.EC_FAN_source[nowTabPageIndex] == Sensor.Sensor.ECFANSOURCE.AOC))
                        {
                            currentFANbutton.Visibility = FANctrl1.Visibility = FANctrl2.Visibility = FANctrl4.Visibility = Visibility.Visible;
                            FANctrl3.Visibility = Visibility.Hidden;
                            L0.Visibility = L1.Visibility = L2.Visibility = Visibility.Visible; L3.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            currentFANbutton.Visibility = FANctrl1.Visibility = FANctrl4.Visibility = Visibility.Visible;
                            FANctrl2.Visibility = FANctrl3.Visibility = Visibility.Hidden;
                            L0.Visibility = L1.Visibility = Visibility.Visible; L2.Visibility = L3.Visibility = Visibility.Hidden;
                        }
                    }
                }
                // Lines follow the current button positions, which the EC branches do not
                // reposition for every case.
                graphDrawLine();
            }
            else//非EC機種，含SIO機種
            {
                // Manual Customize on non-EC models: hide the curve and show the draggable
                // fixed-duty bar instead.
                if (sensor.FAN_mode[nowTabPageIndex] == FANMODE.Customize && sensor.FANcustomize_mode[nowTabPageIndex] == FANMODEcustomize.Manual)
                {
                    currentFANbutton.Visibility = FANctrl1.Visibility = FANctrl2.Visibility = FANctrl3.Visibility = FANctrl4.Visibility = Visibility.Hidden;
                    L0.Visibility = L1.Visibility = L2.Visibility = L3.Visibility = L4.Visibility = Visibility.Hidden;
                    FixRPMRectangle.Visibility = Visibility.Visible; FillRPMRectangle.Visibility = Visibility.Visible;
                    PercentStr.Visibility = Visibility.Visible;

                    // Same duty-to-Top conversion as the EC branch, truncated to whole pixels.
                    FixRPMRectangle.SetValue(Canvas.TopProperty,
                        (double)(int)(orgY - (LengthY * sensor.FAN_criticalduty[nowTabPageIndex] / 100)));

                }
                else
                {
                    // Every other mode shows all four points and all five segments.
                    currentFANbutton.Visibility = FANctrl1.Visibility = FANctrl2.Visibility = FANctrl3.Visibility = FANctrl4.Visibility = Visibility.Visible;
                    L0.Visibility = L1.Visibility = L2.Visibility = L3.Visibility = L4.Visibility = Visibility.Visible;
                    FixRPMRectangle.Visibility = Visibility.Hidden; FillRPMRectangle.Visibility = Visibility.Hidden;
                    PercentStr.Visibility = Visibility.Hidden;

                    // Each point comes from the table for the current mode: the user curve for
                    // Customize, or the Quiet or Stable preset tables.
                    for (int i = 0; i < 4; i++)//畫點
                    {
                        var ctrointerator = ctrlbtn[i];
                        if (ctrointerator.Visibility != Visibility.Hidden)
                        {
                            // Customize example: degree 60 and percent 50 give Left 198.4 and Top
                            // 208 − 97.5 − 10 = 100.5.
                            if (sensor.FAN_mode[nowTabPageIndex] == FANMODE.Customize)
                            {
                                ctrointerator.SetValue(Canvas.LeftProperty,
                                (double)(orgX + (LengthX * sensor.FAN_degree[nowTabPageIndex, i] / 100)-10));
                                ctrointerator.SetValue(Canvas.TopProperty,
                                (double)(orgY - (LengthY * sensor.FAN_percent[nowTabPageIndex, i] / 100)-10));
                            }
                            else if ((int)sensor.FAN_mode[nowTabPageIndex] == 0)//Quiet
                            {
                                // FANMODE value 0 is Quiet, matching the first item of the mode
                                // combo.
                                ctrointerator.SetValue(Canvas.LeftProperty,
                                (double)(orgX + (LengthX * sensor.Quiet_FAN_degree[nowTabPageIndex, i] / 100)-10));
                                ctrointerator.SetValue(Canvas.TopProperty,
                                (double)(orgY - (LengthY * sensor.Quiet_FAN_percent[nowTabPageIndex, i] / 100)-10));
                            }
                            else if (sensor.FAN_mode[nowTabPageIndex] == Sensor.Sensor.FANMODE.Stable)//Stable
                            {
                                ctrointerator.SetValue(Canvas.LeftProperty,
                                (double)(orgX + (LengthX * sensor.Stable_FAN_degree[nowTabPageIndex, i] / 100)-10));
                                ctrointerator.SetValue(Canvas.TopProperty,
                                (double)(orgY - (LengthY * sensor.Stable_FAN_percent[nowTabPageIndex, i] / 100)-10));
                            }
                            else if (sensor.FAN_mode[nowTabPageIndex] == Sensor.Sensor.FANMODE.FullSpeed)//FullSpeed
                            {
                                // Full speed stacks all four points at Left 304, Top 3, whose
                                // centre (314, 13) is 100 °C at 100 %.
                                ctrointerator.SetValue(Canvas.LeftProperty, (double)304);
                                ctrointerator.SetValue(Canvas.TopProperty, (double)3);
                            }
                        }
                    }

                }
                // Connects the points, or sizes the fill under the fixed-duty bar.
                graphDrawLine();
            }
        }


        #region FanControl capcitity events
        /// <summary>
        /// FanControl capcitity of PreviewMouseLeftButtonDown event, for drag functions
        /// </summary>
        private void FANctrl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {//記錄目前位置which FanControl button
            // Starts a point drag and shows its degree/percent tag.
            Button btn = sender as Button;
            double btnPos_X = (double)btn.GetValue(Canvas.LeftProperty);
            double btnPos_Y = (double)btn.GetValue(Canvas.TopProperty);

            mousedownXY = e.GetPosition(UICanvas);
            // Stores the button-to-mouse offset; mouse-move adds it back to later mouse positions.
            deltaXY.X = btnPos_X - mousedownXY.X;
            deltaXY.Y = btnPos_Y - mousedownXY.Y;

            // FANctrl1 to FANctrl4 are numbered from 1, so the trailing digit minus one gives the
            // 0-based column.
            ctrlbtnIndex = int.Parse(btn.Name.Substring(btn.Name.Length - 1, 1)) - 1;
            // Arms the FANctrlN_PreviewMouseMove handlers.
            IsFanctrlMouseLeftButtonDown = true;
            //顯示目前的度數及百分比
            DrawTagLine(btnPos_X + radius, btnPos_Y + radius);
            // Tag lines and text stay visible for the whole drag.
            TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// FanControl capcitity of PreviewMouseLeftButtonUp event, for mouseup functions
        /// e==null, when FanControl operate as keyboard input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FANctrl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Commits the point's position back into degree and percent on release, or when a key
            // handler calls this with a null event.
            if (Features.ECFanCustomize4p)
            {
                FanControlModeBox.IsChanged = true;
                // Percent from the centre y, rounded half away from zero: Top 100.5 gives (208 −
                // 100.5 − 10) × 100 / 195 = 50.
                sensor.FAN_percent[ECTableControlMapping[nowTabPageIndex], ctrlbtnIndex] =
                    Math.Round((orgY - (double)(sender as Button).GetValue(Canvas.TopProperty) - radius) * 100 / LengthY, MidpointRounding.AwayFromZero);
                // Degree from the centre x, rounded the same way: Left 198.4 gives (198.4 − 50 +
                // 10) × 100 / 264 = 60. In 4p mode IsChanged is set above so Apply resends the
                // table.
                sensor.FAN_degree[ECTableControlMapping[nowTabPageIndex], ctrlbtnIndex] =
                    Math.Round(((double)(sender as Button).GetValue(Canvas.LeftProperty) - orgX + radius) * 100 / LengthX, MidpointRounding.AwayFromZero);
            }
            else
            {
                // Non-4p models store the values in the current tab's row of the user curve.
                sensor.FAN_percent[nowTabPageIndex, ctrlbtnIndex] = Math.Round((orgY - (double)(sender as Button).GetValue(Canvas.TopProperty) - radius) * 100 / LengthY, MidpointRounding.AwayFromZero);
                sensor.FAN_degree[nowTabPageIndex, ctrlbtnIndex] = Math.Round(((double)(sender as Button).GetValue(Canvas.LeftProperty) - orgX + radius) * 100 / LengthX, MidpointRounding.AwayFromZero);
            }
            // Ends the drag so further mouse moves are ignored.
            IsFanctrlMouseLeftButtonDown = false;
            // Keyboard nudges pass null and keep the tag visible so the user sees the new value.
            if (e != null) TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Hidden;

            // Rejoins the segments around the committed point.
            graphDrawLine();//更新按鍵到線的連線
        }

        /// <summary>
        /// 移動FanControl時，限制FanControl可移動範圍
        /// </summary>
        void FANctrl_Move(Button btn, ref double newX, ref double newY, double left, double right, double bottom, double top)
        {
            //x抓溫度值
            if (newX < left)
            {
                // newX is clamped to [left, right]; left is tested first, so it wins if the two
                // bounds cross.
                newX = left;
            }
            else if (newX > right)
            {
                newX = right;
            }

            //y抓風扇速限
            if (newY > bottom)
            {
                // In canvas coordinates "bottom" is the larger y, the lowest allowed duty, and
                // "top" the smaller y, the highest allowed duty.
                newY = bottom;
            }
            else if (newY < top)
            {
                newY = top;
            }
            // The clamped values are both applied to the button and left in the ref variables for
            // the caller's DrawLine.
            btn.SetValue(Canvas.LeftProperty, newX);
            btn.SetValue(Canvas.TopProperty, newY);
        }

        /// <summary>
        /// FanControl1 Draw Line
        /// </summary>
        private void FANctrl1_DrawLine()
        {
            // Moves the start of L1 with point 1's centre.
            L1.X1 = newX + radius;
            L1.Y1 = newY + radius;
            // Keeps the flat lead-in from the y axis at point 1's new height.
            L0.X1 = orgX;
            L0.Y2 = L0.Y1 = L1.Y1;
            L0.X2 = L1.X1;
            // Moves the degree/percent tag with the point.
            DrawTagLine(L1.X1, L1.Y1);
        }

        /// <summary>
        /// FanControl1 preview mouse move, for drag functions
        /// </summary>
        private void FANctrl1_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Points only move when the fan mode's value is above 2; the Quiet, Stable and
            // FullSpeed presets are read-only.
            if ((int)sensor.FAN_mode[nowTabPageIndex] <= 2)
                return;
            else
            {
                // Ignores hover moves when no drag started on a point.
                if (!IsFanctrlMouseLeftButtonDown)
                    return;
                else
                {
                    Button btn = sender as Button;
                    mouseXY = e.GetPosition(UICanvas);
                    // Adds the grab offset recorded at button-down to the current mouse position.
                    newX = mouseXY.X + deltaXY.X;
                    newY = mouseXY.Y + deltaXY.Y;


                    //x抓溫度值

                    if (FANctrl2.Visibility == Visibility.Visible)
                    {
                        // Point 1's right and upper neighbour is point 2 when shown, otherwise
                        // point 4.
                        leftX = (double)FANctrl2.GetValue(Canvas.LeftProperty);
                        topY = (double)FANctrl2.GetValue(Canvas.TopProperty);
                    }
                    else
                    {
                        leftX = (double)FANctrl4.GetValue(Canvas.LeftProperty);
                        topY = (double)FANctrl4.GetValue(Canvas.TopProperty);
                    }
                    // Point 1 stays at least 20 °C and 20 %, at least 5 °C left of its neighbour,
                    // and no higher than it, keeping the curve rising left to right.
                    FANctrl_Move(btn, ref newX, ref newY, limitX - radius, leftX - gapX, limitY - radius, topY);


                    //第一條直線(目前由system溫度)
                    //垂直線位置=按鈕1-圖1
                    FANctrl1_DrawLine();
                }
            }
        }

        /// <summary>
        /// FanControl2 Draw Line
        /// </summary>
        private void FANctrl2_DrawLine()
        {
            // Point 2 is the end of L1 and the start of L2.
            L1.X2 = L2.X1 = newX + radius;

            L1.Y2 = L2.Y1 = newY + radius;
            DrawTagLine(L2.X1, L2.Y1);
        }

        /// <summary>
        /// FanControl2 preview mouse move, for drag functions
        /// </summary>
        private void FANctrl2_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Same read-only gate for preset modes as point 1.
            if ((int)sensor.FAN_mode[nowTabPageIndex] <= 2)
                return;
            else
            {
                if (!IsFanctrlMouseLeftButtonDown)
                    return;
                else
                {
                    Button btn = sender as Button;
                    mouseXY = e.GetPosition(UICanvas);
                    newX = mouseXY.X + deltaXY.X;
                    newY = mouseXY.Y + deltaXY.Y;

                    //x抓溫度值
                    if (FANctrl3.Visibility == Visibility.Visible)
                    {
                        // Point 2's right neighbour is point 3 when shown, otherwise point 4.
                        leftX = (double)FANctrl3.GetValue(Canvas.LeftProperty);
                        topY = (double)FANctrl3.GetValue(Canvas.TopProperty);
                    }
                    else
                    {
                        leftX = (double)FANctrl4.GetValue(Canvas.LeftProperty);
                        topY = (double)FANctrl4.GetValue(Canvas.TopProperty);
                    }
                    // Point 2 stays 5 °C right of point 1, 5 °C left of its next point, and
                    // between their heights.
                    FANctrl_Move(btn, ref newX, ref newY, (double)FANctrl1.GetValue(Canvas.LeftProperty) + gapX, leftX - gapX, (double)FANctrl1.GetValue(Canvas.TopProperty), topY);
                    FANctrl2_DrawLine();
                }
            }
        }

        /// <summary>
        /// FanControl3 Draw Line
        /// </summary>
        private void FANctrl3_DrawLine()
        {
            // Point 3 is the end of L2 and the start of L3.
            L2.X2 = L3.X1 = newX + radius;

            L2.Y2 = L3.Y1 = newY + radius;
            DrawTagLine(L3.X1, L3.Y1);
        }

        /// <summary>
        /// FanControl3 preview mouse move, for drag functions
        /// </summary>
        private void FANctrl3_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if ((int)sensor.FAN_mode[nowTabPageIndex] <= 2)
                return;
            else
            {
                if (!IsFanctrlMouseLeftButtonDown)
                    return;
                else
                {
                    Button btn = sender as Button;
                    mouseXY = e.GetPosition(UICanvas);
                    newX = mouseXY.X + deltaXY.X;
                    newY = mouseXY.Y + deltaXY.Y;

                    //x抓溫度值
                    FANctrl_Move(btn, ref newX, ref newY, (double)FANctrl2.GetValue(Canvas.LeftProperty) + gapX, (double)FANctrl4.GetValue(Canvas.LeftProperty) - gapX, (double)FANctrl2.GetValue(Canvas.TopProperty), (double)FANctrl4.GetValue(Canvas.TopProperty));

                    // Point 3 stays 5 °C from points 2 and 4 and vertically between them.
                    FANctrl3_DrawLine();
                }
            }
        }

        /// <summary>
        /// FanControl4 Draw Line
        /// </summary>
        private void FANctrl4_DrawLine()
        {
            // Point 4 ends whichever segment is last visible: L3 with four points, L2 with three,
            // L1 with two.
            if (L3.Visibility == Visibility.Visible)
            {
                L3.X2 = newX + radius;

                L3.Y2 = newY + radius;
                // Redraws the flat tail to 100 °C, hiding it when point 4 sits exactly on the 100
                // °C line.
                if (L3.X2 != 314)
                {
                    L4.X1 = L3.X2;
                    L4.Y1 = L3.Y2;
                    L4.X2 = 314;
                    L4.Y2 = L4.Y1;
                    L4.Visibility = Visibility.Visible;
                }
                else
                {
                    L4.Visibility = Visibility.Hidden;
                }
                DrawTagLine(L3.X2, L3.Y2);
            }
            else if (L2.Visibility == Visibility.Visible)
            {
                // Three-point curve: point 4 ends L2.
                L2.X2 = newX + radius;

                L2.Y2 = newY + radius;
                if (L2.X2 != 314)
                {
                    L4.X1 = L2.X2;
                    L4.Y1 = L2.Y2;
                    L4.X2 = 314;
                    L4.Y2 = L4.Y1;
                    L4.Visibility = Visibility.Visible;
                }
                else
                {
                    L4.Visibility = Visibility.Hidden;
                }

                DrawTagLine(L2.X2, L2.Y2);
            }
            else if (L1.Visibility == Visibility.Visible)
            {
                // Two-point curve: point 4 ends L1.
                L1.X2 = newX + radius;

                L1.Y2 = newY + radius;
                if (L1.X2 != 314)
                {
                    L4.X1 = L1.X2;
                    L4.Y1 = L1.Y2;
                    L4.X2 = 314;
                    L4.Y2 = L4.Y1;
                    L4.Visibility = Visibility.Visible;
                }
                else
                {
                    L4.Visibility = Visibility.Hidden;
                }
                DrawTagLine(L1.X2, L1.Y2);
            }

        }
        /// <summary>
        /// FanControl4 preview mouse move, for drag functions
        /// </summary>
        private void FANctrl4_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Same read-only gate for preset modes.
            if ((int)sensor.FAN_mode[nowTabPageIndex] <= 2)
                return;
            else
            {
                if (!IsFanctrlMouseLeftButtonDown)
                    return;
                else
                {

                    Button btn = sender as Button;
                    mouseXY = e.GetPosition(UICanvas);
                    newX = mouseXY.X + deltaXY.X;
                    newY = mouseXY.Y + deltaXY.Y;

                    //x抓溫度值

                    if (FANctrl3.Visibility == Visibility.Visible)
                    {
                        // Point 4's left neighbour is the highest-numbered other visible point: 3,
                        // then 2, then 1.
                        leftX = (double)FANctrl3.GetValue(Canvas.LeftProperty);
                        topY = (double)FANctrl3.GetValue(Canvas.TopProperty);
                    }
                    else if (FANctrl2.Visibility == Visibility.Visible)
                    {
                        leftX = (double)FANctrl2.GetValue(Canvas.LeftProperty);
                        topY = (double)FANctrl2.GetValue(Canvas.TopProperty);
                    }
                    else
                    {
                        leftX = (double)FANctrl1.GetValue(Canvas.LeftProperty);
                        topY = (double)FANctrl1.GetValue(Canvas.TopProperty);
                    }
                    // Point 4 stays 5 °C right of its left neighbour, no further right than Left
                    // 304 (100 °C), not below the neighbour, and no higher than Top 3 (100 %).
                    FANctrl_Move(btn, ref newX, ref newY, leftX + gapX, 304, topY, 3);

                    FANctrl4_DrawLine();
                }
            }
        }
        #endregion

        #region FanControl Tag Line
        /// <summary>
        /// 移動FanControl時，拉出FanControl即時度數及百分比
        /// </summary>
        /// <param name="X">目前的X座標</param>
        /// <param name="Y">目前的Y座標</param>
        void DrawTagLine(double X, double Y)
        {
            // TagLine1 runs horizontally from the y axis to the point and TagLine2 vertically from
            // the x axis up to it.
            TagLine1.X1 = orgX;
            TagLine1.Y1 = Y;
            TagLine1.X2 = X;
            TagLine1.Y2 = Y;
            TagLine2.X1 = X;
            TagLine2.Y1 = orgY;
            TagLine2.X2 = X;
            TagLine2.Y2 = Y;
            // Updates the text for the same centre.
            ShowTag(X, Y);
        }

        /// <summary>
        /// 顯示Tag
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        void ShowTag(double X, double Y)
        {
            // Converts the centre back to degrees: x 208.4 gives 158.4 × 100 / 264 = 60.
            double temp = Math.Round(((X - orgX) * 100) / LengthX, MidpointRounding.AwayFromZero);
            // Duty from y, for example y 110.5 gives 97.5 × 100 / 195 = 50, shown as "60°C,50%".
            TagStr.Text = string.Format("{0}°C,{1}%", temp, Math.Round(((orgY - Y) * 100) / LengthY, MidpointRounding.AwayFromZero));
            // The tag sits 10 px right and below the point's centre.
            TagStr.SetValue(Canvas.LeftProperty, X + radius);
            TagStr.SetValue(Canvas.TopProperty, Y + radius);
        }

        /// <summary>
        /// mouse enter FanControl, show TagInformation
        /// </summary>
        private void FANctrl_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            // Hover and keyboard focus, via FANctrl_PreviewGotKeyboardFocus, both show the tag;
            // the event argument is not used, so null is accepted.
            TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Visible;
            DrawTagLine((double)btn.GetValue(Canvas.LeftProperty) + radius, (double)btn.GetValue(Canvas.TopProperty) + radius);
            ShowTag((double)btn.GetValue(Canvas.LeftProperty) + radius, (double)btn.GetValue(Canvas.TopProperty) + radius);
            TagStr.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// mouse leave FanControl, hide TagInformation
        /// </summary>
        private void FANctrl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the point hides both guide lines and the text.
            TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Hidden;
        }

        #endregion
        /// <summary>
        /// 設定Fan的溫度來源
        /// </summary>
        void TsourceBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the fan's new temperature source and redraws its curve and dot.
            MyComboBox cmb = sender as MyComboBox;
            // Reads the fan index from the box name's trailing digit, for example TsourceBox3
            // gives 3.
            int index = int.Parse(cmb.Name.Substring(cmb.Name.Length - 1, 1));
            if (Features.IsUseEC)
            {
                // EC boxes list CPU then PCH, so the index is the ECFANSOURCE value.
                sensor.EC_FAN_source[index] = (Sensor.Sensor.ECFANSOURCE)TsourceBox[index].SelectedIndex;
            }
            else
            {
                // Without the PCH entry, indexes after CPU are shifted up by one: index 1 stores
                // System (2) and index 2 stores Peripheral (3).
                sensor.FAN_source[index] = (Sensor.Sensor.FANSOURCE)TsourceBox[index].SelectedIndex;
                if (!Features.VPCH_Display && TsourceBox[index].SelectedIndex > 0)
                {
                    sensor.FAN_source[index] = (Sensor.Sensor.FANSOURCE)(TsourceBox[index].SelectedIndex + 1);
                }
            }
            // Switches to, and redraws, the tab whose source changed.
            tabControl_Click(TabCtrl[index], null);
        }

        /// <summary>
        /// UICanvas PreviewMouseWheel
        /// <para> 滑鼠滾輪上下控制RPM </para>
        /// </summary>
        private void UICanvas_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel adjusts the fixed duty only in Manual Customize.
            if (sensor.FAN_mode[nowTabPageIndex] == FANMODE.Customize && sensor.FANcustomize_mode[nowTabPageIndex] == FANMODEcustomize.Manual)
            {
                double y_axis = (double)FixRPMRectangle.GetValue(Canvas.TopProperty);
                // Integer division by 120: one standard notch up (Delta 120) raises the bar by 1
                // px; deltas below 120 move nothing.
                y_axis -= (e.Delta / 120);

                // Accepts the move only inside the graph and not below the sensor's LOWEST_DUTY;
                // otherwise the bar stays put.
                if (y_axis <= orgY && y_axis >= 13 && ((orgY - y_axis) * 100 / LengthY) >= sensor.LOWEST_DUTY)
                {
                    FixRPMRectangle.SetValue(Canvas.TopProperty, y_axis);
                    // Stores the duty truncated to a whole percent; at 1.95 px per percent, a
                    // one-pixel step does not always change it.
                    sensor.FAN_criticalduty[nowTabPageIndex] = (int)((orgY - y_axis) * 100 / LengthY);
                }

                graphDrawLine();
                // Marks the wheel event handled so it does not scroll any parent.
                e.Handled = true;
            }
        }

        /// <summary>
        /// FixRPMRectangle PreviewMouseLeftButtonDown
        /// </summary>
        private void FixRPMRectangle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a bar drag; UICanvas_PreviewMouseMove moves the bar while this flag is set.
            IsFixRPMMouseLeftButtonDown = true;
            double btnPos_Y = (double)FixRPMRectangle.GetValue(Canvas.TopProperty);
            mousedownXY = e.GetPosition(UICanvas);
            // Only the vertical offset is needed since the bar moves up and down only.
            deltaXY.Y = btnPos_Y - mousedownXY.Y;
        }

        /// <summary>
        /// UICanvas PreviewMouseLeftButtonUp
        /// </summary>
        private void UICanvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends a bar drag wherever the mouse is released on the canvas.
            if (IsFixRPMMouseLeftButtonDown)
            {
                IsFixRPMMouseLeftButtonDown = false;
                // Commits the bar's final Top as a truncated duty: Top 110 gives (98 × 100 / 195)
                // = 50.
                sensor.FAN_criticalduty[nowTabPageIndex] = (int)((orgY - (double)FixRPMRectangle.GetValue(Canvas.TopProperty)) * 100 / LengthY);
                // Redraws from the stored duty, which also snaps the bar to a whole pixel.
                SetFANctrl();
                graphDrawLine();
            }
        }

        /// <summary>
        /// UICanvas PreviewMouseMove
        /// </summary>
        private void UICanvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves the bar only during a drag that began on it.
            if (IsFixRPMMouseLeftButtonDown)
            {
                double newY;
                // Lowest allowed bar position: LOWEST_DUTY 20 gives 208 − 39 = 169.
                double upperbound = orgY - (LengthY * sensor.LOWEST_DUTY / 100);
                // Highest allowed position, y 13, is 100 %.
                double lowerbound = 13;
                mouseXY = e.GetPosition(UICanvas);
                // Adds the grab offset recorded at button-down.
                newY = mouseXY.Y + deltaXY.Y;
                if (newY < lowerbound)
                {
                    newY = lowerbound;
                }
                else if (newY > upperbound)
                {
                    newY = upperbound;
                }
                FixRPMRectangle.SetValue(Canvas.TopProperty, newY);
                // Records the last dragged Top.
                FixRPMpictureBox_oldTop = newY;
                // The duty updates live during the drag, so the percentage text follows the bar.
                sensor.FAN_criticalduty[nowTabPageIndex] = (int)((orgY - newY) * 100 / LengthY);
                graphDrawLine();
            }
        }

        /// <summary>
        /// 檢查上下移動的快捷鍵
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        int CheckUpDownKey(KeyEventArgs e)
        {
            int value = 0;
            // Modifiers must match exactly: Ctrl alone steps 1 px and Ctrl+Alt steps 5 px; any
            // other combination returns 0.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.Up)
                {
                    // Up is negative because canvas y grows downward, so it raises the point or
                    // bar.
                    value = -1;
                }
                else if (e.Key == Key.Down)
                {
                    value = +1;
                }
            }
            else if (e.KeyboardDevice.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
            {
                if (e.Key == Key.Up)
                {
                    value = -5;
                }
                else if (e.Key == Key.Down)
                {
                    value = +5;
                }
            }
            // 0 means "not a nudge key", which callers use to leave the event unhandled.
            return value;
        }

        /// <summary>
        /// 檢查左右的快捷鍵
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        int CheckLeftRightKey(KeyEventArgs e)
        {
            int value = 0;
            // Same rules as CheckUpDownKey for Left and Right: Ctrl steps 1 px and Ctrl+Alt steps
            // 5 px.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.Left)
                {
                    value = -1;
                }
                else if (e.Key == Key.Right)
                {
                    value = +1;
                }
            }
            else if (e.KeyboardDevice.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
            {
                if (e.Key == Key.Left)
                {
                    value = -5;
                }
                else if (e.Key == Key.Right)
                {
                    value = +5;
                }
            }
            return value;
        }

        /// <summary>
        /// PreviewKeyDown for FanControl1 point
        /// </summary>
        private void FANctrl1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard nudges on point 1 are refused for preset modes just like drags.
            if ((int)sensor.FAN_mode[nowTabPageIndex] <= 2) return;

            // Either axis may be non-zero; with both keys rules, only one arrow key is pressed per
            // event, so one axis moves.
            int lrValue = CheckLeftRightKey(e);
            int udValue = CheckUpDownKey(e);

            if (udValue != 0 || lrValue != 0)
            {
                // Handled so arrow keys do not also move focus.
                e.Handled = true;
                TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Visible;
                // Nudges from the current position by the step size.
                newX = (double)FANctrl1.GetValue(Canvas.LeftProperty) + lrValue;
                newY = (double)FANctrl1.GetValue(Canvas.TopProperty) + udValue;
                if (FANctrl2.Visibility == Visibility.Visible)
                {

                    leftX = (double)FANctrl2.GetValue(Canvas.LeftProperty);
                    topY = (double)FANctrl2.GetValue(Canvas.TopProperty);
                }
                else
                {
                    leftX = (double)FANctrl4.GetValue(Canvas.LeftProperty);
                    topY = (double)FANctrl4.GetValue(Canvas.TopProperty);
                }
                // Same clamps as dragging point 1, so a nudge cannot pass a neighbour or the 20 °C
                // / 20 % floor.
                FANctrl_Move(FANctrl1, ref newX, ref newY, limitX - radius, leftX - gapX, limitY - radius, topY);
                FANctrl1_DrawLine();
                // Sets the column explicitly, since no mouse-down ran to set it.
                ctrlbtnIndex = 0;
                // Reuses the release handler to commit degree and percent; the null event keeps
                // the tag shown.
                FANctrl_PreviewMouseLeftButtonUp(sender, null);
            }
        }

        /// <summary>
        /// PreviewKeyDown for FanControl2 point
        /// </summary>
        private void FANctrl2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same nudge flow for point 2, clamped as when dragging it.
            if ((int)sensor.FAN_mode[nowTabPageIndex] <= 2) return;

            int lrValue = CheckLeftRightKey(e);
            int udValue = CheckUpDownKey(e);

            if (udValue != 0 || lrValue != 0)
            {
                e.Handled = true;
                TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Visible;
                newX = (double)FANctrl2.GetValue(Canvas.LeftProperty) + lrValue;
                newY = (double)FANctrl2.GetValue(Canvas.TopProperty) + udValue;
                if (FANctrl3.Visibility == Visibility.Visible)
                {

                    leftX = (double)FANctrl3.GetValue(Canvas.LeftProperty);
                    topY = (double)FANctrl3.GetValue(Canvas.TopProperty);
                }
                else
                {
                    leftX = (double)FANctrl4.GetValue(Canvas.LeftProperty);
                    topY = (double)FANctrl4.GetValue(Canvas.TopProperty);
                }
                // Same bounds as FANctrl2_PreviewMouseMove.
                FANctrl_Move(FANctrl2, ref newX, ref newY, (double)FANctrl1.GetValue(Canvas.LeftProperty) + gapX, leftX - gapX, (double)FANctrl1.GetValue(Canvas.TopProperty), topY);
                FANctrl2_DrawLine();
                // Column 1 is point 2.
                ctrlbtnIndex = 1;
                FANctrl_PreviewMouseLeftButtonUp(sender, null);
            }
        }

        /// <summary>
        /// PreviewKeyDown for FanControl3 point
        /// </summary>
        private void FANctrl3_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same nudge flow for point 3.
            if ((int)sensor.FAN_mode[nowTabPageIndex] <= 2) return;

            int lrValue = CheckLeftRightKey(e);
            int udValue = CheckUpDownKey(e);

            if (udValue != 0 || lrValue != 0)
            {
                e.Handled = true;
                TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Visible;
                newX = (double)FANctrl3.GetValue(Canvas.LeftProperty) + lrValue;
                newY = (double)FANctrl3.GetValue(Canvas.TopProperty) + udValue;
                // Same bounds as dragging point 3.
                FANctrl_Move(FANctrl3, ref newX, ref newY, (double)FANctrl2.GetValue(Canvas.LeftProperty) + gapX, (double)FANctrl4.GetValue(Canvas.LeftProperty) - gapX, (double)FANctrl2.GetValue(Canvas.TopProperty), (double)FANctrl4.GetValue(Canvas.TopProperty));
                FANctrl3_DrawLine();
                ctrlbtnIndex = 2;
                FANctrl_PreviewMouseLeftButtonUp(sender, null);
            }
        }

        /// <summary>
        /// PreviewKeyDown for FanControl4 point
        /// </summary>
        private void FANctrl4_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same nudge flow for point 4.
            if ((int)sensor.FAN_mode[nowTabPageIndex] <= 2) return;

            int lrValue = CheckLeftRightKey(e);
            int udValue = CheckUpDownKey(e);

            if (udValue != 0 || lrValue != 0)
            {
                e.Handled = true;
                TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Visible;
                newX = (double)FANctrl4.GetValue(Canvas.LeftProperty) + lrValue;
                newY = (double)FANctrl4.GetValue(Canvas.TopProperty) + udValue;

                if (FANctrl3.Visibility == Visibility.Visible)
                {
                    leftX = (double)FANctrl3.GetValue(Canvas.LeftProperty);
                    topY = (double)FANctrl3.GetValue(Canvas.TopProperty);
                }
                else if (FANctrl2.Visibility == Visibility.Visible)
                {
                    leftX = (double)FANctrl2.GetValue(Canvas.LeftProperty);
                    topY = (double)FANctrl2.GetValue(Canvas.TopProperty);
                }
                else
                {
                    leftX = (double)FANctrl1.GetValue(Canvas.LeftProperty);
                    topY = (double)FANctrl1.GetValue(Canvas.TopProperty);
                }
                // Same bounds as dragging point 4.
                FANctrl_Move(FANctrl4, ref newX, ref newY, leftX + gapX, 304, topY, 3);


                FANctrl4_DrawLine();
                // Column 3 is point 4.
                ctrlbtnIndex = 3;
                FANctrl_PreviewMouseLeftButtonUp(sender, null);
            }
        }

        /// <summary>
        /// PreviewKeyDown for FixRPMRectangle
        /// </summary>
        private void FixRPMRectangle_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Up and Down matter for the bar.
            int udValue = CheckUpDownKey(e);

            if (udValue != 0)
            {
                e.Handled = true;
                newX = (double)FixRPMRectangle.GetValue(Canvas.LeftProperty);
                // One Ctrl+Up lifts the bar 1 px, about half a percent.
                newY = (double)FixRPMRectangle.GetValue(Canvas.TopProperty) + udValue;
                // Same range checks as the wheel: inside the graph and not below LOWEST_DUTY.
                if (newY <= orgY && newY >= 13 && ((orgY - newY) * 100 / LengthY) >= sensor.LOWEST_DUTY)
                {
                    FixRPMRectangle.SetValue(Canvas.TopProperty, newY);
                    // Stores the duty truncated to a whole percent.
                    sensor.FAN_criticalduty[nowTabPageIndex] = (int)((orgY - newY) * 100 / LengthY);
                }
                // Redraws the fill and percentage even when the move was refused.
                graphDrawLine();
            }
        }

        /// <summary>
        /// 恢復BIOS預設值
        /// </summary>
        private void ThermalDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects the first mode, Quiet.
            FanControlModeBox.SelectedIndex = 0;
            // 4p EC models reset their whole table through the sensor and reload the PWM
            // checkboxes from the reset masks.
            if (Features.ECFanCustomize4p)
            {
                FanControlModeBox.IsChanged = true;
                // Marks the combo changed so Apply sends the defaults.
                sensor.ECFAN_setDefault();
                RefreshPWMCheckBox();
            }
            else
            {
                // Other models reset each fan's curve in the sensor, select the first source, and
                // return to the Smart submode.
                for (int i = 0; i < Features.FanNum; i++)
                {
                    // Detached so the source reset below does not trigger a tab switch for each
                    // fan.
                    TsourceBox[i].SelectionChanged -= new SelectionChangedEventHandler(TsourceBox_SelectionChanged);
                    sensor.FAN_setDefault(i); //設定Default進入combobox
                    TsourceBox[i].SelectedIndex = 0;
                    sensor.FANcustomize_mode[i] = FANMODEcustomize.Smart;
                    TsourceBox[i].SelectionChanged += new SelectionChangedEventHandler(TsourceBox_SelectionChanged);//refreshtabcontrol後重新綁定事件
                }
            }
            // Redraws from the reset values.
            SetFANctrl();

            //把焦點放在這，可以偵測上下左右控制風扇控制圖
            ThermalGrid.Focus();
        }

        /// <summary>
        /// PreviewGotKeyboardFocus for FanControl
        /// </summary>
        private void FANctrl_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Keyboard focus on a point shows its tag just as hovering does.
            FANctrl_MouseEnter(sender, null);
        }

        /// <summary>
        /// PreviewLostKeyboardFocus for FanControl
        /// </summary>
        private void FANctrl_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Hides the tag when focus leaves a point.
            TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// ThermalSaveButton Click
        /// </summary>
        private void ThermalSaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Saves the current values through the sensor, passing the current mode.
            sensor.FAN_saveProfile(nowThermalPlan);

            //把焦點放在這，可以偵測上下左右控制風扇控制圖
            ThermalGrid.Focus();
        }

        /// <summary>
        /// PWM1checkBox0 Click
        /// </summary>
        private void PWM1checkBox0_Click(object sender, RoutedEventArgs e)
        {
            // Checkbox j of PWM output 1 owns bit j of ECrefSource[0]; this one is bit 0 (value
            // 1).
            ushort temp = 0b0000_0001;
            // Any checkbox change marks the page changed so Apply sends the masks.
            FanControlModeBox.IsChanged = true;
            // Checked sets the bit and unchecked clears only that bit, leaving the others as they
            // were.
            if (PWM1checkBox0.IsChecked == true)
                sensor.ECrefSource[0] |= temp;
            else
                sensor.ECrefSource[0] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM1checkBox1 Click
        /// </summary>
        private void PWM1checkBox1_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_0010;
            FanControlModeBox.IsChanged = true;
            if (PWM1checkBox1.IsChecked == true)
                sensor.ECrefSource[0] |= temp;
            else
                sensor.ECrefSource[0] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM1checkBox2 Click
        /// </summary>
        private void PWM1checkBox2_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_0100;
            FanControlModeBox.IsChanged = true;
            if (PWM1checkBox2.IsChecked == true)
                sensor.ECrefSource[0] |= temp;
            else
                sensor.ECrefSource[0] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM1checkBox3 Click
        /// </summary>
        private void PWM1checkBox3_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_1000;
            FanControlModeBox.IsChanged = true;
            if (PWM1checkBox3.IsChecked == true)
                sensor.ECrefSource[0] |= temp;
            else
                sensor.ECrefSource[0] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM1checkBox4 Click
        /// </summary>
        private void PWM1checkBox4_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0001_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM1checkBox4.IsChecked == true)
                sensor.ECrefSource[0] |= temp;
            else
                sensor.ECrefSource[0] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM1checkBox5 Click
        /// </summary>
        private void PWM1checkBox5_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0010_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM1checkBox5.IsChecked == true)
                sensor.ECrefSource[0] |= temp;
            else
                sensor.ECrefSource[0] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM1checkBox6 Click
        /// </summary>
        private void PWM1checkBox6_Click(object sender, RoutedEventArgs e)
        {
            // Bit 6 (value 64) is the highest of the seven source bits.
            ushort temp = 0b0100_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM1checkBox6.IsChecked == true)
                sensor.ECrefSource[0] |= temp;
            else
                sensor.ECrefSource[0] &= (ushort)~temp;
        }

        /// <summary>
        /// PWM2checkBox0 Click
        /// </summary>
        private void PWM2checkBox0_Click(object sender, RoutedEventArgs e)
        {
            // PWM output 2 uses ECrefSource[1], with the same bit order as output 1.
            ushort temp = 0b0000_0001;
            FanControlModeBox.IsChanged = true;
            if (PWM2checkBox0.IsChecked == true)
                sensor.ECrefSource[1] |= temp;
            else
                sensor.ECrefSource[1] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM2checkBox1 Click
        /// </summary>
        private void PWM2checkBox1_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_0010;
            FanControlModeBox.IsChanged = true;
            if (PWM2checkBox1.IsChecked == true)
                sensor.ECrefSource[1] |= temp;
            else
                sensor.ECrefSource[1] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM2checkBox2 Click
        /// </summary>
        private void PWM2checkBox2_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_0100;
            FanControlModeBox.IsChanged = true;
            if (PWM2checkBox2.IsChecked == true)
                sensor.ECrefSource[1] |= temp;
            else
                sensor.ECrefSource[1] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM2checkBox3 Click
        /// </summary>
        private void PWM2checkBox3_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_1000;
            FanControlModeBox.IsChanged = true;
            if (PWM2checkBox3.IsChecked == true)
                sensor.ECrefSource[1] |= temp;
            else
                sensor.ECrefSource[1] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM2checkBox4 Click
        /// </summary>
        private void PWM2checkBox4_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0001_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM2checkBox4.IsChecked == true)
                sensor.ECrefSource[1] |= temp;
            else
                sensor.ECrefSource[1] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM2checkBox5 Click
        /// </summary>
        private void PWM2checkBox5_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0010_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM2checkBox5.IsChecked == true)
                sensor.ECrefSource[1] |= temp;
            else
                sensor.ECrefSource[1] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM2checkBox6 Click
        /// </summary>
        private void PWM2checkBox6_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0100_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM2checkBox6.IsChecked == true)
                sensor.ECrefSource[1] |= temp;
            else
                sensor.ECrefSource[1] &= (ushort)~temp;
        }

        /// <summary>
        /// PWM3checkBox0 Click
        /// </summary>
        private void PWM3checkBox0_Click(object sender, RoutedEventArgs e)
        {
            // PWM output 3 uses ECrefSource[2], with the same bit order.
            ushort temp = 0b0000_0001;
            FanControlModeBox.IsChanged = true;
            if (PWM3checkBox0.IsChecked == true)
                sensor.ECrefSource[2] |= temp;
            else
                sensor.ECrefSource[2] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM3checkBox1 Click
        /// </summary>
        private void PWM3checkBox1_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_0010;
            FanControlModeBox.IsChanged = true;
            if (PWM3checkBox1.IsChecked == true)
                sensor.ECrefSource[2] |= temp;
            else
                sensor.ECrefSource[2] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM3checkBox2 Click
        /// </summary>
        private void PWM3checkBox2_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_0100;
            FanControlModeBox.IsChanged = true;
            if (PWM3checkBox2.IsChecked == true)
                sensor.ECrefSource[2] |= temp;
            else
                sensor.ECrefSource[2] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM3checkBox3 Click
        /// </summary>
        private void PWM3checkBox3_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0000_1000;
            FanControlModeBox.IsChanged = true;
            if (PWM3checkBox3.IsChecked == true)
                sensor.ECrefSource[2] |= temp;
            else
                sensor.ECrefSource[2] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM3checkBox4 Click
        /// </summary>
        private void PWM3checkBox4_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0001_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM3checkBox4.IsChecked == true)
                sensor.ECrefSource[2] |= temp;
            else
                sensor.ECrefSource[2] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM3checkBox5 Click
        /// </summary>
        private void PWM3checkBox5_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0010_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM3checkBox5.IsChecked == true)
                sensor.ECrefSource[2] |= temp;
            else
                sensor.ECrefSource[2] &= (ushort)~temp;
        }
        /// <summary>
        /// PWM3checkBox6 Click
        /// </summary>
        private void PWM3checkBox6_Click(object sender, RoutedEventArgs e)
        {
            ushort temp = 0b0100_0000;
            FanControlModeBox.IsChanged = true;
            if (PWM3checkBox6.IsChecked == true)
                sensor.ECrefSource[2] |= temp;
            else
                sensor.ECrefSource[2] &= (ushort)~temp;
        }

        /// <summary>
        /// ThermalLoadButton Click
        /// </summary>
        private void ThermalLoadButton_Click(object sender, RoutedEventArgs e)
        {
            // -1 means nothing was loaded; otherwise FAN_loadProfile sets it to the mode index to
            // select.
            int isCustomize = -1;
            sensor.FAN_loadProfile(ref isCustomize);
            // On a failed load the page is left unchanged.
            if (isCustomize != -1)
            {
                // Setting the index runs FanControlModeBox_SelectionChanged when it differs,
                // redrawing the curve.
                FanControlModeBox.SelectedIndex = isCustomize;//直接用combobox的selectionchanged來觸發SetFANctrl();
                FanControlModeBox.IsChanged = true;
                // Run again so tab labels and source boxes show the loaded values even when the
                // mode index did not change.
                RefreshTabControl();
                if (Features.ECFanCustomize4p)
                    RefreshPWMCheckBox();
                // Draws the loaded curve.
                SetFANctrl();
            }

            //把焦點放在這，可以偵測上下左右控制風扇控制圖
            ThermalGrid.Focus();
        }

        void SIOFanControlThreadWork()
        {
            // Copies of the five non-EC source selections, read on the UI thread below.
            uint selectindex0 = 0, selectindex1 = 0, selectindex2 = 0, selectindex3 = 0, selectindex4 = 0;

            // Runs on the UI thread because the combo boxes can only be read there; the thread
            // waits for it to finish.
            Dispatcher.Invoke(
            new Action(delegate
            {
                // Writes the selected mode index to WMIXTUOC id 0x20B0, the same id Page_Initial
                // reads the mode from.
                WMIXTUOC.SetXTU(0x20B0, (uint)FanControlModeBox.SelectedIndex);
                selectindex0 = (uint)TsourceBox0.SelectedIndex;
                selectindex1 = (uint)TsourceBox1.SelectedIndex;
                selectindex2 = (uint)TsourceBox2.SelectedIndex;
                selectindex3 = (uint)TsourceBox3.SelectedIndex;
                selectindex4 = (uint)TsourceBox4.SelectedIndex;
            }));
            // Sources and curves are only written in Customize mode; other modes need only the
            // mode value.
            if (nowThermalPlan == Sensor.Sensor.FANMODE.Customize)
            {
                // Any source beyond PCH (System or Peripheral) is written as 0, CPU.
                if (selectindex0 > ((uint)Sensor.Sensor.FANSOURCE.PCH))
                    selectindex0 = 0;
                // BIOSFANorder maps the page's fan index to the position used in the
                // FanReferenceSensor_Id table; all five are written whatever FanNum is.
                WMIXTUOC.SetXTU(WMIXTUOC.FanReferenceSensor_Id[(int)sensor.BIOSFANorder[0]], selectindex0);
                if (selectindex1 > ((uint)Sensor.Sensor.FANSOURCE.PCH))
                    selectindex1 = 0;
                WMIXTUOC.SetXTU(WMIXTUOC.FanReferenceSensor_Id[(int)sensor.BIOSFANorder[1]], selectindex1);
                if (selectindex2 > ((uint)Sensor.Sensor.FANSOURCE.PCH))
                    selectindex2 = 0;
                WMIXTUOC.SetXTU(WMIXTUOC.FanReferenceSensor_Id[(int)sensor.BIOSFANorder[2]], selectindex2);
                if (selectindex3 > ((uint)Sensor.Sensor.FANSOURCE.PCH))
                    selectindex3 = 0;
                WMIXTUOC.SetXTU(WMIXTUOC.FanReferenceSensor_Id[(int)sensor.BIOSFANorder[3]], selectindex3);
                if (selectindex4 > ((uint)Sensor.Sensor.FANSOURCE.PCH))
                    selectindex4 = 0;
                WMIXTUOC.SetXTU(WMIXTUOC.FanReferenceSensor_Id[(int)sensor.BIOSFANorder[4]], selectindex4);

                // Writes each fan's curve, again through its BIOSFANorder position.
                for (int i = 0; i < Features.FanNum; i++)
                {
                    sensor.GetFANRPM();
                    // Smart: the four point temperatures go to four consecutive ids from
                    // FanTemperature_Id, and the four duties to four consecutive ids from
                    // FanPWM_Id.
                    if (sensor.FANcustomize_mode[i] == FANMODEcustomize.Smart)
                    {
                        // Values are already whole numbers after the rounding on release, so the
                        // conversion does not change them.
                        WMIXTUOC.SetXTU(WMIXTUOC.FanTemperature_Id[(int)sensor.BIOSFANorder[i]], Convert.ToUInt32(sensor.FAN_degree[i, 0]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanTemperature_Id[(int)sensor.BIOSFANorder[i]] + 1, Convert.ToUInt32(sensor.FAN_degree[i, 1]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanTemperature_Id[(int)sensor.BIOSFANorder[i]] + 2, Convert.ToUInt32(sensor.FAN_degree[i, 2]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanTemperature_Id[(int)sensor.BIOSFANorder[i]] + 3, Convert.ToUInt32(sensor.FAN_degree[i, 3]));

                        // Duties for the same four points, in the same order.
                        WMIXTUOC.SetXTU(WMIXTUOC.FanPWM_Id[(int)sensor.BIOSFANorder[i]], Convert.ToUInt32(sensor.FAN_percent[i, 0]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanPWM_Id[(int)sensor.BIOSFANorder[i]] + 1, Convert.ToUInt32(sensor.FAN_percent[i, 1]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanPWM_Id[(int)sensor.BIOSFANorder[i]] + 2, Convert.ToUInt32(sensor.FAN_percent[i, 2]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanPWM_Id[(int)sensor.BIOSFANorder[i]] + 3, Convert.ToUInt32(sensor.FAN_percent[i, 3]));
                    }
                    else
                    {
                        // Manual: fixed temperatures 20, 50, 75 and 100 with the same duty at
                        // every point, so the fan runs at FAN_criticalduty whatever the
                        // temperature.
                        WMIXTUOC.SetXTU(WMIXTUOC.FanTemperature_Id[(int)sensor.BIOSFANorder[i]], 20);
                        WMIXTUOC.SetXTU(WMIXTUOC.FanTemperature_Id[(int)sensor.BIOSFANorder[i]] + 1, 50);
                        WMIXTUOC.SetXTU(WMIXTUOC.FanTemperature_Id[(int)sensor.BIOSFANorder[i]] + 2, 75);
                        WMIXTUOC.SetXTU(WMIXTUOC.FanTemperature_Id[(int)sensor.BIOSFANorder[i]] + 3, 100);

                        // All four duties are the fixed duty, for example 60, 60, 60, 60.
                        WMIXTUOC.SetXTU(WMIXTUOC.FanPWM_Id[(int)sensor.BIOSFANorder[i]], Convert.ToUInt32(sensor.FAN_criticalduty[i]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanPWM_Id[(int)sensor.BIOSFANorder[i]] + 1, Convert.ToUInt32(sensor.FAN_criticalduty[i]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanPWM_Id[(int)sensor.BIOSFANorder[i]] + 2, Convert.ToUInt32(sensor.FAN_criticalduty[i]));
                        WMIXTUOC.SetXTU(WMIXTUOC.FanPWM_Id[(int)sensor.BIOSFANorder[i]] + 3, Convert.ToUInt32(sensor.FAN_criticalduty[i]));
                    }
                }
            }
        }

        void FanControlThreadWork()
        {
            // Non-EC models use the SIO path and stop there.
            if (!Features.IsUseEC)
            {
                SIOFanControlThreadWork();
                return;
            }
            // Reads the mode on the UI thread and writes it to id 0x20B0.
            Dispatcher.Invoke(
            new Action(delegate
            {
                WMIXTUOC.SetXTU(0x20B0, (uint)FanControlModeBox.SelectedIndex);
            }));

            // EC models write per-fan curves only in Customize.
            if (nowThermalPlan == Sensor.Sensor.FANMODE.Customize)//Customize
            {
                for (int i = 0; i < Features.FanNum; i++)
                {
                    // Fans whose FAN_zone includes the PWM1 flag are skipped.
                    if ((sensor.FAN_zone[i] & FANZONE.PWM1) == 0)
                    {
                        // The zone value selects a block of ids eight apart: zone 2 uses 0x20C6,
                        // 0x20C7, 0x20CA and 0x20CB.
                        uint pwmtabindex = (uint)sensor.FAN_zone[i];
                        if (sensor.FANcustomize_mode[i] == FANMODEcustomize.Smart)
                        {
                            // EC curves are sent as two points: the first and last of the four.
                            WMIXTUOC.SetXTU(0x20B6 + 8 * pwmtabindex, Convert.ToUInt32(sensor.FAN_degree[i, 0]));
                            WMIXTUOC.SetXTU(0x20BA + 8 * pwmtabindex, Convert.ToUInt32(sensor.FAN_percent[i, 0]));
                            // The last point's degree and percent go to the ids one above those of
                            // the first point.
                            WMIXTUOC.SetXTU(0x20B7 + 8 * pwmtabindex, Convert.ToUInt32(sensor.FAN_degree[i, 3]));
                            WMIXTUOC.SetXTU(0x20BB + 8 * pwmtabindex, Convert.ToUInt32(sensor.FAN_percent[i, 3]));
                        }
                        else
                        {
                            // Manual writes 20 and 100 with the fixed duty at both ends, giving a
                            // flat curve.
                            WMIXTUOC.SetXTU(0x20B6 + 8 * pwmtabindex, 20);
                            WMIXTUOC.SetXTU(0x20BA + 8 * pwmtabindex, Convert.ToUInt32(sensor.FAN_criticalduty[i]));
                            WMIXTUOC.SetXTU(0x20B7 + 8 * pwmtabindex, 100);
                            WMIXTUOC.SetXTU(0x20BB + 8 * pwmtabindex, Convert.ToUInt32(sensor.FAN_criticalduty[i]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 執行緒計數器，計數超過60次(約30秒)就會停止執行緒
        /// </summary>
        private void ThreadTimer_Tick(object sender, EventArgs e)
        {
            // A tick arriving after cleanup does nothing.
            if (FanControlThread == null) return;
            // Cleans up when the worker has finished or after more than 60 ticks of 500 ms, about
            // 30 seconds.
            if (!FanControlThread.IsAlive || ThreadTimerCounter > 60)
            {
                // Stops polling before ending the thread so cleanup runs once.
                ThreadTimer.Stop();
                FanControlThread.Abort();
                FanControlThread = null;
                // Restores the input and cursor that Apply disabled before starting the thread.
                MainWindow.MainWin.MainGrid.IsEnabled = true;
                MainWindow.MainWin.Cursor = null;
            }
            else
                ThreadTimerCounter++;
        }

        /// <summary>
        /// ThermalApply Click
        /// </summary>
        private void ThermalApplyButton_Click(object sender, RoutedEventArgs e)
        {
            //把焦點放在這，可以偵測上下左右控制風扇控制圖
            ThermalGrid.Focus();

            // On these models Apply sends the selected mode only when the combo was marked
            // changed.
            if (Features.NoUseFanCustomize || Features.ECFanCustomize4p)
            {
                if (FanControlModeBox.IsChanged)
                {
                    // Passes the selected mode index to the sensor.
                    sensor.FANSetting(FanControlModeBox.SelectedIndex);
                    // The applied index becomes the new saved baseline.
                    FanControlModeBox.SaveIndex();
                    // Lets the model setup refresh, then redraws and hides any tag.
                    FeatureSetting.ThermalPageByModel();
                    graphDrawLine();
                    TagLine1.Visibility = TagLine2.Visibility = TagStr.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // Other models apply each fan's settings through the sensor, passing the fan
                // index.
                for (int i = 0; i < Features.FanNum; i++)
                {
                    sensor.FANSetting(i);
                }
                // When OCSupport is set, the WMIXTUOC writes are done on a worker thread while the
                // UI is blocked.
                if (Features.OCSupport)
                {
                    //執行緒1 處理EC區
                    MainWindow.MainWin.Cursor = Cursors.Wait;
                    // Disables the main grid so nothing is edited while values are being written.
                    MainWindow.MainWin.MainGrid.IsEnabled = false;
                    ThreadTimerCounter = 0;
                    // A background thread does not keep the process alive if the app closes.
                    FanControlThread = new System.Threading.Thread(FanControlThreadWork);
                    FanControlThread.IsBackground = true;
                    // The worker is started in the multithreaded apartment.
                    FanControlThread.SetApartmentState(System.Threading.ApartmentState.MTA);
                    FanControlThread.Start();

                    // A new timer starts polling the worker every 500 ms from a counter of 0.
                    ThreadTimer = new DispatcherTimer();
                    ThreadTimer.Interval = TimeSpan.FromMilliseconds(500);
                    ThreadTimer.Tick += ThreadTimer_Tick;
                    ThreadTimer.Start();
                }
            }
        }

        #endregion
    }
}
