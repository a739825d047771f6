/*
 * Sets up one board's hardware page layout, reading and logging, against the cpu, pch, chipset and
 * sensor objects shared through MainWindow.MainWin. The constructor also reads the memory speed
 * from WMI into the chipset. LoadVoltagePageOnce and LoadThermalPage build four-column grids of
 * caption and value TextBlocks through two placement helpers. The helpers share the locX,
 * forecolor and align fields, so each column sets those first and then resets its row counter.
 * LogThermalTitle and LogThermal write a header and data rows with the same 25 columns and widths.
 */
using System;
using System.Collections.Generic;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Board-specific overrides of the HardwareFeatures hooks that build pages and write logs.
    /// </summary>
    public class CIPTLKI_Config : HardwareFeatures
    {
        /// <summary>
        /// Copies of the shared hardware objects taken from MainWindow.MainWin, so MainWin must
        /// have them assigned before this class is constructed.
        /// </summary>
        VellaTia.CPU.CPU cpu;
        VellaTia.PCH.PCH pch;
        VellaTia.Chipset.Chipset chipset;
        VellaTia.Sensor.Sensor sensor;

        /// <summary>
        /// Thermal-page caption blocks and their real-prefixed value blocks. Those passed by ref to
        /// AddTextBlockToThermalUICanvas are replaced there with new blocks, so they are null until
        /// LoadThermalPage has run.
        /// </summary>
        System.Windows.Controls.TextBlock M2P1Str;
        System.Windows.Controls.TextBlock M2C1Str;
        System.Windows.Controls.TextBlock SAS1Str;
        System.Windows.Controls.TextBlock SAS2Str;
        System.Windows.Controls.TextBlock DIMMA1Str;
        System.Windows.Controls.TextBlock DIMMA2Str;
        System.Windows.Controls.TextBlock DIMMB1Str;
        System.Windows.Controls.TextBlock DIMMB2Str;
        System.Windows.Controls.TextBlock realM2P1Str;
        System.Windows.Controls.TextBlock realM2C1Str;
        System.Windows.Controls.TextBlock realSAS1Str;
        System.Windows.Controls.TextBlock realSAS2Str;
        System.Windows.Controls.TextBlock realDIMMA1Str;
        System.Windows.Controls.TextBlock realDIMMA2Str;
        System.Windows.Controls.TextBlock realDIMMB1Str;
        System.Windows.Controls.TextBlock realDIMMB2Str;
        System.Windows.Controls.TextBlock PWM1Str;
        System.Windows.Controls.TextBlock PWM2Str;
        System.Windows.Controls.TextBlock PWM3Str;
        System.Windows.Controls.TextBlock realPWM1Str;
        System.Windows.Controls.TextBlock realPWM2Str;
        System.Windows.Controls.TextBlock realPWM3Str;
        System.Windows.Controls.TextBlock CPUStr;
        System.Windows.Controls.TextBlock PCHStr;
        System.Windows.Controls.TextBlock SystemStr;
        System.Windows.Controls.TextBlock PeripheralStr;
        System.Windows.Controls.TextBlock realCPUStr;
        System.Windows.Controls.TextBlock realPCHStr;
        System.Windows.Controls.TextBlock realSystemStr;
        System.Windows.Controls.TextBlock realPeripheralStr;
        System.Windows.Controls.TextBlock GPU1Str;
        System.Windows.Controls.TextBlock GPU2Str;
        System.Windows.Controls.TextBlock realGPU1Str;
        System.Windows.Controls.TextBlock realGPU2Str;

        public CIPTLKI_Config()
        {
            // These references are shared with the main window, so writes such as the memory speed
            // below go to the same chipset object the rest of the program reads.
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;

            // A ManagementScope with no arguments uses the local machine's default WMI namespace.
            // The query yields one object per installed memory module.
            var ms = new System.Management.ManagementScope();
            var oq = new System.Management.ObjectQuery("SELECT * FROM Win32_PhysicalMemory");

            System.Management.ManagementObjectSearcher query =
                new System.Management.ManagementObjectSearcher(ms, oq);

            System.Management.ManagementObjectCollection queryCollection = query.Get();

            // Each module overwrites the same chipset field, so the value left after the loop
            // comes from the last module enumerated. With no modules the field keeps whatever it
            // held before.
            foreach (System.Management.ManagementObject mo in queryCollection)
            {
                try
                {
                    // ConfiguredClockSpeed is the speed the module is running at. A reading of 0
                    // falls back to the module's rated Speed property.
                    chipset.Win32_PhysicalMemory_Speed = Convert.ToUInt32(mo["ConfiguredClockSpeed"]);
                    if (chipset.Win32_PhysicalMemory_Speed == 0)
                    {
                        chipset.Win32_PhysicalMemory_Speed = Convert.ToUInt32(mo["Speed"]);
                    }

                }
                catch
                {
                    // If reading or converting a property throws, this module's speed becomes 0. A
                    // later module in the loop can still overwrite it.
                    chipset.Win32_PhysicalMemory_Speed = 0;
                }
            }

            query.Dispose();
            queryCollection.Dispose();
        }

        /// <summary>
        /// Shared layout cursor for the voltage grid: a row's top is locY + count * dY, so row 2
        /// sits at 37 + 2 * 25 = 87. locX is also read by the thermal helper, which keeps its own
        /// vertical values.
        /// </summary>
        int locX = 12, locY = 37, dY = 25;

        //文字顏色
        System.Windows.Media.Color forecolor = System.Windows.Media.Colors.White;

        //文字置左或右
        System.Windows.TextAlignment align;

        /// <summary>
        /// Row index within the current voltage column. Each column resets it to 0, and each added
        /// block increments it.
        /// </summary>
        int count;
        /// <summary>
        /// Creates a new TextBlock, stores it through the ref argument so the caller's field points
        /// at it, and places it at the next row of the voltage canvas. Tag holds the column kind:
        /// callers pass 3 for captions and 4 for values. The current forecolor and align fields are
        /// applied, so they must be set before calling.
        /// </summary>
        void AddTextBlockToVoltageCanvas(int fieldnum, ref System.Windows.Controls.TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new System.Windows.Controls.TextBlock();
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = System.Windows.FontStyles.Normal;
            // Value blocks use Consolas with a fixed width of 100. That gives right alignment a
            // box to align within; caption blocks have no set width and size to their text.
            if (fntstr == "Consolas") {
                txtblock.FontSize = 17;
                txtblock.Width = 100;
            } else {
                txtblock.FontSize = 18;
            }
            txtblock.FontFamily = new System.Windows.Media.FontFamily(fntstr);
            txtblock.Text = txt;
            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtblock.Foreground = new System.Windows.Media.SolidColorBrush(forecolor);
            txtblock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            System.Windows.Controls.Canvas.SetLeft(txtblock, locX);
            System.Windows.Controls.Canvas.SetTop(txtblock, locY + count * dY);
            VellaTia.VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            // Moves the cursor down so the next call lands one row lower.
            count++;
        }

        /// <summary>
        /// Builds the voltage grid: captions at x 25 and 335, and right-aligned placeholder values
        /// at x 100 and 400. The first column has 5 rows and the third has 4.
        /// </summary>
        internal override void LoadVoltagePageOnce()
        {
            //第一欄
            count = 0;
            locX = 25;
            forecolor = System.Windows.Media.Colors.White;
            align = System.Windows.TextAlignment.Left;
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.V12Str, "VCC12", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.V5VCCStr, "VCC5", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.V5VSBStr, "5V_A", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.V33VCCStr, "VCC3_3", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW", "Calibri");
            // Canvas height is taken from the 5-row first column, the tallest: 37 + 5 * 25 = 162.
            VellaTia.VoltagePage.voltagepage.VoltageCanvas.Height = locY + count * dY;
            //第二欄  
            count = 0;
            locX = 100;
            forecolor = System.Windows.Media.Color.FromRgb(122, 198, 223);
            align = System.Windows.TextAlignment.Right;
            // Value columns sit one pixel lower than their captions. locY is restored afterwards
            // so the next column starts from 37 again.
            locY++;
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realV5VSBStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realVCC3ALWStr, "00.00V", "Consolas");
            locY--;
            //第三欄  
            count = 0;
            locX = 335;
            forecolor = System.Windows.Media.Colors.White;
            align = System.Windows.TextAlignment.Left;
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.VCPUStr, "VCC_CORE", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.VCCGTStr, "VCCGT", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.VDIMMStr, "VDD2", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VellaTia.VoltagePage.voltagepage.VBATStr, "VBAT", "Calibri");
            //第四欄    
            count = 0;
            locX = 400;
            forecolor = System.Windows.Media.Color.FromRgb(122, 198, 223);
            align = System.Windows.TextAlignment.Right;
            locY++;
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realVCCGTStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            // VBAT uses the two-digit-integer placeholder like the first column, unlike the other
            // three-decimal rail values in this column.
            AddTextBlockToVoltageCanvas(4, ref VellaTia.VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");
            locY--;
        }

        /// <summary>
        /// Vertical layout for the thermal grid: a row's top is thlocY + thcount * thdY. It reuses
        /// locX, forecolor and align from the voltage layout fields.
        /// </summary>
        int thlocY = 5, thdY = 24;

        int thcount;
        /// <summary>
        /// Same as AddTextBlockToVoltageCanvas, but it advances thcount and adds the block to the
        /// thermal page's UICanvas.
        /// </summary>
        void AddTextBlockToThermalUICanvas(int fieldnum, ref System.Windows.Controls.TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new System.Windows.Controls.TextBlock();
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = System.Windows.FontStyles.Normal;
            if (fntstr == "Consolas") {
                txtblock.FontSize = 17;
                txtblock.Width = 100;
            } else {
                txtblock.FontSize = 18;
            }
            txtblock.FontFamily = new System.Windows.Media.FontFamily(fntstr);
            txtblock.Text = txt;
            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtblock.Foreground = new System.Windows.Media.SolidColorBrush(forecolor);
            txtblock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            System.Windows.Controls.Canvas.SetLeft(txtblock, locX);
            System.Windows.Controls.Canvas.SetTop(txtblock, thlocY + thcount * thdY);
            VellaTia.ThermalPage.thermalpage.UICanvas.Children.Add(txtblock);
            thcount++;
        }


        /// <summary>
        /// Rebuilds the thermal page for this board. It hides the M.2 temperature controls,
        /// positions the fan-zone headers, builds a four-column grid of CPU, System, Peripheral and
        /// PWM readings, and binds the value blocks to sensor properties.
        /// </summary>
        internal override void LoadThermalPage()
        {
            VellaTia.ThermalPage.thermalpage.PCIeM2M1.Visibility = System.Windows.Visibility.Hidden;
            VellaTia.ThermalPage.thermalpage.PCIeM2M2.Visibility = System.Windows.Visibility.Hidden;
            VellaTia.ThermalPage.thermalpage.PCIeM2M3.Visibility = System.Windows.Visibility.Hidden;
            VellaTia.ThermalPage.thermalpage.PCIeM2M1Str.Visibility = System.Windows.Visibility.Hidden;
            VellaTia.ThermalPage.thermalpage.PCIeM2M2Str.Visibility = System.Windows.Visibility.Hidden;
            VellaTia.ThermalPage.thermalpage.PCIeM2M3Str.Visibility = System.Windows.Visibility.Hidden;
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Margin = new System.Windows.Thickness(403, 44, 0, 0);

            // Fan labels take names from sensor.FANName indexes 0 to 3, so that array needs at
            // least four entries.
            MainWindow.MainWin.PWM2.FontSize = MainWindow.MainWin.PWM3.FontSize = MainWindow.MainWin.PWM1.FontSize = MainWindow.MainWin.PWM0.FontSize = 13;
            MainWindow.MainWin.PWM0.Text = sensor.FANName[0];
            MainWindow.MainWin.PWM1.Text = sensor.FANName[1];
            MainWindow.MainWin.PWM2.Text = sensor.FANName[2];
            MainWindow.MainWin.PWM3.Text = sensor.FANName[3];

            // Hides one fan-zone tab for each entry in sensor.FAN_zone.
            for (int n = 0; n < sensor.FAN_zone.Length; n++)
            {
                VellaTia.ThermalPage.thermalpage.TabCtrl[n].Visibility = System.Windows.Visibility.Hidden;
            }
            // Set FAN zone Title & and value message to the first Tab.
            int cTop = -5, count = 0;
            MainWindow.MainWin.ZONE0.Text = sensor.FANZoneName[0];
            // Each zone's header sits at cTop, its PWM label 15 below and its RPM text 28 below:
            // -5, 10 and 23.
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.ZONE0, cTop);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.PWM0, cTop + 15);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.FANRPMStr0, cTop + 28);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.FANStr0, cTop + 28);
            
            MainWindow.MainWin.ZONE1.Text = sensor.FANZoneName[1];
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.ZONE1, cTop);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.PWM1, cTop + 15);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.FANRPMStr1, cTop + 28);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.FANStr1, cTop + 28);

            MainWindow.MainWin.ZONE2.Text = sensor.FANZoneName[2];
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.ZONE2, cTop);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.PWM2, cTop + 15);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.FANRPMStr2, cTop + 28);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.FANStr2, cTop + 28);

            MainWindow.MainWin.ZONE3.Text = sensor.FANZoneName[3];
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.ZONE3, cTop);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.PWM3, cTop + 15);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.FANRPMStr3, cTop + 28);
            System.Windows.Controls.Canvas.SetTop(MainWindow.MainWin.FANStr3, cTop + 28);

            // Tabs that are still visible are packed left to right 78 pixels apart: the first at x
            // 0, the second at 78, and so on. Hidden tabs take no slot.
            for (int n = 0; n < Features.FanNum; n++)
            {
                     
                if (VellaTia.ThermalPage.thermalpage.TabCtrl[n].Visibility == System.Windows.Visibility.Visible)
                {
                    VellaTia.ThermalPage.thermalpage.TabCtrl[n].Margin = new System.Windows.Thickness(count * 78, 296, 0, 0);
                    count++;
                }
            }

            // Clears blocks from any earlier call so a repeated load does not stack duplicate
            // rows.
            VellaTia.ThermalPage.thermalpage.UICanvas.Children.Clear();

            //調整右邊字體顯示位置
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(VellaTia.ThermalPage.thermalpage.CPUStr);
            // Takes the XAML-defined temperature labels off the right canvas. The generated
            // UICanvas grid below takes their place.
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(VellaTia.ThermalPage.thermalpage.TempCPUStr);
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(VellaTia.ThermalPage.thermalpage.PCHStr);
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(VellaTia.ThermalPage.thermalpage.TempPCHStr);
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(VellaTia.ThermalPage.thermalpage.SystemStr);
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(VellaTia.ThermalPage.thermalpage.TempSystemStr);
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(VellaTia.ThermalPage.thermalpage.PeripheralStr);
            VellaTia.ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(VellaTia.ThermalPage.thermalpage.TempPeripheralStr);


            //第一欄  
            thcount = 0;
            // Column 1 holds the captions CPU, System and Peripheral in three rows.
            locX = 25;
            forecolor = System.Windows.Media.Colors.White;
            align = System.Windows.TextAlignment.Left;
            AddTextBlockToThermalUICanvas(3, ref CPUStr, "CPU");
            
            AddTextBlockToThermalUICanvas(3, ref SystemStr, "System");
            AddTextBlockToThermalUICanvas(3, ref PeripheralStr, "Peripheral");
            // Three rows give a height of 5 + 3 * 24 = 77, computed before thlocY is shifted for
            // the value columns.
            VellaTia.ThermalPage.thermalpage.UICanvas.Height = thlocY + thcount * thdY;
            //調整佈局大小
            VellaTia.ThermalPage.thermalpage.ThermalGrid.Height = VellaTia.ThermalPage.thermalpage.UICanvas.Height + VellaTia.ThermalPage.thermalpage.UICanvas.Margin.Top- VellaTia.ThermalPage.thermalpage.ThermalGrid.Margin.Top -4;

            VellaTia.ThermalPage.thermalpage.UICanvas.Width = 550;

            //第二欄  
            thcount = 0;
            locX = 100;
            forecolor = System.Windows.Media.Color.FromRgb(122, 198, 223);
            align = System.Windows.TextAlignment.Right;
            // thlocY becomes 6 for column 2. It is not decremented afterwards, so the column 3 PWM
            // caption also starts at 6.
            thlocY++;
            AddTextBlockToThermalUICanvas(4, ref realCPUStr, "0", "Consolas");
            
            AddTextBlockToThermalUICanvas(4, ref realSystemStr, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realPeripheralStr, "0", "Consolas");

            //第三欄  
            thcount = 0;
            locX = 335;
            forecolor = System.Windows.Media.Colors.White;
            align = System.Windows.TextAlignment.Left;
            AddTextBlockToThermalUICanvas(3, ref PWM1Str, "PWM");
            //第四欄    
            thcount = 0;
            locX = 400;
            forecolor = System.Windows.Media.Color.FromRgb(122, 198, 223);
            align = System.Windows.TextAlignment.Right;
            // thlocY becomes 7, so the PWM value sits one pixel below its caption at 6.
            thlocY++;
            AddTextBlockToThermalUICanvas(4, ref realPWM1Str, "0", "Consolas");
 
            // Each binding reads a sensor property by name and formats it, for example 45 shows as
            // "45°C" and the PWM duty as "45%". The value blocks then follow the sensor through
            // WPF data binding instead of being set by hand.
            System.Windows.Data.Binding bindingCPU = new System.Windows.Data.Binding();
            bindingCPU.Source = sensor;
            bindingCPU.StringFormat = "{0}°C";
            bindingCPU.Path = new System.Windows.PropertyPath("TEMPERATURE_CPU");

            System.Windows.Data.Binding bindingValue_SYSTEM = new System.Windows.Data.Binding();
            bindingValue_SYSTEM.Source = sensor;
            bindingValue_SYSTEM.StringFormat = "{0}°C";
            bindingValue_SYSTEM.Path = new System.Windows.PropertyPath("TEMPERATURE_SYSTEM");

            System.Windows.Data.Binding bindingValue_PERIPHERAL= new System.Windows.Data.Binding();
            bindingValue_PERIPHERAL.Source = sensor;
            bindingValue_PERIPHERAL.StringFormat = "{0}°C";
            bindingValue_PERIPHERAL.Path = new System.Windows.PropertyPath("TEMPERATURE_PERIPHERAL");

            System.Windows.Data.Binding bindingValue_PWM1 = new System.Windows.Data.Binding();
            bindingValue_PWM1.Source = sensor;
            bindingValue_PWM1.StringFormat = "{0}%";
            bindingValue_PWM1.Path = new System.Windows.PropertyPath("PWM1_Duty");

            // Bindings are attached only after the ref calls above have created the blocks, since
            // those fields are null before that.
            realSystemStr.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingValue_SYSTEM);
            realPeripheralStr.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingValue_PERIPHERAL);
            realCPUStr.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingCPU);
            realPWM1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingValue_PWM1);
        }

        /// <summary>
        /// Writes the header row. Each label is right-aligned to the width its value uses in
        /// LogThermal: 11 characters for the first five columns and 8 for the rest. For example,
        /// "CPU_Freq" is padded with three leading spaces.
        /// </summary>
        internal override void LogThermalTitle()
        {
            MainWindow.MainWin.Thermallog.CommaWriteLogDebug(string.Format("{0,11}, {1,11}, {2,11}, {3,11}, {4,11}, {5,8}, {6,8}, {7,8}, {8,8}, {9,8}, {10,8}, {11,8}, {12,8}, {13,8}, {14,8}" +
            ", {15,8}, {16,8}, {17,8}, {18,8}, {19,8}, {20,8}, {21,8}, {22,8}, {23,8}, {24,8}",
            "CPU_Freq", "CPU", "PCH", "SYSTEM", "PERIPHERAL", "DIMMA2", "DIMMA1", "DIMMB2", "DIMMB1", "M2C1", "M2P1", "SAS1", "SAS2",
            "PWM1", "PWM2", "PWM3", "FAN1", "FAN2", "FAN3", "FANA", "FAN1A", "FAN2B", "FAN3C", "GPU1", "GPU2"));
        }

        /// <summary>
        /// Writes one data row in the same column order as LogThermalTitle. Values wider than their
        /// column are not cut, so such a row shifts out of line with the header.
        /// </summary>
        internal override void LogThermal()
        {
            // The M2C1 and M2P1 columns take M2_SSD1Temp and M2_SSD2Temp, and FAN1 through FAN3C
            // take FANrpm indexes 0 to 6, so that array needs at least seven entries.
            string cstr = string.Format("{0,11}, {1,11}, {2,11}, {3,11}, {4,11}, {5,8}, {6,8}, {7,8}, {8,8}, {9,8}, {10,8}, {11,8}, {12,8}, {13,8}, {14,8}" +
            ", {15,8}, {16,8}, {17,8}, {18,8}, {19,8}, {20,8}, {21,8}, {22,8}, {23,8}, {24,8}",
            cpu.CoreCLK, sensor.TEMPERATURE_CPU, sensor.TEMPERATURE_PCH, sensor.TEMPERATURE_SYSTEM, sensor.TEMPERATURE_PERIPHERAL, sensor.DIMMA2_Temp, sensor.DIMMA1_Temp, sensor.DIMMB2_Temp, sensor.DIMMB1_Temp, sensor.M2_SSD1Temp, sensor.M2_SSD2Temp, sensor.SAS1_Temp, sensor.SAS2_Temp,
            sensor.PWM1_Duty, sensor.PWM2_Duty, sensor.PWM3_Duty, sensor.FANrpm[0], sensor.FANrpm[1], sensor.FANrpm[2], sensor.FANrpm[3], sensor.FANrpm[4], sensor.FANrpm[5], sensor.FANrpm[6],
            sensor.GPU1_Temp, sensor.GPU2_Temp);

            MainWindow.MainWin.Thermallog.CommaWriteLogDebug(cstr);
        }
    }
}
