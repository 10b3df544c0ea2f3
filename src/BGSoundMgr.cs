/*
 * Applies the music volume saved under the GameMusic preference to the sound component on the
 * given object, or on "UI Root" if none is set, and replays it. It does nothing when no volume was
 * saved.
 */
using UnityEngine;

/// <summary>
/// 播放背景音乐脚本.
/// </summary>
[ExecuteInEditMode]
public class BGSoundMgr : MonoBehaviour
{
	public GameObject m_SoundObj;

	void Start()
	{
        if (!PlayerPrefs.HasKey("GameMusic")) return;

		if(m_SoundObj == null)
		{
            m_SoundObj = GameObject.Find("UI Root");
        }

        NcAttachSound ncAttachSound = m_SoundObj.GetComponent<NcAttachSound>();
        float fVolume = PlayerPrefs.GetFloat("GameMusic");
        ncAttachSound.m_fVolume = fVolume;

        ncAttachSound.Replay();
    }
}
