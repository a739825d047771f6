/*
 * Wires up the CPU page's mouse and selection handlers. They restyle and toggle the temperature
 * and frequency traces of the log plot, keep the P-core and E-core cluster ratio sliders ordered,
 * and couple the SpeedStep, turbo and profile boxes. They also add ratio-group rows and load a
 * saved .cfg profile back into the controls. The trace style fields are changed under mlock, and
 * DrawLog is called here only when ScrollTimer is disabled. CoreRatioChanged and
 * ECoreClusterRatioChanged mirror the slider values. Code that moves several ratio sliders
 * detaches their ValueChanged handlers first, so its own changes do not re-enter AdjustCoreRatio.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Win32;
using VellaTia.MiscLIB;
using VellaTia.CPU;

namespace VellaTia
{
    //CPUPage.xaml 的交互逻辑
    public partial class CPUPage : Page, MyPage
    {
        /*CPU参数幻灯片相关函数（放大镜）*/
        private void ViewCPUTemperature_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The visibility flag is flipped and the redraw is made under mlock, the same lock the
            // hover handlers hold while they change the trace colour and thickness.
            lock (mlock)
            {
                // A hidden trace gets a DimGray label; a shown one gets LightSeaGreen, the trace's
                // resting colour.
                if (CPUTemperatureScrollView)
                {
                    CPUTemperatureScrollView = false;
                    CPUTemperatureStr.Foreground = Brushes.DimGray;
                }
                else
                {
                    CPUTemperatureScrollView = true;
                    CPUTemperatureStr.Foreground = Brushes.LightSeaGreen;
                }
                // A redraw is made here only when ScrollTimer is disabled; while it runs, this
                // handler draws nothing.
                if (!ScrollTimer.IsEnabled)
                {
                    DrawLog();
                }
            }
        }
        private void ViewCPUTemperature_MouseEnter(object sender, EventArgs e)
        {
            lock (mlock)
            {
                // While hovered, the trace is drawn in MediumTurquoise at thickness 3; MouseLeave
                // restores LightSeaGreen at thickness 1.
                CPUTemperatureColor = new SolidColorBrush(Colors.MediumTurquoise);
                CPUTemperatureThickness = 3;
                if (!ScrollTimer.IsEnabled)
                {
                    DrawLog();
                }
            }
            // The label colour is set outside the lock and depends on the visibility flag, so a
            // hidden trace keeps its DimGray label even while hovered.
            if (CPUTemperatureScrollView)
            {
                CPUTemperatureStr.Foreground = Brushes.MediumTurquoise;
            }
            else
            {
                CPUTemperatureStr.Foreground = Brushes.DimGray;
            }
            // The log label takes the hover colour whether or not the trace is shown.
            CPUTemperatureLogStr.Foreground = Brushes.MediumTurquoise;
        }
        private void ViewCPUTemperature_MouseLeave(object sender, EventArgs e)
        {
            lock (mlock)
            {
                CPUTemperatureColor = new SolidColorBrush(Colors.LightSeaGreen);
                CPUTemperatureThickness = 1;
                if (!ScrollTimer.IsEnabled)
                {
                    DrawLog();
                }
            }
            if (CPUTemperatureScrollView)
            {
                CPUTemperatureStr.Foreground = Brushes.LightSeaGreen;
            }
            else
            {
                CPUTemperatureStr.Foreground = Brushes.DimGray;
            }
            CPUTemperatureLogStr.Foreground = Brushes.LightSeaGreen;
        }
        /// <summary>
        /// Same toggle as the temperature trace, with DarkOrange as the frequency trace's resting
        /// colour.
        /// </summary>
        private void ViewCPUFrequency_MouseDown(object sender, MouseButtonEventArgs e)
        {
            lock (mlock)
            {
                if (CPUFrequencyScrollView)
                {
                    CPUFrequencyScrollView = false;
                    CPUFrequencyStr.Foreground = Brushes.DimGray;
                }
                else
                {
                    CPUFrequencyScrollView = true;
                    CPUFrequencyStr.Foreground = Brushes.DarkOrange;
                }
                if (!ScrollTimer.IsEnabled)
                {
                    DrawLog();
                }
            }
        }
        private void ViewCPUFrequency_MouseEnter(object sender, MouseEventArgs e)
        {
            lock (mlock)
            {
                // Hover uses Orange at thickness 3; MouseLeave restores DarkOrange at thickness 1.
                CPUFrequencyColor = new SolidColorBrush(Colors.Orange);
                CPUFrequencyThickness = 3;
                if (!ScrollTimer.IsEnabled)
                {
                    DrawLog();
                }
            }
            if (CPUFrequencyScrollView)
            {
                CPUFrequencyStr.Foreground = Brushes.Orange;
            }
            else
            {
                CPUFrequencyStr.Foreground = Brushes.DimGray;
            }
            CPUFrequencyLogStr.Foreground = Brushes.Orange;
        }
        private void ViewCPUFrequency_MouseLeave(object sender, MouseEventArgs e)
        {
            lock (mlock)
            {
                CPUFrequencyColor = new SolidColorBrush(Colors.DarkOrange);
                CPUFrequencyThickness = 1;
                if (!ScrollTimer.IsEnabled)
                {
                    DrawLog();
                }
            }
            if (CPUFrequencyScrollView)
            {
                CPUFrequencyStr.Foreground = Brushes.DarkOrange;
            }
            else
            {
                CPUFrequencyStr.Foreground = Brushes.DimGray;
            }
            CPUFrequencyLogStr.Foreground = Brushes.DarkOrange;
        }

        private void POWER_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The menu is anchored to the clicked TextBlock; for any other sender the cast gives
            // null and the menu has no placement target.
            TextBlock point = sender as TextBlock;
            PowerContextMenu.PlacementTarget = point;
            PowerContextMenu.IsOpen = true;
        }

        private void Profile_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only index 1 has side effects; other profile indexes are just recorded in
            // ProfileSelectedIndex.
            ProfileSelectedIndex = Profile_Box.SelectedIndex;
            if (ProfileSelectedIndex == 1)
            {
                // The handlers are detached so forcing both boxes to index 1 does not run
                // SpeedStep_Box_SelectionChanged or TurboMode_Box_SelectionChanged and their
                // Profile_Box and panel updates.
                SpeedStep_Box.SelectionChanged -= SpeedStep_Box_SelectionChanged;
                TurboMode_Box.SelectionChanged -= TurboMode_Box_SelectionChanged;
                SpeedStep_Box.SelectedIndex = 1;
                TurboMode_Box.SelectedIndex = 1;
                SpeedStep_Box.SelectionChanged += SpeedStep_Box_SelectionChanged;
                TurboMode_Box.SelectionChanged += TurboMode_Box_SelectionChanged;
                TurboMode_Box.IsEnabled = true;
            }
        }

        //倍频条按右键归一化
        internal void CoreRatioSlider_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A right-click moves the run of neighbouring cores by one ratio step, toward the side
            // of the thumb that was clicked.
            Slider slider = sender as Slider;
            double click, normal, value;
            try
            {
                value = slider.Value;
                click = e.GetPosition(slider).X;
                // The thumb position is estimated as value * Width / (Maximum - Minimum). For
                // example, with Width 200, range 0..50 and value 40 it gives 160, so a click at x
                // 180 raises and a click at x 120 lowers.
                normal = value * slider.Width / (slider.Maximum - slider.Minimum);
            }
            catch
            {
                // Any exception, such as a sender that is not a Slider, ends the handler before
                // any handler has been detached.
                return;
            }
            // Detaching ValueChanged keeps the stepping below from calling
            // CoreRatioSlider_ValueChanged and AdjustCoreRatio for every moved slider.
            for (int i = 0; i < cpu.PCores; i++)
            {
                CoreRatioslider[i].ValueChanged -= new RoutedPropertyChangedEventHandler<double>(CoreRatioSlider_ValueChanged);
            }
            if (click > normal)
            {
                // Walks from core 0 and raises each slider whose value is at least the clicked
                // value, stopping at the first lower one. For example, 45,45,43 clicked at 45
                // becomes 46,46,43. WPF's Slider coerces Value into its range, so the recorded
                // ratio is the clamped value.
                for (int i = 0; i < cpu.PCores; i++)
                {
                    if (CoreRatioslider[i].Value < value)
                    {
                        break;
                    }
                    CoreRatioslider[i].Value++;
                    CoreRatioChanged[i] = (uint)CoreRatioslider[i].Value;
                }
            }
            else if (click < normal)
            {
                // Walks from the last core down and lowers each slider at or below the clicked
                // value, stopping at the first higher one. For example, 45,43,43 clicked at 43
                // becomes 45,42,42. A click exactly on the estimated thumb position changes
                // nothing.
                for (int i = (int)cpu.PCores - 1; i >= 0; i--)
                {
                    if (CoreRatioslider[i].Value > value)
                    {
                        break;
                    }
                    CoreRatioslider[i].Value--;
                    CoreRatioChanged[i] = (uint)CoreRatioslider[i].Value;
                }
            }
            for (int i = 0; i < cpu.PCores; i++)
            {
                // Reattached for every P-core, matching the earlier detach loop.
                CoreRatioslider[i].ValueChanged += new RoutedPropertyChangedEventHandler<double>(CoreRatioSlider_ValueChanged);
            }
        }

        private void SpeedStep_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Turning SpeedStep off forces turbo to index 0 and locks the turbo box. On server
            // boards with OC support it also resets the profile to index 0.
            if (SpeedStep_Box.SelectedIndex == 0)
            {
                if (TurboMode_Box.Items.Count > 0)
                {
                    TurboMode_Box.SelectedIndex = 0;
                }
                TurboMode_Box.IsEnabled = false;
                if (HardwareFeatures.Features.IsServerBoard && HardwareFeatures.Features.OCSupport && Profile_Box.Items.Count > 0)
                {
                    Profile_Box.SelectedIndex = 0;
                }
            }
            else
            {
                TurboMode_Box.IsEnabled = true;
            }
            // Called explicitly so the core panel is re-enabled or disabled even when
            // TurboMode_Box's index did not change and its own event did not fire.
            TurboMode_Box_SelectionChanged(sender, e);
        }

        /// <summary>
        /// Sets IsEnabled on each CPUSettingCanvas child whose Name starts with "Core" (longer than
        /// 4 characters) or "ECore" (longer than 5). When OC_LOCK is set, no element is changed.
        /// </summary>
        void BCLKCoresPanelEnabled(bool update)
        {
            //超频，非禁用K核心
            foreach (UIElement item in CPUSettingCanvas.Children)
            {
                string itemName = item.GetValue(NameProperty) as string;
                if ((itemName.Length > 4 && itemName.Substring(0, 4) == "Core") || (itemName.Length > 5 && itemName.Substring(0, 5) == "ECore"))
                {
                    if (!OC_LOCK)
                    {
                        item.IsEnabled = update;
                    }
                }
            }
        }
        //BCLK改变后，颜色警告
        private void BCLKslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This is the deviation from the BIOS BCLK in hundredths of a percent, (value - bios)
            // * 10000 / bios. For example, BIOS 100 and slider 106 gives 600, which shows yellow;
            // above 700 (over 7%) shows red.
            double BCLK = (BCLKslider.Value * 10000 - cpu.BCLKBIOSsetting * 10000) / cpu.BCLKBIOSsetting;
            if (BCLK > 700)
            {
                BCLKtextBox.Foreground = new SolidColorBrush(Colors.Red);
            }
            else if (BCLK > 500)
            {
                BCLKtextBox.Foreground = new SolidColorBrush(Colors.Yellow);
            }
            else
            {
                BCLKtextBox.Foreground = new SolidColorBrush(Colors.White);
            }
        }

        private void TurboMode_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When NoUseTurboMode is set, turbo or SpeedStep changes leave the profile and the
            // core panel untouched.
            if (!HardwareFeatures.Features.NoUseTurboMode)
            {
                //如果关闭睿频
                if (TurboMode_Box.SelectedIndex == 0 || SpeedStep_Box.SelectedIndex == 0)
                {
                    if (Profile_Box.Items.Count > 0)
                    {
                        Profile_Box.SelectedIndex = 0;
                    }
                    BCLKCoresPanelEnabled(false);
                }
                else
                {
                    BCLKCoresPanelEnabled(true);
                }
            }
        }

        private void RatioAddButton_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as CoreControlButton).Foreground = new SolidColorBrush(Colors.Cyan);
        }

        private void RatioAddButton_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as CoreControlButton).Foreground = new SolidColorBrush(Color.FromRgb(0xD4, 0xD4, 0xD4));
        }

        void CPUWarningTemp_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int maxTemp;
            // The selected item's ToString text must parse as an integer; anything else sets the
            // warning temperature to 0.
            if (int.TryParse(CPUWarningTemp_Box.SelectedItem.ToString(), out maxTemp))
            {
                CPUWarningTemp = maxTemp;
            }
            else
            {
                CPUWarningTemp = 0;
            }
        }

        void ShowCoreHelpTag(TextBlock element, Visibility visible)
        {
            // Elements without a Tag are ignored, so the help tag keeps whatever text and
            // visibility it had.
            if (element.Tag == null)
            {
                return;
            }
            CoreHelpTag_Str.Text = (string)element.Tag;
            CoreHelpTag_Str.Visibility = visible;
        }

        public void CoreHelpTag_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock element = sender as TextBlock;
            // The tag sits at a fixed left of 161 + 25 = 186 and on the same row as the hovered
            // element.
            Canvas.SetLeft(CoreHelpTag_Str, 161 + 25);
            Canvas.SetTop(CoreHelpTag_Str, Canvas.GetTop(element));
            ShowCoreHelpTag(element, Visibility.Visible);
        }

        public void CoreHelpTag_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock element = sender as TextBlock;
            ShowCoreHelpTag(element, Visibility.Hidden);
        }

        private void ButtonHelpTag_MouseEnter(object sender, MouseEventArgs e)
        {
            Button element = sender as Button;
            // The shared button help tag is owned by MainWindow.MainWin; this page only forwards
            // the element and the visibility.
            MainWindow.MainWin.ShowButtonHelpTag(element, Visibility.Visible);
        }

        private void ButtonHelpTag_MouseLeave(object sender, MouseEventArgs e)
        {
            Button element = sender as Button;
            MainWindow.MainWin.ShowButtonHelpTag(element, Visibility.Hidden);
        }

        /// <summary>
        /// Keeps P-core ratios non-increasing from core 0 around the edited core item, then limits
        /// them to at most eight runs of equal ratio. When SupportPerCoreMode is set, it returns
        /// before changing anything.
        /// </summary>
        void AdjustCoreRatio(int item, int value)
        {
            if (HardwareFeatures.Features.SupportPerCoreMode)
            {
                return;
            }
            for (int i = 0; i < cpu.PCores; i++)
            {
                CoreRatioslider[i].ValueChanged -= new RoutedPropertyChangedEventHandler<double>(CoreRatioSlider_ValueChanged); //关闭事件触发
            }
            //当前面的核心倍频上升时，后面的跟上
            for (int i = item + 1; i < cpu.PCores; i++)
            {
                if (CoreRatioslider[i].Value > value)
                {
                    CoreRatioslider[i].Value = value;
                    CoreRatioChanged[i] = (uint)value;
                }
            }
            //当后面的核心倍频下降时，前面的跟着下降
            for (int i = item - 1; i >= 0; i--)
            {
                if (CoreRatioChanged[i] < value)
                {
                    CoreRatioslider[i].Value = value;
                }
                else
                {
                    CoreRatioslider[i].Value = CoreRatioChanged[i];
                }
                CoreRatioChanged[i] = (uint)CoreRatioslider[i].Value;
            }
            // kind counts runs of equal ratio. When the eighth run starts at core i, every later
            // core is set to core i's ratio, so no ninth run can form.
            int kind = 1; //不同倍频种类
            uint ratio = CoreRatioChanged[0];
            for (int i = 0; i < cpu.PCores; i++)
            {
                if (CoreRatioChanged[i] != ratio)
                {
                    ratio = CoreRatioChanged[i];
                    kind++;
                    if (kind == 8)
                    {
                        for (int j = i + 1; j < cpu.PCores; j++)
                        {
                            CoreRatioslider[j].Value = CoreRatioChanged[j] = ratio;
                        }
                        break;
                    }
                }
            }
            for (int i = 0; i < cpu.PCores; i++)
            {
                CoreRatioslider[i].ValueChanged += new RoutedPropertyChangedEventHandler<double>(CoreRatioSlider_ValueChanged);
            }
        }

        /// <summary>
        /// The E-core cluster counterpart of AdjustCoreRatio: the same forward clamp and backward
        /// raise over ECoreClusterRatioslider, without the eight-run limit.
        /// </summary>
        void AdjustECoreRatio(int item, int value)
        {
            if (HardwareFeatures.Features.SupportPerCoreMode)
            {
                return;
            }
            for (int i = 0; i < cpu.ECoresClusters; i++)
            {
                ECoreClusterRatioslider[i].ValueChanged -= new RoutedPropertyChangedEventHandler<double>(ECoreClusterRatioSlider_ValueChanged); //关闭事件触发
            }
            //当前面的核心倍频上升时，后面的跟上
            for (int i = item + 1; i < cpu.ECoresClusters; i++)
            {
                if (ECoreClusterRatioslider[i].Value > value)
                {
                    ECoreClusterRatioslider[i].Value = value;
                    ECoreClusterRatioChanged[i] = (uint)value;
                }
            }
            //当后面的核心倍频下降时，前面的跟着下降
            for (int i = item - 1; i >= 0; i--)
            {
                if (ECoreClusterRatioChanged[i] < value)
                {
                    ECoreClusterRatioslider[i].Value = value;
                }
                else
                {
                    ECoreClusterRatioslider[i].Value = ECoreClusterRatioChanged[i];
                }
                ECoreClusterRatioChanged[i] = (uint)ECoreClusterRatioslider[i].Value;
            }
            for (int i = 0; i < cpu.ECoresClusters; i++)
            {
                ECoreClusterRatioslider[i].ValueChanged += new RoutedPropertyChangedEventHandler<double>(ECoreClusterRatioSlider_ValueChanged);
            }
        }

        private void AllCoreRatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Only records the all-core ratio; no per-core slider is touched here.
            AllCoreRatioChanged = (uint)slider.Value;
        }
        /// <summary>
        /// 按照Name排号，因为关闭核心可能会使两者不一致。
        /// </summary>
        private void CoreRatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int item;
            Slider slider = sender as Slider;
            // The core index comes from the last two characters of the slider's Name, or from the
            // last one when those do not parse. A name ending "12" gives 12; a name ending "e5"
            // fails to parse, so it gives 5.
            if (!int.TryParse(slider.Name.Substring(slider.Name.Length - 2), out item))
            {
                item = int.Parse(slider.Name.Substring(slider.Name.Length - 1));
            }
            CoreRatioChanged[item] = (uint)slider.Value;
            // The ordering is applied only outside per-core mode. AdjustCoreRatio itself also
            // returns early under SupportPerCoreMode.
            if (!HardwareFeatures.Features.IsPerCoreMode)
            {
                AdjustCoreRatio(item, (int)slider.Value);
            }
            // Any slider edit marks the core ratios as no longer default.
            IsCoreRatioDefault = false;
        }
        private void ECoreClusterRatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int item;
            Slider slider = sender as Slider;
            // Same Name-suffix indexing as CoreRatioSlider_ValueChanged.
            if (!int.TryParse(slider.Name.Substring(slider.Name.Length - 2), out item))
            {
                item = int.Parse(slider.Name.Substring(slider.Name.Length - 1));
            }
            ECoreClusterRatioChanged[item] = (uint)slider.Value;
            AdjustECoreRatio(item, (int)slider.Value);
            IsCoreRatioDefault = false;
        }

        private void RatioAdd1(int i)
        {
            // Raises entry i's ratio by one. If it now equals the entry before it, that entry is
            // raised too, recursively. For example, 10,9,8 with RatioAdd1(2) becomes 11,10,9.
            cpu.rtStruct[i] = new CPU.CPU.RatioStruct() { ratio = cpu.rtStruct[i].ratio + 1, numbers = cpu.rtStruct[i].numbers, cores = cpu.rtStruct[i].cores };
            if (i > 0 && cpu.rtStruct[i].ratio == cpu.rtStruct[i - 1].ratio)
            {
                RatioAdd1(i - 1);
            }
        }

        private void RatioAddButton_Click(object sender, RoutedEventArgs e)
        {
            // ratioCount indexes the last ratio group until the new group is appended.
            int ratioCount = cpu.rtStruct.Count - 1;
            // A last group at ratio 8 or lower is pushed up first, so the new group can take ratio
            // 8 below it. For example, a last group at 8 becomes 9 and the new group gets 8.
            if (cpu.rtStruct[ratioCount].ratio <= 8) //最小为8倍
            {
                RatioAdd1(ratioCount);
            }

            // One core is taken from the last group if it has more than one. Otherwise it comes
            // from the nearest earlier group with more than one, and numbers drops by one for that
            // group and every later group.
            if (cpu.rtStruct[ratioCount].cores > 1)
            {
                cpu.rtStruct[ratioCount] = new CPU.CPU.RatioStruct() { ratio = cpu.rtStruct[ratioCount].ratio, numbers = cpu.rtStruct[ratioCount].numbers - 1, cores = cpu.rtStruct[ratioCount].cores - 1 };
            }
            else
            {
                for (int i = ratioCount - 1; i >= 0; i--)
                {
                    if (cpu.rtStruct[i].cores > 1)
                    {
                        cpu.rtStruct[i] = new CPU.CPU.RatioStruct() { ratio = cpu.rtStruct[i].ratio, numbers = cpu.rtStruct[i].numbers - 1, cores = cpu.rtStruct[i].cores - 1 };
                        for (int j = i + 1; j < cpu.rtStruct.Count; j++)
                        {
                            cpu.rtStruct[j] = new CPU.CPU.RatioStruct() { ratio = cpu.rtStruct[j].ratio, numbers = cpu.rtStruct[j].numbers - 1, cores = cpu.rtStruct[j].cores };
                        }
                        break;
                    }
                }
            }
            // The new group has one core, a ratio one below the last (at least 8), and numbers
            // equal to cpu.Cores. For example, groups (4 cores, numbers 4),(4, 8) on an 8-core CPU
            // become (4, 4),(3, 7),(1, 8).
            cpu.rtStruct.Add(new CPU.CPU.RatioStruct() { ratio = cpu.rtStruct[ratioCount].ratio > 8 ? cpu.rtStruct[ratioCount].ratio - 1 : 8, numbers = (int)cpu.Cores, cores = 1 });
            ratioCount += 1;
            CoreControlComboBox coreratio = CoreButton[ratioCount, 0];
            CoreControlComboBox corendex = CoreButton[ratioCount, 1];
            CoreControlComboBox coreplus = CoreButton[ratioCount, 2];

            coreratio.Visibility = corendex.Visibility = coreplus.Visibility = Visibility.Visible;
            // Row index 7 is the eighth group, matching the eight runs AdjustCoreRatio allows;
            // after that the add button hides.
            if (ratioCount == 7)
            {
                RatioAddButton.Visibility = Visibility.Hidden;
            }
            else
            {
                // Otherwise the button moves below the last row. For example, with 3 groups and
                // rows 20 high it goes to top 26 + 2 * 24 = 74.
                Canvas.SetTop(RatioAddButton, 26 + (cpu.rtStruct.Count - 1) * (CoreButton[0, 0].Height + 4));
            }
            RefreshCoreButton();
            // The button rows are refreshed before CoreButton_Click runs, so the click handler
            // sees the new group.
            CoreButton_Click(sender, e);
            CPUGrid.Focus();
        }

        /*自定义读取*/
        private void CPULoadButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            bool? dialogResult = openFileDialog.ShowDialog();
            // Clears the button's help tag once the dialog has closed, whatever the dialog result.
            ButtonHelpTag_MouseLeave(sender, null);
            if (dialogResult == true)
            {
                // Files whose CPU Profile Note is not exactly "Don't modify" are ignored without
                // any message.
                if ((string)INIFile.ReadValue("CPU Profile", "Note", openFileDialog.FileName) != "Don't modify")
                {
                    return;
                }
                // Each setting has its own try, so a value that throws on reading falls back to a
                // default and the remaining settings still load. Most settings load only when
                // their control is visible.
                try
                {
                    if (HardwareFeatures.Features.FastBootSupport)
                    {
                        FastBoot_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "FastBoot", openFileDialog.FileName);
                    }
                }
                catch
                {
                    FastBoot_Box.SelectedIndex = 0;
                }
                if (BCLKtextBox.Visibility == Visibility.Visible)
                {
                    try
                    {
                        double BCLK;
                        if (double.TryParse((string)INIFile.ReadValue("CPU Profile", "BCLK", openFileDialog.FileName), out BCLK))
                        {
                            BCLKslider.Value = BCLK;
                        }
                    }
                    catch
                    {
                        BCLKslider.Value = cpu.defaultBCLKBIOSsetting;
                    }
                }
                // Setting TurboMode_Box and SpeedStep_Box runs their SelectionChanged handlers,
                // which can set Profile_Box to 0.
                if (TurboMode_Box.Visibility == Visibility.Visible)
                {
                    try
                    {
                        TurboMode_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "TurboMode", openFileDialog.FileName);
                    }
                    catch
                    {
                        TurboMode_Box.SelectedIndex = 1;
                    }
                }
                if (SpeedStep_Box.Visibility == Visibility.Visible)
                {
                    try
                    {
                        SpeedStep_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "EIST", openFileDialog.FileName);
                    }
                    catch
                    {
                        SpeedStep_Box.SelectedIndex = 1;
                    }
                }
                // Profile is applied after turbo and SpeedStep. Selecting index 1 here forces both
                // of them to 1 through Profile_Box_SelectionChanged.
                if (Profile_Box.Visibility == Visibility.Visible)
                {
                    try
                    {
                        Profile_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "Profile", openFileDialog.FileName);
                    }
                    catch
                    {
                        Profile_Box.SelectedIndex = 1;
                    }
                }
                try
                {
                    ScrollViewRange_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "ViewRange", openFileDialog.FileName);
                }
                catch
                {
                    ScrollViewRange_Box.SelectedIndex = 0;
                }
                try
                {
                    CPUWarningTemp_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "CPUWarningTemp", openFileDialog.FileName);
                }
                catch
                {
                    CPUWarningTemp_Box.SelectedIndex = WarningTemperature;
                }
                finally
                {
                    // A negative index from the file is replaced with WarningTemperature as well.
                    if (CPUWarningTemp_Box.SelectedIndex < 0)
                    {
                        CPUWarningTemp_Box.SelectedIndex = WarningTemperature;
                    }
                }
                // With OC_LOCK set, no ratio, voltage, frequency or power limit is loaded.
                if (!OC_LOCK)
                {
                    if (HardwareFeatures.Features.SupportPerCoreMode)
                    {
                        try
                        {
                            GroupCoreBox.SelectedIndex = INIFile.ReadInt("CPU Profile", "GroupCore", openFileDialog.FileName);
                        }
                        catch
                        {
                            GroupCoreBox.SelectedIndex = 1;
                        }
                        AllCoreRatioChanged = (uint)INIFile.ReadInt("CPU Profile", "AllCores", openFileDialog.FileName);
                        AllCoreRatioslider.Value = AllCoreRatioChanged;
                        for (int i = 0; i < cpu.PCores; i++)
                        {
                            // Keys are one-based, "Core1" for core 0. Setting the slider fires
                            // CoreRatioSlider_ValueChanged, whose AdjustCoreRatio call returns
                            // early in this mode.
                            CoreRatioChanged[i] = (uint)INIFile.ReadInt("CPU Profile", String.Format("Core{0}", i + 1), openFileDialog.FileName);
                            CoreRatioslider[i].Value = CoreRatioChanged[i];
                        }
                    }
                    else
                    {
                        if (CoreRatioChanged != null)
                        {
                            for (int i = 0; i < cpu.PCores; i++)
                            {
                                CoreRatioChanged[i] = (uint)INIFile.ReadInt("CPU Profile", String.Format("Core{0}", i + 1), openFileDialog.FileName);
                                if (!HardwareFeatures.Features.IsPerCoreMode)
                                {
                                    // Passing i + 1 makes the backward pass start at core i
                                    // itself, so cores 0..i are raised to at least the loaded
                                    // ratio. The forward pass clamps cores from i + 2 on, which
                                    // still hold their previous values.
                                    AdjustCoreRatio(i + 1, (int)CoreRatioChanged[i]);
                                }
                                CoreRatioslider[i].Value = CoreRatioChanged[i];
                            }
                            // After all P-cores are loaded, the ratio groups are rebuilt with
                            // SetStructCoreRatio(false) and the group buttons are refreshed.
                            cpu.SetStructCoreRatio(false);
                            RefreshCoreButton();
                        }
                        if (ECoreClusterRatioChanged != null)
                        {
                            for (int i = 0; i < cpu.ECoresClusters; i++)
                            {
                                // E-core cluster keys are zero-based, "ECoreCluster0" for cluster
                                // 0, unlike the P-core keys.
                                ECoreClusterRatioChanged[i] = (uint)INIFile.ReadInt("CPU Profile", String.Format("ECoreCluster{0}", i), openFileDialog.FileName);
                                ECoreClusterRatioslider[i].Value = ECoreClusterRatioChanged[i];
                            }
                        }
                        try
                        {
                            if (ControlMode_Box.Visibility == Visibility.Visible)
                            {
                                ControlMode_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "ControlMode", openFileDialog.FileName);
                            }
                        }
                        catch
                        {
                            ControlMode_Box.SelectedIndex = 0;
                        }
                        try
                        {
                            if (CPU0slider.Visibility == Visibility.Visible)
                            {
                                CPU0slider.Value = INIFile.ReadDouble("CPU Profile", "VDDCR_CPU0", openFileDialog.FileName);
                            }
                        }
                        catch
                        {
                            // If reading a voltage throws, it falls back to 1.2; a failed
                            // frequency read falls back to cpu.BaseFreq.
                            CPU0slider.Value = 1.2;
                        }
                        try
                        {
                            if (CPU1slider.Visibility == Visibility.Visible)
                            {
                                CPU1slider.Value = INIFile.ReadDouble("CPU Profile", "VDDCR_CPU1", openFileDialog.FileName);
                            }
                        }
                        catch
                        {
                            CPU1slider.Value = 1.2;
                        }
                        try
                        {
                            if (Freqslider.Visibility == Visibility.Visible)
                            {
                                Freqslider.Value = INIFile.ReadInt("CPU Profile", "Frequency", openFileDialog.FileName);
                            }
                        }
                        catch
                        {
                            Freqslider.Value = cpu.BaseFreq;
                        }
                        // PPT, TDC and EDC share one try, so a failure leaves the remaining limits
                        // unread and sets no default.
                        try
                        {
                            if (PPTslider.Visibility == Visibility.Visible)
                            {
                                PPTslider.Value = INIFile.ReadInt("CPU Profile", "PPT", openFileDialog.FileName);
                            }
                            if (TDCslider.Visibility == Visibility.Visible)
                            {
                                TDCslider.Value = INIFile.ReadInt("CPU Profile", "TDC", openFileDialog.FileName);
                            }
                            if (EDCslider.Visibility == Visibility.Visible)
                            {
                                EDCslider.Value = INIFile.ReadInt("CPU Profile", "EDC", openFileDialog.FileName);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            // Focus returns to CPUGrid whether or not a file was loaded.
            CPUGrid.Focus();
        }
    }
}
