using System;
using System.IO;
using System.Text;

namespace VellaTia
{
    /// <summary>
    /// Appends lines to a log file. logEncoding writes UTF-8 (for text such as °C), else ASCII;
    /// append = false starts the file anew.
    /// </summary>
    public class logDebug
    {
        private readonly string file;
        private readonly Encoding encoding;
        private readonly object mlock = new object();

        public logDebug(string file, bool logEncoding = false, bool append = true)
        {
            this.file = file;
            encoding = logEncoding ? Encoding.UTF8 : Encoding.ASCII;
            if (!append)
                File.WriteAllText(file, "", encoding);
        }

        /// <summary>The text as it is.</summary>
        public void JustLog(string text)
        {
            lock (mlock)
                File.AppendAllText(file, text + Environment.NewLine, encoding);
        }

        /// <summary>The text behind the date and time.</summary>
        public void WriteLogDebug(string text)
        {
            JustLog(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ") + text);
        }

        /// <summary>A CSV row: date, time, then the text.</summary>
        public void CommaWriteLogDebug(string text)
        {
            JustLog(DateTime.Now.ToString("yyyy/MM/dd, HH:mm:ss,") + text);
        }
    }
}
