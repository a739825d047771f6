using System;
using System.Windows;

namespace VellaTia
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        public static string[] mArgs;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Set here rather than in App.xaml, so the first window loads after this handler runs.
            // "SuperSpecial" as the first argument starts the tool window instead of MainWindow.
            Application.Current.StartupUri = new System.Uri(e.Args.Length > 0 && e.Args[0] == "SuperSpecial" ? "superspecialwindow.xaml" : "MainWindow.xaml", System.UriKind.RelativeOrAbsolute);
            if (e.Args.Length > 0)
            {
                // Copied so later changes to e.Args do not reach mArgs. mArgs stays null when
                // there are no arguments.
                mArgs = (string[])e.Args.Clone();
            }
        }

        private void SOB_Activated(object sender, EventArgs e)
        {
            // This is null until the main window exists.
            if (MainWindow != null)
            {
                // Both the GotFocus and LostFocus keys must be in MainWindow.Resources. A missing
                // key assigns null.
                MainWindow.Resources["TitleBarBrush"] = MainWindow.Resources["TitleBarBrushGotFocus"];
                MainWindow.Resources["TitleBorderBrush"] = MainWindow.Resources["TitleBorderBrushGotFocus"];
            }
        }

        private void SOB_Deactivated(object sender, EventArgs e)
        {
            if (MainWindow != null)
            {
                MainWindow.Resources["TitleBarBrush"] = MainWindow.Resources["TitleBarBrushLostFocus"];
                MainWindow.Resources["TitleBorderBrush"] = MainWindow.Resources["TitleBorderBrushLostFocus"];
            }
        }
    }
}
