/*
 * Reads clock and identity data for one processor family through model-specific registers (MSRs)
 * and PCI configuration space. The constructor finds the memory controller's bus, reads the core
 * count and the non-turbo ratio, and writes a starting value to MSR 0x38D. ShowBCLK calls GetBCLK
 * unless ShowBCLKOneWay is set. GetBCLK pins itself to the first logical processor, runs two
 * counters over a native busy-wait twice, and turns their ratio into a base-clock value filtered
 * against the last accepted one in oldBCLK. The SPD helpers drive a command, status and data
 * register trio on the bus stored in SMBus.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace VellaTia.CPU
{
    public class SKYLAKE_EP : CPU
    {
        /// <summary>
        /// Bits 8-15 of MSR 0xCE, read once in the constructor; GetBCLK multiplies the counter
        /// ratio by it to get a frequency.
        /// </summary>
        uint nonTurboRatio;

        const int TURBO_MODE_DISABLE = 38;

        const int ENABLE_ENHANCED_SPEEDSTEP = 16;

        internal const uint SPD_Lower_Bank = 108;
        internal const uint SPD_Upper_Bank = 110;

        /// <summary>
        /// The time this native call takes is the window during which GetBCLK lets the two counters
        /// run.
        /// </summary>
        [DllImport("isob.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int i_SpinALot(int spinCount);

        /// <summary>
        /// Compared with the whole dword at configuration offset 0 of device 30 function 5, which
        /// by PCI layout holds the vendor ID in its low half and the device ID in its high half.
        /// </summary>
        internal System.Collections.Generic.List<int> imc_did_list = new System.Collections.Generic.List<int> { 0x20858086 };

        /// <summary>
        /// The unsuffixed registers hold the first GetBCLK sample and the underscore set the
        /// second; trygetcount counts rejected readings since the last accepted one.
        /// </summary>
        uint eax30A, edx30A, eax30B, edx30B, eax38D, edx38D, eax38F, edx38F, eax, edx, trygetcount;
        uint eax30A_, edx30A_, eax30B_, edx30B_, eax_, edx_;
        /// <summary>
        /// Counter values rebuilt from edx:eax of both samples; they keep the last raw readings
        /// after each call.
        /// </summary>
        ulong old30A_, old30B_, old30A, old30B;
        /// <summary>
        /// Last accepted base-clock value in GetBCLK's units; it starts at 100000, so the first
        /// reading is compared against that.
        /// </summary>
        double oldBCLK = 100000;
        public SKYLAKE_EP()
        {
            turbomode = 0;
            // These locals hide the eax and edx fields, so the constructor leaves those fields
            // unchanged.
            uint eax, edx;
            // Takes the first bus from 0 to 255 whose device 30 function 5 reports an id in
            // imc_did_list; if none does, SMBus keeps its prior value.
            for (uint i = 0; i <= 255; i++)
            {
                if (imc_did_list.Contains((int)WinIO.GetPCI(i, 30, 5, 0)))
                {
                    SMBus = i;
                    break;
                }
            }

            eax = 0;
            edx = 0;
            // If reading MSR 0x35 throws, Cores is set to 0 and the constructor goes on.
            try
            {
                WinIO.RDMSR(0x00000035, ref eax, ref edx);
                Cores = (eax & 0xFFFF0000) >> 16;
            }
            catch
            {
                Cores = 0;
            }
            WinIO.RDMSR(0x000000CE, ref eax, ref edx);
            nonTurboRatio = (eax >> 8) & 0xFF;
            // GetBCLK saves MSR 0x38D before each sample and restores it afterwards, so this value
            // survives the measurements.
            WinIO.WRMSR(0x38D, (0x222), 0);
        }
        /// <summary>
        /// Clears the data register, keeps the command-register bits under mask 0xCEE00000 and ORs
        /// in a page command built from addr. For addr 108 (0x6C) that adds 0x20088000 + (6
        /// &lt;&lt; 11) + (6 &lt;&lt; 8) = 0x2008B600. Dimms 0-3 use registers 0x9C, 0xA8 and 0xB4;
        /// dimms 4-7 use the ones four bytes higher.
        /// </summary>
        private bool Set_SPD_Page(uint dimm, uint addr)   //dimm = 0 - 7, addr = 0x0 - 0xFF
        {
            int polltime = 0;
            WinIO.SetPCI(SMBus, 30, 5, 0xB4 + ((dimm / 4) * 4), (0));
            uint temp = (uint)(WinIO.GetPCI(SMBus, 30, 5, 0x9C + ((dimm / 4) * 4)) & 0xCEE00000);
            temp |= (0x20088000 + ((addr >> 4) << 11) + ((((addr & 0xF) >> 1) << 8)));
            WinIO.SetPCI(SMBus, 30, 5, 0x9C + ((dimm / 4) * 4), temp);
            // Polls every 5 ms: status bit 1 returns false and bit 0 ends the wait. After 11 polls
            // with neither bit set, the loop also ends and true is returned.
            do
            {
                uint val = WinIO.GetPCI(SMBus, 30, 5, 0xA8 + ((dimm / 4) * 4));
                if ((val & 0x00000002) != 0) return false;
                else if ((val & 0x00000001) != 0) { Thread.Sleep(5); break; }
                else { Thread.Sleep(5); polltime++; }
            } while (polltime <= 10);
            return true;
        }

        /// <summary>
        /// For dimm 5, addr 0x0E and idx 0x40, the command is 0x20080000 + 0x7000 + 0x100 + 0x40 =
        /// 0x20087140, written to register 0xA0. Status bit 1 gives 0xFF; otherwise, timeout
        /// included, the result is the low byte of the data register.
        /// </summary>
        private byte ReadByte(uint dimm, uint addr, uint idx)  //dimm = 0 - 7, addr = 0x0E - 0x0F
        {
            int polltime = 0;
            uint temp = (uint)(WinIO.GetPCI(SMBus, 30, 5, 0x9C + ((dimm / 4) * 4)) & 0xCEE00000);
            temp |= 0x20080000 + (addr << 11) + ((dimm % 4) << 8) + (idx % 256);
            WinIO.SetPCI(SMBus, 30, 5, 0x9C + ((dimm / 4) * 4), temp);
            do
            {
                uint val = WinIO.GetPCI(SMBus, 30, 5, 0xA8 + ((dimm / 4) * 4));
                if ((val & 0x2) != 0) return 0xFF;
                else if ((val & 0x1) != 0) { Thread.Sleep(5); break; }
                else { Thread.Sleep(5); polltime++; }
            } while (polltime <= 10);
            return (byte)(WinIO.GetPCI(SMBus, 30, 5, 0xB4 + ((dimm / 4) * 4)) & 0xFF);
        }

        /// <summary>
        /// Does nothing for this processor.
        /// </summary>
        public override void ReadXMP()
        {
        }

        /// <summary>
        /// TjMax comes from bits 16-23 of MSR 0x1A2; the ratio is the same field the constructor
        /// reads into nonTurboRatio.
        /// </summary>
        public override void GetCPUitemsvalue()
        {
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0x1A2, ref eax, ref edx);
            CPUTjMax = (eax >> 16) & 0xFF;

            WinIO.RDMSR(0xCE, ref eax, ref edx);
            MAX_NON_TURBO_LIM_RATIO = (eax >> 8) & 0xFF;
        }

        /// <summary>
        /// BCLK is in thousandths of GetBCLK's units: a return of 100000 shows as 100.0.
        /// </summary>
        public override void ShowBCLK()
        {
            uint previousValue;
            if (!ShowBCLKOneWay)
            {
                previousValue = GetBCLK();
            }
            else
            {
                previousValue = (uint)BCLKOneWay;
            }
            BCLK = previousValue / 1000.0;
        }

        public override uint GetBCLK()
        {
            // Every MSR access below must reach the same core's registers; the prior affinity mask
            // is restored before the arithmetic.
            ulong Origcore = ThreadAffinity.Set(0x1);

            // One sample sets the low 12 bits of MSR 0x38D to 0x220, clears bits 0-2 of the MSR
            // 0x38F high half and zeroes both counters. It then sets bits 1 and 2 to start
            // counting, spins, and clears them to stop. Finally it restores 0x38D, reads both
            // counters and MSR 0x198, and zeroes the counters again. The 0xFFF8 and 0xFFF9 masks
            // also clear bits 16-31 of that high half.
            WinIO.RDMSR(0x38D, ref eax38D, ref edx38D);
            WinIO.WRMSR(0x38D, ((eax38D & 0xFFFFF000) | 0x220), edx38D);
            WinIO.RDMSR(0x38F, ref eax38F, ref edx38F);
            WinIO.WRMSR(0x38F, eax38F, edx38F & 0xFFF8);
            WinIO.WRMSR(0x30A, 0, 0);
            WinIO.WRMSR(0x30B, 0, 0);
            WinIO.WRMSR(0x38F, eax38F, (edx38F | 0x6));
            i_SpinALot(1688);
            WinIO.WRMSR(0x38F, eax38F, (edx38F & 0xFFF9));
            WinIO.WRMSR(0x38D, eax38D, edx38D);
            WinIO.RDMSR(0x30A, ref eax30A, ref edx30A);
            WinIO.RDMSR(0x30B, ref eax30B, ref edx30B);
            WinIO.RDMSR(0x198, ref eax, ref edx);
            WinIO.WRMSR(0x30A, 0, 0);
            WinIO.WRMSR(0x30B, 0, 0);

            // A second identical sample; comparing its ratio with the first exposes a ratio change
            // during measurement.
            WinIO.RDMSR(0x38D, ref eax38D, ref edx38D);
            WinIO.WRMSR(0x38D, ((eax38D & 0xFFFFF000) | 0x220), edx38D);

            WinIO.RDMSR(0x38F, ref eax38F, ref edx38F);
            WinIO.WRMSR(0x38F, eax38F, edx38F & 0xFFF8);
            WinIO.WRMSR(0x30A, 0, 0);
            WinIO.WRMSR(0x30B, 0, 0);
            WinIO.WRMSR(0x38F, eax38F, (edx38F | 0x6));
            i_SpinALot(1688);
            WinIO.WRMSR(0x38F, eax38F, (edx38F & 0xFFF9));
            WinIO.WRMSR(0x38D, eax38D, edx38D);
            WinIO.RDMSR(0x30A, ref eax30A_, ref edx30A_);
            WinIO.RDMSR(0x30B, ref eax30B_, ref edx30B_);
            WinIO.RDMSR(0x198, ref eax_, ref edx_);
            WinIO.WRMSR(0x30A, 0, 0);
            WinIO.WRMSR(0x30B, 0, 0);
            ThreadAffinity.Set(Origcore);

            old30A = ((ulong)edx30A << 32) | eax30A;//(((ulong)edx30A << 32) | eax30A, ((ulong)edx30B << 32) | eax30B) = (CoreClk,RefClk)
            old30B = ((ulong)edx30B << 32) | eax30B;
            old30A_ = ((ulong)edx30A_ << 32) | eax30A_;
            old30B_ = ((ulong)edx30B_ << 32) | eax30B_;
            // The current ratio is bits 8-14 of the MSR 0x198 low half.
            realRatio = (eax >> 8) & 0x7F;

            uint realRatio_ = (eax_ >> 8) & 0x7F;
            // Counts of 3,600,000 and 2,000,000 with nonTurboRatio 20 give a frequency of 3600; at
            // ratio 36 the base clock is 3600 × 1000 / 36 = 100000.
            double intervalCPUFrequency = (double)old30A * (double)nonTurboRatio * 100 / (double)old30B;
            double intervalBCLK = intervalCPUFrequency * 1000 / realRatio;
            //cpu2frequency
            double intervalCPUFrequency_ = (double)old30A_ * (double)nonTurboRatio * 100 / (double)old30B_;
            double intervalBCLK_ = intervalCPUFrequency_ * 1000 / realRatio_;

            // When the ratios differ, the reading is dropped without touching trygetcount.
            if (realRatio != realRatio_)
            {
                return (uint)oldBCLK;
            }
            // An accepted value may move at most 499 from the last one per call, except at the
            // third reject in a row, and must stay inside 97000 to 103000.
            if (Math.Abs(intervalBCLK - oldBCLK) >= 500)
            {
                // Starting from 100000, three readings of 101200 in a row: the first two are
                // rejected and the third passes this test. It is then accepted because it lies in
                // range. Rejects from the range check add to the same counter.
                trygetcount++;
                if (trygetcount < 3)
                    return (uint)oldBCLK;
            }
            if (intervalBCLK < 100000 - 3000 || intervalBCLK > 100000 + 3000)
            {
                trygetcount++;
                return (uint)oldBCLK;
            }

            // The returned value is truncated to an integer; CoreCLK holds the frequency with two
            // decimals.
            trygetcount = 0;
            oldBCLK = realBCLK = intervalBCLK;
            realCPUFrequency = intervalCPUFrequency;
            CoreCLK = String.Format("{0:F2}", realCPUFrequency);
            return (uint)realBCLK;
        }
    }
}
