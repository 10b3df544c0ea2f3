using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kept in a resource pack: the atlases (by name, with their copies in the pack) and the labels whose
/// font is bound again once the pack is loaded.
/// </summary>
public class Dependencies : MonoBehaviour
{
    public List<string> m_AtlasesName = new List<string>();
    public List<UIAtlas> m_Atlases = new List<UIAtlas>();
    public List<UILabel> m_Labels = new List<UILabel>();
}
