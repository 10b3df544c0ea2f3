/*
 * Fetches one named resource, or reuses a copy already saved under the persistent data path, then
 * passes the result to the virtual OnDownload hook and removes the component. AddDownloader
 * creates the component on a shared "downloader" object and fills in its name, URLs, version and
 * local path; Start then runs the StartDownload coroutine. For ordinary resources the fetched
 * bytes are GZip-decompressed, saved to disk and opened as an asset bundle. The version, server
 * list and GongGao files skip that step and hand over only their raw bytes. When a request fails,
 * a remote download retries once the network is reachable, and a local one falls back to a full
 * download through MyAssetBundle.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Downloader : MonoBehaviour
{
    public string m_MyName;
    public string m_Url;
    public string m_LocalUrl;
    public string m_LocalPath;
    public uint m_Version;

    public WWW m_WWW;

    public void Start()
    {
        StartCoroutine(StartDownload());
    }

    public virtual IEnumerator StartDownload()
    {
        string sUrl = m_Url;
        MyAssetBundle myBundle = MyAssetBundle.GetInstance();
        
        // A saved file for this name and version already exists, so no request is made and
        // OnDownload receives null for both the bundle and the bytes.
        if( System.IO.File.Exists( m_LocalPath ) )//本地版本和现在下载的相同
        {
            Debug.Log("本地资源 " + m_LocalPath);
            myBundle.SetNeedDownload(m_MyName, false);
            OnDownload(null, null);
            GameObject.Destroy( this );
            yield break;
        }

        // A non-empty local URL overrides the remote one, with the version added as a suffix; for
        // example, version 3 gives "<localUrl>_3".
        if (!string.IsNullOrEmpty(m_LocalUrl))
            sUrl = m_LocalUrl + "_" + m_Version;
        Debug.Log(sUrl);
        // Only remote downloads of ordinary resources wait for the user to confirm through
        // UILoading, polling every half second, before the progress display is shown.
        if( sUrl == m_Url && m_MyName != myBundle.m_VersionFile && m_MyName != myBundle.m_ServerListFile 
			&& m_MyName != myBundle.m_GongGaoFile )
        {
            sUrl = m_Url + "_" + m_Version;
            while (!UILoading.IsSureDownload())
            {
                UILoading.SetDownloadTip( string.Empty );
                UILoading.EnableSurePanel( true );
                yield return new WaitForSeconds( 0.5f ); 
            }
            UILoading.ShowDownloadProgress();
        }
        {
            m_WWW = new WWW(sUrl);
            yield return m_WWW;

            if (string.IsNullOrEmpty(m_WWW.error))
            {
                AssetBundle assetBundle = null;
                byte[] bytes = m_WWW.bytes;
                if (m_MyName != myBundle.m_VersionFile && m_MyName != myBundle.m_ServerListFile && m_MyName != myBundle.m_GongGaoFile)
                {
                    byte[] realBytes = GZip.UnZip(bytes);
                    Save(realBytes);
                    // The bundle is opened from the file just written. Save only logs its
                    // exceptions, so a failed write surfaces here instead.
                    assetBundle = AssetBundle.CreateFromFile(m_LocalPath);
                }
                myBundle.SetNeedDownload(m_MyName, false);
                OnDownload(assetBundle, bytes);
                // Unload(false) runs after OnDownload, so it frees the bundle's file data while
                // keeping any objects already loaded from it.
                if (assetBundle != null)
                    assetBundle.Unload( false );
                m_WWW.Dispose();
                m_WWW = null;
                GameObject.Destroy(this);

            }
            else
            {
                string sError = m_WWW.error;
                m_WWW.Dispose();
                m_WWW = null;
                // On a remote failure this waits in 2-second steps until the network is reachable,
                // then starts a fresh coroutine on the same component, and the current coroutine
                // ends.
                if( string.IsNullOrEmpty(m_LocalUrl) )
                {
                    if( Application.internetReachability == NetworkReachability.NotReachable )
                    {
                        while( Application.internetReachability == NetworkReachability.NotReachable )
                        {
                            yield return new WaitForSeconds( 2f );
                        }
                    }
                    

                    StartCoroutine(StartDownload());
                }
                else
                {
                    // On a local failure the local URL is cleared, the resource is flagged as
                    // needing a download, and MyAssetBundle is asked to download everything.
                    m_LocalUrl = string.Empty;
                    myBundle.SetNeedDownload(m_MyName, true);
                    myBundle.DownloadAllResource();
                    GameObject.Destroy(this);
                }
                
            }
        }
    }
    public virtual void OnDownload( AssetBundle assetbundle, byte[] bytes )
    {
        
    }

    public void Update()
    {
        // Progress is reported only while a versioned remote download is still in flight.
        if (m_WWW != null && !m_WWW.isDone && m_Version > 0 && string.IsNullOrEmpty(m_LocalUrl))
        {
            UILoading.UpdateDownloadProgress(m_WWW.progress);
        }
    }

    public bool IsLocal( )
    {
        // This is true when a versioned load used the local URL; JsonDownloader passes the result
        // to SetDownloadOK.
        return m_Version > 0 && !string.IsNullOrEmpty(m_LocalUrl);
    }

    //保存更新到本地
    public void Save( byte[] bytes )
    {
        try
        {
            string sDir = Path.GetDirectoryName(m_LocalPath);
            // A missing directory is created before the write; any IO exception is logged and
            // swallowed.
            if(!Directory.Exists(sDir))
            {
                Directory.CreateDirectory(sDir);
            }
            File.WriteAllBytes(m_LocalPath, bytes);
            DebugView.Log("save " + m_LocalPath + " ok");
        }
        catch (System.Exception e)
        {
            DebugView.LogException( e );
        }
    }

    public static Component AddDownloader(string sMyName, string sUrl, string sLocalUrl, uint iVersion, string sClassName )
    {
        GameObject parent = GameObject.Find("downloader");
        if (parent == null)
            parent = new GameObject("downloader");
        // The parent is deactivated so the new component isn't enabled before its fields are set;
        // Start then runs after SetActive(true).
        parent.SetActive(false);

        // sClassName chooses which Downloader subclass handles OnDownload.
        Downloader downloader = parent.AddComponent(sClassName) as Downloader;
        downloader.m_MyName = sMyName;
        downloader.m_Url = sUrl;
        downloader.m_LocalUrl = sLocalUrl;
        // For example, name "ui" with version 5 gives persistentDataPath/ui_5, so each version has
        // its own file and the Exists check only matches the same version.
        downloader.m_LocalPath = Application.persistentDataPath + "/"+ sMyName + "_" + iVersion;
        downloader.m_Version = iVersion;
        parent.SetActive(true);
        return downloader;
    }
}
