/*
 * Finds the topology and cache layout of an Intel processor and reads its base clock from
 * memory-mapped controller space. The constructor takes thread and core counts from MSR 0x35. If
 * CPUID leaf 7 reports a hybrid part, it pins itself to each logical CPU in turn and sorts it by
 * the core type from CPUID leaf 0x1A. It counts cores by skipping the threads that
 * IsSecondaryThread flags, and fills the cache properties once per core type through GetCacheInfo.
 * It stores the MCHBAR base from PCI register 0x48, which GetBCLK later reads at offset 0x5F60.
 * ShowCPUFrequency multiplies the current ratio by the BCLK already shown.
 */
using VellaTia.HardwareFeatures;
using System;

namespace VellaTia.CPU
{
    public class PantherLake : CPU
    {
        /// <summary>
        /// PCI 0:0.0 register 0x48 with the low 16 bits cleared. GetBCLK reads at an offset from
        /// it, so the constructor must run before GetBCLK.
        /// </summary>
        private uint pciexbar;

        /// <summary>
        /// GetCacheInfo writes its results here. The constructor copies them into the big-core or
        /// small-core properties right after each call.
        /// </summary>
        uint l1cachedataway, l1cachedatasize, l1cacheinstway, l1cacheinstsize, l2cacheway, l2cachesize, l3cacheway, l3cachesize;

        public PantherLake() : base()
        {
            uint eax = 0, edx = 0;
            byte[] CPUIDinfo = new byte[16];

            //IA32_PERF_GLOBAL_STATUS MSR - Core or Atom 
            try
            {
                // If bit 1 of MSR 0x195 is clear, IsUnderVoltProtection becomes false; otherwise
                // it keeps the base-class value. A failed read zeroes Cores and Threads, and the
                // next block then reads them again.
                WinIO.RDMSR(0x195, ref eax, ref edx);

                if ((eax & 0x2) == 0)
                {
                    IsUnderVoltProtection = false;
                }
            }
            catch
            {
                Cores = 0;
                Threads = 0;
            }

            //Cores Treads 
            try
            {
                WinIO.RDMSR(0x35, ref eax, ref edx);
                // The low 16 bits are logical threads and the high 16 are cores. If the read
                // throws, both become 0, and the hybrid loop below then runs zero times.
                Threads = eax & 0xffff;
                Cores = (eax & 0xffff0000) >> 16;
            }
            catch
            {
                Cores = 0;
                Threads = 0;
            }

            CPUID_EAX cpuid_ = new CPUID_EAX(7);
            cpuid_.ECX(0, CPUIDinfo);
            // Byte 13, bit 7 is EDX bit 15 of CPUID leaf 7 subleaf 0, the hybrid flag.
            if ((CPUIDinfo[13] & 0x80) == 0x80) //Hybrid
            {
                bool getsmallcachesizefag = false;
                bool getbigcachesizefag = false;
                UInt32 tmpSmallCores = 0;
                UInt32 tmpBigThreads = 0;
                UInt32 tmpBigCores = 0;
                UInt32 tmpSmallThreads = 0;
                // The mask starts at CPU 0 and shifts left once per pass, so pass i runs on
                // logical CPU i.
                ulong activeCpuMask = 1;
                var oldAffinity = ThreadAffinity.Set(activeCpuMask);

                for (int i = 0; i < (long)Threads; ++i)
                {
                    // CPUID answers for whichever CPU the thread is running on, so the thread is
                    // pinned before each query.
                    ThreadAffinity.Set(activeCpuMask);
                    //Core-Type
                    CPUID_EAX cpuid11 = new CPUID_EAX(0x1A);
                    cpuid11.ECX(0, CPUIDinfo);
                    // Byte 3 is the top byte of EAX from leaf 0x1A, which holds the core type. A
                    // value of 0x20 counts as a small core and 0x40 as a big core. Any other value
                    // is counted in neither group.
                    if (CPUIDinfo[3] == 0x20)
                    {
                        ++tmpSmallThreads;

                        // Only primary threads add to the core count, so a big core with two
                        // threads adds 2 threads and 1 core.
                        if (IsSecondaryThread() == false)
                            ++tmpSmallCores;

                        //Small Cores Cache size
                        if (getsmallcachesizefag == false)
                        {
                            // The flag makes GetCacheInfo run only on the first small thread
                            // found. Its layout is then used for all small cores.
                            getsmallcachesizefag = true;
                            GetCacheInfo();
                            SmallL1CacheDataSize = l1cachedatasize;
                            SmallL1CacheInstSize = l1cacheinstsize;
                            SmallL2CacheSize = l2cachesize;
                            SmallL3CacheSize = l3cachesize;
                        }
                    }
                    else if (CPUIDinfo[3] == 0x40)
                    {
                        ++tmpBigThreads;
                        if (IsSecondaryThread() == false)
                            ++tmpBigCores;

                        //Big Cores Cache size
                        if (getbigcachesizefag == false)
                        {
                            // Only the big-core branch also copies the way counts.
                            getbigcachesizefag = true;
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
                    // For each primary thread, this reads the x2APIC ID from EDX of leaf 0x0B (its
                    // low byte is byte 12). IDs 0x40, 0x42, 0x44 and 0x46 each add one to
                    // LP_ECores.
                    if (!IsSecondaryThread())
                    {
                        byte[] CPUIDinfo2 = new byte[16];
                        CPUIDinfo2 = WinIO.callCPUID(0x0B);
                        if (CPUIDinfo2[12] == 0x40 || CPUIDinfo2[12] == 0x42 || CPUIDinfo2[12] == 0x44 || CPUIDinfo2[12] == 0x46)
                            LP_ECores++;
                    }

                    // The original affinity is restored after each CPU. The next pass pins to its
                    // own mask again.
                    ThreadAffinity.Set(oldAffinity);
                    activeCpuMask <<= 1;
                }
                // Example: 6 big and 8 small cores give Cores = 14 and ECoresClusters = 8 / 4 = 2.
                // Ten small cores would give 3 clusters, since any remainder adds one. With
                // LP_ECores at 4, ECores = 8 − 4 = 4.
                SmallCores = tmpSmallCores;
                Cores = tmpBigCores + SmallCores;
                DoesGetCacheInfo = true;
                ECoresClusters = SmallCores / 4;
                if (SmallCores % 4 != 0)
                    ECoresClusters += 1;
                PCores = tmpBigCores;
                ECores = SmallCores - LP_ECores;
            }

            //TjMax
            eax = edx = 0;
            WinIO.RDMSR(0x1A2, ref eax, ref edx);
            // TjMax is bits 23:16 of MSR 0x1A2, so eax 0x00640000 gives 100.
            CPUTjMax = (eax >> 16) & 0xff;

            //memory controller
            pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xffff0000; //MCHBAR
            // PCI 0:31.0 register 0x98 with the low 16 bits cleared, stored in espi_lgmr.
            espi_lgmr = WinIO.GetPCI(0, 31, 0, 0x98) & 0xffff0000;
        }
        /// <summary>
        /// Walks CPUID leaf 4 subleaves 0–7 on the current CPU and stops at the first all-zero
        /// result. Any exception is swallowed, and fields not written keep their values from the
        /// previous call.
        /// </summary>
        private void GetCacheInfo()
        {
            try
            {
                UInt32 eax, ebx, ecx, edx;
                for (int i = 0; i < 8; i++)
                {
                    byte[] CPUIDinfo = new byte[16];
                    CPUID_EAX cpuid4 = new CPUID_EAX(4); //Deterministic Cache Parameters Leaf (Function 04h)
                    cpuid4.ECX(i, CPUIDinfo);
                    // Each 32-bit register is built little-endian from four bytes, in the order
                    // EAX, EBX, ECX, EDX.
                    eax = CPUIDinfo[0] + ((UInt32)CPUIDinfo[1] << 8) + ((UInt32)CPUIDinfo[2] << 16) + ((UInt32)CPUIDinfo[3] << 24);
                    ebx = CPUIDinfo[4] + ((UInt32)CPUIDinfo[5] << 8) + ((UInt32)CPUIDinfo[6] << 16) + ((UInt32)CPUIDinfo[7] << 24);
                    ecx = CPUIDinfo[8] + ((UInt32)CPUIDinfo[9] << 8) + ((UInt32)CPUIDinfo[10] << 16) + ((UInt32)CPUIDinfo[11] << 24);
                    edx = CPUIDinfo[12] + ((UInt32)CPUIDinfo[13] << 8) + ((UInt32)CPUIDinfo[14] << 16) + ((UInt32)CPUIDinfo[15] << 24);
                    if ((eax | ebx | ecx | edx) == 0)
                        break;

                    // In leaf 4, EAX bits 7:5 are the cache level and bits 4:0 the type (1 data, 2
                    // instruction, 3 unified). The variable cachetype holds the level. So level 1
                    // with type 1 or 2 gives L1 data or instruction, level 2 unified gives L2, and
                    // level 3 unified gives L3.
                    uint cachetype = (eax & 0xe0) >> 5;
                    // Each field is stored minus one. Size = ways × line size × partitions × sets.
                    // Example: 12 ways, 64-byte lines, 1 partition and 64 sets give 49152 bytes.
                    uint cachelinesize = ((ebx >> 12) & 0x3ff) + 1;
                    uint cachepartitions = (ebx & 0xfff) + 1;
                    uint cachesets = ecx + 1;
                    if (cachetype == 1)
                    {
                        if ((eax & 0x1f) == 1)
                        {
                            // Ways are EBX bits 31:22, plus one.
                            l1cachedataway = (ebx >> 22) + 1;
                            l1cachedatasize = l1cachedataway * cachelinesize * cachepartitions * cachesets;
                        }
                        else if ((eax & 0x1f) == 2)
                        {
                            l1cacheinstway = (ebx >> 22) + 1;
                            l1cacheinstsize = l1cacheinstway * cachelinesize * cachepartitions * cachesets;
                        }
                    }
                    else if (cachetype == 2)
                    {
                        if ((eax & 0x1f) == 3)
                        {
                            l2cacheway = (ebx >> 22) + 1;
                            l2cachesize = l2cacheway * cachelinesize * cachepartitions * cachesets;
                        }
                    }
                    else if (cachetype == 3)
                    {
                        if ((eax & 0x1f) == 3)
                        {
                            l3cacheway = (ebx >> 22) + 1;
                            l3cachesize = l3cacheway * cachelinesize * cachepartitions * cachesets;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when the running CPU is not the first thread of its core. If CPUID leaf 1
        /// lacks the HTT flag (EDX bit 28, byte 15 bit 4), it returns false at once. Otherwise, EAX
        /// bits 4:0 of leaf 0x0B give how many low bits of the x2APIC ID pick the thread, and any
        /// nonzero value there marks a secondary thread. Example: a shift of 1 gives mask 1, so ID
        /// 5 is secondary and ID 4 is not.
        /// </summary>
        internal override bool IsSecondaryThread()
        {
            byte[] CPUIDinfo = new byte[16];
            //Determine if M-Thread or S-Thread
            CPUID_EAX cpuid1 = new CPUID_EAX(1);
            cpuid1.ECX(0, CPUIDinfo);
            if ((CPUIDinfo[15] & 0x10) == 0) // No HTT support
            {
                return false;
            }

            CPUID_EAX cpuid11 = new CPUID_EAX(0x0B);
            cpuid11.ECX(0, CPUIDinfo);
            UInt32 eax = CPUIDinfo[0] + ((UInt32)CPUIDinfo[1] << 8) + ((UInt32)CPUIDinfo[2] << 16) + ((UInt32)CPUIDinfo[3] << 24);
            // Despite the name, ebx is built from bytes 12–15, which hold EDX, the x2APIC ID of
            // leaf 0x0B.
            Int32 ebx = CPUIDinfo[12] + (CPUIDinfo[13] << 8) + (CPUIDinfo[14] << 16) + (CPUIDinfo[15] << 24);
            uint BitsOfNextLevel = eax & 0x1f;
            // Mask out everything other than the current level mask.
            uint mask = ~((UInt32.MaxValue) << (int)BitsOfNextLevel);
            // Extract the ID of the current level from the 32-bit ID of the current logical core.
            if ((UInt32)(ebx & (Int32)mask) > 0)
            {
                return true;
            }
            return false;
        }

        public override void ReadXMP()
        {
        }

        public override void GetCPUitemsvalue()
        {
            //get SpeedStep 
            speedstep = (int)WMIXTUOC.GetXTU(41, out uint d1);
            // Each GetXTU call returns the current setting and puts the default into its out
            // value.
            defaultspeedstep = (int)d1;

            //get Turbo
            turbomode = (int)WMIXTUOC.GetXTU(26, out uint d2);
            defaultturbomode = (int)d2;

            //get Non_Turbo ratio
            uint eax = 0, edx = 0;
            WinIO.RDMSR(0xCE, ref eax, ref edx);
            MAX_NON_TURBO_LIM_RATIO = (eax >> 8) & 0xff;
        }

        public override void ShowCPUFrequency()
        {
            uint eax = 0, edx = 0;
            try
            {
                // Reads 0x198 on the CPU selected by mask 0x1, keeping ratio bits 14:8. If the
                // read throws, CoreRatio[0] is used instead.
                WinIO.RdmsrTx(0x198, out eax, out edx, 0x1);
                eax = (eax >> 8) & 0x7f;
            }
            catch
            {
                eax = CoreRatio[0];
            }

            realRatio = eax;
            // BCLK is in MHz, so ratio 50 at 100.0 gives "5000.00". A result of zero leaves
            // CoreCLK unchanged.
            double CPUFrequency1 = BCLK * eax;

            if (CPUFrequency1 > 0)
            {
                CoreCLK = $"{CPUFrequency1:F2}";
            }
        }

        public override void ShowBCLK()
        {
            uint BCLK1k = 0;
            if (ShowBCLKOneWay == false)
            {
                BCLK1k = GetBCLK();
            }
            else
            {
                BCLK1k = (uint)BCLKOneWay;
            }

            // A zero from GetBCLK keeps the previous BCLK.
            if (BCLK1k > 0)
            {
                BCLK = BCLK1k / 1000.0;
            }
        }

        public override uint GetBCLK()
        {
            uint BCLK1 = 0;
            // The value read at MCHBAR + 0x5F60 is taken in kHz, since ShowBCLK divides it by
            // 1000. A zero read does not overwrite realBCLK, so the previous value is returned.
            BCLK1 = WinIO.GetMemory((pciexbar + 0x5F60), 31, 0);
            if (BCLK1 != 0)
                realBCLK = BCLK1;
            return (uint)realBCLK;
        }
    }
}
