/*
 * Runs the main window of a hardware tuning tool. On load it reads board, BIOS, memory and CPU
 * data through WMI and the WinIO and XTU helpers, uses what it reads to choose the CPU, chipset
 * and super-I/O handler objects, and then builds the feature pages. The left-hand page labels
 * choose which child form sits inside panel2, and KeepOneFormRunning flips each page's Running
 * flag so that only the shown page is active. Two background threads poll the sensors and the
 * clock about once a second and pass values to the nested ShowView, which moves each update onto
 * the UI thread with Invoke. A UI timer spins five fan icons at a speed picked from the last RPM
 * reading, and closing the window shuts down the pages, the threads and the I/O driver in turn.
 */
using System.Resources;
using System.Threading;
using System.Management;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Globalization;
using VellaTia.SIO;
using VellaTia.CPU;
using VellaTia.PCH;
using VellaTia.HardwareFeatures;
using MiscLIB;

namespace VellaTia
{
	/// <summary>
	/// Main window. The child pages are created in Form1_Load and receive this form in their
	/// constructors, so many fields are public and the pages and hardware objects can reach its
	/// labels and each other through it.
	/// </summary>
	public class Form1 : Form
	{
		public Form1(string[] _args)
		{
			// Kept for the UpdateBios auto-run check at the end of Form1_Load.
			this.args = _args;
			this.InitializeComponent();
			// Maps numeric manufacturer codes to display names and is passed to the PCH
			// constructor in Form1_Load. Code 0 maps to "N/A", so a zero ID still finds an entry.
			this.JedecID = new Hashtable();
			this.JedecID.Add(32812, "Micron");
			this.JedecID.Add(32919, "TI");
			this.JedecID.Add(32941, "Hynix");
			this.JedecID.Add(32974, "Samsung");
			this.JedecID.Add(378, "Apacer");
			this.JedecID.Add(408, "Kingston");
			this.JedecID.Add(670, "Corsair");
			this.JedecID.Add(779, "Nanya");
			this.JedecID.Add(1203, "Inphi");
			this.JedecID.Add(1227, "ADATA");
			this.JedecID.Add(1229, "G SKILL");
			this.JedecID.Add(1263, "Team Group");
			this.JedecID.Add(1586, "Montage");
			this.JedecID.Add(1645, "V-Color");
			this.JedecID.Add(2200, "ESSENCORE(KLEVV)");
			this.JedecID.Add(34050, "Patriot");
			this.JedecID.Add(34203, "Crucial");
			this.JedecID.Add(693, "SpecTek");
			this.JedecID.Add(0, "N/A");
		}

		/// <summary>
		/// True while autotuning or a CPU apply is running; page switches and screenshots are
		/// refused during that time. The non-short-circuit | reads both flags, so both forms must
		/// already exist or this throws a NullReferenceException.
		/// </summary>
		public bool ThreadBusy()
		{
			return this.autotuningform.TuningProgressing | this.cpuform.CPUApplying;
		}

		/// <summary>
		/// Every page handler follows the same pattern. It ignores a click on the current page, on
		/// a page not yet built, or while ThreadBusy is true; otherwise it stores the page number
		/// and embeds the form. The numbers follow the FormPageLabel order (0 CPU, 1 Memory, 2
		/// Thermal, 3 Voltage, 4 Lighting, 5 BIOS update, 6 Profile), and RefreshFormSelect relies
		/// on that order to colour the right label.
		/// </summary>
		private void CPUbutton_Click(object sender, EventArgs e)
		{
			if (this.formselect != 0)
			{
				if (this.cpuform == null)
				{
					return;
				}
				if (this.ThreadBusy())
				{
					return;
				}
				// Must be set before KeepOneFormRunning, because that method passes formselect on
				// to RefreshFormSelect.
				this.formselect = 0;
				this.KeepOneFormRunning(this.cpuform);
			}
		}

		private void Memorybutton_Click(object sender, EventArgs e)
		{
			if (this.formselect != 1)
			{
				if (this.memoryform == null)
				{
					return;
				}
				if (this.ThreadBusy())
				{
					return;
				}
				this.formselect = 1;
				this.KeepOneFormRunning(this.memoryform);
			}
		}

		private void Thermalbutton_Click(object sender, EventArgs e)
		{
			if (this.formselect != 2)
			{
				if (this.thermalform == null)
				{
					return;
				}
				if (this.ThreadBusy())
				{
					return;
				}
				this.formselect = 2;
				this.KeepOneFormRunning(this.thermalform);
			}
		}

		private void Voltagebutton_Click(object sender, EventArgs e)
		{
			if (this.formselect != 3)
			{
				if (this.voltageform == null)
				{
					return;
				}
				if (this.ThreadBusy())
				{
					return;
				}
				this.formselect = 3;
				this.KeepOneFormRunning(this.voltageform);
			}
		}

		private void BIOSupdatebutton_Click(object sender, EventArgs e)
		{
			if (this.formselect != 5)
			{
				if (this.biosupdateform == null)
				{
					return;
				}
				if (this.ThreadBusy())
				{
					return;
				}
				this.formselect = 5;
				this.KeepOneFormRunning(this.biosupdateform);
				// Processing is called only after the page has been embedded and marked Running.
				this.biosupdateform.Processing();
			}
		}

		/// <summary>
		/// Same steps as the manual BIOS click, but started from the command line. AutoRun receives
		/// args[1] on a worker thread, so Form1_Load can return and the UI thread keeps pumping
		/// messages.
		/// </summary>
		private void BIOSupdatebutton_Click_For_AutoRun(object sender, EventArgs e)
		{
			if (this.formselect != 5)
			{
				if (this.biosupdateform == null)
				{
					return;
				}
				if (this.ThreadBusy())
				{
					return;
				}
				this.formselect = 5;
				this.KeepOneFormRunning(this.biosupdateform);
				new Thread(delegate(object obj)
				{
					this.biosupdateform.AutoRun(this.args[1]);
				})
				{
					// A background thread does not keep the process alive once the main window
					// closes.
					IsBackground = true
				}.Start();
			}
		}

		public void Profilebutton_Click(object sender, EventArgs e)
		{
			// The Profile page can only be reached when FeaturePreSetting reports OC support;
			// Alt+P also leads here.
			if (!FeaturePreSetting.OCSupport)
			{
				return;
			}
			if (this.formselect != 6)
			{
				if (this.autotuningform == null)
				{
					return;
				}
				if (this.ThreadBusy())
				{
					return;
				}
				this.formselect = 6;
				this.KeepOneFormRunning(this.autotuningform);
			}
		}

		private void Lightingbutton_Click(object sender, EventArgs e)
		{
			if (this.formselect != 4)
			{
				if (this.lightingform == null)
				{
					return;
				}
				if (this.ThreadBusy())
				{
					return;
				}
				this.formselect = 4;
				this.KeepOneFormRunning(this.lightingform);
			}
		}

		/// <summary>
		/// Matches page labels to forms by comparing each label's Tag with ctrl.Name, so the
		/// designer Tags must equal the child forms' Name values. The first loop clears Running on
		/// every page that does not match and the second sets it on the match, so at most one page
		/// is Running. A null ctrl stops every page and embeds nothing.
		/// </summary>
		private void KeepOneFormRunning(Control ctrl)
		{
			// For a null ctrl, b stays empty; no page label has an empty Tag, so every page is
			// stopped.
			string b = "";
			if (ctrl != null)
			{
				b = ctrl.Name;
			}
			foreach (Label label in this.FormPageLabel)
			{
				string text = label.Tag.ToString();
				if (text != b)
				{
					switch (text)
					{
					case "CPUForm":
						this.cpuform.Running = false;
						break;
					case "MemoryForm":
						this.memoryform.Running = false;
						break;
					case "ThermalForm":
						this.thermalform.Running = false;
						break;
					case "VoltageForm":
						this.voltageform.Running = false;
						break;
					case "BIOSupdateForm":
						this.biosupdateform.Running = false;
						break;
					case "AutoTuningForm":
						this.autotuningform.Running = false;
						break;
					case "LightingForm":
						this.lightingform.Running = false;
						break;
					}
				}
			}
			foreach (Label label2 in this.FormPageLabel)
			{
				string text2 = label2.Tag.ToString();
				if (text2 == b)
				{
					switch (text2)
					{
					case "CPUForm":
						this.cpuform.Running = true;
						break;
					case "MemoryForm":
						this.memoryform.Running = true;
						break;
					case "ThermalForm":
						this.thermalform.Running = true;
						break;
					case "VoltageForm":
						this.voltageform.Running = true;
						break;
					case "BIOSupdateForm":
						this.biosupdateform.Running = true;
						break;
					case "AutoTuningForm":
						this.autotuningform.Running = true;
						break;
					case "LightingForm":
						this.lightingform.Running = true;
						break;
					}
					// The Tags are distinct, so the search ends at the first match.
					break;
				}
			}
			if (ctrl != null)
			{
				// ctrl must be a Form here, otherwise form is null and the next line throws; every
				// caller passes one of the page forms.
				Form form = ctrl as Form;
				// A form must have TopLevel off to be added to a Panel; WinForms throws when a
				// top-level control is added as a child.
				form.TopLevel = false;
				form.Size = this.panel2.Size;
				// Clearing removes the previous page from panel2 without disposing it, so that
				// page object keeps its state for the next time it is shown.
				this.panel2.Controls.Clear();
				this.panel2.Controls.Add(form);
				form.Show();
				form.Focus();
				this.RefreshFormSelect(this.formselect);
			}
		}

		/// <summary>
		/// Fatal-error path used throughout startup: it stops the splash animation, closes the
		/// window and the driver, shows the message, then ends the application.
		/// </summary>
		private void ShowErrorMessage(string msg, string caption)
		{
			if (this.LOGOthread != null)
			{
				// Aborts the splash thread so the animation does not remain on screen over the
				// message box.
				this.LOGOthread.Abort();
				this.LOGOthread = null;
			}
			base.Close();
			WinIO.Close();
			MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
			// Application.Exit runs only after the user dismisses the box, because MessageBox.Show
			// blocks until then.
			Application.Exit();
		}

		/// <summary>
		/// Maps the clicked menu item's Name to a UI culture. English, an unknown name or a null
		/// name all fall back to en-US, and the UI is then relabelled.
		/// </summary>
		private void LanguageContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			string name = e.ClickedItem.Name;
			if (name != null)
			{
				if (!(name == "JapanesetoolStripMenuItem"))
				{
					if (!(name == "KoreantoolStripMenuItem"))
					{
						if (!(name == "TaiwantoolStripMenuItem"))
						{
							if (!(name == "ChinatoolStripMenuItem"))
							{
								Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
							}
							else
							{
								Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
							}
						}
						else
						{
							Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");
						}
					}
					else
					{
						Thread.CurrentThread.CurrentUICulture = new CultureInfo("ko-KR");
					}
				}
				else
				{
					Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
				}
			}
			else
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
			}
			this.Reload_MultiLanguage();
		}

		private void Reload_MultiLanguage()
		{
			// The page-label font size and character set change per culture; any other culture
			// leaves the current fonts in place.
			string text = Thread.CurrentThread.CurrentUICulture.ToString();
			if (text == "en-US")
			{
				Font font5 = new Font("Calibri", 24f, FontStyle.Bold, GraphicsUnit.Point, 0);
				foreach (Label label5 in this.FormPageLabel)
				{
					label5.Font = font5;
				}
			}
			else if (text == "zh-TW")
			{
				Font font4 = new Font("Calibri", 24f, FontStyle.Bold, GraphicsUnit.Point, 136);
				foreach (Label label4 in this.FormPageLabel)
				{
					label4.Font = font4;
				}
			}
			else if (text == "zh-CN")
			{
				Font font3 = new Font("Calibri", 24f, FontStyle.Bold, GraphicsUnit.Point, 136);
				foreach (Label label3 in this.FormPageLabel)
				{
					label3.Font = font3;
				}
			}
			else if (text == "ja-JP")
			{
				Font font2 = new Font("Calibri", 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
				foreach (Label label2 in this.FormPageLabel)
				{
					label2.Font = font2;
				}
			}
			else if (text == "ko-KR")
			{
				Font font = new Font("Calibri", 21f, FontStyle.Bold, GraphicsUnit.Point, 129);
				foreach (Label label in this.FormPageLabel)
				{
					label.Font = font;
				}
			}
			// Strings come from the VellaTia.Language resources in this assembly and are looked up
			// for the current UI culture.
			ResourceManager resourceManager = new ResourceManager("VellaTia.Language", Assembly.GetExecutingAssembly());
			this.Profilebutton.Text = resourceManager.GetString("Main_Profile");
			this.Memorybutton.Text = resourceManager.GetString("Main_Memory");
			this.Thermalbutton.Text = resourceManager.GetString("Main_Thermal");
			this.Voltagebutton.Text = resourceManager.GetString("Main_Voltage");
			this.BIOSupdatebutton.Text = resourceManager.GetString("Main_BIOSUPDATE");
			this.RM_VERSION = resourceManager.GetString("Main_VERSION");
			this.RM_BIOSBUILDDATE = resourceManager.GetString("Main_BIOSBUILDDATE");
			this.CPUTempLabel.Text = resourceManager.GetString("Main_Temperature") + ":";
			// Rebuilds the version and date lines because their RM_* prefixes may have changed.
			// ReleaseVersion and the date parts are filled from WMI in Form1_Load and are empty or
			// null before that.
			this.BIOS_version_str.Text = this.RM_VERSION + " " + this.ReleaseVersion;
			this.BIOS_date_str.Text = string.Format("{0}: {1}/{2}/{3}", new object[]
			{
				this.RM_BIOSBUILDDATE,
				this.ReleaseDateMonth,
				this.ReleaseDateDay,
				this.ReleaseDateYear
			});
			// Both frequency captions share one translated string.
			this.MemoryFrequencyLabel.Text = (this.CPUFrequencyLabel.Text = resourceManager.GetString("Main_Frequency") + ":");
			// The caption labels are AutoSize, so a translation changes their width; each value
			// label is moved to start at its caption's right edge. For example, a caption at Left
			// 520 with width 109 puts the value at 629.
			this.CoreCLK_str.Left = this.CPUFrequencyLabel.Right;
			this.QCLK_str.Left = this.MemoryFrequencyLabel.Right;
			this.MemoryLabel.Text = this.Memorybutton.Text + ":";
			this.DRAM_str.Left = this.MemoryLabel.Right;
			this.Temperature_CPU_str.Left = this.CPUTempLabel.Right;
			// A new renderer is built so the menu takes its colours from the current colorsystem.
			this.LanguageContextMenuStrip.Renderer = new MyRenderer(this.colorsystem);
			// Forces panel3 to repaint its background with the new text.
			this.panel3.Invalidate();
			// Each existing page gets the same ResourceManager. The null checks are needed because
			// Form1_Load calls this before any page exists.
			if (this.autotuningform != null)
			{
				this.autotuningform.Reload_MultiLanguage(resourceManager);
			}
			if (this.cpuform != null)
			{
				this.cpuform.Reload_MultiLanguage(resourceManager);
			}
			if (this.memoryform != null)
			{
				this.memoryform.Reload_MultiLanguage(resourceManager);
			}
			if (this.thermalform != null)
			{
				this.thermalform.Reload_MultiLanguage(resourceManager);
			}
			if (this.voltageform != null)
			{
				this.voltageform.Reload_MultiLanguage(resourceManager);
			}
			if (this.biosupdateform != null)
			{
				this.biosupdateform.Reload_MultiLanguage(resourceManager);
			}
			if (this.lightingform != null)
			{
				this.lightingform.Reload_MultiLanguage(resourceManager);
			}
			// Releases the cached resource sets once every page has read its strings.
			resourceManager.ReleaseAllResources();
		}

		/// <summary>
		/// Shows the menu at the click point. Adding the control's Location turns the click
		/// coordinates into form coordinates, and this holds because BackPanel sits at 0,0.
		/// </summary>
		private void LanguagepictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Control control = sender as Control;
				this.LanguageContextMenuStrip.Show(this, control.Location.X + e.X, control.Location.Y + e.Y);
			}
		}

		private void Language_button_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Control control = sender as Control;
				this.LanguageContextMenuStrip.Show(this, control.Location.X + e.X, control.Location.Y + e.Y);
			}
		}

		/// <summary>
		/// Startup sequence whose order matters. Hardware objects are created before the pages that
		/// take them, any unsupported or failed step ends through ShowErrorMessage, and the UI
		/// stays hidden until the polling threads reveal it.
		/// </summary>
		private void Form1_Load(object sender, EventArgs e)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			this.Ver_str.Text = " v" + FileVersionInfo.GetVersionInfo(executingAssembly.Location).FileVersion;
			// The order of this array fixes the page indices used by formselect, RefreshFormSelect
			// and FormButton_Leave; FormPagePanel below lists the panels in the same order.
			this.FormPageLabel = new Label[]
			{
				this.CPUbutton,
				this.Memorybutton,
				this.Thermalbutton,
				this.Voltagebutton,
				this.Lightingbutton,
				this.BIOSupdatebutton,
				this.Profilebutton
			};
			this.FormPagePanel = new Panel[]
			{
				this.CPUpanel,
				this.Memorypanel,
				this.Thermalpanel,
				this.Voltagepanel,
				this.Lightingpanel,
				this.BIOSupdatepanel,
				this.Profilepanel
			};
			// Startup always begins in en-US, so only the matching branch below changes the menu
			// order.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
			this.LanguagepictureBox.Visible = false;
			string text = Thread.CurrentThread.CurrentUICulture.ToString();
			// Moves the current language's item to the top with English second; in the en-US case
			// English alone moves to the top.
			if (text == "zh-TW")
			{
				this.LanguageContextMenuStrip.Items.Remove(this.TaiwantoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Remove(this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.TaiwantoolStripMenuItem);
			}
			else if (text == "zh-CN")
			{
				this.LanguageContextMenuStrip.Items.Remove(this.ChinatoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Remove(this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.ChinatoolStripMenuItem);
			}
			else if (text == "en-US")
			{
				this.LanguageContextMenuStrip.Items.Remove(this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.EnglishtoolStripMenuItem);
			}
			else if (text == "ja-JP")
			{
				this.LanguageContextMenuStrip.Items.Remove(this.JapanesetoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Remove(this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.JapanesetoolStripMenuItem);
			}
			else if (text == "ko-KR")
			{
				this.LanguageContextMenuStrip.Items.Remove(this.KoreantoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Remove(this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.EnglishtoolStripMenuItem);
				this.LanguageContextMenuStrip.Items.Insert(0, this.KoreantoolStripMenuItem);
			}
			bool flag = false;
			// A language item is kept only if some installed input language has an English culture
			// name that begins with that word. The Traditional item depends on a Chinese input
			// language, while the Simplified item is never tested.
			foreach (InputLanguage inputLanguage in InputLanguage.InstalledInputLanguages)
			{
				if (inputLanguage.Culture.EnglishName.Substring(0, "Chinese".Length) == "Chinese")
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				this.LanguageContextMenuStrip.Items.Remove(this.TaiwantoolStripMenuItem);
			}
			flag = false;
			foreach (InputLanguage inputLanguage2 in InputLanguage.InstalledInputLanguages)
			{
				if (inputLanguage2.Culture.EnglishName.Substring(0, "Japanese".Length) == "Japanese")
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				this.LanguageContextMenuStrip.Items.Remove(this.JapanesetoolStripMenuItem);
			}
			flag = false;
			foreach (InputLanguage inputLanguage3 in InputLanguage.InstalledInputLanguages)
			{
				if (inputLanguage3.Culture.EnglishName.Substring(0, "Korean".Length) == "Korean")
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				this.LanguageContextMenuStrip.Items.Remove(this.KoreantoolStripMenuItem);
			}
			// Each language item is labelled in its own language by asking for the resource in
			// that specific culture rather than the current UI culture.
			ResourceManager resourceManager = new ResourceManager("VellaTia.Language", Assembly.GetExecutingAssembly());
			CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture("zh-TW");
			this.TaiwantoolStripMenuItem.Text = resourceManager.GetString("Language_Taiwan", cultureInfo);
			cultureInfo = CultureInfo.CreateSpecificCulture("zh-CN");
			this.ChinatoolStripMenuItem.Text = resourceManager.GetString("Language_China", cultureInfo);
			cultureInfo = CultureInfo.CreateSpecificCulture("ja-JP");
			this.JapanesetoolStripMenuItem.Text = resourceManager.GetString("Language_Japanese", cultureInfo);
			cultureInfo = CultureInfo.CreateSpecificCulture("ko-KR");
			this.KoreantoolStripMenuItem.Text = resourceManager.GetString("Language_Korean", cultureInfo);
			resourceManager.ReleaseAllResources();
			// The menu has AutoSize off, so its height is set by hand: 29 px per item plus 4. For
			// example, three remaining items give 91.
			this.LanguageContextMenuStrip.Height = this.LanguageContextMenuStrip.Items.Count * 29 + 4;
			this.Reload_MultiLanguage();
			// A local captured by the splash closure; the splash clears it when done, and
			// Form1_Load polls it to wait for the end of the animation.
			bool LOGOthread_Running = true;
			this.LOGOthread = new Thread(delegate(object ob)
			{
				Bitmap[] array = new Bitmap[]
				{
					VellaTia.Properties.Resources.SMCLOGO_Frame00,
					VellaTia.Properties.Resources.SMCLOGO_Frame01,
					VellaTia.Properties.Resources.SMCLOGO_Frame02,
					VellaTia.Properties.Resources.SMCLOGO_Frame03,
					VellaTia.Properties.Resources.SMCLOGO_Frame04,
					VellaTia.Properties.Resources.SMCLOGO_Frame05,
					VellaTia.Properties.Resources.SMCLOGO_Frame06,
					VellaTia.Properties.Resources.SMCLOGO_Frame07,
					VellaTia.Properties.Resources.SMCLOGO_Frame08,
					VellaTia.Properties.Resources.SMCLOGO_Frame09,
					VellaTia.Properties.Resources.SMCLOGO_Frame10,
					VellaTia.Properties.Resources.SMCLOGO_Frame11,
					VellaTia.Properties.Resources.SMCLOGO_Frame12,
					VellaTia.Properties.Resources.SMCLOGO_Frame13,
					VellaTia.Properties.Resources.SMCLOGO_Frame14,
					VellaTia.Properties.Resources.SMCLOGO_Frame15,
					VellaTia.Properties.Resources.SMCLOGO_Frame16,
					VellaTia.Properties.Resources.SMCLOGO_Frame17,
					VellaTia.Properties.Resources.SMCLOGO_Frame18,
					VellaTia.Properties.Resources.SMCLOGO_Frame19,
					VellaTia.Properties.Resources.SMCLOGO_Frame20,
					VellaTia.Properties.Resources.SMCLOGO_Frame21,
					VellaTia.Properties.Resources.SMCLOGO_Frame22,
					VellaTia.Properties.Resources.SMCLOGO_Frame23,
					VellaTia.Properties.Resources.SMCLOGO_Frame24,
					VellaTia.Properties.Resources.SMCLOGO_Frame25,
					VellaTia.Properties.Resources.SMCLOGO_Frame26,
					VellaTia.Properties.Resources.SMCLOGO_Frame27,
					VellaTia.Properties.Resources.SMCLOGO_Frame28,
					VellaTia.Properties.Resources.SMCLOGO_Frame29,
					VellaTia.Properties.Resources.SMCLOGO_Frame30,
					VellaTia.Properties.Resources.SMCLOGO_Frame31,
					VellaTia.Properties.Resources.SMCLOGO_Frame32
				};
				// The splash form is created and shown on this worker thread, not on the UI
				// thread.
				LoadingForm _LoadingForm = null;
				_LoadingForm = new LoadingForm();
				_LoadingForm.Show();
				_LoadingForm.Refresh();
				// Plays the 33 logo frames with a 5 ms pause after each.
				for (int i = 0; i < array.Length; i++)
				{
					_LoadingForm.ShowLOGO(array[i]);
					Thread.Sleep(5);
				}
				// j takes the values 255, 250, … 40, giving 44 calls to Lighting; the loop stops
				// when j drops to 35.
				for (int j = 255; j >= 39; j -= 5)
				{
					_LoadingForm.Lighting(j);
				}
				_LoadingForm.ShowLOGO(VellaTia.Properties.Resources.SMCLOGO_FrameMark);
				// Holds the final frame for two seconds before closing. Errors from closing are
				// ignored so that the flag below is still cleared.
				try
				{
					Thread.Sleep(2000);
					_LoadingForm.Close();
					_LoadingForm.Dispose();
				}
				catch
				{
				}
				LOGOthread_Running = false;
			});
			this.LOGOthread.SetApartmentState(ApartmentState.MTA);
			// A background thread, so a splash that is still running never keeps the process open.
			this.LOGOthread.IsBackground = true;
			this.LOGOthread.Start();
			// Driver initialisation is retried once after 3 seconds; a second failure stops
			// startup.
			if (!WinIO.Init(this))
			{
				Thread.Sleep(3000);
				if (!WinIO.Init(this))
				{
					this.Cursor = Cursors.Default;
					this.ShowErrorMessage("Initialize Error.", executingAssembly.GetName().Name);
					return;
				}
			}
			// The board model comes from the Product property of Win32_baseboard; if several
			// instances are returned, the last one wins.
			ManagementClass managementClass = new ManagementClass("Win32_baseboard");
			if (managementClass != null)
			{
				ManagementObjectCollection instances = managementClass.GetInstances();
				if (instances != null)
				{
					using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							ManagementObject managementObject = (ManagementObject)enumerator.Current;
							this.MB_str.Text = managementObject["Product"].ToString();
						}
					}
					instances.Dispose();
				}
				managementClass.Dispose();
			}
			// ReleaseDate is a WMI datetime string whose first eight characters are yyyyMMdd:
			// characters 0–3 are the year, 4–5 the month and 6–7 the day. They are shown as
			// month/day/year.
			managementClass = new ManagementClass("Win32_BIOS");
			if (managementClass != null)
			{
				ManagementObjectCollection instances = managementClass.GetInstances();
				if (instances != null)
				{
					foreach (ManagementBaseObject managementBaseObject in instances)
					{
						ManagementObject managementObject2 = (ManagementObject)managementBaseObject;
						this.ReleaseVersion = managementObject2["SMBIOSBIOSVersion"].ToString();
						this.BIOS_version_str.Text = this.RM_VERSION + " " + this.ReleaseVersion;
						string text2 = managementObject2["ReleaseDate"].ToString();
						this.ReleaseDateYear = text2.Substring(0, 4);
						this.ReleaseDateMonth = text2.Substring(4, 2);
						this.ReleaseDateDay = text2.Substring(6, 2);
						this.BIOS_date_str.Text = string.Format("{0}: {1}/{2}/{3}", new object[]
						{
							this.RM_BIOSBUILDDATE,
							this.ReleaseDateMonth,
							this.ReleaseDateDay,
							this.ReleaseDateYear
						});
						// Reads a PCI configuration value through WinIO.GetPCI with these
						// arguments and keeps the upper 16 bits of the result.
						this.MBBiosTag = (int)(WinIO.GetPCI(0U, 0U, 0U, 44U) >> 16);
					}
					instances.Dispose();
				}
				managementClass.Dispose();
			}
			// Adds up the module Capacity values in bytes and shows whole gigabytes by integer
			// division by 2^30, which truncates. For example, two modules of 8589934592 bytes show
			// 16GB. A zero total leaves the label unchanged, and any WMI error is ignored.
			try
			{
				ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("SELECT Capacity FROM Win32_PhysicalMemory");
				ulong num = 0UL;
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator2 = managementObjectSearcher.Get().GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						ManagementBaseObject managementBaseObject2 = (ManagementBaseObject)enumerator2.Current;
						num += Convert.ToUInt64(managementBaseObject2.Properties["Capacity"].Value);
					}
				}
				if (num != 0UL)
				{
					num /= 1073741824UL;
					this.DRAM_str.Text = string.Format("{0}GB", num);
				}
				managementObjectSearcher.Dispose();
			}
			catch
			{
			}
			// ShowView is created before the hardware objects because they receive it and report
			// their readings through it.
			this.showview = new ShowView(this);
			bool needReboot = false;
			// The XTU constructor can ask for a reboot through its out parameter; in that case the
			// window closes and Form1_Load stops here.
			this.xtu = new XTU(this, out needReboot);
			if (needReboot)
			{
				base.Close();
				return;
			}
			// Without an XTU library, waits for the splash to finish plus one more second before
			// showing the error.
			if (this.xtu.ocLibrary == null)
			{
				while (LOGOthread_Running)
				{
					Thread.Sleep(100);
				}
				Thread.Sleep(1000);
				this.ShowErrorMessage("XTU Initialize Error.", executingAssembly.GetName().Name);
				return;
			}
			// Splits the brand string on spaces. When the first token is one of the two accepted
			// prefixes, tokens 1 and 2 are shown; for example, "P A B C" with P accepted shows "A
			// B". Otherwise the label keeps its designer text.
			string brandString = this.xtu.GetBrandString();
			if (!string.IsNullOrEmpty(brandString))
			{
				string brandString2 = this.xtu.GetBrandString();
				string[] array2 = brandString2.Trim().Split(new char[]
				{
					' '
				});
				if (array2[0] == "Intel(R)" || array2[0] == "Genuine")
				{
					this.CPU_str.Text = array2[1] + " " + array2[2];
				}
			}
			// The brandString variable is reused here to hold the processor family name.
			brandString = this.xtu.ocLibrary.SystemInfoLib.Processor.ProcessorFamily();
			// Convert.ToInt32 throws an OverflowException if the XTU value lies outside the int
			// range; a negative result wraps when cast to uint.
			SWSMI.paraMemory = (uint)Convert.ToInt32(this.xtu.GetXTU(8352U));
			if (!string.IsNullOrEmpty(brandString))
			{
				// Upper-cased once, both for the comparison and for cpu.ProcessorFamily, so later
				// checks such as the chipset branch compare against upper-case names.
				string text3 = brandString.ToUpper();
				string text4 = text3;
				// The three names in the first test share the SKYLAKE handler, SKYLAKEE uses
				// SKYLAKE_X, and any other family stops startup.
				if (!(text4 == "SKYLAKE") && !(text4 == "KABYLAKE") && !(text4 == "COFFEELAKE"))
				{
					if (text4 == "SKYLAKEE")
					{
						this.cpu = new SKYLAKE_X(this.showview, this.xtu, this);
					}
					else
					{
						this.ShowErrorMessage("This CPU is not supported.", executingAssembly.GetName().Name);
						return;
					}
				}
				else
				{
					this.cpu = new SKYLAKE(this.showview, this.xtu, this);
				}
				this.cpu.ProcessorFamily = text3;
				this.pch = new VellaTia.PCH.PCH(this.JedecID);
				if (!this.pch.IsSupport)
				{
					this.ShowErrorMessage("This platform/PCH is not supported.", executingAssembly.GetName().Name);
					return;
				}
				// The CPU page is built only when the family string is not empty.
				this.cpuform = new CPUForm(this, this.cpu, this.xtu);
			}
			// Reads a PCI value, masks some bits and compares the result with four constants, each
			// of which selects the chipset class named in its branch. A value that matches none
			// leaves chipset null, which is reported after the splash ends.
			uint num2 = WinIO.GetPCI(0U, 0U, 0U, 0U) & 4278255615U;
			if (num2 == 419463302U)
			{
				this.chipset = new VellaTia.Chipset.Z170(this.showview, this.xtu);
				if (this.chipset != null && !this.chipset.GetInfo())
				{
					this.ShowErrorMessage("Get Info. Error.", executingAssembly.GetName().Name);
					return;
				}
				this.memoryform = new MemoryForm(this.chipset, this);
			}
			else if (num2 == 1493205126U)
			{
				this.chipset = new VellaTia.Chipset.Z270(this.showview, this.xtu);
				if (this.chipset != null && !this.chipset.GetInfo())
				{
					this.ShowErrorMessage("Get Info. Error.", executingAssembly.GetName().Name);
					return;
				}
				this.memoryform = new MemoryForm(this.chipset, this);
			}
			else if (num2 == 1040220294U)
			{
				this.chipset = new VellaTia.Chipset.Z370(this.showview, this.xtu);
				if (this.chipset != null && !this.chipset.GetInfo())
				{
					this.ShowErrorMessage("Get Info. Error.", executingAssembly.GetName().Name);
					return;
				}
				this.memoryform = new MemoryForm(this.chipset, this);
			}
			else if (num2 == 536903814U)
			{
				// In this branch a chipset object exists only for the SKYLAKEE family; other
				// families leave chipset null and get no memory page. Changing VCPU_parameter here
				// also puts ShowVCPU into its two-label mode.
				if (this.cpu.ProcessorFamily == "SKYLAKEE")
				{
					this.chipset = new VellaTia.Chipset.X299SKX(this.showview, this.xtu, this.cpu.SMBus);
					this.VCPU_parameter = 3.127659574468085;
				}
				if (this.chipset != null && !this.chipset.GetInfo())
				{
					this.ShowErrorMessage("Get Info. Error.", executingAssembly.GetName().Name);
					return;
				}
				if (this.chipset != null)
				{
					this.memoryform = new MemoryForm(this.chipset, this);
					// Only this chipset branch applies a final layout to the memory page, and it
					// does so after the page is built.
					this.chipset.MemoryFormFinalLayout(this.memoryform);
				}
			}
			this.cpu.ReadXMP();
			// Waits for the splash to finish so that error boxes and the main UI never appear
			// underneath it.
			while (LOGOthread_Running)
			{
				Thread.Sleep(100);
			}
			this.LOGOthread = null;
			if (this.cpu == null)
			{
				this.CPUbutton.BackColor = Color.DarkGray;
				this.ShowErrorMessage("CPU string error.", executingAssembly.GetName().Name);
				return;
			}
			if (this.chipset == null)
			{
				this.Memorybutton.BackColor = Color.DarkGray;
				this.ShowErrorMessage("This Chipset is not supported.", executingAssembly.GetName().Name);
				return;
			}
			bool flag2 = false;
			// The super-I/O handler is built with the CPU's TjMax; it is accepted only when its
			// vendor and chip IDs match one fixed pair.
			this.sio = new NCT6792DB(this.showview, this.cpu.CPUTjMax);
			this.sio.GetHWmonitorConfig();
			this.sio.GetChipID();
			if (this.sio.VendorID == 23715U && this.sio.ChipID == 193)
			{
				flag2 = true;
			}
			if (!flag2)
			{
				this.ShowErrorMessage("This platform/LPC is not supported.", executingAssembly.GetName().Name);
				return;
			}
			this.thermalform = new ThermalForm(this.sio, this.MB_str.Text, this.pch, this.xtu, this);
			this.voltageform = new VoltageForm(this.sio, this.MB_str.Text, this.pch, this.chipset, this.memoryform, this);
			this.autotuningform = new AutoTuningForm(this);
			this.lightingform = new LightingForm(this);
			// ByMotherBoard rejects boards that are not supported. The feature flags read later
			// (LightingSupport, OCSupport, GPUThermal, PWMDC) come from FeaturePreSetting.
			if (!FeaturePreSetting.ByMotherBoard(this.MB_str.Text, this, this.pch, this.xtu))
			{
				this.ShowErrorMessage("This platform is not supported.", executingAssembly.GetName().Name);
				return;
			}
			if (this.lightingform != null && FeaturePreSetting.LightingSupport)
			{
				this.lightingform.Initial();
			}
			// When at most six of the seven page panels are enabled, the menu is re-stacked:
			// TabIndex values 0 to 6 are walked, each enabled panel takes the next slot (top 2,
			// then 71 px lower each time, height 60), and disabled ones are skipped. For example,
			// enabled TabIndex 0, 1, 2 and 4 get tops 2, 73, 144 and 215. With all seven enabled,
			// the designer positions stay.
			int num3 = 0;
			foreach (Panel pagePanel in this.FormPagePanel)
			{
				if (pagePanel.Enabled)
				{
					num3++;
				}
			}
			if (num3 <= 6)
			{
				int num4 = 2;
				for (int i = 0; i < this.FormPagePanel.Length; i++)
				{
					foreach (Panel panel in this.FormPagePanel)
					{
						if (panel.TabIndex == i)
						{
							if (!panel.Enabled)
							{
								break;
							}
							panel.Height = 60;
							panel.Top = num4;
							num4 += 71;
							break;
						}
					}
				}
			}
			// Voltage presets are applied first, then the CPU page receives the SIO for its
			// temperature reading, and the BIOS page is built last.
			this.voltageform.VoltagePreSetting();
			this.cpuform.SettingFor_SIO_TEMPERATURE_CPU(this.sio);
			this.biosupdateform = new BIOSupdateForm(this, this.showview);
			// Looks for a top-level window whose title is Program's namespace and brings it to the
			// front.
			Type typeFromHandle = typeof(Program);
			string value = typeFromHandle.Namespace;
			IntPtr intPtr = User32.FindWindow(null, value);
			if (intPtr != IntPtr.Zero)
			{
				User32.SetForegroundWindow(intPtr);
			}
			// Both calls start polling threads, and these threads reveal the hidden panels after
			// 200 ms and 100 ms.
			this.MonitorInfo();
			this.ShowTimer();
			// Pre-renders 360 rotations of FanIcon, one per degree, indexed by angle. They are
			// built only here, so FanIcon has to be chosen before this point.
			for (int j = 0; j < this.RotateFanIcons.Length; j++)
			{
				this.RotateFanIcons[j] = RotateImage.Rotate(this.FanIcon, (float)j);
			}
			this.FanRotatingTimer.Enabled = true;
			// If any process named sum.exe is running, the window polls every 2 seconds until none
			// remain and then exits instead of showing the UI.
			ObjectQuery query = new ObjectQuery("Select * from Win32_Process Where Name = 'sum.exe'");
			ManagementObjectCollection managementObjectCollection = new ManagementObjectSearcher(query).Get();
			if (managementObjectCollection.Count > 0)
			{
				do
				{
					Thread.Sleep(2000);
					query = new ObjectQuery("Select * from Win32_Process Where Name = 'sum.exe'");
					managementObjectCollection = new ManagementObjectSearcher(query).Get();
				}
				while (managementObjectCollection.Count != 0);
				Application.Exit();
				return;
			}
			// The command line "UpdateBios <arg>" opens the BIOS page and starts its auto-run;
			// otherwise the CPU page opens.
			if (this.args.Length == 2 && this.args[0] == "UpdateBios")
			{
				this.BIOSupdatebutton_Click_For_AutoRun(sender, e);
				return;
			}
			// Colours the CPU label first; the click goes through because formselect starts at -1.
			this.RefreshFormSelect(0);
			this.CPUbutton_Click(sender, e);
		}

		/// <summary>
		/// Applies the theme chosen by colorsystem. Green keeps the green images set in the
		/// designer and only picks the fan icon; a colour matching no branch changes nothing. The
		/// rotated fan frames are built from FanIcon in Form1_Load, so a theme applied later does
		/// not change them.
		/// </summary>
		public void ColorSystem()
		{
			if (this.colorsystem == Color.Green)
			{
				this.FanIcon = VellaTia.Properties.Resources.Fan_Icon_Green_small;
				return;
			}
			if (this.colorsystem == Color.Red)
			{
				this.BackPanel.BackgroundImage = VellaTia.Properties.Resources.mainBackground_red;
				this.CamerapictureBox.Image = VellaTia.Properties.Resources.icon_camera_red;
				this.FanIcon = VellaTia.Properties.Resources.Fan_Icon_Red_small;
				this.ActiveColor = Color.FromArgb(255, 16, 0);
				this.HotColor = Color.FromArgb(144, 8, 0);
				Color color = Color.FromArgb(24, 6, 0);
				// A chained assignment gives all eight value labels one colour.
				this.CPU_str.ForeColor = (this.CoreCLK_str.ForeColor = (this.BCLK_str.ForeColor = (this.VCPU_str.ForeColor = (this.Temperature_CPU_str.ForeColor = (this.DRAM_str.ForeColor = (this.QCLK_str.ForeColor = (this.VDIMM_top_str.ForeColor = color)))))));
				foreach (Panel panel in this.FormPagePanel)
				{
					panel.BackgroundImage = VellaTia.Properties.Resources.MenuButtonRed;
				}
				return;
			}
			if (this.colorsystem == Color.Gray)
			{
				this.BackPanel.BackgroundImage = VellaTia.Properties.Resources.mainBackground_gray;
				this.CamerapictureBox.Image = VellaTia.Properties.Resources.icon_camera_gray;
				this.FanIcon = VellaTia.Properties.Resources.Fan_Icon_Gray_small;
				this.ActiveColor = Color.FromArgb(255, 16, 0);
				this.HotColor = Color.FromArgb(144, 8, 0);
				Color dimGray = Color.DimGray;
				this.CPU_str.ForeColor = (this.CoreCLK_str.ForeColor = (this.BCLK_str.ForeColor = (this.VCPU_str.ForeColor = (this.Temperature_CPU_str.ForeColor = (this.DRAM_str.ForeColor = (this.QCLK_str.ForeColor = (this.VDIMM_top_str.ForeColor = dimGray)))))));
				// The gray theme uses a semi-transparent colour (alpha 46) for unselected page
				// labels.
				this.NormalColor = Color.FromArgb(46, 46, 46, 46);
				foreach (Panel panel2 in this.FormPagePanel)
				{
					panel2.BackgroundImage = null;
				}
				return;
			}
			if (this.colorsystem == Color.Black)
			{
				// The black theme also moves the camera and F12 labels and lowers panel2.
				this.LOGOpictureBox.BackgroundImage = null;
				this.CamerapictureBox.Location = new Point(810, 67);
				this.F12_str.Location = new Point(831, 70);
				this.BackPanel.BackgroundImage = VellaTia.Properties.Resources.mainBackground_black;
				this.CamerapictureBox.Image = VellaTia.Properties.Resources.icon_camera_gray;
				this.panel2.Top = 294;
				this.FanIcon = VellaTia.Properties.Resources.Fan_Icon_Black_small;
				this.ActiveColor = Color.FromArgb(122, 198, 223);
				this.HotColor = Color.FromArgb(255, 255, 255);
				this.NormalColor = Color.FromArgb(105, 105, 105);
				Color color2 = Color.FromArgb(122, 198, 223);
				this.CPU_str.ForeColor = (this.CoreCLK_str.ForeColor = (this.BCLK_str.ForeColor = (this.VCPU_str.ForeColor = (this.Temperature_CPU_str.ForeColor = (this.DRAM_str.ForeColor = (this.QCLK_str.ForeColor = (this.VDIMM_top_str.ForeColor = color2)))))));
				foreach (Panel panel3 in this.FormPagePanel)
				{
					panel3.BackgroundImage = VellaTia.Properties.Resources.MenuButtonBlack;
				}
            }
		}

		/// <summary>
		/// Shutdown order: the GPU thermal hook is released and the pages closed, then stop is set
		/// so the polling loops end, the threads are aborted, the SIO leaves extended function mode
		/// before WinIO closes, and finally any pending XTU reboot is answered.
		/// </summary>
		private void Form1_Closed(object sender, FormClosedEventArgs e)
		{
			FeaturePreSetting.GPUThermalRelease();
			if (this.lightingform != null)
			{
				this.lightingform.Close();
			}
			if (this.autotuningform != null)
			{
				this.autotuningform.Close();
			}
			if (this.cpuform != null)
			{
				this.cpuform.Close();
			}
			if (this.memoryform != null)
			{
				this.memoryform.Close();
			}
			if (this.thermalform != null)
			{
				this.thermalform.Close();
			}
			if (this.voltageform != null)
			{
				this.voltageform.Close();
			}
			if (this.biosupdateform != null)
			{
				this.biosupdateform.Close();
			}
			this.stop = true;
			if (this.MonitorThread != null)
			{
				this.MonitorThread.Abort();
			}
			if (this.ShowTimerThread != null)
			{
				this.ShowTimerThread.Abort();
			}
			if (this.sio != null)
			{
				this.sio.Exit_Extended_Function_Mode();
			}
			if (WinIO.WinIOenable)
			{
				WinIO.Close();
			}
			if (this.xtu != null && this.xtu.NeedReboot)
			{
				// When XTU has flagged a reboot, NoAskReboot is called with DialogResult.No.
				this.xtu.NoAskReboot(DialogResult.No);
			}
		}

		private void ShowTimer()
		{
			this.ShowTimerThread = new Thread(delegate(object obj)
			{
				// Waits 100 ms, then shows the logo, clock and date, and refreshes them about once
				// a second until stop is set.
				Thread.Sleep(100);
				this.showview.EnableLOGOTimerShow(true);
				while (!this.stop)
				{
					// Passes the first three letters of the weekday in upper case followed by "
					// MM/dd/yyyy"; ShowDateTime renders the hours and minutes itself.
					this.showview.ShowDateTime(DateTime.Now.DayOfWeek.ToString().Substring(0, 3).ToUpper() + DateTime.Now.ToString(" MM/dd/yyyy"));
					Thread.Sleep(1000);
				}
			});
			this.ShowTimerThread.IsBackground = true;
			// SetApartmentState is only allowed before Start, so it comes first.
			this.ShowTimerThread.SetApartmentState(ApartmentState.STA);
			this.ShowTimerThread.Start();
		}

		private void MonitorInfo()
		{
			// BCLK is read once on the UI thread before the loop; each pass of the loop then only
			// calls ShowBCLK.
			this.cpu.GetBCLK();
			this.MonitorThread = new Thread(delegate(object obj)
			{
				// Waits 200 ms, reveals the main panels, then polls sensors about once a second.
				Thread.Sleep(200);
				this.showview.EnablePanelShow(true);
				while (!this.stop)
				{
					// A pass is skipped while any of the three hardware objects is missing. stop
					// is checked once per loop, so the loop ends within about a second unless the
					// thread is aborted first.
					if (this.cpu != null && this.chipset != null && this.sio != null)
					{
						this.cpu.ShowCPUFrequency();
						this.cpu.ShowBCLK();
						this.chipset.ShowQCLK(this.cpu.BCLK);
						// VCPU_parameter, which is 1.0 except on the X299 path, is passed along
						// with the voltage read.
						this.sio.GetVoltages(this.VCPU_parameter);
						this.sio.ShowVoltage();
						this.sio.ShowTemperature();
						this.sio.ShowFAN();
						if (FeaturePreSetting.GPUThermal)
						{
							FeaturePreSetting.ReadGPUTemperature(this);
						}
						if (FeaturePreSetting.PWMDC)
						{
							FeaturePreSetting.FeatureSetting.GetPWMDCStatus();
						}
					}
					Thread.Sleep(1000);
				}
			});
			this.MonitorThread.IsBackground = true;
			this.MonitorThread.SetApartmentState(ApartmentState.STA);
			this.MonitorThread.Start();
		}

		/// <summary>
		/// Hover colour for a page label.
		/// </summary>
		private void FormButton_Enter(object sender, EventArgs e)
		{
			Label label = sender as Label;
			label.ForeColor = this.HotColor;
		}

		/// <summary>
		/// On mouse leave, the label returns to ActiveColor if its index is the selected page, and
		/// to NormalColor otherwise.
		/// </summary>
		private void FormButton_Leave(object sender, EventArgs e)
		{
			Label label = sender as Label;
			for (int i = 0; i < this.FormPageLabel.Length; i++)
			{
				if (label == this.FormPageLabel[i])
				{
					if (i == this.FormPageIndex)
					{
						label.ForeColor = this.ActiveColor;
					}
					else
					{
						label.ForeColor = this.NormalColor;
					}
				}
			}
		}

		/// <summary>
		/// Records the selected index for FormButton_Leave and repaints every page label, so
		/// exactly one label shows ActiveColor.
		/// </summary>
		private void RefreshFormSelect(int select)
		{
			this.FormPageIndex = select;
			for (int i = 0; i < this.FormPageLabel.Length; i++)
			{
				Color foreColor;
				if (i == select)
				{
					foreColor = this.ActiveColor;
				}
				else
				{
					foreColor = this.NormalColor;
				}
				this.FormPageLabel[i].ForeColor = foreColor;
			}
		}

		/// <summary>
		/// GDI query; called with the DeviceCap values VERTRES (10) and DESKTOPVERTRES (117).
		/// </summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
		public static extern int GetDeviceCaps(IntPtr hDC, int nIndex);

		private void Do_ScreenShot()
		{
			// No capture while a tuning or apply thread is busy.
			if (this.ThreadBusy())
			{
				return;
			}
			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				if (graphics != null)
				{
					// The ratio of physical to reported vertical resolution gives the display
					// scaling; for example, 2160 / 1440 = 1.5. Form positions and sizes are
					// unscaled, so they are multiplied by this before CopyFromScreen.
					IntPtr hdc = graphics.GetHdc();
					int deviceCaps = Form1.GetDeviceCaps(hdc, 10);
					int deviceCaps2 = Form1.GetDeviceCaps(hdc, 117);
					graphics.ReleaseHdc();
					this.ScreenScalingFactor = (float)deviceCaps2 / (float)deviceCaps;
				}
			}
			// Trims a border scaled with the display. At a factor of 1.5, num is 10, and a
			// 1040×775 window becomes 1560×1162, minus 20 in width and 10 in height, giving
			// 1540×1152, captured from X×1.5+10.
			int num = (int)(7f * this.ScreenScalingFactor);
			Size size = base.Size;
			size.Width = (int)((float)size.Width * this.ScreenScalingFactor);
			size.Height = (int)((float)size.Height * this.ScreenScalingFactor);
			size.Width -= 2 * num;
			size.Height -= num;
			Bitmap bitmap = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            {
                Graphics graphics2 = Graphics.FromImage(bitmap);
                graphics2.CopyFromScreen((int)((float)base.Location.X * this.ScreenScalingFactor + (float)num), (int)((float)base.Location.Y * this.ScreenScalingFactor), 0, 0, size, CopyPixelOperation.SourceCopy);
                graphics2.Dispose();
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Image files (*.png)|*.png";
                saveFileDialog.RestoreDirectory = true;
                // Nothing is saved if the dialog is cancelled.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = saveFileDialog.FileName;
                    bitmap.Save(fileName);
                }
            }
        }

		/// <summary>
		/// KeyPreview is on, so the form sees keys before its child controls. Alt+C, M, T, V, B, P
		/// and L open pages; Alt+N, O and U are matched but do nothing. F12 without Alt takes a
		/// screenshot.
		/// </summary>
		private void F12_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Alt)
			{
				Keys keyCode = e.KeyCode;
				if (keyCode != Keys.N)
				{
					if (keyCode != Keys.O)
					{
						if (keyCode != Keys.U)
						{
							if (keyCode != Keys.C)
							{
								if (keyCode != Keys.M)
								{
									if (keyCode != Keys.T)
									{
										if (keyCode != Keys.V)
										{
											if (keyCode != Keys.B)
											{
												if (keyCode != Keys.P)
												{
													if (keyCode == Keys.L)
													{
														if (e.Alt)
														{
															this.Lightingbutton_Click(sender, e);
														}
													}
												}
												else if (e.Alt)
												{
													this.Profilebutton_Click(sender, e);
												}
											}
											else if (e.Alt)
											{
												this.BIOSupdatebutton_Click(sender, e);
												return;
											}
										}
										else if (e.Alt)
										{
											this.Voltagebutton_Click(sender, e);
											return;
										}
									}
									else if (e.Alt)
									{
										this.Thermalbutton_Click(sender, e);
									}
								}
								else if (e.Alt)
								{
									this.Memorybutton_Click(sender, e);
								}
							}
							else if (e.Alt)
							{
								this.CPUbutton_Click(sender, e);
								return;
							}
						}
					}
				}
			}
			else if (e.KeyCode == Keys.F12)
			{
				this.Do_ScreenShot();
			}
		}

		private void F12_Click(object sender, EventArgs e)
		{
			this.Do_ScreenShot();
		}

		private void ScreenShot_Enter(object sender, EventArgs e)
		{
			this.F12_str.ForeColor = Color.FromArgb(212, 212, 212);
		}

		private void ScreenShot_Leave(object sender, EventArgs e)
		{
			this.F12_str.ForeColor = Color.White;
		}

		/// <summary>
		/// For each of the five fans, a step of 0 shows the still "no fan" icon; otherwise the
		/// angle advances by the step and the matching pre-rotated frame is shown.
		/// </summary>
		private void FanRotatingTimer_Tick(object sender, EventArgs e)
		{
			if (this.RotatingStep[0] == 0)
			{
				this.PWMpicture0.BackgroundImage = VellaTia.Properties.Resources.Fan_Icon_No_small;
			}
			else
			{
				this.RotatingAngle[0] += this.RotatingStep[0];
				// Keeps the angle within 0–359 so it stays a valid index into RotateFanIcons; for
				// example, 350 + 20 = 370 becomes 10.
				this.RotatingAngle[0] %= 360;
				this.PWMpicture0.BackgroundImage = this.RotateFanIcons[this.RotatingAngle[0]];
			}
			if (this.RotatingStep[1] == 0)
			{
				this.PWMpicture1.BackgroundImage = VellaTia.Properties.Resources.Fan_Icon_No_small;
			}
			else
			{
				this.RotatingAngle[1] += this.RotatingStep[1];
				this.RotatingAngle[1] %= 360;
				this.PWMpicture1.BackgroundImage = this.RotateFanIcons[this.RotatingAngle[1]];
			}
			if (this.RotatingStep[2] == 0)
			{
				this.PWMpicture2.BackgroundImage = VellaTia.Properties.Resources.Fan_Icon_No_small;
			}
			else
			{
				this.RotatingAngle[2] += this.RotatingStep[2];
				this.RotatingAngle[2] %= 360;
				this.PWMpicture2.BackgroundImage = this.RotateFanIcons[this.RotatingAngle[2]];
			}
			if (this.RotatingStep[3] == 0)
			{
				this.PWMpicture3.BackgroundImage = VellaTia.Properties.Resources.Fan_Icon_No_small;
			}
			else
			{
				this.RotatingAngle[3] += this.RotatingStep[3];
				this.RotatingAngle[3] %= 360;
				this.PWMpicture3.BackgroundImage = this.RotateFanIcons[this.RotatingAngle[3]];
			}
			if (this.RotatingStep[4] == 0)
			{
				this.PWMpicture4.BackgroundImage = VellaTia.Properties.Resources.Fan_Icon_No_small;
			}
			else
			{
				this.RotatingAngle[4] += this.RotatingStep[4];
				this.RotatingAngle[4] %= 360;
				this.PWMpicture4.BackgroundImage = this.RotateFanIcons[this.RotatingAngle[4]];
			}
			this.PWMpicture0.Invalidate();
			this.PWMpicture1.Invalidate();
			this.PWMpicture2.Invalidate();
			this.PWMpicture3.Invalidate();
			this.PWMpicture4.Invalidate();
		}

		/// <summary>
		/// Places the help tag so its bottom sits 1 px above the given top, in panel2 coordinates
		/// and aligned with ctrl's left edge; a negative top is clamped to 0. ctrl.Tag must be a
		/// string or null, or the cast throws.
		/// </summary>
		public void ShowButtonHelpTag(Control ctrl, int top)
		{
			if (top < 0)
			{
				top = 0;
			}
			this.ButtonHelpTag_Str.BringToFront();
			this.ButtonHelpTag_Str.Top = this.panel2.Top + top - this.ButtonHelpTag_Str.Height - 1;
			this.ButtonHelpTag_Str.Left = this.panel2.Left + ctrl.Left;
			this.ButtonHelpTag_Str.Text = (string)ctrl.Tag;
		}

		/// <summary>
		/// Draws a dashed orange border around the help tag.
		/// </summary>
		private void ButtonHelpTag_Str_Paint(object sender, PaintEventArgs e)
		{
			ControlPaint.DrawBorder(e.Graphics, this.ButtonHelpTag_Str.DisplayRectangle, Color.DarkOrange, ButtonBorderStyle.Dashed);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Most top-level panels, the camera and the F12 label start hidden until
		/// EnablePanelShow, and each page label's Tag must equal its page form's Name for
		/// KeepOneFormRunning.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Form1));
			this.FanRotatingTimer = new System.Windows.Forms.Timer(this.components);
			this.BackPanel = new Panel();
			this.ButtonHelpTag_Str = new Label();
			this.CamerapictureBox = new PictureBox();
			this.panel1 = new Panel();
			this.BIOSupdatepanel = new Panel();
			this.BIOSupdatebutton = new Label();
			this.Lightingpanel = new Panel();
			this.Lightingbutton = new Label();
			this.Voltagepanel = new Panel();
			this.Voltagebutton = new Label();
			this.Thermalpanel = new Panel();
			this.Thermalbutton = new Label();
			this.Memorypanel = new Panel();
			this.Memorybutton = new Label();
			this.CPUpanel = new Panel();
			this.CPUbutton = new Label();
			this.Profilepanel = new Panel();
			this.Profilebutton = new Label();
			this.LOGOpictureBox = new PictureBox();
			this.panel2 = new Panel();
			this.F12_str = new Label();
			this.LanguagepictureBox = new PictureBox();
			this.LanguageContextMenuStrip = new ContextMenuStrip(this.components);
			this.EnglishtoolStripMenuItem = new ToolStripMenuItem();
			this.TaiwantoolStripMenuItem = new ToolStripMenuItem();
			this.ChinatoolStripMenuItem = new ToolStripMenuItem();
			this.JapanesetoolStripMenuItem = new ToolStripMenuItem();
			this.KoreantoolStripMenuItem = new ToolStripMenuItem();
			this.panel4 = new Panel();
			this.Ver_str = new Label();
			this.PWMpanel4 = new Panel();
			this.PWMpicture4 = new PictureBox();
			this.PWM4 = new Label();
			this.FAN_str4 = new Label();
			this.label19 = new Label();
			this.PWMpanel3 = new Panel();
			this.PWMpicture3 = new PictureBox();
			this.PWM3 = new Label();
			this.FAN_str3 = new Label();
			this.label17 = new Label();
			this.PWMpanel2 = new Panel();
			this.PWMpicture2 = new PictureBox();
			this.PWM2 = new Label();
			this.FAN_str2 = new Label();
			this.label13 = new Label();
			this.PWMpanel1 = new Panel();
			this.PWMpicture1 = new PictureBox();
			this.PWM1 = new Label();
			this.FAN_str1 = new Label();
			this.label10 = new Label();
			this.PWMpanel0 = new Panel();
			this.PWMpicture0 = new PictureBox();
			this.PWM0 = new Label();
			this.FAN_str0 = new Label();
			this.label4 = new Label();
			this.temperature4 = new Label();
			this.label14 = new Label();
			this.temperature3 = new Label();
			this.label12 = new Label();
			this.temperature2 = new Label();
			this.label11 = new Label();
			this.panel3 = new TransparentPanelwithBackimage();
			this.Timerpanel = new Panel();
			this.DSpictureBoxcolon = new PictureBox();
			this.DSpictureBox1 = new PictureBox();
			this.DSpictureBox4 = new PictureBox();
			this.DSpictureBox3 = new PictureBox();
			this.DSpictureBox2 = new PictureBox();
			this.BIOS_version_str = new Label();
			this.Temperature_CPU_str = new Label();
			this.CPUTempLabel = new Label();
			this.CoreCLK_str = new Label();
			this.CPUFrequencyLabel = new Label();
			this.BIOS_date_str = new Label();
			this.MB_str = new Label();
			this.VDIMM_top_str = new Label();
			this.DateLabel = new Label();
			this.QCLK_str = new Label();
			this.DRAM_str = new Label();
			this.VCPU_str = new Label();
			this.BCLK_str = new Label();
			this.CPU_str = new Label();
			this.label9 = new Label();
			this.MemoryFrequencyLabel = new Label();
			this.label6 = new Label();
			this.label5 = new Label();
			this.MemoryLabel = new Label();
			this.label2 = new Label();
			this.BackPanel.SuspendLayout();
			((ISupportInitialize)this.CamerapictureBox).BeginInit();
			this.panel1.SuspendLayout();
			this.BIOSupdatepanel.SuspendLayout();
			this.Lightingpanel.SuspendLayout();
			this.Voltagepanel.SuspendLayout();
			this.Thermalpanel.SuspendLayout();
			this.Memorypanel.SuspendLayout();
			this.CPUpanel.SuspendLayout();
			this.Profilepanel.SuspendLayout();
			((ISupportInitialize)this.LOGOpictureBox).BeginInit();
			((ISupportInitialize)this.LanguagepictureBox).BeginInit();
			this.LanguageContextMenuStrip.SuspendLayout();
			this.panel4.SuspendLayout();
			this.PWMpanel4.SuspendLayout();
			((ISupportInitialize)this.PWMpicture4).BeginInit();
			this.PWMpanel3.SuspendLayout();
			((ISupportInitialize)this.PWMpicture3).BeginInit();
			this.PWMpanel2.SuspendLayout();
			((ISupportInitialize)this.PWMpicture2).BeginInit();
			this.PWMpanel1.SuspendLayout();
			((ISupportInitialize)this.PWMpicture1).BeginInit();
			this.PWMpanel0.SuspendLayout();
			((ISupportInitialize)this.PWMpicture0).BeginInit();
			this.panel3.SuspendLayout();
			this.Timerpanel.SuspendLayout();
			((ISupportInitialize)this.DSpictureBoxcolon).BeginInit();
			((ISupportInitialize)this.DSpictureBox1).BeginInit();
			((ISupportInitialize)this.DSpictureBox4).BeginInit();
			((ISupportInitialize)this.DSpictureBox3).BeginInit();
			((ISupportInitialize)this.DSpictureBox2).BeginInit();
			base.SuspendLayout();
			this.FanRotatingTimer.Tick += this.FanRotatingTimer_Tick;
			this.BackPanel.BackgroundImage = VellaTia.Properties.Resources.mainBackground_green;
			this.BackPanel.BackgroundImageLayout = ImageLayout.None;
			this.BackPanel.CausesValidation = false;
			this.BackPanel.Controls.Add(this.ButtonHelpTag_Str);
			this.BackPanel.Controls.Add(this.CamerapictureBox);
			this.BackPanel.Controls.Add(this.panel1);
			this.BackPanel.Controls.Add(this.LOGOpictureBox);
			this.BackPanel.Controls.Add(this.panel2);
			this.BackPanel.Controls.Add(this.panel3);
			this.BackPanel.Controls.Add(this.F12_str);
			this.BackPanel.Controls.Add(this.LanguagepictureBox);
			this.BackPanel.Controls.Add(this.panel4);
			this.BackPanel.Location = new Point(0, 0);
			this.BackPanel.Name = "BackPanel";
			this.BackPanel.Size = new Size(1024, 733);
			this.BackPanel.TabIndex = 10;
			this.ButtonHelpTag_Str.AutoSize = true;
			this.ButtonHelpTag_Str.BackColor = Color.FromArgb(36, 36, 36);
			this.ButtonHelpTag_Str.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ButtonHelpTag_Str.ForeColor = Color.FromArgb(212, 212, 212);
			this.ButtonHelpTag_Str.Location = new Point(218, 66);
			this.ButtonHelpTag_Str.Name = "ButtonHelpTag_Str";
			this.ButtonHelpTag_Str.Padding = new Padding(2, 4, 2, 4);
			this.ButtonHelpTag_Str.Size = new Size(139, 26);
			this.ButtonHelpTag_Str.TabIndex = 218;
			this.ButtonHelpTag_Str.Tag = "";
			this.ButtonHelpTag_Str.Text = "Apply to BIOS setting";
			this.ButtonHelpTag_Str.TextAlign = ContentAlignment.MiddleLeft;
			this.ButtonHelpTag_Str.Visible = false;
			this.ButtonHelpTag_Str.Paint += this.ButtonHelpTag_Str_Paint;
			this.CamerapictureBox.BackColor = Color.Transparent;
			this.CamerapictureBox.BackgroundImageLayout = ImageLayout.Stretch;
			this.CamerapictureBox.Cursor = Cursors.Hand;
			this.CamerapictureBox.Image = VellaTia.Properties.Resources.icon_camera_green;
			this.CamerapictureBox.Location = new Point(930, 60);
			this.CamerapictureBox.Margin = new Padding(0);
			this.CamerapictureBox.Name = "CamerapictureBox";
			this.CamerapictureBox.Size = new Size(24, 24);
			this.CamerapictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			this.CamerapictureBox.TabIndex = 7;
			this.CamerapictureBox.TabStop = false;
			this.CamerapictureBox.Visible = false;
			this.CamerapictureBox.Click += this.F12_Click;
			this.CamerapictureBox.MouseEnter += this.ScreenShot_Enter;
			this.CamerapictureBox.MouseLeave += this.ScreenShot_Leave;
			this.panel1.BackColor = Color.Transparent;
			this.panel1.Controls.Add(this.BIOSupdatepanel);
			this.panel1.Controls.Add(this.Lightingpanel);
			this.panel1.Controls.Add(this.Voltagepanel);
			this.panel1.Controls.Add(this.Thermalpanel);
			this.panel1.Controls.Add(this.Memorypanel);
			this.panel1.Controls.Add(this.CPUpanel);
			this.panel1.Controls.Add(this.Profilepanel);
			this.panel1.Location = new Point(0, 291);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(212, 418);
			this.panel1.TabIndex = 0;
			this.panel1.Visible = false;
			this.BIOSupdatepanel.BackgroundImage = VellaTia.Properties.Resources.MenuButtonGreen;
			this.BIOSupdatepanel.BackgroundImageLayout = ImageLayout.Stretch;
			this.BIOSupdatepanel.Controls.Add(this.BIOSupdatebutton);
			this.BIOSupdatepanel.Location = new Point(0, 362);
			this.BIOSupdatepanel.Name = "BIOSupdatepanel";
			this.BIOSupdatepanel.Size = new Size(210, 54);
			this.BIOSupdatepanel.TabIndex = 6;
			this.BIOSupdatebutton.Dock = DockStyle.Fill;
			this.BIOSupdatebutton.Font = new Font("Calibri", 21.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.BIOSupdatebutton.ForeColor = Color.Black;
			this.BIOSupdatebutton.Location = new Point(0, 0);
			this.BIOSupdatebutton.Name = "BIOSupdatebutton";
			this.BIOSupdatebutton.Size = new Size(210, 54);
			this.BIOSupdatebutton.TabIndex = 6;
			this.BIOSupdatebutton.Tag = "BIOSupdateForm";
			this.BIOSupdatebutton.Text = "BIOS UPDATE";
			this.BIOSupdatebutton.TextAlign = ContentAlignment.MiddleCenter;
			this.BIOSupdatebutton.Click += this.BIOSupdatebutton_Click;
			this.BIOSupdatebutton.MouseEnter += this.FormButton_Enter;
			this.BIOSupdatebutton.MouseLeave += this.FormButton_Leave;
			this.Lightingpanel.BackgroundImage = VellaTia.Properties.Resources.MenuButtonGreen;
			this.Lightingpanel.BackgroundImageLayout = ImageLayout.Stretch;
			this.Lightingpanel.Controls.Add(this.Lightingbutton);
			this.Lightingpanel.Location = new Point(0, 302);
			this.Lightingpanel.Name = "Lightingpanel";
			this.Lightingpanel.Size = new Size(210, 54);
			this.Lightingpanel.TabIndex = 5;
			this.Lightingbutton.Dock = DockStyle.Fill;
			this.Lightingbutton.Font = new Font("Calibri", 24f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Lightingbutton.ForeColor = Color.Black;
			this.Lightingbutton.Location = new Point(0, 0);
			this.Lightingbutton.Name = "Lightingbutton";
			this.Lightingbutton.Size = new Size(210, 54);
			this.Lightingbutton.TabIndex = 5;
			this.Lightingbutton.Tag = "LightingForm";
			this.Lightingbutton.Text = "Luminous";
			this.Lightingbutton.TextAlign = ContentAlignment.MiddleCenter;
			this.Lightingbutton.Click += this.Lightingbutton_Click;
			this.Lightingbutton.MouseEnter += this.FormButton_Enter;
			this.Lightingbutton.MouseLeave += this.FormButton_Leave;
			this.Voltagepanel.BackgroundImage = VellaTia.Properties.Resources.MenuButtonGreen;
			this.Voltagepanel.BackgroundImageLayout = ImageLayout.Stretch;
			this.Voltagepanel.Controls.Add(this.Voltagebutton);
			this.Voltagepanel.Location = new Point(0, 242);
			this.Voltagepanel.Name = "Voltagepanel";
			this.Voltagepanel.Size = new Size(210, 54);
			this.Voltagepanel.TabIndex = 4;
			this.Voltagebutton.Dock = DockStyle.Fill;
			this.Voltagebutton.Font = new Font("Calibri", 24f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Voltagebutton.ForeColor = Color.Black;
			this.Voltagebutton.Location = new Point(0, 0);
			this.Voltagebutton.Name = "Voltagebutton";
			this.Voltagebutton.Size = new Size(210, 54);
			this.Voltagebutton.TabIndex = 4;
			this.Voltagebutton.Tag = "VoltageForm";
			this.Voltagebutton.Text = "Voltage";
			this.Voltagebutton.TextAlign = ContentAlignment.MiddleCenter;
			this.Voltagebutton.Click += this.Voltagebutton_Click;
			this.Voltagebutton.MouseEnter += this.FormButton_Enter;
			this.Voltagebutton.MouseLeave += this.FormButton_Leave;
			this.Thermalpanel.BackgroundImage = VellaTia.Properties.Resources.MenuButtonGreen;
			this.Thermalpanel.BackgroundImageLayout = ImageLayout.Stretch;
			this.Thermalpanel.Controls.Add(this.Thermalbutton);
			this.Thermalpanel.Location = new Point(0, 182);
			this.Thermalpanel.Name = "Thermalpanel";
			this.Thermalpanel.Size = new Size(210, 54);
			this.Thermalpanel.TabIndex = 3;
			this.Thermalbutton.Dock = DockStyle.Fill;
			this.Thermalbutton.Font = new Font("Calibri", 24f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Thermalbutton.ForeColor = Color.Black;
			this.Thermalbutton.Location = new Point(0, 0);
			this.Thermalbutton.Name = "Thermalbutton";
			this.Thermalbutton.Size = new Size(210, 54);
			this.Thermalbutton.TabIndex = 3;
			this.Thermalbutton.Tag = "ThermalForm";
			this.Thermalbutton.Text = "Thermal";
			this.Thermalbutton.TextAlign = ContentAlignment.MiddleCenter;
			this.Thermalbutton.Click += this.Thermalbutton_Click;
			this.Thermalbutton.MouseEnter += this.FormButton_Enter;
			this.Thermalbutton.MouseLeave += this.FormButton_Leave;
			this.Memorypanel.BackgroundImage = VellaTia.Properties.Resources.MenuButtonGreen;
			this.Memorypanel.BackgroundImageLayout = ImageLayout.Stretch;
			this.Memorypanel.Controls.Add(this.Memorybutton);
			this.Memorypanel.Location = new Point(0, 122);
			this.Memorypanel.Name = "Memorypanel";
			this.Memorypanel.Size = new Size(210, 54);
			this.Memorypanel.TabIndex = 2;
			this.Memorybutton.Dock = DockStyle.Fill;
			this.Memorybutton.Font = new Font("Calibri", 24f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Memorybutton.ForeColor = Color.Black;
			this.Memorybutton.Location = new Point(0, 0);
			this.Memorybutton.Name = "Memorybutton";
			this.Memorybutton.Size = new Size(210, 54);
			this.Memorybutton.TabIndex = 2;
			this.Memorybutton.Tag = "MemoryForm";
			this.Memorybutton.Text = "Memory";
			this.Memorybutton.TextAlign = ContentAlignment.MiddleCenter;
			this.Memorybutton.Click += this.Memorybutton_Click;
			this.Memorybutton.MouseEnter += this.FormButton_Enter;
			this.Memorybutton.MouseLeave += this.FormButton_Leave;
			this.CPUpanel.BackgroundImage = VellaTia.Properties.Resources.MenuButtonGreen;
			this.CPUpanel.BackgroundImageLayout = ImageLayout.Stretch;
			this.CPUpanel.Controls.Add(this.CPUbutton);
			this.CPUpanel.Location = new Point(0, 62);
			this.CPUpanel.Name = "CPUpanel";
			this.CPUpanel.Size = new Size(210, 54);
			this.CPUpanel.TabIndex = 1;
			this.CPUbutton.Dock = DockStyle.Fill;
			this.CPUbutton.Font = new Font("Calibri", 25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.CPUbutton.ForeColor = Color.Black;
			this.CPUbutton.Location = new Point(0, 0);
			this.CPUbutton.Name = "CPUbutton";
			this.CPUbutton.Size = new Size(210, 54);
			this.CPUbutton.TabIndex = 1;
			this.CPUbutton.Tag = "CPUForm";
			this.CPUbutton.Text = "C   P   U";
			this.CPUbutton.TextAlign = ContentAlignment.MiddleCenter;
			this.CPUbutton.Click += this.CPUbutton_Click;
			this.CPUbutton.MouseEnter += this.FormButton_Enter;
			this.CPUbutton.MouseLeave += this.FormButton_Leave;
			this.Profilepanel.BackgroundImage = VellaTia.Properties.Resources.MenuButtonGreen;
			this.Profilepanel.BackgroundImageLayout = ImageLayout.Stretch;
			this.Profilepanel.Controls.Add(this.Profilebutton);
			this.Profilepanel.Location = new Point(0, 2);
			this.Profilepanel.Name = "Profilepanel";
			this.Profilepanel.Size = new Size(210, 54);
			this.Profilepanel.TabIndex = 0;
			this.Profilebutton.Dock = DockStyle.Fill;
			this.Profilebutton.Font = new Font("Calibri", 26f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Profilebutton.ForeColor = Color.Black;
			this.Profilebutton.Location = new Point(0, 0);
			this.Profilebutton.Name = "Profilebutton";
			this.Profilebutton.Size = new Size(210, 54);
			this.Profilebutton.TabIndex = 0;
			this.Profilebutton.Tag = "AutoTuningForm";
			this.Profilebutton.Text = "Profile";
			this.Profilebutton.TextAlign = ContentAlignment.MiddleCenter;
			this.Profilebutton.Click += this.Profilebutton_Click;
			this.Profilebutton.MouseEnter += this.FormButton_Enter;
			this.Profilebutton.MouseLeave += this.FormButton_Leave;
			this.LOGOpictureBox.BackColor = Color.Transparent;
			this.LOGOpictureBox.BackgroundImage = (Image)componentResourceManager.GetObject("LOGOpictureBox.BackgroundImage");
			this.LOGOpictureBox.BackgroundImageLayout = ImageLayout.Zoom;
			this.LOGOpictureBox.Location = new Point(12, 12);
			this.LOGOpictureBox.Name = "LOGOpictureBox";
			this.LOGOpictureBox.Size = new Size(200, 80);
			this.LOGOpictureBox.TabIndex = 9;
			this.LOGOpictureBox.TabStop = false;
			this.LOGOpictureBox.Visible = false;
			this.panel2.BackColor = Color.Transparent;
			this.panel2.ForeColor = Color.DarkGreen;
			this.panel2.Location = new Point(220, 292);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(790, 344);
			this.panel2.TabIndex = 1;
			this.panel2.Visible = false;
			this.F12_str.AutoSize = true;
			this.F12_str.BackColor = Color.Transparent;
			this.F12_str.Cursor = Cursors.Hand;
			this.F12_str.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.F12_str.ForeColor = Color.White;
			this.F12_str.Location = new Point(951, 63);
			this.F12_str.Name = "F12_str";
			this.F12_str.Size = new Size(40, 19);
			this.F12_str.TabIndex = 8;
			this.F12_str.Text = ": F12";
			this.F12_str.Visible = false;
			this.F12_str.Click += this.F12_Click;
			this.F12_str.MouseEnter += this.ScreenShot_Enter;
			this.F12_str.MouseLeave += this.ScreenShot_Leave;
			this.LanguagepictureBox.BackColor = Color.Transparent;
			this.LanguagepictureBox.ContextMenuStrip = this.LanguageContextMenuStrip;
			this.LanguagepictureBox.Image = VellaTia.Properties.Resources.Language_Bitmap;
			this.LanguagepictureBox.Location = new Point(908, 33);
			this.LanguagepictureBox.Name = "LanguagepictureBox";
			this.LanguagepictureBox.Size = new Size(106, 19);
			this.LanguagepictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			this.LanguagepictureBox.TabIndex = 6;
			this.LanguagepictureBox.TabStop = false;
			this.LanguagepictureBox.MouseDown += this.LanguagepictureBox_MouseDown;
			this.LanguageContextMenuStrip.AutoSize = false;
			this.LanguageContextMenuStrip.BackColor = Color.Black;
			this.LanguageContextMenuStrip.Font = new Font("Calibri", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.LanguageContextMenuStrip.Items.AddRange(new ToolStripItem[]
			{
				this.EnglishtoolStripMenuItem,
				this.TaiwantoolStripMenuItem,
				this.ChinatoolStripMenuItem,
				this.JapanesetoolStripMenuItem,
				this.KoreantoolStripMenuItem
			});
			this.LanguageContextMenuStrip.Name = "contextMenuStrip1";
			this.LanguageContextMenuStrip.ShowImageMargin = false;
			this.LanguageContextMenuStrip.Size = new Size(96, 156);
			this.LanguageContextMenuStrip.ItemClicked += this.LanguageContextMenuStrip_ItemClicked;
			this.EnglishtoolStripMenuItem.BackColor = Color.Transparent;
			this.EnglishtoolStripMenuItem.ForeColor = Color.White;
			this.EnglishtoolStripMenuItem.Name = "EnglishtoolStripMenuItem";
			this.EnglishtoolStripMenuItem.Size = new Size(137, 28);
			this.EnglishtoolStripMenuItem.Text = "English";
			this.TaiwantoolStripMenuItem.BackColor = Color.Transparent;
			this.TaiwantoolStripMenuItem.ForeColor = Color.White;
			this.TaiwantoolStripMenuItem.Name = "TaiwantoolStripMenuItem";
			this.TaiwantoolStripMenuItem.Size = new Size(137, 28);
			this.TaiwantoolStripMenuItem.Text = "Traditional";
			this.ChinatoolStripMenuItem.BackColor = Color.Transparent;
			this.ChinatoolStripMenuItem.ForeColor = Color.White;
			this.ChinatoolStripMenuItem.Name = "ChinatoolStripMenuItem";
			this.ChinatoolStripMenuItem.Size = new Size(137, 28);
			this.ChinatoolStripMenuItem.Text = "Simplified";
			this.JapanesetoolStripMenuItem.BackColor = Color.Transparent;
			this.JapanesetoolStripMenuItem.ForeColor = Color.White;
			this.JapanesetoolStripMenuItem.Name = "JapanesetoolStripMenuItem";
			this.JapanesetoolStripMenuItem.Size = new Size(137, 28);
			this.JapanesetoolStripMenuItem.Text = "Japanese";
			this.KoreantoolStripMenuItem.BackColor = Color.Transparent;
			this.KoreantoolStripMenuItem.ForeColor = Color.White;
			this.KoreantoolStripMenuItem.Name = "KoreantoolStripMenuItem";
			this.KoreantoolStripMenuItem.Size = new Size(137, 28);
			this.KoreantoolStripMenuItem.Text = "Korean";
			this.panel4.BackColor = Color.Transparent;
			this.panel4.Controls.Add(this.Ver_str);
			this.panel4.Controls.Add(this.PWMpanel4);
			this.panel4.Controls.Add(this.PWMpanel3);
			this.panel4.Controls.Add(this.PWMpanel2);
			this.panel4.Controls.Add(this.PWMpanel1);
			this.panel4.Controls.Add(this.PWMpanel0);
			this.panel4.Controls.Add(this.temperature4);
			this.panel4.Controls.Add(this.label14);
			this.panel4.Controls.Add(this.temperature3);
			this.panel4.Controls.Add(this.label12);
			this.panel4.Controls.Add(this.temperature2);
			this.panel4.Controls.Add(this.label11);
			this.panel4.Location = new Point(219, 644);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(801, 89);
			this.panel4.TabIndex = 3;
			this.panel4.Visible = false;
			this.Ver_str.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Ver_str.ForeColor = Color.DimGray;
			this.Ver_str.Location = new Point(699, 71);
			this.Ver_str.Name = "Ver_str";
			this.Ver_str.Size = new Size(100, 16);
			this.Ver_str.TabIndex = 61;
			this.Ver_str.Text = "v0.0.0.0";
			this.Ver_str.TextAlign = ContentAlignment.TopRight;
			this.PWMpanel4.Controls.Add(this.PWMpicture4);
			this.PWMpanel4.Controls.Add(this.PWM4);
			this.PWMpanel4.Controls.Add(this.FAN_str4);
			this.PWMpanel4.Controls.Add(this.label19);
			this.PWMpanel4.Location = new Point(640, 11);
			this.PWMpanel4.Name = "PWMpanel4";
			this.PWMpanel4.Size = new Size(146, 48);
			this.PWMpanel4.TabIndex = 60;
			this.PWMpicture4.BackgroundImageLayout = ImageLayout.None;
			this.PWMpicture4.Location = new Point(0, 0);
			this.PWMpicture4.Name = "PWMpicture4";
			this.PWMpicture4.Size = new Size(45, 45);
			this.PWMpicture4.TabIndex = 38;
			this.PWMpicture4.TabStop = false;
			this.PWM4.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.PWM4.ForeColor = SystemColors.ControlLightLight;
			this.PWM4.Location = new Point(42, 2);
			this.PWM4.Name = "PWM4";
			this.PWM4.Size = new Size(100, 17);
			this.PWM4.TabIndex = 28;
			this.PWM4.Text = "SYS_FAN3";
			this.FAN_str4.AutoSize = true;
			this.FAN_str4.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FAN_str4.ForeColor = SystemColors.ControlLightLight;
			this.FAN_str4.Location = new Point(78, 19);
			this.FAN_str4.Name = "FAN_str4";
			this.FAN_str4.Size = new Size(49, 19);
			this.FAN_str4.TabIndex = 29;
			this.FAN_str4.Text = "00000";
			this.label19.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label19.ForeColor = SystemColors.ControlLightLight;
			this.label19.Location = new Point(42, 19);
			this.label19.Margin = new Padding(0);
			this.label19.Name = "label19";
			this.label19.Size = new Size(40, 25);
			this.label19.TabIndex = 39;
			this.label19.Text = "RPM:";
			this.PWMpanel3.Controls.Add(this.PWMpicture3);
			this.PWMpanel3.Controls.Add(this.PWM3);
			this.PWMpanel3.Controls.Add(this.FAN_str3);
			this.PWMpanel3.Controls.Add(this.label17);
			this.PWMpanel3.Location = new Point(480, 11);
			this.PWMpanel3.Name = "PWMpanel3";
			this.PWMpanel3.Size = new Size(146, 48);
			this.PWMpanel3.TabIndex = 59;
			this.PWMpicture3.BackgroundImageLayout = ImageLayout.None;
			this.PWMpicture3.Location = new Point(0, 0);
			this.PWMpicture3.Name = "PWMpicture3";
			this.PWMpicture3.Size = new Size(45, 45);
			this.PWMpicture3.TabIndex = 38;
			this.PWMpicture3.TabStop = false;
			this.PWM3.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.PWM3.ForeColor = SystemColors.ControlLightLight;
			this.PWM3.Location = new Point(42, 2);
			this.PWM3.Name = "PWM3";
			this.PWM3.Size = new Size(100, 17);
			this.PWM3.TabIndex = 28;
			this.PWM3.Text = "SYS_FAN2";
			this.FAN_str3.AutoSize = true;
			this.FAN_str3.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FAN_str3.ForeColor = SystemColors.ControlLightLight;
			this.FAN_str3.Location = new Point(78, 19);
			this.FAN_str3.Name = "FAN_str3";
			this.FAN_str3.Size = new Size(49, 19);
			this.FAN_str3.TabIndex = 29;
			this.FAN_str3.Text = "00000";
			this.label17.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label17.ForeColor = SystemColors.ControlLightLight;
			this.label17.Location = new Point(42, 19);
			this.label17.Margin = new Padding(0);
			this.label17.Name = "label17";
			this.label17.Size = new Size(40, 25);
			this.label17.TabIndex = 39;
			this.label17.Text = "RPM:";
			this.PWMpanel2.Controls.Add(this.PWMpicture2);
			this.PWMpanel2.Controls.Add(this.PWM2);
			this.PWMpanel2.Controls.Add(this.FAN_str2);
			this.PWMpanel2.Controls.Add(this.label13);
			this.PWMpanel2.Location = new Point(320, 11);
			this.PWMpanel2.Name = "PWMpanel2";
			this.PWMpanel2.Size = new Size(146, 48);
			this.PWMpanel2.TabIndex = 58;
			this.PWMpicture2.BackgroundImageLayout = ImageLayout.None;
			this.PWMpicture2.Location = new Point(0, 0);
			this.PWMpicture2.Name = "PWMpicture2";
			this.PWMpicture2.Size = new Size(45, 45);
			this.PWMpicture2.TabIndex = 38;
			this.PWMpicture2.TabStop = false;
			this.PWM2.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.PWM2.ForeColor = SystemColors.ControlLightLight;
			this.PWM2.Location = new Point(42, 2);
			this.PWM2.Name = "PWM2";
			this.PWM2.Size = new Size(100, 17);
			this.PWM2.TabIndex = 28;
			this.PWM2.Text = "SYS_FAN1";
			this.FAN_str2.AutoSize = true;
			this.FAN_str2.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FAN_str2.ForeColor = SystemColors.ControlLightLight;
			this.FAN_str2.Location = new Point(78, 19);
			this.FAN_str2.Name = "FAN_str2";
			this.FAN_str2.Size = new Size(49, 19);
			this.FAN_str2.TabIndex = 29;
			this.FAN_str2.Text = "00000";
			this.label13.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label13.ForeColor = SystemColors.ControlLightLight;
			this.label13.Location = new Point(42, 19);
			this.label13.Margin = new Padding(0);
			this.label13.Name = "label13";
			this.label13.Size = new Size(40, 25);
			this.label13.TabIndex = 39;
			this.label13.Text = "RPM:";
			this.PWMpanel1.Controls.Add(this.PWMpicture1);
			this.PWMpanel1.Controls.Add(this.PWM1);
			this.PWMpanel1.Controls.Add(this.FAN_str1);
			this.PWMpanel1.Controls.Add(this.label10);
			this.PWMpanel1.Location = new Point(160, 11);
			this.PWMpanel1.Name = "PWMpanel1";
			this.PWMpanel1.Size = new Size(132, 48);
			this.PWMpanel1.TabIndex = 57;
			this.PWMpicture1.BackgroundImageLayout = ImageLayout.None;
			this.PWMpicture1.Location = new Point(0, 0);
			this.PWMpicture1.Name = "PWMpicture1";
			this.PWMpicture1.Size = new Size(45, 45);
			this.PWMpicture1.TabIndex = 38;
			this.PWMpicture1.TabStop = false;
			this.PWM1.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.PWM1.ForeColor = SystemColors.ControlLightLight;
			this.PWM1.Location = new Point(42, 2);
			this.PWM1.Name = "PWM1";
			this.PWM1.Size = new Size(84, 17);
			this.PWM1.TabIndex = 28;
			this.PWM1.Text = "CPU_FAN2";
			this.FAN_str1.AutoSize = true;
			this.FAN_str1.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FAN_str1.ForeColor = SystemColors.ControlLightLight;
			this.FAN_str1.Location = new Point(78, 19);
			this.FAN_str1.Name = "FAN_str1";
			this.FAN_str1.Size = new Size(49, 19);
			this.FAN_str1.TabIndex = 29;
			this.FAN_str1.Text = "00000";
			this.label10.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label10.ForeColor = SystemColors.ControlLightLight;
			this.label10.Location = new Point(42, 19);
			this.label10.Margin = new Padding(0);
			this.label10.Name = "label10";
			this.label10.Size = new Size(40, 25);
			this.label10.TabIndex = 39;
			this.label10.Text = "RPM:";
			this.PWMpanel0.Controls.Add(this.PWMpicture0);
			this.PWMpanel0.Controls.Add(this.PWM0);
			this.PWMpanel0.Controls.Add(this.FAN_str0);
			this.PWMpanel0.Controls.Add(this.label4);
			this.PWMpanel0.Location = new Point(0, 11);
			this.PWMpanel0.Name = "PWMpanel0";
			this.PWMpanel0.Size = new Size(132, 48);
			this.PWMpanel0.TabIndex = 56;
			this.PWMpicture0.BackgroundImageLayout = ImageLayout.None;
			this.PWMpicture0.Location = new Point(0, 0);
			this.PWMpicture0.Name = "PWMpicture0";
			this.PWMpicture0.Size = new Size(45, 45);
			this.PWMpicture0.TabIndex = 38;
			this.PWMpicture0.TabStop = false;
			this.PWM0.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.PWM0.ForeColor = SystemColors.ControlLightLight;
			this.PWM0.Location = new Point(45, 5);
			this.PWM0.Name = "PWM0";
			this.PWM0.Size = new Size(85, 17);
			this.PWM0.TabIndex = 28;
			this.PWM0.Text = "CPU_FAN1";
			this.FAN_str0.AutoSize = true;
			this.FAN_str0.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FAN_str0.ForeColor = SystemColors.ControlLightLight;
			this.FAN_str0.Location = new Point(81, 22);
			this.FAN_str0.Name = "FAN_str0";
			this.FAN_str0.Size = new Size(49, 19);
			this.FAN_str0.TabIndex = 29;
			this.FAN_str0.Text = "00000";
			this.label4.Font = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label4.ForeColor = SystemColors.ControlLightLight;
			this.label4.Location = new Point(45, 22);
			this.label4.Margin = new Padding(0);
			this.label4.Name = "label4";
			this.label4.Size = new Size(40, 25);
			this.label4.TabIndex = 39;
			this.label4.Text = "RPM:";
			this.temperature4.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.temperature4.ForeColor = SystemColors.ControlLightLight;
			this.temperature4.Location = new Point(244, 63);
			this.temperature4.Name = "temperature4";
			this.temperature4.Size = new Size(50, 24);
			this.temperature4.TabIndex = 27;
			this.temperature4.Text = "label11";
			this.temperature4.Visible = false;
			this.label14.AutoSize = true;
			this.label14.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label14.ForeColor = SystemColors.ControlLightLight;
			this.label14.Location = new Point(215, 63);
			this.label14.Name = "label14";
			this.label14.Size = new Size(29, 13);
			this.label14.TabIndex = 26;
			this.label14.Text = "PCH:";
			this.label14.Visible = false;
			this.temperature3.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.temperature3.ForeColor = SystemColors.ControlLightLight;
			this.temperature3.Location = new Point(165, 63);
			this.temperature3.Name = "temperature3";
			this.temperature3.Size = new Size(50, 24);
			this.temperature3.TabIndex = 25;
			this.temperature3.Text = "label11";
			this.temperature3.Visible = false;
			this.label12.AutoSize = true;
			this.label12.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label12.ForeColor = SystemColors.ControlLightLight;
			this.label12.Location = new Point(100, 63);
			this.label12.Name = "label12";
			this.label12.Size = new Size(65, 13);
			this.label12.TabIndex = 24;
			this.label12.Text = "PERIPHERAL:";
			this.label12.Visible = false;
			this.temperature2.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.temperature2.ForeColor = SystemColors.ControlLightLight;
			this.temperature2.Location = new Point(48, 63);
			this.temperature2.Name = "temperature2";
			this.temperature2.Size = new Size(50, 24);
			this.temperature2.TabIndex = 23;
			this.temperature2.Text = "label11";
			this.temperature2.Visible = false;
			this.label11.AutoSize = true;
			this.label11.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label11.ForeColor = SystemColors.ControlLightLight;
			this.label11.Location = new Point(4, 63);
			this.label11.Name = "label11";
			this.label11.Size = new Size(44, 13);
			this.label11.TabIndex = 22;
			this.label11.Text = "SYSTEM:";
			this.label11.Visible = false;
			this.panel3.BackColor = Color.Transparent;
			this.panel3.Controls.Add(this.Timerpanel);
			this.panel3.Controls.Add(this.BIOS_version_str);
			this.panel3.Controls.Add(this.Temperature_CPU_str);
			this.panel3.Controls.Add(this.CPUTempLabel);
			this.panel3.Controls.Add(this.CoreCLK_str);
			this.panel3.Controls.Add(this.CPUFrequencyLabel);
			this.panel3.Controls.Add(this.BIOS_date_str);
			this.panel3.Controls.Add(this.MB_str);
			this.panel3.Controls.Add(this.VDIMM_top_str);
			this.panel3.Controls.Add(this.DateLabel);
			this.panel3.Controls.Add(this.QCLK_str);
			this.panel3.Controls.Add(this.DRAM_str);
			this.panel3.Controls.Add(this.VCPU_str);
			this.panel3.Controls.Add(this.BCLK_str);
			this.panel3.Controls.Add(this.CPU_str);
			this.panel3.Controls.Add(this.label9);
			this.panel3.Controls.Add(this.MemoryFrequencyLabel);
			this.panel3.Controls.Add(this.label6);
			this.panel3.Controls.Add(this.label5);
			this.panel3.Controls.Add(this.MemoryLabel);
			this.panel3.Controls.Add(this.label2);
			this.panel3.Location = new Point(16, 126);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(1008, 145);
			this.panel3.TabIndex = 2;
			this.panel3.Visible = false;
			this.Timerpanel.BackColor = Color.Transparent;
			this.Timerpanel.BackgroundImageLayout = ImageLayout.None;
			this.Timerpanel.Controls.Add(this.DSpictureBoxcolon);
			this.Timerpanel.Controls.Add(this.DSpictureBox1);
			this.Timerpanel.Controls.Add(this.DSpictureBox4);
			this.Timerpanel.Controls.Add(this.DSpictureBox3);
			this.Timerpanel.Controls.Add(this.DSpictureBox2);
			this.Timerpanel.Location = new Point(11, 11);
			this.Timerpanel.Name = "Timerpanel";
			this.Timerpanel.Size = new Size(161, 60);
			this.Timerpanel.TabIndex = 4;
			this.Timerpanel.Visible = false;
			this.DSpictureBoxcolon.Location = new Point(73, 5);
			this.DSpictureBoxcolon.Name = "DSpictureBoxcolon";
			this.DSpictureBoxcolon.Size = new Size(13, 55);
			this.DSpictureBoxcolon.TabIndex = 4;
			this.DSpictureBoxcolon.TabStop = false;
			this.DSpictureBox1.Location = new Point(4, 0);
			this.DSpictureBox1.Name = "DSpictureBox1";
			this.DSpictureBox1.Size = new Size(35, 60);
			this.DSpictureBox1.TabIndex = 0;
			this.DSpictureBox1.TabStop = false;
			this.DSpictureBox4.Location = new Point(124, 0);
			this.DSpictureBox4.Name = "DSpictureBox4";
			this.DSpictureBox4.Size = new Size(35, 60);
			this.DSpictureBox4.TabIndex = 3;
			this.DSpictureBox4.TabStop = false;
			this.DSpictureBox3.Location = new Point(88, 0);
			this.DSpictureBox3.Name = "DSpictureBox3";
			this.DSpictureBox3.Size = new Size(35, 60);
			this.DSpictureBox3.TabIndex = 2;
			this.DSpictureBox3.TabStop = false;
			this.DSpictureBox2.Location = new Point(40, 0);
			this.DSpictureBox2.Name = "DSpictureBox2";
			this.DSpictureBox2.Size = new Size(35, 60);
			this.DSpictureBox2.TabIndex = 1;
			this.DSpictureBox2.TabStop = false;
			this.BIOS_version_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.BIOS_version_str.ForeColor = Color.White;
			this.BIOS_version_str.Location = new Point(241, 46);
			this.BIOS_version_str.Name = "BIOS_version_str";
			this.BIOS_version_str.Size = new Size(270, 29);
			this.BIOS_version_str.TabIndex = 24;
			this.BIOS_version_str.Text = "BIOS_version_str";
			this.Temperature_CPU_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Temperature_CPU_str.ForeColor = Color.FromArgb(0, 51, 0);
			this.Temperature_CPU_str.Location = new Point(649, 116);
			this.Temperature_CPU_str.Name = "Temperature_CPU_str";
			this.Temperature_CPU_str.Size = new Size(80, 24);
			this.Temperature_CPU_str.TabIndex = 23;
			this.Temperature_CPU_str.Text = "36℃";
			this.CPUTempLabel.AutoSize = true;
			this.CPUTempLabel.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.CPUTempLabel.ForeColor = Color.White;
			this.CPUTempLabel.Location = new Point(520, 116);
			this.CPUTempLabel.Name = "CPUTempLabel";
			this.CPUTempLabel.Size = new Size(129, 26);
			this.CPUTempLabel.TabIndex = 22;
			this.CPUTempLabel.Text = "Temperature:";
			this.CoreCLK_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.CoreCLK_str.ForeColor = Color.FromArgb(0, 51, 0);
			this.CoreCLK_str.Location = new Point(629, 29);
			this.CoreCLK_str.Name = "CoreCLK_str";
			this.CoreCLK_str.Size = new Size(134, 24);
			this.CoreCLK_str.TabIndex = 21;
			this.CPUFrequencyLabel.AutoSize = true;
			this.CPUFrequencyLabel.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.CPUFrequencyLabel.ForeColor = Color.White;
			this.CPUFrequencyLabel.Location = new Point(520, 29);
			this.CPUFrequencyLabel.Name = "CPUFrequencyLabel";
			this.CPUFrequencyLabel.Size = new Size(109, 26);
			this.CPUFrequencyLabel.TabIndex = 20;
			this.CPUFrequencyLabel.Text = "Frequency:";
			this.BIOS_date_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.BIOS_date_str.ForeColor = Color.White;
			this.BIOS_date_str.Location = new Point(241, 75);
			this.BIOS_date_str.Name = "BIOS_date_str";
			this.BIOS_date_str.Size = new Size(270, 29);
			this.BIOS_date_str.TabIndex = 19;
			this.BIOS_date_str.Text = "BIOS_date_str";
			this.MB_str.Font = new Font("Calibri", 27.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.MB_str.ForeColor = Color.White;
			this.MB_str.Location = new Point(236, 0);
			this.MB_str.Name = "MB_str";
			this.MB_str.Size = new Size(270, 50);
			this.MB_str.TabIndex = 18;
			this.MB_str.Text = "MB_str";
			this.VDIMM_top_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.VDIMM_top_str.ForeColor = Color.FromArgb(0, 51, 0);
			this.VDIMM_top_str.Location = new Point(875, 58);
			this.VDIMM_top_str.Name = "VDIMM_top_str";
			this.VDIMM_top_str.Size = new Size(80, 24);
			this.VDIMM_top_str.TabIndex = 16;
			this.VDIMM_top_str.Text = "1.200v";
			this.DateLabel.BackColor = Color.Transparent;
			this.DateLabel.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.DateLabel.ForeColor = Color.White;
			this.DateLabel.Location = new Point(0, 77);
			this.DateLabel.Name = "DateLabel";
			this.DateLabel.Size = new Size(172, 38);
			this.DateLabel.TabIndex = 5;
			this.DateLabel.Text = "Date";
			this.DateLabel.TextAlign = ContentAlignment.TopRight;
			this.DateLabel.Visible = false;
			this.QCLK_str.AutoSize = true;
			this.QCLK_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.QCLK_str.ForeColor = Color.FromArgb(0, 51, 0);
			this.QCLK_str.Location = new Point(899, 29);
			this.QCLK_str.Name = "QCLK_str";
			this.QCLK_str.Size = new Size(99, 26);
			this.QCLK_str.TabIndex = 15;
			this.QCLK_str.Text = "2400MT/s";
			this.DRAM_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.DRAM_str.ForeColor = Color.FromArgb(0, 51, 0);
			this.DRAM_str.Location = new Point(882, 0);
			this.DRAM_str.Name = "DRAM_str";
			this.DRAM_str.Size = new Size(111, 24);
			this.DRAM_str.TabIndex = 14;
			this.DRAM_str.Text = "DRAM_str";
			this.VCPU_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.VCPU_str.ForeColor = Color.FromArgb(0, 51, 0);
			this.VCPU_str.Location = new Point(586, 87);
			this.VCPU_str.Name = "VCPU_str";
			this.VCPU_str.Size = new Size(80, 24);
			this.VCPU_str.TabIndex = 12;
			this.BCLK_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.BCLK_str.ForeColor = Color.FromArgb(0, 51, 0);
			this.BCLK_str.Location = new Point(581, 58);
			this.BCLK_str.Name = "BCLK_str";
			this.BCLK_str.Size = new Size(141, 24);
			this.BCLK_str.TabIndex = 11;
			this.BCLK_str.Text = "100.00MHz";
			this.CPU_str.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.CPU_str.ForeColor = Color.FromArgb(0, 51, 0);
			this.CPU_str.Location = new Point(574, 0);
			this.CPU_str.Name = "CPU_str";
			this.CPU_str.Size = new Size(209, 24);
			this.CPU_str.TabIndex = 10;
			this.CPU_str.Text = "CPU_str";
			this.label9.AutoSize = true;
			this.label9.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label9.ForeColor = Color.White;
			this.label9.Location = new Point(790, 58);
			this.label9.Name = "label9";
			this.label9.Size = new Size(85, 26);
			this.label9.TabIndex = 8;
			this.label9.Text = "VDIMM:";
			this.MemoryFrequencyLabel.AutoSize = true;
			this.MemoryFrequencyLabel.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.MemoryFrequencyLabel.ForeColor = Color.White;
			this.MemoryFrequencyLabel.Location = new Point(790, 29);
			this.MemoryFrequencyLabel.Name = "MemoryFrequencyLabel";
			this.MemoryFrequencyLabel.Size = new Size(109, 26);
			this.MemoryFrequencyLabel.TabIndex = 7;
			this.MemoryFrequencyLabel.Text = "Frequency:";
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label6.ForeColor = Color.White;
			this.label6.Location = new Point(520, 87);
			this.label6.Name = "label6";
			this.label6.Size = new Size(66, 26);
			this.label6.TabIndex = 5;
			this.label6.Text = "VCPU:";
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label5.ForeColor = Color.White;
			this.label5.Location = new Point(520, 58);
			this.label5.Name = "label5";
			this.label5.Size = new Size(61, 26);
			this.label5.TabIndex = 4;
			this.label5.Text = "BCLK:";
			this.MemoryLabel.AutoSize = true;
			this.MemoryLabel.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.MemoryLabel.ForeColor = Color.White;
			this.MemoryLabel.Location = new Point(790, 0);
			this.MemoryLabel.Name = "MemoryLabel";
			this.MemoryLabel.Size = new Size(92, 26);
			this.MemoryLabel.TabIndex = 2;
			this.MemoryLabel.Text = "Memory:";
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label2.ForeColor = Color.White;
			this.label2.Location = new Point(520, 0);
			this.label2.Name = "label2";
			this.label2.Size = new Size(54, 26);
			this.label2.TabIndex = 1;
			this.label2.Text = "CPU:";
			base.AutoScaleMode = AutoScaleMode.None;
			this.AutoScroll = true;
			this.AutoValidate = AutoValidate.EnablePreventFocusChange;
			this.BackColor = Color.Black;
			this.BackgroundImageLayout = ImageLayout.None;
			base.ClientSize = new Size(1024, 736);
			base.Controls.Add(this.BackPanel);
			this.DoubleBuffered = true;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.KeyPreview = true;
			base.MaximizeBox = false;
			this.MaximumSize = new Size(1040, 775);
			base.Name = "Form1";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "VellaTia";
			base.FormClosed += this.Form1_Closed;
			base.Load += this.Form1_Load;
			base.KeyDown += this.F12_KeyDown;
			this.BackPanel.ResumeLayout(false);
			this.BackPanel.PerformLayout();
			((ISupportInitialize)this.CamerapictureBox).EndInit();
			this.panel1.ResumeLayout(false);
			this.BIOSupdatepanel.ResumeLayout(false);
			this.Lightingpanel.ResumeLayout(false);
			this.Voltagepanel.ResumeLayout(false);
			this.Thermalpanel.ResumeLayout(false);
			this.Memorypanel.ResumeLayout(false);
			this.CPUpanel.ResumeLayout(false);
			this.Profilepanel.ResumeLayout(false);
			((ISupportInitialize)this.LOGOpictureBox).EndInit();
			((ISupportInitialize)this.LanguagepictureBox).EndInit();
			this.LanguageContextMenuStrip.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.PWMpanel4.ResumeLayout(false);
			this.PWMpanel4.PerformLayout();
			((ISupportInitialize)this.PWMpicture4).EndInit();
			this.PWMpanel3.ResumeLayout(false);
			this.PWMpanel3.PerformLayout();
			((ISupportInitialize)this.PWMpicture3).EndInit();
			this.PWMpanel2.ResumeLayout(false);
			this.PWMpanel2.PerformLayout();
			((ISupportInitialize)this.PWMpicture2).EndInit();
			this.PWMpanel1.ResumeLayout(false);
			this.PWMpanel1.PerformLayout();
			((ISupportInitialize)this.PWMpicture1).EndInit();
			this.PWMpanel0.ResumeLayout(false);
			this.PWMpanel0.PerformLayout();
			((ISupportInitialize)this.PWMpicture0).EndInit();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.Timerpanel.ResumeLayout(false);
			((ISupportInitialize)this.DSpictureBoxcolon).EndInit();
			((ISupportInitialize)this.DSpictureBox1).EndInit();
			((ISupportInitialize)this.DSpictureBox4).EndInit();
			((ISupportInitialize)this.DSpictureBox3).EndInit();
			((ISupportInitialize)this.DSpictureBox2).EndInit();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Degrees per timer tick for the fan icons: Fast at or above HighRPM, Normal at or above
		/// LowRPM, Slow below. The ShowFANn methods compare the same literal values.
		/// </summary>
		private const int FanSpeedFast = 20;

		private const int FanSpeedNormal = 10;

		private const int FanSpeedSlow = 4;

		private const int FanSpeedHighRPM = 2800;

		private const int FanSpeedLowRPM = 1600;

		/// <summary>
		/// Source image for the 360 rotated frames; chosen by ColorSystem.
		/// </summary>
		private Bitmap FanIcon;

		/// <summary>
		/// Theme key read by ColorSystem and MyRenderer; the green default matches the designer
		/// images.
		/// </summary>
		public Color colorsystem = Color.Green;

		public string ReleaseVersion = "";

		public CPUForm cpuform;

		public MemoryForm memoryform;

		public ThermalForm thermalform;

		public VoltageForm voltageform;

		public BIOSupdateForm biosupdateform;

		public AutoTuningForm autotuningform;

		public LightingForm lightingform;

		public XTU xtu;

		public Form1.ShowView showview;

		/// <summary>
		/// Set in Form1_Closed; the clock and monitor loops exit when they see it.
		/// </summary>
		private bool stop;

		/// <summary>
		/// 1.0 means ShowVCPU shows one voltage on both labels; it changes only on the X299 path in
		/// Form1_Load.
		/// </summary>
		public double VCPU_parameter = 1.0;

		public VellaTia.CPU.CPU cpu;

		public VellaTia.Chipset.Chipset chipset;

		public VellaTia.SIO.SIO sio;

		public VellaTia.PCH.PCH pch;

		private Thread LOGOthread;

		private Thread MonitorThread;

		private Thread ShowTimerThread;

		/// <summary>
		/// Current angle per fan, 0–359, advanced by the timer.
		/// </summary>
		private int[] RotatingAngle = new int[5];

		/// <summary>
		/// Degrees per tick per fan, set by ShowFANn; 0 means no reading and a still icon.
		/// </summary>
		private int[] RotatingStep = new int[5];

		private Bitmap[] RotateFanIcons = new Bitmap[360];

		/// <summary>
		/// Index of the selected page label, used to restore its colour on mouse leave.
		/// </summary>
		private int FormPageIndex;

		private Color NormalColor = Color.Black;

		private Color ActiveColor = Color.FromArgb(64, 255, 0);

		private Color HotColor = Color.FromArgb(48, 144, 0);

		private Label[] FormPageLabel;

		private Panel[] FormPagePanel;

		/// <summary>
		/// Starts at -1 so the first page click is never seen as a repeat.
		/// </summary>
		public int formselect = -1;

		public string ReleaseDateYear;

		public string ReleaseDateMonth;

		public string ReleaseDateDay;

		/// <summary>
		/// Upper 16 bits of the PCI value read during Form1_Load.
		/// </summary>
		public int MBBiosTag;

		private string[] args;

		public Hashtable JedecID;

		private string RM_VERSION;

		private string RM_BIOSBUILDDATE;

		/// <summary>
		/// Stays 1 until the first screenshot measures the display scaling.
		/// </summary>
		private float ScreenScalingFactor = 1f;

		private IContainer components;

		private Panel panel1;

		/// <summary>
		/// Public because the pages are hosted in it and ShowButtonHelpTag positions relative to
		/// it.
		/// </summary>
		public Panel panel2;

		private Panel panel4;

		private Label label9;

		private Label MemoryFrequencyLabel;

		private Label label6;

		private Label label5;

		private Label label2;

		private Label MemoryLabel;

		private Label VDIMM_top_str;

		private Label QCLK_str;

		private Label DRAM_str;

		private Label VCPU_str;

		private Label BCLK_str;

		private Label CPU_str;

		private Label BIOS_date_str;

		private Label temperature2;

		private Label label11;

		private Label temperature4;

		private Label label14;

		private Label temperature3;

		private Label label12;

		private Label CoreCLK_str;

		private Label CPUFrequencyLabel;

		private PictureBox DSpictureBox4;

		private PictureBox DSpictureBox3;

		private PictureBox DSpictureBox2;

		private PictureBox DSpictureBox1;

		private PictureBox DSpictureBoxcolon;

		private Label DateLabel;

		private PictureBox LanguagepictureBox;

		private PictureBox CamerapictureBox;

		private Label F12_str;

		private Label Temperature_CPU_str;

		private Label CPUTempLabel;

		private Label label4;

		private PictureBox PWMpicture0;

		private Label FAN_str0;

		private Label BIOS_version_str;

		public Label PWM0;

		public Panel PWMpanel1;

		private PictureBox PWMpicture1;

		public Label PWM1;

		private Label FAN_str1;

		private Label label10;

		public Panel PWMpanel0;

		public Panel PWMpanel4;

		private PictureBox PWMpicture4;

		public Label PWM4;

		private Label FAN_str4;

		private Label label19;

		public Panel PWMpanel3;

		private PictureBox PWMpicture3;

		public Label PWM3;

		private Label FAN_str3;

		private Label label17;

		public Panel PWMpanel2;

		private PictureBox PWMpicture2;

		public Label PWM2;

		private Label FAN_str2;

		private Label label13;

		private Label Ver_str;

		public TransparentPanelwithBackimage panel3;

		public Panel Timerpanel;

		public PictureBox LOGOpictureBox;

		public Label MB_str;

		public Panel BackPanel;

		public Label CPUbutton;

		public Label Memorybutton;

		public Label Thermalbutton;

		public Label BIOSupdatebutton;

		public Label Voltagebutton;

		private System.Windows.Forms.Timer FanRotatingTimer;

		public Label ButtonHelpTag_Str;

		public Label Profilebutton;

		public Label Lightingbutton;

		public Panel Profilepanel;

		public Panel BIOSupdatepanel;

		public Panel Lightingpanel;

		public Panel Voltagepanel;

		public Panel Thermalpanel;

		public Panel Memorypanel;

		public Panel CPUpanel;

		private ContextMenuStrip LanguageContextMenuStrip;

		private ToolStripMenuItem TaiwantoolStripMenuItem;

		private ToolStripMenuItem JapanesetoolStripMenuItem;

		private ToolStripMenuItem KoreantoolStripMenuItem;

		private ToolStripMenuItem EnglishtoolStripMenuItem;

		private ToolStripMenuItem ChinatoolStripMenuItem;

		/// <summary>
		/// Bridge that hardware objects and polling threads use to update the window. Each method
		/// runs its work on the UI thread through Invoke, which blocks the caller until the update
		/// is done, and swallows any exception, so calls made after the window closes are dropped
		/// silently.
		/// </summary>
		public class ShowView : ShowInterface
		{
			public ShowView(Form1 _h)
			{
				this.host = _h;
			}

			public void ApplicationExit()
			{
				try
				{
					// Closes the host on the UI thread, which triggers Form1_Closed.
					this.host.Invoke(new Action<int>(delegate(int _i)
					{
						this.host.Close();
					}), new object[]
					{
						1
					});
				}
				catch
				{
				}
			}

			public void ShowVCPU(double d)
			{
				try
				{
					this.host.Invoke(new Action<double>(delegate(double _d)
					{
						// In single-voltage mode one reading goes to both labels. In the other
						// mode it goes to the top label and the VCCIN label, and the voltage
						// page's VCPU label gets a separate XTU monitoring value.
						if (this.host.VCPU_parameter == 1.0)
						{
							// "{0,-6:0.00}" pads on the right to six characters, so 1.2 gives
							// "1.20  V"; the "{0,6:…}" form pads on the left, giving "  1.20V".
							this.host.VCPU_str.Text = string.Format("{0,-6:0.00}V", _d);
							this.host.voltageform.VCPU_str.Text = string.Format("{0,6:0.00}V", _d);
						}
						else
						{
							this.host.VCPU_str.Text = string.Format("{0,-6:0.00}V", _d);
							this.host.voltageform.VCCIN_str.Text = string.Format("{0,6:0.00}V", _d);
							decimal value = this.host.xtu.ocLibrary.MonitoringLib.GetValue(65U);
							this.host.voltageform.VCPU_str.Text = string.Format("{0,6:0.00}V", value);
						}
					}), new object[]
					{
						d
					});
				}
				catch
				{
				}
			}

			public void ShowVDIMM(double d)
			{
				try
				{
					this.host.Invoke(new Action<double>(delegate(double _d)
					{
						this.host.VDIMM_top_str.Text = string.Format("{0,-6:0.00}V", _d);
						this.host.voltageform.VDIMM_str.Text = string.Format("{0,6:0.00}V", _d);
					}), new object[]
					{
						d
					});
				}
				catch
				{
				}
			}

			public void ShowCoreCLK(string s)
			{
				try
				{
					this.host.Invoke(new Action<string>(delegate(string _s)
					{
						this.host.CoreCLK_str.Text = _s + "MHz";
					}), new object[]
					{
						s
					});
				}
				catch
				{
				}
			}

			public void ShowBCLK(string s)
			{
				try
				{
					this.host.Invoke(new Action<string>(delegate(string _s)
					{
						this.host.BCLK_str.Text = _s + "MHz";
					}), new object[]
					{
						s
					});
				}
				catch
				{
				}
			}

			public void ShowQCLK(string s)
			{
				try
				{
					this.host.Invoke(new Action<string>(delegate(string _s)
					{
						this.host.QCLK_str.Text = _s + "MT/s";
					}), new object[]
					{
						s
					});
				}
				catch
				{
				}
			}

			public void ShowTemperature_CPU(string s)
			{
				try
				{
					this.host.Invoke(new Action<string>(delegate(string _s)
					{
						// The caption turns red only when a positive warning limit is set on the
						// CPU page and the SIO reading is above it; a limit of 0 disables the
						// warning.
						Color foreColor = Color.White;
						this.host.Temperature_CPU_str.Text = _s + "℃";
						if (this.host.cpuform.CPUWarningTemp > 0 && (long)this.host.sio.TEMPERATURE_CPU > (long)((ulong)this.host.cpuform.CPUWarningTemp))
						{
							foreColor = Color.Red;
						}
						this.host.CPUTempLabel.ForeColor = foreColor;
					}), new object[]
					{
						s
					});
				}
				catch
				{
				}
			}

			public void ShowTemperature_SYSTEM(string s)
			{
				try
				{
					this.host.Invoke(new Action<string>(delegate(string _s)
					{
						this.host.temperature2.Text = _s;
					}), new object[]
					{
						s
					});
				}
				catch
				{
				}
			}

			public void ShowTemperature_PERIPHERAL(string s)
			{
				try
				{
					this.host.Invoke(new Action<string>(delegate(string _s)
					{
						this.host.temperature3.Text = _s;
					}), new object[]
					{
						s
					});
				}
				catch
				{
				}
			}

			public void ShowTemperature_PCH(string s)
			{
				try
				{
					this.host.Invoke(new Action<string>(delegate(string _s)
					{
						this.host.temperature4.Text = _s;
					}), new object[]
					{
						s
					});
				}
				catch
				{
				}
			}

			public void ShowFAN0(uint rpm)
			{
				try
				{
					this.host.Invoke(new Action<uint>(delegate(uint _rpm)
					{
						// ShowFAN0 to ShowFAN4 differ only in their index. Zero RPM shows "N/A  "
						// and stops the icon; otherwise 3000 RPM gives a step of 20, 2000 gives 10
						// and 900 gives 4. "{0,-5}" pads, so 950 shows as "950  ".
						bool flag = _rpm == 0U;
						if (flag)
						{
							this.host.FAN_str0.Text = "N/A  ";
							this.host.RotatingStep[0] = 0;
						}
						else
						{
							this.host.FAN_str0.Text = string.Format("{0,-5}", _rpm);
							bool flag2 = _rpm >= 2800U;
							if (flag2)
							{
								this.host.RotatingStep[0] = 20;
							}
							else
							{
								bool flag3 = _rpm >= 1600U;
								if (flag3)
								{
									this.host.RotatingStep[0] = 10;
								}
								else
								{
									this.host.RotatingStep[0] = 4;
								}
							}
						}
					}), new object[]
					{
						rpm
					});
				}
				catch
				{
				}
			}

			public void ShowFAN1(uint rpm)
			{
				try
				{
					this.host.Invoke(new Action<uint>(delegate(uint _rpm)
					{
						bool flag = _rpm == 0U;
						if (flag)
						{
							this.host.FAN_str1.Text = "N/A  ";
							this.host.RotatingStep[1] = 0;
						}
						else
						{
							this.host.FAN_str1.Text = string.Format("{0,-5}", _rpm);
							bool flag2 = _rpm >= 2800U;
							if (flag2)
							{
								this.host.RotatingStep[1] = 20;
							}
							else
							{
								bool flag3 = _rpm >= 1600U;
								if (flag3)
								{
									this.host.RotatingStep[1] = 10;
								}
								else
								{
									this.host.RotatingStep[1] = 4;
								}
							}
						}
					}), new object[]
					{
						rpm
					});
				}
				catch
				{
				}
			}

			public void ShowFAN2(uint rpm)
			{
				try
				{
					this.host.Invoke(new Action<uint>(delegate(uint _rpm)
					{
						bool flag = _rpm == 0U;
						if (flag)
						{
							this.host.FAN_str2.Text = "N/A  ";
							this.host.RotatingStep[2] = 0;
						}
						else
						{
							this.host.FAN_str2.Text = string.Format("{0,-5}", _rpm);
							bool flag2 = _rpm >= 2800U;
							if (flag2)
							{
								this.host.RotatingStep[2] = 20;
							}
							else
							{
								bool flag3 = _rpm >= 1600U;
								if (flag3)
								{
									this.host.RotatingStep[2] = 10;
								}
								else
								{
									this.host.RotatingStep[2] = 4;
								}
							}
						}
					}), new object[]
					{
						rpm
					});
				}
				catch
				{
				}
			}

			public void ShowFAN3(uint rpm)
			{
				try
				{
					this.host.Invoke(new Action<uint>(delegate(uint _rpm)
					{
						bool flag = _rpm == 0U;
						if (flag)
						{
							this.host.FAN_str3.Text = "N/A  ";
							this.host.RotatingStep[3] = 0;
						}
						else
						{
							this.host.FAN_str3.Text = string.Format("{0,-5}", _rpm);
							bool flag2 = _rpm >= 2800U;
							if (flag2)
							{
								this.host.RotatingStep[3] = 20;
							}
							else
							{
								bool flag3 = _rpm >= 1600U;
								if (flag3)
								{
									this.host.RotatingStep[3] = 10;
								}
								else
								{
									this.host.RotatingStep[3] = 4;
								}
							}
						}
					}), new object[]
					{
						rpm
					});
				}
				catch
				{
				}
			}

			public void ShowFAN4(uint rpm)
			{
				try
				{
					this.host.Invoke(new Action<uint>(delegate(uint _rpm)
					{
						bool flag = _rpm == 0U;
						if (flag)
						{
							this.host.FAN_str4.Text = "N/A  ";
							this.host.RotatingStep[4] = 0;
						}
						else
						{
							this.host.FAN_str4.Text = string.Format("{0,-5}", _rpm);
							bool flag2 = _rpm >= 2800U;
							if (flag2)
							{
								this.host.RotatingStep[4] = 20;
							}
							else
							{
								bool flag3 = _rpm >= 1600U;
								if (flag3)
								{
									this.host.RotatingStep[4] = 10;
								}
								else
								{
									this.host.RotatingStep[4] = 4;
								}
							}
						}
					}), new object[]
					{
						rpm
					});
				}
				catch
				{
				}
			}

			public void ShowDateTime(string s)
			{
				try
				{
					this.host.Invoke(new Action<string>(delegate(string _s)
					{
						// The time is read when the UI runs this, not when the caller queued it.
						// Characters 0, 1, 3 and 4 of "HH:mm" are the four digits, skipping the
						// colon at index 2.
						string s2 = DateTime.Now.ToString("HH:mm");
						this.host.DSpictureBoxcolon.Image = DS_Font.colon();
						this.host.DSpictureBox1.Image = DS_Font.TimerNumber(s2.Substring(0, 1));
						this.host.DSpictureBox2.Image = DS_Font.TimerNumber(s2.Substring(1, 1));
						this.host.DSpictureBox3.Image = DS_Font.TimerNumber(s2.Substring(3, 1));
						this.host.DSpictureBox4.Image = DS_Font.TimerNumber(s2.Substring(4, 1));
						this.host.DateLabel.Text = _s;
					}), new object[]
					{
						s
					});
				}
				catch
				{
				}
			}

			public void EnablePanelShow(bool b)
			{
				try
				{
					// Reveals the main panels together, then moves focus into the page host.
					this.host.Invoke(new Action<bool>(delegate(bool _b)
					{
						this.host.CamerapictureBox.Visible = _b;
						this.host.F12_str.Visible = _b;
						this.host.panel1.Visible = _b;
						this.host.panel4.Visible = _b;
						this.host.panel3.Visible = _b;
						this.host.panel2.Visible = _b;
						this.host.panel2.Focus();
					}), new object[]
					{
						b
					});
				}
				catch
				{
				}
			}

			public void EnableLOGOTimerShow(bool b)
			{
				try
				{
					// Reveals the logo, the digit clock and the date label together.
					this.host.Invoke(new Action<bool>(delegate(bool _b)
					{
						this.host.LOGOpictureBox.Visible = _b;
						this.host.Timerpanel.Visible = _b;
						this.host.DateLabel.Visible = _b;
					}), new object[]
					{
						b
					});
				}
				catch
				{
				}
			}

			private Form1 host;
		}

		/// <summary>
		/// GDI GetDeviceCaps indices; Do_ScreenShot passes VERTRES and DESKTOPVERTRES as literal
		/// numbers.
		/// </summary>
		public enum DeviceCap
		{
			VERTRES = 10,
			LOGPIXELSX = 0x58,
			LOGPIXELSY = 0x5A,
			DESKTOPVERTRES = 0x75
		}

		/// <summary>
		/// Menu renderer that uses the MyColors table below.
		/// </summary>
		private class MyRenderer : ToolStripProfessionalRenderer
		{
			public MyRenderer(Color _color) : base(new Form1.MyColors(_color))
			{
			}
		}

		/// <summary>
		/// Fixed menu colours: a translucent gray for the selected item and gray borders.
		/// </summary>
		private class MyColors : ProfessionalColorTable
		{
			private Color colorsystem;

			public MyColors(Color _color)
			{
				colorsystem = _color;
			}

			public override Color MenuItemSelected
			{
				get
				{
					return Color.FromArgb(88, 99, 99, 99);
				}
			}

			public override Color MenuBorder
			{
				get
				{
					return Color.Gray;
				}
			}

			public override Color MenuItemBorder
			{
				get
				{
					return Color.Gray;
				}
			}
		}
	}
}
