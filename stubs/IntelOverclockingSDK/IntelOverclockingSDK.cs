// Stand-in for the Intel XTU SDK (Intel.Overclocking.SDK*), which no package registry serves.
// It holds only the members that the built files call, and keeps the tuning controls and their
// tuned values in memory: no XTU service and no hardware is behind it.
using System.Collections.Generic;
using System.Linq;
using Intel.Overclocking.SDK.SystemInfo;
using Intel.Overclocking.SDK.Tuning;

namespace Intel.Overclocking.SDK
{
    public class IntelOverclockingLibrary
    {
        public ITuningLibrary TuningLib { get; private set; }
        public SystemInfoLibrary SystemInfoLib { get; private set; }

        public void Initialize()
        {
            TuningLib = new TuningLibrary();
            SystemInfoLib = new SystemInfoLibrary();
        }
    }
}

namespace Intel.Overclocking.SDK.Tuning
{
    public class ClientTuningControl
    {
        public uint Id { get; set; }
        public decimal DefaultValue { get; set; }
        public decimal ActiveValue { get; set; }
        public bool Enabled { get; set; } = true;
        public bool RealTime { get; set; }
        public IList<decimal> SupportedValues { get; set; } = new List<decimal>();
    }

    public interface ITuningLibrary
    {
        IEnumerable<ClientTuningControl> GetAvailableControls();
        bool IsControlTunableRealTime(uint id);
        bool Tune(uint id, decimal value, bool needReboot);
        bool Tune(uint id, decimal value, out bool needReboot);
    }

    /// <summary>The controls that a machine offers; a value outside SupportedValues is refused.</summary>
    public class TuningLibrary : ITuningLibrary
    {
        public static List<ClientTuningControl> Controls = new List<ClientTuningControl>();

        public IEnumerable<ClientTuningControl> GetAvailableControls() => Controls;

        public bool IsControlTunableRealTime(uint id) => Controls.Any(c => c.Id == id && c.RealTime);

        public bool Tune(uint id, decimal value, bool needReboot) => Tune(id, value, out needReboot);

        public bool Tune(uint id, decimal value, out bool needReboot)
        {
            ClientTuningControl control = Controls.FirstOrDefault(c => c.Id == id);
            needReboot = false;
            if (control == null || !control.Enabled
                || (control.SupportedValues.Count > 0 && !control.SupportedValues.Contains(value)))
                return false;
            control.ActiveValue = value;
            needReboot = !control.RealTime;
            return true;
        }
    }
}

namespace Intel.Overclocking.SDK.SystemInfo
{
    public class SystemInfoLibrary
    {
        public ProcessorInfo Processor { get; } = new ProcessorInfo();
    }

    public class ProcessorInfo
    {
        public static string BrandString = "";

        public string GetBrandString() => BrandString;
    }
}
