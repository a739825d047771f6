using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VellaTia.Tests
{
    /// <summary>An FTP server on 127.0.0.1 that serves one file by name (passive mode, one client at a time).</summary>
    public sealed class LoopbackFtpServer : IDisposable
    {
        private readonly TcpListener control = new TcpListener(IPAddress.Loopback, 0);
        public readonly string Root;
        public string FileName;
        public byte[] Content;

        public LoopbackFtpServer()
        {
            control.Start();
            // Port 0 asks the system for a free port, so the actual port is read back only after
            // Start.
            Root = "ftp://127.0.0.1:" + ((IPEndPoint)control.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = control.AcceptTcpClient())
                        Session(client.GetStream());
                }
            }
            catch (Exception) { }
        }

        private void Session(NetworkStream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            void Reply(string line) { byte[] b = Encoding.ASCII.GetBytes(line + "\r\n"); stream.Write(b, 0, b.Length); }
            TcpListener data = null;
            Reply("220 ready");
            for (string line; (line = reader.ReadLine()) != null;)
            {
                // Example: "RETR /pub/a.bin" gives verb RETR and arg "/pub/a.bin"; a bare "PWD"
                // has no space after the verb, so arg is empty.
                string verb = line.Split(' ')[0].ToUpperInvariant(), arg = line.Length > verb.Length ? line.Substring(verb.Length + 1) : "";
                if (verb == "USER") Reply("331 password");
                else if (verb == "PASS") Reply("230 logged in");
                else if (verb == "PWD") Reply("257 \"/\"");
                else if (verb == "PASV")
                {
                    data = new TcpListener(IPAddress.Loopback, 0);
                    data.Start();
                    int port = ((IPEndPoint)data.LocalEndpoint).Port;
                    // The port goes out as its high and low byte, so 50001 becomes 195,81.
                    Reply($"227 Entering Passive Mode (127,0,0,1,{port / 256},{port % 256})");
                }
                else if (verb == "RETR" && data != null && Content != null && arg.EndsWith(FileName))
                {
                    Reply("150 sending");
                    using (TcpClient d = data.AcceptTcpClient())
                        d.GetStream().Write(Content, 0, Content.Length);
                    data.Stop();
                    Reply("226 done");
                }
                else if (verb == "RETR") Reply("550 no such file");
                else if (verb == "QUIT") { Reply("221 bye"); return; }
                else Reply("200 ok");
            }
        }

        public void Dispose() => control.Stop();
    }
}
