/*
 * Reads memory-controller state for this chipset and changes DRAM timings at run time through the
 * OC mailbox. GetInfo must run first. It finds MCHBAR, derives the ratio and reference clock used
 * by ShowQCLK, loads each voltage setting and its option list through WMIXTUOC, and seeds current,
 * old and default copies of the timings. The constants give each timing's channel 0 register
 * offset, mailbox command id and bit range. GetRealtimeMemoryTiming reads both channels and
 * reports the larger value, and CheckXTUreboot writes only the timings that changed, storing what
 * the mailbox reads back.
 */
using VellaTia.PowerSwitcher;
using System;
using System.Linq;

namespace VellaTia.Chipset
{
    public unsafe class Z890 : Chipset
    {
        /// <summary>
        /// Bits 8..0 of the register at MCHBAR+0x13D10, read in GetInfo; bits 7..0 are the ratio
        /// and bit 8 picks the reference clock.
        /// </summary>
        private uint mtr1;
        public Z890()
        {

        }

        /// <summary>
        /// Offsets are added to MCHBAR, _ID values are OC mailbox command ids, and _hi/_lo bound
        /// each field inclusively. tCL and tCWL share offset 0xE070 and id 10; tRCD and tFAW share
        /// offset 0xE138 and id 8.
        /// </summary>
        private const UInt32 MC_Ch0_Reg_tCL = 0xE070;
        private const UInt32 MC_Reg_tCL_ID = 10;
        private const UInt32 MC_Reg_tCL_hi = 22;
        private const UInt32 MC_Reg_tCL_lo = 16;
        private const UInt32 MC_Ch0_Reg_tRCD = 0xE138;
        private const UInt32 MC_Reg_tRCD_ID = 8;
        private const UInt32 MC_Reg_tRCD_hi = 29;
        private const UInt32 MC_Reg_tRCD_lo = 22;
        /// <summary>
        /// tRP has a per-bank field (7..0) and an all-bank field (17..10) under mailbox id 0;
        /// setting tRCD writes both.
        /// </summary>
        private const UInt32 MC_Ch0_Reg_tRP = 0xE000;
        private const UInt32 MC_Reg_tRP_ID = 0;
        private const UInt32 MC_Reg_tRPpb_hi = 7;
        private const UInt32 MC_Reg_tRPpb_lo = 0;
        private const UInt32 MC_Reg_tRPab_hi = 17;
        private const UInt32 MC_Reg_tRPab_lo = 10;
        private const UInt32 MC_Ch0_Reg_tRAS = 0xE004;
        private const UInt32 MC_Reg_tRAS_ID = 1;
        private const UInt32 MC_Reg_tRAS_hi = 21;
        private const UInt32 MC_Reg_tRAS_lo = 13;
        private const UInt32 MC_Ch0_Reg_tCWL = 0xE070;
        private const UInt32 MC_Reg_tCWL_ID = 10;
        private const UInt32 MC_Reg_tCWL_hi = 31;
        private const UInt32 MC_Reg_tCWL_lo = 24;
        private const UInt32 MC_Ch0_Reg_tFAW = 0xE138;
        private const UInt32 MC_Reg_tFAW_ID = 8;
        private const UInt32 MC_Reg_tFAW_hi = 8;
        private const UInt32 MC_Reg_tFAW_lo = 0;
        private const UInt32 MC_Ch0_Reg_tREFI = 0xE4A0;
        private const UInt32 MC_Reg_tREFI_ID = 12;
        private const UInt32 MC_Reg_tREFI_hi = 17;
        private const UInt32 MC_Reg_tREFI_lo = 0;

        /// <summary>
        /// Each channel 1 offset is its channel 0 offset plus 0x800, for example 0xE070 + 0x800 =
        /// 0xE870.
        /// </summary>
        private const UInt32 MC_Ch1_Reg_tCL = 0xE870;
        private const UInt32 MC_Ch1_Reg_tRCD = 0xE938;
        private const UInt32 MC_Ch1_Reg_tRAS = 0xE804;
        private const UInt32 MC_Ch1_Reg_tCWL = 0xE870;
        private const UInt32 MC_Ch1_Reg_tFAW = 0xE938;
        private const UInt32 MC_Ch1_Reg_tREFI = 0xECA0;

        public override bool GetInfo()        //call once for get MCH, DMI info.
        {
            // Keeps the upper 16 bits of the PCI dword at offset 0x48 of device 0:0.0 as the
            // MCHBAR base.
            MCHBAR = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF0000;
            mtr1 = WinIO.GetMemory(MCHBAR + 0x13D10, 8, 0);
            MC_RATIO = mtr1 & 0xFF;
            // Example: mtr1 = 0x128 gives MC_RATIO 0x28 = 40, and because bit 8 is set QCLK_REF
            // becomes 13333.
            if ((mtr1 & 0x100) == 0) QCLK_REF = 6666; else QCLK_REF = 13333;

            // The BCLK minimum, maximum and step come back through the ref arguments.
            WMIXTUOC.GetXTU(1, ref BCLK_min, ref BCLK_max, ref BCLK_step);

            LoadLineC = WMIXTUOC.GetXTU(8192, ref LoadLineClist, ref defLoadLineC);
            CoreVoltageMode = WMIXTUOC.GetXTU(88, ref CoreVoltageModelist, ref defCoreVoltageMode);
            // CoreExtra and CoreOverride both query control 2 here for their lists; their values
            // are replaced by SWSMI reads below.
            CoreExtraVoltage = WMIXTUOC.GetXTU(2, ref CoreExtraVoltagelist, ref defCoreExtraVoltage);
            CoreOverrideVoltage = WMIXTUOC.GetXTU(2, ref CoreOverrideVoltagelist, ref defCoreOverrideVoltage);
            ExtVRMOverride = WMIXTUOC.GetXTU(8742, ref ExtVRMOverridelist, ref defExtVRMOverride);
            ExtVRMVcoreVoltage = WMIXTUOC.GetXTU(8743, ref ExtVRMVcoreVoltagelist, ref defExtVRMVcoreVoltage);
            UncoreVoltageMode = WMIXTUOC.GetXTU(8715, ref UncoreVoltageModelist, ref defUncoreVoltageMode);
            UncoreExtraVoltage = WMIXTUOC.GetXTU(2, ref UncoreExtraVoltagelist, ref defUncoreExtraVoltage);
            UncoreOverrideVoltage = WMIXTUOC.GetXTU(2, ref UncoreOverrideVoltagelist, ref defUncoreOverrideVoltage);
            SASVIDVoltage = WMIXTUOC.GetXTU(8741, ref SASVIDVoltagelist, ref defSASVIDVoltage);

            // Old starts equal to current for each memory voltage, so a later difference marks a
            // user change.
            oldMemoryVoltage = MemoryVoltage = WMIXTUOC.GetXTU(8338, ref MemoryVoltagelist, ref defMemoryVoltage);
            oldMemoryVoltageVDDQ = MemoryVoltageVDDQ = WMIXTUOC.GetXTU(8339, ref MemoryVoltageVDDQlist, ref defMemoryVoltageVDDQ);
            oldMemoryVoltageVPP = MemoryVoltageVPP = WMIXTUOC.GetXTU(8340, ref MemoryVoltageVPPlist, ref defMemoryVoltageVPP);
            VCCIO = WMIXTUOC.GetXTU(8731, ref VCCIOlist, ref defVCCIO);
            VCC1P8 = WMIXTUOC.GetXTU(8732, ref VCC1P8list, ref defVCC1P8);
            VDD2 = WMIXTUOC.GetXTU(8733, ref VDD2list, ref defVDD2);
            VCC1P8DDR = WMIXTUOC.GetXTU(8734, ref VCC1P8DDRlist, ref defVCC1P8DDR);
            VCC1P8CPU= WMIXTUOC.GetXTU(8735, ref VCC1P8CPUlist, ref defVCC1P8CPU);
            VNNAON = WMIXTUOC.GetXTU(8736, ref VNNAONlist, ref defVNNAON);

            RealtimeMemoryTiming = WMIXTUOC.GetXTU(194, ref RealtimeMemoryTiminglist, ref defRealtimeMemoryTiming);
            // The default mirrors the current reading instead of the default that GetXTU returned.
            defRealtimeMemoryTiming = RealtimeMemoryTiming;
            // Each timing is copied into current, old and default from the larger of the two
            // channel readings; the list after it is built by SetSelfXTU from the pair of numbers
            // passed with it.
            oldtCL = tCL = deftCL = GetRealtimeMemoryTiming(7);
            WMIXTUOC.SetSelfXTU(4, 72, ref tCLlist);
            oldtRCD = tRCD = deftRCD = GetRealtimeMemoryTiming(8);
            WMIXTUOC.SetSelfXTU(8, 92, ref tRCDlist);
            oldtRAS = tRAS = deftRAS = GetRealtimeMemoryTiming(10);
            WMIXTUOC.SetSelfXTU(28, 136, ref tRASlist);
            oldtFAW = tFAW = deftFAW = GetRealtimeMemoryTiming(40);
            WMIXTUOC.SetSelfXTU(MC_Reg_tCL_lo, 88, ref tFAWlist);
            oldtCWL = tCWL = deftCWL = GetRealtimeMemoryTiming(45);
            WMIXTUOC.SetSelfXTU(4, 64, ref tCWLlist);
            oldtREFI = tREFI = deftREFI = GetRealtimeMemoryTiming(44);
            WMIXTUOC.SetSelfXTU(0, 131071, ref tREFIlist);
            //===========
            //FixUI for Non-Advanced
            if (CoreVoltageModelist != null)
            {
                // The display strings go into row 1 only when the list has at least two columns.
                if (CoreVoltageModelist.GetLength(1) >= 2)      //Super Low Level fix.
                {
                    CoreVoltageModelist[1, 0] = "Adaptive";     //(1318)
                    CoreVoltageModelist[1, 1] = "Override";     //(1319)
                }
                uint val;
                // The mode comes straight from SWSMI control 88, overwriting the GetXTU value.
                WMIXTUOC.SWSMIRead(88, out val);
                CoreVoltageMode = val;                          //must be  "Adaptive" or "Override"
                                                                //because Non-Advanced's Control ID has changed to different UI
            }
            if (CoreExtraVoltagelist != null)
            {
                uint val;
                WMIXTUOC.SWSMIRead(8710, out val);              //(8710 1318)
                CoreExtraVoltage = val;                         //contains (+125mV)
                // The default becomes the first entry of row 0, replacing the GetXTU default.
                defCoreExtraVoltage = CoreExtraVoltagelist[0, 0];//avoid Non-Advanced changes this.
            }
            if (CoreOverrideVoltagelist != null)
            {
                uint val;
                WMIXTUOC.SWSMIRead(8711, out val);              //(8711 1319)
                CoreOverrideVoltage = val;                      //contains (default XTU VID)
                defCoreOverrideVoltage = CoreOverrideVoltagelist[0, 0];//avoid Non-Advanced changes this.
            }
            if (RealtimeMemoryTiminglist != null)
            {
                // These label writes have no column check, so the list must have at least two rows
                // and two columns.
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
                // Example: a reading of 0 from SWSMI 8716 falls back to UncoreExtraVoltagelist[0,
                // 0]; non-zero readings are kept.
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
                // Same zero fallback: 0 from SWSMI 8717 becomes UncoreOverrideVoltagelist[0, 0].
                if (val == 0)
                {//Non-Advanced returns 0, first switch to Override, then back to Adaptive will be 0
                    UncoreOverrideVoltage = UncoreOverrideVoltagelist[0, 0];  //get from XTU list
                }
                defUncoreOverrideVoltage = UncoreOverrideVoltagelist[0, 0];//avoid Non-Advanced changes this.
            }
            return true;
        }
        public override void ShowQCLK(double BCLK)
        {
            // Example: MC_RATIO 40, QCLK_REF 13333 and BCLK 100.0 give 40 * 13333 * 100 / 10000 =
            // 5333.2, truncated to 5333; with QCLK_REF 6666 the result is 2666.
            QCLK = (uint)(MC_RATIO * QCLK_REF * BCLK / 10000);
        }
        /// <summary>
        /// Replaces bits lo..high of temp with val; for the all-bank tRP field (17, 10) the mask is
        /// 0x0003FC00. val is not clipped, so a value wider than the field spills into bits above
        /// high.
        /// </summary>
        private uint SetBitsField(uint temp, uint high, uint lo, uint val)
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
            temp = (temp & ~mask) | (val << (int)lo);
            return temp;
        }
        /// <summary>
        /// Returns bits lo..high moved down to bit 0; for tREFI (17, 0) the mask is 0x0003FFFF and
        /// no shift happens.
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
        /// Reads the field from both channels and returns the larger value, so channels that
        /// disagree report the higher one, for example 40 and 42 give 42. Ids without a case,
        /// including 9 and 21, return 0.
        /// </summary>
        public override UInt32 GetRealtimeMemoryTiming(UInt32 id)
        {
            UInt32 ret = 0, ret1 = 0;
            
            switch (id)
            {
                case 7:// "tCL",
                    ret = WinIO.GetMemory(MCHBAR + MC_Ch0_Reg_tCL, 22, MC_Reg_tCL_lo);
                    ret1 = WinIO.GetMemory(MCHBAR + MC_Ch1_Reg_tCL, 22, MC_Reg_tCL_lo);
                    break;
                case 8:// "tRCD",
                    ret = WinIO.GetMemory(MCHBAR + MC_Ch0_Reg_tRCD, MC_Reg_tRCD_hi, 22);
                    ret1 = WinIO.GetMemory(MCHBAR + MC_Ch1_Reg_tRCD, MC_Reg_tRCD_hi, 22);
                    break;
                case 10:// "tRAS",
                    ret = WinIO.GetMemory(MCHBAR + MC_Ch0_Reg_tRAS, MC_Reg_tRAS_hi, MC_Reg_tRAS_lo);
                    ret1 = WinIO.GetMemory(MCHBAR + MC_Ch1_Reg_tRAS, MC_Reg_tRAS_hi, MC_Reg_tRAS_lo);
                    break;
                case 45:// "tCWL",
                    // tCWL is read through the tCL offsets, which equal the tCWL ones (0xE070 and
                    // 0xE870).
                    ret = WinIO.GetMemory(MCHBAR + MC_Ch0_Reg_tCL, MC_Reg_tCWL_hi, MC_Reg_tCWL_lo);
                    ret1 = WinIO.GetMemory(MCHBAR + MC_Ch1_Reg_tCL, MC_Reg_tCWL_hi, MC_Reg_tCWL_lo);
                    break;
                case 40:// "tFAW",
                    // tFAW is read through the tRCD offsets, which equal the tFAW ones (0xE138 and
                    // 0xE938).
                    ret = WinIO.GetMemory(MCHBAR + MC_Ch0_Reg_tRCD, 8, 0);
                    ret1 = WinIO.GetMemory(MCHBAR + MC_Ch1_Reg_tRCD, 8, 0);
                    break;
                case 44:// "tREFI",
                    ret = WinIO.GetMemory(MCHBAR + MC_Ch0_Reg_tREFI, 17, 0);
                    ret1 = WinIO.GetMemory(MCHBAR + MC_Ch1_Reg_tREFI, 17, 0);
                    break;
            }
            if(ret1>ret) ret = ret1;
            return ret;
        }

        /// <summary>
        /// Read-modify-write through the OC mailbox: read with 30, change only bits lobit..hibit,
        /// write with 31, read again and return that field boxed. The mailbox call takes a command
        /// id but no channel. The first read keeps the bits of timings sharing a command, such as
        /// tCL and tCWL on id 10.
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
        /// Returns false only when RealtimeMemoryTiming is null. Each write stores the read-back
        /// value into both current and old, so the next check sees no change. There is no case for
        /// 9 or 21, so changes to tRP or tRFC alone write nothing.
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
                    if (uint.TryParse(tCL.ToString(), out parsed))
                        oldtCL = tCL = SetRealtimeMemoryTiming(MC_Reg_tCL_ID, MC_Reg_tCL_hi, MC_Reg_tCL_lo, parsed);
                    break;
                case 8:// "tRCD",
                    if (uint.TryParse(tRCD.ToString(), out parsed))
                    {
                        oldtRCD = tRCD = SetRealtimeMemoryTiming(MC_Reg_tRCD_ID, MC_Reg_tRCD_hi, MC_Reg_tRCD_lo, parsed);
                        // Both tRP fields get the tRCD value; their read-back results are
                        // discarded, so tRP and oldtRP stay as they were.
                        SetRealtimeMemoryTiming(MC_Reg_tRP_ID, MC_Reg_tRPpb_hi, MC_Reg_tRPpb_lo, parsed);
                        SetRealtimeMemoryTiming(MC_Reg_tRP_ID, MC_Reg_tRPab_hi, MC_Reg_tRPab_lo, parsed);
                    }
                    break;
                case 10:// "tRAS",
                    if (uint.TryParse(tRAS.ToString(), out parsed))
                        oldtRAS = tRAS = SetRealtimeMemoryTiming(MC_Reg_tRAS_ID, MC_Reg_tRAS_hi, MC_Reg_tRAS_lo, parsed);
                    break;
                case 45:// "tCWL",
                    if (uint.TryParse(tCWL.ToString(), out parsed))
                        oldtCWL = tCWL = SetRealtimeMemoryTiming(MC_Reg_tCWL_ID, MC_Reg_tCWL_hi, MC_Reg_tCWL_lo, parsed);
                    break;
                case 40:// "tFAW",
                    if (uint.TryParse(tFAW.ToString(), out parsed))
                        oldtFAW = tFAW = SetRealtimeMemoryTiming(0x08, 0x8, 0x0, parsed);
                    break;
                case 44:// "tREFI",
                    if (uint.TryParse(tREFI.ToString(), out parsed))
                        oldtREFI = tREFI = SetRealtimeMemoryTiming(MC_Reg_tREFI_ID, MC_Reg_tREFI_hi, MC_Reg_tREFI_lo, parsed);
                    break;
            }
            return true;
        }
        /// <summary>
        /// Timings are checked in a fixed order; only those whose ToString differs from the old
        /// copy are written.
        /// </summary>
        public override void CheckXTUreboot()
        {
            // Index 1 is the entry that GetInfo labels "Enable".
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex == 1)
            {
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
                        // Control 194 is set to 0, the "Disable" entry, only after
                        // PreviewNoAskReboot returns true.
                        WMIXTUOC.SetXTU(194, 0);
                        MainWindow.MainWin.NoAskReboot(true);
                    }
                }
        }
    }
}
