/*
 * Updates the board's BIOS by running an external flashing tool and showing its console output
 * live on the page. On load, the page can ask whether to fetch the image from the web. If so, a
 * download thread fetches and unzips it while a monitor thread animates progress; otherwise the
 * user picks a file. An update thread then checks the image's embedded tag against the board,
 * pauses the IPMI monitor, runs the tool, and, for some exit codes, writes a Run registry entry
 * and shuts down or restarts the machine. AutoRun flashes the file named in App.mArgs, matching
 * the arguments that Run entry passes. Worker threads touch the UI only through the Dispatcher
 * helpers and share biosfile, BIOSUpdating and FlashAgain.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Text;
using System.Collections.Specialized;
using VellaTia.IPMI;
using VellaTia.HardwareFeatures;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;

using System.IO;
using System.IO.Compression;

namespace VellaTia
{
    public partial class BIOSUpdatePage : Page, MyPage
    {
        /// <summary>
        /// Set by the constructor to the most recently created page, so page() returns that
        /// instance rather than necessarily this one.
        /// </summary>
        public static BIOSUpdatePage biosupdatepage = null;

        /// <summary>
        /// True while the flashing tool runs. Page_Loaded returns at once while it is set, so
        /// showing the page again mid-flash cannot start a second run. It is set before each tool
        /// start and cleared after the tool exits or fails to start.
        /// </summary>
        public bool BIOSUpdating = false;

        /// <summary>
        /// Rebuilt on every Reload_MultiLanguage call and placed into the main window's help
        /// viewer, so the help text follows the current language.
        /// </summary>
        private TextBlock HelpNoteStr;
        /// <summary>
        /// Holds whichever dialog was shown last. Page_Loaded uses it for the source question and
        /// ParseBiosfile for the version confirmation; only YesNoCancel is read back.
        /// </summary>
        private MsgDialog UpdateSourceDialog;

        /// <summary>
        /// These localized strings stay unset until Reload_MultiLanguage runs. AutoRun loads only
        /// the three it needs itself, because it does not go through Page_Loaded.
        /// </summary>
        private string LANG_Yes;
        private string LANG_No;
        private string LANG_OK;
        private string DownloadFrom_PopUpMsg;
        private string DownloadBIOS_Msg;
        private string CheckTool_Msg;
        /// <summary>
        /// Four animation frames cycled by the download monitor while no file name is known yet.
        /// Reload_MultiLanguage replaces them with the localized word plus zero to three dots.
        /// </summary>
        private string[] connectstr = { "Connecting", "Connecting.", "Connecting..", "Connecting..." };
        private string CannotCreateFolder_Msg;
        private string DownloadCompleted_Msg;
        private string UnzipFail_Msg;
        private string DownloadUnsuccessful_Msg;

        private string SelectBIOSfile_Msg;
        private string BIOSUPDATE_Msg;
        private string UpdatetoVersion_Msg;
        private string BIOSBUILDDATE_Msg;
        private string CommonSure_Msg;
        private string Invalidfirmware_Msg;

        /// <summary>
        /// Shown before the machine is powered off on boards that have the NeedManualPowerON
        /// feature.
        /// </summary>
        private string NeedManualPowerON_Msg;

        
        /// <summary>
        /// Chosen by the source dialog. Nothing else sets it, so it stays false when
        /// QueryBiosfromWeb is off and the user is asked for a local file instead.
        /// </summary>
        bool biosfromweb = false;
        /// <summary>
        /// Allows exactly one automatic rerun on exit code 87 for the lifetime of this page
        /// instance. It is never reset, so a later 87 ends the run.
        /// </summary>
        bool FlashAgain = false;

        /// <summary>
        /// Path of the image to flash. The download thread or the file dialog writes it, and
        /// ParseBiosfile and the tool arguments read it afterwards. A zip input is replaced by the
        /// path of the .BIN extracted from it.
        /// </summary>
        string biosfile = "";
            
        public BIOSUpdatePage()
        {
            // Published before InitializeComponent, so the static reference is valid even if
            // loading the XAML raises events.
            biosupdatepage = this;
            InitializeComponent();
        }

        /// <summary>
        /// Returns the static instance, which is the last page constructed, not necessarily the
        /// object this is called on.
        /// </summary>
        public MyPage page()
        {
            return biosupdatepage;
        }

        /// <summary>
        /// Must run before any dialog is built, because NewDialog labels its buttons from LANG_Yes
        /// and LANG_No. FindResource throws if a key is missing from the loaded resource
        /// dictionaries, so every key read here has to exist in each language.
        /// </summary>
        public void Reload_MultiLanguage()
        {
            // A new TextBlock is made each time so help notes from a previous language do not pile
            // up.
            HelpNoteStr = new TextBlock();
            HelpNoteStr.Foreground = new SolidColorBrush(Colors.White);
            HelpNoteStr.TextWrapping = TextWrapping.Wrap;
            HelpNoteStr.FontSize = 13;
            HelpNoteStr.FontFamily = new FontFamily("Calibri");
            HelpNoteStr.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            HelpNoteStr.VerticalAlignment = VerticalAlignment.Top;
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;

            AddHelpNote("BIOSUPDATE_Help1");
            AddHelpNote("BIOSUPDATE_Help2");
            AddHelpNote("BIOSUPDATE_Help3");

            DownloadFrom_PopUpMsg = this.FindResource("BIOSUPDATE_DownloadFrom").ToString();
            DownloadBIOS_Msg = this.FindResource("BIOSUPDATE_DownloadBIOS").ToString();
            LANG_Yes = this.FindResource("Common_Yes").ToString();
            LANG_No = this.FindResource("Common_No").ToString();
            LANG_OK = this.FindResource("Common_OK").ToString();
            CheckTool_Msg = this.FindResource("BIOSUPDATE_CheckToolSum").ToString();
            CannotCreateFolder_Msg = this.FindResource("BIOSUPDATE_CannotCreateFolder").ToString();
            // For example, a resource value of "Connecting" yields "Connecting", "Connecting.",
            // "Connecting.." and "Connecting...", cycled every 500 ms by the monitor thread.
            connectstr[0] = this.FindResource("BIOSUPDATE_Connecting").ToString();
            connectstr[1] = connectstr[0]+".";
            connectstr[2] = connectstr[1] + ".";
            connectstr[3] = connectstr[2] + ".";
            DownloadCompleted_Msg = this.FindResource("BIOSUPDATE_DownloadCompleted").ToString();
            UnzipFail_Msg = this.FindResource("BIOSUPDATE_UnzipFail").ToString();
            DownloadUnsuccessful_Msg = this.FindResource("BIOSUPDATE_DownloadUnsuccessful").ToString();
            SelectBIOSfile_Msg = this.FindResource("BIOSUPDATE_SelectBIOSfile").ToString();
            BIOSUPDATE_Msg = this.FindResource("Main_BIOSUPDATE").ToString();
            UpdatetoVersion_Msg = this.FindResource("BIOSUPDATE_UpdatetoVersion").ToString();
            BIOSBUILDDATE_Msg = this.FindResource("Main_BIOSBUILDDATE").ToString();
            CommonSure_Msg = this.FindResource("Common_Sure").ToString();
            Invalidfirmware_Msg = this.FindResource("BIOSUPDATE_Invalidfirmware").ToString();
            NeedManualPowerON_Msg = this.FindResource("BIOSUPDATE_NeedManualPowerON").ToString();
        }

        /// <summary>
        /// Builds a Yes/No dialog sized by height, with the message in its body, and shows it
        /// centered. Callers read YesNoCancel right after this returns, so the answer must be
        /// settled by the time DisplayCenter comes back.
        /// </summary>
        private MsgDialog NewDialog(double height, string title, string contextstring)
        {
            MsgDialog dialog = new MsgDialog(title, MainWindow.MainWin);
            // Korean text gets 15 point instead of 16, presumably to fit the fixed 458-wide
            // dialog.
            if (MainWindow.currentLanguage == "ko-KR")
            {
                dialog.ContextString.FontSize = 15;
            }
            else
            {
                dialog.ContextString.FontSize = 16;
            }
            dialog.ContextString.FontStyle = FontStyles.Normal;
            dialog.ContextString.FontFamily = new FontFamily("Calibri");
            dialog.Top = 26;
            dialog.Width = 458;
            dialog.Height = height;
            dialog.Yes_button.Content = LANG_Yes;
            dialog.No_button.Content = LANG_No;
            dialog.Yes_button.TabIndex = 1;
            dialog.No_button.TabIndex = 2;
            dialog.ContextString.Text = contextstring;
            dialog.DisplayCenter();

            return dialog;
        }

        /// <summary>
        /// Same layout as NewDialog, but with only a button labelled OK. YesNoCancel is preset to
        /// Yes, so the result reads as Yes however the dialog is closed unless MsgDialog changes
        /// it.
        /// </summary>
        private MsgDialog NewDialogForceYes(double height, string title, string contextstring)
        {
            MsgDialog dialog = new MsgDialog(title, MainWindow.MainWin);
            dialog.YesNoCancel = MsgDialog.AnsResult.Yes;
            if (MainWindow.currentLanguage == "ko-KR")
            {
                dialog.ContextString.FontSize = 15;
            }
            else
            {
                dialog.ContextString.FontSize = 16;
            }
            dialog.ContextString.FontStyle = FontStyles.Normal;
            dialog.ContextString.FontFamily = new FontFamily("Calibri");
            dialog.Top = 26;
            dialog.Width = 458;
            dialog.Height = height;
            dialog.Yes_button.Content = LANG_OK;
            dialog.No_button.Content = LANG_No;
            dialog.Yes_button.TabIndex = 1;
            dialog.No_button.TabIndex = 2;
            dialog.ContextString.Text = contextstring;
            dialog.DisplayCenterWithOnlyYes();

            return dialog;
        }
        

        /// <summary>
        /// Drives the whole interactive update and returns quickly on the UI thread. Up to four
        /// threads cooperate. The optional monitor thread draws download progress. The optional
        /// download thread fetches and unzips, then stops the monitor. The update thread waits for
        /// the download, picks and checks the file, and runs the tool. The close thread waits for
        /// the update thread and re-enables the main window. The locals below are captured by these
        /// lambdas and shared between the threads.
        /// </summary>
        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // A flash already in progress owns the page, so re-entering it does nothing.
            if (BIOSUpdating)
            {
                return;
            }
            Reload_MultiLanguage();
            MainWindow.MainWin.HelpScrollViewer.Content = HelpNoteStr;
            
            
            // Cancel abandons the page with nothing started. Yes means a web download and No means
            // a local file.
            if (HardwareFeatures.Features.QueryBiosfromWeb)
            {
                UpdateSourceDialog = NewDialog(160, DownloadBIOS_Msg, DownloadFrom_PopUpMsg);
                if (UpdateSourceDialog.YesNoCancel == MsgDialog.AnsResult.Cancel)
                {
                    return;
                }
                else
                {
                    if (UpdateSourceDialog.YesNoCancel == MsgDialog.AnsResult.Yes)
                    {
                        biosfromweb = true;
                    }
                    else
                    {
                        biosfromweb = false;
                    }
                }
            }
            // Clears output left from an earlier run before new progress lines are written.
            BIOSUpdateStr.Text = "";
            
            
            // Both thread variables stay null on the local-file path, so the update thread skips
            // its wait on the download thread.
            Thread BIOSdownloadmonitorthread = null;

            Thread BIOSdownloadthread = null;

            // Written by the download thread and read by the update thread only after the download
            // thread has ended, since the update thread polls IsAlive first.
            bool downloadOK = false;
            bool unzipok = false;

            // Captured before anything runs, because the update step later changes
            // Environment.CurrentDirectory to the tool's folder.
            string currentBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            
            if (biosfromweb)
            {
                try
                {
                    // If the download folder cannot be created, the page prints a message and
                    // stops before the window is disabled or any thread starts.
                    if (!System.IO.Directory.Exists(@".\download"))
                    {
                        System.IO.Directory.CreateDirectory(@".\download");
                    }
                }
                catch
                {
                    AppendLine(CannotCreateFolder_Msg);
                    return;
                }
                // The main window stays disabled until the close thread or a cancelled file dialog
                // turns it back on.
                MainWindow.MainWin.MakeMainWindowONOFF(false);

                MyWebRequest req = new MyWebRequest();

                // Redraws the last output line every 500 ms until the download thread aborts it.
                // Once req.FileName is known it shows megabytes and, when a total size is known, a
                // percentage. For example, 5,242,880 bytes of 10,485,760 prints "5.0 MB(50%)".
                // Before that, it cycles the connecting frames.
                BIOSdownloadmonitorthread = new Thread(new ParameterizedThreadStart((obj) =>
                {
                    int j = 0;
                    while(true)
                    {
                        if(req!=null && !string.IsNullOrEmpty(req.FileName))
                        {
                            // Any exception from reading the request's progress fields is ignored
                            // and simply retried on the next tick.
                            try
                            {
                                // A HeadLength of zero or less means no total size is known, so
                                // the percentage, which would divide by it, is left out.
                                if (req.HeadLength <= 0)
                                {
                                    DisplayLastLine_BeginInvoke($"{DownloadBIOS_Msg}  {(float)(req.downloadbytes / (1024.0 * 1024.0)):0.0} MB  {req.FileName}");
                                }
                                else
                                {
                                    DisplayLastLine_BeginInvoke($"{DownloadBIOS_Msg}  {(float)(req.downloadbytes / (1024.0 * 1024.0)):0.0} MB({((req.downloadbytes * 100) / req.HeadLength)}%)  {req.FileName}");
                                }                                
                            }
                            catch
                            {

                            }
                        }   
                        else
                        {
                            DisplayLastLine_BeginInvoke(connectstr[j]);
                            j = (j + 1) % connectstr.Length;
                        }
                        Thread.Sleep(500);
                    }
                }));
                // Marked as a background thread so its endless loop cannot keep the process alive.
                BIOSdownloadmonitorthread.SetApartmentState(ApartmentState.STA);
                BIOSdownloadmonitorthread.IsBackground = true;
                BIOSdownloadmonitorthread.Start();
            
                // Fetches the page info for this model, trying it twice. It then downloads over
                // HTTP, falling back to FTP, and unzips the first .BIN found into the download
                // folder, preferring top-level entries over nested ones. Finally it stops the
                // monitor and writes a single final status line.
                BIOSdownloadthread = new Thread(new ParameterizedThreadStart((obj) =>
                {
                    bool ReadWebOK = false;

                    string purl = "https://www.vendor.example/support/resources/bios_ipmi.php?";
                    // The vendor parameter differs for AMD and other platforms, so the lookup
                    // returns images for the right board family.
                    if (HardwareFeatures.Features.IsAMD)
                    {
                        purl += "vendor=2";
                    }
                    else
                    {
                        purl += "vendor=1";
                    }
                    ReadWebOK = req.ExtractWebPageInfo(purl, 30000, MainWindow.features.ModelName, ".\\download");

                    // The second attempt builds the same URL and calls with the same arguments, so
                    // it is a plain retry of the lookup.
                    if(!ReadWebOK)
                    {
                        purl = "https://www.vendor.example/support/resources/bios_ipmi.php?";
                        if (HardwareFeatures.Features.IsAMD)
                        {
                            purl += "vendor=2";
                        }
                        else
                        {
                            purl += "vendor=1";
                        }

                        ReadWebOK = req.ExtractWebPageInfo(purl, 30000, MainWindow.features.ModelName, ".\\download");
                    }

                    if (ReadWebOK)
                    {
                        // FTP is tried only when the HTTP download reports failure, with the same
                        // 30000 timeout value.
                        downloadOK = req.HttpDownloadFile(30000);
                        if (!downloadOK)
                        {
                            downloadOK = req.FtpDownloadFile(30000);
                        }

                        if (downloadOK)
                        {
                            try
                            {
                                // Picks the image out of the archive. The match uses
                                // IndexOf(".BIN") > 0 on the upper-cased name. "X11.bin" matches,
                                // a name that is only ".bin" does not because the index is 0, and
                                // "A.BIN.txt" also matches because any position after the first
                                // character counts.
                                using (ZipArchive archive = ZipFile.OpenRead(req.FileName))
                                {
                                    foreach (ZipArchiveEntry entry in archive.Entries)
                                    {
                                        // No slash in FullName marks a top-level entry, so a
                                        // root-level image wins over one inside a subfolder.
                                        if (entry.FullName.IndexOf("/") < 0 && entry.Name.ToUpper().IndexOf(".BIN") > 0)
                                        {
                                            biosfile = System.IO.Path.Combine(currentBaseDirectory + @"download", entry.FullName);

                                            String folder = System.IO.Path.GetDirectoryName(biosfile);

                                            if (!System.IO.Directory.Exists(folder))
                                            {
                                                System.IO.Directory.CreateDirectory(folder);
                                            }

                                            // Overwrites any earlier extraction of the same name,
                                            // so downloading the same image twice does not fail.
                                            entry.ExtractToFile(biosfile, true);

                                            unzipok = true;
                                            break;
                                        }
                                    }

                                    // Only when no root image exists is a nested entry used. The
                                    // archive's folder structure is kept under download, and the
                                    // subfolder is created first.
                                    if (!unzipok)
                                    {
                                        foreach (ZipArchiveEntry entry in archive.Entries)
                                        {
                                            int i = entry.FullName.IndexOf("/");

                                            if (i >= 0 && entry.Name.ToUpper().IndexOf(".BIN") > 0)
                                            {
                                                biosfile = System.IO.Path.Combine(currentBaseDirectory + @"download", entry.FullName);//只有用这个，才是真实的地址

                                                String folder = System.IO.Path.GetDirectoryName(biosfile);

                                                if (!System.IO.Directory.Exists(folder))
                                                {
                                                    System.IO.Directory.CreateDirectory(folder);
                                                }

                                                entry.ExtractToFile(biosfile, true);

                                                unzipok = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    
                    // Stopped before the final status is written, so the monitor's next tick
                    // cannot overwrite the completion, unzip-fail or unsuccessful message.
                    if (BIOSdownloadmonitorthread != null)
                    {
                        BIOSdownloadmonitorthread.Abort();
                    }

                    // A failed unzip, including one swallowed by the catch above, leaves unzipok
                    // false and reports the unzip-fail message with the file name.
                    if (downloadOK)
                    {
                        if (unzipok)
                        {
                            DisplayLastLine_BeginInvoke($"{req.FileName} {DownloadCompleted_Msg}.");
                            AppendNewLine_BeginInvoke();
                        }
                        else
                        {
                            DisplayLastLine_BeginInvoke($"{req.FileName} {UnzipFail_Msg}.");
                        }

                    }
                    else
                    {
                        DisplayLastLine_BeginInvoke(DownloadUnsuccessful_Msg);
                    }
                }));
                BIOSdownloadthread.SetApartmentState(ApartmentState.STA);
                BIOSdownloadthread.IsBackground = true;
                BIOSdownloadthread.Start();
            }

            // Flashes the chosen image. It waits for any download, then gets a file from the
            // dialog if not downloading, checks the image's tag, and pauses IPMI. It then runs the
            // tool in one of three modes and streams its output. Finally it acts on the exit code
            // by restarting or shutting down, retrying once, or resuming monitoring.
            Thread BIOSupdatethread = new Thread(new ParameterizedThreadStart((obj) =>
            {
                if (BIOSdownloadthread != null)
                {
                    // Polls once a second rather than joining, so this thread only learns the
                    // outcome after the download thread has set both flags.
                    while(BIOSdownloadthread.IsAlive)
                    {
                        Thread.Sleep(1000);
                    }
                }
                if (biosfromweb)
                {
                    // The status line explaining the failure was already written by the download
                    // thread, so the update thread just ends here.
                    if (!downloadOK || !unzipok)
                    {
                        return;
                    }
                }

                // Stays false unless the file dialog returns true. On the web path it is ignored,
                // because the test below also accepts biosfromweb.
                Nullable<bool> result = false;
                if (!biosfromweb)
                {
                    // Run synchronously on the UI thread because the file dialog needs it. This
                    // thread then continues with biosfile and result already set.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        MainWindow.MainWin.MakeMainWindowONOFF(false);
                        // Configure open file dialog box
                        Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                        dlg.Filter = "All files (*.*)|*.*"; // All files
                        dlg.RestoreDirectory = true;
                        dlg.Title = SelectBIOSfile_Msg;

                        // Open document
                        result = dlg.ShowDialog(MainWindow.MainWin);
                        if (result == true)
                        {
                            // The chosen file is flashed as it is unless it opens as a zip holding
                            // a .BIN. A non-zip makes OpenRead throw, the catch swallows it, and
                            // biosfile keeps the picked path.
                            biosfile = dlg.FileName;
                            
                            try
                            {
                                using (ZipArchive archive = ZipFile.OpenRead(biosfile))
                                {
                                    foreach (ZipArchiveEntry entry in archive.Entries)
                                    {
                                        if (entry.FullName.IndexOf("/") < 0 && entry.Name.ToUpper().IndexOf(".BIN") > 0)
                                        {
                                            // An image taken from a picked zip is extracted into
                                            // the application's download folder, just as on the
                                            // web path.
                                            biosfile = System.IO.Path.Combine(currentBaseDirectory + @"download", entry.FullName);

                                            String folder = System.IO.Path.GetDirectoryName(biosfile);

                                            if (!System.IO.Directory.Exists(folder))
                                            {
                                                System.IO.Directory.CreateDirectory(folder);
                                            }

                                            entry.ExtractToFile(biosfile, true);

                                            unzipok = true;
                                            break;
                                        }
                                    }

                                    if (!unzipok)
                                    {
                                        foreach (ZipArchiveEntry entry in archive.Entries)
                                        {
                                            int i = entry.FullName.IndexOf("/");

                                            if (i >= 0 && entry.Name.ToUpper().IndexOf(".BIN") > 0)
                                            {
                                                biosfile = System.IO.Path.Combine(currentBaseDirectory + @"download", entry.FullName);//只有用这个，才是真实的地址

                                                String folder = System.IO.Path.GetDirectoryName(biosfile);

                                                if (!System.IO.Directory.Exists(folder))
                                                {
                                                    System.IO.Directory.CreateDirectory(folder);
                                                }

                                                entry.ExtractToFile(biosfile, true);

                                                unzipok = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            // A cancelled dialog re-enables the window at once. The close thread
                            // will enable it again when this thread ends, which does no harm.
                            MainWindow.MainWin.MakeMainWindowONOFF(true);
                        }
                    }));
                }

                this.Dispatcher.Invoke(new Action(() =>
                {
                    BIOSUpdateStr.Focus();
                }));

                if (result == true || biosfromweb)
                {
                    // A false result means an unreadable image, a tag that does not match the
                    // board, or a declined confirmation. Any message has already been shown, and
                    // the close thread restores the window.
                    if(!ParseBiosfile())
                    {
                        return;
                    }

                
                    //Delete File
                    string file = currentBaseDirectory + @"sum\sum_batch_file.bat";

                    // Removes a leftover batch file from the tool's sum folder before the tool
                    // runs. A missing file or a delete error is ignored.
                    try
                    {
                        if (System.IO.File.Exists(file))
                        {
                            System.IO.File.Delete(file);
                        }
                    }
                    catch
                    {
                    }

                    // Pauses the IPMI monitor before flashing. It hides the IPMI items, asks the
                    // monitor to skip, waits until it reports it is no longer running, and then
                    // waits another second. The monitor is resumed after a start failure or a
                    // non-zero exit, and after exit 0 it stays paused.
                    if (IPMI.IPMI.IPMIMonitorThread != null)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            MainWindow.MainWin.DisplayIPMIitems(false);
                        }));
                        IPMI.IPMI.SetIPMIMonitorSkipRunning = true;

                        while (IPMI.IPMI.IsIPMIMonitorRunning == true)
                        {
                            Thread.Sleep(100);
                        }
                        Thread.Sleep(1000);
                    }

                    // The tool path comes from Features.SumPath relative to the application
                    // folder. The current directory change below affects the whole process,
                    // including relative paths such as the download folder.
                    file = currentBaseDirectory + Features.SumPath;

                    // Change the path
                    Environment.CurrentDirectory = Path.GetDirectoryName(file);
                    ProcessStartInfo proinfo = new ProcessStartInfo(file);
                
                    // There are three launch modes. Redfish_HI mode always passes --reboot. The
                    // default mode passes --reboot unless the board needs a manual power-on. AFU
                    // mode runs a different command line through the shell and is not awaited.
                    if (HardwareFeatures.Features.SumRedfishHi)
                    {
                        proinfo.Arguments = "-I Redfish_HI -u ADMIN -p BMC_PASSWORD -c UpdateBios --file \"" + biosfile + "\" --reboot";
                    }
                    else if(!HardwareFeatures.Features.IsUseAFU)
                    {
                        proinfo.Arguments = "-c UpdateBios --file \"" + biosfile + "\"";

                        if (!HardwareFeatures.Features.NeedManualPowerON)
                        {
                            proinfo.Arguments += " --reboot";
                        }
                    }
                    else
                    {
                        // The tool is started through the shell with the runas verb, so Windows
                        // may show an elevation prompt. Output is not captured, this thread
                        // returns right after the start, and no exit code is checked. A failure to
                        // start ends the thread silently.
                        proinfo.Arguments = "\"" + biosfile + "\" /capsule /p /b /n";

                        using (Process process = new Process())
                        {
                            process.StartInfo = proinfo;
                            process.StartInfo.UseShellExecute = true;
                            process.StartInfo.RedirectStandardOutput = false;
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                            process.StartInfo.CreateNoWindow = false;
                            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(file);
                            process.StartInfo.Verb = "runas";
                            try
                            {
                                process.Start();
                                process.PriorityClass = ProcessPriorityClass.High;
                            }
                            catch(Exception ex)
                            {
                                return;
                            }
                        }

                        return;
                    }

                    // Runs the tool once, or a second time when exit code 87 triggers the single
                    // retry through continue. Every other path leaves through a break.
                    while (true)
                    {
                        using (Process process = new Process())
                        {
                            // Set just before the tool starts, so a page reload during the flash
                            // is ignored.
                            BIOSUpdating = true;
                            process.StartInfo = proinfo;
                            // Output redirection only works with UseShellExecute false, and it is
                            // what lets the tool's console text be shown on the page.
                            process.StartInfo.UseShellExecute = false;
                            process.StartInfo.RedirectStandardOutput = true;
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                            process.StartInfo.CreateNoWindow = true;
                            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(file);
                            process.StartInfo.Verb = "runas";
                            try
                            {
                                // During the flash, the window's monitor thread runs at lowest
                                // priority and samples every 2000 instead of 1000. Those settings
                                // are restored on a start failure and on every exit code handled
                                // by the final else branch.
                                MainWindow.MainWin.SetMonitorThreadPriority(ThreadPriority.Lowest);
                                process.Start();
                                process.PriorityClass = ProcessPriorityClass.High;
                                MainWindow.MainWin.MonitorMsec = 2000;
                            }
                            catch (Exception ex)
                            {
                                // The tool could not be started. The page shows the check-tool
                                // message, undoes the monitor and IPMI changes, and stops.
                                DisplayLastLine_BeginInvoke(CheckTool_Msg);
                                BIOSUpdating = false;
                                MainWindow.MainWin.SetMonitorThreadPriority(ThreadPriority.Highest);
                                MainWindow.MainWin.MonitorMsec = 1000;
                                if (IPMI.IPMI.IPMIMonitorThread != null)
                                {
                                    IPMI.IPMI.SetIPMIMonitorSkipRunning = false;
                                    IPMI.IPMI.IsIPMIMonitorRunning = true;
                                    this.Dispatcher.Invoke(new Action(() => { MainWindow.MainWin.DisplayIPMIitems(true); }));
                                }
                                break;
                            }

                            // Counts idle polling rounds. Any chunk of output resets it, and exit
                            // is only checked after ten idle rounds in a row.
                            int i = 0;

                            // charArray receives raw chunks of up to 255 characters. charArray2
                            // holds the current output line, and cc is its length.
                            char[] charArray = new char[255];
                            int cc = 0;

                            Task<int> t = null;

                            char[] charArray2 = new char[255];

                            StringCollection strlist = new StringCollection();
                            while (true)
                            {
                                if (t == null)
                                {
                                    // Only one read is outstanding at a time. The same task is
                                    // kept across 500 ms waits until it completes, so no output is
                                    // lost between polls.
                                    t = process.StandardOutput.ReadAsync(charArray, 0, charArray.Length);
                                }

                                t.Wait(500);

                                // When a read returns 0 at end of stream, t is never cleared.
                                // Later waits return at once, so each idle round takes about 500
                                // ms and exit is checked after roughly 5 s. While the tool is
                                // still running but silent, each round is about 1 s.
                                if (t.IsCompleted && t.Result > 0)
                                {
                                    i = 0;

                                    for (int j = 0; j < t.Result; j++)
                                    {
                                        // A carriage return resets the line buffer, so the next
                                        // characters overwrite the current line in place. For
                                        // example, "50%\r60%" first shows "50%" and then "60%" on
                                        // the same line. A line feed starts a new line.
                                        if (charArray[j] == 0x0d)
                                        {
                                            cc = 0;
                                        }
                                        else if (charArray[j] == 0x0a)
                                        {
                                            AppendNewLine_BeginInvoke();
                                        }
                                        else
                                        {
                                            charArray2[cc] = charArray[j];
                                            cc++;
                                            // The whole line is redisplayed after each character,
                                            // and DisplayLastLine replaces the last inline, so
                                            // partial text appears at once.
                                            string str = new String(charArray2, 0, cc);
                                            DisplayLastLine_BeginInvoke(str);
                                        }
                                    }

                                    // Clearing the task makes the next round start a fresh read.
                                    t = null;
                                }
                                else
                                {
                                    Thread.Sleep(500);

                                    i++;
                                    if (i >= 10)
                                    {
                                        // Refresh is needed so HasExited reflects the current
                                        // process state.
                                        process.Refresh();
                                        
                                        if (process.HasExited)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            BIOSUpdating = false;

                            // On exit code 254, the page registers this program to run at logon
                            // with "UpdateBios" and the image path, then shuts down or restarts
                            // the machine.
                            if (process.ExitCode == 254)
                            {
                                string AutoRunFile = "\"" + new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath + "\" UpdateBios " + biosfile;

                                RegistryKey HKLM_kry = null;
                                try
                                {
                                    // Writing under HKLM needs administrator rights. Any failure
                                    // is swallowed, and the machine is powered down or restarted
                                    // anyway.
                                    HKLM_kry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                                    if (HKLM_kry == null)
                                    {
                                        HKLM_kry = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                                    }
                                    if (HKLM_kry != null)
                                    {
                                        HKLM_kry.SetValue("SOB", AutoRunFile);
                                    }
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    if (HKLM_kry != null)
                                    {
                                        HKLM_kry.Close();
                                    }
                                }

                                // The shutdown tool is started from the System folder first. If
                                // that fails, the bare name is tried through the search path. "-f
                                // -s -t 5" forces a power-off in 5 seconds, and "-f -r -t 5"
                                // forces a restart.
                                string exe = "shutdown";
                                string arg = "-f -s -t 5";
                                string fullname = Environment.GetFolderPath(Environment.SpecialFolder.System);
                                fullname = fullname + @"\" + exe;
                                bool ok = false;
                                // Boards that need a manual power-on get an OK dialog and a
                                // power-off. All others see "[Restart..]" and are restarted.
                                if (HardwareFeatures.Features.NeedManualPowerON)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        NewDialogForceYes(200, BIOSUPDATE_Msg, NeedManualPowerON_Msg);
                                    }));

                                    Thread.Sleep(2000);
                                    try
                                    {
                                        System.Diagnostics.Process.Start(fullname, arg);
                                        ok = true;
                                    }
                                    catch
                                    {
                                    }
                                    if(!ok)
                                    {
                                        try
                                        {
                                            System.Diagnostics.Process.Start(exe, arg);
                                            ok = true;
                                            // This break leaves the outer run loop at once. When
                                            // the first start succeeds, control reaches the same
                                            // loop exit through the final break.
                                            break;
                                        }
                                        catch
                                        {
                                            break;//硬件一般不会没有shutdown指令，但是我也没办法验证
                                        }
                                    }
                                }
                                else
                                {
                                    arg = "-f -r -t 5";
                                    DisplayLastLine_BeginInvoke("[Restart..]");
                                    Thread.Sleep(2000);
                                    try
                                    {
                                        System.Diagnostics.Process.Start(fullname, arg);
                                        ok = true;
                                    }
                                    catch
                                    {
                                    }
                                    if (!ok)
                                    {
                                        try
                                        {
                                            System.Diagnostics.Process.Start(exe, arg);
                                            ok = true;
                                            break;
                                        }
                                        catch
                                        {
                                            break;//硬件一般不会没有shutdown指令，但是我也没办法验证
                                        }
                                    }
                                }
                            }
                            else if (process.ExitCode == 87)
                            {
                                // Exit code 87 gets one automatic rerun. The output is cleared,
                                // the page waits 3 seconds (30 × 100 ms), and the tool starts
                                // again with the same arguments. A second 87 leaves the loop
                                // through the final break.
                                if (!FlashAgain)
                                {
                                    FlashAgain = true;
                                    //try again
                                    BIOSUpdateStr.Dispatcher.BeginInvoke(
                                        new Action(() =>
                                        {
                                            if (BIOSUpdateStr.Inlines != null)
                                            {
                                                BIOSUpdateStr.Inlines.Clear();
                                            }
                                        }), System.Windows.Threading.DispatcherPriority.Send);
                                    
                                    for (int n = 0; n < 30; n++)
                                    {
                                        Thread.Sleep(100);
                                    }
                                    // continue disposes the current Process through the using
                                    // block and starts a new one with the same proinfo.
                                    continue;
                                }
                            }
                            else
                            {
                                // Handles every exit code other than 254 and 87. It restores the
                                // monitor thread settings, then either powers off manual-power-on
                                // boards after success or resumes the IPMI monitor after a
                                // non-zero exit.
                                foreach (string str in strlist)
                                {
                                    DisplayLastLine_BeginInvoke(str);
                                }
                                MainWindow.MainWin.SetMonitorThreadPriority(ThreadPriority.Highest);
                                MainWindow.MainWin.MonitorMsec = 1000;


                                if (process.ExitCode == 0)
                                {
                                    // After a successful flash, boards that need a manual power-on
                                    // show the notice and are powered off in 5 seconds. Other
                                    // boards get no further action here.
                                    if (HardwareFeatures.Features.NeedManualPowerON)
                                    {
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            NewDialogForceYes(200, BIOSUPDATE_Msg, NeedManualPowerON_Msg);
                                        }));

                                        string exe = "shutdown";
                                        string arg = "-f -s -t 5";
                                        string fullname = Environment.GetFolderPath(Environment.SpecialFolder.System);
                                        fullname = fullname + @"\" + exe;
                                        bool ok = false;
                                        Thread.Sleep(2000);
                                        try
                                        {
                                            System.Diagnostics.Process.Start(fullname, arg);
                                            ok = true;
                                        }
                                        catch
                                        {
                                        }
                                        if (!ok)
                                        {
                                            try
                                            {
                                                System.Diagnostics.Process.Start(exe, arg);
                                                ok = true;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                                else if (IPMI.IPMI.IPMIMonitorThread != null)
                                {
                                    IPMI.IPMI.SetIPMIMonitorSkipRunning = false;
                                    IPMI.IPMI.IsIPMIMonitorRunning = true;
                                    
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        MainWindow.MainWin.DisplayIPMIitems(true);
                                    }));
                                }

                                // "[Ok]" is printed only when the tool exits with 0.
                                if (strlist.Count == 0 && process.ExitCode == 0)
                                {
                                    DisplayLastLine_BeginInvoke("[Ok]");
                                }
                            }   
                        }

                        // Leaves the run loop for every outcome except the 87 retry, which skips
                        // this line through continue.
                        break;
                    }
                }
            }));
            BIOSupdatethread.SetApartmentState(ApartmentState.STA);
            // Highest priority favours reading and displaying the tool's output while the monitor
            // thread is lowered.
            BIOSupdatethread.Priority = ThreadPriority.Highest;
            BIOSupdatethread.IsBackground = true;
            BIOSupdatethread.Start();

            // Waits for the update thread, which itself waits for any download, so the main window
            // is re-enabled only after the whole sequence ends, whatever path it took.
            Thread CloseMenuAndPanelthread = new Thread(new ParameterizedThreadStart((obj) =>
            {
                if (BIOSupdatethread != null)
                {
                    while (BIOSupdatethread.IsAlive)
                    {
                        Thread.Sleep(1000);
                    }
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.MainWin.MakeMainWindowONOFF(true);
                    BIOSUpdateStr.Focus();
                }));
            }));
            CloseMenuAndPanelthread.SetApartmentState(ApartmentState.STA);
            CloseMenuAndPanelthread.IsBackground = true;
            CloseMenuAndPanelthread.Start();

            BIOSUpdateStr.Focus();
        }

        /// <summary>
        /// Replaces the current output line asynchronously. If the last inline is text, it is
        /// removed and the new text added. After a LineBreak, or with nothing shown, the text
        /// starts a new line. Calls queued at the same Send priority run in order, so rapid updates
        /// keep their order.
        /// </summary>
        private void DisplayLastLine_BeginInvoke(string str)
        {
            Inline lastline = null;

            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (BIOSUpdateStr.Inlines != null)
                    {
                        lastline = BIOSUpdateStr.Inlines.LastInline;
                    }
                    if (lastline == null || lastline is LineBreak)
                    {
                        BIOSUpdateStr.Inlines.Add(str);
                    }
                    else
                    {
                        BIOSUpdateStr.Inlines.Remove(BIOSUpdateStr.Inlines.LastInline);
                        BIOSUpdateStr.Inlines.Add(str);
                    }
                }), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Same line replacement as DisplayLastLine_BeginInvoke, but it blocks the calling worker
        /// until the UI has applied it.
        /// </summary>
        private void DisplayLastLine_Invoke(string str)
        {
            Inline lastline = null;

            this.Dispatcher.Invoke(
                new Action(() =>
                {
                    if (BIOSUpdateStr.Inlines != null)
                    {
                        lastline = BIOSUpdateStr.Inlines.LastInline;
                    }
                    if (lastline == null || lastline is LineBreak)
                    {
                        BIOSUpdateStr.Inlines.Add(str);
                    }
                    else
                    {
                        BIOSUpdateStr.Inlines.Remove(BIOSUpdateStr.Inlines.LastInline);
                        BIOSUpdateStr.Inlines.Add(str);
                    }

                }), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Queues a LineBreak, so the next DisplayLastLine call starts a new line instead of
        /// replacing the previous one.
        /// </summary>
        private void AppendNewLine_BeginInvoke()
        {
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    BIOSUpdateStr.Inlines.Add(new LineBreak());
                }), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Blocking version of AppendNewLine_BeginInvoke, used where output ordering must be kept
        /// with the worker's progress.
        /// </summary>
        private void AppendNewLine_Invoke()
        {
            this.Dispatcher.Invoke(
                new Action(() =>
                {
                    BIOSUpdateStr.Inlines.Add(new LineBreak());
                }), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Touches the TextBlock directly, so it must be called on the UI thread. Page_Loaded calls
        /// it there before any thread starts.
        /// </summary>
        private void AppendLine(string str)
        {
            BIOSUpdateStr.Inlines.Add(str);
            BIOSUpdateStr.Inlines.Add(new LineBreak());
        }
        
        public void AddHelpNote(string key)
        {
            // Each note is indented by two spaces and followed by a blank line. The resource
            // object is turned into text by the string concatenation.
            HelpNoteStr.Inlines.Add("  "+this.FindResource(key));
            HelpNoteStr.Inlines.Add(new LineBreak());
            HelpNoteStr.Inlines.Add(new LineBreak());
        } 

        /// <summary>
        /// Flashes the image named on the command line without any dialog. It pauses IPMI, clears
        /// the Run entry, and runs the tool in default mode. Exit 0 leads to a shutdown or restart,
        /// and exit 87 gets one retry. A second thread keeps the fan, clock and voltage readouts
        /// updated while the main window is disabled.
        /// </summary>
        public void AutoRun() //auto update BIOS
        {
            BIOSUPDATE_Msg = this.FindResource("Main_BIOSUPDATE").ToString();
            NeedManualPowerON_Msg = this.FindResource("BIOSUPDATE_NeedManualPowerON").ToString();
            LANG_OK = this.FindResource("Common_OK").ToString();
            // The tool path is built from the application folder and becomes the process-wide
            // current directory before the thread starts.
            String cmdpath = AppDomain.CurrentDomain.BaseDirectory + Features.SumPath;
            Environment.CurrentDirectory = Path.GetDirectoryName(cmdpath);
            // Set now, so Page_Loaded (the page is shown for this run) does not start a second update.
            BIOSUpdating = true;
            MainWindow.MainWin.MakeMainWindowONOFF(false);
            // This is a foreground thread, so the process stays alive until the flash finishes,
            // even if the window closes.
            Thread BIOSUpdateAutoRunThread = new Thread(new ParameterizedThreadStart((obj) =>
            {
                //Stop IPMI monitor thread
                if (IPMI.IPMI.IPMIMonitorThread != null)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        MainWindow.MainWin.DisplayIPMIitems(false);
                    }));
                    IPMI.IPMI.SetIPMIMonitorSkipRunning = true;

                    while (IPMI.IPMI.IsIPMIMonitorRunning == true)
                    {
                        Thread.Sleep(100);
                    }
                    Thread.Sleep(1000);
                }
                

                ProcessStartInfo proinfo;

                // Index 0 is skipped, and the remaining arguments are rejoined with single spaces,
                // so App.mArgs needs at least two entries. An unquoted path such as "C:\My
                // Bios\X.BIN" arrives split in two and is put back together here.
                string[] filepath = App.mArgs;

                string biosfilepath = filepath[1];
                for (int i = 2; i < filepath.Length; i++)
                {
                    biosfilepath = biosfilepath + " " + filepath[i];
                }

                proinfo = new ProcessStartInfo(cmdpath);

                // Always uses the default mode with no --reboot, whatever SumRedfishHi or IsUseAFU
                // say. The restart or shutdown after success is done by this method itself.
                proinfo.Arguments = "-c UpdateBios --file \"" + biosfilepath + "\"";

                // The Run value is removed before flashing, so the next logon does not start
                // another automatic update. DeleteValue with false does not throw when the value
                // is missing.
                RegistryKey HKLM_kry = null;
                try
                {
                    HKLM_kry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                    if (HKLM_kry != null)
                    {
                        HKLM_kry.DeleteValue("SOB",false);
                    }
                }
                catch
                {
                }
                finally
                {
                    if (HKLM_kry != null)
                    {
                        HKLM_kry.Close();
                    }
                }

                    // Same run-once loop as in Page_Loaded. It repeats only through continue on
                    // the first exit code 87.
                    while (true)
                    {
                        using (Process process = new Process())
                        {
                            BIOSUpdating = true;
                            process.StartInfo = proinfo;
                            process.StartInfo.UseShellExecute = false;
                            process.StartInfo.RedirectStandardOutput = true;
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                            process.StartInfo.CreateNoWindow = true;
                            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(cmdpath);
                            process.StartInfo.Verb = "runas";
                            process.Start();

                            int i = 0;
                            // Once any shown line contains "CRITICAL WARNING" in any case, nothing
                            // more is displayed. Output is still read and the process is still
                            // awaited.
                            bool stoppedupdate = false;
                            char[] charArray = new char[255];
                            int cc = 0;

                            Task<int> t = null;

                            char[] charArray2 = new char[255];

                            while (true)
                            {
                                if (t == null)
                                {
                                    t = process.StandardOutput.ReadAsync(charArray, 0, charArray.Length);
                                }

                                t.Wait(500);

                                if (t.IsCompleted && t.Result > 0)
                                {
                                    i = 0;

                                    for (int j = 0; j < t.Result; j++)
                                    {
                                        // Text is shown only when a carriage return ends a
                                        // non-empty line or when 81 characters pile up, not after
                                        // every character. A line feed alone does not reset the
                                        // buffer.
                                        if (charArray[j] == '\r')
                                        {
                                            if (cc > 0)
                                            {
                                                string str = new String(charArray2, 0, cc);
                                                if (!stoppedupdate)
                                                {
                                                    if (str.IndexOf("CRITICAL WARNING", 0, StringComparison.CurrentCultureIgnoreCase) == -1)
                                                    {
                                                        DisplayLastLine_Invoke(str);
                                                    }
                                                    else
                                                    {
                                                        stoppedupdate = true;
                                                        // This break leaves only the loop over the current
                                                        // chunk. The rest of that chunk is dropped, and
                                                        // later chunks are read but not displayed.
                                                        break;
                                                    }
                                                }
                                            }
                                            cc = 0;
                                        }
                                        else if (charArray[j] == '\n')
                                        {
                                            if (!stoppedupdate)
                                            {
                                                AppendNewLine_Invoke();
                                            }
                                        }
                                        else
                                        {
                                            charArray2[cc] = charArray[j];
                                            cc++;
                                            string str = new String(charArray2, 0, cc);
                                            // Wraps long lines. For example, 81 characters without
                                            // a carriage return are shown as one full line plus a
                                            // line break, and the buffer restarts at 0.
                                            if (cc >= 81)
                                            {
                                                cc = 0;
                                                if (!stoppedupdate)
                                                {
                                                    if (str.IndexOf("CRITICAL WARNING", 0, StringComparison.CurrentCultureIgnoreCase) == -1)
                                                    {
                                                        DisplayLastLine_Invoke(str);
                                                        AppendNewLine_Invoke();
                                                    }
                                                    else
                                                    {
                                                        stoppedupdate = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    t = null;
                                }
                                else
                                {
                                    Thread.Sleep(500);
                                    i++;
                                    if (i >= 10)
                                    {

                                        process.Refresh();

                                        if (process.HasExited)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            BIOSUpdating = false;

                            // After success, manual-power-on boards see the notice and are powered
                            // off. All others show "[Restart..]" and restart in 5 seconds. Unlike
                            // Page_Loaded, there is no 2-second pause first.
                            if (process.ExitCode == 0)
                            {
                                string exe = "shutdown";
                                string arg = "-f -s -t 5";
                                string fullname = Environment.GetFolderPath(Environment.SpecialFolder.System);
                                fullname = fullname + @"\" + exe;
                                bool ok = false;
                                if (HardwareFeatures.Features.NeedManualPowerON)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        NewDialogForceYes(200, BIOSUPDATE_Msg, NeedManualPowerON_Msg);
                                    }));

                                    try
                                    {
                                        System.Diagnostics.Process.Start(fullname, arg);
                                        ok = true;
                                    }
                                    catch
                                    {
                                    }
                                    if (!ok)
                                    {
                                        try
                                        {
                                            System.Diagnostics.Process.Start(exe, arg);
                                            ok = true;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    DisplayLastLine_Invoke("[Restart..]");
                                    arg = "-f -r -t 5";
                                    try
                                    {
                                        System.Diagnostics.Process.Start(fullname, arg);
                                        ok = true;
                                    }
                                    catch
                                    {
                                    }
                                    if(!ok)
                                    {
                                        try
                                        {
                                            System.Diagnostics.Process.Start(exe, arg);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            else if (process.ExitCode == 87)
                            {
                                // Exit code 87 gets the same single retry as in Page_Loaded: the
                                // output is cleared, the page waits 3 seconds, and the tool runs
                                // again.
                                if (!FlashAgain)
                                {
                                    FlashAgain = true;
                                    //try again
                                    BIOSUpdateStr.Dispatcher.BeginInvoke(
                                        new Action(() =>
                                        {
                                            if (BIOSUpdateStr.Inlines != null)
                                            {
                                                BIOSUpdateStr.Inlines.Clear();
                                            }
                                        }), System.Windows.Threading.DispatcherPriority.Send);

                                    for (int n = 0; n < 30; n++)
                                    {
                                        Thread.Sleep(100);
                                    }
                                    continue;
                                }
                            }

                            // IPMI monitoring is resumed after every outcome that reaches here,
                            // including exit 0 with a shutdown already requested.
                            if (IPMI.IPMI.IPMIMonitorThread != null)
                            {
                                IPMI.IPMI.SetIPMIMonitorSkipRunning = false;
                                IPMI.IPMI.IsIPMIMonitorRunning = true;
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    MainWindow.MainWin.DisplayIPMIitems(true);
                                }));
                            }
                        }
                        break;
                    }
                return;
            }));
            BIOSUpdateAutoRunThread.SetApartmentState(ApartmentState.STA);
            BIOSUpdateAutoRunThread.IsBackground = false;
            // Below-normal priority leaves room for the readout thread and the window while the
            // tool runs.
            BIOSUpdateAutoRunThread.Priority = ThreadPriority.BelowNormal;
            BIOSUpdateAutoRunThread.Start();

            // Refreshes the fan, clock and voltage readouts once a second while the flash thread
            // is alive. Afterwards it re-enables the window and restores the monitor thread's
            // priority and interval.
            Thread CloseProgramthread = new Thread(new ParameterizedThreadStart((obj) =>
            {
                if (BIOSUpdateAutoRunThread != null)
                {
                    while (BIOSUpdateAutoRunThread.IsAlive)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            MainWindow.MainWin.FANStr0.Text = MainWindow.MainWin.sensor.FAN0;
                            MainWindow.MainWin.FANStr1.Text = MainWindow.MainWin.sensor.FAN1;
                            MainWindow.MainWin.FANStr2.Text = MainWindow.MainWin.sensor.FAN2;
                            MainWindow.MainWin.FANStr3.Text = MainWindow.MainWin.sensor.FAN3;
                            MainWindow.MainWin.FANStr4.Text = MainWindow.MainWin.sensor.FAN4;
                            // The fifth and sixth fan readouts are only written when their
                            // canvases are visible, so boards with fewer fans keep them hidden.
                            if (MainWindow.MainWin.PWMCanvas5.Visibility == Visibility.Visible)
                            {
                                MainWindow.MainWin.FANStr5.Text = MainWindow.MainWin.sensor.FAN5;
                            }
                            if (MainWindow.MainWin.PWMCanvas6.Visibility == Visibility.Visible)
                            {
                                MainWindow.MainWin.FANStr6.Text = MainWindow.MainWin.sensor.FAN6;
                            }
                            // CoreCLK shows two decimals, so 3600.5 becomes "3600.50MHz". BCLK 100
                            // becomes "100.00MHz". VCPU 1.2 becomes "  1.200V", padded to 7
                            // characters.
                            MainWindow.MainWin.CoreCLK_str.Text = string.Format("{0:F2}MHz", MainWindow.MainWin.cpu.CoreCLK);
                            MainWindow.MainWin.BCLK_str.Text = string.Format("{0:###.00}MHz", MainWindow.MainWin.cpu.BCLK);
                            MainWindow.MainWin.VCPU_str.Text = String.Format("{0,7:0.000}V", MainWindow.MainWin.sensor.VCPU);
                        }), System.Windows.Threading.DispatcherPriority.Send);
                        
                        Thread.Sleep(1000);
                    }
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.MainWin.MakeMainWindowONOFF(true);
                    MainWindow.MainWin.SetMonitorThreadPriority(ThreadPriority.Highest);
                    MainWindow.MainWin.MonitorMsec = 1000;
                }));
            }));
            CloseProgramthread.SetApartmentState(ApartmentState.STA);
            CloseProgramthread.IsBackground = true;
            CloseProgramthread.Start();
        }

        /// <summary>
        /// Checks that biosfile carries this board's tag and asks the user to confirm. It reads a 1
        /// MiB window at two places measured from the end of the file and scans each for the "$FID"
        /// marker. It then compares the 4-digit hex tag after the marker with
        /// MainWindow.features.MBBiosTag. On a match it reads the version and date and asks for
        /// confirmation. It returns false on a read error, a mismatch, a declined dialog, or no
        /// marker.
        /// </summary>
        private bool ParseBiosfile()
        {
            bool res = true;
            bool found = false;

            // Offsets are measured from the end of the file. -1048576 starts 1 MiB before the end
            // and -4194304 starts 4 MiB before it. With a 1 MiB buffer, the second window covers
            // bytes from 4 MiB to 3 MiB before the end.
            long[] offsets={-1048576, -4194304};
            string versionstr ="";
            byte[] buf = new byte[1048576];
            UInt32 BiosTag = 0;
            string BiosVersion = "";
            int year = 0;
            int month = 0;
            int day = 0;
            FileStream fs = File.OpenRead(biosfile);
            for(int j=0;j<offsets.Length;j++)

            {   try
                {
                    fs.Seek(offsets[j], SeekOrigin.End);
                    fs.Read(buf, 0, buf.Length);
                }
                catch
                {
                    // A seek that would land before the start of the file throws. This is reported
                    // as invalid firmware and ends the check with false.
                    DisplayLastLine_Invoke(Invalidfirmware_Msg);
                    res = false;
                    return res;
                }
            int i = 0;
            // Stopping 4 short of the end keeps buf[i + 4] in range. In a 1,048,576-byte buffer,
            // the last i tested is 1,048,571, which reads index 1,048,575.
            while (i < buf.Length - 4)
            {
                
                    // The marker is the four ASCII bytes "$FID" followed by a byte of value 4.
                    if (buf[i] == '$' && buf[i + 1] == 'F' && buf[i + 2] == 'I' && buf[i + 3] == 'D' && buf[i + 4] == 0x04)
                {
                    found = true;
                    // Four bytes at offset 8 are read as text and parsed as hex, so "1A2B" becomes
                    // 0x1A2B, which is 6699.
                    versionstr = Encoding.UTF8.GetString(buf, i + 8, 4);
                    BiosTag = UInt32.Parse(versionstr, System.Globalization.NumberStyles.HexNumber);
                    
                        // Run synchronously on the UI thread because it shows a dialog. res,
                        // written inside the lambda, is final once Invoke returns.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (MainWindow.features.MBBiosTag == BiosTag)
                            {
                                // The version is three characters at +38 parsed as a number, then
                                // a dot, then three characters at +41 with NULs removed. "003" and
                                // "2" followed by two NULs give "3.2". The year is two
                                // little-endian bytes, so 0x01, 0x02 give 1 + 2 × 256 = 513. Month
                                // and day are single bytes.
                                BiosVersion = string.Format("{0}.{1}", System.Int32.Parse(Encoding.UTF8.GetString(buf, i + 38, 3)), Encoding.UTF8.GetString(buf, i + 41, 3).Replace("\0", string.Empty));
                                year = buf[i + 44] + buf[i + 45] * 256;
                                month = buf[i + 46];
                                day = buf[i + 47];
                                UpdateSourceDialog = NewDialog(200, BIOSUPDATE_Msg, $"{UpdatetoVersion_Msg} {BiosVersion}" + "\r\n" + $"{BIOSBUILDDATE_Msg} {month:00}/{day:00}/{year}, {CommonSure_Msg}?");
                                if (UpdateSourceDialog.YesNoCancel != MsgDialog.AnsResult.Yes)
                                {
                                    res = false;
                                    // This return leaves only the lambda, with res already false.
                                    // The break below still ends the scan.
                                    return;
                                }
                            }
                            else
                            {
                                DisplayLastLine_Invoke(Invalidfirmware_Msg);
                                res = false;
                            }
                        }));
                    // Only the first marker in a window is used. This break leaves the byte scan
                    // for the current window only.
                    break;
                }
                i = i + 1;
            }
            
            }
            // Reached with found false when neither window holds the marker, which counts as
            // invalid firmware.
            if (!found)
            {
                DisplayLastLine_Invoke(Invalidfirmware_Msg);
                res = false;
            }
            fs.Close();

            return res;
        }
    }
}
