/*
 * Checks that WinIO's PCI, memory, MSR and CPUID calls reach the stub device's registers, with
 * each test starting from a fresh device.
 */
using Xunit;

namespace VellaTia.Tests
{
    [Collection("device")]
    public class WinIOTests
    {
        [Fact]
        public void PciConfigIsWrittenThroughCf8AndCfc()
        {
            Device.Start();
            WinIO.SetPCI(0, 31, 4, 0x20, 0xEFA1);
            Assert.Equal(0xEFA1u, Device.stub_pci(0, 31, 4, 0x20));
        }

        [Fact]
        public void AMemoryFieldIsWrittenInPlace()
        {
            Device.Start();
            Device.stub_set_mem(0xFED10000, 0xABCD);
            // Bits 15 to 12 of 0xABCD become 5 and the other bits stay, giving 0x5BCD.
            WinIO.SetMemory(0xFED10000, 15, 12, 0x5);
            Assert.Equal(0x5BCDu, Device.stub_mem(0xFED10000));
        }

        [Fact]
        public void MsrWriteThreadReadAndCpuidReachTheDevice()
        {
            Device.Start();
            WinIO.WRMSR(0x1AD, 0x2D2D2D2D, 1);
            WinIO.RdmsrTx(0x1AD, out uint eax, out uint edx, 2);
            // The value written with edx 1 is read back as the pair, eax first.
            Assert.Equal((0x2D2D2D2Du, 1u), (eax, edx));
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
            // After Close the stub reports that it is not started, and a PCI read returns this
            // default instead of the ID set before.
            Assert.Equal(0x80000000u, WinIO.GetPCI(0, 0, 0, 0));
        }
    }
}
