/*
 * Reads memory-controller state for this chipset and lets the user change a set of DRAM timings
 * while the system runs. GetInfo must run first. It finds MCHBAR in PCI config space and derives
 * the memory ratio and reference clock that ShowQCLK combines with BCLK. It also loads each
 * voltage setting and its option list through WMIXTUOC, and seeds current, old and default copies
 * of each timing from controller registers. Timings are read straight from MCHBAR registers but
 * written through the OC mailbox, and CheckXTUreboot applies only the timings whose current copy
 * no longer matches the old one.
 */
using System;
using System.Linq;

namespace VellaTia.Chipset
{
    public unsafe class Z690 : Chipset
    {
        /// <summary>
        /// Bits 10..0 of the register at MCHBAR+0x5918, read in GetInfo; bits 9..2 feed the ratio
        /// and bit 10 picks the reference clock.
        /// </summary>
        private uint mtr1;

        public Z690()
        {

        }

        /// <summary>
        /// Every register address used below is an offset from MCHBAR, so this must run before any
        /// other member here.
        /// </summary>
        public override bool GetInfo()        //call once for get MCH, DMI info.
        {
            // Keeps only the upper 16 bits of the PCI dword at offset 0x48 of device 0:0.0, which
            // drops any low flag bits and leaves a 64 KiB aligned base.
            MCHBAR = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF0000;
            mtr1 = WinIO.GetMemory(MCHBAR + 0x5918, 10, 0);
            // Example: mtr1 = 0x430 gives (0x430 & 0x3FC) = 0x030, shifted right by one = 0x18 =
            // 24, and because bit 10 is set QCLK_REF becomes 1000.
            MC_RATIO = (mtr1 & 0x3FC) >> 1;
            if ((mtr1 & 0x400) == 0) QCLK_REF = 1333; else QCLK_REF = 1000;

            // The BCLK minimum, maximum and step come back through the ref arguments; the return
            // value is not kept.
            WMIXTUOC.GetXTU(1, ref BCLK_min, ref BCLK_max, ref BCLK_step);

            LoadLineC = WMIXTUOC.GetXTU(8192, ref LoadLineClist, ref defLoadLineC);
            CoreVoltageMode = WMIXTUOC.GetXTU(88, ref CoreVoltageModelist, ref defCoreVoltageMode);
            // CoreExtra and CoreOverride both query control 2 here to get their option lists;
            // their values are replaced below by direct SWSMI reads.
            CoreExtraVoltage = WMIXTUOC.GetXTU(2, ref CoreExtraVoltagelist, ref defCoreExtraVoltage, true);
            CoreOverrideVoltage = WMIXTUOC.GetXTU(2, ref CoreOverrideVoltagelist, ref defCoreOverrideVoltage, true);
            SVIDVoltage = WMIXTUOC.GetXTU(75, ref SVIDVoltagelist, ref defSVIDVoltage);
            UncoreVoltageMode = WMIXTUOC.GetXTU(8715, ref UncoreVoltageModelist, ref defUncoreVoltageMode);
            UncoreExtraVoltage = WMIXTUOC.GetXTU(2, ref UncoreExtraVoltagelist, ref defUncoreExtraVoltage, true);
            UncoreOverrideVoltage = WMIXTUOC.GetXTU(2, ref UncoreOverrideVoltagelist, ref defUncoreOverrideVoltage, true);

            // Old starts equal to current, so any later difference between the two marks a user
            // change.
            oldMemoryVoltage = MemoryVoltage = WMIXTUOC.GetXTU(8338, ref MemoryVoltagelist, ref defMemoryVoltage, true);
            oldMemoryVoltageVDDQ = MemoryVoltageVDDQ = WMIXTUOC.GetXTU(8339, ref MemoryVoltageVDDQlist, ref defMemoryVoltageVDDQ, true);
            oldMemoryVoltageVPP = MemoryVoltageVPP = WMIXTUOC.GetXTU(8340, ref MemoryVoltageVPPlist, ref defMemoryVoltageVPP, true);
            VCCINAUX = WMIXTUOC.GetXTU(8724, ref VCCINAUXlist, ref defVCCINAUX, true);
            VDD2OC = WMIXTUOC.GetXTU(8725, ref VDD2OClist, ref defVDD2OC, true);
            VCCSTVoltage = WMIXTUOC.GetXTU(8705, ref VCCSTVoltagelist, ref defVCCSTVoltage, true);
            VCCST2Voltage = WMIXTUOC.GetXTU(8713, ref VCCST2Voltagelist, ref defVCCST2Voltage, true);
            RealtimeMemoryTiming = WMIXTUOC.GetXTU(194, ref RealtimeMemoryTiminglist, ref defRealtimeMemoryTiming);
            // The default mirrors the current reading instead of the default that GetXTU returned.
            defRealtimeMemoryTiming = RealtimeMemoryTiming;
            // Each timing is read once from the controller into current, old and default; tCLlist
            // is then built by SetSelfXTU from the pair 0 and 98, and each timing below gets its
            // own pair.
            oldtCL = tCL = deftCL = GetRealtimeMemoryTiming(7);
            WMIXTUOC.SetSelfXTU(0, 98, ref tCLlist);
            oldtRCD = tRCD = deftRCD = GetRealtimeMemoryTiming(8);
            WMIXTUOC.SetSelfXTU(0, 84, ref tRCDlist);
            oldtRAS = tRAS = deftRAS = GetRealtimeMemoryTiming(10);
            WMIXTUOC.SetSelfXTU(0, 160, ref tRASlist);
            oldtFAW = tFAW = deftFAW = GetRealtimeMemoryTiming(40);
            WMIXTUOC.SetSelfXTU(0, 127, ref tFAWlist);
            oldtCWL = tCWL = deftCWL = GetRealtimeMemoryTiming(45);
            WMIXTUOC.SetSelfXTU(0, 68, ref tCWLlist);
            oldtREFI = tREFI = deftREFI = GetRealtimeMemoryTiming(44);
            WMIXTUOC.SetSelfXTU(0, 19500, ref tREFIlist);
            //===========
            //FixUI for Non-Advanced
            if (CoreVoltageModelist != null)
            {
                // Row 1 of the list receives the display strings only when there are at least two
                // columns, so shorter lists keep what GetXTU gave them.
                if (CoreVoltageModelist.GetLength(1) >= 2)      //Super Low Level fix.
                {
                    CoreVoltageModelist[1, 0] = "Adaptive";     //(1318)
                    CoreVoltageModelist[1, 1] = "Override";     //(1319)
                }
                uint val;
                // The mode comes straight from SWSMI control 88, overwriting the value GetXTU
                // returned above.
                WMIXTUOC.SWSMIRead(88, out val);
                CoreVoltageMode = val;                          //must be  "Adaptive" or "Override"
                                                                //because Non-Advanced's Control ID has changed to different UI
            }
            if (CoreExtraVoltagelist != null)
            {
                uint val;
                WMIXTUOC.SWSMIRead(8710, out val);              //(8710 1318)
                CoreExtraVoltage = val;                         //contains (+125mV)
                // The default becomes the first entry of the list's row 0 rather than the GetXTU
                // default.
                defCoreExtraVoltage = CoreExtraVoltagelist[0, 0];//avoid Non-Advanced changes this.
            }
            if (CoreOverrideVoltagelist != null)
            {
                uint val;
                WMIXTUOC.SWSMIRead(8711, out val);              //(8711 1319)
                CoreOverrideVoltage = val;                      //contains (default XTU VID)
                defCoreOverrideVoltage = CoreOverrideVoltagelist[0, 0];//avoid Non-Advanced changes this.
            }
            if (SVIDVoltagelist != null)
            {
                // These label writes have no column check, so the list must have at least two rows
                // and two columns or the indexing throws.
                SVIDVoltagelist[1, 0] = "Disable";              //(0 - 1319)
                SVIDVoltagelist[1, 1] = "Enable";               //(1 - 1319)
            }
            if (RealtimeMemoryTiminglist != null)
            {
                RealtimeMemoryTiminglist[1, 0] = "Disable";     //(0 - 1319)
                RealtimeMemoryTiminglist[1, 1] = "Enable";      //(1 - 1319)
            }
            if (UncoreVoltageModelist != null)
            {
                if (UncoreVoltageModelist.GetLength(1) >= 2)    //Super Low Level fix.
                {
                    UncoreVoltageModelist[1, 0] = "Adaptive";     //(1318)
                    UncoreVoltageModelist[1, 1] = "Override";     //(1319)
                }
                uint val;
                WMIXTUOC.SWSMIRead(8715, out val);              //(8715 1318)
                UncoreVoltageMode = val;                        //must be  "Adaptive" or "Override"
                                                                //because Non-Advanced's Control ID has changed to different UI
            }
            if (UncoreExtraVoltagelist != null)
            {
                uint val;
                WMIXTUOC.SWSMIRead(8716, out val);              //(8716 1318)
                UncoreExtraVoltage = val;                       //contains (+125mV)
                // Example: if SWSMI 8716 reads 0 the value falls back to UncoreExtraVoltagelist[0,
                // 0]; any non-zero reading is kept as is.
                if (val == 0)
                {//Non-Advanced returns 0, first switch to Override, then back to Adaptive will be 0
                    UncoreExtraVoltage = UncoreExtraVoltagelist[0, 0];  //get from XTU list
                }
                defUncoreExtraVoltage = UncoreExtraVoltagelist[0, 0]; //avoid Non-Advanced changes this.
            }
            if (UncoreOverrideVoltagelist != null)
            {
                uint val;
                WMIXTUOC.SWSMIRead(8717, out val);              //(8717 1319)
                UncoreOverrideVoltage = val;                    //contains (default XTU VID)
                if (val == 0)
                {//Non-Advanced returns 0, first switch to Override, then back to Adaptive will be 0
                    UncoreOverrideVoltage = UncoreOverrideVoltagelist[0, 0];  //get from XTU list
                }
                defUncoreOverrideVoltage = UncoreOverrideVoltagelist[0, 0];//avoid Non-Advanced changes this.
            }
            if (MemoryVoltagelist != null)
            {
                // For each remaining voltage, a non-null list replaces the GetXTU default with its
                // first row-0 entry; a null list leaves that default unchanged.
                defMemoryVoltage = MemoryVoltagelist[0, 0];
            }
            if (MemoryVoltageVDDQlist != null)
            {
                defMemoryVoltageVDDQ = MemoryVoltageVDDQlist[0, 0];
            }
            if (MemoryVoltageVPPlist != null)
            {
                defMemoryVoltageVPP = MemoryVoltageVPPlist[0, 0];
            }
            if (VDD2OClist != null)
            {
                defVDD2OC = VDD2OClist[0, 0];
            }
            if (VCCINAUXlist != null)
            {
                defVCCINAUX = VCCINAUXlist[0, 0];
            }
            if (VCCSTVoltagelist != null)
            {
                defVCCSTVoltage = VCCSTVoltagelist[0, 0];
            }
            if (VCCST2Voltagelist != null)
            {
                defVCCST2Voltage = VCCST2Voltagelist[0, 0];
            }
            return true;
        }
        public override void ShowQCLK(double BCLK)
        {
            // Example: MC_RATIO 24, QCLK_REF 1333 and BCLK 100.0 give 24 * 1333 * 100 / 1000 =
            // 3199.2, which the cast truncates to 3199.
            QCLK = (uint)(MC_RATIO * QCLK_REF * BCLK / 1000);
        }
        /// <summary>
        /// Replaces bits lo..high (both inclusive) of temp with val; for high 26 and lo 19 the mask
        /// is 0x07F80000. val is not clipped to the field, so a wider value spills into bits above
        /// high.
        /// </summary>
        private uint SetBitsField(uint temp, uint high, uint lo, uint val)
        {
            uint it, bit;
            uint mask = 0;
            it = 0;
            bit = 1;
            // The loop stops at the first bit past high, so it covers all 32 bits only when high
            // is 31 or more.
            while (it < 32)
            {
                if (it >= lo && it <= high)
                {//add this bit to mask
                    mask += bit;
                }
                else if (it > high)
                {//end
                    break;
                }
                it++;
                bit <<= 1;
            }
            temp = (temp & ~mask) | (val << (int)lo);
            return temp;
        }
        /// <summary>
        /// Returns bits lo..high of temp moved down to bit 0. Example: temp 0x00160000 with high 22
        /// and lo 16 gives mask 0x007F0000 and the result 0x16 = 22.
        /// </summary>
        private uint GetBitsField(uint temp, uint high, uint lo)
        {
            uint it, bit;
            uint mask = 0;
            it = 0;
            bit = 1;
            while (it < 32)
            {
                if (it >= lo && it <= high)
                {//add this bit to mask
                    mask += bit;
                }
                else if (it > high)
                {//end
                    break;
                }
                it++;
                bit <<= 1;
            }
            temp = (temp & mask) >> (int)lo;
            return temp;
        }

        /// <summary>
        /// Reads one timing field from the MCHBAR registers, passing the field's high and low bits
        /// to WinIO.GetMemory. Ids without a case, such as 9, return 0.
        /// </summary>
        public override UInt32 GetRealtimeMemoryTiming(UInt32 id) 
        {
            UInt32 ret = 0;

            switch (id)
            {
                case 7:// "tCL",
                    ret = WinIO.GetMemory(MCHBAR + 0xE070, 22, 16);
                    break;
                case 8:// "tRCD",
                    ret = WinIO.GetMemory(MCHBAR + 0xE004, 26, 19);
                    break;
                case 10:// "tRAS",
                    // The register holds tRAS minus one; this +1 matches the -1 that
                    // TryRealtimeMemoryTuning applies when writing.
                    ret = WinIO.GetMemory(MCHBAR + 0xE004, 18, 10) + 1;
                    break;
                case 45:// "tCWL",
                    ret = WinIO.GetMemory(MCHBAR + 0xE070, 31, 24);
                    break;
                case 40:// "tFAW",
                    ret = WinIO.GetMemory(MCHBAR + 0xE008, 8, 0);
                    break;
                case 44:// "tREFI",
                    ret = WinIO.GetMemory(MCHBAR + 0xE43C, 17, 0);
                    break;
                case 21:// "tRFC"
                    ret = WinIO.GetMemory(MCHBAR + 0xE43C, 30, 18);
                    break;
            }

            return ret;
        }
        /// <summary>
        /// Read-modify-write through the OC mailbox: read with 30, change only bits lobit..hibit,
        /// write with 31, then read again. The field from that last read is returned boxed, so
        /// callers store what the mailbox reports, not the requested value. Because of the first
        /// read, timings that share a command (tRCD and tRAS on 0x7, tREFI and tRFC on 0x1) keep
        /// each other's bits.
        /// </summary>
        private Object SetRealtimeMemoryTiming(UInt32 cmd, UInt32 hibit, UInt32 lobit, UInt32 val)
        {
            UInt32 temp;
            temp = GetOCMailbox(30, cmd, 0);
            temp = SetBitsField(temp, hibit, lobit, val);
            SetOCMailbox(31, cmd, 0, temp);
            temp = GetOCMailbox(30, cmd, 0);
            temp = GetBitsField(temp, hibit, lobit);
            return temp;
        }
        /// <summary>
        /// Returns false only when RealtimeMemoryTiming is null, and true otherwise even when
        /// nothing was written. The old copy is set to the read-back value, so the next
        /// CheckXTUreboot sees no change. If parsing fails, old is left as it was and the same
        /// change is tried again on the next call.
        /// </summary>
        private bool TryRealtimeMemoryTuning(UInt32 id)
        {
            if (RealtimeMemoryTiming == null)
            {
                return false;
            }
            uint parsed;
            switch (id)
            {

                case 7:// "tCL",
                    // ToString followed by TryParse accepts the field whether it holds a number or
                    // text.
                    if (uint.TryParse(tCL.ToString(), out parsed))
                        oldtCL = tCL = SetRealtimeMemoryTiming(0x11, 0x16, 0x10, parsed);
                    break;
                case 8:// "tRCD",
                    if (uint.TryParse(tRCD.ToString(), out parsed))
                    {
                        oldtRCD = tRCD = SetRealtimeMemoryTiming(0x7, 0x1A, 0x13, parsed);
                        // tRP is written with the tRCD value and its old copy is updated too, so
                        // the tRP check that follows in CheckXTUreboot finds no difference.
                        oldtRP = tRP = SetRealtimeMemoryTiming(0x6, 0x7, 0x0, parsed);
                    }
                    break;
                case 10:// "tRAS",
                    // Values 0 and 1 are skipped because parsed - 1 must stay at least 1 (0 would
                    // wrap as uint). Example: 40 writes 39, and a read-back of 39 stores tRAS =
                    // 40.
                    if (uint.TryParse(tRAS.ToString(), out parsed))
                        if (parsed > 1)
                        oldtRAS = tRAS = (uint)SetRealtimeMemoryTiming(0x7, 0x12, 0xA, parsed - 1) + 1;
                    break;
                case 45:// "tCWL",
                    if (uint.TryParse(tCWL.ToString(), out parsed))
                        oldtCWL = tCWL = SetRealtimeMemoryTiming(0x11, 0x1F, 0x18, parsed);
                    break;
                case 40:// "tFAW",
                    if (uint.TryParse(tFAW.ToString(), out parsed))
                        oldtFAW = tFAW = SetRealtimeMemoryTiming(0x08, 0x8, 0x0, parsed);
                    break;
                case 44:// "tREFI",
                    if (uint.TryParse(tREFI.ToString(), out parsed))
                        oldtREFI = tREFI = SetRealtimeMemoryTiming(0x1, 0x11, 0x0, parsed);
                    break;
                case 21:// "tRFC",
                    if (uint.TryParse(tRFC.ToString(), out parsed))
                        oldtRFC = tRFC = SetRealtimeMemoryTiming(0x1, 0x1E, 0x12, parsed);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Timings are checked in a fixed order, with tRCD before tRP so that the tRP copy set by
        /// the tRCD write already matches. Id 9 has no case in TryRealtimeMemoryTuning, so changing
        /// only tRP writes nothing.
        /// </summary>
        public override void CheckXTUreboot()
        {
            // Index 1 is the entry that GetInfo labels "Enable".
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex == 1)
            {
                // Comparing ToString results matches values whatever type each object holds; a
                // null current value skips that timing.
                if (tCL != null && !tCL.ToString().Equals(oldtCL.ToString())) TryRealtimeMemoryTuning(7);
                if (tRCD != null && !tRCD.ToString().Equals(oldtRCD.ToString())) TryRealtimeMemoryTuning(8);
                if (tRP != null && !tRP.ToString().Equals(oldtRP.ToString())) TryRealtimeMemoryTuning(9);
                if (tRAS != null && !tRAS.ToString().Equals(oldtRAS.ToString())) TryRealtimeMemoryTuning(10);
                if (tRFC != null && !tRFC.ToString().Equals(oldtRFC.ToString())) TryRealtimeMemoryTuning(21);
                if (tFAW != null && !tFAW.ToString().Equals(oldtFAW.ToString())) TryRealtimeMemoryTuning(40);
                if (tCWL != null && !tCWL.ToString().Equals(oldtCWL.ToString())) TryRealtimeMemoryTuning(45);
                if (tREFI != null && !tREFI.ToString().Equals(oldtREFI.ToString())) TryRealtimeMemoryTuning(44);
            }
            else
                if (MemoryPage.memorypage.RealtimeMemoryTimingBox.oldSelectedIndex == 1)
                {// Changed from Customize
                    if (MainWindow.MainWin.PreviewNoAskReboot())
                    {
                        // Control 194 is set to 0, the "Disable" entry, and NoAskReboot is called,
                        // but only when PreviewNoAskReboot returns true.
                        WMIXTUOC.SetXTU(194, 0);
                        MainWindow.MainWin.NoAskReboot(true);
                    }
                }
        }
    }
}
