/*
 * Chooses the concrete Chipset and CPU classes for the machine from two ordered tables, one
 * searched by IdentifyNoBMC and one by IdentifyWithBMC. Callers pass the board model name, the PCI
 * id dwords and, for the second method, CPU family and model numbers. The first matching entry
 * wins, and both objects are created with Activator.CreateInstance. The chipset is stored in the
 * chipset field and returned, and the CPU object goes back through the ref parameter. When nothing
 * matches, the field is returned as it was and cpu is left as passed in.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Management;

namespace VellaTia.Chipset
{
    public class Method
    {
        public Chipset chipset;

        /// <summary>
        /// Fields left out of an entry keep their defaults of 0, null or false. A zero CPUModel2
        /// means an exact model match, while a non-zero one makes CPUModel to CPUModel2 an
        /// inclusive range.
        /// </summary>
        internal class ChipsetID
        {
            internal string ModelName;
            internal uint HostID;
            internal uint PCHID;
            internal Type Chip;
            internal uint CPUFamily;
            internal uint CPUModel;
            internal uint CPUModel2;
            internal Type Cpu;
            internal bool IsGamingBCLK;
        }

        /// <summary>
        /// Order matters because the first match wins. The two entries with PCH id 0x7A048086
        /// differ only in HostID. On a match, IsGamingBCLK is copied into
        /// HardwareFeatures.Features.
        /// </summary>
        internal List<ChipsetID> nobmc_chipset_list = new List<ChipsetID>
        {
            new ChipsetID() { HostID = 0x4C008086, PCHID = 0x438F8086, Chip = typeof(W580), Cpu = typeof(VellaTia.CPU.SKYLAKE), IsGamingBCLK = false},
            new ChipsetID() { HostID = 0x46008086, PCHID = 0x7A888086, Chip = typeof(W680), Cpu = typeof(VellaTia.CPU.ALDERLAKE), IsGamingBCLK = false},
            new ChipsetID() { HostID = 0x46008086, PCHID = 0x7A848086, Chip = typeof(Z690), Cpu = typeof(VellaTia.CPU.ALDERLAKE), IsGamingBCLK = true},
            new ChipsetID() { HostID = 0x46008086, PCHID = 0x7A048086, Chip = typeof(Z690), Cpu = typeof(VellaTia.CPU.ALDERLAKE), IsGamingBCLK = true},
            new ChipsetID() { HostID = 0xA7008086, PCHID = 0x7A048086, Chip = typeof(Z690), Cpu = typeof(VellaTia.CPU.ALDERLAKE), IsGamingBCLK = true},
            new ChipsetID() { HostID = 0x7D008086, PCHID = 0x7F048086, Chip = typeof(Z890), Cpu = typeof(VellaTia.CPU.ArrowLake), IsGamingBCLK = true},
            new ChipsetID() { HostID = 0x7D008086, PCHID = 0x7F038086, Chip = typeof(Z890), Cpu = typeof(VellaTia.CPU.ArrowLake), IsGamingBCLK = true},
            new ChipsetID() { HostID = 0x7D008086, PCHID = 0x7F068086, Chip = typeof(Z890), Cpu = typeof(VellaTia.CPU.ArrowLake), IsGamingBCLK = true},
            new ChipsetID() { HostID = 0x7D008086, PCHID = 0xAE0D8086, Chip = typeof(W880), Cpu = typeof(VellaTia.CPU.ArrowLake), IsGamingBCLK = false},
            new ChipsetID() { HostID = 0x14001022, PCHID = 0xFFFFFFFF, Chip = typeof(RyzenZen5), Cpu = typeof(VellaTia.CPU.AMD_AM5), IsGamingBCLK = false},
            new ChipsetID() { ModelName = "X14SRA-T", Chip = typeof(W890), Cpu = typeof(VellaTia.CPU.Granite), IsGamingBCLK = false},
            new ChipsetID() { ModelName = "CIPTLK-I", Chip = typeof(PTLK), Cpu = typeof(VellaTia.CPU.PantherLake), IsGamingBCLK = false},
        };

        /// <summary>
        /// Host ids whose low 16 bits are 0x8086 match on HostID and CPUModel alone; the others
        /// also need CPUFamily.
        /// </summary>
        internal List<ChipsetID> withbmc_chipset_list = new List<ChipsetID>
        {
            new ChipsetID() { HostID = 0x09008086, CPUModel = 0x6A, Chip = typeof(C620), Cpu = typeof(VellaTia.CPU.ICELAKE) },
            new ChipsetID() { HostID = 0x14001022, CPUFamily = 0x17, CPUModel = 0x31, Chip = typeof(WRX80), Cpu = typeof(VellaTia.CPU.Ryzen) },
            new ChipsetID() { HostID = 0x14001022, CPUFamily = 0x19, CPUModel = 0x60, CPUModel2 = 0x6F, Chip = typeof(RyzenZen4), Cpu = typeof(VellaTia.CPU.Ryzen_AM5) },
            new ChipsetID() { HostID = 0x14001022, CPUFamily = 0x19, CPUModel = 0x18, Chip = typeof(RyzenZen4B650), Cpu = typeof(VellaTia.CPU.Ryzen_TR5) },
            new ChipsetID() { HostID = 0x15001022, CPUFamily = 0x1a, CPUModel = 0x08, Chip = typeof(RyzenZen4B650), Cpu = typeof(VellaTia.CPU.ShimadaPeak) },
            new ChipsetID() { HostID = 0x4C008086, CPUModel = 0xA7, Chip = typeof(W580), Cpu = typeof(VellaTia.CPU.SKYLAKE)},
            new ChipsetID() { HostID = 0x46008086, CPUModel = 0x97, Chip = typeof(W680), Cpu = typeof(VellaTia.CPU.ALDERLAKE)},
            new ChipsetID() { HostID = 0x09008086, CPUModel = 0x8f, Chip = typeof(W790), Cpu = typeof(VellaTia.CPU.FishHawk)},
            new ChipsetID() { HostID = 0x7D008086, CPUModel = 0xc6, Chip = typeof(W880), Cpu = typeof(VellaTia.CPU.ArrowLake)},
            new ChipsetID() { ModelName = "X14SRA-F", Chip = typeof(W890), Cpu = typeof(VellaTia.CPU.Granite)},
        };

        public Method()
        {

        }

        public Chipset IdentifyNoBMC(string modelname, uint hostid, uint pchid, ref VellaTia.CPU.CPU cpu)
        {
            foreach (ChipsetID chipsetEntry in nobmc_chipset_list)
            {
                // Entries with only a ModelName have HostID and PCHID 0. Entries with ids have a
                // null ModelName and are never matched by name.
                if ((hostid == chipsetEntry.HostID && pchid == chipsetEntry.PCHID) ||
                    (chipsetEntry.ModelName != null && modelname == chipsetEntry.ModelName))
                {
                    this.chipset = (Chipset)Activator.CreateInstance(chipsetEntry.Chip);
                    cpu = (VellaTia.CPU.CPU)Activator.CreateInstance(chipsetEntry.Cpu);
                    HardwareFeatures.Features.IsGamingBCLK = chipsetEntry.IsGamingBCLK;

                    break;
                }
                // Second test for each entry: the same host id, plus the dword read from bus 0x80,
                // device 31, function 0, offset 0 in place of the passed pchid. This read runs for
                // every entry the first test does not match.
                if (hostid == chipsetEntry.HostID && WinIO.GetPCI(0x80, 31, 0, 0) == chipsetEntry.PCHID)
                {
                    chipset = (Chipset)Activator.CreateInstance(chipsetEntry.Chip);
                    cpu = (VellaTia.CPU.CPU)Activator.CreateInstance(chipsetEntry.Cpu);
                    HardwareFeatures.Features.IsGamingBCLK = chipsetEntry.IsGamingBCLK;

                    break;
                }
            }
            // chipset is a field, so with no match this returns whatever it already held, which is
            // null on a new Method.
            return chipset;
        }

        public Chipset IdentifyWithBMC(string modelname, uint hostid, uint cpufamily, uint cpumodel, ref VellaTia.CPU.CPU cpu)
        {
            // By PCI layout, the low 16 bits of the id dword are the vendor ID.
            if ((hostid & 0xffff) == 0x8086)
            {
                foreach (ChipsetID chipsetEntry in withbmc_chipset_list)
                {
                    if (hostid == chipsetEntry.HostID && cpumodel == chipsetEntry.CPUModel)
                    {
                        chipset = (Chipset)Activator.CreateInstance(chipsetEntry.Chip);
                        cpu = (VellaTia.CPU.CPU)Activator.CreateInstance(chipsetEntry.Cpu);

                        break;
                    }
                }
            }
            else
            {
                foreach (ChipsetID chipsetEntry in withbmc_chipset_list)
                {
                    if (hostid == chipsetEntry.HostID && cpufamily == chipsetEntry.CPUFamily)
                    {
                        // With host 0x14001022 and family 0x19, model 0x61 falls in the 0x60 to
                        // 0x6F range of the RyzenZen4 entry. Model 0x18 fails that entry but
                        // matches RyzenZen4B650 exactly, since that entry's CPUModel2 is 0.
                        if ((cpumodel == chipsetEntry.CPUModel && chipsetEntry.CPUModel2 == 0) ||
                            (cpumodel >= chipsetEntry.CPUModel && cpumodel <= chipsetEntry.CPUModel2))
                        {
                            chipset = (Chipset)Activator.CreateInstance(chipsetEntry.Chip);
                            cpu = (VellaTia.CPU.CPU)Activator.CreateInstance(chipsetEntry.Cpu);

                            break;
                        }
                    }
                }
            }
            // The name scan runs only when the chipset field is still null, so a value left by an
            // earlier call on this Method also skips it. Unlike IdentifyNoBMC, this path never
            // sets IsGamingBCLK.
            if (chipset == null)
            {
                foreach (ChipsetID chipsetEntry in withbmc_chipset_list)
                {
                    if (chipsetEntry.ModelName != null && modelname == chipsetEntry.ModelName)
                    {
                        chipset = (Chipset)Activator.CreateInstance(chipsetEntry.Chip);
                        cpu = (VellaTia.CPU.CPU)Activator.CreateInstance(chipsetEntry.Cpu);

                        break;
                    }
                }
            }
            return chipset;
        }
    }
}
