/*
 * Code-behind for a WPF page that edits CPU settings and applies them to the hardware. The
 * constructor takes the shared sensor and cpu objects from MainWindow.MainWin and binds the BCLK
 * text box to its slider. Key handlers limit what can be typed into numeric boxes and restore the
 * text saved in tempstr on focus. Clicking Apply may ask for confirmation, sets CPUApplying,
 * disables the main grid and awaits OCTask. OCTask reads UI values, then writes speed step, turbo,
 * BCLK, fast boot, power limits and per-platform core ratios on a background task. timer1 polls
 * CPUApplying and re-enables the UI once it is false.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using VellaTia.CPU;
using VellaTia.HardwareFeatures;
using VellaTia.MiscLIB;
using VellaTia.Sensor;

namespace VellaTia
{
public partial class CPUPage : Page, MyPage
{
    /// <summary>
    /// Static handle to the most recently constructed page, assigned first in the constructor so
    /// other code can reach it before initialisation finishes.
    /// </summary>
    public static CPUPage cpupage;

    /// <summary>
    /// Set true by CPUApplyButton_Click and cleared by every exit path of OCTask; timer1_Tick polls
    /// it to decide when to unlock the UI.
    /// </summary>
    public bool CPUApplying;

    private int pwr_unit;

    internal int TDP;

    private int cores;

    private int threads;

    private const int WarningTemperature = 45;

    internal int ProfileSelectedIndex;

    public int CPUWarningTemp;

    /// <summary>
    /// Ratio per core index as edited in the UI; OCTask compares it with cpu.CoreRatio and copies
    /// changed entries back once they are written.
    /// </summary>
    public uint[] CoreRatioChanged;

    public uint[] ECoreClusterRatioChanged;

    /// <summary>
    /// Packed 64-bit ratio word built in OCTask, one byte per group, written as low and high 32-bit
    /// halves.
    /// </summary>
    public ulong CoreRatioMSR1AD;

    /// <summary>
    /// Companion packed word holding a core count per byte, built alongside CoreRatioMSR1AD.
    /// </summary>
    public ulong CoreRatioMSR1AE;

    private bool IsCoreRatioDefault;

    internal bool OC_LOCK;

    private double segment;

    private bool OnScrollPicture;

    private DispatcherTimer ScrollTimer;

    private const int Maxframe = 180;

    private SolidColorBrush CPUFrequencyColor;

    private double CPUFrequencyThickness;

    private SolidColorBrush CPUTemperatureColor;

    private double CPUTemperatureThickness;

    private int viewframe;

    private Sensor.Sensor sensor;

    private CPU.CPU cpu;

    private DispatcherTimer timer1;

    private DispatcherTimer PowerTimer;

    private ContextMenu PowerContextMenu;

    private MenuItem ResetMenuItem;

    private MenuItem LogMenuItem;

    public bool Ispowerlogging;

    public logDebug powerlog;

    private bool ShowWarningMessageBoxOnce;

    private MsgDialog warningDialog;

    private string LANG_Warning;

    private string LANG_Yes;

    private string LANG_No;

    private string LANG_VoltageWarning_PopUpMsg;

    public string LANG_Auto;

    private string LANG_Pause;

    private string LANG_Resume;

    public TextBlock HelpNoteStr;

    internal MiscLIB.CoreControlComboBox[,] CoreButton;

    internal TextBlock[] CoreStrtxtblock;

    internal TextBlock[] ECoreClusterStrtxtblock;

    private TextBox[] CoreRatiobox;

    private TextBox[] ECoreClusterRatiobox;

    public Slider[] CoreRatioslider;

    public Slider[] ECoreClusterRatioslider;

    private TextBlock[] CoreActtxtblock;

    private int CoreStrTop = 59;

    private TextBlock GroupCoreStr;

    internal MyComboBox GroupCoreBox;

    private TextBlock AllCoreStrtxtblock;

    private TextBox AllCoreRatiobox;

    private Slider AllCoreRatioslider;

    private double tailY;

    private double CPUGridHeight;

    private Thickness CPUCacheCanvasXY;

    public uint AllCoreRatioChanged;

    internal int GroupCoreBoxSelectedIndex;

    private CoreRatioConverter0 rtconverter0 = new CoreRatioConverter0();

    private CoreRatioConverter1 rtconverter1 = new CoreRatioConverter1();

    private CoreRatioConverter2 rtconverter2 = new CoreRatioConverter2();

    private CoreActConverter coreactconverter = new CoreActConverter();

    private CoreFrequencyConverter corefrequencyconverter = new CoreFrequencyConverter();

    private EffectiveFrequencyConverter effectivefrequencyconverter = new EffectiveFrequencyConverter();

    /// <summary>
    /// Text captured when a text box gets focus; Escape or an unparsable Return puts it back.
    /// </summary>
    private string tempstr;

    private int starti;

    private int endi = -1;

    /// <summary>
    /// Both history buffers hold 180 samples, the same number as Maxframe.
    /// </summary>
    private double[] CPUFrequencyLog = new double[180];

    private double[] CPUTemperatureLog = new double[180];

    private int viewsize = -1;

    private bool CPUFrequencyScrollView = true;

    private bool CPUTemperatureScrollView = true;

    private object mlock = new object();

    private double ScrollPos = -1.0;

    internal uint CurrentCPUFreq;

    internal float CurrentPeakCoreVoltage;

    internal float CurrentPeakCoreVoltage_1;

    /// <summary>
    /// Field initialisers run before the constructor body, so MainWindow.MainWin must already exist
    /// when this page is created.
    /// </summary>
    private Chipset.Chipset chipset = MainWindow.MainWin.chipset;

    private uint L1CacheDataWay;

    private uint L1CacheInstWay;

    private uint L2CacheWay;

    private uint L3CacheWay;

    private uint L1CacheDataSize;

    private uint L1CacheInstSize;

    private uint L2CacheSize;

    private uint L3CacheSize;

    private int FastBoot;

    public CPUPage()
    {
        cpupage = this;
        sensor = MainWindow.MainWin.sensor;
        cpu = MainWindow.MainWin.cpu;
        InitializeComponent();
        // Read after InitializeComponent so the page's resources are loaded and FindResource can
        // resolve the key.
        LANG_Auto = FindResource("Common_Auto").ToString();
        MainWindow.features.PostSetting();
        Page_Initial();
        // Two-way binding that writes back only on LostFocus, so typing does not move the slider
        // on every keystroke; "####.00" shows 100 as "100.00" and 0.5 as ".50".
        Binding binding = new Binding("Value")
        {
            Source = BCLKslider,
            StringFormat = "{0:####.00}",
            UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
            Mode = BindingMode.TwoWay
        };
        BCLKtextBox.SetBinding(TextBox.TextProperty, binding);
        // Subscribed after the binding is set, so the binding does not trigger this handler during
        // construction.
        BCLKslider.ValueChanged += BCLKslider_ValueChanged;
    }

    /// <summary>
    /// Shared by the BCLK box and the ratio boxes as the restore point for Escape.
    /// </summary>
    private void textBox_GotFocus(object sender, RoutedEventArgs e)
    {
        TextBox val = sender as TextBox;
        tempstr = val.Text;
    }

    /// <summary>
    /// Lets digits, period and editing or caret keys through, handles Return and Escape, lets Tab
    /// move focus and swallows every other key.
    /// </summary>
    private void textBox_KeyDown(object sender, KeyEventArgs e)
    {
        TextBox val = sender as TextBox;
        if (e.Key >= Key.D0 && e.Key <= Key.D9)
        {
            return;
        }
        if (e.Key != Key.OemPeriod && e.Key != Key.Back && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Home && e.Key != Key.End && e.Key != Key.Delete)
        {
            if (e.Key == Key.Return)
            {
                // Unparsable text is reverted rather than pushed to the slider.
                if (!double.TryParse(val.Text, out var result))
                {
                    val.Text = tempstr;
                    return;
                }
                // Rounds down to a multiple of SmallChange; for example with a SmallChange of 0.5,
                // typing 100.7 gives (int)(10070 / 50) = 201, so the slider gets 100.5.
                BCLKslider.Value = (int)(result * 100.0 / (BCLKslider.SmallChange * 100.0)) * BCLKslider.SmallChange;
                // Re-reads the slider into the box, so the text shows the snapped and formatted
                // value instead of what was typed.
                BindingOperations.GetBindingExpression(val, TextBox.TextProperty).UpdateTarget();
            }
            else if (e.Key == Key.Escape)
            {
                val.Text = tempstr;
            }
            else if (e.Key != Key.Tab)
            {
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Stops itself and restores the grid, focus and cursor only once OCTask has cleared
    /// CPUApplying.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e)
    {
        if (!CPUApplying)
        {
            timer1.Stop();
            MainWindow.MainWin.MainGrid.IsEnabled = true;
            CPUGrid.Focus();
            MainWindow.MainWin.Cursor = null;
        }
    }

    /// <summary>
    /// Runs the first part on the calling UI thread, where a reboot prompt can cancel the whole
    /// apply, then returns a background task that performs the writes.
    /// </summary>
    private Task OCTask(object sender)
    {
        bool NeedReboot = false;
        int speedstep = 0;
        int turbomode = 0;
        // Slider and combo values are copied into locals before Task.Run, since WPF dependency
        // properties may only be read on the dispatcher thread.
        double BCLKsliderValue = 100.0;
        if (Features.PlatformType == Features.PlatformTypeCfg.StormPeakTR5)
        {
            // This platform applies through CPUPageApply on the UI thread and skips everything
            // else in this method.
            CPUPageApply();
            return Task.Run(delegate
            {
                CPUApplying = false;
            });
        }
        BCLKsliderValue = BCLKslider.Value;
        speedstep = SpeedStep_Box.SelectedIndex;
        turbomode = TurboMode_Box.SelectedIndex;
        if (Features.NoUseTurboMode)
        {
            // On this path only speed step is compared; it needs a reboot, so a declined prompt
            // cancels the apply and clears CPUApplying.
            if (cpu.speedstep != speedstep)
            {
                if (MainWindow.MainWin.PreviewNoAskReboot())
                {
                    WMIXTUOC.SetXTU(41u, (uint)speedstep);
                    NeedReboot = true;
                }
                else
                {
                    return Task.Run(delegate
                    {
                        CPUApplying = false;
                    });
                }
            }
        }
        else
        {
            if (cpu.speedstep != speedstep || cpu.turbomode != turbomode)
            {
                // A live change is tried first; only when it fails are the values written through
                // XTU, each only if it differs, and a reboot is required.
                if (!cpu.TurboModeSpeedStepSetting(turbomode, speedstep))
                {
                    if (MainWindow.MainWin.PreviewNoAskReboot())
                    {
                        NeedReboot = true;
                        if (cpu.speedstep != speedstep)
                        {
                            WMIXTUOC.SetXTU(41u, (uint)speedstep);
                        }
                        if (cpu.turbomode != turbomode)
                        {
                            WMIXTUOC.SetXTU(26u, (uint)turbomode);
                        }
                    }
                    else
                    {
                        return Task.Run(delegate
                        {
                            CPUApplying = false;
                        });
                    }
                }
            }
            // Even without a speed step or turbo change, the feature layer may ask for a reboot
            // preview; declining it cancels the apply.
            if (!NeedReboot && Features.FeatureSetting.RebootPreview())
            {
                if (MainWindow.MainWin.PreviewNoAskReboot())
                {
                    NeedReboot = true;
                }
                else
                {
                    return Task.Run(delegate
                    {
                        CPUApplying = false;
                    });
                }
            }
        }
        return Task.Run(delegate
        {
            Features.FeatureSetting.BCLKSetting(BCLKsliderValue);
            if (FastBoot_Box.IsChanged)
            {
                MainWindow.features.SetFastBoot((uint)FastBoot);
            }
            // A sender whose ToString is "NoReboot" still applies power limits but ignores whether
            // they need a reboot.
            if (sender.ToString() == "NoReboot")
            {
                Features.FeatureSetting.PowerLimitSetting(IsCoreRatioDefault);
            }
            else
            {
                NeedReboot |= Features.FeatureSetting.PowerLimitSetting(IsCoreRatioDefault);
            }
            if (Features.PlatformType == Features.PlatformTypeCfg.AlderLake || Features.PlatformType == Features.PlatformTypeCfg.ArrowLake)
            {
                // On these platforms the ratios go through the feature layer, and not at all while
                // OC_LOCK is set.
                if (!OC_LOCK)
                {
                    Features.FeatureSetting.CoreRatioApply(IsCoreRatioDefault);
                }
            }
            else if (Features.PlatformType == Features.PlatformTypeCfg.FishHawk || Features.PlatformType == Features.PlatformTypeCfg.Grainte)
            {
                bool flag = false;
                // Only the first PCores entries are compared and copied into cpu.CoreRatio.
                for (int i = 0; i < (long)cpu.PCores; i++)
                {
                    if (CoreRatioChanged[i] != cpu.CoreRatio[i])
                    {
                        flag = true;
                        cpu.CoreRatio[i] = CoreRatioChanged[i];
                    }
                }
                if (flag)
                {
                    CoreRatioMSR1AD = 0uL;
                    CoreRatioMSR1AE = 0uL;
                    // Each rtStruct entry fills one byte of both words, entry j at bits j*8.
                    for (int j = 0; j < cpu.rtStruct.Count; j++)
                    {
                        CoreRatioMSR1AD += (ulong)cpu.rtStruct[j].ratio << j * 8;
                        CoreRatioMSR1AE += (ulong)cpu.rtStruct[j].numbers << j * 8;
                    }
                    // Unused bytes up to eight repeat the last entry, so three entries give bytes
                    // 3 to 7 equal to entry 2.
                    for (int k = cpu.rtStruct.Count; k < 8; k++)
                    {
                        CoreRatioMSR1AD += (ulong)cpu.rtStruct[cpu.rtStruct.Count - 1].ratio << k * 8;
                        CoreRatioMSR1AE += (ulong)cpu.rtStruct[cpu.rtStruct.Count - 1].numbers << k * 8;
                    }
                    WinIO.WRMSR(429u, (uint)(CoreRatioMSR1AD & 0xFFFFFFFFu), (uint)(CoreRatioMSR1AD >> 32));
                    WinIO.WRMSR(430u, (uint)(CoreRatioMSR1AE & 0xFFFFFFFFu), (uint)(CoreRatioMSR1AE >> 32));
                    Features.FeatureSetting.CoreRatioApply(IsCoreRatioDefault);
                }
            }
            else
            {
                bool flag2 = false;
                for (int num = 0; num < (long)cpu.PCores; num++)
                {
                    if (CoreRatioChanged[num] != cpu.CoreRatio[num])
                    {
                        flag2 = true;
                        // Entries beyond Active_Core_Id are still recorded in cpu.CoreRatio but
                        // get no XTU write.
                        if (num < WMIXTUOC.Active_Core_Id.Length)
                        {
                            WMIXTUOC.SetXTU(WMIXTUOC.Active_Core_Id[num], CoreRatioChanged[num]);
                        }
                        cpu.CoreRatio[num] = CoreRatioChanged[num];
                    }
                }
                if (flag2)
                {
                    if (Features.PlatformType == Features.PlatformTypeCfg.Unknown)
                    {
                        // Packs run lengths: the first word gets the ratio of each new run, the
                        // second the cumulative core count where each run ends. For ratios
                        // 50,50,48,48,48,45 the first word's bytes are 50,48,45 and the second's
                        // are 2,5,6.
                        int num2 = 1;
                        ulong num3 = CoreRatioChanged[0];
                        CoreRatioMSR1AD = num3;
                        for (int l = 1; l < (long)cpu.Cores; l++)
                        {
                            if (CoreRatioChanged[l] != num3)
                            {
                                num3 = CoreRatioChanged[l];
                                CoreRatioMSR1AD += num3 << num2 * 8;
                                num2++;
                                // At most eight runs fit in a word, so later changes are dropped.
                                if (num2 == 8)
                                {
                                    break;
                                }
                            }
                        }
                        ulong num4 = 1uL;
                        num2 = 0;
                        CoreRatioMSR1AE = 0uL;
                        num3 = CoreRatioChanged[0];
                        for (int m = 1; m < (long)cpu.Cores; m++)
                        {
                            if (CoreRatioChanged[m] != num3)
                            {
                                num3 = CoreRatioChanged[m];
                                CoreRatioMSR1AE += num4 << num2 * 8;
                                num4++;
                                num2++;
                                if (num2 == 8)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                num4++;
                            }
                        }
                        // The final run's end count is appended only if a byte is still free.
                        if (num2 < 8)
                        {
                            CoreRatioMSR1AE += num4 << num2 * 8;
                        }
                        WinIO.WRMSR(429u, (uint)(CoreRatioMSR1AD & 0xFFFFFFFFu), (uint)(CoreRatioMSR1AD >> 32));
                        WinIO.WRMSR(430u, (uint)(CoreRatioMSR1AE & 0xFFFFFFFFu), (uint)(CoreRatioMSR1AE >> 32));
                    }
                    else if (Features.PlatformType == Features.PlatformTypeCfg.RocketLake)
                    {
                        CoreRatioMSR1AD = 0uL;
                        // One byte per core, core n at bits n*8.
                        for (int n = 0; n < (long)cpu.Cores; n++)
                        {
                            ulong num5 = CoreRatioChanged[n];
                            CoreRatioMSR1AD += num5 << n * 8;
                        }
                        WinIO.WRMSR(429u, (uint)(CoreRatioMSR1AD & 0xFFFFFFFFu), (uint)(CoreRatioMSR1AD >> 32));
                    }
                    // Mode 0 is passed when ratios are default, 2 otherwise.
                    if (IsCoreRatioDefault)
                    {
                        Features.FeatureSetting.CPUCoreRatioSetting(0u);
                    }
                    else
                    {
                        Features.FeatureSetting.CPUCoreRatioSetting(2u);
                    }
                }
            }
            // BCLK is sent only when it differs from the stored setting, scaled by 1000, so 100.25
            // becomes 100250.
            if (cpu.BCLKBIOSsetting != BCLKsliderValue)
            {
                cpu.BCLKBIOSsetting = BCLKsliderValue;
                WMIXTUOC.SetXTU(1u, (uint)(cpu.BCLKBIOSsetting * 1000.0));
            }
            // Cleared before the reboot call, so the UI is unlocked on the next timer tick even if
            // the reboot is refused.
            CPUApplying = false;
            if (NeedReboot)
            {
                MainWindow.MainWin.NoAskReboot(true);
            }
        });
    }

    /// <summary>
    /// Once the user answers Yes, later calls return Yes without showing the dialog again.
    /// </summary>
    private MsgDialog.AnsResult ShowWarningMessageBox()
    {
        if (ShowWarningMessageBoxOnce)
        {
            CPUGrid.Focus();
            return MsgDialog.AnsResult.Yes;
        }
        warningDialog = new MsgDialog(LANG_Warning, MainWindow.MainWin);
        warningDialog.ContextString.FontStyle = FontStyles.Normal;
        warningDialog.ContextString.FontFamily = new FontFamily("Calibri");
        warningDialog.ContextString.FontSize = 16.0;
        warningDialog.Yes_button.Content = LANG_Yes;
        warningDialog.No_button.Content = LANG_No;
        warningDialog.ContextString.Text = LANG_VoltageWarning_PopUpMsg;
        try
        {
            // Places the dialog just right of the Apply button, scaled by LayoutScale; if the
            // button is not under the main window, TransformToAncestor throws and the dialog is
            // centred.
            Point point = CPUApplyButton.TransformToAncestor(MainWindow.MainWin).Transform(new Point(0.0, 0.0));
            warningDialog.Display((int)(MainWindow.MainWin.Left + point.X + CPUApplyButton.Width * MainWindow.LayoutScale), (int)(MainWindow.MainWin.Top + point.Y));
        }
        catch
        {
            warningDialog.DisplayCenter();
        }
        CPUGrid.Focus();
        if (warningDialog.YesNoCancel == MsgDialog.AnsResult.Yes)
        {
            ShowWarningMessageBoxOnce = true;
        }
        // The answer is read after Display returns.
        return warningDialog.YesNoCancel;
    }

    /// <summary>
    /// async void, so it is awaited only here and callers cannot observe completion except through
    /// CPUApplying.
    /// </summary>
    public async void CPUApplyButton_Click(object sender, RoutedEventArgs e)
    {
        if (Features.SupportCPUApplyWarning && ShowWarningMessageBox() != MsgDialog.AnsResult.Yes)
        {
            return;
        }
        // The timer starts before the flag is set, which is fine because its first tick can run
        // only after this handler yields at the await.
        timer1.Start();
        CPUApplying = true;
        // Only a real Button sender hides the help tag; other callers pass other sender objects.
        if (sender.GetType().Name == "Button")
        {
            ButtonHelpTag_MouseLeave(sender, null);
        }
        MainWindow.MainWin.Cursor = Cursors.Wait;
        MainWindow.MainWin.MainGrid.IsEnabled = false;
        await OCTask(sender);
    }

    /// <summary>
    /// Like textBox_KeyDown but without the period key, so only whole ratios can be typed.
    /// </summary>
    private void RatiotextBox_KeyDown(object sender, KeyEventArgs e)
    {
        TextBox val = sender as TextBox;
        if (e.Key < Key.D0 || e.Key > Key.D9)
        {
            if (e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Home && e.Key != Key.End)
            {
                if (e.Key == Key.Return)
                {
                    if (!double.TryParse(val.Text, out var _))
                    {
                        val.Text = tempstr;
                    }
                    else
                    {
                        // Pushes the text to the bound source on Return and records it as the new
                        // restore point, so a later Escape keeps the committed value.
                        BindingOperations.GetBindingExpression(val, TextBox.TextProperty).UpdateSource();
                        tempstr = val.Text;
                    }
                }
                else if (e.Key == Key.Escape)
                {
                    val.Text = tempstr;
                }
                else if (e.Key != Key.Tab)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
}
