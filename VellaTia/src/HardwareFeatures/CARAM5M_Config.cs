/*
 * Builds and refreshes the board-specific parts of several WPF pages: the DIMM canvas, the IPMI
 * sensor threshold grid and its help note, the voltage list and the thermal page. The IPMI code
 * walks Features.SDRIDstrings2 twice. The first pass creates a label and a threshold combo box for
 * each temperature or fan slot. The second pass places them on IPMICanvas, picks each initial
 * threshold from the config or INI file, and binds the live readings to the shared sensor object.
 * The voltage and thermal helpers share the mutable layout fields locX, locY, count, forecolor and
 * align, so callers set those fields before each run of Add calls. All page objects are reached
 * through their static instances and MainWindow.MainWin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VellaTia.MiscLIB;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Data;
using System.Windows.Input;

namespace VellaTia.HardwareFeatures
{
    public class CARAM5M_Config : HardwareFeatures
    {
        #region CARA M5M config
        /// <summary>
        /// Row geometry shared by the IPMI and voltage layouts: row n sits at locY + n * dY.
        /// LoadIPMIPage resets locY to 33, so the voltage rows start wherever the last caller left
        /// it.
        /// </summary>
        int locY = 37;
        int dY = 25;
        /// <summary>
        /// Foreground used by the next label the Add helpers create; callers switch it between
        /// white for names and light blue for values.
        /// </summary>
        Color forecolor = Colors.White;

        CPU.CPU cpu;
        PCH.PCH pch;
        Chipset.Chipset chipset;
        Sensor.Sensor sensor;

        /// <summary>
        /// References are copied from MainWindow.MainWin at construction, so the main window must
        /// have set cpu, pch, chipset and sensor before this object is created.
        /// </summary>
        public CARAM5M_Config()
        {
            // Set hardware feature
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;
        }

        #region DIMM
        /// <summary>
        /// Replaces the caller's variable through ref with a new left-aligned Calibri TextBlock and
        /// adds it to the DIMM canvas at (left, top). Calling it twice for the same variable leaves
        /// the earlier block on the canvas.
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
        #endregion

        #region IPMI
        public object Owner { get; private set; }

        int locX;
        /// <summary>
        /// Positions one temperature row: the label at locX, the live reading at locX + gap1 and
        /// the threshold box at locX + gap2, all on top = locY + i * dY. For example, i = 2 with
        /// locY 33 gives top 83. IsAdded only controls whether the elements are appended, so repeat
        /// calls just reposition them. WPF rejects adding an element that already has a parent.
        /// TemperatureLabel[i] and TemperatureBox[i] must already exist from
        /// PreAddTempToIPMICanvas.
        /// </summary>
        private void AddIPMITempToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureLabel[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureLabel[i]);

            // The reading TextBlock is created lazily on first use and kept in the page array, so
            // later layouts reuse it and its bindings.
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
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureStr[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureStr[i]);

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureBox[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureBox[i]);
        }
        /// <summary>
        /// Creates, but does not place, the label and threshold combo box for temperature slot idx.
        /// The box lists "Disable" at index 0, then lolimit to hilimit in step increments. For
        /// example, 60..65 step 1 gives Disable, 60, 61, ..., 65, so index k holds lolimit + (k -
        /// 1) * step. If lolimit &gt; hilimit, only "Disable" is listed.
        /// </summary>
        private void PreAddTempToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock txt1Str = new TextBlock();

            txt1Str.FontStyle = FontStyles.Normal;
            txt1Str.FontFamily = new FontFamily("Calibri");
            txt1Str.FontSize = 15;
            txt1Str.Text = txt1;
            txt1Str.HorizontalAlignment = HorizontalAlignment.Left;
            txt1Str.Foreground = new SolidColorBrush(forecolor);
            txt1Str.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox txt2Str = new MyComboBox();
            txt2Str.FontStyle = FontStyles.Normal;
            txt2Str.FontFamily = new FontFamily("Calibri");
            txt2Str.FontSize = 12;
            txt2Str.Foreground = new SolidColorBrush(Colors.White);
            txt2Str.Background = new SolidColorBrush(Colors.Black);
            txt2Str.Width = 70;
            txt2Str.Height = 24;
            txt2Str.MaxDropDownHeight = 95;    //將下拉框最大高度設為4行高度
            // A virtualizing items panel keeps long ranges, such as fan RPM lists, from generating
            // every item container at once.
            txt2Str.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            txt2Str.Items.Add("Disable");
            for (int i = lolimit; i <= hilimit; i += step)
                txt2Str.Items.Add(i.ToString());

            // Only the page arrays keep these controls; AddIPMITempToIPMICanvas later puts them on
            // the canvas.
            IPMIPage.ipmipage.TemperatureLabel[idx] = txt1Str;
            IPMIPage.ipmipage.TemperatureBox[idx] = txt2Str;
        }

        /// <summary>
        /// Fan counterpart of AddIPMITempToIPMICanvas, with the same column offsets and the same
        /// IsAdded rule, working on the FanLabel, FanStr and FanBox arrays.
        /// </summary>
        private void AddIPMIFanToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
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
                IPMIPage.ipmipage.FanStr[i].HorizontalAlignment = HorizontalAlignment.Left;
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
        /// Fan counterpart of PreAddTempToIPMICanvas; with step 100, index k of the box holds
        /// lolimit + (k - 1) * 100.
        /// </summary>
        private void PreAddFanToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock txt1Str = new TextBlock();
            txt1Str.FontStyle = FontStyles.Normal;
            txt1Str.FontFamily = new FontFamily("Calibri");
            txt1Str.FontSize = 15;
            txt1Str.Text = txt1;
            txt1Str.HorizontalAlignment = HorizontalAlignment.Left;
            txt1Str.Foreground = new SolidColorBrush(forecolor);
            txt1Str.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox txt2Str = new MyComboBox();
            txt2Str.FontStyle = FontStyles.Normal;
            txt2Str.FontFamily = new FontFamily("Calibri");
            txt2Str.FontSize = 12;
            txt2Str.Foreground = new SolidColorBrush(Colors.White);
            txt2Str.Background = new SolidColorBrush(Colors.Black);
            txt2Str.Width = 70;
            txt2Str.Height = 24;
            txt2Str.MaxDropDownHeight = 95;    //將下拉框最大高度設為4行高度
            txt2Str.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            txt2Str.Items.Add("Disable");
            for (int i = lolimit; i <= hilimit; i += step)
                txt2Str.Items.Add(i.ToString());

            IPMIPage.ipmipage.FanLabel[idx] = txt1Str;
            IPMIPage.ipmipage.FanBox[idx] = txt2Str;
        }

        #region PCIe page
        /// <summary>
        /// Hover handler: the sender's Tag "1" to "4" selects which stored string is shown in the
        /// shared PCIeM2tag block. If that string is empty, the previous text stays, but the tag is
        /// still made visible.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, MouseEventArgs e)
        {
            string tag = (sender as TextBlock).Tag.ToString();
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
        /// Target of AddIPMIPageHelpNote; ShowIPMIPageHelpNote creates it, so it must run before
        /// any note is added.
        /// </summary>
        TextBlock IPMIPageHelpNoteStr;
        /// <summary>
        /// Appends one indented line to the help note. With findresource set, key is looked up as
        /// an application resource; otherwise it is shown as given. An empty key adds only the line
        /// break, which gives a blank line.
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
        internal override void ShowIPMIPageHelpNote()
        {
            // A new TextBlock is built each time, so repeated calls replace the help content
            // rather than appending to the old note.
            IPMIPageHelpNoteStr = new TextBlock();
            IPMIPageHelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
            IPMIPageHelpNoteStr.TextWrapping = TextWrapping.Wrap;
            IPMIPageHelpNoteStr.FontSize = 13;
            IPMIPageHelpNoteStr.FontFamily = new FontFamily("Calibri");
            IPMIPageHelpNoteStr.HorizontalAlignment = HorizontalAlignment.Left;
            IPMIPageHelpNoteStr.VerticalAlignment = VerticalAlignment.Top;
            MainWindow.MainWin.HelpScrollViewer.Content = IPMIPageHelpNoteStr;
            AddIPMIPageHelpNote("IPMI_BMCinfo", true);
            AddIPMIPageHelpNote("", false);
            AddIPMIPageHelpNote(string.Format("IPv4 Address: {0}", MainWindow.MainWin.iProtocol.IPv4Address), false);
            AddIPMIPageHelpNote(string.Format("MAC Address: {0}", MainWindow.MainWin.iProtocol.MACAddress), false);
            // Each version byte prints as two uppercase hex digits; for example, 1, 10 and 2
            // become "01.0A.02".
            AddIPMIPageHelpNote(string.Format("Version: {0:X2}.{1:X2}.{2:X2}", MainWindow.MainWin.iProtocol.BMC_Ver_Maj, MainWindow.MainWin.iProtocol.BMC_Ver_Min, MainWindow.MainWin.iProtocol.BMC_Ver_Min2), false);
        }
        #endregion
        /// <summary>
        /// Builds the IPMI threshold grid. Both passes stop at the first null entry of
        /// SDRIDstrings2. The counters ntemp and nfan number temperature and fan slots separately,
        /// so the n-th temperature sensor uses TemperatureLabel[n] whatever its position in the
        /// full list.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            int ntemp = 0;
            int nfan = 0;
            foreach (Features.SDRIDtype2 sdridstr in Features.SDRIDstrings2)
            {
                if (sdridstr == null)
                    break;
                if (sdridstr.sensortype == Features.SDRSensorType.Temperature)
                {
                    // Controls are created only for empty slots, so a second call keeps the
                    // existing labels, boxes and selections.
                    if (IPMIPage.ipmipage.TemperatureLabel[ntemp] == null)
                    {
                        PreAddTempToIPMICanvas(ntemp, sdridstr.id, IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                    }
                    ntemp++;
                }
                else if (sdridstr.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[nfan] == null)
                    {
                        PreAddFanToIPMICanvas(nfan, sdridstr.id, IPMIPage.ipmipage.WarningRPMMin, IPMIPage.ipmipage.WarningRPMMax, 100);
                    }
                    nfan++;
                }
            }
            bool IsAdded = false;
            bool flag = false;

            // Temperatures form the left column starting at PageFirstLeft; fans form a second
            // column at x = 325 further down. Both start at y = 33.
            locX = MainWindow.PageFirstLeft;
            locY = 33;
            #region temperature
            forecolor = Colors.White;
            int j = 0;
            int i = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.HiCriticalTag, 227);
            foreach (Features.SDRIDtype2 sdridstr in Features.SDRIDstrings2)
            {
                if (sdridstr == null)
                    break;
                // j indexes the full sensor list and feeds the Sensors[j] binding path, while i
                // counts only temperature slots. For example, with sensors [Temp, Fan, Temp], the
                // second temperature uses slot i = 1 bound to Sensors[2].
                string source = string.Format("Sensors[{0}]", j);                
                if (sdridstr.sensortype == Features.SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[i] != null)
                {
                    // A label already on the canvas means this slot was set up by an earlier call.
                    // Only repositioning happens then, so user selections and bindings are left
                    // alone.
                    IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.TemperatureLabel[i]);
                    AddIPMITempToIPMICanvas(IsAdded, i, 145, 195);
                    if (!IsAdded)
                    {
                        // When the config read succeeds, the warning already stored on the sensor
                        // entry is kept. Zero means disabled and is accepted. A negative value, or
                        // a positive one outside WarningTemperature..WarningTemperatureMax, is
                        // replaced with the sensor's high limit. Any exception leaves the warning
                        // unchanged.
                        IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                        int value;
                        if (IPMIPage.ipmipage.IPMICFGExist)
                        {
                            try
                            {
                                value = (int)sdridstr.warning;
                                if (value < 0 || (value > 0 && (value < IPMIPage.ipmipage.WarningTemperature || value > IPMIPage.ipmipage.WarningTemperatureMax)))
                                {
                                    sdridstr.warning = (int)sdridstr.highlimit;
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            try
                            {
                                // Without the config, the INI value is looked up under the label
                                // text with a default of -1. A missing key is therefore negative
                                // and falls back to the high limit.
                                value = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.TemperatureLabel[i].Text, IPMIPage.ipmipage.cfgini, "-1");
                                if (value < 0 || (value > 0 && (value < IPMIPage.ipmipage.WarningTemperature || value > IPMIPage.ipmipage.WarningTemperatureMax)))
                                {
                                    sdridstr.warning = (int)sdridstr.highlimit;
                                }
                                else
                                {
                                    sdridstr.warning = value;
                                }
                            }
                            catch { }
                        }

                        // Both 0 and -1 select "Disable". Otherwise the index follows the combo
                        // layout: with WarningTemperature 60 and warning 75, the index is 75 - 60
                        // + 1 = 16, which is the item "75".
                        if (sdridstr.warning == 0 || sdridstr.warning == -1)
                            IPMIPage.ipmipage.TemperatureBox[i].SelectedIndex = 0;
                        else
                            IPMIPage.ipmipage.TemperatureBox[i].SelectedIndex = (int)sdridstr.warning - IPMIPage.ipmipage.WarningTemperature + 1;
                        if (IPMIPage.ipmipage.TemperatureBox[i] != null)
                            IPMIPage.ipmipage.TemperatureBox[i].SaveIndex();

                        flag = true;

                        Binding b1 = new Binding() { Source = sensor, Converter = MainWindow.MainWin.ipmiconverter, Path = new PropertyPath(source) };
                        IPMIPage.ipmipage.TemperatureStr[i].SetBinding(TextBlock.TextProperty, b1);

                        // ConverterParameter is a fixed value taken from the box's selected item
                        // at this moment. Changing the selection later does not change what this
                        // color binding receives.
                        Binding b3 = new Binding() { Source = sensor, Converter = ColorHiCritConverter, ConverterParameter = IPMIPage.ipmipage.TemperatureBox[i].SelectedItem, Path = new PropertyPath(source) };
                        IPMIPage.ipmipage.TemperatureStr[i].SetBinding(TextBlock.ForegroundProperty, b3);
                    }
                    i++;
                }
                j++;
            }
            #endregion
            #region fan
            locX = 325;
            locY = 33;
            forecolor = Colors.White;
            j = 0;
            i = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.LoCriticalTag, 500);
            foreach (Features.SDRIDtype2 sdridstr in Features.SDRIDstrings2)
            {
                if (sdridstr == null)
                    break;
                string source = string.Format("Sensors[{0}]", j);
                // Same two-index scheme as the temperature pass: j for the Sensors[j] path, i for
                // the fan slot.
                if (sdridstr.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[i] != null)
                {
                    IsAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FanLabel[i]);
                    AddIPMIFanToIPMICanvas(IsAdded, i, 85, 165);
                    if (!IsAdded)
                    {
                        // With the config present, an out-of-range fan warning becomes WarningRPM,
                        // and an in-range one is rounded down to a multiple of 100 by integer
                        // division. For example, 1250 becomes 1250 / 100 * 100 = 1200, which
                        // matches the 100-RPM items in the box.
                        IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                        int value;
                        if (IPMIPage.ipmipage.IPMICFGExist)
                        {
                            try
                            {
                                value = (int)sdridstr.warning;
                                if (value < 0 || (value > 0 && (value < IPMIPage.ipmipage.WarningRPM || value > IPMIPage.ipmipage.WarningRPMMax)))
                                {
                                    sdridstr.warning = IPMIPage.ipmipage.WarningRPM;
                                }
                                else
                                {
                                    sdridstr.warning = value / 100 * 100;
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            try
                            {
                                // The INI fallback uses the sensor id as its key, while the
                                // temperature pass keys on the label text. A missing key gives -1
                                // and takes the sensor's low limit.
                                value = INIFile.ReadIntWithDefault("Config", sdridstr.id, IPMIPage.ipmipage.cfgini, "-1");
                                if (value < 0 || (value > 0 && (value < IPMIPage.ipmipage.WarningRPMMin || value > IPMIPage.ipmipage.WarningRPMMax)))
                                {
                                    sdridstr.warning = (int)sdridstr.lowlimit;
                                }
                                else
                                {
                                    sdridstr.warning = value;
                                }
                            }
                            catch { }
                        }

                        // Zero or negative selects "Disable". A positive warning below
                        // WarningRPMMin is first raised to it. The index is then (warning -
                        // WarningRPMMin) / 100 + 1 with integer division: with minimum 500 and
                        // warning 1250, the index is 750 / 100 + 1 = 8, which is the item "1200".
                        if ((int)sdridstr.warning <= 0)
                            IPMIPage.ipmipage.FanBox[i].SelectedIndex = 0;
                        else
                        {
                            if ((int)sdridstr.warning < IPMIPage.ipmipage.WarningRPMMin)
                                sdridstr.warning = IPMIPage.ipmipage.WarningRPMMin;
                            IPMIPage.ipmipage.FanBox[i].SelectedIndex = ((int)sdridstr.warning - IPMIPage.ipmipage.WarningRPMMin) / 100 + 1;
                        }
                        if (IPMIPage.ipmipage.FanBox[i] != null)
                            IPMIPage.ipmipage.FanBox[i].SaveIndex();

                        flag = true;

                        Binding b2 = new Binding() { Source = sensor, Converter = RPMConverter, Path = new PropertyPath(source) };
                        IPMIPage.ipmipage.FanStr[i].SetBinding(TextBlock.TextProperty, b2);

                        Binding b4 = new Binding() { Source = sensor, Converter = ColorLoCritConverter, ConverterParameter = IPMIPage.ipmipage.FanBox[i].SelectedItem, Path = new PropertyPath(source) };
                        IPMIPage.ipmipage.FanStr[i].SetBinding(TextBlock.ForegroundProperty, b4);
                    }
                    i++;
                }
                j++;
            }
            #endregion
            // The layout is refreshed once at the end, and only if at least one slot was newly
            // added.
            if (flag)
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
        }

        /// <summary>
        /// Resets every existing threshold box to the sensor's own limits, using the same slot
        /// numbering as LoadIPMIPage. Any exception while computing or setting an index selects
        /// "Disable" for that box.
        /// </summary>
        internal override void ThermalDefaultSetting()
        {
            int ntemp = 0;
            int nfan = 0;
            foreach (Features.SDRIDtype2 sdridstr in Features.SDRIDstrings2)
            {
                if (sdridstr == null)
                    break;
                if (sdridstr.sensortype == Features.SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[ntemp] != null)
                {
                    try
                    {
                        // A status of 0 selects "Disable"; otherwise the high limit maps to an
                        // index as in LoadIPMIPage, for example 80 with WarningTemperature 60
                        // gives 21.
                        if (sdridstr.status == 0)
                            IPMIPage.ipmipage.TemperatureBox[ntemp].SelectedIndex = 0;
                        else
                            IPMIPage.ipmipage.TemperatureBox[ntemp].SelectedIndex = (int)sdridstr.highlimit - IPMIPage.ipmipage.WarningTemperature + 1;
                    }
                    catch
                    {
                        IPMIPage.ipmipage.TemperatureBox[ntemp].SelectedIndex = 0;
                    }
                    ntemp++;
                }
                else if (sdridstr.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[nfan] != null)
                {
                    try
                    {
                        // A low limit below WarningRPM is raised to it on the sensor entry itself
                        // before the index is derived from it.
                        if ((int)sdridstr.lowlimit < 0)
                            IPMIPage.ipmipage.FanBox[nfan].SelectedIndex = 0;
                        else if ((int)sdridstr.lowlimit < IPMIPage.ipmipage.WarningRPM)
                            sdridstr.lowlimit = IPMIPage.ipmipage.WarningRPM;
                        IPMIPage.ipmipage.FanBox[nfan].SelectedIndex = (int)sdridstr.lowlimit / 100 - 5 + 1;
                    }
                    catch
                    {
                        IPMIPage.ipmipage.FanBox[nfan].SelectedIndex = 0;
                    }
                    nfan++;
                }
            }
        }
        #endregion
        #region PMIC
        /// <summary>
        /// Binds the text and color of display slot index to sensor entry i through the main
        /// window's voltage converters; the sensor index and the display slot can differ.
        /// </summary>
        private void VoltageSetBinding(int i, int index)
        {
            string source = string.Format("Sensors[{0}]", i);
            Binding b = new Binding() { Source = sensor, Converter = MainWindow.MainWin.voltageconverter, Path = new PropertyPath(source) };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.TextProperty, b);
            Binding c = new Binding() { Source = sensor, Converter = MainWindow.MainWin.voltagecolorconverter, Path = new PropertyPath(source) };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.ForegroundProperty, c);
        }
        #endregion
        #region Voltage
        /// <summary>
        /// count is the row counter for the voltage column being built; each
        /// AddTextBlockToVoltageCanvas call places its block at locY + count * dY and then
        /// increments count.
        /// </summary>
        int voltageitemcount;
        int count;

        /// <summary>
        /// Text alignment applied to the next TextBlock the voltage and thermal helpers create.
        /// </summary>
        System.Windows.TextAlignment align;
        /// <summary>
        /// Replaces the caller's variable through ref with a new TextBlock at (locX, locY + count *
        /// dY) on the voltage canvas, then moves count to the next row. Tag stores fieldnum.
        /// Consolas blocks get a fixed width of 100 so right-aligned values line up in one column.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = FontStyles.Normal;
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
            txtblock.Background = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            count++;
        }

        /// <summary>
        /// Builds two parallel six-row columns: names at x = 25 and values at x = 100. count is
        /// reset between them, so each value sits on the same row as its name.
        /// </summary>
        internal override void LoadVoltagePageOnce()
        {
            count = 0;
            locX = 25;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V12Str, "VCC12", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V5VCCStr, "VCC5", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VDIMMStr, "VDD2", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC5ALWStr, "VCC5_ALW", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VBATStr, "VBAT", "Calibri");
            // The canvas height is set from the name column alone. For example, with locY 33 and
            // six rows of 25, it becomes 33 + 6 * 25 = 183.
            VoltagePage.voltagepage.VoltageCanvas.Height = locY + count * dY;


            count = 0;
            locX = 100;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;

            // The value column is drawn one pixel lower, and locY is restored afterwards because
            // it is shared with the IPMI layout.
            locY++;
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC5ALWStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC3ALWStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");
            locY--;
        }
        #endregion

        #region Thermal
        /// <summary>
        /// Thermal rows use their own origin, spacing and counter, so this layout does not disturb
        /// locY or count.
        /// </summary>
        int thlocY = 5;
        int thdY = 24;
        int thcount;
        /// <summary>
        /// Thermal counterpart of AddTextBlockToVoltageCanvas: it places the block at (locX, thlocY
        /// + thcount * thdY) on UICanvas and then moves thcount to the next row.
        /// </summary>
        private void AddTextBlockToThermalUICanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = FontStyles.Normal;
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
            txtblock.Background = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, thlocY + thcount * thdY);
            ThermalPage.thermalpage.UICanvas.Children.Add(txtblock);
            thcount++;
        }

        TextBlock PWM1Str, PWM2Str, PWM3Str;
        TextBlock realPWM1Str, realPWM2Str, realPWM3Str;
        TextBlock CPUStr, PCHStr, SystemStr, PeripheralStr;
        TextBlock realCPUStr, realPCHStr, realSystemStr, realPeripheralStr;
        /// <summary>
        /// Lays out the thermal page. It hides the PCIe M.2 items, names the six PWM labels and fan
        /// zones from the sensor object, stacks the visible temperature rows, arranges the tabs,
        /// rebuilds the CPU/System/Peripheral and PWM1 to PWM3 rows on UICanvas, and binds their
        /// values to sensor properties.
        /// </summary>
        internal override void LoadThermalPage()
        {
            //固件目前還沒有M5M的PCIe info
            ThermalPage.thermalpage.PCIeM2M1.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M2.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M3.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M1Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M2Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M3Str.Visibility = Visibility.Hidden;

            ThermalPage.thermalpage.ThermalPageRightCanvas.Margin = new Thickness(403, 44, 0, 0);
            TextBlock PWM0 = MainWindow.MainWin.PWM0, PWM1 = MainWindow.MainWin.PWM1, PWM2 = MainWindow.MainWin.PWM2, PWM3 = MainWindow.MainWin.PWM3;
            // PWM4 and PWM5 are set to 13, and PWM0 to PWM3 then copy PWM4's size, so all six
            // labels end up at 13.
            MainWindow.MainWin.PWM4.FontSize = MainWindow.MainWin.PWM5.FontSize = 13;
            PWM0.FontSize = PWM1.FontSize = PWM2.FontSize = PWM3.FontSize = MainWindow.MainWin.PWM4.FontSize;

            // sensor.FANName and, below, sensor.FANZoneName must each have at least six entries,
            // or these lines throw.
            MainWindow.MainWin.PWM0.Text = sensor.FANName[0];
            MainWindow.MainWin.PWM1.Text = sensor.FANName[1];
            MainWindow.MainWin.PWM2.Text = sensor.FANName[2];
            MainWindow.MainWin.PWM3.Text = sensor.FANName[3];
            MainWindow.MainWin.PWM4.Text = sensor.FANName[4];
            MainWindow.MainWin.PWM5.Text = sensor.FANName[5];
            TextBlock[,] raname = {
                    { ThermalPage.thermalpage.CPUStr, ThermalPage.thermalpage.TempCPUStr },
                    { ThermalPage.thermalpage.PCHStr, ThermalPage.thermalpage.TempPCHStr },
                    { ThermalPage.thermalpage.SystemStr, ThermalPage.thermalpage.TempSystemStr },
                    { ThermalPage.thermalpage.PeripheralStr, ThermalPage.thermalpage.TempPeripheralStr }
                };
            // ii counts only visible rows, so the hidden PCH row takes no vertical space. CPU gets
            // top 0; PCH gets 17 but is hidden; System takes 17; Peripheral takes 34.
            Visibility[] nn = { Visibility.Visible, Visibility.Hidden, Visibility.Visible, Visibility.Visible };
            int ii = 0;
            for (int j = 0; j < raname.GetLength(0); j++)
            {
                raname[j, 0].Margin = new Thickness(0, 17 * ii, 0, 0);
                raname[j, 1].Margin = new Thickness(88, 17 * ii, 0, 0);
                raname[j, 0].Visibility = raname[j, 1].Visibility = nn[j];
                if (nn[j] == Visibility.Visible)
                    ii++;
                // Each name block is joined to its value block through the page's JoinTextBlock.
                ThermalPage.thermalpage.JoinTextBlock(raname[j, 0], raname[j, 1]);
                raname[j, 0].FontSize = raname[j, 1].FontSize = 15;
            }

            ThermalPage.thermalpage.TabCtrl[1].Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.TabCtrl[2].Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.TabCtrl[5].Visibility = Visibility.Hidden;
            // Every zone header, PWM label and RPM text shares the same offsets from firstTop (0,
            // 15 and 28), so all six tabs look alike.
            int firstTop = 5;
            // TAB 1
            MainWindow.MainWin.ZONE0.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE0.Text = sensor.FANZoneName[0];
            Canvas.SetTop(MainWindow.MainWin.ZONE0, firstTop);
            Canvas.SetTop(MainWindow.MainWin.PWM0, firstTop + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr0, firstTop + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr0, firstTop + 28);
            // TAB 2
            MainWindow.MainWin.ZONE1.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE1.Text = sensor.FANZoneName[1];
            Canvas.SetTop(MainWindow.MainWin.ZONE1, firstTop);
            Canvas.SetTop(MainWindow.MainWin.PWM1, firstTop + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr1, firstTop + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr1, firstTop + 28);
            // TAB 3
            MainWindow.MainWin.ZONE2.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE2.Text = sensor.FANZoneName[2];
            Canvas.SetTop(MainWindow.MainWin.ZONE2, firstTop);
            Canvas.SetTop(MainWindow.MainWin.PWM2, firstTop + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr2, firstTop + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr2, firstTop + 28);
            // TAB 4
            MainWindow.MainWin.ZONE3.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE3.Text = sensor.FANZoneName[3];
            Canvas.SetTop(MainWindow.MainWin.ZONE3, firstTop);
            Canvas.SetTop(MainWindow.MainWin.PWM3, firstTop + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr3, firstTop + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr3, firstTop + 28);
            // TAB 5
            MainWindow.MainWin.ZONE4.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE4.Text = sensor.FANZoneName[4];
            Canvas.SetTop(MainWindow.MainWin.ZONE4, firstTop);
            Canvas.SetTop(MainWindow.MainWin.PWM4, firstTop + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr4, firstTop + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr4, firstTop + 28);
            // TAB 6
            MainWindow.MainWin.ZONE5.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE5.Text = sensor.FANZoneName[5];
            Canvas.SetTop(MainWindow.MainWin.ZONE5, firstTop);
            Canvas.SetTop(MainWindow.MainWin.PWM5, firstTop + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr5, firstTop + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr5, firstTop + 28);

            //收集要顯示的Tabitem
            int visibletabcnt = 0;
            // Visible tabs among the first FanNum are placed side by side, 78 pixels apart, at top
            // 296: the first at 0, the second at 78, and so on.
            for (int i = 0; i < Features.FanNum; i++)
            {
                if (ThermalPage.thermalpage.TabCtrl[i].Visibility == Visibility.Visible)
                {
                    ThermalPage.thermalpage.TabCtrl[i].Margin = new Thickness(visibletabcnt * 78, 296, 0, 0);
                    visibletabcnt++;
                }
            }
            // After that placement, every tab from 0 up to FAN_zone.Length is set hidden.
            for (int i = 0; i < sensor.FAN_zone.Length; i++)
            {
                ThermalPage.thermalpage.TabCtrl[i].Visibility = Visibility.Hidden;
            }


            // UICanvas is emptied, and the name/value blocks are removed from the right-hand
            // canvas before the rows are rebuilt below as new blocks. Without this, repeated calls
            // would stack duplicate rows.
            ThermalPage.thermalpage.UICanvas.Children.Clear();
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.CPUStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempCPUStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.SystemStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempSystemStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.PeripheralStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempPeripheralStr);
            thcount = 0;
            locX = 25;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToThermalUICanvas(3, ref CPUStr, "CPU", "Calibri"); //添加CPU
            AddTextBlockToThermalUICanvas(3, ref SystemStr, "System", "Calibri"); //添加System溫度
            AddTextBlockToThermalUICanvas(3, ref PeripheralStr, "Peripheral", "Calibri"); //添加Peripheral溫度
            // UICanvas height covers the three name rows: 5 + 3 * 24 = 77. The grid height is
            // derived from it and from both margins, minus 4.
            ThermalPage.thermalpage.UICanvas.Height = thlocY + thcount * thdY;
            ThermalPage.thermalpage.ThermalGrid.Height = ThermalPage.thermalpage.UICanvas.Height + ThermalPage.thermalpage.UICanvas.Margin.Top - ThermalPage.thermalpage.ThermalGrid.Margin.Top - 4;
            ThermalPage.thermalpage.UICanvas.Width = 550;
            //溫度Value
            thcount = 0;
            locX = 100;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;            

            // As in the voltage layout, value rows are drawn one pixel lower and thlocY is
            // restored afterwards, so later calls start from the same origin.
            thlocY++;
            AddTextBlockToThermalUICanvas(4, ref realCPUStr, "0", "Consolas"); //添加CPU溫度Str
            AddTextBlockToThermalUICanvas(4, ref realSystemStr, "0", "Consolas"); //添加System溫度Str
            AddTextBlockToThermalUICanvas(4, ref realPeripheralStr, "0", "Consolas"); //添加Peripheral溫度Str
            thlocY--;

            //風扇PWM
            thcount = 0;
            // The PWM names at x = 335 and their values at x = 400 form a second pair of columns
            // on the same rows as the temperatures, because thcount is reset before each column.
            locX = 335;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToThermalUICanvas(3, ref PWM1Str, "PWM1", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref PWM2Str, "PWM2", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref PWM3Str, "PWM3", "Calibri");

            thcount = 0;
            locX = 400;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            thlocY++;
            AddTextBlockToThermalUICanvas(4, ref realPWM1Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realPWM2Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realPWM3Str, "0", "Consolas");
            thlocY--;

            //溫度
            Binding b10 = new Binding() { Source = sensor, StringFormat = "{0}°C", Path = new PropertyPath("TEMPERATURE_CPU") };
            realCPUStr.SetBinding(TextBlock.TextProperty, b10);
            Binding b11 = new Binding() { Source = sensor, StringFormat = "{0}°C", Path = new PropertyPath("TEMPERATURE_SYSTEM") };
            realSystemStr.SetBinding(TextBlock.TextProperty, b11);
            Binding b12 = new Binding() { Source = sensor, StringFormat = "{0}°C", Path = new PropertyPath("TEMPERATURE_PERIPHERAL") };
            realPeripheralStr.SetBinding(TextBlock.TextProperty, b12);
            Binding b13 = new Binding() { Source = sensor, StringFormat = "{0}%", Path = new PropertyPath("PWM1_Duty") };
            realPWM1Str.SetBinding(TextBlock.TextProperty, b13);
            Binding b14 = new Binding() { Source = sensor, StringFormat = "{0}%", Path = new PropertyPath("PWM2_Duty") };
            realPWM2Str.SetBinding(TextBlock.TextProperty, b14);
            Binding b15 = new Binding() { Source = sensor, StringFormat = "{0}%", Path = new PropertyPath("PWM3_Duty") };
            realPWM3Str.SetBinding(TextBlock.TextProperty, b15);
                
        }
        #endregion
        #endregion CARA M5M config
    }
}
