/*
 * Checks which chipset class Method returns, and which CPU class it stores through the ref
 * argument, for boards with and without a BMC. IdentifyNoBMC is given the board name and two PCI
 * ID words. IdentifyWithBMC gets the board name, an ID word, and a family and model number. An
 * unmatched set returns null and leaves cpu null.
 */
using VellaTia.Chipset;
using VellaTia.HardwareFeatures;
using Xunit;

namespace VellaTia.Tests
{
    /// <summary>The start: the CPU and chipset classes that Method picks, as MainWindow asks it.</summary>
    [Collection("device")]
    public class StartTests
    {
        [Fact]
        public void HostBridgeAndPchIdsPickTheChipsetAndCpu()
        {
            Device.Start();
            CPU.CPU cpu = null;
            Features.IsGamingBCLK = true;
            Assert.IsType<W580>(new Method().IdentifyNoBMC("X13SAE", 0x4C008086, 0x438F8086, ref cpu));
            Assert.IsType<CPU.SKYLAKE>(cpu);
            // Picking this board also clears IsGamingBCLK, which the test set beforehand so that
            // the change shows.
            Assert.False(Features.IsGamingBCLK);
        }

        [Fact]
        public void APchOnTheSecondBusIsFoundThere()
        {
            Device.Start();
            // The PCH ID passed in does not match, so the class must come from the ID placed at
            // bus 0x80.
            Device.stub_set_pci(0x80, 31, 0, 0, 0x438F8086);
            CPU.CPU cpu = null;
            Assert.IsType<W580>(new Method().IdentifyNoBMC("X13SAE", 0x4C008086, 0x12345678, ref cpu));
            Assert.IsType<CPU.SKYLAKE>(cpu);
        }

        [Fact]
        public void AnUnknownMachineLeavesTheCpuUnset()
        {
            Device.Start();
            CPU.CPU cpu = null;
            Assert.Null(new Method().IdentifyNoBMC("X13SAE", 0x12348086, 0x56788086, ref cpu));
            Assert.Null(cpu);
        }

        [Fact]
        public void BmcBoardsPickByCpuModelOrAmdFamilyAndModelRange()
        {
            Device.Start();
            CPU.CPU cpu = null;
            Assert.IsType<C620>(new Method().IdentifyWithBMC("X12SPA", 0x09008086, 6, 0x6A, ref cpu));
            Assert.IsType<CPU.ICELAKE>(cpu);
            Assert.IsType<RyzenZen4>(new Method().IdentifyWithBMC("H13SAE-MF", 0x14001022, 0x19, 0x6F, ref cpu));
            Assert.IsType<CPU.Ryzen_AM5>(cpu);
            cpu = null;
            Assert.Null(new Method().IdentifyWithBMC("H13SAE-MF", 0x14001022, 0x19, 0x70, ref cpu));
            Assert.Null(new Method().IdentifyWithBMC("H13SAE-MF", 0x14001022, 0x17, 0x6F, ref cpu));
            Assert.Null(cpu);
        }
    }
}
