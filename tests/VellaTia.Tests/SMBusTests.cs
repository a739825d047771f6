using System.Collections;
using System.Text;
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

        [Fact]
        public void SpdOfThePopulatedSlotsIsReadFromBothPages()
        {
            PCH.PCH pch = StartPch();
            for (uint k = 0; k < 512; k++)
                Device.stub_set_smbus(0x52, k, (byte)k);
            byte[] part = Encoding.ASCII.GetBytes("M378A1K43CB2-CTD    ");
            for (int k = 0; k < part.Length; k++)
                Device.stub_set_smbus(0x52, (uint)(329 + k), part[k]);

            Assert.NotNull(pch.SMB);
            pch.SMB.ReadSPD();

            Assert.Equal(new[] { false, false, true, false }, new[] { pch.SMB.DIMM_POP[0], pch.SMB.DIMM_POP[1], pch.SMB.DIMM_POP[2], pch.SMB.DIMM_POP[3] });
            Assert.Equal(100, pch.SMB.SPD[2, 100]);
            Assert.Equal(300 - 256, pch.SMB.SPD[2, 300]);
            Assert.StartsWith("4D 33 37 38 41 31 4B ", pch.SMB.ReadSPDPN(2));
        }

        [Fact]
        public void ByteWordAndBlockTransfersReachTheDevice()
        {
            PCH.PCH pch = StartPch();
            Device.stub_set_smbus(0x66, 0, 0);
            Assert.True(pch.SMB.WriteByte(0x66, 0x10, 0x5A));
            Assert.Equal(0x5A, Device.stub_smbus_reg(0x66, 0x10));
            Assert.Equal(0x5A, pch.SMB.ReadByte(0x66, 0x10));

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
        public void AnAbsentDeviceReadsAsEmpty()
        {
            PCH.PCH pch = StartPch();
            Assert.Equal(0xFF, pch.SMB.ReadByte(0x57, 0));
            Device.stub_set_pci(0, 31, 4, 0, 0x12345678);
            Assert.Null(new PCH.PCH(new Hashtable()).SMB);
        }
    }
}
