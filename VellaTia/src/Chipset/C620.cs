/*
 * Finds the memory controller by scanning PCI buses for device ID 0x3459 at device 30 function 1,
 * reads its ratio and reference clock, and derives the memory clock QCLK from them and a base
 * clock.
 */
namespace VellaTia.Chipset
{
    public class C620 : Chipset
    {
        public C620() : base()
        {
        }

        public override bool GetInfo()
        {
            bool bChipsetFound = false;
            uint did = 0;
            for (uint i = 0; i <= 255; i++)
            {
                did = WinIO.GetPCI(i, 30, 1, 0x00) >> 16;
                if (did == 0x3459)
                {
                    bChipsetFound = true;
                    // MC_RATIO is bits 0-5 of offset 0x98; QCLK_REF is 1333 when bits 8-11 are
                    // zero, else 1000.
                    did = WinIO.GetPCI(i, 30, 1, 0x98);

                    MC_RATIO = (did & 0x3F);
                    if ((did & 0xF00) == 0)
                    {
                        QCLK_REF = 1333;
                        break;
                    }
                    else
                    {
                        QCLK_REF = 1000;
                        break;
                    }
                }
            }
            return bChipsetFound;
        }

        public override void ShowQCLK(double BCLK)
        {
            // Ratio 24, reference 1333 and BCLK 100.0 give 3199.2, stored as 3199.
            QCLK = (uint)(MC_RATIO * QCLK_REF * BCLK / 1000.0);
        }

        public override void CheckXTUreboot()
        {
            return;
        }
    }
}
