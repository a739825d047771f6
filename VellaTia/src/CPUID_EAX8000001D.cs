/*
 * Calls CPUID with leaf 8000001Dh fixed in a machine-code stub, which the constructor puts in
 * executable memory and wraps in a delegate. Invoke passes its level argument, which reaches the
 * stub in ECX and so serves as the CPUID sub-leaf. The buffer receives EAX, EBX, ECX and EDX as
 * four little-endian 32-bit values in bytes 0 to 15. Dispose or the finalizer frees the memory.
 */
using System;
using System.Runtime.InteropServices;

namespace VellaTia
{
    public class CPUID_EAX8000001D : IDisposable
    {
        //Delegate that calls the CPUID code stub
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CpuIDDelegate(int level, byte[] buffer);
        /// <summary>
        /// Delegate created over codePointer. It is valid only while that region is allocated.
        /// </summary>
        private CpuIDDelegate cpuIdDelg;
        private IntPtr codePointer;
        private byte[] CPUID_EAX8000001D_CodeBytes = {
            //PUSH EBX
            0x53,
            //MOV r8,rdx  ; r8 = unsigned char *buffer
            0x49, 0x89, 0xD0,
            //MOV EAX, 8000001Dh
            0xB8, 0x1D, 0x00, 0x00, 0x80,
            //CPUID  ; do the CPUID instruction
            0x0F, 0xA2,
            //MOV DWORD PTR [r8], EAX    ; buffer[0..3]  = EAX
            0x41, 0x89, 0x40, 0x00,
            //MOV DWORD PTR [r8+4], EBX  ; buffer[4..7]  = EBX
            0x41, 0x89, 0x58, 0x04,
            //MOV DWORD PTR [r8+8], ECX  ; buffer[8..11] = ECX
            0x41, 0x89, 0x48, 0x08,
            //MOV DWORD PTR [r8+12],EDX  ; buffer[12..15] = EDX
            0x41, 0x89, 0x50, 0x0C,
            //POP EBX
            0x5B,
            0xC3
        };

        //Win32 API calls needed to dynamically call the bytes compiled from NASM
        [Flags]
        public enum AllocationType : uint
        {
            COMMIT = 0x1000,
            RESERVE = 0x2000,
            RESET = 0x80000,
            LARGE_PAGES = 0x20000000,
            PHYSICAL = 0x400000,
            TOP_DOWN = 0x100000,
            WRITE_WATCH = 0x200000
        }
        [Flags]
        public enum MemoryProtection : uint
        {
            EXECUTE = 0x10,
            EXECUTE_READ = 0x20,
            EXECUTE_READWRITE = 0x40,
            EXECUTE_WRITECOPY = 0x80,
            NOACCESS = 0x01,
            READONLY = 0x02,
            READWRITE = 0x04,
            WRITECOPY = 0x08,
            GUARD_Modifierflag = 0x100,
            NOCACHE_Modifierflag = 0x200,
            WRITECOMBINE_Modifierflag = 0x400
        }
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr VirtualAlloc(IntPtr lpAddress, UIntPtr dwSize,
           AllocationType flAllocationType, MemoryProtection flProtect);

        [DllImport("kernel32")]
        static extern bool VirtualFree(IntPtr lpAddress, uint dwSize, uint dwFreeType);

        /// <summary>
        /// The leaf is not a parameter here, so the stub's immediate stays as written.
        /// </summary>
        public CPUID_EAX8000001D() { Compile(); }

        ~CPUID_EAX8000001D() { this.Dispose(false); }

        private void Compile()
        {
            var _codeBytes = CPUID_EAX8000001D_CodeBytes;

            // The system picks the address. COMMIT and RESERVE together reserve the pages and back
            // them in one call.
            codePointer = VirtualAlloc(IntPtr.Zero, new UIntPtr((uint)_codeBytes.Length), AllocationType.COMMIT | AllocationType.RESERVE,
                 MemoryProtection.EXECUTE_READWRITE);

            Marshal.Copy(_codeBytes, 0, codePointer, _codeBytes.Length);

            cpuIdDelg = (CpuIDDelegate)Marshal.GetDelegateForFunctionPointer(codePointer, typeof(CpuIDDelegate));
        }

        public void Invoke(int level, byte[] buffer)
        {
            GCHandle handle = default(GCHandle);
            // Checked before pinning, because the stub writes 16 bytes every time.
            if (buffer.Length < 16)
                throw new ArgumentException("buffer must be at least 16 bytes long");
            try
            {
                // Freed in the finally block. Comparing with the default handle skips Free if
                // Alloc itself threw.
                handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                cpuIdDelg(level, buffer);
            }
            finally { if (handle != default(GCHandle)) handle.Free(); }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        public void Dispose(bool disposing)
        {
            if (codePointer != IntPtr.Zero)
            {
                // With MEM_RELEASE the size must be zero, which frees the whole region that
                // VirtualAlloc returned.
                VirtualFree(codePointer, 0, 0x8000); // MEM_RELEASE

                codePointer = IntPtr.Zero;
            }
        }
    }
}
