/*
 * Finds a supported chipset SMBus host controller by comparing PCI configuration IDs, takes its
 * I/O base address, and reads memory-module SPD data over that bus through WinIO port and PCI
 * access. The PCH constructor picks the controller and builds an SMBusProc, whose constructor lays
 * out the register ports. The SPD readers address slot n at 0x50 + n, select an SPD page, call
 * ReadByte or ReadWord and fill the per-slot public arrays declared on _SMBusProc. Every low-level
 * transfer clears status, waits on the busy bit, loads registers, writes control and polls status,
 * so transfers share one register set and must not overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Threading;

namespace VellaTia.PCH
{
    public class PCH
    {
        /// <summary>
        /// Only General exists; the PCH constructor builds an SMBusProc only for entries of this
        /// type.
        /// </summary>
        internal enum SMBType
        {
            General
        }

        /// <summary>
        /// One candidate controller: its PCI device and function, and the 32-bit value expected at
        /// configuration offset 0, which under PCI holds the device ID in the upper 16 bits and the
        /// vendor ID in the lower 16.
        /// </summary>
        internal class SMBus
        {
            internal uint Dev, Func, DeviceID;
            internal SMBType Type;
        }
        /// <summary>
        /// Stays false when no entry matches on bus 0 or bus 128; SMB is then never assigned, so
        /// callers must check this flag (or SMB for null) before any transfer.
        /// </summary>
        internal Boolean IsSupport = false;
        internal ushort SMBus_BaseAddress;
        public uint VendorID;
        public uint ChipID;
        /// <summary>
        /// Every entry sits at device 0x1F, function 4 and differs only in the expected ID; a new
        /// controller is added as an entry with the same dword layout.
        /// </summary>
        internal List<SMBus> pch_did_list = new List<SMBus>() { 
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0xA1238086, Type=SMBType.General },
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0xA2A38086 , Type=SMBType.General},
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0xA3238086, Type=SMBType.General },
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0x06A38086 , Type=SMBType.General},
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0x43A38086 , Type=SMBType.General},
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0x7AA38086 , Type=SMBType.General},
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0x7A238086 , Type=SMBType.General},
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0x7F238086 , Type=SMBType.General},
            new SMBus() { Dev = 0x1F, Func = 0x04, DeviceID = 0x57968086 , Type=SMBType.General},
        };

        /// <summary>
        /// Set by the constructor on a match, otherwise left null.
        /// </summary>
        public _SMBusProc SMB;


        /// <summary>
        /// Walks the whole list with no early exit, so if more than one entry matched, the last
        /// match's base address and SMBusProc would be kept. JedecID is handed through unchanged
        /// for manufacturer-name lookups.
        /// </summary>
        public PCH(Hashtable JedecID)
        {
            foreach (SMBus pch in pch_did_list)
            {
                if (WinIO.GetPCI(0x00, pch.Dev, pch.Func, 0x00) == pch.DeviceID)
                {
                    IsSupport = true;
                    // Offset 0x20 is read as an I/O base register; masking with 0xFFFE clears bit
                    // 0, which in a PCI I/O base register marks I/O space rather than forming part
                    // of the address, e.g. 0xEFA1 becomes 0xEFA0.
                    SMBus_BaseAddress = (ushort)(WinIO.GetPCI(0x00, pch.Dev, pch.Func, 0x20) & 0xFFFE); //SMBUS

                    if (pch.Type == SMBType.General)
                    {
                        SMB = new SMBusProc(SMBus_BaseAddress, JedecID);
                    }
                }else
                {
                        // Bus 128 is tried only for an entry whose ID did not match on bus 0, with
                        // the same base-address handling.
                        if (WinIO.GetPCI(128, pch.Dev, pch.Func, 0x00) == pch.DeviceID)
                        {
                        IsSupport = true;
                        SMBus_BaseAddress = (ushort)(WinIO.GetPCI(128, pch.Dev, pch.Func, 0x20) & 0xFFFE); //SMBUS

                        if (pch.Type == SMBType.General)
                        {
                            SMB = new SMBusProc(SMBus_BaseAddress, JedecID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the results of the SPD readers and the controller register ports; each per-slot
        /// array is indexed by slot n, the module at SMBus address 0x50 + n, and has room for eight
        /// slots.
        /// </summary>
        public abstract class _SMBusProc
        {
            /// <summary>
            /// Set true by a reader when the slot passes its presence test; nothing here resets it
            /// to false, so earlier true entries survive later calls.
            /// </summary>
            public bool[] DIMM_POP = new bool[8];
            public int[] DIMM_ORDER = { 0, 1, 2, 3, 4, 5, 6, 7 };
            /// <summary>
            /// Raw SPD bytes per slot, filled by ReadSPD for offsets 0-511; ReadDDR5 replaces the
            /// whole array with one of DIMMcount rows by 1024 columns.
            /// </summary>
            public byte[,] SPD = new byte[8, 512];
            public string[] Size = new string[8];
            /// <summary>
            /// Two raw ID bytes, filled by ReadXMP; GetManufacturerString receives them combined as
            /// first byte * 256 + second byte.
            /// </summary>
            public byte[,] ManufacturerID = new byte[8, 2];
            public string[] ManufacturerString = new string[8];
            public byte[][] PartNo = new byte[8][];
            public string[] PartNoString = new string[8];
            /// <summary>
            /// ReadXMP stores 2000000 divided by the cycle time in picoseconds here, or 0 when the
            /// bytes cannot give one.
            /// </summary>
            public double[] defaultMemoryFrequency = new double[8];
            public double[] XMP1 = new double[8];
            public double[] XMP2 = new double[8];
            public string[] RawCard = new string[8];
            public byte[,] DRAMManufacturerID = new byte[8, 2];
            public string[] DRAMManufacturerString = new string[8];

            /// <summary>
            /// Filled by the SMBusProc constructor as fixed offsets 0x00 to 0x08 from the
            /// controller base address.
            /// </summary>
            public ushort SMB_HST_STS;       //SMBus controller host status register                           
            public ushort SMB_HST_CTRL;      //SMBus controller Control Register                                
            public ushort SMB_HST_CMD;       //SMBus controller Host command register                        
            public ushort SMB_XMIT_SLVA;     //SMBus controler Transmit slave address register                
            public ushort SMB_HST_D0;        //SMBus controller Data 0 register                              
            public ushort SMB_HST_D1;        //SMBus controller Data 1 register                               
            public ushort SMB_HST_BlockData; //SMBus controller SMB_HST_BlockData register                   
            public ushort SMB_PEC;           //SMBus controller TCO Packet Engine                                

            public abstract void ReadSPD();
            public abstract string ReadSPDPN(int dimm);
            public abstract void ReadXMP();
            public abstract byte ReadByte(uint addr, uint cmd);
            public abstract Boolean WriteByte(uint addr, uint cmd, byte data);
            public abstract Boolean ProcessCallWrite(uint addr, uint cmd, uint data);
            public abstract uint SelectPageByProcessCallRead(uint addr, uint cmd, byte page);
            public abstract uint ReadWord(uint addr, uint cmd);
            public abstract Boolean WriteWord(uint addr, uint cmd, uint data);
            public abstract Boolean WriteWordEx(uint addr, uint cmd, uint data, uint pec);
            public abstract uint BlockRead(uint addr, uint cmd, ref byte[] bytearray);
            public abstract void BlockWrite(uint addr, uint cmd, uint bytecount, byte[] bytearray);
            public abstract string GetManufacturerString(int key);
            /// <summary>
            /// Default no-op bodies, so a subclass need not implement them.
            /// </summary>
            public virtual void ReadDDR5(int DIMMcount) { }
            public virtual void WriteSlash(int startend, String str) { }
        }

        /// <summary>
        /// Implements the transfers for the General controller type; every transaction goes through
        /// the port addresses set in the constructor, and the SPD readers build on ReadByte,
        /// ReadWord, Select_SPD_Page and SelectPageByProcessCallRead.
        /// </summary>
        public class SMBusProc : _SMBusProc
        {
            internal ushort SMBus_BaseAddress;
            internal Hashtable JedecID;
            /// <summary>
            /// Bus addresses written to switch SPD banks: ReadSPD reads offsets 0-255 after a write
            /// to 0x36 and offsets 256-511 after a write to 0x37. The bank is not tied to a slot
            /// address; ReadSPD selects it once before its loop over all slots.
            /// </summary>
            internal const uint SPD_Lower_Bank = 0x36;
            internal const uint SPD_Upper_Bank = 0x37;
            /// <summary>
            /// Register number sent as the command byte to SelectPageByProcessCallRead, through
            /// which ReadDDR5 changes pages on each module.
            /// </summary>
            const byte MR11 = 0x0B;
            /// <summary>
            /// Port addresses follow the base in order, e.g. a base of 0xEFA0 puts status at
            /// 0xEFA0, control at 0xEFA2 and the slave address at 0xEFA4.
            /// </summary>
            public SMBusProc(ushort smbaddr, Hashtable _JedecID)
            {
                JedecID = _JedecID;
                SMBus_BaseAddress = smbaddr;
                SMB_HST_STS = (ushort)(SMBus_BaseAddress + 0x00);          //SMBus controller host status register
                SMB_HST_CTRL = (ushort)(SMBus_BaseAddress + 0x02);         //SMBus controller Control Register
                SMB_HST_CMD = (ushort)(SMBus_BaseAddress + 0x03);          //SMBus controller Host command register
                SMB_XMIT_SLVA = (ushort)(SMBus_BaseAddress + 0x04);        //SMBus controler Transmit slave address register
                SMB_HST_D0 = (ushort)(SMBus_BaseAddress + 0x05);           //SMBus controller Data 0 register
                SMB_HST_D1 = (ushort)(SMBus_BaseAddress + 0x06);           //SMBus controller Data 1 register
                SMB_HST_BlockData = (ushort)(SMBus_BaseAddress + 0x07);    //SMBus controller SMB_HST_BlockData register
                SMB_PEC = (ushort)(SMBus_BaseAddress + 0x08);    //SMBus controller TCO Packet Engine
            }

            /// <summary>
            /// Sends a one-byte write (command 0, data 0) to the given bank address; the result of
            /// WriteByte is ignored, so a failed switch shows only as reads from the wrong bank.
            /// </summary>
            internal void Select_SPD_Page(uint bank)
            {
                WriteByte(bank, 0x00, 0);
            }

            /// <summary>
            /// Looks up a name by integer key in the JedecID table, falling back to the key as
            /// upper-case hex.
            /// </summary>
            public override string GetManufacturerString(int key)
            {
                // Hashtable compares boxed keys, so a table loaded with keys of another type
                // (long, uint, string) never matches an int key and every lookup falls back to
                // hex.
                if (JedecID.ContainsKey(key))
                {
                    return (string)JedecID[key];
                }
                else
                {
                    // Key 0x1234 gives "1234"; keys above 0xFFFF print more than four digits.
                    return string.Format("{0:X4}", key);
                }
            }

            /// <summary>
            /// For each slot it selects page 0 through MR11 and tests presence, reads byte 232 from
            /// page 1 and bytes 512-553 from page 4, returns to page 0, then takes manufacturer and
            /// capacity from WMI and decodes raw card, part number and DRAM manufacturer from the
            /// bytes read. DIMMcount must not exceed 8, the length of DIMM_POP and the other
            /// per-slot arrays; only SPD is resized.
            /// </summary>
            public override void ReadDDR5(int DIMMcount)
            {
                // Rows of 1024 bytes let the page 4 data keep their absolute offsets 512-553.
                SPD = new byte[DIMMcount, 512 * 2];
                // Win32_PhysicalMemory lists the installed modules in slot order, so a populated
                // slot takes the record after those of the populated slots before it.
                int populated = 0;
                for (int i = 0; i < DIMMcount; i++)
                {
                    // Slot i answers at SMBus address 0x50 + i, e.g. slot 2 at 0x52.
                    uint wmi_addr = (uint)(0x50 + i);
                    //Select Memory 0x0B, page 0 thru WMI(Slot 1)
                    SelectPageByProcessCallRead((uint)(0x50 + i), MR11, 0);

                    //Reading SODIMM ID
                    for (uint j = 0; j <= 7; j++)
                    {
                        // The results of these warm-up reads of offsets 0-7 are discarded; only
                        // the read of 0x80 below decides presence.
                        ReadWord(wmi_addr, j);
                    }

                    // ReadWord gives 0xFFFF on a busy timeout or error status, and also when its
                    // 0xFF presets are left in D0 and D1, so an unanswering slot counts as empty.
                    if (ReadWord(wmi_addr, 0x80) != 0xFFFF)
                    {
                        DIMM_POP[i] = true;
                        //Select Memory page 1 thru WMI

                        SelectPageByProcessCallRead((uint)(0x50 + i), MR11, 1);
                        // The command is one byte wide, so the page chosen above decides which SPD
                        // byte command 232 reaches; it is stored at index 232 and decoded below as
                        // the raw card value.
                        SPD[i, 232] = ReadByte((uint)(0x50 + i), 232);
                        //Select Memory page 4 thru WMI
                        SelectPageByProcessCallRead((uint)(0x50 + i), MR11, 4);
                        // Reads 21 words covering bytes 512-553.
                        for (uint k = 512; k <= 512 + 41; k += 2)
                        {

                            // The command is 0x80 plus the offset within the 128-byte page: k =
                            // 512 sends 0x80, k = 552 sends 0x80 + 40 = 0xA8. The low byte goes to
                            // k and the high byte to k + 1, matching ReadWord's D0-then-D1 order.
                            uint data = ReadWord((uint)(0x50 + i), 0x80 + (k % 128));
                            SPD[i, (int)k] = (byte)(data & 0xFF);
                            SPD[i, (int)k + 1] = (byte)(data >> 8);

                        }
                        //Back to Page 0
                        SelectPageByProcessCallRead((uint)(0x50 + i), MR11, 0);
                        //read DIMM size
                        ManagementScope ms = new ManagementScope();
                        // The WMI query runs again for every populated slot and only one record is
                        // used each time.
                        var query = new ObjectQuery("SELECT * FROM Win32_PhysicalMemory");
                        ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(ms, query);
                        int record = 0;
                        foreach (ManagementObject mo in moSearcher.Get())
                        {
                            // If WMI returns fewer records than populated slots, no record matches
                            // and this slot's manufacturer, size, raw card, part number and DRAM
                            // manufacturer keep whatever they held before.
                            if (record++ != populated)
                                continue;
                            try
                            {
                                ManufacturerString[i] = Convert.ToString(mo["Manufacturer"]);
                            }
                            catch
                            {
                                ManufacturerString[i] = "";
                            }


                            UInt64 size;
                            try
                            {
                                size = Convert.ToUInt64(mo["Capacity"]);
                                // Whole gibibytes by integer division: a Capacity of 17179869184
                                // gives 16; anything under 1073741824, or a null value, gives 0.
                                size /= (1024 * 1024 * 1024);
                            }
                            catch
                            {
                                size = 0;
                            }
                            // Zero gives an empty string rather than "0GB".
                            Size[i] = size > 0 ? string.Format("{0}GB", size) : "";
                            //read dimm rank
                            try
                            {
                                int card_val = SPD[i, 232];
                                string[] card = new string[]{"A", "B", "C", "D", "E", "F", "G", "H", "J", "K", "L", "M", "N",
                    "P", "R", "T", "U", "V", "W", "Y", "AA", "AB", "AC", "AD", "AE", "AF", "AG", "AH", "AJ", "AK"}; ;
                                // The low five bits index the letter table and the top three bits
                                // become the trailing digit: 0x21 gives "B" + 1 = "B1". The table
                                // has 30 entries, so low bits of 30 or 31 throw
                                // IndexOutOfRangeException and the catch leaves "".
                                RawCard[i] = card[(card_val & 0x1F)] + (((card_val & 0xE0) >> 5));
                            }
                            catch
                            {
                                RawCard[i] = "";
                            }
                            //Part Number (267) 30 bytes
                            try
                            {
                                PartNo[i] = new byte[30];
                                for (uint j = 0; j < 30; j++)
                                {
                                    // The part number comes from offsets 521-550 of the page 4
                                    // block read above.
                                    PartNo[i][j] = SPD[i, 521 + j];
                                }
                            }
                            catch
                            {
                                for (uint j = 0; j < 30; j++)
                                {
                                    PartNo[i][j] = 0;
                                }
                            }
                            //DRAM Manufacturer ID Code (ls byte first, padded with continuation codes)
                            try
                            {
                                DRAMManufacturerID[i, 0] = SPD[i, 552];
                                DRAMManufacturerID[i, 1] = SPD[i, 553];
                            }
                            catch
                            {
                                DRAMManufacturerID[i, 0] = 0;
                                DRAMManufacturerID[i, 1] = 0;
                            }
                            // Key is first byte * 256 + second byte, e.g. bytes 0x12 and 0x34 give
                            // 0x1234.
                            DRAMManufacturerString[i] = GetManufacturerString(DRAMManufacturerID[i, 0] * 256 + DRAMManufacturerID[i, 1]);
                        }
                        // Counted only for populated slots and after the WMI loop, so the next
                        // populated slot takes the next record.
                        populated++;
                    }
                }
            }

            /// <summary>
            /// Reads the first four slots only, using the two SPD banks: presence, default speed,
            /// size and raw card from the lower bank, then XMP speeds, manufacturer IDs and part
            /// number from the upper bank. The upper bank is left selected on return; ReadSPD and
            /// ReadSPDPN select their bank before reading.
            /// </summary>
            public override void ReadXMP()
            {
                for (int i = 0; i < 4; i++)
                {
                    uint wmi_addr = (uint)(0x50 + i);
                    // Reselected for every slot because a previous populated slot left the upper
                    // bank selected.
                    Select_SPD_Page(SPD_Lower_Bank);

                    //Reading SODIMM ID
                    for (uint j = 0; j <= 7; j++)
                    {
                        // Discarded warm-up reads before the presence test.
                        ReadByte(wmi_addr, j);
                    }

                    byte id1, id2, ftbtbb1, ftbtbbx;
                    id1 = ReadByte(wmi_addr, 0);
                    id2 = ReadByte(wmi_addr, 1);

                    // ReadByte returns 0xFF on a failed or unanswered read, so a slot counts as
                    // populated when either of the first two bytes differs from 0xFF.
                    if ((id1 != 255) || (id2 != 255))
                    {
                        DIMM_POP[i] = true;


                        //default freq, 18 = Lower byte MTB of  tCKAVGmin, 125 = Lower byte FTB of  tCKAVGmin
                        try
                        {
                            ftbtbb1 = ReadByte((uint)(0x50 + i), 18);
                            ftbtbbx = ReadByte((uint)(0x50 + i), 125);

                            // Cycle time in picoseconds is byte 18 * 125 plus byte 125 read as
                            // signed; 2000000 divided by it in integer arithmetic gives the rate.
                            // With 7 and 0xD6 (-42): 875 - 42 = 833, and 2000000 / 833 = 2400. A
                            // zero cycle time throws DivideByZeroException and the catch stores 0.
                            if ((ftbtbbx & 0x80) != 0)
                            {
                                // Byte negation wraps, turning the two's-complement value into its
                                // magnitude, e.g. 0xD6 becomes 42.
                                ftbtbbx = (byte)(-ftbtbbx);
                                defaultMemoryFrequency[i] = 2000000 / ((ftbtbb1 * 125) - ftbtbbx);
                            }
                            else
                            {
                                defaultMemoryFrequency[i] = 2000000 / ((ftbtbb1 * 125) + ftbtbbx);
                            }
                        }
                        catch
                        {
                            defaultMemoryFrequency[i] = 0;
                        }
                        //read dimm size
                        try
                        {
                            int sdram_package = ReadByte((uint)(0x50 + i), 4);
                            int package_type = ReadByte((uint)(0x50 + i), 6);
                            int width = ReadByte((uint)(0x50 + i), 12);
                            int bus_width = ReadByte((uint)(0x50 + i), 13);

                            // Computes megabytes left to right in int arithmetic: 2^(byte4 & 0x0F)
                            // * 256 / 8, times 2^((byte13 & 7) + 3), divided by 2^((byte12 + 2) &
                            // 7), times ((byte12 & 0x38) >> 3) + 1, times 2^((byte6 & 0x70) >> 4).
                            // With byte4 = 0x05, byte6 = 0x00, byte12 = 0x01, byte13 = 0x03: 1024
                            // * 64 / 8 * 1 * 1 = 8192.
                            int size = (int)Math.Pow(2, (sdram_package & 0x0F)) * 256 / 8 * (int)Math.Pow(2, ((bus_width & 0x07) + 3)) / (int)Math.Pow(2, ((2 + width) & 0x07)) * ((((width) & 0x38) >> 3) + 1) * (int)Math.Pow(2, ((package_type & 0x70) >> 4));
                            if (size >= 1024)
                            {
                                // Sizes of 1024 MB or more show whole gigabytes left-aligned in
                                // six characters: 8192 gives "8GB   ".
                                Size[i] = string.Format("{0,-6}", string.Format("{0}GB", size / 1024));
                            }
                            else
                            {
                                Size[i] = string.Format("{0,-6}", string.Format("{0}MB", size));
                            }
                        }
                        catch
                        {
                            Size[i] = "";
                        }

                        try
                        {
                            int card_val = ReadByte((uint)(0x50 + i), 130);
                            string[] card = new string[]{"A", "B", "C", "D", "E", "F", "G", "H", "J", "K", "L", "M", "N","P", "R", "T", "U", "V", "W", "Y",
                                                        "AA", "AB", "AC", "AD", "AE", "AF", "AG", "AH", "AJ", "AK", "AL", "ZZ"};

                            string[] ecard = new string[]{"AM", "AN", "AP", "AR", "AT", "AU", "AV", "AW", "AY","BA", "BB", "BC", "BD", "BE", "BF", "BG", "BH", "BJ", "BK", "BL",
        "BM", "BN", "BP", "BR", "BT","BU", "BV", "BW", "BY", "CA", "CB", "ZZ" };

                            // Bit 7 picks the second table, the low five bits index one of 32
                            // entries and bits 5-6 give the digit: 0x21 gives "B1", 0xA1 gives
                            // "AN1". Both tables have 32 entries, so the index is always in range.
                            if ((card_val & 0x80) == 0)
                            {
                                RawCard[i] = card[card_val & 0x1f] + ((card_val & 0x60) >> 5);
                            }
                            else
                            {
                                RawCard[i] = ecard[card_val & 0x1f] + ((card_val & 0x60) >> 5);
                            }
                        }
                        catch
                        {
                            RawCard[i] = "";
                        }

                        // From here offsets 256-511 are reached through the upper bank; ReadByte
                        // sends only the low eight bits of the command, so offset 396 goes out as
                        // 140.
                        Select_SPD_Page(SPD_Upper_Bank);

                        //XMP1 freq
                        try
                        {
                            // Same cycle-time arithmetic as the default speed, from offsets 396
                            // and 431 (commands 140 and 175).
                            ftbtbb1 = ReadByte((uint)(0x50 + i), 396);
                            ftbtbbx = ReadByte((uint)(0x50 + i), 431);
                            if ((ftbtbbx & 0x80) != 0)
                            {
                                ftbtbbx = (byte)(-ftbtbbx);
                                XMP1[i] = 2000000 / ((ftbtbb1 * 125) - ftbtbbx);
                            }
                            else
                            {
                                XMP1[i] = 2000000 / ((ftbtbb1 * 125) + ftbtbbx);
                            }
                        }
                        catch
                        {
                            XMP1[i] = 0;
                        }

                        //XMP2 freq, it is possible there is no xmp2 (all 0xff or 0x00)
                        try
                        {
                            ftbtbb1 = ReadByte((uint)(0x50 + i), 443);
                            ftbtbbx = ReadByte((uint)(0x50 + i), 478);
                            // A zero denominator before sign handling is answered with 0 instead
                            // of dividing, e.g. when both bytes are 0.
                            if ((ftbtbb1 * 125 - ftbtbbx) == 0)
                            {
                                XMP2[i] = 0;
                            }
                            else if ((ftbtbbx & 0x80) != 0)
                            {
                                ftbtbbx = (byte)(-ftbtbbx);
                                XMP2[i] = 2000000 / ((ftbtbb1 * 125) - ftbtbbx);
                            }
                            else
                            {
                                XMP2[i] = 2000000 / ((ftbtbb1 * 125) + ftbtbbx);
                            }
                        }
                        catch
                        {
                            XMP2[i] = 0;
                        }
                        //Module Manufacturer ID Code (ls byte first, padded with continuation codes)
                        try
                        {
                            // Offsets 320 and 321 go out as commands 64 and 65 on the upper bank.
                            ManufacturerID[i, 0] = ReadByte((uint)(0x50 + i), 320);
                            ManufacturerID[i, 1] = ReadByte((uint)(0x50 + i), 321);
                        }
                        catch
                        {
                            ManufacturerID[i, 0] = 0;
                            ManufacturerID[i, 1] = 0;
                        }
                        // ReadDDR5 also writes ManufacturerString, from WMI; here it comes from
                        // the SPD bytes through GetManufacturerString.
                        ManufacturerString[i] = GetManufacturerString(ManufacturerID[i, 0] * 256 + ManufacturerID[i, 1]);
                        //Manufacturer's Part Number (329 - 348)
                        try
                        {
                            // 21 bytes, 20 filled from offsets 329-348; the last byte keeps its
                            // default 0.
                            PartNo[i] = new byte[21];
                            for (uint j = 0; j < 20; j++)
                            {
                                PartNo[i][j] = ReadByte((uint)(0x50 + i), 329 + j);
                            }
                        }
                        catch
                        {
                            for (uint j = 0; j < 20; j++)
                            {
                                PartNo[i][j] = 0;
                            }
                        }
                        //DRAM Manufacturer ID Code (ls byte first, padded with continuation codes)
                        try
                        {
                            DRAMManufacturerID[i, 0] = ReadByte((uint)(0x50 + i), 350);
                            DRAMManufacturerID[i, 1] = ReadByte((uint)(0x50 + i), 351);
                        }
                        catch
                        {
                            DRAMManufacturerID[i, 0] = 0;
                            DRAMManufacturerID[i, 1] = 0;
                        }
                        DRAMManufacturerString[i] = GetManufacturerString(DRAMManufacturerID[i, 0] * 256 + DRAMManufacturerID[i, 1]);
                    }
                }
            }

            /// <summary>
            /// Returns the 20 bytes at offsets 329-348 of the given slot as upper-case hex, each
            /// followed by a space, e.g. 0x12 then 0x34 give "12 34 ". Presence is not tested, so
            /// an unanswered slot shows FF for each failed read.
            /// </summary>
            public override string ReadSPDPN(int dimm)
            {
                string readSpdMessage = "";
                Select_SPD_Page(SPD_Upper_Bank);
                //Reading SODIMM ID
                uint wmi_addr = (uint)(0x50 + dimm);
                // Warm-up reads; with the upper bank selected they touch offsets 256-263.
                for (uint j = 0; j <= 7; j++)
                {
                    ReadByte(wmi_addr, j);
                }
                for (uint i = 329; i <= 348; i++)
                {
                    int value = (int)ReadByte(wmi_addr, i);
                    readSpdMessage += String.Format("{0:X2} ", value);
                }
                // Leaves the lower bank selected on return.
                Select_SPD_Page(SPD_Lower_Bank);

                return readSpdMessage;

            }
            /// <summary>
            /// Copies all 512 SPD bytes of each populated slot among the eight into SPD, using the
            /// same presence test as ReadXMP; each populated slot ends by reselecting the lower
            /// bank for the next. SPD must still have eight rows of at least 512 bytes; after
            /// ReadDDR5 with fewer than eight slots the row index goes out of range.
            /// </summary>
            public override void ReadSPD()
            {
                Select_SPD_Page(SPD_Lower_Bank);
                for (int i = 0; i < 8; i++)
                {
                    uint wmi_addr = (uint)(0x50 + i);
                    //Reading SODIMM ID
                    for (uint j = 0; j <= 7; j++)
                    {
                        ReadByte(wmi_addr, j);
                    }

                    byte id1, id2;
                    id1 = ReadByte(wmi_addr, 0);
                    id2 = ReadByte(wmi_addr, 1);
                    if ((id1 != 255) || (id2 != 255))
                    {
                        DIMM_POP[i] = true;
                        for (uint k = 0; k < 256; k++)
                        {
                            SPD[i, k] = ReadByte((uint)(0x50 + i), k);
                        }
                        //Page 1
                        Select_SPD_Page(SPD_Upper_Bank);
                        // k runs 256-511, but ReadByte sends only k & 0xFF, so offset 300 goes out
                        // as command 44 on the upper bank while still landing at index 300.
                        for (uint k = 256; k < 512; k++)
                        {
                            SPD[i, k] = ReadByte((uint)(0x50 + i), k);
                        }
                        Select_SPD_Page(SPD_Lower_Bank);
                    }
                }
            }

            #region [ reserved !! ] High Level IO entry points
            /// <summary>
            /// Empty override; the base version is also empty.
            /// </summary>
            public override void WriteSlash(int startend, String str) { }  //reserved !!
            #endregion [ reserved !! ]

            #region Low Level IO entry points
            /// <summary>
            /// Byte write: slave address shifted left with bit 0 clear (0x50 becomes 0xA0), command
            /// in HST_CMD, data in HST_D0, then control 0x48, the value ReadByte also uses. Returns
            /// true on completion, false on an error status or after 101 polls of 5 ms.
            /// </summary>
            public override Boolean WriteByte(uint addr, uint cmd, byte data)
            {
                int i = 0;
                //clear SMB Host Status register
                WinIO.SetIO(SMB_HST_STS, 0x1F);
                // Writing 0x1F clears status bits 0-4; this busy wait on bit 0 has no retry limit,
                // unlike the read methods, so a controller that stays busy keeps the call here.
                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                }
                //I2C-style control byte of BL24SM01G/I02G
                WinIO.SetIO(SMB_XMIT_SLVA, addr << 1);
                //Host command Byte
                WinIO.SetIO(SMB_HST_CMD, cmd);
                //Transmit Data Byte
                WinIO.SetIO(SMB_HST_D0, data);
                //Transaction Control
                WinIO.SetIO(SMB_HST_CTRL, 0x48);

                // Status bit 2 or 3 (0x0C) means failure; bit 1 set with bit 0 clear means done,
                // followed by one more 5 ms pause.
                do
                {
                    uint hststs = WinIO.GetIO(SMB_HST_STS);
                    if ((hststs & 0x0C) != 0)
                    {
                        return false;
                    }
                    if ((hststs & 0x03) == 0x02)
                    {
                        Thread.Sleep(5);
                        return true;
                    }
                    Thread.Sleep(5);
                    i++;
                }
                while (i <= 100);

                return false;

            }

            /// <summary>
            /// Same sequence as WriteByte, but sends a 16-bit value with the low byte in HST_D0 and
            /// the high part in HST_D1, under control 0x50, the value SelectPageByProcessCallRead
            /// uses. Data 0x1234 puts 0x34 in D0 and 0x12 in D1.
            /// </summary>
            public override Boolean ProcessCallWrite(uint addr, uint cmd, uint data)
            {
                int i = 0;
                //clear SMB Host Status register
                WinIO.SetIO(SMB_HST_STS, 0x1F);
                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                }
                //I2C-style control byte of BL24SM01G/I02G
                WinIO.SetIO(SMB_XMIT_SLVA, addr << 1);
                //Host command Byte
                WinIO.SetIO(SMB_HST_CMD, cmd);
                //Transmit Data Byte
                WinIO.SetIO(SMB_HST_D0, data & 0xFF);
                // The high part is not masked here, so bits above 15 also reach the D1 write.
                WinIO.SetIO(SMB_HST_D1, data >> 8);
                //Transaction Control
                WinIO.SetIO(SMB_HST_CTRL, 0x50);

                do
                {
                    uint hststs = WinIO.GetIO(SMB_HST_STS);
                    if ((hststs & 0x0C) != 0)
                    {
                        return false;
                    }
                    if ((hststs & 0x03) == 0x02)
                    {
                        Thread.Sleep(5);
                        return true;
                    }
                    Thread.Sleep(5);
                    i++;
                }
                while (i <= 100);

                return false;
            }

            /// <summary>
            /// Word write under control 0x4C, the value ReadWord uses; bits above 15 of data are
            /// dropped, e.g. 0x1ABCD sends 0xCD then 0xAB.
            /// </summary>
            public override Boolean WriteWord(uint addr, uint cmd, uint data)
            {
                int i = 0;
                //clear SMB Host Status register
                WinIO.SetIO(SMB_HST_STS, 0x1F);
                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                }
                uint data_lsb = data & 0xFF;
                uint data_msb = (data & 0xFF00) >> 8;


                //I2C-style control byte of BL24SM01G/I02G
                WinIO.SetIO(SMB_XMIT_SLVA, addr << 1);
                //Host command Byte
                WinIO.SetIO(SMB_HST_CMD, cmd);
                //Transmit Data Byte
                WinIO.SetIO(SMB_HST_D0, data_lsb);
                WinIO.SetIO(SMB_HST_D1, data_msb);

                //Transaction Control
                WinIO.SetIO(SMB_HST_CTRL, 0x4C);

                do
                {
                    uint hststs = WinIO.GetIO(SMB_HST_STS);
                    if ((hststs & 0x0C) != 0)
                    {
                        return false;
                    }
                    if ((hststs & 0x03) == 0x02)
                    {
                        Thread.Sleep(5);
                        return true;
                    }
                    Thread.Sleep(5);
                    i++;
                }
                while (i <= 100);

                return false;
            }

            /// <summary>
            /// Moves every field one register along from WriteWord: pec goes to HST_CMD, cmd to
            /// HST_D0, the low data byte to HST_D1 and the high data byte to the port at base + 8.
            /// It writes control 0x80 first, clears status and waits again, then starts with 204
            /// (0xCC), which is WriteWord's 0x4C with bit 7 added.
            /// </summary>
            public override Boolean WriteWordEx(uint addr, uint cmd, uint data, uint pec)
            {
                int i = 0;
                //clear SMB Host Status register
                WinIO.SetIO(SMB_HST_STS, 0x1F);
                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                }
                uint data_lsb = data & 0xFF;
                uint data_msb = (data & 0xFF00) >> 8;

                //I2C-style control byte of BL24SM01G/I02G
                WinIO.SetIO(SMB_XMIT_SLVA, addr << 1);
                //Host command Byte
                WinIO.SetIO(SMB_HST_CMD, pec);
                //Transmit Data Byte
                WinIO.SetIO(SMB_HST_D0, cmd);
                WinIO.SetIO(SMB_HST_D1, data_lsb);
                //PEC Data Byte
                WinIO.SetIO(SMB_PEC, data_msb);
                //Transaction Control
                WinIO.SetIO(SMB_HST_CTRL, 0x80);

                //clear SMB Host Status register
                WinIO.SetIO(SMB_HST_STS, 0x1F);
                // A second busy wait with no retry limit, after the control write of 0x80.
                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                }
                //Transaction Control
                WinIO.SetIO(SMB_HST_CTRL, 204);

                do
                {
                    uint hststs = WinIO.GetIO(SMB_HST_STS);
                    if ((hststs & 0x0C) != 0)
                    {
                        return false;
                    }
                    if ((hststs & 0x03) == 0x02)
                    {
                        Thread.Sleep(5);
                        return true;
                    }
                    Thread.Sleep(5);
                    i++;
                }
                while (i <= 100);

                return false;
            }

            //use write transaction to select memory page (MR11)
            public override uint SelectPageByProcessCallRead(uint addr, uint cmd, byte page)
            {
                // Sends page through HST_D0 with command cmd to addr, under control 0x50 and with
                // the read direction bit set. Returns 0xFF when the controller stays busy past 11
                // polls or reports an error; callers ignore the result.
                int i = 0;
                //clear SMB Host Status register
                WinIO.SetIO(SMB_HST_STS, 0x1E);

                // Clearing with 0x1E leaves bit 0 untouched, unlike the 0x1F used by the other
                // transfers.
                WinIO.SetIO(SMB_HST_D0, page);

                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                    i++;
                    if (i > 10)
                    {
                        return 0xFF;
                    }
                }

                i = 0;

                //lsb
                WinIO.SetIO(SMB_HST_CMD, cmd & 0xFF);

                //Transmit Slave Address Register
                WinIO.SetIO(SMB_XMIT_SLVA, (addr << 1) | 1);

                //Transaction Control, Process Call
                WinIO.SetIO(SMB_HST_CTRL, 0x50);

                // At most 11 polls of 5 ms; a timeout falls through to the register read instead
                // of reporting failure.
                do
                {
                    uint hststs = WinIO.GetIO(SMB_HST_STS);
                    if ((hststs & 0x0C) != 0)
                    {
                        return 0xFF; //error
                    }
                    if ((hststs & 0x03) == 0x02)
                    {
                        Thread.Sleep(5);
                        break;
                    }
                    Thread.Sleep(5);
                    i++;
                }
                while (i <= 10);

                // The byte cast keeps only the low eight bits, so the result is HST_D0 alone: D1 =
                // 0x12 and D0 = 0x34 give 0x34.
                return (byte)((WinIO.GetIO(SMB_HST_D1) << 8) + WinIO.GetIO(SMB_HST_D0));
            }

            /// <summary>
            /// Returns 0xFF when the controller stays busy past 11 polls or flags an error, which
            /// callers cannot tell from a stored 0xFF byte. Only the low eight bits of cmd are
            /// sent, which is why the SPD readers switch banks to reach offsets 256-511.
            /// </summary>
            public override byte ReadByte(uint addr, uint cmd)
            {
                int i = 0;

                //clear all status register
                WinIO.SetIO(SMB_HST_STS, 0x1F);

                // Presetting D0 means a transfer that never writes the register also reads back as
                // 0xFF.
                WinIO.SetIO(SMB_HST_D0, 0xFF);


                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                    i++;
                    if (i > 10)
                    {
                        return 0xFF;
                    }
                }

                i = 0;

                //I2C-style command code of BL24SM01G/I02G 
                WinIO.SetIO(SMB_HST_CMD, cmd & 0xFF);
                // Bit 0 set marks a read: 0x50 becomes 0xA1.
                WinIO.SetIO(SMB_XMIT_SLVA, (addr << 1) | 1);

                //Transaction Control
                WinIO.SetIO(SMB_HST_CTRL, 0x48);


                // Up to 11 polls; on timeout the loop ends and D0 is still returned.
                do
                {
                    uint hststs = WinIO.GetIO(SMB_HST_STS);
                    if ((hststs & 0x0C) != 0)
                    {
                        return 0xFF;
                    }
                    if ((hststs & 0x03) == 0x02)
                    {
                        Thread.Sleep(5);
                        break;
                    }
                    Thread.Sleep(5);
                    i++; 
                }
                while (i <= 10);

                return (byte)WinIO.GetIO(SMB_HST_D0);
            }
            /// <summary>
            /// Word read: D0 and D1 preset to 0xFF, control 0x4C, and a result of D0 + D1 * 256,
            /// e.g. D0 = 0x34 and D1 = 0x12 give 0x1234. Busy timeout and error both return 0xFFFF,
            /// the value ReadDDR5 treats as an empty slot.
            /// </summary>
            public override UInt32 ReadWord(uint addr, uint cmd)
            {
                int i = 0;
                uint ret;
                //Clear All Status register;
                WinIO.SetIO(SMB_HST_STS, 0x1F);

                WinIO.SetIO(SMB_HST_D0, 0xFF);
                WinIO.SetIO(SMB_HST_D1, 0xFF);

                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                    i++;
                    if (i > 10)
                    {
                        return 0xFFFF;
                    }
                }

                i = 0;


                //I2C-style command code of BL24SM01G/I02G 
                WinIO.SetIO(SMB_HST_CMD, cmd & 0xFF);

                WinIO.SetIO(SMB_XMIT_SLVA, (addr << 1) | 1);

                //Transaction Control
                WinIO.SetIO(SMB_HST_CTRL, 0x4C);

                //Different to WRITE, After Writring Control Code perform check status 
                do
                {
                    uint hststs = WinIO.GetIO(SMB_HST_STS);
                    if ((hststs & 0x0C) != 0)
                    {
                        return 0xFFFF;
                    }
                    if ((hststs & 0x03) == 0x02)
                    {
                        Thread.Sleep(5);
                        break;
                    }
                    Thread.Sleep(5);
                    i++;
                }
                while (i <= 10);

                ret = (uint)(WinIO.GetIO(SMB_HST_D0) + (WinIO.GetIO(SMB_HST_D1) << 8));

                return ret;
            }

            /// <summary>
            /// Returns the count the device reported in HST_D0; a count larger than
            /// bytearray.Length is returned without reading any data, so callers compare the result
            /// with their buffer size.
            /// </summary>
            public override uint BlockRead(uint addr, uint cmd, ref byte[] bytearray)
            {
                int i = 0;
                uint bytecount;


                //clear all status registers.
                WinIO.SetIO(SMB_HST_STS, 0x9F);

                // The 0x9F clear also resets bit 7, the per-byte flag the loops below wait on;
                // this busy wait gives up after 11 polls and continues rather than failing.
                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                    i++;
                    if (i > 10)
                    { break; }
                }
                //I2C-style command code of BL24SM01G/I02G 
                WinIO.SetIO(SMB_HST_CMD, cmd & 0xFF);

                WinIO.SetIO(SMB_XMIT_SLVA, (addr << 1) | 1);

                //Transaction Control, SMBUS or I2Creads and writes to the SMBus
                WinIO.SetIO(SMB_HST_CTRL, 0x54);

                Thread.Sleep(5);

                i = 0;
                do
                {
                    // Waits up to 11 polls for bit 7; on timeout the count is read anyway.
                    if ((WinIO.GetIO(SMB_HST_STS) & 0x80) == 0x80)
                    {
                        break;
                    }
                    Thread.Sleep(5);
                    i++;
                }
                while (i <= 10);

                bytecount = (uint)(WinIO.GetIO(SMB_HST_D0));

                if (bytecount > bytearray.Length)
                {
                    return bytecount;
                }

                // For each byte: wait up to 11 polls for bit 7, read HST_BlockData, then write
                // 0x80 to clear the flag so the next byte can arrive.
                for (i = 0; i < bytecount; i++)
                {
                    int j = 0;
                    while ((WinIO.GetIO(SMB_HST_STS) & 0x80) == 0)
                    {
                        Thread.Sleep(5);
                        j++;
                        if (j > 10)
                        {
                            break;
                        }
                    }
                    bytearray[i] = (byte)WinIO.GetIO(SMB_HST_BlockData);

                    // Fires after the second-to-last byte: with a count of 4 it runs when i = 2.
                    // 0x34 is 0x54 with bit 6 cleared and bit 5 set, written before the last byte
                    // comes in; a count of 1 never triggers it.
                    if (i + 1 == (bytecount - 1))
                    {
                        WinIO.SetIO(SMB_HST_CTRL, 0x34);
                    }


                    WinIO.SetIO(SMB_HST_STS, 0x80);
                }

                return bytecount;
            }

            /// <summary>
            /// Block write of bytecount bytes: the count goes in HST_D0, bytearray[0] is loaded
            /// before the start, and each later byte is loaded once bit 7 shows the previous one
            /// was taken. bytearray[0] is read even when bytecount is 0, bytearray must hold at
            /// least bytecount bytes, and nothing reports success or failure.
            /// </summary>
            public override void BlockWrite(uint addr, uint cmd, uint bytecount, byte[] bytearray)
            {
                int i = 0;

                //clear all status registers.
                WinIO.SetIO(SMB_HST_STS, 0x9F);

                while ((WinIO.GetIO(SMB_HST_STS) & 0x01) != 0)
                {
                    Thread.Sleep(5);
                    i++;
                    if (i > 10)
                    {
                        break;
                    }
                }

                //I2C-style command code of BL24SM01G/I02G
                WinIO.SetIO(SMB_HST_CMD, cmd);

                // Write direction: 0x50 becomes 0xA0.
                WinIO.SetIO(SMB_XMIT_SLVA, addr << 1);

                //Transmit Data
                WinIO.SetIO(SMB_HST_D0, bytecount);

                //Transmit Data
                WinIO.SetIO(SMB_HST_BlockData, bytearray[0]);

                //Transaction Control
                WinIO.SetIO(SMB_HST_CTRL, 0x54);

                Thread.Sleep(5);

                for (int j = 1; j <= bytecount; j++)
                {
                    i = 0;
                    do
                    {
                        if ((WinIO.GetIO(SMB_HST_STS) & 0x80) == 0x80)
                        {
                            break;
                        }
                        Thread.Sleep(5);
                        i++;
                    }
                    while (i <= 10);

                    // With a count of 3: byte 0 goes before the start, j = 1 and j = 2 load bytes
                    // 1 and 2, and at j = 3 the status write of 0xC0 sets bits 7 and 6 instead of
                    // loading more data.
                    if (j == bytecount)
                    {
                        //End of buffer notification
                        WinIO.SetIO(SMB_HST_STS, 0xC0);
                    }
                    else
                    {
                        //Indicates host is ready for next byte
                        WinIO.SetIO(SMB_HST_BlockData, bytearray[j]);
                        WinIO.SetIO(SMB_HST_STS, 0x80);
                    }
                }
            }
            #endregion Low Level IO entry points
        }
    }
}
