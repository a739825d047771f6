/*
 * Routes BIOS-update progress text onto a label of the update form, marshalling every change onto
 * the form's thread through Invoke. Any exception from Invoke is discarded. lasttext mirrors the
 * label so DisplayLastLine can rewrite the tail without growing it, and Clear resets the counter,
 * the label and the mirror together.
 */
using System;

namespace VellaTia
{
    public class MonitorShowView : MonitorShowInterface
    {
        private VellaTia.BIOSupdateForm host;
        public MonitorShowView(VellaTia.BIOSupdateForm _h)
        {
            this.host = _h;
        }
        string lasttext = "";
        private int linecount = 0;
        public void AppendText(string s)
        {
            // Counted on the caller's thread before the UI update. After 16 appends the scroll bar
            // is shown.
            linecount++;
            try
            {
                host.Invoke((Action<string>)delegate(string _s)
                {
                    if (linecount >= 16)
                    {
                        host.scrollBarEx9.Visible = true;
                    }
                    host.BIOSUpdateLabel.Text += _s;
                    // Saved so later DisplayLastLine calls start from this text rather than
                    // accumulating.
                    lasttext = host.BIOSUpdateLabel.Text;
                }, s);
            }
            catch
            {
                //ignore error
            }
        }

        public void DisplayLastLine(string s)
        {
            try
            {
                host.Invoke((Action<string>)delegate(string _s)
                {

                    // The label is first set to the saved text plus padding, then to the saved
                    // text plus the new tail. Each call therefore replaces the previous tail
                    // instead of appending to it.
                    host.BIOSUpdateLabel.Text = lasttext + "    ";
                    host.BIOSUpdateLabel.Text = lasttext + _s;
                }, s);
            }
            catch
            {
                //ignore error
            }
        }

        public void Clear()
        {
            // Reset outside Invoke, so it takes effect even if the UI update fails.
            linecount = 0;
            try
            {
                host.Invoke((Action<int>)delegate(int _i)
                {
                    host.scrollBarEx9.Visible = false;
                    host.BIOSUpdateLabel.Text = "";
                    lasttext = "";
                }, 0);
            }
            catch
            {
                //ignore error
            }
        }
    }
}
