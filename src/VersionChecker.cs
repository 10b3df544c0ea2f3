/*
 * Decodes the version file as UTF-8 and starts the version-check coroutine on the shared instance.
 */
using UnityEngine;

public class VersionChecker : Downloader 
{
    public override void OnDownload(AssetBundle assetbundle, byte[] bytes)
	{
		MyAssetBundle mb = MyAssetBundle.GetInstance();

        mb.StartCoroutine(mb.OnCheckVersion(System.Text.UTF8Encoding.UTF8.GetString(bytes)));
	}
}
