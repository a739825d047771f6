/*
 * Reads AMD processor data: the core count from extended CPUID leaves, a reference clock P0CCLK
 * from P-state MSR 0xC0010064, a measured BCLK, and a TDP through SMU registers in PCI config
 * space. GetBCLK pins to CPU 0 and runs two timed windows over MSRs 0xE7 and 0xE8. It subtracts a
 * baseline taken right after zeroing, and turns each counter ratio times P0CCLK into a frequency
 * and a BCLK in kHz. The second window is kept only if the two windows agree and it lies in a
 * narrow band around 100 MHz. Otherwise oldBCLK, which keeps its value between calls, is returned.
 */
using System;
using System.Runtime.InteropServices;

namespace VellaTia.CPU
{
    public class Ryzen : CPU
    {
        [DllImport("isob.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int i_SpinALot(int spinCount);

        /// <summary>
        /// Last accepted BCLK in kHz. Every rejected measurement returns this value.
        /// </summary>
        double oldBCLK = 100000;
        /// <summary>
        /// Reference clock in MHz, set in the constructor. If that MSR read throws, it stays 0 and
        /// every later frequency is 0.
        /// </summary>
        double P0CCLK;
        uint eax, edx, eax0E7, edx0E7, eax0E8, edx0E8, eax0E7_, edx0E7_, eax0E8_, edx0E8_;
        uint Teax0E7, Tedx0E7, Teax0E8, Tedx0E8;
        ulong old0E7, old0E8, old0E7_, old0E8_, T0E7, T0E8;

        double run1, Pfreq1, freq1, bclk1, run2, Pfreq2, freq2, bclk2;
        uint ratio1, ratio2;

        public Ryzen()
            : base()
        {
            turbomode = 0;

            //Cores
            try
            {
                CPUTjMax = 95; 
                uint SMTEN = 1;
                byte[] CPUIDinfo = new byte[16];
                CPUIDinfo = WinIO.callCPUID(0x80000008);
                // Byte 8 is the low byte of ECX from leaf 0x80000008, the thread count minus one,
                // so 31 gives 32.
                Cores = (CPUIDinfo[8] + 1u);
                CPUIDinfo = WinIO.callCPUID(0x80000001);
                // Byte 10, bit 6 is ECX bit 22 of leaf 0x80000001. When it is set, byte 5 of leaf
                // 0x8000001E is read as threads per core minus one. Example: 32 threads at 2 per
                // core give 16 cores.
                if ((CPUIDinfo[10] & 0x40) == 0x40)
                {
                    CPUIDinfo = WinIO.callCPUID(0x8000001e);
                    SMTEN = (uint)(CPUIDinfo[5] + 1);
                }
                if (SMTEN > 1)
                    Cores /= SMTEN;
            }
            catch
            {
                Cores = 0;
            }

            try
            {
                WinIO.RDMSR(0xC0010064, ref eax, ref edx);
                // FID bits 7:0 are multiplied by 25 MHz, and divisor bits 13:8 scale the result.
                // Example: FID 144 gives 3600 MHz. Divisor 8 keeps 3600, divisor 9 gives 3200, and
                // divisor 10 gives 3600 × 8 / 10 = 2880.
                double tmpFreg = (eax & 0xff) * 25;
                uint tmpRation = (eax >> 8) & 0x3f;

                if (tmpRation == 8)
                    P0CCLK = tmpFreg;
                else if (tmpRation == 9)
                    P0CCLK = tmpFreg / 1.125;
                else
                    P0CCLK = tmpFreg * 8 / tmpRation;

            }
            catch
            {
            }
        }
        public override void ReadXMP()
        {
        }

        public override void GetCPUitemsvalue()
        {
        }

        public override void ShowBCLK()
        {
            BCLK = GetBCLK() / 1000.0;
        }

        public override uint GetBCLK()
        {
            var oldAffinity = ThreadAffinity.Set(0x1);

            // Each window spins, zeroes both counters, spins again and then reads them.
            i_SpinALot(8888);
            WinIO.WRMSR(0xE7, 0, 0);
            WinIO.WRMSR(0xE8, 0, 0);
            i_SpinALot(16888);
            WinIO.RDMSR(0xE7, ref eax0E7, ref edx0E7);
            WinIO.RDMSR(0xE8, ref eax0E8, ref edx0E8);

            i_SpinALot(8888);
            WinIO.WRMSR(0xE7, 0, 0);
            WinIO.WRMSR(0xE8, 0, 0);
            i_SpinALot(16888);
            WinIO.RDMSR(0xE7, ref eax0E7_, ref edx0E7_);
            WinIO.RDMSR(0xE8, ref eax0E8_, ref edx0E8_);

            // 0xC0010293 is read once after both windows, so Pfreq1 and Pfreq2 come from the same
            // value.
            WinIO.RDMSR(0xC0010293, ref eax, ref edx);

            i_SpinALot(8888);
            WinIO.WRMSR(0xE7, 0, 0);
            WinIO.WRMSR(0xE8, 0, 0);
            // Reading right after zeroing captures the counts gathered between the write and the
            // read. Both windows subtract this baseline.
            WinIO.RDMSR(0xE7, ref Teax0E7, ref Tedx0E7);
            WinIO.RDMSR(0xE8, ref Teax0E8, ref Tedx0E8);

            ThreadAffinity.Set(oldAffinity);


            T0E7 = ((ulong)Tedx0E7 << 32) + Teax0E7;
            T0E8 = ((ulong)Tedx0E8 << 32) + Teax0E8;

            old0E7 = ((ulong)edx0E7 << 32) + eax0E7 - T0E7;
            old0E8 = ((ulong)edx0E8 << 32) + eax0E8 - T0E8;
            old0E7_ = ((ulong)edx0E7_ << 32) + eax0E7_ - T0E7;
            old0E8_ = ((ulong)edx0E8_ << 32) + eax0E8_ - T0E8;

            // run is E8 over E7. Example: run 1.2 with P0CCLK 3600 gives freq1 = 4320 MHz.
            run1 = (double)old0E8 / old0E7;

            // Pfreq is bits 7:0 × 200 divided by bits 13:8, and the ratio is its whole hundreds.
            // Example: 144 × 200 / 8 = 3600 gives ratio 36. A freq of 3600.9 then gives bclk
            // 3600.9 × 1000 / 36 = 100025 kHz.
            Pfreq1 = (double)((eax & 0xff) * 200) / ((eax >> 8) & 0x3f);
            ratio1 = (uint)(Pfreq1 / 100.0);

            freq1 = P0CCLK * run1;

            bclk1 = freq1 * 1000 / ratio1;

            run2 = (double)old0E8_ / old0E7_;
            Pfreq2 = (double)((eax & 0xff) * 200) / ((eax >> 8) & 0x3f);
            ratio2 = (uint)(Pfreq2 / 100.0);
            freq2 = P0CCLK * run2;
            bclk2 = freq2 * 1000 / ratio2;

            // Windows that differ by more than 888 kHz are rejected. Then only 99950–100050 kHz is
            // accepted. There is no reject counter, so each call decides on its own.
            if (Math.Abs(bclk1 - bclk2) > 888)
                return (uint)oldBCLK;

            //wide the range of BCLK
            if (bclk2 < 99950 || bclk2 > 100050)
                return (uint)oldBCLK;

            realRatio = ratio2;
            oldBCLK = realBCLK = bclk2;
            realCPUFrequency = freq2;

            CoreCLK = $"{realCPUFrequency:F2}";
            return (uint)realBCLK;
        }
        /// <summary>
        /// Each write pair puts an address at offset 0xC4 and a value at 0xC8. The loop polls until
        /// 0xC8 reads nonzero, or throws after a million polls. Returns 0 on an exception.
        /// </summary>
        internal override int GetTDP()
        {
            int realTDP2 = 0;
            try
            {
                // The final read of index 0x3B109E0 is returned as it stands, with no scaling.
                uint node = 32;
                uint command = 0x3B10980;
                WinIO.SetPCI(node, 0, 0, 0xc4, command);
                WinIO.SetPCI(node, 0, 0, 0xc8, 0);
                WinIO.SetPCI(node, 0, 0, 0xc4, 0x3B10534);
                WinIO.SetPCI(node, 0, 0, 0xc8, 7);
                WinIO.SetPCI(node, 0, 0, 0xc4, command);
                WaitForSMUReply(node);
                WinIO.SetPCI(node, 0, 0, 0xc4, 0x3B109E0);
                realTDP2 = (int)WinIO.GetPCI(node, 0, 0, 0xc8);
            }
            catch
            {
                realTDP2 = 0;
            }
            return realTDP2;
        }
    }
}
