/*
 * Handles a processor type whose core ratios come through WMIXTUOC and whose base clock is read
 * through an MSR mailbox at 0x150. The constructor fills per-core ratio data when overclocking is
 * supported and reads CPUTjMax. GetCPUitemsvalue loads the speedstep and turbo settings and pins
 * ratios when turbo is off; ShowBCLK sets BCLK, which ShowCPUFrequency then multiplies by the live
 * ratio to set CoreCLK.
 */
using VellaTia.HardwareFeatures;

namespace VellaTia.CPU
{
    public class SKYLAKE : CPU
    {
        private const int TURBO_MODE_DISABLE = 0x26;
        private const int ENABLE_ENHANCED_SPEEDSTEP = 16;

        public SKYLAKE() : base()
        {
            uint eax = 0, edx = 0;
            if (Features.OCSupport)
            {
                try
                {
                    WinIO.RDMSR(0x35, ref eax, ref edx);
                    // Upper 16 bits of MSR 0x35 give the core count; the shift uses
                    // ENABLE_ENHANCED_SPEEDSTEP, which is 16, so eax 0x00080010 gives 8.
                    Cores = (uint)(eax & 0xFFFF0000) >> ENABLE_ENHANCED_SPEEDSTEP;
                }
                catch
                {
                    Cores = 0;
                }

                for (int c = 0; c < Cores; c++)
                {
                    // GetXTU fills the range and default through the ref arguments, and its return
                    // value seeds both the current and the maximum ratio.
                    CoreRatio[c] = CoreRatioMax[c] = WMIXTUOC.GetXTU(WMIXTUOC.Active_Core_Id[c],
                                                        ref CoreRatioRange[c, 0],
                                                        ref CoreRatioRange[c, 1],
                                                        ref defaultCoreRatioMax[c]);
                }
            }

            eax = edx = 0;
            WinIO.RDMSR(0x1A2, ref eax, ref edx);
            // Bits 16-23 of MSR 0x1A2; e.g. 0x00640000 gives 100. This read has no try, so its
            // exception leaves the constructor.
            CPUTjMax = (eax & 0xFF0000) >> ENABLE_ENHANCED_SPEEDSTEP;
        }

        public override void ReadXMP()
        {
            // XMP is read only with overclocking support and a non-null pch that reports
            // IsSupport.
            if ((Features.OCSupport) && (MainWindow.MainWin.pch != null) && (MainWindow.MainWin.pch.IsSupport))
            {
                MainWindow.MainWin.pch.SMB.ReadXMP();
            }
        }

        public override void GetCPUitemsvalue()
        {
            uint defaultvalue;
            speedstep = (int)WMIXTUOC.GetXTU(41, out defaultvalue);
            defaultspeedstep = (int)defaultvalue;

            turbomode = (int)WMIXTUOC.GetXTU(26, out defaultvalue);
            defaultturbomode = (int)defaultvalue;

            // With turbo off the page starts from the default maxima, otherwise from the current
            // ones; Clone keeps page edits out of these arrays.
            if (turbomode == 0)
            {
                VellaTia.CPUPage.cpupage.CoreRatioChanged = (uint[])defaultCoreRatioMax.Clone();
            }
            else
            {
                VellaTia.CPUPage.cpupage.CoreRatioChanged = (uint[])CoreRatioMax.Clone();
            }

            uint eax = 0, edx = 0;
            WinIO.RDMSR(0x000000ce, ref eax, ref edx);
            // Bits 8-15 of MSR 0xCE; e.g. 0x2400 gives 36, which with turbo off becomes every
            // core's ratio.
            MAX_NON_TURBO_LIM_RATIO = (eax & 0xFF00) >> 8;

            if (turbomode == 0)
            {
                for (int c = 0; c < Cores; c++)
                {
                    CoreRatio[c] = MAX_NON_TURBO_LIM_RATIO;
                }
            }
            
        }

        public override void ShowCPUFrequency()
        {
            uint eax = 0, edx = 0;

            try
            {
                // Bits 8-14 of MSR 0x198, read with mask 1UL, give the live ratio; on failure core
                // 0's stored ratio is used. BCLK 100 at ratio 36 shows 3600.00, and a zero product
                // leaves CoreCLK unchanged.
                WinIO.RdmsrTx(0x198, out eax, out edx, 1UL);
                eax = (eax & 0x7F00) >> 8;
            }
            catch
            {
                eax = CoreRatio[0];
            }
            realRatio = eax;

            double cpu_clk = BCLK * eax;
            if (cpu_clk > 0)
            {
                CoreCLK = string.Format("{0:F2}", cpu_clk);
            }
        }

        public override void ShowBCLK()
        {
            uint clk;
            // ShowBCLKOneWay picks BCLKOneWay instead of the MSR read; a clk of 0 leaves BCLK
            // unchanged.
            if (ShowBCLKOneWay == false)
            {
                clk = GetBCLK();
            }
            else
            {
                clk = (uint)BCLKOneWay;
            }

            if (clk > 0)
            {
                BCLK = clk / 1000d;
            }
        }

        public override uint GetBCLK()
        {
            uint eax = 0, edx = 0;

            // Bit 31 of edx is treated as busy: waiting before the write keeps a pending command
            // from being overwritten, and waiting after it makes eax hold this command's result.
            // Neither loop has a limit.
            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            }
            while ((edx & 0x80000000) != 0);

            WinIO.WRMSR(0x150, 0, 0x80000005);

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            }
            while ((edx & 0x80000000) != 0);

            // A zero result reuses the previous realBCLK.
            if (eax == 0)
            {
                eax = (uint)realBCLK;
            }
            realBCLK = eax;

            return eax;
        }
    }
}
