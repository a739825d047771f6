using System;
using System.Runtime.InteropServices;

namespace VellaTia
{
    /// <summary>
    /// Pins the current thread to a set of logical processors of its processor group.
    /// </summary>
    public static class ThreadAffinity
    {
        [DllImport("kernel32.dll")]
        internal static extern IntPtr GetCurrentThread();
        [DllImport("kernel32.dll")]
        private static extern UIntPtr SetThreadAffinityMask(IntPtr thread, UIntPtr mask);

        /// <summary>
        /// Sets the mask and returns the previous one, so that the caller can restore it.
        /// </summary>
        public static ulong Set(ulong mask)
        {
            return (ulong)SetThreadAffinityMask(GetCurrentThread(), (UIntPtr)mask);
        }
    }

    /// <summary>
    /// Moves the current thread to another processor group (machines with more than 64
    /// logical processors); Restore goes back to the group the first Set left.
    /// </summary>
    public static class ThreadGroupAffinity
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct GROUP_AFFINITY
        {
            public UIntPtr Mask;
            public ushort Group;
            public ushort Reserved0, Reserved1, Reserved2;
        }

        [DllImport("kernel32.dll")]
        private static extern bool SetThreadGroupAffinity(IntPtr thread, ref GROUP_AFFINITY affinity, out GROUP_AFFINITY previous);
        [DllImport("kernel32.dll")]
        private static extern uint GetActiveProcessorCount(ushort group);

        private static GROUP_AFFINITY saved;
        private static bool isSaved;

        /// <summary>
        /// Runs the thread on every processor of the group; previous[0] receives the group it left.
        /// </summary>
        public static bool Set(ushort group, int[] previous)
        {
            // The mask may name only processors the group has.
            uint count = GetActiveProcessorCount(group);
            GROUP_AFFINITY affinity = new GROUP_AFFINITY { Mask = (UIntPtr)(count >= 64 ? ulong.MaxValue : (1UL << (int)count) - 1), Group = group };
            bool ok = SetThreadGroupAffinity(ThreadAffinity.GetCurrentThread(), ref affinity, out GROUP_AFFINITY old);
            if (ok && !isSaved)
            {
                saved = old;
                isSaved = true;
            }
            if (ok && previous != null && previous.Length > 0)
                previous[0] = old.Group;
            return ok;
        }

        public static void Restore()
        {
            if (isSaved)
            {
                SetThreadGroupAffinity(ThreadAffinity.GetCurrentThread(), ref saved, out GROUP_AFFINITY _);
                isSaved = false;
            }
        }
    }
}
