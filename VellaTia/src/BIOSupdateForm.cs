/*
 * Runs a firmware update for the board from this window: the image comes either from a download
 * that is unpacked into a local folder or from a file the user picks, and an external tool flashes
 * it. Processing() starts up to three background threads: a progress ticker, a downloader and an
 * updater. They share captured locals and the biosfile field, and the updater polls until the
 * downloader ends. ParseBiosfile() checks the image against the board tag held by form1 and asks
 * for confirmation. The tool's console output is streamed line by line into monitorshowview.
 * Run-key registry entries tie the flow to the next logon, and AutoRun() resumes it after a
 * reboot.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Resources;
using Microsoft.Win32;
using System.Globalization;
using System.Management;
using System.IO.Compression;
using System.Text;
using MiscLIB;
using CustomScrollBar;
using VellaTia.HardwareFeatures;

namespace VellaTia
{
/// <summary>
/// Borderless child form with a scrolling output panel on the left and a localized help column on
/// the right; Load must run before Processing or AutoRun, because it creates monitorshowview and
/// fills every message string.
/// </summary>
public class BIOSupdateForm : Form
{
    public bool Running = false;
    public MonitorShowView monitorshowview;

    /// <summary>
    /// Wraps HelpnoteRichTextBox; it is rebuilt on each language reload and paged by the Up and
    /// Down label clicks.
    /// </summary>
    MyStrings HelpStr;
    /// <summary>
    /// Hidden label whose font is set per culture; it is handed by reference to HelpStr.Add2
    /// together with a width.
    /// </summary>
    Label test_str;

    /// <summary>
    /// Four frames of the waiting animation, shown in turn while the download has not yet reported
    /// a size; Reload_MultiLanguage replaces them with the localized word plus zero to three dots.
    /// </summary>
    string[] connectstr = new string[] { "Connecting", "Connecting.", "Connecting..", "Connecting..." };

    string DownloadFrom_PopUpMsg;
    string DownloadBIOS_Msg;
    string CheckTool_Msg;
    string CannotCreateFolder_Msg;
    string DownloadCompleted_Msg;
    string UnzipFail_Msg;
    string DownloadUnsuccessful_Msg;
    string SelectBIOSfile_Msg;

    string BIOSUPDATE_Msg;
    string UpdatetoVersion_Msg;
    string BIOSBUILDDATE_Msg;
    string CommonSure_Msg;
    string Invalidfirmware_Msg;

    /// <summary>
    /// Path of the image to flash. The downloader writes it and the file dialog can replace it; it
    /// is read by ParseBiosfile and put on the update tool's command line.
    /// </summary>
    string biosfile = "";
    Form1 form1;
    /// <summary>
    /// Set only while the update tool process runs; Processing returns at once while it is true, so
    /// a second flash cannot start over a running one.
    /// </summary>
    bool BIOSUpdating = false;
    /// <summary>
    /// True when the user answered Yes to the download question; it decides whether the updater
    /// waits for the download or opens a file dialog.
    /// </summary>
    bool biosfromweb;
    /// <summary>
    /// One dialog instance reused for both questions: where to get the image, and the final
    /// confirmation with version and build date.
    /// </summary>
    MsgDialogForms UpdateSourceDialog;
    ShowInterface ob;
    /// <summary>
    /// Height by which the content panel exceeds the form; it is computed once in Load.
    /// </summary>
    int scrollrange;
    /// <summary>
    /// Pixels the panel moves per scroll unit, negative so that larger values raise the panel. With
    /// the designer sizes 677 and 344 the range is 333 and the step is -3.33, so a value of 100
    /// puts the panel top at -333.
    /// </summary>
    float scrollstep;
    ResourceManager rm;
    private IContainer components;
    private Label MainHelpLeftString;
    private TransparentPanelwithBackimage BIOSUpdatePanel;
    public Label BIOSUpdateLabel;
    private MyRichTextBox HelpnoteRichTextBox;
    public ScrollBarEx scrollBarEx9;
    private Label MainHelpRightString;
    private Label UpLabel;
    private Label DownLabel;

    public BIOSupdateForm(Form1 _form1, ShowInterface _ob)
    {
        this.InitializeComponent();

        UpdateSourceDialog = new MsgDialogForms("Download BIOS", this);
        UpdateSourceDialog.ContextString.Top = 26;
        BIOSUpdateLabel.Text = "";

        form1 = _form1;
        ob = _ob;

        // The label is added to the panel but kept invisible; it exists only to carry a font for
        // the help text layout.
        test_str = new Label();
        BIOSUpdatePanel.Controls.Add(test_str);
        test_str.Location = new Point(0, 0);
        test_str.Name = "test_str";
        test_str.AutoSize = true;
        test_str.TabIndex = 999;
        test_str.Text = "test_str";
        test_str.Visible = false;

        MainHelpLeftString.AutoSize = true;

        HelpStr = new MyStrings(HelpnoteRichTextBox);
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= 0x2000000;  // Turn on WS_EX_COMPOSITED
            return cp;
        }
    }
    /// <summary>
    /// Sets a control's text from rm and a Calibri font whose last argument, the GDI character set
    /// byte, depends on the culture name. rm must already be set by Reload_MultiLanguage. An
    /// unlisted culture assigns a null font, and font exceptions are swallowed, so the text still
    /// changes.
    /// </summary>
    void CtrlFontGDI(Control ctrl, string lang, float emSize, FontStyle style, string txt)
    {
        ctrl.Text = rm.GetString(txt);
        try
        {
            Font newFont = null;
            if (lang == "en-US")
            {
                newFont = new Font("Calibri", emSize, style, GraphicsUnit.Point, 0);
            }
            else if (lang == "zh-TW")
            {
                newFont = new Font("Calibri", emSize, style, GraphicsUnit.Point, 136);
            }
            else if (lang == "zh-CN")
            {
                newFont = new Font("Calibri", emSize, style, GraphicsUnit.Point, 136);
            }
            else if (lang == "ja-JP")
            {
                newFont = new Font("Calibri", emSize, style, GraphicsUnit.Point, 128);
            }
            else if (lang == "ko-KR")
            {
                newFont = new Font("Calibri", emSize, style, GraphicsUnit.Point, 129);
            }
            ctrl.Font = newFont;
        }
        catch
        {
        }
    }
    /// <summary>
    /// Rebuilds every language-dependent piece from the given resources and the current UI culture:
    /// the help pane, the two shortcut labels, the dialog buttons and all cached message strings.
    /// Call it again after the culture changes.
    /// </summary>
    public void Reload_MultiLanguage(ResourceManager _rm)
    {
        string pCultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();

        rm = _rm;
        // Defaults used when the culture matches none of the five names below; in that case
        // test_str also keeps its previous font.
        int codepage = 28591;
        int txtwidth = 180;

        HelpStr.Clear();
        HelpStr.Strings.Clear();
        if (pCultureName == "en-US")
        {
            codepage = 28591;
            txtwidth = 192;
            test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
    	}
        else if (pCultureName == "zh-TW")
        {
            codepage = 950;
            txtwidth = 177;
            test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
        }
        else if (pCultureName == "zh-CN")
        {
            codepage = 936;
            txtwidth = 177;
            test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
        }
        else if (pCultureName == "ja-JP")
        {
            codepage = 932;
            txtwidth = 177;
            test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
        }
        else if (pCultureName == "ko-KR")
        {
            codepage = 949;
            txtwidth = 177;
            test_str.Font = new Font("Calibri", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
        }
        // Each help paragraph is followed by a single-space line, which spaces out the three
        // paragraphs; Show must come after all the adds.
        HelpStr.Add2(rm.GetString("BIOSUPDATE_Help1"), codepage, ref test_str, txtwidth, "  ");
        HelpStr.Add(" ");
        HelpStr.Add2(rm.GetString("BIOSUPDATE_Help2"), codepage, ref test_str, txtwidth, "  ");
        HelpStr.Add(" ");
        HelpStr.Add2(rm.GetString("BIOSUPDATE_Help3"), codepage, ref test_str, txtwidth, "  ");
        HelpStr.Add(" ");
        HelpStr.Show();

        if (pCultureName == "en-US")
        {
            Font newFont = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            MainHelpLeftString.Font = newFont;
            MainHelpRightString.Font = newFont;
        }
        else if (pCultureName == "zh-TW")
        {
            Font newFont = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            MainHelpLeftString.Font = newFont;
            MainHelpRightString.Font = newFont;
        }
        else if (pCultureName == "zh-CN")
        {
            Font newFont = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            MainHelpLeftString.Font = newFont;
            MainHelpRightString.Font = newFont;

        }
        else if (pCultureName == "ja-JP")
        {
            Font newFont = new Font("Calibri", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            MainHelpLeftString.Font = newFont;
            MainHelpRightString.Font = newFont;

        }
        else if (pCultureName == "ko-KR")
        {
            Font newFont = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            MainHelpLeftString.Font = newFont;
            MainHelpRightString.Font = newFont;

        }
        // Lines are built in the order P, C, M, T, V, L, B. With neither feature flag set the
        // label has five lines, C through B, and the last line gets no trailing line break.
        MainHelpLeftString.Text = "";
        if (HardwareFeatures.FeaturePreSetting.OCSupport == true) {
            MainHelpLeftString.Text = string.Format("Alt+P: {0}\r\n", rm.GetString("Main_Profile"));
        }
            MainHelpLeftString.Text += string.Format("Alt+C: CPU\r\nAlt+M: {0}\r\nAlt+T: {1}\r\nAlt+V: {2}\r\n", 
            rm.GetString("Main_Memory"), 
            rm.GetString("Main_Thermal"), 
            rm.GetString("Main_Voltage"));

        if (HardwareFeatures.FeaturePreSetting.LightingSupport == true)
        {
            MainHelpLeftString.Text += string.Format("Alt+L: {0}\r\n", rm.GetString("Main_Luminous"));
        }
        MainHelpLeftString.Text += string.Format("Alt+B: {0}",
            rm.GetString("Main_BIOSUPDATE")
            );

        MainHelpRightString.Text = string.Format("{0}\r\n{1}",
            rm.GetString("Main_TabMove"),
            rm.GetString("Main_SpaceSelect")
            );

        DownloadFrom_PopUpMsg = rm.GetString("BIOSUPDATE_DownloadFrom");
        DownloadBIOS_Msg = rm.GetString("BIOSUPDATE_DownloadBIOS");
        
        UpdateSourceDialog.Yes_button.Text = rm.GetString("Common_Yes");
        UpdateSourceDialog.No_button.Text = rm.GetString("Common_No");

        CheckTool_Msg = rm.GetString("BIOSUPDATE_CheckTool");
        CannotCreateFolder_Msg = rm.GetString("BIOSUPDATE_CannotCreateFolder");
        // The dot frames are derived from the localized base. For example, a base of "Connecting"
        // gives frames with zero, one, two and three trailing dots.
        connectstr[0] = rm.GetString("BIOSUPDATE_Connecting");
        connectstr[1] = connectstr[0] + ".";
        connectstr[2] = connectstr[1] + ".";
        connectstr[3] = connectstr[2] + ".";
        DownloadCompleted_Msg = rm.GetString("BIOSUPDATE_DownloadCompleted");
        UnzipFail_Msg = rm.GetString("BIOSUPDATE_UnzipFail");
        DownloadUnsuccessful_Msg = rm.GetString("BIOSUPDATE_DownloadUnsuccessful");
        SelectBIOSfile_Msg = rm.GetString("BIOSUPDATE_SelectBIOSfile");

        BIOSUPDATE_Msg = rm.GetString("Main_BIOSUPDATE");
        UpdatetoVersion_Msg = rm.GetString("BIOSUPDATE_UpdatetoVersion");
        BIOSBUILDDATE_Msg = rm.GetString("Main_BIOSBUILDDATE");
        CommonSure_Msg = rm.GetString("Common_Sure");
        Invalidfirmware_Msg = rm.GetString("BIOSUPDATE_Invalidfirmware");
    }
    //-------------------------------------------------------------
    private void Button4Form_Load(object sender, EventArgs e)
    {
        // Custom painting and double buffering, combined with the composited style from
        // CreateParams, keep the transparent panels from flickering as text is redrawn.
        this.SetStyle(ControlStyles.UserPaint, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        this.BackColor = Color.Transparent;

        // Uses the form's own height at load time, so later resizing leaves the scroll step
        // unchanged.
        scrollrange = BIOSUpdatePanel.Height - this.Height;
        scrollstep = -scrollrange / 100F;

        // The resource manager is released right after the reload; the strings it returned have
        // already been copied into fields.
        ResourceManager _rm = new ResourceManager("VellaTia.Language", Assembly.GetExecutingAssembly());
        Reload_MultiLanguage(_rm);
        _rm.ReleaseAllResources();
        // Created last, because every output path in Processing and AutoRun writes through it.
        monitorshowview = new MonitorShowView(this);
    }
    //-------------------------------------
    public void Processing()
    {
        // Re-entry guard: only the update phase sets BIOSUpdating, so a download still in progress
        // does not block a new call.
        if (BIOSUpdating == true)
            return;

        form1.formselect = -1;
        UpdateSourceDialog.Text = DownloadBIOS_Msg;
        UpdateSourceDialog.StartPosition = FormStartPosition.Manual;
        UpdateSourceDialog.Width = 420;
        UpdateSourceDialog.Height = 160;
        UpdateSourceDialog.ContextString.AutoSize = true;
        UpdateSourceDialog.Yes_button.TabIndex = 1;
        UpdateSourceDialog.No_button.TabIndex = 2;
        UpdateSourceDialog.ContextString.Text = DownloadFrom_PopUpMsg;
        UpdateSourceDialog.DisplayCenter(form1);
        
        // Cancel stops everything; any other answer than Yes selects a local file.
        if (UpdateSourceDialog.YesNoCancel == MsgDialogForms.AnsResult.Cancel) return;
        if (UpdateSourceDialog.YesNoCancel == MsgDialogForms.AnsResult.Yes)
            biosfromweb = true;
        else
            biosfromweb = false;

        monitorshowview.Clear();
        string SUMpath = Application.StartupPath + @"\SUMmonitor.exe";

        // With SUM version 0, the monitor tool must sit beside the executable, because its path is
        // later written to the Run key. Other versions skip this check.
        if ((FeaturePreSetting.SumVersion == 0) && (!File.Exists(SUMpath))) {
            monitorshowview.AppendText(CheckTool_Msg);
            return;
        }

        Thread BIOSdownloadmonitorthread = null; 
        Thread BIOSdownloadthread = null;

        // These flags are written by the download thread and read by the update thread only after
        // that thread has ended.
        bool downloadOK = false;
        bool unzipok = false;
        if (biosfromweb)
        {
            try
            {
                // The relative path resolves against the current working directory, not the
                // executable folder.
                if (!Directory.Exists(".\\download"))
                    Directory.CreateDirectory(".\\download");
            }
            catch
            {
                monitorshowview.AppendText(CannotCreateFolder_Msg);
                return;
            }

            
            MyWebRequest req = new MyWebRequest();
            // Ticker thread: every 500 ms it overwrites the last output line, either with the
            // percentage and file name once the size header is known, or with the next connecting
            // frame.
            BIOSdownloadmonitorthread = new Thread(new ParameterizedThreadStart((obj) =>
            {
                int pi = 0; 
                while (true)
                {
                    if ((req != null) && (req.HeadLength > 0) && !String.IsNullOrEmpty(req.FileName))
                    {
                        monitorshowview.DisplayLastLine(string.Format("{0} {1}% / {2}", DownloadBIOS_Msg, req.downloadbytes / req.HeadLength, req.FileName));
                    }
                    else
                    {
                        monitorshowview.DisplayLastLine(connectstr[pi]);
                        // Cycles through the frames. For example, after frame 3, (3+1) % 4 gives
                        // frame 0.
                        pi = (pi + 1) % connectstr.Length;
                    }
                    Thread.Sleep(500);
                }
            })); BIOSdownloadmonitorthread.SetApartmentState(ApartmentState.STA);
            BIOSdownloadmonitorthread.IsBackground = true;
            BIOSdownloadmonitorthread.Start();

            // Download thread. It looks up the image URL for the board name shown in form1, reads
            // the file size into the download folder, downloads the file and then extracts the one
            // matching archive entry. Any extraction exception leaves unzipok false.
            BIOSdownloadthread = new Thread(new ParameterizedThreadStart((obj) =>
            {
                bool webparse = false;
                long filesize = 0;

                // Timeouts are in milliseconds: 20 s for the page and the size query, and 30 s for
                // the download.
                webparse = req.ExtractWebPageInfo("https://www.eldeto.example/support/bios", 20000, form1.MB_str.Text);

                if (webparse)
                {
                    filesize = req.GetFileInfo(req.BIOSURL, 20000, ".\\download");

                    if ((req != null) && (filesize > 0) && !String.IsNullOrEmpty(req.FileName))
                    {
                        downloadOK = req.DownloadFile(req.BIOSURL, 30000);
                        if (downloadOK)
                        {
                            try
                            {
                                // The expected entry name comes from the archive name: text before
                                // ".ZIP", upper-cased, with underscores turned into dots. For
                                // example, "abc_123.zip" gives "ABC.123". If ".ZIP" is absent or
                                // sits at position 0, biosfile keeps its previous value.
                                string fn_upper = Path.GetFileName(req.FileName).ToUpper();
                                int loc = 0;
                                loc = fn_upper.IndexOf(".ZIP");
                                if (loc > 0)
                                {
                                    biosfile = fn_upper.Substring(0, loc).Replace('_', '.');
                                }
                                using (var archive = ZipFile.OpenRead(req.FileName))
                                {
                                    string path;
                                    foreach (ZipArchiveEntry entry in archive.Entries)
                                    {
                                         // The comparison is exact and case-sensitive against the
                                         // upper-cased name, and only the first entry that passes
                                         // the folder check is extracted.
                                         if ( entry.Name == biosfile )
                                         {
                                             // Skips entries whose path would resolve outside the
                                             // download folder.
                                             if (!IsInsideFolder(".\\download", entry.FullName))
                                             {
                                                 continue;
                                             }
                                             // biosfile now becomes the extracted path, which is
                                             // what the updater later flashes.
                                             biosfile = Path.Combine(".\\download", entry.FullName);   
                                             path = Path.GetDirectoryName(biosfile );
                                             if (!Directory.Exists(path))
                                             {
                                                 Directory.CreateDirectory(path);
                                             }

                                             entry.ExtractToFile(biosfile, true);
                                             unzipok = true;
                                             break;
                                         }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // Stops the ticker before writing the final status, so the status line is not
                // overwritten by the next tick.
                if (BIOSdownloadmonitorthread != null)
                    BIOSdownloadmonitorthread.Abort();

                if (downloadOK)
                {
                    if (unzipok == true)
                        monitorshowview.DisplayLastLine(string.Format("{0} {1}.", req.FileName, DownloadCompleted_Msg));
                    else
                        monitorshowview.DisplayLastLine(string.Format("{0} {1}.", req.FileName, UnzipFail_Msg));
                }
                else
                    monitorshowview.DisplayLastLine(DownloadUnsuccessful_Msg);
            }));
            BIOSdownloadthread.SetApartmentState(ApartmentState.STA);
            BIOSdownloadthread.IsBackground = true;
            BIOSdownloadthread.Start();
        }

        // Update thread. It waits for any download, gets or confirms the image, registers helpers
        // in the Run key, runs the update tool while streaming its output, and acts on the exit
        // code.
        Thread BIOSupdatethread = new Thread(new ParameterizedThreadStart((obj) =>
        {
            if (BIOSdownloadthread != null)
            {
                // Polls once a second instead of joining, so the flags are read only after the
                // downloader has set them.
                while (BIOSdownloadthread.IsAlive)
                {
                    Thread.Sleep(1000);
                }
            }
            if (biosfromweb)
            {
                if ((downloadOK == false) || (unzipok == false))
                {                    
                    return;
                }
            }


            // Stays Cancel on the web path, which is why the check below also accepts biosfromweb.
            DialogResult pResult = DialogResult.Cancel;
            if (biosfromweb == false)
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Filter = "All files (*.*)|*.*";
                    dlg.RestoreDirectory = true;
                    dlg.Title = SelectBIOSfile_Msg;
                    pResult = dlg.ShowDialog();
                    if (pResult == DialogResult.OK)
                        biosfile = dlg.FileName;
                }
            }
            if ((pResult == DialogResult.OK) || (biosfromweb == true))
            {
                // Stops when the image does not match the board or the user declines the
                // confirmation.
                if (!ParseBiosfile()) return;

                // Registers the monitor under HKLM Run, creating the key if needed; registry
                // failures are ignored and the key is closed in every case.
                if (FeaturePreSetting.SumVersion == 0)
                {
                    RegistryKey s_RegKey = null;
                    try
                    {
                        s_RegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                        if (s_RegKey == null)
                        {
                            s_RegKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                        }
                        if (s_RegKey != null)
                        {
                            s_RegKey.SetValue("SUMmonitor", SUMpath);
                        }

                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (s_RegKey != null)
                        {
                            s_RegKey.Close();
                        }
                    }
                }

                // Any leftover batch file in the tool folder is deleted; a failed delete is
                // ignored.
                string sumbatch = Application.StartupPath + @"\sum\sum_batch_file.bat";

                try
                {
                    if (File.Exists(sumbatch))
                    {
                        File.Delete(@sumbatch);
                    }
                }
                catch
                {
                }

                if (FeaturePreSetting.SumVersion == 0)
                {
                    sumbatch = Application.StartupPath + @"\sum\sum.exe";
                }
                else
                {
                    sumbatch = Application.StartupPath + @"\sum\sum200\sum.exe";
                }

                ProcessStartInfo sp = new ProcessStartInfo(sumbatch);
                // The path is wrapped in quotes so a folder with spaces stays one argument.
                sp.Arguments = "-c UpdateBios --file \"" + @biosfile + "\" --reboot";

                using (Process cmd = new Process())
                {
                    BIOSUpdating = true;
                    cmd.StartInfo = sp;
                    cmd.StartInfo.UseShellExecute = false;
                    cmd.StartInfo.RedirectStandardOutput = true;

                    cmd.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    cmd.StartInfo.CreateNoWindow = true;
                    cmd.StartInfo.Verb = "runas";

                    cmd.Start();

                    // linechar holds the current line. Because lines wrap at 76, it never reaches
                    // its 255 limit.
                    char[] readchars = new char[255];
                    int totallength = 0;
                    Task<int> ito = null;
                    char[] linechar = new char[255];

                    // Read loop: one pending ReadAsync for up to 255 characters, checked every 100
                    // ms. The loop ends when a read has completed with zero characters, which
                    // means the output stream is closed.
                    while (true)
                    {
                        if (ito == null)
                        {
                            ito = cmd.StandardOutput.ReadAsync(readchars, 0, readchars.Length);                        
                        }
                        ito.Wait(100);
                        if (ito.IsCompleted && (ito.Result > 0))
                        {
                            for (int pi = 0; pi < ito.Result; pi++)
                            {
                                // A carriage return overwrites the last displayed line with the
                                // buffered text and starts a new one, so the tool's progress lines
                                // redraw in place.
                                if (readchars[pi] == '\r')
                                {
                                    if (totallength > 0)
                                    {
                                        monitorshowview.DisplayLastLine(new string(linechar, 0, totallength));
                                    }
                                    totallength = 0;
                                }
                                else if (readchars[pi] == '\n')
                                {
                                    monitorshowview.AppendText("\n");
                                }
                                else
                                {
                                    // Wraps long output. For example, 80 characters with no CR
                                    // show the first 76 on their own line, and the last 4 wait for
                                    // the next CR or wrap.
                                    linechar[totallength++] = readchars[pi];

                                    if (totallength >= 76)
                                    {
                                        monitorshowview.DisplayLastLine(new string(linechar, 0, totallength));
                                        monitorshowview.AppendText("\n");
                                        totallength = 0;
                                    }
                                }
                            }

                            // Clearing the task makes the next pass issue a fresh read into the
                            // same buffer, after every character of this one has been copied out.
                            ito = null;
                        }
                        else
                        {
                            // Reached either while the read is still pending or when it returned
                            // 0. Only the completed case ends the loop; otherwise the same task is
                            // waited on again.
                            Thread.Sleep(500);
                            if (ito.IsCompleted)
                            {
                                break;
                            }
                        }

                    }
                    cmd.WaitForExit();

                    BIOSUpdating = false;

                    // Version 200 acts only on exit code 254; the other versions treat 0 as
                    // success and any other code as failure.
                    if (FeaturePreSetting.SumVersion == 200)
                    {
                        if (cmd.ExitCode == 254)
                        {
                            //提供WinPE重開機治具
                            string WinPEautobioscmd = "\"" + Application.ExecutablePath + "\" UpdateBios \"" + biosfile + "\"";
                            // Stores a Run command that starts this executable with UpdateBios and
                            // the image path, so the update resumes through AutoRun after the
                            // reboot.
                            RegistryKey WinPEreg = null;
                            try
                            {
                                WinPEreg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                                if (WinPEreg == null)
                                {
                                    WinPEreg = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                                }
                                if (WinPEreg != null)
                                {
                                    WinPEreg.SetValue("SOB", WinPEautobioscmd);
                                }

                            }
                            catch
                            {
                            }

                            finally
                            {
                                if (WinPEreg != null)
                                {
                                    WinPEreg.Close();
                                }
                            }


                            // Forces an immediate restart. It tries the system-folder shutdown
                            // first and then the bare name through PATH; if both fail, nothing is
                            // reported.
                            string systemfile = "shutdown";
                            string systemfileargs = "-f -r -t 0";
                            string systemfilepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
                            bool systemreboot = false;
                            Thread.Sleep(2000);
                            try
                            {
                                System.Diagnostics.Process.Start(systemfilepath + "\\" + systemfile, systemfileargs);
                                systemreboot = true;
                            }
                            catch
                            {
                            }
                            if (systemreboot == false)
                            {
                                try
                                {
                                    System.Diagnostics.Process.Start(@systemfile, systemfileargs);
                                    systemreboot = true;
                                }
                                catch
                                {
                                }
                            }
                       }

                    }
                    else
                    {
                        // On success the application exits; on failure the monitor Run entry added
                        // earlier is removed, so it does not start at the next logon.
                        if (cmd.ExitCode == 0)
                        {
                            ob.ApplicationExit();
                        }
                        else
                        {
                            RegistryKey key = null;
                            try
                            {
                                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                                if (key != null)
                                {
                                    key.DeleteValue("SUMmonitor", false);
                                }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (key != null)
                                {
                                    key.Close();
                                }
                            }
                        }
                    }
                }
            }
        }));
        BIOSupdatethread.SetApartmentState(ApartmentState.STA);
        BIOSupdatethread.IsBackground = true;
        BIOSupdatethread.Start();

    }
    //-------------------------------------------------------------
    public void AutoRun(string biosfile)
    {
        // Resume path after a reboot. It always uses the version 200 tool and clears the "SOB" Run
        // entry before flashing, so the restart does not trigger the update again. monitorshowview
        // must already exist.
        string sumbatch = Application.StartupPath + @"\sum\sum200\sum.exe";

        ProcessStartInfo sp = new ProcessStartInfo(sumbatch);
        sp.Arguments = "-c UpdateBios --file \"" + @biosfile + "\" --reboot";

        RegistryKey key = null;
        try
        {
            key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            if (key != null)
            {
                key.DeleteValue("SOB", false);
            }
        }
        catch
        {
        }

        finally
        {
            if (key != null)
            {
                key.Close();
            }
        }

        // Same streaming loop as in Processing, but it runs on the caller's thread and blocks it
        // until the tool exits.
        using (Process cmd = new Process())
        {
            BIOSUpdating = true;
            cmd.StartInfo = sp;
            cmd.StartInfo.UseShellExecute = false;
            cmd.StartInfo.RedirectStandardOutput = true;

            cmd.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            cmd.StartInfo.CreateNoWindow = true;
            cmd.StartInfo.Verb = "runas";

            cmd.Start();

            char[] readchars = new char[255];
            int totallength = 0;
            Task<int> ito = null;
            char[] linechar = new char[255];

            while (true)
            {
                if (ito == null)
                {
                    ito = cmd.StandardOutput.ReadAsync(readchars, 0, readchars.Length);
                }
                ito.Wait(100);
                if (ito.IsCompleted && (ito.Result > 0))
                {
                    for (int pi = 0; pi < ito.Result; pi++)
                    {
                        if (readchars[pi] == '\r')
                        {
                            if (totallength > 0)
                            {
                                monitorshowview.DisplayLastLine(new string(linechar, 0, totallength));
                            }
                            totallength = 0;
                        }
                        else if (readchars[pi] == '\n')
                        {
                            monitorshowview.AppendText("\n");
                        }
                        else
                        {
                            linechar[totallength++] = readchars[pi];

                            if (totallength >= 76)
                            {
                                monitorshowview.DisplayLastLine(new string(linechar, 0, totallength));
                                monitorshowview.AppendText("\n");
                                totallength = 0;
                            }
                        }
                    }

                    ito = null;
                }
                else
                {
                    Thread.Sleep(500);
                    if (ito.IsCompleted)
                    {
                        break;
                    }
                }

            }
            cmd.WaitForExit();

            BIOSUpdating = false;

            // Only a zero exit code closes the application; any other code leaves the window open
            // with the tool output visible.
            if (cmd.ExitCode == 0)
            {
                ob.ApplicationExit();
            }
        }



    }
    //-------------------------------------------------------------
    private static bool IsInsideFolder(string baseFolder, string relativePath)
    {
        // The separator is appended so that a sibling folder sharing the prefix, such as
        // "download2", cannot pass.
        string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string target = Path.GetFullPath(Path.Combine(baseFolder, relativePath));
        // For example, "..\x.bin" under ".\download" resolves to the parent folder and fails the
        // prefix test. Case is ignored, as Windows paths are.
        return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }
    //-------------------------------------------------------------
    bool ParseBiosfile()
    {
        // Returns true only when a "$FID" block with length 4 carries the board's tag and the user
        // then answers Yes.
        bool contireload = false;
        UInt32 id_length = 0;
        UInt32 id_tag = 0;
        string bver;
        int byear = 0;
        int bmonth = 0;
        int bday = 0;
        // Reads one MiB starting at the 15 MiB offset. If the file is shorter, the unread part of
        // the buffer stays zero.
        byte[] buffer = new byte[1024 * 1024]; //1M
        using (FileStream fs = File.OpenRead(biosfile))
        {
            fs.Seek((15*1024*1024), SeekOrigin.Begin);
            fs.Read(buffer, 0, buffer.Length);
        }

        // Stops at the first "$FID" whose length byte is 4; blocks with any other length are
        // passed over.
        for (int pi = 0; pi < buffer.Length - 4; pi++)
        {
            if ((buffer[pi] == '$') &&
                (buffer[pi+1] == 'F') && 
                (buffer[pi+2] == 'I') && 
                (buffer[pi+3] == 'D') )
            {
                id_length = buffer[pi + 4];

                if (id_length == 4)
                {
                    // The tag is four ASCII characters at offset 8; they must be hexadecimal
                    // digits for Parse to succeed.
                    string value = Encoding.UTF8.GetString(buffer, pi + 8, 4);
                    id_tag = UInt32.Parse(value, NumberStyles.HexNumber);
                    if (form1.MBBiosTag == id_tag)
                    {
                        // Version text: a three-digit number at offset 38, a dot, then three
                        // characters at offset 41 with NULs removed. For example, "005" and
                        // "2\0\0" give "5.2".
                        bver = string.Format("{0}.{1}", 
                            int.Parse(Encoding.UTF8.GetString(buffer, pi + 38, 3)),
                            Encoding.UTF8.GetString(buffer, pi + 41, 3).Replace("\0", string.Empty));
                        // The year is stored low byte first. For example, bytes 0x10 and 0x02 give
                        // 16 + 2*256 = 528.
                        byear = buffer[pi + 44] + (buffer[pi + 45]*0x100);
                        bmonth = buffer[pi + 46];
                        bday = buffer[pi + 47];

                        UpdateSourceDialog.Text = BIOSUPDATE_Msg;
                        UpdateSourceDialog.Height = 200;
                        UpdateSourceDialog.ContextString.Top = 26;
                        UpdateSourceDialog.ContextString.Text = UpdatetoVersion_Msg + " " + bver + "\r\n" +
                             string.Format("{0} {1:00}/{2:00}/{3}, {4}?", BIOSBUILDDATE_Msg, bmonth, bday, byear, CommonSure_Msg);
                        UpdateSourceDialog.DisplayCenter(form1);
                        
                        if (UpdateSourceDialog.YesNoCancel != MsgDialogForms.AnsResult.Yes)
                        {
                            contireload = false;
                            break;
                        }
                        contireload = true;
                        break;
                    }
                    else
                    {
                        // A tag that differs from the board's is rejected without asking.
                        monitorshowview.DisplayLastLine(Invalidfirmware_Msg);

                        contireload = false;
                        break;
                    }
                }
            }
        }
        // Also reached when no block was found; a tag parsed as 0 is reported here too.
        if (id_tag == 0)
        {
            monitorshowview.DisplayLastLine(Invalidfirmware_Msg);
        }
        return contireload;
    }
    //-------------------------------------------------------------
    private void scrollBarEx9_Scroll(object sender, ScrollEventArgs e)
    {
        // Moves the panel rather than scrolling it, using the step worked out in Load.
        BIOSUpdatePanel.Top = (int)(scrollstep * scrollBarEx9.Value);

    }

    /// <summary>
    /// Each wheel notch moves one large change. The scroll bar is hidden by default, so wheel
    /// events do nothing until something shows it.
    /// </summary>
    private void scrollBarEx9_MouseWheel(object sender, MouseEventArgs e)
    {
        if (scrollBarEx9.Visible)
        {
            if (e.Delta > 0)
                scrollBarEx9.Value -= scrollBarEx9.LargeChange;
            else
                scrollBarEx9.Value += scrollBarEx9.LargeChange;

            BIOSUpdatePanel.Top = (int)(scrollstep * scrollBarEx9.Value);
        }
    }

    private void HelpStr_Up_Click(object sender, EventArgs e)
    {
        HelpStr.Up();
    }

    private void HelpStr_Down_Click(object sender, EventArgs e)
    {
        HelpStr.Down();
    }
    //-------------------------------------------------------------
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer's component container before the base form.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: a 790 by 344 borderless window with the output panel at x 0, the scroll bar
    /// at 564, and the help pane with its transparent Up and Down click strips from 591 rightward.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.MainHelpLeftString = new System.Windows.Forms.Label();
        this.BIOSUpdatePanel = new MiscLIB.TransparentPanelwithBackimage();
        this.BIOSUpdateLabel = new System.Windows.Forms.Label();
        this.HelpnoteRichTextBox = new MiscLIB.MyRichTextBox();
        this.scrollBarEx9 = new CustomScrollBar.ScrollBarEx();
        this.MainHelpRightString = new System.Windows.Forms.Label();
        this.UpLabel = new System.Windows.Forms.Label();
        this.DownLabel = new System.Windows.Forms.Label();
        this.BIOSUpdatePanel.SuspendLayout();
        this.SuspendLayout();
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
        // BIOSUpdatePanel
        // 
        this.BIOSUpdatePanel.BackColor = System.Drawing.Color.Transparent;
        this.BIOSUpdatePanel.Controls.Add(this.BIOSUpdateLabel);
        this.BIOSUpdatePanel.ForeColor = System.Drawing.Color.White;
        this.BIOSUpdatePanel.Location = new System.Drawing.Point(0, 4);
        this.BIOSUpdatePanel.Margin = new System.Windows.Forms.Padding(0);
        this.BIOSUpdatePanel.Name = "BIOSUpdatePanel";
        this.BIOSUpdatePanel.Size = new System.Drawing.Size(562, 677);
        this.BIOSUpdatePanel.TabIndex = 187;
        // 
        // BIOSUpdateLabel
        // 
        this.BIOSUpdateLabel.AutoSize = true;
        this.BIOSUpdateLabel.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.BIOSUpdateLabel.ForeColor = System.Drawing.Color.White;
        this.BIOSUpdateLabel.Location = new System.Drawing.Point(4, 0);
        this.BIOSUpdateLabel.Margin = new System.Windows.Forms.Padding(0);
        this.BIOSUpdateLabel.Name = "BIOSUpdateLabel";
        this.BIOSUpdateLabel.Size = new System.Drawing.Size(546, 72);
        this.BIOSUpdateLabel.TabIndex = 0;
        this.BIOSUpdateLabel.Text = "Eldeto Update Manager (for UEFI BIOS) 1.6.1 (2016/06/24) (x86_64)01234567890" +
    "\r\nCopyright(C)2016 Northwind Systems, Inc. All rights reserved\r\n\r\nReading BIOS" +
    " flash ..................... (0%)\r\n";
        // 
        // HelpnoteRichTextBox
        // 
        this.HelpnoteRichTextBox.BackColor = System.Drawing.Color.Transparent;
        this.HelpnoteRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.HelpnoteRichTextBox.CausesValidation = false;
        this.HelpnoteRichTextBox.Cursor = System.Windows.Forms.Cursors.Default;
        this.HelpnoteRichTextBox.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.HelpnoteRichTextBox.ForeColor = System.Drawing.Color.White;
        this.HelpnoteRichTextBox.Location = new System.Drawing.Point(591, 32);
        this.HelpnoteRichTextBox.Name = "HelpnoteRichTextBox";
        this.HelpnoteRichTextBox.ReadOnly = true;
        this.HelpnoteRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
        this.HelpnoteRichTextBox.Size = new System.Drawing.Size(195, 178);
        this.HelpnoteRichTextBox.TabIndex = 188;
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
        this.scrollBarEx9.TabIndex = 279;
        this.scrollBarEx9.TabStop = false;
        this.scrollBarEx9.Visible = false;
        this.scrollBarEx9.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBarEx9_Scroll);
        this.scrollBarEx9.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.scrollBarEx9_MouseWheel);
        // 
        // MainHelpRightString
        // 
        this.MainHelpRightString.BackColor = System.Drawing.Color.Transparent;
        this.MainHelpRightString.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.MainHelpRightString.ForeColor = System.Drawing.Color.White;
        this.MainHelpRightString.Location = new System.Drawing.Point(708, 237);
        this.MainHelpRightString.Name = "MainHelpRightString";
        this.MainHelpRightString.Size = new System.Drawing.Size(82, 98);
        this.MainHelpRightString.TabIndex = 280;
        // 
        // UpLabel
        // 
        this.UpLabel.BackColor = System.Drawing.Color.Transparent;
        this.UpLabel.ForeColor = System.Drawing.Color.Transparent;
        this.UpLabel.Location = new System.Drawing.Point(592, 4);
        this.UpLabel.Margin = new System.Windows.Forms.Padding(0);
        this.UpLabel.Name = "UpLabel";
        this.UpLabel.Size = new System.Drawing.Size(195, 24);
        this.UpLabel.TabIndex = 281;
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
        this.DownLabel.TabIndex = 282;
        this.DownLabel.Click += new System.EventHandler(this.HelpStr_Down_Click);
        // 
        // BIOSupdateForm
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = System.Drawing.Color.Black;
        this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.ClientSize = new System.Drawing.Size(790, 344);
        this.Controls.Add(this.DownLabel);
        this.Controls.Add(this.UpLabel);
        this.Controls.Add(this.MainHelpRightString);
        this.Controls.Add(this.scrollBarEx9);
        this.Controls.Add(this.HelpnoteRichTextBox);
        this.Controls.Add(this.BIOSUpdatePanel);
        this.Controls.Add(this.MainHelpLeftString);
        this.DoubleBuffered = true;
        this.ForeColor = System.Drawing.Color.White;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "BIOSupdateForm";
        this.Load += new System.EventHandler(this.Button4Form_Load);
        this.BIOSUpdatePanel.ResumeLayout(false);
        this.BIOSUpdatePanel.PerformLayout();
        this.ResumeLayout(false);

    }
}
}
