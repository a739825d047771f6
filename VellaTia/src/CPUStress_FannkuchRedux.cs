#pragma warning disable CS0162 // 檢查到無法執行的程式碼

using System;
using System.Threading.Tasks;

namespace VellaTia {
    /// <summary>
    /// All scheduling state and results are static and shared by every worker; only p, pp and count
    /// belong to an instance. Only one RunStress call at a time can use the shared state.
    /// </summary>
    public class CPUStress_FannkuchRedux {
        public static bool Running = false;
        public static int ProgressStatus = 0;
        // Number of sequential "chunks" of the problem to split the problem, so that the task could be run in parallel.
        private static int NCHUNKS = 150;
        private static int CHUNKSZ;
        private static int NTASKS;
        // The lenth of permutation vector. n >= 3.
        private static int n;
        // Table of factorials [0,n]
        private static int[] Fact;
        // Max from each task
        private static int[] maxFlips;
        // Checksums from each task
        private static int[] chkSums;
        // Next task to be scheduled
        private static int taskId;

        // Indexed permutation
        private int[] p;
        // Copy of p for rotations
        private int[] pp;
        // Rotations count
        private int[] count;

        static Task[] tasks;

        ////////////////////////////////////////////////////////////////////
        // The basic permutation using the Even-Odd algorithm onto an indexed space idx,
        // Number of permutation is n!
        private void FirstPermutation(int idx) {
            // Initialize with identity permutation
            for (int i = 0; i < p.Length; i++) {
                p[i] = i;
            }

            // Generate the i-th permutation
            for (int i = count.Length - 1; i > 0; --i) {
                // Decodes idx in the factorial number system; each digit rotates the first i+1
                // elements left. Example for n = 3, idx 3: digits 1 and 1 turn 0,1,2 into 1,2,0
                // and then into 2,1,0.
                int d = idx / Fact[i];
                count[i] = d;
                idx = idx % Fact[i];

                Array.Copy(p, 0, pp, 0, i + 1);

                for (int j = 0; j <= i; ++j) {
                    p[j] = j + d <= i ? pp[j + d] : pp[j + d - i - 1];
                }
            }
        }

        // This "next permuation" function exploits the Even Odd algorithm by using two alternative algorithms for prepending to permuation.
        private bool NextPermutation() {
            int t = p[1];
            p[1] = p[0];
            p[0] = t;
            int i = 1;

            // Odometer carry: a digit above i resets to 0 and the first i+1 elements rotate left
            // once. RunTask stops before calling this past its last index, so i stays below n.
            while (++count[i] > i) {
                count[i++] = 0;
                int tt = p[0] = p[1];
                for (int j = 1; j < i; j++) {
                    p[j] = p[j + 1];
                }
                p[i] = t;
                t = tt;
            }
            return true;
        }

        /// <summary>
        /// The front element is kept in first, not in pp[0]. flips starts at 1 to count the final
        /// flip that would bring 0 to the front, which is never performed; e.g. 1,0,2 gives 1.
        /// </summary>
        private int CountFlips() {
            int flips = 1;
            int first = p[0];

            if (p[first] != 0) {
                Array.Copy(p, 0, pp, 0, pp.Length);
                do {
                    flips++;
                    for (int lo = 1, hi = first - 1; lo < hi; lo++, hi--) {
                        int t = pp[lo];
                        pp[lo] = pp[hi];
                        pp[hi] = t;
                    }

                    int tt = pp[first];
                    pp[first] = first;
                    first = tt;
                }
                while (pp[first] != 0);
            }

            return flips;
        }

        private void RunTask(int task) {
            // Each task will be have it's own assignment of the permutations to itegrate over.
            int i = task * CHUNKSZ;
            int end = Math.Min(Fact[n], i + CHUNKSZ);
            FirstPermutation(i);

            int maxflips = 1;
            int sum = 0;
            while (true) {
                // Permutations already starting with 0 need no flips and are skipped.
                if (p[0] != 0) {
                    int flips = CountFlips();
                    maxflips = Math.Max(maxflips, flips);
                    // The checksum sign alternates with the global permutation index.
                    sum += i % 2 == 0 ? flips : -flips;
                }
                if (++i == end) {
                    break;
                }

                NextPermutation();
            }

            maxFlips[task] = maxflips;
            chkSums[task] = sum;
        }

        private void Run() {
            p = new int[n];
            pp = new int[n];
            count = new int[n];

            int task;
            while ((task = taskId++) < NTASKS) {
                // Calculate the array of permutations to integrate over
                ProgressStatus = (int)Math.Ceiling(taskId * 100.0 / NTASKS);

                RunTask(task);
            }
        }

        public static void RunStress(int argv) {
            Running = true;
            ProgressStatus = 0;
            // Values below 12 are raised to 12.
            if ((n = argv) < 12)
                n = 12;

            int nn = n + 1;
            Fact = new int[nn];
            // Permutation is n!.
            Fact[0] = 1;
            for (int i = 1; i < nn; ++i) {
                Fact[i] = Fact[i - 1] * i;
            }

            // Slice the total number of permutations into NCHUNKS pieces of equal work.
            CHUNKSZ = (Fact[n] + NCHUNKS - 1) / NCHUNKS;

            // Get the actual number of chunks that the permutations are split into.
            NTASKS = (Fact[n] + CHUNKSZ - 1) / CHUNKSZ;

            maxFlips = new int[NTASKS];
            chkSums = new int[NTASKS];

            taskId = 0;        // The first task, task0, will solve the first work unit, task1 the second and so on.
            // One worker per logical processor, each with its own permutation arrays.
            int ntasks = Environment.ProcessorCount;

            tasks = new Task[ntasks];
            for (int task = 0; task < ntasks; task++) {
                tasks[task] = Task.Run(() => new CPUStress_FannkuchRedux().Run());
            }

            bool taskDone = false;

            // Blocks the calling thread in one-second waits until every worker has ended.
            while (taskDone == false) {
                taskDone = Task.WaitAll(tasks, 1000);
            }
            ProgressStatus = 0;
            Running = false;
        }
    }
}
