using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>Profiles: the INI files the Save and Load buttons write and read, and the auto-tuning stress load.</summary>
    public class ProfileTests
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

        [Fact]
        public void ASavedValueReadsBackAndAMissingKeyThrowsForTheLoadHandlersToFallBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                INIFile.WriteValue("CPU Profile", "TurboMode", 1, file);
                INIFile.WriteValue("CPU Profile", "VDDCR_CPU0", "1.205", file);
                Assert.Equal(1, INIFile.ReadInt("CPU Profile", "TurboMode", file));
                Assert.Equal(1.205, INIFile.ReadDouble("CPU Profile", "VDDCR_CPU0", file));

                Assert.Equal("", (string)INIFile.ReadValue("CPU Profile", "Note", file));
                Assert.Throws<FormatException>(() => INIFile.ReadInt("CPU Profile", "EIST", file));
                Assert.Throws<FormatException>(() => INIFile.ReadDouble("CPU Profile", "VDDCR_CPU1", file));
                Assert.Equal(-1, INIFile.ReadIntWithDefault("CPUPkg", "SetCD0", file, "-1"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheStressLoadReportsProgressAndEnds()
        {
            Task run = Task.Run(() => CPUStress_FannkuchRedux.RunStress(0));
            int seen = 0;
            while (!run.IsCompleted)
            {
                seen = Math.Max(seen, CPUStress_FannkuchRedux.ProgressStatus);
                Thread.Sleep(50);
            }
            Assert.InRange(seen, 1, 100);
            Assert.False(CPUStress_FannkuchRedux.Running);
            Assert.Equal(0, CPUStress_FannkuchRedux.ProgressStatus);
        }
    }
}
