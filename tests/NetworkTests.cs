/*
 * Drives the game's TCP Connection against a local GameServer and checks framing, heartbeats,
 * timeouts, retries, size limits and reconnects through the log lines they produce. Each test
 * connects through Connect, then advances frames with EngineLoop and reads back what arrived from
 * Log, or what the server recorded in m_Received. Several tests set Connection's timing fields,
 * socket or Time.frameCount directly to force a case at once.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class NetworkTests : EngineTest
{
    /// <summary>
    /// One server per test; Connect dials its Port, and m_Received keeps each packet it got, in
    /// order.
    /// </summary>
    private GameServer m_Server = new GameServer();

    public NetworkTests()
    {
        Application.targetFrameRate = 60;
    }

    public override void Dispose()
    {
        base.Dispose();
        m_Server.Dispose();
    }

    /// <summary>
    /// Waits up to 1000 frames for net.OnConnected; the proxy argument is not used, so
    /// Connect(null) relies on Lua booted earlier in the test.
    /// </summary>
    private Connection Connect(LuaProxy proxy)
    {
        Connection c = Connection.GetInstance();
        c.ConnectTCP("127.0.0.1", m_Server.Port);
        Assert.True(EngineLoop.RunUntil(() => Logged("net.OnConnected"), 1000), "not connected");
        return c;
    }

    /// <summary>
    /// One int gives an 8-byte packet, as the 8-byte copy of PacketOf(4) below relies on; three
    /// ints give 16.
    /// </summary>
    private static byte[] PacketOf(params int[] values)
    {
        Datapack p = Datapack.GetPackInst();
        p.PacketPrepare();
        foreach (int v in values) p.PackInt(v);
        return p.GetPackData();
    }

    private string[] Arrived()
    {
        // Copies under the lock on Log, so callers count and compare a snapshot.
        lock (Log) return Log.FindAll(l => l.StartsWith("net.OnPacketArrived")).ToArray();
    }

    [Fact]
    public void PacketsSentComeBackInOrder()
    {
        Connection c = Connect(BootLua());
        c.SendData(PacketOf(7));
        c.SendData(PacketOf(7, 8));
        // Three arrivals for two sends: one packet reaches the client after connecting, and the
        // logged number is a size, so 8, 8 and 12 are that packet, PacketOf(7) and PacketOf(7, 8).
        Assert.True(EngineLoop.RunUntil(() => Arrived().Length == 3, 300));
        Assert.Equal(new[] { "net.OnPacketArrived 8", "net.OnPacketArrived 8", "net.OnPacketArrived 12" }, Arrived());
        // The unpack buffer holds the last packet read, the same bytes as the second one sent.
        Assert.Equal(PacketOf(7, 8), Datapack.GetUnpackInst().m_Buff);

        // A length of 0 sends the rest of the array from the start index.
        byte[] tail = new byte[10];
        // PacketOf(9) fills indices 2 to 9 of the ten bytes, so offset 2 with length 0 sends
        // exactly those 8 bytes.
        PacketOf(9).CopyTo(tail, 2);
        c.SendData(tail, 2, 0);
        Assert.True(EngineLoop.RunUntil(() => Arrived().Length == 4, 300));
        // Index 2 because the server already holds the two earlier sends.
        Assert.Equal(PacketOf(9), m_Server.m_Received[2]);
    }

    [Fact]
    public void AHeartbeatGoesOutWhenDue()
    {
        Connection c = Connect(BootLua());
        // A frame right after connecting must not send a heartbeat yet.
        EngineLoop.Frame();
        Assert.Empty(m_Server.m_Received);
        // Backdating the last heartbeat by 181 seconds makes one due; the server must then get
        // exactly one packet, the single int -998.
        c.m_LastSendHeartPacket = Time.realtimeSinceStartup - 181f;
        EngineLoop.Frame();
        Assert.True(EngineLoop.RunUntil(() => m_Server.m_Received.Count == 1, 300));
        Assert.Equal(PacketOf(-998), m_Server.m_Received[0]);
    }

    [Fact]
    public void TheLinkDropsAfter35SecondsWithoutAPacketOrWithoutNetwork()
    {
        Connection c = Connect(BootLua());
        // 36 seconds is one past the 35-second limit, so a single frame drops the link.
        c.m_LastRecvTime = c.m_CurTime - 36f;
        EngineLoop.Frame();
        Assert.True(Logged("net.OnDisconnected"));
        Assert.False(c.IsValidate());

        // Cleared so the next check sees only the second disconnect.
        Log.Clear();
        Connect(null);
        Application.internetReachability = NetworkReachability.NotReachable;
        EngineLoop.Frame();
        Assert.True(Logged("net.OnDisconnected"));
    }

    [Fact]
    public void ConnectFailsAfterTheRetries()
    {
        BootLua();
        Connection c = Connection.GetInstance();
        // Nothing is expected to answer on loopback port 1, so each attempt fails until the
        // retries run out at 10.
        c.ConnectTCP("127.0.0.1", 1);
        Assert.True(EngineLoop.RunUntil(() => Logged("net.OnConnectFailed"), 100));
        Assert.Equal(10, c.m_TryTimes);
    }

    [Fact]
    public void PacketsAreCutOutOfTheStreamWhateverTheReads()
    {
        Connection c = Connect(BootLua());
        byte[] a = PacketOf(1, 2, 3);
        // Only 6 of the 16 bytes of PacketOf(1, 2, 3) go out, so after ten frames the only arrival
        // is the one from connecting.
        m_Server.SendRaw(new byte[] { a[0], a[1], a[2], a[3], a[4], a[5] });
        EngineLoop.RunFrames(10);
        Assert.Single(Arrived());
        // The remaining 10 bytes plus the 8-byte PacketOf(4) go in one 18-byte write that must
        // split into packets of 16 and 8.
        byte[] rest = new byte[a.Length - 6 + 8];
        Array.Copy(a, 6, rest, 0, a.Length - 6);
        Array.Copy(PacketOf(4), 0, rest, a.Length - 6, 8);
        m_Server.SendRaw(rest);
        Assert.True(EngineLoop.RunUntil(() => Arrived().Length == 3, 300));
        Assert.Equal(new[] { "net.OnPacketArrived 8", "net.OnPacketArrived 16", "net.OnPacketArrived 8" }, Arrived());

        // Four bytes holding m_MaxRecvSize, in machine byte order, start the next packet at the
        // receive limit, which must drop the link.
        m_Server.SendRaw(BitConverter.GetBytes(Connection.m_MaxRecvSize));
        Assert.True(EngineLoop.RunUntil(() => Logged("net.OnDisconnected"), 300));
    }

    [Fact]
    public void AServerThatClosesTheLinkIsSeenAtOnceAndReportedOnTheMainThread()
    {
        Connect(BootLua());
        int thread = 0;
        // Records which thread logged the disconnect; it must be the test thread running
        // EngineLoop.
        Action<string, string> onLog = (kind, text) => { if (text == "net.OnDisconnected") thread = Environment.CurrentManagedThreadId; };
        Debug.logged += onLog;
        m_Server.Dispose();
        Assert.True(EngineLoop.RunUntil(() => Logged("net.OnDisconnected"), 300));
        Debug.logged -= onLog;
        Assert.Equal(Environment.CurrentManagedThreadId, thread);
    }

    [Fact]
    public void SendingTooMuchOrWhileNotConnectedDropsTheLink()
    {
        Connection c = Connect(BootLua());
        // One byte over m_MaxSendSize drops the link inside SendData itself, before any frame, and
        // nothing reaches the server.
        c.SendData(new byte[Connection.m_MaxSendSize + 1]);
        Assert.True(Logged("net.OnDisconnected"));
        Assert.Empty(m_Server.m_Received);

        Log.Clear();
        // A new socket that never connected replaces the live one; sending on it must drop the
        // link too.
        c.m_Socket = new System.Net.Sockets.Socket(System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
        c.SendData(PacketOf(1));
        Assert.True(Logged("net.OnDisconnected"));
    }

    [Fact]
    public void ANetworkChangeReconnectsOnThe150thFrameUntilDisconnectWithReset()
    {
        Connection c = Connect(BootLua());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // The next frame is 300, a multiple of 150, where the reachability change leads to a drop
        // and a second connect.
        Time.frameCount = 299;
        EngineLoop.Frame();
        Assert.True(Logged("net.OnDisconnected"));
        Assert.True(EngineLoop.RunUntil(() => LoggedCount("net.OnConnected") == 2, 1000));
        int connections = m_Server.m_Connections;

        c.Disconnect(true);
        // Moves just before the next multiple of 150, e.g. 320 becomes 449, so frame 450 falls
        // inside the five frames; after Disconnect(true) no new connection may reach the server.
        Time.frameCount = Time.frameCount / 150 * 150 + 149;
        EngineLoop.RunFrames(5);
        Assert.False(c.IsValidate());
        Assert.Equal(connections, m_Server.m_Connections);
    }

    [Fact]
    public void APendingConnectIsLeftToFinishAndALateOneIsIgnoredAfterAReconnect()
    {
        BootLua();
        Connection c = Connection.GetInstance();
        // A server whose accept queue is full: a connect to it stays pending.
        TcpListener full = new TcpListener(IPAddress.Loopback, 0);
        // Backlog of 1, filled by the four client sockets; the sleep lets their connects settle
        // first.
        full.Start(1);
        Socket[] queued = new Socket[4];
        for (int i = 0; i < queued.Length; i++)
        {
            queued[i] = new Socket(SocketType.Stream, ProtocolType.Tcp);
            queued[i].ConnectAsync(full.LocalEndpoint);
        }
        Thread.Sleep(100);
        c.ConnectTCP("127.0.0.1", ((IPEndPoint)full.LocalEndpoint).Port);
        // Through frame 300 this pending socket must be kept, not replaced, and no disconnect
        // logged.
        Socket pending = c.m_Socket;
        Time.frameCount = 299;
        EngineLoop.RunFrames(2);
        Assert.Same(pending, c.m_Socket);
        Assert.False(Logged("net.OnDisconnected"));

        // Each replaced connect ends late, on the socket that replaced it.
        for (int i = 0; i < 5; i++)
        {
            // Five connects to the full listener are each dropped while pending; a later connect
            // to the real server must still report net.OnConnected.
            c.Disconnect(false);
            c.ConnectTCP("127.0.0.1", ((IPEndPoint)full.LocalEndpoint).Port);
        }
        c.Disconnect(false);
        c.ConnectTCP("127.0.0.1", m_Server.Port);
        Assert.True(EngineLoop.RunUntil(() => Logged("net.OnConnected"), 1000));
        full.Stop();
        foreach (Socket s in queued) s.Close();
    }
}
