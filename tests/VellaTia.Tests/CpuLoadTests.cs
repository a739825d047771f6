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
            // Each processor p starts from its own sample: p * 100000 idle, kernel and user ticks.
            for (int p = 0; p < 6; p++)
                stub_set_processor_times(p, p * 100000, p * 100000, p * 100000);
            // Two cores of three threads: processors 0-2 and 3-5.
            CPULoad load = new CPULoad(1, 2, 6);
            // Kernel time includes idle time: processor 0 was idle 300000 of 1000000 ticks, 1 and 2
            // were idle 100000 and 200000 of theirs, 3 to 5 all of theirs.
            stub_set_processor_times(0, 300000, 800000, 200000);
            stub_set_processor_times(1, 200000, 600000, 600000);
            stub_set_processor_times(2, 400000, 800000, 600000);
            for (int p = 3; p < 6; p++)
                stub_set_processor_times(p, p * 100000 + 1000000, p * 100000 + 1000000, p * 100000);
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
