// Stand-in for the game's patch server (not rebuilt): serves the files under a folder over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Threading;

public class PatchServer : IDisposable
{
    private HttpListener m_Listener = new HttpListener();
    private string m_Root;

    public PatchServer(string root, int port)
    {
        m_Root = Path.GetFullPath(root);
        m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = m_Listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            string file = Path.GetFullPath(Path.Combine(m_Root, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/')));
            if (file.StartsWith(m_Root) && File.Exists(file))
            {
                byte[] data = File.ReadAllBytes(file);
                ctx.Response.ContentLength64 = data.Length;
                ctx.Response.OutputStream.Write(data, 0, data.Length);
            }
            else
            {
                ctx.Response.StatusCode = 404;
            }
            ctx.Response.Close();
        }
    }

    public void Dispose()
    {
        m_Listener.Stop();
    }
}
