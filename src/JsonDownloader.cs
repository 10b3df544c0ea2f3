/*
 * Loads every object from the fetched or previously saved bundle, decodes each LuaScriptObject
 * whose name has the Pack_Json_ prefix into JSON text, and passes that text to MyAssetBundle under
 * the short name. Afterwards it reports the download as finished.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class JsonDownloader : Downloader
{
    public override void OnDownload(AssetBundle assetbundle, byte[] bytes)
    {
        Object[] objs = null;
        // A null bundle means the file was already on disk, so it is opened and unloaded here.
        if (assetbundle == null)
        {
            assetbundle = AssetBundle.CreateFromFile(m_LocalPath);
            objs = assetbundle.LoadAll();
            assetbundle.Unload(false);
            assetbundle = null;
        }
        else
        {
            objs = assetbundle.LoadAll();
        }

        MyAssetBundle myBundle = MyAssetBundle.GetInstance();
        foreach (Object obj in objs)
        {
            LuaScriptObject script = obj as LuaScriptObject;
            if (script == null) continue;

            string name = obj.name;
            if (!name.StartsWith("Pack_Json_")) continue;

            // This strips the 10-character "Pack_Json_" prefix; for example, "Pack_Json_items"
            // becomes "items".
            name = name.Substring(10);
            string sPacked = script.m_Data;
            // The first 8 characters are dropped and the rest is reversed before DES decryption.
            sPacked = sPacked.Substring(8, sPacked.Length - 8);
            char[] packedChars = sPacked.ToCharArray();
            Array.Reverse(packedChars);

            string sJson = LuaDES.DecryptDES(new string(packedChars));
            char[] jsonChars = sJson.ToCharArray();
            // A leading U+FEFF byte-order mark is removed from the decrypted text.
            if (jsonChars.Length > 0 && jsonChars[0] == 0xfeff)
            {
                sJson = new string(jsonChars, 1, jsonChars.Length - 1);
            }

            myBundle.OnDownloadJson(name, sJson);
        }
        Resources.UnloadUnusedAssets();

        myBundle.SetDownloadOK( m_MyName, IsLocal() );
    }
}
