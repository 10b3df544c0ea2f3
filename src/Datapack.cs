using System;

/// <summary>
/// 数据包: a 4-byte little-endian body length, then the body. One instance packs what is sent and one
/// holds the packet being handled.
/// </summary>
public class Datapack
{
    public static int HEAD_SIZE = 4;

    private static Datapack m_PackInst = new Datapack();
    private static Datapack m_UnpackInst = new Datapack();

    public byte[] m_Buff = new byte[Connection.m_MaxSendSize];
    public int m_Size = 0;

    public static Datapack GetPackInst()
    {
        return m_PackInst;
    }

    public static Datapack GetUnpackInst()
    {
        return m_UnpackInst;
    }

    public static void ClearAllPacketData()
    {
        m_PackInst.PacketPrepare();
        m_UnpackInst.SetForUnpack(new byte[0]);
    }

    // 0 until the buffer holds a whole packet, -1 for a length no packet can have, else the packet's
    // size with its header.
    public static int CheckUnpack(byte[] buff, int iSize, int iMaxSize)
    {
        if (iSize < HEAD_SIZE)
        {
            return 0;
        }
        int iBodyLen = BitConverter.ToInt32(buff, 0);
        if (iBodyLen < 0 || iBodyLen > iMaxSize - HEAD_SIZE)
        {
            return -1;
        }
        if (iSize < HEAD_SIZE + iBodyLen)
        {
            return 0;
        }
        return HEAD_SIZE + iBodyLen;
    }

    public void PacketPrepare()
    {
        m_Size = HEAD_SIZE;
    }

    public void PackInt(int iValue)
    {
        Array.Copy(BitConverter.GetBytes(iValue), 0, m_Buff, m_Size, 4);
        m_Size += 4;
    }

    // The packed bytes, with the body length written into the header.
    public byte[] GetPackData()
    {
        Array.Copy(BitConverter.GetBytes(m_Size - HEAD_SIZE), 0, m_Buff, 0, HEAD_SIZE);
        byte[] data = new byte[m_Size];
        Array.Copy(m_Buff, data, m_Size);
        return data;
    }

    public void SetForUnpack(byte[] bytes)
    {
        m_Buff = bytes;
        m_Size = bytes.Length;
    }
}
