/*
 * GetInfo finds the configuration base through a model-specific register, writes a selector and
 * reads back a value it turns into QCLK_REF; ShowQCLK only doubles that value and ignores BCLK.
 */
using System.Windows;

namespace VellaTia.Chipset
{
    public class WRX80 : Chipset
    {

        public WRX80()
        {

        }

        public override bool GetInfo()
        {
            uint num = 0U;
            uint num2 = 0U;
            // Same base derivation as RyzenZen5: 16 high bits plus a 1 MiB-aligned low half.
            WinIO.RDMSR(3221291096U, ref num, ref num2);
            num2 &= 65535U;
            num &= 4293918720U;
            this.Mmiocfgbase = ((ulong)num2 << 32) + num;

            // The read at offset 100 depends on this write at offset 96 happening first.
            WinIO.SetMemory((this.Mmiocfgbase + 96U), 31, 0U, 328192U);
            num = WinIO.GetMemory((this.Mmiocfgbase + 100U), 6U, 0U);
            // If num >> 2 is 24, then 1333 × 24 = 31992, and QCLK_REF becomes 3199 with the
            // fraction dropped.
            num2 = 1333U * (num >> 2);
            this.QCLK_REF = num2 / 10U;

            return true;
        }

        public override void ShowQCLK(double BCLK)
        {
            // Continuing that example, QCLK is 6398.
            this.QCLK = this.QCLK_REF * 2U;
        }

        public override void CheckXTUreboot()
        {

        }
    }
}
