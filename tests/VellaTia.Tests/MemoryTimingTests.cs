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
            Device.stub_set_mem(0xFEDC0000 + 0xE004, 140u << 19 | (36u - 1) << 10);
            Chipset.Z690 chipset = new Chipset.Z690();
            chipset.GetInfo();

            Assert.Equal(new object[] { 80u, 140u, 36u, 18u }, new[] { chipset.tCL, chipset.tRCD, chipset.tRAS, chipset.tCWL });
            Assert.Equal(0u, chipset.GetRealtimeMemoryTiming(999));
        }
    }
}
