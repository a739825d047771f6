/*
 * Serves as the shared base for hardware-monitor chip drivers. It holds voltages, temperatures,
 * fan speeds and PWM duties as properties that raise PropertyChanged for data binding, along with
 * per-fan mode and curve tables. Chip access goes through WinIO port writes in two ways:
 * configuration registers through the IOport/IOport+1 index and data pair inside extended-function
 * mode, and monitor registers through IOaddr/IOdata. GetHWmonitorConfig works out IOaddr and
 * IOdata from the chip's base address, so it must run before GetSIO, SetSIO or Select_Bank are
 * used. Derived classes supply chip identification, sensor polling, fan settings and profile
 * storage.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace VellaTia.Sensor
{
    /// <summary>
    /// Derived drivers fill the readings through the property setters, so each new value reaches
    /// bound views without extra calls.
    /// </summary>
    public abstract class Sensor : INotifyPropertyChanged
    {
        public enum FANMODE
        {
            Quiet,
            Stable,
            FullSpeed,
            Customize,
            NoUse           //沒有使用
        };

        public enum FANMODEcustomize
        {
            Smart,
            Manual,
            /// <summary>
            /// Auto and Smart share the value 0, so a test against either name matches both, and
            /// turning 0 back into a name may give either one.
            /// </summary>
            Auto = Smart,   // the name NCT6792DB tests for Smart
        };

        /// <summary>
        /// Fans whose zone has the PWM1 bit are left to the BIOS. The others are numbered 0, 1, 2
        /// in table order, and that number times 8 is their 8-byte block in the EC's BRAM2 table
        /// and in the XTU fan ids. A _Head entry is the first fan of its PWM output.
        /// </summary>
        [Flags]
        public enum FANZONE
        {
            /// <summary>
            /// Values combine as flags. PWM1_Head is 5, so (zone &amp; PWM1) != 0 holds for both
            /// PWM1 and PWM1_Head. PWM2_Head is 0 and carries no bit, so only an equality test
            /// finds it.
            /// </summary>
            PWM2_Head = 0,
            PWM3_Head = 1,
            PWM3 = 2,
            PWM1 = 4,
            PWM1_Head = PWM1 | 1
        }

        /// <summary>
        /// Order of the EC source boxes (CPU, PCH), whose index is cast to this enum.
        /// </summary>
        public enum ECFANSOURCE
        {
            CPU,
            PCH,
            AOC
        }

        public enum FANSOURCE
        {
            CPU,
            PCH,
            System,
            Peripheral,
            ExtGPU
        }

        /// <summary>
        /// Taken from the board's thermal logging switch in the constructor.
        /// </summary>
        internal bool LoggerWorking;
        public uint VendorID;
        public uint ChipID;

        /// <summary>
        /// Index port of the configuration registers; its data port is IOport + 1.
        /// GetHWmonitorConfig switches it to 0x4E when nothing answers at 0x2E, and it keeps that
        /// value afterwards.
        /// </summary>
        internal ushort IOport = 0x2E;
        /// <summary>
        /// Both stay zero until GetHWmonitorConfig sets them from the chip's base address.
        /// </summary>
        internal ushort IOaddr;
        internal ushort IOdata;
        /// <summary>
        /// Five slots, each starting at -1; nothing in this class changes them.
        /// </summary>
        public int[] FANrpmState = { -1, -1, -1, -1, -1 };
        public uint TEMPERATURE_TH;

        public string[] FANName;
        public string[] FANZoneName;
        public FANZONE[] FAN_zone;
        public ECFANSOURCE[] EC_FAN_source;
        public ECFANSOURCE[] default_EC_FAN_source;
        /// <summary>
        /// Source bit masks of the EC curves, one slot per fan outside PWM1 in table order.
        /// </summary>
        public ushort[] ECrefSource = new ushort[HardwareFeatures.Features.FanNum];
        public FANMODE CurrentFanMode;
        public uint ECversion;
        public string ECversionStr;
        public uint ChipVer;
        public uint[] FANOUT_bank;
        public uint[] FANorder;
        public uint[] BIOSFANorder;

        /// <summary>
        /// Five-entry speed arrays that start at zero; derived drivers fill them.
        /// </summary>
        public uint[] FANrpm = new uint[5];
        public uint[] LastFANrpm = new uint[5];

        public int LOWEST_DUTY = 20;

        #region ValuesInHardwareMonitor

        #region Voltage

        /// <summary>
        /// Every property in these regions follows one pattern: it stores the backing field and
        /// raises PropertyChanged with its own name, even when the value has not changed, so each
        /// poll refreshes bindings. The string must match the property name exactly or bound views
        /// will not update.
        /// </summary>
        double m_VCPU;
        public double VCPU
        {
            get { return m_VCPU; }
            set { m_VCPU = value; OnPropertyChanged("VCPU"); }
        }

        double m_VCPU_GT;
        public double VCPU_GT
        {
            get { return m_VCPU_GT; }
            set { m_VCPU_GT = value; OnPropertyChanged("VCPU_GT"); }
        }

        double m_VCPU_IO;
        public double VCPU_IO
        {
            get { return m_VCPU_IO; }
            set { m_VCPU_IO = value; OnPropertyChanged("VCPU_IO"); }
        }

        double m_VCCSA;
        public double VCCSA
        {
            get { return m_VCCSA; }
            set { m_VCCSA = value; OnPropertyChanged("VCCSA"); }
        }

        double m_VCCIO;
        public double VCCIO
        {
            get { return m_VCCIO; }
            set { m_VCCIO = value; OnPropertyChanged("VCCIO"); }
        }

        double m_VDIMM;
        public double VDIMM
        {
            get { return m_VDIMM; }
            set { m_VDIMM = value; OnPropertyChanged("VDIMM"); }
        }

        double m_VPCH;
        public double VPCH
        {
            get { return m_VPCH; }
            set { m_VPCH = value; OnPropertyChanged("VPCH"); }
        }

        double m_VPCH18;
        public double VPCH18
        {
            get { return m_VPCH18; }
            set { m_VPCH18 = value; OnPropertyChanged("VPCH18"); }
        }

        double m_V12;
        public double V12
        {
            get { return m_V12; }
            set { m_V12 = value; OnPropertyChanged("V12"); }
        }

        double m_V5VCC;
        public double V5VCC
        {
            get { return m_V5VCC; }
            set { m_V5VCC = value; OnPropertyChanged("V5VCC"); }
        }

        double m_V33VCC;
        public double V33VCC
        {
            get { return m_V33VCC; }
            set { m_V33VCC = value; OnPropertyChanged("V33VCC"); }
        }

        double m_V33DL;
        public double V33DL
        {
            get { return m_V33DL; }
            set { m_V33DL = value; OnPropertyChanged("V33DL"); }
        }

        double m_V5VSB;
        public double V5VSB
        {
            get { return m_V5VSB; }
            set { m_V5VSB = value; OnPropertyChanged("V5VSB"); }
        }

        double m_VSB;
        public double VSB
        {
            get { return m_VSB; }
            set { m_VSB = value; OnPropertyChanged("VSB"); }
        }

        double m_VBAT;
        public double VBAT
        {
            get { return m_VBAT; }
            set { m_VBAT = value; OnPropertyChanged("VBAT"); }
        }

        double m_VDIMM25;
        public double VDIMM25
        {
            get { return m_VDIMM25; }
            set { m_VDIMM25 = value; OnPropertyChanged("VDIMM25"); }
        }

        double m_VCPU_STPLL;
        public double VCPU_STPLL
        {
            get { return m_VCPU_STPLL; }
            set { m_VCPU_STPLL = value; OnPropertyChanged("VCPU_STPLL"); }
        }

        double m_VCC3ALW;
        public double VCC3ALW
        {
            get { return m_VCC3ALW; }
            set { m_VCC3ALW = value; OnPropertyChanged("VCC3ALW"); }
        }

        double m_VCC5ALW;
        public double VCC5ALW
        {
            get { return m_VCC5ALW; }
            set { m_VCC5ALW = value; OnPropertyChanged("VCC5ALW"); }
        }

        double m_VCCINAUX;
        public double VCCINAUX
        {
            get { return m_VCCINAUX; }
            set { m_VCCINAUX = value; OnPropertyChanged("VCCINAUX"); }
        }

        double m_VDD2OC;
        public double VDD2OC
        {
            get { return m_VDD2OC; }
            set { m_VDD2OC = value; OnPropertyChanged("VDD2OC"); }
        }

        double m_VDDCR;
        public double VDDCR
        {
            get { return m_VDDCR; }
            set { m_VDDCR = value; OnPropertyChanged("VDDCR"); }
        }

        double m_VDD_33_DUAL;
        public double VDD_33_DUAL
        {
            get { return m_VDD_33_DUAL; }
            set { m_VDD_33_DUAL = value; OnPropertyChanged("VDD_33_DUAL"); }
        }

        double m_VDD_5_DUAL;
        public double VDD_5_DUAL
        {
            get { return m_VDD_5_DUAL; }
            set { m_VDD_5_DUAL = value; OnPropertyChanged("VDD_5_DUAL"); }
        }

        double m_VDIMMABCD;
        public double VDIMMABCD
        {
            get { return m_VDIMMABCD; }
            set { m_VDIMMABCD = value; OnPropertyChanged("VDIMMABCD"); }
        }

        double m_VDIMMEFGH;
        public double VDIMMEFGH
        {
            get { return m_VDIMMEFGH; }
            set { m_VDIMMEFGH = value; OnPropertyChanged("VDIMMEFGH"); }
        }

        double m_VPVNNPCH;
        public double VPVNNPCH
        {
            get { return m_VPVNNPCH; }
            set { m_VPVNNPCH = value; OnPropertyChanged("VPVNNPCH"); }
        }

        double m_P1V15_AUX_BMC;
        public double P1V15_AUX_BMC
        {
            get { return m_P1V15_AUX_BMC; }
            set { m_P1V15_AUX_BMC = value; OnPropertyChanged("P1V15_AUX_BMC"); }
        }

        double m_P1V2_AUX_BMC;
        public double P1V2_AUX_BMC
        {
            get { return m_P1V2_AUX_BMC; }
            set { m_P1V2_AUX_BMC = value; OnPropertyChanged("P1V2_AUX_BMC"); }
        }

        double m_P2V5_AUX_BMC;
        public double P2V5_AUX_BMC
        {
            get { return m_P2V5_AUX_BMC; }
            set { m_P2V5_AUX_BMC = value; OnPropertyChanged("P2V5_AUX_BMC"); }
        }

        double m_SOCRUN;
        public double SOCRUN
        {
            get { return m_SOCRUN; }
            set { m_SOCRUN = value; OnPropertyChanged("SOCRUN"); }
        }

        #endregion Voltage

        #region Temperature

        uint m_TEMPERATURE_CPU;
        public uint TEMPERATURE_CPU
        {
            get { return m_TEMPERATURE_CPU; }
            // Order matters here: the value is stored and announced first, and then the warning
            // colour is picked.
            set
            {
                m_TEMPERATURE_CPU = value;
                OnPropertyChanged("TEMPERATURE_CPU");

                // On BMC boards the CPU reading is never coloured red, whatever its value.
                if (HardwareFeatures.Features.BMCexist)
                {
                    TEMPERATURE_CPU_Foreground = MainWindow.NormalBrush;
                    return;
                }

                //超過警告溫度 把CPU溫度改成紅色 (0 = Disable never warns)
                if ((CPUPage.cpupage != null) && (CPUPage.cpupage.CPUWarningTemp == 0 || value < CPUPage.cpupage.CPUWarningTemp))
                {
                    TEMPERATURE_CPU_Foreground = MainWindow.NormalBrush;
                }
                else//change color 
                {
                    TEMPERATURE_CPU_Foreground = Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Bound separately from the value, so the colour change raises its own notification.
        /// </summary>
        Brush m_TEMPERATURE_CPU_Foreground;
        public Brush TEMPERATURE_CPU_Foreground
        {
            get { return m_TEMPERATURE_CPU_Foreground; }
            set { m_TEMPERATURE_CPU_Foreground = value; OnPropertyChanged("TEMPERATURE_CPU_Foreground"); }
        }

        uint m_TEMPERATURE_PCH;
        public uint TEMPERATURE_PCH
        {
            get { return m_TEMPERATURE_PCH; }
            set { m_TEMPERATURE_PCH = value; OnPropertyChanged("TEMPERATURE_PCH"); }
        }

        uint m_TEMPERATURE_SYSTEM;
        public uint TEMPERATURE_SYSTEM
        {
            get { return m_TEMPERATURE_SYSTEM; }
            set { m_TEMPERATURE_SYSTEM = value; OnPropertyChanged("TEMPERATURE_SYSTEM"); }
        }

        uint m_TEMPERATURE_PERIPHERAL;
        public uint TEMPERATURE_PERIPHERAL
        {
            get { return m_TEMPERATURE_PERIPHERAL; }
            set { m_TEMPERATURE_PERIPHERAL = value; OnPropertyChanged("TEMPERATURE_PERIPHERAL"); }
        }

        uint m_TEMPERATURE_VRMCpu;
        public uint TEMPERATURE_VRMCpu
        {
            get { return m_TEMPERATURE_VRMCpu; }
            set { m_TEMPERATURE_VRMCpu = value; OnPropertyChanged("TEMPERATURE_VRMCpu"); }
        }

        uint m_TEMPERATURE_VSAVRM;
        public uint TEMPERATURE_VSAVRM
        {
            get { return m_TEMPERATURE_VSAVRM; }
            set { m_TEMPERATURE_VSAVRM = value; OnPropertyChanged("TEMPERATURE_VSAVRM"); }
        }

        uint m_TEMPERATURE_VRMIOCpu;
        public uint TEMPERATURE_VRMIOCpu
        {
            get { return m_TEMPERATURE_VRMIOCpu; }
            set { m_TEMPERATURE_VRMIOCpu = value; OnPropertyChanged("TEMPERATURE_VRMIOCpu"); }
        }

        uint m_TEMPERATURE_VRMABC;
        public uint TEMPERATURE_VRMABC
        {
            get { return m_TEMPERATURE_VRMABC; }
            set { m_TEMPERATURE_VRMABC = value; OnPropertyChanged("TEMPERATURE_VRMABC"); }
        }

        uint m_TEMPERATURE_VRMDEF;
        public uint TEMPERATURE_VRMDEF
        {
            get { return m_TEMPERATURE_VRMDEF; }
            set { m_TEMPERATURE_VRMDEF = value; OnPropertyChanged("TEMPERATURE_VRMDEF"); }
        }

        ObservableCollection<uint> m_FANs;
        /// <summary>
        /// An auto-property: replacing the whole collection raises no notification. Only in-place
        /// changes reach views, through OnCollectionChanged.
        /// </summary>
        public ObservableCollection<uint> FANs { get; set; }
        /// <summary>
        /// Must be subscribed to FANs' CollectionChanged. It relays only Replace actions, such as
        /// FANs[2] = 1500, as a "FANs" change; Add, Remove and Reset are ignored.
        /// </summary>
        public void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                OnPropertyChanged("FANs");
            }
        }

        /// <summary>
        /// Each fan text reads "N/A" with two trailing spaces until a driver writes a reading.
        /// </summary>
        string m_FAN0 = "N/A  ";
        public string FAN0
        {
            get { return m_FAN0; }
            set { m_FAN0 = value; OnPropertyChanged("FAN0"); }
        }

        string m_FAN1 = "N/A  ";
        public string FAN1
        {
            get { return m_FAN1; }
            set { m_FAN1 = value; OnPropertyChanged("FAN1"); }
        }

        string m_FAN2 = "N/A  ";
        public string FAN2
        {
            get { return m_FAN2; }
            set { m_FAN2 = value; OnPropertyChanged("FAN2"); }
        }

        string m_FAN3 = "N/A  ";
        public string FAN3
        {
            get { return m_FAN3; }
            set { m_FAN3 = value; OnPropertyChanged("FAN3"); }
        }

        string m_FAN4 = "N/A  ";
        public string FAN4
        {
            get { return m_FAN4; }
            set { m_FAN4 = value; OnPropertyChanged("FAN4"); }
        }

        string m_FAN5 = "N/A  ";
        public string FAN5
        {
            get { return m_FAN5; }
            set { m_FAN5 = value; OnPropertyChanged("FAN5"); }
        }

        string m_FAN6 = "N/A  ";
        public string FAN6
        {
            get { return m_FAN6; }
            set { m_FAN6 = value; OnPropertyChanged("FAN6"); }
        }

        uint m_DIMMA1_Temp;
        public uint DIMMA1_Temp
        {
            get { return m_DIMMA1_Temp; }
            set { m_DIMMA1_Temp = value; OnPropertyChanged("DIMMA1_Temp"); }
        }

        uint m_DIMMA2_Temp;
        public uint DIMMA2_Temp
        {
            get { return m_DIMMA2_Temp; }
            set { m_DIMMA2_Temp = value; OnPropertyChanged("DIMMA2_Temp"); }
        }

        uint m_DIMMB1_Temp;
        public uint DIMMB1_Temp
        {
            get { return m_DIMMB1_Temp; }
            set { m_DIMMB1_Temp = value; OnPropertyChanged("DIMMB1_Temp"); }
        }

        uint m_DIMMB2_Temp;
        public uint DIMMB2_Temp
        {
            get { return m_DIMMB2_Temp; }
            set { m_DIMMB2_Temp = value; OnPropertyChanged("DIMMB2_Temp"); }
        }

        uint m_DIMMC1_Temp;
        public uint DIMMC1_Temp
        {
            get { return m_DIMMC1_Temp; }
            set { m_DIMMC1_Temp = value; OnPropertyChanged("DIMMC1_Temp"); }
        }

        uint m_DIMMC2_Temp;
        public uint DIMMC2_Temp
        {
            get { return m_DIMMC2_Temp; }
            set { m_DIMMC2_Temp = value; OnPropertyChanged("DIMMC2_Temp"); }
        }

        uint m_DIMME1_Temp;
        public uint DIMME1_Temp
        {
            get { return m_DIMME1_Temp; }
            set { m_DIMME1_Temp = value; OnPropertyChanged("DIMME1_Temp"); }
        }

        uint m_DIMME2_Temp;
        public uint DIMME2_Temp
        {
            get { return m_DIMME2_Temp; }
            set { m_DIMME2_Temp = value; OnPropertyChanged("DIMME2_Temp"); }
        }

        uint m_DIMMG1_Temp;
        public uint DIMMG1_Temp
        {
            get { return m_DIMMG1_Temp; }
            set { m_DIMMG1_Temp = value; OnPropertyChanged("DIMMG1_Temp"); }
        }

        uint m_DIMMG2_Temp;
        public uint DIMMG2_Temp
        {
            get { return m_DIMMG2_Temp; }
            set { m_DIMMG2_Temp = value; OnPropertyChanged("DIMMG2_Temp"); }
        }

        uint m_M2_SSD1Temp;
        public uint M2_SSD1Temp
        {
            get { return m_M2_SSD1Temp; }
            set { m_M2_SSD1Temp = value; OnPropertyChanged("M2_SSD1Temp"); }
        }

        uint m_M2_SSD2Temp;
        public uint M2_SSD2Temp
        {
            get { return m_M2_SSD2Temp; }
            set { m_M2_SSD2Temp = value; OnPropertyChanged("M2_SSD2Temp"); }
        }

        uint m_M2_SSD3Temp;
        public uint M2_SSD3Temp
        {
            get { return m_M2_SSD3Temp; }
            set { m_M2_SSD3Temp = value; OnPropertyChanged("M2_SSD3Temp"); }
        }

        uint m_SAS1_Temp;
        public uint SAS1_Temp
        {
            get { return m_SAS1_Temp; }
            set { m_SAS1_Temp = value; OnPropertyChanged("SAS1_Temp"); }
        }

        uint m_SAS2_Temp;
        public uint SAS2_Temp
        {
            get { return m_SAS2_Temp; }
            set { m_SAS2_Temp = value; OnPropertyChanged("SAS2_Temp"); }
        }

        uint m_GPU1_Temp;
        public uint GPU1_Temp
        {
            get { return m_GPU1_Temp; }
            set { m_GPU1_Temp = value; OnPropertyChanged("GPU1_Temp"); }
        }

        uint m_GPU2_Temp;
        public uint GPU2_Temp
        {
            get { return m_GPU2_Temp; }
            set { m_GPU2_Temp = value; OnPropertyChanged("GPU2_Temp"); }
        }

        uint m_VRM_Temp;
        public uint VRM_Temp
        {
            get { return m_VRM_Temp; }
            set { m_VRM_Temp = value; OnPropertyChanged("VRM_Temp"); }
        }

        /// <summary>
        /// Duties of the three PWM outputs named in FANZONE, set by derived drivers.
        /// </summary>
        uint m_PWM1_Duty;
        public uint PWM1_Duty
        {
            get { return m_PWM1_Duty; }
            set { m_PWM1_Duty = value; OnPropertyChanged("PWM1_Duty"); }
        }

        uint m_PWM2_Duty;
        public uint PWM2_Duty
        {
            get { return m_PWM2_Duty; }
            set { m_PWM2_Duty = value; OnPropertyChanged("PWM2_Duty"); }
        }

        uint m_PWM3_Duty;
        public uint PWM3_Duty
        {
            get { return m_PWM3_Duty; }
            set { m_PWM3_Duty = value; OnPropertyChanged("PWM3_Duty"); }
        }

        /// <summary>
        /// BMC readings, one slot per SDR record.
        /// </summary>
        public ObservableCollection<object> Sensors { get; set; }
        /// <summary>
        /// Relays only Replace actions on Sensors as a "Sensors" change. It does nothing unless
        /// subscribed to the collection's CollectionChanged.
        /// </summary>
        public void SensorsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                OnPropertyChanged("Sensors");
            }
        }
        #endregion Temperature

        #endregion ValuesInHardwareMonitor

        #region FanIndicator

        /// <summary>
        /// Per-fan arrays. They stay null until a derived driver allocates them, so code indexing
        /// them must run after that setup.
        /// </summary>
        public FANMODEcustomize[] FANcustomize_mode;
        public FANMODE[] FAN_mode;

        public FANMODE[] default_FAN_mode;

        /// <summary>
        /// The live curve tables sit beside default_, Quiet_ and Stable_ copies. Degree and percent
        /// tables come in matching sets, one of each per mode.
        /// </summary>
        public double[,] FAN_degree;
        public double[,] default_FAN_degree;
        public double[,] Quiet_FAN_degree;
        public double[,] Stable_FAN_degree;

        public double[,] FAN_percent;
        public double[,] default_FAN_percent;
        public double[,] Quiet_FAN_percent;
        public double[,] Stable_FAN_percent;

        /// <summary>
        /// Per-fan critical duty, with a default_ copy kept for restoring.
        /// </summary>
        public int[] FAN_criticalduty;
        public int[] default_FAN_criticalduty;


        public FANSOURCE[] FAN_source;
        #endregion FanIndicator

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members

        /// <summary>
        /// Writes 0x87 twice to the index port. Select_LogicalDevice, GetCR and SetCR only reach
        /// the chip after this, and nothing here checks that WinIO is enabled.
        /// </summary>
        public void Enter_Extended_Function_Mode()
        {
            WinIO.SetIO(IOport, 0x87);
            WinIO.SetIO(IOport, 0x87);
        }

        /// <summary>
        /// Unlike entry, the exit write is skipped when WinIO is not enabled.
        /// </summary>
        public void Exit_Extended_Function_Mode()
        {
            if (WinIO.WinIOenable)
            {
                WinIO.SetIO(IOport, 0xAA);
            }
        }

        /// <summary>
        /// 選擇邏輯裝置
        /// </summary>
        /// <param name="logical">邏輯裝置編號</param>
        public void Select_LogicalDevice(uint logical)
        {
            // Writes register 0x07 to the index port, then the device number to the data port.
            // Later GetCR and SetCR calls then address that device.
            WinIO.SetIO(IOport, 0x07);
            WinIO.SetIO((ushort)(IOport + 1), logical);
        }

        /// <summary>
        ///獲取某配置寄存器的數值
        /// </summary>
        /// <param name="cr">cr=目的寄存器</param>
        /// <returns></returns>
        public uint GetCR(uint cr)
        {
            // Writes the register number to the index port and reads the data port. It needs
            // extended mode and the right logical device selected first.
            WinIO.SetIO((ushort)IOport, cr);
            return WinIO.GetIO((ushort)(IOport + 1));
        }

        /// <summary>
        ///設置某配置寄存器的數值
        /// </summary>
        /// <param name="cr">cr=目的寄存器</param>
        /// <param name="val">val=要配置的數值</param>
        public void SetCR(uint cr, uint val)
        {
            // Same index and data sequence as GetCR, ending with a write instead of a read.
            WinIO.SetIO((ushort)IOport, cr);
            WinIO.SetIO((ushort)(IOport + 1), val);
        }

        /// <summary>
        /// 獲取某serial寄存器的數值
        /// </summary>
        /// <param name="reg"></param>
        /// <returns></returns>
        public uint GetSIO(uint reg)
        {
            // Uses the monitor port pair, so it depends on GetHWmonitorConfig having set IOaddr
            // and IOdata; until then both are port 0.
            WinIO.SetIO(IOaddr, reg);
            return WinIO.GetIO(IOdata);
        }

        /// <summary>
        /// 設置serial寄存器的數值
        /// </summary>
        /// <param name="reg"></param>
        /// <param name="val"></param>
        public void SetSIO(uint reg, uint val)
        {
            // Index then data, as in GetSIO. Any bank selected with Select_Bank stays in effect
            // for these writes.
            WinIO.SetIO(IOaddr, reg);
            WinIO.SetIO(IOdata, val);
        }

        /// <summary>
        /// 選擇儲存體
        /// </summary>
        /// <param name="bank"></param>
        public void Select_Bank(uint bank)
        {
            // Here 0x4E is written as a register index through IOaddr, not used as a port.
            // Registers read afterwards come from the selected bank until another bank is chosen.
            WinIO.SetIO(IOaddr, 0x4E);
            WinIO.SetIO(IOdata, bank);
        }

        /// <summary>
        /// software monitor 從CR96與CR97取得
        /// </summary>
        public virtual void GetHWmonitorConfig()
        {
            // Enters extended mode and selects device 0xB, then reads CR60 and CR61 as the high
            // and low bytes of the base address. Extended mode is not exited here.
            Enter_Extended_Function_Mode();
            Select_LogicalDevice(0xB);

            // Example: CR60 = 0x02 and CR61 = 0x90 give 0x290, so IOaddr becomes 0x295 and IOdata
            // 0x296.
            var answer = GetCR(0x60) * 256 + GetCR(0x61);

            // 0xFFFF means the reads at port 0x2E returned all ones, so the whole sequence is
            // retried once at 0x4E. If that also returns 0xFFFF, 0xFFFF + 5 wraps in the ushort
            // cast to 0x0004, and IOdata becomes 0x0005.
            if (answer == 0xffff)
            {
                IOport = 0x4E;
                Enter_Extended_Function_Mode();
                Select_LogicalDevice(0xB);
                answer = GetCR(0x60) * 256 + GetCR(0x61);
            }
            // The monitor index port sits 5 above the base address, and its data port is the next
            // one up.
            IOaddr = (ushort)(answer + 5);
            IOdata = (ushort)(IOaddr + 1);
        }

        protected Sensor()
        {
            // The board's thermal logging switch also turns on the sensor's own log entries.
            LoggerWorking = HardwareFeatures.Features.LogThermal;
        }

        /// <summary>
        /// These three polling hooks do nothing by default. A driver overrides the ones its chip
        /// supports, and the others leave their readings unchanged.
        /// </summary>
        public virtual void GetTemperature()
        {
        }

        public virtual void GetFANRPM()
        {
        }

        public virtual void GetVoltages()
        {
        }

        /// <summary>
        /// Implementations set VendorID, ChipID and related fields for the driver's chip.
        /// </summary>
        public abstract void GetChipID();

        /// <summary>
        /// Applies the given fan mode to the chip; the ThermalPage argument gives access to the
        /// page's current settings.
        /// </summary>
        public abstract void ConfigSetting(FANMODE thermalplan, ThermalPage thermalpage);

        /// <summary>
        /// Chip-specific lookup of the Super I/O; each driver defines what it reads.
        /// </summary>
        public abstract void GetSuperIO();

        /// <summary>
        /// Fan mode last read back from the controller. Chips that cannot report it keep the last
        /// one stored.
        /// </summary>
        public virtual FANMODE GetCurrentFanMode()
        {
            return CurrentFanMode;
        }

        /// <summary>
        /// Reads one byte of the ACPI embedded controller: command 0x80 on port 0x66, then the
        /// address and the data on port 0x62.
        /// </summary>
        public virtual uint ACPI_Cmd_80r(uint addr)
        {
            // Three steps in fixed order: the command byte, then the address, then the read of the
            // data byte from the same port.
            WinIO.SetIO(0x66, 0x80);
            WinIO.SetIO(0x62, addr);
            return WinIO.GetIO(0x62);
        }

        /// <summary>
        /// Writes one byte of the ACPI embedded controller with command 0x81.
        /// </summary>
        public virtual void ACPI_Cmd_81w(uint addr, uint data)
        {
            // The command, then the address, then the data byte, all in this order, with the last
            // two going to the same port.
            WinIO.SetIO(0x66, 0x81);
            WinIO.SetIO(0x62, addr);
            WinIO.SetIO(0x62, data);
        }

        /// <summary>
        /// Restores the EC fan curves. Chips without EC curves have none to restore.
        /// </summary>
        public virtual void ECFAN_setDefault()
        {
        }

        /// <summary>
        /// Pushes one fan's settings, picked by table index, to the chip.
        /// </summary>
        public abstract void FANSetting(int index);

        /// <summary>
        /// Puts one fan back to its default_ values.
        /// </summary>
        public abstract void FAN_setDefault(int index);

        public abstract void FAN_saveProfile(FANMODE thermalplan);

        /// <summary>
        /// The plan is passed by ref so the implementation can hand back the loaded plan number to
        /// the caller.
        /// </summary>
        public abstract void FAN_loadProfile(ref int thermalplan);

        /// <summary>
        /// Feeds the chip a temperature value chosen by the caller; each driver decides how that
        /// value is written.
        /// </summary>
        public abstract void SetVirtualTemperature(uint temperature);
    }
}
