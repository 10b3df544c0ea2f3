/*
 * Decodes the downloaded bytes as UTF-8 and hands the text to the server-list handler.
 */
using UnityEngine;

public class ServerListDownloader : Downloader {
	
	public override void	OnDownload(AssetBundle assetbundle, byte[] bytes)
	{
		MyAssetBundle mb = MyAssetBundle.GetInstance();
		{
            mb.OnDownloadServerList(System.Text.UTF8Encoding.UTF8.GetString(bytes));
		}
	}

}
