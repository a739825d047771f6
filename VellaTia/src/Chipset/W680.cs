/*
 * GetInfo takes a ratio and a reference-clock choice from the memory-controller window found
 * through PCI, and ShowQCLK scales their product by BCLK, so GetInfo must run first.
 */
using System.Windows;

namespace VellaTia.Chipset
{
    public class W680 : Chipset
    {
        public override bool GetInfo()
        {
            // This mask clears the low 17 bits, giving a 128 KiB-aligned base, one bit more than
            // the mask in W580.
            this.MCHBAR = WinIO.GetPCI(0U, 0U, 0U, 72U) & 4294836224U;
            uint num = WinIO.GetMemory(this.MCHBAR + 22808U, 10U, 0U);
            this.MC_RATIO = (num & 1020U) >> 1;
            if ((num & 1024U) == 0U)
            {
                this.QCLK_REF = 1333U;
            }
            else
            {
                this.QCLK_REF = 1000U;
            }
            return true;
        }

        public override void ShowQCLK(double BCLK)
        {
            // With MC_RATIO 40, QCLK_REF 1000 and BCLK 100: 40 × 1000 × 100 / 1000 = 4000.
            QCLK = (uint)(this.MC_RATIO * this.QCLK_REF * BCLK / 1000);
        }

        public override void CheckXTUreboot()
        {

        }
    }
}
