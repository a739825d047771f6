/*
 * Builds the CPU page's whole visual tree in code instead of markup, and also refreshes the power
 * readout and handles double-clicks on it. The constructor runs InitializeComponent first, which
 * creates every control, hooks each one to its handler, and nests them into panels before the
 * outer canvas becomes the page's Content. Only after that does the constructor publish the page
 * through the static cpupage field and attach tooltips. The per-core collections, the profile list
 * and cpupage are static, so they are shared by every CPUPage instance. Because the control fields
 * are assigned inside InitializeComponent rather than where they are declared, the nullable-field
 * warning is switched off.
 */
#pragma warning disable CS8618

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LibreHardwareMonitor.Hardware.CPU;
using VellaTia.CPU;
using VellaTia.Memory;
using VellaTia.MiscLIB;

namespace VellaTia {
    public partial class CPUPage : Page, MyPage {

        /// <summary>
        /// Per-core series held in static fields, so their contents outlive any single page
        /// instance and every page sees the same data.
        /// </summary>
        private static ObservableCollection<double> CPUCoreLoading_Collection;     // 每個每個核心的負載
        private static ObservableCollection<double> CPUCoreAct_Collection;         // A.C.T. 
        private static ObservableCollection<double> CPUCoreFrequency_Collection;
        private static ObservableCollection<decimal> CPUCoreTemperature_Collection; // 每個每個核心的溫度
        private static ObservableCollection<decimal> CPUCoreThermalLimit_Collection;
        private static ObservableCollection<byte> CPUCoreState_Collection;
        private static ObservableCollection<string> CPUCoreC1Res_Collection;
        private static ObservableCollection<string> CPUCoreC2Res_Collection;
        private static ObservableCollection<string> CPUCoreC3Res_Collection;
        /// <summary>
        /// Stays null until something assigns it; nothing here sets it.
        /// </summary>
        public static List<GroupMenuLabel>? ProfileControls;

        // 功率回復的預設值
        private double PPT_Original, TDC_Original, EDC_Original;
        /// <summary>
        /// Points at the most recently constructed page, since each constructor call overwrites it.
        /// </summary>
        public static CPUPage cpupage;

        internal Canvas CPUOutCanvas;
        internal Button CPULoadButton;
        internal Button CPUSaveButton;
        internal Button CPUDefaultButton;
        internal Button CPUApplyButton;
        internal ScrollViewer CPUScrollViewer;
        internal Grid CPUGrid;
        internal TextBlock CPUinfoCoresStr;
        internal TextBlock CPUinfoCores;
        internal TextBlock CPUinfoThreadsStr;
        internal TextBlock CPUinfoThreads;
        internal TextBlock CPUinfoTDPStr;
        internal TextBlock CPUinfoTDP;
        internal Canvas CPUPowerCanvas;
        internal TextBlock POWER;
        internal TextBlock POWER_Val;
        internal TextBlock POWER_MaxStr;
        internal TextBlock POWER_MaxVal;
        internal TextBlock POWER_AvgStr;
        internal TextBlock POWER_AvgVal;
        internal Canvas CPUSettingCanvas;
        internal TextBox CoreHelpTag_Str;
        internal TextBlock CPUBCLKStr;
        internal TextBox BCLKtextBox;
        internal Slider BCLKslider;
        internal TextBlock ControlModeStr;
        internal MyComboBox ControlMode_Box;
        internal TextBlock FreqStr;
        internal TextBox FreqtextBox;
        internal Slider Freqslider;
        internal TextBlock CPU0Str;
        internal TextBox CPU0textBox;
        internal Slider CPU0slider;
        internal TextBlock CPU1Str;
        internal TextBox CPU1textBox;
        internal Slider CPU1slider;
        internal TextBlock PPT;
        internal TextBox PPTtextBox;
        internal Slider PPTslider;
        internal TextBlock TDC;
        internal TextBox TDCtextBox;
        internal Slider TDCslider;
        internal TextBlock EDC;
        internal TextBox EDCtextBox;
        internal Slider EDCslider;
        internal CoreControlButton RatioAddButton;
        internal TextBlock RatioSyncAdjustStr;
        internal Slider RatioSyncAdjustSlider;
        internal TextBlock CoreMultipliersStr;
        internal Canvas CPUCacheCanvas;
        internal TextBlock CacheStr;
        internal TextBlock CacheL1Data;
        internal TextBlock CacheL1DataSizeStr;
        internal TextBlock CacheL1DataWayStr;
        internal TextBlock CacheL1Inst;
        internal TextBlock CacheL1InstSizeStr;
        internal TextBlock CacheL1InstWayStr;
        internal TextBlock CacheL2;
        internal TextBlock CacheL2SizeStr;
        internal TextBlock CacheL2WayStr;
        internal TextBlock CacheL3;
        internal TextBlock CacheL3SizeStr;
        internal TextBlock CacheL3WayStr;
        internal Canvas CPUPageRightCanvas;
        internal MyComboBox FastBoot_Box;
        internal TextBlock FastBootStr;
        internal MyComboBox SpeedStep_Box;
        internal TextBlock SpeedStepStr;
        internal MyComboBox TurboMode_Box;
        internal TextBlock TurboModeStr;
        internal MyComboBox CPUWarningTemp_Box;
        internal TextBlock CPUWarningTempStr;
        internal MyComboBox ScrollViewRange_Box;
        internal TextBlock ScrollViewRangeStr;
        internal MyComboBox Profile_Box;
        internal TextBlock ProfileStr;
        internal Canvas ScrollViewRangeCanvas;
        internal Canvas ScrollCanvasBackground;
        internal Canvas ScrollCanvas;
        internal Canvas ScrollPosCanvas;
        internal TextBlock CPUFrequencyStr;
        internal TextBlock CPUFrequencyLogStr;
        internal TextBlock CPUTemperatureStr;
        internal TextBlock CPUTemperatureLogStr;
        internal Button ScrollButton;

        /// <summary>
        /// Tooltip resources are looked up only after InitializeComponent, because the buttons are
        /// null before then; FindResource throws if a key is absent from the resource scope.
        /// </summary>
        public CPUPage() {
            InitializeComponent();
            cpupage = this;

            CPULoadButton.ToolTip = FindResource("CPULoadButtonHelpTag");
            CPUSaveButton.ToolTip = FindResource("CPUSaveButtonHelpTag");
            CPUDefaultButton.ToolTip = FindResource("CPUDefaultButtonHelpTag");
            CPUApplyButton.ToolTip = FindResource("CPUApplyButtonHelpTag");
        }

        /// <summary>
        /// Children are appended in argument order, and within a Panel later children draw above
        /// earlier ones unless ZIndex says otherwise, so reordering the arguments changes which
        /// controls overlap which.
        /// </summary>
        private static void AddChildren(Panel panel, params UIElement[] children) {
            foreach (UIElement child in children) {
                panel.Children.Add(child);
            }
        }

        /// <summary>
        /// Only creation, event wiring and nesting happen here, with no sizes or positions set.
        /// Inner canvases are filled first, then CPUGrid, then the scroll viewer, and last of all
        /// the outer canvas, which becomes Content.
        /// </summary>
        private void InitializeComponent() {
            Loaded += Page_Loaded;

            CPUOutCanvas = new Canvas();

            CPULoadButton = new Button();
            CPULoadButton.MouseEnter += ButtonHelpTag_MouseEnter;
            CPULoadButton.MouseLeave += ButtonHelpTag_MouseLeave;
            CPULoadButton.Click += CPULoadButton_Click;

            CPUSaveButton = new Button();
            CPUSaveButton.MouseEnter += ButtonHelpTag_MouseEnter;
            CPUSaveButton.MouseLeave += ButtonHelpTag_MouseLeave;
            CPUSaveButton.Click += CPUSaveButton_Click;

            CPUDefaultButton = new Button();
            CPUDefaultButton.MouseEnter += ButtonHelpTag_MouseEnter;
            CPUDefaultButton.MouseLeave += ButtonHelpTag_MouseLeave;
            CPUDefaultButton.Click += CPUDefaultButton_Click;

            CPUApplyButton = new Button();
            CPUApplyButton.Click += CPUApplyButton_Click;
            CPUApplyButton.MouseEnter += ButtonHelpTag_MouseEnter;
            CPUApplyButton.MouseLeave += ButtonHelpTag_MouseLeave;

            CPUScrollViewer = new ScrollViewer();
            CPUGrid = new Grid();

            CPUinfoCoresStr = new TextBlock();
            CPUinfoCores = new TextBlock();
            CPUinfoThreadsStr = new TextBlock();
            CPUinfoThreads = new TextBlock();
            CPUinfoTDPStr = new TextBlock();
            CPUinfoTDP = new TextBlock();

            CPUPowerCanvas = new Canvas();
            POWER = new TextBlock();
            POWER.MouseUp += POWER_MouseUp;
            POWER_Val = new TextBlock();
            POWER_Val.MouseUp += POWER_MouseUp;
            POWER_MaxStr = new TextBlock();
            POWER_MaxStr.MouseUp += POWER_MouseUp;
            POWER_MaxVal = new TextBlock();
            POWER_MaxVal.MouseUp += POWER_MouseUp;
            POWER_AvgStr = new TextBlock();
            POWER_AvgStr.MouseUp += POWER_MouseUp;
            POWER_AvgVal = new TextBlock();
            POWER_AvgVal.MouseUp += POWER_MouseUp;

            CPUSettingCanvas = new Canvas();
            CoreHelpTag_Str = new TextBox();
            CPUBCLKStr = new TextBlock();
            BCLKtextBox = new TextBox();
            BCLKtextBox.GotFocus += textBox_GotFocus;
            BCLKtextBox.PreviewKeyDown += textBox_KeyDown;
            BCLKslider = new Slider();
            ControlModeStr = new TextBlock();
            ControlMode_Box = new MyComboBox();
            FreqStr = new TextBlock();
            FreqtextBox = new TextBox();
            FreqtextBox.GotFocus += textBox_GotFocus;
            FreqtextBox.PreviewKeyDown += FreqtextBox_KeyDown;
            FreqtextBox.TextChanged += FreqtextBox_TextChanged;
            Freqslider = new Slider();
            CPU0Str = new TextBlock();
            CPU0textBox = new TextBox();
            CPU0textBox.GotFocus += textBox_GotFocus;
            CPU0textBox.PreviewKeyDown += CPU0textBox_KeyDown;
            CPU0textBox.LostFocus += CPU0textBox_LostFocus;
            CPU0slider = new Slider();
            CPU1Str = new TextBlock();
            CPU1textBox = new TextBox();
            CPU1textBox.GotFocus += textBox_GotFocus;
            CPU1textBox.PreviewKeyDown += CPU1textBox_KeyDown;
            CPU1textBox.LostFocus += CPU1textBox_LostFocus;
            CPU1slider = new Slider();
            PPT = new TextBlock();
            PPTtextBox = new TextBox();
            PPTtextBox.GotFocus += textBox_GotFocus;
            PPTtextBox.PreviewKeyDown += PPTtextBox_KeyDown;
            PPTtextBox.TextChanged += PPTtextBox_TextChanged;
            PPTslider = new Slider();
            TDC = new TextBlock();
            TDCtextBox = new TextBox();
            TDCtextBox.GotFocus += textBox_GotFocus;
            TDCtextBox.PreviewKeyDown += TDCtextBox_KeyDown;
            TDCtextBox.TextChanged += TDCtextBox_TextChanged;
            TDCslider = new Slider();
            EDC = new TextBlock();
            EDCtextBox = new TextBox();
            EDCtextBox.GotFocus += textBox_GotFocus;
            EDCtextBox.PreviewKeyDown += EDCtextBox_KeyDown;
            EDCtextBox.TextChanged += EDCtextBox_TextChanged;
            EDCslider = new Slider();
            RatioAddButton = new CoreControlButton();
            RatioSyncAdjustStr = new TextBlock();
            RatioSyncAdjustSlider = new Slider();
            CoreMultipliersStr = new TextBlock();

            CPUCacheCanvas = new Canvas();
            CacheStr = new TextBlock();
            CacheL1Data = new TextBlock();
            CacheL1DataSizeStr = new TextBlock();
            CacheL1DataWayStr = new TextBlock();
            CacheL1Inst = new TextBlock();
            CacheL1InstSizeStr = new TextBlock();
            CacheL1InstWayStr = new TextBlock();
            CacheL2 = new TextBlock();
            CacheL2SizeStr = new TextBlock();
            CacheL2WayStr = new TextBlock();
            CacheL3 = new TextBlock();
            CacheL3SizeStr = new TextBlock();
            CacheL3WayStr = new TextBlock();

            CPUPageRightCanvas = new Canvas();
            FastBoot_Box = new MyComboBox();
            FastBootStr = new TextBlock();
            SpeedStep_Box = new MyComboBox();
            SpeedStepStr = new TextBlock();
            TurboMode_Box = new MyComboBox();
            TurboModeStr = new TextBlock();
            CPUWarningTemp_Box = new MyComboBox();
            CPUWarningTempStr = new TextBlock();
            ScrollViewRange_Box = new MyComboBox();
            ScrollViewRangeStr = new TextBlock();
            Profile_Box = new MyComboBox();
            ProfileStr = new TextBlock();

            ScrollViewRangeCanvas = new Canvas();
            ScrollCanvasBackground = new Canvas();
            ScrollCanvas = new Canvas();
            ScrollPosCanvas = new Canvas();
            ScrollPosCanvas.MouseMove += ScrollPosCanvas_MouseMove;
            ScrollPosCanvas.MouseLeave += ScrollPosCanvas_MouseLeave;
            ScrollPosCanvas.MouseEnter += ScrollPosCanvas_MouseEnter;
            CPUFrequencyStr = new TextBlock();
            CPUFrequencyStr.MouseDown += ViewCPUFrequency_MouseDown;
            CPUFrequencyStr.MouseEnter += ViewCPUFrequency_MouseEnter;
            CPUFrequencyStr.MouseLeave += ViewCPUFrequency_MouseLeave;
            CPUFrequencyLogStr = new TextBlock();
            CPUFrequencyLogStr.MouseDown += ViewCPUFrequency_MouseDown;
            CPUFrequencyLogStr.MouseEnter += ViewCPUFrequency_MouseEnter;
            CPUFrequencyLogStr.MouseLeave += ViewCPUFrequency_MouseLeave;
            CPUTemperatureStr = new TextBlock();
            CPUTemperatureStr.MouseDown += ViewCPUTemperature_MouseDown;
            CPUTemperatureStr.MouseEnter += ViewCPUTemperature_MouseEnter;
            CPUTemperatureStr.MouseLeave += ViewCPUTemperature_MouseLeave;
            CPUTemperatureLogStr = new TextBlock();
            CPUTemperatureLogStr.MouseDown += ViewCPUTemperature_MouseDown;
            CPUTemperatureLogStr.MouseEnter += ViewCPUTemperature_MouseEnter;
            CPUTemperatureLogStr.MouseLeave += ViewCPUTemperature_MouseLeave;
            ScrollButton = new Button();
            ScrollButton.Click += ScrollButton_Click;

            AddChildren(CPUPowerCanvas, POWER, POWER_Val, POWER_MaxStr, POWER_MaxVal, POWER_AvgStr, POWER_AvgVal);
            AddChildren(CPUSettingCanvas, CoreHelpTag_Str, CPUBCLKStr, BCLKtextBox, BCLKslider, ControlModeStr, ControlMode_Box,
                FreqStr, FreqtextBox, Freqslider, CPU0Str, CPU0textBox, CPU0slider, CPU1Str, CPU1textBox, CPU1slider,
                PPT, PPTtextBox, PPTslider, TDC, TDCtextBox, TDCslider, EDC, EDCtextBox, EDCslider,
                RatioAddButton, RatioSyncAdjustStr, RatioSyncAdjustSlider, CoreMultipliersStr);
            AddChildren(CPUCacheCanvas, CacheStr, CacheL1Data, CacheL1DataSizeStr, CacheL1DataWayStr,
                CacheL1Inst, CacheL1InstSizeStr, CacheL1InstWayStr, CacheL2, CacheL2SizeStr, CacheL2WayStr,
                CacheL3, CacheL3SizeStr, CacheL3WayStr);
            AddChildren(CPUGrid, CPUinfoCoresStr, CPUinfoCores, CPUinfoThreadsStr, CPUinfoThreads, CPUinfoTDPStr, CPUinfoTDP,
                CPUPowerCanvas, CPUSettingCanvas, CPUCacheCanvas);
            CPUScrollViewer.Content = CPUGrid;

            AddChildren(CPUPageRightCanvas, FastBoot_Box, FastBootStr, SpeedStep_Box, SpeedStepStr, TurboMode_Box, TurboModeStr,
                CPUWarningTemp_Box, CPUWarningTempStr, ScrollViewRange_Box, ScrollViewRangeStr, Profile_Box, ProfileStr);
            AddChildren(ScrollViewRangeCanvas, ScrollCanvasBackground, ScrollCanvas, ScrollPosCanvas,
                CPUFrequencyStr, CPUFrequencyLogStr, CPUTemperatureStr, CPUTemperatureLogStr, ScrollButton);

            AddChildren(CPUOutCanvas, CPULoadButton, CPUSaveButton, CPUDefaultButton, CPUApplyButton,
                CPUScrollViewer, CPUPageRightCanvas, ScrollViewRangeCanvas);
            Content = CPUOutCanvas;
        }

        /// <summary>
        /// The maximum is formatted with one decimal place; each sensor's value is rounded to one
        /// decimal place and then scaled into a bar width.
        /// </summary>
        public void POWER_Refresh() {
            POWER_MaxVal.Text = string.Format("{0:0.0}", SystemSensor.CPUCorePower.SensorMax);

            foreach (SensorController sctl in SystemSensor.CPUCorePower.SensorList) {
                // Rounds through a string using the current culture for both formatting and
                // parsing, so the two steps stay consistent with each other.
                sctl.CurrentValue = float.Parse(string.Format("{0:0.0}", sctl.CurrentValue));
                // Width is 80% of the page (ActualWidth / 1.25) times 0.86, times the value's
                // fraction of the min..max range. Example: ActualWidth 1000, min 0, max 60, value
                // 30 gives 800 × 0.86 × 0.5 = 344.
                sctl.BarWidth = this.ActualWidth / 1.25 * (1 - .04f - .1f) * (double)((sctl.CurrentValue - sctl.SensorMin) / (sctl.SensorMax - sctl.SensorMin));
            }
        }

        /// <summary>
        /// 滑鼠雙擊事件 -> 變更內容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void POWER_MouseUp(object sender, MouseButtonEventArgs e) {
            // Ignores right and middle clicks.
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            // A single click does nothing; only double-clicks, or more, switch the mode.
            if (e.ClickCount < 2) {
                return;
            }

            // The equality test needs Ctrl alone, so Ctrl+Shift or no modifier at all selects
            // MinData.
            SystemSensor.NEXTDATAacquisitionType = (Keyboard.Modifiers == ModifierKeys.Control) ? (NEXTTDAT.MaxData) : (NEXTTDAT.MinData);

        }

        /// <summary>
        /// 這一頁的狀態：false = 預設、true = 自訂
        /// </summary>
        private bool CPUState;

        private enum ApplyOption {
            DefaultApply,
            SettingApply,
            SettingApplySave,
        }
    }
}
