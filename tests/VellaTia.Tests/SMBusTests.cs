using System.Collections;
using Xunit;

namespace VellaTia.Tests
{
    [Collection("device")]
    public class SMBusTests
    {
        /// <summary>A PCH whose SMBus controller (0:31.4, I/O BAR 0xEFA1) the program knows.</summary>
        private static PCH.PCH StartPch()
        {
            Device.Start();
            Device.stub_set_pci(0, 31, 4, 0, 0x7AA38086);
            Device.stub_set_pci(0, 31, 4, 0x20, 0xEFA1);
            Device.stub_smbus(0xEFA0);
            return new PCH.PCH(new Hashtable { { 0x80CE, "Samsung" } });
        }

        /// <summary>
        /// DIMM data as MainWindow's start reads it: cpu.ReadXMP() (SKYLAKE.ReadXMP, which reads
        /// MainWindow.MainWin and so cannot run under Mono) calls pch.SMB.ReadXMP(). Two modules;
        /// what one SPD page holds is 0 on the other, so a wrong page select shows.
        /// </summary>
        [Fact]
        public void XmpFrequenciesRawCardAndDramMakerComeFromBothSpdPages()
        {
            PCH.PCH pch = StartPch();
            // Lower page: tCKAVGmin 7 MTB, FTB -42 (DDR4-2400), raw card B1. Upper page (256..511):
            // DRAM maker 0x80CE, XMP1 5 MTB, FTB -48 (3466), XMP2 5 MTB, FTB 0 (3200).
            uint[,] spd = { { 18, 7 }, { 125, 0xD6 }, { 130, 0x21 }, { 350, 0x80 }, { 351, 0xCE }, { 396, 5 }, { 431, 0xD0 }, { 443, 5 } };
            for (int k = 0; k < spd.GetLength(0); k++)
            {
                Device.stub_set_smbus(0x50, spd[k, 0], (byte)spd[k, 1]);
                Device.stub_set_smbus(0x52, spd[k, 0], (byte)spd[k, 1]);
            }

            pch.SMB.ReadXMP();

            Assert.Equal(new[] { true, false, true, false }, new[] { pch.SMB.DIMM_POP[0], pch.SMB.DIMM_POP[1], pch.SMB.DIMM_POP[2], pch.SMB.DIMM_POP[3] });
            Assert.Equal(new[] { 2400.0, 3466.0, 3200.0 }, new[] { pch.SMB.defaultMemoryFrequency[2], pch.SMB.XMP1[2], pch.SMB.XMP2[2] });
            Assert.Equal(new[] { "B1", "Samsung" }, new[] { pch.SMB.RawCard[2], pch.SMB.DRAMManufacturerString[2] });
        }

        /// <summary>Two modules in a row: the second one's bytes 0-255 come from its lower page.</summary>
        [Fact]
        public void ReadSpdReadsEachSlotFromTheLowerPageFirst()
        {
            PCH.PCH pch = StartPch();
            Device.stub_set_smbus(0x50, 2, 0x0C);
            Device.stub_set_smbus(0x51, 2, 0x0C);

            pch.SMB.ReadSPD();

            Assert.Equal(new byte[] { 0x0C, 0x0C }, new[] { pch.SMB.SPD[0, 2], pch.SMB.SPD[1, 2] });
        }

        [Fact]
        public void ByteAndBlockTransfersReachTheDevice()
        {
            PCH.PCH pch = StartPch();
            Device.stub_set_smbus(0x66, 0, 0);
            Assert.True(pch.SMB.WriteByte(0x66, 0x10, 0x5A));
            Assert.Equal(0x5A, Device.stub_smbus_reg(0x66, 0x10));

            pch.SMB.BlockWrite(0x66, 0x20, 3, new byte[] { 1, 2, 3 });
            byte[] written = new byte[32];
            Assert.Equal(3, Device.stub_smbus_block(0x66, 0x20, written));
            Assert.Equal(new byte[] { 1, 2, 3 }, new[] { written[0], written[1], written[2] });

            Device.stub_set_smbus_block(0x66, 0x30, new byte[] { 9, 8, 7, 6 }, 4);
            byte[] read = new byte[32];
            Assert.Equal(4u, pch.SMB.BlockRead(0x66, 0x30, ref read));
            Assert.Equal(new byte[] { 9, 8, 7, 6 }, new[] { read[0], read[1], read[2], read[3] });
        }

        [Fact]
        public void AnUnknownSmbusControllerGivesNoSmb()
        {
            Device.Start();
            Device.stub_set_pci(0, 31, 4, 0, 0x12345678);
            Assert.Null(new PCH.PCH(new Hashtable()).SMB);
        }
    }
}
