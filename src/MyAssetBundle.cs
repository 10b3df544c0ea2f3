/*
 * Runs the startup update flow. Once the start UI, the cache and the network are ready, it reads
 * the bundled Version resource and picks an update server. It then fetches the remote version file
 * and downloads changed "_pack" bundles one at a time through Downloader subclasses, each of which
 * calls back SetDownloadOK. When nothing is left, Update starts Init 30 frames later, which loads
 * the server list and notice and starts the Lua side. Awake sets a static instance that the
 * downloader and resource classes use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;

[ExecuteInEditMode]
public class MyAssetBundle : UnityEngine.MonoBehaviour 
{
	/// <summary>
	/// Semicolon-separated list of server bases. It is overridden by a ServerUrl key in the bundled
	/// Version resource and again by one in the remote version file.
	/// </summary>
	private string m_ServerUrl = "http://patch.example:8080";
	public string m_GameName = string.Empty;
	public bool m_LocalResource = false;
	public string m_UpdateUrl = null;
	public string m_LocalUrl = string.Empty;
	public string m_JsonAssetBundle = "json_pack";
	public string m_ScriptAssetBundle = "script_pack";
	public string m_VersionFile = "Version.txt";
	public string m_ServerListFile = "ServerList.json";
	public string m_GongGaoFile = "updategonggao.json";
	/// <summary>
	/// Key/value pairs from the remote version file. A value for a "_pack" key is compared with
	/// m_LocalVersion and is also parsed by StartDownload as an unsigned CRC.
	/// </summary>
	public Dictionary<string, string> m_VersionInfo;
	/// <summary>
	/// Same format, parsed from the Version text asset. A pack whose value equals the remote one is
	/// not downloaded, and ResourceManager serves it from Resources.
	/// </summary>
	public Dictionary<string, string> m_LocalVersion;
	/// <summary>
	/// Pack names finished through SetDownloadOK; only the key matters.
	/// </summary>
	public Dictionary<string, string> m_ResourceDownloaded;
	public Dictionary<string, string> m_JsonData;
	/// <summary>
	/// Packs flagged through SetNeedDownload. The first pass of DownloadAllResource skips them; the
	/// second pass downloads them after showing the confirm panel.
	/// </summary>
	public Dictionary<string, bool> m_NeedDownload;
	public List<string> m_AlwaysInMemory;
	/// <summary>
	/// Progress counters. OnCheckVersion counts changed packs into m_TolPack, and SetDownloadOK
	/// advances m_CurPack only for non-local downloads.
	/// </summary>
	public int m_TolPack = 0;
	public int m_CurPack = 1;

    private bool m_LoadedServerList = false;
    private bool m_LoadedGongGao = false;


	/// <summary>
	/// Frame number at which Update starts Init; -1 means not scheduled.
	/// </summary>
	public int m_InitFrame = -1;
	public string m_Version = "1.0.0";

    public static MyAssetBundle m_Instance = null;
    public static MyAssetBundle GetInstance()
    {
        return m_Instance;
    }
	public void Awake()
	{
		Application.targetFrameRate = 30;
        m_Instance = this;
	}

	public void Start()
	{
		// With ExecuteInEditMode this also runs outside play mode, so the flow starts only while
		// playing.
		if(Application.isEditor && !Application.isPlaying)
		{
			return;
		}
		DoStart();
	}

	public void DoStart()
	{
		m_GameName = Config.GAME_NAME;
        m_Version = Version.m_Version;

        // For example, m_Version "1.2.3" gives "Version.1.2.3.txt", "ServerList.1.2.3.json" and
        // "updategonggao.1.2.3.json".
        m_VersionFile = "Version." + m_Version + ".txt";
        m_ServerListFile = "ServerList." + m_Version + ".json";
        m_GongGaoFile = "updategonggao." + m_Version + ".json";

		m_VersionInfo = new Dictionary<string, string>();
		m_LocalVersion = new Dictionary<string, string>();
		m_ResourceDownloaded = new Dictionary<string, string>();
		m_JsonData = new Dictionary<string, string>();
		m_NeedDownload = new Dictionary<string, bool>();

		m_AlwaysInMemory = new List<string>();

        m_LoadedServerList = false;
        m_LoadedGongGao = false;

		string sPlatform = GetPlatformDir();

		if(Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			m_LocalUrl = "file://" + Application.streamingAssetsPath + "/patch/" + sPlatform +"/";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			m_LocalUrl = Application.streamingAssetsPath + "/patch/" + sPlatform +"/";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			m_LocalUrl = "file://" + Application.streamingAssetsPath + "/patch/" + sPlatform +"/";
		}
		StartCoroutine(StartInit());
	}

	public void SetNeedDownload(string sName, bool bNeed)
	{
		m_NeedDownload[sName] = bNeed;
	}
	
	public IEnumerator StartInit()
	{
		// The UIStart component is added if missing, then the flow polls every 0.1 s until it
		// reports that it has ended.
		if(gameObject.GetComponent("UIStart") == null)
		{
			gameObject.AddComponent("UIStart");
		}
		UIStart s = UIStart.GetInstance();
		while(s != null && !s.IsStartEnd())
		{
			yield return new WaitForSeconds(0.1f);
		}

		UILoading.CreateLoadingUI();
		while(Caching.enabled && !Caching.ready)
		{
			yield return new WaitForSeconds(1);
		}
		while(Application.internetReachability == NetworkReachability.NotReachable)
		{
			yield return new WaitForSeconds(1);
		}

		SetCachingSize( 524288000 );

		TextAsset ta = Resources.Load("Version") as TextAsset;
		string sVersion = string.Empty;
		if(ta != null)
		{
			sVersion = ta.text;
			Resources.UnloadAsset(ta);
			// The shipped version text is parsed first, so its ServerUrl can replace the default
			// before any server is picked.
			m_LocalVersion = PraseVersionInfo(sVersion);
			if(m_LocalVersion.ContainsKey("ServerUrl"))
			{
				m_ServerUrl = m_LocalVersion["ServerUrl"];
			}
		}

		// In local-resource mode the flow goes straight to Init. In the editor and on Windows, the
		// local version text is checked as if it were remote, so every pack version matches.
		// Elsewhere a server is chosen and the remote version file is fetched.
		if(m_LocalResource)
		{
			StartCoroutine(Init());
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer || Application.isEditor)
		{
			m_Instance.StartCoroutine(
				OnCheckVersion(sVersion));
		}
		else
		{
			m_Instance.StartCoroutine(
				CreateUpdateUrl(m_ServerUrl.Split(';'), DownloadVersionFile));
		}
	}

	public void SetCachingSize(long iCachingSize)
	{
		// The cache limit is only ever lowered, never raised. For example, a limit of 800 with a
		// request of 500 sets it to 500. A limit of 300 with a request of 500 stays at 300, and
		// 300 is logged as the actual size.
		long iDesiredMaxSpace = iCachingSize;
		
		// set or get MaximumAvailableDiskSpace we can use
		long iCachingSpace = Caching.maximumAvailableDiskSpace;
		long iUsedSpace = Caching.spaceOccupied;
		long iFreeSpace = Caching.spaceFree;
		if (iCachingSpace > iCachingSize)
		{
			Caching.maximumAvailableDiskSpace = iCachingSize;
		}
		else
		{
			iDesiredMaxSpace = iCachingSpace;
		}
		string sCachingLog = string.Format("预期缓存大小：{0}\n最大可用缓存空间：{1}\n实际缓存大小：{2}\n已用空间：{3}\n剩余空间：{4}\n",iCachingSize , iCachingSpace , iDesiredMaxSpace, iUsedSpace, iFreeSpace);
		DebugView.Log(sCachingLog);
	}

	/// <summary>
	/// Splits the text into lines of key TAB value, after turning CRLF into LF. Lines with fewer
	/// than two fields are skipped, extra fields are ignored, and a repeated key keeps its last
	/// value. For example, "a_pack\t3" yields {a_pack: "3"}.
	/// </summary>
	public Dictionary<string, string> PraseVersionInfo(string sVersionContext)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		sVersionContext = sVersionContext.Replace("\r\n", "\n");
		string[] lines = sVersionContext.Split('\n');
		foreach(string line in lines)
		{
			string[] infos = line.Split('\t');
			if(infos.Length < 2)
			{
				continue;
			}
			string sKey = infos[0];
			string sValue = infos[1];
			dic[sKey] = sValue;
		}
		return dic;
	}

	public void DownloadVersionFile()
	{
		DebugView.Log ("开始下载版本文件");
		// Progress shows 1 of 1 while the version file loads. The VersionChecker handler named
		// here hands the text to OnCheckVersion.
		m_TolPack = 1;
		m_CurPack = 1;
		Downloader.AddDownloader(m_VersionFile, m_UpdateUrl + m_VersionFile, null, 0, "VersionChecker");
	}


	//用来检查两个版本哪个大,如果v1大返回1,相等返回0,小于返回-1
	// A part that one version lacks counts as 0, so "1.0" equals "1.0.0".
	public int CompareVersion(string v1, string v2)
	{
		// Parts are compared as numbers, so "1.10" is greater than "1.9". A part that is not an
		// integer makes int.Parse throw.
		string[] nums1 = v1.Split('.');
		string[] nums2 = v2.Split('.');
		
		for (int i = 0; i < nums1.Length || i < nums2.Length; i++) {
			int n1 = i < nums1.Length ? int.Parse(nums1[i]) : 0;
			int n2 = i < nums2.Length ? int.Parse(nums2[i]) : 0;
			if(n1 > n2)
			{
				return 1;
			}
			else if(n1 < n2)
			{
				return -1;
			}
		}
		return 0;
	}

	public IEnumerator OnCheckVersion(string sVersionContext)
	{
        Debug.Log("OnCheckVersion");
        UILoading.SetCheckResource(true);

        yield return new WaitForSeconds(1);

		// m_TolPack counts each "_pack" key whose remote value is missing locally or differs from
		// the local one.
		m_CurPack = 0;
		m_TolPack = 0;
		m_VersionInfo = PraseVersionInfo(sVersionContext);
		foreach(string sKey in m_VersionInfo.Keys)
		{
			string sVersion = m_VersionInfo[sKey];
			// The key only needs to contain "_pack" somewhere, not end with it;
			// DownloadAllResource uses the same test.
			if(sKey.LastIndexOf("_pack") >= 0)
			{
				if(!m_LocalVersion.ContainsKey(sKey) || m_LocalVersion[sKey] != sVersion)
				{
					m_TolPack++;
				}
			}
		}
		PlatformInterface pInterface = PlatformInterface.InitSharedInstanceByConfigFile();
		{
			string sPlatform = pInterface.GetPlatformName().ToLower();
			// A platform-specific "NewVersion_<platform>" entry, in the form version;url, is
			// checked before the generic one. If its version is newer than m_Version, the flow
			// waits for confirmation, opens the url and quits without downloading any packs.
			if(m_VersionInfo.ContainsKey("NewVersion_" + sPlatform))
			{
				string[] items = m_VersionInfo["NewVersion_" + sPlatform].Split(';');
				if(items.Length >= 2 && CompareVersion(items[0], m_Version) > 0)
				{
					UILoading.SetDownloadTip(string.Empty);
					UILoading.SetSureText("准备更新新版本，建议连接WIFI网络");
					UILoading.EnableSurePanel(true);
					while(!UILoading.IsSureDownload())
					{
						yield return new WaitForSeconds(0.5f);
					}
					Application.OpenURL(items[1]);
					Application.Quit();
					yield break;
				}
			}
		}
        if (m_VersionInfo.ContainsKey("NewVersion"))
        {
            string[] items = m_VersionInfo["NewVersion"].Split(';');
            if (items.Length >= 2 && CompareVersion(items[0], m_Version) > 0)
            {
                UILoading.SetDownloadTip(string.Empty);
                UILoading.SetSureText("准备更新新版本，建议连接WIFI网络");
                UILoading.EnableSurePanel(true);
                while (!UILoading.IsSureDownload())
                {
                    yield return new WaitForSeconds(0.5f);
                }
                Application.OpenURL(items[1]);
                Application.Quit();
                yield break;
            }
        }

		// This renames the script pack. DownloadAllResource compares it against lowercased pack
		// names, so only a lowercase value matches.
		if(m_VersionInfo.ContainsKey("Script"))
		{
			m_ScriptAssetBundle = m_VersionInfo["Script"];
		}
		// Only the key's presence matters; its value is just logged.
		if(m_VersionInfo.ContainsKey("CleanCache"))
		{
			DebugView.Log("清除缓存：" + m_VersionInfo["CleanCache"]);
			Caching.CleanCache();
		}
		if(m_VersionInfo.ContainsKey("CacheSize"))
		{
			SetCachingSize(long.Parse(m_VersionInfo["CacheSize"]));
		}

		// A semicolon list; the entry "All" makes IsAlwaysInMemory true for every bundle.
		if(m_VersionInfo.ContainsKey("AlwaysInMemory"))
		{
			m_AlwaysInMemory.AddRange(m_VersionInfo["AlwaysInMemory"].Split(';'));
		}

		// A remote ServerUrl makes the flow pick a server again before downloading. Otherwise the
		// current m_UpdateUrl is kept.
		if(m_VersionInfo.ContainsKey("ServerUrl"))
		{
			m_ServerUrl = m_VersionInfo["ServerUrl"];
			m_Instance.StartCoroutine(CreateUpdateUrl(m_ServerUrl.Split(';'), DownloadAllResource));
		}
		else
		{
			DownloadAllResource();
		}
	}
	public bool IsAlwaysInMemory(string sAssetBundle)
	{
		if(m_AlwaysInMemory.IndexOf("All") >= 0)
		{
			return true;
		}
		return m_AlwaysInMemory.IndexOf(sAssetBundle) >= 0;
	}
	
	/// <summary>
	/// The editor always maps to "Windows", overriding the platform checks. An unlisted platform
	/// returns an empty string.
	/// </summary>
	public static string GetPlatformDir()
	{
		string sPlatform = string.Empty;
		if(Application.isWebPlayer)
		{
			sPlatform = "WebPlayer";
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			sPlatform = "Windows";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			sPlatform = "iOS";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			sPlatform = "android";
		}
		if(Application.isEditor)
		{
			sPlatform = "Windows";
		}
		return sPlatform;
	}

	public delegate void CreateUpdateUrlCallback();

	/// <summary>
	/// Shuffles the urls by random draws without replacement. Outside the editor, or in
	/// local-resource mode, it pings each host and keeps the fastest. It then builds m_UpdateUrl as
	/// base + "/patch/" + game + "/" + platform + "/" and finally invokes the callback.
	/// </summary>
	public IEnumerator CreateUpdateUrl(string[] urls, CreateUpdateUrlCallback callback)
	{
		string sUrl = null;
		List<string> tempUrls = new List<string>(urls);
		string[] urls2 = new string[tempUrls.Count];
		int index = 0;
		while(tempUrls.Count > 0)
		{
			int i = UnityEngine.Random.Range(0, tempUrls.Count);
			urls2[index++] = tempUrls[i];
			tempUrls.RemoveAt(i);
		}
		if(!Application.isEditor || m_LocalResource)
		{
			float fMaxTime = 2.0f;
			float fWaitTime = 0.1f;

			int iConnectTime = 10000000;
			DebugView.Log("网络测速开始");
			foreach(string tryUrl in urls2)
			{
				string sTestUrl = tryUrl.Replace("http://", string.Empty);
				int idx = sTestUrl.IndexOf(':');
				if(idx >= 0)
				{
					sTestUrl = sTestUrl.Substring(0, idx);
				}
				Ping p = new Ping(sTestUrl);
				float fTryTime = 0;
				// The ping is polled every 0.1 s and given up after 2 s.
				while(!p.isDone)
				{
					yield return new WaitForSeconds(fWaitTime);
					fTryTime += fWaitTime;
					if(fTryTime >= fMaxTime)
					{
						break;
					}
				}
				if(p.isDone)
				{
					// A negative ping time is treated as a connection error.
					if(p.time < 0)
					{
						DebugView.Log(sTestUrl + " 连接错误");
						p.DestroyPing();
					}
					else
					{
						if(iConnectTime > p.time)
						{
							iConnectTime = p.time;
							sUrl = tryUrl;
						}
						p.DestroyPing();
						// A reply under 50 ms is accepted at once, and the remaining hosts are not
						// tested.
						if(iConnectTime < 50)
						{
							break;
						}
					}
				}
				else
				{
					DebugView.Log(sTestUrl + " 连接超时");
					p.DestroyPing();
				}
			}
		}
		// When no host answered, or none was tested, a random entry from the shuffled list is
		// used.
		if(string.IsNullOrEmpty(sUrl))
		{
			sUrl = urls2[UnityEngine.Random.Range(0, urls2.Length)];
		}
		DebugView.Log("网络选择 " + sUrl);

		string sPlatform = GetPlatformDir();

		m_UpdateUrl = sUrl + "/patch/" + m_GameName + "/" + sPlatform + "/";
		if(Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			m_LocalUrl = "file://" + Application.streamingAssetsPath + "/patch/" + sPlatform +"/";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			m_LocalUrl = Application.streamingAssetsPath + "/patch/" + sPlatform +"/";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			m_LocalUrl = "file://" + Application.streamingAssetsPath + "/patch/" + sPlatform +"/";
		}

		if(callback != null)
		{
			callback();
		}
	}

	public void StartDownload(string sPath, string sClassName, bool bCheckLocal)
	{
		// With bCheckLocal, a local URL is also passed, built by swapping the server prefix for
		// m_LocalUrl. For example, "U/" + "json_pack" becomes "L/json_pack". The CRC is 0 when the
		// version file has no entry for the path.
		string sUrl = m_UpdateUrl + sPath;
		string sLocalUrl = string.Empty;
		
		if(!string.IsNullOrEmpty(m_LocalUrl) && bCheckLocal)
		{
			if(!string.IsNullOrEmpty(m_UpdateUrl))
			{
				sLocalUrl = sUrl.Replace(m_UpdateUrl, m_LocalUrl);
			}
			else
			{
				sLocalUrl = m_LocalUrl + sPath;
			}
		}
		uint iCRC = 0;
		if(m_VersionInfo.ContainsKey(sPath))
		{
			iCRC = uint.Parse(m_VersionInfo[sPath]);
		}
		Downloader.AddDownloader(sPath, sUrl, sLocalUrl, iCRC, sClassName);
	}

	public bool IsUseLocalScript()
	{
		return m_VersionInfo.ContainsKey("LocalScript");
	}
	public bool IsLocalResource()
	{
		return m_LocalResource;
	}

	public void LoadJson()
	{
		LuaProxy proxy = LuaProxy.GetInstance();
		proxy.Require("jsondata");
		foreach(string sJsonName in m_JsonData.Keys)
		{
			proxy.CallFunction("jsondata.Set", sJsonName, m_JsonData[sJsonName]);
		}
	}

	/// <summary>
	/// Each call starts at most one download and returns. SetDownloadOK calls this again, so packs
	/// download one after another. The first pass handles unflagged packs and the second handles
	/// flagged ones. Init is scheduled only when neither pass starts anything.
	/// </summary>
	public void DownloadAllResource()
	{
		foreach(string sName in m_VersionInfo.Keys)
		{
			if(sName.LastIndexOf("_pack") < 0)
			{
				continue;
			}
			if(m_ResourceDownloaded.ContainsKey(sName) || 
				(m_NeedDownload.ContainsKey(sName) && m_NeedDownload[sName]))
			{
				continue;
			}
			string sLocalVersion = string.Empty;
			if(m_LocalVersion.ContainsKey(sName))
			{
				sLocalVersion = m_LocalVersion[sName];
			}			
			string sVersion = m_VersionInfo[sName];
			// Unchanged packs are skipped, except the script and json packs. Those are always
			// fetched, with bCheckLocal so a local copy can be used.
			if(sLocalVersion == sVersion && sName.ToLower() != m_ScriptAssetBundle && sName.ToLower() != m_JsonAssetBundle)
			{
				continue;
			}
			if(sName.ToLower() == m_ScriptAssetBundle)
			{
				// The script pack is skipped in editor local mode or when the version file has a
				// LocalScript key.
				if((Application.isEditor && m_LocalResource) || IsUseLocalScript())
				{
					continue;
				}
				StartDownload(sName, "ScriptDownloader", true);
				return;
			}
			else if(sName.ToLower() == m_JsonAssetBundle)
			{
				if(Application.isEditor && m_LocalResource)
				{
					continue;
				}
				StartDownload(sName, "JsonDownloader", true);
				return;
			}
			else
			{
				if(Application.isEditor && m_LocalResource)
				{
					continue;
				}
				StartDownload(sName, "ResourceDownloader", false);
				return;
			}
		}
		// The checking phase ends here; only packs flagged for download remain.
		UILoading.SetCheckResource(false);

		foreach(string sName in m_VersionInfo.Keys)
		{
			if(sName.LastIndexOf("_pack") < 0)
			{
				continue;
			}
			if(m_ResourceDownloaded.ContainsKey(sName))
			{
				continue;
			}
			if(!m_NeedDownload.ContainsKey(sName) || !m_NeedDownload[sName])
			{
				continue;
			}
			// Flagged packs bring up the confirm panel unless the user already confirmed.
			if(!UILoading.IsSureDownload())
			{
				UILoading.EnableSurePanel(true);
			}
			UILoading.SetDownloadTip(string.Empty);
			UILoading.ShowDownloadProgress();

			if(sName.ToLower() == m_ScriptAssetBundle)
			{
				if((Application.isEditor && m_LocalResource) || IsUseLocalScript())
				{
					continue;
				}
				StartDownload(sName, "ScriptDownloader", false);
				return;
			}
			else if(sName.ToLower() == m_JsonAssetBundle)
			{
				if(Application.isEditor && m_LocalResource)
				{
					continue;
				}
				StartDownload(sName, "JsonDownloader", false);
				return;
			}
			else
			{
				if(Application.isEditor && m_LocalResource)
				{
					continue;
				}
				StartDownload(sName, "ResourceDownloader", false);
				return;
			}
		}

		// Everything is done, so Init runs 30 frames from now through Update.
		m_InitFrame = Time.frameCount + 30;
	}
	
	public  void Update()
	{
		// Resetting to -1 first makes Init start only once per schedule.
		if(m_InitFrame != -1 && Time.frameCount >= m_InitFrame)
		{
			m_InitFrame = -1;
			StartCoroutine(Init());
		}
	}

	public void OnDownloadJson(string sJsonName, string sData)
	{
		m_JsonData[sJsonName] = sData;
	}

	public Dictionary<string, string> GetJsonDataList()
	{
		return m_JsonData;
	}

	public void SetDownloadOK(string sPath, bool bLocal)
	{
		// The pack is marked done before DownloadAllResource runs again, so it is not picked a
		// second time.
		m_ResourceDownloaded[sPath] = "true";
		if(!bLocal)
		{
			m_CurPack++;
		}
		m_NeedDownload[sPath] = false;
		DownloadAllResource();
	}

	public int GetCurDownloadPack()
	{
		return m_CurPack;
	}

	public int GetTolDownloadPack()
	{
		return m_TolPack;
	}

	public void LoadServerList()
	{
		DebugView.Log("开始下载服务器列表");
		Downloader.AddDownloader(m_ServerListFile, m_UpdateUrl + m_ServerListFile, null, 0, "ServerListDownloader");
	}

	public void OnDownloadServerList(string sText)
	{
		// A leading U+FEFF byte-order mark is removed. An empty result requests the file again.
		// Otherwise the text goes to Lua under "ServerList", and the flag that Init waits on is
		// set.
		char[] list = sText.ToCharArray();
		if(list.Length > 0 && list[0] == 0xFEFF)
		{
			sText = new string(list, 1, list.Length - 1);
		}
		if(string.IsNullOrEmpty(sText))
		{
			LoadServerList();
			return;
		}

		LuaProxy proxy = LuaProxy.GetInstance();
		proxy.Require("jsondata");
		proxy.CallFunction("jsondata.Set", "ServerList", sText);
		m_LoadedServerList = true;
	}

    
	public void LoadGongGao()
	{
		DebugView.Log ("开始下载公告");
		Downloader.AddDownloader(m_GongGaoFile, m_UpdateUrl + m_GongGaoFile, null, 0, "GongGaoDownloader");
	}
	public void OnDownloadGongGao(string sText)
	{
		// Same handling as the server list, storing the notice text under "updategonggao".
		char[] list = sText.ToCharArray();
		if(list.Length > 0 && list[0] == 0xFEFF)
		{
			sText = new string(list, 1, list.Length - 1);
		}

		DebugView.FlushAddLog("debug 1");

		if(string.IsNullOrEmpty(sText))
		{
			LoadGongGao();
			return;
		}

		DebugView.FlushAddLog("debug 2");

		LuaProxy proxy = LuaProxy.GetInstance();

		DebugView.FlushAddLog("debug 3");

		proxy.Require("jsondata");
		DebugView.FlushAddLog("debug 4");
	
		proxy.CallFunction("jsondata.Set", "updategonggao", sText);
		DebugView.FlushAddLog("debug 5");

		m_LoadedGongGao = true;
	}

	/// <summary>
	/// The server list is loaded first, then the notice, each waited for by polling its flag. After
	/// that the loading UI is closed, the "downloader" object is destroyed, the json data is pushed
	/// to Lua, and the Lua proxy is initialised.
	/// </summary>
	public IEnumerator Init()
	{
		LoadServerList();
		while(!m_LoadedServerList)
		{
			yield return new WaitForSeconds(0.5f);
		}
		LoadGongGao();
		while(!m_LoadedGongGao)
		{
			yield return new WaitForSeconds(0.5f);
		}
        
		DebugView.FlushAddLog("debug 6");
		UILoading.SetSureDownload(true);
		UILoading.SetDownloadOK(true);
		UILoading.HideDownloadProgress();
		UILoading.SetDownloadTip(string.Empty);
		DebugView.FlushAddLog("debug 7");
		UILoading.DestroyUILoading();
		DebugView.FlushAddLog("debug 8");
		GameObject go = GameObject.Find("downloader");
		if(go != null)
		{
			Destroy(go);
		}
		DebugView.FlushAddLog("debug 9");
		LuaProxy proxy = LuaProxy.GetInstance();
		DebugView.FlushAddLog("debug 10");
		LoadJson();
		DebugView.FlushAddLog("debug 11");
		proxy.Init();
		DebugView.FlushAddLog("debug 12");
		yield return null;
	}
}
