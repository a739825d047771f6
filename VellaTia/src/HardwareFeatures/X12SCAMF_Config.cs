/*
 * Builds and maintains the IPMI sensor page and the voltage page for one board model, and loads,
 * checks and applies the temperature and fan warning limits shown there. DynamicLoadUI is the
 * polling entry. It reads readings from sio and the IPMI page, turns the nonzero ones into
 * visibility flags, and queues a rebuild on the page's dispatcher whenever the number of detected
 * items changes. LoadIPMIPage and LoadVoltagePage place text blocks and combo boxes through
 * helpers that share the layout fields locX, locY, count, forecolor and align, and the caller
 * resets these before each column. ThermalLoadSetting settles the limit values and UISetting
 * mirrors them into the boxes, while IPMIApply writes changed selections back and rebinds the
 * coloured readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using System.Management;
using System.IO;
using System.Windows.Media;
using System.Timers;
using System.Windows.Shapes;
using VellaTia.MiscLIB;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Board-specific overrides of HardwareFeatures. All UI work goes through the singletons
    /// IPMIPage.ipmipage, VoltagePage.voltagepage, MemoryPage.memorypage, CPUPage.cpupage and
    /// MainWindow.MainWin. The constructor dereferences MainWindow.MainWin and CPUPage.cpupage
    /// directly, so both must already be set when an instance is created.
    /// </summary>
    public class X12SCAMF_Config: HardwareFeatures
    {

        /// <summary>
        /// Hardware objects taken from the main window in the constructor. sio is the binding
        /// source for every reading on the IPMI page, and the source polled by both detection
        /// methods below.
        /// </summary>
        private VellaTia.CPU.CPU cpu;
        private VellaTia.PCH.PCH pch;
        private XTU xtu;
        private VellaTia.Chipset.Chipset chipset;
        private VellaTia.SIO.SIO sio;

        /// <summary>
        /// Initializes a new instance of the <see cref="X12SCAMF_Config"/> class.
        /// </summary>
        public X12SCAMF_Config()
        {
            // Reads the main window's fields, so the main window must have created its hardware
            // objects before this constructor runs; a null there is simply stored and only fails
            // when a later method uses it.
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            xtu = MainWindow.MainWin.xtu;
            chipset = MainWindow.MainWin.chipset;
            sio = MainWindow.MainWin.sio;

            // This board hides the luminous canvas and the turbo mode label and box on the CPU
            // page. Both Visibility and IsEnabled are set, so the controls neither show nor take
            // input. Hidden still keeps their layout space, unlike Collapsed.
            MainWindow.MainWin.LuminousCanvas.IsEnabled = false;
            MainWindow.MainWin.LuminousCanvas.Visibility = Visibility.Hidden;

            CPUPage.cpupage.TurboModeStr.Visibility = System.Windows.Visibility.Hidden;
            CPUPage.cpupage.TurboModeStr.IsEnabled = false;
            CPUPage.cpupage.TurboMode_Box.Visibility = System.Windows.Visibility.Hidden;
            CPUPage.cpupage.TurboMode_Box.IsEnabled = false;

            // Converters used by the bindings in LoadIPMIPage and IPMIApply. RPMConverter formats
            // fan text, ColorHiCritConverter colours temperatures and ColorLoCritConverter colours
            // fans; each colour converter receives the box's selected limit as ConverterParameter.
            this.RPMConverter = new RPMTemplate();
            this.ColorLoCritConverter = new ColorLoCritTemplate();
            this.ColorHiCritConverter = new ColorHiCritTemplate();
        }
        #region ----IPMI----
        /// <summary>
        /// Shared layout cursor for the Add helpers. An element goes to x = locX and y = locY +
        /// count * dY, and count advances one row per call, so with dY 25 the rows fall 25 pixels
        /// apart. LoadIPMIPage and LoadVoltagePage reset locX, locY and count before each column,
        /// so these starting values are overwritten before those methods place anything.
        /// </summary>
        private int locY = 37;
        private int dY = 25;
        private int count;
        private int locX;
        /// <summary>
        /// align and forecolor are set by the caller before a column and read when a text block is
        /// created: PreAddToIPMICanvas uses forecolor, AddTextBlockToVoltageCanvas uses both.
        /// Blocks that already exist keep the style they were created with.
        /// </summary>
        private TextAlignment align;
        private System.Windows.Media.Color forecolor = System.Windows.Media.Colors.White;
        /// <summary>
        /// Separate locks stop concurrent IPMIDynamicLoadUI calls, or concurrent
        /// VoltageDynamicLoadUI calls, from interleaving their updates of the visibility flags and
        /// counters. The two detections do not block each other.
        /// </summary>
        private object IPMImLock = new object();
        private object VoltagemLock = new object();
        /// <summary>
        /// Replaces whatever the ref argument held with a new text block and appends it to the DIMM
        /// canvas at (left, top). Unlike the other helpers it takes absolute coordinates and
        /// ignores the shared cursor. Calling it twice for the same field adds a second block
        /// rather than moving the first, and the old block stays on the canvas.
        /// </summary>
        private void AddTextBlockToDIMMCanvas(ref System.Windows.Controls.TextBlock txtblock, string name, int left, int top, int width, int px, string txt, System.Windows.Media.Color color, System.Windows.Media.Color bkcolor)
        {
            txtblock = new System.Windows.Controls.TextBlock();
            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new FontFamily("Calibri");
            txtblock.FontSize = px;
            txtblock.Name = name;
            txtblock.Text = txt;
            txtblock.Width = width;
            txtblock.Foreground = new SolidColorBrush(color);
            txtblock.Background = new SolidColorBrush(bkcolor);
            txtblock.TextAlignment = TextAlignment.Left;
            Canvas.SetLeft(txtblock, left);
            Canvas.SetTop(txtblock, top);

            MemoryPage.memorypage.DIMMCanvas.Children.Add(txtblock);
        }
        public object Owner { get; private set; }
        /// <summary>
        /// Places one IPMI row: the label at locX, the value text at locX + gap1 and the combo box
        /// at locX + gap2, all at y = locY + count * dY, then advances count. In the temperature
        /// column (PageFirstLeft, gaps 100 and 150) the third visible row lands at y = 33 + 2 * 25
        /// = 83. When IsAdded is true the elements are only moved, not added, so rows shift up or
        /// down as visibility changes.
        /// </summary>
        private void AddTextBlockToIPMICanvas(bool IsAdded, ref TextBlock txtblock1, int gap1, ref TextBlock txtblock2, ref MyComboBox box, int gap2)
        {
            Canvas.SetLeft(txtblock1, locX);
            Canvas.SetTop(txtblock1, locY + count * dY);
            // WPF throws when an element that already has a parent panel is added again. Additions
            // are therefore skipped when the caller found the label already on the canvas.
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(txtblock1);
            }
            // The value block is created here on first use and stored in the caller's field
            // through ref, so later calls reuse it along with the bindings attached to it.
            if (txtblock2 == null)
            {
                txtblock2 = new TextBlock();
                txtblock2.FontStyle = FontStyles.Normal;
                txtblock2.FontFamily = new FontFamily("Calibri");
                txtblock2.FontSize = 19;
                txtblock2.HorizontalAlignment = HorizontalAlignment.Left;
                txtblock2.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(122, 198, 223));
                txtblock2.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            }
            // The value and the box share the label's row; only their x offsets differ.
            Canvas.SetLeft(txtblock2, locX + gap1);
            Canvas.SetTop(txtblock2, locY + count * dY);
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(txtblock2);
            }
            Canvas.SetLeft(box, locX + gap2);
            Canvas.SetTop(box, locY + count * dY);
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(box);
            }
            // count advances even for rows that are only moved, so every visible row takes exactly
            // one slot whether or not it is new.
            count++;
        }
        /// <summary>
        /// Creates a row's label and its limit combo box without placing them. The box holds
        /// "Disable" at index 0, followed by lolimit, lolimit + step and so on up to hilimit
        /// inclusive. For lolimit 500, hilimit 800 and step 100 the items are Disable, 500, 600,
        /// 700, 800, so an index i of 1 or more stands for lolimit + (i − 1) * step. The count
        /// increment here does not affect placement, because LoadIPMIPage resets count before
        /// positioning.
        /// </summary>
        private void PreAddToIPMICanvas(ref System.Windows.Controls.TextBlock txtblock1, string txt1, ref MyComboBox box, string boxtag, int lolimit, int hilimit, int step)
        {
            txtblock1 = new TextBlock();
            txtblock1.FontStyle = FontStyles.Normal;
            txtblock1.FontFamily = new FontFamily("Calibri");
            txtblock1.FontSize = 19;
            txtblock1.Text = txt1;
            txtblock1.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock1.Foreground = new SolidColorBrush(forecolor);
            txtblock1.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

            box = new MyComboBox();
            // Temperature boxes are given an empty tag and therefore get none; fan boxes get the
            // tag "0".
            if (!string.IsNullOrEmpty(boxtag))
                box.Tag = boxtag;
            box.FontStyle = FontStyles.Normal;
            box.FontFamily = new FontFamily("Calibri");
            box.FontSize = 13;
            box.Foreground = new SolidColorBrush(System.Windows.Media.Colors.White);
            box.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
            box.Width = 70;
            box.Height = 24;
            box.MaxDropDownHeight = 95;
            // A virtualizing panel creates containers only for visible items, which keeps lists
            // such as one item per degree cheap to open.
            box.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            box.Items.Add("Disable");
            // If lolimit is above hilimit the loop adds nothing, and the box holds only "Disable".
            for (int i = lolimit; i <= hilimit; i += step)
                box.Items.Add(i.ToString());
            count++;
        }
        
        /// <summary>
        /// Builds or refreshes the IPMI canvas. The first call creates every label and combo box.
        /// Each call then walks the visibility flags in IPMIVisibleItems order, places visible rows
        /// column by column, and binds the rows that are new. The elements live on in the page's
        /// fields between calls, so combo box selections survive a rebuild.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            // Sized from the enum, so every IPMIVisibleItems value has a flag. All flags start
            // false, and nothing is placed until IPMIDynamicLoadUI raises some.
            if (IPMIVisible == null)
            {
                IPMIVisible = new bool[Enum.GetNames(typeof(IPMIVisibleItems)).Length];
            }
            
            // Crit_boxes doubles as the "controls already created" marker. It is assigned only
            // after all eleven boxes exist, so this block runs once per page instance.
            if (IPMIPage.ipmipage.Crit_boxes == null)
            {
                // First column: temperature rows start at the page's common left edge, 33 pixels
                // from the top.
                locX = MainWindow.PageFirstLeft;
                locY = 33;
                count = 0;
                forecolor = System.Windows.Media.Colors.White;

                // Temperature boxes list every whole degree from WarningTemperature to
                // WarningTemperatureMax, so index 1 is WarningTemperature. UISetting and
                // ThermalDefaultSetting rely on that when they turn a degree value into an index.
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_CPU_label, "CPU", ref IPMIPage.ipmipage.Temp_CPU_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_PCH_label, "PCH", ref IPMIPage.ipmipage.Temp_PCH_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_System_label, "System", ref IPMIPage.ipmipage.Temp_System_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_Peripheral_label, "Peripheral", ref IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_VRMCpu_label, "VCpuVRM", ref IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.Temp_VSAVRM_label, "VSAVRM", ref IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box, "", IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                
                // Second column: fan rows start at x = 290 with their own row counter, so the
                // first fan shares the top row with the first temperature.
                locX = 290;
                locY = 33;
                count = 0;
                // Fan boxes step by 100 RPM from WarningRPM to WarningRPMMax. Index k here ties
                // FANs_label, FANs_lo_crit_Box, FANs_RPM and sio's FANs to the same fan.
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[0], "CPU_FAN1", ref IPMIPage.ipmipage.FANs_lo_crit_Box[0], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
				PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[1], "CPU_FAN2", ref IPMIPage.ipmipage.FANs_lo_crit_Box[1], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
				PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[2], "SYS_FAN1", ref IPMIPage.ipmipage.FANs_lo_crit_Box[2], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
				PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[3], "SYS_FAN2", ref IPMIPage.ipmipage.FANs_lo_crit_Box[3], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
                PreAddToIPMICanvas(ref IPMIPage.ipmipage.FANs_label[4], "SYS_FAN3", ref IPMIPage.ipmipage.FANs_lo_crit_Box[4], "0", IPMIPage.ipmipage.WarningRPM, IPMIPage.ipmipage.WarningRPMMax, 100);
                // Lists the six temperature boxes and then the five fan boxes, in the same order
                // as IPMIVisibleItems. UISetting walks this array to call SaveIndex on each box.
                IPMIPage.ipmipage.Crit_boxes = new MyComboBox[] { IPMIPage.ipmipage.Temp_CPU_hi_crit_Box, IPMIPage.ipmipage.Temp_PCH_hi_crit_Box, IPMIPage.ipmipage.Temp_System_hi_crit_Box, IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box, IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box, IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box,
				IPMIPage.ipmipage.FANs_lo_crit_Box[0], IPMIPage.ipmipage.FANs_lo_crit_Box[1],IPMIPage.ipmipage.FANs_lo_crit_Box[2], IPMIPage.ipmipage.FANs_lo_crit_Box[3], IPMIPage.ipmipage.FANs_lo_crit_Box[4]
				};
            }

            // IsNewAdded records whether any element was added during this call, so the forced
            // layout pass at the end runs only then.
            bool IsAdded = false;
            bool IsNewAdded = false;
            // Resets the cursor for the placing pass. The creation pass above moved it, and a
            // leftover count would start the rows lower down.
            locX = MainWindow.PageFirstLeft;
            locY = 33;
            forecolor = System.Windows.Media.Colors.White;
            count = 0;
            if(IPMIVisible[(int)IPMIVisibleItems.CPUTemp])
            {
                // A row counts as already present when its label is a child of the canvas; the
                // label is always added together with its value and box.
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_CPU_label);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.Temp_CPU_label, 100, ref IPMIPage.ipmipage.Temp_CPU_str, ref IPMIPage.ipmipage.Temp_CPU_hi_crit_Box, 150);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    // Bindings are attached only when the row is new. A row already on the canvas
                    // keeps the bindings set earlier, or the ones replaced by IPMIApply.
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_CPU")
                    };
                    // The text follows sio's TEMPERATURE_CPU property, with "°C" appended by
                    // StringFormat. The path is a string, so a property name that no longer
                    // matches leaves the text empty rather than raising an exception.
                    IPMIPage.ipmipage.Temp_CPU_str.SetBinding(TextBlock.TextProperty, bind);
                    // ConverterParameter is a plain value, not a binding, so this captures the
                    // box's selection at this moment. A selection made later changes the colour
                    // only after IPMIApply builds a new binding with it.
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_CPU")
                    };
                    IPMIPage.ipmipage.Temp_CPU_str.SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            // The remaining temperature rows repeat the CPU pattern, each with its own sio
            // property and box. IPMIDynamicLoadUI sets temperature flags to true but never to
            // false, and unlike the fan rows these blocks have no removal branch.
            if (IPMIVisible[(int)IPMIVisibleItems.PCHTemp])
            {
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_PCH_label);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.Temp_PCH_label, 100, ref IPMIPage.ipmipage.Temp_PCH_str, ref IPMIPage.ipmipage.Temp_PCH_hi_crit_Box, 150);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_PCH")
                    };
                    IPMIPage.ipmipage.Temp_PCH_str.SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_PCH")
                    };
                    IPMIPage.ipmipage.Temp_PCH_str.SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            if (IPMIVisible[(int)IPMIVisibleItems.SystemTemp])
            {
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_System_label);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.Temp_System_label, 100, ref IPMIPage.ipmipage.Temp_System_str, ref IPMIPage.ipmipage.Temp_System_hi_crit_Box, 150);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_SYSTEM")
                    };
                    IPMIPage.ipmipage.Temp_System_str.SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_SYSTEM")
                    };
                    IPMIPage.ipmipage.Temp_System_str.SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            if (IPMIVisible[(int)IPMIVisibleItems.PeripheralTemp])
            {
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_Peripheral_label);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.Temp_Peripheral_label, 100, ref IPMIPage.ipmipage.Temp_Peripheral_str, ref IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box, 150);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_PERIPHERAL")
                    };
                    IPMIPage.ipmipage.Temp_Peripheral_str.SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_PERIPHERAL")
                    };
                    IPMIPage.ipmipage.Temp_Peripheral_str.SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            if (IPMIVisible[(int)IPMIVisibleItems.VcpuVRMTemp])
            {
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_VRMCpu_str);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.Temp_VRMCpu_label, 100, ref IPMIPage.ipmipage.Temp_VRMCpu_str, ref IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box, 150);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_VRMCpu")
                    };
                    IPMIPage.ipmipage.Temp_VRMCpu_str.SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_VRMCpu")
                    };
                    IPMIPage.ipmipage.Temp_VRMCpu_str.SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            if (IPMIVisible[(int)IPMIVisibleItems.VSAVRMTemp])
            {
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.Temp_VSAVRM_str);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.Temp_VSAVRM_label, 100, ref IPMIPage.ipmipage.Temp_VSAVRM_str, ref IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box, 150);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        StringFormat = "{0}°C",
                        Path = new PropertyPath("TEMPERATURE_VSAVRM")
                    };
                    IPMIPage.ipmipage.Temp_VSAVRM_str.SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorHiCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedItem,
                        Path = new PropertyPath("TEMPERATURE_VSAVRM")
                    };
                    IPMIPage.ipmipage.Temp_VSAVRM_str.SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }

            // Fan column: the cursor restarts at the top row with x = 290, which puts the label at
            // 290, the RPM text at 290 + 96 = 386 and the box at 290 + 185 = 475.
            locX = 290;
            locY = 33;
            forecolor = System.Windows.Media.Colors.White;
            count = 0;
            // Fan rows differ from temperature rows in three ways. The text goes through
            // RPMConverter instead of a format string, the colour uses the low-limit converter,
            // and a fan whose flag is false is taken off the canvas.
            if (IPMIVisible[(int)IPMIVisibleItems.CPU_FAN1])
            {
                 IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[0]);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.FANs_label[0], 96, ref IPMIPage.ipmipage.FANs_RPM[0], ref IPMIPage.ipmipage.FANs_lo_crit_Box[0], 185);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        Converter = this.RPMConverter,
                        Path = new PropertyPath("FANs[0]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[0].SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[0].SelectedItem,
                        Path = new PropertyPath("FANs[0]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[0].SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            else
            {   //Hide selective
                // Removes the label, the reading and the box together. The next time the fan is
                // visible its label is absent, so the row is re-added and bound again. Because
                // count advances only for visible rows, the fans below a removed one move up a
                // row.
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[0]);
                if (IsAdded)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[0]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[0]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[0]);
                }
            }
            if (IPMIVisible[(int)IPMIVisibleItems.CPU_FAN2])
            {
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[1]);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.FANs_label[1], 96, ref IPMIPage.ipmipage.FANs_RPM[1], ref IPMIPage.ipmipage.FANs_lo_crit_Box[1], 185);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        Converter = this.RPMConverter,
                        Path = new PropertyPath("FANs[1]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[1].SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[1].SelectedItem,
                        Path = new PropertyPath("FANs[1]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[1].SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            else
            {   //Hide selective
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[1]);
                if (IsAdded)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[1]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[1]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[1]);
                }
            }
            if (IPMIVisible[(int)IPMIVisibleItems.SYS_FAN1])
            {
                 IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[2]);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.FANs_label[2], 96, ref IPMIPage.ipmipage.FANs_RPM[2], ref IPMIPage.ipmipage.FANs_lo_crit_Box[2], 185);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        Converter = this.RPMConverter,
                        Path = new PropertyPath("FANs[2]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[2].SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[2].SelectedItem,
                        Path = new PropertyPath("FANs[2]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[2].SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            else
            {   //Hide selective
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[2]);
                if (IsAdded)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[2]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[2]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[2]);
                }
            }
            if (IPMIVisible[(int)IPMIVisibleItems.SYS_FAN2])
            {
                 IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[3]);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.FANs_label[3], 96, ref IPMIPage.ipmipage.FANs_RPM[3], ref IPMIPage.ipmipage.FANs_lo_crit_Box[3], 185);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        Converter = this.RPMConverter,
                        Path = new PropertyPath("FANs[3]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[3].SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[3].SelectedItem,
                        Path = new PropertyPath("FANs[3]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[3].SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            else
            {   //Hide selective
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[3]);
                if (IsAdded)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[3]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[3]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[3]);
                }
            }
            if (IPMIVisible[(int)IPMIVisibleItems.SYS_FAN3])
            {
                 IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[4]);
                AddTextBlockToIPMICanvas(IsAdded, ref IPMIPage.ipmipage.FANs_label[4], 96, ref IPMIPage.ipmipage.FANs_RPM[4], ref IPMIPage.ipmipage.FANs_lo_crit_Box[4], 185);
                if (!IsAdded)
                {
                    IsNewAdded = true;
                    Binding bind = new Binding()
                    {
                        Source = sio,
                        Converter = this.RPMConverter,
                        Path = new PropertyPath("FANs[4]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[4].SetBinding(TextBlock.TextProperty, bind);
                    Binding bind1 = new Binding()
                    {
                        Source = sio,
                        Converter = this.ColorLoCritConverter,
                        ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[4].SelectedItem,
                        Path = new PropertyPath("FANs[4]")
                    };
                    IPMIPage.ipmipage.FANs_RPM[4].SetBinding(TextBlock.ForegroundProperty, bind1);
                }
            }
            else
            {   //Hide selective
                IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FANs_label[4]);
                if (IsAdded)
                {
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_label[4]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_RPM[4]);
                    IPMIPage.ipmipage.IPMICanvas.Children.Remove(IPMIPage.ipmipage.FANs_lo_crit_Box[4]);
                }
            }

            // UpdateLayout runs measure and arrange at once, so newly added elements have their
            // sizes before this method returns instead of at the next layout pass.
            if (IsNewAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
            }
        }
        /// <summary>
        /// Settles every warning limit and then shows them in the boxes through UISetting. If the
        /// IPMI configuration exists, the values the page already holds are only checked. Otherwise
        /// each value is read from the "Config" section of cfgini, keyed by the row label's text,
        /// with -1 when the key is absent. A value is kept when it is 0 or inside its range, and
        /// anything else falls back to a default. Each read has its own try, so a failure leaves
        /// that limit unchanged and the rest still load.
        /// </summary>
        internal override void ThermalLoadSetting(string cfgini)
        {
            int num;
            if (IPMIPage.ipmipage.IPMICFGExist)
            {
                try
                {
                    num = IPMIPage.ipmipage.CPUWarningTemperature;
                    // Temperature rule: 0 is kept, and UISetting shows it as Disable. Negative
                    // values are rejected, and a positive value must satisfy WarningTemperature <
                    // num ≤ WarningTemperatureMax. With bounds 40 and 100, the values 0 and 85
                    // stay, while -1, 40 and 120 are replaced by the default.
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.CPUWarningTemperature = IPMIPage.ipmipage.CPUWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    num = IPMIPage.ipmipage.PCHWarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.PCHWarningTemperature = IPMIPage.ipmipage.PCHWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    num = IPMIPage.ipmipage.SystemWarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.SystemWarningTemperature = IPMIPage.ipmipage.SystemWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    num = IPMIPage.ipmipage.PeripheralWarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.PeripheralWarningTemperature = IPMIPage.ipmipage.PeripheralWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    num = IPMIPage.ipmipage.VRMCpuWarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.VRMCpuWarningTemperature = IPMIPage.ipmipage.VRMCpuWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    num = IPMIPage.ipmipage.VSAVRMWarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.VSAVRMWarningTemperature = IPMIPage.ipmipage.VSAVRMWarningTemperatureDef;
                    }
                }
                catch { }
                // The four DIMM limits share one default, DIMMWarningTemperatureDef, instead of
                // having one each.
                try
                {
                    num = IPMIPage.ipmipage.DIMMA1WarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.DIMMA1WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    num = IPMIPage.ipmipage.DIMMA2WarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.DIMMA2WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    num = IPMIPage.ipmipage.DIMMB1WarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.DIMMB1WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    num = IPMIPage.ipmipage.DIMMB2WarningTemperature;
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.DIMMB2WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                }
                catch { }
                try
                {
                    // Fan rule: 0 is kept. A negative value, or one outside WarningRPM ≤ num ≤
                    // WarningRPMMax, becomes WarningRPM itself rather than a separate default;
                    // note that the lower bound is inclusive here, unlike the temperature rule. An
                    // accepted value is rounded down to the box's 100 RPM step by integer
                    // division, so 1250 becomes 1200.
                    for (int i = 0; i < IPMIPage.ipmipage.FANsWarningRPM.Length; i++)
                    {
                        num = IPMIPage.ipmipage.FANsWarningRPM[i];
                        if (num < 0 || (num > 0 && (num < IPMIPage.ipmipage.WarningRPM || num > IPMIPage.ipmipage.WarningRPMMax)))
                        {
                            IPMIPage.ipmipage.FANsWarningRPM[i] = IPMIPage.ipmipage.WarningRPM;
                        }
                        else
                        {
                            IPMIPage.ipmipage.FANsWarningRPM[i] = num / 100 * 100;
                        }
                    }
                }
                catch { }
            }
            else
            {
                // No stored configuration: each INI key is the text of a row label. A null label
                // throws inside its try, so that limit keeps its current value, and changing a
                // label's text changes which key is read.
                try
                {
                    // The default "-1" is negative, so a missing key ends in
                    // CPUWarningTemperatureDef rather than in 0, which would mean Disable.
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_CPU_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.CPUWarningTemperature = IPMIPage.ipmipage.CPUWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.CPUWarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_PCH_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.PCHWarningTemperature = IPMIPage.ipmipage.PCHWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.PCHWarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_System_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.SystemWarningTemperature = IPMIPage.ipmipage.SystemWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.SystemWarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_Peripheral_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.PeripheralWarningTemperature = IPMIPage.ipmipage.PeripheralWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.PeripheralWarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_VRMCpu_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.VRMCpuWarningTemperature = IPMIPage.ipmipage.VRMCpuWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.VRMCpuWarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_VSAVRM_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.VSAVRMWarningTemperature = IPMIPage.ipmipage.VSAVRMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.VSAVRMWarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_DIMMA1_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.DIMMA1WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.DIMMA1WarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_DIMMA2_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.DIMMA2WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.DIMMA2WarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_DIMMB1_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.DIMMB1WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.DIMMB1WarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.Temp_DIMMB2_label.Text, cfgini, "-1");
                    if (num < 0 || (num > 0 && (num <= IPMIPage.ipmipage.WarningTemperature || num > IPMIPage.ipmipage.WarningTemperatureMax)))
                    {
                        IPMIPage.ipmipage.DIMMB2WarningTemperature = IPMIPage.ipmipage.DIMMWarningTemperatureDef;
                    }
                    else
                    {
                        IPMIPage.ipmipage.DIMMB2WarningTemperature = num;
                    }
                }
                catch { }
                try
                {
                    // Fan values from the INI file are range-checked and stored as read, without
                    // the rounding to 100 done in the branch above.
                    for (int i = 0; i < IPMIPage.ipmipage.FANsWarningRPM.Length; i++)
                    {
                        num = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.FANs_label[i].Text, cfgini, "-1");
                        if (num < 0 || (num > 0 && (num < IPMIPage.ipmipage.WarningRPM || num > IPMIPage.ipmipage.WarningRPMMax)))
                        {
                            IPMIPage.ipmipage.FANsWarningRPM[i] = IPMIPage.ipmipage.WarningRPM;
                        }
                        else
                        {
                            IPMIPage.ipmipage.FANsWarningRPM[i] = num;
                        }
                    }
                }
                catch { }
            }
            // Runs after either branch, so the boxes show the values just settled, defaults
            // included.
            UISetting();
        }
        /// <summary>
        /// Turns each stored limit into a combo box index. Index 0 is Disable. A temperature t maps
        /// to t − WarningTemperature + 1, so with WarningTemperature 40 a limit of 85 selects index
        /// 46, whose item is "85". A fan limit r maps to r / 100 − 5 + 1, so 1200 selects index 8.
        /// </summary>
        private void UISetting()
        {
            if (IPMIPage.ipmipage.CPUWarningTemperature == 0)
            {
                IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedIndex = 0;
            }
            else
            {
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
            // Fixed at five fans, the number of fan boxes created in LoadIPMIPage; a fan value of
            // 0 selects Disable.
            for (int i = 0; i < 5; i++)
            {
                if (IPMIPage.ipmipage.FANsWarningRPM[i] == 0)
                {
                    IPMIPage.ipmipage.FANs_lo_crit_Box[i].SelectedIndex = 0;
                }
                else
                {
                    IPMIPage.ipmipage.FANs_lo_crit_Box[i].SelectedIndex = IPMIPage.ipmipage.FANsWarningRPM[i] / 100 - 5 + 1;
                }
            }
            // SaveIndex is called once each selection reflects the loaded limit, the same step
            // IPMIApply takes after writing a changed box, which pairs with the IsChanged test
            // there. The null-conditional call skips empty slots in the array.
            foreach (MyComboBox comb in IPMIPage.ipmipage.Crit_boxes)
            {
                comb?.SaveIndex();
            }
        }
        /// <summary>
        /// Selects the default limit in each of the six temperature boxes, using the same index
        /// formula as UISetting; with WarningTemperature 40 a default of 90 selects index 51. Fan
        /// boxes and the stored limit values are left as they are, and SaveIndex is not called
        /// here.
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
        #endregion
        #region ----Voltage----
        /// <summary>
        /// Twelve voltage rows. The member order is the index into VoltageVisible, and
        /// VoltageDynamicLoadUI treats all twelve flags being set as finished.
        /// </summary>
        private enum VoltageVisibleItems { VCPU, VDIMM, VCC_SA, VCC_IO, VPCH, VPCH18, V12V, V5VCC, V33VCC, V33VSB, V5VSB, VCPUGT };

        /// <summary>
        /// Adds one voltage text block at the shared cursor and advances count. The block is
        /// created only while its field is null, so font, text, alignment and colour are fixed when
        /// it is first created; later calls only reposition it and add it again. The canvas must
        /// therefore be cleared first, as VoltageDynamicLoadUI does, because a block already in
        /// Children cannot be added twice.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            if (txtblock == null)
            {
                txtblock = new TextBlock();
                txtblock.FontStyle = FontStyles.Normal;
                // Consolas blocks get a fixed width of 100, so readings right-aligned in a
                // monospaced font line up in a column. Name blocks size to their text.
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
                txtblock.TextAlignment = align;
                txtblock.HorizontalAlignment = HorizontalAlignment.Left;
                txtblock.Foreground = new SolidColorBrush(forecolor);
                txtblock.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            }
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            count++;
        }
        /// <summary>
        /// Lays out four columns: core voltage names at PageFirstLeft with their readings at 100,
        /// then supply rail names at 310 with their readings at 370. A row appears only when its
        /// flag in VoltageVisible is true. count restarts at zero for each column, so a name and
        /// its reading share a row because both loops test the same flags in the same order. The
        /// reading blocks start with the text "0.000V" or "00.00V".
        /// </summary>
        internal override void LoadVoltagePage()
        {
            if (VoltageVisible == null)
            {
                VoltageVisible = new bool[Enum.GetNames(typeof(VoltageVisibleItems)).Length];
            }

            locX = MainWindow.PageFirstLeft;
            locY = 0;
            forecolor = System.Windows.Media.Colors.White;
            // Name columns are left-aligned in white; the reading columns switch to right
            // alignment in a light blue.
            align = TextAlignment.Left;
            count = 0;
            if (VoltageVisible[(int)VoltageVisibleItems.VCPU])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUStr, "VCPU", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VDIMM])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VDIMMStr, "VDIMM", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VCC_SA])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCSAStr, "VCC_SA", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VCC_IO])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCIOStr, "VCC_IO", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VPCH])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCHStr, "PCH 1.05V", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VPCH18])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCH18Str, "PCH 1.8V", "Calibri");
            }
            VoltagePage.voltagepage.VoltageCanvas.Height = (locX + count * dY);

            count = 0;
            locX = 100;
            forecolor = System.Windows.Media.Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            // locY goes from 0 to 1, so readings sit one pixel below their names. The increment
            // before the fourth column makes it 2 for the rail readings.
            locY++;
            if (VoltageVisible[(int)VoltageVisibleItems.VCPU])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VDIMM])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VCC_SA])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCSAStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VCC_IO])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCIOStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VPCH])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCHStr, "0.000V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VPCH18])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCH18Str, "0.000V", "Consolas");
            }


            // Third column: rail names at x = 310 start again from the top row. locY is still 1
            // from the previous column.
            count = 0;
            locX = 310;
            forecolor = System.Windows.Media.Colors.White;
            align = TextAlignment.Left;
            if (VoltageVisible[(int)VoltageVisibleItems.V12V])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V12Str, "12V", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.V5VCC])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V5VCCStr, "5VCC", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.V33VCC])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V33VCCStr, "3.3VCC", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.V33VSB])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VSBStr, "3.3VSB", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.V5VSB])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V5VSBStr, "5VSB", "Calibri");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VCPUGT])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUGTStr, "VCPUGT", "Calibri");
            }

            count = 0;
            locX = 370;
            forecolor = System.Windows.Media.Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            locY++;
            if (VoltageVisible[(int)VoltageVisibleItems.V12V])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.V5VCC])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.V33VCC])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.V33VSB])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVSBStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.V5VSB])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV5VSBStr, "00.00V", "Consolas");
            }
            if (VoltageVisible[(int)VoltageVisibleItems.VCPUGT])
            {
                AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUGTStr, "00.00V", "Consolas");
            }
        }
        /// <summary>
        /// Polling entry. Voltage detection runs on each call until all twelve voltages have been
        /// seen nonzero, after which only the IPMI detection repeats. Each part returns early when
        /// its count of detected items is unchanged, so frequent calls rebuild a page only when
        /// that count moves.
        /// </summary>
        internal override void DynamicLoadUI()
        {
            if (!IsVoltageDynamicLoadFinished)
            {
                VoltageDynamicLoadUI();
            }
            IPMIDynamicLoadUI();
        }

        /// <summary>
        /// Marks each sensor visible when its reading is nonzero, counts the visible ones, and asks
        /// the IPMI page to reload only when the count differs from IPMIUIcounter. Temperature
        /// flags are only raised. Fan flags follow the current reading, so a fan that now reads 0
        /// is removed on the next rebuild, provided the count changed.
        /// </summary>
        private void IPMIDynamicLoadUI()
        {
            lock (IPMImLock)
            {
                // This local count hides the layout field of the same name, so detection leaves
                // the row cursor used by the Add helpers untouched.
                int count = 0;
                if (sio.TEMPERATURE_CPU != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.CPUTemp] = true;
                    count++;
                }
                if (sio.TEMPERATURE_PCH != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.PCHTemp] = true;
                    count++;
                }
                if (sio.TEMPERATURE_SYSTEM != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.SystemTemp] = true;
                    count++;
                }
                if (sio.TEMPERATURE_PERIPHERAL != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.PeripheralTemp] = true;
                    count++;
                }
				// The VRM temperatures and the fan speeds tested here come from the IPMI page,
				// while the text shown for them is bound to sio.
				if (IPMIPage.ipmipage.Temp_VRMCpu != 0)
				{
					IPMIVisible[(int)IPMIVisibleItems.VcpuVRMTemp] = true;
					count++;
				}
				if (IPMIPage.ipmipage.Temp_VSAVRM != 0)
				{
					IPMIVisible[(int)IPMIVisibleItems.VSAVRMTemp] = true;
					count++;
				}
                if (IPMIPage.ipmipage.FANs[0] != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.CPU_FAN1] = true;
                    count++;
                }
                else
                {
                    IPMIVisible[(int)IPMIVisibleItems.CPU_FAN1] = false;
                }
                if (IPMIPage.ipmipage.FANs[1] != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.CPU_FAN2] = true;
                    count++;
                }
                else
                {
                    IPMIVisible[(int)IPMIVisibleItems.CPU_FAN2] = false;
                }
                if (IPMIPage.ipmipage.FANs[2] != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.SYS_FAN1] = true;
                    count++;
                }
                else
                {
                    IPMIVisible[(int)IPMIVisibleItems.SYS_FAN1] = false;
                }
                if (IPMIPage.ipmipage.FANs[3] != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.SYS_FAN2] = true;
                    count++;
                }
                else
                {
                    IPMIVisible[(int)IPMIVisibleItems.SYS_FAN2] = false;
                }
                if (IPMIPage.ipmipage.FANs[4] != 0)
                {
                    IPMIVisible[(int)IPMIVisibleItems.SYS_FAN3] = true;
                    count++;
                }
                else
                {
                    IPMIVisible[(int)IPMIVisibleItems.SYS_FAN3] = false;
                }
				// With no readings yet, IPMIUIcounter stays as it was, so the next call tries
				// again from the same state.
				if (count == 0) //Not ready, abort
                {
                    return;
                }
                // Only the total is compared. A change that keeps the total the same, such as one
                // fan stopping while another starts, does not trigger a reload.
                if (count == IPMIUIcounter)
                {
                    return;
                }
                IPMIUIcounter = count;
            // The reload is queued on the page's dispatcher because canvas elements may be touched
            // only on their owning thread. BeginInvoke returns at once, so the reload runs after
            // the lock is released. Send is the highest dispatcher priority, and the string
            // argument passed in is not used by the lambda.
            IPMIPage.ipmipage.Dispatcher.BeginInvoke(new Action<string>((_m) =>
                    {
                        IPMIPage.ipmipage.LoadIPMIPage();
                    }), DispatcherPriority.Send, "");
            }
        }
        /// <summary>
        /// Same scheme as the IPMI detection, applied to the twelve voltages read from sio. Flags
        /// are only raised, so the count can only grow between calls. A rebuild clears the canvas,
        /// lays it out again with LoadVoltagePage, then calls the voltage page's own UISetting.
        /// </summary>
        private void VoltageDynamicLoadUI()
        {
            lock (VoltagemLock)
            {
                int count = 0;
                //Voltage
                if (sio.VCPU != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.VCPU] = true;
                    count++;
                }
                if (sio.VDIMM != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.VDIMM] = true;
                    count++;
                }
                if (sio.VCCSA != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.VCC_SA] = true;
                    count++;
                }
                if (sio.VCCIO != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.VCC_IO] = true;
                    count++;
                }
                if (sio.VPCH != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.VPCH] = true;
                    count++;
                }
                if (sio.VPCH18 != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.VPCH18] = true;
                    count++;
                }
                if (sio.V12 != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.V12V] = true;
                    count++;
                }
                if (sio.V5VCC != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.V5VCC] = true;
                    count++;
                }
                if (sio.V33VCC != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.V33VCC] = true;
                    count++;
                }
                if (sio.VSB != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.V33VSB] = true;
                    count++;
                }
                if (sio.V5VSB != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.V5VSB] = true;
                    count++;
                }
                if (sio.VCPU_GT != 0)
                {
                    VoltageVisible[(int)VoltageVisibleItems.VCPUGT] = true;
                    count++;
                }
                if (count == 0) //Not ready, abort
                {
                    return;
                }
                // Set before the unchanged-count check, so the call that first sees all twelve
                // voltages still rebuilds the page when the count grew, for example from 11 to 12.
                if (count == VoltageVisible.Length)
                    IsVoltageDynamicLoadFinished = true;
                if (count == VoltageUIcounter)
                {
                    return;
                }
                VoltageUIcounter = count;
                // Queued without an explicit priority, unlike the IPMI reload, so it runs at the
                // dispatcher's default priority.
                VoltagePage.voltagepage.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Clearing is needed before the relayout because AddTextBlockToVoltageCanvas
                    // adds its reused blocks again, and an element may sit in only one Children
                    // collection at a time.
                    VoltagePage.voltagepage.VoltageCanvas.Children.Clear();
                    LoadVoltagePage();
                    VoltagePage.voltagepage.UISetting();
                }));
            }
        }
        #endregion
        #region ----Apply----
        /// <summary>
        /// Eleven IPMI rows in the order they are laid out. The value is the index into
        /// IPMIVisible, and the fan members CPU_FAN1 to SYS_FAN3 correspond to FANs indices 0 to 4.
        /// </summary>
        private enum IPMIVisibleItems { CPUTemp, PCHTemp, SystemTemp, PeripheralTemp, VcpuVRMTemp, VSAVRMTemp, CPU_FAN1, CPU_FAN2, SYS_FAN1, SYS_FAN2, SYS_FAN3 }
        
        /// <summary>
        /// Writes changed limits back through SetIPMICFGLimit, one sensor at a time, naming each by
        /// strings such as "CPU Temp" or "CPU_FAN1", with "hiLimit" for temperatures and "lowLimit"
        /// for fans. A changed box first gets a new foreground binding carrying its selection,
        /// because the old binding's parameter was fixed when it was made, and then SaveIndex. An
        /// unchanged box whose sensor is not visible has 0 written for it. Boxes that are still
        /// null are skipped.
        /// </summary>
        internal override void IPMIApply()
        {
            if (IPMIPage.ipmipage.Temp_CPU_hi_crit_Box != null)
            {
				if (IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.IsChanged)
				{
					// The value text block exists only once its row has been shown. Before that,
					// the limit is still written but there is nothing to recolour.
					if (IPMIPage.ipmipage.Temp_CPU_str != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorHiCritConverter,
							ConverterParameter = IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedItem,
							Path = new PropertyPath("TEMPERATURE_CPU")
						};
						IPMIPage.ipmipage.Temp_CPU_str.SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					// SelectedItem is passed as it is: the string "Disable" or a number string,
					// since those are the only items the box holds.
					IPMIPage.ipmipage.SetIPMICFGLimit("CPU Temp", "hiLimit", IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SelectedItem);
					// Called after the write, so a failing SetIPMICFGLimit leaves the box still
					// marked as changed.
					IPMIPage.ipmipage.Temp_CPU_hi_crit_Box.SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.CPUTemp])
					{
						// Written as the integer 0 rather than as one of the box's item strings.
						IPMIPage.ipmipage.SetIPMICFGLimit("CPU Temp", "hiLimit", 0);
					}
				}
            }
            if (IPMIPage.ipmipage.Temp_PCH_hi_crit_Box != null)
            {
				if (IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.IsChanged)
				{
					if (IPMIPage.ipmipage.Temp_PCH_str != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorHiCritConverter,
							ConverterParameter = IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedItem,
							Path = new PropertyPath("TEMPERATURE_PCH")
						};
						IPMIPage.ipmipage.Temp_PCH_str.SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("PCH Temp", "hiLimit", IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SelectedItem);
					IPMIPage.ipmipage.Temp_PCH_hi_crit_Box.SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.PCHTemp])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("PCH Temp", "hiLimit", 0);
					}
				}
            }
            if (IPMIPage.ipmipage.Temp_System_hi_crit_Box != null)
            {
				if (IPMIPage.ipmipage.Temp_System_hi_crit_Box.IsChanged)
				{
					if (IPMIPage.ipmipage.Temp_System_str != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorHiCritConverter,
							ConverterParameter = IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedItem,
							Path = new PropertyPath("TEMPERATURE_SYSTEM")
						};
						IPMIPage.ipmipage.Temp_System_str.SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("System Temp", "hiLimit", IPMIPage.ipmipage.Temp_System_hi_crit_Box.SelectedItem);
					IPMIPage.ipmipage.Temp_System_hi_crit_Box.SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.SystemTemp])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("System Temp", "hiLimit", 0);
					}
				}
            }
            if (IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box != null)
            {
				if (IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.IsChanged)
				{
					if (IPMIPage.ipmipage.Temp_Peripheral_str != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorHiCritConverter,
							ConverterParameter = IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedItem,
							Path = new PropertyPath("TEMPERATURE_PERIPHERAL")
						};
						IPMIPage.ipmipage.Temp_Peripheral_str.SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("Peripheral Temp", "hiLimit", IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SelectedItem);
					IPMIPage.ipmipage.Temp_Peripheral_hi_crit_Box.SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.PeripheralTemp])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("Peripheral Temp", "hiLimit", 0);
					}
				}
            }
            if (IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box != null)
            {
				if (IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.IsChanged)
				{
					if (IPMIPage.ipmipage.Temp_VRMCpu_str != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorHiCritConverter,
							ConverterParameter = IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedItem,
							Path = new PropertyPath("TEMPERATURE_VRMCpu")
						};
						IPMIPage.ipmipage.Temp_VRMCpu_str.SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("VcpuVRM Temp", "hiLimit", IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SelectedItem);
					IPMIPage.ipmipage.Temp_VRMCpu_hi_crit_Box.SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.VcpuVRMTemp])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("VcpuVRM Temp", "hiLimit", 0);
					}
				}
            }
			if (IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box != null)
			{
				if (IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.IsChanged)
				{
					if (IPMIPage.ipmipage.Temp_VSAVRM_str != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorHiCritConverter,
							ConverterParameter = IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedItem,
							Path = new PropertyPath("TEMPERATURE_VSAVRM")
						};
						IPMIPage.ipmipage.Temp_VSAVRM_str.SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("VSAVRM Temp", "hiLimit", IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SelectedItem);
					IPMIPage.ipmipage.Temp_VSAVRM_hi_crit_Box.SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.VSAVRMTemp])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("VSAVRM Temp", "hiLimit", 0);
					}
				}
			}
            //FAN_CPU1 RPM part
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[0] != null)
            {
				if (IPMIPage.ipmipage.FANs_lo_crit_Box[0].IsChanged)
				{
					if (IPMIPage.ipmipage.FANs_RPM[0] != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorLoCritConverter,
							ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[0].SelectedItem,
							Path = new PropertyPath("FANs[0]")
						};
						IPMIPage.ipmipage.FANs_RPM[0].SetBinding(TextBlock.ForegroundProperty, bind1);
					}
					IPMIPage.ipmipage.SetIPMICFGLimit("CPU_FAN1", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[0].SelectedItem);
					IPMIPage.ipmipage.FANs_lo_crit_Box[0].SaveIndex();
				}
				else
				{
					// A fan hidden because it reads 0 has its low limit written as 0 on every
					// apply where its box is unchanged.
					if (!IPMIVisible[(int)IPMIVisibleItems.CPU_FAN1])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("CPU_FAN1", "lowLimit", 0);
					}
				}
            }

            //FAN_CPU2 RPM part
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[1] != null)
            {
				if (IPMIPage.ipmipage.FANs_lo_crit_Box[1].IsChanged)
				{
					if (IPMIPage.ipmipage.FANs_RPM[1] != null)
					{

						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorLoCritConverter,
							ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[1].SelectedItem,
							Path = new PropertyPath("FANs[1]")
						};
						IPMIPage.ipmipage.FANs_RPM[1].SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("CPU_FAN2", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[1].SelectedItem);
					IPMIPage.ipmipage.FANs_lo_crit_Box[1].SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.CPU_FAN2])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("CPU_FAN2", "lowLimit", 0);
					}
				}
            }

            //FAN_SYS1 RPM part
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[2] != null)
            {
				if (IPMIPage.ipmipage.FANs_lo_crit_Box[2].IsChanged)
				{
					if (IPMIPage.ipmipage.FANs_RPM[2] != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorLoCritConverter,
							ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[2].SelectedItem,
							Path = new PropertyPath("FANs[2]")
						};
						IPMIPage.ipmipage.FANs_RPM[2].SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN1", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[2].SelectedItem);
					IPMIPage.ipmipage.FANs_lo_crit_Box[2].SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.SYS_FAN1])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN1", "lowLimit", 0);
					}
				}
            }
            //FAN_SYS2 RPM part
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[3] != null)
            {
				if (IPMIPage.ipmipage.FANs_lo_crit_Box[3].IsChanged)
				{
					if (IPMIPage.ipmipage.FANs_RPM[3] != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorLoCritConverter,
							ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[3].SelectedItem,
							Path = new PropertyPath("FANs[3]")
						};
						IPMIPage.ipmipage.FANs_RPM[3].SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN2", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[3].SelectedItem);
					IPMIPage.ipmipage.FANs_lo_crit_Box[3].SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.SYS_FAN2])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN2", "lowLimit", 0);
					}
				}
            }
            //FAN_SYS3 RPM part
            if (IPMIPage.ipmipage.FANs_lo_crit_Box[4] != null)
            {
				if (IPMIPage.ipmipage.FANs_lo_crit_Box[4].IsChanged)
				{
					if (IPMIPage.ipmipage.FANs_RPM[4] != null)
					{
						Binding bind1 = new Binding()
						{
							Source = sio,
							Converter = this.ColorLoCritConverter,
							ConverterParameter = IPMIPage.ipmipage.FANs_lo_crit_Box[4].SelectedItem,
							Path = new PropertyPath("FANs[4]")
						};
						IPMIPage.ipmipage.FANs_RPM[4].SetBinding(TextBlock.ForegroundProperty, bind1);
					}

					IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN3", "lowLimit", IPMIPage.ipmipage.FANs_lo_crit_Box[4].SelectedItem);
					IPMIPage.ipmipage.FANs_lo_crit_Box[4].SaveIndex();
				}
				else
				{
					if (!IPMIVisible[(int)IPMIVisibleItems.SYS_FAN3])
					{
						IPMIPage.ipmipage.SetIPMICFGLimit("SYS_FAN3", "lowLimit", 0);
					}
				}
            }
		}
        #endregion
    }
}
