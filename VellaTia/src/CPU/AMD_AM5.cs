/*
 * Reports CPU data for one processor type from CPUID, the measured clock and a PCI-config mailbox.
 * The constructor sets the core count once. ShowBCLK calls GetBCLK, which derives a base clock
 * from realCPUFrequency (set elsewhere) and keeps the last in-range value in oldBCLK as the
 * fallback for later calls. GetTDP runs a request/reply exchange through config offsets 0xC4 and
 * 0xC8 and also sets CPUTjMax, while GetCPUitemsvalue hides the page's base-clock and multiplier
 * controls.
 */
using System.Windows;
using System.Windows.Controls;
using VellaTia.HardwareFeatures;
using VellaTia.MiscLIB;

namespace VellaTia.CPU
{
    public class AMD_AM5 : CPU
    {
        /// <summary>
        /// Last base clock that passed GetBCLK's range check, starting at 100000; returned whenever
        /// a new estimate is rejected or throws.
        /// </summary>
        internal double oldBCLK = 100000d;
        public AMD_AM5() : base()
        {
            turbomode = 0;

            try
            {
                uint NumberOfSMTProcessors = 1;
                byte[] reg = new byte[16];
                reg = WinIO.callCPUID(0x80000008);
                // Byte 8 of the leaf result plus one is treated as the logical processor count and
                // divided by threads per core below; e.g. byte 15 gives 16, and with 2 threads per
                // core Cores ends at 8.
                Cores = (uint)(reg[8] + 1);

                reg = WinIO.callCPUID(0x80000001);
                // Leaf 0x8000001E is queried only when bit 0x40 of byte 10 is set; otherwise the
                // thread count stays 1 and Cores keeps the undivided value.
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
                // Any CPUID failure sets Cores to 0 rather than a partial count.
                Cores = 0;
            }
        }

        public override void ReadXMP()
        {
        }

        public override void GetCPUitemsvalue()
        {
            CPUPage.cpupage.CPUBCLKStr.Visibility = CPUPage.cpupage.BCLKtextBox.Visibility = CPUPage.cpupage.BCLKslider.Visibility = Visibility.Hidden;
            CPUPage.cpupage.CoreMultipliersStr.Visibility = Visibility.Hidden;
        }

        public override void ShowBCLK()
        {
            BCLK = GetBCLK() / 1000d;
        }

        public override uint GetBCLK()
        {
            try
            {
                // Rounds the frequency up to the next multiple of 100 and scales 100000 by the
                // ratio; e.g. 4997.5 gives 5000 and 99950, which is kept, while 4902 also gives
                // 5000 but 98040 falls outside and oldBCLK is used. A zero frequency yields 0/0 =
                // NaN, which fails the range test too.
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
                // On an exception CoreCLK is left as it was.
                realBCLK = oldBCLK;
                return (uint)realBCLK;
            }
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

                // Each pair writes a target to offset 0xC4 of bus 0, device 0, function 0 and then
                // a value through 0xC8. The status word and six argument words are zeroed first,
                // so a non-zero status can only come from the reply to this request.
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

                // Writing 0x23 to the command target starts the request, so it has to follow the
                // clearing above.
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B10530);
                WinIO.SetPCI(addr, 0, 0, 0xC8, 0x23);

                // Reselects the status target before the wait.
                WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B1057C);

                WaitForSMUReply(addr); /* wait for non-zero status */

                // Reads six consecutive words, 4 bytes apart, starting at the first argument
                // target.
                for (uint thm_core_temp_reg = 0; thm_core_temp_reg < CoreTemp.Length; thm_core_temp_reg++)
                {
                    WinIO.SetPCI(addr, 0, 0, 0xC4, 0x3B109C4 + thm_core_temp_reg * 4);
                    CoreTemp[thm_core_temp_reg] = WinIO.GetPCI(addr, 0, 0, 0xC8);
                }

                // The first word carries both results: the high 16 bits are returned and the low
                // 16 bits go to CPUTjMax, held to 95..100; e.g. 0x00780069 returns 120 and caps
                // 105 at 100.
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
                // Any exception returns 0; CPUTjMax is assigned last, so it keeps its earlier
                // value.
                Tdp = 0;
            }

            return Tdp;
        }

    }
}
