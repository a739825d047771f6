/*
 * Serves fixed byte bodies over HTTP on the loopback interface for tests. The constructor finds a
 * free port, registers it as the HttpListener prefix and starts a background thread. Each
 * request's path is looked up in Files, which Add or the test fill, and is answered with that body
 * or with a 404. Dispose closes the listener, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VellaTia.Tests
{
    /// <summary>An HTTP server on 127.0.0.1 that answers the paths it is given and 404 otherwise.</summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly string Root;

        public LoopbackServer()
        {
            // A TcpListener on port 0 finds a free port; it is stopped again so the HttpListener
            // can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Root = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Root + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Add(string path, string text) => Files[path] = Encoding.ASCII.GetBytes(text);

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                // The lookup uses the path only, so a query string does not change which body is
                // sent.
                if (Files.TryGetValue(context.Request.Url.AbsolutePath, out byte[] body))
                {
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
