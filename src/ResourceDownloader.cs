/*
 * Registers a finished pack's bundle under its name minus "_pack", with underscores as slashes
 * ("ui_main_pack" becomes "ui/main"). It then reports completion so the next pack starts.
 */
using UnityEngine;

public class ResourceDownloader : Downloader 
{
	public override void	OnDownload(AssetBundle assetbundle, byte[] bytes)
	{
		MyAssetBundle mb = MyAssetBundle.GetInstance();
		{
			if(assetbundle != null)
			{
				ResourceManager.OnDownloadAssetbundle(m_MyName.Substring(0, m_MyName.LastIndexOf("_pack")).Replace("_", "/"), assetbundle);
			} 
		}
		mb.SetDownloadOK(m_MyName, IsLocal());
    }
}
