/*
 * Builds the memory-tuning window: it fills one drop-down per DRAM timing and a memory-frequency
 * drop-down from the values held by a Chipset object, and preselects the entries that match the
 * chipset's current settings. The constructor must run first; it creates the hidden measuring
 * label and the help-text helper. Reload_MultiLanguage relies on both, and it can be called again
 * each time the UI culture changes. That method swaps every caption, button tag, font and help
 * paragraph to the current language, reading strings from the ResourceManager it receives.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Linq.Expressions;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

using MiscLIB;
using VellaTia.HardwareFeatures;

namespace VellaTia
{
    public partial class MemoryForm : Form
    {
        public bool Running = false;
        /// <summary>
        /// Source of the timing value tables and the current settings read in the constructor; also
        /// asked to re-lay out this form.
        /// </summary>
        Chipset.Chipset chipset;
        Form1 form1;
        object[,] alist;
        int range;
        float step;
        /// <summary>
        /// Help-text helper bound to HelpnoteRichTextBox; created at the end of the constructor and
        /// refilled by Reload_MultiLanguage.
        /// </summary>
        MiscLIB.MyStrings HelpStr;
        /// <summary>
        /// Hidden label created in the constructor; its font is set per language before it is
        /// handed to each HelpStr.Add2 call.
        /// </summary>
        Label test_str;
        /// <summary>
        /// Null until Reload_MultiLanguage stores it; CtrlFontGDI reads it, so CtrlFontGDI only
        /// works once that method has assigned it.
        /// </summary>
        ResourceManager rm;

        private System.ComponentModel.IContainer components;
        public Label tCL_Label;
        public Label tCL_str;
        public Label tRAS_str;
        public Label tRAS_Label;
        public Label tWR_str;
        public Label tWR_Label;
        public Label tRFC_str;
        public Label tRFC_Label;
        public Label tRRD_str;
        public Label tRRD_Label;
        public Label tWTR_str;
        public Label tWTR_Label;
        public Label tRTP_str;
        public Label tRTP_Label;
        public Label tFAW_str;
        public Label tFAW_Label;
        public Label XMP2tFAW_str;
        public Label XMP2tRTP_str;
        public Label XMP2tWTR_str;
        public Label XMP2tRRD_str;
        public Label XMP2tRFC_str;
        public Label XMP2tWR_str;
        public Label XMP2tRAS_str;
        public Label XMP2tCL_str;
        public Label XMP1tFAW_str;
        public Label XMP1tRTP_str;
        public Label XMP1tWTR_str;
        public Label XMP1tRRD_str;
        public Label XMP1tRFC_str;
        public Label XMP1tWR_str;
        public Label XMP1tRAS_str;
        public Label XMP1tCL_str;
        public Label deftFAW_str;
        public Label deftRTP_str;
        public Label deftWTR_str;
        public Label deftRRD_str;
        public Label deftRFC_str;
        public Label deftWR_str;
        public Label deftRAS_str;
        public Label deftCL_str;
        public MyComboBox tCL_Box;
        public MyComboBox tRAS_Box;
        public MyComboBox tWR_Box;
        public MyComboBox tRFC_Box;
        public MyComboBox tRRD_Box;
        public MyComboBox tWTR_Box;
        public MyComboBox tRTP_Box;
        public MyComboBox tFAW_Box;
        public Label XMP2tRCD_str;
        public Label XMP1tRCD_str;
        public Label deftRCD_str;
        public Label tRCD_Label;
        public Label tRCD_str;
        public MyComboBox tRCD_Box;
        public Label customtRCD_str;
        public Label customtFAW_str;
        public Label customtRTP_str;
        public Label customtWTR_str;
        public Label customtRRD_str;
        public Label customtRFC_str;
        public Label customtWR_str;
        public Label customtRAS_str;
        public Label customtCL_str;
        public TransparentPanelwithBackimage MemoryPanel;
        private CustomScrollBar.ScrollBarEx scrollBarEx1;
        public Label MemoryMultiplier_Label;
        public MyComboBox MemoryMultiplier_Box;
        public Label XMP2;
        public Label XMP1;
        private Label UpLabel;
        private Label DownLabel;
        private MyRichTextBox HelpnoteRichTextBox;
        public Label tCWL_Label;
        public Label tCWL_str;
        public MyComboBox tCWL_Box;
        public Label tREFI_str;
        public Label tREFI_Label;
        public MyComboBox tREFI_Box;
        public Label customtREFI_str;
        public Label XMP2tREFI_str;
        public Label XMP1tREFI_str;
        public Label deftREFI_str;
        public Label customtCWL_str;
        public Label XMP2tCWL_str;
        public Label XMP1tCWL_str;
        public Label deftCWL_str;
        public Label defaultMemoryFrequency;
        public Label DIMMA1PartNo;
        public Label DIMMB2Manu;
        public Label DIMMA2Manu;
        public Label DIMMA1Manu;
        public Label DIMMB1Manu;
        public Label DIMMB2Size;
        public Label DIMMA2Size;
        public Label DIMMA1Size;
        public Label DIMMB1Size;
        public Label DIMMB2Label;
        public Label DIMMB1Label;
        public Label DIMMA2Label;
        public Label DIMMA1Label;
        public Label DIMMB2Freq;
        public Label DIMMB2XMP2;
        public Label DIMMB2XMP1;
        public Label DIMMB1Freq;
        public Label DIMMB1XMP2;
        public Label DIMMB1XMP1;
        public Label DIMMA2Freq;
        public Label DIMMA2XMP2;
        public Label DIMMA2XMP1;
        public Label DIMMB2PartNo;
        public Label DIMMB1PartNo;
        public Label DIMMA2PartNo;
        public Label label8;
        public Label label9;
        public Label label10;
        public Label DIMMA1Freq;
        public Label DIMMA1XMP2;
        public Label DIMMA1XMP1;
        public Label PNLabel;
        public Label ManufacturerLabel;
        public Label SizeLabel;
        public Label SlotLabel;
        public Label Tag_Str;
        private MyButton XMPapply_button;
        private MyButton XMPsave_button;
        private MyButton XMPload_button;
        private MyButton XMPdefault_button;
        private MyButton XMPcustom_button;
        private MyButton XMP2_button;
        private MyButton XMP1_button;
        private Label MainHelpLeftString;
        public TransparentPanelwithBackimage DIMMPanel;
        public Label DIMMC1Label;
        public Label DIMMC2Label;
        public Label DIMMD1Label;
        public Label DIMMD2Label;
        public Label DIMMD1Size;
        public Label DIMMD2Freq;
        public Label DIMMC1Size;
        public Label DIMMD2XMP2;
        public Label DIMMC2Size;
        public Label DIMMD2XMP1;
        public Label DIMMD2Size;
        public Label DIMMD1Freq;
        public Label DIMMD1Manu;
        public Label DIMMD1XMP2;
        public Label DIMMC1Manu;
        public Label DIMMD1XMP1;
        public Label DIMMC2Manu;
        public Label DIMMC2Freq;
        public Label DIMMD2Manu;
        public Label DIMMC2XMP2;
        public Label DIMMC1PartNo;
        public Label DIMMC2XMP1;
        public Label DIMMC1XMP1;
        public Label DIMMD2PartNo;
        public Label DIMMC1XMP2;
        public Label DIMMD1PartNo;
        public Label DIMMC1Freq;
        public Label DIMMC2PartNo;
        public Label customtRC_str;
        public Label tRC_str;
        public Label tRC_Label;
        public Label XMP2tRC_str;
        public Label XMP1tRC_str;
        public MyComboBox tRC_Box;
        public Label deftRC_str;
        public Label customtRP_str;
        public Label tRP_str;
        public Label tRP_Label;
        public Label XMP2tRP_str;
        public Label XMP1tRP_str;
        public MyComboBox tRP_Box;
        public Label deftRP_str;
        public Label customtCMDRate_str;
        public Label tCMDRate_str;
        public Label tCMDRate_Label;
        public Label XMP2tCMDRate_str;
        public Label XMP1tCMDRate_str;
        public MyComboBox tCMDRate_Box;
        public Label deftCMDRate_str;
        private Label MainHelpRightString;
        public Label RawCardLabel;

        /// <summary>
        /// Wires the form to its chipset and main form, then fills the timing and frequency boxes
        /// so each shows the chipset's current value selected.
        /// </summary>
        public MemoryForm(Chipset.Chipset _chipset, Form1 _form1)
        {
            this.form1 = _form1;


            // Creates the designer controls; every box and label used below is null before this
            // call.
            InitializeComponent();

            // Fixed window height applied after the designer layout, so it replaces whatever
            // height InitializeComponent set.
            this.Height = 344;

            this.chipset = _chipset;
            // Lets the chipset adjust this form's layout before any box is filled; it runs after
            // the chipset field is set because later lines read the same object.
            chipset.MemoryFormReLayout(this);

            // Each call fills one box from a two-row value table and selects the row matching the
            // chipset's current value; see timingBoxSetting for the table shape.
            timingBoxSetting(tCL_Box, chipset.tCLlist, chipset.tCL);
            timingBoxSetting(tRCD_Box, chipset.tRCDlist, chipset.tRCD);
            timingBoxSetting(tRP_Box, chipset.tRPlist, chipset.tRP);
            timingBoxSetting(tRAS_Box, chipset.tRASlist, chipset.tRAS);
            timingBoxSetting(tWR_Box, chipset.tWRlist, chipset.tWR);
            timingBoxSetting(tRFC_Box, chipset.tRFClist, chipset.tRFC);
            timingBoxSetting(tRRD_Box, chipset.tRRDlist, chipset.tRRD);
            timingBoxSetting(tWTR_Box, chipset.tWTRlist, chipset.tWTR);
            timingBoxSetting(tRTP_Box, chipset.tRTPlist, chipset.tRTP);
            timingBoxSetting(tFAW_Box, chipset.tFAWlist, chipset.tFAW);
            timingBoxSetting(tCWL_Box, chipset.tCWLlist, chipset.tCWL);
            timingBoxSetting(tREFI_Box, chipset.tREFIlist, chipset.tREFI);
            timingBoxSetting(tRC_Box, chipset.tRClist, chipset.tRC);
            timingBoxSetting(tCMDRate_Box, chipset.tCMDRatelist, chipset.tCMDRate);

            // Each entry has the form "rate (base x multiplier)"; single-digit multipliers carry a
            // trailing space so every entry has two characters after the "x", which the parse
            // below depends on.
            MemoryMultiplier_Box.Items.Add("800 (100x8 )");
            MemoryMultiplier_Box.Items.Add("900 (100x9 )");
            MemoryMultiplier_Box.Items.Add("1000 (100x10)");
            MemoryMultiplier_Box.Items.Add("1066 (133x8 )");
            MemoryMultiplier_Box.Items.Add("1100 (100x11)");
            MemoryMultiplier_Box.Items.Add("1200 (133x9 )");
            MemoryMultiplier_Box.Items.Add("1200 (100x12)");
            MemoryMultiplier_Box.Items.Add("1300 (100x13)");
            MemoryMultiplier_Box.Items.Add("1333 (133x10)");
            MemoryMultiplier_Box.Items.Add("1400 (100x14)");
            MemoryMultiplier_Box.Items.Add("1466 (133x11)");
            MemoryMultiplier_Box.Items.Add("1500 (100x15)");
            MemoryMultiplier_Box.Items.Add("1600 (133x12)");
            MemoryMultiplier_Box.Items.Add("1600 (100x16)");
            MemoryMultiplier_Box.Items.Add("1700 (100x17)");
            MemoryMultiplier_Box.Items.Add("1733 (133x13)");
            MemoryMultiplier_Box.Items.Add("1800 (100x18)");
            MemoryMultiplier_Box.Items.Add("1866 (133x14)");
            MemoryMultiplier_Box.Items.Add("1900 (100x19)");
            MemoryMultiplier_Box.Items.Add("2000 (133x15)");
            MemoryMultiplier_Box.Items.Add("2000 (100x20)");
            MemoryMultiplier_Box.Items.Add("2100 (100x21)");
            MemoryMultiplier_Box.Items.Add("2133 (133x16)");
            MemoryMultiplier_Box.Items.Add("2200 (100x22)");
            MemoryMultiplier_Box.Items.Add("2266 (133x17)");
            MemoryMultiplier_Box.Items.Add("2300 (100x23)");
            MemoryMultiplier_Box.Items.Add("2400 (133x18)");
            MemoryMultiplier_Box.Items.Add("2400 (100x24)");
            MemoryMultiplier_Box.Items.Add("2500 (100x25)");
            MemoryMultiplier_Box.Items.Add("2533 (133x19)");
            MemoryMultiplier_Box.Items.Add("2600 (100x26)");
            MemoryMultiplier_Box.Items.Add("2666 (133x20)");
            MemoryMultiplier_Box.Items.Add("2700 (100x27)");
            MemoryMultiplier_Box.Items.Add("2800 (133x21)");
            MemoryMultiplier_Box.Items.Add("2800 (100x28)");
            MemoryMultiplier_Box.Items.Add("2900 (100x29)");
            MemoryMultiplier_Box.Items.Add("2933 (133x22)");
            MemoryMultiplier_Box.Items.Add("3000 (100x30)");
            MemoryMultiplier_Box.Items.Add("3066 (133x23)");
            MemoryMultiplier_Box.Items.Add("3100 (100x31)");
            MemoryMultiplier_Box.Items.Add("3200 (133x24)");
            MemoryMultiplier_Box.Items.Add("3333 (133x25)");
            MemoryMultiplier_Box.Items.Add("3466 (133x26)");
            MemoryMultiplier_Box.Items.Add("3600 (133x27)");
            MemoryMultiplier_Box.Items.Add("3733 (133x28)");
            MemoryMultiplier_Box.Items.Add("3866 (133x29)");
            MemoryMultiplier_Box.Items.Add("4000 (133x30)");
            MemoryMultiplier_Box.Items.Add("4133 (133x31)");

            // Scans the entries for the one whose base clock and multiplier both equal the
            // chipset's values and selects it; if none matches, the selection is left unchanged.
            int index = 0;
            string s;
            int MCrateInOption = 0;
            int MCmultiplierInOption = 0;
            foreach (object item in MemoryMultiplier_Box.Items)
            {
                s = item.ToString();
                // Takes the three characters after "(" as the base clock. For "1066 (133x8 )" this
                // gives "133".
                MCrateInOption = int.Parse(s.Substring(s.IndexOf("(") + 1, 3));
                // Takes the two characters after "x". For "1066 (133x8 )" this is "8 ", which
                // int.Parse accepts because its default style allows trailing white space; without
                // the padding the slice would be "8)" and the parse would throw.
                MCmultiplierInOption = int.Parse(s.Substring(s.IndexOf("x") + 1, 2));
                if (Convert.ToInt32(chipset.MemoryClockMultiplier) == MCrateInOption && Convert.ToInt32(chipset.MemoryMultiplier) == MCmultiplierInOption)
                {
                    // On a match index has not yet been incremented, so it equals the item's
                    // position; each base/multiplier pair occurs once in the list, so at most one
                    // item matches.
                    MemoryMultiplier_Box.SelectedIndex = index;
                    continue;
                }
                else
                {
                    index++;
                }
            }




            // Off-screen helper label placed on MemoryPanel at the origin. It is hidden and sized
            // to its text, and only ever passed to HelpStr.Add2.
            test_str = new Label();
            MemoryPanel.Controls.Add(test_str);
            test_str.Location = new System.Drawing.Point(0, 0);
            test_str.Name = "test_str";
            test_str.AutoSize = true;
            test_str.TabIndex = 999;
            test_str.Text = "test_str";
            test_str.Visible = false;


            // Lets the left shortcut label grow to fit the multi-line text built in
            // Reload_MultiLanguage.
            MainHelpLeftString.AutoSize = true;
            HelpStr = new MiscLIB.MyStrings(HelpnoteRichTextBox);
        }

        /// <summary>
        /// Sets a control's text from the resource key txt, then gives it a Calibri font whose last
        /// argument is the GDI character-set byte chosen by culture.
        /// </summary>
        private void CtrlFontGDI(Control ctrl, string lang, float emSize, FontStyle style, string txt)
        {
            // Runs outside the try block, so a null rm throws here instead of being swallowed.
            ctrl.Text = rm.GetString(txt);
            try
            {
                Font ft = null;
                if (lang == "en-US")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 0);
                else if (lang == "zh-TW")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 136);
                else if (lang == "zh-CN")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 136);
                else if (lang == "ja-JP")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 128);
                else if (lang == "ko-KR")
                    ft = new Font("Calibri", emSize, style, GraphicsUnit.Point, 129);
                // For a culture not listed above ft is still null, and assigning null to
                // Control.Font makes the control fall back to its parent's font.
                ctrl.Font = ft;
            }
            catch { }
        }

        /// <summary>
        /// Re-applies all culture-dependent text and fonts using the current thread's UI culture
        /// and the given resources; safe to call repeatedly because the help list and shortcut text
        /// are cleared before being rebuilt.
        /// </summary>
        public void Reload_MultiLanguage(ResourceManager _rm)
        {
            string lang = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            // Stored before the first CtrlFontGDI call, because that helper reads rm.
            rm = _rm;
            CtrlFontGDI(this.XMPload_button, lang, 12f, FontStyle.Regular, "Common_Load");
            CtrlFontGDI(this.XMPsave_button, lang, 12f, FontStyle.Regular, "Common_Save");
            CtrlFontGDI(this.XMPapply_button, lang, 12f, FontStyle.Regular, "Common_Apply");
            CtrlFontGDI(this.XMPdefault_button, lang, 12f, FontStyle.Regular, "Common_Default");
            CtrlFontGDI(this.XMPcustom_button, lang, 12f, FontStyle.Regular, "Memory_Custom");
            CtrlFontGDI(this.XMP1_button, lang, 12f, FontStyle.Regular, "Memory_XMP1");
            CtrlFontGDI(this.XMP2_button, lang, 12f, FontStyle.Regular, "Memory_XMP2");

            // These calls run after the 12-point pass above and override the size for the buttons
            // whose captions need a smaller font in these languages.
            if (lang == "ja-JP")
            {
                CtrlFontGDI(this.XMPdefault_button, lang, 9f, FontStyle.Regular, "Common_Default");
                CtrlFontGDI(this.XMPcustom_button, lang, 10f, FontStyle.Regular, "Memory_Custom");
            }
            else if (lang == "ko-KR")
            {
                CtrlFontGDI(this.XMPcustom_button, lang, 7f, FontStyle.Regular, "Memory_Custom");
            }

            MemoryMultiplier_Label.Text = rm.GetString("Memory_MemoryFrequency");

            //Common_Auto
            MyComboBox[] autoBoxes = new MyComboBox[] { MemoryMultiplier_Box };
            // If the first entry of a listed box is an "Auto" caption in any of the supported
            // languages, it is replaced by the current language's version, so switching languages
            // repeatedly keeps the caption translated.
            for (int i = 0; i < autoBoxes.Length; i++)
            {
                string autoString = autoBoxes[i].Items[0].ToString();
                if (autoString == "Auto" || autoString == "자동" || autoString == "自動" || autoString == "自动")
                {
                    autoBoxes[i].Items[0] = rm.GetString("Common_Auto");
                }
            }

            RawCardLabel.Text = rm.GetString("Memory_RawCard");
            SlotLabel.Text = rm.GetString("Memory_Slot");
            SizeLabel.Text = rm.GetString("Memory_Size");
            ManufacturerLabel.Text = rm.GetString("Memory_Manufacturer");
            PNLabel.Text = rm.GetString("Memory_PN");

            // Button tags hold localized tag strings, kept separate from the visible captions set
            // above.
            XMPload_button.Tag = rm.GetString("Common_LoadTag");
            XMPsave_button.Tag = rm.GetString("Common_SaveTag");
            XMPapply_button.Tag = rm.GetString("Common_ApplyTag");
            XMPdefault_button.Tag = rm.GetString("Common_DefaultTag");
            XMPcustom_button.Tag = rm.GetString("Memory_CustomTag");
            XMP1_button.Tag = rm.GetString("Memory_XMP1Tag");
            XMP2_button.Tag = rm.GetString("Memory_XMP2Tag");


            // Defaults for cultures not matched below: the code page and width stay at these
            // values and test_str keeps its previous font.
            int locale = 28591;
            int width = 180;
            // Both the helper and its string list are emptied, so a reload replaces the previous
            // language's help paragraphs instead of adding to them.
            HelpStr.Clear();
            HelpStr.Strings.Clear();

            if (lang == "en-US")
            {
                locale = 28591;
                width = 196;
                test_str.Font = new Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            }
            else if (lang == "zh-TW")
            {
                // Each branch chooses a code page, a width and a test_str font together; all three
                // are then passed to every Add2 call, so they must stay consistent per language.
                locale = 950;//"big5";
                width = 177;
                test_str.Font = new Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)136);
            }
            else if (lang == "zh-CN")
            {
                locale = 936;
                width = 177;
                test_str.Font = new Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)136);
            }
            else if (lang == "ja-JP")
            {
                locale = 932;
                width = 177;
                test_str.Font = new Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)128);
            }
            else if (lang == "ko-KR")
            {
                locale = 949;
                width = 177;
                test_str.Font = new Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)129);
            }

            // Each help paragraph is added with the branch's code page, the measuring label, the
            // width and a two-space string; the calls run in this order, tCL first and NMode last.
            HelpStr.Add2(rm.GetString("Memory_tCLHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tRCDHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tRASHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tCWLHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tFAWHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tREFIHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tRFCHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tRRDHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tRTPHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tWRHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_tWTRHelp"), locale, ref test_str, width, "  ");
            HelpStr.Add2(rm.GetString("Memory_NModeHelp"), locale, ref test_str, width, "  ");


            // Called once, after all paragraphs have been added.
            HelpStr.Show();

            if (lang == "en-US")
            {
                MainHelpLeftString.Font = new Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
                MainHelpRightString.Font = new Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            }
            else if (lang == "zh-TW")
            {
                MainHelpLeftString.Font = new Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)136);
                MainHelpRightString.Font = new Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)136);
            }
            else if (lang == "zh-CN")
            {
                MainHelpLeftString.Font = new Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)136);
                MainHelpRightString.Font = new Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)136);
            }
            else if (lang == "ja-JP")
            {
                MainHelpLeftString.Font = new Font("Calibri", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)128);
                MainHelpRightString.Font = new Font("Calibri", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)128);
            }
            else if (lang == "ko-KR")
            {
                MainHelpLeftString.Font = new Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)129);
                MainHelpRightString.Font = new Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)129);
            }

            // Cleared first because the lines below append with +=; without this, each reload
            // would repeat the shortcut list.
            MainHelpLeftString.Text = "";

            // The profile shortcut line is included only when overclocking support is enabled.
            if(FeaturePreSetting.OCSupport)
            {
                MainHelpLeftString.Text = String.Format("Alt+P: {0}\r\n", rm.GetString("Main_Profile"));
            }

            // These four shortcut lines are always present. With both optional features off the
            // label reads Alt+C, Alt+M, Alt+T, Alt+V, then Alt+B, and only the last line has no
            // trailing line break.
            MainHelpLeftString.Text += String.Format("Alt+C: CPU\r\nAlt+M: {0}\r\nAlt+T: {1}\r\nAlt+V: {2}\r\n", rm.GetString("Main_Memory"), rm.GetString("Main_Thermal"), rm.GetString("Main_Voltage"));

            if(FeaturePreSetting.LightingSupport)
            {
                MainHelpLeftString.Text += String.Format("Alt+L: {0}\r\n", rm.GetString("Main_Luminous"));
            }
            
            // Appended last without a trailing line break, so it ends the label.
            MainHelpLeftString.Text += String.Format("Alt+B: {0}", rm.GetString("Main_BIOSUPDATE"));
            MainHelpRightString.Text = String.Format("{0}\r\n{1}", rm.GetString("Main_TabMove"), rm.GetString("Main_SpaceSelect"));

        }

        /// <summary>
        /// Adds an extended window style flag when the window is created, on top of the base form's
        /// own flags.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;   // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        /// <summary>
        /// Fills box from a table with two rows: row 0 holds the values compared with selectitem,
        /// and row 1 holds the texts shown in the list.
        /// </summary>
        void timingBoxSetting(ComboBox box, object[,] array, object selectitem)
        {
            // With no current value the box is left empty, and no items are added at all.
            if (selectitem == null)
                return;
            if (array != null)
            {
                string s = selectitem.ToString();
                int idx = 0;
                // GetLength(1) is the column count, so each column becomes one item. For example,
                // with columns ("5","5T") and ("6","6T") and selectitem 6, the items are "5T" and
                // "6T" and index 1 is selected.
                for (int i = 0; i < array.GetLength(1); i++)
                {
                    box.Items.Add(array[1, i]);
                    // The comparison uses string forms, so numeric and string values of equal text
                    // match. If several columns match, the last one wins because later matches
                    // overwrite SelectedIndex.
                    if (s == array[0, i].ToString())
                    {
                        box.SelectedIndex = idx;
                    }
                    // idx always equals i, the position of the item just added.
                    idx++;
                }
            }
        }
    }
}
