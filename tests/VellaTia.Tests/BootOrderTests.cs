/*
 * Checks that constructing BootOrder reads the boot options held by the isob stub. The test resets
 * the stub and sets two options by index, then builds BootOrder and compares its fwenv count,
 * order numbers, titles and device numbers with what was set.
 */
using System.Runtime.InteropServices;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>Boot order: the boot options read from the firmware through isob.dll (stubs/isob).</summary>
    public class BootOrderTests
    {
        [DllImport("isob")] private static extern void stub_reset_boot();
        [DllImport("isob")] private static extern void stub_set_boot_option(int index, ushort number, string title, uint disk);

        [Fact]
        public void TheBootOptionsAreReadWithTheirTitles()
        {
            stub_reset_boot();
            stub_set_boot_option(0, 3, "UEFI Shell", 0xFFFFFFFF);
            stub_set_boot_option(1, 1, "Network", 0xFFFFFFFF);

            // Construction alone reads the options; the asserts follow with no further call.
            BootOrder boot = new BootOrder();

            Assert.Equal(2u, boot.fwenv.count);
            Assert.Equal(new ushort[] { 3, 1 }, new[] { boot.fwenv.bootorder[0], boot.fwenv.bootorder[1] });
            Assert.Equal(new[] { "UEFI Shell", "Network" }, new[] { boot.fwenv.bootstr[0].title, boot.fwenv.bootstr[1].title });
            Assert.Equal(0xFFFFFFFFu, boot.fwenv.DeviceNumber[1]);
        }
    }
}
