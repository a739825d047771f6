/*
 * GetInfo reads nothing here, so QCLK comes only from Win32_PhysicalMemory_Speed scaled by
 * BCLK/100, with the fraction truncated: 3200 at BCLK 100 gives 3200.
 */
using System;

namespace VellaTia.Chipset
{
    public class PTLK: Chipset
    {
        public PTLK()
        {

        }

        public override bool GetInfo()
        {

            return true;
        }

        public override void ShowQCLK(double BCLK)
        {
            QCLK = (UInt32)((BCLK * Win32_PhysicalMemory_Speed)/100);
        }

        public override void CheckXTUreboot()
        {
            
        }
    }
}
