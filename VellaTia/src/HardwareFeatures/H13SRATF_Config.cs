/*
 * Builds and drives the board-specific parts of the WPF tuning UI. The constructor reads power
 * limits and clocks from the chipset's PM table into the CPU page sliders and places seven live
 * gauges bound to the shared cpu object. The override methods fill the memory, IPMI and voltage
 * pages when called. The memory page offers an EXPO profile box whose confirmed choice is passed
 * to native RMCLI.dll calls, after which a reboot is requested. IPMI temperature and fan rows are
 * built in passes over Features.SDRIDstrings2, take their warning thresholds from the BMC
 * configuration or an INI file, and are later sent or stored by IPMIApply and IPMISaveCFGINI.
 * Layout helpers share the locX, locY, dY and count cursor fields, so values left by one loader
 * carry into the next unless it sets them itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VellaTia.MiscLIB;
using VellaTia.CPU;
using VellaTia.PCH;
using VellaTia.Chipset;
using VellaTia.Sensor;
using VellaTia.IPMI;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Per-board implementation of the HardwareFeatures overrides. MainWindow.MainWin and
    /// CPUPage.cpupage must already exist when an instance is created, because the constructor
    /// reads from the first and writes into the second.
    /// </summary>
    public class H13SRATF_Config : HardwareFeatures
    {
        public object Owner { get; private set; }
        /// <summary>
        /// References cached from MainWindow.MainWin in the constructor. The gauges and sensor
        /// bindings use these objects as their binding sources, so replacing MainWin's instances
        /// later does not move those bindings.
        /// </summary>
        CPU.CPU cpu;
        PCH.PCH pch;
        Chipset.Chipset chipset;
        Sensor.Sensor sensor;
        /// <summary>
        /// Help text target created by ShowIPMIPageHelpNote. AddIPMIPageHelpNote appends to it and
        /// expects that method to have run first.
        /// </summary>
        System.Windows.Controls.TextBlock IPMIPageHelpNoteStr;

        /// <summary>
        /// Native entry points in RMCLI.dll. They take no arguments apart from the profile number
        /// and return nothing, so the caller gets no success or failure result.
        /// EXPOProfileBox_SelectionChanged is the caller shown here.
        /// </summary>
        [DllImport("RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void SetMemoryOCModeX();

        [DllImport("RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void SetMemoryOCProfileX(uint profile);

        [DllImport("RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void ResetMemoryParametersX();

        /// <summary>
        /// Indexes into MPSSelectedIndex. The member values run from 0 to 4, which matches that
        /// array's length of five.
        /// </summary>
        enum MPSname
        {
            P0VDDCRCPU0RUN = 0,
            P0VDDCRSOCRUN,
            P0VDDCRCPU1RUN,
            P0VDD11SUS,
            P0VDDIORUN,
        }

        /// <summary>
        /// Flag values tested with bitwise AND, so Yes (3) carries both the MPS and Uncores bits.
        /// AddTextBlockToVoltageCanvas builds adjustable combo boxes only when the MPS bit is set,
        /// and uses the plain two-column layout only when the value is exactly No.
        /// </summary>
        enum AdjustableVoltageType
        {
            No = 0,
            MPS = 1,
            Uncores = 2,
            Yes = Uncores | MPS,
        }

        /// <summary>
        /// Number of voltage rows made by the last rebuild in LoadVoltagePage. It is compared with
        /// IPMI.VoltCount to decide whether another rebuild is needed.
        /// </summary>
        private int voltageitemcount = 0;
        /// <summary>
        /// Maps an SDR list position to the voltage row slot that LoadVoltagePage gave it.
        /// </summary>
        private int[] voltageitemmapping = new int[Features.MAX_SDR_COUNT];
        /// <summary>
        /// Next free row in the right-hand voltage column in the adjustable layout. It is reset to
        /// zero at the start of each rebuild.
        /// </summary>
        private int IPMIsideIndex = 0;
        private byte[,] MPScfg = { { 0x5E, 0x00 }, { 0x5E, 0x01 }, { 0x44, 0x00 }, { 0x48, 0x00 }, { 0x48, 0x01 } };
        /// <summary>
        /// Starting combo selection for each rail, indexed by MPSname. It becomes the initial
        /// SelectedIndex of that rail's voltage box.
        /// </summary>
        private uint[] MPSSelectedIndex = new uint[5];
        /// <summary>
        /// Shared placement cursor: helpers put an element at (locX, locY + count * dY). With these
        /// starting values the third row (count 2) lands at y = 37 + 2 * 25 = 87.
        /// </summary>
        private int locX = 24;
        private int locY = 37;
        private int dY = 25;
        /// <summary>
        /// Row counter advanced only by the two memory-canvas helpers, and only for elements they
        /// actually add to the canvas.
        /// </summary>
        private int count;
        /// <summary>
        /// Foreground used by the helpers for new labels and boxes. The loaders set it back to
        /// white before they build.
        /// </summary>
        private Color forecolor = Colors.White;
        private PPTColorTemplate pptcolorconverter;
        private TDCColorTemplate tdccolorconverter;
        private EDCColorTemplate edccolorconverter;
        /// <summary>
        /// Starts as No, which selects the plain two-column voltage layout with no adjustable
        /// boxes.
        /// </summary>
        private AdjustableVoltageType AdjustableVoltage = AdjustableVoltageType.No;
        /// <summary>
        /// Gauges placed on the main window's bottom canvas by the constructor. Each one's texts
        /// and arc are bound to properties of the cpu object.
        /// </summary>
        internal CircleSlideControl CPUPower;
        internal CircleSlideControl SOCPower;
        internal CircleSlideControl PPT;
        internal CircleSlideControl TDC;
        internal CircleSlideControl EDC;
        internal CircleSlideControl CPU0Voltage;
        internal CircleSlideControl CPU1Voltage;
        private TextAlignment align;
        /// <summary>
        /// Locks held while DynamicLoadUI's two halves check state and queue work to a page
        /// dispatcher. The queued work itself runs later on the UI thread, outside these locks.
        /// </summary>
        private object IPMImLock = new object();
        private object VoltagemLock = new object();

        /// <summary>
        /// Wires the board into the UI in a fixed order. It probes PCI config space, takes one PM
        /// table snapshot to seed the CPU page sliders, and copies the resulting slider values into
        /// the page's Current* fields. It then builds and binds the gauges, links each text box to
        /// its slider, hides unsupported controls and fills the control-mode list. The sliders must
        /// be set before the Current* fields are read, because those fields copy the slider values.
        /// </summary>
        public H13SRATF_Config()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;
            // The address written to config offset 0xB8 depends on the CPU class name. The value
            // read back from offset 0xBC decides IsSurePCC.
            uint addr = 0x30008000;
            if (cpu.GetType().Name == "ShimadaPeak")
            {
                addr = 0x30008310;
            }
            WinIO.SetPCI(0, 0, 0, 0xB8, addr);
            // Only bit 0 of the read-back value is tested. When it is clear, IsSurePCC is set;
            // otherwise the field keeps whatever value it had.
            if ((WinIO.GetPCI(0, 0, 0, 0xBC) & 1) == 0)
            {
                IsSurePCC = true;
            }

            pptcolorconverter = new PPTColorTemplate();
            tdccolorconverter = new TDCColorTemplate();
            edccolorconverter = new EDCColorTemplate();

            // GetAMDData returns an object that is unboxed to the PMTable struct. A null or
            // differently typed result makes the cast throw, and construction fails.
            VellaTia.Chipset.RyzenZen4B650.PMTable pmtable;
            chipset.GetAMDData(out object data);
            pmtable = (VellaTia.Chipset.RyzenZen4B650.PMTable)data;

            // The limits come from the snapshot's current PPT, TDC and EDC values. In Manual mode
            // the frequency set here is overwritten just below.
            CPUPage.cpupage.Freqslider.Value = cpu.BaseFreq;
            CPUPage.cpupage.PPTslider.Value = (double)pmtable.stPMData.stPowerMonitorData.fPPTLimit;
            CPUPage.cpupage.TDCslider.Value = (double)pmtable.stPMData.stPowerMonitorData.fTDCLimit;
            CPUPage.cpupage.EDCslider.Value = (double)pmtable.stPMData.stPowerMonitorData.fEDCLimit;
            if (Features.OCMode == Features.ControlMode.Manual)
            {
                CPUPage.cpupage.Freqslider.Value = pmtable.stFreqData.dCurrentFreq[0];
                // Rounds the peak core voltage up to the next 5 mV step. For 1.2013 V, (1201.3 +
                // 4) / 5 = 241.06, truncated to 241, times 5 gives 1205, so the slider shows 1.205
                // V. An exact 1.200 V gives 240.8, truncates to 240 and stays at 1.200 V.
                CPUPage.cpupage.CPU0slider.Value = (int)((pmtable.dPeakCoreVoltage * 1000.0 + 4.0) / 5.0) * 5 / 1000.0;
                CPUPage.cpupage.CPU1slider.Value = (int)((pmtable.dPeakCoreVoltage_1 * 1000.0 + 4.0) / 5.0) * 5 / 1000.0;
            }
            else
            {
                // Outside Manual mode the voltage sliders start at a fixed value picked by core
                // count: 1.25 V for 64 or more cores, otherwise 1.20 V.
                // LoadPowerLimitDefaultSetting repeats this rule, so the two must be kept in step.
                if (cpu.Cores >= 64)
                {
                    CPUPage.cpupage.CPU0slider.Value = 1.25;
                    CPUPage.cpupage.CPU1slider.Value = 1.25;
                }
                else
                {
                    CPUPage.cpupage.CPU0slider.Value = 1.20;
                    CPUPage.cpupage.CPU1slider.Value = 1.20;
                }
            }
            // Captures the starting slider values. The uint cast drops any fraction from the
            // frequency.
            CPUPage.cpupage.CurrentCPUFreq = (uint)CPUPage.cpupage.Freqslider.Value;
            CPUPage.cpupage.CurrentPeakCoreVoltage = (float)CPUPage.cpupage.CPU0slider.Value;
            CPUPage.cpupage.CurrentPeakCoreVoltage_1 = (float)CPUPage.cpupage.CPU1slider.Value;

            // Each gauge gets one-way bindings for its text and its arc value, both sourced from
            // the cpu object. The power and voltage gauges hide the percent text. PPT, TDC and EDC
            // also show a percent and a limit, and pick their arc colour through a converter.
            CPUPower = new CircleSlideControl();
            CPUPower.Title.Text = "CPU Power";
            CPUPower.Title.FontSize = 13;
            CPUPower.Size = 60;
            CPUPower.CurrentValue.FontSize = 12;
            CPUPower.MaxValue.FontSize = 11;
            CPUPower.PercentValue.Visibility = Visibility.Hidden;
            CPUPower.RingWidth = 3;
            CPUPower.Speed.MaxValue = 1000;
            // All gauges share a top of -5 and step 90 units to the right, from 150 for CPU Power
            // to 690 for VDDCR_CPU1.
            Canvas.SetTop(CPUPower, -5);
            Canvas.SetLeft(CPUPower, 150);

            Binding MyBind = new Binding();
            MyBind.Source = cpu;
            MyBind.Path = new PropertyPath("VDDCR_CPU_POWER");
            MyBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // '##.0' keeps one decimal and drops a leading zero, so 0.46 W is shown as '.5 W' and
            // 123.46 W as '123.5 W'.
            MyBind.StringFormat = "{0:##.0} W";
            CPUPower.CurrentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind);
            CPUPower.MaxValue.Text = "";

            Binding ArcBind = new Binding();
            ArcBind.Source = cpu;
            ArcBind.Path = new PropertyPath("VDDCR_CPU_POWER");
            ArcBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CPUPower.Speed.SetBinding(Arc.ValueProperty, ArcBind);

            SOCPower = new CircleSlideControl();
            SOCPower.Title.Text = "SOC Power";
            SOCPower.Title.FontSize = 13;
            SOCPower.Size = 60;
            SOCPower.CurrentValue.FontSize = 12;
            SOCPower.MaxValue.FontSize = 11;
            SOCPower.PercentValue.Visibility = Visibility.Hidden;
            SOCPower.RingWidth = 3;
            SOCPower.Speed.MaxValue = 1000;
            Canvas.SetTop(SOCPower, -5);
            Canvas.SetLeft(SOCPower, 240);

            Binding SOCPowerBind = new Binding();
            SOCPowerBind.Source = cpu;
            SOCPowerBind.Path = new PropertyPath("VDDCR_SOC_POWER");
            SOCPowerBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SOCPowerBind.StringFormat = "{0:##.0} W";
            SOCPower.CurrentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, SOCPowerBind);
            SOCPower.MaxValue.Text = "";

            Binding Arc3Bind = new Binding();
            Arc3Bind.Source = cpu;
            Arc3Bind.Path = new PropertyPath("VDDCR_SOC_POWER");
            Arc3Bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SOCPower.Speed.SetBinding(Arc.ValueProperty, Arc3Bind);

            PPT = new CircleSlideControl();
            PPT.Title.Text = "PPT";
            PPT.Title.FontSize = 13;
            PPT.Size = 60;
            PPT.PercentValue.FontSize = 12;
            PPT.CurrentValue.FontSize = 12;
            PPT.MaxValue.FontSize = 11;
            PPT.RingWidth = 3;
            PPT.Speed.MaxValue = 1000;
            Canvas.SetTop(PPT, -5);
            Canvas.SetLeft(PPT, 330);

            // PPT shows three bound texts: the percent of its limit, the current watts and the
            // limit itself. The '###' format used for the limit shows no digits at all for 0.
            Binding MyBind1 = new Binding();
            MyBind1.Source = cpu;
            MyBind1.Path = new PropertyPath("PPTPercentValue");
            MyBind1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind1.StringFormat = "{0:##} %";
            PPT.PercentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind1);

            Binding MyBind2 = new Binding();
            MyBind2.Source = cpu;
            MyBind2.Path = new PropertyPath("PPTCurrentValue");
            MyBind2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind2.StringFormat = "{0:##.0} W";
            PPT.CurrentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind2);

            Binding MyBind3 = new Binding();
            MyBind3.Source = cpu;
            MyBind3.Path = new PropertyPath("PPTCurrentLimit");
            MyBind3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind3.StringFormat = "{0:###} W";
            PPT.MaxValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind3);

            Binding PPTArcBind = new Binding();
            PPTArcBind.Source = cpu;
            PPTArcBind.Path = new PropertyPath("PPTCurrentValue");
            PPTArcBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PPT.Speed.SetBinding(Arc.ValueProperty, PPTArcBind);

            // The arc colour comes from the same PPTCurrentValue passed through PPTColorTemplate,
            // so the ring's colour and its length both follow the current value.
            Binding PPTArcForeBind = new Binding();
            PPTArcForeBind.Source = cpu;
            PPTArcForeBind.Path = new PropertyPath("PPTCurrentValue");
            PPTArcForeBind.Converter = pptcolorconverter;
            PPTArcForeBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PPT.Speed.SetBinding(Arc.FillProperty, PPTArcForeBind);

            TDC = new CircleSlideControl();
            TDC.Title.Text = "TDC(CPU)";
            TDC.Title.FontSize = 13;
            TDC.Size = 60;
            TDC.PercentValue.FontSize = 12;
            TDC.CurrentValue.FontSize = 12;
            TDC.MaxValue.FontSize = 11;
            TDC.RingWidth = 3;
            TDC.Speed.MaxValue = 300;
            Canvas.SetTop(TDC, -5);
            Canvas.SetLeft(TDC, 420);

            Binding MyBind4 = new Binding();
            MyBind4.Source = cpu;
            MyBind4.Path = new PropertyPath("TDCPercentValue");
            MyBind4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind4.StringFormat = "{0:##} %";
            TDC.PercentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind4);

            Binding MyBind5 = new Binding();
            MyBind5.Source = cpu;
            MyBind5.Path = new PropertyPath("TDCCurrentValue");
            MyBind5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind5.StringFormat = "{0:###.0} A";
            TDC.CurrentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind5);

            Binding MyBind6 = new Binding();
            MyBind6.Source = cpu;
            MyBind6.Path = new PropertyPath("TDCCurrentLimit");
            MyBind6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind6.StringFormat = "{0:###} A";
            TDC.MaxValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind6);

            Binding TDCArcBind = new Binding();
            TDCArcBind.Source = cpu;
            TDCArcBind.Path = new PropertyPath("TDCCurrentValue");
            TDCArcBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            TDC.Speed.SetBinding(Arc.ValueProperty, TDCArcBind);

            Binding TDCArcForeBind = new Binding();
            TDCArcForeBind.Source = cpu;
            TDCArcForeBind.Path = new PropertyPath("TDCCurrentValue");
            TDCArcForeBind.Converter = tdccolorconverter;
            TDCArcForeBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            TDC.Speed.SetBinding(Arc.FillProperty, TDCArcForeBind);

            EDC = new CircleSlideControl();
            EDC.Title.Text = "EDC(CPU)";
            EDC.Title.FontSize = 13;
            EDC.Size = 60;
            EDC.PercentValue.FontSize = 12;
            EDC.CurrentValue.FontSize = 12;
            EDC.MaxValue.FontSize = 11;
            EDC.RingWidth = 3;
            EDC.Speed.MaxValue = 340;
            Canvas.SetTop(EDC, -5);
            Canvas.SetLeft(EDC, 510);

            Binding MyBind7 = new Binding();
            MyBind7.Source = cpu;
            MyBind7.Path = new PropertyPath("EDCPercentValue");
            MyBind7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind7.StringFormat = "{0:##} %";
            EDC.PercentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind7);

            Binding MyBind8 = new Binding();
            MyBind8.Source = cpu;
            MyBind8.Path = new PropertyPath("EDCCurrentValue");
            MyBind8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind8.StringFormat = "{0:###.0} A";
            EDC.CurrentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind8);

            Binding MyBind9 = new Binding();
            MyBind9.Source = cpu;
            MyBind9.Path = new PropertyPath("EDCCurrentLimit");
            MyBind9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind9.StringFormat = "{0:###} A";
            EDC.MaxValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind9);

            Binding EDCArcBind = new Binding();
            EDCArcBind.Source = cpu;
            EDCArcBind.Path = new PropertyPath("EDCCurrentValue");
            EDCArcBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EDC.Speed.SetBinding(Arc.ValueProperty, EDCArcBind);

            Binding EDCArcForeBind = new Binding();
            EDCArcForeBind.Source = cpu;
            EDCArcForeBind.Path = new PropertyPath("EDCCurrentValue");
            EDCArcForeBind.Converter = edccolorconverter;
            EDCArcForeBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            EDC.Speed.SetBinding(Arc.FillProperty, EDCArcForeBind);

            CPU0Voltage = new CircleSlideControl();
            CPU0Voltage.Title.Text = "VDDCR_CPU0";
            CPU0Voltage.Title.FontSize = 13;
            CPU0Voltage.Size = 60;
            CPU0Voltage.PercentValue.FontSize = 12;
            CPU0Voltage.CurrentValue.FontSize = 12;
            CPU0Voltage.MaxValue.FontSize = 11;
            CPU0Voltage.PercentValue.Visibility = Visibility.Hidden;
            CPU0Voltage.RingWidth = 3;
            CPU0Voltage.Speed.MaxValue = 5;
            Canvas.SetTop(CPU0Voltage, -5);
            Canvas.SetLeft(CPU0Voltage, 600);

            Binding MyBind10 = new Binding();
            MyBind10.Source = cpu;
            MyBind10.Path = new PropertyPath("VDDCR_CPU0Voltage");
            MyBind10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind10.StringFormat = "{0:0.000} V";
            CPU0Voltage.CurrentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind10);

            Binding CPU0Arc2Bind = new Binding();
            CPU0Arc2Bind.Source = cpu;
            CPU0Arc2Bind.Path = new PropertyPath("VDDCR_CPU0Voltage");
            CPU0Arc2Bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CPU0Voltage.Speed.SetBinding(Arc.ValueProperty, CPU0Arc2Bind);

            CPU1Voltage = new CircleSlideControl();
            CPU1Voltage.Title.Text = "VDDCR_CPU1";
            CPU1Voltage.Title.FontSize = 13;
            CPU1Voltage.Size = 60;
            CPU1Voltage.PercentValue.FontSize = 12;
            CPU1Voltage.CurrentValue.FontSize = 12;
            CPU1Voltage.MaxValue.FontSize = 11;
            CPU1Voltage.PercentValue.Visibility = Visibility.Hidden;
            CPU1Voltage.RingWidth = 3;
            CPU1Voltage.Speed.MaxValue = 5;
            Canvas.SetTop(CPU1Voltage, -5);
            Canvas.SetLeft(CPU1Voltage, 690);

            Binding MyBind11 = new Binding();
            MyBind11.Source = cpu;
            MyBind11.Path = new PropertyPath("VDDCR_CPU1Voltage");
            MyBind11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MyBind11.StringFormat = "{0:0.000} V";
            CPU1Voltage.CurrentValue.SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind11);

            Binding CPU1Arc2Bind = new Binding();
            CPU1Arc2Bind.Source = cpu;
            CPU1Arc2Bind.Path = new PropertyPath("VDDCR_CPU1Voltage");
            CPU1Arc2Bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CPU1Voltage.Speed.SetBinding(Arc.ValueProperty, CPU1Arc2Bind);

            // The gauges appear only once they are added to BottomCanvas. Each construction adds a
            // new set of seven.
            MainWindow.MainWin.BottomCanvas.Children.Add(CPUPower);
            MainWindow.MainWin.BottomCanvas.Children.Add(SOCPower);
            MainWindow.MainWin.BottomCanvas.Children.Add(PPT);
            MainWindow.MainWin.BottomCanvas.Children.Add(TDC);
            MainWindow.MainWin.BottomCanvas.Children.Add(EDC);
            MainWindow.MainWin.BottomCanvas.Children.Add(CPU0Voltage);
            MainWindow.MainWin.BottomCanvas.Children.Add(CPU1Voltage);

            // Two-way bindings let a typed value move its slider, and a slider move update its
            // text box. Because of LostFocus, typed text is pushed to the slider only when the box
            // loses focus, not on every keystroke.
            Binding Binding1 = new Binding("Value");
            Binding1.Source = CPUPage.cpupage.Freqslider;
            // '#####' rounds to a whole number and shows an empty string for zero.
            Binding1.StringFormat = "{0:#####}";
            Binding1.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            Binding1.Mode = BindingMode.TwoWay;
            CPUPage.cpupage.FreqtextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, Binding1);

            Binding Binding2 = new Binding("Value");
            Binding2.Source = CPUPage.cpupage.CPU0slider;
            Binding2.StringFormat = "{0:0.000}";
            Binding2.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            Binding2.Mode = BindingMode.TwoWay;
            CPUPage.cpupage.CPU0textBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, Binding2);

            Binding Binding3 = new Binding("Value");
            Binding3.Source = CPUPage.cpupage.CPU1slider;
            Binding3.StringFormat = "{0:0.000}";
            Binding3.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            Binding3.Mode = BindingMode.TwoWay;
            CPUPage.cpupage.CPU1textBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, Binding3);

            Binding PPTBinding = new Binding("Value");
            PPTBinding.Source = CPUPage.cpupage.PPTslider;
            PPTBinding.StringFormat = "{0:####}";
            PPTBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            PPTBinding.Mode = BindingMode.TwoWay;
            CPUPage.cpupage.PPTtextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, PPTBinding);

            Binding TDCBinding = new Binding("Value");
            TDCBinding.Source = CPUPage.cpupage.TDCslider;
            TDCBinding.StringFormat = "{0:####}";
            TDCBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            TDCBinding.Mode = BindingMode.TwoWay;
            CPUPage.cpupage.TDCtextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, TDCBinding);

            Binding EDCBinding = new Binding("Value");
            EDCBinding.Source = CPUPage.cpupage.EDCslider;
            EDCBinding.StringFormat = "{0:####}";
            EDCBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            EDCBinding.Mode = BindingMode.TwoWay;
            CPUPage.cpupage.EDCtextBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, EDCBinding);

            // The turbo mode and SpeedStep controls are both hidden and disabled on this board.
            CPUPage.cpupage.TurboModeStr.Visibility = Visibility.Hidden;
            CPUPage.cpupage.TurboModeStr.IsEnabled = false;
            CPUPage.cpupage.TurboMode_Box.Visibility = Visibility.Hidden;
            CPUPage.cpupage.TurboMode_Box.IsEnabled = false;

            CPUPage.cpupage.SpeedStep_Box.Visibility = Visibility.Hidden;
            CPUPage.cpupage.SpeedStep_Box.IsEnabled = false;
            CPUPage.cpupage.SpeedStepStr.Visibility = Visibility.Hidden;
            CPUPage.cpupage.SpeedStepStr.IsEnabled = false;

            // Converters and the visibility array used by the IPMI page. IPMISensorVisible has one
            // slot per possible SDR entry and is filled in by IPMIDynamicLoadUI.
            RPMConverter = new RPMTemplate();
            ColorLoCritConverter = new ColorLoCritTemplate();
            ColorHiCritConverter = new ColorHiCritTemplate();
            IPMISensorVisible = new bool[Features.MAX_SDR_COUNT];

            // Trims trailing spaces and NUL characters from the CPU name, then appends the base
            // frequency divided by 1000 with two decimals, so 4550 becomes ' 4.55 GHz'.
            MainWindow.MainWin.CPU_str.Text = MainWindow.features.CpuName.TrimEnd(new char[] { ' ', '\0' }) + String.Format(" {0:0.00} GHz", cpu.BaseFreq / 1000.0);

            // The order of the items sets the index mapping: 0 Default, 1 Precision Boost
            // Overdrive, 2 Manual. The selected index is the integer value of Features.OCMode, so
            // that enum's values must line up with these three items.
            CPUPage.cpupage.ControlMode_Box.Items.Add("Default");
            CPUPage.cpupage.ControlMode_Box.Items.Add("Precision Boost Overdrive");
            CPUPage.cpupage.ControlMode_Box.Items.Add("Manual");
            CPUPage.cpupage.ControlMode_Box.DefaultSelectedIndex = 0;
            CPUPage.cpupage.ControlMode_Box.SelectedIndex = (int)Features.OCMode;
        }

        /// <summary>
        /// Creates a text block in the caller's field (through ref), styles it with the shared
        /// forecolor and align, and positions it on the current cursor row. Only a visible block is
        /// added to MemoryCanvas and advances count. A hidden block is still created and
        /// positioned, but the next element takes the same row. A width of NaN leaves the block
        /// auto-sized.
        /// </summary>
        private void AddTextBlockToMemoryCanvas(ref System.Windows.Controls.TextBlock txtblock, string txt, double width = double.NaN, string fntstr = "Calibri", bool IsVisible = true)
        {
            txtblock = new System.Windows.Controls.TextBlock();
            txtblock.FontStyle = System.Windows.FontStyles.Normal;
            txtblock.FontFamily = new System.Windows.Media.FontFamily(fntstr);
            txtblock.FontSize = 18;
            txtblock.Text = txt;
            txtblock.Width = width;
            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtblock.Foreground = new SolidColorBrush(forecolor);
            txtblock.Background = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + (count * dY));
            if (IsVisible)
            {
                MemoryPage.memorypage.MemoryCanvas.Children.Add(txtblock);
                count++;
            }
        }

        /// <summary>
        /// Same pattern as AddTextBlockToMemoryCanvas, for a MyComboBox. The caller's field is
        /// replaced, and count advances only when the box is added to the canvas.
        /// </summary>
        private void AddMyComboBoxToMemoryCanvas(ref MyComboBox box, string name, int width, bool IsVisible = true)
        {
            box = new MyComboBox();
            box.Name = name;
            box.FontStyle = System.Windows.FontStyles.Normal;
            box.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            box.FontSize = 13;
            box.Foreground = new SolidColorBrush(forecolor);
            box.Background = new SolidColorBrush(Colors.Black);
            box.Width = width;
            box.Height = 24;
            box.MaxDropDownHeight = 95;
            // A virtualizing panel for the drop-down avoids creating a container for every item at
            // once in long lists.
            box.ItemsPanel = new System.Windows.Controls.ItemsPanelTemplate(new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.VirtualizingStackPanel)));
            Canvas.SetLeft(box, locX);
            Canvas.SetTop(box, locY + (count * dY));
            if (IsVisible)
            {
                MemoryPage.memorypage.MemoryCanvas.Children.Add(box);
                count++;
            }
        }

        /// <summary>
        /// Builds the EXPO row only when the board supports EXPO and the chipset reports a first
        /// profile name.
        /// </summary>
        internal override void LoadMemoryPage()
        {
            if (Features.SupportEXPO)
            {
                int memprofile = 0;
                // In mode 2 the current selection comes from which profile was applied manually.
                // Only profile 0 gives 1, only profile 1 gives 2, and neither gives 0. Both gives
                // -1, in which case no row is built at all.
                if (chipset.uEXPOMode == 2)
                {
                    if (chipset.expoprofile0.ManualApplied) memprofile = 1;
                    if (chipset.expoprofile1.ManualApplied)
                    {
                        if (memprofile == 1) memprofile = -1;
                        else memprofile = 2;
                    }
                    if (memprofile == -1) return;
                }
                // The box holds Auto plus one or two profile names, so its indices are 0 Auto, 1
                // MemProfile0 and 2 MemProfile1. EXPOProfileBox_SelectionChanged relies on this
                // order.
                if (!string.IsNullOrEmpty(chipset.MemProfile0))
                {
                    AddTextBlockToMemoryCanvas(ref MemoryPage.memorypage.EXPOProfileStr, "EXPO Profile");
                    // The label's add has already moved count to 1. Moving locX 103 units right
                    // and resetting count puts the combo box on the same row, beside its label.
                    locX = locX + 103; forecolor = Colors.White; count = 0;
                    AddMyComboBoxToMemoryCanvas(ref MemoryPage.memorypage.EXPOProfileBox, "EXPOProfileBox", 156);
                    MemoryPage.memorypage.EXPOProfileBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(EXPOProfileBox_SelectionChanged);
                    MemoryPage.memorypage.EXPOProfileBox.Items.Add(MemoryPage.memorypage.LANG_Auto);
                    MemoryPage.memorypage.EXPOProfileBox.Items.Add(chipset.MemProfile0);
                    if (!string.IsNullOrEmpty(chipset.MemProfile1)) MemoryPage.memorypage.EXPOProfileBox.Items.Add(chipset.MemProfile1);
                    // Storing the same index as oldSelectedIndex makes it the baseline that the
                    // handler compares against and restores after a No answer.
                    MemoryPage.memorypage.EXPOProfileBox.SelectedIndex = memprofile;
                    MemoryPage.memorypage.EXPOProfileBox.oldSelectedIndex = memprofile;
                }
            }
        }

        /// <summary>
        /// Re-entrancy flag for Voltage_SelectionChanged. Reverting a selection inside that handler
        /// raises SelectionChanged again, and this flag makes the nested call return at once.
        /// </summary>
        private bool NowIn = false;

        /// <summary>
        /// Confirms and applies an EXPO choice. Index 0 resets the memory parameters. Index 1 or 2
        /// selects a profile through the native calls, switching to OC mode first unless uEXPOMode
        /// is already 2. After any applied choice, MainWin.NoAskReboot(true) is called.
        /// </summary>
        private void EXPOProfileBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A selection change made while the current page is not running is ignored, and
            // nothing is sent to hardware.
            if (!MainMenu.Running[MainMenu.SelectedPage]) return;
            MyComboBox box = sender as MyComboBox;
            if (box.SelectedIndex != box.oldSelectedIndex)
            {
                string temp_str;
                // SelectedItem can be null, in which case ToString throws and the title falls back
                // to the plain apply text.
                try
                {
                    temp_str = String.Format("{0}: {1}", MemoryPage.memorypage.LANG_Apply, box.SelectedItem.ToString());
                }
                catch
                {
                    temp_str = MemoryPage.memorypage.LANG_Apply;
                }
                MemoryPage.memorypage.warningDialog = new MsgDialog(temp_str, MainWindow.MainWin);
                MemoryPage.memorypage.warningDialog.Height = 200;
                MemoryPage.memorypage.warningDialog.ContextString.FontStyle = FontStyles.Normal;
                MemoryPage.memorypage.warningDialog.ContextString.FontFamily = new FontFamily("Calibri");
                MemoryPage.memorypage.warningDialog.ContextString.FontSize = 16;
                MemoryPage.memorypage.warningDialog.Yes_button.Content = MemoryPage.memorypage.LANG_Yes;
                MemoryPage.memorypage.warningDialog.No_button.Content = MemoryPage.memorypage.LANG_No;
                MemoryPage.memorypage.warningDialog.ContextString.Text = MemoryPage.memorypage.LANG_TakeEffectAfter;
                // Places the dialog just right of the box on screen: window position, plus the
                // box's offset inside the window, plus its width scaled by LayoutScale.
                // TransformToAncestor throws when the box is not inside the window's visual tree,
                // and the dialog is then centred instead.
                try
                {
                    Point relativePoint = box.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0, 0));
                    MemoryPage.memorypage.warningDialog.Display((int)(MainWindow.MainWin.Left + relativePoint.X + (box.Width * MainWindow.LayoutScale)), (int)(MainWindow.MainWin.Top + relativePoint.Y));
                }
                catch
                {
                    MemoryPage.memorypage.warningDialog.DisplayCenter();
                }
                // Any answer other than Yes restores the previous index and returns before any
                // native call is made.
                if (MemoryPage.memorypage.warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                {
                    box.SelectedIndex = box.oldSelectedIndex;
                    return;
                }
                int temp_idx = box.SelectedIndex;
                switch (temp_idx)
                {
                    case 0:
                        ResetMemoryParametersX();
                        break;
                    case 1:
                    case 2:
                        // The profile number passed to the native call is the index minus one, so
                        // index 1 selects profile 0 and index 2 selects profile 1.
                        if (chipset.uEXPOMode != 2) SetMemoryOCModeX();
                        SetMemoryOCProfileX((uint)(temp_idx - 1));
                        break;
                }
                // NoAskReboot runs on a thread-pool task, so the handler returns without waiting
                // for it.
                System.Threading.Tasks.Task.Run(() =>
                {
                    MainWindow.MainWin.NoAskReboot(true);
                });
            }
        }

        /// <summary>
        /// Relabels the Auto item after a language change. The handler is detached first, so any
        /// selection change from replacing item 0 and restoring the saved index cannot open the
        /// apply dialog. The null check on EXPOProfileStr skips the case where LoadMemoryPage built
        /// no EXPO row.
        /// </summary>
        internal override void MultiLanguageMemorySetting()
        {
            if (Features.SupportEXPO)
            {
                if (MemoryPage.memorypage.EXPOProfileStr != null)
                {
                    MemoryPage.memorypage.EXPOProfileBox.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(EXPOProfileBox_SelectionChanged);
                    int temp_idx = MemoryPage.memorypage.EXPOProfileBox.SelectedIndex;
                    MemoryPage.memorypage.EXPOProfileBox.Items[0] = MemoryPage.memorypage.LANG_Auto;
                    MemoryPage.memorypage.EXPOProfileBox.SelectedIndex = temp_idx;
                    MemoryPage.memorypage.EXPOProfileBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(EXPOProfileBox_SelectionChanged);
                }
            }
        }

        /// <summary>
        /// Positions one temperature row (label, value text and threshold box) on row i of the
        /// column starting at locX, with the value offset by gap1 and the box by gap2. The elements
        /// are added to IPMICanvas only when IsAdded is false, so a later call just moves them. The
        /// label and box must already exist from PreAddTempToIPMICanvas; the value text block is
        /// created here on first use.
        /// </summary>
        private void AddIPMITempToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureLabel[i], locY + (i * dY));
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureLabel[i]);

            if (IPMIPage.ipmipage.TemperatureStr[i] == null)
            {
                IPMIPage.ipmipage.TemperatureStr[i] = new System.Windows.Controls.TextBlock();
                IPMIPage.ipmipage.TemperatureStr[i].FontStyle = System.Windows.FontStyles.Normal;
                IPMIPage.ipmipage.TemperatureStr[i].FontFamily = new System.Windows.Media.FontFamily("Consolas");
                IPMIPage.ipmipage.TemperatureStr[i].FontSize = 15;
                IPMIPage.ipmipage.TemperatureStr[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                IPMIPage.ipmipage.TemperatureStr[i].Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.TemperatureStr[i].Background = new SolidColorBrush(Colors.Transparent);
            }
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureStr[i], locY + (i * dY));
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureStr[i]);

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureBox[i], locY + (i * dY));
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureBox[i]);
        }

        /// <summary>
        /// Creates the label and threshold box for temperature slot idx without placing them. The
        /// box lists Disable first, then every value from lolimit to hilimit in steps of step. With
        /// lolimit 50 and step 1, the value 75 sits at index 26. LoadIPMIPage and
        /// ThermalDefaultSetting compute indices from this layout.
        /// </summary>
        private void PreAddTempToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            System.Windows.Controls.TextBlock temp_lbl = new System.Windows.Controls.TextBlock();
            temp_lbl.FontStyle = System.Windows.FontStyles.Normal;
            temp_lbl.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            temp_lbl.FontSize = 15;
            temp_lbl.Text = txt1;
            temp_lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            temp_lbl.Foreground = new SolidColorBrush(forecolor);
            temp_lbl.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox temp_box = new MyComboBox();
            temp_box.FontStyle = FontStyles.Normal;
            temp_box.FontFamily = new FontFamily("Calibri");
            temp_box.FontSize = 12;
            temp_box.Foreground = new SolidColorBrush(Colors.White);
            temp_box.Background = new SolidColorBrush(Colors.Black);
            temp_box.Width = 70;
            temp_box.Height = 24;
            temp_box.MaxDropDownHeight = 95;
            temp_box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            temp_box.Items.Add("Disable");
            // If hilimit is below lolimit, the loop adds nothing and the box holds only Disable.
            for (int j = lolimit; j <= hilimit; j = j + step)
            {
                temp_box.Items.Add(j.ToString());
            }
            IPMIPage.ipmipage.TemperatureLabel[idx] = temp_lbl;
            IPMIPage.ipmipage.TemperatureBox[idx] = temp_box;
        }

        /// <summary>
        /// Fan counterpart of AddIPMITempToIPMICanvas, using the FanLabel, FanStr and FanBox
        /// arrays.
        /// </summary>
        private void AddIPMIFanToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.FanLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.FanLabel[i], locY + (i * dY));
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanLabel[i]);

            if (IPMIPage.ipmipage.FanStr[i] == null)
            {
                IPMIPage.ipmipage.FanStr[i] = new System.Windows.Controls.TextBlock();
                IPMIPage.ipmipage.FanStr[i].FontStyle = System.Windows.FontStyles.Normal;
                IPMIPage.ipmipage.FanStr[i].FontFamily = new System.Windows.Media.FontFamily("Consolas");
                IPMIPage.ipmipage.FanStr[i].FontSize = 15;
                IPMIPage.ipmipage.FanStr[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                IPMIPage.ipmipage.FanStr[i].Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.FanStr[i].Background = new SolidColorBrush(Colors.Transparent);
            }
            Canvas.SetLeft(IPMIPage.ipmipage.FanStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.FanStr[i], locY + (i * dY));
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanStr[i]);

            Canvas.SetLeft(IPMIPage.ipmipage.FanBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.FanBox[i], locY + (i * dY));
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanBox[i]);
        }

        /// <summary>
        /// Fan counterpart of PreAddTempToIPMICanvas. LoadIPMIPage calls it with a step of 100, so
        /// with WarningRPMMin 300 the box reads Disable, 300, 400 and so on, and 800 sits at index
        /// 6.
        /// </summary>
        private void PreAddFanToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            System.Windows.Controls.TextBlock temp_lbl = new System.Windows.Controls.TextBlock();
            temp_lbl.FontStyle = System.Windows.FontStyles.Normal;
            temp_lbl.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            temp_lbl.FontSize = 15;
            temp_lbl.Text = txt1;
            temp_lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            temp_lbl.Foreground = new SolidColorBrush(forecolor);
            temp_lbl.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox temp_box = new MyComboBox();
            temp_box.FontStyle = FontStyles.Normal;
            temp_box.FontFamily = new FontFamily("Calibri");
            temp_box.FontSize = 12;
            temp_box.Foreground = new SolidColorBrush(Colors.White);
            temp_box.Background = new SolidColorBrush(Colors.Black);
            temp_box.Width = 70;
            temp_box.Height = 24;
            temp_box.MaxDropDownHeight = 95;
            temp_box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            temp_box.Items.Add("Disable");
            for (int j = lolimit; j <= hilimit; j = j + step)
            {
                temp_box.Items.Add(j.ToString());
            }
            IPMIPage.ipmipage.FanLabel[idx] = temp_lbl;
            IPMIPage.ipmipage.FanBox[idx] = temp_box;
        }

        /// <summary>
        /// Shows the shared PCIeM2tag text block with the description for the hovered slot, chosen
        /// among four strings by the sender's Tag. If the tag is not 1 to 4, or the matching string
        /// is empty, the block still becomes visible but keeps whatever text it last had.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, MouseEventArgs e)
        {
            string tag = (sender as System.Windows.Controls.TextBlock).Tag.ToString();
            if (tag == "1" && !string.IsNullOrEmpty(PCIeM2M1))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M1;
            }
            else if (tag == "2" && !string.IsNullOrEmpty(PCIeM2M2))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M2;
            }
            else if (tag == "3" && !string.IsNullOrEmpty(PCIeM2M3))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M3;
            }
            else if (tag == "4" && !string.IsNullOrEmpty(PCIeM2M4))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M4;
            }
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Visible;
        }

        private void PCIeM2tag_MouseLeave(object sender, MouseEventArgs e)
        {
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Appends one line to the help text, indented by two spaces. The line is either the key
        /// itself or, when findresource is true, the application resource stored under that key. A
        /// null or empty key adds only the line break, which gives a blank line. FindResource
        /// throws when no resource matches the key.
        /// </summary>
        internal void AddIPMIPageHelpNote(string key, bool findresource = false)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (findresource)
                {
                    IPMIPageHelpNoteStr.Inlines.Add("  " + System.Windows.Application.Current.FindResource(key).ToString());
                }
                else
                {
                    IPMIPageHelpNoteStr.Inlines.Add("  " + key);
                }
            }
            IPMIPageHelpNoteStr.Inlines.Add(new LineBreak());
        }

        /// <summary>
        /// Replaces the help scroll viewer's content with a new text block. It then adds the
        /// resource under IPMI_BMCinfo, a blank line, and the address, MAC and version values from
        /// iProtocol. It must run before AddIPMIPageHelpNote, which writes to the block created
        /// here.
        /// </summary>
        internal override void ShowIPMIPageHelpNote()
        {
            IPMIPageHelpNoteStr = new System.Windows.Controls.TextBlock();
            IPMIPageHelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
            IPMIPageHelpNoteStr.TextWrapping = TextWrapping.Wrap;
            IPMIPageHelpNoteStr.FontSize = 13;
            IPMIPageHelpNoteStr.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            IPMIPageHelpNoteStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            IPMIPageHelpNoteStr.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            MainWindow.MainWin.HelpScrollViewer.Content = IPMIPageHelpNoteStr;

            AddIPMIPageHelpNote("IPMI_BMCinfo", true);
            AddIPMIPageHelpNote("");
            AddIPMIPageHelpNote(String.Format("IPv4 Address: {0}", MainWindow.MainWin.iProtocol.IPv4Address));
            AddIPMIPageHelpNote(String.Format("MAC Address: {0}", MainWindow.MainWin.iProtocol.MACAddress));
            // Each version part is printed as two-digit uppercase hex, so parts 1, 2 and 10 appear
            // as 01.02.0A.
            AddIPMIPageHelpNote(String.Format("Version: {0:X2}.{1:X2}.{2:X2}", MainWindow.MainWin.iProtocol.BMC_Ver_Maj, MainWindow.MainWin.iProtocol.BMC_Ver_Min, MainWindow.MainWin.iProtocol.BMC_Ver_Min2));
        }

        /// <summary>
        /// Builds the IPMI page in three passes over Features.SDRIDstrings2, each stopping at the
        /// first null entry. Pass one creates labels and boxes for any temperature or fan slot that
        /// lacks them. Pass two places the temperature column and, for rows not yet on the canvas,
        /// loads the warning threshold and binds the value text. Pass three does the same for fans
        /// in a second column. The layout is refreshed only if some row was set up.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            int itemcounter = 0;
            int itemcounter2 = 0;

            // Temperature and fan slots are numbered separately. For example, the third
            // temperature sensor uses slot 2 even if fans appear before it in the list.
            foreach (Features.SDRIDtype2 tmp in Features.SDRIDstrings2)
            {
                if (tmp == null) break;
                if (tmp.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[itemcounter] == null)
                    {
                        PreAddTempToIPMICanvas(itemcounter, tmp.id, IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                    }
                    itemcounter++;
                }
                else if (tmp.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[itemcounter2] == null)
                    {
                        PreAddFanToIPMICanvas(itemcounter2, tmp.id, IPMIPage.ipmipage.WarningRPMMin, IPMIPage.ipmipage.WarningRPMMax, 100);
                    }
                    itemcounter2++;
                }
            }


            bool IsAdded = false;
            bool IsInit = false;
            locX = MainWindow.PageFirstLeft;
            locY = 33;
            forecolor = Colors.White;
            itemcounter = 0;
            itemcounter2 = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.HiCriticalTag, 227);

            foreach (Features.SDRIDtype2 tmp in Features.SDRIDstrings2)
            {
                if (tmp == null) break;
                // itemcounter counts every SDR entry and names the sensor.Sensors element to bind.
                // itemcounter2 counts only temperature rows and picks the UI slot.
                string propertyname = String.Format("Sensors[{0}]", itemcounter);
                if (tmp.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[itemcounter2] != null)
                    {
                        // A label already on the canvas marks a row set up by an earlier call.
                        // Such rows are only repositioned and keep their current selection and
                        // bindings.
                        IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.TemperatureLabel[itemcounter2]);
                        AddIPMITempToIPMICanvas(IsAdded, itemcounter2, 145, 195);
                        if (!IsAdded)
                        {
                            int CFGLimit;
                            // When the BMC configuration can be read, the stored warning is kept
                            // unless it is out of range. Otherwise the INI file named by cfgini is
                            // read, keyed by the label text, with -1 when the key is absent.
                            IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                            if (IPMIPage.ipmipage.IPMICFGExist)
                            {
                                try
                                {
                                    CFGLimit = (int)tmp.warning;
                                    // Because && binds tighter than ||, a limit is replaced by
                                    // highlimit when it is negative, when it is positive but below
                                    // WarningTemperature, or when it is above
                                    // WarningTemperatureMax. Zero passes through and later selects
                                    // Disable.
                                    if (CFGLimit < 0 || (CFGLimit > 0 && CFGLimit < IPMIPage.ipmipage.WarningTemperature || CFGLimit > IPMIPage.ipmipage.WarningTemperatureMax))
                                    {
                                        tmp.warning = (int)tmp.highlimit;
                                    }
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                try
                                {
                                    // A missing key yields -1, which falls into the out-of-range
                                    // case and takes the sensor's highlimit. Any exception leaves
                                    // tmp.warning unchanged.
                                    CFGLimit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.TemperatureLabel[itemcounter2].Text, IPMIPage.ipmipage.cfgini, "-1");
                                    if (CFGLimit < 0 || (CFGLimit > 0 && CFGLimit < IPMIPage.ipmipage.WarningTemperature || CFGLimit > IPMIPage.ipmipage.WarningTemperatureMax))
                                    {
                                        tmp.warning = (int)tmp.highlimit;
                                    }
                                    else
                                    {
                                        tmp.warning = CFGLimit;
                                    }
                                }
                                catch
                                {

                                }
                            }
                            // 0 and -1 select Disable. Other values map to their position in the
                            // list, so a warning of 75 with WarningTemperature 50 gives index 75 -
                            // 50 + 1 = 26.
                            if (tmp.warning == 0 || tmp.warning == -1)
                            {
                                IPMIPage.ipmipage.TemperatureBox[itemcounter2].SelectedIndex = 0;
                            }
                            else
                            {
                                IPMIPage.ipmipage.TemperatureBox[itemcounter2].SelectedIndex = (int)tmp.warning - IPMIPage.ipmipage.WarningTemperature + 1;
                            }
                            if (IPMIPage.ipmipage.TemperatureBox[itemcounter2] != null)
                            {
                                IPMIPage.ipmipage.TemperatureBox[itemcounter2].SaveIndex();
                            }
                            IsInit = true;
                            // The text goes through the shared ipmiconverter. The colour goes
                            // through ColorHiCritConverter, with the selected threshold as
                            // ConverterParameter. That parameter is fixed when the binding is
                            // made, so a changed threshold needs a new binding, which IPMIApply
                            // makes.
                            Binding MyBind = new Binding();
                            MyBind.Source = sensor;
                            MyBind.Path = new PropertyPath(propertyname);
                            MyBind.Converter = MainWindow.MainWin.ipmiconverter;
                            IPMIPage.ipmipage.TemperatureStr[itemcounter2].SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind);

                            Binding MyBind2 = new Binding();
                            MyBind2.Source = sensor;
                            MyBind2.Path = new PropertyPath(propertyname);
                            MyBind2.Converter = ColorHiCritConverter;
                            MyBind2.ConverterParameter = IPMIPage.ipmipage.TemperatureBox[itemcounter2].SelectedItem;
                            IPMIPage.ipmipage.TemperatureStr[itemcounter2].SetBinding(System.Windows.Controls.TextBlock.ForegroundProperty, MyBind2);
                        }
                        itemcounter2++;
                    }
                }
                itemcounter++;
            }

            // Fans form a second column starting at x = 325. Values sit 85 units and boxes 165
            // units to the right of each label.
            locX = 325;
            locY = 33;
            forecolor = Colors.White;
            itemcounter = 0;
            itemcounter2 = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.LoCriticalTag, 500);

            foreach (Features.SDRIDtype2 tmp in Features.SDRIDstrings2)
            {
                if (tmp == null) break;
                string propertyname = String.Format("Sensors[{0}]", itemcounter);
                if (tmp.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[itemcounter2] != null)
                    {
                        IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FanLabel[itemcounter2]);
                        AddIPMIFanToIPMICanvas(IsAdded, itemcounter2, 85, 165);
                        if (!IsAdded)
                        {
                            int CFGLimit;
                            IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                            if (IPMIPage.ipmipage.IPMICFGExist)
                            {
                                try
                                {
                                    CFGLimit = (int)tmp.warning;
                                    // With a readable BMC configuration, an out-of-range fan
                                    // warning becomes WarningRPM. A valid one is truncated to a
                                    // multiple of 100 so it matches a list entry, for example 1250
                                    // becomes 1200.
                                    if (CFGLimit < 0 || (CFGLimit > 0 && CFGLimit < IPMIPage.ipmipage.WarningRPM || CFGLimit > IPMIPage.ipmipage.WarningRPMMax))
                                    {
                                        tmp.warning = IPMIPage.ipmipage.WarningRPM;
                                    }
                                    else
                                    {
                                        tmp.warning = CFGLimit / 100 * 100;
                                    }
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                try
                                {
                                    // In the INI fallback, a missing or out-of-range value takes
                                    // the sensor's lowlimit. INI values are not rounded here; the
                                    // integer division in the index calculation below drops the
                                    // remainder instead.
                                    CFGLimit = INIFile.ReadIntWithDefault("Config", tmp.id, IPMIPage.ipmipage.cfgini, "-1");
                                    if (CFGLimit < 0 || (CFGLimit > 0 && CFGLimit < IPMIPage.ipmipage.WarningRPMMin || CFGLimit > IPMIPage.ipmipage.WarningRPMMax))
                                    {
                                        tmp.warning = (int)tmp.lowlimit;
                                    }
                                    else
                                    {
                                        tmp.warning = CFGLimit;
                                    }
                                }
                                catch
                                {

                                }
                            }
                            // Zero or a negative warning selects Disable. A positive warning is
                            // first raised to at least WarningRPMMin and then mapped with integer
                            // division. With a minimum of 300 and a warning of 850, (850 - 300) /
                            // 100 + 1 = 6, the 800 entry.
                            if ((int)tmp.warning <= 0)
                            {
                                IPMIPage.ipmipage.FanBox[itemcounter2].SelectedIndex = 0;
                            }
                            else
                            {
                                if ((int)tmp.warning < IPMIPage.ipmipage.WarningRPMMin)
                                {
                                    tmp.warning = IPMIPage.ipmipage.WarningRPMMin;
                                }
                                IPMIPage.ipmipage.FanBox[itemcounter2].SelectedIndex = ((int)tmp.warning - IPMIPage.ipmipage.WarningRPMMin) / 100 + 1;
                            }
                            if (IPMIPage.ipmipage.FanBox[itemcounter2] != null)
                            {
                                IPMIPage.ipmipage.FanBox[itemcounter2].SaveIndex();
                            }
                            IsInit = true;
                            Binding MyBind = new Binding();
                            MyBind.Source = sensor;
                            MyBind.Path = new PropertyPath(propertyname);
                            MyBind.Converter = RPMConverter;
                            IPMIPage.ipmipage.FanStr[itemcounter2].SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind);

                            Binding MyBind2 = new Binding();
                            MyBind2.Source = sensor;
                            MyBind2.Path = new PropertyPath(propertyname);
                            MyBind2.Converter = ColorLoCritConverter;
                            MyBind2.ConverterParameter = IPMIPage.ipmipage.FanBox[itemcounter2].SelectedItem;
                            IPMIPage.ipmipage.FanStr[itemcounter2].SetBinding(System.Windows.Controls.TextBlock.ForegroundProperty, MyBind2);
                        }
                        itemcounter2++;
                    }
                }
                itemcounter++;
            }

            // UpdateLayout forces an immediate measure and arrange, so newly added rows have their
            // positions before the method returns.
            if (IsInit)
            {
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
            }
        }

        /// <summary>
        /// Puts default thresholds into the existing boxes. This method itself writes nothing to
        /// the BMC or to the INI file. Temperature rows use the sensor's highlimit, or Disable when
        /// status is 0. Fan rows use lowlimit, or Disable when it is negative. Any exception falls
        /// back to Disable for that row.
        /// </summary>
        internal override void ThermalDefaultSetting()
        {
            int itemcounter = 0;
            int itemcounter2 = 0;
            foreach (Features.SDRIDtype2 tmp in Features.SDRIDstrings2)
            {
                if (tmp == null) break;
                if (tmp.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[itemcounter] != null)
                    {
                        try
                        {
                            if (tmp.status == 0)
                            {
                                IPMIPage.ipmipage.TemperatureBox[itemcounter].SelectedIndex = 0;
                            }
                            else
                            {
                                // Uses the same index rule as LoadIPMIPage: a highlimit of 90 with
                                // WarningTemperature 50 gives index 41.
                                IPMIPage.ipmipage.TemperatureBox[itemcounter].SelectedIndex = (int)tmp.highlimit - IPMIPage.ipmipage.WarningTemperature + 1;
                            }
                        }
                        catch
                        {
                            IPMIPage.ipmipage.TemperatureBox[itemcounter].SelectedIndex = 0;
                        }
                        itemcounter++;
                    }
                }
                else if (tmp.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[itemcounter2] != null)
                    {
                        try
                        {
                            if (tmp.lowlimit < 0)
                            {
                                IPMIPage.ipmipage.FanBox[itemcounter2].SelectedIndex = 0;
                            }
                            else
                            {
                                // lowlimit is raised to at least WarningRPM, and the raised value
                                // is stored back into the SDR entry.
                                if (tmp.lowlimit < IPMIPage.ipmipage.WarningRPM)
                                {
                                    tmp.lowlimit = IPMIPage.ipmipage.WarningRPM;
                                }
                                // A lowlimit of 700 gives 700 / 100 - 5 + 1 = 3.
                                IPMIPage.ipmipage.FanBox[itemcounter2].SelectedIndex = (int)tmp.lowlimit / 100 - 5 + 1;
                            }
                        }
                        catch
                        {
                            IPMIPage.ipmipage.FanBox[itemcounter2].SelectedIndex = 0;
                        }
                        itemcounter2++;
                    }
                }
            }
        }

        /// <summary>
        /// Binds a voltage row's text and colour to sensor.Sensors[i], where i is the SDR position
        /// and index is the row slot. The text goes through voltageconverter, whose format
        /// PreLoadVoltagePage sets.
        /// </summary>
        private void VoltageSetBinding(int i, int index)
        {
            string propertyname = String.Format("Sensors[{0}]", i);
            Binding MyBind = new Binding();
            MyBind.Source = sensor;
            MyBind.Path = new PropertyPath(propertyname);
            MyBind.Converter = MainWindow.MainWin.voltageconverter;
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind);

            Binding MyBind2 = new Binding();
            MyBind2.Source = sensor;
            MyBind2.Path = new PropertyPath(propertyname);
            MyBind2.Converter = MainWindow.MainWin.voltagecolorconverter;
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(System.Windows.Controls.TextBlock.ForegroundProperty, MyBind2);
        }
        /// <summary>
        /// Handles a change in an adjustable voltage box. It ignores changes made before
        /// Features.FeatureSetting exists, while the current page is not running, or while the
        /// handler is already running. A value at or above the box's WarningPoint asks for
        /// confirmation; declining restores oldSelectedIndex. Only an accepted index is stored as
        /// oldSelectedIndex, and no voltage is written here.
        /// </summary>
        private void Voltage_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (Features.FeatureSetting == null) return;
            if (!MainMenu.Running[MainMenu.SelectedPage]) return;
            // Set before any dialog or index change, so the SelectionChanged raised by restoring
            // oldSelectedIndex returns early. It is cleared on both exit paths.
            if (NowIn) return;
            NowIn = true;
            MyComboBox box = sender as MyComboBox;
            double selectedvalue;
            // An item that does not parse as a number is treated as 0.
            if (!double.TryParse(box.Items[box.SelectedIndex].ToString(), out selectedvalue)) selectedvalue = 0;
            // A WarningPoint of 0 turns the check off, and so does a missing warning title.
            if (box.WarningPoint != 0 && selectedvalue >= box.WarningPoint && box.ShowWarning && VoltagePage.voltagepage.LANG_Warning != null)
            {
                VoltagePage.voltagepage.warningDialog = new MsgDialog(VoltagePage.voltagepage.LANG_Warning, MainWindow.MainWin);
                VoltagePage.voltagepage.warningDialog.ContextString.FontStyle = FontStyles.Normal;
                VoltagePage.voltagepage.warningDialog.ContextString.FontFamily = new FontFamily("Calibri");
                VoltagePage.voltagepage.warningDialog.ContextString.FontSize = 16;
                VoltagePage.voltagepage.warningDialog.Yes_button.Content = VoltagePage.voltagepage.LANG_Yes;
                VoltagePage.voltagepage.warningDialog.No_button.Content = VoltagePage.voltagepage.LANG_No;
                VoltagePage.voltagepage.warningDialog.ContextString.Text = VoltagePage.voltagepage.LANG_VoltageWarning_PopUpMsg;
                try
                {
                    Point relativePoint = box.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0, 0));
                    VoltagePage.voltagepage.warningDialog.Display((int)(MainWindow.MainWin.Left + relativePoint.X + ((box.Width) * MainWindow.LayoutScale)), (int)(MainWindow.MainWin.Top + relativePoint.Y));
                }
                catch
                {
                    VoltagePage.voltagepage.warningDialog.DisplayCenter();
                }
                if (VoltagePage.voltagepage.warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                {
                    box.SelectedIndex = box.oldSelectedIndex;
                    NowIn = false;
                    return;
                }
                // After one accepted warning, this box no longer asks, even for later high values.
                box.ShowWarning = false;
            }
            // Records the accepted index as the baseline that a later No answer restores.
            box.oldSelectedIndex = box.SelectedIndex;
            NowIn = false;
        }

        /// <summary>
        /// Builds one voltage row the first time slot index is used. The row gets a label from the
        /// SDR id, a right-aligned value text bound to sensor.Sensors[i], and a combo box when the
        /// MPS bit is set. If the slot already has a label nothing happens, so repeated rebuilds do
        /// not add duplicates. x1 and x2 place the label and value in the left column, x3 and x4 in
        /// the right column.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int i, int index, string str, int x1, int x2, int x3, int x4)
        {
            int voltageline = -1;
            if (IPMIPage.ipmipage.VoltageLabel[index] == null)
            {
                System.Windows.Controls.TextBlock temp_lbl = new System.Windows.Controls.TextBlock();
                temp_lbl.FontStyle = System.Windows.FontStyles.Normal;
                temp_lbl.FontSize = 15;
                temp_lbl.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                temp_lbl.Text = Features.SDRIDstrings2[i].id;
                temp_lbl.TextAlignment = System.Windows.TextAlignment.Left;
                temp_lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                temp_lbl.Foreground = new SolidColorBrush(Colors.White);
                temp_lbl.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageLabel[index] = temp_lbl;

                System.Windows.Controls.TextBlock temp_str = new System.Windows.Controls.TextBlock();
                temp_str.FontStyle = System.Windows.FontStyles.Normal;
                temp_str.FontSize = 15; temp_str.Width = 100;
                temp_str.FontFamily = new System.Windows.Media.FontFamily("Consolas");
                temp_str.Text = str;
                temp_str.TextAlignment = System.Windows.TextAlignment.Right;
                temp_str.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                temp_str.Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                temp_str.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageStr[index] = temp_str;
                VoltageSetBinding(i, index);

                // Boxes start disabled. Only the five rails named in the switch enable their box
                // and get a range of values and a starting selection.
                if ((AdjustableVoltage & AdjustableVoltageType.MPS) == AdjustableVoltageType.MPS)
                {
                    MyComboBox temp_box = new MyComboBox();
                    temp_box.IsEnabled = false;
                    temp_box.FontStyle = FontStyles.Normal;
                    temp_box.FontFamily = new FontFamily("Calibri");
                    temp_box.FontSize = 13;
                    temp_box.Foreground = new SolidColorBrush(forecolor);
                    temp_box.Background = new SolidColorBrush(Colors.Black);
                    temp_box.Width = 70;
                    temp_box.Height = 20;
                    temp_box.MaxDropDownHeight = 114;
                    temp_box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
                    temp_box.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Voltage_SelectionChanged);
                    IPMIPage.ipmipage.VoltageBox[index] = temp_box;

                    int s1 = 0, s2 = 0, s3 = 0;
                    // Each known rail gets a fixed row from 0 to 4 and a range in hundredths of a
                    // volt. For example, CPU_VDDCR0 lists 1.00 to 1.35 in 0.01 steps, 36 items,
                    // with its starting index taken from MPSSelectedIndex.
                    switch (temp_lbl.Text)
                    {
                        case "CPU_VDDCR0":
                            voltageline = 0;
                            temp_box.IsEnabled = true;
                            s1 = 100; s2 = 135;
                            s3 = (int)MPSSelectedIndex[(int)MPSname.P0VDDCRCPU0RUN];
                            break;
                        case "CPU_VDDCR1":
                            voltageline = 1;
                            temp_box.IsEnabled = true;
                            s1 = 180; s2 = 200;
                            s3 = (int)MPSSelectedIndex[(int)MPSname.P0VDDCRCPU1RUN];
                            break;
                        case "CPU_SOC":
                            voltageline = 2;
                            temp_box.IsEnabled = true;
                            s1 = 110; s2 = 150;
                            s3 = (int)MPSSelectedIndex[(int)MPSname.P0VDDCRSOCRUN];
                            break;
                        case "CPU_VDDIO":
                            voltageline = 3;
                            temp_box.IsEnabled = true;
                            s1 = 180; s2 = 200;
                            s3 = (int)MPSSelectedIndex[(int)MPSname.P0VDDIORUN];
                            break;
                        case "P0_VDD11_SUS":
                            voltageline = 4;
                            temp_box.IsEnabled = true;
                            s1 = 180; s2 = 200;
                            s3 = (int)MPSSelectedIndex[(int)MPSname.P0VDD11SUS];
                            break;
                        default:
                            break;
                    }
                    // Setting SelectedIndex here raises SelectionChanged on the handler attached
                    // above, which applies its own early-return checks.
                    if (temp_box.IsEnabled)
                    {
                        for (int k = s1; k <= s2; k++)
                        {
                            temp_box.Items.Add(String.Format("{0:0.00}", k / 100.0));
                        }
                        temp_box.SelectedIndex = s3;
                        temp_box.SaveIndex();
                    }
                }

                // Voltage rows start 20 units from the top of VoltageCanvas.
                locY = 20;
                if (AdjustableVoltage == AdjustableVoltageType.No)
                {
                    // In the plain layout the first half of the slots, rounded up, goes to the
                    // left column and the rest to the right. With VoltCount 7 the split is 4:
                    // slots 0 to 3 fill rows 0 to 3 on the left, and slots 4 to 6 fill rows 0 to 2
                    // on the right.
                    int index2 = (VellaTia.IPMI.IPMI.VoltCount + 1) / 2;
                    if (index >= index2)
                    {
                        x1 = x3;
                        x2 = x4;
                        index2 = index - index2;
                    }
                    else
                    {
                        index2 = index;
                    }
                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[index], x1);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[index], locY + (index2 * dY));
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[index]);

                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[index], x2);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[index], locY + (index2 * dY));
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[index]);
                }
                else
                {
                    // In the adjustable layout, the five known rails keep their fixed rows in the
                    // left column, and their box is hidden when Features.OCSupport is off. Every
                    // other rail takes the next free row of the right column, and its disabled box
                    // is hidden.
                    if (voltageline >= 0)
                    {
                        if (!Features.OCSupport && IPMIPage.ipmipage.VoltageBox[index] != null) IPMIPage.ipmipage.VoltageBox[index].Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        x1 = x3;
                        x2 = x4;
                        voltageline = IPMIsideIndex;
                        IPMIsideIndex++;
                        if (IPMIPage.ipmipage.VoltageBox[index] != null && IPMIPage.ipmipage.VoltageBox[index].IsEnabled == false)
                            IPMIPage.ipmipage.VoltageBox[index].Visibility = Visibility.Hidden;
                    }
                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[index], x1);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[index], locY + (voltageline * dY));
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[index]);

                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[index], x2);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[index], locY + (voltageline * dY));
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[index]);

                    // The box is placed on the canvas only when the BMC's I2C access is not
                    // blocked. It sits 110 units right of the value text and 2 units above the
                    // row.
                    if (IPMIPage.ipmipage.VoltageBox[index] != null && !MainWindow.MainWin.iProtocol.BMCI2CBlocked)
                    {
                        Canvas.SetLeft(IPMIPage.ipmipage.VoltageBox[index], x2 + 110);
                        Canvas.SetTop(IPMIPage.ipmipage.VoltageBox[index], locY + (voltageline * dY) - 2);
                        VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageBox[index]);
                    }
                }
            }
        }

        internal override void PreLoadVoltagePage()
        {
            // Right-aligns each voltage in six characters with two decimals, so 1.2 is shown as '
            // 1.20V'.
            MainWindow.MainWin.voltageconverter.VoltageFormat = "{0,6:0.00}V";
            VoltagePage.voltagepage.VoltageCanvas.Height = VoltagePage.voltagepage.VoltageScrollViewer.Height;
        }

        /// <summary>
        /// Hides the load, save, apply and default buttons of the voltage page.
        /// </summary>
        internal override void LoadVoltagePageOnce()
        {
            System.Windows.Controls.Button ldbutt = VoltagePage.voltagepage.VoltageLoadButton;
            System.Windows.Controls.Button savebutt = VoltagePage.voltagepage.VoltageSaveButton;
            System.Windows.Controls.Button applybutt = VoltagePage.voltagepage.VoltageApplyButton;
            System.Windows.Controls.Button defbutt = VoltagePage.voltagepage.VoltageDefaultButton;

            ldbutt.Visibility = Visibility.Hidden;
            savebutt.Visibility = Visibility.Hidden;
            applybutt.Visibility = Visibility.Hidden;
            defbutt.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Rebuilds the voltage rows only when IPMI.VoltCount differs from the count built last
        /// time. Each voltage entry, in SDR order, gets the next row slot, and the mapping is
        /// stored in voltageitemmapping. The right-column cursor is reset so rows are numbered from
        /// the top again.
        /// </summary>
        internal override void LoadVoltagePage()
        {
            int newX1 = MainWindow.PageFirstLeft;
            int newX2 = 91;
            int newX3 = 321;
            int newX4 = 380;

            if (VellaTia.IPMI.IPMI.VoltCount != voltageitemcount)
            {
                voltageitemcount = 0;
                IPMIsideIndex = 0;
                for (int k = 0; k < Features.MAX_SDR_COUNT; k++)
                {
                    if (Features.SDRIDstrings2[k] == null) break;
                    if (Features.SDRIDstrings2[k].sensortype == Features.SDRSensorType.Voltage)
                    {
                        // '0.00V' is only the starting text; the binding made inside the helper
                        // replaces it with live readings.
                        AddTextBlockToVoltageCanvas(k, voltageitemcount, "0.00V", newX1, newX2, newX3, newX4);
                        voltageitemmapping[k] = voltageitemcount;
                        voltageitemcount++;
                    }
                }
            }
        }

        /// <summary>
        /// Queues the voltage rebuild before the IPMI one. Both run later on their pages'
        /// dispatchers.
        /// </summary>
        internal override void DynamicLoadUI()
        {
            VoltageDynamicLoadUI();
            IPMIDynamicLoadUI();
        }

        /// <summary>
        /// Marks each SDR slot whose current reading parses to a positive number as visible; slots
        /// are not cleared here. When temperatures or fans exist and their combined count differs
        /// from IPMIUIcounter, it queues a canvas resize and LoadIPMIPage on the IPMI page's
        /// dispatcher.
        /// </summary>
        private void IPMIDynamicLoadUI()
        {
            lock (IPMImLock)
            {
                int cnt = 0;
                foreach (Features.SDRIDtype2 tmp in Features.SDRIDstrings2)
                {
                    if (tmp == null) break;
                    try
                    {
                        double tmpval;
                        // A reading that fails to parse leaves tmpval at 0, so that slot is not
                        // marked. An index beyond sensor.Sensors throws and the exception is
                        // swallowed.
                        double.TryParse(sensor.Sensors[cnt].ToString(), out tmpval);
                        if (tmpval > 0)
                        {
                            IPMISensorVisible[cnt] = true;
                        }
                    }
                    catch
                    {

                    }
                    cnt++;
                }

                if ((VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount) == 0) return;
                if ((VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount) == IPMIUIcounter) return;

                IPMIUIcounter = VellaTia.IPMI.IPMI.TempCount;

                Action<string> ShowIPMI;
                ShowIPMI = new Action<string>((_m) =>
                {
                    // The canvas grows by 25 units for each temperature sensor past the tenth, so
                    // 14 sensors give 285 + 25 * 4 = 385.
                    if (VellaTia.IPMI.IPMI.TempCount <= 10)
                    {
                        IPMIPage.ipmipage.IPMICanvas.Height = 285;
                    }
                    else
                    {
                        IPMIPage.ipmipage.IPMICanvas.Height = 285 + 25 * (VellaTia.IPMI.IPMI.TempCount - 10);
                    }
                    IPMIPage.ipmipage.LoadIPMIPage();
                });
                // Send is the highest dispatcher priority, so the rebuild runs ahead of other
                // queued UI work.
                IPMIPage.ipmipage.Dispatcher.BeginInvoke(ShowIPMI, System.Windows.Threading.DispatcherPriority.Send, "");
            }
        }

        /// <summary>
        /// Queues LoadVoltagePage followed by the page's UISetting onto the voltage page's
        /// dispatcher. The lock covers only the queuing, not the queued work.
        /// </summary>
        private void VoltageDynamicLoadUI()
        {
            lock (VoltagemLock)
            {
                System.Action action3 = new System.Action(delegate
                {
                    LoadVoltagePage();
                    VoltagePage.voltagepage.UISetting();
                });
                VoltagePage.voltagepage.Dispatcher.BeginInvoke(action3);
            }
        }

        /// <summary>
        /// Stores each temperature and fan box selection as that sensor's warning and writes it to
        /// the Config section of the INI file named by cfgini, keyed by SDR id. Any exception ends
        /// the loop silently and leaves later sensors unsaved.
        /// </summary>
        internal override void IPMISaveCFGINI()
        {
            try
            {
                int temp_idx;
                int temp_count = 0;
                int temp_count2 = 0;
                foreach (Features.SDRIDtype2 tmp in Features.SDRIDstrings2)
                {
                    if (tmp.sensortype == Features.SDRSensorType.Temperature)
                    {
                        if (IPMIPage.ipmipage.TemperatureLabel[temp_count] != null)
                        {
                            temp_idx = 0;
                            // A selection that does not parse, such as Disable, leaves temp_idx at
                            // 0, so 0 is stored.
                            int.TryParse(IPMIPage.ipmipage.TemperatureBox[temp_count].SelectedItem.ToString(), out temp_idx);
                            tmp.warning = temp_idx;
                            INIFile.WriteValue("Config", tmp.id, temp_idx, IPMIPage.ipmipage.cfgini);
                            temp_count++;
                        }
                    }
                    else if (tmp.sensortype == Features.SDRSensorType.Fan)
                    {
                        if (IPMIPage.ipmipage.FanLabel[temp_count2] != null)
                        {
                            temp_idx = 0;
                            int.TryParse(IPMIPage.ipmipage.FanBox[temp_count2].SelectedItem.ToString(), out temp_idx);
                            tmp.warning = temp_idx;
                            INIFile.WriteValue("Config", tmp.id, temp_idx, IPMIPage.ipmipage.cfgini);
                            temp_count2++;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebinds only the temperature and fan rows whose box reports IsChanged, and sends them to
        /// the BMC when WithSD5 is true. Rebinding is needed because the colour converter's
        /// threshold is captured as ConverterParameter when a binding is made. temp_count indexes
        /// sensor.Sensors, temp_count2 the temperature slots and itemcounter the fan slots.
        /// </summary>
        internal override void IPMIApply(bool WithSD5 = true)
        {
            int temp_count = 0;
            int temp_count2 = 0;
            int itemcounter = 0;
            foreach (Features.SDRIDtype2 tmp in Features.SDRIDstrings2)
            {
                if (tmp == null) break;
                string propertyname = String.Format("Sensors[{0}]", temp_count);
                if (tmp.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[temp_count2] != null)
                    {
                        if (IPMIPage.ipmipage.TemperatureBox[temp_count2].IsChanged)
                        {
                            Binding MyBind = new Binding();
                            MyBind.Source = sensor;
                            MyBind.Path = new PropertyPath(propertyname);
                            MyBind.Converter = MainWindow.MainWin.ipmiconverter;
                            IPMIPage.ipmipage.TemperatureStr[temp_count2].SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind);

                            Binding MyBind2 = new Binding();
                            MyBind2.Source = sensor;
                            MyBind2.Path = new PropertyPath(propertyname);
                            MyBind2.Converter = ColorHiCritConverter;
                            MyBind2.ConverterParameter = IPMIPage.ipmipage.TemperatureBox[temp_count2].SelectedItem;
                            IPMIPage.ipmipage.TemperatureStr[temp_count2].SetBinding(System.Windows.Controls.TextBlock.ForegroundProperty, MyBind2);
                            // Temperatures are sent under 'hiLimit' with the selected item as the
                            // value; fans below use 'lowLimit'.
                            if (WithSD5) IPMIPage.ipmipage.SetIPMICFGLimit(tmp.id, "hiLimit", IPMIPage.ipmipage.TemperatureBox[temp_count2].SelectedItem);
                            IPMIPage.ipmipage.TemperatureBox[temp_count2].SaveIndex();
                        }
                        temp_count2++;
                    }
                }
                else if (tmp.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[itemcounter] != null)
                    {
                        if (IPMIPage.ipmipage.FanBox[itemcounter].IsChanged)
                        {
                            Binding MyBind = new Binding();
                            MyBind.Source = sensor;
                            MyBind.Path = new PropertyPath(propertyname);
                            MyBind.Converter = RPMConverter;
                            IPMIPage.ipmipage.FanStr[itemcounter].SetBinding(System.Windows.Controls.TextBlock.TextProperty, MyBind);

                            Binding MyBind2 = new Binding();
                            MyBind2.Source = sensor;
                            MyBind2.Path = new PropertyPath(propertyname);
                            MyBind2.Converter = ColorLoCritConverter;
                            MyBind2.ConverterParameter = IPMIPage.ipmipage.FanBox[itemcounter].SelectedItem;
                            IPMIPage.ipmipage.FanStr[itemcounter].SetBinding(System.Windows.Controls.TextBlock.ForegroundProperty, MyBind2);
                            if (WithSD5) IPMIPage.ipmipage.SetIPMICFGLimit(tmp.id, "lowLimit", IPMIPage.ipmipage.FanBox[itemcounter].SelectedItem);
                            IPMIPage.ipmipage.FanBox[itemcounter].SaveIndex();
                        }
                        itemcounter++;
                    }
                }
                temp_count++;
            }
        }

        /// <summary>
        /// Restores CPU page defaults. PPT, TDC and EDC come from the PM table's fused values, with
        /// fractions dropped by the uint cast, and the frequency from cpu.BaseFreq. The voltages
        /// follow the same core-count rule as the constructor, and the control mode returns to the
        /// list's default index. Only slider and list values change here.
        /// </summary>
        internal override void LoadPowerLimitDefaultSetting()
        {
            VellaTia.Chipset.RyzenZen4B650.PMTable pmtable;
            chipset.GetAMDData(out object data);
            pmtable = (VellaTia.Chipset.RyzenZen4B650.PMTable)data;

            CPUPage.cpupage.PPTslider.Value = (uint)pmtable.stPMData.stPowerMonitorData.fPPTFusedLimit;
            CPUPage.cpupage.TDCslider.Value = (uint)pmtable.stPMData.stPowerMonitorData.fTDCFusedValue;
            CPUPage.cpupage.EDCslider.Value = (uint)pmtable.stPMData.stPowerMonitorData.fEDCFusedValue;

            CPUPage.cpupage.Freqslider.Value = MainWindow.MainWin.cpu.BaseFreq;
            if (cpu.Cores >= 64)
            {
                CPUPage.cpupage.CPU0slider.Value = 1.25;
                CPUPage.cpupage.CPU1slider.Value = 1.25;
            }
            else
            {
                CPUPage.cpupage.CPU0slider.Value = 1.20;
                CPUPage.cpupage.CPU1slider.Value = 1.20;
            }
            // The constructor set DefaultSelectedIndex to 0, the Default item.
            CPUPage.cpupage.ControlMode_Box.SelectedIndex = CPUPage.cpupage.ControlMode_Box.DefaultSelectedIndex;
        }
    }
}
