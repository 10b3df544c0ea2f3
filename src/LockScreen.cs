/*
 * Blocks UI input while m_Lock is set: each frame it clears input axes, deselects the active
 * UIInput and disables every UICamera. Unlocking turns the cameras back on. The last instance to
 * wake becomes g_Locker, which the static EnableLock uses.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
class LockScreen : MonoBehaviour
{
    public bool m_Lock = false;
    public static LockScreen g_Locker = null;

    public void Awake()
    {
        g_Locker = this;
        // Applies the inspector value at once, so a scene that starts locked is blocked before its
        // first Update.
        RealEnableLock(m_Lock);
    }

    public void OnDestroy()
    {
        // A later instance that took g_Locker over keeps it.
        if (g_Locker == this)
        {
            g_Locker = null;
        }
    }

    public void Update()
    {
        if (m_Lock)
        {
            Input.ResetInputAxes();
            if (UIInput.selection != null)
            {
                UIInput.selection.selected = false;
            }
            foreach (UICamera cam in UICamera.list)
            {
                cam.enabled = false;
            }
        }
    }
    public void RealEnableLock(bool bLock)
    {
        m_Lock = bLock;
        if (!m_Lock)
        {
            foreach (UICamera cam in UICamera.list)
            {
                cam.enabled = true;
            }
        }
        // Calling Update here makes a lock take hold at once instead of on the next frame.
        Update();
    }
    public static void EnableLock(bool bLock)
    {
        // Needs an awake instance: g_Locker is null before any Awake and after its owner is
        // destroyed.
        g_Locker.RealEnableLock(bLock);            
    }
}
