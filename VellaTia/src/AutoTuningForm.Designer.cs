using System.Windows.Forms;
using MiscLIB;

namespace VellaTia
{
    partial class AutoTuningForm
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.MainHelpLeftString = new System.Windows.Forms.Label();
            this.HelpnoteRichTextBox = new MiscLIB.MyRichTextBox();
            this.AutoTuningPanel = new MiscLIB.TransparentPanelwithBackimage();
            this.OCScenario_Label = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SpeedUpLabel = new System.Windows.Forms.Label();
            this.UtilizationLabel = new System.Windows.Forms.Label();
            this.SpeedLabel = new System.Windows.Forms.Label();
            this.CPUutilizationLabel = new System.Windows.Forms.Label();
            this.NormalModeButton = new MiscLIB.MyButton();
            this.OCModeButton = new MiscLIB.MyButton();
            this.CPUDefaultLabel = new System.Windows.Forms.Label();
            this.progressBar = new MiscLIB.MyProgressBar();
            this.TuningSpeedUpLabel = new System.Windows.Forms.Label();
            this.TuningSpeedLabel = new System.Windows.Forms.Label();
            this.AutoTuningButton = new MiscLIB.MyButton();
            this.MainHelpRightString = new System.Windows.Forms.Label();
            this.AutoTuningPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MainHelpLeftString
            // 
            this.MainHelpLeftString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpLeftString.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainHelpLeftString.ForeColor = System.Drawing.Color.White;
            this.MainHelpLeftString.Location = new System.Drawing.Point(594, 237);
            this.MainHelpLeftString.Name = "MainHelpLeftString";
            this.MainHelpLeftString.Size = new System.Drawing.Size(110, 98);
            this.MainHelpLeftString.TabIndex = 201;
            // 
            // HelpnoteRichTextBox
            // 
            this.HelpnoteRichTextBox.BackColor = System.Drawing.Color.Transparent;
            this.HelpnoteRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.HelpnoteRichTextBox.CausesValidation = false;
            this.HelpnoteRichTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.HelpnoteRichTextBox.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpnoteRichTextBox.ForeColor = System.Drawing.Color.White;
            this.HelpnoteRichTextBox.Location = new System.Drawing.Point(594, 32);
            this.HelpnoteRichTextBox.Name = "HelpnoteRichTextBox";
            this.HelpnoteRichTextBox.ReadOnly = true;
            this.HelpnoteRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.HelpnoteRichTextBox.Size = new System.Drawing.Size(192, 178);
            this.HelpnoteRichTextBox.TabIndex = 200;
            this.HelpnoteRichTextBox.TabStop = false;
            this.HelpnoteRichTextBox.Text = "";
            // 
            // AutoTuningPanel
            // 
            this.AutoTuningPanel.BackColor = System.Drawing.Color.Transparent;
            this.AutoTuningPanel.Controls.Add(this.OCScenario_Label);
            this.AutoTuningPanel.Controls.Add(this.pictureBox1);
            this.AutoTuningPanel.Controls.Add(this.SpeedUpLabel);
            this.AutoTuningPanel.Controls.Add(this.UtilizationLabel);
            this.AutoTuningPanel.Controls.Add(this.SpeedLabel);
            this.AutoTuningPanel.Controls.Add(this.CPUutilizationLabel);
            this.AutoTuningPanel.Controls.Add(this.NormalModeButton);
            this.AutoTuningPanel.Controls.Add(this.OCModeButton);
            this.AutoTuningPanel.Controls.Add(this.CPUDefaultLabel);
            this.AutoTuningPanel.Controls.Add(this.progressBar);
            this.AutoTuningPanel.Controls.Add(this.TuningSpeedUpLabel);
            this.AutoTuningPanel.Controls.Add(this.TuningSpeedLabel);
            this.AutoTuningPanel.Controls.Add(this.AutoTuningButton);
            this.AutoTuningPanel.Location = new System.Drawing.Point(0, 0);
            this.AutoTuningPanel.Name = "AutoTuningPanel";
            this.AutoTuningPanel.Size = new System.Drawing.Size(562, 450);
            this.AutoTuningPanel.TabIndex = 199;
            this.AutoTuningPanel.TabStop = true;
            // 
            // OCScenario_Label
            // 
            this.OCScenario_Label.AutoSize = true;
            this.OCScenario_Label.Font = new System.Drawing.Font("Calibri", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OCScenario_Label.ForeColor = System.Drawing.Color.White;
            this.OCScenario_Label.Location = new System.Drawing.Point(12, 12);
            this.OCScenario_Label.Name = "OCScenario_Label";
            this.OCScenario_Label.Size = new System.Drawing.Size(156, 36);
            this.OCScenario_Label.TabIndex = 117;
            this.OCScenario_Label.Text = "OC Scenario";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(29, 177);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(180, 120);
            this.pictureBox1.TabIndex = 116;
            this.pictureBox1.TabStop = false;
            // 
            // SpeedUpLabel
            // 
            this.SpeedUpLabel.AutoSize = true;
            this.SpeedUpLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SpeedUpLabel.Location = new System.Drawing.Point(211, 80);
            this.SpeedUpLabel.Name = "SpeedUpLabel";
            this.SpeedUpLabel.Size = new System.Drawing.Size(70, 19);
            this.SpeedUpLabel.TabIndex = 115;
            this.SpeedUpLabel.Text = "Speed Up";
            // 
            // UtilizationLabel
            // 
            this.UtilizationLabel.AutoSize = true;
            this.UtilizationLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UtilizationLabel.Location = new System.Drawing.Point(25, 151);
            this.UtilizationLabel.Name = "UtilizationLabel";
            this.UtilizationLabel.Size = new System.Drawing.Size(75, 19);
            this.UtilizationLabel.TabIndex = 114;
            this.UtilizationLabel.Text = "Utilization";
            // 
            // SpeedLabel
            // 
            this.SpeedLabel.AutoSize = true;
            this.SpeedLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SpeedLabel.Location = new System.Drawing.Point(25, 80);
            this.SpeedLabel.Name = "SpeedLabel";
            this.SpeedLabel.Size = new System.Drawing.Size(48, 19);
            this.SpeedLabel.TabIndex = 113;
            this.SpeedLabel.Text = "Speed";
            // 
            // CPUutilizationLabel
            // 
            this.CPUutilizationLabel.AutoSize = true;
            this.CPUutilizationLabel.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CPUutilizationLabel.Location = new System.Drawing.Point(100, 145);
            this.CPUutilizationLabel.Name = "CPUutilizationLabel";
            this.CPUutilizationLabel.Size = new System.Drawing.Size(27, 26);
            this.CPUutilizationLabel.TabIndex = 112;
            this.CPUutilizationLabel.Text = "%";
            // 
            // NormalModeButton
            // 
            this.NormalModeButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.NormalModeButton.ColorSystem = System.Drawing.Color.Green;
            this.NormalModeButton.FlatAppearance.BorderSize = 0;
            this.NormalModeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.NormalModeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NormalModeButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NormalModeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.NormalModeButton.Location = new System.Drawing.Point(432, 168);
            this.NormalModeButton.Name = "NormalModeButton";
            this.NormalModeButton.Size = new System.Drawing.Size(124, 46);
            this.NormalModeButton.TabIndex = 111;
            this.NormalModeButton.Tag = "";
            this.NormalModeButton.Text = "Normal Mode";
            this.NormalModeButton.UseVisualStyleBackColor = false;
            this.NormalModeButton.Click += new System.EventHandler(this.NormalModeButton_Click);
            // 
            // OCModeButton
            // 
            this.OCModeButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.OCModeButton.ColorSystem = System.Drawing.Color.Green;
            this.OCModeButton.FlatAppearance.BorderSize = 0;
            this.OCModeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.OCModeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OCModeButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OCModeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.OCModeButton.Location = new System.Drawing.Point(432, 224);
            this.OCModeButton.Name = "OCModeButton";
            this.OCModeButton.Size = new System.Drawing.Size(124, 46);
            this.OCModeButton.TabIndex = 110;
            this.OCModeButton.Tag = "";
            this.OCModeButton.Text = "OC Mode";
            this.OCModeButton.UseVisualStyleBackColor = false;
            this.OCModeButton.Click += new System.EventHandler(this.OCModeButton_Click);
            // 
            // CPUDefaultLabel
            // 
            this.CPUDefaultLabel.AutoSize = true;
            this.CPUDefaultLabel.Font = new System.Drawing.Font("Calibri", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CPUDefaultLabel.ForeColor = System.Drawing.Color.LightGray;
            this.CPUDefaultLabel.Location = new System.Drawing.Point(24, 50);
            this.CPUDefaultLabel.Name = "CPUDefaultLabel";
            this.CPUDefaultLabel.Size = new System.Drawing.Size(86, 29);
            this.CPUDefaultLabel.TabIndex = 109;
            this.CPUDefaultLabel.Text = "Default";
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
            this.progressBar.CustomText = null;
            this.progressBar.ForeColor = System.Drawing.Color.Green;
            this.progressBar.Location = new System.Drawing.Point(25, 310);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(375, 16);
            this.progressBar.TabIndex = 107;
            this.progressBar.Visible = false;
            // 
            // TuningSpeedUpLabel
            // 
            this.TuningSpeedUpLabel.AutoSize = true;
            this.TuningSpeedUpLabel.Font = new System.Drawing.Font("Calibri", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TuningSpeedUpLabel.Location = new System.Drawing.Point(209, 99);
            this.TuningSpeedUpLabel.Name = "TuningSpeedUpLabel";
            this.TuningSpeedUpLabel.Size = new System.Drawing.Size(103, 36);
            this.TuningSpeedUpLabel.TabIndex = 106;
            this.TuningSpeedUpLabel.Text = "99.99%";
            // 
            // TuningSpeedLabel
            // 
            this.TuningSpeedLabel.AutoSize = true;
            this.TuningSpeedLabel.Font = new System.Drawing.Font("Calibri", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TuningSpeedLabel.Location = new System.Drawing.Point(25, 99);
            this.TuningSpeedLabel.Name = "TuningSpeedLabel";
            this.TuningSpeedLabel.Size = new System.Drawing.Size(147, 36);
            this.TuningSpeedLabel.TabIndex = 105;
            this.TuningSpeedLabel.Text = "100.00 x42";
            // 
            // AutoTuningButton
            // 
            this.AutoTuningButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.AutoTuningButton.ColorSystem = System.Drawing.Color.Green;
            this.AutoTuningButton.FlatAppearance.BorderSize = 0;
            this.AutoTuningButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.AutoTuningButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AutoTuningButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoTuningButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.AutoTuningButton.Location = new System.Drawing.Point(432, 280);
            this.AutoTuningButton.Name = "AutoTuningButton";
            this.AutoTuningButton.Size = new System.Drawing.Size(124, 46);
            this.AutoTuningButton.TabIndex = 108;
            this.AutoTuningButton.Tag = "1";
            this.AutoTuningButton.Text = "Auto Tuning";
            this.AutoTuningButton.UseVisualStyleBackColor = false;
            this.AutoTuningButton.Click += new System.EventHandler(this.AutoTuning_button_Click);
            // 
            // MainHelpRightString
            // 
            this.MainHelpRightString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpRightString.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainHelpRightString.ForeColor = System.Drawing.Color.White;
            this.MainHelpRightString.Location = new System.Drawing.Point(708, 237);
            this.MainHelpRightString.Name = "MainHelpRightString";
            this.MainHelpRightString.Size = new System.Drawing.Size(82, 98);
            this.MainHelpRightString.TabIndex = 202;
            // 
            // AutoTuningForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(790, 455);
            this.ControlBox = false;
            this.Controls.Add(this.MainHelpRightString);
            this.Controls.Add(this.MainHelpLeftString);
            this.Controls.Add(this.HelpnoteRichTextBox);
            this.Controls.Add(this.AutoTuningPanel);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AutoTuningForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AutoTuningForm_FormClosed);
            this.Load += new System.EventHandler(this.AutoTuningForm_Load);
            this.AutoTuningPanel.ResumeLayout(false);
            this.AutoTuningPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Timer timer1;
        private TransparentPanelwithBackimage AutoTuningPanel;
        private MyButton AutoTuningButton;
        private System.Windows.Forms.Label TuningSpeedUpLabel;
        private MyProgressBar progressBar;
        public System.Windows.Forms.Label TuningSpeedLabel;
        private System.Windows.Forms.Label CPUDefaultLabel;
        private MyButton NormalModeButton;
        private MyButton OCModeButton;
        private MyRichTextBox HelpnoteRichTextBox;
        private System.Windows.Forms.Label MainHelpLeftString;
        public System.Windows.Forms.Label CPUutilizationLabel;
        public System.Windows.Forms.Label UtilizationLabel;
        public System.Windows.Forms.Label SpeedLabel;
        public System.Windows.Forms.Label SpeedUpLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label OCScenario_Label;
        private System.Windows.Forms.Label MainHelpRightString;
    }
}
