/*
 * Handles memory profile selection, save and load for the memory form, plus scrolling, theme
 * colors, DIMM tooltips and help text navigation. The profile buttons store an index in
 * chipset.XMPProfileSelect (0 default, 1 custom, 2 XMP1, 3 XMP2) and copy that profile's stored
 * timings into the timing text boxes. ShowXMPProfileSelect then reads that index to highlight one
 * button and to turn the editable memory items on or off, so the index must be set before it is
 * called. Saving writes the current chipset timings to an INI-style .cfg file with a "Note"
 * marker. Loading checks that marker, fills the boxes from the file, and parses the box text back
 * into the chipset fields.
 */
namespace VellaTia
{
    using IntelOverclockingSDK;
    using MiscLIB;
    using VellaTia.Chipset;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.IO;
    using System.IO.Compression;
    using System.Management;
    using System.Runtime.CompilerServices;
    using System.ServiceProcess;
    using System.Windows.Forms;
    using System.Xml.Serialization;


    public partial class MemoryForm : Form
    {
        /// <summary>
        /// Selects the custom profile (index 1) and makes the memory items editable. Each timing
        /// box is overwritten only when the matching custom value is non-null; otherwise the box
        /// keeps whatever text it already had.
        /// </summary>
        private void XMPcustom_button_Click(object sender, EventArgs e)
        {
            chipset.XMPProfileSelect = 1;
            this.ShowXMPProfileSelect();
            ShowMemoryItems(true);
            if (chipset.customtCL != null)
                this.tCL_Box.Text = chipset.customtCL.ToString();
            if (chipset.customtRCD != null)
                this.tRCD_Box.Text = chipset.customtRCD.ToString();
            if (chipset.customtRP != null)
                this.tRP_Box.Text = chipset.customtRP.ToString();
            if (chipset.customtRAS != null)
                this.tRAS_Box.Text = chipset.customtRAS.ToString();
            if (chipset.customtWR != null)
                this.tWR_Box.Text = chipset.customtWR.ToString();
            if (chipset.customtRFC != null)
                this.tRFC_Box.Text = chipset.customtRFC.ToString();
            if (chipset.customtRRD != null)
                this.tRRD_Box.Text = chipset.customtRRD.ToString();
            if (chipset.customtWTR != null)
                this.tWTR_Box.Text = chipset.customtWTR.ToString();
            if (chipset.customtRTP != null)
                this.tRTP_Box.Text = chipset.customtRTP.ToString();
            if (chipset.customtFAW != null)
                this.tFAW_Box.Text = chipset.customtFAW.ToString();
            if (chipset.customtCWL != null)
                this.tCWL_Box.Text = chipset.customtCWL.ToString();
            if (chipset.customtREFI != null)
                this.tREFI_Box.Text = chipset.customtREFI.ToString();
            if (chipset.customtRC != null)
                this.tRC_Box.Text = chipset.customtRC.ToString();
            if (chipset.customtCMDRate != null)
                this.tCMDRate_Box.Text = chipset.customtCMDRate.ToString();
            // When the chipset has a memory multiplier, it is replaced by the custom multiplier.
            // The clock multiplier below is handled the same way.
            if (chipset.MemoryMultiplier != null)
                chipset.MemoryMultiplier = chipset.customMemoryMultiplier;
            if (chipset.MemoryClockMultiplier != null)
                chipset.MemoryClockMultiplier = chipset.customMemoryClockMultiplier;
            // The box shows row 0 of the frequency table at the column given by the custom
            // frequency. For example, a custom frequency of 3 shows MemoryFrequencylist[0, 3].
            if (chipset.MemoryFrequency != null)
                this.MemoryMultiplier_Box.Text = chipset.MemoryFrequencylist[0, Convert.ToInt32(chipset.customMemoryFrequency)].ToString();
            // Runs only after the box text is set, so SetVARbyBox receives the custom frequency
            // entry rather than the previous one.
            this.SetVARbyBox(this.MemoryMultiplier_Box);
            this.MemoryPanel.Focus();
        }

        /// <summary>
        /// Selects XMP profile 1 (index 2) and locks the memory items. Only the timing boxes are
        /// filled here: no chipset timing field or multiplier is written, and null XMP1 values
        /// leave their boxes unchanged.
        /// </summary>
        private void XMP1_button_Click(object sender, EventArgs e)
        {
            chipset.XMPProfileSelect = 2;
            this.ShowXMPProfileSelect();
            ShowMemoryItems(false);
            if (chipset.XMP1tCL != null)
                this.tCL_Box.Text = chipset.XMP1tCL.ToString();
            if (chipset.XMP1tRCD != null)
                this.tRCD_Box.Text = chipset.XMP1tRCD.ToString();
            if (chipset.XMP1tRP != null)
                this.tRP_Box.Text = chipset.XMP1tRP.ToString();
            if (chipset.XMP1tRAS != null)
                this.tRAS_Box.Text = chipset.XMP1tRAS.ToString();
            if (chipset.XMP1tWR != null)
                this.tWR_Box.Text = chipset.XMP1tWR.ToString();
            if (chipset.XMP1tRFC != null)
                this.tRFC_Box.Text = chipset.XMP1tRFC.ToString();
            if (chipset.XMP1tRRD != null)
                this.tRRD_Box.Text = chipset.XMP1tRRD.ToString();
            if (chipset.XMP1tWTR != null)
                this.tWTR_Box.Text = chipset.XMP1tWTR.ToString();
            if (chipset.XMP1tRTP != null)
                this.tRTP_Box.Text = chipset.XMP1tRTP.ToString();
            if (chipset.XMP1tFAW != null)
                this.tFAW_Box.Text = chipset.XMP1tFAW.ToString();
            if (chipset.XMP1tCWL != null)
                this.tCWL_Box.Text = chipset.XMP1tCWL.ToString();
            if (chipset.XMP1tREFI != null)
                this.tREFI_Box.Text = chipset.XMP1tREFI.ToString();
            if (chipset.XMP1tRC != null)
                this.tRC_Box.Text = chipset.XMP1tRC.ToString();
            if (chipset.XMP1tCMDRate != null)
                this.tCMDRate_Box.Text = chipset.XMP1tCMDRate.ToString();
            this.MemoryPanel.Focus();
        }

        /// <summary>
        /// Selects XMP profile 2 (index 3) in the same way as XMP1: it locks the memory items and
        /// fills only the boxes whose XMP2 value is non-null.
        /// </summary>
        private void XMP2_button_Click(object sender, EventArgs e)
        {
            chipset.XMPProfileSelect = 3;
            this.ShowXMPProfileSelect();
            ShowMemoryItems(false);
            if (chipset.XMP2tCL != null)
                this.tCL_Box.Text = chipset.XMP2tCL.ToString();
            if (chipset.XMP2tRCD != null)
                this.tRCD_Box.Text = chipset.XMP2tRCD.ToString();
            if (chipset.XMP2tRP != null)
                this.tRP_Box.Text = chipset.XMP2tRP.ToString();
            if (chipset.XMP2tRAS != null)
                this.tRAS_Box.Text = chipset.XMP2tRAS.ToString();
            if (chipset.XMP2tWR != null)
                this.tWR_Box.Text = chipset.XMP2tWR.ToString();
            if (chipset.XMP2tRFC != null)
                this.tRFC_Box.Text = chipset.XMP2tRFC.ToString();
            if (chipset.XMP2tRRD != null)
                this.tRRD_Box.Text = chipset.XMP2tRRD.ToString();
            if (chipset.XMP2tWTR != null)
                this.tWTR_Box.Text = chipset.XMP2tWTR.ToString();
            if (chipset.XMP2tRTP != null)
                this.tRTP_Box.Text = chipset.XMP2tRTP.ToString();
            if (chipset.XMP2tFAW != null)
                this.tFAW_Box.Text = chipset.XMP2tFAW.ToString();
            if (chipset.XMP2tCWL != null)
                this.tCWL_Box.Text = chipset.XMP2tCWL.ToString();
            if (chipset.XMP2tREFI != null)
                this.tREFI_Box.Text = chipset.XMP2tREFI.ToString();
            if (chipset.XMP2tRC != null)
                this.tRC_Box.Text = chipset.XMP2tRC.ToString();
            if (chipset.XMP2tCMDRate != null)
                this.tCMDRate_Box.Text = chipset.XMP2tCMDRate.ToString();
            this.MemoryPanel.Focus();
        }

        /// <summary>
        /// Writes the profile index, the current chipset timings and, for the custom profile, the
        /// multipliers into the chosen file under the "Memory Profile" section. Cancelling the
        /// dialog writes nothing but still refreshes the button highlight.
        /// </summary>
        private void XMPsave_button_Click(object sender, EventArgs e)
        {
            var saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Removes any existing file first, so the result holds only the keys written
                    // below. A failed delete is swallowed and the writes still go ahead.
                    if (File.Exists(saveFileDialog1.FileName))
                        File.Delete(saveFileDialog1.FileName);
                }
                catch { }
                INIFile.WriteValue("Memory Profile", "XMPProfileSelect", chipset.XMPProfileSelect, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tCL", chipset.tCL, saveFileDialog1.FileName);
                // With a separate tRP, tRCD and tRP get their own keys. Without it, tRCD alone is
                // stored under the combined key "tRCD/tRP". Loading makes the same tRP check to
                // pick which keys to read.
                if (chipset.tRP != null)
                {
                    INIFile.WriteValue("Memory Profile", "tRCD", chipset.tRCD, saveFileDialog1.FileName);
                    INIFile.WriteValue("Memory Profile", "tRP", chipset.tRP, saveFileDialog1.FileName);
                }
                else
                    INIFile.WriteValue("Memory Profile", "tRCD/tRP", chipset.tRCD, saveFileDialog1.FileName);

                INIFile.WriteValue("Memory Profile", "tRAS", chipset.tRAS, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tCWL", chipset.tCWL, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tFAW", chipset.tFAW, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tREFI", chipset.tREFI, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tRFC", chipset.tRFC, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tRRD", chipset.tRRD, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tRTP", chipset.tRTP, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tWR", chipset.tWR, saveFileDialog1.FileName);
                INIFile.WriteValue("Memory Profile", "tWTR", chipset.tWTR, saveFileDialog1.FileName);

                // tRC and tCMDRate are written only when the chipset has them, which matches the
                // conditional reads in the load handler.
                if (chipset.tRC != null)
                    INIFile.WriteValue("Memory Profile", "tRC", chipset.tRC, saveFileDialog1.FileName);
                if (chipset.tCMDRate != null)
                    INIFile.WriteValue("Memory Profile", "tCMDRate", chipset.tCMDRate, saveFileDialog1.FileName);

                // Multipliers are saved only for the custom profile (index 1). Every other profile
                // writes null for both keys.
                if (chipset.XMPProfileSelect == 1)
                {
                    INIFile.WriteValue("Memory Profile", "MemoryMultiplier", chipset.MemoryMultiplier, saveFileDialog1.FileName);
                    INIFile.WriteValue("Memory Profile", "MemoryClockMultiplier", chipset.MemoryClockMultiplier, saveFileDialog1.FileName);
                }
                else
                {
                    INIFile.WriteValue("Memory Profile", "MemoryMultiplier", null, saveFileDialog1.FileName);
                    INIFile.WriteValue("Memory Profile", "MemoryClockMultiplier", null, saveFileDialog1.FileName);
                }
                // The marker string that the load handler requires; a file without this exact
                // value is rejected on load.
                INIFile.WriteValue("Memory Profile", "Note", "Don't modify", saveFileDialog1.FileName);
            }
            this.ShowXMPProfileSelect();
            this.MemoryPanel.Focus();
        }

        /// <summary>
        /// Loads a saved profile in two passes. The first copies the file's text into the timing
        /// boxes. The second parses each box back into its chipset field and then sets the
        /// multipliers.
        /// </summary>
        private void XMPload_button_Click(object sender, EventArgs e)
        {
            var opf = new OpenFileDialog();
            opf.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            opf.RestoreDirectory = true;
            if (opf.ShowDialog() == DialogResult.OK)
            {
                string Note = (string)INIFile.ReadValue("Memory Profile", "Note", opf.FileName);
                // A missing or different marker returns at once, skipping the button refresh and
                // the focus change at the end of this handler.
                if (Note != "Don't modify") return;
                chipset.XMPProfileSelect = (uint)INIFile.ReadInt("Memory Profile", "XMPProfileSelect", opf.FileName);

                this.tCL_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tCL", opf.FileName);
                // Mirrors the save handler's choice between separate tRCD/tRP keys and the
                // combined key, based on whether this chipset has tRP.
                if (chipset.tRP != null)
                {
                    this.tRCD_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tRCD", opf.FileName);
                    this.tRP_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tRP", opf.FileName);
                }
                else
                    this.tRCD_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tRCD/tRP", opf.FileName);

                this.tRAS_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tRAS", opf.FileName);
                this.tCWL_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tCWL", opf.FileName);
                this.tFAW_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tFAW", opf.FileName);
                this.tREFI_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tREFI", opf.FileName);
                this.tRFC_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tRFC", opf.FileName);
                this.tRRD_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tRRD", opf.FileName);
                this.tRTP_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tRTP", opf.FileName);
                this.tWR_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tWR", opf.FileName);
                this.tWTR_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tWTR", opf.FileName);

                if (chipset.tRC != null)
                    this.tRC_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tRC", opf.FileName);
                if (chipset.tCMDRate != null)
                    this.tCMDRate_Box.Text = (string)INIFile.ReadValue("Memory Profile", "tCMDRate", opf.FileName);

                // int.TryParse leaves nCmd at 0 when parsing fails. An empty or non-numeric box,
                // such as "abc", therefore stores 0 in the chipset field rather than keeping its
                // old value.
                int nCmd;
                int.TryParse(this.tCL_Box.Text, out nCmd);
                chipset.tCL = nCmd;
                int.TryParse(this.tRCD_Box.Text, out nCmd);
                chipset.tRCD = nCmd;
                // tRP, tRC and tCMDRate are assigned only when the chipset already has a non-null
                // value for them, the same checks used when filling the boxes.
                if (chipset.tRP != null)
                {
                    int.TryParse(this.tRP_Box.Text, out nCmd);
                    chipset.tRP = nCmd;
                }
                int.TryParse(this.tRAS_Box.Text, out nCmd);
                chipset.tRAS = nCmd;
                int.TryParse(this.tWR_Box.Text, out nCmd);
                chipset.tWR = nCmd;
                int.TryParse(this.tRFC_Box.Text, out nCmd);
                chipset.tRFC = nCmd;
                int.TryParse(this.tRRD_Box.Text, out nCmd);
                chipset.tRRD = nCmd;
                int.TryParse(this.tWTR_Box.Text, out nCmd);
                chipset.tWTR = nCmd;
                int.TryParse(this.tRTP_Box.Text, out nCmd);
                chipset.tRTP = nCmd;
                int.TryParse(this.tFAW_Box.Text, out nCmd);
                chipset.tFAW = nCmd;
                int.TryParse(this.tCWL_Box.Text, out nCmd);
                chipset.tCWL = nCmd;
                int.TryParse(this.tREFI_Box.Text, out nCmd);
                chipset.tREFI = nCmd;
                if (chipset.tRC != null)
                {
                    int.TryParse(this.tRC_Box.Text, out nCmd);
                    chipset.tRC = nCmd;
                }
                if (chipset.tCMDRate != null)
                {
                    int.TryParse(this.tCMDRate_Box.Text, out nCmd);
                    chipset.tCMDRate = nCmd;
                }
                // The clock multiplier is read into a local string because it has no box of its
                // own. Both values go through decimal.TryParse, so unparsable text becomes 0.
                this.MemoryMultiplier_Box.Text = (string)INIFile.ReadValue("Memory Profile", "MemoryMultiplier", opf.FileName);
                var tmp = (string)INIFile.ReadValue("Memory Profile", "MemoryClockMultiplier", opf.FileName);
                Decimal nC;
                decimal.TryParse(this.MemoryMultiplier_Box.Text, out nC);
                chipset.MemoryMultiplier = nC;
                decimal.TryParse(tmp, out nC);
                chipset.MemoryClockMultiplier = nC;
                // Clears the box's list selection before the box is handed to SetVARbyBox, which
                // runs with the text loaded from the file.
                this.MemoryMultiplier_Box.SelectedIndex = -1;
                this.SetVARbyBox(this.MemoryMultiplier_Box);
            }
            this.ShowXMPProfileSelect();
            this.MemoryPanel.Focus();
        }

        /// <summary>
        /// Highlights the selected profile button by index: the array order is what maps buttons to
        /// XMPProfileSelect values 0 to 3. The selected button gets white text. Every other button
        /// gets dark gray text and a translucent background for the current theme.
        /// </summary>
        private void ShowXMPProfileSelect()
        {
            Button[] ButtonAry ={XMPdefault_button,XMPcustom_button,XMP1_button,XMP2_button};

            for (int i = 0; i < ButtonAry.Length; i++)
                if (i == chipset.XMPProfileSelect)
                {
                    ButtonAry[i].ForeColor = Color.White;
                    // Only the custom profile (index 1) makes the memory items editable; every
                    // other selected index locks them.
                    if (i == 1) ShowMemoryItems(true);
                    else ShowMemoryItems(false);
                }
                else
                {
                    ButtonAry[i].ForeColor = Color.DarkGray;
                    // Gray and Black share the same background. Any other theme color leaves
                    // unselected buttons' BackColor as it was.
                    if (form1.colorsystem == Color.Green)
                        ButtonAry[i].BackColor = Color.FromArgb(0x24, 0, 0xff, 0);
                    else if (form1.colorsystem == Color.Red)
                        ButtonAry[i].BackColor = Color.FromArgb(0x58, 0xff, 0, 0);
                    else if (form1.colorsystem == Color.Gray)
                        ButtonAry[i].BackColor = Color.FromArgb(0x58, 99, 99, 99);
                    else if (form1.colorsystem == Color.Black)
                        ButtonAry[i].BackColor = Color.FromArgb(0x58, 99, 99, 99);
                }

            // If XMPProfileSelect is outside 0 to 3, neither loop matches, so no button is
            // highlighted and ShowMemoryItems is not called.
            for (int i = 0; i < ButtonAry.Length; i++)
                if (i == chipset.XMPProfileSelect)
                {
                    if (i == 1) ShowMemoryItems(true);
                    else ShowMemoryItems(false);
                    break;
                }

        }

        /// <summary>
        /// Moves the memory panel in proportion to the scroll bar position. For example, a step of
        /// 2.5 with Value 4 gives Top 10; the int cast drops any fraction.
        /// </summary>
        private void RefreshScrollPanel()
        {
            this.MemoryPanel.Top = (int)(this.step * this.scrollBarEx1.Value);
        }

        /// <summary>
        /// A wheel turn moves the scroll bar one LargeChange: upward (positive Delta) lowers Value,
        /// downward raises it. Wheel input is ignored while the bar is hidden.
        /// </summary>
        private void scrollBarEx1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.scrollBarEx1.Visible)
            {
                if (e.Delta > 0)
                    this.scrollBarEx1.Value -= this.scrollBarEx1.LargeChange;
                else
                    this.scrollBarEx1.Value += this.scrollBarEx1.LargeChange;
                this.RefreshScrollPanel();
            }
        }

        /// <summary>
        /// Applies a theme to the MyComboBox and MyButton controls placed directly on MemoryPanel.
        /// Controls nested inside other containers are not reached.
        /// </summary>
        public void ColorSystem(Color colorsystem)
        {
            if (colorsystem == Color.Red)
            {
                // Controls are matched by exact runtime type name, so a subclass with a different
                // name is skipped. Only Red, Gray and Black are handled; any other color, Green
                // included, changes nothing here.
                foreach (Control c in MemoryPanel.Controls)
                {
                    string ControlType = c.GetType().Name;
                    if (ControlType == "MyComboBox")
                    {
                        MyComboBox o = c as MyComboBox;
                        o.ColorSystem = colorsystem;
                    }
                    else if (ControlType == "MyButton")
                    {
                        (c as MyButton).ColorSystem = colorsystem;
                        (c as MyButton).BackColor = Color.FromArgb(0x58, 0xff, 0, 0);
                        (c as MyButton).FlatAppearance.MouseOverBackColor = Color.Firebrick;
                    }
                }
            }
            else if (colorsystem == Color.Gray)
            {
                foreach (Control c in MemoryPanel.Controls)
                {
                    string ControlType = c.GetType().Name;
                    if (ControlType == "MyComboBox")
                    {
                        MyComboBox o = c as MyComboBox;
                        o.ColorSystem = colorsystem;
                    }
                    else if (ControlType == "MyButton")
                    {
                        (c as MyButton).ColorSystem = colorsystem;
                        (c as MyButton).BackColor = Color.FromArgb(0x58, 99, 99, 99);
                        (c as MyButton).FlatAppearance.MouseOverBackColor = Color.DimGray;
                    }
                }
            }
            else if (colorsystem == Color.Black)
            {
                foreach (Control c in MemoryPanel.Controls)
                {
                    string ControlType = c.GetType().Name;
                    if (ControlType == "MyComboBox")
                    {
                        MyComboBox o = c as MyComboBox;
                        o.ColorSystem = colorsystem;
                    }
                    else if (ControlType == "MyButton")
                    {
                        (c as MyButton).ColorSystem = colorsystem;
                        (c as MyButton).BackColor = Color.FromArgb(0x58, 99, 99, 99);
                        (c as MyButton).FlatAppearance.MouseOverBackColor = Color.DimGray;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the module's raw card and DRAM maker text while the pointer is over a DIMM label.
        /// </summary>
        private void DIMMtag_MouseEnter(object sender, EventArgs e)
        {
            var lb = sender as Control;
            // The first six characters of the control name pick the slot index. For example,
            // "DIMMB1..." gives 2. A name not in the list stays at 0, and a name shorter than six
            // characters makes Substring throw.
            var LabelName = lb.Name.Substring(0, 6);
            int channel = 0;
            if (LabelName == "DIMMA1") channel = 0;
            else if (LabelName == "DIMMA2") channel = 1;
            else if (LabelName == "DIMMB1") channel = 2;
            else if (LabelName == "DIMMB2") channel = 3;
            else if (LabelName == "DIMMC1") channel = 4;
            else if (LabelName == "DIMMC2") channel = 5;
            else if (LabelName == "DIMMD1") channel = 6;
            else if (LabelName == "DIMMD2") channel = 7;

            // Nothing is shown for an empty slot. For a populated one, the text looks like
            // "rawcard,  DRAM IC: maker", and either part is left out when its string is null or
            // empty.
            if (form1.pch.SMB.DIMM_POP[channel])
            {
                Tag_Str.Text = "";
                if (!string.IsNullOrEmpty(form1.pch.SMB.RawCard[channel]))
                    Tag_Str.Text = string.Format("{0},  ", form1.pch.SMB.RawCard[channel]);
                if (!string.IsNullOrEmpty(form1.pch.SMB.DRAMManufacturerString[channel]))
                    Tag_Str.Text += string.Format("DRAM IC: {0}", form1.pch.SMB.DRAMManufacturerString[channel]);
                // The label pair is made visible only when at least one part produced text.
                if (!string.IsNullOrEmpty(Tag_Str.Text))
                {
                    RawCardLabel.Visible = true;
                    Tag_Str.Visible = true;
                }
            }
        }

        /// <summary>
        /// Hides both tooltip labels together, undoing what the mouse-enter handler showed.
        /// </summary>
        private void DIMMtag_MouseLeave(object sender, EventArgs e)
        {
            RawCardLabel.Visible = false;
            Tag_Str.Visible = false;
        }

        private void scrollBarEx1_Scroll(object sender, ScrollEventArgs e)
        {
            this.RefreshScrollPanel();
        }

        /// <summary>
        /// Up and Down scroll the help text through HelpStr; Right and every other key are ignored
        /// here.
        /// </summary>
        private void HelpnoteRichTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    HelpStr.Up();
                    break;

                case Keys.Down:
                    HelpStr.Down();
                    break;

                case Keys.Right:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Wheel up (positive Delta) scrolls the help text up and any other delta scrolls it down,
        /// matching the arrow keys.
        /// </summary>
        private void HelpnoteRichTextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
                HelpStr.Up();
            else
                HelpStr.Down();
        }

        /// <summary>
        /// Adds the panel's Top to the control's Top, which turns the control's position inside the
        /// scrolled panel into a position in the panel's parent. This keeps the help tag placed
        /// correctly after scrolling.
        /// </summary>
        private void ButtonHelpTag_MouseEnter(object sender, EventArgs e)
        {
            var Ctl = sender as Control;
            form1.ShowButtonHelpTag(Ctl, MemoryPanel.Top + Ctl.Top);
            form1.ButtonHelpTag_Str.Visible = true;
        }

        /// <summary>
        /// Hides the main form's help tag label that the mouse-enter handler showed.
        /// </summary>
        private void ButtonHelpTag_MouseLeave(object sender, EventArgs e)
        {
            form1.ButtonHelpTag_Str.Visible = false;
        }

        /// <summary>
        /// Standard Forms disposal: the components container is disposed only on an explicit
        /// Dispose call, not when the finalizer runs, and the base class always finishes the
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
