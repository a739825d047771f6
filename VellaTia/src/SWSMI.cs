/*
 * Exchanges values through a memory block at paraMemory. Read and Write place a command byte and
 * parameters at fixed offsets and then write that command to I/O port 178. Read afterwards
 * collects its result from offset 5. Both return at once while paraMemory is zero, so it must be
 * set first.
 */
using Intel.Overclocking.SDK.Tuning;

namespace VellaTia
{
    public static class SWSMI
    {
        public static uint paraMemory = 0;

        public static void Read(uint CdrdId, out decimal CdrdData)
        {
            const uint SMIRd = 0x73;
            decimal g_outData = 0;
            CdrdData = 0;
            if (paraMemory == 0) return;

            WinIO.SetMemory(paraMemory + 0, 0x07, 0x00, SMIRd); // SW SMI  
            WinIO.SetMemory(paraMemory + 1, 0x1F, 0x00, CdrdId); // param1
            WinIO.SetIO(178, SMIRd);
            g_outData = (decimal)WinIO.GetMemory(paraMemory + 5, 0x1F, 0x00);
            CdrdData = g_outData;
        }

        public static void Write(uint CdwrId, uint CdwrData)
        {
            const uint SMIWr  = 0x74;
            if(paraMemory == 0) return;
            
            // Write uses its own slots at offsets 9, 10 and 14, apart from Read's 0, 1 and 5.
            WinIO.SetMemory(paraMemory + 9, 0x07, 0x00, SMIWr); // SW SMI  
            WinIO.SetMemory(paraMemory + 10, 0x1F, 0x00, CdwrId); // param1
            WinIO.SetMemory(paraMemory + 14, 0x1F, 0x00, CdwrData); // param2

            WinIO.SetIO(178, SMIWr);
        }
    }
}
