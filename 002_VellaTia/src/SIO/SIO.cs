using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace VellaTia.SIO
{
    /// <summary>
    /// Base for one monitor chip driver. Config registers are reached through the index/data port
    /// pair IOport and IOport+1. Sensor registers are reached through IOaddr/IOdata, which only
    /// GetHWmonitorConfig sets; until it runs, both are 0.
    /// </summary>
    public abstract class SIO : INotifyPropertyChanged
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
        };

        public enum FANSOURCE
        {
            CPU,
            PCH,
            System,
            Peripheral,
            ExtGPU
        }

        internal bool LoggerWorking;
        public uint VendorID;
        public uint ChipID;

        /// <summary>
        /// Starts at 0x2E. GetHWmonitorConfig switches it to 0x4E when the chip does not answer
        /// here, and later calls keep using the new port.
        /// </summary>
        internal ushort IOport = 0x2E;
        internal ushort IOaddr;
        internal ushort IOdata;
        /// <summary>
        /// One slot per fan, five in all, matching FAN0 to FAN4 and the five-element FANrpm arrays.
        /// </summary>
        public int[] FANrpmState = { -1, -1, -1, -1, -1 };
        public uint TEMPERATURE_TH;

        public string[] FANName;
        public uint[] FANOUT_bank;
        public uint[] FANorder;
        public uint[] BIOSFANorder;

        public uint[] FANrpm = new uint[5];
        public uint[] LastFANrpm = new uint[5];

        public int LOWEST_DUTY = 20;

        #region ValuesInHardwareMonitor

        #region Voltage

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

        #endregion Voltage

        #region Temperature

        uint m_TEMPERATURE_CPU;
        public uint TEMPERATURE_CPU
        {
            get { return m_TEMPERATURE_CPU; }
            set
            {
                m_TEMPERATURE_CPU = value;
                OnPropertyChanged("TEMPERATURE_CPU");

                // With a BMC present the colour is always the normal brush and the warning limit
                // is not checked.
                if (HardwareFeatures.Features.BMCexist)
                {
                    TEMPERATURE_CPU_Foreground = MainWindow.NormalBrush;
                    return;
                }

                //超過警告溫度 把CPU溫度改成紅色
                if ((CPUPage.cpupage != null) && (value < CPUPage.cpupage.CPUWarningTemp))
                {
                    TEMPERATURE_CPU_Foreground = MainWindow.NormalBrush;
                }
                else//change color 
                {
                    TEMPERATURE_CPU_Foreground = Brushes.Red;
                }
            }
        }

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
        public ObservableCollection<uint> FANs { get; set; }
        public void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                OnPropertyChanged("FANs");
            }
        }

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
        #endregion Temperature

        #endregion ValuesInHardwareMonitor

        #region FanIndicator

        public FANMODEcustomize[] FANcustomize_mode;
        public FANMODE[] FAN_mode;

        public FANMODE[] default_FAN_mode;

        public double[,] FAN_degree;
        public double[,] default_FAN_degree;
        public double[,] Quiet_FAN_degree;
        public double[,] Stable_FAN_degree;

        public double[,] FAN_percent;
        public double[,] default_FAN_percent;
        public double[,] Quiet_FAN_percent;
        public double[,] Stable_FAN_percent;

        public int[] FAN_criticalduty;
        public int[] default_FAN_criticalduty;


        public FANSOURCE[] FAN_source;
        #endregion FanIndicator

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot leave a null delegate.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members

        public void Enter_Extended_Function_Mode()
        {
            // The entry sequence is the same value written twice back to back to the index port.
            // Keep both writes together.
            WinIO.SetIO(IOport, 0x87);
            WinIO.SetIO(IOport, 0x87);
        }

        public void Exit_Extended_Function_Mode()
        {
            // Skipped when WinIO is not enabled, unlike the entry sequence, which writes without
            // checking.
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
            // Index 0x07 picks the logical device. The number then goes to the data port, so the
            // index write must come first.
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
            // The index write and the data access must stay adjacent. Any other index write
            // between them changes which register is read.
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
            // Same pairing as GetCR: index first, then value on the data port.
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
            // Uses the sensor ports found by GetHWmonitorConfig, not the config ports.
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
            WinIO.SetIO(IOaddr, reg);
            WinIO.SetIO(IOdata, val);
        }

        /// <summary>
        /// 選擇儲存體
        /// </summary>
        /// <param name="bank"></param>
        public void Select_Bank(uint bank)
        {
            // Here 0x4E is a register index written through IOaddr, unrelated to the 0x4E port
            // value. The bank chosen stays in effect for later GetSIO/SetSIO calls.
            WinIO.SetIO(IOaddr, 0x4E);
            WinIO.SetIO(IOdata, bank);
        }

        /// <summary>
        /// software monitor 從CR96與CR97取得
        /// </summary>
        public void GetHWmonitorConfig()
        {
            Enter_Extended_Function_Mode();
            // The sensor base address is read from logical device 0xB, so that device must be
            // selected before the CR reads.
            Select_LogicalDevice(0xB);

            // CR60 holds the high byte and CR61 the low byte. A base of 0x0290 gives IOaddr 0x0295
            // and IOdata 0x0296.
            var answer = GetCR(0x60) * 256 + GetCR(0x61);

            // 0xFFFF means nothing answered at the current port, so the whole sequence is repeated
            // at 0x4E.
            if (answer == 0xffff)
            {
                IOport = 0x4E;
                Enter_Extended_Function_Mode();
                Select_LogicalDevice(0xB);
                answer = GetCR(0x60) * 256 + GetCR(0x61);
            }
            // If the retry also reads 0xFFFF, the sum 0x10004 wraps in the ushort cast to 0x0004.
            IOaddr = (ushort)(answer + 5);
            IOdata = (ushort)(IOaddr + 1);
        }

        protected SIO()
        {
        }

        public virtual void GetTemperature()
        {
        }

        public virtual void GetFANRPM()
        {
        }

        public virtual void GetVoltages()
        {
        }

        public abstract void GetChipID();

        public abstract void ConfigSetting(FANMODE thermalplan, XTU xtu, ThermalPage thermalpage);

        public abstract void FANSetting(int index);

        public abstract void FAN_setDefault(int index);

        public abstract void FAN_saveProfile(FANMODE thermalplan);

        /// <summary>
        /// The plan number is passed by reference so the implementation can hand back the loaded
        /// plan.
        /// </summary>
        public abstract void FAN_loadProfile(ref int thermalplan);

        public abstract void SetVirtualTemperature(uint temperature);
    }
}
