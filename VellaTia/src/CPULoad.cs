/*
 * Measures per-core and overall CPU load by sampling each logical processor's idle and busy times
 * from NtQuerySystemInformation and comparing two samples. The constructor takes the first sample.
 * Each Update call takes another, turns the differences into percentages in coreLoads and
 * totalLoad, and keeps the new sample as the baseline. Processors are read one group of up to 64
 * at a time. ThreadGroupAffinity.Set is called for group 0 and, above 64 threads, for group 1, and
 * the two groups' values are joined into one array.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace VellaTia
{
    /// <summary>
    /// Determines the current CPU load. No special permissions required!
    /// </summary>
    public class CPULoad
    {

        protected static class NativeMethods
        {
            [DllImport("ntdll.dll")]
            public static extern int NtQuerySystemInformation(SystemInformationClass informationClass, [Out] SystemProcessorPerformanceInformation[] informations, int structSize, out IntPtr returnLength);
        }

        protected enum SystemInformationClass
        {
            SystemBasicInformation = 0,
            SystemCpuInformation = 1,
            SystemPerformanceInformation = 2,
            SystemTimeOfDayInformation = 3,
            SystemProcessInformation = 5,
            SystemProcessorPerformanceInformation = 8
        }

        /// <summary>
        /// Field order and sizes must match the native per-processor record; six 8-byte fields make
        /// 48 bytes, which GetTimes uses to turn the returned byte count into a processor count.
        /// </summary>
        protected struct SystemProcessorPerformanceInformation
        {
            public long IdleTime;
            public long KernelTime;
            public long UserTime;
            public long Reserved0;
            public long Reserved1;
            public ulong Reserved2;
        }

        private int cpus;
        private int coresPerCPU;
        private int threadsPerCore;
        private int threads;

        private long[] idleTimes;
        private long[] totalTimes;

        public float totalLoad;
        public readonly float[] coreLoads;

        /// <summary>
        /// Processor counts for group 0 and group 1 from the latest GetTimes call; group 1 stays 0
        /// unless threads exceeds 64.
        /// </summary>
        private int[] groupsize = new int[2];

        /// <summary>
        /// Creates a new instance of the CPULoad class
        /// </summary>
        public CPULoad(int _cpus, int _cores, int _threads) 
        {
            this.cpus = _cpus;
            this.threads = _threads;
            this.coresPerCPU = _cores;
            // Integer division, e.g. 16 threads over 8 cores gives 2 per core; zero cores throws
            // here.
            this.threadsPerCore = _threads / _cores;

            coreLoads = new float[coresPerCPU];
            totalLoad = 0;
            try
            {
                // If sampling fails or throws, the baselines are null and every later Update
                // returns without changing the loads.
                GetTimes(out idleTimes, out totalTimes);
            }
            catch(Exception e)
            {
                idleTimes = null;
                totalTimes = null;
            }
        }

        private bool GetTimes(out long[] idle, out long[] total)
        {
            // 64 entries cover one processor group.
            SystemProcessorPerformanceInformation[] temp1 = new SystemProcessorPerformanceInformation[64];
            SystemProcessorPerformanceInformation[] temp2 = new SystemProcessorPerformanceInformation[64];

            int structsize = Marshal.SizeOf(typeof(SystemProcessorPerformanceInformation));
            idle = null;
            total = null;

            IntPtr returnLength1=IntPtr.Zero;
            IntPtr returnLength2=IntPtr.Zero;

            int[] ccc = new int[1];
            ThreadGroupAffinity.Set(0, ccc);

            int retval = NativeMethods.NtQuerySystemInformation(CPULoad.SystemInformationClass.SystemProcessorPerformanceInformation, temp1, temp1.Length * structsize, out  returnLength1);

            if (retval != 0)
            {
                return false;
            }

            // E.g. 768 returned bytes over 48-byte records gives 16 processors.
            groupsize[0] = (int)returnLength1/ structsize;

            if (threads > 64)
            {
                ThreadGroupAffinity.Set(1, new int[1]);
                retval = NativeMethods.NtQuerySystemInformation(CPULoad.SystemInformationClass.SystemProcessorPerformanceInformation, temp2, temp2.Length * structsize, out  returnLength2);

                if (retval != 0)
                {
                    return false;
                }

                groupsize[1] = (int)returnLength2 / structsize;
            }

            // Group 1 values follow group 0 values in the same arrays.
            idle = new long[groupsize[0] + groupsize[1]];
            total = new long[groupsize[0] + groupsize[1]];


            for (int i = 0; i < groupsize[0]; i++)
            {
                idle[i] = temp1[i].IdleTime;
                // For this information class, kernel time includes idle time, so the sum is the
                // processor's whole elapsed time and idle over it is the idle fraction.
                total[i] = temp1[i].KernelTime + temp1[i].UserTime;
            }

            for (int i = 0; i < groupsize[1]; i++)
            {
                idle[groupsize[0] + i] = temp2[i].IdleTime;
                total[groupsize[0] + i] = temp2[i].KernelTime + temp2[i].UserTime;
            }

            return true;
        }

        public void Update()
        {
            if (idleTimes == null)
            {
                return;
            }

            long[] idle, total;

            if (!GetTimes(out idle, out total))
            {
                return;
            }

            // If any processor advanced by less than 100000 units of 100 ns (10 ms) since the
            // baseline, the whole update is skipped and the old baseline kept, so the next call
            // measures a longer interval.
            for (int i = 0; i < Math.Min(total.Length, totalTimes.Length); i++)
            {
                if (total[i] - totalTimes[i] < 100000)
                {
                    return;
                }
            }


            if ((idle == null) || (total == null))
            {
                return;
            }

            float totalusage = 0;

            int count = 0;
            int n = 0;
            for (int i = 0; i < coresPerCPU; i++)
            {
                float coreusage = 0;

                for (int j = 0; j < threadsPerCore; j++)
                {
                    // Threads with no sample are skipped but still count in the per-core divisor
                    // below.
                    if ((n < idle.Length) && (n < totalTimes.Length))
                    {
                        // Idle fraction of one thread, e.g. idle up 300 and total up 1000 gives
                        // 0.3.
                        float usage = (float)(idle[n] - idleTimes[n]) / (total[n] - totalTimes[n]);
                        coreusage += usage;
                        totalusage += usage;
                        count += 1;
                    }
                    n += 1;
                }

                // Load is one minus the mean idle fraction: threads at 0.3 and 0.5 give 1 - 0.8 /
                // 2 = 0.6, stored as 60; negative results are clamped to 0.
                coreusage = 1f - coreusage / (threadsPerCore);
                coreusage = (coreusage < 0 ? 0 : coreusage);

                coreLoads[i] = coreusage * 100;
            }

            if (count > 0)
            {

                // Overall load averages the idle fraction over every thread actually read, not
                // over cores.
                totalusage = 1f - totalusage / count;

                totalusage = (totalusage < 0 ? 0 : totalusage);
            }
            else
                totalusage = 0;

            totalLoad = totalusage * 100;

            // Baselines are replaced only after a full computation, so skipped updates keep
            // measuring from the older sample.
            totalTimes = total;
            idleTimes = idle;
        }
    }
}
