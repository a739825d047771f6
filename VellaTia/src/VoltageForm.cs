/*
 * Hosts the voltage page. A background thread polls the sio readings once a second and writes them
 * into labels through Invoke, while the combo boxes in panel1 let the user pick target voltages.
 * Picking an item runs Voltage_SelectedIndexChanged, which may show a warning dialog, reverts the
 * choice if the user refuses, and otherwise marks the box pending with needResetting. Nothing
 * reaches VoltageSetting until Apply calls the matching Box_Changed method, which parses the item
 * text. Load and Save keep each box as "text;index" in an INI section, and Default reselects each
 * box's DefaultSelectedIndex.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IntelOverclockingSDK;
using MiscLIB;

namespace VellaTia
{
    public class VoltageForm : Form
    {
        /// <summary>
        /// Source of every reading the polling thread shows; each of its voltage properties is read
        /// once per loop pass while Running is true.
        /// </summary>
        SIO.SIO sio;

        PCH.PCH pch;

        String MB_str;

        /// <summary>
        /// Gate for both the polling loop and Voltage_SelectedIndexChanged: while false, the loop
        /// only sleeps and selections are neither checked nor marked pending.
        /// VoltageForm_FormClosed clears it.
        /// </summary>
        public bool Running;

        /// <summary>
        /// Taken from HardwareFeatures.FeaturePreSetting.FeatureSetting in VoltagePreSetting; it
        /// stays null if that was null, and then Voltage_SelectedIndexChanged returns at once.
        /// </summary>
        HardwareFeatures.HardwareFeatures VoltageSetting;

        /// <summary>
        /// Created by ShowVoltageForm and aborted in VoltageForm_FormClosed.
        /// </summary>
        private Thread ShowVoltageThread;

        /// <summary>
        /// 晶片函式
        /// </summary>
        Chipset.Chipset chipset;

        //some form
        MemoryForm memoryform;

        /// <summary>
        /// Main window: it supplies the offsets for placing warningDialog, the shared button help
        /// label, the CPU page's VCPU_Box that VCPU selections are copied into, and the reboot
        /// prompt after Apply.
        /// </summary>
        Form1 form1;

        /// <summary>
        /// One dialog reused for both popups. Each use sets ContextString.Text, calls Display with
        /// screen coordinates, then reads YesNoCancel.
        /// </summary>
        MsgDialogForms warningDialog;

        MyStrings popupStr;

        /// <summary>
        /// Never shown. Reload_MultiLanguage gives it the culture's font and passes it to
        /// popupStr.Add2, together with a code page and a width, when the popup texts are split
        /// into lines.
        /// </summary>
        Label test_str;

        /// <summary>
        /// This and VoltageNoteThat_PopUpMsg are built by Reload_MultiLanguage from the lines Add2
        /// returns, joined with CRLF. Both are null until it has run.
        /// </summary>
        string VoltageWarning_PopUpMsg;

        string VoltageNoteThat_PopUpMsg;

        //-------------------------
        public VoltageForm(SIO.SIO _sio, String MB, PCH.PCH _pch, Chipset.Chipset _chipset, MemoryForm _memoryform, Form1 _form1)
        {
            // Runs first, so every designer control exists before the lines below touch
            // MainHelpLeftString.
            InitializeComponent();

            sio = _sio;
            MB_str = MB;
            pch = _pch;
            chipset = _chipset;

            memoryform = _memoryform;
            form1 = _form1;
        
            // The style must be on before the transparent BackColor is assigned, because WinForms
            // rejects a transparent back color on a control without it.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = System.Drawing.Color.Transparent;

            // Created once here and reused for every warning; its button texts are localized later
            // in Reload_MultiLanguage.
            warningDialog = new MsgDialogForms("Warning", null);
            warningDialog.StartPosition = FormStartPosition.CenterParent;

            // Added to Controls but kept hidden; only its Font matters, and Reload_MultiLanguage
            // sets that per culture.
            test_str = new Label();
            this.Controls.Add(test_str);
            test_str.Location = new Point(0, 0);
            test_str.Name = "test_str";
            test_str.AutoSize = true;
            test_str.TabIndex = 999;
            test_str.Text = "test_str";
            test_str.Visible = false;

            MainHelpLeftString.AutoSize = true;
            popupStr = new MyStrings(null);

        }

        #region MultiLanguage
        /// <summary>
        /// Sets the control's text from rm. For the five listed cultures it also sets a Calibri
        /// font of the given size and style, with a character set argument that differs per
        /// culture; any other culture keeps the current font. rm must already be assigned.
        /// </summary>
        private void CtrlFontGDI(System.Windows.Forms.Control ctrl, String lang, Single emSize, FontStyle style, String txt)
        {
            // The text is set before the try block, so it is updated even when font creation fails
            // and the exception is swallowed.
            ctrl.Text = rm.GetString(txt);

            try
            {
                System.Drawing.Font ft = null;
                if (lang == "en-US")
                {
                    ctrl.Font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                }
                else if (lang == "zh-TW")
                {
                    ctrl.Font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
                }
                else if (lang == "zh-CN")
                {
                    ctrl.Font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
                }
                else if (lang == "ja-JP")
                {
                    ctrl.Font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
                }
                else if (lang == "ko-KR")
                {
                    ctrl.Font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
                }

                if (ft != null)
                    ctrl.Font = ft;

                if (ft != null)
                    ft.Dispose();

            }
            catch
            { }
        }

        ResourceManager rm;

        /// <summary>
        /// Localizes the whole page from _rm and the current UI culture: buttons and their tags,
        /// dialog buttons, the Auto item of each box, the help texts and both popup messages. It
        /// dereferences VoltageSetting without a check, so VoltagePreSetting must have found a
        /// FeatureSetting before VoltageForm_Load calls this.
        /// </summary>
        public void Reload_MultiLanguage(ResourceManager _rm)
        {
            // A culture name such as "en-US". Every branch below compares against exact names, so
            // a culture such as "en-GB" falls through to the defaults.
            String multiLang = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();

            // Stored before any CtrlFontGDI call, since that method reads the field.
            rm = _rm;

            CtrlFontGDI(VoltageLoad_button, multiLang, 12, FontStyle.Regular, "Common_Load");
            CtrlFontGDI(VoltageSave_button, multiLang, 12, FontStyle.Regular, "Common_Save");
            CtrlFontGDI(VoltageDefault_button, multiLang, 12, FontStyle.Regular, "Common_Default");
            CtrlFontGDI(VoltageApply_button, multiLang, 12, FontStyle.Regular, "Common_Apply");
            // The Default button is first set at 12 points, then set again at 9 points for
            // Japanese.
            if (multiLang == "ja-JP")
            {
                CtrlFontGDI(VoltageDefault_button, multiLang, 9, FontStyle.Regular, "Common_Default");
            }


            // The tags hold each button's help text, which ButtonHelpTag_MouseEnter shows through
            // form1 on hover.
            VoltageLoad_button.Tag = rm.GetString("Common_LoadTag");
            VoltageSave_button.Tag = rm.GetString("Common_SaveTag");
            VoltageDefault_button.Tag = rm.GetString("Common_DefaultTag");
            VoltageApply_button.Tag = rm.GetString("Common_ApplyTag");

            warningDialog.Yes_button.Text = rm.GetString("Common_Yes");
            warningDialog.No_button.Text = rm.GetString("Common_No");

            VoltageSetting.MultiLanguageSetting();

            //------
            MyComboBox[] tmpBxes = new MyComboBox[] { VCPU_Box, VCPUGT_Box, VCPUIO_Box, VCPUSA_Box, VDIMM_Box, VPCH_Box, LLC_Box, VCCIN_Box };
            // Item 0 counts as Auto only when it already reads Auto in one of the listed language
            // forms, so a reload after a culture change still finds the earlier translation. Boxes
            // whose first item is a number are left alone.
            for(Int32 i=0; i<tmpBxes.Length; i++)
            {
                if (tmpBxes[i].Items.Count > 0)
                {
                    String autoStr = tmpBxes[i].Items[0].ToString();
                    if (autoStr == "Auto" || autoStr == "자동" || autoStr == "自動" || autoStr == "自动")
                    {
                        // The handler is detached while item 0 is replaced, so any
                        // SelectedIndexChanged raised by the replacement skips the warning and
                        // pending-change logic. It is then attached again.
                        tmpBxes[i].SelectedIndexChanged -= Voltage_SelectedIndexChanged;
                        tmpBxes[i].Items[0] = rm.GetString("Common_Auto");
                        tmpBxes[i].SelectedIndexChanged += Voltage_SelectedIndexChanged;
                    }
                }
            }
            //-----------
            if (multiLang == "en-US")
            {
                // Both help labels share one Font object per culture; Japanese uses 8 points and
                // the others 9.
                var tmpFt = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
                MainHelpLeftString.Font = tmpFt;
                MainHelpRightString.Font = tmpFt;
            }
            else if (multiLang == "zh-TW")
            {
                var tmpFt = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
                MainHelpLeftString.Font = tmpFt;
                MainHelpRightString.Font = tmpFt;
            }
            else if (multiLang == "zh-CN")
            {
                var tmpFt = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
                MainHelpLeftString.Font = tmpFt;
                MainHelpRightString.Font = tmpFt;
            }
            else if (multiLang == "ja-JP")
            {
                var tmpFt = new Font("Calibri", 8f, FontStyle.Regular, GraphicsUnit.Point, 128);
                MainHelpLeftString.Font = tmpFt;
                MainHelpRightString.Font = tmpFt;
            }
            else if (multiLang == "ko-KR")
            {
                var tmpFt = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 129);
                MainHelpLeftString.Font = tmpFt;
                MainHelpRightString.Font = tmpFt;
            }
            //---
            MainHelpLeftString.Text = "";
            // The Alt+P line appears only with overclocking support and the Alt+L line only with
            // lighting support, so the left block has five to seven lines. Alt+B always ends it,
            // with no trailing line break.
            if (HardwareFeatures.FeaturePreSetting.OCSupport)
            {
                MainHelpLeftString.Text = String.Format("Alt+P: {0}\r\n", rm.GetString("Main_Profile"));
            }

            MainHelpLeftString.Text +=String.Format("Alt+C: CPU\r\nAlt+M: {0}\r\nAlt+T: {1}\r\nAlt+V: {2}\r\n", rm.GetString("Main_Memory"), rm.GetString("Main_Thermal"), rm.GetString("Main_Voltage"));

            if (HardwareFeatures.FeaturePreSetting.LightingSupport)
            {
                MainHelpLeftString.Text += String.Format("Alt+L: {0}\r\n", rm.GetString("Main_Luminous"));
            }
            MainHelpLeftString.Text += String.Format("Alt+B: {0}", rm.GetString("Main_BIOSUPDATE"));

            MainHelpRightString.Text = String.Format("{0}\r\n{1}", rm.GetString("Main_TabMove"), rm.GetString("Main_SpaceSelect"));
            //------
            Int32 MPCF = 28591; Int32 strMaxWidth = 250;
            if (multiLang == "en-US")
            {
                MPCF = 28591; strMaxWidth = 250;
                test_str.Font = new Font("Calibri", 12, FontStyle.Regular, GraphicsUnit.Point, 0);
                
            }
            else if (multiLang == "zh-TW")
            {
                MPCF = 950;
                test_str.Font = new Font("Calibri", 12, FontStyle.Regular, GraphicsUnit.Point, 136);
            }
            else if (multiLang == "zh-CN")
            {
                MPCF = 936;
                test_str.Font = new Font("Calibri", 12, FontStyle.Regular, GraphicsUnit.Point, 136);
                
            }
            else if (multiLang == "ja-JP")
            {
                MPCF = 932;
                test_str.Font = new Font("Calibri", 12, FontStyle.Regular, GraphicsUnit.Point, 128);
            }
            else if (multiLang == "ko-KR")
            {
                MPCF = 949; strMaxWidth = 310;
                test_str.Font = new Font("Calibri", 12, FontStyle.Regular, GraphicsUnit.Point, 129);
            }
            //-----
            
            popupStr.Strings.Clear();
            // Add2 fills popupStr.Strings with the message split into lines, using the code page,
            // the measuring label and the width limit. The list was cleared first, so only this
            // message's lines are present.
            popupStr.Add2(rm.GetString("Voltage_Warning"), MPCF, ref test_str, strMaxWidth, "  ");
            // The lines are joined with CRLF, so three lines a, b and c become a, CRLF, b, CRLF,
            // c. Strings[0] is read without a check, so Add2 must return at least one line.
            VoltageWarning_PopUpMsg = popupStr.Strings[0];
            for (Int32 i = 1; i < popupStr.Strings.Count; i++)
            {
                VoltageWarning_PopUpMsg += String.Format("\r\n{0}", popupStr.Strings[i]);
            }

            // The same steps apply to the note shown when VCPU or VCPU_GT goes back to its first
            // item.
            popupStr.Strings.Clear();
            popupStr.Add2(rm.GetString("Voltage_NoteThat"), MPCF, ref test_str, strMaxWidth, "  ");
            VoltageNoteThat_PopUpMsg = popupStr.Strings[0];
            for (Int32 i = 1; i < popupStr.Strings.Count; i++)
            {
                VoltageNoteThat_PopUpMsg += String.Format("\r\n{0}", popupStr.Strings[i]);
            }

        }
        #endregion

        /// <summary>
        /// Each Show method sends one label update to the UI thread with a blocking Invoke, so the
        /// polling thread never touches a label directly. Any exception, for instance from Invoke
        /// once the form's handle is gone during closing, is dropped so the loop keeps running.
        /// </summary>
        private void ShowV12(string s)
        {
            try
            {
              Action<String> actionTarget = (_s) =>
              {
                  V12_str.Text = _s;
              };
              this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowVCPU_SA(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    VCPUSA_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowV33VCC(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    V33VCC_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowV33DL(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    V33DL_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowVCPU_IO(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    VCPUIO_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowVSB(string s)  
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    VSB_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowVBAT(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    VBAT_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowVCPU_STPLL(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    VCPUSTPLL_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowVCPU_GT(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    VCPUGT_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowVDIMM25(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    VDIMM25_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowV5VCC(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    V5VCC_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }
        private void ShowVPCH(string s)
        {
            try
            {
                Action<String> actionTarget = (_s) =>
                {
                    VPCH_str.Text = _s;
                };
                this.Invoke(actionTarget, s);
            }
            catch { }
        }

        //---------
        private void ShowVoltageForm()
        {
            // Each call starts a new polling thread, and ShowVoltageThread keeps only the latest
            // one. VoltagePreSetting is the only caller shown.
            ShowVoltageThread = new Thread(new ParameterizedThreadStart(
                obj =>
                {
                    // The loop has no exit. It ends when the thread is aborted on close, or when
                    // the process exits, which a background thread does not delay.
                    while (true)
                    {
                        if (Running)
                        {
                            // 12V is formatted with no field width; the other readings are
                            // right-aligned to 6 characters before the V. For example, 12.04 gives
                            // "12.04V" and 1.2 gives "  1.20V" with two leading spaces.
                            ShowV12(String.Format("{0:0.00}V", sio.V12));
                            ShowVCPU_SA(String.Format("{0,6:0.00}V", sio.VCPU_SA));
                            ShowV33VCC(String.Format("{0,6:0.00}V", sio.V33VCC));
                            ShowV33DL(String.Format("{0,6:0.00}V", sio.V33DL));
                            ShowVCPU_IO(String.Format("{0,6:0.00}V", sio.VCPU_IO));
                            ShowVSB(String.Format("{0,6:0.00}V", sio.VSB));
                            ShowVBAT(String.Format("{0,6:0.00}V", sio.VBAT));
                            ShowVCPU_STPLL(String.Format("{0,6:0.00}V", sio.VCPU_STPLL));
                            ShowVCPU_GT(String.Format("{0,6:0.00}V", sio.VCPU_GT));
                            ShowVDIMM25(String.Format("{0,6:0.00}V", sio.VDIMM25));
                            ShowV5VCC(String.Format("{0,6:0.00}V", sio.V5VCC));
                            ShowVPCH(String.Format("{0,6:0.00}V", sio.VPCH));                            
                            // The sleep starts only after all twelve blocking Invoke calls return,
                            // so one pass takes a second plus the time the UI thread needs for
                            // them.
                            Thread.Sleep(1000);
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }));

            // A background thread does not keep the process alive after the main window closes.
            ShowVoltageThread.IsBackground = true;

            // The apartment state can only be set before Start.
            ShowVoltageThread.SetApartmentState(ApartmentState.STA);
            ShowVoltageThread.Start();
        }
        //---------
        public void VoltagePreSetting()
        {
            // With no FeatureSetting nothing is set up: VoltageSetting stays null, the boxes keep
            // their existing warning points, and polling never starts.
            if(HardwareFeatures.FeaturePreSetting.FeatureSetting != null)
            {
                VoltageSetting = HardwareFeatures.FeaturePreSetting.FeatureSetting;

                // WarningPoint is the value at or above which Voltage_SelectedIndexChanged asks
                // for confirmation; zero turns that test off. LLC_Box gets no warning point here.
                VCPU_Box.WarningPoint = VoltageSetting.VCPU_WarningPoint;
                VCPUGT_Box.WarningPoint = VoltageSetting.VccGT_WarningPoint;
                VCPUSA_Box.WarningPoint = VoltageSetting.VCPUSA_WarningPoint;
                VCPUIO_Box.WarningPoint = VoltageSetting.VCPUIO_WarningPoint;
                VPCH_Box.WarningPoint = VoltageSetting.VPCH_WarningPoint;
                VDIMM_Box.WarningPoint = VoltageSetting.VDIMM_WarningPoint;
                VCCIN_Box.WarningPoint = VoltageSetting.VCCIN_WarningPoint;
                ShowVoltageForm();
            }
        }

        /// <summary>
        /// Owner-draw handler for every box, which the designer sets to OwnerDrawFixed. The
        /// highlighted item is painted with the box's ColorSystem, or Gray when that is Black, and
        /// all text is drawn in white.
        /// </summary>
        private void VoltageForm_myComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                MyComboBox mycb = sender as MyComboBox;
                // The Selected bit is known to be set here, so XOR clears it; DrawBackground then
                // uses the supplied back color instead of the system highlight.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e = new DrawItemEventArgs(
                        e.Graphics, e.Font, e.Bounds, e.Index,
                        e.State ^ DrawItemState.Selected, e.ForeColor,
                        mycb.ColorSystem == Color.Black ? Color.Gray : mycb.ColorSystem);
                }
                e.DrawBackground();

                // When e.Index is -1, as for an empty box, the indexer throws and the catch skips
                // drawing the item.
                e.Graphics.DrawString(mycb.Items[e.Index].ToString(),
                    e.Font, Brushes.White, e.Bounds, StringFormat.GenericDefault);
                e.DrawFocusRectangle();
            }
            catch { }
        }

        /// <summary>
        /// "AUTO" in any case, or the localized Auto text that Reload_MultiLanguage puts in item 0.
        /// </summary>
        private bool IsAutoItem(string text)
        {
            // Before Reload_MultiLanguage has set rm, only the English text matches.
            return text.ToUpper() == "AUTO" || (rm != null && text == rm.GetString("Common_Auto"));
        }

        private void VCPUSA_Box_Changed()
        {
            // Returns when nothing is selected, that is, when SelectedIndex is -1.
            if (VCPUSA_Box.SelectedIndex < 0 || VCPUSA_Box.SelectedIndex > VCPUSA_Box.Items.Count) return;

            if (VoltageSetting != null)
            {
                String tmpStr = VCPUSA_Box.Items[VCPUSA_Box.SelectedIndex].ToString();
                Double tmpDouble;
                if (Double.TryParse(tmpStr, out tmpDouble))
                {
                    // A numeric item sends its index and value. "AUTO", in any case, or the
                    // localized Auto text sends -1 and 0.0. Any other text sends nothing.
                    VoltageSetting.VCCSASetting(VCPUSA_Box.SelectedIndex, tmpDouble);
                }
                else if (IsAutoItem(tmpStr))
                {
                    VoltageSetting.VCCSASetting(-1, 0.0);
                }
            }
        }

        /// <summary>
        /// Same mapping as VCPUSA_Box_Changed: a number sends its index and value, the Auto text
        /// sends -1 and 0.0, and any other text sends nothing.
        /// </summary>
        private void VCPUIO_Box_Changed()
        {
            if (VCPUIO_Box.SelectedIndex < 0 || VCPUIO_Box.SelectedIndex > VCPUIO_Box.Items.Count) return;


            if (VoltageSetting != null)
            {
                String tmpStr = VCPUIO_Box.Items[VCPUIO_Box.SelectedIndex].ToString();
                Double tmpDouble;
                if (Double.TryParse(tmpStr, out tmpDouble))
                {
                    VoltageSetting.VCPUIOSetting(VCPUIO_Box.SelectedIndex, tmpDouble);
                }
                else if (IsAutoItem(tmpStr))
                {
                    VoltageSetting.VCPUIOSetting(-1, 0.0);
                }
            }
        }

        /// <summary>
        /// Only numeric items reach VDIMMSetting; Auto or any other text leaves the setting
        /// untouched.
        /// </summary>
        private void VDIMM_Box_Changed()
        {
            if (VDIMM_Box.SelectedIndex < 0 || VDIMM_Box.SelectedIndex > VDIMM_Box.Items.Count) return;

            if (VoltageSetting != null)
            {
                String tmpStr = VDIMM_Box.Items[VDIMM_Box.SelectedIndex].ToString();
                Double tmpDouble;
                if (Double.TryParse(tmpStr, out tmpDouble))
                {
                    VoltageSetting.VDIMMSetting(VDIMM_Box.SelectedIndex, tmpDouble);

                }
            }
        }

        /// <summary>
        /// Unlike the other boxes, any text that does not parse as a number, Auto included, calls
        /// VPCHEnableSetting instead of sending a sentinel index.
        /// </summary>
        private void VPCH_Box_Changed()
        {
            if (VPCH_Box.SelectedIndex < 0 || VPCH_Box.SelectedIndex > VPCH_Box.Items.Count) return;

            if (VoltageSetting != null)
            {
                String tmpStr = VPCH_Box.Items[VPCH_Box.SelectedIndex].ToString();
                Double tmpDouble;
                if (Double.TryParse(tmpStr, out tmpDouble))
                    VoltageSetting.VPCHSetting(VPCH_Box.SelectedIndex, tmpDouble);
                else
                    VoltageSetting.VPCHEnableSetting();
                
            }
        }

        /// <summary>
        /// Same mapping as VCPUSA_Box_Changed, sent through VCCINSetting.
        /// </summary>
        private void VCCIN_Box_Changed()
        {
            if (VCCIN_Box.SelectedIndex < 0 || VCCIN_Box.SelectedIndex > VCCIN_Box.Items.Count) return;

            if (VoltageSetting != null)
            {
                String tmpStr = VCCIN_Box.Items[VCCIN_Box.SelectedIndex].ToString();
                Double tmpDouble;
                if (Double.TryParse(tmpStr, out tmpDouble))
                {
                    VoltageSetting.VCCINSetting(VCCIN_Box.SelectedIndex, tmpDouble);
                }
                else if (IsAutoItem(tmpStr))
                {
                    VoltageSetting.VCCINSetting(-1, 0.0);
                }
            }
        }

        /// <summary>
        /// Sends the index alone without parsing the item text, and copies it to chipset.LoadLineC
        /// so both hold the same value.
        /// </summary>
        private void LLC_Box_Changed()
        {
            if (LLC_Box.SelectedIndex < 0 || LLC_Box.SelectedIndex > LLC_Box.Items.Count) return;

            if (VoltageSetting != null)
            {
                VoltageSetting.LLCSetting(LLC_Box.SelectedIndex);
                
                chipset.LoadLineC = LLC_Box.SelectedIndex;
            }
        }


        /// <summary>
        /// Public, unlike the other Changed methods. It keeps CurrentRunCPUVoltageSelectedIndex
        /// equal to the index last sent to VCPUSetting.
        /// </summary>
        public void VCPU_Box_Changed()
        {
            // A selection equal to the one last sent is skipped. Example: picking "1.250" at index
            // 5 sends VCPUSetting(5, 1.25) and records 5; a later call with index 5 still selected
            // returns at once.
            if (VCPU_Box.SelectedIndex < 0 || VCPU_Box.SelectedIndex > VCPU_Box.Items.Count || VCPU_Box.SelectedIndex == VoltageSetting.CurrentRunCPUVoltageSelectedIndex) return;

            if (VoltageSetting != null)
            {
                String tmpStr = VCPU_Box.Items[VCPU_Box.SelectedIndex].ToString();
                double value;
                if (Double.TryParse(tmpStr, out value))
                {
                    VoltageSetting.VCPUSetting(VCPU_Box.SelectedIndex, value);
                    VoltageSetting.CurrentRunCPUVoltageSelectedIndex = VCPU_Box.SelectedIndex;
                }
                else
                {
                    // A non-numeric item such as Auto sends index 0 with value -1 and records 0.
                    // This sentinel differs from the -1 and 0.0 that the SA, IO and VCCIN boxes
                    // send.
                    VoltageSetting.VCPUSetting(0, -1);
                    VoltageSetting.CurrentRunCPUVoltageSelectedIndex = 0;
                }
            }
        }
        
        /// <summary>
        /// Same steps as VCPU_Box_Changed, sent through VCPUGTSetting and tracked in
        /// CurrentRunCPUGTVoltageSelectedIndex.
        /// </summary>
        private void VCPUGT_Box_Changed()
        {
            if (VCPUGT_Box.SelectedIndex < 0 || VCPUGT_Box.SelectedIndex > VCPUGT_Box.Items.Count || VCPUGT_Box.SelectedIndex == VoltageSetting.CurrentRunCPUGTVoltageSelectedIndex) return;

            if (VoltageSetting != null)
            {
                String tmpStr = VCPUGT_Box.Items[VCPUGT_Box.SelectedIndex].ToString();
                double value;
                if (Double.TryParse(tmpStr, out value))
                {
                    VoltageSetting.VCPUGTSetting(VCPUGT_Box.SelectedIndex, value);
                    VoltageSetting.CurrentRunCPUGTVoltageSelectedIndex = VCPUGT_Box.SelectedIndex;
                }
                else
                {
                    VoltageSetting.VCPUGTSetting(0, -1);
                    VoltageSetting.CurrentRunCPUGTVoltageSelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Running is cleared before the abort. The thread reference is null only if
        /// VoltagePreSetting never started polling.
        /// </summary>
        private void VoltageForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Running = false;

            if (ShowVoltageThread != null)
            {
                ShowVoltageThread.Abort();
            }

        }
        //Load and Save
        private void HelpStr_Up_Click(object sender, EventArgs e)
        {

        }

        private void HelpStr_Down_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Restores box selections from a profile written by Voltagesave_button_Click. A file whose
        /// Note key is not exactly "Don't modify" is ignored, and no box changes.
        /// </summary>
        private void Voltageload_button_Click(object sender, EventArgs e)
        {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
                fileDialog.RestoreDirectory = true;
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    string tmpStr = (string)INIFile.ReadValue("Voltage Profile", "Note", fileDialog.FileName);
                    if (tmpStr != "Don't modify") return;
                    // Each key holds "text;index", and only the part after the first ';' is used,
                    // so "1.250;5" selects index 5. Without a ';', IndexOf gives -1 and the whole
                    // value is parsed. A missing key, a non-number or an out-of-range index lands
                    // in the catch, which puts back the previous index.
                    Int32 last = 0;
                    //-------
                    try { last = VCPU_Box.SelectedIndex; String readStr = (string)INIFile.ReadValue("Voltage Profile", "VCPU", fileDialog.FileName); String ValStr = readStr.Substring(readStr.IndexOf(";") + 1); VCPU_Box.SelectedIndex = Int32.Parse(ValStr); }
                    catch { VCPU_Box.SelectedIndex = last; }

                    // Each assignment that changes the index raises SelectedIndexChanged, so
                    // loaded values go through the same warning dialogs and are only marked
                    // pending. Apply is still needed to send them.
                    try { last = VCPUGT_Box.SelectedIndex; String readStr = (string)INIFile.ReadValue("Voltage Profile", "VCPUGT", fileDialog.FileName); String ValStr = readStr.Substring(readStr.IndexOf(";") + 1); VCPUGT_Box.SelectedIndex = Int32.Parse(ValStr); }
                    catch { VCPUGT_Box.SelectedIndex = last; }

                    try { last = VCPUSA_Box.SelectedIndex; String readStr = (string)INIFile.ReadValue("Voltage Profile", "VCPUSA", fileDialog.FileName); String ValStr = readStr.Substring(readStr.IndexOf(";") + 1); VCPUSA_Box.SelectedIndex = Int32.Parse(ValStr); }
                    catch { VCPUSA_Box.SelectedIndex = last; }

                    try { last = VCPUIO_Box.SelectedIndex; String readStr = (string)INIFile.ReadValue("Voltage Profile", "VCPUIO", fileDialog.FileName); String ValStr = readStr.Substring(readStr.IndexOf(";") + 1); VCPUIO_Box.SelectedIndex = Int32.Parse(ValStr); }
                    catch { VCPUIO_Box.SelectedIndex = last; }

                    try { last = VDIMM_Box.SelectedIndex; String readStr = (string)INIFile.ReadValue("Voltage Profile", "VDIMM", fileDialog.FileName); String ValStr = readStr.Substring(readStr.IndexOf(";") + 1); VDIMM_Box.SelectedIndex = Int32.Parse(ValStr); }
                    catch { VDIMM_Box.SelectedIndex = last; }

                    try { last = VPCH_Box.SelectedIndex; String readStr = (string)INIFile.ReadValue("Voltage Profile", "VPCH", fileDialog.FileName); String ValStr = readStr.Substring(readStr.IndexOf(";") + 1); VPCH_Box.SelectedIndex = Int32.Parse(ValStr); }
                    catch { VPCH_Box.SelectedIndex = last; }

                    //Other voltages
                    if (LLC_Box.Visible)
                    {
                        // LLC is read only while its box is visible, as Save writes that key only
                        // then. VCCIN_Box is neither saved nor loaded.
                        try { last = LLC_Box.SelectedIndex; String readStr = (string)INIFile.ReadValue("Voltage Profile", "LLC", fileDialog.FileName); String ValStr = readStr.Substring(readStr.IndexOf(";") + 1); LLC_Box.SelectedIndex = Int32.Parse(ValStr); }
                        catch { LLC_Box.SelectedIndex = last; }

                    }


                }
                // Focus returns to panel1 after the dialog, except when the Note check returned
                // early.
                panel1.Focus();
        }

        /// <summary>
        /// Writes one key per box as its shown text, a ';' and the selected index, for example
        /// "1.250;5", then the Note marker that Load checks for.
        /// </summary>
        private void Voltagesave_button_Click(object sender, EventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The old file is deleted first so keys from an earlier save do not remain,
                    // for example LLC after that box has been hidden. A failed delete is ignored
                    // and the writes still go ahead.
                    if (File.Exists(fileDialog.FileName)) File.Delete(fileDialog.FileName);

                }
                catch { }

                INIFile.WriteValue("Voltage Profile", "VCPU", VCPU_Box.Text + ";" + VCPU_Box.SelectedIndex, fileDialog.FileName);
                INIFile.WriteValue("Voltage Profile", "VCPUGT", VCPUGT_Box.Text + ";" + VCPUGT_Box.SelectedIndex, fileDialog.FileName);
                INIFile.WriteValue("Voltage Profile", "VCPUSA", VCPUSA_Box.Text + ";" + VCPUSA_Box.SelectedIndex, fileDialog.FileName);
                INIFile.WriteValue("Voltage Profile", "VCPUIO", VCPUIO_Box.Text + ";" + VCPUIO_Box.SelectedIndex, fileDialog.FileName);
                INIFile.WriteValue("Voltage Profile", "VDIMM", VDIMM_Box.Text + ";" + VDIMM_Box.SelectedIndex, fileDialog.FileName);
                INIFile.WriteValue("Voltage Profile", "VPCH", VPCH_Box.Text + ";" + VPCH_Box.SelectedIndex, fileDialog.FileName);
                if (LLC_Box.Visible)
                    INIFile.WriteValue("Voltage Profile", "LLC", LLC_Box.Text + ";" + LLC_Box.SelectedIndex, fileDialog.FileName);
                // Written last, so if the old file was deleted and a write above throws, the file
                // has no Note key and Load rejects it.
                INIFile.WriteValue("Voltage Profile", "Note", "Don't modify", fileDialog.FileName);
            }
            panel1.Focus();
        }

        /// <summary>
        /// Marks the wheel event handled so the control does not act on it. The cast holds only
        /// when the event arrives as HandledMouseEventArgs.
        /// </summary>
        private void VoltageForm_MouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
        }

        /// <summary>
        /// Re-entry guard for Voltage_SelectedIndexChanged: reverting a box inside the handler
        /// raises SelectedIndexChanged again, and this flag makes that nested call return at once.
        /// </summary>
        bool NowIn;

        /// <summary>
        /// Runs for every box on each selection change. It confirms risky values, reverts on
        /// refusal, records the accepted index in oldSelectedIndex and sets needResetting so that
        /// Apply sends the value later.
        /// </summary>
        public void Voltage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (VoltageSetting == null) return;

            if (!Running) return;

            if (NowIn) return;

            if (((MyComboBox)sender).SelectedIndex < 0) return;

            NowIn = true;

            MyComboBox mycb = sender as MyComboBox;
            // Set before the checks; each revert path below clears it again, so a refused choice
            // is never applied.
            mycb.needResetting = true;

            String selectedStr = mycb.Items[mycb.SelectedIndex].ToString();
            Double selectedVal;

            // Text that is not a number counts as 0.0. Auto at index 0 then trips neither test:
            // 0.0 is below any positive WarningPoint, and the under-1.0 test excludes index 0.
            if (!Double.TryParse(selectedStr, out selectedVal))
                selectedVal = 0.0;

            // Three triggers. A nonzero WarningPoint is reached or passed: with WarningPoint 1.5,
            // "1.520" gives 1.52 >= 1.5. Or VCPU_Box or VCPUGT_Box picks an item other than the
            // first whose value is below 1.0, such as "0.950".
            if ((mycb.WarningPoint != 0.0 && selectedVal >= mycb.WarningPoint) || (mycb.Name == "VCPU_Box" && mycb.SelectedIndex != 0 && selectedVal < 1.0) || (mycb.Name == "VCPUGT_Box" && mycb.SelectedIndex != 0 && selectedVal < 1.0))
            {
                warningDialog.ContextString.Text = VoltageWarning_PopUpMsg;
                // Places the dialog just right of the box. It adds the left and top offsets of
                // form1, form1.panel2, panel1 and the box, subtracts form1's scroll position, and
                // on the vertical adds the caption height and 8 more pixels.
                warningDialog.Display(form1.Left + form1.panel2.Left + panel1.Left + mycb.Left + mycb.Width + 2 - form1.HorizontalScroll.Value, form1.Top + form1.panel2.Top + panel1.Top + mycb.Top + SystemInformation.CaptionHeight + 8 - form1.VerticalScroll.Value);
                // Any answer other than Yes reverts to oldSelectedIndex. The revert raises the
                // event again, NowIn turns that call away, and the method returns without updating
                // oldSelectedIndex.
                if (warningDialog.YesNoCancel != MsgDialogForms.AnsResult.Yes)
                {
                    mycb.needResetting = false;
                    mycb.ShowWarning = false;
                    mycb.SelectedIndex = mycb.oldSelectedIndex;

                    NowIn = false;
                    return;
                }
                
                if(warningDialog.YesNoCancel == MsgDialogForms.AnsResult.Cancel)
                {
                    NowIn = false;
                    return;
                }
            }



            // Going back to index 0 of VCPU_Box or VCPUGT_Box, while the running selection is not
            // 0, shows the note popup only if ShowWarning is set. A refused warning above clears
            // ShowWarning, as does a Yes here, so the note is skipped in those cases.
            if ((mycb.Name == "VCPU_Box" && mycb.SelectedIndex == 0 && VoltageSetting.CurrentRunCPUVoltageSelectedIndex != 0) || (mycb.Name == "VCPUGT_Box" && mycb.SelectedIndex == 0 && VoltageSetting.CurrentRunCPUGTVoltageSelectedIndex != 0))
            {
                if (mycb.ShowWarning)
                {
                    warningDialog.ContextString.Text = VoltageNoteThat_PopUpMsg;
                    warningDialog.Display(form1.Left + form1.panel2.Left + panel1.Left + mycb.Left + mycb.Width + 2 - form1.HorizontalScroll.Value, form1.Top + form1.panel2.Top + panel1.Top + mycb.Top + SystemInformation.CaptionHeight + 8 - form1.VerticalScroll.Value);
                    // Refusing reverts and keeps ShowWarning set. The code then falls through, so
                    // oldSelectedIndex ends up equal to the index just restored.
                    if (warningDialog.YesNoCancel != MsgDialogForms.AnsResult.Yes)
                    {
                        mycb.needResetting = false;
                        mycb.SelectedIndex = mycb.oldSelectedIndex;
                        mycb.ShowWarning = true;
                    }
                    else
                    {
                        mycb.ShowWarning = false;
                    }
                }
           
            }
            else
            {
                // Every other selection turns ShowWarning back on, so the note can appear again.
                mycb.ShowWarning = true;
            }
            mycb.oldSelectedIndex = mycb.SelectedIndex;

            NowIn = false;


            // A VCPU change is copied, with its pending flag, to the CPU page's VCPU_Box, so both
            // pages hold the same selection and pending state.
            if (mycb.Name == "VCPU_Box")
            {
                form1.cpuform.VCPU_Box.oldSelectedIndex = form1.cpuform.VCPU_Box.SelectedIndex = mycb.SelectedIndex;
                form1.cpuform.VCPU_Box.needResetting = mycb.needResetting;
            }
        }

        /// <summary>
        /// Sends only the boxes marked pending, in a fixed order, clearing each flag before calling
        /// its Changed method. A reboot prompt follows if any of six boxes reports RebootLater;
        /// VDIMM_Box and LLC_Box are not checked.
        /// </summary>
        private void Voltageapply_button_Click(object sender, EventArgs e)
        {
            if(VCPU_Box.needResetting)
            {
                VCPU_Box.needResetting = false;
                VCPU_Box_Changed();
            }
            if (VCPUGT_Box.needResetting)
            {
                VCPUGT_Box.needResetting = false;
                VCPUGT_Box_Changed();
            }
            if (VCPUSA_Box.needResetting)
            {
                VCPUSA_Box.needResetting = false;
                VCPUSA_Box_Changed();
            }
            if (VCPUIO_Box.needResetting)
            {
                VCPUIO_Box.needResetting = false;
                VCPUIO_Box_Changed();
            }
            if (VDIMM_Box.needResetting)
            {
                VDIMM_Box.needResetting = false;
                VDIMM_Box_Changed();
            }
            if (VPCH_Box.needResetting)
            {
                VPCH_Box.needResetting = false;
                VPCH_Box_Changed();
            }
            if (VCCIN_Box.needResetting)
            {
                VCCIN_Box.needResetting = false;
                VCCIN_Box_Changed();
            }
            if (LLC_Box.needResetting)
            {
                LLC_Box.needResetting = false;
                LLC_Box_Changed();
            }
            if (VCPU_Box.RebootLater || VCPUGT_Box.RebootLater || VPCH_Box.RebootLater || VCCIN_Box.RebootLater || VCPUSA_Box.RebootLater || VCPUIO_Box.RebootLater)
            {
                form1.xtu.AskForReboot(DialogResult.No);
            }
            
            panel1.Focus();
        }

        /// <summary>
        /// Reselects each box's DefaultSelectedIndex. Each change goes through
        /// Voltage_SelectedIndexChanged like a user pick, so nothing is sent until Apply. An
        /// assignment that throws, such as an out-of-range default, leaves that box as it was.
        /// VCCIN_Box is not included.
        /// </summary>
        private void Voltagedefault_button_Click(object sender, EventArgs e)
        {

                
                
                try { VCPU_Box.SelectedIndex = VCPU_Box.DefaultSelectedIndex; } catch { }

                try { VCPUGT_Box.SelectedIndex = VCPUGT_Box.DefaultSelectedIndex; } catch { }

                try { VCPUSA_Box.SelectedIndex = VCPUSA_Box.DefaultSelectedIndex; } catch { }
                
                try { VCPUIO_Box.SelectedIndex = VCPUIO_Box.DefaultSelectedIndex; } catch { }
                
                try { VDIMM_Box.SelectedIndex = VDIMM_Box.DefaultSelectedIndex; } catch { }
                
                try { VPCH_Box.SelectedIndex = VPCH_Box.DefaultSelectedIndex; } catch { }

                try { LLC_Box.SelectedIndex = LLC_Box.DefaultSelectedIndex; } catch { }
                
            
            panel1.Focus();
        }

        /// <summary>
        /// Recolours this form's MyButton children and panel1's MyComboBox children for Red, Gray
        /// or Black; other colours change nothing. Controls are matched by exact runtime type name,
        /// so subclasses are skipped, and only direct children are visited.
        /// </summary>
        public void ColorSystem(Color colorsystem)
        {
            if (colorsystem == Color.Red)
            {
                foreach (Control c in this.Controls)
                {
                    String shortName;
                    shortName = c.GetType().Name;
                    if(shortName == "MyButton")
                    {
                        ((MyButton)c).ColorSystem = colorsystem;
                        ((MyButton)c).BackColor = Color.FromArgb(88, 255, 0, 0);
                        ((MyButton)c).FlatAppearance.MouseOverBackColor = Color.Firebrick;
                    }
                }

                foreach (Control c in panel1.Controls)
                {
                    String shortName;
                    shortName = c.GetType().Name;
                    if (shortName == "MyComboBox")
                    {
                        ((MyComboBox)c).ColorSystem = colorsystem;
                    }
                }

            }
            else if (colorsystem == Color.Gray)
            {
                // Gray and Black give the buttons the same translucent grey with a DimGray hover.
                // The boxes get the colour itself, which DrawItem turns into a Gray highlight for
                // Black.
                foreach (Control c in this.Controls)
                {
                    String shortName;
                    shortName = c.GetType().Name;
                    if (shortName == "MyButton")
                    {
                        ((MyButton)c).ColorSystem = colorsystem;
                        ((MyButton)c).BackColor = Color.FromArgb(88, 99, 99, 99);
                        ((MyButton)c).FlatAppearance.MouseOverBackColor = Color.DimGray;
                    }
                }

                foreach (Control c in panel1.Controls)
                {
                    String shortName;
                    shortName = c.GetType().Name;
                    if (shortName == "MyComboBox")
                    {
                        ((MyComboBox)c).ColorSystem = colorsystem;
                    }
                }

            }
            else if (colorsystem == Color.Black)
            {
                foreach (Control c in this.Controls)
                {
                    String shortName;
                    shortName = c.GetType().Name;
                    if (shortName == "MyButton")
                    {
                        ((MyButton)c).ColorSystem = colorsystem;
                        ((MyButton)c).BackColor = Color.FromArgb(88, 99, 99, 99);
                        ((MyButton)c).FlatAppearance.MouseOverBackColor = Color.DimGray;
                    }
                }

                foreach (Control c in panel1.Controls)
                {
                    String shortName;
                    shortName = c.GetType().Name;
                    if (shortName == "MyComboBox")
                    {
                        ((MyComboBox)c).ColorSystem = colorsystem;
                    }
                }
            }

        }

        /// <summary>
        /// Passes the button and its Top to form1, which positions its shared help label; the label
        /// is then made visible until the pointer leaves.
        /// </summary>
        private void ButtonHelpTag_MouseEnter(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            form1.ShowButtonHelpTag(ctrl, ctrl.Top);
            form1.ButtonHelpTag_Str.Visible = true;
        }

        private void ButtonHelpTag_MouseLeave(object sender, EventArgs e)
        {
            form1.ButtonHelpTag_Str.Visible = false;
        }

        /// <summary>
        /// The local rm hides the field, but Reload_MultiLanguage stores it in the field. Later
        /// rm.GetString calls, such as in IsAutoItem, use this same manager after
        /// ReleaseAllResources, which frees only its cached resource sets.
        /// </summary>
        private void VoltageForm_Load(object sender, EventArgs e)
        {
            ResourceManager rm = new System.Resources.ResourceManager("VellaTia.Language", System.Reflection.Assembly.GetExecutingAssembly());
            Reload_MultiLanguage(rm);
            rm.ReleaseAllResources();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container; the child controls are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. panel1 holds the adjustable rows, each with a name label, a reading
        /// label and a combo box wired to the owner-draw and selection handlers. panel2 holds
        /// read-only rails whose _str labels the polling thread updates. The VCPUSA, LLC and VCCIN
        /// boxes start hidden, and VCCIN also disabled. VCPU_str, VDIMM_str, LLC_str and VCCIN_str
        /// are not updated by the polling loop.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.VCCIN_Box = new MiscLIB.MyComboBox();
            this.VCCIN_str = new System.Windows.Forms.Label();
            this.VCCIN_label = new System.Windows.Forms.Label();
            this.LLC_Box = new MiscLIB.MyComboBox();
            this.LLC_str = new System.Windows.Forms.Label();
            this.LLC_label = new System.Windows.Forms.Label();
            this.VCPUGT_Box = new MiscLIB.MyComboBox();
            this.VCPU_Box = new MiscLIB.MyComboBox();
            this.VCPUSA_Box = new MiscLIB.MyComboBox();
            this.VDIMM_Box = new MiscLIB.MyComboBox();
            this.VCPUIO_Box = new MiscLIB.MyComboBox();
            this.VPCH_Box = new MiscLIB.MyComboBox();
            this.VPCH_str = new System.Windows.Forms.Label();
            this.VCPU_label = new System.Windows.Forms.Label();
            this.VPCH_label = new System.Windows.Forms.Label();
            this.VCPUGT_str = new System.Windows.Forms.Label();
            this.VCPUGT_label = new System.Windows.Forms.Label();
            this.VCPU_str = new System.Windows.Forms.Label();
            this.VCPUSA_str = new System.Windows.Forms.Label();
            this.VDIMM_label = new System.Windows.Forms.Label();
            this.VCPUIO_str = new System.Windows.Forms.Label();
            this.VCPUSA_label = new System.Windows.Forms.Label();
            this.VDIMM_str = new System.Windows.Forms.Label();
            this.VCPUIO_label = new System.Windows.Forms.Label();
            this.V33DL_label = new System.Windows.Forms.Label();
            this.VBAT_str = new System.Windows.Forms.Label();
            this.VDIMM25_str = new System.Windows.Forms.Label();
            this.V33DL_str = new System.Windows.Forms.Label();
            this.VDIMM25_label = new System.Windows.Forms.Label();
            this.VBAT_label = new System.Windows.Forms.Label();
            this.V5VCC_label = new System.Windows.Forms.Label();
            this.V33VCC_label = new System.Windows.Forms.Label();
            this.V5VCC_str = new System.Windows.Forms.Label();
            this.VSB_str = new System.Windows.Forms.Label();
            this.V33VCC_str = new System.Windows.Forms.Label();
            this.VSB_label = new System.Windows.Forms.Label();
            this.V12_label = new System.Windows.Forms.Label();
            this.VCPUSTPLL_label = new System.Windows.Forms.Label();
            this.VCPUSTPLL_str = new System.Windows.Forms.Label();
            this.V12_str = new System.Windows.Forms.Label();
            this.UpLabel = new System.Windows.Forms.Label();
            this.DownLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.MainHelpLeftString = new System.Windows.Forms.Label();
            this.ItemHelpTag_Str = new System.Windows.Forms.Label();
            this.MainHelpRightString = new System.Windows.Forms.Label();
            this.VoltageApply_button = new MiscLIB.MyButton();
            this.VoltageDefault_button = new MiscLIB.MyButton();
            this.VoltageSave_button = new MiscLIB.MyButton();
            this.VoltageLoad_button = new MiscLIB.MyButton();
            this.HelpnoteRichTextBox = new MiscLIB.MyRichTextBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.VCCIN_Box);
            this.panel1.Controls.Add(this.VCCIN_str);
            this.panel1.Controls.Add(this.VCCIN_label);
            this.panel1.Controls.Add(this.LLC_Box);
            this.panel1.Controls.Add(this.LLC_str);
            this.panel1.Controls.Add(this.LLC_label);
            this.panel1.Controls.Add(this.VCPUGT_Box);
            this.panel1.Controls.Add(this.VCPU_Box);
            this.panel1.Controls.Add(this.VCPUSA_Box);
            this.panel1.Controls.Add(this.VDIMM_Box);
            this.panel1.Controls.Add(this.VCPUIO_Box);
            this.panel1.Controls.Add(this.VPCH_Box);
            this.panel1.Controls.Add(this.VPCH_str);
            this.panel1.Controls.Add(this.VCPU_label);
            this.panel1.Controls.Add(this.VPCH_label);
            this.panel1.Controls.Add(this.VCPUGT_str);
            this.panel1.Controls.Add(this.VCPUGT_label);
            this.panel1.Controls.Add(this.VCPU_str);
            this.panel1.Controls.Add(this.VCPUSA_str);
            this.panel1.Controls.Add(this.VDIMM_label);
            this.panel1.Controls.Add(this.VCPUIO_str);
            this.panel1.Controls.Add(this.VCPUSA_label);
            this.panel1.Controls.Add(this.VDIMM_str);
            this.panel1.Controls.Add(this.VCPUIO_label);
            this.panel1.Location = new System.Drawing.Point(0, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(284, 283);
            this.panel1.TabIndex = 62;
            this.panel1.TabStop = true;
            // 
            // VCCIN_Box
            // 
            this.VCCIN_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.VCCIN_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.VCCIN_Box.BackColor = System.Drawing.Color.Black;
            this.VCCIN_Box.BorderColor = System.Drawing.Color.Black;
            this.VCCIN_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.VCCIN_Box.ButtonColor = System.Drawing.Color.Green;
            this.VCCIN_Box.ColorSystem = System.Drawing.Color.Green;
            this.VCCIN_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.VCCIN_Box.DropDownHeight = 88;
            this.VCCIN_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VCCIN_Box.Enabled = false;
            this.VCCIN_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VCCIN_Box.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCCIN_Box.ForeColor = System.Drawing.Color.Green;
            this.VCCIN_Box.FormattingEnabled = true;
            this.VCCIN_Box.IntegralHeight = false;
            this.VCCIN_Box.Location = new System.Drawing.Point(193, 236);
            this.VCCIN_Box.Name = "VCCIN_Box";
            this.VCCIN_Box.Size = new System.Drawing.Size(86, 28);
            this.VCCIN_Box.TabIndex = 62;
            this.VCCIN_Box.Tag = "";
            this.VCCIN_Box.Visible = false;
            this.VCCIN_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.VoltageForm_myComboBox_DrawItem);
            this.VCCIN_Box.SelectedIndexChanged += new System.EventHandler(this.Voltage_SelectedIndexChanged);
            // 
            // VCCIN_str
            // 
            this.VCCIN_str.AutoSize = true;
            this.VCCIN_str.Enabled = false;
            this.VCCIN_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCCIN_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VCCIN_str.Location = new System.Drawing.Point(126, 237);
            this.VCCIN_str.Name = "VCCIN_str";
            this.VCCIN_str.Size = new System.Drawing.Size(66, 23);
            this.VCCIN_str.TabIndex = 61;
            this.VCCIN_str.Text = "00.00V";
            this.VCCIN_str.Visible = false;
            // 
            // VCCIN_label
            // 
            this.VCCIN_label.AutoSize = true;
            this.VCCIN_label.Enabled = false;
            this.VCCIN_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCCIN_label.ForeColor = System.Drawing.Color.White;
            this.VCCIN_label.Location = new System.Drawing.Point(16, 237);
            this.VCCIN_label.Name = "VCCIN_label";
            this.VCCIN_label.Size = new System.Drawing.Size(152, 23);
            this.VCCIN_label.TabIndex = 60;
            this.VCCIN_label.Text = "SVID/VccIN(VCPU)";
            this.VCCIN_label.Visible = false;
            // 
            // LLC_Box
            // 
            this.LLC_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.LLC_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.LLC_Box.BackColor = System.Drawing.Color.Black;
            this.LLC_Box.BorderColor = System.Drawing.Color.Black;
            this.LLC_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.LLC_Box.ButtonColor = System.Drawing.Color.Green;
            this.LLC_Box.ColorSystem = System.Drawing.Color.Green;
            this.LLC_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.LLC_Box.DropDownHeight = 88;
            this.LLC_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LLC_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LLC_Box.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LLC_Box.ForeColor = System.Drawing.Color.Green;
            this.LLC_Box.FormattingEnabled = true;
            this.LLC_Box.IntegralHeight = false;
            this.LLC_Box.Location = new System.Drawing.Point(193, 203);
            this.LLC_Box.Name = "LLC_Box";
            this.LLC_Box.Size = new System.Drawing.Size(86, 28);
            this.LLC_Box.TabIndex = 59;
            this.LLC_Box.Tag = "";
            this.LLC_Box.Visible = false;
            this.LLC_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.VoltageForm_myComboBox_DrawItem);
            this.LLC_Box.SelectedIndexChanged += new System.EventHandler(this.Voltage_SelectedIndexChanged);
            // 
            // LLC_str
            // 
            this.LLC_str.AutoSize = true;
            this.LLC_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LLC_str.ForeColor = System.Drawing.Color.DarkGray;
            this.LLC_str.Location = new System.Drawing.Point(126, 204);
            this.LLC_str.Name = "LLC_str";
            this.LLC_str.Size = new System.Drawing.Size(66, 23);
            this.LLC_str.TabIndex = 58;
            this.LLC_str.Text = "00.00V";
            this.LLC_str.Visible = false;
            // 
            // LLC_label
            // 
            this.LLC_label.AutoSize = true;
            this.LLC_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LLC_label.ForeColor = System.Drawing.Color.White;
            this.LLC_label.Location = new System.Drawing.Point(16, 204);
            this.LLC_label.Margin = new System.Windows.Forms.Padding(0);
            this.LLC_label.Name = "LLC_label";
            this.LLC_label.Size = new System.Drawing.Size(170, 23);
            this.LLC_label.TabIndex = 57;
            this.LLC_label.Tag = "Load Line Calibration";
            this.LLC_label.Text = "Load Line Calibration";
            this.LLC_label.Visible = false;
            // 
            // VCPUGT_Box
            // 
            this.VCPUGT_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.VCPUGT_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.VCPUGT_Box.BackColor = System.Drawing.Color.Black;
            this.VCPUGT_Box.BorderColor = System.Drawing.Color.Black;
            this.VCPUGT_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.VCPUGT_Box.ButtonColor = System.Drawing.Color.Green;
            this.VCPUGT_Box.ColorSystem = System.Drawing.Color.Green;
            this.VCPUGT_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.VCPUGT_Box.DropDownHeight = 88;
            this.VCPUGT_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VCPUGT_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VCPUGT_Box.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUGT_Box.ForeColor = System.Drawing.Color.Green;
            this.VCPUGT_Box.FormattingEnabled = true;
            this.VCPUGT_Box.IntegralHeight = false;
            this.VCPUGT_Box.Location = new System.Drawing.Point(193, 38);
            this.VCPUGT_Box.Name = "VCPUGT_Box";
            this.VCPUGT_Box.Size = new System.Drawing.Size(86, 28);
            this.VCPUGT_Box.TabIndex = 52;
            this.VCPUGT_Box.Tag = "";
            this.VCPUGT_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.VoltageForm_myComboBox_DrawItem);
            this.VCPUGT_Box.SelectedIndexChanged += new System.EventHandler(this.Voltage_SelectedIndexChanged);
            // 
            // VCPU_Box
            // 
            this.VCPU_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.VCPU_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.VCPU_Box.BackColor = System.Drawing.Color.Black;
            this.VCPU_Box.BorderColor = System.Drawing.Color.Black;
            this.VCPU_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.VCPU_Box.ButtonColor = System.Drawing.Color.Green;
            this.VCPU_Box.ColorSystem = System.Drawing.Color.Green;
            this.VCPU_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.VCPU_Box.DropDownHeight = 88;
            this.VCPU_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VCPU_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VCPU_Box.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPU_Box.ForeColor = System.Drawing.Color.Green;
            this.VCPU_Box.FormattingEnabled = true;
            this.VCPU_Box.IntegralHeight = false;
            this.VCPU_Box.Location = new System.Drawing.Point(193, 5);
            this.VCPU_Box.Name = "VCPU_Box";
            this.VCPU_Box.Size = new System.Drawing.Size(86, 28);
            this.VCPU_Box.TabIndex = 51;
            this.VCPU_Box.Tag = "";
            this.VCPU_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.VoltageForm_myComboBox_DrawItem);
            this.VCPU_Box.SelectedIndexChanged += new System.EventHandler(this.Voltage_SelectedIndexChanged);
            // 
            // VCPUSA_Box
            // 
            this.VCPUSA_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.VCPUSA_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.VCPUSA_Box.BackColor = System.Drawing.Color.Black;
            this.VCPUSA_Box.BorderColor = System.Drawing.Color.Black;
            this.VCPUSA_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.VCPUSA_Box.ButtonColor = System.Drawing.Color.Green;
            this.VCPUSA_Box.ColorSystem = System.Drawing.Color.Green;
            this.VCPUSA_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.VCPUSA_Box.DropDownHeight = 88;
            this.VCPUSA_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VCPUSA_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VCPUSA_Box.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUSA_Box.ForeColor = System.Drawing.Color.Green;
            this.VCPUSA_Box.FormattingEnabled = true;
            this.VCPUSA_Box.IntegralHeight = false;
            this.VCPUSA_Box.Location = new System.Drawing.Point(193, 104);
            this.VCPUSA_Box.Name = "VCPUSA_Box";
            this.VCPUSA_Box.Size = new System.Drawing.Size(86, 28);
            this.VCPUSA_Box.TabIndex = 54;
            this.VCPUSA_Box.Tag = "";
            this.VCPUSA_Box.Visible = false;
            this.VCPUSA_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.VoltageForm_myComboBox_DrawItem);
            this.VCPUSA_Box.SelectedIndexChanged += new System.EventHandler(this.Voltage_SelectedIndexChanged);
            // 
            // VDIMM_Box
            // 
            this.VDIMM_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.VDIMM_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.VDIMM_Box.BackColor = System.Drawing.Color.Black;
            this.VDIMM_Box.BorderColor = System.Drawing.Color.Black;
            this.VDIMM_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.VDIMM_Box.ButtonColor = System.Drawing.Color.Green;
            this.VDIMM_Box.ColorSystem = System.Drawing.Color.Green;
            this.VDIMM_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.VDIMM_Box.DropDownHeight = 88;
            this.VDIMM_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VDIMM_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VDIMM_Box.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VDIMM_Box.ForeColor = System.Drawing.Color.Green;
            this.VDIMM_Box.FormattingEnabled = true;
            this.VDIMM_Box.IntegralHeight = false;
            this.VDIMM_Box.Location = new System.Drawing.Point(193, 137);
            this.VDIMM_Box.Name = "VDIMM_Box";
            this.VDIMM_Box.Size = new System.Drawing.Size(86, 28);
            this.VDIMM_Box.TabIndex = 55;
            this.VDIMM_Box.Tag = "";
            this.VDIMM_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.VoltageForm_myComboBox_DrawItem);
            this.VDIMM_Box.SelectedIndexChanged += new System.EventHandler(this.Voltage_SelectedIndexChanged);
            // 
            // VCPUIO_Box
            // 
            this.VCPUIO_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.VCPUIO_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.VCPUIO_Box.BackColor = System.Drawing.Color.Black;
            this.VCPUIO_Box.BorderColor = System.Drawing.Color.Black;
            this.VCPUIO_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.VCPUIO_Box.ButtonColor = System.Drawing.Color.Green;
            this.VCPUIO_Box.ColorSystem = System.Drawing.Color.Green;
            this.VCPUIO_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.VCPUIO_Box.DropDownHeight = 88;
            this.VCPUIO_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VCPUIO_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VCPUIO_Box.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUIO_Box.ForeColor = System.Drawing.Color.Green;
            this.VCPUIO_Box.FormattingEnabled = true;
            this.VCPUIO_Box.IntegralHeight = false;
            this.VCPUIO_Box.Location = new System.Drawing.Point(193, 71);
            this.VCPUIO_Box.Name = "VCPUIO_Box";
            this.VCPUIO_Box.Size = new System.Drawing.Size(86, 28);
            this.VCPUIO_Box.TabIndex = 53;
            this.VCPUIO_Box.Tag = "";
            this.VCPUIO_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.VoltageForm_myComboBox_DrawItem);
            this.VCPUIO_Box.SelectedIndexChanged += new System.EventHandler(this.Voltage_SelectedIndexChanged);
            // 
            // VPCH_Box
            // 
            this.VPCH_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.VPCH_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.VPCH_Box.BackColor = System.Drawing.Color.Black;
            this.VPCH_Box.BorderColor = System.Drawing.Color.Black;
            this.VPCH_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.VPCH_Box.ButtonColor = System.Drawing.Color.Green;
            this.VPCH_Box.ColorSystem = System.Drawing.Color.Green;
            this.VPCH_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.VPCH_Box.DropDownHeight = 88;
            this.VPCH_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VPCH_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VPCH_Box.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VPCH_Box.ForeColor = System.Drawing.Color.Green;
            this.VPCH_Box.FormattingEnabled = true;
            this.VPCH_Box.IntegralHeight = false;
            this.VPCH_Box.Location = new System.Drawing.Point(193, 170);
            this.VPCH_Box.Name = "VPCH_Box";
            this.VPCH_Box.Size = new System.Drawing.Size(86, 28);
            this.VPCH_Box.TabIndex = 56;
            this.VPCH_Box.Tag = "";
            this.VPCH_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.VoltageForm_myComboBox_DrawItem);
            this.VPCH_Box.SelectedIndexChanged += new System.EventHandler(this.Voltage_SelectedIndexChanged);
            // 
            // VPCH_str
            // 
            this.VPCH_str.AutoSize = true;
            this.VPCH_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VPCH_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VPCH_str.Location = new System.Drawing.Point(126, 171);
            this.VPCH_str.Name = "VPCH_str";
            this.VPCH_str.Size = new System.Drawing.Size(66, 23);
            this.VPCH_str.TabIndex = 35;
            this.VPCH_str.Text = "00.00V";
            // 
            // VCPU_label
            // 
            this.VCPU_label.AutoSize = true;
            this.VCPU_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPU_label.ForeColor = System.Drawing.Color.White;
            this.VCPU_label.Location = new System.Drawing.Point(16, 6);
            this.VCPU_label.Name = "VCPU_label";
            this.VCPU_label.Size = new System.Drawing.Size(53, 23);
            this.VCPU_label.TabIndex = 18;
            this.VCPU_label.Text = "VCPU";
            // 
            // VPCH_label
            // 
            this.VPCH_label.AutoSize = true;
            this.VPCH_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VPCH_label.ForeColor = System.Drawing.Color.White;
            this.VPCH_label.Location = new System.Drawing.Point(16, 171);
            this.VPCH_label.Name = "VPCH_label";
            this.VPCH_label.Size = new System.Drawing.Size(82, 23);
            this.VPCH_label.TabIndex = 34;
            this.VPCH_label.Text = "PCH 1.0V";
            // 
            // VCPUGT_str
            // 
            this.VCPUGT_str.AutoSize = true;
            this.VCPUGT_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUGT_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VCPUGT_str.Location = new System.Drawing.Point(126, 39);
            this.VCPUGT_str.Name = "VCPUGT_str";
            this.VCPUGT_str.Size = new System.Drawing.Size(66, 23);
            this.VCPUGT_str.TabIndex = 31;
            this.VCPUGT_str.Text = "00.00V";
            // 
            // VCPUGT_label
            // 
            this.VCPUGT_label.AutoSize = true;
            this.VCPUGT_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUGT_label.ForeColor = System.Drawing.Color.White;
            this.VCPUGT_label.Location = new System.Drawing.Point(16, 39);
            this.VCPUGT_label.Name = "VCPUGT_label";
            this.VCPUGT_label.Size = new System.Drawing.Size(83, 23);
            this.VCPUGT_label.TabIndex = 30;
            this.VCPUGT_label.Text = "VCPU_GT";
            // 
            // VCPU_str
            // 
            this.VCPU_str.AutoSize = true;
            this.VCPU_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPU_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VCPU_str.Location = new System.Drawing.Point(126, 6);
            this.VCPU_str.Name = "VCPU_str";
            this.VCPU_str.Size = new System.Drawing.Size(66, 23);
            this.VCPU_str.TabIndex = 19;
            this.VCPU_str.Text = "00.00V";
            // 
            // VCPUSA_str
            // 
            this.VCPUSA_str.AutoSize = true;
            this.VCPUSA_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUSA_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VCPUSA_str.Location = new System.Drawing.Point(126, 105);
            this.VCPUSA_str.Name = "VCPUSA_str";
            this.VCPUSA_str.Size = new System.Drawing.Size(66, 23);
            this.VCPUSA_str.TabIndex = 23;
            this.VCPUSA_str.Text = "00.00V";
            // 
            // VDIMM_label
            // 
            this.VDIMM_label.AutoSize = true;
            this.VDIMM_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VDIMM_label.ForeColor = System.Drawing.Color.White;
            this.VDIMM_label.Location = new System.Drawing.Point(16, 138);
            this.VDIMM_label.Name = "VDIMM_label";
            this.VDIMM_label.Size = new System.Drawing.Size(70, 23);
            this.VDIMM_label.TabIndex = 26;
            this.VDIMM_label.Text = "VDIMM";
            // 
            // VCPUIO_str
            // 
            this.VCPUIO_str.AutoSize = true;
            this.VCPUIO_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUIO_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VCPUIO_str.Location = new System.Drawing.Point(126, 72);
            this.VCPUIO_str.Name = "VCPUIO_str";
            this.VCPUIO_str.Size = new System.Drawing.Size(66, 23);
            this.VCPUIO_str.TabIndex = 29;
            this.VCPUIO_str.Text = "00.00V";
            // 
            // VCPUSA_label
            // 
            this.VCPUSA_label.AutoSize = true;
            this.VCPUSA_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUSA_label.ForeColor = System.Drawing.Color.White;
            this.VCPUSA_label.Location = new System.Drawing.Point(16, 105);
            this.VCPUSA_label.Name = "VCPUSA_label";
            this.VCPUSA_label.Size = new System.Drawing.Size(61, 23);
            this.VCPUSA_label.TabIndex = 22;
            this.VCPUSA_label.Text = "VCCSA";
            // 
            // VDIMM_str
            // 
            this.VDIMM_str.AutoSize = true;
            this.VDIMM_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VDIMM_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VDIMM_str.Location = new System.Drawing.Point(126, 138);
            this.VDIMM_str.Name = "VDIMM_str";
            this.VDIMM_str.Size = new System.Drawing.Size(66, 23);
            this.VDIMM_str.TabIndex = 27;
            this.VDIMM_str.Text = "00.00V";
            // 
            // VCPUIO_label
            // 
            this.VCPUIO_label.AutoSize = true;
            this.VCPUIO_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUIO_label.ForeColor = System.Drawing.Color.White;
            this.VCPUIO_label.Location = new System.Drawing.Point(16, 72);
            this.VCPUIO_label.Name = "VCPUIO_label";
            this.VCPUIO_label.Size = new System.Drawing.Size(80, 23);
            this.VCPUIO_label.TabIndex = 28;
            this.VCPUIO_label.Text = "VCPU_IO";
            // 
            // V33DL_label
            // 
            this.V33DL_label.AutoSize = true;
            this.V33DL_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.V33DL_label.ForeColor = System.Drawing.Color.White;
            this.V33DL_label.Location = new System.Drawing.Point(15, 105);
            this.V33DL_label.Name = "V33DL_label";
            this.V33DL_label.Size = new System.Drawing.Size(75, 23);
            this.V33DL_label.TabIndex = 36;
            this.V33DL_label.Text = "3.3V_DL";
            // 
            // VBAT_str
            // 
            this.VBAT_str.AutoSize = true;
            this.VBAT_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VBAT_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VBAT_str.Location = new System.Drawing.Point(130, 171);
            this.VBAT_str.Name = "VBAT_str";
            this.VBAT_str.Size = new System.Drawing.Size(66, 23);
            this.VBAT_str.TabIndex = 45;
            this.VBAT_str.Text = "00.00V";
            // 
            // VDIMM25_str
            // 
            this.VDIMM25_str.AutoSize = true;
            this.VDIMM25_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VDIMM25_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VDIMM25_str.Location = new System.Drawing.Point(130, 237);
            this.VDIMM25_str.Name = "VDIMM25_str";
            this.VDIMM25_str.Size = new System.Drawing.Size(66, 23);
            this.VDIMM25_str.TabIndex = 33;
            this.VDIMM25_str.Text = "00.00V";
            // 
            // V33DL_str
            // 
            this.V33DL_str.AutoSize = true;
            this.V33DL_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.V33DL_str.ForeColor = System.Drawing.Color.DarkGray;
            this.V33DL_str.Location = new System.Drawing.Point(130, 105);
            this.V33DL_str.Name = "V33DL_str";
            this.V33DL_str.Size = new System.Drawing.Size(66, 23);
            this.V33DL_str.TabIndex = 37;
            this.V33DL_str.Text = "00.00V";
            // 
            // VDIMM25_label
            // 
            this.VDIMM25_label.AutoSize = true;
            this.VDIMM25_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VDIMM25_label.ForeColor = System.Drawing.Color.White;
            this.VDIMM25_label.Location = new System.Drawing.Point(15, 237);
            this.VDIMM25_label.Name = "VDIMM25_label";
            this.VDIMM25_label.Size = new System.Drawing.Size(104, 23);
            this.VDIMM25_label.TabIndex = 32;
            this.VDIMM25_label.Text = "VDIMM_2.5";
            // 
            // VBAT_label
            // 
            this.VBAT_label.AutoSize = true;
            this.VBAT_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VBAT_label.ForeColor = System.Drawing.Color.White;
            this.VBAT_label.Location = new System.Drawing.Point(15, 171);
            this.VBAT_label.Name = "VBAT_label";
            this.VBAT_label.Size = new System.Drawing.Size(50, 23);
            this.VBAT_label.TabIndex = 44;
            this.VBAT_label.Text = "VBAT";
            // 
            // V5VCC_label
            // 
            this.V5VCC_label.AutoSize = true;
            this.V5VCC_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.V5VCC_label.ForeColor = System.Drawing.Color.White;
            this.V5VCC_label.Location = new System.Drawing.Point(15, 39);
            this.V5VCC_label.Name = "V5VCC_label";
            this.V5VCC_label.Size = new System.Drawing.Size(51, 23);
            this.V5VCC_label.TabIndex = 24;
            this.V5VCC_label.Text = "5VCC";
            // 
            // V33VCC_label
            // 
            this.V33VCC_label.AutoSize = true;
            this.V33VCC_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.V33VCC_label.ForeColor = System.Drawing.Color.White;
            this.V33VCC_label.Location = new System.Drawing.Point(15, 72);
            this.V33VCC_label.Name = "V33VCC_label";
            this.V33VCC_label.Size = new System.Drawing.Size(66, 23);
            this.V33VCC_label.TabIndex = 38;
            this.V33VCC_label.Text = "3.3VCC";
            // 
            // V5VCC_str
            // 
            this.V5VCC_str.AutoSize = true;
            this.V5VCC_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.V5VCC_str.ForeColor = System.Drawing.Color.DarkGray;
            this.V5VCC_str.Location = new System.Drawing.Point(130, 39);
            this.V5VCC_str.Name = "V5VCC_str";
            this.V5VCC_str.Size = new System.Drawing.Size(66, 23);
            this.V5VCC_str.TabIndex = 25;
            this.V5VCC_str.Text = "00.00V";
            // 
            // VSB_str
            // 
            this.VSB_str.AutoSize = true;
            this.VSB_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VSB_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VSB_str.Location = new System.Drawing.Point(130, 138);
            this.VSB_str.Name = "VSB_str";
            this.VSB_str.Size = new System.Drawing.Size(66, 23);
            this.VSB_str.TabIndex = 43;
            this.VSB_str.Text = "00.00V";
            // 
            // V33VCC_str
            // 
            this.V33VCC_str.AutoSize = true;
            this.V33VCC_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.V33VCC_str.ForeColor = System.Drawing.Color.DarkGray;
            this.V33VCC_str.Location = new System.Drawing.Point(130, 72);
            this.V33VCC_str.Name = "V33VCC_str";
            this.V33VCC_str.Size = new System.Drawing.Size(66, 23);
            this.V33VCC_str.TabIndex = 39;
            this.V33VCC_str.Text = "00.00V";
            // 
            // VSB_label
            // 
            this.VSB_label.AutoSize = true;
            this.VSB_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VSB_label.ForeColor = System.Drawing.Color.White;
            this.VSB_label.Location = new System.Drawing.Point(15, 138);
            this.VSB_label.Name = "VSB_label";
            this.VSB_label.Size = new System.Drawing.Size(40, 23);
            this.VSB_label.TabIndex = 42;
            this.VSB_label.Text = "VSB";
            // 
            // V12_label
            // 
            this.V12_label.AutoSize = true;
            this.V12_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.V12_label.ForeColor = System.Drawing.Color.White;
            this.V12_label.Location = new System.Drawing.Point(15, 6);
            this.V12_label.Name = "V12_label";
            this.V12_label.Size = new System.Drawing.Size(41, 23);
            this.V12_label.TabIndex = 20;
            this.V12_label.Text = "12V";
            // 
            // VCPUSTPLL_label
            // 
            this.VCPUSTPLL_label.AutoSize = true;
            this.VCPUSTPLL_label.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUSTPLL_label.ForeColor = System.Drawing.Color.White;
            this.VCPUSTPLL_label.Location = new System.Drawing.Point(15, 204);
            this.VCPUSTPLL_label.Name = "VCPUSTPLL_label";
            this.VCPUSTPLL_label.Size = new System.Drawing.Size(106, 23);
            this.VCPUSTPLL_label.TabIndex = 40;
            this.VCPUSTPLL_label.Text = "VCPU_STPLL";
            // 
            // VCPUSTPLL_str
            // 
            this.VCPUSTPLL_str.AutoSize = true;
            this.VCPUSTPLL_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VCPUSTPLL_str.ForeColor = System.Drawing.Color.DarkGray;
            this.VCPUSTPLL_str.Location = new System.Drawing.Point(130, 204);
            this.VCPUSTPLL_str.Name = "VCPUSTPLL_str";
            this.VCPUSTPLL_str.Size = new System.Drawing.Size(66, 23);
            this.VCPUSTPLL_str.TabIndex = 41;
            this.VCPUSTPLL_str.Text = "00.00V";
            // 
            // V12_str
            // 
            this.V12_str.AutoSize = true;
            this.V12_str.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.V12_str.ForeColor = System.Drawing.Color.DarkGray;
            this.V12_str.Location = new System.Drawing.Point(130, 6);
            this.V12_str.Name = "V12_str";
            this.V12_str.Size = new System.Drawing.Size(66, 23);
            this.V12_str.TabIndex = 21;
            this.V12_str.Text = "00.00V";
            // 
            // UpLabel
            // 
            this.UpLabel.BackColor = System.Drawing.Color.Transparent;
            this.UpLabel.ForeColor = System.Drawing.Color.Transparent;
            this.UpLabel.Location = new System.Drawing.Point(592, 4);
            this.UpLabel.Margin = new System.Windows.Forms.Padding(0);
            this.UpLabel.Name = "UpLabel";
            this.UpLabel.Size = new System.Drawing.Size(195, 24);
            this.UpLabel.TabIndex = 112;
            this.UpLabel.Click += new System.EventHandler(this.HelpStr_Up_Click);
            // 
            // DownLabel
            // 
            this.DownLabel.BackColor = System.Drawing.Color.Transparent;
            this.DownLabel.ForeColor = System.Drawing.Color.Transparent;
            this.DownLabel.Location = new System.Drawing.Point(592, 211);
            this.DownLabel.Margin = new System.Windows.Forms.Padding(0);
            this.DownLabel.Name = "DownLabel";
            this.DownLabel.Size = new System.Drawing.Size(195, 24);
            this.DownLabel.TabIndex = 113;
            this.DownLabel.Click += new System.EventHandler(this.HelpStr_Down_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.VDIMM25_label);
            this.panel2.Controls.Add(this.V12_str);
            this.panel2.Controls.Add(this.V12_label);
            this.panel2.Controls.Add(this.VSB_label);
            this.panel2.Controls.Add(this.VCPUSTPLL_str);
            this.panel2.Controls.Add(this.V33VCC_str);
            this.panel2.Controls.Add(this.VSB_str);
            this.panel2.Controls.Add(this.V33DL_label);
            this.panel2.Controls.Add(this.V5VCC_str);
            this.panel2.Controls.Add(this.VCPUSTPLL_label);
            this.panel2.Controls.Add(this.V33VCC_label);
            this.panel2.Controls.Add(this.VBAT_str);
            this.panel2.Controls.Add(this.V5VCC_label);
            this.panel2.Controls.Add(this.VDIMM25_str);
            this.panel2.Controls.Add(this.VBAT_label);
            this.panel2.Controls.Add(this.V33DL_str);
            this.panel2.Location = new System.Drawing.Point(341, 49);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(212, 290);
            this.panel2.TabIndex = 117;
            // 
            // MainHelpLeftString
            // 
            this.MainHelpLeftString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpLeftString.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainHelpLeftString.ForeColor = System.Drawing.Color.White;
            this.MainHelpLeftString.Location = new System.Drawing.Point(594, 237);
            this.MainHelpLeftString.Name = "MainHelpLeftString";
            this.MainHelpLeftString.Size = new System.Drawing.Size(110, 98);
            this.MainHelpLeftString.TabIndex = 186;
            // 
            // ItemHelpTag_Str
            // 
            this.ItemHelpTag_Str.AutoSize = true;
            this.ItemHelpTag_Str.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(36)))), ((int)(((byte)(36)))));
            this.ItemHelpTag_Str.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ItemHelpTag_Str.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.ItemHelpTag_Str.Location = new System.Drawing.Point(290, 9);
            this.ItemHelpTag_Str.Name = "ItemHelpTag_Str";
            this.ItemHelpTag_Str.Padding = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.ItemHelpTag_Str.Size = new System.Drawing.Size(90, 26);
            this.ItemHelpTag_Str.TabIndex = 219;
            this.ItemHelpTag_Str.Tag = "";
            this.ItemHelpTag_Str.Text = "Item Help Str";
            this.ItemHelpTag_Str.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ItemHelpTag_Str.Visible = false;
            // 
            // MainHelpRightString
            // 
            this.MainHelpRightString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpRightString.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainHelpRightString.ForeColor = System.Drawing.Color.White;
            this.MainHelpRightString.Location = new System.Drawing.Point(708, 237);
            this.MainHelpRightString.Name = "MainHelpRightString";
            this.MainHelpRightString.Size = new System.Drawing.Size(82, 98);
            this.MainHelpRightString.TabIndex = 220;
            // 
            // VoltageApply_button
            // 
            this.VoltageApply_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.VoltageApply_button.ColorSystem = System.Drawing.Color.Green;
            this.VoltageApply_button.FlatAppearance.BorderSize = 0;
            this.VoltageApply_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.VoltageApply_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VoltageApply_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VoltageApply_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.VoltageApply_button.Location = new System.Drawing.Point(208, 4);
            this.VoltageApply_button.Name = "VoltageApply_button";
            this.VoltageApply_button.Size = new System.Drawing.Size(60, 27);
            this.VoltageApply_button.TabIndex = 119;
            this.VoltageApply_button.Tag = "Apply to BIOS setting";
            this.VoltageApply_button.Text = "Apply";
            this.VoltageApply_button.UseVisualStyleBackColor = false;
            this.VoltageApply_button.Click += new System.EventHandler(this.Voltageapply_button_Click);
            this.VoltageApply_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.VoltageApply_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // VoltageDefault_button
            // 
            this.VoltageDefault_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.VoltageDefault_button.ColorSystem = System.Drawing.Color.Green;
            this.VoltageDefault_button.FlatAppearance.BorderSize = 0;
            this.VoltageDefault_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.VoltageDefault_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VoltageDefault_button.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VoltageDefault_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.VoltageDefault_button.Location = new System.Drawing.Point(145, 4);
            this.VoltageDefault_button.Name = "VoltageDefault_button";
            this.VoltageDefault_button.Size = new System.Drawing.Size(60, 27);
            this.VoltageDefault_button.TabIndex = 118;
            this.VoltageDefault_button.Tag = "Load BIOS default";
            this.VoltageDefault_button.Text = "Default";
            this.VoltageDefault_button.UseVisualStyleBackColor = false;
            this.VoltageDefault_button.Click += new System.EventHandler(this.Voltagedefault_button_Click);
            this.VoltageDefault_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.VoltageDefault_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // VoltageSave_button
            // 
            this.VoltageSave_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.VoltageSave_button.ColorSystem = System.Drawing.Color.Green;
            this.VoltageSave_button.FlatAppearance.BorderSize = 0;
            this.VoltageSave_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.VoltageSave_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VoltageSave_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VoltageSave_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.VoltageSave_button.Location = new System.Drawing.Point(82, 4);
            this.VoltageSave_button.Name = "VoltageSave_button";
            this.VoltageSave_button.Size = new System.Drawing.Size(60, 27);
            this.VoltageSave_button.TabIndex = 116;
            this.VoltageSave_button.Tag = "Save to profile";
            this.VoltageSave_button.Text = "Save";
            this.VoltageSave_button.UseVisualStyleBackColor = false;
            this.VoltageSave_button.Click += new System.EventHandler(this.Voltagesave_button_Click);
            this.VoltageSave_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.VoltageSave_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // VoltageLoad_button
            // 
            this.VoltageLoad_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.VoltageLoad_button.ColorSystem = System.Drawing.Color.Green;
            this.VoltageLoad_button.FlatAppearance.BorderSize = 0;
            this.VoltageLoad_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.VoltageLoad_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VoltageLoad_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VoltageLoad_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.VoltageLoad_button.Location = new System.Drawing.Point(19, 4);
            this.VoltageLoad_button.Name = "VoltageLoad_button";
            this.VoltageLoad_button.Size = new System.Drawing.Size(60, 27);
            this.VoltageLoad_button.TabIndex = 115;
            this.VoltageLoad_button.Tag = "Load from profile";
            this.VoltageLoad_button.Text = "Load";
            this.VoltageLoad_button.UseVisualStyleBackColor = false;
            this.VoltageLoad_button.Click += new System.EventHandler(this.Voltageload_button_Click);
            this.VoltageLoad_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.VoltageLoad_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // HelpnoteRichTextBox
            // 
            this.HelpnoteRichTextBox.BackColor = System.Drawing.Color.Transparent;
            this.HelpnoteRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.HelpnoteRichTextBox.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpnoteRichTextBox.ForeColor = System.Drawing.Color.White;
            this.HelpnoteRichTextBox.Location = new System.Drawing.Point(601, 32);
            this.HelpnoteRichTextBox.Name = "HelpnoteRichTextBox";
            this.HelpnoteRichTextBox.ReadOnly = true;
            this.HelpnoteRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.HelpnoteRichTextBox.Size = new System.Drawing.Size(182, 178);
            this.HelpnoteRichTextBox.TabIndex = 114;
            this.HelpnoteRichTextBox.TabStop = false;
            this.HelpnoteRichTextBox.Text = "";
            // 
            // VoltageForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(790, 344);
            this.Controls.Add(this.MainHelpRightString);
            this.Controls.Add(this.ItemHelpTag_Str);
            this.Controls.Add(this.MainHelpLeftString);
            this.Controls.Add(this.VoltageApply_button);
            this.Controls.Add(this.VoltageDefault_button);
            this.Controls.Add(this.VoltageSave_button);
            this.Controls.Add(this.VoltageLoad_button);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.HelpnoteRichTextBox);
            this.Controls.Add(this.DownLabel);
            this.Controls.Add(this.UpLabel);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "VoltageForm";
            this.Text = "VoltageForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.VoltageForm_FormClosed);
            this.Load += new System.EventHandler(this.VoltageForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Designer fields. The panels, combo boxes and most labels are public; the buttons, help
        /// labels and rich text box are private.
        /// </summary>
        public System.Windows.Forms.Panel panel1;
        public MiscLIB.MyComboBox VCPUSA_Box;
        public MiscLIB.MyComboBox VDIMM_Box;
        public MiscLIB.MyComboBox VCPUIO_Box;
        public MiscLIB.MyComboBox VPCH_Box;
        public System.Windows.Forms.Label VPCH_str;
        public System.Windows.Forms.Label VCPU_label;
        public System.Windows.Forms.Label V33DL_label;
        public System.Windows.Forms.Label VPCH_label;
        public System.Windows.Forms.Label VBAT_str;
        public System.Windows.Forms.Label VDIMM25_str;
        public System.Windows.Forms.Label V33DL_str;
        public System.Windows.Forms.Label VDIMM25_label;
        public System.Windows.Forms.Label VBAT_label;
        public System.Windows.Forms.Label VCPUGT_str;
        public System.Windows.Forms.Label V5VCC_label;
        public System.Windows.Forms.Label V33VCC_label;
        public System.Windows.Forms.Label V5VCC_str;
        public System.Windows.Forms.Label VCPUGT_label;
        public System.Windows.Forms.Label VSB_str;
        public System.Windows.Forms.Label VCPU_str;
        public System.Windows.Forms.Label VCPUSA_str;
        public System.Windows.Forms.Label V33VCC_str;
        public System.Windows.Forms.Label VDIMM_label;
        public System.Windows.Forms.Label VCPUIO_str;
        public System.Windows.Forms.Label VSB_label;
        public System.Windows.Forms.Label V12_label;
        public System.Windows.Forms.Label VCPUSA_label;
        public System.Windows.Forms.Label VCPUSTPLL_label;
        public System.Windows.Forms.Label VDIMM_str;
        public System.Windows.Forms.Label VCPUIO_label;
        public System.Windows.Forms.Label VCPUSTPLL_str;
        public System.Windows.Forms.Label V12_str;
        private System.Windows.Forms.Label UpLabel;
        private System.Windows.Forms.Label DownLabel;
        private MiscLIB.MyRichTextBox HelpnoteRichTextBox;
        public MiscLIB.MyComboBox VCPUGT_Box;
        public MiscLIB.MyComboBox VCPU_Box;
        private System.Windows.Forms.Label MainHelpLeftString;
        private MiscLIB.MyButton VoltageLoad_button;
        private MiscLIB.MyButton VoltageSave_button;
        private MiscLIB.MyButton VoltageDefault_button;
        private MiscLIB.MyButton VoltageApply_button;
        public MiscLIB.MyComboBox LLC_Box;
        public System.Windows.Forms.Label LLC_str;
        public System.Windows.Forms.Label LLC_label;
        public System.Windows.Forms.Label ItemHelpTag_Str;
        private System.Windows.Forms.Label MainHelpRightString;
        public System.Windows.Forms.Panel panel2;
        public MiscLIB.MyComboBox VCCIN_Box;
        public System.Windows.Forms.Label VCCIN_str;
        public System.Windows.Forms.Label VCCIN_label;

    }
}
