using Xunit;

namespace VellaTia.Tests
{
    [Collection("device")]
    public class WinIOTests
    {
        [Fact]
        public void PciConfigGoesThroughCf8AndCfc()
        {
            Device.Start();
            Device.stub_set_pci(0, 31, 0, 0, 0x7A848086);
            Assert.Equal(0x7A848086u, WinIO.GetPCI(0, 31, 0, 0));
            WinIO.SetPCI(0, 31, 4, 0x20, 0xEFA1);
            Assert.Equal(0xEFA1u, Device.stub_pci(0, 31, 4, 0x20));
        }

        [Fact]
        public void MemoryFieldsAreReadAndWrittenInPlace()
        {
            Device.Start();
            Device.stub_set_mem(0xFED10000, 0xABCD);
            Assert.Equal(0xCu, WinIO.GetMemory(0xFED10000, 7, 4));
            WinIO.SetMemory(0xFED10000, 15, 12, 0x5);
            Assert.Equal(0x5BCDu, Device.stub_mem(0xFED10000));
        }

        [Fact]
        public void MsrCmosAndCpuidReachTheDevice()
        {
            Device.Start();
            WinIO.WRMSR(0x1AD, 0x2D2D2D2D, 1);
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0x1AD, ref eax, ref edx);
            Assert.Equal((0x2D2D2D2Du, 1u), (eax, edx));
            WinIO.RdmsrTx(0x1AD, out eax, out edx, 2);
            Assert.Equal(0x2D2D2D2Du, eax);
            WinIO.SetCMOS(0x72, 0x55);
            Assert.Equal(0x55, Device.stub_cmos(0x72));
            Device.stub_set_cpuid(1, 0x906A3, 0, 0, 0);
            Assert.Equal(0xA3, WinIO.callCPUID(1)[0]);
        }

        [Fact]
        public void AClosedDriverReadsDefaults()
        {
            Device.Start();
            Device.stub_set_pci(0, 0, 0, 0, 0x46008086);
            WinIO.Close();
            Assert.Equal(0, Device.stub_started());
            Assert.Equal(0x80000000u, WinIO.GetPCI(0, 0, 0, 0));
            Assert.Equal(uint.MaxValue, WinIO.GetPCIe(0, 0, 0, 0));
        }
    }
}
