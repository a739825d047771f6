/*
 * Builds the CPU page in one pass, runs once while the page is set up, and writes many page fields
 * that later handlers read. On Intel it reads model-specific registers and CPUID to decide whether
 * overclocking is locked and to fill the TDP, core, thread and cache labels; on AMD it uses the
 * cpu object's TDP and CPUID leaves instead. It then creates the per-core ratio rows, cluster rows
 * or group combo boxes in code and gives them indexed names, and a final pass over the canvas
 * finds them by name to set slider ranges and handlers. tailY and CoreStrTop carry layout
 * positions from one step to the next and finally place the cache canvas. Last, it sets up the
 * chart timer, the power bindings and menu, and the option combo boxes.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Resources;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using Features = VellaTia.HardwareFeatures.Features;

namespace VellaTia
{
    /// <summary>
    /// CPUPage.xaml 的執行邏輯
    /// </summary>
    public partial class CPUPage : Page, MyPage
    {
        /// <summary>
        /// Fills the CPU information panel and builds the ratio controls. OC_LOCK must be decided
        /// first, because every control row it creates is disabled while OC_LOCK is true. The cores
        /// and threads fields are set here and then reused for the cache "N x size" strings. tailY
        /// is computed during the overclock layout and read again at the end to place
        /// CPUCacheCanvas. Running it twice on the same page would register the same element names
        /// again, and RegisterName throws ArgumentException on a name that is already registered.
        /// </summary>
        private void Page_Initial()
        {
            // Shared output buffers for every register read below. Each RDMSR call overwrites
            // both, so a value is only valid until the next read.
            UInt32 eax = 0;
            UInt32 edx = 0;

            // The lock check runs only on Intel. On AMD, OC_LOCK keeps whatever value it already
            // had before this method.
            if(!Features.IsAMD)
            {
                try
                {
                    // Any one of three tests sets the lock. The first is a register read: the lock
                    // is set when bit 20 of the low word is set, or when the 3-bit field at bits
                    // 17–19 is zero. For example, eax = 0x00020000 has that field equal to 1 and
                    // bit 20 clear, so this test passes and the next two are checked.
                    WinIO.RDMSR(0x194, ref eax, ref edx);
                    if (((eax & (1 << 20)) != 0) || (((eax >> 17) & 7) == 0))
                    {
                        OC_LOCK = true;
                    }
                    else if (WMIXTUOC.Enabled == true && WMIXTUOC.OCFeature == false)
                    {
                        // Also locked when the WMI interface reports itself enabled but its
                        // overclock feature flag is false.
                        OC_LOCK = true;
                    }
                    else if(MainWindow.MainWin.VirtualizationBasedSecurityStatus == 2)
                    {
                        // Also locked when the main window reports a
                        // VirtualizationBasedSecurityStatus of exactly 2; other values leave the
                        // lock as it was.
                        OC_LOCK = true;
                    }
                }
                catch
                {
                    // If the register read throws, overclocking is treated as unlocked. Controls
                    // are then enabled even though the lock state could not be read.
                    OC_LOCK = false;
                }
            }

            // initial the 1 second timer
            timer1 = new System.Windows.Threading.DispatcherTimer();
            // Only created and wired to timer1_Tick here. Nothing in this method starts it.
            timer1.Interval = TimeSpan.FromSeconds(1);
            timer1.Tick += timer1_Tick;

            // if power isn't supported, hide the power panel
            if (Features.CPUPowerSupport == false)
            {
                // Without power support, the power panel is hidden. The settings canvas moves up
                // to a fixed top of 61, and the TDP caption and value shift 3 pixels left to close
                // the gap.
                CPUPowerCanvas.Visibility = Visibility.Hidden;
                CPUSettingCanvas.Margin = new Thickness(CPUSettingCanvas.Margin.Left, 61, CPUSettingCanvas.Margin.Right, CPUSettingCanvas.Margin.Bottom);
                CPUinfoTDPStr.Margin = new Thickness(CPUinfoTDPStr.Margin.Left - 3, CPUinfoTDPStr.Margin.Top, CPUinfoTDPStr.Margin.Right, CPUinfoTDPStr.Margin.Bottom);
                CPUinfoTDP.Margin = new Thickness(CPUinfoTDP.Margin.Left - 3, CPUinfoTDP.Margin.Top, CPUinfoTDP.Margin.Right, CPUinfoTDP.Margin.Bottom);
            }

            // initialize the profile combobox
            Profile_Box.Items.Add("Normal Mode");
            // Index 0 is "Normal Mode" and index 1 is "OC Mode". Selecting index 0 before
            // CPUFormRelayout means the relayout sees the normal profile.
            Profile_Box.Items.Add("OC Mode");
            Profile_Box.SelectedIndex = 0;

            // reform the windows
            CPUFormRelayout();

            // "CPU Infomation" Part update

            // INTEL CPU Parameter
            if(Features.IsAMD == false)
            {
                try
                {
                    // The low 4 bits of the first register give the power unit as a power of two.
                    // The low 16 bits of the second register, divided by that unit, give whole
                    // watts. Example: nibble 3 gives pwr_unit 8, and a field of 280 gives TDP 35,
                    // shown as "35W". The integer division drops any fractional watt.
                    WinIO.RDMSR(0x606, ref eax, ref edx);
                    pwr_unit = (int)Math.Pow(2, (eax & 0xFu));
                    WinIO.RDMSR(0x614, ref eax, ref edx);
                    TDP = (int)(eax & 0xFFFFu) / pwr_unit;
                }
                catch
                {
                    // A failed read leaves TDP at 0. The check below then shows an empty string
                    // instead of "0W".
                    TDP = 0;
                }

                if (TDP > 0)
                {
                    CPUinfoTDP.Text = string.Format("{0}W", TDP);
                }
                else
                {
                    CPUinfoTDP.Text = "";
                }

                // Core
                string tempstr = "";
                // The register is read only when the cpu object has no core count. Its low 16 bits
                // are threads and its high 16 bits are cores. Example: eax = 0x00080010 gives 16
                // threads and 8 cores. If the read throws, both become 0 and both labels stay
                // blank.
                if(cpu.Cores == 0)
                {
                    try
                    {
                        WinIO.RDMSR(0x35, ref eax, ref edx);
                        threads = (int)(eax & 0xFFFF);
                        cores = (int)((eax & 0xFFFF0000) >>16);
                    }
                    catch
                    {
                        cores = 0;
                        threads = 0;
                    }
                }
                else
                {
                    cores = (int)cpu.Cores;
                    threads = (int)cpu.Threads;
                }

                // Hybrid parts are shown as big plus small cores. Without LP cores, cores = 14 and
                // SmallCores = 8 give "6 + 8". With LP cores, the P, E and LP counts come straight
                // from the cpu object rather than from cores.
                if(cpu.SmallCores > 0)
                {
                    if(cpu.LP_ECores == 0)
                    {
                        tempstr = string.Format("{0} + {1}", cores - cpu.SmallCores, cpu.SmallCores);
                    }
                    else
                    {
                        tempstr = string.Format("{0}P + {1}E +{2}LP", cpu.PCores, cpu.ECores, cpu.LP_ECores);
                    }
                }
                else
                {
                    tempstr = cores.ToString();
                }
                                
                // tempstr is built even when cores is 0, but it is only shown when cores is
                // positive. This keeps a failed count from showing "0" or "-8 + 8".
                if (cores > 0)
                {
                    CPUinfoCores.Text = tempstr;
                }
                else
                {
                    CPUinfoCores.Text = "";
                }

                // Threads
                if (threads > 0)
                {
                    CPUinfoThreads.Text = threads.ToString();
                }
                else
                {
                    CPUinfoThreads.Text = "";
                }

                // When the cpu object did not collect cache data, it is read here through CPUID.
                // Otherwise the cpu object's per-type sizes are shown, including separate figures
                // for small cores.
                if (cpu.DoesGetCacheInfo == false)
                {
                    // L1 I & D Cache
                    try
                    {
                        // Walks subleaf 0 to 7 and stops at the first subleaf whose four words are
                        // all zero. So at most eight cache descriptors are examined, and later
                        // descriptors of the same level and type overwrite earlier ones.
                        for (int i = 0; i < 8; i++)
                        {
                            // A fresh 16-byte buffer is allocated for each subleaf, so a short
                            // read cannot leave bytes from the previous subleaf behind.
                            byte[] cpuid = new byte[16];

                            CPUID_EAX instruction = new CPUID_EAX(4);
                            instruction.ECX(i, cpuid);

                            // Each group of four bytes is joined little-endian into a 32-bit word.
                            // Bytes 0–3 form the first word, bytes 4–7 the second, and so on.
                            UInt32 uCacheParameter1 = ((UInt32)cpuid[0] + ((UInt32)cpuid[1] << 8) + ((UInt32)cpuid[2] << 16) + ((UInt32)cpuid[3] << 24));
                            UInt32 uCacheParameter2 = ((UInt32)cpuid[4] + ((UInt32)cpuid[5] << 8) + ((UInt32)cpuid[6] << 16) + ((UInt32)cpuid[7] << 24));
                            UInt32 uCacheParameter3 = ((UInt32)cpuid[8] + ((UInt32)cpuid[9] << 8) + ((UInt32)cpuid[10] << 16) + ((UInt32)cpuid[11] << 24));
                            UInt32 uCacheParameter4 = ((UInt32)cpuid[12] + ((UInt32)cpuid[13] << 8) + ((UInt32)cpuid[14] << 16) + ((UInt32)cpuid[15] << 24));

                            // An all-zero descriptor ends the walk. Without this break, empty
                            // subleaves would be decoded as level-0 entries of size 1.
                            if ((uCacheParameter1 | uCacheParameter2 | uCacheParameter3 | uCacheParameter4) == 0) break;

                            // Level Of Cache
                            UInt32 Cachelevel = (((uCacheParameter1 >> 5) & 0x7));
                            // Each field is stored as one less than its value, so each gets +1.
                            // Partitions come from bits 12–21 of the second word, line size from
                            // bits 0–11, sets from the whole third word, and ways (below) from
                            // bits 22–31.
                            UInt32 LinePartitions = (UInt32)(((uCacheParameter2 >> 12) & 0x3FF) + 1);
                            UInt32 LineSize = (UInt32)((uCacheParameter2 & 0xFFF) + 1);
                            UInt32 NumberOfSets = (UInt32)(uCacheParameter3 + 1);

                            // The low 5 bits of the first word select the cache type. At level 1,
                            // type 1 is data and type 2 is instruction. At levels 2 and 3 only
                            // type 3 is used.
                            if (Cachelevel == 1)
                            {
                                if ((uCacheParameter1 & ((1 << 5) - 1)) == 1)
                                {
                                    L1CacheDataWay = (UInt32)((uCacheParameter2 >> 22) + 1);
                                    // Size in bytes is ways × partitions × line size × sets.
                                    // Example: ways field 11, partitions field 0, line field 63
                                    // and sets field 63 give 12 × 1 × 64 × 64 = 49152 bytes. That
                                    // is later shown as "cores x 48 KB".
                                    L1CacheDataSize = L1CacheDataWay * LinePartitions * LineSize * NumberOfSets;
                                }
                                else if ((uCacheParameter1 & ((1 << 5) - 1)) == 2)
                                {
                                    L1CacheInstWay = (UInt32)((uCacheParameter2 >> 22) + 1);
                                    L1CacheInstSize = (UInt32)L1CacheInstWay * LinePartitions * LineSize * NumberOfSets;
                                }

                            }
                            else if (Cachelevel == 2)
                            {
                                // Only unified descriptors (type 3) set the level-2 values; any
                                // other type at this level is ignored.
                                if ((uCacheParameter1 & ((1 << 5) - 1)) == 3)
                                {
                                    L2CacheWay = (uint)((uCacheParameter2 >> 22) + 1);
                                    L2CacheSize = (uint)L2CacheWay * LinePartitions * LineSize * NumberOfSets;
                                }

                            }
                            else if (Cachelevel == 3)
                            {
                                // Level 3 is also read only from type 3 descriptors. A level-3
                                // entry of another type leaves L3CacheWay and L3CacheSize
                                // unchanged.
                                if ((uCacheParameter1 & ((1 << 5) - 1)) == 3)
                                {
                                    L3CacheWay = (uint)((uCacheParameter2 >> 22) + 1);
                                    L3CacheSize = (uint)L3CacheWay * LinePartitions * LineSize * NumberOfSets;

                                }
                            }
                        }
                    }
                    catch { }
                    
                    // Exceptions inside the loop are swallowed, so any values already decoded are
                    // still shown. A field the loop never reached keeps whatever value it held
                    // before this method ran.
                    if (L1CacheDataSize > 0)
                    {
                        // The shown size is per core, multiplied out as a count. Bytes divided by
                        // 1024 give whole KB, and any remainder is dropped.
                        CacheL1DataSizeStr.Text = string.Format("{0} x {1} KB", cores, L1CacheDataSize / (1024));
                    }
                    else
                    {
                        CacheL1DataSizeStr.Text = "";
                    }

                    if (L1CacheDataWay > 0)
                    {
                        // A way count of 0 (never decoded) leaves the associativity label blank.
                        CacheL1DataWayStr.Text = string.Format("{0}-way", L1CacheDataWay);
                    }
                    else
                    {
                        CacheL1DataWayStr.Text = "";
                    }


                    if (L1CacheInstSize > 0)
                    {
                        CacheL1InstSizeStr.Text = string.Format("{0} x {1} KB", cores, L1CacheInstSize / (1024));
                    }
                    else
                    {
                        CacheL1InstSizeStr.Text = "";
                    }

                    if (L1CacheInstWay > 0)
                    {
                        CacheL1InstWayStr.Text = string.Format("{0}-way", L1CacheInstWay);
                    }
                    else
                    {
                        CacheL1InstWayStr.Text = "";
                    }

                    // The L2 size is printed in MB only when it is a whole number of MB or is 1 GB
                    // or more. Otherwise it is printed in KB. Example: 2097152 bytes gives "cores
                    // x 2 MB", while 1310720 bytes (1.25 MB) gives "cores x 1280 KB". Below 1024
                    // bytes the label is blank.
                    if (L2CacheSize >= 1024 * 1024 * 1024)
                    {
                        CacheL2SizeStr.Text = string.Format("{0} x {1} MB", cores, L2CacheSize / (1024) / (1024));
                    }
                    else if (L2CacheSize >= 1024 * 1024)
                    {
                        // (size / 1024) % 1024 == 0 tests for a whole number of MB in KB units, so
                        // sub-KB remainders do not affect the test.
                        if ((L2CacheSize / 1024) % 1024 == 0)
                        {
                            CacheL2SizeStr.Text = string.Format("{0} x {1} MB", cores, L2CacheSize / (1024) / (1024));
                        }
                        else
                        {
                            CacheL2SizeStr.Text = string.Format("{0} x {1} KB", cores, L2CacheSize / (1024));
                        }
                    }
                    else if (L2CacheSize >= 1024)
                    {
                        CacheL2SizeStr.Text = string.Format("{0} x {1} KB", cores, L2CacheSize / (1024));
                    }
                    else
                    {
                        CacheL2SizeStr.Text = "";
                    }

                    if (L2CacheWay > 0)
                    {
                        CacheL2WayStr.Text = string.Format("{0}-way", L2CacheWay);
                    }
                    else
                    {
                        CacheL2WayStr.Text = "";
                    }


                    // CACHE  3
                    if (L3CacheSize > 0)
                    {
                        // L3 is shown once, not per core. MB is used only when the size is
                        // strictly above 1024 KB, so exactly 1 MB shows as "1024 KB". Example:
                        // 25165824 bytes gives "24 MB".
                        if (L3CacheSize / 1024 > 1024)
                        {
                            if (L3CacheSize % (1024 * 1024) == 0)
                            {
                                CacheL3SizeStr.Text = string.Format("{0} MB", L3CacheSize / (1024 * 1024));
                            }
                            else
                            {
                                // Sizes that are not a whole number of MB are shown with two
                                // decimals. For example, 1572864 × 3 = 4718592 bytes gives "4.50
                                // MB".
                                CacheL3SizeStr.Text = string.Format("{0:0.00} MB", ((float)L3CacheSize / (1024 * 1024)));
                            }
                        }
                        else
                        {
                            CacheL3SizeStr.Text = string.Format("{0} KB", (L3CacheSize / 1024));
                        }
                    }
                    else
                    {
                        CacheL3SizeStr.Text = "";
                    }

                    // Like the other way labels, this stays blank when no level-3 descriptor was
                    // decoded.
                    if (L3CacheWay > 0)
                    {
                        CacheL3WayStr.Text = string.Format("{0}-way", L3CacheWay);
                    }
                    else
                    {
                        CacheL3WayStr.Text = "";
                    }
                }
                else
                {
                    // In this branch, Cores - SmallCores is the big-core count. Example: Cores 14
                    // and SmallCores 8 give "6 x 48 KB" for the per-big-core L1 data size.
                    if (cpu.L1CacheDataSize > 0)
                    {
                        CacheL1DataSizeStr.Text = string.Format("{0} x {1} KB", (cpu.Cores - cpu.SmallCores), cpu.L1CacheDataSize / (1024));
                    }
                    else
                    {
                        CacheL1DataSizeStr.Text = "";
                    }

                    // The way labels are reused to show the small-core L1 sizes with a leading
                    // "+", so no associativity is shown in this branch. With LP cores, the E and
                    // LP counts share one size: format item 2 is used twice.
                    if (cpu.SmallL1CacheDataSize > 0)
                    {
                        if (cpu.LP_ECores == 0)
                        {
                            CacheL1DataWayStr.Text = string.Format("+ {0} x {1} KB", cpu.SmallCores, cpu.SmallL1CacheDataSize / (1024));
                        }
                        else
                        {
                            CacheL1DataWayStr.Text = string.Format("+ {0} x {2} KB + {1} x {2} KB", cpu.ECores, cpu.LP_ECores, cpu.SmallL1CacheDataSize / (1024));
                        }
                    }
                    else
                    {
                        CacheL1DataWayStr.Text = "";
                    }

                    // The instruction L1 follows the same layout as the data L1: big-core count ×
                    // size in the size label, and the small-core part in the way label.
                    if (cpu.L1CacheInstSize > 0)
                    {
                        CacheL1InstSizeStr.Text = string.Format("{0} x {1} KB", (cpu.Cores - cpu.SmallCores), cpu.L1CacheInstSize / (1024));
                    }
                    else
                    {
                        CacheL1InstSizeStr.Text = "";
                    }

                    if (cpu.SmallL1CacheInstSize > 0)
                    {
                        if (cpu.LP_ECores == 0)
                        {
                            CacheL1InstWayStr.Text = string.Format("+ {0} x {1} KB", cpu.SmallCores, cpu.SmallL1CacheInstSize / (1024));
                        }
                        else
                        {
                            CacheL1InstWayStr.Text = string.Format("+ {0} x {2} KB + {1} x {2} KB", cpu.ECores, cpu.LP_ECores, cpu.SmallL1CacheInstSize / (1024));
                        }
                    }
                    else
                    {
                        CacheL1InstWayStr.Text = "";
                    }

                    // Same MB/KB rule as the CPUID path, but multiplied by the big-core count
                    // only.
                    if (cpu.L2CacheSize >= 1024 * 1024 * 1024)
                    {
                        CacheL2SizeStr.Text = string.Format("{0} x {1} MB", (cpu.Cores - cpu.SmallCores), cpu.L2CacheSize / (1024) / (1024));
                    }
                    else if (cpu.L2CacheSize >= 1024 * 1024)
                    {
                        if ((cpu.L2CacheSize / 1024) % 1024 == 0)
                        {
                            CacheL2SizeStr.Text = string.Format("{0} x {1} MB", (cpu.Cores - cpu.SmallCores), cpu.L2CacheSize / (1024) / (1024));
                        }
                        else
                        {
                            CacheL2SizeStr.Text = string.Format("{0} x {1} KB", (cpu.Cores - cpu.SmallCores), cpu.L2CacheSize / (1024));
                        }
                    }
                    else if (cpu.L2CacheSize >= 1024)
                    {
                        CacheL2SizeStr.Text = string.Format("{0} x {1} KB", (cpu.Cores - cpu.SmallCores), cpu.L2CacheSize / (1024));
                    }
                    else
                    {
                        CacheL2SizeStr.Text = "";
                    }

                    // With at most four small cores, the small-core L2 is shown as one amount with
                    // no multiplier, e.g. "+ 2 MB".
                    if (cpu.SmallCores <= 4)
                    {
                        if (cpu.SmallL2CacheSize >= 1024 * 1024 * 1024)
                        {
                            CacheL2WayStr.Text = string.Format("+ {0} MB", cpu.SmallL2CacheSize / (1024) / (1024));
                        }
                        else if (cpu.SmallL2CacheSize >= 1024 * 1024)
                        {
                            if ((cpu.SmallL2CacheSize / 1024) % 1024 == 0)
                            {
                                CacheL2WayStr.Text = string.Format("+ {0} MB", cpu.SmallL2CacheSize / (1024) / (1024));
                            }
                            else
                            {
                                CacheL2WayStr.Text = string.Format("+ {0} KB", cpu.SmallL2CacheSize / (1024));
                            }
                        }
                        else if (cpu.SmallL2CacheSize >= 1024)
                        {
                            CacheL2WayStr.Text = string.Format("+ {0} KB", cpu.SmallL2CacheSize / (1024));
                        }
                        else
                        {
                            CacheL2WayStr.Text = "";
                        }
                    }
                    else
                    {
                        // With more than four small cores, the L2 amount is multiplied by
                        // SmallCores / 4, i.e. per group of four. Example: 8 small cores with 2 MB
                        // gives "+ 2 x 2 MB". Integer division drops any remainder below four.
                        if (cpu.SmallL2CacheSize >= 1024 * 1024 * 1024)
                        {
                            if (cpu.LP_ECores == 0)
                            {
                                CacheL2WayStr.Text = string.Format("+ {0} x {1} MB", cpu.SmallCores / 4, cpu.SmallL2CacheSize / (1024) / (1024));
                            }
                            else
                            {
                                // In the 1 GB-and-above case, a single LP group (LP_ECores from 4
                                // to 7) adds the size once without a count. Otherwise both the
                                // E-group and LP-group counts are printed.
                                if (cpu.LP_ECores / 4 == 1)
                                {
                                    CacheL2WayStr.Text = string.Format("+ {0} x {1} MB + {1} MB", cpu.ECores / 4, cpu.SmallL2CacheSize / (1024) / (1024));
                                }
                                else
                                {
                                    CacheL2WayStr.Text = string.Format("+ {0} x {2} MB + {1} x {2} MB", cpu.ECores / 4, cpu.LP_ECores / 4, cpu.SmallL2CacheSize / (1024) / (1024));
                                }
                            }
                        }
                        else if (cpu.SmallL2CacheSize >= 1024 * 1024)
                        {
                            // Without LP cores, the whole-MB test picks between "+ n x S MB" and
                            // "+ n x S KB", where n = SmallCores / 4.
                            if (cpu.LP_ECores == 0)
                            {
                                if ((cpu.SmallL2CacheSize / 1024) % 1024 == 0)
                                {
                                    CacheL2WayStr.Text = string.Format("+ {0} x {1} MB", cpu.SmallCores / 4, cpu.SmallL2CacheSize / (1024) / (1024));
                                }
                                else
                                {
                                    CacheL2WayStr.Text = string.Format("+ {0} x {1} KB", cpu.SmallCores / 4, cpu.SmallL2CacheSize / (1024));
                                }
                            }
                            else
                            {
                                // More than one LP group prints counts for both groups. Otherwise
                                // the LP part is added once without a count, again reusing format
                                // item 1 for the size.
                                if ((cpu.LP_ECores / 4) > 1)
                                {
                                    if ((cpu.SmallL2CacheSize / 1024) % 1024 == 0)
                                    {
                                        CacheL2WayStr.Text = string.Format("+ {0} x {2} MB + {1} x {2} MB", cpu.ECores / 4, cpu.LP_ECores / 4, cpu.SmallL2CacheSize / (1024) / (1024));
                                    }
                                    else
                                    {
                                        CacheL2WayStr.Text = string.Format("+ {0} x {2} KB + {1} x {2} KB", cpu.ECores / 4, cpu.LP_ECores / 4, cpu.SmallL2CacheSize / (1024));
                                    }
                                }
                                else
                                {
                                    if ((cpu.SmallL2CacheSize / 1024) % 1024 == 0)
                                    {
                                        CacheL2WayStr.Text = string.Format("+ {0} x {1} MB + {1} MB", cpu.ECores / 4, cpu.SmallL2CacheSize / (1024) / (1024));
                                    }
                                    else
                                    {
                                        CacheL2WayStr.Text = string.Format("+ {0} x {1} KB + {1} KB", cpu.ECores / 4, cpu.SmallL2CacheSize / (1024));
                                    }
                                }
                            }
                        }
                        else if (cpu.SmallL2CacheSize >= 1024)
                        {
                            // The KB-only range follows the same split as above, by whether LP
                            // cores exist and how many groups of four they form.
                            if (cpu.LP_ECores == 0)
                            {
                                CacheL2WayStr.Text = string.Format("+ {0} x {1} KB", cpu.SmallCores / 4, cpu.SmallL2CacheSize / (1024));
                            }
                            else
                            {
                                if ((cpu.LP_ECores / 4) > 1)
                                {
                                    CacheL2WayStr.Text = string.Format("+ {0} x {2} KB + {1} x {2} KB", cpu.ECores / 4, cpu.LP_ECores / 4, cpu.SmallL2CacheSize / (1024));
                                }
                                else
                                {
                                    CacheL2WayStr.Text = string.Format("+ {0} x {1} KB + {1} KB", cpu.ECores / 4, cpu.SmallL2CacheSize / (1024));
                                }
                            }
                        }
                        else
                        {
                            // Small-core L2 below 1024 bytes leaves the label blank.
                            CacheL2WayStr.Text = "";
                        }
                    }

                    // CACHE  3
                    if (cpu.L3CacheSize > 0)
                    {
                        // Same rule as the CPUID path: MB only when strictly above 1024 KB, with
                        // two decimals when not a whole MB.
                        if (cpu.L3CacheSize / 1024 > 1024)
                        {
                            if (cpu.L3CacheSize % (1024 * 1024) == 0)
                            {
                                CacheL3SizeStr.Text = string.Format("{0} MB", cpu.L3CacheSize / (1024 * 1024));
                            }
                            else
                            {
                                CacheL3SizeStr.Text = string.Format("{0:0.00} MB", ((float)cpu.L3CacheSize / (1024 * 1024)));
                            }
                        }
                        else
                        {
                            CacheL3SizeStr.Text = string.Format("{0} KB", (cpu.L3CacheSize / 1024));
                        }
                    }
                    else
                    {
                        CacheL3SizeStr.Text = "";
                    }

                    // The cpu object supplies no L3 associativity here, so the label is always
                    // cleared.
                    CacheL3WayStr.Text = "";
                }

            }
            // AMD CPU Parameter
            else
            {
                // right-bottom panel
                TDP = cpu.GetTDP();

                // On AMD the TDP comes from the cpu object. A non-positive value hides both the
                // caption and the value, instead of only blanking the value as on Intel.
                if (TDP > 0)
                {
                    CPUinfoTDP.Text = string.Format("{0}W", TDP);
                }
                else
                {
                    CPUinfoTDP.Text = "";
                    cpupage.CPUinfoTDPStr.Visibility = cpupage.CPUinfoTDP.Visibility = Visibility.Hidden;
                }

                //CPU Cores
                int n = 1;
                // The allocated buffer is replaced at once by the array each callCPUID returns.
                byte[] cpuid = new byte[16];
                cpuid = WinIO.callCPUID(0x80000008u);
                // Byte 8 of leaf 0x80000008, plus one, is taken as the logical thread count. cores
                // starts equal to threads.
                cores = threads = (int)cpuid[8] + 1;
                cpuid = WinIO.callCPUID(0x80000001u);
                // If bit 0x40 of byte 10 of leaf 0x80000001 is set, byte 5 of leaf 0x8000001E plus
                // one gives threads per core. Example: byte 8 = 15 and byte 5 = 1 give 16 threads
                // and 16 / 2 = 8 cores. When the bit is clear, n stays 1 and cores equals threads.
                if ((cpuid[10] & 0x40) == 0x40)
                {
                    cpuid = WinIO.callCPUID(0x8000001Eu);
                    n = (int)cpuid[5] + 1;
                }
                if (n > 1)
                    cores /= n;

                if (cores > 0)
                {
                    CPUinfoCores.Text = cores.ToString();
                }
                else
                {
                    CPUinfoCores.Text = "";
                }


                // Threads
                if (threads > 0)
                {
                    CPUinfoThreads.Text = threads.ToString();
                }
                else
                {
                    CPUinfoThreads.Text = "";
                }

                // CACHE
                uint L1DWay = 0, L1DSize = 0, L1IWay = 0, L1ISize = 0, L2Way = 0, L2Size = 0, L3Size = 0;

                // The L1 values are single bytes taken straight from fixed positions of leaf
                // 0x80000005. Sizes are already in KB, so there is no division here, unlike the
                // Intel path.
                cpuid = WinIO.callCPUID(0x80000005u);

                L1DWay = cpuid[10];
                L1DSize = cpuid[11];
                L1IWay = cpuid[14];
                L1ISize = cpuid[15];

                // Like Intel, each L1 size is shown per core. A zero byte leaves the label blank.
                if (L1DSize > 0)
                {
                    CacheL1DataSizeStr.Text = string.Format("{0} x {1} KB", cores, L1DSize);
                }
                else
                {
                    CacheL1DataSizeStr.Text = "";
                }

                if (L1DWay > 0)
                {
                    CacheL1DataWayStr.Text = string.Format("{0}-way", L1DWay);
                }
                else
                {
                    CacheL1DataWayStr.Text = "";
                }

                if (L1ISize > 0)
                {
                    CacheL1InstSizeStr.Text = string.Format("{0} x {1} KB", cores, L1ISize);
                }
                else
                {
                    CacheL1InstSizeStr.Text = "";
                }

                if (L1IWay > 0)
                {
                    CacheL1InstWayStr.Text = string.Format("{0}-way", L1IWay);
                }
                else
                {
                    CacheL1InstWayStr.Text = "";
                }

                // The L2 size is a 16-bit little-endian KB count from bytes 10–11. The L3 value
                // from bytes 14–15 is shifted right by 2 and multiplied by 512 to give KB.
                // Example: bytes 14–15 = 0x0100 (256) give 64 × 512 = 32768 KB, shown as "32 MB".
                cpuid = WinIO.callCPUID(0x80000006u);

                L2Size = cpuid[10] + ((uint)cpuid[11] << 8);
                L3Size = ((uint)(cpuid[14] + ((uint)cpuid[15] << 8)) >> 2) * 512;

                // Written without a zero check, so an L2 field of 0 shows "cores x 0 KB".
                CacheL2SizeStr.Text = string.Format("{0} x {1} KB", cores, L2Size);

                L2Way = 0;
                // The high nibble of byte 9 is turned into a way count by this table. Codes not
                // listed, including 0xF, leave L2Way at 0, which blanks the label below.
                switch ((cpuid[9] & 0xF0) >> 4)
                {
                    case 0x1:
                        L2Way = 1;
                        break;
                    case 0x2:
                        L2Way = 2;
                        break;
                    case 0x4:
                        L2Way = 4;
                        break;
                    case 0x6:
                        L2Way = 8;
                        break;
                    case 0x8:
                        L2Way = 16;
                        break;
                    case 0xA:
                        L2Way = 32;
                        break;
                    case 0xB:
                        L2Way = 48;
                        break;
                    case 0xC:
                        L2Way = 64;
                        break;
                    case 0xD:
                        L2Way = 96;
                        break;
                    case 0xE:
                        L2Way = 128;
                        break;
                    default:	//0xF
                        break;
                }

                if (L2Way > 0)
                {
                    CacheL2WayStr.Text = string.Format("{0}-way", L2Way);
                }
                else
                {
                    CacheL2WayStr.Text = "";
                }


                CPUID_EAX8000001D instruction = new CPUID_EAX8000001D();
                instruction.Invoke(3, cpuid);

                // L3Size here is in KB, so MB is used when it is strictly above 1024, and exactly
                // 1024 shows as "1024 KB". Example: 49152 gives "48 MB".
                if (L3Size > 0)
                {
                    if (L3Size > 1024)
                    {
                        if (L3Size % 1024 == 0)
                        {
                            CacheL3SizeStr.Text = string.Format("{0} MB", L3Size / 1024);
                        }
                        else
                        {
                            CacheL3SizeStr.Text = string.Format("{0:0.00} MB", ((float)L3Size / 1024));
                        }
                    }
                    else
                    {
                        CacheL3SizeStr.Text = string.Format("{0} KB", L3Size);
                    }
                }
                else
                {
                    CacheL3SizeStr.Text = "";
                }
            }

            // now cpudata class
            if (cpu.PCores == 0)
            {
                // Parts without separate performance cores get PCores = Cores. The row-building
                // loops below size their arrays and loops on PCores, so they still create one row
                // per core.
                cpu.PCores = cpu.Cores;
            }


            // if this feature isn't supported, hide the over-clock panel
            if (Features.OCSupport == false)
            {
                // Without overclock support, the grid gets a fixed height of 300 and no ratio rows
                // are built.
                CPUGrid.Height = 300;
            }
            else
            {
                // size the grid to the number of core rows
                if (OC_LOCK == false)
                {
                    // Grid height grows by 27 per core and cluster row, but only above four rows.
                    // Example: 8 P-cores and 2 clusters give Margin.Top + CoreStrTop + 270 + 155.
                    // Four or fewer rows use a fixed 342.
                    uint PlusPCoreCount = cpu.PCores + cpu.ECoresClusters;

                    if (PlusPCoreCount <= 4)
                    {
                        CPUGrid.Height = 342;
                    }
                    else
                    {
                        CPUGrid.Height = CPUSettingCanvas.Margin.Top + CoreStrTop + PlusPCoreCount * 27 + 155;
                    }

                    double SliderTickness = 21;

                    // Five slider heights (105) plus 41 are subtracted, so tailY = height - 146.
                    // That is the same offset used for the cache canvas in the locked case at the
                    // end.
                    tailY = (int)CPUGrid.Height - (int)(SliderTickness * 5) - 41;
                }

                Features.GetBCLKCFG();

                // When per-core display is off, the grid uses a fixed height with tailY 88 above
                // its bottom (254), and no rows are built.
                if (Features.NoDispayPerCore)
                {
                    CPUGrid.Height = 342;
                    tailY = (int)CPUGrid.Height - 88;
                }
                else
                {
                    // get the cur ratio of 4 pcores and all-core and 4 ecores
                    CoreRatioChanged = (uint[])cpu.CoreRatioMax.Clone();
                    // The max ratios are copied with Clone, so editing the "Changed" arrays never
                    // writes into the cpu object's arrays. The copies are taken before
                    // SetStructCoreRatio runs, so they hold the values from before that call. The
                    // all-core value starts from core 0's max.
                    ECoreClusterRatioChanged = (uint[])cpu.ECoreClusterRatioMax.Clone();
                    AllCoreRatioChanged = CoreRatioChanged[0];

                    // reacquire it from cpu & acpi table
                    cpu.SetStructCoreRatio(true);

                    // The BCLK slider is set after SetStructCoreRatio, so it shows
                    // cpu.BCLKBIOSsetting as it stands after that call.
                    BCLKslider.Value = cpu.BCLKBIOSsetting;

                    // Core label
                    CoreStrtxtblock = new TextBlock[cpu.PCores];
                    // Ratio Text box
                    CoreRatiobox = new TextBox[cpu.PCores];
                    // Ratio Slider ;
                    CoreRatioslider = new Slider[cpu.PCores];
                    // All four P-core arrays have PCores entries. Branches that skip a control
                    // type leave those slots null, e.g. the AMD per-core branch never creates
                    // boxes or sliders.
                    CoreActtxtblock = new TextBlock[cpu.PCores];
                                                                                                    
                    // The cluster arrays have ECoresClusters entries and are filled in the loop
                    // after the P-core branches, whichever P-core branch ran.
                    ECoreClusterStrtxtblock = new TextBlock[cpu.ECoresClusters];
                    ECoreClusterRatiobox = new TextBox[cpu.ECoresClusters];
                    ECoreClusterRatioslider = new Slider[cpu.ECoresClusters];

                    if (Features.SupportPerCoreMode)
                    {
                        if (Features.IsAMD == false)
                        {
                            // The Intel per-core mode gets an "All Performance Cores" row at the
                            // first row position. It is created hidden (below) and overlaps
                            // Performance Core 0, which sits at the same top.
                            AllCoreStrtxtblock = new TextBlock();
                            AllCoreStrtxtblock.Name = string.Format("AllCoreStr");
                            AllCoreStrtxtblock.Text = string.Format("All Performance Cores");
                            AllCoreStrtxtblock.FontStyle = FontStyles.Normal;
                            AllCoreStrtxtblock.FontFamily = new FontFamily("Calibri");
                            AllCoreStrtxtblock.FontSize = 16;
                            AllCoreStrtxtblock.Height = 19;
                            AllCoreStrtxtblock.Foreground = new SolidColorBrush(Colors.White);
                            AllCoreStrtxtblock.Background = new SolidColorBrush(Colors.Transparent);
                            AllCoreStrtxtblock.TextAlignment = TextAlignment.Left;
                            AllCoreStrtxtblock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            AllCoreStrtxtblock.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            Canvas.SetLeft(AllCoreStrtxtblock, 11);
                            Canvas.SetTop(AllCoreStrtxtblock, CoreStrTop);
                            AllCoreRatioslider = new Slider();
                            AllCoreRatioslider.Name = string.Format("AllCoreRatioSlider");

                            AllCoreRatioslider.Focusable = false;
                            // 35 and the 8–99 range are only starting values. The canvas pass at
                            // the end replaces them with CoreRatioRange[0] and
                            // AllCoreRatioChanged.
                            AllCoreRatioslider.Value = 35;
                            AllCoreRatioslider.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            AllCoreRatioslider.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            AllCoreRatioslider.Width = 130;
                            AllCoreRatioslider.TickFrequency = 1;
                            AllCoreRatioslider.Minimum = 8;
                            AllCoreRatioslider.Maximum = 99;
                            AllCoreRatioslider.SmallChange = 1;
                            AllCoreRatioslider.LargeChange = 1;
                            AllCoreRatioslider.IsSnapToTickEnabled = true;

                            Canvas.SetLeft(AllCoreRatioslider, 195);
                            Canvas.SetTop(AllCoreRatioslider, CoreStrTop - 7);

                            AllCoreRatiobox = new TextBox();
                            AllCoreRatiobox.Name = string.Format("AllCoreRatiotextBox");
                            AllCoreRatiobox.FontStyle = FontStyles.Normal;
                            AllCoreRatiobox.FontFamily = new FontFamily("Calibri");
                            AllCoreRatiobox.FontSize = 16;
                            AllCoreRatiobox.Foreground = new SolidColorBrush(Colors.White);
                            AllCoreRatiobox.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x4D, 0x4D, 0x4D));
                            AllCoreRatiobox.TextAlignment = TextAlignment.Center;
                            AllCoreRatiobox.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            AllCoreRatiobox.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            AllCoreRatiobox.TextWrapping = TextWrapping.Wrap;
                            AllCoreRatiobox.Width = 30;
                            AllCoreRatiobox.Height = 20;
                            AllCoreRatiobox.BorderThickness = new Thickness(0);
                            AllCoreRatiobox.MaxLength = 2;
                            Canvas.SetLeft(AllCoreRatiobox, 161);
                            Canvas.SetTop(AllCoreRatiobox, CoreStrTop);

                            // The text box Text is bound two-way to the slider's Value. "{0:##}"
                            // shows whole numbers and prints nothing for 0. With the LostFocus
                            // trigger, typed digits reach the slider only when the box loses
                            // focus. The slider then keeps the value inside its Minimum–Maximum
                            // range. MaxLength 2 limits input to two digits.
                            Binding ABinding = new Binding("Value");
                            ABinding.Source = AllCoreRatioslider;
                            ABinding.StringFormat = "{0:##}";
                            ABinding.Mode = BindingMode.TwoWay;
                            ABinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                            AllCoreRatiobox.SetBinding(TextBox.TextProperty, ABinding);
                            AllCoreRatiobox.GotFocus += new RoutedEventHandler(textBox_GotFocus);
                            AllCoreRatiobox.PreviewKeyDown += new KeyEventHandler(RatiotextBox_KeyDown);

                            // The all-core row starts hidden. The combo box below starts on "Per
                            // Core", which matches this.
                            AllCoreStrtxtblock.Visibility = AllCoreRatioslider.Visibility = AllCoreRatiobox.Visibility = Visibility.Hidden;

                            CPUSettingCanvas.Children.Add(AllCoreStrtxtblock);
                            CPUSettingCanvas.Children.Add(AllCoreRatiobox);
                            CPUSettingCanvas.Children.Add(AllCoreRatioslider);

                            GroupCoreStr = new TextBlock();
                            GroupCoreStr.FontStyle = FontStyles.Normal;
                            GroupCoreStr.FontSize = 16;
                            GroupCoreStr.FontFamily = new FontFamily("Calibri");
                            GroupCoreStr.Text = "Performance Core Setting";
                            GroupCoreStr.TextAlignment = TextAlignment.Left;
                            GroupCoreStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            GroupCoreStr.Foreground = new SolidColorBrush(Colors.White);
                            GroupCoreStr.Background = new SolidColorBrush(Colors.Transparent);
                            Canvas.SetLeft(GroupCoreStr, 11);
                            Canvas.SetTop(GroupCoreStr, CoreStrTop - 50);

                            // The "All Cores"/"Per Core" selector sits 50 pixels above the first
                            // row. The dropdown uses a virtualizing stack panel as its items
                            // panel.
                            GroupCoreBox = new MiscLIB.MyComboBox();
                            GroupCoreBox.FontStyle = FontStyles.Normal;
                            GroupCoreBox.FontFamily = new FontFamily("Calibri");
                            GroupCoreBox.FontSize = 13;
                            GroupCoreBox.Foreground = new SolidColorBrush(Colors.White);
                            GroupCoreBox.Background = new SolidColorBrush(Colors.Black);
                            GroupCoreBox.Width = 77;
                            GroupCoreBox.Height = 24;
                            GroupCoreBox.MaxDropDownHeight = 114;
                            GroupCoreBox.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(
                                    typeof(VirtualizingStackPanel)));
                            Canvas.SetLeft(GroupCoreBox, 183);
                            Canvas.SetTop(GroupCoreBox, CoreStrTop - 50);
                            GroupCoreBox.Items.Add("All Cores");
                            GroupCoreBox.Items.Add("Per Core");
                            // Selection is set to "Per Core" and stored in
                            // GroupCoreBoxSelectedIndex before SelectionChanged is attached, so
                            // this first assignment does not run GroupCoreBox_SelectionChanged.
                            GroupCoreBox.SelectedIndex = GroupCoreBoxSelectedIndex = 1;

                            cpupage.CPUSettingCanvas.Children.Add(GroupCoreStr);
                            cpupage.CPUSettingCanvas.Children.Add(GroupCoreBox);

                            GroupCoreBox.SelectionChanged += new SelectionChangedEventHandler(GroupCoreBox_SelectionChanged);

                            // One row per P-core, numbered from 0. Each row is 27 pixels below the
                            // previous one. The names CoreStr{i}, CoreRatioSlider{i} and
                            // CoreRatiotextBox{i} are what the canvas pass at the end matches on.
                            for (int _coreno = 0; _coreno < cpu.PCores; _coreno++)
                            {
                                CoreStrtxtblock[_coreno] = new TextBlock();
                                CoreStrtxtblock[_coreno].Name = string.Format("CoreStr{0}", _coreno);
                                CoreStrtxtblock[_coreno].Text = string.Format("Performance Core {0}", _coreno);
                                CoreStrtxtblock[_coreno].FontStyle = FontStyles.Normal;
                                CoreStrtxtblock[_coreno].FontFamily = new FontFamily("Calibri");
                                CoreStrtxtblock[_coreno].FontSize = 16;
                                CoreStrtxtblock[_coreno].Height = 19;
                                CoreStrtxtblock[_coreno].Foreground = new SolidColorBrush(Colors.White);
                                CoreStrtxtblock[_coreno].Background = new SolidColorBrush(Colors.Transparent);
                                CoreStrtxtblock[_coreno].TextAlignment = TextAlignment.Left;
                                CoreStrtxtblock[_coreno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                CoreStrtxtblock[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                Canvas.SetLeft(CoreStrtxtblock[_coreno], 11);
                                Canvas.SetTop(CoreStrtxtblock[_coreno], CoreStrTop + _coreno * 27);

                                CoreRatioslider[_coreno] = new Slider();
                                CoreRatioslider[_coreno].Name = string.Format("CoreRatioSlider{0}", _coreno);

                                CoreRatioslider[_coreno].Focusable = false;
                                CoreRatioslider[_coreno].Value = 35;
                                CoreRatioslider[_coreno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                CoreRatioslider[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                CoreRatioslider[_coreno].Width = 130;
                                CoreRatioslider[_coreno].TickFrequency = 1;
                                CoreRatioslider[_coreno].Minimum = 8;
                                CoreRatioslider[_coreno].Maximum = 99;
                                CoreRatioslider[_coreno].SmallChange = 1;
                                CoreRatioslider[_coreno].LargeChange = 1;
                                CoreRatioslider[_coreno].IsSnapToTickEnabled = true;

                                Canvas.SetLeft(CoreRatioslider[_coreno], 195);
                                // Sliders sit 7 pixels higher than their label and box, so the
                                // taller slider lines up with the 19–20 pixel text.
                                Canvas.SetTop(CoreRatioslider[_coreno], CoreStrTop - 7 + _coreno * 27);

                                CoreRatiobox[_coreno] = new TextBox();
                                CoreRatiobox[_coreno].Name = string.Format("CoreRatiotextBox{0}", _coreno);
                                CoreRatiobox[_coreno].FontStyle = FontStyles.Normal;
                                CoreRatiobox[_coreno].FontFamily = new FontFamily("Calibri");
                                CoreRatiobox[_coreno].FontSize = 16;
                                CoreRatiobox[_coreno].Foreground = new SolidColorBrush(Colors.White);
                                CoreRatiobox[_coreno].Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x4D, 0x4D, 0x4D));
                                CoreRatiobox[_coreno].TextAlignment = TextAlignment.Center;
                                CoreRatiobox[_coreno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                CoreRatiobox[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                CoreRatiobox[_coreno].TextWrapping = TextWrapping.Wrap;
                                CoreRatiobox[_coreno].Width = 30;
                                CoreRatiobox[_coreno].Height = 20;
                                CoreRatiobox[_coreno].BorderThickness = new Thickness(0);
                                CoreRatiobox[_coreno].MaxLength = 2;
                                Canvas.SetLeft(CoreRatiobox[_coreno], 161);
                                Canvas.SetTop(CoreRatiobox[_coreno], CoreStrTop + _coreno * 27);

                                Binding TestBinding = new Binding("Value");
                                TestBinding.Source = CoreRatioslider[_coreno];
                                TestBinding.StringFormat = "{0:##}";
                                TestBinding.Mode = BindingMode.TwoWay;
                                TestBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                                CoreRatiobox[_coreno].SetBinding(TextBox.TextProperty, TestBinding);
                                CoreRatiobox[_coreno].GotFocus += new RoutedEventHandler(textBox_GotFocus);
                                CoreRatiobox[_coreno].PreviewKeyDown += new KeyEventHandler(RatiotextBox_KeyDown);

                                // When locked, rows are still built and added but disabled, so the
                                // layout matches the unlocked case.
                                if (OC_LOCK == true)
                                {
                                    CoreStrtxtblock[_coreno].IsEnabled = false;
                                    CoreRatiobox[_coreno].IsEnabled = false;
                                    CoreRatioslider[_coreno].IsEnabled = false;
                                }

                                cpupage.CPUSettingCanvas.Children.Add(CoreStrtxtblock[_coreno]);
                                cpupage.CPUSettingCanvas.Children.Add(CoreRatiobox[_coreno]);
                                cpupage.CPUSettingCanvas.Children.Add(CoreRatioslider[_coreno]);
                            }
                        }
                        else
                        {
                            // With the multiplier heading hidden, rows start at 16 and the tail
                            // moves up 43 pixels. This assignment changes CoreStrTop for
                            // everything placed after it.
                            if (CoreMultipliersStr.Visibility == Visibility.Hidden)
                            {
                                CoreStrTop = 16;
                                tailY = tailY - 43;
                            }

                            for (int _coreno = 0; _coreno < cpu.PCores; _coreno++)
                            {
                                CoreStrtxtblock[_coreno] = new TextBlock();
                                CoreStrtxtblock[_coreno].Name = string.Format("CoreStr{0}", _coreno);
                                // "{0,2}" pads the index to two characters. Together with the
                                // fixed-width font, right alignment and width 70, this keeps "Core
                                // 9" and "Core 10" lined up.
                                CoreStrtxtblock[_coreno].Text = string.Format("Core {0,2}", _coreno);
                                CoreStrtxtblock[_coreno].FontStyle = FontStyles.Normal;
                                CoreStrtxtblock[_coreno].FontFamily = new FontFamily("Consolas");
                                CoreStrtxtblock[_coreno].FontSize = 16;
                                CoreStrtxtblock[_coreno].Height = 19;
                                CoreStrtxtblock[_coreno].Width = 70;
                                CoreStrtxtblock[_coreno].Foreground = new SolidColorBrush(Colors.White);
                                CoreStrtxtblock[_coreno].Background = new SolidColorBrush(Colors.Transparent);
                                CoreStrtxtblock[_coreno].TextAlignment = TextAlignment.Right;
                                CoreStrtxtblock[_coreno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                CoreStrtxtblock[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                Canvas.SetLeft(CoreStrtxtblock[_coreno], 11);
                                Canvas.SetTop(CoreStrtxtblock[_coreno], CoreStrTop + _coreno * 27);

                                CoreActtxtblock[_coreno] = new TextBlock();
                                CoreActtxtblock[_coreno].Name = string.Format("CoreAct{0}", _coreno);
                                CoreActtxtblock[_coreno].FontStyle = FontStyles.Normal;
                                CoreActtxtblock[_coreno].FontFamily = new FontFamily("Calibri");
                                CoreActtxtblock[_coreno].FontSize = 16;
                                CoreActtxtblock[_coreno].Height = 19;
                                CoreActtxtblock[_coreno].Foreground = new SolidColorBrush(Colors.White);
                                CoreActtxtblock[_coreno].Background = new SolidColorBrush(Colors.Transparent);
                                CoreActtxtblock[_coreno].TextAlignment = TextAlignment.Left;
                                CoreActtxtblock[_coreno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                CoreActtxtblock[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                Canvas.SetLeft(CoreActtxtblock[_coreno], 87);
                                Canvas.SetTop(CoreActtxtblock[_coreno], CoreStrTop + _coreno * 27);

                                // Each row's text comes from three cpu properties through one
                                // converter. The core index is passed as ConverterParameter so the
                                // converter can pick this core's entry. Any change notification on
                                // CoreFrequency, EffectiveFrequency or CoreState refreshes the
                                // row.
                                MultiBinding ActBinding = new MultiBinding();
                                ActBinding.Converter = effectivefrequencyconverter;
                                ActBinding.ConverterParameter = _coreno;
                                ActBinding.Bindings.Add(new Binding()
                                {
                                    Path = new PropertyPath("CoreFrequency"),
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                    Mode = BindingMode.OneWay,
                                    Source = cpu
                                });
                                ActBinding.Bindings.Add(new Binding()
                                {
                                    Path = new PropertyPath("EffectiveFrequency"),
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                    Mode = BindingMode.OneWay,
                                    Source = cpu
                                });
                                ActBinding.Bindings.Add(new Binding()
                                {
                                    Path = new PropertyPath("CoreState"),
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                    Mode = BindingMode.OneWay,
                                    Source = cpu
                                });
                                BindingOperations.SetBinding(CoreActtxtblock[_coreno], TextBlock.TextProperty, ActBinding);

                                // This branch has no ratio slider or box, so locking disables only
                                // the two text blocks.
                                if (OC_LOCK == true)
                                {
                                    CoreStrtxtblock[_coreno].IsEnabled = false;
                                    CoreActtxtblock[_coreno].IsEnabled = false;
                                }

                                cpupage.CPUSettingCanvas.Children.Add(CoreStrtxtblock[_coreno]);
                                cpupage.CPUSettingCanvas.Children.Add(CoreActtxtblock[_coreno]);
                            }
                        }
                    }
                    else
                    {
                        // Used when per-core mode is not supported. Each row is a ratio slider
                        // either for a single core or for an active-core count, depending on
                        // IsPerCoreMode.
                        for (int _coreno = 0; _coreno < cpu.PCores; _coreno++)
                        {
                            CoreStrtxtblock[_coreno] = new TextBlock();
                            // The label name is one-based (CoreStr1 for row 0), while the box,
                            // slider and CoreAct names are zero-based. The canvas pass reads the
                            // label's number as its index.
                            CoreStrtxtblock[_coreno].Name = string.Format("CoreStr{0}", _coreno + 1);
                            // In active-core mode, row 0 reads "1 Active Cores", so row i holds
                            // the limit for i + 1 active cores.
                            if (Features.IsPerCoreMode)
                            {
                                CoreStrtxtblock[_coreno].Text = string.Format("Core {0} Max Ratio", _coreno);
                            }
                            else
                            {
                                CoreStrtxtblock[_coreno].Text = string.Format("{0} Active Cores", _coreno + 1);
                            }
                            CoreStrtxtblock[_coreno].FontStyle = FontStyles.Normal;
                            CoreStrtxtblock[_coreno].FontFamily = new FontFamily("Calibri");
                            CoreStrtxtblock[_coreno].FontSize = 16;
                            CoreStrtxtblock[_coreno].Height = 19;
                            CoreStrtxtblock[_coreno].Foreground = new SolidColorBrush(Colors.White);
                            CoreStrtxtblock[_coreno].Background = new SolidColorBrush(Colors.Transparent);
                            CoreStrtxtblock[_coreno].TextAlignment = TextAlignment.Left;
                            CoreStrtxtblock[_coreno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CoreStrtxtblock[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            Canvas.SetLeft(CoreStrtxtblock[_coreno], 11);
                            Canvas.SetTop(CoreStrtxtblock[_coreno], CoreStrTop + _coreno * 27);

                            CoreRatioslider[_coreno] = new Slider();
                            CoreRatioslider[_coreno].Name = string.Format("CoreRatioSlider{0}", _coreno);

                            CoreRatioslider[_coreno].Focusable = false;
                            CoreRatioslider[_coreno].Value = 35;
                            CoreRatioslider[_coreno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CoreRatioslider[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            // This layout is narrower than the per-core one: slider width 120 at
                            // left 155, and box at 126. This leaves room for the CoreAct text at
                            // 280.
                            CoreRatioslider[_coreno].Width = 120;
                            CoreRatioslider[_coreno].TickFrequency = 1;
                            CoreRatioslider[_coreno].Minimum = 8;
                            CoreRatioslider[_coreno].Maximum = 99;
                            CoreRatioslider[_coreno].SmallChange = 1;
                            CoreRatioslider[_coreno].LargeChange = 1;
                            CoreRatioslider[_coreno].IsSnapToTickEnabled = true;
                            
                            Canvas.SetLeft(CoreRatioslider[_coreno], 155);
                            Canvas.SetTop(CoreRatioslider[_coreno], CoreStrTop - 7 + _coreno * 27);

                            CoreRatiobox[_coreno] = new TextBox();
                            CoreRatiobox[_coreno].Name = string.Format("CoreRatiotextBox{0}", _coreno);
                            CoreRatiobox[_coreno].FontStyle = FontStyles.Normal;
                            CoreRatiobox[_coreno].FontFamily = new FontFamily("Calibri");
                            CoreRatiobox[_coreno].FontSize = 16;
                            CoreRatiobox[_coreno].Foreground = new SolidColorBrush(Colors.White);
                            CoreRatiobox[_coreno].Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x4D, 0x4D, 0x4D));
                            CoreRatiobox[_coreno].TextAlignment = TextAlignment.Center;
                            CoreRatiobox[_coreno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            CoreRatiobox[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            CoreRatiobox[_coreno].TextWrapping = TextWrapping.Wrap;
                            CoreRatiobox[_coreno].Width = 30;
                            CoreRatiobox[_coreno].Height = 20;
                            CoreRatiobox[_coreno].BorderThickness = new Thickness(0);
                            CoreRatiobox[_coreno].MaxLength = 2;
                            Canvas.SetLeft(CoreRatiobox[_coreno], 126);
                            Canvas.SetTop(CoreRatiobox[_coreno], CoreStrTop + _coreno * 27);

                            Binding TestBinding = new Binding("Value");
                            TestBinding.Source = CoreRatioslider[_coreno];
                            TestBinding.StringFormat = "{0:##}";
                            TestBinding.Mode = BindingMode.TwoWay;
                            TestBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                            CoreRatiobox[_coreno].SetBinding(TextBox.TextProperty, TestBinding);
                            CoreRatiobox[_coreno].GotFocus += new RoutedEventHandler(textBox_GotFocus);
                            CoreRatiobox[_coreno].PreviewKeyDown += new KeyEventHandler(RatiotextBox_KeyDown);

                            CoreActtxtblock[_coreno] = new TextBlock();
                            CoreActtxtblock[_coreno].Name = string.Format("CoreAct{0}", _coreno);
                            CoreActtxtblock[_coreno].FontStyle = FontStyles.Normal;
                            CoreActtxtblock[_coreno].FontFamily = new FontFamily("Calibri");
                            CoreActtxtblock[_coreno].FontSize = 12;
                            CoreActtxtblock[_coreno].Height = 19;
                            CoreActtxtblock[_coreno].Foreground = new SolidColorBrush(Colors.White);
                            CoreActtxtblock[_coreno].Background = new SolidColorBrush(Colors.Transparent);
                            CoreActtxtblock[_coreno].TextAlignment = TextAlignment.Left;
                            CoreActtxtblock[_coreno].HorizontalAlignment = HorizontalAlignment.Left;
                            CoreActtxtblock[_coreno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            Canvas.SetLeft(CoreActtxtblock[_coreno], 280);
                            Canvas.SetTop(CoreActtxtblock[_coreno], CoreStrTop + _coreno * 27);
                            // The CoreAct text follows its own row's slider one-way, through
                            // coreactconverter, and updates as the slider moves.
                            Binding ActBinding = new Binding("Value");
                            ActBinding.Source = CoreRatioslider[_coreno];
                            ActBinding.Mode = BindingMode.OneWay;
                            ActBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                            ActBinding.Converter = coreactconverter;
                            CoreActtxtblock[_coreno].SetBinding(TextBlock.TextProperty, ActBinding);

                            // The names are registered in the page's name scope so they can be
                            // looked up by name. This is also why a second run of this method
                            // would fail on duplicate names.
                            cpupage.RegisterName(CoreStrtxtblock[_coreno].Name, CoreStrtxtblock[_coreno]);
                            cpupage.RegisterName(CoreRatiobox[_coreno].Name, CoreRatiobox[_coreno]);
                            cpupage.RegisterName(CoreRatioslider[_coreno].Name, CoreRatioslider[_coreno]);
                            cpupage.RegisterName(CoreActtxtblock[_coreno].Name, CoreActtxtblock[_coreno]);

                            if (OC_LOCK == true)
                            {
                                CoreStrtxtblock[_coreno].IsEnabled = false;
                                CoreRatiobox[_coreno].IsEnabled = false;
                                CoreRatioslider[_coreno].IsEnabled = false;
                                CoreActtxtblock[_coreno].IsEnabled = false;
                            }

                            // With NewActiveCore, the slider rows are still created and registered
                            // but hidden and never added to the canvas. The combo-box grid below
                            // replaces them.
                            if (Features.NewActiveCore)
                            {
                                CoreStrtxtblock[_coreno].Visibility = Visibility.Hidden;
                                CoreRatiobox[_coreno].Visibility = Visibility.Hidden;
                                CoreRatioslider[_coreno].Visibility = Visibility.Hidden;
                                CoreActtxtblock[_coreno].Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                cpupage.CPUSettingCanvas.Children.Add(CoreStrtxtblock[_coreno]);
                                cpupage.CPUSettingCanvas.Children.Add(CoreRatiobox[_coreno]);
                                cpupage.CPUSettingCanvas.Children.Add(CoreRatioslider[_coreno]);
                                cpupage.CPUSettingCanvas.Children.Add(CoreActtxtblock[_coreno]);
                            }
                        }

                        if (Features.NewActiveCore)
                        {
                            TextBlock CPURatio = new TextBlock();
                            // SetResourceReference makes the header text follow the "CPU_Ratio"
                            // resource, so it updates if that resource is swapped.
                            CPURatio.SetResourceReference(TextBlock.TextProperty, "CPU_Ratio");
                            CPURatio.FontStyle = FontStyles.Normal;
                            CPURatio.FontFamily = new FontFamily("Calibri");
                            CPURatio.FontSize = 16;
                            CPURatio.Height = 19;
                            CPURatio.Foreground = new SolidColorBrush(Colors.White);
                            CPURatio.Background = new SolidColorBrush(Colors.Transparent);
                            CPURatio.TextAlignment = TextAlignment.Left;
                            CPURatio.HorizontalAlignment = HorizontalAlignment.Left;
                            CPURatio.VerticalAlignment = VerticalAlignment.Top;
                            Canvas.SetLeft(CPURatio, 32);
                            Canvas.SetTop(CPURatio, 5);
                            CPUSettingCanvas.Children.Add(CPURatio);

                            CPURatio = new TextBlock();
                            CPURatio.Text = "#";
                            CPURatio.FontStyle = FontStyles.Normal;
                            CPURatio.FontFamily = new FontFamily("Calibri");
                            CPURatio.FontSize = 16;
                            CPURatio.Height = 19;
                            CPURatio.Foreground = new SolidColorBrush(Colors.White);
                            CPURatio.Background = new SolidColorBrush(Colors.Transparent);
                            CPURatio.TextAlignment = TextAlignment.Left;
                            CPURatio.HorizontalAlignment = HorizontalAlignment.Left;
                            CPURatio.VerticalAlignment = VerticalAlignment.Top;
                            Canvas.SetLeft(CPURatio, 132);
                            Canvas.SetTop(CPURatio, 5);
                            CPUSettingCanvas.Children.Add(CPURatio);

                            CPURatio = new TextBlock();
                            CPURatio.SetResourceReference(TextBlock.TextProperty, "CPU_NumActiveCores");
                            CPURatio.FontStyle = FontStyles.Normal;
                            CPURatio.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                            CPURatio.FontSize = 16;
                            CPURatio.Height = 19;
                            CPURatio.Foreground = new SolidColorBrush(Colors.White);
                            CPURatio.Background = new SolidColorBrush(Colors.Transparent);
                            CPURatio.TextAlignment = TextAlignment.Left;
                            CPURatio.HorizontalAlignment = HorizontalAlignment.Left;
                            CPURatio.VerticalAlignment = VerticalAlignment.Top;
                            Canvas.SetLeft(CPURatio, 170);
                            Canvas.SetTop(CPURatio, 5);
                            CPUSettingCanvas.Children.Add(CPURatio);

                            Style LRCombox = FindResource("LRComboBoxStyle") as Style;
                            // An 8 × 3 grid: for each of eight groups, a ratio box, a "numbers"
                            // box and a "cores" box.
                            CoreButton = new MiscLIB.CoreControlComboBox[8, 3];

                            for (int index = 0; index < 8; ++index)
                            {
                                MiscLIB.CoreControlComboBox[] appendbox = new MiscLIB.CoreControlComboBox[3];

                                appendbox[0] = new MiscLIB.CoreControlComboBox();
                                appendbox[0].IsHiddenLeftArrow = appendbox[0].IsHiddenRightArrow = false;
                                appendbox[0].Style = LRCombox;
                                appendbox[0].Width = 75;
                                // The ratio box lists 8x to 99x, which is index 0 for ratio 8. The
                                // same 8–99 range as the sliders.
                                for (int j = 8; j <= 99; j++)
                                {
                                    appendbox[0].Items.Add(string.Format("{0}x", j));
                                }
                                appendbox[1] = new MiscLIB.CoreControlComboBox();
                                appendbox[1].IsHiddenLeftArrow = appendbox[1].IsHiddenRightArrow = false;
                                // The middle box keeps its left and right arrows but hides the
                                // dropdown arrow. The third box also hides its dropdown arrow and
                                // has grey text.
                                appendbox[1].IsHiddenDownArrow = true;
                                appendbox[1].Style = LRCombox;
                                appendbox[1].Width = 75;
                                appendbox[2] = new MiscLIB.CoreControlComboBox();
                                appendbox[2].IsHiddenDownArrow = true;
                                appendbox[2].Style = LRCombox;
                                appendbox[2].Width = 46;
                                appendbox[2].Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xAA, 0xAA, 0xAA));
                                // Both count boxes list 0 up to cpu.Cores inclusive, so an 8-core
                                // part gets nine entries, "0" to "8".
                                for (int j = 0; j <= cpu.Cores; j++)
                                {
                                    appendbox[1].Items.Add(string.Format("{0}", j));
                                    appendbox[2].Items.Add(string.Format("{0}", j));
                                }
                                appendbox[0].Name = string.Format("GroupRatio{0}", index);
                                appendbox[1].Name = string.Format("GroupNumbers{0}", index);
                                appendbox[2].Name = string.Format("GroupCores{0}", index);

                                // The columns are placed ratio at 12, numbers at 170 and cores at
                                // 112, so the cores box sits visually between the other two. Each
                                // row is 27 + 4 = 31 pixels below the last, starting at 26. Row 2
                                // is at 88.
                                int[] gridstep = new int[] { 12, 170, 112 };
                                for (int j = 0; j < 3; ++j)
                                {
                                    appendbox[j].Height = 27;
                                    appendbox[j].FontFamily = new FontFamily("Calibri");
                                    appendbox[j].FontSize = 16;
                                    appendbox[j].VerticalContentAlignment = VerticalAlignment.Center;
                                    appendbox[j].VerticalAlignment = VerticalAlignment.Center;
                                    CoreButton[index, j] = appendbox[j];

                                    Canvas.SetLeft(CoreButton[index, j], gridstep[j]);
                                    Canvas.SetTop(CoreButton[index, j], 26 + index * (appendbox[j].Height + 4));

                                    CPUSettingCanvas.Children.Add(CoreButton[index, j]);

                                    CoreButton[index, j].MouseLeftButtonUp += new MouseButtonEventHandler(CoreButton_Click);
                                }

                                // The binding path is cpu.rtStruct[index]. Each of the three
                                // converters picks out the part its column shows, and SelectedItem
                                // follows it one-way.
                                string coreno = string.Format("rtStruct[{0}]", index);
                                Binding convertbinding0 = new Binding()
                                {
                                    Source = cpu,
                                    Converter = rtconverter0,
                                    Path = new PropertyPath(coreno),
                                    Mode = BindingMode.OneWay,
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                };
                                Binding convertbinding1 = new Binding()
                                {
                                    Source = cpu,
                                    Converter = rtconverter1,
                                    Path = new PropertyPath(coreno),
                                    Mode = BindingMode.OneWay,
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                };
                                Binding convertbinding2 = new Binding()
                                {
                                    Source = cpu,
                                    Converter = rtconverter2,
                                    Path = new PropertyPath(coreno),
                                    Mode = BindingMode.OneWay,
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                };

                                CoreButton[index, 0].SetBinding(ComboBox.SelectedItemProperty, convertbinding0);
                                CoreButton[index, 1].SetBinding(ComboBox.SelectedItemProperty, convertbinding1);
                                CoreButton[index, 2].SetBinding(ComboBox.SelectedItemProperty, convertbinding2);
                            }
                            // Called once after all 24 boxes exist and are bound.
                            RefreshCoreButton();
                        }
                        else
                        {
                            Thickness threck = CPUCacheCanvas.Margin;
                            // The cache canvas moves below all P-core and cluster rows plus two
                            // spare rows. Example: CoreStrTop 60, 8 P-cores and 2 clusters give 60
                            // + 12 × 27 + 12 = 396. tailY then equals that top.
                            threck.Top = CoreStrTop + (cpu.PCores + cpu.ECoresClusters + 2) * 27 + 12;
                            CPUCacheCanvas.Margin = threck;
                            tailY = CPUCacheCanvas.Margin.Top;
                        }
                    }

                    // Cluster rows continue directly under the P-core rows at row PCores +
                    // cluster. Their names ECoreCluster…{n} are zero-based and are registered like
                    // the P-core rows.
                    for (int _eclusterno = 0; _eclusterno < cpu.ECoresClusters; _eclusterno++)
                    {
                        ECoreClusterStrtxtblock[_eclusterno] = new TextBlock();
                        ECoreClusterStrtxtblock[_eclusterno].Name = string.Format("ECoreClusterStr{0}", _eclusterno);
                        ECoreClusterStrtxtblock[_eclusterno].Text = string.Format("Cluster {0} Max Ratio", _eclusterno);
                        ECoreClusterStrtxtblock[_eclusterno].FontStyle = FontStyles.Normal;
                        ECoreClusterStrtxtblock[_eclusterno].FontFamily = new FontFamily("Calibri");
                        ECoreClusterStrtxtblock[_eclusterno].FontSize = 16;
                        ECoreClusterStrtxtblock[_eclusterno].Height = 19;
                        ECoreClusterStrtxtblock[_eclusterno].Foreground = new SolidColorBrush(Colors.White);
                        ECoreClusterStrtxtblock[_eclusterno].Background = new SolidColorBrush(Colors.Transparent);
                        ECoreClusterStrtxtblock[_eclusterno].TextAlignment = TextAlignment.Left;
                        ECoreClusterStrtxtblock[_eclusterno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        ECoreClusterStrtxtblock[_eclusterno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        Canvas.SetLeft(ECoreClusterStrtxtblock[_eclusterno], 11);
                        Canvas.SetTop(ECoreClusterStrtxtblock[_eclusterno], CoreStrTop + (cpu.PCores + (uint)_eclusterno) * 27);

                        cpupage.RegisterName(ECoreClusterStrtxtblock[_eclusterno].Name, ECoreClusterStrtxtblock[_eclusterno]);

                        ECoreClusterRatioslider[_eclusterno] = new Slider();
                        ECoreClusterRatioslider[_eclusterno].Name = string.Format("ECoreClusterRatioSlider{0}", _eclusterno);
                        ECoreClusterRatioslider[_eclusterno].Focusable = false;
                        ECoreClusterRatioslider[_eclusterno].Value = 35;
                        ECoreClusterRatioslider[_eclusterno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        ECoreClusterRatioslider[_eclusterno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        ECoreClusterRatioslider[_eclusterno].Width = 120;
                        ECoreClusterRatioslider[_eclusterno].TickFrequency = 1;
                        ECoreClusterRatioslider[_eclusterno].Minimum = 8;
                        ECoreClusterRatioslider[_eclusterno].Maximum = 99;
                        ECoreClusterRatioslider[_eclusterno].SmallChange = 1;
                        ECoreClusterRatioslider[_eclusterno].LargeChange = 1;
                        ECoreClusterRatioslider[_eclusterno].IsSnapToTickEnabled = true;

                        Canvas.SetLeft(ECoreClusterRatioslider[_eclusterno], 179);
                        Canvas.SetTop(ECoreClusterRatioslider[_eclusterno], CoreStrTop - 7 + (cpu.PCores + (uint)_eclusterno) * 27);

                        ECoreClusterRatiobox[_eclusterno] = new TextBox();
                        ECoreClusterRatiobox[_eclusterno].Name = string.Format("ECoreClusterRatiotextBox{0}", _eclusterno);
                        ECoreClusterRatiobox[_eclusterno].FontStyle = FontStyles.Normal;
                        ECoreClusterRatiobox[_eclusterno].FontFamily = new FontFamily("Calibri");
                        ECoreClusterRatiobox[_eclusterno].FontSize = 16;
                        ECoreClusterRatiobox[_eclusterno].Foreground = new SolidColorBrush(Colors.White);
                        ECoreClusterRatiobox[_eclusterno].Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x4D, 0x4D, 0x4D));
                        ECoreClusterRatiobox[_eclusterno].TextAlignment = TextAlignment.Center;
                        ECoreClusterRatiobox[_eclusterno].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        ECoreClusterRatiobox[_eclusterno].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        ECoreClusterRatiobox[_eclusterno].TextWrapping = TextWrapping.Wrap;
                        ECoreClusterRatiobox[_eclusterno].Width = 30;
                        ECoreClusterRatiobox[_eclusterno].Height = 20;
                        ECoreClusterRatiobox[_eclusterno].BorderThickness = new Thickness(0);
                        ECoreClusterRatiobox[_eclusterno].MaxLength = 2;
                        // Cluster boxes and sliders sit at 150 and 179, further right than the
                        // P-core rows in the 1031 branch.
                        Canvas.SetLeft(ECoreClusterRatiobox[_eclusterno], 150);
                        Canvas.SetTop(ECoreClusterRatiobox[_eclusterno], CoreStrTop + (cpu.PCores + (uint)_eclusterno) * 27);

                        // Same two-way text-to-slider binding as the P-core boxes, committed when
                        // the box loses focus.
                        Binding TestBinding = new Binding("Value");
                        TestBinding.Source = ECoreClusterRatioslider[_eclusterno];
                        TestBinding.StringFormat = "{0:##}";
                        TestBinding.Mode = BindingMode.TwoWay;
                        TestBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                        ECoreClusterRatiobox[_eclusterno].SetBinding(TextBox.TextProperty, TestBinding);
                        ECoreClusterRatiobox[_eclusterno].GotFocus += new RoutedEventHandler(textBox_GotFocus);
                        ECoreClusterRatiobox[_eclusterno].PreviewKeyDown += new KeyEventHandler(RatiotextBox_KeyDown);

                        // Locked clusters are built and added like unlocked ones but disabled.
                        if (OC_LOCK == true)
                        {
                            ECoreClusterStrtxtblock[_eclusterno].IsEnabled = false;
                            ECoreClusterRatiobox[_eclusterno].IsEnabled = false;
                            ECoreClusterRatioslider[_eclusterno].IsEnabled = false;
                        }

                        cpupage.CPUSettingCanvas.Children.Add(ECoreClusterStrtxtblock[_eclusterno]);
                        cpupage.CPUSettingCanvas.Children.Add(ECoreClusterRatiobox[_eclusterno]);
                        cpupage.CPUSettingCanvas.Children.Add(ECoreClusterRatioslider[_eclusterno]);
                    }
                                        
                    // A second pass over every canvas child, including ones defined in markup,
                    // matching on the Name property. It sets each ratio slider's range and value
                    // and attaches its handlers after the value is set, so the initial assignment
                    // does not raise ValueChanged.
                    foreach (UIElement child in CPUSettingCanvas.Children)
                    {
                        // Children created without a name return the empty default Name, which
                        // matches no prefix.
                        string TAG = child.GetValue(NameProperty) as string;
                        string type;
                        type = child.GetType().Name;

                        // The runtime type name must match exactly, so subclasses such as the
                        // combo boxes and MyComboBox are skipped.
                        if (type == "TextBlock" || type == "TextBox" || type == "Slider")
                        {
                            // These prefixes are checked from the start of the name. So
                            // "ECoreClusterStr…" and "AllCore…" do not match "CoreStr" and fall
                            // through to their own checks.
                            if ((TAG.Length >= 16 && TAG.Substring(0, 16) == "CoreRatiotextBox") ||
                                (TAG.Length >= 15 && TAG.Substring(0, 15) == "CoreRatioSlider") ||
                                ((TAG.Length >= 7 && TAG.Substring(0, 7) == "CoreStr") ||
                                (TAG.Length >= 7 && TAG.Substring(0, 7) == "CoreAct")))
                            {
                                int n;
                                // The index is the last two characters if they parse, otherwise
                                // the last one. "CoreRatioSlider12" gives 12, and
                                // "CoreRatioSlider3" tries "r3", fails, and gives 3.
                                if (int.TryParse(TAG.Substring(TAG.Length - 2), out n) == false)
                                {
                                    n = int.Parse(TAG.Substring(TAG.Length - 1));
                                }

                                // Any matched element whose number is above PCores is hidden. The
                                // one-based label CoreStr{PCores} is equal to PCores, not above
                                // it, so it stays visible.
                                if (n > cpu.PCores)
                                {
                                    child.Visibility = Visibility.Hidden;
                                }

                                // The slider range comes from cpu.CoreRatioRange[n, 0] and [n, 1],
                                // and its value from the cloned CoreRatioChanged[n]. The
                                // right-button handler is attached only to P-core sliders.
                                if (TAG.Length >= 15 && TAG.Substring(0, 15) == "CoreRatioSlider")
                                {
                                    ((Slider)child).Minimum = cpu.CoreRatioRange[n, 0];
                                    ((Slider)child).Maximum = cpu.CoreRatioRange[n, 1];
                                    ((Slider)child).Value = CoreRatioChanged[n];
                                    ((Slider)child).ValueChanged += new RoutedPropertyChangedEventHandler<double>(CoreRatioSlider_ValueChanged);
                                    ((Slider)child).PreviewMouseRightButtonUp += new MouseButtonEventHandler(CoreRatioSlider_PreviewMouseRightButtonUp);
                                }
                            }
                            else if ((TAG.Length >= 24 && TAG.Substring(0, 24) == "ECoreClusterRatiotextBox") ||
                                (TAG.Length >= 23 && TAG.Substring(0, 23) == "ECoreClusterRatioSlider") ||
                                ((TAG.Length >= 15 && TAG.Substring(0, 15) == "ECoreClusterStr")))
                            {
                                // Only cluster sliders need setup here. Cluster labels and boxes
                                // match but are left unchanged.
                                if (TAG.Length >= 23 && TAG.Substring(0, 23) == "ECoreClusterRatioSlider")
                                {
                                    int n;
                                    if (int.TryParse(TAG.Substring(TAG.Length - 2), out n) == false)
                                    {
                                        n = int.Parse(TAG.Substring(TAG.Length - 1));
                                    }

                                    ((Slider)child).Minimum = cpu.ECoreClusterRatioRange[n, 0];
                                    ((Slider)child).Maximum = cpu.ECoreClusterRatioRange[n, 1];
                                    ((Slider)child).Value = ECoreClusterRatioChanged[n];
                                    ((Slider)child).ValueChanged += new RoutedPropertyChangedEventHandler<double>(ECoreClusterRatioSlider_ValueChanged);
                                }
                            }
                            else if (TAG.Length >= 18 && TAG.Substring(0, 18) == "AllCoreRatioSlider")
                            {
                                // The all-core slider uses core 0's ratio range.
                                int n = 0;
                                ((Slider)child).Minimum = cpu.CoreRatioRange[n, 0];
                                ((Slider)child).Maximum = cpu.CoreRatioRange[n, 1];
                                ((Slider)child).Value = AllCoreRatioChanged;
                                ((Slider)child).ValueChanged += new RoutedPropertyChangedEventHandler<double>(AllCoreRatioSlider_ValueChanged);
                            }
                        }
                    }
                }
            }

            // Locked or unsupported: the cache canvas sits 146 above the grid bottom, so it lands
            // where tailY would be.
            if (Features.OCSupport == false || OC_LOCK)
            {
                Thickness migin = CPUCacheCanvas.Margin;
                migin.Top = (int)CPUGrid.Height - 146;
                CPUCacheCanvas.Margin = migin;
            }
            else
            {
                // With the combo-box grid, the grid height is taken from tailY, plus 8, less the
                // grid's top margin. Otherwise the cache canvas top moves to tailY.
                if (Features.NewActiveCore)
                    CPUGrid.Height = tailY + 8 - CPUGrid.Margin.Top;
                else
                {
                    Thickness migin = CPUCacheCanvas.Margin;
                    migin.Top = tailY;
                    CPUCacheCanvas.Margin = migin;
                }
            }

            // Index 0 is "1 min", so the chart starts on the shortest range.
            ScrollViewRange_Box.Items.Add("1 min");
            ScrollViewRange_Box.Items.Add("2 min");
            ScrollViewRange_Box.Items.Add("3 min");
            ScrollViewRange_Box.SelectedIndex = 0;

            // Draws dashed horizontal lines from the bottom up, one every Height / 9 pixels. For a
            // height of 180 that is lines at 179, 159, … 19: nine lines, since the loop stops at 0
            // or below.
            for (int i = (int)ScrollCanvasBackground.Height - 1; i > 0; i -= (int)ScrollCanvasBackground.Height / 9)
            {
                Line myline = new Line();
                myline.Stroke = new SolidColorBrush(Color.FromRgb(64, 64, 64));
                myline.StrokeThickness = 1;
                myline.StrokeDashArray = new DoubleCollection() { 3, 1, 1, 1 };
                myline.X1 = 0;
                myline.Y1 = i;
                myline.X2 = (int)ScrollCanvasBackground.Width - 1;
                myline.Y2 = i;
                ScrollCanvasBackground.Children.Add(myline);
            }
            CPUFrequencyColor = new SolidColorBrush(Colors.DarkOrange);
            CPUFrequencyThickness = 1;
            CPUTemperatureColor = new SolidColorBrush(Colors.LightSeaGreen);
            CPUTemperatureThickness = 1;
            // segment is the horizontal pixels per sample: the canvas width divided by viewframe.
            segment = ScrollCanvas.Width / viewframe;
            // Called directly so the chart draws once before the timer's first tick, 100 ms later.
            // Send is the highest dispatcher priority.
            ScrollTimer_Tick(null, null);
            ScrollTimer = new DispatcherTimer(DispatcherPriority.Send);
            ScrollTimer.Interval = TimeSpan.FromMilliseconds(100);
            ScrollTimer.Tick += new EventHandler(ScrollTimer_Tick);
            ScrollTimer.Start();

            if (Features.CPUPowerSupport == true)
            {
                // One converter instance formats all three power values, each bound one-way from
                // the cpu object's PowerVal, PowerMaxVal and PowerAvgVal.
                PowerTemplate PowerValueConvert = new PowerTemplate();
                Binding BindingPowerVal = new Binding()
                {
                    Source = cpu,
                    Converter = PowerValueConvert,
                    Path = new PropertyPath("PowerVal"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                POWER_Val.SetBinding(TextBlock.TextProperty, BindingPowerVal);
                Binding BindingPowerMaxVal = new Binding()
                {
                    Source = cpu,
                    Converter = PowerValueConvert,
                    Path = new PropertyPath("PowerMaxVal"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                POWER_MaxVal.SetBinding(TextBlock.TextProperty, BindingPowerMaxVal);
                Binding BindingPowerAvgVal = new Binding()
                {
                    Source = cpu,
                    Converter = PowerValueConvert,
                    Path = new PropertyPath("PowerAvgVal"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                POWER_AvgVal.SetBinding(TextBlock.TextProperty, BindingPowerAvgVal);

                // A right-click menu on POWER, opened below it, with "Reset" and "Log ON".
                PowerContextMenu = new ContextMenu();
                PowerContextMenu.Width = 72;
                PowerContextMenu.Foreground = new SolidColorBrush(Colors.White);
                PowerContextMenu.FontFamily = new FontFamily("Calibri");
                PowerContextMenu.FontSize = 16;
                PowerContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                PowerContextMenu.PlacementTarget = POWER;
                POWER.ContextMenu = PowerContextMenu;

                ResetMenuItem = new MenuItem();
                ResetMenuItem.Header = "Reset";
                ResetMenuItem.Click += new RoutedEventHandler(ResetMenuItem_Click);
                PowerContextMenu.Items.Add(ResetMenuItem);

                LogMenuItem = new MenuItem();
                LogMenuItem.Header = "Log ON";
                LogMenuItem.Click += new RoutedEventHandler(LogMenuItem_Click);
                PowerContextMenu.Items.Add(LogMenuItem);

                // The one-second power timer is only wired to the shared FeatureSetting handler
                // here, and is not started.
                PowerTimer = new System.Windows.Threading.DispatcherTimer();
                PowerTimer.Interval = TimeSpan.FromSeconds(1);
                PowerTimer.Tick += Features.FeatureSetting.PowerTimer_Tick;
                // Calling the Reset handler with null arguments runs its reset logic once as part
                // of setup.
                ResetMenuItem_Click(null, null);
            }

            // warning temperature setting
            CPUWarningTemp_Box.Items.Add("Disable");
            // Item 0 is "Disable" and items 1 to 60 are 41 to 100. So WarningTemperature is an
            // index: 5 selects "45", and 0 disables.
            for (int i = 41; i <= 100; i++)
            {
                CPUWarningTemp_Box.Items.Add(i.ToString());
            }

            // Assigned after all 61 items exist, so any index from 0 to 60 selects an item.
            CPUWarningTemp_Box.SelectedIndex = WarningTemperature;

            // Fast Boot Mode
            FastBoot = MainWindow.features.GetFastBoot();
            // GetFastBoot's value is used directly as the index, 0 for Disable and 1 for Enable.
            FastBoot_Box.Items.Add("Disable");
            FastBoot_Box.Items.Add("Enable");
            FastBoot_Box.SelectedIndex = FastBoot;
            // SaveIndex runs right after the initial selection, so the value read from the system
            // is the one saved for later.
            FastBoot_Box.SaveIndex();

            // SpeedStep & TurboMode
            SpeedStep_Box.Items.Add("Disable");
            SpeedStep_Box.Items.Add("Enable");
            // The speedstep and turbomode values are used directly as indexes, 0 for Disable and 1
            // for Enable.
            SpeedStep_Box.SelectedIndex = MainWindow.MainWin.cpu.speedstep;

            TurboMode_Box.Items.Add("Disable");
            TurboMode_Box.Items.Add("Enable");
            TurboMode_Box.SelectedIndex = MainWindow.MainWin.cpu.turbomode;

            // The final cache canvas position and grid height are saved after every layout step
            // above, as the values later code can restore.
            CPUCacheCanvasXY = CPUCacheCanvas.Margin;
            CPUGridHeight = CPUGrid.Height;
        }


    }
}
