/*
 * Builds and refreshes the IPMI page (temperature and fan rows with threshold combo boxes), the
 * voltage page and the IPMI help note for this board, driven by the sensor list in
 * Features.SDRIDstrings2. Each display TextBlock binds to the shared sensor object's Sensors[n],
 * where n is the sensor's position in the full list; the temperature, fan and voltage ordinals
 * count only entries of that type. LoadIPMIPage creates controls, fills thresholds from the IPMI
 * config or the INI file, and binds them once. IPMIApply rebinds changed rows and pushes limits,
 * and IPMISaveCFGINI writes the selections back. DynamicLoadUI queues both page rebuilds onto the
 * UI dispatcher.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VellaTia.CPU;
using VellaTia.PCH;
using VellaTia.Chipset;
using VellaTia.Sensor;
using VellaTia.MiscLIB;
using VellaTia.IPMI;
using System.Windows.Media;
using System.Windows.Data;

namespace VellaTia.HardwareFeatures
{
    public class X14SAEF_Config : HardwareFeatures
    {
        /// <summary>
        /// Shared hardware objects taken from the main window in the constructor; sensor is the
        /// binding source for every value and colour shown here.
        /// </summary>
        CPU.CPU cpu;
        PCH.PCH pch;
        Chipset.Chipset chipset;
        Sensor.Sensor sensor;

        /// <summary>
        /// Help-note text block; ShowIPMIPageHelpNote creates it, and AddIPMIPageHelpNote needs it
        /// to exist first.
        /// </summary>
        TextBlock IPMIPageHelpNoteStr;
        /// <summary>
        /// Number of voltage rows drawn by the last rebuild; LoadVoltagePage compares it with
        /// IPMI.VoltCount to decide whether to rebuild.
        /// </summary>
        int voltageitemcount;

        // IPMI item setting
        //
        int locX;               // 第一column 起始位置 (x)
        int locY = 37;          // 第一column 起始位置 (y)
        readonly int dY = 25;   // 各項目間距
        Color forecolor = Colors.White;  // 顏色

        /// <summary>
        /// Separate locks for IPMI and voltage refreshes, so one kind of refresh does not wait on
        /// the other.
        /// </summary>
        readonly object IPMImLock = new object();
        readonly object VoltagemLock = new object();

        /// <summary>
        /// Hides and disables the turbo mode controls on the CPU page, creates the fan and colour
        /// converters used by the bindings, and sizes the sensor-visibility flags to MAX_SDR_COUNT
        /// so each sensor position has one flag.
        /// </summary>
        public X14SAEF_Config()
        {
            cpu        = MainWindow.MainWin.cpu;
            pch        = MainWindow.MainWin.pch;
            chipset    = MainWindow.MainWin.chipset;
            sensor     = MainWindow.MainWin.sensor;

            CPUPage.cpupage.TurboModeStr.Visibility = Visibility.Hidden;
            CPUPage.cpupage.TurboModeStr.IsEnabled = false;
            CPUPage.cpupage.TurboMode_Box.Visibility = Visibility.Hidden;
            CPUPage.cpupage.TurboMode_Box.IsEnabled = false;

            RPMConverter = new RPMTemplate();
            ColorLoCritConverter = new ColorLoCritTemplate();
            ColorHiCritConverter = new ColorHiCritTemplate();

            IPMISensorVisible = new bool[Features.MAX_SDR_COUNT];
        }

        /// <summary>
        ///    确保 TextBlock 已经添加到画布中，然后再进行绑定。
        /// </summary>
        private void AddTextBlockToDIMMCanvas(ref TextBlock txtblock, string name, int left, int top, int width, int px, string txt, Color color, Color bkcolor)
        {
            // A new TextBlock is created on each call and handed back through the ref parameter,
            // so the caller's variable always points to the element that was added to the DIMM
            // canvas.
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
        }

        public object Owner { get; private set; }

        /// <summary>
        /// Lays out one temperature row. The label sits at locX, the live value at locX + gap1 and
        /// the combo box at locX + gap2, all at y = locY + i * dY. For example, locY 33 and i = 2
        /// put the row at y 83. When IsAdded is true the elements are only moved, because adding an
        /// element that is already on the canvas again would throw in WPF.
        /// </summary>
        private void AddIPMITempToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureLabel[i], locY + i * dY);
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureLabel[i]);

            // The value text block is created lazily, so re-layout keeps the existing one along
            // with its bindings.
            if (IPMIPage.ipmipage.TemperatureStr[i] == null)
            {
                IPMIPage.ipmipage.TemperatureStr[i] = new TextBlock();
                IPMIPage.ipmipage.TemperatureStr[i].FontStyle = FontStyles.Normal;
                IPMIPage.ipmipage.TemperatureStr[i].FontFamily = new System.Windows.Media.FontFamily("Consolas");
                IPMIPage.ipmipage.TemperatureStr[i].FontSize = 15;
                IPMIPage.ipmipage.TemperatureStr[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                IPMIPage.ipmipage.TemperatureStr[i].Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.TemperatureStr[i].Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
            }
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureStr[i], locY + i * dY);
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureStr[i]);

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureBox[i], locY + i * dY);
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureBox[i]);
        }

        /// <summary>
        /// Builds the label and threshold combo for temperature slot idx. Item 0 is "Disable", and
        /// item k (k &gt;= 1) is lolimit + (k - 1) * step. Callers therefore convert a threshold to
        /// an index as value - lolimit + 1 with step 1; for example, lolimit 50 and threshold 75
        /// give index 26. The controls are only stored in the page arrays here;
        /// AddIPMITempToIPMICanvas places them.
        /// </summary>
        private void PreAddTempToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock t1 = new TextBlock();
            t1.FontStyle = FontStyles.Normal;
            t1.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            t1.FontSize = 15;
            t1.Text = txt1;
            t1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            t1.Foreground = new SolidColorBrush(forecolor);
            t1.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox t2 = new MyComboBox();
            t2.FontStyle = FontStyles.Normal;
            t2.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            t2.FontSize = 12;
            t2.Foreground = new SolidColorBrush(Colors.White);
            t2.Background = new SolidColorBrush(Colors.Black);
            t2.Width = 70;
            t2.Height = 24;
            t2.MaxDropDownHeight = 95;
            t2.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));  // 為 Combox 啟用回收機制（Recycling），解決 Item 個數過多時載入卡頓的問題
            t2.Items.Add("Disable");
            for (int i = lolimit; i <= hilimit; i += step)
            {
                t2.Items.Add(i.ToString());
            }

            IPMIPage.ipmipage.TemperatureLabel[idx] = t1;
            IPMIPage.ipmipage.TemperatureBox[idx] = t2;
        }

        /// <summary>
        /// Same row layout as the temperature version, but for fan slot i, using the fan label,
        /// value and combo arrays.
        /// </summary>
        private void AddIPMIFanToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.FanLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.FanLabel[i], locY + i * dY);
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanLabel[i]);

            if (IPMIPage.ipmipage.FanStr[i] == null)
            {
                IPMIPage.ipmipage.FanStr[i] = new TextBlock();
                IPMIPage.ipmipage.FanStr[i].FontStyle = FontStyles.Normal;
                IPMIPage.ipmipage.FanStr[i].FontFamily = new System.Windows.Media.FontFamily("Consolas");
                IPMIPage.ipmipage.FanStr[i].FontSize = 15;
                IPMIPage.ipmipage.FanStr[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                IPMIPage.ipmipage.FanStr[i].Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(122, 198, 223));
                IPMIPage.ipmipage.FanStr[i].Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
            }
            Canvas.SetLeft(IPMIPage.ipmipage.FanStr[i], locX + gap1);
            Canvas.SetTop(IPMIPage.ipmipage.FanStr[i], locY + i * dY);
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanStr[i]);

            Canvas.SetLeft(IPMIPage.ipmipage.FanBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.FanBox[i], locY + i * dY);
            if (!IsAdded) IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanBox[i]);
        }

        /// <summary>
        /// Builds the fan label and combo. "Disable" is item 0, followed by lolimit to hilimit in
        /// steps of step (LoadIPMIPage passes 100). Item k therefore stands for lolimit + (k - 1) *
        /// 100 RPM. For example, lolimit 500 makes item 8 stand for 1200.
        /// </summary>
        private void PreAddFanToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            TextBlock t1 = new TextBlock();
            t1.FontStyle = FontStyles.Normal;
            t1.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            t1.FontSize = 15;
            t1.Text = txt1;
            t1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            t1.Foreground = new SolidColorBrush(forecolor);
            t1.Background = new SolidColorBrush(Colors.Transparent);

            MyComboBox t2 = new MyComboBox();
            t2.FontStyle = FontStyles.Normal;
            t2.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            t2.FontSize = 12;
            t2.Foreground = new SolidColorBrush(Colors.White);
            t2.Background = new SolidColorBrush(Colors.Black);
            t2.Width = 70;
            t2.Height = 24;
            t2.MaxDropDownHeight = 95;
            t2.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel))); // Combox 啟用回收機制（Recycling）解決 Item 個數過多時載入卡頓的問題
            t2.Items.Add("Disable");
            for (int i = lolimit; i <= hilimit; i += step)
            {
                t2.Items.Add(i.ToString());
            }

            IPMIPage.ipmipage.FanLabel[idx] = t1;
            IPMIPage.ipmipage.FanBox[idx] = t2;
        }

        private void PCIeM2tag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The sender's Tag picks which stored PCIe/M.2 text to show, "1" to "4". An unknown
            // tag or an empty string leaves the previous text in place, but the tag is still made
            // visible.
            var number = (sender as System.Windows.Controls.TextBlock).Tag.ToString();
            if (number == "1" && !string.IsNullOrEmpty(PCIeM2M1))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M1;
            else if (number == "2" && !string.IsNullOrEmpty(PCIeM2M2))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M2;
            else if (number == "3" && !string.IsNullOrEmpty(PCIeM2M3))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M3;
            else if (number == "4" && !string.IsNullOrEmpty(PCIeM2M4))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M4;

            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Visible;
        }

        private void PCIeM2tag_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Appends one line to the help note: the key itself, or the application resource it names
        /// when findresource is true, indented by two spaces. An empty or null key adds only a line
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
            IPMIPageHelpNoteStr.Inlines.Add(new System.Windows.Documents.LineBreak());
        }

        /// <summary>
        /// Replaces the help pane content with a new text block on every call, so earlier notes are
        /// dropped rather than appended to.
        /// </summary>
        internal override void ShowIPMIPageHelpNote()  // IPMI bottom-left help note
        {
            IPMIPageHelpNoteStr = new TextBlock();
            IPMIPageHelpNoteStr.Foreground = new System.Windows.Media.SolidColorBrush(Colors.White);
            IPMIPageHelpNoteStr.TextWrapping = TextWrapping.Wrap;
            IPMIPageHelpNoteStr.FontSize = 13;
            IPMIPageHelpNoteStr.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            IPMIPageHelpNoteStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            IPMIPageHelpNoteStr.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            MainWindow.MainWin.HelpScrollViewer.Content = IPMIPageHelpNoteStr;

            AddIPMIPageHelpNote("IPMI_BMCinfo", true);
            AddIPMIPageHelpNote("");
            AddIPMIPageHelpNote($"IPv4 Address: {MainWindow.MainWin.iProtocol.IPv4Address}");
            AddIPMIPageHelpNote($"MAC Address: {MainWindow.MainWin.iProtocol.MACAddress}");
            // Each version part is printed as two hex digits; for example, 1, 2 and 10 print as
            // "01.02.0A".
            AddIPMIPageHelpNote($"Version: {MainWindow.MainWin.iProtocol.BMC_Ver_Maj:X2}.{MainWindow.MainWin.iProtocol.BMC_Ver_Min:X2}.{MainWindow.MainWin.iProtocol.BMC_Ver_Min2:X2}");
        }

        /// <summary>
        /// Two passes over the sensor list, each stopping at the first null entry. The first pass
        /// creates controls for any temperature or fan slot that has none yet. The next passes lay
        /// out temperatures and then fans. On first placement they also choose the stored threshold
        /// and bind the value text and colour. Later calls only reposition rows that are already on
        /// the canvas.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            int TempNo = 0;
            int FanNo = 0;

            // TempNo and FanNo count only entries of their own type, so the Nth temperature sensor
            // gets slot N whatever its position in the full list.
            foreach (Features.SDRIDtype2 sdr in Features.SDRIDstrings2)
            {
                if (sdr == null) break;

                if (sdr.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[TempNo] == null)
                    {
                        PreAddTempToIPMICanvas(TempNo, sdr.id, IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                    }
                    TempNo++;
                }
                else if (sdr.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[FanNo] == null)
                    {
                        PreAddFanToIPMICanvas(FanNo, sdr.id, IPMIPage.ipmipage.WarningRPMMin, IPMIPage.ipmipage.WarningRPMMax, 100);
                    }
                    FanNo++;
                }
            }

            bool IsPanelAdded;
            bool IsBinding = false;
            int sval;
            // locX, locY and forecolor are reset here because AddTextBlockToVoltageCanvas changes
            // the shared locY.
            locX = MainWindow.PageFirstLeft;
            locY = 33;
            forecolor = Colors.White;

            // SendorNumber advances for every sensor of any type, so bindpath indexes the full
            // sensor list. For example, if a voltage sits at position 0 and the first temperature
            // at position 1, temperature slot 0 binds to Sensors[1].
            int SendorNumber = 0;
            TempNo = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.HiCriticalTag, 227); // 117+110
            foreach (var sdr in Features.SDRIDstrings2)
            {
                if (sdr == null) break;

                string bindpath = string.Format("Sensors[{0}]", SendorNumber);

                if (sdr.sensortype == Features.SDRSensorType.Temperature)
                {
                    // TempNo advances only for slots whose label exists, which keeps slot
                    // numbering in step with the first pass.
                    if (IPMIPage.ipmipage.TemperatureLabel[TempNo] != null)
                    {
                        IsPanelAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.TemperatureLabel[TempNo]);
                        AddIPMITempToIPMICanvas(IsPanelAdded, TempNo, 145, 195);  // 如果已添加則進行更新位置

                        if (!IsPanelAdded)  // 否則進行綁定
                        {
                            
                            // When ReadIPMICFG2 returns true, the threshold already held in
                            // sdr.warning is used; otherwise it is read from the INI file under
                            // the label text (the sensor id), defaulting to -1.
                            IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                            if (IPMIPage.ipmipage.IPMICFGExist)
                            {
                                try
                                {
                                    sval = (int)sdr.warning;
                                    // Rule for both sources: 0 is kept and means Disable. A
                                    // negative value, or a non-zero value outside
                                    // WarningTemperature to WarningTemperatureMax, is replaced by
                                    // the sensor's high limit.
                                    if (sval < 0 || (sval > 0 && (sval < IPMIPage.ipmipage.WarningTemperature || sval > IPMIPage.ipmipage.WarningTemperatureMax)))
                                        sdr.warning = (int)sdr.highlimit;
                                }
                                catch { }
                            }
                            else
                            {
                                try
                                {
                                    sval = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.TemperatureLabel[TempNo].Text, IPMIPage.ipmipage.cfgini, "-1");
                                    if (sval < 0 || (sval > 0 && (sval < IPMIPage.ipmipage.WarningTemperature || sval > IPMIPage.ipmipage.WarningTemperatureMax)))
                                        sdr.warning = (int)sdr.highlimit;
                                    else sdr.warning = sval;
                                }
                                catch { }
                            }

                            // Both 0 and -1 select "Disable". Any other value maps to index
                            // warning - WarningTemperature + 1, which matches the combo layout
                            // built with step 1.
                            if (sdr.warning == 0 || sdr.warning == -1)
                            {
                                IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedIndex = 0;
                            }
                            else
                            {
                                IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedIndex = (int)sdr.warning - IPMIPage.ipmipage.WarningTemperature + 1;
                            }
                            if (IPMIPage.ipmipage.TemperatureBox[TempNo] != null)
                            {
                                // SaveIndex records the loaded selection as the baseline, so
                                // IsChanged in IPMIApply reports only selections the user changes
                                // afterwards.
                                IPMIPage.ipmipage.TemperatureBox[TempNo].SaveIndex();
                            }

                            IsBinding = true;
                            var IPMIBinding1 = new Binding()
                            {
                                Source = sensor,
                                Converter = MainWindow.MainWin.ipmiconverter,
                                Path = new PropertyPath(bindpath),
                            };
                            IPMIPage.ipmipage.TemperatureStr[TempNo].SetBinding(TextBlock.TextProperty, IPMIBinding1);

                            // The colour converter gets the threshold as a ConverterParameter
                            // fixed when the binding is made. A new selection only affects the
                            // colour once IPMIApply rebinds the row.
                            var IPMIBinding2 = new Binding()
                            {
                                Source = sensor,
                                Converter = ColorHiCritConverter,
                                ConverterParameter = IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedItem,
                                Path = new PropertyPath(bindpath),
                            };
                            IPMIPage.ipmipage.TemperatureStr[TempNo].SetBinding(TextBlock.ForegroundProperty, IPMIBinding2);
                        }
                        TempNo++;
                    }
                }
                SendorNumber++;
            }

            // Fans use a second column at x 325, laid out with the same row spacing as
            // temperatures.
            locX = 325;
            locY = 33;
            forecolor = Colors.White;

            SendorNumber = 0;
            FanNo = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.LoCriticalTag, 500);
            foreach (var sdr in Features.SDRIDstrings2)
            {
                if (sdr == null) break;

                string bindpath = string.Format("Sensors[{0}]", SendorNumber);

                if (sdr.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[FanNo] != null)
                    {
                        IsPanelAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FanLabel[FanNo]);
                        AddIPMIFanToIPMICanvas(IsPanelAdded, FanNo, 85, 165);  // 如果已添加則進行更新位置
                        if (!IsPanelAdded)  // 否則進行綁定
                        {
                            
                            IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                            if (IPMIPage.ipmipage.IPMICFGExist)
                            {
                                try
                                {
                                    // In the IPMI-config branch an out-of-range value becomes
                                    // WarningRPM. A valid value is rounded down to a multiple of
                                    // 100 by integer division, so 1250 becomes 1200 and matches a
                                    // combo item.
                                    sval = (int)sdr.warning;
                                    if (sval < 0 || (sval > 0 && (sval < IPMIPage.ipmipage.WarningRPM || sval > IPMIPage.ipmipage.WarningRPMMax)))
                                        sdr.warning = IPMIPage.ipmipage.WarningRPM;
                                    else sdr.warning = sval / 100 * 100;
                                }
                                catch { }
                            }
                            else
                            {
                                try
                                {
                                    // The INI branch keys on the sensor id and falls back to the
                                    // sensor's low limit when the value is negative or outside
                                    // WarningRPMMin to WarningRPMMax; 0 is kept as Disable.
                                    sval = INIFile.ReadIntWithDefault("Config", sdr.id, IPMIPage.ipmipage.cfgini, "-1");
                                    if (sval < 0 || (sval > 0 && (sval < IPMIPage.ipmipage.WarningRPMMin || sval > IPMIPage.ipmipage.WarningRPMMax)))
                                        sdr.warning = (int)sdr.lowlimit;
                                    else sdr.warning = sval;
                                }
                                catch { }
                            }

                            // A value of zero or less selects "Disable". Otherwise the value is
                            // raised to at least WarningRPMMin and mapped as (warning -
                            // WarningRPMMin) / 100 + 1. For example, a minimum of 500 and a
                            // warning of 1200 give 7 + 1 = 8.
                            if ((int)sdr.warning <= 0)
                            {
                                IPMIPage.ipmipage.FanBox[FanNo].SelectedIndex = 0;
                            }
                            else
                            {
                                if ((int)sdr.warning < IPMIPage.ipmipage.WarningRPMMin)
                                    sdr.warning = IPMIPage.ipmipage.WarningRPMMin;

                                IPMIPage.ipmipage.FanBox[FanNo].SelectedIndex = ((int)sdr.warning - IPMIPage.ipmipage.WarningRPMMin) / 100 + 1;
                            }
                            if (IPMIPage.ipmipage.FanBox[FanNo] != null)
                            {
                                IPMIPage.ipmipage.FanBox[FanNo].SaveIndex();
                            }

                            IsBinding = true;
                            var IPMIBinding1 = new Binding()
                            {
                                Source = sensor,
                                Converter = RPMConverter,
                                Path = new PropertyPath(bindpath),
                            };
                            IPMIPage.ipmipage.FanStr[FanNo].SetBinding(TextBlock.TextProperty, IPMIBinding1);

                            var IPMIBinding2 = new Binding()
                            {
                                Source = sensor,
                                Converter = ColorLoCritConverter,
                                ConverterParameter = IPMIPage.ipmipage.FanBox[FanNo].SelectedItem,
                                Path = new PropertyPath(bindpath),
                            };
                            IPMIPage.ipmipage.FanStr[FanNo].SetBinding(TextBlock.ForegroundProperty, IPMIBinding2);
                        }
                        FanNo++;
                    }
                }
                SendorNumber++;
            }


            // A layout pass is forced only when this call created at least one binding; pure
            // repositioning skips it.
            if (IsBinding)
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
        }

        /// <summary>
        /// Resets each temperature and fan combo from the sensor's own limits, without reading the
        /// INI file or the IPMI config. It also does not call SaveIndex.
        /// </summary>
        internal override void ThermalDefaultSetting()
        {
            int TempNo = 0;
            int FanNo = 0;

            foreach (Features.SDRIDtype2 sdr in Features.SDRIDstrings2)
            {
                if (sdr == null) break;

                if (sdr.sensortype == Features.SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[TempNo] != null)
                {
                    try
                    {
                        // A temperature sensor with status 0 is set to Disable; otherwise its high
                        // limit selects index highlimit - WarningTemperature + 1. Any exception
                        // while reading the limits or setting the index falls back to Disable.
                        if (sdr.status == 0)
                        {
                            IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedIndex = 0;
                        }
                        else
                        {
                            IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedIndex = (int)sdr.highlimit - IPMIPage.ipmipage.WarningTemperature + 1;
                        }
                    }
                    catch
                    {
                        IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedIndex = 0;
                    }
                    TempNo++;
                }
                else if (sdr.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[FanNo] != null)
                {
                    try
                    {
                        // A negative fan low limit means Disable. Otherwise the low limit is first
                        // raised to at least WarningRPM, which also changes sdr.lowlimit itself.
                        if ((int)sdr.lowlimit < 0)
                        {
                            IPMIPage.ipmipage.FanBox[FanNo].SelectedIndex = 0;
                        }
                        else
                        {
                            if ((int)sdr.lowlimit < IPMIPage.ipmipage.WarningRPM)
                                sdr.lowlimit = IPMIPage.ipmipage.WarningRPM;

                            // The index is lowlimit / 100 - 5 + 1; for example, a low limit of
                            // 1200 gives 12 - 5 + 1 = 8.
                            IPMIPage.ipmipage.FanBox[FanNo].SelectedIndex = (int)sdr.lowlimit / 100 - 5 + 1;
                        }
                    }
                    catch
                    {
                        IPMIPage.ipmipage.FanBox[FanNo].SelectedIndex = 0;
                    }
                    FanNo++;
                }
            }
        }

        /// <summary>
        /// i is the sensor's position in the full list and selects Sensors[i]; index is the voltage
        /// ordinal that picks the text block. The text and the foreground colour each get their own
        /// binding to the same sensor path.
        /// </summary>
        private void VoltageSetBinding(int i, int index)
        {
            string bindpath = string.Format("Sensors[{0}]", i);

            var DynamicLoadVoltageBinding1 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.voltageconverter,
                Path = new PropertyPath(bindpath)
            };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.TextProperty, DynamicLoadVoltageBinding1);

            var DynamicLoadVoltageBinding2 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.voltagecolorconverter,
                Path = new PropertyPath(bindpath)
            };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.ForegroundProperty, DynamicLoadVoltageBinding2);
        }

        private void AddTextBlockToVoltageCanvas(int i, int index, string str, int x1, int x2, int x3, int x4)
        {
            // The label, value block and bindings are created once per voltage ordinal. Later
            // rebuilds reuse them and only place them on the canvas again.
            if (IPMIPage.ipmipage.VoltageLabel[index] == null)
            {
                TextBlock txtblock1 = new TextBlock();
                txtblock1.FontStyle = FontStyles.Normal;
                txtblock1.FontSize = 15;
                txtblock1.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                txtblock1.Text = Features.SDRIDstrings2[i].id;
                txtblock1.TextAlignment = TextAlignment.Left;
                txtblock1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                txtblock1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                txtblock1.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageLabel[index] = txtblock1;

                TextBlock txtblock2 = new TextBlock();
                txtblock2.FontStyle = FontStyles.Normal;
                txtblock2.FontSize = 15;
                txtblock2.Width = 100;
                txtblock2.FontFamily = new System.Windows.Media.FontFamily("Consolas");
                txtblock2.Text = str;
                txtblock2.TextAlignment = TextAlignment.Right;
                txtblock2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                txtblock2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(122, 198, 223));
                txtblock2.Background = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageStr[index] = txtblock2;

                VoltageSetBinding(i, index);
            }

            // Voltages fill two columns, with (VoltCount + 1) / 2 rows in the left one. For
            // example, with 7 voltages there are 4 rows: ordinals 0 to 3 use x1/x2 in rows 0 to 3,
            // and ordinals 4 to 6 switch to x3/x4 in rows 0 to 2.
            int row = (VellaTia.IPMI.IPMI.VoltCount + 1) / 2;
            if (index >= row)
            {
                x1 = x3; x2 = x4;
                row = index - row;
            }
            else
            {
                row = index;
            }

            // This sets the shared locY used by the IPMI layout too; LoadIPMIPage resets it before
            // use.
            locY = 5;
            Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[index], x1);
            Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[index], locY + row * dY);  // 依排序號增加 y 座標進行垂直排列
            // The elements are added unconditionally. This depends on LoadVoltagePage clearing the
            // canvas first, since WPF throws when an element that already has a parent panel is
            // added again.
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[index]);

            Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[index], x2);
            Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[index], locY + row * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[index]);
        }

        internal override void LoadVoltagePage()
        {
            // Width 6, right-aligned, two decimals; for example, 1.2 shows as "  1.20V".
            MainWindow.MainWin.voltageconverter.VoltageFormat = "{0,6:0.00}V";

            // 電壓數量異動才需要重建；每秒更新電壓次數過多，會導致 App 記憶體上升
            if (VellaTia.IPMI.IPMI.VoltCount != voltageitemcount)
            {
                // Clearing detaches the reused text blocks, so AddTextBlockToVoltageCanvas can add
                // them again.
                VoltagePage.voltagepage.VoltageCanvas.Children.Clear();

                voltageitemcount = 0;
                // Scans until the first null entry. i keeps the full-list position for binding,
                // while voltageitemcount becomes the voltage ordinal.
                for (int i = 0; i < Features.MAX_SDR_COUNT; i++)  // 遍歷顯示幾個電壓
                {
                    if (Features.SDRIDstrings2[i] == null) break;
                    if (Features.SDRIDstrings2[i].sensortype == Features.SDRSensorType.Voltage)
                    {
                        AddTextBlockToVoltageCanvas(i, voltageitemcount, "0.00V", MainWindow.PageFirstLeft, 131, 330-4, 430);
                        voltageitemcount++;
                    }
                }
                // Canvas height is the row count times the row spacing; for example, 7 voltages
                // give 4 * 25 = 100.
                VoltagePage.voltagepage.VoltageCanvas.Height = ((voltageitemcount + 1) / 2) * dY;
            }
        }

        internal override void DynamicLoadUI()
        {
            // Voltage work is queued before IPMI work. Both only schedule UI work on a page
            // dispatcher and do not wait for it.
            VoltageDynamicLoadUI();
            IPMIDynamicLoadUI();
        }

        private void IPMIDynamicLoadUI()
        {
            lock (IPMImLock)
            {
                int i = 0;
                // Marks a sensor visible once its current reading parses as a positive number.
                // Flags are never cleared here, and a reading that fails to parse leaves d at 0.
                foreach (Features.SDRIDtype2 sdr in Features.SDRIDstrings2)
                {
                    if (sdr == null) break;
                    try
                    {
                        double.TryParse(sensor.Sensors[i].ToString(), out double d);
                        if (d > 0) IPMISensorVisible[i] = true;
                    }
                    catch { }
                    i++;
                }

                // Nothing is queued when there are no temperature or fan sensors, or when the
                // combined count equals the stored counter.
                if (VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount == 0) return;
                if (VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount == IPMIUIcounter) return;

                IPMIUIcounter = VellaTia.IPMI.IPMI.TempCount;

                Action<string> IPMIpageaction = (_m) =>
                {
                    // The IPMI canvas is 285 tall for up to 10 temperature rows and grows by 25
                    // per extra row; for example, 14 temperatures give 285 + 100 = 385.
                    if (VellaTia.IPMI.IPMI.TempCount <= 10)
                    {
                        IPMIPage.ipmipage.IPMICanvas.Height = 285;
                    }
                    else
                    {
                        IPMIPage.ipmipage.IPMICanvas.Height = 285 + 25 * (VellaTia.IPMI.IPMI.TempCount - 10);
                    }
                    IPMIPage.ipmipage.LoadIPMIPage();
                };
                // Queued at Send priority on the page's dispatcher. The lock covers only the
                // scheduling, not the later run of LoadIPMIPage.
                IPMIPage.ipmipage.Dispatcher.BeginInvoke(IPMIpageaction, System.Windows.Threading.DispatcherPriority.Send, "");
            }
        }

        private void VoltageDynamicLoadUI()
        {
            lock (VoltagemLock)
            {
                // Each call queues one voltage rebuild and UI refresh. LoadVoltagePage itself
                // skips the rebuild when the voltage count is unchanged.
                VoltagePage.voltagepage.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    LoadVoltagePage();
                    VoltagePage.voltagepage.UISetting();
                }));
            }
        }

        /// <summary>
        /// Copies each temperature and fan combo selection into sdr.warning and into the INI Config
        /// section under the sensor id. "Disable" does not parse as a number, so it is stored as 0,
        /// which LoadIPMIPage reads back as Disable. Any exception ends the remaining writes
        /// without reporting.
        /// </summary>
        internal override void IPMISaveCFGINI()
        {
            int val;
            try
            {
                int TempNo = 0;
                int FanNo = 0;

                foreach (Features.SDRIDtype2 sdr in Features.SDRIDstrings2)
                {
                    // TempNo and FanNo advance only for slots with a label, matching the slot
                    // numbering used by LoadIPMIPage.
                    if (sdr.sensortype == Features.SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[TempNo] != null)
                    {
                        val = 0;
                        int.TryParse(IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedItem.ToString(), out val);
                        sdr.warning = val;
                        INIFile.WriteValue("Config", sdr.id, val, IPMIPage.ipmipage.cfgini);
                        TempNo++;
                    }
                    else if (sdr.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[FanNo] != null)
                    {
                        val = 0;
                        int.TryParse(IPMIPage.ipmipage.FanBox[FanNo].SelectedItem.ToString(), out val);
                        sdr.warning = val;
                        INIFile.WriteValue("Config", sdr.id, val, IPMIPage.ipmipage.cfgini);
                        FanNo++;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Handles only rows whose combo changed since the last SaveIndex. Each such row is rebound
        /// so the colour converter gets the new threshold as its parameter. When WithSD5 is true,
        /// the selection is also sent through SetIPMICFGLimit as "hiLimit" for temperatures or
        /// "lowLimit" for fans. SaveIndex then makes the new selection the baseline.
        /// </summary>
        internal override void IPMIApply(bool WithSD5 = true)
        {
            int SendorNumber = 0;
            int TempNo = 0;
            int FanNo = 0;

            foreach (Features.SDRIDtype2 sdr in Features.SDRIDstrings2)
            {
                if (sdr == null) break;

                // bindpath uses the full-list position, the same numbering LoadIPMIPage used for
                // the first binding.
                string bindpath = string.Format("Sensors[{0}]", SendorNumber);

                if (sdr.sensortype == Features.SDRSensorType.Temperature && IPMIPage.ipmipage.TemperatureLabel[TempNo] != null)
                {
                    if (IPMIPage.ipmipage.TemperatureBox[TempNo].IsChanged)
                    {
                        var IPMIBinding1 = new Binding()
                        {
                            Source = sensor,
                            Converter = MainWindow.MainWin.ipmiconverter,
                            Path = new PropertyPath(bindpath),
                        };
                        IPMIPage.ipmipage.TemperatureStr[TempNo].SetBinding(TextBlock.TextProperty, IPMIBinding1);

                        var IPMIBinding2 = new Binding()
                        {
                            Source = sensor,
                            Converter = ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedItem,
                            Path = new PropertyPath(bindpath),
                        };
                        IPMIPage.ipmipage.TemperatureStr[TempNo].SetBinding(TextBlock.ForegroundProperty, IPMIBinding2);

                        if (WithSD5)
                        {
                            // The raw combo item is passed on, so "Disable" reaches
                            // SetIPMICFGLimit as that string rather than a number.
                            IPMIPage.ipmipage.SetIPMICFGLimit(sdr.id, "hiLimit", IPMIPage.ipmipage.TemperatureBox[TempNo].SelectedItem);
                        }

                        IPMIPage.ipmipage.TemperatureBox[TempNo].SaveIndex();
                    }
                    TempNo++;
                }
                else if (sdr.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[FanNo] != null)
                {
                    if (IPMIPage.ipmipage.FanBox[FanNo].IsChanged)
                    {
                        var IPMIBinding1 = new Binding()
                        {
                            Source = sensor,
                            Converter = RPMConverter,
                            Path = new PropertyPath(bindpath),
                        };
                        IPMIPage.ipmipage.FanStr[FanNo].SetBinding(TextBlock.TextProperty, IPMIBinding1);

                        var IPMIBinding2 = new Binding()
                        {
                            Source = sensor,
                            Converter = ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FanBox[FanNo].SelectedItem,
                            Path = new PropertyPath(bindpath),
                        };
                        IPMIPage.ipmipage.FanStr[FanNo].SetBinding(TextBlock.ForegroundProperty, IPMIBinding2);

                        if (WithSD5)
                        {
                            IPMIPage.ipmipage.SetIPMICFGLimit(sdr.id, "lowLimit", IPMIPage.ipmipage.FanBox[FanNo].SelectedItem);
                        }

                        // Resetting the baseline keeps the next apply from resending this limit
                        // unless it is changed again.
                        IPMIPage.ipmipage.FanBox[FanNo].SaveIndex();
                    }
                    FanNo++;
                }
                SendorNumber++;
            }
        }
    }
}
