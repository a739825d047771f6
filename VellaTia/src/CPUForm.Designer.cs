namespace VellaTia
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Drawing;
    using System.Linq;
    using System.Timers;
    using System.Windows.Forms;
    using CustomScrollBar;
    using MiscLIB;

    public partial class CPUForm : Form
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.DownLabel = new System.Windows.Forms.Label();
            this.UpLabel = new System.Windows.Forms.Label();
            this.MainHelpLeftString = new System.Windows.Forms.Label();
            this.MainHelpRightString = new System.Windows.Forms.Label();
            this.scrollBarEx9 = new CustomScrollBar.ScrollBarEx();
            this.CPUPanel = new MiscLIB.TransparentPanelwithBackimage();
            this.FastBoot_Label = new System.Windows.Forms.Label();
            this.FastBoot_Box = new MiscLIB.MyComboBox();
            this.CPUTemperatureLabel = new System.Windows.Forms.Label();
            this.CPUFrequencyLabel = new System.Windows.Forms.Label();
            this.CoreAct_str32 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox25 = new System.Windows.Forms.TextBox();
            this.CoreRatiotextBox30 = new System.Windows.Forms.TextBox();
            this.CoreAct_str31 = new System.Windows.Forms.Label();
            this.CoreScrollBarEx30 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx25 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx26 = new CustomScrollBar.ScrollBarEx();
            this.CoreAct_str30 = new System.Windows.Forms.Label();
            this.Core_str26 = new MiscLIB.CustomLabel();
            this.CoreScrollBarEx31 = new CustomScrollBar.ScrollBarEx();
            this.CoreRatiotextBox29 = new System.Windows.Forms.TextBox();
            this.Core_str30 = new MiscLIB.CustomLabel();
            this.Core_str25 = new MiscLIB.CustomLabel();
            this.Core_str27 = new MiscLIB.CustomLabel();
            this.CoreAct_str29 = new System.Windows.Forms.Label();
            this.CoreAct_str25 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox26 = new System.Windows.Forms.TextBox();
            this.Core_str31 = new MiscLIB.CustomLabel();
            this.CoreRatiotextBox31 = new System.Windows.Forms.TextBox();
            this.Core_str29 = new MiscLIB.CustomLabel();
            this.CoreScrollBarEx29 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx28 = new CustomScrollBar.ScrollBarEx();
            this.CoreAct_str28 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox32 = new System.Windows.Forms.TextBox();
            this.Core_str28 = new MiscLIB.CustomLabel();
            this.CoreAct_str26 = new System.Windows.Forms.Label();
            this.CoreScrollBarEx27 = new CustomScrollBar.ScrollBarEx();
            this.CoreRatiotextBox27 = new System.Windows.Forms.TextBox();
            this.CoreScrollBarEx32 = new CustomScrollBar.ScrollBarEx();
            this.Core_str32 = new MiscLIB.CustomLabel();
            this.CoreAct_str27 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox28 = new System.Windows.Forms.TextBox();
            this.CoreAct_str24 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox17 = new System.Windows.Forms.TextBox();
            this.CoreRatiotextBox22 = new System.Windows.Forms.TextBox();
            this.CoreAct_str23 = new System.Windows.Forms.Label();
            this.CoreScrollBarEx22 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx17 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx18 = new CustomScrollBar.ScrollBarEx();
            this.CoreAct_str22 = new System.Windows.Forms.Label();
            this.Core_str18 = new MiscLIB.CustomLabel();
            this.CoreScrollBarEx23 = new CustomScrollBar.ScrollBarEx();
            this.CoreRatiotextBox21 = new System.Windows.Forms.TextBox();
            this.Core_str22 = new MiscLIB.CustomLabel();
            this.Core_str17 = new MiscLIB.CustomLabel();
            this.Core_str19 = new MiscLIB.CustomLabel();
            this.CoreAct_str21 = new System.Windows.Forms.Label();
            this.CoreAct_str17 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox18 = new System.Windows.Forms.TextBox();
            this.Core_str23 = new MiscLIB.CustomLabel();
            this.CoreRatiotextBox23 = new System.Windows.Forms.TextBox();
            this.Core_str21 = new MiscLIB.CustomLabel();
            this.CoreScrollBarEx21 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx20 = new CustomScrollBar.ScrollBarEx();
            this.CoreAct_str20 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox24 = new System.Windows.Forms.TextBox();
            this.Core_str20 = new MiscLIB.CustomLabel();
            this.CoreAct_str18 = new System.Windows.Forms.Label();
            this.CoreScrollBarEx19 = new CustomScrollBar.ScrollBarEx();
            this.CoreRatiotextBox19 = new System.Windows.Forms.TextBox();
            this.CoreScrollBarEx24 = new CustomScrollBar.ScrollBarEx();
            this.Core_str24 = new MiscLIB.CustomLabel();
            this.CoreAct_str19 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox20 = new System.Windows.Forms.TextBox();
            this.CoreAct_str16 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox9 = new System.Windows.Forms.TextBox();
            this.CoreRatiotextBox14 = new System.Windows.Forms.TextBox();
            this.CoreAct_str15 = new System.Windows.Forms.Label();
            this.CoreScrollBarEx14 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx9 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx10 = new CustomScrollBar.ScrollBarEx();
            this.CoreAct_str14 = new System.Windows.Forms.Label();
            this.Core_str10 = new MiscLIB.CustomLabel();
            this.CoreScrollBarEx15 = new CustomScrollBar.ScrollBarEx();
            this.CoreRatiotextBox13 = new System.Windows.Forms.TextBox();
            this.Core_str14 = new MiscLIB.CustomLabel();
            this.Core_str9 = new MiscLIB.CustomLabel();
            this.Core_str11 = new MiscLIB.CustomLabel();
            this.CoreAct_str13 = new System.Windows.Forms.Label();
            this.CoreAct_str9 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox10 = new System.Windows.Forms.TextBox();
            this.Core_str15 = new MiscLIB.CustomLabel();
            this.CoreRatiotextBox15 = new System.Windows.Forms.TextBox();
            this.Core_str13 = new MiscLIB.CustomLabel();
            this.CoreScrollBarEx13 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx12 = new CustomScrollBar.ScrollBarEx();
            this.CoreAct_str12 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox16 = new System.Windows.Forms.TextBox();
            this.Core_str12 = new MiscLIB.CustomLabel();
            this.CoreAct_str10 = new System.Windows.Forms.Label();
            this.CoreScrollBarEx11 = new CustomScrollBar.ScrollBarEx();
            this.CoreRatiotextBox11 = new System.Windows.Forms.TextBox();
            this.CoreScrollBarEx16 = new CustomScrollBar.ScrollBarEx();
            this.Core_str16 = new MiscLIB.CustomLabel();
            this.CoreAct_str11 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox12 = new System.Windows.Forms.TextBox();
            this.CPUinfo_TDPLabel = new System.Windows.Forms.Label();
            this.CPUinfo_TDP = new MiscLIB.CustomLabel();
            this.ScrollViewRange_Label = new System.Windows.Forms.Label();
            this.CPUinfo_ThreadsLabel = new System.Windows.Forms.Label();
            this.CacheLabel = new MiscLIB.CustomLabel();
            this.CPUinfo_Threads = new MiscLIB.CustomLabel();
            this.CacheL3WayLabel = new System.Windows.Forms.Label();
            this.CPUinfo_CoresLabel = new System.Windows.Forms.Label();
            this.CacheL2WayLabel = new System.Windows.Forms.Label();
            this.CPUinfo_Cores = new MiscLIB.CustomLabel();
            this.CacheL1InstWayLabel = new System.Windows.Forms.Label();
            this.CacheL1DataWayLabel = new System.Windows.Forms.Label();
            this.CacheL3SizeLabel = new System.Windows.Forms.Label();
            this.CacheL2SizeLabel = new System.Windows.Forms.Label();
            this.CacheL1InstSizeLabel = new System.Windows.Forms.Label();
            this.CacheL1DataSizeLabel = new System.Windows.Forms.Label();
            this.CacheL3 = new MiscLIB.CustomLabel();
            this.CacheL2 = new MiscLIB.CustomLabel();
            this.CacheL1Inst = new MiscLIB.CustomLabel();
            this.CacheL1Data = new MiscLIB.CustomLabel();
            this.CoreAct_str8 = new System.Windows.Forms.Label();
            this.customLabel1 = new MiscLIB.CustomLabel();
            this.CoreRatiotextBox1 = new System.Windows.Forms.TextBox();
            this.CoreRatiotextBox6 = new System.Windows.Forms.TextBox();
            this.CoreAct_str7 = new System.Windows.Forms.Label();
            this.CoreScrollBarEx6 = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx1 = new CustomScrollBar.ScrollBarEx();
            this.BCLKscrollBarEx = new CustomScrollBar.ScrollBarEx();
            this.CoreScrollBarEx2 = new CustomScrollBar.ScrollBarEx();
            this.CoreMultipliers = new MiscLIB.CustomLabel();
            this.CoreAct_str6 = new System.Windows.Forms.Label();
            this.Core_str2 = new MiscLIB.CustomLabel();
            this.CoreScrollBarEx7 = new CustomScrollBar.ScrollBarEx();
            this.BCLKtextBox = new System.Windows.Forms.TextBox();
            this.ScrollViewRange_Box = new MiscLIB.MyComboBox();
            this.CoreRatiotextBox5 = new System.Windows.Forms.TextBox();
            this.CPUApply_button = new MiscLIB.MyButton();
            this.Core_str6 = new MiscLIB.CustomLabel();
            this.CPUDefault_button = new MiscLIB.MyButton();
            this.Core_str1 = new MiscLIB.CustomLabel();
            this.CPUSave_button = new MiscLIB.MyButton();
            this.Core_str3 = new MiscLIB.CustomLabel();
            this.CPULoad_button = new MiscLIB.MyButton();
            this.CoreAct_str5 = new System.Windows.Forms.Label();
            this.end_str = new System.Windows.Forms.Label();
            this.CoreAct_str1 = new System.Windows.Forms.Label();
            this.SpeedStep_Label = new System.Windows.Forms.Label();
            this.CoreRatiotextBox2 = new System.Windows.Forms.TextBox();
            this.start_str = new System.Windows.Forms.Label();
            this.Core_str7 = new MiscLIB.CustomLabel();
            this.ScrollButton = new MiscLIB.MyButton();
            this.CoreRatiotextBox7 = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.Core_str5 = new MiscLIB.CustomLabel();
            this.VCPU_Box = new MiscLIB.MyComboBox();
            this.CoreScrollBarEx5 = new CustomScrollBar.ScrollBarEx();
            this.TurboMode_Label = new System.Windows.Forms.Label();
            this.CoreScrollBarEx4 = new CustomScrollBar.ScrollBarEx();
            this.VCPU_label = new System.Windows.Forms.Label();
            this.CoreAct_str4 = new System.Windows.Forms.Label();
            this.SpeedStep_Box = new MiscLIB.MyComboBox();
            this.CoreRatiotextBox8 = new System.Windows.Forms.TextBox();
            this.CPUWarningTemp_Box = new MiscLIB.MyComboBox();
            this.Core_str4 = new MiscLIB.CustomLabel();
            this.TurboMode_Box = new MiscLIB.MyComboBox();
            this.CoreAct_str2 = new System.Windows.Forms.Label();
            this.CPUWarningTemp_Label = new System.Windows.Forms.Label();
            this.CoreScrollBarEx3 = new CustomScrollBar.ScrollBarEx();
            this.CoreRatiotextBox3 = new System.Windows.Forms.TextBox();
            this.CoreScrollBarEx8 = new CustomScrollBar.ScrollBarEx();
            this.CPUTemperatureLog_str = new System.Windows.Forms.Label();
            this.Core_str8 = new MiscLIB.CustomLabel();
            this.CPUFrequencyLog_str = new System.Windows.Forms.Label();
            this.CoreAct_str3 = new System.Windows.Forms.Label();
            this.CoreRatiotextBox4 = new System.Windows.Forms.TextBox();
            this.HelpnoteRichTextBox = new MiscLIB.MyRichTextBox();
            this.CPUPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // DownLabel
            // 
            this.DownLabel.BackColor = System.Drawing.Color.Transparent;
            this.DownLabel.ForeColor = System.Drawing.Color.Transparent;
            this.DownLabel.Location = new System.Drawing.Point(592, 211);
            this.DownLabel.Margin = new System.Windows.Forms.Padding(0);
            this.DownLabel.Name = "DownLabel";
            this.DownLabel.Size = new System.Drawing.Size(195, 24);
            this.DownLabel.TabIndex = 110;
            this.DownLabel.Click += new System.EventHandler(this.HelpStr_Down_Click);
            // 
            // UpLabel
            // 
            this.UpLabel.BackColor = System.Drawing.Color.Transparent;
            this.UpLabel.ForeColor = System.Drawing.Color.Transparent;
            this.UpLabel.Location = new System.Drawing.Point(592, 4);
            this.UpLabel.Margin = new System.Windows.Forms.Padding(0);
            this.UpLabel.Name = "UpLabel";
            this.UpLabel.Size = new System.Drawing.Size(195, 24);
            this.UpLabel.TabIndex = 111;
            this.UpLabel.Click += new System.EventHandler(this.HelpStr_Up_Click);
            // 
            // MainHelpLeftString
            // 
            this.MainHelpLeftString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpLeftString.Font = new System.Drawing.Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.MainHelpLeftString.ForeColor = System.Drawing.Color.White;
            this.MainHelpLeftString.Location = new System.Drawing.Point(594, 237);
            this.MainHelpLeftString.Name = "MainHelpLeftString";
            this.MainHelpLeftString.Size = new System.Drawing.Size(110, 98);
            this.MainHelpLeftString.TabIndex = 185;
            // 
            // MainHelpRightString
            // 
            this.MainHelpRightString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpRightString.Font = new System.Drawing.Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.MainHelpRightString.ForeColor = System.Drawing.Color.White;
            this.MainHelpRightString.Location = new System.Drawing.Point(708, 237);
            this.MainHelpRightString.Name = "MainHelpRightString";
            this.MainHelpRightString.Size = new System.Drawing.Size(82, 98);
            this.MainHelpRightString.TabIndex = 279;
            // 
            // scrollBarEx9
            // 
            this.scrollBarEx9.BackColor = System.Drawing.Color.Transparent;
            this.scrollBarEx9.BorderColor = System.Drawing.Color.Black;
            this.scrollBarEx9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.scrollBarEx9.DisabledBorderColor = System.Drawing.Color.Black;
            this.scrollBarEx9.Location = new System.Drawing.Point(564, 0);
            this.scrollBarEx9.Name = "scrollBarEx9";
            this.scrollBarEx9.Size = new System.Drawing.Size(19, 344);
            this.scrollBarEx9.TabIndex = 278;
            this.scrollBarEx9.TabStop = false;
            this.scrollBarEx9.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx9_Scroll);
            this.scrollBarEx9.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.scrollBarEx9_MouseWheel);
            // 
            // CPUPanel
            // 
            this.CPUPanel.BackColor = System.Drawing.Color.Transparent;
            this.CPUPanel.Controls.Add(this.FastBoot_Label);
            this.CPUPanel.Controls.Add(this.FastBoot_Box);
            this.CPUPanel.Controls.Add(this.CPUTemperatureLabel);
            this.CPUPanel.Controls.Add(this.CPUFrequencyLabel);
            this.CPUPanel.Controls.Add(this.CoreAct_str32);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox25);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox30);
            this.CPUPanel.Controls.Add(this.CoreAct_str31);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx30);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx25);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx26);
            this.CPUPanel.Controls.Add(this.CoreAct_str30);
            this.CPUPanel.Controls.Add(this.Core_str26);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx31);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox29);
            this.CPUPanel.Controls.Add(this.Core_str30);
            this.CPUPanel.Controls.Add(this.Core_str25);
            this.CPUPanel.Controls.Add(this.Core_str27);
            this.CPUPanel.Controls.Add(this.CoreAct_str29);
            this.CPUPanel.Controls.Add(this.CoreAct_str25);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox26);
            this.CPUPanel.Controls.Add(this.Core_str31);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox31);
            this.CPUPanel.Controls.Add(this.Core_str29);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx29);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx28);
            this.CPUPanel.Controls.Add(this.CoreAct_str28);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox32);
            this.CPUPanel.Controls.Add(this.Core_str28);
            this.CPUPanel.Controls.Add(this.CoreAct_str26);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx27);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox27);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx32);
            this.CPUPanel.Controls.Add(this.Core_str32);
            this.CPUPanel.Controls.Add(this.CoreAct_str27);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox28);
            this.CPUPanel.Controls.Add(this.CoreAct_str24);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox17);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox22);
            this.CPUPanel.Controls.Add(this.CoreAct_str23);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx22);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx17);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx18);
            this.CPUPanel.Controls.Add(this.CoreAct_str22);
            this.CPUPanel.Controls.Add(this.Core_str18);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx23);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox21);
            this.CPUPanel.Controls.Add(this.Core_str22);
            this.CPUPanel.Controls.Add(this.Core_str17);
            this.CPUPanel.Controls.Add(this.Core_str19);
            this.CPUPanel.Controls.Add(this.CoreAct_str21);
            this.CPUPanel.Controls.Add(this.CoreAct_str17);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox18);
            this.CPUPanel.Controls.Add(this.Core_str23);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox23);
            this.CPUPanel.Controls.Add(this.Core_str21);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx21);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx20);
            this.CPUPanel.Controls.Add(this.CoreAct_str20);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox24);
            this.CPUPanel.Controls.Add(this.Core_str20);
            this.CPUPanel.Controls.Add(this.CoreAct_str18);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx19);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox19);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx24);
            this.CPUPanel.Controls.Add(this.Core_str24);
            this.CPUPanel.Controls.Add(this.CoreAct_str19);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox20);
            this.CPUPanel.Controls.Add(this.CoreAct_str16);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox9);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox14);
            this.CPUPanel.Controls.Add(this.CoreAct_str15);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx14);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx9);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx10);
            this.CPUPanel.Controls.Add(this.CoreAct_str14);
            this.CPUPanel.Controls.Add(this.Core_str10);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx15);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox13);
            this.CPUPanel.Controls.Add(this.Core_str14);
            this.CPUPanel.Controls.Add(this.Core_str9);
            this.CPUPanel.Controls.Add(this.Core_str11);
            this.CPUPanel.Controls.Add(this.CoreAct_str13);
            this.CPUPanel.Controls.Add(this.CoreAct_str9);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox10);
            this.CPUPanel.Controls.Add(this.Core_str15);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox15);
            this.CPUPanel.Controls.Add(this.Core_str13);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx13);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx12);
            this.CPUPanel.Controls.Add(this.CoreAct_str12);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox16);
            this.CPUPanel.Controls.Add(this.Core_str12);
            this.CPUPanel.Controls.Add(this.CoreAct_str10);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx11);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox11);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx16);
            this.CPUPanel.Controls.Add(this.Core_str16);
            this.CPUPanel.Controls.Add(this.CoreAct_str11);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox12);
            this.CPUPanel.Controls.Add(this.CPUinfo_TDPLabel);
            this.CPUPanel.Controls.Add(this.CPUinfo_TDP);
            this.CPUPanel.Controls.Add(this.ScrollViewRange_Label);
            this.CPUPanel.Controls.Add(this.CPUinfo_ThreadsLabel);
            this.CPUPanel.Controls.Add(this.CacheLabel);
            this.CPUPanel.Controls.Add(this.CPUinfo_Threads);
            this.CPUPanel.Controls.Add(this.CacheL3WayLabel);
            this.CPUPanel.Controls.Add(this.CPUinfo_CoresLabel);
            this.CPUPanel.Controls.Add(this.CacheL2WayLabel);
            this.CPUPanel.Controls.Add(this.CPUinfo_Cores);
            this.CPUPanel.Controls.Add(this.CacheL1InstWayLabel);
            this.CPUPanel.Controls.Add(this.CacheL1DataWayLabel);
            this.CPUPanel.Controls.Add(this.CacheL3SizeLabel);
            this.CPUPanel.Controls.Add(this.CacheL2SizeLabel);
            this.CPUPanel.Controls.Add(this.CacheL1InstSizeLabel);
            this.CPUPanel.Controls.Add(this.CacheL1DataSizeLabel);
            this.CPUPanel.Controls.Add(this.CacheL3);
            this.CPUPanel.Controls.Add(this.CacheL2);
            this.CPUPanel.Controls.Add(this.CacheL1Inst);
            this.CPUPanel.Controls.Add(this.CacheL1Data);
            this.CPUPanel.Controls.Add(this.CoreAct_str8);
            this.CPUPanel.Controls.Add(this.customLabel1);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox1);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox6);
            this.CPUPanel.Controls.Add(this.CoreAct_str7);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx6);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx1);
            this.CPUPanel.Controls.Add(this.BCLKscrollBarEx);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx2);
            this.CPUPanel.Controls.Add(this.CoreMultipliers);
            this.CPUPanel.Controls.Add(this.CoreAct_str6);
            this.CPUPanel.Controls.Add(this.Core_str2);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx7);
            this.CPUPanel.Controls.Add(this.BCLKtextBox);
            this.CPUPanel.Controls.Add(this.ScrollViewRange_Box);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox5);
            this.CPUPanel.Controls.Add(this.CPUApply_button);
            this.CPUPanel.Controls.Add(this.Core_str6);
            this.CPUPanel.Controls.Add(this.CPUDefault_button);
            this.CPUPanel.Controls.Add(this.Core_str1);
            this.CPUPanel.Controls.Add(this.CPUSave_button);
            this.CPUPanel.Controls.Add(this.Core_str3);
            this.CPUPanel.Controls.Add(this.CPULoad_button);
            this.CPUPanel.Controls.Add(this.CoreAct_str5);
            this.CPUPanel.Controls.Add(this.end_str);
            this.CPUPanel.Controls.Add(this.CoreAct_str1);
            this.CPUPanel.Controls.Add(this.SpeedStep_Label);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox2);
            this.CPUPanel.Controls.Add(this.start_str);
            this.CPUPanel.Controls.Add(this.Core_str7);
            this.CPUPanel.Controls.Add(this.ScrollButton);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox7);
            this.CPUPanel.Controls.Add(this.pictureBox1);
            this.CPUPanel.Controls.Add(this.Core_str5);
            this.CPUPanel.Controls.Add(this.VCPU_Box);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx5);
            this.CPUPanel.Controls.Add(this.TurboMode_Label);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx4);
            this.CPUPanel.Controls.Add(this.VCPU_label);
            this.CPUPanel.Controls.Add(this.CoreAct_str4);
            this.CPUPanel.Controls.Add(this.SpeedStep_Box);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox8);
            this.CPUPanel.Controls.Add(this.CPUWarningTemp_Box);
            this.CPUPanel.Controls.Add(this.Core_str4);
            this.CPUPanel.Controls.Add(this.TurboMode_Box);
            this.CPUPanel.Controls.Add(this.CoreAct_str2);
            this.CPUPanel.Controls.Add(this.CPUWarningTemp_Label);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx3);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox3);
            this.CPUPanel.Controls.Add(this.CoreScrollBarEx8);
            this.CPUPanel.Controls.Add(this.CPUTemperatureLog_str);
            this.CPUPanel.Controls.Add(this.Core_str8);
            this.CPUPanel.Controls.Add(this.CPUFrequencyLog_str);
            this.CPUPanel.Controls.Add(this.CoreAct_str3);
            this.CPUPanel.Controls.Add(this.CoreRatiotextBox4);
            this.CPUPanel.Location = new System.Drawing.Point(0, 0);
            this.CPUPanel.Name = "CPUPanel";
            this.CPUPanel.Size = new System.Drawing.Size(562, 1084);
            this.CPUPanel.TabIndex = 186;
            this.CPUPanel.TabStop = true;
            // 
            // FastBoot_Label
            // 
            this.FastBoot_Label.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.FastBoot_Label.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.FastBoot_Label.Location = new System.Drawing.Point(368, 9);
            this.FastBoot_Label.Name = "FastBoot_Label";
            this.FastBoot_Label.Size = new System.Drawing.Size(117, 19);
            this.FastBoot_Label.TabIndex = 31;
            this.FastBoot_Label.Text = "Fast Boot";
            this.FastBoot_Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.FastBoot_Label.Visible = false;
            // 
            // FastBoot_Box
            // 
            this.FastBoot_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FastBoot_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.FastBoot_Box.BackColor = System.Drawing.Color.Black;
            this.FastBoot_Box.BorderColor = System.Drawing.Color.Black;
            this.FastBoot_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.FastBoot_Box.ButtonColor = System.Drawing.Color.Green;
            this.FastBoot_Box.ColorSystem = System.Drawing.Color.Green;
            this.FastBoot_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.FastBoot_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FastBoot_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FastBoot_Box.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.FastBoot_Box.ForeColor = System.Drawing.Color.Green;
            this.FastBoot_Box.FormattingEnabled = true;
            this.FastBoot_Box.Location = new System.Drawing.Point(487, 6);
            this.FastBoot_Box.Name = "FastBoot_Box";
            this.FastBoot_Box.Size = new System.Drawing.Size(70, 24);
            this.FastBoot_Box.TabIndex = 257;
            this.FastBoot_Box.Tag = "";
            this.FastBoot_Box.Visible = false;
            this.FastBoot_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.CPUForm_myComboBox_DrawItem);
            this.FastBoot_Box.SelectedIndexChanged += new System.EventHandler(this.FastBoot_Box_SelectedIndexChanged);
            this.FastBoot_Box.Enter += new System.EventHandler(this.FastBoot_Box_Enter);
            // 
            // CPUTemperatureLabel
            // 
            this.CPUTemperatureLabel.AutoSize = true;
            this.CPUTemperatureLabel.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUTemperatureLabel.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.CPUTemperatureLabel.Location = new System.Drawing.Point(414, 308);
            this.CPUTemperatureLabel.Name = "CPUTemperatureLabel";
            this.CPUTemperatureLabel.Size = new System.Drawing.Size(74, 15);
            this.CPUTemperatureLabel.TabIndex = 314;
            this.CPUTemperatureLabel.Text = "Temperature";
            this.CPUTemperatureLabel.Click += new System.EventHandler(this.ViewCPUTemperature_Click);
            this.CPUTemperatureLabel.MouseEnter += new System.EventHandler(this.ViewCPUTemperature_Enter);
            this.CPUTemperatureLabel.MouseLeave += new System.EventHandler(this.ViewCPUTemperature_Leave);
            // 
            // CPUFrequencyLabel
            // 
            this.CPUFrequencyLabel.AutoSize = true;
            this.CPUFrequencyLabel.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUFrequencyLabel.ForeColor = System.Drawing.Color.DarkOrange;
            this.CPUFrequencyLabel.Location = new System.Drawing.Point(339, 308);
            this.CPUFrequencyLabel.Name = "CPUFrequencyLabel";
            this.CPUFrequencyLabel.Size = new System.Drawing.Size(62, 15);
            this.CPUFrequencyLabel.TabIndex = 313;
            this.CPUFrequencyLabel.Text = "Frequency";
            this.CPUFrequencyLabel.Click += new System.EventHandler(this.ViewCPUFrequency_Click);
            this.CPUFrequencyLabel.MouseEnter += new System.EventHandler(this.ViewCPUFrequency_Enter);
            this.CPUFrequencyLabel.MouseLeave += new System.EventHandler(this.ViewCPUFrequency_Leave);
            // 
            // CoreAct_str32
            // 
            this.CoreAct_str32.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str32.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str32.Location = new System.Drawing.Point(272, 963);
            this.CoreAct_str32.Name = "CoreAct_str32";
            this.CoreAct_str32.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str32.TabIndex = 312;
            this.CoreAct_str32.Tag = "32";
            this.CoreAct_str32.Text = "3500.0M";
            // 
            // CoreRatiotextBox25
            // 
            this.CoreRatiotextBox25.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox25.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox25.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox25.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox25.Location = new System.Drawing.Point(121, 768);
            this.CoreRatiotextBox25.MaxLength = 2;
            this.CoreRatiotextBox25.Name = "CoreRatiotextBox25";
            this.CoreRatiotextBox25.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox25.TabIndex = 138;
            this.CoreRatiotextBox25.Tag = "25";
            this.CoreRatiotextBox25.Text = "35";
            this.CoreRatiotextBox25.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox25.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox25.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox25.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox25.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreRatiotextBox30
            // 
            this.CoreRatiotextBox30.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox30.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox30.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox30.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox30.Location = new System.Drawing.Point(121, 903);
            this.CoreRatiotextBox30.MaxLength = 2;
            this.CoreRatiotextBox30.Name = "CoreRatiotextBox30";
            this.CoreRatiotextBox30.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox30.TabIndex = 153;
            this.CoreRatiotextBox30.Tag = "30";
            this.CoreRatiotextBox30.Text = "35";
            this.CoreRatiotextBox30.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox30.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox30.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox30.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox30.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreAct_str31
            // 
            this.CoreAct_str31.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str31.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str31.Location = new System.Drawing.Point(272, 936);
            this.CoreAct_str31.Name = "CoreAct_str31";
            this.CoreAct_str31.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str31.TabIndex = 311;
            this.CoreAct_str31.Tag = "31";
            this.CoreAct_str31.Text = "3500.0M";
            // 
            // CoreScrollBarEx30
            // 
            this.CoreScrollBarEx30.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx30.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx30.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx30.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx30.Location = new System.Drawing.Point(152, 903);
            this.CoreScrollBarEx30.Name = "CoreScrollBarEx30";
            this.CoreScrollBarEx30.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx30.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx30.TabIndex = 251;
            this.CoreScrollBarEx30.TabStop = false;
            this.CoreScrollBarEx30.Tag = "30";
            this.CoreScrollBarEx30.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx25
            // 
            this.CoreScrollBarEx25.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx25.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx25.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx25.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx25.Location = new System.Drawing.Point(152, 768);
            this.CoreScrollBarEx25.Name = "CoreScrollBarEx25";
            this.CoreScrollBarEx25.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx25.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx25.TabIndex = 236;
            this.CoreScrollBarEx25.TabStop = false;
            this.CoreScrollBarEx25.Tag = "25";
            this.CoreScrollBarEx25.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx26
            // 
            this.CoreScrollBarEx26.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx26.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx26.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx26.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx26.Location = new System.Drawing.Point(152, 795);
            this.CoreScrollBarEx26.Name = "CoreScrollBarEx26";
            this.CoreScrollBarEx26.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx26.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx26.TabIndex = 239;
            this.CoreScrollBarEx26.TabStop = false;
            this.CoreScrollBarEx26.Tag = "26";
            this.CoreScrollBarEx26.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreAct_str30
            // 
            this.CoreAct_str30.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str30.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str30.Location = new System.Drawing.Point(272, 909);
            this.CoreAct_str30.Name = "CoreAct_str30";
            this.CoreAct_str30.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str30.TabIndex = 310;
            this.CoreAct_str30.Tag = "30";
            this.CoreAct_str30.Text = "3500.0M";
            // 
            // Core_str26
            // 
            this.Core_str26.AutoSize = true;
            this.Core_str26.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str26.ForeColor = System.Drawing.Color.White;
            this.Core_str26.Location = new System.Drawing.Point(10, 795);
            this.Core_str26.Name = "Core_str26";
            this.Core_str26.Size = new System.Drawing.Size(110, 19);
            this.Core_str26.TabIndex = 282;
            this.Core_str26.Tag = "26";
            this.Core_str26.Text = "26 Active Cores";
            // 
            // CoreScrollBarEx31
            // 
            this.CoreScrollBarEx31.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx31.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx31.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx31.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx31.Location = new System.Drawing.Point(152, 930);
            this.CoreScrollBarEx31.Name = "CoreScrollBarEx31";
            this.CoreScrollBarEx31.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx31.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx31.TabIndex = 254;
            this.CoreScrollBarEx31.TabStop = false;
            this.CoreScrollBarEx31.Tag = "31";
            this.CoreScrollBarEx31.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreRatiotextBox29
            // 
            this.CoreRatiotextBox29.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox29.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox29.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox29.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox29.Location = new System.Drawing.Point(121, 876);
            this.CoreRatiotextBox29.MaxLength = 2;
            this.CoreRatiotextBox29.Name = "CoreRatiotextBox29";
            this.CoreRatiotextBox29.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox29.TabIndex = 150;
            this.CoreRatiotextBox29.Tag = "29";
            this.CoreRatiotextBox29.Text = "35";
            this.CoreRatiotextBox29.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox29.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox29.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox29.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox29.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str30
            // 
            this.Core_str30.AutoSize = true;
            this.Core_str30.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str30.ForeColor = System.Drawing.Color.White;
            this.Core_str30.Location = new System.Drawing.Point(10, 903);
            this.Core_str30.Name = "Core_str30";
            this.Core_str30.Size = new System.Drawing.Size(110, 19);
            this.Core_str30.TabIndex = 286;
            this.Core_str30.Tag = "30";
            this.Core_str30.Text = "30 Active Cores";
            // 
            // Core_str25
            // 
            this.Core_str25.AutoSize = true;
            this.Core_str25.BackColor = System.Drawing.Color.Transparent;
            this.Core_str25.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str25.ForeColor = System.Drawing.Color.White;
            this.Core_str25.Location = new System.Drawing.Point(10, 768);
            this.Core_str25.Name = "Core_str25";
            this.Core_str25.Size = new System.Drawing.Size(110, 19);
            this.Core_str25.TabIndex = 281;
            this.Core_str25.Tag = "25";
            this.Core_str25.Text = "25 Active Cores";
            // 
            // Core_str27
            // 
            this.Core_str27.AutoSize = true;
            this.Core_str27.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str27.ForeColor = System.Drawing.Color.White;
            this.Core_str27.Location = new System.Drawing.Point(10, 822);
            this.Core_str27.Name = "Core_str27";
            this.Core_str27.Size = new System.Drawing.Size(110, 19);
            this.Core_str27.TabIndex = 283;
            this.Core_str27.Tag = "27";
            this.Core_str27.Text = "27 Active Cores";
            // 
            // CoreAct_str29
            // 
            this.CoreAct_str29.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str29.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str29.Location = new System.Drawing.Point(272, 882);
            this.CoreAct_str29.Name = "CoreAct_str29";
            this.CoreAct_str29.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str29.TabIndex = 309;
            this.CoreAct_str29.Tag = "29";
            this.CoreAct_str29.Text = "3500.0M";
            // 
            // CoreAct_str25
            // 
            this.CoreAct_str25.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str25.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str25.Location = new System.Drawing.Point(272, 774);
            this.CoreAct_str25.Name = "CoreAct_str25";
            this.CoreAct_str25.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str25.TabIndex = 305;
            this.CoreAct_str25.Tag = "25";
            this.CoreAct_str25.Text = "3500.0M";
            // 
            // CoreRatiotextBox26
            // 
            this.CoreRatiotextBox26.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox26.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox26.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox26.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox26.Location = new System.Drawing.Point(121, 795);
            this.CoreRatiotextBox26.MaxLength = 2;
            this.CoreRatiotextBox26.Name = "CoreRatiotextBox26";
            this.CoreRatiotextBox26.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox26.TabIndex = 141;
            this.CoreRatiotextBox26.Tag = "26";
            this.CoreRatiotextBox26.Text = "35";
            this.CoreRatiotextBox26.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox26.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox26.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox26.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox26.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str31
            // 
            this.Core_str31.AutoSize = true;
            this.Core_str31.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str31.ForeColor = System.Drawing.Color.White;
            this.Core_str31.Location = new System.Drawing.Point(10, 930);
            this.Core_str31.Name = "Core_str31";
            this.Core_str31.Size = new System.Drawing.Size(110, 19);
            this.Core_str31.TabIndex = 287;
            this.Core_str31.Tag = "31";
            this.Core_str31.Text = "31 Active Cores";
            // 
            // CoreRatiotextBox31
            // 
            this.CoreRatiotextBox31.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox31.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox31.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox31.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox31.Location = new System.Drawing.Point(121, 930);
            this.CoreRatiotextBox31.MaxLength = 2;
            this.CoreRatiotextBox31.Name = "CoreRatiotextBox31";
            this.CoreRatiotextBox31.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox31.TabIndex = 156;
            this.CoreRatiotextBox31.Tag = "31";
            this.CoreRatiotextBox31.Text = "35";
            this.CoreRatiotextBox31.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox31.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox31.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox31.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox31.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str29
            // 
            this.Core_str29.AutoSize = true;
            this.Core_str29.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str29.ForeColor = System.Drawing.Color.White;
            this.Core_str29.Location = new System.Drawing.Point(10, 876);
            this.Core_str29.Name = "Core_str29";
            this.Core_str29.Size = new System.Drawing.Size(110, 19);
            this.Core_str29.TabIndex = 285;
            this.Core_str29.Tag = "29";
            this.Core_str29.Text = "29 Active Cores";
            // 
            // CoreScrollBarEx29
            // 
            this.CoreScrollBarEx29.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx29.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx29.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx29.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx29.Location = new System.Drawing.Point(152, 876);
            this.CoreScrollBarEx29.Name = "CoreScrollBarEx29";
            this.CoreScrollBarEx29.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx29.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx29.TabIndex = 248;
            this.CoreScrollBarEx29.TabStop = false;
            this.CoreScrollBarEx29.Tag = "29";
            this.CoreScrollBarEx29.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx28
            // 
            this.CoreScrollBarEx28.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx28.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx28.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx28.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx28.Location = new System.Drawing.Point(152, 849);
            this.CoreScrollBarEx28.Name = "CoreScrollBarEx28";
            this.CoreScrollBarEx28.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx28.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx28.TabIndex = 245;
            this.CoreScrollBarEx28.TabStop = false;
            this.CoreScrollBarEx28.Tag = "28";
            this.CoreScrollBarEx28.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreAct_str28
            // 
            this.CoreAct_str28.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str28.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str28.Location = new System.Drawing.Point(272, 855);
            this.CoreAct_str28.Name = "CoreAct_str28";
            this.CoreAct_str28.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str28.TabIndex = 308;
            this.CoreAct_str28.Tag = "28";
            this.CoreAct_str28.Text = "3500.0M";
            // 
            // CoreRatiotextBox32
            // 
            this.CoreRatiotextBox32.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox32.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox32.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox32.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox32.Location = new System.Drawing.Point(121, 957);
            this.CoreRatiotextBox32.MaxLength = 2;
            this.CoreRatiotextBox32.Name = "CoreRatiotextBox32";
            this.CoreRatiotextBox32.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox32.TabIndex = 159;
            this.CoreRatiotextBox32.Tag = "32";
            this.CoreRatiotextBox32.Text = "35";
            this.CoreRatiotextBox32.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox32.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox32.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox32.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox32.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str28
            // 
            this.Core_str28.AutoSize = true;
            this.Core_str28.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str28.ForeColor = System.Drawing.Color.White;
            this.Core_str28.Location = new System.Drawing.Point(10, 849);
            this.Core_str28.Name = "Core_str28";
            this.Core_str28.Size = new System.Drawing.Size(110, 19);
            this.Core_str28.TabIndex = 284;
            this.Core_str28.Tag = "28";
            this.Core_str28.Text = "28 Active Cores";
            // 
            // CoreAct_str26
            // 
            this.CoreAct_str26.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str26.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str26.Location = new System.Drawing.Point(272, 801);
            this.CoreAct_str26.Name = "CoreAct_str26";
            this.CoreAct_str26.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str26.TabIndex = 306;
            this.CoreAct_str26.Tag = "26";
            this.CoreAct_str26.Text = "3500.0M";
            // 
            // CoreScrollBarEx27
            // 
            this.CoreScrollBarEx27.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx27.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx27.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx27.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx27.Location = new System.Drawing.Point(152, 822);
            this.CoreScrollBarEx27.Name = "CoreScrollBarEx27";
            this.CoreScrollBarEx27.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx27.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx27.TabIndex = 242;
            this.CoreScrollBarEx27.TabStop = false;
            this.CoreScrollBarEx27.Tag = "27";
            this.CoreScrollBarEx27.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreRatiotextBox27
            // 
            this.CoreRatiotextBox27.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox27.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox27.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox27.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox27.Location = new System.Drawing.Point(121, 822);
            this.CoreRatiotextBox27.MaxLength = 2;
            this.CoreRatiotextBox27.Name = "CoreRatiotextBox27";
            this.CoreRatiotextBox27.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox27.TabIndex = 144;
            this.CoreRatiotextBox27.Tag = "27";
            this.CoreRatiotextBox27.Text = "35";
            this.CoreRatiotextBox27.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox27.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox27.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox27.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox27.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreScrollBarEx32
            // 
            this.CoreScrollBarEx32.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx32.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx32.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx32.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx32.Location = new System.Drawing.Point(152, 957);
            this.CoreScrollBarEx32.Name = "CoreScrollBarEx32";
            this.CoreScrollBarEx32.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx32.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx32.TabIndex = 257;
            this.CoreScrollBarEx32.TabStop = false;
            this.CoreScrollBarEx32.Tag = "32";
            this.CoreScrollBarEx32.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // Core_str32
            // 
            this.Core_str32.AutoSize = true;
            this.Core_str32.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str32.ForeColor = System.Drawing.Color.White;
            this.Core_str32.Location = new System.Drawing.Point(10, 957);
            this.Core_str32.Name = "Core_str32";
            this.Core_str32.Size = new System.Drawing.Size(110, 19);
            this.Core_str32.TabIndex = 288;
            this.Core_str32.Tag = "32";
            this.Core_str32.Text = "32 Active Cores";
            // 
            // CoreAct_str27
            // 
            this.CoreAct_str27.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str27.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str27.Location = new System.Drawing.Point(272, 828);
            this.CoreAct_str27.Name = "CoreAct_str27";
            this.CoreAct_str27.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str27.TabIndex = 307;
            this.CoreAct_str27.Tag = "27";
            this.CoreAct_str27.Text = "3500.0M";
            // 
            // CoreRatiotextBox28
            // 
            this.CoreRatiotextBox28.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox28.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox28.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox28.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox28.Location = new System.Drawing.Point(121, 849);
            this.CoreRatiotextBox28.MaxLength = 2;
            this.CoreRatiotextBox28.Name = "CoreRatiotextBox28";
            this.CoreRatiotextBox28.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox28.TabIndex = 147;
            this.CoreRatiotextBox28.Tag = "28";
            this.CoreRatiotextBox28.Text = "35";
            this.CoreRatiotextBox28.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox28.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox28.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox28.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox28.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreAct_str24
            // 
            this.CoreAct_str24.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str24.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str24.Location = new System.Drawing.Point(272, 747);
            this.CoreAct_str24.Name = "CoreAct_str24";
            this.CoreAct_str24.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str24.TabIndex = 280;
            this.CoreAct_str24.Tag = "24";
            this.CoreAct_str24.Text = "3500.0M";
            // 
            // CoreRatiotextBox17
            // 
            this.CoreRatiotextBox17.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox17.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox17.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox17.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox17.Location = new System.Drawing.Point(121, 552);
            this.CoreRatiotextBox17.MaxLength = 2;
            this.CoreRatiotextBox17.Name = "CoreRatiotextBox17";
            this.CoreRatiotextBox17.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox17.TabIndex = 114;
            this.CoreRatiotextBox17.Tag = "17";
            this.CoreRatiotextBox17.Text = "35";
            this.CoreRatiotextBox17.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox17.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox17.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox17.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox17.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreRatiotextBox22
            // 
            this.CoreRatiotextBox22.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox22.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox22.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox22.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox22.Location = new System.Drawing.Point(121, 687);
            this.CoreRatiotextBox22.MaxLength = 2;
            this.CoreRatiotextBox22.Name = "CoreRatiotextBox22";
            this.CoreRatiotextBox22.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox22.TabIndex = 129;
            this.CoreRatiotextBox22.Tag = "22";
            this.CoreRatiotextBox22.Text = "35";
            this.CoreRatiotextBox22.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox22.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox22.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox22.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox22.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreAct_str23
            // 
            this.CoreAct_str23.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str23.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str23.Location = new System.Drawing.Point(272, 720);
            this.CoreAct_str23.Name = "CoreAct_str23";
            this.CoreAct_str23.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str23.TabIndex = 279;
            this.CoreAct_str23.Tag = "23";
            this.CoreAct_str23.Text = "3500.0M";
            // 
            // CoreScrollBarEx22
            // 
            this.CoreScrollBarEx22.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx22.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx22.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx22.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx22.Location = new System.Drawing.Point(152, 687);
            this.CoreScrollBarEx22.Name = "CoreScrollBarEx22";
            this.CoreScrollBarEx22.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx22.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx22.TabIndex = 227;
            this.CoreScrollBarEx22.TabStop = false;
            this.CoreScrollBarEx22.Tag = "22";
            this.CoreScrollBarEx22.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx17
            // 
            this.CoreScrollBarEx17.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx17.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx17.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx17.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx17.Location = new System.Drawing.Point(152, 552);
            this.CoreScrollBarEx17.Name = "CoreScrollBarEx17";
            this.CoreScrollBarEx17.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx17.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx17.TabIndex = 212;
            this.CoreScrollBarEx17.TabStop = false;
            this.CoreScrollBarEx17.Tag = "17";
            this.CoreScrollBarEx17.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx18
            // 
            this.CoreScrollBarEx18.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx18.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx18.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx18.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx18.Location = new System.Drawing.Point(152, 579);
            this.CoreScrollBarEx18.Name = "CoreScrollBarEx18";
            this.CoreScrollBarEx18.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx18.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx18.TabIndex = 215;
            this.CoreScrollBarEx18.TabStop = false;
            this.CoreScrollBarEx18.Tag = "18";
            this.CoreScrollBarEx18.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreAct_str22
            // 
            this.CoreAct_str22.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str22.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str22.Location = new System.Drawing.Point(272, 693);
            this.CoreAct_str22.Name = "CoreAct_str22";
            this.CoreAct_str22.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str22.TabIndex = 278;
            this.CoreAct_str22.Tag = "22";
            this.CoreAct_str22.Text = "3500.0M";
            // 
            // Core_str18
            // 
            this.Core_str18.AutoSize = true;
            this.Core_str18.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str18.ForeColor = System.Drawing.Color.White;
            this.Core_str18.Location = new System.Drawing.Point(10, 579);
            this.Core_str18.Name = "Core_str18";
            this.Core_str18.Size = new System.Drawing.Size(110, 19);
            this.Core_str18.TabIndex = 250;
            this.Core_str18.Tag = "18";
            this.Core_str18.Text = "18 Active Cores";
            // 
            // CoreScrollBarEx23
            // 
            this.CoreScrollBarEx23.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx23.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx23.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx23.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx23.Location = new System.Drawing.Point(152, 714);
            this.CoreScrollBarEx23.Name = "CoreScrollBarEx23";
            this.CoreScrollBarEx23.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx23.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx23.TabIndex = 230;
            this.CoreScrollBarEx23.TabStop = false;
            this.CoreScrollBarEx23.Tag = "23";
            this.CoreScrollBarEx23.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreRatiotextBox21
            // 
            this.CoreRatiotextBox21.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox21.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox21.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox21.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox21.Location = new System.Drawing.Point(121, 660);
            this.CoreRatiotextBox21.MaxLength = 2;
            this.CoreRatiotextBox21.Name = "CoreRatiotextBox21";
            this.CoreRatiotextBox21.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox21.TabIndex = 126;
            this.CoreRatiotextBox21.Tag = "21";
            this.CoreRatiotextBox21.Text = "35";
            this.CoreRatiotextBox21.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox21.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox21.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox21.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox21.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str22
            // 
            this.Core_str22.AutoSize = true;
            this.Core_str22.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str22.ForeColor = System.Drawing.Color.White;
            this.Core_str22.Location = new System.Drawing.Point(10, 687);
            this.Core_str22.Name = "Core_str22";
            this.Core_str22.Size = new System.Drawing.Size(110, 19);
            this.Core_str22.TabIndex = 254;
            this.Core_str22.Tag = "22";
            this.Core_str22.Text = "22 Active Cores";
            // 
            // Core_str17
            // 
            this.Core_str17.AutoSize = true;
            this.Core_str17.BackColor = System.Drawing.Color.Transparent;
            this.Core_str17.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str17.ForeColor = System.Drawing.Color.White;
            this.Core_str17.Location = new System.Drawing.Point(10, 552);
            this.Core_str17.Name = "Core_str17";
            this.Core_str17.Size = new System.Drawing.Size(110, 19);
            this.Core_str17.TabIndex = 249;
            this.Core_str17.Tag = "17";
            this.Core_str17.Text = "17 Active Cores";
            // 
            // Core_str19
            // 
            this.Core_str19.AutoSize = true;
            this.Core_str19.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str19.ForeColor = System.Drawing.Color.White;
            this.Core_str19.Location = new System.Drawing.Point(10, 606);
            this.Core_str19.Name = "Core_str19";
            this.Core_str19.Size = new System.Drawing.Size(110, 19);
            this.Core_str19.TabIndex = 251;
            this.Core_str19.Tag = "19";
            this.Core_str19.Text = "19 Active Cores";
            // 
            // CoreAct_str21
            // 
            this.CoreAct_str21.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str21.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str21.Location = new System.Drawing.Point(272, 666);
            this.CoreAct_str21.Name = "CoreAct_str21";
            this.CoreAct_str21.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str21.TabIndex = 277;
            this.CoreAct_str21.Tag = "21";
            this.CoreAct_str21.Text = "3500.0M";
            // 
            // CoreAct_str17
            // 
            this.CoreAct_str17.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str17.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str17.Location = new System.Drawing.Point(272, 558);
            this.CoreAct_str17.Name = "CoreAct_str17";
            this.CoreAct_str17.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str17.TabIndex = 273;
            this.CoreAct_str17.Tag = "17";
            this.CoreAct_str17.Text = "3500.0M";
            // 
            // CoreRatiotextBox18
            // 
            this.CoreRatiotextBox18.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox18.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox18.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox18.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox18.Location = new System.Drawing.Point(121, 579);
            this.CoreRatiotextBox18.MaxLength = 2;
            this.CoreRatiotextBox18.Name = "CoreRatiotextBox18";
            this.CoreRatiotextBox18.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox18.TabIndex = 117;
            this.CoreRatiotextBox18.Tag = "18";
            this.CoreRatiotextBox18.Text = "35";
            this.CoreRatiotextBox18.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox18.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox18.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox18.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox18.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str23
            // 
            this.Core_str23.AutoSize = true;
            this.Core_str23.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str23.ForeColor = System.Drawing.Color.White;
            this.Core_str23.Location = new System.Drawing.Point(10, 714);
            this.Core_str23.Name = "Core_str23";
            this.Core_str23.Size = new System.Drawing.Size(110, 19);
            this.Core_str23.TabIndex = 255;
            this.Core_str23.Tag = "23";
            this.Core_str23.Text = "23 Active Cores";
            // 
            // CoreRatiotextBox23
            // 
            this.CoreRatiotextBox23.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox23.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox23.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox23.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox23.Location = new System.Drawing.Point(121, 714);
            this.CoreRatiotextBox23.MaxLength = 2;
            this.CoreRatiotextBox23.Name = "CoreRatiotextBox23";
            this.CoreRatiotextBox23.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox23.TabIndex = 132;
            this.CoreRatiotextBox23.Tag = "23";
            this.CoreRatiotextBox23.Text = "35";
            this.CoreRatiotextBox23.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox23.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox23.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox23.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox23.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str21
            // 
            this.Core_str21.AutoSize = true;
            this.Core_str21.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str21.ForeColor = System.Drawing.Color.White;
            this.Core_str21.Location = new System.Drawing.Point(10, 660);
            this.Core_str21.Name = "Core_str21";
            this.Core_str21.Size = new System.Drawing.Size(110, 19);
            this.Core_str21.TabIndex = 253;
            this.Core_str21.Tag = "21";
            this.Core_str21.Text = "21 Active Cores";
            // 
            // CoreScrollBarEx21
            // 
            this.CoreScrollBarEx21.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx21.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx21.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx21.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx21.Location = new System.Drawing.Point(152, 660);
            this.CoreScrollBarEx21.Name = "CoreScrollBarEx21";
            this.CoreScrollBarEx21.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx21.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx21.TabIndex = 224;
            this.CoreScrollBarEx21.TabStop = false;
            this.CoreScrollBarEx21.Tag = "21";
            this.CoreScrollBarEx21.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx20
            // 
            this.CoreScrollBarEx20.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx20.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx20.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx20.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx20.Location = new System.Drawing.Point(152, 633);
            this.CoreScrollBarEx20.Name = "CoreScrollBarEx20";
            this.CoreScrollBarEx20.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx20.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx20.TabIndex = 221;
            this.CoreScrollBarEx20.TabStop = false;
            this.CoreScrollBarEx20.Tag = "20";
            this.CoreScrollBarEx20.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreAct_str20
            // 
            this.CoreAct_str20.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str20.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str20.Location = new System.Drawing.Point(272, 639);
            this.CoreAct_str20.Name = "CoreAct_str20";
            this.CoreAct_str20.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str20.TabIndex = 276;
            this.CoreAct_str20.Tag = "20";
            this.CoreAct_str20.Text = "3500.0M";
            // 
            // CoreRatiotextBox24
            // 
            this.CoreRatiotextBox24.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox24.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox24.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox24.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox24.Location = new System.Drawing.Point(121, 741);
            this.CoreRatiotextBox24.MaxLength = 2;
            this.CoreRatiotextBox24.Name = "CoreRatiotextBox24";
            this.CoreRatiotextBox24.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox24.TabIndex = 135;
            this.CoreRatiotextBox24.Tag = "24";
            this.CoreRatiotextBox24.Text = "35";
            this.CoreRatiotextBox24.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox24.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox24.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox24.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox24.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str20
            // 
            this.Core_str20.AutoSize = true;
            this.Core_str20.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str20.ForeColor = System.Drawing.Color.White;
            this.Core_str20.Location = new System.Drawing.Point(10, 633);
            this.Core_str20.Name = "Core_str20";
            this.Core_str20.Size = new System.Drawing.Size(110, 19);
            this.Core_str20.TabIndex = 252;
            this.Core_str20.Tag = "20";
            this.Core_str20.Text = "20 Active Cores";
            // 
            // CoreAct_str18
            // 
            this.CoreAct_str18.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str18.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str18.Location = new System.Drawing.Point(272, 585);
            this.CoreAct_str18.Name = "CoreAct_str18";
            this.CoreAct_str18.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str18.TabIndex = 274;
            this.CoreAct_str18.Tag = "18";
            this.CoreAct_str18.Text = "3500.0M";
            // 
            // CoreScrollBarEx19
            // 
            this.CoreScrollBarEx19.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx19.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx19.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx19.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx19.Location = new System.Drawing.Point(152, 606);
            this.CoreScrollBarEx19.Name = "CoreScrollBarEx19";
            this.CoreScrollBarEx19.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx19.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx19.TabIndex = 218;
            this.CoreScrollBarEx19.TabStop = false;
            this.CoreScrollBarEx19.Tag = "19";
            this.CoreScrollBarEx19.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreRatiotextBox19
            // 
            this.CoreRatiotextBox19.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox19.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox19.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox19.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox19.Location = new System.Drawing.Point(121, 606);
            this.CoreRatiotextBox19.MaxLength = 2;
            this.CoreRatiotextBox19.Name = "CoreRatiotextBox19";
            this.CoreRatiotextBox19.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox19.TabIndex = 120;
            this.CoreRatiotextBox19.Tag = "19";
            this.CoreRatiotextBox19.Text = "35";
            this.CoreRatiotextBox19.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox19.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox19.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox19.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox19.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreScrollBarEx24
            // 
            this.CoreScrollBarEx24.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx24.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx24.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx24.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx24.Location = new System.Drawing.Point(152, 741);
            this.CoreScrollBarEx24.Name = "CoreScrollBarEx24";
            this.CoreScrollBarEx24.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx24.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx24.TabIndex = 233;
            this.CoreScrollBarEx24.TabStop = false;
            this.CoreScrollBarEx24.Tag = "24";
            this.CoreScrollBarEx24.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // Core_str24
            // 
            this.Core_str24.AutoSize = true;
            this.Core_str24.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str24.ForeColor = System.Drawing.Color.White;
            this.Core_str24.Location = new System.Drawing.Point(10, 741);
            this.Core_str24.Name = "Core_str24";
            this.Core_str24.Size = new System.Drawing.Size(110, 19);
            this.Core_str24.TabIndex = 256;
            this.Core_str24.Tag = "24";
            this.Core_str24.Text = "24 Active Cores";
            // 
            // CoreAct_str19
            // 
            this.CoreAct_str19.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str19.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str19.Location = new System.Drawing.Point(272, 612);
            this.CoreAct_str19.Name = "CoreAct_str19";
            this.CoreAct_str19.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str19.TabIndex = 275;
            this.CoreAct_str19.Tag = "19";
            this.CoreAct_str19.Text = "3500.0M";
            // 
            // CoreRatiotextBox20
            // 
            this.CoreRatiotextBox20.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox20.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox20.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox20.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox20.Location = new System.Drawing.Point(121, 633);
            this.CoreRatiotextBox20.MaxLength = 2;
            this.CoreRatiotextBox20.Name = "CoreRatiotextBox20";
            this.CoreRatiotextBox20.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox20.TabIndex = 123;
            this.CoreRatiotextBox20.Tag = "20";
            this.CoreRatiotextBox20.Text = "35";
            this.CoreRatiotextBox20.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox20.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox20.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox20.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox20.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreAct_str16
            // 
            this.CoreAct_str16.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str16.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str16.Location = new System.Drawing.Point(272, 531);
            this.CoreAct_str16.Name = "CoreAct_str16";
            this.CoreAct_str16.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str16.TabIndex = 248;
            this.CoreAct_str16.Tag = "16";
            this.CoreAct_str16.Text = "3500.0M";
            // 
            // CoreRatiotextBox9
            // 
            this.CoreRatiotextBox9.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox9.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox9.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox9.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox9.Location = new System.Drawing.Point(112, 336);
            this.CoreRatiotextBox9.MaxLength = 2;
            this.CoreRatiotextBox9.Name = "CoreRatiotextBox9";
            this.CoreRatiotextBox9.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox9.TabIndex = 90;
            this.CoreRatiotextBox9.Tag = "9";
            this.CoreRatiotextBox9.Text = "35";
            this.CoreRatiotextBox9.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox9.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox9.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox9.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox9.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreRatiotextBox14
            // 
            this.CoreRatiotextBox14.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox14.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox14.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox14.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox14.Location = new System.Drawing.Point(121, 471);
            this.CoreRatiotextBox14.MaxLength = 2;
            this.CoreRatiotextBox14.Name = "CoreRatiotextBox14";
            this.CoreRatiotextBox14.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox14.TabIndex = 105;
            this.CoreRatiotextBox14.Tag = "14";
            this.CoreRatiotextBox14.Text = "35";
            this.CoreRatiotextBox14.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox14.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox14.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox14.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox14.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreAct_str15
            // 
            this.CoreAct_str15.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str15.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str15.Location = new System.Drawing.Point(272, 504);
            this.CoreAct_str15.Name = "CoreAct_str15";
            this.CoreAct_str15.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str15.TabIndex = 247;
            this.CoreAct_str15.Tag = "15";
            this.CoreAct_str15.Text = "3500.0M";
            // 
            // CoreScrollBarEx14
            // 
            this.CoreScrollBarEx14.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx14.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx14.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx14.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx14.Location = new System.Drawing.Point(152, 471);
            this.CoreScrollBarEx14.Name = "CoreScrollBarEx14";
            this.CoreScrollBarEx14.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx14.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx14.TabIndex = 203;
            this.CoreScrollBarEx14.TabStop = false;
            this.CoreScrollBarEx14.Tag = "14";
            this.CoreScrollBarEx14.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx9
            // 
            this.CoreScrollBarEx9.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx9.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx9.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx9.Location = new System.Drawing.Point(143, 336);
            this.CoreScrollBarEx9.Name = "CoreScrollBarEx9";
            this.CoreScrollBarEx9.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx9.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx9.TabIndex = 188;
            this.CoreScrollBarEx9.TabStop = false;
            this.CoreScrollBarEx9.Tag = "9";
            this.CoreScrollBarEx9.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx10
            // 
            this.CoreScrollBarEx10.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx10.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx10.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx10.Location = new System.Drawing.Point(152, 363);
            this.CoreScrollBarEx10.Name = "CoreScrollBarEx10";
            this.CoreScrollBarEx10.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx10.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx10.TabIndex = 191;
            this.CoreScrollBarEx10.TabStop = false;
            this.CoreScrollBarEx10.Tag = "10";
            this.CoreScrollBarEx10.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreAct_str14
            // 
            this.CoreAct_str14.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str14.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str14.Location = new System.Drawing.Point(269, 479);
            this.CoreAct_str14.Name = "CoreAct_str14";
            this.CoreAct_str14.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str14.TabIndex = 246;
            this.CoreAct_str14.Tag = "14";
            this.CoreAct_str14.Text = "3500.0M";
            // 
            // Core_str10
            // 
            this.Core_str10.AutoSize = true;
            this.Core_str10.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str10.ForeColor = System.Drawing.Color.White;
            this.Core_str10.Location = new System.Drawing.Point(10, 363);
            this.Core_str10.Name = "Core_str10";
            this.Core_str10.Size = new System.Drawing.Size(110, 19);
            this.Core_str10.TabIndex = 218;
            this.Core_str10.Tag = "10";
            this.Core_str10.Text = "10 Active Cores";
            // 
            // CoreScrollBarEx15
            // 
            this.CoreScrollBarEx15.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx15.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx15.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx15.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx15.Location = new System.Drawing.Point(152, 498);
            this.CoreScrollBarEx15.Name = "CoreScrollBarEx15";
            this.CoreScrollBarEx15.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx15.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx15.TabIndex = 206;
            this.CoreScrollBarEx15.TabStop = false;
            this.CoreScrollBarEx15.Tag = "15";
            this.CoreScrollBarEx15.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreRatiotextBox13
            // 
            this.CoreRatiotextBox13.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox13.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox13.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox13.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox13.Location = new System.Drawing.Point(121, 444);
            this.CoreRatiotextBox13.MaxLength = 2;
            this.CoreRatiotextBox13.Name = "CoreRatiotextBox13";
            this.CoreRatiotextBox13.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox13.TabIndex = 102;
            this.CoreRatiotextBox13.Tag = "13";
            this.CoreRatiotextBox13.Text = "35";
            this.CoreRatiotextBox13.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox13.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox13.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox13.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox13.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str14
            // 
            this.Core_str14.AutoSize = true;
            this.Core_str14.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str14.ForeColor = System.Drawing.Color.White;
            this.Core_str14.Location = new System.Drawing.Point(10, 471);
            this.Core_str14.Name = "Core_str14";
            this.Core_str14.Size = new System.Drawing.Size(110, 19);
            this.Core_str14.TabIndex = 222;
            this.Core_str14.Tag = "14";
            this.Core_str14.Text = "14 Active Cores";
            // 
            // Core_str9
            // 
            this.Core_str9.AutoSize = true;
            this.Core_str9.BackColor = System.Drawing.Color.Transparent;
            this.Core_str9.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str9.ForeColor = System.Drawing.Color.White;
            this.Core_str9.Location = new System.Drawing.Point(10, 336);
            this.Core_str9.Name = "Core_str9";
            this.Core_str9.Size = new System.Drawing.Size(102, 19);
            this.Core_str9.TabIndex = 217;
            this.Core_str9.Tag = "9";
            this.Core_str9.Text = "9 Active Cores";
            // 
            // Core_str11
            // 
            this.Core_str11.AutoSize = true;
            this.Core_str11.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str11.ForeColor = System.Drawing.Color.White;
            this.Core_str11.Location = new System.Drawing.Point(10, 390);
            this.Core_str11.Name = "Core_str11";
            this.Core_str11.Size = new System.Drawing.Size(110, 19);
            this.Core_str11.TabIndex = 219;
            this.Core_str11.Tag = "11";
            this.Core_str11.Text = "11 Active Cores";
            // 
            // CoreAct_str13
            // 
            this.CoreAct_str13.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str13.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str13.Location = new System.Drawing.Point(272, 450);
            this.CoreAct_str13.Name = "CoreAct_str13";
            this.CoreAct_str13.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str13.TabIndex = 245;
            this.CoreAct_str13.Tag = "13";
            this.CoreAct_str13.Text = "3500.0M";
            // 
            // CoreAct_str9
            // 
            this.CoreAct_str9.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str9.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str9.Location = new System.Drawing.Point(272, 342);
            this.CoreAct_str9.Name = "CoreAct_str9";
            this.CoreAct_str9.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str9.TabIndex = 241;
            this.CoreAct_str9.Tag = "9";
            this.CoreAct_str9.Text = "3500.0M";
            // 
            // CoreRatiotextBox10
            // 
            this.CoreRatiotextBox10.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox10.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox10.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox10.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox10.Location = new System.Drawing.Point(121, 363);
            this.CoreRatiotextBox10.MaxLength = 2;
            this.CoreRatiotextBox10.Name = "CoreRatiotextBox10";
            this.CoreRatiotextBox10.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox10.TabIndex = 93;
            this.CoreRatiotextBox10.Tag = "10";
            this.CoreRatiotextBox10.Text = "35";
            this.CoreRatiotextBox10.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox10.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox10.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox10.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox10.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str15
            // 
            this.Core_str15.AutoSize = true;
            this.Core_str15.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str15.ForeColor = System.Drawing.Color.White;
            this.Core_str15.Location = new System.Drawing.Point(10, 498);
            this.Core_str15.Name = "Core_str15";
            this.Core_str15.Size = new System.Drawing.Size(110, 19);
            this.Core_str15.TabIndex = 223;
            this.Core_str15.Tag = "15";
            this.Core_str15.Text = "15 Active Cores";
            // 
            // CoreRatiotextBox15
            // 
            this.CoreRatiotextBox15.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox15.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox15.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox15.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox15.Location = new System.Drawing.Point(121, 498);
            this.CoreRatiotextBox15.MaxLength = 2;
            this.CoreRatiotextBox15.Name = "CoreRatiotextBox15";
            this.CoreRatiotextBox15.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox15.TabIndex = 108;
            this.CoreRatiotextBox15.Tag = "15";
            this.CoreRatiotextBox15.Text = "35";
            this.CoreRatiotextBox15.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox15.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox15.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox15.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox15.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str13
            // 
            this.Core_str13.AutoSize = true;
            this.Core_str13.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str13.ForeColor = System.Drawing.Color.White;
            this.Core_str13.Location = new System.Drawing.Point(10, 444);
            this.Core_str13.Name = "Core_str13";
            this.Core_str13.Size = new System.Drawing.Size(110, 19);
            this.Core_str13.TabIndex = 221;
            this.Core_str13.Tag = "13";
            this.Core_str13.Text = "13 Active Cores";
            // 
            // CoreScrollBarEx13
            // 
            this.CoreScrollBarEx13.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx13.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx13.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx13.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx13.Location = new System.Drawing.Point(152, 444);
            this.CoreScrollBarEx13.Name = "CoreScrollBarEx13";
            this.CoreScrollBarEx13.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx13.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx13.TabIndex = 200;
            this.CoreScrollBarEx13.TabStop = false;
            this.CoreScrollBarEx13.Tag = "13";
            this.CoreScrollBarEx13.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx12
            // 
            this.CoreScrollBarEx12.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx12.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx12.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx12.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx12.Location = new System.Drawing.Point(152, 417);
            this.CoreScrollBarEx12.Name = "CoreScrollBarEx12";
            this.CoreScrollBarEx12.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx12.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx12.TabIndex = 197;
            this.CoreScrollBarEx12.TabStop = false;
            this.CoreScrollBarEx12.Tag = "12";
            this.CoreScrollBarEx12.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreAct_str12
            // 
            this.CoreAct_str12.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str12.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str12.Location = new System.Drawing.Point(272, 423);
            this.CoreAct_str12.Name = "CoreAct_str12";
            this.CoreAct_str12.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str12.TabIndex = 244;
            this.CoreAct_str12.Tag = "12";
            this.CoreAct_str12.Text = "3500.0M";
            // 
            // CoreRatiotextBox16
            // 
            this.CoreRatiotextBox16.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox16.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox16.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox16.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox16.Location = new System.Drawing.Point(121, 525);
            this.CoreRatiotextBox16.MaxLength = 2;
            this.CoreRatiotextBox16.Name = "CoreRatiotextBox16";
            this.CoreRatiotextBox16.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox16.TabIndex = 111;
            this.CoreRatiotextBox16.Tag = "16";
            this.CoreRatiotextBox16.Text = "35";
            this.CoreRatiotextBox16.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox16.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox16.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox16.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox16.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // Core_str12
            // 
            this.Core_str12.AutoSize = true;
            this.Core_str12.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str12.ForeColor = System.Drawing.Color.White;
            this.Core_str12.Location = new System.Drawing.Point(10, 417);
            this.Core_str12.Name = "Core_str12";
            this.Core_str12.Size = new System.Drawing.Size(110, 19);
            this.Core_str12.TabIndex = 220;
            this.Core_str12.Tag = "12";
            this.Core_str12.Text = "12 Active Cores";
            // 
            // CoreAct_str10
            // 
            this.CoreAct_str10.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str10.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str10.Location = new System.Drawing.Point(272, 369);
            this.CoreAct_str10.Name = "CoreAct_str10";
            this.CoreAct_str10.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str10.TabIndex = 242;
            this.CoreAct_str10.Tag = "10";
            this.CoreAct_str10.Text = "3500.0M";
            // 
            // CoreScrollBarEx11
            // 
            this.CoreScrollBarEx11.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx11.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx11.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx11.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx11.Location = new System.Drawing.Point(152, 390);
            this.CoreScrollBarEx11.Name = "CoreScrollBarEx11";
            this.CoreScrollBarEx11.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx11.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx11.TabIndex = 194;
            this.CoreScrollBarEx11.TabStop = false;
            this.CoreScrollBarEx11.Tag = "11";
            this.CoreScrollBarEx11.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreRatiotextBox11
            // 
            this.CoreRatiotextBox11.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox11.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox11.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox11.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox11.Location = new System.Drawing.Point(121, 390);
            this.CoreRatiotextBox11.MaxLength = 2;
            this.CoreRatiotextBox11.Name = "CoreRatiotextBox11";
            this.CoreRatiotextBox11.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox11.TabIndex = 96;
            this.CoreRatiotextBox11.Tag = "11";
            this.CoreRatiotextBox11.Text = "35";
            this.CoreRatiotextBox11.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox11.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox11.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox11.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox11.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreScrollBarEx16
            // 
            this.CoreScrollBarEx16.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx16.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx16.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx16.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx16.Location = new System.Drawing.Point(152, 525);
            this.CoreScrollBarEx16.Name = "CoreScrollBarEx16";
            this.CoreScrollBarEx16.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx16.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx16.TabIndex = 209;
            this.CoreScrollBarEx16.TabStop = false;
            this.CoreScrollBarEx16.Tag = "16";
            this.CoreScrollBarEx16.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // Core_str16
            // 
            this.Core_str16.AutoSize = true;
            this.Core_str16.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str16.ForeColor = System.Drawing.Color.White;
            this.Core_str16.Location = new System.Drawing.Point(10, 525);
            this.Core_str16.Name = "Core_str16";
            this.Core_str16.Size = new System.Drawing.Size(110, 19);
            this.Core_str16.TabIndex = 224;
            this.Core_str16.Tag = "16";
            this.Core_str16.Text = "16 Active Cores";
            // 
            // CoreAct_str11
            // 
            this.CoreAct_str11.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str11.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str11.Location = new System.Drawing.Point(272, 396);
            this.CoreAct_str11.Name = "CoreAct_str11";
            this.CoreAct_str11.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str11.TabIndex = 243;
            this.CoreAct_str11.Tag = "11";
            this.CoreAct_str11.Text = "3500.0M";
            // 
            // CoreRatiotextBox12
            // 
            this.CoreRatiotextBox12.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox12.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox12.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox12.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox12.Location = new System.Drawing.Point(121, 417);
            this.CoreRatiotextBox12.MaxLength = 2;
            this.CoreRatiotextBox12.Name = "CoreRatiotextBox12";
            this.CoreRatiotextBox12.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox12.TabIndex = 99;
            this.CoreRatiotextBox12.Tag = "12";
            this.CoreRatiotextBox12.Text = "35";
            this.CoreRatiotextBox12.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox12.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox12.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox12.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox12.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CPUinfo_TDPLabel
            // 
            this.CPUinfo_TDPLabel.BackColor = System.Drawing.Color.FromArgb(36, 36, 36);
            this.CPUinfo_TDPLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUinfo_TDPLabel.ForeColor = System.Drawing.Color.White;
            this.CPUinfo_TDPLabel.Location = new System.Drawing.Point(257, 40);
            this.CPUinfo_TDPLabel.Name = "CPUinfo_TDPLabel";
            this.CPUinfo_TDPLabel.Size = new System.Drawing.Size(53, 19);
            this.CPUinfo_TDPLabel.TabIndex = 194;
            this.CPUinfo_TDPLabel.Text = "115W";
            this.CPUinfo_TDPLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CPUinfo_TDP
            // 
            this.CPUinfo_TDP.BackColor = System.Drawing.Color.FromArgb(36, 36, 36);
            this.CPUinfo_TDP.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUinfo_TDP.ForeColor = System.Drawing.Color.Gray;
            this.CPUinfo_TDP.Location = new System.Drawing.Point(185, 40);
            this.CPUinfo_TDP.Name = "CPUinfo_TDP";
            this.CPUinfo_TDP.Size = new System.Drawing.Size(72, 19);
            this.CPUinfo_TDP.TabIndex = 193;
            this.CPUinfo_TDP.Text = "Max TDP:";
            this.CPUinfo_TDP.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ScrollViewRange_Label
            // 
            this.ScrollViewRange_Label.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ScrollViewRange_Label.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.ScrollViewRange_Label.Location = new System.Drawing.Point(360, 142);
            this.ScrollViewRange_Label.Name = "ScrollViewRange_Label";
            this.ScrollViewRange_Label.Size = new System.Drawing.Size(126, 19);
            this.ScrollViewRange_Label.TabIndex = 216;
            this.ScrollViewRange_Label.Text = "Time Interval";
            this.ScrollViewRange_Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CPUinfo_ThreadsLabel
            // 
            this.CPUinfo_ThreadsLabel.BackColor = System.Drawing.Color.FromArgb(36, 36, 36);
            this.CPUinfo_ThreadsLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUinfo_ThreadsLabel.ForeColor = System.Drawing.Color.White;
            this.CPUinfo_ThreadsLabel.Location = new System.Drawing.Point(159, 40);
            this.CPUinfo_ThreadsLabel.Name = "CPUinfo_ThreadsLabel";
            this.CPUinfo_ThreadsLabel.Size = new System.Drawing.Size(30, 19);
            this.CPUinfo_ThreadsLabel.TabIndex = 192;
            this.CPUinfo_ThreadsLabel.Text = "4";
            this.CPUinfo_ThreadsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CacheLabel
            // 
            this.CacheLabel.BackColor = System.Drawing.Color.Transparent;
            this.CacheLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheLabel.ForeColor = System.Drawing.Color.White;
            this.CacheLabel.Location = new System.Drawing.Point(10, 978);
            this.CacheLabel.Name = "CacheLabel";
            this.CacheLabel.Size = new System.Drawing.Size(87, 19);
            this.CacheLabel.TabIndex = 215;
            this.CacheLabel.Text = "CPU Cache:";
            // 
            // CPUinfo_Threads
            // 
            this.CPUinfo_Threads.BackColor = System.Drawing.Color.FromArgb(36, 36, 36);
            this.CPUinfo_Threads.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUinfo_Threads.ForeColor = System.Drawing.Color.Gray;
            this.CPUinfo_Threads.Location = new System.Drawing.Point(94, 40);
            this.CPUinfo_Threads.Name = "CPUinfo_Threads";
            this.CPUinfo_Threads.Size = new System.Drawing.Size(65, 19);
            this.CPUinfo_Threads.TabIndex = 190;
            this.CPUinfo_Threads.Text = "Threads:";
            this.CPUinfo_Threads.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CacheL3WayLabel
            // 
            this.CacheL3WayLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL3WayLabel.ForeColor = System.Drawing.Color.White;
            this.CacheL3WayLabel.Location = new System.Drawing.Point(195, 1062);
            this.CacheL3WayLabel.Name = "CacheL3WayLabel";
            this.CacheL3WayLabel.Size = new System.Drawing.Size(60, 20);
            this.CacheL3WayLabel.TabIndex = 214;
            this.CacheL3WayLabel.Text = "16-way";
            // 
            // CPUinfo_CoresLabel
            // 
            this.CPUinfo_CoresLabel.BackColor = System.Drawing.Color.FromArgb(36, 36, 36);
            this.CPUinfo_CoresLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUinfo_CoresLabel.ForeColor = System.Drawing.Color.White;
            this.CPUinfo_CoresLabel.Location = new System.Drawing.Point(70, 40);
            this.CPUinfo_CoresLabel.Name = "CPUinfo_CoresLabel";
            this.CPUinfo_CoresLabel.Size = new System.Drawing.Size(30, 19);
            this.CPUinfo_CoresLabel.TabIndex = 191;
            this.CPUinfo_CoresLabel.Text = "4";
            this.CPUinfo_CoresLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CacheL2WayLabel
            // 
            this.CacheL2WayLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL2WayLabel.ForeColor = System.Drawing.Color.White;
            this.CacheL2WayLabel.Location = new System.Drawing.Point(195, 1041);
            this.CacheL2WayLabel.Name = "CacheL2WayLabel";
            this.CacheL2WayLabel.Size = new System.Drawing.Size(60, 20);
            this.CacheL2WayLabel.TabIndex = 213;
            this.CacheL2WayLabel.Text = "16-way";
            // 
            // CPUinfo_Cores
            // 
            this.CPUinfo_Cores.BackColor = System.Drawing.Color.FromArgb(36, 36, 36);
            this.CPUinfo_Cores.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUinfo_Cores.ForeColor = System.Drawing.Color.Gray;
            this.CPUinfo_Cores.Location = new System.Drawing.Point(10, 40);
            this.CPUinfo_Cores.Margin = new System.Windows.Forms.Padding(0);
            this.CPUinfo_Cores.Name = "CPUinfo_Cores";
            this.CPUinfo_Cores.Size = new System.Drawing.Size(60, 19);
            this.CPUinfo_Cores.TabIndex = 189;
            this.CPUinfo_Cores.Text = "Cores:";
            this.CPUinfo_Cores.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CacheL1InstWayLabel
            // 
            this.CacheL1InstWayLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL1InstWayLabel.ForeColor = System.Drawing.Color.White;
            this.CacheL1InstWayLabel.Location = new System.Drawing.Point(195, 1020);
            this.CacheL1InstWayLabel.Name = "CacheL1InstWayLabel";
            this.CacheL1InstWayLabel.Size = new System.Drawing.Size(60, 20);
            this.CacheL1InstWayLabel.TabIndex = 212;
            this.CacheL1InstWayLabel.Text = "16-way";
            // 
            // CacheL1DataWayLabel
            // 
            this.CacheL1DataWayLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL1DataWayLabel.ForeColor = System.Drawing.Color.White;
            this.CacheL1DataWayLabel.Location = new System.Drawing.Point(195, 999);
            this.CacheL1DataWayLabel.Name = "CacheL1DataWayLabel";
            this.CacheL1DataWayLabel.Size = new System.Drawing.Size(60, 20);
            this.CacheL1DataWayLabel.TabIndex = 211;
            this.CacheL1DataWayLabel.Text = "16-way";
            // 
            // CacheL3SizeLabel
            // 
            this.CacheL3SizeLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL3SizeLabel.ForeColor = System.Drawing.Color.White;
            this.CacheL3SizeLabel.Location = new System.Drawing.Point(90, 1062);
            this.CacheL3SizeLabel.Name = "CacheL3SizeLabel";
            this.CacheL3SizeLabel.Size = new System.Drawing.Size(95, 20);
            this.CacheL3SizeLabel.TabIndex = 210;
            this.CacheL3SizeLabel.Text = "99 x 1024 KB";
            // 
            // CacheL2SizeLabel
            // 
            this.CacheL2SizeLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL2SizeLabel.ForeColor = System.Drawing.Color.White;
            this.CacheL2SizeLabel.Location = new System.Drawing.Point(90, 1041);
            this.CacheL2SizeLabel.Name = "CacheL2SizeLabel";
            this.CacheL2SizeLabel.Size = new System.Drawing.Size(95, 20);
            this.CacheL2SizeLabel.TabIndex = 209;
            this.CacheL2SizeLabel.Text = "99 x 1024 KB";
            // 
            // CacheL1InstSizeLabel
            // 
            this.CacheL1InstSizeLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL1InstSizeLabel.ForeColor = System.Drawing.Color.White;
            this.CacheL1InstSizeLabel.Location = new System.Drawing.Point(90, 1020);
            this.CacheL1InstSizeLabel.Name = "CacheL1InstSizeLabel";
            this.CacheL1InstSizeLabel.Size = new System.Drawing.Size(95, 20);
            this.CacheL1InstSizeLabel.TabIndex = 208;
            this.CacheL1InstSizeLabel.Text = "99 x 1024 KB";
            // 
            // CacheL1DataSizeLabel
            // 
            this.CacheL1DataSizeLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL1DataSizeLabel.ForeColor = System.Drawing.Color.White;
            this.CacheL1DataSizeLabel.Location = new System.Drawing.Point(90, 999);
            this.CacheL1DataSizeLabel.Name = "CacheL1DataSizeLabel";
            this.CacheL1DataSizeLabel.Size = new System.Drawing.Size(95, 20);
            this.CacheL1DataSizeLabel.TabIndex = 207;
            this.CacheL1DataSizeLabel.Text = "99 x 1024 KB";
            // 
            // CacheL3
            // 
            this.CacheL3.BackColor = System.Drawing.Color.Transparent;
            this.CacheL3.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL3.ForeColor = System.Drawing.Color.Gray;
            this.CacheL3.Location = new System.Drawing.Point(10, 1062);
            this.CacheL3.Name = "CacheL3";
            this.CacheL3.Size = new System.Drawing.Size(68, 19);
            this.CacheL3.TabIndex = 198;
            this.CacheL3.Text = "L3 Cache";
            // 
            // CacheL2
            // 
            this.CacheL2.BackColor = System.Drawing.Color.Transparent;
            this.CacheL2.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL2.ForeColor = System.Drawing.Color.Gray;
            this.CacheL2.Location = new System.Drawing.Point(10, 1041);
            this.CacheL2.Name = "CacheL2";
            this.CacheL2.Size = new System.Drawing.Size(68, 19);
            this.CacheL2.TabIndex = 197;
            this.CacheL2.Text = "L2 Cache";
            // 
            // CacheL1Inst
            // 
            this.CacheL1Inst.BackColor = System.Drawing.Color.Transparent;
            this.CacheL1Inst.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL1Inst.ForeColor = System.Drawing.Color.Gray;
            this.CacheL1Inst.Location = new System.Drawing.Point(10, 1020);
            this.CacheL1Inst.Name = "CacheL1Inst";
            this.CacheL1Inst.Size = new System.Drawing.Size(68, 19);
            this.CacheL1Inst.TabIndex = 196;
            this.CacheL1Inst.Text = "L1 Inst.";
            // 
            // CacheL1Data
            // 
            this.CacheL1Data.BackColor = System.Drawing.Color.Transparent;
            this.CacheL1Data.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CacheL1Data.ForeColor = System.Drawing.Color.Gray;
            this.CacheL1Data.Location = new System.Drawing.Point(10, 999);
            this.CacheL1Data.Name = "CacheL1Data";
            this.CacheL1Data.Size = new System.Drawing.Size(68, 19);
            this.CacheL1Data.TabIndex = 195;
            this.CacheL1Data.Text = "L1 Data";
            // 
            // CoreAct_str8
            // 
            this.CoreAct_str8.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str8.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str8.Location = new System.Drawing.Point(272, 315);
            this.CoreAct_str8.Name = "CoreAct_str8";
            this.CoreAct_str8.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str8.TabIndex = 99;
            this.CoreAct_str8.Tag = "8";
            this.CoreAct_str8.Text = "3500.0M";
            // 
            // customLabel1
            // 
            this.customLabel1.AutoSize = true;
            this.customLabel1.BackColor = System.Drawing.Color.Transparent;
            this.customLabel1.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.customLabel1.ForeColor = System.Drawing.Color.White;
            this.customLabel1.Location = new System.Drawing.Point(10, 67);
            this.customLabel1.Name = "customLabel1";
            this.customLabel1.Size = new System.Drawing.Size(42, 19);
            this.customLabel1.TabIndex = 88;
            this.customLabel1.Text = "BCLK";
            // 
            // CoreRatiotextBox1
            // 
            this.CoreRatiotextBox1.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox1.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox1.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox1.Location = new System.Drawing.Point(112, 120);
            this.CoreRatiotextBox1.MaxLength = 2;
            this.CoreRatiotextBox1.Name = "CoreRatiotextBox1";
            this.CoreRatiotextBox1.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox1.TabIndex = 66;
            this.CoreRatiotextBox1.Tag = "1";
            this.CoreRatiotextBox1.Text = "35";
            this.CoreRatiotextBox1.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox1.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox1.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox1.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox1.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreRatiotextBox6
            // 
            this.CoreRatiotextBox6.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox6.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox6.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox6.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox6.Location = new System.Drawing.Point(112, 255);
            this.CoreRatiotextBox6.MaxLength = 2;
            this.CoreRatiotextBox6.Name = "CoreRatiotextBox6";
            this.CoreRatiotextBox6.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox6.TabIndex = 81;
            this.CoreRatiotextBox6.Tag = "6";
            this.CoreRatiotextBox6.Text = "35";
            this.CoreRatiotextBox6.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox6.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox6.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox6.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox6.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreAct_str7
            // 
            this.CoreAct_str7.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str7.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str7.Location = new System.Drawing.Point(272, 288);
            this.CoreAct_str7.Name = "CoreAct_str7";
            this.CoreAct_str7.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str7.TabIndex = 98;
            this.CoreAct_str7.Tag = "7";
            this.CoreAct_str7.Text = "3500.0M";
            // 
            // CoreScrollBarEx6
            // 
            this.CoreScrollBarEx6.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx6.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx6.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx6.Location = new System.Drawing.Point(143, 255);
            this.CoreScrollBarEx6.Name = "CoreScrollBarEx6";
            this.CoreScrollBarEx6.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx6.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx6.TabIndex = 179;
            this.CoreScrollBarEx6.TabStop = false;
            this.CoreScrollBarEx6.Tag = "6";
            this.CoreScrollBarEx6.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreScrollBarEx1
            // 
            this.CoreScrollBarEx1.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx1.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx1.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx1.Location = new System.Drawing.Point(143, 120);
            this.CoreScrollBarEx1.Name = "CoreScrollBarEx1";
            this.CoreScrollBarEx1.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx1.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx1.TabIndex = 163;
            this.CoreScrollBarEx1.TabStop = false;
            this.CoreScrollBarEx1.Tag = "1";
            this.CoreScrollBarEx1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // BCLKscrollBarEx
            // 
            this.BCLKscrollBarEx.BackColor = System.Drawing.Color.Transparent;
            this.BCLKscrollBarEx.BorderColor = System.Drawing.Color.Black;
            this.BCLKscrollBarEx.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BCLKscrollBarEx.DisabledBorderColor = System.Drawing.Color.Black;
            this.BCLKscrollBarEx.LargeChange = 100;
            this.BCLKscrollBarEx.Location = new System.Drawing.Point(110, 66);
            this.BCLKscrollBarEx.Maximum = 70000;
            this.BCLKscrollBarEx.Minimum = 10000;
            this.BCLKscrollBarEx.Name = "BCLKscrollBarEx";
            this.BCLKscrollBarEx.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.BCLKscrollBarEx.Size = new System.Drawing.Size(200, 22);
            this.BCLKscrollBarEx.SmallChange = 10;
            this.BCLKscrollBarEx.TabIndex = 49;
            this.BCLKscrollBarEx.Value = 10000;
            this.BCLKscrollBarEx.Scroll += new System.Windows.Forms.ScrollEventHandler(this.BCLKscrollBarEx_Scroll);
            this.BCLKscrollBarEx.Enter += new System.EventHandler(this.BCLKscrollBarEx_Enter);
            // 
            // CoreScrollBarEx2
            // 
            this.CoreScrollBarEx2.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx2.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx2.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx2.Location = new System.Drawing.Point(143, 147);
            this.CoreScrollBarEx2.Name = "CoreScrollBarEx2";
            this.CoreScrollBarEx2.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx2.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx2.TabIndex = 167;
            this.CoreScrollBarEx2.TabStop = false;
            this.CoreScrollBarEx2.Tag = "2";
            this.CoreScrollBarEx2.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreMultipliers
            // 
            this.CoreMultipliers.AutoSize = true;
            this.CoreMultipliers.BackColor = System.Drawing.Color.Transparent;
            this.CoreMultipliers.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreMultipliers.ForeColor = System.Drawing.Color.White;
            this.CoreMultipliers.Location = new System.Drawing.Point(10, 96);
            this.CoreMultipliers.Name = "CoreMultipliers";
            this.CoreMultipliers.Size = new System.Drawing.Size(84, 19);
            this.CoreMultipliers.TabIndex = 91;
            this.CoreMultipliers.Text = "Multipliers:";
            // 
            // CoreAct_str6
            // 
            this.CoreAct_str6.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str6.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str6.Location = new System.Drawing.Point(272, 261);
            this.CoreAct_str6.Name = "CoreAct_str6";
            this.CoreAct_str6.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str6.TabIndex = 97;
            this.CoreAct_str6.Tag = "6";
            this.CoreAct_str6.Text = "3500.0M";
            // 
            // Core_str2
            // 
            this.Core_str2.AutoSize = true;
            this.Core_str2.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str2.ForeColor = System.Drawing.Color.White;
            this.Core_str2.Location = new System.Drawing.Point(10, 147);
            this.Core_str2.Name = "Core_str2";
            this.Core_str2.Size = new System.Drawing.Size(102, 19);
            this.Core_str2.TabIndex = 2;
            this.Core_str2.Tag = "2";
            this.Core_str2.Text = "2 Active Cores";
            // 
            // CoreScrollBarEx7
            // 
            this.CoreScrollBarEx7.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx7.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx7.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx7.Location = new System.Drawing.Point(143, 282);
            this.CoreScrollBarEx7.Name = "CoreScrollBarEx7";
            this.CoreScrollBarEx7.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx7.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx7.TabIndex = 182;
            this.CoreScrollBarEx7.TabStop = false;
            this.CoreScrollBarEx7.Tag = "7";
            this.CoreScrollBarEx7.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // BCLKtextBox
            // 
            this.BCLKtextBox.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.BCLKtextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BCLKtextBox.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.BCLKtextBox.ForeColor = System.Drawing.Color.White;
            this.BCLKtextBox.Location = new System.Drawing.Point(56, 67);
            this.BCLKtextBox.MaxLength = 6;
            this.BCLKtextBox.Name = "BCLKtextBox";
            this.BCLKtextBox.Size = new System.Drawing.Size(46, 20);
            this.BCLKtextBox.TabIndex = 46;
            this.BCLKtextBox.Text = "100.00";
            this.BCLKtextBox.TextChanged += new System.EventHandler(this.BCLKtextBox_TextChanged);
            this.BCLKtextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BCLKtextBox_KeyDown);
            this.BCLKtextBox.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.BCLKtextBox.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.BCLKtextBox.Validated += new System.EventHandler(this.BCLKtextBox_Validated);
            // 
            // ScrollViewRange_Box
            // 
            this.ScrollViewRange_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.ScrollViewRange_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.ScrollViewRange_Box.BackColor = System.Drawing.Color.Black;
            this.ScrollViewRange_Box.BorderColor = System.Drawing.Color.Black;
            this.ScrollViewRange_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.ScrollViewRange_Box.ButtonColor = System.Drawing.Color.Green;
            this.ScrollViewRange_Box.ColorSystem = System.Drawing.Color.Green;
            this.ScrollViewRange_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ScrollViewRange_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ScrollViewRange_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ScrollViewRange_Box.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ScrollViewRange_Box.ForeColor = System.Drawing.Color.DarkGray;
            this.ScrollViewRange_Box.FormattingEnabled = true;
            this.ScrollViewRange_Box.Location = new System.Drawing.Point(487, 141);
            this.ScrollViewRange_Box.Name = "ScrollViewRange_Box";
            this.ScrollViewRange_Box.Size = new System.Drawing.Size(70, 24);
            this.ScrollViewRange_Box.TabIndex = 272;
            this.ScrollViewRange_Box.Tag = "";
            this.ScrollViewRange_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.CPUForm_myComboBox_DrawItem);
            this.ScrollViewRange_Box.SelectedIndexChanged += new System.EventHandler(this.ScrollViewRange_Box_SelectedIndexChanged);
            // 
            // CoreRatiotextBox5
            // 
            this.CoreRatiotextBox5.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox5.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox5.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox5.Location = new System.Drawing.Point(112, 228);
            this.CoreRatiotextBox5.MaxLength = 2;
            this.CoreRatiotextBox5.Name = "CoreRatiotextBox5";
            this.CoreRatiotextBox5.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox5.TabIndex = 78;
            this.CoreRatiotextBox5.Tag = "5";
            this.CoreRatiotextBox5.Text = "35";
            this.CoreRatiotextBox5.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox5.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox5.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox5.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox5.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CPUApply_button
            // 
            this.CPUApply_button.BackColor = System.Drawing.Color.FromArgb(36, 0, 255, 0);
            this.CPUApply_button.ColorSystem = System.Drawing.Color.Green;
            this.CPUApply_button.FlatAppearance.BorderSize = 0;
            this.CPUApply_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.CPUApply_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CPUApply_button.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUApply_button.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.CPUApply_button.Location = new System.Drawing.Point(226, 4);
            this.CPUApply_button.Name = "CPUApply_button";
            this.CPUApply_button.Size = new System.Drawing.Size(60, 27);
            this.CPUApply_button.TabIndex = 41;
            this.CPUApply_button.Tag = "Apply to BIOS setting";
            this.CPUApply_button.Text = "Apply";
            this.CPUApply_button.UseVisualStyleBackColor = false;
            this.CPUApply_button.Click += new System.EventHandler(this.CPUApply_button_Click);
            this.CPUApply_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.CPUApply_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // Core_str6
            // 
            this.Core_str6.AutoSize = true;
            this.Core_str6.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str6.ForeColor = System.Drawing.Color.White;
            this.Core_str6.Location = new System.Drawing.Point(10, 255);
            this.Core_str6.Name = "Core_str6";
            this.Core_str6.Size = new System.Drawing.Size(102, 19);
            this.Core_str6.TabIndex = 10;
            this.Core_str6.Tag = "6";
            this.Core_str6.Text = "6 Active Cores";
            // 
            // CPUDefault_button
            // 
            this.CPUDefault_button.BackColor = System.Drawing.Color.FromArgb(36, 0, 255, 0);
            this.CPUDefault_button.ColorSystem = System.Drawing.Color.Green;
            this.CPUDefault_button.FlatAppearance.BorderSize = 0;
            this.CPUDefault_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.CPUDefault_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CPUDefault_button.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUDefault_button.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.CPUDefault_button.Location = new System.Drawing.Point(157, 4);
            this.CPUDefault_button.Name = "CPUDefault_button";
            this.CPUDefault_button.Size = new System.Drawing.Size(66, 27);
            this.CPUDefault_button.TabIndex = 44;
            this.CPUDefault_button.Tag = "Load BIOS default";
            this.CPUDefault_button.Text = "Default";
            this.CPUDefault_button.UseVisualStyleBackColor = false;
            this.CPUDefault_button.Click += new System.EventHandler(this.CPUDefault_button_Click);
            this.CPUDefault_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.CPUDefault_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // Core_str1
            // 
            this.Core_str1.AutoSize = true;
            this.Core_str1.BackColor = System.Drawing.Color.Transparent;
            this.Core_str1.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str1.ForeColor = System.Drawing.Color.White;
            this.Core_str1.Location = new System.Drawing.Point(10, 120);
            this.Core_str1.Name = "Core_str1";
            this.Core_str1.Size = new System.Drawing.Size(96, 19);
            this.Core_str1.TabIndex = 0;
            this.Core_str1.Tag = "1";
            this.Core_str1.Text = "1 Active Core";
            // 
            // CPUSave_button
            // 
            this.CPUSave_button.BackColor = System.Drawing.Color.FromArgb(36, 0, 255, 0);
            this.CPUSave_button.ColorSystem = System.Drawing.Color.Green;
            this.CPUSave_button.FlatAppearance.BorderSize = 0;
            this.CPUSave_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.CPUSave_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CPUSave_button.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUSave_button.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.CPUSave_button.Location = new System.Drawing.Point(88, 4);
            this.CPUSave_button.Name = "CPUSave_button";
            this.CPUSave_button.Size = new System.Drawing.Size(66, 27);
            this.CPUSave_button.TabIndex = 43;
            this.CPUSave_button.Tag = "Save to profile";
            this.CPUSave_button.Text = "Save";
            this.CPUSave_button.UseVisualStyleBackColor = false;
            this.CPUSave_button.Click += new System.EventHandler(this.CPUSave_button_Click);
            this.CPUSave_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.CPUSave_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // Core_str3
            // 
            this.Core_str3.AutoSize = true;
            this.Core_str3.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str3.ForeColor = System.Drawing.Color.White;
            this.Core_str3.Location = new System.Drawing.Point(10, 174);
            this.Core_str3.Name = "Core_str3";
            this.Core_str3.Size = new System.Drawing.Size(102, 19);
            this.Core_str3.TabIndex = 4;
            this.Core_str3.Tag = "3";
            this.Core_str3.Text = "3 Active Cores";
            // 
            // CPULoad_button
            // 
            this.CPULoad_button.BackColor = System.Drawing.Color.FromArgb(36, 0, 255, 0);
            this.CPULoad_button.ColorSystem = System.Drawing.Color.Green;
            this.CPULoad_button.FlatAppearance.BorderSize = 0;
            this.CPULoad_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.CPULoad_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CPULoad_button.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPULoad_button.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.CPULoad_button.Location = new System.Drawing.Point(19, 4);
            this.CPULoad_button.Name = "CPULoad_button";
            this.CPULoad_button.Size = new System.Drawing.Size(66, 27);
            this.CPULoad_button.TabIndex = 42;
            this.CPULoad_button.Tag = "Load from profile";
            this.CPULoad_button.Text = "Load";
            this.CPULoad_button.UseVisualStyleBackColor = false;
            this.CPULoad_button.Click += new System.EventHandler(this.CPULoad_button_Click);
            this.CPULoad_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.CPULoad_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // CoreAct_str5
            // 
            this.CoreAct_str5.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str5.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str5.Location = new System.Drawing.Point(272, 234);
            this.CoreAct_str5.Name = "CoreAct_str5";
            this.CoreAct_str5.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str5.TabIndex = 96;
            this.CoreAct_str5.Tag = "5";
            this.CoreAct_str5.Text = "3500.0M";
            // 
            // end_str
            // 
            this.end_str.AutoSize = true;
            this.end_str.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.end_str.Location = new System.Drawing.Point(314, 46);
            this.end_str.Name = "end_str";
            this.end_str.Size = new System.Drawing.Size(47, 15);
            this.end_str.TabIndex = 100;
            this.end_str.Text = "end_str";
            this.end_str.Visible = false;
            // 
            // CoreAct_str1
            // 
            this.CoreAct_str1.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str1.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str1.Location = new System.Drawing.Point(272, 126);
            this.CoreAct_str1.Name = "CoreAct_str1";
            this.CoreAct_str1.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str1.TabIndex = 92;
            this.CoreAct_str1.Tag = "1";
            this.CoreAct_str1.Text = "3500.0M";
            // 
            // SpeedStep_Label
            // 
            this.SpeedStep_Label.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.SpeedStep_Label.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.SpeedStep_Label.Location = new System.Drawing.Point(364, 36);
            this.SpeedStep_Label.Name = "SpeedStep_Label";
            this.SpeedStep_Label.Size = new System.Drawing.Size(120, 19);
            this.SpeedStep_Label.TabIndex = 33;
            this.SpeedStep_Label.Text = "EIST";
            this.SpeedStep_Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CoreRatiotextBox2
            // 
            this.CoreRatiotextBox2.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox2.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox2.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox2.Location = new System.Drawing.Point(112, 147);
            this.CoreRatiotextBox2.MaxLength = 2;
            this.CoreRatiotextBox2.Name = "CoreRatiotextBox2";
            this.CoreRatiotextBox2.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox2.TabIndex = 69;
            this.CoreRatiotextBox2.Tag = "2";
            this.CoreRatiotextBox2.Text = "35";
            this.CoreRatiotextBox2.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox2.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox2.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox2.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox2.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // start_str
            // 
            this.start_str.AutoSize = true;
            this.start_str.Location = new System.Drawing.Point(310, 6);
            this.start_str.Name = "start_str";
            this.start_str.Size = new System.Drawing.Size(44, 13);
            this.start_str.TabIndex = 99;
            this.start_str.Text = "start_str";
            this.start_str.Visible = false;
            this.start_str.Click += new System.EventHandler(this.start_str_Click);
            // 
            // Core_str7
            // 
            this.Core_str7.AutoSize = true;
            this.Core_str7.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str7.ForeColor = System.Drawing.Color.White;
            this.Core_str7.Location = new System.Drawing.Point(10, 282);
            this.Core_str7.Name = "Core_str7";
            this.Core_str7.Size = new System.Drawing.Size(102, 19);
            this.Core_str7.TabIndex = 12;
            this.Core_str7.Tag = "7";
            this.Core_str7.Text = "7 Active Cores";
            // 
            // ScrollButton
            // 
            this.ScrollButton.BackColor = System.Drawing.Color.FromArgb(36, 0, 255, 0);
            this.ScrollButton.ColorSystem = System.Drawing.Color.Green;
            this.ScrollButton.FlatAppearance.BorderSize = 0;
            this.ScrollButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.ScrollButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ScrollButton.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ScrollButton.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.ScrollButton.Location = new System.Drawing.Point(494, 312);
            this.ScrollButton.Name = "ScrollButton";
            this.ScrollButton.Size = new System.Drawing.Size(60, 24);
            this.ScrollButton.TabIndex = 275;
            this.ScrollButton.Text = "Pause";
            this.ScrollButton.UseVisualStyleBackColor = false;
            this.ScrollButton.Click += new System.EventHandler(this.ScrollButton_Click);
            // 
            // CoreRatiotextBox7
            // 
            this.CoreRatiotextBox7.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox7.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox7.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox7.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox7.Location = new System.Drawing.Point(112, 282);
            this.CoreRatiotextBox7.MaxLength = 2;
            this.CoreRatiotextBox7.Name = "CoreRatiotextBox7";
            this.CoreRatiotextBox7.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox7.TabIndex = 84;
            this.CoreRatiotextBox7.Tag = "7";
            this.CoreRatiotextBox7.Text = "35";
            this.CoreRatiotextBox7.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox7.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox7.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox7.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox7.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(336, 148);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(220, 153);
            this.pictureBox1.TabIndex = 98;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            // 
            // Core_str5
            // 
            this.Core_str5.AutoSize = true;
            this.Core_str5.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str5.ForeColor = System.Drawing.Color.White;
            this.Core_str5.Location = new System.Drawing.Point(10, 228);
            this.Core_str5.Name = "Core_str5";
            this.Core_str5.Size = new System.Drawing.Size(102, 19);
            this.Core_str5.TabIndex = 8;
            this.Core_str5.Tag = "5";
            this.Core_str5.Text = "5 Active Cores";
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
            this.VCPU_Box.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.VCPU_Box.ForeColor = System.Drawing.Color.Green;
            this.VCPU_Box.FormattingEnabled = true;
            this.VCPU_Box.IntegralHeight = false;
            this.VCPU_Box.Location = new System.Drawing.Point(487, 114);
            this.VCPU_Box.Name = "VCPU_Box";
            this.VCPU_Box.Size = new System.Drawing.Size(70, 24);
            this.VCPU_Box.TabIndex = 269;
            this.VCPU_Box.Tag = "";
            this.VCPU_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.CPUForm_myComboBox_DrawItem);
            this.VCPU_Box.SelectedIndexChanged += new System.EventHandler(this.VCPU_Box_SelectedIndexChanged);
            // 
            // CoreScrollBarEx5
            // 
            this.CoreScrollBarEx5.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx5.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx5.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx5.Location = new System.Drawing.Point(143, 228);
            this.CoreScrollBarEx5.Name = "CoreScrollBarEx5";
            this.CoreScrollBarEx5.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx5.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx5.TabIndex = 176;
            this.CoreScrollBarEx5.TabStop = false;
            this.CoreScrollBarEx5.Tag = "5";
            this.CoreScrollBarEx5.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // TurboMode_Label
            // 
            this.TurboMode_Label.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.TurboMode_Label.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.TurboMode_Label.Location = new System.Drawing.Point(360, 63);
            this.TurboMode_Label.Name = "TurboMode_Label";
            this.TurboMode_Label.Size = new System.Drawing.Size(126, 19);
            this.TurboMode_Label.TabIndex = 36;
            this.TurboMode_Label.Text = "Turbo Mode";
            this.TurboMode_Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CoreScrollBarEx4
            // 
            this.CoreScrollBarEx4.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx4.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx4.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx4.Location = new System.Drawing.Point(143, 201);
            this.CoreScrollBarEx4.Name = "CoreScrollBarEx4";
            this.CoreScrollBarEx4.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx4.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx4.TabIndex = 173;
            this.CoreScrollBarEx4.TabStop = false;
            this.CoreScrollBarEx4.Tag = "4";
            this.CoreScrollBarEx4.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // VCPU_label
            // 
            this.VCPU_label.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.VCPU_label.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.VCPU_label.Location = new System.Drawing.Point(360, 117);
            this.VCPU_label.Name = "VCPU_label";
            this.VCPU_label.Size = new System.Drawing.Size(124, 19);
            this.VCPU_label.TabIndex = 117;
            this.VCPU_label.Text = "VCPU (V)";
            this.VCPU_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CoreAct_str4
            // 
            this.CoreAct_str4.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str4.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str4.Location = new System.Drawing.Point(272, 207);
            this.CoreAct_str4.Name = "CoreAct_str4";
            this.CoreAct_str4.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str4.TabIndex = 95;
            this.CoreAct_str4.Tag = "4";
            this.CoreAct_str4.Text = "3500.0M";
            // 
            // SpeedStep_Box
            // 
            this.SpeedStep_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.SpeedStep_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.SpeedStep_Box.BackColor = System.Drawing.Color.Black;
            this.SpeedStep_Box.BorderColor = System.Drawing.Color.Black;
            this.SpeedStep_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.SpeedStep_Box.ButtonColor = System.Drawing.Color.Green;
            this.SpeedStep_Box.ColorSystem = System.Drawing.Color.Green;
            this.SpeedStep_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.SpeedStep_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SpeedStep_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SpeedStep_Box.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.SpeedStep_Box.ForeColor = System.Drawing.Color.Green;
            this.SpeedStep_Box.FormattingEnabled = true;
            this.SpeedStep_Box.Location = new System.Drawing.Point(487, 33);
            this.SpeedStep_Box.Name = "SpeedStep_Box";
            this.SpeedStep_Box.Size = new System.Drawing.Size(70, 24);
            this.SpeedStep_Box.TabIndex = 260;
            this.SpeedStep_Box.Tag = "";
            this.SpeedStep_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.CPUForm_myComboBox_DrawItem);
            this.SpeedStep_Box.SelectedIndexChanged += new System.EventHandler(this.SpeedStep_Box_SelectedIndexChanged);
            this.SpeedStep_Box.Enter += new System.EventHandler(this.SpeedStep_Box_Enter);
            // 
            // CoreRatiotextBox8
            // 
            this.CoreRatiotextBox8.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox8.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox8.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox8.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox8.Location = new System.Drawing.Point(112, 309);
            this.CoreRatiotextBox8.MaxLength = 2;
            this.CoreRatiotextBox8.Name = "CoreRatiotextBox8";
            this.CoreRatiotextBox8.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox8.TabIndex = 87;
            this.CoreRatiotextBox8.Tag = "8";
            this.CoreRatiotextBox8.Text = "35";
            this.CoreRatiotextBox8.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox8.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox8.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox8.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox8.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CPUWarningTemp_Box
            // 
            this.CPUWarningTemp_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.CPUWarningTemp_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.CPUWarningTemp_Box.BackColor = System.Drawing.Color.Black;
            this.CPUWarningTemp_Box.BorderColor = System.Drawing.Color.Black;
            this.CPUWarningTemp_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.CPUWarningTemp_Box.ButtonColor = System.Drawing.Color.Green;
            this.CPUWarningTemp_Box.ColorSystem = System.Drawing.Color.Green;
            this.CPUWarningTemp_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CPUWarningTemp_Box.DropDownHeight = 88;
            this.CPUWarningTemp_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CPUWarningTemp_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CPUWarningTemp_Box.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUWarningTemp_Box.ForeColor = System.Drawing.Color.Green;
            this.CPUWarningTemp_Box.FormattingEnabled = true;
            this.CPUWarningTemp_Box.IntegralHeight = false;
            this.CPUWarningTemp_Box.Location = new System.Drawing.Point(487, 87);
            this.CPUWarningTemp_Box.Name = "CPUWarningTemp_Box";
            this.CPUWarningTemp_Box.Size = new System.Drawing.Size(70, 24);
            this.CPUWarningTemp_Box.TabIndex = 266;
            this.CPUWarningTemp_Box.Tag = "";
            this.CPUWarningTemp_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.CPUForm_myComboBox_DrawItem);
            this.CPUWarningTemp_Box.SelectedIndexChanged += new System.EventHandler(this.CPUWarningTemp_Box_SelectedIndexChanged);
            // 
            // Core_str4
            // 
            this.Core_str4.AutoSize = true;
            this.Core_str4.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str4.ForeColor = System.Drawing.Color.White;
            this.Core_str4.Location = new System.Drawing.Point(10, 201);
            this.Core_str4.Name = "Core_str4";
            this.Core_str4.Size = new System.Drawing.Size(102, 19);
            this.Core_str4.TabIndex = 6;
            this.Core_str4.Tag = "4";
            this.Core_str4.Text = "4 Active Cores";
            // 
            // TurboMode_Box
            // 
            this.TurboMode_Box.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.TurboMode_Box.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.TurboMode_Box.BackColor = System.Drawing.Color.Black;
            this.TurboMode_Box.BorderColor = System.Drawing.Color.Black;
            this.TurboMode_Box.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.TurboMode_Box.ButtonColor = System.Drawing.Color.Green;
            this.TurboMode_Box.ColorSystem = System.Drawing.Color.Green;
            this.TurboMode_Box.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.TurboMode_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TurboMode_Box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TurboMode_Box.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.TurboMode_Box.ForeColor = System.Drawing.Color.Green;
            this.TurboMode_Box.FormattingEnabled = true;
            this.TurboMode_Box.Location = new System.Drawing.Point(487, 60);
            this.TurboMode_Box.Name = "TurboMode_Box";
            this.TurboMode_Box.Size = new System.Drawing.Size(70, 24);
            this.TurboMode_Box.TabIndex = 263;
            this.TurboMode_Box.Tag = "";
            this.TurboMode_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.CPUForm_myComboBox_DrawItem);
            this.TurboMode_Box.SelectedIndexChanged += new System.EventHandler(this.TurboMode_Box_SelectedIndexChanged);
            // 
            // CoreAct_str2
            // 
            this.CoreAct_str2.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str2.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str2.Location = new System.Drawing.Point(272, 153);
            this.CoreAct_str2.Name = "CoreAct_str2";
            this.CoreAct_str2.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str2.TabIndex = 93;
            this.CoreAct_str2.Tag = "2";
            this.CoreAct_str2.Text = "3500.0M";
            // 
            // CPUWarningTemp_Label
            // 
            this.CPUWarningTemp_Label.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUWarningTemp_Label.ForeColor = System.Drawing.Color.FromArgb(212, 212, 212);
            this.CPUWarningTemp_Label.Location = new System.Drawing.Point(356, 90);
            this.CPUWarningTemp_Label.Name = "CPUWarningTemp_Label";
            this.CPUWarningTemp_Label.Size = new System.Drawing.Size(130, 19);
            this.CPUWarningTemp_Label.TabIndex = 114;
            this.CPUWarningTemp_Label.Text = "Warning Temp.(℃)";
            this.CPUWarningTemp_Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CoreScrollBarEx3
            // 
            this.CoreScrollBarEx3.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx3.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx3.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx3.Location = new System.Drawing.Point(143, 174);
            this.CoreScrollBarEx3.Name = "CoreScrollBarEx3";
            this.CoreScrollBarEx3.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx3.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx3.TabIndex = 170;
            this.CoreScrollBarEx3.TabStop = false;
            this.CoreScrollBarEx3.Tag = "3";
            this.CoreScrollBarEx3.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CoreRatiotextBox3
            // 
            this.CoreRatiotextBox3.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox3.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox3.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox3.Location = new System.Drawing.Point(112, 174);
            this.CoreRatiotextBox3.MaxLength = 2;
            this.CoreRatiotextBox3.Name = "CoreRatiotextBox3";
            this.CoreRatiotextBox3.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox3.TabIndex = 72;
            this.CoreRatiotextBox3.Tag = "3";
            this.CoreRatiotextBox3.Text = "35";
            this.CoreRatiotextBox3.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox3.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox3.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox3.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox3.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // CoreScrollBarEx8
            // 
            this.CoreScrollBarEx8.BackColor = System.Drawing.Color.Transparent;
            this.CoreScrollBarEx8.BorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CoreScrollBarEx8.DisabledBorderColor = System.Drawing.Color.Black;
            this.CoreScrollBarEx8.Location = new System.Drawing.Point(143, 309);
            this.CoreScrollBarEx8.Name = "CoreScrollBarEx8";
            this.CoreScrollBarEx8.Orientation = CustomScrollBar.ScrollBarOrientation.Horizonal;
            this.CoreScrollBarEx8.Size = new System.Drawing.Size(120, 22);
            this.CoreScrollBarEx8.TabIndex = 185;
            this.CoreScrollBarEx8.TabStop = false;
            this.CoreScrollBarEx8.Tag = "8";
            this.CoreScrollBarEx8.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx_Scroll);
            // 
            // CPUTemperatureLog_str
            // 
            this.CPUTemperatureLog_str.AutoSize = true;
            this.CPUTemperatureLog_str.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUTemperatureLog_str.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.CPUTemperatureLog_str.Location = new System.Drawing.Point(414, 326);
            this.CPUTemperatureLog_str.Name = "CPUTemperatureLog_str";
            this.CPUTemperatureLog_str.Size = new System.Drawing.Size(30, 15);
            this.CPUTemperatureLog_str.TabIndex = 104;
            this.CPUTemperatureLog_str.Text = "25℃";
            this.CPUTemperatureLog_str.Click += new System.EventHandler(this.ViewCPUTemperature_Click);
            this.CPUTemperatureLog_str.MouseEnter += new System.EventHandler(this.ViewCPUTemperature_Enter);
            this.CPUTemperatureLog_str.MouseLeave += new System.EventHandler(this.ViewCPUTemperature_Leave);
            // 
            // Core_str8
            // 
            this.Core_str8.AutoSize = true;
            this.Core_str8.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Core_str8.ForeColor = System.Drawing.Color.White;
            this.Core_str8.Location = new System.Drawing.Point(10, 309);
            this.Core_str8.Name = "Core_str8";
            this.Core_str8.Size = new System.Drawing.Size(102, 19);
            this.Core_str8.TabIndex = 14;
            this.Core_str8.Tag = "8";
            this.Core_str8.Text = "8 Active Cores";
            // 
            // CPUFrequencyLog_str
            // 
            this.CPUFrequencyLog_str.AutoSize = true;
            this.CPUFrequencyLog_str.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CPUFrequencyLog_str.ForeColor = System.Drawing.Color.DarkOrange;
            this.CPUFrequencyLog_str.Location = new System.Drawing.Point(339, 326);
            this.CPUFrequencyLog_str.Name = "CPUFrequencyLog_str";
            this.CPUFrequencyLog_str.Size = new System.Drawing.Size(59, 15);
            this.CPUFrequencyLog_str.TabIndex = 112;
            this.CPUFrequencyLog_str.Text = "3500MHz";
            this.CPUFrequencyLog_str.Click += new System.EventHandler(this.ViewCPUFrequency_Click);
            this.CPUFrequencyLog_str.MouseEnter += new System.EventHandler(this.ViewCPUFrequency_Enter);
            this.CPUFrequencyLog_str.MouseLeave += new System.EventHandler(this.ViewCPUFrequency_Leave);
            // 
            // CoreAct_str3
            // 
            this.CoreAct_str3.Font = new System.Drawing.Font("Calibri", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreAct_str3.ForeColor = System.Drawing.Color.White;
            this.CoreAct_str3.Location = new System.Drawing.Point(272, 180);
            this.CoreAct_str3.Name = "CoreAct_str3";
            this.CoreAct_str3.Size = new System.Drawing.Size(60, 16);
            this.CoreAct_str3.TabIndex = 94;
            this.CoreAct_str3.Tag = "3";
            this.CoreAct_str3.Text = "3500.0M";
            // 
            // CoreRatiotextBox4
            // 
            this.CoreRatiotextBox4.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.CoreRatiotextBox4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CoreRatiotextBox4.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CoreRatiotextBox4.ForeColor = System.Drawing.Color.White;
            this.CoreRatiotextBox4.Location = new System.Drawing.Point(112, 201);
            this.CoreRatiotextBox4.MaxLength = 2;
            this.CoreRatiotextBox4.Name = "CoreRatiotextBox4";
            this.CoreRatiotextBox4.Size = new System.Drawing.Size(24, 20);
            this.CoreRatiotextBox4.TabIndex = 75;
            this.CoreRatiotextBox4.Tag = "4";
            this.CoreRatiotextBox4.Text = "35";
            this.CoreRatiotextBox4.TextChanged += new System.EventHandler(this.CoreRatiotextBox_TextChanged);
            this.CoreRatiotextBox4.Enter += new System.EventHandler(this.CoreRatiotextBox_Enter);
            this.CoreRatiotextBox4.MouseEnter += new System.EventHandler(this.CoreRatiotextBox_MouseEnter);
            this.CoreRatiotextBox4.MouseLeave += new System.EventHandler(this.CoreRatiotextBox_MouseLeave);
            this.CoreRatiotextBox4.Validated += new System.EventHandler(this.CoreRatiotextBox_Validated);
            // 
            // HelpnoteRichTextBox
            // 
            this.HelpnoteRichTextBox.BackColor = System.Drawing.Color.Transparent;
            this.HelpnoteRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.HelpnoteRichTextBox.CausesValidation = false;
            this.HelpnoteRichTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.HelpnoteRichTextBox.Font = new System.Drawing.Font("Calibri", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.HelpnoteRichTextBox.ForeColor = System.Drawing.Color.White;
            this.HelpnoteRichTextBox.Location = new System.Drawing.Point(594, 32);
            this.HelpnoteRichTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.HelpnoteRichTextBox.Name = "HelpnoteRichTextBox";
            this.HelpnoteRichTextBox.ReadOnly = true;
            this.HelpnoteRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.HelpnoteRichTextBox.Size = new System.Drawing.Size(192, 178);
            this.HelpnoteRichTextBox.TabIndex = 109;
            this.HelpnoteRichTextBox.TabStop = false;
            this.HelpnoteRichTextBox.Text = "指定要使用的新頻率指定要使\n2222\nAAA\nbclk";
            this.HelpnoteRichTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HelpnoteRichTextBox_KeyDown);
            this.HelpnoteRichTextBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.HelpnoteRichTextBox_MouseWheel);
            // 
            // CPUForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(790, 1084);
            this.ControlBox = false;
            this.Controls.Add(this.MainHelpRightString);
            this.Controls.Add(this.scrollBarEx9);
            this.Controls.Add(this.UpLabel);
            this.Controls.Add(this.CPUPanel);
            this.Controls.Add(this.MainHelpLeftString);
            this.Controls.Add(this.HelpnoteRichTextBox);
            this.Controls.Add(this.DownLabel);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CPUForm";
            this.Load += new System.EventHandler(this.CPUForm_Load);
            this.CPUPanel.ResumeLayout(false);
            this.CPUPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
