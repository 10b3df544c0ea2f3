using UnityEngine;

/// <summary>
/// Holds one outgoing packet: the bytes in m_Buff, a send offset, and a flag marking that a send is
/// in progress.
/// </summary>
public class Packet
    {
        public byte[] m_Buff = null; // packet content
        public int m_SendPos = 0;   // send position


        public bool m_bInSend = false;
    }
