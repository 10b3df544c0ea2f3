// Stand-in for the Unity engine (not rebuilt): WWW over file:// and http://, the asset cache settings, and Ping.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static HttpClient s_Client = new HttpClient();
        private volatile bool m_Done;

        public string url;
        public string error;
        public byte[] bytes;
        public float progress;

        public WWW(string url)
        {
            this.url = url;
            new Thread(Fetch) { IsBackground = true }.Start();
        }

        private void Fetch()
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    HttpResponseMessage r = s_Client.GetAsync(url).Result;
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    else bytes = r.Content.ReadAsByteArrayAsync().Result;
                }
                else
                {
                    string path = url.StartsWith("file://") ? url.Substring(7) : url;
                    if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                    else error = "Couldn't open file " + path;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            if (bytes == null) bytes = new byte[0];
            // progress stays 0 until the fetch ends and then jumps to 1, while Unity updates it as
            // the download goes.
            progress = 1f;
            m_Done = true;
        }

        public bool isDone { get { return m_Done; } }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// Does nothing here; Unity's Dispose stops a running download.
        /// </summary>
        public void Dispose() { }
    }

    public static class Caching
    {
        public static bool enabled = true;
        public static bool ready = true;
        public static long maximumAvailableDiskSpace = 4L * 1024 * 1024 * 1024;
        public static long spaceOccupied;
        public static long spaceFree { get { return maximumAvailableDiskSpace - spaceOccupied; } }

        public static bool CleanCache()
        {
            // Only resets the counter; unlike Unity, no cached file is deleted.
            spaceOccupied = 0;
            return true;
        }
    }

    public class Ping
    {
        private volatile bool m_Done;

        public int time = -1;

        public Ping(string address)
        {
            new Thread(() =>
            {
                try
                {
                    System.Net.NetworkInformation.PingReply r = new System.Net.NetworkInformation.Ping().Send(address, 2000);
                    if (r.Status == System.Net.NetworkInformation.IPStatus.Success) time = (int)r.RoundtripTime;
                }
                catch (Exception)
                {
                }
                m_Done = true;
            }) { IsBackground = true }.Start();
        }

        public bool isDone { get { return m_Done; } }

        public void DestroyPing() { }
    }
}
