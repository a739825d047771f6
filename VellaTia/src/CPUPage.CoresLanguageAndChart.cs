/*
 * Handles several parts of the CPU page: the per-group core ratio rows and the layout below them,
 * the power-reading reset and CSV logging menu items, the language-dependent texts and help note,
 * and a scrolling chart of CPU frequency and temperature. For the chart, ScrollTimer_Tick writes
 * one sample per tick into the circular arrays CPUFrequencyLog and CPUTemperatureLog at endi and
 * computes starti, the oldest sample in the visible window. DrawLog then draws line segments from
 * starti to endi, and ShowLog_str shows the readout for one sample. The mouse handlers move a
 * cursor line and pick the sample shown under it, and ScrollViewRange_Box sets the window length.
 * starti, viewsize, viewframe, segment and ScrollPos are shared between these handlers and are
 * read and written under mlock.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Input;
using VellaTia.HardwareFeatures;
using System.Runtime;
using VellaTia.MiscLIB;
using static VellaTia.CPU.CPU;
using System.Windows.Documents;
using System.Windows.Media.Media3D;
using static VellaTia.HardwareFeatures.Features;

namespace VellaTia
{
    /// <summary>
    /// CPUPage.xaml的交互逻辑
    /// </summary>
    public partial class CPUPage : Page, MyPage
    {
        #region CPU Feature

        #region CPU Core
        /// <summary>
        /// Expands the grouped ratio table into one entry per core: group i writes its ratio into
        /// the next rtStruct[i].cores slots of CoreRatioChanged. For example, groups {2 cores,
        /// ratio 50} and {4 cores, ratio 48} give slots 0–1 = 50 and 2–5 = 48. CoreRatioChanged
        /// must have room for the sum of all group core counts.
        /// </summary>
        internal void CoreButton_Click(object sender, RoutedEventArgs e)
        {
            int n = 0;
            for (int i = 0; i < cpu.rtStruct.Count; ++i)
            {
                for (int j = 0; j < cpu.rtStruct[i].cores; ++j)
                    CoreRatioChanged[n++] = cpu.rtStruct[i].ratio;
            }
        }
        /// <summary>
        /// Lays out up to eight ratio rows, one per rtStruct group, then moves the cache canvas
        /// below the last row and resizes the grid to fit.
        /// </summary>
        internal void RefreshCoreButton()
        {
            // The add button is placed only while fewer than eight groups exist. With 3 groups and
            // a row height h, its top is 26 + 2 × (h + 4), which lines it up with the third row.
            if (cpu.rtStruct.Count < 8)
            {
                Canvas.SetLeft(RatioAddButton, 38 + 215);

                Canvas.SetTop(RatioAddButton, 22 + 4 + (cpu.rtStruct.Count - 1) * (CoreButton[0, 0].Height + 4));
                RatioAddButton.Visibility = Visibility.Visible;
            }
            else
            {
                RatioAddButton.Visibility = Visibility.Hidden;
            }

            Visibility v;
            // All eight rows are visited so that rows left over from a larger group count are
            // hidden again.
            for (int i = 0; i < 8; ++i)
            {
                if (i < cpu.rtStruct.Count)
                {
                    v = Visibility.Visible;
                }
                else
                {
                    v = Visibility.Hidden;
                }
                CoreButton[i, 0].Visibility = CoreButton[i, 1].Visibility = CoreButton[i, 2].Visibility = v;

            }
            for (int i = 0; i < cpu.rtStruct.Count; ++i)
            {
                // When one group already covers every core, its count cannot move in either
                // direction, so both arrows of the middle button are hidden.
                if (cpu.rtStruct[i].numbers == cpu.Cores)
                {
                    CoreButton[i, 1].IsHiddenLeftArrow = CoreButton[i, 1].IsHiddenRightArrow = true;
                }
                else
                {
                    CoreButton[i, 1].IsHiddenLeftArrow = CoreButton[i, 1].IsHiddenRightArrow = false;
                }

            }


            Thickness t = CPUCacheCanvas.Margin;
            // The cache canvas starts 64 below CoreStrTop plus one row height per group. tailY
            // then marks its bottom edge, and the grid height reaches 8 past it.
            t.Top = CoreStrTop + 64 + cpu.rtStruct.Count * CoreButton[0, 0].Height;
            CPUCacheCanvas.Margin = t;

            tailY = CPUCacheCanvas.Margin.Top + CPUCacheCanvas.Height;
            CPUGrid.Height = tailY + 8 - CPUGrid.Margin.Top;
        }

        #endregion


        /// <summary>
        /// Index 0 collapses the per-core rows into the single all-core row and a fixed 300-high
        /// grid. Any other index shows one row per P-core and restores the margin and height saved
        /// in CPUCacheCanvasXY and CPUGridHeight.
        /// </summary>
        private void GroupCoreBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GroupCoreBoxSelectedIndex = GroupCoreBox.SelectedIndex;

            if (GroupCoreBox.SelectedIndex == 0)
            {
                for (int i = 0; i < cpu.PCores; i++)
                {
                    CoreStrtxtblock[i].Visibility = CoreRatiobox[i].Visibility = CoreRatioslider[i].Visibility = Visibility.Hidden;
                }
                AllCoreStrtxtblock.Visibility = AllCoreRatiobox.Visibility = AllCoreRatioslider.Visibility = Visibility.Visible;

                Thickness t = CPUCacheCanvas.Margin;
                // In all-core mode, the cache canvas sits 54 below the first core row's position
                // within the settings canvas.
                t.Top = CPUSettingCanvas.Margin.Top + Canvas.GetTop(CoreStrtxtblock[0]) + 54;
                CPUCacheCanvas.Margin = t;

                CPUGrid.Height = 300;
            }
            else
            {
                AllCoreStrtxtblock.Visibility = AllCoreRatiobox.Visibility = AllCoreRatioslider.Visibility = Visibility.Hidden;

                for (int i = 0; i < cpu.PCores; i++)
                {
                    CoreStrtxtblock[i].Visibility = CoreRatiobox[i].Visibility = CoreRatioslider[i].Visibility = Visibility.Visible;
                }

                CPUCacheCanvas.Margin = CPUCacheCanvasXY;
                CPUGrid.Height = CPUGridHeight;
            }
        }
        /// <summary>
        /// Clears the min, max, average and current power values and takes fresh readings.
        /// </summary>
        private void ResetMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The timer is stopped so its own tick cannot run between the reset and the two manual
            // ticks.
            PowerTimer.Stop();
            cpu.PowerMinVal = cpu.PowerMaxVal = cpu.PowerAvgVal = cpu.PowerVal = 0;
            FeatureSetting.PowerTimer_Reset();
            FeatureSetting.PowerTimer_Tick(null, null);
            // Thread.Sleep blocks the calling thread for 100 ms between the two manual readings.
            Thread.Sleep(100);
            FeatureSetting.PowerTimer_Tick(null, null);
            PowerTimer.Start();
        }


        /// <summary>
        /// Toggles power logging. The menu header always names the action the next click will take.
        /// </summary>
        private void LogMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Ispowerlogging)
            {
                Ispowerlogging = false;
                LogMenuItem.Header = "Log ON";
            }
            else
            {
                Ispowerlogging = true;
                LogMenuItem.Header = "Log OFF";
                // Each time logging is switched on, a new logger for Power.csv is created and the
                // CSV header row is written first.
                powerlog = new logDebug("Power.csv", false, false);
                powerlog.JustLog("Date,       Time,      Package Power(W),   Maximun, Average,");
            }
        }

        /// <summary>
        /// Places textblock2 directly to the right of textblock1 on the same top margin.
        /// </summary>
        private void JoinTextBlock(TextBlock textblock1, TextBlock textblock2)
        {
            // NaN width makes the first block size to its content. Measure with an unbounded size,
            // then Arrange and UpdateLayout, make ActualWidth reflect the current text before it
            // is used.
            textblock1.Width = double.NaN;
            textblock1.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            textblock1.Arrange(new Rect(textblock1.DesiredSize));
            textblock1.UpdateLayout();
            Thickness t = textblock2.Margin;
            t.Left = textblock1.Margin.Left + textblock1.ActualWidth;
            t.Top = textblock1.Margin.Top;
            textblock2.Margin = t;
            textblock2.UpdateLayout();
        }
        /// <summary>
        /// Appends a localized resource text, indented by two spaces and followed by a blank line.
        /// FindResource throws if the key is missing.
        /// </summary>
        private void AddHelpNote(string key)
        {
            HelpNoteStr.Inlines.Add("  " + FindResource(key).ToString());
            HelpNoteStr.Inlines.Add(new LineBreak());
            HelpNoteStr.Inlines.Add(new LineBreak());
        }
        /// <summary>
        /// Unlike AddHelpNote, this takes the text itself rather than a resource key and adds only
        /// one line break.
        /// </summary>
        public void AddHelpNoteForCPU(string key)
        {
            HelpNoteStr.Inlines.Add("  " + key);
            HelpNoteStr.Inlines.Add(new LineBreak());
        }
        #endregion
        public MyPage page()
        {
            return cpupage;
        }
        /// <summary>
        /// Reapplies every language-dependent text on the page and rebuilds the help note. It is
        /// called from Page_Loaded and can be called again when the language changes.
        /// </summary>
        public void Reload_MultiLanguage()
        {
            if (MainWindow.currentLanguage == "ja-JP")
            {
                CPUDefaultButton.FontSize = 13;
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 12;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 12;
                ScrollButton.FontSize = 13;
            }
            else if (MainWindow.currentLanguage == "ko-KR")
            {
                CPUDefaultButton.FontSize = 16;
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 13;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 13;
                ScrollButton.FontSize = 11;
            }
            else
            {
                CPUDefaultButton.FontSize = 16;
                MainWindow.MainWin.MainHelpLeftStr.FontSize = 13;
                MainWindow.MainWin.MainHelpRightStr.FontSize = 13;
                ScrollButton.FontSize = 13;
            }

            LANG_Auto = FindResource("Common_Auto").ToString();
            LANG_Warning = FindResource("Common_Warning").ToString();
            LANG_Yes = FindResource("Common_Yes").ToString();
            LANG_No = FindResource("Common_No").ToString();
            LANG_VoltageWarning_PopUpMsg = FindResource("Voltage_Warning").ToString();
            LANG_Pause = FindResource("Common_Pause").ToString();
            LANG_Resume = FindResource("Common_Resume").ToString();
            // The scroll button names the action it would take, so a running timer shows Pause.
            if(ScrollTimer.IsEnabled)
                ScrollButton.Content = LANG_Pause;
            else
                ScrollButton.Content = LANG_Resume;

            int selected;
            string ActiveCoreStr = FindResource("CPU_ActiveCores").ToString();
            string CoreStr = FindResource("CPU_Core").ToString();
            string MaxRatioStr = FindResource("CPU_MaxRatio").ToString();
            foreach (UIElement element in CPUSettingCanvas.Children)
            {
                if (element.GetType().Name == "TextBlock")
                {
                    TextBlock textblockchild = element as TextBlock;
                    // Labels are matched by name: the digits after "CoreStr" give the row number.
                    // For example, "CoreStr3" yields 3.
                    if (textblockchild.Name.Length >= 7 && textblockchild.Name.Substring(0, 7) == "CoreStr")
                    {
                        int corenumber = int.Parse(textblockchild.Name.Substring(7));
                        if (Features.SupportPerCoreMode || Features.IsPerCoreMode)
                        {
                            // {1,-2} left-aligns the core number in two characters so one- and
                            // two-digit numbers line up. A leading '*' already on the label is
                            // kept.
                            string st = string.Format("{0} {1,-2} {2}", CoreStr, corenumber, MaxRatioStr);
                            if (textblockchild.Text[0] == '*')
                                st = "*" + st;
                            textblockchild.Text = st;
                        }
                        else
                        {
                            textblockchild.Text = string.Format("{0} {1}", corenumber, ActiveCoreStr);
                            // Only English adds a plural "s" for counts above one, for example "2
                            // Active Cores".
                            if (corenumber > 1 && MainWindow.currentLanguage == "en-US")
                                textblockchild.Text += "s";
                        }
                    }
                    else if (textblockchild.Name.Length >= 15 && textblockchild.Name.Substring(0, 15) == "ECoreClusterStr")
                    {
                        // The digits after the 15-character prefix give the cluster number. The
                        // word "Cluster" is not localized.
                        int Clusternumber = int.Parse(textblockchild.Name.Substring(15));
                        string st = string.Format("{0} {1,-2} {2}", "Cluster", Clusternumber, MaxRatioStr);
                        textblockchild.Text = st;
                    }
                }
            }




            CPULoadButton.Tag = FindResource("Common_LoadTag").ToString();
            CPUSaveButton.Tag = FindResource("Common_SaveTag").ToString();
            CPUDefaultButton.Tag = FindResource("Common_BIOSDefaultTag").ToString();
            CPUApplyButton.Tag = FindResource("Common_ApplyTag").ToString();

            if (!Features.IsServerBoard)
            {
                // Each combo box has its handler detached while its items are replaced. This keeps
                // the replacement and the restored SelectedIndex from being handled as a user
                // change. The index is saved first because replacing the selected item can change
                // the selection.
                FastBoot_Box.SelectionChanged -= FastBoot_Box_SelectionChanged;
                selected = FastBoot_Box.SelectedIndex;
                FastBoot_Box.Items[0] = FindResource("Common_Disable");
                FastBoot_Box.Items[1] = FindResource("Common_Enable");
                FastBoot_Box.SelectedIndex = selected;
                FastBoot_Box.SelectionChanged += FastBoot_Box_SelectionChanged;

                TurboMode_Box.SelectionChanged -= TurboMode_Box_SelectionChanged;
                selected = TurboMode_Box.SelectedIndex;
                TurboMode_Box.Items[0] = FindResource("Common_Disable");
                TurboMode_Box.Items[1] = FindResource("Common_Enable");
                TurboMode_Box.SelectedIndex = selected;
                TurboMode_Box.SelectionChanged += TurboMode_Box_SelectionChanged;

                CPUWarningTemp_Box.SelectionChanged -= CPUWarningTemp_Box_SelectionChanged;
                selected = CPUWarningTemp_Box.SelectedIndex;
                CPUWarningTemp_Box.Items[0] = FindResource("Common_Disable");
                CPUWarningTemp_Box.SelectedIndex = selected;
                CPUWarningTemp_Box.SelectionChanged += CPUWarningTemp_Box_SelectionChanged;

                SpeedStep_Box.SelectionChanged -= SpeedStep_Box_SelectionChanged;
                selected = SpeedStep_Box.SelectedIndex;
                SpeedStep_Box.Items[0] = FindResource("Common_Disable");
                SpeedStep_Box.Items[1] = FindResource("Common_Enable");
                SpeedStep_Box.SelectedIndex = selected;
                SpeedStep_Box.SelectionChanged += SpeedStep_Box_SelectionChanged;

            }
            else if (Features.OCSupport)
            {

                // On server boards with overclocking support, the core count value is moved to sit
                // right after its label, whose width depends on the language.
                JoinTextBlock(CPUinfoCoresStr, CPUinfoCores);

                TurboMode_Box.SelectionChanged -= TurboMode_Box_SelectionChanged;
                selected = TurboMode_Box.SelectedIndex;
                TurboMode_Box.Items[0] = FindResource("Common_Disable");
                TurboMode_Box.Items[1] = FindResource("Common_Enable");
                TurboMode_Box.SelectedIndex = selected;
                TurboMode_Box.SelectionChanged += TurboMode_Box_SelectionChanged;

                SpeedStep_Box.SelectionChanged -= SpeedStep_Box_SelectionChanged;
                selected = SpeedStep_Box.SelectedIndex;
                SpeedStep_Box.Items[0] = FindResource("Common_Disable");
                SpeedStep_Box.Items[1] = FindResource("Common_Enable");
                SpeedStep_Box.SelectedIndex = selected;
                SpeedStep_Box.SelectionChanged += SpeedStep_Box_SelectionChanged;

                Profile_Box.SelectionChanged -= Profile_Box_SelectionChanged;
                selected = Profile_Box.SelectedIndex;
                Profile_Box.Items[0] = FindResource("Profile_NormalMode");
                Profile_Box.Items[1] = FindResource("Profile_OCMode");
                Profile_Box.SelectedIndex = selected;
                Profile_Box.SelectionChanged += Profile_Box_SelectionChanged;

                // Runs the profile handler once directly, with no sender or event arguments, for
                // the restored selection.
                Profile_Box_SelectionChanged(null, null);

                // Clearing the tags removes the tag texts set just above for these two buttons on
                // this board type.
                CPUApplyButton.Tag = CPUDefaultButton.Tag = null;

                if (Features.PlatformType != PlatformTypeCfg.StormPeakTR5)
                {
                    CPUDefaultButton.Content = FindResource("Common_Restore").ToString();
                }

                if (RatioSyncAdjustStr.Visibility == Visibility.Visible)
                {
                    RatioSyncAdjustStr.Text = FindResource("CPU_RatioSyncAdjust").ToString();
                }
            }

            ScrollViewRange_Box.SelectionChanged -= ScrollViewRange_Box_SelectionChanged;
            selected = ScrollViewRange_Box.SelectedIndex;
            ScrollViewRange_Box.Items[0] = FindResource("CPU_1min");
            ScrollViewRange_Box.Items[1] = FindResource("CPU_2min");
            ScrollViewRange_Box.Items[2] = FindResource("CPU_3min");
            ScrollViewRange_Box.SelectedIndex = selected;
            ScrollViewRange_Box.SelectionChanged += ScrollViewRange_Box_SelectionChanged;


            // A new help block is built on every reload, so notes from the previous language are
            // not kept. It is passed by reference, so the callee may replace it.
            HelpNoteStr = new TextBlock();
            HelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
            HelpNoteStr.TextWrapping = TextWrapping.Wrap;
            HelpNoteStr.FontSize = 13;
            HelpNoteStr.FontFamily = new FontFamily("Calibri");
            HelpNoteStr.HorizontalAlignment = HorizontalAlignment.Left;
            HelpNoteStr.VerticalAlignment = VerticalAlignment.Top;
            FeatureSetting.AddCPUPageHelpNote(ref HelpNoteStr);
            if (!Features.IsServerBoard || Features.OCSupport)
            {
                if (Features.FastBootSupport)
                {
                    AddHelpNote("CPU_FastBootHelp");
                }

                if (Features.OCSupport)
                {
                    if (!Features.IsServerBoard)
                    {
                        AddHelpNote("BCLK_Help");
                    }
                    if (!Features.SupportPerCoreMode)
                    {
                        if (Features.NewActiveCore)
                        {
                            AddHelpNote("CPU_AddSub");
                        }
                        else if (!IsPerCoreMode)
                        {
                            string ActiveCoresStr = FindResource("CPU_ActiveCores").ToString();
                            string GreaterHelp = FindResource("CPU_ActiveCoresGreaterHelp").ToString();
                            string LessHelp = FindResource("CPU_ActiveCoresLessHelp").ToString();

                            // One help entry is written for each visible slider named
                            // CoreRatioSlider followed by digits.
                            foreach (UIElement element in CPUSettingCanvas.Children)
                            {
                                string name = element.GetValue(FrameworkElement.NameProperty) as string;
                                string type = element.GetType().Name;
                                if (element.Visibility == Visibility.Visible && type == "Slider" && name.Length >= 15 && name.Substring(0, 15) == "CoreRatioSlider")
                                {
                                    // Slider suffixes start at 0, so adding 1 gives the
                                    // active-core count. For example, CoreRatioSlider2 describes 3
                                    // active cores.
                                    int CoreNumber = int.Parse(name.Substring(15)) + 1;
                                    if (CoreNumber > 1)
                                    {
                                        if (MainWindow.currentLanguage == "en-US")
                                            HelpNoteStr.Inlines.Add(string.Format("  {0} {1}s: {2}~{3}.", CoreNumber, ActiveCoresStr, (element as Slider).Minimum, (element as Slider).Maximum));
                                        else
                                            HelpNoteStr.Inlines.Add(string.Format("  {0} {1}: {2}~{3}.", CoreNumber, ActiveCoresStr, (element as Slider).Minimum, (element as Slider).Maximum));
                                        HelpNoteStr.Inlines.Add(new LineBreak());

                                        // The "less" text is formatted with the count and the
                                        // count minus one. In English the appended suffix makes
                                        // the second count plural only when it exceeds 1: count 3
                                        // gets "s.", and count 2 gets ".".
                                        string s = FindResource("CPU_ActiveCoresLessHelp").ToString();
                                        if (MainWindow.currentLanguage == "en-US")
                                        {
                                            if (CoreNumber > 2)
                                                s += "s.";
                                            else
                                                s += ".";
                                        }
                                        HelpNoteStr.Inlines.Add(string.Format(s, CoreNumber, CoreNumber - 1));
                                        HelpNoteStr.Inlines.Add(new LineBreak());
                                    }
                                    else
                                    {
                                        HelpNoteStr.Inlines.Add(string.Format("  {0} {1}: {2}~{3}.", CoreNumber, ActiveCoresStr, (element as Slider).Minimum, (element as Slider).Maximum));
                                        HelpNoteStr.Inlines.Add(new LineBreak());

                                        // The single-core entry uses the "greater" text, formatted
                                        // with the total core count.
                                        string s = FindResource("CPU_ActiveCoresGreaterHelp").ToString();
                                        HelpNoteStr.Inlines.Add(string.Format(s, cpu.Cores));
                                        HelpNoteStr.Inlines.Add(new LineBreak());
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // CPU-specific notes are added last, then the finished block is shown in the main
            // window's help area.
            cpu.AddCPUPageHelpNoteForCPU();
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;
        }


        /// <summary>
        /// Loads the language texts and help note, then gives focus to the grid.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Reload_MultiLanguage();
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;

            CPUGrid.Focus();
        }
        /// <summary>
        /// Only records the chosen index.
        /// </summary>
        private void FastBoot_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FastBoot = FastBoot_Box.SelectedIndex;
        }

        /// <summary>
        /// Draws a thin vertical cursor at the mouse x position, redrawing only when the position
        /// changes.
        /// </summary>
        private void ScrollPosCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            lock (mlock)
            {
                double pos = e.GetPosition(ScrollPosCanvas).X;
                if (ScrollPos != pos)
                {
                    ScrollPos = pos;
                    ScrollPosCanvas.Children.Clear();
                    Line line = new Line();
                    line.Stroke = new SolidColorBrush(Color.FromRgb(0x54, 0x54, 0x54));
                    line.StrokeThickness = 0.5;
                    line.X1 = ScrollPos;
                    line.Y1 = 0;
                    line.X2 = ScrollPos;
                    line.Y2 = ScrollPosCanvas.Height;
                    ScrollPosCanvas.Children.Add(line);
                    // While the chart is paused, the readout follows the cursor. With segment 10
                    // and the mouse at x = 125, the sample shown is (starti + 12) mod Maxframe.
                    // While the chart runs, DrawLog updates the readout on each tick instead.
                    if (!ScrollTimer.IsEnabled)
                    {
                        int n = ((starti + (int)(ScrollPos / segment)) % Maxframe);
                        try
                        {
                            ShowLog_str(n);
                        }
                        catch
                        {

                        }
                    }
                }
            }


        }

        /// <summary>
        /// Clearing OnScrollPicture makes the next DrawLog show the newest sample instead of the
        /// one under the cursor.
        /// </summary>
        private void ScrollPosCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            lock (mlock)
            {
                OnScrollPicture = false;
                ScrollPosCanvas.Children.Clear();
            }
        }

        private void ScrollPosCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            OnScrollPicture = true;
        }
        /// <summary>
        /// Adds one sample per tick, only while the CPU page is marked as running. Any exception
        /// from reading or drawing is swallowed.
        /// </summary>
        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            if (!MainMenu.Running[(int)MainMenu.MenuPage.CPU])
                return;
            try
            {
                endi = (endi + 1) % Maxframe;
                // A zero ratio falls back to the measured frequency. Otherwise the frequency is
                // BCLK times the ratio, truncated to whole MHz.
                if (MainWindow.MainWin.cpu.realRatio == 0)
                    CPUFrequencyLog[endi] = (int)MainWindow.MainWin.cpu.realCPUFrequency;
                else
                    CPUFrequencyLog[endi] = (int)(MainWindow.MainWin.cpu.BCLK * MainWindow.MainWin.cpu.realRatio);
                CPUTemperatureLog[endi] = sensor.TEMPERATURE_CPU;

                lock (mlock)
                {
                    // viewsize counts stored samples, capped at Maxframe. Until it reaches
                    // viewframe, the chart starts at slot 0.
                    viewsize++;
                    if (viewsize > Maxframe)
                        viewsize = Maxframe;
                    if (viewsize < viewframe)
                        starti = 0;
                    else
                    {
                        // The window holds viewframe points ending at endi. C# % keeps the sign,
                        // so a negative result is wrapped. For example, endi 5 with viewframe 60
                        // gives -54, then -54 + Maxframe.
                        starti = (endi - (viewframe - 1)) % Maxframe;
                        if (starti < 0)
                            starti += Maxframe;
                    }

                    DrawLog();
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// Redraws both enabled series from the circular logs, then updates the readout. Callers
        /// hold mlock.
        /// </summary>
        private void DrawLog()
        {
            ScrollCanvas.Children.Clear();
            if (CPUFrequencyScrollView)
            {
                int n = 0;

                // When starti < endi, each i draws a segment from sample i to sample i + 1, so
                // starti 10 and endi 14 give four segments. When starti == endi, nothing is drawn.
                if (starti < endi)
                {
                    for (int i = starti; i < endi; ++i)
                    {

                        Line line = new Line();
                        line.Stroke = CPUFrequencyColor;
                        line.StrokeThickness = CPUFrequencyThickness;
                        line.X1 = n * segment;
                        // Frequency is scaled so that 11320 MHz reaches the top edge and 0 reaches
                        // the bottom. For example, 5660 MHz lands at half height.
                        line.Y1 = ScrollCanvas.Height - CPUFrequencyLog[i] * ScrollCanvas.Height / 11320;
                        line.X2 = line.X1 + segment;
                        line.Y2 = ScrollCanvas.Height - CPUFrequencyLog[i + 1] * ScrollCanvas.Height / 11320;
                        ScrollCanvas.Children.Add(line);
                        ++n;
                    }
                }
                else if (starti > endi)
                {
                    // For a wrapped window, this draws up to slot 179, then a segment joining slot
                    // 179 to slot 0, then continues from slot 0 to endi. n keeps advancing the x
                    // position across the wrap.
                    for (int i = starti; i < 179; ++i)
                    {
                        Line line = new Line();
                        line.Stroke = CPUFrequencyColor;
                        line.StrokeThickness = CPUFrequencyThickness;
                        line.X1 = n * segment;
                        line.Y1 = ScrollCanvas.Height - CPUFrequencyLog[i] * ScrollCanvas.Height / 11320;
                        line.X2 = line.X1 + segment;
                        line.Y2 = ScrollCanvas.Height - CPUFrequencyLog[i + 1] * ScrollCanvas.Height / 11320;
                        ScrollCanvas.Children.Add(line);
                        ++n;
                    }
                    Line minline = new Line();
                    minline.Stroke = CPUFrequencyColor;
                    minline.StrokeThickness = CPUFrequencyThickness;
                    minline.X1 = n * segment;
                    minline.Y1 = ScrollCanvas.Height - CPUFrequencyLog[179] * ScrollCanvas.Height / 11320;
                    minline.X2 = minline.X1 + segment;
                    minline.Y2 = ScrollCanvas.Height - CPUFrequencyLog[0] * ScrollCanvas.Height / 11320;
                    ScrollCanvas.Children.Add(minline);
                    ++n;

                    for (int i = 0; i < endi; ++i)
                    {

                        Line line = new Line();
                        line.Stroke = CPUFrequencyColor;
                        line.StrokeThickness = CPUFrequencyThickness;
                        line.X1 = n * segment;
                        line.Y1 = ScrollCanvas.Height - CPUFrequencyLog[i] * ScrollCanvas.Height / 11320;
                        line.X2 = line.X1 + segment;
                        line.Y2 = ScrollCanvas.Height - CPUFrequencyLog[i + 1] * ScrollCanvas.Height / 11320;
                        ScrollCanvas.Children.Add(line);
                        ++n;
                    }
                }
            }

            if (CPUTemperatureScrollView)
            {
                int n = 0;
                if (starti < endi)
                {
                    for (int i = starti; i < endi; ++i)
                    {
                        Line line = new Line();
                        line.Stroke = CPUTemperatureColor;
                        line.StrokeThickness = CPUTemperatureThickness;
                        line.X1 = n * segment;
                        // Temperature is scaled so that 100 °C reaches the top edge, and 50 °C
                        // lands at half height.
                        line.Y1 = ScrollCanvas.Height - CPUTemperatureLog[i] * ScrollCanvas.Height / 100;
                        line.X2 = line.X1 + segment;
                        line.Y2 = ScrollCanvas.Height - CPUTemperatureLog[i + 1] * ScrollCanvas.Height / 100;
                        ScrollCanvas.Children.Add(line);
                        ++n;
                    }
                }
                else if (starti > endi)
                {
                    for (int i = starti; i < 179; ++i)
                    {
                        Line line = new Line();
                        line.Stroke = CPUTemperatureColor;
                        line.StrokeThickness = CPUTemperatureThickness;
                        line.X1 = n * segment;
                        line.Y1 = ScrollCanvas.Height - CPUTemperatureLog[i] * ScrollCanvas.Height / 100;
                        line.X2 = line.X1 + segment;
                        line.Y2 = ScrollCanvas.Height - CPUTemperatureLog[i + 1] * ScrollCanvas.Height / 100;
                        ScrollCanvas.Children.Add(line);
                        ++n;
                    }
                    Line minline = new Line();
                    minline.Stroke = CPUTemperatureColor;
                    minline.StrokeThickness = CPUTemperatureThickness;
                    minline.X1 = n * segment;
                    minline.Y1 = ScrollCanvas.Height - CPUTemperatureLog[179] * ScrollCanvas.Height / 100;
                    minline.X2 = minline.X1 + segment;
                    minline.Y2 = ScrollCanvas.Height - CPUTemperatureLog[0] * ScrollCanvas.Height / 100;
                    ScrollCanvas.Children.Add(minline);
                    ++n;

                    for (int i = 0; i < endi; ++i)
                    {
                        Line line = new Line();
                        line.Stroke = CPUTemperatureColor;
                        line.StrokeThickness = CPUTemperatureThickness;
                        line.X1 = n * segment;
                        line.Y1 = ScrollCanvas.Height - CPUTemperatureLog[i] * ScrollCanvas.Height / 100;
                        line.X2 = line.X1 + segment;
                        line.Y2 = ScrollCanvas.Height - CPUTemperatureLog[i + 1] * ScrollCanvas.Height / 100;
                        ScrollCanvas.Children.Add(line);
                        ++n;
                    }
                }
            }
            // Without the mouse over the chart, the readout shows the newest sample. Otherwise it
            // shows the sample under the cursor, found by the same index rule as in the mouse-move
            // handler.
            if (!OnScrollPicture)
            {
                try
                {
                    ShowLog_str(endi);
                }
                catch
                {

                }
            }
            else
            {
                int n = ((starti + (int)(ScrollPos / segment)) % Maxframe);
                try
                {
                    ShowLog_str(n);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// A stored 0 is shown as blank padding rather than a value, so empty slots show nothing.
        /// </summary>
        private void ShowLog_str(int index)
        {
            if (CPUFrequencyLog[index] != 0)
                CPUFrequencyLogStr.Text = CPUFrequencyLog[index].ToString() + "MHz";
            else
                CPUFrequencyLogStr.Text = "       ";
            if (CPUTemperatureLog[index] != 0)
                CPUTemperatureLogStr.Text = CPUTemperatureLog[index].ToString() + "°C";
            else
                CPUTemperatureLogStr.Text = "     ";
        }
        /// <summary>
        /// Index 0, 1 and 2 select 60, 120 and 180 samples. Each segment gets the canvas width
        /// divided by that count, so a 600-wide canvas at 60 samples gives 10 per segment.
        /// </summary>
        private void ScrollViewRange_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lock (mlock)
            {
                viewframe = (ScrollViewRange_Box.SelectedIndex + 1) * 60;
                segment = ScrollCanvas.Width / viewframe;
                // A paused chart is redrawn here at once. A running chart picks up the new scale
                // on its next tick.
                if (ScrollTimer != null && !ScrollTimer.IsEnabled)
                {
                    DrawLog();
                }
            }
        }
    }
}
