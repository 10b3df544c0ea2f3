/*
 * Wraps SharpZipLib's GZip streams to compress and decompress whole byte arrays in memory.
 */
using System.IO;
using ICSharpCode.SharpZipLib.GZip;

public class GZip
{
    public static byte[] Zip(byte[] input)
    {
        MemoryStream ms = new MemoryStream();
        GZipOutputStream s = new GZipOutputStream(ms);
        s.Write(input, 0, input.Length);
        // Closing the stream flushes the GZip trailer; ToArray still works on the closed
        // MemoryStream.
        s.Close();
        return ms.ToArray();
    }
    public static byte[] UnZip(byte[] input)
    {
        GZipInputStream gs = new GZipInputStream(new MemoryStream(input));
        MemoryStream ms = new MemoryStream();
        int count = 0;
        byte[] buffer = new byte[4096];
        // Reads 4096-byte chunks until Read returns 0, so the decompressed size need not be known
        // in advance.
        while ((count = gs.Read(buffer, 0, buffer.Length)) != 0)
        {
            ms.Write(buffer, 0, count);
        }
        return ms.ToArray();
    }
}
