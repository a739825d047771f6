/*
 * Reads the memory clock ratio and reference, the live memory timings and the voltage settings,
 * and writes changed timings back. GetInfo must run first, because it derives MCHBAR, which every
 * later register read depends on, and fills each setting's value, list and default through
 * WMIXTUOC. Timing writes go through SetRealtimeMemoryTiming, a read-modify-write of one mailbox
 * field that uses SetBitsField to place the new value and GetBitsField to decode the read-back.
 * CheckXTUreboot drives those writes, sending only timings whose current value differs from the
 * last one confirmed; otherwise it handles the live-timing switch being turned off.
 */
using System;
using System.Windows;

namespace VellaTia.Chipset
{
    public class Z590 : Chipset
    {
        /// <summary>
        /// Raw register word read in GetInfo, from which MC_RATIO and QCLK_REF are decoded.
        /// </summary>
        private uint mtr1;
        /// <summary>
        /// Set to true in GetInfo when the XTU id 194 setting reports "1"; nothing in GetInfo
        /// resets it to false.
        /// </summary>
        private bool RealtimgTuningStatus;

        public Z590(): base() { }

        public override bool GetInfo()
        {
            // Keeps only the upper 16 bits of the PCI config dword, so a read of 0xFEDC0001 gives
            // MCHBAR 0xFEDC0000; all later offsets (0x5918, 0x4000, 0x4070, 0x423c) are added to
            // this base.
            MCHBAR = (WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF0000);
            mtr1 = WinIO.GetMemory(MCHBAR + 0x5918, 10, 0);

            // The mask keeps bits 2..9 and the shift is only one place, so the result is twice
            // that field: a field of 41 gives MC_RATIO 82.
            MC_RATIO = (mtr1 & 0x3FC) >> 1;
            // Bit 10 of mtr1 picks the reference used by ShowQCLK: clear gives 1333, set gives
            // 1000.
            if ((mtr1 & 0x400) == 0) { QCLK_REF = 1333; }
            else { QCLK_REF = 1000; }

            /* Update XTU information */
            WMIXTUOC.GetXTU(1, ref BCLK_min, ref BCLK_max, ref BCLK_step);
            // Each GetXTU call returns the current value and fills that setting's list and default
            // by ref; several blocks further down overwrite the current value or the default from
            // other sources.
            LoadLineC = WMIXTUOC.GetXTU(8192, ref LoadLineClist, ref defLoadLineC);
            CoreVoltageMode = WMIXTUOC.GetXTU(88, ref CoreVoltageModelist, ref defCoreVoltageMode);
            CoreExtraVoltage = WMIXTUOC.GetXTU(2, ref CoreExtraVoltagelist, ref defCoreExtraVoltage, true);
            CoreOverrideVoltage = WMIXTUOC.GetXTU(2, ref CoreOverrideVoltagelist,
                                                  ref defCoreOverrideVoltage, true);
            SVIDVoltage = WMIXTUOC.GetXTU(75, ref SVIDVoltagelist, ref defSVIDVoltage);
            UncoreVoltageMode = WMIXTUOC.GetXTU(8715, ref UncoreVoltageModelist, ref defUncoreVoltageMode);
            UncoreExtraVoltage = WMIXTUOC.GetXTU(2, ref UncoreExtraVoltagelist, ref defUncoreExtraVoltage, true);
            UncoreOverrideVoltage = WMIXTUOC.GetXTU(2, ref UncoreOverrideVoltagelist,
                                                    ref defUncoreOverrideVoltage, true);
            // oldMemoryVoltage keeps the value as first read, separately from MemoryVoltage.
            oldMemoryVoltage = MemoryVoltage = WMIXTUOC.GetXTU(8338, ref MemoryVoltagelist,
                                                               ref defMemoryVoltage, true);
            VPPVoltage = WMIXTUOC.GetXTU(8709, ref VPPVoltagelist, ref defVPPVoltage, true);
            CPUPLLVoltage = WMIXTUOC.GetXTU(61, ref CPUPLLVoltagelist, ref defCPUPLLVoltage, true);
            CPUIOVoltage = WMIXTUOC.GetXTU(62, ref CPUIOVoltagelist, ref defCPUIOVoltage, true);
            CPUIO2Voltage = WMIXTUOC.GetXTU(8714, ref CPUIO2Voltagelist, ref defCPUIO2Voltage, true);
            VCCDMIVoltage = WMIXTUOC.GetXTU(8707, ref VCCDMIVoltagelist, ref defVCCDMIVoltage, true);
            VCCSTVoltage = WMIXTUOC.GetXTU(8705, ref VCCSTVoltagelist, ref defVCCSTVoltage, true);
            VCCST2Voltage = WMIXTUOC.GetXTU(8713, ref VCCST2Voltagelist, ref defVCCST2Voltage, true);
            VCCPLLVoltage = WMIXTUOC.GetXTU(8704, ref VCCPLLVoltagelist, ref defVCCPLLVoltage, true);
            RealtimeMemoryTiming = WMIXTUOC.GetXTU(194, ref RealtimeMemoryTiminglist, ref defRealtimeMemoryTiming);
            // The default is replaced by the value just read, so the default reflects the live
            // state rather than what GetXTU supplied.
            defRealtimeMemoryTiming = RealtimeMemoryTiming;
            // The check compares the text form, so any object whose ToString is "1" counts as
            // enabled; a null value leaves the flag unchanged.
            if (RealtimeMemoryTiming != null && RealtimeMemoryTiming.ToString() == "1")
                RealtimgTuningStatus = true;

            /* Get Realtime Memory Timing */
            oldtCL = tCL = deftCL = GetRealtimeMemoryTiming(0x7);
            // Each timing is read once into its old, current and default fields before its list is
            // filled. The hex ids map to GetRealtimeMemoryTiming cases 7, 8, 10, 21, 40, 45 and
            // 44. The second constant in each SetSelfXTU call fits the timing's bit field: 0x3FF
            // fills tRFC's 10-bit field 25..16, and 0xFFFF fills tREFI's 16-bit field 15..0.
            WMIXTUOC.SetSelfXTU(0x4, 0x1F, ref tCLlist);
            oldtRCD = tRCD = deftRCD = GetRealtimeMemoryTiming(0x8);
            WMIXTUOC.SetSelfXTU(0x8, 0x3B, ref tRCDlist);
            oldtRAS = tRAS = deftRAS = GetRealtimeMemoryTiming(0xA);
            WMIXTUOC.SetSelfXTU(0x1C, 0x5A, ref tRASlist);
            oldtRFC = tRFC = deftRFC = GetRealtimeMemoryTiming(0x15);
            WMIXTUOC.SetSelfXTU(0x0, 0x3FF, ref tRFClist);
            oldtFAW = tFAW = deftFAW = GetRealtimeMemoryTiming(0x28);
            WMIXTUOC.SetSelfXTU(0x10, 0x58, ref tFAWlist);
            oldtCWL = tCWL = deftCWL = GetRealtimeMemoryTiming(0x2D);
            WMIXTUOC.SetSelfXTU(0x5, 0x22, ref tCWLlist);
            oldtREFI = tREFI = deftREFI = GetRealtimeMemoryTiming(0x2C);
            WMIXTUOC.SetSelfXTU(0x0, 0xFFFF, ref tREFIlist);

            // Row 1 of these two-dimensional lists holds display text. The column-count check
            // keeps the two label writes inside the array.
            if (CoreVoltageModelist != null)
            {
                if (CoreVoltageModelist.GetLength(1) >= 2)
                {
                    CoreVoltageModelist[1, 0] = "Adaptive";
                    CoreVoltageModelist[1, 1] = "Override";
                }
                uint value;
                // The SWSMIRead result replaces the mode that GetXTU returned earlier.
                WMIXTUOC.SWSMIRead(88, out value);
                CoreVoltageMode = value;
            }
            if (CoreExtraVoltagelist != null)
            {
                uint value;
                WMIXTUOC.SWSMIRead(8710, out value);
                CoreExtraVoltage = value;
                // Column 0 of the list becomes the default. A zero reading from SWSMIRead is kept
                // as the current core voltage.
                defCoreExtraVoltage = CoreExtraVoltagelist[0, 0];
            }
            if (CoreOverrideVoltagelist != null)
            {
                uint value;
                WMIXTUOC.SWSMIRead(8711, out value);
                CoreOverrideVoltage = value;
                defCoreOverrideVoltage = CoreOverrideVoltagelist[0, 0];
            }
            if (SVIDVoltagelist != null)
            {
                // These label writes have no column-count check, so they rely on the list having
                // at least two columns.
                SVIDVoltagelist[1, 0] = "Disable";
                SVIDVoltagelist[1, 1] = "Enable";
            }
            if (RealtimeMemoryTiminglist != null)
            {
                RealtimeMemoryTiminglist[1, 0] = "Disable";
                RealtimeMemoryTiminglist[1, 1] = "Enable";
            }
            if (UncoreVoltageModelist != null)
            {
                if (UncoreVoltageModelist.GetLength(1) >= 2)
                {
                    UncoreVoltageModelist[1, 0] = "Adaptive";
                    UncoreVoltageModelist[1, 1] = "Override";
                }
                uint value;
                WMIXTUOC.SWSMIRead(8715, out value);
                UncoreVoltageMode = value;
            }
            if (UncoreExtraVoltagelist != null)
            {
                uint value;
                WMIXTUOC.SWSMIRead(8716, out value);
                UncoreExtraVoltage = value;
                // Unlike the core readings, a zero reading here falls back to the list's first
                // entry.
                if (value == 0)
                    UncoreExtraVoltage = UncoreExtraVoltagelist[0, 0];
                defUncoreExtraVoltage = UncoreExtraVoltagelist[0, 0];
            }
            if (UncoreOverrideVoltagelist != null)
            {
                uint value;
                WMIXTUOC.SWSMIRead(8717, out value);
                UncoreOverrideVoltage = value;
                if (value == 0)
                    UncoreOverrideVoltage = UncoreOverrideVoltagelist[0, 0];
                defUncoreOverrideVoltage = UncoreOverrideVoltagelist[0, 0];
            }
            // Every remaining voltage takes its default from column 0 of its list when the list
            // exists; the current values from GetXTU are kept.
            if (MemoryVoltagelist != null)
                defMemoryVoltage = MemoryVoltagelist[0, 0];
            if (VPPVoltagelist != null)
                defVPPVoltage = VPPVoltagelist[0, 0];
            if (CPUPLLVoltagelist != null)
                defCPUPLLVoltage = CPUPLLVoltagelist[0, 0];
            if (CPUIOVoltagelist != null)
                defCPUIOVoltage = CPUIOVoltagelist[0, 0];
            if (CPUIO2Voltagelist != null)
                defCPUIO2Voltage = CPUIO2Voltagelist[0, 0];
            if (VCCDMIVoltagelist != null)
                defVCCDMIVoltage = VCCDMIVoltagelist[0, 0];
            if (VCCSTVoltagelist != null)
                defVCCSTVoltage = VCCSTVoltagelist[0, 0];
            if (VCCST2Voltagelist != null)
                defVCCST2Voltage = VCCST2Voltagelist[0, 0];
            if (VCCPLLVoltagelist != null)
                defVCCPLLVoltage = VCCPLLVoltagelist[0, 0];
            // Returns true on every path.
            return true;
        }

        public override void ShowQCLK(double BCLK)
        {
            // The arithmetic is done in double and then truncated: MC_RATIO 82, QCLK_REF 1333 and
            // BCLK 100 give 10930.6, stored as 10930; with a reference of 1000 the same inputs
            // give 8200.
            QCLK = (uint)(MC_RATIO * QCLK_REF * BCLK / 1000);
        }

        /// <summary>
        /// Replaces bits Lo_Byte..High_Byte of Temp with Setting_Val. For example, Temp 0x12345678,
        /// range 21..16 and value 0x16 give 0x12165678.
        /// </summary>
        private uint SetBitsField(uint Temp, uint High_Byte, uint Lo_Byte, uint Setting_Val)
        {
            uint Temp_var;
            uint Temp_var1;
            uint Rsult_var = 0;

            Temp_var = 0;
            Temp_var1 = 1;
            // Builds the field mask bit by bit, leaving the loop at the first position above
            // High_Byte; range 21..16 gives 0x003F0000. If Lo_Byte is greater than High_Byte, the
            // mask stays 0.
            while (Temp_var < 32)
            {
                if ((Temp_var >= Lo_Byte) && (Temp_var <= High_Byte))
                {
                    Rsult_var += Temp_var1;
                }
                else if (Temp_var > High_Byte)// Don't care bits, skip out now
                {
                    break;
                }
                Temp_var++;
                Temp_var1 = Temp_var1 << 1;
            }
            // Clears the field first, so old bits cannot survive the OR with the shifted value.
            Temp = (Temp & (~Rsult_var)) | (Setting_Val << (int)Lo_Byte);

            return Temp;
        }

        // Get selected bits from bit array.
        // High_Byte - Last to-get bit position index;
        // Lo_Byte - First to-get bit position index
        private uint GetBitsField(uint Temp, uint High_Byte, uint Lo_Byte)
        {
            uint Temp_var;
            uint Temp_var1;
            uint Rsult_var = 0;

            Temp_var = 0;
            Temp_var1 = 1;
            while (Temp_var < 32)
            {
                if ((Temp_var >= Lo_Byte) && (Temp_var <= High_Byte))
                {
                    Rsult_var += Temp_var1;
                }
                else if (Temp_var > High_Byte)// Don't care bits, skip out now 
                {
                    break;
                }
                Temp_var++;
                Temp_var1 = Temp_var1 << 1;
            }
            // Builds the same mask as SetBitsField, then isolates and right-aligns the field:
            // 0x12165678 with range 21..16 yields 0x16.
            Temp = (Temp & Rsult_var) >> (int)Lo_Byte;
            return Temp;
        }

        /// <summary>
        /// Each id maps to an MCHBAR offset and a bit range. The ranges match the hibit/lobit pairs
        /// that TryRealtimeMemoryTuning writes for the same ids, so a value read here is comparable
        /// to a value written there. Unknown ids return 0.
        /// </summary>
        public override uint GetRealtimeMemoryTiming(uint id)
        {
            uint Val = 0;
            switch (id)
            {
                case 7:
                    Val = WinIO.GetMemory(MCHBAR + 0x4070, 21, 16);
                    break;
                case 8:
                    Val = WinIO.GetMemory(MCHBAR + 0x4000, 5, 0);
                    break;
                case 10:
                    Val = WinIO.GetMemory(MCHBAR + 0x4000, 15, 9);
                    break;
                case 45:
                    Val = WinIO.GetMemory(MCHBAR + 0x4070, 27, 22);
                    break;
                case 40:
                    Val = WinIO.GetMemory(MCHBAR + 0x4004, 6, 0);
                    break;
                case 44:
                    Val = WinIO.GetMemory(MCHBAR + 0x423c, 15, 0);
                    break;
                case 21:
                    Val = WinIO.GetMemory(MCHBAR + 0x423c, 25, 16);
                    break;
                default:
                    break;
            }
            return Val;
        }
        /// <summary>
        /// Returns display text for timing ids 22 to 25, with the source chosen by
        /// XMPProfileSelect: 0 uses the XTU default, 1 the custom value, 2 and 3 the XMP1 and XMP2
        /// profile values. A missing value or an unlisted id gives an empty string.
        /// </summary>
        public override string GetRealtimeMemoryTimingStr(uint id)
        {
            string Val = "";
            decimal temp = 0;
            switch (id)
            {
                case 22:
                    switch (XMPProfileSelect)
                    {
                        case 0:
                            if (XTUdeftRRD != null)
                                Val = XTUdeftRRD.ToString();
                            break;
                        case 1:
                            if (customtRRD != null)
                            {
                                Val = customtRRD.ToString();
                                // decimal.MaxValue in a custom value marks Auto and is shown as
                                // the localized Auto label. Text that fails to parse leaves temp
                                // at 0 and is shown as it is.
                                decimal.TryParse(Val, out temp);
                                if (temp == decimal.MaxValue)
                                    Val = MemoryPage.memorypage.LANG_Auto;
                            }
                            break;
                        case 2:
                            if (XMP1tRRD != null)
                                Val = XMP1tRRD.ToString();
                            break;
                        case 3:
                            if (XMP2tRRD != null)
                                Val = XMP2tRRD.ToString();
                            break;
                    }
                    break;
                case 25:
                    switch (XMPProfileSelect)
                    {
                        case 0:
                            if (XTUdeftRTP != null)
                                Val = XTUdeftRTP.ToString();
                            break;
                        case 1:
                            if (customtRTP != null)
                            {
                                Val = customtRTP.ToString();
                                decimal.TryParse(Val, out temp);
                                if (temp == decimal.MaxValue)
                                    Val = MemoryPage.memorypage.LANG_Auto;
                            }
                            break;
                        case 2:
                            if (XMP1tRTP != null)
                                Val = XMP1tRTP.ToString();
                            break;
                        case 3:
                            if (XMP2tRTP != null)
                                Val = XMP2tRTP.ToString();
                            break;
                    }
                    break;
                case 23:
                    switch (XMPProfileSelect)
                    {
                        case 0:
                            if (XTUdeftWTR != null)
                                Val = XTUdeftWTR.ToString();
                            break;
                        case 1:
                            if (customtWTR != null)
                            {
                                Val = customtWTR.ToString();
                                decimal.TryParse(Val, out temp);
                                if (temp == decimal.MaxValue)
                                    Val = MemoryPage.memorypage.LANG_Auto;
                            }
                            break;
                        case 2:
                            if (XMP1tWTR != null)
                                Val = XMP1tWTR.ToString();
                            break;
                        case 3:
                            if (XMP2tWTR != null)
                                Val = XMP2tWTR.ToString();
                            break;
                    }
                    break;
                case 24:
                    switch (XMPProfileSelect)
                    {
                        case 0:
                            if (XTUdeftCMDRate != null)
                                Val = XTUdeftCMDRate.ToString();
                            break;
                        case 1:
                            if (customtCMDRate != null)
                            {
                                Val = customtCMDRate.ToString();
                                decimal.TryParse(Val, out temp);
                                if (temp == decimal.MaxValue)
                                    Val = MemoryPage.memorypage.LANG_Auto;
                            }
                            break;
                        // For the command-rate timing, any profile other than 0 or 1 shows Auto.
                        default:
                            Val = MemoryPage.memorypage.LANG_Auto;
                            break;
                    }
                    break;
                default:
                    break;
            }
            return Val;
        }
        /// <summary>
        /// Reads the whole mailbox word for cmd, replaces only bits hibit..lobit, and writes the
        /// word back, so the other fields in that word keep their current contents.
        /// </summary>
        private object SetRealtimeMemoryTiming(uint cmd, uint hibit, uint lobit, uint val)
        {
            uint TempVar32 = GetOCMailbox(0x1E, cmd, 0x0);
            TempVar32 = SetBitsField(TempVar32, hibit, lobit, val);
            SetOCMailbox(0x1F, cmd, 0x0, TempVar32);
            // Read back
            TempVar32 = GetOCMailbox(0x1E, cmd, 0x0);
            TempVar32 = GetBitsField(TempVar32, hibit, lobit);
            return TempVar32;
        }
        /// <summary>
        /// Writes one changed timing through the mailbox. Returns false only when the live-timing
        /// setting was never read; all other ids return true.
        /// </summary>
        private bool TryRealtimeMemoryTuning(uint id)
        {
            uint result;
            bool status = true;
            if (RealtimeMemoryTiming == null)
                return false;
            switch (id)
            {
                case 7:
                    // The value goes through its text form; a value that does not parse as uint is
                    // never written.
                    if (uint.TryParse(tCL.ToString(), out result))
                    {
                        // Updating old along with the current value means the next CheckXTUreboot
                        // sees no difference and does not send the same value again.
                        oldtCL = tCL = SetRealtimeMemoryTiming(0xF, 21, 16, result);
                    }
                    break;
                case 8:
                    if (uint.TryParse(tRCD.ToString(), out result))
                    {
                        oldtRCD = tRCD = SetRealtimeMemoryTiming(0x5, 5, 0, result);
                    }
                    break;
                case 10:
                    if (uint.TryParse(tRAS.ToString(), out result))
                    {
                        oldtRAS = tRAS = SetRealtimeMemoryTiming(0x5, 15, 9, result);
                    }
                    break;
                case 45:
                    if (uint.TryParse(tCWL.ToString(), out result))
                    {
                        oldtCWL = tCWL = SetRealtimeMemoryTiming(0xF, 27, 22, result);
                    }
                    break;
                case 40:
                    if (uint.TryParse(tFAW.ToString(), out result))
                    {
                        oldtFAW = tFAW = SetRealtimeMemoryTiming(0x6, 6, 0, result);
                    }
                    break;
                case 44:
                    if (uint.TryParse(tREFI.ToString(), out result))
                    {
                        oldtREFI = tREFI = SetRealtimeMemoryTiming(0x1, 15, 0, result);
                    }
                    break;
                case 21:
                    if (uint.TryParse(tRFC.ToString(), out result))
                    {
                        oldtRFC = tRFC = SetRealtimeMemoryTiming(0x1, 25, 16, result);
                    }
                    break;
                default:
                    break;
            }
            return status;
        }

        /// <summary>
        /// When the live-timing box is on index 1, only timings that differ from their last
        /// confirmed value are written. When the box has just left index 1 and PreviewNoAskReboot
        /// agrees, id 194 is set to 0 and NoAskReboot is called.
        /// </summary>
        public override void CheckXTUreboot()
        {
            if (MemoryPage.memorypage.RealtimeMemoryTimingBox.SelectedIndex == 1)
            {
                // Compares the text forms, so values of different boxed types but equal text count
                // as unchanged.
                if (tCL != null && tCL.ToString() != oldtCL.ToString())
                    TryRealtimeMemoryTuning(7);
                if (tRCD != null && tRCD.ToString() != oldtRCD.ToString())
                    TryRealtimeMemoryTuning(8);
                if (tRP != null && tRP.ToString() != oldtRP.ToString())
                    TryRealtimeMemoryTuning(9);
                if (tRAS != null && tRAS.ToString() != oldtRAS.ToString())
                    TryRealtimeMemoryTuning(10);
                if (tRFC != null && tRFC.ToString() != oldtRFC.ToString())
                    TryRealtimeMemoryTuning(21);
                if (tFAW != null && tFAW.ToString() != oldtFAW.ToString())
                    TryRealtimeMemoryTuning(40);
                if (tCWL != null && tCWL.ToString() != oldtCWL.ToString())
                    TryRealtimeMemoryTuning(45);
                if (tREFI != null && tREFI.ToString() != oldtREFI.ToString())
                    TryRealtimeMemoryTuning(44);
            }
            else if (MemoryPage.memorypage.RealtimeMemoryTimingBox.oldSelectedIndex == 1
                && MainWindow.MainWin.PreviewNoAskReboot())
            {
                // Id 194 is the same setting GetInfo reads into RealtimeMemoryTiming.
                WMIXTUOC.SetXTU(194, 0);
                MainWindow.MainWin.NoAskReboot(true);
            }
        }
    }
}
