/*
 * Reads and programs a CPU through model-specific registers, CPUID and a PCI configuration-space
 * mailbox. It covers topology, cache sizes, lock state, turbo ratios, voltages, SpeedStep and
 * turbo switches, and the base clock. The constructor must run first: it fills the shared state
 * the other methods rely on, such as Cores, Threads, the ratio arrays and MAX_NON_TURBO_LIM_RATIO.
 * CPUID and MSR reads act on whichever logical processor runs the thread, so code that needs a
 * particular processor pins the thread with ThreadAffinity or ThreadGroupAffinity first. Ratio and
 * voltage work goes through GetOCMailbox and SetOCMailbox on MSR 0x150. GetCPUitemsvalue also
 * pushes the lock result into CPUPage controls.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace VellaTia.CPU
{
    public class FishHawk : CPU
    {
        //L1 Cache way autoIDmodeindex
        private uint l1cachedataway, l1cachedatasize;
        /// <summary>
        /// Scratch results of GetCacheInfo. They hold the values for whichever processor ran the
        /// last call, so the constructor copies them right after each call.
        /// </summary>
        private uint l1cacheinstway, l1cacheinstsize;
        //L2 Cache way autoIDmodeindex
        private uint l2cacheway, l2cachesize;
        //L3 Cache way autoIDmodeindex
        private uint l3cacheway, l3cachesize;
        //
        private const int TURBO_MODE_DISABLE = ((int)37 + 1);
        /// <summary>
        /// Besides its name, this value 16 serves as a plain shift count for bit 16, as the CPUID
        /// buffer length and as a bit mask.
        /// </summary>
        private const int ENABLE_ENHANCED_SPEEDSTEP = 16;
        /// <summary>
        /// eax and edx keep GetBCLK's last MSR 0x198 read. trygetcount counts consecutive rejected
        /// BCLK readings and persists across calls.
        /// </summary>
        uint eax, edx, trygetcount;
        uint eax0E7, edx0E7, eax0E8, edx0E8;
        /// <summary>
        /// Combined 64-bit counter values from MSRs 0xE7 and 0xE8. GetBCLK forms them from the
        /// halves in the fields above.
        /// </summary>
        ulong old0E7, old0E8;
        /// <summary>
        /// Last accepted base clock in kHz. GetBCLK returns it whenever a new reading is rejected.
        /// </summary>
        private double oldBCLK = 100000.0;

        public FishHawk()
        {
            #region initial

            // These locals shadow the eax and edx fields for the whole constructor.
            uint eax = 0, edx = 0;//MSRregister
            byte[] bytes = new byte[ENABLE_ENHANCED_SPEEDSTEP];//CPUIDregister

            #region CPUOC_LOCK
            // CPUOC_LOCK ends up true only when MSR 0x194 is readable and has bit 20 set or bits
            // 19:17 all zero. A failed read counts as unlocked.
            bool lck = false;

            try
            {
                WinIO.RDMSR(0x194, ref eax, ref edx);
                if ((eax & (1 << 20)) != 0 || ((eax >> 17) & 0x07) == 0)
                {
                    lck = true;
                }
            }
            catch
            {
                lck = false;
            }
            CPUOC_LOCK = lck;
            #endregion

            #region Threads
            try
            {
                // The low 16 bits of MSR 0x35 give the thread count and bits 31:16 the core count.
                // For example, eax 0x00080010 gives 16 threads and 8 cores.
                WinIO.RDMSR(0x35, ref eax, ref edx);
                Threads = eax & 0xffff;
                Cores = (eax & 0xffff0000) >> ENABLE_ENHANCED_SPEEDSTEP;
            }
            catch
            {
                Cores = 0;
                Threads = 0;
            }
            #endregion

            #region CPUID_EAX0X1A//SmallCore SmallCache
            CPUID_EAX cpuidex = new CPUID_EAX(0x07);
            cpuidex.ECX(0, bytes);
            // bytes[13] bit 7 is EDX bit 15 of CPUID leaf 7. Only when it is set are cores split
            // into two kinds and per-kind cache sizes read.
            if ((bytes[13] & 0x80) == 0x80)
            {
                bool PCoreFind = false;//.P/LIKE
                bool ECoreFind = false;
                uint ThreadCount1 = 0;//.P/LIKE
                uint ThreadCount2 = 0;
                uint CoreCount1 = 0;//.P/LIKE
                uint CoreCount2 = 0;
                ulong Affinity = 0x0000000000000001;
                // Each pass pins the thread to the next single processor (mask 1, 2, 4, ...) so
                // that CPUID 0x1A, IsSecondaryThread and GetCacheInfo describe that processor. The
                // saved mask is restored at the end of every pass.
                ulong oldaffinity = ThreadAffinity.Set(Affinity);
                for (int i = 0; i < Threads; i++)
                {
                    ThreadAffinity.Set(Affinity);
                    CPUID_EAX cpuidex2 = new CPUID_EAX(0x1A);
                    cpuidex2.ECX(0, bytes);
                    // The top byte of CPUID 0x1A EAX selects the bucket. 0x20 feeds the SmallCores
                    // counts and 0x40 feeds the Cores counts, and any other value is ignored. A
                    // thread adds to its core count only when IsSecondaryThread is false.
                    if (bytes[3] == 0x20)
                    {
                        ThreadCount2 += 1;
                        if (!IsSecondaryThread())
                        {
                            CoreCount2 += 1;
                        }
                        if (!ECoreFind)//. find E/Like value
                        {
                            ECoreFind = true;
                            // Cache sizes are taken only from the first processor found of each
                            // kind. Only the 0x40 kind also stores way counts.
                            GetCacheInfo();
                            SmallL1CacheDataSize = l1cachedatasize;
                            SmallL1CacheInstSize = l1cacheinstsize;
                            SmallL2CacheSize = l2cachesize;
                            SmallL3CacheSize = l3cachesize;
                        }
                    }
                    else if (bytes[3] == 0x40)
                    {
                        //. find P/Like value
                        ThreadCount1 += 1;
                        if (!IsSecondaryThread())
                        {
                            CoreCount1 += 1;//.P/LIKE
                        }
                        if (!PCoreFind)
                        {
                            PCoreFind = true;
                            GetCacheInfo();
                            L1CacheDataSize = l1cachedatasize;
                            L1CacheInstSize = l1cacheinstsize;
                            L2CacheSize = l2cachesize;
                            L3CacheSize = l3cachesize;
                            L1CacheDataWay = l1cachedataway;
                            L1CacheInstWay = l1cacheinstway;
                            L2CacheWay = l2cacheway;
                            L3CacheWay = l3cacheway;
                        }
                    }
                    ThreadAffinity.Set(oldaffinity);
                    Affinity <<= 1;
                }
                SmallCores = CoreCount2;//.E/Like
                // On this path Cores is overwritten with the count of 0x40-kind cores alone.
                Cores = CoreCount1;//.P/Like
                DoesGetCacheInfo = true;
            }
            #endregion

            if (HardwareFeatures.Features.OCSupport && !lck)
            {
                #region MSR
                //FID	[18:16][14:8]
                //VID	[20]:[7:0]
                //Core/Cache turbo multipliers for 1-8 active cores	[7:0],[15:8],[23:16],[31:24],[39:32],[47:40],[55:48],[64:56]	[12:8],[20:16],[28:24],[36:32],[44:40],[52:48],[60:56],[68:64]	198h
                //power limit[14:0];default power limit[46:32];long duration[14:0];short duration[46:32]
                try
                {
                    WinIO.RDMSR(0x35, ref eax, ref edx);
                    // Rereads MSR 0x35, so Cores again holds the full core count from bits 31:16,
                    // replacing the per-kind count set above.
                    Cores = (uint)((eax & 0xffff0000) >> ENABLE_ENHANCED_SPEEDSTEP);
                }
                catch
                {
                    Cores = 0;
                }
                if (Cores > 0)
                {
                    // The arrays have 64 slots, so the code that fills them relies on Cores being
                    // at most 64.
                    CoreRatio = new uint[64];
                    CoreRatioMax = new uint[64];
                    defaultCoreRatioMax = new uint[64];
                    CoreRatioRange = new uint[64, 2];

                    //MSR 610h	Package C-State Configuration Control	[3:0][12:11][13]	[3:0][15][14]
                    WinIO.RDMSR(0x610, ref eax, ref edx);
                    MSR610h = ((ulong)edx << 32) + eax;
                    WinIO.RDMSR(0x601, ref eax, ref edx);
                    MSR601h = ((ulong)edx << 32) + eax;

                    //read from MSR for CoreRatioRange
                    WinIO.RDMSR(0x1AE, ref eax, ref edx);
                    MSR1AEh = ((ulong)edx << 32) + eax;
                    WinIO.RDMSR(0x1AD, ref eax, ref edx);
                    MSR1ADh = ((ulong)edx << 32) + eax;
                    //MSR 1ADh	Turbo Ratio Limit	[7:0]3核;[39:32]1核
                    //MSR 1AEh	Turbo Ratio Limit	[7:0]6核;[39:32]5核
                    WinIO.RDMSR(0x1AE, ref eax, ref edx);
                    ulong aelimit = ((ulong)edx << 32) + eax;
                    WinIO.RDMSR(0x1AD, ref eax, ref edx);
                    ulong adlimit = ((ulong)edx << 32) + eax;
                    uint cores = 0;
                    // Each byte of MSR 0x1AE is a cumulative core count, and the matching byte of
                    // 0x1AD is the ratio for cores up to that count. For example, with Cores 8,
                    // bytes 2,4,8 and ratios 50,48,45 give cores 0-1 = 50, 2-3 = 48, 4-7 = 45,
                    // then the loop breaks. Counts above Cores are capped.
                    for (uint i = 0; i < 8; i++)
                    {
                        uint AETL = (uint)(aelimit & 0xff);
                        uint ADTL = (uint)(adlimit & 0xff);
                        if (AETL > Cores) AETL = Cores;
                        for (uint a = cores; a < AETL; a++)
                        {
                            CoreRatio[cores] = CoreRatioMax[cores] = defaultCoreRatioMax[cores] = ADTL;
                            cores++;
                        }
                        if (cores == Cores)
                        {
                            break;
                        }
                        aelimit >>= 8;
                        adlimit >>= 8;
                    }
                    WinIO.RDMSR(0x0CE, ref eax, ref edx);
                    // Bits 15:8 of MSR 0xCE's low half give the non-turbo limit, and bits 23:16 of
                    // its high half (bits 55:48) give the minimum ratio. GetBCLK uses the first of
                    // these.
                    MAX_NON_TURBO_LIM_RATIO = ((eax >> 8) & 0xFF);//MAX NON TURBO RATIO LIMIT
                    Min_Operating_Ratio = ((edx >> ENABLE_ENHANCED_SPEEDSTEP) & 0xFF);//Min  OPERATING RATIO
                    for (int i = 0; i < Cores; i++)
                    {
                        CoreRatioRange[i, 0] = Min_Operating_Ratio;
                        CoreRatioRange[i, 1] = 99;
                        // When turbomode is 0, the active ratios drop to the non-turbo limit. The
                        // Max and default arrays keep the MSR ratios.
                        if (turbomode == 0)
                        {
                            CoreRatio[i] = MAX_NON_TURBO_LIM_RATIO;
                        }
                    }
                }
                #endregion

                // SavePerCoreRatio fills defaultPerCoreRatio, and the sort below then orders core
                // indices by that ratio.
                SavePerCoreRatio();
                rtOrder = new int[Cores];
                rtValue = new uint[Cores];
                for (int i = 0; i < Cores; i++)
                {
                    rtOrder[i] = i;
                    rtValue[i] = defaultPerCoreRatio[i];
                }
                // ToArray copies the ratios to serve as sort keys. Array.Sort reorders rtOrder
                // alongside them in ascending order, and both reversals make the result
                // descending. For example, ratios [48,50,47] give rtValue [50,48,47] and rtOrder
                // [1,0,2]. Array.Sort is not stable, so cores with equal ratios may come out in
                // any order.
                uint[] arry = rtValue.ToArray();
                Array.Sort(arry, rtOrder);
                Array.Reverse(arry);
                Array.Reverse(rtOrder);
                for (int i = 0; i < Cores; i++)
                {
                    rtValue[i] = arry[i];
                }
            }
            eax = edx = 0;
            WinIO.RDMSR(0x1A2, ref eax, ref edx);
            // Bits 23:16 of MSR 0x1A2 become CPUTjMax. This read and the write below run even when
            // overclocking is locked.
            CPUTjMax = ((eax >> ENABLE_ENHANCED_SPEEDSTEP) & 0xff);
            WinIO.WRMSR(0x38d, 0x222, 0);
            #endregion
        }

        /// <summary>
        /// Run-length encodes CPUPage.cpupage.CoreRatioChanged over the first Cores entries into
        /// rtStruct. Each entry gets the ratio, the run length in cores, and in numbers the running
        /// total of cores so far. For example, [50,50,48,48,48,45] gives {50,2,2}, {48,3,5},
        /// {45,1,6}.
        /// </summary>
        internal override void SetStructCoreRatio(bool init = true)
        {
            if (init)
            {
                rtStruct = new ObservableCollection<RatioStruct>();
            }
            else
            {
                // With init false the existing collection is emptied and refilled rather than
                // replaced.
                rtStruct.Clear();
            }
            uint lstratio = CPUPage.cpupage.CoreRatioChanged[0];
            int count = 1;
            for (int i = 1; i < Cores; i++)
            {
                if (lstratio != CPUPage.cpupage.CoreRatioChanged[i]) //循环中上一个数字与下一次数字不相等
                {
                    int stcount = (rtStruct.Count);//检查Struct列表
                    if (stcount > 0)
                    {
                        rtStruct.Add(new RatioStruct { ratio = lstratio, cores = count, numbers = count + (rtStruct[stcount - 1].numbers) });
                    }
                    else
                    {
                        rtStruct.Add(new RatioStruct { ratio = lstratio, cores = count, numbers = count });
                    }
                    lstratio = CPUPage.cpupage.CoreRatioChanged[i];
                    count = 1;//已知不相等的数字个数
                    // After eight entries the loop stops, and the final-run entry below is never
                    // added, so cores beyond the eighth run are left out.
                    if (rtStruct.Count >= 8)
                    {
                        break;
                    }
                }
                else
                {
                    count += 1;
                }
                // The last run is only closed here, on the last iteration. When Cores is 1 the
                // loop never runs and rtStruct stays empty.
                if (i == (Cores - 1))
                {
                    int stcount = 0;
                    if (rtStruct.Count > 0)
                    {
                        stcount = (rtStruct[(rtStruct.Count - 1)]).numbers;
                    }
                    rtStruct.Add(new RatioStruct { ratio = lstratio, cores = count, numbers = count + stcount });
                }
            }
        }
        /// <summary>
        /// Reads each core's default ratio through the OC mailbox while pinned to that core. The
        /// mask steps two processors per core (0x3, 0xC, ...) unless cores equal threads, which
        /// assumes each core's threads are adjacent. For example, Cores 8 and Threads 16 give eight
        /// masks in group 0. The do-while stops once group times 32 reaches Cores.
        /// </summary>
        internal override void SavePerCoreRatio()
        {
            int div = 2;
            ulong affinity = 0x03;
            if (Cores == Threads)
            {
                div = 1;
                affinity = 0x01;
            }
            ushort group = 0x00;
            int cores = 1;
            do
            {
                ThreadGroupAffinity.Set(group, new int[1]);
                ulong oldaffinity = ThreadAffinity.Set(affinity);
                for (int i = 0; i < (64 / div); i++)
                {
                    if (cores > Cores)
                    {
                        break;
                    }
                    ThreadAffinity.Set(affinity << (i * div));
                    int retry;
                    uint val = 0;
                    // Retries up to ten times until the mailbox reports completion code 0 and a
                    // non-zero value. After ten failures the last value is stored anyway, possibly
                    // 0.
                    for (retry = 0; retry < 10; retry++)
                    {
                        val = GetOCMailbox(OCMailboxAddr.CoreRatioRead, 0, 0);
                        if (OCMailboxCompletionCode == 0 && val != 0)
                        {
                            break;
                        }
                    }
                    // Bits 15:8 of the mailbox data are the ratio.
                    defaultPerCoreRatio[cores - 1] = (uint)((val >> 8) & 0xFF);
                    cores++;
                }
                ThreadGroupAffinity.Restore();
                ThreadAffinity.Set(oldaffinity);
                group += 1;
            } while ((group * (64 / div)) < Cores);
        }

        /// <summary>
        /// Runs a request through PCI bus 255, device 30, function 1. It waits for bit 31 of the
        /// interface register at 0xA4 to clear, writes val to the data register at 0xA0, then
        /// writes the command word with bit 31 set. For example, addr 1, subcommand 2 and command 3
        /// give 0x80010203. Neither wait loop has a limit, so the call blocks until the bit clears.
        /// </summary>
        internal override uint GetBIOSMailbox(uint command, uint subcommand, uint addr, ref uint val)
        {
            uint BIOS_DATA_REG = 0xA0, BIOS_INTF_REG = 0xA4;
            //BB:255,DD:30,FF:1
            uint result, tmp;
            uint retry = 0xFFFFFFFF;
            do
            {
                tmp = WinIO.GetPCI(255, 30, 1, BIOS_INTF_REG);//255 30 1 0xA4
            } while ((tmp & (1 << 31)) != 0);
            WinIO.SetPCI(255, 30, 1, BIOS_DATA_REG, val);
            tmp = 0x80000000 | (addr << 16) | (subcommand << 8) | command;
            WinIO.SetPCI(255, 30, 1, BIOS_INTF_REG, tmp);
            do
            {
            } while ((WinIO.GetPCI(255, 30, 1, BIOS_INTF_REG) & (1 << 31)) != 0);
            // The low byte of the interface register is returned as the status, and val receives
            // the data register by reference.
            retry = (uint)(WinIO.GetPCI(255, 30, 1, BIOS_INTF_REG)) & 0xFF;
            val = WinIO.GetPCI(255, 30, 1, BIOS_DATA_REG);
            return retry;
        }
        /// <summary>
        /// The command word goes in the high half of MSR 0x150: bit 31, cmd in bits 7:0, param1 in
        /// bits 15:8 and param2 from bit 16. The low half is written as 0, and the loops wait for
        /// bit 31 to clear before and after the write. Returns the low half, and stores the high
        /// half's low byte in OCMailboxCompletionCode for callers to check.
        /// </summary>
        internal override uint GetOCMailbox(uint cmd, uint param1, uint param2)
        {
            uint OC_MAILBOX = 0x150;
            uint oern = 0, eern = 0;//MSR register
            uint tmp = (uint)(0x80000000 | cmd | (param1 << 8) | (param2 << ENABLE_ENHANCED_SPEEDSTEP));
            do
            {
                WinIO.RDMSR(OC_MAILBOX, ref oern, ref eern);
            } while ((eern & 0x80000000) != 0);
            WinIO.WRMSR(OC_MAILBOX, 0, tmp);
            do
            {
                // Seeding both halves with a fixed pattern before each read means a read that
                // leaves them untouched still shows bit 31 set, so polling continues.
                oern = eern = 0xa5a5a5a5;
                WinIO.RDMSR(OC_MAILBOX, ref oern, ref eern);
            } while ((eern & 0x80000000) != 0);
            OCMailboxCompletionCode = eern & 0xFF;
            return oern;
        }
        /// <summary>
        /// Same protocol as GetOCMailbox, but val goes in the low half. The completion code is
        /// returned directly instead of being stored in OCMailboxCompletionCode.
        /// </summary>
        internal override uint SetOCMailbox(uint cmd, uint param1, uint param2, uint val)
        {
            uint OC_MAILBOX = 0x150;
            uint oern = 0, eern = 0;//MSR register
            uint tmp = (uint)(0x80000000 | cmd | (param1 << 8) | (param2 << ENABLE_ENHANCED_SPEEDSTEP));
            do
            {
                WinIO.RDMSR(OC_MAILBOX, ref oern, ref eern);
            } while ((eern & 0x80000000) != 0);
            WinIO.WRMSR(OC_MAILBOX, val, tmp);
            do
            {
                oern = eern = 0xa5a5a5a5;
                WinIO.RDMSR(OC_MAILBOX, ref oern, ref eern);
            } while ((eern & 0x80000000) != 0);
            return eern & 0xFF;
        }
        /// <summary>
        /// Walks CPUID leaf 4 subleaves 0-7 on the current processor and stops at the first
        /// all-zero result. Despite the variable names, cachetype holds EAX bits 7:5 (the level),
        /// while EAX bits 4:0 give the type. Size is ways times the other three EBX/ECX fields,
        /// each plus one. For example, 12 ways, 1, 64 and 64 give 49152. Exceptions are swallowed,
        /// leaving earlier fields in place.
        /// </summary>
        private void GetCacheInfo()
        {
            //EAX 
            //Bits 04-00: Cache Type Field.
            //0 = Null - No more caches.
            //1 = Data Cache.
            //2 = Instruction Cache.
            //3 = Unified Cache.
            //4-1Fh = Reserved.
            //Bits 07-05: Cache Level
            try
            {
                uint cachetype = 0;
                uint cachelevel = 0;
                uint FullyAssociative = 0;
                uint SelfInitializingCacheLevel = 0;
                for (int i = 0; i < 8; i++)
                {
                    byte[] bytes = new byte[ENABLE_ENHANCED_SPEEDSTEP];
                    CPUID_EAX cpuidex = new CPUID_EAX(4);
                    cpuidex.ECX(i, bytes);
                    uint EAX = (uint)(bytes[0] + (bytes[1] << 8) + (bytes[2] << ENABLE_ENHANCED_SPEEDSTEP) + (bytes[3] << 24));
                    uint EBX = (uint)(bytes[4] + (bytes[5] << 8) + (bytes[6] << ENABLE_ENHANCED_SPEEDSTEP) + (bytes[7] << 24));
                    uint ECX = (uint)(bytes[8] + (bytes[9] << 8) + (bytes[10] << ENABLE_ENHANCED_SPEEDSTEP) + (bytes[11] << 24));
                    uint EDX = (uint)(bytes[12] + (bytes[13] << 8) + (bytes[14] << ENABLE_ENHANCED_SPEEDSTEP) + (bytes[15] << 24));
                    if ((EAX | EBX | ECX | EDX) == 0)
                    {
                        break;
                    }
                    cachetype = (EAX & 0xE0) >> 5;
                    cachelevel = (EBX >> 12 & 0x3FF) + 1;//ph
                    FullyAssociative = (EBX & 0xFFF) + 1;//cline
                    SelfInitializingCacheLevel = ECX + 1;//cset
                    if (cachetype == 0x1)
                    {
                        if ((EAX & 0x1F) == 0x1)//Data
                        {
                            l1cachedataway = (EBX >> 22) + 1;
                            l1cachedatasize = l1cachedataway * cachelevel * FullyAssociative * SelfInitializingCacheLevel;
                        }
                        else if ((EAX & 0x1F) == 0x2)//Inst
                        {
                            l1cacheinstway = (EBX >> 22) + 1;
                            l1cacheinstsize = l1cacheinstway * cachelevel * FullyAssociative * SelfInitializingCacheLevel;
                        }
                    }
                    else if (cachetype == 0x2)
                    {
                        if ((EAX & 0x1F) == 0x3)
                        {
                            l2cacheway = (EBX >> 22) + 1;
                            l2cachesize = l2cacheway * cachelevel * FullyAssociative * SelfInitializingCacheLevel;
                        }
                    }
                    else if (cachetype == 0x3)
                    {
                        if ((EAX & 0x1F) == 0x3)
                        {
                            l3cacheway = (EBX >> 22) + 1;
                            l3cachesize = l3cacheway * cachelevel * FullyAssociative * SelfInitializingCacheLevel;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Acts on the processor that runs the thread, so callers pin affinity first. If bit 28 of
        /// CPUID 1 EDX is clear, it returns false. Otherwise the low bits of the CPUID 0x0B ID in
        /// EDX, below the shift width in EAX bits 4:0, pick the thread within a core. For example,
        /// a shift of 1 and ID 5 gives 1 (secondary), while ID 4 gives 0.
        /// </summary>
        internal override bool IsSecondaryThread()
        {
            byte[] bytes = new byte[ENABLE_ENHANCED_SPEEDSTEP];
            CPUID_EAX cpuid1ex = new CPUID_EAX(1);
            cpuid1ex.ECX(0, bytes);
            if ((bytes[15] & ENABLE_ENHANCED_SPEEDSTEP) == 0)
            {
                return false;
            }
            CPUID_EAX cpuidex = new CPUID_EAX(0x0B);
            cpuidex.ECX(0, bytes);
            uint EAX = (uint)(bytes[0] + (bytes[1] << 8) + (bytes[2] << ENABLE_ENHANCED_SPEEDSTEP) + (bytes[3] << 24));
            int EDX = (int)(bytes[12] + (bytes[13] << 8) + (bytes[14] << ENABLE_ENHANCED_SPEEDSTEP) + (bytes[15] << 24));
            uint levelnumber = EAX & 0x1F;
            uint smask = ~((uint.MaxValue) << ((int)levelnumber));
            if ((uint)(EDX & smask) > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Delegates to the PCH SMBus reader only when OC support is on and a supported PCH is
        /// present.
        /// </summary>
        public override void ReadXMP()
        {
            if (HardwareFeatures.Features.OCSupport)
            {
                if (MainWindow.MainWin.pch != null && MainWindow.MainWin.pch.IsSupport)
                {
                    MainWindow.MainWin.pch.SMB.ReadXMP();
                }
            }
        }
        public override void GetCPUitemsvalue()
        {
            uint eax = 0, edx = 0;
            // Bit 16 of MSR 0x1A0 sets SpeedStep, and a set high-half bit 6 (bit 38) means turbo
            // is off. Turbo is forced to 0 whenever SpeedStep is 0.
            WinIO.RDMSR(0x1A0, ref eax, ref edx);
            if (((eax >> ENABLE_ENHANCED_SPEEDSTEP) & 1) == 0)
            {
                speedstep = defaultspeedstep = 0;
            }
            else
            {
                speedstep = defaultspeedstep = 1;
            }
            if (((edx >> 6) & 1) == 0)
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
            WinIO.RDMSR(0x610, ref eax, ref edx);
            // Profile index 1 is picked only when both halves of MSR 0x610 end in 0xFFF8 and MSR
            // 0x601's low 13 bits are all set. Otherwise the selection is left as it is.
            if (((edx & 0xFFFF) == 0xFFF8) && ((eax & 0xFFFF) == 0xFFF8))//FrequencyLimit
            {
                WinIO.RDMSR(0x601, ref eax, ref edx);
                if (((eax & 0x1FFF) == 0x1FFF))
                {
                    CPUPage.cpupage.Profile_Box.SelectedIndex = 1;
                }
            }
            //CPU Core OC Lock 
            bool locked = false;
            // The checks run in order and stop at the first lock found: the page flag, MSR 0x601
            // bit 31, MSR 0x610 bit 63, then PCI 255:30:0 register 0xEC bit 31. The last check
            // applies only when the dword at offset 0 matches the constant.
            if (CPUPage.cpupage.OC_LOCK)
            {
                locked = true;
            }
            //Turbo Power Limit Lock			[31]:1P
            if (!locked)
            {
                WinIO.RDMSR(0x601, ref eax, ref edx);
                if ((eax & (1U << 31)) != 0)
                {
                    locked = true;
                }
            }
            //FCLP:Frequency Clipping			[31]:1P
            if (!locked)
            {
                WinIO.RDMSR(0x610, ref eax, ref edx);
                if ((edx & (1U << 31)) != 0)
                {
                    locked = true;
                }
            }
            //電圧設定が OS により保護されているか?
            if (!locked)
            {
                if (0x32588086 == WinIO.GetPCI(255, 30, 0, 0x00))
                {
                    if ((WinIO.GetPCI(255, 30, 0, 0xEC) & (1U << 31)) != 0) // OS_MAIB_SUSPEND
                    {
                        locked = true;
                    }
                }
            }
            if (locked)
            {
                CPUPage.cpupage.ProfileStr.Visibility = CPUPage.cpupage.Profile_Box.Visibility = Visibility.Hidden;
                CPUPage.cpupage.ProfileStr.IsEnabled = CPUPage.cpupage.Profile_Box.IsEnabled = false;
                CPUPage.cpupage.CoreMultipliersStr.Visibility = Visibility.Hidden;
                CPUPage.cpupage.CPUSettingCanvas.IsEnabled = false;
                // Clearing OCSupport turns off later overclock work gated on it, such as ReadXMP
                // and the constructor's ratio setup.
                HardwareFeatures.Features.OCSupport = false;//show OC ?
                CPUPage.cpupage.OC_LOCK = true;//lock ?
            }
            else
            {
                if (HardwareFeatures.Features.NewActiveCore)
                {
                    CPUPage.cpupage.CoreMultipliersStr.Visibility = Visibility.Hidden;
                }
            }
            // The BCLK controls are hidden on every path.
            CPUPage.cpupage.CPUBCLKStr.Visibility = CPUPage.cpupage.BCLKtextBox.Visibility = Visibility.Hidden;
            CPUPage.cpupage.BCLKslider.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Read-modify-write of MSR 0x1A0. An index above 0 clears the turbo-disable bit or sets
        /// the SpeedStep bit. Index 0 does the opposite, and a negative index leaves the bit and
        /// field unchanged. The MSR is written back and true returned in every case.
        /// </summary>
        internal override bool TurboModeSpeedStepSetting(int TurboModeBoxSelectedIndex, int SpeedStepBoxSelectedIndex)
        {
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0x1A0, ref eax, ref edx);
            if (TurboModeBoxSelectedIndex > 0)//TM
            {
                edx = edx & (~(1U << 6));// 1:Turbo Mode Disable
                turbomode = 1;
            }
            else if (TurboModeBoxSelectedIndex == 0)
            {
                edx = edx | (1 << 6);
                turbomode = 0;
            }
            if (SpeedStepBoxSelectedIndex > 0)
            {
                eax = eax | (1 << ENABLE_ENHANCED_SPEEDSTEP);
                speedstep = 1;
            }
            else if (SpeedStepBoxSelectedIndex == 0)
            {
                eax = eax & ~(1U << ENABLE_ENHANCED_SPEEDSTEP);
                speedstep = 0;
            }
            //Enable Enhanced Intel SpeedStep Technology

            WinIO.WRMSR(0x1A0, eax, edx);
            return true;
        }
        /// <summary>
        /// Member order gives the mailbox domain numbers 0-9, and Reserved keeps 3 unused.
        /// </summary>
        public enum OCDomainID
        {
            IACore,
            GT,
            RING,
            Reserved,
            VCCCFN,
            VCCIO,
            VCCMDFIA,
            VCCMDFI,
            VCCDDRD,
            VCCDDRA
        }
        /// <summary>
        /// Member order is the index used by callers and by OCMailboxVoltages.
        /// </summary>
        public enum OCVoltage
        {
            Core,
            Ring,
            VCCCFN,
            VCCIO,
            VCCMDFIA,
            VCCMDFI,
            VCCDDRD,
            VCCDDRA,
        }
        /// <summary>
        /// Maps a voltage index to its domain. For example, Ring (1) maps to RING (2) and VCCCFN
        /// (2) maps to 4. Out-of-range values fall back to IACore.
        /// </summary>
        private OCDomainID GetOCMailboxDomainID(OCVoltage index)
        {
            OCDomainID domain = OCDomainID.IACore;
            switch (index)
            {
                case OCVoltage.Core: domain = OCDomainID.IACore; break;
                case OCVoltage.Ring: domain = OCDomainID.RING; break;
                case OCVoltage.VCCCFN: domain = OCDomainID.VCCCFN; break;
                case OCVoltage.VCCIO: domain = OCDomainID.VCCIO; break;
                case OCVoltage.VCCMDFIA: domain = OCDomainID.VCCMDFIA; break;
                case OCVoltage.VCCMDFI: domain = OCDomainID.VCCMDFI; break;
                case OCVoltage.VCCDDRD: domain = OCDomainID.VCCDDRD; break;
                case OCVoltage.VCCDDRA: domain = OCDomainID.VCCDDRA; break;
            }
            return domain;
        }
        /// <summary>
        /// For a non-zero value, the new field is value times 1.024, rounded, in bits 19:8. It is
        /// combined with the current low byte and with bit 20. For example, 1200 gives 1229
        /// (0x4CD), so 0x4CD00 | bit 20. A value of 0 writes back only the low byte for indexes 0
        /// and 1, or 0 for the rest. Returns the raw value read back.
        /// </summary>
        public override uint SetOCMailboxVoltage(int index, uint value)
        {
            uint val;
            OCDomainID domain = GetOCMailboxDomainID((OCVoltage)index);
            if (value == 0)
            {
                if (index == 0 || index == 1)
                {
                    val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)domain, 0) & (0xFF);
                    SetOCMailbox(OCMailboxAddr.RatioLimit2, (uint)domain, 0, val);
                }
                else
                {
                    SetOCMailbox(OCMailboxAddr.RatioLimit2, (uint)domain, 0, 0);
                }

            }
            else
            {
                uint tmp = (uint)Math.Round(value * 1.024) << 8;
                val = ((GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)domain, 0)) & (0xFF)) | (tmp) | (1 << 20);
                SetOCMailbox(OCMailboxAddr.RatioLimit2, (uint)domain, 0, val);
            }
            val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)domain, 0);
            return val;
        }
        public override void GetOCMailboxVoltages()
        {
            try
            {
                uint val = 0;
                foreach (OCVoltage idx in Enum.GetValues(typeof(OCVoltage)))
                {
                    OCDomainID domain = GetOCMailboxDomainID(idx);
                    val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)domain, 0);
                    // Converts bits 19:8 by times 1000/1024, then rounds to a multiple of 10. For
                    // example, 1240 gives 1211, which becomes 1210. Math.Round rounds midpoints to
                    // even, so 1225 becomes 1220. An exception stops the loop, and later entries
                    // keep their old values.
                    val = (uint)Math.Round(((val >> 8) & 0xFFF) * 1000.0 / 1024);
                    val = ((uint)Math.Round(val / 10.0)) * 10;
                    OCMailboxVoltages[(int)idx] = val;
                }
            }
            catch
            {
            }
        }
        public override void GetOCMailboxVoltage(int index)
        {
            try
            {
                uint val = 0;
                OCDomainID domain = GetOCMailboxDomainID((OCVoltage)index);
                val = GetOCMailbox(OCMailboxAddr.RatioLimit, (uint)domain, 0);
                // Same conversion as GetOCMailboxVoltages, for one index only.
                val = (uint)Math.Round(((val >> 8) & 0xFFF) * 1000.0 / 1024);
                val = ((uint)Math.Round(val / 10.0)) * 10;
                OCMailboxVoltages[(int)index] = val;
            }
            catch
            {
            }
        }
        public override void ShowCPUFrequency()
        {
            uint eax, edx;
            uint ratio;
            // Skipped while settings are being applied.
            if (CPUPage.cpupage.CPUApplying)
            {
                return;
            }
            try
            {
                // Group 0 is selected and MSR 0x198 is read on processor mask 1. Bits 14:8 give
                // the current ratio, and any failure falls back to CoreRatio[0].
                ThreadGroupAffinity.Set(0, new int[1]);
                WinIO.RdmsrTx(0x198, out eax, out edx, 0x01);
                ratio = (uint)((eax >> 8) & 0x7F);
            }
            catch
            {
                ratio = (uint)CoreRatio[0];
            }
            realRatio = ratio;
            // BCLK is in MHz, so 100.0 times 50 formats as "5000.00". A non-positive product
            // leaves CoreCLK unchanged.
            double clk = BCLK * ratio;
            if (clk > 0)
            {
                CoreCLK = string.Format("{0:F2}", clk);
            }
            GetOCMailboxVoltages();
        }
        public override void ShowBCLK()
        {
            uint val;
            // Either path yields kHz, which is divided by 1000 into MHz. For example, 100000
            // becomes 100.0. A zero result leaves BCLK unchanged.
            if (!ShowBCLKOneWay)
            {
                val = GetBCLK();
            }
            else
            {
                val = (uint)BCLKOneWay;
            }
            if (val > 0)
            {
                BCLK = (val / 1000.0);
            }
        }

        /// <summary>
        /// Native spin routine taking a count. GetBCLK calls it before zeroing the counters and
        /// again before reading them.
        /// </summary>
        [DllImport("isob.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int i_SpinALot(int spinCount);
        public override uint GetBCLK()
        {
            // Everything below runs pinned to processor 0, so both counters and the ratio come
            // from the same processor.
            ulong oldaffinity = ThreadAffinity.Set(0x0000000000000001);

            i_SpinALot(8888);
            WinIO.WRMSR(0xE7, 0, 0);
            WinIO.WRMSR(0xE8, 0, 0);

            i_SpinALot(47240);

            WinIO.RDMSR(0xE7, ref eax0E7, ref edx0E7);
            WinIO.RDMSR(0xE8, ref eax0E8, ref edx0E8);
            WinIO.RDMSR(0x198, ref eax, ref edx);

            ThreadAffinity.Set(oldaffinity);

            old0E7 = ((ulong)edx0E7 << 32) + eax0E7;
            old0E8 = ((ulong)edx0E8 << 32) + eax0E8;

            if (old0E7 == 0 || old0E8 == 0)
            {
                return (uint)oldBCLK;
            }
            realRatio = (uint)((eax >> 8) & 0x7F);
            // Frequency in MHz is the counter ratio times the non-turbo limit times 100, and
            // dividing by the current ratio gives BCLK in kHz. For example, 0xE8/0xE7 = 1.25 and
            // limit 40 give 5000 MHz, and ratio 50 gives 100000 kHz. This relies on the
            // constructor having set MAX_NON_TURBO_LIM_RATIO.
            double CPUPCLK = (double)old0E8 * MAX_NON_TURBO_LIM_RATIO * 100 / (double)old0E7;
            double BCLK = CPUPCLK / realRatio * 1000;
            // A reading is kept only if it is within 500 kHz of the last kept value, or is the
            // third rejection in a row, and is between 99000 and 101000 kHz. Every rejection
            // returns the previous value, so the result is always in that band or the starting
            // 100000.
            if (Math.Abs(BCLK - oldBCLK) >= 500)
            {
                // A single counter serves both checks, so rejections add up across them and across
                // calls.
                trygetcount += 1;
                if (trygetcount < 3)
                {
                    return (uint)oldBCLK;
                }
                else
                {
                    // On the third jump in a row the reading passes this check but must still pass
                    // the range check.
                    trygetcount = 0;
                }
            }
            if ((BCLK < 99000) || (BCLK > 101000))
            {
                trygetcount += 1;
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
            oldBCLK = BCLK;
            // CoreCLK is updated only for accepted readings, with the measured frequency in MHz.
            CoreCLK = string.Format("{0:F2}", ((double)CPUPCLK));
            return (uint)BCLK;
        }
    }
}
