// Stand-in for the Unity engine (not rebuilt): textures, with real PNG bytes from EncodeToPNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        private byte[] m_Png;

        public int width;
        public int height;

        // A new texture is blank: every pixel white.
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal static Texture2D FromFile(byte[] data)
        {
            bool png = data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            // JPG data, or any data not marked as PNG, gives a 0 by 0 texture here, while Unity
            // decodes JPG too.
            Texture2D t = new Texture2D(png ? ReadInt(data, 16) : 0, png ? ReadInt(data, 20) : 0);
            if (png) t.m_Png = data;
            return t;
        }

        public byte[] EncodeToPNG()
        {
            // A texture read from a PNG file gives back the file's bytes unchanged, while Unity
            // encodes the texture's current pixels.
            if (m_Png != null) return m_Png;
            MemoryStream raw = new MemoryStream();
            byte[] row = new byte[1 + width * 4];
            for (int i = 1; i < row.Length; i++) row[i] = 255;
            for (int y = 0; y < height; y++) raw.Write(row, 0, row.Length);
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, width);
            WriteInt(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static int ReadInt(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }
    }
}
