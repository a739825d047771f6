/*
 * Reapplies the current UI language to the CPU settings form by reading the thread's UI culture
 * and looking up every visible string through the resource manager stored in rm. Button fonts,
 * labels, combo box items, button tags and the shortcut hint labels are rewritten on each call.
 * The help panel and two voltage popup messages are rebuilt by feeding resource strings, one
 * language-specific value and the test_str label to Add2, which returns them as a list of lines in
 * Strings. rm is assigned before any lookup, so every later GetString call depends on that first
 * step.
 */
using MiscLIB;
using VellaTia.HardwareFeatures;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
namespace VellaTia
{
    public partial class CPUForm : Form
	{
		public void Reload_MultiLanguage(ResourceManager _rm)
		{
			string CurrentLanguage = Thread.CurrentThread.CurrentUICulture.ToString();
			// Stored in the field so other handlers on the form read strings in the same language
			// after this reload.
			rm = _rm;
			CtrlFontGDI(CPULoad_button, CurrentLanguage, 12f, FontStyle.Regular, "Common_Load");
			CtrlFontGDI(CPUSave_button, CurrentLanguage, 12f, FontStyle.Regular, "Common_Save");
			CtrlFontGDI(CPUDefault_button, CurrentLanguage, 12f, FontStyle.Regular, "Common_Default");
			CtrlFontGDI(CPUApply_button, CurrentLanguage, 12f, FontStyle.Regular, "Common_Apply");
			// For ja-JP the Default button is set twice, and this second call leaves it at 9pt
			// instead of the 12pt used for the other three buttons.
			if (CurrentLanguage == "ja-JP")
			{
				CtrlFontGDI(CPUDefault_button, CurrentLanguage, 9f, FontStyle.Regular, "Common_Default");
			}
			warningDialog.Yes_button.Text = rm.GetString("Common_Yes");
			warningDialog.No_button.Text = rm.GetString("Common_No");
			CPUinfo_Cores.Text = rm.GetString("CPU_Cores") + ":";
			CPUinfo_Threads.Text = rm.GetString("CPU_Threads") + ":";
			CPUinfo_TDP.Text = rm.GetString("CPU_MaxTDP") + ":";
			CoreMultipliers.Text = rm.GetString("CPU_Multipliers") + ":";
			// The controls are copied into an array first, so the loop works on a fixed snapshot
			// of CPUPanel's children.
			Control[] array = CPUPanel.Controls.Cast<Control>().ToArray();
			foreach (Control control in array)
			{
				// Core labels are found by type name and a "Core_str" name prefix; the length
				// check keeps Substring from throwing on names shorter than eight characters.
				if (control.GetType().Name == "CustomLabel" && control.Name.Length >= 8 && control.Name.Substring(0, 8) == "Core_str")
				{
					// Tag must hold an integer core count; int.Parse throws if it is missing or
					// not numeric. A Tag of "3" produces "3 " followed by the localized
					// active-cores text.
					int num = int.Parse(control.Tag.ToString());
					control.Text = $"{num} {rm.GetString("CPU_ActiveCores")}";
				}
			}
			CacheLabel.Text = rm.GetString("CPU_Cache") + ":";
			CacheL1Data.Text = rm.GetString("CPU_L1Data");
			CacheL1Inst.Text = rm.GetString("CPU_L1Inst");
			CacheL2.Text = rm.GetString("CPU_L2Cache");
			CacheL3.Text = rm.GetString("CPU_L3Cache");
			FastBoot_Label.Text = rm.GetString("CPU_FastBoot");
			// The Disable/Enable pairs overwrite items 0 and 1 in place, so each of these boxes
			// must already hold at least two items. Order and selection are kept.
			FastBoot_Box.Items[0] = rm.GetString("Common_Disable");
			FastBoot_Box.Items[1] = rm.GetString("Common_Enable");
			SpeedStep_Box.Items[0] = rm.GetString("Common_Disable");
			SpeedStep_Box.Items[1] = rm.GetString("Common_Enable");
			TurboMode_Label.Text = rm.GetString("CPU_TurboMode");
			TurboMode_Box.Items[0] = rm.GetString("Common_Disable");
			TurboMode_Box.Items[1] = rm.GetString("Common_Enable");
			CPUWarningTemp_Label.Text = rm.GetString("CPU_WarningTemp");
			// Only the first item of the warning temperature box is localized; any further items
			// keep their existing text.
			CPUWarningTemp_Box.Items[0] = rm.GetString("Common_Disable");
			ScrollViewRange_Label.Text = rm.GetString("CPU_TimeInterval");
			ScrollViewRange_Box.Items[0] = rm.GetString("CPU_1min");
			ScrollViewRange_Box.Items[1] = rm.GetString("CPU_2min");
			ScrollViewRange_Box.Items[2] = rm.GetString("CPU_3min");
			// Only VCPU_Box is checked here, but the array lets more boxes share the same
			// Auto-relabel step.
			MyComboBox[] array2 = new MyComboBox[1]
			{
			VCPU_Box
			};
			for (int j = 0; j < array2.Length; j++)
			{
				if (array2[j].Items.Count > 0)
				{
					string text = array2[j].Items[0].ToString();
					// The first item is treated as the Auto entry only when it still reads "Auto"
					// in one of the four listed languages, so a box whose first item is a numeric
					// value is left untouched.
					if (text == "Auto" || text == "자동" || text == "自動" || text == "自动")
					{
						// The handler is detached around the assignment so that replacing the item
						// text does not run VCPU_Box_SelectedIndexChanged, then it is attached
						// again.
						array2[j].SelectedIndexChanged -= VCPU_Box_SelectedIndexChanged;
						array2[j].Items[0] = rm.GetString("Common_Auto");
						array2[j].SelectedIndexChanged += VCPU_Box_SelectedIndexChanged;
					}
				}
			}
			CPUFrequencyLabel.Text = rm.GetString("Main_Frequency");
			CPUTemperatureLabel.Text = rm.GetString("Main_Temperature");
			// The scroll button shows the action the user can take next: Pause while the timer
			// runs, Resume while it is stopped.
			if (timer1.Enabled)
			{
				ScrollButton.Text = rm.GetString("Common_Pause");
			}
			else
			{
				ScrollButton.Text = rm.GetString("Common_Resume");
			}
			// Button Tags hold localized strings rather than identifiers, so they change with the
			// language.
			CPULoad_button.Tag = rm.GetString("Common_LoadTag");
			CPUSave_button.Tag = rm.GetString("Common_SaveTag");
			CPUDefault_button.Tag = rm.GetString("Common_DefaultTag");
			CPUApply_button.Tag = rm.GetString("Common_ApplyTag");
			// Both the HelpStr object and its Strings list are emptied so that repeated reloads do
			// not stack old help lines.
			HelpStr.Clear();
			HelpStr.Strings.Clear();
			// Defaults for the value passed to Add2 and for the two widths. Cultures not listed
			// below keep these values, add no help lines and leave the fonts unchanged.
			int num2 = 28591;
			int num3 = 177;
			int num4 = 250;
			VellaTia.Log.Log.Append("[Initialize]CPU / Reload MultiLanguage " + CurrentLanguage);
			if (CurrentLanguage == "en-US")
			{
				num2 = 28591;
				num3 = 177;
				// test_str is set to the help font before wrapping and reset to 12pt afterwards.
				// It is passed by ref to every Add2 call. The last Font argument is the GDI
				// character set, which differs per language.
				test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
				if (FeaturePreSetting.FastBootSupport)
				{
					HelpStr.Add2(rm.GetString("CPU_FastBootHelp"), num2, ref test_str, num3, "  ");
				}
				if (FeaturePreSetting.OCSupport)
				{
					HelpStr.Add2(rm.GetString("BCLK_Help"), num2, ref test_str, num3, "  ");
					// The one-core line reads the first scroll bar field directly. The loop below
					// uses CoreScrollBarEx for two or more active cores.
					HelpStr.Add(Core_str1.Text + ": " + $"{CoreScrollBarEx1.Minimum}~{CoreScrollBarEx1.Maximum}.");
					HelpStr.Add2($"  1 {rm.GetString("CPU_ActiveCoresGreaterHelp")} 2~{cpu.Cores} {rm.GetString("CPU_ActiveCores")}", num2, ref test_str, num3, "  ");
					// One pair of lines is added for each ratio box whose index is below
					// cpu.Cores. With cpu.Cores = 4 and eight ratio boxes, num5 = 1, 2 and 3
					// produce lines for 2, 3 and 4 active cores, and indices 4 to 7 add nothing.
					for (int num5 = 1; num5 < CoreRatiotextBox.Length; num5++)
					{
						if ((uint)cpu.Cores > (uint)num5)
						{
							HelpStr.Add2($"{num5 + 1} {rm.GetString("CPU_ActiveCores")}: {CoreScrollBarEx[num5].Minimum}~{CoreScrollBarEx[num5].Maximum}.", num2, ref test_str, num3, "  ");
							HelpStr.Add2($"{num5 + 1} {rm.GetString("CPU_ActiveCoresLessHelp")} {num5} {rm.GetString("CPU_ActiveCores")}", num2, ref test_str, num3, "  ");
						}
					}
					HelpStr.Add2(rm.GetString("CPU_EISTHelp"), num2, ref test_str, num3, "  ");
					HelpStr.Add2(rm.GetString("CPU_TurboModeHelp"), num2, ref test_str, num3, "  ");
				}
				Font font2 = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
				MainHelpLeftString.Font = font2;
				MainHelpRightString.Font = font2;
				test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			}
			else if (CurrentLanguage == "zh-TW")
			{
				num2 = 950;
				num3 = 177;
				test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 136);
				if (FeaturePreSetting.FastBootSupport)
				{
					HelpStr.Add2(rm.GetString("CPU_FastBootHelp"), num2, ref test_str, num3, "  ");
				}
				if (FeaturePreSetting.OCSupport)
				{
					HelpStr.Add2(rm.GetString("BCLK_Help"), num2, ref test_str, num3, "  ");
					HelpStr.Add(Core_str1.Text + ": " + $"{CoreScrollBarEx1.Minimum}~{CoreScrollBarEx1.Maximum}.");
					HelpStr.Add2($"  1 {rm.GetString("CPU_ActiveCoresGreaterHelp")} 2~{cpu.Cores} {rm.GetString("CPU_ActiveCores")}", num2, ref test_str, num3, "  ");
					for (int num6 = 1; num6 < CoreRatiotextBox.Length; num6++)
					{
						if ((uint)cpu.Cores > (uint)num6)
						{
							HelpStr.Add2($"{num6 + 1} {rm.GetString("CPU_ActiveCores")}: {CoreScrollBarEx[num6].Minimum}~{CoreScrollBarEx[num6].Maximum}.", num2, ref test_str, num3, "  ");
							HelpStr.Add2($"{num6 + 1} {rm.GetString("CPU_ActiveCoresLessHelp")} {num6} {rm.GetString("CPU_ActiveCores")}", num2, ref test_str, num3, "  ");
						}
					}
					HelpStr.Add2(rm.GetString("CPU_EISTHelp"), num2, ref test_str, num3, "  ");
					HelpStr.Add2(rm.GetString("CPU_TurboModeHelp"), num2, ref test_str, num3, "  ");
				}
				Font font5 = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
				MainHelpLeftString.Font = font5;
				MainHelpRightString.Font = font5;
				test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 136);
			}
			else if (CurrentLanguage == "zh-CN")
			{
				num2 = 936;
				num3 = 177;
				test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 136);
				if (FeaturePreSetting.FastBootSupport)
				{
					HelpStr.Add2(rm.GetString("CPU_FastBootHelp"), num2, ref test_str, num3, "  ");
				}
				if (FeaturePreSetting.OCSupport)
				{
					HelpStr.Add2(rm.GetString("BCLK_Help"), num2, ref test_str, num3, "  ");
					HelpStr.Add(Core_str1.Text + ": " + $"{CoreScrollBarEx1.Minimum}~{CoreScrollBarEx1.Maximum}.");
					HelpStr.Add2($"  1 {rm.GetString("CPU_ActiveCoresGreaterHelp")} 2~{cpu.Cores} {rm.GetString("CPU_ActiveCores")}", num2, ref test_str, num3, "  ");
					for (int num7 = 1; num7 < CoreRatiotextBox.Length; num7++)
					{
						if ((uint)cpu.Cores > (uint)num7)
						{
							HelpStr.Add2($"{num7 + 1} {rm.GetString("CPU_ActiveCores")}: {CoreScrollBarEx[num7].Minimum}~{CoreScrollBarEx[num7].Maximum}.", num2, ref test_str, num3, "  ");
							HelpStr.Add2($"{num7 + 1} {rm.GetString("CPU_ActiveCoresLessHelp")} {num7} {rm.GetString("CPU_ActiveCores")}", num2, ref test_str, num3, "  ");
						}
					}
					HelpStr.Add2(rm.GetString("CPU_EISTHelp"), num2, ref test_str, num3, "  ");
					HelpStr.Add2(rm.GetString("CPU_TurboModeHelp"), num2, ref test_str, num3, "  ");
				}
				Font font8 = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
				MainHelpLeftString.Font = font8;
				MainHelpRightString.Font = font8;
				test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 136);
			}
			else if (CurrentLanguage == "ja-JP")
			{
				num2 = 932;
				num3 = 177;
				test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
				if (FeaturePreSetting.FastBootSupport)
				{
					HelpStr.Add2(rm.GetString("CPU_FastBootHelp"), num2, ref test_str, num3, "  ");
				}
				if (FeaturePreSetting.OCSupport)
				{
					HelpStr.Add2(rm.GetString("BCLK_Help"), num2, ref test_str, num3, "  ");
					HelpStr.Add(Core_str1.Text + ": " + $"{CoreScrollBarEx1.Minimum}~{CoreScrollBarEx1.Maximum}.");
					// Japanese and Korean use a separate "CPU_ActiveCoresC" key with no space
					// before it and place the Greater/Less help text after the count. The other
					// languages put it before.
					HelpStr.Add2($"  1{rm.GetString("CPU_ActiveCoresC")} 2~{cpu.Cores}{rm.GetString("CPU_ActiveCoresGreaterHelp")}", num2, ref test_str, num3, "  ");
					for (int num8 = 1; num8 < CoreRatiotextBox.Length; num8++)
					{
						if ((uint)cpu.Cores > (uint)num8)
						{
							HelpStr.Add2($"{num8 + 1} {rm.GetString("CPU_ActiveCores")}: {CoreScrollBarEx[num8].Minimum}~{CoreScrollBarEx[num8].Maximum}.", num2, ref test_str, num3, "  ");
							HelpStr.Add2($"{num8 + 1}{rm.GetString("CPU_ActiveCoresC")} {num8}{rm.GetString("CPU_ActiveCoresLessHelp")}", num2, ref test_str, num3, "  ");
						}
					}
					HelpStr.Add2(rm.GetString("CPU_EISTHelp"), num2, ref test_str, num3, "  ");
					HelpStr.Add2(rm.GetString("CPU_TurboModeHelp"), num2, ref test_str, num3, "  ");
				}
				// Japanese help labels use 8pt; the other listed languages use 9pt.
				Font font11 = new Font("Calibri", 8f, FontStyle.Regular, GraphicsUnit.Point, 128);
				MainHelpLeftString.Font = font11;
				MainHelpRightString.Font = font11;
				test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 128);
			}
			else if (CurrentLanguage == "ko-KR")
			{
				num2 = 949;
				num3 = 177;
				// Korean is the only language that raises the popup width from 250 to 310. Help
				// lines still use num3.
				num4 = 310;
				test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 129);
				if (FeaturePreSetting.FastBootSupport)
				{
					HelpStr.Add2(rm.GetString("CPU_FastBootHelp"), num2, ref test_str, num3, "  ");
				}
				if (FeaturePreSetting.OCSupport)
				{
					HelpStr.Add2(rm.GetString("BCLK_Help"), num2, ref test_str, num3, "  ");
					HelpStr.Add(Core_str1.Text + ": " + $"{CoreScrollBarEx1.Minimum}~{CoreScrollBarEx1.Maximum}.");
					HelpStr.Add2($"  1{rm.GetString("CPU_ActiveCoresC")} 2~{cpu.Cores}{rm.GetString("CPU_ActiveCoresGreaterHelp")}", num2, ref test_str, num3, "  ");
					for (int num9 = 1; num9 < CoreRatiotextBox.Length; num9++)
					{
						if ((uint)cpu.Cores > (uint)num9)
						{
							HelpStr.Add2($"{num9 + 1} {rm.GetString("CPU_ActiveCores")}: {CoreScrollBarEx[num9].Minimum}~{CoreScrollBarEx[num9].Maximum}.", num2, ref test_str, num3, "  ");
							HelpStr.Add2($"{num9 + 1}{rm.GetString("CPU_ActiveCoresC")} {num9}{rm.GetString("CPU_ActiveCoresLessHelp")}", num2, ref test_str, num3, "  ");
						}
					}
					HelpStr.Add2(rm.GetString("CPU_EISTHelp"), num2, ref test_str, num3, "  ");
					HelpStr.Add2(rm.GetString("CPU_TurboModeHelp"), num2, ref test_str, num3, "  ");
				}
				Font font14 = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 129);
				MainHelpLeftString.Font = font14;
				MainHelpRightString.Font = font14;
				test_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 129);
			}
			// Shown even when no branch matched, in which case HelpStr is empty.
			HelpStr.Show();
			// Cleared first because the lines below append to Text.
			MainHelpLeftString.Text = "";
			if (FeaturePreSetting.OCSupport)
			{
				Label mainHelpLeftString = MainHelpLeftString;
				// The Alt+P profile hint appears only with overclocking support, and the Alt+L
				// hint below only with lighting support. The CPU, memory, thermal, voltage and
				// BIOS hints are always added.
				mainHelpLeftString.Text = mainHelpLeftString.Text + "Alt+P: " + rm.GetString("Main_Profile") + "\r\n";
			}
			Label mainHelpLeftString2 = MainHelpLeftString;
			mainHelpLeftString2.Text = mainHelpLeftString2.Text + "Alt+C: CPU\r\nAlt+M: " + rm.GetString("Main_Memory") + "\r\nAlt+T: " + rm.GetString("Main_Thermal") + "\r\nAlt+V: " + rm.GetString("Main_Voltage") + "\r\n";
			if (FeaturePreSetting.LightingSupport)
			{
				Label mainHelpLeftString3 = MainHelpLeftString;
				mainHelpLeftString3.Text = mainHelpLeftString3.Text + "Alt+L: " + rm.GetString("Main_Luminous") + "\r\n";
			}
			Label mainHelpLeftString4 = MainHelpLeftString;
			mainHelpLeftString4.Text = mainHelpLeftString4.Text + "Alt+B: " + rm.GetString("Main_BIOSUPDATE");
			MainHelpRightString.Text = rm.GetString("Main_TabMove") + "\r\n" + rm.GetString("Main_SpaceSelect");
			// Each popup message is built by splitting its resource string with Add2 into Strings
			// and joining the entries with CRLF. Strings[0] is read directly, so Add2 must yield
			// at least one entry.
			popupStr.Strings.Clear();
			popupStr.Add2(rm.GetString("Voltage_Warning"), num2, ref test_str, num4, "  ");
			VoltageWarning_PopUpMsg = popupStr.Strings[0];
			for (int num10 = 1; num10 < popupStr.Strings.Count; num10++)
			{
				VoltageWarning_PopUpMsg += "\r\n" + popupStr.Strings[num10];
			}
			// The list is emptied again so that the second message does not start with lines from
			// the first.
			popupStr.Strings.Clear();
			popupStr.Add2(rm.GetString("Voltage_NoteThat"), num2, ref test_str, num4, "  ");
			VoltageNoteThat_PopUpMsg = popupStr.Strings[0];
			for (int num11 = 1; num11 < popupStr.Strings.Count; num11++)
			{
				VoltageNoteThat_PopUpMsg += "\r\n" + popupStr.Strings[num11];
			}
			VellaTia.Log.Log.Append("[Initialize]CPU / Reload MultiLanguage done");
		}
	}
}
