using System;
using System.Collections;
using System.Globalization;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using VellaTia.HardwareFeatures;

namespace VellaTia
{
    /// <summary>
    /// The main window: finds the board, CPU, chipset and sensors, builds the pages through
    /// MainMenu, shows one page at a time and refreshes the status strip and fans.
    /// </summary>
    public partial class MainWindow : Window
    {
        public static MainWindow MainWin;
        public static Features features;
        public static string currentLanguage = "en-US";
        public static int PageFirstLeft = 10;
        public static double LayoutScale = 1.0;
        public enum LayoutStyles { Mini = 0 }
        public static LayoutStyles LayoutStyle = LayoutStyles.Mini;
        public static Brush NormalBrush = Brushes.White;

        /// <summary>
        /// One SDR reading as isob.dll fills it (i_mysensor, i_mysensoridx) and KCS2 builds it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct SDR01_STRUCT
        {
            public ushort record_id;
            public byte sensor_num;
            public byte sensor_type;
            public byte status;
            public double val;
            public double hi_crit;
            public double lo_crit;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string idstr;
        }

        public CPU.CPU cpu;
        public Chipset.Chipset chipset;
        public PCH.PCH pch;
        public Sensor.Sensor sensor;
        public IPMI.IPMI iProtocol;
        public DiskInfo.DiskInfo diskinfo;
        public VoltageTemplate voltageconverter;
        public TemperatureTemplate temperatureconverter;
        public IPMITemplate ipmiconverter;
        public VoltageColorTemplate voltagecolorconverter;
        public string themeini;
        public SDR01_STRUCT[] sdr01;
        public IntPtr SDRbuf;
        public logDebug IPMIlog;
        public logDebug Thermallog;
        public bool stop = false;
        public bool UpdateBiosRunning = false;
        public int MonitorMsec = 1000;
        public uint VirtualizationBasedSecurityStatus = 0;
        public bool IsSupportRecoveryCPUPkg = false;
        public string Language_Dialog;
        public string Language_TakeEffectAfter;
        public string Language_Countdownbeforereboot;

        private Thread MonitorThread;

        public MainWindow()
        {
            MainWin = this;
            InitializeComponent();

            RunOnceByAdmin appins = new RunOnceByAdmin();
            if (appins.IsProgramRunning() == false || appins.GetAdminPrivilege() == false)
            {
                Application.Current.Shutdown();
                return;
            }

            LoadingLOGO logo = new LoadingLOGO();
            logo.Show();

            // One retry after 3 s if the driver is not ready at first.
            if (false == WinIO.Init())
            {
                Thread.Sleep(3000);
                WinIO.Init();
            }

            features = new Features();
            if (false == features.GetMBInfo())
            {
                logo.Stop();
                MessageBox.Show(String.Format("This platform \"{0}\" is not supported.", features.ModelName), Title);
                Application.Current.Shutdown();
                return;
            }
            DataContext = features;

            // The BIOS WMI methods: SmcWmiMethodExecution (fast boot) and SmcXtuOCMethodExecution,
            // whose control ids (function 1) and setting values (function 2) the CPU constructors
            // and chipset.GetInfo read; loaded as SuperSpecialWindow loads them.
            WMIClass.Initial();
            if (!Features.NoUseWMIXTUOC)
            {
                WMIXTUOC.Initial("SmcXtuOCMethodExecution", "SMCXTUOC");
                if (WMIXTUOC.InvokeMethod(1, 1, 0, 0))
                {
                    WMIXTUOC.GetControlIDCount();
                    WMIXTUOC.GetControlIDBuffer();
                    if (WMIXTUOC.InvokeMethod(1, 2, 0, 0))
                    {
                        WMIXTUOC.GetBIOSSettingCount();
                        WMIXTUOC.GetBIOSSettingBuffer();
                    }
                }
            }
            ReadVirtualizationBasedSecurityStatus();
            // CPU and chipset come from the tables in Chipset/Method.cs: host bridge and PCH ids,
            // or CPU family and model on BMC boards, or the board name. The host ids keep the vendor
            // word and the upper byte of the device word.
            uint hostid = WinIO.GetPCI(0, 0, 0, 0) & 0xFF00FFFF;
            uint eax = BitConverter.ToUInt32(WinIO.callCPUID(1), 0);
            uint family = ((eax >> 8) & 0xF) + (((eax >> 8) & 0xF) == 0xF ? (eax >> 20) & 0xFF : 0);
            uint model = ((eax >> 4) & 0xF) | (((eax >> 16) & 0xF) << 4);
            Chipset.Method method = new Chipset.Method();
            if (Features.BMCexist)
                chipset = method.IdentifyWithBMC(features.ModelName, hostid, family, model, ref cpu);
            else
                chipset = method.IdentifyNoBMC(features.ModelName, hostid, WinIO.GetPCI(0, 31, 0, 0), ref cpu);
            if (cpu == null || chipset == null)
            {
                logo.Stop();
                MessageBox.Show("This CPU/Chipset is not supported.", Title);
                Application.Current.Shutdown();
                return;
            }

            pch = new PCH.PCH(new Hashtable()
            {
                { 32812, "Micron" }, { 32919, "TI" }, { 32941, "Hynix" }, { 32974, "Samsung" }, { 378, "Apacer" },
                { 408, "Kingston" }, { 670, "Corsair" }, { 779, "Nanya" }, { 1203, "Inphi" }, { 1227, "ADATA" },
                { 1229, "G SKILL" }, { 1263, "Team Group" }, { 1586, "Montage" }, { 1645, "V-Color" },
                { 2200, "ESSENCORE(KLEVV)" }, { 34050, "Patriot" }, { 34203, "Crucial" }, { 693, "SpecTek" }, { 0, "N/A" }
            });
            chipset.GetInfo();
            cpu.GetBCLK();
            cpu.ReadXMP();

            // The sensor reads win.cpu, so cpu comes first.
            if (Features.BMCexist)
                sensor = new Sensor.BMC(this);
            else if (Features.IsUseEC)
                sensor = new Sensor.ITE5631E(this);
            else
                sensor = new Sensor.NCT6792DB(this);
            sensor.GetHWmonitorConfig();
            sensor.GetChipID();

            if (Features.BMCexist)
            {
                sdr01 = new SDR01_STRUCT[Features.MAX_SDR_COUNT];
                IPMIlog = new logDebug("IPMI.log");
                if (Features.IPMIif == Features.IPMIInterface.MS)
                {
                    SDRbuf = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SDR01_STRUCT)) * Features.MAX_SDR_COUNT);
                    iProtocol = new IPMI.MS();
                }
                else
                    iProtocol = new IPMI.KCS2();
            }
            diskinfo = new DiskInfo.DiskInfo();
            themeini = AppDomain.CurrentDomain.BaseDirectory + "theme.ini";
            // The CPU package is saved after an apply, and restored at a start with RecoveryCPUPkg
            // when the saved one is no longer in place, only while tuning is open (no OC lock, no
            // running virtualization-based security).
            IsSupportRecoveryCPUPkg = !cpu.CPUOC_LOCK && VirtualizationBasedSecurityStatus != 2;
            if (Features.SupportRecoveryCPUPkg && IsSupportRecoveryCPUPkg && App.mArgs != null && App.mArgs[0] == "RecoveryCPUPkg" && !cpu.IsCPUPkgValid())
                cpu.RecoveryCPUPkg();
            voltageconverter = new VoltageTemplate();
            temperatureconverter = new TemperatureTemplate();
            ipmiconverter = new IPMITemplate();
            voltagecolorconverter = new VoltageColorTemplate();
            if (Features.LogThermal)
                Thermallog = new logDebug("Thermal.csv");

            // The CPUPage constructor runs features.PostSetting(), which creates FeatureSetting.
            MainMenu.Initial();
            // On AMD boards this marks each CCD's fastest core on the CPU page (after GetInfo).
            chipset.GetAMDX();
            // The fan strip of the Super I/O and EC boards; BMC boards show their fans on the IPMI
            // page and lay out their own gauges where the strip stands.
            if (!Features.BMCexist)
                features.FormFactorSetting();
            else
                BottomScrollCanvas.Visibility = Visibility.Hidden;
            features.ColorSystem(this);
            if (Features.LogThermal)
                Features.FeatureSetting.LogThermalTitle();
            // The boards that read their regulators (X13SWA-TF, X13SRA-TF) do it once here, after
            // the voltage page exists and before the monitor thread builds its boxes.
            Features.FeatureSetting.GetVRMSelectedIndex();
            // MS.Monitor reads IPMIPage.ipmipage, so it starts after the pages; the monitor thread
            // reads UpdateBiosRunning, so that is set first.
            UpdateBiosRunning = App.mArgs != null && App.mArgs.Length >= 2 && App.mArgs[0] == "UpdateBios";
            if (iProtocol != null)
                iProtocol.Monitor();
            LoadLanguageStrings();
            // As in the WinForms version, Traditional Chinese, Japanese and Korean are offered
            // only when an input language of that kind is installed.
            foreach (string lang in new string[] { "Chinese zh-TW", "Japanese ja-JP", "Korean ko-KR" })
            {
                bool found = false;
                foreach (CultureInfo c in InputLanguageManager.Current.AvailableInputLanguages)
                    found |= c.EnglishName.StartsWith(lang.Split(' ')[0]);
                for (int i = LanguageMenu.Items.Count - 1; i >= 0 && !found; i--)
                    if ((string)((MenuItem)LanguageMenu.Items[i]).Tag == lang.Split(' ')[1])
                        LanguageMenu.Items.RemoveAt(i);
            }
            MonitorInfo();
            logo.Stop();

            if (UpdateBiosRunning)
            {
                ShowPage((int)MainMenu.MenuPage.BIOSUpdate);
                BIOSUpdatePage.biosupdatepage.AutoRun();
            }
            else
                ShowPage((int)MainMenu.MenuPage.CPU);
        }

        /// <summary>
        /// Win32_DeviceGuard: 0 off, 1 enabled but not running, 2 running. On failure it stays 0.
        /// </summary>
        private void ReadVirtualizationBasedSecurityStatus()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\Microsoft\Windows\DeviceGuard", "SELECT VirtualizationBasedSecurityStatus FROM Win32_DeviceGuard");
                foreach (ManagementObject m in searcher.Get())
                    VirtualizationBasedSecurityStatus = Convert.ToUInt32(m["VirtualizationBasedSecurityStatus"]);
                searcher.Dispose();
            }
            catch { }
        }

        #region Monitor
        /// <summary>
        /// Refreshes the status strip every MonitorMsec until stop is set.
        /// </summary>
        private void MonitorInfo()
        {
            MonitorThread = new Thread(delegate ()
            {
                while (!stop)
                {
                    cpu.ShowCPUFrequency();
                    cpu.ShowBCLK();
                    chipset.ShowQCLK(cpu.BCLK);
                    sensor.GetSuperIO();
                    sensor.GetFANRPM();
                    if (Features.PWMDC)
                        Features.FeatureSetting.GetPWMDCStatus();
                    // Adds the sensor and voltage rows that the board builds as the BMC or the
                    // Super I/O reports them.
                    Features.FeatureSetting.DynamicLoadUI();
                    if (Features.LogThermal)
                        Features.FeatureSetting.LogThermal();
                    Dispatcher.Invoke(new Action(() =>
                    {
                        FANStr0.Text = sensor.FAN0;
                        FANStr1.Text = sensor.FAN1;
                        FANStr2.Text = sensor.FAN2;
                        FANStr3.Text = sensor.FAN3;
                        FANStr4.Text = sensor.FAN4;
                        FANStr5.Text = sensor.FAN5;
                        FANStr6.Text = sensor.FAN6;
                        CoreCLK_str.Text = string.Format("{0}MHz", cpu.CoreCLK);
                        BCLK_str.Text = string.Format("{0:###.00}MHz", cpu.BCLK);
                        QCLK_str.Text = string.Format("{0}MHz", chipset.QCLK);
                        VCPU_str.Text = String.Format("{0,7:0.000}V", sensor.VCPU);
                        VDIMM_top_str.Text = String.Format("{0,7:0.000}V", sensor.VDIMM);
                        Temperature_CPU_str.Text = string.Format("{0}°C", sensor.TEMPERATURE_CPU);
                        Temperature_CPU_str.Foreground = sensor.TEMPERATURE_CPU_Foreground;
                    }));
                    Thread.Sleep(MonitorMsec);
                }
            });
            MonitorThread.IsBackground = true;
            MonitorThread.Start();
        }

        public void SetMonitorThreadPriority(ThreadPriority priority)
        {
            if (MonitorThread != null)
                MonitorThread.Priority = priority;
        }

        /// <summary>
        /// Turns fan icon <paramref name="fan"/>; speed 0 stops it, 1, 2 and 4 turn it faster.
        /// </summary>
        public void SetFANRotateSpeed(int fan, double speed)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Canvas[] canvas = { PWMCanvas0, PWMCanvas1, PWMCanvas2, PWMCanvas3, PWMCanvas4, PWMCanvas5, PWMCanvas6 };
                if (fan < 0 || fan >= canvas.Length)
                    return;
                RotateTransform rt = (RotateTransform)((Path)canvas[fan].Children[0]).RenderTransform;
                if (speed == 0)
                    rt.BeginAnimation(RotateTransform.AngleProperty, null);
                else
                    rt.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation(0, 360, TimeSpan.FromSeconds(2)) { RepeatBehavior = RepeatBehavior.Forever, SpeedRatio = speed });
            }));
        }

        /// <summary>
        /// Hides the CPU temperature, the status strip's IPMI reading, while the IPMI monitor is
        /// stopped for a BIOS update.
        /// </summary>
        public void DisplayIPMIitems(bool show)
        {
            Temperature_CPU_str.Visibility = show ? Visibility.Visible : Visibility.Hidden;
        }
        #endregion

        #region Navigation
        private void Menu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GroupMenuLabel label = e.Source as GroupMenuLabel;
            int index;
            if (label != null && int.TryParse(label.Tag.ToString(), out index))
                ShowPage(index);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt + the page's hotkey.
            if (e.Key != Key.System || MainMenu.PageHotKeys == null || MainMenu.PageInstance == null)
                return;
            int index = MainMenu.PageHotKeys.IndexOf(e.SystemKey);
            if (index >= 0 && ((Canvas)FindName(MainMenu.PageXAML[index, 1])).IsEnabled && MainGrid.IsEnabled)
            {
                ShowPage(index);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shows PageInstance[index] and marks it as the running page; the label of that page is
        /// checked as if clicked.
        /// </summary>
        private void ShowPage(int index)
        {
            if (MainMenu.PageInstance[index] == null || ThreadBusy())
                return;
            for (int i = 0; i < MainMenu.Running.Length; i++)
                MainMenu.Running[i] = (i == index);
            MainMenu.SelectedPage = index;
            foreach (GroupMenuLabel label in GroupMenuLabelSingletonLock.GetInstance().ctrls)
            {
                label.IsChecked = label.Tag.ToString() == index.ToString();
                label.Foreground = label.IsChecked ? label.ActiveColor : label.NormalColor;
            }
            GroupMenuLabelSingletonLock.SelectedIndex = index;
            PageFrame.Navigate(MainMenu.PageInstance[index]);
        }

        public bool ThreadBusy()
        {
            return ProfilePage.profilepage.TuningProgressing | CPUPage.cpupage.CPUApplying;
        }

        /// <summary>
        /// Locks or unlocks the whole window.
        /// </summary>
        public void MakeMainWindowONOFF(bool on)
        {
            MainGrid.IsEnabled = on;
            Cursor = on ? null : Cursors.Wait;
        }

        /// <summary>
        /// Shows the button's Tag text just above the button, or hides it.
        /// </summary>
        public void ShowButtonHelpTag(Button button, Visibility visibility)
        {
            ButtonHelpTag_Str.Visibility = visibility;
            if (visibility != Visibility.Visible || button == null)
                return;
            ButtonHelpTag_Str.Text = (button.Tag == null) ? "" : button.Tag.ToString();
            ButtonHelpTag_Str.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Point p = button.TranslatePoint(new Point(0, 0), MainGrid);
            ButtonHelpTag_Str.Margin = new Thickness(p.X, Math.Max(0, p.Y - ButtonHelpTag_Str.DesiredSize.Height - 1), 0, 0);
        }
        #endregion

        #region Reboot
        /// <summary>
        /// A warning the user acknowledges; the caller shows it once, before the first apply.
        /// </summary>
        public void BeforeApplytoMakeSure()
        {
            MsgDialog messagebox = new MsgDialog(Language_Dialog, this)
            {
                Height = 184,
                Width = 390,
                ContextString = { FontStyle = FontStyles.Normal, FontFamily = new FontFamily("Calibri"), FontSize = 18.6, Text = FindResource("Voltage_Warning").ToString() },
            };
            messagebox.DisplayCenterWithOnlyYes();
        }

        /// <summary>
        /// Asks whether to reboot now for the change to take effect; true only for Yes.
        /// </summary>
        public bool PreviewNoAskReboot()
        {
            MsgDialog messagebox = new MsgDialog(Language_Dialog, this)
            {
                Height = 184,
                Width = 390,
                ContextString = { FontStyle = FontStyles.Normal, FontFamily = new FontFamily("Calibri"), FontSize = 18.6, Text = Language_TakeEffectAfter },
                Yes_button = { TabIndex = 1 }, No_button = { TabIndex = 2 }
            };
            messagebox.DisplayCenter();
            return messagebox.YesNoCancel == MsgDialog.AnsResult.Yes;
        }

        /// <summary>
        /// Like XTU.NoAskReboot: after confirmation, or with ack true, restarts through
        /// shutdown -f -r -t 0, first from the System folder, then by bare name.
        /// </summary>
        public void NoAskReboot(bool ack = false)
        {
            if (!ack)
                ack = PreviewNoAskReboot();
            if (!ack)
                return;
            string app_restart = "shutdown";
            string param = "-f -r -t 0";
            string regPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            Thread.Sleep(2000);
            try
            {
                System.Diagnostics.Process.Start(regPath + "\\" + app_restart, param);
            }
            catch
            {
                try
                {
                    System.Diagnostics.Process.Start(app_restart, param);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Language
        private void LanguageButton_Click(object sender, RoutedEventArgs e)
        {
            LanguageMenu.PlacementTarget = LanguageButton;
            LanguageMenu.IsOpen = true;
        }

        private void LanguageMenu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = e.OriginalSource as MenuItem;
            if (item == null || currentLanguage == (string)item.Tag)
                return;
            currentLanguage = (string)item.Tag;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(currentLanguage);
            // The English dictionary is the one App.xaml merges; another language is the file of
            // the same name with the culture before ".xaml". A missing file keeps the current one.
            var dicts = Application.Current.Resources.MergedDictionaries;
            for (int i = 0; i < dicts.Count; i++)
            {
                string src = (dicts[i].Source == null) ? "" : dicts[i].Source.OriginalString;
                if (!dicts[i].Contains("Common_Apply"))
                    continue;
                if (EnglishStrings == null)
                    EnglishStrings = src;
                try
                {
                    dicts[i] = (currentLanguage == "en-US") ? new ResourceDictionary() { Source = new Uri(EnglishStrings, UriKind.RelativeOrAbsolute) }
                        : new ResourceDictionary() { Source = new Uri(EnglishStrings.Replace(".xaml", "." + currentLanguage + ".xaml"), UriKind.RelativeOrAbsolute) };
                }
                catch { }
                break;
            }
            LoadLanguageStrings();
            // Every page reloads its strings in Page_Loaded when it is shown again; the shown page
            // reloads now. Each reload also puts its own help into HelpScrollViewer.
            MainMenu.PageNavi[MainMenu.SelectedPage].Reload_MultiLanguage();
        }

        private string EnglishStrings;

        private void LoadLanguageStrings()
        {
            Language_Dialog = FindResource("Common_Warning").ToString();
            Language_TakeEffectAfter = FindResource("Common_TakeEffectAfter").ToString();
            Language_Countdownbeforereboot = FindResource("Common_Countdownbeforereboot").ToString();
        }
        #endregion

        #region Window
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            stop = true;
            if (CPUPage.cpupage != null)
                CPUPage.cpupage.PageClosing();
            if (chipset != null)
                chipset.AMDPlatformUnInit();
            WMIXTUOC.Finish();
            WMIClass.Finish();
            if (WinIO.WinIOenable)
                WinIO.Close();
        }
        #endregion

        #region Converters
        /// <summary>
        /// A sensor reading as a number; null or unparsable reads as 0.
        /// </summary>
        private static double Reading(object invalue)
        {
            double val = 0;
            double.TryParse(invalue == null ? "" : invalue.ToString(), out val);
            return val;
        }

        /// <summary>
        /// A voltage in V, e.g. 1.25 gives " 1.250V"; zero, negative or unparsable shows "N/A".
        /// </summary>
        [ValueConversion(typeof(double), typeof(string))]
        public class VoltageTemplate : IValueConverter
        {
            public string VoltageFormat = "{0,6:0.000}V";
            public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture)
            {
                double val = Reading(invalue);
                return (val > 0) ? String.Format(VoltageFormat, val) : "N/A";
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        /// <summary>
        /// A temperature in °C; zero, negative or unparsable shows "N/A".
        /// </summary>
        [ValueConversion(typeof(double), typeof(string))]
        public class TemperatureTemplate : IValueConverter
        {
            public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture)
            {
                double val = Reading(invalue);
                return (val > 0) ? String.Format("{0,3:0}°C", val) : "N/A";
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        /// <summary>
        /// An IPMI temperature reading; the BMC reports -1 for no reading, shown as "N/A".
        /// </summary>
        [ValueConversion(typeof(double), typeof(string))]
        public class IPMITemplate : IValueConverter
        {
            public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture)
            {
                double val = -1;
                if (invalue == null || !double.TryParse(invalue.ToString(), out val) || val < 0)
                    return "N/A";
                return String.Format("{0:0}°C", val);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        /// <summary>
        /// The normal brush for a voltage reading, red when there is none (zero or below).
        /// </summary>
        [ValueConversion(typeof(double), typeof(Brush))]
        public class VoltageColorTemplate : IValueConverter
        {
            public object Convert(object invalue, Type targetType, object parameter, CultureInfo culture)
            {
                double val = Reading(invalue);
                return (val > 0) ? NormalBrush : Brushes.Red;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }
        #endregion
    }
}
