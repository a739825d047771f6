/*
 * Reads AMD platform telemetry through native exports of RMCLI.dll and turns it into the CPU
 * frequency and memory clock the app displays. GetInfo derives Mmiocfgbase from a model-specific
 * register, places a zeroed PMTable in pmdata and starts the native side with InstallAMDDriver and
 * then Platform_Init; AMDPlatformUnInit undoes that start. Each ShowQCLK call has the native side
 * refill pmdata using the fixed request in pvar, copies the first current-frequency entry into the
 * main window's CPU model and sets QCLK from a memory-clock field. The nested structs mirror
 * native memory, so field order, types, sizes and packing must stay in step with RMCLI.dll.
 */
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Windows;

namespace VellaTia.Chipset
{
    public class RyzenZen5 : Chipset
    {
        /// <summary>
        /// Snapshot shared by GetInfo, which replaces it with a zeroed table, and ShowQCLK, which
        /// passes it by reference so the native side can overwrite it; before GetInfo runs it holds
        /// default values with null frequency arrays.
        /// </summary>
        public PMTable pmdata;

        /// <summary>
        /// GetInfo calls this first and does not check the bool result; an exception from the call,
        /// such as a missing DLL or entry point, is swallowed there.
        /// </summary>
        [DllImport("RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "InstallAMDDriver")]
        public static extern bool InstallAMDDriver();

        /// <summary>
        /// GetInfo reaches this only after InstallAMDDriver returns; if InstallAMDDriver throws,
        /// this call is skipped because both share one try block.
        /// </summary>
        [DllImport("RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "Platform_Init")]
        public static extern bool Platform_Init();

        /// <summary>
        /// Reached only through AMDPlatformUnInit, the counterpart of the Platform_Init call in
        /// GetInfo.
        /// </summary>
        [DllImport("RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "Platform_UnInit")]
        public static extern void Platform_UnInit();

        /// <summary>
        /// ARG_CS is marshalled by value as a packed block and PMTable by reference, so the native
        /// code writes straight into the caller's struct; ShowQCLK passes pvar and pmdata.
        /// </summary>
        [DllImport("RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "GetPMTableDataX")]
        public static extern void GetPMTableDataX(ARG_CS var, ref PMTable pmdata);

        /// <summary>
        /// Splits one 32-bit mode word into flags from bit 0 upward: Auto bit 0, Manual bit 1,
        /// PBOMode bit 2, AutoOverclocking bit 3, EcoMode bits 4–5, Default_IRM bit 6. A raw value
        /// of 20 (binary 10100) gives uPBOMode = 1 and uEcoMode = 1, with every other flag 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        public struct OCMode
        {
            [FieldOffset(0)]
            public BitVector32 uOCMode;
            /// <summary>
            /// The section descriptors are static, so every OCMode shares one set, and only the
            /// uint constructor assigns them; the properties get correct masks only after that
            /// constructor has run at least once, which PMTable(int) ensures through new OCMode(0).
            /// </summary>
            static BitVector32.Section _uAuto;
            static BitVector32.Section _uManual;
            static BitVector32.Section _uPBOMode;
            static BitVector32.Section _uAutoOverclocking;
            static BitVector32.Section _uEcoMode;
            static BitVector32.Section _uDefault_IRM;

            /// <summary>
            /// Rebuilds the shared sections on every call, each one placed directly after the
            /// previous, and then stores foo as the raw word.
            /// </summary>
            public OCMode(uint foo)
            {
                _uAuto = BitVector32.CreateSection(1);
                _uManual = BitVector32.CreateSection(1, _uAuto);
                _uPBOMode = BitVector32.CreateSection(1, _uManual);
                _uAutoOverclocking = BitVector32.CreateSection(1, _uPBOMode);
                // A maximum value of 3 makes this section two bits wide, bits 4 and 5; every other
                // section in OCMode is one bit.
                _uEcoMode = BitVector32.CreateSection(3, _uAutoOverclocking);
                _uDefault_IRM = BitVector32.CreateSection(1, _uEcoMode);
                uOCMode = new BitVector32((int)(foo));
            }

            /// <summary>
            /// Each property reads or writes only its own section of uOCMode; BitVector32 masks a
            /// written value to the section width, so setting 2 on a one-bit flag stores 0.
            /// </summary>
            public uint uAuto
            {
                get { return (uint)uOCMode[_uAuto]; }
                set { uOCMode[_uAuto] = (int)(value); }
            }
            public uint uManual
            {
                get { return (uint)uOCMode[_uManual]; }
                set { uOCMode[_uManual] = (int)(value); }
            }
            public uint uPBOMode
            {
                get { return (uint)uOCMode[_uPBOMode]; }
                set { uOCMode[_uPBOMode] = (int)(value); }
            }
            public uint uAutoOverclocking
            {
                get { return (uint)uOCMode[_uAutoOverclocking]; }
                set { uOCMode[_uAutoOverclocking] = (int)(value); }
            }
            public uint uEcoMode
            {
                get { return (uint)uOCMode[_uEcoMode]; }
                set { uOCMode[_uEcoMode] = (int)(value); }
            }
            public uint uDefault_IRM
            {
                get { return (uint)uOCMode[_uDefault_IRM]; }
                set { uOCMode[_uDefault_IRM] = (int)(value); }
            }

        }
        /// <summary>
        /// Mirrors the native table that GetPMTableDataX fills: the power-monitor union first, then
        /// the mode word, the per-core frequency block and six double readings. Reordering or
        /// retyping any field shifts every later field and misreads the native data.
        /// </summary>
        public struct PMTable
        {
            public PowerMonitor stPMData;
            public OCMode eMode;
            public EffectiveFreqData stFreqData;
            public double dCPUVoltage;
            public double dSocVoltage;
            public double dTemperature;
            public double dAvgCoreVoltage;
            public double dPeakSpeed;
            public double dVDD_MISC;

            /// <summary>
            /// Zeroes every field and ignores its int argument; new EffectiveFreqData() leaves the
            /// three arrays null, and new OCMode(0) also initialises OCMode's shared sections.
            /// </summary>
            public PMTable(int foo)
            {
                stPMData = new PowerMonitor();
                eMode = new OCMode(0);
                stFreqData = new EffectiveFreqData();
                dCPUVoltage = 0.0;
                dSocVoltage = 0.0;
                dTemperature = 0.0;
                dAvgCoreVoltage = 0.0;
                dPeakSpeed = 0.0;
                dVDD_MISC = 0.0;
            }
        }

        /// <summary>
        /// Splits one 32-bit word into eight 4-bit fields, fastest core in bits 0–3 through eighth
        /// in bits 28–31, so each holds 0 to 15; a raw value of 0x21 gives uFastestCore = 1 and
        /// uSecondFastestCore = 2. As in OCMode, only the uint constructor sets the static
        /// sections.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        public struct CORE_PERFORMANCE
        {
            [FieldOffset(0)]
            public BitVector32 uVal;
            static BitVector32.Section _uFastestCore;
            static BitVector32.Section _uSecondFastestCore;
            static BitVector32.Section _uThirdFastestCore;
            static BitVector32.Section _uFourthFastestCore;
            static BitVector32.Section _uFifthFastestCore;
            static BitVector32.Section _uSixthFastestCore;
            static BitVector32.Section _uSeventhFastestCore;
            static BitVector32.Section _uEighthFastest;

            public CORE_PERFORMANCE(uint foo)
            {
                _uFastestCore = BitVector32.CreateSection(15);
                _uSecondFastestCore = BitVector32.CreateSection(15, _uFastestCore);
                _uThirdFastestCore = BitVector32.CreateSection(15, _uSecondFastestCore);
                _uFourthFastestCore = BitVector32.CreateSection(15, _uThirdFastestCore);
                _uFifthFastestCore = BitVector32.CreateSection(15, _uFourthFastestCore);
                _uSixthFastestCore = BitVector32.CreateSection(15, _uFifthFastestCore);
                _uSeventhFastestCore = BitVector32.CreateSection(15, _uSixthFastestCore);
                _uEighthFastest = BitVector32.CreateSection(15, _uSeventhFastestCore);
                uVal = new BitVector32((int) (foo));
            }

            public uint uFastestCore
            {
                get { return (uint) uVal[_uFastestCore]; }
                set { uVal[_uFastestCore] = (int) (value); }
            }
            public uint uSecondFastestCore
            {
                get { return (uint) uVal[_uSecondFastestCore]; }
                set { uVal[_uSecondFastestCore] = (int) (value); }
            }
            public uint uThirdFastestCore
            {
                get { return (uint) uVal[_uThirdFastestCore]; }
                set { uVal[_uThirdFastestCore] = (int) (value); }
            }
            public uint uFourthFastestCore
            {
                get { return (uint) uVal[_uFourthFastestCore]; }
                set { uVal[_uFourthFastestCore] = (int) (value); }
            }
            public uint uFifthFastestCore
            {
                get { return (uint) uVal[_uFifthFastestCore]; }
                set { uVal[_uFifthFastestCore] = (int) (value); }
            }
            public uint uSixthFastestCore
            {
                get { return (uint) uVal[_uSixthFastestCore]; }
                set { uVal[_uSixthFastestCore] = (int) (value); }
            }
            public uint uSeventhFastestCore
            {
                get { return (uint) uVal[_uSeventhFastestCore]; }
                set { uVal[_uSeventhFastestCore] = (int) (value); }
            }
            public uint uEighthFastest
            {
                get { return (uint) uVal[_uEighthFastest]; }
                set { uVal[_uEighthFastest] = (int) (value); }
            }

        }

        /// <summary>
        /// Packed with no padding: a 4-byte uint followed by four inline ANSI buffers of 32
        /// characters each, so the native side receives a fixed 132-byte block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ARG_CS
        {
            public uint uFuncInde;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param4;

            /// <summary>
            /// Sets uFuncInde to 0 and each parameter to the string "0"; the object argument is
            /// never read.
            /// </summary>
            public ARG_CS(object _obj)
            {
                uFuncInde = 0;
                param1 = "0";
                param2 = "0";
                param3 = "0";
                param4 = "0";
            }
        }

        /// <summary>
        /// Packed layout: uLength at offset 0, then two 96-entry double arrays and one 96-entry
        /// byte array stored inline, 1636 bytes in all. The arrays stay null until a
        /// GetPMTableDataX call returns them, so indexing them earlier throws.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct EffectiveFreqData
        {
            public uint uLength;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
            public double[] dFreq;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
            public double[] dCurrentFreq;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
            public byte[] bState;
        }

        /// <summary>
        /// Union of alternative views over the same native bytes: each view starts at offset 0, so
        /// the struct is as large as PowerMonitor_Gen, the largest view at 48 floats (192 bytes),
        /// and writing through one view changes what the others read. One name can sit at different
        /// offsets; fEDCValue is the 8th float in PowerMonitor_PR but the 14th in PowerMonitor_Gen,
        /// so read through the view matching the native layout, as ShowQCLK does with
        /// stPowerMonitorData.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct PowerMonitor
        {
            [FieldOffset(0)]
            public PowerMonitor_PR stPRData;
            [FieldOffset(0)]
            public PowerMonitor_RV stRVData;
            [FieldOffset(0)]
            public PowerMonitor_CF stCFData;
            [FieldOffset(0)]
            public PowerMonitor_PCO stPCOData;
            [FieldOffset(0)]
            public PowerMonitor_MTS stMTSData;
            [FieldOffset(0)]
            public PowerMonitor_RV2 stRV2Data;
            [FieldOffset(0)]
            public PowerMonitor_Gen stPowerMonitorData;
        }


        /// <summary>
        /// Each view is a plain run of 4-byte floats with no padding, so a field's byte offset is
        /// four times its zero-based position.
        /// </summary>
        public struct PowerMonitor_PR
        {
            internal float fPPTLimit;
            internal float fPPTValue;
            internal float fPPTFusedLimit;
            internal float fTDCLimit;
            internal float fTDCValue;
            internal float fTDCFusedValue;
            internal float fEDCLimit;
            internal float fEDCValue;
            internal float fEDCAvgValue;
            internal float fEDCFusedValue;
            internal float fcHTCLimit;
            internal float fcHTCValue;
        }

        public struct PowerMonitor_RV
        {
            internal float fFastPPTLimit;
            internal float fFastPPTValue;
            internal float fTDCLimit_VDD;
            internal float fTDCValue_VDD;
            internal float fTDCLimit_SOC;
            internal float fTDCValue_SOC;
            internal float fEDCLimit_VDD;
            internal float fEDCValue_VDD;
            internal float fEDCAvgValue_VDD;
            internal float fEDCLimit_SOC;
            internal float fEDCValue_SOC;
            internal float fEDCAvgValue_SOC;
            internal float fVDDCR_VDD_Power;
            internal float fVDDCR_SOC_Power;
            internal float fHtcTempLimit;
            internal float fVDDCRSOC_DPM7;
        }

        public struct PowerMonitor_RV2
        {
            internal float fPPTLimit;
            internal float fPPTValue;
            internal float fPPTFusedValue;
            internal float fTDCLimit_VDD;
            internal float fTDCValue_VDD;
            internal float fTDCVDDFusedValue;
            internal float fTDCLimit_SOC;
            internal float fTDCValue_SOC;
            internal float fTDCSOCFusedValue;
            internal float fEDCLimit_VDD;
            internal float fEDCValue_VDD;
            internal float fEDCVDDFusedValue;
            internal float fEDCAvgValue_VDD;
            internal float fEDCLimit_SOC;
            internal float fEDCValue_SOC;
            internal float fEDCSOCFusedValue;
            internal float fEDCAvgValue_SOC;
            internal float fVDDCR_VDD_Power;
            internal float fVDDCR_SOC_Power;
            internal float fHtcTempLimit;
            internal float fVDDCRSOC_DPM7;
            internal float fCCLK_Fmax;
            internal float fGFXCLK_Fmax;
            internal float fCLDO_VDDP;
        }

        public struct PowerMonitor_CF
        {
            internal float fPPTLimit;
            internal float fPPTValue;
            internal float fPPTFusedLimit;
            internal float fTDCLimit;
            internal float fTDCValue;
            internal float fTDCFusedValue;
            internal float fEDCLimit;
            internal float fEDCFusedValue;
            internal float fcHTCLimit;
            internal float fcHTCValue;
        }

        public struct PowerMonitor_PCO
        {
            internal float fPPTLimit;
            internal float fPPTValue;
            internal float fPPTFusedValue;
            internal float fTDCLimit_VDD;
            internal float fTDCValue_VDD;
            internal float fTDCVDDFusedValue;
            internal float fTDCLimit_SOC;
            internal float fTDCValue_SOC;
            internal float fTDCSOCFusedValue;
            internal float fEDCLimit_VDD;
            internal float fEDCValue_VDD;
            internal float fEDCVDDFusedValue;
            internal float fEDCAvgValue_VDD;
            internal float fEDCLimit_SOC;
            internal float fEDCValue_SOC;
            internal float fEDCSOCFusedValue;
            internal float fEDCAvgValue_SOC;
            internal float fVDDCR_VDD_Power;
            internal float fVDDCR_SOC_Power;
            internal float fHtcTempLimit;
            internal float fVDDCRSOC_DPM7;
            internal float fCCLK_Fmax;
            internal float fGFXCLK_Fmax;
            internal float fCLDO_VDDP;
        }

        public struct PowerMonitor_MTS
        {
            internal float fPPTLimit;
            internal float fPPTValue;
            internal float fPPTFusedLimit;
            internal float fTDCLimit;
            internal float fTDCValue;
            internal float fTDCFusedValue;
            internal float fEDCLimit;
            internal float fEDCFusedValue;
            internal float fcHTCLimit;
            internal float fcHTCValue;
            internal float fEDCValue;
            internal float fFCLKfreq;
            internal float fFCLKP0Freq;
            internal float fMEMCLKP0Freq;
            internal float fCLDO_VDDP;
            internal float fCLDO_VDDG;
            internal float fCCLK_Fmax;
            internal float fVDDCR_CPU_POWER;
            internal float fVDDCR_SOC_POWER;
        }

        /// <summary>
        /// In this view fMEMCLKP0Freq is the 26th float, at byte offset 100, and it is the field
        /// ShowQCLK turns into QCLK.
        /// </summary>
        public struct PowerMonitor_Gen
        {
            internal float fPPTLimit;
            internal float fPPTValue;
            internal float fPPTFusedLimit;
            internal float fTDCLimit;
            internal float fTDCValue;
            internal float fTDCValue_1;
            internal float fTDCLimit_SOC;
            internal float fTDCValue_SOC;
            internal float fTDCFusedValue;
            internal float fTDCCCDFusedValue;
            internal float fTDCLimit_CCD;
            internal float fTDCValue_CCD;
            internal float fEDCLimit;
            internal float fEDCValue;
            internal float fEDCValue_1;
            internal float fEDCFusedValue;
            internal float fEDCValue_SOC;
            internal float fEDCLimit_SOC;
            internal float fEDCCCDFusedValue;
            internal float fEDCLimit_CCD;
            internal float fEDCValue_CCD;
            internal float fcHTCLimit;
            internal float fcHTCValue;
            internal float fFCLKfreq;
            internal float fFCLKP0Freq;
            internal float fMEMCLKP0Freq;
            internal float fCCLK_Fmax;
            internal float fCCLK_Current_FMax;
            internal float fGFXCLK_Fmax;
            internal float fGFXCLK_Current_FMax;
            internal float fVDDCRSOC_DPM7;
            internal float fCLDO_VDDP;
            internal float fCLDO_VDDG;

            internal float fVDDCR_CPU_POWER;
            internal float fVDDCR_SOC_POWER;
            internal float fEDCSOCFusedValue;
            internal float fTDCSOCFusedValue;
            internal float fCLDO_VDDG_IOD;

            internal float fGlobalFreqLimiter;

            internal float fLCLKFrequency;
            internal float fUCLKP0Frequency;

            internal float fPPTIRMLimit;
            internal float fTDCIRMLimit_SOC;
            internal float fTDCIRMLimit_VDD;
            internal float fEDCIRMLimit_SOC;
            internal float fEDCIRMLimit_VDD;
            internal float fTDCIRMLimit_CCD;
            internal float fEDCIRMLimit_CCD;
        }

        public struct VDDG
        {
            internal float VDDG_CCD;
            internal float VDDG_IOD;
        }

        /// <summary>
        /// Fixed request passed unchanged to every GetPMTableDataX call in ShowQCLK; it is built
        /// with an object initializer rather than the ARG_CS(object) constructor, so its fields
        /// hold exactly these values.
        /// </summary>
        public RyzenZen5.ARG_CS pvar = new RyzenZen5.ARG_CS
        {
            uFuncInde = 12,
            param1 = "1",
            param2 = "22",
            param3 = "333",
            param4 = "4444"
        };

        /// <summary>
        /// Returns true in every case: native setup failures are neither reported in the result nor
        /// rethrown.
        /// </summary>
        public override bool GetInfo()
        {
            uint num = 0U;
            uint num2 = 0U;
            // The next lines combine the two outputs with num2 as the high half and num as the low
            // half of one 64-bit value.
            WinIO.RDMSR(3221291096U, ref num, ref num2);
            // Keeping the low 16 bits of the high half and clearing the low 20 bits of the low
            // half yields a 1 MiB-aligned address below 2^48; for example, num2 = 0 and num =
            // 0xE0012345 give Mmiocfgbase = 0xE0000000.
            num2 &= 65535U;
            num &= 4293918720U;
            Mmiocfgbase = ((ulong)num2 << 32) + num;
            // Replaces any earlier table and, through new OCMode(0), sets up the shared OCMode
            // sections before any mode flag is read.
            pmdata = new PMTable(0);
            // The empty catch hides every exception from both native calls.
            try
            {
                InstallAMDDriver();
                Platform_Init();
            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// Not wrapped in try, so a missing DLL or entry point surfaces here as an exception.
        /// </summary>
        public override void AMDPlatformUnInit()
        {
            Platform_UnInit();
        }

        /// <summary>
        /// BCLK is not used; both values come from the refreshed native table.
        /// </summary>
        public override void ShowQCLK(double BCLK)
        {
            // Refreshes pmdata in place before either value is read, so both come from the same
            // snapshot.
            GetPMTableDataX(this.pvar, ref this.pmdata);
            // Throws if the native call left dCurrentFreq null or empty.
            MainWindow.MainWin.cpu.realCPUFrequency = this.pmdata.stFreqData.dCurrentFreq[0];
            // The cast applies to the float before doubling, so the fraction is dropped first:
            // 2999.9 becomes 2999 and QCLK becomes 5998.
            QCLK = (uint)this.pmdata.stPMData.stPowerMonitorData.fMEMCLKP0Freq * 2U;
        }

        public override void CheckXTUreboot()
        {

        }
    }
}
