/*
 * Configures the monitoring UI for one board model. The constructor builds five ring gauges bound
 * to live CPU power and current values, and hides the turbo and SpeedStep controls. The IPMI,
 * voltage and disk methods fill shared page canvases from the sensor list in
 * Features.SDRIDstrings2. Temperature and fan rows are created by the PreAdd helpers, positioned
 * by the Add helpers through the locX/locY/dY layout cursor, and bound to sensor.Sensors[n] by
 * their position in that list. Warning thresholds move between the IPMI config or INI file, each
 * SDR item's warning field and the combo boxes' selected indexes, and DynamicLoadUI queues the
 * voltage and IPMI rebuilds onto the pages' dispatchers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using VellaTia.Chipset;
using VellaTia.CPU;
using VellaTia.IPMI;
using VellaTia.MiscLIB;
using VellaTia.PCH;
using VellaTia.Sensor;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Members reach data and UI through static instances such as MainWindow.MainWin,
    /// IPMIPage.ipmipage and VoltagePage.voltagepage, so those must exist before any member here is
    /// called.
    /// </summary>
    public class H13SAEMF_Config : HardwareFeatures
    {
        private char[] spacechar = {' '};

        private CPU.CPU cpu;

        private PCH.PCH pch;

        private Chipset.Chipset chipset;

        private Sensor.Sensor sensor;

        /// <summary>
        /// Number of voltage rows built by the last rebuild in LoadVoltagePage; a mismatch with
        /// IPMI.VoltCount is what triggers the next rebuild.
        /// </summary>
        private int voltageitemcount;

        /// <summary>
        /// Left edge of the column being laid out by the IPMI helpers; row i of that column is
        /// placed at locY + i * dY, so with locY 33 and dY 25 row 2 sits at 83.
        /// </summary>
        private int locX;

        /// <summary>
        /// Reset to 33 by LoadIPMIPage and to 5 by AddTextBlockToVoltageCanvas, so its value
        /// depends on which page was laid out last.
        /// </summary>
        private int locY = 37;

        /// <summary>
        /// Row pitch in pixels for every page here, also used to size the voltage canvas.
        /// </summary>
        private int dY = 25;

        /// <summary>
        /// Foreground given to the labels made by the PreAdd helpers.
        /// </summary>
        private Color forecolor = Colors.White;

        public H13SAEMF_Config()
        {
            // Shared objects are read from the main window, so MainWindow.MainWin must be fully
            // set up before this class is constructed; the gauge bindings below use cpu as their
            // source and the IPMI bindings use sensor.
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;
            // Each gauge gets two bindings to the same cpu property, one formatting the text and
            // one driving the arc. Speed.MaxValue is the arc's full-scale value: 500 for the watt
            // gauges, 200 and 300 for the TDC and EDC amp gauges below.
            CPUPower = new CircleSlideControl();
            CPUPower.Title.Text = "CPU Power";
            CPUPower.Title.FontSize = 13;
            CPUPower.Size = 60;
            CPUPower.CurrentValue.FontSize = 12;
            CPUPower.MaxValue.FontSize = 11;
            CPUPower.RingWidth = 3;
            CPUPower.Speed.MaxValue = 500;
            Canvas.SetTop(CPUPower, -5);
            // Gauges sit 90 pixels apart along the bottom canvas, at 150, 240, 330, 420 and 510.
            Canvas.SetLeft(CPUPower, 150);
            // The custom format ##.0 always shows one decimal but drops a leading zero, so 87.26
            // displays as 87.3 W and 0.4 as .4 W.
            var VDDCR_CPU_Power_BindingProvider = new Binding
            {
                Source = cpu,
                StringFormat = "{0:##.0} W",
                Path = new PropertyPath("VDDCR_CPU_POWER"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            CPUPower.CurrentValue.SetBinding(TextBlock.TextProperty, VDDCR_CPU_Power_BindingProvider);
            // CPU and SOC power have no limit value, so the limit text is emptied rather than
            // bound.
            CPUPower.MaxValue.Text = "";
            var VDDCR_CPU_Power_Arc_BindingProvider = new Binding
            {
                Source = cpu,
                Path = new PropertyPath("VDDCR_CPU_POWER"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            CPUPower.Speed.SetBinding(Arc.ValueProperty, VDDCR_CPU_Power_Arc_BindingProvider);

            SOCPower = new CircleSlideControl();
            SOCPower.Title.Text = "SOC Power";
            SOCPower.Title.FontSize = 13;
            SOCPower.Size = 60;
            SOCPower.CurrentValue.FontSize = 12;
            SOCPower.MaxValue.FontSize = 11;
            SOCPower.RingWidth = 3;
            SOCPower.Speed.MaxValue = 500;
            Canvas.SetTop(SOCPower, -5);
            Canvas.SetLeft(SOCPower, 240);
            var VDDCR_SOC_Power_BindingProvider = new Binding
            {
                Source = cpu,
                StringFormat = "{0:##.0} W",
                Path = new PropertyPath("VDDCR_SOC_POWER"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            SOCPower.CurrentValue.SetBinding(TextBlock.TextProperty, VDDCR_SOC_Power_BindingProvider);
            SOCPower.MaxValue.Text = "";
            var VDDCR_SOC_Power_Arc_BindingProvider = new Binding
            {
                Source = cpu,
                Path = new PropertyPath("VDDCR_SOC_POWER"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            SOCPower.Speed.SetBinding(Arc.ValueProperty, VDDCR_SOC_Power_Arc_BindingProvider);
            PPT = new CircleSlideControl();
            PPT.Title.Text = "PPT";
            PPT.Title.FontSize = 13;
            PPT.Size = 60;
            PPT.CurrentValue.FontSize = 12;
            PPT.MaxValue.FontSize = 11;
            PPT.RingWidth = 3;
            PPT.Speed.MaxValue = 500;
            Canvas.SetTop(PPT, -5);
            Canvas.SetLeft(PPT, 330);
            var PPT_BindingProvider = new Binding
            {
                Source = cpu,
                StringFormat = "{0:##.0} W",
                Path = new PropertyPath("PPTCurrentValue"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            PPT.CurrentValue.SetBinding(TextBlock.TextProperty, PPT_BindingProvider);
            // The limit text uses {0} with no digit pattern, so the limit appears in its default
            // string form followed by the unit.
            var PPT_BindingProvider2 = new Binding
            {
                Source = cpu,
                StringFormat = "{0} W",
                Path = new PropertyPath("PPTCurrentLimit"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            PPT.MaxValue.SetBinding(TextBlock.TextProperty, PPT_BindingProvider2);
            var PPT_Arc_BindingProvider = new Binding
            {
                Source = cpu,
                Path = new PropertyPath("PPTCurrentValue"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            PPT.Speed.SetBinding(Arc.ValueProperty, PPT_Arc_BindingProvider);
            TDC = new CircleSlideControl();
            TDC.Title.Text = "TDC(CPU)";
            TDC.Title.FontSize = 13;
            TDC.Size = 60;
            TDC.CurrentValue.FontSize = 12;
            TDC.MaxValue.FontSize = 11;
            TDC.RingWidth = 3;
            TDC.Speed.MaxValue = 200;
            Canvas.SetTop(TDC, -5);
            Canvas.SetLeft(TDC, 420);
            var TDC_BindingProvider = new Binding
            {
                Source = cpu,
                StringFormat = "{0:##.0} A",
                Path = new PropertyPath("TDCCurrentValue"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            TDC.CurrentValue.SetBinding(TextBlock.TextProperty, TDC_BindingProvider);
            var TDC_BindingProvider2 = new Binding
            {
                Source = cpu,
                StringFormat = "{0} A",
                Path = new PropertyPath("TDCCurrentLimit"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            TDC.MaxValue.SetBinding(TextBlock.TextProperty, TDC_BindingProvider2);
            var TDC_Arc_BindingProvider = new Binding
            {
                Source = cpu,
                Path = new PropertyPath("TDCCurrentValue"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            TDC.Speed.SetBinding(Arc.ValueProperty, TDC_Arc_BindingProvider);

            EDC = new CircleSlideControl();
            EDC.Title.Text = "EDC(CPU)";
            EDC.Title.FontSize = 13;
            EDC.Size = 60;
            EDC.CurrentValue.FontSize = 12;
            EDC.MaxValue.FontSize = 11;
            EDC.RingWidth = 3;
            EDC.Speed.MaxValue = 300;
            Canvas.SetTop(EDC, -5);
            Canvas.SetLeft(EDC, 510);
            var EDC_BindingProvider = new Binding
            {
                Source = cpu,
                StringFormat = "{0:##.0} A",
                Path = new PropertyPath("EDCCurrentValue"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            EDC.CurrentValue.SetBinding(TextBlock.TextProperty, EDC_BindingProvider);
            var EDC_BindingProvider2 = new Binding
            {
                Source = cpu,
                StringFormat = "{0} A",
                Path = new PropertyPath("EDCCurrentLimit"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            EDC.MaxValue.SetBinding(TextBlock.TextProperty, EDC_BindingProvider2);
            var EDC_Arc_BindingProvider = new Binding
            {
                Source = cpu,
                Path = new PropertyPath("EDCCurrentValue"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            EDC.Speed.SetBinding(Arc.ValueProperty, EDC_Arc_BindingProvider);
            // The gauges appear only once added to the bottom canvas; each construction of this
            // class creates and adds another set.
            MainWindow.MainWin.BottomCanvas.Children.Add(CPUPower);
            MainWindow.MainWin.BottomCanvas.Children.Add(SOCPower);
            MainWindow.MainWin.BottomCanvas.Children.Add(PPT);
            MainWindow.MainWin.BottomCanvas.Children.Add(TDC);
            MainWindow.MainWin.BottomCanvas.Children.Add(EDC);

            // The turbo mode and SpeedStep rows on the CPU page are both collapsed and disabled,
            // so they take no space and accept no input.
            CPUPage.cpupage.TurboModeStr.Visibility = Visibility.Collapsed;
            CPUPage.cpupage.TurboModeStr.IsEnabled = false;
            CPUPage.cpupage.TurboMode_Box.Visibility = Visibility.Collapsed;
            CPUPage.cpupage.TurboMode_Box.IsEnabled = false;
            CPUPage.cpupage.SpeedStep_Box.Visibility = Visibility.Collapsed;
            CPUPage.cpupage.SpeedStep_Box.IsEnabled = false;
            CPUPage.cpupage.SpeedStepStr.Visibility = Visibility.Collapsed;
            CPUPage.cpupage.SpeedStepStr.IsEnabled = false;
            // The converters and IPMISensorVisible belong to the base class and must be set here
            // before LoadIPMIPage, IPMIApply and IPMIDynamicLoadUI use them.
            RPMConverter = new RPMTemplate();
            ColorLoCritConverter = new ColorLoCritTemplate();
            ColorHiCritConverter = new ColorHiCritTemplate();
            // One flag per possible SDR slot, indexed by position in Features.SDRIDstrings2.
            IPMISensorVisible = new bool[Features.MAX_SDR_COUNT];
        }

        public object Owner { get; private set; }

        /// <summary>
        /// Locations compared against each disk's BusDevFun in RefreshDiskSmartInfo; shift binds
        /// tighter than |, so these evaluate to 6916, 6656 and 1536.
        /// </summary>
        private const uint M2_SSD1_Location = 27 << 8 | 4;
        private const uint M2_SSD2_Location = 26 << 8;
        private const uint M2_SSD3_Location = 6 << 8;

        /// <summary>
        /// Gauges created, bound and placed by the constructor.
        /// </summary>
        internal CircleSlideControl CPUPower;

        internal CircleSlideControl SOCPower;

        internal CircleSlideControl PPT;

        internal CircleSlideControl TDC;

        internal CircleSlideControl EDC;

        /// <summary>
        /// Creates a new TextBlock on every call and hands it back through the ref parameter, so
        /// the caller's field points at the element now on the DIMM canvas; calling it twice for
        /// the same field leaves the earlier block on the canvas as well.
        /// </summary>
        void AddTextBlockToDIMMCanvas(ref TextBlock txtblock, string name, int left, int top, int width, int px,
            string txt, Color color, Color bkcolor)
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

        #region IPMI functions

        /// <summary>
        /// Places temperature row i in three columns: label at locX, reading at locX + gap1, box at
        /// locX + gap2, all at height locY + i * dY. The label and box must already exist from
        /// PreAddTempToIPMICanvas. When IsAdded is true the elements are only moved, because adding
        /// an element the canvas already holds would throw.
        /// </summary>
        void AddIPMITempToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureLabel[i], locY + i * dY);
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureLabel[i]);
            }

            // The reading block is created once and reused, so the bindings LoadIPMIPage sets on
            // it stay attached across later relayouts.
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
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureStr[i]);
            }

            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureBox[i], locY + i * dY);
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureBox[i]);
            }
        }

        /// <summary>
        /// Builds the label and threshold box for temperature row idx without placing them. Item 0
        /// is Disable and item k is lolimit + (k - 1) * step, the mapping LoadIPMIPage and
        /// ThermalDefaultSetting use to turn a threshold into SelectedIndex. step must be positive
        /// or the loop never ends; if hilimit is below lolimit only Disable is listed.
        /// </summary>
        void PreAddTempToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            var temlabel = new TextBlock();
            temlabel.FontStyle = FontStyles.Normal;
            temlabel.FontFamily = new FontFamily("Calibri");
            temlabel.FontSize = 15;
            temlabel.Text = txt1;
            temlabel.HorizontalAlignment = HorizontalAlignment.Left;
            temlabel.Foreground = new SolidColorBrush(forecolor);
            temlabel.Background = new SolidColorBrush(Colors.Transparent);

            var temcombobox = new MyComboBox();
            temcombobox.FontStyle = FontStyles.Normal;
            temcombobox.FontFamily = new FontFamily("Calibri");
            temcombobox.FontSize = 12;
            temcombobox.Foreground = new SolidColorBrush(Colors.White);
            temcombobox.Background = new SolidColorBrush(Colors.Black);
            temcombobox.Width = 70;
            temcombobox.Height = 24;
            temcombobox.MaxDropDownHeight = 95;
            // A virtualizing panel keeps long threshold lists cheap, since only the visible items
            // get containers.
            temcombobox.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            temcombobox.Items.Add("Disable");
            for (var i = lolimit; i <= hilimit; i += step)
            {
                temcombobox.Items.Add(i.ToString());
            }

            IPMIPage.ipmipage.TemperatureLabel[idx] = temlabel;
            IPMIPage.ipmipage.TemperatureBox[idx] = temcombobox;
        }

        /// <summary>
        /// Same placement as the temperature helper, for fan row i, using the fan arrays.
        /// </summary>
        void AddIPMIFanToIPMICanvas(bool IsAdded, int i, int gap1, int gap2)
        {
            Canvas.SetLeft(IPMIPage.ipmipage.FanLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.FanLabel[i], locY + i * dY);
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
            Canvas.SetTop(IPMIPage.ipmipage.FanStr[i], locY + i * dY);
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanStr[i]);
            }

            Canvas.SetLeft(IPMIPage.ipmipage.FanBox[i], locX + gap2);
            Canvas.SetTop(IPMIPage.ipmipage.FanBox[i], locY + i * dY);
            if (!IsAdded)
            {
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanBox[i]);
            }
        }

        /// <summary>
        /// Fan version of PreAddTempToIPMICanvas; LoadIPMIPage passes a step of 100, so with a
        /// minimum of 300 item 1 is 300 and item 3 is 500.
        /// </summary>
        void PreAddFanToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step)
        {
            var fanlabel = new TextBlock();
            fanlabel.FontStyle = FontStyles.Normal;
            fanlabel.FontFamily = new FontFamily("Calibri");
            fanlabel.FontSize = 15;
            fanlabel.Text = txt1;
            fanlabel.HorizontalAlignment = HorizontalAlignment.Left;
            fanlabel.Foreground = new SolidColorBrush(forecolor);
            fanlabel.Background = new SolidColorBrush(Colors.Transparent);

            var fancombobox = new MyComboBox();
            fancombobox.FontStyle = FontStyles.Normal;
            fancombobox.FontFamily = new FontFamily("Calibri");
            fancombobox.FontSize = 12;
            fancombobox.Foreground = new SolidColorBrush(Colors.White);
            fancombobox.Background = new SolidColorBrush(Colors.Black);
            fancombobox.Width = 70;
            fancombobox.Height = 24;
            fancombobox.MaxDropDownHeight = 95;
            fancombobox.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            fancombobox.Items.Add("Disable");
            for (int i = lolimit; i <= hilimit; i += step)
            {
                fancombobox.Items.Add(i.ToString());
            }

            IPMIPage.ipmipage.FanLabel[idx] = fanlabel;
            IPMIPage.ipmipage.FanBox[idx] = fancombobox;
        }

        /// <summary>
        /// Shows the description for the hovered M.2 marker. The sender must be a TextBlock whose
        /// Tag is 1 to 4; for any other tag, or an empty description, the text keeps whatever it
        /// last showed but is still made visible.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var tag = (sender as TextBlock).Tag.ToString();
            if ((tag == "1") && !string.IsNullOrEmpty(PCIeM2M1))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M1;
            }
            else if ((tag == "2") && !string.IsNullOrEmpty(PCIeM2M2))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M2;
            }
            else if ((tag == "3") && !string.IsNullOrEmpty(PCIeM2M3))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M3;
            }
            else if ((tag == "4") && !string.IsNullOrEmpty(PCIeM2M4))
            {
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M4;
            }

            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the shared hover text again when the pointer leaves a marker.
        /// </summary>
        private void PCIeM2tag_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Collapsed;
        }

        private TextBlock IPMIPageHelpNoteStr;

        /// <summary>
        /// Appends one line to the help text, indented by two spaces. With findresource set, key
        /// names an application resource and FindResource throws if it is missing. An empty key
        /// adds only a line break, giving a blank line. IPMIPageHelpNoteStr must first be created
        /// by ShowIPMIPageHelpNote.
        /// </summary>
        internal void AddIPMIPageHelpNote(string key, bool findresource = false)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (findresource)
                {
                    IPMIPageHelpNoteStr.Inlines.Add("  " + Application.Current.FindResource(key).ToString());
                }
                else
                {
                    IPMIPageHelpNoteStr.Inlines.Add("  " + key);
                }
            }

            IPMIPageHelpNoteStr.Inlines.Add(new LineBreak());
        }

        internal override void ShowIPMIPageHelpNote()
        {
            // A fresh TextBlock replaces the help panel's content on every call, so earlier notes
            // are dropped rather than appended to.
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
            AddIPMIPageHelpNote(string.Format("IPv4 Address: {0}", MainWindow.MainWin.iProtocol.IPv4Address));
            AddIPMIPageHelpNote(string.Format("MAC Address: {0}", MainWindow.MainWin.iProtocol.MACAddress));
            // X2 prints each version byte as two hex digits, so parts 1, 42 and 5 show as
            // 01.2A.05.
            AddIPMIPageHelpNote(string.Format("Version: {0:X2}.{1:X2}.{2:X2}",
                MainWindow.MainWin.iProtocol.BMC_Ver_Maj, MainWindow.MainWin.iProtocol.BMC_Ver_Min,
                MainWindow.MainWin.iProtocol.BMC_Ver_Min2));
        }

        /// <summary>
        /// Builds and binds the IPMI page in three passes over the SDR list, each stopping at the
        /// first null entry. Temperature rows and fan rows are numbered separately, while sensoridx
        /// counts every entry so that Sensors[sensoridx] is the reading at the same list position:
        /// for Temp A, Fan B, Temp C, Temp C is temperature row 1 bound to Sensors[2]. Only rows
        /// not yet on the canvas get thresholds loaded and bindings set; existing rows are just
        /// repositioned.
        /// </summary>
        internal override void LoadIPMIPage()
        {
            // In this first pass itemidx counts temperature rows and cfgidx counts fan rows.
            int itemidx = 0, cfgidx = 0;
            var forceupdate = false;
            foreach (var item in Features.SDRIDstrings2)
            {
                if (item == null)
                {
                    break;
                }

                // Rows are created only once; later calls reuse the existing label and box.
                if (item.sensortype == Features.SDRSensorType.Temperature)
                {
                    if (IPMIPage.ipmipage.TemperatureLabel[itemidx] == null)
                    {
                        PreAddTempToIPMICanvas(itemidx, item.id, IPMIPage.ipmipage.WarningTemperature,
                            IPMIPage.ipmipage.WarningTemperatureMax, 1);
                    }

                    itemidx++;
                }
                else if (item.sensortype == Features.SDRSensorType.Fan)
                {
                    if (IPMIPage.ipmipage.FanLabel[cfgidx] == null)
                    {
                        PreAddFanToIPMICanvas(cfgidx, item.id, IPMIPage.ipmipage.WarningRPMMin,
                            IPMIPage.ipmipage.WarningRPMMax, 100);
                    }

                    cfgidx++;
                }
            }

            // Temperature column: left edge from the page constant, first row at 33.
            locX = MainWindow.PageFirstLeft;
            locY = 33;
            forecolor = Colors.White;
            var sensoridx = 0;
            itemidx = 0;
            var isadded = false;
            Canvas.SetLeft(IPMIPage.ipmipage.HiCriticalTag, 227);
            foreach (var item in Features.SDRIDstrings2)
            {
                if (item == null)
                {
                    break;
                }

                var sname = $"Sensors[{sensoridx}]";
                if (item.sensortype == Features.SDRSensorType.Temperature &&
                    IPMIPage.ipmipage.TemperatureLabel[itemidx] != null)
                {
                    // Presence on the canvas decides whether this row is new; only new rows fall
                    // through to threshold loading and binding below.
                    isadded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage
                        .TemperatureLabel[itemidx]);
                    AddIPMITempToIPMICanvas(isadded, itemidx, 145, 195);
                    if (!isadded)
                    {
                        // Thresholds come from the IPMI config when ReadIPMICFG2 reports one,
                        // otherwise from the INI file.
                        IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                        if (IPMIPage.ipmipage.IPMICFGExist)
                        {
                            try
                            {
                                // cfgidx serves here only as a scratch copy of the stored warning.
                                // A negative value, or a positive one outside WarningTemperature
                                // to WarningTemperatureMax (&& binds tighter than ||), falls back
                                // to the sensor's high limit; 0 stays as the disabled marker, and
                                // an in-range value is kept. An exception leaves warning
                                // unchanged.
                                cfgidx = (int)item.warning;
                                if (cfgidx < 0 || cfgidx > 0 &&
                                    (cfgidx < IPMIPage.ipmipage.WarningTemperature ||
                                     cfgidx > IPMIPage.ipmipage.WarningTemperatureMax))
                                {
                                    item.warning = (int)item.highlimit;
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
                                // key reads as -1 and so falls back to the high limit.
                                cfgidx = INIFile.ReadIntWithDefault("Config",
                                    IPMIPage.ipmipage.TemperatureLabel[itemidx].Text,
                                    IPMIPage.ipmipage.cfgini, "-1");
                                if (cfgidx < 0 || cfgidx > 0 &&
                                    (cfgidx < IPMIPage.ipmipage.WarningTemperature ||
                                     cfgidx > IPMIPage.ipmipage.WarningTemperatureMax))
                                {
                                    item.warning = (int)item.highlimit;
                                }
                                else
                                {
                                    item.warning = cfgidx;
                                }
                            }
                            catch
                            {
                            }
                        }

                        // 0 and -1 select Disable; any other warning maps to its list position,
                        // e.g. with WarningTemperature 40 a warning of 85 selects index 46, the
                        // item 85.
                        if (item.warning == 0 || item.warning == -1)
                        {
                            IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedIndex = 0;
                        }
                        else
                        {
                            IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedIndex =
                                (int)item.warning - IPMIPage.ipmipage.WarningTemperature + 1;
                        }

                        if (IPMIPage.ipmipage.TemperatureBox[itemidx] != null)
                        {
                            // The starting selection is saved here; IPMIApply later acts only on
                            // boxes reporting IsChanged and saves them again afterwards.
                            IPMIPage.ipmipage.TemperatureBox[itemidx].SaveIndex();
                        }

                        // A row was newly added, so the canvas layout is refreshed once at the
                        // end.
                        forceupdate = true;
                        var IPMI_BindingProvider = new Binding
                        {
                            Source = sensor,
                            Converter = MainWindow.MainWin.ipmiconverter,
                            Path = new PropertyPath(sname)
                        };
                        IPMIPage.ipmipage.TemperatureStr[itemidx].SetBinding(TextBlock.TextProperty,
                            IPMI_BindingProvider);
                        // ConverterParameter is a plain value captured now, not a binding, so the
                        // color stays tied to this selection until IPMIApply rebuilds the binding.
                        var IPMIColor_BindingProvider = new Binding
                        {
                            Source = sensor,
                            Converter = ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedItem,
                            Path = new PropertyPath(sname)
                        };
                        IPMIPage.ipmipage.TemperatureStr[itemidx].SetBinding(TextBlock.ForegroundProperty,
                            IPMIColor_BindingProvider);
                    }

                    itemidx++;
                }

                sensoridx++;
            }

            // Fan column at x 325. cfgidx was reused as scratch in the temperature pass, so it is
            // reset before it counts fan rows again.
            locX = 325;
            locY = 33;
            forecolor = Colors.White;
            sensoridx = 0;
            cfgidx = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.LoCriticalTag, 500);
            foreach (var item in Features.SDRIDstrings2)
            {
                if (item == null)
                {
                    break;
                }

                var sname = $"Sensors[{sensoridx}]";
                if (item.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[cfgidx] != null)
                {
                    isadded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FanLabel[cfgidx]);
                    AddIPMIFanToIPMICanvas(isadded, cfgidx, 85, 165);
                    if (!isadded)
                    {
                        IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                        if (IPMIPage.ipmipage.IPMICFGExist)
                        {
                            try
                            {
                                // itemidx now serves as scratch. Out-of-range values fall back to
                                // WarningRPM; in-range values are rounded down to a whole hundred
                                // to match the box's steps of 100, so 1750 becomes 1700.
                                itemidx = (int)item.warning;
                                if (itemidx < 0 || itemidx > 0 && (itemidx < IPMIPage.ipmipage.WarningRPM ||
                                                                   itemidx > IPMIPage.ipmipage.WarningRPMMax))
                                {
                                    item.warning = IPMIPage.ipmipage.WarningRPM;
                                }
                                else
                                {
                                    item.warning = itemidx / 100 * 100;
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
                                // Fan thresholds are keyed by sensor id; a missing key reads as -1
                                // and falls back to the sensor's low limit.
                                itemidx = INIFile.ReadIntWithDefault("Config", item.id,
                                    IPMIPage.ipmipage.cfgini, "-1");
                                if (itemidx < 0 || itemidx > 0 && (itemidx < IPMIPage.ipmipage.WarningRPMMin ||
                                                                   itemidx > IPMIPage.ipmipage.WarningRPMMax))
                                {
                                    item.warning = (int)item.lowlimit;
                                }
                                else
                                {
                                    item.warning = itemidx;
                                }
                            }
                            catch
                            {
                            }
                        }

                        // Zero or negative selects Disable. Otherwise the warning is raised to at
                        // least WarningRPMMin and mapped as (warning - WarningRPMMin) / 100 + 1;
                        // with WarningRPMMin 300 and warning 1700 that is index 15, the item 1700.
                        if ((int)item.warning <= 0)
                        {
                            IPMIPage.ipmipage.FanBox[cfgidx].SelectedIndex = 0;
                        }
                        else
                        {
                            if ((int)item.warning < IPMIPage.ipmipage.WarningRPMMin)
                            {
                                item.warning = IPMIPage.ipmipage.WarningRPMMin;
                            }

                            IPMIPage.ipmipage.FanBox[cfgidx].SelectedIndex =
                                ((int)item.warning - IPMIPage.ipmipage.WarningRPMMin) / 100 + 1;
                        }

                        if (IPMIPage.ipmipage.FanBox[cfgidx] != null)
                        {
                            IPMIPage.ipmipage.FanBox[cfgidx].SaveIndex();
                        }

                        forceupdate = true;
                        var RPM_BindingProvider = new Binding
                        {
                            Source = sensor,
                            Converter = RPMConverter,
                            Path = new PropertyPath(sname)
                        };
                        IPMIPage.ipmipage.FanStr[cfgidx].SetBinding(TextBlock.TextProperty, RPM_BindingProvider);
                        // Fans use the low-critical converter, with the selected threshold
                        // captured as the parameter as for temperatures.
                        var RPMColor_BindingProvider = new Binding
                        {
                            Source = sensor,
                            Converter = ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FanBox[cfgidx].SelectedItem,
                            Path = new PropertyPath(sname)
                        };
                        IPMIPage.ipmipage.FanStr[cfgidx].SetBinding(TextBlock.ForegroundProperty,
                            RPMColor_BindingProvider);
                    }

                    cfgidx++;
                }

                sensoridx++;
            }

            // Layout is forced once, only when at least one row was newly added in either pass.
            if (forceupdate)
            {
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
            }
        }

        #endregion

        #region RefreshDiskSmartInfo

        /// <summary>
        /// Refreshes SMART data, then copies the temperature of each disk found at one of the three
        /// M.2 locations into the matching sensor property. The pool is scanned up to 56 entries
        /// and stops at the first with PhysicalDriveId -1; entries without a serial number are
        /// skipped. Disks at other locations are ignored, and if two disks report the same location
        /// the later one's temperature wins.
        /// </summary>
        internal override void RefreshDiskSmartInfo()
        {
            MainWindow.MainWin.diskinfo.RefreshSmartInfo();
            for (var i = 0; i < 56; i++)
            {
                if (MainWindow.MainWin.diskinfo.diskinfopool[i].PhysicalDriveId == -1)
                {
                    break;
                }

                if (!string.IsNullOrEmpty(MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber))
                {
                    var busloc = MainWindow.MainWin.diskinfo.diskinfopool[i].BusDevFun;
                    switch (busloc)
                    {
                    case M2_SSD2_Location:
                        sensor.M2_SSD2Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                        break;

                    case M2_SSD3_Location:
                        sensor.M2_SSD3Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                        break;

                    // SSD1 is matched here in the default branch; any other location falls through
                    // with no effect.
                    default:
                        if (busloc == M2_SSD1_Location)
                        {
                            sensor.M2_SSD1Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                        }

                        break;
                    }
                }
            }
        }

        #endregion

        #region IPMI thermal default setting

        /// <summary>
        /// Resets each threshold box to the sensor's own default limits without writing the INI
        /// file; nothing is sent or stored until IPMIApply or IPMISaveCFGINI runs. Rows are counted
        /// the same way as in LoadIPMIPage so the indexes line up.
        /// </summary>
        internal override void ThermalDefaultSetting()
        {
            var itemidx = 0;
            var cfgidx = 0;
            foreach (var item in Features.SDRIDstrings2)
            {
                if (item == null)
                {
                    break;
                }

                if (item.sensortype == Features.SDRSensorType.Temperature &&
                    IPMIPage.ipmipage.TemperatureLabel[itemidx] != null)
                {
                    try
                    {
                        // A status of 0 means Disable; otherwise the high limit maps to its list
                        // position, e.g. with WarningTemperature 40 a limit of 90 gives index 51.
                        // Any exception in this block leaves the box on Disable.
                        if (item.status == 0)
                        {
                            IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedIndex = 0;
                        }
                        else
                        {
                            IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedIndex =
                                (int)item.highlimit - IPMIPage.ipmipage.WarningTemperature + 1;
                        }
                    }
                    catch
                    {
                        IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedIndex = 0;
                    }

                    itemidx++;
                }
                else if (item.sensortype == Features.SDRSensorType.Fan && IPMIPage.ipmipage.FanLabel[cfgidx] != null)
                {
                    try
                    {
                        // A negative low limit means Disable. Otherwise the limit is raised to at
                        // least WarningRPM, which also changes item.lowlimit itself, and mapped as
                        // lowlimit / 100 - 4; this arithmetic takes the list to start at 500, so
                        // 800 gives index 4 (Disable, 500, 600, 700, 800).
                        if ((int)item.lowlimit < 0)
                        {
                            IPMIPage.ipmipage.FanBox[cfgidx].SelectedIndex = 0;
                        }
                        else
                        {
                            if ((int)item.lowlimit < IPMIPage.ipmipage.WarningRPM)
                            {
                                item.lowlimit = IPMIPage.ipmipage.WarningRPM;
                            }

                            IPMIPage.ipmipage.FanBox[cfgidx].SelectedIndex = (int)item.lowlimit / 100 - 5 + 1;
                        }
                    }
                    catch
                    {
                        IPMIPage.ipmipage.FanBox[cfgidx].SelectedIndex = 0;
                    }

                    cfgidx++;
                }
            }
        }

        #endregion

        /// <summary>
        /// Binds the reading at voltage row index to Sensors[i], where i is the position in the SDR
        /// list; the text and color converters are shared ones from the main window.
        /// </summary>
        private void VoltageSetBinding(int i, int index)
        {
            var sname = $"Sensors[{i}]";
            var Voltage_BindingProvider = new Binding
            {
                Source = sensor,
                Converter = MainWindow.MainWin.voltageconverter,
                Path = new PropertyPath(sname)
            };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.TextProperty, Voltage_BindingProvider);
            var VoltageColor_BindingProvider = new Binding
            {
                Source = sensor,
                Converter = MainWindow.MainWin.voltagecolorconverter,
                Path = new PropertyPath(sname)
            };
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.ForegroundProperty,
                VoltageColor_BindingProvider);
        }

        /// <summary>
        /// Creates the label and reading for a voltage row once, binding the reading then, and on
        /// every call adds both to the voltage canvas in a two-column grid. The caller must clear
        /// the canvas first, since the same elements are added again on each rebuild.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int i, int index, string str, int x1, int x2, int x3, int x4)
        {
            int rowidx;
            if (IPMIPage.ipmipage.VoltageLabel[index] == null)
            {
                var txtlabel = new TextBlock();
                txtlabel.FontStyle = FontStyles.Normal;
                txtlabel.FontSize = 15;
                txtlabel.FontFamily = new FontFamily("Calibri");
                txtlabel.Text = Features.SDRIDstrings2[i].id;
                txtlabel.TextAlignment = TextAlignment.Left;
                txtlabel.HorizontalAlignment = HorizontalAlignment.Left;
                txtlabel.Foreground = new SolidColorBrush(Colors.White);
                txtlabel.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageLabel[index] = txtlabel;

                txtlabel = new TextBlock();
                txtlabel.FontStyle = FontStyles.Normal;
                txtlabel.FontSize = 15;
                // Fixed width with right alignment in a monospaced font keeps the readings'
                // decimal points lined up.
                txtlabel.Width = 100;
                txtlabel.FontFamily = new FontFamily("Consolas");
                txtlabel.Text = str;
                txtlabel.TextAlignment = TextAlignment.Right;
                txtlabel.HorizontalAlignment = HorizontalAlignment.Left;
                txtlabel.Foreground = new SolidColorBrush(Color.FromRgb(122, 198, 223));
                txtlabel.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageStr[index] = txtlabel;

                VoltageSetBinding(i, index);
            }

            // The first half of the rows, rounded up, fills the left column at x1 and x2; the rest
            // move to x3 and x4 and restart at row 0. With VoltCount 7 the split is 4, so row 5
            // lands on the right column's second line.
            rowidx = (VellaTia.IPMI.IPMI.VoltCount + 1) / 2;
            if (index >= rowidx)
            {
                x1 = x3;
                x2 = x4;
                rowidx = index - rowidx;
            }
            else
            {
                rowidx = index;
            }

            // This overwrites the shared locY; LoadIPMIPage sets its own value before using it.
            locY = 5;
            Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[index], x1);
            Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[index], locY + rowidx * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[index]);

            Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[index], x2);
            Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[index], locY + rowidx * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[index]);
        }

        internal override void LoadVoltagePage()
        {
            // The format pads each reading to six characters, so 1.2 becomes "  1.20V".
            MainWindow.MainWin.voltageconverter.VoltageFormat = "{0,6:0.00}V";
            // The canvas is rebuilt only when IPMI.VoltCount differs from the count built last
            // time; voltageitemcount is recounted from the list during the rebuild.
            if (VellaTia.IPMI.IPMI.VoltCount != voltageitemcount)
            {
                VoltagePage.voltagepage.VoltageCanvas.Children.Clear();
                voltageitemcount = 0;
                for (var i = 0; i < Features.MAX_SDR_COUNT; i++)
                {
                    if (Features.SDRIDstrings2[i] == null)
                    {
                        break;
                    }

                    if (Features.SDRIDstrings2[i].sensortype == Features.SDRSensorType.Voltage)
                    {
                        AddTextBlockToVoltageCanvas(i, voltageitemcount, "0.00V", MainWindow.PageFirstLeft,
                            131, 326, 430);
                        voltageitemcount++;
                    }
                }

                // Height fits the taller left column: 7 rows give 4 * 25 = 100 pixels.
                VoltagePage.voltagepage.VoltageCanvas.Height = ((voltageitemcount + 1) / 2) * dY;
            }
        }

        /// <summary>
        /// Voltage work is queued before the IPMI work; each runs later on its own page's
        /// dispatcher.
        /// </summary>
        internal override void DynamicLoadUI()
        {
            VoltageDynamicLoadUI();
            IPMIDynamicLoadUI();
        }

        /// <summary>
        /// Serialises callers of IPMIDynamicLoadUI; the lock covers the scan and the queuing, not
        /// the dispatched rebuild.
        /// </summary>
        private object IPMImLock = new object();
        private void IPMIDynamicLoadUI()
        {
            lock (IPMImLock)
            {
                var i = 0;
                foreach (var item in Features.SDRIDstrings2)
                {
                    if (item == null)
                    {
                        break;
                    }

                    // Readings are parsed from their string form; a non-numeric reading parses to
                    // 0 and is not marked. Flags are only ever set here, never cleared, and errors
                    // such as an index past the end of Sensors are ignored.
                    try
                    {
                        double value;
                        double.TryParse(sensor.Sensors[i].ToString(), out value);
                        if (value > 0)
                        {
                            IPMISensorVisible[i] = true;
                        }
                    }
                    catch { }

                    i++;
                }

                // Nothing to show without temperature or fan sensors, and nothing to do when the
                // total matches the counter recorded by the previous rebuild.
                if (VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount == 0)
                {
                    return;
                }

                if (VellaTia.IPMI.IPMI.TempCount + VellaTia.IPMI.IPMI.FanCount == IPMIUIcounter)
                {
                    return;
                }
                IPMIUIcounter = VellaTia.IPMI.IPMI.TempCount;

                // The canvas fits 10 temperature rows at 285 pixels and grows 25 per extra row, so
                // 13 rows give 360.
                Action<string> updateaction = _m =>
                {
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
                // Send is the highest dispatcher priority, so the rebuild runs ahead of other
                // queued UI work; BeginInvoke returns at once, so this method does not wait for
                // it.
                IPMIPage.ipmipage.Dispatcher.BeginInvoke(updateaction, DispatcherPriority.Send, new object[] { "" });
            }
        }

        private object VoltagemLock = new object();
        private void VoltageDynamicLoadUI()
        {
            lock (VoltagemLock)
            {
                // Queued without waiting, so LoadVoltagePage and then UISetting run later on the
                // voltage page's thread.
                VoltagePage.voltagepage.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadVoltagePage();
                    VoltagePage.voltagepage.UISetting();
                }));
            }
        }

        /// <summary>
        /// Writes each row's selected threshold into item.warning and into the INI file under the
        /// sensor id. Disable, or any text that is not a number, is stored as 0, the value
        /// LoadIPMIPage treats as disabled.
        /// </summary>
        internal override void IPMISaveCFGINI()
        {
            try
            {
                var itemidx = 0;
                var cfgidx = 0;
                var num = 0;
                // Any exception, such as one from a null entry or an empty selection, ends the
                // save silently; rows handled before it stay written.
                foreach (var item in Features.SDRIDstrings2)
                {
                    if (item.sensortype == Features.SDRSensorType.Temperature &&
                        IPMIPage.ipmipage.TemperatureLabel[itemidx] != null)
                    {
                        num = 0;
                        int.TryParse(IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedItem.ToString(), out num);
                        item.warning = num;
                        INIFile.WriteValue("Config", item.id, num, IPMIPage.ipmipage.cfgini);
                        itemidx++;
                    }
                    else if (item.sensortype == Features.SDRSensorType.Fan &&
                             IPMIPage.ipmipage.FanLabel[cfgidx] != null)
                    {
                        num = 0;
                        int.TryParse(IPMIPage.ipmipage.FanBox[cfgidx].SelectedItem.ToString(), out num);
                        item.warning = num;
                        INIFile.WriteValue("Config", item.id, num, IPMIPage.ipmipage.cfgini);
                        cfgidx++;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies edited thresholds: for each box whose IsChanged is set, the reading bindings are
        /// rebuilt so the color converter receives the new selection, the limit is sent through
        /// SetIPMICFGLimit when WithSD5 is true, and the box's index is saved. Row and sensor
        /// counting matches LoadIPMIPage.
        /// </summary>
        internal override void IPMIApply(bool WithSD5 = true)
        {
            var sensoridx = 0;
            var itemidx = 0;
            var cfgidx = 0;
            foreach (var item in Features.SDRIDstrings2)
            {
                if (item == null)
                {
                    break;
                }

                var sname = $"Sensors[{sensoridx}]";
                if (item.sensortype == Features.SDRSensorType.Temperature &&
                    IPMIPage.ipmipage.TemperatureLabel[itemidx] != null)
                {
                    if (IPMIPage.ipmipage.TemperatureBox[itemidx].IsChanged)
                    {
                        var IPMI_BindingProvider = new Binding
                        {
                            Source = sensor,
                            Converter = MainWindow.MainWin.ipmiconverter,
                            Path = new PropertyPath(sname)
                        };
                        IPMIPage.ipmipage.TemperatureStr[itemidx].SetBinding(TextBlock.TextProperty,
                            IPMI_BindingProvider);
                        var IPMIColor_BindingProvider = new Binding
                        {
                            Source = sensor,
                            Converter = ColorHiCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedItem,
                            Path = new PropertyPath(sname)
                        };
                        IPMIPage.ipmipage.TemperatureStr[itemidx].SetBinding(TextBlock.ForegroundProperty,
                            IPMIColor_BindingProvider);
                        // With WithSD5 false only the on-screen colors change and the limit is not
                        // sent.
                        if (WithSD5)
                        {
                            IPMIPage.ipmipage.SetIPMICFGLimit(item.id, "hiLimit",
                                IPMIPage.ipmipage.TemperatureBox[itemidx].SelectedItem);
                        }

                        IPMIPage.ipmipage.TemperatureBox[itemidx].SaveIndex();
                    }

                    itemidx++;
                }
                else if (item.sensortype == Features.SDRSensorType.Fan &&
                         IPMIPage.ipmipage.FanLabel[cfgidx] != null)
                {
                    if (IPMIPage.ipmipage.FanBox[cfgidx].IsChanged)
                    {
                        var RPM_BindingProvider = new Binding
                        {
                            Source = sensor,
                            Converter = RPMConverter,
                            Path = new PropertyPath(sname)
                        };
                        IPMIPage.ipmipage.FanStr[cfgidx].SetBinding(TextBlock.TextProperty, RPM_BindingProvider);
                        var RPMColor_BindingProvider = new Binding
                        {
                            Source = sensor,
                            Converter = ColorLoCritConverter,
                            ConverterParameter = IPMIPage.ipmipage.FanBox[cfgidx].SelectedItem,
                            Path = new PropertyPath(sname)
                        };
                        IPMIPage.ipmipage.FanStr[cfgidx].SetBinding(TextBlock.ForegroundProperty,
                            RPMColor_BindingProvider);
                        if (WithSD5)
                        {
                            // Fans send their threshold as the low limit, temperatures as the high
                            // limit.
                            IPMIPage.ipmipage.SetIPMICFGLimit(item.id, "lowLimit",
                                IPMIPage.ipmipage.FanBox[cfgidx].SelectedItem);
                        }

                        IPMIPage.ipmipage.FanBox[cfgidx].SaveIndex();
                    }

                    cfgidx++;
                }

                sensoridx++;
            }
        }
    }
}
