/*
 * Builds a WPF window that reads processor, cache, memory, board and firmware details directly
 * from CPUID, model-specific registers, PCI configuration space, physical memory and WMI, then
 * keeps clock and load figures live with dispatcher timers. The constructor runs the gating checks
 * (rights, Windows version, runtime packages, the WinIO driver, board support), counts cores and
 * fills the WMI control-ID editor. Window_Loaded then reads static CPU facts and, keyed on the CPU
 * vendor and the host bridge ID read from PCI 0:0.0, picks one tick handler and starts
 * UpdateFreqTimer with it. The tick handlers share fields such as realBCLK, realCPUFrequency and
 * oldBCLK, write them into the text blocks and, when they have an accepted reading, call
 * TreeViewUpdate, which refreshes the tree TreeViewInit built once. The control-ID combo boxes
 * read and write firmware settings through WMIXTUOC, and Window_Closing stops the timer, closes
 * WinIO and may apply a chosen boot entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Reflection;
using System.Management;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections;
using System.Linq;
using System.IO.Compression;
using VellaTia.MiscLIB;
using VellaTia.IPMI;
using VellaTia.HardwareFeatures;
using VellaTia.CPU;

namespace VellaTia
{
    /// <summary>
    /// SuperSpecialWindows.xaml 的互動邏輯
    /// </summary>
    public partial class SuperSpecialWindow : Window
    {
        /// <summary>
        /// Values sent as the wParam of WM_SYSCOMMAND by thumb_PreviewMouseLeftButtonDown; each one
        /// asks Windows to start its own drag-resize from the named edge or corner, so the
        /// borderless window can be resized without custom mouse tracking.
        /// </summary>
        public enum ResizeDirection
        {
            Left = 61441,
            Right = 61442,
            Top = 61443,
            TopLeft = 61444,
            TopRight = 61445,
            Bottom = 61446,
            BottomLeft = 61447,
            BottomRight = 61448,
        }
        private const int WM_SYSCOMMAND = 0x112;
        /// <summary>
        /// Window source whose handle receives the resize messages; assigned in the constructor and
        /// assigned again in SuperSpecialWindow_SourceInitialized, once a window handle exists.
        /// </summary>
        private HwndSource hwndSource;

        /// <summary>
        /// Native spin loop in isob.dll. The tick handlers call it between zeroing and reading
        /// hardware counters so the counters run across a span of real work; Window_Loaded also
        /// calls it once as a load check, and if that throws setup stops before any timer starts.
        /// </summary>
        [DllImport("isob.dll", EntryPoint = "i_SpinALot", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong i_SpinALot(int spinCount);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Control IDs whose value lists get an extra 0xFFFFFFFE entry at the top in
        /// CtrlID_Box_SelectionChanged; a firmware table value of 0 for such an ID is then shown as
        /// that entry.
        /// </summary>
        private static List<uint> AutoHeadList = new List<uint>();
        /// <summary>
        /// The single timer driving whichever frequency handler Window_Loaded chose; Window_Closing
        /// stops it, and it stays null when no branch starts one.
        /// </summary>
        private DispatcherTimer UpdateFreqTimer;
        string ReleaseDateYear, ReleaseDateMonth, ReleaseDateDay;
        string Manufacturer = "";

        /// <summary>
        /// Read once in Window_Loaded; the Intel tick handlers turn them into the memory frequency
        /// text as MC_RATIO * QCLK_REF * BCLK / 1000, e.g. 24 * 1333 * 100 / 1000 ≈ 3199 MHz.
        /// </summary>
        private uint MC_RATIO, QCLK_REF;
        /// <summary>
        /// realRatio is refreshed by the tick handlers; the other ratios are read once from CPUID
        /// leaf 0x16 or MSRs 0xCE and 0x1AD and feed the range shown through RatioFormat.
        /// </summary>
        private uint realRatio, nonTurboRatio, maxEfficiencyRatio, maxRatio;
        private uint baseFreq, TjMax, uncoreRatio;
        /// <summary>
        /// Scratch low and high halves for RDMSR calls, shared across methods, so a value is only
        /// meaningful right after the read that filled it.
        /// </summary>
        private uint eax, edx;
        private uint eax198, edx198;
        private uint eax621, edx621;
        /// <summary>
        /// oldBCLK holds the previous clock in MHz and starts at 0, so the change checks in the
        /// tick handlers reject or debounce the very first reading.
        /// </summary>
        private double realCPUFrequency, realBCLK, oldBCLK;
        /// <summary>
        /// Core and thread counts from the constructor; they size the window, the CPU tree and the
        /// ratios array, and both become 0 if the Intel count MSR read throws.
        /// </summary>
        private int cores, threads;

        private CPULoad CPULoad;
        /// <summary>
        /// Window size after the constructor's core-based sizing; it becomes the minimum size and
        /// the base for the horizontal scale in Window_SizeChanged.
        /// </summary>
        private double OrginalWidth = 0.0;
        private double OrginalHeight = 0.0;
        /// <summary>
        /// Number of utilization nodes TreeViewInit builds; it starts at one.
        /// </summary>
        int cpusocket = 1;
        /// <summary>
        /// Static handle to the current window, set first thing in the constructor.
        /// </summary>
        public static SuperSpecialWindow SuperWin;
        /// <summary>
        /// Current ratio followed by the range maxEfficiencyRatio to maxRatio, e.g. 45, 8 and 50
        /// give "x45 ( 8 - 50 )"; the CPUID 0x16 fallback in Window_Loaded switches to a spaced
        /// variant.
        /// </summary>
        string RatioFormat = "x{0:##} ( {1:##} - {2:##} )";
        /// <summary>
        /// Per-core ratios, allocated only on the 0x3259 host bridge path and filled by
        /// UpdateFreq2_Tick; TreeViewUpdate appends them to core rows only when the array is not
        /// null.
        /// </summary>
        private uint[] ratios;

        private uint eax30A, edx30A;
        private uint eax30B, edx30B;
        private uint eax38F, edx38F;
        private uint eax38D, edx38D;

        private uint[] AddAutoForFollowingID;
        public static HardwareFeatures.Features features;
        /// <summary>
        /// AMD P0 frequency in MHz derived from MSR 0xC0010064 in Window_Loaded; the AMD handlers
        /// multiply it by the 0xE8 over 0xE7 counter ratio to get the running clock.
        /// </summary>
        private double P0CCLK;
        private IPMI.IPMI iProtocol;
        /// <summary>
        /// Base read from PCI 0:0.0 offset 0x48 with its low bits masked; the Intel handlers read
        /// registers at fixed offsets from it.
        /// </summary>
        private uint pciexbar;
        /// <summary>
        /// Memory speed from WMI, used only on the 0xB000 host bridge path, where it is shown once
        /// instead of being recomputed per tick.
        /// </summary>
        private uint Win32_PhysicalMemory_Speed;
        private ulong old30A, old30B;
        private uint ExtendedCPUID;
        /// <summary>
        /// Model helper chosen from ExtendedCPUID in Window_Loaded; it stays null on AMD and for
        /// unmatched families. TreeViewUpdate reads its power values when SOBInterLink is set.
        /// </summary>
        public CPU.CPU cpu;
        private DispatcherTimer PowerTimer;
        /// <summary>
        /// Set from features.SOBInterlink on the Intel path only; when true TreeViewInit adds the
        /// Power(W) node and starts PowerTimer.
        /// </summary>
        private bool SOBInterLink;

        private Brush TreeViewItemHeaderColor = new SolidColorBrush(Colors.White);
        private Brush TreeViewItemColor = new SolidColorBrush(Colors.Yellow);

        /// <summary>
        /// Runs all setup that does not need the window shown. Each failed gate closes the window
        /// and returns, so later steps may assume the earlier checks passed.
        /// </summary>
        public SuperSpecialWindow()
        {
            // Published before anything else so SuperWin is already set while the rest of the
            // constructor runs.
            SuperWin = this;
            InitializeComponent();
            this.SourceInitialized += new EventHandler(this.SuperSpecialWindow_SourceInitialized);

            // Closes the window when IsProgramRunning or GetAdminPrivilege returns false; none of
            // the hardware access below runs in that case.
            RunOnceByAdmin appins = new RunOnceByAdmin();

            if (appins.IsProgramRunning() == false)
            {
                this.Close();
                return;
            }

            if (appins.GetAdminPrivilege() == false)
            {
                this.Close();
                return;
            }

            // check os version
            Assembly asm = Assembly.GetExecutingAssembly();
            OperatingSystem os = Environment.OSVersion;
            // Packs major and minor into one number: version 6.1 gives 61 and is turned away,
            // while 6.2 gives 62 and passes.
            int osversion = os.Version.Major * 10 + os.Version.Minor;

            // At least Windows 8.1 for LargePageMemory and File Timestamp
            if (osversion <= 61)
            {
                MessageBox.Show(String.Format("Windows version is not supported.", osversion), asm.GetName().Name, MessageBoxButton.OK, MessageBoxImage.Information);
                this.Close();
                return;
            }

            // The runtime installer is looked for beside the executable; when it is absent this
            // whole step is skipped.
            string runpath = Process.GetCurrentProcess().MainModule.FileName;
            runpath = Path.GetDirectoryName(runpath) + @"\vc_redist.x64.exe";

            if (File.Exists(runpath))
            {
                RegistryKey rk1 = null, rk2 = null;
                // Both product keys must exist under the system account's installer data. If
                // either is missing, the installer runs silently with elevation and is given up to
                // 60 seconds; any failure to start it, such as a declined elevation prompt, is
                // ignored and startup continues.
                rk1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\3427DAAF14107893AAF25EB6028FE014", true);
                rk2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\5E69302FE48D50537A8A37850F51F5C6", true);
                if (rk1 == null || rk2 == null)
                {
                    ProcessStartInfo info = new ProcessStartInfo(runpath);
                    info.Arguments = "/install /quiet";
                    info.UseShellExecute = true;
                    info.RedirectStandardOutput = false;
                    info.WindowStyle = ProcessWindowStyle.Normal;
                    info.CreateNoWindow = true;
                    info.Verb = "runas";

                    try
                    {
                        Process proc = Process.Start(info);
                        proc.WaitForExit(60000);
                        proc.Dispose();
                        System.Threading.Thread.Sleep(100);
                    }
                    catch { ;}
                }
                if (rk1 != null)
                    rk1.Close();
                if (rk2 != null)
                    rk2.Close();
            }

            // The driver may need time to come up; a failed first Init is retried once after three
            // seconds.
            if (false == WinIO.Init()) {
                System.Threading.Thread.Sleep(3000);   // wait for driver
                WinIO.Init();
            }

            // Board query: Manufacturer and Version sit inside a try, so a missing property leaves
            // them unchanged, while Product goes to ModelStr; with several instances the last one
            // wins.
            ManagementClass managementClass = new ManagementClass("Win32_baseboard");
            ManagementObjectCollection managementObjectCollection = null;
            if (managementClass != null)
            {
                managementObjectCollection = managementClass.GetInstances();
                if (managementObjectCollection != null)
                {
                    foreach (ManagementObject managementObject in managementObjectCollection)
                    {
                        try
                        {
                            Manufacturer = managementObject["Manufacturer"].ToString() + " ";
                            BIOS_version_str.Text = "V" + managementObject["Version"].ToString();
                        }
                        catch {
                        }

                        ModelStr.Text = managementObject["Product"].ToString();
                    }
                    managementObjectCollection.Dispose();
                }
                managementClass.Dispose();
            }
            managementClass = new ManagementClass("Win32_BIOS");
            if (managementClass != null)
            {
                managementObjectCollection = managementClass.GetInstances();
                if (managementObjectCollection != null)
                {
                    foreach (ManagementObject managementObject in managementObjectCollection)
                    {
                        // ReleaseDate is a WMI date-time string whose first eight characters are
                        // year, month and day; they are appended to the board version as
                        // month/day/year.
                        string tempString = managementObject["ReleaseDate"].ToString();
                        ReleaseDateYear = tempString.Substring(0, 4);
                        ReleaseDateMonth = tempString.Substring(4, 2);
                        ReleaseDateDay = tempString.Substring(6, 2);
                        BIOS_version_str.Text += String.Format("    {0}/{1}/{2}", ReleaseDateMonth, ReleaseDateDay, ReleaseDateYear);
                    }
                    managementObjectCollection.Dispose();
                }
                managementClass.Dispose();
            }


            // GetMBInfo decides whether this board is supported; ShowErrorMessage closes the
            // window.
            features = new HardwareFeatures.Features();
            if (false == features.GetMBInfo())
            {
                ShowErrorMessage(String.Format("This platform \"{0}\" is not supported.", ModelStr.Text));
                this.Close();
                return;
            }

            // Defaults for any path below that does not overwrite them.
            threads = cores = 1;
            if (HardwareFeatures.Features.IsAMD)
            {
                // AMD: the logical count is ECX[7:0] of leaf 0x80000008 plus one. If ECX bit 22 of
                // leaf 0x80000001 is set, EBX[15:8] of leaf 0x8000001E plus one gives nodes per
                // package and cores is divided by it; e.g. a byte of 15 with 2 nodes gives 16
                // threads and 8 cores.
                int NodesOnPackage = 1;

                byte[] b = new byte[16];
                b = WinIO.callCPUID(0x80000008);
                cores   = threads = b[8] + 1;
                
                b = WinIO.callCPUID(0x80000001);
                if ((b[10] & 0x40) >> 6 == 1)
                {
                    b = WinIO.callCPUID(0x8000001E);
                    NodesOnPackage = b[5] + 1;
                }
                if (NodesOnPackage > 1)
                {
                    cores /= NodesOnPackage;
                }
            }
            else
            { 
                try
                {
                    // MSR 0x35: the low 16 bits are threads and the next 16 bits cores, e.g.
                    // 0x00080010 gives 16 threads and 8 cores. If the read throws, both become 0
                    // and the core/thread text shows '-'.
                    WinIO.RDMSR(0x35, ref eax, ref edx);
                    threads = (int)eax & 0xffff;
                    cores = (int)((eax & 0xffff0000) >> 16);
                }
                catch
                {
                    cores = 0;
                    threads = 0;
                }
            }

            // InvokeMethod(1, 1, ...) succeeding means the firmware exposes a control-ID table.
            // Otherwise the editor grid is hidden, the tree widened, and BMC access is set up
            // through KCS2, the only place iProtocol is assigned.
            WMIXTUOC.Initial("SmcXtuOCMethodExecution", "SMCXTUOC");
            if (WMIXTUOC.InvokeMethod(1, 1, 0, 0))
            {
                WMIXTUOC.GetControlIDCount();
                WMIXTUOC.GetControlIDBuffer();
                if (false == WMIXTUOC.Get_ControlID_Data(WMIXTUOC.ControlIDBuffer, WMIXTUOC.ControlIDCount))
                {
                    ShowErrorMessage("WMI error!");
                    return;
                }

                List<uint> ctrlid = new List<uint>();

                // The table holds 28-byte records with the control ID in the first dword. IDs are
                // collected, sorted and shown as four hex digits plus 'h', e.g. 0x1A becomes
                // "001Ah", the form the handlers later parse back by dropping the last character.
                uint ptr = WMIXTUOC.ControlIDBuffer;
                for (int i = 0; i < WMIXTUOC.ControlIDCount; i++)
                { 
                    uint temp = WinIO.GetPhysicalAddress(ptr);
                    ctrlid.Add(temp);
                    ptr += 28u;
                }
                ctrlid.Sort();
                for (int i = 0; i < WMIXTUOC.ControlIDCount; i++)
                {  
                    CtrlID_Box.Items.Add(String.Format("{0:X4}h", ctrlid[i]));
                }
                CtrlID_Box.SelectedIndex = 0;

                // A second call loads the firmware setting table and buffer that the read handlers
                // and RefreshWMIIOBuffer use.
                if (WMIXTUOC.InvokeMethod(1, 2, 0, 0)) {
                WMIXTUOC.GetBIOSSettingCount();
                WMIXTUOC.GetBIOSSettingBuffer();
                }
            }
            else
            {
                WMIGrid.Visibility = Visibility.Hidden;
                CPUtreeView.Width = 415;
                iProtocol = new KCS2();
            }

            // Window and tree grow 16 px per core up to eight cores: 6 cores give a window height
            // of 464 and a tree of 136, while more than eight cores stay at 496 and 168.
            if (cores <= 8)
            {
                this.Height = 368 + cores * 16;
                CPUtreeView.Height = 40 + cores * 16;
            }
            else
            {
                this.Height = 368 + 8 * 16;
                CPUtreeView.Height = 40 + 8 * 16;
            }
            // The boot option row sits just under the tree; Window_SizeChanged repeats this
            // placement whenever the tree height changes.
            BootOption_TextBlock.SetValue(Canvas.TopProperty, CPUtreeView.Margin.Top + CPUtreeView.Height + 3);
            BootOption_Box.SetValue(Canvas.TopProperty, CPUtreeView.Margin.Top + CPUtreeView.Height + 2);

            // The sized window becomes both the minimum size and the base width for scaling.
            this.MinWidth = OrginalWidth = this.Width;
            this.MinHeight = OrginalHeight = this.Height;

            hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            CtrlID_Box.MaxDropDownHeight = 108;

            // trigger
            CtrlID_Box.SelectionChanged += CtrlID_Box_SelectionChanged;
            // Invoked by hand so the value lists fill for the first control ID; when the WMI path
            // was skipped the combo is empty and the handler's catch absorbs the failure.
            CtrlID_Box_SelectionChanged(null, null);
            Setting_Box.MaxDropDownHeight = 108;
            Real_Box.MaxDropDownHeight = 108;
        }

        /// <summary>
        /// Firmware boot entries read in Window_Loaded; Window_Closing writes the chosen entry
        /// back.
        /// </summary>
        private BootOrder bootorder;
        // The boot order index of each listed option.
        private List<int> bootoptionindex = new List<int>();

        private void BootOption_Box_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        }

        /// <summary>
        /// Reads everything that needs the live window: boot entries, the version stamp, CPUID
        /// identity and caches, then vendor-specific clock, power and memory details, and starts
        /// the matching timer. Memory size, CPULoad and the CPU tree come last; the DLL load checks
        /// return early, so on that failure the tree is not built.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Boot entries are optional: any failure leaves the combo empty and loading continues.
            try {
                bootorder = new BootOrder();

                // Entries with the hidden attribute are skipped, so combo indices count only
                // visible entries. SetBootOrder later receives the entry's own index.
                for (int i = 0; i < bootorder.fwenv.count; i++) {
                    if ((bootorder.fwenv.attribute[i] & bootorder.BOOT_ATTRIB_HIDDEN) == 0) {
                        BootOption_Box.Items.Add(bootorder.fwenv.bootstr[i].title);
                        bootoptionindex.Add(i);
                    }
                }
                BootOption_Box.SelectedIndex = 0;
            }
            catch { ;}

            // Version text combines the file version with the assembly file's creation time, shown
            // month/day/year.
            FileVersionInfo fvinfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            DateTime filetime = File.GetCreationTime(Assembly.GetExecutingAssembly().Location);
            Ver_str.Text = string.Format("v {0}  {1}/{2}/{3}", fvinfo.FileVersion, filetime.Month, filetime.Day, filetime.Year);

            CoreStr.Text = "";
            RatioStr.Text = "";
            BCLKStr.Text = "";
            MemoryFrequencyStr.Text = "";

            byte[] b = new byte[16];
            // CPUID leaf 1: stepping is EAX[3:0], model EAX[7:4] and family EAX[11:8], each shown
            // as one hex digit.
            b = WinIO.callCPUID(0x1);
            uint Stepping = b[0] & 0xfu;
            uint Model = (uint)b[0] >> 4;
            uint Family = b[1] & 0xfu;
            FamilyIDStr.Text = string.Format("{0:X}", Family);
            ModelIDStr.Text = string.Format("{0:X}", Model);
            SteppingIDStr.Text = string.Format("{0:X}", Stepping);

            // Keeps EAX bits 0 to 19, so extended model and family are included; e.g. family 6,
            // model A, extended model 9 and stepping 3 read as 0x906A3. The model checks further
            // down mask off the stepping nibble.
            ExtendedCPUID = (uint)b[0] + ((uint)b[1] << 8) + ((uint)(b[2] & 0xf) << 16); // extended cpuid
            ExtCPUIDStr.Text = string.Format("{0:X}h", ExtendedCPUID);

            // cpu id
            byte[] a1 = new byte[16];
            byte[] a2 = new byte[16];
            byte[] a3 = new byte[16];
            // Leaves 0x80000002 to 0x80000004 each return 16 bytes of the 48-byte brand string;
            // each part is decoded and trailing NULs trimmed before joining.
            a1 = WinIO.callCPUID(0x80000002);
            a2 = WinIO.callCPUID(0x80000003);
            a3 = WinIO.callCPUID(0x80000004);
            CPUStr.Text = System.Text.Encoding.UTF8.GetString(a1).TrimEnd('\0') + System.Text.Encoding.UTF8.GetString(a2).TrimEnd('\0') + System.Text.Encoding.UTF8.GetString(a3).TrimEnd('\0');
            // number of cores/threads
            if (cores > 0) { CPUCoreThreadStr.Text = cores.ToString(); } else { CPUCoreThreadStr.Text = "-"; }
            CPUCoreThreadStr.Text += " / ";
            if (threads > 0) { CPUCoreThreadStr.Text += threads.ToString(); } else { CPUCoreThreadStr.Text = "-"; }

            if (HardwareFeatures.Features.IsAMD)
            {
                // uncore no
                UncoreFrequencyTextBlock.Visibility = Visibility.Hidden;
                // On AMD the uncore row is hidden and the memory frequency row moved down 3 px.
                UncoreFrequencyBorder.Visibility = Visibility.Hidden;
                UncoreFrequencyStr.Visibility = Visibility.Hidden;

                MemoryFrequencyTextBlock.SetValue(Canvas.TopProperty, (double)MemoryFrequencyTextBlock.GetValue(Canvas.TopProperty) + 3.0);
                MemoryFrequencyBorder.SetValue(Canvas.TopProperty, (double)MemoryFrequencyBorder.GetValue(Canvas.TopProperty) + 3.0);

                MemorySizeTextBlock.RenderTransform = new ScaleTransform(1, 1);
                MemorySizeBorder.RenderTransform = new ScaleTransform(1, 1);

                // The base combines the masked low dword of MSR 0xC0010058 with the low 16 bits of
                // its high dword. An index is written at BAR0 + 0x60 and data read at BAR0 + 0x64;
                // if the first index yields 0 a second index is tried.
                uint BAR0, temp32=0, temp33=0;
                WinIO.RDMSR(0xC0010058, ref temp32, ref temp33);
                temp33 &= 0xffffu;
                temp32 &= 0xFFF00000u;
                BAR0 = temp33 + temp32;
                WinIO.SetMemory(BAR0 + 0x60u, 31, 0, 328192);
                temp32 = WinIO.GetMemory(BAR0 + 0x64, 6, 0);
                if (temp32 == 0)
                {
                    WinIO.SetMemory(BAR0 + 0x60u, 31, 0, 1376768);
                    temp32 = WinIO.GetMemory(BAR0 + 0x64, 6, 0);
                }
                // Scaled as 1000 * (value >> 1) and shown divided by 10, e.g. a read of 64 gives
                // 32000 and "3200 MHz".
                temp33 = 1000u * (temp32 >> 1);
                MemoryFrequencyStr.Text = string.Format("{0:####} MHz", temp33 / 10);

                // Cache
                uint CacheDataSize = 0, CacheInstSize = 0;
                uint CacheDataWay = 0, CacheInstWay = 0;
                uint CacheT2Size, CacheL3Size;

                // Leaf 0x80000005: bytes 10 and 11 (ECX) are L1 data ways and size in KB, bytes 14
                // and 15 (EDX) the same for instructions. Zero leaves the text empty, and sizes
                // are shown per core, e.g. 8 cores and 32 give "8 x 32 KB".
                b = WinIO.callCPUID(0x80000005);
                CacheDataWay = b[10];         //[23:16]
                CacheDataSize = b[11];        //[31:24]

                CacheInstWay = b[14];         //[23:16]
                CacheInstSize = b[15];        //[31:24]
                if (CacheDataSize > 0) CacheL1DataSizeStr.Text = string.Format("{0} x {1} KB", cores, CacheDataSize);
                else CacheL1DataSizeStr.Text = "";
                if (CacheDataWay > 0) CacheL1DataWayStr.Text = string.Format("{0}-way", CacheDataWay);
                else CacheL1DataWayStr.Text = "";

                if (CacheInstSize > 0) CacheL1InstSizeStr.Text = string.Format("{0} x {1} KB", cores, CacheInstSize);
                else CacheL1InstSizeStr.Text = "";
                if (CacheInstWay > 0) CacheL1InstWayStr.Text = string.Format("{0}-way", CacheInstWay);
                else CacheL1InstWayStr.Text = "";

                // Leaf 0x80000006: L2 size in KB is ECX[31:16]; L3 is EDX[31:18] in 512 KB units,
                // kept in KB, e.g. a field of 64 gives 32768 KB.
                b = WinIO.callCPUID(0x80000006);
                CacheT2Size = b[10] + (((uint)b[11]) << 8);                         // ECX[31:16]
                CacheL3Size = ((b[14] + (((uint)b[15]) << 8)) >> 2) * 512u;        // EDX[31:18]

                CacheL2SizeStr.Text = string.Format("{0} x {1} KB", cores, CacheT2Size);
                // ECX[15:12] is a way code that the table turns into a way count, e.g. 6 means 8
                // ways and 8 means 16; codes not listed leave the text blank.
                uint CacheT2WC = (b[9] & 0xf0u) >> 4;
                uint waypay = 0;
                switch (CacheT2WC)
                {
                    case 1: waypay = 1; break;
                    case 2: waypay = 2; break;
                    case 4: waypay = 4; break;
                    case 6: waypay = 8; break;
                    case 8: waypay = 16; break;
                    case 10: waypay = 32; break;
                    case 11: waypay = 48; break;
                    case 12: waypay = 64; break;
                    case 13: waypay = 96; break;
                    case 14: waypay = 128; break;
                    default:
                        break;
                }
                if (waypay > 0) CacheL2WayStr.Text = string.Format("{0}-way", waypay);
                else CacheL2WayStr.Text = "";

                
                CPUID_EAX8000001D kp = new CPUID_EAX8000001D();
                kp.Invoke(3, b);

                // Above 1024 KB the size is shown in MB, whole when it divides evenly, e.g. 32768
                // KB gives "32 MB" and 1536 KB gives "1.50 MB".
                if (CacheL3Size > 0) {
                    if (CacheL3Size > 1024) {
                        if (CacheL3Size % 1024 == 0)
                            CacheL3SizeStr.Text = string.Format("{0} MB", CacheL3Size / 1024);
                        else
                            CacheL3SizeStr.Text = string.Format("{0:0.00} MB", CacheL3Size / 1024f);
                    } else
                        CacheL3SizeStr.Text = string.Format("{0} KB", CacheL3Size / 1024);
                } else
                    CacheL3SizeStr.Text = "";

                // PCI 0:0.0 dword 0 holds device and vendor ID; each known ID selects an access
                // sequence and a frequency handler, and an unknown ID starts no timer.
                uint vendorID = WinIO.GetPCI(0, 0, 0, 0);
                if (vendorID == 0x14801022) {     // AMD
                    uint dataFromVirtual;
                    try
                    {
                        // Index/data pair at 0xC4 and 0xC8. A register is selected through 0xC4
                        // and written or read through 0xC8. WaitForSMUReply waits until the last
                        // selected register reads nonzero, or throws after a million polls.
                        WinIO.SetPCI(0x20, 0, 0, 0xc4, 0x03B10980);
                        WinIO.SetPCI(0x20, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(0x20, 0, 0, 0xc4, 0x03B10534);
                        WinIO.SetPCI(0x20, 0, 0, 0xc8, 0x07);
                        WinIO.SetPCI(0x20, 0, 0, 0xc4, 0x03B10980);
                        CPU.CPU.WaitForSMUReply(0x20);
                        WinIO.SetPCI(0x20, 0, 0, 0xc4, 0x03B109E0);
                        // The value read back is divided by 1000 to give watts; any exception
                        // leaves the TDP text empty.
                        dataFromVirtual = WinIO.GetPCI(0x20, 0, 0, 0xc8) / 1000;
                    }
                    catch { dataFromVirtual = 0; }
                    if (dataFromVirtual > 0) CPUTDPStr.Text = string.Format("{0}W", dataFromVirtual);
                    else CPUTDPStr.Text = "";

                    try
                    {
                        // P0 frequency from MSR 0xC0010064: P0CoreVid is the low byte times 25 and
                        // P0CoreDid bits 13:8. Divisor 8 keeps the value, 9 divides by 1.125, any
                        // other scales by 8/divisor; e.g. 144 gives 3600, and divisor 10 gives
                        // 2880 MHz. On failure P0CCLK keeps its prior value.
                        WinIO.RDMSR(0xC0010064, ref temp32, ref temp33);
                        Double P0CoreVid = (temp32 & 0xFF) * 25.0;
                        uint P0CoreDid = (temp32 >> 8) & 0x3F;

                        // calculate P0 frequency
                        if (P0CoreDid == 8)
                            P0CCLK = P0CoreVid;
                        else if (P0CoreDid == 9)
                            P0CCLK = P0CoreVid / 1.125;
                        else
                            P0CCLK = P0CoreVid * 8 / P0CoreDid;
                    }
                    catch { ;}

                    try
                    {
                        // The first call doubles as a load check for isob.dll: if it throws, the
                        // error dialog closes the window and no timer starts.
                        i_SpinALot(8888);
                    }
                    catch
                    {
                        ShowErrorMessage("Unable to load DLL.");
                        return;
                    }

                    // One-second timer for this ID; the other two AMD IDs use a 500 ms sampling
                    // handler.
                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    UpdateFreqTimer.Tick += UpdateFreqAMD_Tick;
                    UpdateFreqTimer.Start();
                }
                else if (vendorID == 0x14D81022) {    // AMD
                    // The register later waited on (0x03B1057C) and six argument registers
                    // (0x03B109C4 to 0x03B109D8) are zeroed, command 0x23 goes to 0x03B10530, and
                    // WaitForSMUReply waits for a reply. The six arguments are then read back
                    // through the index/data pair.
                    int pp = 0;
                    uint[] data = new uint[6];

                    try
                    {
                        uint addr = 0;
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B1057C);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109C4);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109C8);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109CC);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109D0);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109D4);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109D8);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B10530);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x23);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B1057C);
                        CPU.CPU.WaitForSMUReply(addr);

                        // Argument k sits at 0x03B109C4 + 4k, the same registers zeroed above.
                        for (uint i = 0; i < data.Length; i++)
                        {
                            WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109C4u + i * 4u);
                            data[i] = WinIO.GetPCI(addr, 0, 0, 0xc8);
                        }

                        // data[0] carries TDP in its upper 16 bits and TjMax in its lower 16, e.g.
                        // 0x0069005F gives "105W" and 95 °C.
                        pp = (int)(data[0] >> 16);
                        if (pp > 0) CPUTDPStr.Text = string.Format("{0}W", pp);
                        else CPUTDPStr.Text = "";
                        TjMax = data[0] & 0xFFFF;
                        CPUTjMaxStr.Text = string.Format("{0:###}°C", TjMax);
                    }
                    catch { pp = 0; }


                    try
                    {
                        WinIO.RDMSR(0xC0010064, ref temp32, ref temp33);
                        Double P0CoreVid = (temp32 & 0xFF) * 25.0;
                        uint P0CoreDid = (temp32 >> 8) & 0x3F;

                        // calculate P0 frequency
                        if (P0CoreDid == 8)
                            P0CCLK = P0CoreVid;
                        else if (P0CoreDid == 9)
                            P0CCLK = P0CoreVid / 1.125;
                        else
                            P0CCLK = P0CoreVid * 8 / P0CoreDid;
                    }
                    catch { ;}

                    try
                    {
                        i_SpinALot(6666);
                    }
                    catch
                    {
                        ShowErrorMessage("Unable to load DLL.");
                        return;
                    }

                    // Half-second timer; the handler's 50 samples of 10 ms sleep already take
                    // about as long as the interval, all on the UI thread.
                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                    UpdateFreqTimer.Tick += UpdateFreqAMD2_Tick;
                    UpdateFreqTimer.Start();
                }
                else if (vendorID == 0x14A41022)
                {    // AMD
                    // Same sequence and decoding as the 0x14D8 branch; only the tick handler
                    // differs, and it accepts a wider clock window.
                    int pp = 0;
                    uint[] data = new uint[6];

                    try
                    {
                        uint addr = 0;
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B1057C);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109C4);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109C8);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109CC);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109D0);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109D4);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109D8);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x00);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B10530);
                        WinIO.SetPCI(addr, 0, 0, 0xc8, 0x23);
                        WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B1057C);
                        CPU.CPU.WaitForSMUReply(addr);

                        for (uint i = 0; i < data.Length; i++)
                        {
                            WinIO.SetPCI(addr, 0, 0, 0xc4, 0x03B109C4u + i * 4u);
                            data[i] = WinIO.GetPCI(addr, 0, 0, 0xc8);
                        }

                        pp = (int)(data[0] >> 16);
                        if (pp > 0) CPUTDPStr.Text = string.Format("{0}W", pp);
                        else CPUTDPStr.Text = "";
                        TjMax = data[0] & 0xFFFF;
                        CPUTjMaxStr.Text = string.Format("{0:###}°C", TjMax);
                    }
                    catch { pp = 0; }


                    try
                    {
                        WinIO.RDMSR(0xC0010064, ref temp32, ref temp33);
                        Double P0CoreVid = (temp32 & 0xFF) * 25.0;
                        uint P0CoreDid = (temp32 >> 8) & 0x3F;

                        // calculate P0 frequency
                        if (P0CoreDid == 8)
                            P0CCLK = P0CoreVid;
                        else if (P0CoreDid == 9)
                            P0CCLK = P0CoreVid / 1.125;
                        else
                            P0CCLK = P0CoreVid * 8 / P0CoreDid;
                    }
                    catch { ;}

                    try
                    {
                        i_SpinALot(6666);
                    }
                    catch
                    {
                        ShowErrorMessage("Unable to load DLL.");
                        return;
                    }

                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                    UpdateFreqTimer.Tick += UpdateFreqAMD3_Tick;
                    UpdateFreqTimer.Start();
                }
            }
            else
            {
                try
                {
                    // CPUID leaf 0x16: baseFreq is ECX and maxRatio the low 16 bits of EBX divided
                    // by it, e.g. 4700 / 100 = 47. If ECX reads 0 the integer division throws and
                    // the fallback takes 100 and the low byte of MSR 0x1AD.
                    byte[] info = WinIO.callCPUID(0x16);
                    baseFreq = info[0x8] + info[0x9] * 256u + info[0xA] * 256u * 256u + info[0xB] * 256u * 256u * 256u;
                    maxRatio = (uint)(info[0x4] + info[0x5] * 256) / baseFreq;
                }
                catch
                {
                    baseFreq = 100;
                    WinIO.RDMSR(0x1AD, ref eax, ref edx); // MSR_TURBO_RATIO_LIMIT
                    maxRatio = eax & 0xff;
                    RatioFormat = "x {0:##} ({1:##} - {2:##})";
                }

                // MSR 0xCE: nonTurboRatio is EAX[15:8] and maxEfficiencyRatio EDX[15:8];
                // nonTurboRatio also scales the counter ratio in UpdateFreq_Tick and
                // UpdateFreq2_Tick.
                WinIO.RDMSR(0xce, ref eax, ref edx);
                nonTurboRatio = (eax & 0xff00) >> 8;
                maxEfficiencyRatio = (edx & 0xff00) >> 8;

                // MSR 0x1A2: TjMax is EAX[23:16].
                WinIO.RDMSR(0x1A2, ref eax, ref edx);
                TjMax = (eax & 0xff0000) >> 16;
                CPUTjMaxStr.Text = string.Format("{0:###}°C", TjMax);


                int powerlimit1,pp;  
                try {
                    // MSR_RAPL_POWER_UNIT: [3:0] power units
                    WinIO.RDMSR(0x606, ref eax, ref edx);
                    powerlimit1 = (int)Math.Pow(2, (eax & 0xF));
                    // MSR_PKG_POWER_INFO: [15:0] thermal spec power
                    WinIO.RDMSR(0x614, ref eax, ref edx);
                    // TDP is the raw field divided by 2 to the power of the unit bits: units 3
                    // give 8, so a field of 1000 shows "125W". Any throw leaves the text empty.
                    pp = ((int)(eax & 0xffff)) / powerlimit1;
                } catch {
                    pp = 0;
                }
                if (pp > 0) CPUTDPStr.Text = string.Format("{0}W", pp);
                else CPUTDPStr.Text = "";

                // Check CPU type
                if ((ExtendedCPUID & 0xFFFFFFF0) == 0xA06C0 || (ExtendedCPUID & 0xFFFFFFF0) == 0xC0660)
                {
                    // Family checks compare ExtendedCPUID with the stepping nibble masked off;
                    // anything unmatched leaves cpu null and uses the CPUID leaf 4 scan below.
                    cpu = new ArrowLake();
                } else if ((ExtendedCPUID & 0xFFFFFFF0) == 0x90670) {
                    cpu = new ALDERLAKE();
                } else if ((ExtendedCPUID & 0xFFFFFFF0) == 0xB0670) {
                    cpu = new ALDERLAKE();
                } else if((ExtendedCPUID & 0xFFFFFFF0) == 0x806F0) {
                    cpu = new FishHawk();
                } else if ((ExtendedCPUID & 0xFFFFFFF0) == 0xC06C0) {
                    cpu = new PantherLake();
                }

                // When the helper supplies cache data, hybrid parts show big and small cores
                // through padded fields: cores 14 with 8 small cores gives "  6+8  ".
                if (cpu != null && cpu.DoesGetCacheInfo)
                {
                    if (cpu.SmallCores > 0)
                    {
                        CPUCoreThreadStr.Text = string.Format("{0,3}+{1,-3}", (cores - cpu.SmallCores), cpu.SmallCores); 
                    }
                    else
                    {
                        if (cores > 0) { CPUCoreThreadStr.Text = cores.ToString(); } else { CPUCoreThreadStr.Text = "-"; }
                    }

                    CPUCoreThreadStr.Text += " / ";
                    if (threads > 0) { CPUCoreThreadStr.Text += threads.ToString(); } else { CPUCoreThreadStr.Text = "-"; }
                    
                    // Helper sizes are in bytes and shown in KB; big-core counts are Cores minus
                    // SmallCores, and small-core entries go into the way columns with a leading
                    // '+'.
                    if (cpu.L1CacheDataSize > 0)
                        CacheL1DataSizeStr.Text = string.Format("{0} x {1} KB", ((int)(cpu.Cores - cpu.SmallCores)), (cpu.L1CacheDataSize / 1024));
                    else CacheL1DataSizeStr.Text = "";

                    if (cpu.SmallL1CacheDataSize > 0)
                        CacheL1DataWayStr.Text = string.Format("+ {0} x {1} KB", ((int)(cpu.SmallCores)), (cpu.SmallL1CacheDataSize / 1024));
                    else CacheL1DataWayStr.Text = "";

                    if (cpu.L1CacheInstSize > 0)
                        CacheL1InstSizeStr.Text = string.Format("{0} x {1} KB", ((int)(cpu.Cores - cpu.SmallCores)), (cpu.L1CacheInstSize / 1024));
                    else CacheL1InstSizeStr.Text = "";

                    if (cpu.SmallL1CacheInstSize > 0)
                        CacheL1InstWayStr.Text = string.Format("+ {0} x {1} KB", ((int)(cpu.SmallCores)), (cpu.SmallL1CacheInstSize / 1024));
                    else CacheL1InstWayStr.Text = "";

                    // From 1 GiB the size is whole MB; from 1 MiB it is MB only when it divides
                    // evenly, else KB, e.g. 2097152 gives "2 MB" and 1310720 gives "1280 KB";
                    // below 1 KiB it is blank.
                    if(cpu.L2CacheSize >= 0x40000000)
                        CacheL2SizeStr.Text = string.Format("{0} x {1} MB", ((int)(cpu.Cores - cpu.SmallCores)), (cpu.L2CacheSize / 1024 / 1024));
                    else if (cpu.L2CacheSize >= 0x100000)
                    {
                        if (((cpu.L2CacheSize / 1024) % 1024) == 0)
                            CacheL2SizeStr.Text = string.Format("{0} x {1} MB", ((int)(cpu.Cores - cpu.SmallCores)), (cpu.L2CacheSize / 1024 / 1024));
                        else
                            CacheL2SizeStr.Text = string.Format("{0} x {1} KB", ((int)(cpu.Cores - cpu.SmallCores)), (cpu.L2CacheSize / 1024));
                    }
                    else if (cpu.L2CacheSize >= 0x400)
                        CacheL2SizeStr.Text = string.Format("{0} x {1} KB", ((int)(cpu.Cores - cpu.SmallCores)), (cpu.L2CacheSize / 1024));
                    else
                        CacheL2SizeStr.Text = "";

                    // Small-core L2 is counted once per group of four small cores: four or fewer
                    // show one size, while eight show "+ 2 x ..." with the group count.
                    if (cpu.SmallCores <= 4)
                    {
                        if (cpu.SmallL2CacheSize >= 0x40000000)
                            CacheL2WayStr.Text = string.Format("+ {0} MB", (cpu.SmallL2CacheSize / 1024 / 1024));
                        else if (cpu.SmallL2CacheSize >= 0x100000)
                        {
                            if (((cpu.SmallL2CacheSize / 1024) % 1024) == 0)
                                CacheL2WayStr.Text = string.Format("+ {0} MB", (cpu.SmallL2CacheSize / 1024 / 1024));
                            else
                                CacheL2WayStr.Text = string.Format("+ {0} KB", (cpu.SmallL2CacheSize / 1024));
                        }
                        else if (cpu.SmallL2CacheSize >= 0x400)
                            CacheL2WayStr.Text = string.Format("+ {0} KB", (cpu.SmallL2CacheSize / 1024));
                        else CacheL2WayStr.Text = "";
                    }
                    else
                    {
                        if (cpu.SmallL2CacheSize >= 0x40000000)
                            CacheL2WayStr.Text = string.Format("+ {0} x {1} MB", (cpu.SmallCores / 4), (cpu.SmallL2CacheSize / 1024 / 1024));
                        else if (cpu.SmallL2CacheSize >= 0x100000)
                        {
                            if (((cpu.SmallL2CacheSize / 1024) % 1024) == 0)
                                CacheL2WayStr.Text = string.Format("+ {0} x {1} MB", (cpu.SmallCores / 4), (cpu.SmallL2CacheSize / 1024 / 1024));
                            else
                                CacheL2WayStr.Text = string.Format("+ {0} x {1} KB", (cpu.SmallCores / 4), (cpu.SmallL2CacheSize / 1024));
                        }
                        else if (cpu.SmallL2CacheSize >= 0x400)
                            CacheL2WayStr.Text = string.Format("+ {0} x {1} KB", (cpu.SmallCores / 4), (cpu.SmallL2CacheSize / 1024));
                        else CacheL2WayStr.Text = "";
                    }

                    // Above 1024 KB the L3 is shown in MB, whole when it divides evenly by 1 MiB
                    // and otherwise with two decimals.
                    if (cpu.L3CacheSize > 0)
                    {
                        if ((cpu.L3CacheSize / 1024) > 1024)
                        {
                            if ((cpu.L3CacheSize % 0x100000) == 0)
                                CacheL3SizeStr.Text = string.Format("{0} MB", (cpu.L3CacheSize / 0x100000));
                            else
                                CacheL3SizeStr.Text = string.Format("{0:0.00} MB", (float)cpu.L3CacheSize / (float)0x100000);
                        }
                        else
                            CacheL3SizeStr.Text = string.Format("{0} KB", (cpu.L3CacheSize / 1024));
                    }
                    else CacheL3SizeStr.Text = "";

                    CacheL3WayStr.Text = "";
                }
                else
                {
                    // Fallback: walks CPUID leaf 4 subleafs 0 to 7 and stops at the first that
                    // returns all zero. A throw keeps whatever was found so far.
                    uint data_L1 = 0, way_L1 = 0;
                    uint inst_L1 = 0, way_inst = 0;
                    uint data_L2 = 0, way_L2 = 0;
                    uint data_L3 = 0, way_L3 = 0;

                    try
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            byte[] output = new byte[16];
                            CPUID_EAX kp = new CPUID_EAX(4);
                            kp.ECX(i, output);
                            uint eax = (uint)((uint)(output[0] << 0x00) + (output[1] << 0x08) + (output[2] << 0x10) + (output[3] << 0x18));
                            uint ebx = (uint)((uint)(output[4] << 0x00) + (output[5] << 0x08) + (output[6] << 0x10) + (output[7] << 0x18));
                            uint ecx = (uint)((uint)(output[8] << 0x00) + (output[9] << 0x08) + (output[10] << 0x10) + (output[11] << 0x18));
                            uint edx = (uint)((uint)(output[12] << 0x00) + (output[13] << 0x08) + (output[14] << 0x10) + (output[15] << 0x18));
                            if ((eax | ebx | ecx | edx) == 0)
                                break;
                            // EAX[7:5] is the cache level and EAX[4:0] the type, 1 data, 2
                            // instruction, 3 unified; levels 2 and 3 count only unified entries.
                            uint cache_level = (eax & 0xE0) >> 5;
                            uint LineSize = (ebx & 0xFFF) + 1;
                            uint cache_partitions = ((ebx >> 12) & 0x3FF) + 1;
                            uint NumberSets = ecx + 1;
                            if (cache_level == 1)
                            {
                                if ((eax & 0x1F) == 1)
                                { // data cache
                                    way_L1 = (ebx >> 22) + 1;
                                    // Each field is stored minus one, so size is ways * partitions
                                    // * line size * sets, e.g. 12 ways, 1 partition, 64-byte lines
                                    // and 64 sets make 49152 bytes, shown as 48 KB.
                                    data_L1 = way_L1 * cache_partitions * LineSize * NumberSets;
                                }
                                else if ((eax & 0x1F) == 2)
                                { // inst cache
                                    way_inst = (ebx >> 22) + 1;
                                    inst_L1 = way_inst * cache_partitions * LineSize * NumberSets;
                                }
                            }
                            else if (cache_level == 2)
                            {
                                if ((eax & 0x1F) == 3)
                                {
                                    way_L2 = (ebx >> 22) + 1;
                                    data_L2 = way_L2 * cache_partitions * LineSize * NumberSets;
                                }
                            }
                            else if (cache_level == 3)
                            {
                                if ((eax & 0x1F) == 3)
                                {
                                    way_L3 = (ebx >> 22) + 1;
                                    data_L3 = way_L3 * cache_partitions * LineSize * NumberSets;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Same KB/MB rules as the helper path, with the constructor's cores as the
                    // per-core count.
                    if (data_L1 > 0) CacheL1DataSizeStr.Text = string.Format("{0} x {1} KB", cores, (data_L1 / 1024));
                    else CacheL1DataSizeStr.Text = "";

                    if (way_L1 > 0) CacheL1DataWayStr.Text = string.Format("{0}-way", way_L1);
                    else CacheL1DataWayStr.Text = "";

                    if (inst_L1 > 0) CacheL1InstSizeStr.Text = string.Format("{0} x {1} KB", cores, (inst_L1 / 1024));
                    else CacheL1InstSizeStr.Text = "";
                    if (way_inst > 0) CacheL1InstWayStr.Text = string.Format("{0}-way", way_inst);
                    else CacheL1InstWayStr.Text = "";

                    if (data_L2 >= 0x40000000)
                        CacheL2SizeStr.Text = string.Format("{0} x {1} MB", cores, (data_L2 / 1024 / 1024));
                    else if (data_L2 >= 0x100000)
                    {
                        if (((data_L2 / 1024) % 1024) == 0)
                            CacheL2SizeStr.Text = string.Format("{0} x {1} MB", cores, (data_L2 / 1024 / 1024));
                        else
                            CacheL2SizeStr.Text = string.Format("{0} x {1} KB", cores, (data_L2 / 1024));

                    }
                    else if (data_L2 >= 0x400)
                        CacheL2SizeStr.Text = string.Format("{0} x {1} KB", cores, (data_L2 / 1024));
                    else
                        CacheL2SizeStr.Text = "";

                    if (way_L2 > 0) CacheL2WayStr.Text = string.Format("{0}-way", way_L2);
                    else CacheL2WayStr.Text = "";

                    if (data_L3 > 0)
                    {
                        if ((data_L3 / 1024) > 1024)
                        {
                            if ((data_L3 % 0x100000) == 0)
                                CacheL3SizeStr.Text = string.Format("{0} MB", (data_L3 / 0x100000));
                            else
                                CacheL3SizeStr.Text = string.Format("{0:0.00} MB", (float)data_L3 / (float)0x100000);
                        }
                        else
                            CacheL3SizeStr.Text = string.Format("{0} KB", (data_L3 / 1024));
                    }
                    else CacheL3SizeStr.Text = "";
                    if (way_L3 > 0) CacheL3WayStr.Text = string.Format("{0}-way", way_L3);
                    else CacheL3WayStr.Text = "";
                }

                // Decides whether TreeViewInit adds the Power(W) node and its timer.
                SOBInterLink = features.SOBInterlink();


                // The mask keeps the vendor ID and the top byte of the device ID, so each compare
                // below matches a family of host bridges, e.g. any 0x3Exx device matches
                // 0x3E008086.
                uint VendorID = WinIO.GetPCI(0, 0, 0, 0) & 0xFF00FFFF;
                if (VendorID == 0x19008086 || VendorID == 0x59008086) {
                    pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF8000;
                    // Register at pciexbar + 0x5E04: bit 4 picks a 1000 or 1333 reference, and
                    // MC_RATIO is bits 3:0 doubled plus bit 8, e.g. 12 with bit 8 clear gives 24.
                    UInt32 tp = WinIO.GetMemory(pciexbar + 0x5E04, 8, 0);

                    if ((tp & 0x10) == 0)
                        QCLK_REF = 1333;
                    else
                        QCLK_REF = 1000;

                    MC_RATIO = tp & 0xf;
                    MC_RATIO = MC_RATIO * 2 + ((tp & 0x100) >> 8);

                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    UpdateFreqTimer.Tick += BIOSMailBox_Tick;
                    UpdateFreqTimer.Start();
                } else if (VendorID == 0x3E008086 || VendorID == 0x9B008086) {

                    pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF8000;
                    UInt32 tp = WinIO.GetMemory(pciexbar + 0x5918, 8, 0);

                    // Here the register is at offset 0x5918, the ratio is bits 6:0 and bit 7 picks
                    // the reference.
                    MC_RATIO = tp & 0x7f;

                    if ((tp & 0x80) == 0)
                        QCLK_REF = 1333;
                    else
                        QCLK_REF = 1000;

                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    UpdateFreqTimer.Tick += BIOSMailBox_Tick;
                    UpdateFreqTimer.Start();
                } else if (VendorID == 0x4C008086) {
                    pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF0000;
                    UInt32 tp = WinIO.GetMemory(pciexbar + 0x5918, 10, 0);

                    // Base masked to 64 KB alignment; the ratio is (tp & 0x3FC) >> 1, e.g. tp 0x30
                    // gives 0x18 = 24, and bit 10 picks the reference.
                    MC_RATIO = (tp & 0x3FC) >> 1;

                    if ((tp & 0x400) == 0)
                        QCLK_REF = 1333;
                    else
                        QCLK_REF = 1000;

                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    UpdateFreqTimer.Tick += BIOSMailBox_Tick;
                    UpdateFreqTimer.Start();
                } else if (VendorID == 0x46008086 || VendorID == 0xA7008086 || VendorID == 0x7D008086) {
                    pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF0000;
                    UInt32 tp = WinIO.GetMemory(pciexbar + 0x5918, 10, 0);
                    MC_RATIO = (tp & 0x3FC) >> 1;

                    if ((tp & 0x400) == 0)
                        QCLK_REF = 1333;
                    else
                        QCLK_REF = 1000;

                    // Same decoding as the previous branch, but the clock is read from a register
                    // each tick by AlderLake_Tick rather than from the firmware mailbox.
                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    UpdateFreqTimer.Tick += AlderLake_Tick;
                    UpdateFreqTimer.Start();
                } else if (VendorID == 0xB0008086) {
                    // Memory speed comes from WMI: ConfiguredClockSpeed, or Speed when that is 0.
                    // With several modules the last one wins, and an error sets 0.
                    pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF0000;
                    
                    // MC_RATIO
                    ManagementScope scope = new ManagementScope();
                    ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_PhysicalMemory");
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                    ManagementObjectCollection items = searcher.Get();
                    foreach (ManagementObject queryObj in items)
                    {
                        try
                        {
                            Win32_PhysicalMemory_Speed = Convert.ToUInt32(queryObj["ConfiguredClockSpeed"]);
                            if(Win32_PhysicalMemory_Speed == 0u)
                                Win32_PhysicalMemory_Speed = Convert.ToUInt32(queryObj["Speed"]);
                        }
                        catch {
                            Win32_PhysicalMemory_Speed = 0u;
                        }
                    }
                    searcher.Dispose();
                    items.Dispose();

                    MemoryFrequencyStr.Text = string.Format("{0:####} MHz", Win32_PhysicalMemory_Speed);

                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    UpdateFreqTimer.Tick += PantherLake_Tick;
                    UpdateFreqTimer.Start();

                } else if (VendorID == 0x09008086) {
                    // Scans all 256 buses for device 30 function 1 whose device ID is 0x3459 or
                    // 0x3259, then reads ratio bits 5:0 and the reference selector from offset
                    // 0x98. If nothing matches, MC_RATIO stays 0 and dwdata holds the last bus's
                    // value.
                    uint dwdata = 0;

                    for (uint bus = 0; bus <= 255; bus++)
                    {
                        // The upper 16 bits of dword 0 are the device ID.
                        dwdata = WinIO.GetPCI(bus, 30, 1, 0) >> 16;
                        if (dwdata == 0x3459 || dwdata == 0x3259)
                        {
                            uint tp = WinIO.GetPCI(bus, 30, 1, 0x98);
                            MC_RATIO = (tp & 0x3f);
                            if ((tp & 0xF00) == 0)
                                QCLK_REF = 1333;
                            else
                                QCLK_REF = 1000;
                            break;
                        }
                    }
                    try
                    {
                        i_SpinALot(6688);
                    }
                    catch
                    {
                        ShowErrorMessage("Unable to load DLL.");
                        return;
                    }

                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1000) };
                    // Only the 0x3259 match gets the per-core ratio readout, which needs ratios
                    // sized to cores before the first tick.
                    if (dwdata == 0x3259)
                    {
                        ratios = new uint[cores];
                        UpdateFreqTimer.Tick += UpdateFreq2_Tick;
                    }
                    else
                        UpdateFreqTimer.Tick += UpdateFreq_Tick;
                    UpdateFreqTimer.Start();
                } else if (VendorID == 0x20008086) { 
                    uint data = 0;
                    // Firmware mailbox command 0xA7: ratio is bits 5:0 and bit 6 picks 1000 over
                    // 1333.
                    GetBIOSMailbox(0xa7, 0, 0x0, out data);
                    MC_RATIO = (data & 0x3f);
                    if ((data & 0x40) == 0)
                        QCLK_REF = 1333;
                    else
                        QCLK_REF = 1000;

                    try
                    {
                        i_SpinALot(6688);
                    }
                    catch
                    {
                        ShowErrorMessage("Unable to load DLL.");
                        return;
                    }

                    UpdateFreqTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    UpdateFreqTimer.Tick += UpdateFreq_Tick;
                    UpdateFreqTimer.Start();
                } else {
                    // Unknown host bridge: no timer starts and the dialog closes the window.
                    ShowErrorMessage("Get Info. Error.");
                }
            }

            // Memory size
            try {
                // Installed memory is the sum of Capacity in bytes; any WMI failure leaves the
                // text unchanged.
                ManagementObjectSearcher obj_SearchPhysicalMemory = new ManagementObjectSearcher("SELECT Capacity FROM Win32_PhysicalMemory");
                ulong memorySize = 0;
                foreach (ManagementObject Memory in obj_SearchPhysicalMemory.Get())
                {
                    memorySize += Convert.ToUInt64(Memory.Properties["Capacity"].Value);
                }
                if (memorySize != 0)
                {
                    // Whole GiB with truncation: two 8 GiB modules give 17179869184 bytes and "16
                    // GB".
                    memorySize = memorySize / 1024 / 1024 / 1024;
                    MemorySizeStr.Text = string.Format("{0} GB", memorySize);
                }
                if(obj_SearchPhysicalMemory != null)
                    obj_SearchPhysicalMemory.Dispose();
            }
            catch { ;}

            // Every tick handler runs on this UI thread, so the raised priority applies to all
            // sampling.
            Thread.CurrentThread.Priority = ThreadPriority.Highest;
            // CPULoad must exist before TreeViewInit, which reads its loads while building rows.
            CPULoad = new CPULoad(1, cores, threads);
            TreeViewInit();
        }

        /// <summary>
        /// Measures the clock on the first logical processor. Counters 0xE7 and 0xE8 are zeroed, a
        /// fixed spin runs and both are read, twice; a third zero-and-read without work measures
        /// the read cost, which is subtracted from both samples. The 0xE8 over 0xE7 ratio times
        /// P0CCLK is the running frequency.
        /// </summary>
        private void UpdateFreqAMD_Tick(object sender, EventArgs e)
        {
            // Pins this thread to mask 1; the return value is passed back to Set once the MSR work
            // is done.
            ulong val = ThreadAffinity.Set(1);

            i_SpinALot(8888);
            WinIO.WRMSR(0xE7, 0, 0);
            WinIO.WRMSR(0xE8, 0, 0);
            i_SpinALot(16888);
            WinIO.RDMSR(0xE7, ref eax0E7, ref edx0E7);
            WinIO.RDMSR(0xE8, ref eax0E8, ref edx0E8);

            // Second sample, taken the same way as the first.
            i_SpinALot(8888);
            WinIO.WRMSR(0xE7, 0, 0);
            WinIO.WRMSR(0xE8, 0, 0);
            i_SpinALot(16888);
            WinIO.RDMSR(0xE7, ref eax0E7_, ref edx0E7_);
            WinIO.RDMSR(0xE8, ref eax0E8_, ref edx0E8_);

            // Current P-state: the low byte times 200 over bits 13:8 gives MHz, e.g. 144 * 200 / 8
            // = 3600, a ratio of 36.
            WinIO.RDMSR(0xC0010293, ref eax, ref edx);

            // No spin between zero and read, so these values are the overhead subtracted below.
            i_SpinALot(8888);
            WinIO.WRMSR(0xE7, 0, 0);
            WinIO.WRMSR(0xE8, 0, 0);
            WinIO.RDMSR(0xE7, ref Teax0E7, ref Tedx0E7);
            WinIO.RDMSR(0xE8, ref Teax0E8, ref Tedx0E8);
            ThreadAffinity.Set(val);

            T0E7 = (UInt64)((UInt64)Tedx0E7 << 32) + (UInt64)Teax0E7;
            T0E8 = (UInt64)((UInt64)Tedx0E8 << 32) + (UInt64)Teax0E8;
            old0E7 = (UInt64)(((UInt64)edx0E7 << 32) + (UInt64)eax0E7 - T0E7);
            old0E8 = (UInt64)(((UInt64)edx0E8 << 32) + (UInt64)eax0E8 - T0E8);

            old0E7_ = (UInt64)(((UInt64)edx0E7_ << 32) + (UInt64)eax0E7_ - T0E7);
            old0E8_ = (UInt64)(((UInt64)edx0E8_ << 32) + (UInt64)eax0E8_ - T0E8);

            // first measurement
            run1 = (Double)old0E8 / old0E7;
            Pfreq1 = (Double)((eax & 0xff) * 200) / ((eax >> 8) & 0x3f);
            ratio1 = (uint)(Pfreq1 / 100);
            freq1 = P0CCLK * run1;
            // Clock is frequency over ratio, e.g. 3601.8 / 36 = 100.05 MHz.
            bclk1 = freq1 / ratio1;
        
            // second measurement
            run2 = (Double)old0E8_ / old0E7_;
            Pfreq2 = (Double)((eax & 0xff) * 200) / ((eax >> 8) & 0x3f);
            ratio2 = (uint)(Pfreq2 / 100);
            freq2 = P0CCLK * run2;
            bclk2 = freq2 / ratio2;

            // Only the second sample is shown, and only when its clock is within 0.05 MHz of 100;
            // otherwise the text keeps its last value.
            if (bclk2 >= 99.95 && bclk2 <= 100.05)
            {
                realRatio = ratio2;
                realBCLK = bclk2;
                realCPUFrequency = freq2;

                CoreStr.Text = string.Format("{0:###0.00} MHz", realCPUFrequency);
                BCLKStr.Text = string.Format("{0:##0.00} MHz", realBCLK);
                RatioStr.Text = string.Format("x {0:##}", realRatio);
            }
            TreeViewUpdate();
        }
        /// <summary>
        /// Raw and overhead halves of 0xE7 and 0xE8 and their 64-bit differences, shared by the AMD
        /// handlers and UpdateFreq2_Tick.
        /// </summary>
        private uint eax0E7, edx0E7, eax0E8, edx0E8;
        private uint eax0E7_, edx0E7_, eax0E8_, edx0E8_;
        private uint Teax0E7, Tedx0E7, Teax0E8, Tedx0E8;
        private UInt64 old0E7, old0E8;
        private UInt64 old0E7_, old0E8_;
        private UInt64 T0E7, T0E8;
        /// <summary>
        /// Per-sample buffers for the 50-sample handlers, cleared at the start of every tick.
        /// </summary>
        List<uint> List_eax0E7 = new List<uint>();
        List<uint> List_edx0E7 = new List<uint>();
        List<uint> List_eax0E8 = new List<uint>();
        List<uint> List_edx0E8 = new List<uint>();
        List<uint> List_Teax0E7 = new List<uint>();
        List<uint> List_Tedx0E7 = new List<uint>();
        List<uint> List_Teax0E8 = new List<uint>();
        List<uint> List_Tedx0E8 = new List<uint>();
        List<UInt64> List_T0E7 = new List<UInt64>();
        List<UInt64> List_T0E8 = new List<UInt64>();
        List<UInt64> List_old0E7 = new List<UInt64>();
        List<UInt64> List_old0E8 = new List<UInt64>();
        List<Double> List_run = new List<double>();
        List<Double> List_freq = new List<double>();
        List<Double> List_ffreq = new List<double>();
        List<Double> List_bclk = new List<double>();
        /// <summary>
        /// Sample values; the sort loops also reuse freq1 and bclk1 as swap temporaries.
        /// </summary>
        private double run1, Pfreq1, freq1, bclk1;
        private double run2, Pfreq2, freq2, bclk2;
        private uint ratio1, ratio2; 
        /// <summary>
        /// Counts large clock changes seen since the last accepted reading in the 500 ms handlers.
        /// </summary>
        private int debounceCnt = 0;
        /// <summary>
        /// samples readings per tick; DelHeadTail is both the sleep per sample in ms and the count
        /// trimmed from each end, leaving 50 - 2 * 10 = 30, the N the handlers use.
        /// </summary>
        private const int samples = 50;
        private const int DelHeadTail = 10;

        /// <summary>
        /// Takes 50 short samples on the first logical processor, rounds each to a 25 MHz step,
        /// trims the extremes and takes the median clock. It is shown, and the tree refreshed, only
        /// if it lies in 99.6 to 100.4 MHz and passes the debounce.
        /// </summary>
        private void UpdateFreqAMD2_Tick(object sender, EventArgs e)
        {
            // clear
            List_eax0E7.Clear();
            List_edx0E7.Clear();
            List_eax0E8.Clear();
            List_edx0E8.Clear();
            List_old0E7.Clear();
            List_old0E8.Clear();
            List_Teax0E7.Clear();
            List_Tedx0E7.Clear();
            List_Teax0E8.Clear();
            List_Tedx0E8.Clear();
            List_T0E7.Clear();
            List_T0E8.Clear();
            List_run.Clear();
            List_freq.Clear();
            List_ffreq.Clear();
            List_bclk.Clear();

            // Affinity is restored after the sampling loop, before the arithmetic.
            ulong val = ThreadAffinity.Set(1);

            // Get the counters in short span
            for (int i = 0; i < samples; i++)
            {
                // Each sample zeroes both counters, sleeps 10 ms and reads them, then zeroes and
                // reads again at once to capture the read overhead.
                WinIO.WRMSR(0xE7, 0, 0);
                WinIO.WRMSR(0xE8, 0, 0);
                Thread.Sleep(DelHeadTail);
                WinIO.RDMSR(0xE7, ref eax0E7, ref edx0E7);
                WinIO.RDMSR(0xE8, ref eax0E8, ref edx0E8);
                WinIO.WRMSR(0xE7, 0, 0);
                WinIO.WRMSR(0xE8, 0, 0);
                WinIO.RDMSR(0xE7, ref Teax0E7, ref Tedx0E7);
                WinIO.RDMSR(0xE8, ref Teax0E8, ref Tedx0E8);

                List_eax0E7.Add(eax0E7);
                List_edx0E7.Add(edx0E7);
                List_eax0E8.Add(eax0E8);
                List_edx0E8.Add(edx0E8);
                List_Teax0E7.Add(Teax0E7);
                List_Tedx0E7.Add(Tedx0E7);
                List_Teax0E8.Add(Teax0E8);
                List_Tedx0E8.Add(Tedx0E8);
            }
            ThreadAffinity.Set(val);


            for (int i = 0; i < samples; i++)
            {
                // Joins high and low halves into 64-bit values and subtracts that sample's
                // overhead reading.
                List_T0E7.Add((UInt64)((UInt64)List_Tedx0E7[i] << 32) + (UInt64)List_Teax0E7[i]);
                List_T0E8.Add((UInt64)((UInt64)List_Tedx0E8[i] << 32) + (UInt64)List_Teax0E8[i]);
                List_old0E7.Add(((UInt64)List_edx0E7[i] << 32) + (UInt64)List_eax0E7[i] - List_T0E7[i]);
                List_old0E8.Add(((UInt64)List_edx0E8[i] << 32) + (UInt64)List_eax0E8[i] - List_T0E8[i]);

                // Frequency is P0CCLK times the counter ratio.
                List_run.Add((Double)List_old0E8[i] / List_old0E7[i]);
                List_freq.Add(P0CCLK * List_run[i]);
                
                // Rounds the measured frequency to the nearest 25 MHz step: the chain below takes
                // the next step above halfStepBelow, 12.5 MHz under the measurement. For example,
                // 3712.4 gives ffreq 3700 and 3712.6 gives 3725.
                double halfStepBelow = List_freq[i] - 12.5;
                double base_ = (uint)(halfStepBelow / 100) * 100;
                double ffreq = base_;

                if (halfStepBelow >= base_ && halfStepBelow < (base_ + 25))
                    ffreq = base_ + 25;
                else if ((halfStepBelow >= (base_ + 25)) && halfStepBelow < (base_ + 50))
                    ffreq = base_ + 50;
                else if ((halfStepBelow >= (base_ + 50)) && halfStepBelow < (base_ + 75))
                    ffreq = base_ + 75;
                else if ((halfStepBelow >= (base_ + 75)) && halfStepBelow < (base_ + 100))
                    ffreq = base_ + 100;

                // The clock is kept in kHz: frequency times 1000 divided by ffreq/100. For
                // example, 3712.4 * 1000 / 37.00 ≈ 100335, which is 100.34 MHz.
                List_bclk.Add((List_freq[i] * 1000) / ((double)ffreq / 100));
                List_ffreq.Add(ffreq);
            }

            // Sort
            for (int i = 0; i < (samples - 1); i++)
            {
               // Exchange sort by rounded frequency, swapping the matching bclk too so the pairs
               // stay aligned.
               for (int j = i + 1; j < samples; j++)
               {
                   if (List_ffreq[j] < List_ffreq[i]) {
                        freq1 = List_ffreq[j];
                        List_ffreq[j] = List_ffreq[i];
                        List_ffreq[i] = freq1;

                        bclk1 = List_bclk[j];
                        List_bclk[j] = List_bclk[i];
                        List_bclk[i] = bclk1;
                    }
               }
            }

            // Filter out the spike at the head and tail
            for (int i = 0; i < DelHeadTail; i++)
            {
                // After ten passes the ten lowest and ten highest frequencies are gone.
                List_ffreq.RemoveAt(0);
                List_ffreq.RemoveAt(List_ffreq.Count - 1);
                List_bclk.RemoveAt(0);
                List_bclk.RemoveAt(List_bclk.Count - 1);
            }

            // Sort
            int N = 30;
            // N must equal samples - 2 * DelHeadTail; this second sort orders the remaining 30 by
            // clock, again keeping frequency paired.
            for (int h = 0; h < (N - 1); h++)
            {
                for (int i = h + 1; i < N; i++)
                {
                    if (List_bclk[i] < List_bclk[h]) {
                        bclk1 = List_bclk[i];
                        List_bclk[i] = List_bclk[h];
                        List_bclk[h] = bclk1;
                        freq1 = List_ffreq[i];
                        List_ffreq[i] = List_ffreq[h];
                        List_ffreq[h] = freq1;
                    }
               }
            }


            // Take the median
            bclk1 = List_bclk[(N / 2)];
            // Index 15 of 30 is the upper of the two middle values; cpuratio is the paired step
            // over 100, e.g. 3700 gives 37.00.
            double cpuratio = List_ffreq[N / 2] / 100;

            // Check BCLK (99.6~100.4 MHz) valid
            if (bclk1 >= 99600u && bclk1 <= 100400u)
            { // Debounce: a large change must repeat before it is shown
                // bclk1 is in kHz and oldBCLK in MHz, hence the scaling. A change over 100 kHz is
                // dropped until three have been counted since the last accepted reading; with
                // oldBCLK at 0 the first accepted reading comes on the third tick at the earliest.
                if (Math.Abs(bclk1 - oldBCLK * 1000) > 100)
                {
                    debounceCnt++;
                    if (debounceCnt < 3)
                        return;
                }

                debounceCnt = 0;                
                // Valid  
                realBCLK = bclk1 / 1000;
                // e.g. 100335 kHz gives 100.335 MHz and, with ratio 37.00, a core clock of 3712.40
                // MHz.
                realCPUFrequency = realBCLK * cpuratio;
                oldBCLK = realBCLK;
                // Update
                CoreStr.Text = string.Format("{0:###0.00} MHz", realCPUFrequency);
                BCLKStr.Text = string.Format("{0:##0.00} MHz", realBCLK);
                RatioStr.Text = string.Format("x {0:##.00}", cpuratio);

                TreeViewUpdate();
            }
        }

        /// <summary>
        /// Same method as UpdateFreqAMD2_Tick; only the accepted window, 98 to under 101 MHz, and
        /// the 500 kHz debounce threshold differ.
        /// </summary>
        private void UpdateFreqAMD3_Tick(object sender, EventArgs e)
        {
            // clear
            List_eax0E7.Clear();
            List_edx0E7.Clear();
            List_eax0E8.Clear();
            List_edx0E8.Clear();
            List_old0E7.Clear();
            List_old0E8.Clear();
            List_Teax0E7.Clear();
            List_Tedx0E7.Clear();
            List_Teax0E8.Clear();
            List_Tedx0E8.Clear();
            List_T0E7.Clear();
            List_T0E8.Clear();
            List_run.Clear();
            List_freq.Clear();
            List_ffreq.Clear();
            List_bclk.Clear();

            ulong val = ThreadAffinity.Set(1);

            // Get the counters in short span
            for (int i = 0; i < samples; i++)
            {
                WinIO.WRMSR(0xE7, 0, 0);
                WinIO.WRMSR(0xE8, 0, 0);
                Thread.Sleep(DelHeadTail);
                WinIO.RDMSR(0xE7, ref eax0E7, ref edx0E7);
                WinIO.RDMSR(0xE8, ref eax0E8, ref edx0E8);
                WinIO.WRMSR(0xE7, 0, 0);
                WinIO.WRMSR(0xE8, 0, 0);
                WinIO.RDMSR(0xE7, ref Teax0E7, ref Tedx0E7);
                WinIO.RDMSR(0xE8, ref Teax0E8, ref Tedx0E8);

                List_eax0E7.Add(eax0E7);
                List_edx0E7.Add(edx0E7);
                List_eax0E8.Add(eax0E8);
                List_edx0E8.Add(edx0E8);
                List_Teax0E7.Add(Teax0E7);
                List_Tedx0E7.Add(Tedx0E7);
                List_Teax0E8.Add(Teax0E8);
                List_Tedx0E8.Add(Tedx0E8);
            }
            ThreadAffinity.Set(val);


            for (int i = 0; i < samples; i++)
            {
                List_T0E7.Add((UInt64)((UInt64)List_Tedx0E7[i] << 32) + (UInt64)List_Teax0E7[i]);
                List_T0E8.Add((UInt64)((UInt64)List_Tedx0E8[i] << 32) + (UInt64)List_Teax0E8[i]);
                List_old0E7.Add(((UInt64)List_edx0E7[i] << 32) + (UInt64)List_eax0E7[i] - List_T0E7[i]);
                List_old0E8.Add(((UInt64)List_edx0E8[i] << 32) + (UInt64)List_eax0E8[i] - List_T0E8[i]);

                List_run.Add((Double)List_old0E8[i] / List_old0E7[i]);
                List_freq.Add(P0CCLK * List_run[i]);

                double halfStepBelow = List_freq[i] - 12.5;
                double base_ = (uint)(halfStepBelow / 100) * 100;
                double ffreq = base_;

                if (halfStepBelow >= base_ && halfStepBelow < (base_ + 25))
                    ffreq = base_ + 25;
                else if ((halfStepBelow >= (base_ + 25)) && halfStepBelow < (base_ + 50))
                    ffreq = base_ + 50;
                else if ((halfStepBelow >= (base_ + 50)) && halfStepBelow < (base_ + 75))
                    ffreq = base_ + 75;
                else if ((halfStepBelow >= (base_ + 75)) && halfStepBelow < (base_ + 100))
                    ffreq = base_ + 100;

                List_bclk.Add((List_freq[i] * 1000) / ((double)ffreq / 100));
                List_ffreq.Add(ffreq);
            }

            // Sort
            for (int i = 0; i < (samples - 1); i++)
            {
                for (int j = i + 1; j < samples; j++)
                {
                    if (List_ffreq[j] < List_ffreq[i])
                    {
                        freq1 = List_ffreq[j];
                        List_ffreq[j] = List_ffreq[i];
                        List_ffreq[i] = freq1;

                        bclk1 = List_bclk[j];
                        List_bclk[j] = List_bclk[i];
                        List_bclk[i] = bclk1;
                    }
                }
            }

            // Filter out the spike at the head and tail
            for (int i = 0; i < DelHeadTail; i++)
            {
                List_ffreq.RemoveAt(0);
                List_ffreq.RemoveAt(List_ffreq.Count - 1);
                List_bclk.RemoveAt(0);
                List_bclk.RemoveAt(List_bclk.Count - 1);
            }

            // Sort
            int N = 30;
            for (int h = 0; h < (N - 1); h++)
            {
                for (int i = h + 1; i < N; i++)
                {
                    if (List_bclk[i] < List_bclk[h])
                    {
                        bclk1 = List_bclk[i];
                        List_bclk[i] = List_bclk[h];
                        List_bclk[h] = bclk1;
                        freq1 = List_ffreq[i];
                        List_ffreq[i] = List_ffreq[h];
                        List_ffreq[h] = freq1;
                    }
                }
            }


            // Take the median
            bclk1 = List_bclk[(N / 2)];
            double cpuratio = List_ffreq[N / 2] / 100;

            // Check BCLK (98~101 MHz) valid
            if (bclk1 >= 98000u && bclk1 < 101000u)
            { // Debounce: a large change must repeat before it is shown
                // The window's upper bound is exclusive here, and the debounce tolerates changes
                // up to 0.5 MHz.
                if (Math.Abs(bclk1 - oldBCLK * 1000) > 500)
                {
                    debounceCnt++;
                    if (debounceCnt < 3)
                        return;
                }

                debounceCnt = 0;
                // Valid  
                realBCLK = bclk1 / 1000;
                realCPUFrequency = realBCLK * cpuratio;
                oldBCLK = realBCLK;
                // Update
                CoreStr.Text = string.Format("{0:###0.00} MHz", realCPUFrequency);
                BCLKStr.Text = string.Format("{0:##0.00} MHz", realBCLK);
                RatioStr.Text = string.Format("x {0:##.00}", cpuratio);

                TreeViewUpdate();
            }
        }

        /// <summary>
        /// Intel counter method: counters 0x30A and 0x30B run over a fixed spin, and their ratio
        /// times nonTurboRatio times 100 gives MHz; dividing by the ratio from 0x198 gives the
        /// clock. The two control MSRs are put back to their read values before the counts are
        /// read.
        /// </summary>
        private void UpdateFreq_Tick(object sender, EventArgs e)
        {
            WinIO.RDMSR(0x38D, ref eax38D, ref edx38D);
            // Low 12 bits of 0x38D are set to 0x220 for the measurement; the original value is
            // written back after the spin.
            WinIO.WRMSR(0x38D, ((eax38D & 0xFFFFF000u) | 0x220), edx38D);  
            WinIO.RDMSR(0x38F, ref eax38F, ref edx38F);
            // The high dword is written with its low three bits cleared, both counters zeroed,
            // then bits 1 and 2 set around the spin and cleared again afterwards.
            WinIO.WRMSR(0x38F, eax38F, edx38F & 0xFFF8u);
            WinIO.WRMSR(0x30a, 0u, 0u);
            WinIO.WRMSR(0x30b, 0u, 0u);
            WinIO.WRMSR(0x38F, eax38F, edx38F | 0x6u);
            i_SpinALot(6688);

            WinIO.WRMSR(0x38F, eax38F, edx38F & 0xFFF9u);
            WinIO.WRMSR(0x38D, eax38D, edx38D);
            WinIO.RDMSR(0x30a, ref eax30A, ref edx30A);
            WinIO.RDMSR(0x30b, ref eax30B, ref edx30B);
            WinIO.RDMSR(0x198, ref eax, ref edx);
            WinIO.WRMSR(0x30a, 0u, 0u);
            WinIO.WRMSR(0x30b, 0u, 0u);

            // e.g. counts 4500 and 3000 with nonTurboRatio 30 give 4500 MHz, and a ratio of 45
            // gives 100.00 MHz.
            old30A = ((ulong)edx30A << 32) + (ulong)eax30A;
            old30B = ((ulong)edx30B << 32) + (ulong)eax30B;

            // A zero count means nothing was measured, and the tick only refreshes the tree.
            if (old30A != 0 && old30B != 0)
            {
                realRatio = (eax & 0x7f00) >> 8;
                realCPUFrequency = (Double)old30A * nonTurboRatio * 100 / (Double)old30B;
                realBCLK = realCPUFrequency / realRatio;
                WinIO.RDMSR(0x621, ref eax, ref edx);
                uncoreRatio = eax & 0x7F;
                // Text is written only when the clock is within 5 MHz of the last tick, so the
                // first tick, against oldBCLK 0, shows nothing; oldBCLK is updated either way.
                if (Math.Abs(realBCLK - oldBCLK) < 5)
                { 
                    CoreStr.Text = string.Format("{0:###0.00} MHz", realCPUFrequency);
                    BCLKStr.Text = string.Format("{0:##0.00} MHz", realBCLK);
                    Double mcFreq = (Double)(MC_RATIO * QCLK_REF * realBCLK / 1000);
                    MemoryFrequencyStr.Text = string.Format("{0:####} MHz", mcFreq);
                    UncoreFrequencyStr.Text = string.Format("{0:####} MHz", realBCLK * uncoreRatio);
                    RatioStr.Text = string.Format(RatioFormat, realRatio, maxEfficiencyRatio, maxRatio);
                }
                oldBCLK = realBCLK;
            }
            TreeViewUpdate();
        }

        /// <summary>
        /// Measures the clock on processor 0 of group 0 from counters 0xE7 and 0xE8 over a long
        /// spin, then reads each core's ratio from 0x198 into ratios for the tree.
        /// </summary>
        private void UpdateFreq2_Tick(object sender, EventArgs e)
        {
            ThreadGroupAffinity.Set(0, new int[] { 0 });
            ulong val = ThreadAffinity.Set(1);
            i_SpinALot(8888);
            WinIO.WRMSR(0xE7, 0, 0);
            WinIO.WRMSR(0xE8, 0, 0);
            i_SpinALot(47240);
            WinIO.RDMSR(0xE7, ref eax0E7, ref edx0E7);
            WinIO.RDMSR(0xE8, ref eax0E8, ref edx0E8);
            old0E7 = (UInt64)((UInt64)edx0E7 << 32) + (UInt64)eax0E7 - T0E7;
            old0E8 = (UInt64)((UInt64)edx0E8 << 32) + (UInt64)eax0E8 - T0E8;
            WinIO.RDMSR(0x198, ref eax, ref edx); // perf_status
            ThreadAffinity.Set(val);

            if (old0E7 != 0 && old0E8 != 0)
            {
                realRatio = (uint)((eax >> 8) & 0x7f);
                // Frequency is the 0xE8 over 0xE7 count ratio times nonTurboRatio times 100 MHz.
                realCPUFrequency = (double)((double)old0E8 * nonTurboRatio * 100 / (double)old0E7);
                realBCLK = realCPUFrequency / realRatio;
                WinIO.RDMSR(0x621, ref eax, ref edx);
                uncoreRatio = eax & 0x7F;
                // Shown only when the clock lies between 99 and 101 MHz and within 0.5 MHz of the
                // last tick.
                if (Math.Abs(realBCLK - oldBCLK) < 0.5 && realBCLK > 99 && realBCLK < 101)
                {
                    CoreStr.Text = string.Format("{0:###0.00} MHz", realCPUFrequency);
                    BCLKStr.Text = string.Format("{0:##0.00} MHz", realBCLK);
                    double mcFreq = (double)MC_RATIO * QCLK_REF * realBCLK / 1000;
                    MemoryFrequencyStr.Text = string.Format("{0:####} MHz", mcFreq);
                    UncoreFrequencyStr.Text = string.Format("{0:####} MHz", realBCLK * uncoreRatio);
                    RatioStr.Text = string.Format(RatioFormat, realRatio, maxEfficiencyRatio, maxRatio);
                }
                oldBCLK = realBCLK;
            }

            // Each processor group is taken to hold 32 cores of two logical processors, so core i
            // uses group i / 32 and mask 0x3 << ((i % 32) * 2), e.g. core 5 uses 0xC00 and core 40
            // uses group 1 with 0x30000.
            for (int i = 0; i < cores; i++)
            {
                if ((i % 32) == 0)
                {
                    ThreadGroupAffinity.Set((ushort)(i / 32), new int[] { 0 });
                    val = ThreadAffinity.Set(3);
                }

                ThreadAffinity.Set(0x3UL << ((i % 32) * 2));
                WinIO.RDMSR(0x198, ref eax, ref edx);
                ratios[i] = (uint)((eax >> 8) & 0x7F);
                if ((i % 32) == 0)
                {
                    ThreadAffinity.Set(val);
                }
            }

            TreeViewUpdate();
        }

        /// <summary>
        /// Reads the ratio from 0x198 and the uncore ratio from 0x621 on the first logical
        /// processor, and the clock in kHz from the register at pciexbar + 24416; a zero read keeps
        /// the previous clock. Core, memory and uncore frequencies are that clock times their
        /// ratios.
        /// </summary>
        private void AlderLake_Tick(object sender, EventArgs e)
        {
            ulong val = ThreadAffinity.Set(1);

            WinIO.RDMSR(0x198, ref eax198, ref edx198);
            realRatio = (uint)((eax198 >> 8) & 0x7f);

            WinIO.RDMSR(0x621, ref eax621, ref edx621);
            uncoreRatio = eax621 & 0x7F;

            UInt32 tp = WinIO.GetMemory(pciexbar + 24416, 31, 0);
            if (tp != 0)
            {
                realBCLK = (Double)tp / 1000;
            }
            ThreadAffinity.Set(val);

            BCLKStr.Text = string.Format("{0:##0.00} MHz", realBCLK);
            realCPUFrequency = realBCLK * realRatio;
            CoreStr.Text = string.Format("{0:###0.00} MHz", realCPUFrequency);
            double mcFreq = (double)MC_RATIO * QCLK_REF * realBCLK / 1000;
            MemoryFrequencyStr.Text = string.Format("{0:####} MHz", mcFreq);
            UncoreFrequencyStr.Text = string.Format("{0:####} MHz", realBCLK * uncoreRatio);
            RatioStr.Text = string.Format(RatioFormat, realRatio, maxEfficiencyRatio, maxRatio);

            TreeViewUpdate();
        }

        /// <summary>
        /// Same as AlderLake_Tick without the memory line; memory speed on this path was set once
        /// from WMI in Window_Loaded.
        /// </summary>
        private void PantherLake_Tick(object sender, EventArgs e)
        {

            ulong val = ThreadAffinity.Set(1);

            WinIO.RDMSR(0x198, ref eax198, ref edx198);
            realRatio = (uint)((eax198 >> 8) & 0x7f);

            WinIO.RDMSR(0x621, ref eax621, ref edx621);
            uncoreRatio = eax621 & 0x7F;

            UInt32 tp = WinIO.GetMemory(pciexbar + 24416, 31, 0);
            if (tp != 0)
            {
                realBCLK = (Double)tp / 1000;
            }
            ThreadAffinity.Set(val);

            BCLKStr.Text = string.Format("{0:##0.00} MHz", realBCLK);
            realCPUFrequency = realBCLK * realRatio;
            CoreStr.Text = string.Format("{0:###0.00} MHz", realCPUFrequency);
            UncoreFrequencyStr.Text = string.Format("{0:####} MHz", realBCLK * uncoreRatio);
            RatioStr.Text = string.Format(RatioFormat, realRatio, maxEfficiencyRatio, maxRatio);

            TreeViewUpdate();
        }

        /// <summary>
        /// Asks firmware for the clock through MSR 0x150: waits while EDX bit 31 is set, sends a
        /// request with EDX 0x80000005, waits again, and takes EAX as kHz, e.g. 100012 gives 100.01
        /// MHz.
        /// </summary>
        private void BIOSMailBox_Tick(object sender, EventArgs e)
        {
            ulong val = ThreadAffinity.Set(1);

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            WinIO.WRMSR(0x150, 0, 0x80000005);

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            // A zero reply ends the tick with no update.
            if (eax == 0)
                return;

            WinIO.RDMSR(0x198, ref eax198, ref edx198);
            realRatio = (uint)((eax198 >> 8) & 0x7f);

            WinIO.RDMSR(0x621, ref eax621, ref edx621);
            uncoreRatio = eax621 & 0x7F;
            ThreadAffinity.Set(val);

            realBCLK = eax / 1000.0;
            BCLKStr.Text = string.Format("{0:##0.00} MHz", realBCLK);
            realCPUFrequency = realBCLK * realRatio;
            CoreStr.Text = string.Format("{0:###0.00} MHz", realCPUFrequency);
            double mcFreq = (double)MC_RATIO * QCLK_REF * realBCLK / 1000;
            MemoryFrequencyStr.Text = string.Format("{0:####} MHz", mcFreq);
            UncoreFrequencyStr.Text = string.Format("{0:####} MHz", realBCLK * uncoreRatio);
            RatioStr.Text = string.Format(RatioFormat, realRatio, maxEfficiencyRatio, maxRatio);

            TreeViewUpdate();
        }

        /// <summary>
        /// Refreshes the value column of the tree built by TreeViewInit. Rows are matched by the
        /// first word of their label, so a label change there must be mirrored here. The power node
        /// sits just before the CPU nodes, which span cpunodefrom to cpunodeend.
        /// </summary>
        private void TreeViewUpdate()
        {
            if (SOBInterLink)
            {
                TreeViewItem SOBnode = CPUtreeView.Items[cpunodefrom - 1] as TreeViewItem;
                TreeViewItem item = CPUtreeView.ItemContainerGenerator.ContainerFromItem(SOBnode) as TreeViewItem;
                foreach (TreeViewItem childitem in item.Items as IEnumerable)
                {
                    string[] str = ((childitem.Header as DockPanel).Children[0] as TextBlock).Text.Trim().Split(' ');
                    TextBlock txt = (childitem.Header as DockPanel).Children[1] as TextBlock;

                    switch (str[0])
                    {
                        case "Package":
                            // Values of 0 or less leave the previous text in place.
                            if(cpu.PowerVal > 0)
                                txt.Text = string.Format("{0:F1}", cpu.PowerVal);
                            break;
                        case "Avg:":
                            if (cpu.PowerAvgVal > 0)
                                txt.Text = string.Format("{0:F1}", cpu.PowerAvgVal);
                            break;
                        case "Max:":
                            if (cpu.PowerMaxVal > 0)
                                txt.Text = string.Format("{0:F1}", cpu.PowerMaxVal);
                            break;
                        case "Min:":
                            if (cpu.PowerMinVal > 0)
                                txt.Text = string.Format("{0:F1}", cpu.PowerMinVal);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Loads are sampled once per call before the CPU rows are written.
            CPULoad.Update();
            for (int i = cpunodefrom; i < cpunodeend; i++)
            {
                TreeViewItem CPUnode = CPUtreeView.Items[i] as TreeViewItem;
                TreeViewItem item = CPUtreeView.ItemContainerGenerator.ContainerFromItem(CPUnode) as TreeViewItem;
                foreach (TreeViewItem childitem in item.Items as IEnumerable)
                {
                    string[] str = ((childitem.Header as DockPanel).Children[0] as TextBlock).Text.Trim().Split(' ');
                    TextBlock txt = (childitem.Header as DockPanel).Children[1] as TextBlock;
                    switch (str[0])
                    {
                        case "Total":
                            txt.Text = string.Format("{0:F1}%", CPULoad.totalLoad);
                            break;
                        case "Core":
                            int core = 0;
                            // Labels read "Core #n"; dropping the '#' gives the index into
                            // coreLoads and ratios.
                            if (int.TryParse(str[1].Substring(1), out core))
                            {
                                txt.Text = string.Format("{0,5:F1}%", CPULoad.coreLoads[core]);
                                if (ratios != null)
                                {
                                    txt.Text += string.Format(", x{0}", ratios[core]);
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Tree positions of the first CPU node and one past the last; each optional node added in
        /// front shifts both by one.
        /// </summary>
        int cpunodefrom = 0, cpunodeend = 0;
        /// <summary>
        /// Builds the tree once: an optional BMC node, an optional Power(W) node, then one
        /// utilization node per socket with a Total row and a row per core. Each row is a DockPanel
        /// with a label TextBlock and a value TextBlock, the shape TreeViewUpdate reads.
        /// </summary>
        private void TreeViewInit()
        {
            cpunodefrom = 0;
            cpunodeend = cpusocket;
            // BMC Info
            if (iProtocol != null && !string.IsNullOrEmpty(iProtocol.IPv4Address))
            {
                // The BMC node appears only on the KCS2 path and when an IPv4 address is known.
                cpunodefrom++;
                cpunodeend++;
                
                TreeViewItem BMCnode = new TreeViewItem()
                {
                    Foreground = new SolidColorBrush(Colors.White),
                    IsExpanded = true,
                    Header = "BMC",
                };
                TreeViewItem item = new TreeViewItem();

                DockPanel dp = new DockPanel()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };

                TextBlock txt1 = new TextBlock() { Text = "IPv4 Addr: ", Foreground = new SolidColorBrush(Colors.White) };
                TextBlock txt2 = new TextBlock() { Text = iProtocol.IPv4Address, Foreground = new SolidColorBrush(Colors.Yellow) };
                dp.Children.Add(txt1);
                dp.Children.Add(txt2);
                item.Header = dp;
                BMCnode.Items.Add(item);

                item = new TreeViewItem();
                dp = new DockPanel()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };

                txt1 = new TextBlock() { Text = "MAC Address: ", Foreground = new SolidColorBrush(Colors.White) };
                txt2 = new TextBlock() { Text = iProtocol.MACAddress, Foreground = new SolidColorBrush(Colors.Yellow) };
                dp.Children.Add(txt1);
                dp.Children.Add(txt2);
                item.Header = dp;
                BMCnode.Items.Add(item);

                item = new TreeViewItem();
                dp = new DockPanel()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };

                txt1 = new TextBlock() { Text = "Version: ", Foreground = new SolidColorBrush(Colors.White) };
                txt2 = new TextBlock() { Text = iProtocol.BMCVersion, Foreground = new SolidColorBrush(Colors.Yellow) };
                dp.Children.Add(txt1);
                dp.Children.Add(txt2);
                item.Header = dp;
                BMCnode.Items.Add(item);


                CPUtreeView.Items.Add(BMCnode);
            }

            // SOBInterlink
            if (SOBInterLink)
            {
                cpunodefrom++;
                cpunodeend++;

                // The power reader runs twice 100 ms apart so values exist before the first
                // display, then every second from PowerTimer.
                HardwareFeatures.Features.FeatureSetting.PowerTimer_Tick(null, null);
                Thread.Sleep(100);
                HardwareFeatures.Features.FeatureSetting.PowerTimer_Tick(null, null);
                PowerTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
                PowerTimer.Tick += HardwareFeatures.Features.FeatureSetting.PowerTimer_Tick;
                PowerTimer.Start();

                TreeViewItem SOBnode = new TreeViewItem()
                {
                    Foreground = new SolidColorBrush(Colors.White),
                    IsExpanded = true,
                    Header = "Power(W)",
                };
                TreeViewItem item = new TreeViewItem();

                DockPanel dp = new DockPanel()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };

                TextBlock txt1 = new TextBlock() { Text = "Package Power: ", Foreground = new SolidColorBrush(Colors.White) };
                TextBlock txt2 = new TextBlock() { Text = "", Foreground = new SolidColorBrush(Colors.Yellow) };
                dp.Children.Add(txt1);
                dp.Children.Add(txt2);
                item.Header = dp;
                SOBnode.Items.Add(item);

                item = new TreeViewItem();
                dp = new DockPanel()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };

                txt1 = new TextBlock() { Text = "Avg: ", Foreground = new SolidColorBrush(Colors.White) };
                txt2 = new TextBlock() { Text = "", Foreground = new SolidColorBrush(Colors.Yellow) };
                dp.Children.Add(txt1);
                dp.Children.Add(txt2);
                item.Header = dp;
                SOBnode.Items.Add(item);

                CPUtreeView.Items.Add(SOBnode);

                item = new TreeViewItem();
                dp = new DockPanel()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };

                txt1 = new TextBlock() { Text = "Max: ", Foreground = new SolidColorBrush(Colors.White) };
                txt2 = new TextBlock() { Text = "", Foreground = new SolidColorBrush(Colors.Yellow) };
                dp.Children.Add(txt1);
                dp.Children.Add(txt2);
                item.Header = dp;
                SOBnode.Items.Add(item);

                item = new TreeViewItem();
                dp = new DockPanel()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };

                txt1 = new TextBlock() { Text = "Min: ", Foreground = new SolidColorBrush(Colors.White) };
                txt2 = new TextBlock() { Text = "", Foreground = new SolidColorBrush(Colors.Yellow) };
                dp.Children.Add(txt1);
                dp.Children.Add(txt2);
                item.Header = dp;
                SOBnode.Items.Add(item);
            }

            // Loads are sampled once here so the rows start with values.
            CPULoad.Update();
            for (int i = 0; i < cpusocket; i++)
            {
                TreeViewItem CPUnode = new TreeViewItem()
                {
                    Foreground = new SolidColorBrush(Colors.White),
                    IsExpanded = true,
                    Header = string.Format("CPU #{0} Utilization", i),
                };
                TreeViewItem item = new TreeViewItem();

                DockPanel dp = new DockPanel()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };

                TextBlock txt1 = new TextBlock() { Text = string.Format("{0,-9} ", "Total"), Foreground = new SolidColorBrush(Colors.White) };
                TextBlock txt2 = new TextBlock() { Text = string.Format("{0,9:F1}%", CPULoad.totalLoad), Foreground = new SolidColorBrush (Colors.Yellow) };
                dp.Children.Add(txt1);
                dp.Children.Add(txt2);
                item.Header = dp;
                CPUnode.Items.Add(item);

                for (int j = 0; j < cores; j++)
                {
                    string str = string.Format("Core #{0}", j);

                    item = new TreeViewItem();
                    dp = new DockPanel()
                    {
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Top,
                    };

                    txt1 = new TextBlock() { Text = string.Format("{0,-9} ", str), Foreground = new SolidColorBrush(Colors.White) };
                    txt2 = new TextBlock() { Text = string.Format("{0:F1}%", CPULoad.coreLoads[j]), Foreground = new SolidColorBrush(Colors.Yellow) };
                    dp.Children.Add(txt1);
                    dp.Children.Add(txt2);
                    item.Header = dp;
                    CPUnode.Items.Add(item);
                }
                CPUtreeView.Items.Add(CPUnode);
            }

            // Fills values right away rather than waiting for the first timer tick.
            TreeViewUpdate();
        }

        /// <summary>
        /// Firmware mailbox over MSRs 0x607 and 0x608: waits until EAX bit 31 of 0x607 clears,
        /// writes the request with that bit set, waits for it to clear again, then returns EAX of
        /// 0x608.
        /// </summary>
        private void GetBIOSMailbox(uint command, uint subcommand, uint addr, out uint val)
        {
            uint eax = 0, edx = 0;

            do
            {
                WinIO.RDMSR(0x607, ref eax, ref edx);
            } while ((eax & 0x80000000) != 0);

            // Packs bit 31, addr << 16, subcommand << 8 and command; e.g. command 0xA7 with zeros
            // sends 0x800000A7.
            WinIO.WRMSR(0x607, 0x80000000 | (addr << 16) | (subcommand << 8) | command, 0);

            do
            {
                WinIO.RDMSR(0x607, ref eax, ref edx);
            } while ((eax & 0x80000000) != 0);

            WinIO.RDMSR(0x608, ref eax, ref edx);
            val = eax;
        }

        /// <summary>
        /// Shows a warning titled with the window title and closes the window; callers that must
        /// stop also return.
        /// </summary>
        private void ShowErrorMessage(string msg)
        {
            MessageBox.Show(msg, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            Close();
        }

        /// <summary>
        /// Builds a dialog with fixed font, width and tab order, centred on this window; callers
        /// read its answer.
        /// </summary>
        private MsgDialog NewDialog(double height, string title, string contextstring)
        {
            MsgDialog dialog = new MsgDialog(title, this);
            dialog.ContextString.FontSize = 16;
            dialog.ContextString.FontStyle = FontStyles.Normal;
            dialog.ContextString.FontFamily = new FontFamily("Calibri");
            dialog.Top = 26;
            dialog.Width = 370;
            dialog.Height = height;
            dialog.Yes_button.TabIndex = 1;
            dialog.No_button.TabIndex = 2;
            dialog.ContextString.Text = contextstring;
            dialog.DisplayCenter();
            return dialog;
        }

        /// <summary>
        /// Drops a five-character prefix from the thumb name, e.g. a name such as "thumbTopLeft"
        /// gives "TopLeft", and sends the matching value through WM_SYSCOMMAND so Windows runs the
        /// resize; unknown names do nothing.
        /// </summary>
        private void thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string sTag = (sender as System.Windows.Controls.Primitives.Thumb).Name.Substring(5);

            switch (sTag)
            {
                case "Top":
                    SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(int)ResizeDirection.Top, IntPtr.Zero);
                    break;
                case "Bottom":
                    SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(int)ResizeDirection.Bottom, IntPtr.Zero);
                    break;
                case "Left":
                    SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(int)ResizeDirection.Left, IntPtr.Zero);
                    break;
                case "Right":
                    SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(int)ResizeDirection.Right, IntPtr.Zero);
                    break;
                case "TopLeft":
                    SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(int)ResizeDirection.TopLeft, IntPtr.Zero);
                    break;
                case "TopRight":
                    SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(int)ResizeDirection.TopRight, IntPtr.Zero);
                    break;
                case "BottomLeft":
                    SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(int)ResizeDirection.BottomLeft, IntPtr.Zero);
                    break;
                case "BottomRight":
                    SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)(int)ResizeDirection.BottomRight, IntPtr.Zero);
                    break;
                default:
                    break;
            }
        }

        private void SuperSpecialWindow_SourceInitialized(object sender, EventArgs e)
        {
            // The source exists only once the window handle does; resize messages use this value.
            hwndSource = PresentationSource.FromVisual(sender as Visual) as HwndSource;
        }

        private void bdrWindowTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {       
            // DragMove only while the left button is still down.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {      
            this.Close();
        }

        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {       
            // Toggles the maximized state and swaps the button image to match.
            if (this.WindowState != WindowState.Maximized)
            {
                this.WindowState = System.Windows.WindowState.Maximized;
                btnMaximizeib.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/restore.png"));
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Normal;
                btnMaximizeib.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/max.png"));
            }
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {   
            this.WindowState = System.Windows.WindowState.Minimized;
        }


        private void RefreshWMIIOBuffer(uint temp1, uint temp2)
        {
            // Prints eight buffer bytes, low byte first within each dword, e.g. 0x12345678 shows
            // as "78 56 34 12".
            Buffer_TextBlock.Text = string.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2}",
                temp1 & 0xff, (temp1 >> 8) & 0xff, (temp1 >> 16) & 0xff, (temp1 >> 24) & 0xff,
                temp2 & 0xff, (temp2 >> 8) & 0xff, (temp2 >> 16) & 0xff, (temp2 >> 24) & 0xff);
        }

        /// <summary>
        /// Parses the control ID, looks up its firmware table value and selects the matching number
        /// in Setting_Box. No match leaves index -1, which clears the selection; errors inside the
        /// try are swallowed.
        /// </summary>
        private void SettingReadButton_Click(object sender, RoutedEventArgs e)
        {
            int val = -1;
            uint p = WMIXTUOC.ControlIDBuffer;
            uint RealCtrlID = uint.MaxValue;
            string strIndex = CtrlID_Box.SelectedItem.ToString();
            try
            { 
                // Drops the trailing 'h' and reads hex, e.g. "00A1h" gives 0xA1.
                strIndex = strIndex.Substring(0, strIndex.Length - 1);
                RealCtrlID = Convert.ToUInt32(strIndex, 16);
 
                uint BIOS_Setting_Value = (uint)WMIXTUOC.BIOSSettingTable[RealCtrlID];
 
                int index = 0;
                foreach (object tmp in Setting_Box.Items)
                {
                    uint tmpValue = Convert.ToUInt32(tmp);
                    if (BIOS_Setting_Value == tmpValue)
                    {
                        val = index;
                        break;
                    }
                    ++index;
                }

                Setting_Box.SelectedIndex = val;

                RefreshWMIIOBuffer(WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer),
                    WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer + 4));
            }
            catch { ;}

            WMIGrid.Focus();
        } 

        /// <summary>
        /// Writes the selected Setting_Box number for the selected control ID through SetXTU and
        /// shows the resulting buffer bytes.
        /// </summary>
        private void SettingWriteButton_Click(object sender, RoutedEventArgs e)
        { 
            uint p = WMIXTUOC.ControlIDBuffer;
            uint Setting_Value;
            string strIndex = CtrlID_Box.SelectedItem.ToString();
            try
            {
                strIndex = strIndex.Substring(0, strIndex.Length - 1);
                uint ctrlid = Convert.ToUInt32(strIndex, 16);

                
                strIndex = Setting_Box.SelectedItem.ToString();
                Setting_Value = Convert.ToUInt32(strIndex);

                WMIXTUOC.SetXTU(ctrlid, Setting_Value);

                RefreshWMIIOBuffer(WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer),
                    WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer + 4));
            }
            catch { ;}
            WMIGrid.Focus();
        }

        /// <summary>
        /// Reads the live value through SWSMIRead and selects it in Real_Box; the index is found in
        /// Setting_Box, which holds the same values as Real_Box whenever Real_Box is filled.
        /// </summary>
        private void RealReadButton_Click(object sender, RoutedEventArgs e)
        {
            int val = -1;
            string strIndex = CtrlID_Box.SelectedItem.ToString();
            try
            {
                strIndex = strIndex.Substring(0, strIndex.Length - 1);
                uint CtrlID = Convert.ToUInt32(strIndex, 16);
                uint Setting_Value = 0;

                WMIXTUOC.SWSMIRead(CtrlID, out Setting_Value);

                int index = 0;
                foreach (object tmp in Setting_Box.Items)
                {
                    uint tmpValue = Convert.ToUInt32(tmp);
                    if (Setting_Value == tmpValue)
                    {
                        val = index;
                        break;
                    }
                    ++index;
                }

                Real_Box.SelectedIndex = val;

                RefreshWMIIOBuffer(WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer),
                    WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer + 4));
            }
            catch { ;}

            WMIGrid.Focus();
        } 

        /// <summary>
        /// Writes the selected Real_Box value through SWSMIWrite, refreshes the buffer bytes and
        /// shows the WMI input parameters and first four output parameters, the first also in hex.
        /// </summary>
        private void RealWriteButton_Click(object sender, RoutedEventArgs e)
        {
            uint val = 0xFFFFFFFE;
            string strIndex = CtrlID_Box.SelectedItem.ToString();
            try
            {
                strIndex = strIndex.Substring(0, strIndex.Length - 1);
                uint ctrlid = Convert.ToUInt32(strIndex, 16);

                strIndex = Real_Box.SelectedItem.ToString();
                val = Convert.ToUInt32(strIndex);

                
                WMIXTUOC.SWSMIWrite(ctrlid, val);
                RefreshWMIIOBuffer(WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer),
                    WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer + 4));

                
                MessageBox.Show(string.Format("IN parameters: {0}, {1}, {2}, {3}\nOUT parameters:\n\t {4}={5}(0x{5:X2})\n\t {6}={7}\n\t {8}={9}\n\t {10}={11}",
                WMIXTUOC.iParams["IN1_status"], WMIXTUOC.iParams["IN2_function"], WMIXTUOC.iParams["IN3_rw"], WMIXTUOC.iParams["IN4_buffer"],
                WMIXTUOC.oParamsString[0], WMIXTUOC.oParams[WMIXTUOC.oParamsString[0]],
                WMIXTUOC.oParamsString[1], WMIXTUOC.oParams[WMIXTUOC.oParamsString[1]],
                WMIXTUOC.oParamsString[2], WMIXTUOC.oParams[WMIXTUOC.oParamsString[2]],
                WMIXTUOC.oParamsString[3], WMIXTUOC.oParams[WMIXTUOC.oParamsString[3]]));
            }
            catch { ;}
            WMIGrid.Focus();
        }

        /// <summary>
        /// Rebuilds both value lists for the chosen control ID from its 28-byte record: attributes
        /// at +4, whose low 16 bits are the entry count, minimum at +12 and maximum at +16.
        /// Setting_Box selects the firmware table value and Real_Box the live value; if the live
        /// value is missing, Real_Box is emptied and its grid disabled.
        /// </summary>
        private void CtrlID_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            uint temp1 = 0;
            uint temp2 = 0;
            uint step = 0;

            uint p = WMIXTUOC.ControlIDBuffer;
            uint RealCtrlID = uint.MaxValue;
            try
            {
                string strIndex = CtrlID_Box.SelectedItem.ToString();
                strIndex = strIndex.Substring(0, strIndex.Length - 1);
                RealCtrlID = Convert.ToUInt32(strIndex, 16);
                for (uint field = 0; field < WMIXTUOC.ControlIDCount; field++)
                {
                    if (RealCtrlID == WinIO.GetPhysicalAddress(p))
                    {
                        uint Attributes = WinIO.GetPhysicalAddress(p + 4);
                        temp1 = WinIO.GetPhysicalAddress(p + 12);
                        temp2 = WinIO.GetPhysicalAddress(p + 16);
                        // Step is range over count minus one, e.g. 0 to 100 with 11 entries gives
                        // 10; one entry or a range smaller than the count gives 0.
                        uint numEntries = (Attributes & 0xffff);

                        if (numEntries > 1)
                            step = (uint.Parse(temp2.ToString()) - uint.Parse(temp1.ToString())) / (numEntries - 1);
                        break;
                    }
                    p += 28;
                }

                Setting_Box.Items.Clear();
                Real_Box.Items.Clear();

                uint BIOS_Setting_Value = (uint)WMIXTUOC.BIOSSettingTable[RealCtrlID];
                int index1, index2;
                index1 = index2 = -1;
                uint Setting_Value;
                Setting_Value = 0;
                WMIXTUOC.SWSMIRead(RealCtrlID, out Setting_Value);

                // Listed IDs get 0xFFFFFFFE first, and a table value of 0 is shown as that entry.
                if (AutoHeadList.Contains(RealCtrlID))
                {
                    Setting_Box.Items.Add(0xFFFFFFFE);
                    Real_Box.Items.Add(0xFFFFFFFE);

                    if (BIOS_Setting_Value == 0)
                        BIOS_Setting_Value = 0xFFFFFFFE;
                }

                // With step 0 only the minimum is added; otherwise every step from minimum up to
                // and including the maximum.
                for (uint i = temp1; i <= temp2; i += (step == 0) ? temp2 : step)
                {
                    Setting_Box.Items.Add(i);
                    Real_Box.Items.Add(i);
                    if (step == 0) break;
                }



                // The scan stops as soon as both indices are known.
                int index = 0;
                foreach (object tmp in Setting_Box.Items)
                {
                    uint tmpValue = Convert.ToUInt32(tmp);
                    if (BIOS_Setting_Value == tmpValue)
                    {
                        index1 = index;
                    }
                    if (Setting_Value == tmpValue)
                    {
                        index2 = index;
                    }

                    if (index1 != -1 && index2 != -1)
                        break;
                    ++index;
                }

                Setting_Box.SelectedIndex = index1;
                Real_Box.SelectedIndex = index2;

                // A live value outside the list disables live editing for this ID.
                if (index2 >= 0)
                {
                    Real_Grid.IsEnabled = true;
                    Real_Box.SelectedIndex = index2;
                }
                else
                {
                    Real_Box.Items.Clear();
                    Real_Grid.IsEnabled = false;
                }

                RefreshWMIIOBuffer(WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer),
                    WinIO.GetPhysicalAddress(WMIXTUOC.BIOSSettingBuffer + 4));
            }
            catch { ;}
            WMIGrid.Focus();
        }

        /// <summary>
        /// Stops the timer before WinIO closes so no tick touches hardware afterwards. If an entry
        /// other than the first was chosen and the user confirms, that entry's own firmware index
        /// from bootoptionindex is written back.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UpdateFreqTimer != null)
                UpdateFreqTimer.Stop();

            WinIO.Close();

            if (BootOption_Box.SelectedIndex > 0)
            {
                string takeeffect = this.FindResource("Common_TakeEffectAfter").ToString();
                if (NewDialog(190, "Boot Option", takeeffect).YesNoCancel == MsgDialog.AnsResult.Yes)
                {
                    bootorder.SetBootOrder(bootoptionindex[BootOption_Box.SelectedIndex]);
                }
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The first size change, with previous height 0, is skipped so the constructor's tree
            // height stays; afterwards the tree absorbs every height change and the boot row
            // follows.
            if (e.PreviousSize.Height != 0) {
                CPUtreeView.Height += e.NewSize.Height - e.PreviousSize.Height;
                BootOption_TextBlock.SetValue(Canvas.TopProperty, CPUtreeView.Margin.Top + CPUtreeView.Height + 3);
                BootOption_Box.SetValue(Canvas.TopProperty, CPUtreeView.Margin.Top + CPUtreeView.Height + 2);
            }

            // Clips the window to 6-pixel rounded corners.
            RectangleGeometry rg = new RectangleGeometry(new Rect(e.NewSize), 6, 6);
            ((Window)sender).Clip = rg;

            // Stretches the grid horizontally by current over original width, e.g. 1.25 when the
            // window is a quarter wider.
            double ratio = this.ActualWidth / OrginalWidth;
            SuperSpecialGrid.LayoutTransform = new ScaleTransform(ratio, 1);
        }
    }
}
