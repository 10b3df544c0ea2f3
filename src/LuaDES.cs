using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The script and json pack codec: DES (CBC, PKCS7) of the UTF-8 text, as base64. The key is this
/// project's own.
/// </summary>
public class LuaDES
{
    private static byte[] m_Key = Encoding.ASCII.GetBytes("Mh9j2Lua");
    private static byte[] m_IV = Encoding.ASCII.GetBytes("pAck0S1v");

    public static string EncryptDES(string sText)
    {
        using (DES des = DES.Create())
        {
            byte[] data = Encoding.UTF8.GetBytes(sText);
            byte[] result = des.CreateEncryptor(m_Key, m_IV).TransformFinalBlock(data, 0, data.Length);
            return Convert.ToBase64String(result);
        }
    }

    public static string DecryptDES(string sText)
    {
        using (DES des = DES.Create())
        {
            byte[] data = Convert.FromBase64String(sText);
            byte[] result = des.CreateDecryptor(m_Key, m_IV).TransformFinalBlock(data, 0, data.Length);
            return Encoding.UTF8.GetString(result);
        }
    }
}
