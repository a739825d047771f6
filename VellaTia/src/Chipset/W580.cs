/*
 * GetInfo reads a memory-controller ratio and a reference-clock choice from the register window
 * found through PCI; ShowQCLK then scales their product by BCLK, so GetInfo must run first.
 */
using System.Windows;

namespace VellaTia.Chipset
{
    public class W580 : Chipset
    {
        public override bool GetInfo()
        {

            this.MCHBAR = WinIO.GetPCI(0U, 0U, 0U, 72U) & 4294901760U;
            uint num = WinIO.GetMemory(this.MCHBAR + 22808U, 10U, 0U);
            // Bits 2–9 are masked and shifted right by one, so num = 80 gives MC_RATIO = 40; bit
            // 10 then picks the reference.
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
            // With MC_RATIO 40, QCLK_REF 1333 and BCLK 100: 40 × 1333 × 100 / 1000 = 5332.
            QCLK = (uint)(this.MC_RATIO * this.QCLK_REF * BCLK / 1000);
        }

        public override void CheckXTUreboot()
        {

        }
    }
}
