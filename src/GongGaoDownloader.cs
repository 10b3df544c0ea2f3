/*
 * Decodes the bytes as UTF-8 text and passes the string to MyAssetBundle.OnDownloadGongGao.
 */
using UnityEngine;
using System.Text;

public class GongGaoDownloader : Downloader
{
    public override void OnDownload(AssetBundle assetbundle, byte[] bytes)
    {
        MyAssetBundle ab = MyAssetBundle.GetInstance();
        string s = Encoding.UTF8.GetString(bytes);
        ab.OnDownloadGongGao(s);
    }
}
