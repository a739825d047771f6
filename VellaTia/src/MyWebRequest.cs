/*
 * Finds a BIOS archive link on a downloads page and fetches the file over HTTP or FTP.
 * ExtractWebPageInfo loads the page, finds MB_str, and reads the ID= value and .zip link text that
 * follow it to fill BIOSURLHttp, BIOSURLFtp and FileName. If the first link's name is rejected, it
 * falls back to SearchAgain. HttpDownloadFile or FtpDownloadFile must run afterwards, because they
 * read those fields. They stream the file to disk in 2048-byte chunks and update downloadbytes,
 * and the HTTP method also updates HeadLength. The three bool methods report failure by returning
 * false instead of throwing.
 */
using System;
using System.IO;
using System.Net;

namespace VellaTia
{
    public class MyWebRequest
    {
        /// <summary>
        /// Held only while ExtractWebPageInfo runs. Both are closed and set back to null before it
        /// returns.
        /// </summary>
        public HttpWebRequest request = null;
        public HttpWebResponse response = null;
        /// <summary>
        /// Expected size of the HTTP download. A ContentLength of -1 falls back to the
        /// Content-Length header, and a missing header gives 0.
        /// </summary>
        public long HeadLength = 0;
        /// <summary>
        /// Bytes written so far by the current download; reset to 0 when a download starts.
        /// </summary>
        public int downloadbytes = 0;

        public string FileName = "";
        public string BIOSVersion = "";
        public string BIOSURLFtp = "";
        public string BIOSURLHttp = "";
        /// <summary>The servers that hold the BIOS files; a setting, so that a test can point them at loopback.</summary>
        public static string FtpHost = "ftp://ftp.vendor.example";
        public static string HttpHost = "https://www.vendor.example";

        public MyWebRequest()
        {
            // ServicePointManager is process-wide, so creating any instance raises the connection
            // limit for every later HTTP request in the process.
            ServicePointManager.DefaultConnectionLimit = 200;
        }
        public bool ExtractWebPageInfo(string URL, int timeout, string MB_str, string folder)
        {
            bool status = false;
            StreamReader read = null;
            string readstr = null;
            int start = 0;

            try
            {
                GC.Collect();
                request = (HttpWebRequest)WebRequest.Create(URL);
                // A null proxy sends the request directly and ignores the system proxy settings.
                request.Proxy = null;
                request.KeepAlive = true;
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                request.Accept = "*/*";
                request.AllowAutoRedirect = true;
                request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; rv:11.0) like Gecko";
                request.Method = "GET";
                // Sends the current Windows user's credentials if the server asks for
                // authentication.
                request.UseDefaultCredentials = true;
                using (HttpWebResponse httpWebResponse = response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        read = new StreamReader(response.GetResponseStream());
                        readstr = read.ReadToEnd();
                        bool found = false;
                        int searchingpos = 0;
                        // Accepts MB_str only when it is followed by '.', space, tab or '<',
                        // ignoring case. For MB_str X1, the text X10< is skipped and X1< is
                        // accepted. If MB_str ends the page, Substring throws and the catch leaves
                        // status false.
                        while (true)
                        {
                            start = readstr.IndexOf(MB_str, searchingpos, StringComparison.CurrentCultureIgnoreCase);
                            if (start < 0)
                            {
                                break;
                            }
                            string tmpstr = readstr.Substring(start + MB_str.Length, 1);
                            if (tmpstr == "." || tmpstr == " " || tmpstr == "\t" || tmpstr == "<")
                            {
                                found = true;
                                break;
                            }
                            searchingpos = start + MB_str.Length;
                        }
                        if (found)
                        {
                            // Searches from the match for the next ID=, so the link must come
                            // after the matched name. IndexOf returns -1 when there is none.
                            start = readstr.IndexOf("ID=", start, StringComparison.CurrentCultureIgnoreCase);
                            if (start > 0)
                            {
                                int end = readstr.IndexOf("\"", start);
                                int end1 = readstr.IndexOf(">", end);
                                int end2 = readstr.IndexOf(".zip", end, StringComparison.CurrentCultureIgnoreCase);
                                // The ID runs from after ID= up to the next quote. The file name
                                // runs from after the next '>' through .zip: with '>' at 10 and
                                // '.' at 16, the length 16-10+3 = 9 covers BIOS1.zip.
                                BIOSURLFtp = FtpHost + "/Bios/softfiles/" + readstr.Substring(start + 3, end - start - 3) + "/" + readstr.Substring(end1 + 1, end2 - end1 + 3);
                                BIOSURLHttp = HttpHost + "/Bios/softfiles/" + readstr.Substring(start + 3, end - start - 3) + "/" + readstr.Substring(end1 + 1, end2 - end1 + 3);
                                FileName = readstr.Substring(end1 + 1, end2 - end1 + 3);
                                // A name shorter than four characters makes Substring throw, which
                                // ends in the catch with false. Only a name that passes both
                                // checks is joined to folder.
                                if (FileName.Substring(0, 4) == "BIOS" && IsPlainFileName(FileName))
                                {
                                    FileName = folder + "\\" + readstr.Substring(end1 + 1, end2 - end1 + 3);
                                    status = true;
                                }
                                else
                                {
                                    // Searches for another match after this link's '>'. On success
                                    // SearchAgain has already replaced FileName and the URLs, and
                                    // only the folder is added here. On failure those fields keep
                                    // the rejected values, so only the return value shows success.
                                    status = SearchAgain(readstr, MB_str, end1);
                                    if (status == true)
                                        FileName = folder + "\\" + FileName;
                                }
                            }
                        }
                    }
                }
                
            }
            catch
            {
            }
            // Cleanup runs after the catch on every path. The response was already disposed by the
            // using block, and Abort releases the request.
            if (read != null)
            {
                read.Close();
                read = null;
            }
            if (response != null)
            {
                response.Close();
                response = null;
            }
            if (request != null)
            {
                request.Abort();
                request = null;
            }
            return status;
        }
        /// <summary>
        /// Repeats the first search from startpos but tries only one more match. If that link's
        /// name is also rejected, it returns false without searching further. Exceptions from
        /// Substring propagate to the catch in ExtractWebPageInfo.
        /// </summary>
        private bool SearchAgain(string readstr, string MB_str, int startpos)
        {
            bool status = false;
            int start = 0;
            bool found = false;
            while (true)
            {
                start = readstr.IndexOf(MB_str, startpos, StringComparison.CurrentCultureIgnoreCase);
                if (start < 0)
                {
                    break;
                }
                string tmpstr = readstr.Substring(start + MB_str.Length, 1);
                if (tmpstr == "." || tmpstr == " " || tmpstr == "\t" || tmpstr == "<")
                {
                    found = true;
                    break;
                }
                startpos = start + MB_str.Length;
            }
            if (found)
            {
                start = readstr.IndexOf("ID=", start, StringComparison.CurrentCultureIgnoreCase);
                if (start > 0)
                {
                    int end = readstr.IndexOf("\"", start);
                    int end1 = readstr.IndexOf(">", end);
                    int end2 = readstr.IndexOf(".zip", end, StringComparison.CurrentCultureIgnoreCase);
                    BIOSURLFtp = FtpHost + "/Bios/softfiles/" + readstr.Substring(start + 3, end - start - 3) + "/" + readstr.Substring(end1 + 1, end2 - end1 + 3);
                    BIOSURLHttp = HttpHost + "/Bios/softfiles/" + readstr.Substring(start + 3, end - start - 3) + "/" + readstr.Substring(end1 + 1, end2 - end1 + 3);
                    FileName = readstr.Substring(end1 + 1, end2 - end1 + 3);
                    if (FileName.Substring(0, 4) == "BIOS" && IsPlainFileName(FileName))
                    {
                        status = true;
                    }
                }
            }
            return status;
        }
        private static bool IsPlainFileName(string name)
        {
            // Rejects null, empty, . and .., and any character listed by
            // Path.GetInvalidFileNameChars, which on Windows includes both slash characters.
            return !string.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "."
                && name != "..";
        }
        public bool HttpDownloadFile(int timeout)
        {
            bool status = false;
            HttpWebRequest requestDownload = null;
            HttpWebResponse responseDownload = null;
            Stream readerDownload = null;
            FileStream writerDownload = null;

            try
            {
                requestDownload = (HttpWebRequest)WebRequest.Create(BIOSURLHttp);
                requestDownload.Method = "GET";
                requestDownload.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; rv:11.0) like Gecko";
                // Timeout covers getting the response, and ReadWriteTimeout covers each stream
                // read or write. ReadTimeout is set again on the stream below.
                requestDownload.Timeout = requestDownload.ReadWriteTimeout = timeout;
                requestDownload.Proxy = null;
                responseDownload = (HttpWebResponse)requestDownload.GetResponse();
                readerDownload = responseDownload.GetResponseStream();
                // The existing file is removed only after the response arrives, so a request that
                // fails earlier leaves the old file in place.
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
                // FileShare.ReadWrite lets other handles open the file while it is being written.
                writerDownload = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                HeadLength = responseDownload.ContentLength;
                if (HeadLength <= 0)
                {
                    HeadLength = Convert.ToInt64(responseDownload.Headers.Get("Content-Length"));
                }
                downloadbytes = 0;
                readerDownload.ReadTimeout = timeout;
                int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];
                // Reads until Read returns 0 at the end of the stream. A chunk can be shorter than
                // 2048 bytes, so only readedSize bytes are written and counted.
                int readedSize = readerDownload.Read(buffer, 0, bufferSize);
                while (readedSize > 0)
                {
                    downloadbytes += readedSize;
                    writerDownload.Write(buffer, 0, readedSize);
                    readedSize = readerDownload.Read(buffer, 0, bufferSize);
                }
                // status becomes true only after the whole stream has been written and the file
                // closed.
                writerDownload.Close();
                status = true;
                readerDownload.Close();
                responseDownload.Close();
                responseDownload = null;
                requestDownload.Abort();
                requestDownload = null;
            }
            catch (Exception)
            {
                // A partial file can stay on disk, because the writer is closed but the file is
                // not deleted.
                AbortDownload(requestDownload, writerDownload);
            }
            return status;
        }
        public bool FtpDownloadFile(int timeout)
        {
            bool status = false;
            FtpWebRequest requestDownload = null;
            FtpWebResponse responseDownload = null;
            Stream readerDownload = null;
            FileStream writerDownload = null;

            try
            {
                requestDownload = (FtpWebRequest)WebRequest.Create(BIOSURLFtp);
                // RETR fetches the file, and binary mode transfers the bytes without any
                // line-ending conversion.
                requestDownload.Method = "RETR";
                requestDownload.UseBinary = true;
                requestDownload.Timeout = requestDownload.ReadWriteTimeout = timeout;
                responseDownload = (FtpWebResponse)requestDownload.GetResponse();
                readerDownload = responseDownload.GetResponseStream();
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
                writerDownload = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                // HeadLength is not set for FTP, so it keeps any value left by an earlier HTTP
                // download.
                downloadbytes = 0;
                readerDownload.ReadTimeout = timeout;
                int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];
                int readedSize = readerDownload.Read(buffer, 0, bufferSize);
                while (readedSize > 0)
                {
                    downloadbytes += readedSize;
                    writerDownload.Write(buffer, 0, readedSize);
                    readedSize = readerDownload.Read(buffer, 0, bufferSize);
                }
                writerDownload.Close();
                status = true;
                readerDownload.Close();
                responseDownload.Close();
                responseDownload = null;
                requestDownload.Abort();
                requestDownload = null;
            }
            catch (Exception)
            {
                AbortDownload(requestDownload, writerDownload);
            }
            return status;
        }
        /// <summary>
        /// Lets a failed transfer go. Abort drops the response and its connection without draining
        /// the rest or waiting on the server, and does not throw; the file's Close is guarded, as a
        /// failing Close would escape the caller's catch.
        /// </summary>
        private static void AbortDownload(WebRequest request, FileStream writer)
        {
            if (request != null) request.Abort();
            try
            {
                if (writer != null) writer.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
