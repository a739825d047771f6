/*
 * Base type for board-specific hardware pages. It holds shared state such as voltage warning
 * thresholds, M.2 names and serials, and visibility flags, and it declares virtual hooks for
 * voltage, ratio, power, thermal, memory, IPMI, RGB and page-loading work. Every hook here does
 * nothing or returns a fixed value, so a derived class gets inert behavior for anything it does
 * not override. The nested WPF value converters turn bound sensor strings into display text or
 * brushes.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace VellaTia.HardwareFeatures
{
	public abstract class HardwareFeatures
	{
		internal bool IsSurePCC = false;
		public VellaTia.RGB.RGB RGBLuminous;
		public int CurrentRunCPUVoltageSelectedIndex;
		public int CurrentRunCPUGTVoltageSelectedIndex;
		/// <summary>
		/// The warning thresholds stay 0.0 until something assigns them.
		/// </summary>
		public double VCPU_WarningPoint;
		public double VCCGT_WarningPoint;
		public double VCPUSA_WarningPoint;
		public double VCPUIO_WarningPoint;
		public double VPCH_WarningPoint;
		public double VDIMM_WarningPoint;
		public double VCCIN_WarningPoint;
		public double VDIMMABCD_WarningPoint;
		public double VDIMMEDGF_WarningPoint;
		public double VCCPLL_WarningPoint;
		public double VCCST_WarningPoint;
		public double VCCDMI_WarningPoint;
		public double CPUPLL_WarningPoint;
		public double VPCH18_WarningPoint;
		public double VPP_WarningPoint;
		public double VCCST2_WarningPoint;
		internal string PCIeM2M1;
		internal string PCIeM2M2;
		internal string PCIeM2M3;
		internal string PCIeM2M4;
		internal string PCIeM2M1SN;
		internal string PCIeM2M2SN;
		internal string PCIeM2M3SN;
		internal string PCIeM2M4SN;
		/// <summary>
		/// These visibility arrays start null and must be created before they are indexed.
		/// </summary>
		internal bool[] IPMISensorVisible;
		internal bool[] VoltageVisible;
		internal bool[] IPMITempVisible;
		internal bool[] IPMIFanVisible;
		/// <summary>
		/// Static, so these flags and counters are shared by every instance of every derived class.
		/// </summary>
		internal static bool IsVoltageDynamicLoadFinished = false;
		internal static int VoltageUIcounter = 0;
		internal static int IPMIUIcounter = 0;

		/// <summary>
		/// The converters start null; nothing in this type creates them.
		/// </summary>
		internal HardwareFeatures.RPMTemplate RPMConverter = null;
		internal HardwareFeatures.ColorLoCritTemplate ColorLoCritConverter = null;
		internal HardwareFeatures.ColorHiCritTemplate ColorHiCritConverter = null;

		internal virtual void VCPUSetting(int index, double value)
		{
		}

		/// <summary>
		/// Two overloads share this name. A two-argument call binds to this void version, because
		/// C# prefers the candidate that needs no default argument, so the bool version runs only
		/// when prechange is passed explicitly.
		/// </summary>
		internal virtual void VCPUGTSetting(int index, double value)
		{
		}

		internal virtual bool VCPUGTSetting(int index, double value, bool prechange = false)
		{
			return false;
		}

		internal virtual void VCCSASetting(int index)
		{ }

		internal virtual void VCPUIOSetting(int index)
		{ }

		internal virtual void VPCHSetting(int index)
		{
		}

		internal virtual void VPCHEnableSetting()
		{
		}

		internal virtual void VCCINSetting(int index)
		{
		}

		internal virtual void VDIMMSetting(int index)
		{
		}

		internal virtual void LLCSetting(int index)
		{
		}

		internal virtual void BCLKSetting(double freq)
		{
		}

		internal virtual void GetPWMDCStatus()
		{
		}

		internal virtual void MultiLanguageVoltageSetting()
		{
		}

		internal virtual void MultiLanguageMemorySetting()
		{
		}

		internal virtual void MultiLanguageLuminousSetting()
		{
		}

		internal virtual void IPMIApply(bool WithSD5 = true)
		{
		}

		internal virtual void IPMIUpdateVoltageItem(int index)
		{
		}

		internal virtual void IPMISaveCFGINI()
		{
		}

		internal virtual void VoltageApply()
		{
		}

		internal virtual void CoreRatioApply(bool IsCoreRatioDefault)
		{
		}

		/// <summary>
		/// Defaults: no reboot preview and no IPMI, while IsRGBLEDEnable reports true unless a
		/// derived class overrides it.
		/// </summary>
		internal virtual bool RebootPreview()
		{
			return false;
		}

		internal virtual bool IsIPMI()
		{
			return false;
		}

		internal virtual bool IsRGBLEDEnable()
		{
			return true;
		}

		internal virtual void VPPSetting(int index)
		{
		}
		internal virtual void CPUPLLSetting(int index)
		{
		}
		internal virtual void VCCPLLSetting(int index)
		{
		}
		internal virtual void MemoryVoltageSetting(int index)
		{
		}
		internal virtual void MemoryVoltageVDDQSetting(int index)
		{
		}
		internal virtual void MemoryVoltageVPPSetting(int index)
		{
		}
		internal virtual void VCCINAUXSetting(int index)
		{
		}

		internal virtual void VDD2OCSetting(int index)
		{
		}

		internal virtual void VCCSTSetting(int index)
		{
		}
		internal virtual void VCCST2Setting(int index)
		{
		}
		internal virtual void VPCH18Setting(int index)
		{
		}
		internal virtual void VCCDMISetting(int index)
		{
		}
		internal virtual void ShowVoltagesByModel()
		{
		}

		internal virtual void VCCIOSetting(int index)
		{
		}

		internal virtual void VCC1P8Setting(int index)
		{
		}
		internal virtual void VDD2Setting(int index)
		{
		}
		internal virtual void VCC1P8DDRSetting(int index)
		{
		}
		internal virtual void VCC1P8CPUSetting(int index)
		{
		}
		internal virtual void VNNAONSetting(int index)
		{
		}
		internal virtual void ShowVRMTemperature()
		{
		}
		/// <summary>
		/// By default, nothing is applied and false is returned.
		/// </summary>
		internal virtual bool PowerLimitSetting(bool IsCoreRatioDefault)
		{
			return false;
		}
		internal virtual void LoadPowerLimitDefaultSetting()
		{
		}

		internal virtual void CPUCoreRatioSetting(uint setval)
		{
		}

		/// <summary>
		/// By default, every index maps to 0.
		/// </summary>
		internal virtual int PickupOrder(int idx)
		{
			return 0;
		}
		internal virtual void ThermalLoadSetting(string fname)
		{
		}
		internal virtual void ThermalDefaultSetting()
		{
		}
		internal virtual void LoadMemoryPage()
		{
		}
		internal virtual void DIMMSlotOrder()
		{

		}
		internal virtual void PreLoadVoltagePage()
		{
		}
		internal virtual void LoadVoltagePage()
		{
		}

		internal virtual void LoadVoltagePageOnce()
		{
		}
		internal virtual void GetVRMSelectedIndex()
		{
		}
		internal virtual void ShowIPMIPageHelpNote()
		{ }
		internal virtual void ShowVoltagePageHelpNote()
		{ }
		internal virtual void LoadIPMIPage()
		{ }
		internal virtual void DynamicLoadUI()
		{ }
		internal virtual void InitThermalPageByModel()
		{ }
		internal virtual void LoadThermalPage()
		{ }
		internal virtual void ThermalPageByModel()
		{ }
		internal virtual void LogThermalTitle()
		{ }
		internal virtual void LogThermal()
		{ }
		internal virtual void RefreshDiskSmartInfo()
		{ }
		internal virtual void LoadRGB()
		{ }
		internal virtual void LuminousSaveButton(Microsoft.Win32.SaveFileDialog dc)
		{ }
		internal virtual void LuminousLoadButton(Microsoft.Win32.OpenFileDialog dc)
		{ }

		/// <summary>
		/// Has the standard event-handler signature, so it can be attached to a timer's Tick event;
		/// the default does nothing.
		/// </summary>
		internal virtual void PowerTimer_Tick(object sender, EventArgs e)
		{
		}

		internal virtual void PowerTimer_Reset()
		{
		}
		/// <summary>
		/// Passing by ref lets an override replace the TextBlock itself, not just edit it.
		/// </summary>
		internal virtual void AddCPUPageHelpNote(ref System.Windows.Controls.TextBlock HelpNoteStr)
		{
		}
		#region UIConverter

		/// <summary>
		/// Formats a speed value. Positive values are truncated and left-aligned in five
		/// characters, so "1200.7" becomes "1200 RPM". Zero, or text that does not parse, gives an
		/// empty string, and negative values give "N/A".
		/// </summary>
		[ValueConversion(typeof(string), typeof(string))]
		internal class RPMTemplate : System.Windows.Data.IValueConverter
		{
			public object Convert(object invalue, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				decimal val = 0;
				// TryParse leaves val at 0 on failure, which the checks below treat like an actual
				// 0.
				decimal.TryParse(invalue.ToString(), out val);
				if (val > 0)
					return string.Format("{0,-5}RPM", (int)val);
				else if (val == 0)
					return "";
				else
					return "N/A";
			}

			/// <summary>
			/// One-way converter: ConvertBack returns null, as it does in the two converters below.
			/// </summary>
			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				return null;
			}
		}

		/// <summary>
		/// Low-threshold coloring, with parameter as the threshold. With parameter 600, 650 stays
		/// normal, 600 and 550 turn red, and text that does not parse counts as 0, so it is red
		/// too. A missing or non-numeric parameter, or a parameter of 0, always gives the normal
		/// brush.
		/// </summary>
		[ValueConversion(typeof(string), typeof(System.Windows.Media.Brush))]
		internal class ColorLoCritTemplate : System.Windows.Data.IValueConverter
		{
			public object Convert(object invalue, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				int val = 0;
				int.TryParse(invalue.ToString(), out val);
				int pval = 0;
				if (parameter == null || !int.TryParse(parameter.ToString(), out pval))
				{
					return MainWindow.NormalBrush;
				}
				else if (val > pval || pval == 0)
				{
					return MainWindow.NormalBrush;
				}
				else
					return Brushes.Red;
			}

			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				return null;
			}
		}

		/// <summary>
		/// High-threshold coloring: values from -1 up to the parameter stay normal, and all others
		/// are red. With parameter 90, 85 and -1 are normal while 95 and -5 are red; unparsed text
		/// counts as 0, which is normal whenever the parameter is not negative.
		/// </summary>
		[ValueConversion(typeof(string), typeof(System.Windows.Media.Brush))]
		internal class ColorHiCritTemplate : System.Windows.Data.IValueConverter
		{
			public object Convert(object invalue, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				int val = 0;
				int.TryParse(invalue.ToString(), out val);
				int pval = 0;
				if (parameter == null || !int.TryParse(parameter.ToString(), out pval))
				{
					return MainWindow.NormalBrush;
				}
				else if (val >= -1 && val <= pval)
				{
					return MainWindow.NormalBrush;
				}
				else
					return Brushes.Red;
			}

			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				return null;
			}
		}

		#endregion

	}
}
