/*
 * Talks to one embedded controller and to Super I/O registers to read fan speeds, voltages and
 * temperatures and to push fan modes and fan curves back, for several board configurations chosen
 * in Features. The constructor fills per-board fan tables and binds a board-specific sensor
 * reader. GetHWmonitorConfig then finds the configuration port, the H2RAM memory window, two BRAM
 * index/data port pairs and the PMC1 command/data ports that the accessors below depend on, so it
 * has to run before them. GetFANRPM and GetSuperIO fill the reading properties, and several
 * readers use the FANrpm values left by the last GetFANRPM. FANSetting, ConfigSetting and the
 * profile methods move curves between FAN_degree/FAN_percent, the controller and .cfg files, with
 * mlock serializing most multi-step port sequences.
 */
using System;
using Microsoft.Win32;
using VellaTia.HardwareFeatures;

namespace VellaTia.Sensor
{
    /// <summary>
    /// Shares state with the Sensor base class: it fills the inherited fan tables, ECrefSource,
    /// CurrentFanMode and reading properties, and reads inherited settings such as IOport and
    /// LoggerWorking.
    /// </summary>
    public class ITE5631E : Sensor
    {
        /// <summary>
        /// Debug logger opened in the constructor on a per-day file; it receives the low-RPM and
        /// out-of-range temperature traces, which are only written while LoggerWorking is set.
        /// </summary>
        private logDebug alog;
        /// <summary>
        /// Main window passed to the constructor; only its cpu.espi_lgmr value is read here, as the
        /// initial H2RAM base.
        /// </summary>
        private MainWindow win;
        /// <summary>
        /// Board sensor reader bound in the constructor from Features.VoltagePinOut; it stays null
        /// for an unknown setting, in which case GetSuperIO does nothing.
        /// </summary>
        private GetVoltageDelegate GetSuperIOByCfg;
        private delegate void GetVoltageDelegate();
        /// <summary>
        /// Locked around multi-step hardware sequences (an index-port write followed by a data-port
        /// access, or a command/data handshake), so that GetFANRPM, GetSuperIO, ConfigSetting and
        /// most of FANSetting do not interleave their accesses on the same ports.
        /// </summary>
        private object mlock = new object();
        /// <summary>
        /// Index/data port pair of the first BRAM bank, read from registers 60h/61h of the BRAM
        /// logical device in GetHWmonitorConfig; the data port is always the index port + 1.
        /// </summary>
        internal ushort BRAMIOaddr;
        internal ushort BRAMIOdata;
        /// <summary>
        /// Second BRAM bank pair, taken from registers 62h/63h; it holds the per-zone fan curve
        /// blocks that FANSetting writes and ConfigSetting reads.
        /// </summary>
        internal ushort BRAM2IOaddr;
        internal ushort BRAM2IOdata;
        /// <summary>
        /// Physical base of the H2RAM memory window. The constructor takes it from the CPU object,
        /// and GetHWmonitorConfig computes it only when that value is zero.
        /// </summary>
        internal uint H2RAMaddr;
        /// <summary>
        /// PMC1 data port and command/status port; WriteACPI and ReadACPI handshake through this
        /// pair.
        /// </summary>
        internal ushort PMC1data;
        internal ushort PMC1cmd;
        /// <summary>
        /// Per-fan RPM text as last formatted by GetFANRPM, which copies it into FAN0..FAN6.
        /// </summary>
        private string[] FAN;
        /// <summary>
        /// Copy of Features.FanNum. It bounds every per-fan loop, so the per-board arrays must have
        /// at least this many entries.
        /// </summary>
        private int fannum;

        // Fan Control TABLE of BRAM
        private const int BRAM_CurrentFanMode = 0x40;
        /// <summary>
        /// Offset in the first BRAM bank; only BRAM_CurrentFanMode is read by name, in
        /// GetCurrentFanMode.
        /// </summary>
        private const int BRAM_CurrentFanRef = 0x47;
        /// <summary>
        /// Each zone owns an eight-byte block in the second BRAM bank, in the order up1 temp, up1
        /// PWM, up2 temp, up2 PWM, dn1 temp, dn1 PWM, dn2 temp, dn2 PWM. FANSetting and
        /// ConfigSetting reach it as 8 * zone + n, so a zone value of 1 lands on 0x08–0x0F, the
        /// Zone2 entries.
        /// </summary>
        private const int BRAM2_Zone1Temp_Up1 = 0x00;   // rising order temperature 1
        private const int BRAM2_Zone1PWM_Up1 = 0x01;    // rising order PWM 1
        private const int BRAM2_Zone1Temp_Up2 = 0x02;   // rising order temperature 2
        private const int BRAM2_Zone1PWM_Up2 = 0x03;    // rising order PWM 2
        private const int BRAM2_Zone1Temp_Dn1 = 0x04;   // downgrade temperature 1
        private const int BRAM2_Zone1PWM_Dn1 = 0x05;    // downgrade PWM 1
        private const int BRAM2_Zone1Temp_Dn2 = 0x06;   // downgrade temperature 2
        private const int BRAM2_Zone1PWM_Dn2 = 0x07;    // downgrade PWM 2
        private const int BRAM2_Zone2Temp_Up1 = 0x08;   // rising order temperature 1
        private const int BRAM2_Zone2PWM_Up1 = 0x09;    // rising order PWM 1
        private const int BRAM2_Zone2Temp_Up2 = 0x0a;   // rising order temperature 2
        private const int BRAM2_Zone2PWM_Up2 = 0x0b;    // rising order PWM 2
        private const int BRAM2_Zone2Temp_Dn1 = 0x0c;   // downgrade temperature 1
        private const int BRAM2_Zone2PWM_Dn1 = 0x0d;    // downgrade PWM 1
        private const int BRAM2_Zone2Temp_Dn2 = 0x0e;   // downgrade temperature 2
        private const int BRAM2_Zone2PWM_Dn2 = 0x0f;    // downgrade PWM 2
        private const int BRAM2_Zone3Temp_Up1 = 0x10;   // rising order temperature 1
        private const int BRAM2_Zone3PWM_Up1 = 0x11;    // rising order PWM 1
        private const int BRAM2_Zone3Temp_Up2 = 0x12;   // rising order temperature 2
        private const int BRAM2_Zone3PWM_Up2 = 0x13;    // rising order PWM 2
        private const int BRAM2_Zone3Temp_Dn1 = 0x14;   // downgrade temperature 1
        private const int BRAM2_Zone3PWM_Dn1 = 0x15;    // downgrade PWM 1
        private const int BRAM2_Zone3Temp_Dn2 = 0x16;   // downgrade temperature 2
        private const int BRAM2_Zone3PWM_Dn2 = 0x17;    // downgrade PWM 2

        /// <summary>
        /// Counts consecutive out-of-range CPU readings. Each sensor reader caps it at 3 and resets
        /// it on the first in-range reading.
        /// </summary>
        private int CPUtempDebounce = 0; // workaround for H2RAM CPU temperature might contain garbage ( t > 100 or t == 0 )
        private int PCHtempDebounce = 0; // same workaround for PCH temperature

        /// <summary>
        /// Speed classes passed to SetFANRotateSpeed and kept in FANrpmState. FANrpmState starts at
        /// -1, which matches none of these, so the first GetFANRPM pushes a class for every fan.
        /// </summary>
        private const int FanSpeedFast = 4;
        private const int FanSpeedNormal = 2;
        private const int FanSpeedSlow = 1;
        private const int FanSpeedSTOP = 0;

        // Criteria for speed state judgement.
        private const int FanSpeedHighRPM = 2800;  // >= 2800rpm we consider it is high speed.
        /// <summary>
        /// Both bounds feed GetFANRPM: 1600 and 2799 are in the normal class, and 2800 is fast.
        /// </summary>
        private const int FanSpeedLowRPM = 1600;  // < 1600rpm, we consider it is slow;

        /// <summary>
        /// Fills the per-fan tables for the board set in Features.ECPlatform. Index i in every
        /// table refers to the same displayed fan, and table lengths must match Features.FanNum
        /// because later loops run to fannum. It then snapshots the Stable curve as both the
        /// working and the default curve, opens the daily log and binds the sensor reader delegate.
        /// </summary>
        public ITE5631E(MainWindow _this)
        {
            win = _this;
            // A zero here is replaced later by GetHWmonitorConfig, which derives the base from
            // configuration registers.
            H2RAMaddr = win.cpu.espi_lgmr;
            if (Features.ECPlatform == Features.ECPlatformCfg.C9Z890MW)
            {
                // FAN_zone decides which fans the PWM1 skip rules in FANSetting, ConfigSetting and
                // ECFAN_setDefault leave out, and which entry (PWM3_Head) triggers the mode write
                // in FANSetting.
                FANName = new string[] { "FAN_1", "FAN_2", "FAN_3", "FAN_4", "FAN_A", "FAN_1A", "FAN_2B"};
                FANZoneName = new string[] { "PWM1", "PWM1", "PWM1", "PWM1", "PWM2", "PWM3", "PWM3" };
                FAN_zone = new FANZONE[] { FANZONE.PWM1_Head, FANZONE.PWM1, FANZONE.PWM1, FANZONE.PWM1, FANZONE.PWM2_Head, FANZONE.PWM3_Head, FANZONE.PWM3 };
                FAN_mode = new FANMODE[7];
                FANcustomize_mode = new FANMODEcustomize[7];
                FAN_criticalduty = new int[] { 50,50,50,50,50,50,50 };
                default_EC_FAN_source = new ECFANSOURCE[Features.FanNum];
                default_EC_FAN_source[0] = ECFANSOURCE.CPU;
                default_EC_FAN_source[1] = ECFANSOURCE.CPU;
                default_EC_FAN_source[2] = ECFANSOURCE.CPU;
                default_EC_FAN_source[3] = ECFANSOURCE.CPU;
                default_EC_FAN_source[4] = ECFANSOURCE.PCH;
                default_EC_FAN_source[5] = ECFANSOURCE.CPU;
                default_EC_FAN_source[6] = ECFANSOURCE.CPU;
                // Each row holds one fan's four curve points, with degree[i, k] paired with
                // percent[i, k]. Row 4 here is the PCH-sourced fan, with its lower, narrower
                // temperature range.
                Quiet_FAN_degree = new double[,] { { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 60, 65, 75, 80 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 } };
                // Quiet starts the curve at 0 % and Stable at 20 %; both reach 100 % at the last
                // point.
                Quiet_FAN_percent = new double[,] { { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 25, 75, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 } };
                Stable_FAN_degree = new double[,] { { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 60, 65, 75, 80 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 } };
                Stable_FAN_percent = new double[,] { { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 40, 80, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 } };
                // Maps the displayed fan index to the controller's tachometer slot in GetFANTAC:
                // here display 0 reads slot 1 (H2RAM word 0xf12) and display 1 reads slot 0.
                FANorder = new uint[] { 1, 0, 2, 3, 5, 4, 6 };
                BIOSFANorder = new uint[] { 0, 1, 2, 3, 4, 5, 6 };
                // -1 forces the first GetFANRPM to report a speed class for every fan.
                FANrpmState = new int[] { -1, -1, -1, -1, -1, -1, -1 };
                FANrpm = new uint[7];
                LastFANrpm = new uint[7];
            }
            else if (Features.ECPlatform == Features.ECPlatformCfg.X14SAE)
            {
                FANName = new string[] { "FAN1", "FAN2", "FAN3", "FANA", "FAN1A", "FAN2B", "FAN3C"};
                FANZoneName = new string[] { "PWM1", "PWM1", "PWM1", "PWM2", "PWM3", "PWM3", "PWM3" };
                FAN_zone = new FANZONE[] { FANZONE.PWM1_Head, FANZONE.PWM1, FANZONE.PWM1, FANZONE.PWM2_Head, FANZONE.PWM3_Head, FANZONE.PWM3, FANZONE.PWM3 };
                FAN_mode = new FANMODE[7];
                FANcustomize_mode = new FANMODEcustomize[7];
                FAN_criticalduty = new int[] { 50, 50, 50, 50, 50, 50, 50 };
                default_EC_FAN_source = new ECFANSOURCE[Features.FanNum];
                default_EC_FAN_source[0] = ECFANSOURCE.CPU;
                default_EC_FAN_source[1] = ECFANSOURCE.CPU;
                default_EC_FAN_source[2] = ECFANSOURCE.CPU;
                default_EC_FAN_source[3] = ECFANSOURCE.CPU;
                default_EC_FAN_source[4] = ECFANSOURCE.CPU;
                default_EC_FAN_source[5] = ECFANSOURCE.CPU;
                default_EC_FAN_source[6] = ECFANSOURCE.PCH;
                Quiet_FAN_degree = new double[,] { { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 60, 65, 75, 80 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 } };
                Quiet_FAN_percent = new double[,] { { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 25, 75, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 } };
                Stable_FAN_degree = new double[,] { { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 60, 65, 75, 80 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 } };
                Stable_FAN_percent = new double[,] { { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 40, 80, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 } };
                // On this board GetFANTAC maps slot numbers to Super I/O counter registers, e.g.
                // display 1 → slot 3 → registers 18h/0Dh.
                FANorder = new uint[] { 0, 3, 4, 2, 1, 6, 5  };
                FANrpmState = new int[] { -1, -1, -1, -1, -1, -1, -1 };
                FANrpm = new uint[7];
                LastFANrpm = new uint[7];
            }
            else if (Features.ECPlatform == Features.ECPlatformCfg.X14SRAT)
            {
                FANName = new string[] { "FAN1", "FAN2", "FAN3", "FAN4", "FANA", "FAN1A", "FAN2B" };
                FANZoneName = new string[] { "PWM1", "PWM1", "PWM1", "PWM1", "PWM2", "PWM3", "PWM3" };
                FAN_zone = new FANZONE[] { FANZONE.PWM1_Head, FANZONE.PWM1, FANZONE.PWM1, FANZONE.PWM1, FANZONE.PWM2_Head, FANZONE.PWM3_Head, FANZONE.PWM3 };
                FAN_mode = new FANMODE[7];
                FANcustomize_mode = new FANMODEcustomize[7];
                FAN_criticalduty = new int[] { 50, 50, 50, 50, 50, 50, 50 };
                default_EC_FAN_source = new ECFANSOURCE[Features.FanNum];
                default_EC_FAN_source[0] = ECFANSOURCE.CPU;
                default_EC_FAN_source[1] = ECFANSOURCE.CPU;
                default_EC_FAN_source[2] = ECFANSOURCE.CPU;
                default_EC_FAN_source[3] = ECFANSOURCE.CPU;
                default_EC_FAN_source[4] = ECFANSOURCE.CPU;
                default_EC_FAN_source[5] = ECFANSOURCE.CPU;
                default_EC_FAN_source[6] = ECFANSOURCE.PCH;
                // This board uses the same 20/50/70/100 curve for every fan and every plan,
                // matching the reset values ConfigSetting writes.
                Quiet_FAN_degree = new double[,] { { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 } };
                Quiet_FAN_percent = new double[,] { { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 } };
                Stable_FAN_degree = new double[,] { { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 } };
                Stable_FAN_percent = new double[,] { { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 } };
                // Identity order: GetFANTAC switches on id directly for this board and does not
                // read FANorder.
                FANorder = new uint[] { 0, 1, 2, 3, 4, 5, 6 };
                FANrpmState = new int[] { -1, -1, -1, -1, -1, -1, -1 };
                FANrpm = new uint[7];
                LastFANrpm = new uint[7];
            }
            else if (Features.ECPlatform == Features.ECPlatformCfg.CARAM5M)
            {
                // Six-fan layout, handled by GetFANTAC's fannum == 6 branch, which skips H2RAM
                // word 0xf16.
                FANName = new string[] { "FAN_1", "FAN_2", "FAN_3", "FAN_A", "FAN_1A", "FAN_2B" };
                FANZoneName = new string[] { "PWM1", "PWM1", "PWM1", "PWM2", "PWM3", "PWM3" };
                FAN_zone = new FANZONE[] { FANZONE.PWM1_Head, FANZONE.PWM1, FANZONE.PWM1, FANZONE.PWM2_Head, FANZONE.PWM3_Head, FANZONE.PWM3 };
                FAN_mode = new FANMODE[6];
                FANcustomize_mode = new FANMODEcustomize[6];
                FAN_criticalduty = new int[] { 50, 50, 50, 50, 50, 50 };
                default_EC_FAN_source = new ECFANSOURCE[Features.FanNum];
                default_EC_FAN_source[0] = ECFANSOURCE.CPU;
                default_EC_FAN_source[1] = ECFANSOURCE.CPU;
                default_EC_FAN_source[2] = ECFANSOURCE.CPU;
                default_EC_FAN_source[3] = ECFANSOURCE.PCH;
                default_EC_FAN_source[4] = ECFANSOURCE.CPU;
                default_EC_FAN_source[5] = ECFANSOURCE.CPU;
                Quiet_FAN_degree = new double[,] { { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 60, 65, 75, 80 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, };
                Quiet_FAN_percent = new double[,] { { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 25, 75, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 } };
                Stable_FAN_degree = new double[,] { { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 60, 65, 75, 80 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 } };
                Stable_FAN_percent = new double[,] { { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 40, 80, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 } };
                FANorder = new uint[] { 0, 1, 2, 3, 4, 5};
                BIOSFANorder = new uint[] { 0, 1, 2, 3, 4, 5};
                FANrpmState = new int[] { -1, -1, -1, -1, -1, -1 };
                FANrpm = new uint[6];
                LastFANrpm = new uint[6];
            }
            else if (Features.ECPlatform == Features.ECPlatformCfg.CIPTLKI)
            {
                // FANorder is the identity here, but GetFANTAC's four-fan branch itself swaps
                // slots 0 and 1, so display 0 reads word 0xf12.
                FANName = new string[] { "FAN1", "FAN2", "FAN3", "FAN4" };
                FANZoneName = new string[] { "PWM1", "PWM1", "PWM1", "PWM1" };
                FAN_zone = new FANZONE[] { FANZONE.PWM1_Head, FANZONE.PWM1, FANZONE.PWM1, FANZONE.PWM1 };
                FAN_mode = new FANMODE[4];
                FANcustomize_mode = new FANMODEcustomize[4];
                FAN_criticalduty = new int[] { 50,50,50,50 };
                default_EC_FAN_source = new ECFANSOURCE[Features.FanNum];
                default_EC_FAN_source[0] = ECFANSOURCE.CPU;
                default_EC_FAN_source[1] = ECFANSOURCE.CPU;
                default_EC_FAN_source[2] = ECFANSOURCE.CPU;
                default_EC_FAN_source[3] = ECFANSOURCE.CPU;
                Quiet_FAN_degree = new double[,] { { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 } };
                Quiet_FAN_percent = new double[,] { { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 }, { 00, 50, 80, 100 } };
                Stable_FAN_degree = new double[,] { { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 }, { 50, 80, 86, 95 } };
                Stable_FAN_percent = new double[,] { { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 }, { 20, 60, 84, 100 } };
                FANorder = new uint[] { 0, 1, 2, 3 };
                BIOSFANorder = new uint[] { 0, 1, 2, 3 };
                FANrpmState = new int[] { -1, -1, -1, -1 };
                FANrpm = new uint[4];
                LastFANrpm = new uint[4];
            }
            // Sized by Features.FanNum rather than by the board tables, so the two must agree.
            FAN = new string[Features.FanNum];

            // Make a copy name array for last action store
            EC_FAN_source = (ECFANSOURCE[])default_EC_FAN_source.Clone();
            
            fannum = Features.FanNum;

            // The working curve starts as a copy of Stable, and the defaults are copies of that,
            // so later edits to FAN_degree/FAN_percent never reach Stable_FAN_* or default_FAN_*.
            // Any exception while cloning is swallowed, which leaves the remaining default fields
            // unassigned.
            try
            {
                default_FAN_mode = (FANMODE[])FAN_mode.Clone();
                FAN_degree = (double[,])Stable_FAN_degree.Clone();
                FAN_percent = (double[,])Stable_FAN_percent.Clone();
                default_FAN_degree = (double[,])FAN_degree.Clone();
                default_FAN_percent = (double[,])FAN_percent.Clone();
                default_FAN_criticalduty = (int[])FAN_criticalduty.Clone();
            }
            catch { }

            // The name embeds the month, day and year, so each calendar day gets its own Info log
            // file.
            string f = string.Format("Info{0}.log", System.DateTime.Now.ToString("MMddyyyy"));
            alog = new logDebug(f, true , false );
            // The voltage pin-out is a separate setting from ECPlatform; an unknown value leaves
            // GetSuperIOByCfg null.
            switch (Features.VoltagePinOut)
            {
                case Features.VoltagePinOutCfg.C9Z890MW:
                    GetSuperIOByCfg = GetSuperIOC9Z890MW;
                    break;
                case Features.VoltagePinOutCfg.X14SAE:
                    GetSuperIOByCfg = GetSuperIOX14SAE;
                    break;
                case Features.VoltagePinOutCfg.X14SRAT:
                    GetSuperIOByCfg = GetSuperIOX14SRAT;
                    break;
                case Features.VoltagePinOutCfg.CARAM5M:
                    GetSuperIOByCfg = GetSuperIOCARAM5M;
                    break;
                case Features.VoltagePinOutCfg.CIPTLKI:
                    GetSuperIOByCfg = GetSuperIOCIPTLKI;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Has no effect for this controller.
        /// </summary>
        public override void SetVirtualTemperature(uint temperature)
        {
        }
        /// <summary>
        /// Pushes fan control settings to the controller, and what index means depends on the
        /// board. On C9Z890MW it is a fan position whose zone curve goes to the second BRAM bank.
        /// On CARAM5M and CIPTLKI it is read as a FANMODE. On X14SAE and X14SRAT it is a plan
        /// number 0–3 written to H2RAM byte 0x523, and plan 3 also uploads every zone's curve.
        /// Other boards do nothing.
        /// </summary>
        public override void FANSetting(int index)
        {
            if (Features.ECPlatform == Features.ECPlatformCfg.C9Z890MW)
            {
                // H8D and H10S+ don't apply Fan speed by SIO programming
                if ((FAN_zone[index] & FANZONE.PWM1) != 0)
                    return;
                // Held across all eight index/data writes, so no other locked access moves the
                // BRAM2 index port between them.
                lock (mlock)
                {
                    // Start of this zone's eight-byte block, e.g. a zone value of 2 gives 0x10.
                    uint offset = 8 * (uint)FAN_zone[index];
                    if (FAN_mode[index] == FANMODE.Customize)
                    {
                        // Only the first and fourth curve points reach the controller; the two
                        // middle points are not written. Example: degrees 50/95 with duties 20/100
                        // rise to 20 % at 50 °C and 100 % at 95 °C, and fall back at 45 °C and 90
                        // °C.
                        if (FANcustomize_mode[index] == FANMODEcustomize.Smart)
                        {
                            SetBRAM2(offset + 0x00, (uint)FAN_degree[index, 0]); // rising order temperature 1
                            SetBRAM2(offset + 0x01, (uint)FAN_percent[index, 0]); // rising order PWM 1
                            SetBRAM2(offset + 0x02, (uint)FAN_degree[index, 3]); // rising order temperature 2
                            SetBRAM2(offset + 0x03, (uint)FAN_percent[index, 3]); // rising order PWM 2
                            // Falling thresholds sit 5 degrees below the rising ones. The
                            // subtraction is done on uint, so a degree below 5 would wrap;
                            // FAN_loadProfile's lower clamp of 5 keeps loaded curves out of that
                            // range.
                            SetBRAM2(offset + 0x04, (uint)FAN_degree[index, 0] - 5); // downgrade temperature 1
                            SetBRAM2(offset + 0x05, (uint)FAN_percent[index, 0]); // downgrade PWM 1
                            SetBRAM2(offset + 0x06, (uint)FAN_degree[index, 3] - 5); // downgrade temperature 2
                            SetBRAM2(offset + 0x07, (uint)FAN_percent[index, 3]); // downgrade PWM 2
                        }
                        else if (FANcustomize_mode[index] == FANMODEcustomize.Manual)
                        {
                            // Writes a flat curve: the same duty at both endpoints, 20 and 100
                            // degrees, for rising and falling. ConfigSetting reads back the duties
                            // of point 0 and point 3 and treats equal values as Manual, so this
                            // layout is what lets Manual survive a read-back.
                            SetBRAM2( offset + 0x00, 20 ); // min value to say "using custom duty"
                            SetBRAM2( offset + 0x01, (uint)FAN_criticalduty[index]);
                            SetBRAM2( offset + 0x02, 100 ); // max value to say "using custom duty"
                            SetBRAM2( offset + 0x03, (uint)FAN_criticalduty[index]);
                            SetBRAM2( offset + 0x04, 20 );
                            SetBRAM2( offset + 0x05, (uint)FAN_criticalduty[index]);
                            SetBRAM2( offset + 0x06, 100 );
                            SetBRAM2( offset + 0x07, (uint)FAN_criticalduty[index]);
                        }
                    }
                    // Only the zone-3 head fan sends the mode byte. It uses the same one-hot
                    // encoding that GetCurrentFanMode decodes from BRAM offset 0x40.
                    if (FAN_zone[index] == FANZONE.PWM3_Head)
                    {
                        byte mode;
                        switch (FAN_mode[index])
                        {
                            case FANMODE.Stable:
                                mode = 0b1;
                                break;
                            case FANMODE.FullSpeed:
                                mode = 0b10;
                                break;
                            case FANMODE.Customize:
                                mode = 0b100;
                                break;
                            default:
                                mode = 0b1000;
                                break;
                        }
                        // 0xFFFF tells WriteACPI to send no offset byte, only the command and the
                        // mode.
                        WriteACPI(0x5e, 0xFFFF, mode);
                    }
                }
            }
            else if (Features.ECPlatform == Features.ECPlatformCfg.CARAM5M || Features.ECPlatform == Features.ECPlatformCfg.CIPTLKI)
            {
                // Apply mode value Stable = 0b1, FullSpeed = 0b10, Customize = 0b100, others = 0b1000
                lock (mlock)
                {
                    byte mode;
                    // Here index itself is cast to FANMODE, so callers pass a mode value, e.g.
                    // FANMODE.FullSpeed sends 0b10.
                    switch ((FANMODE)index)
                    {
                        case FANMODE.Stable:
                            mode = 0b1;
                            break;
                        case FANMODE.FullSpeed:
                            mode = 0b10;
                            break;
                        case FANMODE.Customize:
                            mode = 0b100;
                            break;
                        default:
                            mode = 0b1000;
                            break;
                    }
                    WriteACPI(0x5e, 0xFFFF, mode);
                }
            }
            else if (Features.ECPlatform == Features.ECPlatformCfg.X14SAE || Features.ECPlatform == Features.ECPlatformCfg.X14SRAT)
            {
                // The bytes written to 0x523 are the ones GetCurrentFanMode decodes: 0xce is
                // Stable, 0xed FullSpeed and 0xef Customize. Index 0 writes 0x00, which
                // GetCurrentFanMode leaves unmapped, and indices above 3 write nothing.
                switch (index)
                {
                    case 0:
                        SetH2RAMbyte(0x523, 0x00);
                        return;
                    case 1:
                        SetH2RAMbyte(0x523, 0xce);
                        return;
                    case 2:
                        SetH2RAMbyte(0x523, 0xed);
                        return;
                    case 3:
                        break;
                    default:
                        return;
                }
                // Counts only the fans that are not skipped, so ECrefSource is indexed by zone
                // order, not by fan index.
                int refidx = 0;

                for (int i = 0; i < fannum; i++)
                {
                    if ((FAN_zone[i] & FANZONE.PWM1) != 0)
                        continue;
                    // 0x540–0x549 is one shared staging window: the source sits at 0x540 and four
                    // degree/duty byte pairs start at 0x542. Each zone is staged and then
                    // committed with command 0x1f before the next zone overwrites the window.
                    SetH2RAMbyte(0x540, ECrefSource[refidx]);
                    for (uint j = 0; j < 4; j++)
                    {
                        SetH2RAMbyte(0x542 + 2 * j + 0, (uint)FAN_degree[i, j]);
                        SetH2RAMbyte(0x542 + 2 * j + 1, (uint)FAN_percent[i, j]);
                    }
                    // Bit 7 set marks this call as a store; ConfigSetting sends the same command
                    // with a bare zone number before reading the window back.
                    WriteACPI(0x1f, 0xFFFF, (byte)(refidx | 0x80));
                    refidx++;
                }
                // The custom plan byte is written last, after every zone curve has been committed.
                SetH2RAMbyte(0x523, 0xef); // Use custom  protocol
            }
        }
        /// <summary>
        /// Applies a plan to every used fan's FAN_mode, then refreshes the in-memory curves from
        /// the controller. With Features.WhoseEC == 0 it reads H2RAM and decides from
        /// CurrentFanMode, so GetCurrentFanMode should run first. Otherwise it reads the second
        /// BRAM bank and decides from thermalplan. A curve whose first and last duties are equal is
        /// reclassified as Manual with that duty.
        /// </summary>
        public override void ConfigSetting(FANMODE thermalplan , ThermalPage thermalpage)
        {
            lock (mlock)
            {
                for (int i = 0; i < fannum; i++)
                {
                    // NoUse fans keep NoUse; every other fan takes the new plan.
                    if (FAN_mode[i] != FANMODE.NoUse)
                        FAN_mode[i] = thermalplan;
                }
                // Features.WhoseEC == 0 selects the H2RAM window protocol; any other value uses
                // the BRAM2 blocks.
                if (Features.WhoseEC == 0)
                {
                    if (CurrentFanMode == FANMODE.Customize)
                    {
                        int refidx = 0;
                        for (int i = 0; i < fannum; i++)
                        {
                            if ((FAN_zone[i] & FANZONE.PWM1) != 0)
                                continue;
                            // Asks the controller to load zone refidx into the 0x540 window
                            // (without bit 7, unlike FANSetting's store), then reads the source
                            // word and the four points back.
                            WriteACPI(0x1f, 0xFFFF, (byte)(refidx));
                            ECrefSource[refidx] = (ushort)GetH2RAMword(0x540);
                            for (int j = 0; j < 4; j++)
                            {
                                // Each word holds one point, with degrees in the low byte and duty
                                // in the high byte, e.g. 0x3250 gives 80 degrees at 50 %.
                                uint d = GetH2RAMword((uint)(0x542 + j * 2));
                                FAN_degree[i, j] = (byte)(d & 0xff);
                                FAN_percent[i, j] = (byte)(d >> 8);
                            }
                            // Equal first and last duties mark a flat curve, the layout FANSetting
                            // writes for Manual.
                            if (FAN_percent[i, 0] == FAN_percent[i, 3])
                            {
                                FANcustomize_mode[i] = FANMODEcustomize.Manual;
                                FAN_criticalduty[i] = (int)FAN_percent[i, 0];
                            }
                            refidx++;
                        }
                    }
                    else
                    {
                        // Reset ec_ref_source
                        for (int j = 0; j < 3; j++)
                        {
                            // Rows 0–2 and the first three reference sources go back to source 1
                            // with a 20/50/70/100 curve whose duty equals its degree at each
                            // point.
                            ECrefSource[j] = 0x01;
                            FAN_degree[j, 0] = 20;
                            FAN_percent[j, 0] = 20;
                            FAN_degree[j, 1] = 50;
                            FAN_percent[j, 1] = 50;
                            FAN_degree[j, 2] = 70;
                            FAN_percent[j, 2] = 70;
                            FAN_degree[j, 3] = 100;
                            FAN_percent[j, 3] = 100;
                        }
                    }
                }
                else
                {
                    if (thermalplan == FANMODE.Customize)
                    {
                        for (int i = 0; i < fannum; i++)
                        {
                            if ((FAN_zone[i] & FANZONE.PWM1) != 0)
                                continue;
                            // Only points 0 and 3 exist in the BRAM2 block, so points 1 and 2 are
                            // filled with point 0's values.
                            uint offset = 8 * (uint)FAN_zone[i];
                            FAN_degree[i, 0] = GetBRAM2(offset + 0);
                            FAN_percent[i, 0] = GetBRAM2(offset + 1);
                            FAN_degree[i, 1] = FAN_degree[i, 0];
                            FAN_percent[i, 1] = FAN_percent[i, 0];
                            FAN_degree[i, 2] = FAN_degree[i, 0];
                            FAN_percent[i, 2] = FAN_percent[i, 0];
                            FAN_degree[i, 3] = GetBRAM2(offset + 2);
                            FAN_percent[i, 3] = GetBRAM2(offset + 3);
                            if (FAN_percent[i, 0] == FAN_percent[i, 3])
                            {
                                FANcustomize_mode[i] = FANMODEcustomize.Manual;
                                FAN_criticalduty[i] = (int)FAN_percent[i, 0];
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends one command to the PMC1 controller. The command byte goes to the command port,
        /// then an optional offset byte and a data byte go to the data port. After each write it
        /// waits for status bit 1 (input buffer full in the ACPI embedded controller status layout)
        /// to clear. Passing 0xFFFF as offset skips the offset byte.
        /// </summary>
        internal void WriteACPI(uint cmd, uint offset, byte data)
        {

            // first, we ensure, that the cmd is set & no other command
            WinIO.SetIO(PMC1cmd, cmd);
            // One 10 ms budget covers all three waits because n1 is taken only once: if the first
            // wait uses 8 ms, the later waits get only the remaining 2 ms. A wait that times out
            // falls through, and the next byte is written anyway.
            long n1 = DateTime.Now.Ticks;
            while (((WinIO.GetIO(PMC1cmd) & 2) != 0) && (new TimeSpan(DateTime.Now.Ticks - n1).TotalMilliseconds < 10))
            {
                continue;// nothing:-)
            }
            if (offset != 0xFFFF)
            {// is there an offset? set that too
                WinIO.SetIO(PMC1data, offset);
                while (((WinIO.GetIO(PMC1cmd) & 2) != 0) && (new TimeSpan(DateTime.Now.Ticks - n1).TotalMilliseconds < 10))
                {
                    continue;// nothing:-)
                }
            }
            WinIO.SetIO(PMC1data, data);
            while (((WinIO.GetIO(PMC1cmd) & 2) != 0) && (new TimeSpan(DateTime.Now.Ticks - n1).TotalMilliseconds < 10))
            {
                continue;// nothing:-)
            }
        }
        /// <summary>
        /// Reads one byte by sending the command, then the register offset, then waiting for status
        /// bit 0 (output buffer full) before reading the data port. It is used with command 0x80
        /// for the version registers and the duty registers.
        /// </summary>
        internal uint ReadACPI(uint cmd, uint offset)
        {

            // first and foremost, we set the command to read
            WinIO.SetIO(PMC1cmd, cmd);
            long n1 = DateTime.Now.Ticks;
            while (((WinIO.GetIO(PMC1cmd) & 2) != 0) && (new TimeSpan(DateTime.Now.Ticks - n1).TotalMilliseconds < 10))
            {
                continue;// nothing:-)
            }

            // then write offset
            WinIO.SetIO(PMC1data, offset);

            // Waits for bit 0 to be set rather than bit 1 to clear, because the controller must
            // now produce a byte. Once the shared 10 ms budget runs out, the data port is read
            // whatever its state.
            while (((WinIO.GetIO(PMC1cmd) & 0x01) == 0) && (new TimeSpan(DateTime.Now.Ticks - n1).TotalMilliseconds < 10))
            {
                continue;// nothing:-)
            }

            // read result!
            return WinIO.GetIO(PMC1data);
        }
        /// <summary>
        /// Writes one byte into the H2RAM window by a read-modify-write of the aligned dword, since
        /// WinIO is called with the full 31..0 range. Example: offset 0x523 → aligned 0x520 with
        /// shift 24, so bits 31..24 are replaced and the other three bytes are written back
        /// unchanged.
        /// </summary>
        internal void SetH2RAMbyte(uint offset, uint val)
        {
            // PMIO: Memory
            // E8000000h - E8FFFFFFh     00000F70h and 00000F[71:72]h
            uint h2ram_data;
            uint bit_offset;
            uint aligned_offset;

            aligned_offset = offset / 4 * 4;
            bit_offset = (offset & 3) << 3;
            h2ram_data = WinIO.GetMemory(H2RAMaddr + aligned_offset, 31, 0);
            uint mask1 = (uint)0xff;
            // val is shifted exactly as passed, so callers keep it within 0..255; wider values
            // would spill into the neighbouring bytes.
            val = ((h2ram_data & ~(mask1 << (int)bit_offset)) | (val << (int)bit_offset));
            WinIO.SetMemory(H2RAMaddr + aligned_offset, 31, 0, val);
       }
        /// <summary>
        /// Reads the aligned dword and shifts the wanted byte down, e.g. offset 0x50A → dword at
        /// 0x508, shift 16, result = bits 23..16.
        /// </summary>
        internal uint GetH2RAMbyte(uint offset)
        {
            // PMIO: Memory
            // E8000000h - E8FFFFFFh     00000F70h and 00000F[71:72]h

            uint h2ram_data;
            uint bit_offset;
            uint aligned_offset;

            aligned_offset = offset / 4 * 4;
            bit_offset = (offset & 3);
            h2ram_data = WinIO.GetMemory(H2RAMaddr + aligned_offset, 31, 0) >> (int)(bit_offset << 3) & 0xff;
            return h2ram_data;
        }
        /// <summary>
        /// Reads a little-endian 16-bit value. At byte positions 0–2 of a dword both bytes lie in
        /// the same dword, so one ranged read is enough. At position 3 the word straddles two
        /// dwords, so the top byte of one is joined to the low byte of the next. The code relies on
        /// WinIO.GetMemory returning the requested bit range shifted down to bit 0.
        /// </summary>
        internal uint GetH2RAMword(uint offset)
        {
            // PMIO: Memory
            // E8000000h - E8FFFFFFh     00000F70h and 00000F[71:72]h

            uint h2ram_data;
            uint bit_offset;
            uint aligned_offset;
            uint part2;

            aligned_offset = offset / 4 * 4;
            bit_offset = (offset & 3) << 3;

            // Example: offset 0x542 → aligned 0x540 with bit offset 16, so bits 31..16 are read.
            // Offset 0xf13 instead takes the split path: bits 31..24 of 0xf10 plus bits 7..0 of
            // 0xf14 shifted up by 8.
            if (bit_offset < 3 * 8)
            {
                h2ram_data = WinIO.GetMemory(H2RAMaddr + aligned_offset, bit_offset + 15, bit_offset);
            }
            else
            {
                part2 = WinIO.GetMemory(H2RAMaddr + aligned_offset, 31, 24);
                h2ram_data = part2;
                part2 = WinIO.GetMemory(H2RAMaddr + aligned_offset + 4, 7, 0);
                h2ram_data += (part2 << 8);
            }
            return h2ram_data;
        }
        /// <summary>
        /// An aligned offset reads one dword. Otherwise the upper part of the first dword is joined
        /// to the lower part of the next, e.g. offset 0x501 takes bits 31..8 of 0x500 as the low 24
        /// bits and bits 7..0 of 0x504 shifted left by 24.
        /// </summary>
        internal uint GetH2RAMdword(uint offset)
        {
            // PMIO: Memory
            // E8000000h - E8FFFFFFh     00000F70h and 00000F[71:72]h

            uint h2ram_data;
            uint bit_offset = offset & 0x03;
            uint aligned_offset;

            if (bit_offset == 0)
            {
                h2ram_data = WinIO.GetMemory(H2RAMaddr + offset, 31, 0);
            }
            else
            {
                bit_offset <<= 3;
                aligned_offset = offset / 4 * 4;
                h2ram_data = WinIO.GetMemory(H2RAMaddr + aligned_offset, 31, bit_offset) + (WinIO.GetMemory(H2RAMaddr + aligned_offset + 4, (bit_offset - 1), 0) << (32 - (int)bit_offset));
            }
            return h2ram_data;
        }

        /// <summary>
        /// Selects a byte through the BRAM index port and then reads it from the data port. The two
        /// port accesses form one transaction, which is why FANSetting and ConfigSetting wrap their
        /// BRAM2 sequences in mlock.
        /// </summary>
        internal uint GetBRAM(uint offset)
        {
            WinIO.SetIO(BRAMIOaddr, offset);
            return WinIO.GetIO(BRAMIOdata);
        }

        internal void SetBRAM(uint offset, uint val)
        {
            WinIO.SetIO(BRAMIOaddr, offset);
            WinIO.SetIO(BRAMIOdata, val);
        }

        /// <summary>
        /// Uses the same index/data scheme on the second bank, which holds the per-zone curve
        /// blocks.
        /// </summary>
        internal uint GetBRAM2(uint offset)
        {
            WinIO.SetIO(BRAM2IOaddr, offset);
            return WinIO.GetIO(BRAM2IOdata);
        }

        internal void SetBRAM2(uint offset, uint val)
        {
            WinIO.SetIO(BRAM2IOaddr, offset);
            WinIO.SetIO(BRAM2IOdata, val);
        }

        /// <summary>
        /// Reads the mode the controller is running and stores it in CurrentFanMode. With WhoseEC
        /// == 0 it compares H2RAM byte 0x523 with the values FANSetting writes there. Otherwise it
        /// tests one-hot bits at BRAM offset 0x40, and the lowest set bit wins, e.g. 0b110 reads as
        /// FullSpeed. An unrecognised value leaves CurrentFanMode as it was, and 0xef maps to
        /// Customize only while Features.NoUseFanCustomize is false.
        /// </summary>
        public override FANMODE GetCurrentFanMode()
        {
            if (Features.WhoseEC == 0)
            {
                uint mode = GetH2RAMbyte(0x523);
                if (mode == 0xce)
                    CurrentFanMode = FANMODE.Stable;
                else if (mode == 0xed)
                    CurrentFanMode = FANMODE.FullSpeed;
                else if (mode == 0xef && !Features.NoUseFanCustomize)
                    CurrentFanMode = FANMODE.Customize;
            }
            else
            {
                uint mode = GetBRAM(BRAM_CurrentFanMode);
                if ((mode & 0b1) != 0)
                    CurrentFanMode = FANMODE.Stable;
                else if ((mode & 0b10) != 0)
                    CurrentFanMode = FANMODE.FullSpeed;
                else if ((mode & 0b100) != 0)
                    CurrentFanMode = FANMODE.Customize;

            }
            return CurrentFanMode;
        }

        /// <summary>
        /// This chip opens its configuration registers on the key 87h 01h 55h, then 55h on port
        /// 2Eh or AAh on port 4Eh.
        /// </summary>
        private void Enter_PnP_Mode()
        {
            // Any port other than 4Eh receives 55h as the last key byte, so the same method serves
            // the retry in GetHWmonitorConfig after IOport switches to 4Eh.
            WinIO.SetIO(IOport, 0x87);
            WinIO.SetIO(IOport, 0x01);
            WinIO.SetIO(IOport, 0x55);
            WinIO.SetIO(IOport, IOport == 0x4e ? 0xaau : 0x55u);
        }

        /// <summary>
        /// Finds every base address the other accessors use by reading configuration registers
        /// 60h–63h of several logical devices, then reads the controller version. It must run
        /// before GetBRAM/GetBRAM2 and WriteACPI/ReadACPI, and before the H2RAM accessors whenever
        /// the constructor got a zero base.
        /// </summary>
        public override void GetHWmonitorConfig()
        {
            Enter_PnP_Mode();
            Select_LogicalDevice(0x04);
            // The high byte comes from 60h and the low byte from 61h. 0xffff means nothing
            // answered on the current port, so the sequence is repeated on port 4Eh.
            uint offset = GetCR(0x60) * 0x100 + GetCR(0x61);
            if (offset == 0xffff)
            {
                IOport = 0x4e;
                Enter_PnP_Mode();
                Select_LogicalDevice(0x04);
                offset = GetCR(0x60) * 0x100 + GetCR(0x61);
            }

            // The index and data ports sit at base + 5 and base + 6, e.g. base 0x0a30 gives 0x0a35
            // and 0x0a36.
            IOaddr = (ushort)(offset + 5);
            IOdata = (ushort)(IOaddr + 1);

            // oops, wait
            if (H2RAMaddr == 0)
            {
                Select_LogicalDevice(0x0f);
                // Builds the base from three register fields above 0xf0000000: the low nibble of
                // FCh goes into bits 27..24, F6h into bits 23..16 and the high nibble of F5h into
                // bits 15..12. Example: FCh = 0x0e, F6h = 0x80 and F5h = 0x30 give 0xfe803000.
                H2RAMaddr = 0xf0000000 + ((GetCR(0xfc) & 0x0f) << 24) + (GetCR(0xF6) << 16) + ((GetCR(0xF5) >> 4) << 12);
            }

            Select_LogicalDevice(0x10);  // BRAM LDN
            offset = GetCR(0x60) * 0x100 + GetCR(0x61);
            BRAMIOaddr = (ushort)offset;
            BRAMIOdata = (ushort)(offset + 1);
            // The second bank's index port comes from 62h/63h; each bank's data port is its index
            // port + 1.
            offset = GetCR(0x62) * 0x100 + GetCR(0x63);
            BRAM2IOaddr = (ushort)offset;
            BRAM2IOdata = (ushort)(offset + 1);

            Select_LogicalDevice(0x11);  // PMC1 LDN
            offset = GetCR(0x60) * 0x100 + GetCR(0x61);
            // The PMC1 data port comes from 60h/61h and the command/status port from 62h/63h; this
            // is the pair WriteACPI and ReadACPI use.
            PMC1data = (ushort)offset;

            offset = GetCR(0x62) * 0x100 + GetCR(0x63);
            PMC1cmd = (ushort)offset;

            uint e;
            uint i;
            uint p;
            if (Features.WhoseEC == 0)
            {
                // The dword at H2RAM 0x500 is shifted right by 8, so its bytes 1, 2 and 3 become
                // the three version parts.
                uint q = GetH2RAMdword(0x500) >> 8; /* 0xE8000500 */
                e = q & 0xff;
                i = (q >> 8) & 0xff;
                p = (q >> 16) & 0xff;
                // Packs the parts as e.i.p into one number, e.g. 0x00, 0x09 and 0x05 give 0x000905
                // and the text 00.09.05; GetSuperIOX14SAE compares this number with 0x905.
                ECversion = (e << 16) + (i << 8) + p;
                ECversionStr = string.Format("{0:X2}.{1:X2}.{2:X2}", e, i, p);
            }
            else
            {
                uint q;
                // Here the three parts come from controller registers 0–2, read through ReadACPI
                // with command 0x80.
                q = ReadACPI(0x80, 0);  // EC layer version: Reg 00
                e = q;
                q = ReadACPI(0x80, 1);  // EC layer version: Reg 01
                i = q;
                q = ReadACPI(0x80, 2);  // EC layer version: Reg 02

                p = q;
                ECversion = (e << 16) + (i << 8) + p;
                ECversionStr = string.Format("{0:X2}.{1:X2}.{2:X2}", e, i, p);
            }
        }

        /// <summary>
        /// Combines ID registers 20h (high byte) and 21h (low byte), e.g. 0x12 and 0x34 give
        /// 0x1234, and takes the revision from register 22h.
        /// </summary>
        public override void GetChipID()
        {
            ChipID = GetCR(0x20) * 0x100;
            ChipID = ChipID + GetCR(0x21);
            ChipVer = GetCR(0x22);
        }

        /// <summary>
        /// Returns one fan's RPM for display index id, or 0 when there is no reading. Boards whose
        /// controller publishes speed in H2RAM read a 16-bit word at 0xf10 + 2 × slot. The two
        /// Super I/O boards read a 16-bit counter and convert it as 675000 / count. FANorder maps
        /// id to slot on every board except X14SRAT and the fallback branch, which both switch on
        /// id itself.
        /// </summary>
        internal uint GetFANTAC(int id)
        {
            uint val = 0;
            uint hex = 0;

            if (fannum == 7)
            {
                if (Features.ECPlatform == Features.ECPlatformCfg.C9Z890MW)
                {
                    switch (FANorder[id])
                    {
                        case 0:
                            val = GetH2RAMword(0xf10);  // FAN 0
                            break;
                        case 1:
                            val = GetH2RAMword(0xf12);  // FAN 1
                            break;
                        case 2:
                            val = GetH2RAMword(0xf14);  // FAN 2
                            break;
                        case 3:
                            val = GetH2RAMword(0xf16);  // FAN 3
                            break;
                        case 4:
                            val = GetH2RAMword(0xf18);  // FAN 4
                            break;
                        case 5:
                            val = GetH2RAMword(0xf1a);  // FAN 5
                            break;
                        case 6:
                            val = GetH2RAMword(0xf1c);  // FAN 6
                            break;
                    }
                }
                else if (Features.ECPlatform == Features.ECPlatformCfg.X14SAE)
                {
                    switch (FANorder[id])
                    {
                        case 0:
                            // The counter's high byte comes from the first register and its low
                            // byte from the second; the register pairs for the different slots are
                            // not contiguous.
                            hex = (GetSIO(0x1A) << 8) + GetSIO(0x0F);  // FAN 0
                            break;
                        case 1:
                            hex = (GetSIO(0x81) << 8) + GetSIO(0x80);   // FAN 1
                            break;
                        case 2:
                            hex = (GetSIO(0x83) << 8) + GetSIO(0x82);   // FAN 2
                            break;
                        case 3:
                            hex = (GetSIO(0x18) << 8) + GetSIO(0x0D);  // FAN A
                            break;
                        case 4:
                            hex = (GetSIO(0x19) << 8) + GetSIO(0x0E);   // FAN 1A
                            break;
                        case 5:
                            hex = (GetSIO(0xAA) << 8) + GetSIO(0xA9);   // FAN 2B
                            break;
                        case 6:
                            hex = (GetSIO(0xAE) << 8) + GetSIO(0xAD);   // FAN 3C
                            break;
                    }
                    // 0xffff counts as no reading and leaves 0. Example: a count of 0x0150 = 336
                    // gives 675000 / 336 = 2008 in integer division.
                    if (hex != 0xffff)
                        val = (675000 / hex);

                }
                else if (Features.ECPlatform == Features.ECPlatformCfg.X14SRAT)
                {
                    // X14SRAT ignores FANorder and uses id directly.
                    switch (id)
                    {
                        case 0:
                            hex = (GetSIO(0x1A) << 8) + GetSIO(0x0F);  // FAN 1
                            break;
                        case 1:
                            hex = (GetSIO(0x18) << 8) + GetSIO(0x0D);  // FAN 3
                            break;
                        case 2:
                            hex = (GetSIO(0x19) << 8) + GetSIO(0x0E);   // FAN 4
                            break;
                        case 3:
                            hex = (GetSIO(0xAA) << 8) + GetSIO(0xA9);  // FAN A
                            break;
                        case 4:
                            hex = (GetSIO(0x83) << 8) + GetSIO(0x82);   // FAN 2C
                            break;
                        case 5:
                            hex = (GetSIO(0x81) << 8) + GetSIO(0x80);   // FAN 2
                            break;
                        case 6:
                            hex = (GetSIO(0xAE) << 8) + GetSIO(0xAD);   // FAN 3A
                            break;
                    }
                    if (hex != 0xffff)
                        val = (675000 / hex);
                }
            }
            else if(fannum == 6)
            {
                if (Features.ECPlatform == Features.ECPlatformCfg.CARAM5M)
                {
                    switch (FANorder[id])
                    {
                        case 0:
                            val = GetH2RAMword(0xf10);  // FAN 0
                            break;
                        case 1:
                            val = GetH2RAMword(0xf12);  // FAN 1
                            break;
                        case 2:
                            val = GetH2RAMword(0xf14);  // FAN 2
                            break;
                        case 3:
                            // On this board slot 3 reads word 0xf18, so word 0xf16 is never shown.
                            val = GetH2RAMword(0xf18);  // FAN 4
                            break;
                        case 4:
                            val = GetH2RAMword(0xf1a);  // FAN 5
                            break;
                        case 5:
                            val = GetH2RAMword(0xf1c);  // FAN 6
                            break;
                    }
                }
            }
            else if (fannum == 4)
            {
                if (Features.ECPlatform == Features.ECPlatformCfg.CIPTLKI)
                {
                    // FANorder is the identity here, so display 0 reads word 0xf12 and display 1
                    // reads word 0xf10.
                    switch (FANorder[id])
                    {
                        case 0:
                            val = GetH2RAMword(0xf12);  // FAN 1
                            break;
                        case 1:
                            val = GetH2RAMword(0xf10);  // FAN 0
                            break;
                        case 2:
                            val = GetH2RAMword(0xf14);  // FAN 2
                            break;
                        case 3:
                            val = GetH2RAMword(0xf16);  // FAN 3
                            break;
                    }
                }
            }
            else
            {
                // Fallback for other fan counts: five displays map onto words 0xf10, 0xf12, 0xf16,
                // 0xf18 and 0xf1c, and any other id returns 0.
                switch (id)
                {
                    case 0:
                        val = GetH2RAMword(0xF10);  // FAN 0
                        break;
                    case 1:
                        val = GetH2RAMword(0xF12);  // FAN 1
                        break;
                    case 2:
                        val = GetH2RAMword(0xF16);  // FAN 3
                        break;
                    case 3:
                        val = GetH2RAMword(0xF18);  // FAN 4
                        break;
                    case 4:
                        val = GetH2RAMword(0xF1C);  // FAN 6
                        break;
                }
            }
            return val;
        }

        /// <summary>
        /// Refreshes FANrpm for every fan and keeps the previous values in LastFANrpm. Each reading
        /// becomes display text and a speed class, and SetFANRotateSpeed is called only when the
        /// class changes. GetSuperIOX14SRAT, GetSuperIOCARAM5M and GetSuperIOCIPTLKI read FANrpm to
        /// decide whether a zone's duty is shown, so they see the values from the last call here.
        /// </summary>
        public override void GetFANRPM()
        {
            // Copied before taking the lock, so LastFANrpm holds the values from the previous call
            // for the low-RPM check below.
            for (int i = 0; i < fannum; i++)
                LastFANrpm[i] = FANrpm[i];
            lock (mlock)
            {
                for (int i = 0; i < fannum; i++)
                {
                    uint val = GetFANTAC(i);
                    FANrpm[i] = val;

                    // A stopped fan's text is set only on the change into STOP; while the fan
                    // stays stopped, FAN[i] keeps "N/A  ".
                    if (val == 0)
                    {
                        if (FANrpmState[i] != FanSpeedSTOP)
                        {
                            FAN[i] = "N/A  ";
                            MainWindow.MainWin.SetFANRotateSpeed(i, FanSpeedSTOP);
                            FANrpmState[i] = FanSpeedSTOP;
                        }
                    }
                    else
                    {
                        // Left-aligned in five characters, e.g. 950 becomes "950  ".
                        FAN[i] = string.Format("{0,-5}", FANrpm[i]);
                        // Example: 2000 rpm is below 2800 but at least 1600, so the fan is Normal;
                        // 1599 would be Slow.
                        if (val >= FanSpeedHighRPM)
                        {
                            if (FANrpmState[i] != FanSpeedFast)
                            {
                                MainWindow.MainWin.SetFANRotateSpeed(i, FanSpeedFast);
                                FANrpmState[i] = FanSpeedFast;
                            }
                        }
                        else if (val >= FanSpeedLowRPM)  // if 1600 <= rpm < 2800, normal
                        {
                            if (FANrpmState[i] != FanSpeedNormal)
                            {
                                MainWindow.MainWin.SetFANRotateSpeed(i, FanSpeedNormal);
                                FANrpmState[i] = FanSpeedNormal;
                            }
                        }
                        else
                        {
                            if (FANrpmState[i] != FanSpeedSlow)
                            {
                                MainWindow.MainWin.SetFANRotateSpeed(i, FanSpeedSlow);
                                FANrpmState[i] = FanSpeedSlow;
                            }
                        }
                    }
                }
            }

            // FAN0–FAN3 are copied unconditionally, so every board needs at least four fans; the
            // higher slots are copied only when they exist.
            FAN0 = FAN[0];
            FAN1 = FAN[1];
            FAN2 = FAN[2];
            FAN3 = FAN[3];
            if (fannum >= 5)
            {
                FAN4 = FAN[4];
                if (fannum >= 6)
                {
                    FAN5 = FAN[5];
                    if (fannum >= 7)
                    {
                        FAN6 = FAN[6];
                    }
                }
            }

            if (LoggerWorking)
            {
                // Trace FAN under 200rpm but not stop
                for (int i = 0; i < fannum; i++)
                {
                    // Fires when the previous reading was nonzero and the current one is under
                    // 200, which includes a fan dropping from 1500 to 0.
                    if (LastFANrpm[i] > 0 && FANrpm[i] < 200)
                        alog.WriteLogDebug(FANName[i] + " is below 200RPM");
                }
            }
        }

        /// <summary>
        /// Reads one byte at addr with command 0x80 through the fixed ports 66h (command) and 62h
        /// (data) rather than the PMC1 ports, and does not poll status between the writes and the
        /// read.
        /// </summary>
        public override uint ACPI_Cmd_80r(uint addr)
        {
            // write reg
            WinIO.SetIO(0x66, 0x80);

            // write address
            WinIO.SetIO(0x62, addr);

            return WinIO.GetIO(0x62);
        }
        /// <summary>
        /// Writes data to addr with command 0x81 through ports 66h/62h: command, then address, then
        /// data, with no status polling in between.
        /// </summary>
        public override void ACPI_Cmd_81w(uint addr, uint data)
        {
            // write reg
            WinIO.SetIO(0x66, 0x81);

            // write address
            WinIO.SetIO(0x62, addr);

            // write data
            WinIO.SetIO(0x62, data);
        }
        
        /// <summary>
        /// Runs the board's reader under mlock, so its Super I/O and H2RAM reads do not interleave
        /// with fan speed reads or fan settings.
        /// </summary>
        public override void GetSuperIO()
        {
            lock (mlock)
            {
                if (GetSuperIOByCfg != null)
                    GetSuperIOByCfg();
            }
        }
        /// <summary>
        /// Fills voltages from Super I/O registers 20h–28h and CPU and PCH temperatures from H2RAM
        /// with a three-reading debounce, plus two Super I/O temperatures. It then reads duty, M.2,
        /// SAS, DIMM and GPU values from an H2RAM block whose base depends on the controller
        /// version.
        /// </summary>
        private void GetSuperIOX14SAE()
        {
            // Each raw reading is multiplied by a per-rail factor and divided by 1000, e.g. a
            // reading of 100 on 22h gives 100 × 10.9 / 1000 = 1.09.
            VCPU = (GetSIO(0x22)) * 10.9 / 1000;
            V12 = GetSIO(0x20) * 65.4 / 1000;
            V5VCC = GetSIO(0x21) * 27.25 / 1000;
            VDIMM = GetSIO(0x24) * 10.9 / 1000;
            V33VCC = GetSIO(0x26) * 21.8 / 1000;
            VCC3ALW = GetSIO(0x27) * 21.8 / 1000;
            VBAT = GetSIO(0x28) * 21.8 / 1000;
            VPCH = GetSIO(0x23) * 10.9 / 1000;
            VCC5ALW = GetSIO(0x25) * 27.25 / 1000;

            uint x = GetH2RAMbyte(0x50A);
            // Only 1–99 is accepted at once, and out-of-range readings keep the last good value.
            // From the third bad reading in a row the counter stays at 3, and if logging is on the
            // raw value is shown and logged each time. Example: 45, 0, 0, 0 shows 45 three times,
            // then 0 with logging on, or still 45 with it off.
            if (x < 100 && x > 0)
            {
                TEMPERATURE_CPU = x;
                CPUtempDebounce = 0;
            }
            else
            {
                CPUtempDebounce++;
                if (CPUtempDebounce >= 3)
                {
                    CPUtempDebounce = 3;
                    if (LoggerWorking)
                    {
                        TEMPERATURE_CPU = x;
                        alog.WriteLogDebug(string.Format("CPU is {0}°C", TEMPERATURE_CPU));
                    }
                }
            }
            // Which of 29h and 2Ah feeds the system value and which the peripheral value differs
            // between the board readers.
            TEMPERATURE_PERIPHERAL = GetSIO(0x2A);        // Super I/O Temperature 2
            TEMPERATURE_SYSTEM = GetSIO(0x29);        // Super I/O Temperature 1

            if (Features.VPCH_Display)
            {
                x = GetH2RAMbyte(0x50B);
                // PCH readings are accepted at once only within 6–94; otherwise the same
                // three-strike rule applies.
                if (x > 5 && x < 95)
                {
                    TEMPERATURE_PCH = x;
                    PCHtempDebounce = 0;
                }
                else
                {
                    PCHtempDebounce++;
                    if (PCHtempDebounce >= 3)
                    {
                        PCHtempDebounce = 3;
                        if (LoggerWorking)
                        {
                            TEMPERATURE_PCH = x;
                            alog.WriteLogDebug(string.Format("PCH is {0}°C", TEMPERATURE_PCH));
                        }
                    }
                }
            }
            uint offset = 0x580;
            // Controller versions below 0x905 (00.09.05 in ECversion packing) keep the block at
            // 0x560 instead of 0x580.
            if (ECversion < 0x905)
                offset = 0x560;
            PWM1_Duty = GetH2RAMbyte(offset + 0x1c);
            PWM2_Duty = GetH2RAMbyte(offset + 0x1d);
            PWM3_Duty = GetH2RAMbyte(offset + 0x1e);

            // M2
            x = GetH2RAMword(offset + 0x18);
            // One word carries both M.2 readings: here the low byte goes to SSD2 and the high byte
            // to SSD1, while GetSuperIOX14SRAT assigns them the other way round.
            M2_SSD2Temp = x & 0xff;
            M2_SSD1Temp = x >> 8;
            
            // SAS
            
            x = GetH2RAMword(offset + 0x0E);
            // Both SAS readings share one word: the low byte goes to SAS1 and the high byte to
            // SAS2.
            SAS1_Temp = x & 0xff;
            SAS2_Temp = x >> 8;
            
            // DIMM
            x = GetH2RAMbyte(offset + 0x22);
            // Byte 0x22 is a presence mask, and a clear bit gives 0 instead of reading that
            // sensor. Example: 0b0101 reads B1 and A1, while B2 and A2 become 0.
            if( (x & 1) != 0 )
                DIMMB1_Temp = GetH2RAMbyte(offset + 0x23);
            else
                DIMMB1_Temp = 0;
            if ( (x & 2) != 0)
                DIMMB2_Temp = GetH2RAMbyte(offset + 0x24);
            else
                DIMMB2_Temp = 0;
            if ( (x & 4) != 0)
                DIMMA1_Temp = GetH2RAMbyte(offset + 0x25);
            else
                DIMMA1_Temp = 0;
            if ( (x & 8) != 0)
                DIMMA2_Temp = GetH2RAMbyte(offset + 0x26);
            else
                DIMMA2_Temp = 0;

            // The GPU readings are single bytes at +0x12 and +0x13 of the same block.
            GPU1_Temp = GetH2RAMbyte(offset + 0x12);
            GPU2_Temp = GetH2RAMbyte(offset + 0x13);
        }

        /// <summary>
        /// Reads the same voltage rails and the same CPU/PCH debounce as the X14SAE reader. It then
        /// fills the three PWM zone duties from a fixed block at 0x580, and reads eight DIMM, two
        /// GPU and one VRM temperature without any presence mask.
        /// </summary>
        private void GetSuperIOX14SRAT()
        {
            // Selected index of the fan-control mode box; index 2 makes every running zone show
            // 100 % instead of the controller's duty.
            int presetOption = ThermalPage.thermalpage.FanControlModeBox.ActiveSelectedIndex;
            V12 = GetSIO(0x20) * 65.4 / 1000;
            V5VCC = GetSIO(0x21) * 27.25 / 1000;
            VCPU = GetSIO(0x22) * 10.9 / 1000;
            VPCH = GetSIO(0x23) * 10.9 / 1000;
            VDIMM = GetSIO(0x24) * 10.9 / 1000;
            VCC5ALW = GetSIO(0x25) * 27.25 / 1000;
            V33VCC = GetSIO(0x26) * 21.8 / 1000;
            VCC3ALW = GetSIO(0x27) * 21.8 / 1000;
            VBAT = GetSIO(0x28) * 21.8 / 1000;

            uint x = GetH2RAMbyte(0x50A);
            if (x < 100 && x > 0)
            {
                TEMPERATURE_CPU = x;
                CPUtempDebounce = 0;
            }
            else
            {
                CPUtempDebounce++;
                if (CPUtempDebounce >= 3)
                {
                    CPUtempDebounce = 3;
                    if (LoggerWorking)
                    {
                        TEMPERATURE_CPU = x;
                        alog.WriteLogDebug(string.Format("CPU is {0}°C", TEMPERATURE_CPU));
                    }
                }
            }
            TEMPERATURE_PERIPHERAL = GetSIO(0x2A);        // Super I/O Temperature 2
            TEMPERATURE_SYSTEM = GetSIO(0x29);        // Super I/O Temperature 1

            if (Features.VPCH_Display)
            {
                x = GetH2RAMbyte(0x50B);
                if (x > 5 && x < 95)
                {
                    TEMPERATURE_PCH = x;
                    PCHtempDebounce = 0;
                }
                else
                {
                    PCHtempDebounce++;
                    if (PCHtempDebounce >= 3)
                    {
                        PCHtempDebounce = 3;
                        if (LoggerWorking)
                        {
                            TEMPERATURE_PCH = x;
                            alog.WriteLogDebug(string.Format("PCH is {0}°C", TEMPERATURE_PCH));
                        }
                    }
                }     
            }
            uint offset = 0x580;
            // A zone's duty shows 0 when all its fans read 0 rpm in the last GetFANRPM. Fans 0–3
            // form PWM1, fan 4 PWM2 and fans 5–6 PWM3, as in this board's FAN_zone table.
            if ((FANrpm[0] | FANrpm[1] | FANrpm[2] | FANrpm[3]) != 0 ) // CPU FAN
            {
                if (presetOption == 2)
                    PWM1_Duty = 100;
                else
                    PWM1_Duty = GetH2RAMbyte(offset + 0x1c);
            }
            else
            {
                PWM1_Duty = 0;
            }
            if (FANrpm[4] != 0)  // FAN1
            {
                if (presetOption == 2)
                    PWM2_Duty = 100;
                else
                    PWM2_Duty = GetH2RAMbyte(offset + 0x1d);
            }
            else
            {
                PWM2_Duty = 0;
            }
            if ((FANrpm[5] | FANrpm[6]) != 0) // FAN2
            {
                if (presetOption == 2)
                    PWM3_Duty = 100;
                else
                    PWM3_Duty = GetH2RAMbyte(offset + 0x1e);
            }
            else
            {
                PWM3_Duty = 0;
            }

            // M2
            x = GetH2RAMword(offset + 0x18);
            // The byte assignment is the opposite of GetSuperIOX14SAE: the low byte goes to SSD1
            // and the high byte to SSD2.
            M2_SSD1Temp = x & 0xff;
            M2_SSD2Temp = x >> 8;

            // SAS

            x = GetH2RAMword(offset + 0x0E);
            SAS1_Temp = x & 0xff;
            SAS2_Temp = x >> 8;

            // DIMM
            DIMMA1_Temp = GetH2RAMbyte(offset + 0x23);
            DIMMA2_Temp = GetH2RAMbyte(offset + 0x24);
            DIMMC1_Temp = GetH2RAMbyte(offset + 0x25);
            DIMMC2_Temp = GetH2RAMbyte(offset + 0x26);
            DIMME1_Temp = GetH2RAMbyte(offset + 0x27);
            DIMME2_Temp = GetH2RAMbyte(offset + 0x28);
            DIMMG1_Temp = GetH2RAMbyte(offset + 0x29);
            DIMMG2_Temp = GetH2RAMbyte(offset + 0x2a);

            GPU1_Temp = GetH2RAMbyte(offset + 0x12);
            GPU2_Temp = GetH2RAMbyte(offset + 0x13);

            // VRM
            VRM_Temp = GetH2RAMbyte(offset + 0x2e);

        }
        /// <summary>
        /// Reads seven voltage rails, the CPU temperature from H2RAM 0xF00 and the PCH temperature
        /// from 0xF01 under the same debounce rules, and the two Super I/O temperatures. Unlike the
        /// X14SAE reader, 29h goes to the peripheral value and 2Ah to the system value. No duties
        /// or extra sensors are read.
        /// </summary>
        private void GetSuperIOC9Z890MW()
        {
            VCPU = (GetSIO(0x22)) * 10.9 / 1000;
            V12 = (GetSIO(0x20)) * 65.4 / 1000;
            V5VCC = (GetSIO(0x21)) * 27.25 / 1000;
            VDIMM = (GetSIO(0x24)) * 10.9 / 1000;
            V33VCC = (GetSIO(0x26)) * 21.8 / 1000;
            VCC3ALW = (GetSIO(0x27)) * 21.8 / 1000;
            VBAT = (GetSIO(0x28)) * 21.8 / 1000;

            // CPU temp
            uint x = GetH2RAMbyte(0xF00);
            if (x < 100 && x > 0)
            {
                TEMPERATURE_CPU = x;
                CPUtempDebounce = 0;
            }
            else
            {
                CPUtempDebounce++;
                if (CPUtempDebounce >= 3)
                {
                    CPUtempDebounce = 3;
                    if (LoggerWorking)
                    {
                        TEMPERATURE_CPU = x;
                        alog.WriteLogDebug(string.Format("CPU is {0}°C", TEMPERATURE_CPU));
                    }
                }
            }
            TEMPERATURE_PERIPHERAL = GetSIO(0x29);        // Super I/O Temperature 1
            TEMPERATURE_SYSTEM = GetSIO(0x2A);        // Super I/O Temperature 2

            if (Features.VPCH_Display)
            {
                x = GetH2RAMbyte(0xF01);
                if (x > 5 && x < 95)
                {
                    TEMPERATURE_PCH = x;
                    PCHtempDebounce = 0;
                    // Returning here has the same effect as falling off the end, since this is the
                    // last step.
                    return;
                }
                else
                {
                    PCHtempDebounce++;
                    if (PCHtempDebounce >= 3)
                    {
                        PCHtempDebounce = 3;
                        if (LoggerWorking)
                        {
                            TEMPERATURE_PCH = x;
                            alog.WriteLogDebug(string.Format("PCH is {0}°C", TEMPERATURE_PCH));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads voltages, the debounced CPU temperature and the Super I/O temperatures, then reads
        /// the three zone duties through ReadACPI command 0x80 at registers 39h–3Bh rather than
        /// from H2RAM.
        /// </summary>
        private void GetSuperIOCARAM5M()
        {
            int presetOption = ThermalPage.thermalpage.FanControlModeBox.ActiveSelectedIndex;
            VCPU = GetSIO(0x22) * 10.9 / 1000;
            V12 = GetSIO(0x20) * 65.4 / 1000;
            V5VCC = GetSIO(0x21) * 27.25 / 1000;
            VDIMM = GetSIO(0x24) * 10.9 / 1000;
            VCC5ALW = GetSIO(0x25) * 27.25 / 1000;
            VCC3ALW = GetSIO(0x27) * 21.8 / 1000;
            VBAT = GetSIO(0x28) * 21.8 / 1000;

            // CPU temp
            uint x = GetH2RAMbyte(0xF00);
            if (x < 100 && x > 0)
            {
                TEMPERATURE_CPU = x;
                CPUtempDebounce = 0;
            }
            else
            {
                CPUtempDebounce++;
                if (CPUtempDebounce >= 3)
                {
                    CPUtempDebounce = 3;
                    if (LoggerWorking)
                    {
                        TEMPERATURE_CPU = x;
                        alog.WriteLogDebug(string.Format("CPU is {0}°C", TEMPERATURE_CPU));
                    }
                }
            }
            TEMPERATURE_SYSTEM = GetSIO(0x29);        // Super I/O Temperature 1
            TEMPERATURE_PERIPHERAL = GetSIO(0x2A);        // Super I/O Temperature 2

            // Zone fans follow this board's FAN_zone table: 0–2 are PWM1, 3 is PWM2 and 4–5 are
            // PWM3. The raw 0–255 duty is scaled to percent with integer division, e.g. 128 × 100
            // / 255 = 50.
            if ((FANrpm[0] | FANrpm[1] | FANrpm[2]) != 0)
            {
                if (presetOption == 2)
                    PWM1_Duty = 100;
                else
                    PWM1_Duty = ReadACPI(0x80, 0x39) * 100 / 255;
            }
            else
            {
                PWM1_Duty = 0;
            }

            if (FANrpm[3] != 0)
            {
                if (presetOption == 2)
                    PWM2_Duty = 100;
                else
                    PWM2_Duty = ReadACPI(0x80, 0x3A) * 100 / 255;
            }
            else
            {
                PWM2_Duty = 0;
            }

            if ((FANrpm[4] | FANrpm[5]) != 0)
            {
                if (presetOption == 2)
                    PWM3_Duty = 100;
                else
                    PWM3_Duty = ReadACPI(0x80, 0x3B) * 100 / 255;
            }
            else
            {
                PWM3_Duty = 0;
            }
        }
        /// <summary>
        /// Reads nine rails, including 23h as VCPU_GT and 25h as V5VSB, plus the debounced CPU
        /// temperature and the Super I/O temperatures. It reads a single PWM1 duty, because all
        /// four fans on this board sit in that zone.
        /// </summary>
        private void GetSuperIOCIPTLKI()
        {
            int presetOption = ThermalPage.thermalpage.FanControlModeBox.ActiveSelectedIndex;
            VCPU = GetSIO(0x22) * 10.9 / 1000;
            V12 = GetSIO(0x20) * 65.4 / 1000;
            V5VCC = GetSIO(0x21) * 27.25 / 1000;
            VCPU_GT = GetSIO(0x23) * 10.9 / 1000;
            VDIMM = GetSIO(0x24) * 10.9 / 1000;
            V5VSB = GetSIO(0x25) * 27.25 / 1000;
            V33VCC = GetSIO(0x26) * 21.8 / 1000;
            VCC3ALW = GetSIO(0x27) * 21.8 / 1000;
            VBAT = GetSIO(0x28) * 21.8 / 1000;

            // CPU temp
            uint x = GetH2RAMbyte(0xF00);
            if (x < 100 && x > 0)
            {
                TEMPERATURE_CPU = x;
                CPUtempDebounce = 0;
            }
            else
            {
                CPUtempDebounce++;
                if(CPUtempDebounce >= 3)
                {
                    CPUtempDebounce = 3;
                    if (LoggerWorking)
                    {
                        TEMPERATURE_CPU = x;
                        alog.WriteLogDebug(string.Format("CPU is {0}°C", TEMPERATURE_CPU));
                    }
                }
                
            }
            TEMPERATURE_SYSTEM = GetSIO(0x29);        // Super I/O Temperature 1
            TEMPERATURE_PERIPHERAL = GetSIO(0x2A);        // Super I/O Temperature 2

            if ((FANrpm[0] | FANrpm[1] | FANrpm[2] | FANrpm[3]) != 0)
            {
                if (presetOption == 2)
                    PWM1_Duty = 100;
                else
                    PWM1_Duty = ReadACPI(0x80, 0x39) * 100 / 255;
            }
            else
            {
                PWM1_Duty = 0;
            }
        }
        /// <summary>
        /// Resets every fan outside the PWM1 zone to Smart customize mode, reference source 1 and
        /// its default curve, which the constructor copied from the Stable table. Nothing is sent
        /// to the controller here; FANSetting does that. ECrefSource advances only for fans that
        /// are not skipped, e.g. if fans 0–3 are skipped, fan 4 resets ECrefSource[0].
        /// </summary>
        public override void ECFAN_setDefault()
        {
            int refidx = 0;
            for (int j = 0; j < fannum; j++)
            {
                if ((FAN_zone[j] & FANZONE.PWM1) != 0)
                    continue;
                FANcustomize_mode[j] = FANMODEcustomize.Smart;
                ECrefSource[refidx] = 1;
                for (int i = 0; i < 4; i++)
                {
                    FAN_degree[j, i] = default_FAN_degree[j, i];
                    FAN_percent[j, i] = default_FAN_percent[j, i];
                }
                refidx++;
            }
        }
        /// <summary>
        /// Restores one fan's mode and Manual duty from the constructor's defaults, then rebuilds
        /// its curve according to that default mode. Customize takes the default curve, Quiet the
        /// Quiet table and Stable the Stable table; other modes leave the curve alone.
        /// </summary>
        public override void FAN_setDefault(int index)
        {
            FAN_mode[index] = default_FAN_mode[index];
            FAN_criticalduty[index] = default_FAN_criticalduty[index];
            if (FAN_mode[index] == FANMODE.Customize)
            {
                for (int i = 0; i < 4; i++) {
                    FAN_degree[index, i] = default_FAN_degree[index, i];
                    FAN_percent[index, i] = default_FAN_percent[index, i];
                }
            }
            else if (FAN_mode[index] == FANMODE.Quiet)
            {
                // Quiet picks the temperature source by position: on seven-fan boards fans 0–3
                // follow CPU and the rest PCH, and otherwise fans 0–1 follow CPU, e.g. fan 3 of a
                // six-fan board follows PCH. This split does not consult default_EC_FAN_source.
                if (fannum == 7)
                {
                    if (index < 4)
                    {
                        EC_FAN_source[index] = ECFANSOURCE.CPU;
                    }
                    else
                    {
                        EC_FAN_source[index] = ECFANSOURCE.PCH;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        FAN_degree[index, i] = Quiet_FAN_degree[index, i];
                        FAN_percent[index, i] = Quiet_FAN_percent[index, i];
                    }
                }
                else
                {
                    if (index < 2)
                    {
                        EC_FAN_source[index] = ECFANSOURCE.CPU;
                    }
                    else
                    {
                        EC_FAN_source[index] = ECFANSOURCE.PCH;
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        FAN_degree[index, i] = Quiet_FAN_degree[index, i];
                        FAN_percent[index, i] = Quiet_FAN_percent[index, i];
                    }
                }
            }
            else if (FAN_mode[index] == FANMODE.Stable)
            {
                // Stable sets the CPU source for every fan.
                EC_FAN_source[index] = ECFANSOURCE.CPU;
                for (int i = 0; i < 4; i++)
                {
                    FAN_degree[index, i] = Stable_FAN_degree[index, i];
                    FAN_percent[index, i] = Stable_FAN_percent[index, i];
                }
            }
        }
        /// <summary>
        /// Asks for a file and writes the current plan as INI text. With the Customize plan it also
        /// writes, for each used fan, a FANctrl{i} section holding Customize, Source and either
        /// Duty (for Manual) or Degree0–3/Percent0–3. FAN_loadProfile reads the same keys.
        /// </summary>
        public override void FAN_saveProfile(FANMODE thermalplan)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dialog.RestoreDirectory = true;
            // ShowDialog returns a nullable bool, so comparing with true treats both Cancel and no
            // result as no save.
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // Deleting first keeps sections from an earlier profile out of the new file,
                    // since INIFile rewrites only the keys it is given; a failed delete is
                    // ignored.
                    if (System.IO.File.Exists(dialog.FileName))
                    {
                        System.IO.File.Delete(dialog.FileName);
                    }
                }
                catch { }


                // Note: INIFile can overwrite existing value
                INIFile.WriteValue("Thermal Profile", "ThermalPlan", (int)thermalplan, dialog.FileName);


                // Only the Customize plan stores per-fan data; the other plans are rebuilt from
                // tables on load.
                if (thermalplan == FANMODE.Customize)
                {
                    int refidx = 0;
                    for (int i = 0; i < fannum; i++)
                    {
                        if (FAN_mode[i] != FANMODE.NoUse)
                        {
                            string str = string.Format("FANctrl{0}", i);
                            INIFile.WriteValue(str, "Customize", (int)FANcustomize_mode[i], dialog.FileName);
                            // With four-point EC customize, PWM1 fans stop after the Customize
                            // key, and Source comes from ECrefSource, which advances only for fans
                            // that get this far. Without it, Source is the fan's own
                            // EC_FAN_source.
                            if (Features.ECFanCustomize4p == true)
                            {
                                if ((FAN_zone[i] & FANZONE.PWM1) != 0)
                                    continue;
                                INIFile.WriteValue(str, "Source", ECrefSource[refidx++], dialog.FileName);
                            }
                            else
                            {
                                INIFile.WriteValue(str, "Source", (int)EC_FAN_source[i], dialog.FileName);
                            }
                            if (FANcustomize_mode[i] == FANMODEcustomize.Manual)
                            {
                                INIFile.WriteValue(str, "Duty", FAN_criticalduty[i], dialog.FileName);
                            }
                            else
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    string strDegree = string.Format("Degree{0}", j);
                                    string strPercent = string.Format("Percent{0}", j);

                                    if (FAN_mode[i] == FANMODE.Customize)
                                    {
                                        INIFile.WriteValue(str, strDegree, FAN_degree[i, j], dialog.FileName);
                                        INIFile.WriteValue(str, strPercent, FAN_percent[i, j], dialog.FileName);
                                    }
                                }
                            }
                        }
                    }
                }
                // Written last; FAN_loadProfile refuses any file whose Note differs, so a save
                // that stops early cannot be loaded.
                INIFile.WriteValue("Thermal Profile", "Note", "Don't modify", dialog.FileName);
            }
        }
        /// <summary>
        /// Reads a file written by FAN_saveProfile, returns its plan number through thermalplan and
        /// sets every used fan's mode to it. Plan 3 loads each fan's customize settings with
        /// clamping, while plans 0, 1 and 2 restore the Quiet, Stable or full-speed curve and the
        /// default source. Nothing is sent to the controller here.
        /// </summary>
        public override void FAN_loadProfile(ref int thermalplan)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == true)
            {
                // The marker is checked before thermalplan is touched, so a rejected file leaves
                // the caller's value unchanged.
                if ((string)(INIFile.ReadValue("Thermal Profile", "Note", dialog.FileName)) != "Don't modify")
                {
                    return;
                }

                // The number is compared with the literals 0–3 below, while FAN_mode receives it
                // cast to FANMODE.
                thermalplan = INIFile.ReadInt("Thermal Profile", "ThermalPlan", dialog.FileName);

                int refidx = 0;
                for (int i = 0; i < fannum; i++)
                {
                    if (FAN_mode[i] != FANMODE.NoUse)
                    {
                        FAN_mode[i] = (FANMODE)thermalplan;
                        if (thermalplan == 3)
                        {
                            string str = string.Format("FANctrl{0}", i);
                            FANcustomize_mode[i] = (FANMODEcustomize)INIFile.ReadInt(str, "Customize", dialog.FileName);
                            if (Features.ECFanCustomize4p == true)
                            {
                                // PWM1 fans keep only the Customize value and use up no
                                // ECrefSource slot.
                                if ((FAN_zone[i] & FANZONE.PWM1) != 0)
                                    continue;
                                ECrefSource[refidx++] = (ushort)INIFile.ReadInt(str, "Source", dialog.FileName);
                                if (FANcustomize_mode[i] == FANMODEcustomize.Manual)
                                {
                                    FAN_criticalduty[i] = INIFile.ReadInt(str, "Duty", dialog.FileName);
                                    // The duty is clamped to LOWEST_DUTY..100, e.g. 120 becomes
                                    // 100. The curve then becomes a flat line at that duty over
                                    // 20/50/70/100 degrees, the same shape FANSetting writes for
                                    // Manual.
                                    if (FAN_criticalduty[i] < LOWEST_DUTY)
                                        FAN_criticalduty[i] = LOWEST_DUTY;
                                    else if (FAN_criticalduty[i] > 100)
                                        FAN_criticalduty[i] = 100;
                                    FAN_degree[i, 0] = 20;
                                    FAN_degree[i, 1] = 50;
                                    FAN_degree[i, 2] = 70;
                                    FAN_degree[i, 3] = 100;
                                    FAN_percent[i, 0] = FAN_criticalduty[i];
                                    FAN_percent[i, 1] = FAN_criticalduty[i];
                                    FAN_percent[i, 2] = FAN_criticalduty[i];
                                    FAN_percent[i, 3] = FAN_criticalduty[i];
                                }
                                else
                                {
                                    for (int j = 0; j < 4; j++)
                                    {
                                        string strDegree = string.Format("Degree{0}", j);
                                        string strPercent = string.Format("Percent{0}", j);
                                        if (FAN_mode[i] == FANMODE.Customize)
                                        {
                                            FAN_degree[i, j] = INIFile.ReadInt(str, strDegree, dialog.FileName);
                                            FAN_percent[i, j] = INIFile.ReadInt(str, strPercent, dialog.FileName);
                                            // Each point is clamped to 5..100 degrees and
                                            // LOWEST_DUTY..100 duty, then raised to at least the
                                            // previous point. Example: degrees 60, 40, 80, 120
                                            // become 60, 60, 80, 100.
                                            if (FAN_degree[i, j] < 5)
                                                FAN_degree[i, j] = 5;
                                            else if (FAN_degree[i, j] > 100)
                                                FAN_degree[i, j] = 100;
                                            if (FAN_percent[i, j] < LOWEST_DUTY)
                                                FAN_percent[i, j] = LOWEST_DUTY;
                                            else if (FAN_percent[i, j] > 100)
                                                FAN_percent[i, j] = 100;
                                            if (j > 0)
                                            {
                                                if (FAN_degree[i, j] < FAN_degree[i, j - 1])
                                                    FAN_degree[i, j] = FAN_degree[i, j - 1];
                                                if (FAN_percent[i, j] < FAN_percent[i, j - 1])
                                                    FAN_percent[i, j] = FAN_percent[i, j - 1];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                EC_FAN_source[i] = (ECFANSOURCE)INIFile.ReadInt(str, "Source", dialog.FileName);

                                // Outside the four-point path, Manual only clamps the duty and
                                // leaves the curve arrays as they were.
                                if (FANcustomize_mode[i] == FANMODEcustomize.Manual)
                                {
                                    FAN_criticalduty[i] = INIFile.ReadInt(str, "Duty", dialog.FileName);
                                    if (FAN_criticalduty[i] < LOWEST_DUTY)
                                        FAN_criticalduty[i] = LOWEST_DUTY;
                                    else if (FAN_criticalduty[i] > 100)
                                        FAN_criticalduty[i] = 100;
                                }
                                else
                                {
                                    // With IsUseEC, only points 0 and 3 are ordered against each
                                    // other, matching the two points the BRAM2 path of FANSetting
                                    // sends. Example: degrees 70, 40, 50, 60 keep 40 and 50 and
                                    // raise point 3 to 70.
                                    if (Features.IsUseEC == true)
                                    {
                                        for (int j = 0; j < 4; j++)
                                        {
                                            string strDegree = string.Format("Degree{0}", j);
                                            string strPercent = string.Format("Percent{0}", j);

                                            if (FAN_mode[i] == FANMODE.Customize)
                                            {
                                                FAN_degree[i, j] = INIFile.ReadInt(str, strDegree, dialog.FileName);
                                                FAN_percent[i, j] = INIFile.ReadInt(str, strPercent, dialog.FileName);
                                                if (FAN_degree[i, j] < 5)
                                                    FAN_degree[i, j] = 5;
                                                else if (FAN_degree[i, j] > 100)
                                                    FAN_degree[i, j] = 100;
                                                if (FAN_percent[i, j] < LOWEST_DUTY)
                                                    FAN_percent[i, j] = LOWEST_DUTY;
                                                else if (FAN_percent[i, j] > 100)
                                                    FAN_percent[i, j] = 100;
                                            }
                                        }
                                        if (FAN_degree[i, 3] < FAN_degree[i, 0])
                                            FAN_degree[i, 3] = FAN_degree[i, 0];
                                        if (FAN_percent[i, 3] < FAN_percent[i, 0])
                                            FAN_percent[i, 3] = FAN_percent[i, 0];
                                    }
                                    else
                                    {
                                        // Without IsUseEC, all four points are made
                                        // non-decreasing, as in the four-point path.
                                        for (int j = 0; j < 4; j++)
                                        {
                                            string strDegree = string.Format("Degree{0}", j);
                                            string strPercent = string.Format("Percent{0}", j);

                                            if (FAN_mode[i] == FANMODE.Customize)
                                            {
                                                FAN_degree[i, j] = INIFile.ReadInt(str, strDegree, dialog.FileName);
                                                FAN_percent[i, j] = INIFile.ReadInt(str, strPercent, dialog.FileName);
                                                if (FAN_degree[i, j] < 5)
                                                    FAN_degree[i, j] = 5;
                                                else if (FAN_degree[i, j] > 100)
                                                    FAN_degree[i, j] = 100;
                                                if (FAN_percent[i, j] < LOWEST_DUTY)
                                                    FAN_percent[i, j] = LOWEST_DUTY;
                                                else if (FAN_percent[i, j] > 100)
                                                    FAN_percent[i, j] = 100;
                                                if (j > 0)
                                                {
                                                    if (FAN_degree[i, j] < FAN_degree[i, j - 1])
                                                        FAN_degree[i, j] = FAN_degree[i, j - 1];
                                                    if (FAN_percent[i, j] < FAN_percent[i, j - 1])
                                                        FAN_percent[i, j] = FAN_percent[i, j - 1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (thermalplan == 0)  // Quiet
                        {
                            // Quiet and Stable restore the board's default source, not the CPU/PCH
                            // split that FAN_setDefault uses.
                            EC_FAN_source[i] = default_EC_FAN_source[i];
                            for (int j = 0; j < 4; j++)
                            {
                                FAN_degree[i, j] = Quiet_FAN_degree[i, j];
                                FAN_percent[i, j] = Quiet_FAN_percent[i, j];
                            }
                        }
                        else if (thermalplan == 1)  // Stable
                        {
                            EC_FAN_source[i] = default_EC_FAN_source[i];
                            for (int j = 0; j < 4; j++)
                            {
                                FAN_degree[i, j] = Stable_FAN_degree[i, j];
                                FAN_percent[i, j] = Stable_FAN_percent[i, j];
                            }
                        }
                        else if (thermalplan == 2) // FullSpeed
                        {
                            // Full speed is a flat 100 % duty at 0, 50, 75 and 100 degrees.
                            EC_FAN_source[i] = default_EC_FAN_source[i];
                            FAN_degree[i, 0] = 0;
                            FAN_percent[i, 0] = 100;

                            FAN_degree[i, 1] = 50;
                            FAN_percent[i, 1] = 100;

                            FAN_degree[i, 2] = 75;
                            FAN_percent[i, 2] = 100;

                            FAN_degree[i, 3] = 100;
                            FAN_percent[i, 3] = 100;
                        }
                    }
                }
            }
        }
    }
}
