namespace VellaTia
{
    using CustomScrollBar;
    using IntelOverclockingSDK.DTO;
    using MiscLIB;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO.Compression;
    using System.Management;
    using System.ServiceProcess;
    using System.Windows.Forms;
    using System.Linq;

    public partial class MemoryForm : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.UpLabel = new System.Windows.Forms.Label();
            this.DownLabel = new System.Windows.Forms.Label();
            this.MainHelpLeftString = new System.Windows.Forms.Label();
            this.MainHelpRightString = new System.Windows.Forms.Label();
            this.HelpnoteRichTextBox = new MiscLIB.MyRichTextBox();
            this.scrollBarEx1 = new CustomScrollBar.ScrollBarEx();
            this.MemoryPanel = new MiscLIB.TransparentPanelwithBackimage();
            this.customtCMDRate_str = new System.Windows.Forms.Label();
            this.tCMDRate_str = new System.Windows.Forms.Label();
            this.tCMDRate_Label = new System.Windows.Forms.Label();
            this.XMP2tCMDRate_str = new System.Windows.Forms.Label();
            this.XMP1tCMDRate_str = new System.Windows.Forms.Label();
            this.tCMDRate_Box = new MiscLIB.MyComboBox();
            this.deftCMDRate_str = new System.Windows.Forms.Label();
            this.customtRP_str = new System.Windows.Forms.Label();
            this.tRP_str = new System.Windows.Forms.Label();
            this.tRP_Label = new System.Windows.Forms.Label();
            this.XMP2tRP_str = new System.Windows.Forms.Label();
            this.XMP1tRP_str = new System.Windows.Forms.Label();
            this.tRP_Box = new MiscLIB.MyComboBox();
            this.deftRP_str = new System.Windows.Forms.Label();
            this.customtRC_str = new System.Windows.Forms.Label();
            this.tRC_str = new System.Windows.Forms.Label();
            this.tRC_Label = new System.Windows.Forms.Label();
            this.XMP2tRC_str = new System.Windows.Forms.Label();
            this.XMP1tRC_str = new System.Windows.Forms.Label();
            this.tRC_Box = new MiscLIB.MyComboBox();
            this.deftRC_str = new System.Windows.Forms.Label();
            this.XMPdefault_button = new MiscLIB.MyButton();
            this.XMPcustom_button = new MiscLIB.MyButton();
            this.XMP1_button = new MiscLIB.MyButton();
            this.XMP2_button = new MiscLIB.MyButton();
            this.XMPload_button = new MiscLIB.MyButton();
            this.XMPsave_button = new MiscLIB.MyButton();
            this.XMPapply_button = new MiscLIB.MyButton();
            this.DIMMPanel = new MiscLIB.TransparentPanelwithBackimage();
            this.RawCardLabel = new System.Windows.Forms.Label();
            this.DIMMC1Label = new System.Windows.Forms.Label();
            this.DIMMC2Label = new System.Windows.Forms.Label();
            this.DIMMD1Label = new System.Windows.Forms.Label();
            this.DIMMD2Label = new System.Windows.Forms.Label();
            this.DIMMD1Size = new System.Windows.Forms.Label();
            this.DIMMD2Freq = new System.Windows.Forms.Label();
            this.DIMMC1Size = new System.Windows.Forms.Label();
            this.DIMMD2XMP2 = new System.Windows.Forms.Label();
            this.DIMMC2Size = new System.Windows.Forms.Label();
            this.DIMMD2XMP1 = new System.Windows.Forms.Label();
            this.DIMMD2Size = new System.Windows.Forms.Label();
            this.DIMMD1Freq = new System.Windows.Forms.Label();
            this.DIMMD1Manu = new System.Windows.Forms.Label();
            this.DIMMD1XMP2 = new System.Windows.Forms.Label();
            this.DIMMC1Manu = new System.Windows.Forms.Label();
            this.DIMMD1XMP1 = new System.Windows.Forms.Label();
            this.DIMMC2Manu = new System.Windows.Forms.Label();
            this.DIMMC2Freq = new System.Windows.Forms.Label();
            this.DIMMD2Manu = new System.Windows.Forms.Label();
            this.DIMMC2XMP2 = new System.Windows.Forms.Label();
            this.DIMMC1PartNo = new System.Windows.Forms.Label();
            this.DIMMC2XMP1 = new System.Windows.Forms.Label();
            this.DIMMC1XMP1 = new System.Windows.Forms.Label();
            this.DIMMD2PartNo = new System.Windows.Forms.Label();
            this.DIMMC1XMP2 = new System.Windows.Forms.Label();
            this.DIMMD1PartNo = new System.Windows.Forms.Label();
            this.DIMMC1Freq = new System.Windows.Forms.Label();
            this.DIMMC2PartNo = new System.Windows.Forms.Label();
            this.PNLabel = new System.Windows.Forms.Label();
            this.Tag_Str = new System.Windows.Forms.Label();
            this.DIMMA1Label = new System.Windows.Forms.Label();
            this.DIMMA2Label = new System.Windows.Forms.Label();
            this.ManufacturerLabel = new System.Windows.Forms.Label();
            this.DIMMB1Label = new System.Windows.Forms.Label();
            this.SizeLabel = new System.Windows.Forms.Label();
            this.DIMMB2Label = new System.Windows.Forms.Label();
            this.SlotLabel = new System.Windows.Forms.Label();
            this.DIMMB1Size = new System.Windows.Forms.Label();
            this.DIMMB2Freq = new System.Windows.Forms.Label();
            this.DIMMA1Size = new System.Windows.Forms.Label();
            this.DIMMB2XMP2 = new System.Windows.Forms.Label();
            this.DIMMA2Size = new System.Windows.Forms.Label();
            this.DIMMB2XMP1 = new System.Windows.Forms.Label();
            this.DIMMB2Size = new System.Windows.Forms.Label();
            this.DIMMB1Freq = new System.Windows.Forms.Label();
            this.DIMMB1Manu = new System.Windows.Forms.Label();
            this.DIMMB1XMP2 = new System.Windows.Forms.Label();
            this.DIMMA1Manu = new System.Windows.Forms.Label();
            this.DIMMB1XMP1 = new System.Windows.Forms.Label();
            this.DIMMA2Manu = new System.Windows.Forms.Label();
            this.DIMMA2Freq = new System.Windows.Forms.Label();
            this.DIMMB2Manu = new System.Windows.Forms.Label();
            this.DIMMA2XMP2 = new System.Windows.Forms.Label();
            this.DIMMA1PartNo = new System.Windows.Forms.Label();
            this.DIMMA2XMP1 = new System.Windows.Forms.Label();
            this.DIMMA1XMP1 = new System.Windows.Forms.Label();
            this.DIMMB2PartNo = new System.Windows.Forms.Label();
            this.DIMMA1XMP2 = new System.Windows.Forms.Label();
            this.DIMMB1PartNo = new System.Windows.Forms.Label();
            this.DIMMA1Freq = new System.Windows.Forms.Label();
            this.DIMMA2PartNo = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.defaultMemoryFrequency = new System.Windows.Forms.Label();
            this.customtREFI_str = new System.Windows.Forms.Label();
            this.XMP2tREFI_str = new System.Windows.Forms.Label();
            this.XMP1tREFI_str = new System.Windows.Forms.Label();
            this.deftREFI_str = new System.Windows.Forms.Label();
            this.customtCWL_str = new System.Windows.Forms.Label();
            this.XMP2tCWL_str = new System.Windows.Forms.Label();
            this.XMP1tCWL_str = new System.Windows.Forms.Label();
            this.deftCWL_str = new System.Windows.Forms.Label();
            this.tREFI_str = new System.Windows.Forms.Label();
            this.tREFI_Label = new System.Windows.Forms.Label();
            this.tREFI_Box = new MiscLIB.MyComboBox();
            this.tCWL_Label = new System.Windows.Forms.Label();
            this.tCWL_str = new System.Windows.Forms.Label();
            this.tCWL_Box = new MiscLIB.MyComboBox();
            this.XMP2 = new System.Windows.Forms.Label();
            this.XMP1 = new System.Windows.Forms.Label();
            this.MemoryMultiplier_Box = new MiscLIB.MyComboBox();
            this.MemoryMultiplier_Label = new System.Windows.Forms.Label();
            this.customtRCD_str = new System.Windows.Forms.Label();
            this.customtFAW_str = new System.Windows.Forms.Label();
            this.customtRTP_str = new System.Windows.Forms.Label();
            this.customtWTR_str = new System.Windows.Forms.Label();
            this.customtRRD_str = new System.Windows.Forms.Label();
            this.customtRFC_str = new System.Windows.Forms.Label();
            this.customtWR_str = new System.Windows.Forms.Label();
            this.tCL_Label = new System.Windows.Forms.Label();
            this.customtRAS_str = new System.Windows.Forms.Label();
            this.tWTR_str = new System.Windows.Forms.Label();
            this.tRTP_Label = new System.Windows.Forms.Label();
            this.customtCL_str = new System.Windows.Forms.Label();
            this.tWTR_Label = new System.Windows.Forms.Label();
            this.XMP2tRCD_str = new System.Windows.Forms.Label();
            this.tRTP_str = new System.Windows.Forms.Label();
            this.XMP1tRCD_str = new System.Windows.Forms.Label();
            this.tRRD_str = new System.Windows.Forms.Label();
            this.deftRCD_str = new System.Windows.Forms.Label();
            this.tFAW_Label = new System.Windows.Forms.Label();
            this.tRCD_Label = new System.Windows.Forms.Label();
            this.tRRD_Label = new System.Windows.Forms.Label();
            this.tRCD_str = new System.Windows.Forms.Label();
            this.tFAW_str = new System.Windows.Forms.Label();
            this.tRCD_Box = new MiscLIB.MyComboBox();
            this.tRFC_str = new System.Windows.Forms.Label();
            this.XMP2tFAW_str = new System.Windows.Forms.Label();
            this.tCL_Box = new MiscLIB.MyComboBox();
            this.XMP2tRTP_str = new System.Windows.Forms.Label();
            this.tRFC_Label = new System.Windows.Forms.Label();
            this.XMP2tWTR_str = new System.Windows.Forms.Label();
            this.XMP2tRRD_str = new System.Windows.Forms.Label();
            this.tWR_str = new System.Windows.Forms.Label();
            this.XMP2tRFC_str = new System.Windows.Forms.Label();
            this.tRAS_Box = new MiscLIB.MyComboBox();
            this.XMP2tWR_str = new System.Windows.Forms.Label();
            this.tWR_Label = new System.Windows.Forms.Label();
            this.XMP2tRAS_str = new System.Windows.Forms.Label();
            this.tWR_Box = new MiscLIB.MyComboBox();
            this.tRAS_str = new System.Windows.Forms.Label();
            this.XMP2tCL_str = new System.Windows.Forms.Label();
            this.tRFC_Box = new MiscLIB.MyComboBox();
            this.XMP1tFAW_str = new System.Windows.Forms.Label();
            this.tRAS_Label = new System.Windows.Forms.Label();
            this.XMP1tRTP_str = new System.Windows.Forms.Label();
            this.tRRD_Box = new MiscLIB.MyComboBox();
            this.XMP1tWTR_str = new System.Windows.Forms.Label();
            this.XMP1tRRD_str = new System.Windows.Forms.Label();
            this.tWTR_Box = new MiscLIB.MyComboBox();
            this.XMP1tRFC_str = new System.Windows.Forms.Label();
            this.XMP1tWR_str = new System.Windows.Forms.Label();
            this.tRTP_Box = new MiscLIB.MyComboBox();
            this.XMP1tRAS_str = new System.Windows.Forms.Label();
            this.tCL_str = new System.Windows.Forms.Label();
            this.tFAW_Box = new MiscLIB.MyComboBox();
            this.XMP1tCL_str = new System.Windows.Forms.Label();
            this.deftCL_str = new System.Windows.Forms.Label();
            this.deftFAW_str = new System.Windows.Forms.Label();
            this.deftRTP_str = new System.Windows.Forms.Label();
            this.deftRAS_str = new System.Windows.Forms.Label();
            this.deftWTR_str = new System.Windows.Forms.Label();
            this.deftWR_str = new System.Windows.Forms.Label();
            this.deftRRD_str = new System.Windows.Forms.Label();
            this.deftRFC_str = new System.Windows.Forms.Label();
            this.MemoryPanel.SuspendLayout();
            this.DIMMPanel.SuspendLayout();
            this.SuspendLayout();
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
            // MainHelpLeftString
            // 
            this.MainHelpLeftString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpLeftString.Font = new System.Drawing.Font("Calibri", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainHelpLeftString.ForeColor = System.Drawing.Color.White;
            this.MainHelpLeftString.Location = new System.Drawing.Point(594, 237);
            this.MainHelpLeftString.Name = "MainHelpLeftString";
            this.MainHelpLeftString.Size = new System.Drawing.Size(110, 98);
            this.MainHelpLeftString.TabIndex = 186;
            // 
            // MainHelpRightString
            // 
            this.MainHelpRightString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpRightString.Font = new System.Drawing.Font("Calibri", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainHelpRightString.ForeColor = System.Drawing.Color.White;
            this.MainHelpRightString.Location = new System.Drawing.Point(708, 237);
            this.MainHelpRightString.Name = "MainHelpRightString";
            this.MainHelpRightString.Size = new System.Drawing.Size(82, 98);
            this.MainHelpRightString.TabIndex = 187;
            // 
            // HelpnoteRichTextBox
            // 
            this.HelpnoteRichTextBox.BackColor = System.Drawing.Color.Transparent;
            this.HelpnoteRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.HelpnoteRichTextBox.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpnoteRichTextBox.ForeColor = System.Drawing.Color.White;
            this.HelpnoteRichTextBox.Location = new System.Drawing.Point(594, 32);
            this.HelpnoteRichTextBox.Name = "HelpnoteRichTextBox";
            this.HelpnoteRichTextBox.ReadOnly = true;
            this.HelpnoteRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.HelpnoteRichTextBox.Size = new System.Drawing.Size(192, 178);
            this.HelpnoteRichTextBox.TabIndex = 114;
            this.HelpnoteRichTextBox.TabStop = false;
            this.HelpnoteRichTextBox.Text = "";
            this.HelpnoteRichTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HelpnoteRichTextBox_KeyDown);
            this.HelpnoteRichTextBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.HelpnoteRichTextBox_MouseWheel);
            // 
            // scrollBarEx1
            // 
            this.scrollBarEx1.BackColor = System.Drawing.Color.Transparent;
            this.scrollBarEx1.BorderColor = System.Drawing.Color.Black;
            this.scrollBarEx1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.scrollBarEx1.DisabledBorderColor = System.Drawing.Color.Black;
            this.scrollBarEx1.Location = new System.Drawing.Point(564, 0);
            this.scrollBarEx1.Name = "scrollBarEx1";
            this.scrollBarEx1.Size = new System.Drawing.Size(19, 344);
            this.scrollBarEx1.TabIndex = 62;
            this.scrollBarEx1.TabStop = false;
            this.scrollBarEx1.Visible = false;
            this.scrollBarEx1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx1_Scroll);
            this.scrollBarEx1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.scrollBarEx1_MouseWheel);
            // 
            // MemoryPanel
            // 
            this.MemoryPanel.BackColor = System.Drawing.Color.Transparent;
            this.MemoryPanel.Controls.Add(this.customtCMDRate_str);
            this.MemoryPanel.Controls.Add(this.tCMDRate_str);
            this.MemoryPanel.Controls.Add(this.tCMDRate_Label);
            this.MemoryPanel.Controls.Add(this.XMP2tCMDRate_str);
            this.MemoryPanel.Controls.Add(this.XMP1tCMDRate_str);
            this.MemoryPanel.Controls.Add(this.tCMDRate_Box);
            this.MemoryPanel.Controls.Add(this.deftCMDRate_str);
            this.MemoryPanel.Controls.Add(this.customtRP_str);
            this.MemoryPanel.Controls.Add(this.tRP_str);
            this.MemoryPanel.Controls.Add(this.tRP_Label);
            this.MemoryPanel.Controls.Add(this.XMP2tRP_str);
            this.MemoryPanel.Controls.Add(this.XMP1tRP_str);
            this.MemoryPanel.Controls.Add(this.tRP_Box);
            this.MemoryPanel.Controls.Add(this.deftRP_str);
            this.MemoryPanel.Controls.Add(this.customtRC_str);
            this.MemoryPanel.Controls.Add(this.tRC_str);
            this.MemoryPanel.Controls.Add(this.tRC_Label);
            this.MemoryPanel.Controls.Add(this.XMP2tRC_str);
            this.MemoryPanel.Controls.Add(this.XMP1tRC_str);
            this.MemoryPanel.Controls.Add(this.tRC_Box);
            this.MemoryPanel.Controls.Add(this.deftRC_str);
            this.MemoryPanel.Controls.Add(this.XMPdefault_button);
            this.MemoryPanel.Controls.Add(this.XMPcustom_button);
            this.MemoryPanel.Controls.Add(this.XMP1_button);
            this.MemoryPanel.Controls.Add(this.XMP2_button);
            this.MemoryPanel.Controls.Add(this.XMPload_button);
            this.MemoryPanel.Controls.Add(this.XMPsave_button);
            this.MemoryPanel.Controls.Add(this.XMPapply_button);
            this.MemoryPanel.Controls.Add(this.DIMMPanel);
            this.MemoryPanel.Controls.Add(this.defaultMemoryFrequency);
            this.MemoryPanel.Controls.Add(this.customtREFI_str);
            this.MemoryPanel.Controls.Add(this.XMP2tREFI_str);
            this.MemoryPanel.Controls.Add(this.XMP1tREFI_str);
            this.MemoryPanel.Controls.Add(this.deftREFI_str);
            this.MemoryPanel.Controls.Add(this.customtCWL_str);
            this.MemoryPanel.Controls.Add(this.XMP2tCWL_str);
            this.MemoryPanel.Controls.Add(this.XMP1tCWL_str);
            this.MemoryPanel.Controls.Add(this.deftCWL_str);
            this.MemoryPanel.Controls.Add(this.tREFI_str);
            this.MemoryPanel.Controls.Add(this.tREFI_Label);
            this.MemoryPanel.Controls.Add(this.tREFI_Box);
            this.MemoryPanel.Controls.Add(this.tCWL_Label);
            this.MemoryPanel.Controls.Add(this.tCWL_str);
            this.MemoryPanel.Controls.Add(this.tCWL_Box);
            this.MemoryPanel.Controls.Add(this.XMP2);
            this.MemoryPanel.Controls.Add(this.XMP1);
            this.MemoryPanel.Controls.Add(this.MemoryMultiplier_Box);
            this.MemoryPanel.Controls.Add(this.MemoryMultiplier_Label);
            this.MemoryPanel.Controls.Add(this.customtRCD_str);
            this.MemoryPanel.Controls.Add(this.customtFAW_str);
            this.MemoryPanel.Controls.Add(this.customtRTP_str);
            this.MemoryPanel.Controls.Add(this.customtWTR_str);
            this.MemoryPanel.Controls.Add(this.customtRRD_str);
            this.MemoryPanel.Controls.Add(this.customtRFC_str);
            this.MemoryPanel.Controls.Add(this.customtWR_str);
            this.MemoryPanel.Controls.Add(this.tCL_Label);
            this.MemoryPanel.Controls.Add(this.customtRAS_str);
            this.MemoryPanel.Controls.Add(this.tWTR_str);
            this.MemoryPanel.Controls.Add(this.tRTP_Label);
            this.MemoryPanel.Controls.Add(this.customtCL_str);
            this.MemoryPanel.Controls.Add(this.tWTR_Label);
            this.MemoryPanel.Controls.Add(this.XMP2tRCD_str);
            this.MemoryPanel.Controls.Add(this.tRTP_str);
            this.MemoryPanel.Controls.Add(this.XMP1tRCD_str);
            this.MemoryPanel.Controls.Add(this.tRRD_str);
            this.MemoryPanel.Controls.Add(this.deftRCD_str);
            this.MemoryPanel.Controls.Add(this.tFAW_Label);
            this.MemoryPanel.Controls.Add(this.tRCD_Label);
            this.MemoryPanel.Controls.Add(this.tRRD_Label);
            this.MemoryPanel.Controls.Add(this.tRCD_str);
            this.MemoryPanel.Controls.Add(this.tFAW_str);
            this.MemoryPanel.Controls.Add(this.tRCD_Box);
            this.MemoryPanel.Controls.Add(this.tRFC_str);
            this.MemoryPanel.Controls.Add(this.XMP2tFAW_str);
            this.MemoryPanel.Controls.Add(this.tCL_Box);
            this.MemoryPanel.Controls.Add(this.XMP2tRTP_str);
            this.MemoryPanel.Controls.Add(this.tRFC_Label);
            this.MemoryPanel.Controls.Add(this.XMP2tWTR_str);
            this.MemoryPanel.Controls.Add(this.XMP2tRRD_str);
            this.MemoryPanel.Controls.Add(this.tWR_str);
            this.MemoryPanel.Controls.Add(this.XMP2tRFC_str);
            this.MemoryPanel.Controls.Add(this.tRAS_Box);
            this.MemoryPanel.Controls.Add(this.XMP2tWR_str);
            this.MemoryPanel.Controls.Add(this.tWR_Label);
            this.MemoryPanel.Controls.Add(this.XMP2tRAS_str);
            this.MemoryPanel.Controls.Add(this.tWR_Box);
            this.MemoryPanel.Controls.Add(this.tRAS_str);
            this.MemoryPanel.Controls.Add(this.XMP2tCL_str);
            this.MemoryPanel.Controls.Add(this.tRFC_Box);
            this.MemoryPanel.Controls.Add(this.XMP1tFAW_str);
            this.MemoryPanel.Controls.Add(this.tRAS_Label);
            this.MemoryPanel.Controls.Add(this.XMP1tRTP_str);
            this.MemoryPanel.Controls.Add(this.tRRD_Box);
            this.MemoryPanel.Controls.Add(this.XMP1tWTR_str);
            this.MemoryPanel.Controls.Add(this.XMP1tRRD_str);
            this.MemoryPanel.Controls.Add(this.tWTR_Box);
            this.MemoryPanel.Controls.Add(this.XMP1tRFC_str);
            this.MemoryPanel.Controls.Add(this.XMP1tWR_str);
            this.MemoryPanel.Controls.Add(this.tRTP_Box);
            this.MemoryPanel.Controls.Add(this.XMP1tRAS_str);
            this.MemoryPanel.Controls.Add(this.tCL_str);
            this.MemoryPanel.Controls.Add(this.tFAW_Box);
            this.MemoryPanel.Controls.Add(this.XMP1tCL_str);
            this.MemoryPanel.Controls.Add(this.deftCL_str);
            this.MemoryPanel.Controls.Add(this.deftFAW_str);
            this.MemoryPanel.Controls.Add(this.deftRTP_str);
            this.MemoryPanel.Controls.Add(this.deftRAS_str);
            this.MemoryPanel.Controls.Add(this.deftWTR_str);
            this.MemoryPanel.Controls.Add(this.deftWR_str);
            this.MemoryPanel.Controls.Add(this.deftRRD_str);
            this.MemoryPanel.Controls.Add(this.deftRFC_str);
            this.MemoryPanel.Location = new System.Drawing.Point(0, -1);
            this.MemoryPanel.Name = "MemoryPanel";
            this.MemoryPanel.Size = new System.Drawing.Size(562, 660);
            this.MemoryPanel.TabIndex = 61;
            this.MemoryPanel.TabStop = true;
            this.MemoryPanel.Visible = false;
            // 
            // customtCMDRate_str
            // 
            this.customtCMDRate_str.AutoSize = true;
            this.customtCMDRate_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtCMDRate_str.Location = new System.Drawing.Point(380, 387);
            this.customtCMDRate_str.Name = "customtCMDRate_str";
            this.customtCMDRate_str.Size = new System.Drawing.Size(17, 19);
            this.customtCMDRate_str.TabIndex = 214;
            this.customtCMDRate_str.Text = "5";
            this.customtCMDRate_str.Visible = false;
            // 
            // tCMDRate_str
            // 
            this.tCMDRate_str.AutoSize = true;
            this.tCMDRate_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCMDRate_str.Location = new System.Drawing.Point(95, 387);
            this.tCMDRate_str.Name = "tCMDRate_str";
            this.tCMDRate_str.Size = new System.Drawing.Size(17, 19);
            this.tCMDRate_str.TabIndex = 209;
            this.tCMDRate_str.Text = "5";
            this.tCMDRate_str.Visible = false;
            // 
            // tCMDRate_Label
            // 
            this.tCMDRate_Label.AutoSize = true;
            this.tCMDRate_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCMDRate_Label.ForeColor = System.Drawing.Color.White;
            this.tCMDRate_Label.Location = new System.Drawing.Point(16, 387);
            this.tCMDRate_Label.Name = "tCMDRate_Label";
            this.tCMDRate_Label.Size = new System.Drawing.Size(57, 19);
            this.tCMDRate_Label.TabIndex = 208;
            this.tCMDRate_Label.Text = "NMode";
            this.tCMDRate_Label.Visible = false;
            // 
            // XMP2tCMDRate_str
            // 
            this.XMP2tCMDRate_str.AutoSize = true;
            this.XMP2tCMDRate_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tCMDRate_str.Location = new System.Drawing.Point(503, 387);
            this.XMP2tCMDRate_str.Name = "XMP2tCMDRate_str";
            this.XMP2tCMDRate_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tCMDRate_str.TabIndex = 213;
            this.XMP2tCMDRate_str.Text = "5";
            this.XMP2tCMDRate_str.Visible = false;
            // 
            // XMP1tCMDRate_str
            // 
            this.XMP1tCMDRate_str.AutoSize = true;
            this.XMP1tCMDRate_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tCMDRate_str.Location = new System.Drawing.Point(442, 387);
            this.XMP1tCMDRate_str.Name = "XMP1tCMDRate_str";
            this.XMP1tCMDRate_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tCMDRate_str.TabIndex = 212;
            this.XMP1tCMDRate_str.Text = "5";
            this.XMP1tCMDRate_str.Visible = false;
            // 
            // tCMDRate_Box
            // 
            this.tCMDRate_Box.BackColor = System.Drawing.Color.Black;
            this.tCMDRate_Box.BorderColor = System.Drawing.Color.Black;
            this.tCMDRate_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tCMDRate_Box.ButtonColor = System.Drawing.Color.Green;
            this.tCMDRate_Box.ColorSystem = System.Drawing.Color.Green;
            this.tCMDRate_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tCMDRate_Box.DropDownHeight = 88;
            this.tCMDRate_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tCMDRate_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCMDRate_Box.ForeColor = System.Drawing.Color.White;
            this.tCMDRate_Box.FormattingEnabled = true;
            this.tCMDRate_Box.IntegralHeight = false;
            this.tCMDRate_Box.Location = new System.Drawing.Point(166, 386);
            this.tCMDRate_Box.Name = "tCMDRate_Box";
            this.tCMDRate_Box.Size = new System.Drawing.Size(62, 24);
            this.tCMDRate_Box.TabIndex = 210;
            this.tCMDRate_Box.Visible = false;
            this.tCMDRate_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tCMDRate_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tCMDRate_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tCMDRate_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // deftCMDRate_str
            // 
            this.deftCMDRate_str.AutoSize = true;
            this.deftCMDRate_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftCMDRate_str.Location = new System.Drawing.Point(321, 387);
            this.deftCMDRate_str.Name = "deftCMDRate_str";
            this.deftCMDRate_str.Size = new System.Drawing.Size(17, 19);
            this.deftCMDRate_str.TabIndex = 211;
            this.deftCMDRate_str.Text = "5";
            this.deftCMDRate_str.Visible = false;
            // 
            // customtRP_str
            // 
            this.customtRP_str.AutoSize = true;
            this.customtRP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtRP_str.Location = new System.Drawing.Point(380, 362);
            this.customtRP_str.Name = "customtRP_str";
            this.customtRP_str.Size = new System.Drawing.Size(17, 19);
            this.customtRP_str.TabIndex = 207;
            this.customtRP_str.Text = "5";
            this.customtRP_str.Visible = false;
            // 
            // tRP_str
            // 
            this.tRP_str.AutoSize = true;
            this.tRP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRP_str.Location = new System.Drawing.Point(95, 362);
            this.tRP_str.Name = "tRP_str";
            this.tRP_str.Size = new System.Drawing.Size(17, 19);
            this.tRP_str.TabIndex = 202;
            this.tRP_str.Text = "5";
            this.tRP_str.Visible = false;
            // 
            // tRP_Label
            // 
            this.tRP_Label.AutoSize = true;
            this.tRP_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRP_Label.ForeColor = System.Drawing.Color.White;
            this.tRP_Label.Location = new System.Drawing.Point(16, 362);
            this.tRP_Label.Name = "tRP_Label";
            this.tRP_Label.Size = new System.Drawing.Size(31, 19);
            this.tRP_Label.TabIndex = 201;
            this.tRP_Label.Text = "tRP";
            this.tRP_Label.Visible = false;
            // 
            // XMP2tRP_str
            // 
            this.XMP2tRP_str.AutoSize = true;
            this.XMP2tRP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tRP_str.Location = new System.Drawing.Point(503, 362);
            this.XMP2tRP_str.Name = "XMP2tRP_str";
            this.XMP2tRP_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tRP_str.TabIndex = 206;
            this.XMP2tRP_str.Text = "5";
            this.XMP2tRP_str.Visible = false;
            // 
            // XMP1tRP_str
            // 
            this.XMP1tRP_str.AutoSize = true;
            this.XMP1tRP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tRP_str.Location = new System.Drawing.Point(442, 362);
            this.XMP1tRP_str.Name = "XMP1tRP_str";
            this.XMP1tRP_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tRP_str.TabIndex = 205;
            this.XMP1tRP_str.Text = "5";
            this.XMP1tRP_str.Visible = false;
            // 
            // tRP_Box
            // 
            this.tRP_Box.BackColor = System.Drawing.Color.Black;
            this.tRP_Box.BorderColor = System.Drawing.Color.Black;
            this.tRP_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tRP_Box.ButtonColor = System.Drawing.Color.Green;
            this.tRP_Box.ColorSystem = System.Drawing.Color.Green;
            this.tRP_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tRP_Box.DropDownHeight = 88;
            this.tRP_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tRP_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRP_Box.ForeColor = System.Drawing.Color.White;
            this.tRP_Box.FormattingEnabled = true;
            this.tRP_Box.IntegralHeight = false;
            this.tRP_Box.Location = new System.Drawing.Point(166, 361);
            this.tRP_Box.Name = "tRP_Box";
            this.tRP_Box.Size = new System.Drawing.Size(62, 24);
            this.tRP_Box.TabIndex = 203;
            this.tRP_Box.Visible = false;
            this.tRP_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tRP_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tRP_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tRP_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // deftRP_str
            // 
            this.deftRP_str.AutoSize = true;
            this.deftRP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftRP_str.Location = new System.Drawing.Point(321, 362);
            this.deftRP_str.Name = "deftRP_str";
            this.deftRP_str.Size = new System.Drawing.Size(17, 19);
            this.deftRP_str.TabIndex = 204;
            this.deftRP_str.Text = "5";
            this.deftRP_str.Visible = false;
            // 
            // customtRC_str
            // 
            this.customtRC_str.AutoSize = true;
            this.customtRC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtRC_str.Location = new System.Drawing.Point(380, 337);
            this.customtRC_str.Name = "customtRC_str";
            this.customtRC_str.Size = new System.Drawing.Size(17, 19);
            this.customtRC_str.TabIndex = 200;
            this.customtRC_str.Text = "5";
            this.customtRC_str.Visible = false;
            // 
            // tRC_str
            // 
            this.tRC_str.AutoSize = true;
            this.tRC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRC_str.Location = new System.Drawing.Point(95, 337);
            this.tRC_str.Name = "tRC_str";
            this.tRC_str.Size = new System.Drawing.Size(17, 19);
            this.tRC_str.TabIndex = 195;
            this.tRC_str.Text = "5";
            this.tRC_str.Visible = false;
            // 
            // tRC_Label
            // 
            this.tRC_Label.AutoSize = true;
            this.tRC_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRC_Label.ForeColor = System.Drawing.Color.White;
            this.tRC_Label.Location = new System.Drawing.Point(16, 337);
            this.tRC_Label.Name = "tRC_Label";
            this.tRC_Label.Size = new System.Drawing.Size(32, 19);
            this.tRC_Label.TabIndex = 194;
            this.tRC_Label.Text = "tRC";
            this.tRC_Label.Visible = false;
            // 
            // XMP2tRC_str
            // 
            this.XMP2tRC_str.AutoSize = true;
            this.XMP2tRC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tRC_str.Location = new System.Drawing.Point(503, 337);
            this.XMP2tRC_str.Name = "XMP2tRC_str";
            this.XMP2tRC_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tRC_str.TabIndex = 199;
            this.XMP2tRC_str.Text = "5";
            this.XMP2tRC_str.Visible = false;
            // 
            // XMP1tRC_str
            // 
            this.XMP1tRC_str.AutoSize = true;
            this.XMP1tRC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tRC_str.Location = new System.Drawing.Point(442, 337);
            this.XMP1tRC_str.Name = "XMP1tRC_str";
            this.XMP1tRC_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tRC_str.TabIndex = 198;
            this.XMP1tRC_str.Text = "5";
            this.XMP1tRC_str.Visible = false;
            // 
            // tRC_Box
            // 
            this.tRC_Box.BackColor = System.Drawing.Color.Black;
            this.tRC_Box.BorderColor = System.Drawing.Color.Black;
            this.tRC_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tRC_Box.ButtonColor = System.Drawing.Color.Green;
            this.tRC_Box.ColorSystem = System.Drawing.Color.Green;
            this.tRC_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tRC_Box.DropDownHeight = 88;
            this.tRC_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tRC_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRC_Box.ForeColor = System.Drawing.Color.White;
            this.tRC_Box.FormattingEnabled = true;
            this.tRC_Box.IntegralHeight = false;
            this.tRC_Box.Location = new System.Drawing.Point(166, 336);
            this.tRC_Box.Name = "tRC_Box";
            this.tRC_Box.Size = new System.Drawing.Size(62, 24);
            this.tRC_Box.TabIndex = 196;
            this.tRC_Box.Visible = false;
            this.tRC_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tRC_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tRC_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tRC_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // deftRC_str
            // 
            this.deftRC_str.AutoSize = true;
            this.deftRC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftRC_str.Location = new System.Drawing.Point(321, 337);
            this.deftRC_str.Name = "deftRC_str";
            this.deftRC_str.Size = new System.Drawing.Size(17, 19);
            this.deftRC_str.TabIndex = 197;
            this.deftRC_str.Text = "5";
            this.deftRC_str.Visible = false;
            // 
            // XMPdefault_button
            // 
            this.XMPdefault_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.XMPdefault_button.ColorSystem = System.Drawing.Color.Green;
            this.XMPdefault_button.FlatAppearance.BorderSize = 0;
            this.XMPdefault_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.XMPdefault_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.XMPdefault_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMPdefault_button.ForeColor = System.Drawing.Color.DarkGray;
            this.XMPdefault_button.Location = new System.Drawing.Point(284, 5);
            this.XMPdefault_button.Name = "XMPdefault_button";
            this.XMPdefault_button.Size = new System.Drawing.Size(66, 27);
            this.XMPdefault_button.TabIndex = 190;
            this.XMPdefault_button.Tag = "Load BIOS default";
            this.XMPdefault_button.Text = "Default";
            this.XMPdefault_button.UseVisualStyleBackColor = false;
            this.XMPdefault_button.Click += new System.EventHandler(this.XMPdefault_button_Click);
            this.XMPdefault_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.XMPdefault_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // XMPcustom_button
            // 
            this.XMPcustom_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.XMPcustom_button.ColorSystem = System.Drawing.Color.Green;
            this.XMPcustom_button.FlatAppearance.BorderSize = 0;
            this.XMPcustom_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.XMPcustom_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.XMPcustom_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMPcustom_button.ForeColor = System.Drawing.Color.DarkGray;
            this.XMPcustom_button.Location = new System.Drawing.Point(353, 5);
            this.XMPcustom_button.Name = "XMPcustom_button";
            this.XMPcustom_button.Size = new System.Drawing.Size(66, 27);
            this.XMPcustom_button.TabIndex = 191;
            this.XMPcustom_button.Tag = "Custom setting";
            this.XMPcustom_button.Text = "Custom";
            this.XMPcustom_button.UseVisualStyleBackColor = false;
            this.XMPcustom_button.Click += new System.EventHandler(this.XMPcustom_button_Click);
            this.XMPcustom_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.XMPcustom_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // XMP1_button
            // 
            this.XMP1_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.XMP1_button.ColorSystem = System.Drawing.Color.Green;
            this.XMP1_button.FlatAppearance.BorderSize = 0;
            this.XMP1_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.XMP1_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.XMP1_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1_button.ForeColor = System.Drawing.Color.DarkGray;
            this.XMP1_button.Location = new System.Drawing.Point(422, 5);
            this.XMP1_button.Name = "XMP1_button";
            this.XMP1_button.Size = new System.Drawing.Size(60, 27);
            this.XMP1_button.TabIndex = 192;
            this.XMP1_button.Tag = "Load XMP1";
            this.XMP1_button.Text = "XMP1";
            this.XMP1_button.UseVisualStyleBackColor = false;
            this.XMP1_button.Click += new System.EventHandler(this.XMP1_button_Click);
            this.XMP1_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.XMP1_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // XMP2_button
            // 
            this.XMP2_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.XMP2_button.ColorSystem = System.Drawing.Color.Green;
            this.XMP2_button.FlatAppearance.BorderSize = 0;
            this.XMP2_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.XMP2_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.XMP2_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2_button.ForeColor = System.Drawing.Color.DarkGray;
            this.XMP2_button.Location = new System.Drawing.Point(485, 5);
            this.XMP2_button.Name = "XMP2_button";
            this.XMP2_button.Size = new System.Drawing.Size(60, 27);
            this.XMP2_button.TabIndex = 193;
            this.XMP2_button.Tag = "Load XMP2";
            this.XMP2_button.Text = "XMP2";
            this.XMP2_button.UseVisualStyleBackColor = false;
            this.XMP2_button.Click += new System.EventHandler(this.XMP2_button_Click);
            this.XMP2_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.XMP2_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // XMPload_button
            // 
            this.XMPload_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.XMPload_button.ColorSystem = System.Drawing.Color.Green;
            this.XMPload_button.FlatAppearance.BorderSize = 0;
            this.XMPload_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.XMPload_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.XMPload_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMPload_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.XMPload_button.Location = new System.Drawing.Point(19, 5);
            this.XMPload_button.Name = "XMPload_button";
            this.XMPload_button.Size = new System.Drawing.Size(66, 27);
            this.XMPload_button.TabIndex = 90;
            this.XMPload_button.Tag = "Load from profile";
            this.XMPload_button.Text = "Load";
            this.XMPload_button.UseVisualStyleBackColor = false;
            this.XMPload_button.Click += new System.EventHandler(this.XMPload_button_Click);
            this.XMPload_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.XMPload_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // XMPsave_button
            // 
            this.XMPsave_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.XMPsave_button.ColorSystem = System.Drawing.Color.Green;
            this.XMPsave_button.FlatAppearance.BorderSize = 0;
            this.XMPsave_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.XMPsave_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.XMPsave_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMPsave_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.XMPsave_button.Location = new System.Drawing.Point(88, 5);
            this.XMPsave_button.Name = "XMPsave_button";
            this.XMPsave_button.Size = new System.Drawing.Size(66, 27);
            this.XMPsave_button.TabIndex = 91;
            this.XMPsave_button.Tag = "Save to profile";
            this.XMPsave_button.Text = "Save";
            this.XMPsave_button.UseVisualStyleBackColor = false;
            this.XMPsave_button.Click += new System.EventHandler(this.XMPsave_button_Click);
            this.XMPsave_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.XMPsave_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // XMPapply_button
            // 
            this.XMPapply_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.XMPapply_button.ColorSystem = System.Drawing.Color.Green;
            this.XMPapply_button.FlatAppearance.BorderSize = 0;
            this.XMPapply_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.XMPapply_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.XMPapply_button.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMPapply_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.XMPapply_button.Location = new System.Drawing.Point(157, 5);
            this.XMPapply_button.Name = "XMPapply_button";
            this.XMPapply_button.Size = new System.Drawing.Size(66, 27);
            this.XMPapply_button.TabIndex = 92;
            this.XMPapply_button.Tag = "Apply to BIOS setting";
            this.XMPapply_button.Text = "Apply";
            this.XMPapply_button.UseVisualStyleBackColor = false;
            this.XMPapply_button.Click += new System.EventHandler(this.XMPapply_button_Click);
            this.XMPapply_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.XMPapply_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // DIMMPanel
            // 
            this.DIMMPanel.Controls.Add(this.RawCardLabel);
            this.DIMMPanel.Controls.Add(this.DIMMC1Label);
            this.DIMMPanel.Controls.Add(this.DIMMC2Label);
            this.DIMMPanel.Controls.Add(this.DIMMD1Label);
            this.DIMMPanel.Controls.Add(this.DIMMD2Label);
            this.DIMMPanel.Controls.Add(this.DIMMD1Size);
            this.DIMMPanel.Controls.Add(this.DIMMD2Freq);
            this.DIMMPanel.Controls.Add(this.DIMMC1Size);
            this.DIMMPanel.Controls.Add(this.DIMMD2XMP2);
            this.DIMMPanel.Controls.Add(this.DIMMC2Size);
            this.DIMMPanel.Controls.Add(this.DIMMD2XMP1);
            this.DIMMPanel.Controls.Add(this.DIMMD2Size);
            this.DIMMPanel.Controls.Add(this.DIMMD1Freq);
            this.DIMMPanel.Controls.Add(this.DIMMD1Manu);
            this.DIMMPanel.Controls.Add(this.DIMMD1XMP2);
            this.DIMMPanel.Controls.Add(this.DIMMC1Manu);
            this.DIMMPanel.Controls.Add(this.DIMMD1XMP1);
            this.DIMMPanel.Controls.Add(this.DIMMC2Manu);
            this.DIMMPanel.Controls.Add(this.DIMMC2Freq);
            this.DIMMPanel.Controls.Add(this.DIMMD2Manu);
            this.DIMMPanel.Controls.Add(this.DIMMC2XMP2);
            this.DIMMPanel.Controls.Add(this.DIMMC1PartNo);
            this.DIMMPanel.Controls.Add(this.DIMMC2XMP1);
            this.DIMMPanel.Controls.Add(this.DIMMC1XMP1);
            this.DIMMPanel.Controls.Add(this.DIMMD2PartNo);
            this.DIMMPanel.Controls.Add(this.DIMMC1XMP2);
            this.DIMMPanel.Controls.Add(this.DIMMD1PartNo);
            this.DIMMPanel.Controls.Add(this.DIMMC1Freq);
            this.DIMMPanel.Controls.Add(this.DIMMC2PartNo);
            this.DIMMPanel.Controls.Add(this.PNLabel);
            this.DIMMPanel.Controls.Add(this.Tag_Str);
            this.DIMMPanel.Controls.Add(this.DIMMA1Label);
            this.DIMMPanel.Controls.Add(this.DIMMA2Label);
            this.DIMMPanel.Controls.Add(this.ManufacturerLabel);
            this.DIMMPanel.Controls.Add(this.DIMMB1Label);
            this.DIMMPanel.Controls.Add(this.SizeLabel);
            this.DIMMPanel.Controls.Add(this.DIMMB2Label);
            this.DIMMPanel.Controls.Add(this.SlotLabel);
            this.DIMMPanel.Controls.Add(this.DIMMB1Size);
            this.DIMMPanel.Controls.Add(this.DIMMB2Freq);
            this.DIMMPanel.Controls.Add(this.DIMMA1Size);
            this.DIMMPanel.Controls.Add(this.DIMMB2XMP2);
            this.DIMMPanel.Controls.Add(this.DIMMA2Size);
            this.DIMMPanel.Controls.Add(this.DIMMB2XMP1);
            this.DIMMPanel.Controls.Add(this.DIMMB2Size);
            this.DIMMPanel.Controls.Add(this.DIMMB1Freq);
            this.DIMMPanel.Controls.Add(this.DIMMB1Manu);
            this.DIMMPanel.Controls.Add(this.DIMMB1XMP2);
            this.DIMMPanel.Controls.Add(this.DIMMA1Manu);
            this.DIMMPanel.Controls.Add(this.DIMMB1XMP1);
            this.DIMMPanel.Controls.Add(this.DIMMA2Manu);
            this.DIMMPanel.Controls.Add(this.DIMMA2Freq);
            this.DIMMPanel.Controls.Add(this.DIMMB2Manu);
            this.DIMMPanel.Controls.Add(this.DIMMA2XMP2);
            this.DIMMPanel.Controls.Add(this.DIMMA1PartNo);
            this.DIMMPanel.Controls.Add(this.DIMMA2XMP1);
            this.DIMMPanel.Controls.Add(this.DIMMA1XMP1);
            this.DIMMPanel.Controls.Add(this.DIMMB2PartNo);
            this.DIMMPanel.Controls.Add(this.DIMMA1XMP2);
            this.DIMMPanel.Controls.Add(this.DIMMB1PartNo);
            this.DIMMPanel.Controls.Add(this.DIMMA1Freq);
            this.DIMMPanel.Controls.Add(this.DIMMA2PartNo);
            this.DIMMPanel.Controls.Add(this.label10);
            this.DIMMPanel.Controls.Add(this.label8);
            this.DIMMPanel.Controls.Add(this.label9);
            this.DIMMPanel.Location = new System.Drawing.Point(3, 431);
            this.DIMMPanel.Name = "DIMMPanel";
            this.DIMMPanel.Size = new System.Drawing.Size(555, 225);
            this.DIMMPanel.TabIndex = 176;
            // 
            // RawCardLabel
            // 
            this.RawCardLabel.AutoSize = true;
            this.RawCardLabel.BackColor = System.Drawing.Color.Transparent;
            this.RawCardLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RawCardLabel.Location = new System.Drawing.Point(12, 4);
            this.RawCardLabel.Margin = new System.Windows.Forms.Padding(0);
            this.RawCardLabel.Name = "RawCardLabel";
            this.RawCardLabel.Size = new System.Drawing.Size(60, 15);
            this.RawCardLabel.TabIndex = 204;
            this.RawCardLabel.Text = "Raw Card:";
            this.RawCardLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.RawCardLabel.Visible = false;
            // 
            // DIMMC1Label
            // 
            this.DIMMC1Label.AutoSize = true;
            this.DIMMC1Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMC1Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC1Label.ForeColor = System.Drawing.Color.White;
            this.DIMMC1Label.Location = new System.Drawing.Point(12, 135);
            this.DIMMC1Label.Name = "DIMMC1Label";
            this.DIMMC1Label.Size = new System.Drawing.Size(68, 19);
            this.DIMMC1Label.TabIndex = 176;
            this.DIMMC1Label.Text = "DIMMC1";
            this.DIMMC1Label.Visible = false;
            this.DIMMC1Label.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC1Label.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC2Label
            // 
            this.DIMMC2Label.AutoSize = true;
            this.DIMMC2Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMC2Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC2Label.ForeColor = System.Drawing.Color.White;
            this.DIMMC2Label.Location = new System.Drawing.Point(12, 155);
            this.DIMMC2Label.Name = "DIMMC2Label";
            this.DIMMC2Label.Size = new System.Drawing.Size(68, 19);
            this.DIMMC2Label.TabIndex = 177;
            this.DIMMC2Label.Text = "DIMMC2";
            this.DIMMC2Label.Visible = false;
            this.DIMMC2Label.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC2Label.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD1Label
            // 
            this.DIMMD1Label.AutoSize = true;
            this.DIMMD1Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMD1Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD1Label.ForeColor = System.Drawing.Color.White;
            this.DIMMD1Label.Location = new System.Drawing.Point(12, 175);
            this.DIMMD1Label.Name = "DIMMD1Label";
            this.DIMMD1Label.Size = new System.Drawing.Size(69, 19);
            this.DIMMD1Label.TabIndex = 178;
            this.DIMMD1Label.Text = "DIMMD1";
            this.DIMMD1Label.Visible = false;
            this.DIMMD1Label.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD1Label.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD2Label
            // 
            this.DIMMD2Label.AutoSize = true;
            this.DIMMD2Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMD2Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD2Label.ForeColor = System.Drawing.Color.White;
            this.DIMMD2Label.Location = new System.Drawing.Point(12, 195);
            this.DIMMD2Label.Name = "DIMMD2Label";
            this.DIMMD2Label.Size = new System.Drawing.Size(69, 19);
            this.DIMMD2Label.TabIndex = 179;
            this.DIMMD2Label.Text = "DIMMD2";
            this.DIMMD2Label.Visible = false;
            this.DIMMD2Label.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD2Label.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD1Size
            // 
            this.DIMMD1Size.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMD1Size.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD1Size.Location = new System.Drawing.Point(87, 175);
            this.DIMMD1Size.Name = "DIMMD1Size";
            this.DIMMD1Size.Size = new System.Drawing.Size(52, 19);
            this.DIMMD1Size.TabIndex = 180;
            this.DIMMD1Size.Text = "8GB";
            this.DIMMD1Size.Visible = false;
            this.DIMMD1Size.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD1Size.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD2Freq
            // 
            this.DIMMD2Freq.AutoSize = true;
            this.DIMMD2Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMD2Freq.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD2Freq.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD2Freq.Location = new System.Drawing.Point(394, 194);
            this.DIMMD2Freq.Name = "DIMMD2Freq";
            this.DIMMD2Freq.Size = new System.Drawing.Size(40, 18);
            this.DIMMD2Freq.TabIndex = 203;
            this.DIMMD2Freq.Text = "3200";
            this.DIMMD2Freq.Visible = false;
            this.DIMMD2Freq.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD2Freq.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC1Size
            // 
            this.DIMMC1Size.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMC1Size.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC1Size.Location = new System.Drawing.Point(87, 135);
            this.DIMMC1Size.Name = "DIMMC1Size";
            this.DIMMC1Size.Size = new System.Drawing.Size(52, 19);
            this.DIMMC1Size.TabIndex = 181;
            this.DIMMC1Size.Text = "8GB";
            this.DIMMC1Size.Visible = false;
            this.DIMMC1Size.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC1Size.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD2XMP2
            // 
            this.DIMMD2XMP2.AutoSize = true;
            this.DIMMD2XMP2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMD2XMP2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD2XMP2.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD2XMP2.Location = new System.Drawing.Point(494, 194);
            this.DIMMD2XMP2.Name = "DIMMD2XMP2";
            this.DIMMD2XMP2.Size = new System.Drawing.Size(40, 18);
            this.DIMMD2XMP2.TabIndex = 202;
            this.DIMMD2XMP2.Text = "3200";
            this.DIMMD2XMP2.Visible = false;
            this.DIMMD2XMP2.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD2XMP2.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC2Size
            // 
            this.DIMMC2Size.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMC2Size.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC2Size.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC2Size.Location = new System.Drawing.Point(87, 155);
            this.DIMMC2Size.Name = "DIMMC2Size";
            this.DIMMC2Size.Size = new System.Drawing.Size(52, 19);
            this.DIMMC2Size.TabIndex = 183;
            this.DIMMC2Size.Text = "128GB";
            this.DIMMC2Size.Visible = false;
            this.DIMMC2Size.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC2Size.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD2XMP1
            // 
            this.DIMMD2XMP1.AutoSize = true;
            this.DIMMD2XMP1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMD2XMP1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD2XMP1.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD2XMP1.Location = new System.Drawing.Point(444, 194);
            this.DIMMD2XMP1.Name = "DIMMD2XMP1";
            this.DIMMD2XMP1.Size = new System.Drawing.Size(40, 18);
            this.DIMMD2XMP1.TabIndex = 201;
            this.DIMMD2XMP1.Text = "3200";
            this.DIMMD2XMP1.Visible = false;
            this.DIMMD2XMP1.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD2XMP1.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD2Size
            // 
            this.DIMMD2Size.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMD2Size.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD2Size.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD2Size.Location = new System.Drawing.Point(87, 195);
            this.DIMMD2Size.Name = "DIMMD2Size";
            this.DIMMD2Size.Size = new System.Drawing.Size(52, 19);
            this.DIMMD2Size.TabIndex = 182;
            this.DIMMD2Size.Text = "8GB";
            this.DIMMD2Size.Visible = false;
            this.DIMMD2Size.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD2Size.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD1Freq
            // 
            this.DIMMD1Freq.AutoSize = true;
            this.DIMMD1Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMD1Freq.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD1Freq.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD1Freq.Location = new System.Drawing.Point(394, 174);
            this.DIMMD1Freq.Name = "DIMMD1Freq";
            this.DIMMD1Freq.Size = new System.Drawing.Size(40, 18);
            this.DIMMD1Freq.TabIndex = 200;
            this.DIMMD1Freq.Text = "3200";
            this.DIMMD1Freq.Visible = false;
            this.DIMMD1Freq.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD1Freq.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD1Manu
            // 
            this.DIMMD1Manu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMD1Manu.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD1Manu.Location = new System.Drawing.Point(141, 175);
            this.DIMMD1Manu.Name = "DIMMD1Manu";
            this.DIMMD1Manu.Size = new System.Drawing.Size(83, 19);
            this.DIMMD1Manu.TabIndex = 184;
            this.DIMMD1Manu.Text = "Manufacturer";
            this.DIMMD1Manu.Visible = false;
            this.DIMMD1Manu.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD1Manu.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD1XMP2
            // 
            this.DIMMD1XMP2.AutoSize = true;
            this.DIMMD1XMP2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMD1XMP2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD1XMP2.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD1XMP2.Location = new System.Drawing.Point(494, 174);
            this.DIMMD1XMP2.Name = "DIMMD1XMP2";
            this.DIMMD1XMP2.Size = new System.Drawing.Size(40, 18);
            this.DIMMD1XMP2.TabIndex = 199;
            this.DIMMD1XMP2.Text = "3200";
            this.DIMMD1XMP2.Visible = false;
            this.DIMMD1XMP2.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD1XMP2.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC1Manu
            // 
            this.DIMMC1Manu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMC1Manu.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC1Manu.Location = new System.Drawing.Point(141, 135);
            this.DIMMC1Manu.Name = "DIMMC1Manu";
            this.DIMMC1Manu.Size = new System.Drawing.Size(83, 19);
            this.DIMMC1Manu.TabIndex = 185;
            this.DIMMC1Manu.Text = "Manufacturer";
            this.DIMMC1Manu.Visible = false;
            this.DIMMC1Manu.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC1Manu.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD1XMP1
            // 
            this.DIMMD1XMP1.AutoSize = true;
            this.DIMMD1XMP1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMD1XMP1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD1XMP1.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD1XMP1.Location = new System.Drawing.Point(444, 174);
            this.DIMMD1XMP1.Name = "DIMMD1XMP1";
            this.DIMMD1XMP1.Size = new System.Drawing.Size(40, 18);
            this.DIMMD1XMP1.TabIndex = 198;
            this.DIMMD1XMP1.Text = "3200";
            this.DIMMD1XMP1.Visible = false;
            this.DIMMD1XMP1.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD1XMP1.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC2Manu
            // 
            this.DIMMC2Manu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMC2Manu.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC2Manu.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC2Manu.Location = new System.Drawing.Point(141, 155);
            this.DIMMC2Manu.Name = "DIMMC2Manu";
            this.DIMMC2Manu.Size = new System.Drawing.Size(83, 19);
            this.DIMMC2Manu.TabIndex = 187;
            this.DIMMC2Manu.Text = "Manufacturer";
            this.DIMMC2Manu.Visible = false;
            this.DIMMC2Manu.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC2Manu.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC2Freq
            // 
            this.DIMMC2Freq.AutoSize = true;
            this.DIMMC2Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMC2Freq.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC2Freq.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC2Freq.Location = new System.Drawing.Point(394, 154);
            this.DIMMC2Freq.Name = "DIMMC2Freq";
            this.DIMMC2Freq.Size = new System.Drawing.Size(40, 18);
            this.DIMMC2Freq.TabIndex = 197;
            this.DIMMC2Freq.Text = "3200";
            this.DIMMC2Freq.Visible = false;
            this.DIMMC2Freq.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC2Freq.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD2Manu
            // 
            this.DIMMD2Manu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMD2Manu.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD2Manu.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD2Manu.Location = new System.Drawing.Point(141, 195);
            this.DIMMD2Manu.Name = "DIMMD2Manu";
            this.DIMMD2Manu.Size = new System.Drawing.Size(83, 19);
            this.DIMMD2Manu.TabIndex = 186;
            this.DIMMD2Manu.Text = "Manufacturer";
            this.DIMMD2Manu.Visible = false;
            this.DIMMD2Manu.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD2Manu.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC2XMP2
            // 
            this.DIMMC2XMP2.AutoSize = true;
            this.DIMMC2XMP2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMC2XMP2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC2XMP2.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC2XMP2.Location = new System.Drawing.Point(494, 154);
            this.DIMMC2XMP2.Name = "DIMMC2XMP2";
            this.DIMMC2XMP2.Size = new System.Drawing.Size(40, 18);
            this.DIMMC2XMP2.TabIndex = 196;
            this.DIMMC2XMP2.Text = "3200";
            this.DIMMC2XMP2.Visible = false;
            this.DIMMC2XMP2.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC2XMP2.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC1PartNo
            // 
            this.DIMMC1PartNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMC1PartNo.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC1PartNo.Location = new System.Drawing.Point(230, 135);
            this.DIMMC1PartNo.Name = "DIMMC1PartNo";
            this.DIMMC1PartNo.Size = new System.Drawing.Size(150, 19);
            this.DIMMC1PartNo.TabIndex = 188;
            this.DIMMC1PartNo.Text = "AAAAAAAAAAAAAAAAAAAB";
            this.DIMMC1PartNo.Visible = false;
            this.DIMMC1PartNo.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC1PartNo.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC2XMP1
            // 
            this.DIMMC2XMP1.AutoSize = true;
            this.DIMMC2XMP1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMC2XMP1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC2XMP1.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC2XMP1.Location = new System.Drawing.Point(444, 154);
            this.DIMMC2XMP1.Name = "DIMMC2XMP1";
            this.DIMMC2XMP1.Size = new System.Drawing.Size(40, 18);
            this.DIMMC2XMP1.TabIndex = 195;
            this.DIMMC2XMP1.Text = "3200";
            this.DIMMC2XMP1.Visible = false;
            this.DIMMC2XMP1.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC2XMP1.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC1XMP1
            // 
            this.DIMMC1XMP1.AutoSize = true;
            this.DIMMC1XMP1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMC1XMP1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC1XMP1.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC1XMP1.Location = new System.Drawing.Point(444, 134);
            this.DIMMC1XMP1.Name = "DIMMC1XMP1";
            this.DIMMC1XMP1.Size = new System.Drawing.Size(40, 18);
            this.DIMMC1XMP1.TabIndex = 189;
            this.DIMMC1XMP1.Text = "3200";
            this.DIMMC1XMP1.Visible = false;
            this.DIMMC1XMP1.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC1XMP1.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD2PartNo
            // 
            this.DIMMD2PartNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMD2PartNo.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD2PartNo.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMD2PartNo.Location = new System.Drawing.Point(230, 195);
            this.DIMMD2PartNo.Name = "DIMMD2PartNo";
            this.DIMMD2PartNo.Size = new System.Drawing.Size(150, 19);
            this.DIMMD2PartNo.TabIndex = 194;
            this.DIMMD2PartNo.Text = "AAAAAAAAAAAAAAAAAAAB";
            this.DIMMD2PartNo.Visible = false;
            this.DIMMD2PartNo.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD2PartNo.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC1XMP2
            // 
            this.DIMMC1XMP2.AutoSize = true;
            this.DIMMC1XMP2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMC1XMP2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC1XMP2.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC1XMP2.Location = new System.Drawing.Point(494, 134);
            this.DIMMC1XMP2.Name = "DIMMC1XMP2";
            this.DIMMC1XMP2.Size = new System.Drawing.Size(40, 18);
            this.DIMMC1XMP2.TabIndex = 190;
            this.DIMMC1XMP2.Text = "3200";
            this.DIMMC1XMP2.Visible = false;
            this.DIMMC1XMP2.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC1XMP2.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMD1PartNo
            // 
            this.DIMMD1PartNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMD1PartNo.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMD1PartNo.Location = new System.Drawing.Point(230, 175);
            this.DIMMD1PartNo.Name = "DIMMD1PartNo";
            this.DIMMD1PartNo.Size = new System.Drawing.Size(150, 19);
            this.DIMMD1PartNo.TabIndex = 193;
            this.DIMMD1PartNo.Text = "AAAAAAAAAAAAAAAAAAAB";
            this.DIMMD1PartNo.Visible = false;
            this.DIMMD1PartNo.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMD1PartNo.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC1Freq
            // 
            this.DIMMC1Freq.AutoSize = true;
            this.DIMMC1Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMC1Freq.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC1Freq.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC1Freq.Location = new System.Drawing.Point(394, 134);
            this.DIMMC1Freq.Name = "DIMMC1Freq";
            this.DIMMC1Freq.Size = new System.Drawing.Size(40, 18);
            this.DIMMC1Freq.TabIndex = 191;
            this.DIMMC1Freq.Text = "3200";
            this.DIMMC1Freq.Visible = false;
            this.DIMMC1Freq.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC1Freq.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMC2PartNo
            // 
            this.DIMMC2PartNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMC2PartNo.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMC2PartNo.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMC2PartNo.Location = new System.Drawing.Point(230, 155);
            this.DIMMC2PartNo.Name = "DIMMC2PartNo";
            this.DIMMC2PartNo.Size = new System.Drawing.Size(150, 19);
            this.DIMMC2PartNo.TabIndex = 192;
            this.DIMMC2PartNo.Text = "AAAAAAAAAAAAAAAAAAAB";
            this.DIMMC2PartNo.Visible = false;
            this.DIMMC2PartNo.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMC2PartNo.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // PNLabel
            // 
            this.PNLabel.BackColor = System.Drawing.Color.Transparent;
            this.PNLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PNLabel.ForeColor = System.Drawing.Color.LightGray;
            this.PNLabel.Location = new System.Drawing.Point(230, 22);
            this.PNLabel.Name = "PNLabel";
            this.PNLabel.Size = new System.Drawing.Size(150, 19);
            this.PNLabel.TabIndex = 174;
            this.PNLabel.Text = "Part Number";
            // 
            // Tag_Str
            // 
            this.Tag_Str.AutoSize = true;
            this.Tag_Str.BackColor = System.Drawing.Color.Transparent;
            this.Tag_Str.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Tag_Str.Location = new System.Drawing.Point(68, 4);
            this.Tag_Str.Name = "Tag_Str";
            this.Tag_Str.Size = new System.Drawing.Size(78, 15);
            this.Tag_Str.TabIndex = 175;
            this.Tag_Str.Text = "A0, DRAM IC:";
            this.Tag_Str.Visible = false;
            // 
            // DIMMA1Label
            // 
            this.DIMMA1Label.AutoSize = true;
            this.DIMMA1Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMA1Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA1Label.ForeColor = System.Drawing.Color.White;
            this.DIMMA1Label.Location = new System.Drawing.Point(12, 46);
            this.DIMMA1Label.Name = "DIMMA1Label";
            this.DIMMA1Label.Size = new System.Drawing.Size(68, 19);
            this.DIMMA1Label.TabIndex = 137;
            this.DIMMA1Label.Text = "DIMMA1";
            this.DIMMA1Label.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA1Label.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA2Label
            // 
            this.DIMMA2Label.AutoSize = true;
            this.DIMMA2Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMA2Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA2Label.ForeColor = System.Drawing.Color.White;
            this.DIMMA2Label.Location = new System.Drawing.Point(12, 66);
            this.DIMMA2Label.Name = "DIMMA2Label";
            this.DIMMA2Label.Size = new System.Drawing.Size(68, 19);
            this.DIMMA2Label.TabIndex = 138;
            this.DIMMA2Label.Text = "DIMMA2";
            this.DIMMA2Label.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA2Label.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // ManufacturerLabel
            // 
            this.ManufacturerLabel.AutoSize = true;
            this.ManufacturerLabel.BackColor = System.Drawing.Color.Transparent;
            this.ManufacturerLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ManufacturerLabel.ForeColor = System.Drawing.Color.LightGray;
            this.ManufacturerLabel.Location = new System.Drawing.Point(134, 22);
            this.ManufacturerLabel.Name = "ManufacturerLabel";
            this.ManufacturerLabel.Size = new System.Drawing.Size(100, 19);
            this.ManufacturerLabel.TabIndex = 173;
            this.ManufacturerLabel.Text = "Manufacturer";
            // 
            // DIMMB1Label
            // 
            this.DIMMB1Label.AutoSize = true;
            this.DIMMB1Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMB1Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB1Label.ForeColor = System.Drawing.Color.White;
            this.DIMMB1Label.Location = new System.Drawing.Point(12, 86);
            this.DIMMB1Label.Name = "DIMMB1Label";
            this.DIMMB1Label.Size = new System.Drawing.Size(68, 19);
            this.DIMMB1Label.TabIndex = 139;
            this.DIMMB1Label.Text = "DIMMB1";
            this.DIMMB1Label.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB1Label.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // SizeLabel
            // 
            this.SizeLabel.AutoSize = true;
            this.SizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.SizeLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SizeLabel.ForeColor = System.Drawing.Color.LightGray;
            this.SizeLabel.Location = new System.Drawing.Point(87, 22);
            this.SizeLabel.Name = "SizeLabel";
            this.SizeLabel.Size = new System.Drawing.Size(34, 19);
            this.SizeLabel.TabIndex = 172;
            this.SizeLabel.Text = "Size";
            // 
            // DIMMB2Label
            // 
            this.DIMMB2Label.AutoSize = true;
            this.DIMMB2Label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMB2Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB2Label.ForeColor = System.Drawing.Color.White;
            this.DIMMB2Label.Location = new System.Drawing.Point(12, 106);
            this.DIMMB2Label.Name = "DIMMB2Label";
            this.DIMMB2Label.Size = new System.Drawing.Size(68, 19);
            this.DIMMB2Label.TabIndex = 140;
            this.DIMMB2Label.Text = "DIMMB2";
            this.DIMMB2Label.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB2Label.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // SlotLabel
            // 
            this.SlotLabel.AutoSize = true;
            this.SlotLabel.BackColor = System.Drawing.Color.Transparent;
            this.SlotLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SlotLabel.ForeColor = System.Drawing.Color.LightGray;
            this.SlotLabel.Location = new System.Drawing.Point(12, 22);
            this.SlotLabel.Name = "SlotLabel";
            this.SlotLabel.Size = new System.Drawing.Size(33, 19);
            this.SlotLabel.TabIndex = 171;
            this.SlotLabel.Text = "Slot";
            // 
            // DIMMB1Size
            // 
            this.DIMMB1Size.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMB1Size.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB1Size.Location = new System.Drawing.Point(87, 86);
            this.DIMMB1Size.Name = "DIMMB1Size";
            this.DIMMB1Size.Size = new System.Drawing.Size(52, 19);
            this.DIMMB1Size.TabIndex = 141;
            this.DIMMB1Size.Text = "8GB";
            this.DIMMB1Size.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB1Size.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB2Freq
            // 
            this.DIMMB2Freq.AutoSize = true;
            this.DIMMB2Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMB2Freq.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB2Freq.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB2Freq.Location = new System.Drawing.Point(394, 105);
            this.DIMMB2Freq.Name = "DIMMB2Freq";
            this.DIMMB2Freq.Size = new System.Drawing.Size(40, 18);
            this.DIMMB2Freq.TabIndex = 170;
            this.DIMMB2Freq.Text = "3200";
            this.DIMMB2Freq.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB2Freq.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA1Size
            // 
            this.DIMMA1Size.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMA1Size.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA1Size.Location = new System.Drawing.Point(87, 46);
            this.DIMMA1Size.Name = "DIMMA1Size";
            this.DIMMA1Size.Size = new System.Drawing.Size(52, 19);
            this.DIMMA1Size.TabIndex = 142;
            this.DIMMA1Size.Text = "8GB";
            this.DIMMA1Size.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA1Size.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB2XMP2
            // 
            this.DIMMB2XMP2.AutoSize = true;
            this.DIMMB2XMP2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMB2XMP2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB2XMP2.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB2XMP2.Location = new System.Drawing.Point(494, 105);
            this.DIMMB2XMP2.Name = "DIMMB2XMP2";
            this.DIMMB2XMP2.Size = new System.Drawing.Size(40, 18);
            this.DIMMB2XMP2.TabIndex = 169;
            this.DIMMB2XMP2.Text = "3200";
            this.DIMMB2XMP2.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB2XMP2.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA2Size
            // 
            this.DIMMA2Size.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMA2Size.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA2Size.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA2Size.Location = new System.Drawing.Point(87, 66);
            this.DIMMA2Size.Name = "DIMMA2Size";
            this.DIMMA2Size.Size = new System.Drawing.Size(52, 19);
            this.DIMMA2Size.TabIndex = 144;
            this.DIMMA2Size.Text = "128GB";
            this.DIMMA2Size.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA2Size.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB2XMP1
            // 
            this.DIMMB2XMP1.AutoSize = true;
            this.DIMMB2XMP1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMB2XMP1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB2XMP1.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB2XMP1.Location = new System.Drawing.Point(444, 105);
            this.DIMMB2XMP1.Name = "DIMMB2XMP1";
            this.DIMMB2XMP1.Size = new System.Drawing.Size(40, 18);
            this.DIMMB2XMP1.TabIndex = 168;
            this.DIMMB2XMP1.Text = "3200";
            this.DIMMB2XMP1.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB2XMP1.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB2Size
            // 
            this.DIMMB2Size.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMB2Size.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB2Size.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB2Size.Location = new System.Drawing.Point(87, 106);
            this.DIMMB2Size.Name = "DIMMB2Size";
            this.DIMMB2Size.Size = new System.Drawing.Size(52, 19);
            this.DIMMB2Size.TabIndex = 143;
            this.DIMMB2Size.Text = "8GB";
            this.DIMMB2Size.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB2Size.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB1Freq
            // 
            this.DIMMB1Freq.AutoSize = true;
            this.DIMMB1Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMB1Freq.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB1Freq.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB1Freq.Location = new System.Drawing.Point(394, 85);
            this.DIMMB1Freq.Name = "DIMMB1Freq";
            this.DIMMB1Freq.Size = new System.Drawing.Size(40, 18);
            this.DIMMB1Freq.TabIndex = 167;
            this.DIMMB1Freq.Text = "3200";
            this.DIMMB1Freq.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB1Freq.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB1Manu
            // 
            this.DIMMB1Manu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMB1Manu.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB1Manu.Location = new System.Drawing.Point(141, 86);
            this.DIMMB1Manu.Name = "DIMMB1Manu";
            this.DIMMB1Manu.Size = new System.Drawing.Size(83, 19);
            this.DIMMB1Manu.TabIndex = 145;
            this.DIMMB1Manu.Text = "Manufacturer";
            this.DIMMB1Manu.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB1Manu.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB1XMP2
            // 
            this.DIMMB1XMP2.AutoSize = true;
            this.DIMMB1XMP2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMB1XMP2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB1XMP2.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB1XMP2.Location = new System.Drawing.Point(494, 85);
            this.DIMMB1XMP2.Name = "DIMMB1XMP2";
            this.DIMMB1XMP2.Size = new System.Drawing.Size(40, 18);
            this.DIMMB1XMP2.TabIndex = 166;
            this.DIMMB1XMP2.Text = "3200";
            this.DIMMB1XMP2.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB1XMP2.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA1Manu
            // 
            this.DIMMA1Manu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMA1Manu.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA1Manu.Location = new System.Drawing.Point(141, 46);
            this.DIMMA1Manu.Name = "DIMMA1Manu";
            this.DIMMA1Manu.Size = new System.Drawing.Size(83, 19);
            this.DIMMA1Manu.TabIndex = 146;
            this.DIMMA1Manu.Text = "Manufacturer";
            this.DIMMA1Manu.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA1Manu.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB1XMP1
            // 
            this.DIMMB1XMP1.AutoSize = true;
            this.DIMMB1XMP1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMB1XMP1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB1XMP1.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB1XMP1.Location = new System.Drawing.Point(444, 85);
            this.DIMMB1XMP1.Name = "DIMMB1XMP1";
            this.DIMMB1XMP1.Size = new System.Drawing.Size(40, 18);
            this.DIMMB1XMP1.TabIndex = 165;
            this.DIMMB1XMP1.Text = "3200";
            this.DIMMB1XMP1.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB1XMP1.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA2Manu
            // 
            this.DIMMA2Manu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMA2Manu.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA2Manu.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA2Manu.Location = new System.Drawing.Point(141, 66);
            this.DIMMA2Manu.Name = "DIMMA2Manu";
            this.DIMMA2Manu.Size = new System.Drawing.Size(83, 19);
            this.DIMMA2Manu.TabIndex = 148;
            this.DIMMA2Manu.Text = "Manufacturer";
            this.DIMMA2Manu.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA2Manu.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA2Freq
            // 
            this.DIMMA2Freq.AutoSize = true;
            this.DIMMA2Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMA2Freq.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA2Freq.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA2Freq.Location = new System.Drawing.Point(394, 65);
            this.DIMMA2Freq.Name = "DIMMA2Freq";
            this.DIMMA2Freq.Size = new System.Drawing.Size(40, 18);
            this.DIMMA2Freq.TabIndex = 164;
            this.DIMMA2Freq.Text = "3200";
            this.DIMMA2Freq.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA2Freq.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB2Manu
            // 
            this.DIMMB2Manu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMB2Manu.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB2Manu.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB2Manu.Location = new System.Drawing.Point(141, 106);
            this.DIMMB2Manu.Name = "DIMMB2Manu";
            this.DIMMB2Manu.Size = new System.Drawing.Size(83, 19);
            this.DIMMB2Manu.TabIndex = 147;
            this.DIMMB2Manu.Text = "Manufacturer";
            this.DIMMB2Manu.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB2Manu.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA2XMP2
            // 
            this.DIMMA2XMP2.AutoSize = true;
            this.DIMMA2XMP2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMA2XMP2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA2XMP2.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA2XMP2.Location = new System.Drawing.Point(494, 65);
            this.DIMMA2XMP2.Name = "DIMMA2XMP2";
            this.DIMMA2XMP2.Size = new System.Drawing.Size(40, 18);
            this.DIMMA2XMP2.TabIndex = 163;
            this.DIMMA2XMP2.Text = "3200";
            this.DIMMA2XMP2.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA2XMP2.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA1PartNo
            // 
            this.DIMMA1PartNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMA1PartNo.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA1PartNo.Location = new System.Drawing.Point(230, 46);
            this.DIMMA1PartNo.Name = "DIMMA1PartNo";
            this.DIMMA1PartNo.Size = new System.Drawing.Size(150, 19);
            this.DIMMA1PartNo.TabIndex = 150;
            this.DIMMA1PartNo.Text = "AAAAAAAAAAAAAAAAAAAB";
            this.DIMMA1PartNo.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA1PartNo.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA2XMP1
            // 
            this.DIMMA2XMP1.AutoSize = true;
            this.DIMMA2XMP1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMA2XMP1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA2XMP1.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA2XMP1.Location = new System.Drawing.Point(444, 65);
            this.DIMMA2XMP1.Name = "DIMMA2XMP1";
            this.DIMMA2XMP1.Size = new System.Drawing.Size(40, 18);
            this.DIMMA2XMP1.TabIndex = 162;
            this.DIMMA2XMP1.Text = "3200";
            this.DIMMA2XMP1.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA2XMP1.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA1XMP1
            // 
            this.DIMMA1XMP1.AutoSize = true;
            this.DIMMA1XMP1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMA1XMP1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA1XMP1.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA1XMP1.Location = new System.Drawing.Point(444, 45);
            this.DIMMA1XMP1.Name = "DIMMA1XMP1";
            this.DIMMA1XMP1.Size = new System.Drawing.Size(40, 18);
            this.DIMMA1XMP1.TabIndex = 153;
            this.DIMMA1XMP1.Text = "3200";
            this.DIMMA1XMP1.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA1XMP1.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB2PartNo
            // 
            this.DIMMB2PartNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMB2PartNo.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB2PartNo.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMB2PartNo.Location = new System.Drawing.Point(230, 106);
            this.DIMMB2PartNo.Name = "DIMMB2PartNo";
            this.DIMMB2PartNo.Size = new System.Drawing.Size(150, 19);
            this.DIMMB2PartNo.TabIndex = 161;
            this.DIMMB2PartNo.Text = "AAAAAAAAAAAAAAAAAAAB";
            this.DIMMB2PartNo.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB2PartNo.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA1XMP2
            // 
            this.DIMMA1XMP2.AutoSize = true;
            this.DIMMA1XMP2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMA1XMP2.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA1XMP2.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA1XMP2.Location = new System.Drawing.Point(494, 45);
            this.DIMMA1XMP2.Name = "DIMMA1XMP2";
            this.DIMMA1XMP2.Size = new System.Drawing.Size(40, 18);
            this.DIMMA1XMP2.TabIndex = 154;
            this.DIMMA1XMP2.Text = "3200";
            this.DIMMA1XMP2.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA1XMP2.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMB1PartNo
            // 
            this.DIMMB1PartNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMB1PartNo.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMB1PartNo.Location = new System.Drawing.Point(230, 86);
            this.DIMMB1PartNo.Name = "DIMMB1PartNo";
            this.DIMMB1PartNo.Size = new System.Drawing.Size(150, 19);
            this.DIMMB1PartNo.TabIndex = 160;
            this.DIMMB1PartNo.Text = "AAAAAAAAAAAAAAAAAAAB";
            this.DIMMB1PartNo.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMB1PartNo.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA1Freq
            // 
            this.DIMMA1Freq.AutoSize = true;
            this.DIMMA1Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.DIMMA1Freq.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA1Freq.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA1Freq.Location = new System.Drawing.Point(394, 45);
            this.DIMMA1Freq.Name = "DIMMA1Freq";
            this.DIMMA1Freq.Size = new System.Drawing.Size(40, 18);
            this.DIMMA1Freq.TabIndex = 155;
            this.DIMMA1Freq.Text = "3200";
            this.DIMMA1Freq.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA1Freq.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // DIMMA2PartNo
            // 
            this.DIMMA2PartNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(0)))), ((int)(((byte)(222)))), ((int)(((byte)(0)))));
            this.DIMMA2PartNo.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DIMMA2PartNo.ForeColor = System.Drawing.Color.DarkGray;
            this.DIMMA2PartNo.Location = new System.Drawing.Point(230, 66);
            this.DIMMA2PartNo.Name = "DIMMA2PartNo";
            this.DIMMA2PartNo.Size = new System.Drawing.Size(150, 19);
            this.DIMMA2PartNo.TabIndex = 159;
            this.DIMMA2PartNo.Text = "AAAAAAAAAAAAAAAAAAAB";
            this.DIMMA2PartNo.MouseEnter += new System.EventHandler(this.DIMMtag_MouseEnter);
            this.DIMMA2PartNo.MouseLeave += new System.EventHandler(this.DIMMtag_MouseLeave);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.LightGray;
            this.label10.Location = new System.Drawing.Point(444, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(45, 18);
            this.label10.TabIndex = 156;
            this.label10.Text = "XMP1";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.LightGray;
            this.label8.Location = new System.Drawing.Point(394, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(39, 18);
            this.label8.TabIndex = 158;
            this.label8.Text = "Freq.";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.LightGray;
            this.label9.Location = new System.Drawing.Point(494, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(45, 18);
            this.label9.TabIndex = 157;
            this.label9.Text = "XMP2";
            // 
            // defaultMemoryFrequency
            // 
            this.defaultMemoryFrequency.AutoSize = true;
            this.defaultMemoryFrequency.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.defaultMemoryFrequency.ForeColor = System.Drawing.Color.White;
            this.defaultMemoryFrequency.Location = new System.Drawing.Point(310, 39);
            this.defaultMemoryFrequency.Name = "defaultMemoryFrequency";
            this.defaultMemoryFrequency.Size = new System.Drawing.Size(41, 19);
            this.defaultMemoryFrequency.TabIndex = 136;
            this.defaultMemoryFrequency.Text = "3200";
            // 
            // customtREFI_str
            // 
            this.customtREFI_str.AutoSize = true;
            this.customtREFI_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtREFI_str.Location = new System.Drawing.Point(380, 187);
            this.customtREFI_str.Name = "customtREFI_str";
            this.customtREFI_str.Size = new System.Drawing.Size(17, 19);
            this.customtREFI_str.TabIndex = 135;
            this.customtREFI_str.Text = "5";
            // 
            // XMP2tREFI_str
            // 
            this.XMP2tREFI_str.AutoSize = true;
            this.XMP2tREFI_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tREFI_str.Location = new System.Drawing.Point(503, 187);
            this.XMP2tREFI_str.Name = "XMP2tREFI_str";
            this.XMP2tREFI_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tREFI_str.TabIndex = 134;
            this.XMP2tREFI_str.Text = "5";
            // 
            // XMP1tREFI_str
            // 
            this.XMP1tREFI_str.AutoSize = true;
            this.XMP1tREFI_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tREFI_str.Location = new System.Drawing.Point(442, 187);
            this.XMP1tREFI_str.Name = "XMP1tREFI_str";
            this.XMP1tREFI_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tREFI_str.TabIndex = 133;
            this.XMP1tREFI_str.Text = "5";
            // 
            // deftREFI_str
            // 
            this.deftREFI_str.AutoSize = true;
            this.deftREFI_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftREFI_str.Location = new System.Drawing.Point(321, 187);
            this.deftREFI_str.Name = "deftREFI_str";
            this.deftREFI_str.Size = new System.Drawing.Size(17, 19);
            this.deftREFI_str.TabIndex = 132;
            this.deftREFI_str.Text = "5";
            // 
            // customtCWL_str
            // 
            this.customtCWL_str.AutoSize = true;
            this.customtCWL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtCWL_str.Location = new System.Drawing.Point(380, 137);
            this.customtCWL_str.Name = "customtCWL_str";
            this.customtCWL_str.Size = new System.Drawing.Size(17, 19);
            this.customtCWL_str.TabIndex = 131;
            this.customtCWL_str.Text = "5";
            // 
            // XMP2tCWL_str
            // 
            this.XMP2tCWL_str.AutoSize = true;
            this.XMP2tCWL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tCWL_str.Location = new System.Drawing.Point(503, 137);
            this.XMP2tCWL_str.Name = "XMP2tCWL_str";
            this.XMP2tCWL_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tCWL_str.TabIndex = 130;
            this.XMP2tCWL_str.Text = "5";
            // 
            // XMP1tCWL_str
            // 
            this.XMP1tCWL_str.AutoSize = true;
            this.XMP1tCWL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tCWL_str.Location = new System.Drawing.Point(442, 137);
            this.XMP1tCWL_str.Name = "XMP1tCWL_str";
            this.XMP1tCWL_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tCWL_str.TabIndex = 129;
            this.XMP1tCWL_str.Text = "5";
            // 
            // deftCWL_str
            // 
            this.deftCWL_str.AutoSize = true;
            this.deftCWL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftCWL_str.Location = new System.Drawing.Point(321, 137);
            this.deftCWL_str.Name = "deftCWL_str";
            this.deftCWL_str.Size = new System.Drawing.Size(17, 19);
            this.deftCWL_str.TabIndex = 128;
            this.deftCWL_str.Text = "5";
            // 
            // tREFI_str
            // 
            this.tREFI_str.AutoSize = true;
            this.tREFI_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tREFI_str.Location = new System.Drawing.Point(95, 187);
            this.tREFI_str.Name = "tREFI_str";
            this.tREFI_str.Size = new System.Drawing.Size(17, 19);
            this.tREFI_str.TabIndex = 126;
            this.tREFI_str.Text = "5";
            // 
            // tREFI_Label
            // 
            this.tREFI_Label.AutoSize = true;
            this.tREFI_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tREFI_Label.ForeColor = System.Drawing.Color.White;
            this.tREFI_Label.Location = new System.Drawing.Point(16, 187);
            this.tREFI_Label.Name = "tREFI_Label";
            this.tREFI_Label.Size = new System.Drawing.Size(42, 19);
            this.tREFI_Label.TabIndex = 125;
            this.tREFI_Label.Text = "tREFI";
            // 
            // tREFI_Box
            // 
            this.tREFI_Box.BackColor = System.Drawing.Color.Black;
            this.tREFI_Box.BorderColor = System.Drawing.Color.Black;
            this.tREFI_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tREFI_Box.ButtonColor = System.Drawing.Color.Green;
            this.tREFI_Box.ColorSystem = System.Drawing.Color.Green;
            this.tREFI_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tREFI_Box.DropDownHeight = 88;
            this.tREFI_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tREFI_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tREFI_Box.ForeColor = System.Drawing.Color.White;
            this.tREFI_Box.FormattingEnabled = true;
            this.tREFI_Box.IntegralHeight = false;
            this.tREFI_Box.Location = new System.Drawing.Point(166, 186);
            this.tREFI_Box.Name = "tREFI_Box";
            this.tREFI_Box.Size = new System.Drawing.Size(62, 24);
            this.tREFI_Box.TabIndex = 56;
            this.tREFI_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tREFI_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tREFI_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tREFI_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // tCWL_Label
            // 
            this.tCWL_Label.AutoSize = true;
            this.tCWL_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCWL_Label.ForeColor = System.Drawing.Color.White;
            this.tCWL_Label.Location = new System.Drawing.Point(16, 137);
            this.tCWL_Label.Name = "tCWL_Label";
            this.tCWL_Label.Size = new System.Drawing.Size(44, 19);
            this.tCWL_Label.TabIndex = 122;
            this.tCWL_Label.Text = "tCWL";
            // 
            // tCWL_str
            // 
            this.tCWL_str.AutoSize = true;
            this.tCWL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCWL_str.Location = new System.Drawing.Point(95, 137);
            this.tCWL_str.Name = "tCWL_str";
            this.tCWL_str.Size = new System.Drawing.Size(17, 19);
            this.tCWL_str.TabIndex = 123;
            this.tCWL_str.Text = "5";
            // 
            // tCWL_Box
            // 
            this.tCWL_Box.BackColor = System.Drawing.Color.Black;
            this.tCWL_Box.BorderColor = System.Drawing.Color.Black;
            this.tCWL_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tCWL_Box.ButtonColor = System.Drawing.Color.Green;
            this.tCWL_Box.ColorSystem = System.Drawing.Color.Green;
            this.tCWL_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tCWL_Box.DropDownHeight = 88;
            this.tCWL_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tCWL_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCWL_Box.ForeColor = System.Drawing.Color.White;
            this.tCWL_Box.FormattingEnabled = true;
            this.tCWL_Box.IntegralHeight = false;
            this.tCWL_Box.Location = new System.Drawing.Point(166, 136);
            this.tCWL_Box.Name = "tCWL_Box";
            this.tCWL_Box.Size = new System.Drawing.Size(62, 24);
            this.tCWL_Box.TabIndex = 54;
            this.tCWL_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tCWL_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tCWL_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tCWL_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // XMP2
            // 
            this.XMP2.AutoSize = true;
            this.XMP2.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2.ForeColor = System.Drawing.Color.White;
            this.XMP2.Location = new System.Drawing.Point(493, 39);
            this.XMP2.Name = "XMP2";
            this.XMP2.Size = new System.Drawing.Size(41, 19);
            this.XMP2.TabIndex = 121;
            this.XMP2.Text = "3200";
            // 
            // XMP1
            // 
            this.XMP1.AutoSize = true;
            this.XMP1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1.ForeColor = System.Drawing.Color.White;
            this.XMP1.Location = new System.Drawing.Point(432, 39);
            this.XMP1.Name = "XMP1";
            this.XMP1.Size = new System.Drawing.Size(41, 19);
            this.XMP1.TabIndex = 120;
            this.XMP1.Text = "3200";
            // 
            // MemoryMultiplier_Box
            // 
            this.MemoryMultiplier_Box.BackColor = System.Drawing.Color.Black;
            this.MemoryMultiplier_Box.BorderColor = System.Drawing.Color.Black;
            this.MemoryMultiplier_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.MemoryMultiplier_Box.ButtonColor = System.Drawing.Color.Green;
            this.MemoryMultiplier_Box.ColorSystem = System.Drawing.Color.Green;
            this.MemoryMultiplier_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.MemoryMultiplier_Box.DropDownHeight = 88;
            this.MemoryMultiplier_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MemoryMultiplier_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MemoryMultiplier_Box.ForeColor = System.Drawing.Color.White;
            this.MemoryMultiplier_Box.FormattingEnabled = true;
            this.MemoryMultiplier_Box.IntegralHeight = false;
            this.MemoryMultiplier_Box.Location = new System.Drawing.Point(166, 36);
            this.MemoryMultiplier_Box.Name = "MemoryMultiplier_Box";
            this.MemoryMultiplier_Box.Size = new System.Drawing.Size(110, 24);
            this.MemoryMultiplier_Box.TabIndex = 50;
            this.MemoryMultiplier_Box.Tag = "";
            this.MemoryMultiplier_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.MemoryMultiplier_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.MemoryMultiplier_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.MemoryMultiplier_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // MemoryMultiplier_Label
            // 
            this.MemoryMultiplier_Label.AutoSize = true;
            this.MemoryMultiplier_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MemoryMultiplier_Label.ForeColor = System.Drawing.Color.White;
            this.MemoryMultiplier_Label.Location = new System.Drawing.Point(16, 37);
            this.MemoryMultiplier_Label.Name = "MemoryMultiplier_Label";
            this.MemoryMultiplier_Label.Size = new System.Drawing.Size(136, 19);
            this.MemoryMultiplier_Label.TabIndex = 115;
            this.MemoryMultiplier_Label.Text = "Memory Frequency";
            // 
            // customtRCD_str
            // 
            this.customtRCD_str.AutoSize = true;
            this.customtRCD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtRCD_str.Location = new System.Drawing.Point(380, 87);
            this.customtRCD_str.Name = "customtRCD_str";
            this.customtRCD_str.Size = new System.Drawing.Size(17, 19);
            this.customtRCD_str.TabIndex = 114;
            this.customtRCD_str.Text = "5";
            // 
            // customtFAW_str
            // 
            this.customtFAW_str.AutoSize = true;
            this.customtFAW_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtFAW_str.Location = new System.Drawing.Point(380, 162);
            this.customtFAW_str.Name = "customtFAW_str";
            this.customtFAW_str.Size = new System.Drawing.Size(17, 19);
            this.customtFAW_str.TabIndex = 113;
            this.customtFAW_str.Text = "5";
            // 
            // customtRTP_str
            // 
            this.customtRTP_str.AutoSize = true;
            this.customtRTP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtRTP_str.Location = new System.Drawing.Point(380, 262);
            this.customtRTP_str.Name = "customtRTP_str";
            this.customtRTP_str.Size = new System.Drawing.Size(17, 19);
            this.customtRTP_str.TabIndex = 112;
            this.customtRTP_str.Text = "5";
            // 
            // customtWTR_str
            // 
            this.customtWTR_str.AutoSize = true;
            this.customtWTR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtWTR_str.Location = new System.Drawing.Point(380, 312);
            this.customtWTR_str.Name = "customtWTR_str";
            this.customtWTR_str.Size = new System.Drawing.Size(17, 19);
            this.customtWTR_str.TabIndex = 111;
            this.customtWTR_str.Text = "5";
            // 
            // customtRRD_str
            // 
            this.customtRRD_str.AutoSize = true;
            this.customtRRD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtRRD_str.Location = new System.Drawing.Point(380, 237);
            this.customtRRD_str.Name = "customtRRD_str";
            this.customtRRD_str.Size = new System.Drawing.Size(17, 19);
            this.customtRRD_str.TabIndex = 110;
            this.customtRRD_str.Text = "5";
            // 
            // customtRFC_str
            // 
            this.customtRFC_str.AutoSize = true;
            this.customtRFC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtRFC_str.Location = new System.Drawing.Point(380, 212);
            this.customtRFC_str.Name = "customtRFC_str";
            this.customtRFC_str.Size = new System.Drawing.Size(17, 19);
            this.customtRFC_str.TabIndex = 109;
            this.customtRFC_str.Text = "5";
            // 
            // customtWR_str
            // 
            this.customtWR_str.AutoSize = true;
            this.customtWR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtWR_str.Location = new System.Drawing.Point(380, 287);
            this.customtWR_str.Name = "customtWR_str";
            this.customtWR_str.Size = new System.Drawing.Size(17, 19);
            this.customtWR_str.TabIndex = 108;
            this.customtWR_str.Text = "5";
            // 
            // tCL_Label
            // 
            this.tCL_Label.AutoSize = true;
            this.tCL_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCL_Label.ForeColor = System.Drawing.Color.White;
            this.tCL_Label.Location = new System.Drawing.Point(16, 62);
            this.tCL_Label.Name = "tCL_Label";
            this.tCL_Label.Size = new System.Drawing.Size(30, 19);
            this.tCL_Label.TabIndex = 1;
            this.tCL_Label.Text = "tCL";
            // 
            // customtRAS_str
            // 
            this.customtRAS_str.AutoSize = true;
            this.customtRAS_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtRAS_str.Location = new System.Drawing.Point(380, 112);
            this.customtRAS_str.Name = "customtRAS_str";
            this.customtRAS_str.Size = new System.Drawing.Size(17, 19);
            this.customtRAS_str.TabIndex = 107;
            this.customtRAS_str.Text = "5";
            // 
            // tWTR_str
            // 
            this.tWTR_str.AutoSize = true;
            this.tWTR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tWTR_str.Location = new System.Drawing.Point(95, 312);
            this.tWTR_str.Name = "tWTR_str";
            this.tWTR_str.Size = new System.Drawing.Size(17, 19);
            this.tWTR_str.TabIndex = 42;
            this.tWTR_str.Text = "5";
            // 
            // tRTP_Label
            // 
            this.tRTP_Label.AutoSize = true;
            this.tRTP_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRTP_Label.ForeColor = System.Drawing.Color.White;
            this.tRTP_Label.Location = new System.Drawing.Point(16, 262);
            this.tRTP_Label.Name = "tRTP_Label";
            this.tRTP_Label.Size = new System.Drawing.Size(39, 19);
            this.tRTP_Label.TabIndex = 44;
            this.tRTP_Label.Text = "tRTP";
            // 
            // customtCL_str
            // 
            this.customtCL_str.AutoSize = true;
            this.customtCL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customtCL_str.Location = new System.Drawing.Point(380, 62);
            this.customtCL_str.Name = "customtCL_str";
            this.customtCL_str.Size = new System.Drawing.Size(17, 19);
            this.customtCL_str.TabIndex = 105;
            this.customtCL_str.Text = "5";
            // 
            // tWTR_Label
            // 
            this.tWTR_Label.AutoSize = true;
            this.tWTR_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tWTR_Label.ForeColor = System.Drawing.Color.White;
            this.tWTR_Label.Location = new System.Drawing.Point(16, 312);
            this.tWTR_Label.Name = "tWTR_Label";
            this.tWTR_Label.Size = new System.Drawing.Size(45, 19);
            this.tWTR_Label.TabIndex = 41;
            this.tWTR_Label.Text = "tWTR";
            // 
            // XMP2tRCD_str
            // 
            this.XMP2tRCD_str.AutoSize = true;
            this.XMP2tRCD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tRCD_str.Location = new System.Drawing.Point(503, 87);
            this.XMP2tRCD_str.Name = "XMP2tRCD_str";
            this.XMP2tRCD_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tRCD_str.TabIndex = 103;
            this.XMP2tRCD_str.Text = "5";
            // 
            // tRTP_str
            // 
            this.tRTP_str.AutoSize = true;
            this.tRTP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRTP_str.Location = new System.Drawing.Point(95, 262);
            this.tRTP_str.Name = "tRTP_str";
            this.tRTP_str.Size = new System.Drawing.Size(17, 19);
            this.tRTP_str.TabIndex = 45;
            this.tRTP_str.Text = "5";
            // 
            // XMP1tRCD_str
            // 
            this.XMP1tRCD_str.AutoSize = true;
            this.XMP1tRCD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tRCD_str.Location = new System.Drawing.Point(442, 87);
            this.XMP1tRCD_str.Name = "XMP1tRCD_str";
            this.XMP1tRCD_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tRCD_str.TabIndex = 102;
            this.XMP1tRCD_str.Text = "5";
            // 
            // tRRD_str
            // 
            this.tRRD_str.AutoSize = true;
            this.tRRD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRRD_str.Location = new System.Drawing.Point(95, 237);
            this.tRRD_str.Name = "tRRD_str";
            this.tRRD_str.Size = new System.Drawing.Size(17, 19);
            this.tRRD_str.TabIndex = 39;
            this.tRRD_str.Text = "5";
            // 
            // deftRCD_str
            // 
            this.deftRCD_str.AutoSize = true;
            this.deftRCD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftRCD_str.Location = new System.Drawing.Point(321, 87);
            this.deftRCD_str.Name = "deftRCD_str";
            this.deftRCD_str.Size = new System.Drawing.Size(17, 19);
            this.deftRCD_str.TabIndex = 101;
            this.deftRCD_str.Text = "5";
            // 
            // tFAW_Label
            // 
            this.tFAW_Label.AutoSize = true;
            this.tFAW_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tFAW_Label.ForeColor = System.Drawing.Color.White;
            this.tFAW_Label.Location = new System.Drawing.Point(16, 162);
            this.tFAW_Label.Name = "tFAW_Label";
            this.tFAW_Label.Size = new System.Drawing.Size(42, 19);
            this.tFAW_Label.TabIndex = 47;
            this.tFAW_Label.Text = "tFAW";
            // 
            // tRCD_Label
            // 
            this.tRCD_Label.AutoSize = true;
            this.tRCD_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRCD_Label.ForeColor = System.Drawing.Color.White;
            this.tRCD_Label.Location = new System.Drawing.Point(16, 87);
            this.tRCD_Label.Name = "tRCD_Label";
            this.tRCD_Label.Size = new System.Drawing.Size(70, 19);
            this.tRCD_Label.TabIndex = 98;
            this.tRCD_Label.Text = "tRCD/tRP";
            // 
            // tRRD_Label
            // 
            this.tRRD_Label.AutoSize = true;
            this.tRRD_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRRD_Label.ForeColor = System.Drawing.Color.White;
            this.tRRD_Label.Location = new System.Drawing.Point(16, 237);
            this.tRRD_Label.Name = "tRRD_Label";
            this.tRRD_Label.Size = new System.Drawing.Size(42, 19);
            this.tRRD_Label.TabIndex = 38;
            this.tRRD_Label.Text = "tRRD";
            // 
            // tRCD_str
            // 
            this.tRCD_str.AutoSize = true;
            this.tRCD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRCD_str.Location = new System.Drawing.Point(95, 87);
            this.tRCD_str.Name = "tRCD_str";
            this.tRCD_str.Size = new System.Drawing.Size(17, 19);
            this.tRCD_str.TabIndex = 99;
            this.tRCD_str.Text = "5";
            // 
            // tFAW_str
            // 
            this.tFAW_str.AutoSize = true;
            this.tFAW_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tFAW_str.Location = new System.Drawing.Point(95, 162);
            this.tFAW_str.Name = "tFAW_str";
            this.tFAW_str.Size = new System.Drawing.Size(17, 19);
            this.tFAW_str.TabIndex = 48;
            this.tFAW_str.Text = "5";
            // 
            // tRCD_Box
            // 
            this.tRCD_Box.BackColor = System.Drawing.Color.Black;
            this.tRCD_Box.BorderColor = System.Drawing.Color.Black;
            this.tRCD_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tRCD_Box.ButtonColor = System.Drawing.Color.Green;
            this.tRCD_Box.ColorSystem = System.Drawing.Color.Green;
            this.tRCD_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tRCD_Box.DropDownHeight = 88;
            this.tRCD_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tRCD_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRCD_Box.ForeColor = System.Drawing.Color.White;
            this.tRCD_Box.FormattingEnabled = true;
            this.tRCD_Box.IntegralHeight = false;
            this.tRCD_Box.Location = new System.Drawing.Point(166, 86);
            this.tRCD_Box.Name = "tRCD_Box";
            this.tRCD_Box.Size = new System.Drawing.Size(62, 24);
            this.tRCD_Box.TabIndex = 52;
            this.tRCD_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tRCD_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tRCD_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tRCD_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // tRFC_str
            // 
            this.tRFC_str.AutoSize = true;
            this.tRFC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRFC_str.Location = new System.Drawing.Point(95, 212);
            this.tRFC_str.Name = "tRFC_str";
            this.tRFC_str.Size = new System.Drawing.Size(17, 19);
            this.tRFC_str.TabIndex = 36;
            this.tRFC_str.Text = "5";
            // 
            // XMP2tFAW_str
            // 
            this.XMP2tFAW_str.AutoSize = true;
            this.XMP2tFAW_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tFAW_str.Location = new System.Drawing.Point(503, 162);
            this.XMP2tFAW_str.Name = "XMP2tFAW_str";
            this.XMP2tFAW_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tFAW_str.TabIndex = 89;
            this.XMP2tFAW_str.Text = "5";
            // 
            // tCL_Box
            // 
            this.tCL_Box.BackColor = System.Drawing.Color.Black;
            this.tCL_Box.BorderColor = System.Drawing.Color.Black;
            this.tCL_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tCL_Box.ButtonColor = System.Drawing.Color.Green;
            this.tCL_Box.ColorSystem = System.Drawing.Color.Green;
            this.tCL_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tCL_Box.DropDownHeight = 88;
            this.tCL_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tCL_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCL_Box.ForeColor = System.Drawing.Color.White;
            this.tCL_Box.FormattingEnabled = true;
            this.tCL_Box.IntegralHeight = false;
            this.tCL_Box.Location = new System.Drawing.Point(166, 61);
            this.tCL_Box.Name = "tCL_Box";
            this.tCL_Box.Size = new System.Drawing.Size(62, 24);
            this.tCL_Box.TabIndex = 51;
            this.tCL_Box.Tag = "";
            this.tCL_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tCL_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tCL_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tCL_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // XMP2tRTP_str
            // 
            this.XMP2tRTP_str.AutoSize = true;
            this.XMP2tRTP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tRTP_str.Location = new System.Drawing.Point(503, 262);
            this.XMP2tRTP_str.Name = "XMP2tRTP_str";
            this.XMP2tRTP_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tRTP_str.TabIndex = 88;
            this.XMP2tRTP_str.Text = "5";
            // 
            // tRFC_Label
            // 
            this.tRFC_Label.AutoSize = true;
            this.tRFC_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRFC_Label.ForeColor = System.Drawing.Color.White;
            this.tRFC_Label.Location = new System.Drawing.Point(16, 212);
            this.tRFC_Label.Name = "tRFC_Label";
            this.tRFC_Label.Size = new System.Drawing.Size(39, 19);
            this.tRFC_Label.TabIndex = 35;
            this.tRFC_Label.Text = "tRFC";
            // 
            // XMP2tWTR_str
            // 
            this.XMP2tWTR_str.AutoSize = true;
            this.XMP2tWTR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tWTR_str.Location = new System.Drawing.Point(503, 312);
            this.XMP2tWTR_str.Name = "XMP2tWTR_str";
            this.XMP2tWTR_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tWTR_str.TabIndex = 87;
            this.XMP2tWTR_str.Text = "5";
            // 
            // XMP2tRRD_str
            // 
            this.XMP2tRRD_str.AutoSize = true;
            this.XMP2tRRD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tRRD_str.Location = new System.Drawing.Point(503, 237);
            this.XMP2tRRD_str.Name = "XMP2tRRD_str";
            this.XMP2tRRD_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tRRD_str.TabIndex = 86;
            this.XMP2tRRD_str.Text = "5";
            // 
            // tWR_str
            // 
            this.tWR_str.AutoSize = true;
            this.tWR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tWR_str.Location = new System.Drawing.Point(95, 287);
            this.tWR_str.Name = "tWR_str";
            this.tWR_str.Size = new System.Drawing.Size(17, 19);
            this.tWR_str.TabIndex = 33;
            this.tWR_str.Text = "5";
            // 
            // XMP2tRFC_str
            // 
            this.XMP2tRFC_str.AutoSize = true;
            this.XMP2tRFC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tRFC_str.Location = new System.Drawing.Point(503, 212);
            this.XMP2tRFC_str.Name = "XMP2tRFC_str";
            this.XMP2tRFC_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tRFC_str.TabIndex = 85;
            this.XMP2tRFC_str.Text = "5";
            // 
            // tRAS_Box
            // 
            this.tRAS_Box.BackColor = System.Drawing.Color.Black;
            this.tRAS_Box.BorderColor = System.Drawing.Color.Black;
            this.tRAS_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tRAS_Box.ButtonColor = System.Drawing.Color.Green;
            this.tRAS_Box.ColorSystem = System.Drawing.Color.Green;
            this.tRAS_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tRAS_Box.DropDownHeight = 88;
            this.tRAS_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tRAS_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRAS_Box.ForeColor = System.Drawing.Color.White;
            this.tRAS_Box.FormattingEnabled = true;
            this.tRAS_Box.IntegralHeight = false;
            this.tRAS_Box.Location = new System.Drawing.Point(166, 111);
            this.tRAS_Box.Name = "tRAS_Box";
            this.tRAS_Box.Size = new System.Drawing.Size(62, 24);
            this.tRAS_Box.TabIndex = 53;
            this.tRAS_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tRAS_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tRAS_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tRAS_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // XMP2tWR_str
            // 
            this.XMP2tWR_str.AutoSize = true;
            this.XMP2tWR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tWR_str.Location = new System.Drawing.Point(503, 287);
            this.XMP2tWR_str.Name = "XMP2tWR_str";
            this.XMP2tWR_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tWR_str.TabIndex = 84;
            this.XMP2tWR_str.Text = "5";
            // 
            // tWR_Label
            // 
            this.tWR_Label.AutoSize = true;
            this.tWR_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tWR_Label.ForeColor = System.Drawing.Color.White;
            this.tWR_Label.Location = new System.Drawing.Point(16, 287);
            this.tWR_Label.Name = "tWR_Label";
            this.tWR_Label.Size = new System.Drawing.Size(37, 19);
            this.tWR_Label.TabIndex = 32;
            this.tWR_Label.Text = "tWR";
            // 
            // XMP2tRAS_str
            // 
            this.XMP2tRAS_str.AutoSize = true;
            this.XMP2tRAS_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tRAS_str.Location = new System.Drawing.Point(503, 112);
            this.XMP2tRAS_str.Name = "XMP2tRAS_str";
            this.XMP2tRAS_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tRAS_str.TabIndex = 83;
            this.XMP2tRAS_str.Text = "5";
            // 
            // tWR_Box
            // 
            this.tWR_Box.BackColor = System.Drawing.Color.Black;
            this.tWR_Box.BorderColor = System.Drawing.Color.Black;
            this.tWR_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tWR_Box.ButtonColor = System.Drawing.Color.Green;
            this.tWR_Box.ColorSystem = System.Drawing.Color.Green;
            this.tWR_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tWR_Box.DropDownHeight = 88;
            this.tWR_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tWR_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tWR_Box.ForeColor = System.Drawing.Color.White;
            this.tWR_Box.FormattingEnabled = true;
            this.tWR_Box.IntegralHeight = false;
            this.tWR_Box.Location = new System.Drawing.Point(166, 286);
            this.tWR_Box.Name = "tWR_Box";
            this.tWR_Box.Size = new System.Drawing.Size(62, 24);
            this.tWR_Box.TabIndex = 60;
            this.tWR_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tWR_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tWR_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tWR_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // tRAS_str
            // 
            this.tRAS_str.AutoSize = true;
            this.tRAS_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRAS_str.Location = new System.Drawing.Point(95, 112);
            this.tRAS_str.Name = "tRAS_str";
            this.tRAS_str.Size = new System.Drawing.Size(17, 19);
            this.tRAS_str.TabIndex = 30;
            this.tRAS_str.Text = "5";
            // 
            // XMP2tCL_str
            // 
            this.XMP2tCL_str.AutoSize = true;
            this.XMP2tCL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP2tCL_str.Location = new System.Drawing.Point(503, 62);
            this.XMP2tCL_str.Name = "XMP2tCL_str";
            this.XMP2tCL_str.Size = new System.Drawing.Size(17, 19);
            this.XMP2tCL_str.TabIndex = 81;
            this.XMP2tCL_str.Text = "5";
            // 
            // tRFC_Box
            // 
            this.tRFC_Box.BackColor = System.Drawing.Color.Black;
            this.tRFC_Box.BorderColor = System.Drawing.Color.Black;
            this.tRFC_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tRFC_Box.ButtonColor = System.Drawing.Color.Green;
            this.tRFC_Box.ColorSystem = System.Drawing.Color.Green;
            this.tRFC_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tRFC_Box.DropDownHeight = 88;
            this.tRFC_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tRFC_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRFC_Box.ForeColor = System.Drawing.Color.White;
            this.tRFC_Box.FormattingEnabled = true;
            this.tRFC_Box.IntegralHeight = false;
            this.tRFC_Box.Location = new System.Drawing.Point(166, 211);
            this.tRFC_Box.Name = "tRFC_Box";
            this.tRFC_Box.Size = new System.Drawing.Size(62, 24);
            this.tRFC_Box.TabIndex = 57;
            this.tRFC_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tRFC_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tRFC_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tRFC_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // XMP1tFAW_str
            // 
            this.XMP1tFAW_str.AutoSize = true;
            this.XMP1tFAW_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tFAW_str.Location = new System.Drawing.Point(442, 162);
            this.XMP1tFAW_str.Name = "XMP1tFAW_str";
            this.XMP1tFAW_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tFAW_str.TabIndex = 80;
            this.XMP1tFAW_str.Text = "5";
            // 
            // tRAS_Label
            // 
            this.tRAS_Label.AutoSize = true;
            this.tRAS_Label.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRAS_Label.ForeColor = System.Drawing.Color.White;
            this.tRAS_Label.Location = new System.Drawing.Point(16, 112);
            this.tRAS_Label.Name = "tRAS_Label";
            this.tRAS_Label.Size = new System.Drawing.Size(39, 19);
            this.tRAS_Label.TabIndex = 29;
            this.tRAS_Label.Text = "tRAS";
            // 
            // XMP1tRTP_str
            // 
            this.XMP1tRTP_str.AutoSize = true;
            this.XMP1tRTP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tRTP_str.Location = new System.Drawing.Point(442, 262);
            this.XMP1tRTP_str.Name = "XMP1tRTP_str";
            this.XMP1tRTP_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tRTP_str.TabIndex = 79;
            this.XMP1tRTP_str.Text = "5";
            // 
            // tRRD_Box
            // 
            this.tRRD_Box.BackColor = System.Drawing.Color.Black;
            this.tRRD_Box.BorderColor = System.Drawing.Color.Black;
            this.tRRD_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tRRD_Box.ButtonColor = System.Drawing.Color.Green;
            this.tRRD_Box.ColorSystem = System.Drawing.Color.Green;
            this.tRRD_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tRRD_Box.DropDownHeight = 88;
            this.tRRD_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tRRD_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRRD_Box.ForeColor = System.Drawing.Color.White;
            this.tRRD_Box.FormattingEnabled = true;
            this.tRRD_Box.IntegralHeight = false;
            this.tRRD_Box.Location = new System.Drawing.Point(166, 236);
            this.tRRD_Box.Name = "tRRD_Box";
            this.tRRD_Box.Size = new System.Drawing.Size(62, 24);
            this.tRRD_Box.TabIndex = 58;
            this.tRRD_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tRRD_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tRRD_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tRRD_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // XMP1tWTR_str
            // 
            this.XMP1tWTR_str.AutoSize = true;
            this.XMP1tWTR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tWTR_str.Location = new System.Drawing.Point(442, 312);
            this.XMP1tWTR_str.Name = "XMP1tWTR_str";
            this.XMP1tWTR_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tWTR_str.TabIndex = 78;
            this.XMP1tWTR_str.Text = "5";
            // 
            // XMP1tRRD_str
            // 
            this.XMP1tRRD_str.AutoSize = true;
            this.XMP1tRRD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tRRD_str.Location = new System.Drawing.Point(442, 237);
            this.XMP1tRRD_str.Name = "XMP1tRRD_str";
            this.XMP1tRRD_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tRRD_str.TabIndex = 77;
            this.XMP1tRRD_str.Text = "5";
            // 
            // tWTR_Box
            // 
            this.tWTR_Box.BackColor = System.Drawing.Color.Black;
            this.tWTR_Box.BorderColor = System.Drawing.Color.Black;
            this.tWTR_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tWTR_Box.ButtonColor = System.Drawing.Color.Green;
            this.tWTR_Box.ColorSystem = System.Drawing.Color.Green;
            this.tWTR_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tWTR_Box.DropDownHeight = 88;
            this.tWTR_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tWTR_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tWTR_Box.ForeColor = System.Drawing.Color.White;
            this.tWTR_Box.FormattingEnabled = true;
            this.tWTR_Box.IntegralHeight = false;
            this.tWTR_Box.Location = new System.Drawing.Point(166, 311);
            this.tWTR_Box.Name = "tWTR_Box";
            this.tWTR_Box.Size = new System.Drawing.Size(62, 24);
            this.tWTR_Box.TabIndex = 61;
            this.tWTR_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tWTR_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tWTR_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tWTR_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // XMP1tRFC_str
            // 
            this.XMP1tRFC_str.AutoSize = true;
            this.XMP1tRFC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tRFC_str.Location = new System.Drawing.Point(442, 212);
            this.XMP1tRFC_str.Name = "XMP1tRFC_str";
            this.XMP1tRFC_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tRFC_str.TabIndex = 76;
            this.XMP1tRFC_str.Text = "5";
            // 
            // XMP1tWR_str
            // 
            this.XMP1tWR_str.AutoSize = true;
            this.XMP1tWR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tWR_str.Location = new System.Drawing.Point(442, 287);
            this.XMP1tWR_str.Name = "XMP1tWR_str";
            this.XMP1tWR_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tWR_str.TabIndex = 75;
            this.XMP1tWR_str.Text = "5";
            // 
            // tRTP_Box
            // 
            this.tRTP_Box.BackColor = System.Drawing.Color.Black;
            this.tRTP_Box.BorderColor = System.Drawing.Color.Black;
            this.tRTP_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tRTP_Box.ButtonColor = System.Drawing.Color.Green;
            this.tRTP_Box.ColorSystem = System.Drawing.Color.Green;
            this.tRTP_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tRTP_Box.DropDownHeight = 88;
            this.tRTP_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tRTP_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tRTP_Box.ForeColor = System.Drawing.Color.White;
            this.tRTP_Box.FormattingEnabled = true;
            this.tRTP_Box.IntegralHeight = false;
            this.tRTP_Box.Location = new System.Drawing.Point(166, 261);
            this.tRTP_Box.Name = "tRTP_Box";
            this.tRTP_Box.Size = new System.Drawing.Size(62, 24);
            this.tRTP_Box.TabIndex = 59;
            this.tRTP_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tRTP_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tRTP_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tRTP_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // XMP1tRAS_str
            // 
            this.XMP1tRAS_str.AutoSize = true;
            this.XMP1tRAS_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tRAS_str.Location = new System.Drawing.Point(442, 112);
            this.XMP1tRAS_str.Name = "XMP1tRAS_str";
            this.XMP1tRAS_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tRAS_str.TabIndex = 74;
            this.XMP1tRAS_str.Text = "5";
            // 
            // tCL_str
            // 
            this.tCL_str.AutoSize = true;
            this.tCL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tCL_str.Location = new System.Drawing.Point(95, 62);
            this.tCL_str.Name = "tCL_str";
            this.tCL_str.Size = new System.Drawing.Size(17, 19);
            this.tCL_str.TabIndex = 17;
            this.tCL_str.Text = "5";
            // 
            // tFAW_Box
            // 
            this.tFAW_Box.BackColor = System.Drawing.Color.Black;
            this.tFAW_Box.BorderColor = System.Drawing.Color.Black;
            this.tFAW_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.tFAW_Box.ButtonColor = System.Drawing.Color.Green;
            this.tFAW_Box.ColorSystem = System.Drawing.Color.Green;
            this.tFAW_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tFAW_Box.DropDownHeight = 88;
            this.tFAW_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tFAW_Box.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tFAW_Box.ForeColor = System.Drawing.Color.White;
            this.tFAW_Box.FormattingEnabled = true;
            this.tFAW_Box.IntegralHeight = false;
            this.tFAW_Box.Location = new System.Drawing.Point(166, 161);
            this.tFAW_Box.Name = "tFAW_Box";
            this.tFAW_Box.Size = new System.Drawing.Size(62, 24);
            this.tFAW_Box.TabIndex = 55;
            this.tFAW_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MemoryForm_myComboBox_DrawItem);
            this.tFAW_Box.SelectedIndexChanged += new System.EventHandler(this.timingBox_SelectedIndexChanged);
            this.tFAW_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timingBox_KeyDown);
            this.tFAW_Box.Validating += new System.ComponentModel.CancelEventHandler(this.timingBox_Validating);
            // 
            // XMP1tCL_str
            // 
            this.XMP1tCL_str.AutoSize = true;
            this.XMP1tCL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XMP1tCL_str.Location = new System.Drawing.Point(442, 62);
            this.XMP1tCL_str.Name = "XMP1tCL_str";
            this.XMP1tCL_str.Size = new System.Drawing.Size(17, 19);
            this.XMP1tCL_str.TabIndex = 72;
            this.XMP1tCL_str.Text = "5";
            // 
            // deftCL_str
            // 
            this.deftCL_str.AutoSize = true;
            this.deftCL_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftCL_str.Location = new System.Drawing.Point(321, 62);
            this.deftCL_str.Name = "deftCL_str";
            this.deftCL_str.Size = new System.Drawing.Size(17, 19);
            this.deftCL_str.TabIndex = 63;
            this.deftCL_str.Text = "5";
            // 
            // deftFAW_str
            // 
            this.deftFAW_str.AutoSize = true;
            this.deftFAW_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftFAW_str.Location = new System.Drawing.Point(321, 162);
            this.deftFAW_str.Name = "deftFAW_str";
            this.deftFAW_str.Size = new System.Drawing.Size(17, 19);
            this.deftFAW_str.TabIndex = 71;
            this.deftFAW_str.Text = "5";
            // 
            // deftRTP_str
            // 
            this.deftRTP_str.AutoSize = true;
            this.deftRTP_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftRTP_str.Location = new System.Drawing.Point(321, 262);
            this.deftRTP_str.Name = "deftRTP_str";
            this.deftRTP_str.Size = new System.Drawing.Size(17, 19);
            this.deftRTP_str.TabIndex = 70;
            this.deftRTP_str.Text = "5";
            // 
            // deftRAS_str
            // 
            this.deftRAS_str.AutoSize = true;
            this.deftRAS_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftRAS_str.Location = new System.Drawing.Point(321, 112);
            this.deftRAS_str.Name = "deftRAS_str";
            this.deftRAS_str.Size = new System.Drawing.Size(17, 19);
            this.deftRAS_str.TabIndex = 65;
            this.deftRAS_str.Text = "5";
            // 
            // deftWTR_str
            // 
            this.deftWTR_str.AutoSize = true;
            this.deftWTR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftWTR_str.Location = new System.Drawing.Point(321, 312);
            this.deftWTR_str.Name = "deftWTR_str";
            this.deftWTR_str.Size = new System.Drawing.Size(17, 19);
            this.deftWTR_str.TabIndex = 69;
            this.deftWTR_str.Text = "5";
            // 
            // deftWR_str
            // 
            this.deftWR_str.AutoSize = true;
            this.deftWR_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftWR_str.Location = new System.Drawing.Point(321, 287);
            this.deftWR_str.Name = "deftWR_str";
            this.deftWR_str.Size = new System.Drawing.Size(17, 19);
            this.deftWR_str.TabIndex = 66;
            this.deftWR_str.Text = "5";
            // 
            // deftRRD_str
            // 
            this.deftRRD_str.AutoSize = true;
            this.deftRRD_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftRRD_str.Location = new System.Drawing.Point(321, 237);
            this.deftRRD_str.Name = "deftRRD_str";
            this.deftRRD_str.Size = new System.Drawing.Size(17, 19);
            this.deftRRD_str.TabIndex = 68;
            this.deftRRD_str.Text = "5";
            // 
            // deftRFC_str
            // 
            this.deftRFC_str.AutoSize = true;
            this.deftRFC_str.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deftRFC_str.Location = new System.Drawing.Point(321, 212);
            this.deftRFC_str.Name = "deftRFC_str";
            this.deftRFC_str.Size = new System.Drawing.Size(17, 19);
            this.deftRFC_str.TabIndex = 67;
            this.deftRFC_str.Text = "5";
            // 
            // MemoryForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(790, 660);
            this.ControlBox = false;
            this.Controls.Add(this.MainHelpRightString);
            this.Controls.Add(this.MainHelpLeftString);
            this.Controls.Add(this.HelpnoteRichTextBox);
            this.Controls.Add(this.DownLabel);
            this.Controls.Add(this.UpLabel);
            this.Controls.Add(this.scrollBarEx1);
            this.Controls.Add(this.MemoryPanel);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MemoryForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MemoryForm_FormClosed);
            this.Load += new System.EventHandler(this.MemoryForm_Load);
            this.MemoryPanel.ResumeLayout(false);
            this.MemoryPanel.PerformLayout();
            this.DIMMPanel.ResumeLayout(false);
            this.DIMMPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
