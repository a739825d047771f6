/*
 * Z270 support reads memory-controller ratio bits from a register block found through a PCI base
 * value. It also reads memory timings, multipliers and voltages through the XTU wrapper. GetInfo
 * must run first: it fills each timing with an old copy, range, default and option list.
 * MemoryFormReLayout then uses those values to show or hide form rows, and ShowQCLK turns the
 * ratio bits into a displayed memory clock. CheckXTUreboot writes back only values whose text
 * differs from the copy taken in GetInfo, and asks for a reboot if any write reports one.
 */
using System;
using System.Windows.Forms;
using MiscLIB;

namespace VellaTia.Chipset {
    /// <summary>
    /// Hardware values live in the base Chipset fields; this class fills them for Z270 and writes
    /// changes back through XTU.
    /// </summary>
    public class Z270:Chipset {
        /// <summary>
        /// XTU wrapper used by GetInfo to read settings and by CheckXTUreboot to write them; it is
        /// supplied by the caller.
        /// </summary>
        private XTU xtu;
        /// <summary>
        /// Scratch holder for raw register reads; GetInfo reuses it for two different reads, so it
        /// holds only the last one.
        /// </summary>
        private UInt32 mtr1;
        /// <summary>
        /// Base address for the register reads, kept with its low 15 bits cleared by the mask in
        /// GetInfo.
        /// </summary>
        private UInt32 pciexbar;
        /// <summary>
        /// Display sink that receives the formatted memory clock from ShowQCLK.
        /// </summary>
        private ShowInterface ob;

        public Z270(ShowInterface _ob, XTU _xtu)
            : base() {
            ob = _ob;
            xtu = _xtu;
            Name = "Z270";
        }

        /// <summary>
        /// Nothing is done after re-layout for this chipset.
        /// </summary>
        public override void MemoryFormFinalLayout(MemoryForm memform) {
        }

        /// <summary>
        /// Stacks one row per timing that GetInfo found and hides the rest, so the order of the
        /// table below is the on-screen order.
        /// </summary>
        public override void MemoryFormReLayout(MemoryForm memform) {
            // Row Top is 62 + row index × 25; HighLevel counts only shown rows, so hidden rows
            // leave no gap.
            int StartHigh = 62;
            int HighStep = 25;
            int HighLevel = 0;
            {   // layout Memory Timing
                // Each row holds the timing value, its combo box, then six text controls; columns
                // 2 to 7 must be Labels or the casts below yield null.
                object[,] allmt = new object[,] {
                        { tCL, memform.tCL_Box, memform.tCL_Label, memform.tCL_str, memform.deftCL_str, memform.customtCL_str, memform.XMP1tCL_str, memform.XMP2tCL_str},
                        { tRCD, memform.tRCD_Box, memform.tRCD_Label, memform.tRCD_str, memform.deftRCD_str, memform.customtRCD_str, memform.XMP1tRCD_str, memform.XMP2tRCD_str},
                        { tRAS, memform.tRAS_Box, memform.tRAS_Label, memform.tRAS_str, memform.deftRAS_str, memform.customtRAS_str, memform.XMP1tRAS_str, memform.XMP2tRAS_str },
                        { tCWL, memform.tCWL_Box, memform.tCWL_Label, memform.tCWL_str, memform.deftCWL_str, memform.customtCWL_str, memform.XMP1tCWL_str, memform.XMP2tCWL_str},
                        { tFAW, memform.tFAW_Box, memform.tFAW_Label, memform.tFAW_str, memform.deftFAW_str, memform.customtFAW_str, memform.XMP1tFAW_str, memform.XMP2tFAW_str },
                        { tREFI, memform.tREFI_Box, memform.tREFI_Label, memform.tREFI_str, memform.deftREFI_str, memform.customtREFI_str, memform.XMP1tREFI_str, memform.XMP2tREFI_str },
                        { tRFC, memform.tRFC_Box, memform.tRFC_Label, memform.tRFC_str, memform.deftRFC_str, memform.customtRFC_str, memform.XMP1tRFC_str, memform.XMP2tRFC_str },
                        { tRRD, memform.tRRD_Box, memform.tRRD_Label, memform.tRRD_str, memform.deftRRD_str, memform.customtRRD_str, memform.XMP1tRRD_str, memform.XMP2tRRD_str},
                        { tRTP, memform.tRTP_Box, memform.tRTP_Label, memform.tRTP_str, memform.deftRTP_str, memform.customtRTP_str, memform.XMP1tRTP_str, memform.XMP2tRTP_str},
                        { tWR, memform.tWR_Box, memform.tWR_Label, memform.tWR_str, memform.deftWR_str, memform.customtWR_str, memform.XMP1tWR_str, memform.XMP2tWR_str},
                        { tWTR, memform.tWTR_Box, memform.tWTR_Label, memform.tWTR_str, memform.deftWTR_str, memform.customtWTR_str, memform.XMP1tWTR_str, memform.XMP2tWTR_str} };
                for (int i = 0; i < allmt.GetLength(0); i++) {
                    MyComboBox abc = allmt[i, 1] as MyComboBox;
                    // A null value means GetInfo got nothing for that timing, so the whole row is
                    // hidden.
                    if (allmt[i, 0] == null) {
                        abc.Visible = false;
                        for (int j = 2; j < allmt.GetLength(1); j++) {
                            Label l = allmt[i, j] as Label;
                            l.Visible = false;
                        }
                    } else {
                        // This count only grows here and is not reset, so repeated re-layouts add
                        // to it.
                        MemoryTimingItemsCount++;
                        // Example: if tCL and tRCD are shown and tRAS is null, tCWL lands at 62 +
                        // 2 × 25 = 112. Visible is not set here, so a row hidden by an earlier
                        // call stays hidden.
                        abc.Top = StartHigh + HighLevel * HighStep;
                        for (int j = 2; j < allmt.GetLength(1); j++) {
                            Label l = allmt[i, j] as Label;
                            l.Top = StartHigh + HighLevel * HighStep;
                        }
                        HighLevel++;
                    }
                }
            }
        }

        public override bool GetInfo() {
            // Masking with 0xffff8000 clears the low 15 bits, giving a 32 KiB-aligned base for the
            // offsets used below.
            pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xffff8000;

            // The low 4 bits become MC_RATIO, bit 4 picks the reference value and bit 8 is the
            // odd-ratio bit; all three feed ShowQCLK.
            mtr1 = WinIO.GetMemory(pciexbar + 0x5e04, 8, 0);
            MC_RATIO = (mtr1) & 0x0F;
            if ((mtr1 & 0x10) == 0x00)
                QCLK_REF = 1333;
            else
                QCLK_REF = 1000;

            // Shifting by 8 leaves QCLK_ODD_RATIO as 0 or 1.
            QCLK_ODD_RATIO = (mtr1 & 0x100) >> 8;

            // Bit 4 of this second read marks channel 1 when set and channel 0 when clear; only
            // one entry is set true per call and neither is cleared.
            mtr1 = WinIO.GetMemory(pciexbar + 0x5000, 31, 0);
            if ((mtr1 & 0x10) == 0x00)
                Chanel_exist[0] = true;
            else
                Chanel_exist[1] = true;

            //--------------------------XTU----------------------------------

            try {
                // Any exception is swallowed, leaving XmpProfiles as it was; ParseXmpProfiles
                // still runs after it.
                XmpProfiles = xtu.tuningLibrary.GetXmpProfiles();
            }
            catch {
            }

            ParseXmpProfiles();

            // Each timing is stored twice, current and old; CheckXTUreboot compares the two by
            // text, and the same XTU number is used there to write it back.
            oldtCL = tCL = xtu.GetXTU(7, ref tCL_min, ref tCL_max, ref deftCL, ref tCLlist);
            oldtRCD = tRCD = xtu.GetXTU(8, ref tRCD_min, ref tRCD_max, ref deftRCD, ref tRCDlist);
            oldtRP = tRP = xtu.GetXTU(9, ref tRP_min, ref tRP_max, ref deftRP, ref tRPlist);
            oldtRAS = tRAS = xtu.GetXTU(10, ref tRAS_min, ref tRAS_max, ref deftRAS, ref tRASlist);
            oldtWR = tWR = xtu.GetXTU(11, ref tWR_min, ref tWR_max, ref deftWR, ref tWRlist);
            oldtRFC = tRFC = xtu.GetXTU(21, ref tRFC_min, ref tRFC_max, ref deftRFC, ref tRFClist);
            oldtRRD = tRRD = xtu.GetXTU(22, ref tRRD_min, ref tRRD_max, ref deftRRD, ref tRRDlist);
            oldtWTR = tWTR = xtu.GetXTU(23, ref tWTR_min, ref tWTR_max, ref deftWTR, ref tWTRlist);
            oldtRTP = tRTP = xtu.GetXTU(25, ref tRTP_min, ref tRTP_max, ref deftRTP, ref tRTPlist);
            oldtFAW = tFAW = xtu.GetXTU(40, ref tFAW_min, ref tFAW_max, ref deftFAW, ref tFAWlist);
            oldtCWL = tCWL = xtu.GetXTU(45, ref tCWL_min, ref tCWL_max, ref deftCWL, ref tCWLlist);
            oldtREFI = tREFI = xtu.GetXTU(44, ref tREFI_min, ref tREFI_max, ref deftREFI, ref tREFIlist);

            // GetXTUmul is given 100m for the clock multiplier, and CheckXTUreboot later tests
            // that value against 100.
            oldMemoryMultiplier = MemoryMultiplier = xtu.GetXTU(19, ref MemoryMultiplier_min, ref MemoryMultiplier_max, ref defMemoryMultiplier, ref MemoryMultiplierlist);
            oldMemoryClockMultiplier = MemoryClockMultiplier = xtu.GetXTUmul(73, ref MemoryClockMultiplier_min, ref MemoryClockMultiplier_max, ref defMemoryClockMultiplier, ref MemoryClockMultiplierlist, 100m); 

            // Voltages are read but never written back by CheckXTUreboot.
            oldMemoryVoltage = MemoryVoltage = xtu.GetXTUskipfirst(5, ref MemoryVoltage_min, ref MemoryVoltage_max, ref defMemoryVoltage, ref MemoryVoltagelist);
            // Core and GT voltages use GetXTUaddDefaultfirst here, where Z370 uses plain GetXTU
            // and patches the list afterwards.
            CPUVoltage = xtu.GetXTUaddDefaultfirst(2, ref CPUVoltagelist, ref defCPUVoltage); // CPU Core Voltage
            
            CPUVoltageMode = xtu.GetXTU(88, ref CPUVoltageModelist, ref defCPUVoltageMode); // CPU Voltage Mode
            CPUGTVoltage = xtu.GetXTUaddDefaultfirst(81, ref CPUGTVoltagelist, ref defCPUGTVoltage);  // GPU Voltage
            CPUGTVoltageMode = xtu.GetXTU(82, ref CPUGTVoltageModelist, ref defCPUGTVoltageMode); // GPU Voltage Mode

            CPUSAVoltage = xtu.GetXTU(37, ref CPUSAVoltagelist, ref defCPUSAVoltage);
            CPUIOVoltage = xtu.GetXTU(62, ref CPUIOVoltagelist, ref defCPUIOVoltage);
            PCHVoltage = xtu.GetXTU(38, ref PCHVoltagelist, ref defPCHVoltage);

            LoadLineC = xtu.GetXTU(8192, ref LoadLineClist, ref defLoadLineC);

            // The second entry of the tWR option list is relabelled "Auto"; CheckXTUreboot sends
            // -2 for tWR when that text is chosen.
            if (tWRlist != null) {
                tWRlist[1, 0] = "Auto";
            }

            // The old copy lets CheckXTUreboot detect a profile change.
            oldXMPProfileSelect = XMPProfileSelect = (uint)xtu.GetXTU(64);

            return true;
        }

        /// <summary>
        /// The result is integer arithmetic before the division into ddr.
        /// </summary>
        public override void ShowQCLK(uint BCLK) {
            // Example: MC_RATIO 8, odd bit 0, reference 1333 gives 16 × 1333 = 21328, times BCLK,
            // divided by 1000.
            QCLK = (2 * MC_RATIO + QCLK_ODD_RATIO) * QCLK_REF * BCLK / 1000;
            double ddr = (double)QCLK / 1000;
            // "{0:0000}" rounds to a whole number padded to four digits, so 2132.8 shows as
            // "2133".
            ob.ShowQCLK(String.Format("{0:0000}", ddr));
        }

        /// <summary>
        /// Runs after the user edits values.
        /// </summary>
        public override void CheckXTUreboot() {
            // Local out value for each write; it is OR-ed into the NeedReboot field, which is
            // never cleared here, so one true result sticks.
            bool Needreboot = false;

            // Timings and multipliers are written only when XMPProfileSelect is 1; with any other
            // value only the profile number below can be written.
            if (XMPProfileSelect == 1) {
                // Values are compared by ToString, so a change of text is what triggers the write.
                if (tCL != null && tCL.ToString() != oldtCL.ToString()) {
                    xtu.SetXTU(7, (decimal)tCL, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tRCD != null && tRCD.ToString() != oldtRCD.ToString()) {
                    xtu.SetXTU(8, (decimal)tRCD, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tRP != null && tRP.ToString() != oldtRP.ToString()) {
                    xtu.SetXTU(9, (decimal)tRP, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tRAS != null && tRAS.ToString() != oldtRAS.ToString()) {
                    xtu.SetXTU(10, (decimal)tRAS, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tWR != null && tWR.ToString() != oldtWR.ToString()) {
                    // "Auto" is the text placed in tWRlist by GetInfo and is sent as -2.
                    if (tWR.ToString() == "Auto") {
                        xtu.SetXTU(11, -2, out Needreboot);
                    } else {
                        xtu.SetXTU(11, (decimal)tWR, out Needreboot);
                    }
                    NeedReboot |= Needreboot;
                }

                if (tRFC != null && tRFC.ToString() != oldtRFC.ToString()) {
                    xtu.SetXTU(21, (decimal)tRFC, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tRRD != null && tRRD.ToString() != oldtRRD.ToString()) {
                    xtu.SetXTU(22, (decimal)tRRD, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tWTR != null && tWTR.ToString() != oldtWTR.ToString()) {
                    xtu.SetXTU(23, (decimal)tWTR, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tRTP != null && tRTP.ToString() != oldtRTP.ToString()) {
                    xtu.SetXTU(25, (decimal)tRTP, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tFAW != null && tFAW.ToString() != oldtFAW.ToString()) {
                    xtu.SetXTU(40, (decimal)tFAW, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tCWL != null && tCWL.ToString() != oldtCWL.ToString()) {
                    xtu.SetXTU(45, (decimal)tCWL, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                if (tREFI != null && tREFI.ToString() != oldtREFI.ToString()) {
                    xtu.SetXTU(44, (decimal)tREFI, out Needreboot);
                    NeedReboot |= Needreboot;
                }

                // Unlike the timings, the multipliers have no null check before ToString.
                if (MemoryMultiplier.ToString() != oldMemoryMultiplier.ToString()) {
                    xtu.SetXTU(19, (decimal)MemoryMultiplier, out Needreboot);
                    NeedReboot |= Needreboot;
                }
                // Only two values are written: 1 when the multiplier converts to 100, otherwise
                // 1.33.
                if (MemoryClockMultiplier.ToString() != oldMemoryClockMultiplier.ToString()) {
                    if (Convert.ToInt32(MemoryClockMultiplier) == 100)
                        xtu.SetXTU(73, 1, out Needreboot);
                    else
                        xtu.SetXTU(73, 1.33m, out Needreboot);
                    NeedReboot |= Needreboot;
                }
            }

            // Checked regardless of the current profile, so switching profiles is always written
            // when the text differs.
            if (XMPProfileSelect.ToString() != oldXMPProfileSelect.ToString()) {
                xtu.SetXTU(64, (decimal)XMPProfileSelect, out Needreboot);
                NeedReboot |= Needreboot;
            }

            // ask for reboot
            if (NeedReboot) {
                // Called once at the end, only if some write reported that a reboot is needed.
                xtu.AskForReboot(DialogResult.No);
            }
        }
    }
}
