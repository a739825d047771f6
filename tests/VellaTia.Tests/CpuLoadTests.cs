using System.Runtime.InteropServices;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>CPU load per core and in total, from the processor times ntdll reports (stubs/ntdll).</summary>
    public class CpuLoadTests
    {
        [DllImport("ntdll")] private static extern void stub_set_processor_times(int processor, long idle, long kernel, long user);

        [Fact]
        public void CoreLoadIsOneMinusTheIdleShareOfItsThreads()
        {
            for (int p = 0; p < 4; p++)
                stub_set_processor_times(p, 0, 0, 0);
            CPULoad load = new CPULoad(1, 2, 4);
            // Kernel time includes idle time: processor 0 was idle 300000 of 1000000 ticks.
            stub_set_processor_times(0, 300000, 800000, 200000);
            stub_set_processor_times(1, 100000, 500000, 500000);
            stub_set_processor_times(2, 1000000, 1000000, 0);
            stub_set_processor_times(3, 1000000, 1000000, 0);
            load.Update();
            Assert.Equal(80f, load.coreLoads[0], 3);
            Assert.Equal(0f, load.coreLoads[1], 3);
            Assert.Equal(40f, load.totalLoad, 3);

            // Less than 10 ms on any processor keeps the last result and baseline.
            stub_set_processor_times(0, 300000, 850000, 200000);
            load.Update();
            Assert.Equal(80f, load.coreLoads[0], 3);
        }
    }
}
