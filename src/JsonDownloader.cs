using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class JsonDownloader : Downloader
{
    public override void OnDownload(AssetBundle assetbundle, byte[] bytes)
    {
        Object[] objs = null;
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

            name = name.Substring(10);
            string okText = script.m_Data;
            okText = okText.Substring(8, okText.Length - 8);
            char[] charArray = okText.ToCharArray();
            Array.Reverse(charArray);

            string okText1 = LuaDES.DecryptDES(new string(charArray));
            char[] charArray1 = okText1.ToCharArray();
            if (charArray1.Length > 0 && charArray1[0] == 0xfeff)
            {
                okText1 = new string(charArray1, 1, charArray1.Length - 1);
            }

            myBundle.OnDownloadJson(name, okText1);
        }
        Resources.UnloadUnusedAssets();

        myBundle.SetDownloadOK( m_MyName, IsLocal() );
    }
}
