/*
 * Starts the application as a single instance with administrator rights, and only on Windows
 * versions newer than 6.1. A named mutex is tried up to five times. If another instance still
 * holds it, that instance's window is brought to the front instead. A start without administrator
 * rights relaunches itself with the runas verb and exits. QuoteArg escapes the arguments that are
 * forwarded to the relaunched process.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Security.Principal;
using System.Reflection;
using MiscLIB;
using System.Text;
using System.Windows.Forms;
namespace VellaTia {
	static class Program {
		public static Mutex appMutex;
		/// <summary>
		/// Returns the argument unchanged unless it has a space or tab. Otherwise it wraps it in
		/// quotes, doubles a run of backslashes before a quote or the closing quote, and escapes
		/// the quote. Example: a b\ becomes "a b\\".
		/// </summary>
		private static string QuoteArg(string a) {
			if(a.IndexOf(' ')<0&&a.IndexOf('\t')<0) {return a;}
			StringBuilder sb=new StringBuilder("\"");
			int bs=0;
			foreach(char c in a) {
				if(c=='\\') {bs++; continue;}
				if(c=='"') {sb.Append('\\',bs*2+1);} else {sb.Append('\\',bs);}
				bs=0;
				sb.Append(c);
			}
			sb.Append('\\',bs*2).Append('"');
			return sb.ToString();
		}
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			bool firstexecution=false;
			int n;
			// Waits up to about 7.5 seconds in total, five tries 1.5 s apart, so an exiting
			// instance can release the mutex. Each failed handle is closed before the next try.
			for(n=0;n<5;n++) {
				appMutex=new Mutex(true,"VellaTia12729477",out firstexecution);
				if(firstexecution) {break;}
				appMutex.Close();
				appMutex=null;
				Thread.Sleep(1500);
			}
			if(!firstexecution) {
				//another execution exists...give up!
				Type p=typeof(Program);
				String ns=p.Namespace;
				// Looks for a top-level window whose title is the namespace name, and falls back
				// to a second fixed title below.
				IntPtr hwndApp=User32.FindWindow(null,ns);
				if(hwndApp!=(IntPtr)0) {
					StringBuilder sb=new StringBuilder(256);
					User32.GetWindowText(hwndApp,sb,sb.Capacity);
					MessageBox.Show("This program is already in execution.",sb.ToString());
					User32.ShowWindow(hwndApp,User32.ShowWindowCommands.Normal);
					User32.SetForegroundWindow(hwndApp);
					return;
				}
				hwndApp=User32.FindWindow(null,"BrilaTec Utility");
				if(hwndApp!=(IntPtr)0) {
					MessageBox.Show("This program is already in execution.","BrilaTec Utility");
					User32.ShowWindow(hwndApp,User32.ShowWindowCommands.Normal);
					User32.SetForegroundWindow(hwndApp);
				}
				return;
			}
			WindowsIdentity identity=WindowsIdentity.GetCurrent();
			WindowsPrincipal pricipal=new WindowsPrincipal(identity);
			if(!pricipal.IsInRole(WindowsBuiltInRole.Administrator)) {
				String binaries=Process.GetCurrentProcess().MainModule.FileName;
				ProcessStartInfo psstartInfo=new ProcessStartInfo(binaries);
				psstartInfo.Verb="runas";
				// Arguments are forwarded only when there are exactly two; any other count starts
				// the elevated copy with none.
				if(args.Length==2) {
					psstartInfo.Arguments=QuoteArg(args[0])+" "+QuoteArg(args[1]);
				}
				// A failed start, such as a declined elevation prompt, is ignored, and this
				// process exits either way.
				try {
					Process.Start(psstartInfo);
				} catch {
				}
				return;
			}
			Assembly AppAssembly=Assembly.GetExecutingAssembly();
			OperatingSystem OS=Environment.OSVersion;
			// Major*10+Minor encodes the version, so 6.1 gives 61 and is rejected, while 6.2 gives
			// 62 and runs.
			int OSversion=OS.Version.Major*10+OS.Version.Minor;
			if(OSversion<=61) {//windows 7 or older
				MessageBox.Show("Windows version is not supported.",AppAssembly.GetName().Name,MessageBoxButtons.OK,MessageBoxIcon.Information);
			} else {
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new Form1(args));
			}
		}
	}
}
