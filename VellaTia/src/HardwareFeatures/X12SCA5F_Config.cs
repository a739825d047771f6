/*
 * Builds and maintains the sensor pages for this hardware configuration. On the IPMI page, each
 * temperature and fan row has a label, a live value bound to sensor.Sensors[n] and a threshold
 * combo box; voltages go into two columns, and drive temperatures at three fixed bus locations are
 * copied into the shared sensor object. Every pass walks Features.SDRIDstrings2 up to its first
 * null, using separate temperature, fan and voltage counters for the IPMIPage arrays and a running
 * index for the binding path. Thresholds are read from IPMICFG data or the INI file on load, saved
 * by IPMISaveCFGINI and sent by IPMIApply. DynamicLoadUI sets visibility flags and queues the page
 * rebuilds on the pages' dispatchers.
 */
namespace VellaTia.HardwareFeatures
{
    using System;
    using System.Linq;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.Management;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;

    public class X12SCA5F_Config : HardwareFeatures
    {
        public object Owner { get; private set; }
        /// <summary>
        /// Shared hardware objects taken from the main window in the constructor; sensor is the
        /// binding source for every value and colour binding in this class.
        /// </summary>
        VellaTia.CPU.CPU cpu;
        VellaTia.PCH.PCH pch;
        VellaTia.Chipset.Chipset chipset;
        VellaTia.Sensor.Sensor sensor;
        /// <summary>
        /// Created anew by ShowIPMIPageHelpNote and appended to by AddIPMIPageHelpNote, so calling
        /// AddIPMIPageHelpNote before any ShowIPMIPageHelpNote throws a NullReferenceException.
        /// </summary>
        TextBlock IPMIPageHelpNoteStr;
        /// <summary>
        /// Number of voltage rows made by the last rebuild in LoadVoltagePage; a rebuild happens
        /// only when IPMI.VoltCount differs from it, and DisplayVoltageCanvas places exactly this
        /// many rows.
        /// </summary>
        int voltageitemcount = 0;

        char[] spacechar = new char[] { ' ' };

        /// <summary>
        /// BusDevFun values of the three drive slots whose temperatures RefreshDiskSmartInfo copies
        /// into sensor.M2_SSD1Temp to M2_SSD3Temp; drives reporting any other location are ignored.
        /// </summary>
        const uint M2_SSD1_Location = 0x1B04;
        const uint M2_SSD2_Location = 0x1D00;
        const uint M2_SSD3_Location = 0x600;
        /// <summary>
        /// Row origin and pitch shared by the placement helpers: row i is drawn at top locY + i *
        /// dY, so dY (0x19, 25 px) is the line height. LoadIPMIPage sets locX and locY, and
        /// DisplayVoltageCanvas sets locY, before rows are placed.
        /// </summary>
        int locX = 0;
        int locY = 0x25;
        int dY = 0x19;
        /// <summary>
        /// Label colour used by the PreAdd helpers; LoadIPMIPage resets it to white before each
        /// column.
        /// </summary>
        System.Windows.Media.Color forecolor = System.Windows.Media.Colors.White;

        /// <summary>
        /// Separate locks for IPMIDynamicLoadUI and VoltageDynamicLoadUI. Each one covers only the
        /// work done before queuing, not the queued UI work, which runs later on a dispatcher.
        /// </summary>
        object IPMImLock = new object();
        object VoltagemLock = new object();

        /// <summary>
        /// Reads the shared objects from MainWindow.MainWin and touches CPUPage.cpupage, so both
        /// must exist before construction. It also creates the converters used by the IPMI bindings
        /// and sizes IPMISensorVisible to one flag per possible SDR entry.
        /// </summary>
        public X12SCA5F_Config()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;

            // The turbo mode label and box are hidden and disabled on the CPU page for this
            // configuration.
            CPUPage.cpupage.TurboModeStr.Visibility = System.Windows.Visibility.Hidden;
            CPUPage.cpupage.TurboModeStr.IsEnabled = false;
            CPUPage.cpupage.TurboMode_Box.Visibility = System.Windows.Visibility.Hidden;
            CPUPage.cpupage.TurboMode_Box.IsEnabled = false;

            RPMConverter = new RPMTemplate();
            ColorLoCritConverter = new ColorLoCritTemplate();
            ColorHiCritConverter = new ColorHiCritTemplate();
            IPMISensorVisible = new bool[(int)Features.MAX_SDR_COUNT];
        }

        /// <summary>
        /// Creates a Calibri text block with the given name, text, width, font size and colours,
        /// places it at (left, top) on the memory page's DIMM canvas, and hands it back through the
        /// ref parameter so the caller can keep updating it.
        /// </summary>
        void AddTextBlockToDIMMCanvas(ref TextBlock txtblock, string name, int left, int top, int width, int px,
            string txt, Color color, Color bkcolor)
        {
            txtblock = new TextBlock();
            txtblock.FontStyle = FontStyles.Normal;
            txtblock.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            txtblock.FontSize = px;
            txtblock.Name = name;
            txtblock.Text = txt;
            txtblock.Width = width;
            txtblock.Foreground = new System.Windows.Media.SolidColorBrush(color);
            txtblock.Background = new System.Windows.Media.SolidColorBrush(bkcolor);
            txtblock.TextAlignment = TextAlignment.Left;
            Canvas.SetLeft(txtblock, left);
            Canvas.SetTop(txtblock, top);
            MemoryPage.memorypage.DIMMCanvas.Children.Add(txtblock);

            return;
        }


        /// <summary>
        /// Places one temperature row: label at locX, live value at locX + gap1, threshold box at
        /// locX + gap2, all at top locY + i * dY. With LoadIPMIPage's values (locY 33, gaps 145 and
        /// 195), row 2 sits at top 83. The label and box must already exist from
        /// PreAddTempToIPMICanvas; only the value block is created here, on first use.
        /// </summary>
        private void AddIPMITempToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            if (IPMIPage.ipmipage.TemperatureStr[i] == null)
            {
                IPMIPage.ipmipage.TemperatureStr[i] = new TextBlock();
                IPMIPage.ipmipage.TemperatureStr[i].FontStyle = System.Windows.FontStyles.Normal;
                IPMIPage.ipmipage.TemperatureStr[i].FontFamily = new System.Windows.Media.FontFamily("Consolas");
                IPMIPage.ipmipage.TemperatureStr[i].FontSize = 15;
                IPMIPage.ipmipage.TemperatureStr[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                IPMIPage.ipmipage.TemperatureStr[i].Foreground = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.TemperatureStr[i].Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            }

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureLabel[i], locY + i * dY);

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureStr[i], locY + i * dY);

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureBox[i], locY + i * dY);

            // If the row is already on the canvas, its elements are only moved, because adding a
            // WPF element that already has a parent throws.
            if (IsAdded == false)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureLabel[i]);
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureStr[i]);
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureBox[i]);
            }
        }

        /// <summary>
        /// Builds the label and threshold box for temperature row idx without putting them on the
        /// canvas. The box holds "Disable" at index 0, then lolimit to hilimit in steps of step, so
        /// index k (k ≥ 1) stands for lolimit + (k - 1) * step. If lolimit exceeds hilimit, only
        /// "Disable" is added.
        /// </summary>
        private void PreAddTempToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock NumTxtBlk2 = new TextBlock();

            NumTxtBlk2.FontStyle = System.Windows.FontStyles.Normal;
            NumTxtBlk2.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            NumTxtBlk2.FontSize = 15;
            NumTxtBlk2.Text = txt1;
            NumTxtBlk2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            NumTxtBlk2.Foreground = new System.Windows.Media.SolidColorBrush(forecolor);
            NumTxtBlk2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

            MiscLIB.MyComboBox EditTextBox2 = new MiscLIB.MyComboBox();
            EditTextBox2.FontStyle = System.Windows.FontStyles.Normal;
            EditTextBox2.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            EditTextBox2.FontSize = 12;
            EditTextBox2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            EditTextBox2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black); ;
            EditTextBox2.Width = 70;
            EditTextBox2.Height = 24;
            EditTextBox2.MaxDropDownHeight = 95;
            // A virtualizing panel creates item containers only for visible entries, which matters
            // for long ranges such as the fan list.
            EditTextBox2.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            EditTextBox2.Items.Add("Disable");

            for (int i = lolimit; i <= hilimit; i += step)
            {
                EditTextBox2.Items.Add(i.ToString());
            }

            IPMIPage.ipmipage.TemperatureLabel[idx] = NumTxtBlk2;
            IPMIPage.ipmipage.TemperatureBox[idx] = EditTextBox2;
        }

        /// <summary>
        /// Fan version of AddIPMITempToIPMICanvas, using the FanLabel, FanStr and FanBox arrays;
        /// LoadIPMIPage passes locX 325 and gaps 85 and 165, putting the value at x 410 and the box
        /// at x 490.
        /// </summary>
        private void AddIPMIFanToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            if (IPMIPage.ipmipage.FanStr[i] == null)
            {
                IPMIPage.ipmipage.FanStr[i] = new TextBlock();
                IPMIPage.ipmipage.FanStr[i].FontStyle = System.Windows.FontStyles.Normal;
                IPMIPage.ipmipage.FanStr[i].FontFamily = new System.Windows.Media.FontFamily("Consolas");
                IPMIPage.ipmipage.FanStr[i].FontSize = 15;
                IPMIPage.ipmipage.FanStr[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                IPMIPage.ipmipage.FanStr[i].Foreground = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.FanStr[i].Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            }

            Canvas.SetLeft(IPMIPage.ipmipage.FanLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.FanLabel[i], locY + i * dY);

            Canvas.SetLeft(IPMIPage.ipmipage.FanStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.FanStr[i], locY + i * dY);

            Canvas.SetLeft(IPMIPage.ipmipage.FanBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.FanBox[i], locY + i * dY);

            if (IsAdded == false)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanLabel[i]);
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanStr[i]);
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanBox[i]);
            }
        }

        /// <summary>
        /// Fan version of PreAddTempToIPMICanvas; LoadIPMIPage calls it with step 100, so index k
        /// (k ≥ 1) means WarningRPMMin + (k - 1) * 100.
        /// </summary>
        private void PreAddFanToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock NumTxtBlk2 = new TextBlock();

            NumTxtBlk2.FontStyle = System.Windows.FontStyles.Normal;
            NumTxtBlk2.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            NumTxtBlk2.FontSize = 15;
            NumTxtBlk2.Text = txt1;
            NumTxtBlk2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            NumTxtBlk2.Foreground = new System.Windows.Media.SolidColorBrush(forecolor);
            NumTxtBlk2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

            MiscLIB.MyComboBox EditTextBox2 = new MiscLIB.MyComboBox();
            EditTextBox2.FontStyle = System.Windows.FontStyles.Normal;
            EditTextBox2.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            EditTextBox2.FontSize = 12;
            EditTextBox2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            EditTextBox2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black); ;
            EditTextBox2.Width = 70;
            EditTextBox2.Height = 24;
            EditTextBox2.MaxDropDownHeight = 95;
            EditTextBox2.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            EditTextBox2.Items.Add("Disable");

            for (int i = lolimit; i <= hilimit; i += step)
            {
                EditTextBox2.Items.Add(i.ToString());
            }

            IPMIPage.ipmipage.FanLabel[idx] = NumTxtBlk2;
            IPMIPage.ipmipage.FanBox[idx] = EditTextBox2;
        }

        /// <summary>
        /// Shows the shared PCIeM2tag pop-up for the text block under the mouse; its Tag, "1" to
        /// "4", picks PCIeM2M1 to PCIeM2M4. An empty or null string, or any other tag, leaves the
        /// previous text in place, but the pop-up is made visible in every case.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, MouseEventArgs e)
        {
            string str_tag = (sender as TextBlock).Tag.ToString();

            if (str_tag == "1" && !string.IsNullOrEmpty(PCIeM2M1))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M1;
            }
            else if (str_tag == "2" && !string.IsNullOrEmpty(PCIeM2M2))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M2;
            }
            else if (str_tag == "3" && !string.IsNullOrEmpty(PCIeM2M3))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M3;
            }
            else if (str_tag == "4" && !string.IsNullOrEmpty(PCIeM2M4))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M4;
            }

            IPMIPage.ipmipage.PCIeM2tag.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Only hides the pop-up; its text stays as it was for the next MouseEnter.
        /// </summary>
        private void PCIeM2tag_MouseLeave(object sender, MouseEventArgs e)
        {
            IPMIPage.ipmipage.PCIeM2tag.Visibility = System.Windows.Visibility.Hidden;
        }


        /// <summary>
        /// Appends one line to the help text: two spaces of indent plus either the key itself or,
        /// when findresource is true, the application resource under that key (FindResource throws
        /// if the key is missing). An empty or null key adds just the line break, giving a blank
        /// line.
        /// </summary>
        internal void AddIPMIPageHelpNote(string key, bool findresource = false)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (findresource)
                    IPMIPageHelpNoteStr.Inlines.Add("  " + Application.Current.FindResource(key).ToString());
                else
                    IPMIPageHelpNoteStr.Inlines.Add("  " + key);
            }
            IPMIPageHelpNoteStr.Inlines.Add(new LineBreak());
        }

        /// <summary>
        /// Puts a new text block into the help pane and fills it with the BMC heading resource, a
        /// blank line, then the IPv4 address, MAC address and version read from MainWin.iProtocol.
        /// Because each call starts a new block, lines do not build up across calls.
        /// </summary>
        internal override void ShowIPMIPageHelpNote()
        {
            IPMIPageHelpNoteStr = new TextBlock();
            IPMIPageHelpNoteStr.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            IPMIPageHelpNoteStr.TextWrapping = TextWrapping.Wrap;
            IPMIPageHelpNoteStr.FontSize = 13;
            IPMIPageHelpNoteStr.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            IPMIPageHelpNoteStr.HorizontalAlignment = HorizontalAlignment.Left;
            IPMIPageHelpNoteStr.VerticalAlignment = VerticalAlignment.Top;
            MainWindow.MainWin.HelpScrollViewer.Content = IPMIPageHelpNoteStr;

            AddIPMIPageHelpNote("IPMI_BMCinfo", true);
            AddIPMIPageHelpNote("", false);
            AddIPMIPageHelpNote(string.Format("IPv4 Address: {0}", MainWindow.MainWin.iProtocol.IPv4Address), false);
            AddIPMIPageHelpNote(string.Format("MAC Address: {0}", MainWindow.MainWin.iProtocol.MACAddress), false);
            AddIPMIPageHelpNote(string.Format("Version: {0}", MainWindow.MainWin.iProtocol.BMCVersion), false);
        }

        /// <summary>
        /// Builds and refreshes the IPMI page in three passes. The first creates a label and box
        /// for every temperature and fan entry not yet built; the second places temperature rows in
        /// the left column, the third fan rows in the right. Only rows newly added to the canvas
        /// get their threshold loaded, their box selection set and their bindings created; rows
        /// already there are just moved.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            int temp_cnt = 0;
            int fan_cnt = 0;

            foreach (var it in Features.SDRIDstrings2)
            {
                // The list ends at its first null entry; later slots are not examined.
                if (it == null)
                    break;

                if (it.sensortype == Features.SDRSensorType.Temperature)
                {
                    // Rows built on an earlier load are kept, so labels and combo items are
                    // created only once per row index.
                    if (IPMIPage.ipmipage.TemperatureLabel[temp_cnt] == null)
                    {
                        PreAddTempToIPMICanvas(temp_cnt, it.id, IPMIPage.ipmipage.WarningTemperature,
                            IPMIPage.ipmipage.WarningTemperatureMax, 1);
                    }
                    ++temp_cnt;
                }
                else if (it.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[fan_cnt] == null)
                    {
                        PreAddFanToIPMICanvas(fan_cnt, it.id, IPMIPage.ipmipage.WarningRPMMin,
                            IPMIPage.ipmipage.WarningRPMMax, 100);
                    }
                    ++fan_cnt;
                }
            }

            // PageAdded is recomputed for each row; PageReady turns true once any row is newly
            // added and decides the final UpdateLayout.
            bool PageAdded = false;
            bool PageReady = false;

            // Left column for temperatures: x from MainWindow.PageFirstLeft, first row at top 33
            // (0x21).
            locX = MainWindow.PageFirstLeft;
            locY = 0x21;
            forecolor = System.Windows.Media.Colors.White;

            int s = 0;
            temp_cnt = 0;

            Canvas.SetLeft(IPMIPage.ipmipage.HiCriticalTag, 227);

            foreach (var sensor_id in Features.SDRIDstrings2)
            {
                if (sensor_id == null)
                    break;

                // s counts every SDR entry, not just temperatures, so Sensors[s] points at this
                // entry's reading. A temperature that is entry 5 in the list but the second
                // temperature row fills row 1 and binds to Sensors[5].
                string SensorStr = string.Format("Sensors[{0}]", s);

                if (sensor_id.sensortype == Features.SDRSensorType.Temperature &&
                    IPMIPage.ipmipage.TemperatureLabel[temp_cnt] != null)
                {
                    // The label's presence on the canvas stands for the whole row, since its three
                    // elements are always added together.
                    PageAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.TemperatureLabel[temp_cnt]);

                    AddIPMITempToIPMICanvas(PageAdded, temp_cnt, 145, 195);

                    if (PageAdded == false)
                    {
                        // ReadIPMICFG2 is queried for each new row; if it succeeds, the sensor's
                        // own warning value is checked, otherwise the threshold comes from the INI
                        // file.
                        IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();

                        if (IPMIPage.ipmipage.IPMICFGExist == true)
                        {
                            try
                            {
                                int x = (int)sensor_id.warning;
                                // Zero means disabled and is kept; a negative value, or one
                                // outside WarningTemperature..WarningTemperatureMax, falls back to
                                // the sensor's highlimit.
                                if (x < 0 || (x > 0 && ((x < IPMIPage.ipmipage.WarningTemperature) ||
                                    (x > IPMIPage.ipmipage.WarningTemperatureMax))))
                                {
                                    sensor_id.warning = (int)sensor_id.highlimit;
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
                                // The INI key is the label text, which PreAddTempToIPMICanvas set
                                // to the sensor id, the same key IPMISaveCFGINI writes. A missing
                                // key gives -1 and so falls back to highlimit, while zero or an
                                // in-range value is used as is.
                                int x = INIFile.ReadIntWithDefault("Config",
                                    IPMIPage.ipmipage.TemperatureLabel[temp_cnt].Text, IPMIPage.ipmipage.cfgini, "-1");
                                if (x < 0 || (x > 0 && ((x < IPMIPage.ipmipage.WarningTemperature) ||
                                    (x > IPMIPage.ipmipage.WarningTemperatureMax))))
                                {
                                    sensor_id.warning = (int)sensor_id.highlimit;
                                }
                                else
                                {
                                    sensor_id.warning = x;
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Both 0 and -1 select "Disable" at index 0.
                        if ((0 == sensor_id.warning) || (-1 == sensor_id.warning))
                        {
                            IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedIndex = 0;
                        }
                        else
                        {
                            // Maps the threshold onto the step-1 list that starts at
                            // WarningTemperature: with a WarningTemperature of 40, a warning of 70
                            // gives 70 - 40 + 1 = 31, the entry "70".
                            IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedIndex =
                            (int)sensor_id.warning - IPMIPage.ipmipage.WarningTemperature + 1;
                        }
                        if (IPMIPage.ipmipage.TemperatureBox[temp_cnt] != null)
                            IPMIPage.ipmipage.TemperatureBox[temp_cnt].SaveIndex();
                        PageReady = true;

                        // The value text is bound to this entry's reading and formatted by the
                        // main window's IPMI converter.
                        Binding b1 = new Binding()
                        {
                            Source = sensor,
                            Converter = MainWindow.MainWin.ipmiconverter,
                            Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
                        };
                        IPMIPage.ipmipage.TemperatureStr[temp_cnt].SetBinding(TextBlock.TextProperty, b1);

                        // The colour binding gets the selected threshold as ConverterParameter.
                        // That parameter is fixed when the binding is built, so a later change in
                        // the box takes effect only after IPMIApply rebuilds this binding.
                        Binding b2 = new Binding()
                        {
                            Source = sensor,
                            Converter = ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedItem,
                            Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
                        };
                        IPMIPage.ipmipage.TemperatureStr[temp_cnt].SetBinding(TextBlock.ForegroundProperty, b2);
                    }

                    ++temp_cnt;
                }
                ++s;
            }

            // Right column for fans: labels at x 325, first row at top 33.
            locX = 325;
            locY = 33;
            forecolor = System.Windows.Media.Colors.White;

            s = 0;
            fan_cnt = 0;

            Canvas.SetLeft(IPMIPage.ipmipage.LoCriticalTag, 500);

            foreach (var sensor_id in Features.SDRIDstrings2)
            {
                if (sensor_id == null)
                    break;

                string SensorStr = string.Format("Sensors[{0}]", s);

                if (sensor_id.sensortype == Features.SDRSensorType.Fan &&
                    IPMIPage.ipmipage.FanLabel[fan_cnt] != null)
                {
                    PageAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FanLabel[fan_cnt]);
                    AddIPMIFanToIPMICanvas(PageAdded, fan_cnt, 85, 165);
                    if (PageAdded == false)
                    {
                        IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();

                        if (IPMIPage.ipmipage.IPMICFGExist == true)
                        {
                            try
                            {
                                int x = (int)sensor_id.warning;
                                // With IPMICFG data, a negative warning, or a nonzero one outside
                                // WarningRPM..WarningRPMMax, becomes WarningRPM. A valid value is
                                // rounded down to a multiple of 100 to match the box steps, so
                                // 1250 becomes 1200.
                                if (x < 0 || (x > 0 && ((x < IPMIPage.ipmipage.WarningRPM) ||
                                        (x > IPMIPage.ipmipage.WarningRPMMax))))
                                {
                                    sensor_id.warning = (int)IPMIPage.ipmipage.WarningRPM;
                                }
                                else
                                {
                                    sensor_id.warning = x / 100 * 100;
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
                                // Without IPMICFG data, the INI value under the sensor id is used.
                                // A missing key (-1), or a nonzero value outside
                                // WarningRPMMin..WarningRPMMax, falls back to the sensor's
                                // lowlimit; this path does not round.
                                int x = INIFile.ReadIntWithDefault("Config", sensor_id.id, IPMIPage.ipmipage.cfgini, "-1");
                                if (x < 0 || (x > 0 && ((x < IPMIPage.ipmipage.WarningRPMMin) ||
                                        (x > IPMIPage.ipmipage.WarningRPMMax))))
                                {
                                    sensor_id.warning = (int)sensor_id.lowlimit;
                                }
                                else
                                {
                                    sensor_id.warning = x;
                                }
                            }
                            catch
                            {
                            }
                        }

                        // Zero or below shows "Disable"; a positive value under WarningRPMMin is
                        // raised to it, so the index cannot drop below 1.
                        if (0 >= (int)sensor_id.warning)
                        {
                            IPMIPage.ipmipage.FanBox[fan_cnt].SelectedIndex = 0;
                        }
                        else
                        {
                            if ((int)sensor_id.warning < IPMIPage.ipmipage.WarningRPMMin)
                            {
                                sensor_id.warning = IPMIPage.ipmipage.WarningRPMMin;
                            }

                            // With a WarningRPMMin of 500, a warning of 1250 gives (1250 - 500) /
                            // 100 + 1 = 8, the entry "1200", because integer division drops the
                            // remainder.
                            IPMIPage.ipmipage.FanBox[fan_cnt].SelectedIndex =
                                ((int)sensor_id.warning - IPMIPage.ipmipage.WarningRPMMin) / 100 + 1;
                        }

                        if (IPMIPage.ipmipage.FanBox[fan_cnt] != null)
                            IPMIPage.ipmipage.FanBox[fan_cnt].SaveIndex();
                        PageReady = true;

                        Binding b1 = new Binding()
                        {
                            Source = sensor,
                            Converter = RPMConverter,
                            Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
                        };
                        IPMIPage.ipmipage.FanStr[fan_cnt].SetBinding(TextBlock.TextProperty, b1);

                        Binding b2 = new Binding()
                        {
                            Source = sensor,
                            Converter = ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FanBox[fan_cnt].SelectedItem,
                            Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
                        };
                        IPMIPage.ipmipage.FanStr[fan_cnt].SetBinding(TextBlock.ForegroundProperty, b2);
                    }

                    ++fan_cnt;
                }
                ++s;
            }

            // Layout is forced once, after all new rows have been added, rather than per row.
            if (PageReady == true)
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
        }

        /// <summary>
        /// Refreshes the SMART data, then copies each drive's temperature into the
        /// sensor.M2_SSDnTemp property matching its BusDevFun. At most 56 pool entries are scanned,
        /// stopping at the first with PhysicalDriveId -1; entries with no serial number are
        /// skipped. If two drives report the same location, the later one wins.
        /// </summary>
        internal override void RefreshDiskSmartInfo()
        {
            MainWindow.MainWin.diskinfo.RefreshSmartInfo();

            for (int i = 0; i < 56; i++)
            {
                if (MainWindow.MainWin.diskinfo.diskinfopool[i].PhysicalDriveId == -1)
                    break;
                if (!string.IsNullOrEmpty(MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber))
                {
                    switch (MainWindow.MainWin.diskinfo.diskinfopool[i].BusDevFun)
                    {
                        case M2_SSD1_Location:
                            sensor.M2_SSD1Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            break;
                        case M2_SSD2_Location:
                            sensor.M2_SSD2Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            break;
                        case M2_SSD3_Location:
                            sensor.M2_SSD3Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets every built temperature and fan box from the sensors' own limits, without touching
        /// the INI file or the IPMICFG data. The row counters advance only for rows that have a
        /// label, matching the numbering of LoadIPMIPage.
        /// </summary>
        internal override void ThermalDefaultSetting()
        {
            int temp_cnt = 0;
            int fan_cnt = 0;

            foreach (var sensor_id in Features.SDRIDstrings2)
            {
                if (sensor_id == null)
                    break;

                if (sensor_id.sensortype == Features.SDRSensorType.Temperature &&
                    IPMIPage.ipmipage.TemperatureLabel[temp_cnt] != null)
                {
                    try
                    {
                        // A status of 0 selects "Disable"; otherwise highlimit is mapped with the
                        // same step-1 formula as LoadIPMIPage. Any exception during the mapping
                        // also falls back to "Disable".
                        if (sensor_id.status == 0)
                            IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedIndex = 0;
                        else
                            IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedIndex =
                            (int)sensor_id.highlimit - IPMIPage.ipmipage.WarningTemperature + 1;
                    }
                    catch
                    {
                        IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedIndex = 0;
                    }
                    ++temp_cnt;
                }
                else if (sensor_id.sensortype == Features.SDRSensorType.Fan &&
                    IPMIPage.ipmipage.FanLabel[fan_cnt] != null)
                {
                    try
                    {
                        if ((int)sensor_id.lowlimit < 0)
                        {
                            IPMIPage.ipmipage.FanBox[fan_cnt].SelectedIndex = 0;
                        }
                        else if ((int)sensor_id.lowlimit < IPMIPage.ipmipage.WarningRPM)
                        {
                            // A lowlimit below WarningRPM is raised to it and stored back into the
                            // sensor entry.
                            sensor_id.lowlimit = IPMIPage.ipmipage.WarningRPM;
                        }
                        // Maps 500 to index 1 and each further 100 to the next entry: a lowlimit
                        // of 1200 gives 1200 / 100 - 5 + 1 = 8.
                        IPMIPage.ipmipage.FanBox[fan_cnt].SelectedIndex =
                        (int)sensor_id.lowlimit / 100 - 5 + 1;
                    }
                    catch
                    {
                        IPMIPage.ipmipage.FanBox[fan_cnt].SelectedIndex = 0;
                    }
                    ++fan_cnt;
                }
            }
        }



        /// <summary>
        /// Binds voltage row index to reading i of sensor.Sensors: the text through the main
        /// window's voltage converter, the colour through its voltage colour converter. i is the
        /// entry's position in Features.SDRIDstrings2; index is its row among the voltage entries.
        /// </summary>
        private void VoltageSetBinding(int i, int index)
        {
            string SensorStr = string.Format("Sensors[{0}]", i);

            Binding b1 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.voltageconverter,
                Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
            };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.TextProperty, b1);

            Binding b2 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.voltagecolorconverter,
                Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
            };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.ForegroundProperty, b2);
        }

        /// <summary>
        /// Creates and binds the name and value blocks for voltage row index on first use; a row
        /// that already exists keeps its blocks and bindings. Nothing is added to a canvas here;
        /// DisplayVoltageCanvas does that.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int i, int index, string str)
        {
            if (IPMIPage.ipmipage.VoltageLabel[index] == null)
            {
                TextBlock NumTxtBlk2 = new TextBlock();

                NumTxtBlk2.FontStyle = System.Windows.FontStyles.Normal;
                NumTxtBlk2.FontSize = 15;
                NumTxtBlk2.Width = 160;
                NumTxtBlk2.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                NumTxtBlk2.Text = Features.SDRIDstrings2[i].id;
                NumTxtBlk2.TextAlignment = System.Windows.TextAlignment.Left;
                NumTxtBlk2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                NumTxtBlk2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                NumTxtBlk2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

                IPMIPage.ipmipage.VoltageLabel[index] = NumTxtBlk2;

                NumTxtBlk2 = new TextBlock();
                NumTxtBlk2.FontStyle = System.Windows.FontStyles.Normal;
                NumTxtBlk2.FontSize = 15;
                // The monospaced font, fixed width and right alignment keep the formatted values
                // in a straight column.
                NumTxtBlk2.Width = 60;
                NumTxtBlk2.FontFamily = new System.Windows.Media.FontFamily("Consolas");
                NumTxtBlk2.Text = str;
                NumTxtBlk2.TextAlignment = System.Windows.TextAlignment.Right;
                NumTxtBlk2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                NumTxtBlk2.Foreground = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(122, 198, 223));
                NumTxtBlk2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

                IPMIPage.ipmipage.VoltageStr[index] = NumTxtBlk2;

                VoltageSetBinding(i, index);
            }
        }
        /// <summary>
        /// Places every built voltage row in one of two columns by the sorted position of its name.
        /// The first half of IPMI.VoltCount positions, rounded up, goes in the left column (label
        /// at x1, value at x2), the rest in the right (x3, x4). Rows are added to VoltageCanvas
        /// here, so the canvas must be cleared first, as LoadVoltagePage does.
        /// </summary>
        void DisplayVoltageCanvas(int x1, int x2, int x3, int x4)
        {
            {
                int x, y;
                int total_index = 0;

                // Sorting first ties each row's place to its name, not to its order in the SDR
                // list.
                IPMIPage.ipmipage.VoltageOrder.Sort();
                for (total_index = 0; total_index < voltageitemcount; total_index++)
                {
                    int n = IPMIPage.ipmipage.VoltageOrder.IndexOf(IPMIPage.ipmipage.VoltageLabel[total_index].Text);
                    // With a VoltCount of 7 the split is (7 + 1) / 2 = 4: positions 0 to 3 fill
                    // the left column, and position 5 becomes row 1 of the right column, at top 5
                    // + 1 * 25 = 30.
                    int v = (VellaTia.IPMI.IPMI.VoltCount + 1) / 2;

                    if (n >= v)
                    {
                        x = x3; y = x4;
                        v = n - v;
                    }
                    else
                    {
                        x = x1; y = x2;
                        v = n;
                    }

                    locY = 5;
                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[total_index], x);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[total_index], locY + v * dY);
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[total_index]);

                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[total_index], y);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[total_index], locY + v * dY);
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[total_index]);
                }
            }
        }

        /// <summary>
        /// Sets the voltage number format, so 1.05 shows as "  1.05V" (right-aligned in six
        /// characters), and rebuilds the page only when IPMI.VoltCount differs from the row count
        /// of the last build.
        /// </summary>
        internal override void LoadVoltagePage()
        {
            MainWindow.MainWin.voltageconverter.VoltageFormat = "{0,6:0.00}V";

            if (VellaTia.IPMI.IPMI.VoltCount != voltageitemcount)
            {
                IPMIPage.ipmipage.VoltageOrder.Clear();
                // Clearing the canvas removes the old rows so DisplayVoltageCanvas can add them
                // again without a duplicate-parent error; the text blocks stay in the IPMIPage
                // arrays and are reused.
                VoltagePage.voltagepage.VoltageCanvas.Children.Clear();

                voltageitemcount = 0;
                for (int i = 0; i < Features.MAX_SDR_COUNT; i++)
                {
                    if (Features.SDRIDstrings2[i] == null)
                    break;

                    if (Features.SDRIDstrings2[i].sensortype == Features.SDRSensorType.Voltage)
                    {
                        IPMIPage.ipmipage.VoltageOrder.Add(Features.SDRIDstrings2[i].id);
                        // i is the entry's SDR position; voltageitemcount is its row number.
                        AddTextBlockToVoltageCanvas(i, voltageitemcount, "0.00V");
                        voltageitemcount++;
                    }
                }

                // The height fits the left column's row count, rounded up: 7 rows give (7 + 1) / 2
                // * 25 = 100.
                VoltagePage.voltagepage.VoltageCanvas.Height = (voltageitemcount + 1) / 2 * dY;

                // Fixed x positions for the label and value of the left (PageFirstLeft, 186) and
                // right (326, 487) columns.
                DisplayVoltageCanvas(MainWindow.PageFirstLeft, 186, 326, 487);
            }

        }

        /// <summary>
        /// Requests the voltage rebuild, then the IPMI rebuild; both run later on the pages'
        /// dispatchers, and the IPMI part may return early without queuing anything.
        /// </summary>
        internal override void DynamicLoadUI()
        {
            VoltageDynamicLoadUI();
            IPMIDynamicLoadUI();
        }

        /// <summary>
        /// Marks each SDR entry whose current reading parses to a value above zero as visible.
        /// Then, if temperature or fan sensors exist and their total differs from
        /// HardwareFeatures.IPMIUIcounter, it queues a canvas resize and IPMIPage's LoadIPMIPage on
        /// the UI thread. Flags are only ever set to true here.
        /// </summary>
        private void IPMIDynamicLoadUI()
        {
            lock (IPMImLock)
            {
                int s = 0;

                foreach (var sensor_id in Features.SDRIDstrings2)
                {
                    if (sensor_id == null)
                        break;

                    try
                    {
                        double SensorValue = 0;
                        // A reading that fails to parse leaves SensorValue at 0, and any exception
                        // from the lookup is swallowed, so such entries just stay unmarked.
                        double.TryParse(sensor.Sensors[s].ToString(), out SensorValue);
                        if (SensorValue > 0)
                        {
                            IPMISensorVisible[s] = true;
                        }
                    }
                    catch
                    {
                    }
                    ++s;
                }

                if ((VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount) == 0)
                    return;

                if ((VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount) == HardwareFeatures.IPMIUIcounter)
                    return; //UI already generated


                HardwareFeatures.IPMIUIcounter = VellaTia.IPMI.IPMI.TempCount;

                Action<string> Delegate = delegate (string _m)
                {
                    //Executed inside UIThread
                    if (VellaTia.IPMI.IPMI.TempCount <= 10)
                    {
                        // Ten temperature rows fit in 285 px; each extra row adds 25 px (one dY),
                        // so 14 temperatures give 285 + 25 * 4 = 385.
                        IPMIPage.ipmipage.IPMICanvas.Height = 285;
                    }
                    else
                    {
                        IPMIPage.ipmipage.IPMICanvas.Height = 285 + 25 * (VellaTia.IPMI.IPMI.TempCount - 10);
                    }
                    IPMIPage.ipmipage.LoadIPMIPage();
                };

                // Send is the highest dispatcher priority, so this runs ahead of other queued
                // work. BeginInvoke returns at once, so the lock is released before the delegate
                // runs.
                IPMIPage.ipmipage.Dispatcher.BeginInvoke(Delegate, System.Windows.Threading.DispatcherPriority.Send, "");
            }
        }

        /// <summary>
        /// Queues LoadVoltagePage and then the page's UISetting on the voltage page's dispatcher at
        /// normal priority; the lock covers only the queuing.
        /// </summary>
        private void VoltageDynamicLoadUI()
        {
            lock (VoltagemLock)
            {
                VoltagePage.voltagepage.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    LoadVoltagePage();
                    VoltagePage.voltagepage.UISetting();
                }));
            }
        }

        /// <summary>
        /// Saves each built temperature and fan threshold from its box to the INI file (section
        /// Config, key = sensor id) and stores it as the sensor's warning. "Disable" does not parse
        /// as a number, so it is saved as 0, which LoadIPMIPage later reads back as disabled. Any
        /// exception ends the save at that point, with no error shown.
        /// </summary>
        internal override void IPMISaveCFGINI()
        {
            try
            {
                int temp_cnt = 0;
                int fan_cnt = 0;

                int val;

                foreach (var sensor_id in Features.SDRIDstrings2)
                {
                    if (sensor_id.sensortype == Features.SDRSensorType.Temperature &&
                        IPMIPage.ipmipage.TemperatureLabel[temp_cnt] != null)
                    {
                        val = 0;
                        int.TryParse(IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedItem.ToString(), out val);
                        sensor_id.warning = (int)val;

                        INIFile.WriteValue("Config", sensor_id.id, val, IPMIPage.ipmipage.cfgini);
                        ++temp_cnt;
                    }
                    else if (sensor_id.sensortype == Features.SDRSensorType.Fan &&
                        IPMIPage.ipmipage.FanLabel[fan_cnt] != null)
                    {
                        val = 0;
                        int.TryParse(IPMIPage.ipmipage.FanBox[fan_cnt].SelectedItem.ToString(), out val);
                        sensor_id.warning = (int)val;

                        INIFile.WriteValue("Config", sensor_id.id, val, IPMIPage.ipmipage.cfgini);
                        ++fan_cnt;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For rows whose box reports IsChanged, rebuilds the value and colour bindings so the
        /// colour converter gets the new threshold. When WithSD5 is true, it also sends the
        /// threshold through SetIPMICFGLimit ("hiLimit" for temperatures, "lowLimit" for fans),
        /// then calls SaveIndex. Other rows are left alone; s counts all entries, as in
        /// LoadIPMIPage.
        /// </summary>
        internal override void IPMIApply(bool WithSD5 = true)
        {
            int s = 0;
            int temp_cnt = 0;
            int fan_cnt = 0;
            foreach (var sensor_id in Features.SDRIDstrings2)
            {
                if (sensor_id == null)
                    break;

                string SensorStr = string.Format("Sensors[{0}]", s);

                if (sensor_id.sensortype == Features.SDRSensorType.Temperature &&
                    IPMIPage.ipmipage.TemperatureLabel[temp_cnt] != null)
                {
                    if (IPMIPage.ipmipage.TemperatureBox[temp_cnt].IsChanged)
                    {
                        Binding b1 = new Binding()
                        {
                            Converter = MainWindow.MainWin.ipmiconverter,
                            Source = sensor,
                            Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
                        };
                        IPMIPage.ipmipage.TemperatureStr[temp_cnt].SetBinding(TextBlock.TextProperty, b1);

                        Binding b2 = new Binding()
                        {
                            Converter = ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedItem,
                            Source = sensor,
                            Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
                        };
                        IPMIPage.ipmipage.TemperatureStr[temp_cnt].SetBinding(TextBlock.ForegroundProperty, b2);
                        if (WithSD5)
                        {
                            IPMIPage.ipmipage.SetIPMICFGLimit(sensor_id.id, "hiLimit",
                            IPMIPage.ipmipage.TemperatureBox[temp_cnt].SelectedItem);
                        }
                        IPMIPage.ipmipage.TemperatureBox[temp_cnt].SaveIndex();
                    }
                    ++temp_cnt;
                }
                else if (sensor_id.sensortype == Features.SDRSensorType.Fan &&
                    IPMIPage.ipmipage.FanLabel[fan_cnt] != null)
                {
                    if (IPMIPage.ipmipage.FanBox[fan_cnt].IsChanged)
                    {
                        Binding b1 = new Binding()
                        {
                            Converter = RPMConverter,
                            Source = sensor,
                            Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
                        };
                        IPMIPage.ipmipage.FanStr[fan_cnt].SetBinding(TextBlock.TextProperty, b1);

                        Binding b2 = new Binding()
                        {
                            Source = sensor,
                            Converter = ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FanBox[fan_cnt].SelectedItem,
                            Path = SensorStr != null ? new PropertyPath(SensorStr) : null,
                        };
                        IPMIPage.ipmipage.FanStr[fan_cnt].SetBinding(TextBlock.ForegroundProperty, b2);
                        if (WithSD5)
                        {
                            IPMIPage.ipmipage.SetIPMICFGLimit(sensor_id.id, "lowLimit",
                                IPMIPage.ipmipage.FanBox[fan_cnt].SelectedItem);
                        }
                        IPMIPage.ipmipage.FanBox[fan_cnt].SaveIndex();
                    }
                    ++fan_cnt;
                }
                ++s;
            }
        }
    }
}
