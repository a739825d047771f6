/*
 * Enforces a single running instance with a named mutex and relaunches the program elevated when
 * it lacks administrator rights. IsProgramRunning returns true only for the instance that acquires
 * the mutex; otherwise it brings an existing window to the front. GetAdminPrivilege returns true
 * when already elevated; otherwise it starts an elevated copy and returns false.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Threading;
using System.Security.Principal;
using System.Windows.Threading;

namespace VellaTia
{
    public class RunOnceByAdmin
    {
        /// <summary>
        /// Kept in a static field so the owned mutex stays referenced, and held, for the life of
        /// the process.
        /// </summary>
        static public Mutex appMutex;

        public bool IsProgramRunning()
        {
            bool firstAppRun = false;
            // Makes up to five attempts 1.5 s apart, so a second instance waits up to 7.5 s for a
            // closing one to release the mutex.
            for (int i = 0; i < 5; i++)
            {
                appMutex = new Mutex(true, "VellaTia12729477", out firstAppRun);
                if (firstAppRun == true)
                {
                    break;
                }
                else
                {
                    // Closing the unowned handle before retrying lets each attempt create a fresh
                    // one.
                    appMutex.Close();
                    appMutex = null;
                    Thread.Sleep(1500);
                }
            }
            if (firstAppRun == false)
            {
                // The namespace name of MainWindow is the first window title looked for; two fixed
                // titles are tried after it.
                string MyWindowClass = typeof(MainWindow).Namespace;
                IntPtr WindowPTR = User32.FindWindow(null, MyWindowClass);
                if (WindowPTR != IntPtr.Zero)
                {
                    var CaptionRaw = new System.Text.StringBuilder(256);
                    // Reads the found window's title, up to 256 characters, to use as the message
                    // box caption.
                    User32.GetWindowText((IntPtr)WindowPTR, CaptionRaw, CaptionRaw.Capacity);
                    MessageBox.Show("This program is already in execution.", CaptionRaw.ToString());
                    User32.ShowWindow(WindowPTR, User32.ShowWindowCommands.Normal);
                    User32.SetForegroundWindow(WindowPTR);
                }
                else
                {
                    WindowPTR = User32.FindWindow(null, "BrilaTec Utility");
                    if (WindowPTR != IntPtr.Zero)
                    {
                        MessageBox.Show("This program is already in execution.", "BrilaTec Utility");
                        User32.ShowWindow(WindowPTR, User32.ShowWindowCommands.Normal);
                        User32.SetForegroundWindow(WindowPTR);
                    }
                    else
                    {
                        WindowPTR = User32.FindWindow(null, "VellaTia W");
                        if (WindowPTR != IntPtr.Zero)
                        {
                            MessageBox.Show("This program is already in execution.", "VellaTia W");
                            User32.ShowWindow(WindowPTR, User32.ShowWindowCommands.Normal);
                            User32.SetForegroundWindow(WindowPTR);
                        }
                    }
                }
            }
            return firstAppRun;
        }

        public bool GetAdminPrivilege()
        {
            if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
            {
                // Relaunches this executable with the "runas" verb, which requests elevation
                // through UAC, passing the original arguments joined by single spaces.
                ProcessStartInfo objProcessInfo = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName);
                objProcessInfo.Verb = "runas";

                string argument = "";
                if ((App.mArgs != null) && (App.mArgs.Length > 0))
                {
                    argument = App.mArgs[0];
                    for (int i = 1; i < App.mArgs.Length; i++)
                        argument = argument + ' ' + App.mArgs[i];
                    objProcessInfo.Arguments = argument;
                }

                // If the launch fails, for example when the elevation prompt is declined, the
                // exception is swallowed and the method still returns false.
                try { Process.Start(objProcessInfo); }
                catch { }
                return false;
            }
            else
                return true;
        }
    }
}
