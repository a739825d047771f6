/*
 * Drives the auto-tuning page. Once a second it samples total CPU utilization into a 60-slot ring
 * buffer, draws the samples as a scrolling line over a dashed grid in pictureBox1, and shows the
 * current BCLK and ratio with the gain over the default. The Normal and OC buttons fill the BCLK
 * and core ratio boxes on form1.cpuform and call its apply handler, unless the CPU already
 * matches. After a Yes in the warning dialog, Auto Tuning starts two background threads. One steps
 * every core ratio up to the default maximum plus two, applying and stress-testing each step. The
 * other refreshes the display and progress bar while timer1 is paused; all three share the
 * TuningProgressing and StopTuningProgressing flags, and the threads reach controls only through
 * form1.Invoke.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Resources;
using System.Reflection;
using MiscLIB;

namespace VellaTia
{
    public partial class AutoTuningForm : Form
    {
        /// <summary>
        /// Number of utilization samples kept, and the number of equal horizontal slices of
        /// pictureBox1. InfoUpdate and DrawLog also use 59 as the last slot, so they agree only
        /// while this stays 60.
        /// </summary>
        private const int Maxframe = 60;
        /// <summary>
        /// Read by timer1_Tick: while it is false, each tick clears the drawn log and resets the
        /// ring indices instead of updating. This file only sets it to false, on close.
        /// </summary>
        public bool Running;
        /// <summary>
        /// True from an accepted Auto Tuning click until the stepping thread ends. While true,
        /// timer1_Tick skips InfoUpdate, and the refresh thread keeps looping.
        /// </summary>
        public bool TuningProgressing;
        /// <summary>
        /// Set by an Auto Tuning click during a run. The stepping thread reads it after each ratio
        /// step, clears it and leaves its loop.
        /// </summary>
        public bool StopTuningProgressing;

        private readonly Form1 form1;
        private MyStrings HelpStr;
        /// <summary>
        /// Total processor time counter. It stays null when the constructor could not create it.
        /// </summary>
        private PerformanceCounter cpuUsage;
        /// <summary>
        /// The stepping thread and the display-refresh thread of the latest tuning run. FormClosed
        /// aborts them.
        /// </summary>
        private Thread TuningThread1, TuningThread2;

        /// <summary>
        /// Draws on ScrollDrawArea, the transparent foreground shown as pictureBox1.Image, which
        /// DrawLog clears and redraws on every update.
        /// </summary>
        private Graphics scrollg;
        private Bitmap ScrollDrawArea;

        /// <summary>
        /// Draws on BackgroundDrawArea, which holds the dashed grid drawn once in Load.
        /// </summary>
        private Graphics bkg;
        private Bitmap BackgroundDrawArea;

        /// <summary>
        /// Horizontal pixels per sample. For the 180-pixel-wide pictureBox1 this is 180 / 60 = 3.
        /// </summary>
        private float segment;
        /// <summary>
        /// Draws on LogDrawArea, which is pictureBox1.BackgroundImage and gets a copy of the grid,
        /// so the grid sits behind the foreground line.
        /// </summary>
        private Graphics logg;
        private Bitmap LogDrawArea;
        /// <summary>
        /// Ring buffer of utilization percentages, expected in the range 0 to 100. The newest
        /// sample is at endi.
        /// </summary>
        private readonly float[] CPUUtilizationLog = new float[Maxframe];
        /// <summary>
        /// Slot of the newest sample. It is -1 before the first sample, so the first update writes
        /// slot 0.
        /// </summary>
        private int endi = -1;
        /// <summary>
        /// One less than the number of samples stored, capped at Maxframe. It is -1 when the log is
        /// empty.
        /// </summary>
        private int viewsize = -1;

        private Pen CPUUtilizationPen;

        /// <summary>
        /// Yes/No warning shown before auto tuning starts. Its text is filled in
        /// Reload_MultiLanguage.
        /// </summary>
        private MsgDialogForms warningDialog;
        private Label test_str;
        private MyStrings popupStr;
        /// <summary>
        /// Slot of the oldest sample DrawLog draws from.
        /// </summary>
        private int starti;

        /// <summary>
        /// InitializeComponent must run first, because the bitmaps and segment below are sized from
        /// pictureBox1.
        /// </summary>
        public AutoTuningForm(Form1 _form)
        {
            InitializeComponent();
            form1 = _form;

            //CPU使用率計數器
            try
            {
                // If creating the counter throws, the catch starts lodctr and cpuUsage stays null.
                // InfoUpdate then throws on NextValue and skips the rest of its work.
                cpuUsage = new PerformanceCounter("Processor", "% Processor Time", "_Total");                
            }
            catch
            {
                // lodctr /r is the Windows option that rebuilds the performance counter settings.
                // The counter is not created again here.
                ProcessStartInfo psi = new ProcessStartInfo("lodctr")
                {
                    Arguments = @"/r"
                };
                using (Process lodctr = new Process())
                {
                    lodctr.StartInfo = psi;
                    lodctr.StartInfo.UseShellExecute = false;
                    lodctr.StartInfo.RedirectStandardOutput = true;
                    lodctr.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    lodctr.StartInfo.CreateNoWindow = true;
                    lodctr.StartInfo.Verb = "runas";
                    lodctr.Start();
                    // Waits at most 6 seconds, then carries on whether lodctr has finished or not.
                    lodctr.WaitForExit(6000);
                }                
            }
            // All three bitmaps match pictureBox1 (180 x 120), so pixel coordinates line up
            // between the layers.
            LogDrawArea = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            logg = Graphics.FromImage(LogDrawArea);
            BackgroundDrawArea = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            // The background shows the grid and the image shows the utilization line, so clearing
            // the line never erases the grid.
            pictureBox1.BackgroundImage = LogDrawArea;
            ScrollDrawArea = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            pictureBox1.Image = ScrollDrawArea;
            
            
            scrollg = Graphics.FromImage(ScrollDrawArea);
            // Anti-aliasing applies only to the utilization line drawn through scrollg.
            scrollg.SmoothingMode = SmoothingMode.AntiAlias;
            //log的橫線
            CPUUtilizationPen = new Pen(Brushes.LightGray, 2);
            //log，切六十等分
            segment = pictureBox1.Width / (float)Maxframe;
                       

            // The CenterParent set here is replaced by Manual on the next line. Manual is the
            // setting in effect when DisplayCenter shows the dialog.
            warningDialog = new MsgDialogForms("Warning", null) { StartPosition = FormStartPosition.CenterParent };
            warningDialog.StartPosition = FormStartPosition.Manual;

            warningDialog.Width = 560;
            warningDialog.Height = 240;
            // Lets the context label grow to fit the multi-line warning built in
            // Reload_MultiLanguage.
            warningDialog.ContextString.AutoSize = true;

            // Yes comes before No in tab order.
            warningDialog.Yes_button.TabIndex = 1;
            warningDialog.No_button.TabIndex = 2;

            //--量測字串用的隱藏標籤----------------------------------------------------------
            test_str = new Label();
            // Hidden label passed by ref to MyStrings.Add2. Its Font is set per culture before
            // each Add2 call.
            AutoTuningPanel.Controls.Add(test_str);
            test_str.Location = new Point(0, 0);
            test_str.Name = "test_str";
            test_str.AutoSize = true;
            test_str.TabIndex = 999;
            test_str.Text = "test_str";
            test_str.Visible = false;
            //--------------------
            //--自動調整CPU的陳述
            MainHelpLeftString.AutoSize = true;
            // HelpStr is bound to HelpnoteRichTextBox. Its Show call in Reload_MultiLanguage
            // renders the text. popupStr has no box and only collects strings.
            HelpStr = new MyStrings(HelpnoteRichTextBox);
            //--偷超頻按鈕被點選時的警告
            popupStr = new MyStrings(null);
        }
        /// <summary>
        /// Every branch uses Calibri; only the GDI character-set byte changes with the culture. For
        /// any other culture ft stays null, and in WinForms a null Font makes the control use its
        /// parent's font. Any exception is swallowed.
        /// </summary>
        private void CtrlFontGDI(System.Windows.Forms.Control ctrl, string lang, float emSize, FontStyle style)
        {
            try
            {
                Font ft = null;
                if (lang == "en-US")
                {
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 0);
                }
                else if (lang == "zh-TW")
                {
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 0x88);
                }
                else if (lang == "zh-CN")
                {
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 0x88);
                }
                else if (lang == "ja-JP")
                {
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 0x80);
                }
                else if (lang == "ko-KR")
                {
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 0x81);
                }
                ctrl.Font = ft;
            }
            catch { }
        }

        //--程式執行時讀入文字變更所使用的語言
        public void Reload_MultiLanguage(ResourceManager rm)
        {
            // The culture name, such as "en-US" or "ja-JP", selects the fonts, code page and
            // widths below.
            String lang = Thread.CurrentThread.CurrentUICulture.ToString();
            //--改變此主控制項(OC Scenario)的字型
            CtrlFontGDI(this.OCScenario_Label, lang, 21.75f, FontStyle.Regular);
            //--改變這些壓力測試項目上展示的文字的字型
            System.Windows.Forms.Control[] labels_handle = 
                { 
                  this.SpeedLabel, this.SpeedUpLabel, this.UtilizationLabel
                };
             // The three caption labels get 12 pt regular.
             foreach (System.Windows.Forms.Control ctrl in labels_handle)
             {
                 CtrlFontGDI(ctrl, lang, 12.0f, FontStyle.Regular);
             }
             //--改變Normal Mode, OC Mode, Auto Tuning按鈕字型
             labels_handle = new System.Windows.Forms.Control[] {
                NormalModeButton, OCModeButton, AutoTuningButton
             };
             // The three buttons get 12 pt bold.
             foreach (System.Windows.Forms.Control ctrl in labels_handle)
             {
                 CtrlFontGDI(ctrl, lang, 12.0f, FontStyle.Bold);
             }
            //--改變文字
            OCScenario_Label.Text = rm.GetString("Profile_OCScenario");//OC Scenario
            SpeedLabel.Text = rm.GetString("Profile_Speed");//Speed
            SpeedUpLabel.Text = rm.GetString("Profile_SpeedUp");//Speed Up
            UtilizationLabel.Text = rm.GetString("Profile_Utilization");//Utilization
            NormalModeButton.Text = rm.GetString("Profile_NormalMode");//Normal Mode
            OCModeButton.Text = rm.GetString("Profile_OCMode");//OC Mode
            // Tag is the string "1" while idle and the int 0 during a run. ToString turns both
            // into text, so the caption matches the current state.
            if (AutoTuningButton.Tag.ToString() == "1")
            { AutoTuningButton.Text = rm.GetString("Profile_AutoTuning"); }//Auto Tuning
            else//"0"
            { AutoTuningButton.Text = rm.GetString("Profile_StopTuning"); }//Stop Tuning

            // Defaults used when the culture matches no branch. In that case test_str keeps
            // whatever font it already had.
            int fontcode = 28591;//code for Latin1
            int totalRECs = 180;//co'var for calculating the total line of the items of HelpnoteRichTextBox
            int RECwidth = 380;//co'var for calculating the line width of the items of HelpnoteRichTextBox
            // Clears the box and the string list before the new text is added, so reloading does
            // not stack help text.
            HelpStr.Clear();
            HelpStr.Strings.Clear();
            #region if zone
            if (lang == "en-US")
            {
                fontcode = 28591;
                totalRECs = 180;
                RECwidth = 380;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x00);
            }
            else if (lang == "zh-TW")
            {
                fontcode = 950;//code for Big5
                totalRECs = 177;
                RECwidth = 380;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            }
            else if (lang == "zh-CN")
            {
                fontcode = 936;//code for GB2312
                totalRECs = 177;
                RECwidth = 380;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            }
            else if (lang == "ja-JP")
            {
                fontcode = 932;//code for Shift_JIS
                totalRECs = 177;
                RECwidth = 380;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x80);
            }
            else if (lang == "ko-KR")
            {
                fontcode = 949;//code for CP949
                totalRECs = 177;
                RECwidth = 400;
                test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x81);
            }
            #endregion
            //--改變AutoTuningPanel裡HelpnoteRichTextBox的字串以及字型
            HelpStr.Add2(rm.GetString("Profile_AutoTuningHelp"), fontcode, ref test_str, totalRECs, "  ");
            // Add2 ran just before this with totalRECs and the culture's code page. test_str
            // already holds the culture font at that point.
            HelpStr.Show();

            //--偷超頻按鈕被點選時的警告文字跟字型
            popupStr.Strings.Clear();//popup視窗裡文字區段
            // Each of the three popup resources is split by Add2 into Strings. The parts are
            // joined with CRLF into one dialog text. This assumes each Add2 yields at least one
            // string, because Strings[0] on an empty list throws.
            popupStr.Add2(rm.GetString("Profile_AutoTuningPopUp1"), fontcode, ref test_str, RECwidth, "    ");
            warningDialog.ContextString.Text = popupStr.Strings[0];
            for (int i = 1; i < popupStr.Strings.Count; i++)//更改popup視窗文字區段
            { warningDialog.ContextString.Text += string.Format("\r\n{0}", popupStr.Strings[i]); }
            // Cleared between resources, so index 0 is always the first part of the next resource.
            popupStr.Strings.Clear();
            popupStr.Add2(rm.GetString("Profile_AutoTuningPopUp2"), fontcode, ref test_str, RECwidth, "    ");
            warningDialog.ContextString.Text += string.Format("\r\n{0}", popupStr.Strings[0]);
            for (int i = 1; i < popupStr.Strings.Count; i++)//更改popup視窗文字區段
            { warningDialog.ContextString.Text += string.Format("\r\n{0}", popupStr.Strings[i]); }
            popupStr.Strings.Clear();
            popupStr.Add2(rm.GetString("Profile_AutoTuningPopUp3"), fontcode, ref test_str, RECwidth, "    ");//更改popup視窗文字區段
            warningDialog.ContextString.Text += string.Format("\r\n{0}", popupStr.Strings[0]);
            for (int i = 1; i < popupStr.Strings.Count; i++)
            { warningDialog.ContextString.Text += string.Format("\r\n{0}", popupStr.Strings[i]); }
            //--popup視窗裡Yes按鍵跟No按鍵的文字
            warningDialog.Yes_button.Text = rm.GetString("Common_Yes");
            // The Yes/No captions come from the shared Common_ resources.
            warningDialog.No_button.Text = rm.GetString("Common_No");
            //------------------------
            //--最後2個標籤文字的字型字體---------------------------------------
            #region if zone
            if (lang == "en-US")
            {
                Font ft = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x00);
                MainHelpLeftString.Font = ft;
                MainHelpRightString.Font = ft;
            }
            else if (lang == "zh-TW")
            {
                Font ft = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
                MainHelpLeftString.Font = ft;
                MainHelpRightString.Font = ft;
            }
            else if (lang == "zh-CN")
            {
                Font ft = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
                MainHelpLeftString.Font = ft;
                MainHelpRightString.Font = ft;
            }
            else if (lang == "ja-JP")
            {
                // Japanese uses 8 pt here, while the other cultures use 9 pt. The designer's
                // Calibri 9 stays for any other culture.
                Font ft = new Font("Calibri", 8f, FontStyle.Regular, GraphicsUnit.Point, 0x80);
                MainHelpLeftString.Font = ft;
                MainHelpRightString.Font = ft;
            }
            else if (lang == "ko-KR")
            {
                Font ft = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x81);
                MainHelpLeftString.Font = ft;
                MainHelpRightString.Font = ft;
            }
            #endregion
            //-左下角的幾個文字
            MainHelpLeftString.Text = "";
            // The text is rebuilt from empty each time. The Alt+P line is added only with OC
            // support, and the Alt+L line only with lighting support.
            if (HardwareFeatures.FeaturePreSetting.OCSupport)
            { MainHelpLeftString.Text = string.Format("Alt+P: {0}\r\n", rm.GetString("Main_Profile")); }
            // Alt+C always shows the literal "CPU". The other captions are localized.
            MainHelpLeftString.Text += string.Format("Alt+C: CPU\r\nAlt+M: {0}\r\nAlt+T: {1}\r\nAlt+V: {2}\r\n", rm.GetString("Main_Memory"), rm.GetString("Main_Thermal"), rm.GetString("Main_Voltage"));
            if (HardwareFeatures.FeaturePreSetting.LightingSupport)
            { MainHelpLeftString.Text += string.Format("Alt+L: {0}\r\n", rm.GetString("Main_Luminous")); }
            // The last line has no trailing CRLF, so the label has no empty bottom line.
            MainHelpLeftString.Text += string.Format("Alt+B: {0}", rm.GetString("Main_BIOSUPDATE"));
            //-右下角的兩個文字
            MainHelpRightString.Text = string.Format("{0}\r\n{1}", rm.GetString("Main_TabMove"), rm.GetString("Main_SpaceSelect"));
        }

        //--初始化
        private void AutoTuningForm_Load(object sender, EventArgs e)
        {
            //--in the loading, the program will depend on the system language to prepare all of the language settings
            ResourceManager rm = new ResourceManager("VellaTia.Language", Assembly.GetExecutingAssembly());
            // Text and fonts must be set before the panel gets focus and the timer starts showing
            // values.
            Reload_MultiLanguage(rm);
            // Reload_MultiLanguage has already copied every string into controls, so the manager's
            // cached resources can be released.
            rm.ReleaseAllResources();//the resource will no longer be used
            //focus the cursor on the panel to let the scroll function be able to work on the form
            AutoTuningPanel.Focus();
            //reduce flicker
            SetStyle(ControlStyles.UserPaint, true);
            // Together these paint in WM_PAINT with double buffering, and allow the transparent
            // BackColor set next.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            //背景完全透明
            this.BackColor = Color.Transparent;
            //log背景的格線
            bkg = Graphics.FromImage(BackgroundDrawArea);
            // The grid pen is a dark gray dash-dot line, 1 pixel wide, disposed after the grid is
            // drawn.
            using (Pen pen = new Pen(Color.FromArgb(0x40, 0x40, 0x40), 1.0f)
                   { DashStyle = DashStyle.DashDot })
            {
                // Draws lines from the bottom row upward, every 20 pixels, while y > 0. For a
                // height of 120 that gives y = 119, 99, 79, 59, 39 and 19.
                for (int i = pictureBox1.Height - 1; i > 0; i -= 20)
                { bkg.DrawLine(pen, 0, i, pictureBox1.Width - 1, i); }
            }
            // The grid is copied once into the background layer. Later redraws touch only the
            // foreground.
            logg.DrawImage(BackgroundDrawArea, 0, 0);
            //--
            TuningSpeedLabel.Text = "";
            TuningSpeedUpLabel.Text = "";
            CPUutilizationLabel.Text = "";
            // The designer placeholders are blanked until the first InfoUpdate. The default label
            // shows the processor brand from xtu.
            CPUDefaultLabel.Text = form1.xtu.GetBrandString();
            // Starts the one-second tick that drives InfoUpdate and button states.
            timer1.Enabled = true;//最主要的資料更新timer
        }

        //--改變顏色
        public void ColorSystem(Color colorsystem)
        {
            // Only Red, Gray and Black change anything; any other color is ignored. Gray and Black
            // give buttons the same translucent gray.
            if (colorsystem == Color.Red)
            {
                foreach (Control control in AutoTuningPanel.Controls)
                {
                    // Matches by exact runtime type name, so types derived from these custom
                    // controls are not recolored.
                    string str = control.GetType().Name;
                    if (str == "MyComboBox")
                    {
                        ((MyComboBox)control).ColorSystem = colorsystem;
                    }
                    else if (str == "MyButton")
                    {
                        // Disabled buttons keep their old colors until this runs again while they
                        // are enabled.
                        if (((MyButton)control).Enabled)
                        {
                            ((MyButton)control).ColorSystem = colorsystem;
                            ((MyButton)control).BackColor = Color.FromArgb(0x58, 0xff, 0, 0);
                            ((MyButton)control).FlatAppearance.MouseOverBackColor = Color.Firebrick;
                        }
                    }
                    else if (str == "MyProgressBar")
                    {
                        ((MyProgressBar)control).ForeColor = colorsystem;
                    }
                }
            }
            else if (colorsystem == Color.Gray)
            {
                foreach (Control control in AutoTuningPanel.Controls)
                {
                    string str = control.GetType().Name;
                    if (str == "MyComboBox")
                    {
                        ((MyComboBox)control).ColorSystem = colorsystem;
                    }
                    else if (str == "MyButton")
                    {
                        if (((MyButton)control).Enabled)
                        {
                            ((MyButton)control).ColorSystem = colorsystem;
                            ((MyButton)control).BackColor = Color.FromArgb(0x58, 0x63, 0x63, 0x63);
                            ((MyButton)control).FlatAppearance.MouseOverBackColor = Color.DimGray;
                        }
                    }
                    else if (str == "MyProgressBar")
                    {
                        ((MyProgressBar)control).ForeColor = colorsystem;
                    }
                }
            }
            else if (colorsystem == Color.Black)
            {
                foreach (Control control in AutoTuningPanel.Controls)
                {
                    string str = control.GetType().Name;
                    if (str == "MyComboBox")
                    {
                        ((MyComboBox)control).ColorSystem = colorsystem;
                    }
                    else if (str == "MyButton")
                    {
                        if (((MyButton)control).Enabled)
                        {
                            ((MyButton)control).ColorSystem = colorsystem;
                            ((MyButton)control).BackColor = Color.FromArgb(0x58, 0x63, 0x63, 0x63);
                            ((MyButton)control).FlatAppearance.MouseOverBackColor = Color.DimGray;
                        }
                    }
                    else if (str == "MyProgressBar")
                    {
                        ((MyProgressBar)control).ForeColor = colorsystem;
                    }
                }
            }
        }

        //--改變所有按鍵以防止被按到
        private void SetSelectableItemsProperties(bool value)
        {
            // Only the Normal and OC buttons are locked. AutoTuningButton stays usable so a run
            // can be stopped.
            NormalModeButton.Enabled = OCModeButton.Enabled = value;
        }

        //--自動調整按鈕被按後就會跳出警告視窗，跟兩個自動調整的threads
        private void AutoTuning_button_Click(object sender, EventArgs e)
        {//點下自動調整後跳出的視窗
            // A new run starts only when form1 is not busy. When it is busy and a run is in
            // progress, the click takes the stop branch at the end.
            if (!form1.ThreadBusy())
            {
                #region popup
                warningDialog.DisplayCenter(form1);
                // Closing or answering No returns focus to the panel and starts nothing.
                if (warningDialog.YesNoCancel == MsgDialogForms.AnsResult.Cancel || warningDialog.YesNoCancel == MsgDialogForms.AnsResult.No)
                {
                    AutoTuningPanel.Focus();
                    return;
                }
                #endregion

                // The preset buttons stay disabled until timer1_Tick re-enables them once form1 is
                // no longer busy.
                SetSelectableItemsProperties(false);

                TuningProgressing = true;
                AutoTuningButton.Text = "Stop Tuning";
                // Marks the button as "stop" for Reload_MultiLanguage.
                AutoTuningButton.Tag = 0;
                progressBar.Value = 0;
                progressBar.Visible = true;
                // Refreshes at once so the button text and progress bar show before the threads
                // start.
                AutoTuningPanel.Refresh();

                //starter code
                uint StartRatio = form1.cpu.defaultCoreRatioMax[0], TargetRatio = form1.cpu.defaultCoreRatioMax[0] + 2;
                // True when the first Cores entries of CoreRatio are all equal. It is true when
                // Cores is 0 or 1.
                bool all_same_ratio = true;
                for (int i = 0; i < form1.cpu.Cores - 1; i++)
                {
                    if (form1.cpu.CoreRatio[i] != form1.cpu.CoreRatio[i + 1])
                    {
                        all_same_ratio = false;
                        break;
                    }
                }
                //先判定是否符合自動調整的機制
                if (form1.cpu.CoreRatio[0] <= TargetRatio)
                {
                    // Example with default max 42, so the target is 44: all cores at 43 gives
                    // start 43 + 1 = 44, a single step. All cores at 42 gives 43 and 44. Mixed
                    // ratios with core 0 at 42 give 42, 43 and 44. If core 0 is above 44, no
                    // threads start.
                    if (form1.cpu.CoreRatio[0] > StartRatio)
                    { StartRatio = form1.cpu.CoreRatio[0]; }
                    if (all_same_ratio)
                    { StartRatio += 1; }
                    //-------------------------
                    TuningThread1 = new Thread(new ParameterizedThreadStart(_ =>
                    {
                        // Each pass applies one ratio to every core and stress-tests it, moving up
                        // by one until the target.
                        for (uint ratio_counter = StartRatio; ratio_counter <= TargetRatio; ratio_counter++)
                        {
                            // Invoke blocks until the UI thread runs this, so the boxes get the
                            // current ratio_counter and Apply is called before the wait below.
                            form1.Invoke(new Action<int>(_i =>
                            {
                                //--改變時脈及倍頻
                                form1.cpuform.BCLKtextBox.Text = string.Format("{0:000.00}",
                                    form1.cpu.defaultBCLKBIOSsetting);
                                // Every core box gets the same ratio, and the BCLK box is reset to
                                // the BIOS default.
                                for (int j = 0; j < form1.cpu.Cores; j++)
                                {
                                    form1.cpuform.CoreRatiotextBox[j].Text = ratio_counter.ToString();
                                }

                                // Calls the CPU page's own apply handler with this click's sender
                                // and arguments.
                                form1.cpuform.CPUApply_button_Click(sender, e);

                                AutoTuningPanel.Focus();
                            }), 1);

                            //--作CPU超頻動態測試
                            while (form1.cpuform.CPUApplying)
                            {
                                // Polls each second until the CPU page reports the apply has
                                // finished, so the stress test runs at the new ratio.
                                Thread.Sleep(1000);
                            }
                            // Runs CPUStress_FannkuchRedux.RunStress(12). Its ProgressStatus feeds
                            // the progress bar from the other thread.
                            CPUStress_FannkuchRedux.RunStress(12);
                            Thread.Sleep(2000);
                            //--判定是否有要停止自動調整
                            if (StopTuningProgressing)
                            {
                                // The flag is cleared here so the next run starts without a
                                // pending stop.
                                StopTuningProgressing = false;
                                break;
                            }
                        }
                        // Runs after the last step or after a stop. It hides the bar and puts the
                        // button back to its idle text and tag.
                        form1.Invoke(new Action<int>(_i =>
                        {
                            //--結束自動調整
                            progressBar.Visible = false;
                            AutoTuningButton.Text = "Auto Tuning";
                            AutoTuningButton.Tag = 1;
                            AutoTuningPanel.Focus();
                            AutoTuningPanel.Refresh();
                        }), 1);
                        // Cleared after the UI is restored. This ends the refresh thread's loop.
                        TuningProgressing = false;
                    }));
                    // Background threads do not keep the process alive after the forms close.
                    TuningThread1.SetApartmentState(ApartmentState.MTA);
                    TuningThread1.IsBackground = true;
                    TuningThread1.Start();


                    // The refresh thread takes over InfoUpdate for the run, and turns timer1 back
                    // on when the run ends.
                    timer1.Enabled = false;//Stop updating for checking the cpu speed
                    TuningThread2 = new Thread(new ParameterizedThreadStart(_ =>
                    {
                        while (TuningProgressing)
                        {
                            if (cpuUsage != null)
                            { cpuUsage.NextValue(); }
                            Thread.Sleep(1000);
                            form1.Invoke(new Action<int>(_i =>
                            {
                                //--更新倍頻及超頻幅度
                                InfoUpdate();
                                // The bar copies the stress test's ProgressStatus once a second.
                                progressBar.Value = CPUStress_FannkuchRedux.ProgressStatus;
                            }), 1);
                        }
                        // Turns the timer back on and re-enables the button that a stop click
                        // disabled.
                        form1.Invoke(new Action<int>(_i =>
                        {
                            timer1.Enabled = true;
                            AutoTuningButton.Enabled = true;
                        }), 1);
                    }));
                    TuningThread2.SetApartmentState(ApartmentState.MTA);
                    TuningThread2.IsBackground = true;
                    TuningThread2.Start();
                }
            }
            else if (TuningProgressing)//測試中
            {
                // Disables the button until the run ends, so stop cannot be asked for twice.
                AutoTuningButton.Enabled = false;
                StopTuningProgressing = true;
            }
        }

        //--更新AutoTuning裡面的資訊
        private void timer1_Tick(object sender, EventArgs e)
        {
            // While not running, each tick leaves the ring empty. The next sample then lands in
            // slot 0, and nothing is drawn until a second sample exists.
            if (!Running)
            {
                //--清空log
                scrollg.Clear(Color.Transparent);
                starti = 0;
                endi = -1;
                viewsize = -1;
                return;
            }

            //--更新自動調整頁面的資訊
            if (!TuningProgressing)
            { InfoUpdate(); }
            // Re-enables the preset buttons on any tick where form1 is idle, including the end of
            // a tuning run.
            if (!form1.ThreadBusy())
            { SetSelectableItemsProperties(true); }
            // Auto tuning is disabled while either SpeedStep or Turbo Mode is at index 0 on the
            // CPU page.
            if (form1.cpuform.SpeedStep_Box.SelectedIndex == 0 ||
                form1.cpuform.TurboMode_Box.SelectedIndex == 0)
            { AutoTuningButton.Enabled = false; }
            else if (!TuningProgressing)
            { AutoTuningButton.Enabled = true; }
            return;
        }

        //--資訊更新
        private void InfoUpdate()
        {
            try
            {
                // Advances the ring: endi runs 0..59 and wraps to 0.
                endi = (endi + 1) % Maxframe;
                // Throws when cpuUsage is null. The empty catch then skips drawing and the labels
                // for this update.
                CPUUtilizationLog[endi] = cpuUsage.NextValue();
                // Starts at -1, so viewsize reaches the cap of 60 on the 61st sample.
                viewsize++;
                if (viewsize > Maxframe)
                { viewsize = Maxframe; }
                if (viewsize < Maxframe)
                { starti = 0; }
                else
                {
                    // Once the ring is full, the oldest sample is the slot after endi. For endi =
                    // 59 this gives 0; for endi = 0 it gives -59 + 60 = 1.
                    starti = (endi - 59) % Maxframe;
                    if (starti < 0)
                    { starti += Maxframe; }
                }
                //--畫測試中目前的CPU用量
                DrawLog();

                uint BCLK_turbo_temp;
                // With turbo mode 1 the shown ratio is core 0's ratio. Otherwise it is the maximum
                // non-turbo ratio.
                if (form1.cpu.turbomode == 1)
                    BCLK_turbo_temp = form1.cpu.CoreRatio[0];
                else
                    BCLK_turbo_temp = form1.cpu.MAX_NON_TURBO_LIM_RATIO;
                // For example "100.00 x44": BCLK with two decimals, then the ratio.
                TuningSpeedLabel.Text = string.Format("{0:000.00} x{1}",
                                                      form1.cpu.BCLKBIOSsetting, BCLK_turbo_temp);
                // Percent gain of the current BCLK times ratio over the default BCLK times the
                // non-turbo maximum. For 100 x 44 against 100 x 42: 4400 x 100 / 4200 - 100 =
                // 4.76.
                double difference =
                    form1.cpu.BCLKBIOSsetting * BCLK_turbo_temp * 100
                        / (form1.cpu.defaultBCLKBIOSsetting * form1.cpu.MAX_NON_TURBO_LIM_RATIO) - 100;
                TuningSpeedUpLabel.Text = string.Format("{0:0.00}%", difference);
                // Shows the newest sample rounded to a whole percent, with halves rounded away
                // from zero.
                CPUutilizationLabel.Text = string.Format("{0}%", Math.Round(CPUUtilizationLog[endi], 0, MidpointRounding.AwayFromZero));
            }
            catch { }
        }

        //--畫CPU目前的用量
        private void DrawLog()
        {
            // Draws one segment between each pair of neighbouring samples, from oldest to newest,
            // left to right. Nothing is drawn when starti equals endi, as with a single sample.
            scrollg.Clear(Color.Transparent);
            int j = 0;
            // With starti below endi the ring has not wrapped, so one pass from starti to endi
            // draws it.
            if (starti < endi)
            {
                for (int i = starti; i < endi; i++)
                {
                    //以x, y1 -> x+1, y2的座標連線
                    float x = segment * j;
                    // A sample of 0 maps to the bottom (y = Height) and 100 to the top (y = 0).
                    // For example, 50% at height 120 gives y = 60.
                    float y1 = pictureBox1.Height - (CPUUtilizationLog[i] * pictureBox1.Height / 100);
                    float x2 = x + segment;
                    float y2 = pictureBox1.Height - (CPUUtilizationLog[i + 1] * pictureBox1.Height / 100);
                    scrollg.DrawLine(CPUUtilizationPen, x, y1, x2, y2);

                    j++;
                }
            }
            else if (starti > endi)
            {
                // Wrapped ring: slots starti..59 are drawn first, then the 59-to-0 joint, then
                // 0..endi. For endi = 5 and starti = 6 that is 53 + 1 + 5 = 59 segments, 177
                // pixels wide.
                for (int i = starti; i < 59; i++)
                {
                    //以x, y1 -> x+1, y2的座標連線
                    float x = segment * j;
                    float y1 = pictureBox1.Height - (CPUUtilizationLog[i] * pictureBox1.Height / 100);
                    float x2 = x + segment;
                    float y2 = pictureBox1.Height - (CPUUtilizationLog[i + 1] * pictureBox1.Height / 100);
                    scrollg.DrawLine(CPUUtilizationPen, x, y1, x2, y2);

                    j++;
                }
                //--59->0的線
                float x_fin = segment * j;
                // The joint links the last slot to slot 0 at the next x position.
                float y1_fin = pictureBox1.Height - (CPUUtilizationLog[59] * pictureBox1.Height / 100);
                float x2_fin = x_fin + segment;
                float y2_fin = pictureBox1.Height - (CPUUtilizationLog[0] * pictureBox1.Height / 100);
                scrollg.DrawLine(CPUUtilizationPen, x_fin, y1_fin, x2_fin, y2_fin);
                j++;
                //--0 -> endi的線
                for (int i = 0; i < endi; i++)
                {
                    //以x, y1 -> x+1, y2的座標連線
                    float x = segment * j;
                    float y1 = pictureBox1.Height - (CPUUtilizationLog[i] * pictureBox1.Height / 100);
                    float x2 = x + segment;
                    float y2 = pictureBox1.Height - (CPUUtilizationLog[i + 1] * pictureBox1.Height / 100);
                    scrollg.DrawLine(CPUUtilizationPen, x, y1, x2, y2);

                    j++;
                }
            }
            // Repaints at once, because the picture box does not watch its bitmap for changes.
            pictureBox1.Refresh();
        }

        //--compare two Core Ratio arrays to check if they equal to each other entirely
        private bool CompareEachRatio(uint[] ratio1, uint[] ratio2)
        {
            // Compares only the first form1.cpu.Cores entries, so both arrays must be at least
            // that long. Returns true when Cores is 0.
            bool returner = true;
            for (int Counter = 0; Counter < form1.cpu.Cores; Counter++)
            {
                if (ratio1[Counter] != ratio2[Counter])
                {
                    returner = false;
                    break;
                }
            }
            return returner;
        }
        private bool CompareMaxRatio(uint[] ratio1, uint ratio2)
        {
            // True only when each of the first Cores ratios equals the single value ratio2.
            bool returner = true;
            for (int Counter = 0; Counter < form1.cpu.Cores; Counter++)
            {
                if (ratio1[Counter] != ratio2)
                {
                    returner = false;
                    break;
                }
            }
            return returner;
        }
        //--按下Normal Mode按鈕：假如speedstep, turbo mode, 時脈, 倍頻都跟預設值一樣，就不執行
        private void NormalModeButton_Click(object sender, EventArgs e)
        {
            // Ignored while form1 is busy. Any exception, such as defaultCoreRatioMax having fewer
            // than eight entries, is swallowed and Apply is not called.
            if (!form1.ThreadBusy())
            {
                try
                {
                    // Sets SpeedStep and Turbo Mode to index 1 and the BCLK box to the BIOS
                    // default before the check below.
                    form1.cpuform.SpeedStep_Box.SelectedIndex = 1;
                    form1.cpuform.TurboMode_Box.SelectedIndex = 1;
                    form1.cpuform.BCLKtextBox.Text = string.Format("{0:000.00}",
                                                                   form1.cpu.defaultBCLKBIOSsetting);
                    // All eight boxes are written whatever the core count, each from its own
                    // default maximum.
                    form1.cpuform.CoreRatiotextBox1.Text = form1.cpu.defaultCoreRatioMax[0].ToString();
                    form1.cpuform.CoreRatiotextBox2.Text = form1.cpu.defaultCoreRatioMax[1].ToString();
                    form1.cpuform.CoreRatiotextBox3.Text = form1.cpu.defaultCoreRatioMax[2].ToString();
                    form1.cpuform.CoreRatiotextBox4.Text = form1.cpu.defaultCoreRatioMax[3].ToString();
                    form1.cpuform.CoreRatiotextBox5.Text = form1.cpu.defaultCoreRatioMax[4].ToString();
                    form1.cpuform.CoreRatiotextBox6.Text = form1.cpu.defaultCoreRatioMax[5].ToString();
                    form1.cpuform.CoreRatiotextBox7.Text = form1.cpu.defaultCoreRatioMax[6].ToString();
                    form1.cpuform.CoreRatiotextBox8.Text = form1.cpu.defaultCoreRatioMax[7].ToString();
                    //--是否要執行
                    if (form1.cpuform.SpeedStep_Box.SelectedIndex == 1 &&
                        form1.cpuform.TurboMode_Box.SelectedIndex == 1 &&
                        form1.cpuform.BCLKsetting == form1.cpu.defaultBCLKBIOSsetting &&
                        CompareEachRatio(form1.cpu.CoreRatio, form1.cpu.defaultCoreRatioMax))
                    {
                        // Reached when BCLKsetting and every core's current ratio already equal
                        // the defaults. The selections were just set to 1, so only those two
                        // comparisons can fail.
                        AutoTuningPanel.Focus();
                        return;//不執行
                    }
                    // Applies the values just placed in the CPU page's controls.
                    form1.cpuform.CPUApply_button_Click(sender, e);
                    AutoTuningPanel.Focus();
                }
                catch { }
            }
        }

        //--按下OC Mode按鈕：假如speedstep, turbo mode, 時脈, 倍頻都跟預設值+OC幅度一樣，就不執行
        private void OCModeButton_Click(object sender, EventArgs e)
        {
            // Same flow as Normal Mode, but every core is set to the first default ratio plus one.
            if (!form1.ThreadBusy())
            {
                try
                {
                    form1.cpuform.SpeedStep_Box.SelectedIndex = 1;
                    form1.cpuform.TurboMode_Box.SelectedIndex = 1;
                    form1.cpuform.BCLKtextBox.Text = string.Format("{0:000.00}",
                                                                   form1.cpu.defaultBCLKBIOSsetting);
                    // All eight boxes get one value. For a default of 42 each box reads "43".
                    form1.cpuform.CoreRatiotextBox1.Text = form1.cpuform.CoreRatiotextBox2.Text = form1.cpuform.CoreRatiotextBox3.Text
                        = form1.cpuform.CoreRatiotextBox4.Text = form1.cpuform.CoreRatiotextBox5.Text = form1.cpuform.CoreRatiotextBox6.Text
                        = form1.cpuform.CoreRatiotextBox7.Text = form1.cpuform.CoreRatiotextBox8.Text
                        = (form1.cpu.defaultCoreRatioMax[0] + 1).ToString();
                    //--是否要執行
                    if (form1.cpuform.SpeedStep_Box.SelectedIndex == 1 &&
                        form1.cpuform.TurboMode_Box.SelectedIndex == 1 &&
                        form1.cpuform.BCLKsetting == form1.cpu.defaultBCLKBIOSsetting &&
                        CompareMaxRatio(form1.cpu.CoreRatio, form1.cpu.defaultCoreRatioMax[0] + 1))
                    {
                        // Skipped when every core already runs at default + 1 at the default BCLK.
                        AutoTuningPanel.Focus();
                        return;//不執行
                    }
                    form1.cpuform.CPUApply_button_Click(sender, e);
                    AutoTuningPanel.Focus();
                }
                catch { }
            }
        }

        /// <summary>
        /// Stops the page's updates and ends any tuning threads.
        /// </summary>
        private void AutoTuningForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Makes any further timer tick clear the log instead of sampling.
            Running = false;
            //--結束自動調整的threads
            if (TuningThread1 != null)
            { TuningThread1.Abort(); }
            // Each thread field holds only the latest started thread and is null before the first
            // run.
            if (TuningThread2 != null)
            { TuningThread2.Abort(); }
        }
    }
}
