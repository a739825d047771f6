/*
 * Drives a hardware monitor chip through banked registers. Every access first calls Select_Bank
 * and then SetSIO or GetSIO, because the same register address means different things in different
 * banks. The chip is used to program fan curves, read temperatures, fan tach counts and voltages,
 * and save or load fan profiles as INI files. ConfigSetting or FAN_loadProfile fills the shared
 * per-fan arrays (FAN_mode, FAN_degree, FAN_percent, FANcustomize_mode, FAN_source,
 * FAN_criticalduty). FANSetting(index) then writes one fan's arrays to the chip, so the arrays
 * must be ready before it is called. The constructor picks the voltage-reading layout once, and
 * GetVoltages reuses it on every poll.
 */
using System;
using VellaTia.HardwareFeatures;
using IntelOverclockingSDK;
using System.Threading;  

namespace VellaTia.SIO
{
    /// <summary>
    /// Each fan index 0..4 is used across all the per-fan arrays below, so an index means the same
    /// fan in FANName, FAN_mode, FANOUT_bank, FANorder and the rpm arrays.
    /// </summary>
    public class NCT6792DB : SIO
    {
        /// <summary>
        /// Takes no arguments and returns nothing, so each board-specific voltage method can be
        /// wrapped in the same delegate.
        /// </summary>
        private delegate void GetVoltageDelegate();
        /// <summary>
        /// Debug log that gets abnormal temperature readings and fans that drop below 200 RPM, but
        /// only while LoggerWorking is set.
        /// </summary>
        logDebug alog;

        MainWindow win;
        /// <summary>
        /// Set once in the constructor from Features.VoltagePinOut and called by GetVoltages on
        /// every poll.
        /// </summary>
        GetVoltageDelegate GetVoltageByCfg;
        /// <summary>
        /// Count how many temperature reads in a row fell outside the accepted range. Each is reset
        /// to 0 by a good read and capped at 3.
        /// </summary>
        int CPUtempDebounce, PCHtempDebounce;

        /// <summary>
        /// Animation levels passed to MainWindow.SetFANRotateSpeed and stored in FANrpmState, so
        /// the UI is told only when a fan's level changes.
        /// </summary>
        const int FanSpeedFast = 4;
        const int FanSpeedNormal = 2;
        const int FanSpeedSlow = 1;
        const int FanSpeedSTOP = 0;
        /// <summary>
        /// Thresholds in GetFANRPM: 2800 RPM or more is Fast, 1600 to 2799 is Normal, 1 to 1599 is
        /// Slow and 0 is STOP.
        /// </summary>
        const int FanSpeedHighRPM = 2800;
        const int FanSpeedLowRPM = 1600;

        /// <summary>
        /// Display text for each fan, padded to five characters and copied to FAN0..FAN4. A fan
        /// whose tach read is rejected keeps its previous text.
        /// </summary>
        string[] FAN = new string[5];

        /// <summary>
        /// Serialises the tach register reads. In this class only GetFANRPM takes this lock.
        /// </summary>
        object mlock = new object();

        public NCT6792DB(MainWindow _this)
        {
            win = _this;

            // The name order matches the fan index used everywhere else, and GetFANRPM uses these
            // names in its low-RPM log messages.
            FANName = new string[] {
                //BIOS--RealName
                //FAN1--CPU_FAN1
                "CPU__FAN1",
                //FAN6--CPU_OPT
                "CPU__FAN2",
                //FAN3--SYS_FAN1
                "SYS__FAN1",
                //FAN2--SYS_FAN2
                "SYS__FAN2",
                //FAN4--SYS_FAN3
                "SYS__FAN3"
            };

            FAN_mode = new FANMODE[5];
            FANcustomize_mode = new FANMODEcustomize[5];
            // Default curves have four points per fan: ascending temperatures in degrees, each
            // paired with a duty in percent.
            FAN_degree = new double[,] { { 40, 55, 70, 80 }, { 40, 55, 70, 80 }, { 40, 55, 70, 80 }, { 40, 55, 70, 80 }, { 40, 55, 70, 80 } };
            FAN_percent = new double[,] { { 20, 40, 65, 100 }, { 20, 40, 65, 100 }, { 20, 40, 65, 100 }, { 20, 40, 65, 100 }, { 20, 40, 65, 100 } };
            FAN_criticalduty = new int[] { 50, 50, 50, 50, 50 };

            //Quiet
            Quiet_FAN_degree = new double[,] { { 50, 60, 70, 90 }, { 50, 60, 70, 90 }, { 50, 60, 70, 90 }, { 50, 60, 70, 90 }, { 50, 60, 70, 90 } };
            Quiet_FAN_percent = new double[,] { { 20, 40, 60, 100 }, { 20, 40, 60, 100 }, { 20, 40, 60, 100 }, { 20, 40, 60, 100 }, { 20, 40, 60, 100 } };
            //Stable
            Stable_FAN_degree = new double[,] { { 50, 65, 75, 90 }, { 50, 65, 75, 90 }, { 50, 65, 75, 90 }, { 50, 65, 75, 90 }, { 50, 65, 75, 90 } };
            Stable_FAN_percent = new double[,] { { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 }, { 20, 50, 70, 100 } };

            FAN_source = new FANSOURCE[5];

            // Maps fan index to the register bank that holds that fan output's curve. FANSetting
            // selects this bank before writing points at 0x21..0x24 and 0x27..0x2A, and
            // ConfigSetting loops over all five banks. For example, index 0 uses bank 0x02 and
            // index 2 uses bank 0x03.
            FANOUT_bank = new uint[] 
            {
                //BIOS
                //FAN1--CPU_FAN1
                //FAN6--CPU_OPT
                //FAN3--SYS_FAN1
                //FAN2--SYS_FAN2
                //FAN4--SYS_FAN3

                //SIO: Real
                //FAN1--SYS_FAN1
                //FAN2--SYS_FAN2
                //FAN3--CPU_FAN1
                //FAN4--NA
                //FAN5--NA
                //FAN6--CPU_OPT
                //FAN7--NA
                0x02, //FAN1
                0x01, //FAN2
                0x03, //FAN3
                0x08, //FAN4
                0x09, //FAN5

                //Bank0x02, Address 0xA2/A3 FANOUT1
                //Bank0x01, Address 0xA2/A3 FANOUT2
                //Bank0x03, Address 0xA2/A3 FANOUT3
                //Bank0x08, Address 0xA2/A3 FANOUT4
                //Bank0x09, Address 0xA2/A3 FANOUT5
            };

            // Maps fan index to a tach register pair in bank 0x04 as 0xC0 + FANorder[i] * 2. Index
            // 0 maps to 1, so it reads 0xC2/0xC3, and index 1 maps to 0, so it reads 0xC0/0xC1.
            FANorder = new uint[] { 1, 0, 2, 3, 4 };//read FANcfg1 order

            // An identity map whose values index the XTU setting-id tables in ConfigSetting. Its
            // length also bounds the curve-repair loops.
            BIOSFANorder = new uint[]
            {
                0,
                1,
                2,
                3,
                4
            };

            // Array.Clone of value-type arrays gives independent copies, so later edits to the
            // live FAN_* arrays don't touch the defaults that FAN_setDefault restores.
            try
            {
                default_FAN_mode = (FANMODE[])FAN_mode.Clone();
                default_FAN_degree = (double[,])FAN_degree.Clone();
                default_FAN_percent = (double[,])FAN_percent.Clone();
                default_FAN_criticalduty = (int[])FAN_criticalduty.Clone();
            }
            catch { }

            // Builds one log file name per day, "Info" plus the current month, day and year plus
            // ".log".
            string file = string.Format("Info{0}.log", DateTime.Now.ToString("MMddyyyy"));
            alog = new logDebug(file);

            // Chooses which register layout GetVoltages reads. Any configuration not matched here
            // falls back to GetVoltagesOld.
            if(Features.VoltagePinOut == Features.VoltagePinOutCfg.C9Z490PG)
            {
                GetVoltageByCfg = delegate { GetVoltagesC9Z490PG(); };
            }
            else if(Features.VoltagePinOut == Features.VoltagePinOutCfg.X12SAE)
            {
                GetVoltageByCfg = delegate { GetVoltagesX12SAE(); };
            }
            else if(Features.VoltagePinOut == Features.VoltagePinOutCfg.X12SAEM)
            {
                GetVoltageByCfg = delegate { GetVoltagesX12SAEM(); };
            }
            else
            {
                GetVoltageByCfg = delegate { GetVoltagesOld(); };
            }
        }

        /// <summary>
        /// Writes the same value to registers 0xEC, 0xED and 0xEE in bank 0x00.
        /// </summary>
        public override void SetVirtualTemperature(uint temperature)
        {
            Select_Bank(0x00);
            SetSIO(0xEC, temperature);
            SetSIO(0xED, temperature);
            SetSIO(0xEE, temperature);
        }

        /// <summary>
        /// Writes one fan's curve, temperature source and control registers into its own bank.
        /// index must be 0..4, and the arrays must already hold the wanted values, normally set by
        /// ConfigSetting or FAN_loadProfile.
        /// </summary>
        public override void FANSetting(int index)
        {
            // A fan marked NoUse gets no register writes at all, so its hardware settings stay as
            // they were.
            if (FAN_mode[index] == FANMODE.NoUse) return;

            Select_Bank((uint)FANOUT_bank[index]);

            // Writes four curve points: temperature to 0x21+i and duty to 0x27+i. The duty is
            // scaled from percent to 0..255 with integer math after the cast, so 40% gives
            // 40*255/100 = 102 and 65% gives 165.
            for (int i = 0; i < 0x04; ++i)
            {
                if (FAN_mode[index] == FANMODE.Quiet)
                {
                    SetSIO((uint)(0x21 + i), (uint)Quiet_FAN_degree[index, i]);//Thermal point1
                    SetSIO((uint)(0x27 + i), (uint)Quiet_FAN_percent[index, i] * 0xFF / 100);//Critical duty point 1
                }
                else if (FAN_mode[index] == FANMODE.Stable)
                {
                    SetSIO((uint)(0x21 + i), (uint)Stable_FAN_degree[index, i]);//Thermal point1
                    SetSIO((uint)(0x27 + i), (uint)Stable_FAN_percent[index, i] * 0xFF / 100);//Critical duty point 1
                }
                else if (FAN_mode[index] == FANMODE.FullSpeed)
                {
                    // Full speed uses fixed points of 20 degrees (0x14) and then 100 degrees
                    // (0x64), all at duty 0xFF, and does not use the FAN_degree or FAN_percent
                    // arrays.
                    if (i == 0)
                        SetSIO((uint)(0x21 + i), 0x14);//Thermal point1
                    else
                        SetSIO((uint)(0x21 + i), 0x64);//Thermal point1

                    SetSIO((uint)(0x27 + i), 0xFF);//Critical duty point 1

                }
                else if (FAN_mode[index] == FANMODE.Customize)
                {
                    // Only the Temperature sub-mode writes the user curve here. The Manual
                    // sub-mode writes nothing in this loop and is handled below.
                    if (FANcustomize_mode[index] == FANMODEcustomize.Temperature)
                    {
                        SetSIO((uint)(0x21 + i), (uint)FAN_degree[index, i]);//Thermal point1
                        SetSIO((uint)(0x27 + i), (uint)FAN_percent[index, i] * 0xFF / 100);//Critical duty point 1
                    }
                }
            }

            // Manual mode writes a flat curve at fixed temperatures 20, 40, 60 and 90 (0x14, 0x28,
            // 0x3C, 0x5A), all at the same duty. For example, a duty of 50 gives 50*255/100 = 127
            // at every point.
            if (FAN_mode[index] == FANMODE.Customize)
            {
                if (FANcustomize_mode[index] == FANMODEcustomize.Manual)
                {
                    {
                        SetSIO(0x21, 0x14);
                        SetSIO(0x27, (uint)(FAN_criticalduty[index] * 0xFF / 100));
                        SetSIO(0x22, 0x28);
                        SetSIO(0x28, (uint)(FAN_criticalduty[index] * 0xFF / 100));
                        SetSIO(0x23, 0x3C);
                        SetSIO(0x29, (uint)(FAN_criticalduty[index] * 0xFF / 100));
                        SetSIO(0x24, 0x5A);
                        SetSIO(0x2A, (uint)(FAN_criticalduty[index] * 0xFF / 100));
                    }
                }
            }

            // Waits 200 ms after the curve writes and before the source and control writes. This
            // blocks the calling thread.
            Thread.Sleep(200);

            // In Quiet mode the source depends on the fan index: fans 0 and 1 get 0x10 and fans 2
            // to 4 get 0x12. These are the same values the Customize CPU and PCH sources write.
            if (FAN_mode[index] == FANMODE.Quiet)
            {
                if (index < 2)
                    SetSIO(0x00, 0x10); //USE CPU FAN
                else
                    SetSIO(0x00, 0x12); //USE CPU OPT FAN
            }
            else
            {
                if (FAN_mode[index] == FANMODE.Customize)
                {
                    // A FANSOURCE value not listed in this switch writes nothing to register 0x00,
                    // so the register keeps its earlier value.
                    switch (FAN_source[index])
                    {
                        case FANSOURCE.CPU:
                            SetSIO(0x00, 0x10);
                            break;

                        case FANSOURCE.PCH:
                            SetSIO(0x00, 0x12);
                            break;

                        case FANSOURCE.System:
                            SetSIO(0x00, 0x02);
                            break;

                        case FANSOURCE.Peripheral:
                            SetSIO(0x00, 0x01);
                            break;

                        case FANSOURCE.ExtGPU:
                            SetSIO(0x00, 0x1F);
                            break;
                    }
                }
                else
                    SetSIO(0x00, 0x10); //USE CPU FAN
            }

            // Written last for every fan that gets past the NoUse check, whatever its mode.
            SetSIO(0x02, 0x45);
        }

        /// <summary>
        /// Resets control registers, applies the chosen plan to every used fan and, for Customize,
        /// loads the curves and repairs them. It writes no curve points; FANSetting must be called
        /// per fan afterwards.
        /// </summary>
        public override void ConfigSetting(FANMODE thermalplan, XTU xtu, ThermalPage thermalpage)
        {
            // Clears registers 0x00 through 0x06 in bank 0x06.
            Select_Bank(0x06);
            SetSIO(0x00, 0x00);
            for (uint i = 0x01; i <= 0x05; ++i)
                SetSIO(i, 0x00);
            SetSIO(0x06, 0x00);

            // For each fan bank, clears 0x38, 0x03 and 0x04 and sets 0x66 to 0x11 before any curve
            // is written.
            for (int index = 0; index < FANOUT_bank.Length; ++index)
            {
                Select_Bank((uint)FANOUT_bank[index]);
                SetSIO(0x38, 0x00);
                SetSIO(0x03, 0x00);
                SetSIO(0x04, 0x00);
                SetSIO(0x66, 0x11);
            }

            // Fans marked NoUse keep that mode, so a plan change never enables an unused fan
            // output.
            for (int i = 0; i < FAN_mode.Length; i++)
            {
                if (FAN_mode[i] != FANMODE.NoUse)
                    FAN_mode[i] = thermalplan;
            }

            // Only the Customize plan reads settings from XTU and repairs curves. Other plans keep
            // their arrays and get fixed values in FANSetting.
            if (thermalplan == FANMODE.Customize)
            {

                if (Features.OCSupport)
                {
                    #region O.S.F.T.

                    // Converts each XTU sensor value to FANSOURCE and sets the matching thermal
                    // page combo box. This relies on each box's item order following the enum
                    // values.
                    FAN_source[0] = (FANSOURCE)(int)(xtu.GetXTU(XTU.FanReferenceSensor_Id[BIOSFANorder[0]]));

                    thermalpage.TsourceBox0.SelectedIndex = (int)FAN_source[0];

                    FAN_source[1] = (FANSOURCE)(int)(xtu.GetXTU(XTU.FanReferenceSensor_Id[BIOSFANorder[1]]));

                    thermalpage.TsourceBox1.SelectedIndex = (int)FAN_source[1];

                    FAN_source[2] = (FANSOURCE)(int)(xtu.GetXTU(XTU.FanReferenceSensor_Id[BIOSFANorder[2]]));

                    thermalpage.TsourceBox2.SelectedIndex = (int)FAN_source[2];

                    FAN_source[3] = (FANSOURCE)(int)(xtu.GetXTU(XTU.FanReferenceSensor_Id[BIOSFANorder[3]]));

                    thermalpage.TsourceBox3.SelectedIndex = (int)FAN_source[3];

                    FAN_source[4] = (FANSOURCE)(int)(xtu.GetXTU(XTU.FanReferenceSensor_Id[BIOSFANorder[4]]));

                    thermalpage.TsourceBox4.SelectedIndex = (int)FAN_source[4];

                    // Each fan's four temperatures and four duties come from four consecutive XTU
                    // setting ids, starting at that fan's FanTemperature_Id and FanPWM_Id entries.
                    for (int i = 0; i < BIOSFANorder.Length; ++i)
                    {
                        FAN_degree[i, 0] = (double)xtu.GetXTU(XTU.FanTemperature_Id[BIOSFANorder[i]]);
                        FAN_degree[i, 1] = (double)xtu.GetXTU(XTU.FanTemperature_Id[BIOSFANorder[i]] + 1);
                        FAN_degree[i, 2] = (double)xtu.GetXTU(XTU.FanTemperature_Id[BIOSFANorder[i]] + 2);
                        FAN_degree[i, 3] = (double)xtu.GetXTU(XTU.FanTemperature_Id[BIOSFANorder[i]] + 3);

                        FAN_percent[i, 0] = (double)xtu.GetXTU(XTU.FanPWM_Id[BIOSFANorder[i]]);
                        FAN_percent[i, 1] = (double)xtu.GetXTU(XTU.FanPWM_Id[BIOSFANorder[i]] + 1);
                        FAN_percent[i, 2] = (double)xtu.GetXTU(XTU.FanPWM_Id[BIOSFANorder[i]] + 2);
                        FAN_percent[i, 3] = (double)xtu.GetXTU(XTU.FanPWM_Id[BIOSFANorder[i]] + 3);
                    }
                    #endregion
                }

                //To avoid setting the same thermal point
                //ex: FAN_degree[idx,0] = FAN_degree[idx,1] = FAN_degree[idx,2] = FAN_degree[idx,3] = 49
                for (int idx = 0; idx < BIOSFANorder.Length; ++idx)
                {
                    // All four temperatures equal. Below 85 the points are spread upward in steps
                    // of 5, so 49 becomes 49, 54, 59, 64. At 85 or above they are spread downward
                    // from the last point, so 90 becomes 75, 80, 85, 90.
                    if (FAN_degree[idx, 0] == FAN_degree[idx, 1] && FAN_degree[idx, 1] == FAN_degree[idx, 2] && FAN_degree[idx, 2] == FAN_degree[idx, 3])
                    {
                        if (FAN_degree[idx, 0] < 85)
                        {
                            FAN_degree[idx, 1] = FAN_degree[idx, 0] + 5;
                            FAN_degree[idx, 2] = FAN_degree[idx, 1] + 5;
                            FAN_degree[idx, 3] = FAN_degree[idx, 2] + 5;
                        }
                        else
                        {
                            FAN_degree[idx, 2] = FAN_degree[idx, 3] - 5;
                            FAN_degree[idx, 1] = FAN_degree[idx, 2] - 5;
                            FAN_degree[idx, 0] = FAN_degree[idx, 1] - 5;
                        }
                    }
                    else if (FAN_degree[idx, 0] == FAN_degree[idx, 1] && FAN_degree[idx, 1] == FAN_degree[idx, 2])
                    {
                        // First three equal. If the last point leaves room, the middle two move
                        // up: 40,40,40,70 becomes 40,45,50,70. Otherwise, if the upper bound
                        // allows, the last point moves too: 40,40,40,50 becomes 40,45,50,55.
                        // Otherwise points 0 and 1 step down from point 2: 90,90,90,95 becomes
                        // 80,85,90,95.
                        if (FAN_degree[idx, 0] + 15 <= FAN_degree[idx, 3])
                        {
                            FAN_degree[idx, 1] = FAN_degree[idx, 0] + 5;
                            FAN_degree[idx, 2] = FAN_degree[idx, 1] + 5;
                        }
                        else if (FAN_degree[idx, 2] + 15 <= 100)
                        {
                            FAN_degree[idx, 1] = FAN_degree[idx, 0] + 5;
                            FAN_degree[idx, 2] = FAN_degree[idx, 1] + 5;
                            FAN_degree[idx, 3] = FAN_degree[idx, 2] + 5;
                        }
                        else
                        {
                            FAN_degree[idx, 1] = FAN_degree[idx, 2] - 5;
                            FAN_degree[idx, 0] = FAN_degree[idx, 1] - 5;
                        }
                    }
                    else if (FAN_degree[idx, 1] == FAN_degree[idx, 2] && FAN_degree[idx, 2] == FAN_degree[idx, 3])
                    {
                        // Last three equal. If the first point leaves room, points 1 and 2 step
                        // down from point 3: 30,70,70,70 becomes 30,60,65,70. Otherwise, if within
                        // 100, points 2 and 3 step up: 60,65,65,65 becomes 60,65,70,75. Otherwise
                        // all step down: 92,95,95,95 becomes 80,85,90,95. Other equal pairs are
                        // left unchanged.
                        if (FAN_degree[idx, 3] - 15 >= FAN_degree[idx, 0])
                        {
                            FAN_degree[idx, 2] = FAN_degree[idx, 3] - 5;
                            FAN_degree[idx, 1] = FAN_degree[idx, 2] - 5;
                        }
                        else if (FAN_degree[idx, 1] + 10 <= 100)
                        {
                            FAN_degree[idx, 2] = FAN_degree[idx, 1] + 5;
                            FAN_degree[idx, 3] = FAN_degree[idx, 2] + 5;
                        }
                        else
                        {
                            FAN_degree[idx, 2] = FAN_degree[idx, 3] - 5;
                            FAN_degree[idx, 1] = FAN_degree[idx, 2] - 5;
                            FAN_degree[idx, 0] = FAN_degree[idx, 1] - 5;
                        }
                    }
                }

                for (int idx = 0; idx < BIOSFANorder.Length; ++idx)
                {
                    // Four equal duties are treated as a fixed duty. The fan is switched to Manual
                    // with that percent, so FANSetting writes the flat Manual curve. This loop
                    // never switches a fan back to Temperature.
                    if (FAN_percent[idx, 0] == FAN_percent[idx, 1] && FAN_percent[idx, 0] == FAN_percent[idx, 2] && FAN_percent[idx, 0] == FAN_percent[idx, 3])
                    {
                        FANcustomize_mode[idx] = FANMODEcustomize.Manual;

                        FAN_criticalduty[idx] = (int)FAN_percent[idx, 0];
                    }
                }
            }

        }

        /// <summary>
        /// Reads register 0x4F twice in bank 0x00: once with 0x4E set to 0x80 for the high byte,
        /// then with 0x4E set to 0x00 for the low byte. High 0x12 and low 0x34 give VendorID
        /// 0x1234.
        /// </summary>
        public override void GetChipID()
        {
            Select_Bank(0x00);
            SetSIO(0x4E, 0x80);
            VendorID = (uint)(GetSIO(0x4F) * 256);
            SetSIO(0x4E, 0x00);
            VendorID += (uint)GetSIO(0x4F);
            ChipID = (uint)GetSIO(0x58);
        }

        /// <summary>
        /// Updates the shared temperature fields from banks 0x07 and 0x04. Readings are only
        /// accepted when in range (CPU 1..99, PCH 6..94). A rejected reading keeps the previous
        /// value until three have come in a row. Even then it is published and logged only while
        /// LoggerWorking is set.
        /// </summary>
        public override void GetTemperature()
        {
            Select_Bank(0x07);
            uint readtemp = (uint)GetSIO(0x20);
            if (readtemp < 100 && readtemp > 0)
            {
                TEMPERATURE_CPU = readtemp;
                CPUtempDebounce = 0;
            }
            else
            {
                // Each rejected CPU reading raises the count. The cap at 3 keeps it from growing
                // without limit while the sensor keeps reading out of range.
                CPUtempDebounce++;
                if (CPUtempDebounce >= 3) //debounce works
                {
                    CPUtempDebounce = 3;
                    if (LoggerWorking)
                    {
                        TEMPERATURE_CPU = readtemp;
                        alog.WriteLogDebug(string.Format("CPU is {0}°C", TEMPERATURE_CPU));
                    }
                }
            }

            // Peripheral and system temperatures are taken as read, with no range check or
            // debounce.
            Select_Bank(0x04);
            TEMPERATURE_PERIPHERAL = (uint)GetSIO(0x90);
            TEMPERATURE_SYSTEM = (uint)GetSIO(0x91);

            if (Features.VPCH_Display) //virtual PCH as PCIE SSD temp monitor
            {
                // Bank 0x04 is still selected, so register 0x00 is read from bank 0x04 here.
                readtemp = (uint)GetSIO(0x00);
                if (readtemp > 5 && readtemp < 95)
                {
                    TEMPERATURE_PCH = readtemp;
                    PCHtempDebounce = 0;
                }
                else
                {
                    PCHtempDebounce++;
                    if (PCHtempDebounce >= 3) //debounce works
                    {
                        PCHtempDebounce = 3;
                        if (LoggerWorking)
                        {
                            TEMPERATURE_PCH = readtemp;
                            alog.WriteLogDebug(string.Format("PCH is {0}°C", TEMPERATURE_PCH));
                        }
                    }
                }
            }

            // AUXTIN0 Water Temperature
            TEMPERATURE_TH = (uint)GetSIO(0x94);
        }

        /// <summary>
        /// Works like GetTemperature, except the peripheral temperature comes from register 0x27 in
        /// bank 0x00. It then switches back to bank 0x04 for the system, PCH and 0x94 reads. It
        /// shares the debounce counters with GetTemperature, so calling both in turn mixes their
        /// counts.
        /// </summary>
        internal void ReadTemperature()
        {
            Select_Bank(0x07);
            uint readtemp = (uint)GetSIO(0x20);
            if (readtemp < 100 && readtemp > 0)
            {
                TEMPERATURE_CPU = readtemp;
                CPUtempDebounce = 0;
            }
            else
            {
                CPUtempDebounce++;
                if (CPUtempDebounce >= 3) //debounce works
                {
                    CPUtempDebounce = 3;
                    if (LoggerWorking)
                    {
                        TEMPERATURE_CPU = readtemp;
                        alog.WriteLogDebug(string.Format("CPU is {0}°C", TEMPERATURE_CPU));
                    }
                }
            }
            //PCHTSI
            Select_Bank(0x00);
            TEMPERATURE_PERIPHERAL = (uint)GetSIO(0x27);

            Select_Bank(0x04);
            TEMPERATURE_SYSTEM = (uint)GetSIO(0x91);

            if (Features.VPCH_Display) //virtual PCH as PCIE SSD temp monitor
            {
                readtemp = (uint)GetSIO(0x00);
                if (readtemp > 5 && readtemp < 95)
                {
                    TEMPERATURE_PCH = readtemp;
                    PCHtempDebounce = 0;
                }
                else
                {
                    PCHtempDebounce++;
                    if (PCHtempDebounce >= 3) //debounce works
                    {
                        PCHtempDebounce = 3;
                        if (LoggerWorking)
                        {
                            TEMPERATURE_PCH = readtemp;
                            alog.WriteLogDebug(string.Format("PCH is {0}°C", TEMPERATURE_PCH));
                        }
                    }
                }
            }

            // AUXTIN0 Water Temperature
            TEMPERATURE_TH = (uint)GetSIO(0x94);
        }

        /// <summary>
        /// Reads each fan's 16-bit tach value, updates the display text and UI animation level, and
        /// logs fans that have stopped. It saves the previous readings first so the stop check can
        /// compare old and new values.
        /// </summary>
        public override void GetFANRPM()
        {
            for (int i = 0; i < FANrpm.Length; ++i)
                LastFANrpm[i] = FANrpm[i];

            lock (mlock)
            {
                Select_Bank(0x04);

                for (int i = 0; i < FANrpm.Length; ++i)
                {
                    // Each count is two registers read high byte first. For example, 0x05 and 0xDC
                    // give 1500 RPM, which falls in the Slow level.
                    uint TACHOregister = (uint)(0xC0 + (FANorder[i] << 1));
                    uint rpm = (uint)(GetSIO(TACHOregister) << 8) + GetSIO(TACHOregister + 1);
                    // A value with bit 15 set is skipped entirely, so FANrpm, the text and the
                    // animation level all keep their previous values.
                    if ((rpm & 0x8000) != 0x8000)
                    {
                        FANrpm[i] = rpm;
                        if (rpm == 0)
                        {
                            // The UI is notified only when the level changes, so a steady speed
                            // causes no repeated SetFANRotateSpeed calls.
                            if (FANrpmState[i] != FanSpeedSTOP)
                            {
                                // Padded to five characters to match the width of the {0,-5} RPM
                                // format.
                                FAN[i] = "N/A  ";
                                MainWindow.MainWin.SetFANRotateSpeed(i, FanSpeedSTOP);
                                FANrpmState[i] = FanSpeedSTOP;
                            }
                        }
                        else
                        {
                            FAN[i] = string.Format("{0,-5}", FANrpm[i]);
                            if (rpm >= FanSpeedHighRPM)
                            {
                                if (FANrpmState[i] != FanSpeedFast)
                                {
                                    MainWindow.MainWin.SetFANRotateSpeed(i, FanSpeedFast);
                                    FANrpmState[i] = FanSpeedFast;
                                }
                            }
                            else if (rpm >= FanSpeedLowRPM)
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
            }

            // Copied to the public strings after the lock is released, using the values this pass
            // just built.
            FAN0 = FAN[0];
            FAN1 = FAN[1];
            FAN2 = FAN[2];
            FAN3 = FAN[3];
            FAN4 = FAN[4];

            // Logs only a fan that was spinning on the last pass (above 0) and is now under 200
            // RPM. A skipped read leaves FANrpm equal to LastFANrpm, so it does not log.
            if (LoggerWorking)
            {
                for (int i = 0; i < FANrpm.Length; ++i)
                {
                    if (LastFANrpm[i] > 0 && FANrpm[i] < 200)
                        alog.WriteLogDebug(FANName[i] + " is below 200RPM");
                }
            }
        }

        /// <summary>
        /// Runs whichever layout the constructor chose. All layouts read from bank 0x04.
        /// </summary>
        public override void GetVoltages()
        {
            GetVoltageByCfg();
        }

        /// <summary>
        /// Each voltage is the raw byte times a multiplier divided by 1000. With multiplier 8, a
        /// raw 150 gives 1.2. V12 uses 52.96, so a raw 227 gives 12.02. VCPU is also scaled by
        /// Features.VCPU_parameter.
        /// </summary>
        private void GetVoltagesOld()
        {
            Select_Bank(0x04);
            VCPU = (double)((double)GetSIO(0x80) * 8 * Features.VCPU_parameter / 1000);
            VCCSA = (double)((double)GetSIO(0x81) * 8 / 1000);
            V33VCC = (double)((double)GetSIO(0x82) * 16 / 1000);
            V12 = (double)((double)GetSIO(0x84) * 52.96 / 1000);
            V33DL = (double)((double)GetSIO(0x85) * 1147 / 47000);
            VCPU_IO = (double)((double)GetSIO(0x86) * 8 / 1000);
            VSB = (double)((double)GetSIO(0x87) * 16 / 1000);
            VBAT = (double)((double)GetSIO(0x88) * 16 / 1000);
            VCPU_STPLL = (double)((double)GetSIO(0x89) * 8 / 1000);
            VCPU_GT = (double)((double)GetSIO(0x8A) * 8 / 1000);
            VDIMM25 = (double)((double)GetSIO(0x8B) * 1147 / 47000);
            V5VCC = (double)((double)GetSIO(0x8C) * 32 / 1000);
            VDIMM = (double)((double)GetSIO(0x8D) * 8 / 1000);
            VPCH = (double)((double)GetSIO(0x8E) * 8 / 1000);
        }

        /// <summary>
        /// Uses the same formula with a different register for several rails, such as VCCSA from
        /// 0x8E and V5VCC from 0x81. VDIMM25 is not read here and keeps its previous value.
        /// </summary>
        private void GetVoltagesC9Z490PG()
        {
            Select_Bank(0x04);
            VCPU = (double)((double)GetSIO(0x80) * 8 * Features.VCPU_parameter / 1000);
            VCCSA = (double)((double)GetSIO(0x8e) * 8 / 1000);
            V33VCC = (double)((double)GetSIO(0x83) * 16 / 1000);
            V12 = (double)((double)GetSIO(0x84) * 52.96 / 1000);
            V33DL = (double)((double)GetSIO(0x82) * 16 / 1000);
            VCPU_IO = (double)((double)GetSIO(0x86) * 8 / 1000);
            VSB = (double)((double)GetSIO(0x87) * 16 / 1000);
            VBAT = (double)((double)GetSIO(0x88) * 16 / 1000);
            VCPU_STPLL = (double)((double)GetSIO(0x89) * 16 / 1000);
            VCPU_GT = (double)((double)GetSIO(0x8a) * 16 / 1000);
            V5VCC = (double)((double)GetSIO(0x81) * 32 / 1000);
            VDIMM = (double)((double)GetSIO(0x8D) * 8 / 1000);
            VPCH = (double)((double)GetSIO(0x8c) * 8 / 1000);
        }

        /// <summary>
        /// Reads a smaller set of rails, and VCPU has no Features.VCPU_parameter factor. Fields not
        /// read here keep their previous values.
        /// </summary>
        private void GetVoltagesX12SAE()
        {
            Select_Bank(0x04);
            VCPU = (double)((double)GetSIO(0x80) * 8 / 1000);
            VDIMM = (double)((double)GetSIO(0x81) * 8 / 1000);
            VCPU_GT = (double)((double)GetSIO(0x86) * 8 / 1000);
            VPCH18 = (double)((double)GetSIO(0x85) * 8 / 1000); // mini2 module as voltage
            // Also copies the reading into the shared features object as a decimal.
            MainWindow.features.VPCH18 = (decimal)VPCH18;
            VBAT = (double)((double)GetSIO(0x88) * 16 / 1000);
            V12 = (double)((double)GetSIO(0x84) * 52.96 / 1000);
            V5VCC = (double)((double)GetSIO(0x8c) * 32 / 1000);
            V33VCC = (double)((double)GetSIO(0x83) * 16 / 1000);
            VSB = (double)((double)GetSIO(0x87) * 16 / 1000);
            V33DL = (double)((double)GetSIO(0x8e) * 25.02 / 1000);
        }

        /// <summary>
        /// Like the X12SAE layout, but with other registers for several rails and no VPCH18
        /// reading.
        /// </summary>
        private void GetVoltagesX12SAEM()
        {
            Select_Bank(0x04);
            VCPU = (double)((double)GetSIO(0x80) * 8 / 1000);
            VDIMM = (double)((double)GetSIO(0x8D) * 8 / 1000);
            VCPU_GT = (double)((double)GetSIO(0x8A) * 8 / 1000);

            VBAT = (double)((double)GetSIO(0x88) * 16 / 1000);
            V12 = (double)((double)GetSIO(0x84) * 52.96 / 1000);
            V5VCC = (double)((double)GetSIO(0x81) * 32 / 1000);
            V33VCC = (double)((double)GetSIO(0x82) * 16 / 1000);
            VSB = (double)((double)GetSIO(0x87) * 16 / 1000);
            V33DL = (double)((double)GetSIO(0x85) * 25.02 / 1000);
        }

        #region Fan
        /// <summary>
        /// Restores one fan's mode and fixed duty from the constructor snapshot. The curve comes
        /// from the default snapshot for Customize or from the Quiet or Stable tables. Other modes
        /// keep the current curve. Nothing is written to the chip until FANSetting runs.
        /// </summary>
        public override void FAN_setDefault(int index)
        {
            FAN_mode[index] = default_FAN_mode[index];
            FAN_criticalduty[index] = default_FAN_criticalduty[index];

            if (FAN_mode[index] == FANMODE.Customize)
            {
                for (int i = 0; i < 4; i++)
                {
                    FAN_degree[index, i] = default_FAN_degree[index, i];
                    FAN_percent[index, i] = default_FAN_percent[index, i];
                }
            }
            else if (FAN_mode[index] == FANMODE.Quiet)
            {
                for (int i = 0; i < 4; i++)
                {
                    FAN_degree[index, i] = Quiet_FAN_degree[index, i];
                    FAN_percent[index, i] = Quiet_FAN_percent[index, i];
                }
            }
            else if (FAN_mode[index] == FANMODE.Stable)
            {
                for (int i = 0; i < 4; i++)
                {
                    FAN_degree[index, i] = Stable_FAN_degree[index, i];
                    FAN_percent[index, i] = Stable_FAN_percent[index, i];
                }
            }
        }

        /// <summary>
        /// Saves the plan and, for Customize, each used fan's sub-mode, source and either fixed
        /// duty or four curve points. It writes to the file the user picks, as INI sections.
        /// </summary>
        public override void FAN_saveProfile(FANMODE thermalplan)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == true)
            {
                try
                {
                    // Deleting an existing file first stops keys from an older profile, such as
                    // curve points of a fan now in Manual, from staying in the new file.
                    if (System.IO.File.Exists(dlg.FileName))
                        System.IO.File.Delete(dlg.FileName);
                }
                catch { }

                INIFile.WriteValue("Thermal Profile", "ThermalPlan", (int)thermalplan, dlg.FileName);

                if (thermalplan == FANMODE.Customize)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (FAN_mode[i] != FANMODE.NoUse)
                        {
                            // Each fan gets a section named FANctrl followed by its index, for
                            // example FANctrl2. Fans marked NoUse get no section.
                            string title = string.Format("FANctrl{0}", i);
                            INIFile.WriteValue(title, "Customize", (int)FANcustomize_mode[i], dlg.FileName);
                            INIFile.WriteValue(title, "Source", (int)FAN_source[i], dlg.FileName);

                            if (FANcustomize_mode[i] == FANMODEcustomize.Manual)
                                INIFile.WriteValue(title, "Duty", FAN_criticalduty[i], dlg.FileName);
                            else
                            {
                                for (int j = 0; j < 4; ++j)
                                {
                                    string degree = string.Format("Degree{0}", j);
                                    string percent = string.Format("Percent{0}", j);

                                    if (FAN_mode[i] == FANMODE.Customize)
                                    {
                                        INIFile.WriteValue(title, degree, FAN_degree[i, j], dlg.FileName);
                                        INIFile.WriteValue(title, percent, FAN_percent[i, j], dlg.FileName);
                                    }
                                }
                            }
                        }
                    }
                }
                // Written last. The loader rejects any file whose Note is not exactly this text.
                INIFile.WriteValue("Thermal Profile", "Note", "Don't modify", dlg.FileName);
            }
        }

        /// <summary>
        /// Loads a profile saved by FAN_saveProfile into the shared arrays and thermalplan. It
        /// returns with nothing changed if the dialog is cancelled or the Note check fails. The
        /// chip is not written here.
        /// </summary>
        public override void FAN_loadProfile(ref int thermalplan)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == true)
            {
                string str = (string)INIFile.ReadValue("Thermal Profile", "Note", dlg.FileName);
                if (str != "Don't modify")
                    return;

                thermalplan = INIFile.ReadInt("Thermal Profile", "ThermalPlan", dlg.FileName);
                for (int i = 0; i < 5; i++)
                {
                    if (FAN_mode[i] != FANMODE.NoUse)
                    {
                        // Every used fan gets the plan from the file. NoUse fans stay unused.
                        FAN_mode[i] = (FANMODE)thermalplan;

                        if (thermalplan == (int)FANMODE.Customize)
                        {
                            string title = string.Format("FANctrl{0}", i);
                            FANcustomize_mode[i] = (FANMODEcustomize)INIFile.ReadInt(title, "Customize", dlg.FileName);
                            FAN_source[i] = (FANSOURCE)INIFile.ReadInt(title, "Source", dlg.FileName);

                            if (FANcustomize_mode[i] == FANMODEcustomize.Manual)
                            {
                                FAN_criticalduty[i] = INIFile.ReadInt(title, "Duty", dlg.FileName);
                                // A fixed duty read from the file is clamped to LOWEST_DUTY..100.
                                if (FAN_criticalduty[i] < LOWEST_DUTY)
                                    FAN_criticalduty[i] = LOWEST_DUTY;
                                else if (FAN_criticalduty[i] > 100)
                                    FAN_criticalduty[i] = 100;
                            }
                            else
                            {
                                for (int j = 0; j < 4; ++j)
                                {
                                    string degree = string.Format("Degree{0}", j);
                                    string percent = string.Format("Percent{0}", j);

                                    if (FAN_mode[i] == FANMODE.Customize)
                                    {
                                        FAN_degree[i, j] = INIFile.ReadInt(title, degree, dlg.FileName);
                                        FAN_percent[i, j] = INIFile.ReadInt(title, percent, dlg.FileName);

                                        // Each point is clamped (degrees 5..100, duty
                                        // LOWEST_DUTY..100) and then raised to at least the
                                        // previous point. Degrees 50 then 40 become 50, 50, so
                                        // every loaded curve is non-decreasing.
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
                        else if (thermalplan == (int)FANMODE.Quiet)
                        {
                            // Sets the sources of all five fans, not only fan i: fans 0 and 1 to
                            // CPU and the rest to PCH. The same values are written again for each
                            // used fan.
                            FAN_source[0] = FANSOURCE.CPU;
                            FAN_source[1] = FANSOURCE.CPU;
                            FAN_source[2] = FANSOURCE.PCH;
                            FAN_source[3] = FANSOURCE.PCH;
                            FAN_source[4] = FANSOURCE.PCH;

                            for (int j = 0; j < 4; ++j)
                            {
                                FAN_degree[i, j] = Quiet_FAN_degree[i, j];
                                FAN_percent[i, j] = Quiet_FAN_percent[i, j];
                            }
                        }
                        else if (thermalplan == (int)FANMODE.Stable)
                        {
                            FAN_source[0] = FANSOURCE.CPU;
                            FAN_source[1] = FANSOURCE.CPU;
                            FAN_source[2] = FANSOURCE.CPU;
                            FAN_source[3] = FANSOURCE.CPU;
                            FAN_source[4] = FANSOURCE.CPU;

                            for (int j = 0; j < 4; ++j)
                            {
                                FAN_degree[i, j] = Stable_FAN_degree[i, j];
                                FAN_percent[i, j] = Stable_FAN_percent[i, j];
                            }
                        }
                        else if (thermalplan == (int)FANMODE.FullSpeed)
                        {
                            // Stores a flat 100% curve in the arrays. FANSetting's FullSpeed
                            // branch writes its own fixed points and does not use these.
                            FAN_source[0] = FANSOURCE.CPU;
                            FAN_source[1] = FANSOURCE.CPU;
                            FAN_source[2] = FANSOURCE.CPU;
                            FAN_source[3] = FANSOURCE.CPU;
                            FAN_source[4] = FANSOURCE.CPU;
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
        #endregion
    }
}
