using VellaTia.HardwareFeatures;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>CPU: what the CPU class reads from its MSRs when the program creates it, and the
    /// clock it measures.</summary>
    [Collection("device")]
    public class CpuTests
    {
        [Fact]
        public void TjMaxAndTheCoreCountComeFromTheMsrs()
        {
            Device.Start();
            Device.stub_set_msr(0x1A2, 0x00640000);
            Device.stub_set_msr(0x35, 0x00080010);
            bool oc = Features.OCSupport;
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

        [Fact]
        public void TheClockIsMeasuredAgainstTheNearestQuarterRatio()
        {
            // P0 is 0x94 x 25 = 3700 MHz, and the core runs just above it, at 3702 MHz.
            Device.Start();
            Device.stub_set_msr(0xC0010064, 0x894);
            Device.stub_set_msr_rate(0xE7, 3700);
            Device.stub_set_msr_rate(0xE8, 3702);
            CPU.Ryzen_AM5 cpu = new CPU.Ryzen_AM5();

            uint bclk = cpu.GetBCLK();

            Assert.Equal(37.0, cpu.realRatio);
            Assert.InRange(bclk, 100020u, 100090u);
        }
    }
}
