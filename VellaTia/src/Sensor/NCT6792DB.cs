/*
 * Drives one hardware-monitor chip through banked registers: it reads fan speeds, voltages and
 * temperatures, and writes per-fan four-point temperature/duty curves. The base-class helpers
 * Select_Bank, SetSIO and GetSIO carry the register traffic. Any sequence that selects a bank and
 * then reads or writes runs under mlock so two callers cannot interleave bank changes.
 * GetHWmonitorConfig must run first, since it sets the IOaddr and IOdata ports that every later
 * access goes through. Fan settings live in the shared FAN_mode, FAN_degree, FAN_percent,
 * FAN_source and FAN_criticalduty arrays; ConfigSetting, the profile methods and FAN_setDefault
 * fill them, and FANSetting pushes one fan's entry to the chip.
 */
using VellaTia.HardwareFeatures;
using System;
using System.Threading;
using Microsoft.Win32;

namespace VellaTia.Sensor
{
	public class NCT6792DB : Sensor
	{
		private delegate void GetVoltageDelegate();


		/// <summary>
		/// Log target for sensor readings that fall out of range and fans that drop below 200 RPM;
		/// entries are only written while LoggerWorking is set.
		/// </summary>
		private logDebug alog;

		private MainWindow win;

		/// <summary>
		/// Board-specific reader picked in the constructor from Features.VoltagePinOut and invoked
		/// by GetSuperIO.
		/// </summary>
		private GetVoltageDelegate GetSuperIOByCfg;

		/// <summary>
		/// Counts consecutive out-of-range CPU readings, capped at 3; any in-range reading resets
		/// it to 0.
		/// </summary>
		private int CPUtempDebounce;

		private int PCHtempDebounce;

		private const int FanSpeedFast = 4;

		private const int FanSpeedNormal = 2;

		private const int FanSpeedSlow = 1;

		private const int FanSpeedSTOP = 0;

		private const int FanSpeedHighRPM = 2800;

		private const int FanSpeedLowRPM = 1600;

		private string[] FAN = new string[5];

		/// <summary>
		/// Serialises bank selection plus register access, because the selected bank is state
		/// shared by every call.
		/// </summary>
		private object mlock = new object();

		public NCT6792DB(MainWindow _this)
		{
			win = _this;
			// Five fans; every per-fan array below is indexed 0..4 in this same order, with four
			// curve points per fan.
			FANName = new string[5] { "CPU__FAN1", "CPU__FAN2", "SYS__FAN1", "SYS__FAN2", "SYS__FAN3" };
			FAN_mode = new FANMODE[5];
			FANcustomize_mode = new FANMODEcustomize[5];
			FAN_degree = new double[5, 4]
			{
				{ 40.0, 55.0, 70.0, 80.0 },
				{ 40.0, 55.0, 70.0, 80.0 },
				{ 40.0, 55.0, 70.0, 80.0 },
				{ 40.0, 55.0, 70.0, 80.0 },
				{ 40.0, 55.0, 70.0, 80.0 }
			};
			FAN_percent = new double[5, 4]
			{
				{ 20.0, 40.0, 65.0, 100.0 },
				{ 20.0, 40.0, 65.0, 100.0 },
				{ 20.0, 40.0, 65.0, 100.0 },
				{ 20.0, 40.0, 65.0, 100.0 },
				{ 20.0, 40.0, 65.0, 100.0 }
			};
			FAN_criticalduty = new int[5] { 50, 50, 50, 50, 50 };
			Quiet_FAN_degree = new double[5, 4]
			{
				{ 50.0, 60.0, 70.0, 90.0 },
				{ 50.0, 60.0, 70.0, 90.0 },
				{ 50.0, 60.0, 70.0, 90.0 },
				{ 50.0, 60.0, 70.0, 90.0 },
				{ 50.0, 60.0, 70.0, 90.0 }
			};
			Quiet_FAN_percent = new double[5, 4]
			{
				{ 20.0, 40.0, 60.0, 100.0 },
				{ 20.0, 40.0, 60.0, 100.0 },
				{ 20.0, 40.0, 60.0, 100.0 },
				{ 20.0, 40.0, 60.0, 100.0 },
				{ 20.0, 40.0, 60.0, 100.0 }
			};
			Stable_FAN_degree = new double[5, 4]
			{
				{ 50.0, 65.0, 75.0, 90.0 },
				{ 50.0, 65.0, 75.0, 90.0 },
				{ 50.0, 65.0, 75.0, 90.0 },
				{ 50.0, 65.0, 75.0, 90.0 },
				{ 50.0, 65.0, 75.0, 90.0 }
			};
			Stable_FAN_percent = new double[5, 4]
			{
				{ 20.0, 50.0, 70.0, 100.0 },
				{ 20.0, 50.0, 70.0, 100.0 },
				{ 20.0, 50.0, 70.0, 100.0 },
				{ 20.0, 50.0, 70.0, 100.0 },
				{ 20.0, 50.0, 70.0, 100.0 }
			};
			FAN_source = new FANSOURCE[5];
			// Bank that holds each fan's curve registers, used by FANSetting and ConfigSetting.
			FANOUT_bank = new uint[5] { 2u, 1u, 3u, 8u, 9u };
			// Maps a fan index to its RPM register pair in GetFANRPM; fans 0 and 1 are swapped, so
			// fan 0 reads the pair at 194/195.
			FANorder = new uint[5] { 1u, 0u, 2u, 3u, 4u };
			// Index into the WMIXTUOC id tables for each fan; in ConfigSetting it is also the fan
			// index that the curve cleanup walks.
			BIOSFANorder = new uint[5] { 0u, 1u, 2u, 3u, 4u };
			try
			{
				// Clone copies the value-type elements, so later edits to the live arrays leave
				// these defaults for FAN_setDefault unchanged; any failure here is swallowed.
				default_FAN_mode = (FANMODE[])FAN_mode.Clone();
				default_FAN_degree = (double[,])FAN_degree.Clone();
				default_FAN_percent = (double[,])FAN_percent.Clone();
				default_FAN_criticalduty = (int[])FAN_criticalduty.Clone();
			}
			catch
			{
			}
			// The file name carries the start date as month, day and four-digit year.
			string filePath = $"Info{DateTime.Now.ToString("MMddyyyy")}.log";
			alog = new logDebug(filePath, logEncoding: true, append: false);
			if (Features.VoltagePinOut == Features.VoltagePinOutCfg.X13SAE)
			{
				GetSuperIOByCfg = GetSuperIOX13SAE;
			}
			else if (Features.VoltagePinOut == Features.VoltagePinOutCfg.C9Z690CG)
			{
				GetSuperIOByCfg = GetSuperIOC9Z690CG;
			}
		}

		/// <summary>
		/// Writes the same value to registers 236, 237 and 238 in bank 0.
		/// </summary>
		public override void SetVirtualTemperature(uint temperature)
		{
			lock (mlock)
			{
				Select_Bank(0u);
				SetSIO(236u, temperature);
				SetSIO(237u, temperature);
				SetSIO(238u, temperature);
			}
		}

		/// <summary>
		/// Pushes one fan's curve: registers 33..36 take the four temperatures and 39..42 the four
		/// duties, each scaled from percent to 0..255. For example, 65% gives 65*255/100 = 165
		/// after integer division. NoUse fans are left untouched.
		/// </summary>
		public override void FANSetting(int index)
		{
			if (FAN_mode[index] == FANMODE.NoUse)
			{
				return;
			}
			lock (mlock)
			{
				Select_Bank(FANOUT_bank[index]);
				for (int i = 0; i < 4; i++)
				{
					if (FAN_mode[index] == FANMODE.Quiet)
					{
						SetSIO((uint)(33 + i), (uint)Quiet_FAN_degree[index, i]);
						SetSIO((uint)(39 + i), (uint)Quiet_FAN_percent[index, i] * 255u / 100u);
					}
					else if (FAN_mode[index] == FANMODE.Stable)
					{
						SetSIO((uint)(33 + i), (uint)Stable_FAN_degree[index, i]);
						SetSIO((uint)(39 + i), (uint)Stable_FAN_percent[index, i] * 255u / 100u);
					}
					else if (FAN_mode[index] == FANMODE.FullSpeed)
					{
						// Full speed uses temperatures 20,100,100,100, all at duty 255.
						if (i == 0)
						{
							SetSIO((uint)(33 + i), 20);
						}
						else
						{
							SetSIO((uint)(33 + i), 100);
						}
						SetSIO((uint)(39 + i), 255);
					}
					else if (FAN_mode[index] == FANMODE.Customize && FANcustomize_mode[index] == FANMODEcustomize.Auto)
					{
						SetSIO((uint)(33 + i), (uint)FAN_degree[index, i]);
						SetSIO((uint)(39 + i), (uint)FAN_percent[index, i] * 255u / 100u);
					}
				}
				// Manual mode writes a flat curve with temperatures 20, 40, 60 and 90, all at the
				// critical duty; 50% becomes 127.
				if (FAN_mode[index] == FANMODE.Customize && FANcustomize_mode[index] == FANMODEcustomize.Manual)
				{
					SetSIO(33u, 20u);
					SetSIO(39u, (uint)((FAN_criticalduty[index] * 255) / 100));
					SetSIO(34u, 40u);
					SetSIO(40u, (uint)((FAN_criticalduty[index] * 255) / 100));
					SetSIO(35u, 60u);
					SetSIO(41u, (uint)((FAN_criticalduty[index] * 255) / 100));
					SetSIO(36u, 90u);
					SetSIO(42u, (uint)((FAN_criticalduty[index] * 255) / 100));
				}
				// After the 200 ms pause, register 0 keeps its top three bits (mask 0xE0) and the
				// low bits take a source selector chosen per mode.
				Thread.Sleep(200);
				uint num = GetSIO(0u) & 0xE0u;
				if (FAN_mode[index] == FANMODE.Quiet)
				{
					// In Quiet mode fans 0 and 1 use selector 0x10, the same one CPU uses under
					// Customize, and the others use 0x13, the same one PCH uses.
					if (index < 2)
					{
						SetSIO(0u, num | 0x10u);
					}
					else
					{
						SetSIO(0u, num | 0x13u);
					}
				}
				else
				{
					if (FAN_mode[index] == FANMODE.Customize)
					{
						// Under Customize a FAN_source value other than these four leaves register
						// 0 as it was.
						switch (FAN_source[index])
						{
						case FANSOURCE.CPU:
							{
								SetSIO(0u, num | 0x10u);
								break;
							}
						case FANSOURCE.PCH:
							{
								SetSIO(0u, num | 0x13u);
								break;
							}
						case FANSOURCE.System:
							{
								SetSIO(0u, num | 2u);
								break;
							}
						case FANSOURCE.Peripheral:
							{
								SetSIO(0u, num | 1u);
								break;
							}
						}
					}
					else
					{
						SetSIO(0u, num | 0x10u);
					}
				}
				// Register 2 gets 0x45 at the end of every call, whatever the mode.
				SetSIO(2u, 0x45u);
			}
		}

		/// <summary>
		/// Clears registers 0..6 in bank 6, then resets registers 56, 3, 4 and 102 in every fan
		/// bank and applies the plan to every fan that is not NoUse. The hardware writes are
		/// locked; the Customize loading afterwards runs outside the lock.
		/// </summary>
		public override void ConfigSetting(FANMODE thermalplan, ThermalPage thermalpage)
		{
			lock (mlock)
			{
				Select_Bank(6u);
				SetSIO(0u, 0u);
				for (uint num = 1u; num <= 5; num++)
				{
					SetSIO(num, 0u);
				}
				SetSIO(6u, 0u);
				for (int i = 0; i < FANOUT_bank.Length; i++)
				{
					Select_Bank(FANOUT_bank[i]);
					SetSIO(56u, 0u);
					SetSIO(3u, 0u);
					SetSIO(4u, 0u);
					SetSIO(102u, 17u);
				}
				for (int j = 0; j < FAN_mode.Length; j++)
				{
					if (FAN_mode[j] != FANMODE.NoUse)
					{
						FAN_mode[j] = thermalplan;
					}
				}
			}
			// With OCSupport, each fan's source and four curve points come from WMIXTUOC.GetXTU,
			// reading consecutive ids starting at the fan's base id, and the thermal page's source
			// boxes are updated to match.
			if (thermalplan == FANMODE.Customize)
			{
				if (Features.OCSupport)
				{
					FAN_source[0] = (FANSOURCE)WMIXTUOC.GetXTU(WMIXTUOC.FanReferenceSensor_Id[BIOSFANorder[0]]);
					thermalpage.TsourceBox0.SelectedIndex = (int)FAN_source[0];
					FAN_source[1] = (FANSOURCE)WMIXTUOC.GetXTU(WMIXTUOC.FanReferenceSensor_Id[BIOSFANorder[1]]);
					thermalpage.TsourceBox1.SelectedIndex = (int)FAN_source[1];
					FAN_source[2] = (FANSOURCE)WMIXTUOC.GetXTU(WMIXTUOC.FanReferenceSensor_Id[BIOSFANorder[2]]);
					thermalpage.TsourceBox2.SelectedIndex = (int)FAN_source[2];
					FAN_source[3] = (FANSOURCE)WMIXTUOC.GetXTU(WMIXTUOC.FanReferenceSensor_Id[BIOSFANorder[3]]);
					thermalpage.TsourceBox3.SelectedIndex = (int)FAN_source[3];
					FAN_source[4] = (FANSOURCE)WMIXTUOC.GetXTU(WMIXTUOC.FanReferenceSensor_Id[BIOSFANorder[4]]);
					thermalpage.TsourceBox4.SelectedIndex = (int)FAN_source[4];
					for (int k = 0; k < BIOSFANorder.Length; k++)
					{
						FAN_degree[k, 0] = WMIXTUOC.GetXTU(WMIXTUOC.FanTemperature_Id[BIOSFANorder[k]]);
						FAN_degree[k, 1] = WMIXTUOC.GetXTU(WMIXTUOC.FanTemperature_Id[BIOSFANorder[k]] + 1);
						FAN_degree[k, 2] = WMIXTUOC.GetXTU(WMIXTUOC.FanTemperature_Id[BIOSFANorder[k]] + 2);
						FAN_degree[k, 3] = WMIXTUOC.GetXTU(WMIXTUOC.FanTemperature_Id[BIOSFANorder[k]] + 3);
						FAN_percent[k, 0] = WMIXTUOC.GetXTU(WMIXTUOC.FanPWM_Id[BIOSFANorder[k]]);
						FAN_percent[k, 1] = WMIXTUOC.GetXTU(WMIXTUOC.FanPWM_Id[BIOSFANorder[k]] + 1);
						FAN_percent[k, 2] = WMIXTUOC.GetXTU(WMIXTUOC.FanPWM_Id[BIOSFANorder[k]] + 2);
						FAN_percent[k, 3] = WMIXTUOC.GetXTU(WMIXTUOC.FanPWM_Id[BIOSFANorder[k]] + 3);
					}
				}
				// Spreads runs of equal temperatures 5 degrees apart. For example, 60,60,60,60
				// becomes 60,65,70,75, and 90,90,90,90 (not below 85) becomes 75,80,85,90.
				for (int num2 = 0; num2 < BIOSFANorder.Length; num2++)
				{
					if (FAN_degree[num2, 0] == FAN_degree[num2, 1] && FAN_degree[num2, 1] == FAN_degree[num2, 2] && FAN_degree[num2, 2] == FAN_degree[num2, 3])
					{
						if (FAN_degree[num2, 0] < 85.0)
						{
							FAN_degree[num2, 1] = FAN_degree[num2, 0] + 5.0;
							FAN_degree[num2, 2] = FAN_degree[num2, 1] + 5.0;
							FAN_degree[num2, 3] = FAN_degree[num2, 2] + 5.0;
						}
						else
						{
							FAN_degree[num2, 2] = FAN_degree[num2, 3] - 5.0;
							FAN_degree[num2, 1] = FAN_degree[num2, 2] - 5.0;
							FAN_degree[num2, 0] = FAN_degree[num2, 1] - 5.0;
						}
					}
					else if (FAN_degree[num2, 0] == FAN_degree[num2, 1] && FAN_degree[num2, 1] == FAN_degree[num2, 2])
					{
						if (FAN_degree[num2, 0] + 15.0 <= FAN_degree[num2, 3])
						{
							FAN_degree[num2, 1] = FAN_degree[num2, 0] + 5.0;
							FAN_degree[num2, 2] = FAN_degree[num2, 1] + 5.0;
						}
						else if (FAN_degree[num2, 2] + 15.0 <= 100.0)
						{
							FAN_degree[num2, 1] = FAN_degree[num2, 0] + 5.0;
							FAN_degree[num2, 2] = FAN_degree[num2, 1] + 5.0;
							FAN_degree[num2, 3] = FAN_degree[num2, 2] + 5.0;
						}
						else
						{
							FAN_degree[num2, 1] = FAN_degree[num2, 2] - 5.0;
							FAN_degree[num2, 0] = FAN_degree[num2, 1] - 5.0;
						}
					}
					else if (FAN_degree[num2, 1] == FAN_degree[num2, 2] && FAN_degree[num2, 2] == FAN_degree[num2, 3])
					{
						if (FAN_degree[num2, 3] - 15.0 >= FAN_degree[num2, 0])
						{
							FAN_degree[num2, 2] = FAN_degree[num2, 3] - 5.0;
							FAN_degree[num2, 1] = FAN_degree[num2, 2] - 5.0;
						}
						else if (FAN_degree[num2, 1] + 10.0 <= 100.0)
						{
							FAN_degree[num2, 2] = FAN_degree[num2, 1] + 5.0;
							FAN_degree[num2, 3] = FAN_degree[num2, 2] + 5.0;
						}
						else
						{
							FAN_degree[num2, 2] = FAN_degree[num2, 3] - 5.0;
							FAN_degree[num2, 1] = FAN_degree[num2, 2] - 5.0;
							FAN_degree[num2, 0] = FAN_degree[num2, 1] - 5.0;
						}
					}
				}
				// A curve whose four duties are all equal is turned into Manual mode, with that
				// duty as the critical duty.
				for (int l = 0; l < BIOSFANorder.Length; l++)
				{
					if (FAN_percent[l, 0] == FAN_percent[l, 1] && FAN_percent[l, 0] == FAN_percent[l, 2] && FAN_percent[l, 0] == FAN_percent[l, 3])
					{
						FANcustomize_mode[l] = FANMODEcustomize.Manual;
						FAN_criticalduty[l] = (int)FAN_percent[l, 0];
					}
				}
			}
		}

		/// <summary>
		/// Reads the base address from configuration registers 96 (high byte) and 97 (low byte) of
		/// logical device 11. If the result reads back as 65535, IOport is switched to 78 and the
		/// read is repeated. The address port is base+5 and the data port the next one, so a base
		/// of 656 gives 661 and 662.
		/// </summary>
		public override void GetHWmonitorConfig()
		{
			Enter_Extended_Function_Mode();
			Select_LogicalDevice(11u);
			uint num = GetCR(96u) * 256 + GetCR(97u);
			if (num == 65535)
			{
				IOport = 78;
				Enter_Extended_Function_Mode();
				Select_LogicalDevice(11u);
				num = GetCR(96u) * 256 + GetCR(97u);
			}
			IOaddr = (ushort)(num + 5);
			IOdata = (ushort)(IOaddr + 1);
		}

		/// <summary>
		/// Register 79 returns the high byte while register 78 holds 128 and the low byte once it
		/// holds 0, so VendorID = high*256 + low. ChipID is read from register 88.
		/// </summary>
		public override void GetChipID()
		{
			Select_Bank(0u);
			SetSIO(78u, 128u);
			VendorID = GetSIO(79u) * 256;
			SetSIO(78u, 0u);
			VendorID += GetSIO(79u);
			ChipID = GetSIO(88u);
		}

		public void GetTemperature()
		{
		}

		/// <summary>
		/// Previous readings are saved first so the low-speed check at the end can compare them
		/// with the new ones.
		/// </summary>
		public override void GetFANRPM()
		{
			for (int i = 0; i < FANrpm.Length; i++)
			{
				LastFANrpm[i] = FANrpm[i];
			}
			lock (mlock)
			{
				Select_Bank(4u);
				for (int i = 0; i < FANrpm.Length; i++)
				{
					// Each fan has two bytes at 192 + 2*FANorder[i], high byte first.
					uint num = 192 + (FANorder[i] << 1);
					uint num2 = (GetSIO(num) << 8) + GetSIO(num + 1);
					// A reading with bit 15 set is skipped, and FANrpm keeps its old value.
					if ((num2 & 0x8000) != 32768)
					{
						FANrpm[i] = num2;
						// FANrpmState holds the speed tier last sent to the window (0 stopped, 1
						// slow, 2 normal, 4 fast), so the animation is updated only when the tier
						// changes; for example, 2000 RPM is tier 2.
						if (num2 == 0)
						{
							if (FANrpmState[i] != 0)
							{
								FAN[i] = "N/A  ";
								MainWindow.MainWin.SetFANRotateSpeed(i, 0.0);
								FANrpmState[i] = 0;
							}
						}
						else
						{
							FAN[i] = string.Format("{0,-5}", FANrpm[i]);
							if (FANrpm[i] >= FanSpeedHighRPM)
							{
								if (FANrpmState[i] != 4)
								{
									MainWindow.MainWin.SetFANRotateSpeed(i, 4.0);
									FANrpmState[i] = 4;
								}
							}
							else if (FANrpm[i] >= FanSpeedLowRPM)
							{
								if (FANrpmState[i] != 2)
								{
									MainWindow.MainWin.SetFANRotateSpeed(i, 2.0);
									FANrpmState[i] = 2;
								}
							}
							else if (FANrpmState[i] != 1)
							{
								MainWindow.MainWin.SetFANRotateSpeed(i, 1.0);
								FANrpmState[i] = 1;
							}
						}
					}
				}
			}
			FAN0 = FAN[0];
			FAN1 = FAN[1];
			FAN2 = FAN[2];
			FAN3 = FAN[3];
			FAN4 = FAN[4];
			if (!LoggerWorking)
			{
				return;
			}
			// Logs a fan whose last reading was above zero and whose new reading is below 200 RPM.
			for (int j = 0; j < FANrpm.Length; j++)
			{
				if (LastFANrpm[j] > 0 && FANrpm[j] < 200)
				{
					alog.WriteLogDebug(FANName[j] + " is below 200RPM");
				}
			}
		}

		public override void GetSuperIO()
		{
			lock (mlock)
			{
				GetSuperIOByCfg();
			}
		}

		/// <summary>
		/// Each voltage is the raw register value times a per-channel factor, divided by 1000. For
		/// example, a raw 226 on register 132 gives 226*52.96/1000 = 11.97, and only VCPU also
		/// scales by Features.VCPU_parameter.
		/// </summary>
		private void GetSuperIOC9Z690CG()
		{
			Select_Bank(4u);
			VCPU = (double)(uint)GetSIO(128u) * 8.0 * (double)Features.VCPU_parameter / 1000.0;
			V12 = (double)(uint)GetSIO(132u) * 52.96 / 1000.0;
			V5VCC = (double)(uint)(GetSIO(129u) * 32) / 1000.0;
			VDIMM = (VDD2OC = (double)(uint)(GetSIO(141u) * 8) / 1000.0);
			VCCINAUX = (double)(uint)(GetSIO(139u) * 16) / 1000.0;
			V33VCC = (double)(uint)(GetSIO(131u) * 16) / 1000.0;
			VCPU_STPLL = (double)(uint)(GetSIO(137u) * 16) / 1000.0;
			VCC3ALW = (double)(uint)(GetSIO(135u) * 16) / 1000.0;
			VBAT = (double)(uint)(GetSIO(136u) * 16) / 1000.0;
			V33DL = (double)(uint)(GetSIO(130u) * 16) / 1000.0;
			Select_Bank(7u);
			// A CPU reading from 1 to 99 is accepted and resets the debounce. After three bad
			// reads in a row the bad value is stored and logged, but only while logging is on;
			// otherwise the last good value stays.
			uint num = GetSIO(32u);
			if (num < 100 && num > 0)
			{
				TEMPERATURE_CPU = num;
				CPUtempDebounce = 0;
			}
			else
			{
				CPUtempDebounce++;
				if (CPUtempDebounce >= 3)
				{
					CPUtempDebounce = 3;
					if (LoggerWorking)
					{
						TEMPERATURE_CPU = num;
						alog.WriteLogDebug($"CPU is {TEMPERATURE_CPU}°C");
					}
				}
			}
			// Bank 7 was selected for the CPU reading, so bank 4 must be reselected before the
			// remaining registers are read.
			Select_Bank(4u);
			TEMPERATURE_PERIPHERAL = GetSIO(144u);
			TEMPERATURE_SYSTEM = GetSIO(145u);
			if (!Features.VPCH_Display)
			{
				return;
			}
			// A PCH reading from 6 to 94 is accepted, and the same three-strike debounce as the
			// CPU reading applies.
			num = GetSIO(1u);
			if (num > 5 && num < 95)
			{
				TEMPERATURE_PCH = num;
				PCHtempDebounce = 0;
				return;
			}
			PCHtempDebounce++;
			if (PCHtempDebounce >= 3)
			{
				PCHtempDebounce = 3;
				if (LoggerWorking)
				{
					TEMPERATURE_PCH = num;
					alog.WriteLogDebug($"PCH is {TEMPERATURE_PCH}°C");
				}
			}
		}

		/// <summary>
		/// Uses the same scaling scheme as the other board, with different registers and factors;
		/// every bank-4 read is done before bank 7 is selected for the CPU temperature.
		/// </summary>
		private void GetSuperIOX13SAE()
		{
			Select_Bank(4u);
			V12 = (double)(uint)GetSIO(132u) * 52.96 / 1000.0;
			V5VCC = (double)(uint)(GetSIO(129u) * 32) / 1000.0;
			VDIMM = (double)(uint)(GetSIO(141u) * 8) / 1000.0;
			VPCH = (double)(uint)(GetSIO(134u) * 8) / 1000.0;
			VPCH18 = (double)(uint)(GetSIO(139u) * 16) / 1000.0;
			VCCINAUX = (double)(uint)(GetSIO(142u) * 8) / 1000.0;
			V33DL = (double)(uint)GetSIO(133u) * 25.02 / 1000.0;
			V33VCC = (double)(uint)(GetSIO(130u) * 16) / 1000.0;
			VBAT = (double)(uint)(GetSIO(136u) * 16) / 1000.0;
			VCPU = (double)(uint)(GetSIO(128u) * 8) / 1000.0;
			VCC3ALW = (double)(uint)(GetSIO(135u) * 16) / 1000.0;
			TEMPERATURE_PERIPHERAL = GetSIO(144u);
			TEMPERATURE_SYSTEM = GetSIO(145u);
			if (Features.VPCH_Display)
			{
				uint num = GetSIO(1u);
				if (num > 5 && num < 95)
				{
					TEMPERATURE_PCH = num;
					PCHtempDebounce = 0;
				}
				else
				{
					PCHtempDebounce++;
					if (PCHtempDebounce >= 3)
					{
						PCHtempDebounce = 3;
						if (LoggerWorking)
						{
							TEMPERATURE_PCH = num;
							alog.WriteLogDebug($"PCH is {TEMPERATURE_PCH}°C");
						}
					}
				}
			}
			Select_Bank(7u);
			uint num2 = GetSIO(32u);
			if (num2 < 100 && num2 > 0)
			{
				TEMPERATURE_CPU = num2;
				CPUtempDebounce = 0;
				return;
			}
			CPUtempDebounce++;
			if (CPUtempDebounce >= 3)
			{
				CPUtempDebounce = 3;
				if (LoggerWorking)
				{
					TEMPERATURE_CPU = num2;
					alog.WriteLogDebug($"CPU is {TEMPERATURE_CPU}°C");
				}
			}
		}

		/// <summary>
		/// Restores the mode and critical duty saved in the constructor. Customize takes back the
		/// constructor's curve, while Quiet and Stable copy their preset curves into the live
		/// arrays.
		/// </summary>
		public override void FAN_setDefault(int index)
		{
			FAN_mode[index] = default_FAN_mode[index];
			FAN_criticalduty[index] = default_FAN_criticalduty[index];
			if (FAN_mode[index] == FANMODE.Customize)
			{
				for (int i = 0; i < 4; i++)
				{
					FAN_degree[index, i] = default_FAN_degree[index, i];
					FAN_percent[index, i] = default_FAN_percent[index, i];
				}
				return;
			}
			if (FAN_mode[index] == FANMODE.Quiet)
			{
				FAN_source[0] = FANSOURCE.CPU;
				FAN_source[1] = FANSOURCE.CPU;
				FAN_source[2] = FANSOURCE.PCH;
				FAN_source[3] = FANSOURCE.PCH;
				FAN_source[4] = FANSOURCE.PCH;
				for (int j = 0; j < 4; j++)
				{
					FAN_degree[index, j] = Quiet_FAN_degree[index, j];
					FAN_percent[index, j] = Quiet_FAN_percent[index, j];
				}
				return;
			}
			if (FAN_mode[index] == FANMODE.Stable)
			{
				FAN_source[0] = FANSOURCE.CPU;
				FAN_source[1] = FANSOURCE.CPU;
				FAN_source[2] = FANSOURCE.CPU;
				FAN_source[3] = FANSOURCE.CPU;
				FAN_source[4] = FANSOURCE.CPU;
				for (int k = 0; k < 4; k++)
				{
					FAN_degree[index, k] = Stable_FAN_degree[index, k];
					FAN_percent[index, k] = Stable_FAN_percent[index, k];
				}
			}
		}

		/// <summary>
		/// Writes the plan and, for Customize, one FANctrl&lt;n&gt; section per fan in use. A
		/// Manual fan stores only its duty, and an Auto fan stores its four degree and percent
		/// points.
		/// </summary>
		public override void FAN_saveProfile(FANMODE thermalplan)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog
			{
				Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*",
				RestoreDirectory = true
			};
			if (!saveFileDialog.ShowDialog().GetValueOrDefault())
			{
				return;
			}
			try
			{
				// Deleting first means the file holds only the keys written below; a failed delete
				// is swallowed and writing goes ahead.
				if (System.IO.File.Exists(saveFileDialog.FileName))
				{
					System.IO.File.Delete(saveFileDialog.FileName);
				}
			}
			catch
			{
			}
			INIFile.WriteValue("Thermal Profile", "ThermalPlan", (int)thermalplan, saveFileDialog.FileName);
			if (thermalplan == FANMODE.Customize)
			{
				for (int i = 0; i < 5; i++)
				{
					if (FAN_mode[i] != FANMODE.NoUse)
					{
						string section = string.Format("FANctrl{0}", i);
						INIFile.WriteValue(section, "Customize", (int)FANcustomize_mode[i], saveFileDialog.FileName);
						INIFile.WriteValue(section, "Source", (int)FAN_source[i], saveFileDialog.FileName);
						if (FANcustomize_mode[i] == FANMODEcustomize.Manual)
						{
							INIFile.WriteValue(section, "Duty", FAN_criticalduty[i], saveFileDialog.FileName);
							continue;
						}
						for (int j = 0; j < 4; j++)
						{
							string key = $"Degree{j}";
							string key2 = $"Percent{j}";
							if (FAN_mode[i] == FANMODE.Customize)
							{
								INIFile.WriteValue(section, key, FAN_degree[i, j], saveFileDialog.FileName);
								INIFile.WriteValue(section, key2, FAN_percent[i, j], saveFileDialog.FileName);
							}
						}
					}
				}
			}
			// The loader checks for this marker and ignores any file without it.
			INIFile.WriteValue("Thermal Profile", "Note", "Don't modify", saveFileDialog.FileName);
		}

		/// <summary>
		/// Applies the saved plan to every fan not marked NoUse. Plan 3 reads the FANctrl sections,
		/// plans 0 and 1 copy the Quiet and Stable presets, and plan 2 sets every point to 100%
		/// duty.
		/// </summary>
		public override void FAN_loadProfile(ref int thermalplan)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*",
				RestoreDirectory = true
			};
			if (!openFileDialog.ShowDialog().GetValueOrDefault() || (string)INIFile.ReadValue("Thermal Profile", "Note", openFileDialog.FileName) != "Don't modify")
			{
				return;
			}
			thermalplan = INIFile.ReadInt("Thermal Profile", "ThermalPlan", openFileDialog.FileName);
			for (int i = 0; i < 5; i++)
			{
				if (FAN_mode[i] != FANMODE.NoUse)
				{
					FAN_mode[i] = (FANMODE)thermalplan;
					if (thermalplan == 3)
					{
						string section = string.Format("FANctrl{0}", i);
						FANcustomize_mode[i] = (FANMODEcustomize)INIFile.ReadInt(section, "Customize", openFileDialog.FileName);
						FAN_source[i] = (FANSOURCE)INIFile.ReadInt(section, "Source", openFileDialog.FileName);
						if (FANcustomize_mode[i] == FANMODEcustomize.Manual)
						{
							// A saved duty is clamped to the range LOWEST_DUTY..100.
							FAN_criticalduty[i] = INIFile.ReadInt(section, "Duty", openFileDialog.FileName);
							if (FAN_criticalduty[i] < LOWEST_DUTY)
							{
								FAN_criticalduty[i] = LOWEST_DUTY;
							}
							else if (FAN_criticalduty[i] > 100)
							{
								FAN_criticalduty[i] = 100;
							}
							continue;
						}
						for (int j = 0; j < 4; j++)
						{
							string key = $"Degree{j}";
							string key2 = $"Percent{j}";
							if (FAN_mode[i] == FANMODE.Customize)
							{
								FAN_degree[i, j] = INIFile.ReadInt(section, key, openFileDialog.FileName);
								FAN_percent[i, j] = INIFile.ReadInt(section, key2, openFileDialog.FileName);
								// Each point is clamped to degrees 5..100 and duty
								// LOWEST_DUTY..100, then raised to at least the previous point so
								// the curve never decreases. For example, degrees 50 then 40
								// becomes 50, 50.
								if (FAN_degree[i, j] < 5.0)
								{
									FAN_degree[i, j] = 5.0;
								}
								else if (FAN_degree[i, j] > 100.0)
								{
									FAN_degree[i, j] = 100.0;
								}
								if (FAN_percent[i, j] < (double)LOWEST_DUTY)
								{
									FAN_percent[i, j] = LOWEST_DUTY;
								}
								else if (FAN_percent[i, j] > 100.0)
								{
									FAN_percent[i, j] = 100.0;
								}
								if (j > 0)
								{
									if (FAN_degree[i, j] < FAN_degree[i, j - 1])
									{
										FAN_degree[i, j] = FAN_degree[i, j - 1];
									}
									if (FAN_percent[i, j] < FAN_percent[i, j - 1])
									{
										FAN_percent[i, j] = FAN_percent[i, j - 1];
									}
								}
							}
						}
					}
					else if (thermalplan == 0)
					{
						FAN_source[0] = FANSOURCE.CPU;
						FAN_source[1] = FANSOURCE.CPU;
						FAN_source[2] = FANSOURCE.PCH;
						FAN_source[3] = FANSOURCE.PCH;
						FAN_source[4] = FANSOURCE.PCH;
						for (int k = 0; k < 4; k++)
						{
							FAN_degree[i, k] = Quiet_FAN_degree[i, k];
							FAN_percent[i, k] = Quiet_FAN_percent[i, k];
						}
					}
					else if (thermalplan == 1)
					{
						FAN_source[0] = FANSOURCE.CPU;
						FAN_source[1] = FANSOURCE.CPU;
						FAN_source[2] = FANSOURCE.CPU;
						FAN_source[3] = FANSOURCE.CPU;
						FAN_source[4] = FANSOURCE.CPU;
						for (int l = 0; l < 4; l++)
						{
							FAN_degree[i, l] = Stable_FAN_degree[i, l];
							FAN_percent[i, l] = Stable_FAN_percent[i, l];
						}
					}
					else if (thermalplan == 2)
					{
						FAN_source[0] = FANSOURCE.CPU;
						FAN_source[1] = FANSOURCE.CPU;
						FAN_source[2] = FANSOURCE.CPU;
						FAN_source[3] = FANSOURCE.CPU;
						FAN_source[4] = FANSOURCE.CPU;
						FAN_degree[i, 0] = 0.0;
						FAN_percent[i, 0] = 100.0;
						FAN_degree[i, 1] = 50.0;
						FAN_percent[i, 1] = 100.0;
						FAN_degree[i, 2] = 75.0;
						FAN_percent[i, 2] = 100.0;
						FAN_degree[i, 3] = 100.0;
						FAN_percent[i, 3] = 100.0;
					}
				}
			}
		}
	}
}
