/*
 * Serves as the abstract base for the per-platform chipset classes, holding every memory-timing
 * and voltage setting as loosely typed fields that other code fills and reads. Its virtual hooks
 * return 0, an empty string, false, null or nothing until a derived class overrides them. Two MSR
 * mailboxes are wrapped here, one on registers 0x607 and 0x608 and one on register 0x150; each
 * waits for a busy bit to clear before issuing a command. SelectIndex and Divide1000 work on
 * two-row option tables. QCLK raises PropertyChanged so listeners such as data bindings see
 * changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace VellaTia.Chipset
{
    public abstract class Chipset : INotifyPropertyChanged
    {
        /// <summary>
        /// Pack = 1 with sequential layout places the fields in declaration order with no padding
        /// between them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct EXPOData
        {
                           // offset  size  description
            internal uint MemClock;   // 0x0     4     given in MT/s
            internal uint Tcl;        // 0x4     4     as baseline DRAM cycles
            internal bool ManualApplied; // profile manually applied in VellaTia
            /// <summary>
            /// The int argument is not read; MemClock and Tcl become 0 and ManualApplied false.
            /// </summary>
            public EXPOData(int foo)
            {
                this.MemClock = 0;
                this.Tcl = 0;
                this.ManualApplied = false;
            }
        }
        /// <summary>
        /// Two profile slots, 0 and 1, each with its EXPOData and a text field.
        /// </summary>
        internal EXPOData expoprofile0;
        internal EXPOData expoprofile1;
        internal string MemProfile0;
        internal string MemProfile1;

        /// <summary>
        /// Each timing has the same group of fields: the live value, its bounds, old, def and
        /// custom copies, and the values for XMP profiles 1 and 2. They are typed object, so a slot
        /// may hold a number or text such as the "Auto" that Divide1000 can write.
        /// </summary>
        public object tCL;
        public object tCL_min;
        public object tCL_max;
        public object oldtCL;
        public object deftCL;
        public object customtCL;
        public object XMP1tCL;
        public object XMP2tCL;
        public object tRCD;
        public object tRCD_min;
        public object tRCD_max;
        public object oldtRCD;
        public object deftRCD;
        public object customtRCD;
        public object XMP1tRCD;
        public object XMP2tRCD;
        public object tRP;
        public object tRP_min;
        public object tRP_max;
        public object oldtRP;
        public object deftRP;
        public object customtRP;
        public object XMP1tRP;
        public object XMP2tRP;
        public object tRAS;
        public object tRAS_min;
        public object tRAS_max;
        public object oldtRAS;
        public object deftRAS;
        public object customtRAS;
        public object XMP1tRAS;
        public object XMP2tRAS;
        public object tWR;
        public object tWR_min;
        public object tWR_max;
        public object oldtWR;
        public object deftWR;
        public object customtWR;
        public object XMP1tWR;
        public object XMP2tWR;
        public object tRFC;
        public object tRFC_min;
        public object tRFC_max;
        public object oldtRFC;
        public object deftRFC;
        public object customtRFC;
        public object XMP1tRFC;
        public object XMP2tRFC;
        public object tRRD;
        public object tRRD_min;
        public object tRRD_max;
        public object oldtRRD;
        public object deftRRD;
        public object customtRRD;
        public object XMP1tRRD;
        public object XMP2tRRD;
        /// <summary>
        /// Only tRRD, tWTR, tRTP and tCMDRate carry an XTUdef field.
        /// </summary>
        public object XTUdeftRRD;
        public object tWTR;
        public object tWTR_min;
        public object tWTR_max;
        public object oldtWTR;
        public object deftWTR;
        public object customtWTR;
        public object XMP1tWTR;
        public object XMP2tWTR;
        public object XTUdeftWTR;
        public object tRTP;
        public object tRTP_min;
        public object tRTP_max;
        public object oldtRTP;
        public object deftRTP;
        public object customtRTP;
        public object XMP1tRTP;
        public object XMP2tRTP;
        public object XTUdeftRTP;
        public object tFAW;
        public object tFAW_min;
        public object tFAW_max;
        public object oldtFAW;
        public object deftFAW;
        public object customtFAW;
        public object XMP1tFAW;
        public object XMP2tFAW;
        public object tCWL;
        public object tCWL_min;
        public object tCWL_max;
        public object oldtCWL;
        public object deftCWL;
        public object customtCWL;
        public object XMP1tCWL;
        public object XMP2tCWL;
        public object tREFI;
        public object tREFI_min;
        public object tREFI_max;
        public object oldtREFI;
        public object deftREFI;
        public object customtREFI;
        public object XMP1tREFI;
        public object XMP2tREFI;
        public object tRC;
        public object tRC_min;
        public object tRC_max;
        public object oldtRC;
        public object deftRC;
        public object customtRC;
        public object XMP1tRC;
        public object XMP2tRC;
        public object tCMDRate;
        public object tCMDRate_min;
        public object tCMDRate_max;
        public object oldtCMDRate;
        public object deftCMDRate;
        public object customtCMDRate;
        public object XMP1tCMDRate;
        public object XMP2tCMDRate;
        public object XTUdeftCMDRate;

        /// <summary>
        /// The BCLK bounds are object like the timings, while the step is a plain double.
        /// </summary>
        public object BCLK_min;
        public object BCLK_max;
        public double BCLK_step;

        /// <summary>
        /// One option table per timing. As SelectIndex and Divide1000 read them, row 0 holds the
        /// values and row 1 the display text, with one option per column.
        /// </summary>
        public object[,] tCLlist;
        public object[,] tRCDlist;
        public object[,] tRPlist;
        public object[,] tRASlist;
        public object[,] tWRlist;
        public object[,] tRFClist;
        public object[,] tRRDlist;
        public object[,] tWTRlist;
        public object[,] tRTPlist;
        public object[,] tFAWlist;
        public object[,] tCWLlist;
        public object[,] tREFIlist;
        public object[,] tRClist;
        public object[,] tCMDRatelist;

        public bool NeedReboot;

        /// <summary>
        /// Both timing readers return 0 unless overridden, and the string form returns an empty
        /// string.
        /// </summary>
        public virtual uint GetRealtimeMemoryTiming(uint cmd, uint hibit, uint lobit)
        {
            return 0;
        }

        public virtual uint GetRealtimeMemoryTiming(uint ID)
        {
            return 0;
        }

        public virtual string GetRealtimeMemoryTimingStr(uint ID)
        {
            return "";
        }

        /// <summary>
        /// The base reports false, the same result C620's override gives when its scan finds
        /// nothing.
        /// </summary>
        public virtual bool GetInfo()
        {
            return false;
        }

        /// <summary>
        /// Without an override, QCLK stays unchanged.
        /// </summary>
        public virtual void ShowQCLK(double BCLK)
        {
        }

        public virtual void CheckXTUreboot()
        {
        }

        public virtual void GetAMDX()
        {
        }

        /// <summary>
        /// Hands back null unless a derived class overrides it.
        /// </summary>
        public virtual void GetAMDData(out object obj)
        {
            obj = null;
        }

        public virtual void AMDPlatformUnInit()
        {
        }

        /// <summary>
        /// Memory frequency and the two multipliers follow the timing pattern, but without the XMP
        /// copies.
        /// </summary>
        public object MemoryFrequency;
        public object MemoryFrequency_min;
        public object MemoryFrequency_max;
        public object oldMemoryFrequency;
        public object defMemoryFrequency;
        public object customMemoryFrequency;
        public object[,] MemoryFrequencylist;
        public object MemoryMultiplier;
        public object MemoryMultiplier_min;
        public object MemoryMultiplier_max;
        public object oldMemoryMultiplier;
        public object defMemoryMultiplier;
        public object customMemoryMultiplier;
        public object[,] MemoryMultiplierlist;
        public object MemoryClockMultiplier;
        public object MemoryClockMultiplier_min;
        public object MemoryClockMultiplier_max;
        public object oldMemoryClockMultiplier;
        public object defMemoryClockMultiplier;
        public object customMemoryClockMultiplier;
        public object[,] MemoryClockMultiplierlist;

        /// <summary>
        /// Voltages and related switches keep a shorter group: the current value, a def copy and an
        /// option table. Only MemoryVoltage, MemoryVoltageVDDQ and MemoryVoltageVPP also keep an
        /// old copy.
        /// </summary>
        public object MemoryVoltage;
        public object oldMemoryVoltage;
        public object defMemoryVoltage;
        public object[,] MemoryVoltagelist;

        public object CPUVoltage;
        public object defCPUVoltage;
        public object[,] CPUVoltagelist;

        public object CoreVoltageMode;
        public object defCoreVoltageMode;
        public object[,] CoreVoltageModelist;
        public object CoreExtraVoltage;
        public object defCoreExtraVoltage;
        public object[,] CoreExtraVoltagelist;
        public object CoreOverrideVoltage;
        public object defCoreOverrideVoltage;
        public object[,] CoreOverrideVoltagelist;
        public object UncoreVoltageMode;
        public object defUncoreVoltageMode;
        public object[,] UncoreVoltageModelist;
        public object UncoreExtraVoltage;
        public object defUncoreExtraVoltage;
        public object[,] UncoreExtraVoltagelist;
        public object UncoreOverrideVoltage;
        public object defUncoreOverrideVoltage;
        public object[,] UncoreOverrideVoltagelist;
        public object CPUGTVoltage;
        public object defCPUGTVoltage;
        public object[,] CPUGTVoltagelist;
        public object CPUGTVoltageMode;
        public object defCPUGTVoltageMode;
        public object[,] CPUGTVoltageModelist;
        public object VCCINVoltage;
        public object defVCCINVoltage;
        public object[,] VCCINVoltagelist;
        public object CPUIOVoltage;
        public object defCPUIOVoltage;
        public object[,] CPUIOVoltagelist;
        public object CPUIO2Voltage;
        public object defCPUIO2Voltage;
        public object[,] CPUIO2Voltagelist;
        public object CPUSAVoltage;
        public object defCPUSAVoltage;
        public object[,] CPUSAVoltagelist;
        public object PCHVoltage;
        public object defPCHVoltage;
        public object[,] PCHVoltagelist;
        public object PCHVoltageEnable;
        public object defPCHVoltageEnable;
        public object[,] PCHVoltageEnablelist;

        public object LoadLineC;
        public object defLoadLineC;
        public object[,] LoadLineClist;

        public object SVIDVoltage;
        public object defSVIDVoltage;
        public object[,] SVIDVoltagelist;
        public object CPUPLLVoltage;
        public object defCPUPLLVoltage;
        public object[,] CPUPLLVoltagelist;
        public object VCCPLLVoltage;
        public object defVCCPLLVoltage;
        public object[,] VCCPLLVoltagelist;
        public object VCCSTVoltage;
        public object defVCCSTVoltage;
        public object[,] VCCSTVoltagelist;
        public object VCCST2Voltage;
        public object defVCCST2Voltage;
        public object[,] VCCST2Voltagelist;
        public object PCH18Voltage;
        public object defPCH18Voltage;
        public object[,] PCH18Voltagelist;
        public object VCCDMIVoltage;
        public object defVCCDMIVoltage;
        public object[,] VCCDMIVoltagelist;

        public object RealtimeMemoryTiming;
        public object defRealtimeMemoryTiming;
        public object[,] RealtimeMemoryTiminglist;

        public object VPPVoltage;
        public object defVPPVoltage;
        public object[,] VPPVoltagelist;
        public object MemoryVoltageVDDQ;
        public object oldMemoryVoltageVDDQ;
        public object defMemoryVoltageVDDQ;
        public object[,] MemoryVoltageVDDQlist;
        public object MemoryVoltageVPP;
        public object oldMemoryVoltageVPP;
        public object defMemoryVoltageVPP;
        public object[,] MemoryVoltageVPPlist;

        public object VCCINAUX;
        public object defVCCINAUX;
        public object[,] VCCINAUXlist;
        public object VDD2OC;
        public object defVDD2OC;
        public object[,] VDD2OClist;
        public object VCCIO;
        public object defVCCIO;
        public object[,] VCCIOlist;
        public object VCC1P8;
        public object defVCC1P8;
        public object[,] VCC1P8list;
        public object VDD2;
        public object defVDD2;
        public object[,] VDD2list;
        public object VCC1P8DDR;
        public object defVCC1P8DDR;
        public object[,] VCC1P8DDRlist;
        public object VCC1P8CPU;
        public object defVCC1P8CPU;
        public object[,] VCC1P8CPUlist;
        public object VNNAON;
        public object defVNNAON;
        public object[,] VNNAONlist;
        public object SASVIDVoltage;
        public object defSASVIDVoltage;
        public object[,] SASVIDVoltagelist;

        public object ExtVRMOverride;
        public object defExtVRMOverride;
        public object[,] ExtVRMOverridelist;
        public object ExtVRMVcoreVoltage;
        public object defExtVRMVcoreVoltage;
        public object[,] ExtVRMVcoreVoltagelist;

        public uint MCHBAR;
        public ulong Mmiocfgbase;
        /// <summary>
        /// Derived classes turn these into QCLK; in C620, QCLK = MC_RATIO × QCLK_REF × BCLK / 1000.
        /// </summary>
        public uint MC_RATIO;
        public uint QCLK_REF;
        public uint QCLK_ODD_RATIO;  //DDR5 only
        /// <summary>
        /// Backing store for QCLK; assign through the property so PropertyChanged fires.
        /// </summary>
        private uint m_QCLK;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means that a handler removed on another thread between
            // the check and the call cannot lead to a call through null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public uint QCLK {
            get { return m_QCLK; }
            // Raises PropertyChanged on every assignment, even when the value does not change.
            set { m_QCLK = value; OnPropertyChanged("QCLK"); }
        }

        //AMD Platform only
        internal uint Win32_PhysicalMemory_Speed;
        internal uint uEXPOMode;
        internal uint uProfile;

        //For Intel XMP
        public uint XMPProfileSelect;
        public uint oldXMPProfileSelect;

        /// <summary>
        /// One flag per channel, four in all, each false until set.
        /// </summary>
        public bool[] Chanel_exist = new bool[4];

        public Chipset()
        {
        }

        //tRFC, tWTR, tRTP, tFAW
        public virtual void GetBIOSMailbox(uint command, uint subcommand, uint addr, out uint val)
        {
            uint eax = 0;
            uint edx = 0;

            // Waits until bit 31 of the MSR 0x607 low half reads zero. It then writes the command
            // word with bit 31 set, addr from bit 16, subcommand from bit 8 and command in the low
            // byte. Command 0x10, subcommand 2 and addr 1 give 0x80010210. Values wider than their
            // field spill into the next one. Once bit 31 clears again, the reply is the low half
            // of MSR 0x608.
            do
            {
                WinIO.RDMSR(0x607, ref eax, ref edx);
            } while ((eax & 0x80000000) != 0);

            WinIO.WRMSR(0x607, (unchecked((uint)0x80000000) | (addr << 16) | (subcommand << 8) | command), 0);

            do
            {
                WinIO.RDMSR(0x607, ref eax, ref edx);
            } while ((eax & 0x80000000) != 0);

            WinIO.RDMSR(0x608, ref eax, ref edx);

            val = eax;
        }

        public virtual void SetBIOSMailbox(uint command, uint subcommand, uint addr, uint val)
        {
            uint eax = 0;
            uint edx = 0;

            // The data goes into MSR 0x608 before the command with bit 31 is written to 0x607, so
            // it is in place when the command is raised. The method returns without waiting for
            // bit 31 to clear; the wait at the start of the next call on this mailbox covers that.
            do
            {
                WinIO.RDMSR(0x607, ref eax, ref edx);
            } while ((eax & 0x80000000) != 0);

            WinIO.WRMSR(0x608, val, 0);

            WinIO.WRMSR(0x607, (unchecked((uint)0x80000000) | (addr << 16) | (subcommand << 8) | command), 0);
        }

        public virtual uint GetOCMB2(uint cmd, uint param1)   //Extended OC MB2, user per core offset
        {
            uint eax = 0;
            uint edx = 0;

            // On MSR 0x150, the busy bit and the command sit in the high half: bit 31 set, cmd
            // ORed in at bit 0 and param1 from bit 8, with zero in the low half. Once bit 31
            // clears, the reply is the low half. For example, cmd 0x11 with param1 2 writes
            // 0x80000211.
            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            WinIO.WRMSR(0x150, 0, unchecked((uint)0x80000000) | cmd | (param1 << 8));

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            return eax;
        }

        public virtual uint GetOCMailbox(uint cmd, uint param1, uint param2)     // Extended OC MB1, user per channel or corecount limit
        {
            uint eax = 0;
            uint edx = 0;

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            // Same exchange as GetOCMB2, with param2 added from bit 16.
            WinIO.WRMSR(0x150, 0, unchecked((uint)0x80000000) | cmd | (param1 << 8) | (param2 << 16));

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            return eax;
        }

        public virtual void SetOCMailbox(uint cmd, uint param1, uint param2, uint val)
        {
            uint eax = 0;
            uint edx = 0;

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            // val goes in the low half next to the command. Unlike SetBIOSMailbox, this call waits
            // for completion before returning.
            WinIO.WRMSR(0x150, val, unchecked((uint)0x80000000) | cmd | (param1 << 8) | (param2 << 16));

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            return;
        }
        /// <summary>
        /// Index 0 always gives the localized Auto text; index is not used beyond that test. The
        /// search starts at column 1 and compares each row-0 entry with val as a decimal. It
        /// returns the row-1 text of the first equal entry, so a row-0 entry of 1200 matches val
        /// 1200. If no entry matches, the result is Auto.
        /// </summary>
        internal string SelectIndex(object[,] arry, decimal val, int index)
        {
            if (index == 0)
                return VoltagePage.voltagepage.LANG_Auto;
            for (int i = 1; i < arry.GetLength(1); i++)
            {
                if (Convert.ToDecimal(arry[0, i]) == val)
                {
                    return arry[1, i].ToString();
                }
            }
            return VoltagePage.voltagepage.LANG_Auto;
        }

        /// <summary>
        /// Turns a value, its default and a table's row-1 labels into three-decimal text divided by
        /// 1000, so 1250 becomes "1.250". obj and defobj are replaced by strings, and the array is
        /// changed in place.
        /// </summary>
        internal void Divide1000(ref object[,] arry, ref object obj, ref object defobj)
        {
            decimal tmpdec;

            //check array element
            for (int i = 0; i < arry.GetLength(1); i++)
            {
                // If any row-0 text has a '.' after its first character, the method returns before
                // touching obj, defobj or the table.
                if (arry[0, i].ToString().IndexOf('.') > 0)  //array element have multiplied by 1000
                {
                    return;
                }
            }

            // An exception in this block, for example from a null obj, is swallowed and also skips
            // the default's conversion.
            try
            {
                // Text that does not parse leaves tmpdec at 0 and becomes "0.000".
                // decimal.MaxValue becomes the literal "Auto". The default gets no such Auto
                // check.
                decimal.TryParse(obj.ToString(), out tmpdec);
                if (tmpdec != decimal.MaxValue)
                {
                    obj = String.Format("{0:0.000}", tmpdec / 1000);
                }
                else
                {
                    obj = "Auto";
                }
                decimal.TryParse(defobj.ToString(), out tmpdec);
                defobj = String.Format("{0:0.000}", tmpdec / 1000);
            }
            catch { }

            // Each label is converted separately: "Auto" labels are kept, unparsable ones become
            // "0.000", and one failing entry does not stop the rest.
            for (int i = 0; i < arry.GetLength(1); i++)
            {
                try
                {
                    if (arry[1, i].ToString() != "Auto")
                    {
                        decimal.TryParse(arry[1, i].ToString(), out tmpdec);
                        arry[1, i] = String.Format("{0:0.000}", tmpdec / 1000);
                    }
                }
                catch { }
            }
        }
    }
}
