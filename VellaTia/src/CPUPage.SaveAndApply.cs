/*
 * Handles the CPU page's save, default, pause and apply buttons, its numeric text boxes and its
 * control-mode switch. Saving writes the values of the visible controls as keys under the "CPU
 * Profile" section of a chosen file. Applying looks at the mode recorded in Features.OCMode and
 * the index picked in ControlMode_Box, and calls SetCPUPBO or SetCPUManual to write limits,
 * frequency or voltages through RyzenZen4B650. It then records the new mode, so the next apply
 * treats it as the starting point. RefreshControlMode enables the slider groups that belong to the
 * chosen mode.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using VellaTia.MiscLIB;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows.Data;
using VellaTia.Chipset;
using VellaTia.HardwareFeatures;
using Microsoft.Win32;
using System.Windows.Threading;
using VellaTia.CPU;

namespace VellaTia
{
    /// <summary>
    /// CPUPage.xaml 的互動邏輯
    /// </summary>


    public partial class CPUPage : Page, MyPage
    {
        /// <summary>
        /// Writes the current settings to a file picked in a save dialog, one key per setting, all
        /// under the "CPU Profile" section.
        /// </summary>
        private void CPUSaveButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog();
            dialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            dialog.RestoreDirectory = true;

            bool? x = dialog.ShowDialog();
            // Runs whether or not the dialog was confirmed, and passes null as the event args.
            ButtonHelpTag_MouseLeave(sender, null);
            if (x == true)
            {
                try
                {
                    // Deleting an existing file first means the result holds only the keys written
                    // below. If the delete fails, the error is swallowed and writing goes ahead.
                    if (System.IO.File.Exists(dialog.FileName))
                        System.IO.File.Delete(dialog.FileName);
                }
                catch { }

                // Most keys are written only when their control is shown, so a profile holds just
                // the settings this machine exposes. Combo boxes store SelectedIndex rather than
                // text, so loading must map indices back to the same item order.
                if (Features.FastBootSupport)
                    INIFile.WriteValue("CPU Profile", "FastBoot", FastBoot_Box.SelectedIndex, dialog.FileName);

                if (BCLKtextBox.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "BCLK", BCLKtextBox.Text, dialog.FileName);

                if (SpeedStep_Box.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "EIST", SpeedStep_Box.SelectedIndex, dialog.FileName);

                if (TurboMode_Box.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "TurboMode", TurboMode_Box.SelectedIndex, dialog.FileName);

                if (Profile_Box.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "Profile", Profile_Box.SelectedIndex, dialog.FileName);

                // ViewRange has no visibility check and is written on every save.
                INIFile.WriteValue("CPU Profile", "ViewRange", ScrollViewRange_Box.SelectedIndex, dialog.FileName);

                if (CPUWarningTemp_Box.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "CPUWarningTemp", CPUWarningTemp_Box.SelectedIndex, dialog.FileName);

                if (Features.SupportPerCoreMode)
                {
                    INIFile.WriteValue("CPU Profile", "GroupCore", GroupCoreBox.SelectedIndex, dialog.FileName);
                    INIFile.WriteValue("CPU Profile", "AllCores", AllCoreRatioChanged, dialog.FileName);
                }
                // Per-core keys are numbered from 1 while cluster keys below are numbered from 0.
                // For example, 8 PCores give Core1 to Core8, and 2 clusters give ECoreCluster0 and
                // ECoreCluster1.
                if (CoreRatioChanged!=null)
                {
                    for (uint i = 0; i < cpu.PCores; i++)
                        INIFile.WriteValue("CPU Profile", $"Core{i + 1}", CoreRatioChanged[i], dialog.FileName);
                }

                if (ECoreClusterRatioChanged!=null)
                {
                    for (uint i = 0; i < cpu.ECoresClusters; i++)
                        INIFile.WriteValue("CPU Profile", $"ECoreCluster{i}", ECoreClusterRatioChanged[i], dialog.FileName);
                }

                if (ControlMode_Box.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "ControlMode", ControlMode_Box.SelectedIndex, dialog.FileName);

                if (FreqtextBox.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "Frequency", FreqtextBox.Text, dialog.FileName);

                if (CPU0textBox.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "VDDCR_CPU0", CPU0textBox.Text, dialog.FileName);

                if (CPU1textBox.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "VDDCR_CPU1", CPU1textBox.Text, dialog.FileName);

                if (PPTtextBox.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "PPT", PPTtextBox.Text, dialog.FileName);

                if (TDCtextBox.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "TDC", TDCtextBox.Text, dialog.FileName);

                if (EDCtextBox.Visibility == Visibility.Visible)
                    INIFile.WriteValue("CPU Profile", "EDC", EDCtextBox.Text, dialog.FileName);

                // Written last, after every setting key.
                INIFile.WriteValue("CPU Profile", "Note", "Don't modify", dialog.FileName);
            }
            CPUGrid.Focus();
        }

        /// <summary>
        /// Resets the page's controls to the CPU's default values. It does not apply them to
        /// hardware; that happens only when the apply path runs.
        /// </summary>
        private void CPUDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            // Power-limit defaults are loaded first, before any control is reset.
            Features.FeatureSetting.LoadPowerLimitDefaultSetting();

            if (BCLKtextBox.Visibility == Visibility.Visible)
                BCLKslider.Value = cpu.defaultBCLKBIOSsetting;

            // Without NewActiveCore, the per-core sliders are moved. With it, the values go
            // straight into CoreRatioChanged and are pushed with SetStructCoreRatio, and then the
            // core buttons are redrawn.
            if (!Features.NewActiveCore)
            {
                if (CoreRatioslider!=null)
                {
                    for (int i = 0; i < cpu.PCores; i++)
                        CoreRatioslider[i].Value = cpu.defaultCoreRatioMax[i];
                }
            }
            else
            {
                // This branch indexes CoreRatioChanged without a null check, so the array must be
                // allocated whenever NewActiveCore is set.
                for (int i = 0; i < cpu.PCores; i++)
                    CoreRatioChanged[i] = (uint)cpu.defaultCoreRatioMax[i];
                cpu.SetStructCoreRatio(init: false);
                RefreshCoreButton();
            }

            if (AllCoreRatioslider!=null)
            {
                // The all-core slider takes core 0's default maximum ratio, and GroupCoreBox is
                // set to index 1.
                AllCoreRatioslider.Value = cpu.defaultCoreRatioMax[0];
                if (GroupCoreBox != null)
                    GroupCoreBox.SelectedIndex = 1;
            }
                

            if(ECoreClusterRatioslider!=null)
            {
                for (int i = 0; i < cpu.ECoresClusters; i++)
                    ECoreClusterRatioslider[i].Value = cpu.defaultECoreClusterRatioMax[i];
            }

            if (SpeedStep_Box.Visibility == Visibility.Visible)
                SpeedStep_Box.SelectedIndex = cpu.defaultspeedstep;

            if (TurboMode_Box.Visibility == Visibility.Visible)
                TurboMode_Box.SelectedIndex = cpu.defaultturbomode;

            if (Profile_Box.Visibility == Visibility.Visible)
                Profile_Box.SelectedIndex = 0;

            // The warning box uses the WarningTemperature field as an index, not as a temperature
            // value.
            if (CPUWarningTemp_Box.Visibility == Visibility.Visible)
                CPUWarningTemp_Box.SelectedIndex = WarningTemperature;

            ScrollViewRange_Box.SelectedIndex = 0;

            if (FastBoot_Box.Visibility == Visibility.Visible)
                FastBoot_Box.SelectedIndex = 0;

            // Set only after every control has been reset.
            IsCoreRatioDefault = true;
            CPUGrid.Focus();
        }

        /// <summary>
        /// Pauses or resumes the scroll timer. The button caption then shows the action the next
        /// click will perform.
        /// </summary>
        private void ScrollButton_Click(object sender, RoutedEventArgs e)
        {
            if (ScrollTimer.IsEnabled)
            {
                ScrollTimer.Stop();
                ScrollButton.Content = LANG_Resume;
            }
            else
            {
                ScrollTimer.Start();
                ScrollButton.Content = LANG_Pause;
            }
            CPUGrid.Focus();
        }

        /// <summary>
        /// Stops the scroll timer so it does not keep ticking after the page closes.
        /// </summary>
        public void PageClosing()
        {
            ScrollTimer.Stop();
        }

        /// <summary>
        /// Filters keys for the frequency box. Top-row digits and the editing keys pass through,
        /// and Tab passes so focus can move. Every other key is marked handled, so numpad digits,
        /// minus and the decimal point never reach the box.
        /// </summary>
        private void FreqtextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {}
            else if (e.Key == Key.Back || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End ||  e.Key == Key.Delete)
            {  }
            else if (e.Key == Key.Enter)
            {
                // For example, with a SmallChange of 25, typing 4630 gives (int)(185.2) = 185, and
                // 185 × 25 = 4625. The cast truncates, so the value always rounds down to a step.
                if (double.TryParse(textbox.Text, out double value))
                {
                    Freqslider.Value = (int)(value / Freqslider.SmallChange) * Freqslider.SmallChange;
                    // Reloads the box from its binding so it shows the value the slider actually
                    // accepted, not the raw typed text.
                    BindingOperations.GetBindingExpression(textbox, TextBox.TextProperty).UpdateTarget();
                }
                else
                    textbox.Text = tempstr;
            }
            else if (e.Key == Key.Escape)
            {
                // Escape, or unparsable text such as an empty box, restores the text kept in
                // tempstr.
                textbox.Text = tempstr;
            }
            else if (e.Key == Key.Tab)
            {  }
            else
                e.Handled = true;
        }

        private void CPU0textBox_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void CPU1textBox_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Same filtering as the frequency box. On Enter, the PPT value is snapped down to a
        /// multiple of PPTslider.SmallChange.
        /// </summary>
        private void PPTtextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {}
            else if (e.Key == Key.Back || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End ||  e.Key == Key.Delete)
            {  }
            else if (e.Key == Key.Enter)
            {
                if (double.TryParse(textbox.Text, out double value))
                {
                    PPTslider.Value = (int)(value / PPTslider.SmallChange) * PPTslider.SmallChange;
                    BindingOperations.GetBindingExpression(textbox, TextBox.TextProperty).UpdateTarget();
                }
                else
                    textbox.Text = tempstr;
            }
            else if (e.Key == Key.Escape)
            {
                textbox.Text = tempstr;
            }
            else if (e.Key == Key.Tab)
            {  }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Same filtering as the frequency box. On Enter, the TDC value is snapped down to a
        /// multiple of TDCslider.SmallChange.
        /// </summary>
        private void TDCtextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {}
            else if (e.Key == Key.Back || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End ||  e.Key == Key.Delete)
            {  }
            else if (e.Key == Key.Enter)
            {
                if (double.TryParse(textbox.Text, out double value))
                {
                    TDCslider.Value = (int)(value / TDCslider.SmallChange) * TDCslider.SmallChange;
                    BindingOperations.GetBindingExpression(textbox, TextBox.TextProperty).UpdateTarget();
                }
                else
                    textbox.Text = tempstr;
            }
            else if (e.Key == Key.Escape)
            {
                textbox.Text = tempstr;
            }
            else if (e.Key == Key.Tab)
            {  }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Same filtering as the frequency box. On Enter, the EDC value is snapped down to a
        /// multiple of EDCslider.SmallChange.
        /// </summary>
        private void EDCtextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {}
            else if (e.Key == Key.Back || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End ||  e.Key == Key.Delete)
            {  }
            else if (e.Key == Key.Enter)
            {
                if (double.TryParse(textbox.Text, out double value))
                {
                    EDCslider.Value = (int)(value / EDCslider.SmallChange) * EDCslider.SmallChange;
                    BindingOperations.GetBindingExpression(textbox, TextBox.TextProperty).UpdateTarget();
                }
                else
                    textbox.Text = tempstr;
            }
            else if (e.Key == Key.Escape)
            {
                textbox.Text = tempstr;
            }
            else if (e.Key == Key.Tab)
            {  }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Tells SetCPUPBO where its limits come from and whether they also go to the BIOS setters.
        /// </summary>
        private enum ApplyOption
        {
            /// <summary>
            /// Uses the slider values and calls only the runtime setters.
            /// </summary>
            SettingApply,
            /// <summary>
            /// Uses the slider values and also calls the BIOS setters.
            /// </summary>
            SettingApplySave,
            /// <summary>
            /// Uses the CPU's fused PPT, TDC and EDC limits and calls only the runtime setters.
            /// </summary>
            DefaultApply
        }


        /// <summary>
        /// Reads the current power-monitor data, picks the PPT, TDC and EDC targets by option, and
        /// writes only the limits that differ from what the table reports.
        /// </summary>
        private void SetCPUPBO(ApplyOption bysetting)
        {
            uint _PPT, _TDC, _EDC;
            // This new instance is replaced at once by the table that GetAMDData returns.
            var PMTable = new Chipset.RyzenZen4B650.PMTable();

            chipset.GetAMDData(out object PMTableObj);
            PMTable = (Chipset.RyzenZen4B650.PMTable)PMTableObj;

            // Slider values are truncated to uint, so 180.9 becomes 180.
            if (bysetting == ApplyOption.DefaultApply)
            {
                _PPT = (uint)MainWindow.MainWin.cpu.PPTFusedLimit;
                _TDC = (uint)MainWindow.MainWin.cpu.TDCFusedLimit;
                _EDC = (uint)MainWindow.MainWin.cpu.EDCFusedLimit;
            }
            else
            {
                _PPT = (uint)PPTslider.Value;
                _TDC = (uint)TDCslider.Value;
                _EDC = (uint)EDCslider.Value;
            }


            // The reported limit is also truncated before comparing. For example, fPPTLimit 199.6
            // becomes 199, so a target of 200 triggers a write, while 199 would be skipped.
            if (_PPT != (uint)PMTable.stPMData.stPowerMonitorData.fPPTLimit)
            {
                RyzenZen4B650.SetPPTLimitX(_PPT);

                // The BIOS setters receive the value times 1000, so a PPT of 200 is sent as
                // 200000.
                if (bysetting == ApplyOption.SettingApplySave)
                    RyzenZen4B650.SetPPTLimit_BIOSX(_PPT * 1000);
            }

            if (_TDC != (uint)PMTable.stPMData.stPowerMonitorData.fTDCLimit)
            {
                RyzenZen4B650.SetTDCLimitX(_TDC);
                if (bysetting == ApplyOption.SettingApplySave)
                    RyzenZen4B650.SetTDCLimit_BIOSX(_TDC * 1000);
            }

            if (_EDC != (uint)PMTable.stPMData.stPowerMonitorData.fEDCLimit)
            {
                RyzenZen4B650.SetEDCLimitX(_EDC);
                if (bysetting == ApplyOption.SettingApplySave)
                    RyzenZen4B650.SetEDCLimit_BIOSX(_EDC * 1000);
            }

        }


        /// <summary>
        /// Applies the manual all-core frequency and the two voltages. It writes only the values
        /// that differ from the cached current ones, then updates that cache.
        /// </summary>
        private void SetCPUManual()
        {
            uint freq = (uint)Freqslider.Value;
            float cpu0 = (float)CPU0slider.Value;
            float cpu1 = (float)CPU1slider.Value;

            // The frequency is truncated to uint before it is compared with CurrentCPUFreq.
            if (freq != CurrentCPUFreq)
                RyzenZen4B650.SetOverclockFreqAllCoresX(freq);

            // Both voltages go out in one call, so a change to either one also resends the other.
            if (cpu0 != CurrentPeakCoreVoltage ||
                cpu1 != CurrentPeakCoreVoltage_1)
            {
                RyzenZen4B650.SetCurrentVoltage_2X(cpu0, cpu1);
            }

            // ResetBCLK runs on every manual apply, even when nothing above was written.
            cpu.ResetBCLK();
            // The cache is updated after the hardware calls, so the next apply skips any values
            // that have not changed.
            CurrentCPUFreq = freq;
            CurrentPeakCoreVoltage = cpu0;
            CurrentPeakCoreVoltage_1 = cpu1;
        }


        /// <summary>
        /// Applies the selected control mode. ControlMode_Box indices 0, 1 and 2 match the
        /// ControlMode values cast at the end (Default, PBO, Manual), and each transition from the
        /// recorded mode is handled separately.
        /// </summary>
        private void CPUPageApply()
        {
            // The confirmation is shown only once. After that, IsSurePCC stays true and later
            // applies skip it.
            if (Features.FeatureSetting.IsSurePCC==false)
            {
                MainWindow.MainWin.BeforeApplytoMakeSure();
                Features.FeatureSetting.IsSurePCC = true;
            }


            if (Features.OCMode == Features.ControlMode.Default)
            {
                // From Default, index 0 does nothing. Index 1 writes PBO limits, including the
                // BIOS setters.
                if (ControlMode_Box.SelectedIndex == 1)
                    SetCPUPBO(ApplyOption.SettingApplySave);
                else if (ControlMode_Box.SelectedIndex == 2)
                    SetCPUManual();
            }
            else if (Features.OCMode == Features.ControlMode.PBO)
            {
                // From PBO, index 0 restores the fused limits without calling the BIOS setters.
                if (ControlMode_Box.SelectedIndex == 0)
                    SetCPUPBO(ApplyOption.DefaultApply);
                else if (ControlMode_Box.SelectedIndex == 2)
                    SetCPUManual();
                else if (ControlMode_Box.SelectedIndex == 1)
                    SetCPUPBO(ApplyOption.SettingApplySave);
            }
            else  if (Features.OCMode == Features.ControlMode.Manual)
            {
                // Leaving Manual for index 0 or 1 first calls DisableOverclockingX(1) before
                // setting limits. The index 1 path here uses SettingApply, so unlike the other PBO
                // paths it skips the BIOS setters.
                if (ControlMode_Box.SelectedIndex == 0)
                {
                    RyzenZen4B650.DisableOverclockingX(1);
                    SetCPUPBO(ApplyOption.DefaultApply);
                }
                else if (ControlMode_Box.SelectedIndex == 2)
                    SetCPUManual();
                else if (ControlMode_Box.SelectedIndex == 1)
                {
                    RyzenZen4B650.DisableOverclockingX(1);
                    SetCPUPBO(ApplyOption.SettingApply);
                }
            }
            // Records the chosen mode even when no hardware call was made above.
            Features.OCMode = (Features.ControlMode)ControlMode_Box.SelectedIndex;
        }



        /// <summary>
        /// Enables or disables each setting group as a unit (label, text box and slider) through
        /// cpupage. Mode 0 disables all of them, mode 1 enables only PPT, TDC and EDC, and mode 2
        /// enables only frequency and the two voltages. Any other value leaves the controls as they
        /// are.
        /// </summary>
        private void RefreshControlMode(int mode)
        {
            if (mode == 0)
            {
                cpupage.FreqStr.IsEnabled = cpupage.FreqtextBox.IsEnabled = cpupage.Freqslider.IsEnabled = false;
                cpupage.CPU0Str.IsEnabled = cpupage.CPU0textBox.IsEnabled = cpupage.CPU0slider.IsEnabled = false;
                cpupage.CPU1Str.IsEnabled = cpupage.CPU1textBox.IsEnabled = cpupage.CPU1slider.IsEnabled = false;
                cpupage.PPT.IsEnabled = cpupage.PPTtextBox.IsEnabled = cpupage.PPTslider.IsEnabled = false;
                cpupage.TDC.IsEnabled = cpupage.TDCtextBox.IsEnabled = cpupage.TDCslider.IsEnabled = false;
                cpupage.EDC.IsEnabled = cpupage.EDCtextBox.IsEnabled = cpupage.EDCslider.IsEnabled = false;
            }
            else if (mode == 1)
            {
                cpupage.FreqStr.IsEnabled = cpupage.FreqtextBox.IsEnabled = cpupage.Freqslider.IsEnabled = false;
                cpupage.CPU0Str.IsEnabled = cpupage.CPU0textBox.IsEnabled = cpupage.CPU0slider.IsEnabled = false;
                cpupage.CPU1Str.IsEnabled = cpupage.CPU1textBox.IsEnabled = cpupage.CPU1slider.IsEnabled = false;
                cpupage.PPT.IsEnabled = cpupage.PPTtextBox.IsEnabled = cpupage.PPTslider.IsEnabled = true;
                cpupage.TDC.IsEnabled = cpupage.TDCtextBox.IsEnabled = cpupage.TDCslider.IsEnabled = true;
                cpupage.EDC.IsEnabled = cpupage.EDCtextBox.IsEnabled = cpupage.EDCslider.IsEnabled = true;
            }
            else if (mode == 2)
            {
                cpupage.FreqStr.IsEnabled = cpupage.FreqtextBox.IsEnabled = cpupage.Freqslider.IsEnabled = true;
                cpupage.CPU0Str.IsEnabled = cpupage.CPU0textBox.IsEnabled = cpupage.CPU0slider.IsEnabled = true;
                cpupage.CPU1Str.IsEnabled = cpupage.CPU1textBox.IsEnabled = cpupage.CPU1slider.IsEnabled = true;
                cpupage.PPT.IsEnabled = cpupage.PPTtextBox.IsEnabled = cpupage.PPTslider.IsEnabled = false;
                cpupage.TDC.IsEnabled = cpupage.TDCtextBox.IsEnabled = cpupage.TDCslider.IsEnabled = false;
                cpupage.EDC.IsEnabled = cpupage.EDCtextBox.IsEnabled = cpupage.EDCslider.IsEnabled = false;
            }
        }

        private void ControlMode_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender is cast to MyComboBox, so this handler expects to be attached to that
            // control type.
            MyComboBox myComboBox = sender as MyComboBox;
            RefreshControlMode(myComboBox.SelectedIndex);
        }

        /// <summary>
        /// Snaps the typed voltage down to a 0.005 step. For example, 1.2379 gives 1237.9 / 5 =
        /// 247.58, which truncates to 247, and 247 × 5 / 1000 = 1.235.
        /// </summary>
        private void CPU0textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            double value =  CPU0slider.Value;
            // A failed TryParse sets value to 0, so the slider's value is reassigned here and then
            // re-snapped.
            if (!double.TryParse((sender as TextBox).Text, out value)) value = CPU0slider.Value;
            CPU0slider.Value = ((int)((value * 1000) / 5) * 5) / 1000.0;
        }

        /// <summary>
        /// Same 0.005 snapping as the CPU0 box, applied to CPU1slider. Text that does not parse
        /// falls back to the slider's current value.
        /// </summary>
        private void CPU1textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            double value = CPU1slider.Value;
            if (!double.TryParse((sender as TextBox).Text, out value)) value = CPU1slider.Value;
            CPU1slider.Value = ((int)((value * 1000) / 5) * 5) / 1000.0;
        }
        private void FreqtextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        private void PPTtextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void TDCtextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void EDCtextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
