/*
 * Reads the same ratio and reference-clock register as the W480 class, then loads memory timings,
 * voltages and the XMP profile selection through the XTU wrapper. GetInfo stores each timing
 * twice, as a current value and an old value. CheckXTUreboot compares the two after the user edits
 * and writes changed items back with SetXTU. A few timings are also applied live through an OC
 * mailbox read-modify-write. A successful live write adds no reboot flag, while any other
 * successful write sets NeedReboot. CheckXTUreboot therefore depends on GetInfo having filled the
 * old values and lists first.
 */
using VellaTia.CPU;

namespace VellaTia.Chipset
{
    public class Z390 : Chipset
    {
        private XTU xtu = null;
        private VellaTia.CPU.CPU cpu = null;
        private uint mtr1 = 0;
        private uint pciexbar = 0;
        /// <summary>
        /// Keeps both dependencies for later calls. Only xtu is used in the methods shown.
        /// </summary>
        public Z390(XTU _xtu, VellaTia.CPU.CPU _cpu) : base () {
            xtu = _xtu;
            cpu = _cpu;
            Name = "Z390";
        }
        override public bool GetInfo()
        {
            // The mask clears the low 15 bits, so the base used below is a multiple of 0x8000.
            pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xffff8000;
            mtr1 = WinIO.GetMemory(pciexbar + 0x5918, 8);
            // Bits 0 to 6 hold the ratio. Bit 7 clear selects a 1333 reference and bit 7 set
            // selects 1000.
            MC_RATIO = mtr1 & 0x7f;
            if ((mtr1 & 0x80) == 0) QCLK_REF = 1333;
            else QCLK_REF = 1000;

            // Any exception is swallowed, so XmpProfiles keeps its previous value and
            // ParseXmpProfiles still runs.
            try
            {
                XmpProfiles = xtu.tuningLibrary.GetXmpProfiles();
            }
            catch { }
            ParseXmpProfiles();
            // Each call fills min, max, default and a choice list through ref. Its return goes
            // into both the current and the old field, so CheckXTUreboot sees no change until the
            // current value is edited.
            tCL=oldtCL = xtu.GetXTU(7, ref tCL_min, ref tCL_max, ref deftCL, ref tCLlist);
            tRCD=oldtRCD = xtu.GetXTU(8, ref tRCD_min, ref tRCD_max, ref deftRCD, ref tRCDlist);
            tRP=oldtRP = xtu.GetXTU(9, ref tRP_min, ref tRP_max, ref deftRP, ref tRPlist);
            tRAS=oldtRAS = xtu.GetXTU(10, ref tRAS_min, ref tRAS_max, ref deftRAS, ref tRASlist);
            tWR=oldtWR = xtu.GetXTU(11, ref tWR_min, ref tWR_max, ref deftWR, ref tWRlist);
            tRFC=oldtRFC = xtu.GetXTU(21, ref tRFC_min, ref tRFC_max, ref deftRFC, ref tRFClist);
            tRRD=oldtRRD = xtu.GetXTU(22, ref tRRD_min, ref tRRD_max, ref deftRRD, ref tRRDlist);
            tWTR=oldtWTR = xtu.GetXTU(23, ref tWTR_min, ref tWTR_max, ref deftWTR, ref tWTRlist);
            tRTP=oldtRTP = xtu.GetXTU(25, ref tRTP_min, ref tRTP_max, ref deftRTP, ref tRTPlist);
            tFAW=oldtFAW = xtu.GetXTU(40, ref tFAW_min, ref tFAW_max, ref deftFAW, ref tFAWlist);
            tCWL=oldtCWL = xtu.GetXTU(45, ref tCWL_min, ref tCWL_max, ref deftCWL, ref tCWLlist);
            tREFI=oldtREFI = xtu.GetXTU(44, ref tREFI_min, ref tREFI_max, ref deftREFI, ref tREFIlist);
            tCMDRate=oldtCMDRate = xtu.GetXTU(24, ref tCMDRate_min, ref tCMDRate_max, ref deftCMDRate, ref tCMDRatelist);
            MemoryMultiplier=oldMemoryMultiplier = xtu.GetXTU(19, ref MemoryMultiplier_min, ref MemoryMultiplier_max, ref defMemoryMultiplier, ref MemoryMultiplierlist);
            MemoryClockMultiplier= oldMemoryClockMultiplier = xtu.GetXTUmul(73, ref MemoryClockMultiplier_min, ref MemoryClockMultiplier_max, ref defMemoryClockMultiplier, ref MemoryClockMultiplierlist, 100);
            MemoryVoltage=oldMemoryVoltage = xtu.GetXTUskipfirst(0x00002092, ref MemoryVoltage_min, ref MemoryVoltage_max, ref defMemoryVoltage, ref MemoryVoltagelist);
            // These voltage reads use an overload that fills only a list and a default. No old
            // copy is kept, and CheckXTUreboot here writes none of them.
            CPUVoltage = xtu.GetXTU(0x00002002, ref CPUVoltagelist, ref defCPUVoltage);
            CoreVoltageMode= xtu.GetXTU(0x00002058, ref CoreVoltageModelist, ref defCoreVoltageMode);
            CPUGTVoltage = xtu.GetXTU(81, ref CPUGTVoltagelist, ref defCPUGTVoltage);
            CPUGTVoltageMode = xtu.GetXTU(82, ref CPUGTVoltageModelist, ref defCPUGTVoltageMode);
            CPUSAVoltage = xtu.GetXTU(37, ref CPUSAVoltagelist, ref defCPUSAVoltage);
            CPUIOVoltage = xtu.GetXTU(62, ref CPUIOVoltagelist, ref defCPUIOVoltage);
            PCHVoltage = xtu.GetXTU(38, ref PCHVoltagelist, ref defPCHVoltage);
            LoadLineC = xtu.GetXTU(0x00002000, ref LoadLineClist, ref defLoadLineC);
            SVIDVoltage = xtu.GetXTU(75, ref SVIDVoltagelist, ref defSVIDVoltage);
            CPUPLLVoltage = xtu.GetXTU(61, ref CPUPLLVoltagelist, ref defCPUPLLVoltage);
            VCCPLLVoltage = xtu.GetXTU(0x00002200, ref VCCPLLVoltagelist, ref defVCCPLLVoltage);
            VCCSTVoltage = xtu.GetXTU(0x00002201, ref VCCSTVoltagelist, ref defVCCSTVoltage);
            PCH18Voltage = xtu.GetXTU(0x00002202, ref PCH18Voltagelist, ref defPCH18Voltage);
            VCCDMIVoltage = xtu.GetXTU(0x00002203, ref VCCDMIVoltagelist, ref defVCCDMIVoltage);
            RealtimeMemoryTiming = xtu.GetXTU(194, ref RealtimeMemoryTiminglist, ref defRealtimeMemoryTiming);
            // The flag is only ever set true in this method, never reset to false.
            if(RealtimeMemoryTiming != null && RealtimeMemoryTiming.ToString()== "1")
                RealtimgTuningStatus = true;

            // Each list may be left null by GetXTU. Entry [1,0] is relabelled "Auto", and
            // CheckXTUreboot later turns an "Auto" tWR into a write of 0.
            if (tCMDRatelist != null)
                tCMDRatelist[1, 0] = "Auto";
            if (tWRlist != null)
                tWRlist[1, 0] = "Auto";
            if (CPUVoltagelist != null)
                CPUVoltagelist[1, 0] = "Auto";
            if (CPUGTVoltagelist != null)
                CPUGTVoltagelist[1, 0] = "Auto";

            // The profile selection is read as a single value and snapshotted like the timings.
            // CheckXTUreboot branches on it.
            XMPProfileSelect = oldXMPProfileSelect = (uint)xtu.GetXTU(64);
            return true;
        }
        override public void ShowQCLK(double BCLK)
        {
            // Same formula as W480. With ratio 24, reference 1000 and BCLK 100 the result is 2400.
            QCLK = (uint)(MC_RATIO * QCLK_REF * BCLK / 1000.0);
        }
        /// <summary>
        /// Builds a mask of bits lo through high inclusive, clears them in temp, then ORs in val
        /// shifted to lo. Example: high 20 and lo 16 give mask 0x1F0000, and val 16 becomes
        /// 0x100000. val is not trimmed to the field width, so wider values reach bits above high.
        /// When lo is greater than high the mask is empty.
        /// </summary>
        uint SetBitsField(uint temp, uint high, uint lo, uint val)
        {
            uint i, j, mask;
            mask = 0;
            j = 1;
            // The loop stops as soon as i passes high, so it runs at most 32 steps.
            for (i = 0; i < 32; i++)
            {
                if (i >= lo && i <= high)
                    mask += j;
                else if (i > high)
                    break;
                j <<= 1;
            }
            temp &= ~mask;
            temp |= val << (int)lo;
            return temp;
        }
        /// <summary>
        /// Uses the same mask as SetBitsField, then keeps only those bits and shifts them down.
        /// Example: temp 0x00150000 with high 20 and lo 16 yields 0x15, which is 21.
        /// </summary>
        uint GetBitsField(uint temp, uint high, uint lo)
        {
            uint i, j, mask;
            mask = 0;
            j = 1;
            for (i = 0; i < 32; i++)
            {
                if (i >= lo && i <= high)
                    mask += j;
                else if (i > high)
                    break;
                j <<= 1;
            }
            temp &= mask;
            temp >>= (int)lo;
            return temp;
        }
        /// <summary>
        /// Performs a read-modify-write of one mailbox word: read through GetOCMailbox 0x1e, change
        /// the bit field, write through SetOCMailbox 0x1f. It then reads the word again and returns
        /// the field as read back, boxed, not the value that was requested. Other bits in the same
        /// word keep their current contents.
        /// </summary>
        object SetRealtimeMemoryTiming(uint cmd, uint hibit, uint lobit, uint val)
        {
            uint temp = GetOCMailbox(0x1e, cmd, 0);
            temp = SetBitsField(temp, hibit, lobit, val);
            SetOCMailbox(0x1f, cmd, 0x0, temp);
            temp = GetOCMailbox(0x1e, cmd, 0);
            temp = GetBitsField(temp, hibit, lobit);
            return temp;
        }
        /// <summary>
        /// Returns false when realtime timing is absent or off, or the id (such as tRP) has no live
        /// field. If it is present but off, the enable value from entry [0,1] is written, a reboot
        /// is flagged, and false is returned.
        /// </summary>
        bool TryRealtimeMemoryTuning(uint id)
        {
            if (RealtimeMemoryTiming == null)
                return false;
            if (RealtimeMemoryTiming.ToString() != "1")
            {
                // The enable value comes from the list entry [0,1] and is unboxed as decimal. The
                // new setting only takes effect after a reboot, so live tuning is skipped this
                // time.
                xtu.SetXTU(194, (decimal) RealtimeMemoryTiminglist[0, 1], out bool _); // set enable
                NeedReboot = true;
                return false;
            }

            // Each case maps an XTU id to a mailbox command and a bit range. Ids without a case,
            // such as 9 (tRP), return false, so the caller falls back to the reboot flag.
            switch (id)
            {
                case 7: // tCL
                    if (uint.TryParse(tCL.ToString(), out uint CL))
                    {
                        // The read-back value replaces both the current and the old field, so a
                        // later CheckXTUreboot sees no pending change.
                        oldtCL = tCL = SetRealtimeMemoryTiming(0x14, 20, 16, CL);
                    }
                    break;
                case 8:    // tRCD
                    if (uint.TryParse(tRCD.ToString(), out uint RCD))
                    {
                        oldtRCD = tRCD = SetRealtimeMemoryTiming(0x7, 5, 0, RCD);
                    }
                    break;
                case 10:    // tRAS
                    if (uint.TryParse(tRAS.ToString(), out uint RAS))
                    {
                        oldtRAS = tRAS = SetRealtimeMemoryTiming(0x7, 14, 8, RAS);
                    }
                    break;
                case 45: // tCWL
                    if (uint.TryParse(tCWL.ToString(), out uint CWL))
                    {
                        // The field stores CWL minus one; for example, a requested 16 is written
                        // as 15.
                        oldtCWL = tCWL = SetRealtimeMemoryTiming(0x14, 25, 21, CWL-1);
                    }
                    break;
                case 40: // tFAW
                    if (uint.TryParse(tFAW.ToString(), out uint FAW))
                    {
                        oldtFAW = tFAW = SetRealtimeMemoryTiming(0x8, 5, 0, FAW);
                    }
                    break;
                case 44: // tREFI
                    if (uint.TryParse(tREFI.ToString(), out uint REFI))
                    {
                        // tREFI uses bits 15..0 and tRFC uses bits 25..16 of the same command 0x1.
                        // The read-modify-write keeps whichever field is not being changed.
                        oldtREFI = tREFI = SetRealtimeMemoryTiming(0x1, 15, 0, REFI);
                    }
                    break;
                case 21: // tRFC
                    if (uint.TryParse(tRFC.ToString(), out uint RFC))
                    {
                        oldtRFC = tRFC = SetRealtimeMemoryTiming(0x1, 25, 16, RFC);
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }
        override public void CheckXTUreboot()
        {
            bool suc = false;
            // Individual timings and multipliers are written only when selection 1 is active.
            // Other selections write only the profile choice.
            if (XMPProfileSelect == 1)
            {
                // Each SetXTU success is ORed into NeedReboot, so any successful write keeps it
                // set. This method never clears it.
                if (XMPProfileSelect != oldXMPProfileSelect) { xtu.SetXTU(64, XMPProfileSelect, out suc); NeedReboot |= suc; }
                // The values are boxed objects of possibly different types, so they are compared
                // by their text form.
                if (tCL != null && tCL.ToString() != oldtCL.ToString())
                {
                    xtu.SetXTU(7, (decimal)tCL, out suc);
                    // The XTU write happens first. If the live mailbox write also succeeds, no
                    // reboot flag is added for this timing, although TryRealtimeMemoryTuning may
                    // itself set NeedReboot when it turns the feature on.
                    if (!TryRealtimeMemoryTuning(7)) NeedReboot |= suc;
                }
                if (tRCD != null && tRCD.ToString() != oldtRCD.ToString())
                {
                    xtu.SetXTU(8, (decimal)tRCD, out suc);
                    if (!TryRealtimeMemoryTuning(8)) NeedReboot |= suc;
                }
                if (tRP != null && tRP.ToString() != oldtRP.ToString())
                {
                    xtu.SetXTU(9, (decimal)tRP, out suc);
                    if (!TryRealtimeMemoryTuning(9)) NeedReboot |= suc;
                }
                if (tRAS != null && tRAS.ToString() != oldtRAS.ToString())
                {
                    xtu.SetXTU(10, (decimal)tRAS, out suc);
                    if (!TryRealtimeMemoryTuning(10)) NeedReboot |= suc;
                }
                if (tWR != null && tWR.ToString() != oldtWR.ToString())
                {
                    // "Auto" is the label GetInfo put into the list, and it is written as 0.
                    if (tWR.ToString() == "Auto")
                        xtu.SetXTU(11, (decimal)0, out suc);
                    else
                        xtu.SetXTU(11, (decimal)tWR, out suc);
                    NeedReboot |= suc;
                }
                if (tRFC != null && tRFC.ToString() != oldtRFC.ToString())
                {
                    xtu.SetXTU(21, (decimal)tRFC, out suc);
                    if (!TryRealtimeMemoryTuning(21)) NeedReboot |= suc;
                }
                if (tRRD != null && tRRD.ToString() != oldtRRD.ToString())
                {
                    xtu.SetXTU(22, (decimal)tRRD, out suc);
                    NeedReboot |= suc;
                }
                if (tWTR != null && tWTR.ToString() != oldtWTR.ToString())
                {
                    xtu.SetXTU(23, (decimal)tWTR, out suc);
                    NeedReboot |= suc;
                }
                if (tRTP != null && tRTP.ToString() != oldtRTP.ToString())
                {
                    xtu.SetXTU(25, (decimal)tRTP, out suc);
                    NeedReboot |= suc;
                }
                if (tFAW != null && tFAW.ToString() != oldtFAW.ToString())
                {
                    xtu.SetXTU(40, (decimal)tFAW, out suc);
                    if (!TryRealtimeMemoryTuning(40)) NeedReboot |= suc;
                }
                if (tCWL != null && tCWL.ToString() != oldtCWL.ToString())
                {
                    // tCWL goes through XTU only, so a successful write always needs a reboot.
                    xtu.SetXTU(45, (decimal)tCWL, out suc);
                    NeedReboot |= suc;
                }
                if (tREFI != null && tREFI.ToString() != oldtREFI.ToString())
                {
                    xtu.SetXTU(44, (decimal)tREFI, out suc);
                    if (!TryRealtimeMemoryTuning(44)) NeedReboot |= suc;
                }
                if (tCMDRate != null && tCMDRate.ToString() != oldtCMDRate.ToString())
                {
                    xtu.SetXTU(24, (decimal)tCMDRate, out suc);
                    NeedReboot |= suc;
                }
                // The multipliers are compared as numbers, so "10" and "10.0" count as equal, and
                // a value that fails to parse counts as 0. The local oldMemoryMultiplier hides the
                // field, which is why the field is read through this.
                decimal dMemoryMultiplier, oldMemoryMultiplier;
                oldMemoryMultiplier = dMemoryMultiplier = new decimal(0);
                decimal.TryParse(MemoryMultiplier.ToString(), out dMemoryMultiplier);
                decimal.TryParse(this.oldMemoryMultiplier.ToString(), out oldMemoryMultiplier);
                if (dMemoryMultiplier != oldMemoryMultiplier)
                {
                    xtu.SetXTU(19, (decimal)MemoryMultiplier, out suc);
                    NeedReboot |= suc;
                }
                decimal dMemoryClockMultiplier, oldMemoryClockMultiplier2;
                oldMemoryClockMultiplier2 = dMemoryClockMultiplier = new decimal(0);
                decimal.TryParse(MemoryClockMultiplier.ToString(), out dMemoryClockMultiplier);
                decimal.TryParse(oldMemoryClockMultiplier.ToString(), out oldMemoryClockMultiplier2);
                if (dMemoryClockMultiplier != oldMemoryClockMultiplier2)
                {
                    // A parsed value of exactly 100 writes 1. Any other changed value writes 1.33.
                    if (dMemoryClockMultiplier == 100)
                        xtu.SetXTU(73, (decimal)1, out suc);
                    else
                        xtu.SetXTU(73, (decimal)1.33, out suc);
                    NeedReboot |= suc;
                }
            }
            else
            {
                // Only the profile choice is written here. If realtime timing exists but is off,
                // it is also enabled, and NeedReboot is forced whatever the result of that write.
                if (XMPProfileSelect != oldXMPProfileSelect)
                {
                    xtu.SetXTU(64, XMPProfileSelect, out suc);
                    NeedReboot |= suc;
                    if (RealtimeMemoryTiming != null && RealtimeMemoryTiming.ToString() != "1")
                    {
                        xtu.SetXTU(194, (decimal)RealtimeMemoryTiminglist[0, 1], out suc);
                        NeedReboot = true;
                    }
                }
            }
        }
    }
}
