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
        [Fact]
        public void AProfileSavedIsLoadedBackAndKeysAreReplacedInPlace()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                INIFile.WriteValue("CPU Profile", "Note", "quiet", file);
                INIFile.WriteValue("CPU Profile", "BCLK", 100.5, file);
                INIFile.WriteValue("Thermal Profile", "ThermalPlan", 2, file);
                INIFile.WriteValue("CPU Profile", "Note", "fast", file);

                Assert.Equal("fast", (string)INIFile.ReadValue("CPU Profile", "Note", file));
                Assert.Equal(100.5, INIFile.ReadDouble("cpu profile", "BCLK", file));
                Assert.Equal(2, INIFile.ReadInt("Thermal Profile", "ThermalPlan", file));
                Assert.Equal(new[] { "[CPU Profile]", "Note=fast", "BCLK=100.5", "[Thermal Profile]", "ThermalPlan=2" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MissingEntriesReadAsEmptyZeroOrTheGivenDefault()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cfg");
            Assert.Equal("", (string)INIFile.ReadValue("Config", "CPU Temp", file));
            Assert.Equal(0, INIFile.ReadInt("Config", "CPU Temp", file));
            Assert.Equal(-1, INIFile.ReadIntWithDefault("Config", "CPU Temp", file, "-1"));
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
