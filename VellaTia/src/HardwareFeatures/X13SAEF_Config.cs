/*
 * Builds and refreshes the board-specific sensor pages of a WPF hardware monitor. On the IPMI page
 * it creates one row per temperature sensor and one per fan sensor, each with a label, a live
 * reading and a threshold combo box. It loads each threshold from the IPMI config or an INI file
 * and binds the reading's text and colour to `sensor.Sensors[n]` through converters. It also lays
 * out a two-column voltage page, saves and applies thresholds, and copies M.2 drive temperatures
 * into sensor fields by matching PCIe location. `DynamicLoadUI` queues the voltage and IPMI work
 * on the UI dispatcher. The shared `locX`/`locY` fields act as a layout cursor, and per-type
 * counters index the page's parallel arrays.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Input;
using VellaTia.IPMI;
using VellaTia.CPU;
using VellaTia.PCH;
using VellaTia.Sensor;
using VellaTia.Chipset;
using System.Windows.Threading;
using System.Linq;
using System.IO;
using VellaTia.DiskInfo;
using VellaTia.MiscLIB;
using System.Xml.Serialization;
using static VellaTia.HardwareFeatures.Features;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Overrides the base hardware-feature hooks for this configuration. Row slot n in the IPMI
    /// page arrays is the nth sensor of that type in `SDRIDstrings2`. The binding path always uses
    /// the SDR's absolute position instead.
    /// </summary>
    public class X13SAEF_Config : HardwareFeatures
    {
        #region PRIVATE

        /// <summary>
        /// References to the main window's shared hardware objects, captured once in the
        /// constructor. `sensor` is the binding source for every `Sensors[n]` path built below.
        /// </summary>
        private CPU.CPU cpu;
        private PCH.PCH pch;
        private Chipset.Chipset chipset;
        private Sensor.Sensor sensor;
        /// <summary>
        /// Created fresh by `ShowIPMIPageHelpNote`. `AddIPMIPageHelpNote` writes into it, so that
        /// method must run first.
        /// </summary>
        private TextBlock IPMIPageHelpNoteStr;
        /// <summary>
        /// Number of voltage rows currently drawn. `LoadVoltagePage` compares it with
        /// `IPMI.VoltCount` to decide whether to rebuild the canvas.
        /// </summary>
        private int voltageitemcount;
        //NVMe PCIeAddress
        private const UInt32 M2_SSD1_Location = ((27 << 8) + 4);
        /// <summary>
        /// These values must be constants because `RefreshDiskSmartInfo` uses them as `switch` case
        /// labels against each drive's `BusDevFun`.
        /// </summary>
        private const UInt32 M2_SSD2_Location = (26 << 8);
        private const UInt32 M2_SSD3_Location = (6 << 8);
        /// <summary>
        /// Layout cursor shared by the row-placing methods: `locX` is a column's left edge, `locY`
        /// the top of row 0, and `dY` the row pitch. Row i sits at `locY + i * dY`, so with `locY`
        /// 33 row 2 lands at 83.
        /// </summary>
        private int locX;
        private int locY = 37;
        private int dY = 25;
        private char[] spacechar = new char[] { ' ' };
        /// <summary>
        /// Foreground for the labels built by the PreAdd methods. `LoadIPMIPage` resets it to white
        /// before each column.
        /// </summary>
        private Color forecolor = Colors.White;
        /// <summary>
        /// Separate locks let the IPMI and voltage dynamic loads queue their work independently of
        /// each other.
        /// </summary>
        object IPMImLock = new object();
        object VoltagemLock = new object();
        #endregion PRIVATE

        #region constructor
        /// <summary>
        /// Pulls the shared hardware objects from the main window and sets up the converters used
        /// by the fan and threshold bindings.
        /// </summary>
        public X13SAEF_Config()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;

            // The turbo mode label and box are both hidden and disabled, so they neither show nor
            // take input with this configuration.
            CPUPage.cpupage.TurboModeStr.Visibility = Visibility.Hidden;
            CPUPage.cpupage.TurboModeStr.IsEnabled = false;
            CPUPage.cpupage.TurboMode_Box.Visibility = Visibility.Hidden;
            CPUPage.cpupage.TurboMode_Box.IsEnabled = false;

            RPMConverter = new RPMTemplate();
            ColorLoCritConverter = new ColorLoCritTemplate();
            ColorHiCritConverter = new ColorHiCritTemplate();
            // Sized to `MAX_SDR_COUNT` so `IPMIDynamicLoadUI` can index it by SDR position.
            IPMISensorVisible = new bool[MAX_SDR_COUNT];
        }

        /// <summary>
        /// Creates a new TextBlock and stores it through `ref`, so the caller's variable ends up
        /// holding the element that is placed on the DIMM canvas. `px` is the font size, and
        /// `left`/`top` are absolute canvas coordinates.
        /// </summary>
        private void AddTextBlockToDIMMCanvas(ref TextBlock txtblock, string name, int left, int top, int width, int px, string txt, Color color, Color bkcolor)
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
            txtblock.TextAlignment = TextAlignment.Left;
            Canvas.SetLeft(txtblock, left);
            Canvas.SetTop(txtblock, top);
            MemoryPage.memorypage.DIMMCanvas.Children.Add(txtblock);
        }

        #endregion constructor

        #region public
        //update hardwar info instance
        public Object Owner
        {
            get;
            private set;
        }

        #endregion public

        #region IPMI Page
        /// <summary>
        /// Places temperature row i in three columns: label at `locX`, reading at `locX + gap1` and
        /// combo at `locX + gap2`, all at `y = locY + i * dY`. It needs `TemperatureLabel[i]` and
        /// `TemperatureBox[i]` already built by `PreAddTempToIPMICanvas`. Elements are added to the
        /// canvas only when `IsAdded` is false, because WPF throws when an element that already has
        /// a parent is added again; an existing row is only repositioned.
        /// </summary>
        private void AddIPMITempToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureLabel[i], (double)locX);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureLabel[i], (double)(locY + i * dY));
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureLabel[i]);
            }

            // The reading TextBlock is created only once, so later calls keep the same element and
            // the bindings set on it.
            if (IPMIPage.ipmipage.TemperatureStr[i] == null)
            {
                IPMIPage.ipmipage.TemperatureStr[i] = new TextBlock();
                IPMIPage.ipmipage.TemperatureStr[i].FontStyle = FontStyles.Normal;
                IPMIPage.ipmipage.TemperatureStr[i].FontFamily = new FontFamily("Consolas");
                IPMIPage.ipmipage.TemperatureStr[i].FontSize = 15;
                IPMIPage.ipmipage.TemperatureStr[i].HorizontalAlignment = HorizontalAlignment.Left;
                IPMIPage.ipmipage.TemperatureStr[i].Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.TemperatureStr[i].Background = new SolidColorBrush(Colors.Transparent);
            }
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureStr[i], (double)(locY + i * dY));
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureStr[i]);
            }

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureBox[i], (double)(locY + i * dY));
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureBox[i]);
            }
        }
        /// <summary>
        /// Builds the label and threshold combo for slot `idx` without placing them. Item 0 is
        /// "Disable", followed by `lolimit` through `hilimit` inclusive in steps of `step`, so
        /// value v sits at index `(v - lolimit) / step + 1`. With `lolimit` 50 and step 1, 75 is at
        /// index 26. If `lolimit` exceeds `hilimit`, only "Disable" is present.
        /// </summary>
        private void PreAddTempToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock tempstr = new TextBlock();
            tempstr.FontStyle = FontStyles.Normal;
            tempstr.FontFamily = new FontFamily("Calibri");
            tempstr.FontSize = 15;
            tempstr.Text = txt1;
            tempstr.HorizontalAlignment = HorizontalAlignment.Left;
            tempstr.Foreground = new SolidColorBrush(forecolor);
            tempstr.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox ComboBox1 = new MyComboBox();
            ComboBox1.FontStyle = FontStyles.Normal;
            ComboBox1.FontFamily = new FontFamily("Calibri");
            ComboBox1.FontSize = 12;
            ComboBox1.Foreground = new SolidColorBrush(Colors.White);
            ComboBox1.Background = new SolidColorBrush(Colors.Black);
            ComboBox1.Width = 70;
            ComboBox1.Height = 24;
            ComboBox1.MaxDropDownHeight = 95;
            // A virtualizing panel creates item containers only for the visible part of the
            // generated list, which matters for long ranges.
            ComboBox1.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));

            ComboBox1.Items.Add("Disable");
            for (int i = lolimit; i <= hilimit; i += step)
            {
                ComboBox1.Items.Add(i.ToString());
            }

            IPMIPage.ipmipage.TemperatureLabel[idx] = tempstr;
            IPMIPage.ipmipage.TemperatureBox[idx] = ComboBox1;
        }

        /// <summary>
        /// The fan counterpart of `AddIPMITempToIPMICanvas`, using the same three-column placement
        /// and the same `IsAdded` rule, with gaps supplied by the caller.
        /// </summary>
        private void AddIPMIFanToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.FanLabel[i], (double)locX);
            Canvas.SetTop(IPMIPage.ipmipage.FanLabel[i], (double)(locY + i * dY));
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanLabel[i]);
            }

            if (IPMIPage.ipmipage.FanStr[i] == null)
            {
                IPMIPage.ipmipage.FanStr[i] = new TextBlock();
                IPMIPage.ipmipage.FanStr[i].FontStyle = FontStyles.Normal;
                IPMIPage.ipmipage.FanStr[i].FontFamily = new FontFamily("Consolas");
                IPMIPage.ipmipage.FanStr[i].FontSize = 15;
                IPMIPage.ipmipage.FanStr[i].HorizontalAlignment = HorizontalAlignment.Left;
                IPMIPage.ipmipage.FanStr[i].Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.FanStr[i].Background = new SolidColorBrush(Colors.Transparent);
            }
            Canvas.SetLeft(IPMIPage.ipmipage.FanStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.FanStr[i], (double)(locY + i * dY));
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanStr[i]);
            }

            Canvas.SetLeft(IPMIPage.ipmipage.FanBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.FanBox[i], (double)(locY + i * dY));
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanBox[i]);
            }
        }

        /// <summary>
        /// Builds the fan label and combo using the same "Disable"-then-range layout.
        /// `LoadIPMIPage` passes step 100, so if `WarningRPMMin` were 300, 1200 RPM would sit at
        /// index `(1200 - 300) / 100 + 1 = 10`.
        /// </summary>
        private void PreAddFanToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock fanstr = new TextBlock();
            fanstr.FontStyle = FontStyles.Normal;
            fanstr.FontFamily = new FontFamily("Calibri");
            fanstr.FontSize = 15;
            fanstr.Text = txt1;
            fanstr.HorizontalAlignment = HorizontalAlignment.Left;
            fanstr.Foreground = new SolidColorBrush(forecolor);
            fanstr.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox ComboBox1 = new MyComboBox();
            ComboBox1.FontStyle = FontStyles.Normal;
            ComboBox1.FontFamily = new FontFamily("Calibri");
            ComboBox1.FontSize = 12;
            ComboBox1.Foreground = new SolidColorBrush(Colors.White);
            ComboBox1.Background = new SolidColorBrush(Colors.Black);
            ComboBox1.Width = 70;
            ComboBox1.Height = 24;
            ComboBox1.MaxDropDownHeight = 95;
            ComboBox1.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));

            ComboBox1.Items.Add("Disable");

            for (int i = lolimit; i <= hilimit; i += step)
            {
                ComboBox1.Items.Add(i.ToString());
            }

            IPMIPage.ipmipage.FanLabel[idx] = fanstr;
            IPMIPage.ipmipage.FanBox[idx] = ComboBox1;
        }

        /// <summary>
        /// The sender must be a TextBlock whose Tag is "1" to "4"; the tag selects which M.2
        /// description fills the shared `PCIeM2tag`. When the tag matches nothing or the string is
        /// empty, the tag keeps its previous text but is still made visible.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, MouseEventArgs e)
        {
            string test = (sender as TextBlock).Tag.ToString();
            if (test == "1" && !string.IsNullOrEmpty(PCIeM2M1))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M1;
            }
            else if (test == "2" && !string.IsNullOrEmpty(PCIeM2M2))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M2;
            }
            else if (test == "3" && !string.IsNullOrEmpty(PCIeM2M3))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M3;
            }
            else if (test == "4" && !string.IsNullOrEmpty(PCIeM2M4))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M4;
            }
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Paired with the MouseEnter handler: leaving the element hides the shared tag again.
        /// </summary>
        private void PCIeM2tag_MouseLeave(object sender, MouseEventArgs e)
        {
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Appends one line to the help note, indented by two spaces. With `findresource`, the key
        /// is looked up as an application resource, and WPF's `FindResource` throws if it is
        /// missing. An empty key adds only the line break, giving a blank line.
        /// </summary>
        internal void AddIPMIPageHelpNote(string key, bool findresource = false)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (findresource) { IPMIPageHelpNoteStr.Inlines.Add(@"  " + Application.Current.FindResource(key).ToString()); }
                else
                {
                    IPMIPageHelpNoteStr.Inlines.Add(@"  " + key);
                }
            }
            IPMIPageHelpNoteStr.Inlines.Add(new LineBreak());
        }

        /// <summary>
        /// Builds a new TextBlock on every call and makes it the help viewer's content, so notes
        /// never accumulate across calls. The version parts use X2 format: parts 1, 42 and 3 print
        /// as "01.2A.03".
        /// </summary>
        internal override void ShowIPMIPageHelpNote()
        {
            IPMIPageHelpNoteStr = new TextBlock();
            IPMIPageHelpNoteStr.Foreground = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            IPMIPageHelpNoteStr.TextWrapping = TextWrapping.Wrap;
            IPMIPageHelpNoteStr.FontSize = 13;
            IPMIPageHelpNoteStr.FontFamily = new FontFamily("Calibri");
            IPMIPageHelpNoteStr.HorizontalAlignment = HorizontalAlignment.Left;
            IPMIPageHelpNoteStr.VerticalAlignment = VerticalAlignment.Top;
            MainWindow.MainWin.HelpScrollViewer.Content = IPMIPageHelpNoteStr;
            AddIPMIPageHelpNote("IPMI_BMCinfo", findresource: true);
            AddIPMIPageHelpNote("");
            AddIPMIPageHelpNote(@"IPv4 Address: " + MainWindow.MainWin.iProtocol.IPv4Address);
            AddIPMIPageHelpNote(@"MAC Address: " + MainWindow.MainWin.iProtocol.MACAddress);
            AddIPMIPageHelpNote(String.Format(@"Version: {0:X2}.{1:X2}.{2:X2}", MainWindow.MainWin.iProtocol.BMC_Ver_Maj, MainWindow.MainWin.iProtocol.BMC_Ver_Min, MainWindow.MainWin.iProtocol.BMC_Ver_Min2));
        }

        /// <summary>
        /// Makes three passes over `SDRIDstrings2`, each stopping at the first null entry. The
        /// first pass creates any missing temperature and fan rows by per-type ordinal. The second
        /// places the temperature column and the third the fan column. On a row's first placement
        /// the method also loads its threshold, selects the matching combo item and binds the
        /// reading's text and colour. `i` tracks the SDR position used in the `Sensors[i]` binding
        /// path.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            int tempcount = 0, fancount = 0;
            bool IsAdded;
            bool IsChanged = false;

            foreach (SDRIDtype2 sdr in SDRIDstrings2)
            {
                if (sdr == null) { break; }
                if (sdr.sensortype == SDRSensorType.Temperature)
                {
                    // Rows are created only for empty slots, so reloading the page keeps existing
                    // combos and their selections.
                    if (IPMIPage.ipmipage.TemperatureLabel[tempcount] == null)
                    {
                        PreAddTempToIPMICanvas(tempcount, sdr.id, IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);

                    }
                    tempcount++;
                }
                else if (sdr.sensortype == SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[fancount] == null)
                    {
                        PreAddFanToIPMICanvas(fancount, sdr.id, IPMIPage.ipmipage.WarningRPMMin, IPMIPage.ipmipage.WarningRPMMax, 100);
                    }
                    fancount++;
                }
            }

            // Resets the layout cursor for the temperature column; `AddTextBlockToVoltageCanvas`
            // may have moved `locY` to 5.
            IsAdded = false;
            IsChanged = false;
            locX = MainWindow.PageFirstLeft;
            locY = 33;
            forecolor = Colors.White;
            int i = 0;
            tempcount = 0;
            fancount = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.HiCriticalTag, 227);
            foreach (SDRIDtype2 sdr in SDRIDstrings2)
            {
                if (sdr == null) { break; }
                // The path uses the SDR position `i`, not the temperature ordinal, because
                // `Sensors` is indexed like `SDRIDstrings2`.
                string path = String.Format("Sensors[{0}]", i);
                if (sdr.sensortype == SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[tempcount] != null)
                {
                    // When the label is already on the canvas, the row is only repositioned; its
                    // threshold and bindings are left as they are.
                    IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.TemperatureLabel[tempcount]);
                    AddIPMITempToIPMICanvas(IsAdded, tempcount, 145, 195);
                    if (!IsAdded)
                    {
                        // The result of `ReadIPMICFG2` picks the threshold source. If it is true,
                        // the existing `sdr.warning` is kept unless it is negative or outside
                        // [`WarningTemperature`, `WarningTemperatureMax`], in which case
                        // `highlimit` replaces it; zero passes through as disabled. Any exception
                        // leaves `sdr.warning` unchanged.
                        IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                        if (IPMIPage.ipmipage.IPMICFGExist)
                        {
                            try
                            {
                                int tempwm = (int)sdr.warning;
                                if ((tempwm < 0) || (tempwm > 0 && (tempwm < IPMIPage.ipmipage.WarningTemperature || tempwm > IPMIPage.ipmipage.WarningTemperatureMax)))
                                {
                                    sdr.warning = (int)sdr.highlimit;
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
                                // The INI key is the label text, which `PreAddTempToIPMICanvas`
                                // set to `sdr.id`, the same key `IPMISaveCFGINI` writes. A missing
                                // key yields -1 and therefore falls back to `highlimit`.
                                int tempwm2 = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.TemperatureLabel[tempcount].Text, IPMIPage.ipmipage.cfgini, "-1");
                                if ((tempwm2 < 0) || (tempwm2 > 0 && (tempwm2 < IPMIPage.ipmipage.WarningTemperature || tempwm2 > IPMIPage.ipmipage.WarningTemperatureMax)))
                                {
                                    sdr.warning = (int)sdr.highlimit;
                                }
                                else
                                {
                                    sdr.warning = tempwm2;
                                }
                            }
                            catch
                            {

                            }
                        }
                        // Warning 0 or -1 selects "Disable". Otherwise the index mirrors the
                        // step-1 combo layout: with `WarningTemperature` 50, a warning of 85 gives
                        // index 36, which is item "85".
                        if ((sdr.warning == 0) || (sdr.warning == -1))
                        {
                            IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedIndex = 0;
                        }
                        else
                        {
                            IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedIndex = (int)sdr.warning - IPMIPage.ipmipage.WarningTemperature + 1;
                        }

                        // `SaveIndex` runs right after the selection is set from the stored
                        // threshold. `IPMIApply` checks `IsChanged` and calls `SaveIndex` again
                        // after applying.
                        if (IPMIPage.ipmipage.TemperatureBox[tempcount] != null) { IPMIPage.ipmipage.TemperatureBox[tempcount].SaveIndex(); }

                        IsChanged = true;
                        Binding binding;
                        // The text binding shows the live reading through `ipmiconverter`. The
                        // colour binding passes the selected threshold as `ConverterParameter`,
                        // which WPF fixes when the binding is created, so `IPMIApply` rebinds
                        // after the selection changes.
                        binding = new Binding {
                            Source = sensor,
                            Converter = MainWindow.MainWin.ipmiconverter,
                            Path = new PropertyPath(path)
                        };
                        IPMIPage.ipmipage.TemperatureStr[tempcount].SetBinding(TextBlock.TextProperty, binding);
                        binding = new Binding {
                            Source = sensor,
                            Converter = ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedItem,
                            Path = new PropertyPath(path)
                        };
                        IPMIPage.ipmipage.TemperatureStr[tempcount].SetBinding(TextBlock.ForegroundProperty, binding);
                    }
                    tempcount++;
                }
                i++;
            }

            // The fan column starts at x 325 and reuses the same row pitch.
            locX = 325;
            locY = 33;
            forecolor = Colors.White;
            i = 0;
            tempcount = 0;
            fancount = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.LoCriticalTag, 500);
            foreach (SDRIDtype2 sdr in SDRIDstrings2)
            {
                if (sdr == null) { break; }
                string path = String.Format("Sensors[{0}]", i);
                if (sdr.sensortype == SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[fancount] != null)
                {
                    IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FanLabel[fancount]);
                    AddIPMIFanToIPMICanvas(IsAdded, fancount, 85, 165);
                    if (!IsAdded)
                    {
                        // In the IPMI-config branch, a fan warning below `WarningRPM` or above
                        // `WarningRPMMax` resets to `WarningRPM`. A valid value is rounded down to
                        // a multiple of 100, so 1250 becomes 1200.
                        IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                        if (IPMIPage.ipmipage.IPMICFGExist)
                        {
                            try
                            {
                                int tempwm = (int)sdr.warning;
                                if ((tempwm < 0) || (tempwm > 0 && (tempwm < IPMIPage.ipmipage.WarningRPM || tempwm > IPMIPage.ipmipage.WarningRPMMax)))
                                {
                                    sdr.warning = IPMIPage.ipmipage.WarningRPM;
                                }
                                else
                                {
                                    sdr.warning = (tempwm / 100) * 100;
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
                                // In the INI branch the key is `sdr.id`. Values outside
                                // [`WarningRPMMin`, `WarningRPMMax`] fall back to `lowlimit`, and
                                // accepted values are stored without rounding.
                                int tempwm2 = INIFile.ReadIntWithDefault("Config", sdr.id, IPMIPage.ipmipage.cfgini, "-1");
                                if ((tempwm2 < 0) || (tempwm2 > 0 && (tempwm2 < IPMIPage.ipmipage.WarningRPMMin || tempwm2 > IPMIPage.ipmipage.WarningRPMMax)))
                                {
                                    sdr.warning = (int)sdr.lowlimit;
                                }
                                else
                                {
                                    sdr.warning = tempwm2;
                                }
                            }
                            catch
                            {

                            }
                        }
                        // A warning of zero or less selects "Disable". Smaller positive values are
                        // raised to `WarningRPMMin`. Integer division absorbs unrounded values:
                        // with a minimum of 300, 1250 gives `950 / 100 + 1 = 10`, which is item
                        // 1200.
                        if ((int)sdr.warning <= 0)
                        {
                            IPMIPage.ipmipage.FanBox[fancount].SelectedIndex = 0;
                        }
                        else
                        {
                            if ((int)sdr.warning < IPMIPage.ipmipage.WarningRPMMin) { sdr.warning = IPMIPage.ipmipage.WarningRPMMin; }
                            IPMIPage.ipmipage.FanBox[fancount].SelectedIndex = ((int)sdr.warning - IPMIPage.ipmipage.WarningRPMMin) / 100 + 1;
                        }
                        if (IPMIPage.ipmipage.FanBox[fancount] != null) { IPMIPage.ipmipage.FanBox[fancount].SaveIndex(); }

                        IsChanged = true;
                        Binding binding;
                        binding = new Binding {
                            Source = sensor,
                            Converter = RPMConverter,
                            Path = new PropertyPath(path)
                        };
                        IPMIPage.ipmipage.FanStr[fancount].SetBinding(TextBlock.TextProperty, binding);
                        binding = new Binding {
                            Source = sensor,
                            Converter = ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FanBox[fancount].SelectedItem,
                            Path = new PropertyPath(path)
                        };
                        IPMIPage.ipmipage.FanStr[fancount].SetBinding(TextBlock.ForegroundProperty, binding);
                    }
                    fancount++;
                }
                i++;
            }
            // Forces a synchronous layout pass only when a new row was placed and bound.
            if (IsChanged) { IPMIPage.ipmipage.IPMICanvas.UpdateLayout(); }
        }

        /// <summary>
        /// Refreshes SMART data, then scans the disk pool up to 56 entries, stopping at the first
        /// entry whose `PhysicalDriveId` is -1. Each entry with a serial number whose `BusDevFun`
        /// equals one of the three M.2 locations has its temperature copied into the matching
        /// sensor field. Other drives are ignored.
        /// </summary>
        internal override void RefreshDiskSmartInfo()
        {
            MainWindow.MainWin.diskinfo.RefreshSmartInfo();
            for (int i = 0; i < 56; i++)
            {
                if (MainWindow.MainWin.diskinfo.diskinfopool[i].PhysicalDriveId == -1)
                {
                    break;
                }
                if (!string.IsNullOrEmpty(MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber))
                {
                    switch (MainWindow.MainWin.diskinfo.diskinfopool[i].BusDevFun)
                    {
                        case M2_SSD2_Location:
                            sensor.M2_SSD2Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            break;
                        case M2_SSD3_Location:
                            sensor.M2_SSD3Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            break;
                        case M2_SSD1_Location:
                            sensor.M2_SSD1Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the combos to defaults derived from the SDR limits, not from saved warnings. A
        /// temperature sensor with `status` 0 gets "Disable"; any other status selects its
        /// `highlimit`. A fan with a negative `lowlimit` gets "Disable", and any failure also
        /// selects "Disable". `sdr.warning` is not touched here.
        /// </summary>
        internal override void ThermalDefaultSetting()
        {
            int tempcount = 0, fancount = 0;
            foreach (SDRIDtype2 sdr in SDRIDstrings2)
            {
                if (sdr == null) { break; }
                if (sdr.sensortype == SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[tempcount] != null)
                {
                    try
                    {
                        if (sdr.status == 0)
                        {
                            IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedIndex = 0;
                        }
                        else
                        {
                            IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedIndex = (int)sdr.highlimit - IPMIPage.ipmipage.WarningTemperature + 1;
                        }
                    }
                    catch
                    {
                        IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedIndex = 0;
                    }
                    tempcount++;
                }
                else if (sdr.sensortype == SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[fancount] != null)
                {
                    try
                    {
                        if ((int)sdr.lowlimit < 0)
                        {
                            IPMIPage.ipmipage.FanBox[fancount].SelectedIndex = 0;
                        }
                        else
                        {
                            // The raise to `WarningRPM` is written back into `sdr.lowlimit` and
                            // persists. For a `lowlimit` of 1200, the index is `12 - 5 + 1 = 8`.
                            if ((int)sdr.lowlimit < IPMIPage.ipmipage.WarningRPM) { sdr.lowlimit = IPMIPage.ipmipage.WarningRPM; }
                            IPMIPage.ipmipage.FanBox[fancount].SelectedIndex = (int)sdr.lowlimit / 100 - 5 + 1;
                        }
                    }
                    catch
                    {
                        IPMIPage.ipmipage.FanBox[fancount].SelectedIndex = 0;
                    }
                    fancount++;
                }
            }
        }
        #endregion IPMI Page

        #region Voltage Page
        /// <summary>
        /// `i` is the SDR position used in the `Sensors[i]` path, and `index` is the voltage row
        /// ordinal. Text and colour both come from main-window converters.
        /// </summary>
        private void VoltageSetBinding(int i, int index)
        {
            string path = String.Format("Sensors[{0}]", i);
            Binding binding;
            binding = new Binding {
                Source = sensor,
                Converter = MainWindow.MainWin.voltageconverter,
                Path = new PropertyPath(path)
            };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.TextProperty, binding);

            binding = new Binding {
                Source = sensor,
                Converter = MainWindow.MainWin.voltagecolorconverter,
                Path = new PropertyPath(path)
            };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.ForegroundProperty, binding);
        }

        /// <summary>
        /// Creates the label and value TextBlocks for voltage row `index` only once, then places
        /// them in two columns. The first `(VoltCount + 1) / 2` rows use `x1`/`x2`; the rest use
        /// `x3`/`x4` and restart at row 0. With `VoltCount` 7, `imid` is 4, so index 5 goes to the
        /// right column at `y = 5 + 1 * 25 = 30`. Elements are added on every call, so the caller
        /// must clear the canvas first.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int i, int index, string str, int x1, int x2, int x3, int x4)
        {
            if (IPMIPage.ipmipage.VoltageLabel[index] == null)
            {
                TextBlock txtlab = new TextBlock();
                txtlab.FontStyle = FontStyles.Normal;
                txtlab.FontSize = 15;
                txtlab.FontFamily = new FontFamily("Calibri");
                txtlab.Text = SDRIDstrings2[i].id;
                txtlab.TextAlignment = TextAlignment.Left;
                txtlab.HorizontalAlignment = HorizontalAlignment.Left;
                txtlab.Foreground = new SolidColorBrush(Colors.White);
                txtlab.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageLabel[index] = txtlab;

                TextBlock txtstr = new TextBlock();
                txtstr.FontStyle = FontStyles.Normal;
                txtstr.FontSize = 15;
                txtstr.Width = 100;
                txtstr.FontFamily = new FontFamily("Consolas");
                // The placeholder text is shown only until the binding set just below supplies the
                // live reading.
                txtstr.Text = str;
                txtstr.TextAlignment = TextAlignment.Right;
                txtstr.HorizontalAlignment = HorizontalAlignment.Left;
                txtstr.Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                txtstr.Background = new SolidColorBrush(Colors.Transparent);

                IPMIPage.ipmipage.VoltageStr[index] = txtstr;

                VoltageSetBinding(i, index);
            }
            int imid = (IPMI.IPMI.VoltCount + 1) / 2;
            int ytop;
            if (index >= imid)
            {
                x1 = x3;
                x2 = x4;
                ytop = index - imid;
            }
            else
            {
                ytop = index;
            }
            // This overwrites the shared cursor; `LoadIPMIPage` sets its own `locY` before laying
            // out.
            locY = 5;
            Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[index], x1);
            Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[index], locY + ytop * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[index]);

            Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[index], x2);
            Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[index], locY + ytop * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[index]);
        }

        /// <summary>
        /// The format right-aligns to width 6 with two decimals, so 1.2 shows as "  1.20V". The
        /// rows are rebuilt only when `VoltCount` differs from the drawn count. Rebuilding clears
        /// the canvas and re-adds the rows, and existing TextBlocks are reused. The height covers
        /// the taller column: 7 rows give `4 * 25 = 100`.
        /// </summary>
        internal override void LoadVoltagePage()
        {
            MainWindow.MainWin.voltageconverter.VoltageFormat = "{0,6:0.00}V";
            if (IPMI.IPMI.VoltCount != voltageitemcount)
            {
                VoltagePage.voltagepage.VoltageCanvas.Children.Clear();
                voltageitemcount = 0;
                for (int i = 0; i < MAX_SDR_COUNT; i++)
                {
                    if (SDRIDstrings2[i] == null) { break; }
                    if (SDRIDstrings2[i].sensortype == SDRSensorType.Voltage)
                    {
                        AddTextBlockToVoltageCanvas(i, voltageitemcount, "0.00V", MainWindow.PageFirstLeft, 131, 326, 430);
                        voltageitemcount++;
                    }
                }
                VoltagePage.voltagepage.VoltageCanvas.Height = ((voltageitemcount + 1) / 2) * dY;
            }
        }
        #endregion Voltage Page

        /// <summary>
        /// Voltage loading is queued before IPMI loading. Both use `BeginInvoke`, so this returns
        /// before either piece of UI work runs.
        /// </summary>
        internal override void DynamicLoadUI()
        {
            VoltageDynamicLoadUI();
            IPMIDynamicLoadUI();
        }

        #region IPMI & Voltage UI Loading
        /// <summary>
        /// Sets an `IPMISensorVisible` flag for each SDR whose current reading parses as positive.
        /// Flags are only ever set to true here, and a failed parse leaves the value 0. The method
        /// returns early when there are no temperature or fan sensors, or when the total equals
        /// `IPMIUIcounter`. Otherwise it queues a resize and page reload on the UI thread.
        /// </summary>
        private void IPMIDynamicLoadUI()
        {
            lock (IPMImLock)
            {
                int i = 0;
                double value;
                foreach (var sdr in SDRIDstrings2)
                {
                    if (sdr == null) { break; }
                    try
                    {
                        double.TryParse(sensor.Sensors[i].ToString(), out value);
                        if (value > 0)
                        {
                            IPMISensorVisible[i] = true;
                        }
                    }
                    catch { }
                    i++;
                }
                if (IPMI.IPMI.TempCount + IPMI.IPMI.FanCount == 0)
                {
                    return;
                }
                if (IPMI.IPMI.TempCount + IPMI.IPMI.FanCount == IPMIUIcounter)
                {
                    return;
                }
                IPMIUIcounter = IPMI.IPMI.TempCount;

                // The canvas is 285 high for up to 10 temperature rows, plus 25 for each extra
                // row: 13 rows give `285 + 25 * 3 = 360`.
                Action<string> dyloadui = delegate (string _m) {
                    if (IPMI.IPMI.TempCount <= 10)
                    {
                        IPMIPage.ipmipage.IPMICanvas.Height = 285;
                    }
                    else
                    {
                        IPMIPage.ipmipage.IPMICanvas.Height = 285 + 25 * (IPMI.IPMI.TempCount - 10);
                    }
                    IPMIPage.ipmipage.LoadIPMIPage();
                };
                IPMIPage.ipmipage.Dispatcher.BeginInvoke(dyloadui, DispatcherPriority.Send, "");
            }
        }

        /// <summary>
        /// The lock covers only the queuing; the queued reload runs later on the UI thread, outside
        /// the lock.
        /// </summary>
        private void VoltageDynamicLoadUI()
        {
            lock (VoltagemLock)
            {
                VoltagePage.voltagepage.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadVoltagePage();
                    VoltagePage.voltagepage.UISetting();
                }));
            }
        }
        #endregion IPMI & Voltage UI Loading

        #region IPMI Page
        /// <summary>
        /// Writes each combo's selected item to the INI "Config" section, keyed by `sdr.id`, and
        /// mirrors it into `sdr.warning`. "Disable" fails to parse and is stored as 0, which
        /// `LoadIPMIPage` reads back as disabled. Any exception, including a null entry at the end
        /// of `SDRIDstrings2`, ends the loop through the outer catch, and values already written
        /// stay written.
        /// </summary>
        internal override void IPMISaveCFGINI()
        {
            try
            {
                int val;
                int tempcount = 0;
                int fancount = 0;
                foreach (SDRIDtype2 sdr in SDRIDstrings2)
                {
                    if (sdr.sensortype == SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[tempcount] != null)
                    {
                        val = 0;
                        Int32.TryParse(IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedItem.ToString(), out val);
                        sdr.warning = val;
                        INIFile.WriteValue("Config", sdr.id, val, IPMIPage.ipmipage.cfgini);
                        tempcount++;
                    }
                    else if (sdr.sensortype == SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[fancount] != null)
                    {
                        val = 0;
                        Int32.TryParse(IPMIPage.ipmipage.FanBox[fancount].SelectedItem.ToString(), out val);
                        sdr.warning = val;
                        INIFile.WriteValue("Config", sdr.id, val, IPMIPage.ipmipage.cfgini);
                        fancount++;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Acts only on combos whose `IsChanged` is set. It rebinds the reading's text and colour
        /// so the colour converter receives the new threshold. When `WithSD5` is true it also
        /// pushes the value through `SetIPMICFGLimit`: "hiLimit" for temperatures and "lowLimit"
        /// for fans. It then calls `SaveIndex`. With `WithSD5` false, only the display is updated.
        /// </summary>
        internal override void IPMIApply(bool WithSD5 = true)
        {
            int index = 0;
            int tempcount = 0;
            int fancount = 0;
            Binding binding;
            foreach (SDRIDtype2 sdr in SDRIDstrings2)
            {
                if (sdr == null) { break; }
                string path = String.Format("Sensors[{0}]", index);
                // The per-type counters advance exactly as in `LoadIPMIPage`, so slot n here is
                // the same row that method built.
                if (sdr.sensortype == SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[tempcount] != null)
                {
                    if (IPMIPage.ipmipage.TemperatureBox[tempcount].IsChanged)
                    {
                        binding = new Binding {
                            Source = sensor,
                            Converter = MainWindow.MainWin.ipmiconverter,
                            Path = new PropertyPath(path)
                        };
                        IPMIPage.ipmipage.TemperatureStr[tempcount].SetBinding(TextBlock.TextProperty, binding);
                        binding = new Binding {
                            Source = sensor,
                            Converter = ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedItem,
                            Path = new PropertyPath(path)
                        };
                        IPMIPage.ipmipage.TemperatureStr[tempcount].SetBinding(TextBlock.ForegroundProperty, binding);
                        if (WithSD5)
                        {
                            IPMIPage.ipmipage.SetIPMICFGLimit(sdr.id, "hiLimit", IPMIPage.ipmipage.TemperatureBox[tempcount].SelectedItem);
                        }
                        IPMIPage.ipmipage.TemperatureBox[tempcount].SaveIndex();
                    }
                    tempcount++;
                }
                else if (sdr.sensortype == SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[fancount] != null)
                {
                    if (IPMIPage.ipmipage.FanBox[fancount].IsChanged)
                    {
                        binding = new Binding {
                            Source = sensor,
                            Converter = RPMConverter,
                            Path = new PropertyPath(path)
                        };
                        IPMIPage.ipmipage.FanStr[fancount].SetBinding(TextBlock.TextProperty, binding);
                        binding = new Binding {
                            Source = sensor,
                            Converter = ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FanBox[fancount].SelectedItem,
                            Path = new PropertyPath(path)
                        };
                        IPMIPage.ipmipage.FanStr[fancount].SetBinding(TextBlock.ForegroundProperty, binding);
                        if (WithSD5)
                        {
                            IPMIPage.ipmipage.SetIPMICFGLimit(sdr.id, "lowLimit", IPMIPage.ipmipage.FanBox[fancount].SelectedItem);
                        }
                        IPMIPage.ipmipage.FanBox[fancount].SaveIndex();
                    }
                    fancount++;
                }
                index++;
            }
        }
        #endregion IPMI Page
    }
}
