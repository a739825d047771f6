/*
 * GetInfo reads an 8-bit ratio and a reference selector from the memory-controller window found
 * through PCI; ShowQCLK turns their product into QCLK, with the reference kept in tenths.
 */
using System.Windows;

namespace VellaTia.Chipset
{
    public class W880 : Chipset
    {
        public override bool GetInfo()
        {
            this.MCHBAR = WinIO.GetPCI(0U, 0U, 0U, 72U) & 4294901760U;
            uint num = WinIO.GetMemory(this.MCHBAR + 81168U, 8U, 0U);
            this.MC_RATIO = num & 255U;
            if ((num & 256U) == 0U)
            {
                // Bit 8 selects between the two references; the divisor of 10000 in ShowQCLK
                // matches this extra decimal place.
                this.QCLK_REF = 6666U;
            }
            else
            {
                this.QCLK_REF = 13333U;
            }
            return true;
        }

        public override void ShowQCLK(double BCLK)
        {
            // With MC_RATIO 80, QCLK_REF 13333 and BCLK 100: 80 × 13333 × 100 / 10000 = 10666.4,
            // truncated to 10666.
            this.QCLK=(uint)(this.MC_RATIO * this.QCLK_REF*BCLK/10000);
        }

        public override void CheckXTUreboot()
        {

        }
    }
}
