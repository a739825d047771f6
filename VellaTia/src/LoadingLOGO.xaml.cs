/*
 * Plays a splash animation by swapping LOGOib's image on a 5 ms DispatcherTimer that starts when
 * the window loads. Once frameindex reaches 300 the window sets IsFinished and closes itself. Stop
 * ends the splash from outside, first waiting briefly for the animation to finish.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Threading;

namespace VellaTia
{
    public partial class LoadingLOGO : Window
    {
        private DispatcherTimer logoTimer;
        private int frameindex = 0;
        private bool IsFinished = false;

        public LoadingLOGO()
        {
            InitializeComponent();

            logoTimer = new DispatcherTimer();
            logoTimer.Interval = TimeSpan.FromMilliseconds(5);
            logoTimer.Tick += logoTimer_Tick;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            logoTimer.Start();
        }

        private void logoTimer_Tick(object sender, EventArgs e)
        {
            // Ticks 0 to 32 load frames Frame00 to Frame32 and tick 33 loads the final image.
            // Ticks 34 to 299 only count, which holds that image on screen.
            if (frameindex <= 32)
                LOGOib.ImageSource = new BitmapImage(new Uri(string.Format("pack://application:,,,/Resources/SMCLOGO_Frame{0:00}.png", frameindex)));
            else if (frameindex == 33)
                LOGOib.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/SMCLOGO_EX.png"));
            else if (frameindex >= 300)
            {
                IsFinished = true;
                logoTimer.Stop();
                this.Close();
            }
            frameindex++;
        }

        public void Stop()
        {
            // Waits at most 150 × 10 ms, about 1.5 s, for the tick handler to set IsFinished.
            for (int i = 0; i < 150; i++)
            {
                if (IsFinished)
                    break;
                Thread.Sleep(10);
            }
            logoTimer.Stop();
            try
            {
                if (!this.Dispatcher.HasShutdownFinished)
                {
                    // Invoke runs Close on the window's dispatcher thread, so Stop works from
                    // other threads; any exception here is swallowed.
                    this.Dispatcher.Invoke(new Action(() => { this.Close(); }));
                }
            }
            catch { }
        }
    }
}
