/*
 * Lays out the CPU page's controls in code. When overclocking is unsupported or OC_LOCK is set, it
 * hides the overclocking controls, shrinks the grid and restacks the CPU info and cache labels at
 * fixed spacings. In every case it then stacks the visible settings rows top-down and places the
 * scroll-range canvas under the last of them. Two small helpers build left/top margins and compare
 * values as integers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VellaTia.MiscLIB;
using VellaTia.HardwareFeatures;
using VellaTia.CPU;


namespace VellaTia
{
    /// <summary>
    /// CPUPage.xaml 的交互逻辑
    /// </summary>
    public partial class CPUPage : Page, MyPage
    {
        private void CPUFormRelayout()
        {
            Thickness margin;
            int pageSettingFirstTop = 6;
            int settingItemDis = 27;
            int js = 0;
            // Each row pairs a TextBlock label with its MyComboBox; the casts in the loops below
            // depend on that column order.
            object[,] vs = {
                { FastBootStr, FastBoot_Box },
                { SpeedStepStr, SpeedStep_Box },
                { TurboModeStr, TurboMode_Box} ,
                { ProfileStr, Profile_Box },
                { CPUWarningTempStr, CPUWarningTemp_Box },
                { ScrollViewRangeStr, ScrollViewRange_Box }
            };

            // OC_LOCK is only forced true here; when overclocking is supported it keeps whatever
            // value it already has.
            if (Features.OCSupport)
            {
                cpu.GetCPUitemsvalue();
            }
            else
                OC_LOCK = true;
            if (OC_LOCK)
            {
                MainWindow.MainWin.ProfileCanvas.IsEnabled = false;
                MainWindow.MainWin.ProfileCanvas.Visibility = Visibility.Hidden;
                CPULoadButton.Visibility = CPUSaveButton.Visibility = CPUDefaultButton.Visibility = CPUApplyButton.Visibility = Visibility.Hidden;
                TurboModeStr.Visibility = TurboMode_Box.Visibility = Visibility.Hidden;
                SpeedStepStr.Visibility = SpeedStep_Box.Visibility = Visibility.Hidden;
                CPUBCLKStr.IsEnabled = BCLKtextBox.IsEnabled = BCLKslider.IsEnabled = false;
                cpupage.CPUSettingCanvas.Visibility = Visibility.Hidden;
                cpupage.FastBootStr.Visibility = cpupage.FastBoot_Box.Visibility = Visibility.Hidden;
                // With the grid at 300, tailY becomes 300 - 146 = 154.
                CPUGrid.Height = 300;
                tailY = (int)(CPUGrid.Height) - 146;  //46 + 100

                double d = 25;
                // A width or height of NaN makes WPF size these text elements to their content.
                CPUinfoCoresStr.Background = CPUinfoCores.Background = CPUinfoThreadsStr.Background = CPUinfoThreads.Background = CPUinfoTDPStr.Background = CPUinfoTDP.Background = new SolidColorBrush(Colors.Transparent);
                CPUinfoCoresStr.Width = CPUinfoCores.Width = CPUinfoThreadsStr.Width = CPUinfoThreads.Width = CPUinfoTDPStr.Width = CPUinfoTDP.Width = Double.NaN;
                CPUinfoCoresStr.Height = CPUinfoCores.Height = CPUinfoThreadsStr.Height = CPUinfoThreads.Height = CPUinfoTDPStr.Height = CPUinfoTDP.Height = Double.NaN;
                CPUinfoCoresStr.HorizontalAlignment = CPUinfoThreadsStr.HorizontalAlignment = CPUinfoTDPStr.HorizontalAlignment = HorizontalAlignment.Left;
                // The cores label is moved to 9 left of the page's first column and raised by 2.
                margin = CPUinfoCoresStr.Margin; margin.Left = MainWindow.PageFirstLeft - 9; margin.Top -= 2; CPUinfoCoresStr.Margin = margin;
                margin = CPUinfoCores.Margin; margin.Left = 95; CPUinfoCores.Margin = margin;

                // The threads and TDP rows take their top from the cores value (not its label), so
                // each label lines up with its value, 25 and 50 below.
                margin = CPUinfoThreadsStr.Margin; margin.Left = CPUinfoCoresStr.Margin.Left + 3; margin.Top = CPUinfoCores.Margin.Top + d; CPUinfoThreadsStr.Margin = margin;
                margin = CPUinfoThreads.Margin; margin.Left = CPUinfoCores.Margin.Left + 3; margin.Top = CPUinfoCores.Margin.Top + d; CPUinfoThreads.Margin = margin;
                margin = CPUinfoTDPStr.Margin; margin.Left = CPUinfoCoresStr.Margin.Left + 3; margin.Top = CPUinfoCores.Margin.Top + d * 2; CPUinfoTDPStr.Margin = margin;
                margin = CPUinfoTDPStr.Margin; margin.Left = CPUinfoCores.Margin.Left + 3; margin.Top = CPUinfoCores.Margin.Top + d * 2; CPUinfoTDP.Margin = margin;

                double l = CacheStr.Margin.Top, each1 = 10, each2 = 90, each3 = 200, fontSize = 18;
                // Setting d to 20 here happens after the info rows are placed, so they keep 25
                // spacing; only the cache table is tightened. With LP_ECores, the L3 row sits at l
                // + 80 instead of l + 100, and the way column moves from 200 to 160.
                if (cpu.LP_ECores > 0)
                {
                    fontSize = 13; each3 = 160;
                    CacheL1DataWayStr.Width = CacheL1InstWayStr.Width = CacheL2WayStr.Width = 160;
                    d = 20;
                }
                CacheStr.FontSize = CacheL1Data.FontSize = CacheL1DataSizeStr.FontSize = CacheL1DataWayStr.FontSize = CacheL1Inst.FontSize = CacheL1InstSizeStr.FontSize = CacheL1InstWayStr.FontSize = CacheL2.FontSize = CacheL2SizeStr.FontSize = CacheL2WayStr.FontSize = CacheL3.FontSize = CacheL3SizeStr.FontSize = CacheL3WayStr.FontSize = fontSize;

                CacheStr.Margin = SetMargin(each1, l);
                CacheL1Data.Margin = SetMargin(each1, l + d); CacheL1DataSizeStr.Margin = SetMargin(each2, l + d); CacheL1DataWayStr.Margin = SetMargin(each3, l + d);
                CacheL1Inst.Margin = SetMargin(each1, l + d * 2); CacheL1InstSizeStr.Margin = SetMargin(each2, l + d * 2); CacheL1InstWayStr.Margin = SetMargin(each3, l + d * 2);
                CacheL2.Margin = SetMargin(each1, l + d * 3); CacheL2SizeStr.Margin = SetMargin(each2, l + d * 3); CacheL2WayStr.Margin = SetMargin(each3, l + d * 3);
                CacheL3.Margin = SetMargin(each1, l + d * 4); CacheL3SizeStr.Margin = SetMargin(each2, l + d * 4); CacheL3WayStr.Margin = SetMargin(each3, l + d * 4);
                CacheStr.Height = CacheL1Data.Height = CacheL1DataSizeStr.Height = CacheL1DataWayStr.Height = CacheL1Inst.Height = CacheL1InstSizeStr.Height = CacheL1InstWayStr.Height = CacheL2.Height = CacheL2SizeStr.Height = CacheL2WayStr.Height = CacheL3.Height = CacheL3SizeStr.Height = CacheL3WayStr.Height = 21;

            }
            for (int i = 0; i < vs.GetLength(0); i++)
                if ((vs[i, 0] as System.Windows.Controls.TextBlock).Visibility == Visibility.Visible)
                    js++;
            int p = 0;
            // Visible rows get consecutive slots 27 apart from top 6, skipping hidden ones. With
            // FastBoot, SpeedStep and TurboMode hidden, the remaining three land at 6, 33 and 60.
            // A second-column entry that is not a MyComboBox gives a null t2 and throws.
            for (int i = 0; i < vs.GetLength(0); i++)
            {
                TextBlock t1 = vs[i, 0] as TextBlock;
                MyComboBox t2 = vs[i, 1] as MyComboBox;
                if (t1.Visibility == Visibility.Visible)
                {
                    margin = t1.Margin;
                    margin.Top = pageSettingFirstTop + (p) * settingItemDis;
                    t1.Margin = margin;
                    margin = t2.Margin;
                    margin.Top = pageSettingFirstTop + (p) * settingItemDis;
                    t2.Margin = margin;
                    p++;
                }
            }
            // The canvas takes the next free slot; in the example above p is 3, so its top is 6 +
            // 3 * 27 = 87.
            margin = ScrollViewRangeCanvas.Margin;
            margin.Top = pageSettingFirstTop + (p) * settingItemDis;
            ScrollViewRangeCanvas.Margin = margin;
        }

        /// <summary>
        /// Right and bottom are always zero, so only left and top offsets apply.
        /// </summary>
        private Thickness SetMargin(double left, double top)
        {
            Thickness t = new Thickness(left, top, 0, 0);
            return t;
        }

        /// <summary>
        /// Both values go through ToString and int.TryParse; a failed parse leaves 0, so "abc"
        /// equals "0", while "12" and 12 are equal. A null argument throws on ToString.
        /// </summary>
        bool IntEqual(object objA, object objB)
        {
            int a = 0, b = 0;
            int.TryParse(objA.ToString(), out a);
            int.TryParse(objB.ToString(), out b);
            if (a == b) return true;
            else
                return false;
        }
    }
}
