/*
 * Builds and maintains, for one board, the IPMI sensor page and the voltage page from readings on
 * the shared SIO object and the IPMI page. The constructor hides the luminous canvas and the turbo
 * mode controls, and it creates the value converters that the bindings use. Each call to
 * DynamicLoadUI marks in IPMIVisible and VoltageVisible which readings are nonzero. When the
 * number of nonzero readings changes, it posts a rebuild of the page to that page's dispatcher.
 * LoadIPMIPage creates every IPMI label and threshold combo box once, then places only the visible
 * rows and binds their text and color to SIO properties. ThermalLoadSetting checks the saved
 * thresholds and UISetting turns them into box selections; IPMIApply writes changed selections
 * back. The helper methods share the layout cursor fields, so every caller resets them before it
 * starts a column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Data;
using VellaTia.PCH;
using VellaTia.MiscLIB;
using System.Windows.Controls.Primitives;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Holds references to the shared hardware objects and a layout cursor used while placing
    /// controls on the IPMI and voltage canvases. The visibility arrays, UI counters and converters
    /// it works with are members of HardwareFeatures.
    /// </summary>
    public class X12SCAF_Config : HardwareFeatures
    {
        /// <summary>
        /// Names the slots of IPMIVisible. The six temperatures come first and the five fans after,
        /// in the same order as the threshold boxes listed in Crit_boxes, so slot i and
        /// Crit_boxes[i] describe the same sensor.
        /// </summary>
        private enum IPMIVisibleItems
        {
            /// <summary>
            /// CPUTemp is pinned to 0 so a cast of any member gives its array index directly. The
            /// rest follow in sequence up to SYS_FAN3 at 10, which gives eleven slots.
            /// </summary>
            CPUTemp = 0,
            PCHTemp,
            SystemTemp,
            PeripheralTemp,
            VcpuVRMTemp,
            VSAVRMTemp,
            /// <summary>
            /// Fan members 6 to 10 match fan indices 0 to 4 in FANs, FANs_label, FANs_RPM and
            /// FANs_lo_crit_Box, so CPU_FAN1 is IPMIVisible slot 6 but fan index 0.
            /// </summary>
            CPU_FAN1,
            CPU_FAN2,
            SYS_FAN1,
            SYS_FAN2,
            SYS_FAN3,
        }

        /// <summary>
        /// Names the slots of VoltageVisible. LoadVoltagePage shows members 0 to 5 in the left pair
        /// of columns and members 6 to 10 in the right pair.
        /// </summary>
        private enum VoltageVisibleItems
        {
            /// <summary>
            /// Starts at zero so casts index VoltageVisible directly. V5VSB ends at 10, and the
            /// count of members sizes the array in LoadVoltagePage.
            /// </summary>
            VCPU = 0,
            VDIMM,
            VCC_SA,
            VCC_IO,
            VPCH,
            VPCH18,
            V12V,
            V5VCC,
            V33VCC,
            V33VSB,
            V5VSB
        }

        /// <summary>
        /// Shared hardware objects taken from MainWindow.MainWin in the constructor. sio is the
        /// source of every binding in this class and of the temperature and voltage nonzero checks.
        /// </summary>
        private VellaTia.CPU.CPU cpu;
        private VellaTia.PCH.PCH pch;
        private XTU xtu;
        private VellaTia.Chipset.Chipset chipset;
        private VellaTia.SIO.SIO sio;
        /// <summary>
        /// Layout cursor shared by the Add helpers: a row goes at left locX and top locY + count *
        /// dY, dY is the 25-pixel row pitch, and count advances once per row. Every method here
        /// that lays out rows sets locY and count first, so the initial 37 is replaced before any
        /// row is placed.
        /// </summary>
        private int locY = 37, dY = 25, count, locX;
        /// <summary>
        /// Alignment given to newly created voltage blocks. Callers set it to Right for the value
        /// columns, so readings line up on the right edge of their fixed-width block.
        /// </summary>
        private System.Windows.TextAlignment align;
        /// <summary>
        /// Foreground given to newly created labels. Callers set it before each column: white for
        /// names and light blue for voltage values.
        /// </summary>
        private Color forecolor = Colors.White;

        /// <summary>
        /// Must run after MainWindow.MainWin holds its hardware objects and after CPUPage.cpupage
        /// exists, because it reads from and changes both right away.
        /// </summary>
        public X12SCAF_Config()
        {
            // If sio were still null here, the first nonzero check in IPMIDynamicLoadUI or
            // VoltageDynamicLoadUI would throw a NullReferenceException.
            this.cpu = MainWindow.MainWin.cpu;
            this.pch = MainWindow.MainWin.pch;
            this.xtu = MainWindow.MainWin.xtu;
            this.chipset = MainWindow.MainWin.chipset;
            this.sio = MainWindow.MainWin.sio;

            // Collapsed removes the luminous canvas from layout, so it takes no space, and
            // IsEnabled false stops it from taking input.
            MainWindow.MainWin.LuminousCanvas.IsEnabled = false;
            MainWindow.MainWin.LuminousCanvas.Visibility = Visibility.Collapsed;

            // Same treatment for the turbo mode label and box on the CPU page. Both properties are
            // set, so the controls neither show nor react.
            CPUPage.cpupage.TurboModeStr.Visibility = Visibility.Collapsed;
            CPUPage.cpupage.TurboModeStr.IsEnabled = false;
            CPUPage.cpupage.TurboMode_Box.Visibility = Visibility.Collapsed;
            CPUPage.cpupage.TurboMode_Box.IsEnabled = false;

            // These converters must exist before LoadIPMIPage or IPMIApply run. Every fan text
            // binding uses RPMConverter, temperature colors use ColorHiCritConverter and fan
            // colors use ColorLoCritConverter.
            RPMConverter = new RPMTemplate();
            ColorLoCritConverter = new ColorLoCritTemplate();
            ColorHiCritConverter = new ColorHiCritTemplate();
        }

        /// <summary>
        /// Builds a new TextBlock on every call and stores it through the ref argument, replacing
        /// whatever that argument held. It then adds the block to the DIMM canvas at the given left
        /// and top. Unlike the IPMI and voltage helpers, it does not use the shared cursor; px sets
        /// the font size.
        /// </summary>
        private void AddTextBlockToDIMMCanvas(ref TextBlock txtblock, string name, int left, int top, int width, int px, string txt, System.Windows.Media.Color color, System.Windows.Media.Color bkcolor)
        {
            txtblock = new TextBlock();
            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new FontFamily("Calibri");
            txtblock.FontSize = (double)px;
            txtblock.Name = name;
            txtblock.Text = txt;
            txtblock.Width = width;
            // Each block gets its own brushes from the given foreground and background colors.
            txtblock.Foreground = new SolidColorBrush(color);
            txtblock.Background = new SolidColorBrush(bkcolor);
            txtblock.TextAlignment = TextAlignment.Left;
            Canvas.SetLeft(txtblock, left);
            Canvas.SetTop(txtblock, top);
            MemoryPage.memorypage.DIMMCanvas.Children.Add(txtblock);
        }

        public object Owner { get; private set; }

        /// <summary>
        /// Places one sensor row: the label at locX, the value text at locX + gap1 and the
        /// threshold box at locX + gap2, all at top locY + count * dY, then advances count. When
        /// IsAdded is true the elements are already children, so only their positions change; this
        /// is how rows move up after a fan row above them is removed. Example: locX 290, gap1 96,
        /// gap2 185 and count 1 give lefts 290, 386 and 475 at top 33 + 25 = 58.
        /// </summary>
        private void AddTextBlockToIPMICanvas(bool IsAdded, ref TextBlock txtblock1, int gap1, ref TextBlock txtblock2, ref MyComboBox box, int gap2)
        {
            Canvas.SetLeft(txtblock1, locX);
            Canvas.SetTop(txtblock1, locY + count * dY);
            // IsAdded comes from the caller's membership test on one element of the row, and it is
            // taken to hold for all three elements.
            if (IsAdded == false)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(txtblock1);
            }

            // The value block is created here on first use, not in PreAddToIPMICanvas. It stays in
            // its page field after the row is removed, so a re-added row reuses it, and the caller
            // attaches its text and color bindings right after a first add.
            if (txtblock2 == null)
            {
                txtblock2 = new TextBlock();
                txtblock2.FontStyle = FontStyles.Normal;
                txtblock2.FontFamily = new FontFamily("Calibri");
                txtblock2.FontSize = 19;
                txtblock2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                // Light blue is only the starting brush. The Foreground binding the caller sets
                // after a first add replaces this local value.
                txtblock2.Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                txtblock2.Background = new SolidColorBrush(Colors.Transparent);
            }
            Canvas.SetLeft(txtblock2, locX + gap1);
            Canvas.SetTop(txtblock2, locY + count * dY);
            if (IsAdded == false)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(txtblock2);
            }

            Canvas.SetLeft(box, locX + gap2);
            Canvas.SetTop(box, locY + count * dY);
            if (IsAdded == false)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(box);
            }
            // count advances once per row, not once per element, so the label, value and box share
            // one line.
            count++;
        }

        /// <summary>
        /// Creates a row's label and its threshold combo box but does not place them;
        /// AddTextBlockToIPMICanvas positions and adds them later. The box holds "Disable" at index
        /// 0, then lolimit to hilimit by step, so the item at index n &gt; 0 is lolimit + (n - 1) *
        /// step. UISetting and ThermalDefaultSetting depend on this mapping.
        /// </summary>
        private void PreAddToIPMICanvas(ref TextBlock txtblock1, string txt1, 
                                        ref MyComboBox box, string boxtag, int lolimit, int hilimit, int step)
        {
            // Always makes a new label, replacing whatever the ref argument held. LoadIPMIPage
            // calls this only while Crit_boxes is null, so existing labels and boxes are not
            // replaced on later calls.
            txtblock1 = new TextBlock();
            txtblock1.FontStyle = FontStyles.Normal;
            txtblock1.FontFamily = new FontFamily("Calibri");
            txtblock1.FontSize = 19;
            txtblock1.Text = txt1;
            txtblock1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtblock1.Foreground = new SolidColorBrush(forecolor);
            txtblock1.Background = new SolidColorBrush(Colors.Transparent);


            box = new MyComboBox();
            // An empty boxtag, as passed for the temperature boxes, leaves Tag unset. The fan
            // boxes receive "0".
            if (!string.IsNullOrEmpty(boxtag))
            {
                box.Tag = boxtag;
            }
            box.FontStyle = FontStyles.Normal;
            box.FontFamily = new FontFamily("Calibri");
            box.FontSize = 13;
            box.Foreground = new SolidColorBrush(Colors.White);
            box.Background = new SolidColorBrush(Colors.Black);
            box.Width = 70;
            box.Height = 24;
            box.MaxDropDownHeight = 95;
            // A virtualizing panel means a long list, such as one item per degree, does not need a
            // container built for every item when the drop-down opens.
            box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            box.Items.Add("Disable");
            // The loop includes hilimit when it falls on a step. For example, lolimit 500, hilimit
            // 1000 and step 100 add six items after "Disable". If lolimit is above hilimit, only
            // "Disable" is added.
            for (int i = lolimit; i <= hilimit; i += step)
            {
                box.Items.Add(i.ToString());
            }
            // This increment does not affect placement, because LoadIPMIPage resets count before
            // it lays out any rows.
            count++;
        }

        /// <summary>
        /// Builds or refreshes the IPMI canvas. On the first call (Crit_boxes null) it creates all
        /// eleven labels and threshold boxes. Every call then goes through IPMIVisible in enum
        /// order: it adds newly visible rows with their bindings, moves rows already shown, and
        /// takes fan rows whose flag is false off the canvas. Temperatures fill a column at
        /// PageFirstLeft and fans a column at 290.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            // Sized from the enum, so indices 0 to 10 are valid. All flags are false until
            // IPMIDynamicLoadUI finds nonzero readings.
            if (IPMIVisible == null)
            {
                IPMIVisible = new bool[System.Enum.GetNames(typeof(IPMIVisibleItems)).Length];
            }
            // Crit_boxes also marks that the controls exist. It is assigned only after all eleven
            // boxes are built, so later calls skip creation and keep the user's selections.
            if (IPMIPage.ipmipage.Crit_boxes == null)
            {
                // Creation does not place anything; the cursor is set only because
                // PreAddToIPMICanvas reads forecolor and advances count.
                locX = MainWindow.PageFirstLeft; locY = 33; count = 0; forecolor = Colors.White;
                // Temperature boxes list WarningTemperature to WarningTemperatureMax in steps of
                // one degree. The empty tag leaves their Tag unset.
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_CPU_label, "CPU", ref IPMIPage.ipmipage.Temp_CPU_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_PCH_label, "PCH", ref IPMIPage.ipmipage.Temp_PCH_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_System_label, "System", ref IPMIPage.ipmipage.Temp_System_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_Peripheral_label, "Peripheral", ref IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_VRMCpu_label, "VCpuVRM", ref IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_VSAVRM_label, "VSAVRM", ref IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);

                // count restarts for the fan group, matching the fan column used later in this
                // method.
                locX = 290; locY = 33; count = 0;
                // Fan boxes list WarningRPM to WarningRPMMax in steps of 100 RPM and carry the tag
                // "0".
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[0], "CPU_FAN1", ref IPMIPage.ipmipage.FANs_lo_crit_Box[0], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[1], "CPU_FAN2", ref IPMIPage.ipmipage.FANs_lo_crit_Box[1], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[2], "SYS_FAN1", ref IPMIPage.ipmipage.FANs_lo_crit_Box[2], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[3], "SYS_FAN2", ref IPMIPage.ipmipage.FANs_lo_crit_Box[3], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[4], "SYS_FAN3", ref IPMIPage.ipmipage.FANs_lo_crit_Box[4], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);

                // The order matches IPMIVisibleItems, so Crit_boxes[i] is the threshold box of the
                // sensor flagged in IPMIVisible[i]. UISetting saves every box in this order.
                IPMIPage.ipmipage.Crit_boxes = new MyComboBox[]{ IPMIPage.ipmipage.Temp_CPU_hi_crit_Box, IPMIPage.ipmipage.Temp_PCH_hi_crit_Box, IPMIPage.ipmipage.Temp_System_hi_crit_Box, IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box,
                        IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box, IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box, IPMIPage.ipmipage.FANs_lo_crit_Box[0], IPMIPage.ipmipage.FANs_lo_crit_Box[1], 
                        IPMIPage.ipmipage.FANs_lo_crit_Box[2], IPMIPage.ipmipage.FANs_lo_crit_Box[3],IPMIPage.ipmipage.FANs_lo_crit_Box[4]};
            }
            // pageupdated records whether any row was added on this call. Only then is a layout
            // pass forced at the end.
            bool exist = false, pageupdated = false;
            // Resets the cursor for the temperature column. count starts from zero and rises only
            // for visible rows, so hidden sensors leave no gap. For example, if only CPU and
            // System are visible, System is on row 1 at top 58.
            locX = MainWindow.PageFirstLeft; locY = 33; forecolor = Colors.White; count = 0;
            if (IPMIVisible[0] == true)
            {
                // If the label is already a child, this row was shown on an earlier call. It is
                // only moved, and its bindings stay as they were.
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_CPU_label);
                // Label at the column edge, reading 100 pixels to the right, threshold box 150
                // pixels to the right.
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.Temp_CPU_label, 100, ref IPMIPage.ipmipage.Temp_CPU_str, ref IPMIPage.ipmipage.Temp_CPU_hi_crit_Box, 150);
                if (exist == false)
                {
                    pageupdated = true;
                    // The text shows the SIO reading with a degree suffix; a value of 45 displays
                    // as "45°C".
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_CPU")
                    };
                    IPMIPage.ipmipage.Temp_CPU_str.SetBinding(TextBlock.TextProperty, binding);
                    // ConverterParameter is a plain value taken when the binding is built, so the
                    // threshold selected now is fixed in this binding. IPMIApply rebuilds it
                    // whenever the box selection changes.
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_CPU")
                    };
                    IPMIPage.ipmipage.Temp_CPU_str.SetBinding(TextBlock.ForegroundProperty, binding2);
                }                             
            }
            // PCH row: same steps as the CPU row, with binding only on the first add.
            if (IPMIVisible[1] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_PCH_label);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.Temp_PCH_label, 100, ref IPMIPage.ipmipage.Temp_PCH_str, ref IPMIPage.ipmipage.Temp_PCH_hi_crit_Box, 150);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_PCH")
                    };
                    IPMIPage.ipmipage.Temp_PCH_str.SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_PCH")
                    };
                    IPMIPage.ipmipage.Temp_PCH_str.SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            // System row. Rows below it take its slot when it is hidden, because count rises only
            // for visible rows.
            if (IPMIVisible[2] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_System_label);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.Temp_System_label, 100, ref IPMIPage.ipmipage.Temp_System_str, ref IPMIPage.ipmipage.Temp_System_hi_crit_Box, 150);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_SYSTEM")
                    };
                    IPMIPage.ipmipage.Temp_System_str.SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_SYSTEM")
                    };
                    IPMIPage.ipmipage.Temp_System_str.SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            // Peripheral row, bound to TEMPERATURE_PERIPHERAL on its first add.
            if (IPMIVisible[3] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_Peripheral_label);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.Temp_Peripheral_label, 100, ref IPMIPage.ipmipage.Temp_Peripheral_str, ref IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box, 150);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_PERIPHERAL")
                    };
                    IPMIPage.ipmipage.Temp_Peripheral_str.SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_PERIPHERAL")
                    };
                    IPMIPage.ipmipage.Temp_Peripheral_str.SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            if (IPMIVisible[4] == true)
            {
                // Membership is tested on the value block here. The label and value block go onto
                // the canvas in the same call, so either one shows that the row was added before.
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_VRMCpu_str);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.Temp_VRMCpu_label, 100, ref IPMIPage.ipmipage.Temp_VRMCpu_str, ref IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box, 150);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_VRMCpu")
                    };
                    IPMIPage.ipmipage.Temp_VRMCpu_str.SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_VRMCpu")
                    };
                    IPMIPage.ipmipage.Temp_VRMCpu_str.SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            // VSA VRM row, handled the same way as the VRM CPU row.
            if (IPMIVisible[5] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_VSAVRM_str);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.Temp_VSAVRM_label, 100, ref IPMIPage.ipmipage.Temp_VSAVRM_str, ref IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box, 150);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_VSAVRM")
                    };
                    IPMIPage.ipmipage.Temp_VSAVRM_str.SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_VSAVRM")
                    };
                    IPMIPage.ipmipage.Temp_VSAVRM_str.SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }

            // Resets the cursor for the fan column at 290. Fans count their own rows from zero, so
            // their top row lines up with the first temperature row.
            locX = 290; locY = 33; forecolor = Colors.White; count = 0;
            if (IPMIVisible[6] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[0]);
                // Fan row: RPM text 96 pixels right of the label and the low-limit box 185 pixels
                // right.
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.FANs_label[0], 96, ref IPMIPage.ipmipage.FANs_RPM[0], ref IPMIPage.ipmipage.FANs_lo_crit_Box[0], 185);
                if (exist == false)
                {
                    pageupdated = true;
                    // The fan text uses RPMConverter with no StringFormat, so the converter alone
                    // decides how the reading is formatted.
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        Converter = RPMConverter,
                        Path = new PropertyPath("FANs[0]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[0].SetBinding(TextBlock.TextProperty, binding);
                    // The color threshold is the box selection at the moment of binding. IPMIApply
                    // rebinds the color when the box changes.
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[0].SelectedItem,
                        Path = new PropertyPath("FANs[0]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[0].SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            else
            {
                // A fan whose reading dropped to zero loses its flag in IPMIDynamicLoadUI. Its
                // label, RPM text and box all leave the canvas but stay in the page fields. If the
                // fan shows up again, the row is added again and rebound.
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[0]);
                if (exist == true)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[0]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[0]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[0]);
                }
            }

            // CPU_FAN2: IPMIVisible slot 7, fan index 1.
            if (IPMIVisible[7] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[1]);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.FANs_label[1], 96, ref IPMIPage.ipmipage.FANs_RPM[1], ref IPMIPage.ipmipage.FANs_lo_crit_Box[1], 185);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        Converter = RPMConverter,
                        Path = new PropertyPath("FANs[1]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[1].SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[1].SelectedItem,
                        Path = new PropertyPath("FANs[1]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[1].SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            else
            {
                // Removes the three elements of this row only if they are on the canvas; each
                // Remove targets the same fan index.
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[1]);
                if (exist == true)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[1]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[1]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[1]);
                }
            }

            // SYS_FAN1: IPMIVisible slot 8, fan index 2.
            if (IPMIVisible[8] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[2]);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.FANs_label[2], 96, ref IPMIPage.ipmipage.FANs_RPM[2], ref IPMIPage.ipmipage.FANs_lo_crit_Box[2], 185);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        Converter = RPMConverter,
                        Path = new PropertyPath("FANs[2]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[2].SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[2].SelectedItem,
                        Path = new PropertyPath("FANs[2]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[2].SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            else
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[2]);
                if (exist == true)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[2]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[2]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[2]);
                }
            }

            // SYS_FAN2: IPMIVisible slot 9, fan index 3.
            if (IPMIVisible[9] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[3]);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.FANs_label[3], 96, ref IPMIPage.ipmipage.FANs_RPM[3], ref IPMIPage.ipmipage.FANs_lo_crit_Box[3], 185);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        Converter = RPMConverter,
                        Path = new PropertyPath("FANs[3]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[3].SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[3].SelectedItem,
                        Path = new PropertyPath("FANs[3]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[3].SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            else
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[3]);
                if (exist == true)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[3]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[3]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[3]);
                }
            }

            // SYS_FAN3: IPMIVisible slot 10, fan index 4.
            if (IPMIVisible[10] == true)
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[4]);
                AddTextBlockToIPMICanvas(exist, ref IPMIPage.ipmipage.FANs_label[4], 96, ref IPMIPage.ipmipage.FANs_RPM[4], ref IPMIPage.ipmipage.FANs_lo_crit_Box[4], 185);
                if (exist == false)
                {
                    pageupdated = true;
                    Binding binding = new Binding()
                    {
                        Source = this.sio,
                        Converter = RPMConverter,
                        Path = new PropertyPath("FANs[4]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[4].SetBinding(TextBlock.TextProperty, binding);
                    Binding binding2 = new Binding()
                    {
                        Source = this.sio,
                        Converter = ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[4].SelectedItem,
                        Path = new PropertyPath("FANs[4]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[4].SetBinding(TextBlock.ForegroundProperty, binding2);
                }
            }
            else
            {
                exist = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[4]);
                if (exist == true)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[4]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[4]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[4]);
                }
            }

            // Removals do not set pageupdated. A call that only removed fan rows, or only moved
            // existing ones, leaves layout to WPF's normal cycle.
            if(pageupdated == true)
            {
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
            }
        }

        /// <summary>
        /// Loads one threshold for each temperature sensor, DIMM and fan, checks that it is in
        /// range, and then shows the results through UISetting. When IPMICFGExist is true, the
        /// values already held by the page are checked in place. Otherwise each value is read from
        /// section "Config" of cfgini, keyed by the text of the matching label, and stored into the
        /// page.
        /// </summary>
        internal override void ThermalLoadSetting(string cfgini)
        {
            int limit = 0;
            if (IPMIPage.ipmipage.IPMICFGExist)
            {
                // Each value has its own try block. An exception on one leaves that value as it
                // was and moves on to the next.
                try
                {
                    limit = IPMIPage.ipmipage.CPUWarningTemperature;
                    // By precedence this reads: limit < 0, or 0 < limit <= WarningTemperature, or
                    // limit > WarningTemperatureMax. Zero passes and stands for disabled. If
                    // WarningTemperature were 60 and the maximum 100, then 0 and 61 to 100 would
                    // be kept, while -5, 60 and 101 would be reset.
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        // A rejected value is replaced by that sensor's own default. Accepted
                        // values are left as they are in this branch.
                        IPMIPage.ipmipage.CPUWarningTemperature = IPMIPage.ipmipage.CPUWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    // PCH threshold, same range rule, reset to PCHWarningTemperatureDef.
                    limit = IPMIPage.ipmipage.PCHWarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.PCHWarningTemperature = IPMIPage.ipmipage.PCHWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    // System threshold, reset to SystemWarningTemperatureDef when out of range.
                    limit = IPMIPage.ipmipage.SystemWarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.SystemWarningTemperature = IPMIPage.ipmipage.SystemWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    // Peripheral threshold, reset to PeripheralWarningTemperatureDef when out of
                    // range.
                    limit = IPMIPage.ipmipage.PeripheralWarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.PeripheralWarningTemperature = IPMIPage.ipmipage.PeripheralWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    // VRM CPU threshold, reset to VRMCpuWarningTemperatureDef when out of range.
                    limit = IPMIPage.ipmipage.VRMCpuWarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.VRMCpuWarningTemperature = IPMIPage.ipmipage.VRMCpuWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    // VSA VRM threshold, reset to VSAVRMWarningTemperatureDef when out of range.
                    limit = IPMIPage.ipmipage.VSAVRMWarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.VSAVRMWarningTemperature = IPMIPage.ipmipage.VSAVRMWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    // The four DIMM thresholds share one fallback, DIMMWarningTemperatureDef.
                    limit = IPMIPage.ipmipage.DIMMA1WarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.DIMMA1WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    limit = IPMIPage.ipmipage.DIMMA2WarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.DIMMA2WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    limit = IPMIPage.ipmipage.DIMMB1WarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.DIMMB1WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                try
                {
                    limit = IPMIPage.ipmipage.DIMMB2WarningTemperature;
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.DIMMB2WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                }
                catch
                {
                }
                // One try block wraps the whole fan loop, so an exception on one fan skips the
                // fans after it.
                try
                {
                    for (int i = 0; i < IPMIPage.ipmipage.FANsWarningRPM.Length; i++)
                    {
                        limit = IPMIPage.ipmipage.FANsWarningRPM[i];
                        // Fans use < WarningRPM rather than <=, so WarningRPM itself is accepted,
                        // as are 0 and values up to WarningRPMMax.
                        if (limit < 0 || (limit > 0 && (limit < IPMIPage.ipmipage.WarningRPM) || limit > IPMIPage.ipmipage.WarningRPMMax))
                        {
                            // A rejected fan value falls back to WarningRPM, not to a per-fan
                            // default.
                            IPMIPage.ipmipage.FANsWarningRPM[i] = IPMIPage.ipmipage.WarningRPM;
                        }
                        else
                        {
                            // Integer division rounds down to a whole hundred: 1250 becomes 1200,
                            // and 0 stays 0 (disabled).
                            IPMIPage.ipmipage.FANsWarningRPM[i] = limit / 100 * 100;
                        }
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
                    // The key is the label text, "CPU" here, so the labels from LoadIPMIPage must
                    // exist already; if one is null, the exception is caught and the value stays
                    // unchanged. The default string passed is "-1", which fails the range check
                    // and selects the sensor default.
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_CPU_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.CPUWarningTemperature = IPMIPage.ipmipage.CPUWarningTemperatureDef;
                    }
                    else
                    {
                        // Unlike the in-place branch, an accepted value read here is stored into
                        // the page property.
                        IPMIPage.ipmipage.CPUWarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // Key "PCH", the PCH label text.
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_PCH_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.PCHWarningTemperature = IPMIPage.ipmipage.PCHWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.PCHWarningTemperature = limit;
                    }
                }
                catch
                { 
                }
                try
                {
                    // Key "System".
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_System_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.SystemWarningTemperature = IPMIPage.ipmipage.SystemWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.SystemWarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // Key "Peripheral".
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_Peripheral_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.PeripheralWarningTemperature = IPMIPage.ipmipage.PeripheralWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.PeripheralWarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // Key "VCpuVRM".
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_VRMCpu_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.VRMCpuWarningTemperature = IPMIPage.ipmipage.VRMCpuWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.VRMCpuWarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // Key "VSAVRM".
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_VSAVRM_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.VSAVRMWarningTemperature = IPMIPage.ipmipage.VSAVRMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.VSAVRMWarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // The DIMM keys come from the text of the page's DIMM labels, and all four
                    // share DIMMWarningTemperatureDef.
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_DIMMA1_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.DIMMA1WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.DIMMA1WarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // DIMM A2 threshold from its label key, same rule and fallback.
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_DIMMA2_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.DIMMA2WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.DIMMA2WarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // DIMM B1 threshold from its label key, same rule and fallback.
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_DIMMB1_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.DIMMB1WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.DIMMB1WarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // DIMM B2 threshold from its label key, same rule and fallback.
                    limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_DIMMB2_label.Text, cfgini, "-1");
                    if (limit < 0 || (limit > 0 && limit <= IPMIPage.ipmipage.WarningTemperature || limit > IPMIPage.ipmipage.WarningTemperatureMax))
                    {
                        IPMIPage.ipmipage.DIMMB2WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.DIMMB2WarningTemperature = limit;
                    }
                }
                catch
                {
                }
                try
                {
                    // The loop is bounded by FANsWarningRPM.Length and reads FANs_label[i].Text as
                    // the key ("CPU_FAN1" and so on), so FANs_label must have at least that many
                    // created labels.
                    for (int i = 0; i < IPMIPage.ipmipage.FANsWarningRPM.Length; i++)
                    {
                        limit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.FANs_label[i].Text, cfgini, "-1");
                        if (limit < 0 || (limit > 0 && (limit < IPMIPage.ipmipage.WarningRPM) || limit > IPMIPage.ipmipage.WarningRPMMax))
                        {
                            IPMIPage.ipmipage.FANsWarningRPM[i] = IPMIPage.ipmipage.WarningRPM;
                        }
                        else
                        {
                            // Same rounding down as the in-place branch; 999 becomes 900.
                            IPMIPage.ipmipage.FANsWarningRPM[i] = limit / 100 * 100;
                        }
                    }
                }
                catch
                { 
                }
            }
            // Runs after either branch, so the boxes and Crit_boxes from LoadIPMIPage must already
            // exist.
            UISetting();
        }

        /// <summary>
        /// Turns the stored thresholds into combo box selections and records them with SaveIndex. A
        /// temperature limit maps to index limit - WarningTemperature + 1; for example, with
        /// WarningTemperature 60 a limit of 75 selects index 16, whose item is "75". A limit of 0
        /// selects index 0, "Disable".
        /// </summary>
        private void UISetting()
        {
            if (IPMIPage.ipmipage.CPUWarningTemperature == 0)
            {
                IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedIndex = 0;
            }
            else
            {
                // Assumes the limit has passed ThermalLoadSetting's range check, so the index
                // falls inside the box's item list.
                IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.CPUWarningTemperature - IPMIPage.ipmipage.WarningTemperature + 1;
            }

            if (IPMIPage.ipmipage.PCHWarningTemperature == 0)
            {
                IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedIndex = 0;
            }
            else
            {
                IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.PCHWarningTemperature - IPMIPage.ipmipage.WarningTemperature + 1;
            }

            if (IPMIPage.ipmipage.SystemWarningTemperature == 0)
            {
                IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedIndex = 0;
            }
            else
            {
                IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.SystemWarningTemperature - IPMIPage.ipmipage.WarningTemperature + 1;
            }

            if (IPMIPage.ipmipage.PeripheralWarningTemperature == 0)
            {
                IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedIndex = 0;
            }
            else
            {
                IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.PeripheralWarningTemperature - IPMIPage.ipmipage.WarningTemperature + 1;
            }

            if (IPMIPage.ipmipage.VRMCpuWarningTemperature == 0)
            {
                IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedIndex = 0;
            }
            else
            {
                IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.VRMCpuWarningTemperature - IPMIPage.ipmipage.WarningTemperature + 1;
            }

            if (IPMIPage.ipmipage.VSAVRMWarningTemperature == 0)
            {
                IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedIndex = 0;
            }
            else
            {
                IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.VSAVRMWarningTemperature - IPMIPage.ipmipage.WarningTemperature + 1;
            }

            // Goes through exactly five fans, the number of fan boxes LoadIPMIPage creates.
            for (int i = 0; i < 5; ++i)
            {
                if (IPMIPage.ipmipage.FANsWarningRPM[i] == 0)
                {
                    IPMIPage.ipmipage.FANs_lo_crit_Box[i].SelectedIndex = 0;
                }
                else
                {
                    // For example, 800 gives 800 / 100 - 5 + 1 = 4. This lines up with the box
                    // items only when the fan box list starts at 500 in steps of 100, so item 1 is
                    // "500".
                    IPMIPage.ipmipage.FANs_lo_crit_Box[i].SelectedIndex = IPMIPage.ipmipage.FANsWarningRPM[i] / 100 - 5 + 1;
                }
            }

            // Records the loaded selection with SaveIndex, the same call IPMIApply makes after
            // writing a change. The foreach throws if Crit_boxes is still null.
            foreach (MyComboBox cbox in IPMIPage.ipmipage.Crit_boxes)
            {
                if (cbox != null)
                {
                    cbox.SaveIndex();
                }
            }
        }

        /// <summary>
        /// Selects each temperature box's default threshold with the same index formula as
        /// UISetting. Fan boxes are not touched, and SaveIndex is not called.
        /// </summary>
        internal override void ThermalDefaultSetting()
        {
            IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.CPUWarningTemperatureDef - IPMIPage.ipmipage.WarningTemperature + 1;
            IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.PCHWarningTemperatureDef - IPMIPage.ipmipage.WarningTemperature + 1;
            IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.SystemWarningTemperatureDef - IPMIPage.ipmipage.WarningTemperature + 1;
            IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.PeripheralWarningTemperatureDef - IPMIPage.ipmipage.WarningTemperature + 1;
            IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.VRMCpuWarningTemperatureDef - IPMIPage.ipmipage.WarningTemperature + 1;
            IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedIndex = IPMIPage.ipmipage.VSAVRMWarningTemperatureDef - IPMIPage.ipmipage.WarningTemperature + 1;
        }

        /// <summary>
        /// Creates a text block only when the ref slot is null, then always positions it at locX
        /// and locY + count * dY and adds it to the voltage canvas. WPF throws when adding an
        /// element that already has a parent, so a rebuild must clear VoltageCanvas first. Reused
        /// blocks keep their text, color and alignment.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            if (txtblock == null)
            {
                txtblock = new TextBlock();
                txtblock.FontStyle = FontStyles.Normal;
                // Consolas value blocks get a fixed 100-pixel width so right alignment has room to
                // work and the digits line up. Calibri labels size to their text.
                if (fntstr == "Consolas")
                {
                    txtblock.FontSize = 17;
                    txtblock.Width = 100;
                }
                else
                {
                    txtblock.FontSize = 18;
                }
                
                txtblock.FontFamily = new FontFamily(fntstr);
                txtblock.Text = txt;
                // align and forecolor are read only when a block is created, so later changes to
                // the cursor do not restyle reused blocks.
                txtblock.TextAlignment = align;
                txtblock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                txtblock.Foreground = new SolidColorBrush(forecolor);
                txtblock.Background = new SolidColorBrush(Colors.Transparent);
            }
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            count++;
        }

        /// <summary>
        /// Builds the voltage canvas in four columns: names at PageFirstLeft, values right-aligned
        /// at 100, names at 310 and values at 370. The same VoltageVisible flag controls a name and
        /// its value, so both columns count rows the same way and each value sits on its name's
        /// row.
        /// </summary>
        internal override void LoadVoltagePage()
        {
            if (VoltageVisible == null)
            {
                // Sized from the enum. All flags are false until VoltageDynamicLoadUI finds
                // nonzero readings.
                VoltageVisible = new bool[System.Enum.GetNames(typeof(VoltageVisibleItems)).Length];
            }
            // Cursor for the left name column: top 0, white text, left-aligned.
            locX = MainWindow.PageFirstLeft; locY = 0; forecolor = Colors.White; align = TextAlignment.Left; count = 0;
            if (VoltageVisible[0])
            {
                // The name text is used only when the block is first created.
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUStr, "VCPU", "Calibri");
            }
            if (VoltageVisible[1])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VDIMMStr, "VDIMM", "Calibri");
            }
            if (VoltageVisible[2])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCSAStr, "VCC_SA", "Calibri");
            }
            if (VoltageVisible[3])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCIOStr, "VCC_IO", "Calibri");
            }
            if (VoltageVisible[4])
            {
                // VPCH is labelled "PCH 1.05V" and VPCH18 "PCH 1.8V".
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCHStr, "PCH 1.05V", "Calibri");
            }
            if (VoltageVisible[5])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCH18Str, "PCH 1.8V", "Calibri");
            }
            // The height is set after the first column only, as locX plus rows times dY. With all
            // six left rows visible it is PageFirstLeft + 150.
            VoltagePage.voltagepage.VoltageCanvas.Height = locX + count *dY;

            // Left value column: light blue, right-aligned, starting again from row 0.
            count = 0; locX = 100; forecolor = Color.FromRgb(122, 198, 223); align = TextAlignment.Right;
            // The value blocks sit one pixel below their names. locY is not reset before the
            // right-hand columns, so this offset carries over.
            ++locY;
            if (VoltageVisible[0])
            {
                // Placeholder text for a new block. VCC_SA and VCC_IO use "00.00V" while the other
                // left values use "0.000V".
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            }
            if (VoltageVisible[1])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            }
            if (VoltageVisible[2])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCSAStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[3])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCIOStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[4])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCHStr, "0.000V", "Consolas");
            }
            if (VoltageVisible[5])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCH18Str, "0.000V", "Consolas");
            }
            
            // Right name column at 310. locY is still 1, so these names sit one pixel lower than
            // the left names.
            count = 0; locX = 310; forecolor = Colors.White; align = TextAlignment.Left;
            if (VoltageVisible[6])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V12Str, "12V", "Calibri");
            }
            if (VoltageVisible[7])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V5VCCStr, "5VCC", "Calibri");
            }
            if (VoltageVisible[8])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V33VCCStr, "3.3VCC", "Calibri");
            }
            if (VoltageVisible[9])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VSBStr, "3.3VSB", "Calibri");
            }
            if (VoltageVisible[10])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V5VSBStr, "5VSB", "Calibri");
            }

            // The second increment puts the right value column at locY 2, again one pixel below
            // its names.
            count = 0; locX = 370; forecolor = Color.FromRgb(122, 198, 223); align = TextAlignment.Right;
            ++locY;
            if (VoltageVisible[6])
            {
                // Right-hand values all start as "00.00V".
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            }
            if (VoltageVisible[7])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[8])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[9])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVSBStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[10])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV5VSBStr, "00.00V", "Consolas");
            }
        }

        /// <summary>
        /// The voltage check stops once IsVoltageDynamicLoadFinished is set, which happens after
        /// all eleven voltage readings have been seen nonzero. The IPMI check runs on every call,
        /// because fan flags can change either way.
        /// </summary>
        internal override void DynamicLoadUI()
        {
            if (HardwareFeatures.IsVoltageDynamicLoadFinished == false)
            {
                VoltageDynamicLoadUI();
            }
            IPMIDynamicLoadUI();
        }


        /// <summary>
        /// The IPMI and voltage checks use separate locks, so they do not block each other. Each
        /// lock guards its own flags and UI counter against overlapping calls.
        /// </summary>
        private object IPMImLock = new object();
        private void IPMIDynamicLoadUI()
        {
            lock (IPMImLock)
            {
                // counter is the number of sensors reading nonzero on this call.
                int counter = 0;
                // Temperature flags are only ever set to true. Once a temperature has been seen,
                // its row stays.
                if (sio.TEMPERATURE_CPU != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.CPUTemp)] = true;
                    counter++;
                }
                
                if (sio.TEMPERATURE_PCH != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.PCHTemp)] = true;
                    counter++;
                }
                
                if (sio.TEMPERATURE_SYSTEM != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.SystemTemp)] = true;
                    counter++;
                }
                
                if (sio.TEMPERATURE_PERIPHERAL != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.PeripheralTemp)] = true;
                    counter++;
                }
                
                // The VRM readings are taken from the page's Temp_VRMCpu and Temp_VSAVRM values,
                // while their display bindings read sio.
                if (IPMIPage.ipmipage.Temp_VRMCpu != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.VcpuVRMTemp)] = true;
                    counter++;
                }
                if (IPMIPage.ipmipage.Temp_VSAVRM != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.VSAVRMTemp)] = true;
                    counter++;
                }
                
                // Fan flags are set both ways. A fan reading 0 is dropped from the canvas on the
                // next LoadIPMIPage.
                if (IPMIPage.ipmipage.FANs[0] != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.CPU_FAN1)] = true;
                    counter++;
                }
                else
                {
                    IPMIVisible[(int)(IPMIVisibleItems.CPU_FAN1)] = false;
                }

                if (IPMIPage.ipmipage.FANs[1] != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.CPU_FAN2)] = true;
                    counter++;
                }
                else
                {
                    IPMIVisible[(int)(IPMIVisibleItems.CPU_FAN2)] = false;
                }

                if (IPMIPage.ipmipage.FANs[2] != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.SYS_FAN1)] = true;
                    counter++;
                }
                else
                {
                    IPMIVisible[(int)(IPMIVisibleItems.SYS_FAN1)] = false;
                }

                if (IPMIPage.ipmipage.FANs[3] != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.SYS_FAN2)] = true;
                    counter++;
                }
                else
                {
                    IPMIVisible[(int)(IPMIVisibleItems.SYS_FAN2)] = false;
                }

                if (IPMIPage.ipmipage.FANs[4] != 0)
                {
                    IPMIVisible[(int)(IPMIVisibleItems.SYS_FAN3)] = true;
                    counter++;
                }
                else
                {
                    IPMIVisible[(int)(IPMIVisibleItems.SYS_FAN3)] = false;
                }

                // Returns if there are no readings yet, or if the count matches the last rebuild.
                // Only the total is compared, so one fan stopping while another starts keeps the
                // same count and causes no rebuild.
                if (counter == 0 || counter == IPMIUIcounter)
                {
                    return;
                }

                // Stored before the rebuild is queued, so a later call with the same count does
                // not queue another rebuild.
                IPMIUIcounter = counter;

                // The string parameter is not read; the "" passed to BeginInvoke only fills the
                // delegate's argument.
                Action<string> action = _m =>
                {
                    IPMIPage.ipmipage.LoadIPMIPage();
                };
                // Canvas changes must happen on the page's dispatcher thread, so the rebuild is
                // posted there at Send, the highest priority. BeginInvoke returns without waiting,
                // so the lock is released before the rebuild runs.
                IPMIPage.ipmipage.Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Send, "");
            }
        }

        private object VoltagemLock = new object();
        private void VoltageDynamicLoadUI()
        {
            lock(VoltagemLock)
            {
                // counter is the number of voltage readings nonzero on this call. Flags are only
                // set to true, so rows are never removed.
                int counter = 0;
                if (sio.VCPU != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.VCPU)] = true;
                    counter++;
                }
                if (sio.VDIMM != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.VDIMM)] = true;
                    counter++;
                }
                if (sio.VCCSA != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.VCC_SA)] = true;
                    counter++;
                }
                if (sio.VCCIO != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.VCC_IO)] = true;
                    counter++;
                }
                if (sio.VPCH != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.VPCH)] = true;
                    counter++;
                }
                if (sio.VPCH18 != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.VPCH18)] = true;
                    counter++;
                }
                if (sio.V12 != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.V12V)] = true;
                    counter++;
                }
                if (sio.V5VCC != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.V5VCC)] = true;
                    counter++;
                }
                if (sio.V33VCC != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.V33VCC)] = true;
                    counter++;
                }
                // sio.VSB sets the V33VSB slot, which LoadVoltagePage shows as "3.3VSB".
                if (sio.VSB != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.V33VSB)] = true;
                    counter++;
                }
                if (sio.V5VSB != 0)
                {
                    VoltageVisible[(int)(VoltageVisibleItems.V5VSB)] = true;
                    counter++;
                }

                // Returns when nothing reads nonzero yet; the finished flag and the counter stay
                // as they were.
                if (counter == 0)
                {
                    return;
                }

                // All eleven readings seen sets the finished flag before the unchanged-count
                // check. The flag is recorded even when no rebuild is needed, and DynamicLoadUI
                // stops calling this method.
                if (counter == VoltageVisible.Length)
                {
                    HardwareFeatures.IsVoltageDynamicLoadFinished = true;
                }

                if (counter == VoltageUIcounter)
                {
                    return;
                }

                // Stored before queueing, so overlapping calls with the same count queue only one
                // rebuild.
                VoltageUIcounter = counter;

                // Runs on the voltage page's thread at the default priority. The canvas is cleared
                // first because LoadVoltagePage re-adds the existing blocks, and the page's own
                // UISetting runs after the blocks are back in place.
                VoltagePage.voltagepage.Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    VoltagePage.voltagepage.VoltageCanvas.Children.Clear();
                    LoadVoltagePage();
                    VoltagePage.voltagepage.UISetting();
                }));
            }
        }

        /// <summary>
        /// Writes back every threshold box whose selection changed. It rebinds the value color to
        /// the new threshold, sends the selected item through SetIPMICFGLimit under the sensor's
        /// name ("hiLimit" for temperatures, "lowLimit" for fans), then calls SaveIndex. A box that
        /// did not change, for a sensor whose flag is false, sends 0 instead.
        /// </summary>
        internal override void IPMIApply()
        {
            // CPU Temp
            if (IPMIPage.ipmipage.Temp_CPU_hi_crit_Box != null)
            {
                // IsChanged and SaveIndex form a pair: after the write, SaveIndex records the new
                // selection, the same call UISetting uses for loaded values.
                if (IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.IsChanged)
                {
                    // The value block is null if the row was never shown. In that case no binding
                    // is rebuilt, but the limit is still written.
                    if (IPMIPage.ipmipage.Temp_CPU_str != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedItem,
                            Path = new PropertyPath("TEMPERATURE_CPU")
                        };
                        IPMIPage.ipmipage.Temp_CPU_str.SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    // SelectedItem is one of the strings the box was filled with: "Disable" or a
                    // number in text form.
                    IPMIPage.ipmipage.SetIPMICFGLimit("CPU Temp", "hiLimit", IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedItem);
                    IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SaveIndex();
                }
                else if(IPMIVisible[(int)IPMIVisibleItems.CPUTemp] == false)
                {
                    // Runs on every apply while the CPU temperature has not been seen and the box
                    // is unchanged.
                    IPMIPage.ipmipage.SetIPMICFGLimit("CPU Temp", "hiLimit", 0);
                }
            }
            //PCH Temp
            if (IPMIPage.ipmipage.Temp_PCH_hi_crit_Box != null)
            {
                // PCH: same steps, written under "PCH Temp" as hiLimit.
                if (IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.IsChanged)
                {
                    if (IPMIPage.ipmipage.Temp_PCH_str != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedItem,
                            Path = new PropertyPath("TEMPERATURE_PCH")
                        };
                        IPMIPage.ipmipage.Temp_PCH_str.SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    // Sends the PCH selection, then records it so IsChanged compares against it
                    // next time.
                    IPMIPage.ipmipage.SetIPMICFGLimit("PCH Temp", "hiLimit", IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedItem);
                    IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SaveIndex();
                }
                else if (IPMIVisible[(int)IPMIVisibleItems.PCHTemp] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("PCH Temp", "hiLimit", 0);
                }
            }
            // System Temp
            if (IPMIPage.ipmipage.Temp_System_hi_crit_Box != null)
            {
                // System: same steps, written under "System Temp".
                if (IPMIPage.ipmipage.Temp_System_hi_crit_Box.IsChanged)
                {
                    if (IPMIPage.ipmipage.Temp_System_str != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedItem,
                            Path = new PropertyPath("TEMPERATURE_SYSTEM")
                        };
                        IPMIPage.ipmipage.Temp_System_str.SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    IPMIPage.ipmipage.SetIPMICFGLimit("System Temp", "hiLimit", IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedItem);
                    IPMIPage.ipmipage.Temp_System_hi_crit_Box.SaveIndex();
                }
                else if(IPMIVisible[(int)(IPMIVisibleItems.SystemTemp)] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("System Temp", "hiLimit", 0);
                }
            }
            // Peripheral Temp
            if (IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box != null)
            {
                // Peripheral: same steps, written under "Peripheral Temp".
                if (IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.IsChanged)
                {
                    if (IPMIPage.ipmipage.Temp_Peripheral_str != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedItem,
                            Path = new PropertyPath("TEMPERATURE_PERIPHERAL")
                        };
                        IPMIPage.ipmipage.Temp_Peripheral_str.SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    IPMIPage.ipmipage.SetIPMICFGLimit("Peripheral Temp", "hiLimit", IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedItem);
                    IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SaveIndex();
                }
                else if(IPMIVisible[(int)(IPMIVisibleItems.PeripheralTemp)] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("Peripheral Temp", "hiLimit", 0);
                }
            }
            // VRM CPU Temp
            if (IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box != null)
            {
                // VRM CPU: written under "VcpuVRM Temp", the same text as its label plus " Temp".
                if (IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.IsChanged)
                {
                    if (IPMIPage.ipmipage.Temp_VRMCpu_str != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedItem,
                            Path = new PropertyPath("TEMPERATURE_VRMCpu")
                        };
                        IPMIPage.ipmipage.Temp_VRMCpu_str.SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    IPMIPage.ipmipage.SetIPMICFGLimit("VcpuVRM Temp", "hiLimit", IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedItem);
                    IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SaveIndex();
                }
                else if(IPMIVisible[(int)(IPMIVisibleItems.VcpuVRMTemp)] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("VcpuVRM Temp", "hiLimit", 0);
                }
            }
            // VSA VRM Temp
            if (IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box != null)
            {
                // VSA VRM: written under "VSAVRM Temp".
                if (IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.IsChanged)
                {
                    if (IPMIPage.ipmipage.Temp_VSAVRM_str != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedItem,
                            Path = new PropertyPath("TEMPERATURE_VSAVRM")
                        };
                        IPMIPage.ipmipage.Temp_VSAVRM_str.SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    IPMIPage.ipmipage.SetIPMICFGLimit("VSAVRM Temp", "hiLimit", IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedItem);
                    IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SaveIndex();
                }
                else if(IPMIVisible[(int)(IPMIVisibleItems.VSAVRMTemp)] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("VSAVRM Temp", "hiLimit", 0);
                }
            }
            // CPU_FAN1
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[0] != null)
            {
                // Fans use ColorLoCritConverter and write "lowLimit" under the fan's label name,
                // such as "CPU_FAN1".
                if (IPMIPage.ipmipage.FANs_lo_crit_Box[0].IsChanged)
                {
                    if (IPMIPage.ipmipage.FANs_RPM[0] != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[0].SelectedItem,
                            Path = new PropertyPath("FANs[0]")
                        };
                        IPMIPage.ipmipage.FANs_RPM[0].SetBinding(TextBlock.ForegroundProperty, binding);
                    }


                    // Writes the fan's low limit, then records the selection.
                    IPMIPage.ipmipage.SetIPMICFGLimit("CPU_FAN1", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[0].SelectedItem);
                    IPMIPage.ipmipage.FANs_lo_crit_Box[0].SaveIndex();

                }
                else if(IPMIVisible[(int)(IPMIVisibleItems.CPU_FAN1)] == false)
                {
                    // Sends 0 for CPU_FAN1 when its box is unchanged and its flag is false. Fan
                    // flags go false whenever a fan reads 0, so this can run after a fan stops.
                    IPMIPage.ipmipage.SetIPMICFGLimit("CPU_FAN1", "lowLimit", 0);
                }
            }
            // CPU_FAN2
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[1] != null)
            {
                // CPU_FAN2, fan index 1, same steps as CPU_FAN1.
                if (IPMIPage.ipmipage.FANs_lo_crit_Box[1].IsChanged)
                {
                    if (IPMIPage.ipmipage.FANs_RPM[1] != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[1].SelectedItem,
                            Path = new PropertyPath("FANs[1]")
                        };
                        IPMIPage.ipmipage.FANs_RPM[1].SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    IPMIPage.ipmipage.SetIPMICFGLimit("CPU_FAN2", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[1].SelectedItem);
                    IPMIPage.ipmipage.FANs_lo_crit_Box[1].SaveIndex();
                }
                else if(IPMIVisible[(int)(IPMIVisibleItems.CPU_FAN2)] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("CPU_FAN2", "lowLimit", 0);
                }
            }
            // SYS_FAN1
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[2] != null)
            {
                // SYS_FAN1, fan index 2.
                if (IPMIPage.ipmipage.FANs_lo_crit_Box[2].IsChanged)
                {
                    if (IPMIPage.ipmipage.FANs_RPM[2] != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[2].SelectedItem,
                            Path = new PropertyPath("FANs[2]")
                        };
                        IPMIPage.ipmipage.FANs_RPM[2].SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN1", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[2].SelectedItem);
                    IPMIPage.ipmipage.FANs_lo_crit_Box[2].SaveIndex();
                }
                else if(IPMIVisible[(int)(IPMIVisibleItems.SYS_FAN1)] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN1", "lowLimit", 0);
                }
            }
            // SYS_FAN2
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[3] != null)
            {
                // SYS_FAN2, fan index 3.
                if (IPMIPage.ipmipage.FANs_lo_crit_Box[3].IsChanged)
                {
                    if (IPMIPage.ipmipage.FANs_RPM[3] != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[3].SelectedItem,
                            Path = new PropertyPath("FANs[3]")
                        };
                        IPMIPage.ipmipage.FANs_RPM[3].SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN2", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[3].SelectedItem);
                    IPMIPage.ipmipage.FANs_lo_crit_Box[3].SaveIndex();

                }
                else if(IPMIVisible[(int)IPMIVisibleItems.SYS_FAN2] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN2", "lowLimit", 0);
                }
            }
            // SYS_FAN3
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[4] != null)
            {
                // SYS_FAN3, fan index 4, the last of the five fan boxes.
                if (IPMIPage.ipmipage.FANs_lo_crit_Box[4].IsChanged)
                {
                    if (IPMIPage.ipmipage.FANs_RPM[4] != null)
                    {
                        Binding binding = new Binding()
                        {
                            Source = this.sio,
                            Converter = this.ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[4].SelectedItem,
                            Path = new PropertyPath("FANs[4]")
                        };
                        IPMIPage.ipmipage.FANs_RPM[4].SetBinding(TextBlock.ForegroundProperty, binding);
                    }

                    IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN3", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[4].SelectedItem);
                    IPMIPage.ipmipage.FANs_lo_crit_Box[4].SaveIndex();

                }
                else if (IPMIVisible[(int)(IPMIVisibleItems.SYS_FAN3)] == false)
                {
                    IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN3", "lowLimit", 0);
                }
            }
        }
    }
}
