/*
 * ShowQCLK derives QCLK from the inherited Win32_PhysicalMemory_Speed value scaled by BCLK;
 * GetInfo reads nothing.
 */
using System.Management;
using System.Windows;


namespace VellaTia.Chipset
{
    public class W890 : Chipset
    {
        uint PUnitbus;
        public W890()
        {
        }

        /// <summary>
        /// Scans from bus 255 down to 0 and returns the highest bus whose device 5 function 0 first
        /// dword equals ids; a result of 0 means either a match on bus 0 or no match at all.
        /// </summary>
        uint GetDeviceBus(uint ids)
        {
            for (int bus = 0xFF; bus >= 0; bus--)
            {
                if (WinIO.GetPCI((uint)bus, 5, 0, 0) == ids)
                    return (uint)bus;
            }
            return 0;
        }

        public override bool GetInfo()
        {
            return true;
        }

        public override void ShowQCLK(double BCLK)
        {
            // With BCLK 100 and a speed of 5600, QCLK is 5600.
            QCLK = (uint)(BCLK * this.Win32_PhysicalMemory_Speed / 100.0);
        }

        public override void CheckXTUreboot()
        {

        }
    }
}
