/*
 * Drives an Intel hybrid processor through model-specific registers (MSRs), CPUID, PCI
 * configuration space and an overclocking mailbox, and fills in the base CPU properties that the
 * CPU page reads. The constructor decides whether overclocking is locked and counts cores and
 * threads. It then visits every logical processor to tell large cores from small ones and to read
 * their caches. When overclocking is allowed, it also unpacks the ratio limits and probes each
 * core through the mailbox. GetOCMailbox and SetOCMailbox carry all voltage, core-ratio and
 * restore traffic. GetOCMailbox leaves its status in OCMailboxCompletionCode, so callers must read
 * that field right after the call. GetBCLK estimates the base clock from two counters sampled on
 * processor 0, ShowBCLK and ShowCPUFrequency turn that estimate into displayed values, and
 * RecoveryCPUPkg and IsCPUPkgValid replay and check per-core settings kept in the theme INI file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.Windows;
using VellaTia.HardwareFeatures;
using VellaTia.MiscLIB;

namespace VellaTia.CPU
{
    /// <summary>
    /// All hardware access happens in the constructor, so creating an instance reads and writes
    /// MSRs and moves the calling thread across every logical processor.
    /// </summary>
    public class Granite : CPU
    {

        #region cache variables
        /// <summary>
        /// Scratch results of GetCacheInfo. They always hold the last processor that was queried,
        /// and the constructor copies them out straight after each call.
        /// </summary>
        uint l1cachedataway;
        uint l1cachedatasize;
        uint l1cacheinstway;
        uint l1cacheinstsize;
        uint l2cacheway;
        uint l2cachesize;
        uint l3cacheway;
        uint l3cachesize;
        #endregion
        /// <summary>
        /// TURBO_MODE_DISABLE is a bit position in the 64-bit MSR 0x1A0 value, so code subtracts 32
        /// to address the same bit in the high half (edx). ENABLE_ENHANCED_SPEEDSTEP is 16 and also
        /// serves as a plain 16-bit shift elsewhere.
        /// </summary>
        const int TURBO_MODE_DISABLE = 38, ENABLE_ENHANCED_SPEEDSTEP = 16;
        /// <summary>
        /// These fields are used by GetBCLK; the constructor declares locals of the same names.
        /// trygetcount counts consecutive rejected BCLK samples.
        /// </summary>
        uint eax,edx,trygetcount,eax0E7,edx0E7,eax0E8,edx0E8;
        ulong old0E7,old0E8;
        /// <summary>
        /// Base clock in thousandths of the displayed unit: 100000.0 becomes 100.0 after ShowBCLK
        /// divides by 1000. It is returned whenever a new sample is rejected.
        /// </summary>
        double oldBCLK=100000.0;
        [DllImport("isob.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int i_SpinALot(int spinCount);
        public Granite()
        {
            // These locals hide the eax and edx fields for the rest of the constructor.
            uint eax = 0, edx = 0;
            byte[] data = new byte[16];
            bool _cpuoc_lock = false;
            try
            {
                WinIO.RDMSR(0x194, ref eax, ref edx);
                MSR194h = ((ulong)edx << 32) + eax;
                // Overclocking counts as locked when bit 20 of MSR 0x194 is set or bits 17–19 are
                // all zero. It also counts as locked when virtualization-based security reports
                // status 2. If the register read throws, the lock is left off.
                if ((eax & (1 << 20))!=0 || ((eax >> 17) & 7) == 0)
                {
                    _cpuoc_lock = true;
                }
                else if (MainWindow.MainWin.VirtualizationBasedSecurityStatus == 2)
                {
                    _cpuoc_lock = true;
                }
            }
            catch
            {
                _cpuoc_lock = false;
            }
            CPUOC_LOCK = _cpuoc_lock;
            try
            {
                WinIO.RDMSR(0x35, ref eax, ref edx);
                // MSR 0x35 packs the thread count in its low 16 bits and the core count in its
                // high 16 bits.
                Threads = (eax &  0xffffu);
                Cores = (eax & 0xffff0000u) >> ENABLE_ENHANCED_SPEEDSTEP;
            }
            catch
            {
                Cores = 0;
                Threads = 0;
            }
            CPUID_EAX cpuid = new CPUID_EAX(7);
            cpuid.ECX(0, data);
            // Byte 13 is bits 8–15 of EDX (see the byte layout in GetCacheInfo), so this tests EDX
            // bit 15 of CPUID leaf 7. The per-thread scan below runs only when that bit is set.
            if ((data[13] & 0x80)==0x80) {
                bool done_l1c = false, done_l2c = false;
                uint ecores=0,cores=0,ecount=0,count=0;
                // ThreadAffinity.Set returns the previous affinity, which is kept in mask and
                // restored after each probe. fmask starts at processor 0 and shifts left once per
                // thread.
                ulong fmask = 1, mask= ThreadAffinity.Set(fmask);
                int i = 0;
                while (i < Threads)
                {
                    ThreadAffinity.Set(fmask);
                    CPUID_EAX cpuid0 = new CPUID_EAX(0x1a);
                    cpuid0.ECX(0, data);
                    // data[3] is the top byte of leaf 0x1A EAX. 0x20 is counted as a small core
                    // and 0x40 as a large one; threads of any other value are skipped.
                    if (data[3] == 0x20) {
                        ecount++;
                        // Only the first thread of each core adds to the core count, so a core
                        // with two threads is counted once. Example: 8 SMT large cores and 16
                        // small cores give cores=8, ecores=16.
                        if (IsSecondaryThread() == false)
                        {
                            ecores++;
                        }

                        // Cache details are read only on the first thread of each core type,
                        // because later threads of the same type would repeat them.
                        if (done_l1c == false)
                        {
                            done_l1c = true;
                            GetCacheInfo();
                            SmallL1CacheDataSize = l1cachedatasize;
                            SmallL1CacheInstSize = l1cacheinstsize;
                            SmallL2CacheSize = l2cachesize;
                            SmallL3CacheSize = l3cachesize;
                        }
                    }
                    else if (data[3]==0x40)
                    {
                        count++;
                        if (IsSecondaryThread() == false)
                        {
                            cores++;
                        }

                        if (done_l2c == false)
                        {
                            done_l2c = true;
                            GetCacheInfo();
                            L1CacheDataSize= l1cachedatasize;
                            L1CacheInstSize = l1cacheinstsize;
                            L2CacheSize = l2cachesize;
                            L3CacheSize = l3cachesize;
                            L1CacheDataWay= l1cachedataway;
                            L1CacheInstWay= l1cacheinstway;
                            L2CacheWay= l2cacheway;
                            L3CacheWay= l3cacheway;
                        }
                    }

                    // Affinity is restored before the next iteration, so each CPUID above runs
                    // only on the processor selected by fmask.
                    ThreadAffinity.Set(mask);
                    i++;
                    fmask <<= 1;
                }
                SmallCores = ecores;
                // This replaces the MSR 0x35 core count with the count of large cores found by the
                // scan.
                Cores = cores;
                DoesGetCacheInfo = true;
            }
            WinIO.RDMSR(0xce, ref eax, ref edx);
            MAX_NON_TURBO_LIM_RATIO = (eax >>8) & 0xff;
            // Ratio limits and per-core arrays are built only with overclocking support and no
            // lock. Otherwise these arrays are never allocated here.
            if (Features.OCSupport && _cpuoc_lock==false)
            {
                try
                {
                    // The core count is read again from MSR 0x35, so the large-core count from the
                    // scan does not size these arrays.
                    WinIO.RDMSR(0x35, ref eax, ref edx);
                    Cores = (eax & 0xffff0000u) >> ENABLE_ENHANCED_SPEEDSTEP;
                }
                catch
                {
                    Cores = 0;
                }
                if (Cores > 0)
                {
                    CoreRatio = new uint[Cores];
                    CoreRatioMax = new uint[Cores];
                    defaultPerCoreRatio = new uint[Cores];
                    defaultCoreRatioMax = new uint[Cores];
                    CoreRatioRange = new uint[Cores, 2];
                    // Get_CoreID fills defaultPerCoreRatio and corelist through the mailbox, so it
                    // must run after these arrays exist.
                    Get_CoreID();
                    WinIO.RDMSR(0x610, ref eax, ref edx);
                    MSR610h = ((ulong)edx << 32) + eax;
                    WinIO.RDMSR(0x601, ref eax, ref edx);
                    MSR601h = ((ulong)edx << 32) + eax;
                    WinIO.RDMSR(0x1ae, ref eax, ref edx);
                    MSR1AEh = ((ulong)edx << 32) + eax;
                    WinIO.RDMSR(0x1ad, ref eax, ref edx);
                    MSR1ADh = ((ulong)edx << 32) + eax;
                    WinIO.RDMSR(0x1ae, ref eax, ref edx);
                    ulong ratio = ((ulong)edx << 32) + eax, ratioMax = 0;
                    WinIO.RDMSR(0x1ad, ref eax, ref edx);
                    ratioMax = ((ulong)edx << 32) + eax;
                    uint offset = 0;
                    // Each of the eight bytes of MSR 0x1AE is a running core count, and the same
                    // byte of MSR 0x1AD is the ratio for that group. Example: counts 2,4,8 with
                    // ratios 57,56,55 give cores 0–1 ratio 57, cores 2–3 ratio 56 and cores 4–7
                    // ratio 55. Counts above Cores are clamped.
                    for (uint i = 0; i < 8; i++)
                    {
                        uint count = (uint)(ratio & 0xff), ratioHex = (uint)(ratioMax & 0xff);
                        if (count > Cores)
                        {
                            count = Cores;
                        }

                        for (uint j = offset; j < count; j++)
                        {
                            CoreRatio[offset] = CoreRatioMax[offset] = defaultCoreRatioMax[offset] = ratioHex;
                            offset++;
                        }

                        // The loop stops once every core has a ratio, so unused high bytes are
                        // ignored.
                        if (offset == Cores)
                        {
                            break;
                        }

                        ratio = ratio >> 8;
                        ratioMax = ratioMax >> 8;
                    }

                    WinIO.RDMSR(0xce, ref eax, ref edx);
                    MAX_NON_TURBO_LIM_RATIO = (eax >> 8) & 0xff;
                    // Min_Operating_Ratio comes from bits 48–55 (edx shifted by 16) and becomes
                    // the lower bound of every core's range. The upper bound is fixed at 99.
                    Min_Operating_Ratio = (edx >> ENABLE_ENHANCED_SPEEDSTEP) & 0xff;
                    for (int i=0;i<Cores;i++)
                    {
                        CoreRatioRange[i, 0] = Min_Operating_Ratio;
                        CoreRatioRange[i, 1] = 99;
                        // With turbo off, each core's displayed ratio falls back to the maximum
                        // non-turbo ratio.
                        if (turbomode == 0)
                        {
                            CoreRatio[i] = MAX_NON_TURBO_LIM_RATIO;
                        }
                    }
                }

                // rtOrder ends up as core indices ordered by default ratio, highest first, and
                // rtValue holds the matching ratios.
                rtOrder = new int[Cores];
                rtValue = new uint[Cores];
                for (int i=0;i<Cores;i++)
                {
                    rtOrder[i] = i;
                    rtValue[i] = defaultPerCoreRatio[i];
                }

                uint[] sortedArray = rtValue.ToArray();
                // Array.Sort sorts the keys and moves the index array with them. Reversing both
                // gives descending order. Example: defaults 50,55,52 become values 55,52,50 with
                // order 1,2,0.
                Array.Sort(sortedArray, rtOrder);
                Array.Reverse(sortedArray);
                Array.Reverse(rtOrder);
                for (int i = 0; i < Cores; i++)
                {
                    rtValue[i] = sortedArray[i];
                }
            }
            eax = edx = 0;
            WinIO.RDMSR(0x1a2, ref eax, ref edx);
            // CPUTjMax takes bits 16–23 of MSR 0x1A2.
            CPUTjMax = (eax >> 16) & 0xff;
            WinIO.WRMSR(0x38d, 0x222, 0x00);
        }

        /// <summary>
        /// Run-length encodes the per-core ratios shown on the CPU page into groups holding a
        /// ratio, how many cores share it, and a running total. Example: 55,55,52,52,52,50 gives
        /// {55,2,2}, {52,3,5}, {50,1,6}.
        /// </summary>
        internal override void SetStructCoreRatio(bool init=true)
        {
            if (init)
                rtStruct = new System.Collections.ObjectModel.ObservableCollection<RatioStruct>();
            else    
                rtStruct.Clear();
            // With Cores of 1 or less the loop does not run and no group is added.
            uint i_ratio = CPUPage.cpupage.CoreRatioChanged[0];
            int num=1;
            for (int i = 1; i < Cores; i++)
            {
                if (i_ratio != CPUPage.cpupage.CoreRatioChanged[i])
                {
                    int count = rtStruct.Count;
                    if (count > 0)
                    {
                        rtStruct.Add(new RatioStruct() { ratio = i_ratio, cores = num, numbers= num+rtStruct[count - 1].numbers });
                    }
                    else
                    {
                        rtStruct.Add(new RatioStruct() { ratio = i_ratio, cores = num, numbers = num });
                    }
                    i_ratio = CPUPage.cpupage.CoreRatioChanged[i];
                    num = 1;
                    // The walk stops once eight groups exist. Because the break comes before the
                    // last-core check, the remaining cores are not added as a final group.
                    if (rtStruct.Count >= 8)
                    {
                        break;
                    }
                }
                else
                {
                    num++;
                }

                // The final run is closed only at the last core, with its running total built on
                // the previous group.
                if (i == Cores - 1)
                {
                    int inum;
                    if(rtStruct.Count > 0)
                        inum = rtStruct[rtStruct.Count - 1].numbers;
                    else
                        inum = 0;
                    rtStruct.Add(new RatioStruct() { ratio = i_ratio, cores = num, numbers = num+ inum});
                }
            }
        }
        /// <summary>
        /// Sends a command through two 32-bit registers of PCI bus 0xFF, device 30, function 1:
        /// offset 0xA0 carries data and offset 0xA4 carries the command with a busy flag in bit 31.
        /// The status byte is returned, and the value read back from 0xA0 replaces val.
        /// </summary>
        internal override uint GetBIOSMailbox(uint command, uint subcommand, uint addr, ref uint val)
        {
            uint borderCpuIoAddr = 0xA0, borderCpuIoData = 0xA4, data = 0xffffffff;

            // The call waits until any earlier command has cleared bit 31 before writing. This
            // wait and the one below poll without a count limit.
            do
            {
                data = WinIO.GetPCI(0xff, 30, 1, borderCpuIoData);
            } while ((data & 0x80000000) != 0);

            WinIO.SetPCI(0xff, 30, 1, borderCpuIoAddr, val);
            // Command layout: bit 31 starts the command, addr sits at bit 16, subcommand at bit 8
            // and command in the low byte. Example: command 1, subcommand 2, addr 3 gives
            // 0x80030201.
            data = (1u << 31) | (addr << 16) | (subcommand << 8) | (command);
            WinIO.SetPCI(0xff, 30, 1, borderCpuIoData, data);

            do
            {
            } while ((WinIO.GetPCI(0xff, 30, 1, borderCpuIoData) & 0x80000000) != 0);

            // Once the busy flag clears, the low byte of the command register holds the completion
            // status.
            data = WinIO.GetPCI(0xff, 30, 1, borderCpuIoData) & 0xff;
            val = WinIO.GetPCI(0xff, 30, 1, borderCpuIoAddr);
            return data;
        }
        /// <summary>
        /// Runs a read through the overclocking mailbox at MSR 0x150. The request goes into the
        /// high half with bit 31 set as the busy flag, cmd in bits 0–7, param1 from bit 8 and
        /// param2 from bit 16. The reply comes back in the low half.
        /// </summary>
        internal override uint GetOCMailbox(uint cmd,uint param1,uint param2)
        {
            uint InterfaceBusy, lo = 0, hi = 0;
            uint InterfaceData = (1u << 31) | cmd | (param1 << 8) | (param2 << 16);
            do
            {
                WinIO.RDMSR(0x150, ref lo, ref hi);
                InterfaceBusy = (hi & 0x80000000);
            } while (InterfaceBusy != 0);

            // The low half is written as zero because a read carries no payload.
            WinIO.WRMSR(0x150, 0, InterfaceData);
            do
            {
                // Both halves are preset so that a read leaving them unchanged still shows bit 31
                // set, and the loop keeps polling.
                lo = 0xA5A5A5A5;
                hi = 0xA5A5A5A5;
                WinIO.RDMSR(0x150, ref lo, ref hi);
                InterfaceBusy = hi & 0x80000000;
            } while (InterfaceBusy != 0);
            // The completion code is kept in a field rather than returned. Callers such as
            // Get_CoreID and RecoveryCPUPkg test it right after this call, before any other
            // mailbox call can change it.
            OCMailboxCompletionCode = hi & 0xff;
            return lo;
        }
        /// <summary>
        /// Same handshake as GetOCMailbox, but the request carries val in the low half. It returns
        /// the completion code directly and leaves OCMailboxCompletionCode untouched.
        /// </summary>
        internal override uint SetOCMailbox(uint cmd, uint param1, uint param2, uint val)
        {
            uint InterfaceBusy, lo = 0, hi = 0;
            uint InterfaceData = (1u << 31) | cmd | (param1 << 8) | (param2 << 16);
            do
            {
                WinIO.RDMSR(0x150, ref lo, ref hi);
                InterfaceBusy = hi & 0x80000000;
            } while (InterfaceBusy != 0);

            WinIO.WRMSR(0x150, val, InterfaceData);
            do
            {
                lo = 0xA5A5A5A5;
                hi = 0xA5A5A5A5;
                WinIO.RDMSR(0x150, ref lo, ref hi);
                InterfaceBusy = hi & 0x80000000;
            } while (InterfaceBusy != 0);

            return hi & 0xff;
        }

        /// <summary>
        /// Walks CPUID leaf 4 subleaves 0–7 on the current processor and stores ways and byte sizes
        /// for the L1 data, L1 instruction, L2 and L3 caches. Any exception is swallowed, which
        /// leaves the earlier values in place.
        /// </summary>
        private void GetCacheInfo()
        {
            try
            {
                int i = 0;
                uint typ, lev, lsize, sets;
                for (i = 0; i < 8; i++)
                {
                    byte[] data = new byte[16];
                    CPUID_EAX cpuid = new CPUID_EAX(4);
                    cpuid.ECX(i, data);
                    // The 16-byte result is laid out as EAX, EBX, ECX, EDX, each little-endian.
                    uint eax = (uint)data[0 + 0] | ((uint)data[1 + 0] << 8) | ((uint)data[2 + 0] << 16) | ((uint)data[3 + 0] << 24);
                    uint ebx = (uint)data[0 + 4] | ((uint)data[1 + 4] << 8) | ((uint)data[2 + 4] << 16) | ((uint)data[3 + 4] << 24);
                    uint ecx = (uint)data[0 + 8] | ((uint)data[1 + 8] << 8) | ((uint)data[2 + 8] << 16) | ((uint)data[3 + 8] << 24);
                    uint edx = (uint)data[0 + 12] | ((uint)data[1 + 12] << 8) | ((uint)data[2 + 12] << 16) | ((uint)data[3 + 12] << 24);
                    if ((eax | ebx | ecx | edx) == 0)
                    {
                        break; /* no more caches */
                    }

                    typ = (eax & 0xe0) >> 5;
                    // Size is ways × lev × lsize × sets, each field stored minus one. Example: 12
                    // ways, lev 1, lsize 64 and 64 sets give 12×1×64×64 = 49152 bytes.
                    lev = ((ebx >> 12) & 0x3ff) + 1;
                    lsize = (ebx & 0xfff) + 1;
                    sets = ecx + 1;
                    // typ is EAX bits 5–7 and selects the level. The low five bits of EAX select
                    // the entry kind: 1 and 2 pick data and instruction at the first level, and 3
                    // is required for the second and third levels.
                    if (typ == 1)
                    {
                        if ((eax & 0x1f) == 1)
                        {
                            l1cachedataway = ((ebx >> 22) + 1);
                            l1cachedatasize = l1cachedataway * lev * lsize * sets;
                        }

                        if ((eax & 0x1f) == 2)
                        {
                            l1cacheinstway = ((ebx >> 22) + 1);
                            l1cacheinstsize = l1cacheinstway * lev * lsize * sets;
                        }
                    }
                    else if (typ == 2)
                    {
                        if ((eax & 0x1f) == 3)
                        {
                            l2cacheway = ((ebx >> 22) + 1);
                            l2cachesize = l2cacheway * lev * lsize * sets;
                        }
                    }
                    else if (typ == 3)
                    {
                        if ((eax & 0x1f) == 3)
                        {
                            l3cacheway = ((ebx >> 22) + 1);
                            l3cachesize = l3cacheway * lev * lsize * sets;
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns true when the current processor is not the first thread of its core. It returns
        /// false at once when EDX bit 28 of CPUID leaf 1 is clear.
        /// </summary>
        internal override bool IsSecondaryThread()
        {
            byte[] data = new byte[16];
            CPUID_EAX cpuidLO = new CPUID_EAX(0x1);
            cpuidLO.ECX(0x0, data);
            if ((data[15] & 0x10) == 0x0)
            {
                return false;
            }

            CPUID_EAX cpuidR = new CPUID_EAX(0xb);
            cpuidR.ECX(0x0, data);
            uint eax = (uint)data[0 + 0] | ((uint)data[1 + 0] << 8) | ((uint)data[2 + 0] << 16) | ((uint)data[3 + 0] << 24);
            int edx = data[0 + 12] | (data[1 + 12] << 8) | (data[2 + 12] << 16) | (data[3 + 12] << 24);
            // Leaf 0xB subleaf 0 gives in EAX the shift width of the thread field of the ID held
            // in EDX. Example: shift 1 gives mask 1, so ID 5 has a non-zero thread field and
            // counts as secondary, while ID 4 does not.
            uint numShift = eax & 0x1f;
            uint maskSMT = ~(uint.MaxValue << (int)(numShift));
            if ((uint)(edx & (int)maskSMT) > 0)
            {
                return true;
            }

            return false;
        }

        public override void ReadXMP()
        {
            if (Features.OCSupport && MainWindow.MainWin.pch != null && MainWindow.MainWin.pch.IsSupport)
            {
                MainWindow.MainWin.pch.SMB.ReadXMP();
            }
        }

        public override void AddCPUPageHelpNoteForCPU()
        {
            // The help note appears only when the MSR 0x194 bits show overclocking as unlocked and
            // security status 2 is what locked it in the constructor.
            if ((MSR194h & (1 << 20))==0 && ((MSR194h >> 17) & 7)!=0 && MainWindow.MainWin.VirtualizationBasedSecurityStatus == 2)
            {
                CPUPage.cpupage.AddHelpNoteForCPU("Intel Virtualization Technology is enabled");
            }
        }

        public override void GetCPUitemsvalue()
        {
            uint eax = 0, edx = 0;
            #region Get the turbomode and speedstep
            // Bit 16 of MSR 0x1A0 gives SpeedStep; bit 38 (bit 6 of edx) set means turbo is off.
            // With SpeedStep off, turbo is reported as off regardless of that bit.
            WinIO.RDMSR(0x1A0, ref eax, ref edx);
            if ((eax & (1 << 16))==0)
            {
                speedstep = defaultspeedstep = 0;
            }
            else
            {
                speedstep = defaultspeedstep = 1;
            }

            if ((edx & (1 << 6))==0)
            {
                turbomode = defaultturbomode = 1;
            }
            else
            {
                turbomode = defaultturbomode = 0;
            }

            if (speedstep == 0)
            {
                turbomode = defaultturbomode = 0;
            }
            #endregion

            #region Check if there is a profile
            // The profile box is set to index 1 only when both 16-bit fields of MSR 0x610 read
            // 0xFFF8 and the low 13 bits of MSR 0x601 are all ones.
            WinIO.RDMSR(0x610, ref eax, ref edx);
            if ((edx & 0xffff) == 0xfff8 && (eax & 0xffff) == 0xfff8)
            {
                WinIO.RDMSR(0x601, ref eax, ref edx);
                if ((eax & 0x1fff) == 0x1fff)
                {
                    CPUPage.cpupage.Profile_Box.SelectedIndex = 1;
                }
            }
            #endregion
            #region Lock overclocking if MAILBOX DEBUG registers are locked
            bool Lock = false;
            // Lock checks run in order and stop at the first hit: an existing page lock, bit 31 of
            // MSR 0x601, bit 63 of MSR 0x610, then a PCI check.
            if (CPUPage.cpupage.OC_LOCK)
            {
                Lock = true;
            }

            if (Lock == false)
            {
                WinIO.RDMSR(0x601, ref eax, ref edx);
                if ((eax & 0x80000000)!=0)
                {
                    Lock = true;
                }
            }
            if (Lock == false)
            {
                WinIO.RDMSR(0x610, ref eax, ref edx);
                if ((edx & 0x80000000)!=0)
                {
                    Lock = true;
                }
            }
            if (Lock == false)
            {
                // The PCI check compares the first configuration dword of bus 0xFF, device 30,
                // function 0 with a fixed value and then tests bit 31 at offset 0xEC.
                if (WinIO.GetPCI(0xff, 30, 0, 0) == 0x32588086 && (WinIO.GetPCI(0xff, 30, 0, 0xec) & 0x80000000) != 0)
                {
                    Lock = true;
                }
            }
            if (Lock)
            {
                CPUPage.cpupage.ProfileStr.Visibility= CPUPage.cpupage.Profile_Box.Visibility=Visibility.Hidden;
                CPUPage.cpupage.ProfileStr.IsEnabled=CPUPage.cpupage.Profile_Box.IsEnabled=false;
                CPUPage.cpupage.CoreMultipliersStr.Visibility = Visibility.Hidden;
                CPUPage.cpupage.CPUSettingCanvas.IsEnabled = false;
                // Clearing OCSupport here also changes the checks in ReadXMP and any later code
                // that reads Features.OCSupport.
                Features.OCSupport=false;
                CPUPage.cpupage.OC_LOCK = true;
            }
            #endregion
            else if (Features.NewActiveCore)
            {
                CPUPage.cpupage.CoreMultipliersStr.Visibility = Visibility.Hidden;
            }
            // The base-clock controls are hidden in every case.
            CPUPage.cpupage.CPUBCLKStr.Visibility=
            CPUPage.cpupage.BCLKtextBox.Visibility=
                CPUPage.cpupage.BCLKslider.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Read-modify-write of MSR 0x1A0 that keeps all other bits. A selected index above zero
        /// enables the feature and zero disables it. A negative index leaves that bit and its
        /// cached flag as they were. The method always returns true.
        /// </summary>
        internal override bool TurboModeSpeedStepSetting(int TurboModeBoxSelectedIndex, int SpeedStepBoxSelectedIndex)
        {
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0x1A0, ref eax, ref edx);
            if (TurboModeBoxSelectedIndex > 0)
            {
                edx &= ~(1u << (TURBO_MODE_DISABLE - 32));
                turbomode = 1;
            }
            else if (TurboModeBoxSelectedIndex == 0)
            {
                edx |= (1u << (TURBO_MODE_DISABLE - 32));
                turbomode = 0;
            }
            if (SpeedStepBoxSelectedIndex > 0)
            {
                eax |= 1 << ENABLE_ENHANCED_SPEEDSTEP;
                speedstep = 1;
            }
            else if (SpeedStepBoxSelectedIndex == 0)
            {
                eax &= ~(1u << ENABLE_ENHANCED_SPEEDSTEP);
                speedstep = 0;
            }
            WinIO.WRMSR(0x1A0, eax, edx);
            return true;
        }

        /// <summary>
        /// Maps a voltage slot to its mailbox domain number. OCDomainID.GT and Reserved are never
        /// produced, and any unmatched value falls back to IACore.
        /// </summary>
        private OCDomainID GetOCMailboxDomainID(OCVoltage index)
        {
            OCDomainID _index = OCDomainID.IACore;
            switch (index)
            {
                case OCVoltage.Core:
                    {
                        _index = OCDomainID.IACore;
                        break;
                    }
                case OCVoltage.Ring:
                    {
                        _index = OCDomainID.RING;
                        break;
                    }
                case OCVoltage.VCCCFN:
                    {
                        _index = OCDomainID.VCCCFN;
                        break;
                    }
                case OCVoltage.VCCIO:
                    {
                        _index = OCDomainID.VCCIO;
                        break;
                    }
                case OCVoltage.VCCMDFIA:
                    {
                        _index = OCDomainID.VCCMDFIA;
                        break;
                    }
                case OCVoltage.VCCMDFI:
                    {
                        _index = OCDomainID.VCCMDFI;
                        break;
                    }
                case OCVoltage.VCCDDRD:
                    {
                        _index = OCDomainID.VCCDDRD;
                        break;
                    }
                case OCVoltage.VCCDDRA:
                    {
                        _index = OCDomainID.VCCDDRA;
                        break;
                    }
            }
            return _index;
        }
        /// <summary>
        /// Sets a domain voltage through the mailbox and returns the raw register read back
        /// afterwards. A value of 0 removes the voltage fields: core and ring keep only their low
        /// ratio byte, and other domains are written as zero.
        /// </summary>
        public override uint SetOCMailboxVoltage(int index, uint value)
        {
            uint val;
            OCDomainID _index = GetOCMailboxDomainID((OCVoltage)(index));
            if (value == 0)
            {
                if (index == 0 || index == 1)
                {
                    val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)_index, 0) & 0xff;
                    SetOCMailbox(OCMailboxAddr.RatioLimit2, (uint)_index, 0, val);
                }
                else
                {
                    SetOCMailbox(OCMailboxAddr.RatioLimit2, (uint)_index, 0, 0);
                }
            }
            else
            {

                // The value is scaled by 1.024 into bits 8 and up, and bit 20 is set. The existing
                // low byte is kept. Example: 1200 gives round(1228.8)=1229, so 1229<<8 | 0x100000
                // | ratio.
                uint val1 = (uint)Math.Round((double)value * 1.024) << 8;
                val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)_index, 0) & 0xff;
                val = val | val1 | (1 << 20);
                SetOCMailbox(OCMailboxAddr.RatioLimit2, (uint)_index, 0, val);
            }
            val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)_index, 0);
            return val;
        }
        
        /// <summary>
        /// Refreshes OCMailboxVoltages for every OCVoltage value. An exception ends the loop and is
        /// swallowed, so slots already filled keep their new values.
        /// </summary>
        public override void GetOCMailboxVoltages()
        {
            try
            {
                uint val = 0,voltage;
                foreach (OCVoltage index in Enum.GetValues(typeof(OCVoltage)))
                {
                    OCDomainID _index = GetOCMailboxDomainID(index);
                    val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)_index, 0);
                    // This reverses the scaling in SetOCMailboxVoltage and then rounds to the
                    // nearest 10. Example: field 1229 gives 1229×1000/1024 ≈ 1200.2, then 1200,
                    // which stays 1200.
                    voltage = (uint)(Math.Round((double)((((val >> 8) & 0xFFF) * 1000) / (double)1024)));
                    voltage = (uint)(Math.Round((double)(voltage / 10.0)) * 10);
                    OCMailboxVoltages[(int)index] = voltage;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Single-slot version of GetOCMailboxVoltages that uses the same conversion. Errors are
        /// swallowed.
        /// </summary>
        public override void GetOCMailboxVoltage(int index)
        {
            try
            {
                uint val = 0, voltage;
                OCDomainID _index = GetOCMailboxDomainID((OCVoltage)index);
                val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)_index, 0);
                voltage = (uint)(Math.Round((double)((((val >> 8) & 0xFFF) * 1000) / (double)1024)));
                voltage = (uint)(Math.Round((double)(voltage / 10.0)) * 10);
                OCMailboxVoltages[(int)index] = voltage;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Probes die 0–1 and module 0–63 with a core-ratio read and records each position that
        /// answers with completion code 0. Up to two tries are made per position. The order found
        /// sets the index into defaultPerCoreRatio.
        /// </summary>
        private void Get_CoreID()
        {
            corelist = new List<IntelCoreID>();
            for (uint die = 0; die < 2; die++)
            {
                for (uint module = 0; module < 64; module++)
                {
                    uint i = 0, val=0;
                    // Address layout: die shifted by 8 and module by 2, then the whole value by 5.
                    // Example: die 1, module 3 gives (256|12)<<5 = 8576. RecoveryCPUPkg and
                    // IsCPUPkgValid build the same address.
                    uint addr = ((die << 8 | module << 2) << 5);
                    for (i = 0; i < 2; i++)
                    {
                        val = GetOCMailbox(OCMailboxAddr.CoreRatioRead, addr, 0);
                        if (OCMailboxCompletionCode == 0)
                        {
                            // corelist.Count is the index of the next core found, so ratios are
                            // stored in the same order as corelist.
                            defaultPerCoreRatio[corelist.Count] = (val >> 8) & 0xff;
                            var details = new IntelCoreID();
                            details.die = die;
                            details.module = module;
                            corelist.Add(details);
                            break;
                        }
                    }
                }
            }
        }
        public override void ShowCPUFrequency()
        {
            uint eax = 0, edx = 0;
            // Reading is skipped while settings are being applied.
            if (CPUPage.cpupage.CPUApplying)
            {
                return;
            }
            try
            {
                ThreadGroupAffinity.Set(0, new int[1]);
                WinIO.RdmsrTx(0x198, out eax, out edx, 1);
                // Bits 8–14 of MSR 0x198 hold the current ratio. If the read throws, the first
                // core's configured ratio is used.
                eax = (eax >> 8) & 0x7f;
            }
            catch
            {
                eax = CoreRatio[0];
            }
            realRatio = eax;
            // Displayed frequency is BCLK × ratio. Example: 100.0 × 52 gives "5200.00". A result
            // of zero or less leaves CoreCLK unchanged.
            double CoreSpeed = BCLK * eax;
            if (CoreSpeed > 0)
            {
                CoreCLK=string.Format("{0:F2}", CoreSpeed);
            }

            GetOCMailboxVoltages();
            
        }

        public override void ShowBCLK()
        {
            uint eax=0;
            // GetBCLK samples the hardware, while BCLKOneWay supplies a value directly. A result
            // of 0 keeps the previous BCLK.
            if (ShowBCLKOneWay==false)
            {
                eax = GetBCLK();
            }
            else
            {
                eax=(uint)BCLKOneWay;
            }
            if (eax>0)
            {
                BCLK = ((double)eax / 1000);
            }
        }
        /// <summary>
        /// Estimates the base clock on processor 0. It zeroes MSRs 0xE7 and 0xE8, calls i_SpinALot,
        /// reads both back and scales their ratio. fmask receives the previous affinity, which is
        /// restored after the reads.
        /// </summary>
        public override uint GetBCLK()
        {
            ulong fmask = 1;
            fmask = ThreadAffinity.Set(fmask);
            i_SpinALot(8888);
            WinIO.WRMSR(0xe7, 0, 0);
            WinIO.WRMSR(0xe8, 0, 0);
            i_SpinALot(47240);
            WinIO.RDMSR(0xe7, ref eax0E7, ref edx0E7);
            WinIO.RDMSR(0xe8, ref eax0E8, ref edx0E8);
            WinIO.RDMSR(408, ref eax, ref edx);
            ThreadAffinity.Set(fmask);
            old0E7 = ((ulong)edx0E7<<32) + eax0E7;
            old0E8 = ((ulong)edx0E8<<32) + eax0E8;
            // If either counter reads zero, the last accepted value is returned.
            if (old0E7 == 0 || old0E8 == 0)
            {
                return (uint)oldBCLK;
            }
            realRatio=((eax>>8) &0x7f); 
            // c is the counter ratio times the maximum non-turbo ratio times 100, and dividing by
            // the current ratio gives the clock. Example: 0xE8/0xE7 = 1.3 and limit 40 give c =
            // 5200; ratio 52 gives 5200/52×1000 = 100000.
            double c = ((double)old0E8 * MAX_NON_TURBO_LIM_RATIO * 100.0) / (double)old0E7;
            double TotalCorrectTicks = c / (double)realRatio * 1000.0;
            // A sample is accepted only if it is within 500 of the last accepted value and within
            // 99500–100500. On rejection the previous value is returned and trygetcount rises,
            // resetting to zero on the third consecutive rejection.
            if (Math.Abs(TotalCorrectTicks - oldBCLK) >= 500)
            {
                trygetcount++;
                if (trygetcount < 3)
                {
                    return (uint)oldBCLK;
                }
                else
                {
                    trygetcount = 0;
                    return (uint)oldBCLK;
                }
            }
            else if (TotalCorrectTicks < 99500 || TotalCorrectTicks > 100500)
            {
                trygetcount++;
                if (trygetcount < 3)
                {
                    return (uint)oldBCLK;
                }
                else
                {
                    trygetcount = 0;
                    return (uint)oldBCLK;
                }
            }
            trygetcount = 0;
            oldBCLK = TotalCorrectTicks;
            CoreCLK = $"{c:F2}";
            return (uint)TotalCorrectTicks;
        }
        /// <summary>
        /// Replays per-package and per-core settings from the theme INI file. MSRs 0x1AD and 0x1AE
        /// come from SetA1/SetD1 and SetA2/SetD2. Bits 8–15 of MSR 0x774 are forced to 0xFF on each
        /// core. Core ratios are then written through the mailbox.
        /// </summary>
        internal override void RecoveryCPUPkg()
        {
            uint eax = 0, edx = 0;
            eax = (uint)INIFile.ReadInt("CPUPkg", "SetA1", MainWindow.MainWin.themeini);
            edx = (uint)INIFile.ReadInt("CPUPkg", "SetD1", MainWindow.MainWin.themeini);
            WinIO.WRMSR(0x1ad, eax, edx);
            eax = (uint)INIFile.ReadInt("CPUPkg", "SetA2", MainWindow.MainWin.themeini);
            edx = (uint)INIFile.ReadInt("CPUPkg", "SetD2", MainWindow.MainWin.themeini);
            WinIO.WRMSR(0x1ae, eax, edx);
            WinIO.RDMSR(0x774, ref eax, ref edx);
            // The per-core pass runs only when bits 8–15 of MSR 0x774 on the calling processor are
            // not already all ones.
            if ((eax & 0xff00) != 0xff00)
            {
                int j = 2;
                ulong mask = 3;

                // j is the number of threads per core: 2 unless Cores equals Threads. Cores are
                // visited in steps of j within each processor group of 64, so 8 cores with 16
                // threads give k 0–7.
                if (Cores == Threads)
                {
                    j = 1;
                    mask = 1;
                }
                ushort group = 0;
                int i = 1;
                do
                {
                    ThreadGroupAffinity.Set(group, new int[1]);
                    ulong mask2 = ThreadAffinity.Set(mask);
                    for (int k = 0; k < 64 / j; k++)
                    {
                        if (i > Cores)
                        {
                            break;
                        }
                        ThreadAffinity.Set(mask << (k* j));
                        ThreadAffinity.Set(1UL << (k * j));
                        WinIO.RDMSR(0x774, ref eax, ref edx);
                        eax = (eax & ~0xff00u) | 0xff00;
                        WinIO.WRMSR(0x774, eax, edx);
                        // On cores with two threads, the second thread gets the same MSR 0x774
                        // value.
                        if (j == 2)
                        {
                            ThreadAffinity.Set(2UL << (k * j));
                            WinIO.WRMSR(0x774, eax, edx);
                        }
                        i++;
                    }

                    ThreadGroupAffinity.Restore();
                    ThreadAffinity.Set(mask2);
                    group++;
                } while ((group * (64 / j)) < Cores);
            }
            uint index = 0;
            int addrm = -1, addrd = -1;
            uint addr,val, retVal;
            // Entries are read in order until a SetCD key is missing, because the default of -1
            // ends the loop. Each entry is written up to three times and stops once a read-back
            // returns completion code 0 and the same value.
            while ((addrm = INIFile.ReadIntWithDefault("CPUPkg", $"SetCD{index}", MainWindow.MainWin.themeini,"-1")) >=0)
            {
                addrd = INIFile.ReadIntWithDefault("CPUPkg", $"SetCM{index}", MainWindow.MainWin.themeini, "-1");
                val= (uint)INIFile.ReadIntWithDefault("CPUPkg", $"SetC{index}", MainWindow.MainWin.themeini, "-1");
                addr = ((uint)(addrm << 8 | addrd << 2)) << 5;
                for (int i = 0; i < 3; i++)
                {
                    if (SetOCMailbox(OCMailboxAddr.CoreRatioWrite, addr, 0, val) == 0)
                    {
                        retVal = GetOCMailbox(OCMailboxAddr.CoreRatioRead, addr, 0);
                        if (OCMailboxCompletionCode == 0 && retVal == val)
                            break;
                    }
                }
                index++;
            }
        }
        /// <summary>
        /// Returns true when every core ratio (bits 8–15) found through the mailbox matches SetC
        /// entries 0, 1, … in the INI file. It returns false under a lock, under security status 2,
        /// or when a SetC key is missing. If no core answers, the list is empty and the result is
        /// true.
        /// </summary>
        internal override bool IsCPUPkgValid()
        {
            if (CPUOC_LOCK || MainWindow.MainWin.VirtualizationBasedSecurityStatus==2)
                return false;
            List<uint> ratio = new List<uint>();
            for (uint die = 0; die < 2; die++)
            {
                for (uint module = 0; module < 64; module++)
                {
                    uint i = 0,val=0;
                    uint addr = ((die << 8 | module << 2) << 5);
                    for (i = 0; i < 2; i++)
                    {
                        val = GetOCMailbox(OCMailboxAddr.CoreRatioRead, addr, 0);
                        if (OCMailboxCompletionCode == 0)
                        {
                            ratio.Add(val & 0xff00);
                            break;
                        }
                    }
                }
            }
            for (int i = 0; i < ratio.Count; i++)
            {
                int red = INIFile.ReadIntWithDefault("CPUPkg", $"SetC{i}", MainWindow.MainWin.themeini, "-1");
                if (red==-1)
                {
                    return false;
                }

                if ((red & 0xff00) != ratio[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Domain numbers passed as param1 of the overclocking mailbox.
        /// </summary>
        public enum OCDomainID : int
        {
            IACore = 0,
            GT = 1,
            RING = 2,
            Reserved = 3,
            VCCCFN = 4,
            VCCIO = 5,
            VCCMDFIA = 6,
            VCCMDFI = 7,
            VCCDDRD = 8,
            VCCDDRA = 9,
        }

        /// <summary>
        /// Slot indices for OCMailboxVoltages and the index argument of the voltage methods. They
        /// map to OCDomainID through GetOCMailboxDomainID.
        /// </summary>
        public enum OCVoltage : int
        {
            Core = 0,
            Ring = 1,
            VCCCFN = 2,
            VCCIO = 3,
            VCCMDFIA = 4,
            VCCMDFI = 5,
            VCCDDRD = 6,
            VCCDDRA = 7,
        }
        
    }
}
