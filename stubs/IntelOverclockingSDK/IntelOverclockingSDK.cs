// Stand-in for the Intel XTU SDK (Intel.Overclocking.SDK*), which no package registry serves.
// It declares only the members that the built XTU.cs calls, so that XTU.cs and SWSMI.cs compile.
// No XTU service is behind it, so Initialize throws rather than make up controls or values;
// nothing in the built program creates an XTU object.
using System;
using System.Collections.Generic;
using Intel.Overclocking.SDK.SystemInfo;
using Intel.Overclocking.SDK.Tuning;

namespace Intel.Overclocking.SDK
{
    public class IntelOverclockingLibrary
    {
        public ITuningLibrary TuningLib { get; }
        public SystemInfoLibrary SystemInfoLib { get; }

        public void Initialize() => throw new NotSupportedException("No Intel XTU service behind this stand-in.");
    }
}

namespace Intel.Overclocking.SDK.Tuning
{
    public class ClientTuningControl
    {
        public uint Id { get; }
        public decimal DefaultValue { get; }
        public decimal ActiveValue { get; }
        public bool Enabled { get; }
        public IList<decimal> SupportedValues { get; }
    }

    public interface ITuningLibrary
    {
        IEnumerable<ClientTuningControl> GetAvailableControls();
        bool IsControlTunableRealTime(uint id);
        bool Tune(uint id, decimal value, bool needReboot);
        bool Tune(uint id, decimal value, out bool needReboot);
    }
}

namespace Intel.Overclocking.SDK.SystemInfo
{
    public abstract class SystemInfoLibrary
    {
        public abstract ProcessorInfo Processor { get; }
    }

    public abstract class ProcessorInfo
    {
        public abstract string GetBrandString();
    }
}
