/*
 * Reads the memory ratio and reference clock from BIOS mailbox 167, and then multiplies them by
 * BCLK to give QCLK.
 */
using System;

namespace VellaTia.Chipset
{
    public class NonOC : Chipset
    {
        public NonOC()
        {

        }

        public override bool GetInfo()
        {
            uint value = 0;
            GetBIOSMailbox(167, 0, 0, out value);

            // Bits 0..5 give a ratio of 0..63. When bit 6 is clear the reference is 1333, and when
            // it is set the reference is 1000.
            MC_RATIO = value & 0x3F;
            if ((value & 0x40) == 0)
                QCLK_REF = 1333;
            else
                QCLK_REF = 1000;

            return true;
        }
        public override void ShowQCLK(double BCLK)
        {
            QCLK = (UInt32)((MC_RATIO * QCLK_REF * BCLK) / 1000);
        }

        public override void CheckXTUreboot()
        {
            
        }
    }
} 
