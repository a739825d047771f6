/*
 * Exercises the INIFile helpers against a throwaway file in the temp folder, and the FannkuchRedux
 * stress runner on a worker task. The INI test writes keys and overwrites one. It then checks that
 * absent keys read as an empty string from ReadValue, throw FormatException from the typed
 * readers, and give the supplied default from ReadIntWithDefault. The stress test polls the shared
 * static progress while the run is going.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>Profiles: the INI files the Save and Load buttons write and read, and the auto-tuning stress load.</summary>
    public class ProfileTests
    {
        [Fact]
        public void ASavedValueReadsBackAndAMissingKeyThrowsForTheLoadHandlersToFallBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                INIFile.WriteValue("CPU Profile", "TurboMode", 0, file);
                // The second write replaces the first, so TurboMode reads back as 1.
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
                // Polling keeps the highest value seen, because progress is back at 0 once the run
                // ends.
                seen = Math.Max(seen, CPUStress_FannkuchRedux.ProgressStatus);
                Thread.Sleep(50);
            }
            Assert.InRange(seen, 1, 100);
            Assert.False(CPUStress_FannkuchRedux.Running);
            Assert.Equal(0, CPUStress_FannkuchRedux.ProgressStatus);
        }
    }
}
