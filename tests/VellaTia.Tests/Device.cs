using System.Runtime.InteropServices;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>
    /// The register file of the WinIO stand-in (stubs/WinIO/UTISF.c): tests set what a device
    /// would hold and read back what the program wrote.
    /// </summary>
    public static class Device
    {
        private const string Lib = "UTISF";

        [DllImport(Lib)] public static extern void stub_reset();
        [DllImport(Lib)] public static extern int stub_started();
        [DllImport(Lib)] public static extern uint stub_pci(uint bus, uint dev, uint func, uint reg);
        [DllImport(Lib)] public static extern void stub_set_pci(uint bus, uint dev, uint func, uint reg, uint value);
        [DllImport(Lib)] public static extern void stub_set_msr(uint index, ulong value);
        [DllImport(Lib)] public static extern void stub_set_msr_rate(uint index, double rate);
        [DllImport(Lib)] public static extern uint stub_mem(ulong addr);
        [DllImport(Lib)] public static extern void stub_set_mem(ulong addr, uint value);
        [DllImport(Lib)] public static extern void stub_set_cpuid(uint leaf, uint eax, uint ebx, uint ecx, uint edx);

        [DllImport(Lib)] public static extern void stub_smbus(ushort baseAddress);
        [DllImport(Lib)] public static extern void stub_set_smbus(byte addr, uint reg, byte value);
        [DllImport(Lib)] public static extern byte stub_smbus_reg(byte addr, uint reg);
        [DllImport(Lib)] public static extern int stub_smbus_block(byte addr, byte cmd, byte[] data);
        [DllImport(Lib)] public static extern void stub_set_smbus_block(byte addr, byte cmd, byte[] data, int len);

        /// <summary>A fresh device with the driver started, as the program's start leaves it.</summary>
        public static void Start()
        {
            WinIO.Close();
            stub_reset();
            Assert.True(WinIO.Init());
        }
    }
}
