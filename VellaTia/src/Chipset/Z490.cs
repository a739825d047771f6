/*
 * Reads and changes memory timings, memory multipliers and platform voltages for one chipset.
 * GetInfo reads a memory controller register block whose base comes from PCI config space, then
 * loads each setting, its limits and its option list through the xtu object and SWSMI, keeping a
 * starting copy of each value in an old* field. GetRealtimeMemoryTiming reads timings from
 * register fields, and GetRealtimeMemoryTimingStr picks stored values according to
 * XMPProfileSelect. PreCheckXTUreboot compares current values with the old* copies to predict a
 * reboot, and CheckXTUreboot writes the changes, applying timings live through the OC mailbox
 * where it can and setting NeedReboot where it cannot. GetInfo must run first, because it sets
 * MCHBAR, the lists and the baseline copies.
 */
using System.Windows;
using System.Windows.Controls;

namespace VellaTia.Chipset {
    public class Z490 : Chipset {
        /// <summary>
        /// Source of most settings: GetXTU reads values and lists, SetXTU writes them, and
        /// NoAskReboot is called once a write needs a restart.
        /// </summary>
        private XTU xtu;
        private VellaTia.CPU.CPU cpu;
        /// <summary>
        /// Raw register word read in GetInfo. Bits 6..0 become MC_RATIO and bit 7 picks QCLK_REF.
        /// </summary>
        private uint mtr1;

        /// <summary>
        /// Only stores its dependencies. Hardware is not read until GetInfo is called.
        /// </summary>
        public Z490(XTU _xtu, VellaTia.CPU.CPU _cpu) {
            xtu = _xtu;
            cpu = _cpu;
            Name = "Z490";
        }

        /// <summary>
        /// Fills every setting from hardware and the XTU layer and always returns true, including
        /// the early exit when tCL has no option list.
        /// </summary>
        public override bool GetInfo() {
            // Reads offset 0x48 of bus 0, device 0, function 0 and clears the low 15 bits, leaving
            // a base address aligned to 0x8000. GetRealtimeMemoryTiming relies on this base.
            this.MCHBAR = WinIO.GetPCI(0, 0, 0, 0x48) & 0xffff8000;
            mtr1 = WinIO.GetMemory(this.MCHBAR + 0x5918, 8, 0);
            MC_RATIO = mtr1 & 0x7f;

            // Bit 7 clear gives a reference of 1333, and bit 7 set gives 1000. ShowQCLK multiplies
            // by this value.
            if ((mtr1 & 0x80) == 0) {
                QCLK_REF = 1333;
            }
            else {
                QCLK_REF = 1000;
            }

            // A failure to fetch profiles is swallowed, so XmpProfiles keeps whatever it held
            // before. ParseXmpProfiles still runs either way.
            try {
                this.XmpProfiles = xtu.tuningLibrary.GetXmpProfiles();
            }
            catch {

            }
            ParseXmpProfiles();

            // Each timing is stored in both its current and its old field. Later code treats any
            // difference between the two as a user edit. A null tCL list ends the method here, so
            // every setting below keeps its earlier value.
            tCL = oldtCL = xtu.GetXTU(7, ref tCL_min, ref tCL_max, ref deftCL, ref tCLlist);
            if (tCLlist == null) {
                return true;
            }
            tRCD = oldtRCD = xtu.GetXTU(8, ref tRCD_min, ref tRCD_max, ref deftRCD, ref tRCDlist);
            tRP = oldtRP = xtu.GetXTU(9, ref tRP_min, ref tRP_max, ref deftRP, ref tRPlist);
            tRAS = oldtRAS = xtu.GetXTU(10, ref tRAS_min, ref tRAS_max, ref deftRAS, ref tRASlist);
            tWR = oldtWR = xtu.GetXTU(8203, ref tWR_min, ref tWR_max, ref deftWR, ref tWRlist);
            tRFC = oldtRFC = xtu.GetXTU(21, ref tRFC_min, ref tRFC_max, ref deftRFC, ref tRFClist);
            tRRD = oldtRRD = xtu.GetXTU(22, ref tRRD_min, ref tRRD_max, ref deftRRD, ref tRRDlist);
            // The XTU-reported default is copied here, before the later block replaces deftRRD
            // with the first list entry. GetRealtimeMemoryTimingStr shows this copy when no XMP
            // profile is selected. The same holds for tWTR, tRTP and tCMDRate.
            XTUdeftRRD = deftRRD;
            tWTR = oldtWTR = xtu.GetXTU(23, ref tWTR_min, ref tWTR_max, ref deftWTR, ref tWTRlist);
            XTUdeftWTR = deftWTR;
            tRTP = oldtRTP = xtu.GetXTU(25, ref tRTP_min, ref tRTP_max, ref deftRTP, ref tRTPlist);
            XTUdeftRTP = deftRTP;
            tFAW = oldtFAW = xtu.GetXTU(40, ref tFAW_min, ref tFAW_max, ref deftFAW, ref tFAWlist);
            tCWL = oldtCWL = xtu.GetXTU(45, ref tCWL_min, ref tCWL_max, ref deftCWL, ref tCWLlist);
            tREFI = oldtREFI = xtu.GetXTU(44, ref tREFI_min, ref tREFI_max, ref deftREFI, ref tREFIlist);
            tCMDRate = oldtCMDRate = xtu.GetXTU(24, ref tCMDRate_min, ref tCMDRate_max, ref deftCMDRate, ref tCMDRatelist);
            XTUdeftCMDRate = deftCMDRate;

            MemoryMultiplier = oldMemoryMultiplier = xtu.GetXTU(19, ref MemoryMultiplier_min, ref MemoryMultiplier_max,
                                                                    ref defMemoryMultiplier, ref MemoryMultiplierlist);

            // The extra argument 100 is passed to GetXTUmul. CheckXTUreboot later compares this
            // value with 100 to choose between writing 1.0 and 1.33.
            MemoryClockMultiplier = oldMemoryClockMultiplier = xtu.GetXTUmul(73, ref MemoryClockMultiplier_min, ref MemoryClockMultiplier_max, ref defMemoryClockMultiplier, ref MemoryClockMultiplierlist, 100);
            MemoryVoltage = oldMemoryVoltage = xtu.GetXTU(0x2092, ref MemoryVoltage_min, ref MemoryVoltage_max, ref defMemoryVoltage, ref MemoryVoltagelist);
            // Both CoreExtraVoltage and CoreOverrideVoltage are read from setting 2 here. If their
            // lists exist, the SWSMI reads further down replace both values.
            CoreVoltageMode = xtu.GetXTU(88, ref CoreVoltageModelist, ref defCoreVoltageMode);
            CoreExtraVoltage = xtu.GetXTU(2, ref CoreExtraVoltagelist, ref defCoreExtraVoltage);
            CoreOverrideVoltage = xtu.GetXTU(2, ref CoreOverrideVoltagelist, ref defCoreOverrideVoltage);
            CPUGTVoltage = xtu.GetXTU(81, ref CPUGTVoltagelist, ref defCPUGTVoltage);
            CPUGTVoltageMode = xtu.GetXTU(82, ref CPUGTVoltageModelist, ref defCPUGTVoltageMode);
            CPUSAVoltage = xtu.GetXTU(37, ref CPUSAVoltagelist, ref defCPUSAVoltage);
            CPUIOVoltage = xtu.GetXTU(62, ref CPUIOVoltagelist, ref defCPUIOVoltage);
            PCHVoltage = xtu.GetXTU(38, ref PCHVoltagelist, ref defPCHVoltage);
            LoadLineC = xtu.GetXTU(0x2000, ref LoadLineClist, ref defLoadLineC);
            SVIDVoltage = xtu.GetXTU(0x004b, ref SVIDVoltagelist, ref defSVIDVoltage);
            CPUPLLVoltage = xtu.GetXTU(61, ref CPUPLLVoltagelist, ref defCPUPLLVoltage);
            VCCPLLVoltage = xtu.GetXTU(0x2200, ref VCCPLLVoltagelist, ref defVCCPLLVoltage);
            VCCSTVoltage = xtu.GetXTU(0x2201, ref VCCSTVoltagelist, ref defVCCSTVoltage);
            PCH18Voltage = xtu.GetXTU(0x2202, ref PCH18Voltagelist, ref defPCH18Voltage);
            VCCDMIVoltage = xtu.GetXTU(0x2203, ref VCCDMIVoltagelist, ref defVCCDMIVoltage);
            RealtimeMemoryTiming = xtu.GetXTU(0xc2, ref RealtimeMemoryTiminglist, ref defRealtimeMemoryTiming);
            // The value of setting 0xc2 (194) is compared as text. "1" marks live timing changes
            // as available, and CheckXTUreboot relies on RealtimgTuningStatus when it applies
            // timings.
            if (RealtimeMemoryTiming != null && RealtimeMemoryTiming.ToString() == "1") {
                RealtimgTuningStatus = true;
            }
            VPPVoltage = xtu.GetXTU(0x2205, ref VPPVoltagelist, ref defVPPVoltage);

            xtu.GetXTU(1, ref BCLK_min, ref BCLK_max, ref BCLK_step);
            oldXMPProfileSelect = XMPProfileSelect = (uint)xtu.GetXTU(64);
            // With profile 0 selected, live tuning is turned off and the setting falls back to the
            // first option in its list.
            if (XMPProfileSelect == 0) {
                this.RealtimgTuningStatus = false;
                if (RealtimeMemoryTiming != null && RealtimeMemoryTiminglist != null) {
                    RealtimeMemoryTiming = RealtimeMemoryTiminglist[0, 0];
                }
            }

            // Relabels the tWR choices so that index 0 reads "Auto" and indices 1 to 22 read 5 to
            // 44. If the list has fewer columns, the exception ends the relabelling at that index,
            // and earlier labels stay. CheckXTUreboot writes the selected index, not the label.
            if (tWRlist != null) {
                try {
                    tWRlist[1, 0] = "Auto";
                    tWRlist[1, 1] = "5";
                    tWRlist[1, 2] = "6";
                    tWRlist[1, 3] = "7";
                    tWRlist[1, 4] = "8";
                    tWRlist[1, 5] = "10";
                    tWRlist[1, 6] = "12";
                    tWRlist[1, 7] = "14";
                    tWRlist[1, 8] = "16";
                    tWRlist[1, 9] = "18";
                    tWRlist[1, 10] = "20";
                    tWRlist[1, 11] = "22";
                    tWRlist[1, 12] = "24";
                    tWRlist[1, 13] = "26";
                    tWRlist[1, 14] = "28";
                    tWRlist[1, 15] = "30";
                    tWRlist[1, 16] = "32";
                    tWRlist[1, 17] = "34";
                    tWRlist[1, 18] = "36";
                    tWRlist[1, 19] = "38";
                    tWRlist[1, 20] = "40";
                    tWRlist[1, 21] = "42";
                    tWRlist[1, 22] = "44";
                }
                catch {

                }
                // For profiles above 1, tCMDRate is forced to the first option in its list. This
                // check sits inside the tWR list test.
                if (XMPProfileSelect > 1) {
                    tCMDRate = tCMDRatelist[0, 0];
                }
            }
            if (this.CPUVoltagelist != null) {
                CPUVoltagelist[1, 0] = "Auto";
            }
            if (this.CPUGTVoltagelist != null) {
                CPUGTVoltagelist[1, 0] = "Auto";

            }

            if (CoreVoltageModelist != null) {
                // The mode labels are written only when the list has at least two columns. The
                // mode value is then always reread through SWSMI setting 88.
                if (CoreVoltageModelist.GetLength(1) >= 2) {
                    CoreVoltageModelist[1, 0] = "Adaptive";
                    CoreVoltageModelist[1, 1] = "Override";
                }
                decimal tmp;
                SWSMI.Read(88, out tmp);
                CoreVoltageMode = tmp;
            }
            if (CoreExtraVoltagelist != null) {
                decimal tmp;
                SWSMI.Read(0x2206, out tmp);
                // A reading of 0xfffffffe is stored as decimal.MaxValue, the same marker the
                // timing code shows as Auto. Any other reading is divided by 1000, so 1250 becomes
                // 1.25.
                if (tmp == 0xfffffffe) {
                    CoreExtraVoltage = decimal.MaxValue;
                }
                else {
                    CoreExtraVoltage = tmp / 1000;
                }
                defCoreExtraVoltage = CoreExtraVoltagelist[0, 0];
            }
            if (CoreOverrideVoltagelist != null) {
                decimal tmp;
                SWSMI.Read(0x2207, out tmp);
                if (tmp == 0xfffffffe) {
                    CoreOverrideVoltage = decimal.MaxValue;
                }
                else {
                    CoreOverrideVoltage = tmp / 1000;
                }
                defCoreOverrideVoltage = CoreOverrideVoltagelist[0, 0];
            }
            // This run of checks resets each default to column 0 of its list's first row. Settings
            // without a list keep the default that GetXTU returned.
            if (MemoryVoltagelist != null) {
                defMemoryVoltage = MemoryVoltagelist[0, 0];
            }
            if (VPPVoltagelist != null) {
                defVPPVoltage = VPPVoltagelist[0, 0];
            }
            if (CPUPLLVoltagelist != null) {
                defCPUPLLVoltage = CPUPLLVoltagelist[0, 0];
            }
            if (CPUIOVoltagelist != null) {
                defCPUIOVoltage = CPUIOVoltagelist[0, 0];
            }
            if (CPUSAVoltagelist != null) {
                defCPUSAVoltage = CPUSAVoltagelist[0, 0];
            }
            if (VCCDMIVoltagelist != null) {
                defVCCDMIVoltage = VCCDMIVoltagelist[0, 0];
            }
            if (VCCSTVoltagelist != null) {
                defVCCSTVoltage = VCCSTVoltagelist[0, 0];
            }
            if (VCCPLLVoltagelist != null) {
                defVCCPLLVoltage = VCCPLLVoltagelist[0, 0];
            }

            if (PCHVoltagelist != null) {
                defPCHVoltage = PCHVoltagelist[0, 0];
            }
            if (PCH18Voltagelist != null) {
                defPCH18Voltage = PCH18Voltagelist[0, 0];
            }

            if (tCWLlist != null) {
                deftCWL = tCWLlist[0, 0];
            }
            if (tFAWlist != null) {
                deftFAW = tFAWlist[0, 0];
            }
            if (tREFIlist != null) {
                deftREFI = tREFIlist[0, 0];
            }
            if (tRFClist != null) {
                deftRFC = tRFClist[0, 0];
            }
            if (tRRDlist != null) {
                deftRRD = tRRDlist[0, 0];
            }
            if (tRTPlist != null) {
                deftRTP = tRTPlist[0, 0];
            }
            if (tWTRlist != null) {
                deftWTR = tWTRlist[0, 0];
            }
            if (tCMDRatelist != null) {
                deftCMDRate = tCMDRatelist[0, 0];
            }
            if (SVIDVoltagelist != null) {
                SVIDVoltagelist[1, 0] = "Disable";
                SVIDVoltagelist[1, 1] = "Enable";
            }

            // These calls run after the defaults above are reset, so each list, its current value
            // and its new default reach Divide1000 together.
            Divide1000(ref PCH18Voltagelist, ref PCH18Voltage, ref defPCH18Voltage);
            Divide1000(ref PCHVoltagelist, ref PCHVoltage, ref defPCHVoltage);
            Divide1000(ref MemoryVoltagelist, ref MemoryVoltage, ref defMemoryVoltage);
            Divide1000(ref CPUIOVoltagelist, ref CPUIOVoltage, ref defCPUIOVoltage);
            Divide1000(ref CPUSAVoltagelist, ref CPUSAVoltage, ref defCPUSAVoltage);
            Divide1000(ref VPPVoltagelist, ref VPPVoltage, ref defVPPVoltage);
            Divide1000(ref CPUPLLVoltagelist, ref CPUPLLVoltage, ref defCPUPLLVoltage);
            Divide1000(ref VCCDMIVoltagelist, ref VCCDMIVoltage, ref defVCCDMIVoltage);
            Divide1000(ref VCCSTVoltagelist, ref VCCSTVoltage, ref defVCCSTVoltage);
            Divide1000(ref VCCPLLVoltagelist, ref VCCPLLVoltage, ref defVCCPLLVoltage);
            return true;
        }

        /// <summary>
        /// Truncates MC_RATIO * QCLK_REF * BCLK / 1000 to a uint. With MC_RATIO 16, QCLK_REF 1333
        /// and BCLK 100, the product is 2132800, giving 2132.8, stored as 2132.
        /// </summary>
        public override void ShowQCLK(double BCLK) {
            QCLK = (uint)((double)MC_RATIO * (double)QCLK_REF * BCLK / 1000.0);
        }

        /// <summary>
        /// Builds a mask with ones from bit lo to bit high, then clears those bits in temp and ORs
        /// in val shifted left by lo. For high 5 and lo 0 the mask is 0x3F. For high 25 and lo 21
        /// it is 0x03E00000. val is shifted but not masked, so it should fit in high - lo + 1 bits.
        /// If lo is greater than high, the mask is 0.
        /// </summary>
        private uint SetBitsField(uint temp, uint high, uint lo, uint val) {
            uint j, k;
            uint bits = 0;

            j = 0;
            k = 1;
            // The loop walks bit positions upward and stops at the first one past high, so no
            // shift is taken past bit 31.
            while (j < 32) {
                if ((j >= lo) && (j <= high)) {
                    bits += k;
                }
                else if (j > high) {
                    break;
                }
                j++;
                k = k << 1;
            }
            temp = (temp & ~bits) | (val << (int)lo);
            return temp;
        }

        /// <summary>
        /// Uses the same lo..high mask as SetBitsField and returns the field moved down to bit 0.
        /// For temp 0x00A30000 with high 20 and lo 16, the mask is 0x001F0000, so the result is
        /// 0x00030000 &gt;&gt; 16 = 3.
        /// </summary>
        private uint GetBitsField(uint temp, uint high, uint lo) {
            uint j, k;
            uint bits = 0;

            j = 0;
            k = 1;
            while (j < 32) {
                if ((j >= lo) && (j <= high)) {
                    bits += k;
                }
                else if (j > high) {
                    break;
                }
                j++;
                k = k << 1;
            }

            temp = (temp & bits) >> (int)lo;
            return temp;
        }

        /// <summary>
        /// Reads one timing directly from a register field at MCHBAR plus an offset. Each offset is
        /// written as a difference, so 0xe070 - 0xa000 is 0x4070. An id with no case, including
        /// tRP, returns 0.
        /// </summary>
        public override uint GetRealtimeMemoryTiming(uint id) {
            uint val = 0;
            switch (id) {
            case 0x7:
                // tCL
                val = WinIO.GetMemory(this.MCHBAR + (0xe070 - 0xa000), 20, 16);
                break;
            case 0x8:
                // tRCD
                val = WinIO.GetMemory(this.MCHBAR + (0xe000 - 0xa000), 5, 0);
                break;
            // No tRP
            case 0xa:
                // tRAS
                val = WinIO.GetMemory(this.MCHBAR + (0xe000 - 0xa000), 14, 8);
                break;
            case 0x2d:
                // tCWL
                val = WinIO.GetMemory(this.MCHBAR + (0xe070 - 0xa000), 25, 21);
                // The tCWL field holds one less than the timing, so one is added back.
                // TryRealtimeMemoryTuning subtracts one before it writes.
                val += 1;
                break;
            case 0x28:
                // tFAW
                val = WinIO.GetMemory(this.MCHBAR + (0xe004 - 0xa000), 6, 0);
                break;
            case 0x2c:
                // tREFI
                val = WinIO.GetMemory(this.MCHBAR + (0xe23c - 0xa000), 15, 0);
                break;
            case 0x15:
                // tRFC
                val = WinIO.GetMemory(this.MCHBAR + (0xe23c - 0xa000), 25, 16);
                break;
            }
            return val;
        }

        /// <summary>
        /// Returns the text of a timing that GetRealtimeMemoryTiming cannot read. Profile 0 gives
        /// the XTU default saved in GetInfo, 1 gives the custom value, and 2 or 3 give the matching
        /// XMP profile value. Any other id, or a missing value, gives an empty string.
        /// </summary>
        public override string GetRealtimeMemoryTimingStr(uint id) {
            string val = "";
            decimal valDecimal = 0;
            switch (id) {
            case 0x16:
                // tRRD
                if (XMPProfileSelect == 0) {
                    if (this.XTUdeftRRD != null) {
                        val = this.XTUdeftRRD.ToString();
                    }
                }
                else if (XMPProfileSelect == 1) {
                    if (this.customtRRD != null) {
                        val = this.customtRRD.ToString();
                        // A custom value equal to decimal.MaxValue is the Auto marker, so the
                        // localized Auto text is shown instead of the number. If parsing fails,
                        // valDecimal is 0 and the number text stays.
                        decimal.TryParse(val, out valDecimal);
                        if (valDecimal == decimal.MaxValue) {
                            val = MemoryPage.memorypage.LANG_Auto;
                        }
                    }
                }
                else if (XMPProfileSelect == 2) {
                    if (this.XMP1tRRD != null) {
                        val = this.XMP1tRRD.ToString();
                    }
                }
                else if (XMPProfileSelect == 3) {
                    if (this.XMP2tRRD != null) {
                        val = this.XMP2tRRD.ToString();
                    }
                }
                break;
            case 25:
                // tRTP
                if (XMPProfileSelect == 0) {
                    if (this.XTUdeftRTP != null) {
                        val = this.XTUdeftRTP.ToString();
                    }
                }
                else if (XMPProfileSelect == 1) {
                    if (this.customtRTP != null) {
                        val = this.customtRTP.ToString();
                        decimal.TryParse(val, out valDecimal);
                        if (valDecimal == decimal.MaxValue) {
                            val = MemoryPage.memorypage.LANG_Auto;
                        }
                    }
                }
                else if (XMPProfileSelect == 2) {
                    if (this.XMP1tRTP != null) {
                        val = this.XMP1tRTP.ToString();
                    }
                }
                else if (XMPProfileSelect == 3) {
                    if (this.XMP2tRTP != null) {
                        val = this.XMP2tRTP.ToString();
                    }
                }
                break;
            case 23:
                // tWTR
                if (XMPProfileSelect == 0) {
                    if (this.XTUdeftWTR != null) {
                        val = this.XTUdeftWTR.ToString();
                    }
                }
                else if (XMPProfileSelect == 1) {
                    if (this.customtWTR != null) {
                        val = this.customtWTR.ToString();
                        decimal.TryParse(val, out valDecimal);
                        if (valDecimal == decimal.MaxValue) {
                            val = MemoryPage.memorypage.LANG_Auto;
                        }
                    }
                }
                else if (XMPProfileSelect == 2) {
                    if (this.XMP1tWTR != null) {
                        val = this.XMP1tWTR.ToString();
                    }
                }
                else if (XMPProfileSelect == 3) {
                    if (this.XMP2tWTR != null) {
                        val = this.XMP2tWTR.ToString();
                    }
                }
                break;
            case 24:
                // tCMDRate
                if (XMPProfileSelect == 0) {
                    if (this.XTUdeftCMDRate != null) {
                        val = this.XTUdeftCMDRate.ToString();
                    }
                }
                else if (XMPProfileSelect == 1) {
                    if (this.customtCMDRate != null) {
                        val = this.customtCMDRate.ToString();
                        decimal.TryParse(val, out valDecimal);
                        if (valDecimal == decimal.MaxValue) {
                            val = MemoryPage.memorypage.LANG_Auto;
                        }
                    }
                }
                else if (XMPProfileSelect >= 2) {
                    val = MemoryPage.memorypage.LANG_Auto;
                }
                break;
            }
            return val;
        }

        /// <summary>
        /// Read-modify-write of a single OC mailbox field. It reads the current word with command
        /// 0x1e, replaces bits hibit..lobit, and writes the word back with command 0x1f. It then
        /// reads again and returns the field as read back, boxed as a uint, so callers store the
        /// value the hardware actually holds.
        /// </summary>
        private object SetRealtimeMemoryTiming(uint cmd, uint hibit, uint lobit, uint val) {
            uint temp;
            temp = GetOCMailbox(0x1e, cmd, 0);
            temp = SetBitsField(temp, hibit, lobit, val);
            SetOCMailbox(0x1f, cmd, 0, temp);
            temp = GetOCMailbox(0x1e, cmd, 0);
            temp = GetBitsField(temp, hibit, lobit);
            return temp;
        }

        /// <summary>
        /// Applies one changed timing live through the mailbox. It returns false when a reboot
        /// route is needed instead, meaning the live-tuning setting is missing or off. If the
        /// setting is off, this call also requests it and sets NeedReboot.
        /// </summary>
        private bool TryRealtimeMemoryTuning(uint id) {
            if (RealtimeMemoryTiming == null) {
                return false;
            }
            bool zerovalue;
            uint value;

            if (RealtimeMemoryTiming.ToString() != "1") {
                // Writes option [0, 1] of setting 194 (0xc2, the one read in GetInfo). The timing
                // itself is not applied on this call.
                xtu.SetXTU(194, (decimal)RealtimeMemoryTiminglist[0, 1], out zerovalue);
                NeedReboot = true;
                return false;
            }
            switch (id) {
            case 0x7:
                // Timings are parsed as text, so a value such as Auto fails TryParse, writes
                // nothing, and still returns true.
                if (uint.TryParse(tCL.ToString(), out value)) {
                    // The read-back value goes into both tCL and oldtCL, so later comparisons see
                    // no pending edit for this timing. The command and bit range here match the
                    // 0xe070 field that GetRealtimeMemoryTiming reads.
                    oldtCL = tCL = SetRealtimeMemoryTiming(0x14, 20, 16, value);
                }
                break;
            case 0x8:
                if (uint.TryParse(tRCD.ToString(), out value)) {
                    oldtRCD = tRCD = SetRealtimeMemoryTiming(7, 5, 0, value);
                }
                break;
            // No tRP
            case 0xa:
                if (uint.TryParse(tRAS.ToString(), out value)) {
                    oldtRAS = tRAS = SetRealtimeMemoryTiming(7, 14, 8, value);
                }
                break;
            case 0x2d:
                if (uint.TryParse(tCWL.ToString(), out value)) {
                    // tCWL is stored minus one in the field, so writing 15 puts 14 into bits
                    // 25..21, and the read-back 14 becomes 15 again.
                    oldtCWL = tCWL = (uint)SetRealtimeMemoryTiming(0x14, 25, 21, value - 1) + 1;
                }
                break;
            case 0x28:
                if (uint.TryParse(tFAW.ToString(), out value)) {
                    oldtFAW = tFAW = SetRealtimeMemoryTiming(8, 5, 0, value);
                }
                break;
            case 0x2c:
                if (uint.TryParse(tREFI.ToString(), out value)) {
                    oldtREFI = tREFI = SetRealtimeMemoryTiming(1, 15, 0, value);
                }
                break;
            case 0x15:
                if (uint.TryParse(tRFC.ToString(), out value)) {
                    oldtRFC = tRFC = SetRealtimeMemoryTiming(1, 25, 16, value);
                }
                break;
            }
            return true;
        }

        /// <summary>
        /// Predicts whether CheckXTUreboot will need a reboot, without writing anything. For
        /// profiles other than custom (1), only a change of profile counts.
        /// </summary>
        public override bool PreCheckXTUreboot() {
            if (XMPProfileSelect == 1) {
                if (XMPProfileSelect != oldXMPProfileSelect) {
                    return true;
                }
                // && binds tighter than ||, so each pair means "this timing is set and differs
                // from its starting text". Any one changed timing triggers the check below.
                if (tCL != null && tCL.ToString() != oldtCL.ToString() ||
                    tRCD != null && tRCD.ToString() != oldtRCD.ToString() ||
                    tRP != null && tRP.ToString() != oldtRP.ToString() ||
                    tRAS != null && tRAS.ToString() != oldtRAS.ToString() ||
                    tWR != null && tWR.ToString() != oldtWR.ToString() ||
                    tRFC != null && tRFC.ToString() != oldtRFC.ToString() ||
                    tRRD != null && tRRD.ToString() != oldtRRD.ToString() ||
                    tWTR != null && tWTR.ToString() != oldtWTR.ToString() ||
                    tRTP != null && tRTP.ToString() != oldtRTP.ToString() ||
                    tFAW != null && tFAW.ToString() != oldtFAW.ToString() ||
                    tCWL != null && tCWL.ToString() != oldtCWL.ToString() ||
                    tREFI != null && tREFI.ToString() != oldtREFI.ToString() ||
                    tCMDRate != null && tCMDRate.ToString() != oldtCMDRate.ToString()) {
                    // With live tuning on, changed timings alone do not predict a reboot.
                    // Otherwise they do.
                    if (RealtimeMemoryTiming != null && RealtimeMemoryTiming.ToString() == "1") {
                    }
                    else {
                        return true;
                    }
                 }
                decimal tmp1 = 0, tmp2 = 0;
                // Both multipliers are compared as parsed decimals. Text that fails to parse
                // counts as 0, so two unparsable values count as equal.
                decimal.TryParse(MemoryMultiplier.ToString(), out tmp1);
                decimal.TryParse(oldMemoryMultiplier.ToString(), out tmp2);
                if (tmp1 != tmp2) {
                    return true;
                }
            }
            else if (XMPProfileSelect != oldXMPProfileSelect) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes pending changes and collects NeedReboot. Each zerovalue = true that follows a
        /// SetXTU replaces that call's result, so those writes always require a reboot. NeedReboot
        /// is only ORed into here, never cleared, so an earlier request still triggers the reboot
        /// at the end.
        /// </summary>
        public override void CheckXTUreboot() {
            bool zerovalue = false;
            if (XMPProfileSelect == 1) {
                if (XMPProfileSelect != oldXMPProfileSelect) {
                    xtu.SetXTU(64, (decimal)XMPProfileSelect, out zerovalue);
                    zerovalue = true;
                    NeedReboot |= zerovalue;
                }
                // With live tuning off, the only change written in this branch is the request to
                // enable it. Edited timings and multipliers are not written here.
                if (!this.RealtimgTuningStatus) {
                    if (RealtimeMemoryTiming != null && RealtimeMemoryTiming.ToString() != "1") {
                        xtu.SetXTU(194, (decimal)RealtimeMemoryTiminglist[0, 1], out zerovalue);
                        zerovalue = true;
                        NeedReboot |= zerovalue;
                    }
                }
                else {
                    if (this.tCL != null && this.tCL.ToString() != this.oldtCL.ToString()) {
                        // Each timing is first written through XTU and then, where the mailbox
                        // supports it, applied live. Only a failed live apply makes the change
                        // need a reboot.
                        xtu.SetXTU(7, (decimal)this.tCL, out zerovalue);
                        if (!TryRealtimeMemoryTuning(7)) {
                            zerovalue = true;
                            NeedReboot |= zerovalue;
                        }
                    }

                    if (this.tRCD != null && this.tRCD.ToString() != this.oldtRCD.ToString()) {
                        xtu.SetXTU(8, (decimal)this.tRCD, out zerovalue);
                        if (!TryRealtimeMemoryTuning(8)) {
                            zerovalue = true;
                            NeedReboot |= zerovalue;
                        }
                    }

                    if (this.tRP != null && this.tRP.ToString() != this.oldtRP.ToString()) {
                        xtu.SetXTU(9, (decimal)this.tRP, out zerovalue);
                        // For tRP, TryRealtimeMemoryTuning has no case, returns true, and the XTU
                        // write alone is made without a reboot.
                        if (!TryRealtimeMemoryTuning(9)) {
                            zerovalue = true;
                            NeedReboot |= zerovalue;
                        }
                    }

                    if (this.tRAS != null && this.tRAS.ToString() != this.oldtRAS.ToString()) {
                        xtu.SetXTU(10, (decimal)this.tRAS, out zerovalue);
                        if (!TryRealtimeMemoryTuning(10)) {
                            zerovalue = true;
                            NeedReboot |= zerovalue;
                        }
                    }

                    if (this.tWR != null && this.tWR.ToString() != this.oldtWR.ToString()) {
                        // The selected index is written rather than the label. Index 0 (Auto)
                        // writes 0, and choosing "10" (index 5) writes 5.
                        if (MemoryPage.memorypage.tWRBox.SelectedIndex == 0) {
                            xtu.SetXTU(8203, 0, out zerovalue);
                        }
                        else {
                            xtu.SetXTU(8203, (decimal)MemoryPage.memorypage.tWRBox.SelectedIndex, out zerovalue);
                        }
                        zerovalue = true;
                        NeedReboot |= zerovalue;
                    }

                    if (this.tRFC != null && this.tRFC.ToString() != this.oldtRFC.ToString()) {
                        xtu.SetXTU(21, (decimal)this.tRFC, out zerovalue);
                        if (!TryRealtimeMemoryTuning(21)) {
                            zerovalue = true;
                            NeedReboot |= zerovalue;
                        }
                    }

                    // tRRD, tWTR, tRTP and tCMDRate have no mailbox path, so a change to any of
                    // them always sets NeedReboot.
                    if (this.tRRD != null && this.tRRD.ToString() != this.oldtRRD.ToString()) {
                        xtu.SetXTU(22, (decimal)this.tRRD, out zerovalue);
                        zerovalue = true;
                        NeedReboot |= zerovalue;
                    }

                    if (this.tWTR != null && this.tWTR.ToString() != this.oldtWTR.ToString()) {
                        xtu.SetXTU(23, (decimal)this.tWTR, out zerovalue);
                        zerovalue = true;
                        NeedReboot |= zerovalue;
                    }

                    if (this.tRTP != null && this.tRTP.ToString() != this.oldtRTP.ToString()) {
                        xtu.SetXTU(25, (decimal)this.tRTP, out zerovalue);
                        zerovalue = true;
                        NeedReboot |= zerovalue;
                    }

                    if (this.tFAW != null && this.tFAW.ToString() != this.oldtFAW.ToString()) {
                        xtu.SetXTU(40, (decimal)this.tFAW, out zerovalue);
                        if (!TryRealtimeMemoryTuning(40)) {
                            zerovalue = true;
                            NeedReboot |= zerovalue;
                        }
                    }

                    if (this.tCWL != null && this.tCWL.ToString() != this.oldtCWL.ToString()) {
                        xtu.SetXTU(45, (decimal)this.tCWL, out zerovalue);
                        if (!TryRealtimeMemoryTuning(45)) {
                            zerovalue = true;
                            NeedReboot |= zerovalue;
                        }
                    }

                    if (this.tREFI != null && this.tREFI.ToString() != this.oldtREFI.ToString()) {
                        xtu.SetXTU(44, (decimal)this.tREFI, out zerovalue);
                        if (!TryRealtimeMemoryTuning(44)) {
                            zerovalue = true;
                            NeedReboot |= zerovalue;
                        }
                    }

                    if (this.tCMDRate != null && this.tCMDRate.ToString() != this.oldtCMDRate.ToString()) {
                        xtu.SetXTU(24, (decimal)this.tCMDRate, out zerovalue);
                        zerovalue = true;
                        NeedReboot |= zerovalue;
                    }

                    decimal tmp1 = 0, tmp2 = 0;
                    decimal.TryParse(MemoryMultiplier.ToString(), out tmp1);
                    decimal.TryParse(this.oldMemoryMultiplier.ToString(), out tmp2);
                    if (tmp1 != tmp2) {
                        // Here NeedReboot takes the flag that SetXTU returns through zerovalue,
                        // rather than forcing true.
                        xtu.SetXTU(19, (decimal)MemoryMultiplier, out zerovalue);
                        NeedReboot |= zerovalue;
                    }
                    tmp2 = 0;
                    tmp1 = tmp2;
                    decimal.TryParse(MemoryClockMultiplier.ToString(), out tmp1);
                    decimal.TryParse(this.oldMemoryClockMultiplier.ToString(), out tmp2);
                    if (tmp1 != tmp2) {
                        // A parsed value of 100 writes the 1.0 multiplier. Any other changed
                        // value, including 0 from failed parsing, writes 1.33.
                        if (tmp1 == 100) {
                            xtu.SetXTU(73, 1.0M, out zerovalue);
                        }
                        else {
                            xtu.SetXTU(73, 1.33M, out zerovalue);
                        }
                        NeedReboot |= zerovalue;
                    }                    
                }
            }
            else if (XMPProfileSelect != oldXMPProfileSelect) {
                // Outside the custom profile, only the profile selection is written, and it always
                // needs a reboot.
                xtu.SetXTU(64, (decimal)XMPProfileSelect, out zerovalue);
                zerovalue = true;
                NeedReboot |= zerovalue;
            }

            // NoAskReboot(true) is called only when some write above, or an earlier call, set
            // NeedReboot.
            if (NeedReboot) {
                xtu.NoAskReboot(true);
            }
        }
    }
}
