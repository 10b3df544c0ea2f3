/*
 * Holds the loading screen's download state in statics and drives one screen object built in code.
 * CreateLoadingUI makes that object once. Awake gives it a hidden sure panel, whose click sets
 * m_SureDownload and hides the panel again, and a hidden progress slider. The Show, Hide, Update
 * and Enable calls do nothing while no screen exists, but the flags and texts can be set and read
 * at any time. DestroyUILoading clears m_Instance, so the next CreateLoadingUI builds a new
 * screen.
 */
using UnityEngine;

/// <summary>
/// 加载界面: the loading screen object with its sure panel (a click on it confirms the download) and
/// its progress slider. The state is static, so it holds while no screen is up.
/// </summary>
public class UILoading : MonoBehaviour
{
    public static string LOADING_OBJECT = "UILoading";

    public static UILoading m_Instance = null;
    public static bool m_CheckResource = false;
    public static bool m_SureDownload = false;
    public static bool m_DownloadOK = false;
    public static string m_DownloadTip = string.Empty;
    public static string m_SureText = string.Empty;

    public GameObject m_SurePanel;
    public UISlider m_Progress;

    public static void CreateLoadingUI()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject(LOADING_OBJECT);
            m_Instance = go.AddComponent<UILoading>();
        }
        // These two flags are reset on every call, even when the screen already exists, so a
        // confirm or finish from an earlier download does not carry over.
        m_SureDownload = false;
        m_DownloadOK = false;
    }

    public void Awake()
    {
        m_SurePanel = new GameObject("SurePanel");
        m_SurePanel.transform.parent = transform;
        UIEventListener.Get(m_SurePanel).onClick = (GameObject go) => {
            SetSureDownload(true);
        };
        m_SurePanel.SetActive(false);

        GameObject progress = new GameObject("DownloadProgress");
        progress.transform.parent = transform;
        m_Progress = progress.AddComponent<UISlider>();
        progress.SetActive(false);
    }

    public static void SetCheckResource(bool bCheck)
    {
        m_CheckResource = bCheck;
        if (bCheck)
        {
            DebugView.Log("检查资源");
        }
    }

    public static void SetDownloadTip(string sTip)
    {
        m_DownloadTip = sTip;
    }

    public static void SetSureText(string sText)
    {
        m_SureText = sText;
        DebugView.Log(sText);
    }

    public static void EnableSurePanel(bool bEnable)
    {
        // The panel is toggled and logged only on a real change, so repeated calls with the same
        // value log once.
        if (m_Instance != null && m_Instance.m_SurePanel.activeSelf != bEnable)
        {
            m_Instance.m_SurePanel.SetActive(bEnable);
            DebugView.Log(bEnable ? "sure panel shown" : "sure panel hidden");
        }
    }

    public static bool IsSureDownload()
    {
        return m_SureDownload;
    }

    public static void SetSureDownload(bool bSure)
    {
        m_SureDownload = bSure;
        // Confirming hides the panel, while setting false leaves the panel as it is.
        if (bSure)
        {
            EnableSurePanel(false);
        }
    }

    public static void SetDownloadOK(bool bOK)
    {
        m_DownloadOK = bOK;
    }

    public static void ShowDownloadProgress()
    {
        if (m_Instance != null)
        {
            m_Instance.m_Progress.gameObject.SetActive(true);
        }
    }

    public static void HideDownloadProgress()
    {
        if (m_Instance != null)
        {
            m_Instance.m_Progress.gameObject.SetActive(false);
        }
    }

    public static void UpdateDownloadProgress(float fProgress)
    {
        if (m_Instance != null)
        {
            m_Instance.m_Progress.value = fProgress;
        }
    }

    public static void DestroyUILoading()
    {
        if (m_Instance != null)
        {
            Destroy(m_Instance.gameObject);
            m_Instance = null;
        }
    }
}
