/*
 * Builds the board-specific rows of the voltage and thermal pages, binds the thermal value rows to
 * the shared sensor object, and writes comma-separated thermal log lines. The two Add helpers
 * place one TextBlock at a time and read layout state that callers set first: left edge, row
 * counter, base top, colour and alignment. Each page is built as label columns with a value column
 * beside each, so a label and its value share a row index. The constructor takes cpu, pch, chipset
 * and sensor from MainWindow.MainWin, so those must be set before this class is built.
 * LogThermalTitle and LogThermal share one 25-column format, so header and data columns line up.
 */
using System;
using System.Collections.Generic;

using System.Windows.Controls;
using System.Windows;
using VellaTia.Sensor;
using System.Windows.Media;
using System.Windows.Data;
using VellaTia.PCH;
using System.Security.Cryptography;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Overrides the base page and log hooks for this board; the layout fields below work as a
    /// cursor that each column resets before adding its rows.
    /// </summary>
    public class X14SAE_Config : HardwareFeatures
    {
        /// <summary>
        /// Read in LogThermal for the CoreCLK column.
        /// </summary>
        private VellaTia.CPU.CPU cpu;
        private VellaTia.PCH.PCH pch;
        private VellaTia.Chipset.Chipset chipset;
        /// <summary>
        /// Supplies the fan and zone names, the binding source for every value row, and all thermal
        /// log values except CPU frequency.
        /// </summary>
        private Sensor.Sensor sensor;
        /// <summary>
        /// Row index within the current voltage column; reset to 0 at the start of each column and
        /// raised by one per added block.
        /// </summary>
        int count;
        /// <summary>
        /// Same as count, but for the thermal canvas.
        /// </summary>
        int thcount;
        /// <summary>
        /// Left edge of the column being built; the start value is replaced before each column (25,
        /// 100, 335 or 400).
        /// </summary>
        int locX = 12;
        /// <summary>
        /// Voltage rows sit at locY + count * dY, so row 0 is at 37 and row 2 at 37 + 2 * 25 = 87.
        /// </summary>
        int locY = 37;
        int dY = 25;
        /// <summary>
        /// Thermal rows sit at thlocY + thcount * thdY, so row 0 is at 5 and row 4 at 5 + 4 * 24 =
        /// 101.
        /// </summary>
        int thlocY = 5;
        int thdY = 24;
        /// <summary>
        /// Alignment given to each new block; label columns use Left and value columns use Right.
        /// </summary>
        TextAlignment align;
        /// <summary>
        /// Label blocks for the thermal canvas; each pairs with the realXxx block of the same name,
        /// which gets a binding and shows the live value.
        /// </summary>
        TextBlock M2P1Str;
        TextBlock M2C1Str;
        TextBlock SAS1Str;
        TextBlock SAS2Str;
        TextBlock DIMMA1Str;
        TextBlock DIMMA2Str;
        TextBlock DIMMB1Str;
        TextBlock DIMMB2Str;
        TextBlock realM2P1Str;
        TextBlock realM2C1Str;
        TextBlock realSAS1Str;
        TextBlock realSAS2Str;
        TextBlock realDIMMA1Str;
        TextBlock realDIMMA2Str;
        TextBlock realDIMMB1Str;
        TextBlock realDIMMB2Str;

        /// <summary>
        /// PWM labels and values share the right thermal column with the GPU rows.
        /// </summary>
        TextBlock PWM1Str;
        TextBlock PWM2Str;
        TextBlock PWM3Str;
        TextBlock realPWM1Str;
        TextBlock realPWM2Str;
        TextBlock realPWM3Str;

        /// <summary>
        /// These thermal labels are built on UICanvas; the page's own CPU/PCH/System/Peripheral
        /// blocks are removed from the right canvas.
        /// </summary>
        TextBlock CPUStr;
        TextBlock PCHStr;
        TextBlock SystemStr;
        TextBlock PeripheralStr;

        TextBlock realCPUStr;
        TextBlock realPCHStr;
        TextBlock realSystemStr;
        TextBlock realPeripheralStr;

        TextBlock GPU1Str;
        TextBlock GPU2Str;
        TextBlock realGPU1Str;
        TextBlock realGPU2Str;

        /// <summary>
        /// Foreground for the next blocks: white for labels, light blue for values.
        /// </summary>
        Color forecolor = Colors.White;
        public X14SAE_Config()
        {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;
        }

        /// <summary>
        /// Creates a new TextBlock and stores it through ref, so the caller's field (here a
        /// VoltagePage field) points at the block on the canvas. Tag carries fieldnum (3 for
        /// labels, 4 for values here). The block goes at locX and locY + count * dY, so callers set
        /// those fields, plus forecolor and align, before a run of calls.
        /// </summary>
        void AddTextBlockToVoltageCanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = FontStyles.Normal;
            // Only Consolas value blocks get a fixed width of 100. TextAlignment works inside the
            // block's width, so with Right alignment all values in a column end at locX + 100.
            // Calibri labels keep their natural width.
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
            txtblock.Foreground = (Brush)new SolidColorBrush(forecolor);
            txtblock.Background = (Brush)new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            // For example, the third block of a column (count 2) lands at 37 + 2 * 25 = 87.
            Canvas.SetTop(txtblock, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            // Raised after placing the block, so the next call goes one row lower without any work
            // by the caller.
            count++;
        }
        /// <summary>
        /// Builds four voltage columns: labels at 25, values at 100, labels at 335 and values at
        /// 400. Rows pair by call order, so a label and its value must be added in the same
        /// position in their columns.
        /// </summary>
        internal override void LoadVoltagePageOnce()
        {
            // Starts a fresh column at row 0; without this reset the rows would carry on below the
            // previous column.
            count = 0;
            locX = 25;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V12Str, "MB 12V", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V5VCCStr, "MB 5VCC", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V33VCCStr, "MB 3.3VCC", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC5ALWStr, "VCC5_ALW", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW", "Calibri");

            // Height comes from the five-row left column: 37 + 5 * 25 = 162. The right column has
            // only four rows, so it fits inside.
            VoltagePage.voltagepage.VoltageCanvas.Height = locY + count * dY;

            count = 0;
            locX = 100;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            // Value rows sit one pixel lower than their labels; locY is put back after the column.
            locY++;
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC5ALWStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC3ALWStr, "00.00V", "Consolas");
            // Restores the base top so the next label column starts at 37 again; without this,
            // every later column would drift down one pixel.
            locY--;

            count = 0;
            locX = 335;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCPUStr, "CPU_VCCIN", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VDIMMStr, "CPU_VDD2", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VPCHStr, "PCH 0.82V", "Calibri");
            AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VBATStr, "VBAT", "Calibri");

            count = 0;
            locX = 400;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            locY++;
            // The CPU_VCCIN and CPU_VDD2 placeholders show three decimals; the other rows show
            // two.
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVPCHStr, "00.00V", "Consolas");
            AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");

            // Leaves locY at 37 so later layouts on this object start from the same base.
            locY--;
        }

        /// <summary>
        /// Thermal counterpart of AddTextBlockToVoltageCanvas with the same styling. It uses
        /// thlocY, thcount and thdY and adds to ThermalPage's UICanvas.
        /// </summary>
        void AddTextBlockToThermalUICanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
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
            txtblock.Foreground = (Brush)new SolidColorBrush(forecolor);
            txtblock.Background = (Brush)new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, thlocY + thcount * thdY);
            ThermalPage.thermalpage.UICanvas.Children.Add(txtblock);
            thcount++;
        }

        /// <summary>
        /// Sets up the thermal page for this board. It hides the PCIe M.2 items, names and places
        /// the seven fan zones, and lays out the visible fan tabs. It then rebuilds UICanvas as
        /// four columns, binds each value block to a sensor property, and hides optional rows whose
        /// reading is 0 when the page loads.
        /// </summary>
        internal override void LoadThermalPage()
        {
            // The three PCIe M.2 controls and their captions are hidden rather than removed, so
            // they keep their slots in the page layout.
            ThermalPage.thermalpage.PCIeM2M1.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M2.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M3.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M1Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M2Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M3Str.Visibility = Visibility.Hidden;
            // Moves the right canvas to left 403 and top 44.
            ThermalPage.thermalpage.ThermalPageRightCanvas.Margin = new Thickness(403, 44, 0, 0);

            // The chained assignment sets all seven PWM captions to size 13. The next lines index
            // FANName 0 to 6, so it needs at least seven entries.
            MainWindow.MainWin.PWM0.FontSize = MainWindow.MainWin.PWM1.FontSize = MainWindow.MainWin.PWM2.FontSize = MainWindow.MainWin.PWM3.FontSize = MainWindow.MainWin.PWM4.FontSize = MainWindow.MainWin.PWM5.FontSize = MainWindow.MainWin.PWM6.FontSize = 13f;
            MainWindow.MainWin.PWM0.Text = sensor.FANName[0];
            MainWindow.MainWin.PWM1.Text = sensor.FANName[1];
            MainWindow.MainWin.PWM2.Text = sensor.FANName[2];
            MainWindow.MainWin.PWM3.Text = sensor.FANName[3];
            MainWindow.MainWin.PWM4.Text = sensor.FANName[4];
            MainWindow.MainWin.PWM5.Text = sensor.FANName[5];
            MainWindow.MainWin.PWM6.Text = sensor.FANName[6];

            // Hides one tab per FAN_zone entry, starting at index 0; TabCtrl needs at least
            // FAN_zone.Length entries.
            for (int i = 0; i < sensor.FAN_zone.Length; i++)
            {      
                ThermalPage.thermalpage.TabCtrl[i].Visibility = Visibility.Hidden;

            }
           

            // Top for every zone column. Only vertical positions are set here, and all seven zones
            // share them.
            int height = 5;

            // In each zone the title is at 5, the PWM caption at 5 + 15 = 20, and both RPM texts
            // at 5 + 28 = 33.
            MainWindow.MainWin.ZONE0.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE0.Text = sensor.FANZoneName[0];
            Canvas.SetTop(MainWindow.MainWin.ZONE0, height);
            Canvas.SetTop(MainWindow.MainWin.PWM0, height + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr0, height + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr0, height + 28);

            MainWindow.MainWin.ZONE1.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE1.Text = sensor.FANZoneName[1];
            Canvas.SetTop(MainWindow.MainWin.ZONE1, height);
            Canvas.SetTop(MainWindow.MainWin.PWM1, height + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr1, height + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr1, height + 28);

            MainWindow.MainWin.ZONE2.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE2.Text = sensor.FANZoneName[2];
            Canvas.SetTop(MainWindow.MainWin.ZONE2, height);
            Canvas.SetTop(MainWindow.MainWin.PWM2, height + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr2, height + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr2, height + 28);

            MainWindow.MainWin.ZONE3.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE3.Text = sensor.FANZoneName[3];
            Canvas.SetTop(MainWindow.MainWin.ZONE3, height);
            Canvas.SetTop(MainWindow.MainWin.PWM3, height + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr3, height + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr3, height + 28);

            MainWindow.MainWin.ZONE4.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE4.Text = sensor.FANZoneName[4];
            Canvas.SetTop(MainWindow.MainWin.ZONE4, height);
            Canvas.SetTop(MainWindow.MainWin.PWM4, height + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr4, height + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr4, height + 28);

            MainWindow.MainWin.ZONE5.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE5.Text = sensor.FANZoneName[5];
            Canvas.SetTop(MainWindow.MainWin.ZONE5, height);
            Canvas.SetTop(MainWindow.MainWin.PWM5, height + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr5, height + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr5, height + 28);

            MainWindow.MainWin.ZONE6.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE6.Text = sensor.FANZoneName[6];
            Canvas.SetTop(MainWindow.MainWin.ZONE6, height);
            Canvas.SetTop(MainWindow.MainWin.PWM6, height + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr6, height + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr6, height + 28);

            // This local count hides the count field. Tabs hidden by the loop above are skipped,
            // so only visible tabs from FAN_zone.Length to FanNum - 1 are packed from the left at
            // 78-pixel steps and top 296. For example, the second visible tab goes at left 78.
            int count = 0;
            for (int i = 0; i < Features.FanNum; i++)
            {
                if (ThermalPage.thermalpage.TabCtrl[i].Visibility == Visibility.Visible)
                {
                    ThermalPage.thermalpage.TabCtrl[i].Margin = new Thickness((float)count * 78, 296, 0, 0);
                    count++;
                }

            }
            
            // Clears blocks from any earlier call, so loading the page again does not pile
            // duplicate rows on the canvas.
            ThermalPage.thermalpage.UICanvas.Children.Clear();

            // Takes the page's own four temperature labels and values off the right canvas; this
            // method rebuilds those rows on UICanvas below.
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.CPUStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempCPUStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.PCHStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempPCHStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.SystemStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempSystemStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.PeripheralStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempPeripheralStr);

            // Left label column, twelve rows. Its order must match the value column at 303,
            // because rows pair by index.
            thcount = 0;
            locX = 25;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            AddTextBlockToThermalUICanvas(3, ref CPUStr, "CPU", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref PCHStr, "PCH", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref SystemStr, "System", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref PeripheralStr, "Peripheral", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref DIMMA2Str, "DIMMA2", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref DIMMA1Str, "DIMMA1", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref DIMMB2Str, "DIMMB2", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref DIMMB1Str, "DIMMB1", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref M2C1Str, "M.2-C1", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref M2P1Str, "M.2-P1", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref SAS1Str, "Slim SAS1", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref SAS2Str, "Slim SAS2", "Calibri");

            // Twelve rows give 5 + 12 * 24 = 293. The grid height below is worked out from this
            // value, so it must be set first.
            ThermalPage.thermalpage.UICanvas.Height = thlocY + thcount * thdY;
            // The grid grows with the canvas: canvas height plus the canvas's top margin, minus
            // the grid's top margin and 4 pixels.
            ThermalPage.thermalpage.ThermalGrid.Height = ThermalPage.thermalpage.UICanvas.Height + +ThermalPage.thermalpage.UICanvas.Margin.Top - ThermalPage.thermalpage.ThermalGrid.Margin.Top - 4;
            ThermalPage.thermalpage.UICanvas.Width = 550;

            thcount = 0;
            locX = 100;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            // Same one-pixel drop for value rows as on the voltage page; undone after the column.
            thlocY++;
            // The "0" placeholders are replaced once the bindings below are attached.
            AddTextBlockToThermalUICanvas(4, ref realCPUStr, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realPCHStr, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realSystemStr, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realPeripheralStr, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realDIMMA2Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realDIMMA1Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realDIMMB2Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realDIMMB1Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realM2C1Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realM2P1Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realSAS1Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realSAS2Str, "0", "Consolas");
            thlocY--;

            thcount = 0;
            locX = 335;
            forecolor = Colors.White;
            align = TextAlignment.Left;
            // Right label column: PWM1 to PWM3 on rows 0 to 2. The extra thcount++ leaves row 3
            // empty, so GPU1 lands on row 4 at 5 + 4 * 24 = 101.
            AddTextBlockToThermalUICanvas(3, ref PWM1Str, "PWM1", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref PWM2Str, "PWM2", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref PWM3Str, "PWM3", "Calibri");
            thcount++;
            AddTextBlockToThermalUICanvas(3, ref GPU1Str, "GPU1", "Calibri");
            AddTextBlockToThermalUICanvas(3, ref GPU2Str, "GPU2", "Calibri");

            thcount = 0;
            locX = 400;
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;
            thlocY++;
            AddTextBlockToThermalUICanvas(4, ref realPWM1Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realPWM2Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realPWM3Str, "0", "Consolas");
            // Skips the same row as the label column so the GPU values stay level with their
            // labels.
            thcount++;
            AddTextBlockToThermalUICanvas(4, ref realGPU1Str, "0", "Consolas");
            AddTextBlockToThermalUICanvas(4, ref realGPU2Str, "0", "Consolas");
            // Restores thlocY to 5 so a later call to this method starts at the same base.
            thlocY--;

            // The CPU, PCH, System and Peripheral values are formatted here as "{0}°C", and the
            // PWM duties as "{0}%". Text follows later changes only if sensor raises change
            // notifications for these properties.
            Binding bdgCPUTemp = new Binding()
            {
                Source = sensor,
                Path = new PropertyPath("TEMPERATURE_CPU"),
                StringFormat = "{0}°C",
            };
            realCPUStr.SetBinding(TextBlock.TextProperty, bdgCPUTemp);

            Binding bdgPCHTemp = new Binding()
            {
                Source = sensor,
                Path = new PropertyPath("TEMPERATURE_PCH"),
                StringFormat = "{0}°C",
            };
            realPCHStr.SetBinding(TextBlock.TextProperty, bdgPCHTemp);
            Binding bdgSYSTEMTemp = new Binding()
            {
                Source = sensor,
                Path = new PropertyPath("TEMPERATURE_SYSTEM"),
                StringFormat = "{0}°C",
            };
            realSystemStr.SetBinding(TextBlock.TextProperty, bdgSYSTEMTemp);
            Binding bdgPERIPHERALTemp = new Binding()
            {
                Source = sensor,
                Path = new PropertyPath("TEMPERATURE_PERIPHERAL"),
                StringFormat = "{0}°C",
            };
            realPeripheralStr.SetBinding(TextBlock.TextProperty, bdgPERIPHERALTemp);
            Binding bdgPWM1 = new Binding()
            {
                Source = sensor,
                Path = new PropertyPath("PWM1_Duty"),
                StringFormat = "{0}%",
            };
            realPWM1Str.SetBinding(TextBlock.TextProperty, bdgPWM1);
            Binding bdgPWM2 = new Binding()
            {
                Source = sensor,
                Path = new PropertyPath("PWM2_Duty"),
                StringFormat = "{0}%",
            };
            realPWM2Str.SetBinding(TextBlock.TextProperty, bdgPWM2);
            Binding bdgPWM3 = new Binding()
            {
                Source = sensor,
                Path = new PropertyPath("PWM3_Duty"),
                StringFormat = "{0}%",
            };
            realPWM3Str.SetBinding(TextBlock.TextProperty, bdgPWM3);
            // The DIMM, M.2, Slim SAS and GPU rows have no StringFormat; their shown text is
            // whatever temperatureconverter returns for the raw property value.
            Binding bdgDIMMA2 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("DIMMA2_Temp"),
            };

            realDIMMA2Str.SetBinding(TextBlock.TextProperty, bdgDIMMA2);

            Binding bdgDIMMA1 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("DIMMA1_Temp"),
            };
            realDIMMA1Str.SetBinding(TextBlock.TextProperty, bdgDIMMA1);
            Binding bdgDIMMB2 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("DIMMB2_Temp"),
            };
            realDIMMB2Str.SetBinding(TextBlock.TextProperty, bdgDIMMB2);
            Binding bdgDIMMB1 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("DIMMB1_Temp"),
            };
            realDIMMB1Str.SetBinding(TextBlock.TextProperty, bdgDIMMB1);

            // The M.2-C1 row shows M2_SSD1Temp and the M.2-P1 row shows M2_SSD2Temp. The hide
            // checks and log columns below use the same pairing.
            Binding bdgM2C1 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("M2_SSD1Temp"),
            };

            realM2C1Str.SetBinding(TextBlock.TextProperty, bdgM2C1);

            Binding bdgM2P1 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("M2_SSD2Temp"),
            };

            realM2P1Str.SetBinding(TextBlock.TextProperty, bdgM2P1);
            Binding bdgSAS1 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("SAS1_Temp"),
            };
            realSAS1Str.SetBinding(TextBlock.TextProperty, bdgSAS1);
            Binding bdgSAS2 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("SAS2_Temp"),
            };
            realSAS2Str.SetBinding(TextBlock.TextProperty, bdgSAS2);

            Binding bdgGPU1 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("GPU1_Temp"),
            };
            realGPU1Str.SetBinding(TextBlock.TextProperty, bdgGPU1);

            Binding bdgGPU2 = new Binding()
            {
                Source = sensor,
                Converter = MainWindow.MainWin.temperatureconverter,
                Path = new PropertyPath("GPU2_Temp"),
            };
            realGPU2Str.SetBinding(TextBlock.TextProperty, bdgGPU2);

            // A reading of exactly 0 when the page loads hides both label and value. Hidden keeps
            // the row's space, so rows below do not move. The check runs only here, so a device
            // that reports later stays hidden until the page is loaded again. CPU, PCH, System,
            // Peripheral, DIMM and PWM rows are never hidden by this method.
            if (sensor.M2_SSD1Temp == 0)
            {
                (realM2C1Str.Visibility, M2C1Str.Visibility) = (Visibility.Hidden, Visibility.Hidden);
            }

            if (sensor.M2_SSD2Temp == 0)
            {
                (realM2P1Str.Visibility, M2P1Str.Visibility) = (Visibility.Hidden, Visibility.Hidden);
            }

            if (sensor.SAS2_Temp == 0)
            {
                (realSAS2Str.Visibility, SAS2Str.Visibility) = (Visibility.Hidden, Visibility.Hidden);
            }
            if (sensor.SAS1_Temp == 0)
            {
                (realSAS1Str.Visibility, SAS1Str.Visibility) = (Visibility.Hidden, Visibility.Hidden);
            }

            if (sensor.GPU1_Temp == 0)
            {
                (realGPU1Str.Visibility, GPU1Str.Visibility) = (Visibility.Hidden, Visibility.Hidden);
            }
            if (sensor.GPU2_Temp == 0)
            {
                (realGPU2Str.Visibility, GPU2Str.Visibility) = (Visibility.Hidden, Visibility.Hidden);
            }

           
        }

        /// <summary>
        /// Writes the header line. Its column order and widths (11 for the first five, 8 for the
        /// other twenty) must match LogThermal, or the data would sit under the wrong names.
        /// </summary>
        internal override void LogThermalTitle()
        {
            MainWindow.MainWin.Thermallog.CommaWriteLogDebug(String.Format("{0,11}, {1,11}, {2,11}, {3,11}, {4,11}, {5,8}, {6,8}, {7,8}, {8,8}, {9,8}, {10,8}, {11,8}, {12,8}, {13,8}, {14,8}, {15,8}, {16,8}, {17,8}, {18,8}, {19,8}, {20,8}, {21,8}, {22,8}, {23,8}, {24,8}",
               "CPU_Freq", "CPU", "PCH", "SYSTEM", "PERIPHERAL", "DIMMA2", "DIMMA1", "DIMMB2", "DIMMB1", "M2C1", "M2P1", "SAS1", "SAS2", "PWM1", "PWM2", "PWM3", "FAN1", "FAN2", "FAN3", "FANA", "FAN1A", "FAN2B", "FAN3C", "GPU1", "GPU2"));
        }

        /// <summary>
        /// Writes one data line per call, in header order. FANrpm indices 0 to 6 fill the FAN1,
        /// FAN2, FAN3, FANA, FAN1A, FAN2B and FAN3C columns, so FANrpm needs at least seven
        /// entries. Values are logged raw, without the page's converter or units.
        /// </summary>
        internal override void LogThermal()
        {
            String msg = String.Format("{0,11}, {1,11}, {2,11}, {3,11}, {4,11}, {5,8}, {6,8}, {7,8}, {8,8}, {9,8}, {10,8}, {11,8}, {12,8}, {13,8}, {14,8}, {15,8}, {16,8}, {17,8}, {18,8}, {19,8}, {20,8}, {21,8}, {22,8}, {23,8}, {24,8}",
               cpu.CoreCLK, sensor.TEMPERATURE_CPU, sensor.TEMPERATURE_PCH, sensor.TEMPERATURE_SYSTEM, sensor.TEMPERATURE_PERIPHERAL, sensor.DIMMA2_Temp, sensor.DIMMA1_Temp, sensor.DIMMB2_Temp, sensor.DIMMB1_Temp,
               sensor.M2_SSD1Temp, sensor.M2_SSD2Temp, sensor.SAS1_Temp, sensor.SAS2_Temp,
               sensor.PWM1_Duty, sensor.PWM2_Duty, sensor.PWM3_Duty,
               sensor.FANrpm[0], sensor.FANrpm[1], sensor.FANrpm[2], sensor.FANrpm[3], sensor.FANrpm[4], sensor.FANrpm[5], sensor.FANrpm[6],sensor.GPU1_Temp, sensor.GPU2_Temp);
            // Each call adds one line, so the log's sampling rate depends on how often the caller
            // runs LogThermal.
            MainWindow.MainWin.Thermallog.CommaWriteLogDebug(msg);
        }
    }
}
