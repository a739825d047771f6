/*
 * GetInfo scans PCI buses 0 through 255 for device 30 function 1 with the wanted device ID and
 * reads that device's ratio register; ShowQCLK scales ratio times reference by BCLK.
 */
using System.Windows;

namespace VellaTia.Chipset
{
    public class W790 : Chipset
    {
        public override bool GetInfo()
        {
            uint bus = 0;
            for (; bus <= byte.MaxValue; ++bus)
            {
                // Per the PCI header layout, the upper 16 bits of the first dword hold the device
                // ID.
                uint a = WinIO.GetPCI(bus, 30, 1, 0) >> 16;
                if (a == 0x3259)
                {
                    uint ratio = WinIO.GetPCI(bus, 30, 1, 0x98);
                    // For a register value of 0x128, MC_RATIO becomes 40 and bit 8 sets QCLK_REF
                    // to 1000.
                    MC_RATIO = (ratio & 0x3F);
                    if ((ratio & 0xF00) == 0)
                    {
                        this.QCLK_REF = 1333;
                    }
                    else
                    {
                        this.QCLK_REF = 1000;
                    }
                    break;
                }
            }
            return true;
        }


        public override void ShowQCLK(double BCLK)
        {
            QCLK = (uint)(MC_RATIO * QCLK_REF * BCLK / 1000);
        }

        public override void CheckXTUreboot()
        {

        }
    }
}
