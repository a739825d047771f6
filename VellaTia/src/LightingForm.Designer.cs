namespace VellaTia
{
    partial class LightingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MainHelpRightString = new System.Windows.Forms.Label();
            this.MainHelpLeftString = new System.Windows.Forms.Label();
            this.HelpnoteRichTextBox = new MiscLIB.MyRichTextBox();
            this.scrollBarEx9 = new CustomScrollBar.ScrollBarEx();
            this.LightingPanel = new MiscLIB.TransparentPanelwithBackimage();
            this.NormalMode_button = new MiscLIB.MyButton();
            this.OCMode_button = new MiscLIB.MyButton();
            this.DefaultButton = new MiscLIB.MyButton();
            this.MBPictureBox = new System.Windows.Forms.PictureBox();
            this.PCHPictureBox = new System.Windows.Forms.PictureBox();
            this.IOPictureBox = new System.Windows.Forms.PictureBox();
            this.MemoryPictureBox = new System.Windows.Forms.PictureBox();
            this.MemoryLabel = new System.Windows.Forms.Label();
            this.IOLabel = new System.Windows.Forms.Label();
            this.PCHLabel = new System.Windows.Forms.Label();
            this.MBLabel = new System.Windows.Forms.Label();
            this.LoadButton = new MiscLIB.MyButton();
            this.SaveButton = new MiscLIB.MyButton();
            this.ColorsLabel = new System.Windows.Forms.Label();
            this.LightingPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MBPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PCHPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IOPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MemoryPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // MainHelpRightString
            // 
            this.MainHelpRightString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpRightString.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainHelpRightString.ForeColor = System.Drawing.Color.White;
            this.MainHelpRightString.Location = new System.Drawing.Point(704, 237);
            this.MainHelpRightString.Name = "MainHelpRightString";
            this.MainHelpRightString.Size = new System.Drawing.Size(82, 98);
            this.MainHelpRightString.TabIndex = 281;
            // 
            // MainHelpLeftString
            // 
            this.MainHelpLeftString.BackColor = System.Drawing.Color.Transparent;
            this.MainHelpLeftString.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainHelpLeftString.ForeColor = System.Drawing.Color.White;
            this.MainHelpLeftString.Location = new System.Drawing.Point(594, 237);
            this.MainHelpLeftString.Name = "MainHelpLeftString";
            this.MainHelpLeftString.Size = new System.Drawing.Size(110, 98);
            this.MainHelpLeftString.TabIndex = 280;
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
            this.HelpnoteRichTextBox.TabIndex = 206;
            this.HelpnoteRichTextBox.TabStop = false;
            this.HelpnoteRichTextBox.Text = "";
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
            this.scrollBarEx9.TabIndex = 188;
            this.scrollBarEx9.TabStop = false;
            this.scrollBarEx9.Visible = false;
            this.scrollBarEx9.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx9_Scroll);
            // 
            // LightingPanel
            // 
            this.LightingPanel.BackColor = System.Drawing.Color.Transparent;
            this.LightingPanel.Controls.Add(this.NormalMode_button);
            this.LightingPanel.Controls.Add(this.OCMode_button);
            this.LightingPanel.Controls.Add(this.DefaultButton);
            this.LightingPanel.Controls.Add(this.MBPictureBox);
            this.LightingPanel.Controls.Add(this.PCHPictureBox);
            this.LightingPanel.Controls.Add(this.IOPictureBox);
            this.LightingPanel.Controls.Add(this.MemoryPictureBox);
            this.LightingPanel.Controls.Add(this.MemoryLabel);
            this.LightingPanel.Controls.Add(this.IOLabel);
            this.LightingPanel.Controls.Add(this.PCHLabel);
            this.LightingPanel.Controls.Add(this.MBLabel);
            this.LightingPanel.Controls.Add(this.LoadButton);
            this.LightingPanel.Controls.Add(this.SaveButton);
            this.LightingPanel.Controls.Add(this.ColorsLabel);
            this.LightingPanel.Location = new System.Drawing.Point(0, 0);
            this.LightingPanel.Name = "LightingPanel";
            this.LightingPanel.Size = new System.Drawing.Size(562, 450);
            this.LightingPanel.TabIndex = 0;
            this.LightingPanel.TabStop = true;
            // 
            // NormalMode_button
            // 
            this.NormalMode_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.NormalMode_button.ColorSystem = System.Drawing.Color.Green;
            this.NormalMode_button.FlatAppearance.BorderSize = 0;
            this.NormalMode_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.NormalMode_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NormalMode_button.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NormalMode_button.ForeColor = System.Drawing.Color.DarkGray;
            this.NormalMode_button.Location = new System.Drawing.Point(418, 5);
            this.NormalMode_button.Name = "NormalMode_button";
            this.NormalMode_button.Size = new System.Drawing.Size(62, 44);
            this.NormalMode_button.TabIndex = 206;
            this.NormalMode_button.Tag = "Normal mode effects settings";
            this.NormalMode_button.Text = "Normal Mode";
            this.NormalMode_button.UseVisualStyleBackColor = false;
            this.NormalMode_button.Visible = false;
            this.NormalMode_button.Click += new System.EventHandler(this.NormalMode_button_Click);
            this.NormalMode_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.NormalMode_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // OCMode_button
            // 
            this.OCMode_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.OCMode_button.ColorSystem = System.Drawing.Color.Green;
            this.OCMode_button.FlatAppearance.BorderSize = 0;
            this.OCMode_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.OCMode_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OCMode_button.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OCMode_button.ForeColor = System.Drawing.Color.DarkGray;
            this.OCMode_button.Location = new System.Drawing.Point(483, 5);
            this.OCMode_button.Name = "OCMode_button";
            this.OCMode_button.Size = new System.Drawing.Size(62, 44);
            this.OCMode_button.TabIndex = 207;
            this.OCMode_button.Tag = "OC mode effects settings";
            this.OCMode_button.Text = "OC Mode";
            this.OCMode_button.UseVisualStyleBackColor = false;
            this.OCMode_button.Visible = false;
            this.OCMode_button.Click += new System.EventHandler(this.OCMode_button_Click);
            this.OCMode_button.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.OCMode_button.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // DefaultButton
            // 
            this.DefaultButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.DefaultButton.ColorSystem = System.Drawing.Color.Green;
            this.DefaultButton.FlatAppearance.BorderSize = 0;
            this.DefaultButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.DefaultButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DefaultButton.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DefaultButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.DefaultButton.Location = new System.Drawing.Point(145, 5);
            this.DefaultButton.Name = "DefaultButton";
            this.DefaultButton.Size = new System.Drawing.Size(60, 27);
            this.DefaultButton.TabIndex = 8;
            this.DefaultButton.Tag = "Load Default";
            this.DefaultButton.Text = "Default";
            this.DefaultButton.UseVisualStyleBackColor = false;
            this.DefaultButton.Visible = false;
            this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
            this.DefaultButton.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.DefaultButton.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // MBPictureBox
            // 
            this.MBPictureBox.Location = new System.Drawing.Point(53, 66);
            this.MBPictureBox.Name = "MBPictureBox";
            this.MBPictureBox.Size = new System.Drawing.Size(32, 17);
            this.MBPictureBox.TabIndex = 205;
            this.MBPictureBox.TabStop = false;
            this.MBPictureBox.Tag = "0";
            this.MBPictureBox.Visible = false;
            // 
            // PCHPictureBox
            // 
            this.PCHPictureBox.Location = new System.Drawing.Point(192, 66);
            this.PCHPictureBox.Name = "PCHPictureBox";
            this.PCHPictureBox.Size = new System.Drawing.Size(32, 17);
            this.PCHPictureBox.TabIndex = 204;
            this.PCHPictureBox.TabStop = false;
            this.PCHPictureBox.Tag = "1";
            this.PCHPictureBox.Visible = false;
            // 
            // IOPictureBox
            // 
            this.IOPictureBox.Location = new System.Drawing.Point(315, 66);
            this.IOPictureBox.Name = "IOPictureBox";
            this.IOPictureBox.Size = new System.Drawing.Size(32, 17);
            this.IOPictureBox.TabIndex = 203;
            this.IOPictureBox.TabStop = false;
            this.IOPictureBox.Tag = "2";
            this.IOPictureBox.Visible = false;
            // 
            // MemoryPictureBox
            // 
            this.MemoryPictureBox.Location = new System.Drawing.Point(491, 66);
            this.MemoryPictureBox.Name = "MemoryPictureBox";
            this.MemoryPictureBox.Size = new System.Drawing.Size(32, 17);
            this.MemoryPictureBox.TabIndex = 202;
            this.MemoryPictureBox.TabStop = false;
            this.MemoryPictureBox.Tag = "3";
            this.MemoryPictureBox.Visible = false;
            // 
            // MemoryLabel
            // 
            this.MemoryLabel.AutoSize = true;
            this.MemoryLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MemoryLabel.ForeColor = System.Drawing.Color.White;
            this.MemoryLabel.Location = new System.Drawing.Point(420, 66);
            this.MemoryLabel.Name = "MemoryLabel";
            this.MemoryLabel.Size = new System.Drawing.Size(65, 19);
            this.MemoryLabel.TabIndex = 201;
            this.MemoryLabel.Tag = "3";
            this.MemoryLabel.Text = "Memory";
            // 
            // IOLabel
            // 
            this.IOLabel.AutoSize = true;
            this.IOLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IOLabel.ForeColor = System.Drawing.Color.White;
            this.IOLabel.Location = new System.Drawing.Point(285, 66);
            this.IOLabel.Name = "IOLabel";
            this.IOLabel.Size = new System.Drawing.Size(24, 19);
            this.IOLabel.TabIndex = 200;
            this.IOLabel.Tag = "2";
            this.IOLabel.Text = "IO";
            // 
            // PCHLabel
            // 
            this.PCHLabel.AutoSize = true;
            this.PCHLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PCHLabel.ForeColor = System.Drawing.Color.White;
            this.PCHLabel.Location = new System.Drawing.Point(150, 66);
            this.PCHLabel.Name = "PCHLabel";
            this.PCHLabel.Size = new System.Drawing.Size(36, 19);
            this.PCHLabel.TabIndex = 199;
            this.PCHLabel.Tag = "1";
            this.PCHLabel.Text = "PCH";
            // 
            // MBLabel
            // 
            this.MBLabel.AutoSize = true;
            this.MBLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MBLabel.ForeColor = System.Drawing.Color.White;
            this.MBLabel.Location = new System.Drawing.Point(15, 66);
            this.MBLabel.Name = "MBLabel";
            this.MBLabel.Size = new System.Drawing.Size(32, 19);
            this.MBLabel.TabIndex = 198;
            this.MBLabel.Tag = "0";
            this.MBLabel.Text = "MB";
            // 
            // LoadButton
            // 
            this.LoadButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.LoadButton.ColorSystem = System.Drawing.Color.Green;
            this.LoadButton.FlatAppearance.BorderSize = 0;
            this.LoadButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.LoadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LoadButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LoadButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.LoadButton.Location = new System.Drawing.Point(19, 5);
            this.LoadButton.Name = "LoadButton";
            this.LoadButton.Size = new System.Drawing.Size(60, 27);
            this.LoadButton.TabIndex = 6;
            this.LoadButton.Tag = "Load from profile";
            this.LoadButton.Text = "Load";
            this.LoadButton.UseVisualStyleBackColor = false;
            this.LoadButton.Visible = false;
            this.LoadButton.Click += new System.EventHandler(this.LoadButton_Click);
            this.LoadButton.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.LoadButton.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // SaveButton
            // 
            this.SaveButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.SaveButton.ColorSystem = System.Drawing.Color.Green;
            this.SaveButton.FlatAppearance.BorderSize = 0;
            this.SaveButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.ForestGreen;
            this.SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SaveButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SaveButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(212)))));
            this.SaveButton.Location = new System.Drawing.Point(82, 5);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(60, 27);
            this.SaveButton.TabIndex = 7;
            this.SaveButton.Tag = "Save to profile";
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = false;
            this.SaveButton.Visible = false;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            this.SaveButton.MouseEnter += new System.EventHandler(this.ButtonHelpTag_MouseEnter);
            this.SaveButton.MouseLeave += new System.EventHandler(this.ButtonHelpTag_MouseLeave);
            // 
            // ColorsLabel
            // 
            this.ColorsLabel.AutoSize = true;
            this.ColorsLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColorsLabel.ForeColor = System.Drawing.Color.White;
            this.ColorsLabel.Location = new System.Drawing.Point(12, 259);
            this.ColorsLabel.Name = "ColorsLabel";
            this.ColorsLabel.Size = new System.Drawing.Size(54, 19);
            this.ColorsLabel.TabIndex = 185;
            this.ColorsLabel.Text = "Colors:";
            this.ColorsLabel.Visible = false;
            // 
            // LightingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(790, 455);
            this.ControlBox = false;
            this.Controls.Add(this.MainHelpRightString);
            this.Controls.Add(this.MainHelpLeftString);
            this.Controls.Add(this.HelpnoteRichTextBox);
            this.Controls.Add(this.scrollBarEx9);
            this.Controls.Add(this.LightingPanel);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LightingForm";
            this.Load += new System.EventHandler(this.LightForm_Load);
            this.LightingPanel.ResumeLayout(false);
            this.LightingPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MBPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PCHPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IOPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MemoryPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        private MiscLIB.TransparentPanelwithBackimage LightingPanel;
        public CustomScrollBar.ScrollBarEx scrollBarEx9;
        private System.Windows.Forms.Label ColorsLabel;
        private MiscLIB.MyButton LoadButton;
        private MiscLIB.MyButton SaveButton;
        private System.Windows.Forms.Label MBLabel;
        private System.Windows.Forms.Label MemoryLabel;
        private System.Windows.Forms.Label IOLabel;
        private System.Windows.Forms.Label PCHLabel;
        private System.Windows.Forms.PictureBox MemoryPictureBox;
        private System.Windows.Forms.PictureBox MBPictureBox;
        private System.Windows.Forms.PictureBox PCHPictureBox;
        private System.Windows.Forms.PictureBox IOPictureBox;
        private MiscLIB.MyRichTextBox HelpnoteRichTextBox;
        private MiscLIB.MyButton DefaultButton;
        private System.Windows.Forms.Label MainHelpRightString;
        private System.Windows.Forms.Label MainHelpLeftString;
        private MiscLIB.MyButton NormalMode_button;
        private MiscLIB.MyButton OCMode_button;
    }
}
