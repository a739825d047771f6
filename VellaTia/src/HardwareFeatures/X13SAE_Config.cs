/*
 * Supplies this board's layout for the voltage page and the M.2 SSD readouts on the thermal page,
 * using page singletons and the sensor and disk objects taken from the main window.
 * LoadVoltagePage draws label and value columns onto the voltage canvas through one helper that
 * reads shared position and style fields, so each column's fields must be set before its calls.
 * DynamicLoadUI rebuilds that canvas once, on the UI thread, when the sensor first reports a
 * nonzero VCPU_GT. LoadThermalPage walks the disk pool and matches each drive's BusDevFun value to
 * one of three slot constants. For each match it binds the slot's temperature text to the sensor
 * object and keeps the model and serial strings that the hover handlers show. RefreshDiskSmartInfo
 * repeats the match and updates only the sensor's temperature properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VellaTia.CPU;
using VellaTia.PCH;
using VellaTia.Chipset;
using VellaTia.Sensor;
using System.IO;
using System.Management;
using System.Windows.Media.Animation;
using static VellaTia.CPU.CPU;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// The internal override methods are its entry points; the layout fields below and the sio
    /// reference are the state they share.
    /// </summary>
    public class X13SAE_Config : HardwareFeatures
    {
        private VellaTia.CPU.CPU cpu;
        private VellaTia.PCH.PCH pch;
        private VellaTia.Chipset.Chipset chipset;
        /// <summary>
        /// Sensor object: source of VCPU_GT, target of the three SSD temperature writes, and
        /// binding source for the thermal page's temperature text.
        /// </summary>
        private VellaTia.Sensor.Sensor sio;

        /// <summary>
        /// Trim set for TrimEnd, so only trailing spaces are stripped from model, serial and
        /// drive-letter strings.
        /// </summary>
        char[] spacechar = { ' ' };
        /// <summary>
        /// Bus/device/function values compared against each disk's BusDevFun to decide which of the
        /// three M.2 slots it occupies; a disk matching none of them is ignored.
        /// </summary>
        const uint M2_SSD1_Location = 0b0001101100000100;
        const uint M2_SSD2_Location = 0b0001101000000000;
        const uint M2_SSD3_Location = 0b0000011000000000;


        /// <summary>
        /// Takes the hardware objects from the MainWindow.MainWin singleton, so that window and its
        /// cpu, pch, chipset and sensor fields must be assigned before this is constructed; if
        /// those fields are later reassigned, this instance keeps the old references.
        /// </summary>
        public X13SAE_Config()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sio = MainWindow.MainWin.sensor;
        }

        /// <summary>
        /// Layout state shared by AddTextBlockToVoltageCanvas and LoadVoltagePage: the column's
        /// left edge, the top of row zero, the row pitch and the running row index. LoadVoltagePage
        /// overwrites these initial values before use.
        /// </summary>
        int locX = 12;
        int locY = 37;
        int dY = 25;
        int count;
        /// <summary>
        /// Colour and alignment applied to the next text block created; each column sets them
        /// before its helper calls.
        /// </summary>
        System.Windows.Media.Color forecolor = Colors.White;
        TextAlignment align;

        /// <summary>
        /// Creates one text block at row count of the current column, adds it to the voltage canvas
        /// and advances count, so consecutive calls stack rows dY apart. The new block is written
        /// through ref into the page's field. Example: locY 0, dY 25 and count 3 put the block at
        /// top 75. Consolas blocks get a fixed width of 100 so that right alignment lines readings
        /// up on one edge; other blocks keep automatic width.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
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
        /// Latch that lets DynamicLoadUI rebuild the voltage page only once per instance.
        /// </summary>
        bool IsVCPUGTadd = false;
        /// <summary>
        /// Lays out four columns in order: labels, their readings, a second label set, and its
        /// readings. Each column resets count to zero so its rows line up with the column beside
        /// it; the first pair has six rows and the second pair five.
        /// </summary>
        internal override void LoadVoltagePage()
        {
            locX = MainWindow.PageFirstLeft;
            locY = 0;
            dY = 25;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            count = 0;

            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V12Str, "VCC12");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V5VCCStr, "VCC5");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VDIMMStr, "P_VDD2");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCHStr, "V1P05A_CPU");

            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VPCH18Str, "V1P8A");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCCINAUXStr, "P_VCCIN_AUX_CPU");
            
            // Height is taken right after the six-row first label column: with dY 25, the rows add
            // 150 to the value locX holds at this point.
            VoltagePage.voltagepage.VoltageCanvas.Height = locX + count * dY;

            count = 0;
            // First reading column: blue, right-aligned Consolas text starting at x 144.
            locX = 144;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            // Each locY increment moves every later row down one pixel: the first reading column
            // starts at top 1, the second label column also at 1, and the second reading column at
            // 2.
            locY++;

            // Placeholder text; the created blocks are stored in the page's real-prefixed fields.
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV12Str, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV5VCCStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCHStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVPCH18Str, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCCINAUXStr, "0.000V", "Consolas");


            // Second label column; locY is not reset, so it keeps the one-pixel offset set for the
            // first reading column.
            count = 0;
            locX = 335;
            forecolor = Colors.White;
            align = TextAlignment.Left;

            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V33DLStr, "VCC3_3_DL");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.V33VCCStr, "VCC3_3");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VBATStr, "VBAT");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCPUStr, "P_VCCCORE");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW");
            

            count = 0;
            locX = 390;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            locY++;

            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV33DLStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realV33VCCStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVBATStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(ref VoltagePage.voltagepage.realVCC3ALWStr, "0.000V", "Consolas");
        }
        /// <summary>
        /// Checks on each call whether the sensor has started reporting VCPU_GT; the first nonzero
        /// value triggers a full rebuild of the voltage page. The flag is set before the rebuild,
        /// so later calls do nothing even if the value drops back to zero.
        /// </summary>
        internal override void DynamicLoadUI()
        {
            if (!IsVCPUGTadd)
            {
                if (sio.VCPU_GT != 0)
                {
                    IsVCPUGTadd = true;
                    // Invoke runs the rebuild synchronously on the page's UI thread, so the caller
                    // may be on another thread. The canvas is cleared first because
                    // LoadVoltagePage only appends blocks, and UISetting then runs over the new
                    // blocks.
                    VoltagePage.voltagepage.Dispatcher.Invoke(() =>
                    {
                        VoltagePage.voltagepage.VoltageCanvas.Children.Clear();
                        LoadVoltagePage();
                        VoltagePage.voltagepage.UISetting();
                    });
                }
            }
        }

        /// <summary>
        /// Hover handler shared by each slot's label and temperature blocks. The sender's Tag, "1"
        /// to "3", picks the slot, and that slot's model and serial-plus-drive strings from
        /// LoadThermalPage appear in two tag blocks, cut to NameMaximum characters. Example: a
        /// 35-character model shows its first 30 characters, or 27 in layout style 0. A slot with
        /// an empty model string shows nothing.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, MouseEventArgs e)
        {
            var tag = (sender as TextBlock).Tag.ToString();

            int NameMaximum = 30;
            if (MainWindow.LayoutStyle == (byte)0)//4:3
            {
                NameMaximum = 27;
            }

            if (tag == "1")
            {
                if (!string.IsNullOrEmpty(PCIeM2M1))
                {

                    if (PCIeM2M1.Length > NameMaximum)
                    {
                        ThermalPage.thermalpage.PCIeM2M1tag.Text = PCIeM2M1.Substring(0, NameMaximum);
                    }
                    else
                    {
                        ThermalPage.thermalpage.PCIeM2M1tag.Text = PCIeM2M1;
                    }
                    ThermalPage.thermalpage.PCIeM2M1tag.Visibility = Visibility.Visible;

                    // LoadThermalPage assigns the serial string together with the model, so a
                    // non-empty model means this string has been set.
                    if (PCIeM2M1SN.Length > NameMaximum)
                    {
                        ThermalPage.thermalpage.PCIeM2M1tag2.Text = PCIeM2M1SN.Substring(0, NameMaximum);
                    }
                    else
                    {
                        ThermalPage.thermalpage.PCIeM2M1tag2.Text = PCIeM2M1SN;
                    }
                    ThermalPage.thermalpage.PCIeM2M1tag2.Visibility = Visibility.Visible;


                }
                return;
            }
            else if (tag == "2")
            {
                if (!string.IsNullOrEmpty(PCIeM2M2))
                {
                    if (PCIeM2M2.Length > NameMaximum)
                    {
                        ThermalPage.thermalpage.PCIeM2M2tag.Text = PCIeM2M2.Substring(0, NameMaximum);
                    }
                    else
                    {
                        ThermalPage.thermalpage.PCIeM2M2tag.Text = PCIeM2M2;
                    }
                    ThermalPage.thermalpage.PCIeM2M2tag.Visibility = Visibility.Visible;

                    if (PCIeM2M2SN.Length > NameMaximum)
                    {
                        ThermalPage.thermalpage.PCIeM2M2tag2.Text = PCIeM2M2SN.Substring(0, NameMaximum);
                    }
                    else
                    {
                        ThermalPage.thermalpage.PCIeM2M2tag2.Text = PCIeM2M2SN;
                    }
                    ThermalPage.thermalpage.PCIeM2M2tag2.Visibility = Visibility.Visible;
                }
                return;
            }
            else if (tag == "3")
            {
                if (!string.IsNullOrEmpty(PCIeM2M3))
                {
                    if (PCIeM2M3.Length > NameMaximum)
                    {
                        ThermalPage.thermalpage.PCIeM2M3tag.Text = PCIeM2M3.Substring(0, NameMaximum);
                    }
                    else
                    {
                        ThermalPage.thermalpage.PCIeM2M3tag.Text = PCIeM2M3;
                    }
                    ThermalPage.thermalpage.PCIeM2M3tag.Visibility = Visibility.Visible;


                    if (PCIeM2M3SN.Length > NameMaximum)
                    {
                        ThermalPage.thermalpage.PCIeM2M3tag2.Text = PCIeM2M3SN.Substring(0, NameMaximum);
                    }
                    else
                    {
                        ThermalPage.thermalpage.PCIeM2M3tag2.Text = PCIeM2M3SN;
                    }
                    ThermalPage.thermalpage.PCIeM2M3tag2.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Hides both tag blocks of the slot named by the sender's Tag; any other tag does nothing.
        /// </summary>
        private void PCIeM2tag_MouseLeave(object sender, MouseEventArgs e)
        {
            var tag = (sender as TextBlock).Tag.ToString();
            if (tag == "1")
            {
                ThermalPage.thermalpage.PCIeM2M1tag.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M1tag2.Visibility = Visibility.Hidden;
            }
            else if (tag == "2")
            {
                ThermalPage.thermalpage.PCIeM2M2tag.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M2tag2.Visibility = Visibility.Hidden;
            }
            else if (tag == "3")
            {
                ThermalPage.thermalpage.PCIeM2M3tag.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M3tag2.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Scans the disk pool up to its 56 entries, stops at the first entry whose PhysicalDriveId
        /// is -1, and skips entries with no serial number. A drive whose BusDevFun matches a slot
        /// constant fills that slot; if two drives match the same slot, the later one wins.
        /// </summary>
        internal override void LoadThermalPage()
        {
            for (int i = 0; i < 56; i++)
            {
                if (MainWindow.MainWin.diskinfo.diskinfopool[i].PhysicalDriveId == -1)
                {
                    break;
                }
                else
                {
                    if (!string.IsNullOrEmpty(MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber))
                    {
                        uint busdef = MainWindow.MainWin.diskinfo.diskinfopool[i].BusDevFun;
                        switch (busdef)
                        {
                            case M2_SSD2_Location:
                                // Seeds the sensor property and the text, then binds the text to
                                // that sensor property with a format that shows, for example, 41
                                // as "41°C".
                                sio.M2_SSD2Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                                ThermalPage.thermalpage.PCIeM2M2Str.Text = MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature.ToString();      //保留数据以便动态刷新
                                var bindingTemp = new Binding()
                                {
                                    Source = sio,
                                    StringFormat = "{0}°C", // Format
                                    Path = new PropertyPath(" M2_SSD2Temp"),
                                };
                                ThermalPage.thermalpage.PCIeM2M2Str.SetBinding(TextBlock.TextProperty, bindingTemp);
                                PCIeM2M2 = MainWindow.MainWin.diskinfo.diskinfopool[i].Model.TrimEnd(spacechar);
                                // Hover text is the trimmed serial, two spaces, then the trimmed
                                // drive letter: serial "S1 " with drive "E:" gives "S1  E:".
                                PCIeM2M2SN = MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber.TrimEnd(spacechar) + "  " + MainWindow.MainWin.diskinfo.diskinfopool[i].DriveLetter.TrimEnd(spacechar);
                                break;
                            case M2_SSD1_Location:
                                sio.M2_SSD1Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                                ThermalPage.thermalpage.PCIeM2M1Str.Text = MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature.ToString();      //保留数据以便动态刷新
                                var bindingTemp1 = new Binding()
                                {
                                    Source = sio,
                                    StringFormat = "{0}°C", // Format
                                    Path = new PropertyPath(" M2_SSD1Temp"),
                                };
                                ThermalPage.thermalpage.PCIeM2M1Str.SetBinding(TextBlock.TextProperty, bindingTemp1);
                                PCIeM2M1 = MainWindow.MainWin.diskinfo.diskinfopool[i].Model.TrimEnd(spacechar);
                                PCIeM2M1SN = MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber.TrimEnd(spacechar) + "  " + MainWindow.MainWin.diskinfo.diskinfopool[i].DriveLetter.TrimEnd(spacechar);
                                break;
                            case M2_SSD3_Location:
                                sio.M2_SSD3Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                                ThermalPage.thermalpage.PCIeM2M3Str.Text = MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature.ToString();      //保留数据以便动态刷新
                                var bindingTemp3 = new Binding()
                                {
                                    Source = sio,
                                    StringFormat = "{0}°C", // Format
                                    Path = new PropertyPath(" M2_SSD3Temp"),
                                };
                                ThermalPage.thermalpage.PCIeM2M3Str.SetBinding(TextBlock.TextProperty, bindingTemp3);
                                PCIeM2M3 = MainWindow.MainWin.diskinfo.diskinfopool[i].Model.TrimEnd(spacechar);
                                PCIeM2M3SN = MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber.TrimEnd(spacechar) + "  " + MainWindow.MainWin.diskinfo.diskinfopool[i].DriveLetter.TrimEnd(spacechar);
                                break;
                        }
                    }
                }
            }
            // With no slot filled, the labels and readings of all three slots are hidden, and no
            // refresh timer or hover handler is set up.
            if (string.IsNullOrEmpty(PCIeM2M1) && string.IsNullOrEmpty(PCIeM2M2) && string.IsNullOrEmpty(PCIeM2M3))
            {
                ThermalPage.thermalpage.PCIeM2M1.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M2.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M3.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M1Str.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M2Str.Visibility = Visibility.Hidden;
                ThermalPage.thermalpage.PCIeM2M3Str.Visibility = Visibility.Hidden;
            }
            else
            {
                // Runs one refresh tick at once so values appear without waiting, then starts a
                // two-second DispatcherTimer that calls the same handler.
                ThermalPage.thermalpage.RefreshSmartInfoTimer_Tick(null, null);
                ThermalPage.thermalpage.RefreshSmartInfoTimer = new DispatcherTimer();
                ThermalPage.thermalpage.RefreshSmartInfoTimer.Interval = TimeSpan.FromSeconds(2);
                ThermalPage.thermalpage.RefreshSmartInfoTimer.Tick += new EventHandler(ThermalPage.thermalpage.RefreshSmartInfoTimer_Tick);
                ThermalPage.thermalpage.RefreshSmartInfoTimer.Start();
                // Hover handlers go on the label and reading block of every slot, filled or not;
                // MouseEnter shows nothing for an empty slot.
                ThermalPage.thermalpage.PCIeM2M1.MouseEnter += new MouseEventHandler(PCIeM2tag_MouseEnter);
                ThermalPage.thermalpage.PCIeM2M2.MouseEnter += new MouseEventHandler(PCIeM2tag_MouseEnter);
                ThermalPage.thermalpage.PCIeM2M3.MouseEnter += new MouseEventHandler(PCIeM2tag_MouseEnter);

                ThermalPage.thermalpage.PCIeM2M1.MouseLeave += new MouseEventHandler(PCIeM2tag_MouseLeave);
                ThermalPage.thermalpage.PCIeM2M2.MouseLeave += new MouseEventHandler(PCIeM2tag_MouseLeave);
                ThermalPage.thermalpage.PCIeM2M3.MouseLeave += new MouseEventHandler(PCIeM2tag_MouseLeave);

                ThermalPage.thermalpage.PCIeM2M1Str.MouseEnter += new MouseEventHandler(PCIeM2tag_MouseEnter);
                ThermalPage.thermalpage.PCIeM2M2Str.MouseEnter += new MouseEventHandler(PCIeM2tag_MouseEnter);
                ThermalPage.thermalpage.PCIeM2M3Str.MouseEnter += new MouseEventHandler(PCIeM2tag_MouseEnter);

                ThermalPage.thermalpage.PCIeM2M1Str.MouseLeave += new MouseEventHandler(PCIeM2tag_MouseLeave);
                ThermalPage.thermalpage.PCIeM2M2Str.MouseLeave += new MouseEventHandler(PCIeM2tag_MouseLeave);
                ThermalPage.thermalpage.PCIeM2M3Str.MouseLeave += new MouseEventHandler(PCIeM2tag_MouseLeave);



            }

        }

        /// <summary>
        /// Re-reads SMART data first, then repeats the pool scan from LoadThermalPage with the same
        /// -1 stop and serial check. It writes only the sensor temperature properties, which are
        /// the sources of the bindings made there.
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
                else
                {
                    if (!string.IsNullOrEmpty(MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber))
                    {
                        uint busdef = MainWindow.MainWin.diskinfo.diskinfopool[i].BusDevFun;
                        switch (busdef)
                        {
                            case M2_SSD2_Location:
                                sio.M2_SSD2Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                                break;
                            case M2_SSD1_Location:
                                sio.M2_SSD1Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                                break; 
                            case M2_SSD3_Location:
                                sio.M2_SSD3Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature;
                                break;

                        }
                    }
                }
            }
        }

    }

}
