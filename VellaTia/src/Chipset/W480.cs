/*
 * Reads a base address from PCI config space, then a register at a fixed offset from it, to get a
 * memory ratio and a reference clock. ShowQCLK turns these into QCLK, and CheckXTUreboot does
 * nothing.
 */
namespace VellaTia.Chipset
{
    public class W480 : Chipset
    {
        public W480() : base () { }
        override public bool GetInfo()
        {
            MCHBAR = WinIO.GetPCI(0, 0, 0, 0x48) & 0xffff8000;
            uint mtr1;
            mtr1 = WinIO.GetMemory(MCHBAR + 0x5918, 8, 0);
            MC_RATIO = mtr1 & 0x7f;
            if ((mtr1 & 0x80) == 0) QCLK_REF = 1333;
            else QCLK_REF = 1000;
            return true;
        }
        override public void ShowQCLK(double BCLK)
        {
            // Example: ratio 20, reference 1333 and BCLK 100 give 20*1333*100/1000 = 2666; the
            // cast drops any fraction.
            QCLK = (uint)(MC_RATIO * QCLK_REF * BCLK / 1000.0);
        }
        override public void CheckXTUreboot()
        {
            // do nothing
            return;
        }

    }
}
