/*
 * Holds the detected processor's topology, cache sizes, ratio tables and live power, current and
 * voltage readings as bindable state, raising PropertyChanged from its notifying property setters.
 * Platform subclasses such as ArrowLake fill the public fields in their constructors and implement
 * the four abstract clock and XMP methods. The remaining virtual hooks default to doing nothing,
 * returning 0 or false, or returning all ones. The collection-changed handlers turn element
 * replacements in the observable collections into property notifications, a nested converter
 * formats mailbox voltages for display, and a nested struct carries ratio entries for rtStruct.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace VellaTia.CPU
{
    public abstract class CPU : INotifyPropertyChanged
    {
        /// <summary>
        /// A collection of ratio entries for binding; rtStructOnCollectionChanged raises
        /// notifications under this name.
        /// </summary>
        public ObservableCollection<RatioStruct> rtStruct { get; set; }
        internal uint BaseFreq = 0;
        /// <summary>
        /// Parallel arrays: ArrowLake stores in rtOrder the logical processor index each P-core was
        /// probed on and in rtValue that core's ratio, both sorted by descending ratio.
        /// </summary>
        internal int[] rtOrder;
        internal uint[] rtValue;

        public string ProcessorFamily = "";

        /// <summary>
        /// This method fits the CollectionChanged handler signature. It forwards only Replace, so
        /// adds, removes, moves and resets raise no rtStruct notification.
        /// </summary>
        public void rtStructOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                OnPropertyChanged("rtStruct");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means that a handler removed between the null
            // check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The default and current BIOS BCLK settings both start at 100.00. The setter raises a
        /// notification even when the value is unchanged.
        /// </summary>
        public double defaultBCLKBIOSsetting = 100.00;
        private double m_BCLKBIOSsetting = 100.00;
        public double BCLKBIOSsetting
        {
            get
            {
                return m_BCLKBIOSsetting;
            }

            set
            {
                m_BCLKBIOSsetting = value;
                OnPropertyChanged("BCLKBIOSsetting");
            }
        }

        /// <summary>
        /// The requested BCLK setting; like the other notifying properties, its setter does not
        /// compare the old and new values.
        /// </summary>
        private double m_BCLKsetting = 100.00;
        public double BCLKsetting
        {
            get
            {
                return m_BCLKsetting;
            }

            set
            {
                m_BCLKsetting = value;
                OnPropertyChanged("BCLKsetting");
            }
        }


        /// <summary>
        /// A raw clock reading in thousandths. ArrowLake.GetBCLK keeps the last nonzero reading
        /// here, and ShowBCLK divides it by 1000 into BCLK.
        /// </summary>
        public double realBCLK;
        private double m_BCLK;
        public double BCLK
        {
            get
            {
                return m_BCLK;
            }

            set
            {
                m_BCLK = value;
                OnPropertyChanged("BCLK");
            }
        }
        public double realCPUFrequency = 0.0;
        private double m_CoreCLK = 0.00;
        /// <summary>
        /// Stored as a double but exposed as text: the getter returns two decimals, or an empty
        /// string when the value is 0 or below. The setter uses double.Parse under the current
        /// culture, so a non-numeric string throws and leaves the old value. The getter and
        /// ArrowLake.ShowCPUFrequency also format with the current culture, so the round trip
        /// matches.
        /// </summary>
        public string CoreCLK
        {
            get
            {
                if (m_CoreCLK > 0.0)
                    return string.Format("{0:F2}", m_CoreCLK);
                else
                    return "";
            }

            set
            {
                m_CoreCLK = double.Parse(value);
                OnPropertyChanged("CoreCLK");
            }
        }

        /// <summary>
        /// Starts true; ArrowLake clears it when bit 1 of its MSR reading is 0.
        /// </summary>
        public bool IsUnderVoltProtection = true;
        /// <summary>
        /// ArrowLake sets this true only after the hybrid probe has filled the cache sizes.
        /// </summary>
        public bool DoesGetCacheInfo = false;
        /// <summary>
        /// On ArrowLake after the hybrid probe, Cores is the P-core count plus SmallCores, which
        /// counts E-cores, and PCores is Cores minus SmallCores.
        /// </summary>
        public uint Cores;
        public uint SmallCores;
        public uint Threads;
        public uint PCores;
        public uint ECoresClusters;
        public uint CCDs;
        public uint ECores;
        public uint LP_ECores;
        /// <summary>
        /// P-core way counts and sizes in bytes, computed from CPUID leaf 4; all stay 0 if the
        /// hybrid probe is skipped.
        /// </summary>
        public uint L1CacheDataWay = 0;
        public uint L1CacheInstWay = 0;
        public uint L2CacheWay = 0;
        public uint L3CacheWay = 0;
        public uint L1CacheDataSize = 0;
        public uint L1CacheInstSize = 0;
        public uint L2CacheSize = 0;
        public uint L3CacheSize = 0;
        /// <summary>
        /// E-core cache sizes; there are no matching E-core way fields.
        /// </summary>
        public uint SmallL1CacheDataSize = 0;
        public uint SmallL1CacheInstSize = 0;
        public uint SmallL2CacheSize = 0;
        public uint SmallL3CacheSize = 0;
        public bool ShowBCLKOneWay = false;
        public int BCLKOneWay;

        // cpu tjmax
        public uint CPUTjMax;

        /// <summary>
        /// Per-core tables indexed by P-core position, each sized to MAXCPUCORES. CoreRatioRange
        /// holds two bounds per core in columns 0 and 1, which GetXTU writes through ref arguments.
        /// </summary>
        public uint[] CoreRatio = new uint[BrilaTec.MAXCPUCORES];
        public uint[] CoreRatioMax = new uint[BrilaTec.MAXCPUCORES];
        public uint[] defaultCoreRatioMax = new uint[BrilaTec.MAXCPUCORES];
        public uint[,] CoreRatioRange = new uint[BrilaTec.MAXCPUCORES, 2];
        /// <summary>
        /// This table has twice MAXCPUCORES entries, unlike the other per-core tables.
        /// </summary>
        public uint[] defaultPerCoreRatio = new uint[BrilaTec.MAXCPUCORES * 2];

        /// <summary>
        /// The same tables kept per E-core cluster, of which ArrowLake fills the first
        /// ECoresClusters entries.
        /// </summary>
        public uint[] ECoreClusterRatio = new uint[BrilaTec.MAXCPUCORES];
        public uint[] ECoreClusterRatioMax = new uint[BrilaTec.MAXCPUCORES];
        public uint[] defaultECoreClusterRatioMax = new uint[BrilaTec.MAXCPUCORES];
        public uint[,] ECoreClusterRatioRange = new uint[BrilaTec.MAXCPUCORES, 2];

        /// <summary>
        /// These start at 1 and are replaced by the XTU values read in GetCPUitemsvalue.
        /// </summary>
        public int speedstep = 1;
        public int turbomode = 1;
        public int defaultspeedstep = 1;
        public int defaultturbomode = 1;
        /// <summary>
        /// A PCI configuration value from device 0:1f.0 with its low 16 bits cleared, set by
        /// ArrowLake.
        /// </summary>
        internal uint espi_lgmr;
        /// <summary>
        /// Set by GetCPUitemsvalue from bits 8-15 of an MSR reading.
        /// </summary>
        public uint MAX_NON_TURBO_LIM_RATIO = 0;
        public uint Min_Operating_Ratio = 0;
        // Minimum Performance Clock Ratio
        internal uint Minimum_Performance = 0;
        public uint SMBus = 0;
        /// <summary>
        /// The last ratio used by ShowCPUFrequency, either read from the MSR or taken from its
        /// fallback CoreRatio[0].
        /// </summary>
        public double realRatio;

        internal bool CPUOC_LOCK;
        internal ulong MSR194h;
        internal ulong MSR1ADh;
        internal ulong MSR1AEh;
        internal ulong MSR601h;
        internal ulong MSR610h;

        // overclocking mailbox completion code
        internal uint OCMailboxCompletionCode;
        /// <summary>
        /// Every subclass must provide these clock and XMP methods, while the virtual members after
        /// them may stay no-ops. OCMailboxCompletionCode, above, is set by ArrowLake's GetOCMailbox
        /// to the low byte of the reply, and its retry loop treats 0 as success.
        /// </summary>
        public abstract uint GetBCLK();
        public abstract void ShowBCLK();
        public abstract void GetCPUitemsvalue();
        public abstract void ReadXMP();
        public virtual void AddCPUPageHelpNoteForCPU() { }
        public virtual void ShowCPUFrequency() { }
        public virtual uint SetOCMailboxVoltage(int index, uint value) { return 0; }
        public virtual void GetOCMailboxVoltages() { }
        public virtual void GetOCMailboxVoltage(int index) { }
        public virtual void ResetBCLK() { }

        /// <summary>
        /// Backing fields for the notifying properties below. PPTFusedLimit, TDCFusedLimit and
        /// EDCFusedLimit are plain fields and raise no notification.
        /// </summary>
        private decimal m_ElapsedVal = 0;
        private decimal m_EnergyVal = 0;
        private decimal m_PowerVal = 0;
        private decimal m_PowerMinVal = 0;
        private decimal m_PowerMaxVal = 0;
        private decimal m_PowerAvgVal = 0;
        private float m_PPTPercentValue = 0;
        private float m_PPTCurrentValue = 0;
        private float m_PPTCurrentLimit = 0;
        public float PPTFusedLimit;
        public float TDCFusedLimit;
        public float EDCFusedLimit;
        private float m_VDDCR_CPU_POWER = 0;
        private float m_VDDCR_SOC_POWER = 0;
        private float m_TDCPercentValue = 0;
        private float m_TDCCurrentValue = 0;
        private float m_TDCCurrentLimit = 0;
        private float m_EDCPercentValue = 0;
        private float m_EDCCurrentValue = 0;
        private float m_EDCCurrentLimit = 0;
        private double m_VDDCR_CPU0Voltage = 0;
        private double m_VDDCR_CPU1Voltage = 0;

        /// <summary>
        /// Each of these properties only stores the value and raises PropertyChanged with its own
        /// name. None checks equality or range, so repeated identical writes still notify bindings.
        /// </summary>
        public decimal ElapsedVal
        {
            get
            {
                return m_ElapsedVal;
            }

            set
            {
                m_ElapsedVal = value;
                OnPropertyChanged("ElapsedVal");
            }
        }

        public decimal EnergyVal
        {
            get
            {
                return m_EnergyVal;
            }

            set
            {
                m_EnergyVal = value;
                OnPropertyChanged("EnergyVal");
            }
        }

        public decimal PowerVal
        {
            get
            {
                return m_PowerVal;
            }

            set
            {
                m_PowerVal = value;
                OnPropertyChanged("PowerVal");
            }
        }

        public decimal PowerMinVal
        {
            get
            {
                return m_PowerMinVal;
            }

            set
            {
                m_PowerMinVal = value;
                OnPropertyChanged("PowerMinVal");
            }
        }

        public decimal PowerMaxVal
        {
            get
            {
                return m_PowerMaxVal;
            }

            set
            {
                m_PowerMaxVal = value;
                OnPropertyChanged("PowerMaxVal");
            }
        }

        public decimal PowerAvgVal
        {
            get
            {
                return m_PowerAvgVal;
            }

            set
            {
                m_PowerAvgVal = value;
                OnPropertyChanged("PowerAvgVal");
            }
        }
        /// <summary>
        /// PPT, TDC and EDC each have a percent, a current value and a current limit; the
        /// percentages are stored as given and are not derived here from value and limit.
        /// </summary>
        public float PPTPercentValue
        {
            get
            {
                return m_PPTPercentValue;
            }

            set
            {
                m_PPTPercentValue = value;
                OnPropertyChanged("PPTPercentValue");
            }
        }

        public float PPTCurrentValue
        {
            get
            {
                return m_PPTCurrentValue;
            }

            set
            {
                m_PPTCurrentValue = value;
                OnPropertyChanged("PPTCurrentValue");
            }
        }

        public float PPTCurrentLimit
        {
            get
            {
                return m_PPTCurrentLimit;
            }

            set
            {
                m_PPTCurrentLimit = value;
                OnPropertyChanged("PPTCurrentLimit");
            }
        }
        public float VDDCR_CPU_POWER
        {
            get
            {
                return m_VDDCR_CPU_POWER;
            }

            set
            {
                m_VDDCR_CPU_POWER = value;
                OnPropertyChanged("VDDCR_CPU_POWER");
            }
        }
        public float VDDCR_SOC_POWER
        {
            get
            {
                return m_VDDCR_SOC_POWER;
            }

            set
            {
                m_VDDCR_SOC_POWER = value;
                OnPropertyChanged("VDDCR_SOC_POWER");
            }
        }
        public float TDCPercentValue
        {
            get
            {
                return m_TDCPercentValue;
            }

            set
            {
                m_TDCPercentValue = value;
                OnPropertyChanged("TDCPercentValue");
            }
        }

        public float TDCCurrentValue
        {
            get
            {
                return m_TDCCurrentValue;
            }

            set
            {
                m_TDCCurrentValue = value;
                OnPropertyChanged("TDCCurrentValue");
            }
        }

        public float TDCCurrentLimit
        {
            get
            {
                return m_TDCCurrentLimit;
            }

            set
            {
                m_TDCCurrentLimit = value;
                OnPropertyChanged("TDCCurrentLimit");
            }
        }

        public float EDCPercentValue
        {
            get
            {
                return m_EDCPercentValue;
            }

            set
            {
                m_EDCPercentValue = value;
                OnPropertyChanged("EDCPercentValue");
            }
        }

        public float EDCCurrentValue
        {
            get
            {
                return m_EDCCurrentValue;
            }

            set
            {
                m_EDCCurrentValue = value;
                OnPropertyChanged("EDCCurrentValue");
            }
        }
        public float EDCCurrentLimit
        {
            get
            {
                return m_EDCCurrentLimit;
            }

            set
            {
                m_EDCCurrentLimit = value;
                OnPropertyChanged("EDCCurrentLimit");
            }
        }
        /// <summary>
        /// The two voltages are doubles, while the power and current values are floats and the
        /// energy values are decimals; no setter converts units.
        /// </summary>
        public double VDDCR_CPU0Voltage
        {
            get
            {
                return m_VDDCR_CPU0Voltage;
            }

            set
            {
                m_VDDCR_CPU0Voltage = value;
                OnPropertyChanged("VDDCR_CPU0Voltage");
            }
        }

        public double VDDCR_CPU1Voltage
        {
            get
            {
                return m_VDDCR_CPU1Voltage;
            }

            set
            {
                m_VDDCR_CPU1Voltage = value;
                OnPropertyChanged("VDDCR_CPU1Voltage");
            }
        }
        /// <summary>
        /// The handler below forwards only replacements; OCMailboxVoltagesForceUpdate raises the
        /// same notification for any other kind of change.
        /// </summary>
        public ObservableCollection<uint> OCMailboxVoltages { get; set; }
        public void OCMailboxVoltagesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                OnPropertyChanged("OCMailboxVoltages");
            }
        }
        public void OCMailboxVoltagesForceUpdate()
        {
            OnPropertyChanged("OCMailboxVoltages");
        }
        /// <summary>
        /// The per-core frequency, effective frequency and state collections follow the same
        /// Replace-only forwarding pattern.
        /// </summary>
        public ObservableCollection<double> CoreFrequency { get; set; }
        public void CoreFrequencyOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                OnPropertyChanged("CoreFrequency");
            }
        }

        public ObservableCollection<double> EffectiveFrequency { get; set; }
        public void EffectiveFrequencyOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                OnPropertyChanged("EffectiveFrequency");
            }
        }

        public ObservableCollection<byte> CoreState { get; set; }
        public void CoreStateOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                OnPropertyChanged("CoreState");
            }
        }
        /// <summary>
        /// Default package hooks: recovery does nothing and validity is reported as false.
        /// </summary>
        internal virtual void RecoveryCPUPkg() { }
        internal virtual bool IsCPUPkgValid() { return false; }
        /// <summary>
        /// Holds die and module numbers per core; nothing in this class fills it.
        /// </summary>
        internal List<IntelCoreID> corelist;
        internal class IntelCoreID
        {
            internal uint die;
            internal uint module;
        }

        /// <summary>
        /// The base default treats every thread as primary; ArrowLake decides from CPUID leaf 0xB.
        /// </summary>
        internal virtual bool IsSecondaryThread()
        {
            return false;
        }

        /// <summary>
        /// The base mailbox defaults return 0 and leave OCMailboxCompletionCode untouched.
        /// </summary>
        internal virtual uint GetOCMailbox(uint cmd, uint param1, uint param2)
        {
            return 0;
        }
        internal virtual uint SetOCMailbox(uint cmd, uint param1, uint param2, uint val)
        {
            return 0;
        }

        /// <summary>
        /// Polls the SMU reply register (0xC8 of the node) until it reads nonzero, and throws after
        /// a million polls so that a reply that never comes ends in the caller's catch.
        /// </summary>
        internal static void WaitForSMUReply(uint node)
        {
            int spins = 0;
            while (WinIO.GetPCI(node, 0, 0, 0xC8) == 0)
                if (++spins > 1000000) throw new TimeoutException();
        }

        /// <summary>
        /// The default writes all ones to val and also returns all ones.
        /// </summary>
        internal virtual uint GetBIOSMailbox(uint cmd, uint subcmd, uint addr, ref uint val)
        {
            val = 0xFFFFFFFF;
            return 0xFFFFFFFF;
        }

        /// <summary>
        /// The ratio save, restore and set hooks default to no-ops; TurboModeSpeedStepSetting
        /// reports false and GetTDP returns 0.
        /// </summary>
        internal virtual void SavePerCoreRatio() { }
        internal virtual void RestorePerCoreRatio() { }
        internal virtual void SetStructCoreRatio(bool init = true) { }
        internal virtual bool TurboModeSpeedStepSetting(int TurboModeBoxSelectedIndex, int SpeedStepBoxSelectedIndex) { return false; }
        internal virtual int GetTDP() { return 0; }

        /// <summary>
        /// Formats a raw voltage given in thousandths of a volt: 1250 gives " 1.25V", padded to six
        /// characters before the V. Zero, negative or unparsable input shows the localized Auto
        /// text when VoltagePage.voltagepage exists, and "Auto" otherwise. invalue must not be null
        /// because ToString is called on it, and parsing ignores the culture argument, using the
        /// current culture.
        /// </summary>
        [ValueConversion(typeof(string), typeof(string))]
        public class MailboxVoltageTemplate : IValueConverter
        {
            public string VoltageFormat = "{0,6:0.00}V";
            public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture)
            {
                decimal val = 0;
                decimal.TryParse(invalue.ToString(), out val);
                if (val > 0m)
                    return String.Format(VoltageFormat, val / 1000);
                else
                    return (VoltagePage.voltagepage != null) ? VoltagePage.voltagepage.LANG_Auto : "Auto";
            }

            // No need to implement converting back on a one-way binding
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }
        /// <summary>
        /// One ratio entry for rtStruct: a ratio together with two integer counts.
        /// </summary>
        public struct RatioStruct
        {
            public uint ratio;
            public int cores;
            public int numbers;
        }
    }
}
