/*
 * Fills the memory page of this form when it loads, and writes chipset timing values into its
 * labels. MemoryForm_Load does the following in order: applies the localized strings, fills one
 * row of seven labels per DIMM slot from form1.pch.SMB, and sizes the panels from
 * chipset.MemoryTimingItemsCount and the channel count. When overclocking is supported, it also
 * seeds the chipset's custom timings from either the current set or the default set, then calls
 * ShowMemoryForm. ShowMemoryForm calls per-group methods that format each timing with
 * string.Format and pass it to a one-label setter, which assigns the text through Invoke and
 * ignores any exception. patchFrequency normalizes the frequencies shown, both per slot and in the
 * shared XMP1, XMP2 and default labels.
 */
using System;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using MiscLIB;
using System.ServiceProcess;
using IntelOverclockingSDK;
using System.Timers;
using MiscLIB.Management;
using VellaTia.HardwareFeatures;

namespace VellaTia
{
    public partial class MemoryForm : Form
    {

        /// <summary>
        /// Snaps a frequency based on the third character of its rounded, zero-padded text, which
        /// is the tens digit for a four-digit value. '0' snaps to the hundred. '3' and '6' keep the
        /// truncated tens and set the units digit to that character. '9' rounds up to the next ten.
        /// Any other character returns the input unchanged. Values of 10000 or more give five-digit
        /// text, so the hundreds digit is tested instead.
        /// </summary>
        private double patchFrequency(double tmp)
        {
            // The "0000" format rounds to a whole number and pads to at least four digits, so 800
            // becomes "0800" and 2666.67 becomes "2667".
            var formattedFrequency = $"{tmp:0000}";
            if (formattedFrequency.Substring(2, 1) == "0")
            {
                // Example: 3205 gives "3205", which rounds to 3205, divides to 32.05, truncates to
                // 32 and returns 3200. A fraction such as 3200.4 also ends at 3200.
                tmp = ((int)(Math.Round(tmp, MidpointRounding.AwayFromZero) / 100)) * 100;
            }
            else if (formattedFrequency.Substring(2, 1) == "3")
            {
                // Example: 2133.33 formats as "2133", then (int)213.333 is 213, and 213 * 10 + 3
                // gives 2133, dropping the fraction.
                tmp = ((int)(tmp / 10)) * 10 + 3;
            }
            else if (formattedFrequency.Substring(2, 1) == "6")
            {
                // Example: 2666.67 formats as "2667", with '6' at index 2. (int)266.667 * 10 + 6
                // gives 2666, so the rounded-up text does not carry into the result.
                tmp = ((int)(tmp / 10)) * 10 + 6;
            }
            else if (formattedFrequency.Substring(2, 1) == "9")
            {
                // Example: 3199 gives (int)319.9 * 10 + 10 = 3200; the added 10 carries into the
                // hundreds.
                tmp = ((int)(tmp / 10)) * 10 + 10;
            }
            // Any other third character leaves the value untouched, fraction included. Every
            // caller in this file formats the result again with "0000".
            return tmp;
        }

        private void MemoryForm_Load(object sender, EventArgs e)
        {
            // Strings come from the embedded "VellaTia.Language" resources. ReleaseAllResources
            // frees the resource sets this manager loaded once Reload_MultiLanguage has applied
            // them.
            ResourceManager res = new ResourceManager("VellaTia.Language", Assembly.GetExecutingAssembly());

            //检查当前系统语言，并加载相应的资源文件
            Reload_MultiLanguage(res);
            res.ReleaseAllResources();


            // Each row holds seven labels in a fixed order, and the fill code indexes them by
            // position: 0 slot name, 1 size, 2 manufacturer, 3 part number, 4 default frequency, 5
            // XMP1, 6 XMP2.
            Label[] DIMMA1_Labels = { DIMMA1Label, DIMMA1Size, DIMMA1Manu, DIMMA1PartNo, DIMMA1Freq, DIMMA1XMP1, DIMMA1XMP2 };
            Label[] DIMMA2_Labels = { DIMMA2Label, DIMMA2Size, DIMMA2Manu, DIMMA2PartNo, DIMMA2Freq, DIMMA2XMP1, DIMMA2XMP2 };

            Label[] DIMMB1_Labels = { DIMMB1Label, DIMMB1Size, DIMMB1Manu, DIMMB1PartNo, DIMMB1Freq, DIMMB1XMP1, DIMMB1XMP2 };
            Label[] DIMMB2_Labels = { DIMMB2Label, DIMMB2Size, DIMMB2Manu, DIMMB2PartNo, DIMMB2Freq, DIMMB2XMP1, DIMMB2XMP2 };

            Label[] DIMMC1_Labels = { DIMMC1Label, DIMMC1Size, DIMMC1Manu, DIMMC1PartNo, DIMMC1Freq, DIMMC1XMP1, DIMMC1XMP2 };
            Label[] DIMMC2_Labels = { DIMMC2Label, DIMMC2Size, DIMMC2Manu, DIMMC2PartNo, DIMMC2Freq, DIMMC2XMP1, DIMMC2XMP2 };

            Label[] DIMMD1_Labels = { DIMMD1Label, DIMMD1Size, DIMMD1Manu, DIMMD1PartNo, DIMMD1Freq, DIMMD1XMP1, DIMMD1XMP2 };
            Label[] DIMMD2_Labels = { DIMMD2Label, DIMMD2Size, DIMMD2Manu, DIMMD2PartNo, DIMMD2Freq, DIMMD2XMP1, DIMMD2XMP2 };





            // The row order A1, A2, B1 … D2 must match the slot order of the SMB arrays, because
            // row i is filled from entry i of DIMM_POP, Size, ManufacturerString, PartNo and the
            // frequency arrays.
            Label[][] DIMMLabels =
            {
                DIMMA1_Labels, DIMMA2_Labels,
                DIMMB1_Labels,DIMMB2_Labels,
                DIMMC1_Labels, DIMMC2_Labels,
                DIMMD1_Labels, DIMMD2_Labels
            };


            // DIMM_POP, Size and ManufacturerString are read outside any try block. Those arrays
            // therefore need at least eight entries, or the load throws here.
            for (int i = 0; i < DIMMLabels.Length; i++)
            {
                // Odd rows (the second slot of each letter) get a translucent band whose tint
                // follows form1.colorsystem. Gray and Black use the same color. Any other theme
                // leaves the rows' back colors unchanged.
                if (form1.colorsystem == Color.Red)
                {
                    if (i % 2 == 1)
                    {
                        for (int j = 0; j < DIMMLabels[i].Length; j++)
                            DIMMLabels[i][j].BackColor = Color.FromArgb(66,222, 0 , 0);
                    }
                }
                else if (form1.colorsystem == Color.Gray)
                {
                    if (i % 2 == 1)
                    {
                        for (int j = 0; j < DIMMLabels[i].Length; j++)
                            DIMMLabels[i][j].BackColor = Color.FromArgb(88,99,99, 99);
                    }
                }
                else if (form1.colorsystem == Color.Black)
                {
                    if (i % 2 == 1)
                    {
                        for (int j = 0; j < DIMMLabels[i].Length; j++)
                            DIMMLabels[i][j].BackColor = Color.FromArgb(88, 99, 99, 99);
                    }
                }



                // For an empty slot, every label except index 0 (the slot name) shows "N/A".
                if (!form1.pch.SMB.DIMM_POP[i])
                {
                    for (int j = 1; j < DIMMLabels[i].Length; j++)
                    {
                        DIMMLabels[i][j].Text = "N/A";
                    }

                }
                else
                {
                    // Size and ManufacturerString are already strings and are shown as given.
                    DIMMLabels[i][1].Text = form1.pch.SMB.Size[i];
                    DIMMLabels[i][2].Text = form1.pch.SMB.ManufacturerString[i];
                    try
                    {
                        // PartNo holds raw bytes decoded as UTF-8. Any failure, such as a null
                        // entry, leaves the label blank instead of stopping the load.
                        DIMMLabels[i][3].Text = Encoding.UTF8.GetString(form1.pch.SMB.PartNo[i]);
                    }
                    catch
                    {
                        DIMMLabels[i][3].Text = "";
                    }
                    try
                    {
                        // The default frequency goes through patchFrequency and is padded to four
                        // digits; for example, 2666.67 shows as "2666".
                        DIMMLabels[i][4].Text = string.Format("{0:0000}", patchFrequency(form1.pch.SMB.defaultMemoryFrequency[i]));
                    }
                    catch
                    {
                        DIMMLabels[i][4].Text = "";
                    }

                    try
                    {
                        // A value of zero or less means no XMP1 profile for this slot, which shows
                        // "N/A". A thrown exception, such as from a short array, blanks the label.
                        if (form1.pch.SMB.XMP1[i] > 0)
                        {
                            DIMMLabels[i][5].Text = string.Format("{0:0000}", patchFrequency(form1.pch.SMB.XMP1[i]));
                        }
                        else
                        {
                            DIMMLabels[i][5].Text = "N/A";
                        }
                    }
                    catch
                    {
                        DIMMLabels[i][5].Text = "";
                    }

                    try
                    {
                        // The second profile follows the same rule as XMP1.
                        if (form1.pch.SMB.XMP2[i] > 0)
                        {
                            DIMMLabels[i][6].Text = string.Format("{0:0000}", patchFrequency(form1.pch.SMB.XMP2[i]));
                        }
                        else
                        {
                            DIMMLabels[i][6].Text = "N/A";
                        }
                    }
                    catch
                    {
                        DIMMLabels[i][6].Text = "";
                    }
                }

                // With four channels, all seven labels of each row are made visible. For any other
                // channel count, this loop leaves visibility unchanged.
                if (HardwareFeatures.FeaturePreSetting.ChannelNumber == 4)
                {
                    foreach (Label label in DIMMLabels[i])
                    {
                        label.Visible = true;
                    }
                }

            }


            // This is the base layout for up to eleven timing rows. Each row beyond eleven moves
            // DIMMPanel down and grows MemoryPanel by 25 pixels. Example: 14 items give Top 341 +
            // 75 = 416 and Height 570 + 75 = 645.
            DIMMPanel.Top = 341;
            MemoryPanel.Height = 570;

            if (chipset.MemoryTimingItemsCount > 11)
            {
                DIMMPanel.Top += (chipset.MemoryTimingItemsCount - 11) * 25;
                MemoryPanel.Height += (chipset.MemoryTimingItemsCount - 11) * 25;
            }
            // Two channels take 95 pixels off the panel height, applied after the item adjustment;
            // for example, 645 becomes 550.
            if (HardwareFeatures.FeaturePreSetting.ChannelNumber == 2)
            {
                MemoryPanel.Height -= 95;
            }

            // range is how far MemoryPanel exceeds the form's height, and step is one hundredth of
            // that, negated. Example: a panel of 645 and a form of 500 give a range of 145 and a
            // step of -1.45. Both use the panel height computed above, so this must follow those
            // size changes.
            range = MemoryPanel.Height - Height;

            step = -range / 100.0f;

            // The transparent-background style must be set before BackColor becomes Transparent,
            // because Windows Forms rejects a transparent back color on a control without that
            // style.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            BackColor = Color.Transparent;


            // The summary frequencies, profile selection, custom timing seeding, timing grid and
            // scroll bar are handled only when the platform reports OCSupport.
            if (HardwareFeatures.FeaturePreSetting.OCSupport)
            {
                // tmp holds the first nonzero XMP1 frequency across slots. Zero means none has
                // been seen yet, so slots reporting 0 are skipped.
                double tmp;
                tmp = 0;
                for (int i = 0; i < form1.pch.SMB.XMP1.Length; i++)
                    if (form1.pch.SMB.XMP1[i] != 0)
                    {
                        if (tmp == 0)
                            tmp = (double)form1.pch.SMB.XMP1[i];
                        else
                            if (form1.pch.SMB.XMP1[i] != tmp)
                        {
                            XMP1.Visible = false;
                            break;
                        }
                    }
                // All zeros, or an empty array, hide the label. After a mismatch tmp is still
                // nonzero, so the else branch still writes text into the hidden label. Example:
                // {0, 3200, 0, 3200} shows "3200", while {3200, 3600} hides it.
                if (tmp == 0)
                {
                    XMP1.Visible = false;
                }
                else
                {
                    // The agreed value is normalized and padded; for example, 2133.33 shows
                    // "2133".
                    tmp = patchFrequency(tmp);
                    XMP1.Text = string.Format("{0:0000}", tmp);

                }

                // This repeats the same scan for XMP2, reusing tmp after resetting it to zero.
                tmp = 0;
                for (int i = 0; i < form1.pch.SMB.XMP2.Length; i++)
                    if (form1.pch.SMB.XMP2[i] != 0)
                    {
                        if (tmp == 0)
                            tmp = (double)form1.pch.SMB.XMP2[i];
                        else
                            if (form1.pch.SMB.XMP2[i] != tmp)
                        {
                            XMP2.Visible = false;
                            break;
                        }
                    }
                if (tmp == 0)
                {
                    XMP2.Visible = false;
                }
                else
                {
                    tmp = patchFrequency(tmp);
                    XMP2.Text = string.Format("{0:0000}", tmp);
                }

                // This repeats the same scan for the modules' default frequency, driving the
                // defaultMemoryFrequency label.
                tmp = 0;
                for (int i = 0; i < form1.pch.SMB.defaultMemoryFrequency.Length; i++)
                    if (form1.pch.SMB.defaultMemoryFrequency[i] != 0)
                    {
                        if (tmp == 0)
                            tmp = (double)form1.pch.SMB.defaultMemoryFrequency[i];
                        else
                            if (form1.pch.SMB.defaultMemoryFrequency[i] != tmp)
                        {
                            defaultMemoryFrequency.Visible = false;
                            break;
                        }
                    }
                if (tmp == 0)
                {
                    defaultMemoryFrequency.Visible = false;
                }
                else
                {
                    tmp = patchFrequency(tmp);
                    defaultMemoryFrequency.Text = string.Format("{0:0000}", tmp);
                }

                ShowXMPProfileSelect();


                // For profile 1, each custom value is seeded from the current chipset value. Each
                // copy happens only when the current value is non-null, so a null current timing
                // leaves its custom value as it was.
                if (chipset.XMPProfileSelect == 1)
                {

                    if (chipset.tCL != null)
                        chipset.customtCL = chipset.tCL;
                    if (chipset.tRCD != null)
                        chipset.customtRCD = chipset.tRCD;
                    if (chipset.tRP != null)
                        chipset.customtRP = chipset.tRP;
                    if (chipset.tRAS != null)
                        chipset.customtRAS = chipset.tRAS;
                    if (chipset.tWR != null)
                        chipset.customtWR = chipset.tWR;
                    if (chipset.tRFC != null)
                        chipset.customtRFC = chipset.tRFC;
                    if (chipset.tRRD != null)
                        chipset.customtRRD = chipset.tRRD;
                    if (chipset.tWTR != null)
                        chipset.customtWTR = chipset.tWTR;
                    if (chipset.tRTP != null)
                        chipset.customtRTP = chipset.tRTP;
                    if (chipset.tFAW != null)
                        chipset.customtFAW = chipset.tFAW;
                    if (chipset.tCWL != null)
                        chipset.customtCWL = chipset.tCWL;
                    if (chipset.tREFI != null)
                        chipset.customtREFI = chipset.tREFI;
                    if (chipset.tRC != null)
                        chipset.customtRC = chipset.tRC;
                    if (chipset.tCMDRate != null)
                        chipset.customtCMDRate = chipset.tCMDRate;
                    if (chipset.MemoryMultiplier != null)
                        chipset.customMemoryMultiplier = chipset.MemoryMultiplier;
                    if (chipset.MemoryClockMultiplier != null)
                        chipset.customMemoryClockMultiplier = chipset.MemoryClockMultiplier;
                    if (chipset.MemoryFrequency != null)
                        chipset.customMemoryFrequency = chipset.MemoryFrequency;

                    // The flag passed to ShowMemoryItems is true only for profile 1.
                    ShowMemoryItems(true);
                }
                else
                {
                    // Any other profile seeds the custom values from the def* defaults. The null
                    // test is still on the current value, not the default, so a non-null current
                    // timing copies its default even if that default is null.
                    if (chipset.tCL != null)
                        chipset.customtCL = chipset.deftCL;
                    if (chipset.tRCD != null)
                        chipset.customtRCD = chipset.deftRCD;
                    if (chipset.tRP != null)
                        chipset.customtRP = chipset.deftRP;
                    if (chipset.tRAS != null)
                        chipset.customtRAS = chipset.deftRAS;
                    if (chipset.tWR != null)
                        chipset.customtWR = chipset.deftWR;
                    if (chipset.tRFC != null)
                        chipset.customtRFC = chipset.deftRFC;
                    if (chipset.tRRD != null)
                        chipset.customtRRD = chipset.deftRRD;
                    if (chipset.tWTR != null)
                        chipset.customtWTR = chipset.deftWTR;
                    if (chipset.tRTP != null)
                        chipset.customtRTP = chipset.deftRTP;
                    if (chipset.tFAW != null)
                        chipset.customtFAW = chipset.deftFAW;
                    if (chipset.tCWL != null)
                        chipset.customtCWL = chipset.deftCWL;
                    if (chipset.tREFI != null)
                        chipset.customtREFI = chipset.deftREFI;
                    if (chipset.tRC != null)
                        chipset.customtRC = chipset.deftRC;
                    if (chipset.tCMDRate != null)
                        chipset.customtCMDRate = chipset.deftCMDRate;
                    if (chipset.MemoryMultiplier != null)
                        chipset.customMemoryMultiplier = chipset.defMemoryMultiplier;
                    if (chipset.MemoryClockMultiplier != null)
                        chipset.customMemoryClockMultiplier = chipset.defMemoryClockMultiplier;
                    if (chipset.MemoryFrequency != null)
                        chipset.customMemoryFrequency = chipset.defMemoryFrequency;


                    ShowMemoryItems(false);
                }
                // This runs only after the custom values have been seeded, for either profile.
                ShowMemoryForm();

                scrollBarEx1.Visible = true;

            }
            else
            {
                // Without overclocking support, the panel is reduced to the DIMM table alone:
                // every control is removed, DIMMPanel is re-added at the top, and the panel height
                // is fixed at 350 pixels.
                MemoryPanel.Controls.Clear();
                MemoryPanel.Height = 350;
                DIMMPanel.Top = 3;
                MemoryPanel.Controls.Add(DIMMPanel);

            }
            // MemoryPanel is shown only at the end, once either layout is final.
            MemoryPanel.Visible = true;
        }

        /// <summary>
        /// Button handlers that forward the clicks to HelpStr's Up and Down methods.
        /// </summary>
        private void HelpStr_Up_Click(object sender, EventArgs e)
        {
            HelpStr.Up();
        }

        private void HelpStr_Down_Click(object sender, EventArgs e)
        {
            HelpStr.Down();
        }

        /// <summary>
        /// Refreshes the timing labels in this order: default, custom, XMP1, XMP2, then current
        /// values.
        /// </summary>
        private void ShowMemoryForm()
        {

            ShowdefTiming();
            ShowcustomTiming();
            ShowXMP1Timing();
            ShowXMP2Timing();
            ShowCurrentTiming();
        }

        /// <summary>
        /// string.Format with a null argument yields an empty string, so a null chipset timing
        /// shows a blank label instead of throwing.
        /// </summary>
        private void ShowCurrentTiming()
        {
            ShowtCL(string.Format("{0}", chipset.tCL));
            ShowtRCD(string.Format("{0}", chipset.tRCD));
            ShowtRP(string.Format("{0}", chipset.tRP));
            ShowtRAS(string.Format("{0}", chipset.tRAS));
            ShowtCWL(string.Format("{0}", chipset.tCWL));
            ShowtFAW(string.Format("{0}", chipset.tFAW));
            ShowtREFI(string.Format("{0}", chipset.tREFI));
            ShowtRFC(string.Format("{0}", chipset.tRFC));
            ShowtRRD(string.Format("{0}", chipset.tRRD));
            ShowtRTP(string.Format("{0}", chipset.tRTP));
            ShowtWR(string.Format("{0}", chipset.tWR));
            ShowtWTR(string.Format("{0}", chipset.tWTR));
            ShowtRC(string.Format("{0}", chipset.tRC));
            ShowtCMDRate(string.Format("{0}", chipset.tCMDRate));
        }

        /// <summary>
        /// Each single-label setter works the same way. Invoke runs the assignment synchronously on
        /// the form's UI thread, so callers may be on any thread. Any exception, such as Invoke on
        /// a form whose handle is not yet created or already disposed, is swallowed, and the label
        /// keeps its old text.
        /// </summary>
        private void ShowtCL(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tCL_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtRCD(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tRCD_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtRP(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tRP_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtRC(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tRC_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        /// <summary>
        /// Unlike the XMP variants, the current command rate shows an empty string as is, with no
        /// dash.
        /// </summary>
        private void ShowtCMDRate(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tCMDRate_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtRAS(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tRAS_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtWR(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tWR_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtRFC(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tRFC_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtRRD(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tRRD_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtWTR(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tWTR_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtRTP(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tRTP_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtFAW(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tFAW_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtCWL(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tCWL_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowtREFI(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    tREFI_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the XMP1 column from the chipset's XMP1* values. As with the current column, nulls
        /// become empty strings, except the command rate, which shows a dash.
        /// </summary>
        private void ShowXMP1Timing()
        {

            ShowXMP1tCL(string.Format("{0}", chipset.XMP1tCL));
            ShowXMP1tRCD(string.Format("{0}", chipset.XMP1tRCD));
            ShowXMP1tRP(string.Format("{0}", chipset.XMP1tRP));
            ShowXMP1tRAS(string.Format("{0}", chipset.XMP1tRAS));
            ShowXMP1tCWL(string.Format("{0}", chipset.XMP1tCWL));
            ShowXMP1tFAW(string.Format("{0}", chipset.XMP1tFAW));
            ShowXMP1tREFI(string.Format("{0}", chipset.XMP1tREFI));
            ShowXMP1tRFC(string.Format("{0}", chipset.XMP1tRFC));
            ShowXMP1tRRD(string.Format("{0}", chipset.XMP1tRRD));
            ShowXMP1tRTP(string.Format("{0}", chipset.XMP1tRTP));
            ShowXMP1tWR(string.Format("{0}", chipset.XMP1tWR));
            ShowXMP1tWTR(string.Format("{0}", chipset.XMP1tWTR));
            ShowXMP1tRC(string.Format("{0}", chipset.XMP1tRC));
            ShowXMP1tCMDRate(string.Format("{0}", chipset.XMP1tCMDRate));
        }
        /// <summary>
        /// The XMP1 setters follow the ShowtCL pattern with the XMP1*_str labels, and an empty
        /// value stays blank.
        /// </summary>
        private void ShowXMP1tCL(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tCL_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tRCD(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tRCD_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tRAS(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tRAS_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tRP(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tRP_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tRC(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tRC_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        /// <summary>
        /// This is the only XMP1 setter that replaces an empty value, here with "-". The check runs
        /// inside the delegate, on the UI thread.
        /// </summary>
        private void ShowXMP1tCMDRate(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    if (string.IsNullOrEmpty(_s))
                        _s = "-";
                    XMP1tCMDRate_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tWR(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tWR_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tRFC(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tRFC_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tRRD(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tRRD_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tWTR(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tWTR_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tRTP(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tRTP_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tFAW(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tFAW_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tCWL(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tCWL_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP1tREFI(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP1tREFI_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors ShowXMP1Timing for the second profile, feeding the XMP2*_str labels in the same
        /// order.
        /// </summary>
        private void ShowXMP2Timing()
        {

        
            ShowXMP2tCL(string.Format("{0}", chipset.XMP2tCL));
            ShowXMP2tRCD(string.Format("{0}", chipset.XMP2tRCD));
            ShowXMP2tRP(string.Format("{0}", chipset.XMP2tRP));
            ShowXMP2tRAS(string.Format("{0}", chipset.XMP2tRAS));
            ShowXMP2tCWL(string.Format("{0}", chipset.XMP2tCWL));
            ShowXMP2tFAW(string.Format("{0}", chipset.XMP2tFAW));
            ShowXMP2tREFI(string.Format("{0}", chipset.XMP2tREFI));
            ShowXMP2tRFC(string.Format("{0}", chipset.XMP2tRFC));
            ShowXMP2tRRD(string.Format("{0}", chipset.XMP2tRRD));
            ShowXMP2tRTP(string.Format("{0}", chipset.XMP2tRTP));
            ShowXMP2tWR(string.Format("{0}", chipset.XMP2tWR));
            ShowXMP2tWTR(string.Format("{0}", chipset.XMP2tWTR));
            ShowXMP2tRC(string.Format("{0}", chipset.XMP2tRC));
            ShowXMP2tCMDRate(string.Format("{0}", chipset.XMP2tCMDRate));
        }
        /// <summary>
        /// The XMP2 setters use the same Invoke-and-ignore pattern as the XMP1 ones.
        /// </summary>
        private void ShowXMP2tCL(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tCL_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP2tRCD(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tRCD_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP2tRP(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tRP_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP2tRC(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tRC_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }

        /// <summary>
        /// As with XMP1, an empty command rate shows "-" instead of a blank label.
        /// </summary>
        private void ShowXMP2tCMDRate(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    if (string.IsNullOrEmpty(_s))
                        _s = "-";
                    XMP2tCMDRate_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }

        private void ShowXMP2tRAS(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tRAS_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP2tWR(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tWR_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP2tRFC(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tRFC_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP2tRRD(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tRRD_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        private void ShowXMP2tWTR(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tWTR_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }
        /// <summary>
        /// This is the last XMP2 setter; like the others except the command rate, it has no
        /// placeholder for empty text.
        /// </summary>
        private void ShowXMP2tRTP(string s)
        {
            try
            {

                this.Invoke((Action<string>)((_s) =>
                {
                    XMP2tRTP_str.Text = _s;
                }), s);

            }
            catch
            {
            }
        }

    }
}
