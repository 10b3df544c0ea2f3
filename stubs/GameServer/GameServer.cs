// Stand-in for the game server (not rebuilt): on 127.0.0.1 it speaks the packet format (4-byte
// little-endian body length, then the body). It greets each client with a first packet and answers every
// packet with the same packet.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class GameServer : IDisposable
{
    private TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
    private List<TcpClient> m_Clients = new List<TcpClient>();

    public List<byte[]> m_Received = new List<byte[]>();
    public int m_Connections;

    public GameServer()
    {
        m_Listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

    private void Accept()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = m_Listener.AcceptTcpClient();
            }
            catch (SocketException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            lock (m_Clients) { m_Clients.Add(client); m_Connections++; }
            try
            {
                Send(client, BitConverter.GetBytes(4), BitConverter.GetBytes(0));
            }
            catch (Exception)
            {
                // The client closed at once: drop it.
                lock (m_Clients) m_Clients.Remove(client);
                client.Close();
                continue;
            }
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    private void Serve(TcpClient client)
    {
        NetworkStream s = client.GetStream();
        byte[] head = new byte[4];
        try
        {
            while (Read(s, head))
            {
                byte[] body = new byte[BitConverter.ToInt32(head, 0)];
                if (!Read(s, body)) return;
                byte[] packet = new byte[4 + body.Length];
                head.CopyTo(packet, 0);
                body.CopyTo(packet, 4);
                lock (m_Clients) m_Received.Add(packet);
                Send(client, packet);
            }
        }
        catch (Exception)
        {
        }
    }

    private static bool Read(NetworkStream s, byte[] buff)
    {
        int got = 0;
        while (got < buff.Length)
        {
            int n = s.Read(buff, got, buff.Length - got);
            if (n <= 0) return false;
            got += n;
        }
        return true;
    }

    private static void Send(TcpClient client, params byte[][] parts)
    {
        lock (client)
            foreach (byte[] p in parts) client.GetStream().Write(p, 0, p.Length);
    }

    // Sends raw bytes to every client, whole packets or not.
    public void SendRaw(byte[] bytes)
    {
        lock (m_Clients)
            foreach (TcpClient c in m_Clients) Send(c, bytes);
    }

    public void Dispose()
    {
        m_Listener.Stop();
        lock (m_Clients)
            foreach (TcpClient c in m_Clients) c.Close();
    }
}
