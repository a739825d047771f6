/*
 * Builds the board-specific monitoring pages and applies CPU core-ratio changes. The sensor
 * records in Features.SDRIDstrings2 drive every page. Each walk over them stops at the first null
 * entry and numbers temperature and fan entries separately into the IPMIPage arrays, while the
 * overall position becomes the Sensors[n] binding path on the shared sensor object. LoadIPMIPage
 * fills those arrays in a first pass before it places and binds controls, and DynamicLoadUI queues
 * page rebuilds onto each page's dispatcher. CoreRatioApply sets MSR bits on each core by pinning
 * the thread, then pushes ratios through the CPU's OC mailbox and can save package state to the
 * theme INI.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Management;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Documents;
using System.IO.Compression;
using System.Security.Principal;
using System.Linq.Expressions;
using System.Reflection;
using System.Net.NetworkInformation;
using VellaTia.Chipset;
using VellaTia.Sensor;
using VellaTia.IPMI;
using VellaTia.PowerSwitcher;
using VellaTia.MiscLIB;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Overrides the HardwareFeatures hooks for this board. The controls it creates and places are
    /// held in the static page singletons IPMIPage.ipmipage, VoltagePage.voltagepage and
    /// MemoryPage.memorypage. An instance itself keeps only layout cursors, a row counter, two
    /// locks and references taken from MainWindow.MainWin.
    /// </summary>
    public class X14SRAF_Config : HardwareFeatures
    {
        /// <summary>
        /// Used only in the constructor, to switch the power plan.
        /// </summary>
        PowerManager PWRManager;
        VellaTia.CPU.CPU cpu;
        /// <summary>
        /// pch is cached here but not read anywhere else in this class.
        /// </summary>
        VellaTia.PCH.PCH pch;
        VellaTia.Chipset.Chipset chipset;
        /// <summary>
        /// Binding source for every Sensors[n] path built in this class.
        /// </summary>
        VellaTia.Sensor.Sensor sensor;
        /// <summary>
        /// Replaced with a new block by ShowIPMIPageHelpNote. AddIPMIPageHelpNote dereferences it,
        /// so it must not run before that method has run at least once.
        /// </summary>
        TextBlock IPMIPageHelpNoteStr = null;
		/// <summary>
		/// Number of voltage rows currently on the voltage canvas. LoadVoltagePage compares it with
		/// IPMI.VoltCount to decide whether to rebuild.
		/// </summary>
		int voltageitemcount = 0;

        /// <summary>
        /// Shared layout cursor for the row helpers. Row i is placed at top locY + i * dY, so with
        /// locY 33 row 2 lands at 83.
        /// </summary>
        int locX;
        int locY = 37;
        const int dY = 25;
        /// <summary>
        /// Foreground for labels made by the PreAdd helpers. LoadIPMIPage resets it to white before
        /// each column.
        /// </summary>
        Color forecolor = Colors.White;
        /// <summary>
        /// Serialises callers of IPMIDynamicLoadUI. The lock covers only the checks and the
        /// queueing, not the dispatcher work that runs later.
        /// </summary>
        private readonly Object IPMImLock = new Object();
		/// <summary>
		/// Serialises callers of VoltageDynamicLoadUI. As with IPMImLock, the queued action runs
		/// outside the lock.
		/// </summary>
		private readonly Object VoltagemLock = new Object();
		
        /// <summary>
        /// Captures the shared device objects, may switch the power plan, creates the value
        /// converters and reads the memory clock through WMI.
        /// </summary>
        public X14SRAF_Config()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;
            PWRManager = new PowerManager();
            VellaTia.PowerSwitcher.PowerPlan pp = PWRManager.GetCurrentPlan();
            // The plan switch happens only when overclocking is supported and the CPU is not
            // locked. The test is an exact comparison on the plan's name.
            if (Features.OCSupport && !cpu.CPUOC_LOCK)
            {
                if (pp.name != "High performance")
                {
                    PWRManager.SetActive(PWRManager.MaximumPerformance);
                }
            }

            // These converters are the text and colour converters used by the fan and temperature
            // bindings below.
            RPMConverter = new RPMTemplate();
            ColorLoCritConverter = new ColorLoCritTemplate();
            ColorHiCritConverter = new ColorHiCritTemplate();
            // Indexed by overall sensor position, not by the temperature or fan count, in
            // IPMIDynamicLoadUI.
            IPMISensorVisible = new bool[Features.MAX_SDR_COUNT];

            ManagementScope DDR = new ManagementScope();
            // Queries the default WMI scope, which returns one Win32_PhysicalMemory object per
            // memory module.
            ObjectQuery DDRtype = new ObjectQuery("SELECT * FROM Win32_PhysicalMemory");

            ManagementObjectSearcher DDR_Search = new ManagementObjectSearcher(DDR, DDRtype);
            ManagementObjectCollection DDR_Collecter = DDR_Search.Get();

            // Each module overwrites the same chipset field, so the value from the last module
            // enumerated is the one kept.
            foreach (ManagementObject service in DDR_Collecter)
            {
                try
                {
                    // Prefers ConfiguredClockSpeed and falls back to Speed when that reads 0. Any
                    // conversion exception leaves 0.
                    this.chipset.Win32_PhysicalMemory_Speed = Convert.ToUInt32(service["ConfiguredClockSpeed"]);
                    if (this.chipset.Win32_PhysicalMemory_Speed == 0)
                        this.chipset.Win32_PhysicalMemory_Speed = Convert.ToUInt32(service["Speed"]);
                }
                catch
                {
                    this.chipset.Win32_PhysicalMemory_Speed = 0;
                }
            }
            // Releases the WMI searcher and the result collection once the loop has finished.
            DDR_Search.Dispose();
            DDR_Collecter.Dispose();

        }

        /// <summary>
        /// Creates a new block through the ref argument, so the caller's field ends up holding it.
        /// The block is placed at absolute left/top on the DIMM canvas. Each call adds another
        /// block; one the ref held before stays on the canvas.
        /// </summary>
        void AddTextBlockToDIMMCanvas(ref TextBlock txtblock, string name, int left, int top, int width, int px, string txt, Color color, Color bkcolor)
        {
            txtblock = new TextBlock();
            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new FontFamily("Calibri");
            txtblock.FontSize = px;
            txtblock.Name = name;
            txtblock.Text = txt;
            txtblock.Width = width;
            txtblock.Foreground = new SolidColorBrush(color);
            txtblock.Background = new SolidColorBrush(bkcolor);

            txtblock.TextAlignment = System.Windows.TextAlignment.Left;
            Canvas.SetLeft(txtblock, left);
            Canvas.SetTop(txtblock, top);
            MemoryPage.memorypage.DIMMCanvas.Children.Add(txtblock);
        }

        public Object Owner { get; private set; }

        /// <summary>
        /// Places temperature row i: label at locX, value text at locX + gap1, threshold box at
        /// locX + gap2. With IsAdded true it only repositions controls that are already on the
        /// canvas. The label and box must already exist, since PreAddTempToIPMICanvas creates them.
        /// </summary>
        void AddIPMITempToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureLabel[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureLabel[i]);

            // The value text is created lazily and kept across reloads, so its bindings survive
            // later calls.
            if (IPMIPage.ipmipage.TemperatureStr[i] == null)
            {
                IPMIPage.ipmipage.TemperatureStr[i] = new TextBlock();
                IPMIPage.ipmipage.TemperatureStr[i].FontStyle = FontStyles.Normal;
                IPMIPage.ipmipage.TemperatureStr[i].FontFamily = new FontFamily("Consolas");
                IPMIPage.ipmipage.TemperatureStr[i].FontSize = 15;
                IPMIPage.ipmipage.TemperatureStr[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                IPMIPage.ipmipage.TemperatureStr[i].Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.TemperatureStr[i].Background = new SolidColorBrush(Colors.Transparent);
            }
            
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureStr[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureStr[i]);

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureBox[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureBox[i]);
        }

        /// <summary>
        /// Builds the label and threshold box for temperature slot idx but does not add them to the
        /// canvas. Item 0 is "Disable" and item k is lolimit + (k - 1) * step. For example, 60..100
        /// with step 1 gives 42 items, with "85" at index 26. step must be positive for the loop to
        /// end, and when lolimit &gt; hilimit only "Disable" is added.
        /// </summary>
        void PreAddTempToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock tbok = new TextBlock();
            tbok.FontStyle = FontStyles.Normal;
            tbok.FontFamily = new FontFamily("Calibri");
            tbok.FontSize = 15;
            tbok.Text = txt1;
            tbok.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            tbok.Foreground = new SolidColorBrush(forecolor);
            tbok.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox myComboBox = new MyComboBox();
            myComboBox.FontStyle = FontStyles.Normal;
            myComboBox.FontFamily = new FontFamily("Calibri");
            myComboBox.FontSize = 12;
            myComboBox.Foreground = new SolidColorBrush(Colors.White);
            myComboBox.Background = new SolidColorBrush(Colors.Black);
            myComboBox.Width = 70;
            myComboBox.Height = 24;
            myComboBox.MaxDropDownHeight = 95;

            // A virtualizing panel creates containers only for the visible items, which keeps long
            // threshold lists cheap.
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
            myComboBox.ItemsPanel = new ItemsPanelTemplate(factory);

            myComboBox.Items.Add("Disable");
            for (int j = lolimit; j <= hilimit; j += step)
            {
                myComboBox.Items.Add(j.ToString());
            }

            // The slots stay filled, and LoadIPMIPage's first pass skips any slot that is not
            // null.
            IPMIPage.ipmipage.TemperatureLabel[idx] = tbok;
            IPMIPage.ipmipage.TemperatureBox[idx] = myComboBox;
        }

        /// <summary>
        /// Fan counterpart of AddIPMITempToIPMICanvas, with the same lazy creation of the value
        /// text and the same reposition-only behaviour when IsAdded is true.
        /// </summary>
        void AddIPMIFanToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.FanLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.FanLabel[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanLabel[i]);

            if (IPMIPage.ipmipage.FanStr[i] == null)
            {
                IPMIPage.ipmipage.FanStr[i] = new TextBlock();
                IPMIPage.ipmipage.FanStr[i].FontStyle = FontStyles.Normal;
                IPMIPage.ipmipage.FanStr[i].FontFamily = new FontFamily("Consolas");
                IPMIPage.ipmipage.FanStr[i].FontSize = 15;
                IPMIPage.ipmipage.FanStr[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                IPMIPage.ipmipage.FanStr[i].Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.FanStr[i].Background = new SolidColorBrush(Colors.Transparent);
            }

            Canvas.SetLeft(IPMIPage.ipmipage.FanStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.FanStr[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanStr[i]);

            Canvas.SetLeft(IPMIPage.ipmipage.FanBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.FanBox[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanBox[i]);
        }

        /// <summary>
        /// Fan counterpart of PreAddTempToIPMICanvas. LoadIPMIPage passes step 100, so item k reads
        /// WarningRPMMin + (k - 1) * 100; with a minimum of 300, item 10 is "1200".
        /// </summary>
        void PreAddFanToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock tbok = new TextBlock();
            tbok.FontStyle = FontStyles.Normal;
            tbok.FontFamily = new FontFamily("Calibri");
            tbok.FontSize = 15;
            tbok.Text = txt1;
            tbok.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            tbok.Foreground = new SolidColorBrush(forecolor);
            tbok.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox myComboBox = new MyComboBox();
            myComboBox.FontStyle = FontStyles.Normal;
            myComboBox.FontFamily = new FontFamily("Calibri");
            myComboBox.FontSize = 12;
            myComboBox.Foreground = new SolidColorBrush(Colors.White);
            myComboBox.Background = new SolidColorBrush(Colors.Black);
            myComboBox.Width = 70;
            myComboBox.Height = 24;
            myComboBox.MaxDropDownHeight = 95;

            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
            myComboBox.ItemsPanel = new ItemsPanelTemplate(factory);

            myComboBox.Items.Add("Disable");
            for (int j = lolimit; j <= hilimit; j += step)
            {
                myComboBox.Items.Add(j.ToString());
            }

            IPMIPage.ipmipage.FanLabel[idx] = tbok;
            IPMIPage.ipmipage.FanBox[idx] = myComboBox;
        }

        /// <summary>
        /// The sender must be a TextBlock with a non-null Tag. Tags "1" to "4" select PCIeM2M1 to
        /// PCIeM2M4 when that string is non-empty. Otherwise the tooltip keeps its previous text,
        /// but it is shown either way.
        /// </summary>
        void PCIeM2tag_MouseEnter(object sender, MouseEventArgs e)
        {
            string tag = (sender as TextBlock).Tag.ToString();

            if (tag == "1" && !String.IsNullOrEmpty(PCIeM2M1))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M1;
            else if (tag == "2" && !String.IsNullOrEmpty(PCIeM2M2))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M2;
            else if (tag == "3" && !String.IsNullOrEmpty(PCIeM2M3))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M3;
            else if (tag == "4" && !String.IsNullOrEmpty(PCIeM2M4))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M4;

            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Visible;
        }

        void PCIeM2tag_MouseLeave(object sender, MouseEventArgs e)
        {
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Appends two spaces plus the text, then a line break, so an empty key yields a blank
        /// line. With findresource the key is looked up in application resources; WPF's
        /// FindResource throws when the key is missing.
        /// </summary>
        internal void AddIPMIPageHelpNote(string key, bool findresource = false)
        {
            if (!String.IsNullOrEmpty(key))
            {
                if (findresource)
                    IPMIPageHelpNoteStr.Inlines.Add("  " + Application.Current.FindResource(key).ToString());
                else
                    IPMIPageHelpNoteStr.Inlines.Add("  " + key);
            }
            IPMIPageHelpNoteStr.Inlines.Add(new LineBreak());
        }

        /// <summary>
        /// Replaces the help viewer's content with a fresh block, then appends the BMC heading
        /// resource, a blank line, the IPv4 and MAC addresses and the firmware version.
        /// </summary>
        internal override void ShowIPMIPageHelpNote()
        {
            IPMIPageHelpNoteStr = new TextBlock();
            IPMIPageHelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
            IPMIPageHelpNoteStr.TextWrapping = TextWrapping.Wrap;
            IPMIPageHelpNoteStr.FontSize = 13;
            IPMIPageHelpNoteStr.FontFamily = new FontFamily("Calibri");
            IPMIPageHelpNoteStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            IPMIPageHelpNoteStr.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            MainWindow.MainWin.HelpScrollViewer.Content = IPMIPageHelpNoteStr;


            AddIPMIPageHelpNote("IPMI_BMCinfo", true);
            AddIPMIPageHelpNote("", false);
            AddIPMIPageHelpNote(String.Format("IPv4 Address: {0}", MainWindow.MainWin.iProtocol.IPv4Address), false);
            AddIPMIPageHelpNote(String.Format("MAC Address: {0}", MainWindow.MainWin.iProtocol.MACAddress), false);
            // The three version bytes are printed as two-digit hex, so 1, 10 and 3 read
            // "01.0A.03".
            AddIPMIPageHelpNote(String.Format("Version: {0:X2}.{1:X2}.{2:X2}", MainWindow.MainWin.iProtocol.BMC_Ver_Maj, MainWindow.MainWin.iProtocol.BMC_Ver_Min, MainWindow.MainWin.iProtocol.BMC_Ver_Min2), false);
        }

        /// <summary>
        /// Runs in three passes: create any missing row controls, then lay out and bind the
        /// temperature column, then the fan column. Threshold restore and binding happen only for
        /// rows not yet on the canvas, so a repeat call just repositions controls.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            int ab = 0, baX = 0;
            bool IsAdded;
            bool IsAddedOnce = false;
            int lowlimit;

            // ab and baX count temperatures and fans separately. They index IPMIPage's arrays, not
            // SDRIDstrings2.
            foreach (var superiodata in Features.SDRIDstrings2)
            {
                if (superiodata == null)
                    break;

                if (superiodata.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[ab] == null)
                    {
                        // Temperature lists run from WarningTemperature to WarningTemperatureMax
                        // in steps of 1.
                        PreAddTempToIPMICanvas(ab, superiodata.id, IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                    }
                    ab++;
                }

                if (superiodata.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[baX] == null)
                    {
                        // Fan lists run from WarningRPMMin to WarningRPMMax in steps of 100.
                        PreAddFanToIPMICanvas(baX, superiodata.id, IPMIPage.ipmipage.WarningRPMMin, IPMIPage.ipmipage.WarningRPMMax, 100);
                    }
                    baX++;
                }
            }

            IsAdded = false;
            // Temperature column: the left edge comes from the window, rows start at 33, and the
            // high-critical header sits at x 227.
            locX = MainWindow.PageFirstLeft;
            locY = 33;
            forecolor = Colors.White;

            // j counts every sensor, so the binding path points at the right entry in
            // sensor.Sensors, while ab counts only temperatures.
            int j = 0;
            ab = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.HiCriticalTag, 227);
            foreach (var superiodata in Features.SDRIDstrings2)
            {
                if (superiodata == null)
                    break;

                string datimp = string.Format("Sensors[{0}]", j);
                if (superiodata.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[ab] != null)
                    {
                        // A label already on the canvas means this row was set up before, so only
                        // its position is refreshed.
                        IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.TemperatureLabel[ab]);
                        AddIPMITempToIPMICanvas(IsAdded, ab, 145, 195);
                        if (!IsAdded)
                        {
                            // The threshold source depends on ReadIPMICFG2. When it returns true,
                            // the record's current warning value is validated. When it returns
                            // false, the INI entry keyed by the label text (the sensor id) is
                            // read, with -1 when absent.
                            IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                            if (IPMIPage.ipmipage.IPMICFGExist)
                            {
                                try
                                {
                                    lowlimit = (int)superiodata.warning;
                                    // A value is rejected when it is negative, or positive but
                                    // outside WarningTemperature..WarningTemperatureMax; a
                                    // rejected value is replaced with the sensor's highlimit. Zero
                                    // passes and later maps to "Disable".
                                    if ((lowlimit < 0) || (lowlimit > 0 && lowlimit < IPMIPage.ipmipage.WarningTemperature || lowlimit > IPMIPage.ipmipage.WarningTemperatureMax))
                                    {
                                        superiodata.warning = (int)superiodata.highlimit;
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                try
                                {
                                    lowlimit = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.TemperatureLabel[ab].Text, IPMIPage.ipmipage.cfgini, "-1");
                                    if ((lowlimit < 0) || (lowlimit > 0 && lowlimit < IPMIPage.ipmipage.WarningTemperature || lowlimit > IPMIPage.ipmipage.WarningTemperatureMax))
                                    {
                                        superiodata.warning = (int)superiodata.highlimit;
                                    }
                                    else
                                        superiodata.warning = lowlimit;
                                }
                                catch { }
                            }

                            // A warning of 0 or -1 selects "Disable"; any other value maps to its
                            // list position. Example: WarningTemperature 60 and warning 85 give 85
                            // - 60 + 1 = 26, the item "85".
                            if (superiodata.warning == 0 || superiodata.warning == -1)
                                IPMIPage.ipmipage.TemperatureBox[ab].SelectedIndex = 0;
                            else
                                IPMIPage.ipmipage.TemperatureBox[ab].SelectedIndex = (int)superiodata.warning - IPMIPage.ipmipage.WarningTemperature + 1;

                            // Records the current selection as saved. IPMIApply acts only on boxes
                            // whose IsChanged is set, and saves again afterwards.
                            if (IPMIPage.ipmipage.TemperatureBox[ab] != null)
                                IPMIPage.ipmipage.TemperatureBox[ab].SaveIndex();
                            IsAddedOnce = true;
                            Binding binding = new Binding
                            {
                                Source = sensor,
                                Converter = MainWindow.MainWin.ipmiconverter,
                                Path = new PropertyPath(datimp)
                            };
                            IPMIPage.ipmipage.TemperatureStr[ab].SetBinding(TextBlock.TextProperty, binding);

                            // ConverterParameter is fixed when the binding is made, so the colour
                            // follows the threshold chosen at this moment. IPMIApply rebuilds this
                            // binding after a change.
                            Binding binding2 = new Binding
                            {
                                Source = sensor,
                                Converter = ColorHiCritConverter,
                                ConverterParameter = IPMIPage.ipmipage.TemperatureBox[ab].SelectedItem,
                                Path = new PropertyPath(datimp)
                            };
                            IPMIPage.ipmipage.TemperatureStr[ab].SetBinding(TextBlock.ForegroundProperty, binding2);
                        }
                        ab++;
                    }
                }
                j++;
            }

            // Fan column: fixed left edge 325, with the low-critical header at x 500.
            locX = 325;
            locY = 33;
            forecolor = Colors.White;
            j = 0; baX = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.LoCriticalTag, 500);
            foreach (var superiodata in Features.SDRIDstrings2)
            {
                if (superiodata == null)
                    break;

                string datimp = string.Format("Sensors[{0}]", j);
                if (superiodata.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[baX] != null)
                    {
                        IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FanLabel[baX]);
                        AddIPMIFanToIPMICanvas(IsAdded, baX, 85, 165);
                        if (!IsAdded)
                        {
                            IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                            if (IPMIPage.ipmipage.IPMICFGExist)
                            {
                                try
                                {
                                    lowlimit = (int)superiodata.warning;
                                    // In the configured case, an out-of-range value falls back to
                                    // WarningRPM. A valid one is rounded down to a multiple of
                                    // 100, so 1250 becomes 1200.
                                    if (lowlimit < 0 || (lowlimit > 0 && lowlimit < IPMIPage.ipmipage.WarningRPM || lowlimit > IPMIPage.ipmipage.WarningRPMMax))
                                    {
                                        superiodata.warning = IPMIPage.ipmipage.WarningRPM;
                                    }
                                    else
                                        superiodata.warning = (lowlimit/100)*100;
                                }
                                catch { }
                            }
                            else
                            {
                                try
                                {
                                    // Fans read the INI by sensor id, and an out-of-range value
                                    // there falls back to the sensor's lowlimit.
                                    lowlimit = INIFile.ReadIntWithDefault("Config", superiodata.id, IPMIPage.ipmipage.cfgini, "-1");
                                    if ((lowlimit < 0) || (lowlimit > 0 && lowlimit < IPMIPage.ipmipage.WarningRPMMin || lowlimit > IPMIPage.ipmipage.WarningRPMMax))
                                    {
                                        superiodata.warning = (int)superiodata.lowlimit;
                                    }
                                    else
                                        superiodata.warning = lowlimit;
                                }
                                catch { }
                            }

                            // Zero or negative selects "Disable". Otherwise the value is raised to
                            // at least WarningRPMMin and mapped as (warning - min) / 100 + 1.
                            // Example: min 300 and warning 1200 give 10, the item "1200". The
                            // integer division maps 1250 to the same item.
                            if ((int)superiodata.warning <= 0)
                                IPMIPage.ipmipage.FanBox[baX].SelectedIndex = 0;
                            else
                            {
                                if ((int)superiodata.warning < IPMIPage.ipmipage.WarningRPMMin)
                                    superiodata.warning = IPMIPage.ipmipage.WarningRPMMin;
                                IPMIPage.ipmipage.FanBox[baX].SelectedIndex = ((int)superiodata.warning - IPMIPage.ipmipage.WarningRPMMin) / 100 + 1;
                            }

                            if (IPMIPage.ipmipage.FanBox[baX] != null)
                                IPMIPage.ipmipage.FanBox[baX].SaveIndex();
                            IsAddedOnce = true;

                            Binding binding = new Binding
                            {
                                Source = sensor,
                                Converter = RPMConverter,
                                Path = new PropertyPath(datimp)
                            };
                            IPMIPage.ipmipage.FanStr[baX].SetBinding(TextBlock.TextProperty, binding);

                            Binding binding2 = new Binding
                            {
                                Source = sensor,
                                Converter = ColorLoCritConverter,
                                ConverterParameter = IPMIPage.ipmipage.FanBox[baX].SelectedItem,
                                Path = new PropertyPath(datimp)
                            };
                            IPMIPage.ipmipage.FanStr[baX].SetBinding(TextBlock.ForegroundProperty, binding2);
                        }
                        baX++;
                    }
                }
                j++;
            }

            // Forces one layout pass only when at least one row was newly set up.
            if (IsAddedOnce)
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
        }

        /// <summary>
        /// Resets each existing threshold box to the sensor's default without saving, applying or
        /// rebinding. Any exception while choosing an index falls back to "Disable".
        /// </summary>
        internal override void ThermalDefaultSetting()
        {
            int numT = 0, numF = 0;
            foreach (var data in Features.SDRIDstrings2)
            {
                if (data == null)
                    break;

                if (data.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[numT] != null)
                    {
                        try
                        {
                            // A status of 0 selects "Disable". Otherwise highlimit is mapped with
                            // the same offset as LoadIPMIPage, so 90 with WarningTemperature 60
                            // gives 31.
                            if (data.status == 0)
                                IPMIPage.ipmipage.TemperatureBox[numT].SelectedIndex = 0;
                            else
                                IPMIPage.ipmipage.TemperatureBox[numT].SelectedIndex = (int)data.highlimit - IPMIPage.ipmipage.WarningTemperature + 1;
                        }
                        catch
                        {
                            IPMIPage.ipmipage.TemperatureBox[numT].SelectedIndex = 0;
                        }
                        numT++;
                    }
                }

                if (data.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[numF] != null)
                    {
                        try
                        {
                            if ((int)data.lowlimit < 0)
                                IPMIPage.ipmipage.FanBox[numF].SelectedIndex = 0;
                            else
                            {
                                // The clamp writes back into the record's lowlimit. The index is
                                // lowlimit / 100 - 4, so 1200 gives 12 - 5 + 1 = 8.
                                if ((int)data.lowlimit < IPMIPage.ipmipage.WarningRPM)
                                    data.lowlimit = IPMIPage.ipmipage.WarningRPM;
                                IPMIPage.ipmipage.FanBox[numF].SelectedIndex = (int)data.lowlimit / 100 - 5 + 1;
                            }
                        }
                        catch
                        {
                            IPMIPage.ipmipage.FanBox[numF].SelectedIndex = 0;
                        }
                        numF++;
                    }
                }
            }
        }
		
		/// <summary>
		/// i is the sensor's position in SDRIDstrings2 and so in sensor.Sensors; index is the
		/// voltage row. The text and the colour both go through MainWindow's voltage converters.
		/// </summary>
		void VoltageSetBinding(int i, int index)
		{
			string datimp = string.Format("Sensors[{0}]", i);
			Binding binding = new Binding
			{
			    Source = sensor,
			    Converter = MainWindow.MainWin.voltageconverter,
			    Path = new PropertyPath(datimp)
			};
			IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.TextProperty, binding);

			Binding binding4 = new Binding
			{
			    Source = sensor,
			    Converter = MainWindow.MainWin.voltagecolorconverter,
			    Path = new PropertyPath(datimp)
			};
			IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.ForegroundProperty, binding4);
		}
		
		/// <summary>
		/// Creates the label and value block for a voltage row only once, caching them in
		/// IPMIPage's voltage arrays, then places them. It adds them to the canvas on every call,
		/// so the caller must clear the canvas first.
		/// </summary>
		void AddTextBlockToVoltageCanvas(int i, int index, string str, int x1, int x2, int x3, int x4)
		{
			int j;

            if (IPMIPage.ipmipage.VoltageLabel[index] == null)
            {
                TextBlock tb = new TextBlock();
                tb.FontStyle = FontStyles.Normal;
                tb.FontSize = 15;
                tb.FontFamily = new FontFamily("Calibri");
                tb.Text = Features.SDRIDstrings2[i].id;
                tb.TextAlignment = System.Windows.TextAlignment.Left;
                tb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                tb.Foreground = new SolidColorBrush(Colors.White);
                tb.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageLabel[index] = tb;

                tb = new TextBlock();
                tb.FontStyle = FontStyles.Normal;
                tb.FontSize = 15;
                tb.Width = 100;
                tb.FontFamily = new FontFamily("Consolas");
                // The placeholder text shows until the binding supplies a value.
                tb.Text = str;
                tb.TextAlignment = System.Windows.TextAlignment.Right;
                tb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                tb.Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                tb.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageStr[index] = tb;
                VoltageSetBinding(i, index);
            }

			// Rows are split into two columns, with the first half-rounded-up going on the left.
			// Example: VoltCount 7 gives 4 left rows, and index 5 goes to the right column (x3/x4)
			// at row 1.
			j = (VellaTia.IPMI.IPMI.VoltCount + 1) / 2;
			if (index >= j)
			{
				x1 = x3;
				x2 = x4;
				j = index - j;
			}
			else
				j = index;

			// This also overwrites the shared locY cursor, which LoadIPMIPage resets before its
			// own use.
			locY = 5;
			Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[index], x1);
			Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[index], locY + j * dY);
			VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[index]);

			Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[index], x2);
			Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[index], locY + j * dY);
			VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[index]);
		}
		
		/// <summary>
		/// Hides the voltage page's load, save, apply and default buttons.
		/// </summary>
		internal override void LoadVoltagePageOnce()
        {
            Button op = VoltagePage.voltagepage.VoltageLoadButton;
            Button op2 = VoltagePage.voltagepage.VoltageSaveButton;
            Button op3 = VoltagePage.voltagepage.VoltageApplyButton;
            Button op4 = VoltagePage.voltagepage.VoltageDefaultButton;

            op4.Visibility = op3.Visibility = op2.Visibility = op.Visibility = Visibility.Hidden;
        }

        internal override void LoadVoltagePage()
        {
            // The format pads to six characters with two decimals, so 1.05 shows as "  1.05V".
            MainWindow.MainWin.voltageconverter.VoltageFormat = "{0,6:0.00}V";
			
			// The canvas is rebuilt only when the BMC's voltage count differs from the number of
			// rows last placed. The rows are cleared first, then the voltage sensors are re-added
			// in SDR order.
			if (VellaTia.IPMI.IPMI.VoltCount != voltageitemcount)
			{
				VoltagePage.voltagepage.VoltageCanvas.Children.Clear();
				voltageitemcount = 0;

				for (int i = 0; i < Features.MAX_SDR_COUNT; i++)
				{
					if (Features.SDRIDstrings2[i] == null)
						break;

					if (Features.SDRIDstrings2[i].sensortype == Features.SDRSensorType.Voltage)
					{
						AddTextBlockToVoltageCanvas(i, voltageitemcount, "0.00V", MainWindow.PageFirstLeft, 131, 326, 430);
						voltageitemcount++;
					}
				}
				// The height covers the taller column, so 7 rows give 4 * 25 = 100.
				VoltagePage.voltagepage.VoltageCanvas.Height = (((voltageitemcount + 1) / 2) * dY);
			}
        }
		
        /// <summary>
        /// Voltage first, then IPMI; both only queue work onto their pages' dispatchers.
        /// </summary>
        internal override void DynamicLoadUI()
        {
            VoltageDynamicLoadUI();
            IPMIDynamicLoadUI();
        }

        /// <summary>
        /// Marks sensors as visible and then, when the temperature and fan count has changed,
        /// queues a rebuild of the IPMI page on its dispatcher.
        /// </summary>
        void IPMIDynamicLoadUI()
        {
            lock (IPMImLock)
            {
                int y = 0;
                foreach (var superiodata in Features.SDRIDstrings2)
                {
                    if (superiodata == null)
                        break;

                    try
                    {
                        double dtemp;
                        double.TryParse(sensor.Sensors[y].ToString(), out dtemp);
                        // Visibility is only ever set to true here. A reading that does not parse
                        // stays 0 and leaves the flag unchanged.
                        if (dtemp > 0)
                            IPMISensorVisible[y] = true;
                    }
                    catch
                    {
                    }
                    y++;
                }

                // With no temperature or fan sensors there is nothing to lay out.
                if ((VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount) == 0)
                    return;
				
				if ((VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount) == IPMIUIcounter)
					return;
				
				IPMIUIcounter = VellaTia.IPMI.IPMI.TempCount;
                Action<string> act = (_m) =>
                {
					// Up to 10 temperature rows fit in 285; each extra row adds 25, so 13 rows
					// give 285 + 75 = 360.
					if (VellaTia.IPMI.IPMI.TempCount <= 10)
                        IPMIPage.ipmipage.IPMICanvas.Height = 300 - 15;
                    else
                        IPMIPage.ipmipage.IPMICanvas.Height = 300 - 15 + 25 * (VellaTia.IPMI.IPMI.TempCount - 10);

                    IPMIPage.ipmipage.LoadIPMIPage();
                };
                // Send is the highest dispatcher priority, so this runs ahead of normal UI work
                // already queued.
                IPMIPage.ipmipage.Dispatcher.BeginInvoke(act, DispatcherPriority.Send, (string)"");
            }
        }

        void VoltageDynamicLoadUI()
        {
			lock (VoltagemLock)
			{
				// BeginInvoke without a priority queues at Normal. The voltage canvas rebuild is
				// followed by the page's own UISetting.
				VoltagePage.voltagepage.Dispatcher.BeginInvoke(new Action(() =>
				{
					LoadVoltagePage();
					VoltagePage.voltagepage.UISetting();
                }));
			}
        }

        /// <summary>
        /// Writes each temperature and fan threshold from its box to the record and to the INI,
        /// keyed by sensor id. "Disable" does not parse as a number and is stored as 0. A null
        /// entry throws, which ends the loop through the outer catch; values already written stay
        /// written.
        /// </summary>
        internal override void IPMISaveCFGINI()
        {
            try
            {
                int val = 0;
                int j = 0, k = 0;
                foreach (var superiodata in Features.SDRIDstrings2)
                {
                    if (superiodata.sensortype == Features.SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[j] != null)
                    {
                        val = 0;
                        int.TryParse(IPMIPage.ipmipage.TemperatureBox[j].SelectedItem.ToString(), out val);
                        superiodata.warning = val;
                        INIFile.WriteValue("Config", superiodata.id, val, IPMIPage.ipmipage.cfgini);
                        j++;
                    }
                    else if (superiodata.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[k] != null)
                    {
                        val = 0;
                        int.TryParse(IPMIPage.ipmipage.FanBox[k].SelectedItem.ToString(), out val);
                        superiodata.warning = val;
                        INIFile.WriteValue("Config", superiodata.id, val, IPMIPage.ipmipage.cfgini);
                        k++;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Only boxes whose selection changed are processed. Their bindings are rebuilt so the new
        /// threshold reaches the colour converter, and with WithSD5 the value is also sent through
        /// SetIPMICFGLimit, as hiLimit for temperatures and lowLimit for fans.
        /// </summary>
        internal override void IPMIApply(bool WithSD5 = true)
        {
            int i = 0, j = 0, k = 0;
            foreach (var superiodata in Features.SDRIDstrings2)
            {
                if (superiodata == null)
                    break;

                string datimp = string.Format("Sensors[{0}]", i);
                if (superiodata.sensortype == Features.SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[j] != null)
                {
                    if (IPMIPage.ipmipage.TemperatureBox[j].IsChanged)
                    {
                        Binding binding = new Binding
                        {
                            Source = sensor,
                            Converter = MainWindow.MainWin.ipmiconverter,
                            Path = new PropertyPath(datimp)
                        };
                        IPMIPage.ipmipage.TemperatureStr[j].SetBinding(TextBlock.TextProperty, binding);

                        Binding binding2 = new Binding
                        {
                            Source = sensor,
                            Converter = ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.TemperatureBox[j].SelectedItem,
                            Path = new PropertyPath(datimp)
                        };
                        IPMIPage.ipmipage.TemperatureStr[j].SetBinding(TextBlock.ForegroundProperty, binding2);
                        if (WithSD5)
                            IPMIPage.ipmipage.SetIPMICFGLimit(superiodata.id, "hiLimit", IPMIPage.ipmipage.TemperatureBox[j].SelectedItem);
                        IPMIPage.ipmipage.TemperatureBox[j].SaveIndex();
                    }
                    j++;
                }
                else if (superiodata.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[k] != null)
                {
                    if (IPMIPage.ipmipage.FanBox[k].IsChanged)
                    {
                        Binding binding = new Binding
                        {
                            Source = sensor,
                            Converter = RPMConverter,
                            Path = new PropertyPath(datimp)
                        };
                        IPMIPage.ipmipage.FanStr[k].SetBinding(TextBlock.TextProperty, binding);

                        Binding binding2 = new Binding
                        {
                            Source = sensor,
                            Converter = ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FanBox[k].SelectedItem,
                            Path = new PropertyPath(datimp)
                        };
                        IPMIPage.ipmipage.FanStr[k].SetBinding(TextBlock.ForegroundProperty, binding2);
                        if (WithSD5)
                            IPMIPage.ipmipage.SetIPMICFGLimit(superiodata.id, "lowLimit", IPMIPage.ipmipage.FanBox[k].SelectedItem);
                        IPMIPage.ipmipage.FanBox[k].SaveIndex();
                    }
                    k++;
                }
                i++;
            }
        }

        /// <summary>
        /// Sets bits 8-15 of MSR 0x774 on every core when they are not already all set. It then
        /// writes each core's ratio through the OC mailbox, and optionally saves package state and
        /// registers a recovery start.
        /// </summary>
        internal override void CoreRatioApply(bool IsCoreRatioDefault)
        {
            uint MaxPerCoreRatio = 0, eax = 0, edx = 0;
            int i;
            uint mail_status = 0;

            // Highest ratio requested among the first PCores entries of the CPU page.
            for (int j = 0; j < cpu.PCores; j++)
            {
                uint tCoreRatioChanged = CPUPage.cpupage.CoreRatioChanged[j];
                if (tCoreRatioChanged > MaxPerCoreRatio)
                    MaxPerCoreRatio = tCoreRatioChanged;
            }

            eax = edx = 0;
            WinIO.RDMSR(0x774, ref eax, ref edx);
            // Bits 8-15 are tested on the current thread only. If any bit is clear, every core
            // gets 0xFF written into that byte, so eax 0x00002A08 becomes 0x0000FF08.
            if ((eax & 0xFF00) != 0xFF00)
            {
                // ratio is the number of logical processors per core: 2 with Hyper-Threading,
                // where mask 3 covers both siblings, or 1 when Cores equals Threads.
                int ratio = 2;
                ulong accessMask = 3;
                if (cpu.Cores == cpu.Threads)//disable Hyper Threading
                {
                    ratio = 1;
                    accessMask = 1;
                }

                ushort handle = 0;
                i = 1;
                // handle walks processor groups, each holding 64 logical processors, so one group
                // covers 64 / ratio cores. Example: 40 cores with HT use groups 0 and 1, 32 cores
                // each.
                do
                {
                    ThreadGroupAffinity.Set(handle, new int[] { 0 });
                    ulong oldmask = ThreadAffinity.Set(accessMask);

                    for (int threadIdx = 0; threadIdx < 64 / ratio; threadIdx++)
                    {
                        // i counts cores across all groups, starting at 1, and stops the inner
                        // loop once every core has been visited.
                        if (i > cpu.Cores)
                            break;
                        ThreadAffinity.Set(accessMask << (threadIdx * ratio));
                        // Pins to the core's first logical processor and does a read-modify-write.
                        // With HT, the sibling at the next bit receives the same eax/edx.
                        ThreadAffinity.Set(1UL << (threadIdx * ratio));
                        WinIO.RDMSR(0x774, ref eax, ref edx);
                        eax = (eax & 0xFFFF00FF) | 0xFF00;
                        WinIO.WRMSR(0x774, eax, edx);
                        if (ratio == 2)
                        {
                            ThreadAffinity.Set(2UL << (threadIdx * ratio));
                            WinIO.WRMSR(0x774, eax, edx);
                        }
                        i++;
                    }
                    // Restores the group and thread affinity so the calling thread is not left
                    // pinned to the last core.
                    ThreadGroupAffinity.Restore();
                    // Restore the thread affinity.
                    ThreadAffinity.Set(oldmask);
                    handle++;
                }
                while (handle * (64 / ratio) < cpu.Cores);
            }

            // For each core, idx is the UI slot found by PickupOrder. di packs the die and module
            // as (die << 8 | module << 2) << 5, so die 0, module 3 gives 384.
            for (i = 0; i < cpu.corelist.Count; i++)
            {
                uint value = 0;
                int j;
                int idx = PickupOrder(i);
                uint di = (cpu.corelist[i].die << 8 | cpu.corelist[i].module << 2) << 5;
                // Up to 10 attempts. A read that fails or returns 0 just uses up an attempt.
                for (j = 0; j < 10; j++)
                {
                    mail_status = cpu.GetOCMailbox(OCMailboxAddr.CoreRatioRead, di, 0);

                    if (cpu.OCMailboxCompletionCode == 0 && mail_status != 0)
                    {
                        //per_core_ratio
                        if (IsCoreRatioDefault)
                        {
                            value = cpu.defaultPerCoreRatio[i];
                        }
                        else
                        {
                            // Outside default mode the ratio is only raised. With current 45, a
                            // request of 48 gives 48, while a request of 40 keeps 45.
                            if ((mail_status & 0xFF) < CPUPage.cpupage.CoreRatioChanged[idx])
                                value = CPUPage.cpupage.CoreRatioChanged[idx];
                            else
                                value = mail_status & 0xFF;
                        }

                        // Nothing is written when the low byte already matches the target.
                        if ((mail_status & 0xFF) == value)
                            break;

                        // Only the low byte is replaced. The write counts as done when a read-back
                        // shows the target; otherwise the loop tries again.
                        mail_status = (mail_status & 0xFFFFFF00) | value;
                        if (cpu.SetOCMailbox(OCMailboxAddr.CoreRatioWrite, di, 0, mail_status) == 0)
                        {
                            mail_status = cpu.GetOCMailbox(OCMailboxAddr.CoreRatioRead, di, 0);
                            if (cpu.OCMailboxCompletionCode == 0 && (mail_status & 0xFF) == value)
                                break;
                        }
                    }

                }
            }

            // Saves the package state to the theme INI and registers this executable under the
            // machine-wide Run key, so Windows starts it at logon with the RecoveryCPUPkg
            // argument. Any failure to open or write the key, such as missing administrator
            // rights, is ignored.
            if (Features.SupportRecoveryCPUPkg && MainWindow.MainWin.IsSupportRecoveryCPUPkg)
            {
                SaveCPUPkg();
                // The assembly's CodeBase URI is turned into a local path and quoted so that paths
                // with spaces survive.
                string autorun = "\"" + new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath + "\" RecoveryCPUPkg";

                Microsoft.Win32.RegistryKey registryKey = null;
                try
                {
                    registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                    if (registryKey == null)
                        registryKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                    if (registryKey != null)
                        registryKey.SetValue("SOB", autorun);
                }
                catch
                {

                }
                finally
                {
                    // Closes the key on every path, including after a swallowed exception.
                    if (registryKey != null)
                        registryKey.Close();
                }
            }
        }

        /// <summary>
        /// Returns the position of idx among the first Cores entries of rtOrder, or 0 when it is
        /// not found. Example: rtOrder {2, 0, 1} and idx 1 give 2.
        /// </summary>
        internal override int PickupOrder(int idx)
        {
            int i = 0;

            for (i = 0; i < cpu.Cores; i++)
            {
                if (cpu.rtOrder[i] == idx)
                    break;
            }

            return (i >= cpu.Cores) ? 0 : i;
        }

        /// <summary>
        /// Writes MSRs 0x1AD and 0x1AE as SetA1/SetD1 and SetA2/SetD2 into the theme INI. It then
        /// reads the mailbox ratio for dies 0-1 and modules 0-63 and records each success as SetCD,
        /// SetCM and SetC under a running counter.
        /// </summary>
        internal void SaveCPUPkg()
        {
            uint eax = 0, edx = 0, j = 0;
            WinIO.RDMSR(0x1AD, ref eax, ref edx);
            INIFile.WriteValue("CPUPkg", "SetA1", eax, MainWindow.MainWin.themeini);
            INIFile.WriteValue("CPUPkg", "SetD1", edx, MainWindow.MainWin.themeini);
            WinIO.RDMSR(0x1AE, ref eax, ref edx);
            INIFile.WriteValue("CPUPkg", "SetA2", eax, MainWindow.MainWin.themeini);
            INIFile.WriteValue("CPUPkg", "SetD2", edx, MainWindow.MainWin.themeini);

            j = 0;
            for (uint di = 0; di < 2; di++)
            {
                for (uint mod = 0; mod < 64; mod++)
                {
                    uint value = 0;
                    int k = 0;
                    // Same die/module packing as CoreRatioApply, so die 1, module 2 gives (256 |
                    // 8) << 5 = 8448.
                    uint index = ((di << 8) | (mod << 2)) << 5;
                    // Each position gets two tries. Only a successful read advances j, so the
                    // saved entries are numbered without gaps.
                    for (k = 0; k < 2; k++)
                    {
                        value = cpu.GetOCMailbox(OCMailboxAddr.CoreRatioRead, index, 0);
                        if (cpu.OCMailboxCompletionCode == 0)
                        {
                            INIFile.WriteValue("CPUPkg", string.Format("SetCD{0}", j), di, MainWindow.MainWin.themeini);
                            INIFile.WriteValue("CPUPkg", string.Format("SetCM{0}", j), mod, MainWindow.MainWin.themeini);
                            INIFile.WriteValue("CPUPkg", string.Format("SetC{0}", j), value, MainWindow.MainWin.themeini);
                            j++;
                            break;
                        }
                    }
                }
            }
        }
    }
}
