// Stand-in for the NcAttachSound effect plugin (outside code): a sound source with a volume that replays.
using UnityEngine;

public class NcAttachSound : MonoBehaviour
{
    public float m_fVolume = 1f;

    public void Replay()
    {
        Debug.Log("NcAttachSound " + gameObject.name + " replay at volume " + m_fVolume);
    }
}
