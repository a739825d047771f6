/*
 * Drives the Z690 and WRX80 chipset classes against stub registers. Each test starts a fresh
 * device and places a base address in PCI config or an MSR. It then writes the timing or clock
 * fields at offsets from that base, calls GetInfo and checks the decoded values.
 */
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>Memory: the live timings the chipset reads from the memory controller's MCHBAR.</summary>
    [Collection("device")]
    public class MemoryTimingTests
    {
        [Fact]
        public void LiveTimingsComeFromMchbarFields()
        {
            Device.Start();
            Device.stub_set_pci(0, 0, 0, 0x48, 0xFEDC0001);
            Device.stub_set_mem(0xFEDC0000 + 0xE070, 18u << 24 | 80u << 16);
            // tRAS is stored less one, so 35 in the field reads back as 36.
            Device.stub_set_mem(0xFEDC0000 + 0xE004, 140u << 19 | (36u - 1) << 10);
            Chipset.Z690 chipset = new Chipset.Z690();
            chipset.GetInfo();

            Assert.Equal(new object[] { 80u, 140u, 36u, 18u }, new[] { chipset.tCL, chipset.tRCD, chipset.tRAS, chipset.tCWL });
            Assert.Equal(0u, chipset.GetRealtimeMemoryTiming(999));
        }

        /// <summary>WRX80: the memory clock reference read through a configuration base above 4 GB.</summary>
        [Fact]
        public void MemoryClockComesFromAConfigurationBaseAbove4GB()
        {
            Device.Start();
            Device.stub_set_msr(0xC0010058, 0x1E0000000);
            Device.stub_set_mem(0x1E0000000 + 100, 24);
            Chipset.WRX80 chipset = new Chipset.WRX80();
            chipset.GetInfo();

            Assert.Equal(1333u * 6 / 10, chipset.QCLK_REF);
        }
    }
}
