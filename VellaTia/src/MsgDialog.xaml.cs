/*
 * Shows a modal warning dialog with Yes and No buttons and stores the answer in YesNoCancel, which
 * the caller reads once the show call returns. The three Display methods size the buttons from the
 * window size, set a starting answer and call ShowDialog, using the owner's dispatcher when an
 * owner was given. After that the answer changes only through the buttons, the Escape key or the
 * countdown timer. Once the timer is started, it sets Yes when the count reaches zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using T = System.Drawing;
using System.Windows.Media;
using System.Windows.Input;

namespace VellaTia
{
    /// <summary>
    /// MsgDialog.xaml interaction logic
    /// </summary>
    public partial class MsgDialog : Window
    {
        public enum AnsResult { Yes, No, Cancel }

        public DispatcherTimer FCDTimer;
        /// <summary>
        /// Ticks remaining. Starting from 6, the text shows 5 after the first one-second tick, and
        /// the dialog closes with Yes after the sixth tick.
        /// </summary>
        public int FCDcounter = 6;

        /// <summary>
        /// Read by Window_Loaded to choose which button gets focus, and read by the caller as the
        /// result.
        /// </summary>
        public AnsResult YesNoCancel = AnsResult.No;
        public MsgDialog(string _title = "Warning", Window _window = null)
        {
            InitializeComponent();
            this.Title = _title;
            this.ResizeMode = ResizeMode.NoResize;
            BitmapSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                T.SystemIcons.Warning.Handle,
                System.Windows.Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            DialogIcon.Source = bitmapSource;
            this.WindowStyle = WindowStyle.ToolWindow;
            ContextString.TextWrapping = TextWrapping.Wrap;

            if (_window != null)
            {
                // With an owner set, the Display methods run ShowDialog through the owner's
                // dispatcher, and CenterOwner can position the dialog.
                this.Owner = Window.GetWindow(_window);
            }

            FCDTimer = new DispatcherTimer();
            FCDTimer.Interval = TimeSpan.FromSeconds(1);
            FCDTimer.Tick += FCDTimer_Tick;
        }
        private void MsgDialog_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Escape:
                    // Escape counts as No, not Cancel. The timer is stopped so that a later tick
                    // cannot change the answer.
                    this.YesNoCancel = AnsResult.No;
                    FCDTimer.Stop();
                    this.Close();
                    break;
            }
        }
        private void FCDTimer_Tick(object sender, EventArgs e)
        {
            FCDcounter--;
            // Replaces the message with the count right-aligned in nine characters, so 5 shows as
            // eight spaces followed by 5.
            this.ContextString.Text = string.Format("{0,9}", this.FCDcounter);
            if (FCDcounter == 0)
            {
                this.YesNoCancel = AnsResult.Yes;
                FCDTimer.Stop();
                this.Close();
            }
        }
        private void YesNo_Click(object sender, RoutedEventArgs e)
        {
            // Only the button named Yes_button gives Yes; any other sender counts as No.
            if ((sender as Button).Name == "Yes_button")
            {
                this.YesNoCancel = AnsResult.Yes;
            }
            else
            {
                this.YesNoCancel = AnsResult.No;
            }
            FCDTimer.Stop();
            this.Close();
        }

        public void Display(int x, int y)
        {
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            // Cancel stays as the result if the window closes without a button, Escape or the
            // timer.
            this.YesNoCancel = AnsResult.Cancel;
            // Two equal buttons share the width minus 16 and a 30-unit allowance. For Width 400
            // each button is 177 wide, the left margin is (400-16-354-10)/2 = 10, and No starts at
            // 10+177+10 = 197.
            Yes_button.Width = No_button.Width = (this.Width - 16 - 30) / 2;

            Thickness margin = Yes_button.Margin;
            margin.Left = (this.Width - 16 - Yes_button.Width - No_button.Width - 10) / 2;
            margin.Top = this.Height - 80;
            Yes_button.Margin = margin;

            margin = No_button.Margin;
            margin.Left = Yes_button.Margin.Left + Yes_button.Width + 10;
            margin.Top = Yes_button.Margin.Top;
            No_button.Margin = margin;

            this.Left = x;
            this.Top = y;

            if (this.Owner != null)
            {
                void act(string _s)
                {
                    this.ShowDialog();
                }

                // Invoke runs ShowDialog synchronously on the owner's thread. This method
                // therefore returns only after the dialog closes, when YesNoCancel holds the
                // answer.
                this.Owner.Dispatcher.Invoke(new Action<string>(act), "");
            }
            else
            {
                this.ShowDialog();
            }
        }
        public void DisplayCenter()
        {
            if (this.Owner == null)
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            this.YesNoCancel = AnsResult.Cancel;
            Yes_button.Width = No_button.Width = (this.Width - 16 - 30) / 2;

            Thickness margin = Yes_button.Margin;
            margin.Left = (this.Width - 16 - Yes_button.Width - No_button.Width - 10) / 2;
            margin.Top = this.Height - 80;
            Yes_button.Margin = margin;

            margin = No_button.Margin;
            margin.Left = Yes_button.Margin.Left + Yes_button.Width + 10;
            margin.Top = Yes_button.Margin.Top;
            No_button.Margin = margin;

            if (this.Owner != null)
            {
                void act(string _s)
                {
                    this.ShowDialog();
                }

                this.Owner.Dispatcher.Invoke(new Action<string>(act), "");
            }
            else
            {
                this.ShowDialog();
            }

        }
        public void DisplayCenterWithOnlyYes()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Starting at Yes makes Window_Loaded give focus to the Yes button.
            this.YesNoCancel = AnsResult.Yes;
            No_button.Visibility = System.Windows.Visibility.Hidden;
            Yes_button.Width = No_button.Width = (this.Width - 16 - 30) / 2;

            Thickness margin = Yes_button.Margin;
            // Centers the lone Yes button. For Width 400 its width is 177 and its left margin is
            // (400-16-177-10)/2 = 98.5; No still gets a width even though it is hidden.
            margin.Left = (this.Width - 16 - Yes_button.Width - 10) / 2;
            margin.Top = this.Height - 80;
            Yes_button.Margin = margin;

            if (this.Owner != null)
            {
                void act(string _s)
                {
                    this.ShowDialog();
                }

                this.Owner.Dispatcher.Invoke(new Action<string>(act), "");
            }
            else
            {
                this.ShowDialog();
            }
            // Set again after the dialog closes, so the caller always reads Yes, whether the
            // dialog was closed by the button, Escape or the timer.
            this.YesNoCancel = AnsResult.Yes;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Display and DisplayCenter start at Cancel, so No gets focus in those cases.
            if (this.YesNoCancel == AnsResult.Yes)
            {
                Yes_button.Focus();
            }
            else
            {
                No_button.Focus();
            }
        }
    }
}
