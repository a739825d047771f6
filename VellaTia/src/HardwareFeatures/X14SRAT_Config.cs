/*
 * Adapts the shared hardware-feature framework to one board model: it builds the voltage and
 * thermal pages' text labels on canvases, binds their value fields to sensor readings, shows or
 * hides fan-control elements, writes thermal log rows, and applies per-core CPU ratios. The
 * constructor takes the cpu, pch, chipset and sensor objects from the main window, so the main
 * window must create them before this class. The thermal page flow is InitThermalPageByModel for
 * the tab-to-EC mapping, then LoadThermalPage to lay out and bind, then ThermalPageByModel on each
 * mode change. The two canvas helpers read shared layout fields (locX, align, forecolor and a row
 * counter), so callers set these before each column of labels. CoreRatioApply writes ratios
 * through the CPU overclocking mailbox and, when recovery is supported, stores package and
 * per-core values through SaveCPUPkg and adds a logon Run entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using VellaTia.PowerSwitcher;
using VellaTia.MiscLIB;

namespace VellaTia.HardwareFeatures
{
    /// <summary>
    /// Board-specific overrides of HardwareFeatures; all UI work goes through the static
    /// VoltagePage.voltagepage, ThermalPage.thermalpage and MainWindow.MainWin instances, which
    /// must exist when these methods run.
    /// </summary>
    public class X14SRAT_Config : HardwareFeatures
    {
        public X14SRAT_Config()
        {
            // References are shared with the main window, so readings and settings written here
            // are seen by the rest of the program.
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;

            // The current plan is switched to maximum performance only when overclocking is
            // supported, the CPU's OC lock is off, and the active plan's name is not exactly "High
            // performance".
            PWRManager = new PowerSwitcher.PowerManager();

            var activepln = PWRManager.GetCurrentPlan();

            if (Features.OCSupport && !cpu.CPUOC_LOCK && activepln.name != "High performance")
                PWRManager.SetActive(PWRManager.MaximumPerformance);

            // Queries WMI for every installed memory module to find the memory speed.
            var mgmtScope = new ManagementScope();

            var mosQuery = new ObjectQuery("SELECT * FROM Win32_PhysicalMemory");

            var mosSalesSearcher = new ManagementObjectSearcher(mgmtScope, mosQuery);

            var moSalesResult = mosSalesSearcher.Get();

            // Each module overwrites Win32_PhysicalMemory_Speed, so the module enumerated last
            // decides the stored value; a module whose read throws sets it to 0, and a later
            // module can still replace that.
            foreach (ManagementObject moSales in moSalesResult)
            {
                try
                {
                    // ConfiguredClockSpeed is tried first; when it reads 0 the rated Speed
                    // property is used instead.
                    chipset.Win32_PhysicalMemory_Speed = Convert.ToUInt32(moSales["ConfiguredClockSpeed"]);

                    if (chipset.Win32_PhysicalMemory_Speed == 0)
                        chipset.Win32_PhysicalMemory_Speed = Convert.ToUInt32(moSales["Speed"]);

                }
                catch
                {
                    // A missing property or failed conversion is swallowed and reported as speed
                    // 0.
                    chipset.Win32_PhysicalMemory_Speed = 0;
                }
            }

            // Both the searcher and the result collection hold WMI resources and are released once
            // the loop has copied the value.
            mosSalesSearcher.Dispose();
            moSalesResult.Dispose();
        }

        /// <summary>
        /// Power plan helper created in the constructor and used only there.
        /// </summary>
        PowerManager PWRManager;
        CPU.CPU cpu;
        PCH.PCH pch;
        Chipset.Chipset chipset;
        Sensor.Sensor sensor;

        /// <summary>
        /// Union of the smart-mode and manual-mode fan controls, hidden as a group when the board
        /// lacks ECFanCustomize4p; it stays null until LoadThermalPage, which makes
        /// ThermalPageByModel return early.
        /// </summary>
        UIElement[] uielmnt;
        /// <summary>
        /// Controls shown in smart custom mode (fan mode 0); TagStr also appears in
        /// uieCustomManual.
        /// </summary>
        UIElement[] uieCustomSmart;
        /// <summary>
        /// Controls shown in manual custom mode: the tag text and the fixed-RPM rectangle with its
        /// percentage.
        /// </summary>
        UIElement[] uieCustomManual;
        /// <summary>
        /// Row index for the voltage canvas; AddTextBlockToVoltageCanvas uses it for the top
        /// position and then increments it.
        /// </summary>
        int count = 0;
        /// <summary>
        /// Row index for the thermal sensor canvas, used and incremented by
        /// AddTextBlockToThermalSensorCanvas.
        /// </summary>
        int thcount = 0;
        /// <summary>
        /// Left position shared by both canvas helpers; each column sets it before adding its
        /// blocks.
        /// </summary>
        int locX = 12;
        int locY = 37;
        /// <summary>
        /// Row spacing in pixels on the voltage canvas; row n sits at locY + n * 25.
        /// </summary>
        int dY = 25;

        int thlocY = 5;   /* Starting y-axis position of the thermal sensor canvas in pixel */
        int thdY = 24;        /* Each Field Interval */
        /// <summary>
        /// Text alignment and colour read by both helpers for each new block: white left-aligned
        /// labels and light-blue right-aligned values.
        /// </summary>
        TextAlignment align = TextAlignment.Left;
        Color forecolor = Colors.White;

        /// <summary>
        /// Label and value blocks of the thermal sensor canvas; LoadThermalPage creates them
        /// through the helper's ref parameter, and the real* blocks receive the data bindings.
        /// </summary>
        TextBlock M2C2Str;
        TextBlock M2C1Str;
        TextBlock SAS1Str;
        TextBlock SAS2Str;
        TextBlock DIMMA1Str;
        TextBlock DIMMA2Str;
        TextBlock DIMMC1Str;
        TextBlock DIMMC2Str;
        TextBlock DIMME1Str;
        TextBlock DIMME2Str;
        TextBlock DIMMG1Str;
        TextBlock DIMMG2Str;
        TextBlock realM2C2Str;
        TextBlock realM2C1Str;
        TextBlock realSAS1Str;
        TextBlock realSAS2Str;
        TextBlock realDIMMA1Str;
        TextBlock realDIMMA2Str;
        TextBlock realDIMMC1Str;
        TextBlock realDIMMC2Str;
        TextBlock realDIMME1Str;
        TextBlock realDIMME2Str;
        TextBlock realDIMMG1Str;
        TextBlock realDIMMG2Str;
        /// <summary>
        /// VRM label and value, placed as the last row of the first thermal column.
        /// </summary>
        TextBlock VRMTempStr;
        TextBlock realVRMTempStr;
        /// <summary>
        /// PWM duty labels and values shown as the first rows of the second thermal column.
        /// </summary>
        TextBlock PWM1Str;
        TextBlock PWM2Str;
        TextBlock PWM3Str;
        TextBlock realPWM1Str;
        TextBlock realPWM2Str;
        TextBlock realPWM3Str;
        /// <summary>
        /// The board's own CPU, PCH, System and Peripheral blocks, added to SensorCanvas after the
        /// page's built-in ones are removed from the right canvas.
        /// </summary>
        TextBlock CPUStr;
        TextBlock PCHStr;
        TextBlock SystemStr;
        TextBlock PeripheralStr;
        TextBlock realCPUStr;
        TextBlock realPCHStr;
        TextBlock realSystemStr;
        TextBlock realPeripheralStr;
        /// <summary>
        /// GPU labels and values, the last two rows of the second thermal column.
        /// </summary>
        TextBlock GPU1Str;
        TextBlock GPU2Str;
        TextBlock realGPU1Str;
        TextBlock realGPU2Str;

        /// <summary>
        /// Builds four columns on the voltage canvas: labels at x 25, values at 100, then
        /// second-row labels at 335 and values at 400. Each column resets count so that its rows
        /// line up with the column beside it. The order of calls within a column sets the row each
        /// reading appears on, so a label and its value must be added in the same position.
        /// </summary>
        internal override void LoadVoltagePageOnce()
        {
            /* reset var */
            count = 0;               /* Update Voltage Vertical Location Y Offset */
            // Sets the x position for the first column before any block is added, because the
            // helper reads it on every call.
            locX = 25;                /* [12V/5VCC/3VCC/5ALW/3ALW] Left x-axis position in pixel */
            forecolor = System.Windows.Media.Colors.White;
            align = TextAlignment.Left;

            /* [12V/5VCC/3VCC/5ALW/3ALW] Needs consistency with realV12Str,realV5VCCStr,realV33VCCStr,realVCC5ALWStr,realVCC3ALWStr */
            /* No TextBox available in canvas, only TextBlock. added a custom tag=3/4 to LoadVoltagePageOnce */
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V12Str, "MB 12V");
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V5VCCStr, "MB 5VCC");
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.V33VCCStr, "MB 3.3VCC");
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC5ALWStr, "VCC5_ALW");
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCC3ALWStr, "VCC3_ALW");
            // Height comes from the five rows just added: 37 + 5 * 25 = 162 pixels; the second
            // group of four rows fits inside this.
            VoltagePage.voltagepage.VoltageCanvas.Height = locY + count * dY;      /* Scalable Voltage Canvas height */

            /* RealVoltage init */
            count = 0;               /* reset  Vertical Location Y Offset */
            locX = 100;                /* [12V/5VCC/3VCC/5ALW/3ALW] Left x-axis position in pixel */
            // Value column style: light blue, right-aligned inside the fixed 100-pixel width that
            // the helper gives Consolas blocks, so numbers end at x 200.
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;

            // The value rows are shifted down one pixel against their labels and locY is restored
            // afterwards, so the next label column starts at the original baseline.
            locY++;                 /* moved Y-axis down 1 pixel */
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV12Str, "00.00V", "Consolas");
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV5VCCStr, "00.00V", "Consolas");
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realV33VCCStr, "00.00V", "Consolas");
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC5ALWStr, "00.00V", "Consolas");
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCC3ALWStr, "00.00V", "Consolas");
            locY--;                 /* recovered Y-axis down 1 pixel */

            /* RealVoltage Row2 */
            count = 0;               /* reset Vertical Location Y Offset */
            // The second group of labels starts again at row 0 at x 335 so it sits level with the
            // first group.
            locX = 335;                /* Left x-axis position in pixel */
            forecolor = System.Windows.Media.Colors.White;
            align = TextAlignment.Left;

            /* No TextBox available in canvas, only TextBlock. added a custom tag=3/4 to LoadVoltagePageOnce */
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VCPUStr, "CPU_VCCIN");
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VDIMMStr, "CPU_HV");
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VPCHStr, "PCH 0.82V");
            this.AddTextBlockToVoltageCanvas(3, ref VoltagePage.voltagepage.VBATStr, "VBAT");

            /* RealVoltage init Row2*/
            count = 0;               /* reset  Vertical Location Y Offset */
            // The second-group values go at x 400, with the same one-pixel shift as the first
            // value column.
            locX = 400;                /* Left x-axis position in pixel */
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;

            locY++;                 /* moved Y-axis down 1 pixel */
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVCPUStr, "0.000V", "Consolas");
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVDIMMStr, "0.000V", "Consolas");
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVPCHStr, "00.00V", "Consolas");
            this.AddTextBlockToVoltageCanvas(4, ref VoltagePage.voltagepage.realVBATStr, "00.00V", "Consolas");
            locY--;                 /* recovered Y-axis down 1 pixel */

            // Readings only: without a BMC there is no IPMIPage for the buttons' server branches.
            VoltagePage.voltagepage.VoltageLoadButton.Visibility =
                VoltagePage.voltagepage.VoltageSaveButton.Visibility =
                VoltagePage.voltagepage.VoltageApplyButton.Visibility =
                VoltagePage.voltagepage.VoltageDefaultButton.Visibility = Visibility.Hidden;
            // Called after every block and button state is set, so the common page setup sees the
            // finished canvas.
            VoltagePage.voltagepage.UISetting();             /* Call the common method */
        }

        /// <summary>
        /// Creates a new TextBlock and stores it in the caller's field through ref, replacing any
        /// block that field held before. Position and style come from the shared fields, so a call
        /// places one row at (locX, locY + count * dY) and then advances count. Example: with locY
        /// 37 and count 2, the block's top is 37 + 2 * 25 = 87.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            // The tag number (3 for labels, 4 for values here) is kept on the block for code that
            // tells the two kinds apart.
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = FontStyles.Normal;
            // The Consolas value fields get a fixed 100-pixel width, which is what makes right
            // alignment take effect; Calibri labels size to their text.
            if (fntstr == "Consolas")
            {
                txtblock.FontSize = 17.0;
                txtblock.Width = 100;
            }
            else
                txtblock.FontSize = 18.0;

            txtblock.FontFamily = new System.Windows.Media.FontFamily(fntstr);
            txtblock.Text = txt;
            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock.Foreground = new SolidColorBrush(forecolor);
            txtblock.Background = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            // The top position is read before count++, so the first block of a column sits exactly
            // at locY.
            Canvas.SetTop(txtblock, locY + count * dY);
            VoltagePage.voltagepage.VoltageCanvas.Children.Add(txtblock);
            count++;
        }

        /// <summary>
        /// Same as the voltage helper but placed on the thermal SensorCanvas with its own base
        /// (thlocY 5), spacing (24) and counter thcount. Row n sits at 5 + n * 24; for example, row
        /// 12 is at 293.
        /// </summary>
        private void AddTextBlockToThermalSensorCanvas(int fieldnum, ref TextBlock txtblock, string txt, string fntstr = "Calibri")
        {
            txtblock = new TextBlock();
            txtblock.Tag = fieldnum;
            txtblock.FontStyle = FontStyles.Normal;
            if (fntstr == "Consolas")
            {
                txtblock.FontSize = 17.0;
                txtblock.Width = 100;
            }
            else
                txtblock.FontSize = 18.0;

            txtblock.FontFamily = new System.Windows.Media.FontFamily(fntstr);
            txtblock.Text = txt;
            txtblock.TextAlignment = align;
            txtblock.HorizontalAlignment = HorizontalAlignment.Left;
            txtblock.Foreground = new SolidColorBrush(forecolor);
            txtblock.Background = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(txtblock, locX);
            Canvas.SetTop(txtblock, thlocY + thcount * thdY);
            ThermalPage.thermalpage.SensorCanvas.Children.Add(txtblock);
            // The counter advances after placement, so callers can skip a row with an extra
            // thcount++.
            thcount++;
        }

        /// <summary>
        /// Shows or hides the custom fan-control parts and resizes the thermal grid to match the
        /// fan mode and the selected tab's custom mode.
        /// </summary>
        internal override void ThermalPageByModel()
        {
            // Returns until LoadThermalPage has filled the control arrays.
            if (uielmnt == null)
                return;

            // Stays Visible only in the custom mode branch; it ends up deciding the visibility of
            // fan tabs 0, 4 and 5 at the end.
            Visibility vble = Visibility.Visible;

            if (Features.ECFanCustomize4p)
            {
                // Index 3 of the mode box is the custom setting, per the existing comment; only
                // this case shows UICanvas and the fan tabs.
                if (ThermalPage.thermalpage.FanControlModeBox.SelectedIndex == 3)
                {
                    /* If the Custom option is specified 				*/
                    /* Adjust the height to accommodate the PWMCanvas	*/
                    ThermalPage.thermalpage.ThermalGrid.Height = ThermalPage.thermalpage.SensorCanvas.Height + ThermalPage.thermalpage.UICanvas.Height + 280;
                    ThermalPage.thermalpage.UICanvas.Visibility = Visibility.Visible;

                    // Uses the mode of the fan tab being viewed: 0 shows the smart curve controls,
                    // any other value shows the manual controls.
                    if (sensor.FANcustomize_mode[ThermalPage.thermalpage.nowTabPageIndex] == 0)
                    {
                        // Manual controls are hidden before the smart ones are shown because
                        // TagStr is in both arrays; the later loop wins, so TagStr ends up visible
                        // in either mode.
                        for (int i = 0; i < uieCustomManual.Length; i++)
                            uieCustomManual[i].Visibility = Visibility.Hidden;

                        for (int i = 0; i < uieCustomSmart.Length; i++)
                            uieCustomSmart[i].Visibility = Visibility.Visible;
                    }
                    else
                    {
                        for (int i = 0; i < uieCustomManual.Length; i++)
                            uieCustomManual[i].Visibility = Visibility.Visible;

                        for (int i = 0; i < uieCustomSmart.Length; i++)
                            uieCustomSmart[i].Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // Non-custom modes hide UICanvas and the fan tabs and shorten the grid to end
                    // at the bottom of SensorCanvas.
                    vble = Visibility.Hidden;
                    /* Otherwese, just adjust the height  */
                    /* to the end of SensorCanvas.      */
                    ThermalPage.thermalpage.ThermalGrid.Height = ThermalPage.thermalpage.SensorCanvas.Height + ThermalPage.thermalpage.SensorCanvas.Margin.Top - ThermalPage.thermalpage.ThermalGrid.Margin.Top;
                    ThermalPage.thermalpage.UICanvas.Visibility = vble;
                }
            }
            else
            {
                // Boards without ECFanCustomize4p hide every custom control and the fan tabs.
                vble = Visibility.Hidden;
                for (int i = 0; i < uielmnt.Length; i++)
                    uielmnt[i].Visibility = vble;
            }
            // Tabs 0, 4 and 5 are the only fan tabs this model uses; LoadThermalPage hides the
            // others for good.
            ThermalPage.thermalpage.TabCtrl[0].Visibility = ThermalPage.thermalpage.TabCtrl[4].Visibility = ThermalPage.thermalpage.TabCtrl[5].Visibility = vble;
        }

        /// <summary>
        /// Maps each fan tab index to its EC table slot: tab 0 to 0, tab 4 to 1 and tab 5 to 2;
        /// other entries keep the default 0. Features.FanNum must be at least 6 or the index 5
        /// write throws.
        /// </summary>
        internal override void InitThermalPageByModel()
        {
            ThermalPage.thermalpage.ECTableControlMapping = new int[Features.FanNum];
            ThermalPage.thermalpage.ECTableControlMapping[0] = 0;
            ThermalPage.thermalpage.ECTableControlMapping[4] = 1;
            ThermalPage.thermalpage.ECTableControlMapping[5] = 2;
        }

        /// <summary>
        /// Lays out the thermal page once: it hides parts this board lacks, names and positions the
        /// seven fan zone headers, builds two label and value columns on SensorCanvas, binds the
        /// values to sensor properties, and then moves UICanvas, the fan tabs and PWMCanvas below
        /// the sensor block. The positions computed at the end depend on SensorCanvas.Height, so
        /// the canvas must be filled first.
        /// </summary>
        internal override void LoadThermalPage()
        {
            // uielmnt is the union of the two custom-mode arrays below, hidden together by
            // ThermalPageByModel when custom fan control is unsupported.
            uielmnt = new UIElement[]{ThermalPage.thermalpage.TagStr, ThermalPage.thermalpage.TagLine1, ThermalPage.thermalpage.TagLine2,
	    ThermalPage.thermalpage.L0, ThermalPage.thermalpage.L1, ThermalPage.thermalpage.L2, ThermalPage.thermalpage.L3, ThermalPage.thermalpage.L4,
            ThermalPage.thermalpage.FANctrl1, ThermalPage.thermalpage.FANctrl2, ThermalPage.thermalpage.FANctrl3, ThermalPage.thermalpage.FANctrl4,
ThermalPage.thermalpage.FixRPMRectangle, ThermalPage.thermalpage.FillRPMRectangle, ThermalPage.thermalpage.PercentStr};

            uieCustomSmart = new UIElement[]{ThermalPage.thermalpage.TagStr, ThermalPage.thermalpage.TagLine1, ThermalPage.thermalpage.TagLine2,
	    ThermalPage.thermalpage.L0, ThermalPage.thermalpage.L1, ThermalPage.thermalpage.L2, ThermalPage.thermalpage.L3, ThermalPage.thermalpage.L4,
            ThermalPage.thermalpage.FANctrl1, ThermalPage.thermalpage.FANctrl2, ThermalPage.thermalpage.FANctrl3, ThermalPage.thermalpage.FANctrl4};


            uieCustomManual = new UIElement[]{ThermalPage.thermalpage.TagStr,
ThermalPage.thermalpage.FixRPMRectangle, ThermalPage.thermalpage.FillRPMRectangle, ThermalPage.thermalpage.PercentStr};

            // The board has no PCIe M.2 module readings or current-fan button on this page, so
            // those controls are hidden.
            ThermalPage.thermalpage.currentFANbutton.Visibility = Visibility.Hidden;

            ThermalPage.thermalpage.PCIeM2M1.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M2.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M3.Visibility = Visibility.Hidden;

            ThermalPage.thermalpage.PCIeM2M1Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M2Str.Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.PCIeM2M3Str.Visibility = Visibility.Hidden;

            // Fixed position of the right canvas; PWMCanvas is placed against its top margin (44)
            // at the end of this method.
            ThermalPage.thermalpage.ThermalPageRightCanvas.Margin = new Thickness(403, 44, 0, 0);

            int i = 0;

            // sensor.FANName and sensor.FANZoneName must each hold at least seven entries for
            // indices 0 to 6.
            MainWindow.MainWin.PWM5.FontSize = MainWindow.MainWin.PWM6.FontSize = 13;
            MainWindow.MainWin.PWM4.FontSize = MainWindow.MainWin.PWM3.FontSize = MainWindow.MainWin.PWM2.FontSize = MainWindow.MainWin.PWM1.FontSize = MainWindow.MainWin.PWM0.FontSize = 13;

            MainWindow.MainWin.PWM0.Text = sensor.FANName[0];
            MainWindow.MainWin.PWM1.Text = sensor.FANName[1];
            MainWindow.MainWin.PWM2.Text = sensor.FANName[2];
            MainWindow.MainWin.PWM3.Text = sensor.FANName[3];
            MainWindow.MainWin.PWM4.Text = sensor.FANName[4];
            MainWindow.MainWin.PWM5.Text = sensor.FANName[5];
            MainWindow.MainWin.PWM6.Text = sensor.FANName[6];

            // Hides the fan tabs this model does not use, leaving 0, 4 and 5 to match
            // InitThermalPageByModel's mapping.
            ThermalPage.thermalpage.TabCtrl[1].Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.TabCtrl[2].Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.TabCtrl[3].Visibility = Visibility.Hidden;
            ThermalPage.thermalpage.TabCtrl[6].Visibility = Visibility.Hidden;

            // Common top for all seven zone headers: the zone name at 5, the PWM name at 20 and
            // the RPM texts at 33. Only vertical positions are set here.
            i = 5;

            MainWindow.MainWin.ZONE0.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE0.Text = sensor.FANZoneName[0];
            Canvas.SetTop(MainWindow.MainWin.ZONE0, i);
            Canvas.SetTop(MainWindow.MainWin.PWM0, i + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr0, i + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr0, i + 28);

            MainWindow.MainWin.ZONE1.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE1.Text = sensor.FANZoneName[1];
            Canvas.SetTop(MainWindow.MainWin.ZONE1, i);
            Canvas.SetTop(MainWindow.MainWin.PWM1, i + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr1, i + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr1, i + 28);

            MainWindow.MainWin.ZONE2.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE2.Text = sensor.FANZoneName[2];
            Canvas.SetTop(MainWindow.MainWin.ZONE2, i);
            Canvas.SetTop(MainWindow.MainWin.PWM2, i + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr2, i + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr2, i + 28);

            MainWindow.MainWin.ZONE3.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE3.Text = sensor.FANZoneName[3];
            Canvas.SetTop(MainWindow.MainWin.ZONE3, i);
            Canvas.SetTop(MainWindow.MainWin.PWM3, i + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr3, i + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr3, i + 28);

            MainWindow.MainWin.ZONE4.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE4.Text = sensor.FANZoneName[4];
            Canvas.SetTop(MainWindow.MainWin.ZONE4, i);
            Canvas.SetTop(MainWindow.MainWin.PWM4, i + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr4, i + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr4, i + 28);

            MainWindow.MainWin.ZONE5.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE5.Text = sensor.FANZoneName[5];
            Canvas.SetTop(MainWindow.MainWin.ZONE5, i);
            Canvas.SetTop(MainWindow.MainWin.PWM5, i + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr5, i + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr5, i + 28);

            MainWindow.MainWin.ZONE6.Visibility = Visibility.Visible;
            MainWindow.MainWin.ZONE6.Text = sensor.FANZoneName[6];
            Canvas.SetTop(MainWindow.MainWin.ZONE6, i);
            Canvas.SetTop(MainWindow.MainWin.PWM6, i + 15);
            Canvas.SetTop(MainWindow.MainWin.FANRPMStr6, i + 28);
            Canvas.SetTop(MainWindow.MainWin.FANStr6, i + 28);

            // The page's built-in CPU, PCH, System and Peripheral labels and values are removed
            // from the right canvas because this board adds its own to SensorCanvas below.
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.CPUStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempCPUStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.PCHStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempPCHStr);

            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.SystemStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempSystemStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.PeripheralStr);
            ThermalPage.thermalpage.ThermalPageRightCanvas.Children.Remove(ThermalPage.thermalpage.TempPeripheralStr);



            /* reset var */
            thcount = 0;               /* Update Thermal Sensor Vertical Location Y Offset */
            // First column: 13 labels at x 25 (CPU, PCH, System, Peripheral, eight DIMMs, VRM).
            locX = 25;                /* [DIMMAx/DIMMBx/PCIEM2/CPU/PCH/SYSTEM/PERIPHERAL] Left x-axis position in pixel */
            forecolor = System.Windows.Media.Colors.White;
            align = TextAlignment.Left;

            /* [DIMMAx/DIMMBx/PCIEM2/CPU/PCH/SYSTEM/PERIPHERAL] Needs consistency with REALDIMMAx/REALDIMMBx/REALPCIEM2/REALCPU/REALPCH/REALSYSTEM/REALPERIPHERAL */
            /* No TextBox available in canvas, only TextBlock. added a custom tag=3/4 to LoadThermalPage */
            this.AddTextBlockToThermalSensorCanvas(3, ref CPUStr, "CPU");
            this.AddTextBlockToThermalSensorCanvas(3, ref PCHStr, "PCH");
            this.AddTextBlockToThermalSensorCanvas(3, ref SystemStr, "System");
            this.AddTextBlockToThermalSensorCanvas(3, ref PeripheralStr, "Peripheral");

            this.AddTextBlockToThermalSensorCanvas(3, ref DIMMA1Str, "DIMMA1");
            this.AddTextBlockToThermalSensorCanvas(3, ref DIMMA2Str, "DIMMA2");
            this.AddTextBlockToThermalSensorCanvas(3, ref DIMMC1Str, "DIMMC1");
            this.AddTextBlockToThermalSensorCanvas(3, ref DIMMC2Str, "DIMMC2");
            this.AddTextBlockToThermalSensorCanvas(3, ref DIMME1Str, "DIMME1");
            this.AddTextBlockToThermalSensorCanvas(3, ref DIMME2Str, "DIMME2");
            this.AddTextBlockToThermalSensorCanvas(3, ref DIMMG1Str, "DIMMG1");
            this.AddTextBlockToThermalSensorCanvas(3, ref DIMMG2Str, "DIMMG2");
            this.AddTextBlockToThermalSensorCanvas(3, ref VRMTempStr, "VRM");

            // 13 rows * 24 = 312 pixels; unlike the voltage page, the base offset thlocY is not
            // included.
            ThermalPage.thermalpage.SensorCanvas.Height = thcount * thdY;    /* Scalable Thermal Sensor Canvas height */

            /* REALTHERMALSENSORSTR */
            thcount = 0;               /* reset  Vertical Location Y Offset */
            // Values for the first column: right-aligned at x 100, in the same order as the labels
            // so each value shares its label's row.
            locX = 100;                /* [DIMMAx/DIMMBx/PCIEM2/CPU/PCH/SYSTEM/PERIPHERAL] Left x-axis position in pixel */
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;

            // Values sit one pixel below their labels; thlocY is restored after the column.
            thlocY++;                 /* moved Y-axis down 1 pixel */
            this.AddTextBlockToThermalSensorCanvas(4, ref realCPUStr, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realPCHStr, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realSystemStr, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realPeripheralStr, "0", "Consolas");

            this.AddTextBlockToThermalSensorCanvas(4, ref realDIMMA1Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realDIMMA2Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realDIMMC1Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realDIMMC2Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realDIMME1Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realDIMME2Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realDIMMG1Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realDIMMG2Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realVRMTempStr, "0", "Consolas");

            thlocY--;                 /* recovered Y-axis down 1 pixel */

            /* Row2 */
            thcount = 0;               /* reset Vertical Location Y Offset */
            // Second column of labels at x 335: PWM1 to PWM3, then one empty row, then the storage
            // and GPU rows.
            locX = 335;                /* Left x-axis position in pixel */
            forecolor = System.Windows.Media.Colors.White;
            align = TextAlignment.Left;

            /* No TextBox available in canvas, only TextBlock. added a custom tag=3/4 to LoadThermalPage */
            this.AddTextBlockToThermalSensorCanvas(3, ref PWM1Str, "PWM1");
            this.AddTextBlockToThermalSensorCanvas(3, ref PWM2Str, "PWM2");
            this.AddTextBlockToThermalSensorCanvas(3, ref PWM3Str, "PWM3");

            // Skips row 3 to leave a gap between the PWM rows and the storage rows; the value
            // column below repeats the skip so the rows stay aligned.
            thcount++;
            this.AddTextBlockToThermalSensorCanvas(3, ref M2C1Str, "M.2-C1");
            this.AddTextBlockToThermalSensorCanvas(3, ref M2C2Str, "M.2-C2");
            this.AddTextBlockToThermalSensorCanvas(3, ref SAS1Str, "Slim SAS1");
            this.AddTextBlockToThermalSensorCanvas(3, ref SAS2Str, "Slim SAS2");
            this.AddTextBlockToThermalSensorCanvas(3, ref GPU1Str, "GPU1");
            this.AddTextBlockToThermalSensorCanvas(3, ref GPU2Str, "GPU2");

            /* REALTHERMALSENSORSTR */
            thcount = 0;               /* reset  Vertical Location Y Offset */
            // Second-column values at x 400, in the same row order as their labels, including the
            // skipped row.
            locX = 400;                /* Left x-axis position in pixel */
            forecolor = Color.FromRgb(122, 198, 223);
            align = TextAlignment.Right;

            thlocY++;                 /* moved Y-axis down 1 pixel */

            this.AddTextBlockToThermalSensorCanvas(4, ref realPWM1Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realPWM2Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realPWM3Str, "0", "Consolas");

            thcount++;
            this.AddTextBlockToThermalSensorCanvas(4, ref realM2C1Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realM2C2Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realSAS1Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realSAS2Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realGPU1Str, "0", "Consolas");
            this.AddTextBlockToThermalSensorCanvas(4, ref realGPU2Str, "0", "Consolas");

            // Each binding reads a sensor property by name from the string path, so renaming a
            // property breaks the display at run time with no compile error; the placeholder "0"
            // text is replaced by the bound value.
            thlocY--;                 /* recovered Y-axis down 1 pixel */
            // fill binding data
            Binding bindingCPU = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("TEMPERATURE_CPU"),
                StringFormat = "{0}°C"
            };

            // The four package temperatures are shown as the raw value with "°C" appended.
            realCPUStr.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingCPU);

            Binding bindingPCH = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("TEMPERATURE_PCH"),
                StringFormat = "{0}°C"
            };
            realPCHStr.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingPCH);

            Binding bindingSystem = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("TEMPERATURE_SYSTEM"),
                StringFormat = "{0}°C"
            };
            realSystemStr.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingSystem);

            Binding bindingPeripheral = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("TEMPERATURE_PERIPHERAL"),
                StringFormat = "{0}°C"
            };
            realPeripheralStr.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingPeripheral);


            // The PWM duty values are shown with "%" appended.
            Binding bindingPWM1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("PWM1_Duty"),
                StringFormat = "{0}%",
            };
            realPWM1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingPWM1);

            Binding bindingPWM2 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("PWM2_Duty"),
                StringFormat = "{0}%",
            };
            realPWM2Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingPWM2);


            Binding bindingPWM3 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("PWM3_Duty"),
                StringFormat = "{0}%",
            };
            realPWM3Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingPWM3);

            // DIMM, VRM, M.2, SAS and GPU readings go through the main window's temperature
            // converter instead of a format string.
            Binding bindingDIMMA1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("DIMMA1_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };

            realDIMMA1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingDIMMA1);

            Binding bindingDIMMA2 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("DIMMA2_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realDIMMA2Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingDIMMA2);

            Binding bindingDIMMC1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("DIMMC1_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };

            realDIMMC1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingDIMMC1);

            Binding bindingDIMMC2 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("DIMMC2_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realDIMMC2Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingDIMMC2);

            Binding bindingDIMME1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("DIMME1_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };

            realDIMME1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingDIMME1);

            Binding bindingDIMME2 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("DIMME2_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realDIMME2Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingDIMME2);


            Binding bindingDIMMG1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("DIMMG1_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };

            realDIMMG1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingDIMMG1);

            Binding bindingDIMMG2 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("DIMMG2_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realDIMMG2Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingDIMMG2);

            Binding bindingVRM = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("VRM_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };

            realVRMTempStr.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingVRM);

            Binding bindingM2P1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("M2_SSD1Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            // M2_SSD1Temp feeds the M.2-C1 row and M2_SSD2Temp the M.2-C2 row.
            realM2C1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingM2P1);

            Binding bindingM2C1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("M2_SSD2Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realM2C2Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingM2C1);

            Binding bindingSAS1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("SAS1_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realSAS1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingSAS1);

            Binding bindingSAS2 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("SAS2_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realSAS2Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingSAS2);

            Binding bindingGPU1 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("GPU1_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realGPU1Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingGPU1);

            Binding bindingGPU2 = new Binding
            {
                Source = sensor,
                Path = new PropertyPath("GPU2_Temp"),
                Converter = MainWindow.MainWin.temperatureconverter
            };
            realGPU2Str.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bindingGPU2);

            // Pushes UICanvas below the sensor block by the canvas height plus 90 pixels, on top
            // of its current margin; with 312 rows of height the top grows by 402. The offset is
            // added to the existing value, so each call moves it further down.
            Thickness a = ThermalPage.thermalpage.UICanvas.Margin;
            a.Top += ThermalPage.thermalpage.SensorCanvas.Height + 90;
            ThermalPage.thermalpage.UICanvas.Margin = a;

            // Places the visible fan tabs left to right, 78 pixels apart, just under UICanvas; x2
            // counts only visible tabs, so tabs 0, 4 and 5 land at 0, 78 and 156.
            int x2 = 0;
            for (i = 0; i < Features.FanNum; i++)
            {
                if (ThermalPage.thermalpage.TabCtrl[i].Visibility == Visibility.Visible)
                {
                    ThermalPage.thermalpage.TabCtrl[i].Margin = new Thickness(x2 * 78, ThermalPage.thermalpage.UICanvas.Margin.Top + ThermalPage.thermalpage.UICanvas.Height, 0, 0);
                    x2++;
                }
            }

            // PWMCanvas sits inside the right canvas, so its top is the page-level offset minus
            // the right canvas's top of 44, minus 80 more; the left margin of -58 puts it left of
            // that canvas.
            double y2 = ThermalPage.thermalpage.ThermalPageLeftCanvas.Margin.Top;
            y2 += ThermalPage.thermalpage.UICanvas.Margin.Top;
            a = ThermalPage.thermalpage.PWMCanvas.Margin;
            a.Top = y2 - ThermalPage.thermalpage.ThermalPageRightCanvas.Margin.Top - 80;
            a.Left = -58;
            ThermalPage.thermalpage.PWMCanvas.Margin = a;
        }

        /// <summary>
        /// Writes the column header of the thermal CSV log. The 25 names must stay in the same
        /// order as the values in LogThermal; the first five columns are 11 wide and the rest 8,
        /// right-aligned.
        /// </summary>
        internal override void LogThermalTitle()
        {
            MainWindow.MainWin.Thermallog.CommaWriteLogDebug(string.Format("{0,11}, {1,11}, {2,11}, {3,11}, {4,11}, {5,8}, {6,8}, {7,8}, {8,8}, {9,8}, {10,8}, {11,8}, {12,8}, {13,8}, {14,8}, {15,8}, {16,8}, {17,8}, {18,8}, {19,8}, {20,8}, {21,8}, {22,8}, {23,8}, {24,8}",
                "CPU_Freq", "CPU", "PCH", "SYSTEM", "PERIPHERAL", "DIMMA2", "DIMMA1", "DIMMB2", "DIMMB1", "M2C1", "M2P1", "SAS1", "SAS2", "PWM1", "PWM2", "PWM3", "FAN1", "FAN2", "FAN3", "FANA", "FAN1A", "FAN2B", "FAN3C", "GPU1", "GPU2"));

        }

        /// <summary>
        /// Writes one row of the thermal log: CPU clock, four package temperatures, four DIMM
        /// readings, two M.2 and two SAS temperatures, three PWM duties, seven fan speeds and two
        /// GPU temperatures. sensor.FANrpm must hold at least seven entries.
        /// </summary>
        internal override void LogThermal()
        {
            string txt = string.Format("{0,11}, {1,11}, {2,11}, {3,11}, {4,11}, {5,8}, {6,8}, {7,8}, {8,8}, {9,8}, {10,8}, {11,8}, {12,8}, {13,8}, {14,8}, {15,8}, {16,8}, {17,8}, {18,8}, {19,8}, {20,8}, {21,8}, {22,8}, {23,8}, {24,8}",
                cpu.CoreCLK, sensor.TEMPERATURE_CPU, sensor.TEMPERATURE_PCH, sensor.TEMPERATURE_SYSTEM, sensor.TEMPERATURE_PERIPHERAL, sensor.DIMMA2_Temp, sensor.DIMMA1_Temp, sensor.DIMMB2_Temp, sensor.DIMMB1_Temp, sensor.M2_SSD1Temp, sensor.M2_SSD2Temp, sensor.SAS1_Temp, sensor.SAS2_Temp, sensor.PWM1_Duty, sensor.PWM2_Duty, sensor.PWM3_Duty, sensor.FANrpm[0], sensor.FANrpm[1], sensor.FANrpm[2], sensor.FANrpm[3], sensor.FANrpm[4], sensor.FANrpm[5], sensor.FANrpm[6], sensor.GPU1_Temp, sensor.GPU2_Temp);
            MainWindow.MainWin.Thermallog.CommaWriteLogDebug(txt);
        }

        /// <summary>
        /// Applies per-core ratios through the overclocking mailbox. If bits 8–15 of MSR 0x774 are
        /// not all set, it first sets them on every core by pinning the thread to each core. Then
        /// for each core in corelist it reads the current ratio and writes the target ratio,
        /// retrying up to 10 times. With IsCoreRatioDefault the target is the stored default;
        /// otherwise a ratio is raised to the requested value but never lowered. On boards with
        /// recovery support it then saves package state and adds a Run entry.
        /// </summary>
        internal override void CoreRatioApply(bool IsCoreRatioDefault)
        {
            // After this loop maxRatio holds the largest requested ratio among the first PCores
            // entries.
            uint maxRatio = 0; /* highest core ratio detect */
            uint i;
            int j;

            for (i = 0; i < cpu.PCores; i++)
            {
                uint ratio = CPUPage.cpupage.CoreRatioChanged[i];
                if (ratio > maxRatio)
                    maxRatio = ratio;
            }

            /* DCU fuse */
            uint eax = 0, edx = 0;
            // The test only reads the current logical processor's value; the loop below writes the
            // field on every core.
            WinIO.RDMSR(0x774, ref eax, ref edx);
            if ((eax & 0xFF00) != 0xFF00)
            {
                // With Hyper-Threading each core has two adjacent logical processors, so the
                // per-core mask is 0x3 and bits advance by 2; when cores equal threads, a core is
                // a single bit.
                int stepping = 2; /* HT ON */
                ulong cpu_mask = 0x3; /* HT ON */
                if (cpu.Cores == cpu.Threads) /* HT OFF */
                {
                    stepping = 1; /* HT OFF */
                    cpu_mask = 0x1;
                }

                /* force write DCU fuse */
                ushort group = 0;
                // current_core counts cores across all processor groups and stops the inner loop
                // once every core has been visited.
                int current_core = 1;
                do
                {
                    // Each pass handles one processor group of up to 64 logical processors; the
                    // previous affinity is saved so it can be restored at the end of the pass.
                    ThreadGroupAffinity.Set(group, new int[] { 0 });
                    ulong old_affinity = ThreadAffinity.Set(cpu_mask);

                    // 64 / stepping cores fit in one group: 32 with HT, 64 without. Example with
                    // HT at bit 3: the mask is 0x3 << 6 = 0xC0, the first thread is 0x40 and the
                    // sibling is 0x80.
                    for (int bit = 0; bit < 64 / stepping; bit++)
                    {
                        if (current_core > cpu.Cores)
                            break;

                        ThreadAffinity.Set(cpu_mask << (bit * stepping));
                        ThreadAffinity.Set(0x1ul << (bit * stepping));

                        // Read-modify-write keeps every bit except 8–15, which are set to 0xFF;
                        // the same eax and edx are then written on the sibling thread under HT.
                        WinIO.RDMSR(0x774, ref eax, ref edx);
                        eax = (eax & 0xFFFF00FF) | 0xFF00;
                        WinIO.WRMSR(0x774, eax, edx);
                        if (stepping == 2) /* HT ON */
                        {
                            ThreadAffinity.Set(0x2ul << (bit * stepping));
                            WinIO.WRMSR(0x774, eax, edx);
                        }
                        current_core++;
                    }
                    ThreadGroupAffinity.Restore();
                    ThreadAffinity.Set(old_affinity);

                    // Repeats while earlier groups have not covered all cores. Example with HT and
                    // 40 cores: group 0 covers 32, then 1 * 32 = 32 < 40 runs group 1, and 2 * 32
                    // = 64 ends the loop.
                    group++;
                } while ((group * (64 / stepping)) < cpu.Cores);
            }

            for (i = 0; i < cpu.corelist.Count; i++)
            {
                uint bcr = 0, ratio;

                // The requested ratio is looked up through the UI order position, while the
                // default ratio is indexed by corelist position i.
                int order = PickupOrder((int)i);
                // The mailbox core id packs die and module and shifts left by 5. Example: die 0,
                // module 3 gives (0 | 12) << 5 = 384; die 1, module 0 gives 256 << 5 = 8192.
                uint core_id = ((cpu.corelist[(int)i].die << 8) | (cpu.corelist[(int)i].module << 2)) << 5;

                // Up to 10 attempts per core; a failed completion code or a zero read uses up an
                // attempt without writing.
                for (j = 0; j < 10; j++) /* read perfctl at a time */
                {
                    bcr = cpu.GetOCMailbox(OCMailboxAddr.CoreRatioRead, core_id, 0);

                    if (cpu.OCMailboxCompletionCode != 0x0 || bcr == 0)
                        continue;

                    // Example outside default mode: the current low byte is 42 and the request is
                    // 45, so 45 is written; with a request of 40, 42 is kept and the loop ends
                    // with no write.
                    if (IsCoreRatioDefault)
                        ratio = cpu.defaultPerCoreRatio[i];
                    else if ((bcr & 0xFF) < CPUPage.cpupage.CoreRatioChanged[order])
                        ratio = CPUPage.cpupage.CoreRatioChanged[order];
                    else /* ratio greater */
                        ratio = bcr & 0xFF;

                    // Stops when the core already runs the target ratio, so unchanged cores get no
                    // write.
                    if ((bcr & 0xFF) == ratio)
                        break;

                    // Only the low byte carries the ratio; the other bits of the read value are
                    // written back unchanged.
                    bcr = (bcr & ~(uint)(0xFF)) | ratio;

                    // A write counts only when it returns 0 and a read-back shows success with the
                    // new ratio; otherwise the loop tries again.
                    if (cpu.SetOCMailbox(OCMailboxAddr.CoreRatioWrite, core_id, 0, bcr) == 0)
                    {
                        bcr = cpu.GetOCMailbox(OCMailboxAddr.CoreRatioRead, core_id, 0);
                        if (cpu.OCMailboxCompletionCode == 0 && ((bcr & 0xFF) == ratio))
                            break;
                    }
                }
            }

            // Package and per-core state is saved before the Run entry is added, so the entry
            // starts the program with the RecoveryCPUPkg argument and data already on disk.
            if (Features.SupportRecoveryCPUPkg && MainWindow.MainWin.IsSupportRecoveryCPUPkg) /* Support resume CPU PKG */
            {
                SaveCPUPkg();

                // CodeBase is a file URI; Uri.LocalPath turns it into a plain path, quoted so
                // paths with spaces stay one argument.
                string value = "\"" + new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath + "\" RecoveryCPUPkg";
                RegistryKey hklmRun = null;

                // Writing under HKLM needs administrator rights; any failure is swallowed, so no
                // Run entry is added and no error is shown.
                try
                {
                    hklmRun = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                    if (hklmRun == null)
                        hklmRun = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                    if (hklmRun != null)
                        hklmRun.SetValue(@"SOB", value);

                }
                catch { }
                finally
                {
                    // The key is closed in finally whether the open, create or write succeeded or
                    // not.
                    if (hklmRun != null)
                        hklmRun.Close();
                }
            }
        }

        /// <summary>
        /// Returns the position k where cpu.rtOrder[k] equals idx, searching the first cpu.Cores
        /// entries; if no entry matches it returns 0. Example: with rtOrder starting {2, 0, 1}, idx
        /// 0 gives 1.
        /// </summary>
        internal override int PickupOrder(int idx)
        {
            for (int i = 0; i < cpu.Cores; i++)
            {
                if (cpu.rtOrder[i] == idx)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Saves the two package MSRs and each responding core's ratio value into the CPUPkg
        /// section of the theme INI. Core entries are numbered densely: n increases only when a
        /// core answers, so SetCD{n}, SetCM{n} and SetC{n} together record die, module and value
        /// for entry n.
        /// </summary>
        internal void SaveCPUPkg()
        {
            uint eax = 0, edx = 0;           /* 0x1ad, 0x1ae */

            /* package setting, address 1adh */
            WinIO.RDMSR(0x1ad, ref eax, ref edx); /* Package */

            // EAX and EDX are stored under separate keys; key suffix 1 holds MSR 0x1ad and suffix
            // 2 holds MSR 0x1ae.
            INIFile.WriteValue("CPUPkg", "SetA1", eax, MainWindow.MainWin.themeini);
            INIFile.WriteValue("CPUPkg", "SetD1", edx, MainWindow.MainWin.themeini);

            WinIO.RDMSR(0x1ae, ref eax, ref edx); /* Package-PL2 */

            INIFile.WriteValue("CPUPkg", "SetA2", eax, MainWindow.MainWin.themeini);
            INIFile.WriteValue("CPUPkg", "SetD2", edx, MainWindow.MainWin.themeini);

            /* per core setting */
            uint n = 0;
            // Probes all 2 * 64 = 128 die and module pairs with the same core id packing as
            // CoreRatioApply; pairs that do not answer are skipped and leave no entry.
            for (uint d = 0; d < 2; d++) /* domain 0x0 & 0x1 */
            {
                for (uint k = 0; k < 64; k++) /* module 0-63 */
                {
                    int i;
                    uint data = 0;
                    /* command-subcommand: 28-0 */
                    uint core_id = ((d << 8) | (k << 2)) << 5;

                    // Two read attempts per pair; the first successful completion code records the
                    // value and stops the retries.
                    for (i = 0; i < 2; i++)
                    {
                        data = cpu.GetOCMailbox(OCMailboxAddr.CoreRatioRead, core_id, 0);
                        if (cpu.OCMailboxCompletionCode == 0x0)
                        {
                            // Later values written to the same key replace earlier ones, while
                            // keys from an earlier save with higher n than this save reaches stay
                            // in the INI.
                            INIFile.WriteValue("CPUPkg", string.Format("SetCD{0}", n), d, MainWindow.MainWin.themeini);
                            INIFile.WriteValue("CPUPkg", string.Format("SetCM{0}", n), k, MainWindow.MainWin.themeini);
                            INIFile.WriteValue("CPUPkg", string.Format("SetC{0}", n), data, MainWindow.MainWin.themeini);
                            n++;
                            break;
                        }
                    }
                }
            }
        }
    }
}
