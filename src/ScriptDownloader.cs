/*
 * Passes every asset of the script pack to the Lua proxy and then reports completion. When no
 * bundle was delivered, it loads one from the local path and unloads it right away.
 */
using UnityEngine;

public class ScriptDownloader : Downloader {

	public override void	OnDownload(AssetBundle assetbundle, byte[] bytes)
	{
		Object[] list = null;
		if(assetbundle == null)
		{
			assetbundle = AssetBundle.CreateFromFile(m_LocalPath);
			list = assetbundle.LoadAll();
			assetbundle.Unload(false);
			assetbundle = null;
		}
		else
		{
			list = assetbundle.LoadAll();
		}

		LuaProxy proxy = LuaProxy.GetInstance();
		proxy.OnDownloadScript(m_MyName, list);
		Resources.UnloadUnusedAssets();

		MyAssetBundle.GetInstance().SetDownloadOK(m_MyName, IsLocal());
	}

}
