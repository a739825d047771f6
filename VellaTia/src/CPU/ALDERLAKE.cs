/*
 * Reads topology, cache, temperature-limit and clock data for a hybrid processor with big and
 * small cores, and drives an overclocking mailbox register. The constructor first counts cores and
 * threads from a model-specific register. If CPUID reports a hybrid part, it pins the thread to
 * each logical processor in turn, classifies it by core type, and reads cache geometry once per
 * type through GetCacheInfo, which writes into shared private fields. It also stores a PCI-derived
 * base address that GetBCLK adds an offset to, so GetBCLK and ShowBCLK depend on the constructor
 * having run. GetOCMailbox and SetOCMailbox share one wait, write, wait handshake on the same
 * register.
 */
using System.Resources;
using VellaTia.HardwareFeatures;

namespace VellaTia.CPU
{
	public class ALDERLAKE : CPU
	{
		/// <summary>
		/// Upper 16 bits of the PCI config dword read in the constructor, with the low 16 bits
		/// cleared; GetBCLK uses it as the base for its memory read, so it stays 0 until the
		/// constructor finishes.
		/// </summary>
		private uint pciexbar = 0;

		/// <summary>
		/// Scratch results of GetCacheInfo, overwritten on every call; the constructor copies them
		/// out right after each call, so they only describe the core type read last.
		/// </summary>
		private uint l1cachedataway = 0;
		private uint l1cachedatasize = 0;
		private uint l1cacheinstway = 0;
		private uint l1cacheinstsize = 0;
		private uint l2cacheway = 0;
		private uint l2cachesize = 0;
		private uint l3cacheway = 0;
		private uint l3cachesize = 0;

		private const int TURBO_MODE_DISABLE = 38;
		/// <summary>
		/// Used throughout as the number 16: as a buffer size, as a shift count and, in
		/// IsSecondaryThread, as a bit mask.
		/// </summary>
		private const int ENABLE_ENHANCED_SPEEDSTEP = 16;

		public ALDERLAKE() : base()
		{
			uint eax = 0, edx = 0;
			// 16-byte buffer that CPUID fills as EAX, EBX, ECX, EDX, four little-endian bytes
			// each, matching how GetCacheInfo reassembles them.
			byte[] CPUIDRegisters = new byte[ENABLE_ENHANCED_SPEEDSTEP];

			try
			{
				// Get number of Physical Cores & Threads
				WinIO.RDMSR(0x35, ref eax, ref edx);

				// The low 16 bits give threads and the high 16 bits give cores; eax 0x000C0014
				// gives Threads 20 and Cores 12. If the read throws, both fall back to 0, which
				// also makes the hybrid loop below run zero times.
				Threads = eax & 0xFFFF;
				Cores = (eax & 0xFFFF0000) >> ENABLE_ENHANCED_SPEEDSTEP;
			}
			catch
			{
				Cores = 0;
				Threads = 0;
			}

			CPUID_EAX CPUIDEx = new CPUID_EAX(7);

			// 0x07: 0
			CPUIDEx.ECX(0, CPUIDRegisters);

			// Byte 13 bit 7 is bit 15 of EDX for leaf 7 subleaf 0; only when it is set is the
			// per-processor walk done, otherwise Cores keeps the register value.
			if ((CPUIDRegisters[13] & 0x80) == 0x80)
			{
				bool found_smallcpu_cacheinfo = false;
				bool found_largecpu_cacheinfo = false;
				uint scpu_cnt = 0, scpu_phy_cnt = 0;
				uint lcpu_cnt = 0, lcpu_phy_cnt = 0;

				ulong affinity = 0x01;
				// The value Set returns for the first mask is kept in test and passed back to Set
				// after each iteration.
				ulong test = ThreadAffinity.Set(affinity);


				// Mask bit i selects logical processor i, so the loop visits processors 0 to
				// Threads-1 one bit at a time; CPUID must run after the pin so that it describes
				// that processor.
				for (int i = 0; i < Threads; i++)
				{
					ThreadAffinity.Set(affinity);

					// 0x1a: ECX_Level = 0
					CPUIDEx = new CPUID_EAX(0x1a);
					CPUIDEx.ECX(0, CPUIDRegisters);

					// Byte 3 is the top byte of EAX for leaf 0x1a; values other than 32 and 64
					// match no case, so such processors add to no count.
					switch (CPUIDRegisters[3])
					{
						case 32: // Small cpu (Atom)
							scpu_phy_cnt++;

							// to find the Atom Core count
							if (!IsSecondaryThread())
								scpu_cnt++;

							// Cache data is read only from the first processor of each type; for
							// small cores only the sizes are copied, not the ways.
							if (!found_smallcpu_cacheinfo)
							{
								found_smallcpu_cacheinfo = true;
								GetCacheInfo();

								SmallL1CacheDataSize = l1cachedatasize;
								SmallL1CacheInstSize = l1cacheinstsize;
								SmallL2CacheSize = l2cachesize;
								SmallL3CacheSize = l3cachesize;
							}
							break;

						case 64: // Big cpu (Core)
							lcpu_phy_cnt++;

							if (!IsSecondaryThread())
								lcpu_cnt++;

							if (!found_largecpu_cacheinfo)
							{
								found_largecpu_cacheinfo = true;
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
							break;
					}

					ThreadAffinity.Set(test);
					affinity = affinity << 1;
				}
				// Core counts come from first threads only, so a big core with two threads counts
				// once, and PCores ends up equal to the big-core count.
				SmallCores = scpu_cnt;
				Cores = lcpu_cnt + SmallCores;
				DoesGetCacheInfo = true;
				PCores = Cores - SmallCores;
				// Rounds up to groups of four: 8 small cores give 2 clusters, and 10 give 3.
				ECoresClusters = SmallCores / 4;
				if (SmallCores % 4 != 0)
					ECoresClusters++;
			}

			if (Features.OCSupport)
			{
				// One XTU read per big core and per small-core cluster; each call's return goes
				// into both the current and the max ratio arrays, and the range ends and default
				// are filled through ref slots at the same index.
				for (int i = 0; i < Cores - SmallCores; i++)
				{
					CoreRatio[i] = CoreRatioMax[i] = WMIXTUOC.GetXTU(WMIXTUOC.Active_Core_Id[i], ref CoreRatioRange[i, 0], ref CoreRatioRange[i, 1], ref defaultCoreRatioMax[i]);
				}
				for (int i = 0; i < ECoresClusters; i++)
				{
					ECoreClusterRatio[i] = ECoreClusterRatioMax[i] = WMIXTUOC.GetXTU(WMIXTUOC.ECoreCluster_Id[i], ref ECoreClusterRatioRange[i, 0], ref ECoreClusterRatioRange[i, 1], ref defaultECoreClusterRatioMax[i]);
				}
			}

			// MSR_TEMPERATURE_TARGET
			eax = edx = 0;
			WinIO.RDMSR(0x1A2, ref eax, ref edx);

			// Bits 16 to 23 of the low dword; eax 0x00640000 gives 100.
			CPUTjMax = (eax >> 16) & 0xFF;

			pciexbar = WinIO.GetPCI(0, 0, 0, 0x48) & 0xFFFF0000;
		}

		/// <summary>
		/// Sends a command and returns the data dword, storing the completion code in
		/// OCMailboxCompletionCode. Bit 31 of the high dword both starts a command and reads back
		/// as busy, so the code waits for it to clear before writing and again afterwards. For cmd
		/// 0x10, param1 2 and param2 0, the command word is 0x80000210.
		/// </summary>
		internal override uint GetOCMailbox(uint cmd, uint param1, uint param2)
		{
			uint eax = 0xffffffff, edx = 0xffffffff;
			const uint FUNC = 0x80000000;
			const uint COMMAND_BUSY = FUNC;

			uint lcmd = FUNC | cmd | (param1 << 8) | (param2 << ENABLE_ENHANCED_SPEEDSTEP);

			do
			{
				WinIO.RDMSR(0x150, ref eax, ref edx);
			} while ((edx & COMMAND_BUSY) != 0);

			WinIO.WRMSR(0x150, 0, lcmd);

			do
			{
				// Sometimes the Processor returned that the COMMAND_BUSY is not reset,
				// so we need to refill it
				eax = edx = 0xA5A5A5A5;
				// Seeding with 0xA5A5A5A5 sets bit 31, so a read that leaves the registers
				// untouched keeps the loop waiting instead of ending it.
				WinIO.RDMSR(0x150, ref eax, ref edx);
			} while ((edx & COMMAND_BUSY) != 0);

			// The low byte of the high dword is the completion code; the low dword is the returned
			// data.
			OCMailboxCompletionCode = edx & 0xFF;

			return eax;
		}

		/// <summary>
		/// Same handshake as GetOCMailbox, but val goes in the low dword of the write, and the
		/// completion code is returned instead of stored.
		/// </summary>
		internal override uint SetOCMailbox(uint cmd, uint param1, uint param2, uint val)
		{
			uint eax = 0, edx = 0;
			const uint FUNC = 0x80000000;
			const uint COMMAND_BUSY = FUNC;

			uint lcmd = FUNC | cmd | (param1 << 8) | (param2 << ENABLE_ENHANCED_SPEEDSTEP);

			do
			{
				WinIO.RDMSR(0x150, ref eax, ref edx);
			} while ((edx & COMMAND_BUSY) != 0);

			WinIO.WRMSR(0x150, val, lcmd);

			do
			{
				// Sometimes the Processor returned that the COMMAND_BUSY is not reset,
				// so we need to refill it
				eax = edx = 0xA5A5A5A5;
				WinIO.RDMSR(0x150, ref eax, ref edx);
			} while ((edx & COMMAND_BUSY) != 0);

			return edx & 0xFF;
		}
		/// <summary>
		/// Walks CPUID leaf 4, subleaves 0 to 7, for the processor the thread currently runs on,
		/// stopping at the first all-zero result. Each field is stored as its value minus one, so
		/// size = ways × line size × partitions × sets. A ways field of 11, line field of 63,
		/// partitions field of 0 and ecx of 63 give 12 × 64 × 1 × 64 = 49152 bytes. Exceptions are
		/// swallowed, which leaves the fields from earlier subleaves in place.
		/// </summary>
		private void GetCacheInfo()
		{
			try
			{
				// Level
				const uint MASK_EAX_CACHE_LEVEL = 0xE0;
				const uint MASK_EBX_LINE_SIZE = 0xFFF;

				for (int i = 0; i < 8; i++)
				{
					byte[] CPUIDRegisters = new byte[ENABLE_ENHANCED_SPEEDSTEP];

					CPUID_EAX HeavyCPUIDEx = new CPUID_EAX(4);
					HeavyCPUIDEx.ECX(i, CPUIDRegisters);

					uint eax = CPUIDRegisters[0] + ((uint)CPUIDRegisters[1] << 8) + ((uint)CPUIDRegisters[2] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)CPUIDRegisters[3] << 24);
					uint ebx = CPUIDRegisters[4] + ((uint)CPUIDRegisters[5] << 8) + ((uint)CPUIDRegisters[6] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)CPUIDRegisters[7] << 24);
					uint ecx = CPUIDRegisters[8] + ((uint)CPUIDRegisters[9] << 8) + ((uint)CPUIDRegisters[10] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)CPUIDRegisters[11] << 24);
					uint edx = CPUIDRegisters[12] + ((uint)CPUIDRegisters[13] << 8) + ((uint)CPUIDRegisters[14] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)CPUIDRegisters[15] << 24);

					if ((eax | ebx | ecx | edx) == 0)
						break;

					// Level is EAX bits 5 to 7, and the type tested below is EAX bits 0 to 4.
					uint level = (eax & MASK_EAX_CACHE_LEVEL) >> 5;
					uint linesize = (ebx & MASK_EBX_LINE_SIZE) + 1;
					uint partitions = ((ebx >> 12) & 0x3FF) + 1;
					uint lines = ecx + 1;

					if (level == 1)
					{
						if ((eax & 0x1F) == 1) // Data Only
						{
							l1cachedataway = (ebx >> 22) + 1;
							l1cachedatasize = l1cachedataway * linesize * partitions * lines;
						}
						else if ((eax & 0x1F) == 2) // Instructure Only
						{
							l1cacheinstway = (ebx >> 22) + 1;
							l1cacheinstsize = l1cacheinstway * linesize * partitions * lines;
						}
					}
					else if (level == 2)
					{
						if ((eax & 0x1F) == 3) // Instructure & Data
						{
							l2cacheway = (ebx >> 22) + 1;
							l2cachesize = l2cacheway * linesize * partitions * lines;
						}
					}
					else if (level == 3)
					{
						if ((eax & 0x1F) == 3) // Instructure & Data
						{
							l3cacheway = (ebx >> 22) + 1;
							l3cachesize = l3cacheway * linesize * partitions * lines;
						}
					}
				}
			}
			catch { }
		}

				/// <summary>
				/// Returns true when this processor's APIC id has nonzero bits in the SMT field, so
				/// that only the first thread of a core counts as primary. Byte 15 masked with 16
				/// is bit 28 of EDX for leaf 1; when it is clear, every processor counts as
				/// primary.
				/// </summary>
				internal override bool IsSecondaryThread()
				{
			byte[] CPUIDRegisters = new byte[ENABLE_ENHANCED_SPEEDSTEP];

			// 0x01 : ECX(0)
			CPUID_EAX CPUIDEx = new CPUID_EAX(0x01);
			CPUIDEx.ECX(0, CPUIDRegisters);

			if ((CPUIDRegisters[15] & ENABLE_ENHANCED_SPEEDSTEP) == 0) // HTT
				return false;

			// 0x0B: 0
			CPUIDEx = new CPUID_EAX(0x0B);
			CPUIDEx.ECX(0, CPUIDRegisters);
			uint eax = CPUIDRegisters[0] + ((uint)CPUIDRegisters[1] << 8) + ((uint)CPUIDRegisters[2] << ENABLE_ENHANCED_SPEEDSTEP) + ((uint)CPUIDRegisters[3] << 24);
			// Built from bytes 12 to 15, so this is EDX of leaf 0x0B. With cnt 1 the mask is 1,
			// and an id of 5 gives true; cnt 0 gives mask 0, which always yields false.
			int ebx = CPUIDRegisters[12] + (CPUIDRegisters[13] << 8) + (CPUIDRegisters[14] << ENABLE_ENHANCED_SPEEDSTEP) + (CPUIDRegisters[15] << 24);
			uint cnt = eax & 0x1F;
			uint mask = ~(0xFFFFFFFF << (int)cnt);

			if ((uint)(ebx & mask) > 0)
				return true;
			else
				return false;
		}

		public override void ReadXMP()
		{
			// Runs only with overclocking support and a pch that is present and reports support.
			if (Features.OCSupport && MainWindow.MainWin.pch?.IsSupport == true)
				MainWindow.MainWin.pch.SMB.ReadDDR5(4);
		}

		public override void GetCPUitemsvalue()
		{
			uint defaultval;
			const uint PERF_LIMIT_REASONS = 206;

			uint hi = 0, lo = 0;
			// Each XTU read returns the current value and passes the default out through
			// defaultval.
			speedstep = (int)WMIXTUOC.GetXTU(41u, out defaultval);
			defaultspeedstep = (int)defaultval;
			turbomode = (int)WMIXTUOC.GetXTU(26u, out defaultval);
			defaultturbomode = (int)defaultval;

			WinIO.RDMSR(PERF_LIMIT_REASONS, ref lo, ref hi);
			// Bits 8 to 15 of the low dword; lo 0x00002400 gives 36.
			this.MAX_NON_TURBO_LIM_RATIO = (lo >> 8) & 0xFF;
		}

		public override void ShowCPUFrequency()
		{
			uint eax = 0;
			uint edx = 0;

			try
			{
				WinIO.RdmsrTx(0x198, out eax, out edx, 1);
				// The ratio is bits 8 to 14; if the read throws, CoreRatio[0] is used instead.
				eax = (eax >> 8) & 0x7F;
			}
			catch
			{
				// default turbo Ratio (all core Ratio)
				eax = this.CoreRatio[0];
			}

			realRatio = eax;

			// With BCLK 100.0 and ratio 49, CoreCLK becomes "4900.00"; a zero product leaves
			// CoreCLK unchanged.
			double freq = BCLK * eax;
			if (freq > 0)
				CoreCLK = string.Format("{0:F2}", freq);
		}

		public override void ShowBCLK()
		{
			uint BCLKhz;

			if (ShowBCLKOneWay == false)
				BCLKhz = GetBCLK();
			else
				BCLKhz = (uint)BCLKOneWay;

			// Zero leaves BCLK at its previous value; otherwise the value is divided by 1000, so
			// 100000 becomes 100.0.
			if (BCLKhz > 0)
				BCLK = BCLKhz / 1000.0;
		}

		public override uint GetBCLK()
		{
			const uint GTC_REG = 0x5F60;
            uint GTCReg0;

            // Reads at offset 0x5F60 from pciexbar; a zero read keeps the previous realBCLK, so
            // the return may be an older value.
            GTCReg0 = (uint)WinIO.GetMemory(pciexbar + GTC_REG, 31, 0);

            if (GTCReg0 != 0)
                realBCLK = GTCReg0;

            return (uint)realBCLK;
        }

	}
}
