/*
 * Supplies CPU data and page controls for one processor type. The constructor derives the core
 * count from CPUID, creates per-core arrays and observable collections when overclocking support
 * is reported, and reads an MSR to fill P0CCLK and BaseFreq. GetBCLK infers the base clock from
 * realCPUFrequency with oldBCLK as fallback, and ResetBCLK returns both to 100000. GetTDP
 * exchanges a request and reply with a PCI-config mailbox and sets CPUTjMax; GetCPUitemsvalue
 * hides base-clock and multiplier controls and shows the frequency, per-CPU and PPT/TDC/EDC
 * controls.
 */
using System.Windows;
using System.Windows.Controls;
using VellaTia.HardwareFeatures;
using VellaTia.MiscLIB;

namespace VellaTia.CPU
{
    public class Ryzen_TR5 : CPU
    {
        /// <summary>
        /// oldBCLK holds the last accepted base-clock estimate; P0CCLK holds the frequency computed
        /// from the MSR read in the constructor.
        /// </summary>
        internal double oldBCLK = 100000d, P0CCLK;
        /// <summary>
        /// Receive the two MSR halves; as fields they keep the last values read.
        /// </summary>
        uint eax,edx;
        public Ryzen_TR5() : base()
        {
            turbomode = 0;

            try
            {
                uint NumberOfSMTProcessors = 1;
                byte[] reg = new byte[16];
                reg = WinIO.callCPUID(0x80000008);
                // Byte 8 plus one counts logical processors; dividing by the thread count below
                // turns, for example, 16 with 2 threads per core into 8.
                Cores = (uint)(reg[8] + 1);

                reg = WinIO.callCPUID(0x80000001);
                // Without bit 0x40 in byte 10 the thread count stays 1 and no division happens;
                // any CPUID failure sets Cores to 0.
                if ((reg[10] & 0x40) == 0x40)
                {
                    reg = WinIO.callCPUID(0x8000001E);
                    NumberOfSMTProcessors = reg[5] + (uint)1;
                }

                if (NumberOfSMTProcessors > 1)
                {
                    Cores /= NumberOfSMTProcessors;
                }

            }
            catch
            {
                Cores = 0;
            }

            // Per-core storage exists only with overclocking support; the arrays get a fixed 96
            // slots, while each collection gets one zero entry per counted core, so a count of 0
            // leaves them empty.
            if (Features.OCSupport)
            {
                CoreRatio = new uint[96];
                CoreRatioMax = new uint[96];
                defaultCoreRatioMax = new uint[96];
                CoreRatioRange = new uint[96, 2];

                CoreFrequency = new System.Collections.ObjectModel.ObservableCollection<double>();
                EffectiveFrequency = new System.Collections.ObjectModel.ObservableCollection<double>();
                CoreState = new System.Collections.ObjectModel.ObservableCollection<byte>();

                for (int i = 0; i < Cores; i ++)
                {
                    CoreFrequency.Add(0);
                    EffectiveFrequency.Add(0);
                    CoreState.Add(0);
                }

                // Handlers are attached after the initial zeros are added, so the filling raises
                // no change events and only later updates reach the handlers.
                CoreFrequency.CollectionChanged += CoreFrequencyOnCollectionChanged;
                EffectiveFrequency.CollectionChanged += CoreFrequencyOnCollectionChanged;
                CoreState.CollectionChanged += CoreStateOnCollectionChanged;

            }

            try
            {
                // Bits 0-7 times 25 give pfreq and bits 8-13 give the divisor pdiv.
                WinIO.RDMSR(0xC0010064, ref eax, ref edx);
                double pfreq = (eax & 0xFF) * 25;
                uint pdiv = (eax >> 8) & 0x3F;
                // All three branches equal pfreq * 8 / pdiv: 8 keeps pfreq, 9 divides by 1.125.
                // Example: low byte 144 gives 3600, and pdiv 9 yields 3200.
                if (pdiv == 8)
                {
                    P0CCLK = pfreq;
                }
                else if (pdiv == 9)
                {
                    P0CCLK = pfreq / 1.125;
                }
                else
                {
                    P0CCLK = (pfreq * 8) / pdiv;
                }
                // Same ratio in integer arithmetic, truncated: 144 * 200 / 9 gives 3200. A divisor
                // of 0 throws here after P0CCLK has already been set from a floating division by
                // zero, and the empty catch leaves BaseFreq unchanged.
                BaseFreq = (eax & 0xFF) * 200 / ((eax >> 8) & 0x3F);
            }
            catch
            {
            }
        }

        public override void ReadXMP()
        {
        }

        /// <summary>
        /// Adds notes spelling out the PPT, TDC and EDC labels that GetCPUitemsvalue makes visible.
        /// </summary>
        public override void AddCPUPageHelpNoteForCPU()
        {
            CPUPage.cpupage.AddHelpNoteForCPU("PPT: Total Socket Power");
            CPUPage.cpupage.AddHelpNoteForCPU("TDC: Sustained Current Limit");
            CPUPage.cpupage.AddHelpNoteForCPU("EDC: Peak Current Limit");
        }

        public override void GetCPUitemsvalue()
        {
            CPUPage.cpupage.CPUBCLKStr.Visibility = CPUPage.cpupage.BCLKtextBox.Visibility = CPUPage.cpupage.BCLKslider.Visibility = Visibility.Hidden;
            CPUPage.cpupage.CoreMultipliersStr.Visibility = Visibility.Hidden;
            // One chained assignment makes the control-mode, frequency, CPU0, CPU1 and PPT/TDC/EDC
            // controls visible together.
            CPUPage.cpupage.ControlModeStr.Visibility =
                    CPUPage.cpupage.ControlMode_Box.Visibility =
                    CPUPage.cpupage.FreqStr.Visibility =
                    CPUPage.cpupage.FreqtextBox.Visibility =
                    CPUPage.cpupage.Freqslider.Visibility = 
                    CPUPage.cpupage.CPU0Str.Visibility =
                    CPUPage.cpupage.CPU0textBox.Visibility =
                    CPUPage.cpupage.CPU0slider.Visibility = 
                    CPUPage.cpupage.CPU1Str.Visibility =
                    CPUPage.cpupage.CPU1textBox.Visibility =
                    CPUPage.cpupage.CPU1slider.Visibility =
                    CPUPage.cpupage.PPT.Visibility =
                    CPUPage.cpupage.PPTtextBox.Visibility =
                    CPUPage.cpupage.PPTslider.Visibility =
                    CPUPage.cpupage.TDC.Visibility =
                    CPUPage.cpupage.TDCtextBox.Visibility =
                    CPUPage.cpupage.TDCslider.Visibility =
                    CPUPage.cpupage.EDC.Visibility =
                    CPUPage.cpupage.EDCtextBox.Visibility =
                    CPUPage.cpupage.EDCslider.Visibility =
                    Visibility.Visible;
        }

        public override void ShowBCLK()
        {
            BCLK = GetBCLK() / 1000d;
        }

        public override void ResetBCLK()
        {
            // Resetting the fallback too means the next out-of-range estimate returns 100000
            // instead of an older accepted value.
            oldBCLK = realBCLK = 100000d;
        }

        public override uint GetBCLK()
        {
            try
            {
                // The divisor is the frequency rounded up to a multiple of 100; e.g. 4997.5 gives
                // 5000 and 99950, inside [99700, 100030] and so stored in oldBCLK. A zero
                // frequency makes 0/0 = NaN, which fails the range test and returns oldBCLK.
                realBCLK = realCPUFrequency * 100000d / ((int)((realCPUFrequency + 99d) / 100d) * 100);
                if ((realBCLK >= 99700d) && (realBCLK <= 100030d))
                {
                    oldBCLK = realBCLK;
                }
                else
                {
                    realBCLK = oldBCLK;
                }
            }
            catch
            {
                realBCLK = oldBCLK;
                return (uint)realBCLK;
            }
            // CoreCLK is refreshed, with two decimals, only when no exception occurred.
            CoreCLK = string.Format("{0:F2}", realCPUFrequency);
            return (uint)realBCLK;
        }

        internal override int GetTDP()
        {
            int Tdp = 0;
            uint[] CoreTemp = new uint[6];

            try
            {
                uint addr = 0;

                // Target and value go as pairs through offsets 0xC4 and 0xC8 of bus 0, device 0,
                // function 0; status and the six argument words are zeroed before the command so a
                // later non-zero status belongs to this request.
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B1057C);
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0);

                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109C4);
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0);
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109C8);
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0);
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109CC);
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0);
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109D0);
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0);
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109D4);
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0);
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109D8);
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0);

                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B10530);
                // Writing 0x23 to the command target starts the request and must follow the
                // clearing.
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0x23);

                // The status target is selected again before waiting.
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B1057C);

                WaitForSMUReply(addr); /* wait for non-zero status */

                // Collects six reply words at 4-byte steps from the first argument target.
                for (uint thm_core_temp_reg = 0; thm_core_temp_reg < CoreTemp.Length; thm_core_temp_reg++)
                {
                    WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109C4 + thm_core_temp_reg * 4);
                    CoreTemp[thm_core_temp_reg] = WinIO.GetPCI(addr, 0, 0, 0xC8);
                }

                // High 16 bits of the first word are returned; the low 16 bits set CPUTjMax, held
                // within 95..100, so 0x00780069 returns 120 and stores 100.
                Tdp = (int)(CoreTemp[0] >> 16);

                CPUTjMax = CoreTemp[0] & 0xFFFF;
                if (CPUTjMax > 100)
                {
                    CPUTjMax = 100;
                }
                else if (CPUTjMax < 95)
                {
                    CPUTjMax = 95;
                }
            }
            catch
            {
                // Exceptions return 0 and leave CPUTjMax untouched, since it is assigned after
                // every hardware access.
                Tdp = 0;
            }

            return Tdp;
        }

    }
}
