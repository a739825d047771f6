/*
 * Supplies CPU data and page controls for one processor type. The constructor derives the core
 * count from CPUID, creates per-core arrays and observable collections when overclocking support
 * is reported, and reads BaseFreq from an MSR. GetBCLK infers the base clock from realCPUFrequency
 * with oldBCLK as fallback, which ResetBCLK returns to 100000. GetTDP runs a request/reply
 * exchange with a PCI-config mailbox and sets CPUTjMax, and GetCPUitemsvalue hides base-clock and
 * multiplier controls while showing frequency, per-CPU and PPT/TDC/EDC controls.
 */
using System.Windows;
using System.Windows.Controls;
using VellaTia.HardwareFeatures;
using VellaTia.MiscLIB;

namespace VellaTia.CPU
{
    public class ShimadaPeak : CPU
    {
        /// <summary>
        /// Last accepted base-clock estimate, returned whenever a new one is rejected or throws.
        /// </summary>
        internal double oldBCLK = 100000d;
        /// <summary>
        /// Receive the MSR halves; as fields they keep the last values read.
        /// </summary>
        uint eax,edx;
        public ShimadaPeak() : base()
        {
            turbomode = 0;

            try
            {
                uint NumberOfSMTProcessors = 1;
                byte[] reg = new byte[16];
                reg = WinIO.callCPUID(0x80000008);
                // Byte 8 plus one is the logical processor count; with the thread count below, 16
                // and 2 threads per core give 8 cores.
                Cores = (uint)(reg[8] + 1);

                reg = WinIO.callCPUID(0x80000001);
                // If bit 0x40 of byte 10 is clear, the thread count stays 1 and Cores stays
                // undivided; a CPUID failure sets Cores to 0.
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

            // Per-core storage is created only with overclocking support: arrays with a fixed 96
            // slots, and collections with one zero per counted core, so a count of 0 leaves them
            // empty.
            if (Features.OCSupport)
            {
                CoreRatio = new uint[96];
                CoreRatioMax = new uint[96];
                defaultCoreRatioMax = new uint[96];
                CoreRatioRange = new uint[96, 2];

                CoreFrequency = new System.Collections.ObjectModel.ObservableCollection<double>();
                EffectiveFrequency = new System.Collections.ObjectModel.ObservableCollection<double>();
                CoreState = new System.Collections.ObjectModel.ObservableCollection<byte>();

                for (int i = 0; i < Cores; i++)
                {
                    CoreFrequency.Add(0);
                    EffectiveFrequency.Add(0);
                    CoreState.Add(0);
                }

                // Handlers are hooked after the zeros are added, so the initial filling raises no
                // change events.
                CoreFrequency.CollectionChanged += CoreFrequencyOnCollectionChanged;
                EffectiveFrequency.CollectionChanged += CoreFrequencyOnCollectionChanged;
                CoreState.CollectionChanged += CoreStateOnCollectionChanged;
            }

            try
            {
                WinIO.RDMSR(0xC0010064, ref eax, ref edx);
                // The low 12 bits times 5 give BaseFreq; e.g. 720 gives 3600. On an exception
                // BaseFreq is left unchanged.
                BaseFreq = (eax & 0xFFF) * 5;
            }
            catch
            {
            }
        }

        public override void ReadXMP()
        {
        }

        /// <summary>
        /// Adds notes explaining the PPT, TDC and EDC labels that GetCPUitemsvalue makes visible.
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
            // Resetting the fallback as well means the next rejected estimate returns 100000
            // rather than an older accepted one.
            oldBCLK = realBCLK = 100000d;
        }

        public override uint GetBCLK()
        {
            try
            {
                // Divides by the frequency rounded up to a multiple of 100; e.g. 4997.5 gives 5000
                // and 99950, kept within [99700, 100030]. A zero frequency gives NaN, which fails
                // the range test and returns oldBCLK.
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

                // Each pair writes a target to offset 0xC4 of bus 0, device 0, function 0 and a
                // value through 0xC8. The status word at 0x3B1097C and six argument words are
                // zeroed before the command, so a non-zero status can only be the reply to this
                // request.
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B1097C);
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

                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B10930);
                // Writing 0x23 to the command target 0x3B10930 starts the request, after the
                // clearing.
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0x23);

                // Selects the status target again before waiting.
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B1097C);

                WaitForSMUReply(addr); /* wait for non-zero status */

                // Reads six reply words, 4 bytes apart, from the first argument target.
                for (uint thm_core_temp_reg = 0; thm_core_temp_reg < CoreTemp.Length; thm_core_temp_reg++)
                {
                    WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109C4 + thm_core_temp_reg * 4);
                    CoreTemp[thm_core_temp_reg] = WinIO.GetPCI(addr, 0, 0, 0xC8);
                }

                // High 16 bits of the first word are returned and the low 16 bits set CPUTjMax,
                // held within 95..100; 0x00780069 returns 120 and stores 100.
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
                // Exceptions return 0; CPUTjMax is assigned after every hardware access, so it
                // keeps its previous value.
                Tdp = 0;
            }

            return Tdp;
        }
    }
}
