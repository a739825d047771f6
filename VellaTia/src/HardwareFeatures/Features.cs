/*
 * Detects the motherboard, BIOS, installed memory and processor name, then configures the whole
 * application for that board. GetMBInfo reads WMI and CPUID. When the baseboard product string is
 * a key of the model table, it calls PreSetting, and the matching MBCFG subclass writes the public
 * static flags below. Those statics are shared program-wide and are read afterwards by
 * PostSetting, FormFactorSetting and other pages. PostSetting needs the main window and CPU page
 * to exist already, because it lets the board create FeatureSetting and then hides or retitles
 * controls from the flags. The instance properties raise PropertyChanged so bound UI fields
 * refresh when GetMBInfo fills them.
 */
namespace VellaTia.HardwareFeatures
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Management;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using VellaTia.CPU;
    using VellaTia.MiscLIB;
    using VellaTia.Sensor;

    /// <summary>
    /// Mixes per-instance identity data (model, BIOS, CPU, memory, voltage readouts) with static
    /// configuration that every part of the program reads. Only the instance data raises change
    /// notifications.
    /// </summary>
    public class Features : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// One sensor record slot. GetMBInfo allocates arrays of these only when the chosen board
        /// sets BMCexist, and the array elements start null, so each record must be created before
        /// its fields are used.
        /// </summary>
        public class SDRIDtype2
        {
            public byte status;
            public int recid;
            public bool monitord;
            public double highlimit;
            public double lowlimit;
            public double warning;
            public SDRSensorType sensortype;
            public string id;
        }

        /// <summary>
        /// Length of SDRSensorEvent, SDRIDstringsChecked and SDRIDstrings2 at the moment GetMBInfo
        /// allocates them. Changing it afterwards does not resize arrays that already exist.
        /// </summary>
        public static int MAX_SDR_COUNT = 64;
        /// <summary>
        /// Stays null on boards whose PreSetting leaves BMCexist false.
        /// </summary>
        public static bool[] SDRSensorEvent = null;

        public static bool[] SDRIDstringsChecked;
        public static SDRIDtype2[] SDRIDstrings2;
        public static System.Collections.Hashtable SDRIndex = new System.Collections.Hashtable();

        public static uint GPUTemperature = 0;

        public enum FormFactorType
        {
            microATX,
            ATX,
            miniATX,
        }

        /// <summary>
        /// Defaults to ATX. FormFactorSetting uses this only when IsUseEC is false, and there
        /// miniATX matches neither branch, so it gets no fan-curve setup.
        /// </summary>
        public static FormFactorType FormFactor = FormFactorType.ATX;

        public enum PlatformTypeCfg
        {
            CometLake,
            RocketLake,
            AlderLake,
            FishHawk,
            StormPeakTR5,
            ArrowLake,
            Grainte,
            PantherLake,
            /// <summary>
            /// Old name of the default value 0 (CometLake), which boards that set no platform keep.
            /// </summary>
            Unknown = CometLake,
        }

        /// <summary>
        /// Boards whose PreSetting never assigns a platform keep this default.
        /// </summary>
        public static PlatformTypeCfg PlatformType = PlatformTypeCfg.CometLake;

        internal static bool LogThermal = false;
        internal static int LogThermalTimerSetting = 0;
        internal static bool SupportRecoveryCPUPkg = false;

        public enum VoltagePinOutCfg
        {
            X13SAE,
            C9Z690CG,
            C9Z890MW,
            X14SAE,
            CARAM5M,
            X14SRAT,
            CIPTLKI,
        }
        /// <summary>
        /// Has no initializer, so boards that never assign it read the enum's zero value, its first
        /// member X13SAE.
        /// </summary>
        public static VoltagePinOutCfg VoltagePinOut;

        public enum ECPlatformCfg
        {
            C9Z890MW,
            X14SAE,
            CARAM5M,
            X14SRAT,
            CIPTLKI,
            Test11,
        }
        /// <summary>
        /// Like VoltagePinOut, this reads as the first member, C9Z890MW, on boards that do not set
        /// it.
        /// </summary>
        public static ECPlatformCfg ECPlatform;

        public enum ControlMode
        {
            Default,
            PBO,
            /// <summary>
            /// AutoOC shares PBO's underlying value, so the two names compare equal and are
            /// interchangeable in switches.
            /// </summary>
            AutoOC = PBO,
            Manual,
        }
        public static ControlMode OCMode;

        /// <summary>
        /// Holds 0 unless a board's PreSetting assigns 1, the only other value set here.
        /// </summary>
        public static int WhoseEC = 0;

        /// <summary>
        /// Relative path of an external tool executable, chosen per board. It stays null when the
        /// board is not in the model table.
        /// </summary>
        public static string SumPath;

        /// <summary>
        /// Maps the exact WMI baseboard Product string to a board configuration object. The lookup
        /// is exact and case-sensitive, so a product string missing from the table leaves every
        /// static at its default and makes GetMBInfo return false. Several keys share one
        /// configuration class; for example, both H13SRA keys create H13SRA objects, so those
        /// boards behave identically.
        /// </summary>
        private Dictionary<string, MBCFG> model = new Dictionary<string, MBCFG>()
        {
            {"C9Z790-CGW", new Z690CG() },
            {"C9Z790-CG", new Z690CG() },
            {"X13SWA-TF", new X13SWATF() },
            {"X13SRA-TF", new X13SRATF() },
            {"X13SAE", new X13SAE() },
            {"X13SAE-F", new X13SAEF() },
            {"H13SAE-MF", new H13SAE() },
            {"CARAM5-M", new CARAM5() },
            {"H13SRA-TF", new H13SRA() },
            {"H13SRA-F", new H13SRA() },
            {"C9Z890-MW", new Z890MW() },
            {"C9B860-MW", new B860MW() },
            {"C9Q870-M", new Q870M() },
            {"X14SAE-F", new X14SAEF() },
            { "X14SAE", new X14SAE() },
            {"X14SRA-T", new X14SRAT() },
            {"X14SRA-F", new X14SRAF() },
            {"CIPTLK-I", new CIPTLKI() },
        };

        public enum ServerDIMMSlotOrderCfg
        {
            NoUse,
            BADCGHEF,
            DCBAEFGH,
            ACEG,
        }
        public static ServerDIMMSlotOrderCfg ServerDIMMSlotOrder;

        public enum IPMIInterface
        {
            WMI,
            MS,
            KCS2,
        }

        /// <summary>
        /// Voltage takes 2 implicitly. There is no member for 3, so a cast from 3 gives an unnamed
        /// value.
        /// </summary>
        public enum SDRSensorType
        {
            Temperature = 1,
            Voltage,
            Fan = 4,
        }
        /// <summary>
        /// Program-wide defaults. Each board's PreSetting overwrites only the flags it names, and
        /// nothing here resets the others, so anything a previous PreSetting call changed stays
        /// changed.
        /// </summary>
        public static ushort SIO2E4E = 0x2E;
        public static bool NoUseFanCustomize = false;
        public static bool ECFanCustomize4p = false;
        public static bool IsUseEC = false;
        public static bool NoCheckSMBus = false;
        /// <summary>
        /// Sizes the fan canvas array in FormFactorSetting on EC boards. That method wires canvases
        /// only up to index 10, so it handles at most eleven fans.
        /// </summary>
        public static int FanNum = 5;
        public static bool OCSupport = true;
        public static bool CPUPowerSupport = false;
        public static int CPUPLLDiv = 10;
        public static double VCPU_parameter = 1.0;
        public static bool VPCH_Display = true;
        public static bool NoUseTurboMode = true;
        public static HardwareFeatures FeatureSetting = null;
        public static bool InternalClkGen = false;
        public static bool FastBootSupport = true;
        public static bool SumRedfishHi = false;
        public static bool NeedManualPowerON = false;
        public static bool IsUseAFU = false;
        public static bool QueryBiosfromWeb = true;
        public static bool PWMDC = true;
        public static bool IsServerBoard = false;
        public static bool BMCexist = false;
        /// <summary>
        /// Per-board count, overridden by several PreSetting methods (for example 4, 8, 16 or 2).
        /// </summary>
        public static int ServerDIMMSlotNum = 12;
        public static int DimmPerChanel = 2;
        public static bool TwoVDIMM = false;
        public static bool IsAMD = false;
        public static bool SupportEXPO = false;
        public static bool LightingSupport = false;
        public static IPMIInterface IPMIif = IPMIInterface.KCS2;
        public static bool DontShowDIMMtag = false;
        public static bool IsPerCoreMode = false;
        public static bool SupportPerCoreMode = false;
        public static bool NoDispayPerCore = false;
        public static bool IsGamingBCLK = false;
        public static bool SupportCPUApplyWarning = false;
        public static bool HVCISupport = false;
        public static bool VirtualizationTechSupport = false;
        public static bool NoUseWMIXTUOC = false;
        public static bool NewActiveCore = false;

        /// <summary>
        /// These stay at their initial values until GetMBInfo assigns them. ModelName in particular
        /// remains null if no baseboard instance is returned.
        /// </summary>
        private string m_ModelName = null;
        private string m_BIOSVersion = null;
        private string m_BIOSDate = null;
        private string m_CpuName = "";
        private ulong m_DRAMCapacity = 0;
        public int MBBiosTag = 0;

        private decimal m_CoreExtraVoltage = 0;
        private decimal m_CoreOverrideVoltage = 0;
        private decimal m_UncoreExtraVoltage = 0;
        private decimal m_UncoreOverrideVoltage = 0;
        private decimal m_VPP = 0;
        private decimal m_CPUPLL = 0;
        private decimal m_VCCDMI = 0;
        private decimal m_VCCST = 0;
        private decimal m_VCCPLL = 0;
        private decimal m_VCCST2 = 0;
        private decimal m_VCCIO = 0;
        private decimal m_VCC1P8 = 0;
        private decimal m_VDD2 = 0;
        private decimal m_VCC1P8DDR = 0;
        private decimal m_VCC1P8CPU = 0;
        private decimal m_VNNAON = 0;
        private decimal m_ExtVRMVcoreVoltage = 0;

        private string m_SVID;
        private string m_RealtimeMemoryTiming;
        private string m_SASVID;
        private string m_ExtVRMOverride;

        /// <summary>
        /// Every setter here and below stores the value and then raises PropertyChanged with the
        /// property's own name. It does this on each assignment, even an unchanged one, so bindings
        /// refresh every time GetMBInfo runs.
        /// </summary>
        public string ModelName
        {
            get { return m_ModelName; }
            set
            {
                m_ModelName = value;
                this.OnPropertyChanged("ModelName");
            }
        }

        public string BIOSVersion
        {
            get { return m_BIOSVersion; }
            set
            {
                m_BIOSVersion = value;
                this.OnPropertyChanged("BIOSVersion");
            }
        }

        public string BIOSDate
        {
            get { return m_BIOSDate; }
            set
            {
                m_BIOSDate = value;
                this.OnPropertyChanged("BIOSDate");
            }
        }

        public ulong DRAMCapacity
        {
            get { return m_DRAMCapacity; }
            set
            {
                m_DRAMCapacity = value;
                this.OnPropertyChanged("DRAMCapacity");
            }
        }

        public string CpuName
        {
            get { return m_CpuName; }
            set
            {
                m_CpuName = value;
                this.OnPropertyChanged("CpuName");
            }
        }

        public string SASVID
        {
            get { return m_SASVID; }
            set
            {
                m_SASVID = value;
                this.OnPropertyChanged("SASVID");
            }
        }

        public string SVID
        {
            get { return m_SVID; }
            set
            {
                m_SVID = value;
                this.OnPropertyChanged("SVID");
            }
        }

        public string ExtVRMOverride
        {
            get { return m_ExtVRMOverride; }
            set
            {
                m_ExtVRMOverride = value;
                this.OnPropertyChanged("ExtVRMOverride");
            }
        }

        public decimal ExtVRMVcoreVoltage
        {
            get { return m_ExtVRMVcoreVoltage; }
            set
            {
                m_ExtVRMVcoreVoltage = value;
                this.OnPropertyChanged("ExtVRMVcoreVoltage");
            }
        }

        public string RealtimeMemoryTiming
        {
            get { return m_RealtimeMemoryTiming; }
            set
            {
                m_RealtimeMemoryTiming = value;
                this.OnPropertyChanged("RealtimeMemoryTiming");
            }
        }

        public decimal VPP
        {
            get { return m_VPP; }
            set
            {
                m_VPP = value;
                this.OnPropertyChanged("VPP");
            }
        }

        public decimal CPUPLL
        {
            get { return m_CPUPLL; }
            set
            {
                m_CPUPLL =value;
                this.OnPropertyChanged("CPUPLL");
            }
        }

        public decimal VCCDMI
        {
            get { return m_VCCDMI; }
            set
            {
                m_VCCDMI = value;
                this.OnPropertyChanged("VCCDMI");
            }
        }

        public decimal VCCST
        {
            get { return m_VCCST; }
            set
            {
                m_VCCST = value;
                this.OnPropertyChanged("VCCST");
            }
        }

        public decimal VCCST2
        {
            get { return m_VCCST2; }
            set
            {
                m_VCCST2 = value;
                this.OnPropertyChanged("VCCST2");
            }
        }

        public decimal VCCPLL
        {
            get { return m_VCCPLL; }
            set
            {
                m_VCCPLL = value;
                this.OnPropertyChanged("VCCPLL");
            }
        }

        public decimal VCCIO
        {
            get { return m_VCCIO; }
            set
            {
                m_VCCIO = value;
                this.OnPropertyChanged("VCCIO");
            }
        }

        public decimal VCC1P8
        {
            get { return m_VCC1P8; }
            set
            {
                m_VCC1P8 = value;
                this.OnPropertyChanged("VCC1P8");
            }
        }

        public decimal VDD2
        {
            get { return m_VDD2; }
            set
            {
                m_VDD2 = value;
                this.OnPropertyChanged("VDD2");
            }
        }

        public decimal VCC1P8DDR
        {
            get { return m_VCC1P8DDR; }
            set
            {
                m_VCC1P8DDR = value;
                this.OnPropertyChanged("VCC1P8DDR");
            }
        }

        public decimal VCC1P8CPU
        {
            get { return m_VCC1P8CPU; }
            set
            {
                m_VCC1P8CPU = value;
                this.OnPropertyChanged("VCC1P8CPU");
            }
        }

        public decimal VNNAON
        {
            get { return m_VNNAON; }
            set
            {
                m_VNNAON = value;
                this.OnPropertyChanged("VNNAON");
            }
        }

        public decimal CoreExtraVoltage
        {
            get { return m_CoreExtraVoltage; }
            set
            {
                m_CoreExtraVoltage = value;
                this.OnPropertyChanged("CoreExtraVoltage");
            }
        }

        public decimal CoreOverrideVoltage
        {
            get { return m_CoreOverrideVoltage; }
            set
            {
                m_CoreOverrideVoltage = value;
                this.OnPropertyChanged("CoreOverrideVoltage");
            }
        }

        public decimal UncoreExtraVoltage
        {
            get { return m_UncoreExtraVoltage; }
            set
            {
                m_UncoreExtraVoltage = value;
                this.OnPropertyChanged("UncoreExtraVoltage");
            }
        }

        public decimal UncoreOverrideVoltage
        {
            get { return m_UncoreOverrideVoltage; }
            set
            {
                m_UncoreOverrideVoltage = value;
                this.OnPropertyChanged("UncoreOverrideVoltage");
            }
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised by every property setter in this class. Static fields raise nothing, so UI bound
        /// to them does not update by itself.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is skipped, so setting a property before any binding
            // exists only stores the value.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Returns true only when the detected baseboard product is a key of the model table, in
        /// which case the board's PreSetting has already run. Identity, BIOS, memory and CPU name
        /// are filled in regardless.
        /// </summary>
        public bool GetMBInfo()
        {
            bool rc = false;
            ManagementClass wmi = new ManagementClass("Win32_baseboard");

            ManagementObjectCollection mc = null;
            if (wmi != null)
            {
                mc = wmi.GetInstances();
                if (mc != null)
                {
                    // If WMI returns several baseboard instances, the last Product wins. With
                    // none, ModelName keeps its previous value.
                    foreach (ManagementObject m in mc)
                    {
                        ModelName = m["Product"].ToString();
                    }
                    mc.Dispose();
                }
                wmi.Dispose();
            }

            // bios
            wmi = new ManagementClass("Win32_BIOS");
            if (wmi != null)
            {
                mc = wmi.GetInstances();
                if (mc != null)
                {
                    foreach (ManagementObject m in mc)
                    {
                        BIOSVersion = m["SMBIOSBIOSVersion"].ToString();
                        // WMI returns ReleaseDate in the CIM datetime form starting yyyymmdd,
                        // which is why fixed offsets 0, 4 and 6 pick out year, month and day.
                        string dateString = m["ReleaseDate"].ToString();
                        string[] BIOSDateString = new string[3];
                        BIOSDateString[0] = dateString.Substring(0, 4);
                        BIOSDateString[1] = dateString.Substring(4, 2);
                        BIOSDateString[2] = dateString.Substring(6, 2);
                        // Reorders the parts as month/day/year. For example, a string starting
                        // "yyyymmdd" becomes "mm/dd/yyyy".
                        BIOSDate = string.Format("{0}/{1}/{2}", dateString.Substring(4, 2), dateString.Substring(6, 2), dateString.Substring(0, 4));

                        // Keeps the upper 16 bits of the 32-bit value WinIO.GetPCI returns for
                        // these arguments. Because it sits inside the loop, it is re-read once per
                        // BIOS instance.
                        MBBiosTag = (int)(WinIO.GetPCI(0, 0, 0, 0x2C) >> 16);
                    }
                    mc.Dispose();
                }
                wmi.Dispose();
            }

            // Memory
            try
            {
                // Any WMI or conversion failure in this block is swallowed, leaving DRAMCapacity
                // unchanged.
                ManagementObjectSearcher Searcher = new ManagementObjectSearcher("SELECT Capacity FROM Win32_PhysicalMemory");
                ulong GigaBytes = 0;
                foreach (ManagementObject WniPART in Searcher.Get())
                {
                    // Capacity is reported in bytes per module and summed over all modules.
                    GigaBytes += Convert.ToUInt64(WniPART.Properties["Capacity"].Value);
                }
                if (GigaBytes != 0)
                {
                    // Integer division by 2^30 truncates. For example, two 8 GiB modules total
                    // 17179869184 bytes, giving 16, while a total under 1 GiB gives 0. A zero sum
                    // skips the assignment entirely, so the previous value stays.
                    DRAMCapacity = GigaBytes / (1024 * 1024 * 1024);
                }
                if (Searcher != null)
                    Searcher.Dispose();
            }
            catch { }

            byte[] cpuName1 = new byte[16];
            byte[] cpuName2 = new byte[16];
            byte[] cpuName3 = new byte[16];
            // Extended CPUID leaves 0x80000002 through 0x80000004 each return 16 bytes of the
            // 48-byte processor brand string. Trailing NUL padding is trimmed from each part
            // before joining.
            cpuName1 = WinIO.callCPUID(0x80000002);
            cpuName2 = WinIO.callCPUID(0x80000003);
            cpuName3 = WinIO.callCPUID(0x80000004);
            // Splits on single spaces, so runs of inner spaces produce empty words, each of which
            // later adds an extra space.
            string[] splitCpuName = (Encoding.UTF8.GetString(cpuName1).TrimEnd('\0') + Encoding.UTF8.GetString(cpuName2).TrimEnd('\0') + Encoding.UTF8.GetString(cpuName3).TrimEnd('\0')).Trim().Split(' ');
            // When the first word is one of these two known prefixes, it is dropped and every
            // remaining word is appended after a space. The result therefore begins with a space.
            if ((splitCpuName[0] == "Intel(R)") || (splitCpuName[0] == "Genuine"))
            {
                CpuName = "";
                for (int i = 1; i < splitCpuName.Length; i++)
                {
                    CpuName = CpuName + string.Format(" {0}", splitCpuName[i]);
                }
            }
            else if (splitCpuName != null || splitCpuName.Length != 0)
            {
                // Otherwise the first word is kept whole, marks and all, and only the later words
                // are cleaned. For example, "Abc Xyz(TM) 12" becomes "Abc Xyz 12".
                CpuName = splitCpuName[0];
                for (int i = 1; i < splitCpuName.Length; i++)
                {
                    string[] removeBrand = new string[] { "(R)", "(TM)" };
                    for (int j = 0; j < removeBrand.Length; j++)
                    {
                        if (splitCpuName[i].Contains(removeBrand[j]))
                        {
                            // Cuts the word at the first mark found, checking "(R)" before "(TM)",
                            // and drops that mark and everything after it. A word consisting only
                            // of a mark becomes empty but still contributes a space.
                            splitCpuName[i] = splitCpuName[i].Substring(0, splitCpuName[i].IndexOf(removeBrand[j]));
                            break;
                        }
                    }
                    CpuName = CpuName + string.Format(" {0}", splitCpuName[i]);
                }
            }

            // PreSetting runs only for known boards. It must finish before the block below,
            // because it is what sets BMCexist.
            if (model.ContainsKey(ModelName))
            {
                rc = true;
                PreSetting();
            }

            // Fresh arrays replace any earlier ones on each call, discarding previous sensor
            // state.
            if (BMCexist)
            {
                SDRSensorEvent = new bool[MAX_SDR_COUNT];
                SDRIDstringsChecked = new bool[MAX_SDR_COUNT];
                SDRIDstrings2 = new SDRIDtype2[MAX_SDR_COUNT];
            }

            return rc;
        }

        /// <summary>
        /// Returns false for unknown boards. Among the shown boards, only the two classes that
        /// override SOBInterlink return true, and they also replace FeatureSetting with a
        /// parameterless configuration object.
        /// </summary>
        public bool SOBInterlink()
        {
            return model.ContainsKey(ModelName) ? model[ModelName].SOBInterlink() : false;
        }

        /// <summary>
        /// Indexes the table directly, so it throws KeyNotFoundException unless ModelName is a
        /// known key. GetMBInfo calls it only after checking.
        /// </summary>
        public void PreSetting()
        {
            model[ModelName].PreSetting();
        }

        /// <summary>
        /// Has the same precondition as PreSetting (a recognized ModelName) and also needs
        /// MainWindow.MainWin and CPUPage.cpupage to be constructed, because it edits their
        /// controls.
        /// </summary>
        public void PostSetting()
        {
            if (LightingSupport)
            {
                MainWindow.MainWin.LuminousCanvas.IsEnabled = true;
                MainWindow.MainWin.LuminousCanvas.Visibility = Visibility.Visible;
            }

            // The board's PostSetting creates FeatureSetting. It runs after the lighting canvas is
            // enabled and before the title and visibility changes that read the static flags.
            model[ModelName].PostSetting();

            // Server boards always get the first title. Other boards are retitled only when
            // overclocking is unsupported, and otherwise keep their existing title.
            if (IsServerBoard)
            {
                MainWindow.MainWin.Title = "VellaTia W";
            }
            else
            {
                if (!OCSupport)
                {
                    MainWindow.MainWin.Title = "BrilaTec Utility";
                }
            }

            if (!FastBootSupport)
            {
                CPUPage.cpupage.FastBootStr.Visibility = CPUPage.cpupage.FastBoot_Box.Visibility = Visibility.Hidden;
            }

            // The BMCexist hiding is nested here, so a board with a BMC keeps its CPU warning
            // temperature controls unless it also lacks overclocking or is a server board.
            if (!OCSupport || IsServerBoard)
            {
                if (!OCSupport)
                {
                    MainWindow.MainWin.ProfileCanvas.IsEnabled = false;
                    MainWindow.MainWin.ProfileCanvas.Visibility = Visibility.Hidden;
                    CPUPage.cpupage.CPUSettingCanvas.Visibility = CPUPage.cpupage.CPULoadButton.Visibility = CPUPage.cpupage.CPUSaveButton.Visibility = CPUPage.cpupage.CPUDefaultButton.Visibility = CPUPage.cpupage.CPUApplyButton.Visibility = Visibility.Hidden;
                    CPUPage.cpupage.TurboModeStr.Visibility = CPUPage.cpupage.TurboMode_Box.Visibility = Visibility.Hidden;
                    CPUPage.cpupage.SpeedStepStr.Visibility = CPUPage.cpupage.SpeedStep_Box.Visibility = Visibility.Hidden;
                }

                if (BMCexist)
                {
                    CPUPage.cpupage.CPUWarningTemp_Box.Visibility = CPUPage.cpupage.CPUWarningTempStr.Visibility = Visibility.Hidden;
                }

                if (IsServerBoard)
                {
                    MainWindow.MainWin.ProfileCanvas.IsEnabled = false;
                    MainWindow.MainWin.ProfileCanvas.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Does nothing unless IsGamingBCLK is set. Otherwise it reads the slider range from the
        /// chipset object, reads the BIOS base clock through a software SMI, and falls back to 100
        /// when that read gives 0.
        /// </summary>
        public static void GetBCLKCFG()
        {
            if (!IsGamingBCLK)
            {
                return;
            }

            string name = MainWindow.MainWin.ModelName_textblock.Text;

            try
            {
                double temp;
                // The limits are parsed from their string form. If parsing fails or an exception
                // occurs, the slider keeps its previous bound.
                if (double.TryParse(MainWindow.MainWin.chipset.BCLK_min.ToString(), out temp))
                {
                    CPUPage.cpupage.BCLKslider.Minimum = temp;
                }
                if (double.TryParse(MainWindow.MainWin.chipset.BCLK_max.ToString(), out temp))
                {
                    CPUPage.cpupage.BCLKslider.Maximum = temp;
                }
            }
            catch
            {
            }

            uint value;
            WMIXTUOC.SWSMIRead(1, out value);
            // The raw value is divided by 1000. For example, 100000 becomes 100.0.
            MainWindow.MainWin.cpu.BCLKBIOSsetting = value / 1000.0;
            // Large change, tick frequency and small change all take the same step, so keyboard,
            // paging and tick snapping move by equal amounts.
            CPUPage.cpupage.BCLKslider.LargeChange = CPUPage.cpupage.BCLKslider.TickFrequency = CPUPage.cpupage.BCLKslider.SmallChange = MainWindow.MainWin.chipset.BCLK_step;
            MainWindow.MainWin.cpu.defaultBCLKBIOSsetting = 100.0;
            // A zero read falls back to the same 100.0 used as the default setting.
            if (MainWindow.MainWin.cpu.BCLKBIOSsetting == 0)
            {
                MainWindow.MainWin.cpu.BCLKBIOSsetting = 100.0;
            }
        }

        /// <summary>
        /// Returns 0 only when the WMI call succeeds and its returned parameter is 0. A failed
        /// call, or any nonzero parameter, gives 1.
        /// </summary>
        public int GetFastBoot()
        {
            if (WMIClass.InvokeMethod(1, 2, 1, 0, 0) && WMIClass.GetParaValue() == 0)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Uses the same first three selector arguments as GetFastBoot, with 1 in place of 0 and
        /// the new value last. The call's success result is ignored.
        /// </summary>
        public void SetFastBoot(uint value)
        {
            WMIClass.InvokeMethod(1, 2, 1, 1, value);
        }

        /// <summary>
        /// Applies one shared brush to the eight header labels, so all eight always show the same
        /// color.
        /// </summary>
        public void ColorSystem(MainWindow win)
        {
            Brush color = new SolidColorBrush(Color.FromRgb(0x7A, 0xC6, 0xDF));

            win.CPU_str.Foreground = win.BCLK_str.Foreground = win.CoreCLK_str.Foreground = win.DRAM_str.Foreground = win.VCPU_str.Foreground = win.Temperature_CPU_str.Foreground = win.QCLK_str.Foreground = win.VDIMM_top_str.Foreground = color;
        }

        /// <summary>
        /// On EC boards, lays out one fan canvas per used fan and removes unused ones from the
        /// scroll area. Otherwise it fills default fan-curve temperature points offset below
        /// CPUTjMax according to FormFactor. Needs sensor and cpu to be created on the main window
        /// first.
        /// </summary>
        internal void FormFactorSetting()
        {
            Sensor sensor = MainWindow.MainWin.sensor;
            CPU cpu = MainWindow.MainWin.cpu;

            if (IsUseEC)
            {
                // The array has FanNum slots, and sensor.FAN_mode must have at least FanNum
                // entries for the placement loop below.
                Canvas[] canvasObjects = new Canvas[FanNum];
                canvasObjects[0] = MainWindow.MainWin.PWMCanvas0;
                if (FanNum >= 2)
                {
                    canvasObjects[1] = MainWindow.MainWin.PWMCanvas1;
                    MainWindow.MainWin.PWMCanvas1.Visibility = Visibility.Visible;
                }
                else
                {
                    // Canvases 1 to 4 are explicitly hidden when unused. Canvases 5 to 10 below
                    // are only ever shown, never hidden, by this method.
                    MainWindow.MainWin.PWMCanvas1.Visibility = Visibility.Hidden;
                }

                if (FanNum >= 3)
                {
                    canvasObjects[2] = MainWindow.MainWin.PWMCanvas2;
                    MainWindow.MainWin.PWMCanvas2.Visibility = Visibility.Visible;
                }
                else
                {
                    MainWindow.MainWin.PWMCanvas2.Visibility = Visibility.Hidden;
                }

                if (FanNum >= 4)
                {
                    canvasObjects[3] = MainWindow.MainWin.PWMCanvas3;
                    MainWindow.MainWin.PWMCanvas3.Visibility = Visibility.Visible;
                }
                else
                {
                    MainWindow.MainWin.PWMCanvas3.Visibility = Visibility.Hidden;
                }

                if (FanNum >= 5)
                {
                    canvasObjects[4] = MainWindow.MainWin.PWMCanvas4;
                    MainWindow.MainWin.PWMCanvas4.Visibility = Visibility.Visible;
                }
                else
                {
                    MainWindow.MainWin.PWMCanvas4.Visibility = Visibility.Hidden;
                }

                if (FanNum >= 6)
                {
                    canvasObjects[5] = MainWindow.MainWin.PWMCanvas5;
                    MainWindow.MainWin.PWMCanvas5.Visibility = Visibility.Visible;
                }
                if (FanNum >= 7)
                {
                    canvasObjects[6] = MainWindow.MainWin.PWMCanvas6;
                    MainWindow.MainWin.PWMCanvas6.Visibility = Visibility.Visible;
                }
                if (FanNum >= 8)
                {
                    canvasObjects[7] = MainWindow.MainWin.PWMCanvas7;
                    MainWindow.MainWin.PWMCanvas7.Visibility = Visibility.Visible;
                }
                if (FanNum >= 9)
                {
                    canvasObjects[8] = MainWindow.MainWin.PWMCanvas8;
                    MainWindow.MainWin.PWMCanvas8.Visibility = Visibility.Visible;
                }
                if (FanNum >= 10)
                {
                    canvasObjects[9] = MainWindow.MainWin.PWMCanvas9;
                    MainWindow.MainWin.PWMCanvas9.Visibility = Visibility.Visible;
                }
                if (FanNum >= 11)
                {
                    canvasObjects[10] = MainWindow.MainWin.PWMCanvas10;
                    MainWindow.MainWin.PWMCanvas10.Visibility = Visibility.Visible;
                }

                // Used canvases are packed from canvas 0's original left edge, 113 units apart,
                // skipping unused fans.
                double left = Canvas.GetLeft(canvasObjects[0]);
                double space = 113;
                // The width counts every configured fan, including unused ones. For example,
                // FanNum 7 gives 791 even if some fans are hidden.
                MainWindow.MainWin.BottomScrollCanvas.Width = FanNum * space;

                for (int i = 0; i < FanNum; i++)
                {
                    if (sensor.FAN_mode[i] != Sensor.FANMODE.NoUse)
                    {
                        Canvas.SetLeft(canvasObjects[i], left);
                        left += space;
                    }
                    else
                    {
                        canvasObjects[i].Visibility = Visibility.Hidden;
                    }
                }

                // Hidden fan canvases are collected in one pass and removed in a second, because
                // removing children while indexing the live collection would shift the indices.
                var childrenCollection = MainWindow.MainWin.BottomScrollCanvas.Children;
                UIElement[] removeElements = new UIElement[MainWindow.MainWin.BottomScrollCanvas.Children.Count];
                for (int i = 0; i < childrenCollection.Count; i++)
                {
                    string itemname = childrenCollection[i].GetValue(Canvas.NameProperty) as string;
                    // Matches only Canvas children whose name starts with "PWMCanvas" and that are
                    // hidden at this point. That covers unused fans from the loop above and
                    // canvases 1 to 4 hidden for a small FanNum.
                    if (childrenCollection[i].GetType().Name == "Canvas" && itemname.Length >= 9 && itemname.Substring(0, 9) == "PWMCanvas" && (childrenCollection[i] as Canvas).Visibility == Visibility.Hidden)
                    {
                        removeElements[i] = childrenCollection[i];
                    }
                }

                for (int i = 0; i < removeElements.Length; i++)
                {
                    if (removeElements[i] != null)
                    {
                        MainWindow.MainWin.BottomScrollCanvas.Children.Remove(removeElements[i]);
                    }
                }
            }
            else if (FormFactor == FormFactorType.ATX)
            {
                // Points run from index 0 (coolest) to 3. For example, with CPUTjMax 100, the
                // quiet curves for fans 0 and 1 get 50, 60, 70 and 90.
                for (int i = 0; i < 2; i++)
                {
                    sensor.Quiet_FAN_degree[i, 3] = cpu.CPUTjMax - 10;
                    sensor.Quiet_FAN_degree[i, 2] = cpu.CPUTjMax - 30;
                    sensor.Quiet_FAN_degree[i, 1] = cpu.CPUTjMax - 40;
                    sensor.Quiet_FAN_degree[i, 0] = cpu.CPUTjMax - 50;
                }

                for (int i = 0; i < 5; i++)
                {
                    // The stable curve uses a steeper middle. With CPUTjMax 100 it gives 50, 65,
                    // 75 and 90 for all five fans.
                    sensor.Stable_FAN_degree[i, 3] = cpu.CPUTjMax - 10;
                    sensor.Stable_FAN_degree[i, 2] = cpu.CPUTjMax - 25;
                    sensor.Stable_FAN_degree[i, 1] = cpu.CPUTjMax - 35;
                    sensor.Stable_FAN_degree[i, 0] = cpu.CPUTjMax - 50;
                }
            }
            else if (FormFactor == FormFactorType.microATX)
            {
                // Replaces the fan-mode array with five default values, discarding any earlier
                // modes, before the check below reads them.
                sensor.FAN_mode = new Sensor.FANMODE[5];
                sensor.Quiet_FAN_degree[0, 3] = cpu.CPUTjMax - 10;
                sensor.Quiet_FAN_degree[0, 2] = cpu.CPUTjMax - 30;
                sensor.Quiet_FAN_degree[0, 1] = cpu.CPUTjMax - 40;
                sensor.Quiet_FAN_degree[0, 0] = cpu.CPUTjMax - 50;

                Canvas[] canvasObjects = new Canvas[5] { MainWindow.MainWin.PWMCanvas0, MainWindow.MainWin.PWMCanvas1, MainWindow.MainWin.PWMCanvas2, MainWindow.MainWin.PWMCanvas3, MainWindow.MainWin.PWMCanvas4 };
                double left = Canvas.GetLeft(canvasObjects[0]);

                for (int i = 0; i < 5; i++)
                {
                    if (sensor.FAN_mode[i] != Sensor.FANMODE.NoUse)
                    {
                        sensor.Stable_FAN_degree[i, 3] = cpu.CPUTjMax - 10;
                        sensor.Stable_FAN_degree[i, 2] = cpu.CPUTjMax - 25;
                        sensor.Stable_FAN_degree[i, 1] = cpu.CPUTjMax - 35;
                        sensor.Stable_FAN_degree[i, 0] = cpu.CPUTjMax - 50;

                        Canvas.SetLeft(canvasObjects[i], left);
                        // The pitch is the gap between canvases 0 and 1. Canvas 1 is only ever set
                        // to the spot it already held, so the gap stays constant for all five
                        // canvases.
                        left += Canvas.GetLeft(canvasObjects[1]) - Canvas.GetLeft(canvasObjects[0]);
                    }
                    else
                    {
                        canvasObjects[i].Visibility = Visibility.Hidden;
                    }
                }
            }
        }


        /// <summary>
        /// Base board configuration. Its methods do nothing by default and SOBInterlink returns
        /// false, so a subclass overrides only what its board needs.
        /// </summary>
        private class MBCFG
        {
            public virtual void PreSetting() { }
            public virtual void PostSetting() { }
            public virtual bool SOBInterlink()
            {
                return false;
            }
        }

        private class Z690CG : MBCFG
        {
            /// <summary>
            /// Sets board-wide statics and makes sure bit 0 of one PCI dword is set.
            /// </summary>
            public override void PreSetting()
            {
                VoltagePinOut = VoltagePinOutCfg.C9Z690CG;
                FormFactor = FormFactorType.ATX;
                NoUseTurboMode = false;
                SIO2E4E = 0x4e;
                PlatformType = PlatformTypeCfg.AlderLake;
                LightingSupport = true;
                SumPath = "sum\\sum290\\sum.exe";
                IsPerCoreMode = true;
                HVCISupport = true;
                // Read-modify-write: the dword is written back with bit 0 set only when it was
                // clear, and all other bits keep their read values.
                uint value = WinIO.GetPCI(0, 31, 4, 0x4);
                if (((value) & 0x01) == 0x00)
                {
                    WinIO.SetPCI(0, 31, 4, 0x4, value | 0x01);
                }
            }

            public override void PostSetting()
            {
                FeatureSetting = new C9Z690CG();
            }
        }

        private class X14SAEF : MBCFG
        {
            public override void PreSetting()
            {
                // Turns off overclocking and fast boot, turns on the BMC and EC paths, and uses
                // seven fans. VoltagePinOut and ECPlatform are not assigned here.
                OCSupport = false;
                BMCexist = true;
                FastBootSupport = false;
                SumPath = "SAA\\SAA_1.1.0p3\\saa.exe";
                IsUseEC = true;
                FanNum = 7;
            }

            public override void PostSetting()
            {
                FeatureSetting = new X14SAEF_Config();
            }
        }

        private class X14SAE : MBCFG
        {
            public override void PreSetting()
            {
                VoltagePinOut = VoltagePinOutCfg.X14SAE;
                OCSupport = false;
                FastBootSupport = false;
                SumPath = "SAA\\SAA_1.1.0p3\\saa.exe";
                IsUseEC = true;
                // Turns off fan customization and turns on thermal logging for this board.
                NoUseFanCustomize = true;
                ECPlatform = ECPlatformCfg.X14SAE;
                FanNum = 7;
                LogThermal = true;
            }

            public override void PostSetting()
            {
                FeatureSetting = new X14SAE_Config();
            }
        }

        private class Z890MW : MBCFG
        {
            /// <summary>
            /// Compared with Z690CG, this board is microATX, sets its EC fields, and uses the 0x80
            /// first argument for the same PCI bit-0 read-modify-write.
            /// </summary>
            public override void PreSetting()
            {
                VoltagePinOut = VoltagePinOutCfg.C9Z890MW;
                FormFactor = FormFactorType.microATX;
                NoUseTurboMode = false;
                PlatformType = PlatformTypeCfg.ArrowLake;
                LightingSupport = true;
                SumPath = "SAA\\SAA_1.1.0p3\\saa.exe";
                IsPerCoreMode = true;
                HVCISupport = true;
                IsUseEC = true;
                WhoseEC = 1;
                ECPlatform = ECPlatformCfg.C9Z890MW;
                FanNum = 7;

                uint value = WinIO.GetPCI(0x80, 31, 4, 0x4);
                if (((value) & 0x01) == 0x00)
                {
                    WinIO.SetPCI(0x80, 31, 4, 0x4, value | 0x01);
                }
            }

            public override void PostSetting()
            {
                FeatureSetting = new C9Z890MW();
            }
        }

        private class B860MW : MBCFG
        {
            /// <summary>
            /// Has the same PreSetting as Q870M, but overclocking and fast boot are off and
            /// lighting is not enabled.
            /// </summary>
            public override void PreSetting()
            {
                VoltagePinOut = VoltagePinOutCfg.C9Z890MW;
                FormFactor = FormFactorType.microATX;
                NoUseTurboMode = false;
                PlatformType = PlatformTypeCfg.ArrowLake;
                SumPath = "SAA\\SAA_1.1.0p3\\saa.exe";
                OCSupport = false;
                FastBootSupport = false;
                HVCISupport = true;
                IsUseEC = true;
                WhoseEC = 1;
                ECPlatform = ECPlatformCfg.C9Z890MW;
                FanNum = 7;

                uint value = WinIO.GetPCI(0, 31, 4, 0x4);
                if (((value) & 0x01) == 0x00)
                {
                    WinIO.SetPCI(0, 31, 4, 0x4, value | 0x01);
                }
            }

            public override void PostSetting()
            {
                FeatureSetting = new C9B860MW();
            }
        }

        private class Q870M : MBCFG
        {
            public override void PreSetting()
            {
                // Identical to B860MW's PreSetting, and PostSetting also creates a C9B860MW
                // object, so the two boards are configured the same way.
                VoltagePinOut = VoltagePinOutCfg.C9Z890MW;
                FormFactor = FormFactorType.microATX;
                NoUseTurboMode = false;
                PlatformType = PlatformTypeCfg.ArrowLake;
                SumPath = "SAA\\SAA_1.1.0p3\\saa.exe";
                OCSupport = false;
                FastBootSupport = false;
                HVCISupport = true;
                IsUseEC = true;
                WhoseEC = 1;
                ECPlatform = ECPlatformCfg.C9Z890MW;
                FanNum = 7;

                uint value = WinIO.GetPCI(0, 31, 4, 0x4);
                if (((value) & 0x01) == 0x00)
                {
                    WinIO.SetPCI(0, 31, 4, 0x4, value | 0x01);
                }
            }

            public override void PostSetting()
            {
                FeatureSetting = new C9B860MW();
            }
        }

        private class X13SAE : MBCFG
        {
            public override void PreSetting()
            {
                OCSupport = false;
                // Sets BMCexist to false explicitly, so no sensor record arrays are allocated for
                // this board.
                BMCexist = false;
                FastBootSupport = false;
                VoltagePinOut = VoltagePinOutCfg.X13SAE;
                SumPath = "sum\\sum270p1\\sum.exe";
            }

            public override void PostSetting()
            {
                FeatureSetting = new X13SAE_Config();
            }
        }

        private class X13SAEF : MBCFG
        {
            public override void PreSetting()
            {
                OCSupport = false;
                BMCexist = true;
                FastBootSupport = false;
                SumPath = "sum\\sum270p1\\sum.exe";
            }

            public override void PostSetting()
            {
                FeatureSetting = new X13SAEF_Config();
            }
        }

        private class H13SAE : MBCFG
        {
            public override void PreSetting()
            {
                OCSupport = false;
                // Enables per-core support and sets the AMD flag with a four-slot DIMM count,
                // alongside the BMC.
                SupportPerCoreMode = true;
                BMCexist = true;
                FastBootSupport = false;
                ServerDIMMSlotNum = 4;
                SumRedfishHi = true;
                SumPath = "sum\\sum2100p4\\sum.exe";
                IsAMD = true;
            }

            public override void PostSetting()
            {
                FeatureSetting = new H13SAEMF_Config();
            }
        }

        private class CARAM5 : MBCFG
        {
            public override void PreSetting()
            {
                OCSupport = false;
                FastBootSupport = false;
                SumPath = "SAA\\SAA_1.3.0p7\\saa.exe";
                IsAMD = true;
                IsUseEC = true;
                WhoseEC = 1;
                // Six fans on the EC path, with fan customization turned off.
                FanNum = 6;
                ServerDIMMSlotNum = 2;
                VoltagePinOut = VoltagePinOutCfg.CARAM5M;
                ECPlatform = ECPlatformCfg.CARAM5M;
                NoUseFanCustomize = true;
            }

            public override void PostSetting()
            {
                FeatureSetting = new CARAM5M_Config();
            }
        }

        private class H13SRA : MBCFG
        {
            public override void PreSetting()
            {
                SupportEXPO = true;
                IsServerBoard = true;
                BMCexist = true;
                FastBootSupport = false;
                ServerDIMMSlotNum = 4;
                DimmPerChanel = 1;
                NoDispayPerCore = true;
                PlatformType = PlatformTypeCfg.StormPeakTR5;
                SumRedfishHi = true;
                SumPath = "sum\\sum2130p3\\sum.exe";
                IsAMD = true;
                // PreSetting can run before the main window exists. The 500 ms monitor interval is
                // then skipped, not deferred.
                if (MainWindow.MainWin != null)
                {
                    MainWindow.MainWin.MonitorMsec = 500;
                }
            }

            public override void PostSetting()
            {
                FeatureSetting = new H13SRATF_Config();
            }
        }

        private class X13SWATF : MBCFG
        {
            public override void PreSetting()
            {
                SupportCPUApplyWarning = true;
                IsServerBoard = true;
                PlatformType = PlatformTypeCfg.FishHawk;
                NewActiveCore = true;
                BMCexist = true;
                FastBootSupport = false;
                NoUseTurboMode = false;
                ServerDIMMSlotNum = 16;
                ServerDIMMSlotOrder = ServerDIMMSlotOrderCfg.DCBAEFGH;
                SumPath = "sum\\sum290\\sum.exe";
                HVCISupport = true;

                if (MainWindow.MainWin != null)
                {
                    MainWindow.MainWin.MonitorMsec = 500;
                }
            }

            public override void PostSetting()
            {
                // Passes 0 to the shared configuration class, while X13SRATF passes 1.
                // SOBInterlink later replaces the object with the parameterless constructor.
                FeatureSetting = new X13SWATF_Config(0);
            }

            public override bool SOBInterlink()
            {
                FeatureSetting = new X13SWATF_Config();
                return true;
            }
        }

        private class X13SRATF : MBCFG
        {
            public override void PreSetting()
            {
                SupportCPUApplyWarning = true;
                IsServerBoard = true;
                PlatformType = PlatformTypeCfg.FishHawk;
                BMCexist = true;
                FastBootSupport = false;
                NoUseTurboMode = false;
                ServerDIMMSlotNum = 8;
                ServerDIMMSlotOrder = ServerDIMMSlotOrderCfg.DCBAEFGH;
                SumPath = "sum\\sum290\\sum.exe";
                HVCISupport = true;
            }

            public override void PostSetting()
            {
                // Same configuration class as X13SWATF, but with argument 1.
                FeatureSetting = new X13SWATF_Config(1);
            }

            public override bool SOBInterlink()
            {
                FeatureSetting = new X13SWATF_Config();
                return true;
            }
        }

        private class X14SRAT : MBCFG
        {
            public override void PreSetting()
            {
                // Enables CPU package recovery and apply warnings. Uses the ACEG slot order and
                // four-point EC fan customization.
                SupportRecoveryCPUPkg = true;
                SupportCPUApplyWarning = true;
                IsServerBoard = true;
                PlatformType = PlatformTypeCfg.Grainte;
                NewActiveCore = true;
                FastBootSupport = false;
                NoUseTurboMode = false;
                ServerDIMMSlotNum = 8;
                ServerDIMMSlotOrder = ServerDIMMSlotOrderCfg.ACEG;
                SumPath = "SAA\\SAA_1.4.0\\saa.exe";
                HVCISupport = true;
                VirtualizationTechSupport = true;
                NoUseWMIXTUOC = true;
                IsUseEC = true;
                FanNum = 7;
                ECFanCustomize4p = true;
                VoltagePinOut = VoltagePinOutCfg.X14SRAT;
                ECPlatform = ECPlatformCfg.X14SRAT;
            }

            public override void PostSetting()
            {
                FeatureSetting = new X14SRAT_Config();
            }
        }

        private class X14SRAF : MBCFG
        {
            public override void PreSetting()
            {
                // Matches X14SRAT except that it adds BMCexist and does not set VoltagePinOut.
                // VoltagePinOut therefore keeps its current value, the zero member unless
                // something set it earlier.
                SupportRecoveryCPUPkg = true;
                SupportCPUApplyWarning = true;
                IsServerBoard = true;
                PlatformType = PlatformTypeCfg.Grainte;
                NewActiveCore = true;
                FastBootSupport = false;
                NoUseTurboMode = false;
                ServerDIMMSlotNum = 8;
                ServerDIMMSlotOrder = ServerDIMMSlotOrderCfg.ACEG;
                SumPath = "SAA\\SAA_1.4.0\\saa.exe";
                HVCISupport = true;
                VirtualizationTechSupport = true;
                NoUseWMIXTUOC = true;
                BMCexist = true;
                IsUseEC = true;
                FanNum = 7;
                ECFanCustomize4p = true;
                ECPlatform = ECPlatformCfg.X14SRAT;
            }

            public override void PostSetting()
            {
                FeatureSetting = new X14SRAF_Config();
            }
        }

        private class CIPTLKI : MBCFG
        {
            public override void PreSetting()
            {
                VoltagePinOut = VoltagePinOutCfg.CIPTLKI;
                // FormFactor is miniATX, but IsUseEC is true, so FormFactorSetting takes the EC
                // branch with four fans.
                FormFactor = FormFactorType.miniATX;
                PlatformType = PlatformTypeCfg.PantherLake;
                SumPath = "SAA\\SAA_1.4.0\\saa.exe";
                OCSupport = false;
                FastBootSupport = false;
                HVCISupport = true;
                IsUseEC = true;
                WhoseEC = 1;
                ECPlatform = ECPlatformCfg.CIPTLKI;
                NoUseFanCustomize = true;
                FanNum = 4;
                ServerDIMMSlotNum = 2;
                // The only board here that sets NoCheckSMBus.
                NoCheckSMBus = true;
            }

            public override void PostSetting()
            {
                FeatureSetting = new CIPTLKI_Config();
            }
        }
    }
}
