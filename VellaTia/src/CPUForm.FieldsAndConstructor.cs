using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace VellaTia
{
    public partial class CPUForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Same length as CPUFrequencyLog and CPUTemperatureLog, which are sized 180 below.
		/// </summary>
		private const int Maxframe = 180;

		private const int WarningTemperature = 45;

		public bool Running;

		public bool CPUApplying;

		private Form1 form1;

		private VellaTia.CPU.CPU cpu;

		private XTU xtu;

		private VellaTia.SIO.SIO sio;

		public int CPUWarningTemp;

		/// <summary>
		/// The constructor replaces this with the cpu's CoreRatioMax array, so the 32-entry array
		/// exists only until then.
		/// </summary>
		public uint[] CoreRatioChanged = new uint[32];

		private int FastBoot;

		private int mouseX;

		private System.Drawing.Graphics scrollg;

		private System.Drawing.Bitmap ScrollDrawArea;

		private System.Drawing.Graphics bkg;

		private System.Drawing.Bitmap BackgroundDrawArea;

		private float segment;

		private System.Drawing.Graphics logg;

		private System.Drawing.Bitmap LogDrawArea;

		private bool OnScrollPicture;

		private int viewframe;

		private System.Drawing.Pen CPUFrequencyPen;

		private System.Drawing.Pen CPUTemperaturePen;

		private MiscLIB.MyStrings HelpStr;

		public System.Windows.Forms.TextBox[] CoreRatiotextBox;

		public CustomScrollBar.ScrollBarEx[] CoreScrollBarEx;

		private System.Windows.Forms.Label[] CoreAct_str;

		private MiscLIB.MsgDialogForms warningDialog;

		private int range;

		private float step;

		private int pwr_unit;

		private int TDP;

		private int cores;

		private int threads;

		private uint L1CacheDataWay;

		private uint L1CacheInstWay;

		private uint L2CacheWay;

		private uint L3CacheWay;

		private uint L1CacheDataSize;

		private uint L1CacheInstSize;

		private uint L2CacheSize;

		private uint L3CacheSize;

		private System.Windows.Forms.Label test_str;

		private MiscLIB.MyStrings popupStr;

		private string VoltageWarning_PopUpMsg;

		private string VoltageNoteThat_PopUpMsg;

		private ResourceManager rm;

		private object mlock = new object();

		private int viewsize = -1;

		private bool CPUFrequencyScrollView = true;

		private float[] CPUFrequencyLog = new float[180];

		private bool CPUTemperatureScrollView = true;

		private float[] CPUTemperatureLog = new float[180];

		public double BCLKsetting = 100.0;

		private System.Drawing.Color MouseEnterColor = System.Drawing.Color.Gray;

		private System.Drawing.Color MouseLeaveColor = System.Drawing.Color.FromArgb(66, 66, 66);

		private int starti;

		private bool NowIn;

		private int endi = -1;

		private System.ComponentModel.IContainer components;

		private MiscLIB.CustomLabel Core_str2;

		private MiscLIB.CustomLabel Core_str3;

		private MiscLIB.CustomLabel Core_str4;

		private MiscLIB.CustomLabel Core_str5;

		private MiscLIB.CustomLabel Core_str6;

		private MiscLIB.CustomLabel Core_str7;

		private MiscLIB.CustomLabel Core_str8;

		public System.Windows.Forms.Label SpeedStep_Label;

		public System.Windows.Forms.Label TurboMode_Label;

		public MiscLIB.MyComboBox TurboMode_Box;

		public MiscLIB.MyComboBox SpeedStep_Box;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx1;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx2;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx3;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx4;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx5;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx6;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx7;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx8;

		public MiscLIB.MyComboBox ScrollViewRange_Box;

		private System.Windows.Forms.PictureBox pictureBox1;

		private System.Windows.Forms.Timer timer1;

		private System.Windows.Forms.Label start_str;

		private System.Windows.Forms.Label end_str;

		private System.Windows.Forms.Label CPUFrequencyLog_str;

		private System.Windows.Forms.Label CPUTemperatureLog_str;

		private System.Windows.Forms.Label DownLabel;

		private System.Windows.Forms.Label UpLabel;

		private MiscLIB.MyRichTextBox HelpnoteRichTextBox;

		public System.Windows.Forms.TextBox BCLKtextBox;

		public CustomScrollBar.ScrollBarEx BCLKscrollBarEx;

		public MiscLIB.CustomLabel customLabel1;

		private MiscLIB.CustomLabel CoreMultipliers;

		public MiscLIB.MyComboBox CPUWarningTemp_Box;

		private System.Windows.Forms.Label CoreAct_str1;

		private System.Windows.Forms.Label CoreAct_str8;

		private System.Windows.Forms.Label CoreAct_str7;

		private System.Windows.Forms.Label CoreAct_str6;

		private System.Windows.Forms.Label CoreAct_str5;

		private System.Windows.Forms.Label CoreAct_str4;

		private System.Windows.Forms.Label CoreAct_str3;

		private System.Windows.Forms.Label CoreAct_str2;

		public MiscLIB.MyComboBox VCPU_Box;

		public System.Windows.Forms.Label VCPU_label;

		private MiscLIB.MyButton ScrollButton;

		private MiscLIB.MyButton CPULoad_button;

		private MiscLIB.MyButton CPUSave_button;

		private MiscLIB.MyButton CPUDefault_button;

		private MiscLIB.MyButton CPUApply_button;

		private System.Windows.Forms.Label MainHelpLeftString;

		public MiscLIB.TransparentPanelwithBackimage CPUPanel;

		public MiscLIB.CustomLabel CPUinfo_TDP;

		public MiscLIB.CustomLabel CPUinfo_Threads;

		public MiscLIB.CustomLabel CPUinfo_Cores;

		public MiscLIB.CustomLabel Core_str1;

		public System.Windows.Forms.Label CPUinfo_TDPLabel;

		public System.Windows.Forms.Label CPUinfo_ThreadsLabel;

		public System.Windows.Forms.Label CPUinfo_CoresLabel;

		public System.Windows.Forms.Label ScrollViewRange_Label;

		public CustomScrollBar.ScrollBarEx scrollBarEx9;

		public MiscLIB.CustomLabel CacheL3;

		public MiscLIB.CustomLabel CacheL2;

		public MiscLIB.CustomLabel CacheL1Inst;

		public MiscLIB.CustomLabel CacheL1Data;

		public System.Windows.Forms.Label CacheL3WayLabel;

		public System.Windows.Forms.Label CacheL2WayLabel;

		public System.Windows.Forms.Label CacheL1InstWayLabel;

		public System.Windows.Forms.Label CacheL1DataWayLabel;

		public System.Windows.Forms.Label CacheL3SizeLabel;

		public System.Windows.Forms.Label CacheL2SizeLabel;

		public System.Windows.Forms.Label CacheL1InstSizeLabel;

		public System.Windows.Forms.Label CacheL1DataSizeLabel;

		public MiscLIB.CustomLabel CacheLabel;

		public System.Windows.Forms.TextBox CoreRatiotextBox1;

		public System.Windows.Forms.TextBox CoreRatiotextBox8;

		public System.Windows.Forms.TextBox CoreRatiotextBox7;

		public System.Windows.Forms.TextBox CoreRatiotextBox6;

		public System.Windows.Forms.TextBox CoreRatiotextBox5;

		public System.Windows.Forms.TextBox CoreRatiotextBox4;

		public System.Windows.Forms.TextBox CoreRatiotextBox3;

		public System.Windows.Forms.TextBox CoreRatiotextBox2;

		private System.Windows.Forms.Label CoreAct_str32;

		public System.Windows.Forms.TextBox CoreRatiotextBox25;

		public System.Windows.Forms.TextBox CoreRatiotextBox30;

		private System.Windows.Forms.Label CoreAct_str31;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx30;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx25;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx26;

		private System.Windows.Forms.Label CoreAct_str30;

		private MiscLIB.CustomLabel Core_str26;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx31;

		public System.Windows.Forms.TextBox CoreRatiotextBox29;

		private MiscLIB.CustomLabel Core_str30;

		public MiscLIB.CustomLabel Core_str25;

		private MiscLIB.CustomLabel Core_str27;

		private System.Windows.Forms.Label CoreAct_str29;

		private System.Windows.Forms.Label CoreAct_str25;

		public System.Windows.Forms.TextBox CoreRatiotextBox26;

		private MiscLIB.CustomLabel Core_str31;

		public System.Windows.Forms.TextBox CoreRatiotextBox31;

		private MiscLIB.CustomLabel Core_str29;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx29;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx28;

		private System.Windows.Forms.Label CoreAct_str28;

		public System.Windows.Forms.TextBox CoreRatiotextBox32;

		private MiscLIB.CustomLabel Core_str28;

		private System.Windows.Forms.Label CoreAct_str26;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx27;

		public System.Windows.Forms.TextBox CoreRatiotextBox27;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx32;

		private MiscLIB.CustomLabel Core_str32;

		private System.Windows.Forms.Label CoreAct_str27;

		public System.Windows.Forms.TextBox CoreRatiotextBox28;

		private System.Windows.Forms.Label CoreAct_str24;

		public System.Windows.Forms.TextBox CoreRatiotextBox17;

		public System.Windows.Forms.TextBox CoreRatiotextBox22;

		private System.Windows.Forms.Label CoreAct_str23;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx22;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx17;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx18;

		private System.Windows.Forms.Label CoreAct_str22;

		private MiscLIB.CustomLabel Core_str18;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx23;

		public System.Windows.Forms.TextBox CoreRatiotextBox21;

		private MiscLIB.CustomLabel Core_str22;

		public MiscLIB.CustomLabel Core_str17;

		private MiscLIB.CustomLabel Core_str19;

		private System.Windows.Forms.Label CoreAct_str21;

		private System.Windows.Forms.Label CoreAct_str17;

		public System.Windows.Forms.TextBox CoreRatiotextBox18;

		private MiscLIB.CustomLabel Core_str23;

		public System.Windows.Forms.TextBox CoreRatiotextBox23;

		private MiscLIB.CustomLabel Core_str21;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx21;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx20;

		private System.Windows.Forms.Label CoreAct_str20;

		public System.Windows.Forms.TextBox CoreRatiotextBox24;

		private MiscLIB.CustomLabel Core_str20;

		private System.Windows.Forms.Label CoreAct_str18;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx19;

		public System.Windows.Forms.TextBox CoreRatiotextBox19;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx24;

		private MiscLIB.CustomLabel Core_str24;

		private System.Windows.Forms.Label CoreAct_str19;

		public System.Windows.Forms.TextBox CoreRatiotextBox20;

		private System.Windows.Forms.Label CoreAct_str16;

		public System.Windows.Forms.TextBox CoreRatiotextBox9;

		public System.Windows.Forms.TextBox CoreRatiotextBox14;

		private System.Windows.Forms.Label CoreAct_str15;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx14;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx9;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx10;

		private System.Windows.Forms.Label CoreAct_str14;

		private MiscLIB.CustomLabel Core_str10;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx15;

		public System.Windows.Forms.TextBox CoreRatiotextBox13;

		private MiscLIB.CustomLabel Core_str14;

		public MiscLIB.CustomLabel Core_str9;

		private MiscLIB.CustomLabel Core_str11;

		private System.Windows.Forms.Label CoreAct_str13;

		private System.Windows.Forms.Label CoreAct_str9;

		public System.Windows.Forms.TextBox CoreRatiotextBox10;

		private MiscLIB.CustomLabel Core_str15;

		public System.Windows.Forms.TextBox CoreRatiotextBox15;

		private MiscLIB.CustomLabel Core_str13;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx13;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx12;

		private System.Windows.Forms.Label CoreAct_str12;

		public System.Windows.Forms.TextBox CoreRatiotextBox16;

		private MiscLIB.CustomLabel Core_str12;

		private System.Windows.Forms.Label CoreAct_str10;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx11;

		public System.Windows.Forms.TextBox CoreRatiotextBox11;

		private CustomScrollBar.ScrollBarEx CoreScrollBarEx16;

		private MiscLIB.CustomLabel Core_str16;

		private System.Windows.Forms.Label CoreAct_str11;

		public System.Windows.Forms.TextBox CoreRatiotextBox12;

		private System.Windows.Forms.Label CPUTemperatureLabel;

		private System.Windows.Forms.Label CPUFrequencyLabel;

		public System.Windows.Forms.Label FastBoot_Label;

		public MiscLIB.MyComboBox FastBoot_Box;

		public System.Windows.Forms.Label CPUWarningTemp_Label;

		private System.Windows.Forms.Label MainHelpRightString;

		public CPUForm(Form1 _form, VellaTia.CPU.CPU _cpu, XTU _xtu)
		{
			// Runs first because every designer control used below is created here.
			this.InitializeComponent();
			this.form1 = _form;
			this.xtu = _xtu;
			this.cpu = _cpu;
			uint cores = this.cpu.Cores;
			this.popupStr = new MiscLIB.MyStrings(null);
			this.test_str = new System.Windows.Forms.Label();
			// test_str matches none of the name prefixes in the loop below, so the loop leaves it
			// hidden.
			this.CPUPanel.Controls.Add(this.test_str);
			this.test_str.Location = new System.Drawing.Point(0, 0);
			this.test_str.Name = "test_str";
			this.test_str.AutoSize = true;
			this.test_str.TabIndex = 999;
			this.test_str.Text = "test_str";
			this.test_str.Visible = false;
			this.MainHelpLeftString.AutoSize = true;
			this.HelpStr = new MiscLIB.MyStrings(this.HelpnoteRichTextBox);
			// This assigns the reference, so both names share one array and an edit through
			// CoreRatioChanged changes cpu.CoreRatioMax.
			this.CoreRatioChanged = this.cpu.CoreRatioMax;
			// BCLKBIOSsetting is read just after these two calls, so they must come first.
			VellaTia.HardwareFeatures.FeaturePreSetting.GetBCLK(this.form1, this);
			this.cpu.GetCPUitemsvalue(this.form1.MB_str.Text);
			this.BCLKtextBox.Text = this.cpu.BCLKBIOSsetting.ToString();
			// The scroll bar works in hundredths, so a setting of 100.0 gives 10000.
			this.BCLKscrollBarEx.Value = (int)(this.cpu.BCLKBIOSsetting * 100.0);
			// Up to four cores fit the fixed 342 height with no panel scroll bar. Above that each
			// core adds 27 pixels, so 8 cores give Core_str1.Top + 336.
			if (cores <= 4u)
			{
				this.CPUPanel.Height = 342;
				this.scrollBarEx9.Visible = false;
			}
			else
			{
				this.CPUPanel.Height = this.Core_str1.Top + (int)cores * 27 + 120;
			}
			// Hides each per-core control whose Tag exceeds the core count; a control must match
			// both the type name and the name prefix. With 6 cores, tags 7 to 32 are hidden. A
			// matching control must carry a Tag that int.Parse accepts, or the constructor throws.
			foreach (System.Windows.Forms.Control control in this.CPUPanel.Controls)
			{
				string text = control.GetType().Name;
				if (text != null)
				{
					if (!(text == "CustomLabel"))
					{
						if (!(text == "ScrollBarEx"))
						{
							if (!(text == "TextBox"))
							{
								if (text == "Label")
								{
									if (control.Name.Length >= 11 && control.Name.Substring(0, 11) == "CoreAct_str")
									{
										int num = int.Parse(control.Tag.ToString());
										if (num > (int)cores)
										{
											control.Visible = false;
										}
									}
								}
							}
							else if (control.Name.Length >= 16 && control.Name.Substring(0, 16) == "CoreRatiotextBox")
							{
								int num2 = int.Parse(control.Tag.ToString());
								if (num2 > (int)cores)
								{
									control.Visible = false;
								}
							}
						}
						else if (control.Name.Length >= 15 && control.Name.Substring(0, 15) == "CoreScrollBarEx")
						{
							int num3 = int.Parse(control.Tag.ToString());
							if (num3 > (int)cores)
							{
								control.Visible = false;
							}
						}
					}
					else if (control.Name.Length >= 8 && control.Name.Substring(0, 8) == "Core_str")
					{
						int num4 = int.Parse(control.Tag.ToString());
						if (num4 > (int)cores)
						{
							control.Visible = false;
						}
					}
				}
			}
			// Five cache rows sit 21 apart, anchored to the panel bottom. At height 342 they are
			// at 231, 252, 273, 294 and 315.
			int num5 = 21;
			int num6 = this.CPUPanel.Height - num5 * 5 - 6;
			this.CacheLabel.Top = num6;
			this.CacheL1Data.Top = (this.CacheL1DataSizeLabel.Top = (this.CacheL1DataWayLabel.Top = num6 + num5));
			this.CacheL1Inst.Top = (this.CacheL1InstSizeLabel.Top = (this.CacheL1InstWayLabel.Top = num6 + num5 * 2));
			this.CacheL2.Top = (this.CacheL2SizeLabel.Top = (this.CacheL2WayLabel.Top = num6 + num5 * 3));
			this.CacheL3.Top = (this.CacheL3SizeLabel.Top = (this.CacheL3WayLabel.Top = num6 + num5 * 4));
			this.ScrollViewRange_Box.Items.Add("1 min");
			this.ScrollViewRange_Box.Items.Add("2 min");
			this.ScrollViewRange_Box.Items.Add("3 min");
			this.ScrollViewRange_Box.SelectedIndex = 0;
			// Each bitmap is sized to the picture box at this point. LogDrawArea becomes the
			// background image, and ScrollDrawArea becomes the foreground image drawn through
			// scrollg.
			this.LogDrawArea = new System.Drawing.Bitmap(this.pictureBox1.Width, this.pictureBox1.Height);
			this.logg = System.Drawing.Graphics.FromImage(this.LogDrawArea);
			this.BackgroundDrawArea = new System.Drawing.Bitmap(this.pictureBox1.Width, this.pictureBox1.Height);
			this.pictureBox1.BackgroundImage = this.LogDrawArea;
			this.ScrollDrawArea = new System.Drawing.Bitmap(this.pictureBox1.Width, this.pictureBox1.Height);
			this.pictureBox1.Image = this.ScrollDrawArea;
			this.scrollg = System.Drawing.Graphics.FromImage(this.ScrollDrawArea);
			this.scrollg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			this.CPUFrequencyPen = new System.Drawing.Pen(System.Drawing.Brushes.DarkOrange, 1f);
			this.CPUTemperaturePen = new System.Drawing.Pen(System.Drawing.Brushes.LightSeaGreen, 1f);
			// This is the width per logged frame: a 540-pixel box over 180 frames gives 3.
			this.segment = (float)this.pictureBox1.Width / (float)this.viewframe;
			this.CPUWarningTemp_Box.Items.Add("Disable");
			// The items are Disable followed by 41 to 100, so index i above 0 stands for 40 + i.
			for (int i = 41; i <= 100; i++)
			{
				this.CPUWarningTemp_Box.Items.Add(i.ToString());
			}
			// Index 45 selects 85.
			this.CPUWarningTemp_Box.SelectedIndex = 45;
			this.warningDialog = new MiscLIB.MsgDialogForms("Warning", null);
			this.warningDialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}

		/// <summary>
		/// The constructor does not set sio; only this method does.
		/// </summary>
		public void SettingFor_SIO_TEMPERATURE_CPU(VellaTia.SIO.SIO _sio)
		{
			this.sio = _sio;
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams createParams = base.CreateParams;
				// ORed in so the extended styles from base.CreateParams stay set.
				createParams.ExStyle |= 33554432;
				return createParams;
			}
		}

		/// <summary>
		/// The last Font argument is the GDI character set. Every branch uses Calibri, and the
		/// character set is the only thing the branches change.
		/// </summary>
		private void CtrlFontGDI(System.Windows.Forms.Control ctrl, string lang, float emSize, System.Drawing.FontStyle style, string txt)
		{
			// rm must be set before this runs. The text lookup sits outside the try, so its
			// exceptions reach the caller.
			ctrl.Text = this.rm.GetString(txt);
			try
			{
				System.Drawing.Font font = null;
				if (lang == "en-US")
				{
					font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, 0);
				}
				else if (lang == "zh-TW")
				{
					font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, 136);
				}
				else if (lang == "zh-CN")
				{
					font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, 136);
				}
				else if (lang == "ja-JP")
				{
					font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, 128);
				}
				else if (lang == "ko-KR")
				{
					font = new System.Drawing.Font("Calibri", emSize, style, System.Drawing.GraphicsUnit.Point, 129);
				}
				// A lang not listed leaves font null, and that null is assigned to ctrl.Font.
				ctrl.Font = font;
			}
			catch
			{
			}
		}
	}
}
