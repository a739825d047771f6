using VellaTia.HardwareFeatures;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>CPU: what the CPU class reads from its MSRs when the program creates it.</summary>
    [Collection("device")]
    public class CpuTests
    {
        [Fact]
        public void TjMaxAndTheCoreCountComeFromTheMsrs()
        {
            Device.Start();
            // TjMax is bits 16..23: 0x64 = 100.
            Device.stub_set_msr(0x1A2, 0x00640000);
            // Cores come from bits 16..31 (8), not the low half (0x10).
            Device.stub_set_msr(0x35, 0x00080010);
            bool oc = Features.OCSupport;
            // OCSupport is static and is restored in finally.
            Features.OCSupport = true;
            try
            {
                CPU.SKYLAKE cpu = new CPU.SKYLAKE();
                Assert.Equal(100u, cpu.CPUTjMax);
                Assert.Equal(8u, cpu.Cores);
            }
            finally
            {
                Features.OCSupport = oc;
            }
        }
    }
}
