/*
 * Detects a hybrid processor's topology, per-core-type cache sizes and per-core ratios in the
 * constructor, then serves mailbox, frequency and clock reads for the base CPU class. The
 * constructor pins the calling thread to each logical processor in turn, so CPUID and mailbox
 * reads describe that processor. It calls GetCacheInfo, which writes shared scratch fields that
 * the constructor then copies into the base-class cache properties. GetOCMailbox and SetOCMailbox
 * use the same poll, write, poll sequence on MSR 0x150, and GetOCMailbox leaves its status in
 * OCMailboxCompletionCode for callers to check. ShowCPUFrequency multiplies BCLK, set by ShowBCLK,
 * by the current ratio, so it reports nothing while BCLK is 0.
 */
using VellaTia.HardwareFeatures;
using System;
using System.Linq;

namespace VellaTia.CPU
{
    public class ArrowLake : CPU
    {
        /// <summary>
        /// Base address read from PCI configuration space of device 0:0.0 in the constructor;
        /// GetBCLK reads memory at an offset from it.
        /// </summary>
        private uint pciexbar;
        /// <summary>
        /// Scratch results of GetCacheInfo. Each call overwrites only the entries whose CPUID leaf
        /// 4 subleaf it finds, so a level absent on the current core keeps the value from the
        /// previous call.
        /// </summary>
        private uint l1cachedataway = 0;
        private uint l1cachedatasize = 0;
        private uint l1cacheinstway = 0;
        private uint l1cacheinstsize = 0;
        private uint l2cacheway = 0;
        private uint l2cachesize = 0;
        private uint l3cacheway = 0;
        private uint l3cachesize = 0;
        private const int TURBO_MODE_DISABLE = 38;        // bit 38 - turbo mode disable
        /// <summary>
        /// The value 16 serves below both as a shift count, placing a value at bit 16, and in
        /// IsSecondaryThread as the bit mask 0x10; changing it changes both.
        /// </summary>
        private const int ENABLE_ENHANCED_SPEEDSTEP = 16; // bit 16 - enhanced SpeedStep

        public ArrowLake()
        {
            uint eax = 0, edx = 0;

            // Receives CPUID results as four little-endian 32-bit registers: EAX in bytes 0-3, EBX
            // in 4-7, ECX in 8-11 and EDX in 12-15.
            byte[] x = new byte[16];

            try
            {
                WinIO.RDMSR(0x195, ref eax, ref edx);
                // Bit 1 of the low half clear turns IsUnderVoltProtection off; otherwise it keeps
                // the base default true.
                if ((eax & 2) == 0) IsUnderVoltProtection = false;
            }
            catch
            {
                Cores = Threads = 0u;
            }

            try
            {
                /* Read core and thread count */
                WinIO.RDMSR(0x35, ref eax, ref edx);
                // The low 16 bits give threads and the next 16 bits give cores; e.g. eax
                // 0x00080010 yields Threads 16 and Cores 8. On failure both stay 0, which also
                // makes the hybrid loop below run no iterations.
                Threads = eax & 0xFFFFu;
                Cores = (eax & 0xFFFF0000u) >> (ENABLE_ENHANCED_SPEEDSTEP);
            }
            catch
            {
                Cores = Threads = 0u;
            }

            // Sized to the maximum core count; only the first coreid entries receive P-core data.
            rtOrder = new int[BrilaTec.MAXCPUCORES];
            rtValue = new uint[BrilaTec.MAXCPUCORES];
            CPUID_EAX eax7 = new CPUID_EAX(0x7);
            eax7.ECX(0x0, x);
            // Byte 13 bit 7 is EDX bit 15 of CPUID leaf 7. Without that bit this whole block is
            // skipped, leaving SmallCores 0, DoesGetCacheInfo false, the cache properties 0 and
            // Cores as read from the MSR.
            if ((x[13] & 0x80) == 0x80)  // Hybrid processor
            {
                bool GetCacheInfooneway = false, GetCacheInfooneSmallway = false;
                uint P = 0, E = 0, coreid = 0, smallcoreid = 0;
                ulong P_AffinityMask = 1;
                // Logical processor i is probed by pinning to mask 1 << i. The value returned by
                // this first Set is passed back to Set after each probe.
                var CurrentAffinity = ThreadAffinity.Set(P_AffinityMask);
                for (int i = 0; i < Threads; i++)
                {
                    ThreadAffinity.Set(P_AffinityMask);

                    CPUID_EAX eax1A = new CPUID_EAX(26);
                    // Byte 3 is the top byte of EAX for leaf 0x1A, the core type of the processor
                    // the thread is now pinned to.
                    eax1A.ECX(0x0, x);
                    if (x[3] == 0x20) // e
                    {
                        E++;
                        // Only the first thread of each core is counted, so smallcoreid and coreid
                        // count cores, not threads.
                        if (IsSecondaryThread() == false)
                        {
                            uint mailboxval = 0;

                            // Makes up to 10 attempts and stops at the first reply with completion
                            // code 0 and a nonzero value; otherwise the last reply is kept.
                            for (int Loop = 0; Loop < 10; Loop++)
                            {
                                mailboxval = GetOCMailbox(OCMailboxAddr.CoreRatioRead, 0, 0);
                                if (OCMailboxCompletionCode == 0 && mailboxval > 0) break;
                            }
                            smallcoreid++;
                        }
                        // Cache data is read once per core type, while pinned to a processor of
                        // that type. Only sizes, not ways, are copied for E-cores.
                        if (GetCacheInfooneSmallway == false)
                        {
                            GetCacheInfooneSmallway = true;
                            GetCacheInfo();
                            SmallL1CacheDataSize = l1cachedatasize;
                            SmallL1CacheInstSize = l1cacheinstsize;
                            SmallL2CacheSize = l2cachesize;
                            SmallL3CacheSize = l3cachesize;
                        }
                    }
                    else if (x[3] == 0x40) // p
                    {
                        P++;
                        if (IsSecondaryThread() == false)
                        {
                            uint mailboxval = 0;

                            for (int Loop = 0; Loop < 10; Loop++)
                            {
                                mailboxval = GetOCMailbox(OCMailboxAddr.CoreRatioRead, 0, 0);
                                if (OCMailboxCompletionCode == 0 && mailboxval > 0) break;
                            }
                            // Records the logical processor this P-core was probed on and its
                            // ratio from bits 8-15 of the reply; e.g. a reply of 0x3900 gives
                            // ratio 0x39 = 57.
                            rtOrder[coreid] = i;
                            rtValue[coreid] = (mailboxval >> 8) & 0xFF;
                            coreid++;
                        }
                        if (GetCacheInfooneway == false)
                        {
                            GetCacheInfooneway = true;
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
                    ThreadAffinity.Set(CurrentAffinity);
                    P_AffinityMask <<= 1;
                }
                // Sort reorders the key array in place together with rtOrder, so it works on a
                // copy. Sorting ascending and then reversing both arrays puts ratios in descending
                // order with the zero-filled unused entries last; e.g. rtValue {55, 57, 0, ...}
                // with rtOrder {0, 2, 0, ...} becomes {57, 55, 0, ...} and {2, 0, ...}.
                var rtValueArray = rtValue.ToArray();
                Array.Sort(rtValueArray, rtOrder); // sort the ordering by rtValue
                Array.Reverse(rtValueArray);
                Array.Reverse(rtOrder);
                // Only the first coreid sorted values are written back into rtValue.
                for (int i = 0; i < coreid; i++)
                    rtValue[i] = rtValueArray[i];

                SmallCores = smallcoreid;
                // Since Cores is coreid plus SmallCores, PCores ends up equal to coreid.
                Cores = coreid + SmallCores;
                DoesGetCacheInfo = true;
                PCores = Cores - SmallCores;
                // E-cores are grouped four to a cluster, rounding up: 16 E-cores give 4 clusters
                // and 6 give 2.
                ECoresClusters = SmallCores / 4;
                if (SmallCores % 4 != 0) ECoresClusters++;
            }

            if (Features.OCSupport)
            {
                // For each P-core index, GetXTU returns the current ratio, which is stored as both
                // CoreRatio and CoreRatioMax. It also fills the two range entries and the default
                // maximum through its ref arguments.
                for (int i = 0; i < Cores - SmallCores; i++)
                {
                    CoreRatio[i] = CoreRatioMax[i] = (uint)WMIXTUOC.GetXTU(WMIXTUOC.Active_Core_Id[i], ref CoreRatioRange[i, 0], ref CoreRatioRange[i, 1], ref defaultCoreRatioMax[i]);
                }
                for (int i = 0; i < ECoresClusters; i++)
                    ECoreClusterRatio[i] = ECoreClusterRatioMax[i] = (uint)WMIXTUOC.GetXTU(WMIXTUOC.ECoreCluster_Id[i], ref ECoreClusterRatioRange[i, 0], ref ECoreClusterRatioRange[i, 1], ref defaultECoreClusterRatioMax[i]);
            }

            eax = edx = 0;

            WinIO.RDMSR(0x1A2, ref eax, ref edx);
            // Bits 16-23 of the low half give CPUTjMax; e.g. eax 0x00690000 gives 0x69 = 105.
            CPUTjMax = (eax >> ENABLE_ENHANCED_SPEEDSTEP) & 0xFFu;

            // Both values keep only the upper 16 bits of the configuration register.
            pciexbar = WinIO.GetPCI(0x0u, 0x0u, 0x0, 0x48) & 0xFFFF0000u;
            espi_lgmr = WinIO.GetPCI(0x0u, 0x1fu, 0x0u, 0x98) & 0xFFFF0000u;
        }

        // overclocking mailbox
        internal override uint GetOCMailbox(uint cmd, uint param1, uint param2)
        {
            uint eax = 0xFFFFFFFF, edx = 0xFFFFFFFF;

            // cmd sits in the low bits, param1 is shifted by 8 and param2 by 16; e.g. cmd 0x10,
            // param1 2 and param2 0 give 0x80000210. Bit 31, set here, is the bit the loops below
            // poll in edx.
            uint mailboxcmd = 0x80000000 | cmd | (param1 << 8) | (param2 << ENABLE_ENHANCED_SPEEDSTEP);

            // Spins until bit 31 of edx is clear, so a command is written only once the previous
            // one has finished.
            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            WinIO.WRMSR(0x150, 0, mailboxcmd);

            // Waits for the command just written to finish, resetting both registers to a fixed
            // pattern before every read.
            do
            {
                eax = edx = 0xA5A5A5A5;
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            // The low byte of edx is the completion code, which the constructor treats as success
            // when 0; the data returned is eax.
            OCMailboxCompletionCode = (edx & 0xFF);

            return eax;
        }
        internal override uint SetOCMailbox(uint cmd, uint param1, uint param2, uint val)
        {
            uint eax = 0, edx = 0;
            uint mailboxcmd = 0x80000000 | cmd | (param1 << 8) | (param2 << ENABLE_ENHANCED_SPEEDSTEP);

            do
            {
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            // val is written as the data half alongside the command word.
            WinIO.WRMSR(0x150, val, mailboxcmd);

            do
            {
                eax = edx = 0xA5A5A5A5;
                WinIO.RDMSR(0x150, ref eax, ref edx);
            } while ((edx & 0x80000000) != 0);

            // Unlike GetOCMailbox, this returns the completion code directly and leaves
            // OCMailboxCompletionCode unchanged.
            return (edx & 0xFF);
        }

        private void GetCacheInfo()
        {
            try
            {
                uint eax, ebx, ecx, edx;
                // Walks up to 8 subleaves of CPUID leaf 4 and stops at the first one whose four
                // registers are all zero.
                for (int i = 0; i < 8; i++)
                {
                    byte[] x = new byte[16];
                    CPUID_EAX eax4 = new CPUID_EAX(4);
                    eax4.ECX(i, x);
                    eax = x[0] + ((uint)x[1] << 8) + ((uint)x[2] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)x[3] << 24);
                    ebx = x[4] + ((uint)x[5] << 8) + ((uint)x[6] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)x[7] << 24);
                    ecx = x[8] + ((uint)x[9] << 8) + ((uint)x[10] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)x[11] << 24);
                    edx = x[12] + ((uint)x[13] << 8) + ((uint)x[14] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)x[15] << 24);
                    if ((eax | ebx | ecx | edx) == 0) break;
                    // The cache level is EAX bits 5-7, and the cache type is EAX bits 0-4 (1 data,
                    // 2 instruction, 3 unified).
                    uint CacheLevel = (eax & 0xE0) >> 5;
                    uint L = (ebx & 0xFFF) + 1;
                    uint P = ((ebx >> 12) & 0x3ff) + 1;
                    uint Cache_Sets = ecx + 1;
                    if (CacheLevel == 1)
                    {
                        if ((eax & 0x1f) == 1)
                        {
                            l1cachedataway = (ebx >> 22) + 1;
                            // Size in bytes is partitions * line size * sets * ways; e.g. 1
                            // partition, 64-byte lines, 64 sets and 12 ways give 49152.
                            l1cachedatasize = P * L * Cache_Sets * l1cachedataway;
                        }
                        else if ((eax & 0x1f) == 2)
                        {
                            l1cacheinstway = (ebx >> 22) + 1;
                            l1cacheinstsize = P * L * Cache_Sets * l1cacheinstway;
                        }
                    }
                    else if (CacheLevel == 2)
                    {
                        if ((eax & 0x1f) == 3)
                        {
                            l2cacheway = (ebx >> 22) + 1;
                            l2cachesize = P * L * Cache_Sets * l2cacheway;
                        }
                    }
                    else if ((CacheLevel == 3) && ((eax & 0x1f) == 3))
                    {
                        l3cacheway = (ebx >> 22) + 1;
                        l3cachesize = P * L * Cache_Sets * l3cacheway;
                    }
                }
            }
            catch
            {


            }
        }

        internal override bool IsSecondaryThread()
        {
            byte[] x = new byte[16];
            CPUID_EAX eax1 = new CPUID_EAX(0x1);
            eax1.ECX(0x0, x);
            // Without the HTT flag (EDX bit 28, which is bit 4 of byte 15), no thread is treated
            // as secondary.
            if ((x[15] & ENABLE_ENHANCED_SPEEDSTEP) == 0) // EDX bit 28 HTT
                return false;
            CPUID_EAX eax0B = new CPUID_EAX(0xb);
            eax0B.ECX(0x0, x);
            // From leaf 0xB subleaf 0, the low 5 bits of level_number give the shift width of the
            // thread level, and level_type is built from EDX, the x2APIC ID of the current
            // processor.
            uint level_number = x[0] + ((uint)x[1] << 8) + ((uint)x[2] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)x[3] << 24);
            int level_type = x[12] + (x[13] << 8) + (x[14] << ENABLE_ENHANCED_SPEEDSTEP) + (x[15] << 24);
            uint mask = level_number & 0x1f;
            // A nonzero thread field marks a secondary thread: with a shift of 1, cmask is 1, so
            // ID 5 is secondary and ID 4 is primary.
            uint cmask = ~(0xffffffff << (int)mask);
            if (((uint)level_type & cmask) > 0)
                return true;
            else
                return false;
        }
        public override void ReadXMP()
        {
            // Reads only when overclocking is supported, MainWin.pch is present and its IsSupport
            // is true.
            if (Features.OCSupport && MainWindow.MainWin.pch != null && MainWindow.MainWin.pch.IsSupport)
                MainWindow.MainWin.pch.SMB.ReadDDR5(4);
        }

        public override void GetCPUitemsvalue()
        {
            uint tmpval;
            // GetXTU returns the current value and passes the default out through tmpval.
            speedstep = (int)WMIXTUOC.GetXTU(41, out tmpval);
            defaultspeedstep = (int)tmpval;
            turbomode = (int)WMIXTUOC.GetXTU(26, out tmpval);
            defaultturbomode = (int)tmpval;
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0xCE, ref eax, ref edx);
            // Taken from bits 8-15 of the low half of MSR 0xCE.
            MAX_NON_TURBO_LIM_RATIO = (eax >> 8) & 0xFF;
        }

        public override void ShowCPUFrequency()
        {
            uint eax = 0, edx = 0;
            try
            {
                // The ratio is bits 8-14 of the low half. If the read throws, CoreRatio[0] is used
                // instead.
                WinIO.RdmsrTx(0x198, out eax, out edx, 1);
                eax = (eax >> 8) & 0x7f;
            }
            catch
            {
                eax = CoreRatio[0];
            }
            realRatio = eax;
            // E.g. BCLK 100.0 and ratio 52 give 5200.00; a zero product leaves CoreCLK unchanged.
            double f = BCLK * eax;
            if (f > 0.0)
                CoreCLK = string.Format("{0:F2}", f);
        }
        public override void ShowBCLK()
        {
            uint result;
            // ShowBCLKOneWay selects the fixed BCLKOneWay instead of a hardware read. The value is
            // in thousandths, so 100000 becomes 100.00, and 0 leaves BCLK as it was.
            if (ShowBCLKOneWay == false)
                result = GetBCLK();
            else
                result = (uint)BCLKOneWay;
            if (result > 0)
                BCLK = result / 1000.00;
        }

        public override uint GetBCLK()
        {
            // A zero read keeps the last nonzero realBCLK, so the method then returns the previous
            // value rather than 0.
            uint val32 = WinIO.GetMemory(pciexbar + 0x5F60, 31, 0);
            if (val32 != 0)
                realBCLK = val32;
            return (uint)realBCLK;
        }
    }
}
