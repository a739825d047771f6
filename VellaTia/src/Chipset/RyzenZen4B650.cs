/*
 * Reads and controls this platform through a native library and through direct MSR, memory and PCI
 * register access. GetInfo finds a memory-mapped config base from an MSR and reads a reference
 * clock from it. It then starts the library and fills the shared fields with memory-profile
 * labels, the overclock mode and fused limits. ShowQCLK refreshes the same pmdata buffer on each
 * call and copies power, current, voltage and clock readings onto MainWindow.MainWin.cpu. The
 * nested structs mirror native layouts that the library fills by reference, and two of them expose
 * bit fields through BitVector32 sections, which only hold their real positions after one of those
 * structs has been constructed.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace VellaTia.Chipset
{
    /// <summary>
    /// Implements the Chipset overrides for this platform; the state shared between calls is the
    /// pmdata snapshot plus the base-class fields that GetInfo sets.
    /// </summary>
    public class RyzenZen4B650 : Chipset
    {
        /// <summary>
        /// The entry points below come from RMCLI.dll with the Cdecl convention and ANSI strings;
        /// structs passed by ref are copied to native memory and back, so every layout here must
        /// match the native definition field for field.
        /// </summary>
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool InstallAMDDriver();
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool Platform_Init();
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Platform_UnInit();
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetPMTableDataX(ARG_CS var, ref PMTable pmdata);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetPerformanceOfCoreX(ARG_CS var, ref CORE_PERFORMANCE coreperformance);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetMinMaxStepBufferX(ARG_CS var, ref MinMaxStepInfo MinMaxStep);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetOverclockFreqAllCoresX(uint freq);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCurrentVoltage_2X(float cpu0, float cpu1);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPPTLimitX(uint ppt);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPPTLimit_BIOSX(uint ppt);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetTDCLimitX(uint tdc);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetTDCLimit_BIOSX(uint ppt);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetEDCLimitX(uint edc);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetEDCLimit_BIOSX(uint ppt);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisableOverclockingX(int clocktype);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetMemoryOCModeX(ref uint uEXPOMode, ref uint uProfile);
        [DllImport("RMCLI.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetEXPOProfileInfoX(ref EXPOData expoprofile0, ref EXPOData expoprofile1);
        /// <summary>
        /// GetInfo creates this shared buffer, and GetPMTableDataX overwrites it in GetInfo and in
        /// every ShowQCLK call. GetAMDData hands out a boxed copy of it.
        /// </summary>
        public PMTable pmdata;
        /// <summary>
        /// Two CORE_PERFORMANCE entries, created in GetInfo with all bits zero.
        /// </summary>
        public CORE_PERFORMANCE[] performanceofcore;
        /// <summary>
        /// Fixed argument block passed unchanged to every GetPMTableDataX call in this class; each
        /// string must fit the 32-character inline buffers of ARG_CS.
        /// </summary>
        public ARG_CS pvar = new ARG_CS
        {
            uFuncInde = 12,
            param1 = "1",
            param2 = "22",
            param3 = "333",
            param4 = "4444"
        };
        /// <summary>
        /// Sequential with Pack 1, so the native side sees a 4-byte uint followed directly by four
        /// 32-byte ANSI buffers, 132 bytes in all. ByValTStr keeps room for the terminating null,
        /// so each param holds at most 31 characters and longer strings are cut.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ARG_CS
        {
            /// <summary>
            /// The argument is ignored; the constructor exists so a struct can be made with every
            /// string set to "0" instead of null.
            /// </summary>
            public ARG_CS(object _obj)
            {
                uFuncInde = 0u;
                param1 = "0";
                param2 = "0";
                param3 = "0";
                param4 = "0";
            }
            public uint uFuncInde;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param4;
        }

        /// <summary>
        /// Views a 32-bit word through chained sections: uAuto is bit 0, uManual bit 1, uPBOMode
        /// bit 2 and uAutoOverclocking bit 3. uEcoMode takes bits 4-5 because CreateSection(3)
        /// needs two bits, and uDefault_IRM is bit 6. For example a raw value of 0x14 reads as
        /// uPBOMode 1 and uEcoMode 1, all others 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        public struct OCMode
        {
            [FieldOffset(0)]
            public BitVector32 uOCMode;
            /// <summary>
            /// The sections are static and assigned only in the constructor. Until some OCMode has
            /// been constructed they keep their default, which reads every property as 0; new
            /// PMTable(0) in GetInfo constructs one.
            /// </summary>
            private static BitVector32.Section _uAuto;
            private static BitVector32.Section _uManual;
            private static BitVector32.Section _uPBOMode;
            private static BitVector32.Section _uAutoOverclocking;
            private static BitVector32.Section _uEcoMode;
            private static BitVector32.Section _uDefault_IRM;
            /// <summary>
            /// Rebuilds the shared sections on each call, always to the same layout, then loads the
            /// raw bits from foo.
            /// </summary>
            public OCMode(uint foo)
            {
                _uAuto = BitVector32.CreateSection(1);
                // Passing the previous section places each new one directly above it, so the order
                // of these calls fixes the bit positions.
                _uManual = BitVector32.CreateSection(1, RyzenZen4B650.OCMode._uAuto);
                _uPBOMode = BitVector32.CreateSection(1, RyzenZen4B650.OCMode._uManual);
                _uAutoOverclocking = BitVector32.CreateSection(1, RyzenZen4B650.OCMode._uPBOMode);
                _uEcoMode = BitVector32.CreateSection(3, RyzenZen4B650.OCMode._uAutoOverclocking);
                _uDefault_IRM = BitVector32.CreateSection(1, RyzenZen4B650.OCMode._uEcoMode);
                uOCMode = new BitVector32((int)foo);
            }
            public uint uAuto
            {
                get => (uint)uOCMode[_uAuto];
                set => uOCMode[_uAuto] = (int)value;
            }
            public uint uManual
            {
                get => (uint)uOCMode[_uManual];
                set => uOCMode[_uManual] = (int)value;
            }
            public uint uPBOMode
            {
                get => (uint)this.uOCMode[_uPBOMode];
                set => uOCMode[_uPBOMode] = (int)value;
            }
            public uint uAutoOverclocking
            {
                get => (uint)this.uOCMode[_uAutoOverclocking];
                set => uOCMode[_uAutoOverclocking] = (int)value;
            }
            public uint uEcoMode
            {
                get => (uint)this.uOCMode[_uEcoMode];
                set => uOCMode[_uEcoMode] = (int)value;
            }
            public uint uDefault_IRM
            {
                get => (uint)this.uOCMode[_uDefault_IRM];
                set => uOCMode[_uDefault_IRM] = (int)value;
            }
        }

        /// <summary>
        /// No StructLayout attribute is given, so C# lays it out sequentially. GetPMTableDataX
        /// fills it by reference, so the native struct must use the same field order and packing.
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
            public double dCPUTelemetryVoltage;
            public double dCPUTelemetryVoltage_1;
            public double dPeakCoreVoltage;
            public double dPeakCoreVoltage_1;
            public uint CCDs;
            /// <summary>
            /// The argument is ignored. Constructing eMode here also sets the static OCMode
            /// sections; stFreqData keeps null arrays until the native call fills them.
            /// </summary>
            public PMTable(int foo)
            {
                stPMData = new PowerMonitor();
                eMode = new OCMode(0u);
                stFreqData = new EffectiveFreqData();
                dCPUVoltage = 0;
                dSocVoltage = 0;
                dTemperature = 0;
                dAvgCoreVoltage = 0;
                dPeakSpeed = 0;
                dVDD_MISC = 0;
                dCPUTelemetryVoltage = 0;
                dCPUTelemetryVoltage_1 = 0;
                dPeakCoreVoltage = 0;
                dPeakCoreVoltage_1 = 0;
                CCDs = 0u;
            }
        }
        /// <summary>
        /// Splits a 32-bit word into eight 4-bit sections, since CreateSection(15) needs four bits,
        /// running from uFastestCore at bits 0-3 up to uEighthFastest at bits 28-31. A raw value of
        /// 0x52 gives uFastestCore 2 and uSecondFastestCore 5, the rest 0. As with OCMode, the
        /// properties read 0 until a CORE_PERFORMANCE has been constructed.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        public struct CORE_PERFORMANCE
        {
            [FieldOffset(0)]
            public BitVector32 uVal;
            private static BitVector32.Section _uFastestCore;
            private static BitVector32.Section _uSecondFastestCore;
            private static BitVector32.Section _uThirdFastestCore;
            private static BitVector32.Section _uFourthFastestCore;
            private static BitVector32.Section _uFifthFastestCore;
            private static BitVector32.Section _uSixthFastestCore;
            private static BitVector32.Section _uSeventhFastestCore;
            private static BitVector32.Section _uEighthFastest;
            public CORE_PERFORMANCE(uint foo)
            {
                _uFastestCore = BitVector32.CreateSection(15);
                _uSecondFastestCore = BitVector32.CreateSection(15, RyzenZen4B650.CORE_PERFORMANCE._uFastestCore);
                _uThirdFastestCore = BitVector32.CreateSection(15, RyzenZen4B650.CORE_PERFORMANCE._uSecondFastestCore);
                _uFourthFastestCore = BitVector32.CreateSection(15, RyzenZen4B650.CORE_PERFORMANCE._uThirdFastestCore);
                _uFifthFastestCore = BitVector32.CreateSection(15, RyzenZen4B650.CORE_PERFORMANCE._uFourthFastestCore);
                _uSixthFastestCore = BitVector32.CreateSection(15, RyzenZen4B650.CORE_PERFORMANCE._uFifthFastestCore);
                _uSeventhFastestCore = BitVector32.CreateSection(15, RyzenZen4B650.CORE_PERFORMANCE._uSixthFastestCore);
                _uEighthFastest = BitVector32.CreateSection(15, RyzenZen4B650.CORE_PERFORMANCE._uSeventhFastestCore);

                uVal = new BitVector32((int)foo);
            }
            public uint uFastestCore
            {
                get => (uint)uVal[_uFastestCore];
                set => uVal[_uFastestCore] = (int)value;
            }
            public uint uSecondFastestCore
            {
                get => (uint)uVal[_uSecondFastestCore];
                set => uVal[_uSecondFastestCore] = (int)value;
            }
            public uint uThirdFastestCore
            {
                get => (uint)uVal[_uThirdFastestCore];
                set => uVal[_uThirdFastestCore] = (int)value;
            }
            public uint uFourthFastestCore
            {
                get => (uint)uVal[_uFourthFastestCore];
                set => uVal[_uFourthFastestCore] = (int)value;
            }
            public uint uFifthFastestCore
            {
                get => (uint)uVal[_uFifthFastestCore];
                set => uVal[_uFifthFastestCore] = (int)value;
            }
            public uint uSixthFastestCore
            {
                get => (uint)uVal[_uSixthFastestCore];
                set => uVal[_uSixthFastestCore] = (int)value;
            }
            public uint uSeventhFastestCore
            {
                get => (uint)uVal[_uSeventhFastestCore];
                set => uVal[_uSeventhFastestCore] = (int)value;
            }
            public uint uEighthFastest
            {
                get => (uint)uVal[_uEighthFastest];
                set => uVal[_uEighthFastest] = (int)value;
            }
        }
        /// <summary>
        /// Packed with no padding: three 4-byte fields, 100 inline uints, then uBuffLen, the two
        /// bools, Reserved and uCurrentValue. The bools use default marshaling as 4-byte Win32 BOOL
        /// values, which brings the native size to 432 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MinMaxStepInfo
        {
            public int iMin;
            public uint uMax;
            public uint uStep;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public uint[] uBuffer;
            public uint uBuffLen;
            public bool bIsReadable;
            public bool bIsWritable;
            public uint Reserved;
            public uint uCurrentValue;
            /// <summary>
            /// Sets every field to zero or false and leaves uBuffer null; the argument is ignored.
            /// </summary>
            public MinMaxStepInfo(int foo)
            {
                iMin = 0;
                uMax = 0u;
                uStep = 0u;
                uBuffer = null;
                uBuffLen = 0u;
                bIsReadable = false;
                bIsWritable = false;
                Reserved = 0u;
                uCurrentValue = 0u;
            }
        }
        /// <summary>
        /// Three parallel inline arrays of 96 slots follow uLength, 768 bytes for each double array
        /// and 96 for bState, so 1636 bytes in all with Pack 1. ShowQCLK reads only
        /// dCurrentFreq[0].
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
        /// Overlays several views of the same bytes at offset 0, so the union is as large as its
        /// biggest member, PowerMonitor_Gen with 48 floats (192 bytes). A field is read by its
        /// position in whichever view is used: stCFData.fTDCFusedValue is the sixth float, so it
        /// shares its bytes with stPowerMonitorData.fTDCValue_1.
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

        /// <summary>
        /// GetInfo and ShowQCLK read only this view, so its field order decides which value each of
        /// their reads picks up.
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

        public struct VDDG
        {
            internal float VDDG_CCD;
            internal float VDDG_IOD;
        }

        /// <summary>
        /// The config base and QCLK_REF come from direct reads before the library is touched. The
        /// data buffers are built before the try so they exist even when a native call throws. The
        /// native calls then run in install, init, query order. The result is true on every path,
        /// including the catch.
        /// </summary>
        public override bool GetInfo()
        {
            uint num = 0;
            uint num2 = 0;
            // The high half keeps only bits 0-19 and the low half only bits 20-31. The high half
            // goes back up by 32 bits and the two are added to form Mmiocfgbase.
            WinIO.RDMSR(3221291096u, ref num, ref num2);
            num2 &= 1048575u;
            num &= 4293918720u;
            // Worked example: num = 0xE0000021 and num2 = 0x00100000 mask to 0xE0000000 and 0,
            // giving Mmiocfgbase 0xE0000000.
            Mmiocfgbase = ((ulong)num2 << 32) + num;
            // The value written at Mmiocfgbase + 96 decides what the read at + 100 returns; the
            // retry below changes only this write before reading again, so the write has to come
            // first.
            WinIO.SetMemory(Mmiocfgbase + 96, 31, 0, 328192u);
            num = WinIO.GetMemory(Mmiocfgbase + 100u, 15, 0);
            // A zero read counts as a miss, and the same write is repeated with 0x100000 added
            // before one more read; if that also gives 0, QCLK_REF is set to 0.
            if (num == 0)
            {
                WinIO.SetMemory(Mmiocfgbase + 96, 31, 0, 328192u + 0x100000u);
                num = WinIO.GetMemory(Mmiocfgbase + 100u, 15, 0);
            }
            QCLK_REF = num;
            // Creating pmdata and performanceofcore here also sets the static bit sections that
            // the eMode checks below rely on.
            expoprofile0 = new EXPOData(0);
            expoprofile1 = new EXPOData(0);
            pmdata = new PMTable(0);
            performanceofcore = new CORE_PERFORMANCE[] { new CORE_PERFORMANCE(0), new CORE_PERFORMANCE(0) };
            try
            {
                // The bool results of these two calls are ignored, so only a thrown exception,
                // such as a missing DLL or entry point, sends control to the catch.
                InstallAMDDriver();
                Platform_Init();
                GetMemoryOCModeX(ref uEXPOMode, ref uProfile);
                // Both values zero clears SupportEXPO; any other pair leaves the flag as it
                // already was, since it is never set to true here.
                if (uEXPOMode == 0 && uProfile == 0)
                    HardwareFeatures.Features.SupportEXPO = false;
                
                if (HardwareFeatures.Features.SupportEXPO)
                {
                    GetEXPOProfileInfoX(ref expoprofile0, ref expoprofile1);
                    // MemClock is doubled for the label, so 3000 shows as DDR6000; profile 1 is
                    // labeled only when profile 0 has a non-zero clock.
                    if (expoprofile0.MemClock != 0)
                    {
                        MemProfile0 = $"Profile0 - DDR{expoprofile0.MemClock * 2} CL{expoprofile0.Tcl}";
                        if (expoprofile1.MemClock != 0)
                            MemProfile1 = $"Profile1 - DDR{expoprofile1.MemClock * 2} CL{expoprofile1.Tcl}";
                    }
                }

                // First fill of pmdata. CCDs, the mode bits and the fused limits are taken from
                // this one snapshot, and ShowQCLK does not copy them again.
                GetPMTableDataX(pvar, ref pmdata);
                MainWindow.MainWin.cpu.CCDs = pmdata.CCDs;
                // Checks run in a fixed order and the first set bit wins, so a word with both
                // uAuto and uManual set maps to Default. uAutoOverclocking maps to PBO like
                // uPBOMode. uEcoMode and uDefault_IRM are not checked, so a word with only those
                // bits set falls through to Default.
                if (pmdata.eMode.uAuto > 0)
                    HardwareFeatures.Features.OCMode = HardwareFeatures.Features.ControlMode.Default;
                else
                if (pmdata.eMode.uPBOMode > 0)
                    HardwareFeatures.Features.OCMode = HardwareFeatures.Features.ControlMode.PBO;
                else
                if (pmdata.eMode.uAutoOverclocking > 0)
                    HardwareFeatures.Features.OCMode = HardwareFeatures.Features.ControlMode.PBO;
                else
                if (pmdata.eMode.uManual > 0)
                    HardwareFeatures.Features.OCMode = HardwareFeatures.Features.ControlMode.Manual;
                else HardwareFeatures.Features.OCMode = HardwareFeatures.Features.ControlMode.Default;
                // Fused limits come from the union's general view; fTDCFusedValue and
                // fEDCFusedValue become the TDC and EDC fused limits.
                MainWindow.MainWin.cpu.PPTFusedLimit = pmdata.stPMData.stPowerMonitorData.fPPTFusedLimit;
                MainWindow.MainWin.cpu.TDCFusedLimit = pmdata.stPMData.stPowerMonitorData.fTDCFusedValue;
                MainWindow.MainWin.cpu.EDCFusedLimit = pmdata.stPMData.stPowerMonitorData.fEDCFusedValue;
            }
            catch (Exception)
            {
                // Any exception from the library leaves the mode at Default; values assigned
                // before the throw keep what they were given.
                HardwareFeatures.Features.OCMode = HardwareFeatures.Features.ControlMode.Default;
            }
            return true;
        }

        /// <summary>
        /// Boxing copies the struct, so changes to the returned object do not reach pmdata, though
        /// the arrays inside stFreqData are still shared by reference.
        /// </summary>
        public override void GetAMDData(out object obj)
        {
            obj = pmdata;
        }

        /// <summary>
        /// Counterpart of Platform_Init, which GetInfo calls.
        /// </summary>
        public override void AMDPlatformUnInit()
        {
            Platform_UnInit();
        }

        /// <summary>
        /// Works through an indirect register pair: writing a register address to PCI offset 196
        /// selects it, and offset 200 then reads or writes its contents. Every access below is such
        /// a select-then-access pair, so the two halves of a pair cannot be split or reordered.
        /// </summary>
        internal uint GetHSMP(uint cmd, uint arg0 = 0u, uint arg1 = 0u, uint arg2 = 0u, uint arg3 = 0u, uint arg4 = 0u, uint arg5 = 0u, uint arg6 = 0u, uint arg7 = 0u)
        {
            uint[] reg = new uint[6];
            try
            {
                uint addr = 0u;
                // The register that is polled below is cleared before the command is sent, so the
                // wait loop only ends on a fresh non-zero value.
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b10980);
                WinIO.SetPCI(addr, 0u, 0u, 200, 0u);
                // The eight arguments go to consecutive registers four bytes apart, from 0x3b109e0
                // to 0x3b109fc.
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109e0);
                WinIO.SetPCI(addr, 0u, 0u, 200, arg0);
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109e4);
                WinIO.SetPCI(addr, 0u, 0u, 200, arg1);
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109e8);
                WinIO.SetPCI(addr, 0u, 0u, 200, arg2);
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109ec);
                WinIO.SetPCI(addr, 0u, 0u, 200, arg3);
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109f0);
                WinIO.SetPCI(addr, 0u, 0u, 200, arg4);
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109f4);
                WinIO.SetPCI(addr, 0u, 0u, 200, arg5);
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109f8);
                WinIO.SetPCI(addr, 0u, 0u, 200, arg6);
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109fc);
                WinIO.SetPCI(addr, 0u, 0u, 200, arg7);

                // Writing cmd comes after all arguments are in place.
                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b10934);
                WinIO.SetPCI(addr, 0u, 0u, 200, cmd);

                WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b10980);
                // Spins with no limit until the selected register reads non-zero.
                uint num;
                do
                    num = WinIO.GetPCI(addr, 0u, 0u, 200);
                while (num == 0);
                // Reads six registers back from the argument area; for example num2 = 5 selects
                // 0x3b109e0 + 20 = 0x3b109f4. Only the first value is returned.
                for (uint num2 = 0u; num2 < reg.Length; num2++)
                {
                    WinIO.SetPCI(addr, 0u, 0u, 196, 0x3b109e0 + num2 * 4u);
                    reg[num2] = WinIO.GetPCI(addr, 0u, 0u, 200);
                }
                return reg[0];
            }
            catch
            {
                // Any exception yields 0, the same value as a zero response.
                return 0;
            }
        }

        public override void ShowQCLK(double BCLK)
        {
            // Each call overwrites the whole pmdata snapshot, including any limit overrides left
            // from the previous call.
            GetPMTableDataX(pvar, ref pmdata);
            MainWindow.MainWin.cpu.VDDCR_CPU_POWER = pmdata.stPMData.stPowerMonitorData.fVDDCR_CPU_POWER;
            MainWindow.MainWin.cpu.VDDCR_SOC_POWER = pmdata.stPMData.stPowerMonitorData.fVDDCR_SOC_POWER;
            MainWindow.MainWin.cpu.VDDCR_CPU0Voltage = pmdata.dPeakCoreVoltage;
            MainWindow.MainWin.cpu.VDDCR_CPU1Voltage = pmdata.dPeakCoreVoltage_1;

            // In Manual mode the shown limits are replaced with fixed values of 1000, 300 and 340.
            // They are written only into pmdata, not to the hardware, and GetAMDData returns them
            // until the next refresh.
            if (HardwareFeatures.Features.OCMode == HardwareFeatures.Features.ControlMode.Manual)
            {
                pmdata.stPMData.stPowerMonitorData.fPPTLimit = 1000;
                pmdata.stPMData.stPowerMonitorData.fTDCLimit = 300;
                pmdata.stPMData.stPowerMonitorData.fEDCLimit = 340;
            }

            MainWindow.MainWin.cpu.PPTCurrentLimit = pmdata.stPMData.stPowerMonitorData.fPPTLimit;
            // Each percentage is value * 100 / limit, so a PPT value of 88 against a limit of 200
            // gives 44. These are float divisions, so a zero limit yields Infinity or NaN rather
            // than an exception.
            MainWindow.MainWin.cpu.PPTPercentValue = (float)(pmdata.stPMData.stPowerMonitorData.fPPTValue * 100 / pmdata.stPMData.stPowerMonitorData.fPPTLimit);
            MainWindow.MainWin.cpu.PPTCurrentValue = pmdata.stPMData.stPowerMonitorData.fPPTValue;
            MainWindow.MainWin.cpu.TDCCurrentLimit = pmdata.stPMData.stPowerMonitorData.fTDCLimit;
            MainWindow.MainWin.cpu.TDCPercentValue = (float)(pmdata.stPMData.stPowerMonitorData.fTDCValue * 100 / pmdata.stPMData.stPowerMonitorData.fTDCLimit);
            MainWindow.MainWin.cpu.TDCCurrentValue = pmdata.stPMData.stPowerMonitorData.fTDCValue;
            MainWindow.MainWin.cpu.EDCCurrentLimit = pmdata.stPMData.stPowerMonitorData.fEDCLimit;
            MainWindow.MainWin.cpu.EDCPercentValue = (float)(pmdata.stPMData.stPowerMonitorData.fEDCValue * 100 / pmdata.stPMData.stPowerMonitorData.fEDCLimit);
            MainWindow.MainWin.cpu.EDCCurrentValue = pmdata.stPMData.stPowerMonitorData.fEDCValue;
            // Only the first slot of the 96-entry current-frequency array is shown; the array
            // exists once GetPMTableDataX has filled stFreqData.
            MainWindow.MainWin.cpu.realCPUFrequency = pmdata.stFreqData.dCurrentFreq[0];
            // The cast binds before the multiplication, so the fraction is dropped first: 2999.6
            // becomes 2999 and QCLK becomes 5998.
            QCLK = (uint)pmdata.stPMData.stPowerMonitorData.fMEMCLKP0Freq * 2;
        }

        /// <summary>
        /// The override has no body, so the call does nothing for this chipset.
        /// </summary>
        public override void CheckXTUreboot()
        {
        }
    }
}
