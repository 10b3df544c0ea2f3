/*
 * Keeps one TCP link to a host and turns its traffic into calls to Lua functions named net.<event>
 * on Unity's main thread. Connect and receive callbacks run on socket threads. They cut whole
 * packets out of a shared receive buffer and queue them, with event names, under m_QueueLock.
 * Update later moves these queues to executing lists and dispatches them within a per-frame time
 * budget. Sends go through a FIFO of Packet objects under m_SendLock: only the head is in flight,
 * and each send callback starts the next one. CheckHeart and FixedUpdate drop the link after
 * silence or a network change and then reconnect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Awake makes the newest instance the static singleton. Callbacks touch fields from socket threads
/// while Update, FixedUpdate and the Lua handlers run on the main thread.
/// </summary>
public class Connection : MonoBehaviour
{
    /// <summary>
    /// Name of the GameObject that GetInstance creates when no instance exists yet.
    /// </summary>
    public static string CONNECTION_OBJECT = "connection";

    // 接收区大小
    public static int m_PerRecvSize = 4100;

    // 包大小上限
    public static int m_MaxRecvSize = 1048580;

    // 发送区上限
    public static int m_MaxSendSize = 1028;

    // 接收区
    private byte[] m_RecvBuff = new byte[m_MaxRecvSize * 2 + 1];

    // 网络Socket
    public Socket m_Socket;

    // 发送队列
    public List<Packet> m_PacketList = new List<Packet>();

    // 队列锁
    public object m_QueueLock = new object();

    // 发送锁，发包时加锁，保证发送缓冲不被修改
    public object m_SendLock = new object();

    // 时间锁
    public object m_TimeLock = new object();

    // 主机地址
    public string m_Host;

    // 端口
    public int m_Port;

    // 连接次数
    public int m_TryTimes;

    // target receive data size
    public int m_RecvSize;

    // 最后一次发送心跳时间
    public float m_LastSendHeartPacket;

    // 最后一次收包的时间
    public float m_LastRecvTime;

    // 记录的当前时间
    public float m_CurTime;

    // network received data size
    public int m_FirstRecv;

    // 网络类型
    public NetworkReachability m_NetType;

    // True from ConnectTCP until the link is dropped or its retries run out, so Reconnect leaves a
    // connect in progress, or a link awaiting its first bytes, to finish.
    public bool m_bConnecting;

    // Disconnect on a socket thread leaves OnDisconnected to Update, on the main thread.
    private int m_MainThreadId;
    /// <summary>
    /// Set by Disconnect off the main thread, then read and cleared by Update. It is volatile so
    /// the main thread sees the write.
    /// </summary>
    private volatile bool m_bDisconnectedEvent;

    // 全局单例状态,唯一实例
    public static Connection m_Instance;

    // 事件队列
    public ArrayList m_QueuedEvents = new ArrayList();

    // 执行中的事件队列
    public ArrayList m_ExecutingEvents = new ArrayList();

    // recv bytes queue
    public ArrayList m_RecvBytes = new ArrayList();

    // executing recv bytes queue
    public ArrayList m_ExecutingRecvBytes = new ArrayList();

    /// <summary>
    /// Lazily builds a host GameObject for the component. AddComponent runs Awake, which also
    /// assigns m_Instance.
    /// </summary>
    public static Connection GetInstance()
    {
        if (m_Instance == null)
        {
            GameObject tempObj = new GameObject(CONNECTION_OBJECT);
            m_Instance = tempObj.AddComponent<Connection>();
        }
        return m_Instance;
    }

    /// <summary>
    /// The recorded thread id lets Disconnect choose between raising OnDisconnected directly and
    /// flagging it for Update. Caching the time here gives ConnectTCP a valid m_CurTime to copy.
    /// </summary>
    public void Awake()
    {
        m_Instance = this;
        m_MainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        DontDestroyOnLoad(gameObject);
        UpdateCurTime();
    }

    /// <summary>
    /// Socket threads never read the clock. They stamp times with this value, cached once per
    /// Update.
    /// </summary>
    public void UpdateCurTime()
    {
        lock (m_TimeLock)
        {
            m_CurTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// The receive stamp is only as fine as the last Update. Every call restarts the 35-second
    /// silence window in CheckHeart.
    /// </summary>
    public void SetCurTime2RecvTime()
    {
        lock (m_TimeLock)
        {
            m_LastRecvTime = m_CurTime;
        }
    }

    // 初始化连接，连接对方主机
    public void ConnectTCP(string sHost, int iPort)
    {
        // Does nothing while a socket exists, so a new attempt must go through Disconnect first,
        // as Reconnect does.
        if (m_Socket == null)
        {
            Debug.Log("C#尝试连接 " + sHost + " " + iPort);
            // Remembered so FixedUpdate can drop the link when the reachability type changes.
            m_NetType = Application.internetReachability;
            // Fresh lists discard any events or packets left over from an earlier link.
            m_QueuedEvents = new ArrayList();
            m_ExecutingEvents = new ArrayList();
            m_RecvBytes = new ArrayList();
            m_ExecutingRecvBytes = new ArrayList();

            m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_Host = sHost;
            m_Port = iPort;
            m_TryTimes = 0;
            m_RecvSize = 0;
            m_FirstRecv = 0;
            m_PacketList = new List<Packet>();
            // Set before BeginConnect so Reconnect does not start a second attempt while this one
            // is pending.
            m_bConnecting = true;
            // The heartbeat clock starts at connect, so the first heartbeat waits the full 180
            // seconds.
            m_LastSendHeartPacket = m_CurTime;
            SetCurTime2RecvTime();
            // The socket is passed as state so every callback can tell whether it belongs to the
            // current socket.
            m_Socket.BeginConnect(m_Host, m_Port, MyConnectCallback, m_Socket);
        }
    }

    // 连接回调函数
    private void MyConnectCallback(IAsyncResult result)
    {
        // A callback of a socket that a reconnect has since replaced is ignored.
        if (m_Socket != null && m_Socket == result.AsyncState)
        {
            // A failure shows up either as a SocketException or as Connected staying false.
            bool bConnectFailed = false;
            try
            {
                m_Socket.EndConnect(result);
            }
            catch (SocketException ce)
            {
                Debug.LogException(ce);
                bConnectFailed = true;
            }

            if (bConnectFailed || !m_Socket.Connected)
            {
                // m_TryTimes starts at 0, so up to 10 retries follow the first attempt, 11 tries
                // in all, before giving up.
                if (m_TryTimes < 10)
                {
                    m_TryTimes++;
                    m_Socket.BeginConnect(m_Host, m_Port, MyConnectCallback, m_Socket);
                }
                else
                {
                    // Clearing the flag lets FixedUpdate's Reconnect start over. The socket stays
                    // set, so Update still dispatches the OnConnectFailed event.
                    m_bConnecting = false;
                    try
                    {
                        AddEvent("OnConnectFailed");
                    }
                    catch(Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            else //如果连接成功，则启动接收服务
            {
                // Clears packet state before any bytes of the new link are read.
                Datapack.ClearAllPacketData();
                try
                {
                    // The first receive writes at offset 0, because ConnectTCP reset m_RecvSize.
                    m_Socket.BeginReceive(m_RecvBuff, 0, m_PerRecvSize, SocketFlags.None, MyReceiveCallback, m_Socket);
                }
                catch (SocketException se)
                {
                    Disconnect(false);
                    Debug.LogException(se);
                }
            }
        }
    }

    // 异步接收回调函数
    private void MyReceiveCallback(IAsyncResult result)
    {
        // Callbacks of a closed or replaced socket stop here without re-arming a receive.
        if (m_Socket == null || m_Socket != result.AsyncState)
        {
            return;
        }

        if (!m_Socket.Connected)
        {
            return;
        }

        int iRecvLen = 0;
        try
        {
            iRecvLen = m_Socket.EndReceive(result);
            // 0 bytes: the server closed the link.
            if (iRecvLen <= 0)
            {
                Disconnect(false);
                return;
            }
        }
        catch(SocketException se)
        {
            // On WouldBlock nothing was consumed, so the receive is re-armed at the current fill
            // offset.
            if (!se.SocketErrorCode.Equals(SocketError.WouldBlock))
            {
                Disconnect(false);
            }
            else
            {
                m_Socket.BeginReceive(m_RecvBuff, m_RecvSize, m_PerRecvSize, SocketFlags.None, MyReceiveCallback, m_Socket);
            }
            return;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            Disconnect(false);
            return;
        }

        if (iRecvLen > 0)
        {
            // The link only counts as connected once the first bytes arrive. IsConnected requires
            // m_FirstRecv > 0.
            if (m_FirstRecv == 0)
            {
                // OnConnected is queued before the packets from these same bytes, so Lua sees it
                // first.
                m_FirstRecv = iRecvLen;
                if (m_FirstRecv > 0)
                {
                    try
                    {
                        AddEvent("OnConnected");
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }

            // m_RecvSize counts the unconsumed bytes at the start of m_RecvBuff.
            m_RecvSize += iRecvLen;
            int iLen = 0;
            while (m_RecvSize > 0)
            {
                // check if a whole packet has been received
                iLen = Datapack.CheckUnpack(m_RecvBuff, m_RecvSize, m_MaxRecvSize);
                if (iLen == 0)
                {
                    break;
                }
                else if (iLen == -1)
                {
                    Disconnect(false);
                    return;
                }

                SetCurTime2RecvTime();
                // For example, with 100 bytes buffered and a 60-byte first packet, bytes gets
                // 0..59, m_RecvSize drops to 40, and bytes 60..99 shift down to 0..39.
                byte[] bytes = new byte[iLen];
                m_RecvSize -= iLen;
                Array.Copy(m_RecvBuff, bytes, iLen);
                Array.Copy(m_RecvBuff, iLen, m_RecvBuff, 0, m_RecvSize);
                try
                {
                    AddEvent("OnPacketArrived", bytes);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            
            // wait for the next data
            try
            {
                // The next receive appends right after any partial packet left at the buffer's
                // start.
                m_Socket.BeginReceive(m_RecvBuff, m_RecvSize, m_PerRecvSize, SocketFlags.None, MyReceiveCallback, m_Socket);
            }
            catch(SocketException se)
            {
                Disconnect(false);
                Debug.LogException(se);
            }
        }
    }

    // 开始向目标发送数据
    public void SendData(byte[] bytes, int iStartIndex, int iLength)
    {
        // Shares m_SendLock with MySendCallback so the queue and the in-flight head change
        // together.
        lock (m_SendLock)
        {
            if (!IsConnected())
            {
                // IsConnected also requires the first received bytes, so until the server has sent
                // data a send drops the link instead of queuing.
                Disconnect(false);
                return;
            }

            // A length of 0 means the rest of the array. For example, a 20-byte array from index 4
            // sends 16 bytes.
            if (iLength == 0)
            {
                iLength = bytes.Length - iStartIndex;
            }

            if (iLength > m_MaxSendSize)
            {
                Debug.LogError("iLength > m_MaxSendSize " + iLength);
                Disconnect(false);
                return;
            }

            // The caller's bytes are copied into a new Packet, so the caller's array is not held
            // by the queue.
            Packet packet = new Packet();
            packet.m_Buff = new byte[iLength];
            Array.Copy(bytes, iStartIndex, packet.m_Buff, packet.m_SendPos, packet.m_Buff.Length - packet.m_SendPos);
            m_PacketList.Add(packet);

            // Only the queue head is ever sent. If it is already in flight, the new packet waits
            // for MySendCallback to reach it.
            packet = m_PacketList[0];
            if (!packet.m_bInSend)
            {
                try
                {
                    packet.m_bInSend = true;
                    m_Socket.BeginSend(packet.m_Buff, packet.m_SendPos, (packet.m_Buff.Length - packet.m_SendPos), SocketFlags.None, MySendCallback, m_Socket);
                }
                catch(SocketException se)
                {
                    Disconnect(false);
                    Debug.LogException(se);
                }
            }
        }
    }

    // 开始向目标发送数据
    public void SendData(byte[] bytes)
    {
        SendData(bytes, 0, 0);
    }

    // 发送完毕回调函数
    private void MySendCallback(IAsyncResult result)
    {
        // Runs on a socket thread and chains the next send, so each queued packet goes out in
        // order, one at a time.
        lock (m_SendLock)
        {
            if (m_Socket != result.AsyncState)
            {
                return;
            }

            if (!IsConnected())
            {
                Disconnect(false);
                return;
            }

            if (m_PacketList.Count < 1)
            {
                return;
            }

            Packet packet = m_PacketList[0];
            // remain is the part of the head not yet sent before this call.
            int remain = packet.m_Buff.Length - packet.m_SendPos;
            int sended = 0;
            try
            {
                sended = m_Socket.EndSend(result);
                if (sended < 0)
                {
                    Disconnect(false);
                    return;
                }
            }
            catch (SocketException se)
            {
                if (!se.SocketErrorCode.Equals(SocketError.WouldBlock))
                {
                    Disconnect(false);
                    return;
                }
            }

            // A partial send advances the head's offset, and the same packet is re-sent from there
            // below. For example, EndSend returning 60 of 100 sets m_SendPos to 60, and the next
            // BeginSend sends 40 bytes. After WouldBlock, sended stays 0 and the same remainder is
            // sent again.
            if (sended >= remain)
            {
                m_PacketList.RemoveAt(0);
            }
            else if (sended > 0)
            {
                packet.m_SendPos += sended;
            }
            else if (sended < 0)
            {
                Disconnect(false);
                return;
            }

            if (m_PacketList.Count < 1)
            {
                return;
            }

            // The next BeginSend goes either to the next packet or to the rest of the current one.
            packet = m_PacketList[0];
            try
            {
                packet.m_bInSend = true;
                m_Socket.BeginSend(packet.m_Buff, packet.m_SendPos, (packet.m_Buff.Length - packet.m_SendPos), SocketFlags.None, MySendCallback, m_Socket);
            }
            catch (SocketException se)
            {
                Disconnect(false);
                Debug.LogException(se);
            }
        }
    }

    // 断开与发送方的连接
    public void Disconnect(bool bReset)
    {
        // Returns at once when no socket exists, so repeated calls do nothing more.
        if (m_Socket != null)
        {
            try
            {
                if (m_Socket.Connected)
                {
                    m_Socket.Disconnect(true);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                // Swapping the lists under the queue lock drops every pending event and packet of
                // the old link.
                lock (m_QueueLock)
                {
                    m_QueuedEvents = new ArrayList();
                    m_ExecutingEvents = new ArrayList();
                    m_RecvBytes = new ArrayList();
                    m_ExecutingRecvBytes = new ArrayList();
                }
                m_PacketList = new List<Packet>();
                if (m_Socket != null)
                {
                    // m_Socket is cleared first, so the callbacks that Close ends see that their
                    // socket is gone.
                    Socket socket = m_Socket;
                    m_Socket = null;
                    socket.Close();
                }
                // With m_FirstRecv back at 0, IsConnected stays false until the next link receives
                // bytes.
                m_FirstRecv = 0;
                m_bConnecting = false;
                Datapack.ClearAllPacketData();
                SetCurTime2RecvTime();
                // Passing true empties the host, which stops FixedUpdate and Reconnect from
                // reconnecting.
                if (bReset)
                {
                    ResetData();
                }
                // Not queued, because the queues were just emptied and Update only dispatches while
                // a socket exists: called here on the main thread, else flagged for Update.
                if (System.Threading.Thread.CurrentThread.ManagedThreadId == m_MainThreadId)
                {
                    OnEvent("OnDisconnected");
                }
                else
                {
                    m_bDisconnectedEvent = true;
                }
            }
        }
    }

    // 判断是否已经连接上目标主机
    public bool IsConnected()
    {
        // True only with a socket that reports connected and has received at least one chunk of
        // data.
        if (!IsValidate())
        {
            return false;
        }

        if (!m_Socket.Connected)
        {
            return false;
        }

        try
        {
            return (m_FirstRecv > 0);
        }
        catch (SocketException se)
        {
            if (se.SocketErrorCode.Equals(SocketError.WouldBlock))
            {
                return true;
            }
            return false;
        }
    }

    public string GetHost()
    {
        return m_Host;
    }

    public int GetPort()
    {
        return m_Port;
    }

    // 过滤条件，判断当前管理器是否有效
    public bool IsValidate()
    {
        return (m_Socket != null);
    }

    /// <summary>
    /// Loads the Lua module net and calls net.&lt;sFunc&gt;. Without a LuaProxy instance the event
    /// is dropped.
    /// </summary>
    public void OnEvent(string sFunc)
    {
        LuaProxy LP = LuaProxy.GetInstance();
        if (LP != null)
        {
            LP.Require("net");
            LP.CallFunction("net." + sFunc);
        }
    }

    /// <summary>
    /// Events and packet bytes live in two parallel lists. Only OnPacketArrived adds bytes, so the
    /// n-th OnPacketArrived matches the n-th byte array. That event requires the array as args[0].
    /// </summary>
    public void AddEvent(string ev, params object[] args)
    {
        lock (m_QueueLock)
        {
            m_QueuedEvents.Add(ev);
            if (ev == "OnPacketArrived")
            {
                m_RecvBytes.Add(args[0]);
            }
        }
    }

    /// <summary>
    /// For example, a last receive at 100 s and a cached time of 136 s give diff 36, which is over
    /// 35, so the link is dropped. The log line only appears if the link counted as connected.
    /// </summary>
    public void CheckHeart()
    {
        float diff = 0f;
        lock (m_TimeLock)
        {
            diff = (m_CurTime - m_LastRecvTime);
        }
        if (diff > 35f) // 35秒
        {
            if(IsConnected())
            {
                Debug.Log("CheckHeart Disconnect " + diff);
            }
            Disconnect(false);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (IsConnected())
            {
                Debug.Log("not wifi " + diff);
            }
            Disconnect(false);
        }
        else
        {
            SendHeartPacket();
        }
    }

    /// <summary>
    /// Uses a fresh clock reading and sends at most once per 180 seconds, and only on a connected
    /// link. The packet is built through Datapack's shared pack instance.
    /// </summary>
    public void SendHeartPacket()
    {
        float curTime = Time.realtimeSinceStartup;
        if (curTime - m_LastSendHeartPacket < 180f) // 180秒
        {
            return;
        }

        if (!IsConnected())
        {
            return;
        }

        m_LastSendHeartPacket = curTime;
        Datapack packet = Datapack.GetPackInst();
        packet.PacketPrepare();
        packet.PackInt(-998);
        SendData(packet.GetPackData());
    }

    // 心跳函数，用于处理数据
    public void Update()
    {
        // Get CurTime
        UpdateCurTime();

        // CheckHeart
        CheckHeart();

        // Raises the OnDisconnected that Disconnect could not run on its socket thread.
        if (m_bDisconnectedEvent)
        {
            m_bDisconnectedEvent = false;
            OnEvent("OnDisconnected");
        }

        // 管理器有效时处理事件：连接失败的事件在收到数据之前到达
        if (IsValidate())
        {
            // Moves the queued events, then runs them in the same frame.
            MoveQueuedEventsToExecuting();
            ExecutePacket();
        }
    }

    /// <summary>
    /// Holds m_QueueLock while Lua handlers run, so a socket thread calling AddEvent waits until
    /// the loop ends. The loop walks a copy because it removes from the front of the live list.
    /// </summary>
    public void ExecutePacket()
    {
        lock (m_QueueLock)
        {
            float fStart = Time.realtimeSinceStartup;
            ArrayList executingTemp = new ArrayList(m_ExecutingEvents); // 这句会产生不少gc
            foreach (string evt in executingTemp)
            {
                // A handler may call Disconnect, which clears the socket and replaces the lists,
                // so the loop stops there.
                if (m_Socket == null)
                {
                    break;
                }
                try
                {
                    m_ExecutingEvents.RemoveAt(0);
                    if (evt == "OnPacketArrived")
                    {
                        // Takes the byte array paired with this event, by the ordering that
                        // AddEvent keeps.
                        byte[] bytes = (byte[])m_ExecutingRecvBytes[0];
                        m_ExecutingRecvBytes.RemoveAt(0);
                        // Loads the packet into the shared unpack instance before the handler
                        // reads it.
                        Datapack.GetUnpackInst().SetForUnpack(bytes);
                    }
                    OnEvent(evt);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(evt.ToString() + "\n" + e.ToString());
                }

                // Stops after about 41.7 ms. The events left stay at the front of the list and run
                // in a later frame.
                if (Time.realtimeSinceStartup - fStart >= 0.04166f)
                {
                    break;
                }
            }
        }
    }

    public void FixedUpdate()
    {
        // Skips the first 150 frames. After that, the checks run in any FixedUpdate step during a
        // frame whose count is a multiple of 150.
        if (Time.frameCount > 150)
        {
            if (Time.frameCount % 150 == 0)
            {
                // A change of reachability type drops a live link. The check below can then
                // reconnect it in the same step.
                if (IsConnected() && Application.internetReachability != m_NetType)
                {
                    m_NetType = Application.internetReachability;
                    Disconnect(false);
                }

                // Reconnects only while a host is set. ResetData empties it to stop this.
                if (!string.IsNullOrEmpty(m_Host) && !IsConnected())
                {
                    Reconnect();
                }
            }
        }
    }

    /// <summary>
    /// Appends rather than replaces, so events left unrun by the time budget stay ahead of newer
    /// ones.
    /// </summary>
    public void MoveQueuedEventsToExecuting()
    {
        lock (m_QueueLock)
        {
            m_ExecutingEvents.AddRange(m_QueuedEvents);
            m_QueuedEvents.Clear();
            m_ExecutingRecvBytes.AddRange(m_RecvBytes);
            m_RecvBytes.Clear();
        }
    }

    public void Reconnect()
    {
        // Disconnect first closes a socket left from a failed attempt, since ConnectTCP does
        // nothing while one is set.
        if (!string.IsNullOrEmpty(m_Host) && !IsConnected() && !m_bConnecting)
        {
            Debug.Log("尝试重连");
            Disconnect(false);
            ConnectTCP(m_Host, m_Port);
        }
    }

    /// <summary>
    /// Stamps the last receive time with the cached m_CurTime on every focus change.
    /// </summary>
    public void OnApplicationFocus(bool bFocus)
    {
        Debug.Log("OnApplicationFocus " + bFocus);
        SetCurTime2RecvTime();
    }

    /// <summary>
    /// Clears the target. m_Port -1 marks it as unset.
    /// </summary>
    public void ResetData()
    {
        m_Host = String.Empty;
        m_Port = -1;
    }
}
