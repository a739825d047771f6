/*
 * Reads DDR memory-module SPD data through memory-controller SMBus registers in PCI configuration
 * space, and reports CPU clock, ratio and thermal values for one processor family. The constructor
 * first finds the bus whose device 30 function 5 matches a known ID and stores it in SMBus, which
 * every SPD access then uses. It also caches the core count and per-core ratio limits from XTU.
 * SPD access follows a fixed order: Set_SPD_Page selects the lower or upper 256-byte page, then
 * ReadByte fetches offsets within it. Decoded results go into form1.pch.SMB arrays indexed by DIMM
 * slot 0–7.
 */
using System;
using System.Threading;
using MiscLIB;

namespace VellaTia.CPU
{
    public class SKYLAKE_X : CPU
    {
        const int TURBO_MODE_DISABLE = 38;
        const int ENABLE_ENHANCED_SPEEDSTEP = 16;

        // SPD Method
        internal const uint SPD_Lower_Bank = 0x6C;
        /// <summary>
        /// The two page values differ only in their low nibble, so Set_SPD_Page encodes them as 6/6
        /// and 6/7 in its command fields. The lower page covers SPD bytes 0–255 and the upper page
        /// bytes 256–511.
        /// </summary>
        internal const uint SPD_Upper_Bank = 0x6E;

        ShowInterface ob;

        XTU xtu;
        /// <summary>
        /// form1 holds the JEDEC name table and, through pch.SMB, the arrays that receive every
        /// decoded SPD result.
        /// </summary>
        Form1 form1;

        /// <summary>
        /// Set only when the bus scan finds a matching device; if no bus matches it stays false and
        /// SMBus keeps its previous value.
        /// </summary>
        bool iMCsmbIsSupport = false;
        /// <summary>
        /// Compared with the whole first configuration dword, whose low 16 bits are the vendor ID
        /// and high 16 bits the device ID.
        /// </summary>
        internal System.Collections.Generic.List<int> imc_did_list = new System.Collections.Generic.List<int> { 0x20858086 }; //Skylake-X

        public SKYLAKE_X(ShowInterface _ob, XTU _xtu, Form1 _form1)
        {
            ob = _ob;
            xtu = _xtu;
            form1 = _form1;

            // Scans bus numbers 0–255 and stops at the first match, so if several buses match only
            // the lowest is used.
            for (uint i = 0x0; i <= 0xFF; i++)
            {
                int devid = (int)WinIO.GetPCI(i, 30, 5, 0x00);

                if (imc_did_list.Contains(devid))
                {

                    iMCsmbIsSupport = true;
                    SMBus = i;
                    break;
                }
            }

            Cores = xtu.ocLibrary.SystemInfoLib.Processor.GetPhysicalCpuCoreCount();

            for (int i = 0; i < XTU.Active_Core_Id.Length; i++)
            {
                // For each index, the current and maximum ratio both get the returned value, while
                // the ref arguments receive the low/high range and the default maximum.
                CoreRatio[i] = CoreRatioMax[i] = xtu.GetXTU(XTU.Active_Core_Id[i], ref CoreRatioRange[i, 0], ref CoreRatioRange[i, 1], ref defaultCoreRatioMax[i]);
            }
        }

        /// <summary>
        /// Selects the SPD page for one DIMM. Register offsets step by 4 for each group of four
        /// DIMMs (dimm / 4), so slots 0–3 and 4–7 use separate register sets. Returns false only
        /// when status bit 1 is seen. It returns true after bit 0 appears, and also after 11 polls
        /// 5 ms apart that show neither bit.
        /// </summary>
        private bool Set_SPD_Page(uint dimm, uint addr)
        {
            int count = 0;

            WinIO.SetPCI(SMBus, 30, 5, (uint)(0xB4 + (dimm / 4) * 4), 0x00);
            // Read-modify-write: only the bits under mask 0xCEE00000 survive, and the command
            // fields are rebuilt on the next line.
            uint data = WinIO.GetPCI(SMBus, 30, 5, (uint)(0x9C + (dimm / 4) * 4)) & 0xCEE00000u;
            // For 0x6E, (0x6E >> 4) = 6 goes in at bit 11 and (0xE >> 1) = 7 at bit 8, giving
            // 0x20088000 + 0x3000 + 0x700 = 0x2008B700 before the kept bits are ORed in.
            data |= (uint)(0x20088000 + ((addr >> 4) << 11) + (((addr & 0xF) >> 1) << 8));
            WinIO.SetPCI(SMBus, 30, 5, (uint)(0x9C + (dimm / 4) * 4), data);
            do
            {
                uint status = WinIO.GetPCI(SMBus, 30, 5, (uint)(0xA8 + (dimm / 4) * 4));
                if ((status & 0x02) != 0)
                {
                    return false; //SMB_BUSY
                }
                else if ((status & 0x01) != 0)
                {
                    Thread.Sleep(5);
                    break;
                }
                else
                {
                    Thread.Sleep(5);
                    count++;
                }

            } while (count <= 10);

            return true;
        }

        /// <summary>
        /// Reads one SPD byte from the currently selected page. Only idx % 0x100 reaches the
        /// command, so offsets 256–511 address the same low bytes as 0–255 and return upper-page
        /// data only if Set_SPD_Page selected the upper page first. When status bit 1 is set it
        /// returns 0xFF, which the callers' presence test reads as an empty slot.
        /// </summary>
        private byte ReadByte(uint dimm, uint addr, uint idx)
        {
            int count = 0;

            uint data = WinIO.GetPCI(SMBus, 30, 5, (uint)(0x9C + (dimm / 4) * 4)) & 0xCEE00000u;
            // dimm % 4 picks the slot within the group that dimm / 4 selected. For example, dimm
            // 5, addr 10 and idx 330 give 0x20080000 + 0x5000 + 0x100 + 0x4A.
            data |= (uint)(0x20080000 + (addr << 11) + ((dimm % 4) << 8) + (idx % 0x100));
            WinIO.SetPCI(SMBus, 30, 5, (uint)(0x9C + (dimm / 4) * 4), data);

            uint status;
            do
            {
                status = WinIO.GetPCI(SMBus, 30, 5, (uint)(0xA8 + (dimm / 4) * 4));
                if ((status & 0x02) != 0)
                {
                    return 0xFF; //SMB_BUSY
                }
                else if ((status & 0x01) != 0)
                {
                    Thread.Sleep(5);
                    break;
                }
                else
                {
                    Thread.Sleep(5);
                    count++;
                }
            } while (count <= 10);

            // The result is the low 8 bits of the data register, which is read even when polling
            // ran out.
            uint rb = WinIO.GetPCI(SMBus, 30, 5, (uint)(0xB4 + (dimm / 4) * 4)) & 0xFF; // Read Data

            return (byte)rb;
        }
        /// <summary>
        /// Looks up a two-byte key in form1.JedecID. An unknown key comes back as four uppercase
        /// hex digits, e.g. 0x80CE gives "80CE".
        /// </summary>
        string GetManufacturerString(int key)
        {
            if (!form1.JedecID.ContainsKey(key))
                return string.Format("{0:X4}", key);
            return (string)form1.JedecID[key];
        }

        /// <summary>
        /// Copies the full 512-byte SPD of each populated slot into form1.pch.SMB.SPD and dumps it
        /// to spd.log.
        /// </summary>
        void ReadSPD()
        {
            for (uint dimm = 0; dimm < 8; dimm++)
            {
                Set_SPD_Page(dimm, SPD_Lower_Bank); //Lower Bank

                // These eight reads are discarded; only the reads after them are used.
                for (uint i = 0; i < 8; i++)
                    ReadByte(dimm, 10, i);

                byte data0 = ReadByte(dimm, 10, 0);
                byte data8 = ReadByte(dimm, 10, 1);
                // A slot counts as populated unless both byte 0 and byte 1 read 0xFF. A busy
                // controller also yields 0xFF, so a busy slot looks empty.
                if (data0 != 0xFF || data8 != 0xFF)
                {
                    form1.pch.SMB.DIMM_POP[dimm] = true;
                    for (uint i = 0; i < 256; i++)
                        form1.pch.SMB.SPD[dimm, i] = ReadByte(dimm, 10, i);
                    Set_SPD_Page(dimm, SPD_Upper_Bank);
                    for (uint i = 256; i < 512; i++)
                        form1.pch.SMB.SPD[dimm, i] = ReadByte(dimm, 10, i);
                    // Restores the lower page so later reads on this DIMM start on bytes 0–255.
                    Set_SPD_Page(dimm, SPD_Lower_Bank);

                    logDebug dfm = new logDebug("spd.log");
                    dfm.WriteLogDebug("DIMM" + dimm.ToString());
                    // 0x20 rows of 16 bytes print all 512 bytes, each row prefixed by its row
                    // number in hex.
                    for (uint i = 0; i < 0x20; i++)
                    {
                        string str = string.Format("{0:X2}  ", i);
                        for (uint j = 0; j < 16; j++)
                        {
                            str += string.Format("{0:X2} ", form1.pch.SMB.SPD[dimm, i * 16 + j]);
                        }
                        dfm.WriteLogDebug(str);
                    }
                }
            }
        }

        /// <summary>
        /// Decodes selected SPD fields for each populated slot: base and XMP speeds, capacity, raw
        /// card, manufacturer IDs and part number. Lower-page fields are read first. The page is
        /// then switched to upper for offsets 320–478 and left there; the next slot's Set_SPD_Page
        /// call restores the lower page. Each field has its own try block, so a failure sets only
        /// that field to 0 or "" and the rest still run.
        /// </summary>
        public override void ReadXMP()
        {
            for (uint dimm = 0; dimm < 8; dimm++)
            {
                Set_SPD_Page(dimm, SPD_Lower_Bank); //Lower Bank

                for (uint i = 0; i < 8; i++)
                    ReadByte(dimm, 10, i);

                byte data0 = ReadByte(dimm, 10, 0);
                byte data8 = ReadByte(dimm, 10, 1);
                if (data0 != 0xFF || data8 != 0xFF)
                {
                    form1.pch.SMB.DIMM_POP[dimm] = true;

                    byte data;
                    byte fine;

                    try
                    {
                        // Speed is 2000000 / (data × 125 ± fine) in integer division, with fine
                        // treated as a signed byte. For example, data 6 and fine 0xC2: the high
                        // bit is set, (byte)(-fine) gives 62, and 2000000 / (750 − 62) = 2906.
                        // Data 0 with fine 0 divides by zero, which lands in the catch and stores
                        // 0.
                        data = ReadByte(dimm, 10, 18);
                        fine = ReadByte(dimm, 10, 125);
                        if ((fine & 0x80) != 0)
                        {
                            fine = (byte)(-fine);
                            form1.pch.SMB.defaultMemoryFrequency[dimm] = 2000000 / ((data * 125) - fine);
                        }
                        else
                            form1.pch.SMB.defaultMemoryFrequency[dimm] = 2000000 / ((data * 125) + fine);
                    }
                    catch
                    {
                        form1.pch.SMB.defaultMemoryFrequency[dimm] = 0;
                    }

                    try
                    {
                        byte width = ReadByte(dimm, 10, 4);
                        byte info = ReadByte(dimm, 10, 6);
                        byte col = ReadByte(dimm, 10, 12);
                        byte row = ReadByte(dimm, 10, 13);

                        // Evaluated left to right in integer arithmetic, so each division
                        // truncates where it stands. Example with width low nibble 5, row low bits
                        // 2, col 0x01 and info 0: 32 × 256 / 8 = 1024, × 32 = 32768, / 8 = 4096, ×
                        // 1 × 1 = 4096, shown as "4GB".
                        var capacity = (int)Math.Pow(2, (width & 0xF)) * 256 / 8 * (int)Math.Pow(2, (row & 0x7) + 3) / (int)Math.Pow(2, ((col + 2) & 0x7)) * (((col & 0x38) >> 3) + 1) * (int)Math.Pow(2, ((info & 0x70) >> 4));
                        if (capacity >= 1024)
                            form1.pch.SMB.Size[dimm] = string.Format("{0}GB", capacity / 1024);
                        else
                            form1.pch.SMB.Size[dimm] = string.Format("{0}MB", capacity);
                    }
                    catch
                    {
                        form1.pch.SMB.Size[dimm] = "";
                    }

                    try
                    {
                        byte data130 = ReadByte(dimm, 10, 130);
                        var str = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "J", "K", "L", "M", "N", "P", "R", "T", "U", "V", "W", "Y", "AA", "AB", "AC", "AD", "AE", "AF", "AG", "AH", "AJ", "AK", "AL", "ZZ" };
                        var str2 = new string[] { "AM", "AN", "AP", "AR", "AT", "AU", "AV", "AW", "AY", "BA", "BB", "BC", "BD", "BE", "BF", "BG", "BH", "BJ", "BK", "BL", "BM", "BN", "BP", "BR", "BT", "BU", "BV", "BW", "BY", "CA", "CB", "ZZ" };

                        // Bit 7 chooses one of the two 32-entry tables and bits 0–4 index it, so
                        // the index is always in range. Bits 5–6 add a digit 0–3; e.g. 0x21 gives
                        // "B1".
                        if ((data130 & 0x80) == 0)
                            form1.pch.SMB.RawCard[dimm] = str[data130 & 0x1F] + (((data130 & 0x60) >> 5).ToString());
                        else
                            form1.pch.SMB.RawCard[dimm] = str2[data130 & 0x1F] + (((data130 & 0x60) >> 5).ToString());
                    }
                    catch
                    {
                        form1.pch.SMB.RawCard[dimm] = "";
                    }

                    //////////////////////////////////////////////////////////////////////////////////////////////////////
                    Set_SPD_Page(dimm, SPD_Upper_Bank); //Upper Bank

                    // Uses the same speed formula as the base speed, with offsets 396/431 here and
                    // 443/478 below. These reach low bytes 140/175 and 187/222 of the upper page.
                    try
                    {
                        data = ReadByte(dimm, 10, 396);
                        fine = ReadByte(dimm, 10, 431);
                        if ((fine & 0x80) != 0)
                        {
                            fine = (byte)(-fine);
                            form1.pch.SMB.XMP1[dimm] = 2000000 / ((data * 125) - fine);
                        }
                        else
                            form1.pch.SMB.XMP1[dimm] = 2000000 / ((data * 125) + fine);
                    }
                    catch
                    {
                        form1.pch.SMB.XMP1[dimm] = 0;
                    }

                    try
                    {
                        data = ReadByte(dimm, 10, 443);
                        fine = ReadByte(dimm, 10, 478);
                        if ((fine & 0x80) != 0)
                        {
                            fine = (byte)(-fine);
                            form1.pch.SMB.XMP2[dimm] = 2000000 / ((data * 125) - fine);
                        }
                        else
                            form1.pch.SMB.XMP2[dimm] = 2000000 / ((data * 125) + fine);
                    }
                    catch
                    {
                        form1.pch.SMB.XMP2[dimm] = 0;
                    }

                    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
                    try
                    {
                        // Bytes 320/321 (upper-page 64/65) are combined below as first × 256 +
                        // second for the name lookup. On failure both are zeroed, so the lookup
                        // uses key 0.
                        form1.pch.SMB.ManufacturerID[dimm, 0] = ReadByte(dimm, 10, 320);
                        form1.pch.SMB.ManufacturerID[dimm, 1] = ReadByte(dimm, 10, 321);
                    }
                    catch
                    {
                        form1.pch.SMB.ManufacturerID[dimm, 0] = 0x0;
                        form1.pch.SMB.ManufacturerID[dimm, 1] = 0x0;
                    }
                    form1.pch.SMB.ManufacturerString[dimm] = GetManufacturerString(form1.pch.SMB.ManufacturerID[dimm, 0] * 256 + form1.pch.SMB.ManufacturerID[dimm, 1]);

                    try
                    {
                        // Allocates 21 bytes but fills only 20, from offsets 329–348, so the last
                        // byte stays zero; the catch zeroes the same 20 bytes.
                        form1.pch.SMB.PartNo[dimm] = new byte[21];
                        for (uint i = 0; i < 20; i++)
                            form1.pch.SMB.PartNo[dimm][i] = ReadByte(dimm, 10, 329 + i);
                    }
                    catch
                    {
                        for (uint i = 0; i < 20; i++)
                            form1.pch.SMB.PartNo[dimm][i] = 0x0;
                    }

                    try
                    {
                        form1.pch.SMB.DRAMManufacturerID[dimm, 0] = ReadByte(dimm, 10, 350);
                        form1.pch.SMB.DRAMManufacturerID[dimm, 1] = ReadByte(dimm, 10, 351);
                    }
                    catch
                    {
                        form1.pch.SMB.DRAMManufacturerID[dimm, 0] = 0x0;
                        form1.pch.SMB.DRAMManufacturerID[dimm, 1] = 0x0;
                    }
                    form1.pch.SMB.DRAMManufacturerString[dimm] = GetManufacturerString(form1.pch.SMB.DRAMManufacturerID[dimm, 0] * 256 + form1.pch.SMB.DRAMManufacturerID[dimm, 1]);
                }
            }
        }

        /// <summary>
        /// Reads SpeedStep and turbo settings from XTU items 41 and 26. For each, the return value
        /// goes to the current field and the out value to the default field. Two MSRs then supply
        /// the temperature target and the highest non-turbo ratio.
        /// </summary>
        public override void GetCPUitemsvalue(string ModelName)
        {
            // SpeedStep Technology
            decimal result;
            speedstep = (int)xtu.GetXTU(41, out result);
            defaultspeedstep = (int)result;

            // Turbo Mode
            turbomode = (int)xtu.GetXTU(26, out result);
            defaultturbomode = (int)result;

            uint eax = 0;
            uint edx = 0;

            // Get CPUTjMax
            WinIO.RDMSR(0x1A2, ref eax, ref edx); // MSR_TEMPERATURE_TARGET(1A2H)
            // Bits 16–23 of EAX; e.g. EAX 0x00640000 gives 100.
            CPUTjMax = (eax >> 16) & 0xFF;

            WinIO.RDMSR(0xCE, ref eax, ref edx); //MSR_PLATFORM_INFO(CE H)
            // Bits 8–15 of EAX; e.g. EAX 0x00002400 gives 36.
            MAX_NON_TURBO_LIM_RATIO = (eax >> 8) & 0xFF;
        }

        public override void ShowCPUFrequency()
        {
            // BCLK holds the GetXTU(1) value times 1000, so dividing by 1000 restores it. For
            // example, BCLK 100000 with a core 0 ratio of 40 shows "4000.00". A zero product
            // leaves the display unchanged.
            double clock = BCLK * CoreRatio[0] / 1000d;
            if (clock > 0)
                ob.ShowCoreCLK(string.Format("{0:####.00}", clock));
        }

        public override void GetCoreRatio()
        {
            uint eax, edx;
            for (int i = 0; i < Cores; i++)
            {
                // The affinity mask 1 << i runs the MSR read on logical processor i. The ratio is
                // bits 8–15 of EAX, e.g. 0x2800 gives 40.
                WinIO.RdmsrTx(0x198, out eax, out edx, 1ul << i);
                CoreRatio[i] = ((eax >> 8) & 0xFF);
            }
        }

        public override void ShowBCLK()
        {
            // BCLK itself is overwritten here, so the override also changes what ShowCPUFrequency
            // computes afterwards. For example, 100000 is displayed as "100.00".
            if (!ShowBCLKOneWay)
                BCLK = realBCLK;
            else
                BCLK = (uint)BCLKOneWay;

            double clock = BCLK / 1000d;
            ob.ShowBCLK(string.Format("{0:000.00}", clock));

        }

        public override uint GetBCLK()
        {
            // The cast truncates, e.g. 99.9996 × 1000 = 99999.6 becomes 99999.
            realBCLK = (uint)(xtu.GetXTU(1) * 1000);
            return realBCLK;
        }
    }
}
