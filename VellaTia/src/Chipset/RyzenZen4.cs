/*
 * Reads a memory-clock reference from hardware and marks the fastest core of each of two CCDs on
 * the CPU page, using structs laid out to match RMCLI.dll. GetInfo builds Mmiocfgbase from an MSR,
 * does a write-then-read through WinIO to derive QCLK_REF, and allocates pmdata and
 * performanceofcore. ShowQCLK later scales QCLK_REF by the main window's realBCLK. GetAMDX must
 * run after GetInfo: it fills performanceofcore through native calls and then edits
 * CPUPage.cpupage.CoreStrtxtblock. AMDPlatformUnInit releases what the Platform_Init call inside
 * GetAMDX set up.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace VellaTia.Chipset
{
    public class RyzenZen4: Chipset
    {
        /// <summary>
        /// GetInfo creates this zeroed through PMTable(0). GetPMTableDataX is the import that fills
        /// a PMTable passed by ref.
        /// </summary>
        public RyzenZen4.PMTable pmdata;
        /// <summary>
        /// GetInfo creates both entries; before GetInfo runs the array is null. Index 0 receives
        /// the query with param1 "0" (CCD 0), and index 1 the query with param1 "1" (CCD 1).
        /// </summary>
        public RyzenZen4.CORE_PERFORMANCE[] performanceofcore;

        /// <summary>
        /// Every RMCLI.dll import uses cdecl and ANSI strings. The DLL is loaded on the first call,
        /// and a missing DLL or entry point throws at that call.
        /// </summary>
        [DllImport ( "RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi )]
        public static extern bool InstallAMDDriver ();

        [DllImport ( "RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi )]
        public static extern bool Platform_Init ();

        [DllImport ( "RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi )]
        public static extern void Platform_UnInit ();

        [DllImport ( "RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi )]
        public static extern void GetPMTableDataX ( RyzenZen4.ARG_CS var, ref RyzenZen4.PMTable pmdata );

        [DllImport ( "RMCLI.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi )]
        public static extern void GetPerformanceOfCoreX ( RyzenZen4.ARG_CS var, ref RyzenZen4.CORE_PERFORMANCE coreperformance );

        /// <summary>
        /// Preset argument block with function index 12. Each string is copied into a fixed 32-char
        /// buffer when it is marshalled.
        /// </summary>
        public RyzenZen4.ARG_CS pvar = new RyzenZen4.ARG_CS ()
        {
          uFuncInde = 12U,
          param1 = "1",
          param2 = "22",
          param3 = "333",
          param4 = "4444"
        };

        public RyzenZen4 ()
        {
        }

        /// <summary>
        /// Always returns true, so a failed MSR read or memory access is not reported through the
        /// result.
        /// </summary>
        public override bool GetInfo ()
        {
            uint uVal1_Hi = 0;
            uint uVal1_Low = 0;
            WinIO.RDMSR(0xC0010058u, ref uVal1_Hi, ref uVal1_Low);
            // RDMSR fills the low half first, so uVal1_Hi holds bits 0..31 (kept from bit 20) and
            // uVal1_Low bits 32..63 (kept to bit 47), which go back up by 32 bits.
            uVal1_Low &= 0xFFFF;
            uVal1_Hi &= 0xFFF00000u;
            // Example: uVal1_Low 0x1 and uVal1_Hi 0xE0000000 give 0x1_E000_0000. The two parts
            // occupy separate bits, so the addition acts as a bitwise OR.
            Mmiocfgbase = ((ulong)uVal1_Low << 32) + uVal1_Hi;
            // Writes bits 31..0 at offset 0x60 and only then reads bits 15..0 at offset 0x64. The
            // read comes after the write, so the pair must stay in this order.
            WinIO.SetMemory(Mmiocfgbase+0x60, 31, 0, 0x50200);
            uint dat = WinIO.GetMemory(Mmiocfgbase+0x64, 15, 0);
            // A zero read triggers exactly one retry, whose write value differs from the first
            // only in bit 20 (0x150200 − 0x50200 = 0x100000). If the retry also reads zero, dat
            // stays 0.
            if (dat == 0)
            {
                WinIO.SetMemory(Mmiocfgbase + 0x60, 31, 0, 0x150200);
                dat = WinIO.GetMemory(Mmiocfgbase + 0x64, 15, 0);
            }
            // Integer division truncates: dat 3000 gives QCLK_REF 60, and dat 49 gives 0. A zero
            // QCLK_REF makes ShowQCLK produce 0.
            QCLK_REF = dat/50;
            // PMTable(0) also runs OCMode's constructor, which sets OCMode's shared bit sections.
            pmdata =new RyzenZen4.PMTable(0);
            // The CORE_PERFORMANCE(uint) constructor must run before uFastestCore is read, because
            // it sets the shared static sections. Without them a default Section has mask 0, and
            // every getter returns 0.
            performanceofcore = new RyzenZen4.CORE_PERFORMANCE[2] { new RyzenZen4.CORE_PERFORMANCE(0), new RyzenZen4.CORE_PERFORMANCE(0) }; 

            return true;
        }

        /// <summary>
        /// Loads the driver, initialises the platform, asks for the core ranking of each CCD, and
        /// marks each fastest core on the CPU page. Without GetInfo first, indexing the null
        /// performanceofcore throws inside the try and nothing is marked.
        /// </summary>
        public override void GetAMDX ()
        {
            // Any exception here, from DLL loading to an out-of-range index, ends the method
            // silently. Changes already made to the text blocks stay in place.
            try
            {
                RyzenZen4.InstallAMDDriver ();
                RyzenZen4.Platform_Init ();
                // Function index 65 with param1 "0" ranks CCD 0, and the native call overwrites
                // the whole 32-bit uVal of element 0 in place.
                RyzenZen4.GetPerformanceOfCoreX ( new RyzenZen4.ARG_CS ()
                {
                    uFuncInde = 65U,
                    param1 = "0"
                }, ref this.performanceofcore [ 0 ] );
                RyzenZen4.GetPerformanceOfCoreX ( new RyzenZen4.ARG_CS ()
                {
                    uFuncInde = 65U,
                    param1 = "1"
                }, ref this.performanceofcore [ 1 ] );
                // uFastestCore is 4 bits, so the index is 0..15. Each call adds one more "*" and
                // attaches one more pair of handlers, so repeated calls stack both.
                CPUPage.cpupage.CoreStrtxtblock [ (int) this.performanceofcore [ 0 ].uFastestCore ].Text = "*" + CPUPage.cpupage.CoreStrtxtblock [ (int) this.performanceofcore [ 0 ].uFastestCore ].Text;
                CPUPage.cpupage.CoreStrtxtblock [ (int) this.performanceofcore [ 0 ].uFastestCore ].Tag = ( object ) "Fastest Core of CCD 0";
                CPUPage.cpupage.CoreStrtxtblock [ (int) this.performanceofcore [ 0 ].uFastestCore ].MouseEnter += new MouseEventHandler ( CPUPage.cpupage.CoreHelpTag_MouseEnter );
                CPUPage.cpupage.CoreStrtxtblock [ (int) this.performanceofcore [ 0 ].uFastestCore ].MouseLeave += new MouseEventHandler ( CPUPage.cpupage.CoreHelpTag_MouseLeave );
                // CCD 1's cores start at text block 8, so a fastest core of 3 marks block 11. An
                // index past the end of CoreStrtxtblock throws and is swallowed, and CCD 0's
                // marking remains.
                CPUPage.cpupage.CoreStrtxtblock [8 + (int) this.performanceofcore [1].uFastestCore].Text = "*" + CPUPage.cpupage.CoreStrtxtblock [8 + (int) this.performanceofcore [1].uFastestCore].Text;
                CPUPage.cpupage.CoreStrtxtblock [8 + (int) this.performanceofcore [1].uFastestCore].Tag = (object) "Fastest Core of CCD 1";
                CPUPage.cpupage.CoreStrtxtblock [8 + (int) this.performanceofcore [1].uFastestCore].MouseEnter += new MouseEventHandler ( CPUPage.cpupage.CoreHelpTag_MouseEnter );
                CPUPage.cpupage.CoreStrtxtblock [8 + (int) this.performanceofcore [1].uFastestCore].MouseLeave += new MouseEventHandler ( CPUPage.cpupage.CoreHelpTag_MouseLeave );
            }
            catch ( Exception ex )
            {
            }
        }

        /// <summary>
        /// Releases what Platform_Init in GetAMDX set up, so call it after the last native query.
        /// </summary>
        public override void AMDPlatformUnInit () => RyzenZen4.Platform_UnInit ();

        /// <summary>
        /// Ignores the BCLK argument and uses MainWindow.MainWin.cpu.realBCLK instead. For example,
        /// realBCLK 100000 and QCLK_REF 60 give 100 × 60 = 6000, and the cast drops any fraction.
        /// </summary>
        public override void ShowQCLK ( double BCLK ) => QCLK = ( uint ) ( MainWindow.MainWin.cpu.realBCLK / 1000.0 * QCLK_REF );

        public override void CheckXTUreboot ()
        {
        }

        /// <summary>
        /// Pack 1 with sequential layout gives a 132-byte block: a 4-byte uFuncInde followed by
        /// four 32-byte ANSI buffers.
        /// </summary>
        [StructLayout (LayoutKind.Sequential, Pack = 1)]
        public struct ARG_CS
        {
            public uint uFuncInde;
            /// <summary>
            /// ByValTStr with SizeConst 32 holds at most 31 characters plus the terminating null,
            /// and longer strings are cut.
            /// </summary>
            [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param1;
            [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param2;
            [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param3;
            [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 32)]
            public string param4;

            /// <summary>
            /// The argument is ignored: every parameter starts as "0" and the function index as 0.
            /// </summary>
            public ARG_CS ( object _obj )
            {
                this.uFuncInde = 0U;
                this.param1 = "0";
                this.param2 = "0";
                this.param3 = "0";
                this.param4 = "0";
            }
        }

        /// <summary>
        /// Packs the mode flags into one BitVector32. uAuto is bit 0, uManual bit 1, uPBOMode bit
        /// 2, uAutoOverclocking bit 3, and uEcoMode is bits 4..5 with values 0..3.
        /// </summary>
        [StructLayout (LayoutKind.Explicit, Size = 1)]
        public struct OCMode
        {
            [FieldOffset (0)]
            public BitVector32 uOCMode;
            /// <summary>
            /// The sections are static and shared by all instances, and only the constructor sets
            /// them. Each construction reassigns the same values.
            /// </summary>
            private static BitVector32.Section _uAuto;
            private static BitVector32.Section _uManual;
            private static BitVector32.Section _uPBOMode;
            private static BitVector32.Section _uAutoOverclocking;
            private static BitVector32.Section _uEcoMode;

            /// <summary>
            /// Example: foo 0x25 (bits 0, 2 and 5) gives uAuto 1, uManual 0, uPBOMode 1,
            /// uAutoOverclocking 0 and uEcoMode 2. The unchecked cast to int keeps the bit pattern,
            /// so bit 31 becomes the sign bit.
            /// </summary>
            public OCMode ( uint foo )
            {
                RyzenZen4.OCMode._uAuto = BitVector32.CreateSection ( 1 );
                RyzenZen4.OCMode._uManual = BitVector32.CreateSection ( 1, RyzenZen4.OCMode._uAuto );
                RyzenZen4.OCMode._uPBOMode = BitVector32.CreateSection ( 1, RyzenZen4.OCMode._uManual );
                RyzenZen4.OCMode._uAutoOverclocking = BitVector32.CreateSection ( 1, RyzenZen4.OCMode._uPBOMode );
                RyzenZen4.OCMode._uEcoMode = BitVector32.CreateSection ( 3, RyzenZen4.OCMode._uAutoOverclocking );
                this.uOCMode = new BitVector32 ( ( int ) foo );
            }

            public uint uAuto
            {
                // Getters cast the section's int back to uint. Setters replace only that section's
                // bits in uOCMode and leave the other flags unchanged.
                get => ( uint ) this.uOCMode [ RyzenZen4.OCMode._uAuto ];
                set => this.uOCMode [ RyzenZen4.OCMode._uAuto ] = ( int ) value;
            }

            public uint uManual
            {
                get => ( uint ) this.uOCMode [ RyzenZen4.OCMode._uManual ];
                set => this.uOCMode [ RyzenZen4.OCMode._uManual ] = ( int ) value;
            }

            public uint uPBOMode
            {
                get => ( uint ) this.uOCMode [ RyzenZen4.OCMode._uPBOMode ];
                set => this.uOCMode [ RyzenZen4.OCMode._uPBOMode ] = ( int ) value;
            }

            public uint uAutoOverclocking
            {
                get => ( uint ) this.uOCMode [ RyzenZen4.OCMode._uAutoOverclocking ];
                set => this.uOCMode [ RyzenZen4.OCMode._uAutoOverclocking ] = ( int ) value;
            }

            public uint uEcoMode
            {
                get => ( uint ) this.uOCMode [ RyzenZen4.OCMode._uEcoMode ];
                set => this.uOCMode [ RyzenZen4.OCMode._uEcoMode ] = ( int ) value;
            }
        }

        /// <summary>
        /// GetPMTableDataX fills this aggregate: a power-monitor union, mode bits, frequency arrays
        /// and six doubles. It has no StructLayout attribute, so it uses the default sequential
        /// layout.
        /// </summary>
        public struct PMTable
        {
            public RyzenZen4.PowerMonitor stPMData;
            public RyzenZen4.OCMode eMode;
            public RyzenZen4.EffectiveFreqData stFreqData;
            public double dCPUVoltage;
            public double dSocVoltage;
            public double dTemperature;
            public double dAvgCoreVoltage;
            public double dPeakSpeed;
            public double dVDD_MISC;

            /// <summary>
            /// The argument is ignored and all numbers start at 0. stFreqData's three arrays stay
            /// null, because new EffectiveFreqData() allocates none.
            /// </summary>
            public PMTable ( int foo )
            {
                this.stPMData = new RyzenZen4.PowerMonitor ();
                this.eMode = new RyzenZen4.OCMode ( 0U );
                this.stFreqData = new RyzenZen4.EffectiveFreqData ();
                this.dCPUVoltage = 0.0;
                this.dSocVoltage = 0.0;
                this.dTemperature = 0.0;
                this.dAvgCoreVoltage = 0.0;
                this.dPeakSpeed = 0.0;
                this.dVDD_MISC = 0.0;
            }
        }

        /// <summary>
        /// Eight 4-bit sections fill all 32 bits, with the first rank in bits 0..3, the second in
        /// 4..7, and so on up to the eighth in 28..31. Example: uVal 0x00000053 gives uFastestCore
        /// 3 and uSecondFastestCore 5.
        /// </summary>
        [StructLayout (LayoutKind.Explicit, Size = 1)]
        public struct CORE_PERFORMANCE
        {
            [FieldOffset (0)]
            public BitVector32 uVal;
            /// <summary>
            /// Static sections shared by every instance. Only the constructor sets them, so until
            /// one CORE_PERFORMANCE(uint) has run, every getter reads 0.
            /// </summary>
            private static BitVector32.Section _uFastestCore;
            private static BitVector32.Section _uSecondFastestCore;
            private static BitVector32.Section _uThirdFastestCore;
            private static BitVector32.Section _uFourthFastestCore;
            private static BitVector32.Section _uFifthFastestCore;
            private static BitVector32.Section _uSixthFastestCore;
            private static BitVector32.Section _uSeventhFastestCore;
            private static BitVector32.Section _uEighthFastest;

            /// <summary>
            /// The argument becomes the initial bit pattern. GetInfo passes 0, and the native query
            /// later replaces it.
            /// </summary>
            public CORE_PERFORMANCE ( uint foo )
            {
                RyzenZen4.CORE_PERFORMANCE._uFastestCore = BitVector32.CreateSection ( 15 );
                RyzenZen4.CORE_PERFORMANCE._uSecondFastestCore = BitVector32.CreateSection ( 15, RyzenZen4.CORE_PERFORMANCE._uFastestCore );
                RyzenZen4.CORE_PERFORMANCE._uThirdFastestCore = BitVector32.CreateSection ( 15, RyzenZen4.CORE_PERFORMANCE._uSecondFastestCore );
                RyzenZen4.CORE_PERFORMANCE._uFourthFastestCore = BitVector32.CreateSection ( 15, RyzenZen4.CORE_PERFORMANCE._uThirdFastestCore );
                RyzenZen4.CORE_PERFORMANCE._uFifthFastestCore = BitVector32.CreateSection ( 15, RyzenZen4.CORE_PERFORMANCE._uFourthFastestCore );
                RyzenZen4.CORE_PERFORMANCE._uSixthFastestCore = BitVector32.CreateSection ( 15, RyzenZen4.CORE_PERFORMANCE._uFifthFastestCore );
                RyzenZen4.CORE_PERFORMANCE._uSeventhFastestCore = BitVector32.CreateSection ( 15, RyzenZen4.CORE_PERFORMANCE._uSixthFastestCore );
                RyzenZen4.CORE_PERFORMANCE._uEighthFastest = BitVector32.CreateSection ( 15, RyzenZen4.CORE_PERFORMANCE._uSeventhFastestCore );
                this.uVal = new BitVector32 ( ( int ) foo );
            }

            /// <summary>
            /// GetAMDX reads this as an index into CoreStrtxtblock, with a range of 0..15.
            /// </summary>
            public uint uFastestCore
            {
                get => ( uint ) this.uVal [ RyzenZen4.CORE_PERFORMANCE._uFastestCore ];
                set => this.uVal [ RyzenZen4.CORE_PERFORMANCE._uFastestCore ] = ( int ) value;
            }

            public uint uSecondFastestCore
            {
                get => ( uint ) this.uVal [ RyzenZen4.CORE_PERFORMANCE._uSecondFastestCore ];
                set => this.uVal [ RyzenZen4.CORE_PERFORMANCE._uSecondFastestCore ] = ( int ) value;
            }

            public uint uThirdFastestCore
            {
                get => ( uint ) this.uVal [ RyzenZen4.CORE_PERFORMANCE._uThirdFastestCore ];
                set => this.uVal [ RyzenZen4.CORE_PERFORMANCE._uThirdFastestCore ] = ( int ) value;
            }

            public uint uFourthFastestCore
            {
                get => ( uint ) this.uVal [ RyzenZen4.CORE_PERFORMANCE._uFourthFastestCore ];
                set => this.uVal [ RyzenZen4.CORE_PERFORMANCE._uFourthFastestCore ] = ( int ) value;
            }

            public uint uFifthFastestCore
            {
                get => ( uint ) this.uVal [ RyzenZen4.CORE_PERFORMANCE._uFifthFastestCore ];
                set => this.uVal [ RyzenZen4.CORE_PERFORMANCE._uFifthFastestCore ] = ( int ) value;
            }

            public uint uSixthFastestCore
            {
                get => ( uint ) this.uVal [ RyzenZen4.CORE_PERFORMANCE._uSixthFastestCore ];
                set => this.uVal [ RyzenZen4.CORE_PERFORMANCE._uSixthFastestCore ] = ( int ) value;
            }

            public uint uSeventhFastestCore
            {
                get => ( uint ) this.uVal [ RyzenZen4.CORE_PERFORMANCE._uSeventhFastestCore ];
                set => this.uVal [ RyzenZen4.CORE_PERFORMANCE._uSeventhFastestCore ] = ( int ) value;
            }

            /// <summary>
            /// The top section includes bit 31, the int sign bit, but masking after the shift still
            /// yields 0..15.
            /// </summary>
            public uint uEighthFastest
            {
                get => ( uint ) this.uVal [ RyzenZen4.CORE_PERFORMANCE._uEighthFastest ];
                set => this.uVal [ RyzenZen4.CORE_PERFORMANCE._uEighthFastest ] = ( int ) value;
            }
        }

        /// <summary>
        /// Pack 1 gives a 4-byte uLength, then 96 doubles, 96 doubles and 96 bytes: 1636 bytes in
        /// all, with no padding.
        /// </summary>
        [StructLayout (LayoutKind.Sequential, Pack = 1)]
        public struct EffectiveFreqData
        {
            public uint uLength;
            /// <summary>
            /// Each array is marshalled inline as exactly 96 elements.
            /// </summary>
            [MarshalAs (UnmanagedType.ByValArray, SizeConst = 96)]
            public double[] dFreq;
            [MarshalAs (UnmanagedType.ByValArray, SizeConst = 96)]
            public double[] dCurrentFreq;
            [MarshalAs (UnmanagedType.ByValArray, SizeConst = 96)]
            public byte[] bState;
        }

        /// <summary>
        /// Every view starts at offset 0, so all views overlay the same bytes. The union is as
        /// large as its biggest view, PowerMonitor_Gen, at 124 bytes.
        /// </summary>
        [StructLayout (LayoutKind.Explicit)]
        public struct PowerMonitor
        {
            /// <summary>
            /// A different view reinterprets the same floats by position. Offset 0 is fPPTLimit in
            /// most views but fFastPPTLimit in PowerMonitor_RV. fTDCFusedValue sits at byte 20 in
            /// PowerMonitor_CF but at byte 28 in PowerMonitor_Gen.
            /// </summary>
            [FieldOffset (0)]
            public RyzenZen4.PowerMonitor_PR stPRData;
            [FieldOffset (0)]
            public RyzenZen4.PowerMonitor_RV stRVData;
            [FieldOffset (0)]
            public RyzenZen4.PowerMonitor_CF stCFData;
            [FieldOffset (0)]
            public RyzenZen4.PowerMonitor_PCO stPCOData;
            [FieldOffset (0)]
            public RyzenZen4.PowerMonitor_MTS stMTSData;
            [FieldOffset (0)]
            public RyzenZen4.PowerMonitor_RV2 stRV2Data;
            [FieldOffset (0)]
            public RyzenZen4.PowerMonitor_Gen stPowerMonitorData;
        }

        /// <summary>
        /// Ten 4-bit-aligned floats, 40 bytes in total, with no padding between them.
        /// </summary>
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
        /// The largest view at 31 floats (124 bytes), which sets the size of PowerMonitor.
        /// </summary>
        public struct PowerMonitor_Gen
        {
            internal float fPPTLimit;
            internal float fPPTValue;
            internal float fPPTFusedLimit;
            internal float fTDCLimit;
            internal float fTDCValue;
            internal float fTDCLimit_SOC;
            internal float fTDCValue_SOC;
            internal float fTDCFusedValue;
            internal float fEDCLimit;
            internal float fEDCValue;
            internal float fEDCFusedValue;
            internal float fEDCValue_SOC;
            internal float fEDCLimit_SOC;
            internal float fcHTCLimit;
            internal float fcHTCValue;
            internal float fFCLKfreq;
            internal float fFCLKP0Freq;
            internal float fMEMCLKP0Freq;
            internal float fCCLK_Fmax;
            internal float fGFXCLK_Fmax;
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
        }

        /// <summary>
        /// Its first ten floats match PowerMonitor_CF in name and order, so both views read the
        /// same values there. Nine more floats follow, for 76 bytes in all.
        /// </summary>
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
        /// The same 24 floats in the same order as PowerMonitor_RV2, so these two views read
        /// identical values at every offset.
        /// </summary>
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

        /// <summary>
        /// Matches PowerMonitor_CF up to fEDCLimit at byte 24. After that it inserts fEDCValue and
        /// fEDCAvgValue, so byte 28 is fEDCValue here but fEDCFusedValue in CF. It has 12 floats,
        /// 48 bytes.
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

        /// <summary>
        /// Sixteen floats (64 bytes) with no fused values. fTDCLimit_VDD sits at byte 8 here but at
        /// byte 12 in PowerMonitor_PCO.
        /// </summary>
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

        /// <summary>
        /// Twenty-four floats, 96 bytes, laid out identically to PowerMonitor_PCO.
        /// </summary>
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

        /// <summary>
        /// Two floats. Neither PMTable nor PowerMonitor contains this struct.
        /// </summary>
        public struct VDDG
        {
            internal float VDDG_CCD;
            internal float VDDG_IOD;
        }
    }
}
