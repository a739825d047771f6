/*
 * Shows the processor brand string, a rolling CPU-utilization graph, and the current clock setting
 * with its gain over default, and offers three one-click profiles. Each profile works by setting
 * the controls on CPUPage.cpupage and calling its CPUApplyButton_Click, so that page must exist
 * and be initialized first. A 750 ms timer refreshes the graph and readouts and enables or
 * disables the buttons. Auto-tuning raises the core ratio one step at a time up to two above the
 * default, running a stress test after each step. A second click of the same button asks the run
 * to stop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Documents;
using System.Threading;
using System.Windows.Interop;
using VellaTia.HardwareFeatures;
using VellaTia.CPU;
using System.Threading.Tasks;

namespace VellaTia
{
    public partial class ProfilePage : Page, MyPage
    {
        /// <summary>
        /// Set in the constructor before the feature check, so it points at the page even when
        /// overclocking is unsupported; page() returns it.
        /// </summary>
        public static ProfilePage profilepage;
        /// <summary>
        /// True while the auto-tuning loop runs. It stops the timer from re-enabling the profile
        /// buttons and turns a busy-time click of AutoTuningButton into a stop request.
        /// </summary>
        public bool TuningProgressing = false;
        /// <summary>
        /// Raised by that stop request and read only after a tuning step's stress run completes,
        /// then reset, so the current step always finishes first.
        /// </summary>
        public bool StopTuningProgressing = false;
        private DispatcherTimer timer1;
        private PerformanceCounter cpuUsage;
        /// <summary>
        /// Number of samples kept for the graph; at one sample per 750 ms tick the graph spans 45
        /// seconds.
        /// </summary>
        private const int Maxframe = 60;
        private List<double> CPUUtilizationLog = new List<double>();
        /// <summary>
        /// Horizontal pixels per sample, set in the constructor from the canvas width.
        /// </summary>
        private double segment = 0;
        MsgDialog warningDialog;

        TextBlock HelpNoteStr;
        string LANG_Warning;
        string LANG_Yes;
        string LANG_No;
        string LANG_AutoTuningPopUp1;
        string LANG_AutoTuningPopUp2;
        string LANG_AutoTuningPopUp3;
        string LANG_AutoTuning;
        string LANG_StopTuning;

        VellaTia.CPU.CPU cpu;
        int viewsize = 0;

        public ProfilePage()
        {
            ProfilePage.profilepage = this;
            // Without overclocking support the constructor returns before InitializeComponent, so
            // cpu, cpuUsage and timer1 stay null and the timer never runs.
            if (Features.OCSupport == false)
                return;
            cpu = MainWindow.MainWin.cpu;
            InitializeComponent();
            progressBar.Visibility = Visibility.Hidden;
            progressStr.Visibility = Visibility.Hidden;
            TuningSpeedStr.Text = "";
            TuningSpeedUpStr.Text = "";
            CPUutilizationStr.Text = "";

            byte[] CPUID0_0 = new byte[16];
            byte[] CPUID0_1 = new byte[16];
            byte[] CPUID0_2 = new byte[16];
            // CPUID leaves 0x80000002 to 0x80000004 each return 16 bytes of the processor brand
            // string. Joining the three, with trailing NUL padding removed from each, gives the
            // full name of up to 48 characters.
            CPUID0_0 = WinIO.callCPUID(0x80000002);
            CPUID0_1 = WinIO.callCPUID(0x80000003);
            CPUID0_2 = WinIO.callCPUID(0x80000004);
            CPUDefaultStr.Text = Encoding.UTF8.GetString(CPUID0_0).TrimEnd('\0') +
                                 Encoding.UTF8.GetString(CPUID0_1).TrimEnd('\0') +
                                 Encoding.UTF8.GetString(CPUID0_2).TrimEnd('\0');

            try
            {
                // This constructor throws when the system's performance counter data is
                // unavailable.
                cpuUsage = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            }
            catch
            {
                // "lodctr /r" rebuilds the performance counter registry settings, and the page
                // waits up to 6 seconds for it. cpuUsage stays null here, so every later
                // InfoUpdate call ends in its catch block without updating anything.
                ProcessStartInfo info = new ProcessStartInfo("lodctr");
                info.Arguments = "/r";

                using (Process process = new Process())
                {
                    process.StartInfo = info;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.Verb = "runas";
                    process.Start();

                    process.WaitForExit(6000);
                }
            }

            // Draws a dashed grid line every 20 pixels, starting one pixel above the bottom edge
            // and stopping before the top. A 100-pixel-high canvas gets lines at y = 99, 79, 59,
            // 39 and 19.
            for (int i = (int)pictureCanvas.Height - 1; i > 0; i -= 20)
            {
                Line line = new Line();
                line.Stroke = new SolidColorBrush(Color.FromRgb(64, 64, 64));
                line.StrokeThickness = 1;
                line.StrokeDashArray = new DoubleCollection { 3, 1, 1, 1 };
                line.X1 = 0;
                line.Y1 = i;
                line.X2 = (int)pictureCanvas.Width - 1;
                line.Y2 = i;
                pictureCanvasBackground.Children.Add(line);
            }

            // For a 300-pixel-wide canvas this is 5 pixels per sample, so 60 samples fill the
            // width.
            segment = pictureCanvas.Width / Maxframe;

            // Send is the highest dispatcher priority, so ticks run ahead of other queued UI work.
            timer1 = new DispatcherTimer(DispatcherPriority.Send);
            timer1.Interval = TimeSpan.FromMilliseconds(750);
            timer1.Tick += timer1_Tick;
            timer1.Start();
        }

        private void InfoUpdate()
        {
            try
            {
                // A rate counter such as % Processor Time returns 0 on its first NextValue call,
                // so the first graph point reads 0%.
                double CPUUtilization = cpuUsage.NextValue();
                CPUUtilizationLog.Add(CPUUtilization);
                // Keeps a sliding window of the latest Maxframe samples by dropping the oldest.
                if (CPUUtilizationLog.Count > Maxframe)
                    CPUUtilizationLog.RemoveAt(0);
                viewsize = CPUUtilizationLog.Count;

                pictureCanvas.Children.Clear();
                // Redraws the whole graph each tick with one line per consecutive pair of samples,
                // so nothing shows until there are at least two samples.
                for (int i = 1; i < viewsize; i++)
                {
                    Line line = new Line();
                    line.Stroke = new SolidColorBrush(Colors.LightGray);
                    line.StrokeThickness = 2;
                    line.X1 = segment * (i - 1);
                    // Maps 0–100% onto the canvas height with 0% at the bottom; on a 100-pixel
                    // canvas a 25% sample lands at y = 75.
                    line.Y1 = pictureCanvas.Height - CPUUtilizationLog[i - 1] * pictureCanvas.Height / 100.0;
                    line.X2 = line.X1 + segment;
                    line.Y2 = pictureCanvas.Height - CPUUtilizationLog[i] * pictureCanvas.Height / 100.0;
                    pictureCanvas.Children.Add(line);
                }

                uint max;
                // With turbo mode 1, the first core's ratio is shown as the multiplier; otherwise
                // the maximum non-turbo ratio is.
                if (cpu.turbomode == 1)
                    max = cpu.CoreRatio[0];
                else
                    max = cpu.MAX_NON_TURBO_LIM_RATIO;
                // A BCLKBIOSsetting of 100 with ratio 52 displays as "100.00 x52".
                TuningSpeedStr.Text = String.Format("{0:000.00} x{1}", cpu.BCLKBIOSsetting, max);

                double percentage;
                // Gain of the current clock × multiplier over the default clock × maximum
                // non-turbo ratio. With default 100 × 36 and current 100 × 52 this is 5200 × 100 /
                // 3600 − 100 ≈ 44.44%.
                percentage = ((cpu.BCLKBIOSsetting * max) * 100.0) / (cpu.defaultBCLKBIOSsetting * cpu.MAX_NON_TURBO_LIM_RATIO) - 100.0;
                TuningSpeedUpStr.Text = String.Format("{0:0.00}%", percentage);

                // Rounds half away from zero, so 12.5 shows as 13%.
                CPUutilizationStr.Text = String.Format("{0}%", Math.Round(CPUUtilization, 0, MidpointRounding.AwayFromZero));
            }
            catch { }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Does nothing while the Profile entry of MainMenu.Running is false, so the graph and
            // buttons are not refreshed then.
            if (MainMenu.Running[(int)MainMenu.MenuPage.Profile] == false)
                return;

            // Index 0 in either CPUPage combo box disables the OC and auto-tuning profiles. The
            // other branch re-enables them only when no tuning run is in progress.
            if ((CPUPage.cpupage.SpeedStep_Box.SelectedIndex == 0) || (CPUPage.cpupage.TurboMode_Box.SelectedIndex == 0))
            {
                OCModeButton.IsEnabled = false;
                AutoTuningButton.IsEnabled = false;
            }
            else
            {
                if (TuningProgressing == false)
                {
                    OCModeButton.IsEnabled = true;
                    AutoTuningButton.IsEnabled = true;
                }
            }

            InfoUpdate();

            if (TuningProgressing == true)
            {
                // Progress comes from the static ProgressStatus of the stress test that
                // AutoTuningTask runs.
                progressBar.Value = CPUStress_FannkuchRedux.ProgressStatus;
                progressStr.Text = CPUStress_FannkuchRedux.ProgressStatus.ToString() + "%";
            }

            // NormalModeButton, disabled when tuning starts, is re-enabled only here, once the
            // main window reports no busy thread.
            if (MainWindow.MainWin.ThreadBusy() == false)
            {
                NormalModeButton.IsEnabled = true;
            }
        }

        public void AddHelpNote(string key)
        {
            // FindResource throws when the key is missing. Each note is indented by two spaces and
            // followed by a blank line.
            HelpNoteStr.Inlines.Add("  " + this.FindResource(key).ToString());
            HelpNoteStr.Inlines.Add(new LineBreak());
            HelpNoteStr.Inlines.Add(new LineBreak());
        }

        public void Reload_MultiLanguage()
        {
            NormalModeButton.Content = this.FindResource("Profile_NormalMode");
            OCModeButton.Content = this.FindResource("Profile_OCMode");
            // Tag "1" marks the idle state and any other value the running state;
            // AutoTuningButton_Click sets it to 0 or 1.
            if (AutoTuningButton.Tag.ToString() == "1")
                AutoTuningButton.Content = this.FindResource("Profile_AutoTuning");
            else
                AutoTuningButton.Content = this.FindResource("Profile_StopTuning");
            // These strings are cached for the auto-tuning confirmation dialog, so the dialog
            // follows the language in effect at the last reload.
            LANG_Warning = this.FindResource("Common_Warning").ToString();
            LANG_Yes = this.FindResource("Common_Yes").ToString();
            LANG_No = this.FindResource("Common_No").ToString();
            LANG_AutoTuningPopUp1 = this.FindResource("Profile_AutoTuningPopUp1").ToString();
            LANG_AutoTuningPopUp2 = this.FindResource("Profile_AutoTuningPopUp2").ToString();
            LANG_AutoTuningPopUp3 = this.FindResource("Profile_AutoTuningPopUp3").ToString();
            LANG_AutoTuning = this.FindResource("Profile_AutoTuning").ToString();
            LANG_StopTuning = this.FindResource("Profile_StopTuning").ToString();

            // A new TextBlock is built on every reload, replacing the help panel's content rather
            // than appending to the previous notes.
            HelpNoteStr = new TextBlock();
            HelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
            HelpNoteStr.TextWrapping = TextWrapping.Wrap;
            HelpNoteStr.FontSize = 13;
            HelpNoteStr.FontFamily = new System.Windows.Media.FontFamily("Calibri");
            HelpNoteStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            HelpNoteStr.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            AddHelpNote("Profile_AutoTuningHelp");
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing both the drawn lines and the sample log makes every visit start a fresh
            // graph.
            pictureCanvas.Children.Clear();
            Reload_MultiLanguage();
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;
            CPUUtilizationLog.Clear();
        }

        /// <summary>
        /// True when the first cores entries of both arrays match pairwise, and also when cores is
        /// 0. Both arrays need at least cores entries, or indexing throws.
        /// </summary>
        private bool CompareEachRatio(uint[] ratio1, uint[] ratio2, int cores)
        {
            bool Eqcompare = true;
            for (int i = 0; i < cores; i++)
            {
                if (ratio1[i] != ratio2[i])
                {
                    Eqcompare = false; break;
                }
            }
            return Eqcompare;
        }

        /// <summary>
        /// True when each of the first cores entries equals ratio2; used to detect that every core
        /// already runs at one shared target ratio.
        /// </summary>
        private bool CompareMaxRatio(uint[] ratio1, uint ratio2, int cores)
        {
            bool Eqcompare = true;
            for (int i = 0; i < cores; i++)
            {
                if (ratio1[i] != ratio2)
                {
                    Eqcompare = false; break;
                }
            }
            return Eqcompare;
        }

        public MyPage page()
        {
            // Returns the most recently constructed page, which is not necessarily this object.
            return (MyPage)profilepage;
        }

        private void NormalModeButton_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.MainWin.ThreadBusy() == false)
            {
                try
                {
                    // Index 1 in both combo boxes is the state the timer treats as enabling the OC
                    // profiles. The default power limits, clock and every core's default maximum
                    // ratio are then loaded into the CPUPage controls.
                    CPUPage.cpupage.SpeedStep_Box.SelectedIndex = 1;
                    CPUPage.cpupage.TurboMode_Box.SelectedIndex = 1;
                    Features.FeatureSetting.LoadPowerLimitDefaultSetting();
                    CPUPage.cpupage.BCLKslider.Value = cpu.defaultBCLKBIOSsetting;
                    for (int i = 0; i < cpu.PCores; i++)
                        CPUPage.cpupage.CoreRatioslider[i].Value = (int)cpu.defaultCoreRatioMax[i];
                    for (int i = 0; i < cpu.ECoresClusters; i++)
                        CPUPage.cpupage.ECoreClusterRatioslider[i].Value = (int)cpu.defaultECoreClusterRatioMax[i];

                    // The check reads the cpu object's current values, not the sliders, so the
                    // apply is skipped only when those already equal the defaults. The sliders
                    // keep the values just set either way.
                    if ((CPUPage.cpupage.SpeedStep_Box.SelectedIndex == 1) &&
                        (CPUPage.cpupage.TurboMode_Box.SelectedIndex == 1) &&
                        (cpu.BCLKsetting == cpu.defaultBCLKBIOSsetting) &&
                        (CompareEachRatio(cpu.CoreRatio, cpu.defaultCoreRatioMax, (int)cpu.PCores) &&
                        CompareEachRatio(cpu.ECoreClusterRatio, cpu.defaultECoreClusterRatioMax, (int)cpu.ECoresClusters)))
                    {
                        ProfileCanvas.Focus();
                        return;
                    }

                    // Passes the button itself as sender, while the other profiles pass the string
                    // "NoReboot".
                    CPUPage.cpupage.CPUApplyButton_Click(sender, e);
                }
                catch { }
                // Focus returns to the canvas after an apply or a swallowed exception.
                ProfileCanvas.Focus();
            }
        }

        private void OCModeButton_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.MainWin.ThreadBusy() == false)
            {
                try
                {
                    CPUPage.cpupage.SpeedStep_Box.SelectedIndex = 1;
                    CPUPage.cpupage.TurboMode_Box.SelectedIndex = 1;
                    CPUPage.cpupage.BCLKslider.Value = cpu.defaultBCLKBIOSsetting;
                    // Every P-core gets one step above the first core's default maximum, e.g. 50
                    // becomes 51. Every E-core cluster likewise gets one above the first cluster's
                    // default.
                    for (int i = 0; i < cpu.PCores; i++)
                        CPUPage.cpupage.CoreRatioslider[i].Value = (int)(cpu.defaultCoreRatioMax[0] + 1);
                    for (int i = 0; i < cpu.ECoresClusters; i++)
                        CPUPage.cpupage.ECoreClusterRatioslider[i].Value = (int)(cpu.defaultECoreClusterRatioMax[0] + 1);

                    // Skips the apply when every P-core and E-core cluster ratio already equals
                    // those targets at the default clock.
                    if ((CPUPage.cpupage.SpeedStep_Box.SelectedIndex == 1) &&
                        (CPUPage.cpupage.TurboMode_Box.SelectedIndex == 1) && 
                        (cpu.BCLKsetting == cpu.defaultBCLKBIOSsetting) &&
                        (CompareMaxRatio(cpu.CoreRatio, cpu.defaultCoreRatioMax[0] + 1, (int)cpu.PCores)) &&
                        (CompareMaxRatio(cpu.ECoreClusterRatio, cpu.defaultECoreClusterRatioMax[0] + 1, (int)cpu.ECoresClusters)))
                    {
                        ProfileCanvas.Focus();
                        return;
                    }

                    CPUPage.cpupage.CPUApplyButton_Click("NoReboot", e);
                }
                catch { }
                ProfileCanvas.Focus();
            }
        }

        /// <summary>
        /// Runs on the thread pool so the awaiting click handler keeps the UI responsive. It first
        /// polls every 100 ms until CPUPage's CPUApplying flag clears. It then runs the stress test
        /// with argument 12 on a lowest-priority thread, waits for it, and pauses 7 seconds before
        /// returning to the loop's next step.
        /// </summary>
        private Task AutoTuningTask()
        {
            return Task.Run(() =>
            {
                while (CPUPage.cpupage.CPUApplying == true)
                    Thread.Sleep(100);

                Thread t1 = new Thread(new ParameterizedThreadStart((obj) =>
                {
                    CPUStress_FannkuchRedux.RunStress(12);
                })) { Priority = ThreadPriority.Lowest };
                t1.SetApartmentState(ApartmentState.MTA);
                // A background thread does not keep the process alive if the application exits
                // during the stress run.
                t1.IsBackground = true;
                t1.Start();
                t1.Join();

                Thread.Sleep(7000);
            });
        }

        private async void AutoTuningButton_Click(object sender, RoutedEventArgs e)
        {
            // Only an idle main window starts a run; when busy, the else branch turns this click
            // into a stop request.
            if (MainWindow.MainWin.ThreadBusy() == false)
            {
                ProfileCanvas.Focus();
                var MsgWin = MainWindow.MainWin as Window;

                warningDialog = new MsgDialog("Warning", MsgWin);   //sub window
                warningDialog.Width = 585;
                warningDialog.Height = 240;
                warningDialog.ContextString.FontStyle = FontStyles.Normal;
                warningDialog.ContextString.FontFamily = new System.Windows.Media.FontFamily("Calibri");
                warningDialog.ContextString.FontSize = 16;
                warningDialog.Title = LANG_Warning;
                warningDialog.Yes_button.Content = LANG_Yes;
                warningDialog.No_button.Content = LANG_No;
                warningDialog.ContextString.Inlines.Add("    " + LANG_AutoTuningPopUp1);
                warningDialog.ContextString.Inlines.Add(new LineBreak());
                warningDialog.ContextString.Inlines.Add("    " + LANG_AutoTuningPopUp2);
                warningDialog.ContextString.Inlines.Add(new LineBreak());
                warningDialog.ContextString.Inlines.Add("    " + LANG_AutoTuningPopUp3);
                warningDialog.Yes_button.TabIndex = 1;
                warningDialog.No_button.TabIndex = 2;
                warningDialog.DisplayCenter();

                if (warningDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                    return;

                // Disables the main window and the other two profiles for the whole run; Tag 0
                // switches this button into its stop role.
                MainWindow.MainWin.MakeMainWindowONOFF(false);
                NormalModeButton.IsEnabled = false;
                OCModeButton.IsEnabled = false;
                AutoTuningButton.Content = LANG_StopTuning;
                AutoTuningButton.Tag = 0;

                progressBar.Visibility = Visibility.Visible;
                progressBar.Value = 0;
                progressStr.Visibility = Visibility.Visible;
                progressStr.Text = "0%";
                TuningProgressing = true;

                // The target is two ratio steps above the first core's default maximum, e.g. 50
                // gives 52.
                uint StartRatio = cpu.defaultCoreRatioMax[0];
                uint TargetRatio = cpu.defaultCoreRatioMax[0] + (uint)2;
                bool Eqcompare = true;
                // Eqcompare records whether every P-core currently runs at the same ratio.
                for (int i = 0; i < (cpu.PCores - 1); i++)
                {
                    if (cpu.CoreRatio[i] != cpu.CoreRatio[i + 1])
                    {
                        Eqcompare = false; break;
                    }
                }

                // With default 50 and all cores at 50, the loop steps through 51 and 52. With all
                // cores at 52, StartRatio becomes 53 and no step runs. Above 52, tuning is skipped
                // entirely.
                if (cpu.CoreRatio[0] <= TargetRatio)   // run Auto-Tuning
                {
                    if (cpu.CoreRatio[0] > StartRatio)
                        StartRatio = cpu.CoreRatio[0];
                    if (Eqcompare == true)
                        StartRatio++;

                    for (uint i = StartRatio; i <= TargetRatio; i++)
                    {
                        // CPUApplying is raised around the apply call, and AutoTuningTask waits
                        // for it to be clear before stressing.
                        CPUPage.cpupage.CPUApplying = true;
                        CPUPage.cpupage.BCLKslider.Value = cpu.defaultBCLKBIOSsetting;
                        for (int k = 0; k < cpu.PCores; k++)
                        {
                            CPUPage.cpupage.CoreRatioslider[k].Value = (int)i;
                        }
                        for (int k = 0; k < cpu.ECoresClusters; k++)
                        { 
                            // E-core clusters move by the same number of steps as the P-cores;
                            // with P default 50, E default 40 and i = 51 they get 41. StartRatio
                            // never falls below the P default, so the unsigned subtraction cannot
                            // underflow.
                            CPUPage.cpupage.ECoreClusterRatioslider[k].Value = (int)(cpu.defaultECoreClusterRatioMax[0] + (i - cpu.defaultCoreRatioMax[0]));
                        }
                        CPUPage.cpupage.CPUApplyButton_Click("NoReboot", e);
                        CPUPage.cpupage.CPUApplying = false;

                        // The stress run and 7-second pause happen off the UI thread, and the stop
                        // flag is checked only after they complete.
                        await AutoTuningTask();
                        if (StopTuningProgressing == true)
                        {
                            StopTuningProgressing = false;
                            break;
                        }
                    }
                }
                // Restores the idle UI. The OC and auto-tuning buttons come back on the next timer
                // tick once TuningProgressing is false, and NormalModeButton once the main window
                // is no longer busy.
                progressStr.Visibility = Visibility.Hidden;
                progressBar.Visibility = Visibility.Hidden;
                AutoTuningButton.Content = LANG_AutoTuning;
                AutoTuningButton.Tag = 1;
                ProfileCanvas.Focus();
                MainWindow.MainWin.MakeMainWindowONOFF(true);
                TuningProgressing = false;
            }
            else
            {
                if (TuningProgressing == true)
                {
                    // The button stays disabled until a timer tick re-enables it after the run
                    // ends.
                    AutoTuningButton.IsEnabled = false;
                    StopTuningProgressing = true;
                }
            }
        }
    }
}
