/*
 * Gives static access to I/O ports, physical memory, PCI configuration space, CMOS, CPUID and
 * model-specific registers through a native library loaded at run time. Init loads the 32-bit or
 * 64-bit library by pointer size and resolves its exports into StdCall delegates. It then starts
 * the driver and only after that sets WinIOenable; Close reverses this. Every accessor checks
 * WinIOenable, directly or through SetIO and GetIO, and skips the native call when it is false.
 * Most accessors serialise on mlock, a re-entrant Monitor lock, so SetMemory and GetCMOS can call
 * other locked members while holding it.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.AccessControl;


namespace VellaTia
{
    static public class WinIO
    {
        /// <summary>
        /// Set only by Init once the driver has started and cleared by Close; public, so callers
        /// can test it before relying on results.
        /// </summary>
        static public bool WinIOenable = false;
        static private object mlock = new object();

        /// <summary>
        /// Ports CF8h and CFCh are the standard PCI configuration address and data ports; 70h and
        /// 71h are the CMOS index and data ports.
        /// </summary>
        private const ushort PCI_ADDR_PORT = 0xCF8;
        private const ushort PCI_DATA_PORT = 0xCFC;
        private const ushort CMOSREAD = 0x70;
        private const ushort ReadOut = 0x71;
        private const uint CMOSMASK = 0x80;

        /// <summary>
        /// Delegate types for the native exports, marshalled with the StdCall convention; the
        /// pointer parameters receive values written by the native side.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool InitializeWinIoType();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool ShutdownWinIoType();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool Is64BitOSType();

        static InitializeWinIoType InitializeWinIo;
        static ShutdownWinIoType ShutdownWinIo;
        static Is64BitOSType Is64BitOS;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        unsafe delegate bool GetPhysLongType(IntPtr PhysAddr, uint* pPhysVal);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool SetPhysLongType(IntPtr PhysAddr, uint PhysVal);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        unsafe delegate bool GetPortValType(ushort PortAddr, uint* pPortVal, ushort Size);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool SetPortValType(ushort PortAddr, uint PortVal, ushort Size);

        static GetPhysLongType GetPhysLong;
        static SetPhysLongType SetPhysLong;
        static GetPortValType GetPortVal;
        static SetPortValType SetPortVal;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        unsafe delegate bool RdmsrType(uint index, uint* eax, uint* edx);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool CPUIDType(Byte[] buf, uint cmd);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool WrmsrType(uint index, uint eax, uint edx);
        static CPUIDType CPUID;

        static RdmsrType Rdmsr;
        static WrmsrType Wrmsr;

        [DllImport("kernel32.dll")]
        static extern IntPtr LoadLibrary(string DllName);
        [DllImport("kernel32.dll")]
        static extern IntPtr GetProcAddress(IntPtr hModule, string ProcName);
        [DllImport("kernel32.dll")]
        static extern bool FreeLibrary(IntPtr hModule);

        static private IntPtr hMod;

        /// <summary>
        /// Resolves ten exports in a fixed order and returns false at the first missing one;
        /// delegates resolved before it stay assigned, but Init then frees the library and does not
        /// set WinIOenable.
        /// </summary>
        static private bool Init_DLLFUN()
        {

            /* Get function pointers from DLL*/
            IntPtr functionPtr = GetProcAddress(hMod, "DLLFUN00");
            if (functionPtr != IntPtr.Zero)
                Is64BitOS = (Is64BitOSType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(Is64BitOSType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN07");
            if (functionPtr != IntPtr.Zero)
                InitializeWinIo = (InitializeWinIoType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(InitializeWinIoType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN08");
            if (functionPtr != IntPtr.Zero)
                ShutdownWinIo = (ShutdownWinIoType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(ShutdownWinIoType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN03");
            if (functionPtr != IntPtr.Zero)
                GetPhysLong = (GetPhysLongType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(GetPhysLongType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN04");
            if (functionPtr != IntPtr.Zero)
                SetPhysLong = (SetPhysLongType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(SetPhysLongType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN05");
            if (functionPtr != IntPtr.Zero)
                GetPortVal = (GetPortValType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(GetPortValType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN06");
            if (functionPtr != IntPtr.Zero)
                SetPortVal = (SetPortValType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(SetPortValType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN11");
            if (functionPtr != IntPtr.Zero)
                Rdmsr = (RdmsrType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(RdmsrType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN12");
            if (functionPtr != IntPtr.Zero)
                CPUID = (CPUIDType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(CPUIDType));
            else
            { return false; }
            functionPtr = GetProcAddress(hMod, "DLLFUN13");
            if (functionPtr != IntPtr.Zero)
                Wrmsr = (WrmsrType)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(WrmsrType));
            else
            { return false; }
            return true;
        }
        /*
		* Initializes the library and underlying driver.
		* Must be called before any other attempts to manipulate
		* ports.
		*
		* Returns true if all went well, false otherwise.
		*/
        static public bool Init()
        {
            // Chooses the library by pointer size: 4 bytes in a 32-bit process, 8 in a 64-bit one.
            if (IntPtr.Size == 4)
            {
                /* 32-bit library */
                hMod = LoadLibrary(@"UTI.dll");
            }
            else if (IntPtr.Size == 8)
            {
                /* 64-bit library */
                hMod = LoadLibrary(@"UTISF.dll");
            }
            if (hMod == IntPtr.Zero)
            {
                return false;
            }

            // On either failure the library is freed again before returning false.
            if (Init_DLLFUN() == false)
            {
                FreeLibrary(hMod);
                return false;
            };
            /* Install and activate WinIo driver */
            if (InitializeWinIo() == false)
            {
                FreeLibrary(hMod);
                return false;
            };
            // Set last, so the accessors reach the delegates only after the driver has started.
            WinIOenable = true;
            return true;
        }

        /// <summary>
        /// A second call, or one without a successful Init, returns at the WinIOenable check
        /// without touching the library.
        /// </summary>
        static public void Close()
        {
            lock (mlock)
            {
                if (WinIOenable == false)
                {
                    return;
                }
                /* Close WinIo driver and uninstall it, free resources*/
                ShutdownWinIo();

                FreeLibrary(hMod);

                WinIOenable = false;
            }
        }
        /*PCIe buf manipulate
		bus - bus number 0, 1, 2, etc..
		dev - number of device in bus 0,1,2, witch etc.. usually 0d..1fh value
		func - function number if device 0, 1, 2 etc.. usually 0h..7h value
		reg - offset of PCI_E register
		return value DWORD read in specified register*/

        static public uint GetPCIe(uint bus, uint dev, uint func, uint reg, uint addr = 0x80000000)
        {
            // Get config address from PCI Express memory mapped area

            uint pci_access = uint.MaxValue;
            // Builds a memory-mapped configuration address from the base addr, with bus at bit 20,
            // device at bit 15, function at bit 12 and reg in the low bits. With the default base,
            // bus 0, device 1Fh, function 0 and reg 40h give 800F8040h. Returns uint.MaxValue
            // without reading when the driver is not enabled.
            if (WinIOenable)
            {
                lock (mlock)
                {
                    addr |= (bus << 20) | (dev << 15) | (func << 12) | reg;
                    // Bits 31..0 return the whole DWORD, or 0 if the physical read fails.
                    pci_access = GetMemory(addr, 31, 0);
                }
            }
            return pci_access;
        }

        static public unsafe uint GetPCI(uint bus, uint dev, uint func, uint reg)
        {
            // Both port accesses happen under mlock, so no other thread can repoint CF8h between
            // them.
            lock (mlock)
            {
                // Configuration mechanism #1: enable bit 31, bus at bit 16, device at bit 11,
                // function at bit 8 and reg in the low byte; bus 0, device 1Fh, function 3, reg
                // 20h give 8000FB20h. The DWORD read from CFCh overwrites this variable, so with
                // the driver disabled the composed address itself is returned.
                uint PCIAddress = 0x80000000 | bus << 16 | dev << 11 | func << 8 | reg;
                if (WinIOenable)
                {
                    SetPortVal(PCI_ADDR_PORT, PCIAddress, 4);
                    GetPortVal(PCI_DATA_PORT, &PCIAddress, 4);
                }
                return PCIAddress;
            }
        }
        /// <summary>
        /// Same address encoding as GetPCI; selects the register through CF8h, then writes value
        /// through CFCh within one lock.
        /// </summary>
        static public void SetPCI(uint bus, uint dev, uint func, uint reg, uint value)
        {
            lock (mlock)
            {
                uint PCIAddress = 0x80000000 | bus << 16 | dev << 11 | func << 8 | reg;
                if (WinIOenable)
                {
                    SetPortVal(PCI_ADDR_PORT, PCIAddress, 4);
                    SetPortVal(PCI_DATA_PORT, value, 4);
                }
            }
        }

        //PCIe dev manipulate
        //addr contain DWORD before the offset = address minus (offset MOD 4))
        //high begin bit (31...0)
        //lo	end bit (31...0)
        //val	data which to set into

        static public unsafe uint GetMemory(ulong addr, uint high, uint lo)
        {
            lock (mlock)
            {
                if (WinIOenable)
                {
                    uint i, j, k, temp = 0;
                    uint data;

                    // Returns 0 when the read fails or the driver is not enabled.
                    if (GetPhysLong((IntPtr)(long)addr, &data))
                    {
                        // Builds a mask of bits lo..high and stops once past high; for high 7 and
                        // lo 4 the mask is F0h, so 12345678h becomes 70h, and the shift below
                        // turns it into 7.
                        j = 0; k = 1;
                        for (i = 0; i < 32; i++)
                        {
                            if ((i >= lo) && (i <= high)) temp += k; else if (i > high) break;
                            j++; k = k << 1;
                        }
                        data &= temp;
                        j = 0;

                        for (; j < lo; j++) data = data >> 1;
                        return data;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Read-modify-write: reads the whole word, clears bits lo..high, ORs in val shifted up by
        /// lo and writes the word back, all under one lock; the nested GetMemory re-enters mlock on
        /// the same thread.
        /// </summary>
        static public void SetMemory(ulong addr, uint high, uint lo, uint val)
        {
            lock (mlock)
            {
                if (WinIOenable)
                {
                    uint i, j, k, temp = 0;
                    uint data = GetMemory(addr, 31, 0);

                    j = 0; k = 1;
                    for (i = 0; i < 32; i++)
                    {
                        if ((i >= lo) && (i <= high)) temp += k; else if (i > high) break;
                        j++; k = k << 1;
                    }
                    data &= ~temp;
                    j = 0;

                    // With high 7, lo 4, val 3 and word 12345678h the result is 12345638h; val
                    // must fit in high - lo + 1 bits, because wider bits are ORed in unmasked.
                    for (; j < lo; j++) val = val << 1;
                    data |= val;
                    SetPhysLong((IntPtr)(long)addr, data);
                }
            }
        }
        /// <summary>
        /// Extracts bits lo..high like GetMemory, but the address is pciexbar ORed with bus at bit
        /// 20, device at bit 15, function at bit 12 and reg.
        /// </summary>
        static public unsafe uint GetRegister(uint bus, uint dev, uint func, uint reg, uint high, uint lo, uint pciexbar)
        {
            if (WinIOenable)
            {
                UInt64 addr = pciexbar;
                uint i, j;
                uint temp = 0;
                addr |= ((uint)((bus) << 20) | (uint)((dev) << 15) | ((func) << 12) | (reg));
                uint data;

                if (GetPhysLong((IntPtr)(long)addr, &data))
                {
                    i = 0;
                    j = 1;
                    for (; i < 32; i++)
                    {
                        if ((i >= lo) && (i <= high)) temp += j; else if (i > high) break;
                        j = j << 1;
                    }
                    data &= temp;
                    i = 0;
                    for (; i < lo; i++) data = data >> 1;
                    return data;
                }
            }
            return 0;
        }
        static public void SetMemoryRegister(uint bus, uint dev, uint func, uint reg, uint high, uint lo, uint val, uint pciexbar)
        {
            lock (mlock)
            if (WinIOenable)
            {
                UInt64 addr = pciexbar;
                uint i, j;
                uint temp = 0;
                // Read-modify-write of a field addressed as in GetRegister: reads the whole DWORD,
                // clears lo..high, ORs in val shifted by lo and writes it back, with the lock
                // covering the whole sequence.
                uint data = GetRegister(bus, dev, func, reg, 31, 0, pciexbar);
                i = 0;
                j = 1;
                for (; i < 32; i++)
                {
                    if ((i >= lo) && (i <= high)) temp += j; else if (i > high) break;
                    j = j << 1;
                }
                data &= ~temp;
                i = 0;
                for (; i < lo; i++) val = val << 1;
                data |= val;
                addr = pciexbar | ((uint)((bus) << 20) | (uint)((dev) << 15) | ((func) << 12) | (reg));
                SetPhysLong((IntPtr)(long)addr, data);
            }
        }

        /// <summary>
        /// Returns 0 when the driver is not enabled; the native call's success flag is ignored.
        /// </summary>
        static public unsafe uint GetPhysicalAddress(uint address)
        {
            lock (mlock)
            {
                uint data = 0;
                if (WinIOenable)
                {
                    GetPhysLong((IntPtr)address, &data);
                }
                return data;
            }
        }
        static public void SetPhysicalAddress(uint address, uint val)
        {
            lock (mlock)
            {
                if (WinIOenable)
                {
                    SetPhysLong((IntPtr)address, val);
                }
            }
        }

        /// <summary>
        /// Reads with access size 1 into the low bits of a uint that starts at 0, so a disabled
        /// driver yields 0.
        /// </summary>
        static public unsafe uint GetIO(ushort ioport)
        {
            lock (mlock)
            {
                uint data = 0;
                if (WinIOenable)
                {
                    GetPortVal(ioport, &data, 1);
                }
                return data;
            }
        }
        static public void SetIO(ushort ioport, uint value)
        {
            lock (mlock)
            {
                if (WinIOenable)
                {
                    SetPortVal(ioport, value, 1);
                }
            }
        }
        /// <summary>
        /// Writes the index to port 70h with bit 7 set, then reads port 71h; both steps run under
        /// one lock, so no other thread can change the index in between.
        /// </summary>
        static public uint GetCMOS(uint location)
        {

            lock (mlock)
            {
                // select memory location
                SetIO(CMOSREAD, location | CMOSMASK);
                return GetIO(ReadOut);
            }
        }
        /// <summary>
        /// Selects the index the same way as GetCMOS, then writes value to port 71h within the same
        /// lock.
        /// </summary>
        static public void SetCMOS(uint location, uint value)
        {

            lock (mlock)
            {
                // select memory location
                SetIO(CMOSREAD, location | CMOSMASK);
                SetIO(ReadOut, value);
            }
        }
        /// <summary>
        /// Always returns a new 16-byte buffer, all zero when the driver is not enabled; otherwise
        /// the native call fills it for cmd.
        /// </summary>
        static public Byte[] callCPUID(uint cmd)
        {
            lock (mlock)
            {
                Byte[] buf = new Byte[16]; // allocate buffer

                if (WinIOenable)
                {
                    // populate buffer with cpuid
                    CPUID(buf, cmd);
                }
                // return
                return (buf);
            }
        }

        /// <summary>
        /// Reads register cmd into its low and high halves; when the driver is not enabled, eax and
        /// edx keep the caller's values.
        /// </summary>
        static public unsafe void RDMSR(uint cmd, ref uint eax, ref uint edx)
        {
            lock (mlock)
            {
                if (WinIOenable)
                {
                    uint buffer_lo, buffer_hi;
                    Rdmsr(cmd, &buffer_lo, &buffer_hi);
                    eax = buffer_lo;
                    edx = buffer_hi;
                }
            }
        }
        static public void WRMSR(uint cmd, uint eax, uint edx)
        {
            lock (mlock)
            {
                if (WinIOenable)
                {
                    Wrmsr(cmd, eax, edx);
                }
            }
        }
        /// <summary>
        /// Passes threadAffinityMask to ThreadAffinity.Set before the read and passes back the
        /// value that call returned afterwards, even when the driver is not enabled. Unlike RDMSR,
        /// it sets eax and edx to 0 in that case.
        /// </summary>
        static public unsafe void RdmsrTx(uint index, out uint eax, out uint edx, UInt64 threadAffinityMask)
        {
            lock (mlock)
            {
                UInt64 Previous;// Save the Previous value to return the ThreadAffinityMask to its original value
                uint buffer_lo, buffer_hi;
                // set thread affinity with thread to use
                Previous = ThreadAffinity.Set(threadAffinityMask);
                // Read MSR
                buffer_lo = buffer_hi = 0;
                if (WinIOenable)
                {
                    Rdmsr(index, &buffer_lo, &buffer_hi);
                }
                eax = buffer_lo;
                edx = buffer_hi;
                // Return Affinity to previous value
                ThreadAffinity.Set(Previous);

            }
        }

        /// <summary>
        /// Runs the same load, resolve and driver start as Init, then shuts the driver down and
        /// frees the library at once. It returns true only if every step up to the start succeeded,
        /// and it never sets WinIOenable.
        /// </summary>
        static public bool InitClose()
        {
            if (IntPtr.Size == 4)
            {
                /* 32-bit library */
                hMod = LoadLibrary(@"UTI.dll");
            }
            else if (IntPtr.Size == 8)
            {
                /* 64-bit library */
                hMod = LoadLibrary(@"UTISF.dll");
            }
            if (hMod == IntPtr.Zero)
            {
                return false;
            }

            if (Init_DLLFUN() == false)
            {
                FreeLibrary(hMod);
                return false;
            };
            /* Install and activate WinIo driver */
            if (InitializeWinIo() == false)
            {
                FreeLibrary(hMod);
                return false;
            };

            // The shutdown result is ignored; only the earlier steps decide the return value.
            ShutdownWinIo();

            FreeLibrary(hMod);
            return true;

        }

    }
}
