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
            Device.stub_set_mem(0xFEDC0000 + 0xE070, 18u << 24 | 16u << 16);
            Device.stub_set_mem(0xFEDC0000 + 0xE004, 17u << 19 | (36u - 1) << 10);
            Chipset.Z690 chipset = new Chipset.Z690();
            chipset.GetInfo();

            Assert.Equal(16u, chipset.GetRealtimeMemoryTiming(7));
            Assert.Equal(17u, chipset.GetRealtimeMemoryTiming(8));
            Assert.Equal(36u, chipset.GetRealtimeMemoryTiming(10));
            Assert.Equal(18u, chipset.GetRealtimeMemoryTiming(45));
            Assert.Equal(0u, chipset.GetRealtimeMemoryTiming(999));
        }
    }
}
