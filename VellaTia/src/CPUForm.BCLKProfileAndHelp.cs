/*
 * Handles the user events of the CPU tuning form: a cursor and readout over a frequency and
 * temperature history chart, BCLK slider and text box kept in step, profiles saved to and loaded
 * from INI files, defaults, CPU voltage confirmation, colour themes, help text paging and
 * scrolling of the settings panel. The chart handlers share mouseX, the logg overlay and the
 * history arrays under mlock. Whenever the BCLK slider value is written, the text shows value/100,
 * and text the user types is snapped back onto the slider in Validated. Profile files carry a
 * "Note" marker that loading checks before it reads any other key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VellaTia.HardwareFeatures;
using MiscLIB;
namespace VellaTia
{
    public partial class CPUForm : Form
    {
        private void ViewCPUTemperature_Click(object sender,EventArgs e)
        {
            // Taken under mlock so the flag and label colour cannot change while a timer-driven
            // redraw is reading them.
            lock(mlock)
            {
                if (CPUTemperatureScrollView)
                {
                    CPUTemperatureScrollView = false;
                    CPUTemperatureLabel.ForeColor = Color.DimGray;
                }
                else
                {
                    CPUTemperatureScrollView = true;
                    CPUTemperatureLabel.ForeColor = Color.LightSeaGreen;
                }
                // When timer1 is stopped, DrawLog is called directly so the toggle shows at once
                // without waiting for a tick.
                if (!timer1.Enabled) DrawLog();
            }
        }
        //特定區域跟隨鼠标移动
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            lock (mlock)
            {
                // The stored column is read later by pictureBox1_Paint to choose which history
                // sample to show.
                mouseX = e.Location.X;
                using (Pen p1 = new Pen(Color.FromArgb(84, 84, 84), 1))
                {
                    // The overlay is cleared first, then the vertical cursor line is drawn, then
                    // BackgroundDrawArea is composited over it, so each move leaves only one line.
                    logg.Clear(Color.Transparent);
                    logg.DrawLine(p1, mouseX, 0, mouseX, pictureBox1.Height);
                    logg.DrawImage(BackgroundDrawArea, 0, 0);
                    pictureBox1.Refresh();
                }
            }
        }
        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            lock (mlock)
            {
                // Clearing OnScrollPicture stops Paint from updating the readout labels. mouseX is
                // parked on the last pixel column, and the overlay is redrawn without a cursor
                // line.
                OnScrollPicture = false;
                mouseX = pictureBox1.Width - 1;
                logg.Clear(Color.Transparent);
                logg.DrawImage(BackgroundDrawArea, 0, 0);
                pictureBox1.Refresh();
            }
        }
        /// <summary>
        /// Fills the readout labels from the two history arrays at the given slot. A stored 0 is
        /// treated as "no sample", and the label is blanked with spaces instead of showing 0.
        /// </summary>
        private void ShowLog_str(int index)
        {
            float temp;
            temp = ((float[])CPUFrequencyLog)[index];
            if (temp != 0)
                this.CPUFrequencyLog_str.Text = ((float[])CPUFrequencyLog)[index].ToString() + "MHz";
            else this.CPUFrequencyLog_str.Text = "       ";
            temp = ((float[])CPUTemperatureLog)[index];
            if (temp != 0)
                this.CPUTemperatureLog_str.Text = ((float[])CPUTemperatureLog)[index].ToString() + "℃";
            else this.CPUTemperatureLog_str.Text = "     ";
        }
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            lock (mlock)
            {
                if (OnScrollPicture)
                {
                    // The history is a ring of Maxframe slots starting at starti. For example,
                    // starti 50, mouseX 120 and segment 4 give 50+30=80, and 80 % Maxframe wraps
                    // past the end of the buffer.
                    int index = (starti + (int)(mouseX / segment)) % Maxframe;
                    // Any exception from the lookup, such as an index outside the arrays, is
                    // swallowed so painting never fails.
                    try
                    {
                        ShowLog_str(index);
                    }
                    catch
                    { }
                }
            }
        }
        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            OnScrollPicture = true;
        }
        private void HelpStr_Up_Click(object sender, EventArgs e)
        {
            HelpStr.Up();
        }
        private void HelpStr_Down_Click(object sender, EventArgs e)
        {
            HelpStr.Down();
        }
        private void BCLKscrollBarEx_Scroll(object sender, ScrollEventArgs e)
        {
            // The slider works in hundredths of a MHz, so a value of 10050 becomes 100.50 and is
            // shown as "100.50" padded to width 6. Writing BCLKtextBox.Text also raises
            // BCLKtextBox_TextChanged.
            CustomScrollBar.ScrollBarEx scrollbarex = (CustomScrollBar.ScrollBarEx)sender;
            double value = scrollbarex.Value / 100.0;
            String Value = String.Format("{0,6:#.00}", value);
            BCLKtextBox.Text = Value;
            double TempValue;
            if (CoreRatiotextBox != null)
            for (uint i = 0; i < (cpu.Cores); i++)
            {
                // Effective core clock is BCLK times the ratio typed for that core. For example,
                // 100.5 × 45 = 4522.5 gives "4522.5M". int.Parse throws if a ratio box is not a
                // whole number.
                TempValue = value * int.Parse(CoreRatiotextBox[i].Text);
                // From 10000 MHz upward the value is shown as five integer digits with no decimal,
                // for example "10050M".
                if (TempValue < 10000)
                    CoreAct_str[i].Text = String.Format("{0,5:#.0}M", TempValue);
                else CoreAct_str[i].Text = String.Format("{0:00000}M", TempValue);
            }
        }
        private void BCLKtextBox_TextChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.TextBox textbox = (TextBox)sender;
            double result;
            if (Double.TryParse(textbox.Text, out result))
            {
                uint newBCLK;
                int tempsetting;
                // Text is compared with the slider bounds in hundredths. Out-of-range input is
                // clamped to Minimum/100 or Maximum/100, and the text itself is left as typed.
                tempsetting = (int)(result * 100);
                if (tempsetting < BCLKscrollBarEx.Minimum)
                    BCLKsetting = BCLKscrollBarEx.Minimum / 100;
                else if (tempsetting > BCLKscrollBarEx.Maximum)
                    BCLKsetting = BCLKscrollBarEx.Maximum / 100;
                else BCLKsetting = result;
                // At or below the BIOS BCLK there is no overclock, so the text stays white.
                if (BCLKsetting <= cpu.BCLKBIOSsetting)
                {
                    BCLKtextBox.ForeColor = Color.White;
                    return;
                }
                // Gives the rise over the BIOS BCLK in hundredths of a percent. With BIOS 100 and
                // setting 106, (1060000-1000000)/100 = 600, which turns the text yellow. Above 700
                // (7%) the text turns red.
                newBCLK = (uint)(BCLKsetting * 10000 - cpu.BCLKBIOSsetting * 10000)
                    / (uint)cpu.BCLKBIOSsetting;
                if (newBCLK > 700)
                    BCLKtextBox.ForeColor = Color.Red;
                else if (newBCLK > 500)
                    BCLKtextBox.ForeColor = Color.Yellow;
                else BCLKtextBox.ForeColor = Color.White;
            }
        }
        private void BCLKtextBox_Validated(object sender, System.EventArgs e)
        {
            System.Windows.Forms.TextBox textbox = (TextBox)sender;
            double result;
            // Unparseable text falls back to the last accepted BCLKsetting.
            if (!Double.TryParse(textbox.Text, out result))
                result = BCLKsetting;
            else
            {//調整為最接近的數值
                // Snaps to a multiple of SmallChange in hundredths. If SmallChange were 25, 100.37
                // → 10037/25 = 401 → 10025 → 100.25. The round trip through the "#.00" string
                // trims extra decimals from the division.
                result = ((int)(result * 100) / form1.cpuform.BCLKscrollBarEx.SmallChange)
                    * form1.cpuform.BCLKscrollBarEx.SmallChange;
                result = result / 100;
                String Value = String.Format("{0,6:#.00}", result);
                result = Double.Parse(Value);
            }
            int tempsetting = (int)(result * 100);
            // A snapped value outside the slider range is rejected and BCLKsetting is used
            // instead.
            if (tempsetting < BCLKscrollBarEx.Minimum
                || tempsetting > BCLKscrollBarEx.Maximum)
            {
                result = BCLKsetting;
                tempsetting = (int)(result * 100);
            }
            // Setting the slider and rewriting the text keeps both controls showing the same
            // formatted value.
            BCLKscrollBarEx.Value = tempsetting;
            BCLKscrollBarEx.Invalidate();
            textbox.Text = String.Format("{0,6:#.00}", result);
        }
        private void BCLKtextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter (key value 13) commits the text immediately through the same path as losing
            // focus.
            if (e.KeyValue == 13)//Enter key
            {
                BCLKtextBox_Validated(sender, e);
            }
        }
        private void CPUSave_button_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The old file is deleted so the profile is written into a fresh file rather
                    // than merged with keys already there. A failed delete is ignored and writing
                    // goes ahead.
                    if (System.IO.File.Exists(saveFileDialog1.FileName))
                    {
                        System.IO.File.Delete(saveFileDialog1.FileName);
                    }
                }
                catch
                {
                }
                // FastBoot is written only on platforms that support it, and loading reads it
                // under the same condition.
                if (FeaturePreSetting.FastBootSupport)
                INIFile.WriteValue("CPU Profile", "FastBoot", 
                    FastBoot_Box.SelectedIndex, saveFileDialog1.FileName);
                INIFile.WriteValue("CPU Profile", "BCLK", BCLKtextBox.Text, saveFileDialog1.FileName);
                INIFile.WriteValue("CPU Profile", "EIST", SpeedStep_Box.SelectedIndex, saveFileDialog1.FileName);
                INIFile.WriteValue("CPU Profile", "TurboMode", TurboMode_Box.SelectedIndex, saveFileDialog1.FileName);
                INIFile.WriteValue("CPU Profile", "ViewRange", ScrollViewRange_Box.SelectedIndex, saveFileDialog1.FileName);
                INIFile.WriteValue("CPU Profile", "CPUWarningTemp", CPUWarningTemp_Box.SelectedIndex, saveFileDialog1.FileName);
                // VCPU is stored as "text;index". Loading uses only the part after the semicolon.
                INIFile.WriteValue("CPU Profile", "VCPU",
                    VCPU_Box.Text + ";" + VCPU_Box.SelectedIndex, saveFileDialog1.FileName);
                for (uint i = 0; i < (long)(cpu.Cores); i++)
                {
                    // Core keys are 1-based (ActiveCore1, ActiveCore2, …) and come from
                    // CoreRatioChanged, not from the text boxes.
                    INIFile.WriteValue("CPU Profile", String.Format("ActiveCore{0}", (i + 1))
                        , CoreRatioChanged[i], saveFileDialog1.FileName);
                }
                // Written last. CPULoad_button_Click refuses any file whose Note does not read
                // exactly this.
                INIFile.WriteValue("CPU Profile", "Note", "Don't modify", saveFileDialog1.FileName);
            }
            // Focus is moved back to the slider whether or not a file was saved.
            BCLKscrollBarEx.Focus();
        }

        private void CPULoad_button_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                String temp;
                temp = (string)INIFile.ReadValue("CPU Profile", "Note", openFileDialog1.FileName);
                // Files without the marker are ignored silently, with no message.
                if (temp != "Don't modify") return;
                // Each key is read in its own try block, so a missing or bad value falls back to a
                // fixed default without stopping the rest of the load.
                try
                {
                    if (FeaturePreSetting.FastBootSupport)
                    FastBoot_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "FastBoot",
                        openFileDialog1.FileName);
                }
                catch
                {
                    FastBoot_Box.SelectedIndex = 0;
                }
                try
                {
                    BCLKtextBox.Text = (string)INIFile.ReadValue("CPU Profile", "BCLK",
                        openFileDialog1.FileName);
                }
                catch
                {
                    BCLKtextBox.Text = "100.00";
                }
                try
                {
                    TurboMode_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "TurboMode", openFileDialog1.FileName);
                }
                catch
                {
                    TurboMode_Box.SelectedIndex = 1;
                }
                try
                {
                    SpeedStep_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "EIST", openFileDialog1.FileName);
                }
                catch
                {
                    SpeedStep_Box.SelectedIndex = 1;
                }
                try
                {
                    ScrollViewRange_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "ViewRange",
                        openFileDialog1.FileName);
                }
                catch
                {
                    ScrollViewRange_Box.SelectedIndex = 0;
                }
                try
                {
                    // Whether the read succeeds or falls back, the finally block ensures a
                    // negative selection never stays, and WarningTemperature is used instead.
                    try
                    {
                        CPUWarningTemp_Box.SelectedIndex = INIFile.ReadInt("CPU Profile", "CPUWarningTemp",
                            openFileDialog1.FileName);
                    }
                    catch
                    {
                        CPUWarningTemp_Box.SelectedIndex = WarningTemperature;
                    }
                }
                finally
                {
                    if (CPUWarningTemp_Box.SelectedIndex < 0)
                        CPUWarningTemp_Box.SelectedIndex = WarningTemperature;
                }
                int selectedcpuvoltage = 0;
                // Core ratios have no fallback. Each one is stored, applied through
                // AdjustCoreRatio with the 1-based core number, and mirrored in its text box.
                for (int i = 0; i < (long)(cpu.Cores); i++)
                {
                    CoreRatioChanged[i] = (uint)INIFile.ReadInt("CPU Profile",
                        String.Format("ActiveCore{0}", (i + 1)), openFileDialog1.FileName);
                    AdjustCoreRatio(i + 1, (int)CoreRatioChanged[i]);
                    CoreRatiotextBox[i].Text = CoreRatioChanged[i].ToString();
                }
                try
                {
                    // The current selection is kept first so a bad VCPU entry can restore it.
                    selectedcpuvoltage = VCPU_Box.SelectedIndex;
                    String section = (string)INIFile.ReadValue("CPU Profile", "VCPU",
                        openFileDialog1.FileName);
                    // If there is no semicolon, IndexOf returns -1 and the whole string is parsed
                    // as the index.
                    String vcpuindex = section.Substring(section.IndexOf(";") + 1);
                    VCPU_Box.SelectedIndex = int.Parse(vcpuindex);
                }
                catch 
                {
                    VCPU_Box.SelectedIndex = selectedcpuvoltage;
                }
            }
            // Focus moves to the panel whether or not a file was loaded.
            CPUPanel.Focus();
        }
        private void CPUWarningTemp_Box_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int result;
            // Non-numeric text, such as an empty selection, sets the warning temperature to 0.
            if (int.TryParse(this.CPUWarningTemp_Box.Text, out result))
                CPUWarningTemp = result;
            else CPUWarningTemp = 0;
        }
        private void CPUDefault_button_Click(object sender, EventArgs e)
        {
            // Restores the BCLK, per-core ratio, SpeedStep and turbo values recorded in cpu.
            BCLKtextBox.Text = String.Format("{0,6:#.00}", cpu.defaultBCLKBIOSsetting);
            for (int i = 0; i < CoreRatiotextBox.Length; i++)
            {
                 CoreRatiotextBox[i].Text = cpu.defaultCoreRatioMax[i].ToString();
            }
            SpeedStep_Box.SelectedIndex = cpu.defaultspeedstep;

            TurboMode_Box.SelectedIndex = cpu.defaultturbomode;
            CPUWarningTemp_Box.SelectedIndex = WarningTemperature;
            ScrollViewRange_Box.SelectedIndex = 0;


            // Any exception from restoring the default voltage index is ignored.
            try
            {
                VCPU_Box.SelectedIndex = VCPU_Box.DefaultSelectedIndex;
            }
            catch
            {

            }
            BCLKscrollBarEx.Focus();
        }
        private void VCPU_Box_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (FeaturePreSetting.FeatureSetting == null)
                return;
            // NowIn guards against re-entry, because this handler sets VCPU_Box.SelectedIndex
            // itself, which raises the event again.
            if (!Running) return;
            if (NowIn) return; NowIn = true;
            VCPU_Box.needResetting = true;
            String voltagevalue = ((System.Windows.Forms.ComboBox)VCPU_Box).Items
                [VCPU_Box.SelectedIndex].ToString();
            double voltage;
            // Items that are not numbers count as voltage 0, so they never trigger the
            // high-voltage warning.
            if (!Double.TryParse(voltagevalue,out voltage))
            {
                voltage = 0;
            }
            if (VCPU_Box.WarningPoint != 0)
            {
                // The warning appears for voltages at or above WarningPoint and for nonzero values
                // below 1. A WarningPoint of 0 turns this check off.
                if (voltage >= VCPU_Box.WarningPoint
                    || (voltage > 0 && voltage < 1))
                {
                    warningDialog.ContextString.Text = VoltageWarning_PopUpMsg;
                    // The dialog is placed under VCPU_Box in screen terms: form1's position plus
                    // the panel and box offsets, minus form1's scroll offsets, plus the caption
                    // height.
                    warningDialog.Display(form1.Left + form1.panel2.Left + VCPU_Box.Left - warningDialog.Width
                        + VCPU_Box.Width + 15 - form1.HorizontalScroll.Value
                        , form1.Top + form1.panel2.Top + VCPU_Box.Top + VCPU_Box.Height
                        + SystemInformation.CaptionHeight + 10 - form1.VerticalScroll.Value);
                    // Any answer other than 0 cancels, and the box goes back to the previous
                    // index. ShowWarning is cleared first, so the following re-selection does not
                    // ask again.
                    if (warningDialog.YesNoCancel != 0)
                    {
                        VCPU_Box.needResetting = false;
                        VCPU_Box.ShowWarning = false;
                        VCPU_Box.SelectedIndex = VCPU_Box.oldSelectedIndex;
                        NowIn = false; return;
                    }
                }
            }
            // Picking index 0 while the running voltage index is not 0 shows a note, only while
            // ShowWarning is set.
            if (VCPU_Box.SelectedIndex == 0 &&
                FeaturePreSetting.FeatureSetting.CurrentRunCPUVoltageSelectedIndex != 0)
            {
                if (VCPU_Box.ShowWarning)
                {
                    warningDialog.ContextString.Text = VoltageNoteThat_PopUpMsg;
                    warningDialog.Display(form1.Left + form1.panel2.Left + VCPU_Box.Left - warningDialog.Width
                        + VCPU_Box.Width + 15 - form1.HorizontalScroll.Value
                        , form1.Top + form1.panel2.Top + VCPU_Box.Top + VCPU_Box.Height
                        + SystemInformation.CaptionHeight + 10 - form1.VerticalScroll.Value);
                    // If cancelled, the old index comes back and the note stays armed. If
                    // accepted, ShowWarning is cleared so it is not shown again until another
                    // index is picked.
                    if (warningDialog.YesNoCancel != 0)
                    {
                        VCPU_Box.needResetting = false;
                        VCPU_Box.SelectedIndex = VCPU_Box.oldSelectedIndex;
                        VCPU_Box.ShowWarning = true;
                    }
                    else VCPU_Box.ShowWarning = false;
                }
            }
            else VCPU_Box.ShowWarning = true;
            // The accepted index becomes the baseline for the next revert, and the same index and
            // reset flag are copied to the voltage form's VCPU box.
            VCPU_Box.oldSelectedIndex = VCPU_Box.SelectedIndex;
            NowIn = false;
            form1.voltageform.VCPU_Box.oldSelectedIndex = form1.voltageform.VCPU_Box.SelectedIndex
                = VCPU_Box.SelectedIndex;
            form1.voltageform.VCPU_Box.needResetting = VCPU_Box.needResetting;
        }
        /// <summary>
        /// Only Red, Gray and Black are handled, and any other colour changes nothing. Controls are
        /// matched by exact type name, so only MyComboBox and enabled MyButton controls directly on
        /// CPUPanel are restyled.
        /// </summary>
        public void ColorSystem(Color colorsystem)
        {
            if (colorsystem == Color.Red)
            {
                foreach (Control c in this.CPUPanel.Controls)
                {
                    String controltype = c.GetType().Name;
                    if (controltype == "MyComboBox")
                        ((MyComboBox)c).ColorSystem = colorsystem;
                    else if (controltype == "MyButton" && ((MyButton)c).Enabled)
                    {
                        ((MyButton)c).ColorSystem = colorsystem;
                        ((MyButton)c).BackColor = Color.FromArgb(88, 255, 0, 0);
                        ((MyButton)c).FlatAppearance.MouseOverBackColor = Color.Firebrick;
                    }
                }
            }
            else if (colorsystem == Color.Gray)
            {
                foreach (Control c in this.CPUPanel.Controls)
                {
                    String controltype = c.GetType().Name;
                    if (controltype == "MyComboBox")
                        ((MyComboBox)c).ColorSystem = colorsystem;
                    else if (controltype == "MyButton" && ((MyButton)c).Enabled)
                    {
                        ((MyButton)c).ColorSystem = colorsystem;
                        ((MyButton)c).BackColor = Color.FromArgb(88,99,99,99);
                        ((MyButton)c).FlatAppearance.MouseOverBackColor = Color.DimGray;
                    }
                }
            }
            else if (colorsystem == Color.Black)
            {
                // The Black theme also moves the panel scrollbar to x 565.
                scrollBarEx9.Left = 565;
                foreach (Control c in this.CPUPanel.Controls)
                {
                    String controltype = c.GetType().Name;
                    if (controltype == "MyComboBox")
                        ((MyComboBox)c).ColorSystem = colorsystem;
                    else if (controltype == "MyButton" && ((MyButton)c).Enabled)
                    {
                        ((MyButton)c).ColorSystem = colorsystem;
                        ((MyButton)c).BackColor = Color.FromArgb(88, 99, 99, 99);
                        ((MyButton)c).FlatAppearance.MouseOverBackColor = Color.DimGray;
                    }
                }
            }
        }
        private void HelpnoteRichTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Up:
                    HelpStr.Up();
                    break;
                case System.Windows.Forms.Keys.Right:
                // Right arrow pages the help text down, the same as Down.
                case System.Windows.Forms.Keys.Down:
                    HelpStr.Down();
                    break;
                default:
                    break;
            }
        }
        private void HelpnoteRichTextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // A delta of zero counts as scrolling down.
            if (e.Delta > 0)
                HelpStr.Up();
            else
                HelpStr.Down();
        }
        private void RefreshScrollPanel()
        {
            // The panel's vertical offset is the scrollbar value multiplied by step.
            CPUPanel.Top = (int)(step * scrollBarEx9.Value);
        }
        private void scrollBarEx9_Scroll(object sender, ScrollEventArgs e)
        {
            RefreshScrollPanel();
        }
        private void scrollBarEx9_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel moves one LargeChange per notch in the direction of the delta, and only
            // while the scrollbar is shown.
            if (scrollBarEx9.Visible)
            {
                if (e.Delta > 0)
                    scrollBarEx9.Value -= scrollBarEx9.LargeChange;
                else scrollBarEx9.Value += scrollBarEx9.LargeChange;
                RefreshScrollPanel();
            }
        }
        private void ButtonHelpTag_MouseEnter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            // The tag is positioned from the hovered control's Top and hidden again when the mouse
            // leaves.
            form1.ShowButtonHelpTag(c, c.Top);
            form1.ButtonHelpTag_Str.Visible = true;
        }
        private void ButtonHelpTag_MouseLeave(object sender, EventArgs e)
        {
            form1.ButtonHelpTag_Str.Visible = false;
        }
        private void CoreRatiotextBox_Enter(object sender, EventArgs e)
        {
            TextBox c = sender as TextBox;
            int panelTop = CPUPanel.Top;
            // Brings the focused ratio box into view. If it is above the visible area, the panel
            // is moved so the box sits at the top. If it is within 8 px of panel2's bottom edge,
            // the panel is moved so the box lands at y 309. For example, Top 400 makes
            // CPUPanel.Top -91.
            if (panelTop + c.Top < 0)
            {
                CPUPanel.Top = -c.Top;
            }
            else if (panelTop + c.Top >= form1.panel2.Height - 8)
            {
                CPUPanel.Top = 309 - c.Top;
            }
        }
        private void SpeedStep_Box_Enter(object sender, EventArgs e)
        {
            // Scrolls the panel back to its top when this control gets focus, and the BCLK slider
            // and FastBoot handlers below do the same.
            CPUPanel.Top = 0;
        }
        private void BCLKscrollBarEx_Enter(object sender, EventArgs e)
        {
            CPUPanel.Top = 0;
        }
        private void FastBoot_Box_Enter(object sender, EventArgs e)
        {
            CPUPanel.Top = 0;
        }
        private void FastBoot_Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the FastBoot field equal to the selected index, and 0 is written by the load
            // fallback.
            FastBoot = FastBoot_Box.SelectedIndex;
        }
        private void start_str_Click(object sender, EventArgs e)
        {

        }
        protected override void Dispose(bool disposing)
        {
            // The designer's component container is released only on explicit disposal, then the
            // base Form disposes itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
