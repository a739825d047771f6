/*
 * Provides the board-specific settings logic behind three WPF pages, reaching them through the
 * shared MainWindow, CPUPage, VoltagePage and IPMIPage singletons: CPU power limits, per-core
 * ratios and OC mailbox voltages; IPMI temperature and fan thresholds; and adjustable regulator
 * rails, which are read and written through the BMC's MasterRW calls. The Model constructor
 * captures the cpu, pch, chipset and sensor objects, and may clear Features.OCSupport after an MSR
 * read; that flag later decides which voltage controls are shown. GetVRMSelectedIndex reads the
 * rails into MPSSelectedIndex and NCTSelectedIndex. LoadVoltagePage then builds combos from the
 * SDR list, seeded from those arrays, and VoltageApply writes the changed ones back with BMC
 * polling paused around the I2C traffic. LoadIPMIPage builds the threshold rows in two passes, and
 * DynamicLoadUI queues both page loads on their dispatchers. PowerTimer_Tick turns two wrapping
 * 32-bit counters into elapsed time, energy and power figures.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Documents;
using System.Threading;
using System.Windows.Input;
using System.IO;
using System.Windows.Threading;
using VellaTia.MiscLIB;
using VellaTia.PowerSwitcher;
using VellaTia.Chipset;
using VellaTia.PCH;
using VellaTia.Sensor;
using VellaTia.IPMI;
using VellaTia.CPU;

namespace VellaTia.HardwareFeatures {
    public class X13SWATF_Config : HardwareFeatures{

        /// <summary>
        /// Sets only the cpu field, taking it from SuperSpecialWindow rather than MainWindow; pch,
        /// chipset, sensor, PWRManager and the converters stay unset with this constructor.
        /// </summary>
        public X13SWATF_Config() {
            cpu = SuperSpecialWindow.SuperWin.cpu;
        }
        /// <summary>
        /// Takes the hardware objects from MainWindow and creates the converters and the visibility
        /// array used by the IPMI page. Model 1 swaps in a different set of NCT combo step sizes.
        /// Finally it reads an MSR and clears Features.OCSupport when the bits say OC is
        /// unavailable or the read throws.
        /// </summary>
        public X13SWATF_Config(int Model) {
            cpu = MainWindow.MainWin.cpu;
            pch = MainWindow.MainWin.pch;
            chipset = MainWindow.MainWin.chipset;
            sensor = MainWindow.MainWin.sensor;
            PWRManager = new PowerManager();
            PowerPlan currentplan = PWRManager.GetCurrentPlan();
            // This test runs before the MSR check below, so the active power plan can be switched
            // to maximum performance even if OCSupport is cleared a few lines later.
            if (Features.OCSupport && !cpu.CPUOC_LOCK) {  // Set Power Plan as Maximum Performance
                if (currentplan.name != "High performance")
                    PWRManager.SetActive(PWRManager.MaximumPerformance);
            }
            // Only the first and fourth step values differ from the field's defaults. For VNN_MAIN
            // a step of 19 over 1000..1330 gives 18 combo entries, against 17 with a step of 20.
            // For 3.3V AUX both 45 and 50 give 5 entries over 3330..3530.
            if (Model == 1)
                NCTUIsteps = new byte[] { 19, 22, 20, 50, 30 };
            RPMConverter = new RPMTemplate();
            ColorLoCritConverter = new ColorLoCritTemplate();
            ColorHiCritConverter = new ColorHiCritTemplate();
            // Indexed by SDR position, the same index used for Sensors[i], and set in
            // IPMIDynamicLoadUI once a sensor reports a positive value.
            IPMISensorVisible = new bool[Features.MAX_SDR_COUNT];

            uint eax = 0, edx = 0;
            try {
                // OC stays supported only if bit 20 of the low dword is clear and bits 17..19 are
                // not all zero. For example, eax 0x000E0000 has bits 17..19 equal to 7 and bit 20
                // clear, so the flag is kept. eax 0x00100000 clears it.
                WinIO.RDMSR(0x194, ref eax, ref edx);
                if(((eax & 0x00100000) != 0) || (((eax >> 17) & 0x07) == 0)){
                    Features.OCSupport = false;
                }
            }
            catch {
                Features.OCSupport = false;
            }
        }

        /// <summary>
        /// Used as bit flags: Yes is 3, which is MPS (1) | Uncores (2). Masking AdjustableVoltage
        /// with MPS or Uncores therefore passes for Yes. LoadVoltagePageOnce instead compares the
        /// numeric values with &lt;=.
        /// </summary>
        private enum AdjustableVoltageType {
            No,
            MPS,
            Uncores,
            Yes
        }

        /// <summary>
        /// The enum order is the row index into MPScfg, where the SMBus address is in column 0 and
        /// the page in column 1, and into MPSSelectedIndex. Reordering these members remaps every
        /// MPS rail to another device.
        /// </summary>
        private enum MPSname {
            VCCINFAON,
            VCCFA_EHV,
            VCCD_HV,
            VCCIN,
            VCCFAFIVRA
        }
        /// <summary>
        /// The enum order indexes NCTcfg (address, rail register), NCTUIsteps, NCTProgramsteps and
        /// NCTSelectedIndex in parallel, so these arrays must keep the same member order.
        /// </summary>
        private enum NCTname {
            VNN_MAIN,
            V1P8V,
            V0P82,
            V3P3AUX,
            V1P05
        }

        /// <summary>
        /// Maps an SDR index to its row in the IPMIPage Voltage* arrays. LoadVoltagePage fills it,
        /// and IPMIUpdateVoltageItem reads it. Entries for non-voltage sensors stay 0.
        /// </summary>
        private int[] voltageitemmapping = new int[Features.MAX_SDR_COUNT];
        PowerManager PWRManager;
        private AdjustableVoltageType AdjustableVoltage = AdjustableVoltageType.Yes;
        // MPS address /MPS page
        private byte[,] MPScfg =new byte[,]{{0x80,0},{0x80,1},{0xC8,0},{0x60,0},{0x60,1}};
        /// <summary>
        /// Combo index read from each MPS rail by GetVRMSelectedIndex, used as the initial
        /// selection when AddTextBlockToVoltageCanvas builds the combo.
        /// </summary>
        private uint[] MPSSelectedIndex = new uint[5];
        // NCT address /Rail
        private byte[,] NCTcfg = new byte[,] { { 0x2A, 1 }, { 0x2A, 2 }, { 0x2A, 3 }, { 0x20, 3 }, { 0x20, 2 } };
        /// <summary>
        /// Millivolt step between adjacent entries of each NCT rail combo, in NCTname order.
        /// </summary>
        internal byte[] NCTUIsteps = new byte[]{ 20, 22, 20, 45, 30 };
        /// <summary>
        /// Multiplier from combo index to the byte written to the rail register. For VNN_MAIN,
        /// index 3 writes 6; GetVRMSelectedIndex divides by the same value when it reads the
        /// register back.
        /// </summary>
        private byte[] NCTProgramsteps = new byte[] { 2, 1, 2, 1, 1 };
        /// <summary>
        /// Combo index read from each NCT rail by GetVRMSelectedIndex, used as the initial
        /// selection of the rail's combo.
        /// </summary>
        private uint[] NCTSelectedIndex = new uint[5];

        private char[] spacechar = new char[] { ' ' };
        CPU.CPU cpu;
        PCH.PCH pch;
        Chipset.Chipset chipset;
        Sensor.Sensor sensor;
        /// <summary>
        /// Row layout in canvas units: a row's top is locY + row * dY. LoadIPMIPage resets locY to
        /// 33 and the voltage builders set it to 20, so a row-4 voltage control sits at 20 + 4 * 25
        /// = 120.
        /// </summary>
        int locY = 37;
        int dY = 25;
        Color forecolor = Colors.White;
        /// <summary>
        /// IPMImLock serialises IPMIDynamicLoadUI and VoltagemLock serialises VoltageDynamicLoadUI.
        /// Neither lock is held while the queued dispatcher work runs.
        /// </summary>
        object IPMImLock = new object();
        object VoltagemLock = new object();
        TextBlock IPMIPageHelpNoteStr;
        private int voltageitemcount;
        private int IPMIsideIndex;

        /// <summary>
        /// Compared with each disk's BusDevFun in RefreshDiskSmartInfo to decide which M.2
        /// temperature field of sensor receives that disk's temperature.
        /// </summary>
        private const uint M2_SSD1_Location = 0x1b04;
        private const uint M2_SSD2_Location = 0x1a00;
        private const uint M2_SSD3_Location = 0x600;

        /// <summary>
        /// Re-entrancy guard shared by both selection handlers. Setting SelectedIndex inside a
        /// handler raises SelectionChanged again, and the nested call returns at once while this is
        /// true.
        /// </summary>
        bool NowIn = false;
        /// <summary>
        /// Previous raw time and energy counts from PowerTimer_Tick. last_elapsed == 0 means there
        /// is no baseline yet, and PowerTimer_Reset returns the state to that.
        /// </summary>
        uint last_elapsed = 0, last_consumed = 0;
        decimal avgcount = 0;

        /// <summary>
        /// Used in PreLoadVoltagePage as the converter for each OC voltage readout, with the item's
        /// index as the converter parameter.
        /// </summary>
        public CPU.CPU.MailboxVoltageTemplate mailboxvoltageconverter = new CPU.CPU.MailboxVoltageTemplate();

        /// <summary>
        /// Appends the resource text for key, indented by two spaces, then two line breaks. An
        /// empty key adds only the blank lines. FindResource throws if the key is absent.
        /// </summary>
        internal void AddHelpNote(ref TextBlock HelpNoteStr, string key) {
            if (!string.IsNullOrEmpty(key))
                HelpNoteStr.Inlines.Add("  " + Application.Current.FindResource(key).ToString());
            HelpNoteStr.Inlines.Add(new LineBreak());
            HelpNoteStr.Inlines.Add(new LineBreak());
        }

        internal override void AddCPUPageHelpNote(ref TextBlock HelpNotrStr) {
            AddHelpNote(ref HelpNotrStr, "CPU_ApplyHelp");
        }

        /// <summary>
        /// Restore path (IsCoreRatioDefault true): writes the saved cpu.MSR610h and MSR601h values
        /// back, mirroring the 0x610 value into PCI config offsets 0xE8/0xEC when the device at bus
        /// 0xFF, device 30, function 0 has the expected ID. Otherwise it raises the low-order limit
        /// fields of both registers and mirrors 0x610 the same way. Both paths return false.
        /// </summary>
        internal override bool PowerLimitSetting(bool IsCoreRatioDefault) {
            uint eax = 0, edx = 0;
            uint tdp = (uint)CPUPage.cpupage.TDP;
            if (IsCoreRatioDefault) { // Restore Default
                edx = (uint)(cpu.MSR610h >> 32);
                eax = (uint)(cpu.MSR610h & 0xFFFFFFFF);
                WinIO.WRMSR(0x610, eax, edx);
                // The mirror write happens only when the ID dword read from bus 0xFF device 30
                // function 0 equals this value. On other devices only the MSR is written.
                if (0x32588086 == WinIO.GetPCI(0xFF, 30, 0, 0)) {
                    WinIO.SetPCI(0xFF, 30, 0, 0xE8, eax);
                    WinIO.SetPCI(0xFF, 30, 0, 0xEC, edx);
                }
                edx = (uint)(cpu.MSR601h >> 32);
                eax = (uint)(cpu.MSR601h & 0xFFFFFFFF);
                WinIO.WRMSR(0x601, eax, edx);
                return false;
            }
            // Keeps the upper 16 bits of each half and sets the lower 16 to 0xFFF8. For example,
            // eax 0x00DD8118 becomes 0x00DDFFF8.
            WinIO.RDMSR(0x610, ref eax, ref edx);
            edx = (edx & 0xffff0000) | 0xFFF8;
            eax = (eax & 0xffff0000) | 0xFFF8;
            WinIO.WRMSR(0x610, eax, edx);
            if (0x32588086 == WinIO.GetPCI(0xFF, 30, 0, 0)) {
                WinIO.SetPCI(0xFF, 30, 0, 0xE8, eax);
                WinIO.SetPCI(0xFF, 30, 0, 0xEC, edx);
            }
            WinIO.RDMSR(0x601, ref eax, ref edx);
            // Keeps bits 13..31 of the low dword and sets bits 0..12 to all ones. For example, eax
            // 0x00000320 becomes 0x00001FFF. The high dword is written back unchanged.
            eax = (eax & 0xFFFFE000) | 0x1FFF;
            WinIO.WRMSR(0x601, eax, edx);
            return false;
        }

        /// <summary>
        /// Builds one label, readout and combo per OCVoltage enum value. It then creates
        /// cpu.OCMailboxVoltages, attaches the change handler and fills it from the CPU. Finally it
        /// binds each readout to its collection slot and preselects the matching combo entry.
        /// </summary>
        internal override void PreLoadVoltagePage() {
            string[] voltageiteminfo = Enum.GetNames(typeof(CPU.FishHawk.OCVoltage));
            VoltagePage.voltagepage.OCVoltageLabel = new TextBlock[voltageiteminfo.Length];
            VoltagePage.voltagepage.OCVoltageStr = new TextBlock[voltageiteminfo.Length];
            VoltagePage.voltagepage.OCVoltageBox = new MyComboBox[voltageiteminfo.Length];
            // The enum value is used directly as an array index, so the OCVoltage values must run
            // 0..n-1 without gaps.
            foreach (CPU.FishHawk.OCVoltage item in Enum.GetValues(typeof(CPU.FishHawk.OCVoltage))) {
                int itemvalue = (int)item;
                TextBlock teb1 = new TextBlock();
                teb1.FontStyle = FontStyles.Normal;
                teb1.FontSize = 15;
                teb1.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                teb1.Text = voltageiteminfo[itemvalue];
                teb1.TextAlignment = TextAlignment.Left;
                teb1.HorizontalAlignment = HorizontalAlignment.Left;
                teb1.Foreground = new SolidColorBrush(Colors.White);
                teb1.Background = new SolidColorBrush(Colors.Transparent);
                VoltagePage.voltagepage.OCVoltageLabel[itemvalue] = teb1;
                TextBlock teb2 = new TextBlock();
                teb2.FontStyle = FontStyles.Normal;
                teb2.FontSize = 15;
                teb2.Width = 100;
                teb2.FontFamily = new System.Windows.Media.FontFamily("Consolas");
                teb2.Text = "0.00V";
                teb2.TextAlignment = TextAlignment.Right;
                teb2.HorizontalAlignment = HorizontalAlignment.Left;
                teb2.Foreground = new SolidColorBrush(Color.FromRgb(0x7a, 0xc6, 0xdf));
                teb2.Background = new SolidColorBrush(Colors.Transparent);
                VoltagePage.voltagepage.OCVoltageStr[itemvalue] = teb2;
                MyComboBox mcb = new MyComboBox();
                mcb.Tag = itemvalue;
                mcb.FontStyle = FontStyles.Normal;
                mcb.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                mcb.FontSize = 13;
                mcb.Foreground = new SolidColorBrush(forecolor);
                mcb.Background = new SolidColorBrush(Colors.Black);
                mcb.Width = 60;
                mcb.Height = 20;
                mcb.MaxDropDownHeight = 114;
                mcb.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
                VoltagePage.voltagepage.OCVoltageBox[itemvalue] = mcb;
                mcb.Items.Add("Auto");
                // Entry 0 is "Auto", then 1.00 to 2.05 in 0.01 steps, which is 106 numeric
                // entries. Entry k (k >= 1) stands for 1000 + (k - 1) * 10 on the thousandths
                // scale used by OCMailboxVoltages.
                for (int vv = 1000; vv <= 2050; vv += 10) {
                    mcb.Items.Add(String.Format("{0:0.00}", vv / 1000.0));
                }
                mcb.SelectedIndex = 0;
            }
            // The slots are created as zeros and the change handler is attached before
            // GetOCMailboxVoltages, so values it stores go through
            // cpu.OCMailboxVoltagesOnCollectionChanged.
            cpu.OCMailboxVoltages = new System.Collections.ObjectModel.ObservableCollection<uint>();
            foreach (CPU.FishHawk.OCVoltage item in Enum.GetValues(typeof(CPU.FishHawk.OCVoltage)))
                cpu.OCMailboxVoltages.Add(0);
            cpu.OCMailboxVoltages.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(cpu.OCMailboxVoltagesOnCollectionChanged);
            cpu.GetOCMailboxVoltages();
            foreach (CPU.FishHawk.OCVoltage item in Enum.GetValues(typeof(CPU.FishHawk.OCVoltage))) {
                int itemvalue = (int)item;
                try {
                    // The indexer path makes the binding follow cpu.OCMailboxVoltages[itemvalue],
                    // and mailboxvoltageconverter gets the index as its parameter.
                    string OCMailboxVoltage_Source = string.Format("OCMailboxVoltages[{0}]", itemvalue);
                    System.Windows.Data.Binding OCMailboxBinding = new System.Windows.Data.Binding();
                    OCMailboxBinding.Source = cpu;
                    OCMailboxBinding.Converter = mailboxvoltageconverter;
                    OCMailboxBinding.ConverterParameter = itemvalue;
                    OCMailboxBinding.Path = new PropertyPath(OCMailboxVoltage_Source);
                    VoltagePage.voltagepage.OCVoltageStr[itemvalue].SetBinding(TextBlock.TextProperty, OCMailboxBinding);
                    // Picks the first entry at or above the stored value. For example, 1234 stops
                    // at vv 1240, index 25, "1.24". A value of 0 or above 2050 leaves "Auto".
                    // oldSelectedIndex and SaveIndex are set so this preset does not count as a
                    // user change. Any exception skips only this item.
                    if (cpu.OCMailboxVoltages[itemvalue] > 0) {
                        int selectedindex = 1;
                        for (int vv = 1000; vv <= 2050; vv += 10) {
                            if (vv >= cpu.OCMailboxVoltages[itemvalue]) {
                                VoltagePage.voltagepage.OCVoltageBox[itemvalue].SelectedIndex = VoltagePage.voltagepage.OCVoltageBox[itemvalue].oldSelectedIndex = selectedindex;
                                VoltagePage.voltagepage.OCVoltageBox[itemvalue].SaveIndex();
                                break;
                            }
                            selectedindex++;
                        }
                    }
                }
                catch (Exception) {
                }
            }
        }

        /// <summary>
        /// Handles MPS and NCT rail combos. It does nothing until the feature settings exist and
        /// the current page is running. A value at or above the box's WarningPoint asks for
        /// confirmation once, reverts to oldSelectedIndex if declined, and otherwise records the
        /// new index as oldSelectedIndex.
        /// </summary>
        private void Voltage_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (Features.FeatureSetting == null)
                return;
            if (!MainMenu.Running[MainMenu.SelectedPage])
                return;
            if (NowIn)
                return;
            NowIn = true;
            MyComboBox mcb = sender as MyComboBox;
            double value;
            // "Auto" or any non-numeric entry parses as 0, so it never reaches a nonzero
            // WarningPoint.
            if (!double.TryParse(mcb.Items[mcb.SelectedIndex].ToString(), out value))
                value = 0;
            if ((mcb.WarningPoint != 0) && (value >= mcb.WarningPoint) && mcb.ShowWarning) {
                if (VoltagePage.voltagepage.LANG_Warning != null) {
                    VoltagePage.voltagepage.warningDialog = new MsgDialog(VoltagePage.voltagepage.LANG_Warning, MainWindow.MainWin);
                    VoltagePage.voltagepage.warningDialog.ContextString.FontStyle = FontStyles.Normal;
                    VoltagePage.voltagepage.warningDialog.ContextString.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                    VoltagePage.voltagepage.warningDialog.ContextString.FontSize = 16;
                    VoltagePage.voltagepage.warningDialog.Yes_button.Content = VoltagePage.voltagepage.LANG_Yes;
                    VoltagePage.voltagepage.warningDialog.No_button.Content = VoltagePage.voltagepage.LANG_No;
                    VoltagePage.voltagepage.warningDialog.ContextString.Text = VoltagePage.voltagepage.LANG_VoltageWarning_PopUpMsg;
                    try {
                        // Places the dialog just right of the combo, scaling its width by
                        // LayoutScale. If the combo is not a descendant of MainWindow the
                        // transform throws, and the dialog is centred instead.
                        Point point = mcb.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0, 0));
                        VoltagePage.voltagepage.warningDialog.Display((int)(MainWindow.MainWin.Left + point.X + mcb.Width * MainWindow.LayoutScale), (int)(MainWindow.MainWin.Top + point.Y));
                    }
                    catch {
                        VoltagePage.voltagepage.warningDialog.DisplayCenter();
                    }
                    // Any answer other than 0 undoes the selection. Since NowIn is still true, the
                    // SelectionChanged raised by that revert returns immediately.
                    if (VoltagePage.voltagepage.warningDialog.YesNoCancel != 0) {
                        mcb.SelectedIndex = mcb.oldSelectedIndex;
                        NowIn = false;
                        return;
                    }
                    // After one accepted warning, this box stops prompting, even for higher
                    // values.
                    mcb.ShowWarning = false;
                }
            }
            mcb.oldSelectedIndex = mcb.SelectedIndex;
            NowIn = false;
        }
        /// <summary>
        /// Called from VoltageApply with a null event argument for each changed OC combo. The
        /// combo's Tag holds the OCVoltage index. A selected "Auto" (parsed as 0) is refused for
        /// indexes 2 and up by restoring the previous entry. Otherwise the value is sent to the CPU
        /// in thousandths, so "1.25" becomes 1250, and indexes 0 and 1 may send 0 for Auto.
        /// </summary>
        private void OCVoltage_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (NowIn)
                return;

            NowIn = true;
            MyComboBox mcb = sender as MyComboBox;
            int index = 0;
            double value = 0;
            int.TryParse(mcb.Tag.ToString(), out index);
            double.TryParse(mcb.SelectedItem.ToString(), out value);
            if ((index >= 2) && (value == 0) ){ 
                mcb.SelectedIndex = mcb.oldSelectedIndex;
                NowIn = false;
                return;
            }
            mcb.oldSelectedIndex = mcb.SelectedIndex;
            NowIn = false;
            // NowIn is released before the CPU call, so the guard covers only the selection
            // bookkeeping, not the mailbox write.
            cpu.SetOCMailboxVoltage(index, (uint)(value * 1000));
        }
        /// <summary>
        /// Relabels entry 0 of each OC combo with the localized Auto text. The index is saved and
        /// restored around the replacement so a box showing Auto keeps that selection. The readouts
        /// are then refreshed through OCMailboxVoltagesForceUpdate.
        /// </summary>
        internal override void MultiLanguageVoltageSetting() {
            if (Features.OCSupport) {
                foreach (CPU.FishHawk.OCVoltage item in Enum.GetValues(typeof(CPU.FishHawk.OCVoltage))) {
                    int itemvalue = (int)item;
                    int index = VoltagePage.voltagepage.OCVoltageBox[itemvalue].SelectedIndex;
                    VoltagePage.voltagepage.OCVoltageBox[itemvalue].Items[0] = VoltagePage.voltagepage.LANG_Auto;
                    VoltagePage.voltagepage.OCVoltageBox[itemvalue].SelectedIndex = index;
                    cpu.OCMailboxVoltagesForceUpdate();
                }
            }
            
        }

        /// <summary>
        /// Clears the baseline and the running-average count, so the next tick only records
        /// counters and the average restarts from the following one.
        /// </summary>
        internal override void PowerTimer_Reset() {
            last_elapsed = last_consumed = 0;
            avgcount = 0;
        }

        /// <summary>
        /// Reads both counters on logical CPU 0 each tick and derives elapsed time, energy,
        /// instantaneous power, a running average and min/max from the change since the previous
        /// tick. The first tick after a reset only stores the counters.
        /// </summary>
        internal override void PowerTimer_Tick(object sender, EventArgs e) {
            bool reset = false;
            decimal consumed, elapsed, avgvalue;
            uint eax = 0, edx = 0;
            // Pins the thread to logical processor 0 (mask 0x01) for the read, then restores the
            // previous affinity returned by Set.
            ulong old_af = ThreadAffinity.Set(0x01UL);
            // The output arguments are given in the order edx, eax, so local edx receives the
            // first output and is used as the energy count. Local eax receives the second output
            // and is used as the time count.
            WinIO.RDMSR(0x612, ref edx, ref eax);
            ThreadAffinity.Set(old_af);
            if (last_elapsed != 0) {
                // Each counter is 32 bits wide, so a smaller new value is taken as one wrap. For
                // example, last 0xFFFFFF00 and now 0x00000100 gives 0x100 + 0x100000000 −
                // 0xFFFFFF00 = 512.
                if (eax >= last_elapsed)
                    elapsed = eax - last_elapsed;
                else
                    elapsed = eax + (decimal)0x100000000 - last_elapsed;
                if (edx >= last_consumed)
                    consumed = edx - last_consumed;
                else
                    consumed = edx + (decimal)0x100000000 - last_consumed;
                // PowerVal equals EnergyVal / ElapsedVal, because 0.0000610 × 100000000 = 6100.
                // For example, consumed 16393 over elapsed 100000000 gives ElapsedVal 1, EnergyVal
                // ≈ 1.0 and PowerVal ≈ 0.9999.
                cpu.ElapsedVal = elapsed / 100000000M;
                cpu.EnergyVal = consumed * 0.0000610M;
                cpu.PowerVal = consumed * 6100M / elapsed;
                // Incremental mean: avg_n = (avg_(n−1) × (n − 1) + p) / n. With avg 10 after 3
                // samples and p 14, the new value is (30 + 14) / 4 = 11. A non-positive result
                // leaves PowerAvgVal unchanged and restarts the count.
                if (avgcount + 1 > 0) {
                    avgcount++;
                    avgvalue = (cpu.PowerAvgVal * (avgcount - 1) + cpu.PowerVal) / avgcount;
                    if (avgvalue > 0)
                        cpu.PowerAvgVal = avgvalue;
                    else
                        reset = true;
                }
                else
                    reset = true;
                if (reset) {
                    reset = false;
                    avgcount = 0;
                }
                // A stored 0 means unset, so the first measured power becomes both the minimum and
                // the maximum.
                if ((cpu.PowerVal < cpu.PowerMinVal) || (cpu.PowerMinVal == 0))
                    cpu.PowerMinVal = cpu.PowerVal;
                if ((cpu.PowerVal > cpu.PowerMaxVal) || (cpu.PowerMaxVal == 0))
                    cpu.PowerMaxVal = cpu.PowerVal;
                // Appends current, max and average power to the power log only while the CPU page
                // exists and logging is on.
                if (CPUPage.cpupage != null)
                    if (CPUPage.cpupage.Ispowerlogging)
                        CPUPage.cpupage.powerlog.CommaWriteLogDebug(String.Format("    {0:####.00},           {1:####.00},   {2:####.00},",
                            cpu.PowerVal, cpu.PowerMaxVal, cpu.PowerAvgVal));
            }
            // The new counters become the baseline even on the first tick, which produces no
            // figures.
            last_elapsed = eax;
            last_consumed = edx;
        }

        public object Owner { get; private set; }

        /// <summary>
        /// Places temperature row i in three columns: label at locX, value text at locX + gap1,
        /// threshold combo at locX + gap2, all at top locY + i * dY. The label and combo must
        /// already exist from PreAddTempToIPMICanvas. The value text is created here on first use.
        /// Children are added only when IsAdded is false, so repeat calls just reposition.
        /// </summary>
        private void AddIPMITempToIPMICanvas(bool IsAdded, int i, int gap1, int gap2) {
            Canvas.SetLeft(IPMIPage.ipmipage.TemperatureLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.TemperatureLabel[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.TemperatureLabel[i]);
            if (IPMIPage.ipmipage.TemperatureStr[i] == null) {
                IPMIPage.ipmipage.TemperatureStr[i] = new TextBlock();
                // SensorXXStr
                IPMIPage.ipmipage.TemperatureStr[i].FontStyle = FontStyles.Normal;
                IPMIPage.ipmipage.TemperatureStr[i].FontFamily = new System.Windows.Media.FontFamily("Consolas");
                IPMIPage.ipmipage.TemperatureStr[i].FontSize = 15;
                IPMIPage.ipmipage.TemperatureStr[i].HorizontalAlignment = HorizontalAlignment.Left;
                IPMIPage.ipmipage.TemperatureStr[i].Foreground = new SolidColorBrush(Color.FromRgb(0x7a, 0xc6, 0xdf));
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
        /// Creates the label and threshold combo for temperature slot idx without placing them. The
        /// combo lists "Disable" and then lolimit..hilimit in step, so entry k (k &gt;= 1) is
        /// lolimit + (k − 1) * step.
        /// </summary>
        private void PreAddTempToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step) {
            TextBlock teb1 = new TextBlock();
            // SensorXXLabel
            teb1.FontStyle = FontStyles.Normal;
            teb1.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            teb1.FontSize = 15;
            teb1.Text = txt1;
            teb1.HorizontalAlignment = HorizontalAlignment.Left;
            teb1.Foreground = new SolidColorBrush(forecolor);
            teb1.Background = new SolidColorBrush(Colors.Transparent);
            MyComboBox mcb = new MyComboBox();
            // SensorXXBox
            mcb.FontStyle = FontStyles.Normal;
            mcb.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            mcb.FontSize = 12;
            mcb.Foreground = new SolidColorBrush(Colors.White);
            mcb.Background = new SolidColorBrush(Colors.Black);
            mcb.Width = 70;
            mcb.Height = 24;
            mcb.MaxDropDownHeight = 114;
            mcb.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            mcb.Items.Add("Disable");
            for (int i = lolimit; i <= hilimit; i += step)
                mcb.Items.Add(i.ToString());
            IPMIPage.ipmipage.TemperatureLabel[idx]=teb1;
            IPMIPage.ipmipage.TemperatureBox[idx]=mcb;
        }
        /// <summary>
        /// Fan counterpart of AddIPMITempToIPMICanvas, with the same three-column layout, lazy
        /// value-text creation and add-once behaviour.
        /// </summary>
        private void AddIPMIFanToIPMICanvas(bool IsAdded, int i, int gap1, int gap2) {
            Canvas.SetLeft(IPMIPage.ipmipage.FanLabel[i], locX);
            Canvas.SetTop(IPMIPage.ipmipage.FanLabel[i], locY + i * dY);
            if (!IsAdded)
                IPMIPage.ipmipage.IPMICanvas.Children.Add(IPMIPage.ipmipage.FanLabel[i]);
            if (IPMIPage.ipmipage.FanStr[i] == null) {
                IPMIPage.ipmipage.FanStr[i] = new TextBlock();
                // SensorXXStr
                IPMIPage.ipmipage.FanStr[i].FontStyle = FontStyles.Normal;
                IPMIPage.ipmipage.FanStr[i].FontFamily = new System.Windows.Media.FontFamily("Consolas");
                IPMIPage.ipmipage.FanStr[i].FontSize = 15;
                IPMIPage.ipmipage.FanStr[i].HorizontalAlignment = HorizontalAlignment.Left;
                IPMIPage.ipmipage.FanStr[i].Foreground = new SolidColorBrush(Color.FromRgb(0x7a, 0xc6, 0xdf));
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
        /// Fan counterpart of PreAddTempToIPMICanvas. LoadIPMIPage calls it with step 100, so entry
        /// k (k &gt;= 1) is lolimit + (k − 1) * 100 RPM.
        /// </summary>
        private void PreAddFanToIPMICanvas(int idx, string txt1, int lolimit, int hilimit, int step) {
            TextBlock teb1 = new TextBlock();
            // SensorXXLabel
            teb1.FontStyle = FontStyles.Normal;
            teb1.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            teb1.FontSize = 15;
            teb1.Text = txt1;
            teb1.HorizontalAlignment = HorizontalAlignment.Left;
            teb1.Foreground = new SolidColorBrush(forecolor);
            teb1.Background = new SolidColorBrush(Colors.Transparent);
            MyComboBox mcb = new MyComboBox();
            // SensorXXBox
            mcb.FontStyle = FontStyles.Normal;
            mcb.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            mcb.FontSize = 12;
            mcb.Foreground = new SolidColorBrush(Colors.White);
            mcb.Background = new SolidColorBrush(Colors.Black);
            mcb.Width = 70;
            mcb.Height = 24;
            mcb.MaxDropDownHeight = 114;
            mcb.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
            mcb.Items.Add("Disable");
            for (int i = lolimit; i <= hilimit; i += step)
                mcb.Items.Add(i.ToString());
            IPMIPage.ipmipage.FanLabel[idx] = teb1;
            IPMIPage.ipmipage.FanBox[idx] = mcb;
        }

        /// <summary>
        /// The hovered TextBlock's Tag, "1" to "4", picks which PCIeM2M* text to show. If that text
        /// is empty, the tag keeps its previous text but is still made visible.
        /// </summary>
        private void PCIeM2tag_MouseEnter(object sender, MouseEventArgs e) {
            string index = (sender as TextBlock).Tag.ToString();
            if ((index == "1") && !string.IsNullOrEmpty(PCIeM2M1))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M1;
            else if ((index == "2") && !string.IsNullOrEmpty(PCIeM2M2))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M2;
            else if ((index == "3") && !string.IsNullOrEmpty(PCIeM2M3))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M3;
            else if ((index == "4") && !string.IsNullOrEmpty(PCIeM2M4))
                IPMIPage.ipmipage.PCIeM2tag.Text = PCIeM2M4;
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Visible;
        }

        private void PCIeM2tag_MouseLeave(object sender, MouseEventArgs e) {
            IPMIPage.ipmipage.PCIeM2tag.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Appends one line to IPMIPageHelpNoteStr, which ShowIPMIPageHelpNote must have created
        /// first. With findresource the key is looked up as a resource; otherwise it is shown as
        /// given. An empty key yields just a blank line.
        /// </summary>
        internal void AddIPMIPageHelpNote(string key, bool findresource = false) {
            if (!string.IsNullOrEmpty(key))
                if (findresource)
                    IPMIPageHelpNoteStr.Inlines.Add("  " + Application.Current.FindResource(key).ToString());
                else
                    IPMIPageHelpNoteStr.Inlines.Add("  " + key);
            IPMIPageHelpNoteStr.Inlines.Add(new LineBreak());
        }
        /// <summary>
        /// Replaces the help pane with the uncore rail list only when BMC I2C access is not
        /// blocked, the CPU page is not OC-locked and the Uncores flag is set. In any other case
        /// the pane keeps its current content.
        /// </summary>
        internal override void ShowVoltagePageHelpNote() {
            if (!MainWindow.MainWin.iProtocol.BMCI2CBlocked)
                if (! CPUPage.cpupage.OC_LOCK)
                    if ((AdjustableVoltage & AdjustableVoltageType.Uncores) == AdjustableVoltageType.Uncores) {
                        VoltagePage.voltagepage.HelpNoteStr = new System.Windows.Controls.TextBlock();
                        VoltagePage.voltagepage.HelpNoteStr.Foreground = new SolidColorBrush(Colors.White);

                        VoltagePage.voltagepage.HelpNoteStr.TextWrapping = System.Windows.TextWrapping.Wrap;
                        VoltagePage.voltagepage.HelpNoteStr.FontSize = 13;

                        VoltagePage.voltagepage.HelpNoteStr.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                        VoltagePage.voltagepage.HelpNoteStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        VoltagePage.voltagepage.HelpNoteStr.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add("  Uncore:");
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add(new LineBreak());
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add("      VCCCFN");
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add(new LineBreak());
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add("      VCCIO");
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add(new LineBreak());
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add("      VCCMDFIA");
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add(new LineBreak());
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add("      VCCMDFI");
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add(new LineBreak());
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add("      VCCDDRD");
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add(new LineBreak());
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add("      VCCDDRA");
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add(new LineBreak());
                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add(new LineBreak());

                        VoltagePage.voltagepage.HelpNoteStr.Inlines.Add("  Once the voltage is assigned, it cannot be reverted back to Auto unless the system is restarted.");

                        MainWindow.MainWin.HelpScrollViewer.Content = VoltagePage.voltagepage.HelpNoteStr;
                    }
        }
        /// <summary>
        /// Builds a fresh help TextBlock and shows it in the help pane before filling it, then adds
        /// the BMC resource heading, a blank line, IPv4 and MAC addresses and the firmware version.
        /// </summary>
        internal override void ShowIPMIPageHelpNote() {
            IPMIPageHelpNoteStr = new TextBlock();
            IPMIPageHelpNoteStr.Foreground = new SolidColorBrush(Colors.White);

            IPMIPageHelpNoteStr.TextWrapping = System.Windows.TextWrapping.Wrap;
            IPMIPageHelpNoteStr.FontSize = 13;
            IPMIPageHelpNoteStr.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            IPMIPageHelpNoteStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            IPMIPageHelpNoteStr.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            MainWindow.MainWin.HelpScrollViewer.Content = IPMIPageHelpNoteStr;

            AddIPMIPageHelpNote("IPMI_BMCinfo", findresource: true);
            AddIPMIPageHelpNote("", findresource: false);
            AddIPMIPageHelpNote(string.Format("IPv4 Address: {0}", MainWindow.MainWin.iProtocol.IPv4Address), findresource: false);
            AddIPMIPageHelpNote(string.Format("MAC Address: {0}", MainWindow.MainWin.iProtocol.MACAddress), findresource: false);
            // Each version part is printed as two uppercase hex digits, so parts 1, 10 and 3 read
            // "01.0A.03".
            AddIPMIPageHelpNote(string.Format("Version: {0:X2}.{1:X2}.{2:X2}",
                MainWindow.MainWin.iProtocol.BMC_Ver_Maj,
                MainWindow.MainWin.iProtocol.BMC_Ver_Min,
                MainWindow.MainWin.iProtocol.BMC_Ver_Min2), findresource: false);
        }
        /// <summary>
        /// The first pass creates controls for every temperature and fan SDR entry, up to the first
        /// null. The second pass places temperature rows in the left column and the third places
        /// fan rows at x 325. Only rows not yet on the canvas get their threshold loaded, their
        /// combo preset and their value bindings made. The layout is refreshed if any row was new.
        /// </summary>
        internal override void LoadIPMIPage() {
            int i = 0, j = 0;
            // Here i and j count temperature and fan entries separately, so slot numbers follow
            // order within each type. Existing controls are kept, which lets repeat calls only add
            // newly reported sensors.
            foreach (Features.SDRIDtype2 item in Features.SDRIDstrings2) {
                if (item == null)
                    break;
                if (item.sensortype == Features.SDRSensorType.Temperature) {
                    if (IPMIPage.ipmipage.TemperatureLabel[i] == null)
                        PreAddTempToIPMICanvas(i, item.id, IPMIPage.ipmipage.WarningTemperature, IPMIPage.ipmipage.WarningTemperatureMax, 1);
                    i++;
                }
                else if (item.sensortype == Features.SDRSensorType.Fan) {
                    if (IPMIPage.ipmipage.FanLabel[j] == null)
                        PreAddFanToIPMICanvas(j, item.id, IPMIPage.ipmipage.WarningRPMMin, IPMIPage.ipmipage.WarningRPMMax, 100);
                    j++;
                }
            }

            bool isAdded, ischanged = false;
            string binding_source;

            // In the placement passes, i is the SDR position used for the Sensors[i] binding path,
            // while j is the slot within the sensor type. The two differ whenever types are
            // interleaved in the SDR list.
            locX = MainWindow.PageFirstLeft; locY = 33; forecolor = Colors.White;
            i = 0; j = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.HiCriticalTag, 227);

            foreach (Features.SDRIDtype2 item in Features.SDRIDstrings2) {
                if (item == null)
                    break;
                binding_source = string.Format("Sensors[{0}]", i);
                if (item.sensortype == Features.SDRSensorType.Temperature) {
                    if (IPMIPage.ipmipage.TemperatureLabel[j] != null) {
                        isAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.TemperatureLabel[j]);
                        AddIPMITempToIPMICanvas(isAdded, j, 145, 195);
                        // New rows only. The threshold comes from the IPMI config if ReadIPMICFG2
                        // succeeds, otherwise from the INI file under the label text. An
                        // out-of-range value falls back to the sensor's highlimit.
                        if (!isAdded) {
                            IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                            if (IPMIPage.ipmipage.IPMICFGExist) {
                                try {
                                    int thcfg = (int)item.warning;
                                    // Because && binds tighter than ||, a value is rejected when
                                    // it is negative, or positive but below WarningTemperature, or
                                    // above WarningTemperatureMax. A value of 0 passes and later
                                    // selects "Disable".
                                    if (thcfg < 0 || (thcfg > 0 && thcfg < IPMIPage.ipmipage.WarningTemperature || thcfg > IPMIPage.ipmipage.WarningTemperatureMax))
                                        item.warning = (int)item.highlimit;
                                } catch { }
                            }
                            else
                            {
                                try {
                                    // The "-1" default means a missing key is treated as invalid
                                    // and replaced by highlimit. Parse or read errors are
                                    // swallowed and leave item.warning unchanged.
                                    int thcfg = INIFile.ReadIntWithDefault("Config", IPMIPage.ipmipage.TemperatureLabel[j].Text, IPMIPage.ipmipage.cfgini, "-1");
                                    if (thcfg < 0 || (thcfg > 0 && thcfg < IPMIPage.ipmipage.WarningTemperature || thcfg > IPMIPage.ipmipage.WarningTemperatureMax))
                                        item.warning = (int)item.highlimit;
                                    else
                                        item.warning = thcfg;
                                } catch { }
                            }
                            // Maps the threshold to the combo entry for that degree. For example,
                            // with WarningTemperature 50 a warning of 85 gives 85 − 50 + 1 = 36,
                            // the entry "85". A warning of 0 or −1 selects "Disable".
                            if (item.warning == 0 || item.warning == -1)
                                IPMIPage.ipmipage.TemperatureBox[j].SelectedIndex = 0;
                            else
                                IPMIPage.ipmipage.TemperatureBox[j].SelectedIndex = (int)item.warning - IPMIPage.ipmipage.WarningTemperature + 1;
                            if (IPMIPage.ipmipage.TemperatureBox[j] != null)
                                IPMIPage.ipmipage.TemperatureBox[j].SaveIndex();
                            ischanged = true;
                            // The text binding formats the live reading. The foreground binding
                            // colours it against the threshold.
                            System.Windows.Data.Binding temp1 = new System.Windows.Data.Binding();
                            temp1.Source = sensor;
                            temp1.Converter = MainWindow.MainWin.ipmiconverter;
                            temp1.Path = new PropertyPath(binding_source);
                            IPMIPage.ipmipage.TemperatureStr[j].SetBinding(TextBlock.TextProperty, temp1);
                            System.Windows.Data.Binding temp2 = new System.Windows.Data.Binding();
                            temp2.Source = sensor;
                            temp2.Converter = ColorHiCritConverter;
                            // The threshold is passed as a fixed converter parameter taken now. A
                            // later change in the combo does not affect the colour until IPMIApply
                            // rebinds with the new selection.
                            temp2.ConverterParameter = IPMIPage.ipmipage.TemperatureBox[j].SelectedItem;
                            temp2.Path = new PropertyPath(binding_source);
                            IPMIPage.ipmipage.TemperatureStr[j].SetBinding(TextBlock.ForegroundProperty, temp2);
                        }
                        j++;
                    }
                }
                i++;
            }

            // Fan rows start at x 325 with gaps 85 and 165. locY is reset to 33 so fan slot 0
            // aligns with temperature slot 0.
            locX = 325; locY = 33; forecolor = Colors.White;
            i = 0; j = 0;
            Canvas.SetLeft(IPMIPage.ipmipage.LoCriticalTag, 500);
            foreach (Features.SDRIDtype2 item in Features.SDRIDstrings2) {
                if (item == null)
                    break;
                binding_source = string.Format("Sensors[{0}]", i);
                if (item.sensortype == Features.SDRSensorType.Fan) {
                    if (IPMIPage.ipmipage.FanLabel[j] != null) {
                        isAdded = IPMIPage.ipmipage.IPMICanvas.Children.Contains(IPMIPage.ipmipage.FanLabel[j]);
                        AddIPMIFanToIPMICanvas(isAdded, j, 85, 165);
                        if (!isAdded) {
                            IPMIPage.ipmipage.IPMICFGExist = IPMIPage.ipmipage.ReadIPMICFG2();
                            if (IPMIPage.ipmipage.IPMICFGExist) {
                                try {
                                    // On the config path, out-of-range values become WarningRPM.
                                    // Valid ones are rounded down to a multiple of 100 to match
                                    // combo entries, so 1250 becomes 1200.
                                    int rpmcfg = (int)item.warning;
                                    if (rpmcfg < 0 || (rpmcfg > 0 && rpmcfg < IPMIPage.ipmipage.WarningRPM || rpmcfg > IPMIPage.ipmipage.WarningRPMMax))
                                        item.warning = IPMIPage.ipmipage.WarningRPM;
                                    else
                                        item.warning = (rpmcfg / 100) * 100;
                                } catch { }
                            } else {
                                try {
                                    int rpmcfg = INIFile.ReadIntWithDefault("Config", item.id, IPMIPage.ipmipage.cfgini, "-1");
                                    // The INI path checks against WarningRPMMin rather than
                                    // WarningRPM and falls back to the sensor's lowlimit. A
                                    // missing key reads as −1 and takes that fallback.
                                    if (rpmcfg < 0 || (rpmcfg > 0 && rpmcfg < IPMIPage.ipmipage.WarningRPMMin || rpmcfg > IPMIPage.ipmipage.WarningRPMMax))
                                        item.warning = (int)item.lowlimit;
                                    else
                                        item.warning = rpmcfg;
                                }
                                catch { }
                            }
                            if ((int)item.warning <= 0)
                                IPMIPage.ipmipage.FanBox[j].SelectedIndex = 0;
                            else {
                                // Values below the list start are raised to WarningRPMMin, then
                                // mapped in 100-RPM steps. For example, with WarningRPMMin 300 a
                                // warning of 1250 gives (950 / 100) + 1 = 10, the entry "1200".
                                if ((int)item.warning < IPMIPage.ipmipage.WarningRPMMin)
                                    item.warning = IPMIPage.ipmipage.WarningRPMMin;
                                IPMIPage.ipmipage.FanBox[j].SelectedIndex = (((int)item.warning - IPMIPage.ipmipage.WarningRPMMin) / 100) + 1;
                            }
                            if (IPMIPage.ipmipage.FanBox[j] != null)
                                IPMIPage.ipmipage.FanBox[j].SaveIndex();
                            ischanged = true;
                            System.Windows.Data.Binding fan1 = new System.Windows.Data.Binding();
                            fan1.Source = sensor;
                            fan1.Converter = RPMConverter;
                            fan1.Path = new PropertyPath(binding_source);
                            IPMIPage.ipmipage.FanStr[j].SetBinding(TextBlock.TextProperty, fan1);
                            System.Windows.Data.Binding fan2 = new System.Windows.Data.Binding();
                            fan2.Source = sensor;
                            fan2.Converter = ColorLoCritConverter;
                            fan2.ConverterParameter = IPMIPage.ipmipage.FanBox[j].SelectedItem;
                            fan2.Path = new PropertyPath(binding_source);
                            IPMIPage.ipmipage.FanStr[j].SetBinding(TextBlock.ForegroundProperty, fan2);
                        }
                        j++;
                    }
                }
                i++;
            }
            // UpdateLayout runs only when at least one row was newly added.
            if (ischanged)
                IPMIPage.ipmipage.IPMICanvas.UpdateLayout();
        }

        /// <summary>
        /// Refreshes SMART data and scans the disk pool until the first entry with PhysicalDriveId
        /// −1, checking at most 56 entries. Disks that have a serial number and sit at one of the
        /// three M.2 locations have their temperature copied into the matching sensor field. Other
        /// disks are skipped.
        /// </summary>
        internal override void RefreshDiskSmartInfo() {
            MainWindow.MainWin.diskinfo.RefreshSmartInfo();
            for (int i = 0; i < 56; i++) {
                if (MainWindow.MainWin.diskinfo.diskinfopool[i].PhysicalDriveId == -1)
                    break;
                if (!string.IsNullOrEmpty(MainWindow.MainWin.diskinfo.diskinfopool[i].SerialNumber))
                    switch (MainWindow.MainWin.diskinfo.diskinfopool[i].BusDevFun) {
                        case M2_SSD2_Location: sensor.M2_SSD2Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature; break;
                        case M2_SSD3_Location: sensor.M2_SSD3Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature; break;
                        case M2_SSD1_Location: sensor.M2_SSD1Temp = (uint)MainWindow.MainWin.diskinfo.diskinfopool[i].Temperature; break;
                        default: continue;
                    }
            }
        }

        /// <summary>
        /// Resets every threshold combo to the sensor's own limit. Temperature boxes take
        /// highlimit, or "Disable" when status is 0. Fan boxes take lowlimit, raised to WarningRPM,
        /// or "Disable" when it is negative. An exception on any row selects "Disable" for that
        /// row.
        /// </summary>
        internal override void ThermalDefaultSetting() {
            int i = 0, j = 0;
            foreach (Features.SDRIDtype2 item in Features.SDRIDstrings2) {
                if (item == null)
                    break;
                if (item.sensortype == Features.SDRSensorType.Temperature) {
                    if (IPMIPage.ipmipage.TemperatureLabel[i] != null) {
                        try {
                            // The index formula mirrors LoadIPMIPage: highlimit 85 with
                            // WarningTemperature 50 gives entry 36.
                            if (item.status == 0)
                                IPMIPage.ipmipage.TemperatureBox[i].SelectedIndex = 0;
                            else
                                IPMIPage.ipmipage.TemperatureBox[i].SelectedIndex = (int)item.highlimit - IPMIPage.ipmipage.WarningTemperature + 1;
                        }
                        catch {
                            IPMIPage.ipmipage.TemperatureBox[i].SelectedIndex = 0;
                        }
                        i++;
                    }
                }
                else if (item.sensortype == Features.SDRSensorType.Fan) {
                    if (IPMIPage.ipmipage.FanLabel[j] != null) {
                        try {
                            if ((int)item.lowlimit < 0)
                                IPMIPage.ipmipage.FanBox[j].SelectedIndex = 0;
                            else {
                                // This raise also writes the new value back into item.lowlimit.
                                if ((int)item.lowlimit < IPMIPage.ipmipage.WarningRPM)
                                    item.lowlimit = IPMIPage.ipmipage.WarningRPM;
                                // The formula treats the first numeric entry as 500 in steps of
                                // 100. A lowlimit of 1200 gives 12 − 5 + 1 = 8, and entry 8 of a
                                // list starting at 500 is 1200.
                                IPMIPage.ipmipage.FanBox[j].SelectedIndex = (int)item.lowlimit / 100 - 5 + 1;
                            }
                        }
                        catch {
                            IPMIPage.ipmipage.FanBox[j].SelectedIndex = 0;
                        }
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// index is an SDR position, translated through voltageitemmapping to the voltage row. If
        /// that row has no text binding, GetBindingExpression returns null and the call throws.
        /// </summary>
        internal override void IPMIUpdateVoltageItem(int index) {
            System.Windows.Data.BindingOperations.GetBindingExpression(IPMIPage.ipmipage.VoltageStr[voltageitemmapping[index]], TextBlock.TextProperty).UpdateSource();
        }

        /// <summary>
        /// Binds the readout text and its colour to Sensors[i] through MainWindow's voltage
        /// converters. i is the SDR index and index is the voltage row.
        /// </summary>
        private void VoltageSetBinding(int i, int index) {
            string binding_source = string.Format("Sensors[{0}]", i);
            System.Windows.Data.Binding voltage = new System.Windows.Data.Binding();
            voltage.Source = sensor;
            voltage.Converter = MainWindow.MainWin.voltageconverter;
            voltage.Path = new PropertyPath(binding_source);
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.TextProperty, voltage);
            System.Windows.Data.Binding voltage2 = new System.Windows.Data.Binding();
            voltage2.Source = sensor;
            voltage2.Converter = MainWindow.MainWin.voltagecolorconverter;
            voltage2.Path = new PropertyPath(binding_source);
            IPMIPage.ipmipage.VoltageStr[index].SetBinding(TextBlock.ForegroundProperty, voltage2);
        }

        /// <summary>
        /// Builds voltage row index from SDR entry i only if the row has no label yet, so
        /// rebuilding needs the arrays cleared. With the MPS flag it also creates a combo that is
        /// enabled only for recognised rail names. It fills the combo and places label, readout and
        /// combo on the voltage canvas.
        /// </summary>
        private void AddTextBlockToVoltageCanvas(int i, int index, string str, int x1, int x2, int x3, int x4) {
            
            int select = -1;
            if (IPMIPage.ipmipage.VoltageLabel[index] == null) {
                TextBlock teb1 = new TextBlock();
                teb1.FontStyle = FontStyles.Normal;
                teb1.FontSize = 15;
                teb1.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                teb1.Text = Features.SDRIDstrings2[i].id;
                teb1.TextAlignment = TextAlignment.Left;
                teb1.HorizontalAlignment = HorizontalAlignment.Left;
                teb1.Foreground = new SolidColorBrush(Colors.White);
                teb1.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageLabel[index] = teb1;
                TextBlock teb2 = new TextBlock();
                teb2.FontStyle = FontStyles.Normal;
                teb2.FontSize = 15;
                teb2.Width = 100;
                teb2.FontFamily = new System.Windows.Media.FontFamily("Consolas");
                teb2.Text = str;
                teb2.TextAlignment = TextAlignment.Right;
                teb2.HorizontalAlignment = HorizontalAlignment.Left;
                teb2.Foreground = new SolidColorBrush(Color.FromRgb(0x7a, 0xc6, 0xdf));
                teb2.Background = new SolidColorBrush(Colors.Transparent);
                IPMIPage.ipmipage.VoltageStr[index] = teb2;
                VoltageSetBinding(i, index);
                // The combo starts disabled. Only a name matched by one of the two switches below
                // enables it and gives it entries.
                if ((AdjustableVoltage & AdjustableVoltageType.MPS) == AdjustableVoltageType.MPS) {
                    MyComboBox mcb = new MyComboBox();
                    mcb.IsEnabled = false;
                    mcb.FontStyle = FontStyles.Normal;
                    mcb.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                    mcb.FontSize = 13;
                    mcb.Foreground = new SolidColorBrush(forecolor);
                    mcb.Background = new SolidColorBrush(Colors.Black);
                    mcb.Width = 70;
                    mcb.Height = 20;
                    mcb.MaxDropDownHeight = 114;
                    mcb.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));
                    mcb.SelectionChanged += new SelectionChangedEventHandler(Voltage_SelectionChanged);
                    IPMIPage.ipmipage.VoltageBox[index] = mcb;
                    int sta = 0, end = 0, selected = 0;
                    // select is the fixed row in the left column for known rails: 0 VCCIN, 1
                    // VCCD_HV, 2 VCCINFAON, 3 VCCFA_EHV, 4 FIVRA, then 5 to 9 for the NCT rails.
                    // An unmatched name leaves −1, and the row goes to the right-hand column.
                    switch (teb1.Text) {
                        case "VCCINFAON":
                        case "CPU_VCCON":
                            select = 2;
                            mcb.IsEnabled = true;
                            // The range is in hundredths of a volt: 100..135 gives 36 entries,
                            // 1.00 to 1.35, and the preset index comes from GetVRMSelectedIndex.
                            sta = 100; end = 135;
                            selected = (int)MPSSelectedIndex[(int)MPSname.VCCINFAON];
                            break;
                        case "VCCD_HV":
                        case "CPU_VCCHV":
                            select = 1;
                            mcb.IsEnabled = true;
                            sta = 110; end = 150;
                            selected = (int)MPSSelectedIndex[(int)MPSname.VCCD_HV];
                            break;
                        case "VCCIN":
                        case "CPU_VCCIN":
                            select = 0;
                            mcb.IsEnabled = true;
                            sta = 180; end = 200;
                            selected = (int)MPSSelectedIndex[(int)MPSname.VCCIN];
                            break;
                        case "VCCFA_EHV":
                        case "CPU_VCCEHV":
                            select = 3;
                            mcb.IsEnabled = true;
                            sta = 180; end = 200;
                            selected = (int)MPSSelectedIndex[(int)MPSname.VCCFA_EHV];
                            break;
                        case "VCCFA_EHV_FIVRA":
                        case "VCCFAFIVRA":
                        case "CPU_VCCFIV":
                            select = 4;
                            mcb.IsEnabled = true;
                            sta = 180; end = 200;
                            selected = (int)MPSSelectedIndex[(int)MPSname.VCCFAFIVRA];
                            break;
                    }
                    // One entry per 0.01 V. For example, 180..200 gives 21 entries, 1.80 to 2.00.
                    // SaveIndex marks the preset as the applied state.
                    if (mcb.IsEnabled) {
                        for (int vv = sta; vv <= end; vv ++) {
                            mcb.Items.Add(string.Format("{0:0.00}", vv / 100.0));
                        }
                        mcb.SelectedIndex = selected;
                        mcb.SaveIndex();
                    }
                    // NCT rails use millivolt ranges stepped by NCTUIsteps. VNN_MAIN with step 20
                    // lists 1000..1320, 17 entries, and WarningPoint makes
                    // Voltage_SelectionChanged ask before values of 1.2 V and above.
                    switch (teb1.Text) {
                        case "VNN_MAIN":
                        case "CPU_VNN":
                            select = 5;
                            mcb.IsEnabled = true;
                            mcb.WarningPoint = 1.2;
                            for (int vv = 1000; vv <= 1330; vv += NCTUIsteps[(int)NCTname.VNN_MAIN])
                                mcb.Items.Add(string.Format("{0:0.00}", vv / 1000.0));
                            mcb.SelectedIndex = (int)NCTSelectedIndex[(int)NCTname.VNN_MAIN];
                            mcb.SaveIndex();
                            break;
                        case "1.8V PCH":
                        case "PCH 1.8V":
                            select = 6;
                            mcb.IsEnabled = true;
                            for (int vv = 1800; vv <= 2042; vv += NCTUIsteps[(int)NCTname.V1P8V])
                                mcb.Items.Add(string.Format("{0:0.00}", vv / 1000.0));
                            mcb.SelectedIndex = (int)NCTSelectedIndex[(int)NCTname.V1P8V];
                            mcb.SaveIndex();
                            break;
                        case "0.82V PCH":
                        case "PCH 0.82V":
                            select = 7;
                            mcb.IsEnabled = true;
                            mcb.WarningPoint = 1;
                            for (int vv = 820; vv <= 1140; vv += NCTUIsteps[(int)NCTname.V0P82])
                                mcb.Items.Add(string.Format("{0:0.00}", vv / 1000.0));
                            mcb.SelectedIndex = (int)NCTSelectedIndex[(int)NCTname.V0P82];
                            mcb.SaveIndex();
                            break;
                        case "1.05V PCH":
                        case "PCH 1.05V":
                            select = 8;
                            mcb.IsEnabled = true;
                            mcb.WarningPoint = 1.2;
                            for (int vv = 1050; vv <= 1320; vv += NCTUIsteps[(int)NCTname.V1P05])
                                mcb.Items.Add(string.Format("{0:0.00}", vv / 1000.0));
                            mcb.SelectedIndex = (int)NCTSelectedIndex[(int)NCTname.V1P05];
                            mcb.SaveIndex();
                            break;
                        case "3.3V AUX":
                        case "MB 3.3VSB":
                            select = 9;
                            mcb.IsEnabled = true;
                            for (int vv = 3330; vv <= 3530; vv += NCTUIsteps[(int)NCTname.V3P3AUX])
                                mcb.Items.Add(string.Format("{0:0.00}", vv / 1000.0));
                            mcb.SelectedIndex = (int)NCTSelectedIndex[(int)NCTname.V3P3AUX];
                            mcb.SaveIndex();
                            break;
                        default:
                            break;
                    }
                }
                // Voltage rows are laid out from top 20, unlike the IPMI rows.
                locY = 20;
                // This branch runs only for AdjustableVoltage No. It splits the rows into two
                // halves: with VoltCount 9 the split is 5, so row 6 goes to the right column as
                // its row 1.
                if ((int)AdjustableVoltage == 0) {
                    int col10 = (IPMI.IPMI.VoltCount + 1) / 2;
                    if (index >= col10) {
                        x1 = x3;
                        x2 = x4;
                        col10 = index - col10;
                    }
                    else
                        col10 = index;
                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[index], x1);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[index], locY + col10 * dY);
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[index]);
                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[index], x2);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[index], locY + col10 * dY);
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[index]);
                }
                else {
                    int locx1, locx2, locy;
                    // Known rails keep their fixed row in the left column. Their combos are hidden
                    // when OC is unsupported, but they are still added to the canvas.
                    if (select >= 0) {
                        locx1 = x1;
                        locx2 = x2;
                        locy = select; //which row
                        if (!Features.OCSupport)
                            if (IPMIPage.ipmipage.VoltageBox[index] != null)
                                IPMIPage.ipmipage.VoltageBox[index].Visibility = Visibility.Hidden;
                    }
                    else { //Uncores
                        // Other rails stack in the right column in arrival order. When OC rows are
                        // shown there, as in LoadVoltagePage, the stack starts eight rows lower to
                        // leave room for them. A disabled (empty) combo is hidden.
                        locx1 = x3;
                        locx2 = x4;
                        if (!Features.OCSupport || CPUPage.cpupage.OC_LOCK || MainWindow.MainWin.iProtocol.BMCI2CBlocked)
                            locy = IPMIsideIndex;
                        else
                            locy = IPMIsideIndex + 8;
                        IPMIsideIndex++;
                        if (IPMIPage.ipmipage.VoltageBox[index] != null)
                            if (!IPMIPage.ipmipage.VoltageBox[index].IsEnabled)
                                IPMIPage.ipmipage.VoltageBox[index].Visibility = Visibility.Hidden;
                    }
                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageLabel[index], locx1);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageLabel[index], locY + locy * dY);
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageLabel[index]);
                    Canvas.SetLeft(IPMIPage.ipmipage.VoltageStr[index], locx2);
                    Canvas.SetTop(IPMIPage.ipmipage.VoltageStr[index], locY + locy * dY);
                    VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageStr[index]);
                    // Combos are placed 110 units right of the readout and 2 units higher so they
                    // line up with the text. They are omitted altogether while BMC I2C access is
                    // blocked.
                    if (IPMIPage.ipmipage.VoltageBox[index] != null)
                        if (!MainWindow.MainWin.iProtocol.BMCI2CBlocked) {
                            Canvas.SetLeft(IPMIPage.ipmipage.VoltageBox[index], locx2 + 110);
                            Canvas.SetTop(IPMIPage.ipmipage.VoltageBox[index], locY + locy * dY - 2);
                            VoltagePage.voltagepage.VoltageCanvas.Children.Add(IPMIPage.ipmipage.VoltageBox[index]);
                        }
                }
            }
        }
        /// <summary>
        /// Places OC voltage row i in the right column at top 20 + i * 25, combo at x4 + 110, and
        /// only if its label is not on the canvas yet. The combo is hidden without OC support, and
        /// all three controls are hidden when the CPU page is OC-locked.
        /// </summary>
        private void AddTextBlockToVoltageCanvasForOC(int i, int x1, int x2, int x3, int x4) {
            if (!VoltagePage.voltagepage.VoltageCanvas.Children.Contains(VoltagePage.voltagepage.OCVoltageLabel[i])) {
                locY = 20;
                Canvas.SetLeft(VoltagePage.voltagepage.OCVoltageLabel[i], x3);
                Canvas.SetTop(VoltagePage.voltagepage.OCVoltageLabel[i], locY + i * dY);
                VoltagePage.voltagepage.VoltageCanvas.Children.Add(VoltagePage.voltagepage.OCVoltageLabel[i]);
                Canvas.SetLeft(VoltagePage.voltagepage.OCVoltageStr[i], x4);
                Canvas.SetTop(VoltagePage.voltagepage.OCVoltageStr[i], locY + i * dY);
                VoltagePage.voltagepage.VoltageCanvas.Children.Add(VoltagePage.voltagepage.OCVoltageStr[i]);
                Canvas.SetLeft(VoltagePage.voltagepage.OCVoltageBox[i], x4 + 110);
                Canvas.SetTop(VoltagePage.voltagepage.OCVoltageBox[i], locY + i * dY - 2);
                VoltagePage.voltagepage.VoltageCanvas.Children.Add(VoltagePage.voltagepage.OCVoltageBox[i]);
                if (!Features.OCSupport)
                    VoltagePage.voltagepage.OCVoltageBox[i].Visibility = Visibility.Hidden;
                if (CPUPage.cpupage.OC_LOCK) {
                    TextBlock tbl = VoltagePage.voltagepage.OCVoltageLabel[i];
                    TextBlock tbs = VoltagePage.voltagepage.OCVoltageStr[i];
                    MyComboBox mo = VoltagePage.voltagepage.OCVoltageBox[i];
                    mo.Visibility = tbl.Visibility = tbs.Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Selects page on the device at smb via register 0x00 and reads it back to confirm. It
        /// then reads the 16-bit value at register 0x21. A failed call or a page read-back mismatch
        /// returns false.
        /// </summary>
        private bool MPSGetting(byte smb, byte page, out uint val) {
            byte vv = 255;
            val = 0xffff;
            if (!MainWindow.MainWin.iProtocol.MasterRWSetByte(smb, 0x00, page))
                return false;
            if (!MainWindow.MainWin.iProtocol.MasterRWGetByte(smb, 0x00, out vv))
                return false;
            if (vv != page)
                return false;
            return MainWindow.MainWin.iProtocol.MasterRWGetWord(smb, 0x21, out val);
        }
        /// <summary>
        /// Writes a rail setting in stages, each verified by reading it back. First page 2 is
        /// selected and the top three bits of register 0x03 (page 0) or 0x13 (page 1) are forced to
        /// 101. Then the target page is selected, register 0x24 is set to voutmax if it differs,
        /// and setting is written to register 0x21. Any failed step returns false and leaves the
        /// earlier stages written; callers retry the whole sequence.
        /// </summary>
        private bool MPSSetting(byte smb, byte page, uint setting, uint voutmax) {
            byte vv = 255;
            uint vuu = 0xffff;
            byte offsetreg = 0x03;
            if (!MainWindow.MainWin.iProtocol.MasterRWSetByte(smb, 0x00, 0x02))
                return false;
            if (!MainWindow.MainWin.iProtocol.MasterRWGetByte(smb, 0x00, out vv))
                return false;
            if (vv != 0x02)
                return false;

            if (page == 1)
                offsetreg = 0x13;
            if (!MainWindow.MainWin.iProtocol.MasterRWGetWord(smb, offsetreg, out vuu))
                return false;
            // Only bits 13..15 are changed, to 0xA000, and the rest are kept: 0x4123 becomes
            // 0xA123. The write is skipped when they already match.
            if ((vuu & 0xE000) != 0xA000) {
                vuu = (vuu & ~0xE000u) | 0xA000;
                if (!MainWindow.MainWin.iProtocol.MasterRWSetWord(smb, offsetreg, vuu))
                    return false;
                if (!MainWindow.MainWin.iProtocol.MasterRWGetWord(smb, offsetreg, out vuu))
                    return false;
                if ((vuu & 0xE000) != 0xA000)
                    return false;
            }
            // The page is switched only after the page-2 step, because register 0x24 and 0x21 are
            // accessed on whichever page is selected last.
            if (!MainWindow.MainWin.iProtocol.MasterRWSetByte(smb, 0x00, page))
                return false;
            if (!MainWindow.MainWin.iProtocol.MasterRWGetByte(smb, 0x00, out vv))
                return false;
            if (vv != page)
                return false;
            if (!MainWindow.MainWin.iProtocol.MasterRWGetWord(smb, 0x24, out vuu))
                return false;
            if (vuu != voutmax) {
                if (!MainWindow.MainWin.iProtocol.MasterRWSetWord(smb, 0x24, voutmax))
                    return false;
                if (!MainWindow.MainWin.iProtocol.MasterRWGetWord(smb, 0x24, out vuu))
                    return false;
                if (vuu != voutmax)
                    return false;
            }
            if (!MainWindow.MainWin.iProtocol.MasterRWSetWord(smb, 0x21, setting))
                return false;
            if (!MainWindow.MainWin.iProtocol.MasterRWGetWord(smb, 0x21, out vuu))
                return false;
            if (vuu != setting)
                return false;
            return true;
        }
        /// <summary>
        /// Combo entries run 1.00..1.35 V in 0.01 steps, and each step is two codes: index 0 writes
        /// 0x97 (151, VID_1000) and index 35 writes 151 + 70 = 221 (VID_1350), the cap also passed
        /// as voutmax. Up to five attempts are made, and SaveIndex runs only after one succeeds.
        /// </summary>
        private void VCCINFAON_Changed(MyComboBox box) {
            if (box.Items.Count == 0)
                return;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            for (int j = 0; j < 5; j++)
                if (MPSSetting(0x80, 0, (uint)(0x0097u + box.SelectedIndex * 2), VID_1350)) {
                    box.SaveIndex();
                    break;
                }
        }
        /// <summary>
        /// Entries run 1.10..1.50 V: index 0 writes 0xAB (171, VID_1100) and index 40 writes 251
        /// (VID_1500), two codes per 0.01 V, with up to five attempts.
        /// </summary>
        private void VCCD_HV_Changed(MyComboBox box) {
            if (box.Items.Count == 0)
                return;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            for (int j = 0; j < 5; j++)
                if (MPSSetting(0xC8, 0, (uint)(0x00AB + box.SelectedIndex * 2), VID_1500)) {
                    box.SaveIndex();
                    break;
                }
        }
        /// <summary>
        /// Entries run 1.80..2.00 V at one code per 0.01 V: index 0 writes 0x83 (131, VID_1800) and
        /// index 20 writes 151, with voutmax VID_2150. The device and page match the VCCFA_EHV row
        /// of MPScfg.
        /// </summary>
        private void VCCFA_EHV_Changed(MyComboBox box) {
            if (box.Items.Count == 0)
                return;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            for (int j = 0; j < 5; j++)
                if (MPSSetting(0x80, 1, (uint)(0x83u + box.SelectedIndex), VID_2150)) {
                    box.SaveIndex();
                    break;
                }
        }
        /// <summary>
        /// Same code scale as VCCFA_EHV_Changed, sent to the device and page of the VCCIN row of
        /// MPScfg.
        /// </summary>
        private void VCCIN_Changed(MyComboBox box) {
            if (box.Items.Count == 0)
                return;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            for (int j = 0; j < 5; j++)
                if (MPSSetting(0x60, 0, (uint)(0x83u + box.SelectedIndex), VID_2150)) {
                    box.SaveIndex();
                    break;
                }
        }
        /// <summary>
        /// Same code scale as VCCFA_EHV_Changed, sent to the device and page of the VCCFAFIVRA row
        /// of MPScfg.
        /// </summary>
        private void VCCFA_EHV_FIVRA_Changed(MyComboBox box) {
            if (box.Items.Count == 0)
                return;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            for (int j = 0; j < 5; j++)
                if (MPSSetting(0x60, 1, (uint)(0x83u + box.SelectedIndex), VID_2150)) {
                    box.SaveIndex();
                    break;
                }
        }

        /// <summary>
        /// Reads the rail's raw byte. GetVRMSelectedIndex divides it by the rail's NCTProgramsteps
        /// entry to get the combo index.
        /// </summary>
        private bool NCTGetting(byte smb, byte rail, out byte val) {
            return MainWindow.MainWin.iProtocol.MasterRWGetByte(smb, rail, out val);
        }
        /// <summary>
        /// Writes the byte and treats it as applied only if the same value reads back.
        /// </summary>
        private bool NCTSetting(byte smb, byte rail, byte setting) {
            byte vv;
            if (!MainWindow.MainWin.iProtocol.MasterRWSetByte(smb, rail, setting))
                return false;
            if (!MainWindow.MainWin.iProtocol.MasterRWGetByte(smb, rail, out vv))
                return false;
            if (vv != setting)
                return false;
            return true;
        }
        /// <summary>
        /// Moves the rail one combo index at a time from ActiveSelectedIndex to the new selection
        /// rather than jumping. Each step writes index × NCTProgramsteps and gets up to five
        /// attempts. For example, VNN_MAIN from 2 to 5 writes 6, 8, 10, and from 5 to 2 writes 8,
        /// 6, 4.
        /// </summary>
        private void NCT3933_Changed(MyComboBox box, NCTname nct) {
            if (box.Items.Count == 0)
                return;
            if (box.SelectedIndex < 0 || box.SelectedIndex > box.Items.Count)
                return;
            byte smbaddr = NCTcfg[(int)nct, 0], rail = NCTcfg[(int)nct, 1];
            if (box.ActiveSelectedIndex < box.SelectedIndex) {
                for(int i = box.ActiveSelectedIndex + 1; i <= box.SelectedIndex; i ++)
                    for (int j = 0; j < 5; j++)
                        if (NCTSetting(smbaddr, rail, (byte)(i * NCTProgramsteps[(int)nct]))) {
                            // Upward steps pause 50 ms after each confirmed write. Downward steps
                            // do not.
                            Thread.Sleep(50);
                            box.SaveIndex();
                            break;
                        }
            }
            else
                for (int i = box.ActiveSelectedIndex - 1; i >= box.SelectedIndex; i--)
                    for (int j = 0; j < 5; j++)
                        if (NCTSetting(smbaddr, rail, (byte)(i * NCTProgramsteps[(int)nct]))) {
                            box.SaveIndex();
                            break;
                        }
        }
        /// <summary>
        /// The first loop finds whether any changed combo belongs to a known rail and, if so, turns
        /// BMC polling off once. If that fails, nothing is written, not even OC voltages. The
        /// second loop applies each changed rail. Polling is then turned back on with one retry.
        /// Finally each changed OC combo is sent through OCVoltage_SelectionChanged.
        /// </summary>
        internal override void VoltageApply() {
            bool doit = false;
            int index = 0;
            // index walks VoltageBox and VoltageLabel in parallel, so the two arrays must hold the
            // same rows at the same positions.
            foreach (MyComboBox box in IPMIPage.ipmipage.VoltageBox) {
                if ((box != null) && box.IsChanged) {
                    string item = IPMIPage.ipmipage.VoltageLabel[index].Text;
                    switch (item) {
                        case "VCCINFAON":
                        case "CPU_VCCON":
                        case "VCCD_HV":
                        case "CPU_VCCHV":
                        case "VCCFA_EHV":
                        case "CPU_VCCEHV":
                        case "VCCIN":
                        case "CPU_VCCIN":
                        case "VCCFA_EHV_FIVRA":
                        case "VCCFAFIVRA":
                        case "CPU_VCCFIV":
                        case "VNN_MAIN":
                        case "CPU_VNN":
                        case "1.8V PCH":
                        case "PCH 1.8V":
                        case "0.82V PCH":
                        case "PCH 0.82V":
                        case "3.3V AUX":
                        case "MB 3.3VSB":
                        case "1.05V PCH":
                        case "PCH 1.05V":
                            doit = true;
                            if (!MainWindow.MainWin.iProtocol.BMCSetPollingOFF())
                                return;
                            break;
                    }
                    if (doit)
                        break;
                }
                index++;
            }
            index = 0;
            foreach (MyComboBox box in IPMIPage.ipmipage.VoltageBox) {
                if ((box != null) && box.IsChanged) {
                    string item = IPMIPage.ipmipage.VoltageLabel[index].Text;
                    // The label is queued once in ForceUpdateId, locking the list itself, before
                    // the rail write is attempted, whether or not that write succeeds.
                    lock (MainWindow.MainWin.iProtocol.ForceUpdateId) {
                        if (!MainWindow.MainWin.iProtocol.ForceUpdateId.Contains(item))
                            MainWindow.MainWin.iProtocol.ForceUpdateId.Add(item);
                    }
                    switch (item) {
                        case "VCCINFAON":
                        case "CPU_VCCON":
                            VCCINFAON_Changed(box);
                            break;
                        case "VCCD_HV":
                        case "CPU_VCCHV":
                            VCCD_HV_Changed(box);
                            break;
                        case "VCCFA_EHV":
                        case "CPU_VCCEHV":
                            VCCFA_EHV_Changed(box);
                            break;
                        case "VCCIN":
                        case "CPU_VCCIN":
                            VCCIN_Changed(box);
                            break;
                        case "VCCFA_EHV_FIVRA":
                        case "VCCFAFIVRA":
                        case "CPU_VCCFIV":
                            VCCFA_EHV_FIVRA_Changed(box);
                            break;
                        case "VNN_MAIN":
                        case "CPU_VNN":
                            NCT3933_Changed(box, NCTname.VNN_MAIN);
                            break;
                        case "1.8V PCH":
                        case "PCH 1.8V":
                            NCT3933_Changed(box, NCTname.V1P8V);
                            break;
                        case "0.82V PCH":
                        case "PCH 0.82V":
                            NCT3933_Changed(box, NCTname.V0P82);
                            break;
                        case "3.3V AUX":
                        case "MB 3.3VSB":
                            NCT3933_Changed(box, NCTname.V3P3AUX);
                            break;
                        case "1.05V PCH":
                        case "PCH 1.05V":
                            NCT3933_Changed(box, NCTname.V1P05);
                            break;
                        default:
                            break;
                    }
                }
                index++;
            }
            // Polling is restored only if this method turned it off. A failed attempt is retried
            // once after 200 ms.
            if (doit)
                if (!MainWindow.MainWin.iProtocol.BMCSetPollingON()) {
                    Thread.Sleep(200);
                    MainWindow.MainWin.iProtocol.BMCSetPollingON();
                }
            // OC combos are applied after the rail writes, outside the polling-off window.
            foreach (MyComboBox box in VoltagePage.voltagepage.OCVoltageBox) {
                if (box == null)
                    continue;
                if (box.IsChanged) {
                    OCVoltage_SelectionChanged(box, null);
                    box.SaveIndex();
                }
            }
        }

        /// <summary>
        /// Sets the voltage canvas height from the adjustable level: with OC support, up to MPS
        /// gives 320, up to Uncores 395, and Yes gives 320 when OC-locked or 345 otherwise. Without
        /// OC support it is 320. Level No also hides the load, save, apply and default buttons.
        /// </summary>
        internal override void LoadVoltagePageOnce() {
            if (Features.OCSupport) {
                if ((int)AdjustableVoltage <= (int)AdjustableVoltageType.MPS)
                    VoltagePage.voltagepage.VoltageCanvas.Height = 320;
                else if ((int)AdjustableVoltage <= (int)AdjustableVoltageType.Uncores)
                    VoltagePage.voltagepage.VoltageCanvas.Height = 395;
                else
                    if (CPUPage.cpupage.OC_LOCK)
                        VoltagePage.voltagepage.VoltageCanvas.Height = 320;
                    else
                        VoltagePage.voltagepage.VoltageCanvas.Height = 345;
                if ((int)AdjustableVoltage == 0) {
                    VoltagePage.voltagepage.VoltageLoadButton.Visibility =
                        VoltagePage.voltagepage.VoltageSaveButton.Visibility =
                        VoltagePage.voltagepage.VoltageApplyButton.Visibility =
                        VoltagePage.voltagepage.VoltageDefaultButton.Visibility = Visibility.Hidden;
                }
            }
            else
                VoltagePage.voltagepage.VoltageCanvas.Height = 320;
            // Readouts print as width-6 values with two decimals and a V, so 1.2 shows as "
            // 1.20V".
            MainWindow.MainWin.voltageconverter.VoltageFormat = "{0,6:0.00}V";
        }

        /// <summary>
        /// Runs only if BMC polling can be turned off. Reads every MPS and then every NCT rail,
        /// with up to five attempts 200 ms apart, and stores combo indexes.
        /// AddTextBlockToVoltageCanvas reads these when it builds the combos, so this must run
        /// before the voltage rows are built. Polling is then turned back on, with one retry.
        /// </summary>
        internal override void GetVRMSelectedIndex() {
            if (MainWindow.MainWin.iProtocol.BMCSetPollingOFF()) {
                uint val;
                byte smbaddr, rail, railvalue;
                int success = 0;

                // success accumulates across rails, so only a first rail (VCCINFAON) that fails
                // all five reads marks BMC I2C as blocked. Later failures just keep that rail's
                // previous index. Once blocked, the canvas shrinks and the buttons hide, and the
                // remaining MPS and all NCT reads are skipped.
                foreach(MPSname mpsitem in Enum.GetValues(typeof(MPSname))){
                    int itemid = (int)mpsitem;
                    if (MainWindow.MainWin.iProtocol.BMCI2CBlocked)
                        break;
                    smbaddr = MPScfg[itemid, 0]; rail = MPScfg[itemid, 1];
                    for (int j = 0; j < 5; j++) {
                        if (MPSGetting(smbaddr, rail, out val)) {
                            success++;
                            switch ((MPSname)itemid) {
                                case MPSname.VCCINFAON:
                                    // These invert the writers' formulas: VCCINFAON code 171 gives
                                    // (171 − 151) / 2 = 10, entry "1.10". VCCD_HV 211 gives (211 −
                                    // 171) / 2 = 20, entry "1.30". The others use one code per
                                    // entry: 141 − 131 = 10, entry "1.90".
                                    MPSSelectedIndex[itemid] = (val - VID_1000) / 2;
                                    break;
                                case MPSname.VCCD_HV:
                                    MPSSelectedIndex[itemid] = (val - VID_1100) / 2;
                                    break;
                                default:
                                    MPSSelectedIndex[itemid] = val - VID_1800;
                                    break;
                            }
                            break;
                        }
                        Thread.Sleep(200);
                    }
                    if (success == 0) {
                        MainWindow.MainWin.iProtocol.BMCI2CBlocked = true;
                        VoltagePage.voltagepage.VoltageCanvas.Height = 320;
                        VoltagePage.voltagepage.VoltageLoadButton.Visibility =
                            VoltagePage.voltagepage.VoltageSaveButton.Visibility =
                            VoltagePage.voltagepage.VoltageApplyButton.Visibility =
                            VoltagePage.voltagepage.VoltageDefaultButton.Visibility = Visibility.Hidden;
                    }
                }
                foreach (NCTname nctitem in Enum.GetValues(typeof(NCTname))) {
                    int itemid = (int)nctitem;
                    if (MainWindow.MainWin.iProtocol.BMCI2CBlocked)
                        break;
                    smbaddr = NCTcfg[itemid, 0]; rail = NCTcfg[itemid, 1];
                    for (int j = 0; j < 5; j++) {
                        if (NCTGetting(smbaddr, rail, out railvalue)) {
                            // Integer division by the program step: VNN_MAIN raw value 7 gives
                            // index 3, entry 1000 + 3 × 20 = 1060, "1.06".
                            NCTSelectedIndex[itemid] = (uint)(railvalue / NCTProgramsteps[itemid]);
                            break;
                        }
                        Thread.Sleep(200);
                    }
                }
                if (!MainWindow.MainWin.iProtocol.BMCSetPollingON()) {
                    Thread.Sleep(200);
                    MainWindow.MainWin.iProtocol.BMCSetPollingON();
                }
            }
        }

        /// <summary>
        /// Rebuilds the voltage rows only when IPMI's voltage count differs from the number built
        /// last time. It walks the SDR list to the first null, builds a row for each voltage entry
        /// and records the SDR-to-row mapping. Then, with OC support, I2C access and the Uncores
        /// flag, it adds the OC rows to the right column.
        /// </summary>
        internal override void LoadVoltagePage() {
            int x1 = MainWindow.PageFirstLeft, x2 = 91, x3 = 321, x4 = 380;

            // voltageitemcount and IPMIsideIndex restart at 0 each rebuild. Rows whose label
            // already exists are skipped by AddTextBlockToVoltageCanvas, so they are neither
            // rebuilt nor re-added.
            if (IPMI.IPMI.VoltCount != voltageitemcount) {
                voltageitemcount = 0;
                IPMIsideIndex = 0;
                for (int i = 0; i < Features.MAX_SDR_COUNT; i++) {
                    if (Features.SDRIDstrings2[i] == null)
                        break;
                    if (Features.SDRIDstrings2[i].sensortype == Features.SDRSensorType.Voltage) {
                        AddTextBlockToVoltageCanvas(i, voltageitemcount, @"0.00V", x1, x2, x3, x4);
                        voltageitemmapping[i] = voltageitemcount;
                        voltageitemcount++;
                    }
                }
                if (Features.OCSupport)
                    if (!MainWindow.MainWin.iProtocol.BMCI2CBlocked)
                        if ((AdjustableVoltage & AdjustableVoltageType.Uncores) == AdjustableVoltageType.Uncores) {
                            foreach (CPU.FishHawk.OCVoltage item in Enum.GetValues(typeof(CPU.FishHawk.OCVoltage))) {
                                int itemid = (int)item;
                                AddTextBlockToVoltageCanvasForOC(itemid, x1, x2, x3, x4);
                            }
                        }
            }
        }
        /// <summary>
        /// Codes used by the MPS writers and reader. The spacing follows the two-codes-per-0.01 V
        /// scale: 151 + 2 × 10 = 171 and 171 + 2 × 40 = 251. The 131-based rails use one code per
        /// 0.01 V: 131 + 35 = 166.
        /// </summary>
        private const uint VID_5mv = 2;
        private const uint VID_1000 = 151;
        private const uint VID_1100 = 171;
        private const uint VID_1350 = 221;
        private const uint VID_1500 = 251;
        private const uint VID_1800 = 131;
        private const uint VID_2150 = 166;
        private int locX;
        /// <summary>
        /// Raises the package ratio limit to the highest requested core ratio, then visits each
        /// physical core pinned to its logical processors. For each it sets the mailbox core ratio,
        /// optionally raising the ratio limit per core, and writes the ratio into both byte fields
        /// of MSR 0x774 for every thread of the core. Processor groups of 64 logical CPUs are
        /// walked in turn.
        /// </summary>
        internal override void CoreRatioApply(bool IsCoreRatioDefault) {
            uint maxratio = 0, eax = 0;
            // Only the first cpu.PCores entries of CoreRatioChanged count toward maxratio.
            for (int CoreIndex = 0; CoreIndex < cpu.PCores; CoreIndex++) {
                uint core_ratio = CPUPage.cpupage.CoreRatioChanged[CoreIndex];
                if (core_ratio > maxratio)
                    maxratio = core_ratio;
            }
            bool needtochangerarstatus = false;

            int retry = 0;
            // Up to 10 attempts. When bit 3 of the ratio status is clear, the limit's low byte is
            // raised to maxratio if below it and verified: 0x1F1F1F1C with maxratio 0x24 becomes
            // 0x1F1F1F24. A limit already at or above maxratio is left alone.
            for (; retry < 10; retry++) {
                eax = cpu.GetOCMailbox(OCMailboxAddr.RatioStatus, 0, 0);
                if (cpu.OCMailboxCompletionCode == 0) {
                    if ((eax & 0x08) == 0) {
                        eax = cpu.GetOCMailbox(OCMailboxAddr.RatioLimit, 0, 0);
                        if (cpu.OCMailboxCompletionCode != 0)
                            continue;
                        if ((eax & 0xFF) >= maxratio)
                            break;
                        eax = (eax & 0xFFFFFF00) + maxratio;
                        eax = cpu.SetOCMailbox(OCMailboxAddr.RatioLimit2, 0, 0, eax);
                        if (eax != 0)
                            continue;
                        eax = cpu.GetOCMailbox(OCMailboxAddr.RatioLimit, 0, 0);
                        if ((cpu.OCMailboxCompletionCode != 0) || ((eax & 0xFF) != maxratio))
                            continue;
                        break;
                    }
                    else {
                        // With bit 3 set, the same limit update is repeated inside each core's
                        // affinity in the loop below, instead of once here.
                        needtochangerarstatus = true;
                        break;
                    }
                }
            }

            // hcc is logical CPUs per core. With two threads per core the mask 3 covers both
            // siblings and a group holds 64 / 2 = 32 cores. Without, the mask is 1 and a group
            // holds 64.
            int hcc = 2;
            ulong mask = 3;
            if (cpu.Cores == cpu.Threads) {
                hcc = 1;
                mask = 1;
            }
            ushort tehbu = 0;
            int loop = 1;
            // tehbu is the processor group and loop the 1-based global core number. For example,
            // 56 cores with hcc 2: group 0 handles cores 1–32, then 1 × 32 < 56 continues to group
            // 1 for cores 33–56, and 2 × 32 ≥ 56 ends.
            do { // Support config beyond 64 cores
                ThreadGroupAffinity.Set(tehbu, new int[1]);
                ulong old_af = ThreadAffinity.Set(mask);
                for (int core = 0; core < (64 / hcc); core++) {
                    if (loop > cpu.Cores)
                        break;
                    // Pins to this core's threads: core 5 with hcc 2 gives 3 << 10 = 0xC00,
                    // logical CPUs 10 and 11 in the current group.
                    ThreadAffinity.Set(mask << (core * hcc));
                    if (needtochangerarstatus) {
                        retry = 0;
                        for (; retry < 10; retry++) {
                            eax = cpu.GetOCMailbox(OCMailboxAddr.RatioLimit, 0, 0);
                            if (cpu.OCMailboxCompletionCode == 0) {
                                if ((eax & 0xFF) >= maxratio)
                                    break;
                                eax = (eax & 0xFFFFFF00) + maxratio;
                                eax = cpu.SetOCMailbox(OCMailboxAddr.RatioLimit2, 0, 0, eax);
                                if (eax != 0)
                                    continue;
                                eax = cpu.GetOCMailbox(OCMailboxAddr.RatioLimit, 0, 0);
                                if ((cpu.OCMailboxCompletionCode != 0) || ((eax & 0xFF) != maxratio))
                                    continue;
                                break;
                            }
                        }
                    }

                    // order translates the physical core number to the UI slot via cpu.rtOrder,
                    // and CoreRatioChanged is indexed by it. The default ratio is indexed by loop
                    // − 1 directly.
                    int order = PickupOrder(loop - 1);

                    // Set ratio for every core
                    uint fixedratio = 0;
                    retry = 0;
                    for (; retry < 10; retry++) {
                        eax = cpu.GetOCMailbox(OCMailboxAddr.CoreRatioRead, 0, 0);
                        if ((cpu.OCMailboxCompletionCode == 0) && (eax != 0)) {
                            // Requested ratios only raise the current one: the larger of the
                            // core's present ratio and the UI value is used. The write and
                            // read-back repeat up to 10 times, stopping once the low byte matches.
                            if (IsCoreRatioDefault)
                                fixedratio = cpu.defaultPerCoreRatio[loop - 1];
                            else
                            if ((eax & 0xFF) < CPUPage.cpupage.CoreRatioChanged[order])
                                fixedratio = CPUPage.cpupage.CoreRatioChanged[order];
                            else
                                fixedratio = eax & 0xFF;
                            if ((eax & 0xFF) == fixedratio)
                                break;
                            eax = (eax & 0xFFFFFF00) | fixedratio;
                            if (cpu.SetOCMailbox(OCMailboxAddr.CoreRatioWrite, 0, 0, eax) == 0) {
                                eax = cpu.GetOCMailbox(OCMailboxAddr.CoreRatioRead, 0, 0);
                                if ((cpu.OCMailboxCompletionCode == 0) && ((eax & 0xFF) == fixedratio))
                                    break;
                            }
                        }
                    }
                    // MSR 0x774 is written per thread, so the first thread is pinned alone, and
                    // with hcc 2 the sibling gets the same value after it.
                    ThreadAffinity.Set(1UL << (core * hcc));
                    UInt32 eax2 = 0, edx2 = 0;
                    WinIO.RDMSR(0x774, ref eax2, ref edx2);
                    // Keeps bits 0–7 and 24–31 and puts fixedratio into bits 8–15 and 16–23:
                    // 0x12345678 with ratio 0x30 becomes 0x12303078.
                    eax2 = (eax2 & 0xFF0000FF) | (fixedratio << 8) | (fixedratio << 16);
                    WinIO.WRMSR(0x774, eax2, edx2);
                    if (hcc == 2) {
                        ThreadAffinity.Set(2UL << (core * hcc));
                        WinIO.WRMSR(0x774, eax2, edx2);
                    }
                    loop++;
                }
                ThreadGroupAffinity.Restore();
                ThreadAffinity.Set(old_af);
                // Group affinity and thread affinity are restored after each group before moving
                // on.
                tehbu += 1;
            } while ((tehbu * (64 / hcc)) < cpu.Cores);
        }
        /// <summary>
        /// Returns the core index whose rtOrder entry equals idx, searching the first cpu.Cores
        /// entries. If none matches it returns 0, so that core's settings are used.
        /// </summary>
        internal override int PickupOrder(int idx) {
            for (int CoreIndex = 0; CoreIndex < cpu.Cores; CoreIndex++) {
                if (cpu.rtOrder[CoreIndex] == idx)
                    return CoreIndex;
            }
            return 0;
        }
        /// <summary>
        /// Queues the voltage page reload first, then the IPMI page reload, each on its own page's
        /// dispatcher.
        /// </summary>
        internal override void DynamicLoadUI() {
            VoltageDynamicLoadUI();
            IPMIDynamicLoadUI();
        }
        /// <summary>
        /// Marks sensors with positive readings as visible; nothing here clears a mark. It returns
        /// early when no temperature or fan sensors exist or the combined count matches
        /// IPMIUIcounter. Otherwise it stores the count and queues a canvas resize and LoadIPMIPage
        /// on the IPMI page's dispatcher.
        /// </summary>
        private void IPMIDynamicLoadUI() {
            lock (IPMImLock) {
                int i = 0;
                foreach (Features.SDRIDtype2 item in Features.SDRIDstrings2) {
                    if (item == null)
                        break;
                    try {
                        double value;
                        // A reading that does not parse, or a missing slot, leaves the sensor's
                        // visibility untouched.
                        double.TryParse(sensor.Sensors[i].ToString(), out value);
                        if (value > 0)
                            IPMISensorVisible[i] = true;
                    }
                    catch {
                    }
                    i++;
                }
                if ((IPMI.IPMI.TempCount + IPMI.IPMI.FanCount) == 0)
                    return;
                if ((IPMI.IPMI.TempCount + IPMI.IPMI.FanCount) == IPMIUIcounter)
                    return;
                IPMIUIcounter = IPMI.IPMI.TempCount;
                Action<string> action =
                _m => {
                    // Up to 10 temperature rows fit in 285. Each extra row adds 25: 14 rows give
                    // 285 + 100 = 385.
                    IPMIPage.ipmipage.IPMICanvas.Height = ((IPMI.IPMI.TempCount <= 10) ? 285 : (285 + 25 * (IPMI.IPMI.TempCount - 10)));
                    IPMIPage.ipmipage.LoadIPMIPage();
                };
                // BeginInvoke returns at once, so the lock covers only queuing. The string
                // argument feeds the unused lambda parameter.
                IPMIPage.ipmipage.Dispatcher.BeginInvoke(action, DispatcherPriority.Send, "");
            }
        }
        /// <summary>
        /// Queues LoadVoltagePage and UISetting together on the voltage page's dispatcher, so the
        /// rebuild and the settings refresh run in that order on the UI thread.
        /// </summary>
        private void VoltageDynamicLoadUI() {
            lock (VoltagemLock) {
                VoltagePage.voltagepage.Dispatcher.BeginInvoke(new Action(() => {
                    LoadVoltagePage();
                    VoltagePage.voltagepage.UISetting();
                }));
            }
        }
        /// <summary>
        /// Writes each temperature and fan combo's current value to the INI file under the sensor
        /// id and copies it into sdr.warning. j and k are slot counters per type, matching
        /// LoadIPMIPage's layout. Any exception ends the save silently.
        /// </summary>
        internal override void IPMISaveCFGINI() {
            try {
                int i = 0, j = 0, k = 0;
                foreach (Features.SDRIDtype2 sdr in Features.SDRIDstrings2) {
                    if ((sdr.sensortype == Features.SDRSensorType.Temperature) && (IPMIPage.ipmipage.TemperatureLabel[j] != null)) {
                        i = 0;
                        // "Disable" does not parse, so it is saved as 0, which LoadIPMIPage reads
                        // back as "Disable".
                        int.TryParse(IPMIPage.ipmipage.TemperatureBox[j].SelectedItem.ToString(), out i);
                        sdr.warning = i;
                        INIFile.WriteValue("Config", sdr.id, i, IPMIPage.ipmipage.cfgini);
                        j++;
                    }
                    else if ((sdr.sensortype == Features.SDRSensorType.Fan) && (IPMIPage.ipmipage.FanLabel[k] != null)) {
                        i = 0;
                        int.TryParse(IPMIPage.ipmipage.FanBox[k].SelectedItem.ToString(), out i);
                        sdr.warning = i;
                        INIFile.WriteValue("Config", sdr.id, i, IPMIPage.ipmipage.cfgini);
                        k++;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// For each changed threshold combo, rebinds the readout's text and colour so the colour
        /// converter gets the new threshold. With WithSD5 it also sends the limit through
        /// SetIPMICFGLimit ("hiLimit" for temperatures, "lowLimit" for fans). SaveIndex then marks
        /// it applied. i is the SDR position for the binding path, and j and k are per-type slots.
        /// </summary>
        internal override void IPMIApply(bool WithSD5 = true) {
            int i = 0, j = 0, k = 0;
            foreach (Features.SDRIDtype2 sdr in Features.SDRIDstrings2) {
                if (sdr == null)
                    break;
                string binding_source = string.Format("Sensors[{0}]", i);
                if ((sdr.sensortype == Features.SDRSensorType.Temperature) && (IPMIPage.ipmipage.TemperatureLabel[j] != null)) {
                    if (IPMIPage.ipmipage.TemperatureBox[j].IsChanged) {
                        System.Windows.Data.Binding temp1 = new System.Windows.Data.Binding();
                        temp1.Source = sensor;
                        temp1.Converter = MainWindow.MainWin.ipmiconverter;
                        temp1.Path = new PropertyPath(binding_source);
                        IPMIPage.ipmipage.TemperatureStr[j].SetBinding(TextBlock.TextProperty, temp1);
                        System.Windows.Data.Binding temp2 = new System.Windows.Data.Binding();
                        temp2.Source = sensor;
                        temp2.Converter = ColorHiCritConverter;
                        temp2.ConverterParameter = IPMIPage.ipmipage.TemperatureBox[j].SelectedItem;
                        temp2.Path = new PropertyPath(binding_source);
                        IPMIPage.ipmipage.TemperatureStr[j].SetBinding(TextBlock.ForegroundProperty, temp2);
                        if (WithSD5)
                            IPMIPage.ipmipage.SetIPMICFGLimit(sdr.id, "hiLimit", IPMIPage.ipmipage.TemperatureBox[j].SelectedItem);
                        IPMIPage.ipmipage.TemperatureBox[j].SaveIndex();
                    }
                    j++;
                }
                else if ((sdr.sensortype == Features.SDRSensorType.Fan) && (IPMIPage.ipmipage.FanLabel[k] != null)) {
                    if (IPMIPage.ipmipage.FanBox[k].IsChanged) {
                        System.Windows.Data.Binding fan1 = new System.Windows.Data.Binding();
                        fan1.Source = sensor;
                        fan1.Converter = RPMConverter;
                        fan1.Path = new PropertyPath(binding_source);
                        IPMIPage.ipmipage.FanStr[k].SetBinding(TextBlock.TextProperty, fan1);
                        System.Windows.Data.Binding fan2 = new System.Windows.Data.Binding();
                        fan2.Source = sensor;
                        fan2.Converter = ColorLoCritConverter;
                        fan2.ConverterParameter = IPMIPage.ipmipage.FanBox[k].SelectedItem;
                        fan2.Path = new PropertyPath(binding_source);
                        IPMIPage.ipmipage.FanStr[k].SetBinding(TextBlock.ForegroundProperty, fan2);
                        if (WithSD5)
                            IPMIPage.ipmipage.SetIPMICFGLimit(sdr.id, "lowLimit", IPMIPage.ipmipage.FanBox[k].SelectedItem);
                        IPMIPage.ipmipage.FanBox[k].SaveIndex();
                    }
                    k++;
                }
                i++;
            }
        }
    }
}
