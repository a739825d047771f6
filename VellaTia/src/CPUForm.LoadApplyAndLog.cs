/*
 * Loads and runs the CPU page. On load it reads hardware values into labels and combo boxes: a
 * CMOS fast-boot byte, model-specific registers for power and core/thread counts, and CPUID cache
 * subleaves. It then starts timer1, which samples CPU frequency and temperature into ring buffers
 * and redraws a scrolling graph. Core-ratio scroll bars and text boxes are kept in step with the
 * CoreRatioChanged array, and AdjustCoreRatio moves the other cores so none after the changed core
 * is above it and none before it is below it. Apply locks the inputs and runs the BCLK setting on
 * a background STA thread, which returns to the UI thread through form1.Invoke before and after.
 * Graph state (starti, endi, viewsize, viewframe, segment and the pens) is shared between the
 * timer and the view handlers under mlock.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Reflection;
using MiscLIB;
using CustomScrollBar;

namespace VellaTia
{
    public partial class CPUForm : Form
    {
        private void CPUForm_Load(object sender, EventArgs e)
        {
            uint eax = 0, edx = 0;

            // Gathers the 32 per-core designer controls into arrays indexed from 0, so element i
            // belongs to core i+1. The ratio-range loop below relies on CoreRatiotextBox and
            // CoreScrollBarEx having the same length.
            CoreRatiotextBox = new[] {CoreRatiotextBox1, CoreRatiotextBox2, CoreRatiotextBox3, CoreRatiotextBox4, CoreRatiotextBox5, CoreRatiotextBox6, CoreRatiotextBox7, CoreRatiotextBox8,
                CoreRatiotextBox9, CoreRatiotextBox10, CoreRatiotextBox11, CoreRatiotextBox12, CoreRatiotextBox13, CoreRatiotextBox14, CoreRatiotextBox15, CoreRatiotextBox16,
                CoreRatiotextBox17, CoreRatiotextBox18, CoreRatiotextBox19, CoreRatiotextBox20, CoreRatiotextBox21, CoreRatiotextBox22, CoreRatiotextBox23, CoreRatiotextBox24,
                CoreRatiotextBox25, CoreRatiotextBox26, CoreRatiotextBox27, CoreRatiotextBox28, CoreRatiotextBox29, CoreRatiotextBox30, CoreRatiotextBox31, CoreRatiotextBox32};
            CoreScrollBarEx = new[] {CoreScrollBarEx1, CoreScrollBarEx2, CoreScrollBarEx3, CoreScrollBarEx4, CoreScrollBarEx5, CoreScrollBarEx6, CoreScrollBarEx7, CoreScrollBarEx8,
                CoreScrollBarEx9, CoreScrollBarEx10, CoreScrollBarEx11, CoreScrollBarEx12, CoreScrollBarEx13, CoreScrollBarEx14, CoreScrollBarEx15, CoreScrollBarEx16,
                CoreScrollBarEx17, CoreScrollBarEx18, CoreScrollBarEx19, CoreScrollBarEx20, CoreScrollBarEx21, CoreScrollBarEx22, CoreScrollBarEx23, CoreScrollBarEx24,
                CoreScrollBarEx25, CoreScrollBarEx26, CoreScrollBarEx27, CoreScrollBarEx28, CoreScrollBarEx29, CoreScrollBarEx30, CoreScrollBarEx31, CoreScrollBarEx32};
            CoreAct_str = new[] {CoreAct_str1, CoreAct_str2, CoreAct_str3, CoreAct_str4, CoreAct_str5, CoreAct_str6, CoreAct_str7, CoreAct_str8,
                CoreAct_str9, CoreAct_str10, CoreAct_str11, CoreAct_str12, CoreAct_str13, CoreAct_str14, CoreAct_str15, CoreAct_str16,
                CoreAct_str17, CoreAct_str18, CoreAct_str19, CoreAct_str20, CoreAct_str21, CoreAct_str22, CoreAct_str23, CoreAct_str24,
                CoreAct_str25, CoreAct_str26, CoreAct_str27, CoreAct_str28, CoreAct_str29, CoreAct_str30, CoreAct_str31, CoreAct_str32};

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            foreach (Control c in CPUPanel.Controls)
                if (c.Name.Length >= "CoreRatiotextBox".Length && c.Name.Substring(0, "CoreRatiotextBox".Length) == "CoreRatiotextBox")
                {
                    // Each core text box carries its 1-based core number in Tag, which is shifted
                    // to 0-based to read CoreRatioChanged. Tag must therefore parse as an integer
                    // from 1 to the array's length, or int.Parse or the indexer throws.
                    int coreindex = int.Parse(c.Tag.ToString()) - 1;
                    c.Text = CoreRatioChanged[coreindex].ToString();
                }

            // The CMOS byte is used directly as the combo index, so only 0 (Disable) or 1 (Enable)
            // can be selected, and any other value makes the SelectedIndex assignment throw. The
            // row is made visible only when the feature preset reports support.
            FastBoot  = (int)WinIO.GetCMOS(0x72);
            FastBoot_Box.Items.Add("Disable");
            FastBoot_Box.Items.Add("Enable");
            FastBoot_Box.SelectedIndex = FastBoot;
            if (HardwareFeatures.FeaturePreSetting.FastBootSupport == true)
            {
                FastBoot_Label.Visible = true;
                FastBoot_Box.Visible = true;
            }

            SpeedStep_Box.Items.Add("Disable");
            SpeedStep_Box.Items.Add("Enable");
            // cpu.speedstep and cpu.turbomode use the same mapping, 0 for Disable and 1 for
            // Enable.
            SpeedStep_Box.SelectedIndex = cpu.speedstep;

            TurboMode_Box.Items.Add("Disable");
            TurboMode_Box.Items.Add("Enable");
            TurboMode_Box.SelectedIndex = cpu.turbomode;

            // Labels are localized from the embedded resource set before the values below are
            // filled in, and the manager's cached resources are released right after.
            ResourceManager resources = new ResourceManager("VellaTia.Language", Assembly.GetExecutingAssembly());
            Reload_MultiLanguage(resources);
            resources.ReleaseAllResources();

            // With overclocking support, each core's scroll bar takes its minimum and maximum
            // ratio from row i of cpu.CoreRatioRange (column 0 is the minimum, column 1 the
            // maximum), and a LargeChange of 1 makes a page step move one ratio. Core 1 is set on
            // its own, so the loop covers array indices 1 through 31.
            if (HardwareFeatures.FeaturePreSetting.OCSupport == true)
            {
                CoreScrollBarEx1.Minimum = (int)cpu.CoreRatioRange[0, 0];
                CoreScrollBarEx1.Maximum = (int)cpu.CoreRatioRange[0, 1];
                CoreScrollBarEx1.LargeChange = 1;

                for (int i = 1; i < CoreRatiotextBox.Length; i++)
                {
                    CoreScrollBarEx[i].Minimum = (int)cpu.CoreRatioRange[i, 0];
                    CoreScrollBarEx[i].Maximum = (int)cpu.CoreRatioRange[i, 1];
                    CoreScrollBarEx[i].LargeChange = 1;
                }
            }


            // Draws horizontal dash-dot grid lines into BackgroundDrawArea from the bottom row
            // upward, spaced Height/9 apart by integer division. For a 181-pixel box the step is
            // 20, so lines land at y=180, 160, …, 20 (nine lines), stopping before y reaches 0.
            bkg = Graphics.FromImage(BackgroundDrawArea);
            using (Pen dashLinePen = new Pen(Color.FromArgb(64, 64, 64)))
            {
                dashLinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;

                int p = pictureBox1.Height-1;
                while (p > 0)
                {
                    bkg.DrawLine(dashLinePen, 0, p, pictureBox1.Width-1, p);
                    p -= (pictureBox1.Height / 9);
                }
            }

            // The finished grid is copied once onto logg.
            logg.DrawImage(BackgroundDrawArea, 0, 0);
            
            VCPU_Box.WarningPoint = HardwareFeatures.FeaturePreSetting.FeatureSetting.VCPU_WarningPoint;
            try
            {
                // The first register's low 4 bits are an exponent, so pwr_unit = 2^n; for example
                // n = 3 gives 8. The second register's low 16 bits are divided by it, e.g. 760 / 8
                // = 95, shown as "95W". A failed read leaves TDP at 0 and the label blank.
                WinIO.RDMSR(0x606, ref eax, ref edx);
                pwr_unit = (int)Math.Pow(2.0, (eax & 0xF));
                WinIO.RDMSR(0x614, ref eax, ref edx);
                TDP = (int)((eax & 0xFFFF) / pwr_unit);
            }
            catch
            {
                TDP = 0;
            }
            if (TDP > 0)
                CPUinfo_TDPLabel.Text = string.Format("{0}W", TDP);
            else
                CPUinfo_TDPLabel.Text = "";

            try
            {
                // One register gives both counts: the low 16 bits are threads and the high 16 bits
                // are cores. For example, eax = 0x00080010 gives 16 threads and 8 cores. A zero
                // count, whether read or from a failure, blanks its label; cores is also the
                // multiplier in the cache labels below.
                WinIO.RDMSR(0x35, ref eax, ref edx);
                threads = (int)(eax & 0xFFFF);
                cores = (int)((eax & 0xFFFF0000) >> 16);
            }
            catch
            {
                cores = 0;
                threads = 0;
            }
            if (cores > 0)
                CPUinfo_CoresLabel.Text = cores.ToString();
            else
                CPUinfo_CoresLabel.Text = "";
            if (threads > 0)
                CPUinfo_ThreadsLabel.Text = threads.ToString();
            else
                CPUinfo_ThreadsLabel.Text = "";

            uint level;
            uint partiotions;
            uint linesize;
            uint sets;
            // Any exception ends the scan quietly; cache values found before it are kept and the
            // rest stay as they were.
            try
            {
                // Walks subleaves 0 to 7 through CPUID_EAX4, each returning EAX, EBX, ECX and EDX
                // as 16 little-endian bytes that are reassembled into uints. An all-zero subleaf
                // ends the list early.
                for (int i = 0; i < 8; i++)
                {
                    byte[] result = new byte[16];
                    CPUID_EAX4 cpuIDEAX4 = new CPUID_EAX4();
                    cpuIDEAX4.Invoke(i, result);
                    uint eax4 = (uint)(result[0] + (result[1] << 8) + (result[2] << 16) + (result[3] << 24));
                    uint ebx4 = (uint)(result[4] + (result[5] << 8) + (result[6] << 16) + (result[7] << 24));
                    uint ecx4 = (uint)(result[8] + (result[9] << 8) + (result[10] << 16) + (result[11] << 24));
                    uint edx4 = (uint)(result[12] + (result[13] << 8) + (result[14] << 16) + (result[15] << 24));
                    if ((eax4 | ebx4 | ecx4 | edx4) == 0)
                        break;
                    // The code takes the level from EAX bits 7–5 and the type from bits 4–0. From
                    // EBX it takes ways (bits 31–22), partitions (bits 21–12) and line size (bits
                    // 11–0), and it reads sets from ECX; these four are stored minus one, hence
                    // the +1. Size is ways × partitions × line size × sets, e.g. 8 × 1 × 64 × 64 =
                    // 32768 bytes, shown as 32 KB.
                    level = (eax4 & 0xE0) >> 5;
                    partiotions = ((ebx4 >> 12) & 0x3FF) + 1;
                    linesize = ((ebx4) & 0xFFF) + 1;
                    sets = ecx4 + 1;
                    // Only level-1 data or instruction entries and level-2 or level-3 unified
                    // entries are kept; other types and levels are skipped, and a later matching
                    // entry overwrites an earlier one.
                    if (level == 1)
                    {
                        if ((eax4 & 0x1F) == 1) //Data Cache
                        {
                            L1CacheDataWay = (ebx4 >> 22) + 1;
                            L1CacheDataSize = L1CacheDataWay * partiotions * linesize * sets;
                        }
                        else if ((eax4 & 0x1F) == 2) //Instruction Cache
                        {
                            L1CacheInstWay = (ebx4 >> 22) + 1;
                            L1CacheInstSize = L1CacheInstWay * partiotions * linesize * sets;
                        }
                    }
                    else if (level == 2)
                    {
                        if ((eax4 & 0x1F) == 3)  //L2 unified cache
                        {
                            L2CacheWay = (ebx4 >> 22) + 1;
                            L2CacheSize = L2CacheWay * partiotions * linesize * sets;
                        }
                    }
                    else if (level == 3 && (eax4 & 0x1F) == 3) //L3 unified cache
                    {
                        L3CacheWay = (ebx4 >> 22) + 1;
                        L3CacheSize = L3CacheWay * partiotions * linesize * sets;
                    }
                }
            }
            catch
            {
            }

            // L1 and L2 are per-core sizes, so they are printed with the core count as a
            // multiplier; for example, 8 cores and 32768 bytes gives "8 x 32 KB". A zero size or
            // way count blanks its label.
            if (L1CacheDataSize > 0)
                CacheL1DataSizeLabel.Text = string.Format("{0} x {1} KB",  cores, L1CacheDataSize / 1024);
            else
                CacheL1DataSizeLabel.Text = "";
            if (L1CacheDataWay > 0)
                CacheL1DataWayLabel.Text = string.Format("{0}-way", L1CacheDataWay);
            else
                CacheL1DataWayLabel.Text = "";
            if (L1CacheInstSize > 0)
                CacheL1InstSizeLabel.Text = string.Format("{0} x {1} KB", cores, L1CacheInstSize / 1024);
            else
                CacheL1InstSizeLabel.Text = "";
            if (L1CacheInstWay > 0)
                CacheL1InstWayLabel.Text = string.Format("{0}-way", L1CacheInstWay);
            else
                CacheL1InstWayLabel.Text = "";
            if (L2CacheSize > 0)
                CacheL2SizeLabel.Text = string.Format("{0} x {1} KB", cores, L2CacheSize / 1024);
            else
                CacheL2SizeLabel.Text = "";
            if (L2CacheWay > 0)
                CacheL2WayLabel.Text = string.Format("{0}-way", L2CacheWay);
            else
                CacheL2WayLabel.Text = "";
            // L3 is printed once. It is shown in MB when the whole-KB size exceeds 1024: an exact
            // multiple of 1048576 prints whole (12582912 gives "12 MB"), and anything else prints
            // with two decimals (6815744 gives "6.50 MB"). Exactly 1048576 bytes or less prints in
            // KB, e.g. "1024 KB".
            if (L3CacheSize > 0)
            {
                if (L3CacheSize / 1024 > 1024)
                {
                    if (((L3CacheSize % 1048576) == 0))
                        CacheL3SizeLabel.Text = string.Format("{0} MB", L3CacheSize / 1048576);
                    else
                        CacheL3SizeLabel.Text = string.Format("{0:0.00} MB", (float)L3CacheSize / 1048576.0f);
                }
                else
                    CacheL3SizeLabel.Text = string.Format("{0} KB", L3CacheSize / 1024);
            }
            else
                CacheL3SizeLabel.Text = "";
            if (L3CacheWay > 0)
                CacheL3WayLabel.Text = string.Format("{0}-way", L3CacheWay);
            else
                CacheL3WayLabel.Text = "";

            // range is how far the panel extends past the form, and step is one hundredth of it
            // with the sign flipped; a 900-pixel panel in a 600-pixel form gives range 300 and
            // step -3.
            range = CPUPanel.Height - this.Height;
            step = (-range) / 100f;
            // timer1 is started last, after every label and the grid are ready.
            timer1.Enabled = true;
        }
        /// <summary>
        /// Owner-draws a combo entry. A selected entry has its Selected flag cleared and its back
        /// color replaced by the box's ColorSystem, or gray when that is black, instead of the
        /// standard highlight; text is always white. Any exception, such as Items[-1] when Index is
        /// -1, is swallowed and the item stays undrawn.
        /// </summary>
        private void CPUForm_myComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                MyComboBox myComboBox1 = sender as MyComboBox;
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e = new DrawItemEventArgs(e.Graphics, e.Font,
                        e.Bounds, e.Index, e.State ^ DrawItemState.Selected,
                        e.ForeColor, ((myComboBox1.ColorSystem == Color.Black) ? Color.Gray : myComboBox1.ColorSystem));
                }
                e.DrawBackground();
                e.Graphics.DrawString(myComboBox1.Items[e.Index].ToString(), e.Font, Brushes.White, e.Bounds, StringFormat.GenericDefault);
                e.DrawFocusRectangle();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Enables or disables every CPUPanel control whose name is longer than four characters and
        /// starts with "Core". This includes the per-core text boxes, scroll bars and CoreAct_str
        /// labels together.
        /// </summary>
        private void BCLKCoresPanelEnabled(bool update)
        {
            foreach (Control c in CPUPanel.Controls)
            {
                if (c.Name.Length > 0x04 && c.Name.Substring(0x00, 0x04) == "Core")
                    c.Enabled = update;
            }
        }
        /// <summary>
        /// Turning SpeedStep off (index 0) forces turbo to Disable before locking its box; turning
        /// SpeedStep on only unlocks the box and keeps its current choice.
        /// </summary>
        private void SpeedStep_Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SpeedStep_Box.SelectedIndex == 0)
            {
                // The Count check avoids setting an index on an empty list, which would throw.
                // Setting the index raises the turbo box's SelectedIndexChanged event when the
                // index actually changes.
                if (TurboMode_Box.Items.Count > 0)
                    TurboMode_Box.SelectedIndex = 0;
                TurboMode_Box.Enabled = false;
            }
            else
                TurboMode_Box.Enabled = true;

        }
        /// <summary>
        /// Per-core ratio controls are usable only while turbo is enabled (index 1); index 0 greys
        /// all of them out.
        /// </summary>
        private void TurboMode_Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TurboMode_Box.SelectedIndex == 0) //Turbo mode disable
            {
                BCLKCoresPanelEnabled(false);
            }
            else
            {
                BCLKCoresPanelEnabled(true);
            }
        }

        /// <summary>
        /// Builds the names of the core's text box and CoreAct_str label from the scroll bar's Tag
        /// (the 1-based core number), writes the ratio into the box and shows BCLK × ratio in the
        /// label. Below 10000 the value is right-aligned in five characters with one decimal (BCLK
        /// 100 and ratio 45 give "4500.0M"); otherwise it is a five-digit integer. BCLKtextBox must
        /// hold a number, since double.Parse throws otherwise.
        /// </summary>
        void scrollBarEx_Scroll(object sender, ScrollEventArgs e)
        {
            int CoreIndex;
            string coretextbox_name;
            string coreact_name;
            double actFrequency;
            ScrollBarEx scrollBarEx = sender as ScrollBarEx;
            CoreIndex = int.Parse(scrollBarEx.Tag.ToString());
            coretextbox_name = "CoreRatiotextBox" + CoreIndex.ToString();
            coreact_name = "CoreAct_str" + CoreIndex.ToString();
            foreach (Control c in CPUPanel.Controls)
            {
                if (c.Name == coretextbox_name)
                {
                    // Writing Text raises the box's TextChanged event. If
                    // CoreRatiotextBox_TextChanged is attached to the box, this write is what
                    // stores the ratio and runs AdjustCoreRatio.
                    c.Text = scrollBarEx.Value.ToString();
                }
                else if (c.Name == coreact_name)
                {
                    actFrequency = double.Parse(BCLKtextBox.Text) * scrollBarEx.Value;
                    if (actFrequency < 10000)
                        c.Text = string.Format("{0,5:#.0}M", actFrequency);
                    else
                        c.Text = string.Format("{0:00000}M", actFrequency);
                }
            }
        }
        /// <summary>
        /// Orders the ratios around core item (1-based). Any later core whose scroll bar is above
        /// value is lowered to it, and any earlier core whose stored ratio is below value is raised
        /// to it. For item 3, value 40 and ratios 45, 38, 40, 42, 36: core 2 becomes 40, core 4
        /// becomes 40, core 5 stays 36 and core 1 keeps 45. Each lookup scans CPUPanel.Controls by
        /// name.
        /// </summary>
        void AdjustCoreRatio(int item, int value)
        {
            string coreTrackbarName;
            //Adjust all core greater than item
            for (int i = item + 1; i <= CoreRatioChanged.Length; i++)
            {
                coreTrackbarName = "CoreScrollBarEx" + i.ToString();
                foreach (Control ct in CPUPanel.Controls)
                {
                    if (ct.Name == coreTrackbarName)
                    {
                        ScrollBarEx scrollBarEx = ct as ScrollBarEx;
                        // This break only leaves the control search, and the outer loop goes on,
                        // so a core at or below value does not stop later cores from being
                        // lowered. Here the scroll bar's Value, not CoreRatioChanged, is compared.
                        if (scrollBarEx.Value <= value)
                            break;
                        scrollBarEx.Value = value;
                        CoreRatioChanged[i - 1] = (uint)value;
                        break;
                    }
                }
            }
            //Adjust all core less than item if value is smallest than that
            for (int i = item - 1; i >= 1; i--)
            {
                coreTrackbarName = "CoreScrollBarEx" + i.ToString();
                foreach (Control ct in CPUPanel.Controls)
                {
                    if (ct.Name == coreTrackbarName)
                    {
                        ScrollBarEx scrollBarEx = ct as ScrollBarEx;
                        if (CoreRatioChanged[i - 1] < value)
                        {
                            scrollBarEx.Value = value;
                            CoreRatioChanged[i - 1] = (uint)value;
                            break;
                        }
                        // An earlier core already at or above value keeps its stored ratio, and
                        // its scroll bar is reset to that stored value.
                        scrollBarEx.Value = (int)CoreRatioChanged[i - 1];
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Acts only on text that parses as an integer within the core's scroll-bar range; anything
        /// else is ignored here and left for the Validated handler. A valid value updates the
        /// scroll bar and the stored ratio (at index Tag - 1), then moves neighbouring cores
        /// through AdjustCoreRatio.
        /// </summary>
        private void CoreRatiotextBox_TextChanged(object sender, EventArgs e)
        {
            int CoreIndex;
            string coreTrackbarName;
            int input;
            TextBox textbox = sender as TextBox;
            if (Int32.TryParse(textbox.Text, out input))
            {
                CoreIndex = int.Parse(textbox.Tag.ToString());
                coreTrackbarName = "CoreScrollBarEx" + CoreIndex.ToString();
                foreach (Control c in CPUPanel.Controls)
                {
                    if (c.Name == coreTrackbarName)
                    {
                        ScrollBarEx scrollBarEx = c as ScrollBarEx;
                        if (input < scrollBarEx.Minimum || input > scrollBarEx.Maximum)
                            break;
                        scrollBarEx.Value = input;
                        CoreRatioChanged[CoreIndex - 1] = (uint)input;
                        AdjustCoreRatio(CoreIndex, input);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Normalises the box when validation runs. Text that does not parse, or falls outside the
        /// scroll bar's range, is replaced by the core's stored ratio; for example, "99" with a
        /// maximum of 60 reverts to the last accepted value. The scroll bar's value is then written
        /// back as text, which raises TextChanged again when the text differs.
        /// </summary>
        private void CoreRatiotextBox_Validated(object sender, EventArgs e)
        {
            int input;
            TextBox textbox = sender as TextBox;
            int CoreIndex = int.Parse(textbox.Tag.ToString());
            string coreTrackbarName = "CoreScrollBarEx" + CoreIndex.ToString();
            foreach (Control c in CPUPanel.Controls)
            {
                if (c.Name == coreTrackbarName)
                {
                    ScrollBarEx scrollBarEx = c as ScrollBarEx;
                    if (!Int32.TryParse(textbox.Text, out input))
                        input = (int)CoreRatioChanged[CoreIndex - 1];
                    if (input < scrollBarEx.Minimum || input > scrollBarEx.Maximum)
                    {
                        input = (int)CoreRatioChanged[CoreIndex - 1];
                    }
                    scrollBarEx.Value = input;
                    scrollBarEx.Invalidate();
                    textbox.Text = scrollBarEx.Value.ToString();
                    AdjustCoreRatio(CoreIndex, input);
                    break;
                }
            }
        }
        /// <summary>
        /// Always returns false, so no message is ever consumed here.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            return false;
        }
        /// <summary>
        /// Matches controls by their exact runtime type name, so only MyComboBox, ScrollBarEx,
        /// TextBox and MyButton instances are switched. Labels, and controls of derived types with
        /// other names, keep their state.
        /// </summary>
        private void SetSelectableItemsProperties(bool value)
        {
            string comboboxString = "MyComboBox";
            string scrollbarexString = "ScrollBarEx";
            string textboxString = "TextBox";
            string buttonString = "MyButton";
            string typeString;

            foreach (Control c in CPUPanel.Controls)
            {
                typeString = c.GetType().Name;
                if (typeString == comboboxString || typeString == scrollbarexString ||
                    typeString == textboxString || typeString == buttonString)
                {
                    c.Enabled = value;
                }
            }
        }
        /// <summary>
        /// Locks the panel's inputs and shows a wait cursor on form1, then does the work on a
        /// background STA thread. The thread invokes onto the UI thread to push a pending VCPU
        /// change, applies BCLKsetting off the UI thread, then invokes CPUApplyStatus on the UI
        /// thread. form1.Invoke is synchronous, so each step finishes before the next begins.
        /// </summary>
        public void CPUApply_button_Click(object sender, EventArgs e)
        {
            CPUApplying = true;
            SetSelectableItemsProperties(false);
            form1.Cursor = Cursors.WaitCursor;
            Thread thread = new Thread(delegate(object obj)
            {
                Action<string> myDelegate;
                bool reboot = false, result = false, NeedReboot = false;

                myDelegate = (_s) =>
                {
                    if (VCPU_Box.needResetting == true)
                    {
                        // needResetting is cleared before VCPU_Box_Changed runs, so the pending
                        // change is pushed once per apply.
                        VCPU_Box.needResetting = false;
                        form1.voltageform.VCPU_Box_Changed();
                    }
                };
                form1.Invoke(myDelegate, ""); //Back to UI thread (invoke) let main form can read voltage
                HardwareFeatures.FeaturePreSetting.FeatureSetting.BCLKSetting(BCLKsetting);
                Action<string> _myDelegate;
                _myDelegate = (_s) =>
                {
                    CPUApplyStatus(true, reboot);
                };
                form1.Invoke(_myDelegate, "");
            });
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread it does not keep the process alive if the application exits
            // mid-apply.
            thread.IsBackground = true;
            thread.Start();

            // Focus moves to the BCLK scroll bar right away, while the thread is still running.
            BCLKscrollBarEx.Focus();
        }
        /// <summary>
        /// Swaps the box's background to MouseEnterColor while the pointer is over it; the leave
        /// handler restores MouseLeaveColor.
        /// </summary>
        private void CoreRatiotextBox_MouseEnter(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;
            textbox.BackColor = MouseEnterColor;
        }
        private void CoreRatiotextBox_MouseLeave(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;
            textbox.BackColor = MouseLeaveColor;
        }
        private void ScrollViewRange_Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs under mlock because timer1_Tick reads viewframe and segment while drawing.
            // Index 0, 1 or 2 gives a window of 60, 120 or 180 samples, and segment is the pixel
            // width per sample; a 600-pixel box at 120 samples gives 5. While sampling is paused,
            // the graph is redrawn at once if scrollg exists.
            lock (mlock)
            {
                viewframe = (ScrollViewRange_Box.SelectedIndex + 1) * 60;
                segment = (float)pictureBox1.Width / (float)viewframe;
                if (!timer1.Enabled && scrollg != null)
                {
                    DrawLog();
                }
            }
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Running gates sampling: while it is false, ticks do nothing and the buffers do not
            // advance.
            if (!Running) return;

            // Any exception in sampling or drawing silently abandons the rest of that tick,
            // possibly after endi has already moved.
            try
            {
                // endi is the ring-buffer slot of the newest sample. It advances before the write,
                // wrapping to 0 after Maxframe - 1. Frequency is stored as cpu.BCLK × core 1's
                // ratio / 1000, alongside the CPU temperature from sio.
                endi = (endi + 1) % Maxframe;
                CPUFrequencyLog[endi] = (float)(cpu.BCLK * cpu.CoreRatio[0] / 1000);
                CPUTemperatureLog[endi] = (float)sio.TEMPERATURE_CPU;
                lock (mlock)
                {
                    // viewsize counts stored samples, capped at Maxframe. Until it reaches
                    // viewframe the graph starts at slot 0; after that, starti is the oldest slot
                    // in the window, viewframe - 1 back from endi. With viewframe 60 and endi 10,
                    // (10 - 59) % Maxframe is -49 in C#, so Maxframe is added to give Maxframe -
                    // 49.
                    viewsize++;
                    if (viewsize > Maxframe)
                        viewsize = Maxframe;
                    if (viewsize < viewframe)
                    {
                        starti = 0;
                    }
                    else
                    {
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
        /// Clears the overlay and redraws each visible series as connected segments from starti to
        /// endi, with x stepping by segment per sample; callers hold mlock. y is inverted so larger
        /// values rise: y = Height - v × Height / scale, with scale 11320 for frequency and 100 for
        /// temperature. In a 200-pixel box a temperature of 50 lands at y = 100. When starti equals
        /// endi nothing is drawn.
        /// </summary>
        private void DrawLog()
        {
            scrollg.Clear(Color.Transparent);

            if (CPUFrequencyScrollView == true)
            {
                float startp_x;
                float start_y;
                float endp_x;
                float end_y;
                int offset = 0;
                // Contiguous case: the window lies in one run of the buffer, so i and i + 1 stay
                // at or below endi.
                if (starti < endi)
                {
                    for (int i = starti; i < endi; i++)
                    {
                        startp_x = segment * offset;
                        start_y = pictureBox1.Height - CPUFrequencyLog[i] * pictureBox1.Height / 11320.0f;
                        endp_x = startp_x + segment;
                        end_y = pictureBox1.Height - CPUFrequencyLog[i + 1] * pictureBox1.Height / 11320.0f;
                        scrollg.DrawLine(CPUFrequencyPen, startp_x, start_y, endp_x, end_y);
                        offset++;
                    }
                }
                else if (starti > endi)
                {
                    // Wrapped case: draws from starti to the last slot, 179, bridges slot 179 to
                    // slot 0 with one segment, then continues from 0 up to endi. offset keeps
                    // running throughout, so x stays continuous.
                    for (int i = starti; i < 180-1; i++)
                    {
                        startp_x = segment * offset;
                        start_y = pictureBox1.Height - CPUFrequencyLog[i] * pictureBox1.Height / 11320.0f;
                        endp_x = startp_x + segment;
                        end_y = pictureBox1.Height - CPUFrequencyLog[i + 1] * pictureBox1.Height / 11320.0f;
                        scrollg.DrawLine(CPUFrequencyPen, startp_x, start_y, endp_x, end_y);
                        offset++;
                    }
                    startp_x = segment * offset;
                    start_y = pictureBox1.Height - CPUFrequencyLog[180 - 1] * pictureBox1.Height / 11320.0f;
                    endp_x = startp_x + segment;
                    end_y = pictureBox1.Height - CPUFrequencyLog[0] * pictureBox1.Height / 11320.0f;
                    scrollg.DrawLine(CPUFrequencyPen, startp_x, start_y, endp_x, end_y);
                    offset++;
                    for (int i = 0; i < endi; i++)
                    {
                        startp_x = segment * offset;
                        start_y = pictureBox1.Height - CPUFrequencyLog[i] * pictureBox1.Height / 11320.0f;
                        endp_x = startp_x + segment;
                        end_y = pictureBox1.Height - CPUFrequencyLog[i + 1] * pictureBox1.Height / 11320.0f;
                        scrollg.DrawLine(CPUFrequencyPen, startp_x, start_y, endp_x, end_y);
                        offset++;
                    }
                }
            }
            // Temperature uses the same two cases with its own pen and a scale where 100 fills the
            // height.
            if (CPUTemperatureScrollView == true)
            {
                float startp_x;
                float start_y;
                float endp_x;
                float end_y;
                int offset = 0;
                if (starti < endi)
                {
                    for (int i = starti; i < endi; i++)
                    {
                        startp_x = segment * offset;
                        start_y = pictureBox1.Height - CPUTemperatureLog[i] * pictureBox1.Height / 100.0f;
                        endp_x = startp_x + segment;
                        end_y = pictureBox1.Height - CPUTemperatureLog[i + 1] * pictureBox1.Height / 100.0f;
                        scrollg.DrawLine(CPUTemperaturePen, startp_x, start_y, endp_x, end_y);
                        offset++;
                    }
                }
                else if (starti > endi)
                {
                    for (int i = starti; i < 180 - 1; i++)
                    {
                        startp_x = segment * offset;
                        start_y = pictureBox1.Height - CPUTemperatureLog[i] * pictureBox1.Height / 100.0f;
                        endp_x = startp_x + segment;
                        end_y = pictureBox1.Height - CPUTemperatureLog[i + 1] * pictureBox1.Height / 100.0f;
                        scrollg.DrawLine(CPUTemperaturePen, startp_x, start_y, endp_x, end_y);
                        offset++;
                    }
                    startp_x = segment * offset;
                    start_y = pictureBox1.Height - CPUTemperatureLog[180 - 1] * pictureBox1.Height / 100.0f;
                    endp_x = startp_x + segment;
                    end_y = pictureBox1.Height - CPUTemperatureLog[0] * pictureBox1.Height / 100.0f;
                    scrollg.DrawLine(CPUTemperaturePen, startp_x, start_y, endp_x, end_y);
                    offset++;
                    for (int i = 0; i < endi; i++)
                    {
                        startp_x = segment * offset;
                        start_y = pictureBox1.Height - CPUTemperatureLog[i] * pictureBox1.Height / 100.0f;
                        endp_x = startp_x + segment;
                        end_y = pictureBox1.Height - CPUTemperatureLog[i + 1] * pictureBox1.Height / 100.0f;
                        scrollg.DrawLine(CPUTemperaturePen, startp_x, start_y, endp_x, end_y);
                        offset++;
                    }
                }
            }
            // The numeric readout follows the newest sample only while OnScrollPicture is false,
            // and errors from ShowLog_str are ignored.
            if (OnScrollPicture == false)
            {
                try
                {
                    ShowLog_str(endi);
                }
                catch { }
            }
            // Refresh repaints pictureBox1 at once rather than waiting for the next paint cycle.
            pictureBox1.Refresh();
        }
        /// <summary>
        /// Hovering the frequency series switches it to a 3-pixel orange pen. The pen is replaced
        /// under mlock because DrawLog reads it, and the graph is redrawn here only while paused.
        /// The label takes the series color when the series is visible and DimGray when it is
        /// hidden.
        /// </summary>
        private void ViewCPUFrequency_Enter(object sender, EventArgs e)
        {
            lock (mlock)
            {
                CPUFrequencyPen = new Pen(Brushes.Orange, 3.0f);
                if (!timer1.Enabled) DrawLog();
            }
            if (CPUFrequencyScrollView == true)
                CPUFrequencyLabel.ForeColor = Color.Orange;
            else
                CPUFrequencyLabel.ForeColor = Color.DimGray;
            CPUFrequencyLog_str.ForeColor = Color.Orange;
        }
        /// <summary>
        /// Mirror of the Enter handler, restoring the 1-pixel dark orange pen and the normal label
        /// colors.
        /// </summary>
        private void ViewCPUFrequency_Leave(object sender, EventArgs e)
        {
            lock (mlock)
            {
                CPUFrequencyPen = new Pen(Brushes.DarkOrange, 1.0f);
                if (!timer1.Enabled) DrawLog();
            }
            if (CPUFrequencyScrollView == true)
                CPUFrequencyLabel.ForeColor = Color.DarkOrange;
            else
                CPUFrequencyLabel.ForeColor = Color.DimGray;
            CPUFrequencyLog_str.ForeColor = Color.DarkOrange;
        }
        /// <summary>
        /// Toggles whether the frequency series is drawn. While paused the change shows at once;
        /// otherwise it appears on the next tick.
        /// </summary>
        private void ViewCPUFrequency_Click(object sender, EventArgs e)
        {
            lock (mlock)
            {
                if (CPUFrequencyScrollView == true)
                {
                    CPUFrequencyScrollView = false;
                    CPUFrequencyLabel.ForeColor = Color.DimGray;
                }
                else
                {
                    CPUFrequencyScrollView = true;
                    CPUFrequencyLabel.ForeColor = Color.DarkOrange;
                }
                if (!timer1.Enabled) DrawLog();
            }
        }
        /// <summary>
        /// Stopping timer1 also stops recording samples, since timer1_Tick is what writes them. The
        /// button then offers the opposite action, using localized strings.
        /// </summary>
        private void ScrollButton_Click(object sender, EventArgs e)
        {
            ResourceManager resources = new ResourceManager("VellaTia.Language", Assembly.GetExecutingAssembly());

            if (timer1.Enabled == true)
            {
                timer1.Enabled = false;
                ScrollButton.Text = resources.GetString("Common_Resume");
            }
            else
            {
                timer1.Enabled = true;
                ScrollButton.Text = resources.GetString("Common_Pause");
            }
            pictureBox1.Focus();
            resources.ReleaseAllResources();
        }
        /// <summary>
        /// Same pattern as the frequency handlers, using MediumTurquoise for the highlighted
        /// 3-pixel pen.
        /// </summary>
        private void ViewCPUTemperature_Enter(object sender, EventArgs e)
        {
            lock (mlock)
            {
                CPUTemperaturePen = new Pen(Brushes.MediumTurquoise, 3.0f);
                if (!timer1.Enabled) DrawLog();
            }
            if (CPUTemperatureScrollView == true)
                CPUTemperatureLabel.ForeColor = Color.MediumTurquoise;
            else
                CPUTemperatureLabel.ForeColor = Color.DimGray;
            CPUTemperatureLog_str.ForeColor = Color.MediumTurquoise;
        }

        /// <summary>
        /// Restores the 1-pixel LightSeaGreen pen and label colors, redrawing only while paused.
        /// </summary>
        private void ViewCPUTemperature_Leave(object sender, EventArgs e)
        {
            lock (mlock)
            {
                CPUTemperaturePen = new Pen(Brushes.LightSeaGreen, 1.0f);
                if (!timer1.Enabled) DrawLog();
            }
            if (CPUTemperatureScrollView == true)
                CPUTemperatureLabel.ForeColor = Color.LightSeaGreen;
            else
                CPUTemperatureLabel.ForeColor = Color.DimGray;
            CPUTemperatureLog_str.ForeColor = Color.LightSeaGreen;
        }
    }
}
