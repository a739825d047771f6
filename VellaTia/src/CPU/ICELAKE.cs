/*
 * Reads Intel MSRs through WinIO to get the core count, TjMax, the non-turbo ratio and a measured
 * base clock. GetBCLK pins the thread to CPU 0 and runs two counting windows around a native spin
 * loop. It turns the ratio of the counters at 0x30A and 0x30B, scaled by nonTurboRatio, into a
 * core frequency and then a BCLK in kHz. Each result is checked against oldBCLK, which keeps its
 * value between calls. The constructor must run first, because it sets nonTurboRatio and writes
 * 0x38D.
 */
using System;
using System.Runtime.InteropServices;

namespace VellaTia.CPU
{
    public class ICELAKE : CPU
    {
        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int i_SpinALot(int spinCount);

        /// <summary>
        /// Last accepted BCLK in kHz, starting at 100 MHz. Every rejected measurement returns this
        /// value.
        /// </summary>
        double oldBCLK = 100000;
        /// <summary>
        /// Bits 15:8 of MSR 0xCE, read once in the constructor. GetBCLK uses it as the scale in its
        /// frequency formula.
        /// </summary>
        private uint nonTurboRatio;
        /// <summary>
        /// GetBCLK fills these register halves through RDMSR. trygetcount counts how many
        /// measurements in a row were rejected.
        /// </summary>
        uint eax30A, edx30A, eax30B, edx30B, eax38D, edx38D, eax38F, edx38F, eax, edx, trygetcount;
        uint eax30A_, edx30A_, eax30B_, edx30B_, eax_, edx_;
        ulong old30A_, old30B_, old30A, old30B;

        public ICELAKE()
            : base()
        {
            turbomode = 0;

            //cpu cores
            uint eax = 0, edx = 0;
            try
            {
                WinIO.RDMSR(0x35, ref eax, ref edx);
                // The core count is bits 31:16 of EAX from MSR 0x35. If the read throws, Cores is
                // set to 0.
                Cores = (eax & 0xffff0000) >> 16;
            }
            catch { Cores = 0; }
            //non turbo ratio
            WinIO.RDMSR(0xCE, ref eax, ref edx);
            // Example: eax 0x00002400 gives a ratio of 0x24, which is 36.
            nonTurboRatio = (eax >> 8) & 0xff;

            //enable fixed counters
            WinIO.WRMSR(0x38D, 0x222, 0x0);
        }

        public override void ReadXMP()
        {
        }

        public override void GetCPUitemsvalue()
        {

            //get TjMax
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0x1A2, ref eax, ref edx);
            CPUTjMax = (eax >> 16) & 0xff;

            //get Non_Turbo ratio
            WinIO.RDMSR(0xCE, ref eax, ref edx);
            MAX_NON_TURBO_LIM_RATIO = (eax >> 8) & 0xff;
        }

        public override void ShowBCLK()
        {
            uint BCLK1k = 0;
            if (ShowBCLKOneWay == false)
            {
                BCLK1k = GetBCLK();
            }
            else
            {
                BCLK1k = (uint)BCLKOneWay;
            }
            // BCLK1k is in kHz, so 100270 becomes 100.27 MHz.
            BCLK = BCLK1k / 1000.0;
        }
        public override uint GetBCLK()
        {
            // Pinning to CPU 0 makes every MSR read and write below reach the same core's
            // counters. The old affinity is restored before the arithmetic.
            var oldAffinity = ThreadAffinity.Set(0x1);

            // This clears the low 12 bits of 0x38D and ORs in 0x220. It also clears the low three
            // bits of the high half of 0x38F and zeroes both counters, so each window counts from
            // zero.
            WinIO.RDMSR(0x38d, ref eax38D, ref edx38D);
            WinIO.WRMSR(0x38d, (eax38D & 0xfffff000) | 0x0220, edx38D);
            WinIO.RDMSR(0x38f, ref eax38F, ref edx38F);
            WinIO.WRMSR(0x38f, eax38F, edx38F & 0xfff8);
            WinIO.WRMSR(0x30a, 0x0, 0x0);
            WinIO.WRMSR(0x30b, 0x0, 0x0);

            // Bits 1 and 2 of the high half of 0x38F are set only while i_SpinALot runs and are
            // cleared right after, so the counters cover just that span.
            WinIO.WRMSR(0x38f, eax38F, edx38F | 0x6);
            i_SpinALot(1688);
            WinIO.WRMSR(0x38f, eax38F, edx38F & 0xfff9);
            WinIO.WRMSR(0x38d, eax38D, edx38D);

            WinIO.RDMSR(0x30A, ref eax30A, ref edx30A);
            WinIO.RDMSR(0x30B, ref eax30B, ref edx30B);
            // Bits 14:8 of 0x198 are used below as the current ratio.
            WinIO.RDMSR(0x198, ref eax, ref edx);

            WinIO.WRMSR(0x30a, 0x0, 0x0);
            WinIO.WRMSR(0x30b, 0x0, 0x0);

            // This is a second, identical window. Its ratio read (eax_) is compared with the first
            // one to catch a ratio change during the measurement.
            WinIO.RDMSR(0x38d, ref eax38D, ref edx38D);
            WinIO.WRMSR(0x38d, (eax38D & 0xfffff000) | 0x0220, edx38D);
            WinIO.RDMSR(0x38f, ref eax38F, ref edx38F);
            WinIO.WRMSR(0x38f, eax38F, edx38F & 0xfff8);
            WinIO.WRMSR(0x30a, 0x0, 0x0);
            WinIO.WRMSR(0x30b, 0x0, 0x0);

            WinIO.WRMSR(0x38f, eax38F, edx38F | 0x6);
            i_SpinALot(1688);
            WinIO.WRMSR(0x38f, eax38F, edx38F & 0xfff9);
            WinIO.WRMSR(0x38d, eax38D, edx38D);

            WinIO.RDMSR(0x30A, ref eax30A_, ref edx30A_);
            WinIO.RDMSR(0x30B, ref eax30B_, ref edx30B_);
            WinIO.RDMSR(0x198, ref eax_, ref edx_);

            WinIO.WRMSR(0x30a, 0x0, 0x0);
            WinIO.WRMSR(0x30b, 0x0, 0x0);

            ThreadAffinity.Set(oldAffinity);

            old30A = ((ulong)edx30A << 32) + eax30A;
            old30B = ((ulong)edx30B << 32) + eax30B;
            old30A_ = ((ulong)edx30A_ << 32) + eax30A_;
            old30B_ = ((ulong)edx30B_ << 32) + eax30B_;
            realRatio = (eax >> 8) & 0x7F;
            uint realRatio1 = (eax_ >> 8) & 0x7F;
            
            // Example: if old30A / old30B is 1.2 and nonTurboRatio is 30, the result is 3600 MHz.
            // With realRatio 36, BCLK1 is 3600 × 1000 / 36 = 100000 kHz.
            double CPUFrequency1 = (double)old30A * nonTurboRatio * 100.0 / old30B; 
            double BCLK1 = CPUFrequency1 * 1000.0 / realRatio;

            // If the ratio differs between the windows, the sample is dropped without changing
            // trygetcount.
            if (realRatio != realRatio1)
                return (uint)oldBCLK;

            // Rejects a step of 500 kHz or more from the last accepted value, but takes it at the
            // third reject in a row. trygetcount counts consecutive rejects and is reset only on
            // acceptance.
            if (Math.Abs(BCLK1 - oldBCLK) >= 500.0)
            {
                trygetcount++;
                if (trygetcount < 3)
                    return (uint)oldBCLK;
            }

            //wide the range of BCLK
            if (BCLK1 < 97000 || BCLK1 > 103000)
            {
                // A value outside 97–103 MHz is always rejected, however many rejects came before.
                // The reject counter still grows here.
                trygetcount++;
                return (uint)oldBCLK;
            }

            // On acceptance, the reject counter is reset and oldBCLK, realBCLK, realCPUFrequency
            // and CoreCLK are all updated together.
            trygetcount = 0;
            oldBCLK = realBCLK = BCLK1;   
            realCPUFrequency = CPUFrequency1;

            CoreCLK = $"{realCPUFrequency:F2}";

            // The cast drops the fraction, so 100027.6 kHz is returned as 100027.
            return (uint)realBCLK;
        }       
    }
}
